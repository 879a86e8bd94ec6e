/*
 * Keeps a fixed-size array of rows, each with a label, value text and tooltip. ShowValue formats a
 * number into a row, and the GetValue overloads parse a row's text back into int, float, double or
 * bool.
 */
namespace EVRALIX
{
    public struct ParameterRow
    {
        public string Label { get; set; }
        public string Value { get ;set;}
        public string ToolTip { get; set; }

    }
    public class ParameterTable
    {
        #region Row Data 

        /// <summary>
        /// Number of rows in the table.
        /// </summary>
        protected int m_count;
        /// <summary>
        /// Contains the parameters that a user should see.
        /// </summary>
        protected ParameterRow[] m_rows;

        /// <summary>
        /// How many elements are in the tables
        /// </summary>
        public int Count
        {
            get { return m_count; }
            // Assigning Count replaces the array with empty rows. It must be set before ShowValue,
            // and doing so loses earlier values.
            set {
                m_count = value;
                m_rows = new ParameterRow[m_count];
                 }
        }
        #endregion

        #region Show value
        public void ShowValue(int idx, string label, double value, string format = "",string tooltip = "")
        {

            // Setting fields through m_rows[idx] changes the stored element in place even though
            // ParameterRow is a struct. An index outside 0 to Count minus 1 throws.
            m_rows[idx].Label = label;
            m_rows[idx].Value = string.IsNullOrEmpty(format) ?value.ToString():value.ToString(format);
            m_rows[idx].ToolTip = tooltip;
        }

        public void GetValue(int idx, out int value)
        {
            // Text that does not parse leaves value at 0, or at false for bool.
            int.TryParse(m_rows[idx].Value, out value);
        }

        public void GetValue(int idx, out float value)
        {
            float.TryParse(m_rows[idx].Value, out value);
        }

        public void GetValue(int idx, out double value)
        {
            double.TryParse(m_rows[idx].Value, out value);
        }

        public void GetValue(int idx, out bool value)
        {
            bool.TryParse(m_rows[idx].Value, out value);
        }
        #endregion 

    }
}
