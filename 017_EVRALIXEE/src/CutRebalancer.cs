namespace EVRALIX.EE;

using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Decomposition;
using EVRALIX.EFDC;

/// <summary>
/// The second step of cut-based decomposition: move the cut lines until the modelled work is even, then
/// hand the layout back through <see cref="CutPlan"/>.
/// </summary>
/// <remarks>
/// The planner hands over a legal decomposition, which is not necessarily the best balanced one. This
/// refinement moves one cut segment at a time along the lattice, re-runs the decomposition and measures
/// the result. A position is adopted only when the layout is still legal (no costed sub-domain emptied,
/// no sub-domain split into more pieces, no more idle seeds, every seal that held still holding) and the
/// load is smoother.
/// </remarks>
public static class CutRebalancer
{
    /// <summary>The decompositions the default <see cref="Balance"/> is willing to run.</summary>
    public const int DefaultRuns = 150;

    /// <summary>
    /// How many passes over the boundaries are made before the levelling gives up.
    /// </summary>
    /// <remarks>
    /// Moving one boundary changes the load profile the next one is derived from, so another pass is
    /// made while any boundary still moves.
    /// </remarks>
    private const int Sweeps = 6;

    /// <summary>
    /// The label the progress reporter shows while the starting layout is being planned, before
    /// <see cref="Rebalance"/> counts its own runs of the decomposer.
    /// </summary>
    private const string Planning = "Planning the cuts";

    /// <summary>
    /// The label the progress reporter shows while the load is being levelled.
    /// </summary>
    private const string Levelling = "Levelling the cuts";

    /// <summary>
    /// Plans the cut decomposition and then levels it.
    /// </summary>
    /// <param name="grid">The constructed grid, already read and excluded.</param>
    /// <param name="spec">The cut decomposition in EFDC cell coordinates.</param>
    /// <param name="ranks">The number of MPI processes to split it across.</param>
    /// <param name="weight">The modelled work of a cell. 0 for the spare cells around the edge.</param>
    /// <param name="keepCuts">True if the cut cells stay modelled rather than being deactivated.</param>
    /// <param name="options">How hard the planner pushes for balance first. Its runs are separate.</param>
    /// <param name="runs">How many decompositions the levelling may run.</param>
    /// <param name="progress">Where the runs of the decomposer are reported. Leave null when there is
    /// nowhere to show it.</param>
    /// <returns>The plan the layout found by the two passes was written into, with the work still to be
    /// levelled read back off it.</returns>
    public static CutPlan Balance(Grid grid, CutDecomposition spec, int ranks, Func<Cell, double> weight,
        bool keepCuts, CutPlannerOptions options = null, int runs = DefaultRuns, ProgressReporter progress = null)
    {
        ArgumentNullException.ThrowIfNull(grid);
        ArgumentNullException.ThrowIfNull(spec);
        ArgumentNullException.ThrowIfNull(weight);

        options ??= new CutPlannerOptions();
        progress?.Plan(Math.Max(1, runs));
        progress?.Begin(Planning, 0);
        // The planner runs on its own options and is not limited by runs, which caps only the
        // levelling.
        var plan = MPI_CutPlanner.Decompose(grid, spec, ranks, weight, keepCuts, options);
        return Rebalance(grid, spec, plan, weight, options, runs, progress);
    }

    /// <summary>
    /// Levels the load of a decomposition that is already known to be legal.
    /// </summary>
    /// <param name="plan">A plan whose result is a legal decomposition, such as the one returned by
    /// <see cref="MPI_CutPlanner.Decompose(Grid, CutDecomposition, int, Func{Cell, double}, bool, CutPlannerOptions)"/>.</param>
    /// <param name="runs">How many decompositions the levelling may run.</param>
    /// <param name="options">The planner's options, which fix the tolerance it balances to.</param>
    /// <returns>The plan the layout found by the levelling was written into, with the work still to be
    /// levelled read back off it.</returns>
    public static CutPlan Rebalance(Grid grid, CutDecomposition spec, CutPlan plan,
        Func<Cell, double> weight, CutPlannerOptions options = null, int runs = DefaultRuns, ProgressReporter progress = null)
    {
        ArgumentNullException.ThrowIfNull(grid);
        ArgumentNullException.ThrowIfNull(spec);
        ArgumentNullException.ThrowIfNull(plan);
        ArgumentNullException.ThrowIfNull(weight);
        progress?.Begin(Levelling, Math.Max(1, runs));

        var pass = new Pass(grid, spec, weight, options ?? new CutPlannerOptions(), runs, progress);
        return pass.Run(plan);
    }

