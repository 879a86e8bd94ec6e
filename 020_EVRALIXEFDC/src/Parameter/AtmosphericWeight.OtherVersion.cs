/*
 * Serves the per-cell weighting factors of one atmospheric station, read from the atmospheric
 * map's block-time weights, as a dimensionless 2D plan and 3D parameter. StationId picks the
 * station, and BlockTimeIdex either pins one block or, at -1, asks for the block whose start-end
 * window in the map's Times holds the requested time. GetVerticallyAggregatedValues serves one
 * time, GetTimeSeriesValues repeats the time search for each output time, and BuildLayer2DH names
 * the layer after the station and the block window.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class AtmosphericWeight : Parameter
    {
        /// <summary>
        /// Station whose weights are read; for the layer name 0 means the total weight and n &gt; 0
        /// means the station at ASER index n-1.
        /// </summary>
        public int StationId;
        /// <summary>
        /// Block index used directly when not -1; -1 makes GetVerticallyAggregatedValues look the
        /// block up by time.
        /// </summary>
        public int BlockTimeIdex = -1;

        public AtmosphericWeight(Model model) : base(model, Parameters.AtmWeight)
        {
            Name = "Weighting Factor";
            Desc = "Station Weight Factor";
            Abbr = "";
            Group = Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;

            if (m_model.AtmModule != null && m_model.AtmModule.AtmMap != null && m_model.AtmModule.AtmMap.TimeCount < 2)
            {
                ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
            }
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            var aggValues = new float[1][];
            // With fewer than two stations every one of the LC entries gets weight 1.0, whatever
            // cellIdx holds.
            if (m_model.NASER < 2)
            {
                aggValues[0] = ArrayResize.Assign<float>(m_model.Grid.LC, 1.0f);
            }
            else
            {
                if (BlockTimeIdex == -1)
                {
                    // --- Loop the block time interval to match the submitted time
                    var times = m_model.AtmModule.AtmMap.Times;
                    // Times must be a two-row table, row 0 holding block starts and row 1 block
                    // ends, with at least one column; any other shape returns null.
                    if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1) return null;
                    var n = times.GetLength(1);
                    for (int i = 0; i < n; i++)
                    {
                        // Bounds are inclusive and the first matching block wins, so blocks [0,10]
                        // and [10,20] give block 0 for time 10. If no block matches, the row stays
                        // null and null is returned below.
                        if (time >= times[0, i] && time <= times[1, i])
                        {
                            aggValues[0] = m_model.AtmModule.AtmMap.Weights((long)i, StationId);
                            break;
                        }
                    }
                }
                else
                {
                    aggValues[0] = m_model.AtmModule.AtmMap.Weights(BlockTimeIdex, StationId);
                }
                if (aggValues[0] == null) return null;
            }
            return aggValues;
        }

        /// <summary>
        /// Builds a cells × steps × 1 array of weights, one step per output time from timeIdxBegin
        /// to timeIdxEnd. The stop conditions can shorten the series, and the caller learns the
        /// last filled step through the ref timeIdxEnd.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] timeSeriesValues = null;
            int m = cellIdx == null ? m_model.Grid.LC : cellIdx.Length, n;
            float[] values = null;
            double time;
            double tend = m_model.Timing.TEND;
            // The output file is opened only if it was closed, and closed again at the end, so a
            // handle the caller already holds stays open.
            bool isOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpen) m_out.Open();
            // The end index is clamped to the last output time: for example, a request for 0..50
            // against 31 times gives timeIdxEnd 30 and nTime 31.
            timeIdxEnd = m_out?.Times != null ? Math.Min(timeIdxEnd, m_out.Times.Length - 1) : timeIdxEnd;
            int nTime = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D<float>(ref timeSeriesValues, m, nTime, 1);
            if (m_diag != null) m_diag.Reset(nTime);
            Utilities.isEscape = false;
            for (int j = 0; j < nTime; j++)
            {
                n = timeIdxBegin + j;
                // Escape stops at the current step and sets timeIdxEnd to the previous one; the
                // array keeps its allocated length, so later steps stay zero.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTime = j;
                    timeIdxEnd = n - 1;
                    break;
                }

                // Without an output file every step uses the model begin time and so repeats the
                // same block.
                time = m_out != null ? m_out.Times[n] : m_model.Timing.TBEGIN;
                values = null;
                var times = m_model.AtmModule.AtmMap.Times;
                if (times == null || times.GetLength(0) != 2 || times.GetLength(1) < 1)
                {
                    nTime = j;
                    timeIdxEnd = n - 1;
                    break;
                }
                var k = times.GetLength(1);
                // Here the block is always found by time, ignoring BlockTimeIdex, and the shortcut
                // for fewer than two stations is not applied.
                for (int i = 0; i < k; i++)
                {
                    if (time >= times[0, i] && time <= times[1, i])
                    {
                        values = m_model.AtmModule.AtmMap.Weights(i, StationId);
                        break;
                    }
                }
                // A step whose time lies in no block ends the series at the previous step.
                if (values == null)
                {
                    nTime = j;
                    timeIdxEnd = n - 1;
                    break;
                }

                // The weights are indexed by model cell, so with a cell list entry i takes the
                // weight of cell cellIdx[i].
                for (int i = 0; i < m; i++) timeSeriesValues[i][j][0] = values[cellIdx == null ? i : cellIdx[i]];

                if (m_diag != null) m_diag.UpdateText(nTime, j, time, tend);
            }
            if (m_out != null && !isOpen) m_out.Close();
            return timeSeriesValues;
        }

        /// <summary>
        /// After the base layer is built, this copies the station and block from the layer options.
        /// Unless the user renamed the layer, it is named "Atm Weight: " followed by "Total Weight"
        /// or the station's name.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null)
            {
                layer.StationId = lyrOpts.StationId;
                layer.BlockTimeId = lyrOpts.BlockTimeId;
                if (!layer.IsUserChanged)
                {
                    string workWin = StationId == 0 ? "Total Weight" : m_model.AtmModule.ASER[StationId - 1].Name;
                    var namePadding = "Atm Weight: " + workWin;
                    // A block time is appended only when BlockTimeId is 0 or more and the block's
                    // start differs from its end; a block from 5 to 5 gets no suffix.
                    if (lyrOpts.BlockTimeId >= 0 && m_model.AtmModule.AtmMap.Times[0, lyrOpts.BlockTimeId] != m_model.AtmModule.AtmMap.Times[1, lyrOpts.BlockTimeId])
                        namePadding += $", Time {m_model.AtmModule.AtmMap.Times[0, lyrOpts.BlockTimeId]}-{m_model.AtmModule.AtmMap.Times[1, lyrOpts.BlockTimeId]} ";
                    layer.Name = namePadding;
                }                
            }
        }
    }
}
