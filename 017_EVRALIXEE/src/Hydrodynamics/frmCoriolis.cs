using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE.Hydrodynamics;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Hydrodynamics;

namespace EVRALIX.EE.Hydrodynamics
{
	/// <summary>
	/// Dialog for the constant Coriolis factor and the ISCORV switch. It also writes per-cell FCORC
	/// values straight onto the grid, and FormClosing undoes those writes unless the dialog ends
	/// with OK.
	/// </summary>
	public class frmCoriolis : frmBase
	{
		protected Form m_parent;
		protected Model m_model;
		protected bool m_ready;

		/// <summary>
		/// Earth's rotation rate in rad/s. The literal 0.00014582 used below equals 2 * Omega.
		/// </summary>
		private const double Omega = 0.00007291;

		private double latitude;

		private double coriolis;

		#region Windows Form Designer generated code

    private System.Windows.Forms.TextBox txtCoriolis;

        private System.Windows.Forms.Label label14;

        private System.Windows.Forms.TextBox txtLatitude;

        private System.Windows.Forms.Label label13;

        private System.Windows.Forms.Button btnCancel;

        private System.Windows.Forms.Button btnOK;
    private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox grpSpatiallyVarying;

        private System.Windows.Forms.CheckBox chkSpatiallyVarying;

        private System.Windows.Forms.Button btnComputeCells;

        private System.Windows.Forms.Label lblCellStatus;

        private System.Windows.Forms.ToolTip toolTipCoriolis;

		#endregion
		public frmCoriolis(Model model)
		{
			m_model = model;
			coriolis = m_model.HydroModule.ControlData.Coriolis.Constant;
			// Inverts f = 2*Omega*sin(lat). Example: f = 1.0e-4 gives 1.0e-4 / 0.00014582 ≈ 0.686,
			// and asin of that is about 43.3°. A factor beyond ±0.00014582 makes Math.Asin return
			// NaN.
			latitude = ((System.Math.Asin(coriolis / 2.0 / Omega) * 180) / System.Math.PI);

			InitializeComponent();
			Icons.ApplyDialogIcon(this);

			// Setting the text fires txtLatitude_TextChanged, which recomputes coriolis from the
			// three-decimal latitude. The factor saved on OK can therefore differ slightly from
			// the stored one. The checkbox is still unchecked at this point, so the constant is
			// shown.
			txtLatitude.Text = latitude.ToString("F3");

			// Any value above zero counts as spatially varying. Checking the box fires
			// CheckedChanged. The explicit call below covers the unchecked case, where no event
			// fires.
			chkSpatiallyVarying.Checked = (m_model.HydroModule.ControlData.Coriolis.SpatiallyVarying > 0);
			toolTipCoriolis.SetToolTip(chkSpatiallyVarying, "ISCORV = 1: EFDC+ reads a Coriolis coefficient for each cell from the last column of LXLY.INP\n" + "and ignores the constant factor above, which is still written to card C8.\n" + "When cleared, the constant Coriolis factor is applied to the whole domain.");
			toolTipCoriolis.SetToolTip(txtCoriolis, "Constant Coriolis factor, or the mean of the cell coefficients when spatially varying");
			toolTipCoriolis.SetToolTip(btnComputeCells, "Assign a Coriolis coefficient to every active cell from its own latitude: f = 2*\u03A9*sin(lat).\n" + "Requires a geographic or UTM grid.");
			UpdateSpatiallyVaryingState();

      // Snapshot the cell coefficients the form found. FormClosing restores this snapshot unless the user confirms with OK.
      var gridCells = m_model.Grid?.Cells;
      // Without a grid the snapshot stays null, and closing then restores nothing.
      if (gridCells is not null)
      {
        m_originalFcorc = new float[gridCells.Count];
        for (int i = 0; i < gridCells.Count; i++)
          m_originalFcorc[i] = gridCells[i].FCORC;
      }
    }

