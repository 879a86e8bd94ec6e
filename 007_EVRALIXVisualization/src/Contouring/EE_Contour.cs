/*
 * Turns a grid of four-corner cells into contour levels, filled band polygons and linked contour
 * polylines, and can write the lines to a text file. UpdateLevels or the constructors derive the
 * level set from a Z range, either given by the caller or found by scanning active cells. Changing
 * cells or Levels marks both derived caches stale. CRegions and Segments rebuild them lazily on
 * their next read. Both builders split each cell into two triangles, then either clip each
 * triangle to a Z band (regions) or cut it at one level (lines). Line pieces are collected per
 * level and then chained into polylines by matching end points.
 */
using System;
using System.Collections.Generic;
using OpenTK.Mathematics;
using System.IO;
using System.Linq;

namespace EVRALIX.Visualization.Contouring
{
    public class EE_Contour
    {

        #region Constructor

        /// <summary>
        /// MinorInc is zeroed so UpdateLevels derives the increments from the given span instead of
        /// keeping earlier ones.
        /// </summary>
        public EE_Contour(IReadOnlyList<ContourCell> cells, float zMin, float zMax)
        {
            MinorInc = 0;
            UpdateValues(cells, zMin, zMax);
        }

        public void UpdateValues(IReadOnlyList<ContourCell> cells, float zMin, float zMax)
        {
            // A null cell list becomes an empty one, so the builders and FindDataRange can iterate
            // without null checks.
            m_cells = cells ?? Array.Empty<ContourCell>();
            m_Zmin = zMin;
            m_Zmax = zMax;
            InvalidateDerived();
            // With a zero or non-finite span UpdateLevels returns early, and any existing Levels
            // stay in place.
            UpdateLevels(m_Zmin, m_Zmax);
        }

        /// <summary>
        /// Writes the lines of Segments in Levels order, numbering curves from 1 across all levels.
        /// Each curve is a header line, then one "x y level" line per point, then a "*" line.
        /// Levels are written as internal Z, without LevelToDisplay. Returns false without touching
        /// the file when lines are hidden or there are no levels. Otherwise the file is created or
        /// overwritten, and the result tells whether a curve was written.
        /// </summary>
        public bool ExportContourLines(string fileName, string projectionWkt)
        {
            string levelStr;
            bool write = false;
            int crvNum = 0;
            if (ShowLines && Levels != null && Levels.Length > 0)
            {
                // Reading Segments rebuilds the polylines if cells or levels changed since the
                // last build.
                List<LinkedList<Vector2>>[] lines = Segments;
                using StreamWriter writer = new StreamWriter(fileName);
                // A null projection leaves out the header line; the curve lines follow directly.
                if (projectionWkt != null)
                    writer.WriteLine("*Projection={0}", projectionWkt);
                for (int i = 0; i < Levels.Length; i++)
                {
                    List<LinkedList<Vector2>> list = lines[i];
                    // An entry is null when that level produced no segments, and this pattern
                    // skips null as well as empty lists.
                    if (list is { Count: > 0 })
                    {
                        // The level text is computed once per level and shared by every curve and
                        // point line of that level.
                        levelStr = LabelFixed ? Levels[i].ToString("F" + LabelPrec.ToString()) : Levels[i].ToString();
                        for (int j = 0; j < list.Count; j++)
                        {
                            // The curve counter is not reset per level, so the numbering runs on
                            // across levels.
                            crvNum++;
                            writer.WriteLine("Contour line {0}: {1}", crvNum, levelStr);
                            foreach (Vector2 point in list[j])
                                writer.WriteLine("{0} {1} {2:F3}", point.X, point.Y, levelStr);
                            writer.WriteLine("*");
                        }
                    }
                }
                // An existing file is still overwritten when no level had curves; the result is
                // then false.
                write = crvNum > 0;
            }
            return write;
        }

