namespace EVRALIX.Common.DataView
{
    /// <summary>
    /// The control kinds a UiElementAttribute can ask for, as the names the data view
    /// factories match (UiElementAttribute stores them in lower case).
    /// </summary>
    public static class ControlType
    {
        public const string TextBox = "TextBox";
        public const string ComboBox = "ComboBox";
        public const string CheckBox = "CheckBox";
        public const string GroupBox = "GroupBox";
        public const string NumericUpDown = "NumericUpDown";
        public const string Button = "Button";
    }
}
