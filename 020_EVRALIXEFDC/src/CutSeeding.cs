namespace EVRALIX.EFDC
{
    using System;
    using System.Collections.Generic;
    using EVRALIX.Data.InputDataModels.Decomposition;

    /// <summary>
    /// Cut-decomposition seeding rules: which subdomain id a new seed should take and where a seed
    /// goes inside a region. Kept static over plain data (a spec, cells, a bounding box).
    /// </summary>
    public static class CutSeeding
    {
        /// <summary>
        /// The lowest positive cut <c>ID</c> not already in use.
        /// </summary>
        public static int NextCutId(CutDecomposition spec)
        {
            // Probes upward from 1 and returns the first free value, so gaps are reused: with cut
            // ids {1, 2, 4} this returns 3. A null spec or a null list gives 1.
            var id = 1;
            if (spec?.CutLines != null)
            {
                while (UsedCutId(spec, id))
                {
                    id++;
                }
            }

            return id;
        }

        /// <summary>
        /// The lowest positive subdomain <c>ID</c> not already in use.
        /// </summary>
        public static int NextSubdomainId(CutDecomposition spec)
        {
            // Same probe over the subdomains. Each probe rescans the list, so n ids already taken
            // cost about n² comparisons.
            var id = 1;
            if (spec?.Subdomains != null)
            {
                while (UsedSubdomainId(spec, id))
                {
                    id++;
                }
            }

            return id;
        }

        /// <summary>
        /// Drops active subdomains that own no cells and the idle seeds of the others, given the
        /// per-subdomain stats from a partitioning. Returns the number of seeds and subdomains dropped.
        /// </summary>
        public static int DropRegionlessSeeds(CutDecomposition spec, IEnumerable<CutSubDomainStats> stats)
        {
            // Stats is walked once. A subdomain with zero cells goes into the drop set and its
            // idle seeds are ignored, because the whole subdomain is removed.
            if (spec.Subdomains == null)
            {
                return 0;
            }

            var empty = new HashSet<int>();
            var idleSeeds = new Dictionary<int, IReadOnlyList<int>>();
            foreach (var s in stats)
            {
                if (s.CellCount == 0)
                {
                    empty.Add(s.Id);
                }
                else if (s.IdleSeeds.Count > 0)
                {
                    idleSeeds[s.Id] = s.IdleSeeds;
                }
            }

            if (empty.Count == 0 && idleSeeds.Count == 0)
            {
                return 0;
            }

            var removed = 0;
            foreach (var domain in spec.Subdomains)
            {
                // Inactive subdomains keep their seeds and are never removed, even when their
                // stats report no cells.
                if (domain?.Active == true && idleSeeds.TryGetValue(domain.Id, out var idle))
                {
                    // Highest index first, so removing one does not shift the rest.
                    for (var i = idle.Count - 1; i >= 0; i--)
                    {
                        // Walking from the end is highest-first only if IdleSeeds is in ascending
                        // order. An index past the end of SeedCells is skipped and not counted.
                        if (idle[i] < domain.SeedCells.Count)
                        {
                            domain.SeedCells.RemoveAt(idle[i]);
                            removed++;
                        }
                    }
                }
            }

            // The total counts removed seeds plus removed subdomains. Null entries stay in the
            // list.
            return removed + spec.Subdomains.RemoveAll(domain => domain != null && domain.Active && empty.Contains(domain.Id));
        }

        /// <summary>
        /// Whether <paramref name="region"/> qualifies for an automatic seed: it is
        /// <see cref="OrphanRegion.IsCutBounded"/>, not <see cref="OrphanRegion.IsPocket"/>, neither
        /// absorbed nor parked, not empty and has at least <see cref="CutOptions.OrphanMinCells"/> cells.
        /// </summary>
        public static bool Seedable(CutDecomposition spec, OrphanRegion region)
        {
            // The explicit length check keeps empty regions out when OrphanMinCells is 0 or unset,
            // or the spec is null.
            return region.AbsorbedInto is null &&
                   region.IsCutBounded &&
                   region.ParkedBy is null &&
                   !region.IsPocket &&
                   region.Cells.Length > 0 &&
                   region.Cells.Length >= (spec?.Options?.OrphanMinCells ?? 0);
        }

        /// <summary>
        /// Seed every seedable region (see <see cref="Seedable"/>) at the cell nearest its own
        /// bounding-box centre (see <see cref="CentreMost"/>), each as a new active subdomain under a
        /// fresh id. Mutates <paramref name="spec"/>; returns how many were seeded.
        /// </summary>
        public static int SeedStrandedRegions(CutDecomposition spec, IEnumerable<OrphanRegion> orphans, Func<int, IJ> cellAt)
        {
            var seeded = 0;
            foreach (var region in orphans)
            {
                if (!Seedable(spec, region))
                {
                    continue;
                }

                // A fresh id is taken after each Add, so seeds made in one call never share an id:
                // with {1, 3} in use, two seeds get 2 and then 4.
                var seed = new CutSubDomain { Id = NextSubdomainId(spec), Active = true };
                seed.SeedCells.Add(CentreMost(region.Cells, region.BoundingBox, cellAt));
                seed.Name = $"subdomain_{seed.Id}";
                spec.Subdomains.Add(seed);
                seeded++;
            }

            return seeded;
        }

        /// <summary>
        /// When the configuration has no subdomains, seeds the largest non-empty region as a new
        /// active subdomain. No-op when the configuration already has subdomains or when no region
        /// has cells. Mutates <paramref name="spec"/>; returns whether it seeded.
        /// </summary>
        public static bool SeedLargestRegion(CutDecomposition spec, IEnumerable<OrphanRegion> orphans, Func<int, IJ> cellAt)
        {
            // Subdomains must be non-null here.
            if (spec.Subdomains.Count > 0)
            {
                return false;
            }

            OrphanRegion largest = null;
            foreach (var region in orphans)
            {
                // The comparison is strict, so among equal-sized largest regions the first one
                // enumerated wins.
                if (region.Cells.Length > 0 && (largest is null || region.Cells.Length > largest.Cells.Length))
                {
                    largest = region;
                }
            }

            if (largest is null)
            {
                return false;
            }

            var seed = new CutSubDomain { Id = NextSubdomainId(spec), Active = true };
            seed.SeedCells.Add(CentreMost(largest.Cells, largest.BoundingBox, cellAt));
            seed.Name = $"subdomain_{seed.Id}";
            spec.Subdomains.Add(seed);
            return true;
        }

        /// <summary>
        /// Where a seed goes inside a region: the region's own cell nearest its bounding-box centre,
        /// so a seed always lands on a cell the region owns. Ties keep the earlier cell
        /// (replace-only-on-less).
        /// </summary>
        /// <param name="cells">Cell indices of a region; must be non-empty.</param>
        /// <param name="box">The region's bounding box.</param>
        /// <param name="cellAt">Decodes a cell index into its <see cref="IJ"/>.</param>
        public static IJ CentreMost(int[] cells, BoundingBox box, Func<int, IJ> cellAt)
        {
            if (cells.Length == 0)
            {
                throw new ArgumentException("a region has at least one cell", nameof(cells));
            }

            // Bounding-box centre; the measure is Euclidean distance.
            var cx = (box.IMin + box.IMax) * 0.5;
            var cy = (box.JMin + box.JMax) * 0.5;

            // bestDist starts at double.MaxValue, so the first cell replaces the start value at
            // once. Example: box I 2..7, J 1..4 gives centre (4.5, 2.5). Cells (4, 2) and (5, 3)
            // are both about 0.707 away, and whichever comes first in cells is kept.
            var best = cellAt(cells[0]);
            var bestDist = double.MaxValue;
            foreach (var idx in cells)
            {
                var ij = cellAt(idx);
                var d = Distance(ij.I, ij.J, cx, cy);
                if (d < bestDist)
                {
                    bestDist = d;
                    best = ij;
                }
            }

            return best;
        }

        /// <summary>
        /// Null entries are skipped rather than treated as taken.
        /// </summary>
        static bool UsedCutId(CutDecomposition spec, int id)
        {
            foreach (var c in spec.CutLines)
            {
                if (c != null && c.Id == id)
                {
                    return true;
                }
            }

            return false;
        }

        static bool UsedSubdomainId(CutDecomposition spec, int id)
        {
            foreach (var d in spec.Subdomains)
            {
                if (d != null && d.Id == id)
                {
                    return true;
                }
            }

            return false;
        }

        static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }
    }
}
