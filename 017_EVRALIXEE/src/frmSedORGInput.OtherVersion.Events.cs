/*
 * Event handlers for the form. Keystrokes in the sizes grid go to a shared grid helper, and help
 * requests open help. Check and radio changes show or enable dependent inputs. The
 * initial-conditions button writes the form to the model, opens a modal editor, then rebuilds the
 * controls if the model's counts changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;

namespace EVRALIX.EE
{
	public partial class frmSedORGInput : frmBase
	{
		private void gridSizes_KeyDown(object sender, KeyEventArgs e)
		{
			SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.gridSizes);
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
		}

		private void frmSedORGInput_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}

		private void frmSedORGInput_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Control ctrl = (Control)sender;
			CommonLib.ShowHelp(this);
			// Marking the event handled stops it from bubbling on to parent controls.
			hlpevent.Handled = true;
		}

		private void chkBedload_CheckedChanged(object sender, System.EventArgs e)
		{
			// This only runs on a check change, so chkBLExit follows chkBedload's checked state at
			// that moment.
			chkBLExit.Enabled = chkBedload.Enabled && chkBedload.Checked;
		}

		private void cbBank_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbBank.Focused)
				switch (cbBank.SelectedIndex)
				{
					case 0:
						break;
					case 1:
						break;
					case 2:
						break;
				}
		}

		private void btnAssignIC_Click(object sender, System.EventArgs e)
		{
			//make sure the bed grid and spinners are applied to the model
			if (!this.ApplyFormToModel(true))
				return;

			//Just launch the assign initial conditions form
			frmIC_SedBed frmAssignIC = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_ClassMax, null);
			Utilities.SetControlCenter(this, frmAssignIC);
			// ShowDialog blocks until the editor closes, so the check below sees the model after
			// its edits.
			frmAssignIC.ShowDialog();

			// Rebuild only when KB, NSED or NSND differs from the values the form holds, for
			// example after the editor changes NSND.
			if (m_KB != m_model.KB || m_NSED != m_model.NSED || m_NSND != m_model.NSND)
				this.SetControls(m_model);
		}

		private void rdbBedMechanics0_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdbBedMechanics0.Checked)
			{
				txtBedPorcDesc.Text = "Constant Porosity:";
				txtDepVR.Visible = false;
				txtDepVRDesc.Visible = false;
				txtCC.Visible = false;
				txtCCDesc.Visible = false;
				txtMinVR.Visible = false;
				txtMinVRDesc.Visible = false;
			}
			else
			{
				txtBedPorcDesc.Text = "Porosity of Depositing Non-Cohesives:";
				txtDepVR.Visible = true;
				txtDepVRDesc.Visible = true;
				txtCC.Visible = true;
				txtCCDesc.Visible = true;
				txtMinVR.Visible = true;
				txtMinVRDesc.Visible = true;
			}
		}

		private void rdbBedMechanics1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both radios share one handler because the layout depends only on
			// rdbBedMechanics0.Checked.
			rdbBedMechanics0_CheckedChanged(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
