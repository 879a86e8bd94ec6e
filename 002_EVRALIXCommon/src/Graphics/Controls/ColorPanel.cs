/*
 * A bordered Label that paints one color swatch instead of text. Setting Color or PaintColor
 * invalidates the control, and OnPaint then draws one of two things. When painting is off or the
 * color is empty, it draws a crossed-out background. Otherwise it draws the color, over a
 * gray-and-white checkerboard when the color is not fully opaque, so the checkerboard shows
 * through the transparency.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Provides a user interface for displaying and editing a color. 
    /// </summary>
    [DefaultEvent("Click")]
    public class ColorPanel : System.Windows.Forms.Label
    {
        #region Private Members

        private bool m_PaintColor = true;
        private Color m_Color;


        #endregion

        #region Public Properties
        ///<summary>Color to display</summary>
        public Color Color
        {
            get { return m_Color; }
            set
            {
                m_Color = value;
                this.Invalidate(); // force repaint
            }
        }

        ///<summary>Whether to paint color or not</summary>
        public bool PaintColor
        {
            get { return m_PaintColor; }
            set
            {
                m_PaintColor = value;
                this.Invalidate(); // force repaint
            }
        }

        /// <summary>
        /// Always reports false and ignores assignments, so the swatch keeps the size it was given
        /// rather than resizing to its text.
        /// </summary>
        public override bool AutoSize
        {
            get { return false; }
            set { /* do not allow it */ }
        }

        #endregion

        #region constructor
        /// <summary>
        /// Constructs a color panel.
        /// </summary>
        public ColorPanel()
        {
            // OnPaint does not call the base method, so with UserPaint set the label text is never
            // drawn, and double buffering avoids flicker on repaint.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BorderStyle = BorderStyle.FixedSingle;
        }
        #endregion

        #region Overridden Methods
        protected override void OnPaint(PaintEventArgs e)
        {
            // Color.Empty, the field's default value, counts as no color, and two diagonals across
            // the client area mark it.
            if (!m_PaintColor || m_Color.IsEmpty)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.Clear(BackColor);
                e.Graphics.DrawLine(Pens.Black, 0, 0, ClientSize.Width, ClientSize.Height);
                e.Graphics.DrawLine(Pens.Black, ClientSize.Width, 0, 0, ClientSize.Height);
            }
            else
            {
                // Only a non-opaque color needs the checkerboard, because an opaque fill covers
                // the client area anyway. Rows are 8 pixels tall, the start of each row alternates
                // between 0 and 8, and squares step by 16. So row 0 fills x = 0, 16, 32 and the
                // next row fills x = 8, 24, 40.
                if (m_Color.A != 255)
                {
                    // draw the checkerboard
                    bool doFilled = false;
                    Rectangle checkBox = new Rectangle(0, 0, 8, 8);
                    e.Graphics.Clear(Color.White);
                    for (checkBox.Y = 0; checkBox.Y < Height; checkBox.Y += 8)
                    {
                        checkBox.X = (doFilled = !doFilled) ? 0 : 8;
                        for (; checkBox.X < Width; checkBox.X += 16)
                            e.Graphics.FillRectangle(Brushes.LightGray, checkBox);
                    }
                }
                using (SolidBrush brush = new SolidBrush(m_Color))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
        #endregion
    }
}
