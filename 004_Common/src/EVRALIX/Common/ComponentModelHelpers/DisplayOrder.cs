using System;

namespace EVRALIX.Common.ComponentModelHelpers
{
    /// <summary>
    /// Position of a member in a generated data view; members without it keep their declaration
    /// order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    public class DisplayOrder : Attribute
    {
        public DisplayOrder(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
