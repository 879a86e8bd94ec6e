namespace EVRALIX.Common.UnitConversion
{
   /// <summary>
    /// A number divided by time (one over time)
    /// </summary>
    public class UnitPerDay : Units
    {
        /// <summary>
        /// Dimensionless, per day
        /// </summary>
        public UnitPerDay()
            : base(UnitCategory.Dimensionless, 9600, "per day", "1/day", 1, 0)
        {
        }
    }
    /// <summary>
    /// Filtration rate in unit Liter per hour per Individual
    /// </summary>
    public class UnitFiltrationRate : Units
    {
        /// <summary>
        /// Dimensionless, Filtration rate in unit Liter per hour per Individual
        /// </summary>
        public UnitFiltrationRate()
            : base(UnitCategory.Dimensionless, 9500, "litter per hour per individual", "L/hr/#", 1, 0)
        {
        }
    }
    /// <summary>
    /// Counting individuals
    /// </summary>
    public class UnitCountIndividuals : Units
    {
        /// <summary>
        /// Dimensionless, counting individuals
        /// </summary>
        public UnitCountIndividuals()
            : base(UnitCategory.Dimensionless, 9400, "individuals", "#", 1, 0)
        {
        }
    }

    /// <summary>
    /// Stocking density in unit individuals per cubic meter
    /// </summary>
    public class UnitStockingDensityPerCubicMeter : Units
    {
        /// <summary>
        /// Dimensionless, Stocking density in unit individuals per cubic meter
        /// </summary>
        public UnitStockingDensityPerCubicMeter()
            : base(UnitCategory.Dimensionless, 9700, "individuals per cubic meter", "#/m³", 1, 0)
        {
        }
    }

    /// <summary>
    /// Stocking density in unit individuals per square meter
    /// </summary>
    public class UnitStockingDensityPerSquareMeter : Units
    {
        /// <summary>
        /// Dimensionless, Stocking density in unit individuals per square  meter
        /// </summary>
        public UnitStockingDensityPerSquareMeter()
            : base(UnitCategory.Dimensionless, 9300, "individuals per square meter", "#/m²", 1, 0)
        {
        }
    }  
    /// <summary>
    /// Plant density in unit plants per square meter
    /// </summary>
    public class UnitPlantDensityPerSquareMeter : Units
    {
        /// <summary>
        /// Dimensionless, Plant density in unit plants per square meter
        /// </summary>
        public UnitPlantDensityPerSquareMeter()
            : base(UnitCategory.Dimensionless, 9300, "Plant Density", "plants/m²", 1, 0)
        {
        }
    }

     /// <summary>
    /// Light extinction coefficient in unit 1/m
    /// </summary>
    public class UnitLightExtinctionCoeff : Units
    {
        /// <summary>
        /// Dimensionless, Light extinction coefficient in unit 1/m
        /// </summary>
        public UnitLightExtinctionCoeff()
            : base(UnitCategory.Coefficients, 5000, "Light Extinction Coefficient", "1/m", 1, 0)
        {
        }
    }
}
