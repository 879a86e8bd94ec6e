/*
 * Handles the temperature form's event logic. It rearranges group boxes when the heat option
 * changes, and it opens interpolation and option dialogs that edit per-cell maps and scalar
 * parameters held by the atmospheric, temperature, ice and wind modules on m_model. When a map is
 * accepted, the QAQC helpers turn it back into cell averages (TEMBO, TEMTHKO, TEMO) and refresh
 * the ISBEDTEMI flag. They can also warn, or turn off restart. SetISBEDTEMI compares cells against
 * those averages, so the averages must be stored before it runs. BackUpData stores the current
 * values in the Bak fields.
 */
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
		private void cbxHeat_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The evaporation group is hidden whenever the model is GVC, whatever heat option is
			// chosen below.
			grbEvap.Visible = !m_model.IsEFDC_GVC;
			// Indices 1 to 4 enable evaporation input; 0, -1 (nothing selected) and anything above
			// 4 disable it.
			if (cbxHeat.SelectedIndex == 1 || cbxHeat.SelectedIndex == 3 || cbxHeat.SelectedIndex == 2 || cbxHeat.SelectedIndex == 4)
			{
				grbEvap.Enabled = true;
			}
			else
			{
				grbEvap.Enabled = false;
			}
			// Resets the container to its base height so that each later branch adds its panel
			// height again instead of adding to an earlier selection's height.
			groupBox3.Height = grpSurfaceHeat.Top + 6;
			if (cbxHeat.SelectedIndex == 0)
			{
				cbxEvaporation.SelectedIndex = 0;
				cbxEvaporation.Enabled = false;
			}
			else if (cbxHeat.SelectedIndex == 2)
			{
				grpSurfaceHeat.Visible = false;
				grbCOARE.Visible = true;
				grbCOARE.Top = grpSurfaceHeat.Top;
				groupBox3.Height += grbCOARE.Height + 6;
			}
			else
			{
				cbxSolarOpt.Enabled = true;
				grbCOARE.Visible = false;
			}
			// num is the gap placed under groupBox3 before the bed heat group. It stays 6 for
			// options 1 and 2. For other options it becomes the COARE height plus 6 when COARE is
			// still visible, otherwise 0. For option 3, COARE was hidden above, so num is 0 and
			// grpBedHeat sits directly at groupBox3's bottom edge.
			int num = 6;
			if (cbxHeat.SelectedIndex == 1)
			{
				grpSurfaceHeat.Visible = true;
				groupBox3.Height += grpSurfaceHeat.Height + 6;
			}
			else if (cbxHeat.SelectedIndex != 2)
			{
				grpSurfaceHeat.Visible = false;
				num = ((grbCOARE.Visible ? (grbCOARE.Height + 6) : 0));
				groupBox3.Height += num;
			}
			_ = cbxHeat.SelectedIndex;
			grpBedHeat.Top = groupBox3.Top + groupBox3.Height + num;
			// The selected index itself is stored as the sub-model number, so the combo box item
			// order must match the module's numbering.
			m_model.TempModule.ActiveSubModel = cbxHeat.SelectedIndex;
		}

		private void btnTemperatureSeriesWeighting_Click(object sender, EventArgs e)
		{
			// The integer 2 is passed unchanged to the weighting form for this temperature series
			// mapping.
			frmMapWeighting frmMapWeighting = new frmMapWeighting(m_model, 2);
			Utilities.SetControlCenter(this, frmMapWeighting);
			frmMapWeighting.ShowDialog(this);
		}

		private void btnShadeFactors_Click(object sender, EventArgs e)
		{
			if (m_model.AtmModule != null)
			{
				// PShade is only replaced when the dialog returns OK; a cancelled dialog leaves
				// the existing shade map untouched.
				frmInterp2D frmInterp2D = new frmInterp2D(m_model.Grid, m_model.AtmModule.PShade);
				frmInterp2D.Text = $"{Constants.InterpolationFormTitle}: {"Solar Radiation SHADE Factors"}";
				Utilities.SetControlCenter(this, frmInterp2D);
				if (frmInterp2D.ShowDialog(this) == DialogResult.OK)
				{
					m_model.AtmModule.PShade = frmInterp2D.Results;
				}
			}
		}

		private void btnAssign_Click(object sender, EventArgs e)
		{
			// The checkbox is enabled even when temperature is off, before the early return below.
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
				// The accepted layer map replaces IC[0], and the cached ICStats is cleared because
				// it no longer describes the new values.
				m_model.TempModule.IC[0] = frmInterpLayer.Results;
				m_model.TempModule.ICStats = null;
				float[] array = m_model.TempModule.WCAverage(m_model.TempModule.IC[0], -1, null, null, false);
				// TEMO is stored as the negative of the absolute mean, while the text box shows
				// the magnitude. A mean of 12.5 gives TEMO -12.5 and the text 12.500.
				m_model.TEMO = 0.0 - Math.Abs(array[0]);
				txtTEMO.Text = $"{Math.Abs(m_model.TEMO):F3}";
				// Option 4 is applied only when the option is still 0, so an option the user
				// already chose is kept.
				if (m_model.ISTOPT[2] == 0)
				{
					m_model.ISTOPT[2] = 4;
				}
				ICTemp_QAQCCheck(m_model.TEMO);
			}
		}

		private void btnBedTemp_Click(object sender, EventArgs e)
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			if (atmModule != null)
			{
				if (atmModule.TBed == null)
				{
					// The bed temperature array is created on first use with two rows of LC values
					// each. Only row 0 is edited here.
					atmModule.TBed = new float[2][];
					for (int i = 0; i < 2; i++)
					{
						atmModule.TBed[i] = new float[m_model.Grid.LC];
					}
				}
				frmInterp2D frmInterp2D = new frmInterp2D(m_model.Grid, atmModule.TBed[0]);
				frmInterp2D.Text = $"{Constants.InterpolationFormTitle}: {"Bed Temperature"}";
				Utilities.SetControlCenter(this, frmInterp2D);
				if (frmInterp2D.ShowDialog(this) == DialogResult.OK)
				{
					atmModule.TBed[0] = frmInterp2D.Results;
					// Recomputes TEMBO from the new map and then refreshes ISBEDTEMI.
					BottomTempMap_QAQCCheck();
				}
			}
		}

		private void btnParams_Click(object sender, EventArgs e)
		{
			if (m_model.IceModule == null)
			{
				return;
			}
			// GenOpts is shared static state. The prompts and defaults are filled in here, and
			// after OK the edited strings are read back from GenOpts.Def. The dialog therefore
			// exchanges its values through these arrays.
			GenOpts.Caption = $"Ice Parameters";
			// Ice option 2 exposes three fields and options 3 and above expose fifteen. Options 0
			// and 1, or no selection, expose two. The read-back after the dialog must use the same
			// index split so that each Def slot maps to the same field.
			if (cboIceOption.SelectedIndex == 2)
			{
				GenOpts.nOpts = 3;
				GenOpts.Prompt = new string[GenOpts.nOpts];
				GenOpts.Def = new string[GenOpts.nOpts];
				GenOpts.DefToolTips = new string[GenOpts.nOpts];
				GenOpts.Prompt[0] = "Water Temperature at Ice Contact (ISICE<=2):";
				GenOpts.Prompt[1] = "Drag Coefficient for Ice/Water Contact:";
				GenOpts.Prompt[2] = "Ice Thickness (m)";
				GenOpts.Def[0] = m_model.IceModule.TEMPICE.ToString();
				GenOpts.Def[1] = m_model.IceModule.CDICE.ToString();
				GenOpts.Def[2] = m_model.IceModule.RICETHK0.ToString();
			}
			else if (cboIceOption.SelectedIndex >= 3)
			{
				GenOpts.nOpts = 15;
				GenOpts.Prompt = new string[GenOpts.nOpts];
				GenOpts.Def = new string[GenOpts.nOpts];
				GenOpts.DefToolTips = new string[GenOpts.nOpts];
				GenOpts.Prompt[0] = "Water Temperature at Ice Contact (ISICE<=2):";
				GenOpts.Prompt[1] = "Drag Coefficient for Ice/Water Contact:";
				GenOpts.Prompt[2] = "Coefficient of Water-Ice Heat Exchange (HWI) (W/m²/C):";
				GenOpts.Prompt[3] = "Ice Thermal Conductivity (ICEK)(W/m/C):";
				GenOpts.Prompt[4] = "Reflection Fraction of Solar Radiation (ALBEDO)(0-1):";
				GenOpts.Prompt[5] = "Ice Light Extinction Coefficient (GAMMAI) (1/m):";
				GenOpts.Prompt[6] = "Minimum Ice Cover Thickness (m):";
				GenOpts.Prompt[7] = "Maximum Ice Cover Thickness (m):";
				GenOpts.Prompt[8] = "Ice Density (RHOI) (kg/m³):";
				GenOpts.Prompt[9] = "Frazil Ice Rise Velocity (m/s) (ISICE=4):";
				GenOpts.Prompt[10] = "Ice Melt Factor,  <1 to Reduce, >1 to Increase:";
				GenOpts.Prompt[11] = "Use Ryan Harleman Wind Function:";
				GenOpts.Prompt[12] = "User Wind Function [ AFW + BFW*WIND2M^CFW ] (AFW):";
				GenOpts.Prompt[13] = "User Wind Function [ AFW + BFW*WIND2M^CFW ] (BFW):";
				GenOpts.Prompt[14] = "User Wind Function [ AFW + BFW*WIND2M^CFW ] (CFW):";
				GenOpts.Def[0] = m_model.IceModule.TEMPICE.ToString();
				GenOpts.Def[1] = m_model.IceModule.CDICE.ToString();
				GenOpts.Def[2] = m_model.IceModule.HWI.ToString();
				GenOpts.Def[3] = m_model.IceModule.ICEK.ToString();
				GenOpts.Def[4] = m_model.IceModule.ALBEDO.ToString();
				GenOpts.Def[5] = m_model.IceModule.GAMMAI.ToString();
				GenOpts.Def[6] = m_model.IceModule.ICETHMN.ToString();
				GenOpts.Def[7] = m_model.IceModule.RICETHKMAX.ToString();
				GenOpts.Def[8] = m_model.IceModule.RHOI.ToString();
				GenOpts.Def[9] = m_model.IceModule.RISEVEL.ToString();
				GenOpts.Def[10] = m_model.IceModule.MELTFACTOR.ToString();
				// Holds the flag as the text "true" or "false" so that bool.TryParse can read it
				// back later.
				GenOpts.Def[11] = ((m_model.IceModule.ISRHEVAP > 0) ? "true" : "false");
				GenOpts.Def[12] = m_model.IceModule.AFW.ToString();
				GenOpts.Def[13] = m_model.IceModule.BFW.ToString();
				GenOpts.Def[14] = m_model.IceModule.CFW.ToString();
			}
			else
			{
				GenOpts.nOpts = 2;
				GenOpts.Prompt = new string[GenOpts.nOpts];
				GenOpts.Def = new string[GenOpts.nOpts];
				GenOpts.DefToolTips = new string[GenOpts.nOpts];
				GenOpts.Prompt[0] = "Water Temperature at Ice Contact (ISICE<=2):";
				GenOpts.Prompt[1] = "Drag Coefficient for Ice/Water Contact:";
				GenOpts.Def[0] = m_model.IceModule.TEMPICE.ToString();
				GenOpts.Def[1] = m_model.IceModule.CDICE.ToString();
			}
			// For ice options above 2 with no user wind exponent set, the user wind function is
			// seeded from the wind module before the dialog is shown. A positive third
			// coefficient selects the quadratic form (CFW = 2), otherwise the linear form (CFW =
			// 1).
			if (m_model.ISICE > 2 && m_model.IceModule.CFW <= 0.0)
			{
				m_model.IceModule.AFW = m_model.WindModule.WindFunc[0];
				if (m_model.WindModule.WindFunc[2] > 0.0)
				{
					m_model.IceModule.BFW = m_model.WindModule.WindFunc[2];
					m_model.IceModule.CFW = 2.0;
				}
				else
				{
					m_model.IceModule.BFW = m_model.WindModule.WindFunc[1];
					m_model.IceModule.CFW = 1.0;
				}
				// Refreshes the defaults already shown only when the fifteen-field layout is in
				// use, since only that layout has slots 12 to 14.
				if (cboIceOption.SelectedIndex >= 3)
				{
					GenOpts.Def[12] = m_model.IceModule.AFW.ToString();
					GenOpts.Def[13] = m_model.IceModule.BFW.ToString();
					GenOpts.Def[14] = m_model.IceModule.CFW.ToString();
				}
			}
			frmOptionView frmOptionView = new frmOptionView(null, false);
			Utilities.SetControlCenter(this, frmOptionView);
			if (frmOptionView.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			if (cboIceOption.SelectedIndex == 2)
			{
				// double.TryParse writes 0 to the field when the text does not parse, so a blank
				// or invalid entry sets that parameter to zero.
				double.TryParse(GenOpts.Def[0], out m_model.IceModule.TEMPICE);
				double.TryParse(GenOpts.Def[1], out m_model.IceModule.CDICE);
				double.TryParse(GenOpts.Def[2], out m_model.IceModule.RICETHK0);
				return;
			}
			if (cboIceOption.SelectedIndex >= 3)
			{
				double.TryParse(GenOpts.Def[0], out m_model.IceModule.TEMPICE);
				double.TryParse(GenOpts.Def[1], out m_model.IceModule.CDICE);
				double.TryParse(GenOpts.Def[2], out m_model.IceModule.HWI);
				double.TryParse(GenOpts.Def[3], out m_model.IceModule.ICEK);
				double.TryParse(GenOpts.Def[4], out m_model.IceModule.ALBEDO);
				double.TryParse(GenOpts.Def[5], out m_model.IceModule.GAMMAI);
				double.TryParse(GenOpts.Def[6], out m_model.IceModule.ICETHMN);
				double.TryParse(GenOpts.Def[7], out m_model.IceModule.RICETHKMAX);
				double.TryParse(GenOpts.Def[8], out m_model.IceModule.RHOI);
				double.TryParse(GenOpts.Def[9], out m_model.IceModule.RISEVEL);
				double.TryParse(GenOpts.Def[10], out m_model.IceModule.MELTFACTOR);
				// Text that does not parse leaves result false, which stores ISRHEVAP as 0.
				bool.TryParse(GenOpts.Def[11], out var result);
				m_model.IceModule.ISRHEVAP = (result ? 1 : 0);
				double.TryParse(GenOpts.Def[12], out m_model.IceModule.AFW);
				double.TryParse(GenOpts.Def[13], out m_model.IceModule.BFW);
				double.TryParse(GenOpts.Def[14], out m_model.IceModule.CFW);
			}
			else
			{
				double.TryParse(GenOpts.Def[0], out m_model.IceModule.TEMPICE);
				double.TryParse(GenOpts.Def[1], out m_model.IceModule.CDICE);
			}
		}

		private void btnThemalDepth_Click(object sender, EventArgs e)
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			if (atmModule != null)
			{
				if (atmModule.TBedThk == null)
				{
					// The thickness map is created on first use with one value per LC entry.
					atmModule.TBedThk = new float[m_model.Grid.LC];
				}
				frmInterp2D frmInterp2D = new frmInterp2D(m_model.Grid, atmModule.TBedThk);
				frmInterp2D.Text = $"{Constants.InterpolationFormTitle}: {"Bed Thermal Thicknesses"}";
				Utilities.SetControlCenter(this, frmInterp2D);
				if (frmInterp2D.ShowDialog(this) == DialogResult.OK)
				{
					atmModule.TBedThk = frmInterp2D.Results;
					// Recomputes TEMTHKO from the new map and then refreshes ISBEDTEMI.
					ThemalDepth_QAQCCheck();
				}
			}
		}

		private void btnTemperatureEdit_Click(object sender, EventArgs e)
		{
			// The flag is set to true first. When TempModule or TSER is null it stays true;
			// otherwise the editor's out value overwrites it.
			IsDataSeriesChangedOrIceEnabled = true;
			if (m_model.TempModule != null && m_model.TSER != null)
			{
				// TSER is passed by ref so that the editor can replace the series list. The count
				// shown afterwards is read from whatever list comes back.
				EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.TSER, DataSeriesType.Temperature, 0, out IsDataSeriesChangedOrIceEnabled);
				txtNTSER.Text = m_model.TSER.Count.ToString();
			}
		}

		private void btnAssignIceThickness_Click(object sender, EventArgs e)
		{
			if (m_model.IceModule != null)
			{
				if (m_model.IceModule.IceThickness == null || m_model.IceModule.IceThickness.Length == 0)
				{
					// Unlike the bed maps, ice thickness is sized by Grid.Cells.Count instead of
					// LC. An empty array is also replaced.
					m_model.IceModule.IceThickness = new float[m_model.Grid.Cells.Count];
				}
				frmInterp2D frmInterp2D = new frmInterp2D(m_model.Grid, m_model.IceModule.IceThickness);
				frmInterp2D.Text = $"{Constants.InterpolationFormTitle}: {"Ice Thickness"}";
				Utilities.SetControlCenter(this, frmInterp2D);
				if (frmInterp2D.ShowDialog(this) == DialogResult.OK)
				{
					m_model.IceModule.IceThickness = frmInterp2D.Results;
					// The summary shown is the plain mean of every entry in the returned array.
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
			// Only indices 0 to 2 open a map editor; any other selection does nothing.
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

		private void SetHelpTag()
		{
			// Any tab index outside 0 to 3 leaves the previous Tag in place.
			switch (tabControlTemp.SelectedIndex)
			{
			case 0:
				Tag = "244089030";
				break;
			case 1:
				Tag = "244350988";
				break;
			case 2:
				Tag = "244547757";
				break;
			case 3:
				Tag = "244514829";
				break;
			}
		}

		private void SurfaceHeat_QAQCCheck()
		{
			// The warning appears only when there is no atmospheric series (NASER of 0 or less)
			// and option slot 2 is non-zero.
			if (m_model.NASER > 0 || m_model.ISTOPT[2] == 0)
			{
				return;
			}

			DialogService.Show("The model has no atmospheric data (NASER = 0) but a Surface Heat Exchange option is selected.\r\n\r\nEFDC+ still computes the heat exchange, using the initial water temperature as the air temperature and zero solar radiation, humidity and cloud cover, so the results will not be meaningful.\r\n\r\nAdd an atmospheric time series (ASER) or set the Surface Heat Exchange option to \"No Atmospheric Linkage\".", EE_Config.ApplicationName());
		}

		private void BedHeatCoeff_QAQCCheck()
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			// Values of 1E-05 or less are taken as already in m/s and pass without a prompt.
			if (atmModule == null || atmModule.HTBED2 <= 1E-05f)
			{
				return;
			}
			// The factor converts an entry assumed to be in W/m²/°C into m/s. Example: an entry of
			// 5 gives 5 × 2.393E-07 = 1.1965E-06 m/s. The message also shows 5 / 2.393E-07, about
			// 2.09E+07 W/m²/°C.
			float num = atmModule.HTBED2 * 2.393E-07f;
			if (DialogService.Show($"The bed Heat Transfer Coefficient of {atmModule.HTBED2:G6} m/s is not physically realistic: it is equivalent to {atmModule.HTBED2 / 2.393E-07f:G6} W/m²/°C.\r\n\r\nDid you mean {atmModule.HTBED2:G6} W/m²/°C?\r\n\r\nYes\t-\tstore {num:G6} m/s\r\nNo\t-\tkeep {atmModule.HTBED2:G6} m/s as entered.  EE converts it to {num:G6} m/s the next time the model is loaded.", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				atmModule.HTBED2 = num;
				txtHeatTransferCoeff.Text = num.ToString();
			}
		}

		private void ICTemp_QAQCCheck(double AvgTemp)
		{
			// Restart is turned off only when the model restarts, its restart carries the slot 2
			// constituent, and the average has moved more than 0.0001 from OriginalAvgTemp.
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
			// The previous TEMBO is kept only to read its sign, because a negative value is kept
			// negative after recomputing.
			float tEMBO = atmModule.TEMBO;
			atmModule.TEMBO = 0f;
			foreach (Cell cell in m_model.Grid.Cells)
			{
				// Cell IDs start at 1, so cell.ID - 1 indexes the zero-based map row.
				atmModule.TEMBO += atmModule.TBed[0][cell.ID - 1];
			}
			// The sum is divided by LC, not by the number of cells iterated. Example: values 4 and
			// 6 with LC 2 give 5, which becomes -5 when the earlier TEMBO was -10.
			atmModule.TEMBO = (float)atmModule.TEMBO / m_model.Grid.LC;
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
			// Same averaging as the bed temperature, with no sign carried over.
			atmModule.TEMTHKO = (float)atmModule.TEMTHKO / m_model.Grid.LC;
			SetISBEDTEMI();
		}

		private void SetISBEDTEMI()
		{
			AtmosphericModule atmModule = m_model.AtmModule;
			// Starts as 1, meaning uniform. The first cell of an assigned map that differs from
			// its average by more than 0.001 sets it to 0 and stops the loop. With TBed row 0 =
			// [5, 5] and TEMBO 5, it stays 1. An empty cell list also leaves it at 1.
			m_model.ISBEDTEMI = 1;
			foreach (Cell cell in m_model.Grid.Cells)
			{
				if (atmModule.TBed != null && Math.Abs(atmModule.TBed[0][cell.ID - 1] - atmModule.TEMBO) > 0.001)
				{
					m_model.ISBEDTEMI = 0;
					break;
				}
				// TBedThk is checked for null, as only one of the TBed or TBedThk maps may have
				// been assigned through its button.
				if (atmModule.TBedThk != null && Math.Abs(atmModule.TBedThk[cell.ID - 1] - atmModule.TEMTHKO) > 0.001)
				{
					m_model.ISBEDTEMI = 0;
					break;
				}
			}
		}

		/// <summary>
		/// AtmModule and WindModule are dereferenced without a null check, so both must exist. The
		/// ice, water quality and temperature values are skipped when their module is null.
		/// </summary>
		private void BackUpData()
		{
			IceModule iceModule = m_model.IceModule;
			AtmosphericModule atmModule = m_model.AtmModule;
			TemperatureModule tempModule = m_model.TempModule;
			WaterQualityModule wQModule = m_model.WQModule;
			WindModule windModule = m_model.WindModule;
			// ISTOPT, ISER, ASER and TSER are deep cloned. Arrays assigned directly, such as REVC,
			// TBed, PShade, WindFunc and IceThickness, are array references, so their Bak fields
			// point to the same arrays the model held at backup time.
			BakISTOPT = DeepCopyByExpressionTrees.DeepClone(m_model.ISTOPT, null);
			BakISICE = m_model.ISICE;
			BakTEMO = m_model.TEMO;
			BakKeTSS = atmModule.KeTSS;
			BakHEQT = m_model.HEQT;
			BakISBEDTEMI = m_model.ISBEDTEMI;
			if (wQModule != null)
			{
				BakKeDOC = wQModule.KeDOC;
				BakKeChl = wQModule.KeChl;
				BakKePOC = wQModule.KePOC;
				BakKeChle = wQModule.KeChle;
			}
			BakIsComputeSolRad = atmModule.IsComputeSolRad;
			BakIEvap = atmModule.IEvap;
			BakTEMBO = atmModule.TEMBO;
			BakTEMTHKO = atmModule.TEMTHKO;
			BakREVC0 = atmModule.REVC0;
			BakRCHC0 = atmModule.RCHC0;
			BakREVC = atmModule.REVC;
			BakRCHC = atmModule.RCHC;
			BakBACKE = atmModule.BACKE;
			BakHTBED2 = atmModule.HTBED2;
			BakHTBED1 = atmModule.HTBED1;
			BakSWRATNF = atmModule.SWRATNF;
			BakSWRATNS = atmModule.SWRATNS;
			BakFSWRATF = atmModule.FSWRATF;
			BakWindFunc = windModule.WindFunc;
			if (iceModule != null)
			{
				BakIceSeries = DeepCopyByExpressionTrees.DeepClone(iceModule.ISER, null);
				BakTEMPICE = iceModule.TEMPICE;
				BakCDICE = iceModule.CDICE;
				BakAFW = iceModule.AFW;
				BakBFW = iceModule.BFW;
				BakCFW = iceModule.CFW;
				BakRICETHK0 = iceModule.RICETHK0;
				BakHWI = iceModule.HWI;
				BakICEK = iceModule.ICEK;
				BakALBEDO = iceModule.ALBEDO;
				BakGAMMAI = iceModule.GAMMAI;
				BakICETHMN = iceModule.ICETHMN;
				BakRICETHKMAX = iceModule.RICETHKMAX;
				BakRHOI = iceModule.RHOI;
				BakRISEVEL = iceModule.RISEVEL;
				BakMELTFACTOR = iceModule.MELTFACTOR;
				BakIceThickness = iceModule.IceThickness;
			}
			BakASER = DeepCopyByExpressionTrees.DeepClone(atmModule.ASER, null);
			BakNASER = m_model.NASER;
			BakTSER = DeepCopyByExpressionTrees.DeepClone(m_model.TSER, null);
			BakTBedThk = atmModule.TBedThk;
			BakPShade = atmModule.PShade;
			BakTBed = atmModule.TBed;
			BakIsUseShade = atmModule.IsUseShade;
			// The restart switches are saved because ICTemp_QAQCCheck can set both to 0.
			BakISRESTI = m_model.Restart.ISRESTI;
			BakICONTINUE = m_model.Restart.ICONTINUE;
			if (tempModule != null)
			{
				BakTempIC = tempModule.IC;
				BakTempICStats = tempModule.ICStats;
			}
		}
	}
}
