using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.FieldData;

/// <summary>
/// The evaluated drifter field: the released set plus tracked snapshots.
/// </summary>
public sealed record DrifterSet : FieldProduct
{
    /// <summary>Drifters at their release times.</summary>
    public IReadOnlyList<DrifterPosition> Initial { get; init; }

    /// <summary>
    /// Tracked positions per snapshot. Null when not tracked, where only the initial set is meaningful.
    /// </summary>
    public IReadOnlyList<IReadOnlyList<DrifterPosition>> Snapshots { get; init; }

    /// <summary>
    /// Model time (days) per snapshot. Parallel to <see cref="Snapshots"/>.
    /// </summary>
    public double[] Times { get; init; }

    /// <summary>Water depth per snapshot per subset cell (m). Null when not tracked.</summary>
    public float[][] Depth { get; init; }

    /// <summary>Bottom elevation (m) per snapshot per subset cell. Null when not tracked.</summary>
    public float[][] BotElv { get; init; }

    /// <summary>Number of drifters found in each subset cell. Null when not tracked.</summary>
    public float[] CellCounts { get; init; }

    /// <summary>Water volume (m³) per subset cell. Null when not tracked.</summary>
    public float[] CellVolumes { get; init; }

    /// <summary>The time reference of this set.</summary>
    public TimeRef Time { get; init; }

    /// <inheritdoc/>
    public override bool HasValues => Snapshots != null ? true : Time.Index == 0;

    /// <summary>
    /// True when the drifter is occupying a subset cell at time index <paramref name="t"/>, using the
    /// request's tolerance and tolerance line.
    /// </summary>
    public bool Collects(DrifterPosition drifter, int t, int[] cellIdx, out int row)
        => Collects(drifter, t, cellIdx, Request?.Tolerance, Request?.ToleranceLine, out row);

    /// <summary>
    /// The row index for a drifter: the position of its subset cell, -1 when the drifter is outside
    /// the subset. Without a CellSubset its row is <c>L[0] - 1</c>.
    /// </summary>
    public int RowOf(DrifterPosition sample)
    {
        int[] subset = Request?.CellSubset;
        if (subset == null)
        {
            // The row is the drifter's first cell index minus one; e.g. an L[0] of 5 gives row 4.
            return sample.L[0] - 1;
        }
        int row;
        // Membership is tested at time index 0, the release position.
        return Collects(sample, 0, subset, out row) ? row : -1;
    }

    /// <summary>
    /// Drifter/subset membership: a positive tolerance with a non-null line selects every line point
    /// within +-tolerance in XY; otherwise the cell is matched by the drifter's 1-based cell index.
    /// </summary>
    public static bool Collects(DrifterPosition drifter, int t, int[] cellIdx, float? tolerance,
        IReadOnlyList<EVRALIX.Common.Geometry.Point3D> line, out int row)
    {
        row = -1;
        // A null subset matches nothing, and row stays -1.
        if (cellIdx == null)
        {
            return false;
        }

        // Tolerance selection needs a value above zero and a line; a null, zero or negative
        // tolerance falls back to cell matching.
        bool tolSelect = tolerance.HasValue && tolerance.GetValueOrDefault() > 0f && line != null;
        float tol = tolerance.GetValueOrDefault();
        for (int i = 0; i < cellIdx.Length; i++)
        {
            if (tolSelect)
            {
                for (int j = 0; j < line.Count; j++)
                {
                    EVRALIX.Common.Geometry.Point3D p = line[j];
                    // The length guard is false for a null X or an out-of-range t, so such a
                    // drifter never matches.
                    if (t < drifter.X?.Length
                        && EVRALIX.Common.Numerics.MathHelpers.IsBetween(drifter.X[t], p.X - tol, p.X + tol)
                        && EVRALIX.Common.Numerics.MathHelpers.IsBetween(drifter.Y[t], p.Y - tol, p.Y + tol))
                    {
                        // The row is the subset position i, not the line point j.
                        row = i;
                        return true;
                    }
                }
            }
            else if (t < drifter.X?.Length && drifter.L[t] - 1 == cellIdx[i])
            {
                row = i;
                return true;
            }
        }
        return false;
    }
}
