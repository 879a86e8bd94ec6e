/*
 * Pastes tab-separated clipboard text into a DataGridView, starting at the current cell. One
 * overload serves saved-plot grids and the other station grids, and both use the same logic.
 * Clipboard text is split on newlines into rows and each row on tabs into values: line i goes to
 * grid row current+i, and value j goes to column current+j. Before pasting, the optional backing
 * list is padded to at least as many entries as clipboard lines. Values are converted to each
 * cell's value type, and a FormatException stops the paste with a message.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    #region EE_Calibration Class

    /// <summary>
    /// Used by EE_Validation and EE_Calibration Classes
    /// </summary>
    public partial class EE_Calibration
    {
        #region Class Variables

        #endregion

        #region Methods





        /// <summary>
        /// Pastes data into the provided DataGridView from the provided SavedPlotType
        /// (Called by dgSeriesPack)
        /// </summary>
        /// <param name="dgv">DataGridView to receive data</param>
        /// <param name="Type">The type of model to receive previously Ctrl+C data</param>
        /// <param name="plots">Saved data stored by DataSeriesPack class</param>
        public static void PasteFromClipboard(DataGridView dgv, SavedPlotType Type, List<EFDC.SavedPlot> plots = null)
        {

            try
            {
                // With no text, the empty string splits into one empty line, which the loop breaks
                // on at once, so nothing is pasted. A trailing newline likewise yields a final
                // empty line that ends the loop.
                string[] strs = (Clipboard.ContainsText() ? Clipboard.GetText() : "").Split('\n');
                int err = 0;
                // Pasting is anchored at the current cell. For example, text "1\t2\n3\t4" with the
                // current cell at row 5, column 2 writes 1 and 2 to row 5, columns 2 and 3, and
                // writes 3 and 4 to row 6.
                int rowIndex = dgv.CurrentCell.RowIndex;
                int colIndex = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell cell;
                // One template SavedPlot carrying the requested type; the padding loop below adds
                // this same instance for every missing entry.
                SavedPlot plot = new SavedPlot();
                plot.Type = Type;
                if (plots != null)
                {
                    // Grows the list until it has at least one entry per clipboard line, counting
                    // an empty trailing line; a list that is already long enough is left as it is.
                    while (plots.Count < strs.Length)
                    {
                        plots.Add(plot);
                    }
                }
                foreach (string str in strs)
                {
                    // Lines past the grid's last row are dropped, and the first empty line ends
                    // the paste even if later lines hold data.
                    if (rowIndex >= dgv.RowCount || str.Length <= 0)
                        break;
                    string[] values = str.Split('\t');
                    for (int i = 0; i < values.GetLength(0); ++i)
                    {
                        // Values beyond the grid's right edge are ignored. Read-only cells are
                        // skipped but still use up their value, so the remaining values keep their
                        // column positions.
                        if (colIndex + i >= dgv.ColumnCount)
                            break;
                        cell = dgv[colIndex + i, rowIndex];
                        if (cell.ReadOnly)
                            continue;
                        if (cell.Value != null)
                        {
                            // A cell is written only when its text differs from the pasted value.
                            // Columns whose value type is named Parameters take the raw string
                            // instead of a converted value.
                            if (cell.Value.ToString() != values[i])
                            {
                                Type type = cell.ValueType;
                                if (type.Name == "Parameters") { type = System.Type.GetType("System.String"); }
                                cell.Value = Convert.ChangeType(values[i], type);
                            }
                        }
                        else
                        {
                            // An empty cell receives the raw string with no conversion to its
                            // value type.
                            cell.Value = values[i];
                        }
                    }
                    rowIndex++;
                    if (err > 0)
                    {
                        DialogService.Show(string.Format("{0} updates failed due to read only column setting", err));
                    }
                }
            }
            catch (FormatException)
            {
                // Cells written before the bad value keep their new contents; only the rest of the
                // paste is abandoned.
                DialogService.Show("The data you pasted is in the wrong format for the cell");
                return;
            }
        }

        /// <summary>
        /// Pastes data into the provided DataGridView from the provided ComparisonType
        /// (Called by dgStationMap)
        /// </summary>
        /// <param name="dgv">DataGridView to receive data</param>
        /// <param name="CalType">The type of model to recieve previously Ctrl+C data</param>
        /// <param name="station">Model stations information sotrage</param>
        public static void PasteFromClipboard(DataGridView dgv, ComparisonType CalType, List<EFDC.Station> station = null)
        {
            try
            {
                string str = Clipboard.ContainsText() ? Clipboard.GetText() : "";
                if (str == null)
                    return;
                string[] strs = str.Split('\n');
                int err = 0;
                int rowIndex = dgv.CurrentCell.RowIndex;
                int colIndex = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell cell;
                // Template Station built with argument 0 and the requested comparison type; this
                // same instance is added repeatedly to pad the list.
                EFDC.Station se = new EFDC.Station(0);
                se.Type = CalType;
                if (station != null)
                {
                    while (station.Count < strs.Length)
                    {
                        station.Add(se);
                    }
                }
                if (strs != null && strs.Length > 0)
                {
                    foreach (string s in strs)
                    {
                        // Same row and column rules as the SavedPlot overload: the first empty
                        // line or the grid's last row ends the paste.
                        if (rowIndex >= dgv.RowCount || s.Length <= 0)
                            break;
                        string[] values = s.Split('\t');
                        for (int i = 0; i < values.GetLength(0); ++i)
                        {
                            if (colIndex + i >= dgv.ColumnCount)
                                break;
                            cell = dgv[colIndex + i, rowIndex];
                            if (cell.ReadOnly)
                                continue;
                            if (cell.Value != null)
                            {
                                if (cell.Value.ToString() != values[i])
                                {
                                    Type type = cell.ValueType;
                                    if (type.Name == "Parameters") { type = System.Type.GetType("System.String"); }
                                    cell.Value = Convert.ChangeType(values[i], type);
                                }
                            }
                            else
                            {
                                cell.Value = values[i];
                            }
                        }
                        rowIndex++;
                        if (err > 0)
                        {
                            DialogService.Show(string.Format("{0} updates failed due to read only column setting", err));
                        }
                    }
                }
            }
            catch (FormatException)
            {
                // As in the other overload, cells pasted before the failing value stay changed.
                DialogService.Show("The data you pasted is in the wrong format for the cell");
            }
        }




        #endregion
    }

    #endregion
}
