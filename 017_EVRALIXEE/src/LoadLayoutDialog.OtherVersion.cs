/*
 * Lets the user pick a saved layout or project file and loads it into the window that opened the
 * dialog. The constructor runs SetForm. SetForm reads the file-dialog filter string and the
 * opener's type to choose the title, the visible options, a default file name, the recent-file
 * list and a starting folder. The Load handler then packs the visible option rows with
 * SetFormHeight. The path box, the recent-file combo, the browse button and the two radio buttons
 * all edit txtPath and m_filter, and btnOK_Click reads both to route the file to the opener's
 * reader, add it to history and remember its folder. A model-path editing step can write an
 * "_updated" copy of a project file, which btnOK_Click reads in its place and then deletes.
 */
#pragma warning disable CS8618
#pragma warning disable CS8632
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8604
#pragma warning disable CS0169
#pragma warning disable CS0067
#pragma warning disable CS0108
#pragma warning disable CS0162
#pragma warning disable CS8603

using EVRALIX.Common;
using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EVRALIX;

namespace EVRALIX.EE
{
    /// <summary>
    /// The dialog is kept open on a bad path by setting DialogResult to TryAgain from btnOK_Click.
    /// GetLayoutOption is public so the opener can read the option boxes as a bool array.
    /// </summary>
    public class LoadLayoutDialog : Form
    {
        /// <summary>
        /// Initial Enabled state for chkLoadSettings. SetForm applies it first, and the
        /// project-settings case then forces the box enabled anyway.
        /// </summary>
        private bool m_enableSettings;
        /// <summary>
        /// The opening form. Its runtime type selects the details in SetForm and the branch taken
        /// in btnOK_Click.
        /// </summary>
        private Form m_parent;
        /// <summary>
        /// The full file-dialog filter string. It is compared exactly against the literal strings
        /// in SetForm, SetCalibControls, GetCalibControls, btnOK_Click and the radio handlers, and
        /// it is handed to OpenFileDialog. Any change to one literal must therefore be made
        /// everywhere it is compared.
        /// </summary>
        private string m_filter;
        /// <summary>
        /// May be null, in which case folder lookups fall back to the general model folder and no
        /// per-model folder is stored; SetCalibControls dereferences it for calibration filters.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Diagnostic object passed through to the plot forms' ReadIniFile calls; the constructor
        /// default is null.
        /// </summary>
        private IODiagnostic m_diag;
        public List<string> RecentFiles;
        /// <summary>
        /// 1-based FilterIndex for the browse picker.
        /// </summary>
        private int m_filterIdx = 1;
        /// <summary>
        /// Comparison kind chosen by the calibration cases in SetForm. rbnCalib_CheckedChanged uses
        /// it to pick the calibration extension and filter when the user switches back from a plain
        /// layout.
        /// </summary>
        private ComparisonType m_type = ComparisonType.TimeSeries;

        /// <summary>
        /// Controls must exist before SetForm touches them, and m_enableSettings must be set before
        /// SetForm reads it. ShowPathButton runs last so the radio buttons match whatever file
        /// SetForm placed in txtPath.
        /// </summary>
        public LoadLayoutDialog(Form parent, Model model, string filter, bool EnableSettings = true, IODiagnostic diag = null)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            m_filter = filter;
            m_enableSettings = EnableSettings; chkLoadSettings.Text = "Load Settings";
            SetForm();
            m_diag = diag;
            ShowPathButton();
        }

