/*
 * Adapts one Grid+ edit mode to the visualizer's pointer tool interface. A left-button press goes
 * to the per-mode handler, while every other press, and every move and release, goes to the legacy
 * down/move/up delegates. Middle-button events return false before any delegate runs. Each
 * forwarded event is first turned into a WinForms MouseEventArgs.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Visualization.Input;

namespace GridPlus
{
    /// <summary>
    /// A Grid+ edit mode exposed to MapC3's own pointer dispatch.
    /// </summary>
    /// <remarks>
    /// Left button drives the new per-mode handler directly. Other buttons are bounced
    /// back through the legacy down/move/up triad, preserving the features that still
    /// live there. Middle-button events are declined and left to MapC3.
    /// </remarks>
    internal sealed class GridPlusModeTool : ToolBase
    {
        private readonly string _name;
        private readonly Action<MouseEventArgs> _left;
        private readonly Action<MouseEventArgs> _legacyDown;
        private readonly Action<MouseEventArgs> _legacyMove;
        private readonly Action<MouseEventArgs> _legacyUp;

        /// <summary>
        /// All four delegates are required and a null one throws at construction; the name is
        /// stored as given.
        /// </summary>
        public GridPlusModeTool(
            string name,
            Action<MouseEventArgs> left,
            Action<MouseEventArgs> legacyDown,
            Action<MouseEventArgs> legacyMove,
            Action<MouseEventArgs> legacyUp)
        {
            _name = name;
            _left = left ?? throw new ArgumentNullException(nameof(left));
            _legacyDown = legacyDown ?? throw new ArgumentNullException(nameof(legacyDown));
            _legacyMove = legacyMove ?? throw new ArgumentNullException(nameof(legacyMove));
            _legacyUp = legacyUp ?? throw new ArgumentNullException(nameof(legacyUp));
        }

        public override string Name => _name;

        public override bool OnPointerDown(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle)
            {
                return false;
            }
            MouseEventArgs args = ToMouseArgs(e);
            // Only the press is split by button, so a left drag starts in the mode handler but its
            // moves and release still reach the legacy delegates.
            if (e.Button == PointerButton.Left)
            {
                _left(args);
            }
            else
            {
                _legacyDown(args);
            }
            return true;
        }

        public override bool OnPointerMove(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle)
            {
                return false;
            }
            _legacyMove(ToMouseArgs(e));
            return true;
        }

        public override bool OnPointerUp(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle)
            {
                return false;
            }
            _legacyUp(ToMouseArgs(e));
            return true;
        }

        private static MouseEventArgs ToMouseArgs(PointerEvent e)
        {
            // Any button not listed here maps to MouseButtons.None.
            MouseButtons buttons = e.Button switch
            {
                PointerButton.Left => MouseButtons.Left,
                PointerButton.Right => MouseButtons.Right,
                PointerButton.Middle => MouseButtons.Middle,
                _ => MouseButtons.None
            };
            // The cast truncates toward zero, so a screen point of 10.7 becomes 10. The wheel
            // delta passed below is always 0.
            int x = (int)e.ScreenPoint.X;
            int y = (int)e.ScreenPoint.Y;
            return new MouseEventArgs(buttons, e.ClickCount, x, y, 0);
        }
    }
}
