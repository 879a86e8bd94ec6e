/*
 * Computes a per-cell head at one resolved time step. It adds the water depth to the square of the
 * aggregated VelMag value divided by twice Model.GSI. Cells whose depth is at or below HOFF are
 * NaN, and the result is a single row in length units.
 */
using EVRALIX.Common.Networks;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class OvertoppingHead : WaterDepth
    {
        public OvertoppingHead(Model model)
            : base(model, Parameters.OvertoppingHead)
        {
            Name = "Overtopping Head";
            Desc = "Overtopping Head";
            Abbr = "";
            m_Order = 4;
            m_units = new EVRALIX.Common.UnitConversion.Units[]
            {
                new Common.UnitConversion.UnitLengthMeter(),
                new Common.UnitConversion.UnitLengthFoot()
            };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] arrHead = new float[Cnt];

            float[] arrDepth = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            Parameter param = m_model.GetParameter(Parameters.VelMag);
            // With no VelMag parameter this array is all zeros, so the head of a wet cell reduces
            // to its depth.
            float[] arrSqVel = (param == null) ? new float[Cnt] :
                param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            for (int i = 0; i < Cnt; i++)
            {
                if (arrDepth[i] <= m_model.HOFF)
                    arrHead[i] = float.NaN;
                else
                    arrHead[i] = (float)(arrDepth[i] + arrSqVel[i] * arrSqVel[i] / (2.0 * Model.GSI));
            }
            return new float[][] { arrHead };
        }
    }
}
