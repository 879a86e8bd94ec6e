/*
 * Builds a dialog for choosing model cells, output parameters and a time window, used either to
 * extract time series or, when the constructor's flag is set, vertical profiles. The main
 * constructor stores the model manager, model, layer manager and chart. It fills an editable cell
 * grid from the passed cell list and offers every other loaded model for comparison. It also binds
 * the quantity groups for the chosen mode and, for time series, fills the start and stop boxes
 * from the model's result times. Cell edits are kept consistent by a change handler that resolves
 * L from I/J and back, guarded by a flag against re-entry. Further helpers fill the layer-option
 * and sediment-class combos for a chosen parameter group.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// form(window) for extracting model results to display in a grid or plot as time series and save the data to text file
    /// </summary>
    public partial class frmExtractTS : frmBase
    {
        #region Fields (12) 

        /// <summary>
        /// Parent form passed to the main constructor; it is only stored here.
        /// </summary>
        protected System.Windows.Forms.Form m_parent;
        protected EVRALIX.EFDC.ModelManager m_manager;
        protected EVRALIX.EFDC.Model m_model;
        protected EVRALIX.EFDC.Model m_modelCompare;
        private EVRALIX.EFDC.Parameter.Parameter m_par;
        /// <summary>
        /// Starts as an empty manager but is replaced by the constructor argument, which may be
        /// null; the constructor checks for null before binding the parameter list.
        /// </summary>
        protected EFDCLayerManager m_layers = new EFDCLayerManager(null);

        /// <summary>
        /// Times in days from the model's base date, since they are passed to DateBase.AddDays; set
        /// by the constructor only in time-series mode.
        /// </summary>
        public double TimeStart;
        public double TimeEnd;
        /// <summary>
        /// Chooses vertical-profile mode over time-series mode; it drives the title, which of the
        /// data-file and timing groups is shown, and which quantity groups BindGroups loads.
        /// </summary>
        public bool isVPPlot;
        /// <summary>
        /// May contain null entries; BindCelGrid turns each null into an unchecked grid row instead
        /// of skipping it.
        /// </summary>
        private List<EFDC.Cell> m_listCells;


        private EFDC_Layer m_layer;
        /// <summary>
        /// Re-entry guard for dgvCells_CellValueChanged, which writes other cells of the same row
        /// and would otherwise trigger itself again.
        /// </summary>
        private bool bloading;

        public bool isLoadLayout;
        public bool[] LoadLayoutOpt;

        #endregion Fields 

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpParams;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox grpList;
        private System.Windows.Forms.ListBox lstParam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.GroupBox grpTiming;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.TextBox txtFixedDepth;
        private System.Windows.Forms.ComboBox cbxLayerOpt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.Label lblLayer;
        private System.Windows.Forms.GroupBox grpClass;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.ComboBox cbxToxOpt;
        private System.Windows.Forms.Label lblToxOpt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grpDO;
        private System.Windows.Forms.RadioButton rdAnoxicVolume;
        private System.Windows.Forms.RadioButton rdStaturation;
        private System.Windows.Forms.RadioButton rdConcentration;
        private System.Windows.Forms.TextBox txtDOCutoff;
        private System.Windows.Forms.Label lblDOCutoff;
        private System.Windows.Forms.GroupBox grpIrrad;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtIrradianceDepth;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkTotalClasses;
        private System.Windows.Forms.Label label3;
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
        private System.Windows.Forms.DataGridView dgvCells;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripButton2;
        private System.Windows.Forms.ToolStripTextBox txtCellCnt;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grbSeries;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxSeries;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxStopDate;
        private System.Windows.Forms.Label lblSeriesParams;
        private System.Windows.Forms.ComboBox cbxSeriesParams;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupDiagenesis;
        private System.Windows.Forms.ComboBox cbxSedSD;
        private System.Windows.Forms.Label lblSedSD;
        private System.Windows.Forms.CheckBox chkAddWS_BLEV;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkSameGrid;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.CheckBox chkCompareModel;
        private System.Windows.Forms.ComboBox cbxCompareModel;
        private System.Windows.Forms.Label lblModels;
        private System.Windows.Forms.GroupBox grpBioOptions;
        private System.Windows.Forms.ComboBox cbxAlgClass;
        private System.Windows.Forms.ComboBox cbxWQUnitOpt;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox chkTolPhyto;
        private System.Windows.Forms.CheckBox chkTolAttached;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txbPathName;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox grbDataFile;
        private System.Windows.Forms.CheckBox chkAvgCells;
        private System.Windows.Forms.ComboBox cbxCompareOptions;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColL;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColI;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJ;
        private GridViewCheckBoxColumn colUse;
        private System.Windows.Forms.GroupBox grpIceOption;
        private System.Windows.Forms.CheckBox chkIncludeIce;
        private EVRALIX.WQCombo cbxParameters;

        #endregion Controls

        #region Properties (3) 

        /// <summary>
        /// The model cell array
        /// </summary>
        public System.Collections.Generic.List<EVRALIX.EFDC.Cell> ListCell
        {
            // Setting the list does not refresh the grid; the grid reflects it only after
            // BindCelGrid runs again.
            get { return m_listCells; }
            set { m_listCells = value; }
        }

        /// <summary>
        /// The model to work with
        /// </summary>
        public EVRALIX.EFDC.Model Model
        {
            get { return m_model; }
        }
        /// <summary>
        /// Indicate the Encapsulated EFDCChart
        /// </summary>
        public EFDCChart EEChart
        {
            // Returns the chart given to the constructor, or null when it was omitted.
            get { return m_chart; }
        }

        #endregion Properties 

        /// <summary>
        /// One row object per entry of m_listCells, in the same order; dvgData2SelCells relies on
        /// grid row i matching element i.
        /// </summary>
        private List<SelCell> SelCells;

        /// <summary>
        /// Wraps SelCells so the grid sees the same objects through m_celldatasource.
        /// </summary>
        protected BindingList<SelCell> m_bsCells = new BindingList<SelCell>();
        protected BindingSource m_celldatasource = new BindingSource();
        private EFDCChart m_chart;
        #region Other: constructor, dispose and registry (5) 
        /// <summary>
        /// Pixel margin added to the right of the parameter group when the constructor sets the
        /// form width.
        /// </summary>
        private int border = 24;
        private int gap = 6;
        private int titleHeight = 45;
        /// <summary>
        /// Default composition for model comparison; its integer value is used as the index into
        /// cbxCompareOptions, so the enum order must match the list of descriptions.
        /// </summary>
        private ComposeType m_kind = ComposeType.Addition;

        /// <summary>
        /// constructor
        /// </summary>
        public frmExtractTS()
        {
            // Must run before any control is touched, because every later line uses
            // designer-created controls.
            InitializeComponent();
            base.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            SetToolTips();
            //-------------------------------------------------
            dgvCells.AutoGenerateColumns = false;
            dgvCells.TopLeftHeaderCell.Value = "No.";

            // The toolbar sizing in AddControls is deferred to Load, so it runs when the form is
            // about to be shown rather than during construction.
            this.Load += frm_Load;
        }

        private void BindCelGrid()
        {
            int id = 0;
            if (m_listCells == null) return;
            SelCells = new List<SelCell>();
            foreach (EFDC.Cell c in m_listCells)
            {
                id++;
                SelCell vc = new SelCell();
                vc.ID = id;
                vc.IsUsed = false;

                if (c != null)
                {
                    vc.L = c.ID + 1;
                    vc.I = (int)c.Col;
                    vc.J = (int)c.Row;
                    vc.IsUsed = true;
                }
                SelCells.Add(vc);
            }

            //Binding List
            m_bsCells = new BindingList<SelCell>(SelCells);
            // Create a new binding source that uses the binding list as a data source.
            m_celldatasource.DataSource = m_bsCells;
            // Bind the Datagridview to the binding source
            dgvCells.DataSource = null;
            // The data source is cleared before being set again so the grid rebuilds its rows even
            // when the same BindingSource instance is reused.
            dgvCells.DataSource = m_celldatasource;

            dgvCells.RefreshEdit();

            // Shows the row count in the toolbar box; the edit handler refreshes it after each
            // change.
            txtCellCnt.Text = dgvCells.RowCount.ToString(); ;
        }

        private void dgvCells_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing control is reused between edits, so the handler is removed before being
            // added to keep it attached only once.
            e.Control.KeyPress -= new KeyPressEventHandler(NumericCheck);
            e.Control.KeyPress += new KeyPressEventHandler(NumericCheck);
        }

        /// <summary>
        /// Filters keys typed into grid cells: digits and control keys pass, and any other
        /// character, including a minus sign, is rejected. A '.' or ',' typed into a text cell is
        /// replaced by the current culture's decimal separator and rejected if the text already has
        /// one. With a German culture, typing '.' inserts ','. For a sender that is not a text
        /// editing control, '.' and ',' fall through to the last line and are rejected.
        /// </summary>
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            var txt = sender as DataGridViewTextBoxEditingControl;

            if (txt != null)
            {
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    e.Handled = txt.Text.Contains(e.KeyChar);
                    return;
                }
            }
            e.Handled = !Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar);
        }

        /// <summary>
        /// Copies only the checkbox state from grid row i to list element i, up to the shorter of
        /// the two; a null checkbox value counts as unchecked.
        /// </summary>
        private void dvgData2SelCells( ref List<SelCell> lCells)
        {
            for (int i = 0; i < dgvCells.Rows.Count && i < lCells.Count; i++)
            {
                DataGridViewRow row = dgvCells.Rows[i];
                lCells[i].IsUsed = row.Cells["colUse"].Value != null ? (bool)row.Cells["colUse"].Value : false;
            }
        }

        private void dgvCells_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count < 1 || bloading) return;

            DataGridViewRow row = dgvCells.Rows[e.RowIndex];

            // The guard is raised before the sibling cells are written, because each of those
            // writes fires this handler again.
            bloading = true;

            if (e.ColumnIndex == row.Cells["ColL"].ColumnIndex) //selL column edit
            {
                if (m_model == null) return;
                // Converts the 1-based L shown in the grid to the 0-based index the grid lookup
                // takes; a null L looks up index 0.
                int lidx = row.Cells["ColL"].Value != null ? Common.Utilities.ParseInt(row.Cells["ColL"].Value.ToString(), 0) - 1 : 0;
                EFDC.Cell c = m_model.Grid.Cell(lidx);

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
            else if (e.ColumnIndex == row.Cells["ColI"].ColumnIndex) //selI column edit
            {
                if (m_model == null) return;
                int icol = row.Cells["ColI"].Value != null ? Common.Utilities.ParseInt(row.Cells["ColI"].Value.ToString(), 0):0;
                int jrow = row.Cells["colJ"].Value != null ? Common.Utilities.ParseInt(row.Cells["colJ"].Value.ToString(), 0):0;
                EFDC.Cell c = m_model.Grid.Cell(icol, jrow);

                if (c == null)
                {
                    row.Cells["ColL"].Value = 0;
                    row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = c.ID + 1;
                    row.Cells["colUse"].Value = true;
                }
            }
            else if (e.ColumnIndex == row.Cells["colJ"].ColumnIndex) //selJ column edit
            {
                if (m_model == null) return;
                int icol = row.Cells["ColI"].Value != null ? Common.Utilities.ParseInt(row.Cells["ColI"].Value.ToString(), 0) : 0;
                int jrow = row.Cells["colJ"].Value != null ? Common.Utilities.ParseInt(row.Cells["colJ"].Value.ToString(), 0) : 0;
                EFDC.Cell c = m_model.Grid.Cell(icol, jrow);

                if (c == null)
                {
                    row.Cells["ColL"].Value = 0;
                    row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = c.ID + 1;
                    row.Cells["colUse"].Value = true;
                }
            }

            // Renumbers the first column with the row's 1-based position after every edit.
            row.Cells[0].Value = row.Index + 1;

            bloading = false;
            txtCellCnt.Text = dgvCells.RowCount.ToString(); ;
        }


        private void dgvCells_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        //copy & paste with ctrl + c + v
        private static void PasteFromClipboard(DataGridView dgv)
        {

            // Pastes tab-separated clipboard text starting at the current cell: lines split on
            // '\n' go down the rows, and cells split on '\t' go across the columns. Pasting stops
            // at the last row or the first empty line, and values past the last column are
            // dropped. Only writable cells with a non-null value are changed; each is converted to
            // the column's ValueType and marked in tomato. A cell whose text already equals the
            // pasted text is counted in iFail.
            try
            {
                string s = Clipboard.GetText();
                string[] lines = s.Split('\n');
                int iFail = 0;
                int iRow = dgv.CurrentCell.RowIndex;
                int iCol = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell oCell;
                foreach (string line in lines)
                {
                    if (iRow >= dgv.RowCount || line.Length <= 0) break;
                    string[] sCells = line.Split('\t');
                    for (int i = 0; i < sCells.GetLength(0); ++i)
                    {
                        if (iCol + i >= dgv.ColumnCount) break;
                        oCell = dgv[iCol + i, iRow];
                        if (!oCell.ReadOnly && oCell.Value != null)
                        {
                            if (oCell.Value.ToString() != sCells[i])
                            {
                                // Convert.ChangeType raises FormatException for unparsable text,
                                // which the catch below turns into a message; other conversion
                                // exceptions are not caught here.
                                oCell.Value = Convert.ChangeType(sCells[i], oCell.ValueType);
                                oCell.Style.BackColor = System.Drawing.Color.Tomato;
                            }
                            else iFail++;
                        }
                    }
                    iRow++;
                    if (iFail > 0) Common.SystemHelpers.DialogService.Show(string.Format("{0} updates failed due to read only column setting", iFail));
                }
            }
            catch (FormatException)
            {
                Common.SystemHelpers.DialogService.Show("The data you pasted is in the wrong format for the cell");
            }
        }


        private void dgvCells_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgvCells_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void dgvCells_KeyUp(object sender, KeyEventArgs e)
        {
            // An empty grid is skipped because there is no row to paste into.
            if (dgvCells.Rows.Count == 0) return;

            // Ctrl+V is handled on key release and handed to the shared grid helper together with
            // this grid.
            if (e.Control && e.KeyValue == 86)//"ctrl + v"
            {
                Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvCells, null);
            }
        }

        /// <summary>
        /// construct a new instance of frmExtractTS
        /// </summary>
        /// <param name="parent">the parent form to display</param>
        /// <param name="manager">the model manager</param>
        /// <param name="model">the model to work with</param>
        /// <param name="layers">the chart layer for parameters</param>
        /// <param name="chart">the Chart datalink</param>
        /// <param name="ListCells">a list of cells</param>
        /// <param name="VPTS">bool if true vertical profile else time series</param>
        public frmExtractTS(System.Windows.Forms.Form parent, 
                            EVRALIX.EFDC.ModelManager manager,
                            EVRALIX.EFDC.Model model, 
                            EVRALIX.EFDC.EFDCLayerManager layers, 
                            EFDCChart chart = null, 
                            System.Collections.Generic.List<EVRALIX.EFDC.Cell> ListCells = null,
                            bool VPTS = false):this()
        {
            // Chains to the parameterless constructor so the controls exist. model and manager
            // must not be null, since RunID and Models are read directly below.
            m_manager = manager;
            m_model = model;
            m_layers = layers;
            m_chart = chart;

            m_parent = parent;
            isVPPlot = VPTS;
            // The data-file and timing groups share the same slot; only one of them is made
            // visible, depending on the mode.
            grbDataFile.Top = grpTiming.Top;
            
            if (VPTS)
                this.Text = "Vertical Profiles";
            else
                this.Text = "Extract Time Series Data";
            m_listCells = ListCells;
            //bind cell grid
            BindCelGrid();

            //Bind Models
            txtModel.Text = m_model.RunID;
            //-------Bind CompareModels
            List<object> comparelist = new List<object>();
            // The current model is excluded by reference comparison, so only other loaded models
            // can be chosen for comparison.
            foreach (EVRALIX.EFDC.Model tModel in m_manager.Models)
            {
                if (tModel != model)
                {
                    comparelist.Add(tModel);
                }
            }
            cbxCompareModel.DataSource = comparelist;
            chkCompareModel.Checked = false;
            // Comparison can be switched on only when more than one model is loaded; the combos
            // and the same-grid box start disabled because the checkbox starts unchecked.
            chkCompareModel.Enabled = m_manager.Models.Count > 1;
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.DataSource = EVRALIX.Common.Utilities.GetDescriptionOfType(typeof(EFDC.ComposeType));
            try
            {
                // The empty catch lets the form open with no option selected if m_kind's value is
                // outside the description list.
                cbxCompareOptions.SelectedIndex = (int)m_kind;
            }
            catch
            {
            }
            chkSameGrid.Checked = true;
            chkSameGrid.Enabled = chkCompareModel.Checked;
            //------------
            grbDataFile.Visible = isVPPlot;
            grpTiming.Visible = !isVPPlot;
            
            btnUpdate.Visible = false;

            BindGroups();

            if (m_layers != null)
            {
                // The parameter list is bound only when a layer manager was given and it already
                // holds layers; otherwise lstParam keeps its designer state.
                if (m_layers.Layers.Count > 0)
                    lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            }

            if (!isVPPlot)
            {
                // Prefers the saved result times, using their first and last values; without
                // results it falls back to the run's begin and end times. For example, Times [0.0
                // … 30.0] gives the texts 0.000000 and 30.000000, and the date boxes show DateBase
                // plus 0 and plus 30 days.
                if (m_model.Results.Times != null && m_model.Results.Times.Length > 0)
                {
                    TimeStart = m_model.Results.Times[0];
                    TimeEnd = m_model.Results.Times[m_model.Results.Times.Length - 1];
                }
                else
                {
                    TimeStart = m_model.Timing.TBEGIN;
                    TimeEnd = m_model.Timing.TEND;
                }

                tbxTimeStart.Text = TimeStart.ToString("F6");
                tbxTimeStop.Text = TimeEnd.ToString("F6");
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(TimeStart).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
                tbxStopDate.Text = m_model.Timing.DateBase.AddDays(TimeEnd).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
            }

            // The parameter group takes the timing group's width, and the form is sized to end one
            // border past it.
            grpParams.Width = grpTiming.Width;
            this.Width = grpParams.Left + grpParams.Width + border;
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }
        /// <summary>
        /// Sizes the toolbar icons to 1.5 times the font height plus the strip's vertical margin.
        /// For example, a FontHeight of 13 gives (int)19.5 = 19 pixels plus that margin. Any
        /// exception is reported to Sentry and swallowed, so a sizing failure does not stop the
        /// form from loading.
        /// </summary>
        public void AddControls()
        {
            try
            {
                this.CreateGraphics();
                var size = (int)(this.FontHeight * 1.5) + toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(size, size);
                toolStrip1.Height = size + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception exc)
            {
                Sentry.SentrySdk.CaptureException(exc);
            }
        }

        private void SetToolTips()
        {
            toolTip1.SetToolTip(this.btnUp, "Move selected parameter to up");
            toolTip1.SetToolTip(this.btnDown, "Move selected parameter to down");
            toolTip1.SetToolTip(this.btnLoad, "Load layout settings form a File");
            toolTip1.SetToolTip(this.btnSave, "Save the Current layout settings to a File");
            toolTip1.SetToolTip(this.btnDelete, "Delete the Current selected parameter");
            toolTip1.SetToolTip(this.btnUpdate, "Update all the current settings to the current selected parameter");
            toolTip1.SetToolTip(this.btnAdd, "Add parameter to plot");
        }

        #endregion Other: constructor, dispose and registry 


        /// <summary>
        /// Fills the layer-option combo with enum-to-description pairs for the given group.
        /// Water-column-style groups get five options, the sediment bed three, and velocities two;
        /// any other group leaves the previous list in place. The combo displays the description
        /// and returns the enum as its value.
        /// </summary>
        public void BindLayerOption(Common.Enums.Group group)
        {
            //---------
            cbxLayerOpt.DisplayMember = "Value";
            cbxLayerOpt.ValueMember = "Key";

            switch (group)
            {
                case Common.Enums.Group.WaterColumn:
                case Common.Enums.Group.WaterQuality:
                case Common.Enums.Group.Thermal:
                case Common.Enums.Group.Hydrodynamics:
                case Common.Enums.Group.LPT:
                case Common.Enums.Group.EFDCArrays:
                    Dictionary<WCOption, string> dic = new Dictionary<WCOption, string>();
                    dic.Add(WCOption.DepthAveraged, Common.Utilities.GetDescription(WCOption.DepthAveraged));
                    dic.Add(WCOption.SpecificLayer, Common.Utilities.GetDescription(WCOption.SpecificLayer));
                    dic.Add(WCOption.FixedDepth, Common.Utilities.GetDescription(WCOption.FixedDepth));
                    dic.Add(WCOption.FixedElevation, Common.Utilities.GetDescription(WCOption.FixedElevation));
                    dic.Add(WCOption.BotLay, Common.Utilities.GetDescription(WCOption.BotLay));
                    cbxLayerOpt.DataSource = new BindingSource( dic, null);
                    break;
                case Common.Enums.Group.SedimentBed:
                    Dictionary<BedOption, string> dic3 = new Dictionary<BedOption, string>();
                    dic3.Add(BedOption.SpecificLayer, Common.Utilities.GetDescription(BedOption.SpecificLayer));
                    dic3.Add(BedOption.AllLays, Common.Utilities.GetDescription(BedOption.AllLays));
                    dic3.Add(BedOption.TopLay, Common.Utilities.GetDescription(BedOption.TopLay));
                    cbxLayerOpt.DataSource = new BindingSource(dic3, null);
                    break;
                case Common.Enums.Group.Velocities:
                    Dictionary<WCOption, string> dic4 = new Dictionary<WCOption, string>();
                    dic4.Add(WCOption.DepthAveraged, Common.Utilities.GetDescription(WCOption.DepthAveraged));
                    dic4.Add(WCOption.SpecificLayer, Common.Utilities.GetDescription(WCOption.SpecificLayer));
                    cbxLayerOpt.DataSource = new BindingSource(dic4, null);
                    break;
            }
        }
        /// <summary>
        /// Loads the quantity groups for the current mode: the vertical-profile set when isVPPlot
        /// is true, otherwise the time-series set. An empty set clears the combo. GetSelectedGroup
        /// is called on every path that gets past the null-model check, including the empty ones.
        /// </summary>
        private void BindGroups()
        {
            if (m_model == null)
                return;

            if (isVPPlot)
            {
                cbxGroups.DataSource = new BindingSource(m_model.Parameters.QuantityGroupsVP(), null);
                if (m_model.Parameters.QuantityGroupsVP().Count < 1)
                {
                    cbxGroups.DataSource = null;
                    GetSelectedGroup();
                    return;
                }
            }
            else
            {
                cbxGroups.DataSource = new BindingSource(m_model.Parameters.QuantityGroupsTS(), null);
                if (m_model.Parameters.QuantityGroupsTS().Count < 1)
                {
                    cbxGroups.DataSource = null;
                    GetSelectedGroup();
                    return;
                }
            }

            // The display and value members name the key/value pair properties, so each group
            // shows its text and yields its key.
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";
            GetSelectedGroup();
        }
        /// <summary>
        /// Fills the class combo only when the model has sediment classes and a sediment module;
        /// otherwise the combo is left untouched. SedZLJ and AQ models list every class. Other
        /// models treat the first NSED classes as cohesive and the rest as non-cohesive, and
        /// include each class only if its family is enabled. For example, with NSED = 2, five
        /// classes, cohesives disabled and non-cohesives enabled, classes 2, 3 and 4 are listed.
        /// </summary>
        private void BindSedimentClass()
        {
            if (m_model.NSXD > 0 && m_model.SedimentModule != null)
            {
                List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase> listSeds = new List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase>();
                List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase> allSeds = m_model.SedimentModule.Classes;

                if (m_model.SedimentModule.IsSedZLJ || m_model.isAQModel) //show all
                {
                    listSeds.AddRange(allSeds.ToList());
                }
                else
                {
                    for (int i = 0; i < allSeds.Count; i++)
                    {
                        if (m_model.SedimentModule.SedOrg.Cohesives.Enabled && i < m_model.NSED)
                        {
                            listSeds.Add(allSeds[i]);
                        }
                        else if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled && i >= m_model.NSED)
                        {
                            listSeds.Add(allSeds[i]);
                        }
                    }
                }

                cbxClass.DataSource = listSeds;
            }
        }
    }

}
