namespace EVRALIX.EE
{
    using System;
    using System.Diagnostics.Contracts;
    using System.Windows.Forms;

    using EVRALIX.Visualization.Input;
    using EVRALIX.Visualization.Layers;

    /// <summary>
    /// A tool that hands each pointer gesture straight to the mounted <see cref="CellMap"/> editor
    /// handlers it was built with and reports it as handled. Middle-button gestures are not
    /// handled, so they fall through to the other tools.
    /// The adapter is pure event translation: it converts the input-system
    /// <see cref="PointerEvent"/> to the WinForms <see cref="MouseEventArgs"/> the legacy
    /// handlers expect.
    /// </summary>
    internal sealed class CellMapPassthroughTool : ToolBase
    {
        private readonly Action<MouseEventArgs> _down;

        private readonly Action<MouseEventArgs> _move;

        private readonly Action<MouseEventArgs> _up;

        public CellMapPassthroughTool(Action<MouseEventArgs> down, Action<MouseEventArgs> move, Action<MouseEventArgs> up)
        {
            // Null handlers are rejected here, so the gesture methods call them without checks.
            _down = down ?? throw new ArgumentNullException(nameof(down));
            _move = move ?? throw new ArgumentNullException(nameof(move));
            _up   = up   ?? throw new ArgumentNullException(nameof(up));
        }

        public override string Name => "CellMapLegacy";

        public override bool OnPointerDown(PointerEvent e)
        {
            // Returning false leaves middle-button gestures unhandled, so another tool can take
            // them; the handlers never receive them.
            if (e.Button == PointerButton.Middle) { return false; }
            _down(ToMouseArgs(e));
            // Every other gesture is reported as handled, whatever the handler did with it.
            return true;
        }

        public override bool OnPointerMove(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle) { return false; }
            _move(ToMouseArgs(e));
            return true;
        }

        public override bool OnPointerUp(PointerEvent e)
        {
            if (e.Button == PointerButton.Middle) { return false; }
            _up(ToMouseArgs(e));
            return true;
        }

        private static MouseEventArgs ToMouseArgs(PointerEvent e)
        {
            MouseButtons button;
            switch (e.Button)
            {
                case PointerButton.Left:
                    button = MouseButtons.Left;
                    break;
                case PointerButton.Middle:
                    button = MouseButtons.Middle;
                    break;
                case PointerButton.Right:
                    button = MouseButtons.Right;
                    break;
                // Any other pointer button maps to None.
                default:
                    button = MouseButtons.None;
                    break;
            }
            // Screen coordinates are truncated toward zero to whole pixels, the click count passes
            // through, and the wheel delta is always 0.
            return new MouseEventArgs(button, e.ClickCount, (int)e.ScreenPoint.X, (int)e.ScreenPoint.Y, 0);
        }
    }
}
