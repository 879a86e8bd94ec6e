/*
 * Marks which cells stayed wet through every saved water-depth step up to the requested index,
 * returned as one surface-shade row. The override reads depths for steps 0 through timeIdx and
 * takes each cell's minimum over them. It writes 1 where that minimum exceeds HOFF and NaN
 * elsewhere.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class AreaExtents : WaterDepth
    {
        public AreaExtents(Model model)
            : base(model, Parameters.AreaExtents)
        {
            Name = "Area Extents";
            Desc = "Area Extents";
            Abbr = "AE";
            m_Order = 6;
            m_3D = View3DType.SurfaceShade;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if (timeIdx < 0)
                return null;
            int Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            // Step times come from the WaterDepth output; when there are none, TBEGIN becomes the
            // only entry.
            double[] times = m_model.GetTimes(Parameters.WaterDepth);
            if (times == null)
            {
                times = new double[1];
                times[0] = m_model.Timing.TBEGIN;
            }

            float[][] arrDepths = new float[timeIdx + 1][];
            for (int t = 0; t <= timeIdx; t++)
                arrDepths[t] = m_model.Results.GetWaterDepth(times[t], t, cellIdx);
            float[] arrExtents = new float[Cnt];
            for (int col = 0; col < Cnt; col++)
            {
                double min = double.MaxValue;
                for (int t = 0; t <= timeIdx; t++)
                {
                    if (min > arrDepths[t][col])
                        min = arrDepths[t][col];
                }
                // Example: depths 0.3, 0.0, 0.4 with HOFF 0.05 give a minimum of 0.0, so the cell
                // is NaN even though it is wet at the last step.
                arrExtents[col] = (min <= m_model.HOFF) ? float.NaN : 1;
            }
            return new float[][] { arrExtents };
        }
    }
}
