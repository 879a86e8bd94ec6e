/*
 * Wave display parameters read per-cell wave results from the model's WaveModule. They return them
 * either as plan-view arrays or as [component][cell][layer] arrays with a single layer. Each class
 * sets its names, units and view options in its constructor. The dissipation and stress classes
 * hand their WaveModule array to the base GetPlanViewData and GetLayeredData helpers, while
 * WaveVector builds two components itself and WaveCell builds a 0/1 mask. Cells are addressed by
 * position 0..LC-1 when cellIdx is null and through cellIdx otherwise. In WaveVector and WaveCell,
 * cells where isWave fails or where the depth is NaN or at or below HOFF become NaN, or 0 in the
 * mask.
 */
using System;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
	/// <summary>
	/// Two-component vector (m_NC = 2) on one layer, drawn as a 2D vector layer and as a vector
	/// surface in 3D; which source feeds it depends on ControlData.Waves.Option.
	/// </summary>
	public class WaveVector : WaveParam
	{
		public WaveVector(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WaveVector)
		{
			Name = "Wave Vector";
			Desc = "Wave Vector";
			Abbr = "";
			Group = Common.Enums.Group.Wave;
			m_NC = 2;
			m_NK = 1;
			m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
			m_out = model.Results.OutputWC;
			m_ValidMin = 0f;
			m_3D = View3DType.VectorSurface;
		}

		public override EVRALIX.EFDC.FieldData.ViewLayerKind LayerKind2DH => EVRALIX.EFDC.FieldData.ViewLayerKind.Vector2D;

		/// <summary>
		/// Returns data[0] and data[1] as flat arrays of N values, one per requested cell;
		/// GetValues below computes the same values in the layered shape, so the two methods must
		/// be changed together.
		/// </summary>
		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			WaveModule wm = m_model.WaveModule;
			// Depth is read with the caller's timeIdx before the next line replaces timeIdx with
			// the TimeIndex result; a negative index or a missing depth array gives null.
			float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
			if ((timeIdx = TimeIndex(time, timeIdx)) < 0 || depth == null) return null;

			// N is the number of requested cells; depth and data are indexed by position i, while
			// WaveModule arrays and Grid.Cells are indexed by the model cell id cid.
			int i, N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			int cid;
			float[][] data = new float[][] { new float[N], new float[N] };
			double dirRad, radians = Math.PI / 180;
			// Options 1 and 2 take height and direction straight from WaveModule; any other option
			// derives the vector from the WPER and WDIR parameters.
			if (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 2)
			{
				for (i = 0; i < N; i++)
				{
					cid = (cellIdx == null ? i : cellIdx[i]);
					// Height must be positive and the direction must be neither NaN nor -999;
					// otherwise both components become NaN.
					if (isWave(m_model, cid) && !float.IsNaN(depth[i]) && depth[i] > m_model.HOFF && wm.Height[timeIdx][cid] > 0 && !float.IsNaN(wm.Direction[timeIdx][cid]) && !wm.Direction[timeIdx][cid].Equals(-999))
					{
						// Turns the stored direction into a math angle. Direction 0 gives 270
						// degrees, so a height of 2 yields about (0, -2). Direction 90 gives 180
						// degrees and (-2, 0).
						dirRad = radians * (270.0 - (wm.Direction[timeIdx][cid]));
						data[0][i] = (float)(wm.Height[timeIdx][cid] * Math.Cos(dirRad));
						data[1][i] = (float)(wm.Height[timeIdx][cid] * Math.Sin(dirRad));
					}
					else
						data[0][i] = data[1][i] = float.NaN;
				}
			}
			else {
				// Both parameters are read for the same time and cells, so per and wdir line up
				// with position i; only component 0, layer 0 of each is used.
				Parameter param = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WPER);
				float[][][] per = param.GetValues(time, timeIdx, cellIdx);
				param = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WDIR);
				float[][][] wdir = param.GetValues(time, timeIdx, cellIdx);
				for (i = 0; i < N; i++)
				{
					cid = (cellIdx == null ? i : cellIdx[i]);
					if (isWave(m_model, cid) && !float.IsNaN(depth[i]) && depth[i] > m_model.HOFF && per[0][i][0] > 0)
					{
						Cell cell = m_model.Grid.Cells[cid];
						// The WDIR value goes to Math.Cos and Math.Sin without the degree
						// conversion used in the branch above, so it is taken as radians, and per
						// scales both parts.
						double ds = per[0][i][0] * Math.Cos(wdir[0][i][0]);
						double cs = per[0][i][0] * Math.Sin(wdir[0][i][0]);
						// ds and cs are combined with the cell's CUE/CVE coefficients for
						// component 0 and its CUN/CVN coefficients for component 1.
						data[0][i] = (float)(cell.CUE * ds + cell.CVE * cs);
						data[1][i] = (float)(cell.CUN * ds + cell.CVN * cs);
					}
					else
						data[0][i] = data[1][i] = float.NaN;
				}
			}
			return data;
		}

		/// <summary>
		/// Same computation as GetVerticallyAggregatedValues, but the result is sized
		/// [m_NC][N][m_NK] by Resize3D and each value is stored in layer 0.
		/// </summary>
		public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			WaveModule wm = m_model.WaveModule;
			float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
			if ((timeIdx = TimeIndex(time, timeIdx)) < 0 || depth == null) return null;

			int i, N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			int cid;
			float[][][] data = null;
			ArrayResize.Resize3D(ref data, m_NC, N, m_NK);
			double dirRad, radians = Math.PI / 180;
			if (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 2)
			{
				for (i = 0; i < N; i++)
				{
					cid = (cellIdx == null ? i : cellIdx[i]);
					if (isWave(m_model, cid) && !float.IsNaN(depth[i]) && depth[i] > m_model.HOFF && wm.Height[timeIdx][cid] > 0 && !float.IsNaN(wm.Direction[timeIdx][cid]) && !wm.Direction[timeIdx][cid].Equals(-999))
					{
						dirRad = radians * (270.0 - (wm.Direction[timeIdx][cid]));
						data[0][i][0] = (float)(wm.Height[timeIdx][cid] * Math.Cos(dirRad));
						data[1][i][0] = (float)(wm.Height[timeIdx][cid] * Math.Sin(dirRad));
					}
					else
						data[0][i][0] = data[1][i][0] = float.NaN;
				}
			}
			else {
				Parameter param = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WPER);
				float[][][] per = param.GetValues(time, timeIdx, cellIdx);
				param = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WDIR);
				float[][][] wdir = param.GetValues(time, timeIdx, cellIdx);
				for (i = 0; i < N; i++)
				{
					cid = (cellIdx == null ? i : cellIdx[i]);
					if (isWave(m_model, cid) && !float.IsNaN(depth[i]) && depth[i] > m_model.HOFF && per[0][i][0] > 0)
					{
						Cell cell = m_model.Grid.Cells[cid];
						double ds = per[0][i][0] * Math.Cos(wdir[0][i][0]);
						double cs = per[0][i][0] * Math.Sin(wdir[0][i][0]);
						data[0][i][0] = (float)(cell.CUE * ds + cell.CVE * cs);
						data[1][i][0] = (float)(cell.CUN * ds + cell.CVN * cs);
					}
					else
						data[0][i][0] = data[1][i][0] = float.NaN;
				}
			}
			return data;
		}
	}
	//
	public class WaveDissipation : WaveParam
	{
		/// <summary>
		/// Scalar parameter (one component, one layer) backed by WaveModule.Dissipation.
		/// </summary>
		public WaveDissipation(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WaveDissipation)
		{
			Name = "Wave Dissipation";
			Desc = "Wave Energy Dissipation";
			Abbr = "WVDS";
			Group = Common.Enums.Group.Wave;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
			m_out = model.Results.OutputWC;
			m_ValidMin = 0f;
		}

		/// <summary>
		/// Initial-condition values take time slice 0 of Dissipation for each requested cell and
		/// NaN where isWave is false; the c loop runs once because m_NC is 1.
		/// </summary>
		public override float[][][] GetIC(int[] cellIdx = null)
		{
			int N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			float[][][] data = null;
			ArrayResize.Resize3D(ref data, m_NC, N, m_NK);
			for (int k, c = 0; c < m_NC; c++)
			{
				for (int i = 0; i < N; i++)
				{
					k = (cellIdx == null ? i : cellIdx[i]);
					data[c][i][0] = (isWave(m_model, k) ? m_model.WaveModule.Dissipation[0][k] : float.NaN);
				}
			}
			return data;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			// Delegates to the base helper with this parameter's ID, the Dissipation array and
			// 0.0f as the extra value argument, as GetValues does below.
			return GetPlanViewData(ID, m_model.WaveModule.Dissipation, time, timeIdx, 0.0f, cellIdx);
		}

		public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			return GetLayeredData(ID, m_model.WaveModule.Dissipation, time, timeIdx, 0.0f, cellIdx);
		}
	}
	//
	public class WaveStressSxx : WaveParam
	{
		/// <summary>
		/// Radiation stress Sxx. Like Sxy and Syy, it hides every view (ViewOpt 0) when
		/// Waves.Option is 1 or 3, and otherwise allows time series, LP, 2DV, 2DH and 3D views.
		/// </summary>
		public WaveStressSxx(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WaveStressSxx)
		{
			Name = "Wave Stress Sxx";
			Desc = "Wave Radiation Stress Sxx";
			Abbr = "WVSXX";
			Group = Common.Enums.Group.Wave;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
			m_out = model.Results.OutputWC;
			m_ValidMin = 0f;
			ViewOpt = (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 3 ? 0 : VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D);
		}

		/// <summary>
		/// Same slice-0 initial condition as WaveDissipation, read from Sxx.
		/// </summary>
		public override float[][][] GetIC(int[] cellIdx = null)
		{
			int N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			float[][][] data = null;
			ArrayResize.Resize3D(ref data, m_NC, N, m_NK);
			for (int k, c = 0; c < m_NC; c++)
			{
				for (int i = 0; i < N; i++)
				{
					k = (cellIdx == null ? i : cellIdx[i]);
					data[c][i][0] = (isWave(m_model, k) ? m_model.WaveModule.Sxx[0][k] : float.NaN);
				}
			}
			return data;
		}

		public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			// Both Sxx getters pass -999f to the base helpers, where the Dissipation and Syy
			// getters pass 0.0f.
			return GetLayeredData(ID, m_model.WaveModule.Sxx, time, timeIdx, -999f, cellIdx);
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			return GetPlanViewData(ID, m_model.WaveModule.Sxx, time, timeIdx, -999f, cellIdx);
		}
	}
	//
	public class WaveStressSxy : WaveParam
	{
		/// <summary>
		/// Same set-up as WaveStressSxx, reading WaveModule.Sxy.
		/// </summary>
		public WaveStressSxy(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WaveStressSxy)
		{
			Name = "Wave Stress Sxy";
			Desc = "Wave Radiation Stress Sxy";
			Abbr = "WVSXY";
			Group = Common.Enums.Group.Wave;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
			m_out = model.Results.OutputWC;
			m_ValidMin = 0f;
			ViewOpt = (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 3 ? 0 : VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D);
		}

		public override float[][][] GetIC(int[] cellIdx = null)
		{
			int N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			float[][][] data = null;
			ArrayResize.Resize3D(ref data, m_NC, N, m_NK);
			for (int k, c = 0; c < m_NC; c++)
			{
				for (int i = 0; i < N; i++)
				{
					k = (cellIdx == null ? i : cellIdx[i]);
					data[c][i][0] = (isWave(m_model, k) ? m_model.WaveModule.Sxy[0][k] : float.NaN);
				}
			}
			return data;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			// The plan-view getter passes -999 here, while GetValues below passes 0.0f.
			return GetPlanViewData(ID, m_model.WaveModule.Sxy, time, timeIdx, -999, cellIdx);
		}

		public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			return GetLayeredData(ID, m_model.WaveModule.Sxy, time, timeIdx, 0.0f, cellIdx);
		}
	}
	//
	public class WaveStressSyy : WaveParam
	{
		/// <summary>
		/// Same set-up as WaveStressSxx, reading WaveModule.Syy, with 0.0f passed to both base
		/// helpers.
		/// </summary>
		public WaveStressSyy(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WaveStressSyy)
		{
			Name = "Wave Stress Syy";
			Desc = "Wave Radiation Stress Syy";
			Abbr = "WVSYY";
			Group = Common.Enums.Group.Wave;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
			m_out = model.Results.OutputWC;
			m_ValidMin = 0f;
			ViewOpt = (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 3 ? 0 : VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D);
		}

		public override float[][][] GetIC(int[] cellIdx = null)
		{
			int N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			float[][][] data = null;
			ArrayResize.Resize3D(ref data, m_NC, N, m_NK);
			for (int k, c = 0; c < m_NC; c++)
			{
				for (int i = 0; i < N; i++)
				{
					k = (cellIdx == null ? i : cellIdx[i]);
					data[c][i][0] = (isWave(m_model, k) ? m_model.WaveModule.Syy[0][k] : float.NaN);
				}
			}
			return data;
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			return GetPlanViewData(ID, m_model.WaveModule.Syy, time, timeIdx, 0.0f, cellIdx);
		}

		public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
		{
			return GetLayeredData(ID, m_model.WaveModule.Syy, time, timeIdx, 0.0f, cellIdx);
		}
	}
	//
	public class WaveCell : WaveParam
	{
		/// <summary>
		/// Editable, dimensionless 0/1 mask of active wave cells on one layer.
		/// </summary>
		public WaveCell(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WaveCell)
		{
			Name = "Wave Cell";
			Desc = "Active Wave Cell";
			Abbr = "";
			Group = Common.Enums.Group.Wave;
			m_editable = true;
			m_NC = 1;
			m_NK = 1;
			m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
			m_out = model.Results.OutputWC;
			m_ValidMin = 0f;
		}

		/// <summary>
		/// Builds a single-row mask: 1 where isWave holds and WaveCells is true for the cell,
		/// otherwise 0. Unlike the other wave getters it never calls TimeIndex, so timeIdx only
		/// reaches GetWaterDepth.
		/// </summary>
		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
		{
			WaveModule wm = m_model.WaveModule;
			int i, cid, N = (cellIdx == null ? m_model.Grid.LC : cellIdx.Length);
			float[] data = new float[N];
			float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
			if (depth == null) return null;

			for (i = 0; i < N; i++)
			{
				cid = (cellIdx == null ? i : cellIdx[i]);
				data[i] = (isWave(m_model, cid) && wm.WaveCells[cid] ? 1 : 0f);
				// Cells with a NaN depth or a depth at or below HOFF are forced to 0 even when
				// they are flagged as wave cells.
				if (float.IsNaN(depth[i]) || depth[i] <= m_model.HOFF)
					data[i] = 0f;
			}
			return new float[][] { data };
		}
	}
}
