using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC;

/// <summary>One rendered face of a MPI subdomain boundary — a cell and the side of it
/// that lies on the boundary.</summary>
public readonly record struct SubDomainBoundaryFace(int Cell, CellFaceSide Side);

/// <summary>
/// The exchange faces of one rank of an MPI-partitioned mesh: every face whose neighbour
/// across it carries a different subdomain label, or — with <c>outerEdge</c>
/// — every face of a labelled cell open to the outside.
/// <para>
/// One call, not two: <see cref="SubDomainBoundaryLayer"/> draws both kinds of face from
/// this one computation, so the choice of which faces to emit lives in one place.
/// </para>
/// </summary>
public static class SubDomainBoundaryFaces
{
    /// <summary>
    /// Boundary faces of the labelled cells. <paramref name="labels"/> are cell-ordinal
    /// indexed and <b>may be null</b>: a null array, or one whose length is not
    /// <c>Grid.LC</c>, yields no faces. A NaN label marks an unlabelled cell.
    /// </summary>
    public static List<SubDomainBoundaryFace> Compute(Grid grid, float[]? labels, bool outerEdge)
    {
        var emitted = new List<SubDomainBoundaryFace>();
        // The length must equal LC exactly. The Min below also guards against a Cells list shorter
        // than the labels.
        if (grid == null || labels == null || labels.Length != grid.LC) return emitted;

        int count = Math.Min(labels.Length, grid.Cells.Count);
        for (int i = 0; i < count; ++i)
        {
            Cell cell = grid.Cells[i];
            if (cell == null) continue;

            float label = labels[i];
            // An unlabelled cell participates through OUTER edges only: a NaN label must never
            // satisfy the exchange edge against a NaN neighbour.
            bool labelled = !float.IsNaN(label);

            int west = IndexAt(grid, labels, cell.Col - 1, cell.Row);
            // Only the west and south neighbours are compared, so each shared interior face is
            // emitted once, from the cell on its east or north side. Example: labels 1 at (3,5)
            // and 2 at (4,5) emit a single West face of (4,5).
            if (west >= 0 ? !SameLabel(label, labels[west]) : outerEdge && labelled)
            {
                emitted.Add(new SubDomainBoundaryFace(i, CellFaceSide.West));
            }

            int south = IndexAt(grid, labels, cell.Col, cell.Row - 1);
            if (south >= 0 ? !SameLabel(label, labels[south]) : outerEdge && labelled)
            {
                emitted.Add(new SubDomainBoundaryFace(i, CellFaceSide.South));
            }

            // East and north faces are emitted only when open to the outside. An interior east or
            // north face is already covered by its neighbour's west or south test.
            if (outerEdge && labelled)
            {
                if (IndexAt(grid, labels, cell.Col + 1, cell.Row) < 0)
                    emitted.Add(new SubDomainBoundaryFace(i, CellFaceSide.East));
                if (IndexAt(grid, labels, cell.Col, cell.Row + 1) < 0)
                    emitted.Add(new SubDomainBoundaryFace(i, CellFaceSide.North));
            }
        }
        return emitted;
    }

    /// <summary>The two node indices that bound <paramref name="side"/> of <paramref name="cell"/>.
    /// The node winding depends on the sign of <c>Area</c>, so the indices of the second and
    /// fourth node swap roles for a cell whose area is not positive.</summary>
    public static (int A, int B) Corners(Cell cell, CellFaceSide side)
    {
        int ccwSouth, ccwNorth;
        // Example: with positive Area the West face runs from node 0 to node 1. With non-positive
        // Area it runs from node 0 to node 3.
        if (cell.Area > 0)
        {
            ccwSouth = 1;
            ccwNorth = 3;
        }
        else
        {
            ccwSouth = 3;
            ccwNorth = 1;
        }

        return side switch
        {
            CellFaceSide.West => (0, ccwSouth),
            CellFaceSide.South => (0, ccwNorth),
            CellFaceSide.East => (ccwNorth, 2),
            _ => (ccwSouth, 2),
        };
    }

    /// <summary>
    /// Cell-ordinal index of <c>(col, row)</c> in the grid, or -1 off the local
    /// grid. <see cref="Grid.Sub2Ind"/> is 1-based — 0 means off the grid — and
    /// <c>Cells</c> is 0-based.
    /// </summary>
    private static int IndexAt(Grid grid, float[] labels, int col, int row)
    {
        int ind = grid.Sub2Ind(col, row);
        // Indices above the label count are also treated as off-grid, so labels[...] is never read
        // out of range.
        return ind > 0 && ind <= labels.Length ? ind - 1 : -1;
    }

    /// <summary>Label equality where NaN means "unlabelled": NaN matches only NaN, so an
    /// unlabelled cell beside a labelled one shows the seam rather than being absorbed.</summary>
    private static bool SameLabel(float a, float b)
    {
        // A plain == would make NaN differ from NaN and draw seams between unlabelled cells.
        return float.IsNaN(a) ? float.IsNaN(b) : a == b;
    }
}
