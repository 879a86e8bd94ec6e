/*
 * A save dialog that proposes a path for a plot, view, project or calibration layout file and then
 * has the parent form write that layout to it. The filter string passed to the constructor is the
 * key: GetPath uses it to choose the default file name, title, history category and target folder,
 * and btnOK_Click uses it again together with the parent form's runtime type to pick which
 * WriteIniFile call runs. The two radio buttons rewrite m_filter and the path extension, so a
 * calibration chart can also be saved as a plain TS or VP layout. After a successful write, the
 * path is recorded in the layout history and folder settings. A calibration parent is then marked
 * unchanged.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    #region

    using System.Collections.Generic;

    using EVRALIX.EFDC.Parameter;

    #endregion

    /// <summary>Dialog for saving plot, view and calibration layout settings.</summary>
    // ReSharper disable once UnusedType.Global
    public class SaveLayoutDialog : Form
    {
        /// <summary>
        /// Index handed to SaveFileDialog.FilterIndex, which counts from 1, so 1 selects the first
        /// pattern of m_filter; every assignment in this class sets it to 1.
        /// </summary>
        private int m_filterIdx = 1;
        /// <summary>
        /// The m_parent.
        /// </summary>
        private Form m_parent;

        /// <summary>
        /// The m_filter.
        /// </summary>
        private string m_filter;

        /// <summary>
        /// The m_model.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// The m_type.
        /// </summary>
        private ComparisonType m_type = ComparisonType.TS;

        /// <summary>
        /// The m_calib history.
        /// </summary>
        private LayoutType m_calibHistory = LayoutType.CalTS;

        /// <summary>
        /// The m_plot history.
        /// </summary>
        private LayoutType m_plotHistory = LayoutType.TS;

        /// <summary>List of recently opened files</summary>
        public List<string> RecentFiles;

        /// <summary>
        /// Controls below are created and wired to their handlers in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox cboLayoutFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkExportData;
        private System.Windows.Forms.RadioButton rbnTS;
        private System.Windows.Forms.RadioButton rbnCalib;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveLayoutDialog"/> class.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        public SaveLayoutDialog(Form parent, Model model, string filter)
        {
            // Controls must exist before GetPath, which sets their text, visibility and checked
            // state.
            this.InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            this.m_parent = parent;
            this.m_model = model;
            this.m_filter = filter;

            int suboptions = 0;

            // Runs in the constructor so the proposed path, title and recent-file list are in
            // place before the Load handler sizes the form.
            this.GetPath(suboptions);
        }

        /// <summary>
        /// get the proposed path
        /// </summary>
        /// <param name="suboptions">
        /// The suboptions.
        /// </param>
        private void GetPath(int suboptions)
        {
            string extension = LayoutSettings.GetExtension(this.m_filter); // extension removing "."

            List<string> recentfiles = null;
            string file = string.Empty;
            var iscalibration = false;

            // Defaults for plot layouts; SetCalibration shows the checkbox again for calibration
            // filters, and the VP and cruise cases relabel rbnTS.
            this.chkExportData.Visible = false;
            this.rbnTS.Text = "TS Layout";
            // Fallback name built from the shared settings file; any matching case below
            // overwrites it.
            if (!LayoutSettings.FileExists)
            {
                file = Path.GetFileNameWithoutExtension(LayoutSettings.LayoutSettingsFile) + "." + extension;
            }

            // Matching is on the exact filter string, so a filter not listed here keeps the
            // fallback name, the default title and a null history, which makes ShowRecentFiles use
            // its fallback list.
            switch (this.m_filter)
            {
                case "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*":
                    file = "Project." + extension;
                    this.Text = "Save Project Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.ProjLayout);
                    break;
                // No history category is read for layer settings, so the recent list comes from
                // CommonLib.GetRecentLayoutSetting.
                case "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*":
                    file = "Layers." + extension;
                    this.Text = "Save Layer Settings";
                    break;
                case "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*":
                    file = "2DH." + extension;
                    this.Text = "Save 2DH Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.View2DH);
                    break;
                case "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*":
                    file = "3D." + extension;
                    this.Text = "Save 3DView Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.View3D);
                    break;
                case "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*":
                    file = "2DV." + extension;
                    this.Text = "Save 2DV Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.View2DV);
                    break;
                case "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*":
                    file = "VP." + extension;
                    // The VP history is offered only when the dialog belongs to a VP plot form;
                    // other parents get the fallback list.
                    if (this.m_parent is EVRALIX.frmPlotVP)
                    {
                        recentfiles = EE_Settings.GetHistory(LayoutType.VP);
                    }

                    this.Text = "Save Vertical Profile Layout";
                    break;
                case "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                    file = "LP." + extension;
                    if (this.m_parent is EVRALIX.frmPlotLP)
                    {
                        recentfiles = EE_Settings.GetHistory(LayoutType.LP);
                    }

                    this.Text = "Save Longitudinal Profile Layout";
                    break;
                case "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*":
                    file = "TS." + extension;
                    recentfiles = EE_Settings.GetHistory(LayoutType.TS);

                    this.Text = "Save Time Series Layout";
                    break;
                // Calibration cases set m_type, which later drives CalibrationHistory,
                // rbnCalib_CheckedChanged and the calibration-layout lookup, and use a full file
                // name that already has its extension.
                case "CalTS_Layout (*.cts)|*.cts":

                    this.m_type = ComparisonType.TS;
                    iscalibration = true;
                    file = "CalTS_Layout.cts";
                    this.m_filterIdx = 1;
                    this.SetCalibration();

                    this.Text = "Save Calibration Time Series Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.CalTS);
                    break;

                case "CalCP_Layout (*.ccp)|*.ccp":
                    this.m_type = ComparisonType.CP;

                    iscalibration = true;
                    file = "CalCP_Layout.ccp";
                    this.m_filterIdx = 1;
                    this.SetCalibration();

                    this.Text = "Save Calibration Correlation Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.CalCP);
                    break;

                case "CalHF_Layout (*.chf)|*.chf":
                    this.m_type = ComparisonType.HF;

                    iscalibration = true;
                    file = "CalHF_Layout.chf";
                    this.m_filterIdx = 1;
                    this.SetCalibration();

                    this.Text = "Save Calibration High Frequency Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.CalHF);
                    break;

                case "CalVP_Layout (*.cvp)|*.cvp":
                    this.m_type = ComparisonType.VP;
                    iscalibration = true;
                    file = "CalVP_Layout.cvp";
                    this.m_filterIdx = 1;
                    // Relabelled because m_plotHistory becomes VP for this filter, so choosing
                    // rbnTS switches to a .vpl file rather than .tsl.
                    this.rbnTS.Text = "VP Layout";

                    this.SetCalibration();

                    this.Text = "Save Calibration Vertical Profile Layout";
                    // Filed under plain VP history, matching the VP mapping in CalibrationHistory.
                    recentfiles = EE_Settings.GetHistory(LayoutType.VP);
                    break;

                case "CalFX_Layout (*.cfx)|*.cfx":
                    this.m_type = ComparisonType.FX;

                    iscalibration = true;
                    file = "CalFX_Layout.cfx";
                    this.m_filterIdx = 1;

                    this.SetCalibration();

                    this.Text = "Save Calibration Flux Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.CalFX);

                    break;
                case "CalCRP_Layout (*.crp)|*.crp":

                    this.m_type = ComparisonType.CR;
                    iscalibration = true;
                    file = "CalCRP_Layout.crp";
                    this.rbnTS.Text = "VP Layout";
                    this.SetCalibration();
                    this.m_filterIdx = 1;
                    this.Text = "Save Calibration Cruise Profile Layout";
                    recentfiles = EE_Settings.GetHistory(LayoutType.CalCRP);

                    break;
            }

            // Adds the main parameter's short code for plot filters, e.g. "TS.tsl" with code "ABC"
            // becomes "TS_ABC.tsl".
            file=AppendMainLayerCode(file);

            // The name is still bare at this point, so the directory is usually empty; it only
            // matters if the file already exists.
            string folder = string.IsNullOrEmpty(file) ? "" : Path.GetDirectoryName(file);

            // File.Exists on a bare name is relative to the current directory; when it fails, a
            // folder is found from the model folder or project history.
            if (!File.Exists(file))
            {
                // we do not know the model woringpath on startup so, find the latest working path
                folder = FolderSettings.ModelFolder;
                if (!Directory.Exists(folder))
                {
                    // Walks the project history from its last entry to its first and keeps the
                    // first directory that still exists.
                    var eeFolders = EE_Settings.GetHistory(LayoutType.Proj);
                    for (int i = eeFolders.Count; i > 0; i--)
                    {
                        if (Directory.Exists(eeFolders[i - 1]))
                        {
                            folder = eeFolders[i - 1];
                            break;
                        }
                    }
                }

                if (!Directory.Exists(folder))
                {
                    // Nothing usable: the path box and recent list stay empty, and both history
                    // fields keep their initial values.
                    return;
                } // can not find anyway

                // The trailing separator keeps the later Combine with the file name inside the
                // subfolder, e.g. "C:\m" gives "C:\m\#calib_plots\".
                if (iscalibration) // for calibration layout
                {
                    folder = Path.Combine(folder, "#calib_plots\\");
                }
                else
                {
                    folder = Path.Combine(folder, "#analysis\\");
                } // for plot layout

                if (!Directory.Exists(folder))
                {
                    // The subfolder is created here, before the user confirms the save.
                    Directory.CreateDirectory(folder);
                }
            }

            // Adds the filter's extension to a name that has none.
            if (Path.GetExtension(file).ToLower() == "")
            {
                file = file + "." + extension;
            }

            // Extension of the shared settings file, with its dot, compared below against the
            // dot-less extension of the filter.
            var currentExtension = LayoutSettings.LayoutSettingsFile != null
                                       ? Path.GetExtension(LayoutSettings.LayoutSettingsFile).ToLower()
                                       : "";
            if (currentExtension.Length < 2)
            {
                currentExtension = "2dl";
            }

            // Drops the leading character, e.g. ".tsl" becomes "tsl".
            currentExtension = currentExtension.Substring(1, currentExtension.Length - 1);

            // Retargets the shared settings file to this filter's extension, e.g. "C:\p\a.2dl"
            // with "tsl" becomes "C:\p\a.tsl"; this changes static state even if the dialog is
            // cancelled.
            if (extension != currentExtension && !string.IsNullOrEmpty(LayoutSettings.LayoutSettingsFile))
            {
                LayoutSettings.LayoutSettingsFile = Path.Combine(
                    Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile),
                    Path.GetFileNameWithoutExtension(LayoutSettings.LayoutSettingsFile) + "." + extension);
            }

            // Both history categories are fixed here for the radio handlers and FiledUnder; the
            // cruise filter counts as VP for the plot side.
            this.m_calibHistory = this.CalibrationHistory();
            this.m_plotHistory = (this.m_filter == "CalVP_Layout (*.cvp)|*.cvp"
                                  || this.m_filter == "CalCRP_Layout (*.crp)|*.crp")
                                     ? LayoutType.VP
                                     : LayoutType.TS;

            // The dot is added because ShowRecentFiles matches entries with EndsWith.
            this.ShowRecentFiles(recentfiles, "." + extension);

            // A model work path takes precedence over the folder found above, and its subfolder is
            // created if missing.
            if (this.m_model != null && !string.IsNullOrEmpty(this.m_model.WorkPath))
            {
                folder = iscalibration
                             ? Path.Combine(this.m_model.WorkPath, "#calib_plots\\")
                             : Path.Combine(this.m_model.WorkPath, "#analysis\\");
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                this.txtPath.Text = Path.Combine(folder, file);
            }
            else
            {
                this.txtPath.Text = Path.Combine(folder, file);
            }

            // A calibration layout already registered for this model and comparison type replaces
            // the proposed path if the file still exists; File.Exists returns false for the null
            // used by plot layouts.
            var tempfile = iscalibration ? LayoutSettings.GetCalibrationLayoutFile(this.m_model, this.m_type) : null;
            if (File.Exists(tempfile))
            {
                this.txtPath.Text = tempfile;
            }

            // These assignments are not focus-driven, so the radio handlers leave the path and
            // filter unchanged.
            if (extension == ".tsl")
            {
                this.rbnTS.Checked = true;
            }
            else
            {
                this.rbnCalib.Checked = true;
            }
        }

        /// <summary>
        /// Lists history entries in reverse order, so the last stored entries come first, keeping
        /// only names that end in ext with case ignored. When none match or the list is null,
        /// CommonLib.GetRecentLayoutSetting(ext) supplies the items. Selecting item 0 raises
        /// SelectedIndexChanged, but that handler only copies text when the combo has focus, so the
        /// proposed path survives.
        /// </summary>
        private void ShowRecentFiles(List<string> recentfiles, string ext)
        {
            var recentlayoutfiles = new List<string>();
            if (recentfiles != null)
            {
                for (int i = recentfiles.Count; i > 0; i--)
                {
                    if (recentfiles[i - 1].EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                    {
                        recentlayoutfiles.Add(recentfiles[i - 1]);
                    }
                }
            }

            this.cboLayoutFile.DataSource = recentlayoutfiles.Count > 0
                                                ? recentlayoutfiles
                                                : CommonLib.GetRecentLayoutSetting(ext);
            
            if (this.cboLayoutFile.Items.Count > 0)
            {
                this.cboLayoutFile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The calibration history.
        /// </summary>
        /// <returns>
        /// The <see cref="LayoutType"/>.
        /// </returns>
        private LayoutType CalibrationHistory()
        {
            // VP comparison maps to the plain VP category, and TS or any unlisted type falls to
            // CalTS.
            switch (this.m_type)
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
        /// The filed under.
        /// </summary>
        /// <returns>
        /// The <see cref="LayoutType"/>.
        /// </returns>
        private LayoutType FiledUnder()
        {
            // Once a radio has switched m_filter to a plain TS or VP filter, a calibration chart's
            // save is recorded in that plot history instead of its calibration history.
            if (this.m_filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*")
            {
                return LayoutType.TS;
            }

            if (this.m_filter == "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
            {
                return LayoutType.VP;
            }

            return this.m_calibHistory;
        }

        /// <summary>
        /// Adds short code to file name
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string AppendMainLayerCode(string filename)
        {
            // Empty or null names come back unchanged.
            if (string.IsNullOrEmpty(filename)) return filename;

            // Project, layer, 3D and calibration names never get a code.
            switch (this.m_filter)
            {
                case "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*":
                case "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*":
                case "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*":
                case "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                case "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*":
                    // A parent with no main parameter, or a parameter without a short code, leaves
                    // the name as is.
                    string s = Parameter.GetShortCode(this.GetMainParameter());
                    if (string.IsNullOrEmpty(s)) return filename;
                    return Path.GetFileNameWithoutExtension(filename) + "_" + s + Path.GetExtension(filename);
                default:
                    return filename;
            }
        }
        private Parameter GetMainParameter()
        {


            // The parameter comes from the parent's runtime type. A 2D view uses its selected
            // layer only when that is an EFDC_Layer. Profile charts and series charts use the
            // helpers below, and any other parent gives null.
            switch (this.m_parent)
            {
                case frmView2D standard:
                    {
                        Parameter parm =
                            (standard.SelectedLayer as EFDC_Layer)?.Parameter;
                        return parm;
                    }
                case EVRALIX.frmPlot2DVView numeric:

                {
                    return GetFirstProfileParameter(numeric.EFDC_Chart);
                }
                case EVRALIX.frmPlotVP num:
                    {
                        return GetFirstProfileParameter(num.EFDC_Chart);
                    }
                case EVRALIX.frmPlotLP lP:

                    {
                        return GetFirstProfileParameter(lP.EFDC_Chart);
                    }
                    
                case EVRALIX.frmPlotTS tS:
                    {
                        return GetFirstSeriesParameter(tS.EFDC_Chart);
                    }
                case EVRALIX.frmPlotEEChart chart:
                    {
                        return GetFirstSeriesParameter(chart.EFDC_Chart);
                    }
                default:
                    return null;
            }
        }
        /// <summary>
        /// Returns the first visible profile's parameter, otherwise the first profile with a
        /// parameter. For example, hidden A then visible B gives B, while two hidden profiles give
        /// A. A null chart or profile list gives null.
        /// </summary>
        private static Parameter GetFirstProfileParameter(EFDCChart chart)
        {
            if (chart?.Profiles == null)
            {
                return null;
            }
            Parameter firstParameter = null;
            foreach (ChartProfile profile in chart.Profiles)
            {
                if (profile?.Binding?.Parameter == null)
                {
                    continue;
                }

                firstParameter ??= profile.Binding.Parameter;
                if (profile.Binding.IsVisible)
                {
                    return profile.Binding.Parameter;
                }
            }

            return firstParameter;
        }
        /// <summary>
        /// Visibility is not checked here: the first series with a Y quantity wins, and null is
        /// returned when there is none.
        /// </summary>
        private static Parameter GetFirstSeriesParameter(EFDCChart chart)
        {
            if (chart?.Series == null)
            {
                return null;
            }

            foreach (EFDCSeries series in chart.Series)
            {
                if (series?.YQuantity != null)
                {
                    return series.YQuantity;
                }
            }

            return null;
        }

        /// <summary>
        /// The set calibration.
        /// </summary>
        private void SetCalibration()
        {
            // Shown unchecked, overriding the designer default of checked; checking rbnCalib here
            // does not fire its handler's work because it lacks focus.
            this.chkExportData.Visible = true;
            this.chkExportData.Checked = false;
            this.rbnCalib.Checked = true;
            this.rbnCalib.Visible = true;
            this.rbnTS.Visible = true;
        }

        /// <summary>
        /// The btn o k_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            // btnOK carries DialogResult.OK from the designer, so setting None is what keeps the
            // dialog open on an invalid path.
            var path = this.txtPath.Text;

            if (!CommonLib.IsValidPath(path, true))
            {
                this.DialogResult = DialogResult.None; // keep form open
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Assigned before writing and again after the try, so it holds this path whether or
            // not the write succeeds.
            LayoutSettings.LayoutSettingsFile = path;
            // Stays 4 when the parent matches no case below; the file is then opened but nothing
            // is written to it by the switch.
            int layoutGroup = 4; // default for ProjLayout group
            var saved = false;

            try
            {
                // Opened inside the try so open failures reach the catch; false overwrites any
                // existing file, and the using declaration closes it when the try block ends.
                using var writer = new StreamWriter(path, false, Encoding.Unicode);
                // Only the first case matching the parent's runtime type runs.
                switch (this.m_parent)
                {
                    case frmMain main:
                        main.WriteIniFile(writer);
                        layoutGroup = 4;
                        EE_Settings.AddFile(LayoutType.ProjLayout, path);
                        break;

                    // Writes only for the 3D filter, but the folder group 10 is recorded in either
                    // case.
                    case frmView3D view:
                        {
                            if (this.m_filter == "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*")
                            {
                                view.WriteIniFile(writer, "3DView", 3);
                                EE_Settings.AddFile(LayoutType.View3D, path);
                            }

                            layoutGroup = 10;
                            break;
                        }
                    // The third argument differs between a full 2D layout and layer settings; both
                    // are filed under the 2DH history.
                    case frmView2D standard:
                        if (this.m_filter == "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*")
                        {
                            standard.WriteIniFile(writer, "View2D", 3);
                            EE_Settings.AddFile(LayoutType.View2DH, path);
                        }
                        else if (this.m_filter == "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*")
                        {
                            standard.WriteIniFile(writer, "View2D", 2);
                            EE_Settings.AddFile(LayoutType.View2DH, path);
                        }

                        layoutGroup = 5;
                        break;
                    case frmPlot2DVView plot2DVView:
                        {
                            layoutGroup = 6;
                            if (this.m_filter == "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*")
                            {
                                plot2DVView.WriteIniFile(writer, "2DVView");
                                EE_Settings.AddFile(LayoutType.View2DV, path);
                            }

                            break;
                        }
                    case frmPlotLP lP:
                        {
                            layoutGroup = 7;
                            if (this.m_filter == "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                            {
                                lP.WriteIniFile(writer, "LProfile");
                                EE_Settings.AddFile(LayoutType.LP, path);
                            }

                            break;
                        }
                    case frmPlotVP plotVP:
                        {
                            layoutGroup = 8;
                            if (this.m_filter == "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
                            {
                                plotVP.WriteIniFile(writer, "VProfile");
                                EE_Settings.AddFile(LayoutType.VP, path);
                            }

                            break;
                        }
                    // is2DVPlot chooses both the section name written and the history category.
                    case frmLProfile profile:
                        layoutGroup = 7;
                        if (!profile.is2DVPlot)
                        {
                            profile.WriteIniFile(writer, "LProfile");
                            EE_Settings.AddFile(LayoutType.LP, path);
                        }
                        else
                        {
                            profile.WriteIniFile(writer, "2DVView");
                            EE_Settings.AddFile(LayoutType.View2DV, path);
                        }

                        break;
                    // isVPPlot chooses between a VP and a TS layout, both under folder group 1.
                    case frmExtractTS extractTS:
                        layoutGroup = 1;
                        if (extractTS.isVPPlot)
                        {
                            extractTS.WriteIniFile(writer, "VProfile");
                            EE_Settings.AddFile(LayoutType.VP, path);
                        }
                        else
                        {
                            extractTS.WriteIniFile(writer, "TimeSeries");
                            EE_Settings.AddFile(LayoutType.TS, path);
                        }

                        break;
                    case frmPlotCalibTS plotCalibTS:
                        // Switches on the chart's own comparison type rather than m_type. Each
                        // case builds a calibration form with this dialog and the model to write
                        // the layout from the plot and its groups. The history category comes from
                        // FiledUnder, which follows any radio switch.
                        switch (plotCalibTS.Calitype)
                        {
                            case ComparisonType.TS:
                                layoutGroup = 11;
                                frmCalibTS calibTS = new frmCalibTS(this, this.m_model);
                                calibTS.WriteIniFile(
                                                     writer,
                                                     "TimeSeries",
                                                     plotCalibTS,
                                                     plotCalibTS.Groups,
                                                     false,
                                                     true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                            case ComparisonType.CP:
                                layoutGroup = 12;
                                frmCalibTS calibCP = new frmCalibTS(this, this.m_model);
                                calibCP.WriteIniFile(
                                                     writer,
                                                     "TimeSeries",
                                                     plotCalibTS,
                                                     plotCalibTS.Groups,
                                                     true,
                                                     true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                            case ComparisonType.FX:
                                layoutGroup = 15;
                                frmCalibFX calibFX = new frmCalibFX(this, this.m_model);
                                calibFX.WriteIniFile(
                                                     writer,
                                                     "TimeSeries",
                                                     plotCalibTS,
                                                     plotCalibTS.Groups,
                                                     true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                            case ComparisonType.HF:
                                layoutGroup = 13;
                                frmCalibHF calibHF = new frmCalibHF(this, this.m_model);
                                calibHF.WriteIniFile(
                                                     writer,
                                                     "TimeSeries",
                                                     plotCalibTS,
                                                     plotCalibTS.Groups,
                                                     true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                            case ComparisonType.CR:
                                // Both branches give group 14.
                                if (plotCalibTS.Calitype == ComparisonType.CR)
                                {
                                    layoutGroup = 14;
                                }
                                else
                                {
                                    layoutGroup = 14;
                                }

                                frmCalibTrack calibTrack = new frmCalibTrack(this, this.m_model);
                                calibTrack.WriteIniFile(
                                                        writer,
                                                        "TimeSeries",
                                                        plotCalibTS,
                                                        plotCalibTS.Groups,
                                                        true,
                                                        true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                        }

                        break;
                    // VP calibration charts use frmCalibVP, and cruise ones use the same track
                    // writer as above under a VProfile section.
                    case frmPlotCalibVP plotCalibVP:
                        switch (plotCalibVP.Calitype)
                        {
                            case ComparisonType.VP:
                                layoutGroup = 16;
                                frmCalibVP calibVP = new frmCalibVP(this, this.m_model);
                                calibVP.WriteIniFile(
                                                     writer,
                                                     "VProfile",
                                                     plotCalibVP,
                                                     plotCalibVP.Groups,
                                                     true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                            case ComparisonType.CR:
                                layoutGroup = 14;
                                frmCalibTrack calibTrack = new frmCalibTrack(this, this.m_model);
                                calibTrack.WriteIniFile(
                                                        writer,
                                                        "VProfile",
                                                        plotCalibVP,
                                                        plotCalibVP.Groups,
                                                        false,
                                                        true);
                                EE_Settings.AddFile(this.FiledUnder(), path);
                                break;
                        }

                        break;
                    case frmPlotTS plotTS:
                        if (this.m_filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*")
                        {
                            layoutGroup = 1;
                            plotTS.WriteIniFile(writer, "TimeSeries");
                            EE_Settings.AddFile(LayoutType.TS, path);
                        }

                        break;

                    // Optionally writes data beside the layout with the same base name, e.g.
                    // "C:\d\run.tsl" gives "C:\d\run.dat".
                    case EVRALIX.frmPlotEEChart plot:
                        layoutGroup = 1;
                        plot.WriteIniFile(writer, "TimeSeries");
                        EE_Settings.AddFile(LayoutType.TS, path);

                        // Export data if selected
                        if (this.chkExportData.Checked)
                        {
                            // Generate data file path based on layout file name
                            string dataFilePath = Path.GetFileNameWithoutExtension(path) + ".dat";
                            plot.ExportToFile(Path.Combine(Path.GetDirectoryName(path), dataFilePath));
                            EE_Settings.AddFile(LayoutType.TS, path);
                        }
                        break;
                }

                // Reached only if no write threw, which gates OnCalibrationLayoutSaved below.
                saved = true;
            }
            catch (Exception ex)
            {
                // saved stays false, but the cursor reset and folder updates below still run.
                CommonLib.ShowReadWriteFileError(path, ex, ShowError: true);
            }

            Cursor.Current = Cursors.Default;

            // Folder settings are updated whether or not the write succeeded.
            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(path));
            LayoutSettings.LayoutSettingsFile = path;
            if (this.m_model != null)
            {
                // The plot working folder is remembered per model hash and layout group, the group
                // chosen in the switch above.
                FolderSettings.SetPlotWorkingFolderByGroup(this.m_model.Hash, layoutGroup, path);
            }

            if (saved)
            {
                this.OnCalibrationLayoutSaved(path);
            }
        }

        /// <summary>
        /// Marks the calibration chart as saved and remembers the newly saved calibration layout template for later worksheets.
        /// </summary>
        /// <param name="file">The saved layout file.</param>
        private void OnCalibrationLayoutSaved(string file)
        {
            // Only calibration chart parents are handled; for others nothing further happens.
            // Clearing IsChanged marks the chart as saved. If the filter is still a calibration
            // one, meaning the radio was not switched to a plot layout, the file is registered for
            // this model and m_type. GetPath then offers it at the next save.
            switch (this.m_parent)
            {
                case frmPlotCalibTS calibTs:
                    calibTs.EFDC_Chart.IsChanged = false;
                    break;
                case frmPlotCalibVP calibVp:
                    calibVp.MTChart.IsChanged = false;
                    break;
                default:
                    return;
            }

            if (LayoutSettings.IsCalibrationFilter(this.m_filter))
            {
                LayoutSettings.UseCalibrationLayoutFile(this.m_model, this.m_type, file);
            }
        }

        /// <summary>
        /// The btn browse_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void btnBrowse_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Both branches select the first filter entry.
                string curExt = Path.GetExtension(this.txtPath.Text).ToLower();

                if (curExt == ".tsl" || curExt == ".vpl")
                {
                    this.m_filterIdx = 1;
                }
                else
                {
                    this.m_filterIdx = 1;
                }

                SaveFileDialog fd = new SaveFileDialog();
                fd.Filter = this.m_filter;
                fd.FilterIndex = this.m_filterIdx;
                fd.Title = "Export Layout Settings File";

                // The dialog opens on the directory and name currently in the path box.
                fd.InitialDirectory = Path.GetDirectoryName(this.txtPath.Text);
                fd.FileName = Path.GetFileName(this.txtPath.Text);

                if (fd.ShowDialog(this) == DialogResult.OK)
                {
                    // The radio is set from the chosen extension, .tsl or .vpl meaning a plot
                    // layout and anything else a calibration layout.
                    if (!string.IsNullOrEmpty(fd.FileName))
                    {
                        this.txtPath.Text = fd.FileName;
                        curExt = Path.GetExtension(this.txtPath.Text).ToLower();
                        if (curExt == ".tsl" || curExt == ".vpl")
                        {
                            this.rbnTS.Checked = true;
                        }
                        else
                        {
                            this.rbnCalib.Checked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from path parsing or the dialog are shown instead of propagating.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The save plot dialog_ load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SavePlotDialog_Load(System.Object sender, System.EventArgs e)
        {
            // Sized on Load, once the designer layout has been applied.
            this.SetFormHeight();
        }

        /// <summary>
        /// The set form height.
        /// </summary>
        private void SetFormHeight()
        {
            // The height puts the OK row below the checkbox. For example, a bottom of 122 (103 +
            // 19), a border of 39 and an OK height of 27 give 122 + 39 + 8 + 5 + 27 = 201. Equal
            // minimum and maximum heights stop vertical resizing, while width may grow to twice
            // the primary screen's working area.
            int subOffset = 5;

            int b = 4;
            var bottom = chkExportData.Bottom;


            int okHeight = this.btnOK.Height;
            var borderHeight = this.Height - this.ClientRectangle.Height;
            bottom += borderHeight + 2 * b + subOffset + okHeight;
            this.Height = bottom;

            this.MaximumSize = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width * 2, this.Height);
            this.MinimumSize = new System.Drawing.Size(0, this.Height);
        }

        /// <summary>
        /// The cbo layout file_ selected index changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cboLayoutFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focus check keeps the programmatic selection in ShowRecentFiles from overwriting
            // the proposed path; only a user choice copies the text.
            if (this.cboLayoutFile.Focused)
            {
                this.txtPath.Text = this.cboLayoutFile.Text;
            }
        }

        /// <summary>
        /// The rbn t s_ checked changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void rbnTS_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only on a user click. It switches m_filter to the plain TS or VP filter chosen
            // by m_plotHistory, which btnOK_Click and FiledUnder then read. It also swaps the
            // extension in the path, e.g. "...\CalTS_Layout.cts" becomes "...\CalTS_Layout.tsl",
            // and reloads the recent list from that plot history.
            if (this.rbnTS.Focused)
            {
                var extension = this.m_plotHistory == LayoutType.VP ? ".vpl" : ".tsl";
                this.m_filter = this.m_plotHistory == LayoutType.VP
                                    ? "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*"
                                    : "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";

                if (!string.IsNullOrEmpty(this.txtPath.Text))
                {
                    this.txtPath.Text = Path.Combine(
                        Path.GetDirectoryName(this.txtPath.Text),
                        Path.GetFileNameWithoutExtension(this.txtPath.Text) + extension);
                }

                this.ShowRecentFiles(EE_Settings.GetHistory(this.m_plotHistory), extension);
            }
        }

        /// <summary>
        /// The rbn calib_ checked changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void rbnCalib_CheckedChanged(object sender, EventArgs e)
        {
            // The reverse of the TS handler: m_type restores its calibration filter and extension,
            // and the recent list is reloaded from m_calibHistory. ".tsl" remains only if m_type
            // matches no case.
            if (this.rbnCalib.Focused)
            {
                string extension = ".tsl";
                switch (this.m_type)
                {
                    case ComparisonType.TS:
                        extension = ".cts";
                        this.m_filter = "CalTS_Layout (*.cts)|*.cts";
                        break;
                    case ComparisonType.CP:
                        extension = ".ccp";
                        this.m_filter = "CalCP_Layout (*.ccp)|*.ccp";
                        break;
                    case ComparisonType.HF:
                        extension = ".chf";
                        this.m_filter = "CalHF_Layout (*.chf)|*.chf";
                        break;
                    case ComparisonType.FX:
                        extension = ".cfx";
                        this.m_filter = "CalFX_Layout (*.cfx)|*.cfx";
                        break;
                    case ComparisonType.VP:
                        extension = ".cvp";
                        this.m_filter = "CalVP_Layout (*.cvp)|*.cvp";
                        break;
                    case ComparisonType.CR:
                        this.m_filter = "CalCRP_Layout (*.crp)|*.crp";
                        extension = ".crp";
                        break;
                }

                if (!string.IsNullOrEmpty(this.txtPath.Text))
                {
                    this.txtPath.Text = Path.Combine(
                        Path.GetDirectoryName(this.txtPath.Text),
                        Path.GetFileNameWithoutExtension(this.txtPath.Text) + extension);
                }

                this.ShowRecentFiles(EE_Settings.GetHistory(this.m_calibHistory), extension);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, which holds the tooltip, only on an explicit
            // dispose.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.lblPath = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.rbnTS = new System.Windows.Forms.RadioButton();
            this.rbnCalib = new System.Windows.Forms.RadioButton();
            this.cboLayoutFile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkExportData = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(27, 39);
            this.lblPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(57, 23);
            this.lblPath.TabIndex = 4;
            this.lblPath.Text = "File:";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top)));
            this.btnBrowse.Location = new System.Drawing.Point(926, 39);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(29, 27);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Top)));
            this.txtPath.Location = new System.Drawing.Point(86, 41);
            this.txtPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPath.Multiline = true;
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(832, 43);
            this.txtPath.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(868, 128);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(768, 128);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 24;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rbnTS
            // 
            this.rbnTS.AutoSize = true;
            this.rbnTS.Location = new System.Drawing.Point(353, 103);
            this.rbnTS.Margin = new System.Windows.Forms.Padding(2);
            this.rbnTS.Name = "rbnTS";
            this.rbnTS.Size = new System.Drawing.Size(76, 19);
            this.rbnTS.TabIndex = 31;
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
            this.rbnCalib.Location = new System.Drawing.Point(193, 103);
            this.rbnCalib.Margin = new System.Windows.Forms.Padding(2);
            this.rbnCalib.Name = "rbnCalib";
            this.rbnCalib.Size = new System.Drawing.Size(122, 19);
            this.rbnCalib.TabIndex = 32;
            this.rbnCalib.TabStop = true;
            this.rbnCalib.Text = "Calibration Layout";
            this.toolTip1.SetToolTip(this.rbnCalib, "Calibration Layout file");
            this.rbnCalib.UseVisualStyleBackColor = true;
            this.rbnCalib.Visible = false;
            this.rbnCalib.CheckedChanged += new System.EventHandler(this.rbnCalib_CheckedChanged);
            // 
            // cboLayoutFile
            // 
            this.cboLayoutFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Top)));
            this.cboLayoutFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLayoutFile.FormattingEnabled = true;
            this.cboLayoutFile.Location = new System.Drawing.Point(86, 11);
            this.cboLayoutFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboLayoutFile.Name = "cboLayoutFile";
            this.cboLayoutFile.Size = new System.Drawing.Size(869, 23);
            this.cboLayoutFile.TabIndex = 30;
            this.cboLayoutFile.SelectedIndexChanged += new System.EventHandler(this.cboLayoutFile_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 23);
            this.label1.TabIndex = 29;
            this.label1.Text = "Recent File:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkExportData
            // 
            this.chkExportData.AutoSize = true;
            this.chkExportData.Checked = true;
            this.chkExportData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExportData.Location = new System.Drawing.Point(79, 103);
            this.chkExportData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkExportData.Name = "chkExportData";
            this.chkExportData.Size = new System.Drawing.Size(77, 19);
            this.chkExportData.TabIndex = 5;
            this.chkExportData.Text = "Save Data";
            this.chkExportData.UseVisualStyleBackColor = true;
            // 
            // SaveLayoutDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(984, 167);
            this.Controls.Add(this.rbnTS);
            this.Controls.Add(this.rbnCalib);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.chkExportData);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.cboLayoutFile);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "SaveLayoutDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Plot Layout";
            this.Load += new System.EventHandler(this.SavePlotDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
