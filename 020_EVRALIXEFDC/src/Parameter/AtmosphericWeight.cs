/*
 * Exposes per-cell station weighting factors from the atmospheric map. ApplyRequest stores the
 * station and block chosen by a request, and the snapshot and series readers use them later, so it
 * must run first. Block times form a 2×T array: row 0 holds start times and row 1 holds end times.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class AtmosphericWeight : Parameter
    {
        /// <summary>
        /// Passed to Weights. Describe reads 0 as the total and n as ASER[n-1].
        /// </summary>
        public int StationId = 0;
        /// <summary>
        /// -1 means the block is chosen by time; any other value fixes the block index.
        /// </summary>
        public int BlockTimeIdex = -1;

        public AtmosphericWeight(Model model) : base(model, Parameters.AtmWeight)
        {
            Name = "Weighting Factor";
            Desc = "Station Weight Factor";
            Abbr = "";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                    new UnitDimensionless(),
                    new UnitDimensionless()
            };

            ViewOpt = VIEW_2DH | VIEW_3D;
            if (m_model.AtmModule != null && m_model.AtmModule.AtmMap != null && m_model.AtmModule.AtmMap.TimeCount < 2)
            {
                ViewOpt = VIEW_2DH | VIEW_3D;
            }
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var vals = new float[1][];
            // With fewer than two stations, every cell gets weight 1.
            if (m_model.AtmModule.NASER < 2)
            {
                vals[0] = ArrayResize.Assign(m_model.Grid.LC, 1f);
            }
            else
            {
                if (BlockTimeIdex == -1)
                {
                    var blockTimes = m_model.AtmModule.AtmMap.Times;
                    if (blockTimes == null || blockTimes.GetLength(0) != 2 || blockTimes.GetLength(1) < 1)
                        return null;

                    int T = blockTimes.GetLength(1);
                    // The first block whose inclusive range holds the time wins, e.g. blocks
                    // [0,10] and [10,20] at time 10 give block 0. If no block matches, the result
                    // is null.
                    for (int i = 0; i < T; i++)
                    {
                        if (time >= blockTimes[0, i] && time <= blockTimes[1, i])
                        {
                            vals[0] = m_model.AtmModule.AtmMap.Weights(i, StationId);
                            break;
                        }
                    }
                }
                else
                {
                    vals[0] = m_model.AtmModule.AtmMap.Weights(BlockTimeIdex, StationId);
                }
                if (vals[0] == null) return null;
            }

            return vals;
        }
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] results = null;
            // Without a cell list, the series covers every grid cell.
            int L = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int colIdx;
            float[] vals = null;
            double time;
            double time_all = m_model.JsonInputData.RunControl.Timing.EndTime;

            // Opens output only if it was closed, and closes it at the end only in that case, so a
            // caller's open handle stays open.
            bool isOpened = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpened) m_out.Open();
            timeIdxEnd = m_out?.Times != null ? Math.Min(timeIdxEnd, m_out.Times.Length - 1) : timeIdxEnd;
            int NT = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D(ref results, L, NT, 1);

            IODiagnostic.Instance.Reset(NT);
            EVRALIX.Common.Utilities.isEscape = false;
            for (int i = 0; i < NT; i++)
            {
                colIdx = timeIdxBegin + i;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    NT = i;
                    timeIdxEnd = colIdx - 1;
                    break;
                }
                // Without an output file, every step uses the run start time.
                time = m_out != null ? m_out.Times[colIdx] : m_model.JsonInputData.RunControl.Timing.StartTime;
                vals = null;

                var blockTimes = m_model.AtmModule.AtmMap.Times;
                // Missing or malformed block times end the series at the previous step.
                if (blockTimes == null || blockTimes.GetLength(0) != 2 || blockTimes.GetLength(1) < 1)
                {
                    NT = i;
                    timeIdxEnd = colIdx - 1;
                    break;
                }

                int T = blockTimes.GetLength(1);
                for (int j = 0; j < T; j++)
                {
                    if (time >= blockTimes[0, j] && time <= blockTimes[1, j])
                    {
                        vals = m_model.AtmModule.AtmMap.Weights(j, StationId);
                        break;
                    }
                }
                // A step whose time lies in no block ends the series at the previous step.
                if (vals == null)
                {
                    NT = i;
                    timeIdxEnd = colIdx - 1;
                    break;
                }
                for (int k = 0; k < L; k++)
                {
                    // Row k maps to cell cellIdx[k], because vals is indexed by cell.
                    results[k][i][0] = vals[cellIdx == null ? k : cellIdx[k]];
                }
                IODiagnostic.Instance.UpdateProgress(NT, i, time, time_all);
            }

            if (m_out != null && !isOpened) m_out.Close();
            return results;
        }

        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            // Keeps the base handling and then records the station and block that the getters
            // read.
            var lyrOpt = base.ApplyRequest(request);
            StationId = request.StationId;
            BlockTimeIdex = request.BlockTimeId;
            return lyrOpt;
        }
        public override FieldDescription Describe(FieldRequest request)
        {
            // Station 0 is named Total Weight; station 2, for example, names ASER[1].
            var statName = request.StationId == 0 ? "Total Weight" : m_model.AtmModule.ASER[request.StationId - 1].Name;
            var name = "Atm Weight: " + statName;

            // A time range is appended only for a fixed block whose start and end differ, e.g. ",
            // Time 0-3 ".
            if (request.BlockTimeId >= 0 && m_model.AtmModule.AtmMap.Times[0, request.BlockTimeId] != m_model.AtmModule.AtmMap.Times[1, request.BlockTimeId])
            {
                name += string.Format(", Time {0}-{1} ", m_model.AtmModule.AtmMap.Times[0, request.BlockTimeId], m_model.AtmModule.AtmMap.Times[1, request.BlockTimeId]);
            }
            // The with expression copies the base description, changing only Name.
            return base.Describe(request) with { Name = name };
        }
    }
}