    /// <summary>
    /// One levelling: the boundaries to move, when to move them and when to stop.
    /// </summary>
    private sealed class Pass
    {
        private readonly Grid _grid;
        private readonly CutDecomposition _spec;
        private readonly Func<Cell, double> _weight;
        private readonly CutPlannerOptions _options;
        private readonly CutCellActive _links;
        private readonly CutBypassLandings _bypasses;
        private readonly ProgressReporter _progress;
        private readonly int _runs;

        /// <summary>How many decompositions the levelling may still run.</summary>
        private int _budget;

        /// <summary>How many it has run.</summary>
        private int _spent;

        private readonly List<string> _notes = [];

        /// <summary>
        /// True once the caller has asked the run to stop through the progress reporter.
        /// </summary>
        private bool Stopped => _progress is { IsCancelled: true };

        /// <summary>The sub-domains that had cells when the levelling began.</summary>
        /// <remarks>
        /// A candidate that empties any of them is refused.
        /// </remarks>
        private HashSet<int> _regions = [];

        /// <summary>How many pieces each sub-domain fell into before the levelling began.</summary>
        private Dictionary<int, int> _pieces = [];

        /// <summary>The cuts whose seal held before the levelling began.</summary>
        /// <remarks>
        /// A candidate in which any of them no longer holds is refused.
        /// </remarks>
        private HashSet<int> _holding = [];

        /// <summary>How many idle seeds there were over all sub-domains before the levelling began.</summary>
        private int _idleSeeds;

        /// <param name="progress">Where the run of the decomposer is reported after every one it makes.</param>
        internal Pass(Grid grid, CutDecomposition spec, Func<Cell, double> weight,
            CutPlannerOptions options, int runs, ProgressReporter progress = null)
        {
            _grid = grid;
            _spec = spec;
            _weight = weight;
            _options = options;
            _progress = progress;
            // A negative run count is treated as 0, which leaves the levelling with no
            // decompositions to run.
            _runs = Math.Max(0, runs);
            _budget = _runs;
            // A position outside the grid, or a cell that is not active, counts as inactive.
            _links = new CutCellActive((i, j) =>
            {
                var cell = grid.Cell(i, j);
                return cell != null && cell.IsActive;
            });
            _bypasses = CutBypassLandings.Of(grid);
        }

        internal CutPlan Run(CutPlan plan)
        {
            var result = plan.Result;
            // Without cut lines or sub-domains the plan is returned as it came, without notes.
            if (_spec.CutLines == null || _spec.Subdomains == null)
            {
                return plan;
            }

            if (!result.IsValid)
            {
                return plan;
            }

            if (Stopped)
            {
                _notes.Add("the levelling was stopped before it began, so the cuts are as the planner left them");
                return With(plan, result, Measure(result).Imbalance);
            }

            var snapshot = Measure(result);
            if (snapshot.Regions < 2)
            {
                _notes.Add("there is only one region, so there is no boundary to move");
                return With(plan, result, snapshot.Imbalance);
            }

            // This must run before any probe, because Legal compares every candidate against this
            // baseline.
            Remember(result);

            // A layout that already holds the cuts in balance has nothing to gain here.
            if (snapshot.Imbalance <= _options.Tolerance)
            {
                _notes.Add($"the largest sub-domain is {snapshot.Imbalance:P1} above the mean, already inside " +
                    $"the {_options.Tolerance:P1} tolerance; no cut was moved");
                return With(plan, result, snapshot.Imbalance);
            }

            // The profile the planner left, kept for the report.
            var start = Measure(result);
            var shifted = new HashSet<CutSegment>();
            var steps = 0;

            for (var sweep = 0; sweep < Sweeps; sweep++)
            {
                var moved = false;
                // The boundary list, with its directions and gaps, is built once per sweep from
                // the result at the sweep's start. Moves made within the sweep only show up in the
                // next one.
                foreach (var boundary in Boundaries(result))
                {
                    if (snapshot.Imbalance <= _options.Tolerance || _budget <= 0)
                    {
                        break;
                    }

                    if (Stopped)
                    {
                        break;
                    }

                    var advanced = Slide(boundary, ref snapshot, ref result);
                    if (advanced > 0)
                    {
                        moved = true;
                        // A set, so a segment moved in several sweeps is counted once, while steps
                        // adds up every move.
                        shifted.Add(boundary.Segment);
                        steps += advanced;
                    }
                }

                // A boundary is derived from the load profile, and moving one neighbour reshapes the
                // profile under the next, so another pass is worthwhile until none of them move any more.
                if (!moved || snapshot.Imbalance <= _options.Tolerance || _budget <= 0 || Stopped)
                {
                    break;
                }
            }

            Report(start, snapshot, shifted.Count, steps);
            return With(plan, result, snapshot.Imbalance);
        }

