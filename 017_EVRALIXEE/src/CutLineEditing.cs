namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EVRALIX.Data.InputDataModels.Decomposition;
    using EVRALIX.EFDC;

    /// <summary>
    /// The editing of the cut lines of a cut decomposition, as the cell map (drawing, picking and
    /// dragging cuts), the decomposition dialog (rows of legs) and the rebalancer (sliding legs)
    /// call it. Positions are in cell-index units: cell (i, j) is centred on (i, j), so a J face
    /// (a run along i at its row j, <see cref="CutGeometry"/>) lies at y = j - 0.5 and covers
    /// x = low - 0.5 .. high + 0.5, as CutLineSceneBridge.FaceSegment draws it; an
    /// I face the reverse.
    /// </summary>
    public static class CutLineEditing
    {
        // -- Reading a segment ------------------------------------------------------------

        /// <summary>A copy of the segment's geometry (null for none).</summary>
        public static CutSegment Snapshot(CutSegment segment)
        {
            if (segment?.Start == null || segment.End == null) return null;
            return new CutSegment
            {
                Orientation = segment.Orientation,
                Start = new IJ(segment.Start.I, segment.Start.J),
                End = new IJ(segment.End.I, segment.End.J)
            };
        }

        /// <summary>The index along the run of one end: i for a J face, j for an I face.</summary>
        public static int AxisOf(CutSegment segment, CutEnd end)
        {
            IJ node = end == CutEnd.Start ? segment.Start : segment.End;
            return IsJFace(segment) ? node.I : node.J;
        }

        /// <summary>
        /// The drawn ends of the segment, Start's first: the cell corners of its run while it is
        /// aligned (Start at the corner on its own side), else its raw endpoints.
        /// </summary>
        public static ((double X, double Y) Start, (double X, double Y) End) EndPoints(CutSegment segment)
        {
            if (!segment.IsAligned)
                return ((segment.Start.I, segment.Start.J), (segment.End.I, segment.End.J));
            double face = CutGeometry.Face(segment) - 0.5;
            int from = AxisOf(segment, CutEnd.Start), to = AxisOf(segment, CutEnd.End);
            // Start's corner is on the far side of its cell from End: 3..7 runs 2.5 to 7.5, 7..3 the reverse.
            double a = from <= to ? from - 0.5 : from + 0.5;
            double b = from <= to ? to + 0.5 : to - 0.5;
            return IsJFace(segment) ? ((a, face), (b, face)) : ((face, a), (face, b));
        }

        // -- Picking ----------------------------------------------------------------------

        /// <summary>The segment end within <paramref name="tolerance"/> of the point, the nearest one.</summary>
        public static CutGrip? HitEndpoint(CutLine cut, double x, double y, double tolerance)
        {
            CutGrip? hit = null;
            double best = tolerance;
            foreach (CutSegment segment in Segments(cut))
            {
                var (start, end) = EndPoints(segment);
                double ds = Distance(start, x, y), de = Distance(end, x, y);
                if (ds <= best) { best = ds; hit = new CutGrip(segment, CutEnd.Start); }
                if (de <= best) { best = de; hit = new CutGrip(segment, CutEnd.End); }
            }
            return hit;
        }

        /// <summary>The id of the cut drawn nearest the point, if one lies within <paramref name="tolerance"/>.</summary>
        public static int? NearestCut(CutDecomposition spec, double x, double y, double tolerance)
        {
            int? id = null;
            double best = tolerance;
            foreach (CutLine cut in spec?.CutLines ?? new List<CutLine>())
                foreach (CutSegment segment in Segments(cut))
                {
                    double d = DistanceTo(segment, x, y);
                    if (d <= best) { best = d; id = cut.Id; }
                }
            return id;
        }

        /// <summary>The seed cell under the point (within <paramref name="tolerance"/> of its centre), the nearest one.</summary>
        public static CutSeedHit? NearestSeed(CutDecomposition spec, double x, double y, double tolerance)
        {
            CutSeedHit? hit = null;
            double best = double.MaxValue;
            foreach (CutSubDomain domain in spec?.Subdomains ?? new List<CutSubDomain>())
            {
                var seeds = domain.SeedCells ?? new List<IJ>();
                for (int k = 0; k < seeds.Count; k++)
                {
                    double dx = Math.Abs(seeds[k].I - x), dy = Math.Abs(seeds[k].J - y);
                    if (dx > tolerance || dy > tolerance || dx + dy >= best) continue;
                    best = dx + dy;
                    hit = new CutSeedHit(domain.Id, k);
                }
            }
            return hit;
        }

        /// <summary>The cut's segment drawn nearest the point (null for no cut or no segment).</summary>
        public static CutSegment NearestSegment(CutLine cut, double x, double y) =>
            Segments(cut).OrderBy(s => DistanceTo(s, x, y)).FirstOrDefault();

        // -- Blocks and reaches -----------------------------------------------------------

        /// <summary>The home block of a grabbed end: the block of water beside the face at that end.</summary>
        public static CutCellActive HomeBlock(CutGrip grip, CutCellActive water, int ic, int jc)
        {
            var (start, end) = EndPoints(grip.Segment);
            var (x, y) = grip.End == CutEnd.Start ? start : end;
            return HomeBlock(grip.Segment, x, y, water, ic, jc);
        }

        /// <summary>
        /// The home block of a segment pressed at (x, y): the 8-connected block of water cells that
        /// holds the water cell beside the face nearest the press point along the run. A segment with
        /// no water beside it is bounded by the water alone.
        /// </summary>
        public static CutCellActive HomeBlock(CutSegment segment, double x, double y, CutCellActive water, int ic, int jc)
        {
            if (segment?.Start == null || segment.End == null || water == null) return water;
            bool jFace = IsJFace(segment);
            var (lo, hi) = CutGeometry.Extent(segment);
            int face = CutGeometry.Face(segment);
            int at = Math.Clamp((int)Math.Round(jFace ? x : y), lo, hi);
            // The cells beside the face at the press point first, then outward along the run.
            for (int d = 0; d <= hi - lo; d++)
                foreach (int a in new[] { at - d, at + d })
                {
                    if (a < lo || a > hi) continue;
                    foreach (int across in new[] { face - 1, face })
                    {
                        var (i, j) = jFace ? (a, across) : (across, a);
                        if (water(i, j)) return Block(i, j, water, ic, jc);
                    }
                }
            return water;
        }

        /// <summary>
        /// The faces the segment may move across without passing a bypass landing of its home block
        /// beside its run: a landing swept to the other side would link the two sides again.
        /// Unbounded when the grid has no bypass links.
        /// </summary>
        public static CutReach BypassReach(CutSegment segment, CutCellActive home, CutBypassLandings bypasses, int ic, int jc)
        {
            if (segment?.Start == null || segment.End == null || bypasses == null || bypasses.IsEmpty) return CutReach.Unbounded;
            bool jFace = IsJFace(segment);
            var (lo, hi) = CutGeometry.Extent(segment);
            int face = CutGeometry.Face(segment);
            int last = jFace ? jc : ic;
            bool Landing(int row)
            {
                for (int a = lo; a <= hi; a++)
                {
                    var (i, j) = jFace ? (a, row) : (row, a);
                    if (bypasses.GroupAt(i, j) != 0 && (home == null || home(i, j))) return true;
                }
                return false;
            }
            // Moving down to face f sweeps rows f..face-1; moving up to f sweeps rows face..f-1.
            int low = face;
            while (low > 1 && !Landing(low - 1)) low--;
            int high = face;
            while (high <= last && !Landing(high)) high++;
            return new CutReach(low, high);
        }

        // -- Moving -----------------------------------------------------------------------

        /// <summary>
        /// Puts the segment at <paramref name="from"/> moved by (di, dj) across its face (the part
        /// along its run is ignored), kept inside the grid and the reach, and its run then taken to
        /// the banks of the home block at the new face.
        /// </summary>
        public static void Translate(CutLine cut, CutSegment segment, CutSegment from, int di, int dj,
            CutDecomposition spec, CutCellActive water, int ic, int jc, CutCellActive home, CutReach? reach)
        {
            if (segment == null || from?.Start == null || from.End == null) return;
            bool jFace = IsJFace(from);
            int face = CutGeometry.Face(from) + (jFace ? dj : di);
            face = Math.Clamp(face, 1, jFace ? jc : ic);
            if (reach.HasValue) face = Math.Clamp(face, reach.Value.Low, reach.Value.High);
            segment.Orientation = from.Orientation;
            segment.Start = new IJ(from.Start.I, from.Start.J);
            segment.End = new IJ(from.End.I, from.End.J);
            CutDecompRows.SetFace(segment, face, ic, jc);
            ToBanks(segment, home ?? water, ic, jc);
        }

        /// <summary>
        /// Moves one end of the segment along its run to the point, inside the grid and, when a home
        /// block is given, no further than its banks. Returns the end that was moved.
        /// </summary>
        public static CutEnd MoveEndpoint(CutSegment segment, CutEnd end, double x, double y, int ic, int jc,
            CutDecomposition spec, CutCellActive home)
        {
            bool jFace = IsJFace(segment);
            int max = jFace ? ic : jc;
            int to = Math.Clamp((int)Math.Round(jFace ? x : y), 1, max);
            if (home != null)
            {
                // Step from the fixed end toward the point while the face there still has home water beside it.
                int fixedAt = AxisOf(segment, end == CutEnd.Start ? CutEnd.End : CutEnd.Start);
                int face = CutGeometry.Face(segment), step = Math.Sign(to - fixedAt), reached = fixedAt;
                for (int a = fixedAt + step; step != 0 && a != to + step && Beside(jFace, a, face, home); a += step)
                    reached = a;
                to = reached;
            }
            CutDecompRows.SetRun(segment, end, to, ic, jc);
            return end;
        }

        /// <summary>
        /// Moves one end of the segment one cell along its run (direction +1 or -1), inside the grid
        /// and, when a home block is given, only onto a face with its water beside it. Returns the end
        /// that was moved.
        /// </summary>
        public static CutEnd Nudge(CutSegment segment, CutEnd end, int direction, int ic, int jc,
            CutDecomposition spec, CutCellActive home)
        {
            bool jFace = IsJFace(segment);
            int to = AxisOf(segment, end) + Math.Sign(direction);
            if (to >= 1 && to <= (jFace ? ic : jc) && (home == null || Beside(jFace, to, CutGeometry.Face(segment), home)))
                CutDecompRows.SetRun(segment, end, to, ic, jc);
            return end;
        }

        /// <summary>
        /// The cut's free ends (ends no other leg continues, CutGeometry.Ends), in the order of its
        /// legs, so the last is where the last leg ends.
        /// </summary>
        public static IReadOnlyList<CutGrip> FreeEnds(CutLine cut)
        {
            var segments = cut?.Segments ?? new List<CutSegment>();
            return CutGeometry.Ends(segments)
                .Where(e => e.Segment?.Start != null && e.Segment.End != null)
                .Select(e =>
                {
                    bool forward = AxisOf(e.Segment, CutEnd.Start) <= AxisOf(e.Segment, CutEnd.End);
                    // The low side of the run is Start's end on a forward leg, End's on a backward one.
                    bool isStart = (e.Side == CutSide.Low) == forward;
                    return new CutGrip(e.Segment, isStart ? CutEnd.Start : CutEnd.End);
                })
                .ToList();
        }

        /// <summary>Takes the run of every segment of the cut to the banks of its home block.</summary>
        public static void SnapToBanks(CutLine cut, CutDecomposition spec, CutCellActive home, int ic, int jc)
        {
            foreach (CutSegment segment in Segments(cut))
                ToBanks(segment, home, ic, jc);
        }

        /// <summary>
        /// Mirrors the whole cut across the diagonal through its first Start, each leg turning to the
        /// other orientation (as CutDecomposition.Transpose does for every cut); false, with the cut
        /// unchanged, when a mirrored end would leave the grid.
        /// </summary>
        public static bool Flip(CutLine cut, int ic, int jc)
        {
            var segments = Segments(cut).ToList();
            if (segments.Count == 0) return false;
            IJ pivot = segments[0].Start;
            IJ Mirror(IJ p) => new IJ(pivot.I + (p.J - pivot.J), pivot.J + (p.I - pivot.I));
            bool Inside(IJ p) => p.I >= 1 && p.I <= ic && p.J >= 1 && p.J <= jc;
            if (!segments.All(s => Inside(Mirror(s.Start)) && Inside(Mirror(s.End)))) return false;
            foreach (CutSegment segment in segments)
            {
                segment.Start = Mirror(segment.Start);
                segment.End = Mirror(segment.End);
                segment.Orientation = IsJFace(segment) ? FaceOrientation.IFace : FaceOrientation.JFace;
            }
            return true;
        }

        /// <summary>Turns the segment to the other orientation about its Start, keeping its length.</summary>
        public static void Flip(CutSegment segment, int ic, int jc)
        {
            int length = AxisOf(segment, CutEnd.End) - AxisOf(segment, CutEnd.Start);
            bool toJFace = !IsJFace(segment);
            segment.Orientation = toJFace ? FaceOrientation.JFace : FaceOrientation.IFace;
            segment.End = toJFace
                ? new IJ(Math.Clamp(segment.Start.I + length, 1, ic), segment.Start.J)
                : new IJ(segment.Start.I, Math.Clamp(segment.Start.J + length, 1, jc));
        }

        // -- New cuts and legs --------------------------------------------------------------

        /// <summary>A new active cut of one leg: the south face (J face) of cell (i, j).</summary>
        public static CutLine SouthFaceCut(int i, int j) => new CutLine
        {
            Active = true,
            Segments = new List<CutSegment> { new CutSegment { Orientation = FaceOrientation.JFace, Start = new IJ(i, j), End = new IJ(i, j) } }
        };

        /// <summary>
        /// The next leg of a cut: one cell long, across the other orientation, starting at the
        /// corner where the cut's last leg ends (a new south face cut's leg in the middle of the grid
        /// for a cut with none).
        /// </summary>
        public static CutSegment NextLeg(CutLine cut, int ic, int jc)
        {
            CutSegment last = Segments(cut).LastOrDefault();
            if (last == null)
                return SouthFaceCut(Math.Max(1, ic / 2), Math.Max(1, jc / 2)).Segments[0];
            int from = AxisOf(last, CutEnd.Start), to = AxisOf(last, CutEnd.End), face = CutGeometry.Face(last);
            // The corner after the last cell: 3..7 ends at the node before cell 8, 7..3 at the node of cell 3.
            int corner = from <= to ? to + 1 : to;
            if (IsJFace(last))
            {
                int i = Math.Clamp(corner, 1, ic), j = Math.Clamp(face, 1, jc);
                return new CutSegment { Orientation = FaceOrientation.IFace, Start = new IJ(i, j), End = new IJ(i, j) };
            }
            int ii = Math.Clamp(face, 1, ic), jj = Math.Clamp(corner, 1, jc);
            return new CutSegment { Orientation = FaceOrientation.JFace, Start = new IJ(ii, jj), End = new IJ(ii, jj) };
        }

        /// <summary>
        /// The one-leg cut a drag from (x0, y0) to (x1, y1) draws: along i on the face nearest the
        /// press when the drag is wider than tall, else along j; null for a drag under half a cell.
        /// </summary>
        public static CutLine FromDrag(double x0, double y0, double x1, double y1, int ic, int jc)
        {
            if (Math.Abs(x1 - x0) < 0.5 && Math.Abs(y1 - y0) < 0.5) return null;
            bool alongI = Math.Abs(x1 - x0) >= Math.Abs(y1 - y0);
            CutSegment segment = alongI
                ? new CutSegment
                {
                    Orientation = FaceOrientation.JFace,
                    Start = new IJ(Cell(x0, ic), Face(y0, jc)),
                    End = new IJ(Cell(x1, ic), Face(y0, jc))
                }
                : new CutSegment
                {
                    Orientation = FaceOrientation.IFace,
                    Start = new IJ(Face(x0, ic), Cell(y0, jc)),
                    End = new IJ(Face(x0, ic), Cell(y1, jc))
                };
            return new CutLine { Active = true, Segments = new List<CutSegment> { segment } };
        }

        // -- Dropping and counting ------------------------------------------------------------

        /// <summary>
        /// True when the cut decomposition labels every cell the same without the segment, so the
        /// segment separates nothing. A cut's only leg is never droppable.
        /// </summary>
        public static bool Droppable(Grid grid, Decomposition decomp, CutLine cut, CutSegment segment)
        {
            CutDecomposition spec = decomp?.Cut;
            if (grid == null || spec == null || cut?.Segments == null || cut.Segments.Count < 2) return false;
            int at = cut.Segments.IndexOf(segment);
            if (at < 0) return false;
            int[] with = MPI_CutDecomposer.Run(grid, spec).DomainOfCell;
            cut.Segments.RemoveAt(at);
            try
            {
                return with.SequenceEqual(MPI_CutDecomposer.Run(grid, spec).DomainOfCell);
            }
            finally
            {
                cut.Segments.Insert(at, segment);
            }
        }

        /// <summary>
        /// The cell counts of the two sub-domains the cut separates now, with their change since the
        /// press, anchored at the middle of the dragged segment; null when the cut separates no two.
        /// </summary>
        public static CutDragReadout DragReadout(CutDecompositionResult baseline, CutDecompositionResult now, int cutId, CutSegment segment)
        {
            int[] separates = now?.Seals?.FirstOrDefault(s => s.CutId == cutId)?.Separates;
            if (baseline == null || segment?.Start == null || segment.End == null || separates == null || separates.Length < 2) return null;
            CutDragSide Side(int id)
            {
                CutSubDomainStats stats = now.Subdomains.FirstOrDefault(s => s.Id == id);
                int count = stats?.CellCount ?? 0;
                int before = baseline.Subdomains?.FirstOrDefault(s => s.Id == id)?.CellCount ?? 0;
                return new CutDragSide(id, stats?.Name, count, count - before);
            }
            var (start, end) = EndPoints(segment);
            return new CutDragReadout(Side(separates[0]), Side(separates[1]), now.Orphans?.Sum(o => o.Count) ?? 0,
                segment.Orientation, (start.X + end.X) / 2, (start.Y + end.Y) / 2);
        }

        // -- Helpers ----------------------------------------------------------------------

        private static bool IsJFace(CutSegment segment) => segment.Orientation == FaceOrientation.JFace;

        private static IEnumerable<CutSegment> Segments(CutLine cut) =>
            (cut?.Segments ?? new List<CutSegment>()).Where(s => s?.Start != null && s.End != null);

        private static int Cell(double v, int max) => Math.Clamp((int)Math.Round(v), 1, max);

        // Faces lie between cells, at k + 0.5 for face k + 1: the one nearest v.
        private static int Face(double v, int max) => Math.Clamp((int)Math.Floor(v) + 1, 1, max);

        private static double Distance((double X, double Y) p, double x, double y) => Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y));

        private static double DistanceTo(CutSegment segment, double x, double y)
        {
            var (a, b) = EndPoints(segment);
            double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            double t = len > 0 ? Math.Clamp(((x - a.X) * dx + (y - a.Y) * dy) / len, 0, 1) : 0;
            return Distance((a.X + t * dx, a.Y + t * dy), x, y);
        }

        private static bool Beside(bool jFace, int a, int face, CutCellActive block) =>
            jFace ? block(a, face - 1) || block(a, face) : block(face - 1, a) || block(face, a);

        /// <summary>The 8-connected block of water cells holding (i, j).</summary>
        private static CutCellActive Block(int i, int j, CutCellActive water, int ic, int jc)
        {
            var cells = new HashSet<(int, int)> { (i, j) };
            var open = new Stack<(int, int)>();
            open.Push((i, j));
            while (open.Count > 0)
            {
                var (ci, cj) = open.Pop();
                for (int di = -1; di <= 1; di++)
                    for (int dj = -1; dj <= 1; dj++)
                    {
                        int ni = ci + di, nj = cj + dj;
                        if (ni < 1 || nj < 1 || ni > ic || nj > jc || !water(ni, nj) || !cells.Add((ni, nj))) continue;
                        open.Push((ni, nj));
                    }
            }
            return (a, b) => cells.Contains((a, b));
        }

        /// <summary>
        /// Takes the run to the banks of the block at its face: from the first place along the run
        /// with block water beside the face, out both ways while there still is. A run with none
        /// stays as it is.
        /// </summary>
        private static void ToBanks(CutSegment segment, CutCellActive block, int ic, int jc)
        {
            if (segment?.Start == null || segment.End == null || block == null || !segment.IsAligned) return;
            bool jFace = IsJFace(segment);
            int max = jFace ? ic : jc, face = CutGeometry.Face(segment);
            var (lo, hi) = CutGeometry.Extent(segment);
            int seed = Enumerable.Range(lo, hi - lo + 1).FirstOrDefault(a => Beside(jFace, a, face, block));
            if (seed == 0) return;
            int low = seed, high = seed;
            while (low > 1 && Beside(jFace, low - 1, face, block)) low--;
            while (high < max && Beside(jFace, high + 1, face, block)) high++;
            bool forward = AxisOf(segment, CutEnd.Start) <= AxisOf(segment, CutEnd.End);
            CutDecompRows.SetRun(segment, CutEnd.Start, forward ? low : high, ic, jc);
            CutDecompRows.SetRun(segment, CutEnd.End, forward ? high : low, ic, jc);
        }
    }
}
