/*
 * Edits a model's flux-line (FX) comparison stations and calibration settings in a grid dialog,
 * and saves and loads the chart layouts used by the comparison plot windows. The constructor
 * copies the model's stations into m_CalFlux and clones its calibration into m_calibration, and
 * the grid is bound to m_CalFlux. dvgData2Stations and GetControls copy cell and control values
 * back into those copies before any action uses them. Error Statistics then builds the
 * used-station list through Get_TSGroup; Plots and OK hand the clone to the model, and OK also
 * replaces the model's station list. The day and date boxes convert into each other through the
 * model's DateBase, and the shared isprocessing flag stops their TextChanged handlers from feeding
 * each other. ReadIniFile and WriteIniFile move layouts through the shared TS_General.CalFX chart
 * list, with one section per group id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Properties;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EE.Properties;
using EVRALIX.EFDC;
using Microsoft.Web.WebView2.Core;
using Sentry;
using static EVRALIX.Common.CommonLib;
using static EVRALIX.Common.SystemHelpers.StringConstants;
using static EVRALIX.EFDC.Constants;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using DataGridViewCellCancelEventArgs = System.Windows.Forms.DataGridViewCellCancelEventArgs;
using DataGridViewCellMouseEventArgs = System.Windows.Forms.DataGridViewCellMouseEventArgs;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewColumnEventArgs = System.Windows.Forms.DataGridViewColumnEventArgs;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using DataGridViewRowPostPaintEventArgs = System.Windows.Forms.DataGridViewRowPostPaintEventArgs;
using Form = System.Windows.Forms.Form;
using DataGridViewCellEventArgs = System.Windows.Forms.DataGridViewCellEventArgs;
using DataGridViewDataErrorEventArgs = System.Windows.Forms.DataGridViewDataErrorEventArgs;
using DataGridViewCheckBoxCell = System.Windows.Forms.DataGridViewCheckBoxCell;
using Font = System.Drawing.Font;
using Color = System.Drawing.Color;
using Size = System.Drawing.Size;
using Cursors = System.Windows.Forms.Cursors;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using FontStyle = System.Drawing.FontStyle;
using HelpEventArgs = System.Windows.Forms.HelpEventArgs;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using ThreadPool = System.Threading.ThreadPool;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog that edits a working copy of the model's flux-line comparison list and calibration
    /// settings. Nothing reaches the model until OK, or Plots, writes it back.
    /// </summary>
    public class frmCalibFX : frmBase
    {
        /// <summary>
        /// Owner form for the child dialogs opened from the grid. When it is the main form,
        /// ReadIniFile can also create plot windows from it and hook their watermark painting.
        /// </summary>
        protected System.Windows.Forms.Form m_parent;
        /// <summary>
        /// The model the stations and calibration were copied from. ReadIniFile can replace it
        /// through UpdateModelPath when a layout file names another model.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;

        /// <summary>
        /// Exposes m_manager, which ReadIniFile passes by ref to UpdateModelPath and which that
        /// call may change along with m_model.
        /// </summary>
        public EVRALIX.EFDC.ModelManager Manager
        {
            get => m_manager;
            set => m_manager = value;
        }

        /// <summary>
        /// Working clone of the model's calibration. It reaches the model only when Plots or OK
        /// assigns it.
        /// </summary>
        protected EVRALIX.EFDC.Calibration m_calibration;
        /// <summary>
        /// Group ids for the current report or layout. Get_TSGroup and ReadIniFile each rebuild it
        /// from scratch, so it holds no state between calls.
        /// </summary>
        protected System.Collections.Generic.List<int> m_tsgroups;
        protected System.Windows.Forms.BindingSource m_bs = new System.Windows.Forms.BindingSource();
        /// <summary>
        /// The station list bound to the grid. Import and shrinking the count replace this object
        /// with a new list, so code must read the field each time rather than keep an older
        /// reference, and must rebind the grid after each replacement.
        /// </summary>
        protected System.ComponentModel.BindingList<EVRALIX.EFDC.Station> m_CalFlux = new System.ComponentModel.BindingList<EVRALIX.EFDC.Station>();
        /// <summary>
        /// Status-bar text and progress sink, linked to this form in the constructor. ReadIniFile
        /// uses it when no other diagnostic is passed in.
        /// </summary>
        private EVRALIX.Common.IODiagnostic m_diag;
        private string title = "";
        protected int idx = 1;
        /// <summary>
        /// Comparison kind for the whole dialog. It is given to inserted stations and to the
        /// plotting call.
        /// </summary>
        private EVRALIX.EFDC.ComparisonType CalType = EVRALIX.EFDC.ComparisonType.FX;
        /// <summary>
        /// Analysis window in days from the model's DateBase, with TEnd as its partner. The
        /// constructor, GetTimeStart_Stop and ReadIniFile all overwrite both fields.
        /// </summary>
        protected double TBegin;
        protected double TEnd;
        /// <summary>
        /// "Use All" box drawn inside the Use column header. SetChkColumn places and hooks it on
        /// Load, and clicking it sets every row's Use cell to its state.
        /// </summary>
        protected System.Windows.Forms.CheckBox headerCheckBox = new System.Windows.Forms.CheckBox();
        /// <summary>
        /// Stations with Use ticked for the current report. Get_TSGroup rebuilds this list, and the
        /// statistics and report window read it.
        /// </summary>
        protected System.Collections.Generic.List<EVRALIX.EFDC.Station> m_stations = new System.Collections.Generic.List<EVRALIX.EFDC.Station>();

        private float tolerance;
        /// <summary>
        /// Column index of ColUse, looked up by name in SetChkColumn. The header box handlers use
        /// it to find the Use cells.
        /// </summary>
        private int cUseIdx;
        protected EVRALIX.EFDC.ModelManager m_manager;
        /// <summary>
        /// Re-entrancy guard shared by the day-box TextChanged handlers and UpdateDate. Each sets
        /// it on entry and clears it on exit, so a text change made inside one of them does not
        /// start a conversion back.
        /// </summary>
        protected bool isprocessing = false;
        /// <summary>
        /// Passed as an int chart type to the series editors opened from the Line Style menu.
        /// </summary>
        private EVRALIX.ChartType charttype;

        /// <summary>
        /// Container for designer components such as toolTip1. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Tolerance shown in minutes. The constructor and GetControls convert it to and from the
        /// days stored in TimeTol.
        /// </summary>
        private System.Windows.Forms.TextBox txtTimeTol;
        private System.Windows.Forms.Label lblnCalib;
        /// <summary>
        /// Typed row count. On Leave or Enter, txtCount_Leave grows or shrinks m_CalFlux to this
        /// number.
        /// </summary>
        private System.Windows.Forms.TextBox txtCount;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnPlots;
        /// <summary>
        /// Grid whose columns bind by DataPropertyName to Station properties. AutoGenerateColumns
        /// is off, so only the designer columns appear.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// When ticked, Get_TSGroup clears each station's loaded flags so the report reads model,
        /// data and flux again.
        /// </summary>
        private System.Windows.Forms.CheckBox chkReLoad;
        private EVRALIX.Controls.GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        /// <summary>
        /// The date boxes and the day boxes below them are kept in step by TextChanged handlers
        /// that convert through DateBase.
        /// </summary>
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxEndDate;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Time offset, stored as typed into TimeOffset with no unit conversion; its label gives
        /// days.
        /// </summary>
        private System.Windows.Forms.TextBox txtTimeOff;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private System.Windows.Forms.CheckBox chkAutoReport;
        /// <summary>
        /// Passed to GetParams for each station and stored as UseExistingModelExtraction.
        /// </summary>
        private System.Windows.Forms.CheckBox chkLoadExistingTS;
        private System.Windows.Forms.CheckBox chkUseLayout;
        private System.Windows.Forms.Label lbllayout;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkEntireSeries;
        private System.Windows.Forms.CheckBox chkEntireModel;
        private System.Windows.Forms.CheckBox chkMultiColumn;
        /// <summary>
        /// The handlers look columns up by these Name strings ("ColID", "ColFXLine", "ColFile",
        /// "ColPar", "ColUse" and the rest), so renaming a column breaks those lookups at run time.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFXLine;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPar;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColMult;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColGrp;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;
        /// <summary>
        /// Layout path. Its TextChanged handler turns the box pink while the file does not exist,
        /// and GetControls stores the text in LayoutFile[4].
        /// </summary>
        private System.Windows.Forms.TextBox txtLayoutFile;
        private System.Windows.Forms.ToolStripDropDownButton btnLineStyle;
        private System.Windows.Forms.ToolStripMenuItem defineMMAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lineStyleToolStripMenuItem;
        private ToolStripMenuItem mnuApplyUserDefined;
        private Label label8;
        private Label label7;
        private TextBox txtDataLabel;
        private TextBox txtModelLabel;
        private Button btnBrowseData;
        private Button btnBrowseImport;

        /// <summary>
        /// Every later edit works on the copies made here. The model itself is changed only by
        /// Plots, OK or a model switch in ReadIniFile.
        /// </summary>
        public frmCalibFX(System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model)
        {
            // Must run first: every line below reads designer controls, and the TextChanged and
            // CheckedChanged handlers wired in it fire as this constructor sets values.
            InitializeComponent();
            // Uses the executable's own icon for the window.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_parent = parent;
            m_model = model;

            // Without this, binding a Station list would add one column per public property next
            // to the designer columns.
            dgvData.AutoGenerateColumns = false;
            // Labels the row-header column, into which RowPostPaint draws the row numbers.
            dgvData.TopLeftHeaderCell.Value = "No.";

            // Each station is copied, so grid edits stay off the model's own list until OK assigns
            // m_CalFlux back to m_model.CalFlux.
            foreach (EVRALIX.EFDC.Station item in m_model.CalFlux)
            {
                m_CalFlux.Add(new EVRALIX.EFDC.Station(item));
            }

            // Binding here raises DataBindingComplete, which marks missing files and bad
            // parameters and fills the Use cells before the form is shown.
            BindingdgvData(m_CalFlux);

            // The count box starts from the copied list. txtCount_Leave compares against
            // m_CalFlux.Count, so both must agree here.
            txtCount.Text = m_CalFlux.Count.ToString();

            // Cloned for the same reason: Cancel simply closes the form and leaves
            // m_model.Calibration untouched.
            m_calibration = EVRALIX.EFDC.Calibration.CloneCalib(m_model.Calibration);
            // The window starts from the cloned calibration's stored values, before the -1
            // fallback below.
            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;

            // A stored time of -1 means "not set", so the window falls back to the model's own
            // start and end.
            if (TBegin == -1) TBegin = m_model.Timing.TBEGIN;
            if (TEnd == -1) TEnd = m_model.Timing.TEND;

            // Setting Text fires tbxTimeStart_TextChanged, which fills the date box. The
            // isprocessing guard stops the date box's own handler from writing a value back into
            // the day box meanwhile.
            tbxTimeStart.Text = TBegin.ToString();
            tbxTimeStop.Text = TEnd.ToString();
            // The date is DateBase plus the day offset. For example, a base of 2000-01-01 with
            // TBegin 10.5 shows 2000-01-11 12:00. It is also set directly because TextChanged does
            // not fire when the day text equals the designer default "1".
            tbxStartDate.Text = m_model.Timing.DateBase.AddDays(TBegin).ToString(FormatDateTime);
            tbxEndDate.Text = m_model.Timing.DateBase.AddDays(TEnd).ToString(FormatDateTime);

            // TimeTol is kept in days but shown in minutes. For example, 0.0034722 days × 1440 = 5
            // minutes. GetControls divides by 1440 to go back.
            txtTimeTol.Text = (m_calibration.TimeTol * 1440).ToString();
            // Shown as stored; GetControls parses it back as a float.
            txtTimeOff.Text = m_calibration.TimeOffset.ToString();
            // Setting Checked fires each box's CheckedChanged handler only when the value changes
            // from the designer default.
            chkReLoad.Checked = m_calibration.ReloadResult;
            chkUseLayout.Checked = m_calibration.isUseLayout;
            chkAutoReport.Checked = m_calibration.isGenExported;
            // Enabled is set directly because chkAutoReport_CheckedChanged runs only when the box
            // actually changes from its designer default.
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            chkMultiColumn.Checked = m_calibration.isMultiColumn;
            chkLoadExistingTS.Checked = m_calibration.UseExistingModelExtraction;
            chkEntireSeries.Checked = m_calibration.isEntireDataSeries;
            chkEntireModel.Checked = m_calibration.isEntireModelSeries;

            // Binds the shared IODiagnostic instance to this form's status strip and progress bar.
            // m_diag keeps that instance for SetText and Done calls.
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); m_diag = IODiagnostic.Instance;

            // Lets a header click select a whole column for copy and paste. WinForms rejects this
            // mode while any column has Automatic sort mode, and every column here is NotSortable
            // or a check box column.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            // The layout path is stored per chart kind, and this dialog reads and writes only the
            // EEChart slot.
            txtLayoutFile.Text = m_calibration.LayoutFile[4];

            // Prepares the shared MMA and data series definitions that the Line Style menu edits.
            // The menu handlers call the same methods again before opening their editors.
            EE_Calibration.InitMMASeries(m_model);

            EE_Calibration.InitDataSeries(m_model);


            // The menu tick mirrors the global TS_General.isApplyStyle flag, which other forms
            // share.
            mnuApplyUserDefined.Checked = EVRALIX.TS_General.isApplyStyle;
            // Series labels come from the clone; GetControls and the Define Layer menu store them
            // back.
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;

            // Column sizing and the header check box wait for Load, because the grid columns have
            // no display rectangle before then.
            this.Load += frmCali_Load;
        }

        /// <summary>
        /// Stores the layout file and which parts of it to load. The third flag goes into the
        /// LoadYAxes slot as passed.
        /// </summary>
        public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            // Setting the text fires txtLayoutFile_TextChanged, so a missing file shows pink at
            // once.
            txtLayoutFile.Text = filename;
            m_calibration.LayoutOpts[(int)LayoutSettings.LayoutOptsEnum.LoadData] = LoadData;
            m_calibration.LayoutOpts[(int)LayoutSettings.LayoutOptsEnum.LoadTitle] = LoadTitle;
            m_calibration.LayoutOpts[(int)LayoutSettings.LayoutOptsEnum.LoadYAxes] = ignoreYaxes;
        }

        /// <summary>
        /// Builds a new BindingSource on every call. Clearing DataSource first makes the grid drop
        /// its old rows, so DataBindingComplete restyles the new list from row 0.
        /// </summary>
        private void BindingdgvData(System.ComponentModel.BindingList<EVRALIX.EFDC.Station> m_stations)
        {
            // The parameter hides the m_stations field of the same name, so inside this method it
            // means the list passed in. A fresh BindingSource wraps that list on every call.
            System.Windows.Forms.BindingSource source = new System.Windows.Forms.BindingSource();
            source.DataSource = m_stations;

            dgvData.DataSource = null;
            dgvData.DataSource = source;
            // Redraws any open edit from the newly bound data.
            dgvData.RefreshEdit();
        }

        /// <summary>
        /// A right-click opens the parameter editor for the station under the mouse.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Other buttons fall through with no action, so left clicks keep normal cell
            // selection.
            if (e.Button == MouseButtons.Right)
            {
                try
                {
                    // Commits any half-typed cell and copies the grid into the stations first, so
                    // the editor starts from what is on screen.
                    dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);

                    dvgData2Stations(ref m_CalFlux);

                    // The index check comes after the sync, because header clicks give -1 and the
                    // row count can differ from the list.
                    if (e.RowIndex < 0 || e.RowIndex >= m_CalFlux.Count) return;

                    // A null entry is replaced by a new Station that is not put in the list, so
                    // changes made to it in the editor stay out of m_CalFlux.
                    EVRALIX.EFDC.Station cs = m_CalFlux[e.RowIndex] ?? new EVRALIX.EFDC.Station();

                    // The editor gets the list's station object itself, not a copy, together with
                    // the model and the FX comparison kind.
                    EVRALIX.EE.frmCalibParams dlg = new frmCalibParams(m_model, cs, EVRALIX.EFDC.ComparisonType.FX);
                    // Centred on the owner form and shown modally over it.
                    EVRALIX.Common.Utilities.SetControlCenter(m_parent, dlg);
                    if (dlg.ShowDialog(m_parent) == DialogResult.OK)
                    {
                        // Refreshes the station's displayed parameter code from the edited values
                        // before the row is validated again.
                        cs.GetViewParametersCode(m_model);

                        // Revalidates from the row's cells, then repaints so new colours show at
                        // once.
                        ValidatedgvData(e.RowIndex);
                        dgvData.Refresh();
                    }
                }
                catch (Exception err)
                {
                    // Any failure in the sync or the editor is sent to Sentry and shown to the
                    // user. The grid is left as it was.
                    SentrySdk.CaptureException(err);
                    DialogService.Show("Error opening station editor: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Row numbering is drawn by CustomDraw.DataGridViewRowID each time a row is painted.
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            // Copies the selected cells of the grid.
            DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, System.EventArgs e)
        {
            // Paste gets a List copy of m_CalFlux rather than the bound BindingList, along with
            // the grid and the FX comparison kind.
            EE_Calibration.PasteFromClipboard(dgvData, EVRALIX.EFDC.ComparisonType.FX, m_CalFlux.ToList());
        }

        /// <summary>
        /// Inserts a copy of a station at the lowest selected row, so the new row inherits that
        /// row's settings.
        /// </summary>
        private void btnInsert_Click(object sender, System.EventArgs e)
        {
            System.Collections.Generic.List<int> rows = new System.Collections.Generic.List<int>();

            // Synced first, so a copied station carries the edits that are on screen.
            dvgData2Stations(ref m_CalFlux);

            // iRow ends as the lowest selected row. For example, with cells selected in rows 5
            // then 3, iRow becomes 5 and then min(5, 3) = 3. With nothing selected it stays 0.
            int iRow = 0;
            foreach (DataGridViewCell dgvCell in dgvData.SelectedCells)
            {
                if (!rows.Contains(dgvCell.RowIndex))
                {
                    rows.Add(dgvCell.RowIndex);
                }

                if (iRow <= 0)
                {
                    iRow = dgvCell.RowIndex;
                }
                else
                {
                    iRow = iRow > dgvCell.RowIndex ? dgvCell.RowIndex : iRow;
                }
            }

            // Used as is only on the else path; the copy constructor below replaces it when a
            // station is copied.
            EVRALIX.EFDC.Station cs = new EVRALIX.EFDC.Station();
            cs.Type = CalType;
            // When iRow is inside the list, the new row copies that station. Otherwise it is a
            // blank FXCalib station with group iRow + 1.
            if (iRow >= 0 && iRow < m_CalFlux.Count)
            {
                cs = new EVRALIX.EFDC.Station(m_CalFlux[iRow]);
            }
            else
            {
                cs.GrpID = iRow + 1;
            }

            // Inserting at iRow pushes the old station at that index down one. The BindingList
            // change notice adds the grid row.
            m_CalFlux.Insert(iRow++, cs);

            try
            {
                // CurrentRow is null on an empty grid. The NullReferenceException is then passed
                // to the generic handler and the insert still counts.
                int idx = dgvData.CurrentRow.Index;
                dgvData.CurrentCell = dgvData.Rows[idx].Cells[0];
            }
            catch (System.NullReferenceException err)
            {
                ErrorHelpers.Instance.GenericErrorHandler(err);
            }

            // The count box follows the list so a later Leave does not resize it back.
            txtCount.Text = m_CalFlux.Count.ToString();
        }

        /// <summary>
        /// Deletes every row that holds a selected cell. The count box is reset from the grid
        /// rather than from m_CalFlux.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (dgvData.SelectedCells.Count == 0) return;

            // Rows are removed through the grid, and the count box is then reset from the rows
            // left.
            EVRALIX.Common.SystemHelpers.DataGrid.DeleteEntireRows(dgvData);
            txtCount.Text = dgvData.RowCount.ToString();
        }

        /// <summary>
        /// Import replaces the whole list with the stations read from the file's General section
        /// under the nFXCalib count. The grid is rebound because the list is a new object.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.Title = "Import Calibration Data";
                // Filter pairs are label|pattern. The first entry matches only a file named
                // EFDC.EE, and FilterIndex is 1-based, so 2 preselects *.EE.
                dlg.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE" + "|All Files (*.*)|*.*";
                dlg.FilterIndex = 2;
                // Starts in the working folder for the model's analysis path; a null model passes
                // null.
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);

                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The IniFile is disposed once the list has been read, before the grid is
                    // rebound.
                    using (IniFile fi = new IniFile(dlg.FileName))
                    {
                        // A new BindingList object replaces the field, which is why the grid must
                        // be rebound below.
                        m_CalFlux = new System.ComponentModel.BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nFXCalib", EVRALIX.EFDC.ComparisonType.FX));
                    }

                    // Remembered so the next open or save dialog starts in the same folder.
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                    BindingdgvData(m_CalFlux);
                    // The count comes from the rebound grid rows.
                    txtCount.Text = dgvData.RowCount.ToString();
                }
            }
            catch (System.Exception err)
            {
                // A read error leaves the earlier list and binding in place, because the field is
                // assigned only after Read_EE_Calib returns.
                EVRALIX.Common.SystemHelpers.DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a General section with nFXCalib followed by the stations. These are the same
        /// section and key that Import reads back.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

                dlg.Title = "Export Calibration Data";
                dlg.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE" + "|All Files (*.*)|*.*";
                dlg.FilterIndex = 2;
                // Suggested name for a new export file.
                dlg.FileName = "CalFX_Format.EE";
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // The StreamWriter path constructor overwrites an existing file. Disposing
                        // it at the end of the using block flushes the text.
                        using (System.IO.StreamWriter fo = new System.IO.StreamWriter(dlg.FileName))
                        {
                            // Writes "[General]" then "nFXCalib=<count>". For three stations the
                            // second line is nFXCalib=3.
                            fo.WriteLine("[{0}]", "General");
                            fo.WriteLine("{0}={1}", "nFXCalib", m_CalFlux.Count);
                            // The model's layer count KC and the "FXCalib" key prefix are passed
                            // along with the station list.
                            EE_Calibration.Write_EE_File(fo, m_CalFlux.ToList(), m_model.Grid.KC, "FXCalib", EVRALIX.EFDC.ComparisonType.FX);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A write failure is reported for that file name; the outer catch then
                        // handles only dialog errors.
                        ShowReadWriteFileError(dlg.FileName, ex, true);
                    }

                    // Runs even after a write error, because the inner catch does not rethrow.
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (System.Exception err)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Parses the window and checks both ends against the model run. A box that fails to parse
        /// leaves 0.
        /// </summary>
        private bool GetTimeStart_Stop()
        {
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);
            // The model end is start + NTC × TREF / 86400 days. For example, with TBEGIN 0, NTC
            // 240 and TREF 3600: 0 + 240 × 3600 / 86400 = 10 days.
            double modelTEnd = m_model.Timing.TBEGIN + m_model.Timing.NTC * m_model.Timing.TREF / 86400;

            // Both bounds are inclusive. For example, with a model span of 0 to 10 days, 10 passes
            // and 12 fails. Each end is tested on its own, so no order between start and stop is
            // checked.
            if (TBegin < m_model.Timing.TBEGIN || TBegin > modelTEnd)
            {
                DialogService.Show("Invalid Time Start!");
                return false;
            }

            if (TEnd < m_model.Timing.TBEGIN || TEnd > modelTEnd)
            {
                DialogService.Show("Invalid Time Stop!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the used stations, computes the error statistics over TBegin..TEnd, then shows
        /// the report options window without blocking.
        /// </summary>
        private void btnReport_Click(object sender, System.EventArgs e)
        {
            // Cleared so that Get_TSGroup takes the branch that gathers every row with Use
            // checked.
            m_model.isCalViewMenu = false;
            // Reads Use ticks and the window from the controls before Get_TSGroup filters on
            // IsUsed.
            GetControls();
            // The wait cursor covers the statistics run; both exits below reset it.
            this.Cursor = Cursors.WaitCursor;
            m_diag.SetText("Loading Calibration Data");
            // A menu item's Tag packs the model index in its last four digits. For example, Tag
            // 20003 % 10000 = 3. Buttons use 0.
            int modelIdx = sender is ToolStripMenuItem ? (int)((System.Windows.Forms.ToolStripMenuItem)sender).Tag % 10000 : 0;

            // Also rebuilds m_stations, which the statistics and the report window read.
            m_tsgroups = Get_TSGroup(modelIdx);

            // Nothing with Use checked gives an empty group list. The cursor must be reset here
            // because the early return skips the later reset.
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                this.Cursor = Cursors.Default;
                return;
            }

            // Statistics cover the used stations over the window that GetControls just stored in
            // TBegin and TEnd.
            m_calibration.CalibrationStatistics_FX(ViewLayerFactory.Source, m_model, m_stations, EVRALIX.EFDC.ComparisonType.FX, false, 0, TBegin, TEnd);
            m_diag.SetText("");
            // Clears the status text and marks the progress bar done before the report window
            // opens.
            m_diag.Done();
            // The report window gets the same used-station list that the statistics were computed
            // on.
            EVRALIX.EE.frmReportsOpts frmvRpt = new EVRALIX.EE.frmReportsOpts(m_model, m_stations, EVRALIX.EFDC.ComparisonType.FX);
            this.Cursor = Cursors.Default;
            EVRALIX.Common.Utilities.SetControlCenter(this, frmvRpt);
            // Shown with this form as owner, so it stays above the dialog and closes with it.
            frmvRpt.Show(this);
        }

        /// <summary>
        /// The edited calibration is pushed to the model before plotting, so the plot window reads
        /// the current settings even if the dialog is then cancelled.
        /// </summary>
        private void btnPlots_Click(object sender, System.EventArgs e)
        {
            // Same reason as in the report: the plot selection then follows the Use ticks.
            m_model.isCalViewMenu = false;
            GetControls();
            m_model.Calibration = m_calibration;
            // Passes this form's diagnostic, so progress shows in this dialog's status bar.
            Plots_Click(sender, e, m_diag);
        }

        public void Plots_Click(object sender, System.EventArgs e, IODiagnostic diag)
        {
            // The same Tag rule as the report: the last four digits select the model, and 0 is
            // used when the caller is not a menu item.
            int modelIdx = sender is ToolStripMenuItem ? (int)((System.Windows.Forms.ToolStripMenuItem)sender).Tag % 10000 : 0;
            // e == null is passed as a flag, so callers that invoke this without event arguments
            // get the other plotting mode.
            EE_Calibration.ShowPlotCalibTS(this, m_model, modelIdx, e == null, m_calibration, m_CalFlux.ToList(), CalType, diag);
        }

        /// <summary>
        /// Copies every control value into m_calibration and the stations. Report, Plots and OK all
        /// call it first.
        /// </summary>
        private void GetControls()
        {
            float time_tolerance = 0.0F;
            // The offset is parsed into the same local as the tolerance. Text that fails to parse
            // stores 0.
            float.TryParse(txtTimeOff.Text, out time_tolerance);
            m_calibration.TimeOffset = time_tolerance;
            float.TryParse(txtTimeTol.Text, out time_tolerance);
            // Reverses the display conversion. For example, an entry of 60 minutes stores 60 /
            // 1440 ≈ 0.0417 days.
            m_calibration.TimeTol = time_tolerance / 1440f;
            // Same EEChart slot that the constructor read into the box.
            m_calibration.LayoutFile[4] = txtLayoutFile.Text;

            // The window values are copied to the calibration right after this call, whatever the
            // range check returns.
            GetTimeStart_Stop();

            // Copied even when GetTimeStart_Stop has shown an invalid-time message.
            m_calibration.TBegin = TBegin;
            m_calibration.TEnd = TEnd;

            // Stored here; Get_TSGroup reads the check box itself rather than this value.
            m_calibration.ReloadResult = chkReLoad.Checked;

            // Also copies the check box options into m_calibration, so they are stored with the
            // rest.
            dvgData2Stations(ref m_CalFlux);
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            // Takes the options held globally by LayoutSettings, which replaces the array that
            // GetLayout wrote into.
            m_calibration.LayoutOpts = LayoutSettings.LayoutOpts;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Pulls every control value into the copies before they are handed to the model.
            GetControls();
            // The clone object itself is assigned, so the model and this dialog share it from here
            // on.
            m_model.Calibration = m_calibration;
            // ToList makes a new list holding the same Station objects the grid edited.
            m_model.CalFlux = m_CalFlux.ToList();

            // btnOK has DialogResult OK, so a modal caller sees OK after the close.
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes without copying anything back; settings pushed earlier by Plots stay in the
            // model.
            this.Close();
        }

        /// <summary>
        /// Marks one row: file and flux-line cells turn pink when they name a path that does not
        /// exist. Empty text or "NONE" counts as valid.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            // Ensure the row index is valid
            if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
            {
                // The Cells["..."] lookups below throw if a named column is missing.
                DataGridViewRow row = dgvData.Rows[rowIdx];
                // Both path checks leave a cell with a null Value in its current colour.
                DataGridViewCell cCell = row.Cells["ColFile"];
                if (cCell.Value != null)
                {
                    // Upper-casing does not change the result of File.Exists on Windows, whose
                    // paths ignore case.
                    string cFilename = cCell.Value.ToString().ToUpper();
                    // NONE is compared upper-cased, so "none" or "None" also counts as valid.
                    // File.Exists gets the text as typed.
                    if (!string.IsNullOrEmpty(cFilename) && cFilename != "NONE" && !System.IO.File.Exists(cCell.Value.ToString()))
                    {
                        cCell.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        cCell.Style.BackColor = Color.White;
                    }
                }

                // The flux-line text gets the same path check as the data file column.
                cCell = row.Cells["ColFXLine"];
                if (cCell.Value != null)
                {
                    string cFilename = cCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(cFilename) && cFilename != "NONE" && !System.IO.File.Exists(cCell.Value.ToString()))
                    {
                        cCell.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        cCell.Style.BackColor = Color.White;
                    }
                }

                // The parameter check runs only when the row has enough cells to reach the
                // View_Par column.
                if (row.Cells.Count > 3)
                {
                    // GetParams fills group, filter and layer through these refs from the
                    // parameter code; only the group result is used here.
                    int iGrp = 0, iFil = 0, iLay = 0;

                    string cParam = row.Cells["ColPar"].Value != null
                        ? row.Cells["ColPar"].Value.ToString()
                        : "";
                    EE_Calibration.GetParams(m_model, cParam, ref iGrp, ref iFil, ref iLay);

                    // GetParams reports an unknown parameter code as group -999. Such a row is
                    // marked and unticked, so it cannot be plotted.
                    if (iGrp == -999)
                    {
                        row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                        if (!false.Equals(row.Cells["ColUse"].Value)) row.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                    }
                    else
                    {
                        row.Cells["ColPar"].Style.BackColor = Color.White;
                    }
                }
            }
        }

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report row -1 and have nothing to validate.
            if (e.RowIndex >= 0)
            {
                ValidatedgvData(e.RowIndex);
            }
        }

        private void txtCount_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the typed count the same way as leaving the box.
                txtCount_Leave(sender, e);
            }
        }

        /// <summary>
        /// Echoes the current cell in the status bar and handles Ctrl+U (reset), Ctrl+F (find) and
        /// Ctrl+H (replace).
        /// </summary>
        private void dgvData_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Reads the current cell on every key release; strfind seeds the find and replace
            // dialogs below.
            var xIdx = this.dgvData.CurrentCell.ColumnIndex;
            var yIdx = this.dgvData.CurrentCell.RowIndex;
            string strfind = "";
            if (xIdx > 0 && xIdx > 0)
            {
                if (this.dgvData.CurrentCell.Value != null)
                {
                    strfind = this.dgvData.CurrentCell.Value.ToString();
                    // The current cell's text is echoed in the status bar when the column index is
                    // above 0 and the cell has a value.
                    m_diag.SetText(strfind);
                }
            }

            if (e.Control && e.KeyCode == Keys.U)
            {
                if (DialogService.Show("Are you sure you want to undo/reset to the last update?",
                        EE_Config.ApplicationName(), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    // Resets go by column names, so only columns whose Name matches are reset. The
                    // values are read from m_model.CalFlux, the list of the last OK, at the same row
                    // index; rows past its end (stations added since) are left as they are.
                    for (int i = 0; i < dgvData.Rows.Count && i < m_model.CalFlux.Count; i++)
                    {
                        // A cell is reset only when it already holds a value; cells with a null
                        // Value are skipped.
                        if (dgvData.Rows[i].Cells["ColID"].Value != null)
                            dgvData.Rows[i].Cells["ColID"].Value = m_model.CalFlux[i].Name;

                        if (dgvData.Rows[i].Cells["ColFXLine"].Value != null)
                            dgvData.Rows[i].Cells["ColFXLine"].Value = m_model.CalFlux[i].FXLine;

                        if (dgvData.Rows[i].Cells["ColMult"].Value != null)
                            dgvData.Rows[i].Cells["ColMult"].Value = m_model.CalFlux[i].Z;

                        if (dgvData.Rows[i].Cells["ColFilter"].Value != null)
                            dgvData.Rows[i].Cells["ColFilter"].Value = m_model.CalFlux[i].Ravg;

                        if (dgvData.Rows[i].Cells["ColFile"].Value != null)
                            dgvData.Rows[i].Cells["ColFile"].Value = m_model.CalFlux[i].FileData;

                        if (dgvData.Rows[i].Cells["ColPar"].Value != null)
                            dgvData.Rows[i].Cells["ColPar"].Value = m_model.CalFlux[i].ViewParID;

                        if (dgvData.Rows[i].Cells["ColUse"].Value != null)
                            dgvData.Rows[i].Cells["ColUse"].Value = m_model.CalFlux[i].IsUsed.ToString();
                    }
                }
            }

            if (e.Control && e.KeyCode == Keys.F)
            {
                EVRALIX.EE.frmDataSearch frmDS = new EVRALIX.EE.frmDataSearch();
                bool ifind = false;
                frmDS.strFind = strfind;
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frmDS);
                if (frmDS.ShowDialog(m_parent) == DialogResult.OK)
                {
                    // Find compares numbers. Search text or cells that fail to parse count as 0.
                    // Only the first match in each row is marked.
                    double Find = 0;
                    // A search for 0, or for text that is not a number, marks in each row the
                    // first non-null cell that reads as 0 or is not a number.
                    double.TryParse(frmDS.strFind, out Find);
                    for (int i = 0; (i < dgvData.Rows.Count); i++)
                    {
                        for (int j = 0; (j < dgvData.ColumnCount); j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double columnvalue = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value.ToString(), out columnvalue);
                                // Exact double comparison. For example, a search for "2" matches
                                // "2" and "2.0" but not "2.01".
                                if (columnvalue == Find)
                                {
                                    ifind = true;
                                    // The marking stays in the cell style until something else
                                    // recolours that cell.
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    break;
                                }
                            }
                        }
                    }

                    if (!ifind)
                    {
                        // Shown only when no cell in any row matched.
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }

            if (e.Control && e.KeyCode == Keys.H)
            {
                EVRALIX.EE.frmDataSearch frmDS = new EVRALIX.EE.frmDataSearch();
                frmDS.strFind = strfind;
                string cell_value = "";
                EVRALIX.Common.Utilities.SetControlCenter(this, frmDS);
                if (frmDS.ShowDialog(this) == DialogResult.OK)
                {
                    // Replace works on lower-cased text, so a replaced cell comes back fully
                    // lower-case. Without replaceAll, only the first hit in each row is changed.
                    strfind = frmDS.strFind.ToLower();
                    // An empty search skips the replace loop entirely.
                    if (!string.IsNullOrEmpty(strfind))
                    {
                        for (int i = 0; (i < dgvData.Rows.Count); i++)
                        {
                            for (int j = 0; (j < dgvData.ColumnCount); j++)
                            {
                                if (dgvData.Rows[i].Cells[j].Value != null)
                                {
                                    cell_value = dgvData.Rows[i].Cells[j].Value.ToString().ToLower();
                                    if (cell_value.Contains(strfind))
                                    {
                                        // Replace runs on the lower-cased cell text. For example,
                                        // cell "Flux_A" with find "FLUX" and replace "Line"
                                        // becomes "Line_a". A result that is not a number in a
                                        // numeric column raises DataError.
                                        dgvData.Rows[i].Cells[j].Value = cell_value.Replace(strfind, frmDS.strReplace);
                                        if (!frmDS.replaceAll)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restyles every bound row after a rebind.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Unhooked while ColUse is written, so each write does not run ValidatedgvData again.
            // It is re-hooked at the end.
            dgvData.CellValueChanged -= dgvData_CellValueChanged;

            // Stops at the shorter of the grid and the list, so a grid that is briefly longer than
            // m_CalFlux cannot index past the list.
            for (int i = 0; (i < dgvData.Rows.Count && (i < m_CalFlux.Count)); i++)
            {
                // Only rows that have a matching station are restyled, up to the shorter of the
                // two counts.
                DataGridViewRow row = dgvData.Rows[i];

                DataGridViewCell cCell = row.Cells["ColFile"];
                if (cCell.Value != null)
                {
                    string cFilename = cCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(cFilename) && cFilename != "NONE" && !System.IO.File.Exists(cCell.Value.ToString()))
                    {
                        cCell.Style.BackColor = System.Drawing.Color.LightPink;
                    }
                    else
                    {
                        cCell.Style.BackColor = Color.White;
                    }
                }

                cCell = row.Cells["ColFXLine"];
                if (cCell.Value != null)
                {
                    string cFilename = cCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(cFilename) && cFilename != "NONE" && !System.IO.File.Exists(cCell.Value.ToString()))
                    {
                        cCell.Style.BackColor = System.Drawing.Color.LightPink;
                    }
                    else
                    {
                        cCell.Style.BackColor = Color.White;
                    }
                }

                // Marks the parameter cell when the station fails the model check, but leaves Use
                // as the station has it.
                if (!m_CalFlux[i].CheckParameters(m_model, false))
                {
                    row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                }

                // The Use cell is filled from the station on every rebind, while the change
                // handler is unhooked.
                row.Cells["ColUse"].Value = m_CalFlux[i].IsUsed;
            }

            // Re-hooked here, so any edits after binding validate their row again.
            dgvData.CellValueChanged += dgvData_CellValueChanged;
        }

        /// <summary>
        /// An empty or unparsable cell reads as false, so a row with no tick is never used.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            if (row.Cells["ColUse"].Value != null && !string.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool isuse = false;
                // A check box cell's bool prints as "True" or "False", which bool.TryParse accepts
                // in any case. Any other text reads as false.
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out isuse);
                return isuse;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the grid back into the stations and the checkbox options into the calibration. It
        /// goes only as far as the shorter of the grid and the list.
        /// </summary>
        private void dvgData2Stations(ref System.ComponentModel.BindingList<EVRALIX.EFDC.Station> stations)
        {
            // Rows past the list end, or stations past the grid end, are left untouched.
            for (int i = 0; (i < dgvData.Rows.Count && (i < stations.Count)); i++)
            {
                DataGridViewRow row = dgvData.Rows[i];

                if (row.Cells["ColUse"].Value != null)
                {
                    stations[i].IsUsed = EVRALIX.Common.Utilities.ParseBool(row.Cells["ColUse"].Value.ToString());
                }

                // This overwrites the value set just above. A null or empty cell ends up as not
                // used.
                stations[i].IsUsed = GetCellCheckbox(row);

                // Resolves the station's parameter from its ViewParID and the existing-extraction
                // option. This sets ParID, which the test below reads.
                EE_Calibration.GetParams(m_model, stations[i], EVRALIX.EFDC.ComparisonType.FX,
                    stations[i].ViewParID, chkLoadExistingTS.Checked);
                // A station with no parameter defaults to MMS, so it can still be plotted.
                if (stations[i].ParID == 0)
                {
                    // select all mms as default
                    stations[i].VarID = EVRALIX.Common.Enums.Parameters.MMS;
                    stations[i].Parameter = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.MMS);
                }
            }

            // The check box options are copied on every sync, so a right-click or an insert also
            // stores them.
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;
            m_calibration.isUseLayout = chkUseLayout.Checked;
            // The count box follows the list size, which can differ from the grid row count.
            txtCount.Text = stations.Count.ToString();
        }

        /// <summary>
        /// isprocessing stops this box and the date box from updating each other in a loop.
        /// </summary>
        private void tbxTimeStart_TextChanged(object sender, System.EventArgs e)
        {
            if (isprocessing) return;
            // Set before the date box is written, so the date box's TextChanged handler returns at
            // once.
            isprocessing = true;

            try
            {
                double _tstart = 0;
                // Text that fails to parse gives 0, so the date box shows DateBase itself.
                double.TryParse(tbxTimeStart.Text, out _tstart);
                // AddDays throws outside the DateTime range, so huge values are only logged and
                // the date box keeps its old text.
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(_tstart).ToString(FormatDateTime);
            }
            catch (System.Exception err)
            {
                // out of range
                System.Console.WriteLine("Error: Invalid Time Start: " + err.Message);
            }

            // Cleared after the try and catch, so the guard is released even after an error.
            isprocessing = false;
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling is shared through DataGrid.dgvDataCalibration_KeyDown.
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData);
        }

        /// <summary>
        /// Columns 3 to 6 (Parameter, Filter, Mult, Group) must hold floats. A bad entry cancels
        /// the edit instead of raising the default error dialog.
        /// </summary>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // These are the column positions of ColPar, ColFilter, ColMult and ColGrp in the
            // designer's column order.
            int[] iCols = {3, 4, 5, 6};

            // The value is checked as a float for those four columns only.
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, iCols, false))
                e.Cancel = true;
        }

        private void tbxTimeStop_TextChanged(object sender, System.EventArgs e)
        {
            if (isprocessing) return;
            // Same guard and conversion as the start box, for the stop time and end date.
            isprocessing = true;
            try
            {
                double _tstop = 0;
                double.TryParse(tbxTimeStop.Text, out _tstop);
                // Failed parsing gives 0, so the end date box shows DateBase itself.
                tbxEndDate.Text = m_model.Timing.DateBase.AddDays(_tstop).ToString(FormatDateTime);
            }
            catch (System.Exception err)
            {
                // out of range
                System.Console.WriteLine("Error: Invalid Time Stop: " + err.Message);
            }

            isprocessing = false;
        }

        /// <summary>
        /// Reads the chart from the named section. It falls back to a generic ChartLayout section,
        /// and does nothing if neither exists.
        /// </summary>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            // An empty dictionary means the named section has no entries.
            System.Collections.Generic.Dictionary<string, string> entry = fi.ReadSection(Section);
            if (entry.Count > 0)
            {
                // The named section wins when it has entries; the generic ChartLayout section is
                // read only when it does not.
                chart.ReadIniFile(fi, Section, layoutOpts);
            }
            else if (fi.ReadSection("ChartLayout").Count > 0)
            {
                chart.ReadIniFile(fi, "ChartLayout", layoutOpts);
            }
        }

        /// <summary>
        /// Loads a saved layout into a comparison plot window. layoutOpts slot 1 = title, slot 7 =
        /// controls, slot 8 = layout.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts, IODiagnostic diag = null)
        {
            // Control values are read from the key "Form.CTL" of the same section.
            string formSection = "Form";

            // Indexes into layoutOpts directly, so the array needs at least nine entries.
            bool LoadTitle = layoutOpts[1];
            bool LoadControls = layoutOpts[7];
            bool LoadLayout = layoutOpts[8];

            // When the file points at another model, the model is swapped and any unset window is
            // filled from that model's timing.
            if (EE_Calibration.UpdateModelPath(fi, Section, LoadTitle, ref m_manager, ref m_model))
            {
                // The window title is refreshed after a model switch.
                this.Text = this.ToString();

                if (m_calibration.TBegin == -1) m_calibration.TBegin = m_model.Timing.TBEGIN;
                if (m_calibration.TEnd == -1) m_calibration.TEnd = m_model.Timing.TEND;
                TBegin = m_calibration.TBegin;
                TEnd = m_calibration.TEnd;
            }

            EVRALIX.frmPlotCalibTS calCalibTS;
            // The plot window is created when the call does not come from one, and only when the
            // parent is the main form.
            if (!(sender is EVRALIX.frmPlotCalibTS) && m_parent is frmMain)
            {
                calCalibTS = new EVRALIX.frmPlotCalibTS(m_parent, m_model, ((frmMain)m_parent).Manager);
            }
            else
            {
                calCalibTS = (sender as EVRALIX.frmPlotCalibTS);
            }

            // The plot window is set to flux-line comparisons before any layout is bound to it.
            calCalibTS.Calitype = EVRALIX.EFDC.ComparisonType.FX;

            int nGroups = 0;
            bool isShowAllStation = false;
            isShowAllStation = fi.ReadBoolean(Section, "ShowAllStation", isShowAllStation);
            // CalFX is the shared global chart list, not a copy. Charts added here stay in it for
            // every later user.
            System.Collections.Generic.List<EFDCChart> Charts = EVRALIX.TS_General.CalFX;

            // A missing nGroups key keeps the default 0, which takes the single-section path.
            nGroups = fi.ReadInteger(Section, "nGroups", nGroups);
            // nGroups below 1 gives an empty group list, so the chart index then falls back to 0.
            if (nGroups >= 1)
            {
                // Placeholder ids of 0, one per group, replaced below from the Group_i keys.
                m_tsgroups = new int[nGroups].ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
            }

            // Load Layout Sections
            int chartIdx = calCalibTS.GroupIdx >= 0 && (calCalibTS.GroupIdx < m_tsgroups.Count)
                ? calCalibTS.GroupIdx
                : 0;
            if (LoadTitle)
            {
                // Layout files with the .tsl or .vpl extension carry no station binding, so data
                // is bound only for other files.
                string ext = System.IO.Path.GetExtension(fi.FileName).ToLower();
                if (ext != ".tsl" && ext != ".vpl")
                {
                    // Uses the caller's diagnostic when one is passed, otherwise this dialog's
                    // own.
                    if (diag == null)
                        EE_Calibration.BindCalibData(calCalibTS, m_CalFlux.ToList(), null, m_diag, LoadControls);
                    else
                        EE_Calibration.BindCalibData(calCalibTS, m_CalFlux.ToList(), null, diag, LoadControls);
                }

                if (nGroups > 1)
                {
                    // Each group i reads key Group_i (default i) and the section Section_<group
                    // id>. A new chart is appended for each group.
                    for (int i = 1; i <= m_tsgroups.Count; i++)
                    {
                        EFDCChart newchart = new EFDCChart();
                        if (m_parent is frmMain)
                            newchart.PostPaint += ((frmMain)m_parent).DrawWaterMark;

                        // For example, a missing Group_2 key reads as 2, and the section read is
                        // then "<Section>_2".
                        m_tsgroups[i - 1] = fi.ReadInteger(Section, string.Format("Group_{0}", i), i);

                        Charts.Add(newchart);
                        // The section is read into the chart at position i - 1 of CalFX, which is
                        // the chart just appended only when the list held i - 1 charts before.
                        Charts[i - 1].ReadIniFile(fi, string.Format(Section + "_{0}", m_tsgroups[i - 1]), layoutOpts);
                    }
                }
                else
                {
                    // A single group reads the plain section through the same fallback as the
                    // no-group case.
                    ReadLayout(fi, Charts[chartIdx], Section, layoutOpts);
                }
            }
            else
            {
                // Without titles, a grouped file is read from section Section_<chartIdx + 1>,
                // which assumes group ids run 1..n.
                if (nGroups >= 1)
                    Charts[chartIdx].ReadIniFile(fi, String.Format(Section + "_{0}", (chartIdx + 1)), layoutOpts);
                else
                    ReadLayout(fi, Charts[chartIdx], Section, layoutOpts);
            }

            // Copies the chosen chart's settings onto the plot window's chart.
            calCalibTS.EFDC_Chart.Set_Properties(EVRALIX.TS_General.CalFX[chartIdx], true, false, false, false, true);

            // Load Control Values
            fi.ReadControl(calCalibTS, Section, formSection + ".CTL", LoadControls, LoadLayout);
        }

        private void frmCalibFX_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both help entry points open help for this form.
            CommonLib.ShowHelp(this);
        }

        private void frmCalibFX_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            System.Windows.Forms.Control cControl = (System.Windows.Forms.Control)sender;
            CommonLib.ShowHelp(this);
            // Marked handled so the help request does not go on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Writes the layout read by ReadIniFile. parent must be a frmPlotCalibTS, and fo must
        /// write to a FileStream, because the extension is read from it.
        /// </summary>
        public void WriteIniFile(System.IO.StreamWriter fo, string Section, System.Windows.Forms.Form parent,
            System.Collections.Generic.List<int> Groups, bool isAsk = false)
        {
            // ReadIniFile later passes this section to UpdateModelPath, which decides from it
            // whether to switch models.
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("ModelID={0}", m_model.RunID);
            fo.WriteLine("ModelPath={0}", m_model.originalFolder);
            // The plot window's control values are written under the "Form" name.
            EVRALIX.Common.SystemHelpers.IniWriter.WriteControl(fo, "Form", parent);
            int i = 0;

            // Always written as True, whatever the window shows.
            fo.WriteLine("ShowAllStation={0}", true);
            System.Collections.Generic.List<EFDCChart> Charts = EVRALIX.TS_General.CalFX;

            // The plot window's group index picks which stored chart receives the window's chart.
            int chartIdx = ((EVRALIX.frmPlotCalibTS)parent).GroupIdx;

            // Copies the window's chart into the stored chart, the reverse of the copy in
            // ReadIniFile, so the file holds what is on screen.
            Charts[chartIdx].Set_Properties(((EVRALIX.frmPlotCalibTS)parent).EFDC_Chart, true, false, false, false, true);
            // A .tsl file stores one chart under Section. Other files store nGroups, Group_i and
            // one section per group.
            if (System.IO.Path.GetExtension(((System.IO.FileStream)fo.BaseStream).Name).ToLower() != ".tsl")
            {
                // For example, Groups [1, 3] writes nGroups=2, Group_1=1, Group_2=3, then sections
                // <Section>_1 and <Section>_3, which is where ReadIniFile looks for them.
                fo.WriteLine("nGroups={0}", Groups.Count);

                for (i = 1; i <= Groups.Count; i++)
                {
                    fo.WriteLine("Group_{0}={1}", i, Groups[i - 1]);
                }

                i = 0;
                // Pairs charts with groups by position, so Groups needs at least as many entries
                // as Charts.
                foreach (EFDCChart chart in Charts)
                {
                    chart.WriteIniFile(fo, string.Format(Section + "_{0}", Groups[i++]), true);
                }
            }
            else
            {
                // The index is clamped to the chart list before the single chart is written.
                if (chartIdx > (Charts.Count - 1))
                    chartIdx = Charts.Count - 1;
                else if (chartIdx < 0 && Charts.Count > 0) chartIdx = 0;

                // The single chart is written under the plain section name with the other flag
                // value.
                Charts[chartIdx].WriteIniFile(fo, Section, false);
            }
        }

        private void btnInfo_Click(object sender, System.EventArgs e)
        {
            // Help opens as a separate non-modal window of fixed size.
            EVRALIX.Controls.frmReport frmHelp = new EVRALIX.Controls.frmReport("Help") {Size = new System.Drawing.Size(450, 700)};
            frmHelp.LoadFile(EVRALIX.Controls.frmReport.DocPath("HelpCalib.htm"));
            frmHelp.Show();
        }

        /// <summary>
        /// Resizes the list to the typed count. New rows are FXCalib stations with multiplier Z =
        /// 1. Shrinking drops rows from the end.
        /// </summary>
        private void txtCount_Leave(object sender, System.EventArgs e)
        {
            int iCount = 0, iAdd = 0;
            System.Collections.Generic.List<EVRALIX.EFDC.Station> stations =
                new System.Collections.Generic.List<EVRALIX.EFDC.Station>();

            // ParseInt returns the given default 0 when the text does not parse.
            iCount = EVRALIX.Common.Utilities.ParseInt(txtCount.Text, iCount);
            // A negative or unparsable count becomes 0, which removes every row.
            if (iCount < 0) iCount = 0;

            // Leave fires on every focus loss, so an unchanged count returns without rebinding.
            if (iCount == m_CalFlux.Count)
                return;
            else if (iCount > m_CalFlux.Count)
            {
                // For example, going from 3 rows to 5 appends 2 new stations.
                iAdd = iCount - m_CalFlux.Count;
                for (int i = 0; i < iAdd; i++)
                {
                    EVRALIX.EFDC.Station cF = new EVRALIX.EFDC.Station();
                    cF.Type = EVRALIX.EFDC.ComparisonType.FX;
                    cF.Z = 1;
                    m_CalFlux.Add(cF);
                }
            }
            else
            {
                // The number to remove is capped at the list size. For example, going from 5 rows
                // to 3 removes 2 starting at index 3.
                iAdd = m_CalFlux.Count - iCount >= m_CalFlux.Count ? m_CalFlux.Count : m_CalFlux.Count - iCount;
                // Copied into a List so RemoveRange can drop the tail in one call.
                System.Collections.Generic.List<EVRALIX.EFDC.Station> bCalCheck = m_CalFlux.ToList();

                bCalCheck.RemoveRange(iCount, iAdd);

                // RemoveRange runs on a copy, so the grid is rebound to a new list afterwards.
                m_CalFlux = new System.ComponentModel.BindingList<EVRALIX.EFDC.Station>(bCalCheck);
            }

            // Rebinding raises DataBindingComplete, which restyles every row. Rows added to the
            // existing BindingList would show without it.
            BindingdgvData(m_CalFlux);
        }

        private void chkUseLayout_CheckedChanged(object sender, System.EventArgs e)
        {
            // The layout label and browse button show only while the layout option is ticked.
            lbllayout.Visible = chkUseLayout.Checked;
            btnBrowse.Visible = chkUseLayout.Checked;
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The picker is limited to *.cfx layout files.
                LayoutSettings.ShowDialog(this, m_model, "CalFX_Layout (*.cfx)|*.cfx", true);
            }
            catch (System.Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Entire Model disables only the day boxes. The date boxes stay editable.
        /// </summary>
        private void chkEntireModel_CheckedChanged(object sender, EventArgs e)
        {
            tbxTimeStart.Enabled = !chkEntireModel.Checked;
            tbxTimeStop.Enabled = !chkEntireModel.Checked;
        }

        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            // Only Enabled changes, so the combine option keeps its tick while export is off, and
            // dvgData2Stations still stores that tick.
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        private void txtTimeOff_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtLayoutFile_TextChanged(object sender, EventArgs e)
        {
            // An empty path also shows pink, since File.Exists returns false for it.
            if (File.Exists(txtLayoutFile.Text))
                txtLayoutFile.BackColor = Color.White;
            else
                txtLayoutFile.BackColor = Color.LightPink;
        }

        private void defineMMAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Re-initialised before each edit, then edited in the shared TS_General.MMASeries.
            EE_Calibration.InitMMASeries(m_model);
            var mma = new frmEFDCSeries(EVRALIX.TS_General.MMASeries, null, (int) charttype);
            mma.Text = "Line Settings";
            EVRALIX.Common.Utilities.SetControlCenter(this, mma);
            mma.isCalibrationTool = true;
            // Modal, so the series are edited before this dialog takes input again.
            mma.ShowDialog(this);
        }

        private void lineStyleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The typed labels are stored in the clone before the data series are set up and
            // edited.
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;

            EE_Calibration.InitDataSeries(m_model);
            // Edits the shared TS_General.DataSeries, so the change reaches every window that uses
            // those series.
            var fxSeries = new frmEFDCSeries(EVRALIX.TS_General.DataSeries, null, (int) charttype);
            fxSeries.Text = "Line Settings";
            EVRALIX.Common.Utilities.SetControlCenter(this, fxSeries);
            fxSeries.isCalibrationTool = true;
            fxSeries.ShowDialog(this);
        }

        private void mnuApplyUserDefined_Click(object sender, EventArgs e)
        {
            // Flips the global flag that other windows read, then mirrors it in the menu tick.
            EVRALIX.TS_General.isApplyStyle = !EVRALIX.TS_General.isApplyStyle;
            mnuApplyUserDefined.Checked = EVRALIX.TS_General.isApplyStyle;
        }

        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Every cell click goes to DataGrid.SelectCheckBoxesByShiftCtrl.
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Builds the group ids and station list for the report. Use drives this unless a view-menu
        /// call forces a single station.
        /// </summary>
        private List<int> Get_TSGroup(int idx)
        {
            // Both lists are new objects on each call, so earlier results are never merged in.
            m_tsgroups = new List<int>();
            m_stations = new List<Station>();

            // Reload clears the cached loaded flags, so model, data and flux are read again.
            // Otherwise the flags are kept.
            foreach (Station cs in m_CalFlux.ToList())
            {
                cs.IsModelLoaded = !chkReLoad.Checked && cs.IsModelLoaded;
                cs.IsDataLoaded = !chkReLoad.Checked && cs.IsDataLoaded;
                cs.IsFluxLoaded = !chkReLoad.Checked && cs.IsFluxLoaded;
            }

            // The parameter idx hides the field of the same name, so this and later assignments
            // change only the local value.
            idx = 1;

            if (!m_model.isCalViewMenu)
            {
                // Each group id appears once, in the order of its first used station.
                m_tsgroups = m_CalFlux.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
                // Stations keep their list order. For example, used stations in groups 2, 1, 2
                // give groups [2, 1] and all three stations.
                m_stations = m_CalFlux.Where(s => s.IsUsed).ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
                if (idx == 0)
                {
                    m_tsgroups = m_CalFlux.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
                    m_stations = m_CalFlux.Where(s => s.IsUsed).ToList();
                    idx = 1;
                }
                else if (idx > 0 || idx < m_CalFlux.Count)
                {
                    m_tsgroups.Add(idx);
                    m_CalFlux[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalFlux[idx - 1]);
                }
                else if (idx < 0 || idx > m_CalFlux.Count)
                {
                    idx = 1;
                    m_tsgroups.Add(idx);
                    m_CalFlux[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalFlux[idx - 1]);
                }
            }

            // The returned list is the same object now held in m_tsgroups.
            return m_tsgroups;
        }

        private void frmCali_Load(object sender, EventArgs e)
        {
            // Runs on Load because the header check box needs the displayed Use header rectangle.
            AddControls();
            SetChkColumn();
        }

        /// <summary>
        /// Scales the toolbar icons to the form's font height so they follow DPI. For example,
        /// FontHeight 15 gives 22 minus the vertical margin.
        /// </summary>
        public void AddControls()
        {
            try
            {
                using (var graphics = this.CreateGraphics())
                {
                    // This scales the toolstrip text and icons to the current Windows DPI settings
                    int iconScale = (int) (this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                    toolStrip1.ImageScalingSize = new System.Drawing.Size(iconScale, iconScale);
                    // Height is icon size plus top and bottom margin, and AutoSize then lets the
                    // strip grow to fit.
                    toolStrip1.Height = iconScale + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                    toolStrip1.AutoSize = true;
                }
            }
            catch (Exception ex)
            {
                // A sizing failure is only reported. The toolbar keeps its designer size.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Widens the columns to fit their headers and places a "Use All" check box inside the Use
        /// header.
        /// </summary>
        private void SetChkColumn()
        {
            DataGridViewColumn dchkBoxcolumn = dgvData.Columns["ColUse"];
            if (dchkBoxcolumn != null)
            {
                // When ColUse is missing, cUseIdx keeps its earlier value.
                cUseIdx = dgvData.Columns.IndexOf(dchkBoxcolumn);
            }

            // colWidth first measures the Use header only to size the box.
            DataGridViewColumn col = dgvData.Columns[cUseIdx];
            var colWidth = TextRenderer.MeasureText(col.HeaderText,
                col.HeaderCell.Style.Font ?? col.InheritedStyle.Font ?? dgvData.Font);

            // The box is as tall as the header text, but at least 18 px. For example, text 20 px
            // high gives a 20 px box.
            int boxWidth = colWidth.Height > 16 ? colWidth.Height : 18;
            int boxhalf = boxWidth / 2;
            int iWidth = 4;


            foreach (DataGridViewColumn dcol in dgvData.Columns)
            {
                colWidth = TextRenderer.MeasureText(dcol.HeaderText,
                    dcol.HeaderCell.Style.Font ?? dcol.InheritedStyle.Font ?? dgvData.Font);
                // Each column gets one box width of padding beyond its header text.
                iWidth = boxWidth;

                // Columns only grow here. Each gets header text width plus one box width when
                // narrower than that.
                if ((colWidth.Width + iWidth) > dcol.Width)
                    dcol.Width = (int) colWidth.Width + iWidth;
            }

            // colWidth still holds the last column measured in the loop. ColUse is the last column
            // added, so it is the "Use" header width here.
            iWidth = boxWidth;
            // The Use column gets room for the text plus the box plus a margin of one more box.
            col.Width = (int) colWidth.Width + boxWidth + iWidth;
            // Left-aligned so the text does not run under the box at the right end.
            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            headerCheckBox.Size = new Size(boxWidth, boxWidth);
            // Add checkbox end of header text
            headerCheckBox.BackColor = Color.Transparent;
            // Row -1 gives the header cell, with coordinates relative to the grid, and true clips
            // it to the visible part.
            Rectangle headerCellLocation = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // The box sits 1.5 box widths in from the header's right edge and is centred
            // vertically.
            headerCheckBox.Location = new Point(
                headerCellLocation.X + headerCellLocation.Width - headerCheckBox.Size.Width * 3 / 2,
                headerCellLocation.Y + headerCellLocation.Height / 2 - headerCheckBox.Size.Height / 2);

            // Column resizes move the header cell, so the box position is recomputed on every
            // width change.
            dgvData.ColumnWidthChanged += dgvFrames_ColumnWidthChanged;
            // Update value when click
            var toolTip = new System.Windows.Forms.ToolTip();
            // A separate ToolTip instance is created for the header box.
            toolTip.SetToolTip(headerCheckBox, "Use All");

            headerCheckBox.Click += HeaderCheckBox_Clicked;
            // Added as a child of the grid, so the grid-relative header coordinates above place it
            // correctly.
            dgvData.Controls.Add(headerCheckBox);
            // Row clicks in the Use column update the header box state.
            dgvData.CellContentClick += dgvFrames_CellContentClick;
        }

        private void HeaderCheckBox_Clicked(Object sender, EventArgs e)
        {
            // Ends any open edit first, otherwise the edited cell would keep its old value after
            // the loop.
            dgvData.EndEdit();
            foreach (DataGridViewRow row in dgvData.Rows)
            {
                // Rows whose Use cell is not a check box cell are skipped.
                var checkCell = row.Cells[cUseIdx] as DataGridViewCheckBoxCell;
                if (checkCell != null)
                {
                    // Set the value of the checkbox
                    checkCell.Value = headerCheckBox.Checked;
                }
            }
        }

        /// <summary>
        /// The same placement rule as in SetChkColumn, reapplied after a resize.
        /// </summary>
        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // fix header checkbox location
            Rectangle headerCellLocation = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new Point(
                headerCellLocation.X + headerCellLocation.Width - headerCheckBox.Size.Width * 3 / 2,
                headerCellLocation.Y + headerCellLocation.Height / 2 - headerCheckBox.Size.Height / 2);
            // Repaints the grid so the header box is not left drawn at its old position.
            dgvData.Invalidate();
        }

        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                // A save dialog stands in as a folder picker. Name and existence checks are off,
                // and only the chosen directory is kept.
                var saveFileDialog = new SaveFileDialog();

                saveFileDialog.ValidateNames = false;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                // The folder is created first so the dialog can open in it.
                if (!Directory.Exists(m_calibration.Calib_Paths[(int)FolderIndex.EXPORT]))
                {
                    // Uses CreateDirectory from the statically imported CommonLib.
                    CreateDirectory(m_calibration.Calib_Paths[(int)FolderIndex.EXPORT]);
                }

                saveFileDialog.InitialDirectory = m_calibration.Calib_Paths[(int)FolderIndex.EXPORT];
                // A placeholder name lets the user press Save in any folder; only the folder part
                // is kept.
                saveFileDialog.FileName = "Save Folder";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Path.GetDirectoryName drops the placeholder name and keeps the chosen
                    // folder.
                    m_calibration.Calib_Paths[(int)FolderIndex.EXPORT] = Path.GetDirectoryName(saveFileDialog.FileName);
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                // An open dialog with CheckFileExists off accepts the placeholder name in a folder
                // that has no such file.
                var saveFileDialog = new OpenFileDialog();

                saveFileDialog.ValidateNames = false;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                // Slot 3 of Calib_Paths holds the import folder, picked the same way as the export
                // folder.
                if (!Directory.Exists(m_calibration.Calib_Paths[3]))
                {
                    CreateDirectory(m_calibration.Calib_Paths[3]);
                }

                saveFileDialog.InitialDirectory = m_calibration.Calib_Paths[3];
                saveFileDialog.FileName = "Save Folder";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only the folder part of the chosen path is stored.
                    m_calibration.Calib_Paths[3] =
                        System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the header box in step with the rows: it is ticked only when every row reads true.
        /// </summary>
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (row -1) and other columns leave the header box unchanged.
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                bool allSelected = true; // Assume all are selected
                foreach (DataGridViewRow dgvRow in dgvData.Rows)
                {
                    // EditedFormattedValue is used because a check box click is not committed to
                    // Value when this event fires.
                    if ((dgvRow.Cells[cUseIdx].EditedFormattedValue != null) &&
                        !string.IsNullOrEmpty(dgvRow.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool oisEnabled = false;
                        // For example, rows reading True, True, False stop at the third row and
                        // untick the header box. An empty cell also counts as not ticked.
                        bool.TryParse(dgvRow.Cells[cUseIdx].EditedFormattedValue.ToString(), out oisEnabled);
                        // Check if the checkbox is selected (true) for any row
                        if (oisEnabled)
                        {
                            continue;
                        }
                        else
                        {
                            allSelected = false;
                            break;
                        }
                    }
                    else
                    {
                        allSelected = false;
                        break;
                    }
                }

                // Set the header checkbox based on whether all are selected
                headerCheckBox.Checked = allSelected;
            }
        }

        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter converts the typed date to days without leaving the box.
                UpdateDate(tbxTimeStart, tbxStartDate, true);
            }
        }

        private void tbxStartDate_Leave(object sender, EventArgs e)
        {
            // Leaving the box runs the same conversion, in case the last keystroke did not parse.
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        /// <summary>
        /// Converts between day offsets and calendar dates from the model's DateBase. Only calendar
        /// to days is used here.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            // Returns when a day box handler is already converting, which breaks the loop between
            // the paired boxes.
            if (isprocessing) return;

            isprocessing = true;

            try
            {
                if (Calendar2Julian)
                {
                    DateTime tsdate = m_model.Timing.DateBase;
                    // A date that fails to parse leaves the day box unchanged.
                    if (DateTime.TryParse(txtCalendar.Text, out tsdate))
                    {
                        // The day value is the time since DateBase. For example, 2000-01-11 12:00
                        // against a base of 2000-01-01 gives 10.5.
                        txtJulian.Text = tsdate.Subtract(m_model.Timing.DateBase).TotalDays.ToString();
                    }
                }
                else
                {
                    double _offdate = 0;
                    if (double.TryParse(txtJulian.Text, out _offdate))
                    {
                        txtCalendar.Text = m_model.Timing.DateBase.AddDays(_offdate).ToString(FormatDateTime);
                    }
                }
            }
            catch (System.Exception err)
            {
                // out of range
                System.Console.WriteLine("Error: Invalid Time Options: " + err.Message);
            }

            // Cleared after the try and catch, so a conversion error does not leave the guard set.
            isprocessing = false;
        }

        /// <summary>
        /// Every keystroke tries a parse, so partly typed dates are ignored until they read as
        /// valid.
        /// </summary>
        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_TextChanged(object sender, EventArgs e)
        {
            // The end date updates the stop day box the same way.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxEndDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter converts the end date to days without leaving the box.
                UpdateDate(tbxTimeStop, tbxEndDate, true);
            }
        }

        private void tbxEndDate_Leave(object sender, EventArgs e)
        {
            // Leaving the end date box runs the same conversion.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Disposes components such as toolTip1, which InitializeComponent registered in
                // this container.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.chkEntireModel = new System.Windows.Forms.CheckBox();
            this.chkEntireSeries = new System.Windows.Forms.CheckBox();
            this.tbxEndDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.txtTimeOff = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnBrowseImport = new System.Windows.Forms.Button();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.txtLayoutFile = new System.Windows.Forms.TextBox();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.chkLoadExistingTS = new System.Windows.Forms.CheckBox();
            this.chkAutoReport = new System.Windows.Forms.CheckBox();
            this.lbllayout = new System.Windows.Forms.Label();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkUseLayout = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblnCalib = new System.Windows.Forms.Label();
            this.txtCount = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnLineStyle = new System.Windows.Forms.ToolStripDropDownButton();
            this.defineMMAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApplyUserDefined = new System.Windows.Forms.ToolStripMenuItem();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnPlots = new System.Windows.Forms.Button();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFXLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColMult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColGrp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridViewCheckBoxColumn1 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 518);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1184, 24);
            this.statusStrip.TabIndex = 57;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 19);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(913, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.btnReport);
            this.panel2.Controls.Add(this.btnPlots);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1184, 238);
            this.panel2.TabIndex = 1;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtDataLabel);
            this.groupBox1.Controls.Add(this.txtModelLabel);
            this.groupBox1.Controls.Add(this.chkEntireModel);
            this.groupBox1.Controls.Add(this.chkEntireSeries);
            this.groupBox1.Controls.Add(this.tbxEndDate);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxTimeStop);
            this.groupBox1.Controls.Add(this.tbxTimeStart);
            this.groupBox1.Controls.Add(this.tbxStartDate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtTimeTol);
            this.groupBox1.Controls.Add(this.txtTimeOff);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(457, 200);
            this.groupBox1.TabIndex = 62;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Options";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(57, 170);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(145, 23);
            this.label8.TabIndex = 22;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(57, 140);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(145, 23);
            this.label7.TabIndex = 23;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(206, 170);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(235, 23);
            this.txtDataLabel.TabIndex = 11;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(206, 140);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(235, 23);
            this.txtModelLabel.TabIndex = 10;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // chkEntireModel
            // 
            this.chkEntireModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireModel.Location = new System.Drawing.Point(343, 85);
            this.chkEntireModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireModel.Name = "chkEntireModel";
            this.chkEntireModel.Size = new System.Drawing.Size(99, 20);
            this.chkEntireModel.TabIndex = 8;
            this.chkEntireModel.Text = "Entire Model";
            this.toolTip1.SetToolTip(this.chkEntireModel, "Load entire of time series of model ouput");
            this.chkEntireModel.UseVisualStyleBackColor = true;
            this.chkEntireModel.CheckedChanged += new System.EventHandler(this.chkEntireModel_CheckedChanged);
            // 
            // chkEntireSeries
            // 
            this.chkEntireSeries.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireSeries.Location = new System.Drawing.Point(313, 114);
            this.chkEntireSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireSeries.Name = "chkEntireSeries";
            this.chkEntireSeries.Size = new System.Drawing.Size(130, 20);
            this.chkEntireSeries.TabIndex = 9;
            this.chkEntireSeries.Text = "Entire Data Series";
            this.toolTip1.SetToolTip(this.chkEntireSeries, "Load entire of time series of data file");
            this.chkEntireSeries.UseVisualStyleBackColor = true;
            // 
            // tbxEndDate
            // 
            this.tbxEndDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbxEndDate.Location = new System.Drawing.Point(273, 53);
            this.tbxEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxEndDate.Name = "tbxEndDate";
            this.tbxEndDate.Size = new System.Drawing.Size(168, 23);
            this.tbxEndDate.TabIndex = 13;
            this.tbxEndDate.Text = "1";
            this.tbxEndDate.TextChanged += new System.EventHandler(this.tbxEndDate_TextChanged);
            this.tbxEndDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxEndDate_KeyDown);
            this.tbxEndDate.Leave += new System.EventHandler(this.tbxEndDate_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(104, 53);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 23);
            this.label3.TabIndex = 11;
            this.label3.Text = "Stop (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(104, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Start (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxTimeStop
            // 
            this.tbxTimeStop.Location = new System.Drawing.Point(206, 53);
            this.tbxTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStop.TabIndex = 5;
            this.tbxTimeStop.Text = "1";
            this.tbxTimeStop.TextChanged += new System.EventHandler(this.tbxTimeStop_TextChanged);
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(206, 20);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStart.TabIndex = 4;
            this.tbxTimeStart.Text = "1";
            this.tbxTimeStart.TextChanged += new System.EventHandler(this.tbxTimeStart_TextChanged);
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbxStartDate.Location = new System.Drawing.Point(273, 20);
            this.tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.Size = new System.Drawing.Size(168, 23);
            this.tbxStartDate.TabIndex = 5;
            this.tbxStartDate.Text = "1";
            this.tbxStartDate.TextChanged += new System.EventHandler(this.tbxStartDate_TextChanged);
            this.tbxStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStartDate_KeyDown);
            this.tbxStartDate.Leave += new System.EventHandler(this.tbxStartDate_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 113);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(191, 23);
            this.label2.TabIndex = 14;
            this.label2.Text = "Julian Date Offset (days):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Location = new System.Drawing.Point(206, 84);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 6;
            this.txtTimeTol.Text = "5";
            // 
            // txtTimeOff
            // 
            this.txtTimeOff.Location = new System.Drawing.Point(206, 113);
            this.txtTimeOff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeOff.Name = "txtTimeOff";
            this.txtTimeOff.Size = new System.Drawing.Size(59, 23);
            this.txtTimeOff.TabIndex = 7;
            this.txtTimeOff.Text = "0";
            this.txtTimeOff.TextChanged += new System.EventHandler(this.txtTimeOff_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(14, 84);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(188, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnBrowseImport);
            this.groupBox2.Controls.Add(this.btnBrowseData);
            this.groupBox2.Controls.Add(this.txtLayoutFile);
            this.groupBox2.Controls.Add(this.chkMultiColumn);
            this.groupBox2.Controls.Add(this.chkLoadExistingTS);
            this.groupBox2.Controls.Add(this.chkAutoReport);
            this.groupBox2.Controls.Add(this.lbllayout);
            this.groupBox2.Controls.Add(this.chkReLoad);
            this.groupBox2.Controls.Add(this.btnBrowse);
            this.groupBox2.Controls.Add(this.chkUseLayout);
            this.groupBox2.Location = new System.Drawing.Point(468, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(455, 178);
            this.groupBox2.TabIndex = 61;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "General Options";
            // 
            // btnBrowseImport
            // 
            this.btnBrowseImport.Location = new System.Drawing.Point(345, 87);
            this.btnBrowseImport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseImport.Name = "btnBrowseImport";
            this.btnBrowseImport.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseImport.TabIndex = 62;
            this.btnBrowseImport.Text = "Change Folder";
            this.btnBrowseImport.UseVisualStyleBackColor = true;
            this.btnBrowseImport.Click += new System.EventHandler(this.btnBrowseImport_Click);
            // 
            // btnBrowseData
            // 
            this.btnBrowseData.Location = new System.Drawing.Point(345, 44);
            this.btnBrowseData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseData.Name = "btnBrowseData";
            this.btnBrowseData.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseData.TabIndex = 61;
            this.btnBrowseData.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseData, "Change Exported Data Path");
            this.btnBrowseData.UseVisualStyleBackColor = true;
            this.btnBrowseData.Click += new System.EventHandler(this.btnBrowseData_Click);
            // 
            // txtLayoutFile
            // 
            this.txtLayoutFile.Location = new System.Drawing.Point(98, 148);
            this.txtLayoutFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLayoutFile.Name = "txtLayoutFile";
            this.txtLayoutFile.Size = new System.Drawing.Size(313, 23);
            this.txtLayoutFile.TabIndex = 11;
            this.txtLayoutFile.TextChanged += new System.EventHandler(this.txtLayoutFile_TextChanged);
            // 
            // chkMultiColumn
            // 
            this.chkMultiColumn.AutoSize = true;
            this.chkMultiColumn.Enabled = false;
            this.chkMultiColumn.Location = new System.Drawing.Point(44, 69);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 8;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Combine model results and observational data points to specify merge series as co" +
        "lumns");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // chkLoadExistingTS
            // 
            this.chkLoadExistingTS.AutoSize = true;
            this.chkLoadExistingTS.Location = new System.Drawing.Point(7, 91);
            this.chkLoadExistingTS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadExistingTS.Name = "chkLoadExistingTS";
            this.chkLoadExistingTS.Size = new System.Drawing.Size(185, 19);
            this.chkLoadExistingTS.TabIndex = 9;
            this.chkLoadExistingTS.Text = "Use Existing Model Extractions";
            this.chkLoadExistingTS.UseVisualStyleBackColor = true;
            // 
            // chkAutoReport
            // 
            this.chkAutoReport.AutoSize = true;
            this.chkAutoReport.Location = new System.Drawing.Point(7, 48);
            this.chkAutoReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoReport.Name = "chkAutoReport";
            this.chkAutoReport.Size = new System.Drawing.Size(182, 19);
            this.chkAutoReport.TabIndex = 7;
            this.chkAutoReport.Text = "Export ASCII Model Extraction";
            this.chkAutoReport.UseVisualStyleBackColor = true;
            this.chkAutoReport.CheckedChanged += new System.EventHandler(this.chkAutoReport_CheckedChanged);
            // 
            // lbllayout
            // 
            this.lbllayout.Location = new System.Drawing.Point(14, 147);
            this.lbllayout.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayout.Name = "lbllayout";
            this.lbllayout.Size = new System.Drawing.Size(84, 23);
            this.lbllayout.TabIndex = 60;
            this.lbllayout.Text = "Layout File:";
            this.lbllayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkReLoad
            // 
            this.chkReLoad.AutoSize = true;
            this.chkReLoad.Location = new System.Drawing.Point(7, 22);
            this.chkReLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReLoad.Name = "chkReLoad";
            this.chkReLoad.Size = new System.Drawing.Size(140, 19);
            this.chkReLoad.TabIndex = 6;
            this.chkReLoad.Text = "Reload Model Output";
            this.chkReLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReLoad.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(419, 147);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(29, 25);
            this.btnBrowse.TabIndex = 12;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Existing Layout File");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkUseLayout
            // 
            this.chkUseLayout.Location = new System.Drawing.Point(7, 118);
            this.chkUseLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseLayout.Name = "chkUseLayout";
            this.chkUseLayout.Size = new System.Drawing.Size(187, 20);
            this.chkUseLayout.TabIndex = 10;
            this.chkUseLayout.Text = "Use Existing Layout Settings";
            this.chkUseLayout.UseVisualStyleBackColor = true;
            this.chkUseLayout.CheckedChanged += new System.EventHandler(this.chkUseLayout_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(987, 128);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1083, 128);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(951, 19);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(151, 23);
            this.lblnCalib.TabIndex = 1;
            this.lblnCalib.Text = "# of Comps:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(1102, 19);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 2;
            this.txtCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCount_KeyDown);
            this.txtCount.Leave += new System.EventHandler(this.txtCount_Leave);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnExport,
            this.btnLineStyle,
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 211);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1184, 27);
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = global::EVRALIX.EE.Properties.Resources._320;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.Image = global::EVRALIX.EE.Properties.Resources._321;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.Image = global::EVRALIX.EE.Properties.Resources._322;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert new rows";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = global::EVRALIX.EE.Properties.Resources._323;
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.Text = "Delete selected rows";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.Image = global::EVRALIX.EE.Properties.Resources._324;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.Image = global::EVRALIX.EE.Properties.Resources._325;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnLineStyle
            // 
            this.btnLineStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLineStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defineMMAToolStripMenuItem,
            this.lineStyleToolStripMenuItem,
            this.mnuApplyUserDefined});
            this.btnLineStyle.Image = global::EVRALIX.EE.Properties.Resources._84;
            this.btnLineStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLineStyle.Name = "btnLineStyle";
            this.btnLineStyle.Size = new System.Drawing.Size(33, 24);
            this.btnLineStyle.Text = "Line Style";
            // 
            // defineMMAToolStripMenuItem
            // 
            this.defineMMAToolStripMenuItem.Name = "defineMMAToolStripMenuItem";
            this.defineMMAToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.defineMMAToolStripMenuItem.Text = "Define MMA";
            this.defineMMAToolStripMenuItem.ToolTipText = "Set the default value for the Min - Max- Average for type calibration curves";
            this.defineMMAToolStripMenuItem.Click += new System.EventHandler(this.defineMMAToolStripMenuItem_Click);
            // 
            // lineStyleToolStripMenuItem
            // 
            this.lineStyleToolStripMenuItem.Name = "lineStyleToolStripMenuItem";
            this.lineStyleToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.lineStyleToolStripMenuItem.Text = "Define Layer";
            this.lineStyleToolStripMenuItem.ToolTipText = "Set the default value for the matched Layer/Date type calibration curves";
            this.lineStyleToolStripMenuItem.Click += new System.EventHandler(this.lineStyleToolStripMenuItem_Click);
            // 
            // mnuApplyUserDefined
            // 
            this.mnuApplyUserDefined.Name = "mnuApplyUserDefined";
            this.mnuApplyUserDefined.Size = new System.Drawing.Size(175, 22);
            this.mnuApplyUserDefined.Text = "Apply User Defined";
            this.mnuApplyUserDefined.Click += new System.EventHandler(this.mnuApplyUserDefined_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.Image = global::EVRALIX.EE.Properties.Resources._35;
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.Text = "Infomation";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnReport
            // 
            this.btnReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReport.Location = new System.Drawing.Point(997, 89);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(164, 27);
            this.btnReport.TabIndex = 16;
            this.btnReport.Text = "Error Statistics";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnPlots
            // 
            this.btnPlots.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPlots.Location = new System.Drawing.Point(997, 48);
            this.btnPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnPlots.Name = "btnPlots";
            this.btnPlots.Size = new System.Drawing.Size(164, 27);
            this.btnPlots.TabIndex = 7;
            this.btnPlots.Text = "Plots";
            this.btnPlots.UseVisualStyleBackColor = true;
            this.btnPlots.Click += new System.EventHandler(this.btnPlots_Click);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColFXLine,
            this.ColFile,
            this.ColPar,
            this.ColFilter,
            this.ColMult,
            this.ColGrp,
            this.ColUse});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 238);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1184, 280);
            this.dgvData.TabIndex = 10;
            this.dgvData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellClick);
            this.dgvData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvData_CellMouseDown);
            this.dgvData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
            this.dgvData.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvData_DataBindingComplete);
            this.dgvData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvData_DataError);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyUp);
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColID.HeaderText = "Name";
            this.ColID.MinimumWidth = 6;
            this.ColID.Name = "ColID";
            this.ColID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColID.Width = 92;
            // 
            // ColFXLine
            // 
            this.ColFXLine.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFXLine.DataPropertyName = "FXLine";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            this.ColFXLine.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColFXLine.FillWeight = 200F;
            this.ColFXLine.HeaderText = "Flux Line";
            this.ColFXLine.MinimumWidth = 6;
            this.ColFXLine.Name = "ColFXLine";
            this.ColFXLine.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle5;
            this.ColFile.FillWeight = 240F;
            this.ColFile.HeaderText = "Data File";
            this.ColFile.MinimumWidth = 6;
            this.ColFile.Name = "ColFile";
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle6;
            this.ColPar.HeaderText = "Parameter";
            this.ColPar.MinimumWidth = 6;
            this.ColPar.Name = "ColPar";
            this.ColPar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPar.ToolTipText = "Parameter";
            this.ColPar.Width = 70;
            // 
            // ColFilter
            // 
            this.ColFilter.DataPropertyName = "RAvg";
            this.ColFilter.HeaderText = "Filter";
            this.ColFilter.MinimumWidth = 6;
            this.ColFilter.Name = "ColFilter";
            this.ColFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColFilter.Width = 70;
            // 
            // ColMult
            // 
            this.ColMult.DataPropertyName = "Z";
            this.ColMult.HeaderText = "Mult";
            this.ColMult.MinimumWidth = 6;
            this.ColMult.Name = "ColMult";
            this.ColMult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColMult.Width = 70;
            // 
            // ColGrp
            // 
            this.ColGrp.DataPropertyName = "GrpID";
            this.ColGrp.HeaderText = "Group";
            this.ColGrp.MinimumWidth = 6;
            this.ColGrp.Name = "ColGrp";
            this.ColGrp.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColGrp.Width = 70;
            // 
            // ColUse
            // 
            this.ColUse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColUse.DataPropertyName = "IsUse";
            this.ColUse.HeaderText = "Use";
            this.ColUse.MinimumWidth = 6;
            this.ColUse.Name = "ColUse";
            this.ColUse.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColUse.ToolTipText = "Use";
            this.ColUse.Width = 90;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 125;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "FXLine";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "F2";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn2.HeaderText = "Flux Line";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 220;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "FileName";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn3.HeaderText = "Data File";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 220;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "ViewParID";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewTextBoxColumn4.HeaderText = "Param";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 40;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "RAvg";
            this.dataGridViewTextBoxColumn5.HeaderText = "Filter";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 50;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Z";
            this.dataGridViewTextBoxColumn6.HeaderText = "Mult";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Width = 50;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "GrpID";
            this.dataGridViewTextBoxColumn7.HeaderText = "Group";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 50;
            // 
            // gridViewCheckBoxColumn1
            // 
            this.gridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.gridViewCheckBoxColumn1.DataPropertyName = "IsUse";
            this.gridViewCheckBoxColumn1.HeaderText = "";
            this.gridViewCheckBoxColumn1.MinimumWidth = 6;
            this.gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            this.gridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.gridViewCheckBoxColumn1.ToolTipText = "Time Series Plots";
            this.gridViewCheckBoxColumn1.Width = 50;
            // 
            // frmCalibFX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 542);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MinimizeBox = false;
            this.Name = "frmCalibFX";
            this.Tag = "240419213";
            this.Text = "Model Calibration: Flux LineTime Series Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibFX_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibFX_HelpRequested);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
