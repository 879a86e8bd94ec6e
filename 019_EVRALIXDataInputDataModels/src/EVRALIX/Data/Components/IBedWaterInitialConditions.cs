using EVRALIX.Data.InputDataModels;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// A constituent class with initial conditions in the water column and in the bed.
    /// </summary>
    public interface IBedWaterInitialConditions
    {
        InitialConditionsBase InitialConditionsWater { get; set; }
        InitialConditionsBase InitialConditionsBed { get; set; }
    }
}