        /// <summary>
        /// When isCruise is true, the levels always come from the cells' own range using the cruise
        /// increments. Otherwise, levels are built only when AutoRange is on and an active cell
        /// exists.
        /// </summary>
        public EE_Contour(IReadOnlyList<ContourCell> cells, bool isCruise = false)
        {
            MinorInc = 0;
            if (isCruise)
                UpdateCruiseCells(cells, true);
            else
                UpdateCells(cells);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Zero means derive from the span: UpdateLevels then sets MinorInc to span/10 and, if
        /// MajorInc is also zero, MajorInc to twice that.
        /// </summary>
        public float MinorInc;
        public float MajorInc;
        /// <summary>
        /// Upper bound on the number of level steps; a larger count from the current MinorInc makes
        /// UpdateLevels fall back to span/10.
        /// </summary>
        public const int MaxContourCount = 200;

        private bool m_clipRange;
        public bool ClipRange
        {
            get => m_clipRange;
            set
            {
                // Setting the same value returns early, so the region cache is not thrown away
                // needlessly. Lines do not depend on ClipRange, so only regions are marked stale.
                if (m_clipRange == value) return;
                m_clipRange = value;
                m_regionsStale = true; // level count changes -> ClipRange region build differs
            }
        }

        private float[] m_levels;
        public bool FillColor = false;
        public bool IsReverse = false;
        public bool LinesUseColorRamp = false;
        public bool AutoRange = true;
        public bool ShowLines = true;
        public bool LabelWithMajor = true;
        public bool LabelWithMinor = false;
        public float LabelSpacing = 1.5f;
        public bool LabelFixed = true;
        public int LabelPrec = 2;
        /// <summary>
        /// Only assigning a new array invalidates the caches; writing elements of the array already
        /// returned does not. UpdateLevels assigns first and fills afterwards, which works because
        /// the builders run only on the next read.
        /// </summary>
        public float[] Levels { get => m_levels; set { m_levels = value; InvalidateDerived(); } }
        /// <summary>
        /// For example, LabelPrec 2 gives "F2".
        /// </summary>
        public string LabelFormat => string.Format("F{0}", LabelPrec);

        /// <summary>
        /// Applies <see cref="LevelToDisplay"/> when set; otherwise formats the internal Z value.
        /// </summary>
        public string FormatLevel(float level)
        {
            // Example: level 12.3456 with no LevelToDisplay, LabelFixed true and LabelPrec 2 gives
            // "12.35" (the current culture's decimal separator).
            double value = LevelToDisplay != null ? LevelToDisplay(level) : level;
            return LabelFixed ? value.ToString("F" + LabelPrec.ToString()) : value.ToString();
        }

        /// <summary>
        /// Maps an internal contour/color Z value to a display value (e.g. meters to feet).
        /// Null means labels use the internal value directly.
        /// </summary>
        public Func<float, double> LevelToDisplay;

        protected float m_min = -999;
        protected float m_max = -999;
        
        #endregion

		#region Public Methods

		// only to be called when use is setting values, no
		// on initial resize
		public void UpdateMinMax(float min, float max)
		{
			m_min = min;
			m_max = max;
		}

		/// <summary>
		/// Rebuilds Levels from minZ to maxZ in steps of MinorInc, with the last entry forced to
		/// maxZ. Passing update true always rebuilds. Otherwise the levels are rebuilt only when
		/// missing, when MinorInc is unset, or when AutoRange is on.
		/// </summary>
		public void UpdateLevels(float minZ, float maxZ, bool update = false)
		{
			int numLevels = 0;
			float diff = maxZ - minZ;
			// A zero or non-finite span leaves Levels, MinorInc and MajorInc untouched.
			if (!float.IsFinite(diff) || diff == 0)
				return;

			if (MinorInc == 0)
				MinorInc = (float)(Math.Abs(maxZ - minZ)) / 10.0f;
			if (MajorInc == 0)
				MajorInc = MinorInc * 2.0f;

			if (update)
			{
				// The count is rounded to 5 decimals before the int cast truncates it, so
				// 9.9999999 counts as 10 while 3.5 becomes 3.
				numLevels = (int)Math.Round(Math.Abs(maxZ - minZ) / MinorInc, 5);
				// A count of zero or above MaxContourCount falls back to ten equal steps and
				// resets MajorInc to twice the new MinorInc.
				if (numLevels <= 0 || numLevels > MaxContourCount)
				{
					numLevels = 10;
					MinorInc = (float)(Math.Abs(maxZ - minZ)) / 10.0f;
					MajorInc = MinorInc * 2.0f;
					numLevels = (int)Math.Round(Math.Abs((maxZ - minZ) / MinorInc), 5);
				}
				Levels = new float[numLevels + 1];
				for (int i = 0; i < numLevels + 1; i++)
				{
					Levels[i] = minZ + i * MinorInc;
				}
				// The last level is pinned to maxZ, so when the span is not a multiple of MinorInc
				// the final step is shorter or longer than MinorInc.
				Levels[numLevels] = maxZ;
			}
			else
			{
				// With AutoRange, a span smaller than one MinorInc would yield no steps, so this
				// branch also resets to ten steps.
				if (Levels == null || MinorInc == 0 || (AutoRange && Math.Abs(maxZ - minZ) < MinorInc))
				{
					// A span at or below 0.0001 is widened to 0.0001 so the ten-step division
					// stays above zero.
					if (Math.Abs((double)maxZ - minZ) <= 0.0001)
						maxZ = minZ + 0.0001f;

					MinorInc = (float)(Math.Abs(maxZ - minZ)) / 10.0f;
					MajorInc = MinorInc * 2.0f;
					numLevels = (int)Math.Round(Math.Abs((maxZ - minZ) / MinorInc), 5);
					Levels = new float[numLevels + 1];
					for (int i = 0; i < numLevels + 1; i++)
					{
						Levels[i] = minZ + i * MinorInc;
					}
					Levels[numLevels] = maxZ;
				}
				else if (AutoRange)
				{
					// Example: minZ 0, maxZ 7, MinorInc 2 gives 3 steps and Levels 0, 2, 4, 7.
					// With MinorInc 5 it gives 1 step, below 2, so it falls back to MinorInc 0.7
					// and 11 levels.
					numLevels = (int)Math.Round(Math.Abs((maxZ - minZ) / MinorInc), 5);
					if (numLevels < 2 || numLevels > MaxContourCount) // this ratio decreases levels for image output
					{
						MinorInc = (float)(Math.Abs(maxZ - minZ)) / 10.0f;
						MajorInc = MinorInc * 2.0f;
						numLevels = (int)Math.Round(Math.Abs((maxZ - minZ) / MinorInc), 5);
					}
					Levels = new float[numLevels + 1];
					for (int i = 0; i < numLevels + 1; i++)
					{
						Levels[i] = minZ + i * MinorInc;
					}
					Levels[numLevels] = maxZ;
				}
			}
		}

		/// <summary>
		/// A level is major when its distance from Levels[0] is a whole multiple of MajorInc,
		/// within 0.001 of a step. For example, Levels[0] 0 and MajorInc 20 make 40 major and 30
		/// not. Levels must be non-null and non-empty whenever MajorInc is positive.
		/// </summary>
		public bool IsMajor(float level)
		{
			bool major = false;
			if (MajorInc > 0)
			{
				double q = (level - Levels[0]) / MajorInc;
				if (Math.Abs(q - Math.Round(q)) < 0.001)
					major = true;
			}
			return major;
		}

		/// <summary>
		/// Example: a span of 60 gives MinorInc 2, MajorInc 8 and, through the update path, 31
		/// levels. With a zero span, MinorInc and MajorInc become 0 and UpdateLevels leaves Levels
		/// as they were.
		/// </summary>
		public void UpdateCruiseLevels(float zMin, float zMax)
		{
			MinorInc = (float)(Math.Abs(zMax - zMin)) / 30.0f;
			MajorInc = MinorInc * 4.0f;
			UpdateLevels(zMin, zMax, true);
		}

		public void UpdateCruiseCells(IReadOnlyList<ContourCell> cells, bool updateLevels)
		{
			// A null list leaves the previous cells, caches and levels unchanged.
			if (cells == null)
				return;
			m_cells = cells;
			InvalidateDerived();
			if (updateLevels)
			{
				// The range is rescanned from the new cells before the cruise increments are
				// applied; when updateLevels is false, the current levels are kept.
				FindDataRange();
				UpdateCruiseLevels(m_Zmin, m_Zmax);
			}
		}

		public void UpdateCells(IReadOnlyList<ContourCell> cells)
		{
			if (cells == null)
				return;
			m_cells = cells;
			InvalidateDerived();
			FindDataRange();
			// When no cell is active, FindDataRange leaves the MaxValue/MinValue sentinels, and
			// this check skips the level update.
			if (AutoRange && m_Zmin != float.MaxValue && m_Zmax != float.MinValue)
				UpdateLevels(m_Zmin, m_Zmax);
		}
        #endregion
        
        public float Zmin => m_Zmin;
        public float Zmax => m_Zmax;

        /// <summary>
        /// Seeds data Z range (e.g. layer <c>ValueRange</c>) without iterating every grid cell,
        /// keeps GPU fill, label, and contour-line Z scaling consistent.
        /// </summary>
        public void SetDataRange(float zMin, float zMax)
        {
            // Only the stored range changes. Levels and caches are left as they are until
            // UpdateLevels or another update call uses the range.
            m_Zmin = zMin;
            m_Zmax = zMax;
        }

        // Cell values, cell set, and the level set are the inputs of both builders below;
        // their cached results are rebuilt only after one of them changes.
        private void InvalidateDerived()
        {
            // Both flags are set together because both builders read the same cells and levels.
            m_regionsStale = true;
            m_linesStale = true;
        }

        /// <summary>
        /// Polygonal region fill covering each level, computed on demand and cached
        /// until the cell input or the level set changes.
        /// </summary>
        public IReadOnlyList<ContourRegion> CRegions
        {
            get
            {
                // BuildRegions clears the flag itself, so repeated reads without changes return
                // the cached list.
                if (m_regionsStale)
                    BuildRegions();
                return m_regions;
            }
        }

        /// <summary>
        /// Contour-line polylines (one list per Levels[] entry), computed on demand and cached
        /// until the cell input or the level set changes.
        /// </summary>
        public List<LinkedList<Vector2>>[] Segments
        {
            get
            {
                if (m_linesStale)
                    BuildSegments();
                return m_lines;
            }
        }

        /// <summary>
        /// Each cell's X, Y and Values are indexed 0 to 3 in the same corner order, which the
        /// triangle tables rely on.
        /// </summary>
        protected IReadOnlyList<ContourCell> m_cells = Array.Empty<ContourCell>();

        // Derived-result caches. Mutable output state; one allocation per source change.
        private bool m_regionsStale = true;
        private bool m_linesStale = true;
        /// <summary>
        /// Per-level buckets of two-point segments, keyed by the exact level value. It is filled by
        /// AddVertex during BuildSegments and emptied again once the segments are linked.
        /// </summary>
        private readonly Dictionary<float, LinkedList<Vector2[]>> m_segments = new Dictionary<float, LinkedList<Vector2[]>>();
        /// <summary>
        /// The same list instance is returned by CRegions and is cleared and refilled on every
        /// rebuild.
        /// </summary>
        private readonly List<ContourRegion> m_regions = new List<ContourRegion>();
        /// <summary>
        /// One entry per Levels entry after a build; the array is replaced, not reused, on each
        /// rebuild.
        /// </summary>
        private List<LinkedList<Vector2>>[] m_lines = Array.Empty<List<LinkedList<Vector2>>>();

        #region Private Methods

        /// <summary>
        /// Scans the four corner values of every active cell. Dry cells are included here, though
        /// the builders skip them.
        /// </summary>
        private void FindDataRange()
        {
            m_Zmin = float.MaxValue;
            m_Zmax = float.MinValue;
            for (int q = 0; q < m_cells.Count; q++)
            {
                ContourCell cell = m_cells[q];
                if (!cell.IsActive)
                    continue;
                for (int i = 0; i < 4; i++)
                {
                    // Comparisons with NaN are false, so NaN corners never become the minimum or
                    // maximum.
                    if (m_Zmin > cell.Values[i])
                        m_Zmin = cell.Values[i];
                    if (m_Zmax < cell.Values[i])
                        m_Zmax = cell.Values[i];
                }
            }
        }

        #region Spike smoothing
        /// <summary>
        /// Spike removal runs only when this flag is true. The distance thresholds are compared
        /// against the polyline's own coordinates.
        /// </summary>
        public bool RemoveContourSpikes = false;
        public int SpikeWindow = 80;
        public float SpikeRatio = 2.0f;
        public float SpikeChordMaxPx = 20.0f;
        public float SpikeMinPathPx = 10.0f;
        protected float m_Zmin;
        protected float m_Zmax;

        /// <summary>
        /// Euclidean distance, computed in double.
        /// </summary>
        private static double Dist(Vector2 a, Vector2 b)
        {
            double dx = a.X - b.X, dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Removes short loops from a polyline: a stretch whose path length is long compared with
        /// the straight chord between its ends is replaced by that chord. The ends of each stretch
        /// are kept and only its interior points are removed. The list is rewritten only when
        /// points were removed.
        /// </summary>
        public void RemoveSpikes(LinkedList<Vector2> pl)
        {
            if (!RemoveContourSpikes || pl == null || pl.Count < 3) return;
            // The look-ahead window is clamped to 8 to 120 points; the default 80 stays as is.
            int window = Math.Max(8, Math.Min(SpikeWindow, 120));
            var pts = new List<Vector2>(pl);
            int initial = pts.Count;
            int guard = 0;
            bool changed = true;
            // Passes repeat until one finds nothing to remove, with at most 64 passes.
            while (changed && guard++ < 64)
            {
                changed = false;
                int n = pts.Count;
                if (n < 3) break;
                var startIdx = new List<int>();
                var endIdx = new List<int>();
                var chord = new List<double>();
                // For each start point, this keeps the qualifying end within the window that has
                // the shortest chord.
                for (int i = 0; i < n - 2; i++)
                {
                    double path = 0;
                    int maxEnd = Math.Min(i + window, n - 1);
                    int bestEnd = -1; double bestChord = double.MaxValue;
                    for (int e = i + 1; e <= maxEnd; e++)
                    {
                        path += Dist(pts[e - 1], pts[e]);
                        // An end at least two steps ahead is needed so that there is at least one
                        // interior point to remove.
                        if (e - i < 2) continue;
                        double c = Dist(pts[i], pts[e]);
                        // Example with the defaults: a detour from (0,0) up to (0,10) and back to
                        // (1,0) has path about 20.05 and chord 1. Since 1 < 20, 20.05 > 10 and
                        // 20.05 > 2, (0,10) is removed.
                        if (c < SpikeChordMaxPx && path > SpikeMinPathPx
                            && path > SpikeRatio * Math.Max(c, 1e-3) && c < bestChord)
                        { bestChord = c; bestEnd = e; }
                    }
                    if (bestEnd > 0) { startIdx.Add(i); endIdx.Add(bestEnd); chord.Add(bestChord); }
                }
                if (startIdx.Count == 0) break;
                var ord0 = new int[startIdx.Count];
                for (int k = 0; k < ord0.Length; k++) ord0[k] = k;
                // Candidates are taken shortest chord first, so tighter loops win when spans
                // overlap.
                Array.Sort(ord0, (x, y) => chord[x].CompareTo(chord[y]));
                var taken = new bool[n];
                var chosen = new List<int[]>();
                foreach (int k in ord0)
                {
                    int s = startIdx[k], e = endIdx[k];
                    bool clash = false;
                    // Spans include both ends, so two chosen spans never even share an end point
                    // within one pass.
                    for (int t = s; t <= e && !clash; t++) if (taken[t]) clash = true;
                    if (clash) continue;
                    for (int t = s; t <= e; t++) taken[t] = true;
                    chosen.Add(new[] { s, e });
                }
                // Removing from the highest start index down keeps the indices of spans not yet
                // removed valid.
                chosen.Sort((a, b) => b[0].CompareTo(a[0]));
                foreach (var c in chosen) { pts.RemoveRange(c[0] + 1, c[1] - c[0] - 1); changed = true; }
            }
            if (pts.Count != initial)
            {
                pl.Clear();
                foreach (var p in pts) pl.AddLast(p);
            }
        }

        /// <summary>
        /// Linear interpolation of coordinate r at level z along an edge from z1 to z2. Example: r1
        /// 0, r2 10, z1 1, z2 3, z 2 gives (0*(2-3) + 10*(1-2)) / (1-3) = 5. Exact end levels
        /// return the end coordinate, and a flat edge returns r1.
        /// </summary>
        private float Interpolate(double r1, double r2, float z1, float z2, float z)
        {
            if (z == z1) return (float)r1;
            if (z == z2) return (float)r2;
            double out1 = r1;
            if (z2 - z1 != 0)
                out1 = (r1 * (z - z2) + r2 * (z1 - z)) / (z1 - z2);
            return (float)out1;

        }
        #endregion

        /// <summary>
        /// Fills tri with one triangle of the cell's corners in its three rotations, so each row
        /// starts with a different vertex followed by the opposite edge; only row 0 of each 1x3
        /// array is used. With b13 the quad is split along corners 1-3, into {0,1,3} and {1,2,3};
        /// otherwise it is split along 0-2, into {0,1,2} and {0,2,3}.
        /// </summary>
        private void VerifyTriangle(bool b13,bool leftTriangle, ref int[][,] tri)
        {
            if (leftTriangle)
            {
                if (b13)
                {
                    tri[0][0, 0] = 0;
                    tri[0][0, 1] = 1;
                    tri[0][0, 2] = 3;
                    tri[1][0, 0] = 1;
                    tri[1][0, 1] = 3;
                    tri[1][0, 2] = 0;
                    tri[2][0, 0] = 3;
                    tri[2][0, 1] = 0;
                    tri[2][0, 2] = 1;


                }
                else
                {
                    tri[0][0, 0] = 0;
                    tri[0][0, 1] = 1;
                    tri[0][0, 2] = 2;
                    tri[1][0, 0] = 1;
                    tri[1][0, 1] = 2;
                    tri[1][0, 2] = 0;
                    tri[2][0, 0] = 2;
                    tri[2][0, 1] = 0;
                    tri[2][0, 2] = 1;
                }
            }
            else
            {
                if (b13)
                {
                    tri[0][0, 0] = 1;
                    tri[0][0, 1] = 2;
                    tri[0][0, 2] = 3;
                    tri[1][0, 0] = 2;
                    tri[1][0, 1] = 3;
                    tri[1][0, 2] = 1;
                    tri[2][0, 0] = 3;
                    tri[2][0, 1] = 1;
                    tri[2][0, 2] = 2;
                }
                else
                {
                    tri[0][0, 0] = 0;
                    tri[0][0, 1] = 2;
                    tri[0][0, 2] = 3;
                    tri[1][0, 0] = 2;
                    tri[1][0, 1] = 3;
                    tri[1][0, 2] = 0;
                    tri[2][0, 0] = 3;
                    tri[2][0, 1] = 0;
                    tri[2][0, 2] = 2;
                }
            }
        }

        /// <summary>
        /// Clears the stale flag before checking levels, so an empty level set also counts as built
        /// and yields no regions.
        /// </summary>
        private void BuildRegions()
        {
            m_regionsStale = false;
            m_regions.Clear();

            float[] levels = m_levels;
            if (levels is null || levels.Length == 0)
                return;

            float[] zlevels;
            int nLevels = levels.Length;
            if (ClipRange)
            {
                zlevels = new float[nLevels];
                for (int i = 0; i < nLevels; i++)
                    zlevels[i] = levels[i];
            }
            else
            {
                // Extend the range by 100x the span on each end so fills bleed past the
                // cell bounds (no clip).
                zlevels = new float[nLevels + 2];
                // Example: levels 0 to 10 give outer bands from -1000 and to 1010.
                zlevels[0] = levels[0] - 100 * (levels[nLevels - 1] - levels[0]);
                for (int i = 0; i < nLevels; i++)
                    zlevels[i + 1] = levels[i];
                zlevels[nLevels + 1] = levels[nLevels - 1] + 100 * (levels[nLevels - 1] - levels[0]);
            }

            for (int q = 0; q < m_cells.Count; q++)
            {
                ContourCell cell = m_cells[q];
                // Inactive and dry cells contribute no polygons.
                if (!cell.IsActive || cell.IsDry)
                    continue;

                this.BuildRegions(in cell, zlevels);
            }
        }

        private void BuildRegions(in ContourCell cell, float[] zlevels)
        {
            float zA, zB;

            Vector4 values = cell.Values;
            int[][,] tri = new int[3][,];
            for (int i = 0; i < 3; i++)
                tri[i] = new int[1, 3];

            try
            {
                // The cell is split along the diagonal whose corner values differ less; b13 is
                // true when corners 0 and 2 differ more than corners 1 and 3.
                bool b13 = Math.Abs(values[2] - values[0]) > Math.Abs(values[3] - values[1]);

                zB = zlevels[1];
                for (int j = 0; j < zlevels.Length; j++)
                {
                    // Each band's lower bound is the previous upper bound, so consecutive
                    // iterations pair neighbouring entries of zlevels.
                    zA = zB;
                    zB = zlevels[j];

                    VerifyTriangle(b13, true, ref tri);
                    RegionsByTriangle(tri, in cell, zA, zB);

                    VerifyTriangle(b13, false, ref tri);
                    RegionsByTriangle(tri, in cell, zA, zB);
                }
            }
            catch (Exception e1)
            {
                // An exception ends the remaining bands of this cell. Its message is read and
                // dropped, and the outer loop goes on with the next cell.
                string s;
                s = e1.Message;
            }
        }

        /// <summary>
        /// Clips one triangle to the band between zA and zB and adds the resulting polygon tagged
        /// with the band's mid value. Example: corners 0, 10 and 20 with band 5 to 15 keep the
        /// corner at 10 and add one point on edge 10-20, one on 0-10 and two on 0-20, giving a
        /// pentagon.
        /// </summary>
        private void RegionsByTriangle(int[][,] tri, in ContourCell cell, float zA, float zB)
        {
            Vector4 x = cell.X, y = cell.Y, zvalues = cell.Values;
            int v1, v2, v3;
            List<Vector2d> listVertices = new List<Vector2d>();
            double sumX, sumY, x1, y1;
            bool[] check = new bool[3];

            try
            {
                sumX = 0;
                sumY = 0;
                for (int j = 0; j < 3; j++)
                {
                    v1 = tri[j][0, 0];
                    v2 = tri[j][0, 1];
                    v3 = tri[j][0, 2];

                    sumX += x[v1];
                    sumY += y[v1];

                    // The product is at most zero when the corner lies between zA and zB,
                    // inclusive, whichever bound is larger.
                    check[j] = (zA - zvalues[v1]) * (zB - zvalues[v1]) <= 0;
                    if (check[j])
                        listVertices.Add(new Vector2d(x[v1], y[v1]));

                    // A strict sign change means the opposite edge crosses zA between its ends. A
                    // crossing exactly at a corner is covered by that corner's own inclusion test
                    // instead.
                    check[j] = (zvalues[v2] - zA) * (zvalues[v3] - zA) < 0;
                    if (check[j])
                    {
                        x1 = Interpolate(x[v2], x[v3], zvalues[v2], zvalues[v3], zA);
                        y1 = Interpolate(y[v2], y[v3], zvalues[v2], zvalues[v3], zA);
                        listVertices.Add(new Vector2d(x1, y1));
                    }

                    check[j] = (zvalues[v2] - zB) * (zvalues[v3] - zB) < 0;
                    if (check[j])
                    {
                        x1 = Interpolate(x[v2], x[v3], zvalues[v2], zvalues[v3], zB);
                        y1 = Interpolate(y[v2], y[v3], zvalues[v2], zvalues[v3], zB);
                        listVertices.Add(new Vector2d(x1, y1));
                    }

                }

                // Fewer than three points cannot form an area, so no region is added.
                if (listVertices.Count > 2)
                {
                    // The triangle's centroid is the pivot for ordering the points by angle.
                    sumX = sumX / 3;
                    sumY = sumY / 3;

                    var vertices = new List<(double Angle, Vector2d V)>(listVertices.Count);
                    for (int i = 0; i < listVertices.Count; i++)
                        vertices.Add((Math.Atan2(listVertices[i].Y - sumY,
                                                 listVertices[i].X - sumX), listVertices[i]));
                    vertices = vertices.OrderBy(p => p.Angle).ToList();

                    // Angle-ordered duplicate removal — dedup radial floating-point noise.
                    for (int i = 0; i < vertices.Count - 1;)
                    {
                        // Points whose angles from the centroid differ by less than 1e-5 radians
                        // are merged, keeping the later one.
                        if (Math.Abs(vertices[i + 1].Angle - vertices[i].Angle) < 1e-5)
                            vertices.RemoveAt(i);
                        else
                            i++;
                    }

                    if (vertices.Count > 2)
                    {
                        var radials = new List<Vector2d>(vertices.Count);
                        for (int i = 0; i < vertices.Count; i++)
                            radials.Add(vertices[i].V);
                        // The region's value is the band midpoint, for example 10 for the band 5
                        // to 15.
                        m_regions.Add(new ContourRegion((zA + zB) / 2.0f, radials));
                    }
                }
            }
            catch (Exception e1)
            {
                string s;
                s = e1.Message;
            }

        }

        /// <summary>
        /// Cuts every active, non-dry cell at every level, then chains each level's pieces into
        /// polylines. The temporary buckets are emptied again afterwards.
        /// </summary>
        private void BuildSegments()
        {
            m_linesStale = false;
            m_segments.Clear();

            float[] levels = m_levels;
            if (levels is null || levels.Length == 0)
            {
                m_lines = Array.Empty<List<LinkedList<Vector2>>>();
                return;
            }

            for (int q = 0; q < m_cells.Count; q++)
            {
                ContourCell cell = m_cells[q];
                if (!cell.IsActive || cell.IsDry)
                    continue;

                FindSegments(in cell, levels.Length, levels);
            }

            // Indexed like Levels; LinkSegments returns null for a level with no pieces, so
            // entries can be null.
            m_lines = new List<LinkedList<Vector2>>[levels.Length];
            for (int i = 0; i < levels.Length; i++)
                m_lines[i] = LinkSegments(levels[i]);
            m_segments.Clear();
        }

        /// <summary>
        /// Each level is cut in both triangles of the cell, with the same split rule as the region
        /// builder.
        /// </summary>
        private void FindSegments(in ContourCell cell, int numberContours, float[] zlevels)
        {
            bool b13 = false;
            Vector4 values = cell.Values;
            int[][,] tri = new int[3][,];
            for (int i = 0; i < 3; i++)
                tri[i] = new int[1, 3];

            for (int k = 0; k < numberContours; k++)
            {
                b13 = Math.Abs(values[2] - values[0]) > Math.Abs(values[3] - values[1]);
                VerifyTriangle(b13, true, ref tri);
                FindSegmentsByTriangle(tri, in cell, zlevels[k]);

                VerifyTriangle(b13, false, ref tri);
                FindSegmentsByTriangle(tri, in cell, zlevels[k]);
            }
        }

        /// <summary>
        /// Cuts one triangle at zlevel using row 0 of tri. A corner exactly at the level counts as
        /// above, and Interpolate then returns that corner's own coordinate.
        /// </summary>
        private void FindSegmentsByTriangle(int[][,] tri, in ContourCell cell, float zlevel)
        {
            Vector4 xn = cell.X, yn = cell.Y, zvalues = cell.Values;
            double[] x = new double[2], y = new double[2];
            int iV1, iV2, iV3;
            double x1, y1;
            int ind = 0;

            iV1 = tri[0][0, 0]; iV2 = tri[0][0, 1]; iV3 = tri[0][0, 2];
            // A triangle with any NaN corner yields no segment.
            if (float.IsNaN(zvalues[iV1]) || float.IsNaN(zvalues[iV2]) || float.IsNaN(zvalues[iV3]))
                return;
            bool above1 = zvalues[iV1] >= zlevel, above2 = zvalues[iV2] >= zlevel, above3 = zvalues[iV3] >= zlevel;
            // All corners on one side means the level does not cross this triangle.
            if (above1 == above2 && above2 == above3)
                return;

            // When the three flags are not all equal, exactly two of the three edges change sides,
            // so exactly two points are written. Example: corners 1, 3, 5 at level 2 cross on
            // edges 1-3 and 5-1.
            if (above1 != above2)
            {
                x1 = Interpolate(xn[iV1], xn[iV2], zvalues[iV1], zvalues[iV2], zlevel);
                y1 = Interpolate(yn[iV1], yn[iV2], zvalues[iV1], zvalues[iV2], zlevel);
                x[ind] = x1; y[ind++] = y1;
            }
            if (above2 != above3)
            {
                x1 = Interpolate(xn[iV2], xn[iV3], zvalues[iV2], zvalues[iV3], zlevel);
                y1 = Interpolate(yn[iV2], yn[iV3], zvalues[iV2], zvalues[iV3], zlevel);
                x[ind] = x1; y[ind++] = y1;
            }
            if (above3 != above1)
            {
                x1 = Interpolate(xn[iV3], xn[iV1], zvalues[iV3], zvalues[iV1], zlevel);
                y1 = Interpolate(yn[iV3], yn[iV1], zvalues[iV3], zvalues[iV1], zlevel);
                x[ind] = x1; y[ind++] = y1;
            }

            AddVertex(zlevel, x[0], y[0], x[1], y[1]);
        }

        /// <summary>
        /// Stores one two-point segment in the bucket for its level, creating the bucket on first
        /// use. New segments are put at the front, so bucket order is the reverse of discovery.
        /// </summary>
        private void AddVertex(float zlevel, double X1, double Y1, double X2, double Y2)
        {

            var point1 = new Vector2((float)X1, (float)Y1);
            var point2 = new Vector2((float)X2, (float)Y2);
            var v = new Vector2[2] { point1, point2 };

            // Endpoints that are equal after conversion to float form a zero-length piece, which
            // is dropped.
            if (point1 == point2)
                return;

            if (m_segments.ContainsKey(zlevel))
                m_segments[zlevel].AddFirst(v);
            else
            {
                var ll = new LinkedList<Vector2[]>();
                ll.AddFirst(v);
                m_segments.Add(zlevel, ll);
            }
        }

        private List<LinkedList<Vector2>> LinkSegments(float zlevel)
        {
            // Each segment is used exactly once; end-point matching goes through a
            // dictionary keyed by segment end points.
            if (!m_segments.TryGetValue(zlevel, out LinkedList<Vector2[]> temp))
                return null;

            Vector2[][] segs = temp.ToArray();
            var usedSegs = new bool[segs.Length];
            // Ends are matched by exact Vector2 equality, so pieces join only where neighbouring
            // triangles produced identical points.
            var byEnd = new Dictionary<Vector2, List<int>>(segs.Length * 2);
            for (int i = 0; i < segs.Length; i++)
            {
                AddEnd(byEnd, segs[i][0], i);
                AddEnd(byEnd, segs[i][1], i);
            }

            var unlinked = new List<LinkedList<Vector2>>();
            for (int i = 0; i < segs.Length; i++)
            {
                if (usedSegs[i])
                    continue;
                usedSegs[i] = true;

                var ll = new LinkedList<Vector2>();
                Vector2 start = segs[i][0], end = segs[i][1];
                // The chain first grows from the start point by appending at the tail. Then the
                // end point is put in front and the chain grows from it by prepending, so the
                // result reads end-side points, end, start, start-side points. A closed loop comes
                // back with its first and last points equal.
                ll.AddFirst(start);
                FindPoints(segs, usedSegs, byEnd, start, ll, isBefore: true);

                ll.AddFirst(end);
                FindPoints(segs, usedSegs, byEnd, end, ll, isBefore: false);

                unlinked.Add(ll);
            }

            // A level with only zero-length pieces never gets a bucket and already returned null
            // above.
            return unlinked.Count > 0 ? unlinked : null;
        }

        private static void AddEnd(Dictionary<Vector2, List<int>> byEnd, Vector2 point, int index)
        {
            if (!byEnd.TryGetValue(point, out var list))
            {
                list = new List<int>(2);
                byEnd.Add(point, list);
            }
            list.Add(index);
        }

        /// <summary>
        /// Walks from point through unused segments sharing that end point, marking each segment
        /// used. isBefore true appends at the tail, false prepends at the head. The walk stops when
        /// no unused segment touches the current point.
        /// </summary>
        private static void FindPoints(Vector2[][] segs, bool[] used, Dictionary<Vector2, List<int>> byEnd,
            Vector2 point, LinkedList<Vector2> linked, bool isBefore)
        {
            while (true)
            {
                if (!byEnd.TryGetValue(point, out var candidates))
                    return;

                int chosen = -1;
                // Where more than two segments meet, the first unused one in insertion order is
                // taken.
                foreach (int i in candidates)
                {
                    if (!used[i]) { chosen = i; break; }
                }
                if (chosen < 0)
                    return;

                used[chosen] = true;
                // The next point is the chosen segment's other end.
                point = segs[chosen][0] == point ? segs[chosen][1] : segs[chosen][0];
                if (isBefore)
                    linked.AddLast(point);
                else
                    linked.AddFirst(point);
            }
        }
        #endregion
    }
}
