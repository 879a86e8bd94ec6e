/*
 * Draws a Taylor diagram onto a GDI+ Graphics surface. The entry point picks a quarter-circle
 * layout when stats.GetMinR() is zero or more, and a half-circle layout otherwise. Each layout
 * fits a circle into the rectangle and rounds the largest standard deviation up to a whole number
 * of GetInterval steps. It then paints in a fixed order: white background, correlation rays,
 * standard-deviation arcs, centred-RMSD arcs around entry 0, axes, point symbols, titles, the
 * curved correlation title from DrawCurvedText, and an optional legend. The Stdev, Correl, Name
 * and Symbols arrays are read with a shared index, and entry 0 serves as the reference point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace EVRALIX.Common.Numerical
{
    /// <summary>
    /// Taylor Map
    /// </summary>
    public class TaylorDiagram
    {

        /// <summary>
        /// Drawing Taylor Map
        /// </summary>
        public static void DrawTaylorDiagram(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            // Both arguments are used throughout, so a missing one draws nothing, not even the
            // background.
            if (stats == null || settings == null)
                return;
            double minR = stats.GetMinR();
            // A value of exactly zero still selects the quarter-circle layout.
            if (minR >= 0)
                DrawTaylorDiagram1(g, rec, stats, settings);
            else
                DrawTaylorDiagram2(g, rec, stats, settings);
        }

        /// <summary>
        /// Drawing Taylor Map
        /// </summary>
        public static void DrawTaylorDiagram1(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            // At least two entries are required: entry 0 is the reference, and the rest are
            // compared against it.
            if (stats.Count < 2)
                return;
            // These correlation values become rays of the quarter circle. The 0.95 and 0.99
            // entries crowd the ray at 1.0 so that high correlations can be told apart.
            double[] CorrelGrid = new double[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 0.95, 0.99, 1.0 };

            //Configure the positional relationship between data range and Taylor diagram
            int centerX = 0;
            int centerZ = 0;
            int radius = 0;
            int margin = 50;
            int width = rec.Width, height = rec.Height;
            // The names are crossed: w is the usable height and h is the usable width. A quarter
            // circle needs a square, so the smaller one becomes the radius.
            int w = height - 2 * margin;
            int h = width - 2 * margin;
            // Example: a 600x400 rectangle gives w=300 and h=500, so radius=300, centerX=150 and
            // centerZ=350. The arc then spans x 150..450 and y 50..350, centred horizontally.
            if (h > w)
            {
                radius = w;
                centerX = (width - radius) / 2;
                centerZ = height - margin;
            }
            else
            {
                radius = h;
                // This branch keeps the top of the quarter circle at the margin, matching the
                // correlation box.
                centerZ = margin + radius;
                centerX = margin;
            }
            // A rectangle no larger than twice the margin in either direction leaves no room, so
            // nothing is drawn.
            if (radius <= 0)
                return;
            // Because both maxima start at zero, they are never negative, which keeps GetInterval
            // on its non-negative path.
            double maxStdev = 0;
            double maxCRMSD = 0;
            //Calculate the maximum value of the data
            for (int i = 0; i < stats.Count; i++)
            {
                if (maxStdev < stats.Stdev[i])
                    maxStdev = stats.Stdev[i];
                if (maxCRMSD < stats.CRMSD[i])
                    maxCRMSD = stats.CRMSD[i];
            }
            //Set up a grid
            double interval = GetInterval(maxStdev);
            // This rounds up to a whole number of intervals. Example: 3.7 gets interval 0.5;
            // 7.4+0.5=7.9 rounds to 8, so the outer arc is at 4.0. Math.Round rounds halves to the
            // even neighbour, so an exact 4.0 with interval 1 stays 4, while 5.0 becomes 6.
            int num = (int)Math.Round(maxStdev / interval + 0.5);
            maxStdev = num * interval;
            double rad2deg = 180 / Math.PI;
            // c is pixels per unit of standard deviation. Every radial distance below is a data
            // value times c.
            double c = radius / maxStdev;
            float d = 4, maxTextWidth = 0, maxTextHeight = 0, maxCorrelGridWidth = 0, sy;
            float symbolOffset = settings.SymbolSize / 2;
            Font numberFont = settings.NumberFont;
            //The Correlation Bounding Box
            Rectangle correlBox = new Rectangle(centerX, margin, radius, radius);

            g.SmoothingMode = SmoothingMode.HighQuality;
            // Clear paints the whole drawing surface, not only rec.
            g.Clear(Color.White);

            //Correlation Grid Lines
            Pen pen = settings.CorrelGridLine;
            for (int i = 0; i < CorrelGrid.Length; i++)
            {
                // The angle from the horizontal axis is the arccosine of the correlation, so 1.0
                // lies on the horizontal axis and 0 on the vertical one. Screen y grows downward,
                // which is why sin is subtracted from centerZ.
                double t = Math.Acos(CorrelGrid[i]);
                double v = Math.Cos(t), w1 = Math.Sin(t);
                float sx = (float)(centerX + radius * v);
                sy = (float)(centerZ - radius * w1);
                //Correlation Grid Lines
                g.DrawLine(pen, centerX, centerZ, sx, sy);
                // Only 0.95 and 0.99 fall inside the two-decimal band; every other grid value
                // prints with one decimal.
                string text = string.Format(CorrelGrid[i] < 0.95 || CorrelGrid[i] > 0.99 ? "{0:F1}" : "{0:F2}", CorrelGrid[i]);
                SizeF size = g.MeasureString(text, numberFont);

                //Grid words
                sx = (float)(centerX + (radius + d) * v);
                sy = (float)(centerZ - (radius + d) * w1);
                // The label is placed d pixels outside the arc and rotated by the ray's angle, so
                // it reads outward along the ray. The transform is reset before the next ray.
                g.TranslateTransform(sx, sy);
                g.RotateTransform((float)(-rad2deg * t));
                g.DrawString(text, numberFont, Brushes.Black, 0, -size.Height / 2);
                g.ResetTransform();
                if (maxCorrelGridWidth < size.Width)
                    maxCorrelGridWidth = size.Width;
            }

            //Standard deviation grid lines
            pen = settings.StdGridLine;
            // Each arc is labelled twice: left of the vertical axis, and below the horizontal
            // axis. The widest and tallest labels are kept to place the axis titles clear of them.
            for (double stdev = 0; stdev <= maxStdev; stdev += interval)
            {
                sy = (float)(stdev * c);
                if (stdev > 0)
                    g.DrawArc(pen, centerX - sy, centerZ - sy, 2 * sy, 2 * sy, -90, 90);

                string text = string.Format("{0}", stdev);
                SizeF size = g.MeasureString(text, numberFont);
                g.DrawString(text, numberFont, Brushes.Black, centerX - d - size.Width, centerZ - sy - size.Height / 2);
                g.DrawString(text, numberFont, Brushes.Black, centerX + sy - size.Width / 2, centerZ + d);
                if (maxTextWidth < size.Width)
                    maxTextWidth = size.Width;
                if (maxTextHeight < size.Height)
                    maxTextHeight = size.Height;
            }

            //Center RMSD Grid Lines
            pen = settings.CRMSDGridLine;
            // Clipping to the intersection of the outer circle and correlBox keeps the RMSD arcs,
            // which are centred off-origin, inside the quarter circle.
            SolidBrush crmsdBrush = new SolidBrush(pen.Color);
            var gp = new GraphicsPath();
            gp.AddEllipse(new Rectangle(centerX - radius, centerZ - radius, 2 * radius, 2 * radius));
            var rg = new Region(gp);
            rg.Intersect(correlBox);
            g.Clip = rg;

            // t1 is the angle, seen from the reference point, toward the top of the
            // standard-deviation axis. RMSD labels are laid along that line.
            double t1 = Math.Atan2(maxStdev, stats.Stdev[0]), v1 = Math.Cos(t1), w2 = Math.Sin(t1);
            // Converted to degrees and taken from 90, this angle is the rotation that makes each
            // label tangent to its arc. Example: t1=90° gives no rotation, because the label then
            // sits straight above the reference point.
            t1 = 90 - rad2deg * t1;
            // The reference point is entry 0 on the horizontal axis. The RMSD arcs are circles
            // around it.
            float x0 = (float)(centerX + stats.Stdev[0] * c), y0 = centerZ;
            for (double r = 0; r <= maxStdev; r += interval)
            {
                sy = (float)(r * c);
                if (r > 0)
                {
                    //The Central RMSD Grid
                    g.DrawArc(pen, x0 - sy, y0 - sy, 2 * sy, 2 * sy, -180, 180);

                    string text = string.Format("{0}", r);
                    SizeF size = g.MeasureString(text, numberFont);
                    float sx = (float)(x0 - (sy + d) * v1);
                    sy = (float)(y0 - (sy + d) * w2);
                    g.TranslateTransform(sx, sy);
                    g.RotateTransform((float)(-t1));
                    g.DrawString(text, numberFont, crmsdBrush, -size.Width / 2, -size.Height);
                    g.ResetTransform();
                }
            }
            // The clip must be cleared before the axes and symbols are drawn, or anything outside
            // the quarter circle would be cut off.
            g.ResetClip();

            pen = settings.AxisLine;
            // The red arc marks the reference standard deviation, so points on it have the same
            // spread as entry 0.
            sy = (float)(stats.Stdev[0] * c);
            g.DrawArc(Pens.Red, centerX - sy, centerZ - sy, 2 * sy, 2 * sy, -90, 90);
            g.DrawArc(pen, centerX - radius, centerZ - radius, 2 * radius, 2 * radius, -90, 90);
            g.DrawLine(pen, centerX, centerZ, centerX, margin);
            g.DrawLine(pen, centerX, centerZ, centerX + radius, centerZ);

            //Point symbol
            numberFont = settings.LabelFont;
            for (int i = 0; i < stats.Count; i++)
            {
                // Each point is placed by polar coordinates: angle from its correlation, radius
                // from its standard deviation. Correlations outside -1..1 make Acos return NaN.
                double t2 = Math.Acos(stats.Correl[i]);
                sy = (float)(stats.Stdev[i] * c);
                float x = (float)(centerX + sy * Math.Cos(t2));
                float y = (float)(centerZ - sy * Math.Sin(t2));
                stats.Symbols[i].DrawGDI(g, x, y);
                if (settings.ShowLabels)
                {
                    string text = stats.Name[i];
                    SizeF size = g.MeasureString(text, numberFont);
                    // The name sits up and to the right of the symbol, offset by d.
                    g.DrawString(text, numberFont, Brushes.Black, x + d, y - d - size.Height);
                }
            }

            //标题
            numberFont = settings.TitleFont;

            //标准差标题
            string title = settings.StdTitle;
            SizeF size1 = g.MeasureString(title, numberFont);
            // This title goes below the horizontal axis labels, centred on the radius.
            g.DrawString(title, numberFont, Brushes.Black, centerX + (radius - size1.Width) / 2f, centerZ + 2 * d + maxTextHeight);

            // The same title is rotated 270 degrees so it reads bottom-to-top, left of the
            // vertical axis labels and halfway up.
            g.TranslateTransform(centerX - 2 * d - maxTextWidth, centerZ - radius / 2);
            g.RotateTransform(270);
            g.DrawString(title, numberFont, Brushes.Black, -size1.Width / 2, -size1.Height);
            g.ResetTransform();

            //相关性标题
            numberFont = settings.CorrelFont; ;
            title = settings.CorrelTitle;
            // Placing the curved title past the widest correlation label keeps it from overlapping
            // the rotated numbers.
            double distance = radius + d + maxCorrelGridWidth;
            // DrawCurvedText measures angles clockwise from straight up, so π/4 centres the title
            // on the middle of the quarter arc.
            double textRadian = Math.PI / 4;
            DrawCurvedText(g, title, numberFont, Brushes.Black, new Point(centerX, centerZ), (float)distance, (float)textRadian);
            if (settings.ShowLegend)
                DrawLegend(g, rec, stats, settings);
        }

        public static void DrawTaylorDiagram2(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            if (stats.Count < 2)
                return;
            double[] rCorrelGrids = new double[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 0.95, 0.99, 1.0 };
            int n = rCorrelGrids.Length;
            // The grid is mirrored around zero for negative correlations. Example: n=13 gives 25
            // slots; slot 12 is 0, slot 13 is 0.1 and slot 11 is -0.1.
            double[] CorrelGrid = new double[2 * (n - 1) + 1];
            for (int i = 0; i < rCorrelGrids.Length; i++)
            {
                CorrelGrid[n - 1 + i] = rCorrelGrids[i];
                CorrelGrid[n - 1 - i] = -rCorrelGrids[i];
            }

            int centerX = 0;
            int centerZ = 0;
            int radius = 0;
            int margin = 50;
            int width = rec.Width, height = rec.Height;
            int w = height - 2 * margin;
            int h = width - 2 * margin;
            // A half circle needs twice its radius in width, so the width is compared with twice
            // the height.
            if (h > 2 * w)
            {
                radius = w;
                centerX = width / 2;
                centerZ = height - margin;
            }
            else
            {
                radius = h / 2;
                // Example: a 600x400 rectangle gives radius=250, centerX=300 and
                // centerZ=400-75=325. The half circle spans y 75..325, centred vertically.
                centerZ = height - (height - radius) / 2;
                centerX = margin + radius;
            }
            if (radius <= 0)
                return;
            double maxStdev = 0;
            double maxCRMSD = 0;
            for (int i = 0; i < stats.Count; i++)
            {
                if (maxStdev < stats.Stdev[i])
                    maxStdev = stats.Stdev[i];
                if (maxCRMSD < stats.CRMSD[i])
                    maxCRMSD = stats.CRMSD[i];
            }
            // Rounds up to a whole number of intervals so the outer arc lies on a grid line. The
            // grid loops below step by the same interval.
            double interval = GetInterval(maxStdev);
            // This is the same rounding rule as in the quarter-circle layout.
            maxStdev = (int)Math.Round(maxStdev / interval + 0.5) * interval;
            maxCRMSD = 10 * Math.Floor(0.1 * maxCRMSD + 0.5);
            double rad2deg = 180 / Math.PI;
            double c = radius / maxStdev;
            float d = 4, maxTextWidth = 0, maxTextHeight = 0, maxCorrelGridWidth = 0, sy, sx;
            float symbolOffset = settings.SymbolSize / 2;
            Font numberFont = settings.NumberFont;
            // The box covers only the upper half of the circle, because the clipped RMSD arcs must
            // stay above the horizontal axis.
            Rectangle correlBox = new Rectangle(centerX - radius, centerZ - radius, 2 * radius, radius);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.Clear(Color.White);
            Pen pen = settings.CorrelGridLine;
            for (int i = 0; i < CorrelGrid.Length; i++)
            {
                double t = Math.Acos(CorrelGrid[i]);
                double v = Math.Cos(t), w1 = Math.Sin(t);
                sx = (float)(centerX + radius * v);
                sy = (float)(centerZ - radius * w1);
                g.DrawLine(pen, centerX, centerZ, sx, sy);
                string text = string.Format(Math.Abs(CorrelGrid[i]) < 0.95 || Math.Abs(CorrelGrid[i]) > 0.99 ? "{0:F1}" : "{0:F2}", CorrelGrid[i]);
                SizeF size = g.MeasureString(text, numberFont);
                // Labels on the left side, including 0, are flipped by 180 degrees so they read
                // upright. The anchor is pushed out by the text width, so the text ends d pixels
                // outside the arc. Example: -1.0 gets no rotation and ends just left of the arc.
                if (CorrelGrid[i] > 0)
                {
                    sx = (float)(centerX + (radius + d) * v);
                    sy = (float)(centerZ - (radius + d) * w1);
                    g.TranslateTransform(sx, sy);
                    g.RotateTransform((float)(-rad2deg * t));
                    g.DrawString(text, numberFont, Brushes.Black, 0, -size.Height / 2);
                }
                else
                {
                    sx = (float)(centerX + (radius + d + size.Width) * v);
                    sy = (float)(centerZ - (radius + d + size.Width) * w1);
                    g.TranslateTransform(sx, sy);
                    g.RotateTransform((float)(180 - rad2deg * t));
                    g.DrawString(text, numberFont, Brushes.Black, 0, -size.Height / 2);
                }
                g.ResetTransform();
                if (maxCorrelGridWidth < size.Width)
                    maxCorrelGridWidth = size.Width;
            }

            pen = settings.StdGridLine;
            // The arcs cover the upper half circle, and each label is drawn below the axis on both
            // sides of the centre.
            for (double stdev = 0; stdev <= maxStdev; stdev += interval)
            {
                sy = (float)(stdev * c);
                if (stdev > 0)
                    g.DrawArc(pen, centerX - sy, centerZ - sy, 2 * sy, 2 * sy, -180, 180);

                string text = string.Format("{0}", stdev);
                SizeF size = g.MeasureString(text, numberFont);
                g.DrawString(text, numberFont, Brushes.Black, centerX + sy - size.Width / 2, centerZ + d);
                g.DrawString(text, numberFont, Brushes.Black, centerX - sy - size.Width / 2, centerZ + d);
                if (maxTextWidth < size.Width)
                    maxTextWidth = size.Width;
                if (maxTextHeight < size.Height)
                    maxTextHeight = size.Height;
            }
            pen = settings.CRMSDGridLine;
            SolidBrush crmsdBrush = new SolidBrush(pen.Color);
            var gp = new GraphicsPath();
            gp.AddEllipse(new Rectangle(centerX - radius, centerZ - radius, 2 * radius, 2 * radius));
            var rg = new Region(gp);
            rg.Intersect(correlBox);
            g.Clip = rg;

            // The RMSD label direction is fixed at 30 degrees above the leftward axis rather than
            // computed from the data.
            double t1 = 0.5 * Math.PI / 3, v1 = Math.Cos(t1), w2 = Math.Sin(t1);
            t1 = 90 - rad2deg * t1;
            float x0 = (float)(centerX + stats.Stdev[0] * c), y0 = centerZ;
            // Arcs run to twice maxStdev because the far left edge can lie up to the reference
            // deviation plus maxStdev away from the reference point.
            for (double r = 0; r <= 2 * maxStdev; r += interval)
            {
                sy = (float)(r * c);
                if (r > 0)
                {
                    g.DrawArc(pen, x0 - sy, y0 - sy, 2 * sy, 2 * sy, -180, 180);
                    string text = string.Format("{0}", r);
                    SizeF size = g.MeasureString(text, numberFont);

                    sx = (float)(x0 - (sy + d) * v1);
                    sy = (float)(y0 - (sy + d) * w2);
                    g.TranslateTransform(sx, sy);
                    g.RotateTransform((float)(-t1));
                    g.DrawString(text, numberFont, crmsdBrush, -size.Width / 2, -size.Height);
                    g.ResetTransform();
                }
            }
            g.ResetClip();
            sy = (float)(stats.Stdev[0] * c);
            g.DrawArc(Pens.Red, centerX - sy, centerZ - sy, 2 * sy, 2 * sy, -180, 180);
            // This layout draws its axes with a fixed black pen instead of settings.AxisLine.
            pen = new Pen(Color.Black, 1.5f);
            g.DrawArc(pen, centerX - radius, centerZ - radius, 2 * radius, 2 * radius, -180, 180);
            g.DrawLine(pen, centerX, centerZ, centerX, centerZ - radius);
            g.DrawLine(pen, centerX - radius, centerZ, centerX + radius, centerZ);
            for (int i = 0; i < stats.Count; i++)
            {
                double t2 = Math.Acos(stats.Correl[i]);
                sy = (float)(stats.Stdev[i] * c);
                float x = (float)(centerX + sy * Math.Cos(t2));
                float y = (float)(centerZ - sy * Math.Sin(t2));
                stats.Symbols[i].DrawGDI(g, x, y);
            }
            // Only the reference point is labelled here, and it uses NumberFont, which is still
            // current at this line.
            string label = "Observation";
            SizeF labelSize = g.MeasureString(label, numberFont);
            g.DrawString(label, numberFont, Brushes.Black, x0 + d, y0 - d - labelSize.Height);

            //标准差标题
            numberFont = settings.TitleFont;
            string title = "Standard Deviation";
            SizeF size1 = g.MeasureString(title, numberFont);
            // The title is centred under the middle of the half circle, below the tallest axis
            // label.
            g.DrawString(title, numberFont, Brushes.Black, centerX - size1.Width / 2f, centerZ + 2 * d + maxTextHeight);

            //相关性标题
            title = "Correlation Coefficient";
            numberFont = settings.CorrelFont;
            // An angle of zero is straight up, the middle of the half arc.
            double radian = 0;
            DrawCurvedText(g, title, numberFont, Brushes.Black, new Point(centerX, centerZ), (float)(radius + d + maxCorrelGridWidth), (float)radian);
            if (settings.ShowLegend)
                DrawLegend(g, rec, stats, settings);
        }

        private static void DrawLegend(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            float d = settings.LegendGap;
            // The legend is anchored at the top-right corner of rec, inset by LegendMargin.
            float legendX = rec.Right - settings.LegendMargin;
            float legendY = rec.Top + settings.LegendMargin + d;
            float symbolHalf = settings.SymbolSize / 2;
            float legendMaxWidth = 0, legendHeight = d;
            SizeF size;
            Font font = settings.LegendFont;
            for (int i = 0; i < stats.Count; i++)
            {
                size = g.MeasureString(stats.Name[i], font);
                if (legendMaxWidth < size.Width)
                    legendMaxWidth = size.Width;
                legendHeight += size.Height + d;
            }
            // Each row is as wide as the longest name plus one symbol width and a gap on each
            // side. Subtracting that total from the right edge aligns every row's symbol in one
            // column.
            legendMaxWidth += 2 * d + 2 * symbolHalf;
            legendY = rec.Top + settings.LegendMargin + d;
            float x1 = legendX - legendMaxWidth;
            float y1 = legendY + d;
            for (int i = 0; i < stats.Count; i++)
            {
                size = g.MeasureString(stats.Name[i], font);
                stats.Symbols[i].DrawGDI(g, x1, y1);
                // The name starts one symbol width plus d to the right of the symbol and is
                // centred vertically on the symbol's y.
                g.DrawString(stats.Name[i], font, Brushes.Black, x1 + 2 * symbolHalf + d, y1 - size.Height / 2);
                y1 += size.Height + d;
            }
        }

        /// <summary>
        /// Lays text along a circle, one character at a time. Angles are radians measured clockwise
        /// from straight up, and the text is centred on radiansToTextCentre. Each character is
        /// rotated to stand outward on the arc.
        /// </summary>
        public static void DrawCurvedText(System.Drawing.Graphics graphics, string text, Font font, Brush brush, Point centre, float distanceFromCentreToBaseOfText, float radiansToTextCentre)
        {
            //计算圆的周长.  
            float circumference = 2 * (float)Math.PI * distanceFromCentreToBaseOfText;

            //获取字体中每个字符的大小.  
            float[] characterWidths = GetCharacterWidths(graphics, text, font).ToArray();

            float height = graphics.MeasureString(text, font).Height;

            // textWidth / circumference is the fraction of the full circle the text covers. Half
            // that span, π times the fraction, is taken back from the centre angle. Example:
            // distance 300 gives a circumference near 1885; a text width of 377 is 0.2 of it,
            // spanning 72°, so the first character starts 36° before the centre.
            float textWidth = characterWidths.Sum();

            // 以弧度计算文本的角度大小  
            float textWidthAsRadians = textWidth / circumference;

            // 计算文本起始的弧度角度  
            float radiansToFirstCharacter = radiansToTextCentre - (float)Math.PI * textWidthAsRadians;

            //This loop will draw each character at a time.  
            for (int i = 0; i < text.Length; i++)
            {
                char charToDraw = text[i];

                // Sin gives x and minus cos gives y, which measures clockwise from the top in
                // screen coordinates.
                float x = (float)(distanceFromCentreToBaseOfText * Math.Sin(radiansToFirstCharacter));
                float y = -(float)(distanceFromCentreToBaseOfText * Math.Cos(radiansToFirstCharacter));

                using (GraphicsPath characterPath = new GraphicsPath())
                {
                    //Add the character to the path at (0, 0)  
                    characterPath.AddString(
                        charToDraw.ToString(),
                        font.FontFamily,
                        (int)font.Style,
                        font.Size,
                        Point.Empty,
                        StringFormat.GenericTypographic);

                    // The bounds give the glyph width used to centre the character on its spot on
                    // the arc.
                    RectangleF pathBounds = characterPath.GetBounds();
                    Matrix transformMatrix = new Matrix();

                    // move the text to a position relative to the center of the Circle.  
                    transformMatrix.Translate(centre.X + x, centre.Y + y);

                    // Rotate the text  
                    float rotationAngle = (float)(radiansToFirstCharacter * 180 / Math.PI);

                    transformMatrix.Rotate(rotationAngle);

                    // Matrix operations prepend by default, so this shift applies first. It
                    // centres the glyph horizontally and lifts it by the line height so it sits
                    // outside the circle; the rotation and move to the arc position follow.
                    transformMatrix.Translate(-pathBounds.Width / 2, -height);
                    characterPath.Transform(transformMatrix);

                    //Draw the character.  
                    graphics.FillPath(brush, characterPath);
                }

                // Character centres are spaced by the average of two neighbouring widths, turned
                // into an angle through the circumference. There is no step after the last
                // character.
                if (i != text.Length - 1)
                {
                    //move radiansToNextCharacter  
                    float w = (characterWidths[i] + characterWidths[i + 1]) / 2;

                    // Convert it to Radians.  
                    float widthRadians = w / circumference;
                    radiansToFirstCharacter += (float)(widthRadians * 2 * Math.PI);
                }
            }
        }
        /// <summary>
        /// Spaces are measured with the default format and every width is scaled by spaceFactor,
        /// which tightens the spacing of the curved text.
        /// </summary>
        private static IEnumerable<float> GetCharacterWidths(System.Drawing.Graphics graphics, string text, Font font, float spaceFactor = 0.8f)
        {
            // Use the width of a space character for the unusual characters  
            // that GraphicsPath.AddString doesn't like
            float spaceLength = graphics.MeasureString(" ", font, Point.Empty, StringFormat.GenericDefault).Width;

            // The query is deferred; DrawCurvedText runs it once through ToArray before summing
            // and indexing.
            return
            from char c in text
            select c == ' '
                ? spaceFactor * spaceLength
                : spaceFactor * graphics.MeasureString(c.ToString(), font, Point.Empty, StringFormat.GenericTypographic).Width;

        }

        /// <summary>
        /// Chooses a grid step for the standard-deviation and RMSD axes by normalising the range
        /// into 1..10 and picking half, one or two times that decade.
        /// </summary>
        private static double GetInterval(double range)
        {
            double interval = 1;
            // Zero would never leave the first loop, so it returns early with an interval of 1.
            if (range == 0)
                return interval;
            // Example: 0.08 becomes 8 with interval 0.1. Because 8 is above 6, the result is 0.2.
            while (range < 1)
            {
                interval *= 0.1;
                range *= 10;
            }
            while (range > 10)
            {
                interval *= 10;
                range *= 0.1;
            }
            // A mantissa below 4 halves the decade and one above 6 doubles it. Example: 3.7
            // returns 0.5, and 45 becomes 4.5 with interval 10 and returns 10.
            if (range < 4)
                return interval * 0.5;
            if (range > 6)
                return interval * 2;
            return interval * 1.0;
        }
    }
}
