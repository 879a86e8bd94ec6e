/*
 * Keeps the restart form's controls in step with the model: the restart checkbox switches the
 * output-side controls on or off, and PopulateListBoxes refills both checked lists from the
 * restart options and newly built constituent entries.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using System;
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace EVRALIX.EE;

public partial class frmLinkageRestart : frmBase
{
  private void chkUseRestart_CheckedChanged(object sender, EventArgs e)
  {
    // All five output-side controls follow this one checkbox.
    this.grpOutputInterval.Enabled = this.chkUseRestart.Checked;
    this.chkDateStamp.Enabled = this.chkUseRestart.Checked;
    this.lstOut.Enabled = this.chkUseRestart.Checked;
    this.grbRestart_Out.Enabled = this.chkUseRestart.Checked;
    this.chkWriteEnd.Enabled = this.chkUseRestart.Checked;
  }

  private void frmLinkageRestart_HelpButtonClicked(object sender, CancelEventArgs e)
  {
    CommonLib.ShowHelp((Form) this);
  }

  private void frmLinkageRestart_HelpRequested(object sender, HelpEventArgs hlpevent)
  {
    Control control = (Control) sender;
    CommonLib.ShowHelp((Form) this);
    // Marked handled so the request does not bubble to parent controls.
    hlpevent.Handled = true;
  }

  private void PopulateListBoxes()
  {
    EVRALIX.Data.InputDataModels.RunControl.Restart_Options restartOptions = this.m_model.JsonInputData.RunControl.RestartOptions;
    this._constituentEntries = this.BuildConstituentEntries();
    // Clearing first lets repeated calls avoid duplicate items.
    this.lstIn.Items.Clear();
    this.lstOut.Items.Clear();
    // Bathymetry goes only in the input list, ticked when BathyOverwrite is false.
    this.lstIn.Items.Add((object) "Bathymetry", !restartOptions.BathyOverwrite);
    foreach (frmLinkageRestart.ConstituentEntry constituentEntry in this._constituentEntries)
    {
      // Any positive value ticks the item, so 0 leaves it unticked.
      this.lstIn.Items.Add((object) constituentEntry, constituentEntry.GetIn() > 0);
      this.lstOut.Items.Add((object) constituentEntry, constituentEntry.GetOut() > 0);
    }
  }
}
