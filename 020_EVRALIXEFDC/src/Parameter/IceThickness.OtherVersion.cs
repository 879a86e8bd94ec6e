/*
 * Supplies ice thickness per cell for display, from one of two sources chosen by the model's ISICE
 * setting and the time index. For ISICE below 3, or at the first time index, values come from
 * IceModule.IceThickness, which GetIceThickness fills for ISICE 1 and 2 just before it is read.
 * Otherwise they are read from the water column output at that time index. Every path sets dry
 * cells, whose water depth is at or below HOFF, to NaN, and with ISICE 3 or more it also sets ice
 * thinner than ICETHMN to NaN. GetTimeSeriesValues builds a series by calling
 * GetVerticallyAggregatedValues once per time step.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.CommunicationModules;
using EVRALIX.EFDC.Hydrodynamics;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class IceThickness : Parameter
    {
        public IceThickness(Model model) : base(model, Parameters.IceThickness)
        {
            Name = "Ice Thickness";
            Desc = "Ice Thickness";
            Abbr = "";
            Group = EVRALIX.EFDC.Group.Thermal;
            // The water column reads below use this output, and GetTimeSeriesValues opens it if it
            // is not already open.
            m_out = model.Results.OutputWC;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_ValidMin = 0f;
            m_3D = View3DType.SurfaceGradient;

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// With ISICE 3 or more, the times come from the base parameter. Otherwise they are the
        /// times of the first ice series, or null when the model has no ice series.
        /// </summary>
        public override double[] GetTimes(bool forced = false)
        {
            if (m_model.ISICE >= 3)
            {
                return base.GetTimes(forced);
            }
            if (m_model.IceModule.ISER.Count > 0)
            {
                return m_model.IceModule.ISER[0].Times;
            }
            return null;
        }
        /// <summary>
        /// Writes its result into the shared IceModule.IceThickness array instead of returning it,
        /// so callers read that field right after the call. For ISICE values other than 1 and 2 the
        /// array is left as it was.
        /// </summary>
        public void GetIceThickness(double time)
        {
            int LC = m_model.Grid.LC;
            bool found = false;

            if (m_model.ISICE == 1)
            {
                // For ISICE 1 the array returned by IceThick_Weight replaces the field outright.
                m_model.IceModule.IceThickness = m_model.IceModule.IceThick_Weight(time);
                return;
            }
            else
            {
                if (m_model.ISICE == 2)
                {
                    // For ISICE 2 every cell starts at NaN, so a time with no matching row leaves
                    // the whole grid blank.
                    m_model.IceModule.IceThickness = new float[LC];
                    for (int i = 0; i < LC; i++)
                    {
                        m_model.IceModule.IceThickness[i] = float.NaN;
                    }
                    if (m_model.IceModule.ISER.Count > 0)
                    {
                        for (int i = 0; i < m_model.IceModule.ISER[0].RowCnt; i++)
                        {
                            // A row matches only on an exact time and a positive first value, and
                            // then every cell gets the same RICETHK0. Example: with times {0, 1,
                            // 2} and values {0, 0.5, 0}, time 1 fills the grid with RICETHK0,
                            // while time 2 or time 1.5 leaves it all NaN.
                            found = m_model.IceModule.ISER[0].Times[i] == time && m_model.IceModule.ISER[0].Values[i, 0] > 0f;
                            if (found)
                            {
                                for (int j = 0; j < LC; j++)
                                {
                                    m_model.IceModule.IceThickness[j] = (float)m_model.IceModule.RICETHK0;
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }
        public override float[][] GetVerticallyAggregatedValues(
            double time,
            int timeIdx,
            LayerOptions lyrOpts,
            int[] cellIdx = null)
        {
            // Without water depth the dry cells cannot be found, so the whole call returns null.
            float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (waterDepth == null)
            {
                return null;
            }
            // The resolved index then picks the source and the output record.
            timeIdx = GetTimeIdx(time, timeIdx);

            // The length follows the request: either the whole grid, or only the listed cells in
            // their given order.
            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int cellIndex;
            float[] iceThicknesses = new float[length];
            // The first index is taken from the ice module even with ISICE 3 or more. In that case
            // GetIceThickness leaves the field as it was, and the ICETHMN test below applies.
            if (timeIdx == 0 || m_model.ISICE < 3)
            {
                double newTime = time;
                // A negative time is replaced by the stored result time at timeIdx, and the times
                // are read first if they are not loaded. If the index is out of range, the
                // negative time is passed on unchanged.
                if (time < 0)
                {
                    if (m_model.Results.Times == null) m_model.Results.ReadTimes();
                    if (m_model.Results.Times != null && m_model.Results.Times.Length > 0 && timeIdx.IsBetween(0, m_model.Results.Times.Length - 1))
                    {
                        newTime = m_model.Results.Times[timeIdx];
                    }
                }
                GetIceThickness(newTime);
                var values = m_model.IceModule.IceThickness;
                if (values != null)
                {
                    for (var cellId = 0; cellId < length; cellId++)
                    {
                        cellIndex = cellIdx == null ? cellId : cellIdx[cellId];
                        // The ice array spans the grid and is read at the grid cell index, while
                        // waterDepth follows the request and is read at the position in it. If the
                        // ice array is null, the result stays all zeros.
                        iceThicknesses[cellId] = waterDepth[cellId] <= m_model.HOFF ||
                                                (m_model.ISICE >= 3 && values[cellIndex] < m_model.IceModule.ICETHMN)
                            ? float.NaN
                            : values[cellIndex];
                    }
                }
            }
            else
            {
                // For later indices with ISICE 3 or more, this parameter's water column record is
                // read, taking the first component and first layer of each requested cell.
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null)
                {
                    return null;
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    iceThicknesses[cellId] = waterDepth[cellId] <= m_model.HOFF || (m_model.ISICE >= 3 && values[0][cellId][0] < m_model.IceModule.ICETHMN)
                        ? float.NaN
                        : values[0][cellId][0];
                }
            }

            var result = new[] {iceThicknesses};
            return result;
        }

        /// <summary>
        /// Uses the same source choice and NaN rules as GetVerticallyAggregatedValues, but judges
        /// dry cells from the caller's depth array instead of reading water depth. So depth must
        /// hold one entry per requested cell, in the order of the request.
        /// </summary>
        public float[][] GetIceValues(double time, int timeIdx, LayerOptions lyrOpts, float[] depth, int[] cellIdx = null)
        {
            float[] waterDepth = depth;
            timeIdx = GetTimeIdx(time, timeIdx);
            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int cellIndex;
            float[] iceWeight = new float[length];
            if (timeIdx == 0 || m_model.ISICE < 3)
            {
                double newTime = time;
                if (time < 0)
                {
                    if (m_model.Results.Times == null) m_model.Results.ReadTimes();
                    if (m_model.Results.Times != null && m_model.Results.Times.Length > 0 && timeIdx.IsBetween(0, m_model.Results.Times.Length - 1))
                    {
                        newTime = m_model.Results.Times[timeIdx];
                    }
                }
                GetIceThickness(newTime);
                var values = m_model.IceModule.IceThickness;
                if (values != null)
                {
                    for (var cellId = 0; cellId < length; cellId++)
                    {
                        cellIndex = cellIdx == null ? cellId : cellIdx[cellId];
                        iceWeight[cellId] = waterDepth[cellId] <= m_model.HOFF ||
                                                (m_model.ISICE >= 3 && values[cellIndex] < m_model.IceModule.ICETHMN)
                            ? float.NaN
                            : values[cellIndex];
                    }
                }
            }
            else
            {
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null)
                {
                    return null;
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    iceWeight[cellId] = waterDepth[cellId] <= m_model.HOFF || (m_model.ISICE >= 3 && values[0][cellId][0] < m_model.IceModule.ICETHMN)
                        ? float.NaN
                        : values[0][cellId][0];
                }
            }

            var result = new[] {iceWeight};
            return result;
        }

        /// <summary>
        /// Builds a [cell][step][0] array by calling GetVerticallyAggregatedValues for each time
        /// index from timeIdxBegin to timeIdxEnd. Through the ref parameter it reports the last
        /// index actually loaded.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts,
            int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] values = null;
            int C = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeStep;
            float[][] temp = null;

            // Remembers whether each file was already open, so that only the files opened here are
            // closed at the end.
            var isOpened = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !isOpened)
            {
                m_out.Open(false);
            }

            var isOpened_ws = m_model.Results.OutputWS == null ? false : m_model.Results.OutputWS.IsOpened;
            if (!isOpened_ws && m_model.Results.OutputWS != null)
            {
                m_model.Results.OutputWS.Open(false);
            }

            double[] times = m_model.GetTimes(ID, false, null, -1);

            // The end index is clamped to the available times. Example: with begin 2, end 10 and
            // six times, the end becomes 5 and N is 4.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int N = timeIdxEnd - timeIdxBegin + 1;

            ArrayResize.Resize3D(ref values, C, N, 1);

            double tBegin = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double tEnd = times == null ? m_model.Timing.TEND : times[timeIdxEnd]; ;
            if (m_diag != null)
            {
                m_diag.Reset(N);
            }
            Utilities.isEscape = false;
            for (var timeId = 0; timeId < N; timeId++)
            {
                timeStep = timeIdxBegin + timeId;
                // A cancel request or a null step stops the loop, and N and timeIdxEnd then name
                // the last step loaded. Rows past that step keep whatever Resize3D gave them.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    N = timeId;
                    timeIdxEnd = timeStep - 1;
                    break;
                }
                // tBegin is reused here as the time of the current step.
                tBegin = times == null ? m_model.Timing.TBEGIN : times[timeStep];

                temp = GetVerticallyAggregatedValues(tBegin, timeStep, lyrOpts, cellIdx);
                if (temp == null)
                {
                    N = timeId;
                    timeIdxEnd = timeStep - 1;
                    break;
                }
                for (var cellId = 0; cellId < C; cellId++)
                {
                    values[cellId][timeId][0] = temp[0][cellId];
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(N, timeId, tBegin, tEnd, true);
                }
            }
            if (m_out != null && !isOpened) m_out.Close();
            if (!isOpened_ws && m_model.Results.OutputWS != null) m_model.Results.OutputWS.Close();

            return values;
        }
        /// <summary>
        /// Returns values shaped [m_NC][cell][m_NK], which here is [1][cell][1], using the same
        /// source choice and NaN rules as GetVerticallyAggregatedValues.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (waterDepth == null)
            {
                return null;
            }
            timeIdx = GetTimeIdx(time, timeIdx);

            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int cellIndex;
            var values = ArrayResize.New<float>(m_NC, length, m_NK);
            if (timeIdx == 0 || m_model.ISICE < 3)
            {
                double newTime = time;
                if (time < 0)
                {
                    if (m_model.Results.Times == null) m_model.Results.ReadTimes();
                    if (m_model.Results.Times != null && m_model.Results.Times.Length > 0 && timeIdx.IsBetween(0, m_model.Results.Times.Length - 1))
                    {
                        newTime = m_model.Results.Times[timeIdx];
                    }
                }
                GetIceThickness(newTime);
                var temps = m_model.IceModule.IceThickness;

                // Unlike GetVerticallyAggregatedValues, a null ice array here makes the whole call
                // return null.
                if (temps == null)
                {
                    return null;
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    cellIndex = cellIdx == null ? cellId : cellIdx[cellId];
                    values[0][cellId][0] = waterDepth[cellId] <= m_model.HOFF ||
                                           (m_model.ISICE >= 3 && temps[cellIndex] < m_model.IceModule.ICETHMN)
                        ? float.NaN
                        : temps[cellIndex];
                }
            }
            else
            {
                var wcs = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (wcs == null)
                {
                    return null;
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    values[0][cellId][0] = waterDepth[cellId] <= m_model.HOFF || (m_model.ISICE >= 3 && wcs[0][cellId][0] < m_model.IceModule.ICETHMN)
                        ? float.NaN
                        : wcs[0][cellId][0];
                }
            }

            return values;
        }
    }
}
