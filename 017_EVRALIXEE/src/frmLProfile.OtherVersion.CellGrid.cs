/*
 * Keeps the form's cell list, held in m_listCells, in step with the DataGridView dgvCells. Each
 * row shows a sequence number, an L value (cell ID plus one), the I/J grid position and a used
 * flag. BindCelGrid turns m_listCells into SelCell rows and binds them to the grid. GetCells works
 * the other way: it reads the used flags back from the grid and resolves each used row's L through
 * m_model.Grid. GetSelCells chains GetCells with a rebuild of SelCells but does not rebind. Grid
 * edits, tab-separated paste, row insert and delete, the count box and .sel export and import all
 * change the list through these methods.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Long View Profile class derived from frmBase
    /// </summary>
    public partial class frmLProfile : EVRALIX.Common.frmBase
    {
        /// <summary>
        /// Model whose grid turns L values and I/J pairs into cells; the cell-grid lookups below
        /// are skipped when it is null.
        /// </summary>
        protected EFDC.Model m_model;
        protected EFDC.Model m_modelCompare;
        /// <summary>
        /// Ordered cells behind dgvCells. It may contain null entries, for example the blank rows
        /// added through the count box, and each null becomes an unused row.
        /// </summary>
        private List<EFDC.Cell> m_listCells;
        private EFDC_Layer m_layer;

        private ChartProfile m_profile;
        private Parameter m_par;
        /// <summary>
        /// Set while dgvCells_CellValueChanged writes into the other columns of the row, so those
        /// writes do not start a second lookup.
        /// </summary>
        private bool bloading = false;
        private EFDCChart m_chart;
        private Form m_parent;

        public int SelPrf = 0;
        public bool isLoadLayout = false;

        private int SplitContainerHei1 = 520;

        protected EFDC.ModelManager m_manager;
        protected double[] m_Times;
        protected double m_time;
        protected int m_timeIdx;
        protected bool m_update;
        protected EFDC.Group m_group;
        private bool loadedTime;
        public double[] TimeArray;
        /// <summary>
        /// SelCell rows for the grid. BindCelGrid, GetCells and GetSelCells rebuild this list, and
        /// PasteFromClipboard may pad it with empty entries.
        /// </summary>
        private List<SelCell> SelCells;
        public bool is2DVPlot;

        #region Public Properties
        public bool IsChangedProfile = false;

        public List<EFDC.Cell> ListCells
        {

            get { return m_listCells; }
            set { m_listCells = value; }
        }

        /// <summary>
        /// The setter also copies the new path into txtDrape, so the text box matches the value set
        /// through this property.
        /// </summary>
        public string Drapefile
        {
            get { return m_drapefile; }
            set
            {
                m_drapefile = value;
                txtDrape.Text = m_drapefile;
            }
        }

        public EFDCLayerManager Layers
        {
            get { return m_layers; }
            set { m_layers = value; }
        }

        /// <summary>
        /// Selects the current profile in the list
        /// </summary>
        
        public void setSelectedProfile()
        {
            // Clearing the selection first matters when lstParam allows several selections,
            // because setting SelectedIndex would otherwise add to the old selection.
            if (lstParam.Items.Count > 0)
            {
                lstParam.ClearSelected();
                // SelPrf is used only when it lies between 1 and Items.Count - 1; anything else
                // selects the first item. With 3 items, SelPrf 2 selects item 2 and SelPrf 5
                // selects item 0.
                lstParam.SelectedIndex = (SelPrf < lstParam.Items.Count && SelPrf > 0) ? SelPrf : 0;
            }
        }

        public List<ChartProfile> Profiles
        {
            get { return m_profiles; }
            set { m_profiles = value; }
        }
        #endregion

        #region Cell
        /// <summary>
        /// Rebuilds SelCells from ListCells and rebinds the grid. Row IDs run 1, 2, 3 in list order
        /// whether or not the entry is null, and the count box is then set to the new row count.
        /// </summary>
        private void BindCelGrid()
        {
            int id = 0;
            if (ListCells == null)
                return;

            SelCells = new List<SelCell>();
            foreach (EFDC.Cell cel in ListCells)
            {
                id++;
                SelCell c = new SelCell();
                c.ID = id;
                c.IsUsed = false;
                if (cel != null)
                {
                    // L is shown one-based: a cell with ID 0 appears as L 1, and
                    // dgvCells_CellValueChanged and GetCells subtract the one again.
                    c.L = cel.ID + 1;
                    c.I = cel.Col;
                    c.J = cel.Row;
                    c.IsUsed = true;

                }
                SelCells.Add(c);
            }

            this.m_bsCells = new BindingList<SelCell>(SelCells);
            this.m_celldatasource.DataSource = this.m_bsCells;
            // Clearing DataSource before assigning it again makes the grid rebind even when
            // m_celldatasource is already its source.
            dgvCells.DataSource = null;
            dgvCells.DataSource = this.m_celldatasource;
            this.dgvCells.RefreshEdit();
            txtCellCnt.Text = dgvCells.RowCount.ToString();
        }

        /// <summary>
        /// The grid can reuse its editing control, so the handler is removed before it is added to
        /// keep only one subscription per control.
        /// </summary>
        private void dgvCells_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(NumericCheckHandler);
            e.Control.KeyPress += new KeyPressEventHandler(NumericCheckHandler);
        }

        //This generic numeric check procedure handles the KeyPress event
        //of any textbox.  It ignores any keys that are not digits.
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            DataGridViewTextBoxEditingControl tb = sender as DataGridViewTextBoxEditingControl;
            if (tb != null)
            {
                // In a grid text box, both '.' and ',' are turned into the first character of the
                // current culture's decimal separator. The key is rejected if the text already
                // holds that character, so only one separator can be typed.
                if ((e.KeyChar == '.') || (e.KeyChar == ','))
                {
                    e.KeyChar = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    e.Handled = tb.Text.Contains(e.KeyChar);
                    return;
                }
            }
            // Any other key passes only if it is a control key or a digit, so letters and a minus
            // sign are rejected. Outside a grid text box the separators are rejected too.
            e.Handled = !Char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
        }

        private void dgvCells_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count < 1 || bloading) return;

            DataGridViewRow row = dgvCells.Rows[e.RowIndex];
            // Every write to the row's cells below raises this event again; bloading makes those
            // nested calls return at once.
            bloading = true;
            if (e.ColumnIndex == row.Cells["ColL"].ColumnIndex)
            {
                if (m_model == null)
                    return;
                int l = row.Cells["ColL"].Value != null ? (Utilities.ParseInt(row.Cells["ColL"].Value.ToString(), 0, "") - 1) : 0;

                Cell c = this.m_model.Grid.Cell(l);
                if (c == null)
                {
                    row.Cells["ColI"].Value = 0;
                    row.Cells["colJ"].Value = 0;
                    row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColI"].Value = c.Col;
                    row.Cells["colJ"].Value = c.Row;
                    row.Cells["colUse"].Value = true;
                }
            }
            else if (e.ColumnIndex == row.Cells["ColI"].ColumnIndex)
            {
                if (m_model == null)
                    return;

                int i = row.Cells["ColI"].Value != null ? Utilities.ParseInt(row.Cells["ColI"].Value.ToString(), 0, "") : 0;
                int j = row.Cells["colJ"].Value != null ? Utilities.ParseInt(row.Cells["colJ"].Value.ToString(), 0, "") : 0;
                Cell c = this.m_model.Grid.Cell(i, j);
                if (c == null)
                {
                    row.Cells["ColL"].Value = 0;
                    row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = (c.ID + 1);
                    row.Cells["colUse"].Value = true;
                }
            }
            else if (e.ColumnIndex == row.Cells["colJ"].ColumnIndex)
            {
                if (m_model == null)
                    return;
                int i = row.Cells["ColI"].Value != null ? Utilities.ParseInt(row.Cells["ColI"].Value.ToString(), 0, "") : 0;
                int j = row.Cells["colJ"].Value != null ? Utilities.ParseInt(row.Cells["colJ"].Value.ToString(), 0, "") : 0;
                Cell c = this.m_model.Grid.Cell(i, j);
                if (c == null)
                {
                    row.Cells["ColL"].Value = 0;
                    row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = (c.ID + 1);
                    row.Cells["colUse"].Value = true;
                }
            }
            // The first column is reset to the row's one-based position after every handled edit.
            row.Cells[0].Value = row.Index + 1;
            bloading = false;

            txtCellCnt.Text = dgvCells.RowCount.ToString();
        }

        /// <summary>
        /// Ctrl-V is handled on key up through the shared DataGrid helper. No SelCell list is
        /// passed, unlike the paste in dgvCells_KeyDown.
        /// </summary>
        private void dgvCells_KeyUp(object sender, KeyEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;
            if (e.Control && e.KeyCode == Keys.V)                // Ctrl-V paste
            {
                EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvCells, null);
            }

        }

        private void dgvCells_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;
            // Passing true starts editing with the cell's text selected, so typing replaces the
            // old value.
            dgvCells.BeginEdit(true);
        }

        /// <summary>
        /// The row header is drawn by CustomDraw.DataGridViewRowID after each row paints.
        /// </summary>
        private void dgvCells_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        /// <summary>
        /// Enter applies the count at once through txtCellCnt_Leave. The key is suppressed so it
        /// does no further work in the tool strip.
        /// </summary>
        private void txtCellCnt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtCellCnt_Leave(sender, e);
                e.SuppressKeyPress = true;
            }

        }

        /// <summary>
        /// Gets the list of cells that are flagged as used in the grid
        /// </summary>
        /// <returns>List of used cells</returns>
        private List<EFDC.Cell> GetCells()
        {
            // Starts from a copy of the bound list, or from an empty list if nothing has been
            // bound yet.
            if (m_bsCells == null)
                SelCells = new List<SelCell>();
            else
                SelCells = System.Linq.Enumerable.ToList(m_bsCells);

            // The used flag is read from the grid's check column for each row that also exists in
            // SelCells, so unticking a row in the grid drops it here.
            for (int r = 0; r < dgvCells.Rows.Count && r < SelCells.Count; r++)
            {
                DataGridViewRow dr = dgvCells.Rows[r];
                SelCells[r].IsUsed = dr.Cells["ColUse"].Value!=null ? (bool)dr.Cells["ColUse"].Value : false;
            }
            List<EFDC.Cell> ListEnabled = new List<EFDC.Cell>();
            if (SelCells == null)
                return null;
            // Only used rows produce cells, each looked up by L minus one. Unused rows are
            // dropped, so the result can be shorter than the grid: rows with L 3 and L 7 give
            // Cell(2) and Cell(6).
            foreach (SelCell c in SelCells)
            {
                if (c.IsUsed)
                {
                    Cell cel = m_model?.Grid.Cell((int)c.L - 1);
                    ListEnabled.Add(cel);
                }
            }
            return ListEnabled;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.CopyToClipboard(dgvCells);
        }

        /// <summary>
        /// SelCells is rebuilt from the used rows before the paste, so PasteFromClipboard pads the
        /// current list.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            GetSelCells();
            PasteFromClipboard(dgvCells, SelCells);
        }

        /// <summary>
        /// Pastes the clipboard text into the grid starting at the upper left selected cell
        /// </summary>
        public static void PasteFromClipboard(DataGridView dgv, List<SelCell> SelCells = null)
        {
            try
            {
                // A paste needs a current cell, since the top-left target is taken from it.
                if (dgv.CurrentCell == null)
                    return;

                string text = Clipboard.ContainsText() ? Clipboard.GetText() : "";
                // Text copied from a spreadsheet usually ends in a newline, which leaves an empty
                // last entry; that entry is skipped in the loop below, but it also makes
                // lines.Length 2.
                string[] lines = text.Split('\n');

                // A single line pasted over several selected cells is spread over the selection.
                // The scan below notes whether all selected cells share one row or one column and
                // records the column span.
                if (lines.Length == 1 && dgv.SelectedCells.Count > 1)
                {
                    // a single value is repeated over the selected cells
                    int firstRow = dgv.SelectedCells[0].RowIndex;
                    int firstCol = dgv.SelectedCells[0].ColumnIndex;
                    int maxCol = int.MinValue;
                    int minCol = int.MaxValue;
                    bool sameRow = true;
                    bool sameCol = true;
                    for (int ii = 1; ii < dgv.SelectedCells.Count; ii++)
                    {
                        int selRow = dgv.SelectedCells[ii].RowIndex;
                        int selCol = dgv.SelectedCells[ii].ColumnIndex;
                        if (selRow != firstRow)
                            sameRow = false;
                        if (selCol != firstCol)
                            sameCol = false;
                        if (maxCol < selCol)
                            maxCol = selCol;
                        if (minCol > selCol)
                            minCol = selCol;
                    }

                    string value = lines[0];
                    // For a selection down one column, the value is repeated once per selected
                    // cell as separate lines, so each row gets it.
                    if (sameCol && !sameRow)
                    {
                        lines = new string[dgv.SelectedCells.Count];
                        for (int ii = 0; ii < dgv.SelectedCells.Count; ii++)
                            lines[ii] = value;
                    }
                    // For a selection along one row, the value is appended once per column in the
                    // span, separated by tabs, so the one line fills across the columns.
                    if (!sameCol & sameRow)
                    {
                        for (int ii = 0; ii < maxCol - minCol + 1; ii++)
                            text = text + "\t" + value;
                        lines = text.Split('\n');
                    }
                }

                // The target starts at the smallest row and column among the current cell and the
                // first and last entries of SelectedCells, because the order of that collection
                // depends on how the selection was made.
                int row = dgv.CurrentCell.RowIndex;
                int col = dgv.CurrentCell.ColumnIndex;
                int r = dgv.SelectedCells[0].RowIndex;
                int c = dgv.SelectedCells[0].ColumnIndex;
                row = Math.Min(row, r);
                col = Math.Min(col, c);
                r = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                c = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;
                row = Math.Min(row, r);
                col = Math.Min(col, c);

                // SelCells is grown with empty entries until it has at least one per clipboard
                // line. Only the list's length changes here; the caller sees the change because
                // the same list object is used.
                if (SelCells != null)
                {
                    while (SelCells.Count < lines.Length)
                        SelCells.Add(new SelCell());
                }

                foreach (string line in lines)
                {
                    // Blank lines are skipped without moving down a row. Pasting stops at the
                    // grid's last row and never adds rows.
                    if (line.Trim().Equals(""))
                        continue;
                    if (row >= dgv.RowCount || line.Length <= 0)
                        break;

                    // Values are separated by tabs, or by runs of two spaces when the line has no
                    // tab. A single space does not split a value. Empty fields between tabs are
                    // kept and skipped, so they do not move the following values.
                    string[] values = line.Contains("\t")
                        ? line.Replace("\r", "").Trim().Split('\t')
                        : line.Replace("\r", "").Trim().Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int ii = 0; ii < values.GetLength(0); ii++)
                    {
                        if (col + ii >= dgv.ColumnCount)
                            break;
                        if (values[ii].Trim() == "")
                            continue;

                        DataGridViewCell cell;
                        // When row headers are shown and whole rows are selected, values are
                        // shifted one column to the right.
                        if (dgv.RowHeadersVisible && dgv.SelectedRows.Count > 0 && col + ii + 1 < dgv.ColumnCount)
                            cell = dgv[col + ii + 1, row];
                        else
                            cell = dgv[col + ii, row];

                        // Only writable cells that already hold a value are filled, and only when
                        // the text differs. The text is converted to the cell's ValueType, so
                        // "abc" into a numeric column raises FormatException.
                        if (!cell.ReadOnly && cell.Value != null)
                        {
                            if (cell.Value.ToString() != values[ii])
                                cell.Value = Convert.ChangeType(values[ii], cell.ValueType);
                        }
                    }
                    row++;
                }
                // After all lines are written, rows that became entirely empty are removed.
                DeleteEmptyRow(dgv);
            }
            catch (FormatException)
            {
                Console.WriteLine("The data you pasted is in the wrong format for the cell");
            }
        }

        /// <summary>
        /// Removes rows whose cells are all empty
        /// </summary>
        public static void DeleteEmptyRow(DataGridView dgv)
        {
            // Checks rows from index 1 to RowCount - 2, so the first and last rows are never
            // removed. A row counts as empty when every cell is null or prints as an empty string.
            for (int r = 1; r < dgv.RowCount - 1; r++)
            {
                bool isEmpty = true;
                for (int c = 0; c < dgv.Columns.Count; c++)
                {
                    if (dgv.Rows[r].Cells[c].Value != null && dgv.Rows[r].Cells[c].Value.ToString() != "")
                    {
                        isEmpty = false;
                        break;
                    }
                }
                if (isEmpty)
                {
                    dgv.Rows.RemoveAt(r);
                    // Stepping back one checks the row that moved into index r after the removal.
                    r--;
                }
            }
        }

        /// <summary>
        /// Duplicates the entry at the topmost selected row and inserts the copy above it; both
        /// entries refer to the same cell. With rows 2 and 4 selected and a list a, b, c, d, index
        /// 2 is used and the list becomes a, b, c, c, d.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (dgvCells.SelectedCells.Count == 0) return;
            int idx = -1;
            foreach (DataGridViewCell c in dgvCells.SelectedCells)
            {
                if (idx < 0 || idx > c.RowIndex)
                    idx = c.RowIndex;
            }
            Cell cel = m_listCells[idx];
            m_listCells.Insert(idx++, cel);
            BindCelGrid();
        }

        /// <summary>
        /// Row deletion is left to the shared helper, and the count box then shows the new row
        /// count.
        /// </summary>
        private void btnDeleteRow(object sender, EventArgs e)
        {

            EVRALIX.Common.SystemHelpers.DataGrid.DeleteEntireRows(dgvCells);
            txtCellCnt.Text = dgvCells.RowCount.ToString();
        }

        /// <summary>
        /// Writes the used cells to a .sel file. It holds a version line, the model's WorkPath, the
        /// cell count, and one line per cell with its ID and four corner nodes.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sD = new SaveFileDialog();
                sD.Title = @"Save Selected Cells";
                sD.Filter = @"Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";

                // The list is rebuilt from the grid first, so unticked rows and rows without a
                // cell are not exported.
                m_listCells = GetCells();
                sD.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                if (sD.ShowDialog(this) == DialogResult.OK)
                {
                    // The .sel extension is forced whatever the user typed.
                    string s = Path.ChangeExtension(sD.FileName, ".sel");
                    try
                    {
                        using (StreamWriter sw = new StreamWriter(s))
                        {
                            // btnImport_Click skips this first line and the count line. It
                            // compares the second line with the model's WorkPath to choose how to
                            // read the cell lines.
                            sw.WriteLine("$SELVER=1.0");
                            sw.WriteLine(m_model?.WorkPath);
                            sw.WriteLine("{0}", m_listCells.Count);
                            foreach (Cell c in m_listCells)
                            {
                                // The raw cell ID is written, not the one-based L shown in the
                                // grid. Each corner follows as an x y pair with three decimals,
                                // giving nine words per line.
                                sw.Write("{0}", c.ID);
                                for (int ii = 0; ii < 4; ii++)
                                {
                                    sw.Write(" {0:F3} {1:F3}", c.Nodes[ii].Item1, c.Nodes[ii].Item2);
                                }
                                sw.WriteLine();
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        Common.CommonLib.ShowReadWriteFileError(s, ex, true);
                    }
                    // The working folder is saved after the write attempt, even when the write
                    // failed and showed an error.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sD.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads a .sel file into m_listCells and rebinds the grid. A file from the same WorkPath
        /// is read by cell ID. Any other file is matched by geometry against this model's grid.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                frmView2D v2D = (frmView2D)this.ActiveMdiChild;
                EFDC.Model model = v2D.ActiveModel;
                EVRALIX.EFDC.JFSelection sel = v2D.Selection;
            }
            try
            {
                OpenFileDialog oD = new OpenFileDialog();
                oD.Title = @"Load Selection Set";
                oD.Filter = @"Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                oD.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                if (oD.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(new FileStream(oD.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            // The version line is skipped, the stored WorkPath is kept, and the
                            // count line is skipped; the count is not used to limit the reading.
                            sr.ReadLine();
                            string s = sr.ReadLine();
                            sr.ReadLine();
                            if (s == m_model?.WorkPath)
                            {
                                // The list is cleared before any cell line is read. An exception
                                // part-way through leaves it partly filled and skips BindCelGrid
                                // below.
                                if (m_listCells == null)
                                    m_listCells = new List<Cell>();
                                else
                                    m_listCells.Clear();
                                while (!sr.EndOfStream)
                                {

                                    string line = sr.ReadLine().Trim();
                                    string[] words = System.Text.RegularExpressions.Regex.Split(line, @"[\s,]+");
                                    if (words.Length == 0) continue;
                                    // The first word is read as the cell ID written by export, as
                                    // is. Numbers that match no cell are dropped.
                                    int ii = Convert.ToInt32(words[0]);
                                    EFDC.Cell c = m_model.Grid.Cell(ii);
                                    if (c != null)
                                        m_listCells.Add(c);
                                }
                            }
                            else
                            {
                                // fills in cells within the irregular polygon
                                List<Common.Geometry.Point3D> polygon = new List<Common.Geometry.Point3D>();
                                double xx = 0.0, yy = 0.0;
                                if (m_listCells == null)
                                    m_listCells = new List<Cell>();
                                else
                                    m_listCells.Clear();
                                while (!sr.EndOfStream)
                                {

                                    string line = sr.ReadLine().Trim();
                                    string[] words = System.Text.RegularExpressions.Regex.Split(line, @"[\s,]+");
                                    // Lines from another path are read as cell outlines. A line
                                    // needs more than eight words, the ID and four x,y corners as
                                    // export writes them, and words 1 to 8 are read as those
                                    // corners.
                                    if (words.Length <= 8) continue;
                                    polygon.Clear();
                                    for (int i = 0; i < 4; i++)
                                    {
                                        // Each ParseDblSafe call is given the previous x or y as
                                        // its second argument.
                                        xx = Utilities.ParseDblSafe(words[2 * i + 1], xx, "");
                                        yy = Utilities.ParseDblSafe(words[2 * i + 2], yy, "");
                                        polygon.Add(new Common.Geometry.Point3D(xx, yy, 0.0));
                                    }

                                    // Every cell in this model's grid whose centroid passes the
                                    // crossings test for the outline is added once. One outline
                                    // can add several cells, or none if the grids do not overlap.
                                    foreach (Cell cell in m_model?.Grid.Cells)
                                    {
                                        if (!m_listCells.Contains(cell) && Common.Geometry.PointInPolygon.CrossingsTest(cell.Centroid, polygon, false))
                                            m_listCells.Add(cell);
                                    }
                                }
                            }
                            // Both branches end by binding the new list, so the count box and rows
                            // reflect the import.
                            BindCelGrid();

                            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(oD.FileName));
                        }


                    }
                    catch (Exception ex)
                    {
                        Common.CommonLib.ShowReadWriteFileError(oD.FileName, ex, true);
                    }

                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Tab pressed in column 1 moves to the first row's first cell and starts editing there.
        /// SelCells is then rebuilt, and the key is passed on with it to dgvData_KeyDown.
        /// </summary>
        private void dgvCells_KeyDown(object sender, KeyEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;

            if (e.KeyCode == Keys.Tab && dgvCells.CurrentCell.ColumnIndex == 1)
            {
                //When tab key pressed and the cell is at end position, close editing and focus the first celll
                e.Handled = true;
                DataGridViewCell cell = dgvCells.Rows[0].Cells[0];
                if (cell.Visible)
                {
                    dgvCells.CurrentCell = cell;
                }
                dgvCells.BeginEdit(true);
            }
            // This runs on every key press in the grid and replaces m_listCells with the cells of
            // the used rows.
            GetSelCells();
            dgvData_KeyDown(sender, e, dgvCells, SelCells);
        }

        /// <summary>
        /// Runs GetCells and rebuilds SelCells from the result the same way BindCelGrid does, but
        /// leaves the grid's binding alone. The IDs are renumbered from 1 over the used cells only.
        /// </summary>
        private List<SelCell> GetSelCells()
        {
            m_listCells = GetCells();
            int id = 0;
            if (m_listCells == null)
                return null;

            SelCells = new List<SelCell>();
            foreach (EFDC.Cell cel in m_listCells)
            {
                id++;
                SelCell c = new SelCell();
                c.ID = id;
                c.IsUsed = false;
                if (cel != null)
                {
                    c.L = cel.ID + 1;
                    c.I = cel.Col;
                    c.J = cel.Row;
                    c.IsUsed = true;

                }
                SelCells.Add(c);
            }
            return SelCells;
        }

        /// <summary>
        /// Resizes m_listCells to the number typed in the count box, then rebinds and starts
        /// editing the first row.
        /// </summary>
        private void txtCellCnt_Leave(object sender, EventArgs e)
        {
            int r1 = 0;
            int a = 0, r = 0;
            r = m_listCells!=null? m_listCells.Count : 0;

            // Text that does not parse gives 0. A count of 0 or less is ignored, so the list can
            // never be emptied this way.
            int.TryParse(txtCellCnt.Text, out r1);              // get number from txtBox
            if (r1 <= 0)
                return;

            if (m_listCells != null && r1 == r)
                return;
            if (r1 > r)
            {
                a = r1 - r;

                if (m_listCells == null)
                    m_listCells = new List<Cell>();

                for (int ii = 0; ii < a; ii++)
                {
                    EFDC.Cell cel = null;
                    m_listCells.Add(cel);
                }
            }
            else
            {
                // Here r equals the list's count and r1 is between 1 and r - 1, so r - r1 entries
                // are removed from the end. With 10 cells and 6 typed, RemoveRange(6, 4) keeps the
                // first six.
                a = m_listCells.Count - r1 >= r ? r : r - r1;
                m_listCells.RemoveRange(r1, a);
            }
            BindCelGrid();
            // Focus goes to the second column of the first row, and editing starts so a value can
            // be typed at once.
            dgvCells.CurrentCell = dgvCells.Rows[0].Cells[1];
            dgvCells.CurrentCell.Selected = true;
            dgvCells.BeginEdit(true);
        }

        #endregion

        /// <summary>
        /// Control fields used by the handlers above. dgvCells with its ColID, ColL, ColI, colJ and
        /// colUse columns is the grid, and txtCellCnt is the count box.
        /// </summary>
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
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.TextBox txtFixedDepth;
        private System.Windows.Forms.ComboBox cbxLayerOpt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.Label lblLayer;
        private System.Windows.Forms.GroupBox groupDiagenesis;
        private System.Windows.Forms.ComboBox cbxDiagenesis;
        private System.Windows.Forms.Label lblDiagenesis;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpClass;
        private System.Windows.Forms.ComboBox cbxToxOpt;
        private System.Windows.Forms.Label lblToxOpt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkTotalClasses;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.CheckBox chkFixedTime;
        private System.Windows.Forms.HScrollBar scrollbarTime;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.GroupBox grpIrrad;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtIrradianceDepth;
        private System.Windows.Forms.GroupBox grpDO;
        private System.Windows.Forms.RadioButton rdAnoxicVolume;
        private System.Windows.Forms.RadioButton rdStaturation;
        private System.Windows.Forms.RadioButton rdConcentration;
        private System.Windows.Forms.TextBox txtDOCutoff;
        private System.Windows.Forms.Label lblDOCutoff;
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
        private System.Windows.Forms.GroupBox grpBioOptions;
        private System.Windows.Forms.ComboBox cbxAlgClass;
        private System.Windows.Forms.ComboBox cbxWQUnitOpt;
        private System.Windows.Forms.Label lblUnitOption;
        private System.Windows.Forms.CheckBox chkTolPhyto;
        private System.Windows.Forms.CheckBox chkTolAttached;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cbxCompareOptions;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkTimeCurrentPos;
        private System.Windows.Forms.GroupBox grpIceOption;
        private System.Windows.Forms.CheckBox chkIncludeIce;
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
        private EVRALIX.Controls.GridViewCheckBoxColumn colUse;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private EVRALIX.WQCombo cbxParameters;
    }
}
