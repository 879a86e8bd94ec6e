/*
 * Supplies an ice thickness per grid cell, using the same split as the ice temperature parameter.
 * At the first output index, or when IceOption is below 3, GetIceThickness rebuilds the shared
 * IceModule.IceThickness array from control settings, and the value methods read it back.
 * Otherwise thickness is read from stored results. Dry cells are NaN, and the IceThmn cut-off
 * applies only when IceOption is 3 or above. GetPlanViewIceValues runs the same query with depth
 * supplied by the caller, and GetTimeSeriesValues repeats the query once per output index.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class IceThickness : Parameter
    {
        public IceThickness(Model model) : base(model, Parameters.IceThickness)
        {
            Name = "Ice Thickness";
            Desc = "Ice Thickness";
            Abbr = "";
            Group = Group.ICE;
            // m_out is the results file that GetTimeSeriesValues opens and closes around its loop.
            m_out = model.Results.OutputWC;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_ValidMin = 0.0f;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }


        /// <summary>
        /// Rebuilds only the shared thickness array. Options other than 1 and 2 leave it untouched,
        /// so with option 3 or above at index 0 the value methods read whatever the array already
        /// holds.
        /// </summary>
        public void GetIceThickness(double time)
        {

            {
                var nc = m_model.Grid.LC;
                bool bFound = false;
                if (m_model.TempModule.ControlData.Ice.IceOption == 1)
                {
                    // Option 1 takes the thickness for the whole grid from IceThick_Weight.
                    m_model.IceModule.IceThickness = m_model.IceModule.IceThick_Weight(time);
                    return;
                }
                else if (m_model.TempModule.ControlData.Ice.IceOption == 2)
                {
                    // Every cell starts at NaN, which stays in place unless a matching series row
                    // is found.
                    m_model.IceModule.IceThickness = new float[nc];
                    for (int i = 0; i < nc; ++i)
                        m_model.IceModule.IceThickness[i] = float.NaN;

                    // Only the first ISER series is searched. The first row whose time matches
                    // exactly and whose value is positive sets every cell to Ricethk0 and ends the
                    // search.
                    if (m_model.IceModule.ISER.Count > 0)
                        for (int i = 0; i < m_model.IceModule.ISER[0].RowCnt; ++i)
                        {
                            bFound = ((m_model.IceModule.ISER[0].Times[i] == time) &&
                                      (m_model.IceModule.ISER[0].Values[i, 0] > 0));
                            if (bFound)
                            {
                                for (int c = 0; c < nc; ++c)
                                    m_model.IceModule.IceThickness[c] = (float)m_model.TempModule.ControlData.Ice.Ricethk0;
                                return;
                            }
                        }
                }


            }
        }



        /// <summary>
        /// Returns a [1][cells] array, or null when depth or stored results are missing. trgt
        /// starts zero-filled, so when the shared thickness array is null those zeros are returned
        /// as they stand.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
                return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;


            int vi;
            var trgt = new float[nc];
            // The first output index, or any IceOption below 3, uses control settings; otherwise
            // stored results are read.
            if (timeIdx == 0 || (m_model.TempModule.ControlData.Ice.IceOption < 3))
            {
                var time_use = time;
                // A negative time means only an index was given, so the time is taken from the
                // stored list when the index falls within it.
                if (time < 0.0d)
                {
                    if (m_model.Results.Times == null)
                        m_model.Results.ReadTimes();
                    if (((m_model.Results.Times != null) && (m_model.Results.Times.Length > 0)) &&
                    (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double)timeIdx, 0.0d, (double)(m_model.Results.Times.Length - 1))))
                        time_use = m_model.Results.Times[timeIdx];
                }

                GetIceThickness(time_use);
                float[] iceThickness = m_model.IceModule.IceThickness;
                if (iceThickness != null)
                {

                    for (int i = 0; i < nc; i++)
                    {
                        vi = (cellIdx == null) ? i : cellIdx[i];
                        // The IceThmn test needs IceOption 3 or above, which in this branch holds
                        // only at index 0. With options 1 and 2, any thickness, NaN included,
                        // passes through unchanged. Example: with option 3 and IceThmn 0.01, a
                        // thickness of 0.004 becomes NaN; with option 1 the same cell shows 0.004.
                        trgt[i] = (depth[i] <= m_model.HOFF ||
                                 ((m_model.TempModule.ControlData.Ice.IceOption >= 3) && (iceThickness[vi] < m_model.TempModule.ControlData.Ice.IceThmn))) ? float.NaN : iceThickness[vi];
                    }
                }
            }
            else
            {
                // Stored results give element [0][i][0] for requested cell i, matching depth[i].
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null)
                    return null;
                for (int i = 0; i < nc; i++)
                {
                    trgt[i] = (depth[i] <= m_model.HOFF ||
                           ((m_model.TempModule.ControlData.Ice.IceOption >= 3) && (values[0][i][0] < m_model.TempModule.ControlData.Ice.IceThmn))) ? float.NaN : values[0][i][0];
                }
            }

            return new[] { trgt };
        }
        /// <summary>
        /// Works like GetVerticallyAggregatedValues but takes depth from the caller instead of
        /// reading it. depth therefore needs one entry per requested cell, in request order.
        /// </summary>
        public float[][] GetPlanViewIceValues(double time, int timeIdx, FieldRequest lyrOpts, float[] depth, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            int vi;
            var thkice = new float[nc];

            if (timeIdx == 0 || (m_model.TempModule.ControlData.Ice.IceOption < 3))
            {
                var time_use = time;
                if (time < 0.0d)
                {
                    if (m_model.Results.Times == null)
                        m_model.Results.ReadTimes();
                    if (((m_model.Results.Times != null) && (m_model.Results.Times.Length > 0)) &&
                    (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double)timeIdx, 0.0d, (double)(m_model.Results.Times.Length - 1))))
                        time_use = m_model.Results.Times[timeIdx];
                }
                GetIceThickness(time_use);
                float[] iceThickness = m_model.IceModule.IceThickness;
                if (iceThickness != null)
                {
                    for (int i = 0; i < nc; i++)
                    {
                        vi = (cellIdx == null) ? i : cellIdx[i];
                        thkice[i] = (depth[i] <= m_model.HOFF ||
                                 ((m_model.TempModule.ControlData.Ice.IceOption >= 3) && (iceThickness[vi] < m_model.TempModule.ControlData.Ice.IceThmn))) ? float.NaN : iceThickness[vi];
                    }
                }
            }

            else
            {
                // Past the first index with option 3 or above, thickness comes from stored
                // results, and a null read gives null.
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null)
                    return null;
                for (int i = 0; i < nc; i++)
                {
                    thkice[i] = (depth[i] <= m_model.HOFF ||
                             ((m_model.TempModule.ControlData.Ice.IceOption >= 3) && (values[0][i][0] < m_model.TempModule.ControlData.Ice.IceThmn))) ? float.NaN : values[0][i][0];
                }
            }



            return new[] { thkice };
        }

        /// <summary>
        /// Builds a [cells][steps][1] array of thicknesses over the index range. timeIdxEnd comes
        /// back clamped to the stored times, and is lowered to the last filled step if the loop
        /// stops early.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] trgt = null;
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;
            float[][] results = null;

            // Only files opened here are closed at the end; a file the caller already had open
            // stays open.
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
            if (Times != null)
                timeIdxEnd = Math.Min(timeIdxEnd, Times.Length - 1);
            // Example: a begin of 3 and a clamped end of 7 give len 5. With no stored times, every
            // step uses StartTime.
            int len = timeIdxEnd - timeIdxBegin + 1;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref trgt, nc, len, 1);
            double time = (Times == null) ? m_model.JsonInputData.RunControl.Timing.StartTime : Times[timeIdxBegin];
            double endTime = (Times == null) ? m_model.JsonInputData.RunControl.Timing.EndTime : Times[timeIdxEnd];

            EVRALIX.Common.IODiagnostic.Instance.Reset(len);

            EVRALIX.Common.Utilities.isEscape = false;
            for (int s = 0; s < len; ++s)
            {
                timeIdx = timeIdxBegin + s;
                // On escape or a null step result, len and timeIdxEnd are cut back to the last
                // step filled.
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
        /// Shaped [1][cells][1]. Unlike the aggregated version, a null shared thickness array gives
        /// null here instead of zeros.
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
                if (time < 0.0d)
                {
                    if (m_model.Results.Times == null)
                        m_model.Results.ReadTimes();
                    if (((m_model.Results.Times != null) && (m_model.Results.Times.Length > 0)) &&
                    (EVRALIX.Common.Numerics.MathHelpers.IsBetween((double)timeIdx, 0.0d, (double)(m_model.Results.Times.Length - 1))))
                        time_use = m_model.Results.Times[timeIdx];
                }
                GetIceThickness(time_use);
                float[] iceThickness = m_model.IceModule.IceThickness;
                if (iceThickness == null)
                    return null;

                for (int i = 0; i < nc; i++)
                {
                    vi = (cellIdx == null) ? i : cellIdx[i];
                    trgt[0][i][0] = (depth[i] <= m_model.HOFF ||
                             ((m_model.TempModule.ControlData.Ice.IceOption >= 3) && (iceThickness[vi] < m_model.TempModule.ControlData.Ice.IceThmn))) ? float.NaN : iceThickness[vi];
                }
            }
            else
            {
                var values = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (values == null)
                    return null;
                for (int i = 0; i < nc; i++)
                {
                    trgt[0][i][0] = (depth[i] <= m_model.HOFF ||
                                 ((m_model.TempModule.ControlData.Ice.IceOption >= 3) && (values[0][i][0] < m_model.TempModule.ControlData.Ice.IceThmn))) ? float.NaN : values[0][i][0];
                }
            }

            return trgt;
        }

    }
}
