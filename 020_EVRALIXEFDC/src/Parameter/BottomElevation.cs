/*
 * Provides bottom elevation per cell from model results as a single-layer value. GetValues calls
 * GetLayeredValues, which calls GetVerticallyAggregatedValues. Each level wraps the same per-cell
 * array in another array dimension. The time series reads elevation by index and opens the
 * water-column output only if it is closed. UpdateCellIC edits a cell's bottom while keeping its
 * water surface level.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using NetTopologySuite.Geometries;
using System;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bottom Elevation
    /// </summary>
    public class BottomElevation : Parameter
    {
        public BottomElevation(Model model)
            : base(model, Parameters.BottomElevation)
        {
            Name = "Bottom Elevation";
            Desc = "Bottom Elevation";
            Abbr = "ZBOT";
            Group = Group.Bottom;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = model.Results.OutputWC;
            m_prefixNameHF = "HFRE_HYD_";
            // Sets the valid elevation range to -11000 through 8850 in the stored unit.
            m_ValidMin = -11000;
            m_ValidMax = 8850f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // The request carries only this parameter's ID, so no layer option applies.
            float[][] wValue = GetLayeredValues(time, timeIdx, new FieldData.FieldRequest() { ParameterId = ID }, cellIdx);
            return new float[1][][] { wValue };
        }

        public override float[][] GetLayeredValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The null-conditional gives null whenever the aggregated result is null.
            float[] values = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)?[0];
            if (values == null)
            {
                return null;
            }
            int NAL = values.Length;
            float[][] wValue = new float[NAL][];
            for (int i = 0; i < NAL; i++)
            {
                // Each cell becomes a one-layer row holding its elevation.
                wValue[i] = new float[1];
                wValue[i][0] = values[i];
            }
            return wValue;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[] values = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            if (values == null)
            {
                return null;
            }
            return new float[1][] { values };
        }

        public override float[][] Get2DVValues(double time, int timeIdx, int clsOpt, int[] cellIdx = null)
        {
            float[][] values = new float[1][];
            // Unlike the other getters, this does not resolve the time index, and it may return a
            // wrapper around a null row.
            values[0] = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            return values;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldData.FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] values = null;
            float[] h1 = null;
            double time;
            double tend = m_model.JsonInputData.RunControl.Timing.EndTime;
            // Times come from the list for m_out. Without them, every step is labelled with the
            // start time.
            double[] times = m_model.Results.GetTimes(m_out, false);
            timeIdxEnd = times != null ? System.Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int nt = timeIdxEnd - timeIdxBegin + 1;
            int ti;
            int ci;
            int nal = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            ArrayResize.Resize3D<float>(ref values, nal, nt, 1);

            IODiagnostic.Instance.Reset(nt);
            bool isopen = false;
            if (m_out != null)
            {
                isopen = m_out.IsOpened;
                if (!isopen) m_out.Open(false);
            }

            for (int t = 0; t < nt; t++)
            {
                ti = timeIdxBegin + t;
                time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[ti];
                // Time -1 is passed, so elevation is looked up by index alone.
                h1 = m_model.Results.GetBottomElevation(-1, ti, cellIdx);
                if (h1 == null)
                {
                    // A missing step makes the whole series null.
                    return null;
                }
                for (int i = 0; i < nal; i++)
                {
                    ci = cellIdx == null ? i : cellIdx[i];

                    values[i][t][0] = h1[i];
                }

                IODiagnostic.Instance.UpdateProgress(nt, t, time, tend);
            }
            if (m_out != null && !isopen) m_out.Close();
            return values;
        }

        public override float GetPlanViewValuesHF(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int isub, int nPts, int iPt, Output outputHF, Cell cell)
        {
            float[][] value = outputHF.ReadDataHF(Parameters.BottomElevation, timeIdx, nPts, iPt, cell);
            if (value == null) return float.NaN;
            return value[0][0];
        }

        /// <summary>
        /// Moves the bottom while keeping BELV + Depth fixed. For example, BELV 2 and depth 3 give
        /// a top of 5; a new BELV of 4 leaves a depth of 1.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // An index outside the grid is ignored.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;
            Cell cell = m_model.Grid.Cells[cellIdx];
            float TOP = cell.BELV + cell.Depth;
            cell.BELV = value;
            cell.Depth = TOP - cell.BELV;
            // Depth is raised to at least HMin. For example, a new BELV of 5.5 with top 5 would
            // give -0.5, which becomes HMin, so the surface then rises above its old level.
            if (cell.Depth < m_model.HydroModule.ControlData.WettingDrying.HMin)
            {
                cell.Depth = m_model.HydroModule.ControlData.WettingDrying.HMin;
            }
        }
    }
}
