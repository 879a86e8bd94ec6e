/*
 * Shows a message box for the dialog-service interface. It maps the portable button and icon enums
 * to WinForms values, picks a parent window, and maps the resulting DialogResult back. Show only
 * does the mapping. ShowCore first moves onto the active form's UI thread when needed. It then
 * uses that form as the parent when no owner is given, and activates it first. Unmapped values
 * fall to defaults: an OK button, no icon and an Unknown result.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>The WinForms <see cref="IDialogService"/>: shows a
    /// <c>MessageBox</c>, decoupled so view models stay mockable.
    /// Owner-less prompts fall back to the active form.</summary>
    public sealed class WinFormsDialogService : IDialogService
    {
        public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
        {
            MessageBoxButtons b = MapButtons(buttons);
            MessageBoxIcon i = MapIcon(icon);
            // An owner that is not an IWin32Window becomes null, so ShowCore uses the active form
            // as the parent instead.
            IWin32Window o = owner as IWin32Window;
            return FromDialogResult(ShowCore(o, text, caption, b, i));
        }

        internal static MsgResult FromDialogResult(DialogResult r)
        {
            switch (r)
            {
                case DialogResult.OK:     return MsgResult.Ok;
                case DialogResult.Cancel: return MsgResult.Cancel;
                case DialogResult.Yes:    return MsgResult.Yes;
                case DialogResult.No:     return MsgResult.No;
                case DialogResult.Abort:  return MsgResult.Abort;
                case DialogResult.Retry:  return MsgResult.Retry;
                case DialogResult.Ignore: return MsgResult.Ignore;
                // Any other result, for example DialogResult.None, maps to Unknown.
                default:                  return MsgResult.Unknown;
            }
        }

        // Fallback when no owner is passed: the active form becomes the parent.
        private static DialogResult ShowCore(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // MessageBox.Show must run on the thread that owns the parent handle.
            Form active = GetActiveForm();
            if (active != null && active.InvokeRequired)
            {
                // Re-runs the whole method on the form's thread and returns its DialogResult,
                // which Invoke boxes and the cast unboxes.
                return (DialogResult)active.Invoke(new Func<DialogResult>(() => ShowCore(owner, text, caption, buttons, icon)));
            }

            IWin32Window parent = owner ?? active;   // never default ownerless -> independent dialog
            if (parent is Form pf)
            {
                // Activating and raising a Form parent puts the modal box in front of it. A
                // non-Form owner is passed through unchanged.
                pf.Activate();
                pf.BringToFront();
            }
            return MessageBox.Show(parent, text, caption, buttons, icon);
        }

        /// <summary>
        /// Picks the active form, else the first open form that has focus, else the first open
        /// form. It returns null when no forms are open.
        /// </summary>
        private static Form GetActiveForm() =>
            Form.ActiveForm ?? System.Linq.Enumerable.FirstOrDefault(
                System.Linq.Enumerable.Cast<Form>(Application.OpenForms), f => f.Focused) ??
            System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Form>(Application.OpenForms));

        internal static MessageBoxButtons MapButtons(MsgButtons b)
        {
            switch (b)
            {
                case MsgButtons.Ok:            return MessageBoxButtons.OK;
                case MsgButtons.OkCancel:      return MessageBoxButtons.OKCancel;
                case MsgButtons.YesNo:         return MessageBoxButtons.YesNo;
                case MsgButtons.YesNoCancel:   return MessageBoxButtons.YesNoCancel;
                case MsgButtons.AbortRetryIgnore: return MessageBoxButtons.AbortRetryIgnore;
                case MsgButtons.RetryCancel:   return MessageBoxButtons.RetryCancel;
                // Unknown values default to a plain OK box.
                default:                       return MessageBoxButtons.OK;
            }
        }

        internal static MessageBoxIcon MapIcon(MsgIcon i)
        {
            switch (i)
            {
                case MsgIcon.Information: return MessageBoxIcon.Information;
                case MsgIcon.Warning:     return MessageBoxIcon.Warning;
                case MsgIcon.Error:       return MessageBoxIcon.Error;
                case MsgIcon.Question:    return MessageBoxIcon.Question;
                // Any other value shows no icon.
                default:                  return MessageBoxIcon.None;
            }
        }
    }
}
