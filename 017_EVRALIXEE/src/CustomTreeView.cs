using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Tree view with check boxes where a double click on a box counts as one click: Windows'
    /// tree view toggles the box on the double click without raising BeforeCheck/AfterCheck, so
    /// the double click is swallowed and the checks stay in step with the handlers.
    /// </summary>
    public class CustomTreeView : TreeView
    {
        private const int WM_LBUTTONDBLCLK = 0x0203;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK && CheckBoxes)
                return;
            base.WndProc(ref m);
        }
    }
}
