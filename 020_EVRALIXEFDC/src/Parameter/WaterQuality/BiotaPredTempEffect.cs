/*
 * Computes a dimensionless predation temperature factor for each algae class, cell and layer from
 * the Temperature parameter at the same step. Classes whose winter_bloom_flag is 1 use a piecewise
 * curve: Gaussian-shaped decay below a lower temperature and above an upper temperature, and 1
 * between them. All other classes use the metabolism exponential exp((T − reference) ×
 * coefficient). GetLayeredValues selects one class by ClassOption, and GetTimeSeriesValues loops
 * over time indices calling it, aggregating layers per cell and setting dry cells to NaN.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;
using Sentry;
using System;

// ReSharper disable CommentTypo, CheckNamespace, LoopCanBeConvertedToQuery

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class BiotaPredTempEffect : WaterQuality
	{
		public BiotaPredTempEffect(Model model, Parameters parId) : base(model, parId)
		{
			Name = "Predation Temp. Effect";
			Desc = "Predation Temperature Effect";
			Abbr = "Biota";
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
			// Sizes the class dimension to NALGAE, so GetValues returns [class][cell][layer].
			m_NC = m_model.NALGAE;
		}
		public BiotaPredTempEffect(Model model) : this(model, Parameters.UBP) { }

		public override FieldDescription Describe(FieldRequest request)
		{
			// Uses the class- and layer-specific label from GetLyrName as the field name.
			return base.Describe(request) with { Name = GetLyrName(m_model, request, true) };
		}

		public static string GetLyrName(Model model, FieldRequest lyrOpts, bool uselyr = false)
		{
			var DescAbbr = "Predation Temp. Effect";
			// ClassOption counts from 1: option 2 names Classes[1], and 0 or negative values name
			// Classes[0].
			var classopt = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
			var Clsname = $", Biota: {model.WQModule.SubModules.Phyto.Classes[classopt].Name}";
			// The layer suffix is added only when uselyr is true, as in Describe.
			var lyr = uselyr ? VerticalAggregation.LayerName(lyrOpts.LegacyLayerOption(), model.Grid.KC, lyrOpts.LegacyLevel()) : "";
			return $"{DescAbbr}{Clsname}{lyr}";
		}

		public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
		{
			float[][][]? values = null;
			try
			{
				timeIdx = GetTimeIdx(time, timeIdx);

				var helper = Temperature.CreateHelper(m_model);
				// get the temperature
				var tvals = helper.GetValues(time, timeIdx, cellList);
				// If the temperature helper yields null or no component, the method returns null
				// without allocating.
				var t = tvals == null || tvals.Length == 0 ? (float[][]?)null : tvals[0];
				if (t == null)
					return null;

				// li indexes the temperature rows, which match the requested subset; lc maps back
				// to the grid cell for its KL.
				var cnt = cellList == null ? m_model.Grid.LC : cellList.Length;
				values = ArrayResize.New<float>(m_NC, cnt, m_NK);
				for (var c = 0; c < m_NC; c++)
				{
					for (var li = 0; li < cnt; li++)
					{
						// need to get the cell id for temperature read from the file. the returned value is aligned with the subset of cell ids requested.
						var lc = cellList == null ? li : cellList[li];
						for (var k = m_model.Grid.Cells[lc].KL - 1; k < m_NK; k++)
						{
							// use optimal predation values OR metabolism
							var phyt = m_model.WQModule.SubModules.Phyto.Classes[c];
							// Winter bloom classes take their factor from the optimal-predation
							// band; all other classes reuse the metabolism exponential.
							if (phyt.winter_bloom_flag == 1)
							{
								// Example: lower temperature 15, lower coefficient 0.01 and T = 10
								// give exp(−25 × 0.01) ≈ 0.78; T strictly between the lower and
								// upper temperatures gives 1, and above the upper temperature the
								// upper coefficient applies.
								if (t[li][k] <= phyt.predation.optimal_predation.lower_temperature)
									values[c][li][k] = (float)Math.Exp(-Math.Pow((t[li][k] - phyt.predation.optimal_predation.lower_temperature), 2) * phyt.predation.optimal_predation.lower_coefficient);
								else if (t[li][k] > phyt.predation.optimal_predation.lower_temperature && t[li][k] < phyt.predation.optimal_predation.upper_temperature)
									values[c][li][k] = 1;
								else if (t[li][k] >= phyt.predation.optimal_predation.upper_temperature)
									values[c][li][k] = (float)Math.Exp(-Math.Pow((t[li][k] - phyt.predation.optimal_predation.upper_temperature), 2) * phyt.predation.optimal_predation.upper_coefficient);
							}
							else
							{
								// Same form as the metabolism factor: T = 25, reference 20 and
								// coefficient 0.069 give about 1.41.
								values[c][li][k] = (float)Math.Exp((t[li][k] - phyt.metabolism.reference_temperature) * phyt.metabolism.effect_of_temperature);
							}

							// A NaN result from any branch is stored as 0.
							if (float.IsNaN(values[c][li][k]))
								values[c][li][k] = 0;
						}
					}
				}
			}
			catch (Exception ex) { SentrySdk.CaptureException(ex); }

			// Errors are sent to SentrySdk and the method returns whatever was built, possibly
			// null.
			return values;
		}

		/// <summary>
		/// this one is called to by output to generate phytoplankton combined calculations
		/// </summary>
		/// <param name="timeIdxBegin"></param>
		/// <param name="timeIdxEnd"></param>
		/// <param name="lyrOpts"></param>
		/// <param name="cellList"></param>
		/// <returns></returns>
		public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellList)
		{
			float[][][]? values = null;

			try
			{
				// fix time range
				var sWsTimes = m_model.GetTimes(this.ID);
				// Limits the ref end index to the last stored time, so a request past the end
				// loads only existing steps and the caller sees the adjusted end.
				timeIdxEnd = sWsTimes != null ? Math.Min(timeIdxEnd, (sWsTimes).Length - 1) : timeIdxEnd;
				var nT = timeIdxEnd - timeIdxBegin + 1;
				var nC = cellList.Length;
				var wtdC = new float[1][][];

				float[]? wdelv = null;
				float[]? bot = null;
				// Allocates [cell][time][3] before the loop; the aggregation branch later replaces
				// each [cell][time] row.
				ArrayResize.Resize3D(ref values, nC, nT, 3);

				// Remembers whether m_out was already open so it is closed at the end only if
				// opened here.
				var filewasopenC = (m_out?.IsOpened ?? false);
				if (m_out != null && !filewasopenC)
					m_out.Open(false);

				var ows_out = m_model.Results.OutputWS;
				var filewasopenW = ows_out != null && ows_out.IsOpened;
				if (ows_out != null && !filewasopenW)
					ows_out.Open(false);

				OutputWC? owc_out = null;
				// no real reason to keep the handler around. we dont get the handler from getlayeredvalue
				var filewasopenWC = false;
				m_clsOpt = lyrOpts.ClassOption;
				m_lyrOpt = lyrOpts.LegacyLayerOption();
				if (m_model.Results.IsOutputWCReady)
				{
					owc_out = m_model.Results.OutputWC;
					if (!owc_out.IsOpened)
						owc_out.Open(false);
				}

				EVRALIX.Common.Utilities.isEscape = false;
				EVRALIX.Common.IODiagnostic.Instance.Reset(nT);
				if (sWsTimes != null)
					timeIdxEnd = timeIdxEnd >= (sWsTimes).Length ? (sWsTimes).Length - 1 : timeIdxEnd;
				double timeCur = 0d;
				double timeEnd = sWsTimes == null ? m_model.JsonInputData.RunControl.Timing.EndTime : sWsTimes[timeIdxEnd];
				for (var i = 0; i < nT; i++)
				{
					var timeIdxCur = timeIdxBegin + i;
					// Escape ends loading early, shrinking nT and timeIdxEnd to the completed
					// steps.
					if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
					{
						nT = i;
						timeIdxEnd = timeIdxCur - 1;
						break;
					}

					timeCur = sWsTimes == null ? m_model.JsonInputData.RunControl.Timing.StartTime : sWsTimes[timeIdxCur];


					// consider GetWaterDepth for a timeseries 
					wdelv = m_model.Results.GetWaterDepth(timeCur, timeIdxCur, cellList);
					// needed for the elevation layer calculation
					if (lyrOpts.LegacyLayerOption() == -3)
						bot = m_model.Results.GetBottomElevation(timeCur, timeIdxCur, cellList);

					// i need a projected layer sum for the calculation.
					if (lyrOpts.LegacyLayerOption() == -4)
					{
						// For layer option −4, the values over the boundary cells are reduced to
						// one withdrawal value per step, stored in slot 0 of each cell.
						var bcells = 	BCGroup.GetBCCells(m_model);
						var sumlayer = GetLayeredValues(-1, timeIdxCur, lyrOpts, bcells);
						
						var bvalue = GetValue_Withdrawal(m_model, timeCur, BCGroup, timeIdxCur, sumlayer);

						if (sumlayer == null)
						{
							nT = i;
							timeIdxEnd = timeIdxCur - 1;
							break;
						}

						for (var li = 0; li < nC; li++)
						{
							// returns the correctly map subset to a complete array
							var lc = cellList == null ? li : cellList[li];
							var cell = m_model.Grid.Cells[lc];
							var depth = wdelv != null ? wdelv[li] : cell.Depth;

							values[li][i][0] = bvalue;
							for (var k = 0; k < values[li][i].Length; k++)
							{
								// Dry cells, with depth at or below m_model.HOFF, get NaN in every
								// slot for the step.
								if (depth <= m_model.HOFF)
									values[li][i][k] = float.NaN;
							}
						}
					}
					else
					{
						wtdC[0] = GetLayeredValues(timeCur, timeIdxCur, lyrOpts, cellList);
						if (wtdC[0] == null)
						{
							nT = i;
							timeIdxEnd = timeIdxCur - 1;
							break;
						}

						for (var li = 0; li < nC; li++)
						{
							var lc = cellList == null ? li : cellList[li];
							// need to calculate the layered values by cell, not the converted ragged array
							var cell = m_model.Grid.Cells[lc];
							var depth = wdelv != null ? wdelv[li] : cell.Depth;
							// Water depth and bottom elevation fall back to the cell's static
							// Depth and BELV when no result array was read; bot is read only for
							// layer option −3.
							var belv = bot != null ? bot[li] : cell.BELV;
							// lyrOpts.ClassOption does not need to be decremented
							values[li][i] = VerticalAggregation.AggregationWCbyCell(m_model, m_model.Grid.Cells[lc], lyrOpts.LegacyLayerOption(), wtdC[0][li], depth, belv, lyrOpts.LegacyLevel());

							for (var k = 0; k < values[li][i].Length; k++)
							{
								if (depth <= m_model.HOFF)
									values[li][i][k] = float.NaN;
							}
						}
					}
					EVRALIX.Common.IODiagnostic.Instance.UpdateProgress(nT, i, timeCur, timeEnd);
				}

				if (m_out != null && !filewasopenC)
					m_out.Close();

				if (owc_out != null && !filewasopenWC)
					owc_out.Close();

				if (ows_out != null && !filewasopenW)
					ows_out.Close();
			}
			catch (Exception ex) { SentrySdk.CaptureException(ex); }

			return values;
		}

		public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
		{
			// Records the requested class in m_clsOpt before computing all classes.
			m_clsOpt = lyrOpts.ClassOption;
			var dVal3d = GetValues(time, timeIdx, cellList);
			if (dVal3d == null)
				return null;

			// this one is already in the correct format to pass directly
			if (m_NC == 1)
				return dVal3d[0];

			// For more than one class, an option outside 0..m_NC returns null.
			if (dVal3d == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
				return null;


			// Returns the [cell][layer] array of the chosen class.
			return GetClassValues(dVal3d, lyrOpts.ClassOption, cellList)[0];
		}
	}
}
