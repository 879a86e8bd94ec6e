using System;
using Timer = System.Windows.Forms.Timer;
using System.Diagnostics;
using System.Windows.Forms;

namespace EVRALIX.EE;

/// <summary>
/// The self-driven animation pump behind the streamlets.
///
/// <para>Particles advance from a frame delta in seconds. The clock supplies that delta from the wall clock
/// through its own timer, or hands the advance to an external driver for as long as an external drive scope
/// is open.</para>
/// </summary>
internal sealed class StreamletClock : IDisposable
{
    /// <summary>
    /// The self timer's frame rate.
    /// </summary>
    private const int DefaultFps = 30;

    /// <summary>Largest virtual advance a single wall tick may apply, in seconds. Stops a window-drag hitch
    /// from flinging the particles.</summary>
    internal const double MaxStepSeconds = 0.25;

    /// <summary>EMA smoothing of the observed wall-clock advance interval.</summary>
    private const double StepSmoothing = 0.1;

    /// <summary>True while something the clock would advance is active.</summary>
    private readonly Func<bool> m_hasWork;

    /// <summary>
    /// Reports whether the host will repaint so that the clock need not invalidate for itself -
    /// see <see cref="IsRepaintedByHost"/>. Null means it never will.
    /// </summary>
    private readonly Func<bool> m_hostRepaints;

    /// <summary>Applies a frame delta in seconds.</summary>
    private readonly Action<double> m_advance;

    /// <summary>Requests a repaint after an advance.</summary>
    private readonly Action m_invalidate;

    /// <summary>The self timer. Stops itself while there is nothing to advance.</summary>
    private readonly Timer m_timer;

    /// <summary>Measures the wall-clock time between advances.</summary>
    private readonly Stopwatch m_watch = new();

    /// <summary>Outstanding <see cref="BeginExternalDrive"/> scopes.</summary>
    private int m_externalDepth;

    private bool m_disposed;

    /// <summary>
    /// Creates a clock.
    /// </summary>
    /// <param name="hasWork">True while there is anything an advance would move.</param>
    /// <param name="advance">Applies a delta in seconds of virtual time.</param>
    /// <param name="invalidate">Requests a repaint after an advance.</param>
    /// <param name="hostRepaints">
    /// Optional. Returns true while the host that owns the clock repaints by itself, so the clock skips
    /// its own repaint request after an advance.
    /// </param>
    public StreamletClock(Func<bool> hasWork, Action<double> advance, Action invalidate, Func<bool> hostRepaints = null)
    {
        m_hostRepaints = hostRepaints;
        // hostRepaints is optional. The other three delegates are required.
        m_hasWork = hasWork ?? throw new ArgumentNullException(nameof(hasWork));
        m_advance = advance ?? throw new ArgumentNullException(nameof(advance));
        m_invalidate = invalidate ?? throw new ArgumentNullException(nameof(invalidate));
        // Integer division gives 33 ms. Drift does not matter because each tick measures real
        // elapsed time.
        m_timer = new() { Interval = 1000 / DefaultFps };
        m_timer.Tick += OnTick;
    }

    /// <summary>
    /// True while the wall-clock advance is held out for an external drive.
    /// </summary>
    public bool IsExternallyDriven => m_externalDepth > 0;

    /// <summary>
    /// True while the self timer is running.
    /// </summary>
    public bool IsRunning => m_timer.Enabled;

    /// <summary>
    /// True when the host that owns the clock will repaint by itself. Evaluated at each advance rather than
    /// sampled once, since the host's state can change at any time.
    /// </summary>
    public bool IsRepaintedByHost => m_hostRepaints is not null && m_hostRepaints();

    /// <summary>
    /// Starts or stops the self timer to match whether there is anything to animate, so an idle view runs
    /// no clock at all.
    /// </summary>
    public void Poll()
    {
        if (m_disposed) return;

        // An open external scope keeps the timer off even while there is work.
        var wanted = !IsExternallyDriven && m_hasWork();

        // When already in the wanted state, the stopwatch is left alone, so time since the last
        // tick is not discarded.
        if (wanted == m_timer.Enabled) return;

        if (wanted)
        {
            // Take the first reading now, otherwise the first tick advances by the whole idle gap.
            m_watch.Restart();
            m_timer.Start();
        }
        else
        {
            m_timer.Stop();
            m_watch.Reset();
        }
    }

