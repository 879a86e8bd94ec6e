/*
 * Binds the model's wind shelter data to a time-varying field of one component and one layer, with
 * dimensionless units in both slots and a surface-gradient 3D view.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

#nullable disable
namespace EVRALIX.EFDC.Parameter;

public class WindShelterField : TimeVaryingField
{
  public WindShelterField(Model model)
    : base(model, (Parameters) 5009)
  {
    this.Name = "Wind Shelter";
    this.Desc = "Wind Shelter Field";
    this.Abbr = "";
    this.m_field = this.m_model.WindShelter;
    this.m_NC = 1;
    this.m_NK = 1;
    this.m_units = new Units[2]
    {
      new UnitDimensionless(),
      new UnitDimensionless()
    };
    this.m_3D = View3DType.SurfaceGradient;
  }
}
