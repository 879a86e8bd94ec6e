using EVRALIX.Common.UnitConversion;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// The units a quantity may be given in (e.g. DyeUnits for tracers).
    /// </summary>
    public interface IUnitProvider
    {
        IEnumerable<IUnits> GetAllUnits();
    }
}
