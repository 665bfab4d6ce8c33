// Stand-in of the Curvy spline asset's DevTools inspector attributes. They only carry their
// settings as metadata; nothing reads them (no inspector runs here).
using System;

namespace FluffyUnderware.DevTools
{
    [Flags]
    public enum AttributeOptionsFlags
    {
        None = 0,
        Compact = 1
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TabBarAttribute : Attribute
    {
        public int Sort;
        public int MaxTabsPerRow;

        public TabBarAttribute(int sort)
        {
            Sort = sort;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TabAttribute : Attribute
    {
        public string Name;

        public TabAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EndSectionAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ArrayExAttribute : Attribute
    {
        public string Label;
        public string Tooltip;
        public string HelpURL;
        public int Space;

        public ArrayExAttribute(string label, string tooltip, string helpURL)
        {
            Label = label;
            Tooltip = tooltip;
            HelpURL = helpURL;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FloatRegionAttribute : Attribute
    {
        public string RegionOptionsPropertyName;
        public int Precision;
        public bool RegionIsOptional;
        public AttributeOptionsFlags Options;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class IntRegionAttribute : Attribute
    {
        public bool UseSlider;
        public string RegionOptionsPropertyName;
        public AttributeOptionsFlags Options;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RangeExAttribute : Attribute
    {
        public float MinValue;
        public float MaxValue;
        public string Label;
        public string Tooltip;
        public bool Slider;
        public int Precision;

        public RangeExAttribute(float minValue, float maxValue, string label, string tooltip)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Label = label;
            Tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LabelAttribute : Attribute
    {
        public string Text;
        public string Tooltip;

        public LabelAttribute(string text, string tooltip)
        {
            Text = text;
            Tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class VectorExAttribute : Attribute
    {
        public string Label;
        public string Tooltip;
        public AttributeOptionsFlags Options;
        public int Precision;

        public VectorExAttribute(string label, string tooltip)
        {
            Label = label;
            Tooltip = tooltip;
        }
    }
}

namespace FluffyUnderware.Curvy
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CurvySectionAttribute : Attribute
    {
        public string Caption;
        public bool Expanded;

        public CurvySectionAttribute(string caption, bool expanded)
        {
            Caption = caption;
            Expanded = expanded;
        }
    }
}
