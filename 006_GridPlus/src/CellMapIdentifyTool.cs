using OpenTK.Mathematics;
using EVRALIX.Visualization.Input;

namespace GridPlus
{
    /// <summary>
    /// A left-click identify tool for the cell-centered Map window.
    ///
    /// Only the left button does anything; every other button is left to the
    /// other tools.
    /// </summary>
    internal sealed class CellMapIdentifyTool : ToolBase
    {
        /// <summary>Receives the raw screen coordinate of the left click.</summary>
        private readonly System.Action<OpenTK.Mathematics.Vector2d> _identify;

        public CellMapIdentifyTool(System.Action<OpenTK.Mathematics.Vector2d> identify)
        {
            // A null callback is rejected here, so a click never reaches an unset target.
            _identify = identify ?? throw new System.ArgumentNullException(nameof(identify));
        }

        public override string Name => "Identify";

        /// <summary>
        /// Hand the click to the owner and claim the pointer.
        /// </summary>
        public override bool OnPointerDown(PointerEvent e)
        {
            // Returning false for any other button leaves the event to the other tools.
            if (e.Button != PointerButton.Left) return false;

            _identify(e.ScreenPoint);
            // True claims the press, so no later tool acts on the same left click.
            return true;
        }
    }
}
