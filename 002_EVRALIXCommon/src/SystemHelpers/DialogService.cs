using System;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// The program's message box: the MessageBox.Show forms the callers use, handed on to Impl. The
    /// program installs its implementation at start (Program.Main); until then the WinForms one shows
    /// the box, owned by the active form when no owner is given.
    /// </summary>
    public static class DialogService
    {
        public static IDialogService Impl { get; set; } = new WinFormsDialogService();

        public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            // MsgButtons, MsgIcon and MsgResult hold the WinForms values, so they convert by cast.
            return (DialogResult)Impl.Show(text, caption, (MsgButtons)buttons, (MsgIcon)icon, owner);
        }
    }
}
