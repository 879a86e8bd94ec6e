/*
 * Computes a per-cell flow as water depth multiplied by the vertically aggregated VelMag values at
 * one time step. GetTimeIdx resolves the step index from time and timeIdx, and depths are read for
 * that index. Cells at or below HOFF are NaN, and the result is a single row in per-width
 * discharge units.
 */
using EVRALIX.Common.Networks;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class OvertoppingFlow : WaterDepth
    {
        public OvertoppingFlow(Model model)
            : base(model, Parameters.OvertoppingFlow)
        {
            Name = "Overtopping Flow";
            Desc = "Overtopping Flow";
            Abbr = "";
            m_Order = 5;
            m_units = new EVRALIX.Common.UnitConversion.Units[]
            {
                new Common.UnitConversion.UnitSquareMeterPerSecond(),
                new Common.UnitConversion.UnitSquareFootPerSecond()
            };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[] arrDepth = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            int Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] arrHead = new float[Cnt];
            Parameter param = m_model.GetParameter(Parameters.VelMag);
            // Without a VelMag parameter this array stays zero-filled, so every wet cell gets a
            // flow of 0.
            float[] arrSqVel = (param == null) ? new float[Cnt] :
                param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            for (int i = 0; i < Cnt; i++)
            {
                if (arrDepth[i] <= m_model.HOFF)
                    arrHead[i] = float.NaN;
                else
                    arrHead[i] = (float)(arrDepth[i] * arrSqVel[i]);
            }
            return new float[][] { arrHead };
        }
    }
}
