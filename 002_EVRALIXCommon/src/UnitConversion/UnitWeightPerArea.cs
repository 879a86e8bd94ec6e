/*
 * Defines areal density units in kilograms per square meter under UnitCategory.Weight, plus one
 * UnitFlux subclass, each with offset 0.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Weight per area Dimensions

    public abstract class ArealDensity : Units
    {
        public ArealDensity()
            : base()
        {
            m_Name = "Areal Density";
        }

        /// <summary>
        /// Passes UnitCategory.Weight, the same category as the plain mass units.
        /// </summary>
        public ArealDensity(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Weight, id, name, abbr, scale, offset)
        {
        }
    }

    public class ArealDensityKilogramPerSqMeter : ArealDensity
    {
        public ArealDensityKilogramPerSqMeter() : base(4402, "kilogram per square meter", "kg/m²", 1, 0) { }
    }
    public class ArealDensityGramPerSqMeter : ArealDensity
    {
        public ArealDensityGramPerSqMeter() : base(4400, "gram per square meter", "g/m²", 1e-3, 0) { }
    }
    public class ArealDensityGramPerSqCentimeter : ArealDensity
    {
        /// <summary>
        /// 1 g/cm² = 1e-3 kg / 1e-4 m² = 10 kg/m².
        /// </summary>
        public ArealDensityGramPerSqCentimeter() : base(0, "gram per square centimeter", "g/cm²", 10, 0) { }
    }
    public class UnitFluxMilligramPerSqCentimeter : UnitFlux
    {
        /// <summary>
        /// Derives from UnitFlux, so it registers under UnitCategory.Flux with scale 1, the same as
        /// kg/s/m.
        /// </summary>
        public UnitFluxMilligramPerSqCentimeter() : base(0, "milligram per square centimeter per second", "mg/cm²/s", 1, 0) { }
    }
    /// <summary>
    /// Derives from ArealDensity; 1 mg/m² = 1e-6 kg/m² by its scale.
    /// </summary>
    public class ArealDensityMilligramPerSqMeter : ArealDensity
    {
        public ArealDensityMilligramPerSqMeter() : base(4404, "milligram per square meter", "mg/m²", 1e-6, 0) { }
    }
    #endregion
}
