/*
 * Makes a NumericUpDown bound two-way to a property of the model instance. The width is scaled for
 * screen DPI. A property without a setter gives a read-only box. The tooltip comes from the
 * member's DescriptionAttribute, if any.
 */
using System;
using EVRALIX.Common.DataView;
using System.Reflection;
using System.Windows.Forms;

namespace Common.Windows.DataView
{
    public class NumericUpDownFactory : ControlFactory
    {
        private readonly PropertyInfo _propertyInfo;

        public NumericUpDownFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute) : base(memberInfo, uiElementAttribute)
        {
            if (memberInfo is not PropertyInfo propertyInfo)
                throw new ArgumentException("ComboBoxFactory requires a PropertyInfo.", nameof(memberInfo));

            _propertyInfo = propertyInfo;
        }

        public override void CreateControl(object modelInstance)
        {
            _control = new NumericUpDown
            {
                Width = ControlFactory.GetScaledWidth(_uiElementAttribute.Width),
                Height = _uiElementAttribute.Height,
                ReadOnly = !_propertyInfo.CanWrite
            };
            BindControl(_control, modelInstance);
            SetToolTip(_control);
        }

        protected override void BindControl(Control control, object modelInstance)
        {
            // Formatting is enabled so the property value is converted to the control's decimal
            // Value, and OnPropertyChanged writes each change back to the model at once rather
            // than on validation.
            control.DataBindings.Add("Value", modelInstance, _propertyInfo.Name, true, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
