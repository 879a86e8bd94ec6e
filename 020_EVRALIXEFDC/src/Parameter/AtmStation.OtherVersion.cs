/*
 * Sets up the atmospheric station entry as a one-component, one-layer atmospheric quantity that
 * assigns no unit array of its own.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Atmospheric station map drawn as a surface gradient in 3D.
    /// </summary>
    public class AtmStation : Parameter
    {
        public AtmStation(Model model) : base(model, Parameters.AtmStation)
        {
            Name = "Atmospheric Station";
            Desc = "Atmospheric Station";
            Abbr = "";
            Group = Group.Atmospheric;
            m_NC = 1;
            m_NK = 1;
            m_3D = View3DType.SurfaceGradient;
            // The two flags are OR-ed, so the collection's plan-view and 3D filters, which test
            // bits with a non-zero AND, both match.
            ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
    }
}