        /// <summary>
        /// Tells the caller what the levelling returned, and nothing that <see cref="Run"/> has not done.
        /// </summary>
        private void Report(Score start, Score best, int shifted, int steps)
        {
            if (shifted == 0)
            {
                _notes.Add(Stopped
                    ? $"the levelling was stopped after {_spent} decomposition{S(_spent)}, before any " +
                      $"cut had been moved, so the largest sub-domain is still {start.Imbalance:P1} " +
                      $"above the mean"
                    : "no shift of a single cut improved on the largest sub-domain being " +
                      $"{start.Imbalance:P1} above the mean, so the cuts were left where they are");
                return;
            }

            _notes.Add($"levelled the load by moving {shifted} cut segment{S(shifted)} {steps} lattice " +
                $"step{S(steps)}: the largest sub-domain went from {start.Imbalance:P1} to " +
                $"{best.Imbalance:P1} above the mean, and the communication boundary from " +
                $"{start.Halo:N0} to {best.Halo:N0} halo cells");

            if (Stopped)
            {
                _notes.Add($"the levelling was stopped after {_spent} decomposition{S(_spent)} and the " +
                    $"layout it had reached was kept; pressing Balance again carries on from here");
            }
            else if (best.Imbalance > _options.Tolerance && _budget <= 0)
            {
                _notes.Add($"the search stopped on its budget of {_spent} decomposition{S(_spent)} still " +
                    $"outside the {_options.Tolerance:P1} tolerance; pressing Balance again carries on from here");
            }
        }

        private CutPlan With(CutPlan plan, CutDecompositionResult result, double imbalance)
        {
            // The planner's notes come first, then those of the levelling. The ids are carried
            // over unchanged.
            var notes = new List<string>(plan.Notes);
            notes.AddRange(_notes);
            return new CutPlan(plan.CutIds, plan.SubdomainIds, result, notes, imbalance);
        }

        // ------------------------------------------------------------------
        // Moving one cut out to where the load argues for it.
        // ------------------------------------------------------------------

        /// <summary>
        /// Moves one cut segment to its best lattice position and leaves it there.
        /// </summary>
        /// <param name="boundary">The segment and the way it is to be moved.</param>
        /// <param name="best">The best score so far, updated in place.</param>
        /// <param name="result">The adopted decomposition, updated in place on every accepted position.</param>
        /// <returns>The number of lattice steps the winning position is from the segment's position when
        /// the search began, or 0 when no position improved on it.</returns>
        /// <remarks>
        /// The first probe goes as far as <see cref="Estimate"/> suggests. After an accepted position the
        /// search goes on one step at a time; after a refused one it halves the step, and it stops when a
        /// single step is refused.
        /// </remarks>
        private int Slide(Boundary boundary, ref Score best, ref CutDecompositionResult result)
        {
            var segment = boundary.Segment;
            // This is the fixed reference every probe is translated from, and the position
            // restored when nothing improves.
            var original = CutLineEditing.Snapshot(segment);
            if (original == null)
            {
                return 0;
            }

            var reach = CutGeometry.Extent(original).Item1;
            var home = CutLineEditing.HomeBlock(original, reach, reach, _links, _grid.IC, _grid.JC);
            var idleReach = CutLineEditing.BypassReach(original, home, _bypasses, _grid.IC, _grid.JC);

            CutSegment chosen = null;
            var chosenSteps = 0;
            var toward = Estimate(boundary, result);
            var stalled = int.MaxValue;
            // Offsets are counted from the segment's starting position, not from the last probe.
            // Example: a first probe of 8 is refused, so 4 is tried. 4 is adopted, then 5 and 6
            // are, and the search ends when 7 is refused. Toward is halved only after it was above
            // 1, so it never reaches 0.
            while (_budget > 0 && best.Imbalance > _options.Tolerance && !Stopped)
            {
                var offset = chosenSteps + toward;
                // The bound test runs before Step, so an offset at or past the smallest refused
                // one is skipped without spending a run of the decomposer.
                if (offset < stalled && Step(boundary, original, home, idleReach, offset, ref best, ref result))
                {
                    // This copy is taken now because later probes move the segment again.
                    chosen = CutLineEditing.Snapshot(segment);
                    chosenSteps = offset;
                    // After a success the search creeps on one step at a time beyond the adopted
                    // offset.
                    toward = 1;
                    continue;
                }

                if (offset < stalled)
                {
                    stalled = offset;
                }

                // A single step that is refused ends the search; a longer one is retried at half the size.
                if (toward == 1)
                {
                    break;
                }

                toward /= 2;
            }

            // Leave the segment at the best position found, or where it was when nothing beat it.
            Restore(segment, chosen ?? original);
            return chosenSteps;
        }

