using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Linkages;
using Sentry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// The form to define the high frequency time windows used to populate explorer output for EFDC simulations (high frequency output)
    /// </summary>
    public class frmHiFreqSnapshots : EVRALIX.Common.frmBase
    {
        /// <summary>
        /// The parent form
        /// </summary>
        protected System.Windows.Forms.Form m_parent = null;
        /// <summary>
        /// The backing model
        /// </summary>
        protected EVRALIX.EFDC.Model m_model = null;

        /// <summary>
        /// The binding source that updates the form data
        /// </summary>
        protected System.Windows.Forms.BindingSource m_bs = new System.Windows.Forms.BindingSource();
        /// <summary>
        /// The page structures
        /// </summary>
        protected List<int> m_pages = null;

        /// <summary>
        /// The last selected page
        /// </summary>
        protected int oldidx;

        /// <summary>
        /// The diagnostic messages
        /// </summary>
        private IODiagnostic diag;

        /// <summary>
        /// Whether a cell update is in progress (to prevent circular updates)
        /// </summary>
        private bool _isUpdatingCells = false;

        #region Windows Designer Data

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // DataGrid
        /// <summary>
        /// The DataGridView used to display and edit the high frequency output periods
        /// </summary>
        private System.Windows.Forms.DataGridView dgvData;

        /// <summary>
        /// The ok button.
        /// </summary>
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// The cancel button.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCopy;
        private ToolStripButton btnPaste;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnInsert;
        private ToolStripButton btnDelete;
        private ToolStripButton btnDeleteAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnImport;
        private ToolStripButton btnExport;
        /// <summary>
        /// The label to display the number of high frequency output periods
        /// </summary>
        private Label lblnCalib;
        /// <summary>
        /// TextBox for the number of high frequency output periods
        /// </summary>
        private TextBox txtCount;
        /// <summary>
        /// The data grid view text box column date
        /// </summary>
        private DataGridViewTextBoxColumn ColDate;
        /// <summary>
        /// The data grid view text box column Julian date
        /// </summary>
        private DataGridViewTextBoxColumn ColjDate;
        /// <summary>
        /// The data grid view text box column Duration
        /// </summary>
        private DataGridViewTextBoxColumn ColDur;
        /// <summary>
        /// The data grid view text box column Frequency
        /// </summary>
        private DataGridViewTextBoxColumn ColFreq;
        /// <summary>
        /// The panel to hold the Datagridview
        /// </summary>
        private Panel panel1;
        /// <summary>
        /// The panel to hold the left and right buttons
        /// </summary>
        private Panel panel2;


        /// <summary>
        /// Initializes the frmHiFreqSnapshots
        /// </summary>
        /// <param name="parent">The parent dialog</param>
        /// <param name="model">The EE model</param>
        public frmHiFreqSnapshots(System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model)
        {
            // Controls must exist before icons, columns and the binding are set up.
            InitializeComponent();

            Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnImport, "import"),
                (btnExport, "export"));
            // These buttons take coloured palettes to mark adding and removing.
            Icons.Bind(this,
                (btnInsert, "add-row", IconPalette.Positive),
                (btnDeleteAll, "delete-all", IconPalette.Destructive),
                (btnDelete, "delete", IconPalette.Destructive));
            Icons.ApplyDialogIcon(this);

            m_parent = parent;
            m_model = model;

            // Set up the DataGridView and Binding Source
            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";
            // The grid edits the model's own list, so cell edits change the model while they are
            // made; closing other than by OK puts back copies of the periods as they were.
            m_bs.DataSource = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            var periods = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            var backup = periods.Select(p => p with { }).ToList();
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK) return;
                periods.Clear();
                periods.AddRange(backup);
                m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods = periods;
            };
            dgvData.DataSource = m_bs;
            // Adds the placeholder row that UpdateRowCount and the row index checks must allow
            // for.
            dgvData.AllowUserToAddRows = true;
            // Sizing and time setup wait for Load so they use the form's final font and data.
            this.Load += frm_Load;
        }

        /// <summary>
        /// Processes the form loading event
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
            InitializeTimesFromJDate();
            UpdateRowCount();
        }

        /// <summary>
        /// Syncs display dates from JDate and the model's base date. Prevents all-zero times on load when old .EE data had JDate set but Time left at default.
        /// </summary>
        private void InitializeTimesFromJDate()
        {
            DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            foreach (EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod p in m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods)
            {
                // The Julian date decides the time on load. With base 2020-01-01 and JDate 1.5,
                // Time becomes 2020-01-02 12:00.
                p.Time = baseDate.AddDays(p.JDate);
            }
            // The periods were changed outside the BindingSource, so the grid must re-read every
            // value. false keeps the existing columns.
            m_bs.ResetBindings(false);
        }

        /// <summary>
        /// Adds controls to the form that require run-time data.
        /// </summary>
        public void AddControls()
        {
            try
            {
                Graphics g = this.CreateGraphics();
                // Icons are sized from the font and less the strip's vertical margin. For example,
                // FontHeight 15 gives 22, and with a vertical margin of 2 the icons are 20.
                int imageSize = (int)(FontHeight * 1.5);

                imageSize = imageSize - toolStrip1.Margin.Vertical;
                this.toolStrip1.ImageScalingSize = new Size(imageSize, imageSize);
                Icons.Refresh(this);

                // The strip is made tall enough for the scaled icons plus their margins.
                this.toolStrip1.Height = imageSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                this.toolStrip1.AutoSize = true;
            }
            catch (Exception axx)
            {
                // Layout failures are reported and do not stop the dialog from opening.
                SentrySdk.CaptureException(axx);
            }
        }


        /// <summary>
        /// Update row count of dgvData
        /// </summary>
        private void UpdateRowCount()
        {
            // The grid's placeholder row for new entries is counted in RowCount, so it is
            // subtracted while AllowUserToAddRows is on. For example, 3 periods show as 4 rows and
            // the count reads 3.
            txtCount.Text = (dgvData.RowCount - (dgvData.AllowUserToAddRows ? 1 : 0)).ToString();
        }
        /// <summary>
        /// Called when a row is added or deleted from dgvData
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void dgvData_RowCountChanged(object sender, EventArgs e)
        {
            UpdateRowCount();
        }

        /// <summary>
        /// Copy the selected cells to the clipboard.
        /// </summary>
        /// <param name="sender">The event sender element</param>
        /// <param name="e">The event arguments</param>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }
        /// <summary>
        /// Pastes the clipboard data
        /// </summary>
        /// <param name="dgv">The datagrid to update</param>
        /// <param name="snapshot">A list of snapshot periods to update or null if not updating the list</param>
        public static void PasteFromClipboard(System.Windows.Forms.DataGridView dgv, List<EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod>? snapshot = null)
        {
            try
            {
                // Paste starts at the current cell, so nothing happens without one.
                if (dgv.CurrentCell == null) return;

                // An empty clipboard gives one empty line, which ends the loop at once.
                string buff = Clipboard.ContainsText() ? Clipboard.GetText() : "";
                var lines = buff.Split('\n');
                int fail = 0;
                int r = dgv.CurrentCell.RowIndex;
                int c = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell dvc;
                HighFreqPeriod period = new HighFreqPeriod();

                if (snapshot != null)
                {
                    // Grows the list so it holds at least one entry per clipboard line.
                    while (snapshot.Count < lines.Length)
                    {
                        snapshot.Add(period);
                    }
                }

                foreach (string line in lines)
                {
                    // Pasting stops at the last grid row or at the first empty line, such as the
                    // empty piece after a final newline.
                    if (r >= dgv.RowCount || line.Length <= 0) break;
                    var items = line.Split('\t');
                    for (int i = 0; i < items.GetLength(0); i++)
                    {
                        // Tab-separated values past the last column are dropped.
                        if (c + i >= dgv.ColumnCount) break;
                        dvc = dgv[c + i, r];
                        // Read-only cells and cells with no value are skipped.
                        if (dvc.ReadOnly == false && (dvc.Value != null))
                        {
                            if (dvc.Value.ToString() != items[i])
                            {
                                // Text is converted to the cell's value type. Text that does not
                                // parse throws FormatException, and rows already pasted stay
                                // changed.
                                dvc.Value = System.Convert.ChangeType(items[i], dvc.ValueType);
                                // Changed cells are marked so the user can see what the paste
                                // touched.
                                dvc.Style.BackColor = Color.Tomato;
                            }
                            else
                            {
                                fail++;
                            }
                        }
                    }

                    r++;
                    if (fail > 0)
                    {
                        DialogService.Show(string.Format("{0} updates failed due to read only column setting", fail));
                    }
                }
            }
            catch (FormatException)
            {
                // Cells written before the bad value keep their new values.
                DialogService.Show("The data you pasted is in the wrong format for the cell");
                return;
            }
        }

        /// <summary>
        /// Pastes data from the clipboard to cells in the grid
        /// </summary>
        /// <param name="sender">The event sender element</param>
        /// <param name="e">The event arguments</param>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            PasteFromClipboard(dgvData, m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods);
        }

        /// <summary>
        /// Inserts new rows at the current row
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (dgvData.SelectedCells.Count == 0) return;

            List<int> rowlist = new List<int>();
            int r = -1;

            foreach (DataGridViewCell dgvc in dgvData.SelectedCells)
            {
                if (!rowlist.Contains(dgvc.RowIndex))
                    rowlist.Add(dgvc.RowIndex);
                // Tracks the topmost selected row, which is where the insert happens.
                if (r < 0)
                    r = dgvc.RowIndex;
                else
                    r = (r > dgvc.RowIndex ? dgvc.RowIndex : r);
            }

            // Rejects the placeholder row and any index outside the list.
            if (r < 0 || r >= m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Count) return;

            var obj = new EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod();

            obj = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods[r] with { };
            m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Insert(r++, obj);
            // List<T> sends no change notices, so the grid and the count are refreshed by hand.
            m_bs.ResetBindings(false);
            UpdateRowCount();
        }

        /// <summary>
        /// Rebinds the dgvData so that BindingSource and the dvgViewer are updated in sync
        /// </summary>
        /// <param name="m_snapshots">The list of new snapshots</param>
        private void BindingdgvData(List<HighFreqPeriod> m_snapshots)
        {
            // Points the BindingSource at the given list, which can be a different instance from
            // the one bound before.
            m_bs.DataSource = m_snapshots;
            // Detaching and reattaching the grid makes it rebuild its rows from the new list.
            dgvData.DataSource = null;
            dgvData.DataSource = m_bs;
            dgvData.RefreshEdit();
            UpdateRowCount();
        }

        /// <summary>
        /// Deletes the selected rows
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataGrid.DeleteEntireRows(dgvData);
        }

        /// <summary>
        /// Deletes all high frequency output periods from the list after user confirms.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            List<EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod> list = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            // With no periods there is nothing to confirm or clear.
            if (list.Count == 0) return;
            if (DialogService.Show($"Do you want to delete all {list.Count} high frequency output period(s)?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Pending cell edits are dropped before clearing so none is committed into a removed
            // row.
            dgvData.CancelEdit();
            m_bs.CancelEdit();
            list.Clear();
            // List<T> sends no change notices, so the binding must be reset by hand after Clear.
            m_bs.ResetBindings(false);
            UpdateRowCount();
        }

        /// <summary>
        /// Import a .SDF file.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = @"Import Snapshot Data";
                openFileDialog.Filter = @"EFDC+ Input Files (*.inp,*.sdf)|*.inp";
                openFileDialog.FilterIndex = 1;
                openFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_model.Linkage.ReadSnapshot(openFileDialog.FileName);
                    // The working folder is remembered only after the read succeeds.
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(openFileDialog.FileName));
                }
                // Rebinds to the model's current list whether or not a file was read.
                BindingdgvData(m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Export to a .EE file.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = @"Export Snapshot Data";
                saveFileDialog.Filter = @"EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.FileName = $"EFDC.EE";
                saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_model.Linkage.WriteSnapshot(saveFileDialog.FileName);
                    // The working folder is remembered only after the write succeeds.
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(saveFileDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Map dvgData to snapshots
        /// </summary>
        /// <param name="snapshots"></param>
        private void dvgData2Stations(ref List<EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod> snapshots)
        {
            for (int i = 0; i < dgvData.Rows.Count && i < snapshots.Count; i++)
            {
                var row = dgvData.Rows[i];
            }
        }


        /// <summary>
        /// Commits the edited periods to the model.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits any edit still open in the grid before the list is handed back.
            m_bs.EndEdit();
            // The cast holds because the constructor and BindingdgvData only ever bind a
            // List<HighFreqPeriod>.
            m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods = (List<EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod>)m_bs.DataSource;
        }        
        /// <summary>
        /// Handler for dgvData KeyDown events.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvData);
        }
        /// <summary>
        /// Handler for all dvgData cell selection events.  
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void dgvData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
        /// <summary>
        /// Handle data errors associated with dvgData
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //Suppress error warning caused by table's non-editable cells if user tries to paste text into the omitted cell
            if (e.ColumnIndex == 0) e.ThrowException = false;
        }

        /// <summary>
        /// Validates column 0 (Calendar Date) input before commit.
        /// </summary>
        private void dgvData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the calendar column is checked here. e.Cancel is never set, so bad text still
            // reaches CellEndEdit, which puts back the previous date.
            if (e.ColumnIndex != 0) return;
            string? val = e.FormattedValue?.ToString();
            // A blank date is accepted here and left to CellEndEdit.
            if (string.IsNullOrWhiteSpace(val)) { dgvData.Rows[e.RowIndex].ErrorText = string.Empty; return; }
            if (!DateTime.TryParse(val, out _))
            {
                dgvData.Rows[e.RowIndex].ErrorText = "Enter a valid date (e.g., yyyy-MM-dd HH:mm:ss)";
                return;
            }
            dgvData.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Syncs edited cell back to HighFreqPeriod and updates the other date column.
        /// </summary>
        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Writing the other date cell below can raise grid events again. This flag stops those
            // nested calls from converting back and forth.
            if (_isUpdatingCells) return;
            int rowIndex = e.RowIndex;
            List<HighFreqPeriod> periods = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            // The placeholder new row has index Periods.Count and has no period behind it yet, so
            // it is skipped.
            if (rowIndex < 0 || rowIndex >= periods.Count) return;

            DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod p = periods[rowIndex];

            _isUpdatingCells = true;
            try
            {
                if (e.ColumnIndex == 0)
                {
                    // Calendar date edited; update JDate
                    var cell = dgvData.Rows[rowIndex].Cells[0];
                    // DateTime.MinValue is treated as no date, so an unset value never becomes a
                    // large negative Julian date.
                    if (DateTime.TryParse(cell.Value?.ToString(), out DateTime dt) && dt > DateTime.MinValue)
                    {
                        // The Julian date is fractional days since the model's base date. For
                        // example, base 2020-01-01 00:00 and 2020-01-03 06:00 give 2.25.
                        double newJDate = (dt - baseDate).TotalDays;
                        p.JDate = newJDate;
                        p.Time = dt;
                        dgvData.Rows[rowIndex].Cells[1].Value = newJDate;
                        dgvData.Rows[rowIndex].ErrorText = string.Empty;
                    }
                    else
                    {
                        // Invalid date; reset and preserve existing values
                        cell.Value = p.Time > DateTime.MinValue ? p.Time : DBNull.Value;
                        // Clears the validation message set in CellValidating, since the previous
                        // date has been put back.
                        dgvData.Rows[rowIndex].ErrorText = string.Empty;
                    }
                }
                else if (e.ColumnIndex == 1)
                {
                    // Julian date edited; update calendar date
                    if (double.TryParse(dgvData.Rows[rowIndex].Cells[1].Value?.ToString(), out double jd))
                    {
                        // AddDays keeps the fraction, so 2.25 maps back to 06:00 on the third day
                        // after the base date.
                        DateTime dt = baseDate.AddDays(jd);
                        p.JDate = jd;
                        p.Time = dt;
                        dgvData.Rows[rowIndex].Cells[0].Value = dt;
                    }
                }
            }
            finally
            {
                // Cleared in finally so an exception during the sync cannot leave every later edit
                // ignored.
                _isUpdatingCells = false;
            }
        }

        #endregion

        #region Component Designer generated code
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
            dgvData = new DataGridView();
            ColDate = new DataGridViewTextBoxColumn();
            ColjDate = new DataGridViewTextBoxColumn();
            ColDur = new DataGridViewTextBoxColumn();
            ColFreq = new DataGridViewTextBoxColumn();
            btnOK = new Button();
            btnCancel = new Button();
            toolStrip1 = new ToolStrip();
            btnCopy = new ToolStripButton();
            btnPaste = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnInsert = new ToolStripButton();
            btnDelete = new ToolStripButton();
            btnDeleteAll = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnImport = new ToolStripButton();
            btnExport = new ToolStripButton();
            lblnCalib = new Label();
            txtCount = new TextBox();
            panel1 = new Panel();
            panel2 = new Panel();
            ((System.ComponentModel.ISupportInitialize)dgvData).BeginInit();
            toolStrip1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // dgvData
            // 
            dgvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvData.Columns.AddRange(new DataGridViewColumn[] { ColDate, ColjDate, ColDur, ColFreq });
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            dgvData.Location = new Point(4, 36);
            dgvData.Margin = new Padding(4, 3, 4, 3);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersWidth = 62;
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvData.Size = new Size(654, 240);
            dgvData.TabIndex = 5;
            dgvData.CellContentClick += dgvData_CellContentClick;
            dgvData.CellEndEdit += dgvData_CellEndEdit;
            dgvData.CellValidating += dgvData_CellValidating;
            dgvData.DataError += dgvData_DataError;
            dgvData.KeyDown += dgvData_KeyDown;
            dgvData.RowsAdded += dgvData_RowCountChanged;
            dgvData.RowsRemoved += dgvData_RowCountChanged;
            // 
            // ColDate
            // 
            ColDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ColDate.DataPropertyName = "Time";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Format = "yyyy-MM-dd HH:mm:ss";
            ColDate.DefaultCellStyle = dataGridViewCellStyle3;
            ColDate.Frozen = true;
            ColDate.HeaderText = "Calendar Date";
            ColDate.MinimumWidth = 200;
            ColDate.Name = "ColDate";
            ColDate.ToolTipText = "Starting date/time of the current interval.  Enter either date fields, the other date will be updated.";
            ColDate.Width = 200;
            // 
            // ColjDate
            // 
            ColjDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ColjDate.DataPropertyName = "JDate";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Format = "F5";
            ColjDate.DefaultCellStyle = dataGridViewCellStyle4;
            ColjDate.Frozen = true;
            ColjDate.HeaderText = "Julian Date";
            ColjDate.MinimumWidth = 120;
            ColjDate.Name = "ColjDate";
            ColjDate.ToolTipText = "Starting date.  Enter either date fields, the other will be updated.";
            ColjDate.Width = 120;
            // 
            // ColDur
            // 
            ColDur.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ColDur.DataPropertyName = "Duration";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Format = "F3";
            ColDur.DefaultCellStyle = dataGridViewCellStyle5;
            ColDur.Frozen = true;
            ColDur.HeaderText = "Duration (h)";
            ColDur.MinimumWidth = 100;
            ColDur.Name = "ColDur";
            ColDur.ToolTipText = "Time duration of the high frequency output in hours";
            // 
            // ColFreq
            // 
            ColFreq.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ColFreq.DataPropertyName = "Interval";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColFreq.DefaultCellStyle = dataGridViewCellStyle6;
            ColFreq.Frozen = true;
            ColFreq.HeaderText = "Frequency (m)";
            ColFreq.MinimumWidth = 95;
            ColFreq.Name = "ColFreq";
            ColFreq.ToolTipText = "Snapshot frequency in minutes";
            ColFreq.Width = 95;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(465, 3);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 27);
            btnOK.TabIndex = 3;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(561, 3);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(88, 27);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new Size(20, 20);
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnCopy, btnPaste, toolStripSeparator3, btnInsert, btnDelete, btnDeleteAll, toolStripSeparator1, btnImport, btnExport });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new Padding(0, 0, 2, 0);
            toolStrip1.Size = new Size(662, 27);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnCopy.ImageTransparentColor = Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new Size(24, 24);
            btnCopy.Text = "Copy selected data to memory";
            btnCopy.Click += btnCopy_Click;
            // 
            // btnPaste
            // 
            btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPaste.ImageTransparentColor = Color.Magenta;
            btnPaste.Name = "btnPaste";
            btnPaste.Size = new Size(24, 24);
            btnPaste.Text = "Paste data from memory to selected  column";
            btnPaste.Click += btnPaste_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 27);
            // 
            // btnInsert
            // 
            btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnInsert.ImageTransparentColor = Color.Magenta;
            btnInsert.Name = "btnInsert";
            btnInsert.Size = new Size(24, 24);
            btnInsert.Text = "Insert new rows";
            btnInsert.Click += btnInsert_Click;
            // 
            // btnDelete
            // 
            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDelete.ImageTransparentColor = Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(24, 24);
            btnDelete.Text = "Delete selected rows";
            btnDelete.Click += btnDelete_Click;
            // 
            // btnDeleteAll
            // 
            btnDeleteAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDeleteAll.ImageTransparentColor = Color.Magenta;
            btnDeleteAll.Name = "btnDeleteAll";
            btnDeleteAll.Size = new Size(24, 24);
            btnDeleteAll.Text = "Delete all rows";
            btnDeleteAll.AutoToolTip = false;
            btnDeleteAll.ToolTipText = "Delete all rows.  Removes every high frequency output period from the table.";
            btnDeleteAll.Click += btnDeleteAll_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 27);
            // 
            // btnImport
            // 
            btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImport.ImageTransparentColor = Color.Magenta;
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(24, 24);
            btnImport.Text = "Import data from file";
            btnImport.Click += btnImport_Click;
            // 
            // btnExport
            // 
            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.ImageTransparentColor = Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(24, 24);
            btnExport.Text = "Export data to file";
            btnExport.Click += btnExport_Click;
            // 
            // lblnCalib
            // 
            lblnCalib.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblnCalib.Location = new Point(437, 7);
            lblnCalib.Margin = new Padding(4, 0, 4, 0);
            lblnCalib.Name = "lblnCalib";
            lblnCalib.Size = new Size(145, 23);
            lblnCalib.TabIndex = 1;
            lblnCalib.Text = "Number of Periods:";
            lblnCalib.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCount
            // 
            txtCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtCount.Location = new Point(590, 7);
            txtCount.Margin = new Padding(4, 3, 4, 3);
            txtCount.Name = "txtCount";
            txtCount.Size = new Size(59, 23);
            txtCount.TabIndex = 2;
            txtCount.ReadOnly = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnOK);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 306);
            panel1.Name = "panel1";
            panel1.Size = new Size(662, 37);
            panel1.TabIndex = 6;
            // 
            // panel2
            // 
            panel2.Controls.Add(dgvData);
            panel2.Controls.Add(lblnCalib);
            panel2.Controls.Add(txtCount);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 27);
            panel2.Name = "panel2";
            panel2.Size = new Size(662, 279);
            panel2.TabIndex = 7;
            // 
            // frmHiFreqSnapshots
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(662, 343);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(toolStrip1);
            Margin = new Padding(5, 6, 5, 6);
            Name = "frmHiFreqSnapshots";
            Text = "Set High Frequency Output Periods";
            ((System.ComponentModel.ISupportInitialize)dgvData).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
