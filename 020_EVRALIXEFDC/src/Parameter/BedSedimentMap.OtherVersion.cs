using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed sediment map (determines if a sediment bed layer is "hard rock" or "active")
    /// 0 = active, 1 = hard, 2 = initially hard after HDRK reached (first time step only)
    /// </summary>
    public class BedSedimentMap : BedSediment
    {
        /// <summary>
        /// One-layer flag per cell; the valid range is 0 to 1 even though the summary also mentions
        /// a value of 2.
        /// </summary>
        public BedSedimentMap(Model model)
            : base(model, Parameters.Bed_Map)
        {
            Abbr = "BedMap";
            Name = "Active Bed";
            Desc = "Active/Hard Bottom";
            Group = Group.SedimentBed;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_ValidMin = 0;
            m_ValidMax = 1;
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
            // This parameter cannot have extra layers. It has one layer as fixed/non-fixed.
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Time and layer options are ignored; the current bed map is returned for every
            // request.
            float[][] val = ArrayResize.New<float>(1, LC);
            for (int j = 0; j < LC; j++)
            {
                int c = cellIdx == null ? j : cellIdx[j];
                // Values are read from SedimentBed.BedMap by grid cell number, so cellIdx entries
                // must be valid grid indices.
                val[0][j] = m_model.SedimentBed.BedMap[c];
            }
            return val;
        }
    }
}
