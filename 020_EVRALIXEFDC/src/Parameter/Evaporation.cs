/*
 * Presents computed evaporation as a single-class, single-layer parameter in millimetres per day,
 * with a valid minimum of 0. GetValues reads the stored rate for one time step from the
 * parameter's output and rescales it from m/s. GetTimeSeriesValues loops over steps through the
 * inherited GetVerticallyAggregatedValues. It opens the output files it needs, masks dry cells,
 * and closes only the files it opened.
 */
using System;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EFDC.Parameter
{
    public class Evaporation : WaterColumn
    {
        public Evaporation(Model model) : base(model, Parameters.P521_Evap_Computed)
        {

            Name = "Evaporation (Computed)";
            Desc = "Evaporation (Computed)";
            Abbr = "EVP";
            Group = EVRALIX.Common.Enums.Group.G900_CustomComputedParameters;

            m_NC = 1;
            m_NK = 1;
            // The first unit is mm/day, which matches the scale applied in GetValues.
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.UnitSpeedMillimeterPerDay(), new UnitSpeedInchPerDay() };
            m_ValidMin = 0;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Shows a warning dialog and returns null when the parameter has no output. Otherwise it
        /// reads the step and multiplies class 0 in each cell by 86,400,000. For example, 1e-8 m/s
        /// becomes 0.864 mm/day.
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
        /// Builds a cell x time x 3 array, but only column 0 is filled at each step; a dry cell
        /// gets NaN in all three columns. cellIdx must be non-null, since its length is read
        /// directly. timeIdxEnd is passed by ref: it is clamped to the last stored time and, on an
        /// early stop, lowered to the last loaded step. The array is not shrunk, so only rows up to
        /// that index hold loaded values.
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
            float[][] waterDZ = null;
            float[] depth = null;
            float depth_;
            var WS = m_model.Results.OutputWS; //Output for cell information
            var times = m_model.GetTimes(ID);
            // Example: with 10 stored times, a requested end of 15 becomes 9, and a begin of 3
            // then gives 7 steps.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            var nTimes = timeIdxEnd - timeIdxBegin + 1;
            var time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            ArrayResize.Resize3D(ref values, nCell, nTimes, 3);
            var timen = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            // Records whether each file was already open, so that only the files opened here are
            // closed at the end.
            bool oIsOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null)
                if (!oIsOpen)
                    m_out.Open();
            bool wsIsOpen = WS != null ? WS.IsOpened : false;
            if (WS != null)
                if (!wsIsOpen)
                    WS.Open();
            IODiagnostic.Instance.Reset(nTimes);
            // Clears any earlier escape request so it cannot cancel this load.
            Utilities.isEscape = false;
            for (int ti = 0; ti < nTimes; ti++)
            {
                var timeIdx = timeIdxBegin + ti;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // Escape, missing depth or missing values each end the load at the previous
                    // step.
                    nTimes = ti;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                if (depth == null)
                {
                    nTimes = ti;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                //GET VALUES
                waterDZ = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                if (waterDZ == null)
                {
                    nTimes = ti;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                for (var nc = 0; nc < nCell; nc++)
                {
                    depth_ = depth != null ? depth[nc] : 0;
                    values[nc][ti][0] = waterDZ[0][nc];
                    for (var k = 0; k < values[nc][ti].Length; k++)
                        if (depth_ <= m_model.HOFF)
                            values[nc][ti][k] = float.NaN;
                }
                IODiagnostic.Instance.UpdateProgress(nTimes, ti, time, timen);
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
