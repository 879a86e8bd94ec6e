/*
 * Turns a member that carries a UiElementAttribute into a WinForms control. ControlFactoryCreator
 * reads the attribute's ControlType string and picks a concrete factory, whose CreateControl fills
 * the protected _control that callers then read through Control. The base class holds the member
 * and attribute for its subclasses and gives them helpers for tooltips, type converters and
 * DPI-scaled widths. AttachEventHandlers works only after CreateControl has produced a non-null
 * Control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.DataView;
using EVRALIX.Common.SystemHelpers;

namespace Common.Windows.DataView
{
    // Factory Method: Define an interface for creating an object, but let subclasses decide which objects to instantiate
    public static class ControlFactoryCreator
    {
        /// <summary>
        /// The switch on ControlType is an exact, case-sensitive string match, so "TextBox" falls
        /// through to the default case and throws NotImplementedException.
        /// </summary>
        public static ControlFactory CreateFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute)
        {
            switch (uiElementAttribute.ControlType)
            {
                case "groupbox":
                    return new GroupBoxFactory(memberInfo, uiElementAttribute);
                case "textbox":
                    return new TextBoxFactory(memberInfo, uiElementAttribute);
                case "numericupdown":
                    return new NumericUpDownFactory(memberInfo, uiElementAttribute);
                case "combobox":
                    return new ComboBoxFactory(memberInfo, uiElementAttribute);
                case "checkbox":
                    return new CheckBoxFactory(memberInfo, uiElementAttribute);
                case "button":
                    // A button can come from a method or from an event; any other member kind
                    // marked "button" throws.
                    if (memberInfo is MethodInfo methodInfo)
                        return new ButtonFactory(methodInfo, uiElementAttribute);
                    else if (memberInfo is EventInfo eventInfo)
                        return new EventButtonFactory(eventInfo, uiElementAttribute);
                    else
                        throw new NotImplementedException($"Control type {uiElementAttribute.ControlType} is not supported for member type {memberInfo.MemberType}.");
                default:
                    throw new NotImplementedException("Control type " + uiElementAttribute.ControlType + " is not supported.");
            }
        }
    }

    public abstract class ControlFactory
    {
        protected readonly MemberInfo _memberInfo;
        protected readonly UiElementAttribute _uiElementAttribute;
        /// <summary>
        /// Stays null until CreateControl runs, and a subclass may leave it null on purpose
        /// (GroupBoxFactory does when there is nothing to show), so callers must check Control
        /// before using it.
        /// </summary>
        protected Control? _control;

        public Control? Control => _control;

        protected ControlFactory(MemberInfo memberInfo, UiElementAttribute uiElementAttribute)
        {
            _memberInfo = memberInfo;
            _uiElementAttribute = uiElementAttribute;
        }

        public abstract void CreateControl(object modelInstance);
        protected abstract void BindControl(Control? control, object modelInstance);
        /// <summary>
        /// A new ToolTip component is made on each call, but only when the member has a
        /// DescriptionAttribute; otherwise the control gets no tooltip.
        /// </summary>
        protected void SetToolTip(Control? control)
        {
            if (_memberInfo.GetCustomAttribute<DescriptionAttribute>() is DescriptionAttribute descriptionAttribute)
            {
                var tooltip = new ToolTip();
                tooltip.SetToolTip(control, descriptionAttribute.Description);
            }
        }

        /// <summary>
        /// An explicit TypeConverterAttribute on the member wins and is built from its type name;
        /// otherwise the default converter for the member's type is used.
        /// </summary>
        protected TypeConverter GetConverter()
        {
            // Retrieve the type converter attribute if it exists
            var converterAttribute = (TypeConverterAttribute?)_memberInfo.GetCustomAttributes(typeof(TypeConverterAttribute), false).FirstOrDefault();
            if (converterAttribute != null)
            {
                return (TypeConverter)Activator.CreateInstance(Type.GetType(converterAttribute.ConverterTypeName));
            }

            // Methods have no value type, so they map to void; events use their handler delegate
            // type.
            Type type = _memberInfo switch
            {
                PropertyInfo propertyInfo => propertyInfo.PropertyType,
                MethodInfo => typeof(void),
                EventInfo eventInfo => eventInfo.EventHandlerType,
                _ => throw new NotImplementedException("Unsupported member type.")
            };

            return TypeDescriptor.GetConverter(type);
        }


        /// <summary>
        /// Type.GetMembers() with no flags looks only at public members, so a UiElementAttribute on
        /// a private member does not count.
        /// </summary>
        protected static bool HasUiElements(Type type)
        {
            return type.GetMembers().Any(m => m.GetCustomAttribute<UiElementAttribute>() != null);
        }
        /// <summary>
        /// Each handler is bound by reflection to the event of that name on the created control; an
        /// unknown event name or a delegate type that the event cannot take throws
        /// InvalidOperationException, and handlers before the failing one stay attached.
        /// </summary>
        public void AttachEventHandlers(List<(string eventName, Delegate handler)> handlers)
        {
            foreach (var (eventName, handler) in handlers)
            {
                var eventInfo = Control.GetType().GetEvent(eventName);
                if (eventInfo == null)
                {
                    throw new InvalidOperationException($"Event '{eventName}' is not found on control '{Control.GetType().Name}'.");
                }

                var eventHandlerType = eventInfo.EventHandlerType;
                var handlerType = handler.GetType();

                // The check is on the delegate's own type, so an EventHandler delegate fits a
                // Click event, but a MouseEventHandler does not fit an event typed as EventHandler
                // even if the signatures look alike.
                if (eventHandlerType.IsAssignableFrom(handlerType))
                {
                    eventInfo.AddEventHandler(Control, handler);
                }
                else
                {
                    throw new InvalidOperationException($"Handler type '{handlerType.Name}' is not compatible with event '{eventName}' on control '{Control.GetType().Name}'.");
                }
            }
        }

        /// <summary>
        /// Example: at 144 DPI the ratio is 1.5, so a width of 200 becomes 300; at 120 DPI (ratio
        /// 1.25) a width of 101 gives 126.25, cut down to 126 by the int cast.
        /// </summary>
        public static int GetScaledWidth(int width)
        {
            if (width < 0)
                throw new ArgumentOutOfRangeException(nameof(width), "Width must be non-negative.");

            // Measured anew on each call from the screen's horizontal DPI over 96.
            float scalingRatio = DynamicDataView.GetScalingRatio();

            return (int)(scalingRatio * width);
        }
    }
}
