/*
 * Builds and draws velocity vectors on a vertical profile chart. BuildVector turns each cell's raw
 * velocity components into m_values, a per-cell 3 × KC array of magnitude, in-plane component and
 * vertical component. It also tracks the largest magnitude for the colour ramp, and the
 * jagged-array overload fills each CellProfile's Veldata rows with a direction in degrees. Draw
 * walks the profiles' layer boxes, reads m_values for each and hands scaled pixel offsets to
 * DrawVelocityVector, which shapes the shaft and head from m_position, m_head and m_width.
 * BuildVector must run before Draw, or nothing is drawn; arrow settings are copied between
 * instances and saved to or read from INI files under a key prefix.
 */
using System;
using EVRALIX.EFDC;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;

namespace EVRALIX
{
    [Serializable()]
    public class VelocityProfile
    {
        #region Declaration
        /// <summary>
        /// Multiplier from velocity to pixels in Draw; in fixed-length mode it is the arrow length
        /// in pixels.
        /// </summary>
        protected double m_scale = 96;

        /// <summary>
        /// Fraction of the arrow that lies behind the anchor point: the tail sits at anchor −
        /// m_position·delta, so 0.5 centres the arrow on the box centre and 0 starts it there.
        /// </summary>
        protected float m_position = 0.5f;
        /// <summary>
        /// Head length as a fraction of the whole arrow length.
        /// </summary>
        protected float m_head = 0.25f;
        /// <summary>
        /// Half the head's base width as a fraction of arrow length. With the defaults, delta (100,
        /// 0) anchored at (Xc, Yc) gives tail Xc−50, tip Xc+50, head base at Xc+25 and corners at
        /// Yc∓7.5.
        /// </summary>
        protected float m_width = 0.075f;
        protected float m_min;
        protected float m_max;
        /// <summary>Range of the vector magnitudes of the last BuildVector.</summary>
        public float Min => m_min;
        public float Max => m_max;
        /// <summary>
        /// Per cell, rows 0, 1 and 2 hold magnitude, in-plane and vertical components for each of
        /// the KC layers; layers below the cell's KL−1 stay zero.
        /// </summary>
        protected float[][,] m_values;
        protected int m_layer;
        /// <summary>
        /// Number of cells (SkipI) or layer boxes (SkipJ) passed over between drawn arrows; Draw
        /// steps by skip + 1.
        /// </summary>
        protected int m_skip_i;
        protected int m_skip_j;

        protected bool m_fill;
        protected bool m_ready;
        protected bool m_useramp;
        protected bool m_vel_map;
        protected bool[] m_vel_pos;
        protected double m_vel_deltaX;
        protected double m_vel_deltaY;
        protected string m_vel_file = "";
        private Pen m_line = new Pen(Color.Gray, 1f);
        protected Model m_model;
        public bool isReverseDir = false;       // If get velocty using -Vel defined by user to do projection
        public bool isFixedLegth = false;       // Flag to use fixed length to draw vector

        public float VerExaggeration = 1f;       // The original value of vertical exaggeratio for vector

        public LineStructure LineSeg = new LineStructure();

        #endregion
        #region Properties
        public double Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public float Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public float HeadLength
        {
            get { return m_head; }
            set { m_head = value; }
        }

        public float HeadWidth
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public bool FilledHead
        {
            get { return m_fill; }
            set { m_fill = value; }
        }

        public Pen LineStyle
        {
            get { return m_line; }
            set { m_line = value; }
        }

        public int SkipI
        {
            get { return m_skip_i; }
            set
            {
                if (m_skip_i != value)
                {
                    m_skip_i = value;
                }
            }
        }

        public int SkipJ
        {
            get { return m_skip_j; }
            set
            {
                if (m_skip_j != value)
                {
                    m_skip_j = value;
                }
            }
        }

        public bool UseRamp
        {
            get { return m_useramp; }
            set
            {
                if (m_useramp != value)
                {
                    m_useramp = value;
                }
            }
        }

