namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// The initial-condition flag: one constant value, or spatially varying values read from file.
/// The numbers are those of the flag and of DataSource (Constant 0, Ascii 1).
/// </summary>
public enum InitialConditionMode
{
    Constant = 0,
    Spatial = 1
}
