/*
 * Adds two inch-of-air pressure units to the UnitPressure category. They differ only in the
 * reference air temperature, and so in scale.
 */
namespace EVRALIX.Common.UnitConversion
{
    public class UnitPressureInchAirdeg : UnitPressure
    {
        public UnitPressureInchAirdeg() : base(0, "inch of air [0 °C]", "in air [0 °C]", 0.3220074, 0) { }
    }
    public class UnitPressureInchAir15deg : UnitPressure
    {
        public UnitPressureInchAir15deg() : base(0, "inch of air [15 °C]", "in air [15 °C]", 0.30519109166666664, 0) { }
    }
}
