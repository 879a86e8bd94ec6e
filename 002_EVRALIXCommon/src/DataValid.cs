using System;
using System.Windows.Forms;

namespace EVRALIX.Common
{
    /// <summary>
    /// Checks of the numbers typed into the input forms (text boxes and grid cells): a value that
    /// does not parse or lies outside [min, max] is marked with the message, its tab page is
    /// brought up, and the check fails.
    /// </summary>
    public static class DataValid
    {
        public static bool NumericTextValid(ErrorProvider err, TextBox txt, string message, TabControl tab, int tabIndex,
                                            float min = float.MinValue, float max = float.MaxValue)
        {
            if (float.TryParse(txt.Text, out float value) && value >= min && value <= max)
            {
                err?.SetError(txt, "");
                return true;
            }
            ShowTab(tab, tabIndex);
            err?.SetError(txt, message);
            txt.Focus();
            return false;
        }

        public static bool CellValid(DataGridViewCell cell, string message, TabControl tab, int tabIndex,
                                     float min = float.MinValue, float max = float.MaxValue)
        {
            if (float.TryParse(Convert.ToString(cell.Value), out float value) && value >= min && value <= max)
            {
                cell.ErrorText = "";
                return true;
            }
            ShowTab(tab, tabIndex);
            cell.ErrorText = message;
            return false;
        }

        private static void ShowTab(TabControl tab, int tabIndex)
        {
            if (tab != null && tabIndex >= 0 && tabIndex < tab.TabCount)
                tab.SelectedIndex = tabIndex;
        }
    }
}
