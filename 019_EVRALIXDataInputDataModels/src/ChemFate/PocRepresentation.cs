namespace EVRALIX.Data.InputDataModels.ChemFate;

/// <summary>
/// How particulate organic carbon is given: as a concentration (POC) or as a fraction (FPOC).
/// </summary>
public enum PocRepresentation
{
    Poc = 0,
    Fpoc = 1,
    // Other names the chemical-fate parameters use: POC given as input, or computed (simulated) from the sediment fractions
    Input = Poc,
    Manual = Poc,
    Simulated = Fpoc,
    Computed = Fpoc
}
