using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>A doubtful ship record: the particulars in doubt and why.</summary>
/// <param name="Doubtful">The doubtful particulars.</param>
/// <param name="Reason">Why they are doubtful.</param>
public sealed record ShipImplausibility(IReadOnlyList<ShipParticular> Doubtful, string Reason);
