// Stand-in of the Curvy spline asset's generator module base: CGModule (a MonoBehaviour on a
// child of a CurvyGenerator) that finds its slot fields, and the ModuleInfo attribute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Names a module class for the generator's menus (metadata only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleInfoAttribute : Attribute
    {
        public string MenuName;
        public string ModuleName;
        public string Description;

        public ModuleInfoAttribute(string menuName)
        {
            MenuName = menuName;
        }
    }

    /// <summary>
    /// Display settings of a module (kept as plain data).
    /// </summary>
    [Serializable]
    public class CGModuleProperties
    {
        public Color BackgroundColor = Color.white;
        public float MinWidth;
    }

    public class CGModule : MonoBehaviour
    {
        public CGModuleProperties Properties = new CGModuleProperties();

        // Runtime state.
        bool mDirty;
        bool mSlotsReady;
        CurvyGenerator mGenerator;
        List<CGModuleInputSlot> mInputs = new List<CGModuleInputSlot>();
        List<CGModuleOutputSlot> mOutputs = new List<CGModuleOutputSlot>();

        /// <summary>
        /// Set when a setting changed and the module wants a Refresh; Refresh clears it.
        /// </summary>
        public bool Dirty
        {
            get { return mDirty; }
            set { mDirty = value; }
        }

        /// <summary>
        /// The CurvyGenerator on this object or its nearest parent.
        /// </summary>
        public CurvyGenerator Generator
        {
            get
            {
                if (mGenerator == null)
                    mGenerator = GetComponentInParent<CurvyGenerator>();
                return mGenerator;
            }
        }

        /// <summary>
        /// True once the slots are set up.
        /// </summary>
        public virtual bool IsInitialized
        {
            get { return mSlotsReady; }
        }

        /// <summary>
        /// True when initialized and every input slot is linked.
        /// </summary>
        public virtual bool IsConfigured
        {
            get
            {
                if (!IsInitialized)
                    return false;
                for (int i = 0; i < mInputs.Count; i++)
                    if (!mInputs[i].IsLinked)
                        return false;
                return true;
            }
        }

        protected virtual void OnEnable()
        {
            SetupSlotsINTERNAL();
        }

        /// <summary>
        /// Restores the module's default settings.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Called when the module's links or settings changed state.
        /// </summary>
        public virtual void OnStateChange()
        {
        }

        /// <summary>
        /// Recomputes the module's output; the base clears Dirty.
        /// </summary>
        public virtual void Refresh()
        {
            mDirty = false;
        }

        /// <summary>
        /// The output slot with that name (its slot info name, else its field name), or null.
        /// </summary>
        public CGModuleOutputSlot GetOutputSlot(string name)
        {
            SetupSlotsINTERNAL();
            for (int i = 0; i < mOutputs.Count; i++)
                if (mOutputs[i].Info != null && mOutputs[i].Info.Name == name)
                    return mOutputs[i];
            return null;
        }

        /// <summary>
        /// Finds the slot fields once: sets their module and info (name defaulting to the field's).
        /// </summary>
        internal void SetupSlotsINTERNAL()
        {
            if (mSlotsReady)
                return;
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo f = fields[i];
                if (!typeof(CGModuleSlot).IsAssignableFrom(f.FieldType))
                    continue;
                CGModuleSlot slot = f.GetValue(this) as CGModuleSlot;
                if (slot == null)
                    continue;
                SlotInfoAttribute info = f.GetCustomAttribute<SlotInfoAttribute>(true);
                if (info == null)
                    info = (slot is CGModuleInputSlot) ? (SlotInfoAttribute)new InputSlotInfoAttribute() : new OutputSlotInfoAttribute(null);
                if (string.IsNullOrEmpty(info.Name))
                    info.Name = f.Name;
                slot.SetupINTERNAL(this, info);
                if (slot is CGModuleInputSlot)
                    mInputs.Add((CGModuleInputSlot)slot);
                else if (slot is CGModuleOutputSlot)
                    mOutputs.Add((CGModuleOutputSlot)slot);
            }
            mSlotsReady = true;
        }
    }
}
