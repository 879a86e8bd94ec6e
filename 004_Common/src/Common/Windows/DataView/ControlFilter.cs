// ControlFilter.cs

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    /// <summary>
    /// Represents a filter to determine which UI controls should be enabled based on custom logic.
    /// </summary>
    public class ControlFilter : IControlFilter
    {
        /// <summary>
        /// Holds label texts in attribute mode and control names in control mode. An empty list
        /// means the predicate applies to every control. In member-list mode this stays null and is
        /// never read, because both predicates are null there.
        /// </summary>
        public readonly List<string> _targetControlLabels;
        /// <summary>
        /// When true, a control that this filter disables is left out of the screen instead of
        /// being shown greyed out.
        /// </summary>
        public bool HideDisabled { get; set; }

        private readonly List<MemberInfo>? _allowedControlMembers;
        private readonly Func<UiElementAttribute, MemberInfo, bool>? _shouldEnableByAttribute;
        private readonly Func<Control, object, bool>? _shouldEnableByControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlFilter"/> class with a specified filter function.
        /// </summary>
        /// <param name="shouldEnableByAttribute">
        /// A function that takes a <see cref="UiElementAttribute"/> and a <see cref="MemberInfo"/> 
        /// and returns a boolean indicating whether the corresponding UI control should be enabled.
        /// </param>
        /// <param name="targetControlLabels">
        /// Optional list of control label names to which this filter should apply. If null or empty, the filter applies to all controls.
        /// </param>
        /// <param name="hideDisabled">
        /// Whether disabled controls should be hidden in the UI.
        /// </param>
        public ControlFilter(
            Func<UiElementAttribute, MemberInfo, bool> shouldEnableByAttribute,
            List<string>? targetControlLabels = null,
            bool hideDisabled = false)
        {
            _shouldEnableByAttribute = shouldEnableByAttribute;
            _targetControlLabels = targetControlLabels ?? new List<string>();
            // Null here makes the attribute overload return true for controls outside the target
            // labels, instead of checking them against an empty allowed list.
            _allowedControlMembers = null; // Ensure this is null when using a func
            HideDisabled = hideDisabled;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlFilter"/> class with a specified filter function.
        /// This is to filter based on control, not attribute
        /// </summary>
        /// <param name="shouldEnableByControl">
        /// A function that takes a <see cref="Control"/> and the model instance 
        /// and returns a boolean indicating whether the corresponding UI control should be enabled.
        /// </param>
        /// <param name="targetControlLabels">
        /// Optional list of control names to which this filter should apply. If null or empty, the filter applies to all controls.
        /// </param>
        /// <param name="hideDisabled">
        /// Whether disabled controls should be hidden in the UI.
        /// </param>
        public ControlFilter(
            Func<Control, object, bool> shouldEnableByControl,
            List<string>? targetControlLabels = null,
            bool hideDisabled = false)
        {
            _shouldEnableByControl = shouldEnableByControl;
            _targetControlLabels = targetControlLabels ?? new List<string>();
            _allowedControlMembers = null; // Ensure this is null when using a func
            HideDisabled = hideDisabled;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlFilter"/> class with a specified list of allowed control members.
        /// </summary>
        /// <param name="allowedControlMembers">
        /// A list of <see cref="MemberInfo"/> objects representing the only members that should have enabled UI controls.
        /// If null, no members are allowed.
        /// </param>
        /// <param name="hideDisabled">
        /// Whether disabled controls should be hidden in the UI.
        /// </param>
        public ControlFilter(List<MemberInfo> allowedControlMembers, bool hideDisabled = false)
        {
            // Member-list mode. Neither predicate is set, so only list membership and the
            // public-setter check decide. A null list becomes empty, which disables every member.
            _allowedControlMembers = allowedControlMembers ?? new List<MemberInfo>();
            HideDisabled = hideDisabled;
        }

        /// <summary>
        /// Determines whether a UI control for the specified attribute and property should be enabled, using the internal function.
        /// </summary>
        /// <param name="attribute">The <see cref="UiElementAttribute"/> applied to the property that represents the UI control definition.</param>
        /// <param name="property">The <see cref="MemberInfo"/> of the property for which the UI control is being created.</param>
        /// <returns>
        /// <c>true</c> if the UI control should be enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldEnableControl(UiElementAttribute attribute, MemberInfo property)
        {
            // The predicate is only consulted for targeted labels. For example, with targets
            // ["Speed"], a control labelled "Gain" skips the predicate and falls through to the
            // check below.
            if (_shouldEnableByAttribute != null)
            {
                if (_targetControlLabels.Count == 0 || _targetControlLabels.Contains(attribute.Label))
                {
                    return _shouldEnableByAttribute(attribute, property);
                }
            }
            // In control-predicate mode this also returns true, so those filters never disable
            // anything at creation time. They only act through the Control overload.
            return _allowedControlMembers == null || ShouldEnableControl(property);
        }

        /// <summary>
        /// Determines whether a UI control should be enabled, using the internal function.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> being evaluated.</param>
        /// <param name="instance">The model instance the control belongs to.</param>
        /// <returns>
        /// <c>true</c> if the UI control should be enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldEnableControl(Control control, object instance)
        {
            if (_shouldEnableByControl != null)
            {
                // Matches on Control.Name rather than on the label text used by the attribute
                // overload.
                if (_targetControlLabels.Count == 0 || _targetControlLabels.Contains(control.Name))
                {
                    return _shouldEnableByControl(control, instance);
                }
            }
            // Controls are enabled when the filter is not in control mode or the control is not
            // targeted.
            return true;
        }

        /// <summary>
        /// Determines whether a UI control for the specified property should be enabled, using the provided list of allowed control members.
        /// </summary>
        /// <param name="member">The <see cref="MemberInfo"/> of the property for which the UI control is being created.</param>
        /// <returns>
        /// <c>true</c> if the UI control should be enabled and the property is in the allowed list and has a public setter; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldEnableControl(MemberInfo member)
        {
            // Check if the member is in the allowed list
            if (_allowedControlMembers != null && !_allowedControlMembers.Contains(member))
            {
                return false;
            }

            // Check if the property has a public setter
            if (member is PropertyInfo property && (property.SetMethod == null || !property.SetMethod.IsPublic))
            {
                // A property without a public setter is disabled even when it is listed. Methods
                // and events pass on list membership alone.
                return false;
            }

            return true;
        }
    }
}
