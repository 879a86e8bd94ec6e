/*
 * Handles the temperature form's buttons and the helpers they use. Ice parameters are edited
 * through the shared static EE_General.GenOpts table: it is filled with prompts and current
 * values, shown in frmOptionView, and parsed back into the model's ice options. Spatial fields
 * (bed thermal thickness, ice thickness, and the evaporative, convective and background extinction
 * coefficients) are edited by passing the model array to frmInterp2D and taking its Results. Every
 * dialog writes back only when it returns OK. BackUpData copies the editable settings into Bak*
 * fields, cloning the jagged TBed and IC arrays row by row.
 */
#nullable disable
using System;
using System.Linq;
using System.Windows.Forms;

using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Properties;

using Environment = System.Environment;

namespace EVRALIX.EE
{
	public partial class frmTemperature : Form
	{
		#region Click Events
		/// <summary>
		/// Picks the parameter set from cboIceOption. Index 2 gives 3 entries, and index 3 or above
		/// gives 15. Any other index, including -1 for no selection, gives 2. The OK branch parses
		/// values back using the same three-way split and the same indices. A value that does not
		/// parse falls back to the 0.0 passed to ParseTo.
		/// </summary>
		private void btnParams_Click(object sender, EventArgs e)
		{
			// Without an ice module no dialog opens, even though the values edited here live on
			// TempModule.ControlData.Ice.
			if (m_model.IceModule == null)
				return;

			var iceOptions = m_model.TempModule.ControlData.Ice;

			EVRALIX.EE_General.GenOpts.Caption = string.Format("Ice Parameters");

			if (cboIceOption.SelectedIndex == 2)
			{
				EVRALIX.EE_General.GenOpts.nOpts = 3;

				// Prompt, Def and DefToolTips are reallocated together at nOpts length. The Def
				// slot that holds each value must match its Prompt slot, because the parse-back
				// below reads Def by the same index.
				EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

				EVRALIX.EE_General.GenOpts.Prompt[0] = "Water Temperature at Ice Contact (ISICE<=2):";
				EVRALIX.EE_General.GenOpts.Prompt[1] = "Drag Coefficient for Ice/Water Contact:";
				EVRALIX.EE_General.GenOpts.Prompt[2] = "Ice Thickness (m)";

				EVRALIX.EE_General.GenOpts.Def[0] = iceOptions.TempIce.ToString();
				EVRALIX.EE_General.GenOpts.Def[1] = iceOptions.CdIce.ToString();
				EVRALIX.EE_General.GenOpts.Def[2] = iceOptions.Ricethk0.ToString();
			}
			else if (cboIceOption.SelectedIndex >= 3)
			{
				EVRALIX.EE_General.GenOpts.nOpts = 15;
				EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

				EVRALIX.EE_General.GenOpts.Prompt[0] = "Water Temperature at Ice Contact (ISICE<=2):";
				EVRALIX.EE_General.GenOpts.Prompt[1] = "Drag Coefficient for Ice/Water Contact:";
				EVRALIX.EE_General.GenOpts.Prompt[2] = "Coefficient of Water-Ice Heat Exchange (HWI) (W/m²/C):";
				EVRALIX.EE_General.GenOpts.Prompt[3] = "Ice Thermal Conductivity (ICEK)(W/m/C):";
				EVRALIX.EE_General.GenOpts.Prompt[4] = "Reflection Fraction of Solar Radiation (ALBEDO)(0-1):";
				EVRALIX.EE_General.GenOpts.Prompt[5] = "Ice Light Extinction Coefficient (GAMMAI) (1/m):";
				EVRALIX.EE_General.GenOpts.Prompt[6] = "Minimum Ice Cover Thickness (m):";
				EVRALIX.EE_General.GenOpts.Prompt[7] = "Maximum Ice Cover Thickness (m):";
				EVRALIX.EE_General.GenOpts.Prompt[8] = "Ice Density (RHOI) (kg/m³):";
				EVRALIX.EE_General.GenOpts.Prompt[9] = "Frazil Ice Rise Velocity (m/s) (ISICE=4):";
				EVRALIX.EE_General.GenOpts.Prompt[10] = "Ice Melt Factor,  <1 to Reduce, >1 to Increase:";
				EVRALIX.EE_General.GenOpts.Prompt[11] = "Use Ryan Harleman Wind Function:";
				EVRALIX.EE_General.GenOpts.Prompt[12] = "User Wind Function [ AFW + BFW*WIND2M^CFW ] (AFW):";
				EVRALIX.EE_General.GenOpts.Prompt[13] = "User Wind Function [ AFW + BFW*WIND2M^CFW ] (BFW):";
				EVRALIX.EE_General.GenOpts.Prompt[14] = "User Wind Function [ AFW + BFW*WIND2M^CFW ] (CFW):";

				EVRALIX.EE_General.GenOpts.Def[0] = iceOptions.TempIce.ToString();
				EVRALIX.EE_General.GenOpts.Def[1] = iceOptions.CdIce.ToString();
				EVRALIX.EE_General.GenOpts.Def[2] = iceOptions.Hwi.ToString();
				EVRALIX.EE_General.GenOpts.Def[3] = iceOptions.IceK.ToString();
				EVRALIX.EE_General.GenOpts.Def[4] = iceOptions.Albedo.ToString();
				EVRALIX.EE_General.GenOpts.Def[5] = iceOptions.GammaI.ToString();
				EVRALIX.EE_General.GenOpts.Def[6] = iceOptions.IceThmn.ToString();
				EVRALIX.EE_General.GenOpts.Def[7] = iceOptions.IceThmx.ToString();
				EVRALIX.EE_General.GenOpts.Def[8] = iceOptions.Rhoi.ToString();
				EVRALIX.EE_General.GenOpts.Def[9] = iceOptions.RiseVel.ToString();
				EVRALIX.EE_General.GenOpts.Def[10] = iceOptions.MeltFactor.ToString();
				// IsrHevap is an integer, but it is shown as a true/false choice. Any positive
				// value displays as "true", and the parse-back stores 1 or 0.
				EVRALIX.EE_General.GenOpts.Def[11] = (iceOptions.IsrHevap > 0) ? "true" : "false";
				EVRALIX.EE_General.GenOpts.Def[12] = iceOptions.Afwi.ToString();
				EVRALIX.EE_General.GenOpts.Def[13] = iceOptions.Bfwi.ToString();
				EVRALIX.EE_General.GenOpts.Def[14] = iceOptions.Cfwi.ToString();
			}
			else
			{
				EVRALIX.EE_General.GenOpts.nOpts = 2;
				EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

				EVRALIX.EE_General.GenOpts.Prompt[0] = "Water Temperature at Ice Contact (ISICE<=2):";
				EVRALIX.EE_General.GenOpts.Prompt[1] = "Drag Coefficient for Ice/Water Contact:";

				EVRALIX.EE_General.GenOpts.Def[0] = iceOptions.TempIce.ToString();
				EVRALIX.EE_General.GenOpts.Def[1] = iceOptions.CdIce.ToString();
			}

			// For ice options above 2 with no usable exponent (Cfwi zero or negative), the user
			// wind function is seeded from the evaporative-loss wind coefficients. The test uses
			// the stored IceOption, not the combo index. These assignments change the model before
			// the dialog opens, so they stay even if the user cancels.
			if (iceOptions.IceOption > 2 && iceOptions.Cfwi <= 0.0)
			{
				iceOptions.Afwi = m_model.TempModule.ControlData.EvaporativeLosses.WINDFA;
				// A WINDFC above zero pairs Bfwi with WINDFC and exponent 2. Otherwise Bfwi
				// takes WINDFB with exponent 1.
				if (m_model.TempModule.ControlData.EvaporativeLosses.WINDFC > 0)
				{
					iceOptions.Bfwi = m_model.TempModule.ControlData.EvaporativeLosses.WINDFC;
					iceOptions.Cfwi = 2.0;
				}
				else
				{
					iceOptions.Bfwi = m_model.TempModule.ControlData.EvaporativeLosses.WINDFB;
					iceOptions.Cfwi = 1.0;
				}

				// Only the 15-entry table has slots 12 to 14. With the 2- or 3-entry table,
				// writing these indices would be out of range.
				if (cboIceOption.SelectedIndex >= 3)
				{
					EVRALIX.EE_General.GenOpts.Def[12] = iceOptions.Afwi.ToString();
					EVRALIX.EE_General.GenOpts.Def[13] = iceOptions.Bfwi.ToString();
					EVRALIX.EE_General.GenOpts.Def[14] = iceOptions.Cfwi.ToString();
				}
			}

			var frmOptsIn = new EVRALIX.frmOptionView(null, false);
			Utilities.SetControlCenter(this, frmOptsIn);

			// On cancel the model keeps its earlier values, apart from any wind-function seeding
			// above. The edited strings are left in GenOpts.
			if (frmOptsIn.ShowDialog(this) == DialogResult.OK)
			{
				if (cboIceOption.SelectedIndex == 2)
				{
					iceOptions.TempIce = EVRALIX.EE_General.GenOpts.Def[0].ParseTo(0.0);
					iceOptions.CdIce = EVRALIX.EE_General.GenOpts.Def[1].ParseTo(0.0);
					iceOptions.Ricethk0 = EVRALIX.EE_General.GenOpts.Def[2].ParseTo(0.0);
				}
				else if (cboIceOption.SelectedIndex >= 3)
				{
					iceOptions.TempIce = EVRALIX.EE_General.GenOpts.Def[0].ParseTo(0.0);
					iceOptions.CdIce = EVRALIX.EE_General.GenOpts.Def[1].ParseTo(0.0);
					iceOptions.Hwi = EVRALIX.EE_General.GenOpts.Def[2].ParseTo(0.0);
					iceOptions.IceK = EVRALIX.EE_General.GenOpts.Def[3].ParseTo(0.0);
					iceOptions.Albedo = EVRALIX.EE_General.GenOpts.Def[4].ParseTo(0.0);
					iceOptions.GammaI = EVRALIX.EE_General.GenOpts.Def[5].ParseTo(0.0);
					iceOptions.IceThmn = EVRALIX.EE_General.GenOpts.Def[6].ParseTo(0.0);
					iceOptions.IceThmx = EVRALIX.EE_General.GenOpts.Def[7].ParseTo(0.0);
					iceOptions.Rhoi = EVRALIX.EE_General.GenOpts.Def[8].ParseTo(0.0);
					iceOptions.RiseVel = EVRALIX.EE_General.GenOpts.Def[9].ParseTo(0.0);
					iceOptions.MeltFactor = EVRALIX.EE_General.GenOpts.Def[10].ParseTo(0.0);
					// The text is parsed as a boolean with false as the fallback, then stored back
					// as the integer flag 1 or 0.
					iceOptions.IsrHevap = EVRALIX.EE_General.GenOpts.Def[11].ParseTo(false) ? 1 : 0;
					iceOptions.Afwi = EVRALIX.EE_General.GenOpts.Def[12].ParseTo(0.0);
					iceOptions.Bfwi = EVRALIX.EE_General.GenOpts.Def[13].ParseTo(0.0);
					iceOptions.Cfwi = EVRALIX.EE_General.GenOpts.Def[14].ParseTo(0.0);
				}
				else
				{
					iceOptions.TempIce = EVRALIX.EE_General.GenOpts.Def[0].ParseTo(0.0);
					iceOptions.CdIce = EVRALIX.EE_General.GenOpts.Def[1].ParseTo(0.0);
				}
			}
		}

