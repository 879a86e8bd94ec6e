using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using UNITS = EVRALIX.Common.UnitConversion.Units;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// WaterLevel class represents a parameter for simulating water level elevations.
    /// </summary>
    public class WaterLevel : Parameter
    {
        /// <summary>
        /// Initializes a new instance of the WaterLevel class with a specific model and parameter type.
        /// </summary>
        /// <param name="model">The Model instance that provides the context for this parameter.</param>
        /// <param name="par">The specific parameter enum indicating the type of the parameter.</param>
        public WaterLevel(Model model, Parameters par) : base(model, par)
        {
            Group = Group.WaterLevel; // Set the group to WaterLevel.
            m_editable = true; // Indicate that the parameter is editable.
            m_NC = 1; // Number of components is set to 1.
            m_NK = 1; // Number of k-layers is set to 1.
            // Values are read from the water-surface output file rather than from the water-column
            // output.
            m_out = model.Results.OutputWS; // Link the output water surface results.
            m_3D = View3DType.SurfaceGradient; // Set the 3D view type to SurfaceGradient.
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D; // Set the view options for different visualization types.
        }
    }

    /// <summary>
    /// WaterDepth class represents a parameter for calculating water depth based on WaterLevel results.
    /// </summary>
    public class WaterDepth : WaterLevel
    {
        /// <summary>
        /// Constructor for WaterDepth class, initializes with model and parameter type.
        /// </summary>
        /// <param name="model">The model context in which this WaterDepth will operate.</param>
        /// <param name="par">The parameter type (WaterDepth) from the Parameters enum.</param>
        public WaterDepth(Model model, Parameters par) : base(model, par)
        {
            Name = "Water Depth";
            Desc = "Water Depth";
            Abbr = "HP";

            m_Order = 1; // Set the order of operations or priority.
            // Define the measurement units with options for meters and feet.
            m_units = new UNITS[] {
                new EVRALIX.Common.UnitConversion.UnitLengthMeter(),
                new EVRALIX.Common.UnitConversion.UnitLengthFoot()
            };
            m_prefixNameHF = "HFRE_HYD_"; // Prefix for file names related to high-frequency results.
            // Depths at or below HOFF count as dry, and the reads below turn them into NaN.
            m_ValidMin = model.HOFF; // Minimum valid depth is set to model's HOFF value.
            m_ValidMax = 11000; // Max valid depth to ensure realistic representation, approximately at the deepest point.
        }

        /// <summary>
        /// Builds a 2D horizontal layer for visualization, considering ice presence if applicable.
        /// </summary>
        /// <param name="layer">The layer object being constructed or modified.</param>
        /// <param name="time">Simulation time at which the layer is built.</param>
        /// <param name="timeIdx">Index of the time step in the results.</param>
        /// <param name="lyrOpts">Options that influence how the layer is constructed.</param>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && layer.UseIce) // Check if ice is used in the simulation.
            {
                layer.Name = Name + " with Ice"; // Modify the layer name to indicate the inclusion of ice effects.
            }
        }

        /// <summary>
        /// Constructs a 3D visualization layer with optional ice effects, enhancing representation at various simulation stages.
        /// </summary>
        /// <param name="viewer">View3D element where the layer is displayed.</param>
        /// <param name="layer">Layer reference to be created or updated.</param>
        /// <param name="time">Time stamp for the current data segment.</param>
        /// <param name="timeIdx">The index of the time step within the result set.</param>
        /// <param name="lyrOpts">Options dictating the construction details of the layer.</param>
        /// <param name="cellList">(Optional) List of cell indices to include in the 3D layer; default is null.</param>
        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts,
            int[] cellList = null)
        {
            base.BuildLayer3D(viewer, ref layer, time, timeIdx, lyrOpts, cellList);
            if (layer != null && layer.UseIce) // Check if ice is considered in the layer.
            {
                layer.Name = Name + " with Ice"; // Update the layer name to reflect the inclusion of ice data.
            }
        }

        /// <summary>
        /// Retrieves water depth values with optional ice consideration over a specified time index and cell indices.
        /// Calculates water depth based on elevation from the model's bottom.
        /// </summary>
        /// <param name="time">The simulation time to retrieve depth information for.</param>
        /// <param name="timeIdx">The time index in the dataset corresponding to the specific moment of interest.</param>
        /// <param name="cellIdx">An optional array of indices specifying particular cells to retrieve data for. If null, data for all cells is returned.</param>
        /// <returns>A 3D float array of water depths adjusted for each cell's elevation in the grid.</returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][] result = GetLayeredValues(time, timeIdx, new LayerOptions(), cellIdx);
            return new float[][][] { result };
        }

        /// <summary>
        /// Computes layered water depth values for each cell in the grid, considering its elevation from the bottom.
        /// </summary>
        /// <param name="time">The simulation time for data.</param>
        /// <param name="timeIdx">The index from the dataset representing the specific time.</param>
        /// <param name="lyrOpts">Options dictating how layers should be considered during data retrieval.</param>
        /// <param name="cellIdx">Optional array of cell indices to compute data for; if null, all cells are considered.</param>
        /// <returns>A two-dimensional array where each row corresponds to a cell and each column to a layer, containing water depth values.</returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            LayerOptions localLayer = new LayerOptions(lyrOpts);
            // LayerOption is forced to 0 so that the aggregated call returns the total depth
            // whatever layer the caller picked.
            localLayer.LayerOption = 0; // Forcefully set layer option for compatibility with aggregated data function.
            // The aggregated call can itself return null; that and a null first row are both
            // handled after it.
            float[] value = GetVerticallyAggregatedValues(time, timeIdx, localLayer, cellIdx)?[0];
            if (value == null)
                return null;
            int ind, kfct;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int KC = m_model.Grid.KC;
            float[][] result = new float[LC][];
            for (int i = 0; i < LC; i++)
            {
                ind = cellIdx == null ? i : cellIdx[i];
                Cell cell = m_model.Grid.Cells[ind];
                // KL is 1-based, so layers below the cell's bottom layer keep a zero thickness.
                kfct = cell.KL - 1; // EFDC's kfct loops from 1 to KC, but for memory allocation purpose, we'll use 0 index based
                result[i] = new float[KC];
                Array.Clear(result[i], 0, KC); // Initialize to zero to ensure no default values are left
                for (int k = kfct; k < KC; k++)
                {
                    // Each active layer gets its thickness from the total depth; the top KC-KL+1
                    // entries are filled.
                    result[i][k] = m_model.Grid.DZCK(ind, k, value[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the water depth values for each cell at a specific time index.
        /// </summary>
        /// <param name="time">The simulation time for which data is being requested.</param>
        /// <param name="timeIdx">The index corresponding to the specific time in the dataset.</param>
        /// <param name="lyrOpts">Options specifying how to handle layer data.</param>
        /// <param name="cellIdx">Optional array of cell indices to retrieve data for.</param>
        /// <returns>A two-dimensional array where each row corresponds to a cell, containing the water depth values.</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // The array returned is changed in place by the NaN masking below.
            float[] result = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, lyrOpts.UseIce);
            if (result == null)
                return null;

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            for (int i = 0; i < LC; i++)
            {
                // Dry cells, at or below HOFF, are masked as NaN.
                if (result[i] <= m_model.HOFF)
                    result[i] = float.NaN;
            }
            return new float[][] { result };
        }

        /// <summary>
        /// Computes time series values for water depth within specified time and cell indices, optionally considering ice coverage.
        /// </summary>
        /// <param name="timeIdxBegin">The index where the time series should begin.</param>
        /// <param name="timeIdxEnd">Reference to the end time index, might be adjusted within the method to prevent it from exceeding bounds.</param>
        /// <param name="lyrOpts">Layer options specifying how data should be aggregated vertically.</param>
        /// <param name="cellIdx">Indices of cells for which to compute the time series; if null, computes for all cells.</param>
        /// <param name="m_diag">Diagnostic object for managing and reporting the progress of computations.</param>
        /// <returns>A 3D array where each element corresponds to a cell, time, and layer, containing water depth values.</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx,
            IODiagnostic m_diag = null)
        {
            float[][][] res = null;
            float[] waterDepth = null;

            // These times come from the surface output file, not from m_ID.
            double[] times = m_model.Results.GetTimes(m_out, false, null);
            double begTime = 0.0; // not significant here, same for endTime
            double endTime = 0.0;

            bool isOpened = false;
            if (m_out != null)
            {
                isOpened = m_out.IsOpened;
                if (!isOpened)
                    m_out.Open(false);
            }


            if (times != null)
                timeIdxEnd = timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd; // Rightsize the bounds if user entered more than timeseries length

            if (m_model.IsIceOn) // Ice is considered in analysis
            {
                OutputWC outputWC = m_model.Results.OutputWC;
                bool isOpenedWC = outputWC != null ? outputWC.IsOpened : false;
                if (outputWC != null && !isOpenedWC)
                    outputWC.Open(false);

                timeIdxEnd = times != null && timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd;
                endTime = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

                int timeseriesLen = timeIdxEnd - timeIdxBegin + 1;

                int t, ind;

                int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                ArrayResize.Resize3D<float>(ref res, LC, timeseriesLen, 1);

                if (m_diag != null)
                    m_diag.Reset(timeseriesLen);

                for (int i = 0; i < timeseriesLen; i++)
                {
                    t = timeIdxBegin + i;

                    if (Utilities.AskToESC(@"Loading Data") || Utilities.isEscape)
                    {
                        timeseriesLen = i; // because we already have a loop for i <
                        timeIdxEnd = t - 1;
                        break;
                    }

                    waterDepth = m_model.Results.GetWaterDepth(-1, t, cellIdx, false, lyrOpts.UseIce);
                    // The depth is read with the surface index t, since GetWaterDepth reads the
                    // surface file; t is remapped to the water-column index only afterwards.
                    t = times == null || outputWC == null ? 0 : outputWC.TimeIndex(times[t], t, m_diag);

                    for (int c = 0; c < LC; c++)
                    {
                        ind = cellIdx == null ? c : cellIdx[c];
                        // The if/else below sets the same value again, so the result is depth
                        // above HOFF or NaN.
                        res[c][i][0] = waterDepth != null && waterDepth[c] > m_model.HOFF ? waterDepth[c] : float.NaN;
                        if (waterDepth == null || waterDepth[c] <= m_model.HOFF)
                            res[c][i][0] = float.NaN;
                        else
                            res[c][i][0] = waterDepth[c];
                    }
                    if (m_diag != null)
                        m_diag.UpdateText(timeseriesLen, i, begTime, endTime, true);
                }
                if (outputWC != null && !isOpenedWC)
                    outputWC.Close();
                if (m_out != null && !isOpened)
                    m_out.Close();
            }
            else
            {
                int timeseriesLen = timeIdxEnd - timeIdxBegin + 1;

                int t, ind;

                int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                ArrayResize.Resize3D<float>(ref res, LC, timeseriesLen, 1);

                if (m_diag != null)
                    m_diag.Reset(timeseriesLen);

                for (int i = 0; i < timeseriesLen; i++)
                {
                    t = timeIdxBegin + i;

                    if (Utilities.AskToESC(@"Loading Data") || Utilities.isEscape)
                    {
                        timeseriesLen = i; // because we already have a loop for i <
                        timeIdxEnd = t - 1;
                        break;
                    }
                    // With no output times every step reads record 0.
                    t = times == null ? 0 : t;
                    waterDepth = m_model.Results.GetWaterDepth(-1, t, cellIdx, false, false);
                    for (int c = 0; c < LC; c++)
                    {
                        ind = cellIdx == null ? c : cellIdx[c];
                        // A missing record or a dry cell gives NaN.
                        res[c][i][0] = waterDepth != null && waterDepth[c] > m_model.HOFF ? waterDepth[c] : float.NaN;
                    }
                    if (m_diag != null)
                        m_diag.UpdateText(timeseriesLen, i, begTime, times == null ? m_model.Timing.TEND : times[timeIdxEnd], true);
                }
                if (m_out != null && !isOpened)
                    m_out.Close();
            }
            return res;
        }

        /// <summary>
        /// Retrieves vertically aggregated water depth values for a specific time and sub-segment.
        /// </summary>
        /// <param name="time">The simulation time to get values for.</param>
        /// <param name="timeIdx">The index of the time step to retrieve data from.</param>
        /// <param name="lyrOpts">Flags to dictate data aggregation process.</param>
        /// <param name="isub">The sub-index of the high-frequency results.</param>
        /// <param name="nPts">Total points in the structured data grid.</param>
        /// <param name="iPt">Index of the specific point to retrieve data for.</param>
        /// <param name="outputHF">Output object from which to retrieve data.</param>
        /// <param name="cell">Cell from which to retrieve data.</param>
        /// <returns>Water depth value for the specified cell at the given time; returns NaN if data is unavailable or values are not valid.</returns>
        public override float GetVerticallyAggregatedValuesForHF(double time, int timeIdx, LayerOptions lyrOpts, int isub, int nPts, int iPt, Output outputHF, Cell cell)
        {
            float[][] res = outputHF.ReadDataHF(ID, timeIdx, nPts, iPt, cell);
            if (res == null)
                return float.NaN;
            if (res[0][0] <= m_model.HOFF)
                return float.NaN;

            return res[0][0];
        }

        /// <summary>
        /// Retrieves a time series of water depth values from the model's results over a specified index range, optionally for specific cells.
        /// </summary>
        /// <param name="timeIdxBegin">Index of the first time step in the range to retrieve data for.</param>
        /// <param name="timeIdxEnd">Reference to index of the last time step in the range.</param>
        /// <param name="cellIdx">Array of cell indices from which to extract data; retrieves for all cells if null.</param>
        /// <returns>A 2D array with row for each cell and column for each time step, containing water depth values.</returns>
        public float[][] GetTSValues(int timeIdxBegin, ref int timeIdxEnd, int[] cellIdx)
        {
            float[][] res = null;

            bool isOpened = m_out != null && m_out.IsOpened;
            if (m_out != null && !isOpened)
                m_out.Open(false);

            int timeseriesLen = timeIdxEnd - timeIdxBegin + 1;

            int t, ind;

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            ArrayResize.Resize2D<float>(ref res, LC, timeseriesLen);

            double[] times = m_model.GetTimes(m_ID, false, null);

            // This m_diag is a member, not a parameter of this method.
            if (m_diag != null)
                m_diag.Reset(timeseriesLen);

            for (int i = 0; i < timeseriesLen; i++)
            {
                t = timeIdxBegin + i;
                // The full grid is read, so ind indexes it directly; when that read fails, the
                // value comes from the surface file cell by cell.
                float[] waterDepth = m_model.Results.GetWaterDepth(-1, t, null, false, false);

                for (int c = 0; c < LC; c++)
                {
                    ind = cellIdx == null ? c : cellIdx[c];
                    if (waterDepth != null)
                    {
                        res[c][i] = waterDepth[ind];
                    }
                    else
                    {
                        res[c][i] = ((OutputWS)m_out).ReadCellData(t, ind);
                    }
                }
            }
            if (m_out != null && !isOpened)
                m_out.Close();

            return res;
        }

        /// <summary>
        /// Retrieves time series values from the model's high frequency output for a defined cell and time range, with options for ice considerations.
        /// </summary>
        /// <param name="timeBegin">The start time of the time series.</param>
        /// <param name="timeEnd">The end time of the time series.</param>
        /// <param name="times">Reference to the array containing the time values corresponding to the highest frequency results.</param>
        /// <param name="Tolerence">Specified tolerence to apply when reading data to determine values relative to the starting time for time series data.</param>
        /// <param name="lyrOpts">Layer options specifying how to aggregate data vertically.</param>
        /// <param name="cell">Cell object indicating the cell for which to retrieve data.</param>
        /// <param name="outputHF">The output object that read and retrieves high frequency output file data.</param>
        /// <param name="outputHydHF">Specific high frequency hydro output file object to read data for hydrodynamics.</param>
        /// <param name="m_diag">Optional diagnostics object for progress tracking and reporting.</param>
        /// <returns>An array of time series values representing water depth in HF data for the specified cell and time period; null if conditions are unmet.</returns>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerence,
            LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF, IODiagnostic m_diag = null)
        {
            float[][] res = null;

            int iChosen;
            // int.MinValue means no HF location matched this cell.
            int indLocation = GetLocationHF(cell, m_model, out iChosen); // calculate it

            if (indLocation == int.MinValue) // we didn't find the coordinate to match 
                return null;

            int nPts = m_model.Linkage.Subsets[iChosen].Locations.Count;

            string hfName = GetFileNameHF(iChosen);

            if (!System.IO.File.Exists(hfName))
                return null;

            if (outputHF == null)
                return null;
            bool isOpened = outputHF.IsOpened;
            if (!isOpened)
                outputHF.Open(hfName, true);
            if (outputHF is OutputHF_HYD) // we know it's a hydro then because WL is scalar we mustn't read for velocity as well
                ((OutputHF_HYD)outputHF).nPoints = nPts; // as a hack, we'll set it to nPts for GetTimes

            int snapShots = outputHF.SnapShots;
            ArrayResize.Resize2D<float>(ref res, snapShots, 1);

            if (outputHF.SnapShots == 0)
            {
                if (outputHF.IsOpened)
                    outputHF.Close();
                return null;
            }

            outputHF.ReadTimes(false, m_diag);

            // The two tests are the same; the array is only made when Times is null.
            if (outputHF.Times == null && outputHF.Times == null)
                outputHF.Times = new double[outputHF.SnapShots];
            // The first snapshot time is always forced to TBEGIN.
            outputHF.Times[0] = m_model.Timing.TBEGIN;

            if (m_diag != null)
                m_diag.Reset(snapShots);
            Utilities.isEscape = false;
            int j = 0;
            double[] keptTimes = new double[snapShots];
            for (int i = 0; i < snapShots; i++)
            {
                if (Utilities.AskToESC(@"Loading Data") || Utilities.isEscape)
                {
                    snapShots = i; // because we already have a loop for i <
                    break;
                }
                // Only snapshots inside the range are kept, packed at the front of res through j.
                if (Utilities.IsBetween(outputHF.Times[i], timeBegin, timeEnd)) // if it's between our time range 
                {
                    res[j][0] = GetVerticallyAggregatedValuesForHF(0, i, lyrOpts, iChosen, nPts, indLocation, outputHF, cell);
                    // The first NaN, a dry or missing value, ends the read.
                    if (float.IsNaN(res[j][0]))
                    {
                        snapShots = i;
                        break;
                    }
                    keptTimes[j] = outputHF.Times[i];
                    j++; // we want don't to assume that each time step in outputHF is within time range of timeBegin and timeEnd
                }
                if (m_diag != null)
                    m_diag.UpdateText(snapShots, i, outputHF.Times[i], m_model.Timing.TEND, true);
            }
            Array.Resize(ref keptTimes, j);
            times = keptTimes;
            if (outputHF.IsOpened)
                outputHF.Close();

            // With j kept snapshots the result is resized to j rows.
            snapShots = j;

            // Rows are resized to three columns; column 0 holds the depth.
            ArrayResize.Resize2D<float>(ref res, snapShots, 3);

            return res;
        }

        /// <summary>
        /// Updates the initial conditions (IC) for a specific cell and layer in the water model.
        /// </summary>
        /// <param name="value">The new value to set for the initial condition.</param>
        /// <param name="clsOpt">The class index, used to specify the type of parameter if applicable.</param>
        /// <param name="cellIdx">The index of the cell being modified.</param>
        /// <param name="lyrOpt">The layer index within the cell, useful for vertical models.</param>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;
            Cell cell = m_model.Grid.Cells[cellIdx];
            cell.Depth = value;
            // Depth is clamped up to HMIN, so for HMIN 0.05 an input of 0.01 is stored as 0.05.
            if (cell.Depth < m_model.HydroModule.HMIN)
            {
                cell.Depth = (float)m_model.HydroModule.HMIN; // Protects against depths lower than the minimum value (HMIN) which are not considered physically plausible.
            }
        }
    }

    /// <summary>
    /// WaterElevation class extends WaterDepth to specifically handle water surface elevation calculations.
    /// </summary>
    public class WaterElevation : WaterDepth
    {
        /// <summary>
        /// Initializes a new instance of the WaterElevation class which extends WaterDepth functionality.
        /// </summary>
        /// <param name="model">The model context provided for computing water surface elevations.</param>
        public WaterElevation(Model model) : base(model, Parameters.WaterElevation)
        {
            Name = "Water Elevation"; // Set the name of the parameter.
            Desc = "Water Surface Elevation"; // Set a descriptive name.
            Abbr = "WSE"; // Set the abbreviation for the parameter.
            Group = Group.WaterLevel; // Assign the parameter group.
            m_Order = 0; // Set a priority order for processing.
            m_editable = true; // Indicate that the parameter settings can be edited.
            m_ValidMin = -11000; // Minimum valid water surface elevation, considering the deepest oceanic trenches.
            m_ValidMax = 8850; // Maximum valid water surface elevation, approximately at Mount Everest's height.
        }

        /// <summary>
        /// Builds a 2D horizontal layer with optional ice features for water surface elevation data.
        /// </summary>
        /// <param name="layer">Reference to the layer object being built.</param>
        /// <param name="time">The simulation time for which the layer is being constructed.</param>
        /// <param name="timeIdx">The index of the time step corresponding to the simulation time.</param>
        /// <param name="lyrOpts">Additional options for constructing the layer, specifying how data should be visualized or computed.</param>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            if (layer != null && layer.UseIce) // Check if ice is integrated in the water surface elevation data.
            {
                layer.Name = Name + " with Ice"; // Rename the layer to reflect the inclusion of ice data.
            }
        }

        /// <summary>
        /// Retrieves vertically aggregated values of water surface elevation at a specific time index.
        /// </summary>
        /// <param name="time">The simulation time at which to retrieve data.</param>
        /// <param name="timeIdx">The index of the time step to pull data from.</param>
        /// <param name="lyrOpts">The layer options for data retrieval, providing additional processing instructions.</param>
        /// <param name="cellIdx">Optional array of cell indices; values are returned for all cells when null.</param>
        /// <returns>A two-dimensional array containing water surface elevation values for each cell.</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Values are returned for the cells in cellIdx, or for the whole grid when it is null.
            float[] value = m_model.Results.GetWaterElevation(time, timeIdx, false, lyrOpts.UseIce); // surface
            if (value != null && cellIdx != null)
                value = cellIdx.Select(c => value[c]).ToArray();
            return new float[][] { value };
        }

        /// <summary>
        /// Retrieves vertically aggregated values for water surface elevation for a high-frequency dataset.
        /// </summary>
        /// <param name="time">The simulation time for which the data is retrieved.</param>
        /// <param name="timeIdx">The index of the time step in the dataset.</param>
        /// <param name="lyrOpts">Options for data layer aggregation.</param>
        /// <param name="isub">The subset index in the high-frequency dataset.</param>
        /// <param name="nPts">The number of points in the subset.</param>
        /// <param name="iPt">The index of the specific point within the subset to retrieve data for.</param>
        /// <param name="outputHF">The output object that contains the high-frequency data.</param>
        /// <param name="cell">The cell object that contains location and other properties to retrieve the data for.</param>
        /// <returns>Water surface elevation value at a given cell for high frequency results.</returns>
        public override float GetVerticallyAggregatedValuesForHF(double time, int timeIdx, LayerOptions lyrOpts, int isub, int nPts, int iPt, Output outputHF, Cell cell)
        {
            float[][] res = outputHF.ReadDataHF(Parameters.WaterElevation, timeIdx, nPts, iPt, cell);
            if (res == null) return float.NaN;
            // Unlike depth, elevation is not masked by HOFF.
            return res[0][0];
        }

        /// <summary>
        /// Constructs a 3D layer representation of water surface elevation, optionally with ice effects, and updates visual attributes.
        /// </summary>
        /// <param name="viewer">The viewer object on which the 3D layers are to be displayed.</param>
        /// <param name="layer">The layer object being constructed or updated.</param>
        /// <param name="time">The time stamp associated with the data.</param>
        /// <param name="timeIdx">The index in the data sequence corresponding to the specific time.</param>
        /// <param name="lyrOpts">Options that determine the behavior of the build process.</param>
        /// <param name="cellList">Optional list of cell indices to include in the layer; uses all cells if not specified.</param>
        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            // Alpha 127 draws the surface at about half opacity.
            Color color = Color.FromArgb(127, 0, 250, 255); // Color for rendering the WSE layer
            OneColorScheme defaultScheme = new OneColorScheme(color);
            // A new layer gets a flat single-colour scheme; an existing layer keeps its colour
            // ramp.
            if (layer == null)
            {
                defaultScheme.Type = ColorFillStyle.SingleColor;
                defaultScheme.SingleColor = color;
                defaultScheme.Opacity = 50;
            }
            else
            {
                defaultScheme.UpdateSetting(layer.ColorRamp); // Copy color ramp from existing layer to maintain color consistency
            }

            base.BuildLayer3D(viewer, ref layer, time, timeIdx, lyrOpts, cellList);

            if ((ViewOpt & VIEW_3D) == 0)
                return; // If the 3D view is not enabled, exit the function.

            float[] wc = m_model.Results.GetWaterDepth(-1, timeIdx, cellList, false, lyrOpts.UseIce); // Retrieve top layer data for water depth
            float[] belv = m_model.Results.GetBottomElevation(time, timeIdx, cellList, false); // Retrieve bottom elevation data

            if (wc != null)
            {
                int LC = wc.Length;
                float[] wse = new float[LC]; // Array to hold the computed water surface elevation for each cell
                for (int i = 0; i < LC; i++)
                {
                    // When falling back to BELV, i is mapped to its grid cell through cellList.
                    float bottomElevTS = belv != null ? belv[i] : m_model.Grid.Cells[cellList == null ? i : cellList[i]].BELV; // Bottom elevation at the cell
                    // Elevation is bottom plus depth, for example 12.3 + 1.5 = 13.8; dry cells
                    // become NaN.
                    wse[i] = wc[i] > m_model.HOFF ? bottomElevTS + wc[i] : float.NaN; // Compute water surface elevation
                }
                // Update the 3D data based on the rendering option (surface or volume)
                if (m_3D == View3DType.VolumeWC && layer is EE_Volume)
                {
                    ((EE_Volume)layer).UpdateData3D(wse, defaultScheme, cellList);
                    ((EE_Volume)layer).Update3D(viewer, time, timeIdx, null, cellList);
                }
                else if (layer is EE_Surface)
                {
                    ((EE_Surface)layer).UpdateData3D(wse, defaultScheme, cellList);
                    ((EE_Surface)layer).Update3D(viewer, time, timeIdx, null, cellList);
                }

                // layer is dereferenced here without the null check used a few lines further down.
                if (!layer.IsUserChanged) // If the layer properties have not been changed by the user, set default properties
                {
                    layer.Name = Name;
                }
                layer.FrontMode = OpenTK.Graphics.OpenGL.PolygonMode.Fill;
                layer.BackMode = OpenTK.Graphics.OpenGL.PolygonMode.Fill;
                layer.Parameter = this;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.ClassOption = lyrOpts.ClassOption;
                layer.Group = Group;
                layer.Level = lyrOpts.Level;
                layer.TimeIdx = timeIdx;
                layer.Time = time;

                if (layer != null && layer.UseIce)
                {
                    layer.Name = Name + " with Ice";
                }
            }
        }

        /// <summary>
        /// Retrieves a time series of water elevation values for specific cells over a defined range, optionally with layer-specific settings.
        /// </summary>
        /// <param name="timeIdxBegin">Starting index of the time series to retrieve.</param>
        /// <param name="timeIdxEnd">Ending index of the time series to retrieve.</param>
        /// <param name="lyrOpts">Options specifying how and which layers to aggregate data from.</param>
        /// <param name="cellIdx">Indices of cells for which water elevation time series are needed.</param>
        /// <param name="m_diag">An optional diagnostic tool to monitor and report progress of the data retrieval process.</param>
        /// <returns>A three-dimensional array of water elevations over time across specified cells and layers.</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx,
            IODiagnostic m_diag = null)
        {
            int ind;

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[][][] res = null;

            double begTime = 0.0; // not significant here, same for endTime
            double endTime = 0.0;

            float[] waterDepth, belv;

            double[] times = m_model.Results.GetTimes(m_out, false, null);
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int timeseriesLength = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D<float>(ref res, LC, timeseriesLength, 1);

            if (m_diag != null)
                m_diag.Reset(timeseriesLength);

            int t;
            bool isOpenedOut = m_out != null && m_out.IsOpened;
            if (m_out != null && !isOpenedOut)
                m_out.Open(false);

            OutputWC outputWC = m_model.Results.OutputWC;
            bool iSOpenedOutWC = outputWC != null ? outputWC.IsOpened : false;
            if (!iSOpenedOutWC && outputWC != null)
                outputWC.Open(false);

            Utilities.isEscape = false;

            if (times == null)
                endTime = m_model.Timing.TBEGIN; // it won't be matching, but this loop's
                                                 // purpose is to work whether timeseries output exist or not
            else
                endTime = timeIdxEnd <= times.Length ? times[timeIdxEnd] : times[times.Length - 1];

            for (int i = 0; i < timeseriesLength; i++)
            {
                t = timeIdxBegin + i;
                if (Utilities.AskToESC(@"Loading Data") || Utilities.isEscape)
                {
                    timeseriesLength = i; // because we already have a loop for i <
                    timeIdxEnd = t - 1;
                    break;
                }
                begTime = times == null ? m_model.Timing.TBEGIN : times[t];
                // With no output times every step reads record 0.
                t = times == null ? 0 : t;
                waterDepth = m_model.Results.GetWaterDepth(-1, t, cellIdx, false, lyrOpts.UseIce);
                belv = m_model.Results.GetBottomElevation(begTime, t, cellIdx);
                for (int c = 0; c < LC; c++)
                {
                    ind = cellIdx == null ? c : cellIdx[c];
                    // Without bottom elevation results the grid BELV is used; dry or missing cells
                    // give NaN.
                    res[c][i][0] = waterDepth != null && waterDepth[c] > m_model.HOFF ? (belv != null ? belv[c] : m_model.Grid.Cells[ind].BELV) + waterDepth[c] : float.NaN;
                }
                if (m_diag != null)
                    m_diag.UpdateText(timeseriesLength, i, begTime, endTime, true);
            }

            if (m_out != null && !isOpenedOut)
                m_out.Close();
            if (!iSOpenedOutWC && outputWC != null)
                outputWC.Close();

            return res;
        }

        /// <summary>
        /// Updates the initial conditions (IC) for a specific cell within the grid. This function sets the water depth within a cell,
        /// considering the bottom elevation (BELV) to compute the total water elevation. It also ensures the depth does not fall below
        /// a defined minimum threshold to prevent non-physical results.
        /// </summary>
        /// <param name="value">The total water elevation value to set for the cell.</param>
        /// <param name="clsOpt">Class option which may define in future use.</param>
        /// <param name="cellIdx">The index of the cell within the grid to update.</param>
        /// <param name="lyrOpt">Layer option which may define in future use.</param>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;
            Cell cell = m_model.Grid.Cells[cellIdx];
            // The stored depth is elevation minus bottom, for example 13.8 - 12.3 = 1.5, then
            // raised to HMIN if it is lower.
            cell.Depth = value - cell.BELV; // Adjust depth based on elevation
            if (cell.Depth < m_model.HydroModule.HMIN)
            {
                cell.Depth = (float)m_model.HydroModule.HMIN; // Protects against depths lower than the minimum value (HMIN) which are not considered physically plausible.
            }
        }
    }
}
