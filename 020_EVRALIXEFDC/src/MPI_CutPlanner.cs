using System;
using System.Collections.Generic;

using EVRALIX.Data.InputDataModels.Decomposition;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Generates cuts and sub-domains when the user has given only the count.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="Split"/> divides one sub-domain of an existing spec into a number of
    /// regions; <see cref="Decompose(Grid,CutDecomposition,int,Func{Cell,double},bool,CutPlannerOptions)"/>
    /// decomposes a whole grid.
    /// </para>
    /// <para>
    /// When the spec has no sub-domain, the largest body of water is seeded, and every other
    /// body large enough gets a seed of the same sub-domain, which is then divided. Otherwise
    /// the budget is shared out between the sub-domains that hold water, in proportion to the
    /// work each holds.
    /// </para>
    /// <para>
    /// A sub-domain is halved again and again along a straight row or column of faces. When
    /// the existing cuts already split it into pieces, the pieces are dealt between two
    /// sub-domains instead, unless a cut would balance them better.
    /// </para>
    /// </remarks>
    public static class MPI_CutPlanner
    {
        /// <summary>
        /// Divide one sub-domain of an existing spec into the given number of regions.
        /// </summary>
        public static CutPlan Split(Grid grid, CutDecomposition spec, int subdomainId, int ranks,
            Func<Cell, double> weight, CutPlannerOptions options = null)
        {
            ArgumentNullException.ThrowIfNull(grid);
            ArgumentNullException.ThrowIfNull(spec);
            ArgumentNullException.ThrowIfNull(weight);

            // Split divides only the given sub-domain; none of Plan's seeding or budget sharing
            // runs.
            var planner = new Planner(grid, spec, weight, options ?? new CutPlannerOptions());
            planner.Divide(subdomainId, ranks);
            return planner.Finish();
        }

        /// <summary>
        /// Decompose a whole grid into the given number of regions.
        /// </summary>
        /// <remarks>
        /// When <paramref name="keepCuts"/> is false the spec's cut lines and sub-domains are
        /// cleared first.
        /// </remarks>
        public static CutPlan Decompose(Grid grid, CutDecomposition spec, int ranks,
            Func<Cell, double> weight, bool keepCuts, CutPlannerOptions options = null)
        {
            ArgumentNullException.ThrowIfNull(grid);
            ArgumentNullException.ThrowIfNull(spec);
            ArgumentNullException.ThrowIfNull(weight);

            // Only the spec's lists are cleared. With keepCuts the existing cuts stay as walls and
            // each of their sub-domains is divided in turn.
            if (!keepCuts)
            {
                spec.CutLines?.Clear();
                spec.Subdomains?.Clear();
            }

            var planner = new Planner(grid, spec, weight, options ?? new CutPlannerOptions());
            planner.Plan(ranks);
            return planner.Finish();
        }

        /// <summary>
        /// Per-cell scratch arrays are sized once and reused by every candidate; generation
        /// counters stand in for clearing them.
        /// </summary>
        private sealed class Planner
        {
            /// <summary>
            /// How many ranked candidates per axis get a full evaluation before the window widens.
            /// </summary>
            private const int Window = 8;

            // Cells by id rather than looked up through the grid each time. ids are 1-based, so
            // entry id - 1 is the cell itself.
            private readonly Grid _grid;
            private readonly CutDecomposition _spec;
            private readonly Func<Cell, double> _weight;
            private readonly CutPlannerOptions _options;
            private readonly int _minCells;
            private double _tolerance;

            private readonly Cell[] _cells;
            private readonly int[,] _map;
            private readonly int _columns;
            private readonly int _rows;

            // Breadth-first searches over a sub-domain share _queue; _region holds the
            // generation a cell was last visited in.
            private readonly int[] _queue;
            private readonly int[] _region;

            private int _regionGen;

            // Generation-stamped arrays, so a candidate costs nothing to clear out afterwards.
            private readonly double[] _work;
            private readonly int[] _component;
            private readonly bool[] _atCut;

            private readonly int[] _faceOwner;
            private readonly int[] _faceOther;
            private readonly bool[] _faceBlocked;

            private readonly int[] _candStamp;
            private int _candGen;
            private readonly int[] _haloStamp;
            private int _haloGen;

            private readonly List<double> _componentWork = new List<double>();
            private readonly List<int> _sideOf = new List<int>();
            private readonly List<bool> _touched = new List<bool>();
            private readonly List<double> _lowWork = new List<double>();
            private readonly List<double> _highWork = new List<double>();
            private readonly HashSet<long> _blocked = new HashSet<long>();
            private readonly Dictionary<long, int> _candFace = new Dictionary<long, int>();

            private readonly List<int> _cutIds = new List<int>();
            private readonly List<int> _subIds = new List<int>();
            private readonly List<string> _notes = new List<string>();

            private const int Kept = 1;
            private const int Parted = 2;
            private const int Beyond = 3;

            internal Planner(Grid grid, CutDecomposition spec, Func<Cell, double> weight, CutPlannerOptions options)
            {
                _grid = grid;
                _spec = spec;
                _weight = weight;
                _options = options;

                _spec.CutLines ??= new List<CutLine>();
                _spec.Subdomains ??= new List<CutSubDomain>();

                _minCells = options.MinCells(spec);

                int largest = 0;
                foreach (Cell cell in grid.Cells)
                    if (cell != null && cell.ID > largest) largest = cell.ID;

                // Sized by the largest id, so every per-cell array below is indexed by id - 1. Ids
                // with no cell leave a null entry, and ids of 0 or less are skipped.
                _cells = new Cell[largest];
                foreach (Cell cell in grid.Cells)
                    if (cell != null && cell.ID > 0) _cells[cell.ID - 1] = cell;

                _map = grid.CellMap;
                _columns = grid.IC;
                _rows = grid.JC;

                _queue = new int[largest];
                _region = new int[largest];
                _work = new double[largest];
                _component = new int[largest];
                _atCut = new bool[largest];
                _candStamp = new int[largest];
                _haloStamp = new int[largest];

                // Faces are indexed from 1 to IC or JC. Slot 0 is never set, so a run start is
                // found by looking one slot back.
                int slots = Math.Max(grid.IC, grid.JC) + 2;
                _faceOwner = new int[slots];
                _faceOther = new int[slots];
                _faceBlocked = new bool[slots];

                // Runs last, since it writes _atCut, which must be allocated first.
                BuildCutSet();
            }

            // ------------------------------------------------------------------
            // Whole-grid decomposition

            internal void Plan(int ranks)
            {
                // Whatever cuts the user drew are decomposed first.
                CutDecompositionResult prior = MPI_CutDecomposer.Run(_grid, _spec);

                if (_spec.Subdomains.Count == 0)
                {
                    // No sub-domain in the spec: the largest body of water is seeded, every other
                    // body gets a seed of the same sub-domain, and that sub-domain is divided.
                    if (!CutSeeding.SeedLargestRegion(_spec, prior.Orphans, CellAt))
                    {
                        _notes.Add("there is no active water to decompose");
                        return;
                    }

                    // SeedLargestRegion seeded Subdomains[0]. The remaining bodies get seeds in it
                    // too, so one Divide covers all the water.
                    SeedEveryBody(_spec.Subdomains[0], prior.Orphans);
                    Divide(_spec.Subdomains[0].Id, ranks);

                    return;
                }

                // Every sub-domain that holds water is divided with its share of the budget.
                List<(int Id, double Work)> regions = Regions(prior);
                if (regions.Count == 0)
                {
                    _notes.Add("no sub-domain of the spec holds any water, so there is nothing to split");
                    return;
                }

                if (ranks < regions.Count)
                    _notes.Add($"the budget of {ranks} rank{S(ranks)} is fewer than the {regions.Count} regions the cuts already define; each keeps one");
                else if (ranks == regions.Count)
                    _notes.Add($"the budget of {ranks} rank{S(ranks)} is exactly the {regions.Count} regions the cuts already define, so none of them was subdivided");

                int[] budgets = Budgets(regions, ranks);
                for (int r = 0; r < regions.Count; r++)
                    Divide(regions[r].Id, budgets[r]);
            }

            // The water left outside the user's cuts is normally one body. Ocean on either side of a land
            // strip is two, and if only one of them is seeded only one of them gets a rank.

            private void SeedEveryBody(CutSubDomain sub, IReadOnlyList<OrphanRegion> bodies)
            {
                // Bodies below OrphanMinCells, taken as at least 1, get no seed. A body without
                // the chosen seed gets its centre-most cell as a seed.
                int minCells = Math.Max(1, _spec.Options?.OrphanMinCells ?? 1);

                Cell chosen = FirstSeed(sub);
                var included = new List<int>();

                foreach (OrphanRegion body in bodies)
                {
                    if (body.Cells.Length < minCells) continue;
                    included.Add(body.Cells.Length);

                    if (Array.IndexOf(body.Cells, chosen.ID) < 0)
                        sub.SeedCells.Add(
                            CutSeeding.CentreMost(body.Cells, body.BoundingBox, CellAt));
                }

                // The note is added only for two or more bodies, with sizes listed largest first.
                if (included.Count < 2) return;

                included.Sort((a, b) => b.CompareTo(a));
                _notes.Add($"the water is in {included.Count} separate bodies ({string.Join(", ", included)} cells); " +
                            "they were laid out together, so a sub-domain may hold water in more than one of them");
            }

            internal void Divide(int subdomainId, int budget)
            {
                // Base case of the recursion: one rank or fewer needs no split.
                if (budget <= 1) return;

                CutSubDomain sub = Find(subdomainId);
                if (sub == null) { _notes.Add($"there is no sub-domain {subdomainId} to split"); return; }

                Cell seed = FirstSeed(sub);
                if (seed == null) { _notes.Add($"sub-domain {Describe(sub)} cannot be split: no seed of it is on active water"); return; }

                int[] region = Region(sub);
                // Example: with _minCells 10, a budget of 4 needs at least 40 cells.
                if (region.Length < _minCells * budget)
                {
                    _notes.Add($"sub-domain {Describe(sub)} holds {region.Length} cell{S(region.Length)}, too few for {budget} sub-domains of at least {_minCells}; it is left whole");
                    return;
                }

                double total = CacheWork(region);
                int pieces = Pieces(region);

                // The far side gets half the budget, rounded down, and the matching share of the
                // work.
                int numFar = budget / 2;
                // Example: a budget of 5 gives numFar 2 and targetFar 0.4; the other 3 ranks stay
                // on the near side.
                double targetFar = (double)numFar / budget;

                // With zero total work DealError is 0, so the deal beats any candidate; a tie in
                // error also goes to the deal.
                double deal = pieces > 1 ? DealError(pieces, total, targetFar) : double.PositiveInfinity;
                Division division = Best(region, seed.ID, total, targetFar, pieces, out int squeezed);

                // The region is already pieces: they are the sub-domains, and a cut that parted two of
                // them would be one nobody asked for. A candidate is only better than them when the
                // pieces could not be split as evenly as it does.
                if (pieces > 1 && (division == null || deal <= division.Error))
                {
                    // Best relabelled _component and _componentWork with candidate faces blocked;
                    // this relabels with only the user's cuts as walls, which is what Partition
                    // and Deal read.
                    Pieces(region);
                    Partition(sub, pieces, budget);
                    return;
                }

                if (division == null)
                {
                    _notes.Add(squeezed == 0
                        ? $"sub-domain {Describe(sub)} could not be split: no row or column of faces parts its water"
                        : $"sub-domain {Describe(sub)} could not be split: every row or column of faces that parts " +
                          $"its water leaves a strip thinner than {4} cells between " +
                          $"two sub-domains");
                    return;
                }

                Emit(division);

                CutSubDomain far = SeedSides(sub, division);

                int budgetNear = budget - numFar;
                // The heavier side takes the larger half of the budget; on equal work the seed's
                // side does.
                if (division.SeedWork >= division.FarWork)
                    { Divide(subdomainId, budgetNear); Divide(far.Id, numFar); }
                else
                    { Divide(subdomainId, numFar); Divide(far.Id, budgetNear); }
            }

            // ------------------------------------------------------------------
            // When the cuts already part the region

            private void Partition(CutSubDomain sub, int pieces, int budget)
            {
                Deal(pieces, out int[] side, out double[] load, out int[] held);

                // The side holding the first seed stays with this sub-domain.
                int seedComponent = _component[FirstSeed(sub).ID - 1];
                int seedSide = side[seedComponent];
                int farSide = 1 - seedSide;

                var keep = new List<IJ>();
                var moved = new List<IJ>();

                // Each seed follows the side of its piece; seeds off the region's water stay with
                // this sub-domain.
                foreach (IJ seed in sub.SeedCells)
                {
                    Cell c = seed == null ? null : _grid.Cell(seed.I, seed.J);
                    bool onFar = c != null && c.IsActive && InRegion(c) && side[_component[c.ID - 1]] == farSide;
                    (onFar ? moved : keep).Add(seed);
                }

                sub.SeedCells = keep;

                var far = new CutSubDomain
                {
                    Id = CutSeeding.NextSubdomainId(_spec),
                    Active = true,
                    SeedCells = moved
                };
                far.Name = "subdomain_" + far.Id;
                _spec.Subdomains.Add(far);
                _subIds.Add(far.Id);

                _notes.Add($"sub-domain {Describe(sub)} is in {pieces} pieces, so {held[farSide]} of them " +
                            $"became sub-domain {Describe(far)}; no cut was needed to part water that is already apart");

                int half = budget / 2;
                int other = budget - half;
                bool seedHeavier = load[seedSide] >= load[farSide];

                // As in Divide, the heavier side takes the larger half and equal work favours the
                // seed's side.
                Divide(sub.Id, seedHeavier ? other : half);
                Divide(far.Id, seedHeavier ? half : other);
            }

            // Heaviest first, each to the lighter side so far.

            private void Deal(int pieces, out int[] side, out double[] load, out int[] held)
            {
                var order = new List<int>(pieces);
                for (int i = 0; i < pieces; i++) order.Add(i);
                order.Sort((x, y) =>
                {
                    // Exact ties between pieces are the normal case.
                    int c = _componentWork[y].CompareTo(_componentWork[x]);
                    // Falling back on the index makes the deal the same on every run.
                    return c != 0 ? c : x.CompareTo(y);
                });

                side = new int[pieces];
                load = new double[2];
                held = new int[2];

                // Example: pieces of work 5, 4, 3, 2 go to sides 0, 1, 1, 0, for loads 7 and 7.
                foreach (int c in order)
                {
                    // Equal loads go to side 0.
                    int s = load[0] <= load[1] ? 0 : 1;
                    side[c] = s;
                    load[s] += _componentWork[c];
                    held[s]++;
                }

                // Each side needs at least one piece.
                if (held[0] == 0 || held[1] == 0)
                {
                    // Happens when the pieces weigh nothing: 0 <= 0 puts every one on side 0. The
                    // last piece in the order, the lightest, is moved across.
                    int last = order[order.Count - 1];
                    int onto = 1 - side[last];
                    load[side[last]] -= _componentWork[last];
                    load[onto] += _componentWork[last];
                    held[side[last]]--;
                    held[onto]++;
                    side[last] = onto;
                }
            }

            // How far the lighter side of the deal is from the target share.
            private double DealError(int pieces, double total, double targetSmall)
            {
                if (total <= 0) return 0;

                Deal(pieces, out _, out double[] load, out _);
                // Example: loads 7 and 3 of a total 10 with a target of 0.5 give 0.2.
                return Math.Abs(Math.Min(load[0], load[1]) / total - targetSmall);
            }

            // ------------------------------------------------------------------
            // Result

            internal CutPlan Finish()
            {
                // Ranks are numbered before the final run so its result carries them.
                MPI_CutDecomposer.NumberRanks(_spec);

                CutDecompositionResult result = MPI_CutDecomposer.Run(_grid, _spec);
                return new CutPlan(_cutIds, _subIds, result, _notes, Imbalance(result));
            }

            // --------------------------------------------------------------
            // Work, and which water is allowed to be split

            // The load imbalance the cuts leave in the sub-domains, as a fraction over the mean.
            private double Imbalance(CutDecompositionResult result)
            {
                List<(int Id, double Work)> regions = Regions(result);

                double total = 0, worst = 0;
                foreach (var (_, work) in regions) { total += work; if (work > worst) worst = work; }

                double mean = regions.Count > 0 ? total / regions.Count : 0;
                // Example: work 30, 20, 10 has mean 20 and worst 30, an imbalance of 0.5. With no
                // water it is 0.
                return mean > 0 ? worst / mean - 1.0 : 0;
            }

            // Every sub-domain that holds water, with the work it holds, in id order.
            private List<(int Id, double Work)> Regions(CutDecompositionResult result)
            {
                var work = new Dictionary<int, double>();
                // _region.Length equals the largest cell id, so l covers every id. A DomainOfCell
                // of 0 is water in no sub-domain.
                for (int l = 1; l <= _region.Length; l++)
                {
                    int id = result.DomainOfCell[l - 1];
                    Cell cell = _cells[l - 1];
                    if (id == 0 || cell == null) continue;

                    work.TryGetValue(id, out double sum);
                    work[id] = sum + _weight(cell);
                }

                var regions = new List<(int Id, double Work)>();
                foreach (CutSubDomainStats stats in result.Subdomains)
                    if (stats.CellCount > 0)
                        regions.Add((stats.Id, work.TryGetValue(stats.Id, out double sum) ? sum : 0));

                regions.Sort((x, y) => x.Id.CompareTo(y.Id));
                return regions;
            }

            // The ranks are shared out in proportion to the work, so the regions with the most water in
            // them get the ranks they can be split into.
            private static int[] Budgets(List<(int Id, double Work)> regions, int ranks)
            {
                var budgets = new int[regions.Count];
                // Every region holding water keeps at least one rank, even when the budget is
                // smaller than the region count.
                for (int r = 0; r < budgets.Length; r++) budgets[r] = 1;

                int spare = ranks - regions.Count;
                if (spare <= 0) return budgets;

                double total = 0;
                foreach (var (_, work) in regions) total += work;

                var remainder = new double[regions.Count];
                int given = 0;
                for (int r = 0; r < regions.Count; r++)
                {
                    // Example: work 50, 30, 20 and 6 ranks leave 3 spare. The exact shares 1.5,
                    // 0.9, 0.6 give 1, 0, 0 at once, and the two left over go to the largest
                    // remainders, 0.9 then 0.6, for budgets 2, 2, 2.
                    double exact = total > 0 ? spare * regions[r].Work / total : 0;
                    int whole = (int)Math.Floor(exact);
                    budgets[r] += whole;
                    remainder[r] = exact - whole;
                    given += whole;
                }

                for (int left = spare - given; left > 0; left--)
                {
                    int pick = -1;
                    for (int r = 0; r < regions.Count; r++)
                        if (pick < 0 || remainder[r] > remainder[pick] ||
                            (remainder[r] == remainder[pick] && regions[r].Work > regions[pick].Work))
                            pick = r;

                    budgets[pick]++;
                    // A region gets at most one of the leftover ranks. Equal remainders go to the
                    // heavier region, then the earlier one.
                    remainder[pick] = -1;
                }

                return budgets;
            }

            // ------------------------------------------------------------------
            // Candidates

            // The best straight row or column of faces to split the region along, or null when
            // none splits it.
            private Division Best(int[] region, int seedL, double total, double targetFar, int pieces,
                                  out int squeezed)
            {
                // With pieces present only an exact balance counts as within the tolerance, so
                // every other candidate is ranked by its error alone. Take and Beats read this
                // field.
                _tolerance = pieces > 1 ? 0 : _options.Tolerance;

                var seed = _cells[seedL - 1];

                // Each axis's cells are summed into the prefix sums, so a candidate line's cost is read off
                // in constant time.
                int low = int.MaxValue, high = int.MinValue;
                int left = int.MaxValue, right = int.MinValue;

                // Two spare slots keep index left - 1 valid when left is 1.
                var rowWork = new double[_grid.JC + 2];
                var colWork = new double[_grid.IC + 2];

                foreach (int l in region)
                {
                    var cell = _cells[l - 1];
                    double w = _work[l - 1];

                    rowWork[cell.Row] += w;
                    colWork[cell.Col] += w;

                    if (cell.Col < low) low = cell.Col;
                    if (cell.Col > high) high = cell.Col;
                    if (cell.Row < left) left = cell.Row;
                    if (cell.Row > right) right = cell.Row;
                }

                // After this, rowWork[j] holds the work of every row up to j, and colWork likewise
                // for columns.
                for (int j = 1; j < rowWork.Length; j++) rowWork[j] += rowWork[j - 1];
                for (int i = 1; i < colWork.Length; i++) colWork[i] += colWork[i - 1];

                // Interior crossings only: the outermost face of the region bounds the water
                // rather than parting anything. Every line is scored by its cost before any is split.
                var horizontal = new List<Candidate>();
                for (int j = left + 1; j <= right; j++)
                {
                    // The work of rows left to j - 1, the rows below a crossing at j.
                    double low2 = rowWork[j - 1] - rowWork[left - 1];
                    horizontal.Add(new Candidate(
                        JFace: true, Cross: j,
                        Error: Estimate(low2, total, seed.Row < j, targetFar),
                        Open: 0));
                }

                var vertical = new List<Candidate>();
                for (int i = low + 1; i <= high; i++)
                {
                    double low2 = colWork[i - 1] - colWork[low - 1];
                    vertical.Add(new Candidate(
                        JFace: false, Cross: i,
                        Error: Estimate(low2, total, seed.Col < i, targetFar),
                        Open: 0));
                }

                squeezed = 0;
                Division fallback = null;

                foreach (List<Candidate> axis in new[] { horizontal, vertical })
                {
                    List<Candidate> ranked = Take(axis, out int window);
                    int split = 0;

                    for (int t = 0; t < ranked.Count && t < window; t++)
                    {
                        Candidate c = ranked[t];
                        Division division = Evaluate(c.JFace, c.Cross, region, seedL, total, targetFar, pieces,
                                                     out bool squeeze);

                        // A thin split always widens the window, so it never uses up a slot; a
                        // line that does not split uses the widening at most Window times per
                        // axis.
                        if (squeeze) { squeezed++; window++; continue; }
                        if (division == null)
                        {
                            // A line that does not split the region widens the window, at most
                            // Window times.
                            if (split++ < Window) window++;
                            continue;
                        }

                        if (fallback == null || Beats(division, fallback)) fallback = division;
                    }
                }

                if (fallback == null) return null;

                // Later candidates overwrote the shared face, component and side state, so the
                // winner is evaluated again to restore its state before Parts reads it and Emit
                // writes it out.
                Division result = Evaluate(fallback.JFace, fallback.Cross, region, seedL, total, targetFar, pieces,
                                           out _);
                result.Parts = Parts(region, result.SeedSide);
                return result;
            }

            /// <summary>
            /// A straight-line estimate: every row or column on one side counts for that side,
            /// before Evaluate sorts out pockets. Example: total 100, 30 below the line and the
            /// seed below it, so the far side holds 70 and with targetFar 0.5 the estimate is 0.2.
            /// </summary>
            private static double Estimate(double low, double total, bool seedLow, double targetFar)
            {
                double far = seedLow ? total - low : low;
                return total > 0 ? Math.Abs(far / total - targetFar) : 1.0;
            }

            // Candidates within the tolerance first, fewest open faces first; then the rest, closest
            // to the ideal first.

            private List<Candidate> Take(List<Candidate> axis, out int window)
            {
                var inside = new List<Candidate>();
                var outside = new List<Candidate>();

                foreach (Candidate candidate in axis)
                {
                    if (candidate.Error <= _tolerance)
                        inside.Add(candidate with { Open = OpenFaces(candidate.JFace, candidate.Cross) });
                    else
                        outside.Add(candidate);
                }

                inside.Sort((x, y) => x.Open != y.Open ? x.Open.CompareTo(y.Open) :
                    x.Error != y.Error ? x.Error.CompareTo(y.Error) : x.Cross.CompareTo(y.Cross));

                outside.Sort((x, y) => x.Error != y.Error ? x.Error.CompareTo(y.Error) : x.Cross.CompareTo(y.Cross));

                // If any candidate is within the tolerance, only those fill the first window;
                // otherwise the closest outside ones do. At most Window either way.
                window = Math.Min(Window, inside.Count > 0 ? inside.Count : outside.Count);

                inside.AddRange(outside);
                return inside;
            }

            // Inside the tolerance beats outside it, and outside it the smaller error wins. Then the
            // smaller halo, the fewer walls, the smaller error, the lower crossing, J faces first.

            private bool Beats(Division x, Division y)
            {
                bool xInner = x.Error <= _tolerance;
                bool yInner = y.Error <= _tolerance;

                if (xInner != yInner) return xInner;
                if (!xInner && x.Error != y.Error) return x.Error < y.Error;

                if (x.Halo != y.Halo) return x.Halo < y.Halo;
                if (x.Walls != y.Walls) return x.Walls < y.Walls;

                if (x.Error != y.Error) return x.Error < y.Error;
                if (x.Cross != y.Cross) return x.Cross < y.Cross;
                return x.JFace && !y.JFace;
            }

            // --------------------------------------------------------------
            // Scoring one cut: how it would split the region
            private Division Evaluate(bool jface, int cross, int[] region, int seedL, double total,
                                       double targetFar, int pieces, out bool thin)
            {
                thin = false;

                var faces = BuildFaces(jface, cross, region);
                if (faces.Count == 0) return null;

                Array.Clear(_faceBlocked, 0, _faceBlocked.Length);

                // Longest runs first.
                faces.Sort((x, y) => (y.High - y.Low).CompareTo(x.High - x.Low) is int c && c != 0
                    ? c : x.Low.CompareTo(y.Low));

                int components = 0;
                // Runs are blocked one at a time and the region relabelled after each, stopping
                // once a new piece appears, so runs that were not needed stay open and do not
                // count as walls.
                foreach ((int low, int high) in faces)
                {
                    for (int f = low; f <= high; f++) _faceBlocked[f] = true;
                    components = LabelComponents(region);

                    if (components > pieces) break;
                }

                // No more components than the pieces the cuts already made means the line added no
                // split.
                if (components <= pieces) return null;   // The region stayed whole.
                if (!TwoSides(jface, cross, region, seedL, components, out int seedSide)) return null;

                thin = Squeezes(region, seedSide);
                if (thin) return null;

                int peeled = 0;
                // Counts runs of blocked faces. Slot 0 is never blocked, so a run starting at face
                // 1 is counted too.
                for (int f = 1; f < _faceBlocked.Length; f++)
                    if (_faceBlocked[f] && !_faceBlocked[f - 1]) peeled++;

                double farWork = 0, seedWork = 0;
                for (int c = 0; c < _sideOf.Count; c++)
                    if (_sideOf[c] == seedSide) seedWork += _componentWork[c];
                    else farWork += _componentWork[c];

                return new Division
                {
                    JFace = jface,
                    Cross = cross,
                    Error = total > 0 ? Math.Abs(farWork / total - targetFar) : 1.0,
                    Halo = Halo(),
                    Walls = peeled,
                    FarWork = farWork,
                    SeedWork = seedWork,
                    SeedSide = seedSide
                };
            }

            // Every run of consecutive faces the line crosses inside the region, with the two cells
            // of each face recorded.
            private List<(int Low, int High)> BuildFaces(bool jface, int cross, int[] region)
            {
                // A new generation makes Blocked ignore the faces of earlier candidates, whose
                // cells still carry the old stamp.
                _candGen++;
                _candFace.Clear();
                Array.Clear(_faceOwner, 0, _faceOwner.Length);
                Array.Clear(_faceOther, 0, _faceOther.Length);

                int span = jface ? _grid.IC : _grid.JC;
                var faces = new List<(int Low, int High)>();

                // 0 marks no open run; faces are numbered from 1, so it never collides with one.
                int runLow = 0;

                for (int t = 1; t <= span; t++)
                {
                    bool crosses = Crossing(jface, cross, t, out Cell own, out Cell other);

                    if (crosses)
                    {
                        _faceOwner[t] = own.ID;
                        _faceOther[t] = other.ID;

                        _candFace[Key(own.ID, other.ID)] = t;
                        _candFace[Key(other.ID, own.ID)] = t;

                        _candStamp[own.ID - 1] = _candGen;
                        _candStamp[other.ID - 1] = _candGen;

                        if (runLow == 0) runLow = t;
                        continue;
                    }

                    if (runLow != 0)
                    {
                        faces.Add((runLow, t - 1));
                        runLow = 0;
                    }
                }

                if (runLow != 0) faces.Add((runLow, span));

                return faces;
            }

            private bool Crossing(bool jface, int cross, int t, out Cell owner, out Cell other)
            {
                other = null;
                owner = jface ? At(t, cross) : At(cross, t);

                if (owner == null || !owner.IsActive || !InRegion(owner)) return false;

                other = MPI_CutDecomposer.Neighbour(owner, jface ? FaceDirection.South : FaceDirection.West);

                // No face where the neighbour is outside the region or the user has already cut.
                return other != null && InRegion(other) && !Severed(owner, other);
            }

            private Cell At(int i, int j)
            {
                if (i < 1 || i > _columns || j < 1 || j > _rows) return null;

                int id = _map[i - 1, j - 1];
                return id > 0 && id <= _cells.Length ? _cells[id - 1] : null;
            }

            // How many faces the line would cross inside the region. Only read for candidates within
            // the tolerance.
            private int OpenFaces(bool jface, int cross)
            {
                int span = jface ? _grid.IC : _grid.JC;
                int open = 0;

                for (int t = 1; t <= span; t++)
                    if (Crossing(jface, cross, t, out _, out _))
                        open++;

                return open;
            }

            // --------------------------------------------------------------
            // Which water the seeds are in

            // Puts each component on one side of the line, merging pockets until no more than two
            // components touch it; false when the line does not part the region in two.
            private bool TwoSides(bool jface, int cross, int[] region, int seedL, int components,
                                   out int seedSide)
            {
                seedSide = 0;
                // Each merge opens the faces between a pocket and a main component, so the count
                // falls by at least one per pass; the limit only bounds the loop.
                for (int pass = 0; pass <= region.Length; pass++)
                {
                    if (components < 2) return false;

                    int touching = Touched(components);
                    int seedComponent = _component[seedL - 1];

                    // The seed's own component if it meets the line, else the heaviest one that
                    // does; the other main component is the heaviest remaining one. Heaviest gives
                    // -1 when none is left.
                    int farComponent = _touched[seedComponent] ? seedComponent : Heaviest(components, -1);
                    int nearComponent = Heaviest(components, farComponent);

                    if (touching > 2)
                    {
                        // A pocket is merged into whichever of the two main components it shares
                        // more blocked faces with, and the region is labelled again.
                        if (!MergePocket(components, farComponent, nearComponent)) return false;
                        components = LabelComponents(region);
                        continue;
                    }

                    _sideOf.Clear();
                    for (int c = 0; c < components; c++) _sideOf.Add(0);

                    // With at most two components touching and every component touching, there are
                    // exactly two, one on each side.
                    if (touching == components)
                    {
                        // Every component touches the line: the second one is the other side.
                        _sideOf[nearComponent] = 1;
                    }
                    else
                    {
                        Orient(jface, cross, region, components, farComponent, nearComponent);
                    }

                    seedSide = _sideOf[seedComponent];
                    return true;
                }

                return false;
            }

            // How many components meet a blocked face that joins two different components.

            private int Touched(int components)
            {
                _touched.Clear();
                for (int c = 0; c < components; c++) _touched.Add(false);

                for (int f = 1; f < _faceBlocked.Length; f++)
                {
                    if (!_faceBlocked[f] || _faceOwner[f] == 0) continue;

                    int a = _component[_faceOwner[f] - 1];
                    int b = _component[_faceOther[f] - 1];
                    if (a != b) { _touched[a] = true; _touched[b] = true; }
                }

                int count = 0;
                foreach (bool t in _touched) if (t) count++;
                return count;
            }

            private int Heaviest(int components, int except)
            {
                int best = -1;
                for (int c = 0; c < components; c++)
                    if (c != except && _touched[c])
                        if (best < 0 || _componentWork[c] > _componentWork[best]) best = c;

                return best;
            }

            // Each component goes to the side of the line that holds most of its work; the two
            // given components are then put on opposite sides.

            private void Orient(bool jface, int cross, int[] region, int components,
                                 int first, int second)
            {
                _lowWork.Clear();
                _highWork.Clear();
                for (int c = 0; c < components; c++) { _lowWork.Add(0); _highWork.Add(0); }

                foreach (int l in region)
                {
                    var cell = _cells[l - 1];
                    int c = _component[l - 1];

                    if ((jface ? cell.Row : cell.Col) < cross) _lowWork[c] += _work[l - 1];
                    else _highWork[c] += _work[l - 1];
                }

                // A component with equal work on both sides goes to side 0.
                for (int c = 0; c < components; c++) _sideOf[c] = _highWork[c] > _lowWork[c] ? 1 : 0;

                int opened = 0, kept = 0;
                for (int f = 1; f < _faceBlocked.Length; f++)
                {
                    if (!_faceBlocked[f] || _faceOwner[f] == 0) continue;

                    int a = _component[_faceOwner[f] - 1];
                    if (a == _component[_faceOther[f] - 1]) continue;

                    if (a == first) opened++;
                    else if (a == second) kept++;
                }

                // The owner of each candidate face sits at the crossing row or column itself, on
                // the high side of the line. So the component owning more of the parting faces
                // goes to side 1, and on a tie the first component keeps the side its work gave
                // it.
                int extra = opened != kept ? (opened > kept ? 1 : 0) : _sideOf[first];
                _sideOf[first] = extra;
                _sideOf[second] = 1 - extra;
            }

            // Opens the blocked faces between the first pocket found and the main component it
            // shares more of them with.
            private bool MergePocket(int components, int seedComponent, int farComponent)
            {
                for (int c = 0; c < components; c++)
                {
                    if (c == seedComponent || c == farComponent) continue;

                    int nearFaces = Shared(c, seedComponent);
                    int farFaces = Shared(c, farComponent);
                    if (nearFaces == 0 && farFaces == 0) continue;

                    // A tie goes to the first main component.
                    int onto = nearFaces >= farFaces ? seedComponent : farComponent;

                    for (int f = 1; f < _faceBlocked.Length; f++)
                    {
                        if (!_faceBlocked[f] || _faceOwner[f] == 0) continue;

                        int a = _component[_faceOwner[f] - 1];
                        int b = _component[_faceOther[f] - 1];
                        if ((a == c && b == onto) || (b == c && a == onto)) _faceBlocked[f] = false;
                    }

                    return true;
                }

                // No pocket borders either main component, so TwoSides gives up on this line.
                return false;
            }

            private int Shared(int one, int other)
            {
                int count = 0;

                for (int f = 1; f < _faceBlocked.Length; f++)
                {
                    if (!_faceBlocked[f] || _faceOwner[f] == 0) continue;

                    int a = _component[_faceOwner[f] - 1];
                    int b = _component[_faceOther[f] - 1];
                    if ((a == one && b == other) || (b == one && a == other)) count++;
                }

                return count;
            }

            // Labels the region's components, blocked faces counted as walls, sums each component's
            // work from the work cache, and returns their count.

            private int LabelComponents(int[] region)
            {
                foreach (int l in region) _component[l - 1] = -1;
                _componentWork.Clear();

                int next = 0;

                // Labels run 0, 1, 2 in region order, which is sorted by id, so they come out the
                // same on every run and index _componentWork directly. The work is read from
                // _work, so CacheWork must have run for this region.
                foreach (int start in region)
                {
                    if (_component[start - 1] != -1) continue;

                    int label = next++;
                    double work = 0;

                    int head = 0, tail = 0;
                    _component[start - 1] = label;
                    _queue[tail++] = start;

                    while (head < tail)
                    {
                        var cell = _cells[_queue[head++] - 1];
                        work += _work[cell.ID - 1];

                        foreach (FaceDirection face in Faces)
                        {
                            var next2 = MPI_CutDecomposer.Neighbour(cell, face);
                            if (next2 == null || !InRegion(next2) || _component[next2.ID - 1] != -1) continue;
                            if (Blocked(cell, next2)) continue;

                            _component[next2.ID - 1] = label;
                            _queue[tail++] = next2.ID;
                        }
                    }

                    _componentWork.Add(work);
                }

                return next;
            }

            // The cells either side of the blocked faces that part two components, and one ring of
            // cells beyond them on their own side.
            private int Halo()
            {
                // Halo reuses _queue, so it runs only after labelling has finished with it.
                int candidate = ++_haloGen;
                int haloHead = 0, haloTail = 0;

                for (int f = 1; f < _faceBlocked.Length; f++)
                {
                    if (!_faceBlocked[f] || _faceOwner[f] == 0) continue;

                    int a = _faceOwner[f], b = _faceOther[f];
                    if (_component[a - 1] == _component[b - 1]) continue;

                    if (_haloStamp[a - 1] != candidate) { _haloStamp[a - 1] = candidate; _queue[haloTail++] = a; }
                    if (_haloStamp[b - 1] != candidate) { _haloStamp[b - 1] = candidate; _queue[haloTail++] = b; }
                }

                int haloSize = haloTail;

                // One ring outwards, each cell on its own side, without crossing a blocked face.
                for (int pass = 1; pass < 2; pass++)
                {
                    while (haloHead < haloSize)
                    {
                        var cell = _cells[_queue[haloHead++] - 1];
                        int side = _component[cell.ID - 1];

                        foreach (FaceDirection face in Faces)
                        {
                            var next = MPI_CutDecomposer.Neighbour(cell, face);
                            if (next == null || !InRegion(next) || _haloStamp[next.ID - 1] == candidate) continue;

                            if (_component[next.ID - 1] != side || Blocked(cell, next)) continue;

                            _haloStamp[next.ID - 1] = candidate;
                            _queue[haloTail++] = next.ID;
                        }
                    }

                    haloSize = haloTail;
                }

                return haloTail;
            }

            // Whether the split leaves too thin a strip between the two sides.

            private bool Squeezes(int[] region, int seedSide)
            {
                // The classifier gives 1 for the seed's side, 2 for the far side and 3 for
                // anything outside the region.
                foreach (ThinSection section in MPI_CutDecomposer.ThinSections(
                             CellsOf(region),
                             c => InRegion(c) ? _sideOf[_component[c.ID - 1]] == seedSide ? 1 : 2 : 3))
                {
                    if (section.Low != 3 || section.High != 3) return true;   // Only a section between cells outside the region is allowed.
                }

                return false;
            }

            private IEnumerable<Cell> CellsOf(int[] region)
            {
                foreach (int l in region) yield return _cells[l - 1];
            }

            // How many separate pieces the cuts already split the region into, with no candidate
            // face blocked.

            private int Pieces(int[] region)
            {
                // A new generation and no blocked face leave only the user's cuts as walls.
                _candGen++;
                _candFace.Clear();
                Array.Clear(_faceBlocked, 0, _faceBlocked.Length);

                return LabelComponents(region);
            }

            // --------------------------------------------------------------
            // Apply

            // Each component's cells, and whether it is on the far side of the split.
            private List<(int[] Cells, bool OnFarSide)> Parts(int[] region, int seedSide)
            {
                var cells = new List<List<int>>();
                for (int c = 0; c < _sideOf.Count; c++) cells.Add(new List<int>());
                foreach (int l in region) cells[_component[l - 1]].Add(l);

                var parts = new List<(int[], bool)>(cells.Count);
                for (int c = 0; c < cells.Count; c++)
                    parts.Add((cells[c].ToArray(), _sideOf[c] != seedSide));

                return parts;
            }

            private void Emit(Division division)
            {
                var line = new CutLine { Id = CutSeeding.NextCutId(_spec) };
                line.Name = "cut_" + line.Id;

                int runLow = 0;

                for (int t = 1; t <= _faceBlocked.Length; t++)
                {
                    // Index Length counts as unblocked, which closes a run that reaches the last
                    // slot.
                    bool open = t < _faceBlocked.Length && _faceBlocked[t];
                    if (open)
                    {
                        if (runLow == 0) runLow = t;
                        continue;
                    }

                    if (runLow == 0) continue;

                    line.Segments.Add(Segment(division, runLow, t - 1));
                    runLow = 0;
                }

                _spec.CutLines.Add(line);
                _cutIds.Add(line.Id);

                // The faces are severed at once so that the Region calls of the recursive Divide
                // treat the new cut as a wall; without this each half would flood back over the
                // whole.
                for (int f = 1; f < _faceBlocked.Length; f++)
                {
                    if (!_faceBlocked[f] || _faceOwner[f] == 0) continue;

                    Sever(_cells[_faceOwner[f] - 1], _cells[_faceOther[f] - 1]);
                }
            }

            private static CutSegment Segment(Division division, int low, int high)
            {
                return new CutSegment
                {
                    Orientation = division.JFace ? FaceOrientation.J : FaceOrientation.I,
                    Start = division.JFace ? new IJ(low, division.Cross) : new IJ(division.Cross, low),
                    End = division.JFace ? new IJ(high, division.Cross) : new IJ(division.Cross, high)
                };
            }

            private CutSubDomain SeedSides(CutSubDomain sub, Division division)
            {
                var kept = new List<IJ>();
                var far = new List<IJ>();

                // Parts are indexed by the component labels of the last Evaluate, which is what
                // _component still holds.
                bool[] seeded = new bool[division.Parts.Count];

                foreach (IJ seed in sub.SeedCells)
                {
                    Cell c = seed == null ? null : _grid.Cell(seed.I, seed.J);
                    // Seeds off the region's water stay with this sub-domain.
                    if (c == null || !c.IsActive || !InRegion(c)) { kept.Add(seed); continue; }

                    int part = _component[c.ID - 1];
                    seeded[part] = true;
                    (division.Parts[part].OnFarSide ? far : kept).Add(seed);
                }

                // A part with no seed in it still needs one, or the sub-domain has nothing to
                // assemble there.
                for (int part = 0; part < division.Parts.Count; part++)
                {
                    if (seeded[part]) continue;

                    int[] cells = division.Parts[part].Cells;
                    (division.Parts[part].OnFarSide ? far : kept).Add(
                        CutSeeding.CentreMost(cells, Box(cells), CellAt));
                }

                sub.SeedCells = kept;

                var created = new CutSubDomain
                {
                    Id = CutSeeding.NextSubdomainId(_spec),
                    Active = true,
                    SeedCells = far
                };
                created.Name = "subdomain_" + created.Id;

                _spec.Subdomains.Add(created);
                _subIds.Add(created.Id);

                return created;
            }

            // ----------------------------------------------------------
            // Water

            private BoundingBox Box(int[] cells)
            {
                // The bounds start inverted so the first cell sets every one.
                var box = new BoundingBox { IMin = int.MaxValue, IMax = int.MinValue, JMin = int.MaxValue, JMax = int.MinValue };

                foreach (int l in cells)
                {
                    var cell = _cells[l - 1];

                    if (cell.Col < box.IMin) box.IMin = cell.Col;
                    if (cell.Col > box.IMax) box.IMax = cell.Col;
                    if (cell.Row < box.JMin) box.JMin = cell.Row;
                    if (cell.Row > box.JMax) box.JMax = cell.Row;
                }

                return box;
            }

            private Cell FirstSeed(CutSubDomain sub)
            {
                foreach (IJ seed in sub.SeedCells)
                {
                    Cell c = seed == null ? null : _grid.Cell(seed.I, seed.J);
                    if (c != null && c.IsActive) return c;
                }

                return null;
            }

            // All water reachable from the sub-domain's active seeds without crossing a cut, sorted
            // by cell id.

            private int[] Region(CutSubDomain sub)
            {
                // Bumping the generation drops the previous region without clearing the array.
                int candidate = ++_regionGen;

                int head = 0, tail = 0;
                foreach (IJ seed in sub.SeedCells)
                {
                    Cell c = seed == null ? null : _grid.Cell(seed.I, seed.J);
                    if (c == null || !c.IsActive || _region[c.ID - 1] == candidate) continue;

                    _region[c.ID - 1] = candidate;
                    _queue[tail++] = c.ID;
                }

                while (head < tail)
                {
                    var cell = _cells[_queue[head++] - 1];

                    foreach (FaceDirection face in Faces)
                    {
                        var next = MPI_CutDecomposer.Neighbour(cell, face);
                        if (next == null || _region[next.ID - 1] == candidate || Severed(cell, next)) continue;

                        _region[next.ID - 1] = candidate;
                        _queue[tail++] = next.ID;
                    }
                }

                var cells = new int[tail];
                Array.Copy(_queue, cells, tail);
                // Sorted so labelling and the deal run in id order.
                Array.Sort(cells);
                return cells;
            }

            private double CacheWork(int[] region)
            {
                double total = 0;
                foreach (int l in region) { double w = _weight(_cells[l - 1]); _work[l - 1] = w; total += w; }
                return total;
            }

            /// <summary>
            /// Only cells stamped by the most recent Region call count, so every use of the region
            /// in Divide and Partition comes before they recurse.
            /// </summary>
            private bool InRegion(Cell cell) => _region[cell.ID - 1] == _regionGen;

            /// <summary>
            /// _atCut spares the hash lookup for cells that border no cut.
            /// </summary>
            private bool Severed(Cell a, Cell b) => _atCut[a.ID - 1] && _blocked.Contains(Key(a.ID, b.ID));

            private bool Blocked(Cell a, Cell b)
            {
                if (Severed(a, b)) return true;
                // A candidate face applies only while cell a carries the current candidate stamp.
                if (_candStamp[a.ID - 1] != _candGen || !_candFace.TryGetValue(Key(a.ID, b.ID), out int face)) return false;
                return _faceBlocked[face];
            }

            private void BuildCutSet()
            {
                foreach (CutLine line in _spec.CutLines)
                {
                    if (line == null || !line.Active || line.Segments == null) continue;

                    foreach (CutSegment segment in line.Segments)
                    {
                        // Only active, aligned segments become walls, and faces whose owner is
                        // inactive are skipped.
                        if (segment == null || !segment.IsAligned) continue;

                        bool jface = segment.Orientation == FaceOrientation.J;
                        int on = CutGeometry.Face(segment);
                        (int low, int high) = CutGeometry.Extent(segment);

                        for (int t = low; t <= high; t++)
                        {
                            Cell owner = jface ? _grid.Cell(t, on) : _grid.Cell(on, t);
                            if (owner == null || !owner.IsActive) continue;

                            Cell other = jface ? owner.South : owner.West;
                            if (other != null) Sever(owner, other);
                        }
                    }
                }
            }

            private void Sever(Cell a, Cell b)
            {
                _blocked.Add(Key(a.ID, b.ID));
                _blocked.Add(Key(b.ID, a.ID));
                _atCut[a.ID - 1] = true;
                _atCut[b.ID - 1] = true;
            }

            /// <summary>
            /// The pair is ordered: the from id fills the upper 32 bits and the to id the lower,
            /// cast to uint so it is not sign-extended over them. Key(3, 5) is 3 × 2^32 + 5 =
            /// 12884901893. Sever stores both orders.
            /// </summary>
            private static long Key(int from, int to) => ((long)from << 32) | (uint)to;

            private CutSubDomain Find(int id)
            {
                foreach (CutSubDomain sub in _spec.Subdomains)
                    if (sub != null && sub.Id == id) return sub;

                return null;
            }

            private IJ CellAt(int l)
            {
                var cell = _cells[l - 1];
                return new IJ(cell.Col, cell.Row);
            }

            private static string S(int count) => count == 1 ? "" : "s";

            private static string Describe(CutSubDomain sub) =>
                string.IsNullOrEmpty(sub.Name) ? sub.Id.ToString() : $"{sub.Id} ({sub.Name})";

            private static readonly FaceDirection[] Faces =
                { FaceDirection.South, FaceDirection.West, FaceDirection.East, FaceDirection.North };

            // Open: how many faces the line would cross inside the region, counted only for
            // candidates within the tolerance.
            private readonly record struct Candidate(bool JFace, int Cross, double Error, int Open);

            private sealed class Division
            {
                public bool JFace;
                public int Cross;
                public double Error;
                public int Halo;
                public int Walls;
                public double FarWork;
                public double SeedWork;
                public int SeedSide;
                /// <summary>
                /// Filled only for the winning division, after it is evaluated again.
                /// </summary>
                public List<(int[] Cells, bool OnFarSide)> Parts = new List<(int[], bool)>();
            }
        }
    }
}
