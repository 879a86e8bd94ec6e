/*
 * Puts backed-up temperature, ice, atmospheric, bed-heat, solar and restart settings back into the
 * model when the form is cancelled, and builds a temperature initial condition from downloaded
 * ambient data or from boundary-condition values. The download and boundary paths end the same
 * way: they store a single-slice IC array in the temperature module, clear its statistics, set the
 * IC flag to 1, change a transport option of 0 to 4, show the water-column average and run the
 * QA/QC check. The ice and solar option handlers choose which controls are enabled or visible.
 * Several handlers set IsDataSeriesChangedOrIceEnabled, and cancel resets it to false.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmTemperature : Form
	{
		/// <summary>
		/// Copies each Bak field back into the model, undoing edits made on this form. The water
		/// quality, ice and temperature blocks run only when those module objects are not null, so
		/// their backed-up values are dropped when the module is absent.
		/// </summary>
		private void RestoreData()
		{
			IceModule ice = m_model.IceModule;
			IceOptions iceOptions = m_model.TempModule.ControlData.Ice;
			AtmosphericModule atm = m_model.AtmModule;
			TemperatureModule temp = m_model.TempModule;
			WaterQualityModule wq = m_model.WQModule;
			WindModule wind = m_model.WindModule;
			BedHeatExchange bed = m_model.TempModule.ControlData.BedHeat;

			//Ice global data
			m_model.TempModule.ControlData.Ice.IceOption = this.BakISICE;
			m_model.TempModule.ControlData.InitialConditions.IcConstant = this.BakTEMOIcConstant;
			m_model.TempModule.ControlData.InitialConditions.Icflag = this.BakTEMOIcflag;

			m_model.TempModule.ControlData.EquilibriumTemp = this.BakHEQT;
			m_model.LegacyData.ISBEDTEMI = this.BakISBEDTEMI;

			// With no water quality module, the DOC, chlorophyll and POC light-extinction
			// coefficients are left as they are.
			if (wq != null)
			{
				wq.KeDOC = this.BakKeDOC;
				wq.KeChl = this.BakKeChl;
				wq.KePOC = this.BakKePOC;
				wq.KeChle = this.BakKeChle;
			}

			m_model.AtmModule.ControlData.ComputeSolarRad = this.BakIsComputeSolRad;

			m_model.TempModule.ControlData.EvaporativeLosses.Option = this.BakIEvap;

			//Bed temperature
			m_model.TempModule.ControlData.BedHeat.InitialConditions.IcConstant = this.BakBedTempIcConstant;
			m_model.TempModule.ControlData.BedHeat.AllowToVary = this.BakBedTempAllowToVary;

			m_model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient = this.BakEvapCoefficient;
			m_model.TempModule.ControlData.SurfaceHeat.Evaporative.UseWind = this.BakEvapUseWind;

			m_model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient = this.BakConvCoefficient;
			m_model.TempModule.ControlData.SurfaceHeat.Convective.UseWind = this.BakConvUseWind;

			atm.REVC = this.BakREVC;
			atm.RCHC = this.BakRCHC;
			atm.BACKE = this.BakBACKE;
			bed.HeatEx = this.BakHTBED2;
			bed.HeatExConvective = this.BakHTBED1;
			bed.Enabled = this.BakBedHeatEnabled;
			bed.SolarToWater = this.BakBedSolarToWater;
			bed.ThermalThickness = this.BakThermalThickness;
			bed.InitialConditions.Icflag = this.BakThermalIcflag;

			m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast = this.BakSWRATNF;
			m_model.TempModule.ControlData.SolarRadiation.ExtinctionSlow = this.BakSWRATNS;
			m_model.TempModule.ControlData.SolarRadiation.FractionFast = this.BakFSWRATF;
			m_model.SedimentModule.ControlData.KeTss = this.BakKeTSS;
			m_model.TempModule.ControlData.EvaporativeLosses.WINDFA = this.BakWINDFA;
			m_model.TempModule.ControlData.EvaporativeLosses.WINDFB = this.BakWINDFB;
			m_model.TempModule.ControlData.EvaporativeLosses.WINDFC = this.BakWINDFC;

			// The ice option itself was already restored above; this block restores the detailed
			// ice parameters, series and thickness only when an ice module object exists.
			if (ice != null)
			{
				ice.ISER = this.BakIceSeries;
				m_model.TempModule.ControlData.Ice.TempIce = this.BakTEMPICE;
				m_model.TempModule.ControlData.Ice.CdIce = this.BakCDICE;
				iceOptions.Afwi = this.BakAFW;
				iceOptions.Bfwi = this.BakBFW;
				iceOptions.Cfwi = this.BakCFW;
				m_model.TempModule.ControlData.Ice.Ricethk0 = this.BakRICETHK0;
				iceOptions.Hwi = this.BakHWI;
				iceOptions.IceK = this.BakICEK;
				iceOptions.Albedo = this.BakALBEDO;
				iceOptions.GammaI = this.BakGAMMAI;
				iceOptions.IceThmn = this.BakICETHMN;
				m_model.TempModule.ControlData.Ice.IceThmx = this.BakRICETHKMAX;
				iceOptions.Rhoi = this.BakRHOI;
				iceOptions.RiseVel = this.BakRISEVEL;
				iceOptions.MeltFactor = this.BakMELTFACTOR;
				ice.IceThickness = BakIceThickness;
			}

			atm.ASER = this.BakASER;
			m_model.TSER = this.BakTSER;

			//shading
			atm.TBedThk = BakTBedThk;
			atm.PShade = this.BakPShade;
			atm.TBed = this.BakTBed;
			m_model.TempModule.ControlData.SolarRadiation.UseShading = this.BakIsUseShade;

			// Restart read, bathymetry overwrite and continuation flags live in the JSON run
			// control rather than in the temperature module.
			m_model.JsonInputData.RunControl.RestartOptions.Read = BakRead;
			m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = BakBathyOverwrite;
			m_model.JsonInputData.RunControl.RestartOptions.Continuation = BakICONTINUE;

			// IC and ICStats are put back together so that the statistics match the field they
			// describe.
			if (temp != null)
			{
				temp.IC = this.BakTempIC;
				temp.ICStats = this.BakTempICStats;
			}
		}

		/// <summary>
		/// Restores the backed-up values, then clears the flag that the ice option and series edit
		/// handlers set, so the cancelled edits no longer count as changes.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			RestoreData();
			IsDataSeriesChangedOrIceEnabled = false;
		}

		private void panel2_Paint(object sender, PaintEventArgs e)
		{

		}

		private void frmTemperature_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			this.SetHelpTag();
			CommonLib.ShowHelp(this);
		}

		/// <summary>
		/// Sets the help tag before showing help, as the help button handler does, then marks the
		/// event handled so no further help processing follows.
		/// </summary>
		private void frmTemperature_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			this.SetHelpTag();
			Control ctrl = (Control)sender;
			CommonLib.ShowHelp(this);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Builds one depth-averaged value per cell from the current IC, offers it to the download
		/// as the ambient value, and on success spreads the downloaded value over every layer of
		/// the new IC. With no current IC, the ambient values stay zero.
		/// </summary>
		private void btnDownload_Click(object sender, EventArgs e)
		{
			// DownloadData takes a jagged array by ref, so a single row is used; start and end
			// times are both DateBegin for a single-time request.
			float[][] ambientValue = new float[1][];
			ambientValue[0] = new float[m_model.Grid.LC];
			Array.Clear(ambientValue[0], 0, m_model.Grid.LC);

			if (m_model.TempModule.IC != null)
			{
				for (int l = 0; l < m_model.Grid.LC; l++)
				{
					Cell cCell = m_model.Grid.Cells[l];
					ambientValue[0][l] = 0;
					for (int k = cCell.KL - 1; k < m_model.Grid.KC; k++)
					{
						ambientValue[0][l] += m_model.TempModule.IC[0][l][k];
					}
					// Averages over the active layers KL-1 through KC-1. Example: KC = 5 and KL =
					// 2 sum layers 1 to 4, and the divisor is 5 - 2 + 1 = 4.
					ambientValue[0][l] /= m_model.Grid.KC - cCell.KL + 1;
				}
			}
			DateTime time = m_model.JsonInputData.RunControl.Timing.DateBegin;
			if (GetOnlineData.DownloadData(this, m_model, ref ambientValue, FileNames.Temperatue, TimeOption.Single, time, time, null))
			{
				// Ticked first: its handler may reload the field from the files, which the new IC replaces.
				chkSpatiallyVaryTEM.Checked = true;
				// m_values is replaced by a new LC by KC array, and each layer of a cell gets that
				// cell's downloaded value, so the new field is uniform in the vertical.
				m_values = new float[m_model.Grid.LC][];
				for (int l = 0; l < m_model.Grid.LC; l++)
				{
					m_values[l] = new float[m_model.Grid.KC];
					for (int k = 0; k < m_model.Grid.KC; k++)
					{
						m_values[l][k] = ambientValue[0][l];
					}
				}

				m_model.TempModule.IC = new float[][][] { m_values };
				// Statistics are cleared so that values from the old field are not kept alongside
				// the new one.
				m_model.TempModule.ICStats = null;

				m_model.TempModule.ControlData.InitialConditions.Icflag = 1;

				float tempIc = WaterColumnIcAverage(); // average water column IC gird cell average
				txtTEMO.Text = string.Format("{0:F3}", tempIc);

				// Only a transport option of 0 is changed, to 4; any other value is kept.
				if (m_model.TempModule.ControlData.TransportOption == 0)
				{
					m_model.TempModule.ControlData.TransportOption = 4;
				}

				// QA QC check for water temperature IC
				ICTemp_QAQCCheck(tempIc);

				LimitedLogger.Log("Complete downloading temperature!");
			}
		}

		/// <summary>
		/// Collects reference points from point-source and open boundary cells, each with one
		/// temperature per layer taken from its temperature series at the start time or from its
		/// constant concentration. The dialog then chooses whether to interpolate a new IC from
		/// these points, save them to a file, or both.
		/// </summary>
		private void btnFromBCs_Click(object sender, EventArgs e)
		{
			double tiMESTART = m_model.JsonInputData.RunControl.Timing.StartTime;

			int NS = m_model.Grid.KC;
			List<double> xRef = new List<double>();
			List<double> yRef = new List<double>();
			// One list per layer. Each reference cell appends exactly one value to every list, so
			// valRef[k][i] belongs to the point at xRef[i], yRef[i].
			List<float>[] valRef = new List<float>[NS];
			for (int i = 0; i < NS; i++)
			{
				valRef[i] = new List<float>();
			}

			//PtsrcBC
			foreach (PointSourceBcGroup ConcBC in m_model.BoundaryConditionRepository.BcGroupPointSource)
			{
				foreach (BcPtSrcCell cell in ConcBC.Cells)
				{
					// Boundary cells for which the grid lookup returns null add no reference
					// point.
					Cell activeCell = m_model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);

					if (activeCell != null)
					{
						// Series indices are 1-based, and 0 or an index past the end means no
						// series. Example: idx 3 reads TSER[2].
						int idx = cell.Group.Options.SeriesIndices[SeriesKey.Temperature];
						bool hasSerie = false;

						if (idx > 0 && idx <= m_model.TSER.Count)
						{
							double[] cInterpolated = m_model.TSER[idx - 1].Interpolate(tiMESTART, 0);
							// A series is used only when interpolation returns exactly one value
							// per layer; any other result falls back to the constant below.
							hasSerie = (cInterpolated != null) && (cInterpolated.Length == NS);

							if (hasSerie)
							{
								for (int NT = 0; NT < NS; NT++)
								{
									valRef[NT].Add((float)cInterpolated[NT]);
								}
							}
						}
						if (!hasSerie)
						{
							// A point source takes its constant temperature for every layer.
							float value = cell.Group.Options.ConstantConcentration.Temperature;

							// use constant temperature condition
							for (int NT = 0; NT < NS; NT++)
							{
								valRef[NT].Add(value);
							}
							// After the fallback, hasSerie is always true, so every boundary cell
							// found on the grid becomes a reference point.
							hasSerie = true;
						}

						if (hasSerie)
						{
							xRef.Add(activeCell.Xc);
							yRef.Add(activeCell.Yc);
						}
					}
				}
			}

			//OpenBC
			foreach (OpenBcGroup HydraulicBC in m_model.BoundaryConditionRepository.BcGroupLevel)
			{
				foreach (BcLevelCell cell in HydraulicBC.Cells)
				{
					Cell activeCell = m_model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);

					if (activeCell != null)
					{
						int idx = cell.Group.Options.SeriesIndices[SeriesKey.Temperature];
						bool hasSerie = false;

						if (idx > 0 && idx <= m_model.TSER.Count)
						{
							double[] cInterpolated = m_model.TSER[idx - 1].Interpolate(tiMESTART, 0);
							hasSerie = (cInterpolated != null) && (cInterpolated.Length == NS);

							if (hasSerie)
							{
								for (int NT = 0; NT < NS; NT++)
								{
									valRef[NT].Add((float)cInterpolated[NT]);
								}
							}
						}
						if (!hasSerie)
						{
							// Layers start as NaN and only layers KL-1 to NS-1 are filled, so
							// inactive layers stay NaN and are skipped when the points are saved.
							float[] value = new float[NS];

							for (int NT = 0; NT < NS; NT++)
							{
								value[NT] = float.NaN;
							}

							// c and h refer to the same settings, so every filled layer gets
							// c.Temperature whatever hkm is. hkm is the running sum of DZCK
							// thicknesses up to the middle of layer k: two layers of 0.5 give
							// 0.25, then 0.75.
							TimeConstantConcentrations c = cell.Group.Options.ConstantConcentration;
							TimeConstantConcentrations h = cell.Group.Options.ConstantConcentration;
							float dye = c.Temperature;

							int k1 = activeCell.KL - 1;
							int i1 = activeCell.ID - 1;
							double hsum = 0;

							for (int k = k1; k < NS; k++)
							{
								double hk = m_model.Grid.DZCK(i1, k, 1f);
								double hkm = hsum + 0.5 * hk;
								hsum += hk;

								value[k] = (float)((1.0 - hkm)
									* ((h.Temperature) * 1) + hkm
									* c.Temperature);
							}

							for (int NT = 0; NT < NS; NT++)
							{
								valRef[NT].Add(value[NT]);
							}
							hasSerie = true;
						}

						if (hasSerie)
						{
							xRef.Add(activeCell.Xc);
							yRef.Add(activeCell.Yc);
						}
					}
				}
			}

			// The number of reference points goes to the dialog.
			int LCT = xRef.Count;
			frmInterpIC fs = new frmInterpIC("Interpolate Temperature", LCT);

			if (fs.ShowDialog() == DialogResult.OK)
			{
				double[] refX = xRef.ToArray();
				double[] refY = yRef.ToArray();
				float[][] refV = new float[NS][];
				for (int NT = 0; NT < NS; NT++)
				{
					refV[NT] = valRef[NT].ToArray();
				}

				string status = "";

				if (fs.ToInterp)
				{
					double power = fs.Power;
					int neighbours = fs.Neighbours;

					// Ticked first: its handler may reload the field from the files, which the new IC replaces.
					chkSpatiallyVaryTEM.Checked = true;
					// interpolate new IC
					float[][][] oldIc = m_model.TempModule.IC;

					// m_values is written in place, so it must already hold one row of KC values
					// per grid cell. Each layer is interpolated only from that layer's reference
					// values, and the old IC value (0 when there is none) is passed in with the
					// power and neighbour settings.
					for (int l = 0; l < m_model.Grid.Cells.Count; l++)
					{
						Cell cCell = m_model.Grid.Cells[l];

						for (int k = 0; k < NS; k++)
						{
							float oldDye = oldIc == null ? 0 : oldIc[0][l][k];
							m_values[l][k] = Interpolation2D.Interpolate_XYZ(cCell.Xc, cCell.Yc, refX, refY, refV[k], oldDye, power,  neighbours);

						}
					}

					m_model.TempModule.IC = new float[][][] { m_values };
					m_model.TempModule.ICStats = null;

					m_model.TempModule.ControlData.InitialConditions.Icflag = 1;

					float tempIc = WaterColumnIcAverage();
					txtTEMO.Text = string.Format("{0:F3}", tempIc);

					if (m_model.TempModule.ControlData.TransportOption == 0)
					{
						m_model.TempModule.ControlData.TransportOption = 4;
					}

					// QA QC check for water temperature IC
					ICTemp_QAQCCheck(tempIc);

					LimitedLogger.Log("Complete interpolating IC temperature!");

					status += "interpolated sucessfully from boundary data series\n";
				}

				// Writes only non-NaN values. A cell with several valid layers repeats its x and y
				// on one line per layer, and the layer index itself is not written.
				if (fs.ToSave && !string.IsNullOrEmpty(fs.FileName))
				{
					// Only the file name is lower-cased before it is opened. Each line holds x, y and
					// the value for one boundary cell and one layer.
					using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fs.FileName), Path.GetFileName(fs.FileName).ToLower())))
					{
						for (int k = 0; k < LCT; k++)
						{
							for (int NT = 0; NT < NS; NT++)
							{
								if (!float.IsNaN(refV[NT][k]))
								{
									sw.WriteLine("{0:f3} {1:f3} {2:f3}", refX[k], refY[k], refV[NT][k]);
								}
							}
						}
					}

					// The status text joins the interpolate and save messages with "and" when both
					// were done.
					status += (fs.ToInterp ? "and " : "") + "saved to file \n" + fs.FileName;
				}

				// When the dialog neither interpolates nor saves, no message is shown.
				if (!string.IsNullOrEmpty(status))
				{
					DialogService.Show("Initial Condition of Temperature has been\n" + status);
				}
			}
		}

		/// <summary>
		/// Index 0 disables the parameter button, 1 or 2 enable the ice time series, and 3 or 4
		/// enable thickness assignment. Weighting needs option 1 with ice on and more than one ice
		/// series.
		/// </summary>
		private void cboIceOption_SelectedIndexChanged_1(object sender, EventArgs e)
		{
			IsDataSeriesChangedOrIceEnabled = true;
			btnParams.Enabled = cboIceOption.SelectedIndex != 0;
			btnIceTimeSeries.Enabled = cboIceOption.SelectedIndex == 1 || cboIceOption.SelectedIndex == 2;
			btnAssignIceThickness.Enabled = cboIceOption.SelectedIndex == 3 || cboIceOption.SelectedIndex == 4;
			btnIceWeighting.Enabled = (cboIceOption.SelectedIndex == 1) && m_model.IsIceOn && m_model.IceModule != null && m_model.IceModule.ISER.Count > 1;
		}

		/// <summary>
		/// Refreshes the solar input fields, then the bed solar-to-water option, for the new
		/// selection.
		/// </summary>
		private void cbxSolarOpt_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowSolarRadOptions();
			EnableBedSolarToWater();
		}

		/// <summary>
		/// Hides every optional solar field first, then shows only those for the selected index.
		/// Indices 0 and 1 show none, 2 shows the fast and slow coefficients and the fast fraction,
		/// and 3 shows the background, the minimum fraction and the extinction group.
		/// </summary>
		private void ShowSolarRadOptions()
		{
			AtmosphericModule atm = m_model.AtmModule;

			grpWCLightExtinctionFactor.Visible = false;
			txtBackground.Visible = false;
			lblBackground.Visible = false;
			lblBackgroundUnit.Visible = false;
			txtSlowCoefficient.Visible = false;
			lblSlowCoefficient.Visible = false;
			lblSlowCoefficientUnit.Visible = false;

			txtFractionAttenuatedFast.Visible = false;
			lblFractionAttenuatedFast.Visible = false;
			txtMinFraction.Visible = false;
			lblMinFaction.Visible = false;

			if (cbxSolarOpt.SelectedIndex != 0 && cbxSolarOpt.SelectedIndex != 1)
			{
				if (cbxSolarOpt.SelectedIndex == 2)
				{
					//Beer's Law: Two Component Exponential Equation

					txtBackground.Visible = true;
					lblBackground.Visible = true;
					lblBackground.Text = "Fast Coefficient:";
					lblBackgroundUnit.Visible = true;

					lblFractionAttenuatedFast.Visible = true;
					txtFractionAttenuatedFast.Visible = true;
					lblFractionAttenuatedFast.Text = "Fraction Attenuated Fast:";
					txtSlowCoefficient.Visible = true;
					lblSlowCoefficient.Visible = true;
					lblSlowCoefficientUnit.Visible = true;
				}
				if (cbxSolarOpt.SelectedIndex == 3)
				{
					/* This section hides and shows input based on selection in the cbxSolarOpt combo box. TSS is hidden if no sediment module is selected.
					*Function of CHL-a, DOC, POC, and TSS.
					*/
					bool sedModuleOn = m_model.IsSedimentOn;
					bool wqModuleOn = m_model.IsWaterQualityOn;
					// The extinction group is shown when either water quality or sediment is on;
					// inside it, TSS follows sediment and the DOC, POC and chlorophyll fields
					// follow water quality.
					grpWCLightExtinctionFactor.Visible = (wqModuleOn || sedModuleOn);
					txtBackground.Visible = true;
					lblBackground.Visible = true;
					lblBackground.Text = "Background:";
					lblBackgroundUnit.Visible = true; ;
					txtMinFraction.Visible = true;
					lblMinFaction.Visible = true;

					txtTSS.Visible = sedModuleOn;
					lblTSS.Visible = sedModuleOn;

					// The water quality text boxes are reloaded from the module each time option 3
					// is chosen, which replaces any text typed there before.
					if (wqModuleOn)
					{
						WaterQualityModule wqm = m_model.WQModule;
						txtDOM.Text = wqm.KeDOC.ToString();
						txtCHLaCoeff.Text = wqm.KeChl.ToString();
						txtPOC.Text = wqm.KePOC.ToString();
						txtCHLaExponent.Text = wqm.KeChle.ToString();
					}

					txtDOM.Visible = wqModuleOn;
					lblDOM.Visible = wqModuleOn;
					txtPOC.Visible = wqModuleOn;
					lblPOC.Visible = wqModuleOn;

					txtCHLaCoeff.Visible = wqModuleOn;
					lblCHLaCoeff.Visible = wqModuleOn;
					txtCHLaExponent.Visible = wqModuleOn;
					lblCHLaExponent.Visible = wqModuleOn;
				}
			}
		}

		/// <summary>
		/// Sets the change flag first, but the edit call then assigns it through its out parameter,
		/// so the flag ends up as the editor reports. The atmospheric switch is updated after the
		/// edit.
		/// </summary>
		private void btnASER_Edit_Click(object sender, EventArgs e)
		{
			if (m_model.AtmModule != null)
			{
				IsDataSeriesChangedOrIceEnabled = true;
				EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<AtmosphericDataSeries>(m_parent, m_model, ref m_model.AtmModule.ASER, DataSeriesType.Atmospheric, 0, out IsDataSeriesChangedOrIceEnabled);
				m_atmSwitch.AfterEdit();
			}
		}
	}
}
