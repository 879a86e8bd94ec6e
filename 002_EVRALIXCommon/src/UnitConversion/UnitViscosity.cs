/*
 * Defines kinematic viscosity in square meters per second (scale 1) under UnitCategory.Flux.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Viscosity Dimensions
    public abstract class UnitViscosity : Units
    {
        public UnitViscosity()
            : base()
        {
            m_Name = "Viscosity";
        }

        public UnitViscosity(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flux, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitViscositySqMeterPerSecond : UnitViscosity
    {
        /// <summary>
        /// Id 4702 and scale 1 are the same as UnitSquareMeterPerSecond among the flow-rate units.
        /// </summary>
        public UnitViscositySqMeterPerSecond() : base(4702, "sqpare meter per second", "m²/s", 1, 0) { }
    }
    #endregion
}
