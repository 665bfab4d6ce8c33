/*
 * A serializable link to a module and an output slot name. It finds the slot on demand and caches
 * it. The lookup reruns when the cached slot belongs to another module or has another name. Data
 * and GetData read through that slot and give null when it can't be found.
 */
using System;
using UnityEngine;


namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Reference to an Output Slot and its data
    /// </summary>
    [Serializable]
    public class CGDataReference
    {
        [SerializeField]
        CGModule m_Module;
        [SerializeField]
        string m_SlotName;

        private CGModuleOutputSlot mSlot;

        public CGDataReference()
        {

        }

        public CGDataReference(CGModule module, string slotName)
        {
            m_Module = module;
            m_SlotName = slotName;
        }

        public CGDataReference(CurvyGenerator generator, string moduleName, string slotName)
        {
            m_Module = generator.GetModule(moduleName, false);
            m_SlotName = slotName;
        }

        public CGData[] Data { get { return (Slot!=null) ? Slot.Data : null; } }
        public CGModuleOutputSlot Slot
        {
            get
            {
                // The cache is refreshed when it is empty, its module was reassigned, or its slot
                // name no longer matches.
                if (mSlot == null || mSlot.Module != m_Module || (mSlot.Info != null && mSlot.Info.Name != m_SlotName))
                {
                    // The lookup runs only once the generator is initialized; before that the
                    // previous cached slot, possibly null, is returned.
                    if (m_Module != null && m_Module.Generator.IsInitialized && !string.IsNullOrEmpty(m_SlotName))
                        mSlot = m_Module.GetOutputSlot(m_SlotName);
                }
                return mSlot;
            }
        }
        public bool HasValue { get { return Data != null; } }

        /// <summary>
        /// Referenced Module
        /// </summary>
        public CGModule Module { get { return m_Module; } }

        /// <summary>
        /// Referenced Output Slot Name
        /// </summary>
        public string SlotName { get { return m_SlotName; } }

        public T GetData<T>() where T : CGData
        {
            // Returns only the first data element, and null when there is no data or it isn't a T.
            return (HasValue && Data.Length > 0) ? Data[0] as T : null;
        }
    }
}
