using System;
using System.Collections.Generic;
using System.Linq;

using EVRALIX.Data.InputDataModels.Decomposition;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Lays a cut decomposition out on the grid: the active cut lines are walls between cells, and
    /// each active sub-domain grows from its seed cells over the water it reaches without crossing
    /// a wall. Water that no seed reaches is reported as orphan regions. See
    /// <see cref="MPI_CutPlanner"/> for where the cuts and seeds come from.
    /// </summary>
    public static class MPI_CutDecomposer
    {
        private static readonly FaceDirection[] Faces =
            { FaceDirection.South, FaceDirection.West, FaceDirection.East, FaceDirection.North };

        /// <summary>
        /// The water cell across one face of a cell, or null where there is none.
        /// </summary>
        public static Cell Neighbour(Cell cell, FaceDirection direction)
        {
            if (cell == null) return null;
            switch (direction)
            {
                case FaceDirection.South: return cell.South;
                case FaceDirection.West: return cell.West;
                case FaceDirection.East: return cell.East;
                case FaceDirection.North: return cell.North;
                default: return null;
            }
        }

        /// <summary>
        /// Numbers the MPI ranks of the active sub-domains from 0 in list order; inactive ones get -1.
        /// </summary>
        public static void NumberRanks(CutDecomposition spec)
        {
            if (spec?.Subdomains == null) return;
            int rank = 0;
            foreach (CutSubDomain sub in spec.Subdomains)
            {
                if (sub == null) continue;
                sub.MpiRank = sub.Active ? rank++ : -1;
            }
        }

        /// <summary>
        /// Lays out the grid's cut decomposition again when the grid uses one: with
        /// <paramref name="seedUnclaimed"/> the regions no seed reaches get a sub-domain of their
        /// own, sub-domains that reach no water and idle seeds are dropped, the ranks are numbered
        /// and the spec's cell counts and boxes follow the layout. Null for any other method.
        /// </summary>
        public static CutDecompositionResult Regenerate(Grid grid, Decomposition decomp, bool seedUnclaimed)
        {
            if (grid == null || decomp == null || decomp.Method != DecompositionMethod.CutDecomposition || decomp.Cut == null)
                return null;

            CutDecomposition spec = decomp.Cut;
            spec.CutLines ??= new List<CutLine>();
            spec.Subdomains ??= new List<CutSubDomain>();

            CutDecompositionResult result = Run(grid, spec);
            if (seedUnclaimed && CutSeeding.SeedStrandedRegions(spec, result.Orphans, l => CellAt(grid, l)) > 0)
                result = Run(grid, spec);
            if (CutSeeding.DropRegionlessSeeds(spec, result.Subdomains) > 0)
                result = Run(grid, spec);

            NumberRanks(spec);
            foreach (CutSubDomainStats stats in result.Subdomains)
            {
                CutSubDomain sub = spec.Subdomains.FirstOrDefault(s => s != null && s.Id == stats.Id);
                if (sub == null) continue;
                sub.CellCount = stats.CellCount;
                sub.BoundingBox = stats.CellCount > 0 ? stats.BoundingBox : null;
            }
            decomp.ND = spec.Subdomains.Count(s => s != null && s.Active);

            return result;
        }

        /// <summary>
        /// Lays the spec out on the grid without changing it.
        /// </summary>
        public static CutDecompositionResult Run(Grid grid, CutDecomposition spec)
        {
            if (grid == null) throw new ArgumentNullException(nameof(grid));
            if (spec == null) throw new ArgumentNullException(nameof(spec));

            // Per-cell arrays are indexed by cell id - 1, as the planner's are.
            int largest = 0;
            foreach (Cell cell in grid.Cells)
                if (cell != null && cell.ID > largest) largest = cell.ID;
            var cells = new Cell[largest];
            foreach (Cell cell in grid.Cells)
                if (cell != null && cell.ID > 0) cells[cell.ID - 1] = cell;

            var checks = new List<DecompCheck>();
            var walls = Walls(grid, spec, out var wallFaces);

            var domainOfCell = new int[largest];
            var seedOfCell = Enumerable.Repeat(-1, largest).ToArray();
            var subs = (spec.Subdomains ?? new List<CutSubDomain>()).Where(s => s != null && s.Active).ToList();
            if (subs.Count == 0)
                checks.Add(new DecompCheck(CheckSeverity.Error, "The cut decomposition has no active sub-domain."));

            // All seeds grow at once, one cell layer per step, so two seeds in one region share it
            // by distance.
            var queue = new Queue<int>();
            var idleSeeds = new Dictionary<int, List<int>>();
            foreach (CutSubDomain sub in subs)
            {
                idleSeeds[sub.Id] = new List<int>();
                for (int s = 0; s < sub.SeedCells.Count; s++)
                {
                    IJ seed = sub.SeedCells[s];
                    Cell cell = seed == null ? null : grid.Cell(seed.I, seed.J);
                    if (cell == null || !cell.IsActive || cell.ID <= 0 || domainOfCell[cell.ID - 1] != 0)
                    {
                        idleSeeds[sub.Id].Add(s);
                        if (cell == null || !cell.IsActive)
                            checks.Add(new DecompCheck(CheckSeverity.Warning,
                                $"Seed {s + 1} of sub-domain {Describe(sub)} is not on a water cell."));
                        continue;
                    }
                    domainOfCell[cell.ID - 1] = sub.Id;
                    seedOfCell[cell.ID - 1] = s;
                    queue.Enqueue(cell.ID);
                }
            }
            while (queue.Count > 0)
            {
                int id = queue.Dequeue();
                Cell cell = cells[id - 1];
                foreach (FaceDirection face in Faces)
                {
                    Cell next = Neighbour(cell, face);
                    if (next == null || next.ID <= 0 || domainOfCell[next.ID - 1] != 0) continue;
                    if (walls.Contains(Key(id, next.ID))) continue;
                    domainOfCell[next.ID - 1] = domainOfCell[id - 1];
                    seedOfCell[next.ID - 1] = seedOfCell[id - 1];
                    queue.Enqueue(next.ID);
                }
            }

            // Water no seed reached, by regions bounded by walls.
            var orphans = new List<OrphanRegion>();
            var policy = spec.Options?.OrphanPolicy ?? OrphanPolicy.AssignNearest;
            int minCells = spec.Options?.OrphanMinCells ?? 0;
            var regionOf = new int[largest];
            for (int l = 1; l <= largest; l++)
            {
                Cell start = cells[l - 1];
                if (start == null || !start.IsActive || domainOfCell[l - 1] != 0 || regionOf[l - 1] != 0) continue;

                var region = new List<int>();
                var hosts = new Dictionary<int, int>();
                var stack = new Stack<int>();
                regionOf[l - 1] = l;
                stack.Push(l);
                while (stack.Count > 0)
                {
                    int id = stack.Pop();
                    region.Add(id);
                    foreach (FaceDirection face in Faces)
                    {
                        Cell next = Neighbour(cells[id - 1], face);
                        if (next == null || next.ID <= 0) continue;
                        int owner = domainOfCell[next.ID - 1];
                        if (owner != 0)
                        {
                            hosts[owner] = hosts.TryGetValue(owner, out int n) ? n + 1 : 1;
                            continue;
                        }
                        if (regionOf[next.ID - 1] != 0 || walls.Contains(Key(id, next.ID))) continue;
                        regionOf[next.ID - 1] = l;
                        stack.Push(next.ID);
                    }
                }
                region.Sort();
                int[] members = region.ToArray();
                BoundingBox box = Box(members.Select(id => cells[id - 1]));

                // A small region beside a sub-domain goes to the one it borders most under
                // AssignNearest; any other region is left out and reported.
                int? absorbedInto = null;
                if (policy == OrphanPolicy.AssignNearest && hosts.Count > 0 && members.Length < minCells)
                {
                    absorbedInto = hosts.OrderByDescending(h => h.Value).ThenBy(h => h.Key).First().Key;
                    foreach (int id in members)
                        domainOfCell[id - 1] = absorbedInto.Value;
                }
                else
                {
                    checks.Add(new DecompCheck(policy == OrphanPolicy.Error ? CheckSeverity.Error : CheckSeverity.Warning,
                        $"{members.Length} water cell{(members.Length == 1 ? "" : "s")} in columns {box.IMin}-{box.IMax}, rows {box.JMin}-{box.JMax} belong to no sub-domain."));
                }
                orphans.Add(new OrphanRegion(members, box, absorbedInto, true));
            }

            // Faces between two sub-domains: adjacency, what each sends the other, halo cells.
            var adjacency = new SortedSet<(int A, int B)>();
            var send = new Dictionary<(int From, int To), SortedSet<int>>();
            for (int l = 1; l <= largest; l++)
            {
                int own = domainOfCell[l - 1];
                if (own == 0) continue;
                foreach (FaceDirection face in Faces)
                {
                    Cell next = Neighbour(cells[l - 1], face);
                    if (next == null || next.ID <= 0) continue;
                    int other = domainOfCell[next.ID - 1];
                    if (other == 0 || other == own) continue;
                    adjacency.Add((Math.Min(own, other), Math.Max(own, other)));
                    if (!send.TryGetValue((own, other), out var list)) send[(own, other)] = list = new SortedSet<int>();
                    list.Add(l);
                }
            }
            var exchanges = new List<CutExchange>();
            foreach (var pair in send.Keys.OrderBy(k => k.From).ThenBy(k => k.To))
            {
                send.TryGetValue((pair.To, pair.From), out var receive);
                exchanges.Add(new CutExchange(pair.From, pair.To, send[pair].ToArray(), receive?.ToArray() ?? new int[0]));
            }
            // A sub-domain's halo is the other sub-domains' cells it borders.
            var haloOf = new Dictionary<int, int>();
            foreach (var group in send.GroupBy(e => e.Key.To))
                haloOf[group.Key] = group.SelectMany(e => e.Value).Distinct().Count();
            int haloCells = haloOf.Values.Sum();

            // Cut faces with one sub-domain on both sides do not separate anything.
            var opened = new List<CutOpenedFace>();
            var seals = new List<CutSealDiagnostic>();
            foreach (var line in wallFaces)
            {
                var sides = new SortedSet<int>();
                bool seals1 = true;
                foreach (var wall in line.Faces)
                {
                    int a = domainOfCell[wall.A - 1], b = domainOfCell[wall.B - 1];
                    if (a != 0) sides.Add(a);
                    if (b != 0) sides.Add(b);
                    if (a != 0 && a == b)
                    {
                        seals1 = false;
                        opened.Add(new CutOpenedFace(line.Line.Id, wall.Orientation, wall.Face, wall.Along));
                    }
                }
                seals.Add(new CutSealDiagnostic(line.Line.Id, line.Line.Name, seals1, new List<CutEndSeal>(),
                    seals1 && sides.Count > 1 ? sides.ToArray() : null));
            }

            // Per sub-domain figures.
            var stats = new List<CutSubDomainStats>();
            int labelled = domainOfCell.Count(d => d != 0);
            foreach (CutSubDomain sub in subs)
            {
                var own = new List<Cell>();
                for (int l = 1; l <= largest; l++)
                    if (domainOfCell[l - 1] == sub.Id && cells[l - 1] != null) own.Add(cells[l - 1]);
                BoundingBox box = Box(own);
                double boxCells = own.Count == 0 ? 0 : (double)(box.IMax - box.IMin + 1) * (box.JMax - box.JMin + 1);
                int pieces = Pieces(own, domainOfCell, sub.Id);
                if (own.Count == 0)
                    checks.Add(new DecompCheck(CheckSeverity.Warning, $"Sub-domain {Describe(sub)} holds no water."));
                else if (pieces > 1 && (spec.Options?.RequireContiguousSubdomains ?? true))
                    checks.Add(new DecompCheck(CheckSeverity.Warning, $"Sub-domain {Describe(sub)} is in {pieces} separate pieces."));
                stats.Add(new CutSubDomainStats(sub.Id, sub.Name, sub.MpiRank, own.Count, box,
                    boxCells > 0 ? own.Count / boxCells : 0, labelled > 0 ? (double)own.Count / labelled : 0,
                    pieces, haloOf.TryGetValue(sub.Id, out int halo) ? halo : 0, idleSeeds[sub.Id]));
            }

            // How far the largest sub-domain is above the mean of those holding water.
            var counts = stats.Where(s => s.CellCount > 0).Select(s => (double)s.CellCount).ToList();
            double imbalance = counts.Count == 0 ? 0 : counts.Max() / counts.Average() - 1;

            return new CutDecompositionResult
            {
                DomainOfCell = domainOfCell,
                SeedOfCell = seedOfCell,
                Seals = seals,
                Subdomains = stats,
                Orphans = orphans,
                OpenedFaces = opened,
                Adjacency = adjacency.ToList(),
                Exchanges = exchanges,
                Checks = checks,
                LabelledCells = labelled,
                Imbalance = imbalance,
                HaloCells = haloCells
            };
        }

        /// <summary>
        /// Runs of cells one cell wide: for each given cell, along I and along J, the run of its
        /// class through it when that run is a single cell with cells of the grid at both ends.
        /// Low and High are the classes of the cells before and after the run.
        /// </summary>
        public static IEnumerable<ThinSection> ThinSections(IEnumerable<Cell> cells, Func<Cell, int> classify)
        {
            foreach (Cell cell in cells)
            {
                if (cell == null) continue;
                int own = classify(cell);
                foreach (bool alongI in new[] { true, false })
                {
                    Cell low = Neighbour(cell, alongI ? FaceDirection.West : FaceDirection.South);
                    Cell high = Neighbour(cell, alongI ? FaceDirection.East : FaceDirection.North);
                    if (low == null || high == null) continue;
                    int lowClass = classify(low), highClass = classify(high);
                    if (lowClass == own || highClass == own) continue;
                    yield return new ThinSection(own, cell.Col, cell.Row, alongI, 1, lowClass, highClass);
                }
            }
        }

        private sealed record WallFace(int A, int B, FaceOrientation Orientation, int Face, int Along);

        private sealed record LineFaces(CutLine Line, List<WallFace> Faces);

        /// <summary>
        /// The faces the active, aligned segments of the active cut lines lie on, as the planner
        /// builds them: a J face at j separates cell (i, j) from its south neighbour, an I face at
        /// i separates cell (i, j) from its west neighbour.
        /// </summary>
        private static HashSet<long> Walls(Grid grid, CutDecomposition spec, out List<LineFaces> lines)
        {
            var walls = new HashSet<long>();
            lines = new List<LineFaces>();
            if (spec.CutLines == null) return walls;

            foreach (CutLine line in spec.CutLines)
            {
                if (line == null || !line.Active || line.Segments == null) continue;
                var faces = new List<WallFace>();
                foreach (CutSegment segment in line.Segments)
                {
                    if (segment == null || !segment.IsAligned) continue;
                    bool jface = segment.Orientation == FaceOrientation.JFace;
                    int on = jface ? segment.Start.J : segment.Start.I;
                    int from = jface ? segment.Start.I : segment.Start.J;
                    int to = jface ? segment.End.I : segment.End.J;
                    for (int t = Math.Min(from, to); t <= Math.Max(from, to); t++)
                    {
                        Cell owner = jface ? grid.Cell(t, on) : grid.Cell(on, t);
                        if (owner == null || !owner.IsActive) continue;
                        Cell other = jface ? owner.South : owner.West;
                        if (other == null) continue;
                        walls.Add(Key(owner.ID, other.ID));
                        walls.Add(Key(other.ID, owner.ID));
                        faces.Add(new WallFace(owner.ID, other.ID, segment.Orientation, on, t));
                    }
                }
                lines.Add(new LineFaces(line, faces));
            }
            return walls;
        }

        private static int Pieces(List<Cell> own, int[] domainOfCell, int id)
        {
            var seen = new HashSet<int>();
            int pieces = 0;
            foreach (Cell start in own)
            {
                if (!seen.Add(start.ID)) continue;
                pieces++;
                var stack = new Stack<Cell>();
                stack.Push(start);
                while (stack.Count > 0)
                {
                    Cell cell = stack.Pop();
                    foreach (FaceDirection face in Faces)
                    {
                        Cell next = Neighbour(cell, face);
                        if (next != null && next.ID > 0 && domainOfCell[next.ID - 1] == id && seen.Add(next.ID))
                            stack.Push(next);
                    }
                }
            }
            return pieces;
        }

        private static BoundingBox Box(IEnumerable<Cell> cells)
        {
            var box = new BoundingBox { IMin = int.MaxValue, JMin = int.MaxValue, IMax = int.MinValue, JMax = int.MinValue };
            bool any = false;
            foreach (Cell cell in cells)
            {
                any = true;
                box.IMin = Math.Min(box.IMin, cell.Col);
                box.IMax = Math.Max(box.IMax, cell.Col);
                box.JMin = Math.Min(box.JMin, cell.Row);
                box.JMax = Math.Max(box.JMax, cell.Row);
            }
            return any ? box : new BoundingBox();
        }

        private static IJ CellAt(Grid grid, int l)
        {
            Cell cell = grid.Cell(l);
            return cell == null ? new IJ() : new IJ(cell.Col, cell.Row);
        }

        private static string Describe(CutSubDomain sub) =>
            string.IsNullOrEmpty(sub.Name) ? sub.Id.ToString() : $"{sub.Id} ({sub.Name})";

        private static long Key(int from, int to) => ((long)from << 32) | (uint)to;
    }
}
