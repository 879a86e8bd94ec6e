/*
 * Binds the model's rainfall data to a time-varying field of one component and one layer, in
 * metres per day, drawn as a surface gradient in 3D.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

#nullable disable
namespace EVRALIX.EFDC.Parameter;

public class PrecipitationField : TimeVaryingField
{
  public PrecipitationField(Model model)
    : base(model, (Parameters) 5007)
  {
    this.Name = "Precipitation";
    this.Desc = "Precipitation Field";
    this.Abbr = "";
    this.m_field = this.m_model.Rainfall;
    this.m_NC = 1;
    this.m_NK = 1;
    this.m_units = new Units[2]
    {
      new UnitSpeedMeterPerDay(),
      new UnitSpeedMeterPerDay()
    };
    // Called only after m_units holds the metres-per-day pair.
    this.UpdateUnits();
    this.m_3D = View3DType.SurfaceGradient;
  }
}
