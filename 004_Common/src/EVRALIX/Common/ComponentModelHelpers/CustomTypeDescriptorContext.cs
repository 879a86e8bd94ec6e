using System;
using System.ComponentModel;
using System.Reflection;

namespace EVRALIX.Common.ComponentModelHelpers
{
    /// <summary>
    /// Type-converter context for one property of one model instance, so a converter can read
    /// the instance and the property it converts for.
    /// </summary>
    public class CustomTypeDescriptorContext : ITypeDescriptorContext
    {
        public CustomTypeDescriptorContext(PropertyInfo propertyInfo, object instance)
        {
            Instance = instance;
            PropertyDescriptor = instance != null ? TypeDescriptor.GetProperties(instance)[propertyInfo.Name] : null;
        }

        public IContainer Container => null;
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }

        public object GetService(Type serviceType) => null;
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
    }
}
