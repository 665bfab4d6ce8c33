// Stand-in of the Curvy spline asset's generator slots: a module's input and output slots (fields
// of the module), the attributes that describe them, and the link from an input to the outputs
// it reads. Links are made by the host (LinkTo); an output slot holds what its module last set.
using System;
using System.Collections.Generic;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Describes a slot field of a module. Name defaults to the field's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class SlotInfoAttribute : Attribute
    {
        public string Name;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class InputSlotInfoAttribute : SlotInfoAttribute
    {
        /// <summary>
        /// Data types the slot accepts.
        /// </summary>
        public Type[] DataTypes;
        /// <summary>
        /// Whether the slot takes several links.
        /// </summary>
        public bool Array;

        public InputSlotInfoAttribute(params Type[] dataTypes)
        {
            DataTypes = dataTypes;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class OutputSlotInfoAttribute : SlotInfoAttribute
    {
        public Type DataType;

        public OutputSlotInfoAttribute(Type dataType)
        {
            DataType = dataType;
        }
    }

    /// <summary>
    /// Base of a module's slots: the module owning it and its info (set when the module sets up
    /// its slots).
    /// </summary>
    [Serializable]
    public class CGModuleSlot
    {
        [NonSerialized]
        CGModule mModule;
        [NonSerialized]
        SlotInfoAttribute mInfo;

        public CGModule Module
        {
            get { return mModule; }
        }

        public SlotInfoAttribute Info
        {
            get { return mInfo; }
        }

        internal void SetupINTERNAL(CGModule module, SlotInfoAttribute info)
        {
            mModule = module;
            mInfo = info;
        }
    }

    /// <summary>
    /// A slot a module reads from: the data of the output slots linked to it.
    /// </summary>
    [Serializable]
    public class CGModuleInputSlot : CGModuleSlot
    {
        [NonSerialized]
        List<CGModuleOutputSlot> mLinks;

        List<CGModuleOutputSlot> links
        {
            get
            {
                if (mLinks == null)
                    mLinks = new List<CGModuleOutputSlot>();
                return mLinks;
            }
        }

        public bool IsLinked
        {
            get { return links.Count > 0; }
        }

        /// <summary>
        /// Links this input to an output slot (the host's wiring).
        /// </summary>
        public void LinkTo(CGModuleOutputSlot source)
        {
            if (!links.Contains(source))
                links.Add(source);
        }

        /// <summary>
        /// The first data of type T found on the linked outputs, or null.
        /// </summary>
        public T GetData<T>() where T : CGData
        {
            for (int i = 0; i < links.Count; i++)
            {
                CGData[] data = links[i].Data;
                if (data == null)
                    continue;
                for (int j = 0; j < data.Length; j++)
                {
                    T res = data[j] as T;
                    if (res != null)
                        return res;
                }
            }
            return null;
        }

        /// <summary>
        /// All data of type T on the linked outputs, in link order.
        /// </summary>
        public List<T> GetAllData<T>() where T : CGData
        {
            List<T> res = new List<T>();
            for (int i = 0; i < links.Count; i++)
            {
                CGData[] data = links[i].Data;
                if (data == null)
                    continue;
                for (int j = 0; j < data.Length; j++)
                {
                    T d = data[j] as T;
                    if (d != null)
                        res.Add(d);
                }
            }
            return res;
        }
    }

    /// <summary>
    /// A slot a module writes to. Data is null until SetData is called.
    /// </summary>
    [Serializable]
    public class CGModuleOutputSlot : CGModuleSlot
    {
        [NonSerialized]
        CGData[] mData;

        public CGData[] Data
        {
            get { return mData; }
        }

        public void SetData(params CGData[] data)
        {
            mData = data;
        }
    }

    /// <summary>
    /// Base of the parameters an input slot passes along when it asks an on-request module for
    /// data.
    /// </summary>
    public class CGDataRequestParameter
    {
    }
}
