/*
 * Defines mass flux per unit width in kilograms per second per meter, the scale-1 unit, under
 * UnitCategory.Flux.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Flux Dimensions

    public abstract class UnitFlux : Units
    {
        public UnitFlux()
            : base()
        {
            m_Name = "Flux";
        }

        public UnitFlux(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flux, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitFluxKgPerSecondPerMeter : UnitFlux
    {
        public UnitFluxKgPerSecondPerMeter() : base(2300, "kilogram per second per meter", "kg/s/m", 1, 0) { }
    }
    public class UnitFluxPoundPerSecondPerFoot : UnitFlux
    {
        /// <summary>
        /// 1 lb/s/ft = 0.45359237 kg / 0.3048 m ≈ 1.488 kg/s/m.
        /// </summary>
        public UnitFluxPoundPerSecondPerFoot() : base(0, "pound per second per foot", "lb/ft/s", 0.45359237/ (0.0254 * 12), 0) { }
    }
    #endregion
}
