/*
 * Lets the user drag a control with the mouse: Attach hooks three handlers that share the
 * closure's dragging flag and grab point, so each attached control keeps its own drag state.
 */
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    public static class ControlDragMover
    {
        public static void Attach(Control control)
        {
            if (control == null)
            {
                return;
            }

            bool dragging = false;
            int startX = 0;
            int startY = 0;

            control.MouseDown += (s, e) =>
            {
                dragging = true;
                startX = e.X;
                startY = e.Y;
            };

            control.MouseMove += (s, e) =>
            {
                if (!dragging)
                {
                    return;
                }

                // Shifts by the cursor's offset from the grab point: grabbed at (10,5) with the
                // cursor now at (14,5), the control moves 4 right and the grab point is back under
                // the cursor.
                control.Location = new System.Drawing.Point(
                    control.Location.X - (startX - e.X),
                    control.Location.Y - (startY - e.Y)
                );
                control.Refresh();
            };

            control.MouseUp += (s, e) =>
            {
                dragging = false;
            };
        }
    }
}
