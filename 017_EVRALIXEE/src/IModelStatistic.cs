/*
 * Describes a statistic computed from a model context, with descriptive text and supported units.
 */
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE;

public interface IModelStatistic
{
    string Key { get; }
    string Name { get; }
    string UnitName { get; }
    string Description { get; }
    Units[] Units { get; }
    float Compute(ModelStatisticContext context);
    /// <summary>
    /// The default ignores magnitude and passes Units and UnitName to StatisticUnitScale.None.
    /// </summary>
    StatisticUnitScale GetUnitScale(double magnitude) => StatisticUnitScale.None(Units, UnitName);
}
