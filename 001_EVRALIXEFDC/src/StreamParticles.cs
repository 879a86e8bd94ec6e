using System;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Moving-particle simulation for the stream-lines layer: a fixed population of particles, each
    /// drifting on the velocity raster for a short life and respawning at a random spot inside a
    /// seed box on death, with a per-particle ring of recent world-space samples the renderer
    /// draws as a fading tail. Respawn picks from the raster cells that overlap the seed box; each
    /// cell holds a number of slots proportional to its area times a density weight. The weight is
    /// log-mapped on the cell speed between a floor speed and the ramp's high end, so slow water
    /// holds up to the density ratio more particles, fading to plain area density toward the top.
    /// </summary>
    internal sealed class StreamParticles
    {
        /// <summary>
        /// A substep moves at most half a cell at the raster's top speed.
        /// </summary>
        private const double Courant = 0.5;
        /// <summary>
        /// Caps per-frame work. At very high speeds a substep can then move more than the Courant
        /// limit.
        /// </summary>
        private const int MaxSubsteps = 16;
        /// <summary>
        /// Consecutive stalled frames before a particle dies.
        /// </summary>
        private const int StallLimit = 12;
        /// <summary>
        /// A frame counts as stalled when the travelled path is under 10% of the path the start
        /// velocities predict.
        /// </summary>
        private const double StallFraction = 0.1;
        /// <summary>
        /// Lives are counted in Advance calls, converted from seconds at this rate whatever
        /// dtSeconds is.
        /// </summary>
        private const double NominalFps = 30.0;
        /// <summary>
        /// Area change that re-seeds, in either direction: 4 means halving or doubling both sides
        /// of the box.
        /// </summary>
        private const double ResetAreaRatio = 4.0;
        /// <summary>
        /// Opacity fades over the last 30 frames of a life; lives of 60 frames or less never fade.
        /// </summary>
        private const double FadeOutFrames = 30.0;
        private const double MinFadeLifeFrames = 60.0;
        /// <summary>
        /// Target slot count is AreaWeight times the particle count, before the floor, cap and
        /// rounding.
        /// </summary>
        private const double AreaWeight = 2.0;
        /// <summary>
        /// Upper bound on the slot table, 2^20 entries.
        /// </summary>
        private const int MaxSlots = 1_048_576;
        /// <summary>
        /// Average number of slots per cell, by plain area, that the density may not fall below.
        /// </summary>
        private const double MinSlotsPerCell = 4.0;
        // 1 / phi: spreads the initial seeds evenly over the slot table.
        private const double InvPhi = 0.6180339887498949;
        // Largest ratio between the ramp's high end and the density floor speed.
        private const double RampSpan = 1000.0;

        // Random tosses at one chosen cell before a respawn gives up for this frame.
        private const int SeedAttempts = 8;

        private readonly VelocityRaster m_raster;
        private int m_count;
        private double m_boxMinX;
        private double m_boxMinY;
        private double m_boxMaxX;
        private double m_boxMaxY;
        private bool m_hasBox;
        private Rng m_rng;
        /// <summary>
        /// Next slot for a non-initial respawn; BuildSlots always leaves it below the slot count.
        /// </summary>
        private int m_cursor;

        /// <summary>Default random seed (the 32-bit golden-ratio constant).</summary>
        public const uint DefaultSeed = 0x9E3779B9u;

        #region  --- State ---

        /// <summary>
        /// Per-particle arrays indexed by particle. They only grow, so their length may exceed
        /// m_count. Age and life are in frames.
        /// </summary>
        private double[] m_x = Array.Empty<double>();
        private double[] m_y = Array.Empty<double>();
        private float[] m_age = Array.Empty<float>();
        private float[] m_life = Array.Empty<float>();
        private byte[] m_alive = Array.Empty<byte>();
        private int[] m_stalled = Array.Empty<int>();

        // Tail ring per particle: world-space positions only (the renderer projects per draw).
        // Samples are overwritten in place so steady frames allocate nothing.
        private double[] m_trailX = Array.Empty<double>();
        /// <summary>
        /// Flat ring layout: sample s of particle i sits at i * m_trailLength + s, so changing the
        /// length invalidates every ring.
        /// </summary>
        private double[] m_trailY = Array.Empty<double>();
        private int[] m_trailValid = Array.Empty<int>();
        /// <summary>
        /// One head shared by all rings: every Advance writes all particles into the same slot.
        /// </summary>
        private int m_trailHead = -1;
        private int m_trailLength = 20;

        private double m_lifeSeconds = 6.0;
        private double m_densityRatio = 1.0;

        // Multiplier on the raster velocities for movement and the substep count.
        private double m_speedScale = 1.0;
        private double m_speedExponent = 1.0;

        /// <summary>
        /// Candidates hold the cell indices overlapping the seed box. Slots repeat a cell once per
        /// slot, and weights run parallel to the candidates.
        /// </summary>
        private readonly System.Collections.Generic.List<int> m_candidates = new System.Collections.Generic.List<int>();
        private readonly System.Collections.Generic.List<int> m_slots = new System.Collections.Generic.List<int>();
        private readonly System.Collections.Generic.List<double> m_weights = new System.Collections.Generic.List<double>();
        private int m_stride = 1;
        private bool m_candidatesStale = true;
        private bool m_restartRotation = true;
        /// <summary>
        /// -1 forces the first EnsureCandidates call to build.
        /// </summary>
        private int m_rasterRevision = -1;

        #endregion  --- State ---

        public StreamParticles(VelocityRaster raster)
        {
            m_raster = raster ?? throw new ArgumentNullException(nameof(raster));
            // A fixed seed makes every start produce the same particle layout.
            m_rng = new Rng(DefaultSeed);
        }

        /// <summary>Multiplier on the velocity raster samples for movement; a non-positive value
        /// resets it to 1.</summary>
        public double SpeedScale
        {
            get => m_speedScale;
            // NaN also falls back to 1.
            set => m_speedScale = value > 0.0 ? value : 1.0;
        }

        /// <summary>Live particle count.</summary>
        public int Count => m_count;

        /// <summary>Trail length in recorded world samples per particle.</summary>
        public int TrailLength => m_trailLength;

        /// <summary>The most recent appended sample; -1 before the first Advance.</summary>
        public int TrailHead => m_trailHead;

        /// <summary>Whether particle i is currently alive.</summary>
        public bool IsAlive(int i) => m_alive[i] != 0;

        /// <summary>Valid ring samples for particle i, capped at the ring length; the tail draws
        /// ValidSamples - 1 segments.</summary>
        public int ValidSamples(int i) => m_trailValid[i];

        /// <summary>Tail opacity for particle i, 0..1: zero when dead, full for lives of at most
        /// MinFadeLifeFrames, and otherwise easing off over the final FadeOutFrames of the life.</summary>
        public double Opacity(int i)
        {
            if (m_alive[i] == 0) { return 0.0; }

            double life = m_life[i];
            if (life <= MinFadeLifeFrames) { return 1.0; }

            // Example: life 180 and age 165 leave 15 frames, so opacity is 0.5.
            double remaining = life - m_age[i];
            if (remaining >= FadeOutFrames) { return 1.0; }
            return remaining > 0.0 ? remaining / FadeOutFrames : 0.0;
        }

        /// <summary>World-space position of the ring sample back samples behind the newest.</summary>
        public void Sample(int i, int back, out double x, out double y)
        {
            int s = m_trailHead - back;
            // Example: head 2, back 5, ring 20 gives slot 17. Before the first Advance the head is
            // -1, so back 0 reads slot ring - 1.
            while (s < 0) { s += m_trailLength; }

            int o = i * m_trailLength + s;
            x = m_trailX[o];
            y = m_trailY[o];
        }

        #region  --- Reset, sizing, advance, respawn ---

        /// <summary>Clears every tail sample and re-seeds the particles, keeping the population size.</summary>
        public void Reset()
        {
            // Restart mirrors a cold start: the random generator returns to its seed and the reseed
            // rotation to its first slot.
            m_rng = new Rng(DefaultSeed);
            // The next Advance writes slot 0; Respawn clears each tail.
            m_trailHead = -1;
            m_candidatesStale = true;
            // The cursor restarts at fraction 0 when the slot table is next built.
            m_restartRotation = true;
            m_cursor = 0;

            // Initial respawns are staggered by the golden-ratio slot spread and random starting
            // ages, so the population does not die at once.
            for (int i = 0; i < m_count; i++) { Respawn(i, initial: true); }
        }

        /// <summary>Resizes the simulation to count particles, preserving existing state.</summary>
        public void SetCount(int count)
        {
            if (count < 0) { count = 0; }
            if (count == m_count) { return; }

            int old = m_count;
            // Grow before raising m_count so the new indices exist. Shrinking keeps the first
            // count particles and their arrays.
            EnsureCapacity(count, m_trailLength);
            m_count = count;
            // Slot density scales with the particle count.
            m_candidatesStale = true;

            // Only the added particles are seeded. Without a seed box they stay dead until one is
            // set.
            for (int i = old; i < count; i++) { Respawn(i, initial: true); }
        }

        /// <summary>Resizes the tail ring (clamped to 2..120) and clears every tail.</summary>
        public void SetTrailLength(int length)
        {
            length = Math.Clamp(length, 2, 120);
            if (length == m_trailLength) { return; }

            // Old samples are not moved to the new layout, so valid counts are cleared; positions
            // are kept.
            EnsureCapacity(m_count, length);
            m_trailLength = length;
            m_trailHead = -1;
            Array.Clear(m_trailValid, 0, m_count);
        }

        /// <summary>Sets the mean particle lifetime in seconds (at least 0.1); each life is drawn
        /// between 0.5 and 1.5 times it, counted in frames at NominalFps.</summary>
        public void SetLifeSeconds(double seconds)
        {
            // Existing lives are unchanged; the new value applies on each particle's next respawn.
            m_lifeSeconds = seconds > 0.1 ? seconds : 0.1;
        }

        /// <summary>How many times denser the slowest water is seeded than the fastest; 1 or less
        /// seeds by area only.</summary>
        public void SetDensityRatio(double ratio)
        {
            // The negated test also maps NaN to 1.
            if (!(ratio > 1.0)) { ratio = 1.0; }
            if (ratio == m_densityRatio) { return; }

            m_densityRatio = ratio;
            m_candidatesStale = true;
        }

        /// <summary>Exponent applied to the speed for movement (0..1 compresses fast currents
        /// relative to the ramp's high end); any other value means 1, no compression.</summary>
        public void SetSpeedExponent(double exponent)
        {
            // Exponent 1 makes Compress a no-op.
            m_speedExponent = exponent > 0.0 && exponent < 1.0 ? exponent : 1.0;
        }

        /// <summary>Sets the seed box in world space. The first box seeds the population; a later
        /// box whose area differs by ResetAreaRatio or more re-seeds it when allowReset is set.
        /// A box equal to the current one within a tiny tolerance is ignored.</summary>
        public void SetSeedBox(double minX, double minY, double maxX, double maxY, bool allowReset = true)
        {
            if (maxX <= minX || maxY <= minY) { return; }

            // The tolerance is relative to the new box size: a 1000-wide box ignores shifts up to
            // 1e-6, so a still view passed in every frame changes nothing.
            if (m_hasBox
                && Settled(minX, m_boxMinX, maxX - minX) && Settled(minY, m_boxMinY, maxY - minY)
                && Settled(maxX, m_boxMaxX, maxX - minX) && Settled(maxY, m_boxMaxY, maxY - minY))
            {
                return;
            }

            double area = (maxX - minX) * (maxY - minY);
            double oldArea = m_hasBox ? (m_boxMaxX - m_boxMinX) * (m_boxMaxY - m_boxMinY) : 0.0;
            m_boxMinX = minX; m_boxMinY = minY; m_boxMaxX = maxX; m_boxMaxY = maxY;

            bool first = !m_hasBox;
            m_hasBox = true;
            // Any accepted change rebuilds the slot table on the next respawn, even without a
            // reset.
            m_candidatesStale = true;

            if (first)
            {
                Reset();
                return;
            }

            if (!allowReset || oldArea <= 0.0) { return; }
            // The ratio is symmetric, so zooming in or out by 4× in area both re-seed. Smaller
            // moves keep the particles, which die as they leave the box.
            double ratio = area > oldArea ? area / oldArea : oldArea / area;
            if (ratio >= ResetAreaRatio) { Reset(); }
        }

        private static bool Settled(double value, double previous, double span)
        {
            return Math.Abs(value - previous) <= Math.Abs(span) * 1e-9;
        }
        #endregion  --- Reset, sizing, advance, respawn ---

        #region  --- Advance ---

        /// <summary>Marches live particles by dtSeconds with a midpoint step, split into substeps so
        /// one substep moves at most half a cell at the raster's top speed. A particle dies when it
        /// leaves the water, outlives its life, stalls for StallLimit frames, or leaves the seed box;
        /// dead particles respawn on the next call. Every call appends one tail sample per particle.</summary>
        public void Advance(double dtSeconds)
        {
            if (m_count == 0 || !m_hasBox) { return; }

            // The negated test also catches NaN. With zero time nothing moves, but ages still grow
            // and a sample is still appended.
            if (!(dtSeconds > 0.0)) { dtSeconds = 0.0; }
            int substeps = ResolveSubsteps(dtSeconds);

            double h = substeps > 0 ? dtSeconds / substeps : 0.0;
            // The head moves once per call, before any writes, so all rings stay in step.
            m_trailHead = m_trailHead + 1 >= m_trailLength ? 0 : m_trailHead + 1;

            for (int instance = 0; instance < m_count; ++instance)
            {
                // A particle dead since the last frame is respawned and moved in the same call.
                if (m_alive[instance] == 0) { Respawn(instance, initial: false); }
                // A failed respawn still writes the shared slot, with an empty tail, so the ring
                // stays consistent.
                if (m_alive[instance] == 0) { WriteSample(instance, kill: true); continue; }

                double x = m_x[instance];
                double y = m_y[instance];
                bool killed = false;
                double path = 0.0;
                double predicted = 0.0;
                for (int sub = 0; sub < substeps; ++sub)
                {
                    if (!Step(ref x, ref y, h, ref path, ref predicted))
                    {
                        killed = true;
                        break;
                    }
                }

                if (killed)
                {
                    m_alive[instance] = 0;
                    WriteSample(instance, kill: true);
                    continue;
                }

                m_x[instance] = x;
                m_y[instance] = y;
                m_age[instance]++;

                // A zero predicted path (still water) never counts as stalling; such particles die
                // by age or by leaving the box.
                bool stalled = predicted > 0.0 && path < StallFraction * predicted;
                m_stalled[instance] = stalled ? m_stalled[instance] + 1 : 0;
                // The box test uses the current box, so a pan kills particles that now lie outside
                // it.
                bool dead = m_age[instance] > m_life[instance]
                    || m_stalled[instance] >= StallLimit
                    || x < m_boxMinX || x > m_boxMaxX || y < m_boxMinY || y > m_boxMaxY;
                if (dead)
                {
                    m_alive[instance] = 0;
                    WriteSample(instance, kill: true);
                }
                else
                {
                    WriteSample(instance, kill: false);
                }
            }
        }

        /// <summary>One midpoint step of length h; false when the start has no velocity or the
        /// end lands outside the raster. Accumulates the travelled and the predicted path.</summary>
        private bool Step(ref double x, ref double y, double h, ref double path, ref double predicted)
        {
            // No velocity at the start (outside the raster or no data) kills the particle.
            if (!m_raster.TrySample(x, y, out double vx, out double vy)) { return false; }

            Compress(ref vx, ref vy);
            vx *= m_speedScale;
            vy *= m_speedScale;
            // The predicted path uses only the start velocity of each substep.
            predicted = predicted + Math.Sqrt(vx * vx + vy * vy) * h;

            double nx, ny;
            double mx = x + 0.5 * h * vx;
            double my = y + 0.5 * h * vy;
            // The midpoint velocity is compressed and scaled like the start one. If the midpoint
            // has no sample, the step falls back to Euler with the start velocity.
            if (m_raster.TrySample(mx, my, out double mu, out double mv))
            {
                Compress(ref mu, ref mv);
                nx = x + h * mu * m_speedScale;
                ny = y + h * mv * m_speedScale;
            }
            else
            {
                nx = x + h * vx;
                ny = y + h * vy;
            }

            // An end point off the raster kills the particle without moving it.
            if (!m_raster.IsInside(nx, ny)) { return false; }

            path = path + Math.Sqrt((nx - x) * (nx - x) + (ny - y) * (ny - y));
            x = nx;
            y = ny;
            return true;
        }

        /// <summary>Scales a velocity to speed^exponent relative to the raster's high speed.</summary>
        private void Compress(ref double vx, ref double vy)
        {
            if (m_speedExponent >= 1.0) { return; }

            double reference = m_raster.VHi > 0f ? m_raster.VHi : m_raster.VMax;
            if (!(reference > 0.0)) { return; }

            double speed = Math.Sqrt(vx * vx + vy * vy);
            if (!(speed > 0.0)) { return; }

            // The resulting speed is reference * (speed / reference)^exponent. Example: reference
            // 2, exponent 0.5, speed 0.5 gives factor 2 and speed 1, while speed 2 stays 2.
            double factor = Math.Pow(speed / reference, m_speedExponent - 1.0);
            vx = vx * factor;
            vy = vy * factor;
        }

        /// <summary>Substeps for dtSeconds so that each moves at most Courant cells at top speed.</summary>
        private int ResolveSubsteps(double dtSeconds)
        {
            if (dtSeconds <= 0.0) { return 0; }

            double vmax = m_raster.VMax * m_speedScale;
            double spacing = m_raster.Spacing;
            if (!(vmax > 0.0) || !(spacing > 0.0)) { return 1; }

            // Example: spacing 10 and top speed 2 give maxStep 2.5 s, so a 1/30 s frame takes one
            // substep; top speed 500 gives 0.01 s and 4 substeps.
            double maxStep = Courant * spacing / vmax;
            // An underflowed or undefined step uses the cap.
            if (!(maxStep > 0.0)) { return MaxSubsteps; }

            int n = (int)Math.Ceiling(dtSeconds / maxStep);
            return Math.Clamp(n, 1, MaxSubsteps);
        }

        /// <summary>Writes particle i's position at the tail head; a kill clears its tail.</summary>
        private void WriteSample(int i, bool kill)
        {
            // Needs m_trailHead ≥ 0, which Advance sets before any write.
            int o = i * m_trailLength + m_trailHead;
            m_trailX[o] = m_x[i];
            m_trailY[o] = m_y[i];
            // A kill still records the position, but the zero count keeps it from being drawn.
            if (kill)
            {
                m_trailValid[i] = 0;
                return;
            }

            // The valid count caps at the ring length; older samples are then overwritten.
            if (m_trailValid[i] < m_trailLength) { m_trailValid[i]++; }
        }
        #endregion  --- Advance ---

        #region  --- Seeding ---

        /// <summary>Draws a new life for particle i and places it in a slot cell inside the seed
        /// box; initial seeds spread by the golden ratio and start at a random age, later ones
        /// follow the rotating cursor. The particle stays dead when no spot is found.</summary>
        private void Respawn(int i, bool initial)
        {
            // State is cleared first, so any early return leaves the particle dead with an empty
            // tail.
            m_alive[i] = 0;
            m_age[i] = 0f;
            m_stalled[i] = 0;
            m_trailValid[i] = 0;
            // Life in frames: 6 s at 30 frames/s gives 90 to 270.
            m_life[i] = (float)(m_lifeSeconds * NominalFps * (0.5 + m_rng.NextDouble()));
            // A random starting age spreads the deaths of the initial population.
            if (initial) { m_age[i] = (float)(m_rng.NextDouble() * m_life[i]); }

            if (!m_hasBox) { return; }

            EnsureCandidates();
            int slots = m_slots.Count;
            if (slots == 0) { return; }

            int pick;
            if (initial)
            {
                // Fractional part of i / phi: i = 1, 2, 3 give 0.618, 0.236, 0.854, which are
                // slots 61, 23, 85 of 100.
                double f = i * InvPhi;
                f -= Math.Floor(f);
                pick = (int)(f * slots);
                // Guards against rounding onto the slot count.
                if (pick >= slots) { pick = slots - 1; }
            }
            else
            {
                // The stride is below the slot count, so one subtraction wraps the cursor. Being
                // coprime, the walk visits every slot before repeating.
                pick = m_cursor;
                m_cursor += m_stride;
                if (m_cursor >= slots) { m_cursor -= slots; }
            }

            int cell = m_slots[pick];
            if (!m_raster.TryCellBounds(cell, out double cMinX, out double cMinY, out double cMaxX, out double cMaxY)) { return; }

            // Cells at the box edge are candidates, so a point must lie both in the cell and in
            // the box. After SeedAttempts misses, the particle stays dead and retries on the next
            // Advance.
            for (int attempt = 0; attempt < SeedAttempts; attempt++)
            {
                double px = cMinX + m_rng.NextDouble() * (cMaxX - cMinX);
                double py = cMinY + m_rng.NextDouble() * (cMaxY - cMinY);
                if (m_raster.CellContains(cell, px, py)
                    && !(px < m_boxMinX) && !(px > m_boxMaxX) && !(py < m_boxMinY) && !(py > m_boxMaxY))
                {
                    m_x[i] = px;
                    m_y[i] = py;
                    m_alive[i] = 1;
                    return;
                }
            }
        }

        /// <summary>Rebuilds the candidate cells and slot table when the box, sizing or raster changed.</summary>
        private void EnsureCandidates()
        {
            int revision = m_raster.Revision;
            // A new raster revision forces a rebuild even when the box is unchanged.
            bool rasterChanged = revision != m_rasterRevision;
            if (!m_candidatesStale && !rasterChanged) { return; }

            m_candidatesStale = false;
            m_rasterRevision = revision;
            m_raster.CollectCells(m_boxMinX, m_boxMinY, m_boxMaxX, m_boxMaxY, m_candidates);
            BuildSlots();
        }

        /// <summary>Fills the slot table: each candidate cell gets slots in proportion to its area
        /// times its density weight (at least one), capped at MaxSlots in total. The cursor keeps
        /// its relative place unless the rotation restarts.</summary>
        private void BuildSlots()
        {
            // The cursor is kept as a fraction: cursor 300 of 1000 resumes at 600 of 2000.
            double fraction = m_restartRotation || m_slots.Count == 0 ? 0.0 : (double)m_cursor / m_slots.Count;
            m_restartRotation = false;
            m_slots.Clear();

            int cells = m_candidates.Count;
            // With no candidates the table stays empty, and respawns leave particles dead.
            if (cells == 0)
            {
                m_cursor = 0;
                return;
            }

            BuildWeights();
            double totalArea = 0.0;
            double weightedArea = 0.0;
            for (int k = 0; k < cells; k++)
            {
                double area = m_raster.CellArea(m_candidates[k]);
                totalArea += area;
                weightedArea += area * m_weights[k];
            }

            // Without usable areas, each cell gets exactly one slot.
            if (!(weightedArea > 0.0) || !(totalArea > 0.0))
            {
                for (int k = 0; k < cells; k++) { m_slots.Add(m_candidates[k]); }
                m_stride = ResolveStride(m_slots.Count);
                m_cursor = ResumeCursor(fraction, m_slots.Count);
                return;
            }

            // Example: 5000 particles over weighted area 1e6 give density 0.01; a cell of area 100
            // and weight 3 then gets 3 slots.
            double density = AreaWeight * m_count / weightedArea;
            // Floor: at least MinSlotsPerCell slots per cell on average, by plain area.
            double minDensity = MinSlotsPerCell * cells / totalArea;
            if (density < minDensity) { density = minDensity; }
            if (weightedArea * density > MaxSlots) { density = MaxSlots / weightedArea; }

            for (int k = 0; k < cells; k++)
            {
                int cell = m_candidates[k];
                int n = (int)Math.Round(m_raster.CellArea(cell) * m_weights[k] * density);
                // Every candidate keeps at least one slot, so small cells can still seed.
                if (n < 1) { n = 1; }
                for (int s = 0; s < n; s++) { m_slots.Add(cell); }
            }

            m_stride = ResolveStride(m_slots.Count);
            m_cursor = ResumeCursor(fraction, m_slots.Count);
        }

        private static int ResumeCursor(double fraction, int length)
        {
            if (length <= 0) { return 0; }

            int cursor = (int)(fraction * length);
            // Guards against a fraction landing on or past the end.
            return cursor < length && cursor >= 0 ? cursor : 0;
        }

        /// <summary>Per-candidate density weight: densityRatio for cells at or below the floor
        /// speed, easing log-linearly to 1 at the ramp's high end.</summary>
        private void BuildWeights()
        {
            int cells = m_candidates.Count;
            m_weights.Clear();

            double hi = m_raster.RampHi;
            // The floor is never below hi / RampSpan, which limits the log range to a 1000:1 speed
            // span.
            double floor = Math.Max((double)m_raster.RampLo, hi / RampSpan);
            // Without a ratio above 1 or a valid speed range, every weight is 1 and seeding
            // follows area only.
            bool weighted = m_densityRatio > 1.0 && hi > floor && floor > 0.0;
            if (!weighted)
            {
                for (int k = 0; k < cells; k++) { m_weights.Add(1.0); }
                return;
            }

            double logFloor = Math.Log(floor);
            double invSpan = 1.0 / (Math.Log(hi) - logFloor);
            double logRatio = Math.Log(m_densityRatio);
            for (int k = 0; k < cells; k++)
            {
                double speed = m_raster.CellSpeed(m_candidates[k]);
                // Clamping to the floor also keeps the log finite for zero speed.
                if (speed < floor) { speed = floor; }

                double t = (Math.Log(speed) - logFloor) * invSpan;
                if (t < 0.0) { t = 0.0; }
                else if (t > 1.0) { t = 1.0; }

                // weight = ratio^(1 - t). Example: hi 1, floor 0.01, ratio 4 and speed 0.1 give t
                // 0.5 and weight 2.
                m_weights.Add(Math.Exp(logRatio * (1.0 - t)));
            }
        }

        /// <summary>A cursor stride near length / phi that is coprime to length, so the rotation
        /// visits every slot.</summary>
        private static int ResolveStride(int length)
        {
            if (length < 3) { return 1; }

            int stride = (int)(length / 1.618033988749895);
            if (stride < 1) { stride = 1; }
            // Example: length 10 gives 6, then 7 as the first coprime value.
            while (stride < length && Gcd(stride, length) != 1) { stride++; }

            // If no coprime value lies below length, the stride falls back to 1, which is always
            // coprime.
            return stride >= length ? 1 : stride;
        }

        private static int Gcd(int a, int b)
        {
            while (b != 0)
            {
                int t = b;
                b = a % b;
                a = t;
            }
            return a;
        }

        private void EnsureCapacity(int count, int trailLength)
        {
            if (count > m_x.Length)
            {
                // Array.Resize keeps existing elements, so live particles survive growth.
                Array.Resize(ref m_x, count);
                Array.Resize(ref m_y, count);
                Array.Resize(ref m_age, count);
                Array.Resize(ref m_life, count);
                Array.Resize(ref m_alive, count);
                Array.Resize(ref m_stalled, count);
                Array.Resize(ref m_trailValid, count);
            }

            int samples = count * trailLength;
            if (samples > m_trailX.Length)
            {
                Array.Resize(ref m_trailX, samples);
                Array.Resize(ref m_trailY, samples);
            }
        }

        /// <summary>Xorshift32 generator; a zero seed is replaced by 1.</summary>
        private struct Rng
        {
            private uint m_state;

            public Rng(uint seed)
            {
                // A xorshift state of 0 would stay 0 forever.
                m_state = seed == 0u ? 1u : seed;
            }

            public uint NextUInt()
            {
                uint s = m_state;
                s ^= s << 13;
                s ^= s >> 17;
                s ^= s << 5;
                m_state = s;
                return s;
            }

            /// <summary>Uniform in [0, 1) from the top 24 bits.</summary>
            public double NextDouble()
            {
                // 24 bits times 2^-24 gives at most 1 - 2^-24, never 1.
                return (NextUInt() >> 8) * (1.0 / 16777216.0);
            }
        }
        #endregion  --- Seeding ---
    }
}
