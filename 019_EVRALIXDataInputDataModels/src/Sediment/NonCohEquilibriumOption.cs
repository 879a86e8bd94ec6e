namespace EVRALIX.Data.InputDataModels.Sediment;

/// <summary>
/// Non-cohesive equilibrium concentration option (NonCohesiveErosion.EquilConcOpt, EFDC's ISNDEQ):
/// the values 1 to 5 that the sediment dialog's options 1 to 5 stand for.
/// </summary>
public enum NonCohEquilibriumOption
{
    PorcEqualToAvailibility = 1,
    PorcConcBasedOnBottomStress = 2,
    GarciaAndParker = 3,
    Wiberg = 4,
    cg4 = 5
}
