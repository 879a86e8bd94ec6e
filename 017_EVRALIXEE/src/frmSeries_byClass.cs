/*
 * Edits the time series for each class of one boundary data type: dissolved, sediment, water
 * quality, deposition and tracer series. The constructor binds icons, stores the model, type and
 * requested class, gets the quantity and units, and sets the window caption from the type.
 * BindData copies the caller's list into Data, picks the active series and class, and calls
 * ShowData. ShowData records each series' stored form the first time it is seen and syncs the view
 * controls and grids. GetData writes the edits back, and turns a weighting series into one column
 * per layer when its layers no longer share a profile. m_ready stays false until binding ends, so
 * change handlers ignore updates the code makes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;
using Sentry;

using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX.EE
{
    public partial class frmSeries_byClass : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        protected DataSeriesType m_type;
        protected string Title = "";
        /// <summary>
        /// The list passed to BindData, kept apart from Data, which holds the working copies.
        /// </summary>
        protected object m_origin;
        /// <summary>
        /// Class requested by the caller; -1 means none, and BindData then leaves m_class
        /// unchanged.
        /// </summary>
        protected int m_iClass = -1;
        /// <summary>
        /// Built by CopyData from the caller's list, skipping null entries. Entries are clones,
        /// except at or above MAX_TIME_SERIES_FILE_SIZE or when Clone throws; then they are the
        /// caller's own objects.
        /// </summary>
        public List<ConcentrationDataSeries> Data;
        public ConcentrationDataSeries m_active;
        protected int m_index;
        protected DataTable m_table;
        protected DataTable m_params;
        /// <summary>
        /// Selected class index, refreshed by ShowData through GetClassIdx. The layer split checks
        /// and GetWQParID read it.
        /// </summary>
        protected int m_class;
        /// <summary>
        /// False until BindData finishes. SyncViewToSeries clears it for a moment while it sets
        /// controls.
        /// </summary>
        protected bool m_ready;
        protected int m_modified;
        protected Parameter m_par;
        /// <summary>
        /// Filled through an out argument of SeriesQuantity in the constructor.
        /// </summary>
        protected Units[] m_units;
        private int ColCnt;
        /// <summary>
        /// Backs the read-only SeriesTotalOrNameChanged property.
        /// </summary>
        private bool isSerialTotalOrNameChanged = false;
        private bool isAllClasses = false;
        /// <summary>
        /// Gets whether name or total changes for all classes were made
        /// </summary>
        public bool SeriesTotalOrNameChanged { get { return isSerialTotalOrNameChanged; } }

        private int selectedRowIdx = -1;


        protected bool[] Series;
        protected bool[] layers;
        protected bool changeformat;
        protected int lyrOpt = -1;
        protected int ClsOpt = 2;
        protected bool m_compact;
        private bool m_compactSplits;
        private bool m_splitsEdited;

        // Series that have already been shown a "lost your split" warning, so switching classes or
        // layers does not warn about the same series again while the dialog is open.
        private readonly HashSet<ConcentrationDataSeries> m_demotionWarned = new();

        // The form each series is saved in, captured as it is read from the project.
        private readonly Dictionary<ConcentrationDataSeries, bool> m_formAsRead = new();

        /// <summary>
        /// Designer-created container and controls; InitializeComponent creates and lays them out.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private ComboBox cbxClass;
        private Label label2;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCopy;
        private ToolStripButton btnPaste;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnAdd;
        private ToolStripButton btnSubtract;
        private ToolStripButton btnMult;
        private ToolStripButton btnDiv;
        private ToolStripTextBox txbValue;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnExport;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnAssign;
        private ComboBox cbxDataSeries;
        private ToolStripButton btnSmooth;
        private ToolStripSeparator toolStripSeparator4;
        private TextBox txtSeriesCount;
        private Label label3;
        private NumericUpDown nudSeriesIndex;
        private Label label5;
        private Button btnRemoveSeries;
        private Button btnAddSeries;
        private TextBox txtSeriesName;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtTotal;
        private TabPage tabParameter;
        private DataGridView dgvParam;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private TabPage tabGeneral;
        private Panel panel4;
        private TextBox tbxHeader;
        private TabPage tabColumns;
        private DataGridView dgvColumns;
        private TabPage tabData;
        private DataGridView dgvData;
        private TabControl tabControl1;
        private Panel panel2;
        private ToolStripSplitButton btnPlot;
        private ToolStripMenuItem btnCurrentView;
        private ToolStripMenuItem btnViewOptions;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private ToolStripButton btnImport;
        private NumericUpDown nudClassIndex;
        private ToolStripDropDownButton btnDelete;
        private ToolStripMenuItem deleteSelectedRowsToolStripMenuItem;
        private ToolStripMenuItem deleteAllRowsToolStripMenuItem;
        private Button btnCopySeries;
        private ToolTip toolTip1;
        private ToolStripDropDownButton btnInsert;
        private ToolStripMenuItem insertBlankRowToolStripMenuItem;
        private ToolStripMenuItem insertRowToolStripMenuItem;
        private ToolStripMenuItem insertMultipleRowsToolStripMenuItem;
        private CheckBox chkMassLoading;
        private CheckBox chkViewAllLayer;
        private Label lblStoredAs;
        private ComboBox cbxStoredAs;

        #region Constructor / Destructors

        /// <summary>
        /// Initializes a new instance of the frmSeries_byClass class.
        /// </summary>
        public frmSeries_byClass(Form parent, Model model, DataSeriesType type, Units unit = null, int iClass = -1)
        {
            // Must run first so the controls passed to Icons.Bind below already exist.
            InitializeComponent();
            Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnSubtract, "subtract"),
                (btnMult, "operator-multiply"),
                (btnDiv, "operator-divide"),
                (btnAssign, "operator-equals"),
                (btnPlot, "plot"),
                (btnCurrentView, "waveform"),
                (btnSmooth, "waveform"),
                (btnImport, "import"),
                (btnExport, "export"),
                (btnAdd, "add"),
                (btnViewOptions, "view-options"));
            // The first entry spells out the tuple type, so each entry carries a palette colour as
            // (Component, string, Color?).
            Icons.Bind(this, ValueTuple.Create<System.ComponentModel.Component, string, System.Drawing.Color?>(btnInsert, "add-row", IconPalette.Positive),
                                                    (insertBlankRowToolStripMenuItem, "insert-row-blank", IconPalette.Positive),
                                                    (deleteSelectedRowsToolStripMenuItem, "delete", IconPalette.Destructive),
                                                    (deleteAllRowsToolStripMenuItem, "remove", IconPalette.Destructive),
                                                    (insertRowToolStripMenuItem, "add-row", IconPalette.Positive),
                                                    (insertMultipleRowsToolStripMenuItem, "insert-rows-multiple", IconPalette.Positive),
                                                    (btnDelete, "delete", IconPalette.Destructive));
            Icons.ApplyDialogIcon(this);

            m_parent = parent;
            m_model = model;
            m_type = type;
            m_iClass = iClass;

            // Gives the edited parameter and fills Title and m_units through out arguments. The
            // local title below only sets the window caption.
            m_par = EFDC_Data.SeriesQuantity(m_model, m_type, out Title, out m_units);

            string title = "";
            switch (m_type)
            {
                case DataSeriesType.Tracers:
                    title = "Tracer Time Series";
                    break;

                // Both sediment types share one caption, and it drops "Cohesive" when the model
                // uses SedZLJ.
                case DataSeriesType.SedimentTimeSeries:
                case DataSeriesType.CohesiveSediments:
                    title = m_model.SedimentModule.IsSedZLJ ? "Sediment Time Series" : "Cohesive Sediment Time Series";
                    break;

                case DataSeriesType.NonCohesiveSediments:
                    title = "Non-Cohesive Sediment Time Series";
                    break;

                case DataSeriesType.ChemicalFateandTransport:
                    title = "Chemical Fate Time Series";
                    break;

                case DataSeriesType.DryDeposition:
                    title = "Dry Deposition Flux Time Series";
                    break;

                case DataSeriesType.WetDeposition:
                    title = "Wet Deposition Flux Time Series";
                    break;

                case DataSeriesType.WaterQuality:
                    title = "Water Quality Time Series";
                    break;

                // Any type not listed gets the generic caption.
                default:
                    title = "Boundary Data Series";
                    break;
            }

            Text = title;
            // Toolbar sizing is put off to Load, when the form's font metrics apply.
            this.Load += frm_Load;
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        public void AddControls()
        {
            try
            {
                // Makes sure the window handle exists before the toolbar is measured.
                this.CreateGraphics();
                // The icon size follows the font. For example, FontHeight 16 gives 24, and a
                // vertical margin of 4 leaves 20 pixels square.
                int imgSize = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(imgSize, imgSize);
                // Redraws the bound icons at the new scaling size.
                Icons.Refresh(this);
                toolStrip1.Height = imgSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                // A failure is reported to Sentry and the dialog still opens with its designer
                // sizing.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Fill makes the columns of all three grids share their grid's width.
        /// </summary>
        private void ResizeDataGridColumn()
        {
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvParam.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Mirrors the header box. ShowData overwrites it with the header for the series type.
        /// </summary>
        public string Header
        {
            get { return tbxHeader.Text; }
            set { tbxHeader.Text = value; }
        }

        /// <summary>
        /// Entry point after construction; the caller must call it before the form shows any
        /// series.
        /// </summary>
        public void BindData<T>(List<T> data, int serId = 0) where T : ConcentrationDataSeries
        {
            // A null list leaves the form unbound and m_ready false.
            if (data == null) { return; }

            Cursor.Current = Cursors.WaitCursor;
            m_origin = data;
            // Null entries are skipped, so Data can be shorter than data.
            this.CopyData<T>(data, ref this.Data);
            // An out-of-range serId falls back to the first series. For example, serId 7 with 3
            // series gives index 0.
            m_index = (serId < 0 || serId >= data.Count) ? 0 : serId;
            // Guards the case where skipped nulls made Data shorter than data; m_active then keeps
            // its earlier value.
            if (m_index < this.Data.Count)
            {
                m_active = this.Data[m_index];
            }

            BindDataToCbxClass();
            // The caller's class overrides m_class; otherwise m_class keeps its earlier value, 0
            // for a new form.
            if (m_iClass != -1)
            {
                m_class = m_iClass;
            }

            // The class is selected only when it fits the list. For example, m_class 4 with 3
            // items leaves the selection unchanged.
            if (cbxClass.Items.Count > 0 && m_class < cbxClass.Items.Count)
            {
                cbxClass.SelectedValue = m_class;
            }

            // Binding Data lets SelectedItem below find m_active among the same objects.
            cbxDataSeries.DataSource = this.Data;
            if (this.Data.Count > 0)
            {
                cbxDataSeries.SelectedItem = m_active;
                // Maximum is raised before Value is set, because NumericUpDown throws when Value
                // exceeds Maximum.
                nudSeriesIndex.Maximum = this.Data.Count;
                nudSeriesIndex.Value = cbxDataSeries.SelectedIndex + 1;
                // ShowData reads the class from cbxClass, so the class is selected before this
                // call.
                ShowData(m_active);

                // If serId is not -1, then set nudSeriesIndex.Value to serId + 1.  Otherwise, 
                // set it to 1.
                if (serId != -1)
                {
                    // With serId 2 and five series the spinner shows 3. A serId of -1 was clamped
                    // to index 0 above, so the next branch also shows 1.
                    nudSeriesIndex.Value = m_index + 1;
                }
                else if (this.Data.Count >= 1)
                {
                    nudSeriesIndex.Value = 1;
                }
                else
                {
                    nudSeriesIndex.Value = 0;
                }
                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else
            {
                // Value is lowered before Maximum so it never exceeds the new maximum.
                nudSeriesIndex.Value = 0;
                nudSeriesIndex.Maximum = 0;
                txtSeriesName.Text = string.Empty;
                dgvData.DataSource = null;
                dgvData.Refresh();
                m_active = null;
                btnImport.Enabled = false;
                btnExport.Enabled = false;
            }

            // With no active series the mass loading box shows unchecked.
            chkMassLoading.Checked = m_active?.MassLoading ?? false;

            nudSeriesIndex.Maximum = this.Data.Count;
            txtSeriesCount.Text = this.Data.Count.ToString();
            // From here control events may act on the bound data.
            m_ready = true;
            Cursor.Current = Cursors.Default;
        }

        public void CopyDataWQ(List<ConcentrationDataSeries> source, ref List<ConcentrationDataSeries> dest)
        {
            // Counts only non-null sources, so the first kept series gets 1.
            int colCnt = 0;

            dest = new List<ConcentrationDataSeries>();
            foreach (ConcentrationDataSeries series in source)
            {
                if (series == null)
                {
                    continue;
                }

                ConcentrationDataSeries nSeries = new ConcentrationDataSeries(DataSeriesType.WaterQuality,
                                                                              series.ColCnt,
                                                                              series.ClassCnt,
                                                                              ++colCnt,
            false);

                // The size depends only on the model and the series type.
                float fileSize = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, series.Type);

                try
                {
                    // At or above MAX_TIME_SERIES_FILE_SIZE no clone is made. The source series
                    // itself is added in its place.
                    if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                    {
                        nSeries = series.Clone() as ConcentrationDataSeries;
                    }
                    else
                    {
                        nSeries = series;
                    }
                }
                catch
                {
                    // If Clone throws, the source object itself is used, so edits go straight into
                    // the caller's series.
                    nSeries = series;
                }

                dest.Add(nSeries);
            }
        }

        public void CopyData<T>(List<T> source, ref List<ConcentrationDataSeries> dest)
            where T : ConcentrationDataSeries
        {
            // dest is replaced with a new list, so the list the caller held before is not changed.
            dest = new List<ConcentrationDataSeries>();
            foreach (T series in source)
            {
                if (series == null)
                {
                    continue;
                }

                ConcentrationDataSeries nSeries = new ConcentrationDataSeries(series.Type, series.ColCnt, series.ClassCnt, 0, false);

                float fileSize = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, series.Type);

                try
                {
                    if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                    {
                        nSeries = series.Clone() as ConcentrationDataSeries;
                    }
                    else
                    {
                        nSeries = series as ConcentrationDataSeries;
                    }
                }
                catch
                {
                    // If Clone throws, the source object itself is used, so edits reach the
                    // caller's series directly.
                    nSeries = series as ConcentrationDataSeries;
                }

                dest.Add(nSeries);
            }
        }

        /// <summary>
        /// Enables or disables controls based on whether the dataset has any series
        /// </summary>
        private void SetActiveControls()
        {
            // A null Data gives false, because the lifted comparison null > 0 is false.
            bool hasSeries = Data?.Count > 0;

            cbxDataSeries.Enabled = hasSeries;
            nudSeriesIndex.Enabled = hasSeries;
            txtSeriesName.Enabled = hasSeries;

            chkViewAllLayer.Enabled = hasSeries;

            cbxClass.Enabled = hasSeries;
            nudClassIndex.Enabled = hasSeries;

            chkMassLoading.Enabled = hasSeries;

            // Button panel
            btnCopySeries.Enabled = hasSeries;
            btnRemoveSeries.Enabled = hasSeries;
            // The whole edit toolbar is switched off when there are no series.
            toolStrip1.Enabled = hasSeries;
        }

        /// <summary>
        /// Populates the active data table with this series
        /// </summary>
        /// <remarks>The form each series is saved in is captured once, the first time it is shown.</remarks>
        public void ShowData(ConcentrationDataSeries series)
        {
            // A null series is ignored and m_active keeps its value.
            if (series == null) { return; }

            m_active = series;

            // Only the first visit records IsWeighting, so later changes to the form leave the
            // recorded value in place.
            if (!m_formAsRead.ContainsKey(series))
            {
                m_formAsRead[series] = series.IsWeighting;
            }

            chkMassLoading.Checked = series.MassLoading;

            // Refreshed before the sync below, because the layer split checks there use m_class.
            m_class = GetClassIdx();
            SetActiveControls();

            // Sets the layer view and stored-as controls while change handlers are held off.
            SyncViewToSeries(series);

            // rebind to this series
            ShowValues(series);
            ShowFormats(series);
            ShowParameters(series);

            // Replaces any edit in the header box with the header for this model and series type.
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, series.Type);
            UpdateFormats();
            txtSeriesName.Text = m_active.Name;
        }

        /// <summary>
        /// Sets the data (corresponds to # OK button)   
        /// </summary>
        /// <returns>false when there is no series or the formats are invalid</returns>
        public bool GetData(ConcentrationDataSeries series)
        {
            // With no series nothing is committed or read, and the caller gets false.
            if (series == null)
            {
                return false;
            }
            // Runs before the format check and value reads below.
            CommitEditedSplits();

            // Invalid formats stop here, before GetValues writes anything into the series.
            if (!EE_BoundaryDataEdit.CheckFormats(dgvColumns))
            {
                return false;
            }

            GetValues(series);
            GetFormats(series);

            double[] overlap;

            // Tested after GetValues, so the new values decide. Only weighting series are tested;
            // a column-per-layer series is never switched to weighting here.
            if (series.IsWeighting && !TryGetLayerSplits(series, m_class, out overlap))
            {
                // The layers no longer share a vertical profile, so the series is written with
                // one column per layer.
                series.IsWeighting = false;
                ReportLostSplits(series);
            }

            // Parameters are read after the stored form is settled.
            GetParameters(series);
            return true;
        }

        private void ReportLostSplits(ConcentrationDataSeries series)
        {
            // HashSet.Add returns false for a series already warned, so each series gets the
            // message at most once per dialog.
            if (series == null || !m_demotionWarned.Add(series))
            {
                return;
            }

            DialogService.Show(
                $"The values of '{series.Name}' no longer share a single vertical profile, so they can no longer be written as one value per time with layer weightings.\n\n" +
                "The series will be saved with one column per layer.",
                EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// True when the data can be written exactly as one value per time with layer weightings
        /// </summary>
        private bool StoresValueOnly(ConcentrationDataSeries series)
        {
            // Every condition must hold, and TryGetLayerSplits runs only after the others pass.
            // For example, a weighting series with mass loading on returns false, so all layers
            // stay in view.
            return series != null
                && series.IsWeighting
                && !series.MassLoading
                && series.ColCnt > 1
                && series.Weights != null
                && TryGetLayerSplits(series, m_class, out _);
        }

        /// <summary>
        /// A series has to have more than one layer before it can be collapsed at all
        /// </summary>
        private static bool CanCollapse(ConcentrationDataSeries series)
        {
            // A null or single-layer series has nothing to collapse.
            return series != null && series.ColCnt > 1;
        }

        /// <summary>
        /// Makes the two display controls agree with the selected series
        /// </summary>
        /// <remarks>"Show all layers" controls the view only, and is enabled only where there is
        /// something to collapse. "Store value only" reflects the form the series is stored in.</remarks>
        private void SyncViewToSeries(ConcentrationDataSeries series)
        {
            // The earlier value is restored at the end, so during BindData m_ready stays false
            // after the sync.
            bool priorReady = m_ready;
            m_ready = false;   // keep the change handlers from running while these controls are synced

            chkViewAllLayer.Enabled = CanCollapse(series);
            // Unchecked only when the series can be written as one value with weightings. For
            // example, a three-layer weighting series with valid splits starts in the collapsed
            // view.
            chkViewAllLayer.Checked = !StoresValueOnly(series);
            toolTip1.SetToolTip(chkViewAllLayer,
                chkViewAllLayer.Enabled
                    ? "Unchecked, the layers are shown as the single value they come to. This changes the view only, not the form the series is written in."
                    : "This series has one layer, so there is nothing to collapse.");

            // The layers can only be combined where they share one profile.
            bool combine = series != null
                        && !series.MassLoading
                        && series.ColCnt > 1
                        && TryGetLayerSplits(series, m_class, out _);

            cbxStoredAs.Enabled = series != null;
            // Index 1 is the weighting form and 0 the column per layer form, in the order the
            // tooltip describes.
            cbxStoredAs.SelectedIndex = series != null && series.IsWeighting ? 1 : 0;
            toolTip1.SetToolTip(cbxStoredAs, combine
                ? "The form the series is written in. INTYPE 1 writes one value per time and a line of layer weightings; INTYPE 0 writes a column per layer."
                : "The layers of this series do not share one profile, so it can only be written as a column per layer.");

            m_ready = priorReady;
        }

        /// <summary>
        /// Returns the key of the selected class.
        /// </summary>
        private int GetClassIdx()
        {
            try
            {
                // A hidden combo or an empty selection gives class 0.
                if (!cbxClass.Visible || cbxClass.SelectedItem == null)
                {
                    return 0;
                }

                // Items are expected to be KeyValuePair<int, string>; any other item makes the
                // cast throw and the method returns 0.
                KeyValuePair<int, string> it = (KeyValuePair<int, string>)cbxClass.SelectedItem;
                return it.Key;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Only water quality series get an ID; every other type returns an empty string.
        /// </summary>
        private string GetWQParID()
        {
            string parId = "";

            if (m_type == DataSeriesType.WaterQuality)
            {
                PhytoplanktonModule phytoModule = m_model.WQModule.SubModules.Phyto;
                ZooplanktonModule zooModule = m_model.WQModule.SubModules.Zoop;
                int phytoStart = 19;            /* first Phyto class index */
                // Position among the phytoplankton classes. For example, m_class 20 gives 1, and
                // any class below 19 gives a negative value.
                int idxPhyto = m_class - phytoStart;
                // Upper bound for the index check; with no phytoplankton module it is -1, so no
                // index passes.
                int iMaskNumClPhyto = (phytoModule?.Classes.Count ?? 0) - 1;
                // Classes below the phytoplankton block map to an enum value by arithmetic. For
                // example, m_class 5 gives 1709, and m_class 18 gets an extra 1 to give 1723.
                // ToString gives the member name, or the digits when no member has that value.
                if (idxPhyto < 0)
                    parId = ((Parameters)(1704 + ((m_class == 18) ? +1 : 0) + m_class)).ToString();
                else if (phytoModule is not null && m_class >= phytoStart && MathHelpers.IsBetween(idxPhyto, 0, iMaskNumClPhyto))
                {
                    // Matches only when that class is active; an inactive class leaves the ID
                    // empty.
                    for (int i = 0; i < phytoModule.Classes.Count; i++)
                    {
                        if (phytoModule.Classes[i].IsActive && i == idxPhyto)
                        {
                            parId = $"Algae_{i + 1}";
                            break;
                        }
                    }
                }
                else
                {
                    // Zooplankton classes follow the phytoplankton block. With 3 phytoplankton
                    // classes the block starts at 22, so m_class 23 gives "Zoo_2" when that class
                    // is active.
                    int zooStart = phytoStart + (phytoModule?.Classes.Count ?? 0);
                    int idxZoo = m_class - zooStart;
                    // The variable is reused here as the zooplankton upper bound.
                    iMaskNumClPhyto = (zooModule?.Classes.Count ?? 0) - 1;

                    if (zooModule is not null && m_class >= zooStart && MathHelpers.IsBetween(idxZoo, 0, iMaskNumClPhyto))
                    {
                        for (int i = 0; i < zooModule.Classes.Count; i++)
                        {
                            if (zooModule.Classes[i].IsActive && i == idxZoo)
                            {
                                parId = $"Zoo_{i + 1}";
                                break;
                            }
                        }
                    }
                }
            }
            // Empty when no rule above matched.
            return parId;
        }

        #endregion
    }
}
