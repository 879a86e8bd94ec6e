/*
 * A toolbar button that paints its own bell when no Image is assigned, and a round badge with the
 * unread count on top of it. Setting UnreadCount stores the value and requests a repaint. OnPaint
 * runs the base painting first, then the vector bell if needed, then the badge, so the badge
 * always lies over whichever bell is shown. Both drawing helpers work from the button's own Size,
 * with the origin at 0,0.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Toolbar button that draws a vector bell when no image is assigned,
    /// with a vector red unread-count overlay.
    /// </summary>
    public class NotificationBellButton : ToolStripButton
    {
        /// <summary>
        /// Backing field for UnreadCount; zero or a negative value hides the badge, because OnPaint
        /// only draws it when the count is above zero.
        /// </summary>
        private int _unreadCount;

        public NotificationBellButton()
        {
            DisplayStyle = ToolStripItemDisplayStyle.Image;
            // With no image scaling and AutoSize off, the button keeps the Size it is given, and
            // the vector drawing scales from that Size.
            ImageScaling = ToolStripItemImageScaling.None;
            AutoSize = false;
            Name = "btnNotifications";
            ToolTipText = "Notifications";
        }

        public int UnreadCount
        {
            get { return _unreadCount; }
            set
            {
                // An unchanged value returns early, so repeated sets of the same count cause no
                // repaint.
                if (_unreadCount == value) return;
                _unreadCount = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The paint Graphics is relative to the item, so the drawing area starts at 0,0 rather
            // than at the item's position on the strip.
            Rectangle bounds = new Rectangle(Point.Empty, Size);

            if (Image == null)
                DrawFallbackBell(g, bounds);

            if (_unreadCount > 0)
                DrawBadge(g, bounds);
        }

        private static void DrawFallbackBell(Graphics g, Rectangle bounds)
        {
            // The bell square is the smaller side minus 8, but never under 10, centred in the
            // bounds; a 24x24 button gives a 16-pixel square at offset 4,4.
            int size = Math.Min(bounds.Width, bounds.Height) - 8;
            if (size < 10) size = 10;
            Rectangle r = new Rectangle(bounds.X + (bounds.Width - size) / 2, bounds.Y + (bounds.Height - size) / 2, size, size);

            using (SolidBrush fill = new SolidBrush(Color.FromArgb(247, 181, 16)))
            using (Pen outline = new Pen(Color.FromArgb(122, 88, 15), 1.4f))
            {
                float x = r.Width;
                float y = r.Height;

                using (GraphicsPath body = new GraphicsPath())
                {
                    // The top half of an ellipse forms the dome, ending at its right edge (0.82,
                    // 0.31). The lines then flare out to the rim at 0.68 of the height and run
                    // across it, and CloseFigure joins back to the dome's left edge.
                    body.AddArc(r.X + x * 0.18f, r.Y, x * 0.64f, y * 0.62f, 180, 180);
                    body.AddLine(r.X + x * 0.82f, r.Y + y * 0.31f, r.X + x * 0.94f, r.Y + y * 0.68f);
                    body.AddLine(r.X + x * 0.94f, r.Y + y * 0.68f, r.X + x * 0.06f, r.Y + y * 0.68f);
                    body.CloseFigure();

                    g.FillPath(fill, body);
                    g.DrawPath(outline, body);

                    // The clapper is a circle 22% of the square wide, centred horizontally just
                    // below the rim.
                    float el = x * 0.22f;
                    g.FillEllipse(fill, r.X + (x - el) / 2, r.Y + y * 0.72f, el, el);
                    g.DrawEllipse(outline, r.X + (x - el) / 2, r.Y + y * 0.72f, el, el);
                }
            }
        }

        private void DrawBadge(Graphics g, Rectangle bounds)
        {
            // Counts above 9 show as "9+" so the text fits the small circle; this method only runs
            // for counts above zero.
            string text = _unreadCount > 9 ? "9+" : _unreadCount.ToString();

            // The badge is 40% of the button height, but never under 14 pixels: height 24 gives
            // 48/5 = 9, raised to 14.
            int badgeSize = Math.Max(14, bounds.Height * 2 / 5);
            // Places the badge in the top-right corner, inset by 1 pixel.
            Rectangle badge = new Rectangle(
                bounds.Right - badgeSize - 1,
                bounds.Y + 1,
                badgeSize,
                badgeSize);

            using (SolidBrush fill = new SolidBrush(Color.FromArgb(217, 48, 37)))
            {
                g.FillEllipse(fill, badge);
            }
            using (Pen ring = new Pen(Color.White, 1f))
            {
                g.DrawEllipse(ring, badge);
            }

            // The font size is in pixels at 48% of the badge, so a 14-pixel badge gets about
            // 6.7-pixel text.
            using (Font font = new Font("Segoe UI", badgeSize * 0.48f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF ts = g.MeasureString(text, font);
                using (SolidBrush txt = new SolidBrush(Color.White))
                {
                    // Centres the measured text in the circle, with a half-pixel nudge downward.
                    g.DrawString(text, font, txt,
                        badge.X + (badge.Width - ts.Width) / 2f,
                        badge.Y + (badge.Height - ts.Height) / 2f + 0.5f);
                }
            }
        }
    }
}
