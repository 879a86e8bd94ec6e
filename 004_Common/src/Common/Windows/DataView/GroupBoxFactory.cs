/*
 * Makes the group box for a property whose value is a nested model. The box is made only when the
 * value is non-null and its runtime type has a public member with a UiElementAttribute; otherwise
 * Control stays null and the member is skipped. The box is empty here; DynamicControlProvider adds
 * the nested table after filtering.
 */
using System;
using EVRALIX.Common.DataView;
using System.Reflection;
using System.Windows.Forms;

namespace Common.Windows.DataView
{
    public class GroupBoxFactory : ControlFactory
    {
        private readonly PropertyInfo _propertyInfo;

        public GroupBoxFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute) : base(memberInfo, uiElementAttribute)
        {
            if (memberInfo is not PropertyInfo propertyInfo)
                throw new ArgumentException("GroupBoxFactory requires a PropertyInfo.", nameof(memberInfo));

            _propertyInfo = propertyInfo;
        }

        public override void CreateControl(object modelInstance)
        {
            // GroupBox should only be created if there are UiElement attributes within its model
            var value = _propertyInfo.GetValue(modelInstance);
            if (value != null && ControlFactory.HasUiElements(value.GetType()))
            {
                _control = new BufferedGroupBox
                {
                    Text = _uiElementAttribute.Label,
                    AutoSize = true,
                    Width = ControlFactory.GetScaledWidth(_uiElementAttribute.Width),
                    Height = _uiElementAttribute.Height,
                    Dock = DockStyle.Fill,
                    Margin = new Padding(4)
                };
            }
        }

        /// <summary>
        /// Nothing to bind, since the box shows no value of its own.
        /// </summary>
        protected override void BindControl(Control control, object modelInstance)
        {
            // No need for binding
        }
    }
}
