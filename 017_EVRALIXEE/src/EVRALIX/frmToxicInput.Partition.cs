/*
 * Event handlers for the partition, organic-carbon, volatilization, decay and particle-mixing
 * controls of the toxic input form, keeping the shared chemical-fate module m_ToxMod in step with
 * radio buttons and check boxes. Choosing a spatially varying partition coefficient sizes TOXPARW
 * or TOXPARB to toxics by cells by sediment classes, seeding a newly created array from each
 * class's constant coefficients. The Vary buttons hand that array to an interpolation dialog whose
 * results replace it. After each change the average for the selected toxic iTox is shown.
 * SetPartitionControls is skipped while m_Loading is set.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
  public partial class frmToxicInput : EVRALIX.Common.frmBase
  {

    private void rdbConstParWC_CheckedChanged(object sender, EventArgs e)
    {
      // The constant and varying radios form a pair, so the Vary button is enabled only when the
      // constant option is cleared.
      btnVaryParWC.Enabled = !this.rdbConstParWC.Checked;
      this.m_ToxMod.IsVarParW = !this.rdbConstParWC.Checked;
      // Skipped while m_Loading is set, so filling the form does not refresh the partition
      // controls part-way through.
      if (!m_Loading)
        SetPartitionControls();
    }

    private void rdbVaryParWC_CheckedChanged(object sender, EventArgs e)
    {
      btnVaryParWC.Enabled = this.rdbVaryParWC.Checked;
      this.m_ToxMod.IsVarParW = this.rdbVaryParWC.Checked;
      // Records whether the array was null before resizing, so only a freshly created array is
      // seeded and an existing one keeps whatever Resize3D leaves in it.
      bool init = false;
      if (m_ToxMod.TOXPARW == null) init = true;
      ArrayResize.Resize3D(ref m_ToxMod.TOXPARW, m_NTOX, m_LC, m_NSXD);
      // Example: with 2 toxics, 100 cells and 3 sediment classes, 600 entries are filled, and each
      // cell of toxic its takes WcCoefficient[ik] for class ik, giving a spatially uniform start
      // equal to the constant coefficient.
      if (init)
        for (int its = 0; its < m_NTOX; its++)
          for (int ij = 0; ij < m_LC; ij++)
            for (int ik = 0; ik < m_NSXD; ik++)
              m_ToxMod.TOXPARW[its][ij][ik] = m_ToxMod.Classes[its].Partitioning.SedimentBased.WcCoefficient[ik];

      // Guards against iTox being -1 or past the array. The average is formatted to six
      // significant digits.
      if (iTox >= 0 && iTox < m_ToxMod.TOXPARW.Length)
        txtAVGVaryParWC.Text = string.Format("{0:G6}", Toxic_AVG(m_ToxMod.TOXPARW[iTox], true));
      if (!m_Loading)
        SetPartitionControls();
    }

    private void rdbConstParB_CheckedChanged(object sender, EventArgs e)
    {
      btnVaryParB.Enabled = !this.rdbConstParB.Checked;
      this.m_ToxMod.IsVarParB = !this.rdbConstParB.Checked;
      if (!m_Loading)
        SetPartitionControls();
    }

    private void rdbVaryParB_CheckedChanged(object sender, EventArgs e)
    {
      btnVaryParB.Enabled = this.rdbVaryParB.Checked;
      this.m_ToxMod.IsVarParB = this.rdbVaryParB.Checked;
      bool init = false;
      if (m_ToxMod.TOXPARB == null) init = true;
      ArrayResize.Resize3D(ref m_ToxMod.TOXPARB, m_NTOX, m_LC, m_NSXD);
      // Same seeding as the water-column case, but from BedCoefficient.
      if (init)
        for (int its = 0; its < m_NTOX; its++)
          for (int ij = 0; ij < m_LC; ij++)
            for (int ik = 0; ik < m_NSXD; ik++)
              m_ToxMod.TOXPARB[its][ij][ik] = m_ToxMod.Classes[its].Partitioning.SedimentBased.BedCoefficient[ik];
      if (iTox >= 0 && iTox < m_ToxMod.TOXPARB.Length)
        txtAVGVaryParB.Text = string.Format("{0:G6}", Toxic_AVG(m_ToxMod.TOXPARB[iTox], true));
      if (!m_Loading)
        SetPartitionControls();
    }

    private void btnVaryParWC_Click(object sender, EventArgs e)
    {
      List<string> DisplayList = new List<string>();
      foreach (var item in _mEntities)
        DisplayList.Add(item.ToString());

      // Resized before the dialog opens, so it receives an array that matches the current counts
      // even if the varying radio never created it.
      ArrayResize.Resize3D(ref m_ToxMod.TOXPARW, m_NTOX, m_LC, m_NSXD);
      var interp = new frmInterpClass<string>(m_model.Grid, m_ToxMod.TOXPARW, DisplayList, iTox, m_model.ChemFate, _mEntities, m_NSXD);
      interp.Text = $"{Constants.InterpolationFormTitle}: {"Chemical Fate and Transport"}";
      EVRALIX.Common.Utilities.SetControlCenter(this, interp);
      // Only OK replaces the array. On cancel, TOXPARW keeps its previous contents.
      if (interp.ShowDialog(this) == DialogResult.OK)
      {
        m_ToxMod.TOXPARW = interp.Results;
         txtAVGVaryParWC.Text = string.Format("{0:G6}", Toxic_AVG(m_ToxMod.TOXPARW[iTox], true));
      }
    }

    private void btnVaryParB_Click(object sender, EventArgs e)
    {
      List<string> DisplayList = new List<string>();
      foreach (var item in _mEntities)
        DisplayList.Add(item.ToString());
      ArrayResize.Resize3D(ref m_ToxMod.TOXPARB, m_NTOX, m_LC, m_NSXD);
      var interp = new frmInterpClass<string>(m_model.Grid, m_ToxMod.TOXPARB, DisplayList, iTox, m_model.ChemFate, _mEntities, m_NSXD);
      interp.Text = $"{Constants.InterpolationFormTitle}: {"Chemical Fate and Transport"}";
      EVRALIX.Common.Utilities.SetControlCenter(this, interp);
      if (interp.ShowDialog(this) == DialogResult.OK)
      {
        m_ToxMod.TOXPARB = interp.Results;
        txtAVGVaryParB.Text = string.Format("{0:G6}", Toxic_AVG(m_ToxMod.TOXPARB[iTox], true));
      }
    }

    private void cbxVolatile_SelectedIndexChanged(object sender, EventArgs e)
    {
      //Volatile
      txtVEL_MAX.Enabled = cbxVolatile.SelectedIndex > 0;
      txtDEP_MIN.Enabled = cbxVolatile.SelectedIndex > 0;
      // Selection index 0 disables the maximum-velocity, minimum-depth and every TextBox directly
      // inside grbVolatilization; any later index enables them.
      foreach (Control ctrl in grbVolatilization.Controls)
      {
        if (ctrl is System.Windows.Forms.TextBox)
        {
          ((TextBox)ctrl).Enabled = cbxVolatile.SelectedIndex > 0;
        }
      }
    }

    private void chkUseBulk_CheckedChanged(object sender, EventArgs e)
    {
      // Only direct TextBox children of the group are toggled. Labels and nested controls are left
      // as they are.
      foreach (Control ctrl in grbBulk_Decay.Controls)
      {
        if (ctrl is System.Windows.Forms.TextBox)
        {
          ((TextBox)ctrl).Enabled = chkUseBulk.Checked;
        }
      }
    }

    private void chkUseBio_CheckedChanged(object sender, EventArgs e)
    {
      foreach (Control ctrl in grbBiodegradation.Controls)
      {
        if (ctrl is System.Windows.Forms.TextBox)
        {
          ((TextBox)ctrl).Enabled = chkUseBio.Checked;
        }
      }
    }

    private void cbxToxic_KeyDown(object sender, KeyEventArgs e)
    {
      // Enter commits a rename typed into the combo box; other keys go through to normal editing.
      if (e.KeyCode != Keys.Enter)
        return;

      // Marking the key handled and suppressed keeps Enter from reaching the combo box's default
      // handling.
      e.Handled = true;
      e.SuppressKeyPress = true;

      if (iTox < 0 || iTox >= _mEntities.Count)
        return;

      string newName = cbxToxic.Text.Trim();
      // Blank or unchanged names are ignored.
      if (newName.Length == 0 || newName == _mEntities[iTox].Name)
        return;

      _mEntities[iTox].Name = newName;
      // Clearing DataSource and then setting it again forces the combo box to rebind and show the
      // new name. Rebinding resets the selection, so iTox is selected again afterwards.
      cbxToxic.DataSource = null;
      cbxToxic.DataSource = _mEntities.ClassList;
      cbxToxic.SelectedIndex = iTox;
      ActiveControl = null;
    }

    private void rbPOC_CheckedChanged(object sender, EventArgs e)
    {
      // A switch raises CheckedChanged on both the cleared and the newly checked radio. The
      // cleared one returns here, so the work runs once.
      if (sender is RadioButton rb0 && !rb0.Checked)
        return;

      var wc = m_ToxMod.ControlData.OrganicCarbonOptions;
      foreach (Control ctrl in grbPOCwc.Controls)
      {
        if (ctrl is RadioButton rb && rb.Checked)
        {
          // The flag comes from the checked radio's Tag, with the current Icflag passed as the
          // fallback value.
          wc.PocWater.Icflag = Parse.ParseInt(rb.Tag.ToString(), wc.PocWater.Icflag, "");
          break;
        }
      }
      // The enable rules are applied first, then the fractional POC grid and averages are
      // refreshed from the new flag.
      ApplyPocOptionEnableRules();
      UpdateFractionalPocGrid();
      UpdatePocAverages();

      if (rdbPOCCons.Focused || rdbPOCPVary.Focused
         || rdbPOCPVaryfPOC.Focused || rdbPOCPwVaryfPOC.Focused
         || rdbPOCFunc.Focused)
      {
        switch (wc.PocWater.Icflag)
        {
          case 0: break;
          case 1: break;
          case 2: break;
          case 3: break;
        }
      }
    }

    private void rdPOCB_CheckedChanged(object sender, EventArgs e)
    {
      if (sender is RadioButton rb1 && !rb1.Checked)
        return;

      var wc = m_ToxMod.ControlData.OrganicCarbonOptions;
      foreach (Control ctrl in grbPOCbed.Controls)
      {
        if (ctrl is RadioButton rb && rb.Checked)
        {
          wc.PocBed.Icflag = Parse.ParseInt(rb.Tag.ToString(), wc.PocBed.Icflag, "");
          break;
        }
      }
      ApplyPocOptionEnableRules();
      UpdateFractionalPocGrid();
      UpdatePocAverages();
      // The Focused test limits the message to a user choice of flag 4, not one set in code.
      if (wc.PocBed.Icflag == 4 && rdbPOCBFunc.Focused)
      {
        DialogService.Show(
            FuncSpecificationNotSupported,
            "Chemical Fate and Transport",
            MessageBoxButtons.OK,
            MessageBoxIcon.Information);
      }
    }

    private void rdbWCDOCB_Const_CheckedChanged(object sender, EventArgs e)
    {
      if (sender is RadioButton rbSkip && !rbSkip.Checked)
        return;

      // Constant mode disables the assign button and average box and enables the constant text
      // box. Varying mode does the reverse.
      btnAssignDOCB.Enabled = !rdbWCDOCB_Const.Checked;
      tbxSTDOCSedB.Enabled = !btnAssignDOCB.Enabled;
      txtAvgDOCB.Enabled = btnAssignDOCB.Enabled;
      // DocBed.Icflag is 0 for constant and 1 for the partially varying option.
      m_ToxMod.ControlData.OrganicCarbonOptions.DocBed.Icflag = rdbWCDOCB_Const.Checked ? 0 : 1;
      UpdateDocAverages();

      var ctrl = (RadioButton)sender;
      if (rdbWCDOCB_Const.Focused || rdbWCDOCB_PartialyVary.Focused)
      {
        switch (ctrl.Tag.ToString())
        {
          case "0": break;
          case "1": break;
        }
      }
    }

    private void UpdateToxicsIC(ChemFateModule toxmod)
    {
    }

    private void rdParticleMixingSpatiallyVary_CheckedChanged(object sender, EventArgs e)
    {
      // The assign button and its average box are enabled together, only in spatially varying
      // mode.
      btnParticleMixingSpatially.Enabled = this.rdParticleMixingSpatiallyVary.Checked;
      txtParticleMixingSpatiallyAvg.Enabled = this.rdParticleMixingSpatiallyVary.Checked;
    }

    private void btnParticleMixingSpatially_Click(object sender, EventArgs e) { }

  }
}
