#nullable disable
using System.Collections.Generic;
using EVRALIX.Data.InputDataModels.Decomposition;

namespace EVRALIX.EFDC;

/// <summary>
/// The outcome of one cut decomposition. Every member is required and init-only, so all of them are
/// set at construction and none can be reassigned afterwards.
/// </summary>
public sealed class CutDecompositionResult
{
    public required int[] DomainOfCell { get; init; }
    public required int[] SeedOfCell { get; init; }
    public required IReadOnlyList<CutSealDiagnostic> Seals { get; init; }
    public required IReadOnlyList<CutSubDomainStats> Subdomains { get; init; }
    public required IReadOnlyList<OrphanRegion> Orphans { get; init; }
    public required IReadOnlyList<CutOpenedFace> OpenedFaces { get; init; }
    public required IReadOnlyList<(int A, int B)> Adjacency { get; init; }
    public required IReadOnlyList<CutExchange> Exchanges { get; init; }
    public required IReadOnlyList<DecompCheck> Checks { get; init; }
    public required int LabelledCells { get; init; }
    public required double Imbalance { get; init; }
    public required int HaloCells { get; init; }

    /// <summary>
    /// Valid only while no check carries Error severity. Checks of any other severity never make it
    /// invalid, and an empty Checks list counts as valid.
    /// </summary>
    public bool IsValid
    {
        get
        {
            foreach (DecompCheck check in Checks)
            {
                // The first error settles the answer, so the remaining checks are not examined.
                if (check.Severity == CheckSeverity.Error)
                {
                    return false;
                }
            }

            return true;
        }
    }
}

/// <summary>
/// One region the sweep could not seed: enclosed by the cuts and left holding no cell.
/// </summary>
/// <param name="Cells">The enclosed cells, in grid index.</param>
/// <param name="BoundingBox">Their extent, in grid columns and rows.</param>
/// <param name="AbsorbedInto">The domain merged to carry the region, or <c>null</c> if it was left out and reported.</param>
/// <param name="IsCutBounded">Every link from the region to its host runs through a cut seal.</param>
public sealed record OrphanRegion(
    int[] Cells,
    BoundingBox BoundingBox,
    int? AbsorbedInto,
    bool IsCutBounded,
    int? ParkedBy = null,
    bool IsPocket = false)
{
    /// <summary>
    /// Read from Cells on each access, so it always equals the array's current length.
    /// </summary>
    public int Count => Cells.Length;
}

/// <summary>
/// One face a cut carries: the cell whose face the cut touches, the face, and its span.
/// </summary>
/// <param name="CutId">Which cut the face belongs to.</param>
/// <param name="Orientation">The wall the cut runs along.</param>
/// <param name="Face">The boundary, in grid index: a column for a vertical cut, a row for a horizontal one.</param>
/// <param name="Along">The row or column the run is taken along.</param>
public sealed record CutOpenedFace(int CutId, FaceOrientation Orientation, int Face, int Along);

/// <summary>
/// What crosses one cut: the near side's cells it sends to the far side and the far
/// cells it receives, in grid index.
/// </summary>
/// <param name="Send">Near-side cells dealt to <paramref name="ToId"/>.</param>
/// <param name="Receive">Far-side cells taken from <paramref name="ToId"/>.</param>
public sealed record CutExchange(int FromId, int ToId, int[] Send, int[] Receive);

/// <summary>
/// A narrow section at a cut: its position, its direction, its span in cells and the
/// cells on either side of it.
/// </summary>
/// <param name="I">Lowest column the seal occupies.</param>
/// <param name="J">Lowest row the seal occupies.</param>
/// <param name="AlongI">The seal runs down its rows — a vertical cut.</param>
/// <param name="Low">The lower-column (vertical) or lower-row (horizontal) live cell at the cut.</param>
/// <param name="High">The cell on the far side.</param>
public sealed record ThinSection(int Domain, int I, int J, bool AlongI, int Cells, int Low, int High);
