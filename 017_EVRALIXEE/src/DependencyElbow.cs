using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    // The right-angle tick joining a parent checkbox to a dependent control: down from the
    // parent, then across to the child's level.
    internal static class DependencyElbow
    {
        // The x of a checkbox's tick mark, which sits a fixed inset from its left edge.
        private const int GlyphCentre = 7;

        public static void Draw(Graphics g, Control parent, Control child)
        {
            int x = parent.Left + DependencyElbow.GlyphCentre;
            // The line ends at the child's vertical centre; e.g. Top 40 and Height 17 give y = 48
            // under integer division.
            int y = child.Top + child.Height / 2;

            // Starts one pixel above the parent's bottom edge and stops two pixels short of the
            // child's left edge.
            Point[] elbow =
            {
                new Point(x, parent.Bottom - 1),
                new Point(x, y),
                new Point(child.Left - 2, y)
            };

            using (Pen pen = new Pen(SystemColors.ControlText))
            {
                g.DrawLines(pen, elbow);
            }
        }
    }
}