        /// <summary>
        /// Configures the dialog for m_filter. Each case sets the title, the option boxes to show
        /// and a default file name, which is replaced by the opener's export name when the opener
        /// is the matching plot form. Each case also loads the history list and points
        /// LayoutSettings.LayoutSettingsFile at the model's remembered folder for that layout
        /// group. After the switch the method resolves a starting folder, fills the combo, and sets
        /// txtPath and the radio buttons. A filter that matches no case keeps only the defaults set
        /// above the switch.
        /// </summary>
        private void SetForm()
        {
            // ext is joined below as "." + ext, so it is used without its leading dot.
            string ext = LayoutSettings.GetExtension(m_filter);
            List<string> files = null;
            bool isCalib = false;
            toolTip1.SetToolTip(chkLoadTiming, "Load Time Series Start and Stop settings");

            // Defaults before the switch: only Load Settings shows, and each case reveals the
            // extra boxes it needs.
            chkLoadSettings.Visible = true;
            chkLoadSettings.Enabled = m_enableSettings;
            chkLoadData.Visible = false;
            chkIgnoreYaxes.Visible = false;
            chkCloseModels.Visible = false;
            chkCloseWindows.Visible = false;
            chkLoadParameters.Visible = false;
            chkLoadCells.Visible = false;
            chkLoadTitles.Visible = false;

            toolTip1.SetToolTip(chkLoadTitles, "Load the saved plot titles from the layout file.");
            toolTip1.SetToolTip(chkIgnoreYaxes, "Ignore the saved Y-axis scale and use the current chart's Y-axis settings.");

            rbnTS.Text = "TS Layout";

            string filePath = "";
            // When the stored layout file is missing, start from its bare name with this filter's
            // extension; most cases below replace it.
            if (!LayoutSettings.FileExists)
            {
                filePath = Path.GetFileNameWithoutExtension(LayoutSettings.LayoutSettingsFile) + "." + ext;
            }
            switch (m_filter)
            {
                case "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*":
                    filePath = "Project." + ext; ;
                    chkLoadSettings.Enabled = true;
                    chkLoadSettings.Visible = true;
                    chkLoadSettings.Checked = true;
                    chkLoadSettings.Text = "Load Models";
                    chkLoadTitles.Visible = true;
                    toolTip1.SetToolTip(chkLoadSettings, "Load Models");
                    Text = "Load Project Layout";
                    // Re-points the shared layout-file setting at the folder remembered for this
                    // model and group. btnOK_Click stores that folder through
                    // SetPlotWorkingFolderByGroup after a successful load.
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.ProjLayout, LayoutSettings.LayoutSettingsFile); }
                    files = EE_Settings.GetHistory(LayoutType.ProjLayout);
                    chkCloseModels.Visible = true;
                    break;
                case "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*":
                    filePath = "Layers_." + ext;
                    chkLoadSettings.Visible = false;
                    Text = "Load Layer Settings";
                    break;
                case "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*":
                    chkLoadSettings.Visible = true;
                    chkLoadSettings.Checked = true;
                    chkLoadSettings.Text = "Load Layer Settings";
                    chkLoadTitles.Visible = true;
                    // filePath is a bare name or empty at this point, so the check looks in the
                    // process's current directory. When nothing is found there, the 2DH default
                    // name is used, or the 2D view's export name when the opener is a 2D view.
                    if (!File.Exists(filePath))
                    {
                        filePath = "2DH_." + ext;
                        if (this.m_parent is frmView2D)
                        {
                            frmView2D view = (frmView2D)m_parent;
                            filePath = Path.GetFileNameWithoutExtension(view.GetExportFileName()) + "." + ext;
                        }
                    }
                    toolTip1.SetToolTip(chkLoadTitles, "Load 2DH Titles");
                    Text = "Load 2DH Layout";
                    toolTip1.SetToolTip(chkLoadSettings, "Load Layer Settings");
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.View2DH, LayoutSettings.LayoutSettingsFile); }
                    files = EE_Settings.GetHistory(LayoutType.View2DH);
                    break;
                case "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*":
                    chkLoadSettings.Visible = true;
                    chkLoadSettings.Checked = true;
                    chkLoadSettings.Text = "Load Layer Settings";
                    chkLoadTitles.Visible = true;
                    filePath = "3D_." + ext;
                    Text = "Load 3DView Layout";
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.View3D, LayoutSettings.LayoutSettingsFile); }
                    files = EE_Settings.GetHistory(LayoutType.View3D);
                    break;
                case "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*":
                    filePath = "2DV_." + ext; ;
                    chkLoadSettings.Text = "Load 2DV Settings";
                    chkLoadTitles.Visible = true;
                    // The as-cast yields null for any other opener, which keeps the default name.
                    frmPlot2DVView v = m_parent as frmPlot2DVView;
                    if(v != null)
                    {
                        filePath = Path.GetFileNameWithoutExtension(v.EFDC_Chart.FileExport) + "." + ext;
                    }
                    Text = "Load 2DV Layout";
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.View2DV, TS_General.LayoutSettingsFile); }
                    files = EE_Settings.GetHistory(LayoutType.View2DV);
                    break;
                case "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*":
                    filePath = "VP_." + ext;
                    chkLoadSettings.Text = "Load Vertical Profile Settings";
                    chkLoadTitles.Visible = true;
                    chkLoadTitles.Checked = true;
                    frmPlotVP vp = m_parent as frmPlotVP;
                    if (vp != null)
                    {
                        filePath = Path.GetFileNameWithoutExtension(vp.EFDC_Chart.FileExport) + "." + ext;
                        // History is loaded only when the opener is a vertical-profile plot.
                        // Otherwise files stays null and the combo falls back to CommonLib's
                        // recent list below.
                        files = EE_Settings.GetHistory(LayoutType.VP);
                    }

                    Text = "Load Vertical Profile Layout";
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.VP, TS_General.LayoutSettingsFile); }
                    break;
                case "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                    filePath = "LP_." + ext;
                    chkLoadSettings.Text = "Load Longitudinal Profile Settings";
                    chkLoadTitles.Visible = true;
                    frmPlotLP lp = m_parent as frmPlotLP;
                    if (lp != null)
                    {
                        filePath = Path.GetFileNameWithoutExtension(lp.EFDC_Chart.FileExport) + "." + ext;
                        files = EE_Settings.GetHistory(LayoutType.LP);
                    }
                    Text = "Load Longitudinal Profile Layout";
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.LP, TS_General.LayoutSettingsFile); }
                    break;
                case "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*":
                    filePath = "TS_."+ext;
                    frmPlotTS ts = m_parent as frmPlotTS;
                    // A time-series plot gets the Y-axis, data and title options. An extraction
                    // form instead shows the timing, cell and parameter boxes disabled, because
                    // chkLoadSettings_CheckedChanged enables them only while Load Settings is off.
                    if (ts != null)
                    {
                        Text = "Load Time Series Layout";
                        chkLoadSettings.Text = "Load Plot Settings";
                        chkIgnoreYaxes.Visible = true;
                        chkLoadData.Visible = true;
                        chkLoadTitles.Visible = true;
                        filePath = Path.GetFileNameWithoutExtension(ts.EFDC_Chart.FileExport) + "." + ext;
                    }
                    else if (m_parent is frmExtractTS)
                    {
                        Text = "Load Saved Time Series Extraction Configuration";
                        chkLoadSettings.Text = "Load Cell List, Parameters, and Timing";
                        chkLoadTiming.Visible = true;
                        chkLoadCells.Visible = true;
                        chkLoadParameters.Visible = true;
                        chkLoadTiming.Enabled = false;
                        chkLoadCells.Enabled = false;
                        chkLoadParameters.Enabled = false;
                        chkLoadTitles.Visible = false;
                    }
                    files = EE_Settings.GetHistory(LayoutType.TS);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.TS, TS_General.LayoutSettingsFile); }
                    break;
                // Each calibration case sets m_type for the radio handlers and uses a fixed file
                // name that already carries its extension. It also shows both radio buttons so the
                // user can switch to a plain layout file.
                case "CalTS_Layout (*.cts)|*.cts":
                    m_type = ComparisonType.TimeSeries;
                    isCalib = true;
                    filePath = "CalTS_Layout.cts";
                    this.rbnCalib.Checked = true;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    m_filterIdx = 1;
                    Text = "Load Calibration Time Series Layout";
                    files = EE_Settings.GetHistory(LayoutType.CalTS);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.CalTS, TS_General.LayoutSettingsFile); }
                    break;
                case "CalCP_Layout (*.ccp)|*.ccp":
                    m_type = ComparisonType.Correlation;
                    isCalib = true;
                    filePath = "CalCP_Layout.ccp";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    Text = "Load Calibration Correlation Layout";
                    files = EE_Settings.GetHistory(LayoutType.CalCP);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.CalCP, TS_General.LayoutSettingsFile); }
                    break;
                case "CalHF_Layout (*.chf)|*.chf":
                    m_type = ComparisonType.HighFrequency;
                    isCalib = true;
                    filePath = "CalHF_Layout.chf";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    Text = "Load Calibration High Frequency Layout";
                    files = EE_Settings.GetHistory(LayoutType.CalHF);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.CalHF, TS_General.LayoutSettingsFile); }
                    break;
                case "CalVP_Layout (*.cvp)|*.cvp":
                    m_type = ComparisonType.VerticalProfile;
                    isCalib = true;
                    filePath = "CalVP_Layout.cvp";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    // For vertical and cruise profiles the plain alternative is a .vpl file (see
                    // rbnTS_CheckedChanged), which is why the label changes.
                    rbnTS.Text = "VP Layout";
                    rbnTS.Visible = true;
                    Text = "Load Calibration Vertical Profile Layout";
                    files = EE_Settings.GetHistory(LayoutType.VP);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.CalVP, TS_General.LayoutSettingsFile); }
                    break;
                case "CalFX_Layout (*.cfx)|*.cfx":
                    m_type = ComparisonType.Flux;
                    isCalib = true;
                    filePath = "CalFX_Layout.cfx";
                    m_filterIdx = 1;
                    rbnCalib.Visible = true;
                    rbnTS.Visible = true;
                    Text = "Load Calibration Flux Layout";
                    files = EE_Settings.GetHistory(LayoutType.CalFX);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.CalFX, TS_General.LayoutSettingsFile); }
                    break;
                case "CalCRP_Layout (*.crp)|*.crp":
                    m_type = ComparisonType.CruiseProfile;
                    isCalib = true;
                    filePath = "CalCRP_Layout.crp";
                    rbnCalib.Visible = true;
                    rbnTS.Text = "VP Layout";
                    rbnTS.Visible = true;
                    m_filterIdx = 1;
                    Text = "Load Calibration Cruise Profile Layout";
                    files = EE_Settings.GetHistory(LayoutType.CalCRP);
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.CalCRP, TS_General.LayoutSettingsFile); }
                    break;
                // Combined filter for the general chart form: any of the three plot layout types
                // can be chosen, and btnOK_Click picks the INI section from the chosen file's
                // extension.
                case "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                    filePath = "TS." + ext;
                    chkLoadSettings.Text = "Load Plot Layout";
                    chkLoadSettings.Checked = true;
                    chkLoadData.Visible = true;
                    chkLoadData.Checked = true;
                    chkLoadTitles.Visible = true;
                    frmPlotEEChart chart = m_parent as frmPlotEEChart;
                    if (chart != null)
                    {
                        filePath = Path.GetFileNameWithoutExtension(chart.EFDC_Chart.FileExport) + "." + ext;
                    }
                    files = EE_Settings.GetHistory(LayoutType.TS);


                    Text = "Load Time Series";
                    if (m_model != null) { LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, (int)LayoutType.TS, TS_General.LayoutSettingsFile); }
                    break;
            }

            // Applies the model's saved calibration choices to three option boxes. It runs after
            // the switch, so it overrides what the calibration cases set on those boxes.
            SetCalibControls();

            // filePath is normally a bare file name here, so this is usually empty.
            string path = string.IsNullOrEmpty(filePath) ? "" : Path.GetDirectoryName(filePath);

            // When the file is not found, the start folder becomes the model folder. If that
            // folder is missing, the first existing directory found walking the project history
            // from its end is used. If none exists the method returns early, leaving the combo,
            // txtPath and the radio buttons as they were.
            if (!File.Exists(filePath))
            {
                path = FolderSettings.ModelFolder;
                if(!Directory.Exists(path))
                {
                    var projFiles = EE_Settings.GetHistory(LayoutType.Proj);
                    for (int i = projFiles.Count; i > 0; i--)
                    {
                        if (Directory.Exists(projFiles[i - 1]))
                        {
                            path = projFiles[i - 1];
                            break;
                        }
                    }
                }
                if (!Directory.Exists(path)) { return; }
                // Plot layouts live in a "#calib_plots" or "#analysis" subfolder, which is created
                // on demand.
                path = isCalib ? Path.Combine(path, "#calib_plots\\") : Path.Combine(path, "#analysis\\");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }

            // Adds the filter's extension to a name that has none; for example, "Run1" becomes
            // "Run1.tsl" when ext is "tsl".
            if (Path.GetExtension(filePath).ToLower() == "") { filePath = filePath + "." + ext; }

            // Without history, CommonLib supplies recent files for the extension. Otherwise the
            // history is reversed, so its last entries are listed first, and filtered to names
            // ending in "." + ext, ignoring case.
            if (files == null || files.Count < 1)
            {
                cboLayoutFile.DataSource = CommonLib.GetRecentLayoutSetting("." + ext);
            }
            else
            {
                List<string> tmp = new List<string>();
                for (int i = files.Count; i > 0; i--)
                {
                    tmp.Add(files[i - 1]);
                }                
                List<string> extFiles = tmp.Where(path => path.EndsWith("." + ext, StringComparison.OrdinalIgnoreCase)).ToList();
                cboLayoutFile.DataSource = extFiles;
            }

            // Selecting the first entry does not copy it to txtPath, because
            // cboLayoutFile_SelectedIndexChanged acts only when the combo has focus.
            if (cboLayoutFile.Items.Count > 0)
            {
                cboLayoutFile.SelectedIndex = 0;
            }

            // Turns Load Settings on regardless of what the switch or SetCalibControls chose. If
            // this changes the box, its handler also checks and enables Close Existing Models.
            chkLoadSettings.Checked = true;
            // The model's work folder takes precedence. For example, with work path D:\m1, a
            // non-calibration filter and file name TS_.tsl, txtPath becomes
            // D:\m1\#analysis\TS_.tsl if that file exists, and otherwise the folder itself.
            if (m_model != null && !string.IsNullOrEmpty(m_model.WorkPath))
            {
                string plotPath = isCalib ? Path.Combine(m_model.WorkPath, "#calib_plots\\") : Path.Combine(m_model.WorkPath, "#analysis\\");
                if (!Directory.Exists(plotPath))
                {
                    Directory.CreateDirectory(plotPath);
                }
                txtPath.Text = (File.Exists(Path.Combine(plotPath, filePath)) ? Path.Combine(plotPath, filePath) : plotPath);
            }
            else
            {
                txtPath.Text = (File.Exists(Path.Combine(path, filePath))? Path.Combine(path,filePath) : path);
            }

            // A .tsl target selects the TS button; any other extension, or a bare folder, selects
            // the calibration button. Setting them here does not rewrite txtPath, because the
            // radio handlers require focus.
            if (Path.GetExtension(txtPath.Text).ToLower() == ".tsl") { rbnTS.Checked = true; return; }
            rbnCalib.Checked = true;
        }
        /// <summary>
        /// For calibration filters, copies entries 0 to 2 of the model's saved calibration layout
        /// options into Load Settings, Load Titles and Ignore Y Axes. In that case m_model must be
        /// non-null and hold at least three entries. Other filters leave the boxes untouched.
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
                    chkLoadSettings.Checked = m_model.Calibration.LayoutOpts[0];
                    chkLoadTitles.Checked = m_model.Calibration.LayoutOpts[1];
                    chkIgnoreYaxes.Checked = m_model.Calibration.LayoutOpts[2];
                    break;
            }
        }
        /// <summary>
        /// Reverse of SetCalibControls, with the same index order. For non-calibration filters all
        /// three entries stay false.
        /// </summary>
        private bool[] GetCalibControls()
        {
            bool[] layoutOpts = new bool[3];
            switch (m_filter)
            {
                case "CalTS_Layout (*.cts)|*.cts":
                case "CalCP_Layout (*.ccp)|*.ccp":
                case "CalHF_Layout (*.chf)|*.chf":
                case "CalVP_Layout (*.cvp)|*.cvp":
                case "CalFX_Layout (*.cfx)|*.cfx":
                case "CalCR_Layout (*.crl)|*.crl":
                case "CalCRP_Layout (*.crp)|*.crp":
                    layoutOpts[0] = chkLoadSettings.Checked;
                    layoutOpts[1] = chkLoadTitles.Checked;
                    layoutOpts[2] = chkIgnoreYaxes.Checked;
                    break;
            }
            return layoutOpts;
        }

        /// <summary>
        /// Builds one flag per LoadLayoutOptions member, indexed by the member's integer value, so
        /// every value used must be below the member count. Hidden is left false here and is set
        /// per opener in btnOK_Click, while isLocation is copied into LocationOnly.
        /// </summary>
        public bool[] GetLayoutOption(bool isLocation) {
            bool[] layoutOpts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            layoutOpts[(int)LoadLayoutOptions.Settings] = chkLoadSettings.Checked;
            layoutOpts[(int)LoadLayoutOptions.Data] = chkLoadData.Checked;
            layoutOpts[(int)LoadLayoutOptions.Cells] = chkLoadCells.Checked;
            layoutOpts[(int)LoadLayoutOptions.Timing] = chkLoadTiming.Checked;
            layoutOpts[(int)LoadLayoutOptions.Parameters] = chkLoadParameters.Checked;
            layoutOpts[(int)LoadLayoutOptions.Titles] = chkLoadTitles.Checked;
            layoutOpts[(int)LoadLayoutOptions.IgnoreYaxis] = chkIgnoreYaxes.Checked;
            layoutOpts[(int)LoadLayoutOptions.LocationOnly] = isLocation;
            return layoutOpts;
        }

        /// <summary>
        /// Validates txtPath, then reads the file, or its "_updated" copy, through the branch for
        /// the opener's type and adds it to that layout type's history. Finally it records the file
        /// as current and its folder as the working folder, both globally and for the model's
        /// layout group.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string fn = txtPath.Text;
            // An invalid or missing path sets TryAgain, which LoadLayoutDialog_FormClosing uses to
            // keep the dialog open so the user can correct the path.
            if (!CommonLib.IsValidPath(fn, true))
            {
                this.DialogResult = DialogResult.TryAgain;
                return;
            }
            if (!File.Exists(fn)) { DialogService.Show("Please select a layout file to load."); this.DialogResult = DialogResult.TryAgain; return; };
            // Sibling name written by CreateProjectFile when model paths were remapped; for
            // example, Proj.eep gives Proj_updated.eep.
            string layoutFile = GetLayoutFile(fn);
            Cursor.Current = Cursors.WaitCursor;
            LayoutSettings.LayoutSettingsFile = fn;
            // For an extraction form, Load Settings turns on timing, cells and parameters. This
            // must happen before GetLayoutOption reads the boxes.
            if(m_parent is frmExtractTS && chkLoadSettings.Checked)
            {
                chkLoadTiming.Checked = chkLoadSettings.Checked;
                chkLoadCells.Checked = chkLoadSettings.Checked;
                chkLoadParameters.Checked = chkLoadSettings.Checked;
            }

            // folderGroup keeps this starting value for branches that do not assign it, such as
            // the main form and the general chart form.
            int folderGroup = 4;
            bool isLocation = false;
            bool[] layoutOpts = GetLayoutOption(isLocation);

            IniFile ini;
            using (ini = new IniFile(fn))
            {
                // When the remapped copy exists, it is read in place of the chosen file.
                if (File.Exists(layoutFile))
                {
                    ini = new IniFile(layoutFile);
                }
                if (m_parent is frmMain)
                {
                    frmMain main = (frmMain)m_parent;
                    // Close Existing Models takes precedence over Close Existing Windows.
                    if(chkCloseModels.Checked)
                    {
                        main.CloseExistingModels();
                    }
                    else if(chkCloseWindows.Checked)
                    {
                        main.CloseExistingWindows();
                    }
                    main.ReadIniFile(ini, chkLoadSettings.Checked, chkLoadTitles.Checked);
                    EE_Settings.AddFile(LayoutType.ProjLayout, fn);
                }
                else if (m_parent is frmView3D)
                {
                    frmView3D v3d = (frmView3D)m_parent;
                    folderGroup = (int)LayoutType.View3D;
                    // Reads only while m_filter still holds the 3D filter. With Load Settings on,
                    // LoadIniFile is used; otherwise ReadIniFile.
                    if (m_filter == "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*")
                    {
                        if (chkLoadSettings.Checked)
                        {
                            v3d.LoadIniFile(ini, "3DView", isLocation, true);
                        }
                        else
                        {
                            v3d.ReadIniFile(ini, "3DView", isLocation, true);
                        }
                        EE_Settings.AddFile(LayoutType.View3D, fn);
                    }
                }
                else if (m_parent is frmView2D)
                {
                    frmView2D v2d = (frmView2D)m_parent;
                    if (m_filter == "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*")
                    {
                        if (chkLoadSettings.Checked)
                        {
                            v2d.LoadIniFile(ini, "View2D", false, isLocation, true, chkLoadTitles.Checked);
                        }
                        else
                        {
                            v2d.ReadIniFile(ini, "View2D", isLocation, true, chkLoadTitles.Checked);
                        }
                        EE_Settings.AddFile(LayoutType.View2DH, fn);
                    }
                    folderGroup = (int)LayoutType.View2DH;
                }
                else if (m_parent is frmPlot2DVView)
                {
                    frmPlot2DVView plot = (frmPlot2DVView)m_parent;
                    if (m_filter == "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*")
                    {
                        // Plot forms get Hidden set from the opener's current visibility before
                        // reading.
                        layoutOpts[(int)LoadLayoutOptions.Hidden] = m_parent.Visible;
                        plot.ReadIniFile(ini, "2DVView", layoutOpts, m_diag);
                        EE_Settings.AddFile(LayoutType.View2DV, fn);
                    }
                    folderGroup = (int)LayoutType.View2DV;
                }
                else if (m_parent is frmPlotLP)
                {
                    frmPlotLP plot = (frmPlotLP)m_parent;
                    if (m_filter == "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                    {
                        layoutOpts[(int)LoadLayoutOptions.Hidden] = m_parent.Visible;
                        plot.ReadIniFile(ini, "LProfile", layoutOpts, m_diag);
                        EE_Settings.AddFile(LayoutType.LP, fn);
                    }
                    folderGroup = (int)LayoutType.LP;
                }
                else if (m_parent is frmPlotVP)
                {
                    frmPlotVP plot = (frmPlotVP)m_parent;
                    if (m_filter == "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
                    {
                        // Vertical profile layouts always load their cells, whatever the Cells box
                        // says.
                        layoutOpts[(int)LoadLayoutOptions.Cells] = true;
                        layoutOpts[(int)LoadLayoutOptions.Hidden] = m_parent.Visible;
                        plot.ReadIniFile(ini, "VProfile", layoutOpts, m_diag);
                        EE_Settings.AddFile(LayoutType.VP, fn);
                    }
                    folderGroup = (int)LayoutType.VP;
                }
                else if (m_parent is frmLProfile)
                {
                    frmLProfile lp = (frmLProfile)m_parent;
                    // The same profile form reads either the 2DV section or the longitudinal
                    // section, and files the path under the matching history and folder group.
                    if (lp.is2DVPlot)
                    {
                        lp.ReadIniFile(ini, "2DVView");
                        folderGroup = (int)LayoutType.View2DV;
                        EE_Settings.AddFile(LayoutType.View2DV, fn);
                    }
                    else
                    {
                        lp.ReadIniFile(ini, "LProfile");
                        folderGroup = (int)LayoutType.LP;
                        EE_Settings.AddFile(LayoutType.LP, fn);
                    }
                }
                else if (m_parent is frmPlotCalibTS)
                {
                    // Calibration plot windows are filled by a newly created calibration form,
                    // built from this dialog and the model. Its ReadIniFile receives the existing
                    // plot window as m_parent, and Hidden is always set for these.
                    frmPlotCalibTS calib = (frmPlotCalibTS)m_parent;
                    layoutOpts[(int)LoadLayoutOptions.Hidden] = true;
                    if (calib.Calitype == ComparisonType.TimeSeries)
                    {
                        frmCalibTS frm = new frmCalibTS(this, m_model);
                        frm.ReadIniFile(ini, "TimeSeries", m_parent, layoutOpts, false, m_diag);
                        folderGroup = (int)LayoutType.CalTS;
                        EE_Settings.AddFile(LayoutType.CalTS, fn);
                    }else if(calib.Calitype == ComparisonType.Correlation)
                    {
                        frmCalibTS frm = new frmCalibTS(this, m_model);
                        frm.ReadIniFile(ini, "TimeSeries", m_parent, layoutOpts, true, m_diag);
                        folderGroup = (int)LayoutType.CalCP;
                        EE_Settings.AddFile(LayoutType.CalCP, fn);
                    }else if(calib.Calitype == ComparisonType.Flux)
                    {
                        frmCalibFX frm = new frmCalibFX(this, m_model);
                        frm.ReadIniFile(ini, "TimeSeries", m_parent, layoutOpts, m_diag);
                        folderGroup = (int)LayoutType.CalFX;
                        EE_Settings.AddFile(LayoutType.CalFX, fn);
                    }
                    else if(calib.Calitype == ComparisonType.HighFrequency)
                    {
                        frmCalibHF frm = new frmCalibHF(this, m_model);
                        frm.ReadIniFile(ini, "TimeSeries", m_parent, layoutOpts, m_diag);
                        folderGroup = (int)LayoutType.CalHF;
                        EE_Settings.AddFile(LayoutType.CalHF, fn);
                    }
                    else if(calib.Calitype == ComparisonType.CruiseProfile)
                    {
                        frmCalibTrack frm = new frmCalibTrack(this, m_model);
                        frm.ReadIniFile(ini, "TimeSeries", m_parent, layoutOpts, true, m_diag);
                        folderGroup = (int)LayoutType.CalCRP;
                        EE_Settings.AddFile(LayoutType.CalCR, fn);
                    }
                }
                else if (m_parent is frmPlotCalibVP)
                {
                    frmPlotCalibVP calib = (frmPlotCalibVP)m_parent;
                    layoutOpts[(int)LoadLayoutOptions.Hidden] = true;
                    if (calib.Calitype == ComparisonType.VerticalProfile)
                    {
                        frmCalibVP frm = new frmCalibVP(this, m_model);
                        frm.ReadIniFile(ini, "VProfile", m_parent, layoutOpts, m_diag);
                        folderGroup = (int)LayoutType.CalVP;
                        EE_Settings.AddFile(LayoutType.CalVP, fn);
                    }
                    else if(calib.Calitype == ComparisonType.CruiseProfile)
                    {
                        frmCalibTrack frm = new frmCalibTrack(this, m_model);
                        frm.ReadIniFile(ini, "VProfile", m_parent, layoutOpts, false, m_diag);
                        EE_Settings.AddFile(LayoutType.CalCRP, fn);
                        folderGroup = (int)LayoutType.CalCRP;
                    }
                }
                else if (m_parent is frmCalibVP)
                {
                    // Calibration setup forms read the file themselves through GetLayout. They
                    // take the path and the three option boxes instead of the INI object.
                    frmCalibVP calib = (frmCalibVP)m_parent;
                    calib.GetLayout(fn, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                    folderGroup = (int)LayoutType.CalVP;
                    EE_Settings.AddFile(LayoutType.CalVP, fn);
                }
                else if (m_parent is frmCalibTS)
                {
                    frmCalibTS calib = (frmCalibTS)m_parent;
                    calib.GetLayout(fn, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                    folderGroup = (int)LayoutType.CalTS;
                    EE_Settings.AddFile(LayoutType.CalTS, fn);
                }
                else if (m_parent is frmCalibHF)
                {
                    frmCalibHF calib = (frmCalibHF)m_parent;
                    calib.GetLayout(fn, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                    folderGroup = (int)LayoutType.CalHF;
                    EE_Settings.AddFile(LayoutType.CalHF, fn);
                }
                else if (m_parent is frmCalibFX)
                {
                    frmCalibFX calib = (frmCalibFX)m_parent;
                    calib.GetLayout(fn, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                    folderGroup = (int)LayoutType.CalFX;
                    EE_Settings.AddFile(LayoutType.CalFX, fn);
                }
                else if (m_parent is frmCalibTrack)
                {
                    frmCalibTrack calib = (frmCalibTrack)m_parent;
                    // The cruise-track form tells the .crl layout apart from the .crp layout by
                    // the filter string, and passes a different first argument to GetLayout for
                    // each.
                    if (m_filter == "CalCR_Layout (*.crl)|*.crl")
                    {
                        calib.GetLayout(true, fn, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                        EE_Settings.AddFile(LayoutType.CalCR, fn);
                        folderGroup = (int)LayoutType.CalCRP;
                    }
                    else
                    {
                        calib.GetLayout(false, fn, chkLoadSettings.Checked, chkLoadTitles.Checked, chkIgnoreYaxes.Checked);
                        EE_Settings.AddFile(LayoutType.CalCRP, fn);
                        folderGroup = (int)LayoutType.CalCRP;
                    }
                }
                else if (m_parent is frmPlotTS)
                {
                    frmPlotTS plot = (frmPlotTS)m_parent;
                    if (m_filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*")
                    {
                        layoutOpts[(int)LoadLayoutOptions.Hidden] = m_parent.Visible;
                        plot.ReadIniFile(ini, "TimeSeries", layoutOpts, m_diag);
                        EE_Settings.AddFile(LayoutType.TS, fn);
                    }
                    folderGroup = (int)LayoutType.TS;
                }
                else if (m_parent is frmExtractTS)
                {
                    frmExtractTS plot = (frmExtractTS)m_parent;
                    // Extraction forms choose the section by isVPPlot.
                    if (plot.isVPPlot)
                    {
                        plot.ReadIniFile(ini, "VProfile", layoutOpts);
                        folderGroup = (int)LayoutType.VP;
                        EE_Settings.AddFile(LayoutType.VP, fn);
                    }
                    else
                    {
                        plot.ReadIniFile(ini, "TimeSeries", layoutOpts);
                        folderGroup = (int)LayoutType.TS;
                        EE_Settings.AddFile(LayoutType.TS, fn);
                    }
                }
                else if (m_parent is frmPlotEEChart)
                {
                    frmPlotEEChart chart = (frmPlotEEChart)m_parent;
                    // The section name comes from the chosen file's extension, defaulting to
                    // TimeSeries. This branch adds no history entry.
                    if (m_filter == "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                    {
                        string col = "TimeSeries";
                        string ext = Path.GetExtension(fn);
                        if (ext.ToLower() == ".lpl") { col = "LProfile"; }
                        else if (ext.ToLower() == ".vpl") { col = "VProfile"; }
                        else if (ext.ToLower() == ".tsl") { col = "TimeSeries"; }
                        chart.ReadIniFile(ini, col, layoutOpts);
                    }
                }
                // The remapped copy is deleted after one load, so a later load of the same project
                // reads the chosen file unless the paths are remapped again.
                if(File.Exists(layoutFile))
                {
                    File.Delete(layoutFile);
                }
            }

            Cursor.Current = Cursors.Default;
            // Saves the calibration option choices; for non-calibration filters these are three
            // false entries.
            LayoutSettings.LayoutOpts = GetCalibControls();
            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fn));
            LayoutSettings.LayoutSettingsFile = fn;
            // Remembers the file under this model and folderGroup, which SetForm looks up through
            // GetPlotWorkingFolderByGroup on later opens.
            if (m_model != null) { FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, folderGroup, fn); }
        }

        /// <summary>
        /// Opens a file picker on m_filter, starting in txtPath's folder with its file name preset.
        /// A chosen file replaces txtPath and selects TS for .tsl or .vpl, and calibration
        /// otherwise. Errors from the picker are shown in a message box instead of propagating.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            string ext = Path.GetExtension(txtPath.Text).ToLower();
            if (ext == ".tsl" || ext == ".vpl") { m_filterIdx = 1; } else { m_filterIdx = 1; }

            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();

                openFileDialog1.Filter = m_filter;
                // FilterIndex is 1-based, so 1 selects the first entry of the filter.
                openFileDialog1.FilterIndex = m_filterIdx;
                openFileDialog1.Title = "Import Layout Settings File";

                if (!string.IsNullOrEmpty(txtPath.Text)) { openFileDialog1.InitialDirectory = Path.GetDirectoryName(txtPath.Text); }
                openFileDialog1.FileName = Path.GetFileName(txtPath.Text);

                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(openFileDialog1.FileName))
                    {
                        txtPath.Text = openFileDialog1.FileName;
                        ext = Path.GetExtension(txtPath.Text).ToLower();
                        if (ext == ".tsl" || ext == ".vpl") { rbnTS.Checked = true; } else { rbnCalib.Checked = true; }
                    }
                }
            }
            catch (Exception eaxp)
            {
                DialogService.Show(eaxp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Layout waits for Load so that SetForm, which runs in the constructor, has already
        /// decided which boxes are visible.
        /// </summary>
        private void LoadPlotDialog_Load(object sender, EventArgs e)
        {
            SetFormHeight();
        }
        /// <summary>
        /// Stacks the four option rows below txtPath, skipping any row with no visible control,
        /// then sizes the form to fit and places OK and Cancel. Each shown row takes the height of
        /// its tallest visible control plus 8 pixels, and every control in it, hidden ones
        /// included, shares its top.
        /// </summary>
        private void SetFormHeight()
        {
            int spacing1 = 10;
            int spacing2 = 8;
            int spacing3 = 8;
            // For example, with txtPath at top 44 and height 23, rows start at 75. A single
            // visible row 19 high moves bottom to 102, and the extra gap makes 110, where the
            // buttons are placed.
            int bottom = txtPath.Bottom + spacing2;
            var optionRowsControls = new List<Control[]>
            {
                new Control[]{chkLoadSettings, chkLoadTitles, chkCloseModels, chkCloseWindows},
                new Control[]{chkIgnoreYaxes, rbnCalib },
                new Control[]{chkLoadData, rbnTS},
                new Control[]{chkLoadTiming, chkLoadCells, chkLoadParameters}
            };
            foreach (var controls in optionRowsControls)
            {
                if (controls.Any(c => c.Visible))
                {
                    var rowHeight = controls.Where(c => c.Visible).Max(c => c.Height);
                    foreach (var c in controls)
                    {
                        c.Top = bottom;
                    }
                    bottom += rowHeight + spacing2;
                }
            }
            bottom += spacing2;

            // Outer height minus client height gives the title bar and borders, so the client area
            // ends btnOK.Height plus 10 pixels below the buttons' top.
            int borderHeight = this.Height - this.ClientRectangle.Height;
            int formHeight = bottom + btnOK.Height + spacing1 + borderHeight;

            this.Height = formHeight;
            // Minimum and maximum height are both pinned to this height, so the user can resize
            // only the width.
            this.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width * 2, this.Height);
            this.MinimumSize = new Size(0, this.Height);
            btnOK.Top = bottom;
            btnCancel.Top = bottom;
            // Right-aligns the buttons. With a 984-wide client area, Cancel's left edge is 974 -
            // 88 = 886 and OK's is 886 - 8 - 88 = 790.
            int right = this.ClientSize.Width - spacing1;
            btnCancel.Left = right - btnCancel.Width;
            btnOK.Left = btnCancel.Left - spacing3 - btnOK.Width;
        }

        /// <summary>
        /// Only user selections copy the entry into txtPath. The focus test ignores changes from
        /// data binding and from SetForm selecting index 0.
        /// </summary>
        private void cboLayoutFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboLayoutFile.Focused)
            {
                txtPath.Text = cboLayoutFile.Text;
            }
        }

        /// <summary>
        /// Acts only when the button has focus, which excludes programmatic changes from SetForm
        /// and ShowPathButton. It switches m_filter to the calibration filter for m_type and swaps
        /// txtPath's extension; for example, C:\p\Run1.tsl with Correlation becomes C:\p\Run1.ccp.
        /// btnOK_Click and the browse picker then use the new filter.
        /// </summary>
        private void rbnCalib_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnCalib.Focused)
            {
                string ext = ".tsl";
                switch (m_type)
                {
                    case ComparisonType.TimeSeries:
                        ext = ".cts";
                        m_filter = "CalTS_Layout (*.cts)|*.cts";
                        break;
                    case ComparisonType.Correlation:
                        ext = ".ccp";
                        m_filter = "CalCP_Layout (*.ccp)|*.ccp";
                        break;
                    case ComparisonType.HighFrequency:
                        ext = ".chf";
                        m_filter = "CalHF_Layout (*.chf)|*.chf";
                        break;
                    case ComparisonType.Flux:
                        ext = ".cfx";
                        m_filter = "CalFX_Layout (*.cfx)|*.cfx";
                        break;
                    case ComparisonType.VerticalProfile:
                        ext = ".cvp";
                        m_filter = "CalVP_Layout (*.cvp)|*.cvp";
                        break;
                    case ComparisonType.CruiseProfile:
                        m_filter = "CalCRP_Layout (*.crp)|*.crp";
                        ext = ".crp";
                        break;
                    default:
                        break;
                }
                if (!string.IsNullOrEmpty(txtPath.Text))
                {
                    txtPath.Text = Path.Combine(Path.GetDirectoryName(txtPath.Text), Path.GetFileNameWithoutExtension(txtPath.Text) + ext);
                }
            }
        }

        /// <summary>
        /// Switching to a plain layout: vertical and cruise profile calibrations map to the .vpl
        /// filter and everything else to the .tsl filter. txtPath's extension is swapped the same
        /// way, but only on a focused click.
        /// </summary>
        private void rbnTS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnTS.Focused)
            {
                string ext = ".tsl";
                if (m_filter == "CalVP_Layout (*.cvp)|*.cvp" || m_filter == "CalCRP_Layout (*.crp)|*.crp")
                {
                    m_filter = "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*";
                    ext = ".vpl";
                }
                else
                {
                    m_filter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
                }
                if (!string.IsNullOrEmpty(txtPath.Text))
                {
                    txtPath.Text = Path.Combine(Path.GetDirectoryName(txtPath.Text), Path.GetFileNameWithoutExtension(txtPath.Text) + ext);
                }
            }
        }

        /// <summary>
        /// Keeps the two close options apart. Checking Close Existing Models unchecks and disables
        /// Close Existing Windows, and unchecking it re-enables and checks Close Existing Windows.
        /// </summary>
        private void chkCloseModels_CheckedChanged(object sender, EventArgs e)
        {
            chkCloseWindows.Enabled = !chkCloseModels.Checked;
            chkCloseWindows.Checked = !chkCloseModels.Checked;
        }


        /// <summary>
        /// Copies the combo's current entry into txtPath, regardless of focus.
        /// </summary>
        private void btnUse_Click(object sender, EventArgs e)
        {
            txtPath.Text = cboLayoutFile.Text;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Scans a project file's lines for keys of the form Model_&lt;n&gt;Path with exactly one
        /// '=', mapping n to the pair (old path, empty new path). Lines whose value contains '='
        /// are skipped, and a repeated n keeps the last value. Anything other than an integer
        /// between the prefix and suffix makes int.Parse throw.
        /// </summary>
        private Dictionary<int, (string, string)> GetModelPaths(string filePath)
        {
            Dictionary<int, (string, string)> modelPaths = new Dictionary<int, (string, string)>();
            var lines = File.ReadAllLines(filePath);

            foreach (var line in lines)
            {
                if (line.Contains("Path"))
                {
                    var parts = line.Split('=');
                    if (parts.Length == 2)
                    {
                        string key = parts[0];
                        if (key.StartsWith("Model_") && key.EndsWith("Path"))
                        {
                            // Drops the 6-character prefix and the 4-character suffix. The
                            // 12-character key Model_12Path gives Substring(6, 2) = "12".
                            int modelIndex = int.Parse(key.Substring(6, key.Length - 10));
                            modelPaths[modelIndex] = (parts[1], "");
                        }
                    }
                }
            }

            return modelPaths;
        }

        /// <summary>
        /// Passes the paths through the shared EE_General.GenOpts block to a frmOptionView prompt,
        /// one entry per model, labeled Model 1, Model 2 and so on by position, each defaulting to
        /// the old path. On OK the edited entries are read back, in the same key order, into each
        /// pair's second item. On cancel the second items stay empty, so CreateProjectFile leaves
        /// those paths alone.
        /// </summary>
        private void UpdateModelPaths(Dictionary<int, (string, string)> modelPaths)
        {
            EE_General.GenOpts.Caption = String.Format("Select the model paths to load");
            EE_General.GenOpts.nOpts = modelPaths.Count;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
            int i = 0;
            foreach (var key in modelPaths.Keys)
            {
                EE_General.GenOpts.Prompt[i] = String.Format("Model {0}", i + 1);
                EE_General.GenOpts.Def[i] = modelPaths[key].Item1;
                i++;
            }
            var frm = new frmOptionView(this, true);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                foreach (var key in modelPaths.Keys)
                {
                    var keyPath = modelPaths[key].Item1;
                    modelPaths[key] = (keyPath, EE_General.GenOpts.Def[i]);
                    i++;
                }
            }
        }

        /// <summary>
        /// For example, D:\p\Proj.eep becomes D:\p\Proj_updated.eep. The name is only derived here
        /// and is not checked for existence.
        /// </summary>
        private string GetLayoutFile(string inputFilePath)
        {
            return Path.Combine(Path.GetDirectoryName(inputFilePath), Path.GetFileNameWithoutExtension(inputFilePath) + "_updated" + Path.GetExtension(inputFilePath));
        }

        /// <summary>
        /// Replaces each old model path that has a different, non-empty new path throughout the
        /// whole file text, not only on its own line. The result is written to the "_updated"
        /// sibling only when something changed, but the same name is returned either way, so
        /// readers must check File.Exists as btnOK_Click does.
        /// </summary>
        private string CreateProjectFile(string inputFilePath, Dictionary<int, (string, string)> modelPaths)
        {
            var fileContent = File.ReadAllText(inputFilePath);
            var changed = false;
            foreach (var modelPath in modelPaths)
            {
                if (!string.IsNullOrEmpty(modelPath.Value.Item2))
                {
                    if (modelPath.Value.Item1 != modelPath.Value.Item2)
                    {
                        fileContent = fileContent.Replace(modelPath.Value.Item1, modelPath.Value.Item2);
                        changed = true;
                    }
                }
            }
            var layoutFile = GetLayoutFile(inputFilePath);
            if (changed) { File.WriteAllText(layoutFile, fileContent); }
            return layoutFile;
        }
        /// <summary>
        /// Reads the model paths from the file in txtPath, lets the user edit them, and writes the
        /// remapped copy that btnOK_Click will read in place of the chosen file.
        /// </summary>
        private void btnPaths_Click(object sender, EventArgs e)
        {
            var modelPaths = GetModelPaths(txtPath.Text);
            UpdateModelPaths(modelPaths);
            CreateProjectFile(txtPath.Text, modelPaths);
        }

        /// <summary>
        /// For project files, a path outside the model's work folder unchecks Load Settings, which
        /// is labeled Load Models here. The prefix test ignores case, so D:\Work\x.eep counts as
        /// inside D:\work.
        /// </summary>
        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            ShowPathButton();
            if (m_filter == "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*")
            {
                if (m_model != null && !string.IsNullOrEmpty(m_model.WorkPath) &&
                    !txtPath.Text.StartsWith(m_model.WorkPath, StringComparison.OrdinalIgnoreCase))
                {
                    chkLoadSettings.Checked = false;
                }
            }
        }
        /// <summary>
        /// Once txtPath names an existing file, picks the radio button from the first letter after
        /// the dot: ".cts" selects calibration, while ".tsl" or ".eep" selects TS. A missing file,
        /// or a file without an extension, leaves both buttons unchanged.
        /// </summary>
        private void ShowPathButton()
        {
            string ext = File.Exists(txtPath.Text) ? Path.GetExtension(txtPath.Text).ToLower() : "";
            if (!string.IsNullOrEmpty(ext))
            {
                rbnCalib.Checked = (ext.Substring(1, 1) == "c");
                rbnTS.Checked = !rbnCalib.Checked;
            }
        }

        /// <summary>
        /// A Cancel click closes normally, because that button sets DialogResult to Cancel, not
        /// TryAgain.
        /// </summary>
        private void LoadLayoutDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.TryAgain)
            {
                // Prevent the form from closing
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Mirrors Load Settings into Close Existing Models, whose own handler then toggles Close
        /// Existing Windows. For an extraction opener, the timing, cell and parameter boxes are
        /// editable only while Load Settings is off, because btnOK_Click turns all three on when it
        /// is checked.
        /// </summary>
        private void chkLoadSettings_CheckedChanged(object sender, EventArgs e)
        {
            chkCloseModels.Enabled = chkLoadSettings.Checked;
            chkCloseModels.Checked = chkLoadSettings.Checked;
            if (this.m_parent is frmExtractTS)
            {
                chkLoadTiming.Enabled = !chkLoadSettings.Checked;
                chkLoadCells.Enabled = !chkLoadSettings.Checked;
                chkLoadParameters.Enabled = !chkLoadSettings.Checked;
            }
        }

        /// <summary>
        /// Disposes the designer container, which holds toolTip1, before disposing the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
        private System.Windows.Forms.Button btnUse;
        private System.Windows.Forms.CheckBox chkLoadCells;
        private System.Windows.Forms.CheckBox chkLoadParameters;
        private System.Windows.Forms.CheckBox chkLoadData;

        /// <summary>
        /// Designer layout. SetFormHeight replaces the vertical positions of the option rows and
        /// buttons on Load, and SetForm overrides several Visible and Text values set here.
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
            this.SuspendLayout();
            // 
            // chkLoadSettings
            // 
            this.chkLoadSettings.AutoSize = true;
            this.chkLoadSettings.Checked = true;
            this.chkLoadSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLoadSettings.Location = new System.Drawing.Point(85, 80);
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
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(832, 23);
            this.txtPath.TabIndex = 2;
            this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(879, 180);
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
            this.btnOK.Location = new System.Drawing.Point(780, 180);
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
            this.chkLoadTitles.Location = new System.Drawing.Point(298, 79);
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
            this.chkIgnoreYaxes.Location = new System.Drawing.Point(85, 105);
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
            this.rbnTS.Location = new System.Drawing.Point(453, 134);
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
            this.rbnCalib.Location = new System.Drawing.Point(453, 107);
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
            this.chkLoadCells.Location = new System.Drawing.Point(298, 161);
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
            this.chkLoadParameters.Location = new System.Drawing.Point(453, 161);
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
            this.chkLoadData.Location = new System.Drawing.Point(85, 132);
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
            this.chkCloseWindows.Location = new System.Drawing.Point(625, 79);
            this.chkCloseWindows.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCloseWindows.Name = "chkCloseWindows";
            this.chkCloseWindows.Size = new System.Drawing.Size(161, 20);
            this.chkCloseWindows.TabIndex = 29;
            this.chkCloseWindows.Text = "Close Existing Windows";
            this.chkCloseWindows.UseVisualStyleBackColor = true;
            // 
            // chkCloseModels
            // 
            this.chkCloseModels.Location = new System.Drawing.Point(453, 79);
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
            this.chkLoadTiming.Location = new System.Drawing.Point(85, 161);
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
            // LoadLayoutDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(984, 219);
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
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Load Plot Layout";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoadLayoutDialog_FormClosing);
            this.Load += new System.EventHandler(this.LoadPlotDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
