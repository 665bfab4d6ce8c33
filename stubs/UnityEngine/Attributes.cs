// Stand-in of the Unity engine: the inspector and component attributes the scripts carry.
// They are plain metadata; only RequireComponent is read (by the core, to add what is missing).
using System;

namespace UnityEngine
{
    /// <summary>Makes a private field serialized (copied by Instantiate).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Hides a field from the inspector; it stays serialized.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>Base of the attributes that change how the inspector shows a field.</summary>
    public abstract class PropertyAttribute : Attribute
    {
    }

    /// <summary>Limits a number field to min..max in the inspector.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>A heading shown above a field in the inspector.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>
    /// Up to three component types that must be on the same GameObject, in m_Type0..m_Type2
    /// (null where fewer are given).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(params Type[] requiredComponents)
        {
            m_Type0 = requiredComponents.Length > 0 ? requiredComponents[0] : null;
            m_Type1 = requiredComponents.Length > 1 ? requiredComponents[1] : null;
            m_Type2 = requiredComponents.Length > 2 ? requiredComponents[2] : null;
        }
    }
}
