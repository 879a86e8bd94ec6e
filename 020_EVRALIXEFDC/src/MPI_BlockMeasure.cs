/*
 * Measures how well a block decomposition splits a grid's active cells into ranks. Measure indexes
 * cells by ID and labels each active cell with the first SubDomain whose inclusive column and row
 * box holds it. It counts cells per domain and compares the largest non-empty domain with the
 * mean. Halo then finds every pair of adjacent regions. For each side of a pair, Reach counts the
 * boundary cells plus one further face layer inside that region, reusing shared scratch arrays.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC;

/// <summary>Quality of a block decomposition of the active cells into N ranks.</summary>
/// <param name="Regions">Number of regions the grid was decomposed into.</param>
/// <param name="Ranks">Number of usable (non-empty) regions.</param>
/// <param name="Cells">Number of active cells assigned to regions.</param>
/// <param name="Imbalance">Load imbalance of the usable regions: max/mean - 1.</param>
/// <param name="HaloCells">Cells one facet layer across region boundaries, from single-layer boundary climbing.</param>
public sealed record BlockDecompMeasure(int Regions, int Ranks, int Cells, double Imbalance, int HaloCells)
{
    public static readonly BlockDecompMeasure Empty = new(0, 0, 0, 0, 0);
}

public static class MPI_BlockMeasure
{
    public static BlockDecompMeasure Measure(Grid grid, IReadOnlyList<SubDomain> domains)
    {
        // Null or empty input, and a grid whose largest cell ID is not positive, both yield the
        // all-zero Empty measure.
        if (grid == null || grid.Cells == null || domains == null || domains.Count == 0) return BlockDecompMeasure.Empty;
        int max = 0;
        foreach (var cell in grid.Cells) if (cell != null && cell.ID > max) max = cell.ID;
        if (max == 0) return BlockDecompMeasure.Empty;
        // Cells are stored at ID-1, so cell IDs are expected to run from 1 to max. Cells with IDs
        // below 1 are dropped, and with a duplicate ID the later cell wins.
        var cells = new Cell[max];
        foreach (var cell in grid.Cells) if (cell != null && cell.ID >= 1) cells[cell.ID - 1] = cell;

        var region = new int[max];
        var counts = new int[domains.Count];
        int assigned = 0;
        for (int id = 1; id <= max; id++)
        {
            var cell = cells[id - 1];
            if (cell == null || !cell.IsActive) continue;
            for (int a = 0; a < domains.Count; a++)
            {
                var d = domains[a];
                if (d == null || cell.Col < d.I1 || cell.Col > d.I2 || cell.Row < d.J1 || cell.Row > d.J2) continue;
                // Labels are shifted by one so that 0 marks an inactive or unassigned cell. If
                // domain boxes overlap, the earliest domain in the list claims the cell.
                region[id - 1] = d.ID + 1;
                counts[a]++;
                assigned++;
                break;
            }
        }
        int usable = 0;
        int largest = 0;
        foreach (int c in counts)
        {
            if (c == 0) continue;
            usable++;
            if (c > largest) largest = c;
        }
        double mean = usable > 0 ? assigned / (double)usable : 0;
        // Empty domains are left out of the mean. For counts 30, 10 and 0: usable is 2, the mean
        // is 20 and the imbalance is 30/20-1 = 0.5.
        double imbalance = mean > 0 ? largest / mean - 1 : 0;
        return new BlockDecompMeasure(domains.Count, usable, assigned, imbalance, Halo(cells, region));
    }

    static readonly FaceDirection[] Faces = {
        FaceDirection.South, FaceDirection.West, FaceDirection.East, FaceDirection.North };

    static int Halo(Cell[] cells, int[] domain)
    {
        // Maps an ordered label pair to the cells of the first label that face the second. A cell
        // is added once per face it shares with that neighbour, so the list can repeat IDs;
        // Reach's seen check removes the repeats.
        var boundaries = new Dictionary<long, List<int>>();
        var pairs = new List<(int A, int B)>();
        var paired = new HashSet<long>();
        for (int id = 1; id <= domain.Length; id++)
        {
            int label = domain[id - 1];
            var cell = cells[id - 1];
            if (label == 0 || cell == null) continue;
            foreach (var direction in Faces)
            {
                var other = MPI_CutDecomposer.Neighbour(cell, direction);
                if (other == null) continue;
                int neighbour = domain[other.ID - 1];
                if (neighbour == 0 || neighbour == label) continue;
                Touch(boundaries, label, neighbour).Add(id);
                long key = Key(Math.Min(label, neighbour), Math.Max(label, neighbour));
                if (paired.Add(key)) pairs.Add((Math.Min(label, neighbour), Math.Max(label, neighbour)));
            }
        }
        var seen = new bool[domain.Length];
        var queue = new int[domain.Length];
        int total = 0;
        foreach (var pair in pairs)
            total += Reach(cells, domain, Touch(boundaries, pair.A, pair.B), pair.A, seen, queue)
                + Reach(cells, domain, Touch(boundaries, pair.B, pair.A), pair.B, seen, queue);
        return total;
    }

    static int Reach(Cell[] cells, int[] domain, List<int> boundary, int label, bool[] seen, int[] queue)
    {
        // Seeds the queue with the distinct boundary cells; level marks where the seeds end.
        int read = 0, write = 0;
        foreach (int id in boundary) if (!seen[id - 1]) { seen[id - 1] = true; queue[write++] = id; }
        int level = write;
        // The loop body runs only for depth 1, so the search grows a single face layer, and only
        // into cells carrying the same label.
        for (int depth = 1; depth < 2; depth++)
        {
            while (read < level)
            {
                var cell = cells[queue[read++] - 1];
                foreach (var direction in Faces)
                {
                    var other = MPI_CutDecomposer.Neighbour(cell, direction);
                    if (other == null || seen[other.ID - 1] || domain[other.ID - 1] != label) continue;
                    seen[other.ID - 1] = true;
                    queue[write++] = other.ID;
                }
            }
            level = write;
        }
        // Only the cells this call enqueued are unmarked. This returns seen to all false, so the
        // next Reach call can reuse it without reallocating.
        for (int i = 0; i < write; i++) seen[queue[i] - 1] = false;
        return write;
    }

    static List<int> Touch(Dictionary<long, List<int>> touching, int from, int to)
    {
        long key = Key(from, to);
        if (!touching.TryGetValue(key, out var ids)) touching[key] = ids = new List<int>();
        return ids;
    }

    /// <summary>
    /// Puts from in the high 32 bits and to in the low 32 bits, read as unsigned. For example,
    /// (2,3) gives 0x0000000200000003. Order matters: (3,2) gives a different key.
    /// </summary>
    static long Key(int from, int to) => ((long)from << 32) | (uint)to;
}
