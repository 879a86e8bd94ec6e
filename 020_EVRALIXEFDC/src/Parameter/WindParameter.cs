/*
 * Wind display parameters expose the model's WindModule data as plan-view arrays and time series:
 * the wind vector, speed and direction, sheltering, per-station weights, the data series and the
 * station layer. Plan views come straight from WindModule for one time, and WindVector adds the
 * cyclone wind field when cyclones are on. The time-series methods walk the result times from
 * timeIdxBegin. They read one WSER series, chosen by ClassOption, when no cells are given, or
 * per-cell values for the requested cells, report progress through IODiagnostic and stop early on
 * escape. WindWeight keeps the station and time block from ApplyRequest in fields that
 * GetVerticallyAggregatedValues then relies on.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
	/// <summary>
	/// Wind Vector (XC and YC cell-center vector field) - Cartesian coordinates
	/// </summary>
	public class WindVector : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// Two components on one layer, shown as a 2D vector layer and a vector surface, with time
		/// series, LP, 2DH and 3D views.
		/// </summary>
		public WindVector(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WindVector)
		{
			Name = "Wind Vector";
			Desc = "Wind Vector";
			Abbr = "";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_NC = 2;
			m_NK = 1;
			m_units = new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
			m_3D = View3DType.VectorSurface;
			ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
		}

		public override EVRALIX.EFDC.FieldData.ViewLayerKind LayerKind2DH => EVRALIX.EFDC.FieldData.ViewLayerKind.Vector2D;

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			// Components are fetched for the grid at this time; the cyclone field is applied on
			// top when IsCycloneOn is set and a Cyclone object exists.
			float[][] data = m_model.WindModule.GetComponents(time);
			//	Adding cyclone if applicable
			if (m_model.IsCycloneOn && m_model.Cyclone != null)
			{
				// With no base wind, two zeroed arrays of LC cells are created so the cyclone
				// field alone fills them.
				if (data == null)
				{
					int n = m_model.Grid.LC;
					data = new float[2][];
					data[0] = new float[n];
					data[1] = new float[n];
					Array.Clear(data[0], 0, n);
					Array.Clear(data[1], 0, n);
				}
				// CycloneWindField takes data by ref, so it may fill or replace the arrays that
				// are returned.
				m_model.Cyclone.CycloneWindField(time, ref data);
			}
			return data;
		}

		/// <summary>
		/// Returns [cell][time][0] wind speed magnitudes, not the two components. N is 1 when no
		/// cells are given, and in that case the selected WSER series supplies the value.
		/// </summary>
		public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
		{
			float[][][] data = null;
			double[] times = m_model.Results.Times;
			// The end index is clamped to the last result time: begin 5, end 100 and 50 times give
			// an end of 49 and T = 45.
			timeIdxEnd = (times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd);
			int T = timeIdxEnd - timeIdxBegin + 1;
			int N = (cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length);

			ArrayResize.Resize3D(ref data, N, T, 1);
			int i, T1;
			float[] cd;
			double time;

			// A ClassOption outside 0..WSER.Count-1 falls back to series 0.
			int wserid = (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.WindModule.WSER.Count ? 0 : lyrOpts.ClassOption);
			IODiagnostic.Instance.Reset(T);
			Utilities.isEscape = false;
			for (i = 0; i < T; i++)
			{
				T1 = timeIdxBegin + i;
				// On escape the loop stops, T and timeIdxEnd are set to what was actually loaded,
				// and the arrays keep the size allocated before the loop.
				if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
				{
					T = i;
					timeIdxEnd = T1 - 1;
					break;
				}

				time = times[T1];
				if (cellIdx == null || cellIdx.Length == 0)
				{
					cd = m_model.WindModule.WSER[wserid].GetComponents(time);
					// Magnitude of the two series components; for example, (3, 4) gives 5.
					double cs = 0d;
					for (int j = 0; j < 2; j++)
						cs += cd[j] * cd[j];
					cs = Math.Sqrt(cs);
					data[0][i][0] = (float)cs;
				}
				else
				{
					float[][] c = m_model.WindModule.GetComponents(time, cellIdx);
					// A null component set for the cells abandons the whole series and returns
					// null.
					if (c == null) return null;

					for (int j = 0; j < N; j++)
					{
						double cs = 0d;
						for (int k = 0; k < 2; k++)
							cs += c[k][j] * c[k][j];
						cs = Math.Sqrt(cs);
						data[j][i][0] = (float)cs;
					}
				}
				// Progress is reported against the run end time taken from JsonInputData.
				IODiagnostic.Instance.UpdateProgress(T, i, time, m_model.JsonInputData.RunControl.Timing.EndTime);
			}
			return data;
		}
	}

	/// <summary>
	/// Wind Speed [m/s]
	/// </summary>
	public class WindSpeed : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// Scalar speed on one layer, with the same views as WindVector.
		/// </summary>
		public WindSpeed(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WindSpeed)
		{
			Name = "Composite Wind Speed";
			Desc = "Computed cell-centroid wind speed";
			Abbr = "";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
			m_3D = View3DType.SurfaceGradient;

			ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			// The speeds from GetSpeed for this time are wrapped as a single row.
			float[] data = m_model.WindModule.GetSpeed(time);
			return new float[][] { data };
		}

		/// <summary>
		/// Same loop as the WindVector time series, but speeds are copied straight from
		/// WSER[wserid].GetSpeed, or from WindModule.GetSpeed for the requested cells.
		/// </summary>
		public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
		{
			float[][][] data = null;
			double[] times = m_model.Results.Times;
			timeIdxEnd = (times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd);
			int T = timeIdxEnd - timeIdxBegin + 1;
			int N = (cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length);

			ArrayResize.Resize3D(ref data, N, T, 1);
			int i, T1;
			float[] cd;
			double time;

			int wserid = (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.WindModule.WSER.Count ? 0 : lyrOpts.ClassOption);
			IODiagnostic.Instance.Reset(T);
			Utilities.isEscape = false;
			for (i = 0; i < T; i++)
			{
				T1 = timeIdxBegin + i;
				if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
				{
					T = i;
					timeIdxEnd = T1 - 1;
					break;
				}

				time = times[T1];
				if (cellIdx == null || cellIdx.Length == 0)
				{
					data[0][i][0] = m_model.WindModule.WSER[wserid].GetSpeed(time);
				}
				else
				{
					cd = m_model.WindModule.GetSpeed(time, cellIdx);
					if (cd == null) return null;

					for (int j = 0; j < N; j++)
						data[j][i][0] = cd[j];
				}
				IODiagnostic.Instance.UpdateProgress(T, i, time, m_model.JsonInputData.RunControl.Timing.EndTime);
			}
			return data;
		}
	}

	public class WindDirection : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// Direction in arc degrees on one layer; the same unit serves both unit systems.
		/// </summary>
		public WindDirection(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WindDirection)
		{
			Name = "Wind Direction";
			Desc = "Wind Direction";
			Abbr = "WindD";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitArcDegree(), new UnitArcDegree() };
			m_3D = View3DType.SurfaceGradient;
			ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			float[] data = m_model.WindModule.GetDirection(time);
			return new float[][] { data };
		}

		/// <summary>
		/// Same loop as the speed series, filled from the GetDirection calls.
		/// </summary>
		public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
		{
			float[][][] data = null;
			double[] times = m_model.Results.Times;
			timeIdxEnd = (times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd);
			int T = timeIdxEnd - timeIdxBegin + 1;
			int N = (cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length);

			ArrayResize.Resize3D(ref data, N, T, 1);
			int i, T1;
			float[] cd;
			double time;

			int wserid = (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.WindModule.WSER.Count ? 0 : lyrOpts.ClassOption);
			IODiagnostic.Instance.Reset(T);
			Utilities.isEscape = false;
			// With no result times the method returns null, after the progress counter and the
			// escape flag have already been reset.
			if (times == null) return null;

			for (i = 0; i < T; i++)
			{
				T1 = timeIdxBegin + i;
				if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
				{
					T = i;
					timeIdxEnd = T1 - 1;
					break;
				}

				time = times[T1];
				if (cellIdx == null || cellIdx.Length == 0)
				{
					data[0][i][0] = m_model.WindModule.WSER[wserid].GetDirection(time);
				}
				else
				{
					cd = m_model.WindModule.GetDirection(time, cellIdx);
					if (cd == null) return null;

					for (int j = 0; j < N; j++)
						data[j][i][0] = cd[j];
				}
				IODiagnostic.Instance.UpdateProgress(T, i, time, m_model.JsonInputData.RunControl.Timing.EndTime);
			}
			return data;
		}
	}

	public class WindShelter : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// Editable, dimensionless sheltering map with LP, 2DH and 3D views but no time series.
		/// </summary>
		public WindShelter(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WindShelter)
		{
			Name = "Wind Shelter";
			Desc = "Wind Shelter";
			Abbr = "";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_editable = true;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
			m_3D = View3DType.SurfaceGradient;
			ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			float[] data = m_model.WindModule.Sheltering;
			// A missing Sheltering array gives null rather than a row.
			return (data == null ? null : new float[][] { data });
		}
	}

	public class WindWeight : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// StationId and BlockTimeIdex are set by ApplyRequest; a BlockTimeIdex of -1 means the
		/// block is found from the requested time.
		/// </summary>
		public int StationId;
		public int BlockTimeIdex = -1;

		public WindWeight(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WindWeight)
		{
			Name = "Wind Weighting";
			Desc = "Wind Weighting";
			Abbr = "";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
			m_3D = View3DType.SurfaceGradient;
			ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
			// When a WindMap has fewer than 2 times, only the 2DH and 3D views remain.
			if (m_model.WindModule?.WindMap != null && m_model.WindModule.WindMap.TimeCount < 2)
				ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			float[] data = null;
			// With fewer than 2 wind series, every cell gets a weight of 1.0.
			if (m_model.WindModule.NWSER < 2)
				data = ArrayResize.Assign<float>(m_model.Grid.LC, 1.0f);
			else
			{
				if (BlockTimeIdex == -1)
				{
					double[,] t = m_model.WindModule.WindMap.Times;
					// Times must be a 2-row table in which row 0 holds block starts and row 1
					// holds block ends.
					if (t == null || t.GetLength(0) != 2 || t.GetLength(1) < 1) return null;
					// inefficient but only way to support multi-pass checking of time due to loose timing given
					// a possible list of wind station maps.
					int n = t.GetLength(1);
					// The loop does not break, so the last matching block wins: for blocks [0,10]
					// and [10,20], time 10 uses block 1. If no block matches, data stays null and
					// null is returned.
					for (int i = 0; i < n; i++)
					{
						if (time >= t[0, i] && time <= t[1, i])
							data = m_model.WindModule.WindMap.Weights(i, StationId);
					}
				}
				else
				{
					data = m_model.WindModule.WindMap.Weights(BlockTimeIdex, StationId);
				}
				if (data == null) return null;
			}
			return new float[][] { data };
		}

		protected internal override FieldRequest ApplyRequest(FieldRequest request)
		{
			// The base request is applied first, then the station and block ids are stored on this
			// instance for later GetVerticallyAggregatedValues calls.
			FieldRequest p = base.ApplyRequest(request);
			StationId = request.StationId;
			BlockTimeIdex = request.BlockTimeId;
			return p;
		}

		public override FieldDescription Describe(FieldRequest request)
		{
			int stationId = request.StationId;
			int timeidx = request.BlockTimeId;
			// Station 0 means the total weight; other ids are 1-based into WSER, so station 1
			// takes the name of WSER[0].
			string name = (stationId == 0 ? "Total Weight" : m_model.WindModule.WSER[stationId - 1].Name);
			string lyrName = "Wind Weight: " + name;
			// The time range is added to the name only for a given block whose start and end differ.
			if (timeidx >= 0 && m_model.WindModule.WindMap.Times[0, timeidx] != m_model.WindModule.WindMap.Times[1, timeidx])
				lyrName += String.Format(", Time {0}-{1} ", m_model.WindModule.WindMap.Times[0, timeidx], m_model.WindModule.WindMap.Times[1, timeidx]);
			// The with expression copies the base description and replaces only Name.
			return base.Describe(request) with { Name = lyrName };
		}
	}

	public class WSER : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// Wind data series, offered only as a time series.
		/// </summary>
		public WSER(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WSER)
		{
			Name = "Data Series";
			Desc = "Wind Data Series";
			Abbr = "";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
			m_3D = View3DType.SurfaceGradient;
			ViewOpt = Parameter.VIEW_TS;
		}
	}

	public class WindStation : EVRALIX.EFDC.Parameter.Parameter
	{
		/// <summary>
		/// Stations are drawn as a station layer in the 2DH and 3D views only.
		/// </summary>
		public WindStation(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WindStation)
		{
			Name = "Wind Station";
			Desc = "Wind Station";
			Abbr = "";
			Group = EVRALIX.Common.Enums.Group.Wind;
			m_NC = 1;
			m_NK = 1;
			m_3D = View3DType.SurfaceGradient;
			ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
		}

		public override ViewLayerKind LayerKind2DH => ViewLayerKind.Stations;
	}
}
