using System;
using System.Collections.Generic;
using System.Linq;

using EVRALIX.Data.InputDataModels.Decomposition;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Geometry utilities for decomposition cuts — the place the quirks of the cut record live in
    /// one spot. A cut's span <c>Start</c>→<c>End</c> is not ascending in general; a cut can also
    /// stop early in x or y around gaps and islands.
    /// </summary>
    public static class CutGeometry
    {
        /// <summary>The spanned interior-index extent (the span is normalized: <c>lo</c> ≤ <c>hi</c>).</summary>
        public static (int Lo, int Hi) Extent(CutSegment segment)
        {
            bool vertical = segment.Orientation == FaceOrientation.Vertical;
            int from = vertical ? segment.Start.I : segment.Start.J;
            int to = vertical ? segment.End.I : segment.End.J;
            // Start→End may run in either direction, so the pair is ordered here and callers can
            // rely on Lo ≤ Hi.
            return from <= to ? (from, to) : (to, from);
        }

        /// <summary>The cut face coordinate (the constant index perpendicular to the cut).</summary>
        public static int Face(CutSegment segment) =>
            segment.Orientation == FaceOrientation.Vertical ? segment.Start.J : segment.Start.I;

        /// <summary>
        /// The node at one end of the cut's span, in the <c>IJ</c> convention of
        /// <see cref="CutDecompositionPlanner"/>: for a vertical cut (a run along <c>i</c>),
        /// <c>IJ.I</c> is the node's <c>i</c> and <c>IJ.J</c> the cut's constant <c>j</c>; for a
        /// horizontal cut the roles swap.
        /// </summary>
        public static IJ Node(CutSegment segment, CutSide side)
        {
            var (lo, hi) = Extent(segment);
            // Nodes lie between cells, so a span of cells lo..hi runs from node lo to node hi + 1.
            // For example, cells 3..7 give end nodes 3 and 8.
            int along = side == CutSide.Low ? lo : hi + 1;
            int face = Face(segment);
            return segment.Orientation == FaceOrientation.Vertical ? new IJ(along, face) : new IJ(face, along);
        }

        /// <summary>The opposite end of a cut's span.</summary>
        public static CutSide Other(CutSide side) => side == CutSide.Low ? CutSide.High : CutSide.Low;

        /// <summary>
        /// The cut's free ends: node terminals not continued (or terminated) by another cut —
        /// islands sitting on the cut line and gap boundaries short of it. A cut whose terminal
        /// node lies on another cut's line within that cut's span is continued through it and is
        /// not free; two perpendicular cuts meeting node to node continue each other.
        /// </summary>
        public static IReadOnlyList<CutFreeEnd> Ends(IReadOnlyList<CutSegment> segments)
        {
            var result = new List<CutFreeEnd>();
            // A null list has no cuts and so gives no free ends.
            if (segments == null)
            {
                return result;
            }

            var sides = new[] { CutSide.Low, CutSide.High };
            for (int k = 0; k < segments.Count; k++)
            {
                var a = segments[k];
                // Null entries are skipped rather than removed, so each CutFreeEnd.Index still
                // matches the position in the given list.
                if (a is null)
                {
                    continue;
                }

                foreach (var side in sides)
                {
                    // Each end is tested on its own. A cut can be free at one end, at both, or at
                    // neither.
                    if (!Closed(segments, k, side))
                    {
                        result.Add(new CutFreeEnd(k, a, side));
                    }
                }
            }

            return result;
        }

        private static bool Closed(IReadOnlyList<CutSegment> segments, int index, CutSide side)
        {
            var a = segments[index];
            var (aLo, aHi) = Extent(a);
            // This is the first cell just past this end. A cut on the same line continues this one
            // only if its span covers that cell. For example, a span of 3..7 has end cells 2 and
            // 8, and a same-face cut spanning 8..12 closes the high end.
            int end = side == CutSide.Low ? aLo - 1 : aHi + 1;
            int aFace = Face(a);
            var node = Node(a, side);

            for (int other = 0; other < segments.Count; other++)
            {
                if (other == index)
                {
                    continue;
                }

                var b = segments[other];
                if (b is null)
                {
                    continue;
                }

                if (b.Orientation == a.Orientation && Face(b) == aFace)
                {
                    var (bLo, bHi) = Extent(b);
                    if (end >= bLo && end <= bHi)
                    {
                        return true;
                    }
                }
                else if (Sides.Any(s =>
                    {
                        var n = Node(b, s);
                        return n.I == node.I && n.J == node.J;
                    }) || OnSpan(b, node))
                {
                    return true;
                }
            }

            return false;
        }

        private static readonly CutSide[] Sides = { CutSide.Low, CutSide.High };

        private static bool OnSpan(CutSegment segment, IJ node)
        {
            var (lo, hi) = Extent(segment);
            bool vertical = segment.Orientation == FaceOrientation.Vertical;
            int along = vertical ? node.I : node.J;
            int face = vertical ? node.J : node.I;
            return face == Face(segment) && along >= lo && along <= hi + 1;
        }
    }

    /// <summary>
    /// A free end of a cut (an end terminal node not continued by another cut): an island the
    /// cut approaches without reaching, or a gap boundary short of the cut line.
    /// </summary>
    /// <param name="Index">The cut's index in the segment list.</param>
    /// <param name="Segment">The cut.</param>
    /// <param name="Side">The end, in <see cref="CutGeometry.Extent"/> terms.</param>
    public readonly record struct CutFreeEnd(int Index, CutSegment Segment, CutSide Side);

    /// <summary>
    /// Settings for the cut planner: the balance tolerance and a per-piece size rule.
    /// </summary>
    public sealed record CutPlannerOptions
    {
        /// <summary>
        /// The largest acceptable deviation of a piece's active-cell count from the ideal share
        /// (<c>activeCells / pieceCount</c>), as a fraction — the default 0.05 is 5%.
        /// </summary>
        public double Tolerance { get; init; } = 0.05;

        /// <summary>
        /// The smallest acceptable active-cell count for a piece. When unset (default), the
        /// reference's size rule applies: at least twice the orphan-removal threshold.
        /// </summary>
        public int? MinCellsPerSubdomain { get; init; }

        /// <summary>The minimum-cells rule for a plan: the override, or <c>2 × max(1, OrphanMinCells)</c>.</summary>
        internal int MinCells(CutDecomposition spec)
        {
            // The outer Max keeps the result at least 1 even for a zero or negative override. With
            // OrphanMinCells 4 the rule gives 8. With no options, or OrphanMinCells 0, it gives 2.
            return Math.Max(1, MinCellsPerSubdomain ?? 2 * Math.Max(1, spec.Options?.OrphanMinCells ?? 1));
        }
    }

    /// <summary>
    /// A cutting plan: which cuts to apply and the partition they give.
    /// </summary>
    /// <param name="CutIds">The applied cuts, in application order.</param>
    /// <param name="SubdomainIds">Each cut's resulting piece.</param>
    /// <param name="Result">The decomposition result for the plan.</param>
    /// <param name="Notes">Planner messages.</param>
    /// <param name="Imbalance">The worst piece's relative deviation from the ideal share.</param>
    public sealed record CutPlan(
        IReadOnlyList<int> CutIds,
        IReadOnlyList<int> SubdomainIds,
        CutDecompositionResult Result,
        IReadOnlyList<string> Notes,
        double Imbalance)
    {
        /// <summary>The plan's halo cells.</summary>
        public int HaloCells => Result.HaloCells;
    }
}
