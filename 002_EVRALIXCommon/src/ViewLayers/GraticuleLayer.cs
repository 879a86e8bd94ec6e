/*
 * Builds and draws a coordinate grid over a map extent. Lines are spaced either in map units or,
 * when ShowGeographic is set, in longitude and latitude that is projected to UTM for each point.
 * UpdateBounds must run before GenerateLines, because it derives the shared min, max and spacing
 * fields that GenerateLines snaps and subdivides into Polyline3D objects and edge labels. Draw
 * renders those objects and labels, and the properties dialog changes settings before a redraw.
 */
using OpenTK.Graphics.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using Newtonsoft.Json;
using MongoDB.Bson.IO;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers.Settings;
using DialogResult = System.Windows.Forms.DialogResult;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;

namespace EVRALIX.Common.ViewLayers
{
    public class GraticuleLayer : Layer
    {
        /// <summary>
        /// Number of sample points per grid interval, so geographic lines are drawn as curves built
        /// from short segments.
        /// </summary>
        protected int m_int = 10;
        protected Projection m_prj;
        /// <summary>
        /// When true the grid fields hold degrees and the points are converted through m_prj before
        /// drawing.
        /// </summary>
        protected bool m_geo;
        protected float m_Xmin;
        protected float m_Xmax;
        protected float m_dX;
        protected float m_Ymin;
        protected float m_Ymax;
        protected float m_dY;
        protected UnitConversion.Units m_units;

        public double Delta;

        /// <summary>
        /// Construct a new empty Graticule
        /// </summary>
        /// <param Name="id">The Handle of the Layer</param>
        public GraticuleLayer(int id) : base(id)
        {
            m_line = new Pen(Color.Silver);
            m_label_format = "G";
            m_units = new UnitLengthMeter();
            m_legend = false;
            InitContexMenu();
        }

        /// <summary>
        /// Create a new graticule for a fixed extent
        /// </summary>
        /// <param Name="bounds"></param>
        /// <param Name="zone"></param>
        public GraticuleLayer(Bounds bounds, int zone, int id) : this(id)
        {
            // Bounds are stored first so the layer extent matches, then spacing is derived and
            // lines are built.
            m_bounds = bounds;
            UpdateBounds(bounds, zone);
            GenerateLines();
        }

        /// <summary>
        /// Common graticule properties
        /// </summary>
        public Projection Projection { get { return m_prj; } set { m_prj = value;  } }

        public bool ShowGeographic { get { return m_geo; }  set { m_geo = value; } }
        public float Xmin { get { return m_Xmin; } set { m_Xmin = value; } }
        public float Xmax { get { return m_Xmax; } set { m_Xmax = value; } }
        public float DeltaX { get { return m_dX; } set { m_dX = value; } }
        public float Ymin { get { return m_Ymin; } set { m_Ymin = value; } }
        public float Ymax { get { return m_Ymax; } set { m_Ymax = value; } }
        public float DeltaY { get { return m_dY; } set { m_dY = value; } }
        public int PointCount { get { return m_int;  }  set { m_int = value; } }

        public UnitConversion.Units Units { get { return m_units; } set { m_units = value; } }

        /// <summary>
        /// Update graticule extents after new bounds
        /// </summary>
        /// <param Name="bounds">The new Map bounds</param>
        /// <param Name="zone">The UTM zone</param>
        public void UpdateBounds(Bounds bounds, int zone)
        {
            // A projection is created on first use; the zone is always overwritten.
            m_prj = m_prj ?? new Projection();
            m_prj.Zone = zone;
            double xmin, ymin, xmax, ymax;

            if (!m_geo)
            {
                // In map mode the corners are used directly; in geographic mode the corners are
                // converted from UTM to degrees.
                xmin = (float)bounds.Min.X;
                xmax = (float)bounds.Max.X;
                ymin = (float)bounds.Min.Y;
                ymax = (float)bounds.Max.Y;
            }
            else
            {
                m_prj.UTM_2_Geo(bounds.Min.X, bounds.Min.Y,out xmin,out ymin);
                m_prj.UTM_2_Geo(bounds.Max.X, bounds.Max.Y,out xmax,out ymax);
                m_Xmin = (float)xmin;
                m_Ymin = (float)ymin;
                m_Xmax = (float)xmax;
                m_Ymax = (float)ymax;
            }

            /// create finer bounds
            int nAutoScale = 5;
            int nAutoScaleY = 5;
            // The target spacing is a fifth of the range. For example, a 0 to 1000 x range asks
            // AutoScaling for about 200 per step.
            float pixelsize = (float)((xmax - xmin) / nAutoScale);
            float pixelsizeY = (float)((ymax - ymin) / nAutoScaleY);

            Utilities.AutoScaling((float)xmin, (float)xmax, pixelsize, out m_Xmin, out m_Xmax, out m_dX, out nAutoScale);
            Utilities.AutoScaling((float)ymin, (float)ymax, pixelsizeY, out m_Ymin, out m_Ymax, out m_dY, out nAutoScaleY);
            // The two axis spacings are averaged so both directions use one spacing. For example,
            // 200 and 100 become 150.
            m_dX = (m_dX + m_dY) / 2f;
            m_dY = m_dX;
        }