        public bool UseVelMap
        {
            get { return m_vel_map; }
            set
            {
                if (m_vel_map != value)
                {
                    m_vel_map = value;
                }
            }
        }

        public string VelMapFile
        {
            get { return m_vel_file; }
        }

        public double VelDeltaX
        {
            get { return m_vel_deltaX; }
        }

        public double VelDeltaY
        {
            get { return m_vel_deltaY; }
        }

        #endregion
        #region Constructor
        public VelocityProfile(Model model)
        {
            m_model = model;
            LineStyle = new Pen(Color.Black, 1.0F);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the arrow settings from prof.VelProfile; the pen is rebuilt from its colour and
        /// width so the two profiles do not share one Pen object.
        /// </summary>
        public void GetProfileSettings(Model model, ChartProfile prof)
        {
            this.m_model = model;
            if (prof != null && prof.VelProfile != null)
            {
                this.LineStyle = new Pen(prof.VelProfile.LineStyle.Color, prof.VelProfile.LineStyle.Width);
                this.m_skip_i = prof.VelProfile.SkipI;
                this.m_skip_j = prof.VelProfile.SkipJ;
                this.m_useramp = prof.VelProfile.UseRamp;
                this.m_vel_map = prof.VelProfile.UseVelMap;
                this.m_scale = prof.VelProfile.Scale;
                this.isFixedLegth = prof.VelProfile.isFixedLegth;
                this.m_position = prof.VelProfile.Position;
                this.m_head = prof.VelProfile.HeadLength;
                this.m_width = prof.VelProfile.HeadWidth;
                this.m_fill = prof.VelProfile.FilledHead;
            }
        }

        /// <summary>
        /// Returns the first index i whose bounding box, spanned by points i and i+1, contains (x,
        /// y) on both axes by IsBetween, or −1 when none does or the polyline has fewer than two
        /// points. Only the box is tested, so the match need not be the segment nearest the point.
        /// </summary>
        public int FindSegment(double x, double y, List<DataPoint> Drapedata)
        {
            for (int i = 0; i < Drapedata.Count - 1; i++)
            {
                if (EVRALIX.Common.Utilities.IsBetween(x, Drapedata[i].X, Drapedata[i + 1].X)
                    && EVRALIX.Common.Utilities.IsBetween(y, Drapedata[i].Y, Drapedata[i + 1].Y))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Jagged overload reading values[c][cell][K]: component 0 or 1, chosen by LPOpt or
        /// replaced by a projection onto the drape line, is the in-plane part and component 2 the
        /// vertical part. Since indexCell advances only on visible profiles that have a cell, cells
        /// must list those cells in the same order; profiles beyond cells.Count are skipped.
        /// </summary>
        public void BuildVector(float[][][] values, ChartProfile prof, List<Cell> cells)
        {
            m_values = new float[cells.Count][,];
            m_max = 0;

            Cell cell;
            float degree;
            double value;

            int count = 0;
            int segIndex = 0;

            int kcmax = this.m_model.Grid.KC;
            float[] xs = new float[kcmax];
            float[] ys = new float[kcmax];

            float[] prjvel = null;
            float[] prjdir = null;
            float velvalue, veldir;
            float r = 0.0f;

            // With a drape polyline, each cell's velocity is projected onto the segment nearest
            // its centre instead of being taken from one component.
            bool isDrape = prof.Drapedata != null && prof.Drapedata.Count > 0;

            int indexCell = -1;
            for (int i = 0; i < prof.CellProfiles.Count; i++)
            {
                if (prof.CellProfiles[i].visible && prof.CellProfiles[i].cell != null)
                {
                    if (values == null)
                        continue;
                    if (indexCell + 1 >= cells.Count)
                        continue;

                    indexCell++;
                    cell = cells[indexCell];

                    count = cell.ID - 1;

                    // Veldata gets KC − KL + 1 rows, one per layer K from KL−1 to KC−1; for
                    // example, KC = 5 and KL = 2 give 4 rows for K = 1..4, stored at row K − KL +
                    // 1.
                    ArrayResize.Resize2D<double>(ref prof.CellProfiles[i].Veldata, this.m_model.Grid.KC - cell.KL+1, 4);

                    m_values[indexCell] = new float[3, this.m_model.Grid.KC];

                    if (isDrape)
                    {
                        segIndex = FindSegment(cell.Xc, cell.Yc, prof.Drapedata);
                        // Falls back to the closest segment when the centre lies in no segment's
                        // bounding box.
                        if (segIndex < 0) segIndex = Geometry.PolyFindClosestSegment(prof.Drapedata, cell.Xc, cell.Yc);
                        // Only an index from 0 to Count−2 has both endpoints, so only then is the
                        // projection run.
                        if (Utilities.IsBetween(segIndex, 0, prof.Drapedata.Count - 2))
                        {
                            isDrape = true;
                            LineSeg.x1 = prof.Drapedata[segIndex].X;
                            LineSeg.y1 = prof.Drapedata[segIndex].Y;
                            LineSeg.x2 = prof.Drapedata[segIndex+1].X;
                            LineSeg.y2 = prof.Drapedata[segIndex+1].Y;
                            Geometry.LineStructureInitialize(ref LineSeg);
                            // Layers below the cell's bottom active layer are passed as zero to
                            // the projection.
                            for (int j = 0; j < kcmax; j++)
                            {
                                if (j < cell.KL-1)
                                {
                                    xs[j] = 0;
                                    ys[j] = 0;
                                }
                                else
                                {
                                    xs[j] = values[0][indexCell][j];
                                    ys[j] = values[1][indexCell][j];
                                }
                            }
                            // Fills prjvel and prjdir per layer; both are then read by layer index
                            // K below.
                            Geometry.VelocityProjection(LineSeg, xs, ys, kcmax, ref prjvel, ref prjdir);
                        }
                    }
                    {
                        int count1 = values[0][indexCell].Length;
                        // Bounded by both KC and the input row length, so a shorter row is not
                        // overrun.
                        for (int K = cell.KL - 1; K < this.m_model.Grid.KC && K<count1; K++)
                        {
                            value = 0;

                            // Compute the projected velocity
                            if (isDrape)
                            {
                                m_values[indexCell][1, K] = prjvel[K];   //projected vel value
                                value += prjvel[K] * prjvel[K];
                            }
                            else
                            {
                                // Velocity for map or velocity for the section view
                                if (prof.LPOpt == 2)
                                {
                                    m_values[indexCell][1, K] = values[0][indexCell][K];
                                    value += values[0][indexCell][K] * values[0][indexCell][K];
                                }
                                else
                                {
                                    m_values[indexCell][1, K] = values[1][indexCell][K];
                                    value += values[1][indexCell][K] * values[1][indexCell][K];
                                }
                            }

                            m_values[indexCell][2, K] = values[2][indexCell][K];

                            // The Vector Magnitude
                            value += values[2][indexCell][K] * values[2][indexCell][K];
                            // Magnitude is sqrt(in-plane² + vertical²); for example, 3 and 4 give
                            // 5.
                            value = Math.Sqrt(value);

                            m_values[indexCell][0, K] = (float)value;

                            // m_max keeps the largest magnitude over all cells and layers and
                            // later becomes the ramp's upper limit.
                            if (m_max < value)
                            {
                                m_max = (float)value;
                            }

                            // Copies magnitude, in-plane and vertical into columns 0–2 of this
                            // layer's row.
                            for (int j = 0; j < 3; j++)
                            {
                                prof.CellProfiles[i].Veldata[K - cell.KL + 1][j] = m_values[indexCell][j, K];
                            }
                            // The Vector Direction
                            if (isDrape)
                            {
                                veldir = prjdir[K];
                            }
                            else
                            {
                                if (prof.LPOpt == 2)
                                    veldir = values[0][indexCell][K];
                                else
                                    veldir = values[1][indexCell][K];
                            }
                            // Atan2 takes the in-plane part as y and the vertical part as x, so 0°
                            // points along positive vertical and 90° along positive in-plane flow.
                            // Negatives wrap into [0, 360): in-plane −1, vertical 0 gives −90,
                            // stored as 270.
                            degree = (float)(Math.Atan2(veldir, values[2][indexCell][K]) * 180 / Math.PI);
                            prof.CellProfiles[i].Veldata[K - cell.KL + 1][3] = degree < 0 ? degree + 360 : degree;
                        }
                    }
                }
            }

            // Ramp limits follow the data only while the ramp is on automatic.
            if (prof.ColorRamp.IsAuto == true)
            {
                prof.ColorRamp.SetLimits(0, m_max);
            }

            if (prof.IsAutoScaleView == true)
            {
                prof.SetViewColorRange();
            }
        }

        /// <summary>
        /// Two-dimensional overload: values[i] is a [component, layer] array for cells[i], indexed
        /// directly rather than through visible profiles, and a null entry leaves m_values[i] null
        /// so Draw skips it. No Veldata, drape projection or direction is produced, and ramp limits
        /// are set regardless of IsAuto.
        /// </summary>
        public void BuildVector(float[][,] values, ChartProfile prof, List<Cell> cells)
        {
            m_values = new float[cells.Count][,];
            m_max = 0;

            Cell cell;
            for (int i = 0; i < cells.Count; i++)
            {
                cell = cells[i];
                if (values[i] != null)
                {
                    m_values[i] = new float[3, this.m_model.Grid.KC];
                    for (int K = cell.KL - 1; K < this.m_model.Grid.KC; K++)
                    {
                        double value = 0;

                        if (prof.LPOpt == 2)
                        {
                            m_values[i][1, K] = values[i][0, K];
                            value += values[i][0, K] * values[i][0, K] ;
                        }
                        else
                        {
                            m_values[i][1, K] = values[i][1, K];
                            value += values[i][1, K] * values[i][1, K];
                        }
                        m_values[i][2, K] = values[i][2, K];
                        value += values[i][2, K] * values[i][2, K];
                        value = Math.Sqrt(value);

                        m_values[i][0, K] = (float)value;

                        if (m_max < value)
                        {
                            m_max = (float)value;
                        }
                    }
                }
            }
            prof.ColorRamp.SetLimits(0, m_max);

            if (prof.IsAutoScaleView == true)
            {
                prof.SetViewColorRange();
            }
        }

        /// <summary>
        /// Draw the vector in pixels
        /// </summary>
        /// <param name="g">Graphics</param>
        public void Draw(Graphics g, ChartProfile prof)
        {
            //1. Get layer
            EFDC_Layer layer = prof.ViewLayer is EFDC_Layer ? (EFDC_Layer)prof.ViewLayer :  null;
            // Vectors are drawn only over an EFDC_Layer view that is visible.
            if (layer == null)
                return;
            if (layer.IsVisible == false)
                return;

            Color clr = this.LineStyle.Color;
            // The ramp applies only when it has at least two entries and prof.VelProfile, not this
            // instance, has UseRamp on.
            bool useRamp = prof.ColorRamp != null &&
                          prof.ColorRamp.Count > 1 &&
                          prof.VelProfile.UseRamp == true;
            if (useRamp)
            {
                clr = prof.ColorRamp.Interpolate(0);
            }

            // Clamped so the strides below are at least 1.
            if (m_skip_i < 0) m_skip_i = 0;
            if (m_skip_j < 0) m_skip_j = 0;

            DataPoint pt;
            float value1=0, value2=0, value3 = 0;
            int cindex = 0;
            int kindex = 0;
            int Lindex = 0;
            // cindex advances only after a profile passes the visibility and cell checks, so
            // without skipping it equals the number of earlier visible profiles with a cell,
            // matching BuildVector's indexCell order.
            for (int i = 0; i < prof.CellProfiles.Count; i += m_skip_i + 1)
            {
                if (prof.CellProfiles[i].visible == false)
                    continue;
                if (prof.CellProfiles[i].cell == null) 
                    continue;
                // Box j maps to layer KL−1+j, so box 0 is the cell's bottom active layer.
                Lindex = prof.CellProfiles[i].cell.KL-1;
                for (int j = 0; j < prof.CellProfiles[i].Boxs.Count; j++)
                {
                    // Boxes that prof.IsInside rejects get no arrow.
                    if (prof.IsInside(prof.CellProfiles[i].Boxs[j]))
                    {
                        pt = new DataPoint(prof.CellProfiles[i].Boxs[j].Left + prof.CellProfiles[i].Boxs[j].Width / 2,
                            prof.CellProfiles[i].Boxs[j].Top + prof.CellProfiles[i].Boxs[j].Height / 2);

                        RectangleF rec = prof.Tranform(prof.CellProfiles[i].Boxs[j]);
                        bool canDo = false;

                        // Nothing is drawn when UseVelMap is set or when m_values has no entry for
                        // this cell and layer.
                        canDo = !m_vel_map && m_values != null && cindex < m_values.Length;
                        if (canDo)
                            canDo = m_values[cindex] != null && Lindex + j < m_values[cindex].GetLength(1);

                        if (canDo)
                        {
                            value1 = m_values[cindex][0, Lindex + j];
                            value2 = m_values[cindex][1, Lindex + j];
                            // Vertical is negated because GDI+ screen y grows downward, so upward
                            // flow points up on screen.
                            value3 = -m_values[cindex][2, Lindex + j];

                            if (useRamp)
                            {
                                clr = prof.ColorRamp.Interpolate(value1);
                            }
                            else
                            {
                                clr = LineStyle.Color;
                            }
                            // A layer with a zero in-plane component draws no arrow, even if it
                            // has vertical flow.
                            if (value2 != 0)
                            {
                                float scale = (float)m_scale;

                                if (prof.VelProfile.isReverseDir == true)
                                {
                                    value2 = -value2;
                                }

                                // Scale the z value
                                value3 *= prof.VelProfile.VerExaggeration;


                                // Only the anchor passes through the chart transform; the deltas
                                // are pixel offsets from it, after the exaggeration read from
                                // prof.VelProfile.
                                PointF P = prof.Tranform(pt);
                                // Fixed length keeps the direction but sets the length to Scale
                                // pixels; Scale 96 with (3, −4) gives (57.6, −76.8).
                                if (this.isFixedLegth)
                                {
                                    double theta = Math.Atan2(value3, value2);
                                    DrawVelocityVector(g, prof, clr, P.X, P.Y,
                                                       scale * Math.Cos(theta), scale * Math.Sin(theta));
                                }
                                else
                                    DrawVelocityVector(g, prof, clr, P.X, P.Y,
                                    value2 * scale, value3 * scale);
                            }
                        }
                    }
                    // Together with the loop's own j++, this steps j by m_skip_j + 1.
                    j += m_skip_j;
                }
                cindex += m_skip_i + 1;
            }
        }

        /// <summary>
        /// Builds the tail pts[0], tip pts[3] and head base centre pts[1], plus two base corners
        /// pts[2] and pts[4] offset by ±m_width·(deltay, −deltax), which is perpendicular to the
        /// shaft.
        /// </summary>
        public void DrawVelocityVector(Graphics g, ChartProfile prof, Color color,
                                  double Xc, double Yc, double deltax, double deltay)
        {
            double xb, yb;
            PointF[] pts = new PointF[5];
            PointF[] pts2 = new PointF[3];
            PointF[] pts3 = new PointF[2];
            // A NaN offset draws nothing.
            if (double.IsNaN(deltax) || double.IsNaN(deltay))
            {
                return;
            }
            // compute orthogonal vector
            xb = m_width * deltay;
            yb = m_width * deltax;
            pts[0] = new PointF((float)(Xc - m_position * deltax), (float)(Yc - m_position * deltay));
            pts[3] = new PointF((float)(pts[0].X + deltax), (float)(pts[0].Y + deltay));
            PointF pnt = new PointF((float)(pts[3].X - m_head * deltax), (float)(pts[3].Y - m_head * deltay));
            pts[1] = pnt;
            pts[2] = new PointF((float)(pnt.X + xb), (float)(pnt.Y - yb));
            pts[4] = new PointF((float)(pnt.X - xb), (float)(pnt.Y + yb));

            // With the ramp on, the shaft and an always-filled head take the ramp colour;
            // otherwise LineStyle draws both and the head is filled only when FilledHead is set.
            if (prof.VelProfile.UseRamp)
            {
                pts3[0] = pts[0]; pts3[1] = pts[3];
                g.DrawLines(new Pen(color), pts3);
                pts3 = new PointF[4];
                // Head order is base centre, corner, tip, other corner; the base centre lies
                // between the corners, so the shape is a triangle.
                pts3[0] = pts[1];
                for (int i = 2; i < 5; i++)
                {
                    pts3[i - 1] = pts[i];
                }
                g.FillPolygon(new SolidBrush(color), pts3);
            }
            else
            {
                pts3[0] = pts[0]; pts3[1] = pts[3];
                g.DrawLines(LineStyle, pts3);
                pts3 = new PointF[4];
                pts3[0] = pts[1];
                for (int i = 2; i < 5; i++)
                {
                    pts3[i - 1] = pts[i];
                }
                if (prof.VelProfile.FilledHead == true)
                {
                    g.FillPolygon(new SolidBrush(LineStyle.Color), pts3);
                }
                g.DrawPolygon(LineStyle, pts3);
            }
        }

        /// <summary>
        /// Copies arrow settings from another instance, including the velocity map file and deltas;
        /// a null velprf leaves everything unchanged.
        /// </summary>
        public void Set_Properties(VelocityProfile velprf)
        {
            if (velprf != null)
            {
                this.m_scale = velprf.Scale;
                this.m_head = velprf.HeadLength;
                this.m_width = velprf.HeadWidth;
                this.m_fill = velprf.FilledHead;
                this.m_useramp = velprf.UseRamp;
                this.m_vel_map = velprf.UseVelMap;
                this.m_vel_file = velprf.VelMapFile;
                this.m_vel_deltaX = velprf.VelDeltaX;
                this.m_vel_deltaY = velprf.VelDeltaY;
                this.m_position = velprf.Position;
                this.m_skip_i = velprf.SkipI;
            }
        }

        /// <summary>
        /// Draws a detailed arrow in the classic style
        /// from two points
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="pt1">Origin</param>
        /// <param name="pt2">Destination</param>
        public void DrawArrow(System.Drawing.Graphics g, PointF pt1, PointF pt2)
        {
            // Draws a shaft from pt1 to pt2 with the head at pt2, sized by the m_head and m_width
            // fractions of the pt1–pt2 offset, filled or outlined according to m_fill.
            float xb, yb;
            float dx = pt2.X - pt1.X;
            float dy = pt2.Y - pt1.Y;
            // compute orthogonal vector
            xb = this.m_width * dy;
            yb = this.m_width * dx;
            PointF pt = new PointF(pt2.X - this.m_head * dx, pt2.Y - this.m_head * dy);
            PointF[] pts = new PointF[3];
            pts[0] = pt2;
            pts[1] = new PointF(pt.X + xb, pt.Y - yb);
            pts[2] = new PointF(pt.X - xb, pt.Y + yb);

            g.DrawLine(this.LineStyle, pt1, pt2);

            if (this.m_fill)
            {
                g.FillPolygon(new SolidBrush(this.LineStyle.Color), pts);
                g.DrawPolygon(this.LineStyle, pts);
            }
            else
            {
                g.DrawLine(this.LineStyle, pts[0], pts[1]);
                g.DrawLine(this.LineStyle, pts[0], pts[2]);
                g.DrawLine(this.LineStyle, pts[1], pts[2]);
            }
        }

        /// <summary>
        /// Writes one key=value line per setting. A non-empty prefix gets a trailing dot and an
        /// empty one leaves keys bare; key names, VerExaggeation included, must match ReadIniFile
        /// exactly.
        /// </summary>
        public void WriteIniFile(System.IO.StreamWriter fo, string Prefix)
        {
            if (!string.IsNullOrEmpty(Prefix))
            {
                if (!Prefix.EndsWith("."))
                    Prefix += ".";
            }
            fo.WriteLine(Prefix+"Scale={0}", m_scale);
            fo.WriteLine(Prefix+"HeadLength={0}", m_head);
            fo.WriteLine(Prefix+"FilledHead={0}", m_fill);
            fo.WriteLine(Prefix+"HeadWidth={0}", m_width);
            fo.WriteLine(Prefix+"UseRamp={0}", m_useramp);
            fo.WriteLine(Prefix+"FixedLength={0}", isFixedLegth);
            fo.WriteLine(Prefix+"UseVelMap={0}", m_vel_map);
            fo.WriteLine(Prefix+"VelMapFile={0}", m_vel_file);

            fo.WriteLine(Prefix + "VelDeltaX={0}", m_vel_deltaX);
            fo.WriteLine(Prefix + "VelDeltaY={0}", m_vel_deltaY);
            fo.WriteLine(Prefix + "Position={0}", m_position);
            fo.WriteLine(Prefix + "SkipI={0}", m_skip_i);
            fo.WriteLine(Prefix + "SkipJ={0}", m_skip_j);

            IniFile.WritePen(fo,Prefix+"LineStyle", LineStyle);
            fo.WriteLine(Prefix + "isReverseDir={0}", isReverseDir);
            fo.WriteLine(Prefix + "VerExaggeation={0}", VerExaggeration);
        }

        /// <summary>
        /// Each read falls back to the current value, so missing keys keep what the instance
        /// already holds; the prefix is normalised as in WriteIniFile so keys match.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, string Prefix)
        {
            if (!string.IsNullOrEmpty(Prefix))
            {
                if (!Prefix.EndsWith("."))
                    Prefix += ".";
            }
            m_scale = fi.ReadDouble(Section, Prefix+"Scale", m_scale);
            m_head = (float)fi.ReadDouble(Section, Prefix+"HeadLength", m_head);
            m_width = (float)fi.ReadDouble(Section, Prefix+"HeadWidth", m_width);
            m_fill = fi.ReadBoolean(Section, Prefix+"FilledHead", m_fill);
            m_useramp = fi.ReadBoolean(Section, Prefix+"UseRamp", m_useramp);
            isFixedLegth = fi.ReadBoolean(Section, Prefix + "FixedLength", isFixedLegth);
            m_vel_map = fi.ReadBoolean(Section, Prefix+"UseVelMap", m_vel_map);
            m_vel_file = fi.ReadString(Section, Prefix+"VelMapFile", m_vel_file);

            m_vel_deltaX = fi.ReadDouble(Section, Prefix + "VelDeltaX", VelDeltaX);
            m_vel_deltaY = fi.ReadDouble(Section, Prefix + "VelDeltaY", m_vel_deltaY);
            m_position = (float)fi.ReadDouble(Section, Prefix+"Position", m_position);
            m_skip_i = fi.ReadInteger(Section, Prefix+"SkipI", m_skip_i);
            m_skip_j = fi.ReadInteger(Section, Prefix+"SkipJ", m_skip_j);

            // LineStyle falls back to the current pen when the key is missing.
            LineStyle = fi.ReadPen(Section, Prefix+"LineStyle", LineStyle);
            isReverseDir = fi.ReadBoolean(Section, Prefix + "isReverseDir", isReverseDir);
            VerExaggeration = (float)fi.ReadDouble(Section, Prefix + "VerExaggeation", VerExaggeration);
        }
        #endregion
    }
}
