/*
 * Keeps a 2D or 3D map view on an OpenGL fixed-function context and converts points between source
 * coordinates, GL space and screen pixels. The view is defined by m_bounds and the viewport.
 * UpdateExtent derives units per pixel and the visible extent; SetupOrtho or SetupPerpective then
 * loads a projection and fills m_scale and m_shift. Forward uses those to turn a point into GL
 * space (trans, then scale and shift, then rotation by Angle), and Backward undoes it. Screen
 * conversions read the live GL modelview, projection and viewport, so they reflect whatever
 * matrices were loaded last. Text, labels, titles, watermark and axes are painted into a
 * GLTextWriter image, which DrawText composites as a texture and then clears.
 */
using BruTile;
using ProjNet.CoordinateSystems;
using System.Drawing;
using System.Windows.Forms;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using System.IO;
using EVRALIX.Common.Mapping;
using Projection = EVRALIX.Common.Mapping.Projection;
using Point = System.Drawing.Point;

namespace EVRALIX.Common.OpenGL
{

    /// <summary>
    /// Holds all per-view state. Its GL calls assume an OpenGL context is current on the calling
    /// thread.
    /// </summary>
    public class Viewer : IDisposable
    {
        /// <summary>
        /// Pixel rectangle of the GL surface. Its Width and Height drive every extent, projection
        /// and pixel conversion, and a zero size makes UpdateExtent return without doing anything.
        /// </summary>
        protected Rectangle m_viewport;
        /// <summary>
        /// World box being viewed, in the coordinates before trans. The Bounds setter,
        /// SetBounds(Point3D, Point3D) and Offset change this instance in place, while the
        /// constructor, RestoreView and the six-double SetBounds replace it with a new one.
        /// </summary>
        protected Bounds m_bounds = new Bounds();
        /// <summary>
        /// Snapshots written by SaveView and brought back by RestoreView.
        /// </summary>
        protected Bounds m_prev;
        protected Bounds m_last;
        /// <summary>
        /// Centre of the current extent in world X/Y, with Z 0; set by each projection setup.
        /// </summary>
        protected Point3D m_center;
        /// <summary>
        /// World-to-GL factors per axis: a point goes to scale * world + shift and is then rotated
        /// by Angle. SetupOrtho and SetupPerpective rewrite both vectors.
        /// </summary>
        protected Vector3d m_scale = new Vector3d(1.0, 1.0, 1.0);
        protected Vector3d m_shift = new Vector3d(0.0, 0.0, 0.0);
        /// <summary>
        /// Last result of DepthZ, in the 0..1 window depth range.
        /// </summary>
        protected float m_depth;
        protected float m_angle;
        protected Vector3 m_exaggeration = new Vector3(1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Sine and cosine of Angle, cached by its setter for Forward, Backward and UpdateExtent.
        /// The cosine starts at 1, so an angle that was never set means no rotation.
        /// </summary>
        protected double m_sinA;
        protected double m_cosA = 1.0;
        protected CoordinateSystem _coordSys;
        /// <summary>
        /// Packed GL version, major * 1000 + minor * 100. It is static, so the query in VersionGL
        /// runs once per process and all viewers share the result.
        /// </summary>
        protected static int m_version;
        /// <summary>
        /// Off-screen image that collects text, symbols, titles and axes before DrawText blits it.
        /// It stays null until SetView or InitializeTextWriter runs, and the text methods return
        /// early while it is null.
        /// </summary>
        protected GLTextWriter m_text_writer;
        protected bool m_IsView3D;
        /// <summary>
        /// Axis-aligned box around _extent after that extent is rotated by Angle about its own
        /// centre.
        /// </summary>
        protected Extent _tileExtent;
        /// <summary>
        /// World box the viewport covers at the current units per pixel, before rotation.
        /// </summary>
        protected Extent _extent;
        /// <summary>
        /// World units per screen pixel, derived by UpdateExtent.
        /// </summary>
        protected double _unitsPerPixel;
        protected Vector2d _center;
        /// <summary>
        /// Label collections drawn by DrawText. The list is empty until Initalize2DTextList adds
        /// one.
        /// </summary>
        private List<LabelList> m_label_lists = new List<LabelList>();
        /// <summary>
        /// Default font and brush that WriteText uses when the caller passes none.
        /// </summary>
        protected Font m_font = new Font(StringConstants.FontName, 10);
        protected SolidBrush m_brush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
        protected Label m_MainTitle = new Label();
        protected Label m_SubTitle = new Label();
        protected bool m_drawAxes = true;
        protected Color m_bgColor = Color.White;

        /// <summary>
        /// Version values in the VersionGL encoding; for example, 4.3 is 4300.
        /// </summary>
        public const int OpenGL10 = 1000;
        public const int OpenGL11 = 1100;
        public const int OpenGL15 = 1500;
        public const int OpenGL43 = 4300;

        /// <summary>
        /// Length in pixels of each axis arrow drawn by DrawAxes.
        /// </summary>
        public float AxesScale = 25;
        /// <summary>
        /// Anchor of the axis arrows: AxesOffsetX pixels in from the viewport's right edge and
        /// AxesOffsetY pixels down from its top.
        /// </summary>
        public float AxesOffsetX = 100;
        public float AxesOffsetY = 50;
        /// <summary>
        /// When set, DrawText draws this image centred in the viewport, under the labels.
        /// </summary>
        public Bitmap WaterMark = null;
        public bool IsAnimate = false;
        /// <summary>
        /// When true, ReadIniFile also loads the title texts.
        /// </summary>
        public bool LoadTitle = false;

        public Viewer()
        {
            // The coordinate system is built from WKT text for WGS 84 / Pseudo-Mercator, and the
            // initial bounds come from WebMercator.GetBounds. No extent or projection is computed
            // here, because the viewport is still empty.
            string usgs = @"PROJCS[""WGS 84 / Pseudo-Mercator"", GEOGCS[""WGS 84"", DATUM[""World Geodetic System 1984"", SPHEROID[""WGS 84"", 6378137, 298.257223563, AUTHORITY[""EPSG"", ""7030""]], AUTHORITY[""EPSG"", ""6326""]], PRIMEM[""Greenwich"", 0, AUTHORITY[""EPSG"", ""8901""]], UNIT[""degree"", 0.017453292519943295, AUTHORITY[""EPSG"", ""9102""]], AUTHORITY[""EPSG"", ""4326""]], UNIT[""metre"", 1, AUTHORITY[""EPSG"", ""9001""]], PROJECTION[""Popular Visualisation Pseudo-Mercator"", AUTHORITY[""EPSG"", ""3856""]], PARAMETER[""latitude_of_origin"", 0], PARAMETER[""central_meridian"", 0], PARAMETER[""false_easting"", 0], PARAMETER[""false_northing"", 0], AUTHORITY[""EPSG"", ""3857""], AXIS[""East"", EAST], AXIS[""North"", NORTH]]";
            _coordSys = Cartography.GetCoordSys(usgs);
            this.WMP = new WebMercator();
            this.m_bounds = this.WMP.GetBounds();
        }

        public Label MainTitle { get => m_MainTitle; set => m_MainTitle = value; }
        public Label SubTitle { get => m_SubTitle; set => m_SubTitle = value; }

        /// <summary>
        /// Plan-view rotation in degrees. The setter only refreshes the cached sine and cosine.
        /// _tileExtent and the GL matrices keep their old values until UpdateExtent or UpdateBounds
        /// runs again.
        /// </summary>
        public float Angle
        {
            get { return m_angle; }
            set
            {
                m_angle = value;
                double rad = m_angle * System.Math.PI / 180.0;
                m_sinA = System.Math.Sin(rad);
                m_cosA = System.Math.Cos(rad);
            }
        }
        public Vector3d Scale { get => m_scale; set => m_scale = value; }
        public Vector3d Shift { get => m_shift; set => m_shift = value; }
        public bool IsDrawAxes { get => m_drawAxes; set => m_drawAxes = value; }
        /// <summary>
        /// Length of the bounds' 3D diagonal; for example, sizes 3, 4 and 0 give 5.
        /// </summary>
        public double Diameter => System.Math.Sqrt(m_bounds.SizeX * m_bounds.SizeX + m_bounds.SizeY * m_bounds.SizeY + m_bounds.SizeZ * m_bounds.SizeZ);
        /// <summary>
        /// Setting the current value returns early. A new value calls UpdateBounds, which reloads
        /// the projection and so needs a current GL context. East and North exaggeration below work
        /// the same way on X and Y.
        /// </summary>
        public float VerticalExaggeration
        {
            get { return m_exaggeration.Z; }
            set
            {
                if (m_exaggeration.Z == value)
                {
                    return;
                }
                m_exaggeration.Z = value;
                UpdateBounds();
            }
        }
        public float EastExaggeration
        {
            get { return m_exaggeration.X; }
            set
            {
                if (m_exaggeration.X == value)
                {
                    return;
                }
                m_exaggeration.X = value;
                UpdateBounds();
            }
        }
        public float NorthExaggeration
        {
            get { return m_exaggeration.Y; }
            set
            {
                if (m_exaggeration.Y == value)
                {
                    return;
                }
                m_exaggeration.Y = value;
                UpdateBounds();
            }
        }
        public CoordinateSystem CoordSys
        {
            get { return _coordSys; }
            set { _coordSys = value; }
        }
        public Color BackgroundColor
        {
            get { return m_bgColor; }
            set { m_bgColor = value; }
        }
        /// <summary>
        /// The setter goes through SetView, which also resizes the GL viewport and rebuilds the
        /// view.
        /// </summary>
        public Rectangle Viewport
        {
            get { return m_viewport; }
            set { SetView(value); }
        }
        /// <summary>
        /// The setter copies the given box into the existing m_bounds, so a reference obtained from
        /// the getter sees the change. It then rebuilds the extent and the projection.
        /// </summary>
        public Bounds Bounds
        {
            get { return m_bounds; }
            set
            {
                m_bounds.Assign(value);
                UpdateBounds();
                UpdateExtent();
            }
        }
        /// <summary>
        /// Size of the text writer's image, or 0 before the writer exists. It can differ from the
        /// viewport because the writer is created only once.
        /// </summary>
        public int ImageWidth { get { return this.m_text_writer == null ? 0 : this.m_text_writer.Width; } }
        public int ImageHeight { get { return this.m_text_writer == null ? 0 : this.m_text_writer.Height; } }
        /// <summary>
        /// The first read queries the context: major 4 and minor 3 give 4000 + 300 = 4300, which
        /// equals OpenGL43. The driver strings are written to the console once, at that point. A GL
        /// context must be current on the first call.
        /// </summary>
        public int VersionGL
        {
            get
            {
                if (m_version == 0)
                {
                    int major;
                    GL.GetInteger(GetPName.MajorVersion, out major);
                    int minor;
                    GL.GetInteger(GetPName.MinorVersion, out minor);
                    m_version = OpenGL10 * major + 100 * minor;

                    string renderer = GL.GetString(StringName.Renderer);
                    string vendor = GL.GetString(StringName.Vendor);
                    string version = GL.GetString(StringName.Version);
                    string glslversion = GL.GetString(StringName.ShadingLanguageVersion);

                    Console.WriteLine("OpenGL Vendor : {0}", vendor);
                    Console.WriteLine("OpenGL Renderer : {0}", renderer);
                    Console.WriteLine("OpenGL Version : {0}", version);
                    Console.WriteLine("GLSL Version : {0}", glslversion);
                }
                return m_version;
            }
        }
        public WebMercator WMP { get; set; }
        /// <summary>The native map renderer of this viewer's surface (MapLayerBridge.RendererFor).</summary>
        public EVRALIX.Visualization.Rendering.OpenGL.GLMapRenderer SurfaceRenderer { get; set; }
        /// <summary>
        /// The plan view as the native renderer's 2D camera: the current extent in the viewport,
        /// with the view's rotation and exaggerations; null in 3D or without a viewport.
        /// </summary>
        public EVRALIX.Visualization.Rendering.Camera2D Camera2DForBridge()
        {
            // The camera is built from Extent, the unrotated box; rotation and exaggerations are
            // passed to it separately.
            if (m_IsView3D || m_viewport.Width <= 0 || m_viewport.Height <= 0)
                return null;
            var box = new EVRALIX.Visualization.Geometry.Bounds2d(Extent.MinX, Extent.MinY, Extent.MaxX, Extent.MaxY);
            return EVRALIX.Visualization.Rendering.Camera2D.CreateClamped(box, m_viewport.Width, m_viewport.Height, Angle, EastExaggeration, NorthExaggeration);
        }
        /// <summary>
        /// Both setters call UpdateExtent. When a viewport size and bounds exist, that method
        /// recomputes _unitsPerPixel and _center from m_bounds, so it replaces the value just
        /// stored.
        /// </summary>
        public double UnitsPerPixel { get => _unitsPerPixel; set { _unitsPerPixel = value; UpdateExtent(); } }
        public Vector2d Center { get => _center; set { _center = value; UpdateExtent(); } }
        public double Width => this.m_viewport.Width;
        public double Height => this.m_viewport.Height;
        /// <summary>
        /// While _extent still equals default(Extent), a zero extent is stored and returned, so
        /// callers never receive the default. TileExtent does the same.
        /// </summary>
        public Extent Extent { get { return _extent == default(Extent) ? this._extent = new Extent(0, 0, 0, 0) : _extent; } }
        public Extent TileExtent { get { return _tileExtent == default(Extent) ? this._tileExtent = new Extent(0, 0, 0, 0) : _tileExtent; } }
        /// <summary>
        /// Fits m_bounds into the viewport with square pixels: units per pixel is the larger of
        /// bounds width over viewport width and bounds height over viewport height. Example: bounds
        /// of 1000 x 500 in an 800 x 600 viewport give 1.25 and 0.833, so 1.25 is used. The extent
        /// is then 1000 wide and 750 tall around the bounds centre, with the extra room on Y.
        /// </summary>
        public virtual void UpdateExtent()
        {
            // A zero viewport size would divide by zero below, so the extent and tile extent are
            // left unchanged in that case.
            if (this.m_bounds == null || this.m_viewport.Width == 0 || this.m_viewport.Height == 0) { return; }

            var center = this.m_bounds.Center;
            var size = this.m_bounds.Size;

            var center2d = center;

            var min = this.m_bounds.Min;
            var max = this.m_bounds.Max;
            double realW = (max.X - min.X);
            double realH = (max.Y - min.Y);
            double scaleX = realW / (double)this.m_viewport.Width;
            double scaleY = realH / (double)this.m_viewport.Height;
            _unitsPerPixel = Math.Max(scaleX, scaleY);

            _center = new Vector2d(center2d.X, center2d.Y);

            double minX = center2d.X - this._unitsPerPixel * (double)this.m_viewport.Width / 2d;
            double maxX = center2d.X + this._unitsPerPixel * (double)this.m_viewport.Width / 2d;
            double minY = center2d.Y - this._unitsPerPixel * (double)this.m_viewport.Height / 2d;
            double maxY = center2d.Y + this._unitsPerPixel * (double)this.m_viewport.Height / 2d;

            this._extent = new Extent(minX, minY, maxX, maxY);

            // adjust to rotation

            double x0 = 0.5 * (minX + maxX);
            double y0 = 0.5 * (minY + maxY);

            // The four extent corners are rotated about the extent centre by Angle, and the
            // axis-aligned box around them becomes _tileExtent. Example: a 1000 x 750 extent
            // centred at (500, 250), rotated by 90°, gives corners at ±375 in X and ±500 in Y. The
            // tile extent is therefore 125..875 by -250..750.
            double xmin = double.MaxValue, ymin = double.MaxValue, xmax = double.MinValue, ymax = double.MinValue;
            Action<double, double> rotate = (double x, double y) =>
            {
                double xn = x0 + ((x - x0) * m_cosA - (y - y0) * m_sinA);
                double yn = y0 + ((x - x0) * m_sinA + (y - y0) * m_cosA);

                if (xmin > xn) xmin = xn;
                if (ymin > yn) ymin = yn;
                if (xmax < xn) xmax = xn;
                if (ymax < yn) ymax = yn;
            };

            rotate(minX, minY);
            rotate(maxX, minY);
            rotate(maxX, maxY);
            rotate(minX, maxY);

            // A degenerate or NaN result fails this test and leaves the previous tile extent in
            // place.
            if (xmin < xmax && ymin < ymax)
                this._tileExtent = new Extent(xmin, ymin, xmax, ymax);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The font, brush and text writer are released only on an explicit Dispose. The finalizer
        /// path touches no managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_font?.Dispose();
                this.m_brush?.Dispose();
                this.m_text_writer?.Dispose();
            }
        }
        ~Viewer()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Measures the world length of a horizontal screen step of delta pixels, taken at the
        /// viewport centre. The screen points are unprojected through the current GL matrices, so
        /// the result depends on the last projection set up.
        /// </summary>
        /// <summary>
        /// Factor by which a size given at the viewer's focus grows at a scene point, so that it keeps
        /// its size on screen under a perspective projection: 1 in the plan views.
        /// </summary>
        public virtual double SceneDepthScale(Vector3d point) => 1.0;

