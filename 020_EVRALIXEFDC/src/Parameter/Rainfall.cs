/*
 * Presents computed rainfall as a single-class, single-layer parameter in millimetres per day,
 * with a valid minimum of 0. GetValues reads the stored rate for one time step from the
 * parameter's output and rescales it from m/s. GetTimeSeriesValues repeats this per step through
 * the inherited GetVerticallyAggregatedValues. It masks dry cells and opens and closes only the
 * output files that were not already open.
 */
using System;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Common;
using System.Linq;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EFDC.Parameter
{
    public class Rainfall : WaterColumn
    {

        public Rainfall(Model model) : base(model, Parameters.P520_Rainfall_Computed)
        {
            Name = "Rainfall (Computed)";
            Desc = "Rainfall (Computed)";
            Abbr = "RNF";
            Group = EVRALIX.Common.Enums.Group.G900_CustomComputedParameters;

            m_NC = 1;
            m_NK = 1;
            // The first unit is mm/day, which matches the factor used in GetValues.
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.UnitSpeedMillimeterPerDay(), new UnitSpeedInchPerDay() };
            m_ValidMin = 0;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Shows a warning dialog and returns null when there is no output. Otherwise it reads
        /// class 0 at the resolved step and multiplies each cell by 86,400,000. For example, 2e-8
        /// m/s becomes 1.728 mm/day.
        /// </summary>
        public override float[][][] GetValues(Double time, Int32 timeIdx, int[] cellIdx = null)
        {
            var nCell = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without outout.", "EEMS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }
            float[][][] values = null;
            timeIdx = GetTimeIdx(time, timeIdx);
            values = m_out.ReadData(ID, timeIdx, cellIdx);
            if (values != null)
            {
                for (var ci = 0; ci < nCell; ci++)
                    for (var k = 0; k < m_NK; k++)
                        values[0][ci][k] *= (float)(24 * 3600 * 1000); //convert m/s to mm/day
            }
            return values;
        }

        /// <summary>
        /// Returns a cell x time x 3 array in which column 0 holds the rate and all columns become
        /// NaN for a dry cell. cellIdx must be non-null. timeIdxEnd is clamped to the stored times
        /// and, when the loop stops early, set to the last loaded step. The array keeps its full
        /// allocated length, so the caller should rely on timeIdxEnd.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(Int32 timeIdxBegin, ref Int32 timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without outout.", "EEMS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }
            float[][][] values = null;
            var nCell = cellIdx.Length;
            int iC;
            float[][] WSWC = null;
            float[] depth = null;
            float depth_;
            var WS = m_model.Results.OutputWS; //Output for cell information
            var times = m_model.GetTimes(ID);
            // Example: 10 stored times and a requested end of 20 give an end of 9; with begin 0,
            // that is 10 steps.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            var nTimes = timeIdxEnd - timeIdxBegin + 1;
            var timeb = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            var timen = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            ArrayResize.Resize3D(ref values, nCell, nTimes, 3);
            // Each file's prior open state is saved, so that only files opened by this call are
            // closed afterwards.
            bool oIsOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null)
                if (!oIsOpen)
                    m_out.Open();
            bool wsIsOpen = WS != null ? WS.IsOpened : false;
            if (WS != null)
                if (!wsIsOpen)
                    WS.Open();
            IODiagnostic.Instance.Reset(nTimes);
            // Resets the shared escape flag so that an earlier cancel does not stop this read.
            Utilities.isEscape = false;
            for (int ti = 0; ti < nTimes; ti++)
            {
                var timeIdx = timeIdxBegin + ti;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // Escape, missing depth or missing values each stop the loop, and timeIdxEnd
                    // then points to the step before.
                    nTimes = ti;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                timeb = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                depth = m_model.Results.GetWaterDepth(timeb, timeIdx, cellIdx);
                if (depth == null)
                {
                    nTimes = ti;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                //GET VALUES
                WSWC = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                if (WSWC == null)
                {
                    nTimes = ti;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                for (var nc = 0; nc < nCell; nc++)
                {
                    iC = cellIdx == null ? nc : cellIdx[nc];
                    var c = m_model.Grid.Cells[iC];
                    depth_ = depth != null ? depth[nc] : 0;
                    values[nc][ti][0] = WSWC[0][nc];
                    // A depth at or below HOFF marks the cell dry, so each column of that row
                    // becomes NaN.
                    for (var k = 0; k < values[nc][ti].Length; k++)
                        if (depth_ <= m_model.HOFF)
                            values[nc][ti][k] = float.NaN;
                }
                IODiagnostic.Instance.UpdateProgress(nTimes, ti, timeb, timen);
            }
            //Close if was not open  
            if (m_out != null)
                if (!oIsOpen)
                    m_out.Close();
            if (WS != null)
                if (!wsIsOpen)
                    WS.Close();
            return values;
        }
    }
}
