/*
 * Computes a dimensionless basal metabolism temperature factor for each algae class, cell and
 * layer as exp((T − reference temperature) × effect coefficient), where T comes from the
 * Temperature parameter at the same time step. GetValues builds the full [class][cell][layer]
 * array. GetLayeredValues picks one class from that array using the request's ClassOption.
 * GetTimeSeriesValues calls GetLayeredValues once per time index, reduces each cell's layers
 * through VerticalAggregation and blanks dry cells. It stores the class and layer options in
 * m_clsOpt and m_lyrOpt before its loop starts.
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
	public class BiotaMetaTempEffect : WaterQuality
	{
		public BiotaMetaTempEffect(Model model, Parameters parId) : base(model, parId)
		{
			Name = "Metabolism Temp. Effect";
			Desc = "Basal Metabolism Temperature Effect";
			Abbr = "Biota";
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
			// There is one component per algae class, so the first index of every GetValues result
			// runs over NALGAE classes; a single class enables the shortcut in GetLayeredValues.
			m_NC = m_model.NALGAE;
		}
		public BiotaMetaTempEffect(Model model) : this(model, Parameters.UBM) { }

		public override FieldDescription Describe(FieldRequest request)
		{
			// Replaces the base name with the label from GetLyrName, so each class and vertical
			// option gets its own title.
			return base.Describe(request) with { Name = GetLyrName(m_model, request, true) };
		}

		public static string GetLyrName(Model model, FieldRequest lyrOpts, bool uselyr = false)
		{
			var DescAbbr = "Metabolism Temp. Effect";
			// ClassOption is 1-based here: 3 selects Classes[2], while 0 or a negative option
			// falls back to the first class.
			var classopt = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
			var Clsname = $", Biota: {model.WQModule.SubModules.Phyto.Classes[classopt].Name}";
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
				// Only the first temperature component is used; a null or empty temperature result
				// makes the whole result null before anything is allocated.
				var t = tvals == null || tvals.Length == 0 ? (float[][]?)null : tvals[0];
				if (t == null)
					return null;

				// With no cellList, every grid cell from 0 to LC−1 is computed and li is also the
				// cell index; with a subset, li indexes the temperature rows and lc the grid cell.
				var cnt = cellList == null ? m_model.Grid.LC : cellList.Length;
				values = ArrayResize.New<float>(m_NC, cnt, m_NK);
				for (var c = 0; c < m_NC; c++)
				{
					for (var li = 0; li < cnt; li++)
					{
						// need to get the cell id for temperature read from the file. the returned value is aligned with the subset of cell ids requested.
						var lc = cellList == null ? li : cellList[li];
						// The loop starts at the cell's KL−1, so it writes no layers below the
						// cell's bottom layer.
						for (var k = m_model.Grid.Cells[lc].KL - 1; k < m_NK; k++)
						{
							// Example: T = 25, reference temperature 20 and coefficient 0.069 give
							// exp(5 × 0.069) = exp(0.345) ≈ 1.41; T equal to the reference
							// temperature gives exactly 1.
							values[c][li][k] = (float)Math.Exp((t[li][k] - m_model.WQModule.SubModules.Phyto.Classes[c].metabolism.reference_temperature) * m_model.WQModule.SubModules.Phyto.Classes[c].metabolism.effect_of_temperature);
							// A NaN temperature or parameter produces NaN, which is stored as 0.
							if (float.IsNaN(values[c][li][k]))
								values[c][li][k] = 0;
						}
					}
				}
			}
			catch (Exception ex) { SentrySdk.CaptureException(ex); }

			// Exceptions are reported through SentrySdk and not rethrown, so callers receive
			// either null or a partly filled array.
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
				// Clamps the end to the last stored time: with 101 stored times and timeIdxEnd 500
				// it becomes 100, and timeIdxBegin 10 then gives nT = 91; because the end is
				// passed by ref, the caller sees the clamped value.
				timeIdxEnd = sWsTimes != null ? Math.Min(timeIdxEnd, (sWsTimes).Length - 1) : timeIdxEnd;
				var nT = timeIdxEnd - timeIdxBegin + 1;
				var nC = cellList.Length;
				var wtdC = new float[1][][];

				float[]? wdelv = null;
				float[]? bot = null;
				ArrayResize.Resize3D(ref values, nC, nT, 3);

				// m_out and OutputWS remember whether they were already open, so the end of the
				// method closes them only if this method opened them.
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
					// An escape request stops the loop early and cuts nT and the ref timeIdxEnd
					// back to the steps already loaded.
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
						// Layer option −4 evaluates the layered values over BCGroup's boundary
						// cells and reduces them with GetValue_Withdrawal to one number, which is
						// written to slot 0 of every requested cell for this step.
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
								// Cells whose depth is at or below m_model.HOFF count as dry, and
								// every slot for that step is set to NaN.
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
							// Depth and bottom elevation come from this step's results when they
							// were read, otherwise from the static cell; bot is filled only for
							// layer option −3, so other options use cell.BELV.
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
			m_clsOpt = lyrOpts.ClassOption;
			var dVal3d = GetValues(time, timeIdx, cellList);
			if (dVal3d == null)
				return null;

			// this one is already in the correct format to pass directly
			if (m_NC == 1)
				return dVal3d[0];

			// With several classes, ClassOption must lie between 0 and m_NC inclusive or null is
			// returned; with one class the option was never checked.
			if (dVal3d == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
				return null;


			// GetClassValues extracts the requested class, and its first element is the
			// [cell][layer] array that is returned.
			return GetClassValues(dVal3d, lyrOpts.ClassOption, cellList)[0];
		}
	}
}
