using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmTemperature : Form
	{

		private void btnAssign_Click(object sender, EventArgs e)
		{
			chkSpatiallyVaryTEM.Enabled = true;
			if (!m_model.IsTemperatureOn)
			{
				return;
			}
			_ = m_values.Length;
			frmInterpLayer frmInterpLayer = new frmInterpLayer(m_model.Grid, m_values);
			frmInterpLayer.Text = $"{Constants.InterpolationFormTitle}: {"Temp"}";
			Utilities.SetControlCenter(this, frmInterpLayer);
			if (frmInterpLayer.ShowDialog(this) == DialogResult.OK)
			{
				chkSpatiallyVaryTEM.Checked = true;
				m_model.TempModule.IC[0] = frmInterpLayer.Results;
				// Stale statistics are cleared so they are recomputed from the new initial
				// condition.
				m_model.TempModule.ICStats = null;
				// The water-column average of the new initial field becomes the single
				// representative TEMO.
				float[] array = m_model.TempModule.WCAverage(m_model.TempModule.IC[0], -1, null, null, false);
				// TEMO is stored negative after a spatial map is assigned. The text box shows the
				// magnitude only, so the sign is carried by the model value and not by the typed
				// text.
				m_model.TEMO = 0.0 - Math.Abs(array[0]);
				txtTEMO.Text = $"{Math.Abs(m_model.TEMO):F3}";
				// A spatial initial field needs a surface heat option. 0 is replaced by 4, and any
				// non-zero choice the user already made is kept.
				if (m_model.ISTOPT[2] == 0)
				{
					m_model.ISTOPT[2] = 4;
				}
				ICTemp_QAQCCheck(m_model.TEMO);
			}
		}

		private void btnAssignIceThickness_Click(object sender, EventArgs e)
		{
			if (m_model.IceModule != null)
			{
				if (m_model.IceModule.IceThickness == null || m_model.IceModule.IceThickness.Length == 0)
				{
					// Ice thickness is sized by the cell count rather than by LC.
					m_model.IceModule.IceThickness = new float[m_model.Grid.Cells.Count];
				}
				frmInterp2D frmInterp2D = new frmInterp2D(m_model.Grid, m_model.IceModule.IceThickness);
				frmInterp2D.Text = $"{Constants.InterpolationFormTitle}: {"Ice Thickness"}";
				Utilities.SetControlCenter(this, frmInterp2D);
				if (frmInterp2D.ShowDialog(this) == DialogResult.OK)
				{
					m_model.IceModule.IceThickness = frmInterp2D.Results;
					// The mean of all cell values is shown as the representative thickness.
					float num = m_model.IceModule.IceThickness.Average();
					txtIceThicknessAvg.Text = $"{num:F3}";
				}
			}
		}

		private void btnSetFactor_Click(object sender, EventArgs e)
		{
			if (m_model.AtmModule == null)
			{
				return;
			}
			AtmosphericModule atmModule = m_model.AtmModule;
			switch (cbxFactor.SelectedIndex)
			{
			case 0:
			{
				frmInterp2D frmInterp2D2 = new frmInterp2D(m_model.Grid, atmModule.REVC);
				frmInterp2D2.Text = $"{Constants.InterpolationFormTitle}: {"Evaporative Coefficient"}";
				Utilities.SetControlCenter(this, frmInterp2D2);
				if (frmInterp2D2.ShowDialog(this) == DialogResult.OK)
				{
					atmModule.REVC = frmInterp2D2.Results;
				}
				break;
			}
			case 1:
			{
				frmInterp2D frmInterp2D = new frmInterp2D(m_model.Grid, atmModule.RCHC);
				frmInterp2D.Text = $"{Constants.InterpolationFormTitle}: {"Convective Coefficient"}";
				Utilities.SetControlCenter(this, frmInterp2D);
				if (frmInterp2D.ShowDialog(this) == DialogResult.OK)
				{
					atmModule.RCHC = frmInterp2D.Results;
				}
				break;
			}
			case 2:
			{
				frmInterp2D frmInterp2D3 = new frmInterp2D(m_model.Grid, atmModule.BACKE);
				frmInterp2D3.Text = $"{Constants.InterpolationFormTitle}: {"Background Extinction Coefficient"}";
				Utilities.SetControlCenter(this, frmInterp2D3);
				if (frmInterp2D3.ShowDialog(this) == DialogResult.OK)
				{
					atmModule.BACKE = frmInterp2D3.Results;
				}
				break;
			}
			}
		}

		private void SurfaceHeat_QAQCCheck()
		{
			// The warning applies only when a surface heat option is active and no atmospheric
			// series exists.
			if (m_model.NASER > 0 || m_model.ISTOPT[2] == 0)
			{
				return;
			}

			DialogService.Show("The model has no atmospheric data (NASER = 0) but a Surface Heat Exchange option is selected.\r\n\r\nEFDC+ still computes the heat exchange, using the initial water temperature as the air temperature and zero solar radiation, humidity and cloud cover, so the results will not be meaningful.\r\n\r\nAdd an atmospheric time series (ASER) or set the Surface Heat Exchange option to \"No Atmospheric Linkage\".", EE_Config.ApplicationName());
		}

		private void BedHeatCoeff_QAQCCheck()
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			// Values at or below 1E-05 are taken as already in m/s, so the prompt appears only for
			// larger entries that look like W/m²/°C.
			if (atmModule == null || atmModule.HTBED2 <= 1E-05f)
			{
				return;
			}
			// 2.393E-07 converts W/m²/°C to m/s. For example, an entry of 5 read as W/m²/°C
			// becomes 5 × 2.393E-07 = 1.1965E-06 m/s.
			float num = atmModule.HTBED2 * 2.393E-07f;
			if (DialogService.Show($"The bed Heat Transfer Coefficient of {atmModule.HTBED2:G6} m/s is not physically realistic: it is equivalent to {atmModule.HTBED2 / 2.393E-07f:G6} W/m²/°C.\r\n\r\nDid you mean {atmModule.HTBED2:G6} W/m²/°C?\r\n\r\nYes\t-\tstore {num:G6} m/s\r\nNo\t-\tkeep {atmModule.HTBED2:G6} m/s as entered.  EE converts it to {num:G6} m/s the next time the model is loaded.", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				atmModule.HTBED2 = num;
				txtHeatTransferCoeff.Text = num.ToString();
			}
		}

		private void ICTemp_QAQCCheck(double AvgTemp)
		{
			// Changing initial temperature has no effect when the run restarts from a file that
			// supplies temperature. Restart and continuation are switched off, but only when the
			// average actually moved by more than 0.0001 from OriginalAvgTemp.
			if (m_model.Restart.ISRESTI > 0 && m_model.Restart.ISCI[2] > 0 && Math.Abs(AvgTemp - OriginalAvgTemp) > 0.0001)
			{
				DialogService.Show("You have changed the temperature but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
				m_model.Restart.ISRESTI = 0;
				m_model.Restart.ICONTINUE = 0;
			}
		}

		private void BottomTempMap_QAQCCheck()
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			float tEMBO = atmModule.TEMBO;
			atmModule.TEMBO = 0f;
			foreach (Cell cell in m_model.Grid.Cells)
			{
				atmModule.TEMBO += atmModule.TBed[0][cell.ID - 1];
			}
			// Average over LC cells, divided as float, so the mean counts every active cell once.
			// For example, three cells at 10, 12 and 14 give a TEMBO of 12.
			atmModule.TEMBO = (float)atmModule.TEMBO / m_model.Grid.LC;
			// A negative TEMBO before the edit marks spatially varying bed temperature. The sign
			// is put back on the new mean so that flag survives the edit.
			if (tEMBO < 0f)
			{
				atmModule.TEMBO = -Math.Abs(atmModule.TEMBO);
			}
			SetISBEDTEMI();
		}

		private void ThemalDepth_QAQCCheck()
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			atmModule.TEMTHKO = 0f;
			foreach (Cell cell in m_model.Grid.Cells)
			{
				atmModule.TEMTHKO += atmModule.TBedThk[cell.ID - 1];
			}
			atmModule.TEMTHKO = (float)atmModule.TEMTHKO / m_model.Grid.LC;
			SetISBEDTEMI();
		}

		private void SetISBEDTEMI()
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			m_model.ISBEDTEMI = 1;
			foreach (Cell cell in m_model.Grid.Cells)
			{
				// ISBEDTEMI stays 1 only if every cell's bed temperature and thermal thickness lie
				// within 0.001 of their means. Any one cell off by more drops it to 0.
				if (atmModule.TBed != null && Math.Abs(atmModule.TBed[0][cell.ID - 1] - atmModule.TEMBO) > 0.001)
				{
					m_model.ISBEDTEMI = 0;
					break;
				}
				// TBedThk is indexed here without a null check. This method is reached only after
				// the TBed or TBedThk map has been assigned through its button.
				if (Math.Abs(atmModule.TBedThk[cell.ID - 1] - atmModule.TEMTHKO) > 0.001)
				{
					m_model.ISBEDTEMI = 0;
					break;
				}
			}
		}

	}
}
