/*
 * Tests the two seeding passes used when a cut decomposition is regenerated. The first gives a new
 * sub-domain to each stranded region that is large enough, is cut-bounded and was not absorbed.
 * The second drops idle seed cells, and sub-domains whose statistics show no water. Cells are
 * numbered row by row on a 10-column grid, and CellAt turns a number into its I/J pair.
 */
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.InputDataModels.Decomposition;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The seeding rules a cut decomposition is regenerated with: water no seed reaches gets a new
    // sub-domain seeded at its centre-most cell, and sub-domains that reached no water and seeds
    // that claimed nothing are dropped.
    [TestFixture]
    public class CutSeedingTests
    {
        // Cell l of a 10-column grid, at column (l - 1) % 10 + 1, row (l - 1) / 10 + 1.
        static IJ CellAt(int l) => new IJ((l - 1) % 10 + 1, (l - 1) / 10 + 1);

        static OrphanRegion Region(int[] cells, int? absorbedInto = null, bool cutBounded = true)
        {
            var ij = cells.Select(CellAt).ToList();
            var box = new BoundingBox { IMin = ij.Min(c => c.I), IMax = ij.Max(c => c.I), JMin = ij.Min(c => c.J), JMax = ij.Max(c => c.J) };
            return new OrphanRegion(cells, box, absorbedInto, cutBounded);
        }

        [Test]
        public void AStrandedRegionGetsANewSubdomainSeededAtItsCentreMostCell()
        {
            // With at least 3 cells required, a 2-cell region is too small to be seeded.
            var spec = new CutDecomposition { Options = new CutOptions { OrphanMinCells = 3 } };
            spec.Subdomains.Add(new CutSubDomain { Id = 1 });
            // Ids 1 and 3 are taken, which leaves 2 as the lowest free id for the new sub-domain.
            spec.Subdomains.Add(new CutSubDomain { Id = 3 });

            // A row of five cells, columns 2 to 6 of row 1: its centre is column 4.
            var stranded = Region(new[] { 2, 3, 4, 5, 6 });
            // Each of these three regions fails one rule: it has too few cells, it was absorbed
            // into sub-domain 1, or it is not cut-bounded.
            var tooSmall = Region(new[] { 21, 22 });
            var absorbed = Region(new[] { 31, 32, 33 }, absorbedInto: 1);
            var open = Region(new[] { 41, 42, 43 }, cutBounded: false);

            // Only the five-cell row passes every rule, so exactly one sub-domain is added.
            int seeded = CutSeeding.SeedStrandedRegions(spec, new[] { stranded, tooSmall, absorbed, open }, CellAt);

            Assert.That(seeded, Is.EqualTo(1));
            CutSubDomain added = spec.Subdomains.Last();
            Assert.That(added.Id, Is.EqualTo(2), "the lowest free id");
            Assert.That(added.Active, Is.True);
            // Of columns 2 to 6, column 4 is the middle one, so the single seed is (4, 1).
            Assert.That(added.SeedCells.Select(s => (s.I, s.J)), Is.EqualTo(new[] { (4, 1) }));
        }

        [Test]
        public void SubdomainsThatReachNoWaterAndIdleSeedsAreDropped()
        {
            var spec = new CutDecomposition();
            // The kept sub-domain has three seeds, and only (2, 1) survives the pass.
            var kept = new CutSubDomain { Id = 1, SeedCells = new List<IJ> { new IJ(1, 1), new IJ(2, 1), new IJ(3, 1) } };
            var empty = new CutSubDomain { Id = 2, SeedCells = new List<IJ> { new IJ(9, 9) } };
            var inactive = new CutSubDomain { Id = 3, Active = false };
            spec.Subdomains.AddRange(new[] { kept, empty, inactive });

            var stats = new[]
            {
                new CutSubDomainStats(1, "", 0, 40, new BoundingBox(), 1, 1, 1, 0, new[] { 0, 2 }),
                new CutSubDomainStats(2, "", 1, 0, new BoundingBox(), 0, 0, 0, 0, new int[0]),
                new CutSubDomainStats(3, "", -1, 0, new BoundingBox(), 0, 0, 0, 0, new int[0]),
            };

            // Changes the spec in place and returns how many seeds and sub-domains were removed.
            int dropped = CutSeeding.DropRegionlessSeeds(spec, stats);

            Assert.That(dropped, Is.EqualTo(3), "two idle seeds and one empty sub-domain");
            // Sub-domain 2 is removed, while the inactive sub-domain 3 stays even though its
            // statistics show no cells.
            Assert.That(spec.Subdomains.Select(s => s.Id), Is.EqualTo(new[] { 1, 3 }));
            Assert.That(kept.SeedCells.Select(s => (s.I, s.J)), Is.EqualTo(new[] { (2, 1) }));
        }
    }
}
