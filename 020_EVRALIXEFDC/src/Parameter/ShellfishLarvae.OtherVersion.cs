using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Represents the parameters and behaviors for simulating Shellfish Larvae.
    /// </summary>
    public class ShellfishLarvae : WaterColumn
    {
        /// <summary>
        /// Initializes a new instance of the ShellfishLarvae class using the provided model.
        /// </summary>
        /// <param name="model">The Model object providing the simulation context.</param>
        public ShellfishLarvae(Model model)
            : base(model, Parameters.SFL)
        {
            Name = "Shellfish"; // Name as displayed in the model or GUI
            Desc = "Shellfish Larvae"; // Descriptive name
            Abbr = ""; // Abbreviation

            m_editable = true; // Indicates whether the parameter is editable
            m_NC = 1; // Number of components
        }

        /// <summary>
        /// Retrieves the initial condition values for shellfish larvae for the specified cell indices or the entire grid.
        /// </summary>
        /// <param name="cellIdx">An array of cell indices to retrieve values for, or null to retrieve values for the whole grid.</param>
        /// <returns>A 3D array of float values representing the initial condition for each cell and depth.</returns>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // With no subset the model's own array is returned by reference, not copied.
            if (cellIdx == null)
            {
                return m_model.SFLModule.IC;
            }

            float[][][] IC = new float[1][][];
            // cellIdx cannot be null at this point, so LC is always the subset length.
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D<float>(ref IC, 1, LC, m_NK);
            for (int i = 0; i < LC; i++)
            {
                int idx = cellIdx == null ? i : cellIdx[i];
                // Each row shares the model's layer array for that cell; the Resize3D rows are
                // replaced here.
                IC[0][i] = m_model.SFLModule.IC[0][idx];
            }
            return IC;
        }

        /// <summary>
        /// Sets the initial condition values for shellfish larvae based on the provided array.
        /// </summary>
        /// <param name="values">A 3D array of float values representing the initial condition to set.</param>
        public override void SetIC(float[][][] values)
        {
            // The caller's array becomes the model's IC, so later changes to it are seen by the
            // model.
            m_model.SFLModule.IC = values;
        }

        /// <summary>
        /// Updates the initial condition value for a specific cell and depth in the model.
        /// </summary>
        /// <param name="value">The new value to set for the initial condition.</param>
        /// <param name="clsIdx">The class index for the parameter being updated.</param>
        /// <param name="cellIdx">The cell index within the model grid.</param>
        /// <param name="lyrIdx">The layer index at which the initial condition is to be updated.</param>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SFLModule.IC[clsIdx][cellIdx][lyrIdx] = value;
        }
    }
}
