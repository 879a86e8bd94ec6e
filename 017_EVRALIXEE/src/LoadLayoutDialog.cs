/*
 * Modal WinForms dialog that picks a saved layout or settings INI file and applies it to the
 * window that opened it. The constructor's SetForm matches the file-dialog filter string exactly
 * to choose the visible options, the title, a default file name, the per-model working folder and
 * the recent-file history. The same string (m_filter) later picks branches in btnOK_Click, and the
 * two radio buttons can swap it. On OK the path is checked and an INI reader is opened, preferring
 * an "_updated" copy written by the Paths button. The parent form's own reader is then called with
 * the checkbox options, and recent-file history, calibration options and working folders are
 * saved. Time-series plots also get an editable start/stop range, and because many controls raise
 * events when set from code, several handlers act only when their control has focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using System.IO;
using EVRALIX.Common;
using Sentry;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    /// <summary>
    /// Load a Layout dialog.
    /// </summary>
    public class LoadLayoutDialog : Form
    {
        #region Constants
        #endregion

        #region Enums
        #endregion

        #region Private Fields
        /// <summary>
        /// Constructor argument; SetForm copies it into chkLoadSettings.Enabled, but the
        /// project-settings filter enables the box regardless.
        /// </summary>
        private bool m_enableSettings;
        /// <summary>
        /// Passed as OpenFileDialog.FilterIndex, which counts from 1, so 1 selects the first
        /// pattern in m_filter.
        /// </summary>
        private int m_filterIdx = 1;        // current index of type of file being loaded
        /// <summary>
        /// The window that opened the dialog; btnOK_Click tests its runtime type to decide which
        /// reader to call and which working-folder group to save.
        /// </summary>
        private Form m_parent;
        /// <summary>
        /// Compared by exact string in SetForm, SetCalibControls, GetCalibControls, FiledUnder and
        /// btnOK_Click, so any change in wording falls through to no case; the radio handlers may
        /// replace it.
        /// </summary>
        private string m_filter;            // file dialog filter of the layout type being loaded
        /// <summary>
        /// Set by the calibration cases in SetForm; picks the calibration extension and filter in
        /// rbnCalib_CheckedChanged and the history in CalibrationHistory.
        /// </summary>
        private ComparisonType m_type = ComparisonType.TS; // used with calibration to determine what plot type we are loading
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// History list used when the user switches to the calibration radio; CalibrationHistory
        /// fills it from m_type.
        /// </summary>
        private LayoutType m_calibHistory = LayoutType.CalTS;
        /// <summary>
        /// History list used when the user switches to the plain layout radio; VP for the vertical
        /// and cruise profile calibration filters, TS otherwise.
        /// </summary>
        private LayoutType m_plotHistory = LayoutType.TS;
        /// <summary>
        /// Default file name including extension; SetPathExtension falls back to its base name when
        /// txtPath holds only a folder.
        /// </summary>
        private string m_defaultName = "";
        /// <summary>
        /// Start and end of the extraction range handed to a time-series plot; NaN until
        /// ReadExtractionRange runs and whenever the range row is hidden.
        /// </summary>
        private double m_timeStart = double.NaN;
        private double m_timeEnd = double.NaN;
        /// <summary>
        /// Set only by ShowExtractionRange; while false, the seeding, info-label and read-back
        /// methods all return without touching the range fields.
        /// </summary>
        private bool m_showTimeRange;
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because SetForm writes to the controls. The button
        /// text is set before SetForm so a filter case can replace it. ShowPathButton runs last to
        /// match the radio buttons to an existing file already in txtPath.
        /// </summary>
        public LoadLayoutDialog(Form parent, EVRALIX.EFDC.Model model, string filter, bool EnableSettings = true, IODiagnostic diag = null)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            m_parent = parent;
            m_model = model;
            m_filter = filter;
            m_enableSettings = EnableSettings;
            chkLoadSettings.Text = "Load Settings";
            SetForm();
            ShowPathButton();
        }


        #endregion

        #region Events
        #endregion

        #region Event Handlers

        #endregion

        #region Public Properties
        public List<string> RecentFiles;
        #endregion

        #region Private Properties

        #endregion

        #region Public Methods

        /// <summary>
        /// Set by the caller before OK; for a vertical profile parent it replaces the CellList
        /// option taken from the checkbox.
        /// </summary>
        public bool LoadProfileCells { get; set; }

        #endregion

        #region Private Methods


        /// <summary>
        /// Configures the dialog from m_filter: each case shows its options, sets the title and a
        /// default name, points LayoutSettings.LayoutSettingsFile at the model's working folder for
        /// that plot group, and fetches a history list. The shared steps after the switch restore
        /// calibration options, fill the recent-file list and set the starting path, whose
        /// TextChanged event then reseeds the time range.
        /// </summary>
        private void SetForm()
        {
            // The extension derived from the filter is used to build default names and to filter
            // the recent-file list.
            string ext = LayoutSettings.GetExtension(m_filter);
            List<string> recentfiles = null;
            bool iscalib = false;

            // All optional boxes start hidden; each case below shows only what its plot type
            // reads.
            this.toolTip1.SetToolTip(this.chkLoadTiming, "Load Time Series Start and Stop settings");
            chkLoadSettings.Visible = true;
            chkLoadSettings.Enabled = m_enableSettings;
            chkLoadData.Visible = false;
            chkIgnoreYaxes.Visible = false;
            chkCloseModels.Visible = false;
            chkCloseWindows.Visible = false;
            chkLoadParameters.Visible = false;
            chkLoadCells.Visible = false;
            chkLoadTitles.Visible = false;
            this.toolTip1.SetToolTip(this.chkLoadTitles, "Load the saved plot titles from the layout file.");
            this.toolTip1.SetToolTip(this.chkIgnoreYaxes, "Ignore the saved Y-axis scale and use the current chart's Y-axis settings.");
            rbnTS.Text = "TS Layout";

            string @default = "";

            // Only when no layout settings file exists does the default start from that file's
            // base name; most cases replace it, but the 2D case tests it first.
            if (!LayoutSettings.FileExists)
                @default = Path.GetFileNameWithoutExtension(LayoutSettings.LayoutSettingsFile) + "." + ext;

            switch (m_filter)
            {
                // Project layouts always enable and check the first box and relabel it "Load
                // Models", overriding the EnableSettings argument.
                case "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*":
                    @default = "Project." + ext;
                    chkLoadSettings.Enabled = true;
                    chkLoadSettings.Visible = true;
                    chkLoadSettings.Checked = true;
                    chkLoadSettings.Text = "Load Models";
                    chkLoadTitles.Visible = true;
                    toolTip1.SetToolTip(this.chkLoadSettings, "Load Models");
                    this.Text = "Load Project Layout";

                    // The per-model lookup uses the current settings file as its fallback, so with
                    // no model the previous value stays.
                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.ProjectLayout, 
                            defaultPath: LayoutSettings.LayoutSettingsFile);
                    recentfiles = EE_Settings.GetHistory(LayoutType.ProjLayout);
                    // Close Existing Models is offered only for project layouts; btnOK_Click acts
                    // on it only when the parent is the main window.
                    chkCloseModels.Visible = true;
                    break;
                case "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*":
                    @default = "Layers_." + ext;
                    chkLoadSettings.Visible = false;
                    this.Text = "Load Layer Settings";
                    break;
                case "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*":
                    chkLoadSettings.Visible = true;
                    chkLoadSettings.Checked = true;
                    chkLoadSettings.Text = "Load Layer Settings";
                    chkLoadTitles.Visible = true;

                    // File.Exists resolves a bare file name against the current directory; when it
                    // is not found there, the name becomes "2DH_" or the 2D view's export name.
                    if (!File.Exists(@default))
                    {
                        @default = "2DH_." + ext;
                        frmView2D view = m_parent as frmView2D;
                        if (view != null)
                            @default = Path.GetFileNameWithoutExtension(view.GetExportFileName()) + "." + ext;
                    }
                    toolTip1.SetToolTip(this.chkLoadTitles, "Load 2DH Titles");
                    this.Text = "Load 2DH Layout";
                    toolTip1.SetToolTip(this.chkLoadSettings, "Load Layer Settings");

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.HorizPlotLayout,
                            defaultPath: LayoutSettings.LayoutSettingsFile);

                    recentfiles = EE_Settings.GetHistory(LayoutType.View2DH);
                    break;
                case "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*":
                    chkLoadSettings.Visible = true;
                    chkLoadSettings.Checked = true;
                    chkLoadSettings.Text = "Load Layer Settings";
                    chkLoadTitles.Visible = true;

                    @default = "3D_." + ext;
                    this.Text = "Load 3DView Layout";

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.D3PlotLayout,
                            defaultPath: LayoutSettings.LayoutSettingsFile);
                    recentfiles = EE_Settings.GetHistory(LayoutType.View3D);
                    break;
                case "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*":
                    @default = "2DV_." + ext;
                    chkLoadSettings.Text = "Load 2DV Settings";
                    chkLoadTitles.Visible = true;

                    // When the parent is a 2DV plot, the default name follows the chart's export
                    // file, e.g. "Plot3.png" becomes "Plot3.vsl" when ext is "vsl".
                    frmPlot2DVView frm2dv = m_parent as frmPlot2DVView;
                    if (frm2dv != null)
                        @default = Path.GetFileNameWithoutExtension(frm2dv.EFDC_Chart.FileExport) + "." + ext;

                    this.Text = "Load 2DV Layout";

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.V2PlotLayout, 
                            defaultPath: TS_General.LayoutSettingsFile);

                    recentfiles = EE_Settings.GetHistory(LayoutType.View2DV);
                    break;
                case "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*":
                    @default = "VP_." + ext;
                    chkLoadSettings.Text = "Load Vertical Profile Settings";
                    chkLoadTitles.Visible = true;
                    chkLoadTitles.Checked = true;

                    // Only a vertical profile plot gets its own default name and the VP history;
                    // the extraction form instead copies the first box's state into its three
                    // sub-boxes.
                    frmPlotVP frmLP = m_parent as frmPlotVP;
                    if (frmLP != null)
                    {
                        @default = Path.GetFileNameWithoutExtension(frmLP.EFDC_Chart.FileExport) + "." + ext;
                        recentfiles = EE_Settings.GetHistory(LayoutType.VP);
                    }
                    else if (m_parent is frmExtractTS)
                    {
                        chkLoadTiming.Checked = chkLoadSettings.Checked;
                        chkLoadCells.Checked = chkLoadSettings.Checked;
                        chkLoadParameters.Checked = chkLoadSettings.Checked;
                    }
                    this.Text = "Load Vertical Profile Layout";

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.VerticalPlotLayout,
                            defaultPath: TS_General.LayoutSettingsFile); 
                    break;
                case "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                    @default = "LP_." + ext;
                    chkLoadSettings.Text = "Load Longitudinal Profile Settings";
                    chkLoadTitles.Visible = true;

                    // Other parents keep "LP_" as the default and get no history list here, so
                    // ShowRecentFiles falls back to CommonLib's list.
                    frmPlotLP frm = m_parent as frmPlotLP;
                    if (frm != null)
                    {
                        @default = Path.GetFileNameWithoutExtension(frm.EFDC_Chart.FileExport) + "." + ext;
                        recentfiles = EE_Settings.GetHistory(LayoutType.LP);
                    }

                    this.Text = "Load Longitudinal Profile Layout"; 
                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.LateralPlotLayout, 
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                case "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*":
                    @default = "TS_." + ext;
                    // A time-series plot shows the data, Y-axis and title options and the
                    // extraction range row, while the extraction form shows cell, parameter and
                    // timing choices instead.
                    frmPlotTS frmTS = m_parent as frmPlotTS;
                    if (frmTS != null)
                    {
                        this.Text = "Load Time Series Layout";
                        chkLoadSettings.Text = "Load Plot Settings";
                        chkIgnoreYaxes.Visible = true;
                        chkLoadData.Visible = true;
                        chkLoadTitles.Visible = true;
                        // Runs before txtPath is filled, so this first seed usually comes from the
                        // model run; the later txtPath change reseeds from the chosen file.
                        ShowExtractionRange();

                        @default = Path.GetFileNameWithoutExtension(frmTS.EFDC_Chart.FileExport) + "." + ext;
                    }
                    else if (m_parent is frmExtractTS)
                    {
                        this.Text = "Load Saved Time Series Extraction Configuration";
                        chkLoadSettings.Text = "Load Cell List, Parameters, and Timing";
                        chkLoadTiming.Visible = true;
                        chkLoadCells.Visible = true;
                        chkLoadParameters.Visible = true;
                        // The three sub-boxes copy the first box's current state so they start
                        // consistent with it.
                        chkLoadTiming.Checked = chkLoadSettings.Checked;
                        chkLoadCells.Checked = chkLoadSettings.Checked;
                        chkLoadParameters.Checked = chkLoadSettings.Checked;
                        chkLoadTitles.Visible = false;
                    }

                    recentfiles = EE_Settings.GetHistory(LayoutType.TS);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.TimeSeriesLayout, 
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                // Calibration cases set m_type, fixed default names with extension and iscalib,
                // which puts the starting folder under "#calib_plots".
                case "CalTS_Layout (*.cts)|*.cts":
                    m_type = ComparisonType.TS;
                    iscalib = true;
                    @default = "CalTS_Layout.cts";
                    rbnCalib.Checked = true;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    m_filterIdx = 1;
                    this.Text = "Load Calibration Time Series Layout";

                    recentfiles = EE_Settings.GetHistory(LayoutType.CalTS);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.CalTimePlotLayout,
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                case "CalCP_Layout (*.ccp)|*.ccp":
                    m_type = ComparisonType.CP;
                    iscalib = true;
                    @default = "CalCP_Layout.ccp";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    this.Text = "Load Calibration Correlation Layout";

                    recentfiles = EE_Settings.GetHistory(LayoutType.CalCP);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.CalCorrPlotLayout,
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                case "CalHF_Layout (*.chf)|*.chf":
                    m_type = ComparisonType.HF;
                    iscalib = true;
                    @default = "CalHF_Layout.chf";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    this.Text = "Load Calibration High Frequency Layout";

                    recentfiles = EE_Settings.GetHistory(LayoutType.CalHF);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.CalHiFreqLayout,
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                case "CalVP_Layout (*.cvp)|*.cvp":
                    m_type = ComparisonType.VP;
                    iscalib = true;
                    @default = "CalVP_Layout.cvp";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    // The vertical and cruise profile calibration filters relabel the alternate
                    // radio "VP Layout", matching m_plotHistory being VP for them.
                    rbnTS.Text = "VP Layout";
                    rbnTS.Visible = true;
                    this.Text = "Load Calibration Vertical Profile Layout";

                    recentfiles = EE_Settings.GetHistory(LayoutType.VP);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.CalVertPlotLayout,
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                case "CalFX_Layout (*.cfx)|*.cfx":
                    m_type = ComparisonType.FX;
                    iscalib = true;
                    @default = "CalFX_Layout.cfx";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    this.Text = "Load Calibration Flux Layout";

                    recentfiles = EE_Settings.GetHistory(LayoutType.CalFX);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.CalFlux3DPlotLayout,
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                case "CalCRP_Layout (*.crp)|*.crp":
                    m_type = ComparisonType.CR;
                    iscalib = true;
                    @default = "CalCRP_Layout.crp";
                    rbnCalib.Visible = true;
                    rbnTS.Text = "VP Layout";
                    rbnTS.Visible = true;
                    m_filterIdx = 1;
                    this.Text = "Load Calibration Cruise Profile Layout";

                    recentfiles = EE_Settings.GetHistory(LayoutType.CalCRP);

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.CalCrpPlotLayout,
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
                // This combined filter serves the general chart window; btnOK_Click later chooses
                // the INI root section from the chosen file's extension.
                case "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                    @default = "TS." + ext;
                    chkLoadSettings.Text = "Load Plot Layout";
                    chkLoadSettings.Checked = true;
                    chkLoadData.Visible = true;
                    chkLoadData.Checked = true;
                    chkLoadTitles.Visible = true;

                    frmPlotEEChart plotEE = m_parent as frmPlotEEChart;
                    if (plotEE != null)
                        @default = Path.GetFileNameWithoutExtension(plotEE.EFDC_Chart.FileExport) + "." + ext;
                    recentfiles = EE_Settings.GetHistory(LayoutType.TS);
                    this.Text = "Load Time Series";

                    if (m_model != null)
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(
                            m_model.Hash, (int)WorkingFolderType.TimeSeriesLayout, 
                            defaultPath: TS_General.LayoutSettingsFile);
                    break;
            }

            // Runs after the switch so calibration filters can restore the three options saved on
            // the model by a previous OK.
            SetCalibControls();
            // Appends the extension when the default has none, which happens when no case matched
            // and the starting name was left bare.
            if (Path.GetExtension(@default).ToLower() == "")
                @default = @default + "." + ext;    // add extension if none provided

            m_defaultName = @default;
            // Computed after the switch because m_type is set inside the calibration cases.
            m_calibHistory = CalibrationHistory();
            m_plotHistory = (m_filter == "CalVP_Layout (*.cvp)|*.cvp" || m_filter == "CalCRP_Layout (*.crp)|*.crp") ? LayoutType.VP : LayoutType.TS;

            // The extension gets its leading dot here because ShowRecentFiles matches file-name
            // endings.
            ShowRecentFiles(recentfiles, "." + ext);

            // select the use settings to match defaults.
            chkLoadSettings.Checked = true;

            // Without a model work path the path box starts empty, and the range seeding falls
            // back to the model run or zeros.
            if (m_model != null && !string.IsNullOrEmpty(m_model.WorkPath))
            {
                // The trailing separator makes the folder path recognizable as a directory, which
                // SetPathExtension and btnBrowse_Click depend on.
                string path = iscalib ? Path.Combine(m_model.WorkPath, "#calib_plots\\") : Path.Combine(m_model.WorkPath, "#analysis\\");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // If the default file already exists in that folder it is preselected; otherwise
                // only the folder is shown, e.g. "C:\run\#analysis\".
                txtPath.Text = File.Exists(Path.Combine(path, @default)) ? Path.Combine(path, @default) : path;
            }
            else
                txtPath.Text = string.Empty;

            // A folder path has no extension, so every dialog starting on a folder checks the
            // calibration radio, even where the radios stay hidden; the radio handlers ignore this
            // because neither control has focus.
            if (Path.GetExtension(txtPath.Text).ToLower() == ".tsl")
                rbnTS.Checked = true;
            else
                rbnCalib.Checked = true;
        }


        /// <summary>
        /// Fills the recent-file combo with history entries whose names end in ext, newest first;
        /// if none match it falls back to CommonLib's recent layout list for that extension.
        /// </summary>
        private void ShowRecentFiles(List<string> recentfiles, string ext)
        {
            List<string> newrecent = new List<string>();

            // load in reverse so the newest file is at the top of the list
            if (recentfiles != null)
            {
                // History is stored oldest first; e.g. [a.tsl, b.cts, c.tsl] with ".tsl" gives
                // [c.tsl, a.tsl], and the comparison ignores case.
                for (int i = recentfiles.Count; i > 0; i--)
                {
                    if (recentfiles[i - 1].EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                        newrecent.Add(recentfiles[i - 1]);
                }
            }

            // Changing DataSource and SelectedIndex raises SelectedIndexChanged, but that handler
            // copies to txtPath only when the combo has focus.
            cboLayoutFile.DataSource = newrecent.Count > 0 ? newrecent : CommonLib.GetRecentLayoutSetting(ext);

            if (cboLayoutFile.Items.Count > 0)
                cboLayoutFile.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps the calibration plot type to the history list used by the calibration radio;
        /// vertical profile maps to the plain VP list and any unlisted type to CalTS.
        /// </summary>
        private LayoutType CalibrationHistory()
        {
            switch (m_type)
            {
                case ComparisonType.CP:
                    return LayoutType.CalCP;
                case ComparisonType.HF:
                    return LayoutType.CalHF;
                case ComparisonType.FX:
                    return LayoutType.CalFX;
                case ComparisonType.VP:
                    return LayoutType.VP;
                case ComparisonType.CR:
                    return LayoutType.CalCRP;
                default:
                    return LayoutType.CalTS;
            }
        }

        /// <summary>
        /// Picks the history list OK records the file under: the plain TS or VP filter (possibly
        /// chosen through rbnTS) wins, otherwise the calibration list from SetForm.
        /// </summary>
        private LayoutType FiledUnder()
        {
            if (m_filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*")
                return LayoutType.TS;
            if (m_filter == "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
                return LayoutType.VP;

            return m_calibHistory;
        }

        /// <summary>
        /// Replaces the extension of the path in txtPath with ext, keeping folder and base name;
        /// for a folder-only path it uses the base name of m_defaultName.
        /// </summary>
        private void SetPathExtension(string ext)
        {
            try
            {
                // An empty path is left empty rather than turned into a bare file name.
                if (string.IsNullOrEmpty(txtPath.Text))
                    return;

                string folder = Path.GetDirectoryName(txtPath.Text);
                string oldname = Path.GetFileNameWithoutExtension(txtPath.Text);
                // E.g. "C:\w\#calib_plots\" is a directory with no file name, so with
                // m_defaultName "CalTS_Layout.cts" and ext ".ccp" the result is
                // "C:\w\#calib_plots\CalTS_Layout.ccp"; "C:\w\a.cts" becomes "C:\w\a.ccp".
                if (Directory.Exists(txtPath.Text) || string.IsNullOrEmpty(oldname))
                {
                    folder = txtPath.Text;
                    oldname = Path.GetFileNameWithoutExtension(m_defaultName);
                }

                if (folder != null && !string.IsNullOrEmpty(oldname))
                    txtPath.Text = Path.Combine(folder, oldname + ext);
            }
            catch (Exception exc)
            {
                // Path helpers throw on illegal characters in typed text; the failure is reported
                // and the path stays as typed.
                SentrySdk.CaptureException(exc);
            }
        }

        /// <summary>
        /// Shows the extraction start/stop row and marks it active so later path changes reseed it;
        /// SetFormHeight then gives the row space because its controls are visible.
        /// </summary>
        private void ShowExtractionRange()
        {
            m_showTimeRange = true;
            lblTimeRange.Visible = true;
            txtTimeStart.Visible = true;
            txtTimeStop.Visible = true;
            btnResetTimeRange.Visible = true;
            lblTimeRangeInfo.Visible = true;
            SeedExtractionRange();
        }

        /// <summary>
        /// Resets both boxes to the full model run, overwriting values seeded from the layout file;
        /// the TextChanged handlers refresh the info label.
        /// </summary>
        private void btnResetTimeRange_Click(object sender, EventArgs e)
        {
            GetModelTimeRange(out double start, out double end);
            txtTimeStart.Text = start.ToString("F4");
            txtTimeStop.Text = end.ToString("F4");
        }

        /// <summary>
        /// Prefers the first and last saved output times and falls back to the run control's start
        /// and end time when there are no outputs; with no model both are 0.
        /// </summary>
        private void GetModelTimeRange(out double start, out double end)
        {
            start = 0;
            end = 0;
            if (m_model == null)
                return;

            var times = m_model.Results.Times;
            if (times != null && times.Length > 0)
            {
                start = times[0];
                end = times[times.Length - 1];
            }
            else
            {
                start = m_model.JsonInputData.RunControl.Timing.StartTime;
                end = m_model.JsonInputData.RunControl.Timing.EndTime;
            }
        }

        /// <summary>
        /// Reads TBegin and TEnd from the layout's "TimeSeries" section, or "TimeSeries_1" when
        /// that is empty; any missing file, section or key leaves NaN so callers can fall back per
        /// end.
        /// </summary>
        private static void ReadLayoutTimeRange(string file, out double tBegin, out double tEnd)
        {
            tBegin = double.NaN;
            tEnd = double.NaN;
            // IsValidPath runs before File.Exists so partly typed paths in the text box are
            // rejected without trying to open them.
            if (String.IsNullOrEmpty(file) || !CommonLib.IsValidPath(file, true) || !File.Exists(file))
                return;

            try
            {
                using (IniFile IniFiles = new IniFile(file))
                {
                    string sect = "TimeSeries";
                    if (IniFiles.ReadSection(sect).Count <= 0)
                        sect = string.Format("{0}_{1}", "TimeSeries", 1);
                    if (IniFiles.ReadSection(sect).Count <= 0)
                        return;

                    // NaN is the default, so a layout that stores only one bound still yields the
                    // other as NaN.
                    tBegin = IniFiles.ReadDouble(sect, "TBegin", double.NaN);
                    tEnd = IniFiles.ReadDouble(sect, "TEnd", double.NaN);
                }
            }
            catch (Exception exc)
            {
                SentrySdk.CaptureException(exc);
            }
        }

        /// <summary>
        /// Fills the start and stop boxes when the path changes, each end chosen separately: a
        /// layout with TBegin 10 and no TEnd on a run from 0 to 365 gives "10.0000" and "365.0000".
        /// </summary>
        private void SeedExtractionRange()
        {
            if (!m_showTimeRange)
                return;

            GetModelTimeRange(out double modelStart, out double modelEnd);

            ReadLayoutTimeRange(txtPath.Text, out double plStart, out double plEnd);
            // Each bound falls back on its own, so a layout missing one value still uses the
            // other.
            double start = double.IsNaN(plStart) ? modelStart : plStart;
            double end = double.IsNaN(plEnd) ? modelEnd : plEnd;

            txtTimeStart.Text = start.ToString("F4");
            txtTimeStop.Text = end.ToString("F4");
            UpdateExtractionRangeInfo();
        }

        /// <summary>
        /// Rewrites the label under the range: the typed start and stop converted to dates from the
        /// model base date, followed by the model run range; if either box does not parse or the
        /// date addition fails, only the run range is shown.
        /// </summary>
        private void UpdateExtractionRangeInfo()
        {
            if (!m_showTimeRange)
                return;

            GetModelTimeRange(out double modelStart, out double modelEnd);
            string modelRange = String.Format("(run output: {0:F4} to {1:F4})", modelStart, modelEnd);

            // TryAddDays treats the value as fractional days, so a start of 1.5 means the base
            // date plus 36 hours.
            DateTime baseDate = m_model != null ? m_model.JsonInputData.RunControl.Timing.BaseDate : DateTime.MinValue;
            if (m_model != null &&
                double.TryParse(txtTimeStart.Text, out double startValue) &&
                double.TryParse(txtTimeStop.Text, out double stopValue) &&
                DateTimeHelpers.TryAddDays(baseDate, startValue, out DateTime startDate) &&
                DateTimeHelpers.TryAddDays(baseDate, stopValue, out DateTime stopDate))
            {
                lblTimeRangeInfo.Text = String.Format("{0} to {1}   {2}"
                                                     , startDate.ToString(StringConstants.FormatDateTime)
                                                     , stopDate.ToString(StringConstants.FormatDateTime)
                                                     , modelRange);
            }
            else
                lblTimeRangeInfo.Text = modelRange;
        }

        /// <summary>
        /// Copies the range boxes into m_timeStart and m_timeEnd just before loading; a box that
        /// does not parse takes the model bound, and a hidden row leaves both NaN.
        /// </summary>
        private void ReadExtractionRange()
        {
            // Reset first so a dialog without the range row never passes a range left over from an
            // earlier run.
            m_timeStart = double.NaN;
            m_timeEnd = double.NaN;
            if (!m_showTimeRange)
                return;

            GetModelTimeRange(out double modelStart, out double modelEnd);

            m_timeStart = Double.TryParse(txtTimeStart.Text, out double startValue) ? startValue : modelStart;
            m_timeEnd = Double.TryParse(txtTimeStop.Text, out double stopValue) ? stopValue : modelEnd;
        }

        /// <summary>
        /// Both range boxes share this handler so the date preview follows each keystroke.
        /// </summary>
        private void txtTimeRange_TextChanged(object sender, EventArgs e)
        {
            UpdateExtractionRangeInfo();
        }

        /// <summary>
        /// Restores Load Settings, Load Titles and Ignore Y Axes from the model's saved calibration
        /// options, only for calibration filters and only when at least three values are stored.
        /// </summary>
        private void SetCalibControls()
        {
            switch (m_filter)
            {
                case "CalTS_Layout (*.cts)|*.cts":
                case "CalCP_Layout (*.ccp)|*.ccp":
                case "CalHF_Layout (*.chf)|*.chf":
                case "CalVP_Layout (*.cvp)|*.cvp":
                case "CalFX_Layout (*.cfx)|*.cfx":
                case "CalCR_Layout (*.crl)|*.crl":
                case "CalCRP_Layout (*.crp)|*.crp":
                if (m_model != null && m_model.Calibration != null)
                {
                    if (m_model.Calibration.LayoutOpts != null && m_model.Calibration.LayoutOpts.Length >= 3)
                    {
                        chkLoadSettings.Checked = m_model.Calibration.LayoutOpts[0];
                        chkLoadTitles.Checked = m_model.Calibration.LayoutOpts[1];
                        chkIgnoreYaxes.Checked = m_model.Calibration.LayoutOpts[2];
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Returns the three calibration options in the order SetCalibControls reads them, or null
        /// for any non-calibration filter so OK leaves the model's saved options alone.
        /// </summary>
        private bool[] GetCalibControls()
        {
            bool[] opts = null;
            switch (m_filter)
            {
                case "CalTS_Layout (*.cts)|*.cts":
                case "CalCP_Layout (*.ccp)|*.ccp":
                case "CalHF_Layout (*.chf)|*.chf":
                case "CalVP_Layout (*.cvp)|*.cvp":
                case "CalFX_Layout (*.cfx)|*.cfx":
                case "CalCR_Layout (*.crl)|*.crl":
                case "CalCRP_Layout (*.crp)|*.crp":
                    opts = new bool[3];
                    opts[0] = chkLoadSettings.Checked;
                    opts[1] = chkLoadTitles.Checked;
                    opts[2] = chkIgnoreYaxes.Checked;
                    break;
            }

            return opts;
        }

        /// <summary>
        /// Packs the checkboxes into an array indexed by LoadLayoutOptions, which needs the enum
        /// numbered from zero without gaps; Profile is not set here and stays false until a
        /// btnOK_Click branch fills it.
        /// </summary>
        public bool[] GetLayoutOption(bool isLocation)
        {
            bool[] opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            opts[(int)LoadLayoutOptions.Settings] = chkLoadSettings.Checked;
            opts[(int)LoadLayoutOptions.Data] = chkLoadData.Checked;
            opts[(int)LoadLayoutOptions.CellList] = chkLoadCells.Checked;
            opts[(int)LoadLayoutOptions.Timing] = chkLoadTiming.Checked;
            opts[(int)LoadLayoutOptions.Parameters] = chkLoadParameters.Checked;
            opts[(int)LoadLayoutOptions.Titles] = chkLoadTitles.Checked;
            opts[(int)LoadLayoutOptions.IgnoreYaxes] = chkIgnoreYaxes.Checked;
            // The Position slot is taken from the argument rather than a control.
            opts[(int)LoadLayoutOptions.Position] = isLocation;

            return opts;
        }

        /// <summary>
        /// Validates the path, opens it as an INI file, and hands it to the reader that matches the
        /// parent's type together with the checkbox options; then records history, calibration
        /// options and working folders. Only the first parent-type branch that matches runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string filepath = txtPath.Text.Trim();
            // The "_updated" name written by the Paths button is worked out before validation; for
            // an empty path it is null and the later File.Exists checks are false.
            string loadsettingsfile = GetLayoutFile(filepath);

            // Setting DialogResult to None cancels the close that the OK button's own DialogResult
            // would otherwise cause, so the user can correct the path.
            if (string.IsNullOrEmpty(filepath) || !CommonLib.IsValidPath(filepath, true))
            {
                DialogService.Show("Please select a layout file to load.");
                this.DialogResult = DialogResult.None; // TryAgain, which net48's DialogResult lacks: None keeps the dialog open as well
                return;
            }

            if (!File.Exists(filepath))
            {
                DialogService.Show($"Layout file not found:\n{filepath}\n\nPlease browse for the file or select a different recent file.");
                this.DialogResult = DialogResult.None; // TryAgain, which net48's DialogResult lacks: None keeps the dialog open as well
                return;
            }

            // Stored before loading so the choice becomes the default for this group of controls
            // even if the load then fails.
            Cursor.Current = Cursors.WaitCursor;
            LayoutSettings.LayoutSettingsFile = filepath;    // save it as the default for these controls
            // Must run before the reader calls, since the time-series plot branch passes
            // m_timeStart and m_timeEnd.
            ReadExtractionRange();
            // Branches that recognize their parent replace this starting value with their
            // working-folder group; the others, and failed loads that end before a branch sets it,
            // keep 4.
            int savedDir = 4;
            bool isOK = false;
            bool isLocation = false;
            // isLocation is false here, so the Position slot is always false for the readers
            // below.
            bool[] layoutOpts = GetLayoutOption(isLocation);

            EVRALIX.Common.SystemHelpers.IniFile loadfile = null;
            EVRALIX.Common.SystemHelpers.IniFile openfile = null;
            try
            {
                loadfile = new EVRALIX.Common.SystemHelpers.IniFile(filepath);
                // Readers use openfile, which stays the chosen file unless an "_updated" copy
                // exists beside it; then that copy, with its replaced model paths, is read
                // instead.
                openfile = loadfile;

                // check for backup settings for missing nodes
                if (File.Exists(loadsettingsfile))
                    openfile = new EVRALIX.Common.SystemHelpers.IniFile(loadsettingsfile);

                try
                {
                    // For the main window, closing models takes precedence; closing windows is
                    // considered only when models are not closed.
                    if (m_parent is frmMain frmmain)
                    {
                        if (chkCloseModels.Checked)
                            frmmain.CloseExistingModels();
                        else if (chkCloseWindows.Checked)
                            frmmain.CloseExistingWindows();

                        frmmain.ReadIniFile(openfile, chkLoadSettings.Checked, chkLoadTitles.Checked);
                        EE_Settings.AddFile(LayoutType.ProjLayout, filepath);
                    }
                    else if (m_parent is frmView3D frmView3D)
                    {
                        savedDir = (int)WorkingFolderType.D3PlotLayout;

                        // Each plot branch loads only when m_filter still matches its own layout
                        // type, but sets its working-folder group either way.
                        if (m_filter == "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*")
                        {
                            ((IViewLayoutHost)frmView3D).ViewSettings.LoadTitle = chkLoadTitles.Checked;
                            if (chkLoadSettings.Checked)
                                frmView3D.LoadIniFile(openfile, "3DView", isLocation, true);
                            else
                                frmView3D.ReadIniFile(openfile, "3DView", isLocation, true);
                            EE_Settings.AddFile(LayoutType.View3D, filepath);
                        }
                    }
                    else if (m_parent is frmView2D frmView2d)
                    {
                        if (m_filter == "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*")
                        {
                            if (chkLoadSettings.Checked)
                                frmView2d.LoadIniFile(openfile, "View2D", isLocation, true, chkLoadTitles.Checked);
                            else
                                frmView2d.ReadIniFile(openfile, "View2D", isLocation, true, chkLoadTitles.Checked);
                            EE_Settings.AddFile(LayoutType.View2DH, filepath);
                        }
                        savedDir = (int)WorkingFolderType.HorizPlotLayout;
                    }
                    else if (m_parent is frmPlot2DVView frm2DV)
                    {
                        if (m_filter == "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*")
                        {
                            // Profile carries the parent's visibility, so a hidden plot window can
                            // be told it is being loaded without showing.
                            layoutOpts[(int)LoadLayoutOptions.Profile] = m_parent.Visible;
                            frm2DV.ReadIniFile(openfile, "2DVView", layoutOpts);
                            EE_Settings.AddFile(LayoutType.View2DV, filepath);

                        }
                        savedDir = (int)WorkingFolderType.V2PlotLayout;
                    }
                    else if (m_parent is EVRALIX.frmPlotLP frmLP)
                    {
                        if (m_filter == "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                        {
                            layoutOpts[(int)LoadLayoutOptions.Profile] = m_parent.Visible;
                            frmLP.ReadIniFile(openfile, "LProfile", layoutOpts);
                            EE_Settings.AddFile(LayoutType.LP, filepath);
                        }
                        savedDir = (int)WorkingFolderType.LateralPlotLayout;
                    }
                    else if (m_parent is EVRALIX.frmPlotVP frmVP)
                    {
                        if (m_filter == "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
                        {
                            // The caller's LoadProfileCells replaces the cell-list checkbox for
                            // vertical profile plots.
                            layoutOpts[(int)LoadLayoutOptions.CellList] = LoadProfileCells;
                            layoutOpts[(int)LoadLayoutOptions.Profile] = m_parent.Visible;
                            frmVP.ReadIniFile(openfile, "VProfile", layoutOpts);
                            EE_Settings.AddFile(LayoutType.VP, filepath);
                        }
                        savedDir = (int)WorkingFolderType.VerticalPlotLayout;
                    }
                    else if (m_parent is frmLProfile frmP)
                    {
                        // Generic profile windows pick the 2DV or longitudinal root section from
                        // the form's own flag rather than from m_filter.
                        if (frmP.is2DVPlot)
                        {
                            frmP.ReadIniFile(openfile, "2DVView");
                            savedDir = (int)WorkingFolderType.V2PlotLayout;
                            EE_Settings.AddFile(LayoutType.View2DV, filepath);
                        }
                        else
                        {
                            frmP.ReadIniFile(openfile, "LProfile");
                            savedDir = (int)WorkingFolderType.LateralPlotLayout;
                            EE_Settings.AddFile(LayoutType.LP, filepath);
                        }
                    } else if (m_parent is frmPlotCalibTS frmCalTS)
                    {
                        // Calibration plot parents always get Profile true; a helper calibration
                        // form of the matching kind reads the file into the parent, and
                        // RefreshLoadedLayout then redraws with the Ignore Y Axes choice.
                        layoutOpts[(int)LoadLayoutOptions.Profile] = true;

                        if (frmCalTS.Calitype == ComparisonType.TS)
                        {
                            frmCalibTS frm = new frmCalibTS(this, m_model);
                            frm.ReadIniFile(openfile, "TimeSeries", m_parent, layoutOpts, false);
                            savedDir = (int)WorkingFolderType.CalTimePlotLayout;
                            // FiledUnder records the file under TS or VP if the user switched to a
                            // plain layout, otherwise under the calibration list.
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                        else if (frmCalTS.Calitype == ComparisonType.CP)
                        {
                            frmCalibTS frm = new frmCalibTS(this, m_model);
                            frm.ReadIniFile(openfile, "TimeSeries", m_parent, layoutOpts, true);
                            savedDir = (int)WorkingFolderType.CalCorrPlotLayout;
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                        else if (frmCalTS.Calitype == ComparisonType.FX)
                        {
                            frmCalibFX frm = new frmCalibFX(this, m_model);
                            frm.ReadIniFile(openfile, "TimeSeries", m_parent, layoutOpts);
                            savedDir = (int)WorkingFolderType.CalFlux3DPlotLayout;
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                        else if (frmCalTS.Calitype == ComparisonType.HF)
                        {
                            frmCalibHF frm = new frmCalibHF(this, m_model);
                            frm.ReadIniFile(openfile, "TimeSeries", m_parent, layoutOpts);
                            savedDir = (int)WorkingFolderType.CalHiFreqLayout;
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                        else if (frmCalTS.Calitype == ComparisonType.CR)
                        {
                            frmCalibTrack frm = new frmCalibTrack(this, m_model);
                            frm.ReadIniFile(openfile, "TimeSeries", m_parent, layoutOpts, true);
                            savedDir = (int)WorkingFolderType.CalCrpPlotLayout;
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                        frmCalTS.RefreshLoadedLayout(layoutOpts[(int)LoadLayoutOptions.IgnoreYaxes]);
                    }
                    else if (m_parent is frmPlotCalibVP frmCalVP)
                    {
                        if (frmCalVP.Calitype == ComparisonType.VP)
                        {
                            frmCalibVP frm = new frmCalibVP(this, m_model);
                            frm.ReadIniFile(openfile, "VProfile", m_parent, layoutOpts);
                            savedDir = (int)WorkingFolderType.CalVertPlotLayout;
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                        else if (frmCalVP.Calitype == ComparisonType.CR)
                        {
                            frmCalibTrack frm = new frmCalibTrack(this, m_model);
                            frm.ReadIniFile(openfile, "VProfile", m_parent, layoutOpts, false);
                            savedDir = (int)WorkingFolderType.CalCrpPlotLayout;
                            EE_Settings.AddFile(FiledUnder(), filepath);
                        }
                    } else if (m_parent is frmCalibVP frmCvp)
                    {
                        // The calibration editor forms load by file path rather than by the opened
                        // INI reader, so they ignore any "_updated" copy.
                        frmCvp.GetLayout(filepath, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                        EE_Settings.AddFile(LayoutType.CalVP, filepath);
                        savedDir = (int)WorkingFolderType.CalVertPlotLayout;
                    }
                    else if (m_parent is frmCalibTS frmCts)
                    {
                        frmCts.GetLayout(filepath, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                        EE_Settings.AddFile(LayoutType.CalTS, filepath);
                        savedDir = (int)WorkingFolderType.CalTimePlotLayout;
                    }
                    else if (m_parent is frmCalibHF frmCalHF)
                    {
                        frmCalHF.GetLayout(filepath, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                        EE_Settings.AddFile(LayoutType.CalHF, filepath);
                        savedDir = (int)WorkingFolderType.CalHiFreqLayout;
                    }
                    else if (m_parent is frmCalibFX frmCalFX)
                    {
                        frmCalFX.GetLayout(filepath, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                        EE_Settings.AddFile(LayoutType.CalFX, filepath);
                        savedDir = (int)WorkingFolderType.CalFlux3DPlotLayout;
                    }
                    else if (m_parent is frmCalibTrack frmTrackPlot)
                    {
                        // The cruise-track form loads the .crl layout with true and the
                        // cruise-profile layout with false; both share the same working-folder
                        // group.
                        if (m_filter == "CalCR_Layout (*.crl)|*.crl")
                        {
                            frmTrackPlot.GetLayout(true, filepath, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                            EE_Settings.AddFile(LayoutType.CalCR, filepath);
                            savedDir = (int)WorkingFolderType.CalCrpPlotLayout;
                        }
                        else
                        {
                            frmTrackPlot.GetLayout(false, filepath, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                            EE_Settings.AddFile(LayoutType.CalCRP, filepath);
                            savedDir = (int)WorkingFolderType.CalCrpPlotLayout;
                        }
                    }
                    else if (m_parent is frmPlotTS frmPlotTS)
                    {
                        if (m_filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*")
                        {
                            layoutOpts[(int)LoadLayoutOptions.Profile] = m_parent.Visible;
                            // Only this branch uses the extraction range, passing NaN bounds when
                            // the range row was never shown.
                            frmPlotTS.ReadIniFile(openfile, "TimeSeries", layoutOpts, m_timeStart, m_timeEnd);
                            EE_Settings.AddFile(LayoutType.TS, filepath);
                        }
                        savedDir = (int)WorkingFolderType.TimeSeriesLayout;
                    }
                    else if (m_parent is frmExtractTS frmExtractTS)
                    {
                        // The extraction form chooses its root section from its own flag, not from
                        // the file extension.
                        if (frmExtractTS.isVPPlot)
                        {
                            frmExtractTS.ReadIniFile(openfile, "VProfile", layoutOpts);
                            savedDir = (int)WorkingFolderType.VerticalPlotLayout;
                            EE_Settings.AddFile(LayoutType.VP, filepath);
                        }
                        else
                        {
                            frmExtractTS.ReadIniFile(openfile, "TimeSeries", layoutOpts);
                            savedDir = (int)WorkingFolderType.TimeSeriesLayout;
                            EE_Settings.AddFile(LayoutType.TS, filepath);
                        }
                    }
                    else if (m_parent is frmPlotEEChart frmEEChart)
                    {
                        // The general chart window reads the root section named by the file's
                        // extension, defaulting to "TimeSeries"; it records no history and keeps
                        // the starting folder group.
                        if (m_filter == "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                        {
                            string root = "TimeSeries";
                            string ext = Path.GetExtension(filepath);
                            if (ext.ToLower() == ".lpl")
                                root = "LProfile";
                            else if (ext.ToLower() == ".vpl")
                                root = "VProfile";
                            else if (ext.ToLower() == ".tsl")
                                root = "TimeSeries";

                            frmEEChart.ReadIniFile(openfile, root, layoutOpts);
                        }
                    }
                    // Set only when the branch finished without throwing, which gates
                    // UseCalibrationLayoutFile at the end.
                    isOK = true;
                }
                catch (Exception exc)
                {
                    // A reader failure keeps the dialog closing with whatever was applied up to
                    // the error, and the user is told the layout may be partial.
                    SentrySdk.CaptureException(exc);
                    DialogService.Show($"Some layout settings could not be loaded: {exc.Message}\n\nA partial layout may have been restored.", "Layout Load Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // clean the backup file
                try
                {
                    // The "_updated" copy is deleted after any load attempt, so replaced model
                    // paths apply to a single load; the Paths button must be used again next time.
                    if (File.Exists(loadsettingsfile))
                        File.Delete(loadsettingsfile);
                }
                catch (Exception exc)
                {
                    SentrySdk.CaptureException(exc);
                }
            }
            catch (Exception exc)
            {
                SentrySdk.CaptureException(exc);
                DialogService.Show(@"Failed to open layout file: " + exc.Message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // When no copy was opened, openfile and loadfile are the same object, and this
                // check keeps it from being disposed twice.
                if (openfile != loadfile)
                    openfile?.Dispose();
                loadfile?.Dispose();
                Cursor.Current = Cursors.Default;
            }

            try
            {
                // save off the calibration controls
                bool[] opts = GetCalibControls();
                // Only calibration filters return options; they are saved on the model so
                // SetCalibControls can restore them the next time the dialog opens.
                if (opts != null)
                {
                    if (m_model?.Calibration != null)
                        m_model.Calibration.LayoutOpts = opts;
                }
            }
            catch (Exception exc)
            {
                SentrySdk.CaptureException(exc);
            }

            // modify working folder to save time next time we load or save.
            try
            {
                // The folder is stored both as the general working folder and, with a model, per
                // model under savedDir, so the next load or save starts there.
                string folder = Path.GetDirectoryName(filepath);
                if (!String.IsNullOrEmpty(folder))
                    FolderSettings.SetWorkingFolder(folder);
                LayoutSettings.LayoutSettingsFile = filepath;
                if (m_model != null)
                    FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, savedDir, filepath);
            }
            catch (Exception exc)
            {
                SentrySdk.CaptureException(exc);
            }


            if (isOK)
            {
                // Calibration plot windows also register the file as their calibration layout, but
                // only after a load with no reader error and with a calibration filter still
                // selected.
                if (m_parent is frmPlotCalibTS || m_parent is frmPlotCalibVP)
                {
                    if (LayoutSettings.IsCalibrationFilter(m_filter))
                        LayoutSettings.UseCalibrationLayoutFile(m_model, m_type, filepath);
                }
            }
        }

        /// <summary>
        /// Opens a file browser on the current filter and folder; a chosen file replaces txtPath,
        /// and its extension picks the radio: ".tsl" or ".vpl" means plain layout, anything else
        /// calibration.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // get the extension from the file name if we can
            string ext = Path.GetExtension(txtPath.Text).ToLower();
            if (ext == ".tsl" || ext == ".vpl")
                m_filterIdx = 1;
            else
                m_filterIdx = 1;

            try
            {
                OpenFileDialog openFileDialog2 = new OpenFileDialog
                {
                    Filter = m_filter,
                    FilterIndex = m_filterIdx,
                    Title = @"Import Layout Settings File"
                };

                // For a folder path ending in a separator, GetDirectoryName returns the folder
                // itself, so the browser opens inside it with an empty file name.
                if (!string.IsNullOrEmpty(txtPath.Text))
                    openFileDialog2.InitialDirectory = Path.GetDirectoryName(txtPath.Text);
                openFileDialog2.FileName = Path.GetFileName(txtPath.Text);
                if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(openFileDialog2.FileName))
                    {
                        // Changing the text raises TextChanged, which reseeds the time range and
                        // may switch the radio again through ShowPathButton.
                        txtPath.Text = openFileDialog2.FileName;
                        ext = Path.GetExtension(txtPath.Text).ToLower();
                        if (ext == ".tsl" || ext == ".vpl")
                            rbnTS.Checked = true;
                        else
                            rbnCalib.Checked = true;

                    }
                }
            }
            catch (Exception exc)
            {
                DialogService.Show($"{exc.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Layout runs on Load, after SetForm has decided which option rows are visible.
        /// </summary>
        private void LoadPlotDialog_Load(object sender, EventArgs e)
        {
            SetFormHeight();
        }

        /// <summary>
        /// Stacks the option rows under the path box, giving space only to rows with a visible
        /// control, then sizes the form to fit and places OK and Cancel at the bottom right.
        /// </summary>
        private void SetFormHeight()
        {
            int margin = 10;          // edge margins
            int spacing = 8;          // between rows
            int inner = 8;            // between buttons

            // txtPath ends at 44 + 46 = 90, so the first row starts at 98.
            int top = txtPath.Bottom + spacing;

            // Each inner array is one row; controls in a row share the same Top but keep their
            // designer Left positions.
            var rows = new List<Control[]>
            {
                new Control[] { chkLoadSettings, chkLoadTitles, chkCloseModels, chkCloseWindows },
                new Control[] { chkIgnoreYaxes, rbnCalib },
                new Control[] { chkLoadData, rbnTS },
                new Control[] { chkLoadTiming, chkLoadCells, chkLoadParameters },
                new Control[] { lblTimeRange, txtTimeStart, txtTimeStop, btnResetTimeRange, lblTimeRangeInfo }
            };

            foreach (var row in rows)
            {
                // With only the first row visible and its tallest shown box 21 high, top goes 98
                // to 127, then 135 after the extra spacing, and clientH is 135 + 27 + 10 = 172.
                if (row.Any(c => c.Visible))
                {
                    int rowH = row.Where(c => c.Visible).Max(c => c.Height);
                    // Hidden controls in a row are moved too, so showing one later leaves it
                    // aligned with the row.
                    foreach (var c in row) c.Top = top;
                    top += rowH + spacing;
                }
            }
            top += spacing;

            // The difference between outer height and client height is the title bar and borders,
            // so adding it back gives the Height to assign.
            int chrome = Height - ClientRectangle.Height;                 // title bar + borders
            int clientH = top + btnOK.Height + margin;                    // content + bottom margin
            int formH = clientH + chrome;                                 // + chrome = Height to assign

            Height = formH;
            // Equal minimum and maximum heights lock vertical resizing; width may grow up to twice
            // the primary screen's working width.
            MaximumSize = new System.Drawing.Size(
                System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 2, Height);
            MinimumSize = new System.Drawing.Size(0, Height);

            btnOK.Top = top;
            btnCancel.Top = top;

            // With the designer client width 984 this puts Cancel at 886 and OK at 790.
            int right = ClientSize.Width - margin;
            btnCancel.Left = right - btnCancel.Width;
            btnOK.Left = btnCancel.Left - inner - btnOK.Width;
        }


        /// <summary>
        /// The focus check keeps programmatic changes from ShowRecentFiles from overwriting the
        /// path; only a user pick copies the entry.
        /// </summary>
        private void cboLayoutFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboLayoutFile.Focused)
                txtPath.Text = cboLayoutFile.Text;
        }

        /// <summary>
        /// When the user picks the calibration radio, m_filter switches to the calibration filter
        /// for m_type, the path takes its extension, and the recent list shows the calibration
        /// history; the focus check ignores the radio flips made by SetForm and ShowPathButton.
        /// </summary>
        private void rbnCalib_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnCalib.Focused)
            {
                // Stays ".tsl" with m_filter unchanged for a type not listed below.
                string ext = ".tsl";
                switch (m_type)
                {
                    case ComparisonType.TS:
                        ext = ".cts";
                        m_filter = "CalTS_Layout (*.cts)|*.cts";
                        break;
                    case ComparisonType.CP:
                        ext = ".ccp";
                        m_filter = "CalCP_Layout (*.ccp)|*.ccp";
                        break;
                    case ComparisonType.HF:
                        ext = ".chf";
                        m_filter = "CalHF_Layout (*.chf)|*.chf";
                        break;
                    case ComparisonType.FX:
                        ext = ".cfx";
                        m_filter = "CalFX_Layout (*.cfx)|*.cfx";
                        break;
                    case ComparisonType.VP:
                        ext = ".cvp";
                        m_filter = "CalVP_Layout (*.cvp)|*.cvp";
                        break;
                    case ComparisonType.CR:
                        m_filter = "CalCRP_Layout (*.crp)|*.crp";
                        ext = ".crp";
                        break;
                }

                // SetPathExtension changes txtPath, which raises TextChanged and may set the
                // radios again, but neither handler acts then because the text box, not the radio,
                // is losing focus only after the click.
                SetPathExtension(ext);
                ShowRecentFiles(EE_Settings.GetHistory(m_calibHistory), ext);
            }
        }

        /// <summary>
        /// When the user picks the plain layout radio, m_filter becomes the VP or TS layout filter
        /// chosen by m_plotHistory, so FiledUnder and the plot branches in btnOK_Click then treat
        /// the file as a plain layout.
        /// </summary>
        private void rbnTS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnTS.Focused)
            {
                string ext = m_plotHistory == LayoutType.VP ? ".vpl" : ".tsl";
                m_filter = m_plotHistory == LayoutType.VP ? "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*" : "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";

                SetPathExtension(ext);
                ShowRecentFiles(EE_Settings.GetHistory(m_plotHistory), ext);
            }
        }

        /// <summary>
        /// Closing models includes closing windows, so the second box is locked and cleared while
        /// the first is checked, and checked again when it is cleared.
        /// </summary>
        private void chkCloseModels_CheckedChanged(object sender, EventArgs e)
        {
            chkCloseWindows.Enabled = !chkCloseModels.Checked;
            chkCloseWindows.Checked = !chkCloseModels.Checked;
        }

        /// <summary>
        /// Copies the combo's entry into the path box, triggering the same reseeding as typing it.
        /// </summary>
        private void btnUse_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cboLayoutFile.Text))
                txtPath.Text = cboLayoutFile.Text;
        }

        /// <summary>
        /// The designer gives this button DialogResult Cancel, so the form closes without this
        /// handler doing anything.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads a layout file and returns a dictionary of model numbers and their paths
        /// </summary>
        /// <param name="filePath">Path to the layout file</param>
        /// <returns>Dictionary with model numbers as keys and paths as values</returns>
        private Dictionary<int, (string OriginalPath, string NewPath)> GetModelPaths(string filePath)
        {
            // Keys must read exactly "Model_<n>Path" with no spaces around the equals sign:
            // "Model_2Path=C:\m\run2" yields 2 → ("C:\m\run2", ""), "Model_Path=..." is skipped
            // because no digits lie between prefix and suffix, and a later duplicate number
            // replaces the earlier one.
            var modelPaths = new Dictionary<int, (string OriginalPath, string NewPath)>();

            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return modelPaths;
            }

            try
            {
                 // Reads every line as raw text rather than through the INI reader, so section
                 // headers are ignored and a key in any section counts.
                 foreach (string line in File.ReadAllLines(filePath))
                        {
                            // look through for model paths
                            if (line.Contains("Path"))
                            {
                                string[] parts = line.Split('=');
                                // Splitting on every '=' means a line whose value itself contains
                                // '=' gives more than two parts and is skipped.
                                if (parts.Length == 2)
                                {
                                    string key = parts[0];
                                    if (key.StartsWith("Model_") && key.EndsWith("Path"))
                                    {
                                        // Extract model number from the key
                                        int start = "Model_".Length;
                                        int end = key.Length - "Path".Length;
                                        if (end > start)
                                        {

                                            if(int.TryParse(key.Substring(start, end - start), out int modelNumber))
                                            {
                                                // NewPath starts empty; CreateProjectFile treats
                                                // empty as unchanged.
                                                modelPaths[modelNumber] = (parts[1], ""); // add it so we have the model numbers
                                            }
                                        }
                                    }
                                }
                            }
                        }
            }
            catch (Exception ex)
            {
                    // Log any errors that occur during file reading
                    SentrySdk.CaptureException(ex);
           }

            return modelPaths;
        }

        /// <summary>
        /// Shows the model paths in the shared option-view form for editing and, on OK, stores each
        /// edited value as NewPath; a cancel leaves every NewPath empty.
        /// </summary>
        private void UpdateModelPaths(Dictionary<int, (string OriginalPath, string NewPath)> modelPaths)
        {
            // use optionview so I don't have to rewrite.
            EVRALIX.EE_General.GenOpts.Caption = $"Select the model paths to load";
            // GenOpts is a shared static holder that frmOptionView reads its prompts and defaults
            // from and writes results back to, so it must be filled right before the form is
            // shown.
            EVRALIX.EE_General.GenOpts.nOpts = modelPaths.Count;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            int i = 0;
            foreach (int key in modelPaths.Keys)
            {
                // Prompts number the models by position, not by their number in the file, so
                // "Model_3Path" alone appears as "Model 1".
                EVRALIX.EE_General.GenOpts.Prompt[i] = $"Model {i+1}";
                EVRALIX.EE_General.GenOpts.Def[i] = modelPaths[key].OriginalPath;
                i++;
            }
            EVRALIX.frmOptionView obj = new EVRALIX.frmOptionView(this, true);
            EVRALIX.Common.Utilities.SetControlCenter(this, obj);
            // Results are read back by position, relying on the key order of both loops being the
            // same.
            if (obj.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                foreach (int key in modelPaths.Keys)
                {
                    string original = modelPaths[key].OriginalPath;
                    modelPaths[key] = (original, EVRALIX.EE_General.GenOpts.Def[i]);
                    i++;
                }

            }

        }


        /// <summary>
        /// Builds the path of the edited copy next to the input, e.g. "C:\p\Project.eep" becomes
        /// "C:\p\Project_updated.eep"; btnOK_Click reads and then deletes this file.
        /// </summary>
        private string GetLayoutFile(string inputFilePath)
        {
            if(inputFilePath == null || inputFilePath == "")
            {
                return null;
            }
            string directory = Path.GetDirectoryName(inputFilePath);
           return Path.Combine(directory, Path.GetFileNameWithoutExtension(inputFilePath) + "_updated" + Path.GetExtension(inputFilePath));

        }
        /// <summary>
        /// Writes a copy of the layout with each changed model path replaced and returns the copy's
        /// path; when nothing changed no file is written, so btnOK_Click keeps reading the
        /// original.
        /// </summary>
        private string CreateProjectFile(string inputFilePath, Dictionary<int, (string OriginalPath, string NewPath)> modelPaths)
        {

            string layoutText = File.ReadAllText(inputFilePath);

            bool hasChanges = false;

            foreach (var kvp in modelPaths)
            {
                // Entries with no new path, or one equal to the original, are left out of the
                // replacement.
                if( !string.IsNullOrEmpty(kvp.Value.NewPath) && kvp.Value.OriginalPath != kvp.Value.NewPath)
                {
                    // Plain text replacement changes every occurrence, including where the
                    // original path appears inside a longer string such as a file under that
                    // folder.
                    layoutText = layoutText.Replace(kvp.Value.OriginalPath, kvp.Value.NewPath);
                    hasChanges = true;
                }
            }
            string newFilePath = GetLayoutFile(inputFilePath);
            if (hasChanges)
            {
                File.WriteAllText(newFilePath, layoutText);
            }
            return newFilePath;


        }


        /// <summary>
        /// Lets the user redirect the model paths stored in a layout before loading: finds them,
        /// asks for new ones, and writes the "_updated" copy that the next OK reads instead of the
        /// original.
        /// </summary>
        private void btnPaths_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPath.Text) || !File.Exists(txtPath.Text))
            {
                DialogService.Show("Please select a valid layout file first.", "No File Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                // Parses the file as plain text, independent of the INI reader used on OK.
                var modelPaths = GetModelPaths(txtPath.Text);
                if (modelPaths.Count == 0)
                {
                    DialogService.Show("No model paths found in the selected layout file.",
                                  "No Paths Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                UpdateModelPaths(modelPaths);
                CreateProjectFile(txtPath.Text, modelPaths);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                DialogService.Show($"Error updating model paths: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Every path change syncs the radios to an existing file's extension and reseeds the time
        /// range from the new file.
        /// </summary>
        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            ShowPathButton();
            SeedExtractionRange();
            // E.g. with work path "C:\proj" and a typed "D:\other\x.eep", Load Models is cleared;
            // the box is not checked again when the path returns inside the project folder.
            if (m_filter == "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*" && m_model?.WorkPath != null)
            {
                // if typed path is not in the project folder, uncheck load settings (otherwise we might get messed up names)
                if (!txtPath.Text.StartsWith(m_model.WorkPath, StringComparison.OrdinalIgnoreCase))
                    chkLoadSettings.Checked = false;
            }
        }
        /// <summary>
        ///  When the text in the file dialog changes, update the layout type.
        /// </summary>
        private void ShowPathButton()
        {
            // Only the extension of an existing file is used, so a typed partial or folder path
            // leaves the radios as they are.
            try
            {
                string ext = File.Exists(txtPath.Text) ? Path.GetExtension(txtPath.Text).ToLower() : "";


                if (ext.Length > 1)
                {
                    // The second character of the extension decides: ".cts" gives calibration,
                    // ".tsl" the plain layout; the radio handlers ignore this because their
                    // controls lack focus.
                    rbnCalib.Checked = ext[1] == 'c';   // only .c* can be calibration files
                    rbnTS.Checked = !rbnCalib.Checked;  // the alternate could be calibration file or .tsl
                }

            }
            catch (Exception exc)
            {
                SentrySdk.CaptureException(exc);
            }
        }

        /// <summary>
        /// Cancels closing only when DialogResult holds the value 10; btnOK_Click keeps the dialog
        /// open by setting None instead.
        /// </summary>
        private void LoadLayoutDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == (DialogResult)10) // TryAgain (net48's DialogResult lacks it; btnOK_Click sets None)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The close-models option follows the first box, and its own handler then updates Close
        /// Existing Windows in turn.
        /// </summary>
        private void chkLoadSettings_CheckedChanged(object sender, EventArgs e)
        {
            // closing stuff if we are loading a layout 
            chkCloseModels.Enabled = chkLoadSettings.Checked;
            chkCloseModels.Checked = chkLoadSettings.Checked;

            // For the extraction form the three sub-options follow the first box, so one click
            // selects or clears the whole saved configuration.
            if (m_parent is frmExtractTS)
            {
                chkLoadTiming.Checked = chkLoadSettings.Checked;
                chkLoadCells.Checked = chkLoadSettings.Checked;
                chkLoadParameters.Checked = chkLoadSettings.Checked;
            }
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkLoadSettings;
        private System.Windows.Forms.CheckBox chkLoadTitles;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkIgnoreYaxes;
        private System.Windows.Forms.ComboBox cboLayoutFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkCloseWindows;
        private System.Windows.Forms.CheckBox chkCloseModels;
        private System.Windows.Forms.RadioButton rbnTS;
        private System.Windows.Forms.RadioButton rbnCalib;
        private System.Windows.Forms.CheckBox chkLoadTiming;
        private System.Windows.Forms.Label lblTimeRange;
        private System.Windows.Forms.TextBox txtTimeStart;
        private System.Windows.Forms.TextBox txtTimeStop;
        private System.Windows.Forms.Label lblTimeRangeInfo;
        private System.Windows.Forms.Button btnResetTimeRange;
        private System.Windows.Forms.Button btnUse;
        private System.Windows.Forms.CheckBox chkLoadCells;
        private System.Windows.Forms.CheckBox chkLoadParameters;
        private System.Windows.Forms.CheckBox chkLoadData;

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, before the base
        /// form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: the vertical positions set here are replaced by SetFormHeight on
        /// Load, and the event hookups here connect the handlers above; the OK and Cancel buttons
        /// close the form through their DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkLoadSettings = new System.Windows.Forms.CheckBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkLoadTitles = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkIgnoreYaxes = new System.Windows.Forms.CheckBox();
            this.rbnTS = new System.Windows.Forms.RadioButton();
            this.rbnCalib = new System.Windows.Forms.RadioButton();
            this.chkLoadCells = new System.Windows.Forms.CheckBox();
            this.chkLoadParameters = new System.Windows.Forms.CheckBox();
            this.chkLoadData = new System.Windows.Forms.CheckBox();
            this.cboLayoutFile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkCloseWindows = new System.Windows.Forms.CheckBox();
            this.chkCloseModels = new System.Windows.Forms.CheckBox();
            this.chkLoadTiming = new System.Windows.Forms.CheckBox();
            this.btnUse = new System.Windows.Forms.Button();
            this.lblTimeRange = new System.Windows.Forms.Label();
            this.txtTimeStart = new System.Windows.Forms.TextBox();
            this.txtTimeStop = new System.Windows.Forms.TextBox();
            this.lblTimeRangeInfo = new System.Windows.Forms.Label();
            this.btnResetTimeRange = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkLoadSettings
            // 
            this.chkLoadSettings.AutoSize = true;
            this.chkLoadSettings.Checked = true;
            this.chkLoadSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLoadSettings.Location = new System.Drawing.Point(85, 112);
            this.chkLoadSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadSettings.Name = "chkLoadSettings";
            this.chkLoadSettings.Size = new System.Drawing.Size(204, 19);
            this.chkLoadSettings.TabIndex = 5;
            this.chkLoadSettings.Text = "Load Longitudinal Profile Settings";
            this.chkLoadSettings.UseVisualStyleBackColor = true;
            this.chkLoadSettings.CheckedChanged += new System.EventHandler(this.chkLoadSettings_CheckedChanged);
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(19, 44);
            this.lblPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(64, 23);
            this.lblPath.TabIndex = 4;
            this.lblPath.Text = "File:";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(923, 42);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(44, 27);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(85, 44);
            this.txtPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPath.Multiline = true;
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(832, 46);
            this.txtPath.TabIndex = 2;
            this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(879, 221);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(780, 221);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 24;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkLoadTitles
            // 
            this.chkLoadTitles.Location = new System.Drawing.Point(298, 111);
            this.chkLoadTitles.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadTitles.Name = "chkLoadTitles";
            this.chkLoadTitles.Size = new System.Drawing.Size(96, 21);
            this.chkLoadTitles.TabIndex = 26;
            this.chkLoadTitles.Text = "Load Titles";
            this.toolTip1.SetToolTip(this.chkLoadTitles, "Load titles saved in the layout file.");
            this.chkLoadTitles.UseVisualStyleBackColor = true;
            // 
            // chkIgnoreYaxes
            // 
            this.chkIgnoreYaxes.Location = new System.Drawing.Point(85, 137);
            this.chkIgnoreYaxes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkIgnoreYaxes.Name = "chkIgnoreYaxes";
            this.chkIgnoreYaxes.Size = new System.Drawing.Size(121, 21);
            this.chkIgnoreYaxes.TabIndex = 27;
            this.chkIgnoreYaxes.Text = "Ignore Y Axes";
            this.toolTip1.SetToolTip(this.chkIgnoreYaxes, "Load size, X axes, line formats, etc.  Ignores  Y axes and line legends.");
            this.chkIgnoreYaxes.UseVisualStyleBackColor = true;
            // 
            // rbnTS
            // 
            this.rbnTS.AutoSize = true;
            this.rbnTS.Location = new System.Drawing.Point(453, 166);
            this.rbnTS.Margin = new System.Windows.Forms.Padding(2);
            this.rbnTS.Name = "rbnTS";
            this.rbnTS.Size = new System.Drawing.Size(76, 19);
            this.rbnTS.TabIndex = 32;
            this.rbnTS.TabStop = true;
            this.rbnTS.Text = "TS Layout";
            this.toolTip1.SetToolTip(this.rbnTS, "Time series Layout file (*.tsl)");
            this.rbnTS.UseVisualStyleBackColor = true;
            this.rbnTS.Visible = false;
            this.rbnTS.CheckedChanged += new System.EventHandler(this.rbnTS_CheckedChanged);
            // 
            // rbnCalib
            // 
            this.rbnCalib.AutoSize = true;
            this.rbnCalib.Location = new System.Drawing.Point(453, 139);
            this.rbnCalib.Margin = new System.Windows.Forms.Padding(2);
            this.rbnCalib.Name = "rbnCalib";
            this.rbnCalib.Size = new System.Drawing.Size(122, 19);
            this.rbnCalib.TabIndex = 33;
            this.rbnCalib.TabStop = true;
            this.rbnCalib.Text = "Calibration Layout";
            this.toolTip1.SetToolTip(this.rbnCalib, "Calibration Layout file.");
            this.rbnCalib.UseVisualStyleBackColor = true;
            this.rbnCalib.Visible = false;
            this.rbnCalib.CheckedChanged += new System.EventHandler(this.rbnCalib_CheckedChanged);
            // 
            // chkLoadCells
            // 
            this.chkLoadCells.Location = new System.Drawing.Point(298, 193);
            this.chkLoadCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadCells.Name = "chkLoadCells";
            this.chkLoadCells.Size = new System.Drawing.Size(152, 21);
            this.chkLoadCells.TabIndex = 37;
            this.chkLoadCells.Text = "Use Cell List";
            this.toolTip1.SetToolTip(this.chkLoadCells, "Load selected cell list.");
            this.chkLoadCells.UseVisualStyleBackColor = true;
            // 
            // chkLoadParameters
            // 
            this.chkLoadParameters.Location = new System.Drawing.Point(453, 193);
            this.chkLoadParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadParameters.Name = "chkLoadParameters";
            this.chkLoadParameters.Size = new System.Drawing.Size(152, 21);
            this.chkLoadParameters.TabIndex = 38;
            this.chkLoadParameters.Text = "Use Parameter List";
            this.toolTip1.SetToolTip(this.chkLoadParameters, "Load parameter list from layout.  Overwrites currently defined parameters.");
            this.chkLoadParameters.UseVisualStyleBackColor = true;
            // 
            // chkLoadData
            // 
            this.chkLoadData.Location = new System.Drawing.Point(85, 164);
            this.chkLoadData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadData.Name = "chkLoadData";
            this.chkLoadData.Size = new System.Drawing.Size(152, 21);
            this.chkLoadData.TabIndex = 39;
            this.chkLoadData.Text = "Load Saved Data";
            this.toolTip1.SetToolTip(this.chkLoadData, "Load associated data.");
            this.chkLoadData.UseVisualStyleBackColor = true;
            // 
            // cboLayoutFile
            // 
            this.cboLayoutFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLayoutFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLayoutFile.FormattingEnabled = true;
            this.cboLayoutFile.Location = new System.Drawing.Point(85, 11);
            this.cboLayoutFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboLayoutFile.Name = "cboLayoutFile";
            this.cboLayoutFile.Size = new System.Drawing.Size(832, 23);
            this.cboLayoutFile.TabIndex = 28;
            this.cboLayoutFile.SelectedIndexChanged += new System.EventHandler(this.cboLayoutFile_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Recent Files:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkCloseWindows
            // 
            this.chkCloseWindows.Location = new System.Drawing.Point(625, 111);
            this.chkCloseWindows.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCloseWindows.Name = "chkCloseWindows";
            this.chkCloseWindows.Size = new System.Drawing.Size(161, 20);
            this.chkCloseWindows.TabIndex = 29;
            this.chkCloseWindows.Text = "Close Existing Windows";
            this.chkCloseWindows.UseVisualStyleBackColor = true;
            // 
            // chkCloseModels
            // 
            this.chkCloseModels.Location = new System.Drawing.Point(453, 111);
            this.chkCloseModels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCloseModels.Name = "chkCloseModels";
            this.chkCloseModels.Size = new System.Drawing.Size(152, 20);
            this.chkCloseModels.TabIndex = 30;
            this.chkCloseModels.Text = "Close Existing Models";
            this.chkCloseModels.UseVisualStyleBackColor = true;
            this.chkCloseModels.CheckedChanged += new System.EventHandler(this.chkCloseModels_CheckedChanged);
            // 
            // chkLoadTiming
            // 
            this.chkLoadTiming.Location = new System.Drawing.Point(85, 193);
            this.chkLoadTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadTiming.Name = "chkLoadTiming";
            this.chkLoadTiming.Size = new System.Drawing.Size(152, 21);
            this.chkLoadTiming.TabIndex = 34;
            this.chkLoadTiming.Text = "Use Timing";
            this.chkLoadTiming.UseVisualStyleBackColor = true;
            this.chkLoadTiming.Visible = false;
            // 
            // btnUse
            // 
            this.btnUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUse.Location = new System.Drawing.Point(923, 9);
            this.btnUse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUse.Name = "btnUse";
            this.btnUse.Size = new System.Drawing.Size(44, 27);
            this.btnUse.TabIndex = 35;
            this.btnUse.Text = "Use";
            this.btnUse.UseVisualStyleBackColor = true;
            this.btnUse.Click += new System.EventHandler(this.btnUse_Click);
            // 
            // lblTimeRange
            // 
            this.lblTimeRange.Location = new System.Drawing.Point(85, 219);
            this.lblTimeRange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimeRange.Name = "lblTimeRange";
            this.lblTimeRange.Size = new System.Drawing.Size(150, 23);
            this.lblTimeRange.TabIndex = 40;
            this.lblTimeRange.Text = "Extraction Start/Stop:";
            this.lblTimeRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTimeRange.Visible = false;
            // 
            // txtTimeStart
            // 
            this.txtTimeStart.Location = new System.Drawing.Point(241, 219);
            this.txtTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeStart.Name = "txtTimeStart";
            this.txtTimeStart.Size = new System.Drawing.Size(85, 23);
            this.txtTimeStart.TabIndex = 41;
            this.toolTip1.SetToolTip(this.txtTimeStart, "First model day to extract.  Seeded from the layout file - edit it to plot a different period.");
            this.txtTimeStart.Visible = false;
            this.txtTimeStart.TextChanged += new System.EventHandler(this.txtTimeRange_TextChanged);
            // 
            // txtTimeStop
            // 
            this.txtTimeStop.Location = new System.Drawing.Point(332, 219);
            this.txtTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeStop.Name = "txtTimeStop";
            this.txtTimeStop.Size = new System.Drawing.Size(85, 23);
            this.txtTimeStop.TabIndex = 42;
            this.toolTip1.SetToolTip(this.txtTimeStop, "Last model day to extract.  Seeded from the layout file - edit it to plot a different period.");
            this.txtTimeStop.Visible = false;
            this.txtTimeStop.TextChanged += new System.EventHandler(this.txtTimeRange_TextChanged);
            // 
            // btnResetTimeRange
            // 
            this.btnResetTimeRange.Location = new System.Drawing.Point(423, 218);
            this.btnResetTimeRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnResetTimeRange.Name = "btnResetTimeRange";
            this.btnResetTimeRange.Size = new System.Drawing.Size(70, 25);
            this.btnResetTimeRange.TabIndex = 43;
            this.btnResetTimeRange.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnResetTimeRange, "Reset the start and stop back to the full run");
            this.btnResetTimeRange.UseVisualStyleBackColor = true;
            this.btnResetTimeRange.Visible = false;
            this.btnResetTimeRange.Click += new System.EventHandler(this.btnResetTimeRange_Click);
            // 
            // lblTimeRangeInfo
            // 
            this.lblTimeRangeInfo.Location = new System.Drawing.Point(501, 219);
            this.lblTimeRangeInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimeRangeInfo.Name = "lblTimeRangeInfo";
            this.lblTimeRangeInfo.Size = new System.Drawing.Size(466, 23);
            this.lblTimeRangeInfo.TabIndex = 44;
            this.lblTimeRangeInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTimeRangeInfo.Visible = false;
            // 
            // LoadLayoutDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(984, 269);
            this.Controls.Add(this.lblTimeRangeInfo);
            this.Controls.Add(this.btnResetTimeRange);
            this.Controls.Add(this.txtTimeStop);
            this.Controls.Add(this.txtTimeStart);
            this.Controls.Add(this.lblTimeRange);
            this.Controls.Add(this.chkLoadData);
            this.Controls.Add(this.chkLoadParameters);
            this.Controls.Add(this.chkLoadCells);
            this.Controls.Add(this.btnUse);
            this.Controls.Add(this.chkLoadTiming);
            this.Controls.Add(this.rbnTS);
            this.Controls.Add(this.rbnCalib);
            this.Controls.Add(this.chkCloseWindows);
            this.Controls.Add(this.chkCloseModels);
            this.Controls.Add(this.cboLayoutFile);
            this.Controls.Add(this.chkIgnoreYaxes);
            this.Controls.Add(this.chkLoadTitles);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.chkLoadSettings);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtPath);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "LoadLayoutDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Load Plot Layout";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoadLayoutDialog_FormClosing);
            this.Load += new System.EventHandler(this.LoadPlotDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }

}
