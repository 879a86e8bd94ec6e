/*
 * Binds the model's ice thickness data to a time-varying field of one component and one layer,
 * with a surface-gradient 3D view.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

#nullable disable
namespace EVRALIX.EFDC.Parameter;

public class IceThicknessField : TimeVaryingField
{
  public IceThicknessField(Model model)
    : base(model, (Parameters) 5013)
  {
    this.Name = "Ice Thickness";
    this.Desc = "Ice Thickness Field";
    this.Abbr = "";
    this.m_field = this.m_model.IceThickness;
    this.m_NC = 1;
    this.m_NK = 1;
    // The first unit slot is metres and the second is feet.
    this.m_units = new Units[2]
    {
      new UnitLengthMeter(),
      new UnitLengthFoot()
    };
    this.m_3D = View3DType.SurfaceGradient;
  }
}
