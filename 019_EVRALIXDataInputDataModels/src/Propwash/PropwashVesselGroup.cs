namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// The vessel groups of the propwash white paper; each has one entry in
/// <see cref="VesselGroupDefaults.All"/>. Stored on a ship by its name.
/// </summary>
public enum PropwashVesselGroup
{
    Tanker,
    BulkCarrier,
    ContainerShip,
    GeneralCargo,
    RoRoCargo,
    Passenger,
    SmallBoat,
    Tugboat,
    AllVessels
}
