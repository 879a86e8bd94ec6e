/*
 * Collects ready-made unit instances under abstract group classes, so callers read them as static
 * properties such as DefaultDensityUnitGroup.MilligramPerLiter instead of constructing units. Each
 * group derives from a category base, adds IUnits, and has a protected constructor that only
 * chains to the base's parameterless one, so no group is instantiated directly. Every property is
 * get-only with a static initializer, so it holds one instance per group that every reader shares.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class DefaultDensityUnitGroup : UnitDensity, IUnits
    {
        protected DefaultDensityUnitGroup() : base() { }

        public static UnitDensityMilligramPerLiter MilligramPerLiter { get; } = new UnitDensityMilligramPerLiter();
        public static UnitDensityNanogramPerLiter NanogramPerLiter { get; } = new UnitDensityNanogramPerLiter();
        public static UnitDensityKilogramPerLiter KilogramPerLiter { get; } = new UnitDensityKilogramPerLiter();
        public static UnitDensityKilogramPerCubicMeter KilogramPerCubicMeter { get; } = new UnitDensityKilogramPerCubicMeter();
        public static UnitDensityTonnePerCubicMeter TonnePerCubicMeter { get; } = new UnitDensityTonnePerCubicMeter();
        public static UnitDensityGramPerCubicMeter GramPerCubicMeter { get; } = new UnitDensityGramPerCubicMeter();
        public static UnitDensityGramPerCubicCentimeter GramPerCubicCentimeter { get; } = new UnitDensityGramPerCubicCentimeter();
        public static ArealDensityGramPerSqMeter GramPerSqrMeter { get; } = new ArealDensityGramPerSqMeter();
        public static UnitDensityMilligramPerCubicMeter MilligramPerCubicMeter { get; } = new UnitDensityMilligramPerCubicMeter();
        public static UnitDensityMicrogramPerCubicMeter MicrogramPerCubicMeter { get; } = new UnitDensityMicrogramPerCubicMeter();
        public static UnitDensityGramPerLiter GramPerLiter { get; } = new UnitDensityGramPerLiter();
        public static UnitDensityMilligramPerKilogram MilligramPerKilogram { get; } = new UnitDensityMilligramPerKilogram();
        public static UnitDensityMicrogramPerLiter MicrogramPerLiter { get; } = new UnitDensityMicrogramPerLiter();
        public static UnitCarbonMilligramPerLiter CarbonMilligramPerLiter { get; } = new UnitCarbonMilligramPerLiter();
        /// <summary>
        /// PartPerThousand and PSU are UnitDensityPartPerThousand and UnitDensityPSU, which are
        /// different types from UnitSalinityPPT and UnitSalinityPSU in the salinity category. Code
        /// that tests for one type will not match the other.
        /// </summary>
        public static UnitDensityPartPerThousand PartPerThousand { get; } = new UnitDensityPartPerThousand();
        public static UnitDensityPSU PSU { get; } = new UnitDensityPSU();
        public static UnitDensityPartPerMillion PartPerMillion { get; } = new UnitDensityPartPerMillion();
        public static UnitDensityPartPerBillion PartPerBillion { get; } = new UnitDensityPartPerBillion();
    }

    public abstract class DimensionlessUnitGroup : UnitDimensionless, IUnits
    {
        protected DimensionlessUnitGroup() : base() { }

        public static UnitFraction Fraction { get; } = new UnitFraction();
        public static UnitPercent Percent { get; } = new UnitPercent();
    }

    public abstract class OrganismCountUnitGroup : UnitOrganismCount, IUnits
    {
        protected OrganismCountUnitGroup() : base() { }

        /// <summary>
        /// This instance comes from UnitCystPer100Liter's own constructor with id 0 and scale 1.
        /// The group's base() call reaches UnitOrganismCount's parameterless constructor, which
        /// sets m_Name to "Organism Count".
        /// </summary>
        public static UnitCystPer100Liter CystPer100Liter { get; } = new UnitCystPer100Liter();
    }

    /// <summary>
    /// This group gives water age time units from second to year as seven shared UnitTime
    /// instances, and it derives from UnitTime itself.
    /// </summary>
    public abstract class AgeOfWaterUnitGroups : UnitTime, IUnits
    {
        protected AgeOfWaterUnitGroups() : base() { }

        public static UnitTimeHour Hour { get; } = new UnitTimeHour();
        public static UnitTimeSecond Second { get; } = new UnitTimeSecond();
        public static UnitTimeMinute Minute { get; } = new UnitTimeMinute();
        public static UnitTimeDay Day { get; } = new UnitTimeDay();
        public static UnitTimeWeek Week { get; } = new UnitTimeWeek();
        public static UnitTimeMonth Month { get; } = new UnitTimeMonth();
        public static UnitTimeYear Year { get; } = new UnitTimeYear();
    }
}
