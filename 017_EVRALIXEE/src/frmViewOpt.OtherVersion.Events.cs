/*
 * Event handlers for the view options dialog that keep its time controls, option checkboxes and
 * comparison-model selection consistent with each other. The time scrollbar is the single index
 * into m_Times: the first/last buttons and typed times all set its value, and its ValueChanged
 * handler rewrites txtTime. The list of output times is filled by a background worker for the
 * current parameter, then applied on completion. Other handlers toggle the enabled or visible
 * state of related controls, or rebind water quality unit and growth factor options.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;


namespace EVRALIX.EE
{
	/// <summary>
	/// Summary for frmViewOpt.
	/// </summary>
	public partial class frmViewOpt : frmBase
	{
		private void txtTime_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				//parse value, check limits and  find nearest output time
				try
				{
					double TimeD = Utilities.ParseDblSafe(txtTime.Text, 0.0, ""); // 0.0 wanted for times
					int newInd=0;
					
					// Input at or below the first time, or at or above the last, is clamped to
					// that end; values in between snap down to the latest time not exceeding the
					// input.
					if (TimeD <= m_Times[0])
					{
						TimeD = m_Times[0];
						newInd = 0;
					}
					else if (TimeD >= m_Times[m_Times.Length-1])
					{
						TimeD = m_Times[m_Times.Length-1];
						newInd = m_Times.Length-1;
					}
					else
					{
						// The loop cannot stop at i = 0, because this branch only runs when TimeD
						// is above m_Times[0], so i-1 is never negative. Example: times 0, 1, 2
						// with input 1.5 stop at i = 2 and select index 1, time 1.
						for (int i = 0;i<m_Times.Length;i++)
						{
						if (TimeD < m_Times[i])
						{
							TimeD = m_Times[i-1];
							newInd = i-1;
							break;
						}
						}
					}
					txtTime.Text = TimeD.ToString("F4");
					// Setting the scrollbar raises scrollbarTime_ValueChanged, which rewrites
					// txtTime from m_Times.
					scrollbarTime.Value = newInd;
				}
				catch
				{
					if (m_Times != null && m_Times.Length > 0)
						txtTime.Text = m_Times[0].ToString("F4");
					scrollbarTime.Value = 0;
				}
			}
		}

		private void btnFirst_Click(object sender, System.EventArgs e)
		{
			scrollbarTime.Value = 0;
		}

		private void btnLast_Click(object sender, System.EventArgs e)
		{
			scrollbarTime.Value = m_Times.Length-1;
		}

		private void scrollbarTime_ValueChanged(object sender, System.EventArgs e)
		{
			int ind = scrollbarTime.Value;
			// Text is only updated once a model and its output times are loaded.
			if (m_model != null && m_Times != null)
			{
				txtTime.Text = m_Times[ind].ToString("F4");
			}
		}

		private void chkFixedTime_CheckedChanged(object sender, System.EventArgs e)
		{
			txtTime.Enabled = chkFixedTime.Checked;
			scrollbarTime.Enabled = chkFixedTime.Checked;
		}

		private void rdbTimeRecent_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdbTimeRecent.Checked)
			{
				lblTimeLength.Enabled = true;
				txtTimeLength.Enabled = true;
			}
			else
			{
				lblTimeLength.Enabled = false;
				txtTimeLength.Enabled = false;
			}
		}

		private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Runs on the worker thread; ApplyTimes in the completed handler uses the times loaded
			// here.
			if (m_par != null)
			{
				GetTimes(m_par.ID);
			}
		}

		private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ApplyTimes();
		}

		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{

		}

		private void rdConcentration_CheckedChanged(object sender, System.EventArgs e)
		{
			DoControls();
		}

		private void rdStaturation_CheckedChanged(object sender, System.EventArgs e)
		{
			DoControls();
		}

		private void rdAnoxicVolume_CheckedChanged(object sender, System.EventArgs e)
		{
			DoControls();
		}

		private void DoControls()
		{
			// The DO cutoff input is shown only for the anoxic volume option.
			lblDOCutoff.Visible = rdAnoxicVolume.Checked;
			txtDOCutoff.Visible = rdAnoxicVolume.Checked;
		}

		private void chkCompareModel_CheckedChanged(object sender, System.EventArgs e)
		{
			cbxCompareModel.Enabled = chkCompareModel.Checked;
			cbxCompareOptions.Enabled=chkCompareModel.Checked;
			chkSameGrid.Enabled = chkCompareModel.Checked;
		}

		private void cbxCompareModel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_modelCompare = (Model)cbxCompareModel.SelectedItem;
		}

		private void cbxClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
		}

		private void frmViewOpt_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}

		private void frmViewOpt_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Control ctrl = (Control)sender;
			CommonLib.ShowHelp(this);

			// Marking the request handled keeps it from being passed on to parent controls.
			hlpevent.Handled = true;
		}

		private void chkTotalClasses_CheckedChanged(object sender, System.EventArgs e)
		{
			cbxClass.Enabled = !chkTotalClasses.Checked;
		}

		private void chkTolAttached_CheckedChanged(object sender, System.EventArgs e)
		{
			cbxAlgClass.Enabled = !chkTolAttached.Checked;
			// Passes 1 unless the parameter is UDWQLmtPhy, which passes 0.
			BindWQUnitOpt((int)m_par.ID != (int)(UDWQEnum.UDWQLmtPhy) ? 1 : 0);
		}

		private void chkTolPhyto_CheckedChanged(object sender, System.EventArgs e)
		{
			cbxAlgClass.Enabled = !chkTolPhyto.Checked;
			BindWQUnitOpt((int)m_par.ID != (int)(UDWQEnum.UDWQLmtPhy) ? 1 : 0);
		}

		private void chkTimeCurrentPos_CheckedChanged(object sender, System.EventArgs e)
		{
			// Passes 1 when the current-position box is unchecked and 0 when it is checked.
			SetHisTimeOpts(!chkTimeCurrentPos.Checked ? 1 : 0,0f);
		}

		private void cbxAlgClass_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Re-reads the selected parameter before checking which options to bind.
			m_par = GetSelectedParameter();
			// If PhytoModule or Classes is null, the lifted comparison is false and nothing is
			// bound.
			if ((int)m_par.ID == (int)UDWQEnum.UDWQGrwFac && cbxAlgClass.SelectedIndex >=0 && cbxAlgClass.SelectedIndex <= m_model.PhytoModule?.Classes?.Count)
				BindWQBioGrowthFactorOptions();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
