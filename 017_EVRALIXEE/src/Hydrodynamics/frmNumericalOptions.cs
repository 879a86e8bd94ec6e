/*
 * Dialog that edits the hydrodynamic solution settings of the model passed to its constructor. On
 * load it copies the time-level option, trapezoidal correction, solver, residual, momentum
 * advection and turbulence transport into the controls. On OK it checks and writes them back, then
 * re-applies the time steps and calls UpdateNTSPTC. A failed check shows an error, focuses the
 * field and leaves the dialog open. Cancel closes without writing anything.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE.Hydrodynamics
{
	/// <summary>
	/// Summary description for frmNumericalOptions.
	/// </summary>
	public class frmNumericalOptions : frmBase
	{
		/// <summary>
		/// Held by reference: OK writes straight into its ControlData.SolutionMethod.
		/// </summary>
		protected EVRALIX.EFDC.Model m_model;
		public bool isDataSeriesChanged = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

        private System.Windows.Forms.ToolTip tooltip1;
        private System.Windows.Forms.ComboBox cbxMomentumOpt;
        private System.Windows.Forms.Label txtMomentumOpt;
        private System.Windows.Forms.ComboBox cbxBouyancyForcing;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtResidual;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtArraySolver;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdb2timelevel;
        private System.Windows.Forms.RadioButton rdb3timelevel;
        private System.Windows.Forms.TextBox txtTCTiming;
        private System.Windows.Forms.Label lblTCTiming;
        private System.Windows.Forms.Label lblTurbTransport;
        private System.Windows.Forms.ComboBox cbxTurbulenceTransport;
        #region Constructors
        public frmNumericalOptions(EVRALIX.EFDC.Model model )
        {
            m_model = model;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);
        }
		#endregion
		private void frmWind_Load(object sender, System.EventArgs e)
		{
            // Option 0 selects 3TL and 1 selects 2TL; any other value leaves both unchecked, and
            // OK then stores 1.
            rdb3timelevel.Checked = m_model.HydroModule.ControlData.SolutionMethod.Option == 0;
            rdb2timelevel.Checked = m_model.HydroModule.ControlData.SolutionMethod.Option == 1;
            txtTCTiming.Text = m_model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection.ToString();

            // Only solver 9 gets a name here, and OK writes 9 whatever this shows.
            if (m_model.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver == 9)
            {
                txtArraySolver.Text = "Conjugate Gradient";
            }
            else
            {
                txtArraySolver.Text = "Invalid Solver";
            }

            // Solve Residual
            txtResidual.Text = m_model.HydroModule.ControlData.SolutionMethod.ExternalMode.Residual.ToString();


            // Unlike turbulence transport, this value is not range-checked before it becomes the
            // index. The combo is disabled, so OK writes the loaded index back unchanged.
            cbxMomentumOpt.SelectedIndex = m_model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.MomentumAdvection;

			var uT = m_model.HydroModule.ControlData.SolutionMethod.TurbTransport;
            // Out-of-range values fall back to 0, e.g. uT = 5 with two items gives index 0.
            cbxTurbulenceTransport.SelectedIndex = uT >=0 && uT<cbxTurbulenceTransport.Items.Count ? uT : 0;
        }
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int iValue = 0;
			double dValue = 0;
			// Any exception is logged and DialogResult stays unset, so the dialog stays open.
			try
			{
				if (int.TryParse(txtTCTiming.Text,out iValue))
				{
					m_model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection = iValue;
				}
				else
				{
					DialogService.Show("Trapezoidal Correction Timing is invalid", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtTCTiming.Focus();
					return;
				}

                m_model.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = 9;
				
				if (double.TryParse(txtResidual.Text, out dValue))
				{
					// Accepted range is 1e-12 to 1e-3; anything outside, e.g. 0.01 or a negative,
					// is replaced by 1e-9 without a message.
					if (dValue < 0.000000000001 || dValue > 0.001)
					{
                        dValue = 1e-9;
					}
                    m_model.HydroModule.ControlData.SolutionMethod.ExternalMode.Residual = dValue;
				}
				else
				{
					// By this point the correction and solver have already been stored in the
					// model.
					DialogService.Show("Residual is invalid", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtResidual.Focus();
					return;
				}
				m_model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.MomentumAdvection = cbxMomentumOpt.SelectedIndex;
				m_model.HydroModule.ControlData.SolutionMethod.TurbTransport = cbxTurbulenceTransport.SelectedIndex;

                // The fixed and minimum steps are read before Option changes and passed back to
                // SetTimeSteps after it, so the same values are re-applied under the new option.
                var timing = m_model.HydroModule.ControlData.SolutionMethod;
                var fixedt = timing.FixedTimeStep;
                var mint = timing.MinimumTimeStep;
				timing.Option = rdb3timelevel.Checked ? 0 : 1;
                timing.SetTimeSteps(fixedt, mint);
                m_model.UpdateNTSPTC();
				// For a modal dialog, setting DialogResult closes it; this is the only way OK
				// closes the form.
				DialogResult = DialogResult.OK;
			}
			catch(Exception ex)
			{
				LimitedLogger.Log(ex);
			}
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void frmHydroWind_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Common.CommonLib.ShowHelp(this);
		}

		private void frmHydroWind_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Common.CommonLib.ShowHelp(this);
			// Marking the event handled stops the help request from reaching parent controls.
			hlpevent.Handled = true;
		}

        /// <summary>
        /// Both radio handlers read rdb3timelevel, so the correction field is enabled only under
        /// 3TL, whichever button raised the event.
        /// </summary>
        private void rdb2timelevel_CheckedChanged_1(object sender, EventArgs e)
        {
            txtTCTiming.Enabled = rdb3timelevel.Checked;
        }

        private void rdb3timelevel_CheckedChanged_1(object sender, EventArgs e)
        {
            txtTCTiming.Enabled = rdb3timelevel.Checked;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer


        /// <summary>
        /// btnOK has no DialogResult, unlike btnCancel, so closing on OK depends on btnOK_Click
        /// passing its checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tooltip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbxMomentumOpt = new System.Windows.Forms.ComboBox();
            this.txtMomentumOpt = new System.Windows.Forms.Label();
            this.txtResidual = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtArraySolver = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtTCTiming = new System.Windows.Forms.TextBox();
            this.lblTCTiming = new System.Windows.Forms.Label();
            this.rdb2timelevel = new System.Windows.Forms.RadioButton();
            this.rdb3timelevel = new System.Windows.Forms.RadioButton();
            this.lblTurbTransport = new System.Windows.Forms.Label();
            this.cbxTurbulenceTransport = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(470, 180);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 101;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(370, 180);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 100;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxMomentumOpt
            // 
            this.cbxMomentumOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMomentumOpt.Enabled = false;
            this.cbxMomentumOpt.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxMomentumOpt.FormattingEnabled = true;
            this.cbxMomentumOpt.Items.AddRange(new object[] {
            "Upwind Difference",
            "Central Difference",
            "Experimental Upwind Difference"});
            this.cbxMomentumOpt.Location = new System.Drawing.Point(425, 83);
            this.cbxMomentumOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxMomentumOpt.Name = "cbxMomentumOpt";
            this.cbxMomentumOpt.Size = new System.Drawing.Size(152, 23);
            this.cbxMomentumOpt.TabIndex = 108;
            // 
            // txtMomentumOpt
            // 
            this.txtMomentumOpt.Location = new System.Drawing.Point(264, 84);
            this.txtMomentumOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtMomentumOpt.Name = "txtMomentumOpt";
            this.txtMomentumOpt.Size = new System.Drawing.Size(157, 22);
            this.txtMomentumOpt.TabIndex = 107;
            this.txtMomentumOpt.Text = "Momentum Option:";
            this.txtMomentumOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtResidual
            // 
            this.txtResidual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtResidual.Location = new System.Drawing.Point(479, 48);
            this.txtResidual.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtResidual.Name = "txtResidual";
            this.txtResidual.Size = new System.Drawing.Size(96, 23);
            this.txtResidual.TabIndex = 114;
            this.txtResidual.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(309, 48);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(169, 22);
            this.label16.TabIndex = 113;
            this.label16.Text = "Pressure Solution Residual:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtArraySolver
            // 
            this.txtArraySolver.Enabled = false;
            this.txtArraySolver.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtArraySolver.Location = new System.Drawing.Point(378, 16);
            this.txtArraySolver.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtArraySolver.Name = "txtArraySolver";
            this.txtArraySolver.Size = new System.Drawing.Size(198, 23);
            this.txtArraySolver.TabIndex = 112;
            this.txtArraySolver.Text = "Congugate Gradient Solver";
            this.txtArraySolver.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(258, 16);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(120, 22);
            this.label17.TabIndex = 111;
            this.label17.Text = "Array Solver:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtTCTiming);
            this.groupBox1.Controls.Add(this.lblTCTiming);
            this.groupBox1.Controls.Add(this.rdb2timelevel);
            this.groupBox1.Controls.Add(this.rdb3timelevel);
            this.groupBox1.Location = new System.Drawing.Point(15, 16);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Size = new System.Drawing.Size(228, 150);
            this.groupBox1.TabIndex = 115;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Step Method";
            // 
            // txtTCTiming
            // 
            this.txtTCTiming.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtTCTiming.Location = new System.Drawing.Point(158, 97);
            this.txtTCTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTCTiming.Name = "txtTCTiming";
            this.txtTCTiming.Size = new System.Drawing.Size(55, 23);
            this.txtTCTiming.TabIndex = 108;
            this.txtTCTiming.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblTCTiming
            // 
            this.lblTCTiming.Location = new System.Drawing.Point(7, 97);
            this.lblTCTiming.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTCTiming.Name = "lblTCTiming";
            this.lblTCTiming.Size = new System.Drawing.Size(148, 22);
            this.lblTCTiming.TabIndex = 107;
            this.lblTCTiming.Text = "Trapezoidal Correction:";
            this.lblTCTiming.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdb2timelevel
            // 
            this.rdb2timelevel.AutoSize = true;
            this.rdb2timelevel.Location = new System.Drawing.Point(19, 32);
            this.rdb2timelevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdb2timelevel.Name = "rdb2timelevel";
            this.rdb2timelevel.Size = new System.Drawing.Size(121, 19);
            this.rdb2timelevel.TabIndex = 105;
            this.rdb2timelevel.Text = "2 Time Level (2TL)";
            this.rdb2timelevel.UseVisualStyleBackColor = true;
            this.rdb2timelevel.CheckedChanged += new System.EventHandler(this.rdb2timelevel_CheckedChanged_1);
            // 
            // rdb3timelevel
            // 
            this.rdb3timelevel.AutoSize = true;
            this.rdb3timelevel.Checked = true;
            this.rdb3timelevel.Location = new System.Drawing.Point(19, 62);
            this.rdb3timelevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdb3timelevel.Name = "rdb3timelevel";
            this.rdb3timelevel.Size = new System.Drawing.Size(121, 19);
            this.rdb3timelevel.TabIndex = 106;
            this.rdb3timelevel.TabStop = true;
            this.rdb3timelevel.Text = "3 Time Level (3TL)";
            this.rdb3timelevel.UseVisualStyleBackColor = true;
            this.rdb3timelevel.CheckedChanged += new System.EventHandler(this.rdb3timelevel_CheckedChanged_1);
            // 
            // lblTurbTransport
            // 
            this.lblTurbTransport.Location = new System.Drawing.Point(264, 115);
            this.lblTurbTransport.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTurbTransport.Name = "lblTurbTransport";
            this.lblTurbTransport.Size = new System.Drawing.Size(157, 22);
            this.lblTurbTransport.TabIndex = 116;
            this.lblTurbTransport.Text = "Turbulence Transport:";
            this.lblTurbTransport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTurbulenceTransport
            // 
            this.cbxTurbulenceTransport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTurbulenceTransport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxTurbulenceTransport.FormattingEnabled = true;
            this.cbxTurbulenceTransport.Items.AddRange(new object[] {
            "Upwind Difference",
            "Ultimate-Quickest"});
            this.cbxTurbulenceTransport.Location = new System.Drawing.Point(425, 114);
            this.cbxTurbulenceTransport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTurbulenceTransport.Name = "cbxTurbulenceTransport";
            this.cbxTurbulenceTransport.Size = new System.Drawing.Size(152, 23);
            this.cbxTurbulenceTransport.TabIndex = 117;
            // 
            // frmNumericalOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 218);
            this.Controls.Add(this.lblTurbTransport);
            this.Controls.Add(this.cbxTurbulenceTransport);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtMomentumOpt);
            this.Controls.Add(this.cbxMomentumOpt);
            this.Controls.Add(this.txtResidual);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtArraySolver);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNumericalOptions";
            this.Tag = "244088848";
            this.Text = "Numerical Solution Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmHydroWind_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmWind_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmHydroWind_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
