namespace EVRALIX.Data.InputDataModels.Propwash;

using System.Collections.Generic;

/// <summary>The working record of one lookup: the reports found, which source filled each particular, and notes.</summary>
public sealed class ShipMerge
{
    public (string Source, ShipInfoData Data)? Authority { get; set; }

    public List<(string Source, ShipInfoData Data)> Found { get; } = [];

    /// <summary>
    /// A particular with no entry here has no known source, so DropInconsistent never clears it.
    /// </summary>
    public Dictionary<ShipParticular, string> FilledBy { get; } = new();

    public List<ShipParticular> Replaced { get; } = [];

    public List<string> Notes { get; } = [];
}