    /// <summary>
    /// Puts the cell Coriolis coefficients back to how the form found them whenever the form closes without OK.
    /// "Compute" and the live spatially varying display both write FCORC straight onto the grid cells, so their changes must not survive a Cancel or the X button.
    /// </summary>
    private void frmCoriolis_FormClosing(object sender, FormClosingEventArgs e)
    {
      // btnOK carries DialogResult.OK, so only a completed OK keeps the cell edits. Cancel and the
      // X button both restore them.
      if (DialogResult == DialogResult.OK || m_originalFcorc is null)
        return;

      var gridCells = m_model.Grid?.Cells;
      // If the cell count changed while the form was open, the indexes no longer match the
      // snapshot, so nothing is restored.
      if (gridCells is null || gridCells.Count != m_originalFcorc.Length)
        return;

      for (int i = 0; i < gridCells.Count; i++)
        gridCells[i].FCORC = m_originalFcorc[i];
    }

		private void txtLatitude_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (double.TryParse(txtLatitude.Text, out var result))
				{
					latitude = result;
					// Outside the open range (-90, 90) the latitude field is still updated, but
					// coriolis keeps its last valid value.
					if (latitude > -90.0 && latitude < 90.0)
					{
						// Example: 45° gives 0.00014582 × 0.7071 ≈ 1.0311e-4.
						coriolis = 0.00014582 * System.Math.Sin((double)latitude * System.Math.PI / 180.0);
						ShowCoriolisValue();
					}
				}
				else
					DialogService.Show("Latitude is invalid", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (System.Exception exception)
			{
				// Log the exception for further analysis if needed
				LimitedLogger.Log(exception);
			}
		}

    /// <summary>
    /// Switches between a constant Coriolis factor, applied to the whole domain, and spatially varying coefficients read from the LXLY.INP grid.
    /// </summary>
    private void chkSpatiallyVarying_CheckedChanged(object sender, EventArgs e)
    {
      UpdateSpatiallyVaryingState();
    }

    /// <summary>
    /// Enables the controls that only matter in one mode and shows the coefficient that the current mode would write.
    /// </summary>
    private void UpdateSpatiallyVaryingState()
    {
      var varying = chkSpatiallyVarying.Checked;
      var cellCount = m_model.Grid?.Cells?.Count ?? 0;

      // The latitude only drives the constant factor, so it is irrelevant once the coefficients can be computed per cell.
      txtLatitude.ReadOnly = varying;
      // Compute stays disabled when there is no grid or the grid has no cells.
      btnComputeCells.Enabled = varying && cellCount > 0;
      lblCellStatus.Text = varying ? $"{AssignedCellCount()} of {cellCount} cells assigned" : string.Empty;

      ShowCoriolisValue();
    }

    /// <summary>
    /// Shows the constant Coriolis factor in constant mode, or the mean of the cell coefficients in spatially varying mode.
    /// </summary>
    private void ShowCoriolisValue()
    {
      var shown = chkSpatiallyVarying.Checked ? AverageCellCoriolis() : coriolis;
      // Scientific format: 1.0311e-4 shows as "1.0311e-4".
      txtCoriolis.Text = shown.ToString("0.0####e-0");
    }

    /// <summary>
    /// Mean of the FCORC values over all grid cells, or zero when the grid cannot be reached.
    /// </summary>
    private double AverageCellCoriolis()
    {
      var cells = m_model.Grid?.Cells;
      if (cells is null || cells.Count == 0)
        return 0;

      double sum = 0;
      for (int i = 0; i < cells.Count; i++)
        sum += cells[i].FCORC;

      // Unassigned cells hold zero and are still counted, which pulls the mean toward zero.
      return sum / cells.Count;
    }

    /// <summary>
    /// Number of cells that already carry a non-zero Coriolis coefficient.
    /// </summary>
    private int AssignedCellCount()
    {
      var cells = m_model.Grid?.Cells;
      if (cells is null)
        return 0;

      int count = 0;
      for (int i = 0; i < cells.Count; i++)
      {
        // This is an exact zero test. A cell exactly on the equator gets f = 0 and counts as
        // unassigned.
        if (cells[i].FCORC != 0f)
          count++;
      }

      return count;
    }

