/*
 * Describes the ice station parameter in the thermal group, with one component and one layer,
 * shown only in the VIEW_2DH and 3D views and shaded as a surface gradient in 3D.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class IceStation : Parameter
    {
        public IceStation(Model model) : base(model, Parameters.IceStation)
        {
            Name = "Ice Station";
            Desc = "Ice Station";
            Abbr = "";
            Group = EVRALIX.Common.Enums.Group.Thermal;
            m_NC = 1;
            m_NK = 1;
            m_3D = View3DType.SurfaceGradient;

            ViewOpt = VIEW_2DH | VIEW_3D;
        }
    }
}
