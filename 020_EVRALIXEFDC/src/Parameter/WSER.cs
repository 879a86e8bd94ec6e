/*
 * Registers the wind data series parameter in the wind group as a single-component, single-layer
 * dimensionless value that offers only the time-series view; it overrides nothing from Parameter.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
  public class WSER : Parameter
  {
    public WSER(Model model) :
      base(model, Parameters.WSER)
    {
      Name = "Data Series";
      Desc = "Wind Data Series";
      Abbr = "";
      Group = Group.Wind;
      m_NC = 1;
      m_NK = 1;
      m_units = new EVRALIX.Common.UnitConversion.Units[]{
        new EVRALIX.Common.UnitConversion.UnitDimensionless(),
        new EVRALIX.Common.UnitConversion.UnitDimensionless()};

      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_TS;
    }
  }
}
