/*
 * Exposes the bed porosity initial condition as a single-class, editable fraction per cell and bed
 * layer, read from and written to PorosityIC of the sediment module. Vertical aggregation goes
 * through the BedSediment base and then ProcessData.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentPorosity : BedSediment
    {
        public BedSedimentPorosity(Model model) : base(model, Common.Enums.Parameters.BedSedimentPorosity)
        {
            Name = "Bed Porosity";
            Desc = "Bed Porosity";
            Abbr = "";
            m_editable = true;
            m_NC = 1;
            m_units = [new UnitFraction(), new UnitFraction()];
        }

        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            // With no cell subset, the stored PorosityIC rows are wrapped directly, neither copied
            // nor passed through CheckValue, so changes to the returned array reach the initial
            // condition.
            if (cellIdx == null) return [m_model.SedimentModule.PorosityIC];

            float[][][]? values = new float[1][][];
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref values, 1, nc, m_NK);
            for (int i = 0; i < nc; i++)
            {
                int idx = cellIdx == null ? i : cellIdx[i];
                for (int k = 0; k < m_NK; k++)
                {
                    values[0][i][k] = CheckValue(m_model.SedimentModule.PorosityIC[idx][k], 0, 0, idx);
                }
            }
            return values;
        }

        public override void SetIC(float[][][] values)
        {
            // Only the first class slice is kept, matching m_NC = 1; UpdateCellLayerIC likewise
            // ignores clsIdx.
            m_model.SedimentModule.PorosityIC = values[0];
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.PorosityIC[cellIdx][lyrIdx] = value;
        }
        
        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            // Class options above 1 return null before any data is read.
            if (lyrOpts.ClassOption > m_NC)
                return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            float[][]? values = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            ProcessData(values, time, timeIdx, lyrOpts, cellIdx);
            return values;
        }
    }
}
