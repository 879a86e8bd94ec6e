using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace EVRALIX.EE
{
	/// <summary>
	/// Form for Profiles
	/// </summary>
	public partial class frmLProfile : EVRALIX.Common.frmBase
	{
			#region Options
			#endregion

		private void GetControls()
		{
			m_drapefile = txtDrape.Text;
			m_IJin = (int)nudIJ.Value;

			// If none of these buttons is checked, m_LPOpt keeps its previous value.
			if (rdbFile.Checked)
			{
				m_LPOpt = 0;
			}
			else if (rdbUseI.Checked)
			{
				m_LPOpt = 1;
			}
			else if (rdbUseJ.Checked)
			{
				m_LPOpt = 2;
			}

			if (m_binding != null)
			{
				// Only line-type bindings take the tolerance width from the text box.
				if (m_binding.Kind == ChartFieldKind.Line || m_binding.Kind == ChartFieldKind.LinePolygon)
				{
					float.TryParse(txtLPTToleranceWid.Text, out float taliv);
					m_binding.ToleranceWidth = taliv < 0 ? 0 : taliv;
					m_binding.UseTolerance = chkTolWid.Checked;
				}
			}

			m_listCells = GetCells();
		}


		private void frmLProfile_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			SetHelpTag();
			EVRALIX.Common.CommonLib.ShowHelp(this);
		}

		private void cbxCompareOptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxCompareOptions.SelectedIndex >= 0)
			{
				m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
			}
		}

		private void chkCompareModel_CheckedChanged(object sender, EventArgs e)
		{
			cbxCompareModel.Enabled = chkCompareModel.Checked;
			cbxCompareOptions.Enabled = chkCompareModel.Checked;
			chkSameGrid.Enabled = chkCompareModel.Checked;
			if (chkCompareModel.Checked)
			{
				m_modelCompare = cbxCompareModel.SelectedItem as EVRALIX.EFDC.Model;
			}
		}

		private void chkTimeCurrentPos_CheckedChanged(object sender, EventArgs e)
		{
			// Checked selects time option 0, unchecked selects 1, both with a length of 0.
			SetHisTimeOpts(chkTimeCurrentPos.Checked ? 0 : 1, 0);
		}

		private void rdbSelectedCells_CheckedChanged(object sender, EventArgs e)
		{
			SetSelectedCellsControl(rdbSelectedCells.Checked);
		}

		private void grpProfile_Enter(object sender, EventArgs e)
		{

		}

		private void grpGroup_Enter(object sender, EventArgs e)
		{

		}

		private void splitContainer1_Resize(object sender, EventArgs e)
		{
			int sp = SystemInformation.VerticalScrollBarWidth;

			if (splitContainer1.Panel2.HorizontalScroll.Visible)
			{
				// Widen the form by one scroll bar width whenever Panel2 shows a horizontal scroll
				// bar.
				this.Width += sp;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
