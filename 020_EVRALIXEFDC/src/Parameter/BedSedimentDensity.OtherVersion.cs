using System;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed Wet Density
    /// </summary>
    public class BedSedimentDensity : BedSediment
    {
        /// <summary>
        /// Bed wet density parameter with a single class, in kilograms per cubic meter in both unit
        /// slots.
        /// </summary>
        public BedSedimentDensity(Model model)
            : base(model, Parameters.Bed_WetDensity)
        {
            Name = "Bed Wet Density";
            Desc = "Bed Wet Density";
            Abbr = "";
            m_editable = true;
            m_NC = 1;

            m_units = new Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() };
        }
        /// <summary>
        /// Gets the initial conditions
        /// </summary>
        /// <param name="cellIdx">A stating index for the results; if null, assumes all cells are included</param>
        /// <returns>Zero-centered grid</returns>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // A new array is always built here, even when cellIdx is null; row g holds cell
            // cellIdx[g], or cell g when no list is given.
            float[][][] val = new float[1][][];
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D<float>(ref val, 1, LC, m_NK);
            for (int g = 0; g < LC; g++)
            {
                int c = cellIdx == null ? g : cellIdx[g];
                for (int k = 0; k < m_NK; k++)
                {
                    val[0][g][k] = CheckValue((float)m_model.SedimentModule.WetDensityIC[c][k], 0, 0, c);
                }
            }
            return val;
        }

        /// <summary>
        /// Sets the initial condition
        /// </summary>
        /// <param name="values">Values to set</param>
        public override void SetIC(float[][][] values)
        {
            // Stores the first class slice by reference as the new wet density initial condition.
            m_model.SedimentModule.WetDensityIC = values[0];
        }

        /// <summary>
        /// Updates initial condition specific parameter layer cell values for a given time to an input value
        /// </summary>
        /// <param name="value">New value</param>
        /// <param name="clsIdx">Class index</param>
        /// <param name="cellIdx">Cell index</param>
        /// <param name="lyrIdx">Layer index</param>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.WetDensityIC[cellIdx][(int)lyrIdx] = value;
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
            // Density has one class, so any higher class option gives null.
            if (lyrOpts.ClassOption > m_NC)
                return null;
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][] val = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            ProcessData(val, time, timeIdx, lyrOpts, cellIdx);
            return val;
        }
    }
}
