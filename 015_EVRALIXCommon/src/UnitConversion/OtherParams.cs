/*
 * Defines standalone units that derive straight from Units and pass their category themselves,
 * with no per-category base in between. All of them have scale 1 and offset 0. Six use
 * UnitCategory.Dimensionless even though they carry labels such as 1/day or #/m³. The light
 * extinction coefficient uses UnitCategory.Coefficients.
 */
namespace EVRALIX.Common.UnitConversion
{
    public class UnitPerDay : Units
    {
        public UnitPerDay() : base(UnitCategory.Dimensionless, 9600, "per day", "1/day", 1, 0) { }
    }

    public class UnitFiltrationRate : Units
    {
        public UnitFiltrationRate() : base(UnitCategory.Dimensionless, 9500, "litter per hour per individual", "L/hr/#", 1, 0) { }
    }

    public class UnitCountIndividuals : Units
    {
        public UnitCountIndividuals() : base(UnitCategory.Dimensionless, 9400, "individuals", "#", 1, 0) { }
    }

    public class UnitStockingDensityPerCubicMeter : Units
    {
        public UnitStockingDensityPerCubicMeter() : base(UnitCategory.Dimensionless, 9700, "individuals per cubic meter", "#/m³", 1, 0) { }
    }

    public class UnitStockingDensityPerSquareMeter : Units
    {
        public UnitStockingDensityPerSquareMeter() : base(UnitCategory.Dimensionless, 9300, "individuals per square meter", "#/m²", 1, 0) { }
    }

    public class UnitPlantDensityPerSquareMeter : Units
    {
        /// <summary>
        /// It shares id 9300 with UnitStockingDensityPerSquareMeter, and both are per-square-meter
        /// counts at scale 1.
        /// </summary>
        public UnitPlantDensityPerSquareMeter() : base(UnitCategory.Dimensionless, 9300, "Plant Density", "plants/m²", 1, 0) { }
    }

    public class UnitLightExtinctionCoeff : Units
    {
        public UnitLightExtinctionCoeff() : base(UnitCategory.Coefficients, 5000, "Light Extinction Coefficient", "1/m", 1, 0) { }
    }
}
