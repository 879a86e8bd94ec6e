/*
 * Combo box that draws each item as a horizontal line sample in its one shared pen, choosing the
 * dash style by item index.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    internal class LineStyleComboBox : ComboBox
    {
        private Pen m_pen = new Pen(Color.Black);

        public Pen pen
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        public LineStyleComboBox()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            if (e.Index > -1)
            {
                // The line is inset 5 pixels on each side and runs through the vertical middle of
                // the item.
                int x1 = e.Bounds.Left + 5;
                int y1 = e.Bounds.Y + e.Bounds.Height / 2;
                int x2 = e.Bounds.Right - 5;
                int y2 = e.Bounds.Y + e.Bounds.Height / 2;

                // Indexes 0 to 4 map to Dash, DashDot, DashDotDot, Dot and Solid, not enum order.
                // Other indexes keep the style of the item drawn before. The shared pen, including
                // one assigned through pen, is left with that style.
                if (e.Index == 0) m_pen.DashStyle = DashStyle.Dash;
                else if (e.Index == 1) m_pen.DashStyle = DashStyle.DashDot;
                else if (e.Index == 2) m_pen.DashStyle = DashStyle.DashDotDot;
                else if (e.Index == 3) m_pen.DashStyle = DashStyle.Dot;
                else if (e.Index == 4) m_pen.DashStyle = DashStyle.Solid;

                e.Graphics.DrawLine(m_pen, new Point(x1, y1), new Point(x2, y2));
            }
        }
    }
}