    /// <summary>
    /// Hands the advance to an owner other than the wall clock. Returns a token whose disposal returns
    /// control to the wall clock.
    /// </summary>
    /// <param name="reset">True runs <paramref name="onReset"/> on entry.</param>
    /// <param name="onReset">Runs on entry when <paramref name="reset"/> is true.</param>
    public IDisposable BeginExternalDrive(bool reset, Action onReset = null)
    {
        // Scopes nest by count. The wall clock resumes only when the last scope closes.
        m_externalDepth++;
        m_timer.Stop();
        // A reset watch reads zero, and the restart in Poll takes a fresh first reading.
        m_watch.Reset();

        // onReset runs with the depth already raised, so a Poll called from it keeps the timer
        // off.
        if (reset) onReset?.Invoke();

        return new Scope(this);
    }

    /// <summary>
    /// Applies one external advance in seconds of virtual time. Deltas that are not positive are ignored.
    /// </summary>
    public void Tick(double dtSeconds)
    {
        // !(dt > 0) also rejects NaN. External ticks neither repaint nor update
        // AverageWallStepSeconds.
        if (m_disposed || !(dtSeconds > 0.0)) return;

        Advances++;
        m_advance?.Invoke(dtSeconds);
    }

    /// <summary>
    /// The self timer. Advances by the elapsed wall-clock time rather than assuming the interval was honoured.
    /// </summary>
    private void OnTick(object sender, EventArgs e)
    {
        TryAdvanceFromWallClock();
    }

    /// <summary>
    /// Advances from the wall clock and requests a repaint unless the host repaints by itself. Returns whether
    /// an advance was applied, so it can be exercised without starting the timer.
    /// </summary>
    internal bool TryAdvanceFromWallClock()
    {
        if (m_disposed || IsExternallyDriven) return false;

        var dt = m_watch.Elapsed.TotalSeconds;
        // The watch restarts before the advance runs, so time spent inside the advance counts
        // toward the next step.
        m_watch.Restart();

        // Example: a 1.2 s hitch advances only 0.25 s.
        if (dt > MaxStepSeconds) dt = MaxStepSeconds;
        // Returns false right after a reset, because the elapsed time is zero, but the watch is
        // now running.
        if (dt <= 0.0) return false;

        Advances++;
        // The first advance seeds the average. After that, 0.033 average with a 0.05 step gives
        // 0.033*0.9 + 0.05*0.1 = 0.0347.
        AverageWallStepSeconds = AverageWallStepSeconds <= 0.0 ? dt : AverageWallStepSeconds * (1.0 - StepSmoothing) + dt * StepSmoothing;
        m_advance?.Invoke(dt);

        if (!IsRepaintedByHost) m_invalidate?.Invoke();

        return true;
    }

    #region Observation

    /// <summary>
    /// Advance steps applied since the clock was created.
    /// </summary>
    public long Advances { get; private set; }

    /// <summary>
    /// Smoothed wall-clock seconds between advances. Zero until there has been one.
    /// </summary>
    public double AverageWallStepSeconds { get; private set; }

    #endregion

    public void Dispose()
    {
        if (m_disposed) return;

        m_disposed = true;
        // OnTick is detached first. A tick arriving after this is also stopped by m_disposed.
        m_timer.Tick -= OnTick;

        // The timer is unparented, so no container disposes it.
        m_timer.Stop();
        m_timer.Dispose();
    }

    /// <summary>Returns control to the wall clock on disposal.</summary>
    private sealed class Scope : IDisposable
    {
        private StreamletClock m_owner;

        public Scope(StreamletClock owner)
        {
            m_owner = owner;
        }

        public void Dispose()
        {
            // Repeated disposal releases the drive only once.
            if (m_owner is null) return;

            var owner = m_owner;
            m_owner = null;

            // The guard keeps the depth from going below zero.
            if (owner.m_externalDepth > 0) owner.m_externalDepth--;

            // Restarts the timer when this was the last scope and work remains. After disposal
            // Poll returns at once.
            owner.Poll();
        }
    }
}
