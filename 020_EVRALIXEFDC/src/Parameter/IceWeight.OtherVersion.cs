/*
 * Supplies per-cell ice station weighting factors taken from the ice module's map. A block of the
 * map is chosen either by the fixed BlockTimeIdex or by finding the time window that contains the
 * requested time, and the station comes from the layer options. GetTimeSeriesValues repeats the
 * window search for each output time. BuildLayer2DH names the map layer after the station and the
 * block.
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
    public class IceWeight : Parameter
    {
        public int StationId;
        /// <summary>
        /// A value of -1 means the time windows are searched; any other value is used directly as
        /// the block index.
        /// </summary>
        public int BlockTimeIdex = -1;
        public IceWeight(Model model) : base(model, Parameters.IceWeight)
        {
            Name = "Weighting Factor";
            Desc = "Station Weight Factor";
            Abbr = "";
            Group = EVRALIX.EFDC.Group.Thermal;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        public override float[][] GetVerticallyAggregatedValues(
            double time,
            int timeIdx,
            LayerOptions lyrOpts,
            int[] cellIdx = null)
        {
            float[][] values = new float[1][];
            // With NISER below 2, every cell gets weight 1 and the map is not consulted.
            if (m_model.NISER < 2)
            {
                values[0] = ArrayResize.Assign(m_model.Grid.LC, 1.0f);
            }
            else
            {
                if (BlockTimeIdex == -1)
                {
                    var times = m_model.IceModule.IceMap.Times;
                    // The window table must have two rows, start times then end times, with at
                    // least one column; otherwise the call returns null.
                    if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1)
                    {
                        return null;
                    }
                    int rows = times.GetLength(1);
                    for (var i = 0; i < rows; i++)
                    {
                        // Windows include both of their ends, and the first match wins. Example:
                        // with windows [0,10] and [10,20], time 10 picks block 0, while time 25
                        // matches none and leaves values[0] null.
                        if (time >= times[0, i] && time <= times[1, i])
                        {
                            values[0] = m_model.IceModule.IceMap.Weights(i, lyrOpts.StationId);
                            break;
                        }
                    }
                }
                else
                {
                    values[0] = m_model.IceModule.IceMap.Weights(BlockTimeIdex, lyrOpts.StationId);
                }
                // If no window matches, or the map has no weights for that block and station, the
                // call returns null.
                if (values[0] == null)
                {
                    return null;
                }
            }
            return values;
        }

        /// <summary>
        /// Fills a [cell][step][0] array one time index at a time and reports through timeIdxEnd
        /// the last index loaded. Unlike the single-time method, it always searches the windows,
        /// whatever BlockTimeIdex and NISER hold.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] values = null;
            int C = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeStep;
            float[] temp = null;
            double t;
            double tEnd = m_model.Timing.TEND;

            // The output file is closed at the end only if it was opened here.
            var isOpened = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !isOpened)
            {
                m_out.Open(false);
            }

            // Without an output file the end index is kept as given.
            timeIdxEnd = m_out != null && m_out.Times != null ? Math.Min(timeIdxEnd, m_out.Times.Length - 1) : timeIdxEnd;
            int N = timeIdxEnd - timeIdxBegin + 1;

            ArrayResize.Resize3D(ref values, C, N, 1);

            if (m_diag != null)
            {
                m_diag.Reset(N);
            }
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
                // Each step's time selects its block. Weights are full-grid, so a cell subset
                // is read at its grid cell index.
                t = m_out != null ? m_out.Times[timeStep] : m_model.Timing.TBEGIN;
                temp = null;

                var times = m_model.IceModule.IceMap.Times;
                // The window table is checked on every step, and a bad table ends the series the
                // same way a cancel does.
                if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1)
                {
                    N = timeId;
                    timeIdxEnd = timeStep - 1;
                    break;
                }
                int rows = times.GetLength(1);

                for (var i = 0; i < rows; i++)
                {
                    if (t >= times[0, i] && t <= times[1, i])
                    {
                        temp = m_model.IceModule.IceMap.Weights(i, lyrOpts.StationId);
                        break;
                    }
                }

                // A step whose time lies in no block ends the series at the previous step.
                if (temp == null)
                {
                    N = timeId;
                    timeIdxEnd = timeStep - 1;
                    break;
                }
                for (var cellId = 0; cellId < C; cellId++)
                {
                    values[cellId][timeId][0] = temp[cellIdx == null ? cellId : cellIdx[cellId]];
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(N, timeId, t, tEnd, true);
                }
            }
            if (m_out != null && !isOpened) m_out.Close();

            return values;
        }
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            if (layer != null)
            {
                layer.StationId = lyrOpts.StationId;
                layer.BlockTimeId = lyrOpts.BlockTimeId;

                // A name the user has changed is kept.
                if (layer.IsUserChanged == false)
                {
                    // StationId 0 means the total weight; any other id is a one-based index into
                    // ISER.
                    string temp = lyrOpts.StationId == 0 ? "Total Weight" : m_model.IceModule.ISER[lyrOpts.StationId - 1].Name;
                    string tempName = "Ice Weight: " + temp;
                    // The time range is added only for a chosen block whose start and end differ.
                    // Example: station 2 with block 0 spanning 5 to 8 gives "Ice Weight: ", then
                    // the name of the second series, then ", Time 5-8 ".
                    if (lyrOpts.BlockTimeId >= 0 && m_model.IceModule.IceMap.Times[0, lyrOpts.BlockTimeId] != m_model.IceModule.IceMap.Times[1, lyrOpts.BlockTimeId])
                    {
                        tempName = tempName +
                            string.Format(", Time {0}-{1} ",
                                    m_model.IceModule.IceMap.Times[0, lyrOpts.BlockTimeId],
                                    m_model.IceModule.IceMap.Times[1, lyrOpts.BlockTimeId]);
                    }
                    layer.Name = tempName;
                }
            }
        }
    }
}