        /// <summary>What SceneDepthScale depends on, for the layers' bake stamps; null when it is constant.</summary>
        public virtual object SceneDepthKey => null;

        /// <summary>
        /// The step starts at the viewport centre, in the pixel frame ScreenToWorld expects, and
        /// moves delta pixels to the right. trans is passed on to Backward, so the length comes out
        /// in whatever coordinates Backward returns for that trans.
        /// </summary>
        public virtual double Distance(float delta, ICoordinateTransformation trans)
        {
            var pC = new PointF(m_viewport.X + m_viewport.Width / 2, m_viewport.Y + m_viewport.Height / 2);
            var pD = new PointF(pC.X + delta, pC.Y);
            var ptC = ScreenToWorld(pC, trans);
            var ptD = ScreenToWorld(pD, trans);
            return ptC.Distance(ptD);
        }
        /// <summary>
        /// Without geographic, the second point is p0 moved delta along X. With geographic, p0 is
        /// read as longitude and latitude, moved delta metres east in its UTM zone and converted
        /// back, so the result is that step's length in degrees.
        /// </summary>
        public virtual double Radius(Point3D p0, float delta, bool geographic = false)
        {
            var p1 = new Point3D(p0.X + delta, p0.Y, 0);
            if (geographic)
            {
                double e, n;
                var projection = new Projection();
                projection.Zone = Projection.UtmZone(p0.X, p0.Y);
                projection.Geo_2_UTM(p0.X, p0.Y, out e, out n);
                p1 = new Point3D(e + delta, n, 0);
                double x, y;
                projection.UTM_2_Geo(p1.X, p1.Y, out x, out y);
                p1.Assign(x, y, 0);
            }

            return p0.Distance(p1);
        }
        /// <summary>
        /// The viewport is stored before UpdateBounds so the new extent uses the new size. The text
        /// writer is created only on the first successful call, and its size is fixed from then on;
        /// the altitude offsets in the text methods absorb later differences. Any exception is
        /// swallowed and can leave the state partly updated.
        /// </summary>
        public virtual void SetView(Rectangle rect, bool onResize = false)
        {
            try
            {
                this.m_viewport = rect;
                GL.Viewport(0, 0, rect.Width, rect.Height);
                this.UpdateBounds();
                if (this.m_text_writer == null)
                {
                    this.InitializeTextWriter(rect);
                }
            }
            catch { }
        }

