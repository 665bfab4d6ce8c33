// Stand-in of the Curvy spline asset's DevTools: the float and int regions (From..To) that the
// clone builder and its groups use for ranges, spacings and repeat spans.
using UnityEngine;

namespace FluffyUnderware.DevTools.Data
{
    /// <summary>
    /// A float range From..To, or a single value (From) when SimpleValue is set.
    /// </summary>
    [System.Serializable]
    public struct FloatRegion
    {
        public float From;
        public float To;
        public bool SimpleValue;

        /// <summary>
        /// The range 0..1.
        /// </summary>
        public static FloatRegion ZeroOne
        {
            get { return new FloatRegion { From = 0f, To = 1f }; }
        }

        /// <summary>
        /// To - From.
        /// </summary>
        public float Length
        {
            get { return To - From; }
        }

        /// <summary>
        /// The lower end of the range (From when SimpleValue).
        /// </summary>
        public float Low
        {
            get { return SimpleValue ? From : Mathf.Min(From, To); }
        }

        /// <summary>
        /// A value drawn from the range (From when SimpleValue).
        /// </summary>
        public float Next
        {
            get { return SimpleValue ? From : Random.Range(From, To); }
        }
    }

    /// <summary>
    /// An int range From..To.
    /// </summary>
    [System.Serializable]
    public struct IntRegion
    {
        public int From;
        public int To;

        /// <summary>
        /// Swaps the ends if To is below From.
        /// </summary>
        public void MakePositive()
        {
            if (To < From)
            {
                int t = From;
                From = To;
                To = t;
            }
        }

        /// <summary>
        /// Clamps both ends into min..max (Mathf.Clamp on each).
        /// </summary>
        public void Clamp(int min, int max)
        {
            From = Mathf.Clamp(From, min, max);
            To = Mathf.Clamp(To, min, max);
        }
    }
}
