/*
 * Keeps an ordered list of 3D points (m_points, with m_bounds, m_centroid and _coordSys from
 * PointCollection) and edits, measures, draws and exports it as a line. Most edits call
 * SmoothingProcess, which fills the derived arrays m_X/m_Y/m_Z in one of two ways: a plain copy
 * for a linear line, or solved B-spline control values for a spline. SmoothingProcess also zeroes
 * m_vbo[0], so the next Draw3D rebuilds vertex data through UpdateVBO. Hit tests (GetObjectAt,
 * IsCloseTo) return encoded positions that InsertNodeAt, AddPoint, DeleteNodeAt and SplitAt
 * decode. River-mile labels are placed by walking the segments in a projected frame. Output goes
 * to immediate-mode OpenGL, to buffer objects chosen by viewer.VersionGL, to scene shapes through
 * the Bake methods, or to text and JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;

using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers.Controls;

using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

using LabelLayer = EVRALIX.Common.ViewLayers.LabelLayer;
using ListViewItem = System.Windows.Forms.ListViewItem;
using DataGridView = System.Windows.Forms.DataGridView;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.Graphics.Controls;
using Newtonsoft.Json.Linq;
using MongoDB.Bson.Serialization.Attributes;
using System.Windows.Forms;
using EVRALIX.Common.Geometry.Serializers;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// BSON reads and writes of this class go through Polyline3DSerializer instead of the default
    /// class map.
    /// </summary>
    [BsonSerializer(typeof(Polyline3DSerializer))]
    public class Polyline3D : PointCollection
    {
        public string Name = string.Empty;
        public Layer Parent;
        public int Record = -1;
        /// <summary>
        /// Chooses the path in SmoothingProcess and in every draw method: Spline solves control
        /// values, any other value copies the points.
        /// </summary>
        protected PolylineType m_type;
        /// <summary>
        /// Derived per-axis arrays. In linear mode they hold count entries that mirror m_points. In
        /// spline mode they hold count+2 entries: slots 0 and count+1 are phantom points, and slots
        /// 1..count hold the solved X and Y control values while Z keeps the raw coordinates.
        /// </summary>
        protected float[] m_X;
        protected float[] m_Y;
        protected float[] m_Z;
        protected bool m_closed;
        protected bool m_visible = true;
        protected bool m_selected;
        /// <summary>
        /// Set true only at the end of a full solve in ComputeBSpline and false by Clear; every
        /// spline drawing branch requires it, and otherwise falls back to the points or draws no
        /// curve.
        /// </summary>
        protected bool m_spline_ready;
        protected bool m_showlines = true;
        protected bool m_showmarkers;
        protected bool m_showrivermile;
        protected bool m_showlabels;

        /// <summary>
        /// River-mile labels filled by CreateRiverMiles and drawn by ReDrawLabels.
        /// </summary>
        protected LabelList m_rm_labels = new LabelList();
        /// <summary>
        /// Multiplies projected distance into measure units; with 0.001 a 1500-unit walk adds 1.5
        /// to the measure.
        /// </summary>
        protected double m_rm_scale = 0.001;
        /// <summary>
        /// Measure value assigned to the starting point of the walk.
        /// </summary>
        protected double m_rm_offset = 0.0;
        /// <summary>
        /// Spacing of labels in measure units; labels land on every multiple of this value.
        /// </summary>
        protected double m_rm_delta = 1.0; // every 1 mile
        protected int m_rm_unitidx = 0;

        protected LabelList m_point_labels = new LabelList();

        /// <summary>
        /// Spline samples per input point: a 5-point spline is drawn from 20 * 5 = 100 intervals.
        /// </summary>
        protected int m_refines = 20;
        protected float m_point_size = 2.0f;
        protected Color m_point_color = Color.Black;
        protected int m_point_id = -1;
        /// <summary>
        /// Distance below which CheckCloseVertices treats two coordinates as equal; ComputeBSpline
        /// also compares pivots against a tenth of it.
        /// </summary>
        protected double m_tolerance = 0.00001;

        /// <summary>
        /// Line style. The line part of Draw(Viewer, ...) and the pen-based smooth-line methods
        /// draw nothing while it is null.
        /// </summary>
        protected System.Drawing.Pen m_pen;
        protected SymbolObject m_symbol;

        /// <summary>
        /// Program handle created only by LoadVBO_Points3D; DrawVBO binds it, so it stays 0 until
        /// that method has run.
        /// </summary>
        protected int m_shader;
        /// <summary>
        /// Slot 0 holds the element count, not a buffer name, and 0 there means the data must be
        /// rebuilt. Slot 1 holds vertices, 2 indices, 4 marker colors and 5 line colors.
        /// </summary>
        protected int[] m_vbo = new int[6];
        /// <summary>
        /// Same layout as m_vbo for the shader-based point buffers: slot 0 is the vertex count, 1
        /// positions, 5 marker colors.
        /// </summary>
        protected int[] m_vbo_shaders = new int[6];
        /// <summary>
        /// Slot 0 takes the vertex array object; slots 1 and 5 hold the attribute locations 0 and 1
        /// that LoadVBO_Points3D binds to position and color.
        /// </summary>
        protected int[] m_vao = new int[6];
        /// <summary>
        /// Filled by UpdateVBO with positions already passed through viewer.Forward, so they are
        /// ready to draw without a further transform.
        /// </summary>
        protected Vector3[] m_vertices;
        protected Vector3[] m_vertices_points;
        protected Vector4[] m_colors;   // Line
        protected Vector4[] m_colors_points;   // Marker
        protected int[] m_indices;

        protected bool m_editable;

        /// <summary>
        /// Vertex stage: multiplies each position by the MVP uniform and passes the per-vertex
        /// color on.
        /// </summary>
        private string srcVertexShader = "#version 330 core \r\n            layout(location = 0) in vec3 position;\r\n            layout(location = 1) in vec4 color;\r\n\r\n            out vec4 fColor;\r\n            uniform mat4 MVP;\r\n            void main() {\r\n              gl_Position = MVP * vec4(position, 1.0f);\r\n              fColor = color;\r\n            }";

        /// <summary>
        /// Fragment stage for point sprites: drops fragments outside the unit circle of
        /// gl_PointCoord and builds a sphere normal from the rest. Diffuse light from lightDir plus
        /// a Blinn specular term then makes each point look like a lit ball.
        /// </summary>
        private string srcFragmentShader = "#version 330 core \r\n            precision highp float;\r\n            in vec4 fColor;\r\n            out vec4 vFragColor;\r\n\r\n            uniform vec3 lightDir = vec3(0.0f, 0.0f, 1.0f);\r\n            void main()\r\n            {\r\n                 float Ns = 250;\r\n                vec4 mat_specular=vec4(1); \r\n                vec4 light_specular=vec4(1); \r\n                vec3 N;\r\n                N.xy = gl_PointCoord* 2.0 - vec2(1.0);    \r\n                float mag = dot(N.xy, N.xy);\r\n                if (mag > 1.0) discard;\r\n                N.z = sqrt(1.0-mag);\r\n                float diffuse = max(0.0, dot(lightDir, N));\r\n                vec3 eye = vec3 (0.0, 0.0, 1.0);\r\n                vec3 halfVector = normalize( eye + lightDir);\r\n                float spec = max( pow(dot(N,halfVector), Ns), 0.0); \r\n                vec4 S = light_specular*mat_specular* spec;\r\n                vFragColor = fColor * diffuse + S; \r\n            }";

        public Polyline3D()
        {
        }

        public Polyline3D(PolylineType polytype)
        {
            m_type = polytype;
        }

        /// <summary>
        /// Only the points are passed on; type, name, closure, style and tolerance keep their
        /// defaults. A null source yields a null list, which AddPoints ignores, so the result is
        /// empty.
        /// </summary>
        public Polyline3D(Polyline3D poly)
        {
            this.AddPoints(poly?.Points);
        }

        public PolylineType Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                // Recomputing here keeps m_X/m_Y/m_Z in the layout of the new type: count entries
                // for linear, count+2 for spline.
                SmoothingProcess();
            }
        }

        /// <summary>
        /// -1 means no selected point; GetPointAt, MovePointID and ClearSelection change it.
        /// </summary>
        public int SelectedID
        {
            get { return m_point_id; }
        }

        /// <summary>
        /// Moves the point id
        /// </summary>
        /// <param name="id"></param>
        public void MovePointID(int id)
        {
            // Steps the selection and wraps once past either end. With 5 points, id 4 plus 1 gives
            // 5 and wraps to 0. With no selection (-1), a step of -1 gives -2 and wraps to 4. A
            // jump more than one lap away snaps to the opposite end rather than being reduced
            // modulo the count. With no points the id ends at -1.
            m_point_id += id;
            if (m_point_id < 0)
            {
                m_point_id = m_points.Count - 1;
            }
            if (m_point_id >= m_points.Count)
            {
                m_point_id = 0;
            }
        }

        public bool IsEditable
        {
            get { return m_editable; }
            set { m_editable = value; }
        }

        public bool IsSelected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }

        public bool IsClosed
        {
            get { return m_closed; }
            set { m_closed = value; }
        }

        public Pen Style
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        public SymbolObject Marker { get => m_symbol; set => m_symbol = value; }

        public bool ShowLines
        {
            get { return m_showlines; }
            set { m_showlines = value; }
        }

        public bool ShowMarkers
        {
            get { return m_showmarkers; }
            set { m_showmarkers = value; }
        }

        public bool ShowRiverMiles
        {
            get { return m_showrivermile; }
            set { m_showrivermile = value; }
        }

        public bool ShowLabels
        {
            get { return m_showlabels; }
            set { m_showlabels = value; }
        }

        public LabelList Labels { get => m_point_labels; set => m_point_labels = value; }
        
        public LabelList RiverMiles { get => m_rm_labels; set => m_rm_labels = value; }

        public double Tolerance
        {
            get { return m_tolerance; }
            set { m_tolerance = value; }
        }

        public int RMUnit
        {
            get => m_rm_unitidx;
            set => m_rm_unitidx = value;
        }

        public bool Visible
        {
            get => m_visible;
            set => m_visible = value;
        }

        public double Interval
        {
            get => m_rm_delta;
            set => m_rm_delta = value;
        }

        public double Offset
        {
            get => m_rm_offset;
            set => m_rm_offset = value;
        }
        public double Factor
        {
            get => m_rm_scale;
            set => m_rm_scale = value;
        }

        /// <summary>
        /// Reprojects the points in place into the WGS84 UTM zone that holds the centre of the
        /// bounds. The northern zone is chosen when the centre Y is positive.
        /// </summary>
        public void ConverttoUTM()
        {
            ICoordinateTransformation trans = null;
            Point3D center = m_bounds.Center;
            int zone = Cartography.GetZone(center.X, center.Y);
            ProjectedCoordinateSystem utmcs = ProjectedCoordinateSystem.WGS84_UTM(zone, center.Y > 0);
            CoordinateTransformationFactory ctFactory = new CoordinateTransformationFactory();
            // When no transform can be built, trans stays null and points, bounds and the
            // coordinate system are all left unchanged.
            trans = ctFactory.CreateFromCoordinateSystems(this._coordSys, utmcs);
            if (trans != null)
            {
                double wx, wy;
                double sx = 0, sy = 0;
                for (int i = 0; i < m_points.Count; i++)
                {
                    (wx, wy) = Cartography.Transform(trans, m_points[i].X, m_points[i].Y);
                    m_points[i].X = wx;
                    m_points[i].Y = wy;
                    sx += wx;
                    sy += wy;
                }
                // The centroid fields hold the sum of the coordinates, not their mean; Translate
                // keeps the same convention by adding dX * count.
                m_centroid.X = sx;
                m_centroid.Y = sy;
                m_bounds = m_bounds.Transform(trans);
                this._coordSys = utmcs;
            }
        }
        /// <summary>
        /// Length of the Poliline line in map unit
        /// </summary>
        public double Length
        {
            // Sums the 3D segment lengths from first to last point; the closing segment of a
            // closed line is not included. For (0,0,0), (3,4,0), (3,4,12) the result is 5 + 12 =
            // 17, and it is 0 for fewer than two points.
            get
            {
                double dx, dy, dz, len = 0.0; ;
                if (Points.Count > 1)
                {
                    Point3D p2, p1 = Points[0];
                    for (int i = 1; i < Points.Count; i++)
                    {
                        p2 = Points[i];
                        dx = p2.X - p1.X;
                        dy = p2.Y - p1.Y;
                        dz = p2.Z - p1.Z;
                        len += Math.Sqrt(dx * dx + dy * dy + dz * dz);
                        p1 = Points[i];
                    }
                }
                return len;
            }
        }

        /// <summary>
        /// Same in-place reprojection as ConverttoUTM, but with a transform the caller supplies;
        /// afterwards the points belong to trans.TargetCS.
        /// </summary>
        public override void ChangeCoordSys(ICoordinateTransformation trans)
        {
            if (trans == null) return;
            double wx, wy;
            double sx = 0, sy = 0;

            foreach (Point3D p in m_points)
            {
                (wx, wy) = Cartography.Transform(trans, p.X, p.Y);
                p.X = wx;
                p.Y = wy;
                sx += wx;
                sy += wy;
            }
            m_centroid.X = sx;
            m_centroid.Y = sy;
            m_bounds = m_bounds.Transform(trans);
            this._coordSys = trans.TargetCS;
        }

        /// <summary>
        /// Calculates the total length, shortest and longest segments, and average length of segments.
        /// </summary>
        /// <returns>An array containing the total length, shortest, longest, and average lengths.</returns>
        public double[] Statistics()
        {
            // Works on 3D segment lengths. For segments of 3, 4 and 5 the result is { 12, 3, 5, 4
            // }: total, shortest, longest, and total divided by the segment count.
            int count = Points.Count;
            double dx, dy, dz, dist, total = 0;
            double nmin = double.MaxValue;
            double nmax = double.MinValue;

            if (count > 1)
            {
                Point3D p2, p1 = Points[0];
                for (int i = 1; i < count; i++)
                {
                    p2 = Points[i];
                    dx = p2.X - p1.X;
                    dy = p2.Y - p1.Y;
                    dz = p2.Z - p1.Z;
                    dist = Math.Sqrt(dx * dx + dy * dy + dz * dz);
                    total += dist;

                    if (nmin > dist)
                        nmin = dist;

                    if (nmax < dist)
                        nmax = dist;

                    p1 = Points[i];
                }
                var stats = new double[] { total, nmin, nmax, total / (count - 1) };

                return stats;
            }
            // With fewer than two points there is no segment, so null comes back instead of an
            // array.
            return null;
        }

        /// <summary>
        /// Only the point list and the spline flag are reset; m_X/m_Y/m_Z and the buffers keep
        /// their previous contents, but spline drawing stops because m_spline_ready is false.
        /// </summary>
        public override void Clear()
        {
            m_points.Clear();
            this.m_spline_ready = false;
        }

        /// <summary>
        /// Provides points with data to create paths
        /// </summary>
        /// <param name="rank"></param>
        /// <returns></returns>
        public List<DataPoint> DataPoints(int rank = 2)
        {
            int n = Math.Min(rank, 2);

            // Matching rank: Array rank (specified by the 'rank' parameter)
            List<DataPoint> referencePoints = new List<DataPoint>();

            // Iterate through the points in the collection
            foreach (var point in m_points)
            {
                double x = point.X;  // First dimension (x)
                // rank sets the length of the float array. Rank 1 holds Y only, and rank 2 or more
                // holds Y then Z with any further slots left at zero. Rank 0 fails on the first
                // point because slot 0 does not exist.
                float[] otherDims = new float[rank];  // Remaining dimensions
                otherDims[0] = (float)point.Y;
                if (rank > 1) otherDims[1] = (float)point.Z;

                referencePoints.Add(new DataPoint(x, otherDims));
            }

            return referencePoints;
        }


        /// <summary>
        /// Each single Add recomputes all derived arrays, so adding n points one by one costs n
        /// recomputes; AddPoints does the same work once.
        /// </summary>
        public override void Add(Point3D vertex)
        {
            base.Add(vertex);
            SmoothingProcess();
        }

        public override void AddPoints(List<Point3D> vertices)
        {
            // A null list is ignored, and no recompute happens.
            if (vertices == null) return;
            base.AddPoints(vertices);
            this.SmoothingProcess();
        }

        public override void InsertPoint(int index, Point3D vertex)
        {
            base.InsertPoint(index, vertex);
            this.SmoothingProcess();
        }

        /// <summary>
        /// Inserts a vertex where the point hits the line and returns its new index, or -1 when
        /// nothing is within tolerance.
        /// </summary>
        public int InsertNodeAt(Point3D point, float tolerance)
        {
            double pnn = GetObjectAt(point, tolerance, false);
            if (pnn >= 0)
            {
                // The integer part of the GetObjectAt result is the start of the hit segment or
                // the hit vertex. A hit at 2.4 on segment 2–3 inserts at index 3. A hit on vertex
                // 2 also inserts right after it.
                int index = (int)pnn;
                // A hit on the last vertex has no following segment, so the point is appended
                // instead.
                if (index >= m_points.Count - 1)
                {
                    this.Add(point);
                    return m_points.Count - 1;
                }
                else
                {
                    this.InsertPoint(index + 1, point);
                    return index + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// A point is found at the specified position and with tolerance
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public override Point3D GetPointAt(Point3D pt, float tolerance)
        {
            // Returns the first point within tolerance in list order and makes it the selection.
            // When nothing is close, null is returned and the selection stays as it was.
            for (int i = 0; i < m_points.Count; i++)
            {
                if (m_points[i].IsCloseTo(pt, tolerance))
                {
                    m_point_id = i;
                    return m_points[i];
                }
            }
            return null;
        }

        public string GetInfo()
        {
            return string.Format("Name: {0}\nPoint Count: {1}\nCurrent selected point index: {2}\nLength: {3}",
                this.Name, this.Points.Count, m_point_id, this.Length);
        }

        /// <summary>
        /// Averages only X and Y; the result's Z is always 0.
        /// </summary>
        public Point3D GetMidPoint(Point3D a, Point3D b)
        {
            double x = (a.X + b.X) / 2.0;
            double y = (a.Y + b.Y) / 2.0;
            return new Point3D(x, y, 0.0);
        }

        /// <summary>
        /// Returns an encoded hit. An integer i means vertex i is within tolerance. i + f means
        /// segment i–(i+1) matched, with f the non-negative value from Geometry.IsNearBy. -1 means
        /// no hit.
        /// </summary>
        public double GetObjectAt(Point3D point, float tolerance, bool endNodeOnly)
        {
            int count = m_points.Count;
            // Only the two ends are tested, first before last. m_points[0] is read without a count
            // check, so this path needs at least one point.
            if (endNodeOnly)
            {
                if (Geometry.IsClosed(m_points[0], point, tolerance))
                    return 0;

                if (Geometry.IsClosed(m_points[count - 1], point, tolerance))
                    return (count - 1);

                return -1;
            }
            else
            {
                // Vertices are checked before segments, so a click near a vertex reports the
                // vertex even when a segment is also near.
                for (int i = 0; i < count; i++)
                {
                    if (Geometry.IsClosed(m_points[i], point, tolerance))
                        return i;
                }

                if (count > 1)
                {
                    for (int i = 0; i < count - 1; i++)
                    {
                        // Segments are scanned from the start and the first match wins, even if a
                        // later segment is closer.
                        double pnn = Geometry.IsNearBy(point.X, point.Y, m_points[i].X, m_points[i].Y, m_points[i + 1].X, m_points[i + 1].Y, tolerance);
                        if (pnn >= 0)
                            return i + pnn;
                    }
                }

                return -1;
            }
        }

        public void ClearSelection()
        {
            m_point_id = -1;
        }

        /// <summary>
        /// Indexes outside the list are ignored without recomputing.
        /// </summary>
        public override void RemoveAt(int index)
        {
            if (index >= 0 && index < this.m_points.Count)
            {
                m_points.RemoveAt(index);
                this.SmoothingProcess();
            }
        }

        /// <summary>
        /// Moves the position of the specified point
        /// </summary>
        /// <param name="index">Index of the point to move</param>
        /// <param name="X">New X coordinate</param>
        /// <param name="Y">New Y coordinate</param>
        public override void ChangePoint(int index, float X, float Y)
        {
            // The base class moves the point, then the derived arrays are rebuilt so a spline
            // follows the new position.
            base.ChangePoint(index, X, Y);
            this.SmoothingProcess();
        }

        public override void ChangePoint(int index, Point3D pt)
        {
            base.ChangePoint(index, pt);
            this.SmoothingProcess();
        }

        /// <summary>
        /// Performs a smoothing process of the different points
        /// </summary>
        public void SmoothingProcess()
        {
            // Rebuilds m_X/m_Y/m_Z from m_points after any change, either through the spline solve
            // or as a plain float copy.
            PolylineType type = m_type;
            switch (type)
            {
                case PolylineType.Spline:
                    {
                        ComputeBSpline();
                        break;
                    }
                default:
                    {
                        // Linear layout: one entry per point, no phantom slots.
                        int count = m_points.Count;
                        m_X = new float[count];
                        m_Y = new float[count];
                        m_Z = new float[count];
                        for (int i = 0; i < count; i++)
                        {
                            m_X[i] = (float)m_points[i].X;
                            m_Y[i] = (float)m_points[i].Y;
                            m_Z[i] = (float)m_points[i].Z;
                        }
                        break;
                    }
            }
            // Zeroing the element count makes the next Draw3D call UpdateVBO. The old buffers are
            // not deleted here; UpdateVBO releases them through ClearVBO before loading new ones.
            this.m_vbo[0] = 0; // will load vbo
        }

        /// <summary>
        /// Computes the points of a B-Spline from the original raw points
        /// </summary>
        public void ComputeBSpline()
        {
            // Solves for cubic B-spline control values so the sampled curve passes through every
            // point. The unknowns are slots 1..count; phantom slots 0 and count+1 are set by
            // reflection.
            int count = m_points.Count;
            // Square system over count+2 slots, of which rows and columns 1..count are used.
            var m = new double[count + 2, count + 2];
            var x = new float[count + 2];
            var y = new float[count + 2];
            this.m_X = new float[count + 2];
            this.m_Y = new float[count + 2];
            this.m_Z = new float[count + 2];

            int i, j, // center row index
                k; // iteration variable
            // Raw coordinates go into slots 1..count and serve as the right-hand side of the
            // solve; m_Z keeps these raw values and is never solved.
            for (i = 0; i < count; i++)
            {
                m_X[i + 1] = (float)m_points[i].X;
                m_Y[i + 1] = (float)m_points[i].Y;
                m_Z[i + 1] = (float)m_points[i].Z;
            }
            this.UpdatePhantomPoints(ref m_X, count);
            this.UpdatePhantomPoints(ref m_Y, count);
            this.UpdatePhantomPoints(ref m_Z, count);

            // With fewer than three points there is nothing to solve: the arrays hold the points
            // and phantoms, and m_spline_ready is not set.
            if (count < 3) return;

            double df;
            // Build matrix out here
            for (i = 0; i < count + 2; i++)
            {
                for (j = 0; j < count + 2; j++)
                {
                    m[i, j] = 0;
                }
            }

            double val = 1.0 / 6.0;

            // Interior rows apply the uniform B-spline weights 1/6, 4/6, 1/6, so the curve at
            // point i equals the weighted sum of control values i-1, i, i+1. For X = 0, 6, 0, the
            // middle row gives 4/6 * x2 = 6, so x2 = 9: the control value overshoots so the curve
            // reaches 6.
            for (i = 2; i <= count - 1; i++)
            {
                m[i, i - 1] = 1 * val;
                m[i, i] = 4 * val;
                m[i, i + 1] = 1 * val;
            }
            // End rows are identity rows, so the first and last control values equal the end
            // points and the curve starts and ends on them.
            m[1, 1] = 1;
            m[count, count] = 1;

            // Where a point and both neighbours coincide (a knuckle), those three rows become
            // identity rows. The curve is then pinned to the point and turns sharply there.
            for (i = 2; i <= count - 1; i++)
            {
                if (this.CheckCloseVertices(i - 1))
                    for (j = i - 1; j <= i + 1; j++)
                    {
                        m[j, j - 1] = 0;
                        m[j, j] = 1;
                        m[j, j + 1] = 0;
                    }
            }
            // If any pivot is near zero the solve is skipped, leaving raw values in place and
            // m_spline_ready unchanged.
            for (i = 1; i <= count; i++)
                if (Math.Abs(m[i, i]) < 0.1 * m_tolerance)
                    return;

            // Gaussian elimination over rows 1..count. The matrix is tridiagonal, so below each
            // pivot only row k+1 has a non-zero entry and df is 0 for every other i.
            for (k = 1; k <= count - 1; k++)
            {
                for (i = k + 1; i <= count; i++)
                {
                    df = m[i, k] / m[k, k];
                    for (j = 1; j <= count; j++)
                    {
                        m[i, j] = m[i, j] - df * m[k, j];
                    }
                    // When i == k+1, slot i-1 is the pivot row, so subtracting df times m_X[i-1]
                    // applies the same row operation to the right-hand side.
                    this.m_X[i] = this.m_X[i] - (float)df * this.m_X[i - 1];
                    this.m_Y[i] = this.m_Y[i] - (float)df * this.m_Y[i - 1];
                }
            }

            // Back substitution starts from the last row, which has no entry to its right.
            x[count] = (float)(this.m_X[count] / m[count, count]);
            y[count] = (float)(this.m_Y[count] / m[count, count]);

            // Each control value uses only the value just to its right, because the upper part of
            // an eliminated tridiagonal matrix has one off-diagonal.
            for (i = count - 1; i >= 1; i--)
            {
                df = 1 / m[i, i];
                x[i] = (float)(df * (this.m_X[i] - m[i, i + 1] * x[i + 1]));
                y[i] = (float)(df * (this.m_Y[i] - m[i, i + 1] * y[i + 1]));

            }

            // The phantom ends are recomputed from the solved values, not the raw ones, so the
            // curve's end tangents follow the control polygon.
            UpdatePhantomPoints(ref x, count);
            UpdatePhantomPoints(ref y, count);

            // The solved arrays replace m_X and m_Y. m_Z remains the raw copy with phantoms.
            this.m_X = x;
            this.m_Y = y;
            this.m_spline_ready = true;

        }

        // B-spline basis function
        public Point3D BSplineVertex(float factor)
        {
            // Evaluates the curve at factor in [0,1] by summing cubic basis weights times the
            // control values from ComputeBSpline.
            int i, j;
            double bnn;
            int count = this.m_points.Count;
            Point3D vertex = new Point3D(0.0, 0.0, 0.0);

            // factor is scaled onto the point range: u = factor * (count - 1). With 3 points,
            // factor 0.5 gives u = 1, the middle point.
            i = (int)Math.Floor(factor * (count - 1));
            for (j = i - 2; j <= i + 3; j++)
            {
                double blend;
                // Control slot j sits at parameter j-1 because the arrays are shifted by one for
                // the leading phantom. j runs from i-2, but the first two values of j always have
                // blend ≥ 2 and add nothing.
                blend = Math.Abs((factor * (count - 1)) - (j - 1));
                if (blend < 2)
                {
                    // Cubic basis: t³/2 - t² + 2/3 for |t| < 1, and (2-|t|)³/6 for 1 ≤ |t| < 2. At
                    // u = 1 the weights are 1/6, 2/3, 1/6, the same as the matrix rows. With
                    // control values 0, 9, 0 the curve gives 6, the original point.
                    if (blend < 1)
                        bnn = ((0.5 * blend - 1.0) * blend * blend) + 2.0 / 3.0;
                    else
                        bnn = (Math.Pow((2 - blend), 3) / 6);

                    // At factor 1 the last candidate slot is count+2, one past the array, so this
                    // bound drops it. The bound also keeps the loop inside the count-entry arrays
                    // of linear mode.
                    if (j < m_X.Length)
                    {
                        vertex.X += (float)(bnn * m_X[j]);
                        vertex.Y += (float)(bnn * m_Y[j]);
                        vertex.Z += (float)(bnn * m_Z[j]);
                    }
                }
            }

            return vertex;
        }

        /// <summary>
        /// Places the phantom slots as mirror images of the second slot through the first (and of
        /// count-1 through count). With X1 = 0 and X2 = 9, X0 becomes -9. With one point or none,
        /// nothing is set.
        /// </summary>
        private void UpdatePhantomPoints(ref float[] X, int count)
        {
            if (count > 1)
            {
                X[0] = 2 * X[1] - X[2];
                X[count + 1] = 2 * X[count] - X[count - 1];
            }
        }


        // Check if the vertex is a knuckle
        private bool IsKnuckle(ref int index)
        {
            // A knuckle is three coincident points. The test looks at the triples centred one
            // before, on, and one after index, and moves index to the centre of the triple found;
            // the first and last points never qualify.
            if (index > 0 && index < m_points.Count - 1)
            {
                if (CheckCloseVertices(index - 1))
                {
                    index = index - 1;
                    return true;
                }
                else if (CheckCloseVertices(index))
                {
                    return true;
                }
                else if (CheckCloseVertices(index + 1))
                {
                    index = index + 1;
                    return true;
                }
            }
            return false;
        }

        // Create a knuckle
        public void KnuckleOn(int index)
        {
            // Inserting the same Point3D object twice yields three list entries that share one
            // object, which CheckCloseVertices then sees as a knuckle.
            Point3D pt = m_points[index];
            m_points.Insert(index, pt);
            m_points.Insert(index, pt);
            this.SmoothingProcess();
        }

        // Delete a knuckle if it is a knuckle
        public void KnuckleOff(int index)
        {
            // Needs more than two points; otherwise nothing changes.
            if (m_points.Count > 2)
            {
                if (IsKnuckle(ref index))
                {
                    // The higher neighbour is removed first so index - 1 still names the lower
                    // neighbour; each RemoveAt recomputes the arrays.
                    this.RemoveAt(index + 1);
                    this.RemoveAt(index - 1);
                }
                this.SmoothingProcess();
            }
        }

        // Check if the current vertex is the same as one or both of its neighbors
        private bool CheckCloseVertices(int index)
        {
            // index is a point number. Since the arrays are shifted by one, index + 1 is that
            // point and index and index + 2 are its neighbours. Only X and Y are compared, against
            // m_tolerance; Z is ignored. With the linear layout of count entries, the offset o
            // shifts the indices back by one.
            int o = m_X.Length < m_points.Count + 2 ? -1 : 0;
            // Neighbours outside the array count as no match instead of being read.
            if (index + o < 0 || index + o + 2 >= m_X.Length) return false;
            return
                  Math.Abs(m_X[index + o + 1] - m_X[index + o]) < m_tolerance &&
                 Math.Abs(m_X[index + o + 1] - m_X[index + o + 2]) < m_tolerance &&
                 Math.Abs(m_Y[index + o + 1] - m_Y[index + o]) < m_tolerance &&
                 Math.Abs(m_Y[index + o + 1] - m_Y[index + o + 2]) < m_tolerance;
        }

        /// <summary>
        /// With newStyle, a new Pen copying color, width and dash style is made, so later changes
        /// to the caller's pen do not reach this polyline. Without it, the pen object is shared. A
        /// null style is ignored.
        /// </summary>
        public void SetStyle(Pen style, bool newStyle)
        {
            if (style == null) return;
            if (!newStyle)
            {
                this.m_pen = style;
            }
            else
            {
                this.m_pen = new Pen(style.Color, style.Width);
                m_pen.DashStyle = style.DashStyle;
            }
        }


        /// <summary>
        /// Immediate-mode drawing in the polyline's own pen and marker settings.
        /// </summary>
        public void Draw(Viewer viewer, ICoordinateTransformation trans)
        {
            int i = 0;
            Point3D point = null;
            double x = 0;
            double y = 0;
            double z = 0;
            float z_fac = 1.0f;

            // The line part needs both visibility and a pen; the marker part below checks neither.
            if (this.m_visible && m_pen != null)
            {
                if (m_points.Count > 1)
                {
                    if (m_showlines)
                    {
                        GL.Color3(m_pen.Color);
                        Viewer.SetLineStyle(m_pen);

                        // Two points always draw straight, because the spline solve needs at least
                        // three.
                        if (m_type == PolylineType.Linear || m_points.Count == 2)
                        {
                            GL.Begin(PrimitiveType.LineStrip);
                            for (i = 0; i < m_points.Count; i++)
                            {
                                point = this.VertexAt(i);
                                viewer.Vertex(point.X, point.Y, point.Z, trans);
                            }
                            // A closed line repeats the first vertex to draw the closing segment.
                            if (m_closed)
                            {
                                point = this.VertexAt(0);
                                viewer.Vertex(point.X, point.Y, point.Z, trans);
                            }
                            GL.End();
                        }
                        // The curve is sampled at refines + 1 factors from 0 to 1 inclusive. With
                        // 4 points and m_refines 20 that is 81 vertices.
                        if (m_type == PolylineType.Spline && m_spline_ready && m_points.Count > 2)
                        {
                            // The closing segment is not added on this spline path.
                            int refines = m_refines * m_points.Count;
                            GL.Begin(PrimitiveType.LineStrip);
                            for (i = 0; i <= refines; i++)
                            {
                                point = this.BSplineVertex((float)i / refines);
                                viewer.Vertex(point.X, point.Y, point.Z, trans);
                            }
                            GL.End();
                        }
                    }
                }
            }

            // Markers are drawn with the symbol when one is set, otherwise as plain GL points in
            // m_point_size and m_point_color.
            if (m_showmarkers)
            {
                if (m_symbol != null)
                {
                    if (viewer != null)
                    {
                        // The symbol size is converted into a world distance through the inverse
                        // transform. Pixel-sized symbols use that distance directly; others use
                        // viewer.Radius at the first point, which also takes a geographic source
                        // system into account.
                        ICoordinateTransformation invt = Cartography.GetInvCoordTrans(trans);
                        double factor = viewer.Distance(m_symbol.Size, invt);
                        double rad = factor;
                        bool IsGeographicCS = false;
                        if (trans != null)
                        {
                            IsGeographicCS = trans.SourceCS is GeographicCoordinateSystem;
                        }
                        if (m_points.Count > 0)
                            rad = viewer.Radius(new Point3D(m_points[0].X, m_points[0].Y, m_points[0].Z), m_symbol.Size, IsGeographicCS);

                        // Scale is the world extent divided by twice the symbol size. With a null
                        // viewer this step is skipped and the previous Scale is kept.
                        m_symbol.Scale = m_symbol.IsPixels ? (float)factor / m_symbol.Size / 2 : (float)rad / m_symbol.Size / 2;
                    }
                    // NoStyle decides which drawing routine renders each point: the symbol's own
                    // OpenGL routine or the point's routine.
                    for (i = 0; i < m_points.Count; i++)
                    {
                        if (!m_symbol.NoStyle)
                        {
                            m_symbol.DrawOpenGL(viewer, trans, m_points[i]);
                        }
                        else
                        {
                            m_points[i].Draw(viewer, m_symbol, trans);
                        }
                    }
                }
                else
                {
                    GL.PointSize(m_point_size * 1.0f);
                    GL.Color4(m_point_color);
                    GL.Begin(PrimitiveType.Points);
                    foreach (Point3D p in m_points)
                    {
                        viewer.Vertex(p.X, p.Y, p.Z, trans);
                    }
                    GL.End();
                    GL.Disable(EnableCap.PointSmooth);
                }
            }
        }


        /// <summary>
        /// Draws this poly line
        /// </summary>
        /// <param name="viewer">Viewer is the main graphic device context</param>
        /// <param name="line">Line color</param>
        /// <param name="width">Line width</param>
        /// <param name="point">Point color</param>
        /// <param name="size">Point size</param>
        public void Draw(View2D viewer,
            ICoordinateTransformation trans,
            Color line,
            float width,
            Color point,
            float size
            )
        {
            // Editor drawing with colors and sizes from the caller instead of the polyline's own
            // pen and symbol; an empty list draws nothing.
            if (m_points.Count == 0) return;
            int i = 0;
            Point3D point3d = null;
            // A width of 0 or less turns off the line and leaves only the points.
            if (m_points.Count > 1 && width > 0)
            {
                GL.LineWidth(width);
                GL.Color4(line);

                if (m_type == PolylineType.Linear || m_points.Count == 2)
                {
                    GL.Begin(PrimitiveType.LineStrip);
                    for (i = 0; i < m_points.Count; i++)
                    {
                        viewer.Vertex(m_points[i], trans);
                    }
                    if (m_closed) viewer.Vertex(m_points[0], trans);
                    GL.End();
                }
                if (m_type == PolylineType.Spline)
                {
                    int count = m_points.Count;
                }
            }
            // A size of 0 or less turns off the point marks.
            if (m_points.Count > 0 && size > 0)
            {
                GL.PointSize(size);
                GL.Color4(point);
                GL.Begin(PrimitiveType.Points);
                foreach (Point3D p in m_points)
                {
                    viewer.Vertex(p, trans);
                }
                GL.End();
                GL.Disable(EnableCap.PointSmooth);
            }

            // Shows the last selected point
            if (m_point_id >= 0 && m_point_id < m_points.Count)
            {
                ICoordinateTransformation invt = Cartography.GetInvCoordTrans(trans);
                double factor = viewer.Distance(6, invt);
                Point3D p3d = m_points[m_point_id];
                // The selected point is drawn again at 8 pixels on top of the other marks, in the
                // color still current from the previous step.
                GL.PointSize(8.0f);
                GL.Begin(PrimitiveType.Points);
                viewer.Vertex(p3d, trans);
                GL.End();
                GL.Disable(EnableCap.PointSmooth);
            }
        }

        /// <summary>
        /// The scene form of Draw(viewer, trans, line, width, point, size): the stroke through the
        /// points (closed when the polyline is), the points as marks, the last selected point larger.
        /// </summary>
        public void BakeEditor(List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> shapes, ICoordinateTransformation trans,
            Color line, float width, Color point, float size)
        {
            // Scene form of the editor drawing. Points go through PolylineShapeBridge.ToView from
            // X and Y only, so Z does not reach the shapes.
            if (m_points.Count == 0) return;
            var pts = new List<Vector3d>(m_points.Count + 1);
            foreach (Point3D p in m_points) pts.Add(PolylineShapeBridge.ToView(trans, p.X, p.Y));
            if (m_points.Count > 1 && width > 0)
            {
                var stroke = new List<Vector3d>(pts);
                // Closing is done by repeating the first converted point in the stroke.
                if (m_closed) stroke.Add(pts[0]);
                shapes.Add(new EVRALIX.Visualization.Layers.ShapeSetLayer.Stroke(stroke.ToArray(), new EVRALIX.Visualization.Styles.PenStyle(line, width)));
            }
            if (size > 0) SelectionShapeBridge.BakeMarks(shapes, pts, point, size);
            // The selected point gets one more mark at size 8, in the same color as the other
            // marks.
            if (m_point_id >= 0 && m_point_id < pts.Count) SelectionShapeBridge.BakeMarks(shapes, new[] { pts[m_point_id] }, point, 8.0f);
        }

        /// <summary>The scene form of DrawSmoothLines(viewer, trans): the spline (or the points) in the polyline's pen.</summary>
        public void BakeSmoothLines(List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> shapes, ICoordinateTransformation trans)
        {
            // No pen or fewer than two points means no stroke.
            if (m_pen == null || m_points.Count < 2) return;
            var pts = new List<Vector3d>();
            // The curve is sampled the same way as in DrawSmoothLines, from factor 0 to 1
            // inclusive.
            if (m_type == PolylineType.Spline && m_spline_ready && m_points.Count > 2)
            {
                int refines = m_refines * m_points.Count;
                for (int i = 0; i <= refines; i++)
                {
                    Point3D p = this.BSplineVertex((float)i / refines);
                    pts.Add(PolylineShapeBridge.ToView(trans, p.X, p.Y));
                }
            }
            else
            {
                // When the spline is not ready, the raw points are used, without a closing
                // segment.
                foreach (Point3D p in m_points) pts.Add(PolylineShapeBridge.ToView(trans, p.X, p.Y));
            }
            shapes.Add(new EVRALIX.Visualization.Layers.ShapeSetLayer.Stroke(pts.ToArray(), new EVRALIX.Visualization.Styles.PenStyle(m_pen.Color, m_pen.Width)));
        }

        /// <summary>
        /// Always sets line width and color, then draws the spline samples or the raw points as one
        /// open strip.
        /// </summary>
        public void DrawSmoothLines(View2D viewer, ICoordinateTransformation trans, Color line, float width)
        {
            GL.LineWidth(width);
            GL.Color3(line);
            Point3D point = null;
            if (m_points.Count > 1)
            {
                GL.Begin(PrimitiveType.LineStrip);
                if (m_type == PolylineType.Spline && m_spline_ready && m_points.Count > 2)
                {
                    int refines = m_refines * m_points.Count;
                    for (int i = 0; i <= refines; i++)
                    {
                        point = this.BSplineVertex((float)i / refines);
                        viewer.Vertex(point, trans);
                    }
                }
                else
                {
                    for (int i = 0; i < m_points.Count; i++)
                    {
                        viewer.Vertex(m_points[i], trans);
                    }
                }
                GL.End();
            }
        }


        /// <summary>
        /// Draws only the ready spline in the polyline's pen. Linear lines are left to
        /// DrawLinearLines, so nothing is drawn here for them.
        /// </summary>
        public void DrawSmoothLines(View2D viewer, ICoordinateTransformation trans)
        {
            if (m_pen != null && m_points.Count > 1)
            {
                GL.LineWidth(m_pen.Width);
                GL.Color3(m_pen.Color);
                Point3D point = null;
                if (m_type == PolylineType.Spline && m_spline_ready && m_points.Count > 2)
                {
                    int refines = m_refines * m_points.Count;
                    GL.Begin(PrimitiveType.LineStrip);
                    for (int i = 0; i <= refines; i++)
                    {
                        point = this.BSplineVertex((float)i / refines);
                        viewer.Vertex(point.X, point.Y, point.Z, trans);
                    }
                    GL.End();
                }
            }
        }

        /// <summary>
        /// Draw linear lines
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="trans"></param>
        public void DrawLinearLines(Viewer viewer, ICoordinateTransformation trans)
        {
            // Uses whatever width, color and style are current in GL; only the vertices are issued
            // here.
            if (m_points.Count > 1)
            {
                Point3D point;
                // Same linear/two-point rule as Draw, so the two methods split the work with
                // DrawSmoothLines without overlap.
                if (m_type == PolylineType.Linear || m_points.Count == 2)
                {
                    GL.Begin(PrimitiveType.LineStrip);
                    for (int i = 0; i < m_points.Count; i++)
                    {
                        point = this.VertexAt(i);
                        viewer.Vertex(point.X, point.Y, point.Z, trans);
                    }
                    if (m_closed)
                    {
                        point = this.VertexAt(0);
                        viewer.Vertex(point.X, point.Y, point.Z, trans);
                    }
                    GL.End();
                }
            }
        }

        /// <summary>
        /// Emits every point as a GL point using the current point size and color.
        /// </summary>
        public void DrawPoints(View2D viewer, ICoordinateTransformation trans)
        {
            float color_r = -1, color_a = -1;

            if (m_selected)
            {
                color_r = -1 / 255.0f;
                color_a = 1.0f;
            }
            else
            {
                color_r = 1 / 255.0f;
                color_a = 0.0f;
            }
            GL.Begin(PrimitiveType.Points);
            for (int i = 0; i < m_points.Count; i++)
            {
                Point3D point = this.VertexAt(i);
                viewer.Vertex(point.X, point.Y, point.Z, trans);
            }
            GL.End();
        }

        /// <summary>
        /// Only the river-mile list is drawn here; the point labels in m_point_labels are not.
        /// </summary>
        public void ReDrawLabels(View2D viewer, ICoordinateTransformation trans)
        {
            if (m_rm_labels != null)
                m_rm_labels.Draw(viewer, trans, false);
        }

        //####################################################################################
        //
        // Drawing Static methods
        //

        public static void Draw(Viewer viewer, ICoordinateTransformation trans, List<Point3D> points, Point3D point,
            Color lineColor, float lineThickness, float markerSize = 6.0f)
        {
            // Draws a rubber-band path, the given points followed by one extra point, with Z
            // forced to 0. point must be non-null whenever the list is non-empty, and an empty
            // list draws nothing.
            int count = points.Count;
            if (count > 0)
            {
                // Draw Path
                GL.LineWidth(lineThickness);
                GL.Color3(lineColor);
                GL.Begin(PrimitiveType.LineStrip);
                for (int i = 0; i < count; i++)
                {
                    viewer.Vertex(points[i].X, points[i].Y, 0, trans);
                }
                // final point
                viewer.Vertex(point.X, point.Y, 0, trans);
                GL.End();
            }

        }

        //####################################################################################
        //
        // VBO support for 3D elements
        //


        public void UpdateVBO(Viewer viewer, ICoordinateTransformation trans)
        {
            // Rebuilds vertex, index and color arrays for the buffer-based paths; nothing happens
            // without a viewer, so m_vbo[0] stays 0.
            if (viewer ==  null) return;

            Point3D pt;

            // Black is used for the line when no pen is set.
            Color color = Color.Black;
            if (m_pen != null)
                color = m_pen.Color;

            List<Vector4> colors = new List<Vector4>();
            List<Vector4> colors_points = new List<Vector4>();

            Vector4 color_line = new Vector4(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, 1.0f);

            // Without a symbol the marker color is fully transparent black.
            Vector4 color_marker = new Vector4(0, 0, 0, 0);
            if (m_symbol != null) color_marker = new Vector4(m_symbol.FillColor.R / 255.0f, m_symbol.FillColor.G / 255.0f, m_symbol.FillColor.B / 255.0f, 1.0f);

            int count = 0;
            if (m_type == PolylineType.Spline && m_spline_ready && m_points != null && m_points.Count > 2)
            {
                // The spline is sampled at i / count for i from 0 to count-1, so the factor-1 end
                // point is not among the samples. The immediate-mode loops, which go up to i ==
                // refines, do include it.
                count = m_refines * m_points.Count;
                // For a closed spline one extra vertex slot is allocated but stays zero; the extra
                // index is 0, which closes the strip on the first sample.
                m_vertices = new Vector3[m_closed ? count + 1 : count];
                m_indices = new int[m_closed ? count + 1 : count];
                for (int i = 0; i < count; i++)
                {
                    pt = this.BSplineVertex((float)i / count);
                    m_vertices[i] = viewer.Forward((float)pt.X, (float)pt.Y, (float)pt.Z, trans);
                    colors.Add(color_line);
                    colors_points.Add(color_marker);
                    m_indices[i] = i;
                }
            }
            else
            {
                count = m_points.Count;
                m_vertices = new Vector3[count];
                // Only the index array grows for a closed line; the last index points back to
                // vertex 0.
                m_indices = new int[m_closed ? count + 1 : count];
                for (int i = 0; i < m_points.Count; i++)
                {
                    pt = m_points[i];
                    m_vertices[i] = viewer.Forward((float)pt.X, (float)pt.Y, (float)pt.Z, trans);
                    m_indices[i] = i;
                    colors.Add(color_line);
                    colors_points.Add(color_marker);
                }
            }
            if (m_closed)
                m_indices[count] = 0;

            m_colors = colors.ToArray();
            m_colors_points = colors_points.ToArray();

            // Old buffers are released before loading so repeated rebuilds do not keep earlier
            // buffer names.
            ClearVBO();
            // Buffers are uploaded only at version 1500 or above; below that the arrays are drawn
            // straight from memory.
            if (viewer.VersionGL >= 1500)
                this.LoadVBO();

            // Setting the count last marks the data as ready; Draw3D and the draw methods use it
            // as the element count.
            m_vbo[0] = m_indices.Length;
        }

        public void ClearVBO()
        {
            // Starts at slot 1 because slot 0 holds a count, not a buffer name.
            for (int i = 1; i < m_vbo.Length; i++)
            {
                if (m_vbo[i] > 0)
                    GL.DeleteBuffers(1, ref m_vbo[i]);
            }
            // Zeroing the whole array, slot 0 included, makes the next Draw3D rebuild the data.
            Array.Clear(m_vbo, 0, m_vbo.Length);
        }

        public void ClearVBO_Points3D()
        {
            for (int i = 1; i < m_vbo_shaders.Length; i++)
            {
                if (m_vbo_shaders[i] > 0)
                    GL.DeleteBuffers(1, ref m_vbo_shaders[i]);
            }
            Array.Clear(m_vbo_shaders, 0, m_vbo_shaders.Length);
        }

        /// <summary>
        /// Draw 3D line strips
        /// </summary>
        /// <param name="viewer"></param>
        public void Draw3D(Viewer viewer, ICoordinateTransformation trans, bool selectionMode = false)
        {
            float zfac = 1.0f;
            double x = 0, y = 0, z = 0;
            if (!m_visible) return;

            // The buffer path needs vertex and index buffers as well as the count before it can
            // draw.
            bool useBuffers = viewer != null && viewer.VersionGL >= 1500;
            // A zero count (after SmoothingProcess or ClearVBO) or a missing vertex buffer
            // triggers the rebuild.
            if (m_vbo[0] == 0 || (useBuffers && m_vbo[1] == 0))
                UpdateVBO(viewer, trans);

            // If the rebuild produced nothing, for example with a null viewer, no GL state is
            // touched.
            if (m_vbo[0] == 0 || (useBuffers && m_vbo[1] == 0)) return;
            if (useBuffers && m_vbo[2] == 0 && !selectionMode) return;

            // Client array state is saved here and restored after drawing, so the enable/disable
            // calls in the draw paths do not leak.
            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);

            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            // Marker point size comes from the symbol when there is one, otherwise from
            // m_point_size.
            if (m_showmarkers)
            {
                GL.PointSize(m_symbol != null ? m_symbol.Size : m_point_size);
                GL.Enable(EnableCap.PointSmooth);
            }
            Viewer.SetLineStyle(m_pen);

            // Same version thresholds decide the path: buffers at 1500 and above, client vertex
            // arrays from 1100, immediate mode below.
            if (viewer.VersionGL >= 1500)
            {
                this.DrawVBO(viewer, selectionMode);
            }
            else if (viewer.VersionGL >= 1100)
            {
                this.DrawVertexArrays(viewer, selectionMode);
            }
            else
            {
                this.DrawImmediate(viewer, selectionMode);
            }

            GL.PopClientAttrib();
            GL.Disable(EnableCap.Blend);
            if (m_showmarkers) GL.Disable(EnableCap.PointSmooth);

            GL.Disable(EnableCap.LineSmooth);
        }

        /// <summary>
        /// Builds the shader-based point buffers. It needs m_vertices and m_colors_points from an
        /// earlier UpdateVBO, since it uploads them as they are.
        /// </summary>
        public void LoadVBO_Points3D()
        {
            // Attribute location 0 carries position and 1 carries color; the dictionary binds
            // those names before the program is linked.
            m_vao[1] = 0;
            m_vao[5] = 1;

            var dict = new Dictionary<int, string>();
            dict.Add(m_vao[1], "position");
            dict.Add(m_vao[5], "color");
            this.m_shader = Shader.CreateProgram(srcVertexShader, srcFragmentShader, "", dict);

            // Positions and marker colors go into separate buffers that the vertex array object in
            // m_vao[0] points at.
            GL.GenBuffers(1, ref m_vbo_shaders[1]);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo_shaders[1]);
            GL.BufferData(BufferTarget.ArrayBuffer, m_vertices.Length * Vector3.SizeInBytes, m_vertices, BufferUsageHint.StaticDraw);

            GL.GenBuffers(1, ref m_vbo_shaders[5]);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo_shaders[5]);
            GL.BufferData(BufferTarget.ArrayBuffer, m_colors_points.Length * Vector4.SizeInBytes, m_colors_points, BufferUsageHint.StaticDraw);
            GL.GenVertexArrays(1, ref m_vao[0]);
            GL.BindVertexArray(m_vao[0]);

            GL.EnableVertexAttribArray(m_vao[1]);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo_shaders[1]);
            GL.VertexAttribPointer(m_vao[1], 3, VertexAttribPointerType.Float, true, 0, 0);

            GL.EnableVertexAttribArray(m_vao[5]);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo_shaders[5]);
            GL.VertexAttribPointer(m_vao[5], 4, VertexAttribPointerType.Float, true, 0, 0);

            // The vertex count is stored last, in the same way m_vbo[0] is used for the line
            // buffers.
            m_vbo_shaders[0] = m_vertices.Length;
        }

        /// <summary>
        /// Draws the line buffers as points with fixed-function client arrays, not the shader
        /// buffers; below version 1500 it only toggles point state.
        /// </summary>
        public void DrawPoints3D(Viewer viewer)
        {
            GL.Enable(EnableCap.PointSmooth);
            GL.Enable(EnableCap.VertexProgramPointSize);
            GL.PointSize(6.1f);
            if (viewer.VersionGL >= 1500)
            {
                if (m_vbo[0] == 0 || m_vbo[1] == 0) return;

                // Marker colors are used only when slot 4 was loaded, which LoadVBO does only
                // while markers were shown.
                if (m_vbo[4] != 0)
                {
                    GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[4]);
                    GL.ColorPointer(4, ColorPointerType.Float, Vector4.SizeInBytes, IntPtr.Zero);
                    GL.EnableClientState(ArrayCap.ColorArray);
                }
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[1]);
                GL.VertexPointer(3, VertexPointerType.Float, Vector3.SizeInBytes, IntPtr.Zero);
                GL.EnableClientState(ArrayCap.VertexArray);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_vbo[2]);

                GL.DrawElements(PrimitiveType.Points, m_vbo[0], DrawElementsType.UnsignedInt, IntPtr.Zero);
                GL.DisableClientState(ArrayCap.ColorArray);
                GL.DisableClientState(ArrayCap.VertexArray);
            }
            GL.Disable(EnableCap.VertexProgramPointSize);
        }


        /// <summary>
        /// Slot 4 is filled only while markers are shown at load time. Turning markers on later has
        /// no colored points in DrawVBO until the buffers are rebuilt through SmoothingProcess or
        /// ClearVBO.
        /// </summary>
        public virtual void LoadVBO()
        {
            this.m_vbo[1] = Object3D.SetArrayBuffer(m_vertices, Vector3.SizeInBytes, "Vertex array is not loaded correctly");
            this.m_vbo[2] = Object3D.SetElementArrayBuffer(m_indices, "Element array is not loaded correctly");
            this.m_vbo[5] = Object3D.SetArrayBuffer(m_colors, Vector4.SizeInBytes, "Color array is not loaded correctly");
            // Marker colors share the vertex and index buffers with the line and differ only in
            // the color array.
            if (m_showmarkers)
                this.m_vbo[4] = Object3D.SetArrayBuffer(m_colors_points, Vector4.SizeInBytes, "Color array is not loaded correctly");
        }

        /// <summary>
        /// Draws the line strip in line colors, then, when markers are on, the same indices as
        /// points in marker colors.
        /// </summary>
        public void DrawVBO(Viewer viewer, bool selectionMode = false)
        {
            GL.UseProgram(m_shader);
            if (m_vbo[0] == 0 || m_vbo[1] == 0) return;
            if (m_vbo[2] == 0 && !selectionMode) return;

            // Without a color buffer, vertices take the current GL color.
            if (m_vbo[5] != 0)
            {
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[5]);
                GL.ColorPointer(4, ColorPointerType.Float, Vector4.SizeInBytes, IntPtr.Zero);
                GL.EnableClientState(ArrayCap.ColorArray);
            }
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[1]);
            GL.VertexPointer(3, VertexPointerType.Float, Vector3.SizeInBytes, IntPtr.Zero);
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_vbo[2]);
            GL.DrawElements(PrimitiveType.LineStrip, m_vbo[0], DrawElementsType.UnsignedInt, IntPtr.Zero);
            // Rebinding the index buffer is what lets the point pass reuse the strip's indices.
            if (m_vbo[4] != 0 && m_showmarkers)
            {
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[4]);
                GL.ColorPointer(4, ColorPointerType.Float, Vector4.SizeInBytes, IntPtr.Zero);
                GL.EnableClientState(ArrayCap.ColorArray);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_vbo[2]);
                GL.DrawElements(PrimitiveType.Points, m_vbo[0], DrawElementsType.UnsignedInt, IntPtr.Zero);
            }
            GL.DisableClientState(ArrayCap.ColorArray);
            GL.DisableClientState(ArrayCap.VertexArray);
            GL.UseProgram(0);
        }

        /// <summary>
        /// Fallback for versions 1100 to 1499: the client-side arrays are passed directly and
        /// m_vbo[0] gives the element count.
        /// </summary>
        public void DrawVertexArrays(Viewer viewer, bool selectionMode = false)
        {
            if (m_vertices == null) return;
            if (m_indices == null) return;

            GL.EnableClientState(ArrayCap.VertexArray);
            GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);
            GL.DrawElements(PrimitiveType.LineStrip, m_vbo[0], DrawElementsType.UnsignedInt, m_indices);
            GL.DisableClientState(ArrayCap.VertexArray);
        }

        /// <summary>
        /// Oldest path: issues each indexed vertex in turn, so a closed line repeats vertex 0 at
        /// the end.
        /// </summary>
        public void DrawImmediate(Viewer viewer, bool selectionMode = false)
        {
            if (m_vertices == null) return;
            if (m_indices == null) return;

            int indicesLength = m_indices.Length;
            GL.Begin(PrimitiveType.LineStrip);
            for (int i = 0; i < indicesLength; i++)
            {
                int j = m_indices[i];
                GL.Vertex3(m_vertices[j]);
            }
            GL.End();
        }

        //####################################################################################
        //
        // River Miles
        //

        /// <summary>
        /// label layer factor should be metric, number of miles per meter.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="layer"></param>
        /// <param name="delta">Distance between markers</param>
        /// <param name="scale"></param>
        public void CreateRiverMiles(Layer parent, LabelLayer layer, double delta, double scale = 1.0, bool revert=false)
        {
            // The first existing label serves as the style template for all new labels; without
            // one a fresh TextLabel is used.
            TextLabel label;
            if (m_rm_labels.Count > 0)
                label = m_rm_labels[0];
            else
                label = new TextLabel();
            
            // Every river-mile label shows a marker, so a symbol is created when the template has
            // none.
            label.MarkerSymbol = label.MarkerSymbol ?? new MarkerSettings();
            label.ShowSymbol = true;

            // Labels are rebuilt from scratch on each call, with the new scale and interval stored
            // for later calls.
            m_rm_labels.Clear();
            m_rm_scale = scale;
            m_rm_delta = delta;
            double x0, y0, x1, y1, dx, dy, dist;

            double t0, t1;
            double d = 0;
            double measure;
            // d is still 0 here, so the first segment starts at the offset (the river mile of the
            // starting point) and the first label is the first multiple of the interval from there.
            double prevMeasure = m_rm_offset + d * m_rm_scale;
            int floor;

            // curfloor is the last multiple index at or below the measure so far.
            int curfloor = (int)Math.Floor(prevMeasure / m_rm_delta);
            // curIndex is the first multiple at or above the start measure. The 1e-9 keeps a start
            // that lands on a multiple, or a hair above one because of rounding, from skipping
            // that multiple.
            int curIndex = (int)Math.Ceiling(prevMeasure / m_rm_delta - 1e-9);

            int count = m_points.Count;
            double[] xo = new double[count], yo = new double[count];

            ICoordinateTransformation trans = null, invt = null;
            // Geographic coordinates are projected to the UTM zone of the bounds centre, so
            // distances are measured in projected units; invt maps label positions back.
            if (this._coordSys != null && !(this._coordSys is ProjectedCoordinateSystem))
            {
                Point3D center = m_bounds.Center;
                int zone = Cartography.GetZone(center.X, center.Y);
                ProjectedCoordinateSystem utmcs = ProjectedCoordinateSystem.WGS84_UTM(zone, center.Y > 0);
                CoordinateTransformationFactory ctFactory = new CoordinateTransformationFactory();
                trans = ctFactory.CreateFromCoordinateSystems(this._coordSys, utmcs);
            }
            if (trans != null)
                invt = Cartography.GetInvCoordTrans(trans);

            // Positions are gathered in walk order. With revert the walk starts at the last point,
            // so the offset measure applies to that end.
            for (int n = 0; n < m_points.Count; n++)
            {
                int p = revert ? m_points.Count - 1 - n : n;
                (xo[n], yo[n]) = Cartography.Transform(trans, m_points[p].X, m_points[p].Y);
            }

            // find max number of decimals
            int decimalCount = BitConverter.GetBytes(decimal.GetBits((decimal)m_rm_delta)[3])[2];

            for (int i = 0; i < count - 1; i++)
            {

                // Distances are 2D; Z does not count toward river miles.
                dx = xo[i + 1] - xo[i];
                dy = yo[i + 1] - yo[i];
                dist = Math.Sqrt(dx * dx + dy * dy);

                d += dist;

                // measure is the running value at the end of segment i: offset plus distance times
                // scale.
                measure = m_rm_offset + d * m_rm_scale;

                // floor is the index of the last multiple reached by the end of this segment; the
                // inner loop emits every multiple from curIndex up to it.
                floor = (int)Math.Floor(measure / m_rm_delta);

                // curIndex only moves forward, so each multiple is labeled once, on the segment
                // where the walk passes it.
                for (; curIndex >= curfloor && curIndex <= floor; curIndex++)
                {
                    t0 = (double)curIndex * m_rm_delta;

                    // Fraction along the segment where the multiple falls. With offset 0, scale
                    // 0.001 and interval 1, a 1500-unit first segment gives measure 1.5: label 0
                    // at t = 0, then label 1 at t = 1 / 1.5 ≈ 0.667. A following 800-unit segment
                    // reaches 2.3, and label 2 falls at t = (2 - 1.5) / 0.8 = 0.625.
                    t1 = (t0 - prevMeasure) / (dist * m_rm_scale);

                    x0 = xo[i] + dx * t1;
                    y0 = yo[i] + dy * t1;

                    // unit transform
                    (x0, y0) = Cartography.Transform(invt, x0, y0);

                    // decimalCount, set above, is byte 2 of the flags word of (decimal)m_rm_delta,
                    // which on a little-endian machine holds the decimal scale. An interval of 0.5
                    // therefore prints with F1 ("1.5") and an interval of 1 with F0 ("2").
                    String text = t0.ToString($"F{decimalCount}");

                    // Labels are placed at Z 0 in the polyline's own coordinate system, using the
                    // template label's style.
                    m_rm_labels.AddLabel(x0, y0, 0, text, label);
                }
                // The next segment starts measuring from where this one ended.
                prevMeasure = measure;

                curfloor = floor;
            }
        }

        /// <summary>
        /// Finds the total length of the polyline, in UTM units for geographic coordinates
        /// </summary>
        /// <returns></returns>
        public double TotalLength()
        {
            // Sums 2D segment lengths without the closing segment; empty or single-point lines
            // give 0.
            double dx, dy, dist = 0;
            // Projection to UTM is attempted only when a parent layer is set; without one the raw
            // X and Y are used in their native units.
            if (Parent != null)
            {
                int count = m_points.Count;
                double[] x = new double[count], y = new double[count];
                ICoordinateTransformation trans = null;
                // As in CreateRiverMiles, the zone comes from the centre of the bounds and the
                // hemisphere from the sign of its Y.
                if (this._coordSys != null && !(this._coordSys is ProjectedCoordinateSystem))
                {
                    Point3D center = m_bounds.Center;
                    int zone = Cartography.GetZone(center.X, center.Y);
                    ProjectedCoordinateSystem utmcs = ProjectedCoordinateSystem.WGS84_UTM(zone, center.Y > 0);
                    CoordinateTransformationFactory ctFactory = new CoordinateTransformationFactory();
                    trans = ctFactory.CreateFromCoordinateSystems(this._coordSys, utmcs);
                }
                for (int n = 0; n < m_points.Count; n++)
                {
                    x[n] = m_points[n].X;
                    y[n] = m_points[n].Y;
                    (x[n], y[n]) = Cartography.Transform(trans, m_points[n].X, m_points[n].Y);
                }
                for (int i = 0; i < m_points.Count - 1; i++)
                {
                    dx = x[i + 1] - x[i];
                    dy = y[i + 1] - y[i];
                    dist += Math.Sqrt(dx * dx + dy * dy);
                }
            }
            else
            {
                for (int i = 0; i < m_points.Count - 1; i++)
                {
                    dx = m_points[i + 1].X - m_points[i].X;
                    dy = m_points[i + 1].Y - m_points[i].Y;
                    dist += Math.Sqrt(dx * dx + dy * dy);
                }
            }
            return dist;
        }

        /// <summary>
        /// Finds the end point of the shortest segment shorter than the given value
        /// </summary>
        public Point3D ShortestSegment(ref double value)
        {
            // value is both input and output: segments shorter than it are candidates, and it ends
            // as the shortest length found. With value 10 and segments 12, 4, 7, Points[2] comes
            // back and value becomes 4; with no shorter segment, null comes back and value is
            // unchanged.
            Point3D shortestPoint = null;
            double dx, dy, dz, len = 0.0; ;
            if (Points.Count > 1)
            {
                Point3D p2, p1 = Points[0];
                for (int i = 1; i < Points.Count; i++)
                {
                    p2 = Points[i];
                    dx = p2.X - p1.X;
                    dy = p2.Y - p1.Y;
                    dz = p2.Z - p1.Z;
                    // Only X and Y count here, unlike Length and Statistics.
                    len = Math.Sqrt(dx * dx + dy * dy);
                    if (len < value)
                    {
                        shortestPoint = Points[i];
                        value = len;
                    }
                    p1 = Points[i];
                }
            }
            return shortestPoint;
        }

        /// <summary>
        /// Finds the segment closest to (x, y); index is the segment's start point. With fewer than
        /// two points, index stays -1 and minDist stays double.MaxValue.
        /// </summary>
        public void FindNearest(double x, double y, out int index, out double minDist)
        {
            index = -1;
            // initializing minDist
            minDist = double.MaxValue;
            double x1, y1, x2, y2, d;
            int count = m_points.Count;
            for (int i = 0; i < count - 1; i++)
            {
                x1 = m_points[i].X;
                y1 = m_points[i].Y;
                x2 = m_points[i + 1].X;
                y2 = m_points[i + 1].Y;
                d = Geometry.PointToLineDistance(x, y, x1, y1, x2, y2, true);
                // NaN distances from PointToLineDistance are skipped, and on ties the earlier
                // segment is kept.
                if (!double.IsNaN(d) && minDist > d)
                {
                    minDist = d;
                    index = i;
                }
            }
        }

        //####################################################################################
        //
        // Inquiry methods
        //


        /// <summary>
        /// Selects this polyline if it contains the specified position
        /// </summary>
        /// <param name="pt">Pick Object at</param>
        /// <param name="tolerance">spec</param>
        /// <returns>True if object was selected</returns>
        public bool PickObjectAt(Point3D pt, float tolerance)
        {
            // Only vertices are tested; a pick on a segment between vertices does not select the
            // polyline.
            foreach (Point3D p in m_points)
            {
                if (p.PickObjectAt(pt, tolerance)) return true;
            }
            return false;
        }

        // -node
        // -+vertex
        // +=line
        /// <summary>
        /// Determines if this polyline is close to a specified point and with tolerance
        /// </summary>
        /// <param name="point">Point to verify</param>
        /// <param name="tolerance">Tolerance</param>
        /// <returns></returns>
        public int IsCloseTo(Point3D point, float tolerance)
        {
            // reverted number to have +, -, and = for vertex, arc, and close node
            for (int i = 0; i < m_points.Count; i++)
            {
                // Vertex hits are reported as index + 1, so vertex 0 gives 1 and 0 stays free to
                // mean no hit.
                if (m_points[i].IsCloseTo(point, tolerance)) return i + 1;
            }
            // Segment hits are reported as -i, where i is the segment's end point: a hit between
            // points 2 and 3 returns -3. 0 means neither a vertex nor a segment is close.
            if (m_points.Count > 1)
            {
                Point3D[] box = new Point3D[4];
                Point3D p1, p2, p0 = m_points[0];
                int count = m_points.Count;

                for (int i = 1; i < count; i++)
                {
                    p1 = m_points[i];
                    double pnn = Geometry.IsNearBy(point.X, point.Y, p0.X, p0.Y, p1.X, p1.Y, tolerance);
                    if (pnn >= 0)
                        return -i;
                    p0 = p1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Determines if this polyline instersects two points
        /// </summary>
        /// <param name="pt1">First point</param>
        /// <param name="pt2">Second point of the line</param>
        /// <returns></returns>
        public int Intersect(Point3D pt1, Point3D pt2, bool isClosed = false)
        {
            // Returns the end index of the first segment that crosses pt1–pt2, or -1.
            if (m_points.Count < 2) return -1;
            int i = 0;
            int count = 1;
            // For a closed line the scan starts with the closing segment from the last point to
            // point 0, which reports 0 if it crosses.
            if (isClosed)
            {
                i = m_points.Count - 1;
                count = 0;
            }

            Point3D pt = m_points[i], p;
            for (i = count; i < m_points.Count; i++)
            {
                p = m_points[i];
                if (Geometry.LinesIntersect(pt, p, pt1, pt2))
                    return i;
                pt = p;
            }
            return -1;
        }

        /// <summary>
        /// Returns the first point for which IsInside(pt1, pt2) holds, or -1.
        /// </summary>
        public int Inside(Point3D pt1, Point3D pt2)
        {
            for (int i = 0; i < m_points.Count; i++)
            {
                Point3D p1 = m_points[i];
                if (p1.IsInside(pt1, pt2))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the first point inside the polygon, or -1.
        /// </summary>
        public int Inside(Point3D[] polygon)
        {
            for (int i = 0; i < m_points.Count; i++)
            {
                Point3D p1 = m_points[i];
                if (Geometry.InsidePolygon(p1, polygon))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The point list is treated as a polygon whether or not the line is closed; winding is
        /// passed on to the crossings test.
        /// </summary>
        public bool Contains(Point3D point, bool winding = false)
        {
            return PointInPolygon.CrossingsTest(point, m_points, winding);
        }

        //#################################################################
        //
        // Editing methods
        //

        public Point3D AddPoint(Point3D pt, float tol, int flag = 0)
        {
            // Adds pt according to IsCloseTo. A vertex hit (positive) adds nothing and returns
            // null. A segment hit -i inserts between points i-1 and i: a hit on segment 2–3 gives
            // -3 and an insert at 3.
            Point3D addpt = null;
            int pnn = this.IsCloseTo(pt, tol);

            // A result of 0 (no hit) also passes this test, giving index 0: a point far from a
            // non-empty line is inserted at the front.
            if (pnn <= 0)
            {
                int index = -pnn;
                addpt = new Point3D(pt.X, pt.Y, pt.Z);
                // An empty line takes the point by appending it.
                if (index < m_points.Count)
                {
                    m_points.Insert(index, addpt);
                }
                else
                {
                    m_points.Add(addpt);
                }
                this.SmoothingProcess();
            }

            return addpt;
        }

        /// <summary>
        /// Same as AddPoint; flag is passed on unchanged.
        /// </summary>
        public Point3D InsertPoint(Point3D pt, float tol, int flag = 0)
        {
            return AddPoint(pt, tol, flag);
        }


        /// <summary>
        /// Removes and returns the vertex hit by IsCloseTo; segment hits and misses remove nothing
        /// and return null.
        /// </summary>
        public Point3D DeleteNodeAt(Point3D pt, float tol)
        {
            Point3D delpt = null;
            int pnn = this.IsCloseTo(pt, tol);
            if (pnn > 0 && pnn <= m_points.Count)
            {
                delpt = m_points[pnn - 1];
                m_points.RemoveAt(pnn - 1);
                this.SmoothingProcess();
            }
            return delpt;
        }

        /// <summary>
        /// Returns the first point that IsClose accepts, without changing the selection.
        /// </summary>
        public Point3D FindPointAt(Point3D pt, float tol)
        {
            foreach (Point3D p in m_points)
            {
                if (p.IsClose(pt, tol)) return p;
            }
            return null;
        }

        // Splits the polyline at the given position and returns the remaining part
        public Polyline3D SplitAt(Point3D pt, float tol, bool addPoint = true)
        {
            // Splits after the hit position, keeping the first part in this polyline and returning
            // the rest. Points A, B, C, D and a hit at 1.4 on B–C give this = A, B, pt and child =
            // pt, C, D.
            double idx = GetObjectAt(pt, tol, false);
            int n_idx = (int)idx; // n_idx is the point index
            double delta = idx - n_idx;
            bool added = addPoint;
            // Without addPoint, only an interior vertex can be a split point. With it, any hit
            // vertex or segment qualifies; a miss gives n_idx = -1 and returns null.
            if ((!addPoint && n_idx > 0 && n_idx < m_points.Count - 1) ||
                (addPoint && (n_idx >= 0 && n_idx <= m_points.Count - 1)))
            {
                // A hit on or very close to vertex n_idx snaps pt onto that vertex and skips
                // appending it here again. A split at vertex B then gives this = A, B and child =
                // B, C, D.
                if (pt.IsClose(m_points[n_idx], tol) || Math.Abs(delta) < 1e-6)
                {
                    // should update the split point to the point pt to avoid the two nodes 
                    // from being placed at the same locations.
                    pt = m_points[n_idx];
                    added = false;
                }
                // The child takes this line's type, so it is recomputed the same way; name,
                // closure and style keep their defaults.
                Polyline3D childPoly = new Polyline3D();
                childPoly.Type = this.Type;
                if (addPoint)
                    childPoly.Add(new Point3D(pt.X, pt.Y, 0.0));

                for (int i = n_idx + 1; i < m_points.Count; i++)
                {
                    childPoly.Add(m_points[i]);
                }

                // The count of points after the split vertex, kept at least 0.
                int size = m_points.Count - n_idx - 1;
                if (size < 0)
                    size = 0;

                // The points after the split are removed from this polyline even when the child
                // turns out too short and null is returned.
                m_points.RemoveRange(n_idx + 1, size);
                if (added)
                    this.Add(new Point3D(pt.X, pt.Y, 0.0));

                // A child with one point or none is returned as null.
                if (childPoly.PointCount <= 1)
                    return null;

                return childPoly;
            }
            return null;
        }

        // Appends the points of another polyline
        public void Join(Polyline3D pt, float tol)
        {
            // If this line's last point is within tol of the other line's first point, that point
            // is skipped so the join does not double it. Both lines must have at least one point.
            int begin = m_points[m_points.Count - 1].IsClose(pt.Points[0], tol) ? 1 : 0;
            for (int i = begin; i < pt.Points.Count; i++)
            {
                Add(pt.Points[i]);
            }
        }

        /// <summary>
        /// Translate the polyline, reacts to MOVE function
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        public void Translate(double dX, double dY)
        {
            // Moves points, bounds and centroid by the same offset, then recomputes the derived
            // arrays.
            int i, count = m_points.Count;
            for (i = 0; i < count; i++)
            {
                m_points[i].X += dX;
                m_points[i].Y += dY;
            }
            m_bounds.Min.X += dX;
            m_bounds.Min.Y += dY;
            m_bounds.Max.X += dX;
            m_bounds.Max.Y += dY;
            // The centroid holds coordinate sums, so it shifts by the offset times the point
            // count.
            m_centroid.X += dX * count;
            m_centroid.Y += dY * count;
            this.SmoothingProcess();
        }

        public void Rotate(double degrees)
        {
            double dx, dy;
            double deg = degrees * Math.PI / 180;
            double sn = Math.Sin(deg);
            double cs = Math.Cos(deg);
            // The rotation is about the centre of the current bounds.
            Point3D p = m_bounds.Center;

            int i, count = m_points.Count;
            for (i = 0; i < count; i++)
            {
                dx = m_points[i].X - p.X;
                dy = m_points[i].Y - p.Y;
                // Standard counter-clockwise rotation for positive degrees: at 90°, a point one
                // unit to the right of the centre moves to one unit above it. Only X and Y change.
                m_points[i].X = p.X + (dx * cs - dy * sn);
                m_points[i].Y = p.Y + (dx * sn + dy * cs);
            }
        }

        //#################################################################
        //
        // Properties sticker and events
        //

        public virtual void Properties(EvralixControl control, Object obj)
        {
            // Shows the properties of obj, which must be a Polyline3D, in the control's grid and
            // wires the grid's update back to PropertiesUpdate.
            if (control == null) return;
            if (!(obj is Polyline3D)) return;

            Polyline3D poly = (Polyline3D)obj;

            Color backColor = SystemColors.Control;

            DataGridView dataView = (DataGridView)control.Data;

            dataView.Columns[0].HeaderCell.Style.BackColor = backColor;
            dataView.Columns[1].HeaderCell.Style.BackColor = backColor;
            dataView.Columns[0].DefaultCellStyle.BackColor = backColor;

            // Row order is fixed: PropertiesUpdate reads Name, Type and Close from rows 0–2 and
            // refinement and tolerance from rows 11–12.
            dataView.Rows.Clear();
            dataView.Rows.Add(new Object[] { "Name", poly.Name });
            dataView.Rows.Add(new Object[] { "Type", string.Format("{0}", (int)poly.m_type) });
            dataView.Rows.Add(new Object[] { "Close", poly.m_closed ? "1" : "0" });
            dataView.Rows.Add(new Object[] { "Length", poly.Length.ToString("F3") });
            dataView.Rows.Add(new Object[] { "Points", poly.Points.Count.ToString() });
            dataView.Rows.Add(new Object[] { "Min X (m)", string.Format("{0:F2}", poly.Bounds.Min.X) });
            dataView.Rows.Add(new Object[] { "Max X (m)", string.Format("{0:F2}", poly.Bounds.Max.X) });
            dataView.Rows.Add(new Object[] { "Min Y (m)", string.Format("{0:F2}", poly.Bounds.Min.Y) });
            dataView.Rows.Add(new Object[] { "Max Y (m)", string.Format("{0:F2}", poly.Bounds.Max.Y) });
            dataView.Rows.Add(new Object[] { "Min Z (m)", string.Format("{0:F2}", poly.Bounds.Min.Z) });
            dataView.Rows.Add(new Object[] { "Max Z (m)", string.Format("{0:F2}", poly.Bounds.Max.Z) });
            dataView.Rows.Add(new Object[] { "Spline refinement", poly.m_refines.ToString() });
            dataView.Rows.Add(new Object[] { "Point Tolerance", poly.Tolerance.ToString("E3") });

            for (int i = 0; i < dataView.RowCount; i++)
            {
                dataView.Rows[i].HeaderCell.Value = string.Format("{0}", i + 1);
                // Rows 3 to 10 (length, point count and bounds) are derived and so read-only.
                if (i > 2 && i < 11)
                {
                    dataView.Rows[i].ReadOnly = true;
                }
            }
            dataView.Parent.Visible = true;
            control.Source = obj;
            // Each call adds one more subscription to Update.
            control.Update += new EventHandler(PropertiesUpdate);
            control.Button.Enabled = true;
            dataView.Refresh();
        }

        public virtual void PropertiesUpdate(Object sender, EventArgs e)
        {
            if (sender is EvralixControl)
            {
                DataGridView dataView = (DataGridView)((EvralixControl)sender).Data;
                // The grid must have at least 13 rows. Each field is parsed on its own, and a
                // value that fails to convert leaves the old setting in place.
                if (dataView.RowCount > 12)
                {
                    Polyline3D line = ((Polyline3D)((EvralixControl)sender).Source);
                    line.Name = dataView.Rows[0].Cells[1].Value.ToString();
                    try
                    {
                        // Assigning Type goes through the property, so the derived arrays are
                        // recomputed.
                        line.Type = (PolylineType)Convert.ToInt32(dataView.Rows[1].Cells[1].Value);
                    }
                    catch
                    {
                    }
                    try
                    {
                        line.IsClosed = Convert.ToInt32(dataView.Rows[2].Cells[1].Value) == 1;
                    }
                    catch
                    {
                    }
                    try
                    {
                        // Refinement and tolerance are stored without recomputing; they take
                        // effect at the next draw or edit.
                        line.m_refines = Convert.ToInt32(dataView.Rows[11].Cells[1].Value);
                    }
                    catch
                    {
                    }
                    try
                    {
                        line.Tolerance = Convert.ToDouble(dataView.Rows[12].Cells[1].Value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        //#################################################################
        //
        // Export methods
        //
        public static bool ExportP2D(StreamWriter fo, Polyline3D line, string name)
        {
            // P2D block: a name line, one tab-separated X Y pair per point with five decimals,
            // then a "*" terminator. Fewer than two points write nothing and return false.
            int i, count = line.Points.Count;
            if (count < 2) return false;

            fo.WriteLine(name);

            for (i = 0; i < count; i++)
            {
                fo.WriteLine("{0:F5}\t{1:F5}", line.Points[i].X, line.Points[i].Y);
            }
            fo.WriteLine("*");
            return true;
        }

        /// <summary>
        /// Same coordinate lines as P2D, preceded by a count line and with no terminator; fewer
        /// than two points write nothing.
        /// </summary>
        public static bool ExportLdb(StreamWriter fo, Polyline3D line, string name)
        {
            int i, count = line.Points.Count;
            if (count < 2) return false;

            fo.WriteLine(name);
            fo.WriteLine("{0}\t{1}", count, 2); // ldb always uses upstream and downstream
            for (i = 0; i < count; i++)
            {
                fo.WriteLine("{0:F5}\t{1:F5}", line.Points[i].X, line.Points[i].Y);
            }
            return true;
        }

        /// <summary>
        /// One X Y line per point with five decimals, with no name, header or minimum count; always
        /// returns true.
        /// </summary>
        public static bool ExportXYZ(StreamWriter fo, Polyline3D line, string name)
        {
            int i, count = line.Points.Count;
            for (i = 0; i < count; i++)
            {
                fo.WriteLine("{0:F5}\t{1:F5}", line.Points[i].X, line.Points[i].Y, 0, i < count - 1 ? 1 : 0);
            }
            return true;
        }

        public static bool ExportMif(StreamWriter mif, Polyline3D line, string name)
        {
            int count = line.Points.Count;
            if (count < 2) return false;

            // MapInfo-style Pline record: the count, the coordinates, then a fixed pen clause.
            mif.WriteLine("Pline {0}", count);
            for (int i = 0; i < count; i++)
            {
                mif.WriteLine("{0:F5} {1:F5}", line.Points[i].X, line.Points[i].Y);
            }
            mif.WriteLine("    Pen (12,2,11599871)");

            return true;
        }

        /// <summary>
        /// Provides a description of the object
        /// </summary>
        /// <returns>String with the description</returns>
        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Writes GeoJSON-style geometry: a closed line becomes a Polygon with one ring, any other
        /// a LineString. Each position is [x,y,z] formatted with the invariant culture so decimals
        /// use a point. The first point is not repeated to close the ring.
        /// </summary>
        public override string ToJSON()
        {
            string str = "";
            int count = m_points.Count;

            if (count > 0)
            {
                string[] points = new string[count];

                for (int i = 0; i < count; i++)
                {
                    // Two points (0,0,0) and (1,0,0), not closed, give
                    // {"type":"LineString","coordinates":[[0,0,0],[1,0,0]]}.
                    points[i] = String.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1},{2}]", m_points[i].X, m_points[i].Y, m_points[i].Z);
                }
                str = String.Join(",", points);
            }

            string json = "{\"type\":";
            if (m_closed)
            {
                json += "\"Polygon\",\"coordinates\":[[" + str + "]]";
            }
            else
            {
                json += "\"LineString\",\"coordinates\":[" + str + "]";
            }
            json += "}";

            return json;
        }

        /// <summary>
        /// Reads what ToJSON writes. Positions need three parseable numbers; shorter ones are
        /// skipped. Each point is added one at a time, and the type is read last.
        /// </summary>
        public static Polyline3D FromJSON(JObject obj)
        {
            double x, y, z;
            Polyline3D polyline = new Polyline3D();

            if (obj.ContainsKey("coordinates"))
            {
                var points = JArray.Parse(obj["coordinates"].ToString());
                // A Polygon nests its points in rings; the outer ring is read.
                if (points.Count > 0 && points[0] is JArray ring && ring.Count > 0 && ring[0] is JArray)
                    points = ring;
                foreach (var e in points)
                {
                    var p = JArray.Parse(e.ToString());
                    // A 2D position such as [1,2] fails the length test and is dropped.
                    if (p.Count > 2 && double.TryParse(p[0].ToString(), out x) &&
                        double.TryParse(p[1].ToString(), out y) &&
                        double.TryParse(p[2].ToString(), out z))
                    {
                        polyline.Add(new Point3D(x, y, z));
                    }
                }
            }

            if (obj.ContainsKey("type"))
            {
                // Only "Polygon" closes the line; any other type, or no type key, leaves it open.
                polyline.IsClosed = obj["type"].ToString() == "Polygon";
            }
            return polyline;
        }

    }
}
