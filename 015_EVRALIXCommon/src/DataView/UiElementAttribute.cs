/*
 * Attribute for properties or events, repeatable on one member, that describes a UI control: its
 * label, control type, size, filter groups, combo-box entries, whether empty values are allowed,
 * and units. Both constructors fill the same read-only properties, but the second builds the
 * combo-box entries from an enum type's names.
 */
using System;

namespace EVRALIX.Common.DataView
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = true, Inherited = true)]
    public class UiElementAttribute : Attribute
    {

        #region Methods

        public UiElementAttribute(string label, string controlType, int width, int height, string[] filterGroups = null,
                                  bool allowEmpty = false, string[] comboBoxItems = null, string units = "")
        {

            this.Label = label;
            // The control type is stored lower-cased, so "TextBox" and "textbox" end up equal; a
            // null controlType throws here.
            this.ControlType = controlType.ToLower();
            this.Width = width;
            this.Height = height;
            this.FilterGroups = filterGroups;
            this.ComboBoxItems = comboBoxItems;
            this.AllowEmpty = allowEmpty;
            this.Units = units;

        }

        public UiElementAttribute(string label, string controlType, int width, int height, Type comboBoxItemsType,
                                  string[] filterGroups = null, bool allowEmpty = false, string units = "")
        {

            this.Label = label;
            this.ControlType = controlType.ToLower();
            this.Width = width;
            this.Height = height;
            this.FilterGroups = filterGroups;
            // Entries are the enum's member names, so an enum with Low and High gives ["Low",
            // "High"]; a null type leaves ComboBoxItems null.
            this.ComboBoxItems = comboBoxItemsType is not null ? Enum.GetNames(comboBoxItemsType) : null;
            this.AllowEmpty = allowEmpty;
            this.Units = units;

        }

        #endregion

        #region Properties

        public string Label { get; }

        public string ControlType { get; }

        public int Width { get; }

        public int Height { get; }

        public string[] FilterGroups { get; }

        public string[] ComboBoxItems { get; }

        public bool AllowEmpty { get; }

        public string Units { get; }

        #endregion

    }
}
