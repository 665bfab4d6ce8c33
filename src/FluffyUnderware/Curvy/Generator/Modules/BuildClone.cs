/*
 * Places clone spots along a path by walking groups of items over a chosen range and emitting a
 * CGSpots list of bounds indices with positions and rotations. Refresh lays the groups before the
 * repeating block once from the range start. It then measures the groups after the block to
 * reserve their length, and fills what is left with the repeating groups in row or weighted random
 * order. addGroupItems spends length by each item's bounds depth plus the group's spacing. rebase
 * then places the reserved end groups, and Prepare must run first because it clamps the repeat
 * range, refills the bag and sets the depth flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FluffyUnderware.DevTools;
using FluffyUnderware.DevTools.Extensions;

namespace FluffyUnderware.Curvy.Generator.Modules
{
    [ModuleInfo("Build/Clone", ModuleName = "Clone", Description = "Generate spots along a path/volume")]
    public class BuildClone : CGModule
    {
        #region ##### Slots #####
        /// <summary>
        /// Refresh reads this slot through GetData&lt;CGPath&gt;, and placement only runs when that
        /// returns a path.
        /// </summary>
        [HideInInspector]
        [InputSlotInfo(new Type[] { typeof(CGPath), typeof(CGVolume) }, Name = "Path/Volume")]
        public CGModuleInputSlot InPath = new CGModuleInputSlot();

        /// <summary>
        /// All connected bounds are gathered into mBounds, and an item's Index picks one of them by
        /// its position in that list.
        /// </summary>
        [HideInInspector]
        [InputSlotInfo(new Type[] { typeof(CGBounds) }, Array = true)]
        public CGModuleInputSlot InBounds = new CGModuleInputSlot();

        [HideInInspector]
        [OutputSlotInfo(typeof(CGSpots))]
        public CGModuleOutputSlot OutSpots = new CGModuleOutputSlot();
        #endregion

        #region ##### Inspector Properties & Fields #####        
        /// <summary>
        /// Part of the path to fill, as fractions between 0 and 1; From becomes the start distance
        /// and Length scales the path length into the budget.
        /// </summary>
        [TabBar(1, MaxTabsPerRow = 5)]
        [Tab("General")]
        [FloatRegion(RegionOptionsPropertyName = "RangeOptions", Precision = 4)]
        [SerializeField]
        FluffyUnderware.DevTools.Data.FloatRegion m_Range = FluffyUnderware.DevTools.Data.FloatRegion.ZeroOne;

        [CurvySection("Cross", false)]
        [SerializeField]
        float m_Cross;

        [EndSection]
        [Tab("Groups")]
        [ArrayEx("", "", "", Space = 10)]
        [SerializeField]
        List<CGCloneGroup> m_Groups = new List<CGCloneGroup>();

        [SerializeField]
        CGCloneRepeatingOrderEnum m_RepeatingOrder = CGCloneRepeatingOrderEnum.Row;
        /// <summary>
        /// Index range of the repeating groups, forced into valid group indices by Prepare before
        /// each placement.
        /// </summary>
        [IntRegion(UseSlider = false, RegionOptionsPropertyName = "RepeatingGroupsOptions", Options = AttributeOptionsFlags.Compact)]
        [SerializeField]
        FluffyUnderware.DevTools.Data.IntRegion m_RepeatingGroups;

        [SerializeField]
        bool m_FitEnd = false;
        #endregion

        #region ##### Internal Variables #####
        /// <summary>
        /// Pool of repeating group indices, kept between refreshes, cleared by Prepare and filled
        /// only in Random order.
        /// </summary>
        WeightedRandom<int> mGroupBag;
        List<CGBounds> mBounds;
        CGPath mPath;
        bool mGroupsHaveDepth;
        #endregion

        #region ##### Public Properties #####

        #region ### Serializable Properties ###
        public List<CGCloneGroup> Groups
        {
            get { return m_Groups; }
            set { if (m_Groups != value) { m_Groups = value; } }
        }

        /// <summary>
        /// Specifies how items are arranged when repeating
        /// </summary>
        public CGCloneRepeatingOrderEnum RepeatingOrder
        {
            get { return m_RepeatingOrder; }
            // Dirty is set on every assignment, even when the value is unchanged.
            set { if (m_RepeatingOrder != value) { m_RepeatingOrder = value; } Dirty = true; }
        }

        /// <summary>
        /// First Index to repeat from.
        /// </summary>
        public int FirstRepeating
        {
            get { return m_RepeatingGroups.From; }
            // Clamped to the group index range, e.g. with 3 groups, 7 becomes 2; with no groups it
            // becomes 0.
            set { int val = Mathf.Clamp(value, 0, Mathf.Max(0, GroupCount - 1)); if (m_RepeatingGroups.From != val) { m_RepeatingGroups.From = val; } Dirty = true; }
        }

        /// <summary>
        /// Last Index to repeat from.
        /// </summary>
        public int LastRepeating
        {
            get { return m_RepeatingGroups.To; }
            // Clamped so it never falls below FirstRepeating, e.g. with First 2 and 4 groups, 1
            // becomes 2.
            set { int val = Mathf.Clamp(value, FirstRepeating, Mathf.Max(0, GroupCount - 1)); if (m_RepeatingGroups.To != val) { m_RepeatingGroups.To = val; } Dirty = true; }
        }

        /// <remarks>If false, the final spot orientation will be determined by module <see cref="CGModule.TransitionMode">transition mode</see> setting.
        /// If TransitionMode is set to Rotate this can cause the last spot to be badly oriented</remarks>
        public bool FitEnd
        {
            get { return m_FitEnd; }
            set { if (m_FitEnd != value) { m_FitEnd = value; } Dirty = true; }
        }
        #endregion

        #region ### Calculated Properties ###
        /// <summary>
        /// Returns the number of Groups
        /// </summary>
        public int GroupCount { get { return Groups.Count; } }

        /// <summary>
        /// Names of the bounds read by the last Refresh, in input order; empty before any Refresh.
        /// </summary>
        public GUIContent[] BoundsNames
        {
            get
            {
                if (mBounds == null)
                    return new GUIContent[0];
                else
                {
                    GUIContent[] names = new GUIContent[mBounds.Count];
                    for (int i = 0; i < mBounds.Count; i++)
                        names[i] = new GUIContent(mBounds[i].Name);
                    return names;
                }
            }
        }

        /// <summary>
        /// Parallel to BoundsNames: entry i is simply i, the index an item uses to pick that
        /// bounds.
        /// </summary>
        public int[] BoundsIndices
        {
            get
            {
                if (mBounds == null)
                    return new int[0];
                else
                {
                    int[] indices = new int[mBounds.Count];
                    for (int i = 0; i < mBounds.Count; i++)
                        indices[i] = i;
                    return indices;
                }
            }
        }
        #endregion

        #endregion

        #region ##### Private Properties #####
        int lastGroupIndex { get { return Mathf.Max(0, GroupCount - 1); } }
        RegionOptions<float> RangeOptions { get { return RegionOptions<float>.MinMax("Range", 0, 1); } }
        /// <summary>
        /// Upper limit follows the current group count, so the allowed range shrinks as groups are
        /// removed.
        /// </summary>
        RegionOptions<int> RepeatingGroupsOptions { get { return RegionOptions<int>.MinMax("Repeat From/To", 0, Mathf.Max(0, GroupCount - 1)); } }
        #endregion

        #region ##### Inherited / Overrides #####
        protected override void OnEnable()
        {
            base.OnEnable();
            Properties.BackgroundColor = CurvyGenerator.BuildModuleColor;
            Properties.MinWidth = 350;
        }

        /// <summary>
        /// Repeat indices are set while the old groups still exist, then the list is rebuilt with
        /// one group, leaving the repeating range at 0..0.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            m_Range = FluffyUnderware.DevTools.Data.FloatRegion.ZeroOne;
            RepeatingOrder = CGCloneRepeatingOrderEnum.Row;
            FirstRepeating = 0;
            LastRepeating = 0;
            Groups.Clear();
            AddGroup("Group");
        }

        public override bool IsInitialized
        {
            get
            {
                return base.IsInitialized;
            }
        }

        public override bool IsConfigured
        {
            get
            {
                return base.IsConfigured;
            }
        }

        public override void OnStateChange()
        {
            base.OnStateChange();
        }

        public override void Refresh()
        {
            base.Refresh();
            // Inputs are read before Prepare because getMinGroupDepth looks up item depths in
            // mBounds.
            mBounds = InBounds.GetAllData<CGBounds>();
            mPath = InPath.GetData<CGPath>();
            List<CGSpot> spots = new List<CGSpot>();
            List<GroupSet> endSets = null;
            Prepare();
            if (mPath && mBounds.Count > 0 && mGroupsHaveDepth)
            {
                // Budget and start position, e.g. a 50-unit path with range 0.2 to 0.8 gives 30
                // units to spend.
                float currentLength = mPath.Length * m_Range.Length;
                float currentDistance = mPath.FToDistance(m_Range.From);

                // First Groups
                for (int i = 0; i < FirstRepeating; i++)
                {
                    addGroupItems(Groups[i], ref spots, ref currentLength, ref currentDistance);
                    // A first group may overrun the budget; the repeat loops below then run no
                    // iterations.
                    if (currentLength <= 0)
                        // Length used up already
                        break;
                }
                // Last Groups
                if (((GroupCount - LastRepeating) - 1) > 0)
                {
                    // End groups are only measured here: their lengths come off currentLength so
                    // the fill stops short of them, and their item offsets are counted from
                    // endDist starting at zero.
                    endSets = new List<GroupSet>();
                    float endDist = 0;
                    for (int i = LastRepeating+1; i < GroupCount; i++)
                        endSets.Add(addGroupItems(Groups[i], ref spots, ref currentLength, ref endDist, true));
                }
                // Repeat groups
                if (RepeatingOrder == CGCloneRepeatingOrderEnum.Row)
                {
                    // Row order cycles the repeating block, e.g. First 1 and Last 2 gives groups
                    // 1, 2, 1, 2 until the budget is spent; Random order draws from mGroupBag
                    // instead.
                    int i = FirstRepeating;
                    while (currentLength > 0)
                    {
                        addGroupItems(Groups[i++], ref spots, ref currentLength, ref currentDistance);
                        if (i > LastRepeating)
                            i = FirstRepeating;
                    }
                }
                else
                    while (currentLength > 0)
                        addGroupItems(Groups[mGroupBag.Next()], ref spots, ref currentLength, ref currentDistance);
                // Fit End
                if (endSets != null)
                    rebase(ref spots, ref endSets, currentDistance);
            }
            // Published on every call, so a missing path, no bounds or no depth yields an empty
            // spot list.
            OutSpots.SetData(new CGSpots(spots));
        }
        #endregion

        #region ##### Groups #####
        /// <summary>
        /// Appends a group with the given name and marks the module dirty.
        /// </summary>
        public CGCloneGroup AddGroup(string name)
        {
            CGCloneGroup g = new CGCloneGroup(name);
            Groups.Add(g);
            Dirty = true;
            return g;
        }

        public void RemoveGroup(CGCloneGroup group)
        {
            Groups.Remove(group);
            Dirty = true;
        }
        #endregion

        #region ##### Private Methods #####
        /// <summary>
        /// Lays one group from currentDistance, spending remainingLength, and writes both back
        /// advanced past the group and its trailing space. With calcLengthOnly it records items and
        /// offsets in a GroupSet instead of adding spots.
        /// </summary>
        GroupSet addGroupItems(CGCloneGroup group, ref List<CGSpot> spots, ref float remainingLength, ref float currentDistance, bool calcLengthOnly = false)
        {
            List<CGSpot> placed = spots;
            int added = 0;
            // Spacing is sampled once per call, so each repetition of a group can get different
            // gaps.
            float spaceBefore = group.SpaceBefore.Next;
            float spaceAfter = group.SpaceAfter.Next;
            float resultRemaining = remainingLength - spaceBefore;
            float resultDist = currentDistance + spaceBefore;
            GroupSet groupSet = null;            
            // Length starts at both spacings; each item that fits adds its depth.
            if (calcLengthOnly)
            {
                groupSet = new GroupSet();
                groupSet.Group = group;
                groupSet.Length = spaceBefore + spaceAfter;
                groupSet.Items = new List<int>();
                groupSet.Distances = new List<float>();
            }
            // Places the group's item idx; false once the group is out of space.
            bool addItem(int idx)
            {
                int curItemIndex = group.Items[idx].Index;
                // Items whose index matches no bounds use no length and are skipped, while the
                // loops go on.
                CGBounds bounds = getItemBounds(curItemIndex);
                if (bounds)
                {
                    // Depth is subtracted before the test and stays subtracted on failure.
                    // remainingLength then ends at zero or below, which stops this group's later
                    // loops and the caller's while loop, e.g. 5 left with depth 6 gives -1.
                    resultRemaining -= bounds.Depth;
                    if (resultRemaining > 0)
                    {
                        if (calcLengthOnly)
                        {
                            groupSet.Length += bounds.Depth;
                            groupSet.Items.Add(curItemIndex);
                            groupSet.Distances.Add(resultDist);
                        }
                        else
                            placed.Add(getSpot(curItemIndex, ref group, ref bounds, resultDist));
                        resultDist += bounds.Depth;
                        // added counts across all three item loops, so KeepTogether can remove
                        // every item this call has placed.
                        added++;
                    }
                    else
                    {
                        // Out of Space!
                        if (group.KeepTogether && added > 0)
                        {
                            // Remove all previously added items
                            if (calcLengthOnly)
                            {
                                groupSet.Items.Clear();
                                groupSet.Distances.Clear();
                            }
                            else
                                placed.RemoveRange(placed.Count - added, added);
                        }
                        return false;
                    }
                }
                return true;
            }
            // Items are taken in three runs: those before the group's repeating range, the range
            // itself, then those after it.
            for (int i = 0; i < group.FirstRepeating; i++)
                if (!addItem(i))
                    break;
            if (resultRemaining > 0)
            {
                // Random order draws one item per slot of the range, so it places as many items as
                // Row order would.
                for (int i = group.FirstRepeating; i <= group.LastRepeating; i++)
                    if (!addItem((group.RepeatingOrder == CGCloneRepeatingOrderEnum.Row) ? i : group.getRandomItemINTERNAL()))
                        break;
                if (resultRemaining > 0)
                    for (int i = group.LastRepeating + 1; i < group.ItemCount; i++)
                        if (!addItem(i))
                            break;
            }
            // Trailing space is applied even when the group ran out of room.
            remainingLength = resultRemaining - spaceAfter;
            currentDistance = resultDist + spaceAfter;
            return groupSet;
        }
        
        /// <summary>
        /// Places the measured end groups, each item at start plus its recorded offset. Without
        /// FitEnd the start is where the fill stopped.
        /// </summary>
        void rebase(ref List<CGSpot> spots, ref List<GroupSet> sets, float currentDistance)
        {
            if (FitEnd)
            {
                // With FitEnd, the end groups are pushed flush against the range end, e.g. end at
                // 100 with set lengths 8 and 12 starts them at 80.
                currentDistance = mPath.FToDistance(m_Range.To);
                for (int i = 0; i < sets.Count; i++)
                    currentDistance -= sets[i].Length;
            }
            GroupSet gs;
            CGBounds bounds;
            for (int i = 0; i < sets.Count; i++)
            {
                gs = sets[i];
                for (int j = 0; j < gs.Items.Count; j++)
                {
                    bounds = getItemBounds(gs.Items[j]);
                    spots.Add( getSpot(gs.Items[j], ref gs.Group, ref bounds, currentDistance + gs.Distances[j]) );
                }
            }
            
        }

        /// <summary>
        /// Builds a spot for the bounds at itemID, placed at the middle of its depth: startDist 10
        /// with depth 4 samples the path at distance 12.
        /// </summary>
        CGSpot getSpot(int itemID, ref CGCloneGroup group, ref CGBounds bounds, float startDist)
        {
            CGSpot s = new CGSpot(itemID);
            float f = mPath.DistanceToF(startDist + bounds.Depth / 2);
            Vector3 pos;
            Vector3 dir;
            Vector3 up;
            mPath.Interpolate(f, out pos, out dir, out up);
            s.Position = pos;
            // The spot faces along the path direction with the path's up vector.
            s.Rotation = Quaternion.LookRotation(dir, up);
            return s;
        }

        /// <summary>
        /// Readies state for Refresh: orders and clamps the repeating range, refills the weighted
        /// bag and recomputes mGroupsHaveDepth.
        /// </summary>
        void Prepare()
        {
            mGroupsHaveDepth = false;
            m_RepeatingGroups.MakePositive();
            m_RepeatingGroups.Clamp(0, GroupCount - 1);
            if (mGroupBag == null)
                mGroupBag = new WeightedRandom<int>(0);
            else
                mGroupBag.Clear();
            // Weights become integers by scaling by 10 and truncating, e.g. 0.55 becomes 5.
            if (RepeatingOrder == CGCloneRepeatingOrderEnum.Random)
                for (int i = FirstRepeating; i <= LastRepeating; i++)
                    mGroupBag.Add(i, (int)(Groups[i].Weight * 10));
            for (int i = 0; i < Groups.Count; i++)
            {
                Groups[i].PrepareINTERNAL();
                // Refresh places nothing unless at least one repeating group has a positive
                // minimum depth, since only those end the repeat loops.
                mGroupsHaveDepth |= i >= FirstRepeating && i <= LastRepeating && getMinGroupDepth(Groups[i]) > 0;
            }
        }

        /// <summary>
        /// Lowest length one pass of a group can take, e.g. spacing lows 1 and 0.5 with item depths
        /// 2 and 3 give 6.5; items without bounds add nothing.
        /// </summary>
        float getMinGroupDepth(CGCloneGroup group)
        {
            float res = group.SpaceBefore.Low + group.SpaceAfter.Low;
            CGBounds b;
            for (int i = 0; i < group.ItemCount; i++)
            {
                b = getItemBounds(group.Items[i].Index);
                if (b)
                    res += b.Depth;
            }
            return res;
        }

        CGBounds getItemBounds(int itemIndex)
        {
            // Returns null for any index outside mBounds, including negative ones.
            return (itemIndex >= 0 && itemIndex < mBounds.Count) ? mBounds[itemIndex] : null;
        }
        #endregion

        /// <summary>
        /// Measured end group: Length is its spacing plus the depths of its fitted items, Items
        /// holds bounds indices and Distances holds offsets from the start of the end section.
        /// </summary>
        class GroupSet
        {
            public CGCloneGroup Group;
            public float Length;
            public List<int> Items;
            public List<float> Distances;
        }
    }
}
