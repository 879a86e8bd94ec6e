/*
 * Computes a per-cell total head at one resolved time step as bottom elevation plus water depth
 * plus the squared aggregated VelMag value over twice Model.GSI. Depth, bottom elevation and
 * VelMag are all fetched for the same cell selection, so index i lines up across the three arrays.
 * Cells at or below HOFF are NaN.
 */
using EVRALIX.Common.Networks;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class TotalHead : WaterDepth
    {
        public TotalHead(Model model)
            : base(model, Parameters.TotalHead)
        {
            Name = "Total Head";
            Desc = "Total Water Head";
            Abbr = "";
            m_Order = 3;
            m_units = new EVRALIX.Common.UnitConversion.Units[]
            {
                new Common.UnitConversion.UnitLengthMeter(),
                new Common.UnitConversion.UnitLengthFoot()
            };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[] arrDepth = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            int Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] arrHead = new float[Cnt];
            // Bottom elevation is read for the requested time, while depth is read by step index
            // with a time of -1.
            float[] arrElevs = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            Parameter param = m_model.GetParameter(Parameters.VelMag);
            float[] arrSqVel = (param == null) ? new float[Cnt] :
                param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            for (int i = 0; i < Cnt; i++)
            {
                if (arrDepth[i] <= m_model.HOFF)
                    arrHead[i] = float.NaN;
                else
                    arrHead[i] = (float)(arrElevs[i] + arrDepth[i] + arrSqVel[i] * arrSqVel[i] / (2.0 * Model.GSI));
            }
            return new float[][] { arrHead };
        }
    }
}
