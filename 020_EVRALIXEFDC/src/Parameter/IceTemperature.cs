/*
 * Supplies an ice temperature per grid cell at a given time or output index. At the first output
 * index, or when IceOption is below 3, GetIceThicknessandTemp builds values from the ice control
 * settings. It writes both thickness and temperature into arrays shared on m_model.IceModule, and
 * the value methods read those arrays back straight after the call. Otherwise thickness and
 * temperature are read from stored results. In both paths a cell is NaN when it is dry or its ice
 * is absent or thinner than IceThmn. GetTimeSeriesValues repeats the single-time query once per
 * output index.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class IceTemperature : Parameter
    {
        public IceTemperature(Model model) : base(model, Parameters.IceTemperature)
        {
            Name = "Ice Temperature";
            Desc = "Ice Temperature";
            Abbr = "";
            Group = Group.ICE;
            // m_NC and m_NK size the outer and inner dimensions of the array GetValues allocates,
            // giving the shape [1][cells][1].
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitTemperatureCelsius(), new UnitTemperatureFahrenheit() };
            m_ValidMin = 0.0f;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }


        /// <summary>
        /// Rebuilds the shared IceThickness and IceTemperature arrays for the whole grid, so it
        /// must run before either array is read. Any IceOption other than 1 or 2 leaves both arrays
        /// exactly as they were.
        /// </summary>
        public void GetIceThicknessandTemp(double time)
        {
            {
                var nc = m_model.Grid.LC;
                if (m_model.TempModule.ControlData.Ice.IceOption == 1)
                {
                    // A cell gets the single TempIce value only where the weighted thickness is a
                    // number, so a NaN thickness stays paired with a NaN temperature.
                    m_model.IceModule.IceThickness = m_model.IceModule.IceThick_Weight(time);
                    m_model.IceModule.IceTemperature = new float[nc];
                    for (int i = 0; i < nc; ++i)
                        m_model.IceModule.IceTemperature[i] = (float.IsNaN(m_model.IceModule.IceThickness[i])) ? float.NaN : (float)m_model.TempModule.ControlData.Ice.TempIce;

                    return;
                }
                else if (m_model.TempModule.ControlData.Ice.IceOption == 2)
                {
                    // Every cell starts at NaN, so without a matching series row the whole grid
                    // reads as having no ice.
                    m_model.IceModule.IceThickness = new float[nc];
                    m_model.IceModule.IceTemperature = new float[nc];
                    for (int i = 0; i < nc; ++i)
                    {
                        m_model.IceModule.IceThickness[i] = float.NaN;
                        m_model.IceModule.IceTemperature[i] = float.NaN;
                    }


                    // Only the first ISER series is checked. A row counts only when its time
                    // equals the request exactly and its value is positive. For example, a row at
                    // 12.0 with value 1 sets the full grid to Ricethk0 and TempIce, while a
                    // request at 12.0001 leaves the grid all NaN.
                    if (m_model.IceModule.ISER.Count > 0)
                        for (int i = 0; i < m_model.IceModule.ISER[0].RowCnt; ++i)
                        {
                            if (time == m_model.IceModule.ISER[0].Times[i] && m_model.IceModule.ISER[0].Values[i, 0] > 0)
                            {
                                for (int c = 0; c < nc; ++c)
                                {
                                    m_model.IceModule.IceThickness[c] = (float)m_model.TempModule.ControlData.Ice.Ricethk0;
                                    m_model.IceModule.IceTemperature[c] = (float)m_model.TempModule.ControlData.Ice.TempIce;
                                }
                                return;
                            }
                        }
                }
            }
        }



        /// <summary>
        /// Returns a [1][cells] array, or null when depth or ice data is missing. depth is indexed
        /// by position i in the request, while the shared ice arrays span the whole grid and are
        /// indexed by grid cell vi.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
                return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;


            int vi;
            var trgt = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nc);
            // The first output index, or any IceOption below 3, takes values from control
            // settings. Later indices with option 3 or above read stored results.
            if (timeIdx == 0 || (m_model.TempModule.ControlData.Ice.IceOption < 3))
            {
                var time_use = time;
                // A negative time means only an index was given, as in IceThickness.
                if (time < 0.0d)
                {
                    if (m_model.Results.Times == null)
                        m_model.Results.ReadTimes();
                    // The index is used only when it falls inside the stored times; otherwise
                    // time_use stays negative and is passed on unchanged.
                    if (((m_model.Results.Times != null) && (m_model.Results.Times.Length > 0)) &&
                    (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double)timeIdx, 0.0d, (double)(m_model.Results.Times.Length - 1))))
                        time_use = m_model.Results.Times[timeIdx];
                }
                GetIceThicknessandTemp(time_use);
                float[] iceThickness = m_model.IceModule.IceThickness;
                float[] iceTemp = m_model.IceModule.IceTemperature;

                // The length check runs only for full-grid requests. With cellIdx set,
                // iceTemp must already hold every grid cell that cellIdx refers to.
                if (iceTemp == null || iceThickness == null)
                    return null;
                if (cellIdx == null)
                {
                    if (iceTemp == null)
                        return null;
                    if (iceTemp.Length != nc)
                        return null;
                }
                for (int i = 0; i < nc; i++)
                {
                    vi = (cellIdx == null) ? i : cellIdx[i];
                    // Example: with HOFF 0.05 and IceThmn 0.01, a cell of depth 0.03 is NaN as
                    // dry, and a wet cell with ice 0.005 thick is NaN as too thin. Only a wet cell
                    // with at least 0.01 of ice shows its temperature.
                    trgt[0][i] = (depth[i] <= m_model.HOFF ||
                                 float.IsNaN(iceThickness[vi]) ||
                                 (iceThickness[vi] < m_model.TempModule.ControlData.Ice.IceThmn)) ? float.NaN : iceTemp[vi];
                }
            }
            else
            {
                // Both columns are read for the same index and request, so element [0][i][0] of
                // each belongs to requested cell i.
                var icethick = m_model.Results.ReadWaterColumn(Parameters.IceThickness, timeIdx, cellIdx);
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null || icethick == null)
                    return null;
                for (int i = 0; i < nc; i++)
                {
                    trgt[0][i] = (depth[i] <= m_model.HOFF ||
                                 (icethick[0][i][0] < m_model.TempModule.ControlData.Ice.IceThmn)) ? float.NaN : values[0][i][0];
                }
            }



            return trgt;
        }

        /// <summary>
        /// Fills a [cells][steps][1] array with one temperature per cell for each output index from
        /// timeIdxBegin onward. timeIdxEnd comes back as the last index actually filled, after
        /// clamping and after any early stop.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] trgt = null;
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;
            float[][] results = null;

            // Records whether each output file was already open, so that only files opened here
            // are closed at the end.
            bool bWCopened = false;
            if (m_out != null)
                bWCopened = m_out.IsOpened;
            if ((m_out != null) && (!bWCopened))
                m_out.Open();

            bool bWSopened = false;
            var m_outWS = m_model.Results.OutputWS;
            if (m_outWS != null)
                bWSopened = m_outWS.IsOpened;
            if ((m_outWS != null) && (!bWSopened))
                m_outWS.Open();



            var Times = m_model.GetTimes(ID);
            // Example: a begin of 2, a requested end of 10 and 6 stored times give an end of 5 and
            // len 4. With no stored times, every step uses StartTime.
            if (Times != null)
                timeIdxEnd = Math.Min(timeIdxEnd, Times.Length - 1);
            int len = timeIdxEnd - timeIdxBegin + 1;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref trgt, nc, len, 1);
            double time = (Times == null) ? m_model.JsonInputData.RunControl.Timing.StartTime : Times[timeIdxBegin];
            double endTime = (Times == null) ? m_model.JsonInputData.RunControl.Timing.EndTime : Times[timeIdxEnd];

            EVRALIX.Common.IODiagnostic.Instance.Reset(len);

            EVRALIX.Common.Utilities.isEscape = false;
            for (int s = 0; s < len; ++s)
            {
                timeIdx = timeIdxBegin + s;
                // Escape, or a step with no data, ends the loop. len and timeIdxEnd then mark the
                // last step filled, and the slots after it stay unwritten.
                if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                {
                    len = s;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                time = (Times == null) ? m_model.JsonInputData.RunControl.Timing.StartTime : Times[timeIdx];
                results = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                if (results == null)
                {
                    len = s;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                // Moves the step's [1][cells] result into slot [cell][step][0].
                for (int c = 0; c < nc; ++c)
                    trgt[c][s][0] = results[0][c];

                EVRALIX.Common.IODiagnostic.Instance.UpdateProgress(len, s, time, endTime, true);
                continue;
            }

            if ((m_out != null) && (!bWCopened))
                m_out.Close();

            if ((m_outWS != null) && (!bWSopened))
                m_outWS.Close();

            return trgt;
        }




        /// <summary>
        /// Gives the same per-cell values as GetVerticallyAggregatedValues, shaped [1][cells][1].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
                return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            int vi;
            var trgt = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(m_NC, nc, m_NK);
            if (timeIdx == 0 || (m_model.TempModule.ControlData.Ice.IceOption < 3))
            {
                var time_use = time;
                // A negative time means only an index was given, as in IceThickness.
                if (time < 0.0d)
                {
                    if (m_model.Results.Times == null)
                        m_model.Results.ReadTimes();
                    if (((m_model.Results.Times != null) && (m_model.Results.Times.Length > 0)) &&
                    (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double)timeIdx, 0.0d, (double)(m_model.Results.Times.Length - 1))))
                        time_use = m_model.Results.Times[timeIdx];
                }
                GetIceThicknessandTemp(time_use);
                float[] iceThickness = m_model.IceModule.IceThickness;
                float[] iceTemp = m_model.IceModule.IceTemperature;
                if (iceTemp == null || iceThickness == null)
                    return null;
                for (int i = 0; i < nc; i++)
                {
                    vi = (cellIdx == null) ? i : cellIdx[i];
                    trgt[0][i][0] = (depth[i] <= m_model.HOFF ||
                                 float.IsNaN(iceThickness[vi]) ||
                                 (iceThickness[vi] < m_model.TempModule.ControlData.Ice.IceThmn)) ? float.NaN : iceTemp[vi];
                }
            }
            else
            {
                var icethick = m_model.Results.ReadWaterColumn(Parameters.IceThickness, timeIdx, cellIdx);
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null || icethick == null)
                    return null;
                for (int i = 0; i < nc; i++)
                {
                    trgt[0][i][0] = (depth[i] <= m_model.HOFF ||
                                 (icethick[0][i][0] < m_model.TempModule.ControlData.Ice.IceThmn)) ? float.NaN : values[0][i][0];
                }
            }

            return trgt;
        }

    }
}
