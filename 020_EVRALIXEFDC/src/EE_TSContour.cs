/*
 * Builds a time–height picture of one water-column cell over a range of time indexes. GetData
 * reads each layer's value series through EFDC_Layers.GetDataTS and, for each time, the cell's
 * entry from the EE_WS.OUT output, from which it sums layer-top heights. BuildData turns each pair
 * of neighbouring times and each layer into a four-corner RetValue. Draw fills those quads with
 * the ramp colour of their mean value at the screen points in dPts. The constructor runs these
 * steps in order.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;
using System.IO;

namespace EVRALIX.EFDC
{
    #region Contour Class

    public class EE_TSContour
    {
        /// <summary>
        /// One time step: the time, plus the top height and value of each layer, both indexed by
        /// layer; layers below KL-1 stay zero.
        /// </summary>
        public class TSValue
        {
            public double Time;
            public double[] Elevation;
            public float[] Values;
        }

        /// <summary>
        /// One quad between two time steps: pts carry time in X and height in Y, and Values holds
        /// the corner values in the same order. Draw depends on dPts, dMin and dMax, which nothing
        /// in this class assigns.
        /// </summary>
        public class RetValue
        {
            public PointF dMin, dMax;
            public DataPoint pMin = new DataPoint(), pMax = new DataPoint();
            public DataPoint[] pts = new DataPoint[4];
            public PointF[] dPts = new PointF[4];
            public double[] Values = new double[4];
        }

        private Cell m_cell;
        protected double m_zMin, m_zMax;

        public double sMin, sMax;

        protected float m_elevMin, m_elevMax;

        protected int m_start, m_end;
        protected EFDC_Layer m_layer = null;

        protected Model m_model;
        protected ColorRamp m_colors;
        public List<RetValue> RetValues = new List<RetValue>();
        private List<TSValue> m_data = new List<TSValue>();

        public double zMin { get { return m_zMin; } }
        public double zMax { get { return m_zMax; } }
        public float ElevMin { get { return m_elevMin; } }
        public float ElevMax { get { return m_elevMax; } }

        public bool LabelFixed = true;
        public int LabelPrec = 2;

        /// <summary>
        /// Label format: "F2" with the defaults, or an empty string when fixed precision is off.
        /// </summary>
        public string LabelFormat
        {
            get
            {
                if (!LabelFixed)
                    return "";
                return string.Format("F{0}", LabelPrec);
            }
        }

        public ColorRamp ColorRamp
        {
            get { return m_colors; }
            set { m_colors = value; }
        }

        /// <summary>
        /// The start index is raised to at least 1. The ramp is the layer's own object, so setting
        /// its limits here also changes the layer's ramp. With no data nothing is built and
        /// RetValues stays empty.
        /// </summary>
        public EE_TSContour(int start, int end, Cell cell, EFDC_Layer layer, Model model)
        {
            m_cell = cell;
            m_model = model;
            m_layer = layer;
            m_start = start > 0 ? start : 1;
            m_end = end;
            m_colors = layer.ColorRamp;
            GetData();
            if (m_data.Count > 0)
            {
                m_colors.SetLimits((float)m_zMin, (float)m_zMax);
                BuildData();
            }
        }

        private void SetPoint(double x, double y, double z, ref EVRALIX.Common.Geometry.Point3D p)
        {
            p = new EVRALIX.Common.Geometry.Point3D(x, y, z);
        }

        private void GetData()
        {
            // size is taken before GetDataTS, which gets m_end by ref and may change it. Copies
            // are capped at size so a longer series cannot overrun wc.
            int size = m_end - m_start + 1;
            int t;
            float[] vels = new float[size];
            float[][] wc = null;
            // wc is KC rows by size columns; rows below the cell's KL-1 are never filled and stay
            // zero.
            ArrayResize.Resize2D(ref wc, m_model.Grid.KC, size);
            var cells = new List<Cell>();
            cells.Add(m_cell);

            double[] times = m_model.GetTimes(m_layer.Parameter.ID);


            // The name is saved here and written back after the loop, so the reads leave the
            // layer's name as it was.
            var layer_name = m_layer.Name;
            var lo = new LayerOptions(m_layer);
            for (int k = m_cell.KL - 1; k < m_model.Grid.KC; k++)
            {
                lo.LayerOption = k + 1;
                var data = EFDC_Layers.GetDataTS(cells, m_model, m_layer.Parameter.ID, times, m_start, ref m_end, m_layer, lo);
                if (data != null)
                {
                    // data[0][tt][0] is the single cell's first value at step tt.
                    int cnt = Math.Min(data[0].Length, size);
                    for (int tt = 0; tt < cnt; tt++)
                        wc[k][tt] = data[0][tt][0];
                }
            }
            m_layer.Name = layer_name;
            m_elevMin = float.MaxValue;
            m_elevMax = float.MinValue;
            m_zMin = double.MaxValue;
            m_zMax = double.MinValue;

            var ws = m_model.Results.OutputWS;
            // The water-surface file is opened on demand and closed at the end, even if it was
            // open before.
            if (!ws.IsOpened)
                ws.Open(Path.Combine(m_model.WorkPath, "#output\\EE_WS.OUT"));

            var cellids = new int[] { m_cell.ID - 1 };
            for (int st = 0; st < size; st++)
            {
                var core = new TSValue();
                core.Time = m_model.Results.Times[m_start + st];
                core.Elevation = new double[m_model.Grid.KC];
                core.Values = new float[m_model.Grid.KC];

                t = st + m_start;

                // vels[0] is the cell's entry at step t. It sets ElevMin and ElevMax and scales
                // the layer thicknesses below.
                vels = ws.ReadCellData(t, cellids);
                m_elevMin = Math.Min(m_elevMin, vels[0]);
                m_elevMax = Math.Max(m_elevMax, vels[0]);

                float elev = 0;
                // Heights add DZCK times vels[0] upward from the lowest active layer. Example:
                // vels[0] of 10 with DZCK 0.25 and 0.75 gives tops 2.5 and 10.
                for (int k = m_cell.KL - 1; k < m_model.Grid.KC; k++)
                {
                    elev = elev + m_model.Grid.DZCK(m_cell.ID - 1, k) * vels[0];
                    core.Elevation[k] = elev;
                    core.Values[k] = wc[k][st];

                    if (m_zMin > wc[k][st])
                        m_zMin = wc[k][st];
                    if (m_zMax < wc[k][st])
                        m_zMax = wc[k][st];
                }
                m_data.Add(core);
            }
            sMin = m_zMin;
            sMax = m_zMax;
            if (ws.IsOpened)
                ws.Close();
        }

        /// <summary>
        /// Recomputes the value range over every entry except the last time step.
        /// </summary>
        private void GetMinMaxValues()
        {
            m_zMin = double.MaxValue;
            m_zMax = double.MinValue;
            for (int t = 0; t < m_data.Count - 1; t++)
            {
                for (int k = m_cell.KL - 1; k < m_cell.Grid.KC; k++)
                {
                    if (m_zMin > m_data[t].Values[k])
                        m_zMin = m_data[t].Values[k];
                    if (m_zMax < m_data[t].Values[k])
                        m_zMax = m_data[t].Values[k];
                }
            }
        }

        /// <summary>
        /// Linear interpolation or extrapolation through (z1, r1) and (z2, r2). Example: r1 10, r2
        /// 20, z1 0, z2 2 and z 1 give (10·(−1) + 20·(−1)) / (−2) = 15. When z1 equals z2, the
        /// result is r1 for z up to z1 and r2 otherwise.
        /// </summary>
        private double Interpolate(double r1, double r2, double z1, double z2, double z)
        {
            double result = r1;
            try
            {
                if (z2 - z1 != 0)
                    result = (r1 * (z - z2) + r2 * (z1 - z)) / (z1 - z2);
                else if (z <= z1)
                    result = r1;
                else if (z > z2)
                    result = r2;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Averages corners 0 and 3 and corners 1 and 2. It then interpolates between those
        /// midpoints to where the value in Z equals m_zMin and m_zMax, setting X and Y of pMin and
        /// pMax.
        /// </summary>
        private void FindMinMaxPoints(DataPoint[] pts, ref DataPoint pMin, ref DataPoint pMax)
        {
            DataPoint top = new DataPoint((pts[0].X + pts[3].X) / 2, (pts[0].Y + pts[3].Y) / 2, (pts[0].Z + pts[3].Z) / 2);
            DataPoint bottom = new DataPoint((pts[1].X + pts[2].X) / 2, (pts[1].Y + pts[2].Y) / 2, (pts[1].Z + pts[2].Z) / 2);
            pMin.X = Interpolate(top.X, bottom.X, top.Z, bottom.Z, m_zMin);
            pMin.Y = (float)Interpolate(top.Y, bottom.Y, top.Z, bottom.Z, m_zMin);
            pMax.X = Interpolate(top.X, bottom.X, top.Z, bottom.Z, m_zMax);
            pMax.Y = (float)Interpolate(top.Y, bottom.Y, top.Z, bottom.Z, m_zMax);
        }

        /// <summary>
        /// For each pair of neighbouring time steps (Count-1 pairs) and each active layer, adds a
        /// quad ordered earlier-lower, earlier-upper, later-upper, later-lower. The lower edge is
        /// the top of the layer below, or zero for the lowest layer. RetValues is only appended to.
        /// </summary>
        private void BuildData()
        {
            if (m_data.Count == 0)
                return;
            DataPoint[] pts = new DataPoint[4];
            PointF[] dPts = new PointF[4];
            for (int t = 0; t < m_data.Count - 1; t++)
            {
                // With one layer the band runs from zero to the surface height, with the same
                // value at both ends, so colour changes only over time.
                if (m_cell.Grid.KC == 1)
                {
                    pts[0] = new DataPoint(m_data[t].Time, 0, m_data[t].Values[0]);
                    pts[1] = new DataPoint(m_data[t].Time, m_data[t].Elevation[0], m_data[t].Values[0]);
                    pts[2] = new DataPoint(m_data[t + 1].Time, m_data[t + 1].Elevation[0], m_data[t + 1].Values[0]);
                    pts[3] = new DataPoint(m_data[t + 1].Time, 0, m_data[t + 1].Values[0]);
                    RetValue retVal = new RetValue();
                    for (int i = 0; i < 4; i++)
                    {
                        retVal.pts[i] = new DataPoint();
                        retVal.pts[i].X = pts[i].X; retVal.pts[i].Y = pts[i].Y; retVal.Values[i] = pts[i].Z;
                    }
                    RetValues.Add(retVal);
                }
                else
                    for (int k = m_cell.KL - 1; k < m_cell.Grid.KC; k++)
                    {
                        // The lowest layer's band starts at zero elevation. Both corners at zero
                        // take the value interpolated to zero, or the layer value when no layer
                        // lies above.
                        if (k == m_cell.KL - 1)
                        {
                            // Example: values 10 at height 2 and 20 at height 4 extrapolate to
                            // (10·(−4) + 20·2) / (−2) = 0 at height zero.
                            double z = k + 1 < m_cell.Grid.KC ? Interpolate(m_data[t].Values[k], m_data[t].Values[k + 1], m_data[t].Elevation[k], m_data[t].Elevation[k + 1], 0) : m_data[t].Values[k];
                            pts[0] = new DataPoint(m_data[t].Time, 0, z);
                            pts[1] = new DataPoint(m_data[t].Time, m_data[t].Elevation[k], m_data[t].Values[k]);
                            pts[2] = new DataPoint(m_data[t + 1].Time, m_data[t + 1].Elevation[k], m_data[t + 1].Values[k]);
                            z = k + 1 < m_cell.Grid.KC ? Interpolate(m_data[t + 1].Values[k], m_data[t + 1].Values[k + 1], m_data[t + 1].Elevation[k], m_data[t + 1].Elevation[k + 1], 0) : m_data[t + 1].Values[k];
                            pts[3] = new DataPoint(m_data[t + 1].Time, 0, z);
                        }
                        else
                        {
                            pts[0] = new DataPoint(m_data[t].Time, m_data[t].Elevation[k - 1], m_data[t].Values[k - 1]);
                            pts[1] = new DataPoint(m_data[t].Time, m_data[t].Elevation[k], m_data[t].Values[k]);
                            pts[2] = new DataPoint(m_data[t + 1].Time, m_data[t + 1].Elevation[k], m_data[t + 1].Values[k]);
                            pts[3] = new DataPoint(m_data[t + 1].Time, m_data[t + 1].Elevation[k - 1], m_data[t + 1].Values[k - 1]);
                        }

                        RetValue retVal = new RetValue();
                        for (int i = 0; i < 4; i++)
                        {
                            retVal.pts[i] = new DataPoint();
                            retVal.pts[i].X = pts[i].X; retVal.pts[i].Y = pts[i].Y; retVal.Values[i] = pts[i].Z;
                        }
                        RetValues.Add(retVal);
                    }
            }
        }

        /// <summary>
        /// Resets the ramp limits to sMin and sMax, which are public and may have been changed.
        /// </summary>
        public void UpdateColorRamp()
        {
            m_colors.SetLimits((float)sMin, (float)sMax);
        }

        /// <summary>
        /// Quads whose dMin equals dMax are skipped. Each quad is filled and outlined in the colour
        /// of its mean corner value, so the 2-pixel outline matches the fill instead of staying
        /// black.
        /// </summary>
        public void Draw(System.Drawing.Graphics g)
        {
            Pen p = new Pen(Color.Black, 2.0f);
            SolidBrush br = new SolidBrush(Color.Blue);
            for (int m = 0; m < RetValues.Count; m++)
            {
                if (RetValues[m].dMin == RetValues[m].dMax) continue;

                br = new SolidBrush(m_colors.Interpolate((float)RetValues[m].Values.Average(), false));
                g.FillPolygon(br, RetValues[m].dPts, System.Drawing.Drawing2D.FillMode.Winding);
                p.Color = br.Color;
                g.DrawPolygon(p, RetValues[m].dPts);
            }
        }
    }

    #endregion

}
