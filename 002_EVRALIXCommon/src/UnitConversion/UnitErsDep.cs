namespace EVRALIX.Common.UnitConversion
{
    #region Erosion and Deposition Dimensions
    /// <summary>
    /// Reports the Flux category, so these rates share a category with kg/s/m and W/m².
    /// </summary>
    public abstract class UnitErosionDepositionRate : Units
    {
        public UnitErosionDepositionRate()
            : base()
        {
            m_Name = "Erosion/Deposition Rate";
        }

        public UnitErosionDepositionRate(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flux, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitFluxGramPerSqCentimeterPerSec : UnitErosionDepositionRate
    {
        /// <summary>
        /// Both units here have scale 1, so converting between them leaves the number unchanged.
        /// </summary>
        public UnitFluxGramPerSqCentimeterPerSec() : base(0, "gram per square centimeter per second", "g/cm²/s", 1, 0) { }
    }
    public class UnitFluxGramPerSqMeterPerDay : UnitErosionDepositionRate
    {
        public UnitFluxGramPerSqMeterPerDay() : base(4500, "gram per square meter per day", "g/m²/day", 1, 0) { }
    }
    #endregion
}
