/*
 * Defines a table of prompts, default texts and tooltips that option dialogs show and edit.
 * Helpers write a number into a row and parse a row back. ValidateDataEventArgs carries such a
 * table, with its grid and error provider, to a validation handler.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX
{
    public struct Generic_Options
    {
        /// <summary>
        /// How many rows are in the table
        /// </summary>
        public int nOpts;
        public string Caption;
        public string[] Prompt;
        public string[] Def;
        public string[] DefToolTips;

        /// <summary>
        /// Setting RowCount allocates new, empty arrays of that size and discards earlier rows;
        /// setting nOpts directly does not.
        /// </summary>
        public int RowCount
        {
            get { return nOpts; }
            set
            {
                nOpts = value;
                 Prompt = new string[nOpts];
                  Def = new string[nOpts];
                  DefToolTips = new string[nOpts];
            }
        }
        public void ShowValue(int idx, string label, double value, string format = "", string tooltip = "")
        {

            Prompt[idx] = label;
            // Example: 2.5 with format "F3" is stored as "2.500"; an empty format uses the default
            // ToString.
            Def[idx] = string.IsNullOrEmpty(format) ? value.ToString() : value.ToString(format);
            DefToolTips[idx] = tooltip;
        }

        /// <summary>
        /// Each GetValue overload uses TryParse on Def, so text that does not parse yields 0 or
        /// false instead of an exception.
        /// </summary>
        public void GetValue(int idx, out int value)
        {
            int.TryParse(Def[idx], out value);
        }

        public void GetValue(int idx, out float value)
        {
            float.TryParse(Def[idx], out value);
        }

        public void GetValue(int idx, out double value)
        {
            double.TryParse(Def[idx], out value);
        }

        public void GetValue(int idx, out bool value)
        {
            bool.TryParse(Def[idx], out value);
        }

    }

    public class ValidateDataEventArgs : EventArgs
    {
        /// <summary>
        /// Holds a copy of the struct, but its arrays are the same objects as the caller's.
        /// </summary>
        public Generic_Options Options { get; set; }
        public DataGridView Table { get; set; }
        public ErrorProvider Provider { get; set; }
        public bool Result { get; set; }

        public ValidateDataEventArgs(Generic_Options opt, DataGridView table, ErrorProvider provider)
        {
            Options = opt;
            Table = table;
            Provider = provider;
        }
    }
}
