// Stand-in of the Curvy spline asset's DevTools: WeightedRandom, a bag that draws items with
// chances proportional to their integer weights, and RegionOptions, the inspector's limits of a
// region (kept as plain data).
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Draws added items at random, each as often as its weight (a weight of 0 is never drawn).
    /// Draws use UnityEngine.Random.
    /// </summary>
    public class WeightedRandom<T>
    {
        List<T> mItems = new List<T>();
        List<int> mWeights = new List<int>();
        int mTotal;

        /// <param name="capacity">Expected number of items</param>
        public WeightedRandom(int capacity)
        {
            mItems.Capacity = capacity;
            mWeights.Capacity = capacity;
        }

        public void Add(T item, int weight)
        {
            if (weight <= 0)
                return;
            mItems.Add(item);
            mWeights.Add(weight);
            mTotal += weight;
        }

        public void Clear()
        {
            mItems.Clear();
            mWeights.Clear();
            mTotal = 0;
        }

        /// <summary>
        /// A random item by weight; default(T) when the bag is empty.
        /// </summary>
        public T Next()
        {
            if (mTotal <= 0)
                return default(T);
            int pick = Random.Range(0, mTotal);
            for (int i = 0; i < mItems.Count; i++)
            {
                pick -= mWeights[i];
                if (pick < 0)
                    return mItems[i];
            }
            return mItems[mItems.Count - 1];
        }
    }

    /// <summary>
    /// Label and limits the inspector shows for a region.
    /// </summary>
    public class RegionOptions<T>
    {
        public string Label;
        public T ClampMin;
        public T ClampMax;

        public static RegionOptions<T> MinMax(string label, T clampMin, T clampMax)
        {
            return new RegionOptions<T> { Label = label, ClampMin = clampMin, ClampMax = clampMax };
        }
    }
}