        /// <summary>
        /// Titles are centred horizontally and placed from the top of the writer image. ImageHeight
        /// - viewport height skips the writer's extra rows, then half the title height plus 5
        /// pixels is added. Example: image and viewport both 600 high and a 20-pixel main title
        /// give y = 15. A visible 16-pixel subtitle then sits at 20 + 13 = 33.
        /// </summary>
        public void DrawTitles(bool is3D)
        {
            Rectangle rect = m_viewport;
            int posx = 0;
            int posy = 0;
            int altitude_Inc = 0;

            if (MainTitle.Visible && MainTitle.Text != "")
            {
                posx = (int)((double)rect.Width * 0.5);
                posy = (int)(this.ImageHeight - rect.Height + (double)MainTitle.Height * 0.5 + 5.0);
                altitude_Inc = MainTitle.Height;
                DrawString(MainTitle.Text, MainTitle.Font, new SolidBrush(MainTitle.ForeColor), new Point(posx, posy), EVRALIX.Common.Geometry.TextAlign.MiddleCenter);
            }
            if (SubTitle.Visible && SubTitle.Text != "")
            {
                posx = (int)((double)rect.Width * 0.5);
                posy = altitude_Inc + (int)(this.ImageHeight - rect.Height + (double)SubTitle.Height * 0.5 + 5.0);
                DrawString(SubTitle.Text, SubTitle.Font, new SolidBrush(SubTitle.ForeColor), new Point(posx, posy), EVRALIX.Common.Geometry.TextAlign.MiddleCenter);
            }
        }
        /// <summary>
        /// Unprojects the viewport's bottom-left and top-right pixel corners at near-plane depth,
        /// then builds a Bounds from the two resulting world points.
        /// </summary>
        public Bounds ViewBox(ICoordinateTransformation trans)
        {
            var pt1 = ScreenToWorld(new PointF(m_viewport.Left, m_viewport.Bottom), trans);
            var pt2 = ScreenToWorld(new PointF(m_viewport.Right, m_viewport.Top), trans);
            return new Bounds(pt1, pt2);
        }
        /// <summary>
        /// Maps the current extent to a GL box of half-size 1 along its longer side, using k = 2 /
        /// longer size. Example: a 1000 x 750 extent in an 800 x 600 viewport takes the first
        /// branch, with k = 0.002 and h = 0.75. The ortho box is -1..1 by -0.75..0.75, and a point
        /// 500 units right of centre lands at GL x = 1.
        /// </summary>
        public virtual void SetupOrtho()
        {
            double minX = this._extent.MinX;
            double minY = this._extent.MinY;
            double maxX = this._extent.MaxX;
            double maxY = this._extent.MaxY;

            double x0 = 0.5 * (minX + maxX);
            double y0 = 0.5 * (minY + maxY);
            double z0 = 0.5 * (m_bounds.Min.Z + m_bounds.Max.Z);
            // Sizes below 1 are clamped so that k stays finite for an empty extent.
            double sizeX = Math.Max(maxX - minX, 1);
            double sizeY = Math.Max(maxY - minY, 1);

            double sizeH = 1;
            double k = 1, h;
            double farDistance = 100000.0;

            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // The depth range spans 100000 GL units on each side, so large exaggerated Z values
            // stay inside the clip volume.
            double zmin = -farDistance, zmax = farDistance;
            Matrix4 projection;

            if (sizeY < sizeX)
            {
                // Scale Y
                k = 2 * sizeH / sizeX;
                h = (double)m_viewport.Height / (double)m_viewport.Width;
                projection = Matrix4.CreateOrthographicOffCenter((float)(-sizeH), (float)sizeH, (float)(-h), (float)h, (float)zmin, (float)zmax);
            }
            else
            {
                // Scale X
                k = 2 * sizeH / sizeY;
                h = (double)m_viewport.Width / (double)m_viewport.Height * m_exaggeration.Z;
                projection = Matrix4.CreateOrthographicOffCenter((float)(-h), (float)h, (float)(-sizeH), (float)sizeH, (float)zmin, (float)zmax);
            }
            GL.LoadMatrix(ref projection);

            // m_scale and m_shift are written last. Forward and Backward read them, so points
            // converted before this call used the previous view.
            m_center = new Point3D(x0, y0, 0);

            m_scale.X = k * m_exaggeration.X;
            m_scale.Y = k * m_exaggeration.Y;
            m_scale.Z = k * m_exaggeration.Z;

            m_shift.X = -m_scale.X * x0;
            m_shift.Y = -m_scale.Y * y0;
            m_shift.Z = -m_scale.Z * z0;
        }
        /// <summary>
        /// Fills m_center, m_scale and m_shift exactly as SetupOrtho does, but loads a 45° vertical
        /// field of view with the viewport aspect and near and far planes of 1 and 64. Width and
        /// height are clamped to at least 1, so an empty viewport gives an aspect of 1.
        /// </summary>
        public virtual void SetupPerpective()
        {
            // center
            double minX = this._extent.MinX;
            double minY = this._extent.MinY;
            double maxX = this._extent.MaxX;
            double maxY = this._extent.MaxY;

            double x0 = 0.5 * (minX + maxX);
            double y0 = 0.5 * (minY + maxY);
            double z0 = 0.5 * (this.m_bounds.Min.Z + this.m_bounds.Max.Z);
            double sizeX = Math.Max((maxX - minX), 1);
            double sizeY = Math.Max((maxY - minY), 1);

            double sizeH = 1;
            double k = 1, h;
            double zmin = -100000.0, zmax = 100000.0;
            if (sizeY < sizeX)
            {
                // Scale Y
                k = 2 * sizeH / sizeX;
                h = (double)this.m_viewport.Height / (double)this.m_viewport.Width;
            }
            else
            {
                // Scale X
                k = 2 * sizeH / sizeY;
                h = (double)this.m_viewport.Width / (double)this.m_viewport.Height * this.m_exaggeration.Z;
            }

            float fW = MathF.Max((float)m_viewport.Width, 1.0f);
            float fH = MathF.Max((float)m_viewport.Height, 1.0f);
            float fAspect = (float)fW / fH;

            var projection = Matrix4.CreatePerspectiveFieldOfView(45.0f * ((float)Math.PI / 180.0f), fAspect, 1.0f, 64.0f);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref projection);

            m_center = new Point3D(x0, y0, 0);

            m_scale.X = k * m_exaggeration.X;
            m_scale.Y = k * m_exaggeration.Y;
            m_scale.Z = k * m_exaggeration.Z;

            m_shift.X = -m_scale.X * x0;
            m_shift.Y = -m_scale.Y * y0;
            m_shift.Z = -m_scale.Z * z0;
        }
        /// <summary>
        /// Runs UpdateExtent and then SetupOrtho, so the loaded projection matches the freshly
        /// derived extent. Subclasses can override the projection step.
        /// </summary>
        public virtual void UpdateBounds()
        {
            this.UpdateExtent();
            this.SetupOrtho();
        }

        /// <summary>
        /// Each bound moves toward pt by the factor scale while pt stays fixed: new = scale * old +
        /// (1 - scale) * pt. Example: X bounds 0..100, pt.X = 50 and scale 0.5 give 25..75, while
        /// scale 2 gives -50..150. The Z limits are not changed.
        /// </summary>
        public virtual void ZoomAt(Point3D pt, double scale)
        {
            Point3D min = m_bounds.Min;
            Point3D max = m_bounds.Max;

            // new scale
            double xmin = scale * min.X + (1 - scale) * pt.X;
            double ymin = scale * min.Y + (1 - scale) * pt.Y;
            double xmax = scale * max.X + (1 - scale) * pt.X;
            double ymax = scale * max.Y + (1 - scale) * pt.Y;

            // Scale 0 collapses the box onto pt. A zero-width result like that is rejected, and
            // the view stays as it was.
            if (xmin == xmax || ymin == ymax) { return; }

            m_bounds.SetLimX(xmin, xmax);
            m_bounds.SetLimY(ymin, ymax);

            UpdateBounds();
        }

        /// <summary>
        /// previous chooses the slot: true writes m_prev, false writes m_last. Each slot holds a
        /// copy, so later changes to m_bounds do not reach it.
        /// </summary>
        public virtual void SaveView(bool previous = true)
        {
            if (previous)
            {
                m_prev = new Bounds(this.m_bounds);
            }
            else
            {
                m_last = new Bounds(this.m_bounds);
            }
        }
        /// <summary>
        /// Asking for the last view falls back to m_prev when m_last was never saved. Only m_bounds
        /// is replaced; the extent and GL matrices keep their old values until UpdateBounds runs.
        /// </summary>
        public virtual void RestoreView(bool previous = true)
        {
            if (!previous && m_last != null)
            {
                this.m_bounds = new Bounds(this.m_last);
            }
            else if (m_prev != null)
            {
                this.m_bounds = new Bounds(this.m_prev);
            }
        }

        public virtual void SetBounds(Point3D ptMin, Point3D ptMax)
        {
            this.m_bounds.Assign(ptMin, ptMax);

            UpdateBounds();
        }
        /// <summary>
        /// The values pass through float, so a coordinate near 2e7 keeps only about 2 units of
        /// resolution. Unlike the Point3D overload, this replaces the m_bounds instance, so a
        /// Bounds obtained earlier from the getter no longer follows the view. Note the argument
        /// order: xmin, xmax, ymin, ymax, zmin, zmax.
        /// </summary>
        public void SetBounds(double xmin, double xmax, double ymin, double ymax, double zmin, double zmax)
        {
            var min = new Vector3((float)xmin, (float)ymin, (float)zmin);
            var max = new Vector3((float)xmax, (float)ymax, (float)zmax);
            this.m_bounds = new Bounds(min, max);

            UpdateBounds();
        }
        /// <summary>
        /// Pans by moving the bounds in place, then rebuilds the extent and projection.
        /// </summary>
        public virtual void Offset(double dX, double dY, double dZ)
        {
            this.m_bounds.Offset(dX, dY, dZ);

            UpdateBounds();
        }
        /// <summary>
        /// Maps a source point to GL space. trans is applied to X and Y only, then m_scale and
        /// m_shift per axis, then a rotation by Angle about the GL origin, which the projection
        /// setups place at the extent centre. Example with Angle 90°: a point that scales to (1, 0)
        /// comes out at (0, 1).
        /// </summary>
        public void Forward(double ptX, double ptY, double ptZ, out double x, out double y, out double z, ICoordinateTransformation trans)
        {
            double xx = ptX;
            double yy = ptY;
            double zz = ptZ;

            x = double.NaN;
            y = double.NaN;
            z = double.NaN;

            // A NaN X or Y returns NaN for all three outputs without calling the transform.
            if (double.IsNaN(ptX) || double.IsNaN(ptY)) return;

            (xx, yy) = Cartography.Transform(trans, ptX, ptY);

            double xr = m_scale.X * xx + m_shift.X;
            double yr = m_scale.Y * yy + m_shift.Y;
            double zr = m_scale.Z * zz + m_shift.Z;

            x = +xr * m_cosA - yr * m_sinA;
            y = +xr * m_sinA + yr * m_cosA;
            z = zr;
        }
        public Vector3 Forward(Point3D pt, ICoordinateTransformation trans)
        {
            this.Forward(pt.X, pt.Y, pt.Z, out double x, out double y, out double z, trans);

            return new Vector3((float)x, (float)y, (float)z);
        }
        public Vector3 Forward(double x, double y, float z, ICoordinateTransformation trans)
        {
            this.Forward(x, y, z, out double X, out double Y, out double Z, trans);

            return new Vector3((float)X, (float)Y, (float)Z);
        }
        /// <summary>
        /// zoffset is added in GL space after the mapping, so it is not scaled by the vertical
        /// exaggeration.
        /// </summary>
        public Vector3 Forward(Vector3 pt, ICoordinateTransformation trans, float zoffset = 0)
        {
            this.Forward(pt.X, pt.Y, pt.Z, out double x, out double y, out double z, trans);

            return new Vector3((float)x, (float)y, (float)z + zoffset);
        }
        /// <summary>
        /// Undoes Forward in reverse order: rotation by -Angle, removal of shift and scale, then
        /// trans. trans is applied as given, not inverted, so a round trip needs the inverse of the
        /// transformation used in Forward. A zero scale yields an infinite or NaN value, and a NaN
        /// X or Y skips the transform.
        /// </summary>
        public Point3D Backward(double x, double y, double z, ICoordinateTransformation trans)
        {
            double xx = x * m_cosA + y * m_sinA;
            double yy = -x * m_sinA + y * m_cosA;
            double zz = z;

            x = (+xx - m_shift.X) / m_scale.X;
            y = (+yy - m_shift.Y) / m_scale.Y;
            z = (zz - m_shift.Z) / m_scale.Z;

            if (!double.IsNaN(x) && !double.IsNaN(y))
                (x, y) = Cartography.Transform(trans, x, y);

            return new Point3D(x, y, z);
        }
        public Vector3 Backward(Vector3 pt, ICoordinateTransformation trans)
        {
            Point3D p = this.Backward(pt.X, pt.Y, pt.Z, trans);
            return new Vector3((float)p.X, (float)p.Y, (float)p.Z);
        }

