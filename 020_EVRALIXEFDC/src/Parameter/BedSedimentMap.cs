/*
 * Shows the sediment bed map as one value per cell in the range 0 to 1. It ignores the time and
 * request arguments, so every time step shows the same map.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using NetTopologySuite.Geometries;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed Map
    /// </summary>
    public class BedSedimentMap : BedSediment
    {
        public BedSedimentMap(Model model)
            : base(model, Parameters.BedSedimentMap)
        {
            Abbr = "BedMap";
            Name = "Active Bed";
            Desc = "Active/Hard Bottom";
            Group = Group.Sediment;
            m_editable = true;

            m_NC = 1;
            m_NK = 1;
            m_ValidMin = 0f;
            m_ValidMax = 1f;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int NAL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] wValue = ArrayResize.New<float>(1, NAL);
            for (int i = 0; i < NAL; i++)
            {
                int idx = cellIdx == null ? i : cellIdx[i];
                // cellIdx holds grid indexes into BedMap; output position i follows the order of
                // cellIdx.
                wValue[0][i] = m_model.SedimentBed.BedMap[idx];
            }
            return wValue;
        }
    }
}
