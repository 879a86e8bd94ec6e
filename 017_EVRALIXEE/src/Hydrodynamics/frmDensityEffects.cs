/*
 * Edits two buoyancy settings of the hydrodynamic control data: the buoyancy coefficient and the
 * flag that zeroes external density gradients in two-cell-wide channels. The Load handler copies
 * the model's values into the controls, and the OK handler writes them back. Cancel writes
 * nothing, so the model changes only on OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms; 

using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;

namespace EVRALIX.EE.Hydrodynamics
{
	public class frmDensityEffects : frmBase
	{
		private EVRALIX.EFDC.Model m_model;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

    private System.Windows.Forms.Label label1;

    private System.Windows.Forms.CheckBox chkGradientFlag;

    private readonly ToolTip mytooltip = new ToolTip();

    private System.Windows.Forms.ToolTip toolTipDensityEffectFactor;

    private TextBox txtBuoyancy;

    public frmDensityEffects(Model model)
    {
      m_model = model;
      InitializeComponent();
      Icons.ApplyDialogIcon(this);

      // This runs after InitializeComponent, so this text replaces the shorter tooltip the
      // designer code set on the same checkbox.
      toolTipDensityEffectFactor.SetToolTip(this.chkGradientFlag, "Starting with EFDC+ 12.4, external density gradient forcing is disabled by default in two-cell-wide channels to improve numerical stability.\nClear this option to restore the legacy behavior and obtain results consistent with earlier EFDC+ versions."); 
    }

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The text is stored with no range check here, while Load shows only coefficients from
			// 0 to 1.
			m_model.HydroModule.ControlData.Buoyancy.Coefficient = txtBuoyancy.Text.ParseTo(0.0);
      
      // A checked box stores 0 and a cleared box stores 1, which is the reverse of the mapping
      // Load reads, so a value survives the round trip.
      var enabled = chkGradientFlag.Checked;
      m_model.HydroModule.ControlData.Buoyancy.ZeroExtDensGrad2Cells = enabled ? 0 : 1;
		}

		private void frmDensityEffects_Load(object sender, EventArgs e)
		{
			decimal coef = (decimal)m_model.HydroModule.ControlData.Buoyancy.Coefficient;
			// A coefficient outside 0 to 1, say 1.5, is not shown. The box keeps its designer text
			// "0", which OK then stores in place of 1.5.
			if (coef <= 1.0m && coef >= 0.0m)
				this.txtBuoyancy.Text = coef.ToString();
			//Checkbox = "Disable Cross-Channel External Density Gradient for 2-Cell Wide Channels".
			//Checked = external density gradient DISABLED (safer behavior).
			//Unchecked = LEGACY behavior enabled.
			this.chkGradientFlag.Checked = m_model.HydroModule.ControlData.Buoyancy.ZeroExtDensGrad2Cells == 0;

		}

		private void frmDensityEffects_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      CommonLib.ShowHelp(this);
    }
		private void frmDensityEffects_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CommonLib.ShowHelp(this);
			hlpevent.Handled = true;
		}

		#region Windows Form Designer generated code
        /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        components?.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.toolTipDensityEffectFactor = new System.Windows.Forms.ToolTip(this.components);
      this.chkGradientFlag = new System.Windows.Forms.CheckBox();
      this.txtBuoyancy = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(263, 105);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(88, 27);
      this.btnCancel.TabIndex = 103;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(168, 105);
      this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(88, 27);
      this.btnOK.TabIndex = 102;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(83, 15);
      this.label1.Margin = new System.Windows.Forms.Padding(2);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(168, 23);
      this.label1.TabIndex = 105;
      this.label1.Text = "Buoyancy Factor:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkGradientFlag
      // 
      this.chkGradientFlag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.chkGradientFlag.Location = new System.Drawing.Point(65, 50);
      this.chkGradientFlag.Name = "chkGradientFlag";
      this.chkGradientFlag.Size = new System.Drawing.Size(286, 48);
      this.chkGradientFlag.TabIndex = 107;
      this.chkGradientFlag.Text = "Disable Cross-Channel External Density Gradient for 2-Cell Wide Channels";
      this.chkGradientFlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTipDensityEffectFactor.SetToolTip(this.chkGradientFlag, "Starting with EFDC+ 12.4, cross-channel external density gradient forcing is disabled by default in two-cell-wide channels to improve numerical stability. ");
      this.chkGradientFlag.UseVisualStyleBackColor = true;
      // 
      // txtBuoyancy
      // 
      this.txtBuoyancy.Location = new System.Drawing.Point(263, 15);
      this.txtBuoyancy.Name = "txtBuoyancy";
      this.txtBuoyancy.Size = new System.Drawing.Size(88, 23);
      this.txtBuoyancy.TabIndex = 108;
      this.txtBuoyancy.Text = "0";
      this.toolTipDensityEffectFactor.SetToolTip(this.txtBuoyancy, "0.0 to 1.0, 0-No Buoyancy, 1-Full Influence (Natural Physics)");
      // 
      // frmDensityEffects
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(364, 143);
      this.Controls.Add(this.txtBuoyancy);
      this.Controls.Add(this.chkGradientFlag);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.Margin = new System.Windows.Forms.Padding(7);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmDensityEffects";
      this.Tag = "277610520";
      this.Text = "Density Effects Factor";
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmDensityEffects_HelpButtonClicked);
      this.Load += new System.EventHandler(this.frmDensityEffects_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmDensityEffects_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
		#endregion
	}
}
