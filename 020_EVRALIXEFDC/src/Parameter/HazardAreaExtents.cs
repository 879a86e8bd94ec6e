/*
 * Marks every cell that was wet at any saved water-depth step up to the requested index. Each cell
 * starts as NaN and becomes 1 at the first step where its depth exceeds HOFF. Once set it is never
 * cleared, so the result is the union of wet areas over time. It is returned as one row, listed in
 * the WaterLevel group with length units.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class HazardAreaExtents : WaterDepth
    {
        public HazardAreaExtents(Model model)
            : base(model, Parameters.HazardAreaExtents)
        {
            Name = "Hazard Area Extents";
            Desc = "Hazard Area Extents";
            Abbr = "HAE";
            this.Group = Group.WaterLevel;
            m_Order = 7;
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_3D = View3DType.SurfaceShade;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if (timeIdx < 0)
                return null;
            double[] times = m_model.GetTimes(Parameters.WaterDepth);
            if (times == null)
            {
                times = new double[1];
                times[0] = m_model.Timing.TBEGIN;
            }
            int Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] arrMaxDepths = new float[Cnt];
            for (int col = 0; col < Cnt; col++)
                arrMaxDepths[col] = float.NaN;
            // The loop also stops at the end of the times array, so a timeIdx past the stored
            // steps reads only the steps that exist.
            for (int t = 0; t <= timeIdx && t < times.Length; t++)
            {
                float[] arrDepths = m_model.Results.GetWaterDepth(times[t], t, cellIdx, false);
                for (int col = 0; col < Cnt; col++)
                {
                    // Example: depths 0.0, 0.2, 0.0 with HOFF 0.05 give 1, while a cell never
                    // above 0.05 stays NaN.
                    if (arrDepths[col] > m_model.HOFF)
                        arrMaxDepths[col] = 1;
                }
            }
            return new float[][] { arrMaxDepths };
        }
    }
}
