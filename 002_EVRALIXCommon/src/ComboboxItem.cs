namespace EVRALIX.Common
{
    /// <summary>
    /// An item of a combo box or list box: the text shown and the value it stands for.
    /// </summary>
    public class ComboboxItem
    {
        public string Text { get; set; }
        public object Value { get; set; }

        public ComboboxItem() { }

        public ComboboxItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public override string ToString() => Text;
    }
}
