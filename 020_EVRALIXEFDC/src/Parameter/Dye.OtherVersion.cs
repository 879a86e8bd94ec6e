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
    /// The Dye class encapsulates behaviours and properties for simulating and analyzing tracer dyes within water bodies using the EFDC Model.
    /// </summary>
    public class Dye : WaterColumn
    {
        /// <summary>
        /// Initializes a new instance of the Dye class, setting up its properties and behaviors based on the model's configuration.
        /// </summary>
        /// <param name="model">The Model instance that provides contextual data and configurations for the Dye class instance.</param>
        public Dye(Model model)
            : base(model, Parameters.Dye) // Initialize with model and specific Dye parameters.
        {
            Name = "Dye"; // Default name for the dye.
            Desc = "Dye"; // Description for dye representation.
            m_editable = true; // Setting the dye parameters to be editable.

            // An RKDYE of exactly 1000 switches this parameter to water age: the name, description
            // and display units (days in both unit slots) change, while the dye class count below
            // is set the same way for both.
            if (model.RKDYE == 1000) // If the reaction coefficient for dye matches age simulation.
            {
                Name = "Age"; // Set the name to 'Age' for age-specific simulations.
                Desc = "Age"; // Set the description to 'Age' for clarification.
                m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay() }; // Set time units in days.
            }
            Abbr = ""; // Abbreviation is initially empty.
            m_NC = m_model.DyeModule.NDYE; // Number of components matching the number of dyes in the model.
        }

        /// <summary>
        /// Retrieves the initial conditions of the dye across the grid and vertical layers, optionally filtered by specific cell indices.
        /// </summary>
        /// <param name="cellIdx">Optional array specifying which cells to include in the output.</param>
        /// <returns>A 3D array of floats representing the initial dye concentrations at each cell and vertical layer.</returns>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // LC is the number of output rows, either the whole grid or only the requested cells,
            // so row i maps to cellIdx[i] rather than to grid cell i when a subset is given.
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            // The outer size comes from m_model.NDYE but the loop runs over DyeModule.NDYE; both
            // must agree or the class rows will not line up.
            float[][][] IC = ArrayResize.New<float>(m_model.NDYE, LC, m_model.Grid.KC);
            for (int c = 0; c < m_model.DyeModule.NDYE; c++)
            {
                // An ICFLAG of 0 means one constant value for the class, spread over every cell
                // and layer; any other value means the stored per-cell IC array is used.
                if (m_model.DyeModule.Classes[c].ICFLAG == 0)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        for (int k = 0; k < m_model.Grid.KC; k++)
                        {
                            IC[c][i][k] = m_model.DyeModule.Classes[c].IC_Constant;
                        }
                    }
                }
                else
                {
                    if (cellIdx == null)
                    {
                        // For the whole grid the stored row is returned by reference, so edits to
                        // the result change the model's IC directly.
                        IC[c] = m_model.DyeModule.IC[c];
                    }
                    else
                    {
                        for (int i = 0; i < LC; i++)
                        {
                            // The null test cannot be true here because this branch only runs when
                            // cellIdx is given.
                            int ind = cellIdx == null ? i : cellIdx[i];
                            // Each cell's layer array is shared with the model, not copied.
                            IC[c][i] = m_model.DyeModule.IC[c][ind];
                        }
                    }
                }
            }
            return IC;
        }

        /// <summary>
        /// Sets the initial conditions of the dye in the model.
        /// </summary>
        /// <param name="values">A 3D array of float values representing the initial dye concentrations at each cell and vertical layer.</param>
        public override void SetIC(float[][][] values)
        {
            for (int c = 0; c < m_model.DyeModule.NDYE; c++)
            {
                // Only classes with a non-zero ICFLAG take the new values, so a constant-IC class
                // keeps its IC_Constant and ignores values[c].
                if (m_model.DyeModule.Classes[c].ICFLAG != 0)
                {
                    m_model.DyeModule.IC[c] = values[c];
                }
            }
        }

        /// <summary>
        /// Updates the initial condition for a specific class, cell, and layer in the model.
        /// </summary>
        /// <param name="value">The new value to be set for initial conditions.</param>
        /// <param name="clsIdx">The class index of the dye.</param>
        /// <param name="cellIdx">The cell index within the grid.</param>
        /// <param name="lyrIdx">The layer index in the vertical structure.</param>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // This writes straight into the stored per-cell array, whatever the class's ICFLAG;
            // for a constant-IC class, GetIC still reports IC_Constant.
            m_model.DyeModule.IC[clsIdx][cellIdx][lyrIdx] = value;
        }

        /// <summary>
        /// Constructs a 2D horizontal layer from the dye model data.
        /// </summary>
        /// <param name="layer">Reference to the existing layer object to be modified or that builds in the process.</param>
        /// <param name="time">Simulation time.</param>
        /// <param name="timeIdx">Index of the simulation timeframe.</param>
        /// <param name="lyrOpts">Layer options specifying how and what aspects are visualized or utilized.</param>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            if (layer != null && !layer.IsUserChanged) // Ensure the layer is not flagged as user-modified.
            {
                string layerName = VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level); // Assign a generic layer name.
                // ClassOption is 1-based with 0 meaning no class chosen; 0 falls back to the first
                // class, so ClassOption 3 names the layer after Classes[2].
                int clsIdx = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0; // Find correct index for class option.
                layer.Name = m_model.DyeModule.Classes[clsIdx].Name + layerName; // Name the layer based on the dye class and layer options.
            }
        }

        /// <summary>
        /// Computes time series values of dye concentrations across multiple cells and layers within the EFDC model, optimized for
        /// a selected range of time indices and user-defined viewing options.
        /// </summary>
        /// <param name="timeIdxBegin">Starting index of the time range for data extraction.</param>
        /// <param name="timeIdxEnd">Ending index of the time range for data extraction, adjusted based on data availability.</param>
        /// <param name="lyrOpts">Options specifying how and what layers to visualize or analyze.</param>
        /// <param name="cellIdx">Array indices representing specific cells within the model grid to be analyzed.</param>
        /// <param name="m_diag">Optional IODiagnostic for tracking and displaying progress and status information.</param>
        /// <returns>A 3D array where each element corresponds to a cell, time, and layer, containing dye concentration values.</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            // The display units follow the chosen dye class; with ClassOption 0 the units set
            // earlier stay unchanged.
            if (lyrOpts.ClassOption != 0)
                DisplayUnits = m_model.DyeModule.Classes[lyrOpts.ClassOption - 1].Units;
            return base.GetTimeSeriesValues(timeIdxBegin, ref timeIdxEnd, lyrOpts, cellIdx, m_diag);
        }
    }
}
