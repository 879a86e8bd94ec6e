namespace EVRALIX.Data.InputDataModels.ChemFate;

/// <summary>
/// Whether the POC values are given by the user or derived from the sediment classes.
/// </summary>
public enum PocValueSource
{
    UserSpecified = 0,
    DerivedFromSediment = 1,
    // The name ToxicBed uses
    Manual = UserSpecified,
    // The name Model uses for flag 4 (focb.inp map read)
    Map = DerivedFromSediment
}
