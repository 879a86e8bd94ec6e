/*
 * Routes status text, progress-bar updates and error messages from long jobs to the status strip
 * of whichever form is current, through one process-wide instance. A form registers its status
 * strip, label and progress bar with LinkToForm, and SetCurrentForm chooses which registered set
 * receives later calls. UnlinkForm drops a set, and if that set was current, progress and label
 * updates return early until another form is chosen. A job typically calls Reset with its step
 * count, then MoveForward, SetProgress or UpdateProgress with SetText, records problems through
 * AddError, and ends with Done. Control updates from other threads are marshalled to the UI thread
 * with Invoke, and failures there are written to the console instead of thrown.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EVRALIX.Common
{
    public class IODiagnostic
    {
        /// <summary>
        /// Created eagerly with the type, so every caller shares one set of progress state, error
        /// list and linked controls.
        /// </summary>
        private static readonly IODiagnostic _instance = new IODiagnostic();

        /// <summary>
        /// Maps each linked form to its own controls so SetCurrentForm can switch between them;
        /// entries stay until UnlinkForm removes them.
        /// </summary>
        private readonly Dictionary<Form, FormUIElements> _formControls = new Dictionary<Form, FormUIElements>();

        /// <summary>
        /// The controls of the current form; the update methods read these and return early while
        /// the progress bar or label is null.
        /// </summary>
        private ProgressBar currentProgressBar;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel currentToolStripLabel;
        private Form currentForm;

        /// <summary>
        /// Off while a long loop reports its steps: SetText then shows them on the status label
        /// only and writes nothing to the log.
        /// </summary>
        public bool isWriteLog = true;

        public string Prefix { get; set; } = "";
        public string WorkPath { get; set; } = string.Empty;
        public string WorkingFile { get; set; } = string.Empty;
        /// <summary> Timing of a long job (the calibration plot generators restart it as they begin). </summary>
        public System.Diagnostics.Stopwatch Stopwatch { get; } = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Scale last set by Reset or SetProgress; MoveForward divides the accumulated value by it,
        /// and both are doubles so the ratio is not truncated.
        /// </summary>
        private double total = 100.0;
        private double value = 0.0;
        /// <summary>
        /// Cleared together with errorMessages by Reset; AddError raises the count and stores each
        /// non-empty message under the lock.
        /// </summary>
        private int errorCount = 0;
        public int ErrorCount => errorCount;

        private readonly StringBuilder errorMessages = new StringBuilder();
        public string Errors => errorMessages.ToString();

        /// <summary>
        /// Guards the form map, the current control references, the progress counters and the error
        /// list.
        /// </summary>
        private readonly object _syncLock = new object();

        private IODiagnostic() { }

        public static IODiagnostic Instance => _instance;

        // Primary linking method where attaching the form is mandatory
        public void LinkToForm(Form form, StatusStrip status, ToolStripStatusLabel toolStripLabel, ProgressBar progressBar, bool setAsCurrent = true)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));
            if (status == null) throw new ArgumentNullException(nameof(status));
            if (toolStripLabel == null) throw new ArgumentNullException(nameof(toolStripLabel));
            if (progressBar == null) throw new ArgumentNullException(nameof(progressBar));

            // The monitor is re-entrant, so the SetCurrentForm call below can take the same lock
            // again; linking a form a second time replaces its stored controls.
            lock (_syncLock)
            {
                // Store the controls for this form
                _formControls[form] = new FormUIElements(progressBar, status, toolStripLabel);

                // If requested, set as current
                if (setAsCurrent)
                {
                    SetCurrentForm(form);
                }
            }
        }

        // Convenience method that auto-determines the containing form
        public void LinkToForm(StatusStrip status, ToolStripStatusLabel toolStripLabel, ProgressBar progressBar)
        {
            if (status == null) throw new ArgumentNullException(nameof(status));
            if (toolStripLabel == null) throw new ArgumentNullException(nameof(toolStripLabel));
            if (progressBar == null) throw new ArgumentNullException(nameof(progressBar));

            // FindForm walks the parent chain of the status strip and yields null while the strip
            // is not placed on a form.
            Form foundForm = status.FindForm();
            if (foundForm != null)
            {
                LinkToForm(foundForm, status, toolStripLabel, progressBar);
            }
            else
            {
                // For backward compatibility, just store the controls without associating with a form
                lock (_syncLock)
                {
                    // These controls become current without a map entry, so once another form is
                    // made current SetCurrentForm cannot switch back to them.
                    currentProgressBar = progressBar;
                    statusStrip = status;
                    currentToolStripLabel = toolStripLabel;
                    currentForm = null;
                }
            }
        }

        // Set which form should receive updates
        public void SetCurrentForm(Form form)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));

            lock (_syncLock)
            {
                // Only forms registered through LinkToForm can become current; an unknown form
                // throws and leaves the current controls unchanged.
                if (_formControls.TryGetValue(form, out FormUIElements elements))
                {
                    currentForm = form;
                    currentProgressBar = elements.ProgressBar;
                    statusStrip = elements.StatusStrip;
                    currentToolStripLabel = elements.ToolStripLabel;
                }
                else
                {
                    throw new ArgumentException("Form has not been linked. Call LinkToForm first.", nameof(form));
                }
            }
        }

        // Try to get the current form
        public Form CurrentForm
        {
            get
            {
                lock (_syncLock)
                {
                    return currentForm;
                }
            }
        }

        // Remove a form when it's closed to prevent memory leaks
        public void UnlinkForm(Form form)
        {
            if (form == null) return;

            lock (_syncLock)
            {
                // Remove does nothing for a form that was never linked.
                _formControls.Remove(form);

                // If this was the current form, clear the current references
                if (currentForm == form)
                {
                    // With all references null, the progress and label methods return early until
                    // another form is made current.
                    currentForm = null;
                    currentProgressBar = null;
                    statusStrip = null;
                    currentToolStripLabel = null;
                }
            }
        }

        /// <summary>
        /// Updates the progress indicator and writes a progress message
        /// </summary>
        /// <param name="total">Total count</param>
        /// <param name="current">Current count</param>
        /// <param name="time">Optional current time value</param>
        /// <param name="endtime">Optional end time value</param>
        /// <param name="skipUpdates">If true, updates UI only at certain intervals for performance</param>
        public void UpdateProgress(int total, int current, double time = -1, double endtime = -1, bool skipUpdates = true)
        {
            if (total <= 0)
                throw new ArgumentException("Total must be greater than zero", nameof(total));

            if (current < 0)
                throw new ArgumentException("Current must be non-negative", nameof(current));

            // Only update UI at intervals if skipping updates enabled
            if (skipUpdates)
            {
                // Less frequent updates for large datasets
                if (current == 0 ||
                    (total > 10000 && current % 1000 != 0) ||
                    (total <= 10000 && current % 100 != 0))
                {
                    return;
                }
            }

            // For total 5000 and current 300 this gives 6.0, so the text reads "Complete: 6.0%,
            // Loading Snapshot: n = 300 of 5000" after Prefix.
            float completePercent = total > 0 ? (float)current / (float)total * 100 : 0;

            string text = Prefix + $"Complete: {completePercent:F1}%";

            // -1 in either time argument selects the snapshot count instead of the time range.
            if (time == -1 || endtime == -1)
            {
                text += $", Loading Snapshot: n = {current:F0} of {total:F0}";
            }
            else
            {
                text += $", Loading Time: {time:F6} of {endtime:F6}";
            }

            // writeLog false sends the text to the status label rather than the console.
            SetText(text, writeLog: false);
            SetProgress(current, total);
        }

        public void SetProgress(long current, long total)
        {
            // Returns without storing current and total when no progress bar is linked.
            if (currentProgressBar == null) return;

            // Protect against division by zero
            if (total <= 0)
                total = 1;

            try
            {
                lock (_syncLock)
                {
                    value = current;
                    this.total = total;
                }

                // Scaled in long integer arithmetic before the cast, so the fraction is truncated:
                // maximum 100, current 300, total 5000 gives 30000 / 5000 = 6. The cap keeps a
                // current above total from exceeding Maximum.
                int progressValue = (int)Math.Min(currentProgressBar.Maximum, current * currentProgressBar.Maximum / total);

                // Controls may only be touched on the thread that created them, so calls from a
                // worker thread go through Invoke, which waits until the UI thread has run the
                // update.
                if (currentProgressBar.InvokeRequired)
                {
                    currentProgressBar.Invoke(new Action(() =>
                    {
                        UpdateProgressBarValue(progressValue);
                    }));
                }
                else
                {
                    UpdateProgressBarValue(progressValue);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting progress: " + ex.Message);
            }
        }

        public string Text
        {
            get => currentToolStripLabel?.Text ?? string.Empty;
            private set
            {
                // The setter is private, so SetText is the only way callers change the label.
                if (currentToolStripLabel == null || statusStrip == null) return;

                try
                {
                    if (statusStrip.InvokeRequired)
                    {
                        statusStrip.Invoke(new Action(() =>
                        {
                            currentToolStripLabel.Text = value;
                            // Refresh repaints at once, so the text shows even while the UI thread
                            // is busy.
                            statusStrip.Refresh();
                        }));
                    }
                    else
                    {
                        currentToolStripLabel.Text = value;
                        statusStrip.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error updating status text: " + ex.Message);
                }
            }
        }

        public void SetText(string text, bool writeLog = true)
        {
            if (string.IsNullOrEmpty(text))
                return;

            // Text goes either to the console or to the status label, never both: the console wins
            // when writeLog and isWriteLog are on and Utilities.isAnimating is false.
            if (writeLog && isWriteLog && text != "" && Utilities.isAnimating == false)
            {
                Console.WriteLine(text);
            }
            else
            {
                Text = text;
            }
        }

        public void Reset(long max = 100)
        {
            // Validate max value
            if (max <= 0)
                max = 1;

            if (max > int.MaxValue)
            {
                max = int.MaxValue;
            }

            lock (_syncLock)
            {
                value = 0;
                total = max;
                errorCount = 0;
                errorMessages.Clear();
            }

            // A maximum of 1 or less resets the counters and errors but leaves the bar's value,
            // maximum and visibility untouched.
            if (max <= 1)
                return;

            try
            {
                if (currentProgressBar == null) return;

                if (currentProgressBar.InvokeRequired)
                {
                    currentProgressBar.Invoke(new Action(() =>
                    {
                        ResetProgressBar((int)max);
                    }));
                }
                else
                {
                    ResetProgressBar((int)max);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error resetting progress bar: " + ex.Message);
            }
        }

        private void ResetProgressBar(int max)
        {
            if (currentProgressBar == null) return;

            // Value is zeroed before Maximum changes so the bar starts empty at the new scale;
            // Visible undoes the hiding done by Done.
            currentProgressBar.Value = 0;
            currentProgressBar.Maximum = max;
            currentProgressBar.Visible = true;
        }

        public void MoveForward(long delta = 1)
        {
            if (currentProgressBar == null) return;

            // Negative steps are treated as zero, so the bar only moves forward.
            if (delta < 0) delta = 0;

            try
            {
                lock (_syncLock)
                {
                    value += delta;
                }

                int progressValue;

                lock (_syncLock)
                {
                    // Both branches scale value / total to Maximum and cap at Maximum. After
                    // Reset(500), Maximum and total are both 500, so three calls of MoveForward()
                    // give 3 / 500 × 500 = 3.
                    if (currentProgressBar.Maximum == 100)
                    {
                        // For 0-100 scale progress bars, don't exceed maximum
                        progressValue = total > 0
                            ? (int)Math.Min(100, (value / total * 100))
                            : (int)Math.Min(100, value);
                    }
                    else
                    {
                        // For custom scale progress bars, don't exceed maximum
                        progressValue = total > 0
                            ? (int)Math.Min(currentProgressBar.Maximum, (value / total * currentProgressBar.Maximum))
                            : (int)Math.Min(currentProgressBar.Maximum, value);
                    }
                }

                if (currentProgressBar.InvokeRequired)
                {
                    currentProgressBar.Invoke(new Action(() =>
                    {
                        UpdateProgressBarValue(progressValue);
                    }));
                }
                else
                {
                    UpdateProgressBarValue(progressValue);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error updating progress: " + ex.Message);
            }
        }

        // Helper method to safely set the progress bar value
        private void UpdateProgressBarValue(int progressValue)
        {
            if (currentProgressBar == null) return;

            try
            {
                // Ensure we don't exceed the progress bar's maximum
                progressValue = Math.Min(progressValue, currentProgressBar.Maximum);
                currentProgressBar.Value = progressValue;
                currentProgressBar.Refresh();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error setting progress bar value: " + ex.Message);
            }
        }

        public void AddError(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;

            lock (_syncLock)
            {
                // Each message after the first is preceded by an empty line, so two messages "a"
                // and "b" read as "a", a blank line, then "b".
                errorCount++;

                if (errorMessages.Length > 0)
                    errorMessages.AppendLine();

                errorMessages.AppendLine(message);
            }
        }

        public void Done()
        {
            // Goes to the status label because writeLog is false.
            SetText("Ready", writeLog: false);
            try
            {
                if (currentProgressBar == null) return;

                if (currentProgressBar.InvokeRequired == true)
                {
                    currentProgressBar.Invoke(new Action(() =>
                    {
                        // Stays hidden until a Reset with a maximum above 1 makes it visible
                        // again.
                        currentProgressBar.Visible = false;
                    }));
                }
                else
                {
                    currentProgressBar.Visible = false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error finalizing progress: " + e.Message);
            }
        }

        /// <summary>
        /// The three controls linked for one form, kept per form in the map.
        /// </summary>
        private class FormUIElements
        {
            public ProgressBar ProgressBar { get; set; }
            public StatusStrip StatusStrip { get; set; }
            public ToolStripStatusLabel ToolStripLabel { get; set; }

            public FormUIElements(ProgressBar progressBar, StatusStrip statusStrip, ToolStripStatusLabel toolStripLabel)
            {
                ProgressBar = progressBar;
                StatusStrip = statusStrip;
                ToolStripLabel = toolStripLabel;
            }
        }
    }
}
