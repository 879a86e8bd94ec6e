using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Colour field of the settings dialogs: shows the colour as a swatch with a drop arrow and lets
    /// the user pick another through ColorPicker, as every colour entry point does.
    /// </summary>
    [DefaultEvent("ColorChanged")]
    public class ColorBox : DropDownControl
    {
        private Color m_color = Color.White;

        /// <summary>
        /// Raised when the colour changes, by code or by the user.
        /// </summary>
        public event EventHandler ColorChanged;

        public ColorBox()
        {
            Cursor = Cursors.Hand;
        }

        public Color Color
        {
            get { return m_color; }
            set
            {
                if (m_color.ToArgb() == value.ToArgb() && m_color.IsEmpty == value.IsEmpty)
                    return;
                m_color = value;
                PropertiesChanged = true;
                Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set once the colour has changed since the owner last cleared it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PropertiesChanged { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!Enabled)
                return;
            if (ColorPicker.TryPick(FindForm(), m_color, out Color picked))
                Color = picked;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = new Rectangle(0, 0, Math.Min(AnchorSize.Width, ClientSize.Width) - 1, Math.Min(AnchorSize.Height, ClientSize.Height) - 1);
            int arrow = Math.Min(14, r.Width / 3);
            Rectangle swatch = new Rectangle(r.X + 3, r.Y + 3, r.Width - arrow - 6, r.Height - 6);
            e.Graphics.Clear(BackColor);
            // A translucent colour shows over a checkerboard, as ColorPanel draws it.
            if (m_color.A != 255)
            {
                for (int y = swatch.Top; y < swatch.Bottom; y += 4)
                    for (int x = swatch.Left + ((y - swatch.Top) / 4 % 2) * 4; x < swatch.Right; x += 8)
                        e.Graphics.FillRectangle(Brushes.LightGray, x, y, Math.Min(4, swatch.Right - x), Math.Min(4, swatch.Bottom - y));
            }
            using (SolidBrush brush = new SolidBrush(Enabled ? m_color : Color.FromArgb(96, m_color)))
                e.Graphics.FillRectangle(brush, swatch);
            e.Graphics.DrawRectangle(Enabled ? Pens.Black : SystemPens.GrayText, swatch);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            int cx = r.Right - arrow / 2 - 2, cy = r.Top + r.Height / 2;
            Point[] tri = { new Point(cx - 3, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
            e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, tri);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
    }
}
