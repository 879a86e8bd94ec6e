/*
 * Marks atmospheric station locations for map and 3D views only, drawn as a surface gradient. No
 * units are set, and LayerKind2DH makes the map draw a station layer instead of cell values.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
namespace EVRALIX.EFDC.Parameter
{
    public class AtmStation : Parameter
    {
        public AtmStation(Model model) : base(model, Parameters.AtmStation)
        {
            Name = "Atmospheric Station";
            Desc = "Atmospheric Station";
            Abbr = "";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_3D = View3DType.SurfaceGradient;

            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.Stations; } }

    }
}
