using System;
using System.Collections.Generic;

namespace EVRALIX.EE;

/// <summary>
/// Data for the Update Ship Data review dialog: one row per ship that was processed,
/// with the particulars that were filled from the ship database.
/// </summary>
public sealed class ShipUpdateResult
{
    /// <summary>
    /// The dialog reads each row's ship back from this property, so every result must carry one.
    /// </summary>
    public required EVRALIX.EFDC.ShipInfo Ship { get; init; }
    /// <summary>
    /// Drives NeedsData; any status other than Updated, Complete and NotInDatabase is shown as
    /// "Still missing".
    /// </summary>
    public ShipUpdateStatus Status { get; init; }

    /// <summary>Particulars filled from the database.</summary>
    public string Filled { get; init; } = "";

    /// <summary>Particulars the database did not provide.</summary>
    public IReadOnlyList<string> Missing { get; init; } = Array.Empty<string>();

    /// <summary>Rendering of the database's own data.</summary>
    public string Database { get; init; } = "";

    /// <summary>Notes shown for the ship.</summary>
    public string Notes { get; init; } = "";

    /// <summary>Particulars the ship already had whose values differ from the database's.</summary>
    public string Differences { get; init; } = "";

    /// <summary>Only ships whose particulars are still not complete are offered for an online search.</summary>
    public bool NeedsData => Status == ShipUpdateStatus.NotInDatabase || Status == ShipUpdateStatus.StillMissing;
}