        /// <summary>
        /// How many lattice steps the first probe of a boundary takes.
        /// </summary>
        /// <remarks>
        /// Half the load gap between the two regions divided by the work of the row of cells the segment
        /// would move into, clamped between one step and the larger grid dimension. One step when that row
        /// carries no work.
        /// </remarks>
        private int Estimate(Boundary boundary, CutDecompositionResult result)
        {
            var segment = boundary.Segment;
            var vertical = segment.Orientation == FaceOrientation.J;
            var fixedFace = CutGeometry.Face(segment);
            var (first, last) = CutGeometry.Extent(segment);
            // This is the row the segment moves into: the low side (face - 1) when moving down, or
            // the high side (face) when moving up. It matches how Sides reads the two sides.
            var across = boundary.Step < 0 ? fixedFace - 1 : fixedFace;

            var heavy = 0d;
            for (var t = first; t <= last; t++)
            {
                var cell = vertical ? _grid.Cell(t, across) : _grid.Cell(across, t);
                if (cell == null || !cell.IsActive)
                {
                    continue;
                }

                var id = cell.ID;
                var labels = result.DomainOfCell;
                // Only cells the decomposition has labelled count, so unassigned cells add no work
                // to the row.
                if (id < 1 || id > labels.Length || labels[id - 1] == 0)
                {
                    continue;
                }

                heavy += _weight(cell);
            }

            // A row with no work would divide by zero, so the probe falls back to a single step.
            if (heavy <= 0)
            {
                return 1;
            }

            var cap = Math.Max(_grid.IC, _grid.JC);
            // Moving the segment one row hands about heavy of work from the heavier region to the
            // lighter, closing the gap by twice that. Example: loads 1800 and 600 give a gap of
            // 1200. With 100 of work in the row, 1200 / (2 * 100) = 6 steps, which leaves both
            // near 1200.
            return Math.Clamp((int)Math.Round(boundary.Gap / (2 * heavy)), 1, cap);
        }

        /// <summary>
        /// Moves one boundary <paramref name="steps"/> lattice positions from where it was found and
        /// reports whether that improves the layout.
        /// </summary>
        /// <remarks>
        /// A position whose geometry matches the last one tried is not run again. Otherwise one
        /// decomposition is spent on it, and it is adopted only when <see cref="Legal"/> accepts it and
        /// its score beats the best so far.
        /// </remarks>
        private bool Step(Boundary boundary, CutSegment from, CutCellActive home, CutReach reach, int steps,
            ref Score best, ref CutDecompositionResult result)
        {
            if (_budget <= 0)
            {
                return false;
            }

            var vertical = boundary.Segment.Orientation == FaceOrientation.J;
            var along = vertical ? 0 : boundary.Step * steps;
            var across = vertical ? boundary.Step * steps : 0;
            CutLineEditing.Translate(boundary.Cut, boundary.Segment, from, along, across, _spec, _links,
                _grid.IC, _grid.JC, home, reach);
            // Different offsets can land on the same cells, for example when the segment cannot go
            // further. Only the endpoints are compared, not the orientation.
            if (Same(boundary.Segment, boundary.Derived))
            {
                // The segment came out where the last run already had it, so running the decomposer
                // again would cost a run for nothing.
                return false;
            }

            // The run is paid for before the decomposer is called, so a refused candidate still
            // uses up budget.
            _budget--;
            _spent++;
            var trial = MPI_CutDecomposer.Run(_grid, _spec);
            _progress?.Report(_spent, _runs);
            // This is recorded even when the candidate is refused, so that the next probe landing
            // on the same cells is skipped.
            boundary.Derived = CutLineEditing.Snapshot(boundary.Segment);

            if (!Legal(trial))
            {
                return false;
            }

            var trialScore = Measure(trial);
            if (!trialScore.Beats(best))
            {
                return false;
            }

            best = trialScore;
            result = trial;
            return true;
        }

