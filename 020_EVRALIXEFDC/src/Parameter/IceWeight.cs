/*
 * Supplies per-cell ice station weighting factors from IceModule.IceMap. IceMap.Times holds one
 * [start, end] column per time block, and the weights are looked up by block and station. With
 * fewer than two ice time series every cell weighs 1. The block is either fixed through
 * BlockTimeIdex or found by time, and Describe builds a display name from the station and the
 * block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class IceWeight : Parameter
    {
        public int StationId;
        /// <summary>
        /// -1 means no fixed block, so the block is chosen by time.
        /// </summary>
        public int BlockTimeIdex = -1;
        public IceWeight(Model model) : base(model, Parameters.IceWeight)
        {
            Name = "Weighting Factor";
            Desc = "Station Weight Factor";
            Abbr = "";
            Group = Group.ICE;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;

        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var trgt = new float[1][];
            if (m_model.TempModule.ControlData.Ice.NumberOfTimeSeries < 2)
                trgt[0] = EVRALIX.Common.SystemHelpers.ArrayResize.Assign(m_model.Grid.LC, 1.0f);
            else
            {
                if (this.BlockTimeIdex == -1)
                {

                    var times = m_model.IceModule.IceMap.Times;
                    // Times must have exactly two rows, start and end, and at least one block
                    // column.
                    if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1)
                        return null;
                    var numBlocks = times.GetLength(1);
                    for (int i = 0; i < numBlocks; ++i)
                    {
                        // Bounds are inclusive and the first matching block wins. For example,
                        // blocks [0,10] and [10,20] at time 10 pick block 0. A time in no block
                        // leaves trgt[0] null, and the method returns null.
                        if (time >= times[0, i] && time <= times[1, i])
                        {
                            trgt[0] = m_model.IceModule.IceMap.Weights(i, lyrOpts.StationId);
                            break;
                        }
                    }
                }
                else
                    trgt[0] = m_model.IceModule.IceMap.Weights(this.BlockTimeIdex, lyrOpts.StationId);

                if (trgt[0] == null)
                    return null;
            }

            return trgt;
        }

        /// <summary>
        /// Builds a [cells][steps][1] array of weights, with each step's time taken from
        /// m_out.Times or from StartTime. Unlike GetVerticallyAggregatedValues, every step searches
        /// the blocks by time, whatever NumberOfTimeSeries or BlockTimeIdex hold. A step with no
        /// block ends the series there.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] trgt = null;
            int nc = (int)((cellIdx == null) ? m_model.Grid.LC : cellIdx.Length);
            int timeIdx;
            float[] results = null;
            double time, endTime = m_model.JsonInputData.RunControl.Timing.EndTime;

            bool bWCopened = (m_out != null) ? m_out.IsOpened : false;
            if ((m_out != null) && (!bWCopened))
                m_out.Open();

            timeIdxEnd = (m_out != null && m_out.Times != null) ? Math.Min(timeIdxEnd, (int)((int)m_out.Times.Length - 1)) : timeIdxEnd;
            int len = (int)(timeIdxEnd - timeIdxBegin + 1);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref trgt, nc, len, 1);

            EVRALIX.Common.IODiagnostic.Instance.Reset(len);
            EVRALIX.Common.Utilities.isEscape = false;
            for (int s = 0; s < len; ++s)
            {
                timeIdx = (int)(timeIdxBegin + s);
                if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                {
                    len = s;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                time = (m_out != null) ? m_out.Times[timeIdx] : m_model.JsonInputData.RunControl.Timing.StartTime;
                results = null;

                var times = m_model.IceModule.IceMap.Times;
                if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1)
                {
                    len = s;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                var numBlocks = times.GetLength(1);
                for (int i = 0; i < numBlocks; ++i)
                {
                    if (time >= times[0, i] && time <= times[1, i])
                    {
                        results = m_model.IceModule.IceMap.Weights(i, lyrOpts.StationId);
                        break;
                    }
                }
                if (results == null)
                {
                    len = s;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                for (int c = 0; c < nc; ++c)
                    trgt[c][s][0] = results[(cellIdx == null) ? c : cellIdx[c]];


                EVRALIX.Common.IODiagnostic.Instance.UpdateProgress(len, s, time, endTime, true);
            }
            if ((m_out != null) && (!bWCopened))
                m_out.Close();

            return trgt;
        }


        public override EVRALIX.EFDC.FieldData.FieldDescription Describe(EVRALIX.EFDC.FieldData.FieldRequest request)
        {
            // StationId 0 names the total. Station n reads ISER[n-1], so station 2 shows the name
            // of the second series.
            string name1 = (request.StationId == 0) ? "Total Weight" : m_model.IceModule.ISER[request.StationId - 1].Name;
            string name = "Ice Weight: " + name1;
            // A time range is appended only for a fixed block whose start and end differ. For
            // example, start 0 and end 10 add ", Time 0-10 ".
            name += (request.BlockTimeId >= 0 && m_model.IceModule.IceMap.Times[0, request.BlockTimeId] != m_model.IceModule.IceMap.Times[1, request.BlockTimeId]) ?
                $", Time {m_model.IceModule.IceMap.Times[0, request.BlockTimeId]}-{m_model.IceModule.IceMap.Times[1, request.BlockTimeId]} " : "";
            // The with expression copies the base description and replaces only Name.
            return base.Describe(request) with
            {
                Name = name
            };

        }
    }
}
