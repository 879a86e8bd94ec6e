/*
 * Makes a tool strip text box stretch across the width its horizontal owner strip leaves free.
 * GetPreferredSize subtracts the visible overflow button and each other shown item with its
 * margin, shares the rest among the spring boxes, and keeps at least the DefaultSize width.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// A spring text box control for tool strip.
    /// </summary>
    public class ToolStripSpringTextBox : ToolStripTextBox
    {
        /// <summary>
        /// Gets the preferred size of the control.
        /// </summary>
        /// <param name="constrainingSize">The constraining size.</param>
        /// <returns>The preferred size of the control.</returns>
        public override Size GetPreferredSize(Size constrainingSize)
        {
            // On the overflow menu or a vertical strip there is no row to fill, so the box keeps
            // its default size.
            if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
            {
                return DefaultSize;
            }

            var width = Owner.DisplayRectangle.Width;

            if (Owner.OverflowButton.Visible)
            {
                width = width - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;
            }

            int springBoxCount = 0;

            foreach (ToolStripItem item in Owner.Items)
            {
                if (!item.IsOnOverflow)
                {
                    if (item is ToolStripSpringTextBox)
                    {
                        springBoxCount++;
                        // Spring boxes give up only their margins, because their widths are what
                        // this call works out.
                        width -= item.Margin.Horizontal;
                    }
                    else
                    {
                        width = width - item.Width - item.Margin.Horizontal;
                    }
                }
            }

            if (springBoxCount > 1)
            {
                // Example: 401 pixels left over with two spring boxes gives each box 200; integer
                // division drops the remainder.
                width /= springBoxCount;
            }

            if (width < DefaultSize.Width)
            {
                width = DefaultSize.Width;
            }

            var size = base.GetPreferredSize(constrainingSize);
            size.Width = width;
            return size;
        }
    }
}