        /// <summary>
        /// The values are copied into the existing instance, because it is the same object the cut
        /// line's segment list and the boundary hold.
        /// </summary>
        private static void Restore(CutSegment segment, CutSegment from)
        {
            segment.Orientation = from.Orientation;
            segment.Start.I = from.Start.I;
            segment.Start.J = from.Start.J;
            segment.End.I = from.End.I;
            segment.End.J = from.End.J;
        }

        /// <summary>Whether two snapshots of a segment lie along the same cells.</summary>
        private static bool Same(CutSegment segment, CutSegment other)
        {
            return segment.Start.I == other.Start.I && segment.Start.J == other.Start.J
                && segment.End.I == other.End.I && segment.End.J == other.End.J;
        }

        /// <summary>
        /// Records what the starting layout had: the sub-domains with cells, how many pieces each fell
        /// into, how many idle seeds there were and which seals held, so that <see cref="Legal"/> can
        /// refuse a candidate that does worse on any of them.
        /// </summary>
        private void Remember(CutDecompositionResult result)
        {
            _regions = [];
            _pieces = [];
            _idleSeeds = 0;
            foreach (var sub in result.Subdomains)
            {
                if (sub.CellCount > 0)
                {
                    _regions.Add(sub.Id);
                }

                _pieces[sub.Id] = sub.Pieces;
                _idleSeeds += sub.IdleSeeds.Count;
            }

            _holding = [];
            foreach (var seal in result.Seals)
            {
                if (seal.Holds)
                {
                    _holding.Add(seal.CutId);
                }
            }
        }

        /// <summary>
        /// Whether a candidate decomposition still does what the one it was derived from did.
        /// </summary>
        /// <remarks>
        /// The candidate must be valid, every sub-domain that had cells must still have them and no other
        /// may gain any, no sub-domain may be split into more pieces, there may be no more idle seeds, and
        /// every seal that held must still hold.
        /// </remarks>
        private bool Legal(CutDecompositionResult trial)
        {
            if (!trial.IsValid)
            {
                return false;
            }

            var stranded = 0;
            var wanted = 0;
            foreach (var sub in trial.Subdomains)
            {
                if (sub.CellCount > 0)
                {
                    stranded++;
                }
                else if (_regions.Contains(sub.Id))
                {
                    return false;
                }

                // A sub-domain absent from the baseline, or one split into more pieces than
                // before, is refused.
                if (!_pieces.TryGetValue(sub.Id, out var before) || sub.Pieces > before)
                {
                    return false;
                }

                wanted += sub.IdleSeeds.Count;
            }

            // Together with the emptied check above, this refuses a candidate in which a
            // sub-domain that had no cells gains some.
            if (stranded != _regions.Count)
            {
                return false;
            }

            if (wanted > _idleSeeds)
            {
                return false;
            }

            foreach (var seal in trial.Seals)
            {
                if (!seal.Holds && _holding.Contains(seal.CutId))
                {
                    return false;
                }
            }

            return true;
        }

        // ------------------------------------------------------------------
        // The work, as the grid holds it.
        // ------------------------------------------------------------------

