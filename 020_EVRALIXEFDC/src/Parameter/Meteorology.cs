using System;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Represents a parameter for the evaporation component within water column analysis.
    /// </summary>
    public class Evaporation : WaterColumn
    {
        /// <summary>
        /// Initializes a new instance of the Evaporation class, setting up default properties and units for evaporation analysis.
        /// </summary>
        /// <param name="model">The model instance providing context for the evaporation analysis.</param>
        public Evaporation(Model model)
            : base(model, Parameters.Evaporation)
        {
            Name = "Evaporation (Computed)"; // Set the default name for the parameter.
            Desc = "Evaporation (Computed)"; // Set a descriptive name for the parameter.
            Abbr = "EVP"; // Set the abbreviation for the parameter.
            Group = Group.Atmospheric; // Set the parameter group as atmospheric.
            m_NC = 1; // Number of components is set to one, signifying a single evaporation value per location.
            // Evaporation is a single surface value, so there is one component and one layer.
            m_NK = 1;
            m_units = new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitSpeedMillimeterPerDay(),
                                                              new EVRALIX.Common.UnitConversion.UnitSpeedInchPerDay() };
            m_ValidMin = 0;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Retrieves evaporation values from model output for a specified time index and optional cell indices.
        /// </summary>
        /// <param name="time">The time used together with the time index to locate the output record.</param>
        /// <param name="timeIdx">The specific time index from which to fetch values.</param>
        /// <param name="cellIdx">An optional array specifying the indices of cells to fetch values for.</param>
        /// <returns>A three-dimensional array of evaporation values, adjusted for the appropriate units and time interval.</returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without output.", "EEMS",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            float[][][] res = null;
            timeIdx = GetTimeIdx(time, timeIdx);
            res = m_out.ReadData(ID, timeIdx, cellIdx);
            // One m/s equals 86,400,000 mm/day (1000 mm times 86,400 s); for example, 1e-8 m/s
            // becomes 0.864 mm/day. Only class 0, layer 0 is scaled.
            if (res != null) for (int i = 0; i < LC; i++) res[0][i][0] *= 86400000.0f; // Convert evaporation values from meters per second to millimeters per day.
            return res;
        }

        /// <summary>
        /// Retrieves a time series of evaporation values for specified range and layers, optionally indexed by specific cell indices.
        /// </summary>
        /// <param name="timeIdxBegin">The beginning index of the time series to retrieve.</param>
        /// <param name="timeIdxEnd">The ending index of the time series to retrieve, updated within the method to prevent exceeding bounds.</param>
        /// <param name="lyrOpts">Options regarding layer aggregation and specifics.</param>
        /// <param name="cellIdx">Array of cell indices to retrieve values for.</param>
        /// <param name="m_diag">Optional diagnostic object used to manage and report on the I/O operations progress.</param>
        /// <returns>A three-dimensional array of evaporation values over the time series and specified cells.</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx,
            IODiagnostic m_diag = null)
        {
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without output.", "EEMS",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            float[][][] res = null;
            // cellIdx must not be null here; its length sets the row count.
            int LC = cellIdx.Length;
            int timeIdx;
            float[][] vals = null;
            float[] waterDepth = null;
            float waterDepthTS;

            OutputWS outputWS = m_model.Results.OutputWS;

            double[] times = m_model.GetTimes(m_ID, false, null); // get output times to know end bounds and not to exceed it.
            // The end index is clamped to the last available output time, so asking for 500 steps
            // when there are 120 times gives an end of 119.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int timeseriesLength = timeIdxEnd - timeIdxBegin + 1;
            // Each cell gets three slots per time step, but only slot 0 is filled from data; the
            // others keep the value from Resize3D unless the NaN mask below sets them.
            ArrayResize.Resize3D<float>(ref res, LC, timeseriesLength, 3);

            double begTime = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double endTime = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

            // Files opened here are closed again at the end, while files that were already open
            // are left open for their owner.
            bool isOpenedOut = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpenedOut)
                m_out.Open(false);

            bool isOpenedOutWS = outputWS != null && outputWS.IsOpened;
            if (outputWS != null && !isOpenedOutWS)
                outputWS.Open(false);

            if (m_diag != null)
                m_diag.Reset(timeseriesLength);

            // The escape flag is cleared first so that an earlier cancel does not stop this load
            // at once.
            Utilities.isEscape = false;

            for (int t = 0; t < timeseriesLength; t++)
            {
                timeIdx = timeIdxBegin + t;
                if (Utilities.AskToESC(@"Loading Data") || Utilities.isEscape)
                {
                    // On cancel or a missing record, the length and the ref end index are cut to
                    // the last step that was read, though res keeps its first size.
                    timeseriesLength = t; // because we already have a loop for t <
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                begTime = times == null ? m_model.Timing.TBEGIN : times[timeIdx];
                waterDepth = m_model.Results.GetWaterDepth(begTime, timeIdx, cellIdx);
                if (waterDepth == null)
                {
                    timeseriesLength = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                // A time of -1 makes the lookup go by timeIdx alone.
                vals = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                if (vals == null)
                {
                    timeseriesLength = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                for (int c = 0; c < LC; c++)
                {
                    waterDepthTS = waterDepth != null ? waterDepth[c] : 0.0f;
                    res[c][t][0] = vals[0][c];
                    for (int i = 0; i < res[c][t].Length; i++)
                    {
                        // Cells at or below the dry depth HOFF get NaN in every slot, so dry steps
                        // appear as gaps rather than zeros.
                        if (waterDepthTS <= m_model.HOFF)
                            res[c][t][i] = float.NaN;
                    }
                }
                if (m_diag != null)
                    m_diag.UpdateText(timeseriesLength, t, begTime, endTime, true);
            }

            if (m_out != null && !isOpenedOut)
                m_out.Close();
            if (outputWS != null && !isOpenedOutWS)
                outputWS.Close();

            return res;
        }
    }

    /// <summary>
    /// Represents a parameter specifically for analyzing rainfall data within a water column model.
    /// </summary>
    public class Rainfall : WaterColumn
    {
        /// <summary>
        /// Initializes a new instance of the Rainfall class with specific model settings for rainfall analysis.
        /// </summary>
        /// <param name="model">The model instance containing the necessary context for rainfall analysis.</param>
        public Rainfall(Model model)
            : base(model, Parameters.Rainfall)
        {
            Name = "Rainfall (Computed)";
            Desc = "Rainfall (Computed)";
            Abbr = "RNF";

            Group = Group.Atmospheric;
            m_NC = 1;
            m_NK = 1;

            m_units = new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitSpeedMillimeterPerDay(),
                                                              new EVRALIX.Common.UnitConversion.UnitSpeedInchPerDay() };
            m_ValidMin = 0;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Retrieves the rainfall values from the model output at specified cells and time, converting the units from meters per second to millimeters per day.
        /// </summary>
        /// <param name="time">The simulation time used together with the time index to locate the output record.</param>
        /// <param name="timeIdx">The index of the time step to pull data from, which may be adjusted internally.</param>
        /// <param name="cellIdx">An optional array of cell indices to restrict the data retrieval to specific cells.</param>
        /// <returns>A three-dimensional array containing the rainfall values adjusted for the specified cells and time indices.</returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without output.", "EEMS",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            float[][][] res = null;
            timeIdx = GetTimeIdx(time, timeIdx);
            res = m_out.ReadData(ID, timeIdx, cellIdx);
            // One m/s equals 86,400,000 mm/day; for example, 2e-8 m/s becomes 1.728 mm/day.
            if (res != null) for (int i = 0; i < LC; i++) res[0][i][0] *= 86400000.0f; // Convert rainfall values from meters per second to millimeters per day.
            return res;
        }

        /// <summary>
        /// Retrieves a time series of rainfall values, indexed by specific cells, across a defined range of time indices.
        /// </summary>
        /// <param name="timeIdxBegin">The starting index of the time series to retrieve.</param>
        /// <param name="timeIdxEnd">The ending index of the time series to retrieve, might be adjusted during the method to avoid exceeding bounds.</param>
        /// <param name="lyrOpts">Options regarding layer aggregation and specifice data processing.</param>
        /// <param name="cellIdx">An array specifying the indices of the cells for which to retrieve data.</param>
        /// <param name="m_diag">An optional diagnostic tool to manage and report on the progress of the data retrieval.</param>
        /// <returns>A three-dimensional array containing rainfall values over the time series for each specified cell.</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx,
            IODiagnostic m_diag = null)
        {
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without output.", "EEMS",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            float[][][] res = null;
            int LC = cellIdx.Length;
            int timeIdx, ind;
            float[][] vals = null;
            float[] waterDepth = null;
            float waterDepthTS;

            OutputWS outputWS = m_model.Results.OutputWS;

            double[] times = m_model.GetTimes(m_ID, false, null); // get output times to know end bounds and not to exceed it.
            // The end index is clamped to the last available output time.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int timeseriesLength = timeIdxEnd - timeIdxBegin + 1;
            // Three slots per time step, and only slot 0 holds the rainfall value.
            ArrayResize.Resize3D<float>(ref res, LC, timeseriesLength, 3);

            double begTime = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double endTime = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

            bool isOpenedOut = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpenedOut)
                m_out.Open(false);

            bool isOpenedOutWS = outputWS != null && outputWS.IsOpened;
            if (outputWS != null && !isOpenedOutWS)
                outputWS.Open(false);

            if (m_diag != null)
                m_diag.Reset(timeseriesLength);

            Utilities.isEscape = false;

            for (int t = 0; t < timeseriesLength; t++)
            {
                timeIdx = timeIdxBegin + t;
                if (Utilities.AskToESC(@"Loading Data") || Utilities.isEscape)
                {
                    // Cancelling cuts the series to the steps already read and moves the caller's
                    // end index back to match.
                    timeseriesLength = t; // because we already have a loop for t <
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                begTime = times == null ? m_model.Timing.TBEGIN : times[timeIdx];
                waterDepth = m_model.Results.GetWaterDepth(begTime, timeIdx, cellIdx);
                if (waterDepth == null)
                {
                    timeseriesLength = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                vals = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                if (vals == null)
                {
                    timeseriesLength = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                for (int c = 0; c < LC; c++)
                {
                    ind = cellIdx == null ? c : cellIdx[c];
                    // The cell is looked up for each entry but not used in the rest of the loop.
                    Cell cell = m_model.Grid.Cells[ind];
                    waterDepthTS = waterDepth != null ? waterDepth[c] : 0.0f;
                    res[c][t][0] = vals[0][c];
                    for (int i = 0; i < res[c][t].Length; i++)
                    {
                        // Dry cells, at or below HOFF, become NaN in all slots.
                        if (waterDepthTS <= m_model.HOFF)
                            res[c][t][i] = float.NaN;
                    }
                }
                if (m_diag != null)
                    m_diag.UpdateText(timeseriesLength, t, begTime, endTime, true);
            }

            if (m_out != null && !isOpenedOut)
                m_out.Close();
            if (outputWS != null && !isOpenedOutWS)
                outputWS.Close();

            return res;
        }
    }
}