        /// <summary>
        /// Adds the number of vertical lines to the number of sample points along each vertical
        /// line, using the unsnapped extents.
        /// </summary>
        public int GetLineCount()
        {
            float stretchX = m_Xmax - m_Xmin;
            float stretchY = m_Ymax - m_Ymin;
            float delX = m_dX / m_int;
            float delY = m_dY / m_int;
            int linesX = (int)(stretchX / m_dX) + 1;
            int linesY = (int)(stretchY / delY) + 1;
            return (linesX + linesY);
        }

        public void GenerateLines()
        {
            // Extents are snapped outward to multiples of the spacing. For example, 130 to 870
            // with spacing 200 becomes 0 to 1000, giving 6 vertical lines.
            float xmin = (float)Math.Floor(m_Xmin / m_dX) * m_dX;
            float xmax = (float)(Math.Floor(m_Xmax / m_dX) + 1.0) * m_dX;
            float ymin = (float)Math.Floor(m_Ymin / m_dY) * m_dY;
            float ymax = (float)(Math.Floor(m_Ymax / m_dY) + 1.0) * m_dY;
            float stretchX = xmax - xmin;
            float stretchY = ymax - ymin;

            // Degenerate extents or spacing leave the existing lines and labels untouched.
            if (stretchX <= 0 || stretchY <= 0 || m_dX <= 0 || m_dY <= 0) return;
            m_objects.Clear();
            m_label_list.Clear();

            float delX = m_dX / m_int;
            float delY = m_dY / m_int;
            int linesX = (int)(stretchX / m_dX) + 1;
            // Each vertical line gets one point per delY. With m_int 10 and spacing 200, that is a
            // point every 20 units.
            int linesY = (int)(stretchY / delY) + 1;
            double value, x, y, X, Y;

            for (int i = 0; i < linesX; i++)
            {
                X = xmin + i * m_dX;
                Polyline3D polyline = new Polyline3D();
                polyline.Name = Format(X);
                for (int j = 0; j < linesY; j++)
                {
                    value = ymin + j * delY;
                    x = X;
                    y = value;
                    if (m_geo)
                    {
                        m_prj.Geo_2_UTM(X, value,out x,out y);
                    }
                    polyline.Add(x, y, 0);
                }
                m_objects.Add(polyline);

                // Only inner vertical lines are labeled, at both ends and rotated 90 degrees, so
                // labels are not placed on the outer frame lines.
                if (i > 0 && i < linesX - 1)
                {
                   m_label_list.AddLabel(polyline[0], polyline.Name, TextAlign.MiddleLeft, 90f);
                   m_label_list.AddLabel(polyline[polyline.PointCount - 1], polyline.Name, TextAlign.MiddleRight, 90f);
                }
            }

            // The counts are recomputed for horizontal lines: one line per m_dY, sampled every
            // delX.
            linesY = (int)(stretchY / m_dY) + 1;
            linesX = (int)(stretchX / delX) + 1;

            for (int j = 0; j < linesY; j++)
            {
                value = ymin + j *  m_dY;

                Polyline3D polyline = new Polyline3D();
                polyline.Name = Format(value);
                for (int i = 0; i < linesX; i++)
                {
                    X = xmin + i * delX;
                    x = X;
                    y = value;
                    if (m_geo)
                    {
                        m_prj.Geo_2_UTM(X, value,out x,out y);
                    }
                    polyline.Add(x, y, 0);
                }
                m_objects.Add(polyline);

                // Horizontal lines are labeled at both ends, including the outer ones.
                m_label_list.AddLabel(polyline[0], polyline.Name, TextAlign.MiddleRight);
                m_label_list.AddLabel(polyline[polyline.PointCount - 1], polyline.Name, TextAlign.MiddleLeft);
            }

           // The display list and the cached label list are dropped so the next draw rebuilds them
           // from the new lines.
           ClearDisplayList();
            m_gl_label = -1;/// label list needs to be recreated

        }