		/// <summary>
		/// Creates TBedThk with one entry per Grid.LC when it is absent, so the interpolation form
		/// always receives an array. On OK the array is replaced by the form's results and the bed
		/// average text boxes are refreshed.
		/// </summary>
		private void btnThemalDepth_Click(object sender, EventArgs e)
		{
			var atm = m_model.AtmModule;
			if (atm == null)
				return;

			if (atm.TBedThk == null)
				atm.TBedThk = new float[m_model.Grid.LC];

			var frm = new frmInterp2D(m_model.Grid, atm.TBedThk);
			frm.Text = $"{Constants.InterpolationFormTitle}: Bed Thermal Thicknesses";
			Utilities.SetControlCenter(this, frm);

			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				atm.TBedThk = frm.Results;
				ShowBedFieldAverages();
			}
		}

		/// <summary>
		/// The flag is set to true first. If the temperature module or TSER is missing, it stays
		/// true. Otherwise the editor overwrites it through its out parameter, and the series count
		/// text is refreshed from the possibly changed TSER.
		/// </summary>
		private void btnTemperatureEdit_Click(object sender, EventArgs e)
		{
			IsDataSeriesChangedOrIceEnabled = true;

			if (m_model.TempModule != null && m_model.TSER != null)
			{
				EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.TSER,
					DataSeriesType.Temp, 0, out IsDataSeriesChangedOrIceEnabled);

				txtNTSER.Text = m_model.TSER.Count + "";
			}
		}

		/// <summary>
		/// The ice thickness array is created when null or empty, sized to Grid.Cells.Count rather
		/// than the Grid.LC used for bed thickness. On OK the mean of the results is shown to three
		/// decimals; for example, {0.1, 0.2, 0.3} shows 0.200.
		/// </summary>
		private void btnAssignIceThickness_Click(object sender, EventArgs e)
		{
			if (m_model.IceModule == null)
				return;

			if (m_model.IceModule.IceThickness == null || m_model.IceModule.IceThickness.Length == 0)
				m_model.IceModule.IceThickness = new float[m_model.Grid.Cells.Count];

			var frm = new frmInterp2D(m_model.Grid, m_model.IceModule.IceThickness);
			frm.Text = $"{Constants.InterpolationFormTitle}: Ice Thickness";
			Utilities.SetControlCenter(this, frm);

			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				m_model.IceModule.IceThickness = frm.Results;
				var avgValue = m_model.IceModule.IceThickness.Average();
				txtIceThicknessAvg.Text = $"{avgValue:F3}";
			}
		}

		/// <summary>
		/// cbxFactor index 0, 1 or 2 selects REVC, RCHC or BACKE respectively. Any other index does
		/// nothing. Each case hands the current array to frmInterp2D and replaces it with the
		/// results only on OK.
		/// </summary>
		private void btnSetFactor_Click(object sender, EventArgs e)
		{
			if (m_model.AtmModule == null)
				return;

			var atm = m_model.AtmModule;
			switch (cbxFactor.SelectedIndex)
			{
				case 0:
					{
						var frmInterp = new frmInterp2D(m_model.Grid, atm.REVC);
						frmInterp.Text = $"{Constants.InterpolationFormTitle}: Evaporative Coefficient";

						Utilities.SetControlCenter(this, frmInterp);

						if (frmInterp.ShowDialog(this) == DialogResult.OK)
						{
							atm.REVC = frmInterp.Results;
						}

						break;
					}
				case 1:
					{
						var frmInterp = new frmInterp2D(m_model.Grid, atm.RCHC);
						frmInterp.Text = $"{Constants.InterpolationFormTitle}: Convective Coefficient";

						Utilities.SetControlCenter(this, frmInterp);

						if (frmInterp.ShowDialog(this) == DialogResult.OK)
						{
							atm.RCHC = frmInterp.Results;
						}

						break;
					}
				case 2:
					{
						var frmInterp = new frmInterp2D(m_model.Grid, atm.BACKE);
						frmInterp.Text = $"{Constants.InterpolationFormTitle}: Background Extinction Coefficient";

						Utilities.SetControlCenter(this, frmInterp);

						if (frmInterp.ShowDialog(this) == DialogResult.OK)
						{
							atm.BACKE = frmInterp.Results;
						}

						break;
					}
			}
		}
		#endregion

		#region Helper Functions
		/// <summary>
		/// Maps tab indices 0 to 3 to fixed Tag strings. Any other index leaves the previous Tag in
		/// place.
		/// </summary>
		private void SetHelpTag()
		{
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

		/// <summary>
		/// Restart reading is turned off only when all three conditions hold: restart reading is
		/// on, the temperature restart flag is positive, and the new average differs from
		/// OriginalAvgTemp by more than 1e-4. For example, with an original of 12.0, a new value of
		/// 12.00005 changes nothing, while 12.5 shows the message and clears Read, BathyOverwrite
		/// and Continuation.
		/// </summary>
		private void ICTemp_QAQCCheck(double AvgTemp)
		{
			if (m_model.JsonInputData.RunControl.RestartOptions.Read &&
				m_model.TempModule.ControlData.Restart.InFlag > 0 && Math.Abs(AvgTemp - OriginalAvgTemp) > 1.0E-4)
			{
				DialogService.Show("You have changed the temperature but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
				m_model.JsonInputData.RunControl.RestartOptions.Read = false;
				m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
				m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
			}
		}

		/// <summary>
		/// Averages the field over active grid cells, using cell ID minus one as the array index.
		/// Cells whose index falls outside the array are skipped instead of throwing. A null field,
		/// or no counted cells, returns 0. For example, if active cells have IDs 1 and 3 and the
		/// field is {2, 5, 4}, the result is (2+4)/2 = 3.
		/// </summary>
		private float BedFieldAverage(float[] field)
		{
			if (field == null)
				return 0f;

			float sum = 0f;
			int count = 0;

			foreach (var cell in m_model.Grid.Cells)
			{
				int idx = cell.ID - 1;
				if (!cell.IsActive) continue;
				if (idx < 0 || idx >= field.Length) continue;

				sum += field[idx];
				count++;
			}

			return count > 0 ? sum / count : 0f;
		}

		/// <summary>
		/// Passes the first IC entry to WCAverage and returns the absolute value of the first
		/// element of the result. It returns 0 when IC, or the result, is null or empty.
		/// </summary>
		private float WaterColumnIcAverage()
		{
			if (m_model.TempModule?.IC == null || m_model.TempModule.IC.Length == 0)
				return 0f;

			var avgByLayer = m_model.TempModule.WCAverage(m_model.TempModule.IC[0], -1, null, null, false);
			if (avgByLayer == null || avgByLayer.Length == 0)
				return 0f;

			return Math.Abs(avgByLayer[0]);
		}

		/// <summary>
		/// Returns at once without an atmosphere module. Each text box is updated only when its
		/// array exists; otherwise the box keeps its previous text.
		/// </summary>
		private void ShowBedFieldAverages()
		{
			var atm = m_model.AtmModule;
			if (atm == null) return;

			// Bed temperature of the first layer, averaged over active cells
			if (atm.TBed != null && atm.TBed.Length > 0 && atm.TBed[0] != null)
				txtUniformBedTemp.Text = BedFieldAverage(atm.TBed[0]).ToString("F3");

			// Bed thermal thickness
			if (atm.TBedThk != null)
				txtUniformThermalThickness.Text = BedFieldAverage(atm.TBedThk).ToString("F3");
		}
		#endregion

		#region Back Up Functions
		/// <summary>
		/// TempModule, AtmModule, SedimentModule, LegacyData, JsonInputData and TSER are
		/// dereferenced without checks, so they must be non-null here. The water quality and ice
		/// values are captured only when those modules exist. Otherwise their Bak* fields are left
		/// as they were.
		/// </summary>
		private void BackUpData()
		{
			var iceModule = m_model.IceModule;
			var iceOptions = m_model.TempModule.ControlData.Ice;
			var atm = m_model.AtmModule;
			var tempModule = m_model.TempModule;
			var wqModule = m_model.WQModule;
			var wndModule = m_model.WindModule;
			var bedHeat = m_model.TempModule.ControlData.BedHeat;

			// backup all modifiable variables
			BakISICE = m_model.TempModule.ControlData.Ice.IceOption;
			BakTEMOIcConstant = m_model.TempModule.ControlData.InitialConditions.IcConstant;
			BakTEMOIcflag = m_model.TempModule.ControlData.InitialConditions.Icflag;
			BakKeTSS = m_model.SedimentModule.ControlData.KeTss;
			BakHEQT = m_model.TempModule.ControlData.EquilibriumTemp;
			BakISBEDTEMI = m_model.LegacyData.ISBEDTEMI;

			if (wqModule != null)
			{
				BakKeDOC = wqModule.KeDOC;
				BakKeChl = wqModule.KeChl;
				BakKePOC = wqModule.KePOC;
				BakKeChle = wqModule.KeChle;
			}

			BakIsComputeSolRad = m_model.AtmModule.ControlData.ComputeSolarRad;
			BakIEvap = m_model.TempModule.ControlData.EvaporativeLosses.Option;

			BakBedTempIcConstant = m_model.TempModule.ControlData.BedHeat.InitialConditions.IcConstant;
			BakBedTempAllowToVary = m_model.TempModule.ControlData.BedHeat.AllowToVary;
			BakBedHeatEnabled = m_model.TempModule.ControlData.BedHeat.Enabled;
			BakBedSolarToWater = bedHeat.SolarToWater;
			BakThermalThickness = bedHeat.ThermalThickness;
			BakThermalIcflag = bedHeat.InitialConditions.Icflag;

			BakEvapCoefficient = m_model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient;
			BakEvapUseWind = m_model.TempModule.ControlData.SurfaceHeat.Evaporative.UseWind;
			BakConvCoefficient = m_model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient;
			BakConvUseWind = m_model.TempModule.ControlData.SurfaceHeat.Convective.UseWind;

			// REVC, RCHC and BACKE are stored as references to the current arrays, not as copies.
			BakREVC = atm.REVC;
			BakRCHC = atm.RCHC;
			BakBACKE = atm.BACKE;

			BakHTBED2 = bedHeat.HeatEx;
			BakHTBED1 = bedHeat.HeatExConvective;

			BakSWRATNF = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
			BakSWRATNS = m_model.TempModule.ControlData.SolarRadiation.ExtinctionSlow;
			BakFSWRATF = m_model.TempModule.ControlData.SolarRadiation.FractionFast;

			BakWINDFA = m_model.TempModule.ControlData.EvaporativeLosses.WINDFA;
			BakWINDFB = m_model.TempModule.ControlData.EvaporativeLosses.WINDFB;
			BakWINDFC = m_model.TempModule.ControlData.EvaporativeLosses.WINDFC;

			if (iceModule != null)
			{
				// The ice series is copied with DeepClone. BakIceThickness below keeps a reference
				// to the same array object as the module.
				BakIceSeries = iceModule.ISER.DeepClone();
				BakTEMPICE = m_model.TempModule.ControlData.Ice.TempIce;
				BakCDICE = m_model.TempModule.ControlData.Ice.CdIce;

				BakAFW = iceOptions.Afwi;
				BakBFW = iceOptions.Bfwi;
				BakCFW = iceOptions.Cfwi;
				BakRICETHK0 = m_model.TempModule.ControlData.Ice.Ricethk0;
				BakHWI = iceOptions.Hwi;
				BakICEK = iceOptions.IceK;
				BakALBEDO = iceOptions.Albedo;
				BakGAMMAI = iceOptions.GammaI;
				BakICETHMN = iceOptions.IceThmn;
				BakRICETHKMAX = m_model.TempModule.ControlData.Ice.IceThmx;
				BakRHOI = iceOptions.Rhoi;
				BakRISEVEL = iceOptions.RiseVel;
				BakMELTFACTOR = iceOptions.MeltFactor;

				BakIceThickness = iceModule.IceThickness;
			}

			// BakNASER is taken from AtmModule.NASER separately from the cloned ASER, so both
			// values are preserved as they stand.
			BakASER = atm.ASER.DeepClone();
			BakNASER = m_model.AtmModule.NASER;
			BakTSER = m_model.TSER.DeepClone();

			// Clone is enough here because a flat float array holds values, not references. A null
			// TBedThk stays null.
			BakTBedThk = (float[])atm.TBedThk?.Clone();
			BakPShade = atm.PShade;

			// each element of each row is an array of floats. If you clone the outer array only you're only cloning a list of references to two arrays
			BakTBed = atm.TBed?.Select(row => (float[])row?.Clone()).ToArray();
			// PShade above is kept by reference. The shading flag is copied as a value.
			BakIsUseShade = m_model.TempModule.ControlData.SolarRadiation.UseShading;

			// The three restart flags are saved because ICTemp_QAQCCheck can clear them once the
			// initial temperature changes.
			BakRead = m_model.JsonInputData.RunControl.RestartOptions.Read;
			BakBathyOverwrite = m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite;
			BakICONTINUE = m_model.JsonInputData.RunControl.RestartOptions.Continuation;

			if (tempModule != null)
			{
				// IC is nested three levels deep. The innermost float arrays are cloned one by one
				// so that edits to the model's rows do not reach the backup, and null entries stay
				// null. ICStats is stored as is.
				BakTempIC = tempModule.IC?.Select(n => n?.Select(l => (float[])l?.Clone()).ToArray()).ToArray();
				BakTempICStats = tempModule.ICStats;
			}
		}
		#endregion
	}
}
