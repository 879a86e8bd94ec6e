using System;

namespace EVRALIX.Common.Graphics.Settings
{
    /// <summary>
    /// Position of a setting within its category of the property grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
