/*
 * Defines erosion and deposition rate units measured against grams per square meter per day, which
 * has scale 1. Like the other flux-type bases, they are registered under UnitCategory.Flux.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Erosion and Deposition Dimensions
    public abstract class UnitErosionDepositionRate : Units
    {
        public UnitErosionDepositionRate()
            : base()
        {
            m_Name = "Erosion/Deposition Rate";
        }

        /// <summary>
        /// Passes UnitCategory.Flux, so these units share a category with the flux and energy-flux
        /// units.
        /// </summary>
        public UnitErosionDepositionRate(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flux, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitFluxGramPerSqCentimeterPerSec : UnitErosionDepositionRate
    {
        /// <summary>
        /// One g/cm²/s equals 8.64e8 g/m²/day (1e4 cm² per m² times 86400 s per day).
        /// </summary>
        public UnitFluxGramPerSqCentimeterPerSec() : base(0, "gram per square centimeter per second", "g/cm²/s", 8.64e8, 0) { }
    }
    public class UnitFluxGramPerSqMeterPerDay : UnitErosionDepositionRate
    {
        public UnitFluxGramPerSqMeterPerDay() : base(4500, "gram per square meter per day", "g/m²/day", 1, 0) { }
    }
    #endregion
}
