using EVRALIX.Common.UnitConversion;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Something whose unit is chosen from a list that depends on its type (TEnum), e.g. a
    /// tracer class whose units follow its DyeType.
    /// </summary>
    public interface IHasUnitSelection<TEnum> where TEnum : struct, Enum
    {
        List<IUnits> AvailableUnits { get; }
    }
}