        /// <summary>The work each sub-domain carries in a decomposition, keyed by its label and sorted by
        /// label.</summary>
        /// <remarks>
        /// Only active cells with a non-zero label are counted, so a sub-domain without cells does not
        /// appear.
        /// </remarks>
        private List<(int Label, double Load)> Loads(CutDecompositionResult result)
        {
            var cells = _grid.Cells;
            var labels = result.DomainOfCell;

            var sums = new Dictionary<int, double>();
            foreach (var cell in cells)
            {
                if (cell == null || !cell.IsActive)
                {
                    continue;
                }

                var id = cell.ID;
                if (id < 1 || id > labels.Length)
                {
                    continue;
                }

                var label = labels[id - 1];
                if (label == 0)
                {
                    continue;
                }

                sums.TryGetValue(label, out var held);
                sums[label] = held + _weight(cell);
            }

            var sorted = new List<(int Label, double Load)>();
            foreach (var pair in sums)
            {
                sorted.Add((pair.Key, pair.Value));
            }

            // Dictionary order is not fixed. Sorting makes the floating-point sums, and so the
            // scores, repeatable from run to run.
            sorted.Sort((x, y) => x.Label.CompareTo(y.Label));
            return sorted;
        }

        private Score Measure(CutDecompositionResult result)
        {
            return Measure(result, Loads(result));
        }

        private static Score Measure(CutDecompositionResult result, List<(int Label, double Load)> loads)
        {
            var sum = 0d;
            var max = 0d;
            foreach (var (_, held) in loads)
            {
                sum += held;
                if (held > max)
                {
                    max = held;
                }
            }

            var mean = loads.Count > 0 ? sum / loads.Count : 0d;
            var spread = 0d;
            foreach (var (_, held) in loads)
            {
                spread += (held - mean) * (held - mean);
            }

            return new Score(
                Regions: loads.Count,
                Imbalance: mean > 0 ? max / mean - 1 : 0,
                Spread: spread,
                Halo: result.HaloCells);
        }

        // ------------------------------------------------------------------
        // Which boundaries to move, and which way.
        // ------------------------------------------------------------------

        /// <summary>The segments worth moving, heaviest boundary first.</summary>
        /// <remarks>
        /// A segment is worth moving when the two regions on either side of it carry different loads; it
        /// is moved towards the heavier one. Ties in the heavier load are broken by the larger gap, then by
        /// the cut's id and then by the segment's face, so the order is stable.
        /// </remarks>
        private List<Boundary> Boundaries(CutDecompositionResult result)
        {
            var loads = new Dictionary<int, double>();
            double sum = 0;
            var measured = Loads(result);
            foreach (var (label, held) in measured)
            {
                loads[label] = held;
                sum += held;
            }

            var mean = measured.Count > 0 ? sum / measured.Count : 0d;
            var present = new List<Boundary>();
            // With no counted work (for example every weight 0) there is no gap to close, so no
            // boundary is offered.
            if (mean <= 0 || _spec.CutLines == null)
            {
                return present;
            }

            foreach (var line in _spec.CutLines)
            {
                if (line?.Segments == null || !line.Active)
                {
                    continue;
                }

                foreach (var segment in line.Segments)
                {
                    if (segment?.Start == null || segment.End == null || !segment.IsAligned)
                    {
                        continue;
                    }

                    // The region on one side and the one on the other, read straight off the decomposition.
                    if (!Sides(segment, result.DomainOfCell, out var lowLabel, out var highLabel))
                    {
                        continue;
                    }

                    // A label with no counted work is taken as load 0.
                    var low = loads.TryGetValue(lowLabel, out var heldLow) ? heldLow : 0;
                    var high = loads.TryGetValue(highLabel, out var heldHigh) ? heldHigh : 0;
                    // Equal loads on both sides give nothing to gain from moving this segment.
                    if (low == high)
                    {
                        continue;
                    }

                    present.Add(new Boundary
                    {
                        Cut = line,
                        Segment = segment,
                        Step = low > high ? -1 : 1,
                        Heavy = Math.Max(low, high),
                        Gap = Math.Abs(high - low),
                        // The position the segment was found at, so a probe that lands back on it is not run.
                        Derived = CutLineEditing.Snapshot(segment)
                    });
                }
            }

            // The order is: heavier load first, then larger gap, then lower cut id, then lower
            // face. A repeated run therefore visits the boundaries in the same order.
            present.Sort((x, y) =>
            {
                var heavier = y.Heavy.CompareTo(x.Heavy);
                if (heavier != 0)
                {
                    return heavier;
                }

                var gap = y.Gap.CompareTo(x.Gap);
                return gap != 0 ? gap : x.Cut.Id.CompareTo(y.Cut.Id) == 0
                    ? CutGeometry.Face(x.Segment).CompareTo(CutGeometry.Face(y.Segment))
                    : x.Cut.Id.CompareTo(y.Cut.Id);
            });
            return present;
        }

