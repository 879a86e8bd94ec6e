/*
 * Supplies the units allowed for each dye type. There are two static lists: mass-per-volume,
 * ratio, count and dimensionless units shared by most dye types, and a separate list of time units
 * for age-of-water. The unit-provider method returns both lists joined. UnitsByType points each
 * dye type at one of the two lists.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Tracers;

public class DyeUnits : IUnitProvider
{
    /// <summary>
    /// This is an explicit interface implementation, so it is reachable only through an
    /// IUnitProvider reference. ToList builds a new list on each call, so a caller cannot grow the
    /// static lists through it. The default units come first, then the seven time units.
    /// </summary>
    IEnumerable<IUnits> IUnitProvider.GetAllUnits() =>
        DefaultUnits.Concat(AgeOfWaterUnits).ToList();

    /// <summary>
    /// This list is referenced by five of the six dye types in UnitsByType. The order written here
    /// is the order returned to callers.
    /// </summary>
    private static readonly List<IUnits> DefaultUnits =
    [
        DefaultDensityUnitGroup.MilligramPerLiter,
        DefaultDensityUnitGroup.NanogramPerLiter,
        DefaultDensityUnitGroup.KilogramPerLiter,
        DefaultDensityUnitGroup.KilogramPerCubicMeter,
        DefaultDensityUnitGroup.TonnePerCubicMeter,
        DefaultDensityUnitGroup.GramPerCubicMeter,
        DefaultDensityUnitGroup.GramPerCubicCentimeter,
        DefaultDensityUnitGroup.GramPerSqrMeter,
        DefaultDensityUnitGroup.MilligramPerCubicMeter,
        DefaultDensityUnitGroup.MicrogramPerCubicMeter,
        DefaultDensityUnitGroup.GramPerLiter,
        DefaultDensityUnitGroup.MilligramPerKilogram,
        DefaultDensityUnitGroup.MicrogramPerLiter,
        DefaultDensityUnitGroup.CarbonMilligramPerLiter,
        DefaultDensityUnitGroup.PartPerThousand,
        DefaultDensityUnitGroup.PSU,
        DefaultDensityUnitGroup.PartPerMillion,
        DefaultDensityUnitGroup.PartPerBillion,
        OrganismCountUnitGroup.CystPer100Liter,
        DimensionlessUnitGroup.Fraction,
        DimensionlessUnitGroup.Percent,
    ];

    /// <summary>
    /// Time units for age-of-water tracers. They are listed with Hour first rather than in size
    /// order, and that order is kept in what callers receive.
    /// </summary>
    private static readonly List<IUnits> AgeOfWaterUnits =
    [
        AgeOfWaterUnitGroups.Hour,
        AgeOfWaterUnitGroups.Second,
        AgeOfWaterUnitGroups.Minute,
        AgeOfWaterUnitGroups.Day,
        AgeOfWaterUnitGroups.Week,
        AgeOfWaterUnitGroups.Month,
        AgeOfWaterUnitGroups.Year,
    ];

    /// <summary>
    /// Must stay below DefaultUnits and AgeOfWaterUnits. Static initializers run in textual order,
    /// so moving this up would store null lists. Every type but AgeOfWater shares one list
    /// instance, so adding a unit to one adds it to all of them.
    /// </summary>
    public static readonly Dictionary<DyeType, List<IUnits>> UnitsByType = new()
    {
        [DyeType.Conservative] = DefaultUnits,
        [DyeType.NonConservative] = DefaultUnits,
        [DyeType.AgeOfWater] = AgeOfWaterUnits,
        [DyeType.Benthic] = DefaultUnits,
        [DyeType.Particulate] = DefaultUnits,
        [DyeType.OilandGrease] = DefaultUnits,
    };
}
