/*
 * Lets the user edit a working copy of the wave module's SWAN export settings and write it back to
 * the model when OK is pressed. The constructor refreshes the model's SwanModel from the model,
 * copies it into m_swan, and SetControls clamps the time window and fills the controls. The SWAN
 * Settings and Boundary Conditions dialogs edit that same m_swan. On OK, btnExport_Click validates
 * the times and the step, stores each checkbox into m_swan.Used by its Tag index, and copies
 * m_swan back with GetDataFrom, which happens nowhere else in this class.
 */
#region Using directives

using System;
using System.IO;
using EVRALIX.EFDC;
using System.Windows.Forms;
using System.ComponentModel;
using EVRALIX.Common.SystemHelpers;
using System.Drawing;

#endregion

namespace EVRALIX.EE
{
    public class frmWaveExportSWAN : frmBase
    {
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Working object shared by this form and both sub-dialogs; the model's SwanModel gets its
        /// values only from the GetDataFrom call at the end of btnExport_Click.
        /// </summary>
        private EVRALIX.EFDC.SwanModel m_swan;
        private EVRALIX.EFDC.IODiagnostic m_diag;
        private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkUnsteady;
		private System.Windows.Forms.CheckBox chkWSEL;
		private System.Windows.Forms.CheckBox chk;
		private System.Windows.Forms.CheckBox chkOpenBc;
		private System.Windows.Forms.CheckBox chkVelocities;
		private System.Windows.Forms.CheckBox chkWind;
		private System.Windows.Forms.CheckBox chkBathy;
		private System.Windows.Forms.CheckBox chkGrid;
		private System.Windows.Forms.CheckBox chkMaster;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox tbxTStep;
		private System.Windows.Forms.TextBox txtDayEnd;
		private System.Windows.Forms.TextBox txtDayBegin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.Button btnSwanParams;
		private System.Windows.Forms.Button btnSetBC;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox tbxWorkingPath;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtTimeEnd;
		private System.Windows.Forms.TextBox txtTimeBegin;
		private System.Windows.Forms.CheckBox chkVeg;

        public frmWaveExportSWAN(EVRALIX.EFDC.Model model, EVRALIX.EFDC.IODiagnostic diag)
        {
			InitializeComponent();
			this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_model = model;
            m_swan = new EVRALIX.EFDC.SwanModel(m_model);

            // Refreshes the model's own SwanModel from current model data before copying, so
            // m_swan starts from up-to-date values.
            m_model.WaveModule.SwanModel.GetDataFromModel(m_model);
            m_swan.GetDataFrom(m_model.WaveModule.SwanModel);

            m_diag = diag;
			
			// Needs InitializeComponent to have run, because it writes into the controls and walks
			// groupBox1.Controls.
			SetControls();
        }

        /// <summary>
        /// Clamps the stored window into the model run and shows it. With TBEGIN 0 and TEND 10,
        /// begin 12 and end 5 become 5 and 5; begin NaN and end -2 become 0 and 10.
        /// </summary>
        private void SetControls()
        {
            if (m_swan.TimeBegin > m_swan.TimeEnd)
                m_swan.TimeBegin = m_swan.TimeEnd;

            if (double.IsNaN(m_swan.TimeBegin) || m_swan.TimeBegin < m_model.Timing.TBEGIN)
                m_swan.TimeBegin = m_model.Timing.TBEGIN;

            if (m_swan.TimeBegin > m_swan.TimeEnd)
                m_swan.TimeEnd = m_model.Timing.TEND;

            if (double.IsNaN(m_swan.TimeEnd) || m_swan.TimeEnd > m_model.Timing.TEND)
                m_swan.TimeEnd = m_model.Timing.TEND;

            // Setting these texts fires the TextChanged handlers, which fill the calendar-date
            // boxes next to them.
            this.txtDayBegin.Text = m_swan.TimeBegin.ToString("F3");
            this.txtDayEnd.Text = m_swan.TimeEnd.ToString("F3");

            this.btnSetBC.Enabled = m_model.BcGroupLevel.Count > 0;

            this.tbxWorkingPath.Text = m_swan.FilePath;
            this.tbxTStep.Text = m_swan.TimeStep.ToString();

            // Each checkbox's Tag is its index into Used (0 to 9 in InitializeComponent), so Used
            // must have at least ten entries; a Tag that fails to parse falls back to index 0.
            foreach (var ctrl in this.groupBox1.Controls)
            {
                if (ctrl is CheckBox)
                {
                    CheckBox c = (CheckBox)ctrl;
                    int index = 0;
                    int.TryParse(c.Tag.ToString(), out index);
                    c.Checked = m_swan.Used[index];
                }
            }

            // Called directly so btnSetBC follows the Open Boundary checkbox just restored from
            // Used; the handler ignores its arguments, so nulls are passed.
            this.chkOpenBc_CheckedChanged(null, null);
        }

