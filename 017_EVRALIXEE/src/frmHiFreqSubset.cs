/*
 * Edits a working list of high-frequency time-series subsets, each holding a start time, a
 * duration in hours, an interval and a list of named grid locations. The constructor loads every
 * model subset into a new TimeSeriesSubset in m_subsets, and the model's list is replaced for good
 * only in btnOK_Click, so Cancel leaves the model's list in place. m_index marks the subset shown
 * in the text fields, and m_table is the DataTable behind the grid for that subset. CellsToTable
 * builds m_table from a subset's Cells, and TableToCells folds it back whenever the spinner moves,
 * a cell edit ends, or OK or Export runs. Import and Export swap m_subsets into the model for the
 * length of the linkage read or write, then put the model's own list back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Linkages;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public class frmHiFreqSubset : frmBase
    {
        protected Form m_parent;
        /// <summary>
        /// Supplies the run timing, the grid used to turn cell indices into center coordinates and
        /// back, and the subset list that OK overwrites.
        /// </summary>
        protected EFDC.Model m_model;
        protected List<int> m_pages;
        protected int oldidx;
        private Common.IODiagnostic diag;
        private DataTable m_table;
        /// <summary>
        /// Zero-based index into m_subsets of the shown subset, normally nudSubset.Value - 1.
        /// btnDel_Click sets it to -1 so that nudSubset_ValueChanged knows the fields belong to a
        /// removed subset.
        /// </summary>
        private int m_index;
        private List<TimeSeriesSubset> m_subsets;
        /// <summary>
        /// Start from the run's begin and end dates. ShowValues then takes them from the subset,
        /// and the two time boxes reset them as the user types. txtTimeEnd_Leave derives the
        /// duration from their difference.
        /// </summary>
        private DateTime m_startTime;
        private DateTime m_endTime;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAddSeries;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDateStart;
        private System.Windows.Forms.TextBox txtTimeStart;
        private System.Windows.Forms.NumericUpDown nudSubset;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtDur;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFreq;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.TextBox txtnSubset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbxLocations;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtTimeEnd;
        private System.Windows.Forms.TextBox txtDateEnd;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColY;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;

        // Helper: convert Cells (X/Y lists) to a DataTable with columns Name, X (center text), Y (center text), I, J
        private DataTable CellsToTable(Cells cells)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("X", typeof(string)); // store as text of cell Xc (meters) so UI shows center
            dt.Columns.Add("Y", typeof(string));
            dt.Columns.Add("I", typeof(int));
            dt.Columns.Add("J", typeof(int));

            // A null input still returns the five columns, so binding and row inserts work on an
            // empty table.
            if (cells == null) return dt;

            // Names sets the row count. Extra X or Y entries are dropped, and missing ones read as
            // index 0.
            int n = cells.Names?.Count ?? 0;
            for (int i = 0; i < n; i++)
            {
                DataRow r = dt.NewRow();
                r["Name"] = cells.Names.Count > i ? cells.Names[i] : string.Empty;
                int i_cellIndex = cells.X.Count > i ? cells.X[i] : 0;
                int j_cellIndex = cells.Y.Count > i ? cells.Y[i] : 0;

                // show cell center coordinates when available
                var gridCell = m_model?.Grid?.Cell(i_cellIndex, j_cellIndex);
                r["X"] = gridCell != null ? gridCell.Xc.ToString() : i_cellIndex.ToString();
                r["Y"] = gridCell != null ? gridCell.Yc.ToString() : j_cellIndex.ToString();
                r["I"] = cells.I.Count > i ? cells.I[i] : i_cellIndex;
                r["J"] = cells.J.Count > i ? cells.J[i] : j_cellIndex;
                dt.Rows.Add(r);
            }
            return dt;
        }

        // Helper: convert DataTable back to Cells; accept X/Y either as center coordinates or as index values.
        private Cells TableToCells(DataTable dt)
        {
            Cells cells = new Cells();
            if (dt == null) return cells;
            foreach (DataRow r in dt.Rows)
            {
                // parse raw numeric strings
                int xrow = 0, yrow = 0;

                // primary input strategy: use I & J columns if provided and positive
                bool hasIndices = r.Table.Columns.Contains("I") && int.TryParse(r["I"]?.ToString() ?? "0", out xrow) && xrow > 0 &&
                    r.Table.Columns.Contains("J") && int.TryParse(r["J"]?.ToString() ?? "0", out yrow) && yrow > 0;
                if (!hasIndices)
                {
                    // attempt to interpret X/Y text as center coordinates and convert back to indices using grid lookup
                    double parsedCenterX = 0, parsedCenterY = 0;
                    bool hasCenter = double.TryParse(r["X"]?.ToString() ?? "0", out parsedCenterX) && double.TryParse(r["Y"]?.ToString() ?? "0", out parsedCenterY);
                    // The double overload looks up the grid cell that contains the point. Its Col
                    // becomes the X index and its Row the Y index.
                    var gridCell = hasCenter ? m_model?.Grid?.Cell(parsedCenterX, parsedCenterY) : null;
                    if (gridCell != null)
                    {
                        xrow = gridCell.Col;
                        yrow = gridCell.Row;
                    }
                    else
                    {
                        // fallback: try to parse as raw indices
                        int parsedX = 0, parsedY = 0;
                        // Used when no grid cell contains the point. Text like "12" becomes index
                        // 12, but "12.5" fails int.TryParse and becomes 0.
                        int.TryParse(r["X"]?.ToString() ?? "0", out parsedX);
                        int.TryParse(r["Y"]?.ToString() ?? "0", out parsedY);
                        xrow = parsedX;
                        yrow = parsedY;
                    }
                }


                cells.X.Add(xrow);
                cells.Y.Add(yrow);
                // store I/J as index values
                cells.I.Add(xrow);
                cells.J.Add(yrow);
                cells.Names.Add(r["Name"]?.ToString() ?? string.Empty);
            }
            return cells;
        }
        protected BindingSource m_bs = new BindingSource();

        public frmHiFreqSubset(Form parent, EFDC.Model model)
        {
            // Controls must exist before icons are bound and before the spinner limits are set
            // below.
            InitializeComponent();

            // Apply standardized icons
            Common.Graphics.Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnImport, "import"),
                (btnExport, "export"));

            Common.Graphics.Icons.Bind(this,
                (btnInsert, "add-row", Common.Graphics.IconPalette.Positive),
                (btnDelete, "delete", Common.Graphics.IconPalette.Destructive));
            Common.Graphics.Icons.ApplyDialogIcon(this);

            m_parent = parent;
            m_model = model;

            // These defaults stand until ShowValues finds a subset to show.
            m_startTime = m_model.JsonInputData.RunControl.Timing.DateBegin;
            m_endTime = m_model.JsonInputData.RunControl.Timing.DateEnd;

            m_subsets = new List<TimeSeriesSubset>();
            // Each entry is a new object filled by UpdateSetting. The model's list object is left
            // as it is until btnOK_Click assigns m_subsets over it.
            foreach (TimeSeriesSubset item in m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets)
            {
                TimeSeriesSubset sub = new TimeSeriesSubset();
                sub.UpdateSetting(item);
                m_subsets.Add(sub);
            }

            // With no subsets, Minimum becomes 0 and setting Maximum to 0 clamps the designer
            // Value of 1 down to 0, so m_index is -1. With subsets, Value stays 1 and m_index is
            // 0.
            nudSubset.Minimum = (m_subsets.Count > 0) ? 1 : 0;
            nudSubset.Maximum = m_subsets.Count;
            m_index = (int)nudSubset.Value - 1;

            // Initialize DataTable representation for editing
            if (m_index < m_subsets.Count && m_index >= 0)
            {
                m_table = CellsToTable(m_subsets[m_index].Cells);
            }



            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            // With no subset, ShowValues does nothing and binding a null table leaves the location
            // count box untouched.
            ShowValues();
            BindingdgvData(m_table);
            txtnSubset.Text = m_subsets.Count.ToString();

            // Apply after form handle is created and layout is finalized
            Load += frm_Load;
        }
        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        public void AddControls()
        {
            try
            {
                this.CreateGraphics();
                // The icon edge is 1.5 font heights less the strip's vertical margin, for example
                // a font height of 16 with no margin gives 24 pixels.
                int iconSize = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(iconSize, iconSize);
                Common.Graphics.Icons.Refresh(this);
                toolStrip1.Height = iconSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (System.Exception ex)
            {
                // A layout failure is reported and the dialog still opens with the designer sizes.
                Sentry.SentrySdk.CaptureException(ex);
            }
        }
        public void ShowValues()
        {
            // An index outside the list leaves the text fields as they were.
            if (m_index < m_subsets.Count && m_index >= 0)
            {

                // JDate counts days and Duration counts hours, so the end day is JDate + Duration
                // / 24. For example, 10.5 + 12 / 24 = 11.0.
                double jDate = m_subsets[m_index].JDate + m_subsets[m_index].Duration / 24f;
                m_startTime = m_subsets[m_index].Time;
                m_endTime = m_startTime.AddHours(m_subsets[m_index].Duration);
                // Setting this text fires txtTimeStart_TextChanged, which rewrites txtDateStart
                // from BaseDate plus JDate. The next-but-one line then overwrites it with the
                // stored Time, so the shown start date follows Time.
                txtTimeStart.Text = m_subsets[m_index].JDate.ToString();
                txtTimeEnd.Text = jDate.ToString();
                txtDateStart.Text = m_subsets[m_index].Time.ToString("yyyy-MM-dd HH:mm");
                txtDateEnd.Text = m_endTime.ToString("yyyy-MM-dd HH:mm");
                txtDur.Text = m_subsets[m_index].Duration.ToString();
                txtFreq.Text = m_subsets[m_index].Interval.ToString();
            }

        }
        public void GetValues()
        {
            if (m_subsets.Count > 0)
            {
                if ((m_index < m_subsets.Count) && (m_index >= 0))
                {
                    // Text that fails to parse keeps the stored value, except Time, which falls
                    // back to the current clock.
                    m_subsets[m_index].JDate = Common.Parse.ParseDblSafe(txtTimeStart.Text, m_subsets[m_index].JDate);
                    m_subsets[m_index].Time = Common.Parse.ParseTime(txtDateStart.Text, DateTime.Now);
                    // txtDur is read-only, so this value changes only through txtTimeEnd_Leave.
                    m_subsets[m_index].Duration = Common.Parse.ParseFltSafe(txtDur.Text, m_subsets[m_index].Duration);
                    m_subsets[m_index].Interval = Common.Parse.ParseFltSafe(txtFreq.Text, m_subsets[m_index].Interval);
                    if (m_table != null)
                    {
                        // The whole location list of the subset is replaced by the grid rows.
                        m_subsets[m_index].Cells = TableToCells(m_table);
                    }
                }
            }

        }

        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+U asks first, then writes the shown subset's stored names and cell centers back
            // over the grid row by row. Because dgvData_CellEndEdit stores the table after each
            // edit, this returns the grid to the last committed edit.
            if (e.Control && e.KeyCode == Keys.U)
            {
                if (SystemHelpers.DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    for (int idx = 0; idx < dgvData.Rows.Count; idx++)
                    {
                        if (dgvData.Rows[idx].Cells["Name"].Value != null)
                        {
                            dgvData.Rows[idx].Cells["Name"].Value = idx < m_subsets[m_index].Cells.Names.Count ? m_subsets[m_index].Cells.Names[idx] : string.Empty;
                        }
                        if (dgvData.Rows[idx].Cells["X"].Value != null && idx < m_subsets[m_index].Cells.X.Count)
                        {
                            // The center comes from the stored index pair and is written only when
                            // the grid has that cell.
                            var gridCell = m_model.Grid.Cell(m_subsets[m_index].Cells.X[idx], m_subsets[m_index].Cells.Y[idx]);
                            if (gridCell != null)
                                dgvData.Rows[idx].Cells["X"].Value = gridCell.Xc.ToString();
                        }
                        if (dgvData.Rows[idx].Cells["Y"].Value != null && idx < m_subsets[m_index].Cells.Y.Count)
                        {
                            var gridCell = m_model.Grid.Cell(m_subsets[m_index].Cells.X[idx], m_subsets[m_index].Cells.Y[idx]);
                            if (gridCell != null)
                                dgvData.Rows[idx].Cells["Y"].Value = gridCell.Yc.ToString();
                        }
                    }
                }
            }
            // Ctrl+F parses the search text and every cell value as numbers, and anything
            // unparsable counts as 0. A non-numeric search therefore matches name cells and any
            // cell holding 0.
            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch fForm = new frmDataSearch();
                bool isFound = false;
                Common.Utilities.SetControlCenter(this, fForm);
                if (fForm.ShowDialog(this) == DialogResult.OK)
                {
                    double f = 0;
                    double.TryParse(fForm.strFind, out f);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double value = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out value);
                                if (value == f)
                                {
                                    isFound = true;
                                    // The highlight is not cleared by a later search, and the
                                    // break limits it to the first match in each row.
                                    dgvData.Rows[i].Cells[j].Style.BackColor = System.Drawing.Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = System.Drawing.Color.White;
                                    break;
                                }
                            }
                        }

                    }
                    if (!isFound)
                    {
                        SystemHelpers.DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }
            // Ctrl+H uses the same matching and writes the replacement text into matched cells.
            // Without replaceAll, the break stops after the first match in each row, not in the
            // whole grid.
            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch fForm = new frmDataSearch();
                Common.Utilities.SetControlCenter(this, fForm);
                if (fForm.ShowDialog(this) == DialogResult.OK)
                {
                    double f = 0;
                    double.TryParse(fForm.strFind, out f);

                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double value = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out value);
                                if (value == f)
                                {
                                    dgvData.Rows[i].Cells[j].Value = fForm.strReplace;
                                    if (!fForm.replaceAll)
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the row number in each row header, under the "No." set on the top-left header
            // cell.
            Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }


        private void btnCopy_Click(object sender, EventArgs e)
        {
            SystemHelpers.DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Pasted values go into m_table, which the grid is bound to.
            SystemHelpers.DataGrid.PasteFromClipboard(dgvData, m_table);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Insert a copy of the topmost selected row in front of it

            // Determine selected rows
            List<int> selectedRows = new List<int>();
            int insertBefore = -1;
            // Takes the smallest row index among the selected cells, for example cells in rows 4,
            // 2 and 2 give 2. With nothing selected it stays -1 and no row is added.
            foreach (DataGridViewCell cell in dgvData.SelectedCells)
            {
                if (!selectedRows.Contains(cell.RowIndex)) selectedRows.Add(cell.RowIndex);
                if (insertBefore < 0) insertBefore = cell.RowIndex;
                else insertBefore = insertBefore > cell.RowIndex ? cell.RowIndex : insertBefore;
            }

            // If table is empty (no subset), initialize an empty DataTable
            if (m_table == null)
            {
                m_table = CellsToTable(new Cells());
            }
            // Rows are added only while a subset is shown, even though an empty table was created
            // above.
            if (m_subsets.Count > 0 && m_index >= 0 && m_index < m_subsets.Count)
            {
                if (insertBefore >= 0 && insertBefore < m_table.Rows.Count)
                {
                    DataRow rr = m_table.Rows[insertBefore];
                    DataRow dr2 = m_table.NewRow();
                    dr2["Name"] = rr["Name"];
                    dr2["X"] = rr["X"];
                    dr2["Y"] = rr["Y"];
                    dr2["I"] = rr["I"];
                    dr2["J"] = rr["J"];
                    // insert before selected row
                    m_table.Rows.InsertAt(dr2, insertBefore++);
                    // Rebinding redraws the grid and updates the location count. The new row
                    // reaches the subset only at the next fold-back.
                    BindingdgvData(m_table);
                }
            }
        }

        private void BindingdgvData(DataTable table)
        {
            // A new BindingSource is made on each call, and clearing DataSource first makes the
            // grid drop its old rows before the new table is attached.
            BindingSource bs = new BindingSource();
            bs.DataSource = table;
            dgvData.DataSource = null;
            dgvData.DataSource = bs;
            dgvData.RefreshEdit();
            if (table != null) tbxLocations.Text = table.Rows.Count.ToString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Remove selected rows from the grid
            SystemHelpers.DataGrid.DeleteEntireRows(dgvData);
            // The count is read from the grid after the helper deletes rows.
            tbxLocations.Text = dgvData.RowCount.ToString();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog f = new OpenFileDialog();
                f.Title = "Import Snapshot Data";
                f.Filter = "EFDC+ Input Files (*.inp,*.sdf)|*.inp";
                f.FilterIndex = 1;
                f.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder();

                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // ReadSubset appends to the model's list: it is pointed at this dialog's list
                    // for the read, so the import is shown here and reaches the model only on OK.
                    var timeSeries = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries;
                    var modelSubsets = timeSeries.Subsets;
                    timeSeries.Subsets = m_subsets;
                    m_model.Linkage.ReadSubset(f.FileName);
                    // If ReadSubset throws, control jumps to the catch before this line, and the
                    // model's list stays pointed at m_subsets.
                    timeSeries.Subsets = modelSubsets;
                    SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(f.FileName));
                }

                // Maximum is raised before Minimum, so going from zero subsets to some never puts
                // Minimum above Maximum.
                nudSubset.Maximum = m_subsets.Count;
                nudSubset.Minimum = (m_subsets.Count > 0) ? 1 : 0;

                if (m_subsets.Count > 0)
                {
                    // When Value changes, nudSubset_ValueChanged first stores the grid into the
                    // previously shown subset and then shows subset 1. The following lines load
                    // subset 1 again, which covers the case where Value was already 1 and no event
                    // fired.
                    nudSubset.Value = 1;
                    m_index = 0;
                    m_table = CellsToTable(m_subsets[m_index].Cells);
                    BindingdgvData(m_table);
                }
                txtnSubset.Text = m_subsets.Count.ToString();
            }

            catch (System.Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = "Export Snapshot Data";
                saveFileDialog1.Filter = "EFDC+ Input Files (*.inp,*.sdf)|*.inp";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.FileName = "subset.inp";
                saveFileDialog1.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder();
                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // The file is written with InputFormat.JSON whatever extension is chosen.
                    // WriteSubset writes the model's list: it is pointed at this dialog's list, with
                    // the shown subset flushed into it, for the write.
                    GetValues();
                    var timeSeries = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries;
                    var modelSubsets = timeSeries.Subsets;
                    timeSeries.Subsets = m_subsets;
                    // If the write throws, the next line is skipped and the model keeps m_subsets
                    // as its list.
                    m_model.Linkage.WriteSubset(saveFileDialog1.FileName);
                    timeSeries.Subsets = modelSubsets;
                    SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                }
            }
            catch (System.Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Persist grid changes and assign to model
            if (m_table == null)
            {
                // An empty table makes GetValues give the shown subset an empty location list
                // instead of skipping the location step.
                m_table = CellsToTable(new Cells());
            }
            GetValues();
            // btnOK carries DialogResult.OK, so the dialog closes after this. btnCancel has no
            // handler, so cancelling drops m_subsets.
            m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets = m_subsets;
        }

        private void nudSubset_ValueChanged(object sender, EventArgs e)
        {
            // m_index is -1 or past the end of the list when the shown subset was removed (Delete,
            // or a smaller count in txtnSubset). The grid and text fields still hold that removed
            // subset, so they are not saved into another one: the selected subset, or none when
            // the list is empty, is loaded in their place first.
            if (!Common.Numerics.MathHelpers.IsBetween(m_index, 0, m_subsets.Count - 1))
            {
                // The same steps can also run when Maximum is lowered past the shown subset,
                // because that clamps Value and raises this event.
                m_index = (int)nudSubset.Value - 1;
                ShowValues();
                m_table = Common.Numerics.MathHelpers.IsBetween(m_index, 0, m_subsets.Count - 1) ? CellsToTable(m_subsets[m_index].Cells) : null;
            }
            // Here m_index still names the subset being left. For example, moving from subset 2 to
            // 3 stores the grid and text fields into m_subsets[1], then loads m_subsets[2]. After
            // the recovery branch above, this stores the freshly loaded data back into the same
            // subset.
            if ((m_index < m_subsets.Count) && (m_index >= 0))
            {
                // Save current table to subset before switching
                if (m_table == null) m_table = CellsToTable(new Cells());
                m_subsets[m_index].Cells = TableToCells(m_table);
                GetValues();

                m_index = (int)nudSubset.Value - 1;
                ShowValues();

                m_table = CellsToTable(m_subsets[m_index].Cells);
                BindingdgvData(m_table);
            }
            else
            {
                // With no subset shown, the grid is unbound but m_table is left as it is.
                dgvData.DataSource = null;
            }
            tbxLocations.Text = dgvData.RowCount.ToString();
        }

        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            // Maximum is raised before Value is set so that Value is not clamped. The Value change
            // then stores the current subset and shows the new empty one.
            m_subsets.Add(new TimeSeriesSubset());
            nudSubset.Maximum++;
            nudSubset.Value = m_subsets.Count;
            nudSubset.Minimum = (m_subsets.Count > 0) ? 1 : 0;
            txtnSubset.Text = m_subsets.Count.ToString();
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            if (m_subsets.Count > 0)
            {
                // Removes the subset the spinner points to. For example, with three subsets
                // showing #2, index 1 is removed, Maximum drops to 2, and Value is set to 2. Value
                // does not change, so the call below loads old #3 into view.
                if ((int)nudSubset.Value > 0) m_subsets.RemoveAt((int)nudSubset.Value - 1);
                // The shown subset is gone, so the grid no longer belongs to m_index.
                m_index = -1;
                nudSubset.Maximum--;
            }
            nudSubset.Value = m_subsets.Count;
            // When Value did not change, ValueChanged has not run to load the selected subset.
            if (m_index < 0) nudSubset_ValueChanged(sender, e);
            nudSubset.Minimum = (m_subsets.Count > 0) ? 1 : 0;
            txtnSubset.Text = m_subsets.Count.ToString();
        }


        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvData);
            // The count is taken from m_table rather than the grid rows after the shared key
            // handler runs.
            tbxLocations.Text = (m_table != null) ? m_table.Rows.Count.ToString() : "0";
        }

        private void txtTimeStart_TextChanged(object sender, EventArgs e)
        {
            // The text is a day count from BaseDate, for example 1.5 gives BaseDate plus 1 day 12
            // hours. This runs on every keystroke and when ShowValues fills the box, and text that
            // does not parse or does not give a valid date leaves both start values unchanged.
            DateTime baseTime = m_model.JsonInputData.RunControl.Timing.BaseDate;
            float t = 0;
            if (float.TryParse(txtTimeStart.Text, out t) && SystemHelpers.DateTimeHelpers.TryAddDays(baseTime, t, out var st))
            {
                m_startTime = st;
                txtDateStart.Text = m_startTime.ToString("yyyy-MM-dd HH:mm");
            }
        }

        private void txtTimeEnd_Leave(object sender, EventArgs e)
        {
            DateTime baseTime = m_model.JsonInputData.RunControl.Timing.BaseDate;
            float t = 0;
            if (float.TryParse(txtTimeEnd.Text, out t) && SystemHelpers.DateTimeHelpers.TryAddDays(baseTime, t, out var et))
            {
                m_endTime = et;
                txtDateEnd.Text = m_endTime.ToString("yyyy-MM-dd HH:mm");
                // Duration is measured from whichever start was set last, by ShowValues or by
                // typing. For example, start day 10 and end day 10.75 give 18 hours.
                double hourDiff = m_endTime.Subtract(m_startTime).TotalHours;
                txtDur.Text = hourDiff.ToString();
            }
        }

        private void txtnSubset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the new subset count without waiting for focus to leave.
                txtnSubset_Leave(sender, e);
            }
        }

        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Save table to current subset on cell edit
            if (m_subsets.Count > 0)
            {
                if ((m_index < m_subsets.Count) && (m_index >= 0))
                {
                    if (m_table == null) m_table = CellsToTable(new Cells());
                    // Each committed edit is stored into the shown subset along with the parsed
                    // text fields, which is the state that Ctrl+U returns to.
                    m_subsets[m_index].Cells = TableToCells(m_table);
                    GetValues();
                }
            }
        }

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Setting Cancel stops the operation that raised the error when the helper rejects the
            // value.
            if (!SystemHelpers.DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, null, false))
            {
                e.Cancel = true;
            }
        }

        private void dgvData_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Shortcut menu.
                ContextMenuStrip menu = new ContextMenuStrip();

                // The menu is built on each right-click, and its entries call the same handlers as
                // the toolbar.
                menu.Items.Add(new ToolStripMenuItem("&Delete Selected Rows",
                    null, new EventHandler(btnDelete_Click)));
                menu.Items.Add(new ToolStripMenuItem("&Insert Row",
                    null, new EventHandler(btnInsert_Click)));
                menu.Items.Add(new ToolStripMenuItem("&Insert Multiple Rows",
                    null, new EventHandler(InsertMultipleRows)));
                menu.Show(dgvData, new System.Drawing.Point(e.X, e.Y));
            }
        }

        private void InsertMultipleRows(object sender, EventArgs e)
        {
            // GenOpts is shared static state read by frmOptionView, so the prompt arrays must be
            // set up before the form is created. The answer comes back in Def[0].
            EVRALIX.EE_General.GenOpts.Caption = "Enter Value";
            EVRALIX.EE_General.GenOpts.nOpts = 1;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

            EVRALIX.EE_General.GenOpts.Prompt[0] = "Number Of Rows:";

            int n = 0;
            EVRALIX.frmOptionView fForm = new frmOptionView(null, false);
            fForm.DataGridNoHeader = true;
            Common.Utilities.SetControlCenter(this, fForm);
            if (fForm.ShowDialog(this) == DialogResult.OK)
            {
                // Text that is not a whole number leaves n at 0, so nothing is inserted.
                int.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out n);

                for (int ii = 0; ii < n; ii++)
                {
                    // reuse the existing insert handler
                    btnInsert_Click(null, null);
                }
            }
        }

        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvData.SelectedColumns.Count > 0)
            {
                // When whole columns are selected, the last row's cells are cleared from the
                // selection.
                foreach (DataGridViewCell cell in dgvData.Rows[dgvData.RowCount - 1].Cells)
                {
                    cell.Selected = false;
                }
            }
        }

        private void tbxLocations_Leave(object sender, EventArgs e)
        {
            // Text that does not parse as an integer is rejected with a message before the count
            // is parsed a second time below.
            if (!int.TryParse(tbxLocations.Text, out var val))
            {
                SystemHelpers.DialogService.Show("Number of series is invalid", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int n = 0;
            int deleteRows = 0;
            n = Common.Parse.ParseInt(tbxLocations.Text, n);
            if (m_table == null) m_table = CellsToTable(new Cells());
            // A negative count or an unchanged count does nothing.
            if (n == m_table.Rows.Count || n < 0) return;

            if (n > m_table.Rows.Count)
            {
                // Add new rows
                deleteRows = n - m_table.Rows.Count;
                int startingNumber = m_table.Rows.Count;
                for (int i = 0; i < deleteRows; i++)
                {
                    var row = m_table.NewRow();
                    row["Name"] = "Location_" + (startingNumber + i + 1).ToString();
                    row["X"] = "0";
                    row["Y"] = "0";
                    row["I"] = 0;
                    row["J"] = 0;
                    m_table.Rows.Add(row);
                }
            }
            else
            {
                // Remove rows from end
                int removed = m_table.Rows.Count - n;
                // Shrinking always removes rows from the end, whatever is selected.
                for (int i = 0; i < removed; i++)
                {
                    m_table.Rows.RemoveAt(m_table.Rows.Count - 1);
                }
            }
            // The new rows reach the subset only at the next fold-back through a cell edit, a
            // spinner change, OK or Export.
            BindingdgvData(m_table);

        }

        private void tbxLocations_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                tbxLocations_Leave(sender, e);
            }
        }

        private void txtnSubset_Leave(object sender, EventArgs e)
        {
            // Text that fails to parse gives the fallback 0, which removes every subset.
            int nSubsets = Common.Parse.ParseInt(txtnSubset.Text.ToString(), 0);
            int oldCount = m_subsets.Count;
            if (nSubsets > m_subsets.Count)
            {
                for (int ii = oldCount; ii < nSubsets; ii++)
                {
                    m_subsets.Add(new TimeSeriesSubset());
                }
            }
            else if (nSubsets < oldCount)
            {
                int diff = oldCount - nSubsets;
                // Trailing subsets are removed. If the shown one is among them, m_index now points
                // past the end, which nudSubset_ValueChanged treats as a removed subset.
                m_subsets.RemoveRange(nSubsets, diff);
            }
            // Lowering Maximum can clamp Value and raise nudSubset_ValueChanged. Value is raised
            // to 1 when the list goes from empty to non-empty.
            nudSubset.Maximum = m_subsets.Count;
            if (nudSubset.Maximum > 0 && nudSubset.Value < 1)
                nudSubset.Value = 1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            btnOK = new Button();
            btnCancel = new Button();
            btnAddSeries = new Button();
            label2 = new Label();
            txtDateStart = new TextBox();
            txtTimeStart = new TextBox();
            nudSubset = new NumericUpDown();
            label3 = new Label();
            label4 = new Label();
            txtDur = new TextBox();
            label6 = new Label();
            txtFreq = new TextBox();
            btnDel = new Button();
            txtnSubset = new TextBox();
            label1 = new Label();
            panel2 = new Panel();
            label7 = new Label();
            tbxLocations = new TextBox();
            label5 = new Label();
            txtTimeEnd = new TextBox();
            txtDateEnd = new TextBox();
            panel1 = new Panel();
            dgvData = new DataGridView();
            ColX = new DataGridViewTextBoxColumn();
            ColY = new DataGridViewTextBoxColumn();
            ColID = new DataGridViewTextBoxColumn();
            toolStrip1 = new ToolStrip();
            btnCopy = new ToolStripButton();
            btnPaste = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnInsert = new ToolStripButton();
            btnDelete = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnImport = new ToolStripButton();
            btnExport = new ToolStripButton();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)nudSubset).BeginInit();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvData).BeginInit();
            toolStrip1.SuspendLayout();
            SuspendLayout();

            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(423, 110);
            btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(87, 26);
            btnOK.TabIndex = 5;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;

            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(423, 149);
            btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(87, 26);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;

            btnAddSeries.Location = new System.Drawing.Point(423, 13);
            btnAddSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnAddSeries.Name = "btnAddSeries";
            btnAddSeries.Size = new System.Drawing.Size(87, 26);
            btnAddSeries.TabIndex = 3;
            btnAddSeries.Text = "Add New";
            btnAddSeries.UseVisualStyleBackColor = true;
            btnAddSeries.Click += btnAddSeries_Click;


            label2.Location = new System.Drawing.Point(21, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(93, 23);
            label2.TabIndex = 1;
            label2.Text = "Subset:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            txtDateStart.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDateStart.Location = new System.Drawing.Point(216, 52);
            txtDateStart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtDateStart.Name = "txtDateStart";
            txtDateStart.ReadOnly = true;
            txtDateStart.Size = new System.Drawing.Size(188, 23);
            txtDateStart.TabIndex = 14;


            txtTimeStart.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtTimeStart.Location = new System.Drawing.Point(115, 52);
            txtTimeStart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtTimeStart.Name = "txtTimeStart";
            txtTimeStart.Size = new System.Drawing.Size(94, 23);
            txtTimeStart.TabIndex = 9;
            txtTimeStart.TextChanged += txtTimeStart_TextChanged;


            nudSubset.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            nudSubset.Location = new System.Drawing.Point(115, 16);
            nudSubset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            nudSubset.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudSubset.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudSubset.Name = "nudSubset";
            nudSubset.Size = new System.Drawing.Size(65, 23);
            nudSubset.TabIndex = 2;
            nudSubset.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudSubset.ValueChanged += nudSubset_ValueChanged;


            label3.Location = new System.Drawing.Point(14, 52);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(100, 23);
            label3.TabIndex = 8;
            label3.Text = "Start Time:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            label4.Location = new System.Drawing.Point(11, 112);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(103, 23);
            label4.TabIndex = 6;
            label4.Text = "Duration (hours):";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            txtDur.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDur.Location = new System.Drawing.Point(115, 112);
            txtDur.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtDur.Name = "txtDur";
            txtDur.ReadOnly = true;
            txtDur.Size = new System.Drawing.Size(94, 23);
            txtDur.TabIndex = 7;


            label6.Location = new System.Drawing.Point(225, 112);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(107, 23);
            label6.TabIndex = 11;
            label6.Text = "Frequency (min.):";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            txtFreq.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtFreq.Location = new System.Drawing.Point(334, 112);
            txtFreq.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtFreq.Name = "txtFreq";
            txtFreq.Size = new System.Drawing.Size(71, 23);
            txtFreq.TabIndex = 12;


            btnDel.Location = new System.Drawing.Point(317, 13);
            btnDel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnDel.Name = "btnDel";
            btnDel.Size = new System.Drawing.Size(87, 26);
            btnDel.TabIndex = 4;
            btnDel.Text = "Delete";
            btnDel.UseVisualStyleBackColor = true;
            btnDel.Click += btnDel_Click;


            txtnSubset.Location = new System.Drawing.Point(216, 15);
            txtnSubset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtnSubset.Name = "txtnSubset";
            txtnSubset.Size = new System.Drawing.Size(71, 23);
            txtnSubset.TabIndex = 67;
            txtnSubset.KeyDown += new KeyEventHandler(txtnSubset_KeyDown);
            txtnSubset.Leave += new EventHandler(txtnSubset_Leave);


            label1.Location = new System.Drawing.Point(188, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(25, 23);
            label1.TabIndex = 68;
            label1.Text = "/ #";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            panel2.Controls.Add(label7);
            panel2.Controls.Add(tbxLocations);
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(btnOK);
            panel2.Controls.Add(nudSubset);
            panel2.Controls.Add(label1);
            panel2.Controls.Add(btnAddSeries);
            panel2.Controls.Add(txtnSubset);
            panel2.Controls.Add(btnDel);
            panel2.Controls.Add(txtDur);
            panel2.Controls.Add(label2);
            panel2.Controls.Add(txtFreq);
            panel2.Controls.Add(label5);
            panel2.Controls.Add(label3);
            panel2.Controls.Add(txtTimeEnd);
            panel2.Controls.Add(txtTimeStart);
            panel2.Controls.Add(label4);
            panel2.Controls.Add(txtDateEnd);
            panel2.Controls.Add(txtDateStart);
            panel2.Controls.Add(label6);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(532, 191);
            panel2.TabIndex = 70;


            label7.Location = new System.Drawing.Point(22, 152);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(92, 23);
            label7.TabIndex = 70;
            label7.Text = "# Locations:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            tbxLocations.Location = new System.Drawing.Point(115, 152);
            tbxLocations.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tbxLocations.Name = "tbxLocations";
            tbxLocations.Size = new System.Drawing.Size(94, 23);
            tbxLocations.TabIndex = 69;
            tbxLocations.KeyDown += new KeyEventHandler(tbxLocations_KeyDown);
            tbxLocations.Leave += new EventHandler(tbxLocations_Leave);


            label5.Location = new System.Drawing.Point(14, 82);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(100, 23);
            label5.TabIndex = 8;
            label5.Text = "End Time:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;


            txtTimeEnd.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtTimeEnd.Location = new System.Drawing.Point(115, 82);
            txtTimeEnd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtTimeEnd.Name = "txtTimeEnd";
            txtTimeEnd.Size = new System.Drawing.Size(94, 23);
            txtTimeEnd.TabIndex = 9;
            txtTimeEnd.Leave += txtTimeEnd_Leave;


            txtDateEnd.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDateEnd.Location = new System.Drawing.Point(216, 82);
            txtDateEnd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtDateEnd.Name = "txtDateEnd";
            txtDateEnd.ReadOnly = true;
            txtDateEnd.Size = new System.Drawing.Size(188, 23);
            txtDateEnd.TabIndex = 14;


            panel1.Controls.Add(dgvData);
            panel1.Controls.Add(toolStrip1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 191);
            panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(532, 240);
            panel1.TabIndex = 71;


            dgvData.AllowUserToAddRows = false;
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvData.Columns.AddRange(new DataGridViewColumn[] { ColX, ColY, ColID });
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            dgvData.DefaultCellStyle = dataGridViewCellStyle6;
            dgvData.Dock = DockStyle.Fill;
            dgvData.Location = new System.Drawing.Point(0, 27);
            dgvData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersWidth = 72;
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvData.Size = new System.Drawing.Size(532, 213);
            dgvData.TabIndex = 68;
            dgvData.CellEndEdit += dgvData_CellEndEdit;
            dgvData.DataError += dgvData_DataError;
            dgvData.RowPostPaint += dgvData_RowPostPaint;
            dgvData.SelectionChanged += dgvData_SelectionChanged;
            dgvData.KeyDown += dgvData_KeyDown;
            dgvData.KeyUp += dgvData_KeyUp;
            dgvData.MouseClick += dgvData_MouseClick;

            // Columns
            ColX.DataPropertyName = "X";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.Format = "F2";
            ColX.DefaultCellStyle = dataGridViewCellStyle1;
            ColX.HeaderText = "X";
            ColX.MinimumWidth = 9;
            ColX.Name = "ColX";
            ColX.Width = 40;

            ColY.DataPropertyName = "Y";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F2";
            ColY.DefaultCellStyle = dataGridViewCellStyle2;
            ColY.HeaderText = "Y";
            ColY.MinimumWidth = 9;
            ColY.Name = "ColY";
            ColY.Width = 40;

            ColID.DataPropertyName = "Name";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            ColID.DefaultCellStyle = dataGridViewCellStyle3;
            ColID.HeaderText = "Name";
            ColID.MinimumWidth = 9;
            ColID.Name = "ColID";
            ColID.Width = 64;


            toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnCopy, btnPaste, toolStripSeparator3, btnInsert, btnDelete, toolStripSeparator1, btnImport, btnExport });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            toolStrip1.Size = new System.Drawing.Size(532, 27);
            toolStrip1.TabIndex = 67;
            toolStrip1.Text = "toolStrip1";


            btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new System.Drawing.Size(24, 24);
            btnCopy.Text = "Copy selected data to memory";
            btnCopy.Click += btnCopy_Click;


            btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnPaste.Name = "btnPaste";
            btnPaste.Size = new System.Drawing.Size(24, 24);
            btnPaste.Text = "Paste data from memory to selected  column";
            btnPaste.Click += btnPaste_Click;


            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 27);


            btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnInsert.Name = "btnInsert";
            btnInsert.Size = new System.Drawing.Size(24, 24);
            btnInsert.Text = "Insert new rows";
            btnInsert.Click += btnInsert_Click;


            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(24, 24);
            btnDelete.Text = "Delete selected rows";
            btnDelete.Click += btnDelete_Click;


            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 27);


            btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(24, 24);
            btnImport.Text = "Import data from file";
            btnImport.Click += btnImport_Click;


            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new System.Drawing.Size(24, 24);
            btnExport.Text = "Export data to file";
            btnExport.Click += btnExport_Click;


            dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle7;
            dataGridViewTextBoxColumn1.HeaderText = "Name";
            dataGridViewTextBoxColumn1.MinimumWidth = 9;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 64;

            dataGridViewTextBoxColumn2.DataPropertyName = "X";
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "F2";
            dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle8;
            dataGridViewTextBoxColumn2.HeaderText = "X";
            dataGridViewTextBoxColumn2.MinimumWidth = 9;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Width = 40;

            dataGridViewTextBoxColumn3.DataPropertyName = "Y";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewTextBoxColumn3.HeaderText = "Y";
            dataGridViewTextBoxColumn3.MinimumWidth = 9;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.Width = 40;



            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(532, 431);
            Controls.Add(panel1);
            Controls.Add(panel2);
            Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            Name = "frmHiFreqSubset";
            Text = "High Frequency Time Series Extraction Definitions";
            ((System.ComponentModel.ISupportInitialize)nudSubset).EndInit();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvData).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
