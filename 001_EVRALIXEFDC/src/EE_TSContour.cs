/*
 * Builds a time-versus-depth contour for one grid cell and paints it with GDI+. The constructor
 * first runs GetData, which reads one time series per vertical layer and stacks layer elevations
 * from the cell's EE_WS.OUT record at each step. BuildData then turns each pair of neighbouring
 * time steps into four-corner quads in RetValues, with a value at every corner. Draw fills each
 * quad with the ColorRamp colour of its mean corner value, and UpdateColorRamp lets a caller reset
 * the ramp limits from sMin and sMax.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC
{
    public class EE_TSContour
    {
        /// <summary>
        /// Quads built by BuildData, two time steps wide and one layer tall; BuildData appends to
        /// this list without clearing it.
        /// </summary>
        public List<RetValue> RetValues = new List<RetValue>();
        #region Instance Variables

        protected EVRALIX.EFDC_Layer m_layer;
        private Cell m_cell;
        /// <summary>
        /// One entry per time step from m_start to m_end, filled by GetData.
        /// </summary>
        List<TSValue> m_data = new List<TSValue>();
        /// <summary>
        /// Despite the name, m_zMin and m_zMax hold the range of the parameter values, not of
        /// elevations.
        /// </summary>
        protected double m_zMin = 0;
        protected double m_zMax = 0;
        public double sMin = 0;
        public double sMax = 0;

        protected float m_elevMin = 0;
        protected float m_elevMax = 0;

        /// <summary>
        /// m_start and m_end are indices into the model's time list; the constructor raises a start
        /// below 1 to 1.
        /// </summary>
        protected int m_start = 0;
        protected int m_end = 0;

        protected Model m_model;
        protected EVRALIX.Common.Graphics.ColorRamp m_colors;

        public bool LabelFixed = true;
        public int LabelPrec = 2;

        #endregion

        #region Public Accessors

        public double zMin
        {
            get { return this.m_zMin; }
        }
        public double zMax
        {
            get { return this.m_zMax; }
        }
        public float ElevMax
        {
            get { return this.m_elevMax; }
        }

        public string LabelFormat
        {
            get
            {
                // Fixed-point with LabelPrec decimals, such as "F2"; an empty string leaves
                // numbers in general format.
                return LabelFixed ? String.Format("F{0}", LabelPrec) : "";
            }
        }

        public EVRALIX.Common.Graphics.ColorRamp ColorRamp
        {
            get { return this.m_colors; }
            set { this.m_colors = value; }
        }

        #endregion

        #region Class Support Funcitons

        private void GetData()
        {
            int numTimes;
            int step;
            int t;
            float[] prim;

            // Inclusive range, so start 1 and end 10 give 10 steps.
            numTimes = m_end - m_start + 1;

            float[][] values = null;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref values, m_model.Grid.KC, numTimes);

            // one series per layer
            var cells = new List<Cell>(); cells.Add(m_cell);
            var times = m_model.GetTimes(m_layer.Parameter.ID, false, -1);
            var baseReq = FieldRequest.FromLayer(m_layer, m_layer.Parameter.ID, VerticalMode.DomainFor(m_layer.Parameter));
            // Layers below the cell's bottom layer KL are skipped; the request uses the 1-based
            // layer number k + 1.
            for  (int k = m_cell.KL - 1; k < m_model.Grid.KC; k++)
            {
                var req = baseReq with { Vertical = VerticalMode.SpecificLayer(k + 1) };
                var series = FieldProviders.BuildTS(m_model, req, cells, TimeRange.ByIndex(times, m_start, m_end));
                if (series == null) continue;
                // numTimes was fixed above, so updating m_end here does not change the loop counts
                // below.
                m_end = series.EndIndex;
                // Copies no more than the requested number of steps, even if the series returns
                // more.
                int cnt = Math.Min(series.Values[0].Length, numTimes);
                for (int i = 0; i < cnt; i++)
                    values[k][i] = series.Values[0][i][0];
            }

            m_elevMin = float.MaxValue;
            m_elevMax = float.MinValue;
            m_zMin = Double.MaxValue;
            m_zMax = Double.MinValue;
            float zTot;

            var ws = m_model.Results.OutputWS;
            if (!ws.IsOpened)
                ws.Open(System.IO.Path.Combine(m_model.WorkPath, Path.Combine("#output", "EE_WS.OUT")), false);

            // ReadCellData takes zero-based cell indices, hence ID - 1.
            var oneIndex = new int[] { m_cell.ID - 1 };

            for (int k = 0; k < numTimes; k++)
            {
                TSValue bs = new TSValue();
                bs.Time = m_model.Results.Times[m_start + k];
                bs.Elevation = new double[m_model.Grid.KC];
                bs.Values = new float[m_model.Grid.KC];

                step = k + m_start;
                // prim[0] is this cell's value at the step; it scales every layer's thickness
                // factor below.
                prim = ws.ReadCellData(step, oneIndex);
                m_elevMax = Math.Max(m_elevMax, prim[0]);
                m_elevMin = Math.Min(m_elevMin, prim[0]);

                zTot = 0.0f;
                for (t = m_cell.KL - 1; t < m_model.Grid.KC; t++)
                {
                    // Elevation is the running sum of DZCK times prim[0], giving the top of each
                    // layer. With factors 0.5 and 0.5 and prim[0] = 4, the elevations are 2 and 4.
                    zTot += (float)m_model.Grid.DZCK(m_cell.ID - 1, t, 1) * (float)prim[0];
                    bs.Elevation[t] = zTot;
                    bs.Values[t] = values[t][k];
                    if (m_zMin > values[t][k]) m_zMin = values[t][k];
                    if (m_zMax < values[t][k]) m_zMax = values[t][k];
                }
                m_data.Add(bs);
            }
            // Exposed copies of the value range that UpdateColorRamp reads.
            this.sMin = m_zMin;
            this.sMax = m_zMax;

            if (m_model.Results.OutputWS.IsOpened) m_model.Results.OutputWS.Close();
        }

        /// <summary>
        /// Linear interpolation, and extrapolation, of the value at z through (z1, r1) and (z2,
        /// r2). For r1 = 10, r2 = 20, z1 = 1, z2 = 3 and z = 0: (10·(0−3) + 20·(1−0)) / (1−3) = 5.
        /// When z1 equals z2, it returns r1 at or below that level and r2 above it.
        /// </summary>
        private double Interpolate(double r1, double r2, double z1, double z2, double z)
        {
            double val = r1;
            try
            {
                if (z2 - z1 != 0)
                {
                    val = (r1 * (z - z2) + r2 * (z1 - z)) / (z1 - z2);
                }
                else if (z <= z1) val = r1;
                else if (z > z2) val = r2;
            }
            catch { }
            return val;
        }

        private void BuildData()
        {
            if (this.m_data.Count == 0) return;

            // Corners run bottom-left, top-left, top-right, bottom-right, with X the time, Y the
            // elevation and Z the value.
            DataPoint[] pts = new DataPoint[4];
            PointF[] dpts = new PointF[4];
            RetValue retval;
            double val;
            for (int j = 0; j < this.m_data.Count - 1; j++)
            {
                // A single-layer grid yields one quad per time pair, from elevation 0 up to the
                // surface, with the same value at the bottom and top of each edge.
                if (this.m_cell.Grid.KC == 1)
                {
                    pts[0] = new DataPoint(this.m_data[j].Time, 0.0f, this.m_data[j].Values[0]);
                    pts[1] = new DataPoint(this.m_data[j].Time, this.m_data[j].Elevation[0], (double)this.m_data[j].Values[0]);
                    pts[2] = new DataPoint(this.m_data[j + 1].Time, this.m_data[j + 1].Elevation[0], (double)this.m_data[j + 1].Values[0]);
                    pts[3] = new DataPoint(this.m_data[j + 1].Time, 0.0f, this.m_data[j + 1].Values[0]);
                    retval = new RetValue();
                    for (int p = 0; p < 4; p++)
                    {
                        retval.pts[p] = new DataPoint();
                        retval.pts[p].X = pts[p].X;
                        retval.pts[p].Y = pts[p].Y;
                        retval.Values[p] = pts[p].Z;
                    }
                    RetValues.Add(retval);
                }
                else
                {
                for (int i = this.m_cell.KL - 1; i < this.m_cell.Grid.KC; i++)
                {
                    // The bottom quad starts at 0 and reads layer i + 1 when there is a layer above
                    // the bottom one.
                    if (i == this.m_cell.KL - 1)
                    {
                        // The bottom quad's lower edge sits at elevation 0. Its value there is
                        // extrapolated down from layers i and i + 1, or copied from layer i when
                        // no layer lies above it.
                        val = i + 1 < this.m_cell.Grid.KC ? Interpolate(this.m_data[j].Values[i], this.m_data[j].Values[i + 1], this.m_data[j].Elevation[i], this.m_data[j].Elevation[i + 1], 0.0) : this.m_data[j].Values[i];
                        pts[0] = new DataPoint(this.m_data[j].Time, 0.0f, val);
                        pts[1] = new DataPoint(this.m_data[j].Time, this.m_data[j].Elevation[i], (double)this.m_data[j].Values[i]);
                        pts[2] = new DataPoint(this.m_data[j + 1].Time, this.m_data[j + 1].Elevation[i], (double)this.m_data[j + 1].Values[i]);
                        val = i + 1 < this.m_cell.Grid.KC ? Interpolate(this.m_data[j + 1].Values[i], this.m_data[j + 1].Values[i + 1], this.m_data[j + 1].Elevation[i], this.m_data[j + 1].Elevation[i + 1], 0.0) : this.m_data[j + 1].Values[i];
                        pts[3] = new DataPoint(this.m_data[j + 1].Time, 0.0d, val);

                    }
                    else
                    {
                        // Upper layers span from the top of the layer below, Elevation[i - 1], to
                        // their own top.
                        pts[0] = new DataPoint(this.m_data[j].Time, this.m_data[j].Elevation[i - 1], (double)this.m_data[j].Values[i - 1]);
                        pts[1] = new DataPoint(this.m_data[j].Time, this.m_data[j].Elevation[i], (double)this.m_data[j].Values[i]);
                        pts[2] = new DataPoint(this.m_data[j + 1].Time, this.m_data[j + 1].Elevation[i], (double)this.m_data[j + 1].Values[i]);
                        pts[3] = new DataPoint(this.m_data[j + 1].Time, this.m_data[j + 1].Elevation[i - 1], (double)this.m_data[j + 1].Values[i - 1]);
                    }
                    // Only the coordinates and values are copied into RetValue; dPts, dMin and
                    // dMax are left as they are.
                    retval = new RetValue();
                    for (int p = 0; p < 4; p++)
                    {
                        retval.pts[p] = new DataPoint();
                        retval.pts[p].X = pts[p].X;
                        retval.pts[p].Y = pts[p].Y;
                        retval.Values[p] = pts[p].Z;
                    }
                    RetValues.Add(retval);
                }
            }
        }

        }

        public void UpdateColorRamp()
        {
            // The casts round the limits to single precision before they are passed on as double.
            this.m_colors.SetLimits((double)(float)this.sMin, (double)(float)this.sMax);
        }

        /// <summary>
        /// Draws from dPts, not pts, and skips any quad whose dMin equals dMax.
        /// </summary>
        public void Draw(Graphics g)
        {

            Pen pen = new Pen(Color.Black, 2);
            SolidBrush sbrush = new SolidBrush(Color.Blue);
            for (int i = 0; i < RetValues.Count; i++)
            {
                if (RetValues[i].dMin != RetValues[i].dMax)
                {
                    // Fill colour is the ramp colour of the mean of the four corner values.
                    sbrush = new SolidBrush(m_colors.Interpolate((float)RetValues[i].Values.Average(), false));
                    g.FillPolygon(sbrush, RetValues[i].dPts, FillMode.Winding);

                    // Each quad is also outlined with a 2-pixel pen in its own fill colour.
                    pen.Color = sbrush.Color;
                    g.DrawPolygon(pen, RetValues[i].dPts);
                }
            }

        }
        #endregion

        #region Object Support Functions

        /// <summary>
        /// Every step of the work runs here, in order: load the data, set the ramp limits from the
        /// value range, then build the quads. If no time steps were read, the ramp and RetValues
        /// are left untouched.
        /// </summary>
        public EE_TSContour(int start, int end, Cell cell, EVRALIX.EFDC_Layer layer, Model model)
        {
            this.m_cell = cell;
            this.m_model = model;
            this.m_layer = layer;
            this.m_start = start > 0 ? start : 1;
            this.m_end = end;
            // The ramp object is taken from the layer itself, so SetLimits here also changes the
            // layer's ramp.
            this.m_colors = layer.ColorRamp;
            GetData();
            if (this.m_data.Count > 0)
            {
                this.m_colors.SetLimits((double)(float)this.m_zMin, (double)(float)this.m_zMax);
                BuildData();
            }
        }
        /// <summary>
        /// One time step: Elevation and Values hold an entry for every layer, with layers below KL
        /// left unset.
        /// </summary>
        public class TSValue
        {
            public double Time;
            public double[] Elevation;
            public float[] Values;
        }

        public class RetValue
        {
            public PointF dMin;
            public PointF dMax;
            public DataPoint pMin = new DataPoint();
            public DataPoint pMax = new DataPoint();
            public DataPoint[] pts = new DataPoint[4];
            public PointF[] dPts = new PointF[4];
            public double[] Values = new double[4];

        }

        #endregion

    }
}
