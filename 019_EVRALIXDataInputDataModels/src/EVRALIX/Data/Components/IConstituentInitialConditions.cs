using EVRALIX.Data.InputDataModels;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// A constituent class with one set of water-column initial conditions.
    /// </summary>
    public interface IConstituentInitialConditions
    {
        InitialConditionsBase InitialConditions { get; set; }
    }
}
