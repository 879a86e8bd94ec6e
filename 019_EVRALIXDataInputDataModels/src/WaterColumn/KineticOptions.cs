namespace EVRALIX.Data.InputDataModels.WaterColumn;

/// <summary>
/// The volatilization kinetics (KL_OPT); 0 turns volatilization off.
/// </summary>
public enum KineticOptions
{
    IgnoreVolatilization = 0,
    OConnor = 1,
    MacKayAndYeun = 2
}
