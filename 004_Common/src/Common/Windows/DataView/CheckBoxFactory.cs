/*
 * Shows a bool or int model property as a check box and writes each toggle back into that
 * property. CreateControl reads the current value once, builds the control, then attaches the
 * write-back handler through BindControl. Any other property type, or a null value, throws when
 * the control is created.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    public class CheckBoxFactory : ControlFactory
    {
        private readonly PropertyInfo _propertyInfo;

        public CheckBoxFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute) : base(memberInfo,
            uiElementAttribute)
        {
            if (!(memberInfo is PropertyInfo propertyInfo))
                throw new ArgumentException(@"ComboBoxFactory requires a PropertyInfo.",
                    nameof(memberInfo));
            _propertyInfo = propertyInfo;
        }

        public override void CreateControl(object modelInstance)
        {
            var value = _propertyInfo.GetValue(modelInstance);

            // Any positive int counts as checked, so 5 shows as checked while 0 or -3 shows as
            // unchecked.
            bool isChecked = value switch
            {
                bool b => b,
                int i  => i > 0,
                _      => throw new InvalidOperationException($"Unsupported property type: {_propertyInfo.PropertyType}")
            };

            _control = new CheckBox
            {
                Width = GetScaledWidth(_uiElementAttribute.Width),
                Height = _uiElementAttribute.Height,
                Checked = isChecked
            };

            // The handler is attached after Checked is set, so building the control does not write
            // the initial state back into the model.
            BindControl(_control, modelInstance);
            SetToolTip(_control);
        }

        protected override void BindControl(Control control, object modelInstance)
        {
            var checkBox = (CheckBox)control;

            checkBox.CheckedChanged += delegate (object _, EventArgs args)
            {
                try
                {
                    // An int property gets only 1 or 0 back, so a stored 5 becomes 1 once the box
                    // is unchecked and checked again.
                    object value = _propertyInfo.PropertyType switch
                    {
                        { } t when t == typeof(bool) => checkBox.Checked,
                        { } t when t == typeof(int) => checkBox.Checked ? 1 : 0,
                        _ => throw new InvalidOperationException($"Unsupported property type: {_propertyInfo.PropertyType}")
                    };
                    _propertyInfo.SetValue(modelInstance, value);
                }
                catch (Exception e)
                {
                    // A failed write is reported to the user instead of being thrown out of the
                    // event.
                    MessageBox.Show(@"Invalid value for " + _propertyInfo.Name + @". Error: " + e.Message);
                }
            };
        }
    }
}
