/*
 * Static helpers give Windows Forms DataGridView controls spreadsheet-like editing: numbered row
 * headers, column sizing, clipboard copy and several paste routines, find and find-next, row
 * insert and delete, bulk arithmetic, numeric validation and conversion to a DataTable. The two
 * KeyDown handlers are the entry points a form wires its key events to. They route Ctrl+C to
 * CopyToClipboard, Ctrl+V to one of the paste routines, Ctrl+F and F3 to FindText and FindNext,
 * and Ctrl+R or Ctrl+H to a find/replace dialog. Each paste routine picks its start cell the same
 * way, may grow the grid or its DataTable, and on success ends by calling DeleteEmptyRow. Find
 * state lives in two static fields, so all grids in the process share one search string and one
 * position.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using OpenTK;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Holds only static members, so callers use it without an instance; the search fields at the
    /// end are process-wide.
    /// </summary>
    public class DataGrid
    {
        /// <summary>
        /// Draws the 1-based row number, centred, in the row header. Call it from the grid's
        /// RowPostPaint event with the font to use.
        /// </summary>
        public static void DataGridView_RowPostPaint(DataGridView grid, DataGridViewRowPostPaintEventArgs e, Font font)
        {
            if (e.RowIndex < grid.RowCount)
            {
                // Row index 4 is drawn as "5".
                string indexRow = (e.RowIndex + 1).ToString();
                StringFormat centerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                // The rectangle covers only the header column: it starts at the row's left edge,
                // is RowHeadersWidth wide and spans the row's full height, so the number centres
                // within the header rather than the whole row.
                Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
                e.Graphics.DrawString(indexRow, font, SystemBrushes.ControlText, headerBounds, centerFormat);
            }
        }

        /// <summary>
        /// Sizes every column to its displayed cells, then switches the last one to Fill so the
        /// columns take up the full grid width; with zero columns the loop does nothing.
        /// </summary>
        public static void AutoSize(DataGridView grd)
        {
            for (int i = 0; i < grd.ColumnCount; i++)
            {
                grd.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                if (i == grd.ColumnCount - 1)
                {
                    grd.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; //set last column width to fill the remaining space
                }
            }
        }

        /// <summary>
        /// Selects multiple checkboxes by using the shift key or control
        /// </summary>
        /// <param name="dgv"></param>
        public static void SelectCheckBoxesByShiftCtrl(DataGridView dgv)
        {
            // Acts only when Shift is held at call time; Control alone does nothing here. The
            // toggle direction comes from the ColUse cell in the row of the first selected cell.
            // Every selected cell in the last column then has its row's ColUse set to the opposite
            // of that first value. A first value other than "true", "false" or "" changes nothing.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {

                if (dgv.SelectedCells.Count > 0)
                {
                    // ToString().ToLower() lets a bool true, which prints "True", and the string
                    // "true" compare equal below.
                    string strCheckToSwitch = dgv.Rows[dgv.SelectedCells[0].RowIndex].Cells["ColUse"].Value.ToString().ToLower();
                    foreach (DataGridViewCell c in dgv.SelectedCells)
                    {
                        // Only cells in the last column trigger a write, and the write goes to the
                        // ColUse cell of that row, which the inline note says is the last column.
                        if (c.ColumnIndex == dgv.ColumnCount - 1) //if last index - checkbox/textbox is always last
                        {
                            if (strCheckToSwitch == "true") //check first value 
                            {
                                dgv.Rows[c.RowIndex].Cells["ColUse"].Value = false;
                            }
                            else if (strCheckToSwitch == "false" || strCheckToSwitch == "")
                            {
                                dgv.Rows[c.RowIndex].Cells["ColUse"].Value = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copy datagridview to clipboard as plain text
        /// </summary>
        /// <param name="dgv"></param>
        public static void CopyToClipboard(DataGridView dgv)
        {
            // Header text is left out so the paste target receives only values. Nothing happens
            // when no cell is selected or when the grid returns no content.
            dgv.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            if (dgv.GetCellCount(DataGridViewElementStates.Selected) > 0)
            {
                // Add the selection to the clipboard.
                DataObject dataObj = dgv.GetClipboardContent();
                if (dataObj != null)
                {

                    Clipboard.Clear();
                    // check to see what is in the clipboard already, before we push something to it.
                    bool isText = Clipboard.ContainsText();

                    // With copy set to true the data stays on the clipboard after the application
                    // exits. The clipboard is tried up to 10 times, 100 ms apart, when another
                    // process holds it.
                    Clipboard.SetDataObject(
                        dataObj,
                        true,
                        10,
                        100
                        );

                }
            }
        }

        /// <summary>
        /// Applies keyboard functionality to datagridview - ctrl-c, ctrl-v, delete key, find/replace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="dgv"></param>
        /// <param name="table"></param>
        public static void dgvDataCalibration_KeyDown(object sender, KeyEventArgs e, DataGridView dgv, DataTable table = null)
        {
            // Key handler for grids whose Ctrl+V goes to PasteClipboardCalibration, unless a
            // DataTable is passed, in which case PasteFromClipboard fills that table. Any
            // exception raised inside the try shows a single warning dialog that mentions
            // copy/paste, whichever key caused it.
            try
            {
                if (e.Modifiers == Keys.Control) // user pressed ctrl-something
                {
                    switch (e.KeyCode)
                    {
                        case Keys.C: //ctrl-c
                            CopyToClipboard(dgv);
                            break;
                        case Keys.V: // ctrl-v (paste)
                            if (table == null)
                            {
                                PasteClipboardCalibration(dgv);
                            }
                            else
                            {
                                PasteFromClipboard(dgv, table);
                            }
                            break;
                        case Keys.R:
                        // Ctrl+R and Ctrl+H open the same modal find/replace form for this grid;
                        // ShowDialog blocks until the form closes.
                        case Keys.H:// ctrl-h (or ctrl-r)- bring up find/replace form
                            if (e.Modifiers == Keys.Control)
                            {
                                frmReplace frmRep = new frmReplace(dgv);
                                frmRep.ShowDialog();
                            }
                            break;

                        // Reached only for Ctrl+Delete, because the switch runs only when Control
                        // is the sole modifier. It writes an empty string to every selected cell,
                        // including read-only ones, since ReadOnly only limits user edits.
                        case Keys.Delete: // user pressed delete
                            foreach (DataGridViewCell c in dgv.SelectedCells)
                            {
                                string strEmpty = "";
                                c.Value = strEmpty;
                            }
                            break;
                        case Keys.F:

                            if (e.Modifiers == Keys.Control)
                            {
                                // The static fields are passed by ref so FindText can reset the
                                // shared position and store the new search text.
                                FindText(dgv, ref CurrentCellFoundIdx, ref FindString);
                            }
                            break;
                    }
                }

                // F3 is tested outside the Control check, so it repeats the last search whatever
                // modifiers are held.
                if (e.KeyCode == Keys.F3)
                {
                    FindNext(dgv, ref CurrentCellFoundIdx, FindString);
                }

            }
            catch (Exception ex)
            {
                DialogService.Show("Copy/paste operation failed. " + ex.Message, "Copy/Paste", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


            // Plain Delete, with no modifiers because KeyData must equal Keys.Delete exactly, is
            // handled after the try block, so an exception here does not become the warning
            // dialog. Cells holding a string become empty and every other cell gets the text "0".
            if (e.KeyData == Keys.Delete) // user pressed delete
            {
                string strVal = "0";
                foreach (DataGridViewCell c in dgv.SelectedCells)
                {
                    if (c != null && (c.Value is string))
                    {
                        c.Value = "";
                    }
                    else
                    {
                        c.Value = strVal;
                    }

                }
            }
        }

        /// <summary>
        /// Applies keyboard functionality to datagridview - ctrl-c, ctrl-v, delete key, find/replace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="dgv"></param>
        /// <param name="table"></param>
        public static void dgvData_KeyDown(object sender, KeyEventArgs e, DataGridView dgv, DataTable table = null)
        {
            // Routes keys like dgvDataCalibration_KeyDown, except that Ctrl+V without a table goes
            // to PasteClipboard and both delete paths skip read-only cells.
            try
            {
                if (e.Modifiers == Keys.Control) // user pressed ctrl-something
                {
                    switch (e.KeyCode)
                    {
                        case Keys.C: //ctrl-c
                            CopyToClipboard(dgv);
                            break;
                        case Keys.V: // ctrl-v
                            if (table == null)
                            {
                                PasteClipboard(dgv);
                            }
                            else
                            {
                                PasteFromClipboard(dgv, table);
                            }
                            break;
                        // Ctrl+Delete empties each editable selected cell.
                        case Keys.Delete: // user pressed delete
                            string strEmpty = "";
                            foreach (DataGridViewCell c in dgv.SelectedCells)
                            {
                                if (!c.ReadOnly)
                                {
                                    c.Value = strEmpty;
                                }
                            }
                            break;
                        case Keys.R:
                        case Keys.H:// ctrl-h (or ctrl-r)- bring up find/replace form
                            if (e.Modifiers == Keys.Control)
                            {
                                frmReplace frmRep = new frmReplace(dgv);
                                frmRep.ShowDialog();
                            }
                            break;
                        case Keys.F:

                            if (e.Modifiers == Keys.Control)
                            {
                                FindText(dgv, ref CurrentCellFoundIdx, ref FindString);
                            }
                            break;
                    }
                }

                if (e.KeyCode == Keys.F3)
                {
                    FindNext(dgv, ref CurrentCellFoundIdx, FindString);
                }

            }
            catch (Exception ex)
            {
                DialogService.Show("Copy/paste operation failed. " + ex.Message, "Copy/Paste", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


            // Plain Delete sets every editable selected cell to "0" whatever its type. The
            // calibration handler instead empties cells that hold strings.
            if (e.KeyData == Keys.Delete) // user pressed delete
            {
                string strVal = "0";
                foreach (DataGridViewCell c in dgv.SelectedCells)
                {

                    if (!c.ReadOnly)
                    {
                        c.Value = strVal;
                    }

                }
            }
        }

        /// <summary>
        /// Asks for text, lowercases it, stores it in FindString and resets the position to 0. It
        /// then scans all cells row by row, left to right, for a case-insensitive substring match,
        /// skipping null and DBNull values. On a hit the first match becomes the current cell;
        /// otherwise a message says nothing was found. Cancelling the input box leaves the previous
        /// search state as it was.
        /// </summary>
        private static void FindText(DataGridView dgv, ref int currentCellFoundIdx, ref string FindString)
        {
            InputBoxResult ibr = InputBox.Show("Find text", "Find", "");
            if (ibr.ReturnCode == DialogResult.OK)
            {
                string strFind = ibr.Text.ToLower();
                FindString = strFind;
                currentCellFoundIdx = 0;


                List<DataGridViewCell> lstCells = new List<DataGridViewCell>();
                // The list is rebuilt from the grid on every search, so it reflects edits made
                // since the last one.
                lstCells = (from DataGridViewRow dgvr in dgv.Rows
                            from DataGridViewCell dgvc in dgvr.Cells.OfType<DataGridViewCell>()
                            where (dgvc.Value != DBNull.Value && dgvc.Value != null && dgvc.Value.ToString().ToLower().Contains(strFind))
                            select dgvc).ToList();

                if (lstCells.Count > 0)
                {
                    dgv.ClearSelection();
                    dgv.CurrentCell = lstCells[0];
                }
                else
                {
                    DialogService.Show("No results found.", "Find text", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        }
        /// <summary>
        /// Rebuilds the match list in the same row-major order, makes the match at the stored index
        /// current and then advances the index. Example: with three matches and the index at 0,
        /// three F3 presses visit matches 0, 1 and 2. A fourth press does nothing, because the
        /// index equals the count, until FindText resets it.
        /// </summary>
        private static void FindNext(DataGridView dgv, ref int currentCellFoundIdx, string FindString)
        {
            List<DataGridViewCell> lstCells = new List<DataGridViewCell>();
            lstCells = (from DataGridViewRow dgvr in dgv.Rows
                        from DataGridViewCell dgvc in dgvr.Cells.OfType<DataGridViewCell>()
                        where (dgvc.Value != DBNull.Value && dgvc.Value != null && dgvc.Value.ToString().Contains(FindString))
                        select dgvc).ToList();

            if (lstCells.Count > 0 && currentCellFoundIdx < lstCells.Count)
            {
                dgv.ClearSelection();
                dgv.CurrentCell = lstCells[currentCellFoundIdx++];
            }

        }

        /// <summary>
        /// paste clipboard as numeric values into datagridview with corresponding rows and columns 
        /// ex. copying numbers from a spread sheet into datagridview
        /// </summary>
        /// <param name="dgv"></param>
        public static void PasteClipboard(DataGridView dgv)
        {
            // Pastes tab-separated clipboard text into the grid: rows are split on '\n' and cells
            // on '\t', and each value is converted to its cell's ValueType. The paste starts at
            // the top-left of the current cell and the selection. With no current cell it starts
            // at the first cell, and it returns at once when the grid has no rows or columns.
            try
            {
                if (dgv.CurrentCell == null)
                {
                    if (dgv.RowCount > 0 && dgv.ColumnCount > 0)
                    {
                        dgv.CurrentCell = dgv.Rows[0].Cells[0];
                    }
                    else
                    {
                        return;
                    }
                }

                string s = Clipboard.ContainsText() ? Clipboard.GetText() : String.Empty;
                // Text copied from a spreadsheet ends each line with "\r\n". Each element
                // therefore keeps a trailing '\r', which is stripped per cell below, and a final
                // newline yields a trailing empty element.
                string[] lines = s.Split('\n');




                // A single clipboard value with several cells selected is replicated to fill the
                // selection.
                if ((lines.Length == 1) && dgv.SelectedCells.Count > 1)
                {
                    int firstRow = dgv.SelectedCells[0].RowIndex;
                    int firstColumn = dgv.SelectedCells[0].ColumnIndex;

                    int maximumColumnIndex = Int32.MinValue;
                    int minimumColumnIndex = Int32.MaxValue;
                    bool onlyHaveSingleRow = true;
                    bool onlyHaveSingleColumn = true;
                    //check to see if all selected cells are in the same row or column with only one value is in s
                    for (int i = 1; i < dgv.SelectedCells.Count; i++)
                    {
                        int row = dgv.SelectedCells[i].RowIndex;
                        int col = dgv.SelectedCells[i].ColumnIndex;
                        if (row != firstRow)
                        {
                            onlyHaveSingleRow = false;
                        }
                        if (col != firstColumn)
                        {
                            onlyHaveSingleColumn = false;
                        }
                        if (maximumColumnIndex < col)
                        {
                            maximumColumnIndex = col;
                        }
                        if (minimumColumnIndex > col)
                        {
                            minimumColumnIndex = col;
                        }
                    }
                    string clipboard = lines[0];
                    // For a selection in one column over several rows, there is one line per
                    // selected cell, each holding the same value. A value pasted onto 4 cells of a
                    // column fills 4 rows down from the start row.
                    if (onlyHaveSingleColumn && !onlyHaveSingleRow)
                    {
                        lines = new string[dgv.SelectedCells.Count];
                        for (int i = 0; i < dgv.SelectedCells.Count; i++)
                        {
                            lines[i] = clipboard;
                        }
                    }
                    // For a selection across several columns of one row, the value is appended
                    // once per column between the minimum and maximum. Example: value "5", first
                    // selected cell in column 2 and the others in columns 3 and 4 gives min 3 and
                    // max 4, two appends, and "5\t5\t5". A selection spanning several rows and
                    // columns matches neither case, and the single value is pasted once.
                    if (!onlyHaveSingleColumn && onlyHaveSingleRow)
                    {
                        for (int i = 0; i < maximumColumnIndex - minimumColumnIndex + 1; i++)
                        {
                            s = s + "\t" + clipboard;
                        }
                        lines = s.Split('\n');
                    }
                }
                // The start cell takes the smallest row and the smallest column, separately, from
                // the current cell and the first and last entries of SelectedCells, because the
                // order of SelectedCells depends on how the selection was made. Example: current
                // (row 5, col 2), first (3, 4) and last (6, 1) give row 3, column 1.
                int currentRow = dgv.CurrentCell.RowIndex;
                int currentColumn = dgv.CurrentCell.ColumnIndex;

                int firstSelectedRow = dgv.SelectedCells[0].RowIndex;
                int firstSelectedColumn = dgv.SelectedCells[0].ColumnIndex;

                currentRow = Math.Min(currentRow, firstSelectedRow);
                currentColumn = Math.Min(currentColumn, firstSelectedColumn);

                firstSelectedRow = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                firstSelectedColumn = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;

                currentRow = Math.Min(currentRow, firstSelectedRow);
                currentColumn = Math.Min(currentColumn, firstSelectedColumn);


                // Rows are added only when the grid allows user-added rows and the shortfall is
                // large relative to the existing row count. Example: 3 rows, start row 1 and 5
                // lines give addRows 3; since 3 + 1 > 3, 4 rows are added. With 10 rows, start row
                // 8 and 4 lines, addRows is 2, nothing is added, and the paste stops at the grid's
                // end.
                if ((currentRow + lines.Length) > dgv.Rows.Count - 1)
                {
                    // An empty line, such as the trailing one after a final newline, lowers the
                    // number added from addRows + 1 to addRows, but only when addRows exceeds the
                    // current row count.
                    bool hasWhiteSpace = false;
                    foreach (string row in lines)
                    {
                        if (row == "")
                        {
                            hasWhiteSpace = true;
                        }
                    }
                    int addRows = (currentRow + lines.Length) - dgv.Rows.Count;
                    if (addRows > 0 && dgv.AllowUserToAddRows == true)
                    {
                        if (hasWhiteSpace && addRows > dgv.Rows.Count)
                        {
                            dgv.Rows.Add(addRows);
                        }
                        else
                        {
                            if (addRows + 1 > dgv.Rows.Count)
                            {
                                dgv.Rows.Add(addRows + 1);
                            }
                        }
                    }
                    else
                    {
                        if (dgv.AllowUserToAddRows == true && addRows + 1 > dgv.Rows.Count)
                        {
                            dgv.Rows.Add(addRows + 1);
                        }
                    }
                }

                foreach (string row in lines)
                {
                    // An empty line ends the whole paste, not just that line; reaching a row past
                    // the end of the grid also ends it.
                    if (currentRow >= dgv.RowCount || row.Length <= 0)
                    {
                        break;
                    }
                    string[] cells = row.Split('\t');
                    for (int i = 0; i < cells.GetLength(0); ++i)
                    {
                        // Values beyond the last column are dropped for that line only.
                        if (currentColumn + i >= dgv.ColumnCount)
                        {
                            break;
                        }
                        DataGridViewCell dgvCell = dgv[currentColumn + i, currentRow];
                        if (!dgvCell.ReadOnly)
                        {
                            try { 
                                string cellVal = cells[i].Replace("\r", "");
                                // The text "true" or "false", in any case, is stored as 1 or 0.
                                // Any other text goes through Convert.ChangeType to the cell's
                                // ValueType.
                                if (cellVal.ToLower() == "false" || cellVal.ToLower() == "true")
                                {
                                    dgvCell.Value = (cellVal.ToLower() == "true") ? 1 : 0;
                                }
                                else
                                {
                                    dgvCell.Value = Convert.ChangeType(cellVal, dgvCell.ValueType);
                                }
                            }
                            catch
                            {
                                // A value that fails conversion leaves that one cell unchanged and
                                // the paste carries on. Conversion errors from here therefore
                                // never reach the FormatException handler.
                                continue;
                            }
                        }
                    }
                    currentRow++;
                }
               
                // Removes rows left blank, which can include rows added above that received no
                // data.
                DeleteEmptyRow(dgv);

            }
            catch (FormatException)
            {
                DialogService.Show("The data you pasted is in the wrong format for the cell");
                return;
            }
        }


        /// <summary>
        /// Works like PasteClipboard with three differences. Whitespace-only lines are skipped
        /// rather than ending the paste, and they do not advance the row. "true" and "false" get no
        /// special mapping. A cell whose ValueType is named Parameters is filled as a string.
        /// </summary>
        public static void PasteClipboardCalibration(DataGridView dgv)
        {
            try
            {
                if (dgv.CurrentCell == null)
                {
                    if (dgv.RowCount > 0 && dgv.ColumnCount > 0)
                    {
                        dgv.CurrentCell = dgv.Rows[0].Cells[0];
                    }
                    else
                    {
                        return;
                    }
                }

                var s = Clipboard.ContainsText() ? Clipboard.GetText() : String.Empty;
                var lines = s.Split('\n');

                if ((lines.Length == 1) && dgv.SelectedCells.Count > 1)
                {
                    int firstRow = dgv.SelectedCells[0].RowIndex;
                    int firstColumn = dgv.SelectedCells[0].ColumnIndex;

                    int maximumColumnIndex = int.MinValue;
                    int minimumColumnIndex = int.MaxValue;
                    bool onlyHaveSingleRow = true;
                    bool onlyHaveSingleColumn = true;
                    //check to see if all selected cells are in the same row or column with only one value is in s
                    for (int i = 1; i < dgv.SelectedCells.Count; i++)
                    {
                        int row = dgv.SelectedCells[i].RowIndex;
                        int col = dgv.SelectedCells[i].ColumnIndex;
                        if (row != firstRow)
                        {
                            onlyHaveSingleRow = false;
                        }
                        if (col != firstColumn)
                        {
                            onlyHaveSingleColumn = false;
                        }
                        if (maximumColumnIndex < col)
                        {
                            maximumColumnIndex = col;
                        }
                        if (minimumColumnIndex > col)
                        {
                            minimumColumnIndex = col;
                        }
                    }
                    string clipboard = lines[0];
                    if (onlyHaveSingleColumn && !onlyHaveSingleRow)
                    {
                        lines = new string[dgv.SelectedCells.Count];
                        for (int i = 0; i < dgv.SelectedCells.Count; i++)
                        {
                            lines[i] = clipboard;
                        }
                    }
                    if (!onlyHaveSingleColumn && onlyHaveSingleRow)
                    {
                        for (int i = 0; i < maximumColumnIndex - minimumColumnIndex + 1; i++)
                        {
                            s = s + "\t" + clipboard;
                        }
                        lines = s.Split('\n');
                    }
                }
                int currentRow = dgv.CurrentCell.RowIndex;
                int currentColumn = dgv.CurrentCell.ColumnIndex;

                int firstSelectedRow = dgv.SelectedCells[0].RowIndex;
                int firstSelectedColumn = dgv.SelectedCells[0].ColumnIndex;

                currentRow = Math.Min(currentRow, firstSelectedRow);
                currentColumn = Math.Min(currentColumn, firstSelectedColumn);

                firstSelectedRow = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                firstSelectedColumn = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;

                currentRow = Math.Min(currentRow, firstSelectedRow);
                currentColumn = Math.Min(currentColumn, firstSelectedColumn);


                if ((currentRow + lines.Length) > dgv.Rows.Count - 1)
                {
                    bool hasWhiteSpace = false;
                    foreach (string row in lines)
                    {
                        if (row == "")
                        {
                            hasWhiteSpace = true;
                        }
                    }
                    int addRows = (currentRow + lines.Length) - dgv.Rows.Count;
                    if (addRows > 0 && dgv.AllowUserToAddRows == true)
                    {
                        if (hasWhiteSpace && addRows > dgv.Rows.Count)
                        {
                            dgv.Rows.Add(addRows);
                        }
                        else
                        {
                            if (addRows + 1 > dgv.Rows.Count)
                            {
                                dgv.Rows.Add(addRows + 1);
                            }
                        }
                    }
                    else
                    {
                        if (dgv.AllowUserToAddRows == true && addRows + 1 > dgv.Rows.Count)
                        {
                            dgv.Rows.Add(addRows + 1);
                        }
                    }
                }

                foreach (string row in lines)
                {
                    // A blank line is passed over, so rows of data separated by blank lines land
                    // on consecutive grid rows.
                    if (!row.Trim().Equals(""))
                    {
                        if (currentRow >= dgv.RowCount)
                        {
                            break;
                        }
                        if (row.Length > 0)
                        {
                            string[] cells = row.Split('\t');
                            for (int i = 0; i < cells.GetLength(0); ++i)
                            {
                                if (currentColumn + i >= dgv.ColumnCount)
                                {
                                    break;
                                }
                                DataGridViewCell dgvCell = dgv[currentColumn + i, currentRow];
                                var cellType = dgvCell.ValueType;
                                // Only the type's simple name is compared, so a type called
                                // Parameters in any namespace is treated this way.
                                if (cellType.Name == "Parameters")
                                {
                                    cellType = Type.GetType("System.String");
                                }
                                if (!dgvCell.ReadOnly)
                                {
                                    try
                                    {
                                        dgvCell.Value = Convert.ChangeType(cells[i].Replace("\r", ""), cellType);
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                }
                            }
                            currentRow++;
                        }
                    }
                }

                DeleteEmptyRow(dgv);

            }
            catch (FormatException)
            {
                DialogService.Show("The data you pasted is in the wrong format for the cell");

                return;
            }
        }

        /// <summary>
        /// Pastes into a grid backed by a table. Fields are split on spaces as well as tabs, and
        /// only cells that already hold a non-null value different from the pasted text are
        /// written. When a table is given, it is first grown to at least as many rows as there are
        /// clipboard lines.
        /// </summary>
        public static void PasteFromClipboard(DataGridView dgv, DataTable table = null)
        {
            try
            {
                if (dgv.CurrentCell == null)
                {
                    if (dgv.RowCount > 0 && dgv.ColumnCount > 0)
                    {
                        dgv.CurrentCell = dgv.Rows[0].Cells[0];
                    }
                    else
                    {
                        return;
                    }
                }

                var s = Clipboard.ContainsText() ? Clipboard.GetText() : String.Empty;
                var lines = s.Split('\n');
                int counter = 0;

                //set all selected rows to clipboard value
                if (lines.Length == 1)
                {
                    if (dgv.SelectedCells.Count > 1)
                    {
                        int firstRow = dgv.SelectedCells[0].RowIndex;
                        int firstColumn = dgv.SelectedCells[0].ColumnIndex;

                        int maximumColumnIndex = Int32.MinValue;
                        int minimumColumnIndex = Int32.MaxValue;
                        bool onlyHaveSingleRow = true;
                        bool onlyHaveSingleColumn = true;
                        //check to see if all selected cells are in the same row or column with only one value is in s
                        for (int i = 1; i < dgv.SelectedCells.Count; i++)
                        {
                            int row = dgv.SelectedCells[i].RowIndex;
                            int col = dgv.SelectedCells[i].ColumnIndex;
                            if (row != firstRow)
                            {
                                onlyHaveSingleRow = false;
                            }
                            if (col != firstColumn)
                            {
                                onlyHaveSingleColumn = false;
                            }
                            if (maximumColumnIndex < col)
                            {
                                maximumColumnIndex = col;
                            }
                            if (minimumColumnIndex > col)
                            {
                                minimumColumnIndex = col;
                            }
                        }
                        string clipboard = lines[0];
                        if (onlyHaveSingleColumn && !onlyHaveSingleRow)
                        {
                            lines = new string[dgv.SelectedCells.Count];
                            for (int i = 0; i < dgv.SelectedCells.Count; i++)
                            {
                                lines[i] = clipboard;
                            }
                        }
                        if (!onlyHaveSingleColumn && onlyHaveSingleRow)
                        {
                            for (int i = 0; i < maximumColumnIndex - minimumColumnIndex + 1; i++)
                            {
                                s = s + "\t" + clipboard;
                            }
                            lines = s.Split('\n');
                        }
                    }
                }
                //select all selected rows in clipboard
                else if (dgv.SelectedCells.Count > 1 && dgv.SelectedCells.Count % (lines.Length - 1) == 0)
                {
                    int rows = dgv.SelectedCells.Count / (lines.Length - 1);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        lines[i] = string.Concat(Enumerable.Repeat(lines[i], rows));
                        lines[i] = lines[i].Replace('\r', '\t');
                        lines[i] = lines[i] + Environment.NewLine;
                    }
                }

                int currentRow = dgv.CurrentCell.RowIndex;
                int currentColumn = dgv.CurrentCell.ColumnIndex;

                int firstSelectedRow = dgv.SelectedCells[0].RowIndex;
                int firstSelectedColumn = dgv.SelectedCells[0].ColumnIndex;

                currentRow = Math.Min(currentRow, firstSelectedRow);
                currentColumn = Math.Min(currentColumn, firstSelectedColumn);

                firstSelectedRow = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                firstSelectedColumn = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;

                currentRow = Math.Min(currentRow, firstSelectedRow);
                currentColumn = Math.Min(currentColumn, firstSelectedColumn);

                //make sure the data table has enough rows to receive data, it will add more if necessary
                if (table != null)
                {
                    // The table grows to the number of lines, not to start row plus lines, and the
                    // trailing empty element counts as a line. Example: a 2-line copy has 3
                    // elements, so a 1-row table gets 2 new rows.
                    while (table.Rows.Count < lines.Length)
                    {
                        table.Rows.Add(table.NewRow());
                    }
                }

                foreach (string row in lines)
                {
                    if (!row.Trim().Equals(""))
                    {

                        if (currentRow >= dgv.RowCount)
                        {
                            break;
                        }

                        if (row.Length > 0)
                        {
                            // Splitting on spaces and tabs with empty entries removed means an
                            // empty field does not keep its column: "1\t\t3" yields "1" and "3",
                            // which land in adjacent columns. A value that contains a space is
                            // split into two.
                            string rowinfo = row.Replace("\r", "").Trim();
                            string[] cells = rowinfo.Split(new string[] { " ", "\t" }, StringSplitOptions.RemoveEmptyEntries);

                            for (int i = 0; i < cells.GetLength(0); ++i)
                            {
                                if (currentColumn + i >= dgv.ColumnCount)
                                {
                                    break;
                                }

                                DataGridViewCell dgvCell = dgv[currentColumn + i, currentRow];
                                // A cell whose Value is null is never written, so this routine
                                // overwrites existing values rather than filling empty cells.
                                if (!dgvCell.ReadOnly && dgvCell.Value != null)
                                {
                                    if (dgvCell.Value.ToString() != cells[i])
                                    {
                                        if (!dgvCell.ReadOnly)
                                        {
                                            try
                                            {
                                                dgvCell.Value = Convert.ChangeType(cells[i], dgvCell.ValueType);
                                            }
                                            catch
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //the pasted value matches the existing value
                                        counter++;
                                    }
                                }
                            }
                            // The row advances once per non-blank line, whether or not any cell in
                            // that line was written.
                            currentRow++;
                        }
                    }
                }

                DeleteEmptyRow(dgv);

            }
            catch (FormatException)
            {

                DialogService.Show("The data you pasted is in the wrong format for the cell");

                return;
            }

        }

        /// <summary>
        /// delete rows with blank data
        /// </summary>
        /// <param name="dgv"></param>
        public static void DeleteEmptyRow(DataGridView dgv)
        {
            // Removes rows in which every cell is null or prints as empty text. The scan starts at
            // 1 and stops before the last row, so the first and last rows are kept even when
            // blank. With AllowUserToAddRows the last row is the grid's new-row placeholder.
            for (int i = 1; i < dgv.RowCount - 1; i++)
            {
                bool blnBlankRow = true;
                for (int j = 0; j < dgv.Columns.Count; j++)
                {
                    if (dgv.Rows[i].Cells[j].Value != null && dgv.Rows[i].Cells[j].Value.ToString() != "")
                    {

                        blnBlankRow = false;
                        break;
                    }

                }
                if (blnBlankRow)
                {
                    // A bound row goes with its record (Mono's RemoveAt leaves the record); a record
                    // the grid began for its new row is left to the grid.
                    if (dgv.Rows[i].DataBoundItem is DataRowView drv && !drv.IsNew) drv.Row.Table.Rows.Remove(drv.Row);
                    else dgv.Rows.RemoveAt(i);
                    // Removing a row shifts the next one into index i and shrinks RowCount, so
                    // stepping back rechecks that index.
                    i--;
                }
            }
        }

        /// <summary>
        /// Inserts entire rows of data at the selected cells. Updates based on previous entry. 
        /// </summary>
        /// <param name="dgv"></param>
        public static void InsertEntireRows(DataGridView dgv)
        {
            // Inserts as many blank grid rows as there are distinct rows in the selection, at the
            // lowest selected row index. Example: cells in rows 6, 4 and 6 give two distinct rows
            // and min 4, so two rows go in at index 4 and the old row 4 moves to 6. The selected
            // rows need not be contiguous.
            if (dgv.SelectedCells.Count == 0)
            {
                return;
            }
            List<int> list = new List<int>();
            int min = -1;
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                if (!list.Contains(cell.RowIndex))
                {
                    list.Add(cell.RowIndex);
                }
                if (min < 0)
                {
                    min = cell.RowIndex;
                }
                else
                {
                    min = min > cell.RowIndex ? cell.RowIndex : min;
                }
            }
            if (list.Count > 0)
            {
                dgv.Rows.Insert(min, list.Count);
            }
        }

        /// <summary>
        /// Inserts entire rows of data at the selected cells. Updates based on previous entry. 
        /// </summary>
        /// <param name="dgv"></param>
        public static void InsertEntireRowsUsingDataTable(DataGridView dgv, DataTable dt)
        {
            // Adds a single DataTable row at the lowest selected row index, however many rows are
            // selected, with values computed from the neighbouring grid rows. Any exception is
            // swallowed, and because InsertAt is the last step, a failure leaves the table
            // unchanged.
            double a = 0.0, b = 0.0;

            if (dgv.SelectedCells.Count == 0)
            {
                return;
            }
            List<int> list = new List<int>();
            int min = -1;

            try
            {
                // Collects the distinct selected rows and the lowest row index, as
                // InsertEntireRows does.
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    if (!list.Contains(cell.RowIndex))
                    {
                        list.Add(cell.RowIndex);
                    }
                    if (min < 0)
                    {
                        min = cell.RowIndex;
                    }
                    else
                    {
                        min = min > cell.RowIndex ? cell.RowIndex : min;
                    }
                }
                if (list.Count > 0 && dt != null)
                {
                    DataRow dr = dt.NewRow();

                    // Row min - 1 is read unconditionally, so a selection that includes row 0
                    // throws here and the catch ends the call with nothing inserted.
                    DataGridViewRow dgvr0 = dgv.Rows[min - 1];
                    DataGridViewRow dgvr1 = dgv.Rows[min];
                    for (var i = 0; i < dgv.ColumnCount; i++) // this value type (time value row is string type)
                    {
                        // When min equals the table's row count, the selection sits on the row
                        // below the last record. Each column copies the last row, and column 0 is
                        // extrapolated from the last two rows as a + (a - b). Example: 10 and 8
                        // give 12.
                        if (min == dt.Rows.Count)
                        {
                            dr[i] = dgvr0.Cells[i].Value;
                            if (i == 0)
                            {
                                if (dgvr0.Cells[i].Value != null)
                                {
                                    double.TryParse(dgv.Rows[min - 1].Cells[i].Value.ToString(), out a);
                                }
                                if (dgvr1.Cells[i].Value != null)
                                {
                                    double.TryParse(dgv.Rows[min - 2].Cells[i].Value.ToString(), out b);
                                }
                                dr[i] = (a + (a - b));
                            }
                        }
                        else
                        {
                            // Inside the table, each column becomes the mean of the rows above and
                            // below: 10 and 14 give 12. Text that does not parse sets the operand
                            // to 0. A null cell leaves a or b holding the previous column's value,
                            // because both are declared outside the loop.
                            if (dgvr0.Cells[i].Value != null)
                            {
                                double.TryParse(dgvr0.Cells[i].Value.ToString(), out a);
                            }
                            if (dgvr1.Cells[i].Value != null)
                            {
                                double.TryParse(dgvr1.Cells[i].Value.ToString(), out b);
                            }
                            dr[i] = (a + b) / 2.0;
                        }
                    }
                    dt.Rows.InsertAt(dr, min);
                }
            }
            catch { }

        }

        /// <summary>
        /// Inserts entire rows of data at the selected cells. Updates based on previous entry. 
        /// </summary>
        /// <param name="dgv"></param>
        public static void InsertBlankRowsUsingDataTable(DataGridView dgv, DataTable dt)
        {
            // Inserts one DataTable row at the lowest selected row index. At index 0 every field
            // keeps its default. At the end of the table the new row copies the last row.
            // Otherwise each field is the mean of the rows above and below, and text that does not
            // parse, including DBNull, counts as 0; example: 3 and 7 give 5. There is no catch
            // here, so an error assigning a result to a column reaches the caller.
            double a = 0.0, b = 0.0;
            if (dgv.SelectedCells.Count == 0)
            {
                return;
            }
            List<int> list = new List<int>();
            int min = -1;
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                if (!list.Contains(cell.RowIndex))
                {
                    list.Add(cell.RowIndex);
                }
                if (min < 0)
                {
                    min = cell.RowIndex;
                }
                else
                {
                    min = min > cell.RowIndex ? cell.RowIndex : min;
                }
            }
            if (list.Count > 0 && dt != null)
            {
                DataRow dr = dt.NewRow();

                for (var i = 0; i < dr.ItemArray.Length; i++)
                {
                    if (min == dt.Rows.Count && min > 0)
                    {
                        dr[i] = dt.Rows[min - 1].ItemArray[i];
                    }
                    else if (min > 0)
                    {
                        double.TryParse(dt.Rows[min - 1].ItemArray[i].ToString(), out a);
                        double.TryParse(dt.Rows[min].ItemArray[i].ToString(), out b);
                        dr[i] = (a + b) / 2.0;
                    }
                }
                dt.Rows.InsertAt(dr, min);
            }
        }

        /// <summary>
        /// Deletes entire rows of data that are selected in the datagridview
        /// </summary>
        /// <param name="dgv">datagridview</param> 
        public static void DeleteEntireRows(DataGridView dgv)
        {
            // Shows an error dialog and deletes nothing when whole columns are selected; otherwise
            // it removes every row that holds a selected cell. Each removal has its own empty
            // catch, so one failure does not stop the others, and the outer catch hides any other
            // error.
            try
            {
                if (dgv.SelectedColumns.Count > 0)
                {
                    DialogResult dr = DialogService.Show("Deleting selected column will delete entire data series!\nNo deletion is performed.",
                       "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (dgv.SelectedCells.Count == 0)
                {
                    return;
                }
                List<int> listRows = new List<int>();
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    if (!listRows.Contains(cell.RowIndex))
                    {
                        listRows.Add(cell.RowIndex);
                    }
                }
                //delete from highest down, so we don't mess-up row indices
                if (listRows.Count > 0)
                {
                    listRows.Sort();
                    for (int i = listRows.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            // A bound row goes with its record (Mono's RemoveAt leaves the record).
                            if (dgv.Rows[listRows[i]].DataBoundItem is DataRowView drv) drv.Row.Table.Rows.Remove(drv.Row);
                            else dgv.Rows.RemoveAt(listRows[i]);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Validates number column of datagridviews
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dgvData"></param>
        /// <param name="rowID"></param>
        /// <param name="colID"></param>
        /// <param name="ColumnList"></param>
        /// <param name="IsPositive"></param>
        /// <returns></returns>
        public static bool ValidateNumericDataGridView<T>(DataGridView dgvData, int rowID, int colID, int[] ColumnList = null, bool IsPositive = false) where T : struct
        {
            // Parses the cell's edited text as T, including an edit not yet committed. When
            // ColumnList is given, each listed column of the row is checked instead of colID. With
            // IsPositive set, a parsed value below zero also fails. On the first failure a warning
            // is shown, the selection is reduced to the cell at colID, and false is returned.
            T ret;
            bool isValid = false;
            if (ColumnList == null)
            {
                isValid = TryParseHelper<T>.TryParse(dgvData.Rows[rowID].Cells[colID].EditedFormattedValue.ToString(), out ret);
                if (isValid == false || (IsPositive && Parse.ParseDblSafe(ret.ToString()) < 0))
                {
                    DialogService.Show("Value is invalid", "EFDC+ Explorer 10", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    dgvData.ClearSelection();
                    dgvData.Rows[rowID].Cells[colID].Selected = true;
                    return false;
                }
            }
            else
            {
                for (int i = 0; i < ColumnList.Length; i++)
                {
                    isValid = TryParseHelper<T>.TryParse(dgvData.Rows[rowID].Cells[ColumnList[i]].EditedFormattedValue.ToString(), out ret);
                    if (isValid == false || (IsPositive && Parse.ParseDblSafe(ret.ToString()) < 0))
                    {
                        DialogService.Show("Value is invalid", "EFDC+ Explorer 10", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        dgvData.ClearSelection();
                        // The cell selected is at colID, not at the listed column that failed.
                        dgvData.Rows[rowID].Cells[colID].Selected = true;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Math for datagridview
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="opt"></param>
        /// <param name="value"></param>
        /// <param name="formats"></param>
        public static void MathManipulation(DataGridView dgv, MathOperator opt, double value, string[] formats)
        {
            // Applies one operation with value to every editable selected cell and writes the
            // result back as formatted text. A null cell counts as 0, so Addition of 5 turns it
            // into "5.000" under the default format. Division by 0 follows double rules and gives
            // infinity or NaN rather than an exception. An error stops the remaining cells
            // silently, and cells already updated keep their new values.
            if (dgv.SelectedCells.Count == 0)
            {
                return;
            }
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            int rowID;
            int colID;
            string valueFormat;
            double dblTmp = 0.0;
            try
            {
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    if (!cell.ReadOnly)
                    {
                        dblTmp = 0.0;
                        try
                        {
                            if (cell.Value != null)
                            {
                                dblTmp = Parse.ParseDblSafe(cell.Value.ToString());
                            }
                        }
                        catch
                        {
                            dblTmp = 0.0;
                        }
                        switch (opt)
                        {
                            case MathOperator.Assignment:
                                dblTmp = value;
                                break;
                            case MathOperator.Addition:
                                dblTmp += value;
                                break;
                            case MathOperator.Subtraction:
                                dblTmp -= value;
                                break;
                            case MathOperator.Multiply:
                                dblTmp *= value;
                                break;
                            case MathOperator.Division:
                                dblTmp /= value;
                                break;
                        }
                        rowID = cell.RowIndex;
                        colID = cell.ColumnIndex;
                        if (formats == null || formats.Length == 0)
                        {
                            valueFormat = "F3";
                        }
                        else
                        {
                            // formats is indexed from column 1, so column colID uses formats[colID
                            // - 1]. Example: column 2 with {"F2", "F4"} gives "F4". Column 0, or a
                            // column past the end of the list, uses "F6"; a null or empty list
                            // means "F3" for every cell.
                            if (colID > 0 && formats.Length >= colID)
                            {
                                valueFormat = formats[colID - 1];
                            }
                            else
                            {
                                valueFormat = "F6";
                            }
                        }
                        cell.Value = dblTmp.ToString(valueFormat);
                    }
                }
            }
            catch
            {
            }
            // This runs after the catch, so the cursor is restored even when a cell fails.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Converts data gridview back to datatable
        /// </summary>
        /// <param name="dgv">datagridview</param>
        /// <returns>datatable</returns>
        public static DataTable GetDataTableFromDGV(DataGridView dgv)
        {
            // Copies the grid's visible columns, in Columns collection order, into a new table.
            // The columns get default names and the default string type. Every grid row is copied,
            // including the new-row placeholder, whose cells are null.
            var dt = new DataTable();
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                if (column.Visible)
                {
                    dt.Columns.Add();
                }
            }

            // One buffer serves every row; Rows.Add copies the values into the new DataRow, so
            // refilling the buffer does not alter earlier rows.
            object[] cellValues = new object[dt.Columns.Count];
            foreach (DataGridViewRow row in dgv.Rows)
            {
                int j = 0;
                // j counts only visible columns, so hidden columns are skipped without leaving
                // gaps in the row.
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (dgv.Columns[i].Visible)
                    {
                        cellValues[j++] = row.Cells[i].Value;
                    }
                }
                dt.Rows.Add(cellValues);
            }

            return dt;
        }

        /// <summary>
        /// Math operations for datagridview
        /// </summary>
        public enum MathOperator
        {
            /// <summary>
            /// Values start at 1, so default(MathOperator), which is 0, matches no case in
            /// MathManipulation: each value stays as parsed but is still reformatted.
            /// </summary>
            Assignment = 1,
            Addition = 2,
            Subtraction = 3,
            Multiply = 4,
            Division = 5
        };

        /// <summary>
        /// Holds the search text, stored lowercased by FindText and read by FindNext. Because it is
        /// static, one search serves every grid and both key handlers.
        /// </summary>
        public static String FindString = "";
        /// <summary>
        /// Index of the match FindNext will select next; FindText resets it to 0 and each F3 press
        /// that finds a match advances it by one.
        /// </summary>
        public static int CurrentCellFoundIdx = 0;

    }
}
