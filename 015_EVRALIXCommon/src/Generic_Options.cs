/*
 * Holds a caption and rows of prompt, default-text and tooltip strings in three parallel arrays;
 * ShowValue writes a number into a row as text, and the GetValue overloads parse that text back.
 */
namespace EVRALIX.Common
{
    public struct Generic_Options
    {
        public int nOpts;
        public string Caption;
        public string[] Prompt;
        public string[] Def;
        public string[] DefToolTips;
        #region "Accessories"

        public int RowCount
        {
            get
            {
                return nOpts;
            }
            // Reallocates all three arrays and discards earlier rows, so set it before ShowValue
            // or GetValue; idx must then lie in 0..value-1.
            set
            {

                nOpts = value;
                Prompt = new string[nOpts];
                Def = new string[nOpts];
                DefToolTips = new string[nOpts];
            }
        }
        #endregion
        #region "Operations"

        public void ShowValue(int idx, string label, double value, string format = "", string tooltip = "")
        {
            Prompt[idx] = label;
            Def[idx] = string.IsNullOrEmpty(format) ? value.ToString() : value.ToString(format);
            DefToolTips[idx] = tooltip;
        }

        /// <summary>
        /// Each overload yields the type's default (0 or false) when the text does not parse; e.g.
        /// a row shown with "F2" as "2.50" reads as 0 for int.
        /// </summary>
        public void GetValue(int idx, out int value)
        {
            _ = int.TryParse(Def[idx], out value);
        }

        public void GetValue(int idx, out float value)
        {
            _ = float.TryParse(Def[idx], out value);
        }

        public void GetValue(int idx, out double value)
        {
            _ = double.TryParse(Def[idx], out value);
        }

        public void GetValue(int idx, out bool value)
        {
            _ = bool.TryParse(Def[idx], out value);
        }

        #endregion
    }
}
