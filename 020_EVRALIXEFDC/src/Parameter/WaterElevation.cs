/*
 * Provides water surface elevation as a parameter, computed as bottom elevation plus water depth
 * and shown as NaN where the depth is at or below m_model.HOFF. Single-time plan views come
 * straight from the results' elevation array, and high-frequency points come from the HF output.
 * Time series are built step by step from depth and bottom elevation, with the output files opened
 * around the loop and closed afterwards. Editing an initial condition writes back a cell depth
 * rather than an elevation.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter {
    public class WaterElevation : WaterDepth {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="model"></param>
        public WaterElevation(Model model)
            : base(model, Parameters.WSE) {
            Name = "Water Elevation";
            Desc = "Water Surface Elevation";
            Abbr = "WSE";
            Group = Group.Hydrodynamic;

            m_Order = 0;
            m_editable = true;
            // hydro-dynamics
            m_ValidMin = -1.1E4f;
            m_ValidMax = 8850f;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Turns a requested time into a stored step. Elevation has no layers, so the result is
            // a single array, for the cells in cellIdx or for the whole grid when it is null.
            timeIdx = GetTimeIdx(time, timeIdx);
            // The elevation array is indexed by full-grid cell number, so it is subset afterwards
            // when specific cells are requested.
            var depth = m_model.Results.GetWaterElevation(time, timeIdx, false, lyrOpts.UseIce);
            if (depth != null && cellIdx != null)
                depth = cellIdx.Select(c => depth[c]).ToArray();
            return new[] { depth };
        }

        public override float GetPlanViewValuesHF(double time, int timeIdx, FieldRequest lyrOpts,
            int isub, int nPts, int iPt, Output outputHF, Cell cell)
        {
            float[][] data = outputHF.ReadDataHF(Parameters.WSE, timeIdx, nPts, iPt, cell);
            // A missing HF record gives NaN; otherwise the first value of the first row is the
            // elevation at that point.
            if (data == null) return float.NaN;
            return data[0][0];
        }

        /// <summary>
        /// Get time-series values for calculations and graph
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <returns></returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd,
            FieldRequest lyrOpts, int[] cellIdx)
        {
            if (m_model.Grid == null) return null;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] data = null;
            if (LC > 0) {
                double t = 0;
                double dt = 0;

                int nt = 0;
                int nk = 1;

                int ic = 0;
                double[] time = m_model.Results.GetTimes(m_out, false);
                // The end index is clamped to the last stored time, and the caller sees the
                // clamped value through the ref parameter.
                timeIdxEnd = (time != null) ? Math.Min(timeIdxEnd, time.Length - 1) : timeIdxEnd;
                nt = timeIdxEnd - timeIdxBegin + 1;
                float[] h, bellev;
                // The result layout is [cell][step][layer] with a single layer.
                ArrayResize.Resize3D<float>(ref data, LC, nt, nk);
                IODiagnostic.Instance.Reset(nt);

                int timeIdx;
                // Records whether each output file was already open, so that only the files opened
                // here are closed at the end.
                bool bl = m_out != null && m_out.IsOpened;
                if (m_out != null && !bl) m_out.Open();

                var outputWC = m_model.Results.OutputWC;
                bool b2 = (outputWC != null) && outputWC.IsOpened;
                if (!b2 && outputWC != null) outputWC.Open();

                Utilities.isEscape = false;
                // dt holds the end time of the range and is used only for the progress display.
                if (time == null) dt = m_model.JsonInputData.RunControl.Timing.StartTime;
                else dt = (timeIdxEnd <= time.Length) ? time[timeIdxEnd] : time[time.Length - 1];
                for (int i = 0; i < nt; i++) {
                    timeIdx = timeIdxBegin + i;
                    // On escape the series is cut to the steps already filled, and timeIdxEnd
                    // moves back to the last completed step.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) {
                        nt = i;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }
                    t = (time == null) ? m_model.JsonInputData.RunControl.Timing.StartTime : time[timeIdx];
                    // When no times are stored, every step reads index 0 at the run start time.
                    timeIdx = (time == null) ? 0 : timeIdx;
                    h = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx, false, lyrOpts.UseIce);
                    bellev = m_model.Results.GetBottomElevation(t, timeIdx, cellIdx);
                    for (int j = 0; j < LC; j++) {
                        ic = (cellIdx == null) ? j : cellIdx[j];
                        // Elevation is bottom plus depth, for example 95.0 + 3.2 = 98.2, and dry
                        // cells become NaN. When the depth read returns null, that step is left
                        // unfilled.
                        if (h != null)
                            data[j][i][0] = (h[j] > m_model.HOFF) ? bellev[j] + h[j] : float.NaN;
                    } // for j
                    IODiagnostic.Instance.UpdateProgress(nt, i, t, dt);
                } // for i
                if (m_out != null) {
                    if (!bl) m_out.Close();
                }
                if (outputWC != null) {
                    if (!b2) outputWC.Close();
                }
            } // if LC > 0

            return data;
        }

        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt) {
            // Indices outside the grid are ignored without error.
            if ((cellIdx < 0) || (cellIdx >= m_model.Grid.LC)) return;
            var cell = m_model.Grid.Cells[cellIdx];
            // Converts the edited elevation into a depth over the cell bottom, for example 100 −
            // 98.5 = 1.5. An elevation below the bed such as 98 gives −0.5, which the next line
            // raises to the wetting/drying HMin.
            cell.Depth = value - cell.BELV;
            if (cell.Depth < m_model.HydroModule.ControlData.WettingDrying.HMin) cell.Depth = m_model.HydroModule.ControlData.WettingDrying.HMin;
        }
    }
}
