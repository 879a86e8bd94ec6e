/*
 * Edits a model's automatic calibration output settings and runs the generation. The constructors
 * take the model and its calibration paths. SetControls copies model.Calibration into the
 * controls, and ApplySettings copies them back; OK and Generate both call ApplySettings before
 * WriteAutoGenerateSettings saves the result. Generate then re-reads results when needed and calls
 * one EE_Calibration generator per selected comparison type, then the saved-plot generators. The
 * arrays FilePaths, CalPlots, ErrorFlags and m_typeAvailable carry state between these steps, and
 * each plot-type check box's Tag is its index into CalPlots.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Hosting.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// The form can be opened with a model to edit its options, or through the statistics
    /// constructor with a comparison type. With no model, Load skips SetControls and the controls
    /// keep their designer defaults.
    /// </summary>
    public class frmAutoGenerate : frmBase
    {
        #region Declases
        /// <summary>
        /// SetControls, ApplySettings and the generate handlers require this to be set. Only Load,
        /// UpdateFolderIndicators and btnDefaultFolders_Click test it for null.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Set only by the statistics constructor. It first holds the #calib_stats folder under the
        /// work path, then the report file name for the given comparison type.
        /// </summary>
        private string m_FileName;

        //Control if on load does not change the model.
        private bool bloading;

        /// <summary>
        /// ApplySettings copies this from chkReload and it is passed to each generator.
        /// btnAutoGen_Click also uses it to force a re-read of model output.
        /// </summary>
        public bool Reload;

        /// <summary>
        /// Holds 28 flags. The constructor fills them with ErrorStat defaults, and SetControls
        /// replaces them with the model's own flags whenever the model has them. btnStats_Click
        /// hands the array to the flag dialog.
        /// </summary>
        public bool[] ErrorFlags = new bool[28]; //Error Statistics information.
        /// <summary>
        /// Index 0 formats statistic values, so F3 prints 0.12345 as 0.123; index 1 formats dates.
        /// btnStats_Click replaces the pair only when its dialog returns OK.
        /// </summary>
        public string[] StatFormats = { "F3", "yyyy-MM-dd HH:mm" }; //Error Statistics value and date formats.

        /// <summary>
        /// Holds one flag per CalibrationType. GetCalPlots fills it from the check boxes, and
        /// btnAutoGen_Click runs one generator for each true entry.
        /// </summary>
        public bool[] CalPlots = new bool[7];  // Cal type options

        /// <summary>
        /// SetControls fills this from whether the model has stations of each kind. GetCalPlots
        /// ANDs each check box with it, so a type with no stations is never generated even if its
        /// box stays ticked.
        /// </summary>
        private readonly bool[] m_typeAvailable = new bool[7];  // Determines which type options are visiable.

        /// <summary>
        /// Indexed by FolderIndex. Both model constructors replace it with the model's Calib_Paths,
        /// and the browse and default-folder handlers edit its entries.
        /// </summary>
        public string[] FilePaths = new string[5];//[EXPORTED_PLOTS (1), EXPORTED_DATA_SELECTED_FILES(2), ERROR_STATISTICS_FOLDER(3), INPUT DATA FILE FOLDER(4)]

        /// <summary>
        /// Passed to every generator call; the report choice sets it (1 HTM, 0 ASCII).
        /// </summary>
        public int FileOpt = 1;         //Gets file generation opition.

        protected IODiagnostic m_diag;  //Refrance to the IODiagnostics
        #endregion Declases

        #region Constructors
        /// <summary>
        /// Builds the designer layout, then applies the icon, then sets the ErrorFlags defaults.
        /// The model constructors chain here, so they start from those defaults.
        /// </summary>
        public frmAutoGenerate()
        {
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            // Passed by ref so SetDefaultFlags can fill or replace the array before any model
            // flags are applied.
            ErrorStat.SetDefaultFlags(ref this.ErrorFlags);
        }
        /// <summary>
        /// The group value is kept in m_group, and SetControls later casts it to MainMenuItems to
        /// pre-tick the matching plot type.
        /// </summary>
        public frmAutoGenerate(Model model, bool iscalib = false, int group = 0)
            : this()
        {
            m_model = model;
            isCalib = iscalib;

            //Make sure that the FilePaths go to the models path.
            this.FilePaths = m_model.Calibration.Calib_Paths;
            m_group = group;
        }

        private bool isCalib;
        private int m_group;
        private Form m_prevDiagForm;

        /// <summary>
        /// Steps run in this order: restore the saved form settings, fill the controls when a model
        /// is present, size the status bar, then point IODiagnostic at this form's status strip and
        /// progress bar.
        /// </summary>
        private void frmAutoGenerate_Load(object sender, EventArgs e)
        {
            EVRALIX.Common.SystemHelpers.FormSettings.LoadSettings(this);

            if (m_model != null)
                SetControls(m_model);
            CommonLib.SetStatusBarSize(panel4, statusStrip, FontHeight);

            // Read before LinkToForm, which makes this form the current one, so FormClosing can
            // hand IODiagnostic back to the earlier form.
            m_prevDiagForm = IODiagnostic.Instance.CurrentForm;
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);
        }

        /// <summary>
        /// Saves the form settings and unlinks IODiagnostic. It then returns IODiagnostic to the
        /// form linked before Load, unless that form has been disposed in the meantime.
        /// </summary>
        private void frmAutoGenerate_FormClosing(object sender, FormClosingEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.FormSettings.SaveSettings(this);
            IODiagnostic.Instance.UnlinkForm(this);
            if (m_prevDiagForm != null && !m_prevDiagForm.IsDisposed)
                IODiagnostic.Instance.SetCurrentForm(m_prevDiagForm);
        }

        //Default for the Stats
        public frmAutoGenerate(Model model, List<Station> stations, ComparisonType caliType)
            : this()
        {
            // With a null model the constructor stops here, so the form keeps its defaults and
            // Load skips SetControls.
            if (model == null)
                return;

            m_model = model;
            // The selection and paths start from the model's stored values before SetControls
            // runs. Later, GetCalPlots overwrites the selection from the check boxes.
            CalPlots = m_model.Calibration.CalTypes;
            FilePaths = m_model.Calibration.Calib_Paths;

            // The trailing backslash makes #calib_stats a folder. CreateDirectory makes it before
            // a file name is added.
            m_FileName = Path.Combine(m_model.WorkPath, @"#calib_stats\");
            CommonLib.CreateDirectory(m_FileName);

            // Each comparison type maps to its own report name; FX, for example, gives
            // #calib_stats\calibFX_stats.htm under the work path. A type with no case leaves
            // m_FileName as the folder path.
            switch (caliType)
            {
                case ComparisonType.TS: m_FileName = Path.Combine(m_FileName, "calibTS_stats.htm"); break;
                case ComparisonType.HF: m_FileName = Path.Combine(m_FileName, "calibHF_stats.htm"); break;
                case ComparisonType.VP: m_FileName = Path.Combine(m_FileName, "calibVP_stats.htm"); break;
                case ComparisonType.FX: m_FileName = Path.Combine(m_FileName, "calibFX_stats.htm"); break;
                case ComparisonType.CR: m_FileName = Path.Combine(m_FileName, "calibCR_stats.htm"); break;
                case ComparisonType.HydraulicStructures: m_FileName = Path.Combine(m_FileName, "calibHS_stats.htm"); break;
                case ComparisonType.CP: m_FileName = Path.Combine(m_FileName, "calibCP_stats.htm"); break;
            }

            // Any earlier report for this type is deleted before SetControls fills the form.
            FileHelpers.DeleteFile(m_FileName);
            SetControls(model);
        }
        #endregion Constructors

        #region Set Functions
        /// <summary>
        /// Copies model.Calibration into the controls. Settings are read from m_model, but station
        /// counts and CalTypes come from the argument, so callers pass the same model. m_model must
        /// already be set.
        /// </summary>
        public void SetControls(Model model)
        {
            // When the model has no ErrorFlags, the defaults set in the constructor stay.
            if (m_model.Calibration.ErrorFlags != null)
                this.ErrorFlags = m_model.Calibration.ErrorFlags;

            // GeneralOpts slot 0 is generate plots, slot 1 is saved plots and slot 2 is reports.
            // ApplySettings writes them back to the same slots.
            chkPlots.Checked = m_model.Calibration.GeneralOpts[0];
            chkSavedPlots.Checked = m_model.Calibration.GeneralOpts[1];
            chkReports.Checked = m_model.Calibration.GeneralOpts[2];
            chkExportedData.Checked = m_model.Calibration.isGenExported;
            chkUseExsitingData.Checked = m_model.Calibration.UseExistingModelExtraction;
            // The LayoutFile slot is the ComparisonType value minus one; a type value of 1 reads
            // slot 0. SetLayoutFile uses the same offset when saving.
            txtTSLayout.Text = m_model.Calibration.LayoutFile[(int)ComparisonType.TS - 1];
            txtCPLayout.Text = m_model.Calibration.LayoutFile[(int)ComparisonType.CP - 1];
            txtVPLayout.Text = m_model.Calibration.LayoutFile[(int)ComparisonType.VP - 1];
            txtFXLayout.Text = m_model.Calibration.LayoutFile[(int)ComparisonType.FX - 1];
            txtHFLayout.Text = m_model.Calibration.LayoutFile[(int)ComparisonType.HF - 1];
            txtCRLayout.Text = m_model.Calibration.LayoutFile[(int)ComparisonType.CR - 1];
            // Setting the text already raised LayoutFile_TextChanged for each box whose text
            // changed. This call recolours all six, including boxes that kept their text.
            UpdateLayoutFileStates();
            // Multi-column only applies to exported data, so its box is enabled only while
            // chkExportedData is ticked.
            chkMultiColumn.Enabled = chkExportedData.Checked;
            chkMultiColumn.Checked = m_model.Calibration.isMultiColumn;

            // A type is available only when the model has at least one station of that kind. CP
            // uses the TS stations, and both cruise types use the track stations.
            m_typeAvailable[(int)CalibrationType.TS] = model.CalTS.Count > 0;
            m_typeAvailable[(int)CalibrationType.CP] = model.CalTS.Count > 0;
            m_typeAvailable[(int)CalibrationType.HF] = model.CalHF.Count > 0;
            m_typeAvailable[(int)CalibrationType.VP] = model.CalVP.Count > 0;
            m_typeAvailable[(int)CalibrationType.CR] = model.CalTrack.Count > 0;
            m_typeAvailable[(int)CalibrationType.CRP] = model.CalTrack.Count > 0;
            m_typeAvailable[(int)CalibrationType.FX] = model.CalFlux.Count > 0;
            chkCalTS.Enabled = m_typeAvailable[(int)CalibrationType.TS];
            chkCalCP.Enabled = m_typeAvailable[(int)CalibrationType.CP];
            chkCalHF.Enabled = m_typeAvailable[(int)CalibrationType.HF];
            chkCalVP.Enabled = m_typeAvailable[(int)CalibrationType.VP];
            // The single cruise box is gated by CRP, and GetCalPlots later copies the CRP flag
            // into CR.
            chkCalCR.Enabled = m_typeAvailable[(int)CalibrationType.CRP];
            chkCalFX.Enabled = m_typeAvailable[(int)CalibrationType.FX];

            // Restore the generate options based on stored settings.
            foreach (Control ctrl in grpPlots.Controls)
            {
                if (ctrl is CheckBox chk)
                {
                    int tag;
                    if (int.TryParse((string)chk.Tag, out tag) && tag < model.Calibration.CalTypes.Length)
                    {
                        chk.Checked = model.Calibration.CalTypes[tag];
                    }
                }
            }

            // There are only two radio buttons, so the ASCII one is set to the opposite of HTML.
            rbnHtm.Checked = m_model.Calibration.htmlReport;
            rbntxt.Checked = !rbnHtm.Checked;

            // Reload is restored from the model here, and ApplySettings writes it back to
            // ReloadResult.
            chkReload.Checked = m_model.Calibration.ReloadResult;
            // These boxes show how many saved plots of each kind the model holds. The edit
            // handlers refresh them after an OK.
            txtCnt2DH.Text = m_model.SavedPlots_2DH.Count.ToString();
            txtCnt3D.Text = m_model.SavedPlots_3D.Count.ToString();
            txtCnt2DV.Text = m_model.SavedPlots_2DV.Count.ToString();
            txtCntLP.Text = m_model.SavedPlots_LP.Count.ToString();
            // When this changes the selection, cbxFileType_SelectedIndexChanged writes the same
            // text back to FileEE.PlotExtention.
            cbxFileType.SelectedItem = FileEE.PlotExtention;
            txtSuffix.Text = FileEE.PlotSuffix;
            UpdateFolderIndicators();
            // This runs last, so the entry type the form was opened from is ticked even if the
            // stored CalTypes had it off.
            PreselectEntryType((MainMenuItems)m_group);
        }

        // Check the checkbox for the entry type the forms were opened from.
        private void PreselectEntryType(MainMenuItems menu)
        {
            // Each menu ticks one box; TransectCalibration ticks FX and VProfilePlot ticks VP. Any
            // other value leaves the boxes as SetControls restored them.
            switch (menu)
            {
                case MainMenuItems.TimeSeriesCalibration: chkCalTS.Checked = true; break;
                case MainMenuItems.HiFreqCalibration: chkCalHF.Checked = true; break;
                case MainMenuItems.TransectCalibration: chkCalFX.Checked = true; break;
                case MainMenuItems.VProfilePlot: chkCalVP.Checked = true; break;
                case MainMenuItems.CruiseTracks: chkCalCR.Checked = true; break;
            }
        }
        #endregion Set Functions

        #region Public function called in EE_Calibration.
        /// <summary>
        /// Get CalPlots
        /// </summary>
        private void GetCalPlots()
        {
            // Fills CalPlots from the grpPlots check boxes by Tag index, using the same parsing
            // and length rules as SetControls. A ticked box whose type has no stations still gives
            // false, because m_typeAvailable is false for it.
            foreach (Control ctrl in grpPlots.Controls)
            {
                if (ctrl is CheckBox chk)
                {
                    int tag;
                    if (int.TryParse((string)chk.Tag, out tag) && tag < CalPlots.Length)
                    {
                        // Only set true if the control is enabled.  It may be checked, but disabled.
                        CalPlots[tag] = chk.Checked && m_typeAvailable[tag];
                    }
                }
            }
            //Cruise Plot has same check box as Cruise Profile.
            CalPlots[(int)CalibrationType.CR] = CalPlots[(int)CalibrationType.CRP];
        }
        #endregion Public function called in EE_Calibration.

        #region Control Events
        /// <summary>
        /// The OK button's DialogResult closes the form after this handler, so settings are applied
        /// to the model and saved before the form goes away.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ApplySettings();
            EE_Calibration.WriteAutoGenerateSettings(m_model);
        }

        /// <summary>
        /// Copies every control back into m_model.Calibration and into the public fields the
        /// generators read. OK and Generate both call this before WriteAutoGenerateSettings.
        /// </summary>
        private void ApplySettings()
        {
            // The layout file boxes are written to the model first.
            UpdatePaths();
            m_model.Calibration.Calib_Paths = this.FilePaths;
            m_model.Calibration.htmlReport = rbnHtm.Checked;
            // This is recomputed from the radio button on every apply: 1 for HTM, 0 for ASCII.
            FileOpt = rbnHtm.Checked ? 1 : 0;
            FileEE.PlotSuffix = txtSuffix.Text;

            Reload = chkReload.Checked;
            m_model.Calibration.GeneralOpts[0] = chkPlots.Checked;
            m_model.Calibration.GeneralOpts[1] = chkSavedPlots.Checked;
            m_model.Calibration.GeneralOpts[2] = chkReports.Checked;
            m_model.Calibration.isGenExported = chkExportedData.Checked;
            m_model.Calibration.UseExistingModelExtraction = chkUseExsitingData.Checked;
            m_model.Calibration.isMultiColumn = chkMultiColumn.Checked;

            // GetCalPlots has to run before CalTypes is assigned; otherwise the model would keep
            // the selection from the previous apply.
            this.GetCalPlots();
            m_model.Calibration.CalTypes = this.CalPlots;

            m_model.Calibration.ErrorFlags = this.ErrorFlags;
            m_model.Calibration.ReloadResult = chkReload.Checked;
        }

        /// <summary>
        /// Writes the six layout boxes into their model LayoutFile slots. A blank box saves an
        /// empty path.
        /// </summary>
        private void UpdatePaths()
        {
            SetLayoutFile(ComparisonType.TS, txtTSLayout);
            SetLayoutFile(ComparisonType.CP, txtCPLayout);
            SetLayoutFile(ComparisonType.HF, txtHFLayout);
            SetLayoutFile(ComparisonType.VP, txtVPLayout);
            SetLayoutFile(ComparisonType.FX, txtFXLayout);
            SetLayoutFile(ComparisonType.CR, txtCRLayout);
        }
        private void SetLayoutFile(ComparisonType type, TextBox box)
        {
            // The text is trimmed, so a box holding only spaces saves an empty path, which
            // ShowLayoutFileState shows in white.
            this.m_model.Calibration.LayoutFile[(int)type - 1] = box.Text.Trim();
        }
        // Mark a layout box pink while it points at a file that doesn't exist.
        // A blank box is not pink - blank just means the default layout is used.
        private static void ShowLayoutFileState(TextBox box)
        {
            var path = box.Text.Trim();
            // The test uses the trimmed text, the same value SetLayoutFile saves. An empty box
            // gives white, an existing file gives white, and a path to a missing file gives pink.
            box.BackColor = path.Length == 0 || File.Exists(path)
                ? System.Drawing.Color.White
                : System.Drawing.Color.LightPink;
        }
        /// <summary>
        /// Recolours all six layout boxes. SetControls calls it once their text is loaded.
        /// </summary>
        private void UpdateLayoutFileStates()
        {
            ShowLayoutFileState(txtTSLayout);
            ShowLayoutFileState(txtCPLayout);
            ShowLayoutFileState(txtVPLayout);
            ShowLayoutFileState(txtFXLayout);
            ShowLayoutFileState(txtHFLayout);
            ShowLayoutFileState(txtCRLayout);
        }

        /// <summary>
        /// All six layout boxes share this TextChanged handler, so typing or a browse result
        /// recolours only the box that changed.
        /// </summary>
        private void LayoutFile_TextChanged(object sender, EventArgs e)
        {
            if (sender is TextBox box)
                ShowLayoutFileState(box);
        }

        //Status of the export/save paths. A tick is the EE default, a star is a folder the user chose
        //somewhere still inside the model folder, and a red ! means it points outside this model's
        //folder - output landing in a different model run's extractions or plots.
        private const string FolderMarkDefault = "✓";
        private const string FolderMarkCustom = "✱";
        private const string FolderMarkForeign = "!";

        /// <summary>
        /// Refreshes the four folder marks. It is called after the controls are loaded and after
        /// each change to FilePaths. Without a model or paths it returns, and the labels keep their
        /// empty designer text.
        /// </summary>
        private void UpdateFolderIndicators()
        {
            if (m_model == null || FilePaths == null)
                return;
            SetFolderIndicator(lblFolderStats, FolderIndex.STATS, "error statistics reports");
            SetFolderIndicator(lblFolderPlots, FolderIndex.PLOTS, "exported plots");
            SetFolderIndicator(lblFolderExport, FolderIndex.EXPORT, "exported model series");
            SetFolderIndicator(lblFolderImport, FolderIndex.DataImport, "existing model extractions");
        }

        /// <summary>
        /// The tests run in order: default path, then inside the model folder, then anything else.
        /// A default folder under the work path therefore shows the tick, not the star. Each case
        /// sets the symbol, colour and a tooltip with the full path; the last two also show the
        /// default path.
        /// </summary>
        private void SetFolderIndicator(Label lbl, FolderIndex folder, string contents)
        {
            var path = FilePaths[(int)folder];
            var modelPath = m_model.WorkPath;
            if (Calibration.IsDefaultPath(folder, path, modelPath))
            {
                lbl.Text = FolderMarkDefault;
                // The RGB values give green for the default folder, dark orange for a custom
                // folder inside the model, and dark red for a folder outside it.
                lbl.ForeColor = System.Drawing.Color.FromArgb(0, 128, 0);
                toolTip1.SetToolTip(lbl, $"Default folder for {contents}:{Environment.NewLine}{path}");
            }
            else if (FileHelpers.IsUnderFolder(path, modelPath))
            {
                lbl.Text = FolderMarkCustom;
                lbl.ForeColor = System.Drawing.Color.FromArgb(176, 100, 0);
                toolTip1.SetToolTip(lbl,
                    $"Not the default folder for {contents}, but still inside this model's folder:{Environment.NewLine}{path}{Environment.NewLine}{Environment.NewLine}Default: {Calibration.DefaultPath(folder, modelPath)}");
            }
            else
            {
                lbl.Text = FolderMarkForeign;
                lbl.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
                toolTip1.SetToolTip(lbl,
                    $"WARNING: {contents} will be written outside this model's folder, possibly into another run:{Environment.NewLine}{path}{Environment.NewLine}{Environment.NewLine}Default: {Calibration.DefaultPath(folder, modelPath)}");
            }
        }

        /// <summary>
        /// Asks for confirmation and lists the default folders. On OK, SetDefaultPaths rewrites the
        /// FilePaths entries for the model's work path and the marks refresh; Cancel changes
        /// nothing.
        /// </summary>
        private void btnDefaultFolders_Click(object sender, EventArgs e)
        {
            if (m_model == null || FilePaths == null)
                return;

            if (DialogService.Show($"Reset every calibration folder to the EE default?{Environment.NewLine}{Environment.NewLine}Plots: {Calibration.DefaultPath(FolderIndex.PLOTS, m_model.WorkPath)}{Environment.NewLine}Exported Data: {Calibration.DefaultPath(FolderIndex.EXPORT, m_model.WorkPath)}{Environment.NewLine}Statistics: {Calibration.DefaultPath(FolderIndex.STATS, m_model.WorkPath)}",
                "Use Default Folders", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            Calibration.SetDefaultPaths(FilePaths, m_model.WorkPath);
            UpdateFolderIndicators();
        }

        /// <summary>
        /// Picks the statistics folder with a file dialog. Names are not validated and the file
        /// need not exist, so the user can accept the placeholder name in any folder; only the
        /// directory part of the result is kept.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                // The folder is created first so the dialog can open inside it.
                if (!Directory.Exists(this.FilePaths[(int)FolderIndex.STATS]))
                    CommonLib.CreateDirectory(this.FilePaths[(int)FolderIndex.STATS]);
                dlg.InitialDirectory = this.FilePaths[(int)FolderIndex.STATS];
                // This placeholder fills the name box. Path.GetDirectoryName drops it afterwards,
                // so C:\run\stats\Folder Selection becomes C:\run\stats.
                dlg.FileName = "Folder Selection";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Storing the folder changes only the form's array; the model receives it when
                    // ApplySettings runs.
                    this.FilePaths[(int)FolderIndex.STATS] = Path.GetDirectoryName(dlg.FileName);
                    UpdateFolderIndicators();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a folder that cannot be created, is shown as an error box,
                // and the path entry is not replaced.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uses the same folder-picking steps as btnBrowse_Click, but with a save dialog, for the
        /// plots folder.
        /// </summary>
        private void btnBrowsePlot_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if (!Directory.Exists(this.FilePaths[(int)FolderIndex.PLOTS]))
                    CommonLib.CreateDirectory(this.FilePaths[(int)FolderIndex.PLOTS]);
                dlg.InitialDirectory = this.FilePaths[(int)FolderIndex.PLOTS];
                dlg.FileName = "Save Folder";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.FilePaths[(int)FolderIndex.PLOTS] = Path.GetDirectoryName(dlg.FileName);
                    UpdateFolderIndicators();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uses the same folder-picking steps with a save dialog, for the exported data folder.
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if (!Directory.Exists(this.FilePaths[(int)FolderIndex.EXPORT]))
                    CommonLib.CreateDirectory(this.FilePaths[(int)FolderIndex.EXPORT]);
                dlg.InitialDirectory = this.FilePaths[(int)FolderIndex.EXPORT];
                dlg.FileName = "Save Folder";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.FilePaths[(int)FolderIndex.EXPORT] = Path.GetDirectoryName(dlg.FileName);
                    UpdateFolderIndicators();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the saved-plot editor on the model's 2DH list. On OK the edited list replaces the
        /// model's list and the count is refreshed; Cancel keeps the old list.
        /// </summary>
        private void btnEdit2DH_Click(object sender, EventArgs e)
        {
            frmSavedPlots frm = new frmSavedPlots(this, m_model, SavedPlotType.View2DH, m_model.SavedPlots_2DH);
            frm.EEFilter = "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*";
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_model.SavedPlots_2DH = frm.SavedPlots;
                txtCnt2DH.Text = this.m_model.SavedPlots_2DH.Count.ToString();
            }
        }

        /// <summary>
        /// Opens the saved-plot editor on the model's 2DV list with the .vsl filter. On OK the
        /// edited list is stored and the count box is updated.
        /// </summary>
        private void btnEdit2DV_Click(object sender, EventArgs e)
        {
            frmSavedPlots frm = new frmSavedPlots(this, m_model, SavedPlotType.View2DV, m_model.SavedPlots_2DV);
            m_model.SavedPlots_2DV = frm.SavedPlots;
            frm.EEFilter = "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*";
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_model.SavedPlots_2DV = frm.SavedPlots;
                txtCnt2DV.Text = this.m_model.SavedPlots_2DV.Count.ToString();
            }
        }

        /// <summary>
        /// Opens the saved-plot editor on the model's longitudinal profile list with the .lpl
        /// filter. On OK the edited list is stored and counted.
        /// </summary>
        private void btnEditLP_Click(object sender, EventArgs e)
        {
            frmSavedPlots frm = new frmSavedPlots(this, m_model, SavedPlotType.LongitudinalProfile, m_model.SavedPlots_LP);
            frm.EEFilter = "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_model.SavedPlots_LP = frm.SavedPlots;
                txtCntLP.Text = this.m_model.SavedPlots_LP.Count.ToString();
            }
        }

        /// <summary>
        /// Exports each used 2DV saved plot through one hidden frmPlot2DVView, which is reused for
        /// every plot and closed at the end. Each layout is loaded, set to its saved time, sized to
        /// its chart and written as &lt;name&gt;_2DV.png in the plots folder.
        /// </summary>
        private void btnGenPlots2DV_Click(object sender, EventArgs e)
        {
            frmPlot2DVView frm = new frmPlot2DVView(this, m_model, m_model.Manager);
            Cursor = Cursors.WaitCursor;
            IODiagnostic.Instance.SetText("Generating 2DV Plots...");
            // The form is not shown since its size is adjusted to the image and auto-export is generating the image.
            frm.Hide();
            // The array is sized from the enum so every option has a slot. Here only AddingSeries
            // and EditingLayout are true, while the LP export reads three of the flags from the
            // model.
            bool[] loadLayoutOptions = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            loadLayoutOptions[(int)LoadLayoutOptions.AddingSeries] = true;
            loadLayoutOptions[(int)LoadLayoutOptions.UpdatingSeries] = false;
            loadLayoutOptions[(int)LoadLayoutOptions.ChangeSeries] = false;
            loadLayoutOptions[(int)LoadLayoutOptions.DeletingSeries] = false;
            loadLayoutOptions[(int)LoadLayoutOptions.EditingLayout] = true;
            foreach (SavedPlot item in m_model.SavedPlots_2DV)
            {
                // Plots that are switched off, or whose layout file is missing, are skipped
                // without a message.
                if (item.IsUsed == true && File.Exists(item.FileData) == true)
                {
                    // The using block closes the ini file once the layout and time are applied,
                    // before sizing and export.
                    using (var iniFile = new IniFile(item.FileData))
                    {
                        IODiagnostic.Instance.SetText($"Loading 2DV Plots: {Path.GetFileName(item.FileData)}");
                        frm.ReadIniFile(iniFile, "2DVView", loadLayoutOptions);
                        // item.Time is counted in days after the model's base date; 1.5, for
                        // example, gives the base date plus 36 hours.
                        frm.SetTime(false, m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(item.Time));
                    }

                    // The form is the chart size plus fixed borders: 16 px wider, and 171 px
                    // taller without a parent or 120 px taller with one. An 800 x 600 chart alone
                    // gives 816 x 771.
                    if (frm.Parent == null)
                        frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 120 + 51);
                    else
                        frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 69 + 51);

                    // The file name is the saved plot name with _2DV.png appended, placed in the
                    // plots folder.
                    var imageExportPath = Path.Combine(FilePaths[(int)FolderIndex.PLOTS], item.Name + "_2DV.png");
                    frm.ExportImage(imageExportPath);
                }
            }
            frm.Close();
            IODiagnostic.Instance.SetText("");
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Creates a new frmView2D for each used 2DH plot whose file exists. The LoadIniFile result
        /// decides whether the view is shown, set to its time and exported; it is closed either
        /// way, so no views stay open.
        /// </summary>
        private void btnGenPlots_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            bool isOK = false;
            foreach (SavedPlot item in m_model.SavedPlots_2DH)
            {
                if (item.IsUsed == true && File.Exists(item.FileData) == true)
                {
                    frmView2D frm = new frmView2D(this, m_model.Manager);
                    frm.timeControl1_GlobalCheck(null, null); //Sets global.
                    // The result is taken inside the using block, so the ini file is closed before
                    // the form is shown.
                    isOK = false; using (var iniFile = new IniFile(item.FileData)) { isOK = frm.LoadIniFile(iniFile, "View2D", false, true, false); }
                    if (isOK == true)
                    {
                        frm.StartPosition = FormStartPosition.Manual;
                        // Here the time is set before Show, using the same days-after-base-date
                        // rule as the 2DV export.
                        frm.UpdateTime(true, m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(item.Time), false); //set time.
                        frm.Show();
                        // The name passes through FileEE.AddPlotSuffix before it is joined to the
                        // plots folder.
                        string path = Path.Combine(FilePaths[(int)FolderIndex.PLOTS], FileEE.AddPlotSuffix(item.Name + ".png"));
                        frm.AutoExport(path); //calls export
                        frm.Close();
                    }
                    else { frm.Close(); }
                }
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens the saved-plot editor on the model's 3D list with the .3dl filter. On OK the
        /// edited list is stored and counted.
        /// </summary>
        private void btnEdit3D_Click(object sender, EventArgs e)
        {
            frmSavedPlots frm = new frmSavedPlots(this, m_model, SavedPlotType.View3D, m_model.SavedPlots_3D);
            frm.EEFilter = "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*";

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_model.SavedPlots_3D = frm.SavedPlots;
                txtCnt3D.Text = this.m_model.SavedPlots_3D.Count.ToString();
            }
        }

        /// <summary>
        /// Follows the same create, load, show, export and close steps as the 2DH export. The
        /// differences are that the time is set after Show and the handler's own sender and
        /// arguments go to timeControl1_GlobalCheck.
        /// </summary>
        private void btnGenPlots3D_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            bool isOK = false;
            foreach (SavedPlot item in m_model.SavedPlots_3D)
            {
                if (item.IsUsed == true && File.Exists(item.FileData) == true)
                {
                    frmView3D frm = new frmView3D(this, m_model.Manager);
                    frm.timeControl1_GlobalCheck(sender, e); //Sets global.
                    frm.StartPosition = FormStartPosition.Manual;
                    // As in the 2DH export, the ini file is closed before the view is shown or
                    // exported.
                    isOK = false; using (var iniFile = new IniFile(item.FileData)) { isOK = frm.LoadIniFile(iniFile, "3DView", false, true); }
                    if (isOK == true)
                    {
                        frm.StartPosition = FormStartPosition.Manual;
                        frm.Show();
                        frm.SetTime(m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(item.Time));
                        string path = Path.Combine(FilePaths[(int)FolderIndex.PLOTS], FileEE.AddPlotSuffix(item.Name + ".png"));
                        frm.AutoExport(path); //calls export
                        frm.Close();
                    }
                    else { frm.Close(); }
                }
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// This is the main generate path. It applies and saves the settings, makes sure model
        /// times are available, runs the selected generators with the form's folders, restores the
        /// model's paths, and reports where output went.
        /// </summary>
        private void btnAutoGen_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // Applying first means the model and the public fields hold what the form shows before
            // any generator reads them.
            ApplySettings();
            EE_Calibration.WriteAutoGenerateSettings(m_model);

            //Pass optinos into the form and call save data.
            bool[] saveOpts = new bool[] { this.chkPlots.Checked, this.chkExportedData.Checked, this.chkUseExsitingData.Checked, this.chkReports.Checked, this.chkSavedPlots.Checked, this.chkMultiColumn.Checked };

            // Model output is re-read when a reload was requested or the results are not ready:
            // check output, activate quantities, then read times.
            if (Reload || !m_model.Results.IsOutputWSReady)
            {
                m_model.CheckOutput();
                m_model.ActivateQuantities();
                m_model.Results.ReadTimes(false);
            }

            //If not using existing model extraction data (checkbox), confirm that model output exists (i.e. times from results > 1).
            if (!saveOpts[(int)PlotGeneration.UseExistingModelExtraction])
            {
                if (m_model.Results.Times == null || m_model.Results.Times.Length < 1)
                {
                    Cursor = Cursors.Default;
                    DialogService.Show($"No EFDC+ model output was found for model run '{m_model.RunID}'.\n\nThe calibration plots would contain the observed data only, so nothing was generated.",
                        "No Model Output", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The model's paths are saved and swapped for a copy of the form's paths while the
            // generators run, then put back from the saved copy at the end.
            string[] FilePath = m_model.Calibration.Calib_Paths.DeepClone<string[]>();
            m_model.Calibration.Calib_Paths = this.FilePaths.DeepClone<string[]>();

            if (this.CalPlots[(int)CalibrationType.TS])
                EE_Calibration.GenAutoPlot_TS(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt, false);

            // CP reloads only when Reload is set and TS is not part of this run. With both ticked,
            // TS gets true and CP gets false, so only the TS call reloads.
            if (CalPlots[(int)CalibrationType.CP])
                EE_Calibration.GenAutoPlot_CP(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload && !this.CalPlots[(int)CalibrationType.TS], this.FileOpt, false);
            if (this.CalPlots[(int)CalibrationType.HF])
                EE_Calibration.GenAutoPlot_HF(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt, false);
            if (this.CalPlots[(int)CalibrationType.FX])
                EE_Calibration.GenAutoPlot_FX(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt, false);
            // CR and CRProfile both come from the single cruise check box. With it ticked and
            // Reload set, CR reloads and CRProfile does not.
            if (this.CalPlots[(int)CalibrationType.CR])
                EE_Calibration.GenAutoPlot_CR(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt, false);
            if (this.CalPlots[(int)CalibrationType.CRP])
                EE_Calibration.GenAutoPlot_CRProfile(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload && !this.CalPlots[(int)CalibrationType.CR], this.FileOpt, false);
            if (this.CalPlots[(int)CalibrationType.VP])
                EE_Calibration.GenAutoPlot_VP(this, m_model, saveOpts, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt, false);

            // Position 4 is chkSavedPlots. When it is ticked, all four saved-plot kinds are
            // generated, each with the same paths, flags, reload value and file option.
            if (saveOpts[4])
            {
                EE_Calibration.GenAutoSP_2DH(this, m_model, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt);
                EE_Calibration.GenAutoSP_3D(this, m_model, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt);
                EE_Calibration.GenAutoSP_2DV(this, m_model, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt);
                EE_Calibration.GenAutoSP_LP(this, m_model, this.FilePaths, this.ErrorFlags, this.Reload, this.FileOpt);
            }

            // Restores the paths saved before generation.
            m_model.Calibration.Calib_Paths = FilePath.DeepClone<string[]>();
            Cursor = Cursors.Default;

            // List just the plot types that were generated, joined into a readable, ordered sentence.
            string selectedPlotTypes = string.Join(", ", grpPlots.Controls.OfType<CheckBox>()
                .Where(c => int.TryParse((string)c.Tag, out int i) && i < CalPlots.Length && CalPlots[i])
                .OrderBy(c => c.TabIndex)
                .Select(c => c.Text));

            // The summary names the generated types: the boxes whose Tag index is set in CalPlots,
            // ordered by TabIndex and joined with commas. TS and VP, for example, give "Time
            // Series, Vertical Profile". Cruise is listed once because only its CRP box exists.
            string Message = "Generated calibration plots and statistics for Model Run: '" + m_model.RunID + "'\n\n";
            if (selectedPlotTypes.Length > 0)
                Message += "Plot Types: " + selectedPlotTypes + "\n\n";
            // A line is added for each output folder used, with blank lines only between sections
            // that are present. With plots and reports on and data off, one blank line separates
            // the plots line from the reports line.
            if (saveOpts[(int)PlotGeneration.JPGImage])
            {
                Message += $"Exported Plots to: '{FilePaths[(int)FolderIndex.PLOTS]}'\n";
                if (saveOpts[(int)PlotGeneration.CalibData] || saveOpts[(int)PlotGeneration.ErrStastics])
                    Message += "\n";
            }
            if (saveOpts[(int)PlotGeneration.CalibData])
            {
                Message += $"Exported Data to: '{FilePaths[(int)FolderIndex.EXPORT]}'\n";
                if (saveOpts[(int)PlotGeneration.ErrStastics])
                    Message += "\n";
            }
            if (saveOpts[(int)PlotGeneration.ErrStastics])
            {
                Message += $"Exported Reports to: '{FilePaths[(int)FolderIndex.STATS]}'\n";
            }
            DialogService.Show(Message);
        }

        /// <summary>
        /// Uses the same hidden-form export as the 2DV handler. The first three load options come
        /// from the model's LayoutOpts, and the file names pass through FileEE.AddPlotSuffix.
        /// </summary>
        private void btnGenPlotsLP_Click(object sender, EventArgs e)
        {
            frmPlotLP frm = new frmPlotLP(this, m_model, m_model.Manager);
            Cursor = Cursors.WaitCursor;
            IODiagnostic.Instance.SetText("Generating LP Plots...");
            // The form is not shown since its size is adjusted to the image and auto-export is generating the image.
            frm.Hide();
            bool[] loadLayoutOptions = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            loadLayoutOptions[(int)LoadLayoutOptions.AddingSeries] = m_model.Calibration.LayoutOpts[0];
            loadLayoutOptions[(int)LoadLayoutOptions.UpdatingSeries] = m_model.Calibration.LayoutOpts[1];
            loadLayoutOptions[(int)LoadLayoutOptions.ChangeSeries] = m_model.Calibration.LayoutOpts[2];
            loadLayoutOptions[(int)LoadLayoutOptions.DeletingSeries] = false;
            loadLayoutOptions[(int)LoadLayoutOptions.EditingLayout] = true;
            foreach (SavedPlot item in m_model.SavedPlots_LP)
            {
                if (item.IsUsed == true && File.Exists(item.FileData) == true)
                {
                    using (var iniFile = new IniFile(item.FileData))
                    {
                        IODiagnostic.Instance.SetText($"Loading LP Plots: {Path.GetFileName(item.FileData)}");
                        frm.ReadIniFile(iniFile, "LProfile", loadLayoutOptions);
                        frm.SetTime(false, m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(item.Time));
                    }

                    if (frm.Parent == null)
                        frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 120 + 51);
                    else
                        frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 69 + 51);

                    var imageExportPath = Path.Combine(FilePaths[(int)FolderIndex.PLOTS], FileEE.AddPlotSuffix(item.Name + ".png"));
                    frm.ExportImage(imageExportPath);
                }
            }
            IODiagnostic.Instance.SetText("");
            frm.Close();
            Cursor = Cursors.Default;
        }
        /// <summary>
        /// The report format, statistics options and report folder only matter when reports are on,
        /// so they are enabled only while this box is ticked.
        /// </summary>
        private void chkReports_CheckedChanged(object sender, EventArgs e)
        {
            bool bChecked = chkReports.Checked;
            rbnHtm.Enabled = bChecked;
            rbntxt.Enabled = bChecked;
            btnStats.Enabled = bChecked;
            btnBrowse.Enabled = bChecked;
        }

        private void groupBox1_Paint(object sender, PaintEventArgs e)
        {
            // On every paint of groupBox1, the group's Graphics and the two check boxes are passed
            // to DependencyElbow.Draw.
            DependencyElbow.Draw(e.Graphics, chkExportedData, chkMultiColumn);
        }

        /// <summary>
        /// Multi-column and the data folder button apply only while exported data is on.
        /// </summary>
        private void chkExportedData_CheckedChanged(object sender, EventArgs e)
        {
            bool bChecked = chkExportedData.Checked;
            chkMultiColumn.Enabled = bChecked;
            btnBrowseData.Enabled = bChecked;
        }

        private void btnGraphicOpts_Click(object sender, EventArgs e)
        {
            string ext = FileEE.PlotExtention;
            string Message = "(*.emf, *.png, *.jpg, *.bmp, *.gif) | *.emf";
            InputBoxResult result = InputBox.Show($"Enter the extention of plotting file: \n{Message}", "Export Graphic Options", FileEE.PlotExtention.ToLower());
            if (result.ReturnCode == DialogResult.OK)
            {
                FileEE.PlotExtention = result.Text;
                ext = FileEE.PlotExtention.ToLower();
                switch (ext)
                {
                    case ".emf":
                    case ".png":
                    case ".jpg":
                    case ".bmp":
                    case ".gif":
                        break;
                    default:
                        FileEE.PlotExtention = ".png";
                        break;
                }
            }
        }

        #region Events
        /// <summary>
        /// The combo is a DropDownList holding the five extensions, so only listed values reach
        /// FileEE.PlotExtention.
        /// </summary>
        private void cbxFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            FileEE.PlotExtention = cbxFileType.Text;
        }

        /// <summary>
        /// Runs after focus leaves the box. The value is stored and read back, and if
        /// FileEE.PlotSuffix kept a different value, the box is updated to match.
        /// </summary>
        private void txtSuffix_Validated(object sender, EventArgs e)
        {
            FileEE.PlotSuffix = txtSuffix.Text;
            if (txtSuffix.Text != FileEE.PlotSuffix)
            {
                //Make sure txt contains the corrected value.
                txtSuffix.Text = FileEE.PlotSuffix;
            }
        }
        /// <summary>
        /// The flag dialog receives ErrorFlags and StatFormats.
        /// </summary>
        private void btnStats_Click(object sender, EventArgs e)
        {
            //Open frm that allows user to pick which flags.
            frmErrorStatFlags frm = new frmErrorStatFlags(ErrorFlags, StatFormats);
            Utilities.SetControlCenter(this, frm);
            // The value and date formats chosen are kept for the statistics reports.
            if (frm.ShowDialog() == DialogResult.OK)
                StatFormats = frm.GetFormats();
        }

        /// <summary>
        /// The plots folder button is enabled only while defined plots are being generated.
        /// </summary>
        private void chkPlots_CheckedChanged(object sender, EventArgs e)
        {
            bool bChecked = chkPlots.Checked;
            btnBrowsePlot.Enabled = bChecked;
        }

        private void chkSavedPlots_CheckedChanged(object sender, EventArgs e)
        {
            bool bChecked = chkSavedPlots.Checked;
            grp2DH.Enabled = bChecked;
            grp3D.Enabled = bChecked;
            grp2DV.Enabled = bChecked;
            grpLP.Enabled = bChecked;
        }
        #endregion Events
        #endregion Control Events

        //Show HTML Help File
        private void frmReportsOpts_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmReportsOpts_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the request handled keeps F1 help from passing on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Uses the same folder-picking steps for the folder of existing model extractions.
        /// </summary>
        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if (!Directory.Exists(this.FilePaths[(int)FolderIndex.DataImport]))
                    CommonLib.CreateDirectory(this.FilePaths[(int)FolderIndex.DataImport]);
                dlg.InitialDirectory = this.FilePaths[(int)FolderIndex.DataImport];
                dlg.FileName = "Save Folder";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.FilePaths[(int)FolderIndex.DataImport] = Path.GetDirectoryName(dlg.FileName);
                    UpdateFolderIndicators();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void chkCalVP_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chkCalFX_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chkCalHF_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chkCalCRP_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The dialog starts at the file named in the box if that file exists; otherwise it starts
        /// at CalTS_Layout.cts appended to the plots folder path. Only an existing .cts file can be
        /// picked. The chosen name goes into the box, and its TextChanged handler recolours it.
        /// </summary>
        private void btnBrowseTSLayout_Click(object sender, EventArgs e)
        {

            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Time Series Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalTS_Layout (*.cts)|*.cts";
                String tmp = this.FilePaths[(int)FolderIndex.PLOTS] + "CalTS_Layout.cts";

                //check to see if the current calib layout file exists - if it does, use that for the new dialog - if not, use default
                if (txtTSLayout.Text.Trim().Count() > 0)
                {
                    if (File.Exists(txtTSLayout.Text))
                    {
                        dlg.FileName = txtTSLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = tmp;
                    }
                }
                else
                {
                    dlg.FileName = tmp;
                }
                // The starting folder is the directory part of whichever name was chosen above.
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtTSLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same steps as btnBrowseTSLayout_Click, for the correlation layout (*.ccp, default
        /// CalCP_Layout.ccp).
        /// </summary>
        private void btnBrowseCPLayout_Click(object sender, EventArgs e)
        {

            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Correlation Plots Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalCP_Layout (*.ccp)|*.ccp";
                string tmp = this.FilePaths[(int)FolderIndex.PLOTS] + "CalCP_Layout.ccp";

                //check to see if the current calib layout file exists - if it does, use that for the new dialog - if not, use default
                if (txtCPLayout.Text.Trim().Count() > 0)
                {
                    if (File.Exists(txtCPLayout.Text))
                    {
                        dlg.FileName = txtCPLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = tmp;
                    }
                }
                else
                {
                    dlg.FileName = tmp;
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtCPLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same steps as btnBrowseTSLayout_Click, for the vertical profile layout (*.cvp, default
        /// CalVP_Layout.cvp).
        /// </summary>
        private void btnBrowseVPLayout_Click(object sender, EventArgs e)
        {

            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Vertical Profile Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalVP_Layout (*.cvp)|*.cvp";
                string tmp = this.FilePaths[(int)FolderIndex.PLOTS] + "CalVP_Layout.cvp";

                //check to see if the current calib layout file exists - if it does, use that for the new dialog - if not, use default
                if (txtVPLayout.Text.Trim().Count() > 0)
                {
                    if (File.Exists(txtVPLayout.Text))
                    {
                        dlg.FileName = txtVPLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = tmp;
                    }
                }
                else
                {
                    dlg.FileName = tmp;
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtVPLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same steps as btnBrowseTSLayout_Click, for the discharge/flux layout (*.cfx, default
        /// CalFX_Layout.cfx).
        /// </summary>
        private void btnBrowseFXLayout_Click(object sender, EventArgs e)
        {

            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Discharge/Flux Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalFX_Layout (*.cfx)|*.cfx";
                String tmp = this.FilePaths[(int)FolderIndex.PLOTS] + "CalFX_Layout.cfx";

                //check to see if the current calib layout file exists - if it does, use that for the new dialog - if not, use default
                if (txtFXLayout.Text.Trim().Count() > 0)
                {
                    if (File.Exists(txtFXLayout.Text))
                    {
                        dlg.FileName = txtFXLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = tmp;
                    }
                }
                else
                {
                    dlg.FileName = tmp;
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtFXLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same steps as btnBrowseTSLayout_Click, for the high frequency layout (*.chf, default
        /// CalHF_Layout.chf).
        /// </summary>
        private void btnBrowseHFLayout_Click(object sender, EventArgs e)
        {
            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration High Frequency Time Series Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalHF_Layout (*.chf)|*.chf";
                string tmp = this.FilePaths[(int)FolderIndex.PLOTS] + "CalHF_Layout.chf";

                //check to see if the current calib layout file exists - if it does, use that for the new dialog - if not, use default
                if (txtHFLayout.Text.Trim().Count() > 0)
                {
                    if (File.Exists(txtHFLayout.Text))
                    {
                        dlg.FileName = txtHFLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = tmp;
                    }
                }
                else
                {
                    dlg.FileName = tmp;
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtHFLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same steps as btnBrowseTSLayout_Click, for the cruise profile layout (*.crp, default
        /// CalCRP_Layout.crp).
        /// </summary>
        private void btnBrowseCRLayout_Click(object sender, EventArgs e)
        {

            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Cruise Profile Plots Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalCRP_Layout (*.crp)|*.crp";
                string tmp = this.FilePaths[(int)FolderIndex.PLOTS] + "CalCRP_Layout.crp";

                //check to see if the current calib layout file exists - if it does, use that for the new dialog - if not, use default
                if (txtCRLayout.Text.Trim().Count() > 0)
                {
                    if (File.Exists(txtCRLayout.Text))
                    {
                        dlg.FileName = txtCRLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = tmp;
                    }
                }
                else
                {
                    dlg.FileName = tmp;
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtCRLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Container that owns toolTip1; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cbxFileType;
        private System.Windows.Forms.TextBox txtSuffix;
        private System.Windows.Forms.Label lblSuffix;
        /// <summary>
        /// Its direct CheckBox children are the plot-type boxes whose Tags are read by SetControls,
        /// GetCalPlots and the generate summary. The layout boxes sit one level down, in groupBox2.
        /// </summary>
        private System.Windows.Forms.GroupBox grpPlots;
        private System.Windows.Forms.CheckBox chkCalCR;
        private System.Windows.Forms.CheckBox chkCalTS;
        private System.Windows.Forms.CheckBox chkCalCP;
        private System.Windows.Forms.CheckBox chkCalVP;
        private System.Windows.Forms.CheckBox chkCalFX;
        private System.Windows.Forms.CheckBox chkCalHF;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnAutoGen;
        private System.Windows.Forms.GroupBox grpReports;
        private System.Windows.Forms.RadioButton rbntxt;
        private System.Windows.Forms.RadioButton rbnHtm;
        private System.Windows.Forms.CheckBox chkReports;
        private System.Windows.Forms.Button btnStats;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkMultiColumn;
        private System.Windows.Forms.CheckBox chkPlots;
        private System.Windows.Forms.CheckBox chkUseExsitingData;
        private System.Windows.Forms.CheckBox chkExportedData;
        private System.Windows.Forms.Button btnBrowseData;
        private System.Windows.Forms.Button btnBrowsePlot;
        /// <summary>
        /// Folder mark labels that SetFolderIndicator fills with a symbol, colour and tooltip.
        /// </summary>
        private System.Windows.Forms.Label lblFolderStats;
        private System.Windows.Forms.Label lblFolderPlots;
        private System.Windows.Forms.Label lblFolderExport;
        private System.Windows.Forms.Label lblFolderImport;
        private System.Windows.Forms.Button btnDefaultFolders;
        private System.Windows.Forms.CheckBox chkReload;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox chkSavedPlots;
        private System.Windows.Forms.GroupBox grpLP;
        private System.Windows.Forms.Button btnGenPlotsLP;
        private System.Windows.Forms.Button btnEditLP;
        private System.Windows.Forms.TextBox txtCntLP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox grp2DV;
        private System.Windows.Forms.Button btnGenPlots2DV;
        private System.Windows.Forms.Button btnEdit2DV;
        private System.Windows.Forms.TextBox txtCnt2DV;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grp3D;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnGenPlots3D;
        private System.Windows.Forms.Button btnEdit3D;
        private System.Windows.Forms.TextBox txtCnt3D;
        private System.Windows.Forms.GroupBox grp2DH;
        private System.Windows.Forms.Button btnGenPlots;
        private System.Windows.Forms.Button btnEdit2DH;
        private System.Windows.Forms.TextBox txtCnt2DH;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnBrowseImport;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtCRLayout;
        private System.Windows.Forms.Button btnBrowseCRLayout;
        private System.Windows.Forms.TextBox txtHFLayout;
        private System.Windows.Forms.Button btnBrowseHFLayout;
        private System.Windows.Forms.TextBox txtFXLayout;
        private System.Windows.Forms.Button btnBrowseFXLayout;
        private System.Windows.Forms.TextBox txtVPLayout;
        private System.Windows.Forms.Button btnBrowseVPLayout;
        private System.Windows.Forms.TextBox txtCPLayout;
        private System.Windows.Forms.Button btnBrowseCPLayout;
        private System.Windows.Forms.TextBox txtTSLayout;
        private System.Windows.Forms.Button btnBrowseTSLayout;

        /// <summary>
        /// When called with disposing true, releases the component container and the tooltip it
        /// owns, then disposes the base form.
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
        /// Designer layout that the code depends on: the six plot-type boxes carry Tags 0, 1, 2, 3,
        /// 5 and 6; all six layout boxes share LayoutFile_TextChanged; btnOK and btnCancel carry
        /// DialogResults that close the form; chkMultiColumn starts disabled until SetControls
        /// applies the exported-data state.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoGenerate));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbxFileType = new System.Windows.Forms.ComboBox();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.chkReload = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.btnBrowsePlot = new System.Windows.Forms.Button();
            this.btnDefaultFolders = new System.Windows.Forms.Button();
            this.txtCRLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseCRLayout = new System.Windows.Forms.Button();
            this.txtHFLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseHFLayout = new System.Windows.Forms.Button();
            this.txtFXLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseFXLayout = new System.Windows.Forms.Button();
            this.txtVPLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseVPLayout = new System.Windows.Forms.Button();
            this.txtCPLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseCPLayout = new System.Windows.Forms.Button();
            this.txtTSLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseTSLayout = new System.Windows.Forms.Button();
            this.txtSuffix = new System.Windows.Forms.TextBox();
            this.chkUseExsitingData = new System.Windows.Forms.CheckBox();
            this.chkExportedData = new System.Windows.Forms.CheckBox();
            this.lblSuffix = new System.Windows.Forms.Label();
            this.lblFolderStats = new System.Windows.Forms.Label();
            this.lblFolderPlots = new System.Windows.Forms.Label();
            this.lblFolderExport = new System.Windows.Forms.Label();
            this.lblFolderImport = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAutoGen = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grpPlots = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkCalCR = new System.Windows.Forms.CheckBox();
            this.chkCalTS = new System.Windows.Forms.CheckBox();
            this.chkCalCP = new System.Windows.Forms.CheckBox();
            this.chkCalVP = new System.Windows.Forms.CheckBox();
            this.chkCalFX = new System.Windows.Forms.CheckBox();
            this.chkCalHF = new System.Windows.Forms.CheckBox();
            this.grpReports = new System.Windows.Forms.GroupBox();
            this.rbntxt = new System.Windows.Forms.RadioButton();
            this.rbnHtm = new System.Windows.Forms.RadioButton();
            this.chkReports = new System.Windows.Forms.CheckBox();
            this.btnStats = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkPlots = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnBrowseImport = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.chkSavedPlots = new System.Windows.Forms.CheckBox();
            this.grpLP = new System.Windows.Forms.GroupBox();
            this.btnGenPlotsLP = new System.Windows.Forms.Button();
            this.btnEditLP = new System.Windows.Forms.Button();
            this.txtCntLP = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.grp2DV = new System.Windows.Forms.GroupBox();
            this.btnGenPlots2DV = new System.Windows.Forms.Button();
            this.btnEdit2DV = new System.Windows.Forms.Button();
            this.txtCnt2DV = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.grp3D = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnGenPlots3D = new System.Windows.Forms.Button();
            this.btnEdit3D = new System.Windows.Forms.Button();
            this.txtCnt3D = new System.Windows.Forms.TextBox();
            this.grp2DH = new System.Windows.Forms.GroupBox();
            this.btnGenPlots = new System.Windows.Forms.Button();
            this.btnEdit2DH = new System.Windows.Forms.Button();
            this.txtCnt2DH = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.statusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.grpPlots.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpReports.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpLP.SuspendLayout();
            this.grp2DV.SuspendLayout();
            this.grp3D.SuspendLayout();
            this.grp2DH.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 20000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // cbxFileType
            // 
            this.cbxFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFileType.FormattingEnabled = true;
            this.cbxFileType.Items.AddRange(new object[] {
            ".emf",
            ".png",
            ".jpg",
            ".bmp",
            ".gif"});
            this.cbxFileType.Location = new System.Drawing.Point(145, 55);
            this.cbxFileType.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFileType.Name = "cbxFileType";
            this.cbxFileType.Size = new System.Drawing.Size(78, 23);
            this.cbxFileType.TabIndex = 62;
            this.toolTip1.SetToolTip(this.cbxFileType, "Export Graphic Options: Extention of plotting file");
            this.cbxFileType.SelectedIndexChanged += new System.EventHandler(this.cbxFileType_SelectedIndexChanged);
            // 
            // chkMultiColumn
            // 
            this.chkMultiColumn.AutoSize = true;
            this.chkMultiColumn.Enabled = false;
            this.chkMultiColumn.Location = new System.Drawing.Point(603, 110);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 63;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Export one file per station, with the data and model values as side-by-side columns.\r\nLeave it off to export one file per plot instead, holding each chart as it is drawn.");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // chkReload
            // 
            this.chkReload.AutoSize = true;
            this.chkReload.Location = new System.Drawing.Point(12, 25);
            this.chkReload.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReload.Name = "chkReload";
            this.chkReload.Size = new System.Drawing.Size(179, 19);
            this.chkReload.TabIndex = 41;
            this.chkReload.Tag = "8";
            this.chkReload.Text = "Reload Data && Model Results";
            this.toolTip1.SetToolTip(this.chkReload, resources.GetString("chkReload.ToolTip"));
            this.chkReload.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(854, 26);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(103, 27);
            this.btnBrowse.TabIndex = 26;
            this.btnBrowse.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowse, "Change Exported Report Path");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnBrowseData
            // 
            this.btnBrowseData.Location = new System.Drawing.Point(854, 81);
            this.btnBrowseData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseData.Name = "btnBrowseData";
            this.btnBrowseData.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseData.TabIndex = 4;
            this.btnBrowseData.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseData, "Change Exported Data Path");
            this.btnBrowseData.UseVisualStyleBackColor = true;
            this.btnBrowseData.Click += new System.EventHandler(this.btnBrowseData_Click);
            // 
            // btnBrowsePlot
            // 
            this.btnBrowsePlot.Location = new System.Drawing.Point(854, 51);
            this.btnBrowsePlot.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowsePlot.Name = "btnBrowsePlot";
            this.btnBrowsePlot.Size = new System.Drawing.Size(103, 27);
            this.btnBrowsePlot.TabIndex = 2;
            this.btnBrowsePlot.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowsePlot, "Change Exported Plot Path");
            this.btnBrowsePlot.UseVisualStyleBackColor = true;
            this.btnBrowsePlot.Click += new System.EventHandler(this.btnBrowsePlot_Click);
            // 
            // btnDefaultFolders
            // 
            this.btnDefaultFolders.Location = new System.Drawing.Point(20, 5);
            this.btnDefaultFolders.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDefaultFolders.Name = "btnDefaultFolders";
            this.btnDefaultFolders.Size = new System.Drawing.Size(170, 27);
            this.btnDefaultFolders.TabIndex = 60;
            this.btnDefaultFolders.Text = "Use &Default Folders";
            this.toolTip1.SetToolTip(this.btnDefaultFolders, "Reset every calibration folder to the EE default under the model's working folder");
            this.btnDefaultFolders.UseVisualStyleBackColor = true;
            this.btnDefaultFolders.Click += new System.EventHandler(this.btnDefaultFolders_Click);
            // 
            // txtCRLayout
            // 
            this.txtCRLayout.Location = new System.Drawing.Point(10, 182);
            this.txtCRLayout.Name = "txtCRLayout";
            this.txtCRLayout.Size = new System.Drawing.Size(734, 23);
            this.txtCRLayout.TabIndex = 94;
            this.toolTip1.SetToolTip(this.txtCRLayout, "Layout file for cruise profile plots");
            this.txtCRLayout.TextChanged += new System.EventHandler(this.LayoutFile_TextChanged);
            // 
            // btnBrowseCRLayout
            // 
            this.btnBrowseCRLayout.Location = new System.Drawing.Point(752, 180);
            this.btnBrowseCRLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseCRLayout.Name = "btnBrowseCRLayout";
            this.btnBrowseCRLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseCRLayout.TabIndex = 95;
            this.btnBrowseCRLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseCRLayout, "Select a different folder to use for layout settings");
            this.btnBrowseCRLayout.UseVisualStyleBackColor = true;
            this.btnBrowseCRLayout.Click += new System.EventHandler(this.btnBrowseCRLayout_Click);
            // 
            // txtHFLayout
            // 
            this.txtHFLayout.Location = new System.Drawing.Point(10, 150);
            this.txtHFLayout.Name = "txtHFLayout";
            this.txtHFLayout.Size = new System.Drawing.Size(734, 23);
            this.txtHFLayout.TabIndex = 92;
            this.toolTip1.SetToolTip(this.txtHFLayout, "Layout file for high frequency time series plots");
            this.txtHFLayout.TextChanged += new System.EventHandler(this.LayoutFile_TextChanged);
            // 
            // btnBrowseHFLayout
            // 
            this.btnBrowseHFLayout.Location = new System.Drawing.Point(752, 148);
            this.btnBrowseHFLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseHFLayout.Name = "btnBrowseHFLayout";
            this.btnBrowseHFLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseHFLayout.TabIndex = 93;
            this.btnBrowseHFLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseHFLayout, "Select a different folder to use for layout settings");
            this.btnBrowseHFLayout.UseVisualStyleBackColor = true;
            this.btnBrowseHFLayout.Click += new System.EventHandler(this.btnBrowseHFLayout_Click);
            // 
            // txtFXLayout
            // 
            this.txtFXLayout.Location = new System.Drawing.Point(10, 118);
            this.txtFXLayout.Name = "txtFXLayout";
            this.txtFXLayout.Size = new System.Drawing.Size(734, 23);
            this.txtFXLayout.TabIndex = 90;
            this.toolTip1.SetToolTip(this.txtFXLayout, "Layou file for transect flows/fluxes");
            this.txtFXLayout.TextChanged += new System.EventHandler(this.LayoutFile_TextChanged);
            // 
            // btnBrowseFXLayout
            // 
            this.btnBrowseFXLayout.Location = new System.Drawing.Point(752, 116);
            this.btnBrowseFXLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseFXLayout.Name = "btnBrowseFXLayout";
            this.btnBrowseFXLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseFXLayout.TabIndex = 91;
            this.btnBrowseFXLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseFXLayout, "Select a different folder to use for layout settings");
            this.btnBrowseFXLayout.UseVisualStyleBackColor = true;
            this.btnBrowseFXLayout.Click += new System.EventHandler(this.btnBrowseFXLayout_Click);
            // 
            // txtVPLayout
            // 
            this.txtVPLayout.Location = new System.Drawing.Point(10, 86);
            this.txtVPLayout.Name = "txtVPLayout";
            this.txtVPLayout.Size = new System.Drawing.Size(734, 23);
            this.txtVPLayout.TabIndex = 88;
            this.toolTip1.SetToolTip(this.txtVPLayout, "Layout file for vertical profiles");
            this.txtVPLayout.TextChanged += new System.EventHandler(this.LayoutFile_TextChanged);
            // 
            // btnBrowseVPLayout
            // 
            this.btnBrowseVPLayout.Location = new System.Drawing.Point(752, 84);
            this.btnBrowseVPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseVPLayout.Name = "btnBrowseVPLayout";
            this.btnBrowseVPLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseVPLayout.TabIndex = 89;
            this.btnBrowseVPLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseVPLayout, "Select a different folder to use for layout settings");
            this.btnBrowseVPLayout.UseVisualStyleBackColor = true;
            this.btnBrowseVPLayout.Click += new System.EventHandler(this.btnBrowseVPLayout_Click);
            // 
            // txtCPLayout
            // 
            this.txtCPLayout.Location = new System.Drawing.Point(10, 54);
            this.txtCPLayout.Name = "txtCPLayout";
            this.txtCPLayout.Size = new System.Drawing.Size(734, 23);
            this.txtCPLayout.TabIndex = 86;
            this.toolTip1.SetToolTip(this.txtCPLayout, "Layout file for correlation plots");
            this.txtCPLayout.TextChanged += new System.EventHandler(this.LayoutFile_TextChanged);
            // 
            // btnBrowseCPLayout
            // 
            this.btnBrowseCPLayout.Location = new System.Drawing.Point(752, 52);
            this.btnBrowseCPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseCPLayout.Name = "btnBrowseCPLayout";
            this.btnBrowseCPLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseCPLayout.TabIndex = 87;
            this.btnBrowseCPLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseCPLayout, "Select a different folder to use for layout settings");
            this.btnBrowseCPLayout.UseVisualStyleBackColor = true;
            this.btnBrowseCPLayout.Click += new System.EventHandler(this.btnBrowseCPLayout_Click);
            // 
            // txtTSLayout
            // 
            this.txtTSLayout.Location = new System.Drawing.Point(10, 22);
            this.txtTSLayout.Name = "txtTSLayout";
            this.txtTSLayout.Size = new System.Drawing.Size(734, 23);
            this.txtTSLayout.TabIndex = 84;
            this.toolTip1.SetToolTip(this.txtTSLayout, "Layout file for time series plots");
            this.txtTSLayout.TextChanged += new System.EventHandler(this.LayoutFile_TextChanged);
            // 
            // btnBrowseTSLayout
            // 
            this.btnBrowseTSLayout.Location = new System.Drawing.Point(752, 20);
            this.btnBrowseTSLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseTSLayout.Name = "btnBrowseTSLayout";
            this.btnBrowseTSLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseTSLayout.TabIndex = 85;
            this.btnBrowseTSLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseTSLayout, "Select a different folder to use for layout settings");
            this.btnBrowseTSLayout.UseVisualStyleBackColor = true;
            this.btnBrowseTSLayout.Click += new System.EventHandler(this.btnBrowseTSLayout_Click);
            // 
            // txtSuffix
            // 
            this.txtSuffix.Location = new System.Drawing.Point(145, 86);
            this.txtSuffix.Name = "txtSuffix";
            this.txtSuffix.Size = new System.Drawing.Size(200, 23);
            this.txtSuffix.TabIndex = 63;
            this.toolTip1.SetToolTip(this.txtSuffix, resources.GetString("txtSuffix.ToolTip"));
            this.txtSuffix.Validated += new System.EventHandler(this.txtSuffix_Validated);
            // 
            // chkUseExsitingData
            // 
            this.chkUseExsitingData.AutoSize = true;
            this.chkUseExsitingData.Location = new System.Drawing.Point(583, 25);
            this.chkUseExsitingData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseExsitingData.Name = "chkUseExsitingData";
            this.chkUseExsitingData.Size = new System.Drawing.Size(185, 19);
            this.chkUseExsitingData.TabIndex = 58;
            this.chkUseExsitingData.Tag = "1";
            this.chkUseExsitingData.Text = "Use Existing Model Extractions";
            this.toolTip1.SetToolTip(this.chkUseExsitingData, resources.GetString("chkUseExsitingData.ToolTip"));
            this.chkUseExsitingData.UseVisualStyleBackColor = true;
            // 
            // chkExportedData
            // 
            this.chkExportedData.AutoSize = true;
            this.chkExportedData.Checked = true;
            this.chkExportedData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExportedData.Location = new System.Drawing.Point(583, 85);
            this.chkExportedData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkExportedData.Name = "chkExportedData";
            this.chkExportedData.Size = new System.Drawing.Size(129, 19);
            this.chkExportedData.TabIndex = 58;
            this.chkExportedData.Tag = "1";
            this.chkExportedData.Text = "Export Model Series";
            this.toolTip1.SetToolTip(this.chkExportedData, "Also write the plotted series to an ASCII .dat file, into the exported data folder set below.\r\nThe calibration definition forms share this setting, where it governs plots drawn by hand.");
            this.chkExportedData.UseVisualStyleBackColor = true;
            this.chkExportedData.CheckedChanged += new System.EventHandler(this.chkExportedData_CheckedChanged);
            // 
            // lblSuffix
            // 
            this.lblSuffix.AutoSize = true;
            this.lblSuffix.Location = new System.Drawing.Point(11, 90);
            this.lblSuffix.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSuffix.Name = "lblSuffix";
            this.lblSuffix.Size = new System.Drawing.Size(109, 15);
            this.lblSuffix.TabIndex = 4;
            this.lblSuffix.Text = "Exported File Suffix:";
            // 
            // lblFolderStats
            // 
            this.lblFolderStats.Font = new System.Drawing.Font("Segoe UI Symbol", 11F, System.Drawing.FontStyle.Bold);
            this.lblFolderStats.Location = new System.Drawing.Point(826, 26);
            this.lblFolderStats.Margin = new System.Windows.Forms.Padding(0);
            this.lblFolderStats.Name = "lblFolderStats";
            this.lblFolderStats.Size = new System.Drawing.Size(24, 27);
            this.lblFolderStats.TabIndex = 57;
            this.lblFolderStats.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFolderPlots
            // 
            this.lblFolderPlots.Font = new System.Drawing.Font("Segoe UI Symbol", 11F, System.Drawing.FontStyle.Bold);
            this.lblFolderPlots.Location = new System.Drawing.Point(826, 51);
            this.lblFolderPlots.Margin = new System.Windows.Forms.Padding(0);
            this.lblFolderPlots.Name = "lblFolderPlots";
            this.lblFolderPlots.Size = new System.Drawing.Size(24, 27);
            this.lblFolderPlots.TabIndex = 64;
            this.lblFolderPlots.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFolderExport
            // 
            this.lblFolderExport.Font = new System.Drawing.Font("Segoe UI Symbol", 11F, System.Drawing.FontStyle.Bold);
            this.lblFolderExport.Location = new System.Drawing.Point(826, 81);
            this.lblFolderExport.Margin = new System.Windows.Forms.Padding(0);
            this.lblFolderExport.Name = "lblFolderExport";
            this.lblFolderExport.Size = new System.Drawing.Size(24, 27);
            this.lblFolderExport.TabIndex = 65;
            this.lblFolderExport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFolderImport
            // 
            this.lblFolderImport.Font = new System.Drawing.Font("Segoe UI Symbol", 11F, System.Drawing.FontStyle.Bold);
            this.lblFolderImport.Location = new System.Drawing.Point(826, 21);
            this.lblFolderImport.Margin = new System.Windows.Forms.Padding(0);
            this.lblFolderImport.Name = "lblFolderImport";
            this.lblFolderImport.Size = new System.Drawing.Size(24, 27);
            this.lblFolderImport.TabIndex = 66;
            this.lblFolderImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, -2);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(989, 29);
            this.statusStrip.TabIndex = 59;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 24);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(718, 24);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 23);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(639, 5);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 43;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDefaultFolders);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnAutoGen);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 513);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(989, 37);
            this.panel1.TabIndex = 61;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(741, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 59;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAutoGen
            // 
            this.btnAutoGen.Location = new System.Drawing.Point(333, 5);
            this.btnAutoGen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAutoGen.Name = "btnAutoGen";
            this.btnAutoGen.Size = new System.Drawing.Size(252, 27);
            this.btnAutoGen.TabIndex = 42;
            this.btnAutoGen.Text = "Generate";
            this.btnAutoGen.UseVisualStyleBackColor = true;
            this.btnAutoGen.Click += new System.EventHandler(this.btnAutoGen_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(4, 4);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(989, 509);
            this.tabControl1.TabIndex = 62;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(981, 481);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Calibration";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grpPlots);
            this.panel2.Controls.Add(this.grpReports);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Location = new System.Drawing.Point(2, 2);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(978, 484);
            this.panel2.TabIndex = 5;
            // 
            // grpPlots
            // 
            this.grpPlots.Controls.Add(this.groupBox2);
            this.grpPlots.Controls.Add(this.chkCalCR);
            this.grpPlots.Controls.Add(this.chkCalTS);
            this.grpPlots.Controls.Add(this.chkCalCP);
            this.grpPlots.Controls.Add(this.chkCalVP);
            this.grpPlots.Controls.Add(this.chkCalFX);
            this.grpPlots.Controls.Add(this.chkCalHF);
            this.grpPlots.Location = new System.Drawing.Point(9, 3);
            this.grpPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPlots.Name = "grpPlots";
            this.grpPlots.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPlots.Size = new System.Drawing.Size(965, 254);
            this.grpPlots.TabIndex = 61;
            this.grpPlots.TabStop = false;
            this.grpPlots.Text = "Calibration Options";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnBrowseTSLayout);
            this.groupBox2.Controls.Add(this.txtCRLayout);
            this.groupBox2.Controls.Add(this.btnBrowseCRLayout);
            this.groupBox2.Controls.Add(this.txtHFLayout);
            this.groupBox2.Controls.Add(this.btnBrowseHFLayout);
            this.groupBox2.Controls.Add(this.txtFXLayout);
            this.groupBox2.Controls.Add(this.btnBrowseFXLayout);
            this.groupBox2.Controls.Add(this.txtVPLayout);
            this.groupBox2.Controls.Add(this.btnBrowseVPLayout);
            this.groupBox2.Controls.Add(this.txtCPLayout);
            this.groupBox2.Controls.Add(this.btnBrowseCPLayout);
            this.groupBox2.Controls.Add(this.txtTSLayout);
            this.groupBox2.Location = new System.Drawing.Point(126, 29);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(830, 215);
            this.groupBox2.TabIndex = 84;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Layout files for Calibration Plots, used when the file exists";
            // 
            // chkCalCR
            // 
            this.chkCalCR.AutoSize = true;
            this.chkCalCR.Checked = true;
            this.chkCalCR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalCR.Location = new System.Drawing.Point(12, 214);
            this.chkCalCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalCR.Name = "chkCalCR";
            this.chkCalCR.Size = new System.Drawing.Size(88, 19);
            this.chkCalCR.TabIndex = 10;
            this.chkCalCR.Tag = "5";
            this.chkCalCR.Text = "Cruise Plots";
            this.chkCalCR.UseVisualStyleBackColor = true;
            this.chkCalCR.CheckedChanged += new System.EventHandler(this.chkCalCRP_CheckedChanged);
            // 
            // chkCalTS
            // 
            this.chkCalTS.AutoSize = true;
            this.chkCalTS.Checked = true;
            this.chkCalTS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalTS.Location = new System.Drawing.Point(11, 54);
            this.chkCalTS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalTS.Name = "chkCalTS";
            this.chkCalTS.Size = new System.Drawing.Size(86, 19);
            this.chkCalTS.TabIndex = 5;
            this.chkCalTS.Tag = "0";
            this.chkCalTS.Text = "Time Series";
            this.chkCalTS.UseVisualStyleBackColor = true;
            // 
            // chkCalCP
            // 
            this.chkCalCP.AutoSize = true;
            this.chkCalCP.Checked = true;
            this.chkCalCP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalCP.Location = new System.Drawing.Point(11, 85);
            this.chkCalCP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalCP.Name = "chkCalCP";
            this.chkCalCP.Size = new System.Drawing.Size(85, 19);
            this.chkCalCP.TabIndex = 6;
            this.chkCalCP.Tag = "1";
            this.chkCalCP.Text = "Correlation";
            this.chkCalCP.UseVisualStyleBackColor = true;
            // 
            // chkCalVP
            // 
            this.chkCalVP.AutoSize = true;
            this.chkCalVP.Checked = true;
            this.chkCalVP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalVP.Location = new System.Drawing.Point(12, 118);
            this.chkCalVP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalVP.Name = "chkCalVP";
            this.chkCalVP.Size = new System.Drawing.Size(101, 19);
            this.chkCalVP.TabIndex = 8;
            this.chkCalVP.Tag = "3";
            this.chkCalVP.Text = "Vertical Profile";
            this.chkCalVP.UseVisualStyleBackColor = true;
            this.chkCalVP.CheckedChanged += new System.EventHandler(this.chkCalVP_CheckedChanged);
            // 
            // chkCalFX
            // 
            this.chkCalFX.AutoSize = true;
            this.chkCalFX.Checked = true;
            this.chkCalFX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalFX.Location = new System.Drawing.Point(12, 149);
            this.chkCalFX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalFX.Name = "chkCalFX";
            this.chkCalFX.Size = new System.Drawing.Size(94, 19);
            this.chkCalFX.TabIndex = 11;
            this.chkCalFX.Tag = "6";
            this.chkCalFX.Text = "Transect Flux";
            this.chkCalFX.UseVisualStyleBackColor = true;
            this.chkCalFX.CheckedChanged += new System.EventHandler(this.chkCalFX_CheckedChanged);
            // 
            // chkCalHF
            // 
            this.chkCalHF.AutoSize = true;
            this.chkCalHF.Checked = true;
            this.chkCalHF.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalHF.Location = new System.Drawing.Point(11, 182);
            this.chkCalHF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalHF.Name = "chkCalHF";
            this.chkCalHF.Size = new System.Drawing.Size(112, 19);
            this.chkCalHF.TabIndex = 7;
            this.chkCalHF.Tag = "2";
            this.chkCalHF.Text = "High-Frequency";
            this.chkCalHF.UseVisualStyleBackColor = true;
            this.chkCalHF.CheckedChanged += new System.EventHandler(this.chkCalHF_CheckedChanged);
            // 
            // grpReports
            // 
            this.grpReports.Controls.Add(this.rbntxt);
            this.grpReports.Controls.Add(this.rbnHtm);
            this.grpReports.Controls.Add(this.chkReports);
            this.grpReports.Controls.Add(this.btnStats);
            this.grpReports.Controls.Add(this.btnBrowse);
            this.grpReports.Controls.Add(this.lblFolderStats);
            this.grpReports.Location = new System.Drawing.Point(9, 408);
            this.grpReports.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpReports.Name = "grpReports";
            this.grpReports.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpReports.Size = new System.Drawing.Size(965, 64);
            this.grpReports.TabIndex = 0;
            this.grpReports.TabStop = false;
            this.grpReports.Text = "Error Statistics Reporting";
            // 
            // rbntxt
            // 
            this.rbntxt.AutoSize = true;
            this.rbntxt.Location = new System.Drawing.Point(487, 30);
            this.rbntxt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbntxt.Name = "rbntxt";
            this.rbntxt.Size = new System.Drawing.Size(112, 19);
            this.rbntxt.TabIndex = 28;
            this.rbntxt.Text = "ASCII Report File";
            this.rbntxt.UseVisualStyleBackColor = true;
            // 
            // rbnHtm
            // 
            this.rbnHtm.AutoSize = true;
            this.rbnHtm.Checked = true;
            this.rbnHtm.Location = new System.Drawing.Point(318, 30);
            this.rbnHtm.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnHtm.Name = "rbnHtm";
            this.rbnHtm.Size = new System.Drawing.Size(111, 19);
            this.rbnHtm.TabIndex = 27;
            this.rbnHtm.TabStop = true;
            this.rbnHtm.Text = "HTM Report File";
            this.rbnHtm.UseVisualStyleBackColor = true;
            // 
            // chkReports
            // 
            this.chkReports.AutoSize = true;
            this.chkReports.Checked = true;
            this.chkReports.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReports.Location = new System.Drawing.Point(12, 30);
            this.chkReports.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReports.Name = "chkReports";
            this.chkReports.Size = new System.Drawing.Size(171, 19);
            this.chkReports.TabIndex = 56;
            this.chkReports.Tag = "0";
            this.chkReports.Text = "Report Calibration Statistics";
            this.chkReports.UseVisualStyleBackColor = true;
            this.chkReports.CheckedChanged += new System.EventHandler(this.chkReports_CheckedChanged);
            // 
            // btnStats
            // 
            this.btnStats.Location = new System.Drawing.Point(685, 26);
            this.btnStats.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnStats.Name = "btnStats";
            this.btnStats.Size = new System.Drawing.Size(131, 27);
            this.btnStats.TabIndex = 26;
            this.btnStats.Text = "Set Options";
            this.btnStats.UseVisualStyleBackColor = true;
            this.btnStats.Click += new System.EventHandler(this.btnStats_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxFileType);
            this.groupBox1.Controls.Add(this.txtSuffix);
            this.groupBox1.Controls.Add(this.lblSuffix);
            this.groupBox1.Controls.Add(this.chkMultiColumn);
            this.groupBox1.Controls.Add(this.chkPlots);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.chkUseExsitingData);
            this.groupBox1.Controls.Add(this.chkExportedData);
            this.groupBox1.Controls.Add(this.chkReload);
            this.groupBox1.Controls.Add(this.btnBrowseData);
            this.groupBox1.Controls.Add(this.btnBrowseImport);
            this.groupBox1.Controls.Add(this.btnBrowsePlot);
            this.groupBox1.Controls.Add(this.lblFolderPlots);
            this.groupBox1.Controls.Add(this.lblFolderExport);
            this.groupBox1.Controls.Add(this.lblFolderImport);
            this.groupBox1.Location = new System.Drawing.Point(9, 263);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(965, 141);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Generate Options";
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // chkPlots
            // 
            this.chkPlots.AutoSize = true;
            this.chkPlots.Checked = true;
            this.chkPlots.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPlots.Location = new System.Drawing.Point(583, 55);
            this.chkPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkPlots.Name = "chkPlots";
            this.chkPlots.Size = new System.Drawing.Size(146, 19);
            this.chkPlots.TabIndex = 57;
            this.chkPlots.Tag = "0";
            this.chkPlots.Text = "Generate Defined Plots";
            this.chkPlots.UseVisualStyleBackColor = true;
            this.chkPlots.CheckedChanged += new System.EventHandler(this.chkPlots_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 59);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 15);
            this.label6.TabIndex = 3;
            this.label6.Text = "Exported Image Type:";
            // 
            // btnBrowseImport
            // 
            this.btnBrowseImport.Location = new System.Drawing.Point(854, 21);
            this.btnBrowseImport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseImport.Name = "btnBrowseImport";
            this.btnBrowseImport.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseImport.TabIndex = 2;
            this.btnBrowseImport.Text = "Change Folder";
            this.btnBrowseImport.UseVisualStyleBackColor = true;
            this.btnBrowseImport.Click += new System.EventHandler(this.btnBrowseImport_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.chkSavedPlots);
            this.tabPage2.Controls.Add(this.grpLP);
            this.tabPage2.Controls.Add(this.grp2DV);
            this.tabPage2.Controls.Add(this.grp3D);
            this.tabPage2.Controls.Add(this.grp2DH);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage2.Size = new System.Drawing.Size(989, 489);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Saved Plots";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // chkSavedPlots
            // 
            this.chkSavedPlots.AutoSize = true;
            this.chkSavedPlots.Checked = true;
            this.chkSavedPlots.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSavedPlots.Location = new System.Drawing.Point(20, 23);
            this.chkSavedPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSavedPlots.Name = "chkSavedPlots";
            this.chkSavedPlots.Size = new System.Drawing.Size(213, 19);
            this.chkSavedPlots.TabIndex = 59;
            this.chkSavedPlots.Tag = "0";
            this.chkSavedPlots.Text = "Automatically Generate Saved Plots";
            this.chkSavedPlots.UseVisualStyleBackColor = true;
            this.chkSavedPlots.CheckedChanged += new System.EventHandler(this.chkSavedPlots_CheckedChanged);
            // 
            // grpLP
            // 
            this.grpLP.Controls.Add(this.btnGenPlotsLP);
            this.grpLP.Controls.Add(this.btnEditLP);
            this.grpLP.Controls.Add(this.txtCntLP);
            this.grpLP.Controls.Add(this.label5);
            this.grpLP.Location = new System.Drawing.Point(20, 300);
            this.grpLP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLP.Name = "grpLP";
            this.grpLP.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLP.Size = new System.Drawing.Size(530, 72);
            this.grpLP.TabIndex = 29;
            this.grpLP.TabStop = false;
            this.grpLP.Text = "Longitudinal Profile (LP) Plots";
            // 
            // btnGenPlotsLP
            // 
            this.btnGenPlotsLP.Location = new System.Drawing.Point(396, 27);
            this.btnGenPlotsLP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGenPlotsLP.Name = "btnGenPlotsLP";
            this.btnGenPlotsLP.Size = new System.Drawing.Size(110, 27);
            this.btnGenPlotsLP.TabIndex = 40;
            this.btnGenPlotsLP.Text = "Generate Plots";
            this.btnGenPlotsLP.UseVisualStyleBackColor = true;
            this.btnGenPlotsLP.Click += new System.EventHandler(this.btnGenPlotsLP_Click);
            // 
            // btnEditLP
            // 
            this.btnEditLP.Location = new System.Drawing.Point(206, 27);
            this.btnEditLP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditLP.Name = "btnEditLP";
            this.btnEditLP.Size = new System.Drawing.Size(110, 27);
            this.btnEditLP.TabIndex = 39;
            this.btnEditLP.Text = "Define/Edit";
            this.btnEditLP.UseVisualStyleBackColor = true;
            this.btnEditLP.Click += new System.EventHandler(this.btnEditLP_Click);
            // 
            // txtCntLP
            // 
            this.txtCntLP.Location = new System.Drawing.Point(149, 29);
            this.txtCntLP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCntLP.Name = "txtCntLP";
            this.txtCntLP.Size = new System.Drawing.Size(44, 23);
            this.txtCntLP.TabIndex = 38;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(14, 33);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(128, 15);
            this.label5.TabIndex = 3;
            this.label5.Text = "Number of Plots:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grp2DV
            // 
            this.grp2DV.Controls.Add(this.btnGenPlots2DV);
            this.grp2DV.Controls.Add(this.btnEdit2DV);
            this.grp2DV.Controls.Add(this.txtCnt2DV);
            this.grp2DV.Controls.Add(this.label4);
            this.grp2DV.Location = new System.Drawing.Point(20, 207);
            this.grp2DV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grp2DV.Name = "grp2DV";
            this.grp2DV.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grp2DV.Size = new System.Drawing.Size(530, 69);
            this.grp2DV.TabIndex = 29;
            this.grp2DV.TabStop = false;
            this.grp2DV.Text = "2DV Plots";
            // 
            // btnGenPlots2DV
            // 
            this.btnGenPlots2DV.Location = new System.Drawing.Point(396, 25);
            this.btnGenPlots2DV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGenPlots2DV.Name = "btnGenPlots2DV";
            this.btnGenPlots2DV.Size = new System.Drawing.Size(110, 27);
            this.btnGenPlots2DV.TabIndex = 37;
            this.btnGenPlots2DV.Text = "Generate Plots";
            this.btnGenPlots2DV.UseVisualStyleBackColor = true;
            this.btnGenPlots2DV.Click += new System.EventHandler(this.btnGenPlots2DV_Click);
            // 
            // btnEdit2DV
            // 
            this.btnEdit2DV.Location = new System.Drawing.Point(206, 25);
            this.btnEdit2DV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEdit2DV.Name = "btnEdit2DV";
            this.btnEdit2DV.Size = new System.Drawing.Size(110, 27);
            this.btnEdit2DV.TabIndex = 36;
            this.btnEdit2DV.Text = "Define/Edit";
            this.btnEdit2DV.UseVisualStyleBackColor = true;
            this.btnEdit2DV.Click += new System.EventHandler(this.btnEdit2DV_Click);
            // 
            // txtCnt2DV
            // 
            this.txtCnt2DV.Location = new System.Drawing.Point(149, 27);
            this.txtCnt2DV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCnt2DV.Name = "txtCnt2DV";
            this.txtCnt2DV.Size = new System.Drawing.Size(44, 23);
            this.txtCnt2DV.TabIndex = 35;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(21, 31);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 15);
            this.label4.TabIndex = 3;
            this.label4.Text = "Number of Plots:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grp3D
            // 
            this.grp3D.Controls.Add(this.label8);
            this.grp3D.Controls.Add(this.btnGenPlots3D);
            this.grp3D.Controls.Add(this.btnEdit3D);
            this.grp3D.Controls.Add(this.txtCnt3D);
            this.grp3D.Location = new System.Drawing.Point(20, 132);
            this.grp3D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grp3D.Name = "grp3D";
            this.grp3D.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grp3D.Size = new System.Drawing.Size(530, 68);
            this.grp3D.TabIndex = 29;
            this.grp3D.TabStop = false;
            this.grp3D.Text = "3D Plots";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(10, 31);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(132, 15);
            this.label8.TabIndex = 35;
            this.label8.Text = "Number of Plots:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnGenPlots3D
            // 
            this.btnGenPlots3D.Location = new System.Drawing.Point(396, 25);
            this.btnGenPlots3D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGenPlots3D.Name = "btnGenPlots3D";
            this.btnGenPlots3D.Size = new System.Drawing.Size(110, 27);
            this.btnGenPlots3D.TabIndex = 34;
            this.btnGenPlots3D.Text = "Generate Plots";
            this.btnGenPlots3D.UseVisualStyleBackColor = true;
            this.btnGenPlots3D.Click += new System.EventHandler(this.btnGenPlots3D_Click);
            // 
            // btnEdit3D
            // 
            this.btnEdit3D.Location = new System.Drawing.Point(206, 25);
            this.btnEdit3D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEdit3D.Name = "btnEdit3D";
            this.btnEdit3D.Size = new System.Drawing.Size(110, 27);
            this.btnEdit3D.TabIndex = 33;
            this.btnEdit3D.Text = "Define/Edit";
            this.btnEdit3D.UseVisualStyleBackColor = true;
            this.btnEdit3D.Click += new System.EventHandler(this.btnEdit3D_Click);
            // 
            // txtCnt3D
            // 
            this.txtCnt3D.Location = new System.Drawing.Point(149, 27);
            this.txtCnt3D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCnt3D.Name = "txtCnt3D";
            this.txtCnt3D.Size = new System.Drawing.Size(44, 23);
            this.txtCnt3D.TabIndex = 32;
            // 
            // grp2DH
            // 
            this.grp2DH.Controls.Add(this.btnGenPlots);
            this.grp2DH.Controls.Add(this.btnEdit2DH);
            this.grp2DH.Controls.Add(this.txtCnt2DH);
            this.grp2DH.Controls.Add(this.label3);
            this.grp2DH.Location = new System.Drawing.Point(20, 50);
            this.grp2DH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grp2DH.Name = "grp2DH";
            this.grp2DH.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grp2DH.Size = new System.Drawing.Size(530, 75);
            this.grp2DH.TabIndex = 29;
            this.grp2DH.TabStop = false;
            this.grp2DH.Text = "2DH Plots";
            // 
            // btnGenPlots
            // 
            this.btnGenPlots.Location = new System.Drawing.Point(396, 29);
            this.btnGenPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGenPlots.Name = "btnGenPlots";
            this.btnGenPlots.Size = new System.Drawing.Size(110, 27);
            this.btnGenPlots.TabIndex = 31;
            this.btnGenPlots.Text = "Generate Plots";
            this.btnGenPlots.UseVisualStyleBackColor = true;
            this.btnGenPlots.Click += new System.EventHandler(this.btnGenPlots_Click);
            // 
            // btnEdit2DH
            // 
            this.btnEdit2DH.Location = new System.Drawing.Point(206, 29);
            this.btnEdit2DH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEdit2DH.Name = "btnEdit2DH";
            this.btnEdit2DH.Size = new System.Drawing.Size(110, 27);
            this.btnEdit2DH.TabIndex = 30;
            this.btnEdit2DH.Text = "Define/Edit";
            this.btnEdit2DH.UseVisualStyleBackColor = true;
            this.btnEdit2DH.Click += new System.EventHandler(this.btnEdit2DH_Click);
            // 
            // txtCnt2DH
            // 
            this.txtCnt2DH.Location = new System.Drawing.Point(149, 31);
            this.txtCnt2DH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCnt2DH.Name = "txtCnt2DH";
            this.txtCnt2DH.Size = new System.Drawing.Size(44, 23);
            this.txtCnt2DH.TabIndex = 29;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 35);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(135, 15);
            this.label3.TabIndex = 3;
            this.label3.Text = "Number of Plots:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.statusStrip);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(4, 550);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(989, 27);
            this.panel4.TabIndex = 62;
            // 
            // frmAutoGenerate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(997, 581);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.Name = "frmAutoGenerate";
            this.ShowIcon = false;
            this.Tag = "246547427";
            this.Text = "Auto Generate Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmReportsOpts_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAutoGenerate_FormClosing);
            this.Load += new System.EventHandler(this.frmAutoGenerate_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmReportsOpts_HelpRequested);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.grpPlots.ResumeLayout(false);
            this.grpPlots.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpReports.ResumeLayout(false);
            this.grpReports.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.grpLP.ResumeLayout(false);
            this.grpLP.PerformLayout();
            this.grp2DV.ResumeLayout(false);
            this.grp2DV.PerformLayout();
            this.grp3D.ResumeLayout(false);
            this.grp3D.PerformLayout();
            this.grp2DH.ResumeLayout(false);
            this.grp2DH.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
