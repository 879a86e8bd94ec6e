/*
 * Declares the wind station parameter for 2D and 3D map views only, with one component and one
 * layer; no units are set here.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  public class WindStation : Parameter
  {
    public WindStation(Model model) :
      base(model, Parameters.WindStation)
    {
      Name = "Wind Station";
      Desc = "Wind Station";
      Abbr = "";
      Group = Group.Wind;
      m_NC = 1;
      m_NK = 1;
      m_3D = View3DType.SurfaceGradient;
      ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
    }
  }
}
