/*
 * Builds a button that, when clicked, raises a model event by reading the event's subscriber
 * delegate through reflection and invoking it directly. The lookup runs on every click against the
 * instance's runtime type, so nothing is cached between clicks.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    public class EventButtonFactory : ControlFactory
    {
        private readonly EventInfo _eventInfo;

        public EventButtonFactory(EventInfo eventInfo, UiElementAttribute uiElementAttribute) : base(eventInfo,
            uiElementAttribute)
        {
            _eventInfo = eventInfo;
        }

        public override void CreateControl(object modelInstance)
        {
            _control = new Button
            {
                Text = _uiElementAttribute.Label,
                AutoSize = true
            };
            _control.Click += delegate(object sender, EventArgs e)
            {
                if (modelInstance.GetType().GetEvent(_eventInfo.Name) != null)
                {
                    // For a field-like event, its subscribers live in a non-public field with the
                    // event's name. This lookup only finds such a field declared on the runtime
                    // type itself, not one in a base class.
                    var backField = modelInstance.GetType().GetField(_eventInfo.Name,
                        BindingFlags.NonPublic | BindingFlags.Instance);
                    var backDelegate = (Delegate) backField?.GetValue(modelInstance);
                    // A null field means no subscribers, so nothing runs. Subscribers receive the
                    // button and the click's EventArgs as their arguments.
                    backDelegate?.DynamicInvoke(sender, e);
                }
            };
        }

        protected override void BindControl(Control control, object modelInstance)
        {
        }
    }
}
