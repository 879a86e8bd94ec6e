/*
 * Defines energy-flux units measured against watts per square meter. They are registered under
 * UnitCategory.Flux through an abstract base whose parameterless constructor only sets m_Name.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Energy Flux Dimensions

    public abstract class UnitEnergyFlux : Units
    {
        public UnitEnergyFlux()
            : base()
        {
            m_Name = "Energy Flux";
        }

        public UnitEnergyFlux(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flux, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitFluxWattPerSqMeter : UnitEnergyFlux
    {
        /// <summary>
        /// Scale 1 makes W/m² the reference for the other energy-flux unit.
        /// </summary>
        public UnitFluxWattPerSqMeter() : base(6600, "watt per square meter", "W/m²", 1, 0) { }
    }
    public class UnitFluxWattPerSqFoot : UnitEnergyFlux
    {
        /// <summary>
        /// The scale divides by a square foot (0.0929 m²), giving about 10.76.
        /// </summary>
        public UnitFluxWattPerSqFoot() : base(0, "watt per square foot", "W/ft²", 1.0 / ((0.0254 * 12) * (0.0254 * 12)), 0) { }
    }
    #endregion
}
