/*
 * Keeps a named, weighted group of clone items, with a range of items that repeat and optional
 * spacing before and after. PrepareINTERNAL fits that repeating range to the current item count.
 * When the order is Random it also refills a weighted bag with the indices in that range.
 * getRandomItemINTERNAL draws from that bag, so PrepareINTERNAL has to run before any draw, and
 * again after Items or the range change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FluffyUnderware.DevTools;
using FluffyUnderware.Curvy;
using FluffyUnderware.DevTools.Data;


namespace FluffyUnderware.Curvy.Generator
{
    [Serializable]
    public class CGCloneGroup
    {
        [SerializeField, RangeEx(0, 1, "", "", Slider = true, Precision = 1)]
        float m_Weight = 0.5f;
        /// <summary>
        /// The editor attribute finds RepeatingGroupsOptions by name, which bounds From and To to
        /// valid item indices, so renaming that property breaks the link.
        /// </summary>
        [SerializeField, IntRegion(UseSlider = false, RegionOptionsPropertyName = "RepeatingGroupsOptions", Options=AttributeOptionsFlags.Compact)]
        IntRegion m_RepeatingItems;
        public string Name;

        public CGCloneRepeatingOrderEnum RepeatingOrder = CGCloneRepeatingOrderEnum.Row;
        public bool KeepTogether;

        [FloatRegion(RegionIsOptional = true, Options = AttributeOptionsFlags.Compact)]
        public FloatRegion SpaceBefore = new FloatRegion() { SimpleValue = true };
        [FloatRegion(RegionIsOptional = true, Options = AttributeOptionsFlags.Compact)]
        public FloatRegion SpaceAfter = new FloatRegion() { SimpleValue = true };

        public List<CGCloneGroupItem> Items = new List<CGCloneGroupItem>();

        WeightedRandom<int> mItemBag;

        /// <summary>
        /// Mathf.Max keeps the upper bound at 0 for an empty Items list, so the slider never gets a
        /// negative maximum.
        /// </summary>
        RegionOptions<int> RepeatingGroupsOptions { get { return RegionOptions<int>.MinMax("Repeat From/To", 0, Mathf.Max(0, ItemCount - 1)); } }


        public float Weight
        {
            get { return m_Weight; }
            set
            {
                // Out-of-range input is clamped rather than rejected, e.g. 1.3 is stored as 1 and
                // -0.2 as 0.
                float val = Mathf.Clamp01(value);

                if (m_Weight != val)
                {
                    m_Weight = val;
                }
            }
        }


        /// <summary>
        /// Clamped to 0..last index, e.g. with 5 items setting 7 stores 4; with no items any value
        /// becomes 0.
        /// </summary>
        public int FirstRepeating { get { return m_RepeatingItems.From; } set { int val = Mathf.Clamp(value, 0, Mathf.Max(0, ItemCount - 1)); if (m_RepeatingItems.From != val) m_RepeatingItems.From = val; } }
        /// <summary>
        /// The lower bound is FirstRepeating, so with FirstRepeating 2, setting 1 stores 2.
        /// </summary>
        public int LastRepeating { get { return m_RepeatingItems.To; } set { int val = Mathf.Clamp(value, FirstRepeating, Mathf.Max(0, ItemCount - 1)); if (m_RepeatingItems.To != val) m_RepeatingItems.To = val; } }
        public int ItemCount { get { return Items.Count; } }

        private int lastItemIndex { get { return Mathf.Max(0, ItemCount - 1); } }
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="name">Group name</param>
        public CGCloneGroup(string name)
        {
            Name = name;
        }



        internal void PrepareINTERNAL()
        {

            // The region is normalized and clamped to valid indices first, so the bag loop below
            // reads only existing Items entries.
            m_RepeatingItems.MakePositive();
            m_RepeatingItems.Clamp(0, ItemCount - 1);
            // Without items that leaves -1..-1; 0..-1 is empty, so no loop reads an item.
            if (ItemCount == 0)
                m_RepeatingItems.From = 0;
            if (mItemBag == null)
                mItemBag = new WeightedRandom<int>(0);
            else
                mItemBag.Clear();
            // Only Random order draws from the bag, so only it fills the bag here.
            if (RepeatingOrder == CGCloneRepeatingOrderEnum.Random)
            {
                for (int i = FirstRepeating; i <= LastRepeating; i++)
                    mItemBag.Add(i, (int)(Items[i].Weight * 10f));
            }

        }

        /// <summary>
        /// The returned value is an index into Items from FirstRepeating..LastRepeating. It comes
        /// from the bag filled by the last PrepareINTERNAL call, so the bag is null until that call
        /// has run.
        /// </summary>
        internal int getRandomItemINTERNAL()
        {
            return mItemBag.Next();
        }
    }
}
