/*
 * Edits the SWAN wave-export settings on a private SwanModel copy and writes them back to the
 * model's master SwanModel when OK is pressed. The constructor refreshes the master from the model
 * and copies it. SetControls then clamps the copy's time window to the run timing and fills the
 * text boxes and checkboxes. Each checkbox in groupBox1 carries an integer Tag that indexes the
 * Used array, read on open and written on export. The settings and boundary-condition dialogs are
 * handed the same copy, and btnExport_Click validates the inputs before copying everything back.
 */
#region Using Directives

using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.EFDC;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using Timing = EVRALIX.Data.InputDataModels.RunControl.Timing;

#endregion

namespace EVRALIX.EE
{
    public class frmWaveExportSWAN : frmBase
    {
        private Model m_model;                      //parent EEModel
        /// <summary>
        /// Working copy shared with the sub-dialogs; it reaches m_model.WaveModule.SwanModel only
        /// through the GetDataFrom call at the end of btnExport_Click.
        /// </summary>
        private SwanModel m_swan;                   //swan
        private IODiagnostic m_diag;

        /// <summary>
        /// InitializeComponent must run before SetControls, because SetControls writes into the
        /// controls it creates and relies on their TextChanged handlers already being wired.
        /// </summary>
        public frmWaveExportSWAN(Model model)
        {
            InitializeComponent();
            this.ApplyDialogIcon();

            m_model = model;

            m_swan = new SwanModel(m_model);

            //Make sure the object is updated to the master 
            m_model.WaveModule.SwanModel.GetDataFromModel(m_model);
            // Copied from the master only after the master was refreshed from the model, so the
            // dialog starts from current model values.
            m_swan.GetDataFrom(m_model.WaveModule.SwanModel);

            SetControls();
        }

        #region Methods         
        /// <summary>
        /// The time clamps run in order, and comparisons with NaN are false. Example with model
        /// timing 0 to 10, TimeBegin -2 and TimeEnd NaN: the first check is skipped, begin becomes
        /// 0, the third check is skipped, and end becomes 10, giving 0.000 to 10.000.
        /// </summary>
        private void SetControls()
        {
            if (m_swan.TimeBegin > m_swan.TimeEnd)
            {
                m_swan.TimeBegin = m_swan.TimeEnd;
            }

            Timing modelTiming = m_model.JsonInputData.RunControl.Timing;
            if (double.IsNaN(m_swan.TimeBegin) || m_swan.TimeBegin < modelTiming.StartTime)
            {
                m_swan.TimeBegin = modelTiming.StartTime;
            }

            // Handles a begin that was just raised to StartTime past the stored end, for example
            // begin -5, end -1, start 0. In that case end is moved to the model's EndTime.
            if (m_swan.TimeBegin > m_swan.TimeEnd)
            {
                m_swan.TimeEnd = modelTiming.EndTime;
            }

            if (double.IsNaN(m_swan.TimeEnd) || m_swan.TimeEnd > modelTiming.EndTime)
            {
                m_swan.TimeEnd = modelTiming.EndTime;
            }

            // Setting these texts raises tbxTBegin_TextChanged and tbxTEnd_TextChanged, which fill
            // the calendar-date boxes beside them.
            txtDayBegin.Text = m_swan.TimeBegin.ToString("F3");
            txtDayEnd.Text = m_swan.TimeEnd.ToString("F3");

            btnSetBC.Enabled = m_model.BoundaryConditionRepository.BcGroupLevel.Count > 0;      //if no base levels defined, grey out the Boundary Condition button

            tbxWorkingPath.Text = m_swan.FilePath;

            tbxTStep.Text = m_swan.TimeStep.ToString();

            ////Set the checkboxes
            foreach (Control ctrl in groupBox1.Controls)
            {
                // Only the CheckBoxes inside groupBox1 are mapped. Each one's Tag gives its Used
                // slot, for example chkWind "4" maps to Used[4] and chkVeg "9" maps to Used[9].
                if (ctrl is CheckBox)
                {
                    CheckBox chk = (CheckBox)ctrl;
                    int i = 0;
                    //The values aren't set to enum index, so need to get them differently 
                    //https://stackoverflow.com/questions/6167692/c-sharp-enums-as-numeric-values					
                    i = chk.Tag.ToString().ParseTo<int>(0);
                    // Setting Checked raises CheckedChanged only when the value changes, so
                    // chkOpenBc's handler may not have run yet.
                    chk.Checked = m_swan.Used[i];
                }
            }
            // Runs after the checkbox loop so btnSetBC.Enabled follows the restored chkOpenBc
            // state even when its Checked value did not change. This replaces the enabled state
            // set from BcGroupLevel above.
            chkOpenBc_CheckedChanged(null, null); //initialize dependents
        }

