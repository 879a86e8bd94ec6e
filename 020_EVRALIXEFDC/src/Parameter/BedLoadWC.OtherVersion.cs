/*
 * Reports total bed load per cell as a magnitude built from the X and Y bed-load components in the
 * water-column output. GetVerticallyAggregatedValues reads both components for one time index and,
 * for each cell, sums the vector length over the sediment classes. GetTimeSeriesValues walks a
 * range of time indices and copies each step into a [cell][time][layer] array. It opens the
 * water-column and water-surface outputs only when they are closed, closes only those it opened,
 * and trims timeIdxEnd by reference when loading stops early.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed load WC
    /// </summary>
    public class BedLoadWC : BedSediment
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model for the parameter</param>
        public BedLoadWC(Model model)
            : base(model, Parameters.Bed_Load)
        {
            Name = "Bedload";
            Desc = "Total Bed Load";
            Abbr = "";
            m_editable = true;

            m_NC = 1;
            m_units = new Units[] { new UnitMassFluxGramPerSec(), new UnitMassFluxGramPerSec() };

            m_ValidMax = 50;
            m_out = model.Results.OutputWC;

        }
        /// <summary>
        /// Gets the aggregated values
        /// </summary>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="lyrOpts">Layer options (aggregation)</param>
        /// <param name="cellIdx">Cell index</param>
        /// <returns>Agreegated values for ags times and cells (time, cell)</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // LC is the number of values returned: every grid cell when cellIdx is null, otherwise
            // one per requested index, in that order.
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] val = ArrayResize.New<float>(1, LC);
            // Index 0 and negative indices skip every read, so val comes back exactly as
            // ArrayResize.New allocated it; this is what GetTimeSeriesValues gets for t = 0.
            if (timeIdx > 0)
            {
                float[] wDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                // Results are indexed [class][cell][layer]; only layer 0 of each class is used
                // below.
                float[][][] valsX = m_out.ReadData(Parameters.Bed_LoadX, timeIdx, cellIdx);
                float[][][] valsY = m_out.ReadData(Parameters.Bed_LoadY, timeIdx, cellIdx);
                // A missing X or Y component yields null, which makes GetTimeSeriesValues stop at
                // that step.
                if (valsX == null || valsY == null) return null;
               
                for (int c = 0; c < LC; c++)
                {
                    for (int k = 0; k < m_model.NSED; k++)
                    {
                        // Magnitude per class, summed over classes: X = 3 and Y = 4 give 5 for one
                        // class, and a second class with X = 0 and Y = 2 brings the cell to 7.
                        val[0][c] +=(float)Math.Sqrt(Math.Pow(valsX[k][c][0],2)+ Math.Pow(valsY[k][c][0],2));
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Gets a series of data
        /// </summary>
        /// <param name="timeIdxBegin">Beginning time index</param>
        /// <param name="timeIdxEnd">End time index</param>
        /// <param name="lyrOpts">Layer oprions</param>
        /// <param name="m_diag">Diagnostic with progress indicator</param>
        /// <returns>[Cell][Time][Layer] grid of cells at given times and layers</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without output.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            float[][][] TS = null;
            int C, t;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] val = null;
            float[] depth = null;
            float depC;
            OutputWS ws = m_model.Results.OutputWS;
            double[] times = m_model.GetTimes(this.ID, false, null);
            // Clamps the end to the last available time: with 10 output times and timeIdxEnd = 20
            // it becomes 9, and the caller's variable sees the change.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int NT = timeIdxEnd - timeIdxBegin + 1; // Number of time entries available
            ArrayResize.Resize3D<float>(ref TS, LC, NT, 3); // [Grid1D][Time][Layer]
            double Time = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double m_MainTEND = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

            // Remembers whether the output was already open so that only a file opened here is
            // closed at the end.
            bool isOpened = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpened)
            {
                m_out.Open(false);
            }

            bool isOpenedWS = ws != null && ws.IsOpened;
            if (ws != null && !isOpenedWS)
            {
                ws.Open(false);
            }

            if (m_diag != null) m_diag.Reset(NT);
            Utilities.isEscape = false;
            for (int n = 0; n < NT; n++)
            {
                t = timeIdxBegin + n;
                // On escape, NT and timeIdxEnd are cut back to the last step fully loaded; TS
                // keeps its allocated size and later time entries are left unwritten.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    NT = n;
                    timeIdxEnd = t - 1;
                    break;
                }
   
                Time = times == null ? m_model.Timing.TBEGIN : times[t];
                depth = m_model.Results.GetWaterDepth(Time, t,cellIdx);
                if (depth == null)
                {
                    NT = n;
                    timeIdxEnd = t - 1;
                    break;
                }

                // Time -1 makes the aggregation work from index t directly; with t = 0 it returns
                // the unread row described in that method.
                val = GetVerticallyAggregatedValues(-1, t, lyrOpts, cellIdx);
                if (val == null)
                {
                    NT = n;
                    timeIdxEnd = t - 1;
                    break;
                }
                for (int c = 0; c < LC; c++)
                {
                    C = cellIdx == null ? c : cellIdx[c];
                    Cell grd = m_model.Grid.Cells[C];
                    depC = depth != null ? depth[c] : 0;
                    TS[c][n][0] = val[0][c];
                }
                if (m_diag != null) m_diag.UpdateText(NT, n, Time, m_MainTEND);
            }
            if (m_out != null && !isOpened) m_out.Close();
            if (ws != null && !isOpenedWS) ws.Close();
            return TS;
        }
    }
}
