/*
 * Builds the snowfall time-varying field of one component and one layer over the model's SnowDepth
 * data, with a surface-gradient 3D view.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

#nullable disable
namespace EVRALIX.EFDC.Parameter;

public class SnowfallField : TimeVaryingField
{
  public SnowfallField(Model model)
    : base(model, (Parameters) 5012)
  {
    this.Name = "Snowfall";
    this.Desc = "Snowfall Field";
    this.Abbr = "";
    this.m_field = this.m_model.SnowDepth;
    this.m_NC = 1;
    this.m_NK = 1;
    // Metres go in the first unit slot and feet in the second.
    this.m_units = new Units[2]
    {
      new UnitLengthMeter(),
      new UnitLengthFoot()
    };
    this.m_3D = View3DType.SurfaceGradient;
  }
}
