/*
 * Builds a button whose click calls the model method this factory was created with, on the given
 * model instance; it keeps no state in sync with the model, so binding does nothing.
 */
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    public class ButtonFactory : ControlFactory
    {
        private readonly MethodInfo _methodInfo;

        public ButtonFactory(MethodInfo methodInfo, UiElementAttribute uiElementAttribute) : base(methodInfo,
            uiElementAttribute)
        {
            _methodInfo = methodInfo;
        }

        public override void CreateControl(object modelInstance)
        {
            _control = new Button
            {
                Text = _uiElementAttribute.Label,
                Height = _uiElementAttribute.Height,
                AutoSize = true
            };
            // Invoke passes no arguments, so the method must take no parameters or the click
            // throws.
            _control.Click += delegate { _methodInfo.Invoke(modelInstance, null); };
        }

        protected override void BindControl(Control control, object modelInstance)
        {
        }
    }
}
