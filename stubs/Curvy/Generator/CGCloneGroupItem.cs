// Stand-in of the Curvy spline asset's generator: CGCloneGroupItem, one item of a clone group
// (the index of the bounds it places and its weight for random picks).
using System;
using UnityEngine;
using FluffyUnderware.DevTools;

namespace FluffyUnderware.Curvy.Generator
{
    [Serializable]
    public class CGCloneGroupItem
    {
        /// <summary>
        /// Index into the bounds connected to the clone builder.
        /// </summary>
        public int Index;

        [SerializeField, RangeEx(0, 1, "", "")]
        float m_Weight = 0.5f;

        /// <summary>
        /// Chance weight 0..1 for random picks.
        /// </summary>
        public float Weight
        {
            get { return m_Weight; }
            set { m_Weight = Mathf.Clamp01(value); }
        }
    }
}
