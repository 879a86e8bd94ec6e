/*
 * Static WinForms painting helpers that keep no state. Three of them are DataGridView event
 * handlers: one numbers rows, one shades read-only cells and one paints text in the top-left
 * header cell. The others draw an arrow from a point and an offset, draw centred text over a wide
 * outline, and measure text width for a grid column.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.Graphics
{
    public class CustomDraw
    {
        /// <summary>
        /// For RowPostPaint: writes the 1-based row number, so row index 0 shows "1", centred in
        /// the header strip that is RowHeadersWidth wide.
        /// </summary>
        public static void DataGridViewRowID(DataGridView grid,
                                             DataGridViewRowPostPaintEventArgs e)
        {
            if (e.RowIndex < grid.RowCount)
            {
                var indexStr = (e.RowIndex + 1).ToString();
                var centerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                var headerBounds = new Rectangle(e.RowBounds.Left,
                                                 e.RowBounds.Top,
                                                 grid.RowHeadersWidth,
                                                 e.RowBounds.Height);
                e.Graphics.DrawString(indexStr,
                                      grid.Font,
                                      SystemBrushes.ControlText,
                                      headerBounds,
                                      centerFormat);
            }
        }

        /// <summary>
        /// For CellFormatting: a read-only cell gets the system ButtonFace background, and other
        /// cells keep their style.
        /// </summary>
        public static void DataGridViewReadOnlyColor(DataGridView grid, DataGridViewCellFormattingEventArgs e)
        {
            if (grid[e.ColumnIndex, e.RowIndex].ReadOnly)
            {
                e.CellStyle.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ButtonFace);
            }
        }

        public static void DataGridViewRowHeader(Object sender, DataGridViewCellPaintingEventArgs e, string drawString)
        {
            // Both indices are -1 only for the top-left corner cell; every other cell is left to
            // normal painting.
            if (e.ColumnIndex == -1 && e.RowIndex == -1)
            {
                DataGridView _dataGriedView = (DataGridView)sender;
                var _font = _dataGriedView.Font;
                var _fontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                var _format = new System.Drawing.StringFormat();

                // CellBounds is the corner cell's area, and the x and y positions are offset
                // from its top-left corner.
                var _cellBounds = e.CellBounds;
                var _drawStringSize = e.Graphics.MeasureString(drawString, _font);

                // With a 40-pixel-wide cell and a 20-pixel string, the text starts 10 pixels from
                // the cell's left edge.
                float _xPos = _cellBounds.X + (_cellBounds.Width - _drawStringSize.Width) / 2;
                float _yPos = _cellBounds.Y + (_cellBounds.Height - _drawStringSize.Height) / 2;

                var _backGroundBrush = new System.Drawing.SolidBrush(e.CellStyle.BackColor);
                e.Graphics.FillRectangle(_backGroundBrush, _cellBounds);
                e.Graphics.DrawString(drawString, _font, _fontBrush, _xPos, _yPos, _format);
                // Marking the event handled stops the grid from painting its default corner over
                // this drawing.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The shaft is the offset (deltax, deltay). position is the fraction of the shaft placed
        /// behind (Xc, Yc), head is the fraction of the length taken by the head, and width is the
        /// head's half-width as a fraction of the length.
        /// </summary>
        public static void DrawVector(System.Drawing.Graphics g, System.Drawing.Pen pen,
                                      float Xc, float Yc, float deltax, float deltay,
                                      float position = 0f, float head = 0.25f, float width = 0.05f,
                                      bool fill = false)
        {
            // A NaN in either component draws nothing.
            if (float.IsNaN(deltax) || float.IsNaN(deltay))
            {
                return;
            }

            float ysize = width * deltay;
            float xsize = width * deltax;

            var vector = new System.Drawing.PointF[6];
            // Points of the vector:
            vector[0] = new System.Drawing.PointF(Xc - position * deltax, Yc - position * deltay);

            vector[3] = new System.Drawing.PointF(vector[0].X + deltax, vector[0].Y + deltay);
            vector[1] = new System.Drawing.PointF(vector[3].X - head * deltax, vector[3].Y - head * deltay);
            // (ysize, -xsize) is perpendicular to the shaft. With deltax 100, deltay 0, head 0.25
            // and width 0.05, the tip is 100 right of the tail, the head base is 75 right, and the
            // two barbs sit 5 above and 5 below that base.
            vector[2] = new System.Drawing.PointF(vector[1].X + ysize, vector[1].Y - xsize);
            vector[4] = new System.Drawing.PointF(vector[1].X - ysize, vector[1].Y + xsize);
            vector[5] = vector[1];

            if (fill)
            {
                g.FillPolygon(new System.Drawing.SolidBrush(pen.Color), new System.Drawing.PointF[] { vector[2], vector[3], vector[4] });
                // The polyline runs from the tail to the head base, then to one barb, the tip, the
                // other barb and back to the base. This draws the shaft and outlines the filled
                // triangle.
                g.DrawLines(pen, vector);
            }
            else
            {
                // Unfilled arrows get an open V head plus a separate line from tail to tip.
                g.DrawLines(pen, new System.Drawing.PointF[] { vector[2], vector[3], vector[4] });
                g.DrawLine(pen, vector[0], vector[3]);
            }
        }

        public static void DrawOutlinedText(System.Drawing.Graphics g, string text, System.Drawing.Font font, float x, float y, System.Drawing.Pen color = null, System.Drawing.Pen outline = null)
        {
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.Alignment = System.Drawing.StringAlignment.Center;
            format.LineAlignment = System.Drawing.StringAlignment.Center;

            // Convert font size from points to graphic device unit
            float emSize;
            // At 96 DPI a 12-point font gives 16 device units.
            emSize = g.DpiY * font.Size / 72;

            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddString(text, // Text to draw
               font.FontFamily, // Or any other font family
               (int)font.Style, // Font style (bold, italic, etc.)
               emSize,
               new System.Drawing.PointF(x, y), // Position
               format);
            if (outline == null)
            {
                outline = new System.Drawing.Pen(System.Drawing.Color.White, 4);
            }
            // This also changes the LineJoin of a caller-supplied outline pen. Round joins keep
            // the wide stroke from spiking at sharp glyph corners.
            outline.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            g.DrawPath(outline, gp);
            System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(color?.Color ?? System.Drawing.Color.Black);
            var textSize = g.MeasureString(text, font);
            // The centred format already places the path on (x, y); the fill is drawn with
            // DrawString, shifted back by half the measured size so it lands on that path.
            g.DrawString(text, font, drawBrush, x - 0.5f*textSize.Width, y - 0.5f*textSize.Height);
        }

        public static int GetTextWidth(string text, DataGridViewCellStyle cellStyle)
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // Measure the size of the string using the DataGridView's font
                var textSize = graphics.MeasureString(text, cellStyle.Font);

                // The width is truncated to whole pixels before the 10-pixel padding is added.
                return (int)textSize.Width + 10; // Add some padding to the width
            }
        }
    }
}
