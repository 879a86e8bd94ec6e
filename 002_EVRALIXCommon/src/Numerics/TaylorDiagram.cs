/*
 * Draws a Taylor diagram with GDI+: each entry becomes a point at distance Stdev and angle
 * acos(Correl) from the origin, over grids of standard-deviation arcs, correlation rays and
 * centred RMS difference circles. TaylorStats holds parallel per-entry arrays, and entry 0 is
 * treated as the observation: its standard deviation sets the red arc and the centre of the RMS
 * circles. TaylorDiagramSettings supplies the pens, fonts, titles and legend spacing.
 * DrawTaylorDiagram picks a quarter-disc layout when no correlation is negative and a half-disc
 * layout otherwise; both clear the surface, draw the grids, points and titles, then optionally the
 * legend. Arrays must be sized through SetSize or Count, and every Symbols entry filled, before
 * drawing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using EVRALIX.Common.Geometry;
using System.Drawing.Imaging;

namespace EVRALIX.Common.Numerics
{
    public class TaylorStats
    {
        //先检查size是否符合要求，防止未知的数组大小
        protected int m_count = 0;
        /// <summary>
        /// Name, Mean, Stdev, CRMSD, Correl and Symbols are parallel arrays indexed by entry;
        /// SetSize replaces all of them at once, so fill them only after sizing.
        /// </summary>
        public string[] Name { get; set; }
        public double[] Mean { get; set; }
        public double[] Stdev { get; set; }
        public double[] CRMSD { get; set; }
        public double[] Correl { get; set; }
        public SymbolObject[] Symbols { get; set; }
        /// <summary>
        /// Setting Count reallocates every array through SetSize and discards existing values; zero
        /// or a negative value is ignored and Count keeps its old value.
        /// </summary>
        public int Count
        {
            get
            {
                return m_count;
            }
            set
            {
                SetSize(value);
            }
        }


        public void SetSize(int size)
        {
            // Non-positive sizes leave both the count and the current arrays untouched.
            if (size <= 0 ) return;
            m_count = size;
            Name = new string[size];
            Mean = new double[size];
            Stdev = new double[size];
            Correl = new double[size];
            CRMSD = new double[size];
            // Symbols entries start out null; both layouts and the legend call DrawGDI on each
            // one, so callers must assign every entry.
            Symbols = new SymbolObject[size];
        }
        /// <summary>
        /// Starts from 1 rather than from the first element, so the result never exceeds 1 and an
        /// empty set returns 1; DrawTaylorDiagram only looks at its sign.
        /// </summary>
        public double GetMinR()
        {
            double minR = 1;
            for (int k = 0; k < m_count; k++)
            {
                if (minR > Correl[k])
                {
                    minR = Correl[k];
                }
            }
            return minR;
        }
    }


    public class TaylorDiagramSettings
    {
        public double StdInterval { get; set; }  //标准差的间隔
        public double CRMSDInterval { get; set; }  //RMSD的间隔
        public Pen AxisLine { get; set; }
        public Pen StdGridLine { get; set; }
        public Pen CorrelGridLine { get; set; }
        public Pen CRMSDGridLine { get; set; }
        public Font NumberFont { get; set; }
        public Font TitleFont { get; set; }
        public Font CorrelFont { get; set; }
        public Font LegendFont { get; set; }
        public Font LabelFont { get; set; }
        public string StdTitle { get; set; }
        public string CorrelTitle { get; set; }
        public float SymbolSize { get; set; }
        public float LegendMargin { get; set; }
        public float LegendGap { get; set; }
        public bool ShowLabels { get; set; }
        public bool ShowLegend { get; set; }

        /// <summary>
        /// Defaults give silver correlation and standard-deviation grids, green RMS circles, Arial
        /// text, 10-pixel symbols and a legend inset 30 pixels from the top-right corner of rec.
        /// </summary>
        public TaylorDiagramSettings()
        {
            StdInterval = 10;
            CRMSDInterval = 10;
            SymbolSize = 10;
            LegendMargin = 30;
            LegendGap = 2;
            AxisLine = new Pen(Color.Black, 1.5f);
            CorrelGridLine = new Pen(Color.Silver);
            StdGridLine = new Pen(Color.Silver);
            CRMSDGridLine = new Pen(Color.Green);
            NumberFont = new Font("Arial", 10);
            TitleFont = new Font("Arial", 10, FontStyle.Bold);
            CorrelFont = new Font("Arial", 14, FontStyle.Bold);
            LegendFont = new Font("Arial", 10);
            LabelFont = new Font("Arial", 10);
            StdTitle = "Standard Deviation";
            CorrelTitle = "Correlation Coefficient";
            ShowLabels = true;
            ShowLegend = true;
        }
    }


    public class TaylorDiagram
    {
        /// <summary>
        /// Any negative correlation needs the left half of the disc, so the half-disc variant is
        /// used; otherwise the quarter-disc one.
        /// </summary>
        public static void DrawTaylorDiagram(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            if (stats == null || settings == null) return;
            double minR = stats.GetMinR();
            if (minR < 0)
            {
                DrawTaylorDiagram2(g, rec, stats, settings);
            }
            else
            {
                DrawTaylorDiagram1(g, rec, stats, settings);
            }
        }      
        public static void DrawTaylorDiagram1(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            // Fewer than two entries draws nothing and leaves the surface untouched.
            if (stats.Count < 2) return;
            //设置相关系数
            double[] xlev = new double[13] { 0.0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 0.95, 0.99, 1.00 };

            int cy = 0, cx = 0, radius = 0;
            int edge = 50;  //设置距离边界距离
            int wndWide = rec.Width;
            int wndHeight = rec.Height;
            int ymax = wndHeight - 2 * edge;
            int xmax = wndWide - 2 * edge;
            // Positions use only rec's width and height, measured from the graphics origin. For
            // 800x600, ymax is 500 and xmax 700, so radius is 500, cx = 150 and cy = 550, centring
            // the quadrant horizontally; for 400x600 the else branch gives radius 300, cx = 50, cy
            // = 350.
            if (xmax > ymax)
            {
                radius = ymax;
                cx = (wndWide - radius) / 2;
                cy = wndHeight - edge;
            }
            else
            {
                radius = xmax;
                cy = edge + radius;
                cx = edge;
            }
            // A rec 100 pixels or less in width or height leaves no room, so nothing is drawn.
            if (radius <= 0) return;
            //////////////////////////////////////////////////////////////////////
            //在graphic界面下画图      

            //首先，计算标准差和坐标轴最大值              
            double rmsmax = 0;
            double curmax = 0;
            int i;
            for (i = 0; i < stats.Count; i++)
            {
                if (rmsmax < stats.Stdev[i])
                {
                    rmsmax = stats.Stdev[i];
                }
                if (curmax < stats.CRMSD[i])
                {
                    curmax = stats.CRMSD[i];
                }
            }
            // rmsmax starts at 0 and only grows, so GetInterval never receives a negative range.
            double intv = GetInterval(rmsmax);  //标准差的间隔
            // Math.Round rounds halves to even, so an exact multiple may stay or gain a step: 23.4
            // with interval 5 gives round(5.18) = 5, axis 25; 20 gives round(4.5) = 4, axis 20; 15
            // gives round(3.5) = 4, axis 20.
            int rint = (int)Math.Round(rmsmax / intv + 0.5);  //标准差的间隔个数
            rmsmax = rint * intv;  //圆的半径对应的标准差

            //////////////////////////////////////////////////////////////////////
            //准备工作
            double r1, cs, sn;
            double rad2Deg = 180 / Math.PI;
            double scl = radius / rmsmax;  //圆的半径长度和标准差的比值，也是相关度为1时点离原点的距离和sdv

            float eps = 4;
            float deltax = 0;
            float deltay = 0;
            float maxCorrelLenth = 0;
            float cyp = settings.SymbolSize / 2;
            Font ft = settings.NumberFont;
            // Square bounding the quarter disc: in both layouts cy - radius equals edge, so its
            // top-left corner is (cx, edge).
            Rectangle crec = new Rectangle(cx, edge, radius, radius);
            //////////////////////////////////////////////////////////////////////

            //设置相关系数
            //画相关系数轴
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.Clear(System.Drawing.Color.White);
            Pen correlPN = settings.CorrelGridLine;
            // Each ray leaves the origin at angle acos(level) above the horizontal axis, so its
            // end lies at horizontal offset radius*level; level 0 is the vertical axis and 1 the
            // horizontal axis.
            for (i = 0; i < xlev.Length; i++)
            {
                r1 = Math.Acos(xlev[i]);
                cs = Math.Cos(r1);
                sn = Math.Sin(r1);
                deltax = cx + (float)(radius * cs);
                deltay = cy - (float)(radius * sn);
                g.DrawLine(correlPN, cx, cy, deltax, deltay);

                // Only 0.95 and 0.99 need two decimals; every other level prints with one.
                string strlev = string.Format(xlev[i] >= 0.95 && xlev[i] <= 0.99 ? "{0:F2}" : "{0:F1}", xlev[i]);
                SizeF sizlev = g.MeasureString(strlev, ft);
                deltax = cx + (float)((radius + eps) * cs);
                deltay = cy - (float)((radius + eps) * sn);
                // The origin moves to just beyond the outer arc and the axes turn
                // counter-clockwise by the ray angle, so each label reads outward along its ray,
                // vertically centred on it.
                g.TranslateTransform(deltax, deltay);
                g.RotateTransform(-(float)(rad2Deg * r1));
                g.DrawString(strlev, ft, Brushes.Black, 0, -sizlev.Height / 2);
                g.ResetTransform();
                if (maxCorrelLenth < sizlev.Width)
                {
                    maxCorrelLenth = sizlev.Width;
                }
            }

            //设置标准差
            float maxStdLenth = 0;
            float maxStdHeight = 0;
            double dist = 0;
            Pen stdPN = settings.StdGridLine;
            // Arcs and labels step by intv from 0 up to rmsmax inclusive; the 0 step only places
            // the origin labels.
            while (dist <= rmsmax)
            {
                float radTmp = (float)(dist * scl);
                if (dist > 0)
                {
                    // Start -90 with sweep 90 runs clockwise from straight up to the right, the
                    // quarter inside the diagram.
                    g.DrawArc(stdPN, cx - radTmp, cy - radTmp, 2 * radTmp, 2 * radTmp, -90, 90);
                }
                string distText = String.Format("{0}", dist);
                SizeF disSize = g.MeasureString(distText, ft);
                // Each value is labelled twice, left of the vertical axis at its height and below
                // the horizontal axis at its distance.
                g.DrawString(distText, ft, Brushes.Black, cx - eps - disSize.Width, cy - radTmp - disSize.Height / 2);  //垂向标记               
                g.DrawString(distText, ft, Brushes.Black, cx + radTmp - disSize.Width / 2, cy + eps);  //水平标记               
                if (maxStdLenth < disSize.Width)
                {
                    maxStdLenth = disSize.Width;
                }
                if (maxStdHeight < disSize.Height)
                {
                    maxStdHeight = disSize.Height;
                }
                dist += intv;  //盖对应的间隔
            }

            //设置中心CRMSD
            Pen crmsdPN = settings.CRMSDGridLine;
            SolidBrush solidBrush = new SolidBrush(crmsdPN.Color);
            GraphicsPath path = new GraphicsPath();
            // The clip is the disc of the outer radius intersected with the quadrant square, so
            // RMS circles and their labels are cut off at the outer arc and the axes.
            path.AddEllipse(new Rectangle(cx - radius, cy - radius, 2 * radius, 2 * radius));
            System.Drawing.Region eRegion = new System.Drawing.Region(path);
            eRegion.Intersect(crec);//求交集
            g.Clip = eRegion;//裁剪
            // Labels sit along the line from the observation point toward the top of the vertical
            // axis, whose direction makes angle atan2(rmsmax, Stdev[0]) with the negative
            // horizontal; r1 then becomes the rotation in degrees that turns each label tangent to
            // its circle.
            r1 = Math.Atan2(rmsmax, stats.Stdev[0]);  //判别标准差轴在图中的位置  
            cs = Math.Cos(r1);
            sn = Math.Sin(r1);
            r1 = 90 - rad2Deg * r1;
            // The observation point lies on the horizontal axis at its own standard deviation,
            // because its correlation with itself is 1.
            float centx = (float)(cx + stats.Stdev[0] * scl);
            float centy = cy;
            double crmsd = 0;
            while (crmsd <= rmsmax)
            {
                float vk = (float)(crmsd * scl);
                if (crmsd > 0)
                {
                    // Only the upper half of each circle is drawn; the clip trims it further to
                    // the quarter disc.
                    g.DrawArc(crmsdPN, centx - vk, centy - vk, 2 * vk, 2 * vk, -180, 180);
                    string crmsdText = String.Format("{0}", crmsd);
                    SizeF crmsdSize = g.MeasureString(crmsdText, ft);

                    deltax = centx - (float)((vk + eps) * cs);
                    deltay = centy - (float)((vk + eps) * sn);
                    g.TranslateTransform(deltax, deltay);
                    g.RotateTransform(-(float)(r1));
                    g.DrawString(crmsdText, ft, solidBrush, -crmsdSize.Width / 2, -crmsdSize.Height);
                    g.ResetTransform();
                }
                crmsd += intv;
            }
            // The clip must be reset before the axes and points, or anything outside the quarter
            // disc would be hidden.
            g.ResetClip();

            //设置原点
            Pen darkPn = settings.AxisLine;
            float rv2 = (float)(stats.Stdev[0] * scl);
            // Red arc through the observation point, marking its standard deviation.
            g.DrawArc(System.Drawing.Pens.Red, cx - rv2, cy - rv2, 2 * rv2, 2 * rv2, -90, 90);
            g.DrawArc(darkPn, cx - radius, cy - radius, 2 * radius, 2 * radius, -90, 90);
            g.DrawLine(darkPn, cx, cy, cx, edge);
            g.DrawLine(darkPn, cx, cy, cx + radius, cy);
            /////////画真实数据
            ft = settings.LabelFont;
            for (i = 0; i < stats.Count; i++)
            {
                // Correl must lie in [-1, 1], since Math.Acos returns NaN outside it. With scl 20,
                // Stdev 20 and Correl 0.8, rv is 400 and the point lands at cx + 320, cy - 240.
                r1 = Math.Acos(stats.Correl[i]);
                float rv = (float)(stats.Stdev[i] * scl);
                float x = (float)(cx + rv * Math.Cos(r1));
                float y = (float)(cy - rv * Math.Sin(r1));

                stats.Symbols[i].DrawGDI(g, x, y);
                if (settings.ShowLabels)
                {
                    //draw name
                    string str = (stats.Name[i]);
                    SizeF s1 = g.MeasureString(str, ft);
                    g.DrawString(str, ft, Brushes.Black, x + eps, y - eps - s1.Height);
                }
            }

            //单位        
            ft = settings.TitleFont;
            String sstr = settings.StdTitle;
            SizeF ssiz = g.MeasureString(sstr, ft);
            // Horizontal title is centred under the axis, below the tallest tick label.
            g.DrawString(sstr, ft, Brushes.Black, cx + (radius - ssiz.Width) / 2, cy + 2 * eps + maxStdHeight);

            //绕最中心旋转
            g.TranslateTransform(cx - 2 * eps - maxStdLenth, cy - radius / 2);
            g.RotateTransform(270);
            g.DrawString(sstr, ft, Brushes.Black, -ssiz.Width / 2, -ssiz.Height);
            g.ResetTransform();

            //相关系数
            ft = settings.CorrelFont;
            String sst = settings.CorrelTitle;
            // A 45-degree angle, measured clockwise from straight up in DrawCurvedText, centres
            // the curved title over the middle of the quadrant, outside the widest correlation
            // label.
            r1 = 45 * Math.PI / 180;
            DrawCurvedText(g, sst, ft, Brushes.Black, new Point(cx, cy), radius + eps + maxCorrelLenth, (float)r1);

            if (settings.ShowLegend)
            {
                DrawLegend(g, rec, stats, settings);
            }
        }
        public static void DrawTaylorDiagram2(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            if (stats.Count < 2) return;
            //设置相关系数
            double[] xlev = new double[13] { 0.0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 0.95, 0.99, 1.00 };
            //正负都要画
            double[] xlev2 = new double[2 * (xlev.Length - 1) + 1];
            int ind = xlev.Length - 1;
            for (int k = 0; k < xlev.Length; k++)
            {
                xlev2[ind + k] = xlev[k];
                xlev2[ind - k] = -xlev[k];
            }

            int cy = 0, cx = 0, radius = 0;
            int edge = 50;  //设置距离边界距离
            int wndWide = rec.Width;
            int wndHeight = rec.Height;
            int ymax = wndHeight - 2 * edge;
            int xmax = wndWide - 2 * edge;
            // The half disc is twice as wide as tall. For 800x600, xmax 700 is not above 2*500, so
            // radius is 350, cx = 400 and cy = 600 - 125 = 475, centring the half disc in both
            // directions.
            if (xmax > 2 * ymax)
            {
                radius = ymax;
                cx = wndWide / 2;
                cy = wndHeight - edge;
            }
            else
            {
                radius = xmax / 2;
                cy = wndHeight - (wndHeight - radius) / 2;
                cx = edge + radius;
            }
            if (radius <= 0) return;
            //////////////////////////////////////////////////////////////////////
            //在graphic界面下画图      

            //首先，计算标准差和坐标轴最大值              
            double rmsmax = 0;
            double curmax = 0;
            int i;
            for (i = 0; i < stats.Count; i++)
            {
                if (rmsmax < stats.Stdev[i])
                {
                    rmsmax = stats.Stdev[i];
                }
                if (curmax < stats.CRMSD[i])
                {
                    curmax = stats.CRMSD[i];
                }
            }

            // Rounds up to a multiple of 10, at least 10. 23.4 becomes 30 and 26 becomes 30, so
            // every point lies within the outer arc.
            rmsmax = Math.Max(10, 10 * Math.Ceiling(rmsmax * 0.1));  //标准差的：就是最大值 和 间隔缺省值10
            curmax = 10 * Math.Floor(curmax * 0.1 + 0.5);  //CRMS的：同上

            //////////////////////////////////////////////////////////////////////
            //准备工作
            double r1, cs, sn;
            double rad2Deg = 180 / Math.PI;
            double scl = radius / rmsmax;  //圆的半径长度和标准差的比值，也是相关度为1时点离原点的距离和sdv

            float eps = 4;
            float deltax = 0;
            float deltay = 0;
            float maxCorrelLenth = 0;
            float cyp = settings.SymbolSize / 2;
            Font ft = settings.NumberFont;
            // Rectangle bounding the upper half disc; intersected with the circle below, it clips
            // to the half disc.
            Rectangle crec = new Rectangle(cx - radius, cy - radius, 2 * radius, radius);
            //////////////////////////////////////////////////////////////////////

            //画相关系数轴
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.Clear(System.Drawing.Color.White);
            Pen correlPN = settings.CorrelGridLine;
            for (i = 0; i < xlev2.Length; i++)
            {
                r1 = Math.Acos(xlev2[i]);
                cs = Math.Cos(r1);
                sn = Math.Sin(r1);
                deltax = cx + (float)(radius * cs);
                deltay = cy - (float)(radius * sn);
                g.DrawLine(correlPN, cx, cy, deltax, deltay);

                string strlev = string.Format(Math.Abs(xlev2[i]) >= 0.95 && Math.Abs(xlev2[i]) <= 0.99 ? "{0:F2}" : "{0:F1}", xlev2[i]);
                SizeF sizlev = g.MeasureString(strlev, ft);
                // Only positive levels take the first branch; the vertical zero ray falls to the
                // else branch with the negatives.
                if (xlev2[i] > 0)
                {
                    deltax = cx + (float)((radius + eps) * cs);
                    deltay = cy - (float)((radius + eps) * sn);
                    g.TranslateTransform(deltax, deltay);
                    g.RotateTransform(-(float)(rad2Deg * r1));
                    g.DrawString(strlev, ft, Brushes.Black, 0, -sizlev.Height / 2);
                }
                else
                {
                    // For rays pointing left, the origin moves a label width further out and the
                    // text turns by 180 minus the ray angle, so it reads inward, stays upright and
                    // still ends eps beyond the arc.
                    deltax = cx + (float)((radius + eps + sizlev.Width) * cs);
                    deltay = cy - (float)((radius + eps + sizlev.Width) * sn);
                    g.TranslateTransform(deltax, deltay);
                    g.RotateTransform((float)(180 - rad2Deg * r1));
                    g.DrawString(strlev, ft, Brushes.Black, 0, -sizlev.Height / 2);
                }
                g.ResetTransform();
                if (maxCorrelLenth < sizlev.Width)
                {
                    maxCorrelLenth = sizlev.Width;
                }
            }

            //设置标准差
            float maxStdLenth = 0;
            float maxStdHeight = 0;
            Pen stdPN = settings.StdGridLine;
            // The half-disc layout always steps by 10, matching rmsmax rounded to a multiple of
            // 10.
            for (int dist = 0; dist <= rmsmax; dist += 10)
            {
                float radTmp = (float)(dist * scl);
                if (dist > 0)
                {
                    g.DrawArc(stdPN, cx - radTmp, cy - radTmp, 2 * radTmp, 2 * radTmp, -180, 180);
                }
                string distText = String.Format("{0}", dist);
                SizeF disSize = g.MeasureString(distText, ft);
                g.DrawString(distText, ft, Brushes.Black, cx + radTmp - disSize.Width / 2, cy + eps);
                // Each value is labelled on both sides of the origin along the horizontal axis.
                g.DrawString(distText, ft, Brushes.Black, cx - radTmp - disSize.Width / 2, cy + eps);
                if (maxStdLenth < disSize.Width)
                {
                    maxStdLenth = disSize.Width;
                }
                if (maxStdHeight < disSize.Height)
                {
                    maxStdHeight = disSize.Height;
                }
            }

            //设置中心CRMSD
            Pen crmsdPN = settings.CRMSDGridLine;
            SolidBrush solidBrush = new SolidBrush(crmsdPN.Color);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(new Rectangle(cx - radius, cy - radius, 2 * radius, 2 * radius));
            System.Drawing.Region eRegion = new System.Drawing.Region(path);
            eRegion.Intersect(crec);//求交集
            g.Clip = eRegion;//裁剪
            r1 = Math.PI / 6;
            cs = Math.Cos(r1);
            sn = Math.Sin(r1);
            r1 = 90 - rad2Deg * r1;
            float centx = (float)(cx + stats.Stdev[0] * scl);
            float centy = cy;
            // Stdev[0] is at most rmsmax, so the farthest point of the half disc, its left end, is
            // at most 2*rmsmax from the observation point; circles up to that distance fill the
            // whole clipped area.
            for (int crmsd = 0; crmsd <= 2 * rmsmax; crmsd += 10)
            {
                float vk = (float)(crmsd * scl);
                if (crmsd > 0)
                {
                    g.DrawArc(crmsdPN, centx - vk, centy - vk, 2 * vk, 2 * vk, -180, 180);
                    string crmsdText = String.Format("{0}", crmsd);
                    SizeF crmsdSize = g.MeasureString(crmsdText, ft);

                    deltax = centx - (float)((vk + eps) * cs);
                    deltay = centy - (float)((vk + eps) * sn);
                    g.TranslateTransform(deltax, deltay);
                    g.RotateTransform(-(float)(r1));
                    g.DrawString(crmsdText, ft, solidBrush, -crmsdSize.Width / 2, -crmsdSize.Height);
                    g.ResetTransform();
                }
            }
            g.ResetClip();

            //设置原点
            float rv2 = (float)(stats.Stdev[0] * scl);
            g.DrawArc(System.Drawing.Pens.Red, cx - rv2, cy - rv2, 2 * rv2, 2 * rv2, -180, 180);
            Pen darkPn = new Pen(Color.Black, 1.5f);
            g.DrawArc(darkPn, cx - radius, cy - radius, 2 * radius, 2 * radius, -180, 180);
            g.DrawLine(darkPn, cx, cy, cx, cy - radius);
            g.DrawLine(darkPn, cx - radius, cy, cx + radius, cy);
            /////////画真实数据
            for (i = 0; i < stats.Count; i++)
            {
                // A negative correlation gives a cosine below zero, placing the point left of the
                // vertical axis.
                r1 = Math.Acos(stats.Correl[i]);
                float rv = (float)(stats.Stdev[i] * scl);
                float x = (float)(cx + rv * Math.Cos(r1));
                float y = (float)(cy - rv * Math.Sin(r1));
                stats.Symbols[i].DrawGDI(g, x, y);
            }
            // ft is still the number font here; the label sits just right of and above the
            // observation point on the axis.
            string obs = "Observation";
            SizeF obsSize = g.MeasureString(obs, ft);
            g.DrawString(obs, ft, Brushes.Black, centx + eps, cy - eps - obsSize.Height);

            //单位
            ft = settings.TitleFont;
            String sstr = "Standard Deviation";
            SizeF ssiz = g.MeasureString(sstr, ft);
            g.DrawString(sstr, ft, Brushes.Black, cx - ssiz.Width / 2, cy + 2 * eps + maxStdHeight);

            //相关系数
            String sst = "Correlation Coefficient";
            ft = settings.CorrelFont;
            // Angle 0 in DrawCurvedText is straight up, centring the title over the top of the
            // half disc.
            r1 = 0;
            DrawCurvedText(g, sst, ft, Brushes.Black, new Point(cx, cy), radius + eps + maxCorrelLenth, (float)r1);

            if (settings.ShowLegend)
            {
                DrawLegend(g, rec, stats, settings);
            }
        }

        /// <summary>
        /// Lays out one row per entry near the top-right of rec: the symbol, then its name, with
        /// the block's right edge LegendMargin inside rec.Right.
        /// </summary>
        static void DrawLegend(System.Drawing.Graphics g, Rectangle rec, TaylorStats stats, TaylorDiagramSettings settings)
        {
            float eps = settings.LegendGap;
            float lx = rec.Right - settings.LegendMargin;
            float ty = rec.Top + settings.LegendMargin + eps;
            float cyp = settings.SymbolSize / 2;

            float msaxLen = 0;
            float msaxHet = eps;  
            Font n11 = settings.LegendFont;
            for (int k = 0; k < stats.Count; k++)
            {
                SizeF s3 = g.MeasureString(stats.Name[k], n11);
                if (msaxLen < s3.Width)
                {
                    msaxLen = s3.Width;
                }
                msaxHet += s3.Height + eps;
            }
           
            // Row width is the widest name plus the symbol width (2*cyp, i.e. SymbolSize) and two
            // gaps, used to pull the block left from lx.
            msaxLen += 2 * eps + 2 * cyp;

            ty = rec.Top + settings.LegendMargin + eps;  
            // First row starts two gaps below rec.Top + LegendMargin.
            float xst = lx - msaxLen;
            float yst = ty + eps;
            ///============窗口显示名字================/
            for (int k = 0; k < stats.Count; k++)
            {
                SizeF s2 = g.MeasureString(stats.Name[k], n11);
                stats.Symbols[k].DrawGDI(g, xst, yst);
               
                // Name starts one gap after the symbol width and is vertically centred on the
                // row's y.
                g.DrawString(stats.Name[k], n11, Brushes.Black, xst + 2 * cyp + eps, yst - s2.Height / 2);

                // Rows advance by each name's measured height plus one gap.
                yst += s2.Height + eps;
            }

        }
        /// <summary>
        /// 绘制相关系数说明的文字
        /// </summary>
        /// <param name="graphics">画图句柄</param>
        /// <param name="centre">园中心的坐标位置</param>
        public static void DrawCurvedText(System.Drawing.Graphics graphics,string text, Font font, Brush brush, Point centre,
                                          float distanceFromCentreToBaseOfText, float radiansToTextCentre)
        {
            // radius holds the circumference 2πd of the circle the text follows; dividing an arc
            // length by it gives the fraction of a full turn.
            var radius = 2 * Math.PI * distanceFromCentreToBaseOfText;
            var charWidths = GetCharacterWidths(graphics, text, font, 0.8f);

            var charWidthsArray = charWidths as float[] ?? charWidths.ToArray();
            var hOffset = (graphics.MeasureString(text, font).Height);
            var totalLength = charWidthsArray.Sum();
            var totalCharacterAngles = totalLength / radius;

            // Angles run clockwise from straight up. The whole text spans 2π*totalCharacterAngles
            // radians, so subtracting π times that fraction starts the first letter half the span
            // before radiansToTextCentre, centring the text on it.
            double radiansToCharacter = radiansToTextCentre -
                                        (float)Math.PI * (float)totalCharacterAngles;
            for (int i = 0; i < text.Length; i++)
            {
                var letter = text[i];
                // Offsets from the centre for the current angle; angle 0 points straight up, π/2
                // straight right.
                var horizontalOffset = (float)(distanceFromCentreToBaseOfText * Math.Sin(radiansToCharacter));
                var verticalOffset = -(float)(distanceFromCentreToBaseOfText * Math.Cos(radiansToCharacter));
                using (GraphicsPath glyphPath = new GraphicsPath())
                {
                    glyphPath.AddString(letter.ToString(), font.FontFamily,
                        (int)font.Style, font.Size, Point.Empty,
                                        StringFormat.GenericTypographic);
                    var bounds = glyphPath.GetBounds();
                    Matrix transformMatrix = new Matrix();
                    // Matrix operations prepend, so each glyph is first shifted left by half its
                    // width and up by a full line height, then rotated to the letter angle, then
                    // moved onto the circle; the text therefore sits outside radius d.
                    transformMatrix.Translate(centre.X + horizontalOffset, centre.Y + verticalOffset);
                    var letterAngle = (float)(radiansToCharacter * 180 / Math.PI);
                    transformMatrix.Rotate(letterAngle);
                    transformMatrix.Translate(-bounds.Width / 2, -hOffset);
                    glyphPath.Transform(transformMatrix);
                    graphics.FillPath(brush, glyphPath);
                }

                if (i != text.Length - 1)
                {
                    // Steps from this letter's centre to the next one's, an arc length of the two
                    // half widths, converted to radians by dividing by the circumference and
                    // multiplying by 2π.
                    var lastWidth = (charWidthsArray[i] + charWidthsArray[i + 1]) / 2;
                    var lastLetterAngle = lastWidth / radius;
                    radiansToCharacter += (float)(lastLetterAngle * 2 * Math.PI);
                }
            }
        }

        static IEnumerable<float> GetCharacterWidths(System.Drawing.Graphics graphics, string text, Font font, float spaceFactor = 0.8f)
        {
            // A single space is measured with the default format, while other characters use the
            // typographic format; every width is then scaled by spaceFactor to tighten the letter
            // spacing.
            float spaceLength = graphics.MeasureString(" ", font, Point.Empty, StringFormat.GenericDefault).Width;
            // Select is lazy, so widths are measured when DrawCurvedText materialises the sequence
            // with ToArray.
            return text.Select(c => c != ' ' ?
                spaceFactor * graphics.MeasureString(c.ToString(), font,
                        Point.Empty, StringFormat.GenericTypographic).Width
                : spaceFactor * spaceLength);
        }

        /// <summary>
        /// Scales range by powers of ten into [1, 10] while tracking the factor in val, then picks
        /// half, one or two times val from the leading part. Examples: 23.4 becomes 2.34 with val
        /// 10, giving 5; 0.37 becomes 3.7 with val 0.1, giving 0.05; 55 gives 10 and 80 gives 20;
        /// zero returns 1.
        /// </summary>
        static double GetInterval(double range)
        {
            //计算步长值
            double val = 1;
            if (range == 0) return 1;

            while (range < 1)
            {
                val *= 0.1;
                range *= 10;
            }
            while (range > 10)
            {
                val *= 10;
                range *= 0.1;
            }
            // The [4, 6] band keeps the factor itself; below 4 halves it, above 6 doubles it, so
            // the axis has roughly three to six steps.
            if (range < 4) return val * 0.5;
            else if (range > 6) return val * 2;
            else return val * 1;
        }
    }
}
