using System.ComponentModel;

namespace EVRALIX.Common.ComponentModelHelpers
{
    /// <summary>
    /// A type descriptor that shows the properties of another one, marking read-only those the
    /// predicate picks at the time GetProperties is called (e.g. parameters that do not apply
    /// while an option is off).
    /// </summary>
    public class DynamicReadOnlyTypeDescriptor : CustomTypeDescriptor
    {
        private readonly Func<PropertyDescriptor, bool> _isReadOnly;

        public DynamicReadOnlyTypeDescriptor(ICustomTypeDescriptor parent, Func<PropertyDescriptor, bool> isReadOnly)
            : base(parent)
        {
            _isReadOnly = isReadOnly;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return ReadOnlyWhere(base.GetProperties());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return ReadOnlyWhere(base.GetProperties(attributes));
        }

        private PropertyDescriptorCollection ReadOnlyWhere(PropertyDescriptorCollection properties)
        {
            var result = new PropertyDescriptor[properties.Count];
            for (int i = 0; i < properties.Count; i++)
            {
                var property = properties[i];
                result[i] = !property.IsReadOnly && _isReadOnly(property)
                    ? TypeDescriptor.CreateProperty(property.ComponentType, property, ReadOnlyAttribute.Yes)
                    : property;
            }
            return new PropertyDescriptorCollection(result, true);
        }
    }
}