        /// <summary>
        /// Label text: map mode and arc-degree units give the value rounded to 3 decimals.
        /// Arc-minute and arc-second units split the absolute value into parts and put the sign in
        /// front. For example, -12.5125 in arc seconds gives 12 degrees, 30.75 minutes floored to
        /// 30, and 45 seconds, so -12°30′45″. Other units fall through to rounding.
        /// </summary>
        public string Format(double value)
        {
            if (m_geo)
            {
                if (m_units is UnitArcDegree) return Math.Round(value, 3).ToString(m_label_format);
                string sgn = value < 0 ? "-" : "";
                double av = Math.Abs(value);
                double val1 = Math.Floor(av);
                double val2 = 60 * (av - val1);
                if (m_units is UnitArcMinute) return string.Format("{0}{1}°{2}′", sgn, val1, val2.ToString(m_label_format));
                val2 = Math.Floor(val2);
                double val3 = 60 * (60 * (av - val1) - val2);
                if (m_units is UnitArcSecond) return string.Format("{0}{1}°{2:00}′{3}″", sgn, val1, val2, val3.ToString(m_label_format));
            }

            return Math.Round(value, 3).ToString(m_label_format);
        }

        /// <summary>
        /// Draw the Layer
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!m_visible || IsReDrawn) return;
            UpdateTransformations(viewer);
            // One colour and width is set for the whole grid from the layer pen.
            GL.Color3(m_line.Color);
            GL.LineWidth(m_line.Width);
            
            
            Polyline3D polyline;
            foreach (object O in m_objects)
            {
                if (O is Polyline3D)
                {
                    polyline = (Polyline3D)O;
                    // Every line takes the layer pen, so style changes apply without regenerating
                    // the lines.
                    polyline.Style = m_line;
                    polyline.Draw(viewer, _toViewer);
                    if (m_labeled && polyline.Labels.Count > 0)
                    {
                        foreach (TextLabel T in polyline.Labels)
                        {
                            // Label text is parsed back to a number and formatted with LabelFormat
                            // each time the layer is drawn. Degree-minute labels are kept as they are.
                            if (T.Text.IndexOf('°') < 0)
                                T.Text = Utilities.ParseDblSafe(T.Text, 0.0).ToString(LabelFormat);
                        }
                        polyline.Labels.Draw(viewer, _toViewer, m_isView3D);
                    }
                }
            }
            
            if (m_labeled && m_label_list.Count > 0)
            { 
                foreach (TextLabel T in m_label_list)
                {
                    if (T.Text.IndexOf('°') < 0)
                        T.Text = Utilities.ParseDblSafe(T.Text, 0.0).ToString(LabelFormat);
                }
                m_label_list.Draw(viewer, _toViewer, m_isView3D);
            }
            IsReDrawn = true;
        }

        /// <summary>
        /// Create the graticule context menu
        /// </summary>
        /// <returns>ContextMenuStrip</returns>
        public override ContextMenuStrip InitContexMenu()
        {
            // create a new context menu
            m_menu = new ContextMenuStrip();
            
            m_menu.Items.Add(new ToolStripMenuItem("Properties" + " ...", null, ChangePropertiesClick));
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Changes take effect only when the dialog returns OK; then the layer is redrawn, the
        /// manager refreshes and listeners are notified.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmGratiluceOptions g = new frmGratiluceOptions(this);
            Utilities.SetControlCenter(Manager.Parent, g);
            if (g.ShowDialog(Manager.Parent) == DialogResult.OK)
            {
                ReDraw();
                m_manager.RefreshData(null);
                OnPropertiesChanged(sender, e);
            }
        }
    }
}
