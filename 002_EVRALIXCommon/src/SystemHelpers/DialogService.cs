using System;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// The program's message box: the MessageBox.Show forms the callers use. Without an owner the
    /// active form owns the box, as in WinFormsDialogService, so it does not open behind the
    /// program's windows.
    /// </summary>
    public static class DialogService
    {
        public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            Form active = Form.ActiveForm;
            if (active != null && active.InvokeRequired)
            {
                return (DialogResult)active.Invoke(new Func<DialogResult>(() => Show(owner, text, caption, buttons, icon)));
            }
            return MessageBox.Show(owner ?? active, text, caption, buttons, icon);
        }
    }
}
