/*
 * Gives each grid cell's ice temperature for map, profile and time-series views, hiding dry cells
 * and missing or thin ice as NaN. For ice modes 1 and 2, and at the first time index,
 * GetIceThicknessandTemp rebuilds the ice module's shared thickness and temperature arrays, which
 * the value methods then read by grid cell. At later steps in higher modes, both quantities are
 * read from stored water-column output instead. GetTimeSeriesValues walks a range of time indices
 * and calls GetVerticallyAggregatedValues once per step, stopping early on cancel or on a step
 * that returns null.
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
    /// <summary>
    /// Ice temperature per cell. It is shown only where the water is wet and the ice thickness is
    /// at least ICETHMN. Thickness and temperature come from the ice module in modes 1 and 2 and
    /// from output otherwise.
    /// </summary>
    public class IceTemperature : Parameter
    {
        public IceTemperature(Model model) : base(model, Parameters.IceTemp)
        {
            Name = "Ice Temperature";
            Desc = "Ice Temperature";
            Abbr = "";
            Group = EVRALIX.EFDC.Group.Thermal;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitTemperatureCelsius(), new UnitTemperatureFahrenheit() };
            m_ValidMin = 0f;
            m_3D = View3DType.SurfaceGradient;

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        /// <summary>
        /// Rebuilds both IceThickness and IceTemperature together so their cell masks match. Other
        /// modes leave both arrays unchanged.
        /// </summary>
        public void GetIceThicknessandTemp(double time)
        {
            int LC = m_model.Grid.LC;
            if (m_model.ISICE == 1)
            {
                // The weighted thickness replaces the stored array, and the loop below reads it up
                // to LC, so it is treated as one entry per grid cell.
                m_model.IceModule.IceThickness = m_model.IceModule.IceThick_Weight(time);
                m_model.IceModule.IceTemperature = new float[LC];

                for (int i = 0; i < LC; i++)
                {
                    // Mode 1 sets a uniform TEMPICE wherever the weighted thickness is not NaN, so
                    // temperature follows the ice extent.
                    m_model.IceModule.IceTemperature[i] = float.IsNaN(m_model.IceModule.IceThickness[i]) ? float.NaN : (float)m_model.IceModule.TEMPICE;
                }
                return;
            }
            else if (m_model.ISICE == 2)
            {
                // Mode 2 starts all cells as NaN and fills them with RICETHK0 and TEMPICE only at
                // an exact series time with a positive value.
                m_model.IceModule.IceThickness = new float[LC];
                m_model.IceModule.IceTemperature = new float[LC];

                for (int i = 0; i < LC; i++)
                {
                    m_model.IceModule.IceThickness[i] = float.NaN;
                    m_model.IceModule.IceTemperature[i] = float.NaN;
                }
                // With no ice series, both arrays stay all NaN, so the value methods hide every
                // cell.
                if (m_model.IceModule.ISER.Count > 0)
                {
                    // Only the first series is scanned, row by row, and the first matching row
                    // fills every cell. Example: series times {0, 86400} with values {0, 1}: at
                    // time 86400 each cell gets RICETHK0 and TEMPICE, while at time 0 the value is
                    // not positive and all cells stay NaN.
                    for (int i = 0; i < m_model.IceModule.ISER[0].RowCnt; i++)
                    {
                        if (time == m_model.IceModule.ISER[0].Times[i] && m_model.IceModule.ISER[0].Values[i, 0] > 0f)
                        {
                            for (int j = 0; j < LC; j++)
                            {
                                m_model.IceModule.IceThickness[j] = (float)m_model.IceModule.RICETHK0;
                                m_model.IceModule.IceTemperature[j] = (float)m_model.IceModule.TEMPICE;
                            }
                            // Returning stops the scan, so later rows with the same time cannot
                            // change the result.
                            return;
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Returns one row of masked ice temperature for the requested cells at one time. It
        /// returns null when the water depth, the computed arrays or either stored read is missing.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(
            double time,
            int timeIdx,
            LayerOptions lyrOpts,
            int[] cellIdx = null)
        {
            // Depths come in request order, so waterDepth is indexed by cellId. The computed ice
            // arrays are indexed by grid cell instead.
            float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (waterDepth == null)
            {
                return null;
            }
            // The resolved index picks the branch and the stored record below. The depth read
            // above used the index as it was passed in.
            timeIdx = GetTimeIdx(time, timeIdx);

            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int cellIndex;
            float[][] values = ArrayResize.New<float>(1, length);
            // Time index 0, or mode 1 or 2, uses the arrays the ice module computes; only later
            // steps in mode 3 or more read stored output.
            if (timeIdx == 0 || m_model.ISICE < 3)
            {
                // This call must come before the arrays are read, because it replaces them for the
                // given time.
                GetIceThicknessandTemp(time);
                var iceThicknesses = m_model.IceModule.IceThickness;
                var temps = m_model.IceModule.IceTemperature;
                if (temps == null || iceThicknesses == null)
                {
                    return null;
                }
                if (cellIdx == null)
                {
                    // Without cellIdx the temperature array must cover the whole grid. With
                    // cellIdx the length is not checked, and indexing relies on the grid-sized
                    // array.
                    if (temps == null || temps.Length != length)
                    {
                        return null;
                    }
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    cellIndex = cellIdx == null ? cellId : cellIdx[cellId];
                    // NaN or thin ice hides the temperature. This applies in every mode, unlike
                    // thickness, which only checks ICETHMN in mode 3 or more.
                    values[0][cellId] = waterDepth[cellId] <= m_model.HOFF || float.IsNaN(iceThicknesses[cellIndex]) || (iceThicknesses[cellIndex] < m_model.IceModule.ICETHMN)
                        ? float.NaN
                        : temps[cellIndex];
                }
            }
            else
            {
                // The stored thickness is read to mask the temperature. Either read missing gives
                // null.
                var icethicknes = m_model.Results.ReadWaterColumn(Parameters.IceThickness, timeIdx, cellIdx);
                // Both stored reads come back in request order, so cellId indexes them directly at
                // component 0 and layer 0.
                var wcs = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (wcs == null || icethicknes == null)
                {
                    return null;
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    // Dry cells and stored thickness below ICETHMN are masked. A NaN thickness
                    // fails the comparison and so does not mask the temperature.
                    values[0][cellId] = waterDepth[cellId] <= m_model.HOFF || icethicknes[0][cellId][0] < m_model.IceModule.ICETHMN
                        ? float.NaN
                        : wcs[0][cellId][0];
                }
            }

            return values;
        }

        /// <summary>
        /// Same time-series loop as IceThickness. Cancelling or a null step truncates N and the ref
        /// timeIdxEnd.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts,
            int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] values = null;
            int C = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeStep;
            float[][] temp = null;

            // Remembering the open state means only a file opened here is closed at the end.
            var isOpened = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !isOpened)
            {
                m_out.Open(false);
            }

            // The OutputWS file gets the same open-and-restore handling as m_out.
            var isOpened_ws = m_model.Results.OutputWS == null ? false : m_model.Results.OutputWS.IsOpened;
            if (!isOpened_ws && m_model.Results.OutputWS != null)
            {
                m_model.Results.OutputWS.Open(false);
            }

            // A null time list means no times are known. TBEGIN and TEND then stand in for the
            // step and end times.
            double[] times = m_model.GetTimes(ID, false, null, -1);

            // Clamps timeIdxEnd to the last available time index.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            // Example: begin 2 and end 10 with only 6 times clamps the end to 5, so N = 4 steps.
            int N = timeIdxEnd - timeIdxBegin + 1;

            // The layout is cell by time step by one value, the transpose of the per-step rows.
            ArrayResize.Resize3D(ref values, C, N, 1);

            double tBegin = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double tEnd = times == null ? m_model.Timing.TEND : times[timeIdxEnd]; ;
            if (m_diag != null)
            {
                m_diag.Reset(N);
            }
            // The escape flag is cleared first, so a cancel left over from an earlier load does
            // not stop this one at once.
            Utilities.isEscape = false;
            for (var timeId = 0; timeId < N; timeId++)
            {
                timeStep = timeIdxBegin + timeId;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    N = timeId;
                    timeIdxEnd = timeStep - 1;
                    break;
                }
                // Each step passes its own time so the mode 1 and 2 paths can match it against the
                // ice series. With a null time list every step passes TBEGIN.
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
                    // Copies the single component row into this step's column for every cell.
                    values[cellId][timeId][0] = temp[0][cellId];
                }

                if (m_diag != null)
                {
                    // Progress is reported against N, the full step count, while timeId counts
                    // completed steps.
                    m_diag.UpdateText(N, timeId, tBegin, tEnd, true);
                }
            }
            // Files that were already open before the call stay open for the caller.
            if (m_out != null && !isOpened) m_out.Close();
            if (!isOpened_ws && m_model.Results.OutputWS != null) m_model.Results.OutputWS.Close();

            return values;
        }

        /// <summary>
        /// Same masking as the aggregated view, shaped as component, cell, layer. A null
        /// temperature array returns null.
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
            // m_NC and m_NK are both 1 from the constructor, so only [0][cellId][0] is filled for
            // each cell.
            var values = ArrayResize.New<float>(m_NC, length, m_NK);
            if (timeIdx == 0 || m_model.ISICE < 3)
            {
                GetIceThicknessandTemp(time);
                var iceThicknesses = m_model.IceModule.IceThickness;
                var temps = m_model.IceModule.IceTemperature;
                if (temps == null || iceThicknesses == null)
                {
                    return null;
                }
                // The result follows request order, while the computed arrays are read through the
                // grid cell index.
                for (var cellId = 0; cellId < length; cellId++)
                {
                    cellIndex = cellIdx == null ? cellId : cellIdx[cellId];
                    values[0][cellId][0] = waterDepth[cellId] <= m_model.HOFF || float.IsNaN(iceThicknesses[cellIndex]) || iceThicknesses[cellIndex] < m_model.IceModule.ICETHMN
                        ? float.NaN
                        : temps[cellIndex];
                }
            }
            else
            {
                var icethicknes = m_model.Results.ReadWaterColumn(Parameters.IceThickness, timeIdx, cellIdx);
                var wcs = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (wcs == null || icethicknes == null)
                {
                    return null;
                }
                for (var cellId = 0; cellId < length; cellId++)
                {
                    // This uses the same stored-path masking as the aggregated view: dry cells and
                    // stored thickness below ICETHMN become NaN.
                    values[0][cellId][0] = waterDepth[cellId] <= m_model.HOFF || icethicknes[0][cellId][0] < m_model.IceModule.ICETHMN
                        ? float.NaN
                        : wcs[0][cellId][0];
                }
            }

            return values;
        }
    }
}
