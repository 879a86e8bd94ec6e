namespace EVRALIX.Data.InputDataModels.Propwash;

using System.Collections.Generic;

/// <summary>Where reports about a ship come from, by name, and which of them to believe where they disagree.</summary>
public static class ShipSources
{
    public const string VesselFinder = "VesselFinder";

    public const string VesselTracker = "vesseltracker";

    public const string Tugboat = "Tugboat Information";

    /// <summary>The sources in the order they are believed when they disagree, most trusted first.</summary>
    public static IReadOnlyList<string> Priority { get; } = [ Tugboat, VesselFinder, VesselTracker ];
}
