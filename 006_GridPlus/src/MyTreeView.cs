/*
 * A TreeView that drops left-button double-click messages so the base control never receives them.
 */
using GridPlus.Properties;
using System.Windows.Forms;

namespace GridPlus
{
    class MyTreeView: TreeView
    {
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Suppress WM_LBUTTONDBLCLK
            if (m.Msg != 0x203) { base.WndProc(ref m); }
        }

    }
}
