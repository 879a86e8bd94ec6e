/*
 * Builds a bordered WinForms TextBox for one model property, sized from its UiElementAttribute,
 * then binds its Text to that property and attaches a tooltip; CreateControl drives these steps
 * and BindControl does the binding.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    public class TextBoxFactory : ControlFactory
    {
        private readonly PropertyInfo _propertyInfo;

        public TextBoxFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute)
            : base(memberInfo, uiElementAttribute)
        {
            // Only properties are accepted, because the ReadOnly check and the binding both need a
            // PropertyInfo.
            if (memberInfo is not PropertyInfo pi)
                throw new ArgumentException("TextBoxFactory requires a PropertyInfo.", nameof(memberInfo));

            _propertyInfo = pi;
        }

        public override void CreateControl(object modelInstance)
        {
            // A property without a setter gives a read-only box, so users cannot type values the
            // binding could not write back.
            _control = new TextBox
            {
                Width = GetScaledWidth(_uiElementAttribute.Width),
                Height = _uiElementAttribute.Height,
                ReadOnly = !_propertyInfo.CanWrite,
                Tag = _uiElementAttribute.Label
            };

            (_control as TextBox)!.BorderStyle = BorderStyle.FixedSingle;

            BindControl(_control, modelInstance!);
            SetToolTip(_control);
        }

        protected override void BindControl(Control control, object modelInstance)
        {
            GetConverter();

            // Edits reach the named model property only when the control validates, not on each
            // keystroke.
            control.DataBindings.Add(new Binding(
                "Text",
                modelInstance,
                _propertyInfo.Name,
                formattingEnabled: true,
                dataSourceUpdateMode: DataSourceUpdateMode.OnValidation));
        }
    }
}
