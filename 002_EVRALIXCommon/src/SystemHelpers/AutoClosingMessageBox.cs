/*
 * Shows a modal message box through DialogService.Show and closes it by itself after a timeout.
 * The constructor starts a one-shot thread-pool timer and then blocks on the dialog. When the
 * timer fires, it looks for a standard dialog window ("#32770") with the same caption and sends it
 * WM_CLOSE. It also sets a volatile flag, so the constructor can swap the dialog's own result for
 * the configured timer result. The static Show method wraps the constructor and returns the stored
 * result.
 */
using EVRALIX.Common;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    public class AutoClosingMessageBox
    {
        System.Threading.Timer _timeoutTimer;
        string _caption;
        DialogResult _result;
        DialogResult _timerResult;
        volatile bool _closedByTimer;
        private const int WM_CLOSE = 0x10;
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        AutoClosingMessageBox(string text, string caption, int timeout, MessageBoxButtons buttons = MessageBoxButtons.OK, DialogResult timerResult = DialogResult.None)
        {
            _caption = caption;
            // A period of Timeout.Infinite makes the timer fire only once, timeout milliseconds
            // from now. It is started before the dialog opens, so the wait runs while
            // DialogService.Show blocks.
            _timeoutTimer = new System.Threading.Timer(OnTimerElapsed, null, timeout, System.Threading.Timeout.Infinite);

            _timerResult = timerResult;

            // Disposing when the dialog returns stops a timer that has not fired yet from closing
            // some later box with the same caption.
            using (_timeoutTimer)
            {
                _result = DialogService.Show(text, caption, buttons);
                // The flag is written on the timer thread just before WM_CLOSE, hence volatile.
                // When it is set, whatever the closed dialog reported is replaced by timerResult,
                // which defaults to None.
                if (_closedByTimer)
                    _result = _timerResult;
            }
        }
        /// <summary>
        /// Invoke this method to open the autoclosing message box
        /// </summary>
        /// <param name="text">The message to be displayed</param>
        /// <param name="caption">The caption to be displayed</param>
        /// <param name="timeout">The time in milliseconds after which the messagebox will automatically close</param>
        /// <param name="buttons">The buttons to be included</param>
        public static DialogResult Show(string text, string caption, int timeout, MessageBoxButtons buttons = MessageBoxButtons.OK,
             DialogResult timerResult = DialogResult.None)
        {
            var ins = new AutoClosingMessageBox(text, caption, timeout, buttons, timerResult);

            return ins._result;
        }

        void OnTimerElapsed(object state)
        {
            IntPtr mbWnd = FindWindow("#32770", _caption);
            // If no matching window exists yet, or the user already closed it, nothing is sent and
            // the flag stays false, so the user's answer is kept.
            if (mbWnd != IntPtr.Zero)
            {
                _closedByTimer = true;
                SendMessage(mbWnd, (uint)WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
            // The timer is one-shot, so it is disposed after its single run whether or not a
            // window was found.
            _timeoutTimer.Dispose();
        }
    }

}
