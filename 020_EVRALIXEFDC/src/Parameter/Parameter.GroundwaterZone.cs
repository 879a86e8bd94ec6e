/*
 * Groundwater zone parameter that shows each cell's entry from the groundwater module's integer
 * GWSeries array. It ignores time and layer options and is offered only in 2D horizontal and 3D
 * views.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterZone : Groundwater
    {
        public GroundwaterZone(Model model) : base(model, Parameters.GWZone)
        {
            Name = "Groundwater Zone";
            Desc = "Groundwater Zone";
            Abbr = "";

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_ValidMin = 0;
            ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int[] data = m_model.GroundwaterModule.GWSeries;
            int c;

            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] aggrData = new float[n];

            // Integers are widened to float; with cellIdx, output position i maps to grid cell
            // cellIdx[i].
            for (int i = 0; i < n; i++)
            {
                c = cellIdx == null ? i : cellIdx[i];
                aggrData[i] = data[c];
            }

            return new float[][] { aggrData };
        }
    }
}
