/*
 * Keeps a layer of scattered 3D points and 3D polylines (transects) in the inherited m_objects
 * list, reads them from LDB, P2D or plain XYZ text files and draws them with OpenGL in 2D and 3D
 * views. The colour of each point comes from one chosen column (X, Y, Z or an extra numeric
 * attribute kept in the point's Tag list). UpdateData and UpdateBounds push that column's range
 * into the colour ramp, and the draw methods interpolate colours from it. Draw3D records its
 * points into a display list, so anything that changes appearance must call ClearDisplayList
 * first. Points also round-trip through a binary block, which WriteData/ReadData wrap in a BSON
 * field, and through INI settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization.Attributes;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Geometry.Settings;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers.Serializers;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.Common.OpenGL;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Point3D items take part in point drawing, picking, polygon selection, XYZ export and the
    /// binary save. Polyline3D items are drawn as transects in 2D, feed the bounds and colour
    /// range, and are written by the LDB/P2D exports.
    /// </summary>
    [BsonSerializer(typeof(LayerSerializer))]
    public class ScatterLayer : Layer
    {
        /// <summary>
        /// Vertical exaggeration used only by DrawPoints3D, where the drawn height is Z * factor +
        /// datum. It is also copied into a TIN built from this layer.
        /// </summary>
        protected float m_zfactor = 1.0f;
        /// <summary>
        /// Written to and read from the binary settings block and the INI section. Drawing code in
        /// this class does not read it.
        /// </summary>
        protected string m_field = "Name";
        /// <summary>
        /// Persisted in the INI section through IniFile.WriteFont/ReadFont.
        /// </summary>
        protected Font m_font = new Font(StringConstants.FontName, 18.0f);
        /// <summary>
        /// Exposed as Elevation and persisted as LabelHeight. The INI reader falls back to 200 when
        /// the key is missing, which matches this initial value.
        /// </summary>
        protected float m_label_height = 200;
        /// <summary>
        /// Offset added after scaling in DrawPoints3D. For example, Z = 10 with factor 2 and datum
        /// 5 is drawn at height 25.
        /// </summary>
        protected float m_datum;
        /// <summary>
        /// Fill colour used when shading does not come from the ramp. It is saved in the binary
        /// block as ARGB and in the INI section.
        /// </summary>
        protected Color m_point_color = Color.Black;

        protected Bitmap m_bitmap;
        protected SizeF m_textsize;
        /// <summary>
        /// Persisted as the Texture key in the INI section, with 0 as the default when the key is
        /// missing.
        /// </summary>
        protected int m_texture;

        /// <summary>
        /// Counter shared by every ScatterLayer instance. Each constructor call takes its current
        /// value as ID and then increments it.
        /// </summary>
        protected static int m_id = 1;
        /// <summary>
        /// Template label. DrawLabels copies its Style into every value label and copies its Angle
        /// only when isTextAngle is true.
        /// </summary>
        public TextLabel LableText = new TextLabel();
        public bool isTextAngle = false;

        /// <summary>
        /// Writing Factor or Datum does not clear the display list, so a 3D view keeps the old
        /// heights until ClearDisplayList runs (as ChangePropertiesClick does).
        /// </summary>
        public float Factor { get => m_zfactor; set => m_zfactor = value; }
        public float Datum { get => m_datum; set => m_datum = value; }
        public Color ColorPoint { get => m_point_color; set => m_point_color = value; }
        public float Elevation { get => m_label_height; set => m_label_height = value; }
        protected int m_colorcolumn = 2;
        /// <summary>
        /// Column indices follow GetValueColor: 0 is X, 1 is Y, 2 is Z, and 3 or more is attribute
        /// index (column - 3). The setter refreshes the ramp limits at once through UpdateData.
        /// </summary>
        public int ColorColumn { get => m_colorcolumn; set { m_colorcolumn = value; UpdateData(value); } }

        /// <summary>
        /// Hides the base Name so that each assignment also passes the shared counter through
        /// CheckID. LoadFromFile and LoadData assign Name, so they run this too.
        /// </summary>
        public new string Name { set { base.Name = value; m_id = CheckID(m_id); } get => base.Name; }

        /// <summary>
        /// The ID comes from the static counter before SetDefaultName runs. UpdateBounds on the
        /// still-empty list leaves the colour ramp untouched because of its sentinel check.
        /// </summary>
        public ScatterLayer(Viewer viewer) : base()
        {
            m_layerType = "Scatter";
            m_savelabel = true;
            ID = m_id++;
            SetDefaultName();
            m_viewer = viewer;

            m_type = LayerType.ScatterData;
            m_size = 3;
            m_line.Width = 3;
            Symbol.Size = 3;

            LableText.Symbol.Size = 3;

            LableText.Symbol.Style = SymbolStyle.Square;
            LableText.Style.HAlign = HorizontalAlignment.Right;

            UpdateBounds();

            InitContexMenu();
        }

        /// <summary>
        /// Chains to the basic constructor, so the shared counter still advances by one even though
        /// the given id then replaces the ID it assigned.
        /// </summary>
        public ScatterLayer(Viewer viewer, int id, bool isView3D = false) : this(viewer)
        {
            ID = id;
            m_isView3D = isView3D;
        }

        /// <summary>
        /// Builds display names in ColorColumn order: three coordinate entries, then one entry per
        /// attribute. The attribute count is read from the first object alone, so a first point
        /// with two attributes yields five names. A list whose first item is a Polyline3D, as after
        /// an LDB load, yields none.
        /// </summary>
        public List<string> GetColumns()
        {
            List<string> columns = new List<string>();
            if ( m_objects != null && m_objects.Count > 0)
            {
                Point3D pt = m_objects[0] as Point3D;
                if (pt != null)
                {
                    columns.Add("Column 1 (X)");
                    columns.Add("Column 2 (Y)");
                    columns.Add("Column 3 Z)");
                    var attrs = pt.Tag as List<double>;
                    if (attrs != null)
                    {
                        for(int i = 0; i < attrs.Count; i++)
                        {
                            columns.Add($"Column {4+i}");
                        }
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Scans every point and every polyline vertex for the minimum and maximum of column col,
        /// reading each value through GetValueColor.
        /// </summary>
        public void UpdateData(int col)
        {
            double zMin = double.MaxValue;
            double zMax = double.MinValue;
            Action<Point3D> addPoint = (pt) =>
            {
                zMin = Math.Min(zMin, GetValueColor(pt, col));
                zMax = Math.Max(zMax, GetValueColor(pt, col));
            };
            foreach (var item in m_objects)
            {
                if (item is Polyline3D)
                {
                    var line = (Polyline3D) item;
                    foreach (var vertex in line.Points)
                    {
                        addPoint(vertex);
                    }
                }
                else if (item is Point3D)
                {
                    var pt = (Point3D) item;
                    addPoint(pt);
                    continue;
                }
            }

            // The sentinels survive only when nothing was scanned. An empty layer therefore never
            // overwrites the ramp limits, and fixed (non-auto) limits are never touched.
            if (m_colorramp.IsAuto && zMin != double.MaxValue && zMax != double.MinValue)
            {
                m_colorramp.SetLimits(zMin, zMax);
            }
        }

        /// <summary>
        /// Nothing happens when the same system object is passed again. With update true and an
        /// existing system, every object's coordinates are converted in place from the old system
        /// to the new one before the base class records it. With update false the layer only takes
        /// on the new system, and coordinates are left as they are.
        /// </summary>
        public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
        {
            if (coordSys == _coordSys) return;
            if (_coordSys != null && update)
            {
                try
                {
                    // Built from old to new, so each item is reprojected out of its current
                    // system.
                    ICoordinateTransformation trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    foreach (var item in m_objects)
                    {
                        if (item is Polyline3D)
                        {
                            (item as Polyline3D).ChangeCoordSys(trans);
                        }
                        else if (item is Point3D)
                        {
                            (item as Point3D).ConvertCoordSys(trans);
                        }
                    }
                }
                catch (Exception e)
                {
                    // If the transform throws, the failure is reported and the layer keeps its
                    // old system.
                    Console.WriteLine("[Projection] Coordinate conversion failed in scatter layer: " + e.Message);
                    ErrorHelpers.Instance.GenericErrorHandler(e);
                    return;
                }
            }
            // Reached only when no conversion was needed or the conversion finished without
            // throwing, so a failed transform leaves _spatialRef unchanged.
            base.SetCoordSys(coordSys, update);
            _spatialRef = true;
        }

        /// <summary>
        /// Reprojects the stored coordinates through SetCoordSys with update set to true, then lets
        /// the base class finish its own conversion.
        /// </summary>
        public override void ConvertToCoordSys(CoordinateSystem coordSys)
        {
            SetCoordSys(coordSys, true);
            base.ConvertToCoordSys(coordSys);
        }

        /// <summary>
        /// Grows m_bounds as each point is added. The Tag is set only for a non-null values object.
        /// The text loaders always pass a list, possibly empty, which GetValueColor then treats as
        /// having no attributes.
        /// </summary>
        public Point3D AddPoint(double x, double y, double z, object values = null)
        {
            m_bounds.Add(x, y, z);
            Point3D item = new Point3D(x, y, z);
            if (values != null)
                item.Tag = values;
            m_objects.Add(item);
            return item;
        }

        /// <summary>
        /// The overload keeps the point's existing Tag and also grows m_bounds.
        /// </summary>
        public void AddPoint(Point3D pt) { m_bounds.Add(pt.X, pt.Y, pt.Z); m_objects.Add(pt); }
        /// <summary>
        /// Removing a point leaves m_bounds as it was and leaves its labels in m_label_list
        /// (DeletePoint removes those).
        /// </summary>
        public void Remove(Point3D pt) { m_objects.Remove(pt); }
        public int Count => m_objects.Count;

        /// <summary>
        /// Recomputes the X/Y limits from all points and polyline vertices. Runs on every 2D draw
        /// and on every rebuild of the 3D display list.
        /// </summary>
        public override void UpdateBounds()
        {
            double xmin = double.MaxValue;
            double ymin = double.MaxValue;
            double zmin = double.MaxValue;
            double xmax = double.MinValue;
            double ymax = double.MinValue;
            double zmax = double.MinValue;
            Action<Point3D> addPoint = (pt) =>
            {
                xmin = Math.Min(xmin, pt.X); xmax = Math.Max(xmax, pt.X);
                ymin = Math.Min(ymin, pt.Y); ymax = Math.Max(ymax, pt.Y);
                // The third range tracks the colour column rather than Z. With ColorColumn 3, for
                // example, the ramp spans the first attribute's values, and the Z limits of Bounds
                // are not changed here.
                zmin = Math.Min(zmin, GetValueColor(pt, m_colorcolumn));
                zmax = Math.Max(zmax, GetValueColor(pt, m_colorcolumn));
            };
            foreach (var item in m_objects)
            {
                if (item is Polyline3D)
                {
                    var line = (Polyline3D)item;
                    foreach (var vertex in line.Points)
                    {
                        addPoint(vertex);
                    }
                }
                else if (item is Point3D)
                {
                    var pt = (Point3D)item;
                    addPoint(pt);
                    continue;
                }
            }
            Bounds.SetLimX(xmin, xmax);
            Bounds.SetLimY(ymin, ymax);
            if (m_colorramp.IsAuto && zmin != double.MaxValue && zmax != double.MinValue)
            {
                m_colorramp.SetLimits(zmin, zmax);
            }
        }

        /// <summary>
        /// Order matters: the transformations are refreshed before any vertex is mapped, and bounds
        /// and ramp limits are refreshed before colours are interpolated. Transects are emitted
        /// before points, so the points are drawn over the lines.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!m_visible) return;

            UpdateTransformations(viewer);
            UpdateBounds();

            DrawTransects();

            // diem draw o day
            DrawPoints();

            // Labels read from the file (m_label_list) are drawn first. DrawLabels then adds a
            // numeric value label for every point, so both appear whenever labelling is on.
            if (m_labeled)
            {
                if(m_label_list != null && m_label_list.Count > 0)
                {
                    m_label_list.Draw(viewer, _toViewer, m_isView3D);
                }
              DrawLabels(viewer);
            }
        }

        /// <summary>
        /// Only points are drawn in 3D; transects are not emitted here. The points are recorded
        /// once into a display list, while labels are rewritten on every call because they sit
        /// outside the list.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            if (m_viewer == null) m_viewer = viewer;
            if (!m_visible) return;
            
            UpdateTransformations(viewer);

            // A negative m_gl_id is the only case that re-emits geometry. ClearDisplayList, called
            // after loading or a property change, is how the recorded points get redrawn.
            if (m_gl_id < 0)
            {

                UpdateBounds();

                // While the viewer animates, no list is opened, and the points go straight to GL
                // for this frame.
                if (!viewer.IsAnimate)
                    BeginDisplayList();

                // Lighting is switched off so that ramp colours are drawn unshaded. Blending with
                // source alpha lets translucent ramp colours show through.
                bool lighton = Light.LightOn;
                GL.Disable(EnableCap.Light0);
                GL.Disable(EnableCap.Lighting);
                if (m_smooth)
                    GL.Enable(EnableCap.PointSmooth);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

                DrawPoints3D();
                GL.Disable(EnableCap.Blend);
                if (m_smooth) GL.Disable(EnableCap.PointSmooth);

                // Lighting is turned back on only if it was on before this block.
                if (lighton) Light.LightOn = true;
                
                if (!viewer.IsAnimate)
                    EndDisplayList();
            }

            // Runs on every call, whether or not the list was recorded just above.
            CallDisplayList();
            if (m_labeled)
            {
                DrawLabels(viewer);
            }
        }

        /// <summary>
        /// Draws each Polyline3D as one line strip. Shading values at or above NodeGradient (by
        /// enum order) colour each vertex from the ramp; otherwise the whole strip uses the line
        /// colour. Color shading draws no transects at all.
        /// </summary>
        public void DrawTransects()
        {
            if (m_shading == Graphics.ShadingStyle.Color) return;
            bool gradient = (m_colorramp != null && m_shading >= Graphics.ShadingStyle.NodeGradient);
            GL.Enable(EnableCap.LineSmooth);
            Viewer.SetLineStyle(m_line);
            GL.LineWidth(m_line.Width);
            if (!gradient)
                GL.Color4(m_line.Color);
            for (int k = 0; k < m_objects.Count; k++)
            {
                if (m_objects[k] is Polyline3D)
                {
                    Polyline3D line = (Polyline3D)m_objects[k];
                    GL.Begin(PrimitiveType.LineStrip);
                    foreach (var pt in line.Points)
                    {
                        if (gradient)
                        {
                            // The transect gradient follows the vertex Z, not ColorColumn, so its
                            // colours can differ from the points' colours when another column is
                            // chosen.
                            Color color = m_colorramp.Interpolate((float)pt.Z);
                            GL.Color4(color);
                        }
                        m_viewer.Vertex(pt.X, pt.Y, pt.Z, _toViewer);
                    }
                    GL.End();
                }
            }
            // Leaves point smoothing enabled on exit; DrawPoints then sets smoothing again from
            // m_smooth.
            GL.Enable(EnableCap.PointSmooth);
            GL.Disable(EnableCap.LineSmooth);
        }

        /// <summary>
        /// Draws a symbol at every Point3D, with the fill taken from the ramp under gradient
        /// shading. Under Color shading the fill becomes transparent, so only the outline style of
        /// the symbol can show. Without a ramp nothing is drawn.
        /// </summary>
        public void DrawSymbols(Viewer viewer)
        {
            if (m_colorramp == null) return;
            Color col = m_point_color;
            foreach (var item in m_objects)
            {
                if (item is Point3D)
                {
                    Point3D pt = (Point3D)item;
                    // Pixel-sized symbols are rescaled to world units at each point. The scale is
                    // the viewer distance divided by the size, times 0.5: a distance of 6 for size
                    // 3 gives a scale of 1.0.
                    if (Symbol.IsPixels)
                        Symbol.Scale = (float)viewer.Distance(Symbol.Size, _fromViewer) / Symbol.Size * 0.5f;
                    else
                        Symbol.Scale = 0.5f;


                    // Under any other shading, col keeps the point colour it started with.
                    if (m_shading == Graphics.ShadingStyle.NodeGradient || m_shading == Graphics.ShadingStyle.FaceGradient)
                    {
                        col = m_colorramp.Interpolate(GetValueColor(item, m_colorcolumn));
                    }
                    else if (m_shading == Graphics.ShadingStyle.Color)
                    {
                        col = Color.Transparent;
                    }

                    Symbol.FillColor = col;
                    Symbol.DrawOpenGL(viewer, _toViewer, pt);
                }
            }
        }

        /// <summary>
        /// Maps a column index to a point value: 0, 1 and 2 give X, Y and Z, and 3 or more reads
        /// Tag[column - 3]. For column 5 with Tag [1.5, 2.0, 7.25], attrCol is 2 and the result is
        /// 7.25. A non-point item, a missing Tag or an index beyond the list gives 0.
        /// </summary>
        private float GetValueColor(object item, int column)
        {
            float value = 0;
            if (item is Point3D)
            {
                Point3D pt = (Point3D)item;
                if (column == 0)
                {
                    return (float) pt.X;
                }
                else if (column == 1)
                {
                    return (float)pt.Y;
                }
                else if (column == 2)
                {
                    return (float)pt.Z;
                }
                else
                {
                    int attrCol = column - 3;
                    var attrs = pt.Tag as List<double>;
                    if (attrs != null && attrCol >= 0 && attrCol < attrs.Count)
                    {
                        value = (float)attrs[attrCol];
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Emits every Point3D as a GL point of size m_size inside one Begin/End pair, using the
        /// raw Z. Under gradient shading each point's colour is set just before its vertex.
        /// Otherwise one colour is set for all points, and Color shading draws nothing.
        /// </summary>
        public void DrawPoints()
        {
            if (m_shading == ShadingStyle.Color) return;
            Color col = m_point_color;
            if (m_smooth)
                GL.Enable(EnableCap.PointSmooth);
            else
                GL.Disable(EnableCap.PointSmooth);

            // PointSize must be set before GL.Begin, because size changes are not allowed between
            // Begin and End.
            GL.PointSize(m_size);
            GL.Begin(PrimitiveType.Points);
            if (m_colorramp != null && m_shading >= ShadingStyle.NodeGradient)
            {
                foreach (var item in m_objects)
                {
                    if (item is Point3D)
                    {
                        Point3D pt = (Point3D)item;
                        float value = GetValueColor(item, m_colorcolumn);
                        col = m_colorramp.Interpolate(value);
                        GL.Color4(col);
                        m_viewer.Vertex(pt.X, pt.Y, pt.Z, _toViewer);
                    }
                }
            }
            else
            {
                GL.Color4(col);
                foreach (var item in m_objects)
                {
                    if (item is Point3D)
                    {
                        Point3D pt = (Point3D)item;
                        m_viewer.Vertex(pt.X, pt.Y, pt.Z, _toViewer);
                    }
                }
            }
            GL.End();
        }

        /// <summary>
        /// Same colouring rules as DrawPoints, but the drawn height is exaggerated. For example, Z
        /// = 3 with factor 10 and datum -5 is sent to Forward as 25. Smoothing and blending are set
        /// by Draw3D around this call.
        /// </summary>
        public void DrawPoints3D()
        {
            if (m_shading == ShadingStyle.Color) return;
            double z;
            Color col = m_point_color;
            GL.PointSize(m_size);
            GL.Begin(PrimitiveType.Points);
            if (m_colorramp != null && m_shading >= ShadingStyle.NodeGradient)
            {
                foreach (var item in m_objects)
                {
                    if (item is Point3D)
                    {
                        Point3D pt = (Point3D)item;
                        z = pt.Z;
                        float value = GetValueColor(item, m_colorcolumn);
                        col = m_colorramp.Interpolate(value);
                        GL.Color4(col);
                        GL.Vertex3(m_viewer.Forward(pt.X, pt.Y, (float)z * m_zfactor + m_datum, _toViewer));
                    }
                }
            }
            else
            {
                GL.Color4(col);
                foreach (var item in m_objects)
                {
                    if (item is Point3D)
                    {
                        Point3D pt = (Point3D)item;
                        z = pt.Z;
                        GL.Vertex3(m_viewer.Forward(pt.X, pt.Y, (float)z * m_zfactor + m_datum, _toViewer));
                    }
                }
            }
            GL.End();            
        }

        
        /// <summary>
        /// Builds a fresh TextLabel for every Point3D on each call, with the point's colour-column
        /// value as text. Polyline vertices get no value label here. Every label shares the same
        /// Style object as LableText, so a style change takes effect on the next draw.
        /// </summary>
        public void DrawLabels(Viewer viewer)
        {
            if (m_objects == null || m_objects.Count == 0) return;

            foreach (var item in m_objects)
            {
                if (item is Point3D)
                {
                    Point3D pt = (Point3D)item;

                    var text = new TextLabel(pt, GetValueColor(item, m_colorcolumn).ToString(), LableText.Style);
                    text.Style = LableText.Style;

                    if (isTextAngle)
                        text.Angle = LableText.Angle;
                        
                    viewer.WriteLabel(text, _toViewer);
                }
            }
        }

        /// <summary>
        /// Rounds each dimension up to the next power of two, e.g. 100 x 30 becomes 128 x 32. A
        /// value of 0 or below stays at 1, because the loops start from 1.
        /// </summary>
        public System.Drawing.Rectangle RectPow2(int w, int h)
        {
            int s = 1;
            while (s < w) s *= 2;
            w = s;
            s = 1;
            while (s < h) s *= 2;
            h = s;
            return new System.Drawing.Rectangle(0, 0, w, h);
        }

        /// <summary>
        /// Reads a public property by name through reflection and returns its string form, boxed as
        /// object.
        /// </summary>
        public static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null).ToString();
        }
        /// <summary>
        /// The return type depends on the number of hits: null for none, the Point3D itself for
        /// one, and a List&lt;object&gt; for several. Callers must check which they received. Only
        /// Point3D items are tested against the tolerance.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            var nearObjs = new List<object>();
            foreach (var item in m_objects)
            {
                if (item is Point3D)
                {
                    Point3D pt = (Point3D)item;
                    if (point.IsCloseTo(pt, tolerance))
                    {
                        nearObjs.Add(pt);
                    }
                }
            }

            if (nearObjs.Count == 0)
            {
                return null;
            }
            else if (nearObjs.Count == 1)
            {
                return nearObjs[0];
            }
            else
            {
                return nearObjs;
            }
        }

        /// <summary>
        /// Each point inside the polygon is added. The selection's Layer and Type are set only when
        /// at least one point falls inside.
        /// </summary>
        public override void SelectByPolygon(Selection selection, Point3D[] polygon)
        {
            foreach (var item in m_objects)
            {
                if (item is Point3D)
                {
                    Point3D pt = (Point3D)item;
                    if (Geometry.Geometry.InsidePolygon(pt, polygon))
                    {
                        selection.Add(pt);
                        selection.Layer = this;
                        selection.Type = Type;
                    }
                }
            }
        }

        /// <summary>
        /// Opens a modal editor on the point and redraws only on OK. The boolean result lets
        /// CreatePoint undo the insertion when the dialog is cancelled.
        /// </summary>
        public bool EditPoint(Point3D pt)
        {
            frmPoint3DEdit frm = new frmPoint3DEdit(pt);
            frm.StartPosition = FormStartPosition.CenterParent;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                ReDraw();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deep-cloning keeps Z and the attribute Tag of the original, and only X and Y come from
        /// position. m_bounds is not grown here; Bounds X/Y catch up on the next UpdateBounds.
        /// </summary>
        public void CopyPoint(Point3D original, Point3D position)
        {
            if (original != null)
            {
                int j = Objects.Count + 1;
                var newPoint = SystemHelpers.DeepCopyByExpressionTrees.DeepClone<Point3D>(original);
                newPoint.X = position.X;
                newPoint.Y = position.Y;
                Objects.Add(newPoint);
                ReDraw();
            }
        }
        /// <summary>
        /// Moves the same instance in place, so labels whose position is this point follow it. Z is
        /// kept.
        /// </summary>
        public void MovePoint(Point3D original, Point3D position)
        {
            if (original != null)
            {
                original.X = position.X;
                original.Y = position.Y;
                ReDraw();
            }
        }
        /// <summary>
        /// The point is added and drawn before the editor opens, so the user sees it while editing.
        /// Cancelling removes it again and redraws. Z starts at level, and the point gets no Tag.
        /// </summary>
        public void CreatePoint(Point3D position, float level = 0)
        {
            int i = Objects.Count + 1;
            Point3D newPoint = new Point3D();
            newPoint.X = position.X; newPoint.Y = position.Y; newPoint.Z = level;
            Objects.Add(newPoint);
            ReDraw();
            if (!EditPoint(newPoint))
            {
                Objects.Remove(newPoint);
                ReDraw();
            }
        }

        /// <summary>
        /// Labels are matched by reference, so only labels created on this exact instance (as the
        /// loaders create them) are removed.
        /// </summary>
        public void DeletePoint(Point3D point)
        {
            if (point != null)
            {
                Objects.Remove(point);
                // The point's name (a label on the same Point3D) goes with it.
                m_label_list.Labels.RemoveAll(l => ReferenceEquals(l.Position, point));
                ReDraw();
            }
        }

        /// <summary>
        /// Rebuilds the menu from scratch each call, so a second call does not duplicate items.
        /// Zoom to Layer is offered only in 2D views.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu.Items.Clear();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            }
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Edit Data Points...", null, EditDataPointsClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Generate TIN ...", null, GenerateTINClick));
            m_menu.Items.Add(new ToolStripMenuItem("Generate Bounding Polygon ...", null, GeneratePolygonClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export Data Points...", null, ExportDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export Transects...", null, ExportTransectClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }
        /// <summary>
        /// On OK the display list is cleared so that Draw3D re-records points with the new size,
        /// colours and height settings. The manager and listeners are notified afterwards.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmScatterDataOptions frm = new frmScatterDataOptions(this);
            Utilities.SetControlCenter(Manager.Parent, frm);
            if (frm.ShowDialog(Manager.Parent) == DialogResult.OK)
            {
                ClearDisplayList(); ReDraw();
                m_manager.RefreshData(null);
                OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// The new TIN layer inherits this layer's height factor, datum and coordinate system, and
        /// it is built from the whole object list, points and polylines alike. Its zoom and
        /// property events are routed back through this layer's handlers before the manager adds
        /// it.
        /// </summary>
        public void GenerateTINClick(object sender, EventArgs e)
        {
            TinLayer layer = new TinLayer(m_viewer, m_isView3D);
            layer.Name = "TIN from " + this.Name;
            layer.Factor = m_zfactor;
            layer.Datum = m_datum;
            layer.SetCoordSys(_coordSys);
            layer.BuildTIN(m_objects);
            layer.OnViewExtent += ViewExtentClick;
            layer.PropertiesChanged += OnPropertiesChanged;
            m_manager.AddLayer(layer, true, true);
            m_manager.UpdateLayerControl(sender, e);
        }

        /// <summary>
        /// The default distance of 0 keeps every triangulated edge. A positive value first drops
        /// edges longer than it, so the outline can follow gaps in the data. Text that does not
        /// parse as a number, or a null outline, adds nothing.
        /// </summary>
        public void GeneratePolygonClick(object sender, EventArgs e)
        {
            double dist = 0;
            string input = $"{dist}";
            var result = InputBox.Show("Enter Maximum Distance (m): ", "Specify Maximum Distance", input);
            if (result.ReturnCode == DialogResult.OK)
            {
                if (double.TryParse(result.Text.Trim(), out dist))
                {
                    TriangleMesh mesh = new TriangleMesh();
                    mesh.CoordSys = _coordSys;
                    mesh.BuildMesh(m_objects);

                    if ( dist > 0)
                    {
                        mesh.RemoveEdges(dist);
                    }
                   
                    var outline = mesh.BuildOutline();
                    
                    if (outline != null)
                    {
                        outline.Name = "Outline " + this.Name;
                        outline.Viewer = m_viewer;
                        outline.IsView3D = m_isView3D;

                        outline.OnViewExtent += ViewExtentClick;
                        outline.PropertiesChanged += OnPropertiesChanged;
                        m_manager.AddLayer(outline, true, true);
                        m_manager.UpdateLayerControl(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the parser by extension, ignoring case: .ldb and .p2d have their own readers,
        /// and every other extension is read as XYZ. A sidecar projection file is tried only when
        /// the data file's header gave no projection. 3D views then refresh with Update3D.
        /// </summary>
        public override void LoadFromFile(string fileName, object options = null)
        {
            Name = Path.GetFileNameWithoutExtension(fileName);
            // get file extension
            string ext = Path.GetExtension(fileName).ToLower();
            if (ext == ".ldb")
            {
                LoadFromFileLDB(fileName);
            }
            else if (ext == ".p2d")
            {
                LoadFromFileP2D(fileName);
            }
            else
            {
                LoadFromFileXYZ(fileName);
            }

            if (_coordSys == null && !_spatialRef)
            {
                LoadProjectionFile(fileName);
            }
            if ( m_isView3D)
            {
                Update3D(m_viewer, 0.0, 0, null, null);
            }
        }

        /// <summary>
        /// Every line goes through the tokenizer. Header and comment lines yield no point, because
        /// their first token does not parse as a number. For a line such as "100 200 5.5 1.2 3.4
        /// Well A", z is 5.5, the attributes are [1.2, 3.4], skip becomes 5 and the label is "Well
        /// A".
        /// </summary>
        public void LoadFromFileP2D(string fileName)
        {
            if (!File.Exists(fileName)) return;

            string sline = "";
            double x = 0, y = 0, z = 0;

            bool warned = false;
            // Cleared before reading, so the flag ends up true only if this file carries a
            // Projection header.
            IsSpatialRef = false;

            try
            {
                using (StreamReader fs = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!fs.EndOfStream)
                    {
                        sline = fs.ReadLine();
                        // Both header prefixes are 12 characters long, so Substring(12) keeps the
                        // rest of the line as the coordinate system text.
                        if (String.IsNullOrWhiteSpace(sline) || sline.StartsWith("*") || sline.StartsWith("!") || sline.StartsWith("#") || sline.StartsWith("$") || sline.StartsWith("%"))
                        {
                            if (sline.StartsWith("*Projection="))
                            {
                                _coordSysInfo = sline.Substring(12);
                                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                _spatialRef = true;
                            }
                            else
                            if (sline.StartsWith("$Projection="))
                            {
                                _coordSysInfo = sline.Substring(12);
                                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                _spatialRef = true;
                            }
                        }

                        // Splits on any run of whitespace or commas, so "1, 2  3" gives the three
                        // tokens "1", "2" and "3".
                        string[] tokens = Regex.Split(sline.Trim(), @"[\s,]+");
                        int skip = 3;
                        if (tokens.Length > 2)
                        {
                            double.TryParse(tokens[2], out z);
                        }
                        if (tokens.Length >= 2)
                        {
                            if (double.TryParse(tokens[0], out x) && double.TryParse(tokens[1], out y))
                            {
                                var datas = new List<double>();
                                // Each numeric token after Z moves the label start one place to
                                // the right. Text tokens are skipped here and end up in the label.
                                for (int i = 3; i < tokens.Length; i++)
                                {
                                    if (double.TryParse(tokens[i], out double e))
                                    {
                                        datas.Add(e);
                                        skip++;
                                    }
                                }
                                // When every token is numeric there is no label: the value is
                                // drawn by DrawLabels.
                                Point3D pt = AddPoint(x, y, z, datas);
                                var label = string.Join(" ", tokens.Skip(skip));
                                if (!string.IsNullOrEmpty(label))
                                {
                                    // them label for tung diem
                                    m_label_list.AddLabel(pt, label);
                                }
                            }
                        }
                    }

                    // After loading, shading is forced to a gradient and the ramp is set to the Z
                    // range of m_bounds, whatever ColorColumn is. The display list is then cleared
                    // so that 3D views show the new points.
                    m_shading = ShadingStyle.NodeGradient;
                    m_colorramp.SetLimits((float)m_bounds.Min.Z, (float)m_bounds.Max.Z);
                    ClearDisplayList();
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }

        }
        /// <summary>
        /// Reads the same line grammar as the P2D reader. Only the *Projection= header is
        /// recognised here, and a line with just two numbers gets Z = 0.
        /// </summary>
        public void LoadFromFileXYZ(string fileName)
        {
            if (!File.Exists(fileName)) return;

            string sline = "";
            double x, y, z;
            int k = 0;
            bool warned = false;
            IsSpatialRef = false;

            try
            {
                using (StreamReader fs = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!fs.EndOfStream)
                    {
                        sline = fs.ReadLine();
                        if (sline.StartsWith("*") || sline.StartsWith("!") || sline.StartsWith("#") || sline.StartsWith("$") || sline.StartsWith("%"))
                        {
                            if (sline.StartsWith("*Projection="))
                            {
                                _coordSysInfo = sline.Substring(12);
                                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                _spatialRef = true;
                            }
                        }

                        // Blank lines become a single empty token and are skipped by the length
                        // test below.
                        string[] tokens = Regex.Split(sline.Trim(), @"[\s,]+");
                        if (tokens.Length >= 2)
                        {
                            if (double.TryParse(tokens[0], out x) && double.TryParse(tokens[1], out y))
                            {
                                if (tokens.Length >= 3)
                                {
                                    double.TryParse(tokens[2], out z);
                                }
                                else
                                {
                                    z = 0;
                                }
                                int skip = 3;
                                var datas = new List<double>();
                                for (int i = 3; i < tokens.Length; i++)
                                {
                                    if (double.TryParse(tokens[i], out double e))
                                    {
                                        datas.Add(e);
                                        skip++;
                                    }
                                }

                                var pt = AddPoint(x, y, z, datas);
                                // This applies the same label rule as in P2D: with no text tokens,
                                // there is no label.
                                var label = string.Join(" ", tokens.Skip(skip));
                                if (!string.IsNullOrEmpty(label))
                                {
                                    m_label_list.AddLabel(pt, label);
                                }
                            }
                        }
                    }

                    m_shading = ShadingStyle.NodeGradient;
                    m_colorramp.SetLimits((float)m_bounds.Min.Z, (float)m_bounds.Max.Z);
                    ClearDisplayList();
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Reads blocks made of a name line, a count line with at least two tokens (the first is
        /// the vertex count n), and then n vertex lines. A blank name becomes Line1, Line2 and so
        /// on. Only blocks with n above 1 become polylines, and unlike the other readers the colour
        /// ramp and shading are left unchanged.
        /// </summary>
        public void LoadFromFileLDB(string fileName)
        {
            if (!File.Exists(fileName)) return;

            string sline;
            int k = 0;
            Polyline3D line = null;
            IsSpatialRef = false;

            try
            {
                using (StreamReader fs = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // A read error inside the loop ends parsing but keeps the polylines already
                    // added. Errors opening the file go to the outer handler.
                    try
                    {
                        while (!fs.EndOfStream)
                        {
                            sline = fs.ReadLine().Trim();
                            if (sline.StartsWith("*Projection=") || sline.StartsWith("$Projection="))
                            {
                                _coordSysInfo = sline.Substring(12);
                                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                _spatialRef = true;
                            }

                            // Comment lines are skipped, except the very last line of the file,
                            // which still falls through and is treated as a block name.
                            if (!fs.EndOfStream && !string.IsNullOrEmpty(sline) &&
                                (sline[0] == '*' || sline[0] == '#' || sline[0] == '$' || sline[0] == '!'))
                                continue;

                            string spline = "";
                            if (string.IsNullOrEmpty(sline))
                                spline = "Line" + (++k).ToString();
                            else
                                spline = sline;

                            // read number of vertices
                            sline = fs.ReadLine();
                            if (!string.IsNullOrEmpty(sline))
                            {
                                string[] tokens = Regex.Split(sline.Trim(), @"[\s,]+");
                                if (tokens.Length > 1)
                                {
                                    int n = Utilities.ParseInt(tokens[0], 0);
                                    if (n > 1)
                                    {
                                        line = new Polyline3D();
                                        line.Name = spline;
                                        // Each count consumes exactly n lines. A blank or
                                        // single-token line still uses one of the n slots without
                                        // adding a vertex.
                                        for (int i = 0; i < n; i++)
                                        {
                                            sline = fs.ReadLine();
                                            if (!string.IsNullOrEmpty(sline))
                                            {
                                                tokens = Regex.Split(sline.Trim(), @"[\s,]+");
                                                if (tokens.Length <= 1)
                                                    continue;
                                                double x0 = 0;
                                                double y0 = 0;
                                                double z0 = 0;
                                                int skip = 3;
                                                var datas = new List<double>();
                                                if (tokens.Length > 2)
                                                {
                                                    double.TryParse(tokens[2], out z0);

                                                    for (int j = 3; j < tokens.Length; j++)
                                                    {
                                                        double e0 = 0;
                                                        if (double.TryParse(tokens[j], out e0))
                                                        {
                                                            datas.Add(e0);
                                                            skip++;
                                                        }
                                                    }
                                                }

                                                if (double.TryParse(tokens[0], out x0) && double.TryParse(tokens[1], out y0))
                                                {
                                                    Point3D vertex = new Point3D(x0, y0, z0);
                                                    // The Tag is attached only when attributes exist, so
                                                    // such vertices colour as 0 for attribute columns.
                                                    if (datas.Count > 0)
                                                    {
                                                        vertex.Tag = datas;
                                                    }
                                                    line.Add(vertex);
                                                    m_bounds.Add(x0, y0, z0);

                                                    var label = string.Join(" ", tokens.Skip(skip));
                                                    if (!string.IsNullOrEmpty(label))
                                                    {
                                                        m_label_list.AddLabel(vertex, label);
                                                    }
                                                }
                                            }
                                        }

                                        // Parent is set before the polyline joins the layer's
                                        // list.
                                        line.Parent = this;
                                        m_objects.Add(line);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Write("Error: " + ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }

            // m_fileName is recorded even when reading failed.
            m_fileName = fileName;
        }

        /// <summary>
        /// Drops every point and polyline vertex for which func(z, level) is true. For example, (z,
        /// l) =&gt; z &lt; l with level 0 removes negative depths. Polylines left without points
        /// are removed too. Removals are collected first, because m_objects cannot change while it
        /// is being enumerated.
        /// </summary>
        void RemoveThresold(double level, Func<double, double, bool> func)
        {
            List<Polyline3D> pop1 = new List<Polyline3D>();
            List<Point3D> pop2 = new List<Point3D>();
            foreach (var item in m_objects)
            {
                if (item is Polyline3D)
                {
                    Polyline3D line = (Polyline3D)item;
                    line.Points.RemoveAll(pt => func(pt.Z, level));
                    if (line.PointCount < 1)
                    {
                        pop1.Add(line);
                    }
                }
                else if (item is Point3D)
                {
                    Point3D pt = (Point3D)item;
                    if (func(pt.Z, level))
                    {
                        pop2.Add(pt);
                    }
                }
            }
            if (pop1.Count > 0)
            {
                foreach (var item in pop1)
                {
                    m_objects.Remove(item);
                }
            }
            if (pop2.Count > 0)
            {
                foreach (var item in pop2)
                {
                    m_objects.Remove(item);
                }
            }
        }

        /// <summary>
        /// Opens the data-point editor modally, with the layer manager passed in for any updates it
        /// makes.
        /// </summary>
        public void EditDataPointsClick(object sender, EventArgs e)
        {
            double ss = m_bounds != null ? m_bounds.Max.Z : 0;
            frmScatterDataEdit dlg = new frmScatterDataEdit(this, m_manager);
            dlg.ShowDialog();
        }

        #region export function
        /// <summary>
        /// Uses the sender as dialog owner when it is a Form and remembers the chosen folder as the
        /// working folder. Every extension is written with ExportXYZ in the layer's own system.
        /// m_fileName and the unmodified state are updated only when the target file exists
        /// afterwards.
        /// </summary>
        public virtual void ExportDataClick(object sender, EventArgs e)
        {
            Form form = sender is Form ? sender as Form : null;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "XYZ Data";
            dlg.Filter = @"Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*";
            dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
            if (dlg.ShowDialog(form) == DialogResult.OK)
            {
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                var ext = Path.GetExtension(dlg.FileName).ToLower();
                if (ext == ".xyz")
                    ExportXYZ(dlg.FileName, this._coordSys);
                else
                    ExportXYZ(dlg.FileName, this._coordSys);
                if (File.Exists(dlg.FileName))
                {
                    m_fileName = dlg.FileName;
                    IsModified = false;
                    DialogService.Show("Data have been exported successfully to\n" + dlg.FileName);
                }
            }
        }
        /// <summary>
        /// A transformation is created only when the target system differs from the layer's own.
        /// The header line uses the *Projection= form the XYZ reader recognises. Only Point3D items
        /// are written, as tab-separated X, Y and Z, with Z fixed to three decimals; attributes and
        /// labels are not written.
        /// </summary>
        public virtual void ExportXYZ(string fileName, CoordinateSystem coordSys)
        {
            try
            {
                ICoordinateTransformation trans = null;
                if (coordSys != null && coordSys != this._coordSys)
                {
                    CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                    trans = ctfac.CreateFromCoordinateSystems(this._coordSys, coordSys);
                }

                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", coordSys.WKT);
                    }
                    foreach (var item in m_objects)
                    {
                        if (item is Point3D)
                        {
                            Point3D pt = (Point3D)item;
                            double x = pt.X;
                            double y = pt.Y;
                            //Convert
                            (x, y) = Cartography.Transform(trans, pt.X, pt.Y);
                            fo.WriteLine("{0}\t{1}\t{2:F3}", x, y, pt.Z);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// A .ldb extension selects the LDB writer; any other name is written as P2D.
        /// </summary>
        public virtual void ExportTransectClick(object sender, EventArgs e)
        {
            Form form = sender is Form ? sender as Form : null;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "P2D Files";
            dlg.Filter = @"P2D Files (*.p2d)|*.p2d|Land Boundary (*.ldb)|*.ldb|All Files (*.*)|*.*";
            dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
            if (dlg.ShowDialog(form) == DialogResult.OK)
            {
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                var ext = Path.GetExtension(dlg.FileName).ToLower();
                bool warned = false;
                if (ext == ".ldb")
                    ExportLDB(dlg.FileName, this._coordSys);
                else
                    ExportP2D(dlg.FileName, this._coordSys);

                if (File.Exists(dlg.FileName))
                {
                    m_fileName = dlg.FileName;
                    IsModified = false;
                    DialogService.Show("Data have been exported successfully to\n" + dlg.FileName);
                }
            }
        }


        /// <summary>
        /// Writes each polyline in the block layout LoadFromFileLDB reads: a name line (with a
        /// fallback for unnamed lines), a "count 3" line, then one tab-separated line per vertex.
        /// Standalone points are not written.
        /// </summary>
        public virtual void ExportLDB(string fileName, CoordinateSystem coordSys)
        {
            try
            {
                ICoordinateTransformation trans = null;
                if (coordSys != null && coordSys != this._coordSys)
                {
                    CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                    trans = ctfac.CreateFromCoordinateSystems(this._coordSys, coordSys);
                }
                int i = 0;
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", coordSys.WKT);
                    }
                    foreach (var item in m_objects)
                    {
                        if (item is Polyline3D)
                        {
                            Polyline3D line = (Polyline3D)item;
                            fo.WriteLine(!string.IsNullOrEmpty(line.Name) ? line.Name : string.Format("Line {0}", i));
                            fo.WriteLine("{0}\t{1}", line.PointCount, 3);
                            foreach (var pt in line.Points)
                            {
                                double x = pt.X;
                                double y = pt.Y;
                                //Convert
                                (x, y) = Cartography.Transform(trans, pt.X, pt.Y);

                                fo.WriteLine("{0}\t{1}\t{2:F3}", x, y, pt.Z);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }
        /// <summary>
        /// Writes each polyline as a name line followed by its vertex lines, then a "*" line to
        /// close the block. Attributes and labels are not written.
        /// </summary>
        public virtual void ExportP2D(string fileName, CoordinateSystem coordSys)
        {
            try
            {
                ICoordinateTransformation trans = null;
                if (coordSys != null && coordSys != this._coordSys)
                {
                    CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                    trans = ctfac.CreateFromCoordinateSystems(this._coordSys, coordSys);
                }
                int i = 0;
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", coordSys.WKT);
                    }
                    foreach (var item in m_objects)
                    {
                        if (item is Polyline3D)
                        {
                            Polyline3D line = (Polyline3D)item;
                            fo.WriteLine(!string.IsNullOrEmpty(line.Name) ? line.Name : string.Format("Line {0}", i));
                            foreach (var pt in line.Points)
                            {
                                double x = pt.X;
                                double y = pt.Y;
                                //Convert
                                (x, y) = Cartography.Transform(trans, pt.X, pt.Y);

                                fo.WriteLine("{0}\t{1}\t{2:F3}", x, y, pt.Z);
                            }
                            fo.WriteLine("*");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        #endregion

        #region data file read /write
        /// <summary>
        /// Binary layout: an Int32 count, then X, Y and Z as doubles for each Point3D (24 bytes per
        /// point). The optional settings follow: file name, factor and datum as floats, colour as
        /// ARGB Int32, field and name. Polylines, attributes and labels are not part of it. The
        /// count uses OfType, so it matches the number of records written.
        /// </summary>
        public override void SaveData(BinaryWriter writer, bool saveSetting)
        {
            // write objects
            int n = Objects.OfType<Point3D>().Count();
            writer.Write(n);
            for (int i = 0; i < Objects.Count; i++)
            {
                if (Objects[i] is Point3D)
                {
                    Point3D pt = (Point3D)Objects[i];
                    writer.Write(pt.X);
                    writer.Write(pt.Y);
                    writer.Write(pt.Z);
                }
            }

            // save settings
            if (saveSetting)
            {
                writer.Write(string.IsNullOrEmpty(FileName) ? "" : FileName);
                writer.Write(m_zfactor);
                writer.Write(m_datum);
                writer.Write(m_point_color.ToArgb());
                writer.Write(m_field);
                writer.Write(this.Name);
            }
        }
        /// <summary>
        /// Must read fields in exactly SaveData's order. Objects and bounds are cleared first, and
        /// all point records are read in one block, so point i starts at byte i * 24; for i = 2 the
        /// offsets are 48, 56 and 64. AddPoint rebuilds m_bounds as points are added.
        /// </summary>
        public override void LoadData(BinaryReader reader, bool loadSetting)
        {
            double x, y, z;

            int n = reader.ReadInt32();
            Objects.Clear();
            Bounds.Reset();
            byte[] data = reader.ReadBytes(n * 3 * 8);
            for (int i = 0; i < n; i++)
            {
                x = BitConverter.ToDouble(data, i * 24 + 0);
                y = BitConverter.ToDouble(data, i * 24 + 8);
                z = BitConverter.ToDouble(data, i * 24 + 16);
                Point3D pt = AddPoint(x, y, z);
            }
            if (loadSetting)
            {
                this.FileName = reader.ReadString();

                m_zfactor = reader.ReadSingle();
                m_datum = reader.ReadSingle();

                m_point_color = Color.FromArgb(reader.ReadInt32());
                m_field = reader.ReadString();
                // Assigning Name here also passes the shared counter through CheckID.
                this.Name = reader.ReadString();
            }
            ReDraw();
        }
        // In a project file (MongoDB) the layer is one binary field holding what SaveData writes.
        public override void WriteData(IBsonWriter writer)
        {
            // Always includes the settings, so a project reload restores factor, datum, colour,
            // field and name together with the points.
            using (var ms = new MemoryStream())
            {
                SaveData(new BinaryWriter(ms), true);
                writer.WriteBytes("data", ms.ToArray());
            }
        }
        /// <summary>
        /// An empty document leaves the layer as it is. Otherwise the stored bytes are replayed
        /// through LoadData with its settings.
        /// </summary>
        public override void ReadData(IBsonReader reader)
        {
            if (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
                LoadData(new BinaryReader(new MemoryStream(reader.ReadBytes("data"))), true);
        }
        #endregion

        /// <summary>
        /// The count covers every object, with polylines and points counted alike.
        /// </summary>
        public override string GetInfo()
        {
            return String.Format("Scatter Layer:\nNumber of objects: {0}", m_objects.Count);
        }

        #region "INI file"
        /// <summary>
        /// Base keys are written first and layer keys after them, all in the same section. The
        /// label template writes its own keys with the LableStyle prefix.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("Texture={0}", m_texture);
            fo.WriteLine("LabelHeight={0}", m_label_height);
            fo.WriteLine("Field={0}", m_field);
            fo.WriteLine("ColorColumn={0}", m_colorcolumn);

            IniFile.WriteColor(fo, "PointColor={0}", m_point_color);
            IniFile.WriteFont(fo, "Font", m_font);

            LableText.WriteIniFile(fo, Section, "LableStyle");
        }
        /// <summary>
        /// Layer keys are read before the base settings. When ColorColumn is missing it falls back
        /// to 0, so colours follow X rather than the constructor's default of 2. The column is
        /// assigned to the field directly, bypassing UpdateData, so the ramp limits change only at
        /// the next UpdateBounds.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            m_texture = fi.ReadInteger(Section, "Texture", 0);
            m_label_height = (float)fi.ReadDouble(Section, "LabelHeight", 200);
            m_field = fi.ReadString(Section, "Field", "");
            m_colorcolumn = fi.ReadInteger(Section, "ColorColumn", 0);

            m_point_color = fi.ReadColor(Section, "PointColor", "ff000000");
            m_font = fi.ReadFont(Section, "Font");
            LableText.ReadIniFile(fi, Section, "LableStyle", true);
            base.ReadIniFile(fi, Section);
        }
        #endregion
    }
}
