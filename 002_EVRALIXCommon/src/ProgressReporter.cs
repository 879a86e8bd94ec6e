/*
 * Turns a job made of weighted stages into one non-decreasing 0–100 percentage and sends it, with
 * the stage label, to a sink such as a BackgroundWorker's ReportProgress. Plan fixes the total
 * weight, each Begin claims the next slice of the range in proportion to its weight, Report(done,
 * total) moves within that slice, and Finish forces 100. Every emission passes through Emit, which
 * rounds, clamps, never lets the percentage fall and throttles repeats. Begin and Report first
 * poll cancellation and return false once it is seen.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace EVRALIX.Common
{
    public sealed class ProgressReporter
    {
        public const int HeartbeatMs = 250;
        private readonly Action<int, string> m_sink;
        private readonly Func<bool>          m_cancelled;
        private readonly Action              m_onCancel;

        private double   m_weight                ;
        private bool     m_started               ;
        private double   m_from                  ;
        private double   m_to         = 100      ;
        private string   m_label                 ;
        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private double   m_value                 ;
        private int      m_last       = -1       ;
        private long     m_lastMs     = long.MinValue;
        private bool     m_cancel                ;
    
        /// <summary>
        /// A null worker gives no sink and no cancellation check, so the reporter emits nothing and
        /// never cancels.
        /// </summary>
        public ProgressReporter(BackgroundWorker bgw, DoWorkEventArgs e)
            : this(bgw == null ? (Action<int, string>)null : (pct, text) => bgw.ReportProgress(pct, text),
                   bgw == null ? (Func<bool>)null : () => bgw.CancellationPending,
                   e == null ? (Action)null : () => e.Cancel = true) { }

        internal ProgressReporter(Action<int, string> sink, Func<bool> cancelled, Action onCancel = null) {
            m_sink      = sink;
            m_cancelled = cancelled;
            m_onCancel  = onCancel;
        }

        public bool IsCancelled
        {
            get {
                // Cancellation latches: once the source reports it, onCancel (setting
                // DoWorkEventArgs.Cancel) runs once and later reads return true without polling
                // again.
                if (!m_cancel && m_cancelled != null && m_cancelled()) {
                    m_cancel = true;
                    m_onCancel?.Invoke();
                }
                return m_cancel;
            }
        }

        public void Plan(double totalWeight) {
            m_weight   = totalWeight > 0 ? totalWeight : 0;
            m_started  = false;
            m_from     = 0;
            m_to       = 100;
        }

        public bool Begin(string label, double weight = 0) {
            if (IsCancelled) return false;
            m_from    = m_started ? m_to : 0;
            m_started = true;
            // Slice width is 100 × weight / total weight: after Plan(4), Begin("Load", 1) covers
            // 0–25 and Begin("Fit", 3) covers 25–100. Without a plan the first stage takes 0–100
            // and later ones get a zero-width slice at 100.
            m_to      = m_weight > 0 ? m_from + 100.0 * (weight > 0 ? weight : 0) / m_weight : 100.0;
            if (m_to > 100)    m_to = 100;
            if (m_to < m_from) m_to = m_from;
            m_label   = label;
            Emit(m_from, true);
            return true;
        }

        public bool Report(int done, int total) {
            if (IsCancelled) return false;
            // In the "Fit" slice, Report(50, 100) gives 25 + 75 × 0.5 = 62.5, which Emit rounds to
            // even as 62; a total of 0 or less counts as done.
            double f = total > 0 ? (double)done / total : 1.0;
            if (f < 0) f = 0; else if (f > 1) f = 1;
            Emit(m_from + (m_to - m_from) * f, false);
            return true;
        }

        /// <summary>
        /// Re-emits the last value so a step without counts still sends a heartbeat.
        /// </summary>
        public bool Report() {
            if (IsCancelled) return false;
            Emit(m_value, false);
            return true;
        }

        public void Finish(string label = null) {
            if (label != null) m_label = label;
            Emit(100.0, true);
        }

        private void Emit(double value, bool force) {
            m_value = value;
            int pct = (int)System.Math.Round(value);
            if      (pct < 0)   pct = 0;
            else if (pct > 100) pct = 100;
            // The percentage never drops, and an unchanged value is re-sent only after HeartbeatMs
            // milliseconds; forced emits from Begin and Finish always go out.
            if (pct < m_last) pct = m_last;
            long ms = m_clock.ElapsedMilliseconds;
            if (!force && pct == m_last && ms - m_lastMs < HeartbeatMs)
                return;
            m_last   = pct;
            m_lastMs = ms;
            m_sink?.Invoke(pct, m_label == null ? null : m_label + " at " + pct + "%...");
        }
    }
}
