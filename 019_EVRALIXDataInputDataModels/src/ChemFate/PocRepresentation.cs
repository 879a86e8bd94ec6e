namespace EVRALIX.Data.InputDataModels.ChemFate;

/// <summary>
/// How particulate organic carbon is given: as a concentration (POC) or as a fraction (FPOC).
/// </summary>
public enum PocRepresentation
{
    Poc = 0,
    Fpoc = 1
}
