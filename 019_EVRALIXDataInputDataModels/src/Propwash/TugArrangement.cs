namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// Where a tug's propellers sit: aft (conventional or ASD) or forward (tractor).
/// </summary>
public enum TugArrangement
{
    ConventionalOrAsd,
    Tractor,

    TractorAzimuth = Tractor
}
