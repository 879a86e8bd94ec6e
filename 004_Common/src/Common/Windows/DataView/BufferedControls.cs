/*
 * Subclasses of three WinForms containers that turn on double buffering when built to reduce
 * flicker while drawing. The two layout panels also invalidate themselves on every scroll, so the
 * whole visible area is redrawn rather than only the newly exposed strip.
 */
using System.Windows.Forms;

namespace Common.Windows.DataView
{
    public class BufferedFlowLayoutPanel : FlowLayoutPanel
    {
        public BufferedFlowLayoutPanel()
        {
            DoubleBuffered = true;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            Invalidate();
            base.OnScroll(se);
        }
    }

    public class BufferedTableLayoutPanel : TableLayoutPanel
    {
        public BufferedTableLayoutPanel()
        {
            DoubleBuffered = true;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            Invalidate();
            base.OnScroll(se);
        }
    }

    public class BufferedGroupBox : GroupBox
    {
        public BufferedGroupBox()
        {
            DoubleBuffered = true;
        }
    }
}
