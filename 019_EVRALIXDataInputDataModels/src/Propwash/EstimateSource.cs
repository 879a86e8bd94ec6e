namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// Where a proposed ship field came from (the source badge of its row).
/// </summary>
public enum EstimateSource
{
    Unknown,
    AisData,
    WhitePaper,
    ExpertDefault,

    AisTrack = AisData
}
