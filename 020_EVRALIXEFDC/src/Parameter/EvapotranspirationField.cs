/*
 * Binds the model's evaporation data to a time-varying field of one component and one layer,
 * measured in metres per day and drawn as a surface gradient in 3D.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

#nullable disable
namespace EVRALIX.EFDC.Parameter;

public class EvapotranspirationField : TimeVaryingField
{
  public EvapotranspirationField(Model model)
    : base(model, (Parameters) 5008)
  {
    this.Name = "Evapotranspiration";
    this.Desc = "Evapotranspiration Field";
    this.Abbr = "";
    this.m_field = this.m_model.Evaporation;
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
