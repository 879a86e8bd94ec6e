namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// What the estimator does with a vessel that has no propulsion of its own (barges…).
/// </summary>
public enum NonPropelledHandling
{
    SkipPropeller,
    Estimate,
    Deactivate
}