        /// <summary>
        /// Converts the upper-left 3 x 3 rotation part of the matrix to a quaternion. The branch is
        /// chosen by the trace, or else by the largest diagonal element, so the divisor s comes
        /// from the largest term and stays well away from zero. Example: the identity has trace 3,
        /// which gives s = 4 and the quaternion (0, 0, 0, 1).
        /// </summary>
        public static Quaternion QuaternionFromMatrix(Matrix4 matrix)
        {
            //http://www.euclideanspace.com/maths/geometry/rotations/conversions/quaternionToMatrix/index.htm

            double trace = matrix[0, 0] + matrix[1, 1] + matrix[2, 2];

            double quatW, quatX, quatY, quatZ;

            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1.0f) * 2.0f;
                quatW = 0.25f * s;
                quatX = (matrix[2, 1] - matrix[1, 2]) / s;
                quatY = (matrix[0, 2] - matrix[2, 0]) / s;
                quatZ = (matrix[1, 0] - matrix[0, 1]) / s;
            }
            else if ((matrix[0, 0] > matrix[1, 1]) && (matrix[0, 0] > matrix[2, 2]))
            {
                double s = Math.Sqrt(1.0f + matrix[0, 0] - matrix[1, 1] - matrix[2, 2]) * 2.0f;
                quatW = (matrix[2, 1] - matrix[1, 2]) / s;
                quatX = 0.25f * s;
                quatY = (matrix[0, 1] + matrix[1, 0]) / s;
                quatZ = (matrix[0, 2] + matrix[2, 0]) / s;
            }
            else if (matrix[1, 1] > matrix[2, 2])
            {
                double s = Math.Sqrt(1.0f + matrix[1, 1] - matrix[0, 0] - matrix[2, 2]) * 2.0f;
                quatW = (matrix[0, 2] - matrix[2, 0]) / s;
                quatX = (matrix[0, 1] + matrix[1, 0]) / s;
                quatY = 0.25f * s;
                quatZ = (matrix[1, 2] + matrix[2, 1]) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0f + matrix[2, 2] - matrix[0, 0] - matrix[1, 1]) * 2.0f;
                quatW = (matrix[1, 0] - matrix[0, 1]) / s;
                quatX = (matrix[0, 2] + matrix[2, 0]) / s;
                quatY = (matrix[1, 2] + matrix[2, 1]) / s;
                quatZ = 0.25f * s;
            }
            return new Quaternion((float)quatX, (float)quatY, (float)quatZ, (float)quatW);
        }
        /// <summary>
        /// The same conversion, carried out in double precision throughout.
        /// </summary>
        public static Quaterniond QuaterniondFromMatrix(Matrix4d matrix)
        {
            //http://www.euclideanspace.com/maths/geometry/rotations/conversions/quaternionToMatrix/index.htm

            double trace = matrix[0, 0] + matrix[1, 1] + matrix[2, 2];

            double quatW, quatX, quatY, quatZ;

            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                quatW = 0.25 * s;
                quatX = (matrix[2, 1] - matrix[1, 2]) / s;
                quatY = (matrix[0, 2] - matrix[2, 0]) / s;
                quatZ = (matrix[1, 0] - matrix[0, 1]) / s;
            }
            else if ((matrix[0, 0] > matrix[1, 1]) && (matrix[0, 0] > matrix[2, 2]))
            {
                double s = Math.Sqrt(1.0 + matrix[0, 0] - matrix[1, 1] - matrix[2, 2]) * 2.0;
                quatW = (matrix[2, 1] - matrix[1, 2]) / s;
                quatX = 0.25 * s;
                quatY = (matrix[0, 1] + matrix[1, 0]) / s;
                quatZ = (matrix[0, 2] + matrix[2, 0]) / s;
            }
            else if (matrix[1, 1] > matrix[2, 2])
            {
                double s = Math.Sqrt(1.0 + matrix[1, 1] - matrix[0, 0] - matrix[2, 2]) * 2.0;
                quatW = (matrix[0, 2] - matrix[2, 0]) / s;
                quatX = (matrix[0, 1] + matrix[1, 0]) / s;
                quatY = 0.25 * s;
                quatZ = (matrix[1, 2] + matrix[2, 1]) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + matrix[2, 2] - matrix[0, 0] - matrix[1, 1]) * 2.0;
                quatW = (matrix[1, 0] - matrix[0, 1]) / s;
                quatX = (matrix[0, 2] + matrix[2, 0]) / s;
                quatY = (matrix[1, 2] + matrix[2, 1]) / s;
                quatZ = 0.25 * s;
            }
            return new Quaterniond(quatX, quatY, quatZ, quatW);
        }
        /// <summary>
        /// Follows the classic projection steps. The object point goes through the modelview matrix
        /// and then the projection, is divided by W, is mapped from -1..1 to 0..1, and is finally
        /// scaled into the viewport array (x, y, width, height). Window Y grows upward from the
        /// viewport's bottom edge, and Z is the 0..1 depth.
        /// </summary>
        public virtual bool gluProject(Vector3d obj, Matrix4d modelMatrix, Matrix4d projMatrix, int[] viewport, ref Vector3d win)
        {
            Vector4d pos = new Vector4d(obj.X, obj.Y, obj.Z, 1.0);
            //Modelview transform
            Vector4d tmp = TranformVector4(pos, modelMatrix);//Vect'=Mod*Vect
                                                             //Projection transform
            pos = TranformVector4(tmp, projMatrix);
            // A clip-space W of 0 cannot be divided by; win is left unchanged and false is
            // returned.
            if (pos.W == 0)
                return false;
            //The result normalizes between -1 and 1
            {
                //Perspective division
                pos.X /= pos.W;
                pos.Y /= pos.W;
                pos.Z /= pos.W;
                //Window coordinates
                //Map x, y to range 0-1
                pos.X = pos.X * 0.5 + 0.5;
                pos.Y = pos.Y * 0.5 + 0.5;
                pos.Z = pos.Z * 0.5 + 0.5;//This calculates Z depth
                                          //Map x,y to viewport
                pos.X = pos.X * viewport[2] + viewport[0];
                pos.Y = pos.Y * viewport[3] + viewport[1];
                win.X = pos.X; //Return the window coordinates
                win.Y = pos.Y;
                win.Z = pos.Z;
                return true;

            }
        }
        /// <summary>
        /// Multiplies the row vector by the matrix (v * M), matching OpenTK's row-vector layout of
        /// the matrices read back from GL.
        /// </summary>
        private Vector4d TranformVector4(Vector4d _in, Matrix4d matrix)
        {
            Vector4d __out = new Vector4d(_in.X * matrix.M11 + _in.Y * matrix.M21 + _in.Z * matrix.M31 + _in.W * matrix.M41,
                             _in.X * matrix.M12 + _in.Y * matrix.M22 + _in.Z * matrix.M32 + _in.W * matrix.M42,
                             _in.X * matrix.M13 + _in.Y * matrix.M23 + _in.Z * matrix.M33 + _in.W * matrix.M43,
                             _in.X * matrix.M14 + _in.Y * matrix.M24 + _in.Z * matrix.M34 + _in.W * matrix.M44);

            return __out;
        }
        /// <summary>
        /// Takes GL-space coordinates that have already been through Forward and projects them with
        /// the live modelview, projection and viewport. If gluProject returns false, both outputs
        /// stay 0.
        /// </summary>
        public virtual void WorldToScreen(double Xw, double Yw, double Zw, out float Xp, out float Yp)
        {
            Vector3d returnVec = default(Vector3d); Matrix4d model = Matrix4d.Identity; Matrix4d proj = Matrix4d.Identity; Vector3d input = Vector3d.Zero; int[] viewport = new int[4];
            GL.GetDouble(GetPName.ModelviewMatrix, ref model);
            GL.GetDouble(GetPName.ProjectionMatrix, ref proj);
            GL.GetInteger(GetPName.Viewport, viewport);
            input.X = Xw;
            input.Y = Yw;
            input.Z = Zw;

            gluProject(input, model, proj, viewport, ref returnVec);
            Xp = (float)returnVec.X;
            Yp = (float)returnVec.Y;

        }
        /// <summary>
        /// Runs Forward, projects the result, then flips Y from GL's bottom-up window rows to
        /// top-down pixel rows. For example, with a viewport 600 high at Y 0, window y 100 becomes
        /// 500.
        /// </summary>
        public virtual PointF WorldToScreen(Point3D pt, ICoordinateTransformation trans)
        {
            float Xp, Yp;
            var v = this.Forward(pt.X, pt.Y, (float)pt.Z, trans);
            this.WorldToScreen(v.X, v.Y, v.Z, out Xp, out Yp);
            Xp = Xp - m_viewport.X;
            Yp = m_viewport.Height - m_viewport.Y - Yp;
            return new PointF(Xp, Yp);
        }
        /// <summary>
        /// Inverse of gluProject. The viewport (x, y, width, height, stored in X, Y, Z, W) and the
        /// depth are mapped to -1..1. The result is multiplied by the inverse of modelview *
        /// projection and divided by W. An exception, such as from inverting a singular matrix, or
        /// a W of 0, makes the method return false.
        /// </summary>
        public virtual bool UnProject(Vector4d w, Matrix4d modelMatrix, Matrix4d projMatrix, Vector4d viewport, out Vector4d obj)
        {
            obj = default(Vector4d);
            try
            {
                Matrix4d mat = Matrix4d.Mult(modelMatrix, projMatrix);
                Matrix4d mat2 = Matrix4d.Invert(ref mat);
                Vector4d _in = w;
                _in.X = (_in.X - viewport.X) / viewport.Z;
                _in.Y = (_in.Y - viewport.Y) / viewport.W;
                _in.X = _in.X * 2.0 - 1.0;
                _in.Y = _in.Y * 2.0 - 1.0;
                _in.Z = _in.Z * 2.0 - 1.0;
                _in.W = 1.0;
                Vector4d tmp = TranformVector4(_in, mat2);
                if (tmp.W == 0)
                {
                    obj = tmp;
                    return false;
                }
                tmp.X /= tmp.W;
                tmp.Y /= tmp.W;
                tmp.Z /= tmp.W;
                obj = tmp;
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// Xp and Yp are GL window coordinates with Y pointing up. Zp is window depth, 0 on the
        /// near plane and 1 on the far plane. The outputs are in GL space, before Backward, and are
        /// whatever UnProject wrote, even when it returned false. An exception gives zeros.
        /// </summary>
        public virtual void ScreenToWorld(float Xp, float Yp, float Zp, out double Xw, out double Yw, out double Zw)
        {
            try
            {
                Matrix4d m = Matrix4d.Identity; Matrix4d p = Matrix4d.Identity; Vector4d v = Vector4d.One; Vector4d wc = default(Vector4d);
                Vector4d tmp = new Vector4d(Xp, Yp, Zp, 1.0);
                GL.GetDouble(GetPName.ModelviewMatrix, ref m);
                GL.GetDouble(GetPName.ProjectionMatrix, ref p);
                GL.GetDouble(GetPName.Viewport, ref v);
                this.UnProject(tmp, m, p, v, out wc);
                Xw = wc.X;
                Yw = wc.Y;
                Zw = wc.Z;

            }
            catch { Xw = 0; Yw = 0; Zw = 0; }
        }
        /// <summary>
        /// Takes top-down pixel coordinates, flips them into GL window coordinates, unprojects them
        /// at depth, and calls Backward with Z set to 0. The returned Z is therefore (0 - shift Z)
        /// / scale Z, which is the middle of the bounds' Z range after SetupOrtho.
        /// </summary>
        public virtual Point3D ScreenToWorld(PointF pt, ICoordinateTransformation trans, float depth = 0)
        {
            double Xw, Yw, Zw;
            float Xp = pt.X - m_viewport.X;
            float Yp = m_viewport.Height - m_viewport.Y - pt.Y;

            this.ScreenToWorld(Xp, Yp, depth, out Xw, out Yw, out Zw);

            return this.Backward(Xw, Yw, 0, trans);
        }

        /// <summary>
        /// Finds the window depth at which length pixels at the view centre span distance world
        /// units. The span is measured on the near plane (d1, depth 0) and the far plane (d2, depth
        /// 1), and the depth is interpolated linearly between them. Example: d1 = 2, d2 = 50 and
        /// distance 26 give 1 - (26 - 50) / (2 - 50) = 0.5.
        /// </summary>
        public float DepthZ(int length, float distance, ICoordinateTransformation trans)
        {
            Point3D ptShort, ptLong;
            float x = (m_viewport.Left + m_viewport.Right) / 2 - m_viewport.X;
            float y = m_viewport.Height - m_viewport.Y - (m_viewport.Top + m_viewport.Bottom) / 2;
            var ptD = new PointF(x - (0.5f * length), y);
            var ptE = new PointF(x + (0.5f * length), y);

            ptShort = ScreenToWorld(ptD, trans);
            ptLong = ScreenToWorld(ptE, trans);
            double d1 = ptLong.Distance(ptShort);

            ptShort = ScreenToWorld(ptD, trans, 1);
            ptLong = ScreenToWorld(ptE, trans, 1);
            double d2 = ptLong.Distance(ptShort);

            double f = d1 - d2;
            // When both spans match, as in an orthographic view, no depth can be found and 0.5 is
            // returned.
            m_depth = Math.Abs(f) < 1e-9 ? 0.5f : (float)(1.0f - (distance - d2) / f);
            return m_depth;
        }

        /// <summary>
        /// Emits one GL vertex after Forward, so it must be called between GL.Begin and GL.End. A
        /// NaN input produces a NaN vertex.
        /// </summary>
        public void Vertex(double x, double y, double z, ICoordinateTransformation trans)
        {
            this.Forward(x, y, z, out double x0, out double y0, out double z0, trans);
            GL.Vertex3(x0, y0, z0);
        }
        public void Vertex(Vector3 pt, ICoordinateTransformation trans)
        {
            this.Vertex(pt.X, pt.Y, pt.Z, trans);
        }
        /// <summary>
        /// vec needs at least three elements.
        /// </summary>
        public void Vertex(float[] vec, ICoordinateTransformation trans)
        {
            this.Vertex(vec[0], vec[1], vec[2], trans);
        }
        /// <summary>
        /// A null point emits nothing, which leaves the current primitive one vertex short.
        /// </summary>
        public void Vertex(Point3D pt, ICoordinateTransformation trans)
        {
            if (pt == null) return;
            this.Vertex(pt.X, pt.Y, pt.Z, trans);
        }
        /// <summary>
        /// World Y units per pixel over the full viewport height, found by unprojecting the top and
        /// bottom pixel rows at the left edge. The value is positive when world Y grows upward on
        /// screen.
        /// </summary>
        public float TextScale(ICoordinateTransformation trans)
        {
            var ptR = ScreenToWorld(new Point(0, 0), trans);
            var ptT = ScreenToWorld(new Point(0, Viewport.Height), trans);
            return (float)((ptR.Y - ptT.Y) / m_viewport.Height);

        }
        /// <summary>
        /// Sets width, colour and stipple for the lines that follow; a null pen means black at 1
        /// pixel. Each of the four dash styles maps to a fixed 16-bit pattern with repeat factor 1,
        /// and any other style turns stippling off. Stippling stays on after the call until it is
        /// disabled, as DrawLine with a pen does. GL exceptions are swallowed.
        /// </summary>
        public static void SetLineStyle(Pen style)
        {
            try
            {
                if (style == null)
                {
                    style = new Pen(Color.Black, 1f);
                }
                GL.LineWidth(style.Width);
                GL.Color4(style.Color);
                GL.Enable(EnableCap.LineStipple);
                if (style.DashStyle == System.Drawing.Drawing2D.DashStyle.Dot)
                {
                    GL.LineStipple(1, 3855);
                }
                else if (style.DashStyle == System.Drawing.Drawing2D.DashStyle.Dash)
                {
                    GL.LineStipple(1, 255);
                }
                else if (style.DashStyle == System.Drawing.Drawing2D.DashStyle.DashDot)
                {
                    GL.LineStipple(1, 6399);
                }
                else if (style.DashStyle == System.Drawing.Drawing2D.DashStyle.DashDotDot)
                {
                    GL.LineStipple(1, 63624);
                }
                else
                {
                    GL.Disable(EnableCap.LineStipple);
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws the points as one line strip.
        /// </summary>
        public virtual void DrawOutline(Pen style, Polyline3D pline, ICoordinateTransformation trans)
        {
            GL.LineWidth(style.Width);
            GL.Color3(style.Color);
            GL.Begin(PrimitiveType.LineStrip);
            for (int i = 0; i < pline.Points.Count; i++)
            {
                var p3d = pline.Points[i];
                this.Vertex(p3d, trans);
            }
            GL.End();
        }
        /// <summary>
        /// After the line strip, the same vertices are drawn again as smooth points in the given
        /// colour, but only when size is above 0 and the polyline has points.
        /// </summary>
        public virtual void DrawOutline(Pen style, Polyline3D pline, ICoordinateTransformation trans, System.Drawing.Color point,
            bool sym = false, float size = 0)
        {
            GL.LineWidth(style.Width);
            GL.Color3(style.Color);
            GL.Begin(PrimitiveType.LineStrip);
            for (int i = 0; i < pline.Points.Count; i++)
            {
                var p3d = pline.Points[i];
                this.Vertex(p3d, trans);
            }
            GL.End();

            if (pline.Points.Count > 0 && size > 0)
            {
                GL.PointSize(size);
                GL.Color4(point);
                GL.Enable(EnableCap.PointSmooth);
                GL.Begin(PrimitiveType.Points);
                for (int i = 0; i < pline.Points.Count; i++)
                {
                    var p3d = pline.Points[i];
                    this.Vertex(p3d, trans);
                }
                GL.End();
                GL.Disable(EnableCap.PointSmooth);
            }
        }
        /// <summary>
        /// The strip starts and ends at point, so the polyline is closed through that extra vertex.
        /// </summary>
        public virtual void DrawOutline(Polyline3D pline, Point3D point, ICoordinateTransformation trans)
        {
            GL.Begin(PrimitiveType.LineStrip);
            Vertex(point, trans);
            for (int i = 0; i < pline.Points.Count; i++)
            {
                var p3d = pline.Points[i];
                this.Vertex(p3d, trans);
            }
            Vertex(point, trans);
            GL.End();
        }
        public virtual void DrawLine(Point3D pt1, Point3D pt2, ICoordinateTransformation trans)
        {
            GL.Begin(PrimitiveType.LineStrip);
            this.Vertex(pt1, trans);
            this.Vertex(pt2, trans);
            GL.End();
        }
        /// <summary>
        /// Blending is switched on so that the pen's alpha shows. Stippling and blending are both
        /// turned off afterwards, whatever state they were in before.
        /// </summary>
        public virtual void DrawLine(System.Drawing.Pen pen, Point3D pt1, Point3D pt2, ICoordinateTransformation trans)
        {
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            SetLineStyle(pen);
            GL.Begin(PrimitiveType.LineStrip);
            this.Vertex(pt1, trans);
            this.Vertex(pt2, trans);
            GL.End();
            GL.Disable(EnableCap.LineStipple);
            GL.Disable(EnableCap.Blend);
        }
        /// <summary>
        /// Sets only the colour; line width and stipple stay as last set.
        /// </summary>
        public virtual void DrawLine(Point3D pt1, Point3D pt2, Color color, ICoordinateTransformation trans)
        {
            GL.Color4(color);
            GL.Begin(PrimitiveType.LineStrip);
            this.Vertex(pt1, trans);
            this.Vertex(pt2, trans);
            GL.End();
        }
        /// <summary>
        /// Half-arm q is half the GL length of size pixels, added directly in GL space after
        /// Forward, so the cross keeps the same pixel size at any zoom.
        /// </summary>
        public virtual void DrawCross(double X, double Y, float size, ICoordinateTransformation trans)
        {
            var transInv = Cartography.GetInvCoordTrans(trans);
            // Distance runs with no transformation and gives the world length of size pixels.
            // Multiplying by m_scale.X turns it into GL units. Example: 10 pixels spanning 50
            // units at scale 0.002 give q = 0.5 * 50 * 0.002 = 0.05.
            double q = 0.5 * this.Distance(size, null) * m_scale.X;

            double x, y, z;
            this.Forward(X, Y, 0, out x, out y, out z, trans);

            GL.Begin(PrimitiveType.Lines);
            // The vertices go straight to GL at Z 0 after Forward, so the arms stay along the
            // screen axes even when the view is rotated.
            GL.Vertex3(x - q, y, 0);
            GL.Vertex3(x + q, y, 0);
            GL.Vertex3(x, y - q, 0);
            GL.Vertex3(x, y + q, 0);
            GL.End();
        }
        public virtual void DrawCross(Point3D pt, float size, ICoordinateTransformation trans)
        {
            DrawCross(pt.X, pt.Y, size, trans);
        }
        /// <summary>
        /// Both corners are transformed with TransformPoint and then emitted with a null
        /// transformation. The box is axis-aligned in the transformed coordinates and drawn at Z 0,
        /// and Forward still rotates it with the view.
        /// </summary>
        public virtual void DrawRectangle(Point3D pt1, Point3D pt2, Color color, ICoordinateTransformation trans)
        {
            Point3D ptR1 = TransformPoint(pt1, trans);
            Point3D ptR2 = TransformPoint(pt2, trans);

            double minx = Math.Min(ptR1.X, ptR2.X);
            double miny = Math.Min(ptR1.Y, ptR2.Y);

            double maxx = Math.Max(ptR1.X, ptR2.X);
            double maxy = Math.Max(ptR1.Y, ptR2.Y);

            Point3D ptTL = new Point3D(minx, miny, 0);
            Point3D ptTR = new Point3D(maxx, miny, 0);
            Point3D ptBR = new Point3D(maxx, maxy, 0);
            Point3D ptBL = new Point3D(minx, maxy, 0);

            GL.Color4(color);
            GL.Begin(PrimitiveType.LineLoop);
            this.Vertex(ptTL, null);
            this.Vertex(ptTR, null);
            this.Vertex(ptBR, null);
            this.Vertex(ptBL, null);
            GL.End();
        }
        /// <summary>
        /// A null trans returns the same instance, not a copy. Otherwise X and Y are transformed
        /// and Z is kept.
        /// </summary>
        public Point3D TransformPoint(Point3D p, ICoordinateTransformation trans)
        {
            if (trans == null)
            {
                return p;
            }

            var (X, Y) = Cartography.Transform(trans, p.X, p.Y);

            return new Point3D(X, Y, p.Z);
        }
        /// <summary>
        /// Outlines a square of side size centred on x, y in source units, drawn as four separate
        /// segments: bottom, top, left and right edges.
        /// </summary>
        public virtual void DrawBox(float x, float y, float size, ICoordinateTransformation trans)
        {
            float q = size / 2.0f;
            float x1 = x - q;
            float y1 = y - q;
            float x2 = x + q;
            float y2 = y + q;

            GL.Begin(PrimitiveType.Lines);
            this.Vertex(x1, y1, 0.0f, trans);
            this.Vertex(x2, y1, 0.0f, trans);
            this.Vertex(x1, y2, 0.0f, trans);
            this.Vertex(x2, y2, 0.0f, trans);
            this.Vertex(x1, y1, 0.0f, trans);
            this.Vertex(x1, y2, 0.0f, trans);
            this.Vertex(x2, y1, 0.0f, trans);
            this.Vertex(x2, y2, 0.0f, trans);
            GL.End();
        }
        /// <summary>
        /// Point size is in pixels, so the dot keeps its screen size at any zoom. Smoothing is
        /// turned off again after the point is drawn.
        /// </summary>
        public virtual void DrawPoint(float x, float y, Color color, float size, ICoordinateTransformation trans)
        {
            GL.PointSize(size);
            GL.Color4(color);
            GL.Enable(EnableCap.PointSmooth);
            GL.Begin(PrimitiveType.Points);
            this.Vertex(x, y, 0.0f, trans);
            GL.End();
            GL.Disable(EnableCap.PointSmooth);
        }
        /// <summary>
        /// The eight vertices form two quads over the same square, the second with the opposite
        /// winding, so one of them faces the viewer whichever face culling is active.
        /// </summary>
        public virtual void FillBox(float x, float y, float size, ICoordinateTransformation trans)
        {
            float q = size / 2.0f;
            float x0 = x - q;
            float y0 = y - q;
            float x1 = x + q;
            float y1 = y + q;

            GL.Begin(PrimitiveType.Quads);
            this.Vertex(x0, y0, 0.0f, trans);
            this.Vertex(x1, y0, 0.0f, trans);
            this.Vertex(x1, y1, 0.0f, trans);
            this.Vertex(x0, y1, 0.0f, trans);
            this.Vertex(x0, y0, 0.0f, trans);
            this.Vertex(x0, y1, 0.0f, trans);
            this.Vertex(x1, y1, 0.0f, trans);
            this.Vertex(x1, y0, 0.0f, trans);
            GL.End();
        }
        /// <summary>
        /// p1 and p2 are already in GL space, so they are emitted directly.
        /// The side corners take the mean Z of the two points.
        /// </summary>
        public virtual void DrawFrame(Point3D pt1, Point3D pt2, ICoordinateTransformation trans)
        {
            // Corners 2 and 4 are built in GL space from mixed X and Y values, so the frame stays
            // aligned with the screen axes after rotation rather than with the world axes.
            var z1 = pt1.Z;
            var z2 = pt2.Z;

            var p1 = this.Forward(pt1, trans);
            var p2 = this.Forward(pt2, trans);

            GL.Begin(PrimitiveType.LineStrip);
            GL.Vertex3(p1.X, p1.Y, p1.Z);
            GL.Vertex3(p2.X, p1.Y, 0.5 * (p1.Z + p2.Z));
            GL.Vertex3(p2.X, p2.Y, p2.Z);
            GL.Vertex3(p1.X, p2.Y, 0.5 * (p1.Z + p2.Z));
            GL.Vertex3(p1.X, p1.Y, p1.Z);
            GL.End();
        }
        /// <summary>
        /// Rotates a window-coordinate point by -Angle about the screen position of the bounds
        /// centre. Example: with Angle 90, a point 10 pixels right of that centre moves to 10
        /// pixels below it, where window y decreases. With Angle 0 the method returns at once
        /// without calling GL.
        /// </summary>
        public void RotatePoint(ref double x, ref double y)
        {
            if (m_angle == 0)
            {
                return;
            }
            this.WorldToScreen(m_bounds.Center.X, m_bounds.Center.Y, m_bounds.Center.Z, out float x0, out float y0);
            double rad = m_angle * System.Math.PI / 180.0;
            double cx = System.Math.Cos(rad);
            double sx = System.Math.Sin(rad);

            double xx = x - x0;
            double yy = y - y0;

            y = -xx * sx + yy * cx;
            x = +xx * cx + yy * sx;

            x = x + x0;
            y = y + y0;
        }
        /// <summary>
        /// pt1 is the centre and pt2 a point on the rim. Both go through Forward, and the radius is
        /// their X/Y distance in GL space, so the circle stays round on screen whatever the
        /// exaggerations. The 36 segments are drawn at the centre's Z; the loop emits 37 vertices,
        /// the last repeating the first.
        /// </summary>
        public virtual void DrawCircle(Point3D pt1, Point3D pt2, ICoordinateTransformation trans)
        {
            double xc = pt1.X;
            double yc = pt1.Y;
            double zc = pt1.Z;

            double xe = pt2.X;
            double ye = pt2.Y;
            double ze = pt2.Z;

            Forward(pt1.X, pt1.Y, pt1.Z, out xc, out yc, out zc, trans);
            Forward(pt2.X, pt2.Y, pt2.Z, out xe, out ye, out ze, trans);

            double distX, distY;
            distX = xe - xc;
            distY = ye - yc;

            int num_nodes = 36;
            double radius = Math.Sqrt((distX * distX) + (distY * distY));
            double theta = 2 * Math.PI / (double)num_nodes;

            GL.Begin(PrimitiveType.LineLoop);
            for (int i = 0; i <= num_nodes; ++i)
            {
                distX = xc + radius * Math.Cos(theta * i);
                distY = yc + radius * Math.Sin(theta * i);
                GL.Vertex3(distX, distY, zc);
            }
            GL.End();
        }

        public virtual void DrawPolygon(System.Drawing.Pen pen, System.Drawing.Brush brush, int idx, int size, double x, double y, ICoordinateTransformation trans)
        {
            double xx, yy, zz;
            // r uses integer division, so size 7 gives 3. The unit shape from SymbolShape.Shape is
            // scaled by r, centred on x, y in source units and flipped in Y.
            var r = size / 2;
            var pt = SymbolShape.Shape((SymbolStyle)idx, 0, 0, 1.0f);
            // A null shape for styles up to 30 draws nothing.
            if (idx <= 30 && pt == null)
            {
                return;
            }
            var p = new Point3D[pt.Length];
            if (pen != null) GL.Color3(pen.Color);
            for (int i = 0; i < pt.Length; i++)
            {
                p[i] = new Point3D(x + r * pt[i].X, y - r * pt[i].Y, 0);
            }
            // Styles 22 to 30 are drawn as spokes from the centre to each shape point in the pen
            // colour; the other styles are drawn as a line strip.
            if (idx >= 22 && idx <= 30)
            {
                var pt0 = new Point3D(x, y, 0);
                for (int i = 0; i < p.Length; i++)
                {
                    if (pen != null)
                    {
                        this.DrawLine(pt0, p[i], pen.Color, trans);
                    }
                }
                return;
            }
            if (pen != null)
            {
                GL.Begin(PrimitiveType.LineStrip);
                for (int i = 0; i < p.Length; i++)
                {
                    this.Forward(p[i].X, p[i].Y, p[i].Z, out xx, out yy, out zz, trans);
                    // Vertex2 drops the Z produced by Forward.
                    GL.Vertex2(xx, yy);
                }
                GL.End();
            }
            if (brush != null)
            {
                GL.Flush();
                GL.Finish();
            }
        }
        /// <summary>
        /// Draws the side wall only, with no caps. It emits n + 1 vertex pairs around the axis, so
        /// the last pair repeats the first and the quad strip closes; n = 4 gives a square prism.
        /// Each radial offset is normalized before it is passed to GL.Normal3.
        /// </summary>
        public virtual void DrawCylinder(Vector3 baseCenter, Vector3 dirHeight, float radius, int n = 4)
        {
            float angleInc = (float)(2.0f * Math.PI / n);

            var top = baseCenter + dirHeight;
            var perp = Math3D.Perpendicular(dirHeight);
            var cross = Vector3.Cross(perp, dirHeight);

            // draw a cylinder
            GL.Begin(PrimitiveType.QuadStrip);
            for (int i = 0; i <= n; i++)
            {
                float angle = angleInc * i;
                var normal = radius * (perp * (float)Math.Cos(angle) + cross *
                                     (float)Math.Sin(angle));
                GL.Normal3(Vector3.Normalize(normal));
                GL.Vertex3(baseCenter + normal);
                GL.Vertex3(top + normal);
            }
            GL.End();
        }
        /// <summary>
        /// A triangle fan from the apex at baseCenter + dirHeight over n + 1 rim points, the last
        /// one closing the fan; the base is not capped. angle is the half-angle atan(radius /
        /// height), used with Math3D.RotateAboutAxis about the rim tangent to build each rim
        /// normal.
        /// </summary>
        public virtual void DrawCone(Vector3 baseCenter, Vector3 dirHeight, float radius, int n = 4)
        {
            // cone angle
            float height = dirHeight.Length;
            float angle = (float)Math.Atan2(radius, height);
            float angleInc = (float)(2.0f * Math.PI / n);

            var top = baseCenter + dirHeight;
            var perp = Math3D.Perpendicular(dirHeight);
            var cross = Vector3.Cross(perp, dirHeight);

            // draw a cone
            GL.Begin(PrimitiveType.TriangleFan);
            GL.Vertex3(top);
            for (int i = 0; i <= n; i++)
            {
                float theta = angleInc * i;
                var normal = radius * (perp * (float)Math.Cos(theta) + cross * (float)Math.Sin(theta));
                var p = baseCenter + normal;
                var left = Vector3.Cross(dirHeight, normal);
                var nn = Math3D.RotateAboutAxis(p, angle, left);
                nn.Normalize();
                GL.Normal3(nn);
                GL.Vertex3(p);
            }
            GL.End();
        }
        /// <summary>
        /// A solid arrow: a tube of diameter bodyWidth from beginPoint to the middle of the head,
        /// then a cone of base diameter headWidth from the head base to endPoint. headLength is a
        /// fraction of the vector. For an arrow from (0,0,0) to (1,0,0) with 0.25, the head base is
        /// at 0.75 and the tube ends at 0.875, inside the head.
        /// </summary>
        public virtual void DrawVector3D(Vector3 beginPoint, Vector3 endPoint,
            float bodyWidth = 0.005f, float headLength = 0.25f, float headWidth = 0.02f, int pointCount = 8)
        {
            // vector
            var vec = endPoint - beginPoint;
            var headVec = headLength * vec;

            var basePoint = endPoint - headVec;
            //绘制箭尾
            Vector3 perpendicular = Math3D.Perpendicular(vec);
            Vector3 perpendicular2 = Vector3.Cross(perpendicular, vec);
            perpendicular.Normalize();
            perpendicular2.Normalize();
            float angleInc = (float)(2.0f * Math.PI / pointCount);
            float __radius = bodyWidth / 2.0f;
            Vector3 centerPlane = endPoint - headVec / 2;
            GL.Begin(PrimitiveType.QuadStrip);
            for (int i = 0; i <= pointCount; i++)
            {
                float angle = angleInc * i;
                Vector3 normal = __radius * (perpendicular * (float)Math.Cos(angle) + perpendicular2 *
                                    (float)Math.Sin(angle));
                GL.Normal3(Vector3.Normalize(normal));
                GL.Vertex3(beginPoint + normal);
                GL.Vertex3(centerPlane + normal);
            }
            GL.End();
            float __radiusBase = headWidth / 2.0f;
            float __height = headVec.Length;
            float __angle = (float)Math.Atan2(__radiusBase, __height);
            Vector3 leftv = __radiusBase * Vector3.Normalize(headVec);
            GL.Begin(PrimitiveType.TriangleFan);
            GL.Vertex3(endPoint);
            // The head loop runs backward, which reverses the fan's winding relative to the tube.
            for (int i = pointCount; i >= 0; i--)
            {
                float theta = angleInc * i;
                Vector3 normal = __radiusBase * (perpendicular * (float)Math.Cos(theta) + perpendicular2 * (float)Math.Sin(theta));
                Vector3 p = basePoint + normal;
                // Each head normal is the axis direction scaled by the base radius plus the radial
                // direction scaled by the head height. This makes it perpendicular to the slanted
                // side, because the side direction is height * axis - radius * radial.
                Vector3 n = leftv + __height * Vector3.Normalize(normal);
                GL.Normal3(Vector3.Normalize(n));
                GL.Vertex3(p);
            }
            GL.End();
        }
        /// <summary>
        /// Draws an arrow in the X/Y plane at height pointZ. vectorX, vectorY is its full length,
        /// and basePosition slides it along itself: 0 starts the arrow at the point and 1 ends it
        /// there. headLength and headWidth are fractions of the vector. Example: vector (10, 0) at
        /// (0, 0) with headLength 0.2 and headWidth 0.1 gives tail (0,0), tip (10,0), head base
        /// (8,0) and wings (8,-1) and (8,1).
        /// </summary>
        public virtual void DrawVector2D(double pointX, double pointY, double pointZ,
            double vectorX, double vectorY,
            double basePosition, double headLength, double headWidth, bool fill = false, bool drawline = true, ICoordinateTransformation trans = null)
        {
            if (double.IsNaN(vectorX) || double.IsNaN(vectorY))
            {
                return;
            }
            double y = headWidth * vectorY;
            double x = headWidth * vectorX;
            var vl = new Point3D[5];
            vl[0] = new Point3D(pointX - basePosition * vectorX, pointY - basePosition * vectorY, pointZ);
            vl[3] = new Point3D(vl[0].X + vectorX, vl[0].Y + vectorY, pointZ);
            vl[1] = new Point3D(vl[3].X - headLength * vectorX, vl[3].Y - headLength * vectorY, pointZ);
            vl[2] = new Point3D(vl[1].X + y, vl[1].Y - x, pointZ);
            vl[4] = new Point3D(vl[1].X - y, vl[1].Y + x, pointZ);
            // When filled, the head is the triangle formed by the two wings and the tip. With
            // drawline, a strip tail, head base, wing, tip, wing, head base outlines the whole
            // arrow.
            if (fill)
            {
                //绘制箭头
                GL.Begin(PrimitiveType.Triangles);
                for (int i = 2; i < 5; i++)
                {
                    this.Vertex(vl[i], trans);
                }
                GL.End();
                if (drawline)
                {
                    //绘制箭尾
                    GL.Begin(PrimitiveType.LineStrip);
                    for (int i = 0; i < 5; i++)
                    {
                        this.Vertex(vl[i], trans);
                    }
                    this.Vertex(vl[1], trans);
                    GL.End();
                }
            }
            else
            {
                //绘制箭头
                GL.Begin(PrimitiveType.Lines);
                // When unfilled, an optional shaft runs from tail to tip, followed by the
                // wing-to-tip segments 2-3 and 3-4 as Lines pairs.
                if (drawline)
                {
                    this.Vertex(vl[0], trans);
                    this.Vertex(vl[3], trans);
                }
                for (int i = 2; i < 4; i++)
                {
                    this.Vertex(vl[i], trans);
                    this.Vertex(vl[i + 1], trans);
                }
                GL.End();
            }
        }
        /// <summary>
        /// A line shaft plus a pyramid head. Four points surround the head base, two offset
        /// sideways in X/Y and two offset in Z, each by headWidth times the vector, and they are
        /// fanned from the tip. The polygon mode set here stays in effect after the call.
        /// </summary>
        public virtual void DrawVector3D(double pointX, double pointY, double pointZ, double vectorX, double vectorY, double vectorZ,
                double basePosition, double headLength,
                double headWidth, bool fill = false, ICoordinateTransformation trans = null)
        {
            // vector
            double y = headWidth * vectorY;
            double x = headWidth * vectorX;
            double z = headWidth * vectorZ;
            var vl = new Point3D[7];
            vl[0] = new Point3D(pointX - basePosition * vectorX, pointY - basePosition * vectorY, pointZ - basePosition * vectorZ);
            vl[2] = new Point3D(vl[0].X + vectorX, vl[0].Y + vectorY, vl[0].Z + vectorZ);
            vl[1] = new Point3D(vl[2].X - headLength * vectorX, vl[2].Y - headLength * vectorY, vl[2].Z - headLength * vectorZ);
            vl[3] = new Point3D(vl[1].X + y, vl[1].Y - x, vl[1].Z);
            vl[4] = new Point3D(vl[1].X, vl[1].Y, vl[1].Z + z);

            vl[5] = new Point3D(vl[1].X - y, vl[1].Y + x, vl[1].Z);
            vl[6] = new Point3D(vl[1].X, vl[1].Y, vl[1].Z - z);
            if (fill)
            {
                //PolygonMode front-back使多边形正反面均光栅化为填充的多边形
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            }
            else
            {
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            }

            // ARROW TAIL
            GL.Begin(PrimitiveType.Lines);
            this.Vertex(vl[0], trans);
            this.Vertex(vl[2], trans);
            GL.End();

            // ARROW HEAD
            GL.Begin(PrimitiveType.TriangleFan);
            this.Vertex(vl[2], trans);
            for (int i = 3; i < 7; i++)
            {
                this.Vertex(vl[i], trans);
            }
            GL.End();
        }

        /// <summary>
        /// Replaces all label lists with a single list of ID 1. Until this runs there are no lists,
        /// and AddLabel drops every label.
        /// </summary>
        public void Initalize2DTextList()
        {
            var list = new LabelList(1);
            this.m_label_lists.Clear();
            this.m_label_lists.Add(list);
        }
        /// <summary>
        /// Creates a writer sized to client and stores client as the viewport, without resizing GL
        /// or rebuilding the view as SetView does.
        /// </summary>
        public void InitializeTextWriter(Rectangle client)
        {
            m_viewport = client;
            this.m_text_writer = new GLTextWriter(this, client.Width, client.Height);
            this.m_text_writer.ClearScreen();
        }

        /// <summary>
        /// pt is in the writer image's pixel coordinates, with no world conversion. Nothing is
        /// drawn before a writer exists.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, Point pt, 
            EVRALIX.Common.Geometry.TextAlign align = EVRALIX.Common.Geometry.TextAlign.MiddleCenter, float angle = 0)
        {
            if (this.m_text_writer == null)
            {
                return;
            }
            this.m_text_writer.DrawString(text, font, brush, (PointF)pt,  align, 0, 0, angle);
        }
        public void WriteText(ICoordinateTransformation trans, string text, double posX, double posY,
            Font font = null, SolidBrush brush = null, EVRALIX.Common.Geometry.TextAlign align = EVRALIX.Common.Geometry.TextAlign.MiddleCenter, float angle = 0)
        {
            if (this.m_text_writer == null)
            {
                return;
            }
            // WorldToScreen gives viewport pixels. altitude, the writer height minus the viewport
            // height, then shifts the point to the matching row of a taller writer image. Example:
            // a writer 700 high and a viewport 600 high move screen y 100 to 200.
            PointF position = this.WorldToScreen(new Point3D(posX, posY, 0), trans);
            int altitude = this.m_text_writer.Height - this.m_viewport.Height;
            PointF point = new PointF(position.X, position.Y + (float)altitude);
            
            if (font == null) font = m_font;
            if (brush == null) brush = m_brush;
            this.m_text_writer.DrawString(text, font,  brush, point, align, 0, 0, angle);
        }
        /// <summary>
        /// Text and symbol share one anchor. An anchor equal to PointF.Empty, which is (0, 0), is
        /// treated as off screen, so a 2D label that lands exactly on that pixel is skipped too.
        /// </summary>
        public virtual void WriteLabel(TextLabel label, ICoordinateTransformation trans, bool isView3D = false)
        {
            if (this.m_text_writer == null || label == null || !label.Visible)
            {
                return;
            }

            PointF pt = CalculateLabelPosition(label.Position, trans, isView3D);
            if (pt == PointF.Empty) return;

            if (label.ShowText)
            {
                DrawLabelText(label, pt, trans);
            }

            if (label.ShowSymbol && label.Symbol != null)
            {
                DrawLabelSymbol(label, pt, isView3D, trans);
            }
        }
        /// <summary>
        /// In 3D, anchors outside the writer image are rejected. In 2D no bounds check is made.
        /// </summary>
        private PointF CalculateLabelPosition(Point3D labelPosition, ICoordinateTransformation trans, bool isView3D)
        {
            int altitude = this.m_text_writer.Height - this.m_viewport.Height;

            PointF pt = PointF.Empty;
            if (isView3D)
            {
                pt = this.WorldToScreen(labelPosition, trans);
                pt = new PointF(pt.X, pt.Y + (float)altitude);

                if (pt.X < 0 || pt.X > this.m_text_writer.Width || pt.Y < 0 || pt.Y > this.m_text_writer.Height)
                {
                    return PointF.Empty;
                }
            }
            else
            {
                pt = this.WorldToScreen(labelPosition, trans);
                pt = new PointF(pt.X, pt.Y + (float)altitude);
            }

            return pt;
        }
        /// <summary>
        /// The writer returns the drawn text's corner points in image pixels, or null. Each point
        /// is moved back into viewport rows, unprojected, and stored in label.Bounds in world
        /// coordinates.
        /// </summary>
        private void DrawLabelText(TextLabel label, PointF pt, ICoordinateTransformation trans)
        {
            var bds = this.m_text_writer.DrawLabel(label, pt);
            if (bds != null)
            {
                List<Point3D> points = new List<Point3D>();
                for (int i = 0; i < bds.Length; i++)
                {
                    PointF posScreen = new PointF(bds[i].X, bds[i].Y - (this.m_text_writer.Height - this.m_viewport.Height));
                    points.Add(this.ScreenToWorld(posScreen, trans));
                }
                label.Bounds = points;
            }
        }
        private void DrawLabelSymbol(TextLabel label, PointF pt, bool isView3D, ICoordinateTransformation trans)
        {
            // A MarkerSettings is created when the label has none. In 3D, and for NoStyle symbols,
            // the symbol is drawn as an image in the writer; otherwise it is drawn as GL geometry
            // at the label's world position after its scale is set.
            label.MarkerSymbol = label.MarkerSymbol ?? new MarkerSettings();

            if (isView3D)
            {
                this.m_text_writer.DrawSymbol(label.Symbol, pt);
                return;
            }

            if (label.MarkerSymbol.Symbol.NoStyle)
            {
                this.m_text_writer.DrawSymbol(label.Symbol, pt);
                return;
            }

            Vector3 labelPosition = new Vector3((float)label.Position.X, (float)label.Position.Y, (float)label.Position.Z);
            SetSymbolScale(label, trans, labelPosition);
            label.Symbol.DrawOpenGL(this, trans, labelPosition);
        }
        /// <summary>
        /// Pixel-sized symbols use Distance, the world length of Size pixels at the view centre.
        /// Map-sized symbols use Radius, which is Size in projected units or its degree equivalent
        /// for a geographic source. Scale is that length divided by twice Size: 10 pixels spanning
        /// 50 units give 2.5, and a projected map size gives Size / Size / 2 = 0.5.
        /// </summary>
        private void SetSymbolScale(TextLabel label, ICoordinateTransformation trans, Vector3 labelPosition)
        {
            ICoordinateTransformation transInv = Cartography.GetInvCoordTrans(trans);
            var radius = this.Distance(label.Symbol.Size, transInv);
            var isGeographic = trans != null && trans.SourceCS != null && trans.SourceCS is ProjNet.CoordinateSystems.GeographicCoordinateSystem;
            var radius2 = this.Radius(new Point3D((float)label.Position.X, (float)label.Position.Y, (float)label.Position.Z), label.Symbol.Size, isGeographic);

            label.Symbol.Scale = label.Symbol.IsPixels ? (float)radius / label.Symbol.Size / 2f : (float)radius2 / label.Symbol.Size / 2f;
        }
        /// <summary>
        /// Empties the writer image without drawing it.
        /// </summary>
        public void ClearBackground()
        {
            if (this.m_text_writer == null)
            {
                return;
            }
            this.m_text_writer.ClearScreen();
        }
        /// <summary>
        /// Adds the label to each list whose ID equals listId. When no list matches, the label is
        /// dropped without notice.
        /// </summary>
        public void AddLabel(TextLabel label, ListLabelID listId)
        {
            foreach (LabelList item in this.m_label_lists)
            {
                if (item.ID == (int)listId)
                {
                    item.Add(label);
                }
            }
        }
        /// <summary>
        /// Composites one frame of overlay. The watermark, label lists, titles and (in 3D only) the
        /// axes are painted into the writer. Then a pixel-space ortho projection is pushed on both
        /// matrix stacks, lighting is paused, and the writer texture is drawn with blending. The
        /// final ClearScreen empties the writer, so every overlay item must be redrawn on each
        /// frame.
        /// </summary>
        public void DrawText(ICoordinateTransformation trans, bool is3D)
        {
            int w = m_viewport.Width;
            int h = m_viewport.Height;
            if (this.m_text_writer == null)
            {
                return;
            }

            if (WaterMark != null)
            {
                var water = WaterMark;
                var rect = m_viewport;
                int altitude = this.m_text_writer.Height - m_viewport.Height;
                // The watermark is centred horizontally and within the viewport rows, which start
                // altitude rows down in the writer image. Example: a viewport of 800 x 600, a
                // writer 700 high and a 200 x 100 watermark give left 300 and top 250 + 100 = 350.
                rect = new Rectangle((rect.Width - water.Width) / 2, (m_viewport.Height - water.Height) / 2 + altitude, water.Width, water.Height);
                this.m_text_writer.DrawImage(water, rect);
            }

            //绘制文本LIST
            foreach (LabelList labelList in this.m_label_lists)
            {
                labelList.Draw(this, trans, is3D);
            }
            DrawTitles(is3D);
            if (this.m_drawAxes && is3D)
            {
                this.DrawAxes(is3D);
            }
            // Each PushMatrix here is matched by a PopMatrix below, and Modelview is left as the
            // current mode.
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Ortho(0.0, (double)w, 0.0, (double)h, -1000.0, 1000.0);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
            // Lighting is switched back on only if it was on before, so the caller's lighting
            // state survives the overlay pass.
            bool flag = GL.IsEnabled(EnableCap.Lighting);
            if (flag)
            {
                GL.Disable(EnableCap.Lighting);
            }
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Enable(EnableCap.Texture2D);
            GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, 8448);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, 9728);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, 9728);
            this.m_text_writer.DrawTexture(is3D);
            GL.Disable(EnableCap.Texture2D);
            if (flag)
            {
                GL.Enable(EnableCap.Lighting);
            }
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            this.m_text_writer.ClearScreen();
        }

        public void DrawText2DH(ICoordinateTransformation trans)
        {
            this.DrawText(trans, false);
        }
        public void DrawText3D(ICoordinateTransformation trans)
        {
            this.DrawText(trans, true);
        }
        /// <summary>
        /// Projects the GL origin and the points 0.5 along each GL axis to get each axis's screen
        /// direction, then scales each direction to AxesScale pixels from the anchor. Window Y
        /// grows upward, so the Y differences are subtracted to match the image's downward rows.
        /// </summary>
        public void DrawAxes(bool is3D)
        {
            if (this.m_text_writer == null)
            {
                return;
            }
            float sizeS = 0.5f;

            float[] xt = new float[4];
            float[] yt = new float[4];
            float[] dist = new float[4];

            // In 3D the anchor moves down by the writer's extra rows, so it stays inside the
            // viewport part of the image.
            int m_altitude = is3D ? (this.m_text_writer.Height - this.m_viewport.Height) : 0;

            this.WorldToScreen(0, 0, 0, out xt[0], out yt[0]);
            this.WorldToScreen(sizeS, 0, 0, out xt[1], out yt[1]);
            this.WorldToScreen(0, sizeS, 0, out xt[2], out yt[2]);
            this.WorldToScreen(0, 0, sizeS, out xt[3], out yt[3]);

            dist[1] = (float)Math.Sqrt((xt[1] - xt[0]) * (xt[1] - xt[0]) + (yt[1] - yt[0]) * (yt[1] - yt[0]));
            dist[2] = (float)Math.Sqrt((xt[2] - xt[0]) * (xt[2] - xt[0]) + (yt[2] - yt[0]) * (yt[2] - yt[0]));
            dist[3] = (float)Math.Sqrt((xt[3] - xt[0]) * (xt[3] - xt[0]) + (yt[3] - yt[0]) * (yt[3] - yt[0]));
            PointF[] pa = new PointF[4];
            pa[0] = new PointF(this.m_viewport.Width - AxesOffsetX, this.m_viewport.Y + AxesOffsetY + m_altitude);
            pa[1] = new PointF(pa[0].X + AxesScale * (xt[1] - xt[0]) / dist[1], pa[0].Y - AxesScale * (yt[1] - yt[0]) / dist[1]);
            pa[2] = new PointF(pa[0].X + AxesScale * (xt[2] - xt[0]) / dist[2], pa[0].Y - AxesScale * (yt[2] - yt[0]) / dist[2]);
            pa[3] = new PointF(pa[0].X - AxesScale * (xt[3] - xt[0]) / dist[3], pa[0].Y - AxesScale * (yt[3] - yt[0]) / dist[3]);

            this.m_text_writer.DrawAxes(this.m_viewport, pa);
        }
        /// <summary>
        /// Writes key=value lines using the same key names that ReadIniFile reads.
        /// </summary>
        public virtual void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("ViewerScaleX={0}", m_scale.X);
            fo.WriteLine("ViewerScaleY={0}", m_scale.Y);
            fo.WriteLine("ViewerScaleZ={0}", m_scale.Z);
            fo.WriteLine("VerticalExaggeration={0}", m_exaggeration.Z);
            fo.WriteLine("EastExaggeration={0}", m_exaggeration.X);
            fo.WriteLine("NorthExaggeration={0}", m_exaggeration.Y);
            fo.WriteLine("ViewerAngle={0}", m_angle);

            IniWriter.WriteFont(fo, "MainTitleFont", m_MainTitle.Font);
            IniWriter.WriteFont(fo, "SubTitleFont", m_SubTitle.Font);
            IniWriter.WriteColor(fo, "MainTitleColor", m_MainTitle.ForeColor);
            IniWriter.WriteColor(fo, "SubTitleColor", m_SubTitle.ForeColor);
            fo.WriteLine("MainTitleText={0}", m_MainTitle.Text);
            fo.WriteLine("SubTitleText={0}", m_SubTitle.Text);
            fo.WriteLine("MainTitleShow={0}", m_MainTitle.Visible);
            fo.WriteLine("SubTitleShow={0}", m_SubTitle.Visible);

            IniWriter.WriteRectangle(fo, "Viewport", m_viewport);

            IniWriter.WriteColor(fo, "BackGroundColor", m_bgColor);
        }
        /// <summary>
        /// The scales are read first, but each exaggeration that differs from its current value
        /// calls UpdateBounds, and its SetupOrtho rewrites m_scale. The stored scales therefore
        /// survive only when no exaggeration changes. Angle is set before the exaggerations, so any
        /// rebuild uses the new sine and cosine.
        /// </summary>
        public virtual void ReadIniFile(IniFile fi, string Section)
        {
            m_scale.X = (float)fi.ReadDouble(Section, "ViewerScaleX", 1);
            m_scale.Y= (float)fi.ReadDouble(Section, "ViewerScaleY", 1);
            m_scale.Z = (float)fi.ReadDouble(Section, "ViewerScaleZ", 1);

            this.Angle = (float)fi.ReadDouble(Section, "ViewerAngle", 0);
            this.VerticalExaggeration = (float)fi.ReadDouble(Section, "VerticalExaggeration", m_exaggeration.Z);
            this.EastExaggeration = (float)fi.ReadDouble(Section, "EastExaggeration", m_exaggeration.X);
            this.NorthExaggeration = (float)fi.ReadDouble(Section, "NorthExaggeration", m_exaggeration.Y);
            // Title texts are read only when LoadTitle is set. Fonts, colours and visibility are
            // always read, keeping current values or fixed defaults when keys are absent.
            if (LoadTitle)
            {
                m_MainTitle.Text = fi.ReadString(Section, "MainTitleText", m_MainTitle.Text);
                m_SubTitle.Text = fi.ReadString(Section, "SubTitleText", m_SubTitle.Text);
            }

            m_MainTitle.Font = fi.ReadFont(Section, "MainTitleFont");
            m_SubTitle.Font = fi.ReadFont(Section, "SubTitleFont");

            m_MainTitle.ForeColor = fi.ReadColor(Section, "MainTitleColor", "ff000000");
            m_SubTitle.ForeColor = fi.ReadColor(Section, "SubTitleColor", "ff000000");

            m_MainTitle.Visible = fi.ReadBoolean(Section, "MainTitleShow", m_MainTitle.Visible);
            m_SubTitle.Visible = fi.ReadBoolean(Section, "SubTitleShow", m_SubTitle.Visible);

            m_bgColor = fi.ReadBgColor(Section, "BackGroundColor");
        }
    }
}
