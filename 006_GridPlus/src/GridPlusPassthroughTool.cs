using System;
using System.Windows.Forms;
using EVRALIX.Visualization.Input;

namespace GridPlus
{
    /// <summary>
    /// A visualizer tool that forwards pointer input to the legacy map delegates.
    /// </summary>
    /// <remarks>
    /// Gives behaviour parity with the old frmMap, which installed three
    /// MouseDown/MouseMove/MouseUp delegates as its entire tool dispatch.
    ///
    /// Declines every middle-button event so MapC3 keeps its own handling of it.
    /// </remarks>
    internal sealed class GridPlusPassthroughTool : ToolBase
    {
        private readonly Action<MouseEventArgs> _down;
        private readonly Action<MouseEventArgs> _move;
        private readonly Action<MouseEventArgs> _up;

        public GridPlusPassthroughTool(Action<MouseEventArgs> down, Action<MouseEventArgs> move, Action<MouseEventArgs> up)
        {
            _down = down ?? throw new ArgumentNullException(nameof(down));
            _move = move ?? throw new ArgumentNullException(nameof(move));
            _up = up ?? throw new ArgumentNullException(nameof(up));
        }

        public override string Name => "GridPlusLegacy";

        /// <summary>
        /// Returning false declines the event. For every other button the event is reported as
        /// handled, whatever the delegate did with it.
        /// </summary>
        public override bool OnPointerDown(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle)
            {
                return false;
            }
            _down(ToMouseArgs(e));
            return true;
        }

        public override bool OnPointerMove(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle)
            {
                return false;
            }
            _move(ToMouseArgs(e));
            return true;
        }

        public override bool OnPointerUp(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle)
            {
                return false;
            }
            _up(ToMouseArgs(e));
            return true;
        }

        private static MouseEventArgs ToMouseArgs(PointerEvent e)
        {
            // Buttons other than left, right and middle map to None and are still forwarded.
            MouseButtons buttons = e.Button switch
            {
                PointerButton.Left => MouseButtons.Left,
                PointerButton.Right => MouseButtons.Right,
                PointerButton.Middle => MouseButtons.Middle,
                _ => MouseButtons.None
            };
            // The casts truncate toward zero, so 10.7 becomes 10. The wheel delta is always 0.
            int x = (int)e.ScreenPoint.X;
            int y = (int)e.ScreenPoint.Y;
            return new MouseEventArgs(buttons, e.ClickCount, x, y, 0);
        }
    }
}
