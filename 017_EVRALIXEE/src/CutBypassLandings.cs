namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;

    using EVRALIX.EFDC;
    using EVRALIX.Visualization.Scene3D;
    using EVRALIX.Visualization.Styles;

    /// <summary>
    /// The <b>landing</b> cells of the grid's <b>bypass links</b>: connectors whose two ends are
    /// not face neighbours and lie in different 8-connected blocks of active cells. The landings
    /// that one block reaches through other blocks linked to each other are merged into one
    /// numbered group; links whose two ends share a block merge their two ends as well.
    /// </summary>
    public sealed class CutBypassLandings
    {
        /// <summary>No bypass links.</summary>
        public static readonly CutBypassLandings None = new CutBypassLandings(
            new Dictionary<(int i, int j), int>(), new int[1]);

        private readonly Dictionary<(int i, int j), int> _group;

        /// <summary>
        /// _count[0] is a placeholder, so group numbers start at 1 and the one-slot array in None
        /// answers 0 for every group.
        /// </summary>
        private readonly int[] _count;

        private CutBypassLandings(Dictionary<(int i, int j), int> group, int[] count)
        {
            _group = group;
            _count = count;
        }

        /// <summary>True when no landing group exists at all.</summary>
        public bool IsEmpty => _group.Count == 0;

        /// <summary>
        /// The 1-based group of a landing cell, <c>0</c> for every other cell.
        /// </summary>
        public int GroupAt(int i, int j)
        {
            return _group.TryGetValue((i, j), out int group) ? group : 0;
        }

        /// <summary>The landing-cell count of one group -- <c>0</c> for an unknown group.</summary>
        public int CountOf(int group)
        {
            // Group 0 and numbers outside the array give 0 rather than throwing.
            return group >= 1 && group < _count.Length ? _count[group] : 0;
        }

        /// <summary>
        /// The landings of a grid's declared connectors. A missing grid or one without
        /// connectors yields <see cref="None"/>.
        /// </summary>
        public static CutBypassLandings Of(Grid grid)
        {
            if (grid == null || grid.NS.Count + grid.EW.Count == 0)
            {
                return None;
            }

            var connectors = new List<((int i, int j) a, (int i, int j) b)>();
            foreach (NorthSouthConnector n in grid.NS)
            {
                // Connectors with a missing end are skipped.
                if (n?.North == null || n.South == null) { continue; }
                if (!Live(n.North, FaceDirection.North, n.South) && !Live(n.South, FaceDirection.South, n.North))
                {
                    continue;
                }
                // Ends are stored as (Col, Row), so in Find i runs over 1..IC and j over 1..JC.
                connectors.Add(((n.North.Col, n.North.Row), (n.South.Col, n.South.Row)));
            }
            foreach (EastWestConnector w in grid.EW)
            {
                if (w?.East == null || w.West == null) { continue; }
                if (!Live(w.East, FaceDirection.East, w.West) && !Live(w.West, FaceDirection.West, w.East))
                {
                    continue;
                }
                connectors.Add(((w.East.Col, w.East.Row), (w.West.Col, w.West.Row)));
            }

            return Find(connectors,
                (i, j) =>
                {
                    // A missing cell counts as inactive.
                    Cell cell = grid.Cell(i, j);
                    return cell != null && cell.IsActive;
                },
                grid.IC,
                grid.JC);

            // A connector counts when at least one end's declared face leads to the other end.
            bool Live(Cell from, FaceDirection dir, Cell to) =>
                ReferenceEquals(MPI_CutDecomposer.Neighbour(from, dir), to);
        }

        /// <summary>The pure core: partition blocks and landings from connectors + an activity test.</summary>
        public static CutBypassLandings Find(
            IEnumerable<((int i, int j) a, (int i, int j) b)> connectors,
            CutCellActive links,
            int ic,
            int jc)
        {
            if (connectors == null || links == null)
            {
                return None;
            }

            // Indexed from 1, hence the extra row and column; 0 marks a cell not yet assigned to a
            // block.
            int[,] label = new int[ic + 1, jc + 1];
            int blocks = 0;
            var leaving = new Dictionary<int, List<(int other, (int i, int j) landing)>>();
            var parent = new Dictionary<(int i, int j), (int i, int j)>();

            (int i, int j) Find((int i, int j) cell)
            {
                // Only called on cells already in parent.
                while (parent[cell] != cell)
                {
                    (int i, int j) next = parent[cell];
                    parent[cell] = parent[next]; // path halving
                    cell = next;
                }
                return cell;
            }
            void Merge((int i, int j) a, (int i, int j) b)
            {
                // Merging a cell with itself adds no entry.
                if (a == b) { return; }
                // Cells enter parent only here, so only link ends merged with another end become
                // landings; any other end gets group 0.
                if (!parent.ContainsKey(a)) { parent[a] = a; }
                if (!parent.ContainsKey(b)) { parent[b] = b; }
                (int i, int j) ra = Find(a);
                (int i, int j) rb = Find(b);
                if (ra != rb)
                {
                    parent[rb] = ra;
                }
            }
            // Bounds are tested first, so links is never called outside 1..ic, 1..jc.
            bool Hold((int i, int j) c) =>
                c.i >= 1 && c.i <= ic && c.j >= 1 && c.j <= jc && links(c.i, c.j);
            List<(int other, (int i, int j) landing)> Ledger(int block)
            {
                if (!leaving.TryGetValue(block, out List<(int other, (int i, int j) landing)> home))
                {
                    home = new List<(int other, (int i, int j) landing)>();
                    leaving[block] = home;
                }
                return home;
            }
            // Depth-first walk over blocks joined by leaving links, giving each reached block the
            // number set; home is never entered, so paths back through it do not join sets.
            void Spread(int start, int home, int set, Dictionary<int, int> setOf)
            {
                var stack = new Stack<int>();
                setOf[start] = set;
                stack.Push(start);
                while (stack.Count > 0)
                {
                    int block = stack.Pop();
                    if (!leaving.TryGetValue(block, out List<(int other, (int i, int j) landing)> ledger))
                    {
                        continue;
                    }
                    foreach ((int other, _) in ledger)
                    {
                        // The visited check ends the walk on cycles between blocks.
                        if (other == home || setOf.ContainsKey(other)) { continue; }
                        setOf[other] = set;
                        stack.Push(other);
                    }
                }
            }
            // Flood-fills the 8-connected block of active cells around cell on first touch and
            // caches its number in label, so later calls for any cell of that block return at
            // once.
            int Blocks((int i, int j) cell)
            {
                if (label[cell.i, cell.j] != 0) { return label[cell.i, cell.j]; }
                int b = ++blocks;
                var stack = new Stack<(int i, int j)>();
                label[cell.i, cell.j] = b;
                stack.Push(cell);
                while (stack.Count > 0)
                {
                    (int i, int j) at = stack.Pop();
                    for (int i = Math.Max(1, at.i - 1); i <= Math.Min(ic, at.i + 1); i++)
                    {
                        for (int j = Math.Max(1, at.j - 1); j <= Math.Min(jc, at.j + 1); j++)
                        {
                            if (label[i, j] != 0 || !links(i, j)) { continue; }
                            label[i, j] = b;
                            stack.Push((i, j));
                        }
                    }
                }
                return b;
            }

            // Pass 1 -- every connector between two active, non-adjacent cells: when both ends
            // share an 8-connected block the two ends are merged, otherwise each block records
            // the other block and its own end in its leaving ledger.
            foreach (((int i, int j) a, (int i, int j) b) in connectors)
            {
                // A Manhattan distance of 0 or 1 drops self-links and face neighbours; diagonal
                // neighbours such as (3,4) and (4,5), at distance 2, still count.
                if (!Hold(a) || !Hold(b) || Math.Abs(a.i - b.i) + Math.Abs(a.j - b.j) <= 1)
                {
                    continue;
                }
                int qa = Blocks(a);
                int qb = Blocks(b);
                // Diagonal ends always share a block, so they are always merged here.
                if (qa == qb)
                {
                    Merge(a, b);
                    continue;
                }
                // Each link is recorded from both sides, with each block's own end as its landing.
                Ledger(qa).Add((qb, a));
                Ledger(qb).Add((qa, b));
            }

            // Pass 2 -- for a block with two or more leaving links, the other blocks are split
            // into sets reachable from each other over leaving links without passing back
            // through the block itself; the block's ends leading into the same set are merged.
            foreach (KeyValuePair<int, List<(int other, (int i, int j) landing)>> home in leaving)
            {
                // With one leaving link a block has no second end to merge with.
                if (home.Value.Count < 2)
                {
                    continue;
                }
                // Sets are rebuilt for every home block, because which paths avoid the home
                // differs each time.
                var setOf = new Dictionary<int, int>();
                var setCell = new Dictionary<int, (int i, int j)>();
                foreach ((int other, (int i, int j) cell) in home.Value)
                {
                    if (!setOf.TryGetValue(other, out int set))
                    {
                        // Set numbers only need to be distinct: setOf grows by at least one block
                        // per Spread, so each new number exceeds all earlier ones.
                        set = setOf.Count + 1;
                        Spread(other, home.Key, set, setOf);
                    }
                    // Example: block 1 links to blocks 2 and 3, and 2 links to 3; seen from block
                    // 1 both lie in one set, so block 1's two ends are merged.
                    if (setCell.TryGetValue(set, out (int i, int j) first))
                    {
                        Merge(first, cell);
                        continue;
                    }
                    setCell[set] = cell;
                }
            }

            // No end was merged, so there are no landings.
            if (parent.Count == 0)
            {
                return None;
            }

            // Pass 3 -- number the merged groups and count their cells.
            var group = new Dictionary<(int i, int j), int>();
            var byRoot = new Dictionary<(int i, int j), int>();
            var count = new List<int> { 0 };
            foreach ((int i, int j) cell in parent.Keys)
            {
                (int i, int j) root = Find(cell); // root of its merged group
                if (!byRoot.TryGetValue(root, out int id))
                {
                    // Numbers are handed out from 1 in the enumeration order of parent.Keys.
                    id = count.Count;
                    byRoot[root] = id;
                    count.Add(0);
                }
                group[cell] = id;
                count[id]++;
            }
            return new CutBypassLandings(group, count.ToArray());
        }
    }
}