        /// <summary>The two region labels on either side of a segment's facets, low cells first regardless
        /// of the segment's orientation.</summary>
        private bool Sides(CutSegment segment, int[] labels, out int low, out int high)
        {
            low = 0;
            high = 0;
            var vertical = segment.Orientation == FaceOrientation.J;
            var fixedFace = CutGeometry.Face(segment);
            var (first, last) = CutGeometry.Extent(segment);
            var tally = new Dictionary<long, int>();

            for (var t = first; t <= last; t++)
            {
                var lowLabel = vertical ? Label(labels, t, fixedFace - 1) : Label(labels, fixedFace - 1, t);
                var highLabel = vertical ? Label(labels, t, fixedFace) : Label(labels, fixedFace, t);
                // Facets against unlabelled cells, and facets with one region on both sides, say
                // nothing about which pair the segment separates.
                if (lowLabel == 0 || highLabel == 0 || lowLabel == highLabel)
                {
                    continue;
                }

                var key = ((long)lowLabel << 32) | (uint)highLabel;
                tally.TryGetValue(key, out var count);
                tally[key] = count + 1;
            }

            // The pair seen most often wins; keys are sorted so that a tie always goes the same way.
            var sides = new List<long>(tally.Keys);
            sides.Sort();
            var verdict = 0;
            foreach (var key in sides)
            {
                // The comparison is strict, so on equal counts the first key in ascending order
                // keeps the verdict.
                if (tally[key] > verdict)
                {
                    verdict = tally[key];
                    low = (int)(key >> 32);
                    high = (int)(uint)key;
                }
            }

            // This is false when no facet of the segment lies between two different labelled
            // regions.
            return verdict > 0;
        }

        private int Label(int[] labels, int i, int j)
        {
            var cell = _grid.Cell(i, j);
            if (cell == null || cell.ID < 1 || cell.ID > labels.Length)
            {
                return 0;
            }

            return labels[cell.ID - 1];
        }

        private static string S(int count) => count == 1 ? "" : "s";

        /// <summary>
        /// The measure of one decomposition, and which of two the levelling prefers.
        /// </summary>
        /// <remarks>
        /// The comparison is on Imbalance first, then on Spread, then on Halo, each only when the one
        /// before is equal within a small relative tolerance.
        /// </remarks>
        private readonly record struct Score(int Regions, double Imbalance, double Spread, int Halo)
        {
            /// <summary>How close together two values have to be to count as equal.</summary>
            private const double Tolerance = 1e-6;

            /// <summary>True when this layout is preferred to <paramref name="other"/>.</summary>
            internal bool Beats(Score other)
            {
                // The order is lexicographic. Example: imbalances of 0.2000001 and 0.2 count as
                // equal, so Spread decides. Because an exact tie is never a win, a probe that
                // changes nothing is refused.
                if (!Close(Imbalance, other.Imbalance))
                {
                    return Imbalance < other.Imbalance;
                }

                if (!Close(Spread, other.Spread))
                {
                    return Spread < other.Spread;
                }

                return Halo < other.Halo;
            }

            private static bool Close(double x, double y) =>
                Math.Abs(x - y) <= Tolerance * Math.Max(1, Math.Abs(x) + Math.Abs(y));
        }

        /// <summary>
        /// One segment the levelling works on, and which way it is moved.
        /// </summary>
        private sealed class Boundary
        {
            internal CutLine Cut;
            internal CutSegment Segment;

            /// <summary>The way to move it: +1 for the high coordinate, -1 for the low one.</summary>
            internal int Step;

            /// <summary>The load of the heavier of the two regions it separates.</summary>
            internal double Heavy;

            /// <summary>How far apart the two regions are, for the order they are worked in.</summary>
            internal double Gap;

            /// <summary>A copy of the segment at the position last tried.</summary>
            internal CutSegment Derived;
        }
    }
}
