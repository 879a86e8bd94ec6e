/*
 * Exposes wave height, period, direction and length as plan-view and layered fields. With wave
 * option 1 or 2 the values come from arrays held in the model's WaveModule; with any other option
 * they come from an output file. WaveParam holds the shared path. TimeIndex maps a time to a step
 * in whichever source applies. GetPlanViewData and GetLayeredData pick the per-cell values, set
 * non-wave cells, dry cells and no-data markers to NaN, and pass file values through the
 * overridable Convert. Each subclass supplies its WaveModule array, an initial-condition reader
 * used at step 0 of the file branch, and, for period, direction and length, a Convert that turns
 * the stored quantity into the displayed one.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter {
    // description and plotting representation
    // for wave parameters

    /// <summary>
    /// Wave parameter wave Height H
    /// </summary>
    public class WaveParam : Parameter {
        public WaveParam(Model model, Parameters parId)
            : base(model, parId) {
            Group = Group.Waves;
            m_NC = 1;
            m_NK = 1;
            // When waves are computed in the model (option 1 or 2) there is no output file to
            // read; otherwise the water-column output is the source.
            m_out = (m_model.HydroModule.ControlData.Waves.Option == 1 ||
                         m_model.HydroModule.ControlData.Waves.Option == 2) ? null : model.Results.OutputWC;
            m_ValidMin = 0f;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        // dummy constructor to
        // prevent user from editing
        // wave parameters
        public WaveParam(Model model)
            : base(model, Parameters.None) {
            Active = false;
            ViewOpt = 0; // disable user view
        }


        /// <summary>
        /// Returns true for every cell when WaveCells is 0, only for flagged cells when it is 1,
        /// and false for any other setting. idx is a full-grid cell index.
        /// </summary>
        public static bool isWave(Model m_model, int idx) {
            return m_model.HydroModule.ControlData.Waves.Parameters.WaveCells == 0 ||
                        (m_model.HydroModule.ControlData.Waves.Parameters.WaveCells == 1 && m_model.WaveModule.WaveCells[idx]);
        }

        public override int TimeIndex(double time, int timeIdx) {
            if (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 2) {
                WaveModule wave = m_model.WaveModule;
                // For in-memory waves, a non-negative time is looked up in WaveModule.Times within
                // the time-array tolerance; a negative time means timeIdx is already a step.
                return (time >= 0) ? m_model.Results.FindTime(wave.Times, time, m_model.Manager.TimeArray.Tolerance) : timeIdx;
            }
            // For file data the output file resolves the time. With no output file the result is
            // −1, which makes both readers below return null.
            return (m_out != null) ? ((time >= 0) ? m_out.TimeIndex(time, timeIdx) : timeIdx) : -1;
        }

        /// <summary>
        /// Initial / default data for calculations
        /// </summary>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetIC(int[] cellIdx = null) {
            // There are no initial values at this level, so the file branches return null for step
            // 0 unless a subclass overrides this.
            return null;
        }

        /// <summary>
        /// Identity by default. Subclasses override it to turn a stored value into the displayed
        /// one, using the full-grid cell index and the cell's depth.
        /// </summary>
        protected virtual float Convert(int cellIdx, float depth, float value) {
            return value;
        }

		public float[][] GetPlanViewData(Parameters parId, float[][] data, double time,
			int timeIdx, float invalid, int[] cellIdx = null) {

			WaveModule wave = m_model.WaveModule;
			// The time is resolved again here, so callers may pass either a time or a step with a
			// negative time.
			timeIdx = TimeIndex(time, timeIdx);
			if (timeIdx < 0) return null;
			int ic;
			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			float[][] data1 = null;
			ArrayResize.Resize2D<float>(ref data1, m_NC, LC);
            // A null or empty in-memory array returns null even when the file branch would be
            // taken, because this check runs before the branch.
            if (data == null || data.Length == 0) {
                return null;
            }

			// Update parameter to represent all cells
			// either all are wave or non-zero are wave cells
			bool bl = false;
			if (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 2) {
				// data is laid out as [step][full-grid cell]. A step beyond its length gives null,
				// and a missing row or a cell past the row's end gives NaN.
				if (timeIdx < data.Length) {
					for (int j = 0; j < LC; j++) {
						ic = (cellIdx == null) ? j : cellIdx[j];
                        if (data[timeIdx] != null && ic < data[timeIdx].Length) {
                            // Values at or below invalid are hidden. Height and period pass 0, so
                            // zero and negative values are hidden; direction passes −999, so a 0°
                            // direction stays visible.
                            data1[0][j] = (!isWave(m_model, ic) | (data[timeIdx][ic] <= invalid)) ? float.NaN : data[timeIdx][ic];
                        } else data1[0][j] = float.NaN;
					}
				} else data1 = null;
			} else {
				// For wave period in output version 11700 or later, the stored value is shown
				// without Convert.
				bool bWD = (m_out.Version >= 11700 && ID == Parameters.PER);
				var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
				if (depth == null) return null;
				// Step 0 is taken from the subclass initial condition instead of the file.
				var vdata = (timeIdx == 0) ? GetIC(cellIdx) : m_out.ReadData(parId, timeIdx, cellIdx);
				if (vdata == null) return null;
				for (int j = 0; j < LC; j++) {
					ic = (cellIdx == null) ? j : cellIdx[j];
					// bl flags a NaN value, one of the no-data markers, or a missing depth.
					bl = float.IsNaN(vdata[0][j][0]) || float.IsNaN(depth[j])
							|| vdata[0][j][0] == -9f || vdata[0][j][0] == -99
							|| vdata[0][j][0] == -999;
					if (bWD) {
						data1[0][j] = (!isWave(m_model, ic) | bl | (depth[j] <= m_model.HOFF)
														   | float.IsNaN(vdata[0][j][0]))
									? float.NaN : vdata[0][j][0];
					} else {
						// Besides bl, a non-wave cell or a depth at or below HOFF hides the value.
						// All other values go through Convert with the full-grid index and the
						// cell depth.
						data1[0][j] = (!isWave(m_model, ic) | bl | (depth[j] <= m_model.HOFF) 
														   | float.IsNaN(vdata[0][j][0]))
									? float.NaN : Convert(ic, depth[j], vdata[0][j][0]);
					}
				}
			}
			return data1;
		}

		/// <summary>
		/// Layered counterpart of GetPlanViewData. The in-memory branch checks the no-data markers,
		/// not the invalid threshold, and applies no depth test. The file branch shows the period
		/// as stored for output version 11700 or later, as GetPlanViewData does.
		/// </summary>
		public virtual float[][][] GetLayeredData(Parameters parId, float[][] data, double time,
			int timeIdx, float invalid, int[] cellIdx = null) {

			WaveModule wave = m_model.WaveModule;
			timeIdx = TimeIndex(time, timeIdx);
			if (timeIdx < 0) return null;
			int ic;
			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

			float[][][] data1 = null;
			// Shape is [m_NC][cell][m_NK]; with m_NC = 1 and m_NK = 1 in the subclasses, each cell
			// holds one value at [0][j][0].
			ArrayResize.Resize3D<float>(ref data1, m_NC, LC, m_NK);

			bool bl = false;
			if (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 2) {
				if (timeIdx < data.Length) {
					for (int j = 0; j < LC; j++) {
						ic = (cellIdx == null) ? j : cellIdx[j];
                        if (data[timeIdx] != null && ic < data[timeIdx].Length) {
                            bl = float.IsNaN(data[timeIdx][ic]) || data[timeIdx][ic] == -9f 
							   || data[timeIdx][ic] == -99 || data[timeIdx][ic] == -999;
                            data1[0][j][0] = (!isWave(m_model, ic) | bl) ? float.NaN : data[timeIdx][ic];
                        } else data1[0][j][0] = float.NaN;
					}
				} else data1 = null;
			} else {
				var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
				if (depth == null) return null;
				var vdata = (timeIdx == 0) ? GetIC(cellIdx) : m_out.ReadData(parId, timeIdx, cellIdx);
				if (vdata == null) return null;
				for (int j = 0; j < LC; j++) {
					ic = (cellIdx == null) ? j : cellIdx[j];
					bl = float.IsNaN(vdata[0][j][0]) || float.IsNaN(depth[j])
							|| vdata[0][j][0] == -9f || vdata[0][j][0] == -99
							|| vdata[0][j][0] == -999;
					// Applies the same masking as the plan-view file branch, including the depth
					// test against HOFF.
					data1[0][j][0] = (!isWave(m_model, ic) | float.IsNaN(depth[j]) | (depth[j] <= m_model.HOFF) 
										| bl) ? float.NaN : ((m_out.Version >= 11700 && ID == Parameters.PER) ? vdata[0][j][0] : Convert(ic, depth[j], vdata[0][j][0]));
				}
			}
			return data1;
		}
    }

    /// <summary>
    /// Wave Height
    /// </summary>
    public class WaveHeight : WaveParam {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model"></param>
        public WaveHeight(Model model)
            : base(model, Parameters.HW) {
            Name = "Wave Height";
            Desc = "Significant Wave Height";
            Abbr = "WVHT";
            Group = Group.Waves;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] {
                new UnitLengthMeter(), new UnitLengthFoot()
            };
            // Always reads the water-column output, replacing the base constructor's choice.
            // In-memory options still take the WaveModule path, because TimeIndex and the readers
            // test the wave option first.
            m_out = model.Results.OutputWC;
            m_ValidMin = 0f;
        }

        public override float[][][] GetIC(int[] cellIdx = null) {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var v = new float[m_NC][][];
            ArrayResize.Resize3D<float>(ref v, m_NC, LC, m_NK);
            for (int iq = 0; iq < m_NC; iq++) {
                for (int j = 0; j < LC; j++) {
                    int ic = (cellIdx == null) ? j : cellIdx[j];
                    // Initial values come from row 0 of WaveModule.Height, indexed by full-grid
                    // cell; non-wave cells are NaN.
                    v[iq][j][0] = isWave(m_model, ic) ? m_model.WaveModule.Height[0][ic] : float.NaN;
                } // for j
            }
            return v;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {
            return GetPlanViewData(ID, m_model.WaveModule.Height, time, timeIdx, 0, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null) {
            return GetLayeredData(ID, m_model.WaveModule.Height, time, timeIdx, 0, cellIdx);
        }
    }

    /// <summary>
    /// Wave Period
    /// </summary>
    public class WavePeriod : WaveParam {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model"></param>
        public WavePeriod(Model model)
            : base(model, Parameters.PER) {
            Name = "Wave Period";
            Desc = "Wave Period";
            Abbr = "WVPRD";
            Group = Group.Waves;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] {
                new UnitTimeSecond(), new UnitTimeSecond()
            };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0f;
        }

        public override float[][][] GetIC(int[] cellIdx = null) {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var v = new float[m_NC][][];
            ArrayResize.Resize3D<float>(ref v, m_NC, LC, m_NK);
            for (int iq = 0; iq < m_NC; iq++) {
                for (int j = 0; j < LC; j++) {
                    int ic = (cellIdx == null) ? j : cellIdx[j];
                    v[iq][j][0] = isWave(m_model, ic) ? m_model.WaveModule.Period[0][ic] : float.NaN;
                } // for j
            }
            return v;
        }

        protected override float Convert(int cellIdx, float depth, float value) {
            // Stored values are 2π divided by the period, so this inverts them: 0.6283 gives about
            // 10 s. Non-positive values map to 0.
            return (value > 0) ? (float)(2 * Math.PI / value) : 0;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {
            return GetPlanViewData(ID, m_model.WaveModule.Period, time, timeIdx, 0, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null) {
            return GetLayeredData(ID, m_model.WaveModule.Period, time, timeIdx, 0, cellIdx);
        }
    }

    /// <summary>
    /// Wave Direction
    /// </summary>
    public class WaveDirection : WaveParam {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model"></param>
        public WaveDirection(Model model)
            : base(model, Parameters.DIR) {
            Name = "Wave Direction";
            Desc = "Wave Direction";
            Abbr = "WVDIR";
            Group = Group.Waves;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] {
                new UnitNauticalDegree(), new UnitNauticalDegree()
            };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0f;
            m_ValidMax = 360f;
        }

        public override float[][][] GetIC(int[] cellIdx = null) {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var v = new float[m_NC][][];
            ArrayResize.Resize3D<float>(ref v, m_NC, LC, m_NK);
            for (int iq = 0; iq < m_NC; iq++) {
                for (int j = 0; j < LC; j++) {
                    int ic = (cellIdx == null) ? j : cellIdx[j];
                    v[iq][j][0] = isWave(m_model, ic) ? m_model.WaveModule.Direction[0][ic] : float.NaN;
                } // for j
            }
            return v;
        }

        protected override float Convert(int cellIdx, float depth, float value) {
            var cell = m_model.Grid.Cells[cellIdx];
            // The stored angle is used in radians as a unit vector. The cell's CUE/CVE and CUN/CVN
            // coefficients combine its two components into d1 and d2.
            double x = Math.Cos(value);
            double y = Math.Sin(value);
            double d1 = cell.CUE * x + cell.CVE * y;
            double d2 = cell.CUN * x + cell.CVN * y;
            // atan2 gives a counterclockwise angle in degrees from the d1 axis, rounded to 4
            // places, and 90 minus that gives a clockwise angle from the d2 axis. For example, d1
            // = 1 and d2 = 0 give 90; d1 = 0 and d2 = −1 give 90 − (−90) = 180.
            float v = 90 - (float)Math.Round(Math.Atan2(d2, d1) * 180/Math.PI, 4);
            while (v > 360) v -= 360;
            while (v < 0) v += 360;
            return v;
        }

        public override float[][ ] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {
            // A threshold of −999 keeps 0° and all real angles in the in-memory branch; only
            // values at or below −999 are hidden.
            return GetPlanViewData(ID, m_model.WaveModule.Direction, time, timeIdx, -999, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null) {
            return GetLayeredData(ID, m_model.WaveModule.Direction, time, timeIdx, -999, cellIdx);
        }
    }

    /// <summary>
    /// Wave Length
    /// </summary>
    public class WaveLength : WaveParam {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model"></param>
        public WaveLength(Model model)
            : base(model, Parameters.WL) {
            Name = "Wave Length";
            Desc = "Wave Length";
            Abbr = "WVLEN";
            Group = Group.Waves;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] {
                new UnitLengthMeter(), new UnitLengthFoot()
            };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0f;
        }

        public override float[][][] GetIC(int[] cellIdx = null) {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] v = null;
            ArrayResize.Resize3D<float>(ref v, m_NC, LC, m_NK);
            for (int iq = 0; iq < m_NC; iq++) {
                for (int j = 0; j < LC; j++) {
                    int ic = (cellIdx == null) ? j : cellIdx[j];
                    // Initial lengths come from row 0 of WaveModule.Length and are NaN outside
                    // wave cells.
                    v[iq][j][0] = isWave(m_model, ic) ? m_model.WaveModule.Length[0][ic] : float.NaN;
                } // for j
            }
            return v;
        }

        protected override float Convert(int cellIdx, float depth, float value) {
            // Length is computed by WaveModule.WaveLength from the period and the local depth;
            // output older than version 11700 holds 2π/period, which is turned into a period first.
            float period = (m_out.Version >= 11700) ? value : ((value > 0) ? (float)(2 * Math.PI / value) : 0);
            return (float)WaveModule.WaveLength(0.1, 300, 0.001, period, depth);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {
            // The file branch reads the period record rather than a length, and Convert turns that
            // period into a length. The in-memory branch uses WaveModule.Length directly.
            return GetPlanViewData(Parameters.PER, m_model.WaveModule.Length, time, timeIdx, 0, cellIdx);
        }
        /// <summary>
        /// In the file branch the period record is read in place of parId. Because ID here is WL
        /// and not PER, the base readers always call Convert, which handles the output version
        /// itself.
        /// </summary>
        public override float[][][] GetLayeredData(Parameters parId, float[][] data, double time,
            int timeIdx, float invalid, int[] cellIdx = null) {
            if (m_model.HydroModule.ControlData.Waves.Option == 1 || m_model.HydroModule.ControlData.Waves.Option == 2) {
                return base.GetLayeredData(parId, data, time, timeIdx, invalid, cellIdx);
            }
            else return base.GetLayeredData(Parameters.PER, data, time, timeIdx, invalid, cellIdx);
        }
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null) {
            return GetLayeredData(ID, m_model.WaveModule.Length, time, timeIdx, 0, cellIdx);
        }
    }
}
