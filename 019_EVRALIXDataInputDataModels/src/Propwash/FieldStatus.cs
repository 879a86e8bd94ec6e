namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// Whether a ship field is missing, holds a placeholder default, or holds a value of its own.
/// </summary>
public enum FieldStatus
{
    Missing,
    Placeholder,
    Existing,

    DefaultPlaceholder = Placeholder
}