        /// <summary>
        /// Turns the day offset into a date from DateBase; 1.5 gives DateBase plus 36 hours, and
        /// unparseable text gives 0, showing DateBase itself.
        /// </summary>
        private void tbxTBegin_TextChanged(object sender, EventArgs e)
        {
            double day;
            double.TryParse(this.txtDayBegin.Text, out day);
            DateTime dt = m_model.Timing.DateBase.AddDays(day);
            this.txtTimeBegin.Text = dt.ToString(StringConstants.FormatDateTime);
        }

        private void tbxTEnd_TextChanged(object sender, EventArgs e)
        {
            double day;
            double.TryParse(this.txtDayEnd.Text, out day);
            DateTime dt = m_model.Timing.DateBase.AddDays(day);
            this.txtTimeEnd.Text = dt.ToString(StringConstants.FormatDateTime);
        }

        /// <summary>
        /// Uses a file dialog to pick a folder: with name validation and the file-exists check off,
        /// the placeholder name is accepted and only its directory is kept.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.InitialDirectory = m_model.AnalysisPath;
                dlg.FileName = "Folder Selection";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.tbxWorkingPath.Text = Path.GetDirectoryName(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSwanParams_Click(object sender, EventArgs e)
        {
            frmSWANSettings dlg = new frmSWANSettings(m_swan);
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            dlg.ShowDialog(this);
        }

        private void btnSetBC_Click(object sender, EventArgs e)
        {
            frmWaveBcSWAN dlg = new frmWaveBcSWAN(m_model, m_swan);
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Wired to btnOK, whose DialogResult is OK; setting DialogResult to None on a failed check
        /// keeps the form open. Unparseable text reads as 0.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            //Checking timing options
            double temp;

            double.TryParse(this.txtDayBegin.Text, out temp);
            // Only the lower bound is checked for the begin day and only the upper bound for the
            // end day.
            if (temp < m_model.Timing.TBEGIN)
            {
                DialogService.Show(string.Format("Invalid Begin Time value! The value must be in the range of ({0} - {1}).", m_model.Timing.TBEGIN, m_model.Timing.TEND));
                this.txtDayBegin.Focus();
                this.DialogResult = DialogResult.None;
                return;
            }
            double timeBegin = temp;

            double.TryParse(this.txtDayEnd.Text, out temp);
            if (temp > m_model.Timing.TEND)
            {
                DialogService.Show(string.Format("Invalid End Time value! The value must be in the range of ({0} - {1}).", m_model.Timing.TBEGIN, m_model.Timing.TEND));
                this.txtDayEnd.Focus();
                this.DialogResult = DialogResult.None;
                return;
            }
            double timeEnd = temp;
            // The times are stored before the step check, so a rejected step still leaves them in
            // m_swan, but not in the model until a later OK succeeds.
            m_swan.TimeBegin = timeBegin;
            m_swan.TimeEnd = timeEnd;

            double.TryParse(this.tbxTStep.Text, out temp);
            // The step is in hours and the window in days, so the window is multiplied by 24:
            // begin 1 and end 1.5 allow up to 12, so 6 passes and 13 fails.
            if (temp <= 0 || temp > ((timeEnd - timeBegin) * 24))
            {
                if (temp <= 0)
                    DialogService.Show(string.Format("Invalid time step! The value must be greater than zero."));
                else
                    DialogService.Show(string.Format("Invalid time step! The value must be lower than run time model."));
                this.tbxTStep.Focus();
                this.DialogResult = DialogResult.None;
                return;
            }
            m_swan.TimeStep = temp;

            //Getting input value fields
            foreach (var ctrl in this.groupBox1.Controls)
            {
                if (ctrl is CheckBox)
                {
                    CheckBox c = (CheckBox)ctrl;
                    int index = 0;
                    int.TryParse(c.Tag.ToString(), out index);
                    m_swan.Used[index] = c.Checked;
                }
            }

            // Only ever set to true here; unchecking Wind leaves the previous value.
            if (chkWind.Checked)
                m_swan.IsQuadruplet = true;

            // Any non-empty text is accepted, even if the folder does not exist; empty text keeps
            // the previous FilePath.
            if (Directory.Exists(this.tbxWorkingPath.Text) || !string.IsNullOrEmpty(this.tbxWorkingPath.Text))
                m_swan.FilePath = this.tbxWorkingPath.Text;

            // Commits the working copy to the model, so Cancel or a failed check never reaches it.
            m_model.WaveModule.SwanModel.GetDataFrom(m_swan);
        }

        /// <summary>
        /// The Boundary Conditions dialog can be opened only while open boundary input is checked.
        /// </summary>
        private void chkOpenBc_CheckedChanged(object sender, EventArgs e)
        {
            this.btnSetBC.Enabled = chkOpenBc.Checked;
        }

        private void frmWaveExportSWAN_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmWaveExportSWAN_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marks F1 help as handled so the request goes no further than this form.
            hlpevent.Handled = true;
        }