        /// <summary>
        /// Converts the typed day number into a calendar date by adding it to the run's BaseDate;
        /// 1.5 shows the time 1.5 days after BaseDate. If TryAddDays fails, txtTimeBegin keeps its
        /// previous text.
        /// </summary>
        private void tbxTBegin_TextChanged(object sender, System.EventArgs e)
        {
            var temp = txtDayBegin.Text.ParseTo(0.0);
            if (m_model.JsonInputData.RunControl.Timing.BaseDate.TryAddDays(temp, out System.DateTime d))
            {
                txtTimeBegin.Text = d.ToString(StringConstants.FormatDateTime);
            }
        }

        /// <summary>
        /// Mirror of tbxTBegin_TextChanged for the end day, filling txtTimeEnd.
        /// </summary>
        private void tbxTEnd_TextChanged(object sender, System.EventArgs e)
        {
            var temp = txtDayEnd.Text.ParseTo(0.0);
            if (m_model.JsonInputData.RunControl.Timing.BaseDate.TryAddDays(temp, out System.DateTime d))
            {
                txtTimeEnd.Text = d.ToString(StringConstants.FormatDateTime);
            }
        }

        #endregion
        #region Events

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An OpenFileDialog stands in for a folder picker. With name validation and the
                // file-exists check off, the placeholder file name is accepted, and only the
                // folder part of the returned path is kept.
                var dlg = new OpenFileDialog();
                //https://www.pcreview.co.uk/forums/folder-browser-dialog-thread724142.html
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.InitialDirectory = m_model.AnalysisPath;
                dlg.FileName = "Folder Selection";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // GetDirectoryName strips the placeholder name, leaving the folder the user
                    // browsed to.
                    tbxWorkingPath.Text = Path.GetDirectoryName(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSwanParams_Click(object sender, System.EventArgs e)
        {
            // Receives the working copy, so anything that dialog stores there is committed to the
            // master only when OK runs btnExport_Click.
            var frm = new frmSWANSettings(m_swan);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        private void btnSetBC_Click(object sender, System.EventArgs e)
        {
            var frm = new frmWaveBcSWAN(m_model, m_swan);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler unless a check
        /// resets DialogResult to None, which keeps the dialog open with focus on the bad field.
        /// Begin is checked only against StartTime and end only against EndTime.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            //check validity of all items
            double tb = txtDayBegin.Text.ParseTo(0.0);
            var timing = m_model.JsonInputData.RunControl.Timing;
            if (tb < timing.StartTime)
            {
                DialogService.Show(string.Format("Invalid Begin Time value! The value must be in the range of ({0} - {1}).", timing.StartTime, timing.EndTime));
                txtDayBegin.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            double te = txtDayEnd.Text.ParseTo(0.0);
            if (te > timing.EndTime)
            {
                DialogService.Show(string.Format("Invalid End Time value! The value must be in the range of ({0} - {1}).", timing.StartTime, timing.EndTime));
                txtDayEnd.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            // These are stored before the time-step check, so a rejected step still leaves the new
            // window in the working copy but not in the master.
            m_swan.TimeBegin = tb;
            m_swan.TimeEnd = te;

            double dt = tbxTStep.Text.ParseTo(0.0);
            // The step is in hours and the window is in days, hence the factor 24. With begin 0
            // and end 0.5 the window is 12 hours, so 6 is accepted and 13 is rejected.
            if (dt <= 0.0 || dt > (te - tb) * 24.0)
            {
                if (dt <= 0.0)
                {
                    DialogService.Show($"Invalid time step! The value must be greater than zero.");
                }
                else
                {
                    DialogService.Show($"Invalid time step! The value must be lower than run time model.");
                }
                tbxTStep.Focus();
                DialogResult = DialogResult.None;
                return;
            }
            else
            {
                m_swan.TimeStep = dt;
            }

            ////Get the checkboxes
            foreach (Control ctrl in groupBox1.Controls)
            {
                if (ctrl is CheckBox)
                {
                    var chk = (CheckBox)ctrl;
                    int i = 0;
                    //The values aren't set to enum index, so need to get them differently 
                    //https://stackoverflow.com/questions/6167692/c-sharp-enums-as-numeric-values					
                    i = chk.Tag.ToString().ParseTo<int>(0);
                    // Mirror of the loading loop in SetControls: each box writes back to the Used
                    // slot named by its Tag.
                    m_swan.Used[i] = chk.Checked;
                }
            }

            // Only ever sets the flag. An unchecked wind box leaves IsQuadruplet as it was.
            if (chkWind.Checked)
            {
                //If wind forcings are used, then set quad flag.  EEGUI does this when the file is exported
                m_swan.IsQuadruplet = true;
            }

            // Any non-empty path text is stored whether or not the folder exists. Empty text keeps
            // the previous FilePath.
            if (Directory.Exists(tbxWorkingPath.Text) || !string.IsNullOrEmpty(tbxWorkingPath.Text))
            {
                m_swan.FilePath = tbxWorkingPath.Text;
            }

            // The single commit point: everything edited on the working copy, including by the
            // sub-dialogs, is copied into the model's master SwanModel here.
            m_model.WaveModule.SwanModel.GetDataFrom(m_swan);
        }

        /// <summary>
        /// Keeps the Boundary Conditions button usable only while open boundary conditions are
        /// selected.
        /// </summary>
        private void chkOpenBc_CheckedChanged(object sender, System.EventArgs e)
        {
            btnSetBC.Enabled = chkOpenBc.Checked;
        }

        //Help
        private void frmWaveExportSWAN_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmWaveExportSWAN_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control control = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops the help request from also being passed to parent
            // controls.
            hlpevent.Handled = true;
        }

        private void chkMaster_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkGrid_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkBathy_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkWind_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkWSEL_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chkVelocities_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void chk_CheckedChanged(object sender, System.EventArgs e)
        {

        }
        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != components))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// the groupBox1 control.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;

        #region Windows Form Designer generated code
			/// <summary>
			/// The checkbox Tag strings set here, "0" to "9", are the Used indexes read and written
			/// by SetControls and btnExport_Click. btnOK is wired to btnExport_Click.
			/// </summary>
			private void InitializeComponent()
			{
 this.groupBox1 =  new System.Windows.Forms.GroupBox();
this.chkVeg =  new System.Windows.Forms.CheckBox();
this.chkUnsteady =  new System.Windows.Forms.CheckBox();
this.chkWSEL =  new System.Windows.Forms.CheckBox();
this.chk =  new System.Windows.Forms.CheckBox();
this.chkOpenBc =  new System.Windows.Forms.CheckBox();
this.chkVelocities =  new System.Windows.Forms.CheckBox();
this.chkWind =  new System.Windows.Forms.CheckBox();
this.chkBathy =  new System.Windows.Forms.CheckBox();
this.chkGrid =  new System.Windows.Forms.CheckBox();
this.chkMaster =  new System.Windows.Forms.CheckBox();
this.groupBox2 =  new System.Windows.Forms.GroupBox();
this.tbxTStep =  new System.Windows.Forms.TextBox();
this.txtTimeEnd =  new System.Windows.Forms.TextBox();
this.txtDayEnd =  new System.Windows.Forms.TextBox();
this.txtTimeBegin =  new System.Windows.Forms.TextBox();
this.txtDayBegin =  new System.Windows.Forms.TextBox();
this.label3 =  new System.Windows.Forms.Label();
this.label2 =  new System.Windows.Forms.Label();
this.label1 =  new System.Windows.Forms.Label();
this.label4 =  new System.Windows.Forms.Label();
this.textBox4 =  new System.Windows.Forms.TextBox();
this.btnSwanParams =  new System.Windows.Forms.Button();
this.btnSetBC =  new System.Windows.Forms.Button();
this.groupBox3 =  new System.Windows.Forms.GroupBox();
this.tbxWorkingPath =  new System.Windows.Forms.TextBox();
this.btnBrowse =  new System.Windows.Forms.Button();
this.btnOK =  new System.Windows.Forms.Button();
this.btnCancel =  new System.Windows.Forms.Button();
this.groupBox1.SuspendLayout();
this.groupBox2.SuspendLayout();
this.groupBox3.SuspendLayout();
this.SuspendLayout();
//
// groupBox1
//
this.groupBox1.Controls.Add(this.chkVeg);
this.groupBox1.Controls.Add(this.chkUnsteady);
this.groupBox1.Controls.Add(this.chkWSEL);
this.groupBox1.Controls.Add(this.chk);
this.groupBox1.Controls.Add(this.chkOpenBc);
this.groupBox1.Controls.Add(this.chkVelocities);
this.groupBox1.Controls.Add(this.chkWind);
this.groupBox1.Controls.Add(this.chkBathy);
this.groupBox1.Controls.Add(this.chkGrid);
this.groupBox1.Controls.Add(this.chkMaster);
this.groupBox1.Location =  new System.Drawing.Point(14, 14);
this.groupBox1.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.groupBox1.Name =  "groupBox1";
this.groupBox1.Padding =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.groupBox1.Size =  new System.Drawing.Size(570, 132);
this.groupBox1.TabIndex =  0;
this.groupBox1.TabStop =  false;
this.groupBox1.Text =  "Generate SWAN Input";
//
// chkVeg
//
this.chkVeg.AutoSize =  true;
this.chkVeg.Location =  new System.Drawing.Point(13, 102);
this.chkVeg.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkVeg.Name =  "chkVeg";
this.chkVeg.Size =  new System.Drawing.Size(82, 19);
this.chkVeg.TabIndex =  10;
this.chkVeg.Tag =  "9";
this.chkVeg.Text =  "Vegetation";
this.chkVeg.UseVisualStyleBackColor =  true;
//
// chkUnsteady
//
this.chkUnsteady.AutoSize =  true;
this.chkUnsteady.Location =  new System.Drawing.Point(172, 22);
this.chkUnsteady.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkUnsteady.Name =  "chkUnsteady";
this.chkUnsteady.Enabled =  false;
this.chkUnsteady.Size =  new System.Drawing.Size(142, 19);
this.chkUnsteady.TabIndex =  2;
this.chkUnsteady.Tag =  "3";
this.chkUnsteady.Text =  "Time Varying Forcings";
this.chkUnsteady.UseVisualStyleBackColor =  true;
//
// chkWSEL
//
this.chkWSEL.AutoSize =  true;
this.chkWSEL.Location =  new System.Drawing.Point(366, 22);
this.chkWSEL.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkWSEL.Name =  "chkWSEL";
this.chkWSEL.Enabled =  false;
this.chkWSEL.Size =  new System.Drawing.Size(155, 19);
this.chkWSEL.TabIndex =  3;
this.chkWSEL.Tag =  "6";
this.chkWSEL.Text =  "Water Surface Elevations";
this.chkWSEL.UseVisualStyleBackColor =  true;
this.chkWSEL.CheckedChanged +=  new System.EventHandler(this.chkWSEL_CheckedChanged);
//
// chk
//
this.chk.AutoSize =  true;
this.chk.Location =  new System.Drawing.Point(366, 75);
this.chk.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chk.Name =  "chk";
this.chk.Enabled =  false;
this.chk.Checked =  true;
this.chk.CheckState = CheckState.Checked;
this.chk.Size =  new System.Drawing.Size(118, 19);
this.chk.TabIndex =  9;
this.chk.Tag =  "8";
this.chk.Text =  "Output Locations";
this.chk.UseVisualStyleBackColor =  true;
this.chk.CheckedChanged +=  new System.EventHandler(this.chk_CheckedChanged);
//
// chkOpenBc
//
this.chkOpenBc.AutoSize =  true;
this.chkOpenBc.Location =  new System.Drawing.Point(172, 75);
this.chkOpenBc.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkOpenBc.Name =  "chkOpenBc";
this.chkOpenBc.Size =  new System.Drawing.Size(170, 19);
this.chkOpenBc.TabIndex =  8;
this.chkOpenBc.Tag =  "5";
this.chkOpenBc.Text =  "Open Boundary Conditions";
this.chkOpenBc.UseVisualStyleBackColor =  true;
this.chkOpenBc.CheckedChanged +=  new System.EventHandler(this.chkOpenBc_CheckedChanged);
//
// chkVelocities
//
this.chkVelocities.AutoSize =  true;
this.chkVelocities.Location =  new System.Drawing.Point(366, 48);
this.chkVelocities.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkVelocities.Name =  "chkVelocities";
this.chkVelocities.Enabled =  false;
this.chkVelocities.Size =  new System.Drawing.Size(103, 19);
this.chkVelocities.TabIndex =  6;
this.chkVelocities.Tag =  "7";
this.chkVelocities.Text =  "Flow Velocities";
this.chkVelocities.UseVisualStyleBackColor =  true;
this.chkVelocities.CheckedChanged +=  new System.EventHandler(this.chkVelocities_CheckedChanged);
//
// chkWind
//
this.chkWind.AutoSize =  true;
this.chkWind.Location =  new System.Drawing.Point(172, 48);
this.chkWind.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkWind.Name =  "chkWind";
this.chkWind.Size =  new System.Drawing.Size(102, 19);
this.chkWind.TabIndex =  5;
this.chkWind.Tag =  "4";
this.chkWind.Text =  "Wind Forcings";
this.chkWind.UseVisualStyleBackColor =  true;
this.chkWind.CheckedChanged +=  new System.EventHandler(this.chkWind_CheckedChanged);
//
// chkBathy
//
this.chkBathy.AutoSize =  true;
this.chkBathy.Location =  new System.Drawing.Point(13, 75);
this.chkBathy.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkBathy.Name =  "chkBathy";
this.chkBathy.Checked =  true;
this.chkBathy.CheckState = CheckState.Checked;
this.chkBathy.Size =  new System.Drawing.Size(132, 19);
this.chkBathy.TabIndex =  7;
this.chkBathy.Tag =  "2";
this.chkBathy.Text =  "Bottom Topography";
this.chkBathy.UseVisualStyleBackColor =  true;
this.chkBathy.CheckedChanged +=  new System.EventHandler(this.chkBathy_CheckedChanged);
//
// chkGrid
//
this.chkGrid.AutoSize =  true;
this.chkGrid.Location =  new System.Drawing.Point(13, 48);
this.chkGrid.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkGrid.Name =  "chkGrid";
this.chkGrid.Checked =  true;
this.chkGrid.CheckState = CheckState.Checked;
this.chkGrid.Size =  new System.Drawing.Size(131, 19);
this.chkGrid.TabIndex =  4;
this.chkGrid.Tag =  "1";
this.chkGrid.Text =  "Computational Grid";
this.chkGrid.UseVisualStyleBackColor =  true;
this.chkGrid.CheckedChanged +=  new System.EventHandler(this.chkGrid_CheckedChanged);
//
// chkMaster
//
this.chkMaster.AutoSize =  true;
this.chkMaster.Location =  new System.Drawing.Point(13, 22);
this.chkMaster.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.chkMaster.Name =  "chkMaster";
this.chkMaster.Checked =  true;
this.chkMaster.CheckState = CheckState.Checked;
this.chkMaster.Size =  new System.Drawing.Size(93, 19);
this.chkMaster.TabIndex =  1;
this.chkMaster.Tag =  "0";
this.chkMaster.Text =  "Master Input";
this.chkMaster.UseVisualStyleBackColor =  true;
this.chkMaster.CheckedChanged +=  new System.EventHandler(this.chkMaster_CheckedChanged);
//
// groupBox2
//
this.groupBox2.Controls.Add(this.tbxTStep);
this.groupBox2.Controls.Add(this.txtTimeEnd);
this.groupBox2.Controls.Add(this.txtDayEnd);
this.groupBox2.Controls.Add(this.txtTimeBegin);
this.groupBox2.Controls.Add(this.txtDayBegin);
this.groupBox2.Controls.Add(this.label3);
this.groupBox2.Controls.Add(this.label2);
this.groupBox2.Controls.Add(this.label1);
this.groupBox2.Location =  new System.Drawing.Point(14, 152);
this.groupBox2.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.groupBox2.Name =  "groupBox2";
this.groupBox2.Padding =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.groupBox2.Size =  new System.Drawing.Size(385, 125);
this.groupBox2.TabIndex =  1;
this.groupBox2.TabStop =  false;
this.groupBox2.Text =  "Timing Options";
//
// tbxTStep
//
this.tbxTStep.Location =  new System.Drawing.Point(150, 82);
this.tbxTStep.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.tbxTStep.Name =  "tbxTStep";
this.tbxTStep.Size =  new System.Drawing.Size(62, 23);
this.tbxTStep.TabIndex =  8;
this.tbxTStep.Text =  "6";
//
// txtTimeEnd
//
this.txtTimeEnd.Location =  new System.Drawing.Point(220, 52);
this.txtTimeEnd.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.txtTimeEnd.Name =  "txtTimeEnd";
this.txtTimeEnd.Size =  new System.Drawing.Size(158, 23);
this.txtTimeEnd.TabIndex =  6;
//
// txtDayEnd
//
this.txtDayEnd.Location =  new System.Drawing.Point(150, 52);
this.txtDayEnd.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.txtDayEnd.Name =  "txtDayEnd";
this.txtDayEnd.Size =  new System.Drawing.Size(62, 23);
this.txtDayEnd.TabIndex =  5;
this.txtDayEnd.Text =  "0";
this.txtDayEnd.TextChanged +=  new System.EventHandler(this.tbxTEnd_TextChanged);
//
// txtTimeBegin
//
this.txtTimeBegin.Location =  new System.Drawing.Point(220, 22);
this.txtTimeBegin.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.txtTimeBegin.Name =  "txtTimeBegin";
this.txtTimeBegin.Size =  new System.Drawing.Size(158, 23);
this.txtTimeBegin.TabIndex =  3;
//
// txtDayBegin
//
this.txtDayBegin.Location =  new System.Drawing.Point(150, 22);
this.txtDayBegin.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.txtDayBegin.Name =  "txtDayBegin";
this.txtDayBegin.Size =  new System.Drawing.Size(62, 23);
this.txtDayBegin.TabIndex =  2;
this.txtDayBegin.Text =  "0";
this.txtDayBegin.TextChanged +=  new System.EventHandler(this.tbxTBegin_TextChanged);
//
// label3
//
this.label3.Location =  new System.Drawing.Point(6, 82);
this.label3.Margin =  new System.Windows.Forms.Padding(4, 0, 4, 0);
this.label3.Name =  "label3";
this.label3.Size =  new System.Drawing.Size(140, 23);
this.label3.TabIndex =  7;
this.label3.Text =  "Time Step (hours):";
this.label3.TextAlign =  System.Drawing.ContentAlignment.MiddleRight;
//
// label2
//
this.label2.Location =  new System.Drawing.Point(6, 52);
this.label2.Margin =  new System.Windows.Forms.Padding(4, 0, 4, 0);
this.label2.Name =  "label2";
this.label2.Size =  new System.Drawing.Size(140, 23);
this.label2.TabIndex =  4;
this.label2.Text =  "End Julian Day:";
this.label2.TextAlign =  System.Drawing.ContentAlignment.MiddleRight;
//
// label1
//
this.label1.Location =  new System.Drawing.Point(6, 22);
this.label1.Margin =  new System.Windows.Forms.Padding(4, 0, 4, 0);
this.label1.Name =  "label1";
this.label1.Size =  new System.Drawing.Size(140, 23);
this.label1.TabIndex =  1;
this.label1.Text =  "Begin Julian Day:";
this.label1.TextAlign =  System.Drawing.ContentAlignment.MiddleRight;
//
// label4
//
this.label4.Location =  new System.Drawing.Point(406, 160);
this.label4.Margin =  new System.Windows.Forms.Padding(4, 0, 4, 0);
this.label4.Name =  "label4";
this.label4.Size =  new System.Drawing.Size(102, 23);
this.label4.TabIndex =  3;
this.label4.Text =  "Dry Flag:";
this.label4.TextAlign =  System.Drawing.ContentAlignment.MiddleRight;
//
// textBox4
//
this.textBox4.Location =  new System.Drawing.Point(511, 160);
this.textBox4.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.textBox4.Name =  "textBox4";
this.textBox4.Size =  new System.Drawing.Size(62, 23);
this.textBox4.TabIndex =  4;
this.textBox4.Text =  "-999";
//
// btnSwanParams
//
this.btnSwanParams.Location =  new System.Drawing.Point(434, 201);
this.btnSwanParams.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.btnSwanParams.Name =  "btnSwanParams";
this.btnSwanParams.Size =  new System.Drawing.Size(140, 27);
this.btnSwanParams.TabIndex =  5;
this.btnSwanParams.Text =  "SWAN Settings";
this.btnSwanParams.UseVisualStyleBackColor =  true;
this.btnSwanParams.Click +=  new System.EventHandler(this.btnSwanParams_Click);
//
// btnSetBC
//
this.btnSetBC.Location =  new System.Drawing.Point(434, 250);
this.btnSetBC.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.btnSetBC.Name =  "btnSetBC";
this.btnSetBC.Size =  new System.Drawing.Size(140, 27);
this.btnSetBC.TabIndex =  6;
this.btnSetBC.Text =  "Boundary Conditions";
this.btnSetBC.UseVisualStyleBackColor =  true;
this.btnSetBC.Click +=  new System.EventHandler(this.btnSetBC_Click);
//
// groupBox3
//
this.groupBox3.Controls.Add(this.tbxWorkingPath);
this.groupBox3.Controls.Add(this.btnBrowse);
this.groupBox3.Location =  new System.Drawing.Point(14, 285);
this.groupBox3.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.groupBox3.Name =  "groupBox3";
this.groupBox3.Padding =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.groupBox3.Size =  new System.Drawing.Size(570, 54);
this.groupBox3.TabIndex =  7;
this.groupBox3.TabStop =  false;
this.groupBox3.Text =  "Export SWAN Input Directory";
//
// tbxWorkingPath
//
this.tbxWorkingPath.Location =  new System.Drawing.Point(13, 22);
this.tbxWorkingPath.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.tbxWorkingPath.Name =  "tbxWorkingPath";
this.tbxWorkingPath.Size =  new System.Drawing.Size(429, 23);
this.tbxWorkingPath.TabIndex =  0;
//
// btnBrowse
//
this.btnBrowse.Location =  new System.Drawing.Point(446, 21);
this.btnBrowse.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.btnBrowse.Name =  "btnBrowse";
this.btnBrowse.Size =  new System.Drawing.Size(88, 27);
this.btnBrowse.TabIndex =  2;
this.btnBrowse.Text =  "Browse";
this.btnBrowse.UseVisualStyleBackColor =  true;
this.btnBrowse.Click +=  new System.EventHandler(this.btnBrowse_Click);
//
// btnOK
//
this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | 
    System.Windows.Forms.AnchorStyles.Right));
this.btnOK.DialogResult =  System.Windows.Forms.DialogResult.OK;
this.btnOK.Location =  new System.Drawing.Point(358, 360);
this.btnOK.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.btnOK.Name =  "btnOK";
this.btnOK.Size =  new System.Drawing.Size(88, 27);
this.btnOK.TabIndex =  8;
this.btnOK.Text =  "OK";
this.btnOK.UseVisualStyleBackColor =  true;
this.btnOK.Click +=  new System.EventHandler(this.btnExport_Click);
//
// btnCancel
//
this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | 
    System.Windows.Forms.AnchorStyles.Right));