    /// <summary>
    /// Computes f = 2*Omega*sin(lat) for every cell from its own latitude, which has to be derived from the grid coordinates and the horizontal coordinate system.
    /// </summary>
    private void btnComputeCells_Click(object sender, EventArgs e)
    {
      var cells = m_model.Grid?.Cells;
      if (cells is null || cells.Count == 0)
      {
        DialogService.Show("No grid cells are available.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // Cell coordinates are only longitude and latitude on a geographic grid and only eastings and northings on a UTM grid.
      // Anywhere else there is no way to recover the latitude, so refuse rather than guess.
      var coordSys = m_model.JsonInputData.CoordinateSystems.Horizontal;
      Projection projection = null;

      // On a geographic grid Yc already is the latitude. UTM zones start at 1, so a zone of 0
      // cannot build a projection.
      if (coordSys.Option != CoordSysOpt.Geographic)
      {
        if (coordSys.UtmZone == 0)
        {
          DialogService.Show("Cell latitudes cannot be determined for this grid.\n\n" + "Set the horizontal coordinate system to geographic or UTM, then compute the cell values again.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        projection = new Projection { Zone = coordSys.UtmZone };
      }

      try
      {
        // This local latitude shadows the field, so computing cells never changes the
        // constant-mode latitude.
        double lon = 0, latitude = 0;
        int assigned = 0;
        for (int i = 0; i < cells.Count; i++)
        {
          var cell = cells[i];

          if (projection is not null)
            projection.UTM_2_Geo(cell.Xc, cell.Yc, out lon, out latitude);
          else
            latitude = cell.Yc;

          // Cells outside (-90, 90) are skipped and keep their previous FCORC. The assigned count
          // can therefore be lower than the cell count.
          if (latitude <= -90 || latitude >= 90)
            continue;

          cell.FCORC = (float)(0.00014582 * System.Math.Sin(latitude * Math.PI / 180.0));
          assigned++;
        }

        UpdateSpatiallyVaryingState();
        DialogService.Show($"Coriolis coefficients computed for {assigned} cells.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      catch (System.Exception exception)
      {
        // Cells written before the failure keep their new values until the form closes without OK.
        LimitedLogger.Log(exception);
        DialogService.Show("Failed to compute the cell Coriolis coefficients.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Enabling spatially varying Coriolis with no cell coefficient assigned makes EFDC+ read an all-zero LXLY.INP, which silently disables the Coriolis effect entirely.
      if (chkSpatiallyVarying.Checked && AssignedCellCount() == 0)
      {
        var answer = DialogService.Show("Spatially varying Coriolis is enabled, but no cell has a Coriolis coefficient.\n" + "EFDC+ will read zeros from LXLY.INP.\n\nDo you want to continue?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        if (answer != DialogResult.Yes)
        {
          // None keeps the dialog open. Without it, btnOK would close the dialog with OK.
          DialogResult = DialogResult.None;
          return;
        }
      }

      // The two modes share card C8. Leaving the read-only latitude box alone for the spatially varying mode avoids overwriting a constant factor the user never asked to change.
      if (!chkSpatiallyVarying.Checked)
        m_model.HydroModule.ControlData.Coriolis.Constant = coriolis;

      // This runs after the guard above, so a declined warning changes neither the flag nor the
      // constant.
      m_model.HydroModule.ControlData.Coriolis.SpatiallyVarying = chkSpatiallyVarying.Checked ? 1 : 0;
    }
    
		private void frmCoriolis_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}
		private void frmCoriolis_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CommonLib.ShowHelp(this);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing){
				if (components != null) {components.Dispose();}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.txtCoriolis = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.txtLatitude = new System.Windows.Forms.TextBox();
      this.label13 = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.grpSpatiallyVarying = new System.Windows.Forms.GroupBox();
      this.chkSpatiallyVarying = new System.Windows.Forms.CheckBox();
      this.btnComputeCells = new System.Windows.Forms.Button();
      this.lblCellStatus = new System.Windows.Forms.Label();
      this.toolTipCoriolis = new System.Windows.Forms.ToolTip(this.components);
      this.grpSpatiallyVarying.SuspendLayout();
      this.SuspendLayout();
      // 
      // txtCoriolis
      // 
      this.txtCoriolis.Enabled = false;
      this.txtCoriolis.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.txtCoriolis.Location = new System.Drawing.Point(232, 77);
      this.txtCoriolis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtCoriolis.Name = "txtCoriolis";
      this.txtCoriolis.Size = new System.Drawing.Size(108, 23);
      this.txtCoriolis.TabIndex = 4;
      this.txtCoriolis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label14
      // 
      this.label14.Location = new System.Drawing.Point(14, 77);
      this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(210, 23);
      this.label14.TabIndex = 3;
      this.label14.Text = "Constant/Average Coriolis Factor:";
      this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtLatitude
      // 
      this.txtLatitude.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
      this.txtLatitude.Location = new System.Drawing.Point(232, 44);
      this.txtLatitude.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.txtLatitude.Name = "txtLatitude";
      this.txtLatitude.Size = new System.Drawing.Size(108, 23);
      this.txtLatitude.TabIndex = 2;
      this.txtLatitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtLatitude.TextChanged += new System.EventHandler(this.txtLatitude_TextChanged);
      // 
      // label13
      // 
      this.label13.Location = new System.Drawing.Point(14, 44);
      this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(210, 23);
      this.label13.TabIndex = 1;
      this.label13.Text = "Latitude (deg.):";
      this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkSpatiallyVarying
      // 
      this.chkSpatiallyVarying.AutoSize = true;
      this.chkSpatiallyVarying.Location = new System.Drawing.Point(18, 14);
      this.chkSpatiallyVarying.Name = "chkSpatiallyVarying";
      this.chkSpatiallyVarying.Size = new System.Drawing.Size(148, 19);
      this.chkSpatiallyVarying.TabIndex = 0;
      this.chkSpatiallyVarying.Text = "Use Spatially Varying";
      this.chkSpatiallyVarying.UseVisualStyleBackColor = true;
      this.chkSpatiallyVarying.CheckedChanged += new System.EventHandler(this.chkSpatiallyVarying_CheckedChanged);
      // 
      // grpSpatiallyVarying
      // 
      this.grpSpatiallyVarying.Controls.Add(this.btnComputeCells);
      this.grpSpatiallyVarying.Controls.Add(this.lblCellStatus);
      this.grpSpatiallyVarying.Location = new System.Drawing.Point(14, 112);
      this.grpSpatiallyVarying.Name = "grpSpatiallyVarying";
      this.grpSpatiallyVarying.Size = new System.Drawing.Size(392, 70);
      this.grpSpatiallyVarying.TabIndex = 5;
      this.grpSpatiallyVarying.TabStop = false;
      this.grpSpatiallyVarying.Text = "Spatially Varying Coriolis";
      // 
      // btnComputeCells
      // 
      this.btnComputeCells.Location = new System.Drawing.Point(16, 26);
      this.btnComputeCells.Name = "btnComputeCells";
      this.btnComputeCells.Size = new System.Drawing.Size(110, 27);
      this.btnComputeCells.TabIndex = 0;
      this.btnComputeCells.Text = "Compute";
      this.btnComputeCells.UseVisualStyleBackColor = true;
      this.btnComputeCells.Click += new System.EventHandler(this.btnComputeCells_Click);
      // 
      // lblCellStatus
      // 
      this.lblCellStatus.Location = new System.Drawing.Point(134, 26);
      this.lblCellStatus.Name = "lblCellStatus";
      this.lblCellStatus.Size = new System.Drawing.Size(240, 27);
      this.lblCellStatus.TabIndex = 1;
      this.lblCellStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(319, 200);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(88, 27);
      this.btnCancel.TabIndex = 101;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(224, 200);
      this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(88, 27);
      this.btnOK.TabIndex = 100;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // frmCoriolis
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(420, 240);
      this.Controls.Add(this.chkSpatiallyVarying);
      this.Controls.Add(this.grpSpatiallyVarying);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.txtCoriolis);
      this.Controls.Add(this.label14);
      this.Controls.Add(this.txtLatitude);
      this.Controls.Add(this.label13);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmCoriolis";
      this.Tag = "277610501";
      this.Text = "Coriolis Effect";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCoriolis_FormClosing);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCoriolis_HelpButtonClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCoriolis_HelpRequested);
      this.grpSpatiallyVarying.ResumeLayout(false);
      this.grpSpatiallyVarying.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    // Per-cell Coriolis coefficients captured when the form opens, so Cancel/Close can undo the live edits the form has written onto the grid.
    private float[] m_originalFcorc;
		#endregion
	}
}
