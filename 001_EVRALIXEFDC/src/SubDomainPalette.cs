using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A distinct colour set for drawing sub-domains.
    /// </summary>
    /// <remarks>
    /// Colours come from a hue/lightness grid; the number of lightness rows used is the one whose closest pair, by
    /// <see cref="Distance"/>, is widest. Where the adjacency of the domains is known, <see cref="Arrange"/> swaps
    /// colours between them so that neighbours get well-separated ones.
    /// </remarks>
    public static class SubDomainPalette
    {
        /// <summary>Hue of the first grid column, in degrees.</summary>
        const double StartHue = 205.0;

        /// <summary>The name every place that records sub-domain colours keeps for this set.</summary>
        public const string BuiltInName = "Sub-Domain Default";

        const int BuiltInId   = 9500;
        const int BuiltInStops = 8;
        const int MaxSwapPasses = 24;

        /// <returns>
        /// <c>count</c> colours from the hue/lightness grid, using the number of lightness rows that keeps the closest
        /// pair widest apart. Empty where <c>count</c> is not positive.
        /// </returns>
        /// <param name="count">Number of sub-domains being drawn.</param>
        public static Color[] Build(int count)
        {
            if (count <= 0)
                return Array.Empty<Color>();

            // One row holds every colour in a single tone. It is the baseline that more rows must
            // strictly beat.
            var colors  = BuildGrid(count, 1);
            var weakest = ClosestPair(colors);
            // s_saturation and s_lightness both hold three entries, so every row index BuildGrid
            // computes stays within both arrays.
            for (var tones = 2; tones <= s_lightness.Length; tones++)
            {
                var candidate = BuildGrid(count, tones);
                var spread    = ClosestPair(candidate);
                // The test is strictly greater, so a tie keeps the fewer rows. With a single
                // colour every spread is infinite, and the one-row grid stays.
                if (spread > weakest) { colors = candidate; weakest = spread; }
            }
            return colors;
        }

        /// <returns>
        /// <c>count</c> colours sampled evenly across <paramref name="ramp"/>, normalised to [0, 1]. A null ramp, or
        /// one with the built-in name, gives the hue grid of <see cref="Build(int)"/>.
        /// </returns>
        public static Color[] Build(int count, ColorRamp ramp)
        {
            if (count <= 0)
                return Array.Empty<Color>();

            if (ramp == null || Same(ramp.Name, BuiltInName))
                return Build(count);

            ramp.SetLimits(0.0, 1.0);
            var colors = new Color[count];
            for (var i = 0; i < count; i++)
            {
                // A lone colour takes the middle of the ramp instead of dividing by zero. Five
                // colours sample at 0, 0.25, 0.5, 0.75 and 1.
                var index = count == 1 ? 0.5f : (float)i / (count - 1);
                var color = ramp.Interpolate(index, false);
                // Only R, G and B are copied, so every colour comes out opaque.
                colors[i] = Color.FromArgb(color.R, color.G, color.B);
            }
            return colors;
        }

        /// <summary>
        /// One colour per sub-domain, ranked by how many cells it covers rather than assigned to neighbours.
        /// </summary>
        /// <returns>Colours keyed by the same ids <c>ids</c> holds.</returns>
        /// <remarks>
        /// A null <paramref name="ramp"/>, or one with the built-in name, uses <see cref="MagnitudeRamp"/>.
        /// </remarks>
        public static Dictionary<int, Color> ByCellCount(
            IReadOnlyList<int> ids, IReadOnlyList<int> counts, ColorRamp ramp = null)
        {
            var count  = ids != null ? ids.Count : 0;
            var colors = new Dictionary<int, Color>(count);
            // Fewer counts than ids gives an empty map rather than a partial one.
            if (count == 0 || counts == null || counts.Count < count)
                return colors;

            var lo = counts[0];
            var hi = counts[0];
            for (var i = 1; i < count; i++)
            {
                if (counts[i] < lo) lo = counts[i];
                if (counts[i] > hi) hi = counts[i];
            }

            var ct = ramp == null || Same(ramp.Name, BuiltInName) ? MagnitudeRamp() : ramp;
            ct.SetLimits(0.0, 1.0);
            // With counts 100, 300 and 500, the indexes are 0, 0.5 and 1. Equal counts give a zero
            // span, and every domain takes the middle of the ramp.
            var span = (float)(hi - lo);
            for (var i = 0; i < count; i++)
            {
                var index = span > 0 ? (counts[i] - lo) / span : 0.5f;
                var color = ct.Interpolate(index, false);
                // A repeated id keeps the colour of its last entry.
                colors[ids[i]] = Color.FromArgb(color.R, color.G, color.B);
            }
            return colors;
        }

        /// <summary>
        /// The Viridis scheme, used to grade sub-domains by size.
        /// </summary>
        static ColorRamp MagnitudeRamp() => new ViridisScheme();

        /// <summary>The built-in set first, then every ramp that exists, found by reflection.</summary>
        public static List<ColorRamp> Ramps()
        {
            // The built-in set is always first, so index 0 is always it.
            var ramps = new List<ColorRamp> { BuiltInRamp() };
            ramps.AddRange(ReflectionHelper.GetEnumerableOfType<ColorRamp>(null));
            return ramps;
        }

        /// <summary>The hand-maintained set, expressed as a ramp so it can stand next to anyone else's.</summary>
        public static ColorRamp BuiltInRamp()
        {
            var colors = Build(BuiltInStops);
            var stops  = new float[colors.Length];
            for (var i = 0; i < colors.Length; i++)
                stops[i] = (float)i / (colors.Length - 1);

            return new ColorRamp(BuiltInId, BuiltInName, colors, stops);
        }

        /// <returns>The ramp called <paramref name="name"/>, or <c>null</c> where there is none or it is the built-in set.</returns>
        public static ColorRamp RampByName(string name)
        {
            // Returning null for the built-in name matches Build(int, ColorRamp), where a null
            // ramp means the hue grid.
            if (string.IsNullOrEmpty(name) || Same(name, BuiltInName))
                return null;

            foreach (var ramp in ReflectionHelper.GetEnumerableOfType<ColorRamp>(null))
            {
                if (Same(ramp.Name, name))
                    return ramp;
            }
            return null;
        }

        /// <summary>The name to store for <paramref name="name"/>, falling back to the built-in set.</summary>
        public static string NameOrDefault(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                foreach (var ramp in Ramps())
                {
                    // The ramp's own spelling is stored, not the caller's casing. Unknown or empty
                    // names fall back to the built-in set.
                    if (Same(ramp.Name, name))
                        return ramp.Name;
                }
            }
            return BuiltInName;
        }

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <returns>The hue/lightness grid: hues spread round the wheel, one row per lightness tone.</returns>
        static Color[] BuildGrid(int count, int tones)
        {
            // Hues per row is count divided by tones, rounded up. For count 7 and tones 3 there
            // are 3 hues: indices 0-2 fall on row 0, 3-5 on row 1 and 6 on row 2. Rows repeat the
            // same hues and differ only in saturation and lightness.
            var hues   = Math.Max(1, (count + tones - 1) / tones);
            var colors = new Color[count];
            for (var ndx = 0; ndx < count; ndx++)
            {
                // The modulo keeps the hue below 360, so FromHsl's sector never goes past 5.
                var hue = (StartHue + 360.0 * (ndx % hues) / hues) % 360.0;
                var row = ndx / hues;
                colors[ndx] = FromHsl(hue, s_saturation[row], s_lightness[row]);
            }
            return colors;
        }

        /// <returns>
        /// The separation of the closest pair among <paramref name="colors"/>.
        /// </returns>
        static double ClosestPair(Color[] colors)
        {
            // Fewer than two colours leave this infinite.
            var weakest = double.PositiveInfinity;
            for (var a = 0; a < colors.Length; a++)
            {
                for (var b = a + 1; b < colors.Length; b++)
                    weakest = Math.Min(weakest, Distance(colors[a], colors[b]));
            }
            return weakest;
        }

        /// <returns>
        /// <c>colors[i]</c> is the colour drawn to domain <c>i</c>, arranged so that domains whose extents touch get
        /// well-separated colours.
        /// </returns>
        public static Color[] Assign(IReadOnlyList<SubDomain> domains, ColorRamp ramp = null)
        {
            if (domains == null || domains.Count == 0)
                return Array.Empty<Color>();

            var ids = new int[domains.Count];
            for (var i = 0; i < domains.Count; i++)
                ids[i] = i;

            var byId = Assign(ids, RectangleAdjacency(domains), ramp);

            var colors = new Color[domains.Count];
            for (var i = 0; i < domains.Count; i++)
                colors[i] = byId[i];
            return colors;
        }

        /// <returns>
        /// One colour per id, keyed by id, arranged so that the pairs in <paramref name="adjacency"/> get well-separated
        /// colours.
        /// </returns>
        public static Dictionary<int, Color> Assign(
            IReadOnlyList<int> ids, IEnumerable<(int, int)> adjacency, ColorRamp ramp = null)
        {
            var count  = ids != null ? ids.Count : 0;
            var colors = new Dictionary<int, Color>(count);
            if (count == 0)
                return colors;

            var palette = Build(count, ramp);
            // Palette length equals count, so a slot array is a permutation of palette indices,
            // and each colour is used once.
            var slot    = count == 1 ? new int[1] : Arrange(NeighboursById(ids, adjacency), palette);
            for (var i = 0; i < count; i++)
                colors[ids[i]] = palette[slot[i]];
            return colors;
        }

        /// <returns>
        /// The palette slot for each domain, found by swapping slots pairwise for as long as a swap lowers the strain
        /// between neighbours, up to <see cref="MaxSwapPasses"/> passes.
        /// </returns>
        static int[] Arrange(List<int>[] neighbours, Color[] palette)
        {
            var size = palette.Length;
            var gap  = PairwiseDistances(palette);
            var slot = new int[size];
            for (var i = 0; i < size; i++)
                slot[i] = i;

            // The loop stops after a full pass with no accepted swap, or after MaxSwapPasses
            // passes, whichever comes first.
            for (var pass = 0; pass < MaxSwapPasses; pass++)
            {
                var improved = false;
                for (var a = 0; a < size; a++)
                {
                    for (var b = a + 1; b < size; b++)
                    {
                        // A swap only changes the gaps on edges that touch a or b. Comparing the
                        // strain of those edges before and after therefore gives the change in the
                        // whole arrangement's strain.
                        var before = Strain(neighbours, gap, slot, a, b);
                        (slot[a], slot[b]) = (slot[b], slot[a]);
                        // The tolerance stops rounding noise from passing for a gain, which would
                        // let equal-cost swaps flip back and forth.
                        if (Strain(neighbours, gap, slot, a, b) < before - 1e-9)
                            improved = true;
                        else
                            (slot[a], slot[b]) = (slot[b], slot[a]);
                    }
                }
                if (!improved)
                    break;
            }
            return slot;
        }

        /// <returns>The summed cost of the colour gaps between domains <paramref name="a"/>, <paramref name="b"/> and their neighbours.</returns>
        static double Strain(List<int>[] neighbours, double[,] gap, int[] slot, int a, int b)
        {
            var strain = 0.0;
            foreach (var n in neighbours[a])
                strain += Cost(gap[slot[a], slot[n]]);
            foreach (var n in neighbours[b])
            {
                // The a-b edge was already counted from a's side. Skipping it here counts each
                // edge once, and swapping a and b leaves that gap unchanged anyway.
                if (n != a)
                    strain += Cost(gap[slot[b], slot[n]]);
            }
            return strain;
        }

        /// <returns>The inverse square of <paramref name="distance"/>, floored at 1, so close pairs cost the most.</returns>
        static double Cost(double distance)
        {
            // The floor keeps identical colours from dividing by zero. Distance 10 costs 0.01 and
            // distance 100 costs 0.0001, so one close pair outweighs many distant ones.
            var d = Math.Max(distance, 1.0);
            return 1.0 / (d * d);
        }

        /// <summary>
        /// Every colour's distance to every other, as a symmetric matrix.
        /// </summary>
        static double[,] PairwiseDistances(Color[] palette)
        {
            var size     = palette.Length;
            var distance = new double[size, size];
            for (var a = 0; a < size; a++)
            {
                for (var b = a + 1; b < size; b++)
                    distance[a, b] = distance[b, a] = Distance(palette[a], palette[b]);
            }
            return distance;
        }

        /// <returns>
        /// Each pair of indices whose domains' i/j ranges overlap or touch.
        /// </returns>
        static IEnumerable<(int, int)> RectangleAdjacency(IReadOnlyList<SubDomain> domains)
        {
            for (var i = 0; i < domains.Count; i++)
            {
                for (var j = i + 1; j < domains.Count; j++)
                {
                    if (AreAdjacent(domains[i], domains[j]))
                        yield return (i, j);
                }
            }
        }

        /// <returns>For each position in <paramref name="ids"/>, the positions of its neighbours.</returns>
        static List<int>[] NeighboursById(IReadOnlyList<int> ids, IEnumerable<(int, int)> adjacency)
        {
            var count    = ids.Count;
            var position = new Dictionary<int, int>(count);
            for (var i = 0; i < count; i++)
                position[ids[i]] = i;

            var neighbours = new List<int>[count];
            for (var i = 0; i < count; i++)
                neighbours[i] = new List<int>();

            if (adjacency == null)
                return neighbours;

            foreach (var (first, second) in adjacency)
            {
                // Pairs naming unknown ids, or an id with itself, are dropped. The Contains check
                // keeps a pair listed in both orders from being added twice. Each pair is added to
                // both ends, so the lists stay symmetric, as Strain needs.
                if (position.TryGetValue(first, out var a) && position.TryGetValue(second, out var b) &&
                    a != b && !neighbours[a].Contains(b))
                {
                    neighbours[a].Add(b);
                    neighbours[b].Add(a);
                }
            }
            return neighbours;
        }

        /// <returns>
        /// Whether two sub-domains' i/j extents overlap or touch.
        /// </returns>
        public static bool AreAdjacent(SubDomain a, SubDomain b)
        {
            if (a == null || b == null || ReferenceEquals(a, b))
                return false;

            // The +1 makes abutting ranges count. I 1-10 and I 11-20 touch, and ranges that only
            // meet at a corner count as well.
            var liOverlap = a.I1 <= b.I2 + 1 && b.I1 <= a.I2 + 1;
            var ljOverlap = a.J1 <= b.J2 + 1 && b.J1 <= a.J2 + 1;
            return liOverlap && ljOverlap;
        }

        /// <summary>A proper distance between two colours: far apart reads as far apart, unlike RGB-cube steps.</summary>
        public static double Distance(Color x, Color y)
        {
            // Red and blue are weighted by the pair's mean red, and green is weighted most. Black
            // to white gives about 765.
            var red   = (x.R + y.R) / 2.0;
            var dr    = x.R - y.R;
            var dg    = x.G - y.G;
            var db    = x.B - y.B;

            return Math.Sqrt((2 + red / 256) * dr * dr +
                             4 * dg * dg +
                             (2 + (255 - red) / 256) * db * db);
        }

        static Color FromHsl(double hueDegrees, double saturation, double lightness)
        {
            var chroma = (1 - Math.Abs(2 * lightness - 1)) * saturation;
            var sector = hueDegrees / 60.0;
            var miniA  = chroma * (1 - Math.Abs(sector % 2 - 1));
            var match  = lightness - chroma / 2;

            double red;
            double green;
            double blue;
            // The sector runs from 0 to just under 6. The default therefore covers sector 5 only.
            switch ((int)sector)
            {
                case 0:  red = chroma; green = miniA;  blue = 0;      break;
                case 1:  red = miniA;  green = chroma; blue = 0;      break;
                case 2:  red = 0;      green = chroma; blue = miniA;  break;
                case 3:  red = 0;      green = miniA;  blue = chroma; break;
                case 4:  red = miniA;  green = 0;      blue = chroma; break;
                default: red = chroma; green = 0;      blue = miniA;  break;
            }
            return Color.FromArgb(Channel(red + match), Channel(green + match), Channel(blue + match));
        }

        /// <summary>
        /// Clamped before scaling, so rounding slips outside [0, 1] cannot leave 0-255.
        /// </summary>
        static int Channel(double value) => (int)Math.Round(Math.Clamp(value, 0, 1) * 255);

        static readonly double[] s_saturation = { 0.65, 0.9, 0.48 };
        static readonly double[] s_lightness  = { 0.7, 0.55, 0.85 };
    }
}
