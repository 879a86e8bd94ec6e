using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data;

using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EFDCChart = EVRALIX.EE.EFDCChart;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        protected EFDC.Model m_model;
        protected EFDC.Model m_modelCompare;
        List<Cell> m_listCells;
        public System.Collections.Generic.List<Cell> ListCells
        {
            get { return m_listCells; }
            set { m_listCells = value; }
        }
        ChartFieldBinding m_binding;

        int m_LPOpt;
        int m_IJin;
        string section;
        /// <summary>
        /// Path shown in txtDrape; the Drapefile setter keeps the text box in step with it, while
        /// writing this field directly does not update the box.
        /// </summary>
        public string m_drapefile;
        public string Drapefile
        {
            get { return m_drapefile; }
            set
            {
                m_drapefile = value;
                this.txtDrape.Text = m_drapefile;
            }
        }
        int border = 6;
        int gap = 2;
        int titleHeight = 25;
        List<ChartProfile> m_profiles;
        /// <summary>
        /// Selects the list box entry at SelPrf when 0 &lt; SelPrf &lt; item count, and otherwise
        /// selects the first entry; for example, the default SelPrf of -1 selects index 0. An empty
        /// list is left alone.
        /// </summary>
        public void setSelectedProfile()
		{
            if (lstParam.Items.Count > 0)
            {
                lstParam.ClearSelected();
                lstParam.SelectedIndex = (SelPrf < lstParam.Items.Count && SelPrf > 0) ? SelPrf : 0;
            }
        }
        public System.Collections.Generic.List<ChartProfile> Profiles
        {
            get { return m_profiles; }
            set { m_profiles = value; }
        }
        ChartProfile m_profile;
        EVRALIX.EFDC.Parameter.Parameter m_par;
        /// <summary>
        /// Re-entry guard: it is set while dgvCells_CellValueChanged writes related columns, so
        /// those writes do not start the handler again.
        /// </summary>
        bool bloading = false;
        
        private EFDCChart m_chart;
        Form m_parent;
        public int SelPrf = -1;
        public bool isLoadLayout = false;
        private int SplitContainerHei1 = 0;
        EFDC.ComposeType m_kind;
        public bool IsChangedProfile = true;
        private int m_shownLPOpt;
        private int m_shownIJin;
        private string m_shownDrapefile;
        private List<Cell> m_shownCells;
        protected EVRALIX.EFDC.ModelManager m_manager;
        protected double[] m_Times;
        protected double m_time;
        protected int m_timeIdx;
        protected bool m_update;
        protected EVRALIX.Common.Enums.Group m_group;
        bool loadedTime;
        public double[] TimeArray;
        /// <summary>
        /// Binding list of SelCell rows that dgvCells shows through m_celldatasource; BindCelGrid
        /// replaces it, and GridCells reads it back.
        /// </summary>
        protected BindingList<SelCell> m_bsCells = new BindingList<SelCell>();
        private List<SelCell> SelCells;
        protected BindingSource m_celldatasource = new BindingSource();
        public bool is2DVPlot;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpProfile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtDrape;
        private System.Windows.Forms.NumericUpDown nudIJ;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rdbUseJ;
        private System.Windows.Forms.RadioButton rdbUseI;
        private System.Windows.Forms.RadioButton rdbFile;
        private System.Windows.Forms.GroupBox grpList;
        private System.Windows.Forms.ListBox lstParam;
        private System.Windows.Forms.GroupBox grpParams;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private ucParameterOptions ucParamOpts;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.CheckBox chkFixedTime;
        private FlatScrollBar scrollbarTime;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox grpLPTTime;
        private System.Windows.Forms.RadioButton rdbTimeCurrentPos;
        private System.Windows.Forms.RadioButton rdbTimeRecent;
        private System.Windows.Forms.RadioButton rdbTimeTrack;
        private System.Windows.Forms.RadioButton rdbTimeEntireTracktoCurrent;
        private System.Windows.Forms.TextBox txtTimeLength;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.GroupBox grpLPTOptions;
        private System.Windows.Forms.TextBox txtLPTToleranceWid;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkTolWid;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkSameGrid;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.CheckBox chkCompareModel;
        private System.Windows.Forms.ComboBox cbxCompareModel;
        private System.Windows.Forms.Label lblModels;
        private System.Windows.Forms.ComboBox cbxCompareOptions;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkTimeCurrentPos;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.RadioButton rdbSelectedCells;
        private System.Windows.Forms.GroupBox grpListCells;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripButton2;
        private System.Windows.Forms.ToolStripTextBox txtCellCnt;
        private System.Windows.Forms.DataGridView dgvCells;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColL;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColI;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJ;
        private GridViewCheckBoxColumn colUse;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private ColumnCombobox cbxParameters;

        private void BindCelGrid()
        {
            int cnt = 0;
            if (ListCells == null) return;
            SelCells = new List<SelCell>();
            foreach (Cell cell in ListCells)
            {
                cnt++;
                SelCell selc = new SelCell();
                selc.ID = cnt;
                selc.IsUsed = false;
                if (cell != null)
                {
                    selc.L = cell.ID + 1;
                    selc.I = cell.Col;
                    selc.J = cell.Row;
                    selc.IsUsed = true;
                }
                SelCells.Add(selc);
            }
            m_bsCells = new BindingList<SelCell>(SelCells);
            m_celldatasource.DataSource = m_bsCells;
            dgvCells.DataSource = null;
            dgvCells.DataSource = m_celldatasource;
            dgvCells.RefreshEdit();
            txtCellCnt.Text = dgvCells.RowCount.ToString();

        }
        /// <summary>
        /// A single shared delegate instance, so the -= below can find and remove the handler that
        /// an earlier edit attached to the same editing control.
        /// </summary>
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);
        private void dgvCells_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // WinForms reuses editing controls from one edit to the next. Removing the handler
            // before adding it keeps exactly one KeyPress handler on the control, however many
            // edits take place.
            e.Control.KeyPress -= NumericCheckHandler;
            e.Control.KeyPress += NumericCheckHandler;
            return;
        }

        /// <summary>
        /// Filters keystrokes in the table's text editor. A '.' or ',' is replaced by the current
        /// culture's decimal separator, so in a culture that uses ',' typing '.' enters ','. The
        /// key is rejected if the text already contains that separator. Any other key passes only
        /// if it is a control character or a digit, so letters and minus signs are blocked.
        /// </summary>
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {

            DataGridViewTextBoxEditingControl tb = sender as DataGridViewTextBoxEditingControl;
            if (tb != null)
            {

                // Allow only digits and one decimal point.
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    e.Handled = tb.Text.Contains(e.KeyChar);
                    return;
                }
            }

            // Allow any control character or digit.
            e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
        }
        private void dgvCells_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count < 1 || bloading) return;
            DataGridViewRow row = dgvCells.Rows[e.RowIndex];

            // Set before the writes below, because each write raises CellValueChanged again and
            // would otherwise run this handler again.
            bloading = true;
            if (e.ColumnIndex == row.Cells["ColL"].ColumnIndex)
            {
                if (m_model == null) return;
                // L is 1-based in the table, while the grid lookup takes a 0-based index, so 1 is
                // subtracted; an empty L becomes index 0.
                int iLCell = row.Cells["ColL"].Value == null ? 0 : (Parse.ParseInt(row.Cells["ColL"].Value.ToString(), 0) - 1);
                Cell cell = m_model.Grid.Cell(iLCell);
                if (cell == null)
                {
                    row.Cells["ColI"].Value = 0; row.Cells["colJ"].Value = 0; row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColI"].Value = cell.Col; row.Cells["colJ"].Value = cell.Row; row.Cells["colUse"].Value = true;
                }
            }
            else if (e.ColumnIndex == row.Cells["ColI"].ColumnIndex)
            {
                if (m_model == null) return;
                int iCell = row.Cells["ColI"].Value == null ? 0 : Parse.ParseInt(row.Cells["ColI"].Value.ToString(), 0);
                int jCell = row.Cells["colJ"].Value == null ? 0 : Parse.ParseInt(row.Cells["colJ"].Value.ToString(), 0);
                Cell cell = m_model.Grid.Cell(iCell, jCell);
                if (cell == null)
                {
                    row.Cells["ColL"].Value = 0; row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = cell.ID + 1; row.Cells["colUse"].Value = true; ;
                }
            }
            else if (e.ColumnIndex == row.Cells["colJ"].ColumnIndex)
            {
                if (m_model == null) return;
                int iCell = row.Cells["ColI"].Value == null ? 0 : Parse.ParseInt(row.Cells["ColI"].Value.ToString(), 0);
                int jCell = row.Cells["colJ"].Value == null ? 0 : Parse.ParseInt(row.Cells["colJ"].Value.ToString(), 0);
                Cell cell = m_model.Grid.Cell(iCell, jCell);
                if (cell == null)
                {
                    row.Cells["ColL"].Value = 0; row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = cell.ID + 1; row.Cells["colUse"].Value = true; ;
                }
            }
            // Renumbers the first column from the row's position, so the shown ID follows the row
            // order.
            row.Cells[0].Value = row.Index + 1;
            bloading = false;
            txtCellCnt.Text = dgvCells.RowCount.ToString();
        }
        private void dgvCells_KeyUp(object sender, KeyEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;
            // Ctrl+V on key release is passed to the shared grid helper with no DataTable; the
            // KeyDown handler passes the same keystroke to the SelCell-aware paste.
            if (e.Control && e.KeyCode == Keys.V)
            {
                DataGrid.dgvData_KeyDown(sender, e, dgvCells, (DataTable)null);
            }
        }
        private void dgvCells_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;
            // Enters edit mode on a single click, so values can be typed without first
            // double-clicking.
            dgvCells.BeginEdit(true);
        }
        private void dgvCells_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Row header painting is handed to the shared CustomDraw helper.
            CustomDraw.DataGridViewRowID((DataGridView)sender, (DataGridViewRowPostPaintEventArgs)e);
        }
        private void txtCellCnt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the typed row count at once, through the same path as leaving the
                // box. SuppressKeyPress keeps the Enter key from also reaching the text box.
                this.txtCellCnt_Leave(sender, (EventArgs)e);
                e.SuppressKeyPress = true;
            }
        }
        /// <summary>
        /// Commits any edit in progress first, so m_bsCells holds the value being typed. It then
        /// returns one entry per table row, in order: the grid cell at L - 1 for used rows, and
        /// null for unused rows or when no model is loaded. Positions are kept, so the list can be
        /// changed and fed back to BindCelGrid.
        /// </summary>
        private List<Cell> GridCells()
        {
            dgvCells.EndEdit();
            List<Cell> cells = new List<Cell>(m_bsCells.Count);
            foreach (SelCell row in m_bsCells)
            {
                cells.Add(row.IsUsed ? m_model?.Grid.Cell((int)row.L - 1) : null);
            }

            return cells;
        }
        private List<EVRALIX.EFDC.Cell> GetCells()
        {
            // Same cells as GridCells, with the null entries dropped, so unused rows and unmatched
            // L values are left out.
            return GridCells().Where<EFDC.Cell>(cell => cell != null).ToList();
        }
        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvCells);
        }
        // Paste the data from the clipboard.

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Rebuilds the SelCell list from the current used cells before pasting, so it can be
            // extended to the number of pasted lines.
            List<SelCell> SelCells = GetSelCells();
            PasteFromClipboard(dgvCells, SelCells);
            
        }
        /// <summary>
        /// 将剪贴板数据粘贴到指定的数据网格中。
        /// </summary>
        /// <param name="dgv">要将数据粘贴到的 DataGridView。</param>
        /// <param name="SelCells">按粘贴行数补齐的选定单元格列表，可为空。</param>
        public static void PasteFromClipboard(System.Windows.Forms.DataGridView dgv, List<SelCell> SelCells = null)
        {
            // Pastes clipboard text as a block whose top-left corner is the smallest of the
            // current cell and the first and last selected cells. Each line goes to the next row
            // and each field to the next column. A single clipboard value is repeated when several
            // cells are selected: down the rows for a one-column selection, or across a one-row
            // selection. Rows past the end of the grid, columns past the last column, read-only
            // cells and cells whose value is null are skipped. Values are converted to each
            // column's type, and a FormatException is logged and not rethrown.
            try
            {
                if (dgv.CurrentCell == null)
                {
                    return;
                }

                string text = (Clipboard.ContainsText() ? Clipboard.GetText() : "");
                string[] lines = text.Split('\n');
                int unchangedCount = 0;
                int rowIndex = dgv.CurrentCell.RowIndex;
                int columnIndex = dgv.CurrentCell.ColumnIndex;
                int selRow;
                int selCol;
                DataGridViewCell target;
                // With one clipboard line and a multi-cell selection, the selection shape decides
                // how the value is repeated. For example, three cells selected down one column
                // with "5" on the clipboard give three lines of "5".
                if (lines.Length == 1 && dgv.SelectedCells.Count > 1)
                {
                    int firstRow = dgv.SelectedCells[0].RowIndex;
                    int firstCol = dgv.SelectedCells[0].ColumnIndex;
                    int maxCol = int.MinValue;
                    int minCol = int.MaxValue;
                    bool sameRow = true;
                    bool sameColumn = true;
                    for (int i = 1; i < dgv.SelectedCells.Count; i++)
                    {
                        int cellRow = dgv.SelectedCells[i].RowIndex;
                        int cellCol = dgv.SelectedCells[i].ColumnIndex;
                        if (cellRow != firstRow)
                        {
                            sameRow = false;
                        }

                        if (cellCol != firstCol)
                        {
                            sameColumn = false;
                        }

                        // maxCol and minCol are taken from the second selected cell onward, and
                        // their difference sets how many extra tab-separated copies of the value
                        // are appended for a one-row selection.
                        if (maxCol < cellCol)
                        {
                            maxCol = cellCol;
                        }

                        if (minCol > cellCol)
                        {
                            minCol = cellCol;
                        }
                    }

                    string firstLine = lines[0];
                    if (sameColumn && !sameRow)
                    {
                        lines = new string[dgv.SelectedCells.Count];
                        for (int j = 0; j < dgv.SelectedCells.Count; j++)
                        {
                            lines[j] = firstLine;
                        }
                    }

                    if (!sameColumn & sameRow)
                    {
                        for (int k = 0; k < maxCol - minCol + 1; k++)
                        {
                            text = text + "\t" + firstLine;
                        }

                        lines = text.Split('\n');
                    }
                }
                rowIndex = dgv.CurrentCell.RowIndex;
                columnIndex = dgv.CurrentCell.ColumnIndex;
                // SelectedCells is not guaranteed to be in visual order, so both its first and
                // last entries are compared with the current cell to find the upper-left corner.
                selRow = dgv.SelectedCells[0].RowIndex;
                selCol = dgv.SelectedCells[0].ColumnIndex;
                rowIndex = Math.Min(rowIndex, selRow);
                columnIndex = Math.Min(columnIndex, selCol);
                selRow = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                selCol = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;
                rowIndex = Math.Min(rowIndex, selRow);
                columnIndex = Math.Min(columnIndex, selCol);


                if (SelCells != null)
                {
                    // The list is padded with blank SelCell rows until it has at least one entry
                    // per clipboard line; a null list is left alone.
                    while (SelCells.Count < lines.Length)
                    {
                        SelCells.Add(new SelCell());
                    }
                }

                foreach (string line in lines)
                {
                    // Blank lines, including the one left by a trailing newline, are skipped
                    // without moving to the next row.
                    if (line.Trim().Equals(""))
                    {
                        continue;
                    }

                    if (rowIndex >= dgv.RowCount || line.Length <= 0)
                    {
                        break;
                    }

                    // Values are split on tabs, or on double spaces when the line has no tab. A
                    // single space does not separate, so "3 4" stays one value. Empty fields between
                    // tabs are kept and skipped, so they do not move the following values.
                    string[] values = line.Contains("\t")
                        ? line.Replace("\r", "").Trim().Split('\t')
                        : line.Replace("\r", "").Trim().Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int col = 0; col < values.GetLength(0); col++)
                    {
                        if (columnIndex + col >= dgv.ColumnCount)
                        {
                            break;
                        }
                        if (values[col].Trim() == "")
                        {
                            continue;
                        }

                        // When whole rows are selected and row headers are shown, values are
                        // written one column further to the right, so the first field does not
                        // land in column 0.
                        if (dgv.RowHeadersVisible && dgv.SelectedRows.Count > 0 && columnIndex + col + 1 < dgv.ColumnCount)
                        {
                            target = dgv[columnIndex + col + 1, rowIndex];
                        }
                        else
                        {
                            target = dgv[columnIndex + col, rowIndex];
                        }


                        // Only editable cells that already hold a value are written. A value that
                        // matches the current text is counted and not written again, which avoids
                        // raising a change event for no change.
                        if (!target.ReadOnly && target.Value != null)
                        {
                            if (target.Value.ToString() != values[col])
                            {
                                // Convert.ChangeType turns the text into the column's value type;
                                // text that cannot be read that way throws the FormatException
                                // handled below.
                                target.Value = Convert.ChangeType(values[col], target.ValueType);
                            }
                            else
                            {
                                unchangedCount++;
                            }
                        }
                    }

                    rowIndex++;
                }

                // Removes the rows the paste left empty.
                DeleteEmptyRow(dgv);
            }
            catch (FormatException)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("The data you pasted is in the wrong format for the cell");
            }
        }

        /// <summary>
        /// 从数据网格视图中删除空行。
        /// </summary>
        /// <param name="dgv">要从中删除空行的数据网格视图。</param>
        public static void DeleteEmptyRow(System.Windows.Forms.DataGridView dgv)
        {
            // Checks rows 1 through RowCount - 2, so the first and last rows are never removed.
            // After a removal, i is decremented so the row that moved up into slot i is checked
            // too. A row counts as empty when every cell is null or has empty text.
            for (int i = 1; i < dgv.RowCount - 1; i++)
            {
                bool isEmpty = true;
                for (int j = 0; j < dgv.Columns.Count; j++)
                {
                    if (dgv.Rows[i].Cells[j].Value != null && dgv.Rows[i].Cells[j].Value.ToString() != "")
                    {
                        isEmpty = false;
                        break;
                    }
                }

                if (isEmpty)
                {
                    dgv.Rows.RemoveAt(i);
                    i--;
                }
            }
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Duplicates the entry at the smallest selected row index. The copy goes in at that
            // index, which pushes the original down, so the same cell appears twice in a row. For
            // example, with rows 2 and 4 selected, entry 2 is copied and the list grows by one.
            // The grid is rebuilt afterwards.
            if (dgvCells.SelectedCells.Count == 0)
            {
                return;
            }

            List<int> rows = new List<int>();
            int minRow = -1;
            foreach (DataGridViewCell selectedCell in dgvCells.SelectedCells)
            {
                if (!rows.Contains(selectedCell.RowIndex))
                {
                    rows.Add(selectedCell.RowIndex);
                }

                minRow = ((minRow < 0) ? selectedCell.RowIndex : ((minRow > selectedCell.RowIndex) ? selectedCell.RowIndex : minRow));
            }

            // The table is read back first, so unsaved edits are kept in the list that gets the
            // new entry.
            m_listCells = GridCells();
            if (minRow >= m_listCells.Count)
            {
                return;
            }

            Cell item = m_listCells[minRow];
            m_listCells.Insert(minRow++, item);
            BindCelGrid();
        }

        private void btnDeleteRow(object sender, EventArgs e)
        {
            // Row deletion is done by the shared grid helper, and the count box is updated to
            // match.
            DataGrid.DeleteEntireRows(dgvCells);
            txtCellCnt.Text = dgvCells.RowCount.ToString();

        }

        /// <summary>
        /// Loads a .sel file and replaces the current cell list with its contents. The first and
        /// third lines are skipped. The second line is a model path: if it matches the loaded
        /// model's work path, each line's first number is taken as a 1-based cell index. If not,
        /// the four corner coordinates on each line form a polygon, and every grid cell whose
        /// centroid lies inside it is added, with no cell added twice. Read errors are reported
        /// with the file name.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is frmView2D frm)
            {
                var m = frm.ActiveModel;
                var selection = frm.Selection;
            }

            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Load Selection Set";
                ofd.Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                ofd.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);


                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            sr.ReadLine();
                            string line = sr.ReadLine();
                            string path = line;
                            sr.ReadLine();
                            string[] items;
                            // True when the file was written against the same model folder, so its
                            // stored cell indices can be used as they are and no geometry needs to
                            // be matched.
                            bool bIndices = path == m_model?.WorkPath;
                            List<Point3D> points = new List<Point3D>();
                            double x = 0, y = 0;
                            if (m_listCells == null)
                            {
                                m_listCells = new List<EFDC.Cell>();
                            }

                            m_listCells.Clear();
                            while (!sr.EndOfStream)
                            {
                                // Fields are split on any run of whitespace or commas, so both
                                // space- and comma-separated files can be read.
                                items = Regex.Split(sr.ReadLine().Trim(), @"[\s,]+");
                                int ilL;
                                int iOffset;
                                // A line of 13 or more fields matches what the export writes: L,
                                // I, J, X and Y, followed by four corner X/Y pairs starting at
                                // field 5. A line of 9 fields holds a 0-based index, which is
                                // raised by 1, followed by the corners from field 1. Any other
                                // line is used only in index mode, with L in field 0.
                                if (items.Length >= 13)
                                {
                                    ilL = Parse.ParseInt(items[0], 0);
                                    iOffset = 5;
                                }
                                else if (items.Length == 9)
                                {
                                    ilL = Parse.ParseInt(items[0], -1) + 1;
                                    iOffset = 1;
                                }
                                else
                                {
                                    if (!bIndices || items[0].Length <= 0)
                                    {
                                        continue;
                                    }

                                    ilL = Parse.ParseInt(items[0], 0);
                                    iOffset = -1;
                                }

                                if (bIndices)
                                {
                                    Cell cell = m_model.Grid.Cell(ilL - 1);
                                    if (cell != null)
                                    {
                                        m_listCells.Add(cell);
                                    }

                                    continue;
                                }

                                points.Clear();
                                for (int i = 0; i < 4; i++)
                                {
                                    // A corner value that does not parse keeps the previous
                                    // coordinate, so one bad field does not reset a corner to
                                    // zero.
                                    x = Parse.ParseDblSafe(items[2 * i + iOffset], x);
                                    y = Parse.ParseDblSafe(items[2 * i + iOffset + 1], y);
                                    points.Add(new Point3D(x, y, 0.0));
                                }

                                foreach (Cell cell in m_model.Grid.Cells)
                                {
                                    if (!m_listCells.Contains(cell) && PointInPolygon.CrossingsTest(cell.Centroid, points))
                                    {
                                        m_listCells.Add(cell);
                                    }
                                }
                            }
                            // The table is rebuilt from the new list, and the file's folder
                            // becomes the working folder for the next dialog.
                            BindCelGrid();
                            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(ofd.FileName, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the used cells, skipping unused rows, to a .sel file, forcing that extension
        /// whatever the user typed. The file starts with a version line, the model work path and
        /// the cell count. Each cell then gets one line with L (ID + 1), I, J, the centre X and Y,
        /// and four corner X/Y pairs, with coordinates to three decimals. That is the 13-field
        /// layout the import reads, and the work-path line lets a re-import on the same model use
        /// index mode.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {

            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Save Selected Cells";
                sfd.Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                List<EFDC.Cell> cells = GetCells();
                sfd.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {

                    string filename = Path.ChangeExtension(sfd.FileName, ".sel");
                    try
                    {
                        using (StreamWriter sw = new StreamWriter(filename))
                        {
                            {
                                sw.WriteLine("$SELVER=1.0");
                                sw.WriteLine(m_model?.WorkPath);
                                sw.WriteLine("{0}", cells.Count);
                                //先输出cell 的Ij和xy
                                foreach (Cell cell in cells)
                                {
                                    sw.Write("{0} {1} {2} {3:F3} {4:F3}", cell.ID + 1, cell.Col, cell.Row, cell.Xc, cell.Yc);

                                    for (int i = 0; i < 4; i++)
                                    {
                                        sw.Write(" {0:F3} {1:F3}", cell.Nodes[i].Item1, cell.Nodes[i].Item2);
                                    }

                                    sw.WriteLine();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(filename, ex);
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgvCells_KeyDown(object sender, KeyEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;
            // Tab in column 1 jumps to the first row's first column and starts editing there,
            // instead of moving to the next column.
            if (e.KeyCode == Keys.Tab && dgvCells.CurrentCell.ColumnIndex == 1)
            {
                e.Handled = true;
                DataGridViewCell selected = dgvCells.Rows[0].Cells[0];
                if (selected.Visible)
                {
                    dgvCells.CurrentCell = selected;
                }

                dgvCells.BeginEdit(true);
            }
            // The current used cells are passed along, so Ctrl+V goes through the SelCell-aware
            // paste.
            List<SelCell> SelCells = GetSelCells();
            dgvData_KeyDown(sender, e, dgvCells, SelCells);
        }
        /// <summary>
        /// Rebuilds both m_listCells and the SelCells field from the used cells only. Every row it
        /// returns has IsUsed set and is numbered from 1, and unused rows are not included.
        /// </summary>
        private List<SelCell> GetSelCells()
        {
            m_listCells = GetCells();
            int cnt = 0;
            if (m_listCells == null) return null;
            this.SelCells = new List<SelCell>();
            foreach (Cell cell in m_listCells)
            {
                cnt++;
                SelCell selc = new SelCell();
                selc.ID = cnt;
                selc.IsUsed = false;
                if (cell != null)
                {
                    selc.L = cell.ID + 1;
                    selc.I = cell.Col;
                    selc.J = cell.Row;
                    selc.IsUsed = true;
                }
                this.SelCells.Add(selc);
            }

            return SelCells;
        }
        /// <summary>
        /// Handles table shortcuts. Ctrl+C copies, and Ctrl+V pastes through the shared helper when
        /// no SelCell list is given and through PasteFromClipboard otherwise. Ctrl+Delete writes an
        /// empty string into each selected cell. A failure during any of these is logged as a
        /// warning and not rethrown. Once that is done, a Delete press with no modifier keys writes
        /// "0" into each selected cell instead.
        /// </summary>
        public static void dgvData_KeyDown(object sender, KeyEventArgs e, DataGridView dgv, List<SelCell> table = null)
        {
            try
            {
                if (e.Modifiers == Keys.Control)
                {

                    switch (e.KeyCode)
                    {
                        // Copy
                        case Keys.C:
                            DataGrid.CopyToClipboard(dgv);
                            break;

                        // Paste
                        case Keys.V:
                            if (table == null)
                            {
                                DataGrid.PasteClipboard(dgv);
                            }
                            else
                            {
                                PasteFromClipboard(dgv, table);
                            }
                            break;

                        //Clear
                        case Keys.Delete:
                            {
                                foreach (DataGridViewCell item in dgv.SelectedCells)
                                {
                                    {
                                        string value = "";
                                        item.Value = value;
                                    }

                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Copy/paste operation failed. " + ex.Message, "Copy/Paste",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // KeyData equals Keys.Delete only when no modifier is held, so this runs for a plain
            // Delete and not for Ctrl+Delete.
            if (e != null && e.KeyData == Keys.Delete)
            {
                foreach (DataGridViewCell item in dgv.SelectedCells)
                {
                    string value1 = "0";
                    item.Value = value1;
                }
            }
        }

        /// <summary>
        /// Resizes the cell list to the number typed in the count box. A zero, a negative number or
        /// text that is not a number is ignored. Growing adds null entries, which show as unused
        /// rows; shrinking removes rows from the end. For example, with 5 rows, typing 8 adds three
        /// empty rows and typing 2 drops rows 3 to 5. The table is then rebuilt, and editing starts
        /// in the first row's second column.
        /// </summary>
        private void txtCellCnt_Leave(object sender, EventArgs e)
        {
            int cnt;
            int.TryParse(txtCellCnt.Text, out cnt);
            if (cnt <= 0) return;
            m_listCells = GridCells();
            int cnt0 = m_listCells.Count;
            if (cnt == cnt0) return;
            if (cnt > cnt0)
            {
                for (int i = cnt0; i < cnt; i++)
                {
                    m_listCells.Add(null);
                }
            }
            else
            {
                m_listCells.RemoveRange(cnt, cnt0 - cnt);
            }

            this.BindCelGrid();
            // At least one row exists here, since the count is positive, so row 0 can be used.
            dgvCells.CurrentCell = dgvCells.Rows[0].Cells[1];
            dgvCells.CurrentCell.Selected = true;
            dgvCells.BeginEdit(true);
        }


        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            EVRALIX.EFDC.Parameter.Parameter par = m_par;

        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Index into the time series: 0 when the fixed-time box is ticked, and otherwise the time
        /// scroll bar's value.
        /// </summary>
        public int TimeIdx
        {
            get
            {
                if (chkFixedTime.Checked)
                {
                    return 0;
                }

                return scrollbarTime.Value;
            }
        }
    }
}
