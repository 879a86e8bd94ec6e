/*
 * Gives bed layer thickness per cell and layer as a single-class parameter backed by
 * SedimentModule.ThicknessIC. ThicknessIC is stored as [cell][layer], wrapped in a one-element
 * class dimension when read and unwrapped when written. Later time steps and aggregation come from
 * the base class, and ProcessData is applied to vertically aggregated results.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentThickness : BedSediment
    {
        public BedSedimentThickness(Model model)
            : base(model, Parameters.Bed_Thick)
        {
            this.Name = "Bed Thickness";
            Desc = "Bed Thickness";
            Abbr = "";
            m_editable = true;

            m_NC = 1;

            m_units = [new UnitLengthMeter(), new UnitLengthFoot()];
        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // With no cell list, the stored ThicknessIC array is returned inside a new outer array
            // without CheckValue, so changes to the result change the initial condition.
            if (cellIdx == null)
            {
                return [m_model.SedimentModule.ThicknessIC];
            }
            int nCell = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] newValues = null;
            // With a cell list, the requested cells are copied into a new array and each value
            // passes through CheckValue.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref newValues, m_NC, nCell, m_NK);
            for (int ic = 0; ic < nCell; ic++)
            {
                int i = cellIdx == null ? ic : cellIdx[ic];
                for (int k = 0; k < m_NK; k++)
                {
                    newValues[0][ic][k] = CheckValue(m_model.SedimentModule.ThicknessIC[i][k], 0, 0, i);
                }
            }
            return newValues;
        }

        public override void SetIC(float[][][] values)
        {
            // Only the first class row is kept, since ThicknessIC has no class dimension.
            m_model.SedimentModule.ThicknessIC = values[0];
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // clsIdx is ignored because there is only one class.
            m_model.SedimentModule.ThicknessIC[cellIdx][lyrIdx] = value;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][] outData = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            ProcessData(outData, time, timeIdx, lyrOpts, cellIdx);
            return outData;
        }

    }
}
