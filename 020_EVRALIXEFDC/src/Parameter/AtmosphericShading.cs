/*
 * Provides an editable, dimensionless shading factor per cell for map and 3D views.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class AtmosphericShading : Parameter
    {
        public AtmosphericShading(Model model) : base(model, Parameters.PSHADE)
        {
            Name = "Atmospheric Shading";
            Desc = "Atmospheric Shading";
            Abbr = "";
            Group = Common.Enums.Group.Atmospheric;

            m_editable = true;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                    new UnitDimensionless(),
                    new UnitDimensionless()
            };

            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Time and timeIdx are ignored. The module's own PShade array is wrapped as the
            // result, not a copy, so writes to the result reach the module.
            float[] vals = m_model.AtmModule.PShade;
            if (vals == null) return null;

            float[][] results = new float[1][] { vals };
            return results;
        }
    }
}
