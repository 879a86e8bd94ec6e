/*
 * Exposes the atmospheric module's shading array as an editable, dimensionless parameter with one
 * class and one layer, for 2D plan and 3D views only.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class AtmosphericShading : Parameter
    {
        public AtmosphericShading(Model model) : base(model, Parameters.AtmShading)
        {
            Name = "Atmospheric Shading";
            Desc = "Atmospheric Shading";
            Abbr = "";
            Group = Group.Atmospheric;

            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// The same shading array is returned for every time, time index, layer option and cell
        /// list. It is wrapped as the single class row. The result is null when the module has no
        /// shading array.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            var vals = m_model.AtmModule.PShade;
            if (vals == null) return null;
            float[][] aggValues = new float[1][];
            aggValues[0] = vals;
            return aggValues;
        }
    }
}
