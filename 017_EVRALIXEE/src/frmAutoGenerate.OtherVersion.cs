/*
 * Collects calibration and saved-plot export settings for one model, and runs batch image, data
 * and report generation from them. The model constructors take defaults from the model's
 * Calibration object. Load restores the window settings and calls SetControls, which copies those
 * values into the controls. OK copies the control states back into Calibration. Generate reads the
 * controls into an option array and the CalPlots flags, lends FilePaths to the model for the
 * duration of the run, and calls the EE_Calibration routines chosen by the menu group. The Saved
 * Plots buttons load each saved layout into a view form and export an image into FilePaths[0].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.TimeSeries;
using CM = EVRALIX.Common.CommonLib;
using UT = EVRALIX.Common.Utilities;

using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// All handlers share m_model, and the settings this dialog commits are written into
    /// m_model.Calibration. Changes made through the saved-plot editors and the file-type box are
    /// applied at once, so Cancel does not undo them.
    /// </summary>
    public class frmAutoGenerate : frmBase
    {
        /// <summary>
        /// Model whose Calibration settings and saved-plot lists are read and written here. The
        /// parameterless constructor leaves it null, and SetControls dereferences it from Load, so
        /// callers use one of the model constructors.
        /// </summary>
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Report file path built only in the station constructor: the #calib_stats folder under
        /// the model's work path plus a file name chosen by comparison type.
        /// </summary>
        private string m_FileName;
        private bool bloading;

        /// <summary>
        /// Copy of the reload checkbox, set by OK and by Generate. It is passed as the reload
        /// argument to every EE_Calibration routine.
        /// </summary>
        public bool Reload;

        /// <summary>
        /// Status reporter wrapping this form's status strip, label and progress bar. It stays null
        /// until SetControls runs, and the 2DV and LP generate handlers write to its Text.
        /// </summary>
        protected EVRALIX.EFDC.IODiagnostic m_diag = null;

        private bool isCalib = false;
        /// <summary>
        /// Menu group number, cast to MainMenuItems. It chooses which branch of the switch in
        /// Generate runs, and whether the summary names a group. It is 0 unless the first model
        /// constructor receives another value.
        /// </summary>
        private int m_group = 0;
        /// <summary>
        /// Allocates the three option arrays before building the controls: ErrorFlags with 28
        /// slots, CalPlots with 7 and FilePaths with 5. It then loads the library's default
        /// statistic flags into ErrorFlags.
        /// </summary>
        public frmAutoGenerate()
        {
            ErrorFlags = new bool[28];
            CalPlots = new bool[7];
            FilePaths = new string[5];

            InitializeComponent();
            // The window icon is taken from the running executable's associated icon, not from a
            // resource.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            //set auto generate error statistics flags
            EVRALIX.Common.TimeSeries.ErrorStat.SetDefaultFlags(ref ErrorFlags);
        }
        /// <summary>
        /// Error statistic selection flags. SetControls replaces them with Calibration.ErrorFlags
        /// when that is not null. The statistics options dialog receives this array, and OK writes
        /// it back to Calibration.
        /// </summary>
        public bool[] ErrorFlags;
        /// <summary>
        /// Plot type flags indexed by each grpPlots checkbox Tag: 0 time series, 1 correlation, 2
        /// high frequency, 3 vertical profile, 5 cruise profile, 6 transect flux. Generate also
        /// reads index 4 before the cruise track routine, but no grpPlots checkbox carries Tag 4.
        /// </summary>
        public bool[] CalPlots;
        /// <summary>
        /// Output folders by slot: 0 plots, 1 exported data, 2 reports, 3 the folder chosen with
        /// btnBrowseImport. Each browse handler changes one slot, and the summary in Generate
        /// prints slots 0 to 2.
        /// </summary>
        public string[] FilePaths;

        /// <summary>
        /// Passed unchanged to every EE_Calibration routine, and stays 1 unless a caller changes
        /// it.
        /// </summary>
        public int FileOpt = 1;
        /// <summary>
        /// Chains to the parameterless constructor, so ErrorFlags and CalPlots keep their default
        /// arrays, while FilePaths becomes the model's Calib_Paths. Controls are filled later, when
        /// Load calls SetControls.
        /// </summary>
        public frmAutoGenerate( EVRALIX.EFDC.Model model, bool iscalib = false, int group = 0 ) : this()
        {
            m_model = model;
            isCalib = iscalib;
            FilePaths = m_model.Calibration.Calib_Paths;
            m_group = group;
        }
        /// <summary>
        /// Restores the saved window settings, fills the controls from the model, then sizes the
        /// status panel. For the station constructor, SetControls has already run once, so this
        /// second call builds a new IODiagnostic.
        /// </summary>
        private void frmAutoGenerate_Load(object sender, System.EventArgs e)
        {
            SystemHelpers.FormSettings.LoadSettings(this);

            this.SetControls(this.m_model);

            CM.SetStatusBarSize(panel4, statusStrip, FontHeight);
        }//end load

        /// <summary>
        /// Saves the window settings on every close, whether the dialog ends with OK or Cancel.
        /// </summary>
        private void frmAutoGenerate_FormClosing(object sender, FormClosingEventArgs e)
        {
            SystemHelpers.FormSettings.SaveSettings(this);
        }

        /// <summary>
        /// Prepares the dialog for one comparison type: creates the #calib_stats folder, builds the
        /// report name and deletes any file already at that path, then fills the controls. The
        /// stations list is not read. A null model returns before any field is set. Example: work
        /// path C:\run with ComparisonType.Flux gives C:\run\#calib_stats\calibFX_stats.htm.
        /// </summary>
        public frmAutoGenerate(EVRALIX.EFDC.Model model, List<Station> stations, ComparisonType caliType) : this()
        {
            if (model == null) return;
            m_model = model;
            // Only this constructor takes CalPlots from the model. The other model constructor
            // keeps the all-false array until GetCalPlots fills it.
            CalPlots = m_model.Calibration.CalTypes;
            FilePaths = m_model.Calibration.Calib_Paths; //目的生成一个calib_stats文件夹
            m_FileName = Path.Combine(m_model.WorkPath, @"#calib_stats\");
            // The folder is created before any file name is added, so the later delete and any
            // later write have a parent directory.
            CommonLib.CreateDirectory(m_FileName);

            // A comparison type not listed below leaves m_FileName as the folder path itself.
            switch (caliType)
            {
                case ComparisonType.TimeSeries:
                    m_FileName = Path.Combine(m_FileName, "calibTS_stats.htm");
                    break;
                case ComparisonType.HighFrequency:
                    m_FileName = Path.Combine(m_FileName, "calibHF_stats.htm");
                    break;
                case ComparisonType.Profile:
                    m_FileName = Path.Combine(m_FileName, "calibVP_stats.htm");
                    break;
                case ComparisonType.Flux:
                    m_FileName = Path.Combine(m_FileName, "calibFX_stats.htm");
                    break;
                case ComparisonType.CruiseTrack:
                    m_FileName = Path.Combine(m_FileName, "calibCR_stats.htm");
                    break;
                case ComparisonType.Harmonic:
                    m_FileName = Path.Combine(m_FileName, "calibHS_stats.htm");
                    break;
                case ComparisonType.Correlation:
                    m_FileName = Path.Combine(m_FileName, "calibCP_stats.htm");
                    break;
            }
            // Clears a report left by an earlier run at the same path.
            UT.DeleteFile(m_FileName);

            SetControls(model);
        }

        /// <summary>
        /// Copies Calibration into the controls. LayoutFile slots are 0 TS, 1 CP, 2 VP, 3 HF, 4 FX,
        /// 5 CR, the same mapping UpdatePaths uses. GeneralOpts 0, 1 and 2 are plots, saved plots
        /// and reports. Settings come from m_model, while the station counts and CalTypes come from
        /// the argument; every call in this file passes m_model.
        /// </summary>
        public void SetControls( EVRALIX.EFDC.Model model )
        {
            if (m_model.Calibration.ErrorFlags != null)
            {
                // When Calibration has no flags, ErrorFlags keeps the defaults set by the
                // parameterless constructor.
                this.ErrorFlags = m_model.Calibration.ErrorFlags;
            }
            chkPlots.Checked = m_model.Calibration.GeneralOpts[0];
            chkSavedPlots.Checked = m_model.Calibration.GeneralOpts[1];
            chkReports.Checked = m_model.Calibration.GeneralOpts[2];
            chkExportedData.Checked = m_model.Calibration.isGenExported;
            chkUseExsitingData.Checked = m_model.Calibration.UseExistingModelExtraction;

            chkUseTSLayout.Checked = m_model.Calibration.isUseLayout;
            txtTSLayout.Text = m_model.Calibration.LayoutFile[0];
            txtCPLayout.Text = m_model.Calibration.LayoutFile[1];
            txtVPLayout.Text = m_model.Calibration.LayoutFile[2];
            txtFXLayout.Text = m_model.Calibration.LayoutFile[ 4 ];
            txtHFLayout.Text = m_model.Calibration.LayoutFile[3];
            txtCRLayout.Text = m_model.Calibration.LayoutFile[ 5 ];

            // Combine Model and Data is only offered while series export is on. It starts checked
            // only when both export and multi-column are set in Calibration.
            chkMultiColumn.Enabled = chkExportedData.Checked;
            chkMultiColumn.Checked = m_model.Calibration.isGenExported && m_model.Calibration.isMultiColumn;

            // A plot type with no stations of its kind is disabled; time series and correlation
            // both depend on CalTS. GetCalPlots treats a disabled box as unchecked, so that type
            // is never run.
            chkCalTS.Enabled = model.CalTS.Count > 0;
            chkCalCP.Enabled = model.CalTS.Count > 0;
            chkCalHF.Enabled = model.CalHF.Count > 0;
            chkCalVP.Enabled = model.CalVP.Count > 0;
            chkCalFX.Enabled = model.CalFlux.Count > 0;
            chkCalCR.Enabled = model.CalTrack.Count > 0;

            // Visits only the direct children of grpPlots, so the Use boxes inside groupBox2 are
            // not touched. A box whose Tag is missing, is not an integer, or is not below
            // CalTypes.Length keeps its designer state.
            foreach( object c in grpPlots.Controls)
            {
                var m_chkBox = c as CheckBox;
                if( m_chkBox != null && int.TryParse(( string ) m_chkBox.Tag, out int tInt) )
                {
                    if (tInt < model.Calibration.CalTypes.Length)
                    {
                        m_chkBox.Checked = model.Calibration.CalTypes[ tInt ];
                    }
                }
            }

            // The text option is set to the opposite of the HTM option, so exactly one report
            // format is selected.
            this.rbnHtm.Checked = this.m_model.Calibration.htmlReport;
            this.rbntxt.Checked = !this.rbnHtm.Checked;
            this.chkReload.Checked = m_model.Calibration.ReloadResult;
            // The count boxes show how many entries each saved-plot list holds, used or not.
            this.txtCnt2DH.Text = this.m_model.SavedPlots_2DH.Count.ToString();
            this.txtCnt3D.Text = this.m_model.SavedPlots_3D.Count.ToString();
            this.txtCnt2DV.Text = this.m_model.SavedPlots_2DV.Count.ToString();
            this.txtCntLP.Text = this.m_model.SavedPlots_LP.Count.ToString();

            // Selecting the current extension raises SelectedIndexChanged, which writes the same
            // text back to FileEE.PlotExtention.
            this.cbxFileType.SelectedItem = FileEE.PlotExtention;

            // A new reporter is built on every call, replacing any previous one.
            m_diag = new EVRALIX.EFDC.IODiagnostic( this.statusStrip, this.toolStripStatusLabel1, this.toolStripProgressBar1.ProgressBar );

            this.DisableControlsByMenu( ( MainMenuItems ) m_group );
        }//end setControls

        void DisableControlsByMenu( MainMenuItems menu )
        {
        }

        void Disable(params Control[] controls )
        {
            foreach( var control in controls ) control.Enabled = false;
        }

        /// <summary>
        /// Rebuilds CalPlots from the grpPlots checkboxes. A box counts as true only if it is both
        /// checked and enabled, and a box inside a disabled grpPlots reports itself as disabled.
        /// The index is the box's Tag, so every Tag must stay below CalPlots.Length, which is 7.
        /// Example: chkCalFX has Tag "6", so its state lands in CalPlots[6] whatever its position.
        /// </summary>
        void GetCalPlots()
        {
            //parse used calibration plots
            int id = 0;
            // groupBox2 is also a child here, but its null Tag skips it.
            foreach (Control control in grpPlots.Controls)
            {
                if (control is CheckBox && (control.Tag != null))
                {
                    if (((CheckBox)control).Checked && ((CheckBox)control).Enabled)
                    {
                        CalPlots[EVRALIX.Common.Utilities.ParseInt((string)control.Tag, id)] = true;
                    }
                    else
                    {
                        CalPlots[EVRALIX.Common.Utilities.ParseInt((string)control.Tag, id)] = false;
                    }
                }
                // id counts every child in order, groupBox2 included, and ParseInt receives it as
                // its second argument.
                id++;
            }
        }
        /// <summary>
        /// Commits every control into Calibration. UpdatePaths runs first so that only layout paths
        /// that exist on disk are stored. btnOK has DialogResult.OK, so the modal dialog closes
        /// after this handler returns.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            UpdatePaths();
            // Makes the folders chosen with the browse buttons the model's stored paths.
            m_model.Calibration.Calib_Paths = FilePaths;

            this.m_model.Calibration.htmlReport = this.rbnHtm.Checked;
            this.Reload = this.chkReload.Checked;

            this.m_model.Calibration.GeneralOpts[0] = chkPlots.Checked;
            this.m_model.Calibration.GeneralOpts[1] = chkSavedPlots.Checked;
            this.m_model.Calibration.GeneralOpts[2] = chkReports.Checked;
            this.m_model.Calibration.isGenExported = chkExportedData.Checked;
            m_model.Calibration.isUseLayout = chkUseTSLayout.Checked;
            this.m_model.Calibration.UseExistingModelExtraction = chkUseExsitingData.Checked;
            this.m_model.Calibration.isMultiColumn = chkMultiColumn.Checked;
            // CalPlots must be rebuilt from the controls before it is stored as CalTypes.
            this.GetCalPlots();
            this.m_model.Calibration.CalTypes = this.CalPlots;
            m_model.Calibration.ErrorFlags = ErrorFlags;
            m_model.Calibration.ReloadResult = this.chkReload.Checked;
        }//end OK

        /// <summary>
        /// A text box holding a path that does not exist, or that is empty, leaves the stored
        /// LayoutFile entry unchanged. Clearing a box therefore does not clear the setting.
        /// </summary>
        private void UpdatePaths()
        { 
            if( File.Exists( txtTSLayout.Text ) ) m_model.Calibration.LayoutFile[ 0 ] = txtTSLayout.Text;
            if( File.Exists( txtCPLayout.Text ) ) m_model.Calibration.LayoutFile[ 1 ] = txtCPLayout.Text;
            if( File.Exists( txtHFLayout.Text ) ) m_model.Calibration.LayoutFile[ 3 ] = txtHFLayout.Text;
            if (File.Exists(txtVPLayout.Text)) m_model.Calibration.LayoutFile[2] = txtVPLayout.Text;
            if (File.Exists(txtFXLayout.Text)) m_model.Calibration.LayoutFile[4] = txtFXLayout.Text;
            if (File.Exists(txtCRLayout.Text)) m_model.Calibration.LayoutFile[5] = txtCRLayout.Text;
        }

        /// <summary>
        /// Uses an open-file dialog as a folder picker. Name validation and the file-exists check
        /// are off, so the placeholder name can be accepted in any folder. The directory part of
        /// the result becomes the report folder FilePaths[2]. Example: accepting in D:\out returns
        /// D:\out\Folder Selection, and GetDirectoryName gives D:\out.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if( !Directory.Exists(FilePaths[ 2 ] ) )
                {
                    // The folder is created first so the dialog can open inside it.
                    CommonLib.CreateDirectory( FilePaths[ 2 ] );
                }
                dlg.InitialDirectory = FilePaths[ 2 ];
                dlg.FileName = "Folder Selection";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FilePaths[ 2 ] = Path.GetDirectoryName( dlg.FileName );
                }

            }
            catch (Exception ex)
            {
                // Any failure while creating the folder or showing the dialog is reported in a
                // message box instead of propagating.
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same folder-picker pattern as btnBrowse, with a save dialog, and it changes the plot
        /// folder FilePaths[0].
        /// </summary>
        private void btnBrowsePlot_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveDlg = new SaveFileDialog();
                saveDlg.ValidateNames = false;
                saveDlg.CheckFileExists = false;
                saveDlg.CheckPathExists = true;
                if( !Directory.Exists( FilePaths[ 0 ] ) )
                {
                    CommonLib.CreateDirectory( FilePaths[ 0 ] );
                }
                saveDlg.InitialDirectory = FilePaths[ 0 ];
                saveDlg.FileName = "Save Folder";

                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    FilePaths[ 0 ] = Path.GetDirectoryName( saveDlg.FileName );
                }

            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same folder-picker pattern, and it changes the exported data folder FilePaths[1].
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveDlg = new SaveFileDialog();
                saveDlg.ValidateNames = false;
                saveDlg.CheckFileExists = false;
                saveDlg.CheckPathExists = true;
                if (!Directory.Exists(FilePaths[1]))
                {
                    CommonLib.CreateDirectory(FilePaths[1]);
                }
                saveDlg.InitialDirectory = FilePaths[1];
                saveDlg.FileName = "Save Folder";

                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    FilePaths[1] = Path.GetDirectoryName(saveDlg.FileName);
                }

            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the saved-plot editor on the 2DH list with a .2dl filter. Only OK replaces the
        /// model's list and refreshes the count box.
        /// </summary>
        private void btnEdit2DH_Click(object sender, EventArgs e)
        {
            frmSavedPlots dlg = new frmSavedPlots(this, m_model, SavedPlotType.View2D, this.m_model.SavedPlots_2DH);
            dlg.EEFilter = "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*";
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.m_model.SavedPlots_2DH = dlg.SavedPlots;
                this.txtCnt2DH.Text = this.m_model.SavedPlots_2DH.Count.ToString();
            }
        }

        /// <summary>
        /// Opens the saved-plot editor on the 2DV list with a .vsl filter. The count box is
        /// refreshed only after OK.
        /// </summary>
        private void btnEdit2DV_Click(object sender, EventArgs e)
        {
            frmSavedPlots dlg = new frmSavedPlots(this, this.m_model, SavedPlotType.View2DV, this.m_model.SavedPlots_2DV);
            this.m_model.SavedPlots_2DV = dlg.SavedPlots;
            dlg.EEFilter = "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*";
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.m_model.SavedPlots_2DV = dlg.SavedPlots;
                this.txtCnt2DV.Text = this.m_model.SavedPlots_2DV.Count.ToString();
            }
        }

        /// <summary>
        /// Opens the saved-plot editor on the longitudinal profile list with an .lpl filter. On OK
        /// the list and its count box are replaced.
        /// </summary>
        private void btnEditLP_Click(object sender, EventArgs e)
        {
            frmSavedPlots dlg = new frmSavedPlots(this, this.m_model, SavedPlotType.ViewLongitudinal, this.m_model.SavedPlots_LP);
            dlg.EEFilter = "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.m_model.SavedPlots_LP = dlg.SavedPlots;
                this.txtCntLP.Text = this.m_model.SavedPlots_LP.Count.ToString();
            }
        }//end btn LP

        /// <summary>
        /// Reuses one hidden 2DV view form for every saved plot. Each used plot whose layout file
        /// exists is read from the 2DVView section, set to DateBase plus plot.Time days, sized from
        /// its chart, and written to FilePaths[0] as name_2DV.png. Example: plot.Time 1.5 with a
        /// midnight DateBase gives noon on the following day. The form is closed once, after the
        /// loop.
        /// </summary>
        private void btnGenPlots2DV_Click(object sender, EventArgs e)
        {
            EVRALIX.frmPlot2DVView frm = new EVRALIX.frmPlot2DVView(this, this.m_model, this.m_model.Manager, -1);
            this.Cursor = Cursors.WaitCursor;
            m_diag.Text = "Generating 2DV Plots...";
            frm.Hide();
            // One slot per LoadLayoutOptions value. Slots not set below stay false.
            bool[] opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            opts[1] = true; opts[4] = false;
            opts[6] = false; opts[7] = false;
            opts[8] = true;
            foreach (SavedPlot plot in this.m_model.SavedPlots_2DV)
            {
                // Unused plots and plots whose layout file is missing are skipped without any
                // message.
                if (plot.IsUsed == true && File.Exists(plot.FileData) == true)
                {
                    using (SystemHelpers.IniFile ini = new SystemHelpers.IniFile(plot.FileData))
                    {
                        m_diag.Text = string.Format( "Loading 2DV Plots: {0}", Path.GetFileName(plot.FileData) );
                        frm.ReadIniFile(ini, "2DVView", opts, null);
                        frm.SetTime(false, m_model.Timing.DateBase.AddDays(plot.Time));
                    }
                    // Width is the chart width plus 16. Height is the chart height plus 171
                    // without a parent, or plus 120 with one. Example: an 800 by 600 chart with no
                    // parent gives 816 by 771.
                    if (frm.Parent == null) frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 120 + 51);
                    else frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 69 + 51);
                    // The name always ends in .png here, whatever FileEE.PlotExtention holds.
                    string fileName = Path.Combine( this.FilePaths[ 0 ], plot.Name + "_2DV.png");
                    frm.ExportImage(fileName, false, false);
                }
            }
            frm.Close(); this.Cursor = Cursors.Default;
            m_diag.Text = string.Empty; 
        }

        /// <summary>
        /// Builds a new 2DH view for each used plot whose layout file exists. LoadIniFile reports
        /// whether the View2D section loaded; only then is the form positioned, set to the plot's
        /// time, shown and exported to FilePaths[0] as name.png. The form is closed before the next
        /// plot in either case. 2DH, 3D and LP exports all use plain name.png in that folder, so
        /// plots with the same name in those lists write to the same path.
        /// </summary>
        private void btnGenPlots_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            bool load = false;
            foreach (SavedPlot plot in this.m_model.SavedPlots_2DH)
            {
                if (plot.IsUsed == true && File.Exists(plot.FileData) == true)
                {
                    frmView2D frm = new frmView2D(this, this.m_model.Manager);
                    frm.timeControl1_GlobalCheck(null, null);
                    // Reset for each plot, so one plot's load result never carries over to the
                    // next.
                    load = false;
                    using (SystemHelpers.IniFile ini = new SystemHelpers.IniFile(plot.FileData))
                    {
                        load = frm.LoadIniFile(ini, "View2D", false, false, true, false);
                    }

                    if (load == true)
                    {
                        frm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                        frm.UpdateTime(true, this.m_model.Timing.DateBase.AddDays(plot.Time));
                        frm.Show();
                        string fileName = Path.Combine( this.FilePaths[ 0 ], plot.Name + ".png");
                        frm.AutoExport(fileName);
                        frm.Close();
                    }
                    else
                    {
                        frm.Close();
                    }
                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens the saved-plot editor on the 3D list with a .3dl filter. On OK the list and its
        /// count box are replaced.
        /// </summary>
        private void btnEdit3D_Click(object sender, EventArgs e)
        {
            frmSavedPlots dlg = new frmSavedPlots(this, this.m_model, SavedPlotType.View3D, this.m_model.SavedPlots_3D);
            dlg.EEFilter = "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*";
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.m_model.SavedPlots_3D = dlg.SavedPlots;
                this.txtCnt3D.Text = this.m_model.SavedPlots_3D.Count.ToString();
            }
        }

        /// <summary>
        /// Same per-plot flow as the 2DH handler, using a new 3D view per plot and the 3DView
        /// section. Here the time is set after the form is shown.
        /// </summary>
        private void btnGenPlots3D_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            bool load = false;
            foreach (SavedPlot plot in this.m_model.SavedPlots_3D)
            {
                if (plot.IsUsed == true && File.Exists(plot.FileData) == true)
                {
                    frmView3D frm = new frmView3D( this , this.m_model.Manager);
                    frm.timeControl1_GlobalCheck(sender, e);
                    frm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    load = false;
                    using (SystemHelpers.IniFile ini = new SystemHelpers.IniFile(plot.FileData))
                    {
                        load = frm.LoadIniFile(ini, "3DView", false, true);
                    }

                    if (load == true)
                    {
                        frm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                        frm.Show();
                        frm.SetTime(this.m_model.Timing.DateBase.AddDays(plot.Time));
                        string fileName = Path.Combine( this.FilePaths[ 0 ], plot.Name + ".png");
                        frm.AutoExport(fileName);
                        frm.Close();
                    }
                    else
                    {
                        frm.Close();
                    }
                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs batch generation for the current menu group. The option flags and CalPlots are read
        /// straight from the controls, so the run reflects what is on screen even before OK is
        /// pressed. A summary of the output folders is shown at the end.
        /// </summary>
        private void btnAutoGen_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            this.Reload = chkReload.Checked;
            // Slot meaning for the EE_Calibration routines: 0 plots, 1 exported data, 2 use
            // existing extractions, 3 reports, 4 saved plots, 5 multi-column. This order differs
            // from GeneralOpts, where 1 is saved plots and 2 is reports.
            bool[] opts = new bool[6];
            opts[0] = chkPlots.Checked;
            opts[1] = chkExportedData.Checked;
            opts[2] = chkUseExsitingData.Checked;
            opts[3] = chkReports.Checked;
            opts[4] = chkSavedPlots.Checked;
            opts[5] = chkMultiColumn.Checked;

            // With plots, data and reports all off, grpPlots is disabled. Its checkboxes then read
            // as disabled, GetCalPlots stores all false, and no calibration routine runs. The
            // group stays in that state until the next Generate.
            grpPlots.Enabled = (opts[0] || opts[1] || opts[3]);//if generated plots, exported data, or reports

            GetCalPlots();

            // Keeps a deep copy of the model's current paths so they can be restored after the
            // routines finish.
            var OldPaths = SystemHelpers.DeepCopyByExpressionTrees.DeepClone( m_model.Calibration.Calib_Paths );
            // Recomputed on every run: true if any checked plot type has an existing layout file
            // and, except for correlation, its Use box checked. Correlation needs only its type
            // box and an existing file. This overwrites the value OK stored from the TS Use box.
            m_model.Calibration.isUseLayout = false;
            if( chkCalTS.Checked && chkUseTSLayout.Checked && File.Exists( txtTSLayout.Text ) ) m_model.Calibration.isUseLayout = true;
            if( chkCalCP.Checked && File.Exists( txtCPLayout.Text ) ) m_model.Calibration.isUseLayout = true;
            if( chkCalVP.Checked && chkUseVPLayout.Checked && File.Exists( txtVPLayout.Text ) ) m_model.Calibration.isUseLayout = true;
            if( chkCalHF.Checked && chkUseHFLayout.Checked && File.Exists( txtHFLayout.Text ) ) m_model.Calibration.isUseLayout = true;
            if( chkCalFX.Checked && chkUseFXLayout.Checked && File.Exists( txtFXLayout.Text ) ) m_model.Calibration.isUseLayout = true;
            if( chkCalCR.Checked && chkUseCRLayout.Checked && File.Exists( txtCRLayout.Text ) ) m_model.Calibration.isUseLayout = true;
            // The routines receive FilePaths directly, and the model also holds a deep copy of it
            // while they run.
            m_model.Calibration.Calib_Paths = SystemHelpers.DeepCopyByExpressionTrees.DeepClone( FilePaths );

            // A group not listed below runs no routine but still reaches the summary message.
            switch ((MainMenuItems)m_group)
            {
                case MainMenuItems.TimeSeriesCalibration:
                    if (CalPlots[0])
                    {
                        EE_Calibration.GenAutoPlot_TS(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }
                    if (CalPlots[1])
                    {
                        // When the time series pass has just run with reload on, correlation is
                        // called with reload false, so only the first call of the run reloads.
                        if (CalPlots[0] && this.Reload)
                        {
                            EE_Calibration.GenAutoPlot_CP(this, this.m_model, opts, FilePaths, ErrorFlags, false, FileOpt, m_diag);
                        }
                        else
                        {
                            EE_Calibration.GenAutoPlot_CP(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                        }
                    }
                    break;
                case MainMenuItems.HiFreqCalibration:
                    if (CalPlots[2])
                    {
                        EE_Calibration.GenAutoPlot_HF(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }
                    break;
                case MainMenuItems.TransectCalibration:
                    if (CalPlots[6])
                    {
                        EE_Calibration.GenAutoPlot_FX(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }
                    break;
                case MainMenuItems.VProfilePlot:
                    if (CalPlots[3])
                    {
                        EE_Calibration.GenAutoPlot_VP(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }
                    break;
                case MainMenuItems.CruiseTracks:
                    if (CalPlots[4])
                    {
                        EE_Calibration.GenAutoPlot_CR(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }

                    if (CalPlots[5])
                    {
                        // Same rule as for correlation: after a reloading cruise track pass, the
                        // cruise profile call does not reload again.
                        if (CalPlots[4] && this.Reload)
                        {
                            EE_Calibration.GenAutoPlot_CRProfile(this, this.m_model, opts, FilePaths, ErrorFlags, false, FileOpt, m_diag);
                        }
                        else
                        {
                            EE_Calibration.GenAutoPlot_CRProfile(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                        }
                    }

                    break;
                // Output runs every selected type in a fixed order: time series, correlation, high
                // frequency, flux, cruise track, cruise profile, vertical profile, then the
                // saved-plot lists.
                case MainMenuItems.Output:
                    if (CalPlots[0])
                    {
                        EE_Calibration.GenAutoPlot_TS(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }
                    if (CalPlots[1])
                    {
                        if (CalPlots[0] && this.Reload)
                        {
                            EE_Calibration.GenAutoPlot_CP(this, this.m_model, opts, FilePaths, ErrorFlags, false, FileOpt, m_diag);
                        }
                        else
                        {
                            EE_Calibration.GenAutoPlot_CP(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                        }
                    }
                    if (CalPlots[2])
                    {
                        EE_Calibration.GenAutoPlot_HF(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }

                    if (CalPlots[6])
                    {
                        EE_Calibration.GenAutoPlot_FX(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }

                    if (CalPlots[4])
                    {
                        EE_Calibration.GenAutoPlot_CR(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }

                    if (CalPlots[5])
                    {
                        if (CalPlots[4] && this.Reload)
                        {
                            EE_Calibration.GenAutoPlot_CRProfile(this, this.m_model, opts, FilePaths, ErrorFlags, false, FileOpt, m_diag);
                        }
                        else
                        {
                            EE_Calibration.GenAutoPlot_CRProfile(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                        }
                    }

                    if (CalPlots[3])
                    {
                        EE_Calibration.GenAutoPlot_VP(this, this.m_model, opts, FilePaths, ErrorFlags, this.Reload, FileOpt, m_diag);
                    }

                    // Saved plots are generated only in the Output group. These routines receive
                    // FilePaths but not the opts array.
                    if (opts[4])
                    {
                        EE_Calibration.GenAutoSP_2DH(this, m_model, FilePaths, ErrorFlags, Reload, FileOpt, m_diag);
                        EE_Calibration.GenAutoSP_3D(this, m_model, FilePaths, ErrorFlags, Reload, FileOpt, m_diag);
                        EE_Calibration.GenAutoSP_2DV(this, m_model, FilePaths, ErrorFlags, Reload, FileOpt, m_diag);
                        EE_Calibration.GenAutoSP_LP(this, m_model, FilePaths, ErrorFlags, Reload, FileOpt, m_diag);
                    }
                    break;
                default: break;
            }
            // The model gets back its earlier paths, while FilePaths keeps the user's folders for
            // the summary below. OK is what stores FilePaths as the model's paths.
            m_model.Calibration.Calib_Paths = SystemHelpers.DeepCopyByExpressionTrees.DeepClone( OldPaths ); //allows uitls to use existing paths

            this.Cursor = Cursors.Default;

            var s = "Generated calibration plots and statistics";
            // For Output only a space follows, so the sentence reads with no group name. Every
            // other group gets " of " plus the enum's description.
            s += m_group == (int)MainMenuItems.Output ? " " : " of " + UT.GetDescription((MainMenuItems)m_group);
            s += " for Model Run: \'" + m_model.RunID + "\'\n\n";
            if (opts[0])
            {
                s += "Exported Plots to: \'" + FilePaths[0] + "\'\n";
                // A blank line separates sections only when a later section follows. Example: with
                // plots and reports on and data off, the plot line is followed by an empty line
                // and then the report line.
                if (opts[1] || opts[3])
                    s += "\n";
            }
            if (opts[1])
            {
                s += "Exported Data to: \'" + FilePaths[1] + "\'\n";
                if (opts[3])
                    s += "\n";
            }
            if (opts[3])
            {
                s += "Exported Reports to: \'" + FilePaths[2] + "\'\n";
            }

            SystemHelpers.DialogService.Show(s);

        }

        /// <summary>
        /// Same flow as the 2DV handler, reusing one hidden LP form and the LProfile section. Here
        /// layout option slots 1, 4 and 6 come from Calibration.LayoutOpts 0 to 2 instead of fixed
        /// values. Files are named name.png. The status text is cleared before the form closes.
        /// </summary>
        private void btnGenPlotsLP_Click(object sender, EventArgs e)
        {
            frmPlotLP frm = new frmPlotLP(this, m_model, m_model.Manager);
            this.Cursor = Cursors.WaitCursor;
            m_diag.Text = "Generating LP Plots...";
            frm.Hide();

            bool[] opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            opts[1] = m_model.Calibration.LayoutOpts[0];
            opts[4] = m_model.Calibration.LayoutOpts[1];
            opts[6] = m_model.Calibration.LayoutOpts[2];
            opts[7] = false;
            opts[8] = true;
            foreach (SavedPlot plot in m_model.SavedPlots_LP)
            {
                if (plot.IsUsed == true && File.Exists(plot.FileData) == true)
                {
                    using (SystemHelpers.IniFile ini = new SystemHelpers.IniFile(plot.FileData))
                    {
                        m_diag.Text = string.Format( "Loading LP Plots: {0}", Path.GetFileName(plot.FileData) );
                        frm.ReadIniFile(ini, "LProfile", opts, null);
                        frm.SetTime(false, m_model.Timing.DateBase.AddDays(plot.Time));
                    }
                    if (frm.Parent == null) frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 120 + 51);
                    else frm.Size = new System.Drawing.Size(frm.EFDC_Chart.cWidth + 16, frm.EFDC_Chart.cHeight + 69 + 51);
                    string fileName = Path.Combine( this.FilePaths[ 0 ], plot.Name + ".png");
                    frm.ExportImage(fileName, false, false);
                }
            }
            m_diag.Text = "";
            frm.Close(); this.Cursor = Cursors.Default;
        }//end btn LP

        /// <summary>
        /// The format choice, the statistics options and the report folder button are usable only
        /// while reporting is on.
        /// </summary>
        private void chkReports_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = chkReports.Checked;
            this.rbnHtm.Enabled = visible;
            this.rbntxt.Enabled = visible;
            this.btnStats.Enabled = visible;
            this.btnBrowse.Enabled = visible;
        }

        /// <summary>
        /// The multi-column option and the data folder button follow the export checkbox.
        /// </summary>
        private void chkExportedData_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = chkExportedData.Checked;
            this.chkMultiColumn.Enabled = visible;
            this.btnBrowseData.Enabled = visible;
        }


        /// <summary>
        /// Stores the entered text as the plot extension, then reads it back. If its lower-case
        /// form is not one of the five listed extensions, it is replaced with .png.
        /// </summary>
        private void btnGraphicOpts_Click(object sender, EventArgs e)
        {
            string ps = FileEE.PlotExtention;
            string msg = "(*.emf, *.png, *.jpg, *.bmp, *.gif) | *.emf";
            SystemHelpers.InputBoxResult result = SystemHelpers.InputBox.Show("Enter the extention of plotting file: \n" + msg, "Export Graphic Options", FileEE.PlotExtention.ToLower());
            if (result.ReturnCode == DialogResult.OK)
            {
                EVRALIX.EFDC.FileEE.PlotExtention = result.Text;
                string ext = EVRALIX.EFDC.FileEE.PlotExtention.ToLower();
                if (ext != ".emf" && ext != ".png" && ext != ".jpg" && ext != ".bmp" &&ext!=".gif")
                    EVRALIX.EFDC.FileEE.PlotExtention = ".png";
            }
        }

        /// <summary>
        /// The choice is written through the FileEE type as soon as it changes, so Cancel does not
        /// undo it.
        /// </summary>
        private void cbxFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            EVRALIX.EFDC.FileEE.PlotExtention = this.cbxFileType.Text;
        }

        /// <summary>
        /// Opens the statistic flags dialog on ErrorFlags with a three-decimal number format and a
        /// minute-level date format. Its dialog result is not checked.
        /// </summary>
        private void btnStats_Click(object sender, EventArgs e)
        {
            string[] options = new string[] { "F3", "yyyy-MM-dd HH:mm" };
            frmErrorStatFlags frm = new frmErrorStatFlags(ErrorFlags, options);

            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }

        /// <summary>
        /// The plot folder button follows the Generate Defined Plots box.
        /// </summary>
        private void chkPlots_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = chkPlots.Checked;
            this.btnBrowsePlot.Enabled = visible;
        }

        /// <summary>
        /// All four saved-plot groups follow the master saved-plots box.
        /// </summary>
        private void chkSavedPlots_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = chkSavedPlots.Checked;
            this.grp2DH.Enabled = visible;
            this.grp3D.Enabled = visible;
            this.grp2DV.Enabled = visible;
            this.grpLP.Enabled = visible;
        }

        /// <summary>
        /// Both the title-bar help button and the help key show the same help for this form.
        /// </summary>
        private void frmReportsOpts_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Marking the event handled stops it from bubbling on to parent controls.
        /// </summary>
        private void frmReportsOpts_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            sender = (System.Windows.Forms.Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if (!Directory.Exists(FilePaths[3]))
                {
                    CommonLib.CreateDirectory(FilePaths[3]);
                }
                dlg.InitialDirectory = FilePaths[3];
                dlg.FileName = "Save Folder";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FilePaths[3] = Path.GetDirectoryName(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enables the TS Use box to match the type box, then runs the Use box handler. The text
        /// box and browse button follow only the Use box's Checked state, so they stay enabled
        /// while the type box is off if Use is still checked.
        /// </summary>
        private void chkCalTS_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = false;
            if (this.chkCalTS.Checked)
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
            this.chkUseTSLayout.Enabled = visible;
            chkUseTSLayout_CheckedChanged( sender, e );
        }

        /// <summary>
        /// Same pairing as time series: the type box enables the correlation Use box, whose handler
        /// then sets its text box and browse button.
        /// </summary>
        private void chkCalCP_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = false;
            if (this.chkCalCP.Checked)
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
            this.chkUseCPLayout.Enabled = visible;
            chkUseCPLayout_CheckedChanged( sender, e );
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
        /// The layout path box and its browse button are usable only while Use is checked.
        /// </summary>
        private void chkUseTSLayout_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = false;
            if ( chkUseTSLayout.Checked )
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
            this.txtTSLayout.Enabled = visible;
            this.btnBrowseTSLayout.Enabled = visible;
        }

        /// <summary>
        /// Same rule for the correlation layout path and browse button.
        /// </summary>
        private void chkUseCPLayout_CheckedChanged(object sender, EventArgs e)
        {
            bool visible = false;
            if ( chkUseCPLayout.Checked )
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
            this.txtCPLayout.Enabled = visible;
            this.btnBrowseCPLayout.Enabled = visible;
        }
        private void chkUseVPLayout_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkUseFXLayout_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chkUseHFLayout_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chkUseCRLayout_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Starts the dialog at the current text if that file exists, otherwise at CalTS_Layout.cts
        /// in the plot folder. The choice goes only into the text box; OK's UpdatePaths commits it.
        /// The default is built by plain string concatenation, so D:\plots\ gives
        /// D:\plots\CalTS_Layout.cts, while D:\plots gives D:\plotsCalTS_Layout.cts.
        /// </summary>
        private void btnBrowseTSLayout_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Time Series Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalTS_Layout (*.cts)|*.cts";

                string name1 = this.FilePaths[ 0 ] + "CalTS_Layout.cts";
                // LINQ Count on the trimmed string counts its characters, so a blank or
                // whitespace-only box uses the default name.
                if (this.txtTSLayout.Text.Trim().Count() <= 0)
                {
                    dlg.FileName = name1;
                }
                else
                {
                    if (File.Exists(this.txtTSLayout.Text))
                    {
                        dlg.FileName = this.txtTSLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = name1;
                    }
                }
                // The dialog opens in the folder of whichever name was chosen above.
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.txtTSLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same start-location rule for the correlation layout, with CalCP_Layout.ccp as the
        /// default and txtCPLayout as the target.
        /// </summary>
        private void btnBrowseCPLayout_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Correlation Plots Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalCP_Layout (*.ccp)|*.ccp";

                string name1 = this.FilePaths[ 0 ] + "CalCP_Layout.ccp";
                if (this.txtCPLayout.Text.Trim().Count() <= 0)
                {
                    dlg.FileName = name1;
                }
                else
                {
                    if (File.Exists(this.txtCPLayout.Text))
                    {
                        dlg.FileName = this.txtCPLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = name1;
                    }
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.txtCPLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same start-location rule for the vertical profile layout, with CalVP_Layout.cvp as the
        /// default.
        /// </summary>
        private void btnBrowseVPLayout_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Vertical Profile Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalVP_Layout (*.cvp)|*.cvp";

                string name1 = this.FilePaths[ 0 ] + "CalVP_Layout.cvp";
                if (this.txtVPLayout.Text.Trim().Count() <= 0)
                {
                    dlg.FileName = name1;
                }
                else
                {
                    if (File.Exists(this.txtVPLayout.Text))
                    {
                        dlg.FileName = this.txtVPLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = name1;
                    }
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.txtVPLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same start-location rule for the transect flux layout, with CalFX_Layout.cfx as the
        /// default.
        /// </summary>
        private void btnBrowseFXLayout_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Discharge/Flux Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalFX_Layout (*.cfx)|*.cfx";

                string name1 = this.FilePaths[ 0 ] + "CalFX_Layout.cfx";
                if (this.txtFXLayout.Text.Trim().Count() <= 0)
                {
                    dlg.FileName = name1;
                }
                else
                {
                    if (File.Exists(this.txtFXLayout.Text))
                    {
                        dlg.FileName = this.txtFXLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = name1;
                    }
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.txtFXLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same start-location rule for the high frequency layout, with CalHF_Layout.chf as the
        /// default.
        /// </summary>
        private void btnBrowseHFLayout_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration High Frequency Time Series Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalHF_Layout (*.chf)|*.chf";

                string name1 = this.FilePaths[ 0 ] + "CalHF_Layout.chf";
                if (this.txtHFLayout.Text.Trim().Count() <= 0)
                {
                    dlg.FileName = name1;
                }
                else
                {
                    if (File.Exists(this.txtHFLayout.Text))
                    {
                        dlg.FileName = this.txtHFLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = name1;
                    }
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.txtHFLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same start-location rule, filling txtCRLayout, with the .ccp filter and default name
        /// shown below.
        /// </summary>
        private void btnBrowseCRLayout_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Calibration Cruise Profile Plots Layout File";
                dlg.ValidateNames = false;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "CalCP_Layout (*.ccp)|*.ccp";

                string name1 = this.FilePaths[ 0 ] + "CalCP_Layout.ccp";
                if (this.txtCRLayout.Text.Trim().Count() <= 0)
                {
                    dlg.FileName = name1;
                }
                else
                {
                    if (File.Exists(this.txtCRLayout.Text))
                    {
                        dlg.FileName = this.txtCRLayout.Text.Trim();
                    }
                    else
                    {
                        dlg.FileName = name1;
                    }
                }
                dlg.InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.txtCRLayout.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls. Beyond layout, the logic depends on the grpPlots checkbox Tags used
        /// as CalPlots indices (TS 0, CP 1, HF 2, VP 3, CR 5, FX 6), on the Use boxes being nested
        /// in groupBox2, and on the event wiring.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbxFileType = new System.Windows.Forms.ComboBox();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.chkReload = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.btnBrowsePlot = new System.Windows.Forms.Button();
            this.chkUseCRLayout = new System.Windows.Forms.CheckBox();
            this.txtCRLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseCRLayout = new System.Windows.Forms.Button();
            this.chkUseHFLayout = new System.Windows.Forms.CheckBox();
            this.txtHFLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseHFLayout = new System.Windows.Forms.Button();
            this.chkUseFXLayout = new System.Windows.Forms.CheckBox();
            this.txtFXLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseFXLayout = new System.Windows.Forms.Button();
            this.chkUseVPLayout = new System.Windows.Forms.CheckBox();
            this.txtVPLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseVPLayout = new System.Windows.Forms.Button();
            this.chkUseCPLayout = new System.Windows.Forms.CheckBox();
            this.txtCPLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseCPLayout = new System.Windows.Forms.Button();
            this.chkUseTSLayout = new System.Windows.Forms.CheckBox();
            this.txtTSLayout = new System.Windows.Forms.TextBox();
            this.btnBrowseTSLayout = new System.Windows.Forms.Button();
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
            this.chkUseExsitingData = new System.Windows.Forms.CheckBox();
            this.chkExportedData = new System.Windows.Forms.CheckBox();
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
            this.cbxFileType.Location = new System.Drawing.Point(145, 80);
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
            this.chkMultiColumn.Location = new System.Drawing.Point(12, 55);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 63;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Combine model results and observational data points to specify merge series as columns");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // chkReload
            // 
            this.chkReload.AutoSize = true;
            this.chkReload.Location = new System.Drawing.Point(12, 25);
            this.chkReload.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReload.Name = "chkReload";
            this.chkReload.Size = new System.Drawing.Size(174, 19);
            this.chkReload.TabIndex = 41;
            this.chkReload.Tag = "8";
            this.chkReload.Text = "Reload Data && Model Result";
            this.toolTip1.SetToolTip(this.chkReload, "Reload Data & Model Result");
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
            // chkUseCRLayout
            // 
            this.chkUseCRLayout.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkUseCRLayout.AutoSize = true;
            this.chkUseCRLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseCRLayout.Checked = true;
            this.chkUseCRLayout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseCRLayout.Location = new System.Drawing.Point(11, 185);
            this.chkUseCRLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseCRLayout.Name = "chkUseCRLayout";
            this.chkUseCRLayout.Size = new System.Drawing.Size(45, 19);
            this.chkUseCRLayout.TabIndex = 100;
            this.chkUseCRLayout.Tag = "1";
            this.chkUseCRLayout.Text = "Use";
            this.chkUseCRLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkUseCRLayout, "Use the existing layout settings files in the subfolder.");
            this.chkUseCRLayout.UseVisualStyleBackColor = true;
            this.chkUseCRLayout.CheckedChanged += new System.EventHandler(this.chkUseCRLayout_CheckedChanged);
            // 
            // txtCRLayout
            // 
            this.txtCRLayout.Location = new System.Drawing.Point(62, 182);
            this.txtCRLayout.Name = "txtCRLayout";
            this.txtCRLayout.Size = new System.Drawing.Size(682, 23);
            this.txtCRLayout.TabIndex = 99;
            this.toolTip1.SetToolTip(this.txtCRLayout, "Layout file for cruise profile plots");
            // 
            // btnBrowseCRLayout
            // 
            this.btnBrowseCRLayout.Location = new System.Drawing.Point(752, 180);
            this.btnBrowseCRLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseCRLayout.Name = "btnBrowseCRLayout";
            this.btnBrowseCRLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseCRLayout.TabIndex = 98;
            this.btnBrowseCRLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseCRLayout, "Select a different folder to use for layout settings");
            this.btnBrowseCRLayout.UseVisualStyleBackColor = true;
            this.btnBrowseCRLayout.Click += new System.EventHandler(this.btnBrowseCRLayout_Click);
            // 
            // chkUseHFLayout
            // 
            this.chkUseHFLayout.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkUseHFLayout.AutoSize = true;
            this.chkUseHFLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseHFLayout.Checked = true;
            this.chkUseHFLayout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseHFLayout.Location = new System.Drawing.Point(10, 153);
            this.chkUseHFLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseHFLayout.Name = "chkUseHFLayout";
            this.chkUseHFLayout.Size = new System.Drawing.Size(45, 19);
            this.chkUseHFLayout.TabIndex = 97;
            this.chkUseHFLayout.Tag = "1";
            this.chkUseHFLayout.Text = "Use";
            this.chkUseHFLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkUseHFLayout, "Use the existing layout settings files in the subfolder.");
            this.chkUseHFLayout.UseVisualStyleBackColor = true;
            this.chkUseHFLayout.CheckedChanged += new System.EventHandler(this.chkUseHFLayout_CheckedChanged);
            // 
            // txtHFLayout
            // 
            this.txtHFLayout.Location = new System.Drawing.Point(62, 150);
            this.txtHFLayout.Name = "txtHFLayout";
            this.txtHFLayout.Size = new System.Drawing.Size(682, 23);
            this.txtHFLayout.TabIndex = 96;
            this.toolTip1.SetToolTip(this.txtHFLayout, "Layout file for high frequency time series plots");
            // 
            // btnBrowseHFLayout
            // 
            this.btnBrowseHFLayout.Location = new System.Drawing.Point(752, 148);
            this.btnBrowseHFLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseHFLayout.Name = "btnBrowseHFLayout";
            this.btnBrowseHFLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseHFLayout.TabIndex = 95;
            this.btnBrowseHFLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseHFLayout, "Select a different folder to use for layout settings");
            this.btnBrowseHFLayout.UseVisualStyleBackColor = true;
            this.btnBrowseHFLayout.Click += new System.EventHandler(this.btnBrowseHFLayout_Click);
            // 
            // chkUseFXLayout
            // 
            this.chkUseFXLayout.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkUseFXLayout.AutoSize = true;
            this.chkUseFXLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseFXLayout.Checked = true;
            this.chkUseFXLayout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseFXLayout.Location = new System.Drawing.Point(10, 121);
            this.chkUseFXLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseFXLayout.Name = "chkUseFXLayout";
            this.chkUseFXLayout.Size = new System.Drawing.Size(45, 19);
            this.chkUseFXLayout.TabIndex = 94;
            this.chkUseFXLayout.Tag = "1";
            this.chkUseFXLayout.Text = "Use";
            this.chkUseFXLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkUseFXLayout, "Use the existing layout settings files in the subfolder.");
            this.chkUseFXLayout.UseVisualStyleBackColor = true;
            this.chkUseFXLayout.CheckedChanged += new System.EventHandler(this.chkUseFXLayout_CheckedChanged);
            // 
            // txtFXLayout
            // 
            this.txtFXLayout.Location = new System.Drawing.Point(62, 118);
            this.txtFXLayout.Name = "txtFXLayout";
            this.txtFXLayout.Size = new System.Drawing.Size(682, 23);
            this.txtFXLayout.TabIndex = 93;
            this.toolTip1.SetToolTip(this.txtFXLayout, "Layou file for transect flows/fluxes");
            // 
            // btnBrowseFXLayout
            // 
            this.btnBrowseFXLayout.Location = new System.Drawing.Point(752, 116);
            this.btnBrowseFXLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseFXLayout.Name = "btnBrowseFXLayout";
            this.btnBrowseFXLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseFXLayout.TabIndex = 92;
            this.btnBrowseFXLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseFXLayout, "Select a different folder to use for layout settings");
            this.btnBrowseFXLayout.UseVisualStyleBackColor = true;
            this.btnBrowseFXLayout.Click += new System.EventHandler(this.btnBrowseFXLayout_Click);
            // 
            // chkUseVPLayout
            // 
            this.chkUseVPLayout.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkUseVPLayout.AutoSize = true;
            this.chkUseVPLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseVPLayout.Checked = true;
            this.chkUseVPLayout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseVPLayout.Location = new System.Drawing.Point(10, 89);
            this.chkUseVPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseVPLayout.Name = "chkUseVPLayout";
            this.chkUseVPLayout.Size = new System.Drawing.Size(45, 19);
            this.chkUseVPLayout.TabIndex = 91;
            this.chkUseVPLayout.Tag = "1";
            this.chkUseVPLayout.Text = "Use";
            this.chkUseVPLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkUseVPLayout, "Use the existing layout settings files in the subfolder.");
            this.chkUseVPLayout.UseVisualStyleBackColor = true;
            this.chkUseVPLayout.CheckedChanged += new System.EventHandler(this.chkUseVPLayout_CheckedChanged);
            // 
            // txtVPLayout
            // 
            this.txtVPLayout.Location = new System.Drawing.Point(62, 86);
            this.txtVPLayout.Name = "txtVPLayout";
            this.txtVPLayout.Size = new System.Drawing.Size(682, 23);
            this.txtVPLayout.TabIndex = 90;
            this.toolTip1.SetToolTip(this.txtVPLayout, "Layout file for vertical profiles");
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
            // chkUseCPLayout
            // 
            this.chkUseCPLayout.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkUseCPLayout.AutoSize = true;
            this.chkUseCPLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseCPLayout.Checked = true;
            this.chkUseCPLayout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseCPLayout.Location = new System.Drawing.Point(10, 57);
            this.chkUseCPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseCPLayout.Name = "chkUseCPLayout";
            this.chkUseCPLayout.Size = new System.Drawing.Size(45, 19);
            this.chkUseCPLayout.TabIndex = 88;
            this.chkUseCPLayout.Tag = "1";
            this.chkUseCPLayout.Text = "Use";
            this.chkUseCPLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkUseCPLayout, "Use the existing layout settings files in the subfolder.");
            this.chkUseCPLayout.UseVisualStyleBackColor = true;
            this.chkUseCPLayout.CheckedChanged += new System.EventHandler(this.chkUseCPLayout_CheckedChanged);
            // 
            // txtCPLayout
            // 
            this.txtCPLayout.Location = new System.Drawing.Point(62, 54);
            this.txtCPLayout.Name = "txtCPLayout";
            this.txtCPLayout.Size = new System.Drawing.Size(682, 23);
            this.txtCPLayout.TabIndex = 87;
            this.toolTip1.SetToolTip(this.txtCPLayout, "Layout file for correlation plots");
            // 
            // btnBrowseCPLayout
            // 
            this.btnBrowseCPLayout.Location = new System.Drawing.Point(752, 52);
            this.btnBrowseCPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseCPLayout.Name = "btnBrowseCPLayout";
            this.btnBrowseCPLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseCPLayout.TabIndex = 86;
            this.btnBrowseCPLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseCPLayout, "Select a different folder to use for layout settings");
            this.btnBrowseCPLayout.UseVisualStyleBackColor = true;
            this.btnBrowseCPLayout.Click += new System.EventHandler(this.btnBrowseCPLayout_Click);
            // 
            // chkUseTSLayout
            // 
            this.chkUseTSLayout.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkUseTSLayout.AutoSize = true;
            this.chkUseTSLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseTSLayout.Checked = true;
            this.chkUseTSLayout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseTSLayout.Location = new System.Drawing.Point(10, 25);
            this.chkUseTSLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseTSLayout.Name = "chkUseTSLayout";
            this.chkUseTSLayout.Size = new System.Drawing.Size(45, 19);
            this.chkUseTSLayout.TabIndex = 85;
            this.chkUseTSLayout.Tag = "1";
            this.chkUseTSLayout.Text = "Use";
            this.chkUseTSLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkUseTSLayout, "Use the existing layout settings files in the subfolder.");
            this.chkUseTSLayout.UseVisualStyleBackColor = true;
            this.chkUseTSLayout.CheckedChanged += new System.EventHandler(this.chkUseTSLayout_CheckedChanged);
            // 
            // txtTSLayout
            // 
            this.txtTSLayout.Location = new System.Drawing.Point(62, 22);
            this.txtTSLayout.Name = "txtTSLayout";
            this.txtTSLayout.Size = new System.Drawing.Size(682, 23);
            this.txtTSLayout.TabIndex = 84;
            this.toolTip1.SetToolTip(this.txtTSLayout, "Layout file for time series plots");
            // 
            // btnBrowseTSLayout
            // 
            this.btnBrowseTSLayout.Location = new System.Drawing.Point(752, 20);
            this.btnBrowseTSLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseTSLayout.Name = "btnBrowseTSLayout";
            this.btnBrowseTSLayout.Size = new System.Drawing.Size(67, 27);
            this.btnBrowseTSLayout.TabIndex = 101;
            this.btnBrowseTSLayout.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowseTSLayout, "Select a different folder to use for layout settings");
            this.btnBrowseTSLayout.UseVisualStyleBackColor = true;
            this.btnBrowseTSLayout.Click += new System.EventHandler(this.btnBrowseTSLayout_Click);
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
            this.statusStrip.Size = new System.Drawing.Size(997, 29);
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
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(726, 24);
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
            this.btnOK.Location = new System.Drawing.Point(416, 2);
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
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnAutoGen);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 517);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(997, 37);
            this.panel1.TabIndex = 61;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(546, 2);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 59;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAutoGen
            // 
            this.btnAutoGen.Location = new System.Drawing.Point(236, 2);
            this.btnAutoGen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAutoGen.Name = "btnAutoGen";
            this.btnAutoGen.Size = new System.Drawing.Size(154, 27);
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
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(997, 517);
            this.tabControl1.TabIndex = 62;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(989, 489);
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
            this.groupBox2.Controls.Add(this.chkUseCRLayout);
            this.groupBox2.Controls.Add(this.txtCRLayout);
            this.groupBox2.Controls.Add(this.btnBrowseCRLayout);
            this.groupBox2.Controls.Add(this.chkUseHFLayout);
            this.groupBox2.Controls.Add(this.txtHFLayout);
            this.groupBox2.Controls.Add(this.btnBrowseHFLayout);
            this.groupBox2.Controls.Add(this.chkUseFXLayout);
            this.groupBox2.Controls.Add(this.txtFXLayout);
            this.groupBox2.Controls.Add(this.btnBrowseFXLayout);
            this.groupBox2.Controls.Add(this.chkUseVPLayout);
            this.groupBox2.Controls.Add(this.txtVPLayout);
            this.groupBox2.Controls.Add(this.btnBrowseVPLayout);
            this.groupBox2.Controls.Add(this.chkUseCPLayout);
            this.groupBox2.Controls.Add(this.txtCPLayout);
            this.groupBox2.Controls.Add(this.btnBrowseCPLayout);
            this.groupBox2.Controls.Add(this.chkUseTSLayout);
            this.groupBox2.Controls.Add(this.txtTSLayout);
            this.groupBox2.Location = new System.Drawing.Point(126, 29);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(830, 215);
            this.groupBox2.TabIndex = 84;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Layout files for Calibration Plots";
            // 
            // chkCalCR
            // 
            this.chkCalCR.AutoSize = true;
            this.chkCalCR.Checked = true;
            this.chkCalCR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCalCR.Location = new System.Drawing.Point(12, 214);
            this.chkCalCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCalCR.Name = "chkCalCR";
            this.chkCalCR.Size = new System.Drawing.Size(96, 19);
            this.chkCalCR.TabIndex = 10;
            this.chkCalCR.Tag = "5";
            this.chkCalCR.Text = "Cruise Profile";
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
            this.chkCalTS.Size = new System.Drawing.Size(85, 19);
            this.chkCalTS.TabIndex = 5;
            this.chkCalTS.Tag = "0";
            this.chkCalTS.Text = "Time Series";
            this.chkCalTS.UseVisualStyleBackColor = true;
            this.chkCalTS.CheckedChanged += new System.EventHandler(this.chkCalTS_CheckedChanged);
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
            this.chkCalCP.CheckedChanged += new System.EventHandler(this.chkCalCP_CheckedChanged);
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
            this.rbnHtm.Size = new System.Drawing.Size(110, 19);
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
            this.btnStats.Location = new System.Drawing.Point(715, 26);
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
            this.groupBox1.Controls.Add(this.chkMultiColumn);
            this.groupBox1.Controls.Add(this.chkPlots);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.chkUseExsitingData);
            this.groupBox1.Controls.Add(this.chkExportedData);
            this.groupBox1.Controls.Add(this.chkReload);
            this.groupBox1.Controls.Add(this.btnBrowseData);
            this.groupBox1.Controls.Add(this.btnBrowseImport);
            this.groupBox1.Controls.Add(this.btnBrowsePlot);
            this.groupBox1.Location = new System.Drawing.Point(9, 285);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(965, 117);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Generate Options";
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
            this.label6.Location = new System.Drawing.Point(11, 84);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 15);
            this.label6.TabIndex = 3;
            this.label6.Text = "Exported Image Type:";
            // 
            // chkUseExsitingData
            // 
            this.chkUseExsitingData.AutoSize = true;
            this.chkUseExsitingData.Location = new System.Drawing.Point(583, 25);
            this.chkUseExsitingData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseExsitingData.Name = "chkUseExsitingData";
            this.chkUseExsitingData.Size = new System.Drawing.Size(187, 19);
            this.chkUseExsitingData.TabIndex = 58;
            this.chkUseExsitingData.Tag = "1";
            this.chkUseExsitingData.Text = "Use Existing Model Extractions";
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
            this.chkExportedData.Size = new System.Drawing.Size(130, 19);
            this.chkExportedData.TabIndex = 58;
            this.chkExportedData.Tag = "1";
            this.chkExportedData.Text = "Export Model Series";
            this.chkExportedData.UseVisualStyleBackColor = true;
            this.chkExportedData.CheckedChanged += new System.EventHandler(this.chkExportedData_CheckedChanged);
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
            this.panel4.Location = new System.Drawing.Point(0, 554);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(997, 27);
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

        /// <summary>
        /// Container for designer components such as the tooltip, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Passed with the label and progress bar below to IODiagnostic in SetControls.
        /// </summary>
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        /// <summary>
        /// The label that IODiagnostic writes status text to.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cbxFileType;
        /// <summary>
        /// Its direct CheckBox children are read by SetControls and GetCalPlots by Tag, and
        /// Generate may disable the whole group.
        /// </summary>
        private System.Windows.Forms.GroupBox grpPlots;
        private System.Windows.Forms.CheckBox chkCalCR;
        private System.Windows.Forms.CheckBox chkCalTS;
        private System.Windows.Forms.CheckBox chkCalCP;
        private System.Windows.Forms.CheckBox chkCalVP;
        private System.Windows.Forms.CheckBox chkCalFX;
        private System.Windows.Forms.CheckBox chkCalHF;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// The Generate button, wired to btnAutoGen_Click.
        /// </summary>
        private System.Windows.Forms.Button btnAutoGen;
        private System.Windows.Forms.GroupBox grpReports;
        private System.Windows.Forms.RadioButton rbntxt;
        private System.Windows.Forms.RadioButton rbnHtm;
        /// <summary>
        /// Also mapped to GeneralOpts[2] and to slot 3 of the Generate option array.
        /// </summary>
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
        /// Read as Reload by both OK and Generate.
        /// </summary>
        private System.Windows.Forms.CheckBox chkReload;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Mapped to GeneralOpts[1] and to slot 4 of the Generate option array.
        /// </summary>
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
        /// <summary>
        /// Holds the layout rows; being a nested GroupBox keeps its Use boxes out of the grpPlots
        /// checkbox scans.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkUseCRLayout;
        private System.Windows.Forms.TextBox txtCRLayout;
        private System.Windows.Forms.Button btnBrowseCRLayout;
        private System.Windows.Forms.CheckBox chkUseHFLayout;
        private System.Windows.Forms.TextBox txtHFLayout;
        private System.Windows.Forms.Button btnBrowseHFLayout;
        private System.Windows.Forms.CheckBox chkUseFXLayout;
        private System.Windows.Forms.TextBox txtFXLayout;
        private System.Windows.Forms.Button btnBrowseFXLayout;
        private System.Windows.Forms.CheckBox chkUseVPLayout;
        private System.Windows.Forms.TextBox txtVPLayout;
        private System.Windows.Forms.Button btnBrowseVPLayout;
        private System.Windows.Forms.CheckBox chkUseCPLayout;
        private System.Windows.Forms.TextBox txtCPLayout;
        private System.Windows.Forms.Button btnBrowseCPLayout;
        /// <summary>
        /// Also read directly by Generate when deciding isUseLayout for time series.
        /// </summary>
        private System.Windows.Forms.CheckBox chkUseTSLayout;
        private System.Windows.Forms.TextBox txtTSLayout;
        private System.Windows.Forms.Button btnBrowseTSLayout;
    }
}
