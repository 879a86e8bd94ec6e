namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// Fill only the missing ship fields, or recalculate every field that can be estimated.
/// </summary>
public enum ShipFillMode
{
    FillMissing,
    Recalculate,

    IfMissing = FillMissing
}