        #region Not used methods
        private void chkMaster_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkGrid_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkBathy_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkWind_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkWSEL_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkVelocities_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
			if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// The Tag on each checkbox in groupBox1 is its index into m_swan.Used. The checked states
		/// set here are replaced by SetControls. Disabled boxes still show and save the value from
		/// Used, but the user cannot change them.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkVeg = new System.Windows.Forms.CheckBox();
            this.chkUnsteady = new System.Windows.Forms.CheckBox();
            this.chkWSEL = new System.Windows.Forms.CheckBox();
            this.chk = new System.Windows.Forms.CheckBox();
            this.chkOpenBc = new System.Windows.Forms.CheckBox();
            this.chkVelocities = new System.Windows.Forms.CheckBox();
            this.chkWind = new System.Windows.Forms.CheckBox();
            this.chkBathy = new System.Windows.Forms.CheckBox();
            this.chkGrid = new System.Windows.Forms.CheckBox();
            this.chkMaster = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbxTStep = new System.Windows.Forms.TextBox();
            this.txtTimeEnd = new System.Windows.Forms.TextBox();
            this.txtDayEnd = new System.Windows.Forms.TextBox();
            this.txtTimeBegin = new System.Windows.Forms.TextBox();
            this.txtDayBegin = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.btnSwanParams = new System.Windows.Forms.Button();
            this.btnSetBC = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbxWorkingPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            this.groupBox1.Location = new System.Drawing.Point(14, 14);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(570, 132);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Generate SWAN Input";
            // 
            // chkVeg
            // 
            this.chkVeg.AutoSize = true;
            this.chkVeg.Location = new System.Drawing.Point(13, 102);
            this.chkVeg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVeg.Name = "chkVeg";
            this.chkVeg.Size = new System.Drawing.Size(82, 19);
            this.chkVeg.TabIndex = 10;
            this.chkVeg.Tag = "9";
            this.chkVeg.Text = "Vegetation";
            this.chkVeg.UseVisualStyleBackColor = true;
            // 
            // chkUnsteady
            // 
            this.chkUnsteady.AutoSize = true;
            this.chkUnsteady.Enabled = false;
            this.chkUnsteady.Location = new System.Drawing.Point(172, 22);
            this.chkUnsteady.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUnsteady.Name = "chkUnsteady";
            this.chkUnsteady.Size = new System.Drawing.Size(142, 19);
            this.chkUnsteady.TabIndex = 2;
            this.chkUnsteady.Tag = "3";
            this.chkUnsteady.Text = "Time Varying Forcings";
            this.chkUnsteady.UseVisualStyleBackColor = true;
            // 
            // chkWSEL
            // 
            this.chkWSEL.AutoSize = true;
            this.chkWSEL.Enabled = false;
            this.chkWSEL.Location = new System.Drawing.Point(366, 22);
            this.chkWSEL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWSEL.Name = "chkWSEL";
            this.chkWSEL.Size = new System.Drawing.Size(155, 19);
            this.chkWSEL.TabIndex = 3;
            this.chkWSEL.Tag = "6";
            this.chkWSEL.Text = "Water Surface Elevations";
            this.chkWSEL.UseVisualStyleBackColor = true;
            this.chkWSEL.CheckedChanged += new System.EventHandler(this.chkWSEL_CheckedChanged);
            // 
            // chk
            // 
            this.chk.AutoSize = true;
            this.chk.Checked = true;
            this.chk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk.Enabled = false;
            this.chk.Location = new System.Drawing.Point(366, 75);
            this.chk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chk.Name = "chk";
            this.chk.Size = new System.Drawing.Size(118, 19);
            this.chk.TabIndex = 9;
            this.chk.Tag = "8";
            this.chk.Text = "Output Locations";
            this.chk.UseVisualStyleBackColor = true;
            this.chk.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkOpenBc
            // 
            this.chkOpenBc.AutoSize = true;
            this.chkOpenBc.Location = new System.Drawing.Point(172, 75);
            this.chkOpenBc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkOpenBc.Name = "chkOpenBc";
            this.chkOpenBc.Size = new System.Drawing.Size(170, 19);
            this.chkOpenBc.TabIndex = 8;
            this.chkOpenBc.Tag = "5";
            this.chkOpenBc.Text = "Open Boundary Conditions";
            this.chkOpenBc.UseVisualStyleBackColor = true;
            this.chkOpenBc.CheckedChanged += new System.EventHandler(this.chkOpenBc_CheckedChanged);
            // 
            // chkVelocities
            // 
            this.chkVelocities.AutoSize = true;
            this.chkVelocities.Enabled = false;
            this.chkVelocities.Location = new System.Drawing.Point(366, 48);
            this.chkVelocities.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVelocities.Name = "chkVelocities";
            this.chkVelocities.Size = new System.Drawing.Size(103, 19);
            this.chkVelocities.TabIndex = 6;
            this.chkVelocities.Tag = "7";
            this.chkVelocities.Text = "Flow Velocities";
            this.chkVelocities.UseVisualStyleBackColor = true;
            this.chkVelocities.CheckedChanged += new System.EventHandler(this.chkVelocities_CheckedChanged);
            // 
            // chkWind
            // 
            this.chkWind.AutoSize = true;
            this.chkWind.Location = new System.Drawing.Point(172, 48);
            this.chkWind.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWind.Name = "chkWind";
            this.chkWind.Size = new System.Drawing.Size(102, 19);
            this.chkWind.TabIndex = 5;
            this.chkWind.Tag = "4";
            this.chkWind.Text = "Wind Forcings";
            this.chkWind.UseVisualStyleBackColor = true;
            this.chkWind.CheckedChanged += new System.EventHandler(this.chkWind_CheckedChanged);
            // 
            // chkBathy
            // 
            this.chkBathy.AutoSize = true;
            this.chkBathy.Checked = true;
            this.chkBathy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBathy.Location = new System.Drawing.Point(13, 75);
            this.chkBathy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBathy.Name = "chkBathy";
            this.chkBathy.Size = new System.Drawing.Size(132, 19);
            this.chkBathy.TabIndex = 7;
            this.chkBathy.Tag = "2";
            this.chkBathy.Text = "Bottom Topography";
            this.chkBathy.UseVisualStyleBackColor = true;
            this.chkBathy.CheckedChanged += new System.EventHandler(this.chkBathy_CheckedChanged);
            // 
            // chkGrid
            // 
            this.chkGrid.AutoSize = true;
            this.chkGrid.Checked = true;
            this.chkGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGrid.Location = new System.Drawing.Point(13, 48);
            this.chkGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkGrid.Name = "chkGrid";
            this.chkGrid.Size = new System.Drawing.Size(131, 19);
            this.chkGrid.TabIndex = 4;
            this.chkGrid.Tag = "1";
            this.chkGrid.Text = "Computational Grid";
            this.chkGrid.UseVisualStyleBackColor = true;
            this.chkGrid.CheckedChanged += new System.EventHandler(this.chkGrid_CheckedChanged);
            // 
            // chkMaster
            // 
            this.chkMaster.AutoSize = true;
            this.chkMaster.Checked = true;
            this.chkMaster.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMaster.Location = new System.Drawing.Point(13, 22);
            this.chkMaster.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMaster.Name = "chkMaster";
            this.chkMaster.Size = new System.Drawing.Size(93, 19);
            this.chkMaster.TabIndex = 1;
            this.chkMaster.Tag = "0";
            this.chkMaster.Text = "Master Input";
            this.chkMaster.UseVisualStyleBackColor = true;
            this.chkMaster.CheckedChanged += new System.EventHandler(this.chkMaster_CheckedChanged);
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
            this.groupBox2.Location = new System.Drawing.Point(14, 152);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(385, 125);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Timing Options";
            // 
            // tbxTStep
            // 
            this.tbxTStep.Location = new System.Drawing.Point(150, 82);
            this.tbxTStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTStep.Name = "tbxTStep";
            this.tbxTStep.Size = new System.Drawing.Size(62, 23);
            this.tbxTStep.TabIndex = 8;
            this.tbxTStep.Text = "6";
            // 
            // txtTimeEnd
            // 
            this.txtTimeEnd.Location = new System.Drawing.Point(220, 52);
            this.txtTimeEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeEnd.Name = "txtTimeEnd";
            this.txtTimeEnd.Size = new System.Drawing.Size(158, 23);
            this.txtTimeEnd.TabIndex = 6;
            // 
            // txtDayEnd
            // 
            this.txtDayEnd.Location = new System.Drawing.Point(150, 52);
            this.txtDayEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDayEnd.Name = "txtDayEnd";
            this.txtDayEnd.Size = new System.Drawing.Size(62, 23);
            this.txtDayEnd.TabIndex = 5;
            this.txtDayEnd.Text = "0";
            this.txtDayEnd.TextChanged += new System.EventHandler(this.tbxTEnd_TextChanged);
            // 
            // txtTimeBegin
            // 
            this.txtTimeBegin.Location = new System.Drawing.Point(220, 22);
            this.txtTimeBegin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeBegin.Name = "txtTimeBegin";
            this.txtTimeBegin.Size = new System.Drawing.Size(158, 23);
            this.txtTimeBegin.TabIndex = 3;
            // 
            // txtDayBegin
            // 
            this.txtDayBegin.Location = new System.Drawing.Point(150, 22);
            this.txtDayBegin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDayBegin.Name = "txtDayBegin";
            this.txtDayBegin.Size = new System.Drawing.Size(62, 23);
            this.txtDayBegin.TabIndex = 2;
            this.txtDayBegin.Text = "0";
            this.txtDayBegin.TextChanged += new System.EventHandler(this.tbxTBegin_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 82);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 23);
            this.label3.TabIndex = 7;
            this.label3.Text = "Time Step (hours):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 52);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "End Julian Day:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Begin Julian Day:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(406, 160);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(102, 23);
            this.label4.TabIndex = 3;
            this.label4.Text = "Dry Flag:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(511, 160);
            this.textBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(62, 23);
            this.textBox4.TabIndex = 4;
            this.textBox4.Text = "-999";
            // 
            // btnSwanParams
            // 
            this.btnSwanParams.Location = new System.Drawing.Point(434, 201);
            this.btnSwanParams.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSwanParams.Name = "btnSwanParams";
            this.btnSwanParams.Size = new System.Drawing.Size(140, 27);
            this.btnSwanParams.TabIndex = 5;
            this.btnSwanParams.Text = "SWAN Settings";
            this.btnSwanParams.UseVisualStyleBackColor = true;
            this.btnSwanParams.Click += new System.EventHandler(this.btnSwanParams_Click);
            // 
            // btnSetBC
            // 
            this.btnSetBC.Location = new System.Drawing.Point(434, 250);
            this.btnSetBC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSetBC.Name = "btnSetBC";
            this.btnSetBC.Size = new System.Drawing.Size(140, 27);
            this.btnSetBC.TabIndex = 6;
            this.btnSetBC.Text = "Boundary Conditions";
            this.btnSetBC.UseVisualStyleBackColor = true;
            this.btnSetBC.Click += new System.EventHandler(this.btnSetBC_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbxWorkingPath);
            this.groupBox3.Controls.Add(this.btnBrowse);
            this.groupBox3.Location = new System.Drawing.Point(14, 285);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(570, 54);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Export SWAN Input Directory";
            // 
            // tbxWorkingPath
            // 
            this.tbxWorkingPath.Location = new System.Drawing.Point(13, 22);
            this.tbxWorkingPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxWorkingPath.Name = "tbxWorkingPath";
            this.tbxWorkingPath.Size = new System.Drawing.Size(429, 23);
            this.tbxWorkingPath.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(446, 21);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(88, 27);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(358, 360);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(497, 360);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmWaveExportSWAN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 398);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSetBC);
            this.Controls.Add(this.btnSwanParams);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.label4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWaveExportSWAN";
            this.Tag = "1095204973";
            this.Text = "Create SWAN Input";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmWaveExportSWAN_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmWaveExportSWAN_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
