/*
 * Exposes the bed wet density initial condition of the sediment module as a single-class, editable
 * parameter with one value per cell and bed layer. GetIC reads WetDensityIC, and SetIC and
 * UpdateCellLayerIC write it back. Vertical aggregation defers to the BedSediment base and then
 * passes the result to ProcessData.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentDensity : BedSediment
    {
        public BedSedimentDensity(Model model) : base(model, Common.Enums.Parameters.BedSedimentWetDensity)
        {
            Name = "Bed Wet Density";
            Desc = "Bed Wet Density";
            Abbr = "";
            m_editable = true;
            m_NC = 1;
            m_units = [new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter()];
        }

        /// <summary>
        /// Returns a 1 x nc x m_NK array. With a cell subset, row i holds grid cell cellIdx[i];
        /// without one, it holds all Grid.LC cells in order. Each value goes through CheckValue
        /// with layer and top arguments of zero.
        /// </summary>
        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            // get all values
            float[][][]? values = new float[1][][];
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref values, 1, nc, m_NK);
            for (int i = 0; i < nc; i++)
            {
                int idx = cellIdx == null ? i : cellIdx[i];
                for (int k = 0; k < m_NK; k++)
                {
                    values[0][i][k] = CheckValue(m_model.SedimentModule.WetDensityIC[idx][k], 0, 0, idx);
                }
            }
            return values;
        }

        public override void SetIC(float[][][] values)
        {
            m_model.SedimentModule.WetDensityIC = values[0];
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.WetDensityIC[cellIdx][lyrIdx] = value;
        }

        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            // Only class option 0 or 1 gets past this check, because m_NC is fixed at 1; any
            // higher option yields null before data is read.
            if (lyrOpts.ClassOption > m_NC)
                return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            float[][]? values = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            ProcessData(values, time, timeIdx, lyrOpts, cellIdx);
            return values;
        }
    }
}
