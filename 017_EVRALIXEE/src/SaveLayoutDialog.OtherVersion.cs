/*
 * Lets the user choose a file path and save the layout of the calling plot or view window to it.
 * The constructor runs GetPath, which matches the filter string exactly to pick a default file
 * name, window title, recent-file history and per-model folder group. GetPath then fills the
 * recent-file combo and the path box. The two radio buttons and the browse button can swap the
 * filter and the path's extension. On OK, btnOK_Click opens the file, dispatches on the parent
 * form's runtime type to that form's WriteIniFile, and records the file in the history and in the
 * working-folder settings. The group numbers that GetPath reads from FolderSettings match the ones
 * btnOK_Click stores, so each kind of layout reopens in its last folder.
 */
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Modal dialog whose behaviour depends on three things given at construction: the parent form,
    /// the model and the filter string. The filter and the comparison type can change while the
    /// dialog is open.
    /// </summary>
    public class SaveLayoutDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Index passed to SaveFileDialog.FilterIndex, which counts from 1.
        /// </summary>
        private int m_filterIdx = 1;
        /// <summary>
        /// Window whose layout is saved; its runtime type chooses the writer in btnOK_Click and the
        /// default file name in GetPath.
        /// </summary>
        private Form m_parent;
        /// <summary>
        /// Exact text of this filter selects branches in GetPath, btnOK_Click and the radio
        /// handlers, and the radio handlers may replace it.
        /// </summary>
        private string m_filter;
        /// <summary>
        /// May be null; when set, its Hash keys the per-group folders and its WorkPath roots the
        /// default save path.
        /// </summary>
        private EFDC.Model m_model;
        /// <summary>
        /// Set by the calibration filters in GetPath; rbnCalib_CheckedChanged reads it to choose
        /// the calibration filter and extension.
        /// </summary>
        private EFDC.ComparisonType m_type = EFDC.ComparisonType.Type_ts;
        public List<string> RecentFiles;

        private IContainer components;
        private Label lblPath;
        private Button btnBrowse;
        private TextBox txtPath;
        private Button btnCancel;
        private Button btnOK;
        private ToolTip toolTip1;
        private ComboBox cboLayoutFile;
        private Label label1;
        private CheckBox chkExportData;
        private RadioButton rbnTS;
        private RadioButton rbnCalib;

        /// <summary>
        /// InitializeComponent must run before GetPath, because GetPath sets properties on the
        /// controls it creates.
        /// </summary>
        public SaveLayoutDialog(Form parent, EFDC.Model model, string filter)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            m_filter = filter;
            int suboptions = 0;
            GetPath(suboptions);
        }

        private void GetPath(int suboptions)
        {
            // The extension is used without a leading dot when names are built, as in "TS." +
            // extn.
            string extn = LayoutSettings.GetExtension(m_filter);
            List<string> recent = null;
            bool isCalib = false;
            // Hidden here, and only SetCalibration shows it again, so non-calibration filters
            // never display the checkbox.
            chkExportData.Visible = false;
            rbnTS.Text = "TS Layout";
            string fn = "";
            // Seeds the name from the stored layout file when that file is missing. Most cases
            // below replace it; 2D Layout replaces it only when this name is not an existing file,
            // and the default case keeps it.
            if (!LayoutSettings.FileExists)
            {
                fn = Path.GetFileNameWithoutExtension(LayoutSettings.LayoutSettingsFile) + "." + extn;
            }
            // Cases compare the whole filter string. A filter with any other text falls to
            // default, leaving the title, the history and the stored layout file untouched.
            switch (m_filter)
            {
                case "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*":
                    fn = "Project." + extn;
                    this.Text = "Save Project Layout";
                    if (m_model != null)
                    {
                        // Replaces the stored layout file with the path kept for this model and
                        // group 4, passing the current value as the third argument.
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 4, LayoutSettings.LayoutSettingsFile);
                    }
                    recent = EE_Settings.GetHistory(LayoutType.ProjLayout);
                    break;
                case "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*":
                    fn = "Layers." + extn;
                    this.Text = "Save Layer Settings";
                    break;
                case "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*":
                    // fn is usually a bare file name here, so File.Exists resolves it against the
                    // process's current directory.
                    if (!File.Exists(fn))
                    {
                        fn = "2DH." + extn;
                        if (this.m_parent is frmView2D chart)
                        {
                            // Uses the chart's export name, for example "C:\out\bay.png" becomes
                            // "bay." + extn.
                            fn = Path.GetFileNameWithoutExtension(chart.GetExportFileName()) + "." + extn;
                        }
                    }

                    this.Text = "Save 2DH Layout";
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 5, LayoutSettings.LayoutSettingsFile);
                    }
                    recent = EE_Settings.GetHistory(LayoutType.View2DH);
                    break;
                case "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*":
                    fn = "3D." + extn;
                    this.Text = "Save 3DView Layout";
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 10, LayoutSettings.LayoutSettingsFile);
                    }
                    recent = EE_Settings.GetHistory(LayoutType.View3D);
                    break;
                case "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*":
                    fn = "2DV." + extn;
                    if (this.m_parent is frmPlot2DVView wchart)
                    {
                        fn = Path.GetFileNameWithoutExtension(wchart.EFDC_Chart.FileExport) + "." + extn;
                    }
                    this.Text = "Save 2DV Layout";
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 6, TS_General.LayoutSettingsFile);
                    }
                    recent = EE_Settings.GetHistory(LayoutType.View2DV);
                    break;
                case "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*":
                    fn = "VP." + extn;
                    // The history is loaded only when the parent is a frmPlotVP. Otherwise recent
                    // stays null and the combo is filled from CommonLib.GetRecentLayoutSetting
                    // below.
                    if (this.m_parent is frmPlotVP chart3)
                    {
                        fn = Path.GetFileNameWithoutExtension(chart3.EFDC_Chart.FileExport) + "." + extn;
                        recent = EE_Settings.GetHistory(LayoutType.VP);
                    }
                    this.Text = "Save Vertical Profile Layout";
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 8, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*":
                    fn = "LP." + extn;
                    // As with VP, the LP history is loaded only when the parent is a frmPlotLP.
                    if (this.m_parent is frmPlotLP chart2)
                    {
                        fn = Path.GetFileNameWithoutExtension(chart2.EFDC_Chart.FileExport) + "." + extn;
                        recent = EE_Settings.GetHistory(LayoutType.LP);
                    }
                    this.Text = "Save Longitudinal Profile Layout";
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 7, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*":
                    fn = "TS." + extn;
                    if (this.m_parent is frmPlotTS chart1)
                    {
                        fn = Path.GetFileNameWithoutExtension(chart1.EFDC_Chart.FileExport) + "." + extn;
                    }
                    recent = EE_Settings.GetHistory(LayoutType.TS);
                    this.Text = "Save Time Series Layout";
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 1, TS_General.LayoutSettingsFile);
                    }
                    break;
                // Calibration cases set m_type for rbnCalib_CheckedChanged and set isCalib so the
                // default folder is "#calib_plots". They use a fixed name that already has its
                // extension, and call SetCalibration to show the radio buttons and the data
                // checkbox.
                case "CalTS_Layout (*.cts)|*.cts":
                    m_type = EFDC.ComparisonType.Type_ts;
                    isCalib = true;
                    fn = "CalTS_Layout.cts";
                    m_filterIdx = 1;
                    SetCalibration();
                    this.Text = "Save Calibration Time Series Layout";
                    recent = EE_Settings.GetHistory(LayoutType.CalTS);
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 11, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "CalCP_Layout (*.ccp)|*.ccp":
                    m_type = EFDC.ComparisonType.Type_cp;
                    isCalib = true;
                    fn = "CalCP_Layout.ccp";
                    m_filterIdx = 1;
                    SetCalibration();
                    this.Text = "Save Calibration Correlation Layout";
                    recent = EE_Settings.GetHistory(LayoutType.CalCP);
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 12, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "CalHF_Layout (*.chf)|*.chf":
                    m_type = EFDC.ComparisonType.Type_hf;
                    isCalib = true;
                    fn = "CalHF_Layout.chf";
                    m_filterIdx = 1;
                    SetCalibration();
                    this.Text = "Save Calibration High Frequency Layout";
                    recent = EE_Settings.GetHistory(LayoutType.CalHF);
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 13, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "CalVP_Layout (*.cvp)|*.cvp":
                    m_type = EFDC.ComparisonType.Type_vp;
                    isCalib = true;
                    fn = "CalVP_Layout.cvp";
                    m_filterIdx = 1;
                    // Relabelled because rbnTS_CheckedChanged switches this filter, and CalCRP, to
                    // the ".vpl" vertical profile layout.
                    rbnTS.Text = "VP Layout";
                    SetCalibration();
                    this.Text = "Save Calibration Vertical Profile Layout";
                    recent = EE_Settings.GetHistory(LayoutType.VP);
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 16, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "CalFX_Layout (*.cfx)|*.cfx":
                    m_type = EFDC.ComparisonType.Type_fx;
                    isCalib = true;
                    fn = "CalFX_Layout.cfx";
                    m_filterIdx = 1;
                    SetCalibration();
                    this.Text = "Save Calibration Flux Layout";
                    recent = EE_Settings.GetHistory(LayoutType.CalFX);
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 15, TS_General.LayoutSettingsFile);
                    }
                    break;
                case "CalCRP_Layout (*.crp)|*.crp":
                    m_type = EFDC.ComparisonType.Type_tr;
                    isCalib = true;
                    fn = "CalCRP_Layout.crp";
                    rbnTS.Text = "VP Layout";
                    SetCalibration();
                    m_filterIdx = 1;
                    this.Text = "Save Calibration Cruise Profile Layout";
                    recent = EE_Settings.GetHistory(LayoutType.CalCRP);
                    if (m_model != null)
                    {
                        LayoutSettings.LayoutSettingsFile = FolderSettings.GetPlotWorkingFolderByGroup(m_model.Hash, 14, TS_General.LayoutSettingsFile);
                    }
                    break;
                default:
                    break;
            }
            // fn is normally a bare name, so this is usually empty and is replaced below.
            string directory = string.IsNullOrEmpty(fn) ? "" : Path.GetDirectoryName(fn);
            // When fn is not an existing file, a base folder is sought: first the model folder,
            // then project history entries.
            if (!File.Exists(fn))
            {
                directory = FolderSettings.ModelFolder;
                if (!Directory.Exists(directory))
                {
                    List<string> projects = EE_Settings.GetHistory(LayoutType.Proj);
                    // Walks the project history from its last entry to its first and takes the
                    // first folder that exists.
                    for (int i = projects.Count; i > 0; i--)
                    {
                        if (Directory.Exists(projects[i - 1]))
                        {
                            directory = projects[i - 1];
                            break;
                        }
                    }
                }
                if (!Directory.Exists(directory))
                {
                    // With no usable folder, the method returns early. The path box stays empty,
                    // the combo is not filled and no radio button is checked.
                    return;
                }
                // The trailing separator keeps the result a folder path for the later Path.Combine
                // with fn.
                directory = isCalib ? Path.Combine(directory, "#calib_plots\\") : Path.Combine(directory, "#analysis\\");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            // Adds the extension when fn has none, for example "plot" with extn "tsl" gives
            // "plot.tsl".
            if (Path.GetExtension(fn).ToLower() == "")
            {
                fn = fn + "." + extn;
            }
            // Takes the stored layout file's extension without its dot, for example
            // "C:\p\plot.vpl" gives ".vpl", then "vpl".
            string lExtn = LayoutSettings.LayoutSettingsFile != null ? Path.GetExtension(LayoutSettings.LayoutSettingsFile).ToLower() : "";
            if (lExtn.Length < 2)
            {
                lExtn = "2dl";
            }
            lExtn = lExtn.Substring(1, lExtn.Length - 1);
            // Renames the stored layout file in place to the dialog's extension, for example
            // "C:\p\plot.vpl" with extn "tsl" becomes "C:\p\plot.tsl".
            if (extn != lExtn && !string.IsNullOrEmpty(LayoutSettings.LayoutSettingsFile))
            {
                LayoutSettings.LayoutSettingsFile = Path.Combine(Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile), Path.GetFileNameWithoutExtension(LayoutSettings.LayoutSettingsFile) + "." + extn);
            }
            // With no history for this layout type, the combo falls back to CommonLib's recent
            // files matching the extension.
            if (recent == null || recent.Count < 1)
            {
                cboLayoutFile.DataSource = Common.CommonLib.GetRecentLayoutSetting("." + extn);
            }
            else
            {
                List<string> files = new List<string>();
                // Copies the history in reverse, so its last entry is listed first and becomes the
                // selection.
                for (int i = recent.Count; i > 0; i--)
                {
                    files.Add(recent[i - 1]);
                }
                cboLayoutFile.DataSource = files;
            }
            if (cboLayoutFile.Items.Count > 0)
            {
                // The combo is not focused here, so its SelectedIndexChanged handler leaves
                // txtPath alone.
                cboLayoutFile.SelectedIndex = 0;
            }
            // The model's work path takes precedence over the directory found above, and its
            // subfolder is created on demand. Path.Combine returns fn unchanged when fn is already
            // rooted.
            if (m_model != null && !string.IsNullOrEmpty(m_model.WorkPath))
            {
                string calibPath = isCalib ? Path.Combine(m_model.WorkPath, "#calib_plots\\") : Path.Combine(m_model.WorkPath, "#analysis\\");
                if (!Directory.Exists(calibPath))
                {
                    Directory.CreateDirectory(calibPath);
                }
                txtPath.Text = Path.Combine(calibPath, fn);
            }
            else
            {
                txtPath.Text = Path.Combine(directory, fn);
            }
            // Sets the initial radio button; without focus, neither radio handler rewrites the
            // path.
            if (extn == ".tsl")
            {
                rbnTS.Checked = true;
            }
            else
            {
                rbnCalib.Checked = true;
            }
        }

        /// <summary>
        /// Switches the dialog into calibration mode: the data checkbox is shown and cleared, and
        /// both radio buttons are shown with calibration selected. The radio handlers only act when
        /// focused, so this programmatic check does not change the path or filter.
        /// </summary>
        private void SetCalibration()
        {
            chkExportData.Visible = true;
            chkExportData.Checked = false;
            rbnCalib.Checked = true;
            rbnCalib.Visible = true;
            rbnTS.Visible = true;
        }

        /// <summary>
        /// Writes the layout for the parent window into the path typed in the box. The designer
        /// gives btnOK DialogResult.OK, so the dialog closes after this handler unless DialogResult
        /// is reset.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            string fileName = txtPath.Text;
            // Setting DialogResult to None keeps the dialog open so the user can correct the path.
            if (!Common.CommonLib.IsValidPath(fileName, true))
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            // Stored before writing, and stored again after the write attempt.
            LayoutSettings.LayoutSettingsFile = fileName;
            // Group stays 4 when no case below changes it; it picks the per-model folder slot
            // stored at the end.
            int group = 4;
            try
            {
                // Appending is off, so an existing file is overwritten; the text is written as
                // UTF-16 (Encoding.Unicode). The using block closes the file even when a writer
                // throws.
                using (StreamWriter stream = new StreamWriter(fileName, false, Encoding.Unicode))
                {
                    // The first matching type pattern wins, so the general frmPlotEEChart case at
                    // the end only receives parents not matched above.
                    switch (m_parent)
                    {
                        case frmMain:
                            ((frmMain)m_parent).WriteIniFile(stream);
                            group = 4;
                            EE_Settings.AddFile(LayoutType.ProjLayout, fileName);
                            break;
                        case frmView3D:
                            // When the filter is not the 3D one, nothing is written, yet group is
                            // still set to 10.
                            if (m_filter == "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*")
                            {
                                ((frmView3D)m_parent).WriteIniFile(stream, "3DView", 3);
                                EE_Settings.AddFile(LayoutType.View3D, fileName);
                            }
                            group = 10;
                            break;
                        case frmView2D:
                            // A 2D view writes either a full layout (third argument 3) or layer
                            // settings (2) depending on the filter, and both are added to the
                            // View2DH history.
                            if (m_filter == "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*")
                            {
                                ((frmView2D)m_parent).WriteIniFile(stream, "View2D", 3);
                                EE_Settings.AddFile(LayoutType.View2DH, fileName);
                            }
                            else if (m_filter == "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*")
                            {
                                ((frmView2D)m_parent).WriteIniFile(stream, "View2D", 2);
                                EE_Settings.AddFile(LayoutType.View2DH, fileName);
                            }
                            group = 5;
                            break;
                        case frmPlot2DVView:
                            group = 6;
                            if (m_filter == "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*")
                            {
                                ((frmPlot2DVView)m_parent).WriteIniFile(stream, "2DVView");
                                EE_Settings.AddFile(LayoutType.View2DV, fileName);
                            }
                            break;
                        case frmPlotLP:
                            group = 7;
                            if (m_filter == "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                            {
                                ((frmPlotLP)m_parent).WriteIniFile(stream, "LProfile");
                                EE_Settings.AddFile(LayoutType.LP, fileName);
                            }
                            break;
                        case frmPlotVP:
                            group = 8;
                            if (m_filter == "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
                            {
                                ((frmPlotVP)m_parent).WriteIniFile(stream, "VProfile");
                                EE_Settings.AddFile(LayoutType.VP, fileName);
                            }
                            break;
                        case frmLProfile:
                            group = 7;
                            // is2DVPlot chooses both the section written and the history list, LP
                            // or View2DV.
                            if (!((frmLProfile)m_parent).is2DVPlot)
                            {
                                ((frmLProfile)m_parent).WriteIniFile(stream, "LProfile");
                                EE_Settings.AddFile(LayoutType.LP, fileName);
                            }
                            else
                            {
                                ((frmLProfile)m_parent).WriteIniFile(stream, "2DVView");
                                EE_Settings.AddFile(LayoutType.View2DV, fileName);
                            }
                            break;
                        case frmExtractTS:
                            group = 1;
                            // isVPPlot chooses between the "VProfile" and "TimeSeries" sections
                            // and their histories.
                            if (((frmExtractTS)m_parent).isVPPlot == true)
                            {
                                ((frmExtractTS)m_parent).WriteIniFile(stream, "VProfile");
                                EE_Settings.AddFile(LayoutType.VP, fileName);
                            }
                            else
                            {
                                ((frmExtractTS)m_parent).WriteIniFile(stream, "TimeSeries");
                                EE_Settings.AddFile(LayoutType.TS, fileName);
                            }
                            break;
                        case frmPlotCalibTS:
                            // Calitype picks the calibration helper form and the history list. The
                            // helper is built with this dialog and the model, and its WriteIniFile
                            // is given the chart form and its Groups.
                            if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_ts)
                            {
                                group = 11;
                                frmCalibTS parent = new frmCalibTS(this, m_model);
                                parent.WriteIniFile(stream, "TimeSeries", (frmPlotEEChart)m_parent, ((frmPlotEEChart)m_parent).Groups, false, true);
                                EE_Settings.AddFile(LayoutType.CalTS, fileName);
                            }
                            else if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_cp)
                            {
                                group = 12;
                                frmCalibTS tsParent = new frmCalibTS(this, m_model);
                                tsParent.WriteIniFile(stream, "TimeSeries", (frmPlotEEChart)m_parent, ((frmPlotEEChart)m_parent).Groups, true, true);
                                EE_Settings.AddFile(LayoutType.CalCP, fileName);
                            }
                            else if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_fx)
                            {
                                group = 15;
                                frmCalibFX parent = new frmCalibFX(this, m_model);
                                parent.WriteIniFile(stream, "TimeSeries", (frmPlotEEChart)m_parent, ((frmPlotEEChart)m_parent).Groups, true);
                                EE_Settings.AddFile(LayoutType.CalFX, fileName);
                            }
                            else if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_hf)
                            {
                                group = 13;
                                frmCalibHF parent = new frmCalibHF(this, m_model);
                                parent.WriteIniFile(stream, "TimeSeries", (frmPlotEEChart)m_parent, ((frmPlotEEChart)m_parent).Groups, true);
                                EE_Settings.AddFile(LayoutType.CalHF, fileName);
                            }
                            else if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_tr || ((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_tr)
                            {
                                if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_tr)
                                {
                                    group = 14;
                                }
                                else
                                {
                                    group = 14;
                                }
                                frmCalibTrack parent = new frmCalibTrack(this, m_model);
                                parent.WriteIniFile(stream, "TimeSeries", (frmPlotEEChart)m_parent, ((frmPlotEEChart)m_parent).Groups, true, true);
                                if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_tr)
                                {
                                    EE_Settings.AddFile(LayoutType.CalCRP, fileName);
                                }
                                else if (((frmPlotCalibTS)m_parent).Calitype == EFDC.ComparisonType.Type_tr)
                                {
                                    EE_Settings.AddFile(LayoutType.CalCP, fileName);
                                }
                            }
                            break;
                        case frmPlotCalibVP:
                            // Vertical profile calibration plots are added to the VP history;
                            // cruise-profile plots use group 14 and the CalCRP history.
                            if (((frmPlotCalibVP)m_parent).Calitype == EFDC.ComparisonType.Type_vp)
                            {
                                group = 16;
                                frmCalibVP parent = new frmCalibVP(this, m_model);
                                parent.WriteIniFile(stream, "VProfile", (frmPlotCalibVP)m_parent, ((frmPlotCalibVP)m_parent).Groups, true);
                                EE_Settings.AddFile(LayoutType.VP, fileName);
                            }
                            else if (((frmPlotCalibVP)m_parent).Calitype == EFDC.ComparisonType.Type_tr)
                            {
                                group = 14;
                                frmCalibTrack parent = new frmCalibTrack(this, m_model);
                                parent.WriteIniFile(stream, "VProfile", (frmPlotCalibVP)m_parent, ((frmPlotCalibVP)m_parent).Groups, false, true);
                                EE_Settings.AddFile(LayoutType.CalCRP, fileName);
                            }
                            break;
                        case frmPlotTS:
                            // Only the time series filter causes a write here; with another filter
                            // the file is opened but nothing is written.
                            if (m_filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*")
                            {
                                group = 1;
                                ((frmPlotTS)m_parent).WriteIniFile(stream, "TimeSeries");
                                EE_Settings.AddFile(LayoutType.TS, fileName);
                            }
                            break;
                        case frmPlotEEChart:
                            group = 1;
                            ((frmPlotEEChart)m_parent).WriteIniFile(stream, "TimeSeries");
                            EE_Settings.AddFile(LayoutType.TS, fileName);
                            // Checked is read even when the box is hidden. Its designer default is
                            // checked and only SetCalibration clears it. The data goes beside the
                            // layout, for example "C:\a\plot.tsl" gives "C:\a\plot.dat".
                            if (chkExportData.Checked)
                            {
                                string fn = Path.GetFileNameWithoutExtension(fileName) + ".dat";
                                ((frmPlotEEChart)m_parent).ExportToFile(Path.Combine(Path.GetDirectoryName(fileName), fn));
                                EE_Settings.AddFile(LayoutType.TS, fileName);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The error is reported and the method continues, so the settings below are still
                // updated.
                Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }

            Cursor.Current = Cursors.Default;
            // Runs whether or not the write succeeded, making the file's folder the working
            // folder.
            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileName));
            LayoutSettings.LayoutSettingsFile = fileName;
            if (m_model != null)
            {
                // Uses the same group number that GetPath reads, so the next dialog of this kind
                // starts from this file.
                FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, group, fileName);
            }
        }

        /// <summary>
        /// Opens a standard save dialog seeded from the current path and filter, then copies the
        /// chosen name back and checks the radio button that matches its extension.
        /// </summary>
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                string extn = Path.GetExtension(txtPath.Text).ToLower();
                if (extn == ".tsl" || extn == ".vpl")
                {
                    m_filterIdx = 1;
                }
                else
                {
                    m_filterIdx = 1;
                }
                SaveFileDialog diag = new SaveFileDialog();
                // Uses the current filter, which the radio handlers may have replaced since
                // construction.
                diag.Filter = m_filter;
                diag.FilterIndex = m_filterIdx;
                diag.Title = "Export Layout Settings File";
                diag.InitialDirectory = Path.GetDirectoryName(txtPath.Text);
                diag.FileName = Path.GetFileName(txtPath.Text);
                // A cancelled dialog or an empty name leaves the path box unchanged.
                if (diag.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(diag.FileName))
                {
                    txtPath.Text = diag.FileName;
                    extn = Path.GetExtension(txtPath.Text).ToLower();
                    // ".tsl" and ".vpl" select the time-series button and every other extension
                    // selects calibration. The change is made in code while neither radio is
                    // focused, so no path rewrite follows.
                    if (extn == ".tsl" || extn == ".vpl")
                    {
                        rbnTS.Checked = true;
                    }
                    else
                    {
                        rbnCalib.Checked = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from building or showing the dialog is shown as a message and the
                // path is left as it was.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sizing is done on Load, after the designer layout and font scaling have placed the
        /// controls.
        /// </summary>
        private void SavePlotDialog_Load(object sender, System.EventArgs e)
        {
            SetFormHeight();
        }

        /// <summary>
        /// Fits the height to the controls and locks it, so the form can only be resized
        /// horizontally. Height is chkExportData.Bottom plus the border and title height, two
        /// spacings of 4, 5 for the buttons and btnOK.Height. With designer values (Bottom 97,
        /// button 27) and, for example, 39 of border height, that gives 97 + 39 + 8 + 5 + 27 = 176.
        /// </summary>
        private void SetFormHeight()
        {
            int buttonSpace = 5;
            int spacing = 4;
            int pos = chkExportData.Bottom;
            int fixHgt = this.Height - this.ClientRectangle.Height;
            pos = pos + fixHgt + 2 * spacing + buttonSpace + btnOK.Height;
            this.Height = pos;
            // Maximum width is twice the primary screen's working width; the maximum and minimum
            // heights are both the computed height.
            this.MaximumSize = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 2, this.Height);
            this.MinimumSize = new System.Drawing.Size(0, this.Height);
        }

        /// <summary>
        /// Copies the chosen recent file into the path box only on a user pick. Items set in code
        /// while the combo lacks focus are ignored.
        /// </summary>
        private void cboLayoutFile_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboLayoutFile.Focused)
            {
                txtPath.Text = cboLayoutFile.Text;
            }
        }

        /// <summary>
        /// When the user picks the plain layout option, the filter becomes the vertical profile
        /// filter for the CalVP and CalCRP cases and the time series filter otherwise. The path's
        /// extension is swapped to match, for example "C:\p\#calib_plots\CalVP_Layout.cvp" becomes
        /// "...\CalVP_Layout.vpl". m_type is left alone, so choosing calibration again can restore
        /// the calibration filter.
        /// </summary>
        private void rbnTS_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbnTS.Focused)
            {
                string newExtn = ".tsl";
                if (m_filter == "CalVP_Layout (*.cvp)|*.cvp" || m_filter == "CalCRP_Layout (*.crp)|*.crp")
                {
                    m_filter = "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*";
                    newExtn = ".vpl";
                }
                else
                {
                    m_filter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
                }
                if (!string.IsNullOrEmpty(txtPath.Text))
                {
                    txtPath.Text = Path.Combine(Path.GetDirectoryName(txtPath.Text), Path.GetFileNameWithoutExtension(txtPath.Text) + newExtn);
                }
            }
        }

        /// <summary>
        /// When the user picks calibration, m_type chooses the calibration filter and extension,
        /// and the extension in the path is swapped to match. For example, Type_fx turns
        /// "C:\p\plot.tsl" into "C:\p\plot.cfx". A type outside the listed cases keeps the filter
        /// and applies ".tsl".
        /// </summary>
        private void rbnCalib_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbnCalib.Focused)
            {
                string newExtn = ".tsl";
                switch (m_type)
                {
                    case EFDC.ComparisonType.Type_ts:
                        newExtn = ".cts";
                        m_filter = "CalTS_Layout (*.cts)|*.cts";
                        break;
                    case EFDC.ComparisonType.Type_cp:
                        newExtn = ".ccp";
                        m_filter = "CalCP_Layout (*.ccp)|*.ccp";
                        break;
                    case EFDC.ComparisonType.Type_hf:
                        newExtn = ".chf";
                        m_filter = "CalHF_Layout (*.chf)|*.chf";
                        break;
                    case EFDC.ComparisonType.Type_fx:
                        newExtn = ".cfx";
                        m_filter = "CalFX_Layout (*.cfx)|*.cfx";
                        break;
                    case EFDC.ComparisonType.Type_vp:
                        newExtn = ".cvp";
                        m_filter = "CalVP_Layout (*.cvp)|*.cvp";
                        break;
                    case EFDC.ComparisonType.Type_tr:
                        m_filter = "CalCRP_Layout (*.crp)|*.crp";
                        newExtn = ".crp";
                        break;
                    default:
                        break;
                }
                if (!string.IsNullOrEmpty(txtPath.Text))
                {
                    txtPath.Text = Path.Combine(Path.GetDirectoryName(txtPath.Text), Path.GetFileNameWithoutExtension(txtPath.Text) + newExtn);
                }
            }
        }

        /// <summary>
        /// Releases the designer container, which owns the tooltip, before the base form cleans up.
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
        /// Designer layout. Both radio buttons start hidden and the data checkbox starts checked.
        /// OK and Cancel carry their DialogResult values and are the form's accept and cancel
        /// buttons.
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
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(86, 41);
            this.txtPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(832, 23);
            this.txtPath.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(868, 82);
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
            this.btnOK.Location = new System.Drawing.Point(768, 82);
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
            this.rbnTS.Location = new System.Drawing.Point(360, 78);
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
            this.rbnCalib.Location = new System.Drawing.Point(200, 78);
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
            this.cboLayoutFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.chkExportData.Location = new System.Drawing.Point(86, 78);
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
            this.ClientSize = new System.Drawing.Size(984, 121);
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
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Save Plot Layout";
            this.Load += new System.EventHandler(this.SavePlotDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