this.btnCancel.DialogResult =  System.Windows.Forms.DialogResult.Cancel;
this.btnCancel.Location =  new System.Drawing.Point(497, 360);
this.btnCancel.Margin =  new System.Windows.Forms.Padding(4, 3, 4, 3);
this.btnCancel.Name =  "btnCancel";
this.btnCancel.Size =  new System.Drawing.Size(88, 27);
this.btnCancel.TabIndex =  9;
this.btnCancel.Text =  "Cancel";
this.btnCancel.UseVisualStyleBackColor =  true;
//
//
// frmWaveExportSWAN
//
this.AutoScaleDimensions =  new System.Drawing.SizeF(7F, 15F);
this.AutoScaleMode =  System.Windows.Forms.AutoScaleMode.Font;
this.ClientSize =  new System.Drawing.Size(616, 398);
this.Controls.Add(this.groupBox3);
this.Controls.Add(this.btnCancel);
this.Controls.Add(this.btnOK);
this.Controls.Add(this.btnSetBC);
this.Controls.Add(this.btnSwanParams);
this.Controls.Add(this.groupBox2);
this.Controls.Add(this.groupBox1);
this.Controls.Add(this.textBox4);
this.Controls.Add(this.label4);
this.FormBorderStyle =  System.Windows.Forms.FormBorderStyle.FixedSingle;
this.HelpButton =  true;
this.Margin =  new System.Windows.Forms.Padding(5, 3, 5, 3);
this.MaximizeBox =  false;
this.MinimizeBox =  false;
this.Name =  "frmWaveExportSWAN";
this.Tag =  "1095204973";
this.Text =  "Create SWAN Input";
this.HelpButtonClicked +=  new System.ComponentModel.CancelEventHandler(this.frmWaveExportSWAN_HelpButtonClicked);
this.HelpRequested +=  new System.Windows.Forms.HelpEventHandler(this.frmWaveExportSWAN_HelpRequested);
this.groupBox1.ResumeLayout( false);
this.groupBox1.PerformLayout();
this.groupBox2.ResumeLayout( false);
this.groupBox2.PerformLayout();
this.groupBox3.ResumeLayout( false);
this.groupBox3.PerformLayout();
this.ResumeLayout( false);
this.PerformLayout();
			}
