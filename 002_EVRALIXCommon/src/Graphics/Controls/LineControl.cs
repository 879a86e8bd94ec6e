/*
 * Shows a sample of a line pen in a small bordered box and opens a line-options dialog on click.
 * The control owns m_pen and a visibility flag. SetLine and GetLine copy pen settings in and out.
 * OnPaint draws a plain line, a colour ramp or the word "None".
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EVRALIX.Common.Graphics.Controls
{
    public class LineControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Owned pen that SetLine and GetLine copy into and out of; the Pen setter instead replaces
        /// it with the caller's object.
        /// </summary>
        private Pen m_pen = new Pen(Color.Black, 1.0f);
        private bool m_visible = true;

        public Pen Pen
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public bool ColorRampMode { get; set; }

        public LineControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the pen field by field, so later changes to the caller's pen don't reach this
        /// control. A width of 0 forces the line hidden: SetLine(pen with Width 0, true) leaves
        /// m_visible false.
        /// </summary>
        public void SetLine(Pen line, bool visible = true)
        {
            m_pen.Color = line.Color;
            m_pen.Width = line.Width;
            m_pen.DashStyle = line.DashStyle;
            m_visible = visible;
            m_visible = m_visible && m_pen.Width > 0;
        }

        /// <summary>
        /// Writes into the caller's existing pen, so line must be a non-null Pen.
        /// </summary>
        public void GetLine(ref Pen line, ref bool visible)
        {
            line.Color = m_pen.Color;
            line.Width = m_pen.Width;
            line.DashStyle = m_pen.DashStyle;
            visible = m_visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rect = this.ClientRectangle;
            if (m_visible)
            {
                // Integer division before the float conversion: Top 0 and Bottom 21 give 10.
                float yMid = (rect.Top + rect.Bottom) / 2;

                if (this.ColorRampMode)
                {
                    int xLeft = rect.Left + 2;
                    int xRight = rect.Right - 2;

                    Color[] palette = new Color[] { Color.Blue, Color.Cyan, Color.Green, Color.Yellow, Color.Red };
                    int segmentCount = palette.Length - 1;
                    // Five colours give four segments. With Left 0 and Right 96 the line runs from
                    // 2 to 94, so stepX is 23 and the segments end at 25, 48, 71 and 94.
                    float stepX = (xRight - xLeft) / (float)segmentCount;

                    for (int i = 0; i < segmentCount; i++)
                    {
                        float x1 = xLeft + (i * stepX);
                        float x2 = xLeft + ((i + 1) * stepX);

                        using (var grad = new LinearGradientBrush(new PointF(x1, yMid), new PointF(x2, yMid), palette[i], palette[i + 1]))
                        {
                            // Each segment blends palette[i] into palette[i + 1] and keeps m_pen's
                            // dash style, using width 1 when m_pen's width is 0 or less.
                            using (Pen p = new Pen(grad, m_pen.Width > 0 ? m_pen.Width : 1.0f))
                            {
                                p.DashStyle = m_pen.DashStyle;
                                e.Graphics.DrawLine(p, x1, yMid, x2, yMid);
                            }
                        }
                    }
                }
                else
                {
                    e.Graphics.DrawLine(m_pen, rect.Left + 2, yMid, rect.Right - 2, yMid);
                }
            }
            else
            {
                string msg = "None";
                SizeF sz = e.Graphics.MeasureString(msg, this.Font);
                float x = (rect.Width - sz.Width) / 2;
                float y = (rect.Height - sz.Height) / 2;
                e.Graphics.DrawString(msg, this.Font, new SolidBrush(Color.Black), x, y);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The drawing is laid out from ClientRectangle, so a resize must repaint it.
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            EVRALIX.Common.Graphics.Settings.frmLineOptions dlg = new EVRALIX.Common.Graphics.Settings.frmLineOptions(m_pen, m_visible, this.ColorRampMode);
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Visibility comes from the width of m_pen, the pen handed to the dialog; a width
                // of 0 hides the line and paints "None".
                m_visible = m_pen.Width > 0;
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Name = "LineControl";
            this.Size = new Size(98, 22);
            this.ResumeLayout(false);
        }
    }
}