#endregion

        private System.Windows.Forms.CheckBox chkVeg;
        /// <summary>
        /// the groupBox2 control.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// the groupBox3 control.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// the chk control.
        /// </summary>
        private System.Windows.Forms.CheckBox chk;
        /// <summary>
        /// the chkBathy control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkBathy;
        /// <summary>
        /// the chkGrid control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkGrid;
        /// <summary>
        /// the chkMaster control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkMaster;
        /// <summary>
        /// the chkOpenBc control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkOpenBc;
        /// <summary>
        /// the chkUnsteady control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkUnsteady;
        /// <summary>
        /// the chkVelocities control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkVelocities;
        /// <summary>
        /// the chkWind control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkWind;
        /// <summary>
        /// the chkWSEL control.
        /// </summary>
        private System.Windows.Forms.CheckBox chkWSEL;
        /// <summary>
        /// the label3 control.
        /// </summary>
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// the label4 control.
        /// </summary>
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// the btnBrowse control.
        /// </summary>
        private System.Windows.Forms.Button btnBrowse;
        /// <summary>
        /// the btnCancel control.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// the btnOK control.
        /// </summary>
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// the btnSetBC control.
        /// </summary>
        private System.Windows.Forms.Button btnSetBC;
        /// <summary>
        /// the btnSwanParams control.
        /// </summary>
        private System.Windows.Forms.Button btnSwanParams;
        /// <summary>
        /// the label1 control.
        /// </summary>
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// the label2 control.
        /// </summary>
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// the tbxWorkingPath control.
        /// </summary>
        private System.Windows.Forms.TextBox tbxWorkingPath;
        /// <summary>
        /// the tbxTStep control.
        /// </summary>
        private System.Windows.Forms.TextBox tbxTStep;
        /// <summary>
        /// the txtDayBegin control.
        /// </summary>
        private System.Windows.Forms.TextBox txtDayBegin;
        /// <summary>
        /// the txtDayEnd control.
        /// </summary>
        private System.Windows.Forms.TextBox txtDayEnd;
        /// <summary>
        /// the txtTimeBegin control.
        /// </summary>
        private System.Windows.Forms.TextBox txtTimeBegin;
        /// <summary>
        /// the txtTimeEnd control.
        /// </summary>
        private System.Windows.Forms.TextBox txtTimeEnd;
        /// <summary>
        /// the textBox4 control.
        /// </summary>
        private System.Windows.Forms.TextBox textBox4;
        /// <summary>
        /// the components field.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
