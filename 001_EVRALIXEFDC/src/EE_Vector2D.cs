using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using System.Threading.Tasks;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    public class EE_Vector2D : EVRALIX.EFDC_Layer, EVRALIX.EFDC.FieldData.IVectorFieldLayer, EVRALIX.EFDC.FieldData.IFieldLayer, EVRALIX.EFDC.FieldData.IVectorSettings, EVRALIX.EFDC.FieldData.IVectorArrowStyle, EVRALIX.EFDC.FieldData.IVectorLocationSource, EVRALIX.EFDC.FieldData.IVectorLegendSettings, EVRALIX.EFDC.FieldData.IStreamletSettings, EVRALIX.Common.ViewLayers.ILiveDisplayName
    {
        public override EVRALIX.Common.ViewLayers.ZBand ZBand => EVRALIX.Common.ViewLayers.ZBand.VectorField;

        #region LayerProperty

        protected float m_min;
        protected float m_max;
        protected float m_minVal;
        protected float m_maxVal;
        public float MinVal { get { return m_minVal; } }
        public float MaxVal { get { return m_maxVal; } }
        protected float m_scale = 96.0F;
        protected float m_position = 0.5F;
        protected float m_head = (float)0.25;
        protected float m_width = (float)0.075;
        protected float[][] m_data;
        protected float[][] ft = null;
        protected int m_layer = 0;
        protected int m_skipI;
        protected int m_skipJ;
        protected int m_skipK;
        protected bool m_fill;
        protected bool m_ready;
        protected bool m_useramp;

        //Velocity vectors only
        protected int m_loc_map;
        protected string m_loc_file = "";
        protected double m_loc_deltaX;
        protected double m_loc_deltaY;
        protected OverlayLayer m_loc = null; //layer for velocity locations

        // Animated streamlets (per-layer).
        private readonly StreamletOptions m_streamOptions = new StreamletOptions();
        private VelocityRaster m_streamRaster = null;
        private StreamParticles m_streamParticles = null;
        private readonly EVRALIX.Common.Graphics.ColorRamp m_streamColorRamp = new EVRALIX.Common.Graphics.ColorRamp();
        private StreamletsMapLayer m_streamLayer = null;
        private RasterState m_rasterStamp;
        private bool m_rasterStamped;
        private ScalarRaster m_scalarRaster = null;
        private EVRALIX.Common.Enums.Parameters? m_colorByParameterId = null;

        // Per-state value stamp: the last colour-by parameter + (Time, Revision) whose values
        // were rasterised into m_scalarRaster. Scalar field values are static until the state
        // changes, so the raster is rebuilt (and the ramp re-stamped) only when this changes -
        // keeping the per-frame sync off the DataCache. Stamping the actual (Time, Revision)
        // means a solver refresh / aggregation that bumps Revision also triggers one rebuild.
        private ScalarRasterState? m_scalarStamp;

        // The colour-by choice the stream ramp was last sized for; null lets the next sync re-size it.
        private int? m_colorByRampStamp;

        // Native renderers: the arrow map layer, the label/stream layer set and the scene shape set.
        private Vector2DMapLayer m_mapLayer;
        private NativeLayerSet m_native;
        private EVRALIX.Visualization.Layers.ShapeSetLayer m_sceneLayer;
        private EVRALIX.Visualization.Geometry.ICoordinateTransform2D m_sceneToView;
        private (object, int, int, object, int, int, float, float, float, bool, bool, int, float, bool,
            object, float, float, bool, int, object, double, object) m_sceneStamp;

        private const string StreamLegendLabel = "Streamlets";

        // "Auto matches the arrow" target (pixels/second on screen). The Speed control is a
        // multiplier on top of this, so factor 1 sweeps the whole field in roughly the time the
        // equivalent arrow takes to cross the viewport at the arrow's own (max-magnitude) size.
        private const double AutoSpeedPixelsPerSecond = 50.0;

        // Reference area (pixels^2) the particle count is tuned for, and the shared safety clamp.
        private const double DensityArea = 100000.0;
        private const int MinParticles = 200;
        private const int MaxParticles = 20000;

        // The last colour-ramp customization applied to m_streamColorRamp. The ramp must be
        // re-derived whenever the user toggles the inline ramp settings (which don't touch the
        // colour-by source), and only then - so this membership check keeps it off the fixed-step
        // advance path.
        private RampCustomizationStamp? m_rampCustomizationStamp = null;

        // Streamlet speed returned while the source field's magnitude range is not yet known.
        private const double FallbackStreamSpeed = 1.0;

        /// <summary>
        /// Legend type: 0 for the arrow legend, any other value for a colour-ramp legend.
        /// </summary>
        public int LegendType { get; set; } = 0;

        public bool isFixedLegth { get; set; }

        public new float Scale
        {
            get => m_scale;
            set
            {
                m_scale = value;
                // Clearing invalidates the native layers, so the arrows re-bake on the next sync.
                ClearDisplayList();
            }
        }
        public new float Position
        {
            get => m_position;
            set
            {
                m_position = value;
                ClearDisplayList();
            }
        }
        public new float HeadLength
        {
            get => m_head;
            set
            {
                m_head = value;
                ClearDisplayList();
            }
        }
        public new float HeadWidth
        {
            get => m_width;
            set
            {
                m_width = value;
                ClearDisplayList();
            }
        }
        public new bool FilledHead
        {
            get => m_fill;
            set
            {
                m_fill = value;
                ClearDisplayList();
            }
        }

        public new int SkipI
        {
            get => m_skipI;
            set
            {
                // The display list is cleared even when the value has not changed, so setting the
                // same value still forces a re-bake.
                if (m_skipI != value)
                {
                    m_skipI = value;
                }
                ClearDisplayList();
            }
        }

        public new int SkipJ
        {
            get => m_skipJ;
            set
            {
                if (m_skipJ != value)
                {
                    m_skipJ = value;
                }
                ClearDisplayList();
            }
        }

        public new int SkipK
        {
            get => m_skipK;
            set
            {
                if (m_skipK != value)
                {
                    m_skipK = value;
                }
                ClearDisplayList();
            }
        }

        public new bool UseRamp
        {
            get => m_useramp;
            set
            {
                if (m_useramp != value)
                {
                    m_useramp = value;
                }
                ClearDisplayList();
            }
        }

        public new int VelMapOpt
        {
            get => m_loc_map;
            set
            {
                if (m_loc_map != value)
                {
                    m_loc_map = value;
                }
                ClearDisplayList();
            }
        }
        public new float[][] Values { get => ft; }

        public new string VelMapFile { get => m_loc_file; set => m_loc_file = value; }

        public new double VelDeltaX { get => m_loc_deltaX; }

        public new double VelDeltaY { get => m_loc_deltaY; }

        public new float Min
        {
            get => m_min;
            set
            {
                m_min = value;
                ClearDisplayList();
            }
        }
        public new float Max
        {
            get => m_max;
            set
            {
                m_max = value;
                ClearDisplayList();
            }
        }
        public new string SkipLabelI { get => "Skip I:"; }
        public new string SkipLabelJ { get => "Skip J:"; }

        void EVRALIX.EFDC.FieldData.IVectorSettings.DrawArrow(Graphics g, PointF pt1, PointF pt2) =>
            DrawArrow(g, pt1, pt2);

        /// <summary>
        /// IsUserChanged is set before the rebuild, and Update2DH(null) re-applies the settings to
        /// the stored data.
        /// </summary>
        public new void ApplySettings()
        {
            IsUserChanged = true;
            Update2DH(null);
            ReDraw();
        }

        internal EVRALIX.Common.Graphics.ColorRamp StreamColorRamp => m_streamColorRamp;

        public StreamletOptions StreamOptions => m_streamOptions;

        #endregion

        public EE_Vector2D(int id) : base(id)
        {
            m_type = Common.ViewLayers.LayerType.Vector_Field_2D;
            Common.ScreenExtensions.GetDpi(System.Windows.Forms.Screen.PrimaryScreen, Common.DpiType.Effective, out uint dpiX, out _);
            // The default scale is the primary screen's horizontal DPI, so a magnitude of 1 is
            // drawn one inch long.
            m_scale = dpiX;
        }

        public EE_Vector2D(int id, EVRALIX.EFDC.Model model, EVRALIX.EFDC.Parameter.Parameter par, float[][] data, EVRALIX.EFDC.Parameter.View3DType type3D):
            base(id, model, par)
        {
            m_type = Common.ViewLayers.LayerType.Vector_Field_2D;
            Type3D = type3D;
            Common.ScreenExtensions.GetDpi(System.Windows.Forms.Screen.PrimaryScreen, Common.DpiType.Effective, out uint dpiX, out _);
            m_scale = dpiX;

            m_model = model;
            m_par = par;

            if (m_par != null)
            {
                Name = m_par.Name;
                AutoName = Name;
                m_units = m_par.DisplayUnits;
            }
            if (data != null)
            {
                if(m_loc_map == 1)
                {
                    InitializeVelMap();
                }
                //Update2DH can be null first time
                Update2DH(data);

                // Labels are generated after Update2DH so they read the buffer that was just
                // built.
                GenerateLables();
            }

            _ = InitContexMenu();

        }


        /// <summary>
        ///  Returns a 3D point for cell, i.
        ///  If i is out of bounds then null is returned.
        /// </summary>
        /// <param name="i">cell number</param>
        /// <param name="n">component: 0, 1, or 2</param>
        /// <returns></returns>
        public Point3D Point3D(int i, int n = 0)
        {
            // In location mode ft is sized by points, not cells, so the index is checked against
            // both lengths.
            if (m_model == null || m_model.Grid == null || ft == null)
                return null;

            if (i < 0 || i >= m_model.Grid.Cells.Count)
                return null;

            if (i >= ft.Length)
                return null;

            Cell c = m_model.Grid.Cells[i];
            return new Point3D(c.Xc, c.Yc, ft[i][n]);
        }

        public void GenerateLables()
        {
            // The native labels are invalidated before the list changes, so the next sync re-bakes
            // them.
            m_native?.InvalidateLabels();
            m_label_list.Clear();
            // The list is cleared before this return, so a 3D view ends up with no labels instead
            // of stale ones.
            if (m_isView3D || ft == null)
            {
                //can't handle labels when 3D until we find a better way to handle them
                return;
            }

            if (m_loc_map > 0 && m_loc != null)
            {
                LabelStyle ls = new LabelStyle();
                int i = 0;
                foreach (object o in m_loc.Objects)
                {
                    if (o is Polyline3D)
                    {

                        foreach (Point3D pt in (o as Polyline3D).Points)
                        {
                            // Location labels rely on ft being aligned slot for slot with the
                            // points of m_loc.
                            if (ft[i] == null)
                            {
                                i++;
                                continue;
                            }
                            float vx = ft[i][0];
                            float vy = ft[i][1];
                            float vz = ft[i][2];

                            // Labels show the magnitude, and only above zero, so still cells get
                            // no label.
                            if (vx > 0)
                            {
                                TextLabel lb = new TextLabel(pt, vx.ToString(m_label_format), ls);
                                m_label_list.Add(lb);
                            }
                            i++;
                        }
                    }
                }
            }
            else
            {
                // Grid indices are 1-based. A skip of s takes every (s+1)th row and column.
                // Example: SkipI 2 on IC 10 gives i = 3, 6, 9.
                for (int j = m_skipJ + 1; j <= m_model.Grid.JC; j += m_skipJ + 1)
                {
                    for (int i = m_skipI + 1; i <= m_model.Grid.IC; i += m_skipI + 1)
                    {
                        Cell c = m_model.Grid.Cell(i, j);

                        if (c == null)
                            continue;
                        if (!c.IsPlotted)
                            continue;

                        int L = c.ID - 1;
                        float vx = ft[L][0];
                        float vy = ft[L][1];
                        float vz = ft[L][2];

                        if (vx > 0)
                        {
                            TextLabel lb = new TextLabel(c.Xc, c.Yc, 0f, vx.ToString(m_label_format));
                            m_label_list.Add(lb);
                        }
                    }
                }

            }
        }

        public void InitializeVelMap()
        {
            // The spacing is the mean cell size snapped to a coarse step, rounded half to even.
            // Example: 37 gives Round(3.7) = 4, times 50 = 200. 250 gives Round(2.5) = 2, times
            // 500 = 1000.
            m_loc_deltaX = (m_bounds.Max.X - m_bounds.Min.X) / m_model.Grid.IC;
            m_loc_deltaY = (m_bounds.Max.Y - m_bounds.Min.Y) / m_model.Grid.JC;
            if (m_loc_deltaX < 100)
                m_loc_deltaX = Math.Round(m_loc_deltaX / 10, 0) * 50;
            else
                m_loc_deltaX = Math.Round(m_loc_deltaX / 100, 0) * 500;

            if (m_loc_deltaY < 100)
                m_loc_deltaY = Math.Round(m_loc_deltaY / 10, 0) * 50;
            else
                m_loc_deltaY = Math.Round(m_loc_deltaY / 100, 0) * 500;

            // A mean cell size under 5 rounds to a spacing of 0. The guard then skips the build
            // and leaves m_loc unchanged.
            if (m_loc_deltaX != 0 && m_loc_deltaY != 0)
            {
                BuildVelMap(m_loc_deltaX, m_loc_deltaY);
            }

        }

        public void BuildVelMap(string fileName)
        {
            m_loc_file = fileName;
            OverlayLayer lay = new OverlayLayer();
            lay.ReadFromFile(fileName);
            BuildVelMap(lay);
        }

        public void BuildVelMap(double deltaX, double deltaY)
        {
            //clear file name
            m_loc_file = "";
            // Building a spacing-based map clears the map file name and overwrites the stored
            // spacing. WriteIniFile then saves these new values.
            m_loc_deltaX = deltaX;
            m_loc_deltaY = deltaY;
            m_loc = CreateVelMapLayer(deltaX, deltaY);
        }

        private void BuildVelMap(OverlayLayer lay)
        {
            m_loc = new OverlayLayer();

            Polyline3D pl = new Polyline3D();

            // Bounds must start empty so Check() below takes the points' extent.
            Bounds.Reset();

            foreach (object o in lay.Objects)
            {
                if (o is Polyline3D)
                {
                    foreach(Point3D pt in (o as Polyline3D).Points)
                    {
                        // A point is kept once, when the first cell containing it is found. Points
                        // outside every cell are dropped.
                        foreach(Cell c in m_model.Grid.Cells)
                        {
                            if(c.IsPointInside(pt.X, pt.Y))
                            {
                                pl.Add(pt);
                                break;
                            }                        
                        }
                    }
                }
            }
            // The layer's Bounds become the extent of the kept points only. Points dropped outside
            // the grid do not widen them.
            Bounds.Check(pl.Bounds);
            m_loc.Add(pl);
            ClearDisplayList();
        }

        private OverlayLayer CreateVelMapLayer(double deltaX, double deltaY)
        {
            Cursor.Current = Cursors.WaitCursor;

            //When the map option is checked and the cell selction is changed
            //the velocity map layer is rebuilt for the new selection, and this function is called.

            OverlayLayer lay = new OverlayLayer();

            //Get the cartesian cordination for the loc layer.
            var crs = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.SphericalLatLon);

            //Set Coordination System for the layer,
            lay.SetCoordSys(crs);

            Polyline3D pl= new Polyline3D()
            {
                CoordSys = lay.CoordSys
            };

            List<Point3D> PointsSource = new List<Point3D>();
            int lc;
            // Both deltas must be positive: the loops only stop once x or y passes the bounds, so
            // a zero or negative step never ends. The first point is offset 1 inward from the
            // minimum corner.
            if (m_viewer != null && m_isView3D)
            {
                for (double x = m_viewer.Bounds.Min.X + 1f; x < m_viewer.Bounds.Max.X; x += deltaX)
                {
                    for (double y = m_viewer.Bounds.Min.Y + 1f; y < m_viewer.Bounds.Max.Y; y += deltaY)
                    {
                        PointsSource.Add(new Point3D(x, y, 0.0));
                    }
                }
            }
            else
            {
                //Update upper bounds
                for (double x = m_bounds.Min.X + 1f; x < m_bounds.Max.X; x += deltaX)
                {
                    for (double y = m_bounds.Min.Y + 1f; y < m_bounds.Max.Y; y += deltaY)
                    {
                        PointsSource.Add(new Point3D(x, y, 0.0));
                    }
                }
            }

            int pCount = PointsSource.Count;
            lc = m_model.Grid.LC;
            ConcurrentBag<Point3D> PointsCollection = new ConcurrentBag<Point3D>();
            // Each cell keeps only the first candidate point that falls inside it and then breaks.
            // A cell larger than the spacing still yields one point, and a point inside two cells
            // can be added twice.
            Parallel.For(0, lc, L =>
                        {
                            //wasteful looping to look if the point is inside the cell will use linear search
                            Cell c = m_model.Grid.Cells[L];
                            for (int p = 0; p < pCount; p++)
                            {
                                Point3D pt = PointsSource[p];
                                if (c.IsPointInside(pt.X, pt.Y))
                                {
                                    PointsCollection.Add(pt);
                                    break;
                                }
                            }
                        });
            // ConcurrentBag gives no fixed order, so the point order can differ from one build to
            // the next. The buffer stays aligned only because Update2DH rebuilds ft from the new
            // m_loc afterwards.
            pl.AddPoints(PointsCollection.ToList());
            PointsSource = null;
            lay.Add(pl);

            Cursor.Current = Cursors.Default;
            return lay;
        }

        public void ExportVelMap(double delX, double delY, string fileName)
        {
            OverlayLayer lay = CreateVelMapLayer(delX, delY);

            var crs = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.SphericalLatLon);
            lay.SetCoordSys(crs);

            if (lay.ExportToFile(fileName, lay.CoordSys))
            {
                DialogService.Show("Data have been exported successfully to\n" + fileName);
            }
        }

        public void ExportCentroids(string fileName)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    for (int j = m_skipJ + 1; j <= m_model.Grid.JC; j += m_skipJ + 1)
                    {
                        for (int i = m_skipI + 1; i <= m_model.Grid.IC; i += m_skipI + 1)
                        {
                            Cell c = m_model.Grid.Cell(i, j);

                            if (c == null)
                                continue;
                            if (!c.IsPlotted)
                                continue;

                            // Every centroid is written with Z 0, tab-separated.
                            fo.WriteLine("{0}\t{1}\t{2}", c.Xc, c.Yc, 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Common.CommonLib.ShowReadWriteFileError(fileName, e);
            }


        }

        // True when the value buffer holds a usable min..max range the ramp and the legend can
        // adopt. Build{Centroid,Location}Values sentinel an unset range as ([float.MaxValue,
        // float.MinValue] reversed)
        // or 0..0; gating on this also keeps a short live-streamed buffer from overriding the ramp.
        private bool HasDataRange =>
            !float.IsNaN(m_minVal) && !float.IsNaN(m_maxVal)
            && m_minVal <= m_maxVal
            && m_maxVal > m_colorramp.Tolerance;

        /// <summary>
        /// Drop the colour ramp onto the cached value buffer's actual min..max. Vector magnitude has
        /// no fixed dataset range, so <c>IsAuto</c> needs this once the values have been built.
        /// No-op while the buffer is empty.
        /// </summary>
        public void SetAutoColorRange()
        {
            // Leaves m_min/m_max and the ramp unchanged when the buffer holds no usable range,
            // such as the 0..0 left after an empty build.
            if (!HasDataRange)
                return;
            m_min = m_minVal;
            m_max = m_maxVal;
            m_colorramp.SetLimits(m_min, m_max);
        }

        /// <summary>
        /// Returns the built min/max in <paramref name="min"/>/<paramref name="max"/>. Uses the
        /// per-state built value range while present, else the ramp's own min/max.
        /// </summary>
        public void GetAutoColorRange(out float min, out float max)
        {
            if (HasDataRange)
            {
                min = m_minVal;
                max = m_maxVal;
            }
            else
            {
                min = m_colorramp.MinValue;
                max = m_colorramp.MaxValue;
            }
        }

        public override void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
        {
            // Returning early for the same unit system stops the values from being converted
            // twice.
            if (m_unit == unit_system)
                return;

            m_unit = unit_system;
            if (m_par != null && m_par.UnitSystem != UnitSystem.None)
            {
                if (ft != null)
                {
                    for (int i = 0; i < ft.Length; i++)
                    {
                        if (ft[i] == null)
                            continue;
                        for (int j = 0; j < 3; j++)
                        {
                            // The conversion happens in place, so ft keeps the same array
                            // reference and the scene stamp does not see it.
                            ft[i][j] = m_par.DisplayValue(ft[i][j]);
                        }
                    }
                }

                m_min = m_par.DisplayValue(m_min);
                m_max = m_par.DisplayValue(m_max);

                if (m_colorramp != null)
                {
                    float minVal = m_par.DisplayValue(m_colorramp.MinValue);
                    float maxVal = m_par.DisplayValue(m_colorramp.MaxValue);
                    m_colorramp.SetLimits(minVal, maxVal);
                }

            }

        }
        public override void Push(FieldData.FieldProduct product)
        {
            // Only a VectorField is accepted; any other product type is treated as a caller error.
            if (product is null) throw new ArgumentNullException(nameof(product));
            if (product is not FieldData.VectorField vf)
                throw new ArgumentException($"{GetType().Name} takes a {nameof(FieldData.VectorField)}, not a {product.GetType().Name}.", nameof(product));
            // A product with no components is ignored, and the previous buffer and labels remain.
            if (vf.Components == null) return;

            Update2DH(vf.Components);

            // Refresh the cached labels from the just-rebuilt values so a live-stream frame shows
            // its labels; gated so the usual GetFieldData path (which re-runs GenerateLables
            // itself) is unchanged.
            if (IsLabeled)
                GenerateLables();
        }

        public void Update2DH(float[][] values)
        {
            // Passing null rebuilds from the last stored data with the current settings.
            // ApplySettings and ReadIniFile rely on this.
            if (values != null)
                m_data = values;

            if (m_data == null)
                return;

            // The range is zeroed first, so a build that returns early leaves 0..0 instead of a
            // stale range.
            m_minVal = 0.0F;
            m_maxVal = 0.0F;

            // Velocity arrows pinned to map locations are interpolated onto those points;
            // otherwise (or when no location points exist) the values sit on the cell centroids.
            bool built = false;
            // A location layer with no points returns false, and the values fall back to the cell
            // centroids.
            if (m_loc_map > 0 && m_loc != null)
            {
                built = BuildLocationValues(m_data);
            }

            if (!built)
            {
                BuildCentroidValues(m_data);
            }

            // Vector magnitude has no fixed dataset range, so re-stamp the ramp onto the just-built
            // buffer for IsAuto layers. Gated so user-set limits (IsAuto false) keep the spinner
            // values untouched.
            if (m_colorramp.IsAuto)
                SetAutoColorRange();

            m_ready = true;

        }

        private void BuildCentroidValues(float[][] values)
        {
            // Centroid buffer layout per cell: [0] magnitude, [1] x component, [2] y component,
            // [3] third component. Example: components 3 and 4 store a magnitude of 5.
            ft = new float[m_model.Grid.LC][];

            m_maxVal = float.MinValue;
            m_minVal = float.MaxValue;
            float val;
            for (int L = 0; L < m_model.Grid.LC; L++)
            {
                ft[L] = new float[4];

                double vel = 0;
                for (int i = 0; i < 2; i++)
                {
                    // values[0] and values[1] must each hold at least LC entries. They go through
                    // DisplayValue when a parameter is set.
                    val = m_par == null ? values[i][L] : m_par.DisplayValue(values[i][L]);
                    ft[L][i + 1] = val;
                    vel += val * val;
                }
                vel = Math.Sqrt(vel);

                ft[L][0] = (float)vel;
                if (values.Length > 2)
                {
                    // The third component goes through DisplayValue like the other two, and it
                    // stays 0 when only two arrays are given.
                    ft[L][3] = m_par == null ? values[2][L] : m_par.DisplayValue(values[2][L]);
                }
                if (m_maxVal < vel) m_maxVal = (float)vel;
                if (m_minVal > vel) m_minVal = (float)vel;
            }

            // An empty field (e.g. a velocity layer over an EFDC run with no hydrodynamics) leaves
            // m_minVal/m_maxVal at their float.MaxValue/MinValue sentinels, which would flow into
            // the colour ramp's range - DisplayValue(MaxValue) is +Inf and DisplayValue(MinValue)
            // is -Inf - and the kernels bake that into a vertex as Infinity/NaN. No values means
            // no range.
            ClampUnsetDataRange();
        }

        private void ClampUnsetDataRange()
        {
            // An empty grid leaves MaxValue..MinValue reversed, and this collapses it to 0..0. A
            // range that is already valid is left alone.
            if (m_minVal > m_maxVal)
            {
                m_minVal = 0.0F;
                m_maxVal = 0.0F;
            }
        }

        private bool BuildLocationValues(float[][] values)
        {
            if (m_loc == null) return false;

            int nLoc = 0;
            float maxz = 0.0F;

            foreach (object o in m_loc.Objects)
            {
                if (o is Polyline3D)
                {
                    nLoc += (o as Polyline3D).PointCount;
                }
            }
            if (nLoc == 0) return false;

            double[] x = new double[m_model.Grid.LC];
            double[] y = new double[m_model.Grid.LC];
            float[] vx = new float[m_model.Grid.LC];
            float[] vy = new float[m_model.Grid.LC];
            float[] vz = new float[m_model.Grid.LC];
            for (int L = 0; L < m_model.Grid.LC; L++)
            {
                Cell c = m_model.Grid.Cells[L];
                maxz = c.SelectionHeight > maxz ? c.SelectionHeight : maxz;

                x[L] = c.Xc;
                y[L] = c.Yc;
                vx[L] = m_par == null ? values[0][L] : m_par.DisplayValue(values[0][L]);
                vy[L] = m_par == null ? values[1][L] : m_par.DisplayValue(values[1][L]);

                if (values.Length > 2)
                {
                    vz[L] = m_par == null ? values[2][L] : m_par.DisplayValue(values[2][L]);
                }
                
            }

            // maxz starts at 0, so the lifted height is never below 10, even when every selection
            // height is negative.
            maxz += 10f;

            // The location buffer has one slot per point, counted across every polyline in m_loc
            // in enumeration order. GenerateLables, the exports and SyncSceneShapes walk m_loc in
            // that same order, so ft has to be rebuilt whenever m_loc is replaced, or the values
            // land on the wrong points.
            ft = new float[nLoc][];
            m_maxVal = float.MinValue;
            m_minVal = float.MaxValue;
            int k = 0;

            foreach (object o in m_loc.Objects)
            {
                if (o is Polyline3D)
                {
                    foreach (var pt in (o as Polyline3D).Points)
                    {
                        float valx = Interpolation2D.Interpolate_XYZ(pt.X, pt.Y, x, y, vx, float.NaN, 3, 3);
                        float valy = Interpolation2D.Interpolate_XYZ(pt.X, pt.Y, x, y, vy, float.NaN, 3, 3);
                        float valz = Interpolation2D.Interpolate_XYZ(pt.X, pt.Y, x, y, vz, float.NaN, 3, 3);
                        // A point counts toward the range only when both horizontal components
                        // interpolated. The third component may still be NaN and is stored as is.
                        if (!float.IsNaN(valx) && !float.IsNaN(valy))
                        {
                            float vl = (float)Math.Sqrt(valx * valx + valy * valy);
                            ft[k] = new float[4];
                            ft[k][0] = vl;
                            ft[k][1] = valx;
                            ft[k][2] = valy;
                            ft[k][3] = valz;

                            if (m_maxVal < vl)
                                m_maxVal = vl;
                            if (m_minVal > vl)
                                m_minVal = vl;
                        }
                        // k advances even when interpolation returns NaN. That leaves ft[k] null
                        // for the unusable point, so every later point keeps its own slot.
                        k++;

                        // Each location point is lifted to 10 above the highest cell selection
                        // height, so the arrows sit above the grid. This changes the points held
                        // by m_loc itself. Example: a highest selection height of 3.5 gives Z =
                        // 13.5 for every point.
                        pt.Z = maxz;
                    }
                }
            }

            // A velocity-map layer with no usable velocity points (over an EFDC run with no
            // hydrodynamics) leaves m_minVal/m_maxVal at their float.MaxValue/MinValue sentinels;
            // see BuildCentroidValues.
            ClampUnsetDataRange();

            return true;
        }

        /// <summary>
        /// Draw a wedge-based arrow.
        /// pt1 arrow tail position
        /// pt2 arrow head position
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="isLegend">use a 1 pixel pen and the default head proportions</param>
        public void DrawArrow(Graphics g, PointF pt1, PointF pt2, bool isLegend = false)
        {
            // The legend arrow ignores the layer's head settings and line width, so it always
            // looks the same.
            Pen p = isLegend ? new Pen(m_line.Color, 1) : m_line;
            float head = isLegend ? 0.25f : m_head;
            float width = isLegend ? 0.075f : m_width;

            float dx = pt2.X - pt1.X;
            float dy = pt2.Y - pt1.Y;

            // The barbs sit on the perpendicular, each spread by width × arrow length. Example: a
            // 100-pixel arrow with head 0.25 and width 0.075 has its head base 25 pixels behind
            // the tip and barbs 7.5 pixels to either side.
            float dx2 = width * dy;
            float dy2 = width * dx;

            PointF pb = new PointF(pt2.X - head * dx, pt2.Y - head * dy);

            PointF[] pts =
            [
                pt2,
                new PointF(pb.X + dx2, pb.Y - dy2),
                new PointF(pb.X - dx2, pb.Y + dy2)
            ];

            // A zero-width pen skips the shaft, but the head is still drawn with it.
            if (p.Width > 0)
                g.DrawLine(p, pt1, pt2);

            
            if (m_fill)
            {
                g.FillPolygon(new SolidBrush(p.Color), pts);
                g.DrawPolygon(p, pts);
            }
            else
            {
                g.DrawLine(p, pts[0], pts[1]);
                g.DrawLine(p, pts[0], pts[2]);
            }
        }


        #region ISceneLayer

        /// <summary>
        /// Scene-era shape baking route: each vector becomes an oriented
        /// arrow (line + head(s), stroke + analytic fill) baked into a shape set.
        /// </summary>
        public override bool DrawScene(EVRALIX.Visualization.Rendering.IRenderContext ctx, in EVRALIX.Visualization.Rendering.SceneState state, EVRALIX.Visualization.Rendering.IViewport view)
        {
            // Transforms are refreshed before baking because the stamp keys on the _toViewer
            // reference.
            if (!m_visible || ft == null)
                return false;
            // Refresh the layer/viewer transforms before baking the arrows.
            UpdateTransformations(m_viewer);

            var shapes = SyncSceneShapes();
            if (shapes == null)
                return false;

            EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx, in state, shapes, view);
            return true;
        }

        // The shared per-arrow emit tail. The arrow length is the distance-scaled layer scale,
        // further scaled by the scene depth at the arrow's position; fixed-length arrows use the
        // unit direction, the others the data vector.
        private void EmitSceneArrow(List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> shapes,
            double x, double y, double z, float vxData, float vyData, double scale, Color color, bool drawLine)
        {
            // Example: a data vector (3, 4) with scale 10 becomes (30, 40). Fixed length keeps
            // only the direction, giving (6, 8), so every arrow is 10 long.
            scale *= SceneDepthScale(x, y, z);
            double sx, sy;
            if (isFixedLegth)
            {
                double angle = Math.Atan2(vyData, vxData);
                sx = scale * Math.Cos(angle);
                sy = scale * Math.Sin(angle);
            }
            else
            {
                sx = scale * vxData;
                sy = scale * vyData;
            }
            var style = new EVRALIX.Visualization.Styles.PenStyle(color,
                m_line.Width > 0 ? m_line.Width : 1f, EVRALIX.Visualization.Styles.LineDash.Solid);
            EVRALIX.Common.ViewLayers.VectorGlyphBridge.Bake(shapes, x, y, sx, sy,
                m_position, m_head, m_width, m_fill, drawLine, style, m_sceneToView, z);
        }

        // Perspective factor of the viewer at the given model point (1 without a viewer).
        private double SceneDepthScale(double x, double y, double z)
        {
            if (m_viewer == null)
                return 1.0;

            // Depth is looked up in viewer coordinates, so the model point is transformed first.
            var (vx, vy) = Cartography.Transform(_toViewer, x, y);
            return m_viewer.SceneDepthScale(new OpenTK.Mathematics.Vector3d(vx, vy, z));
        }

        #endregion ISceneLayer

        #region Native Overrides

        /// <summary>
        /// OpenGL renderer for the arrows, bound to this layer's transforms.
        /// </summary>
        public Vector2DMapLayer MapLayer => m_mapLayer ??= new Vector2DMapLayer(this)
        {
            LayerToView = new ProjNetTransform2D(() => _toViewer),
            ViewToLayer = new ProjNetTransform2D(() => _fromViewer)
        };

        public EVRALIX.Visualization.Layers.ShapeSetLayer LabelLayer => Native.Labels;

        // The stream layer and the arrow layer, drawn together with the labels.
        private NativeLayerSet Native => m_native ??= new NativeLayerSet("Vector labels",
            new EVRALIX.Visualization.Layers.MapLayer[] { StreamLayer, MapLayer });

        public override IReadOnlyList<EVRALIX.Visualization.Layers.MapLayer> NativeLayers => Native.Layers;

        public int LabelBakes => Native.LabelBakes;

        public override void ClearDisplayList()
        {
            m_native?.Invalidate();
        }

        public override void SyncNative(Common.OpenGL.Viewer viewer)
        {
            bool show = m_visible && ft != null && viewer != null;
            // The static arrows are hidden while streamlets run, unless ShowStatic keeps them.
            MapLayer.Visible = show && (m_streamOptions.ShowStatic || !IsStreaming);
            LabelLayer.Visible = show && IsLabeled;
            if (!show)
            {
                // The stream layer is hidden explicitly here because SyncStream, which would
                // normally set it, is not reached.
                StreamLayer.Visible = false;
                return;
            }

            UpdateTransformations(viewer);
            if (IsLabeled)
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer, LabelDigest(), null);

            SyncStream(viewer);
        }

        // Content hash of the label list, so the labels are re-baked only when they change.
        private int LabelDigest()
        {
            if (m_label_list == null)
                return 0;

            int hash = 17;
            foreach (TextLabel label in m_label_list)
            {
                if (label == null)
                {
                    hash *= 31;
                    continue;
                }
                // Label content is folded with the usual 17/31 hash. Style is hashed by reference,
                // so only swapping the style object, not editing it, re-bakes the labels.
                hash = hash * 31 + (label.Text == null ? 0 : label.Text.GetHashCode());
                if (label.Position != null)
                {
                    hash = hash * 31 + label.Position.X.GetHashCode();
                    hash = hash * 31 + label.Position.Y.GetHashCode();
                }
                hash = hash * 31 + label.Offset.GetHashCode();
                hash = hash * 31 + label.Angle.GetHashCode();
                hash = hash * 31 + (label.Visible != false ? 1 : 0);
                hash = hash * 31 + (label.ShowText ? 2 : 0);
                hash = hash * 31 + (label.ShowSymbol ? 4 : 0);
                hash = hash * 31 + (label.Style == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(label.Style));
            }
            return hash;
        }

        internal OverlayLayer BridgeVelMap => m_loc;

        /// <summary>
        /// Scene-route arrows: bakes the velocity-location points or the plotted cell centroids
        /// into one shape set, rebuilt only when the freshness stamp changes.
        /// </summary>
        protected EVRALIX.Visualization.Layers.ShapeSetLayer SyncSceneShapes()
        {
            // The arrow scale is converted through the viewer every call and is part of the stamp,
            // so zooming re-bakes the shapes. Without a viewer it is 0 and every arrow has zero
            // length.
            double currDistance = m_viewer != null ? m_viewer.Distance(m_scale, _fromViewer) : 0.0;

            // The shape set is per-layer and global, so a per-point color MUST enter the freshness
            // key: the colour comes from the ramp, and the ramp is user-editable without changing
            // identity or Revision - so ramp identity+version enter the key too.
            bool rampColor = m_colorramp != null && m_colorramp.Count > 1 && UseRamp;

            // Everything that changes an arrow's geometry or colour has to be in this tuple, and
            // the tuple type must match m_sceneStamp element for element. ft, m_loc, the ramp
            // blend, _toViewer and the depth key compare by reference. A new array or transform
            // therefore rebuilds the shapes, but values changed inside the same array do not.
            var vectorStamp = (
                (object)ft, ft.Length,
                (int)m_loc_map, (object)m_loc, (int)m_skipI, (int)m_skipJ,
                (float)m_position,
                (float)m_head, (float)m_width, (bool)m_fill, isFixedLegth,
                m_line.Color.ToArgb(), (float)m_line.Width,
                (bool)UseRamp,
                (object)m_colorramp.ColorBlend, (float)m_colorramp.MinValue, (float)m_colorramp.MaxValue, (bool)m_colorramp.IsReverse,
                (int)Type3D, (object)_toViewer,
                currDistance, (object)m_viewer?.SceneDepthKey);

            // m_sceneStamp starts as the default tuple with a null buffer, and DrawScene only gets
            // here with a non-null ft, so the first call always bakes.
            if (!vectorStamp.Equals(m_sceneStamp))
            {
                m_sceneToView ??= new ProjNetTransform2D(() => _toViewer);
                var shapes = new List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape>();
                bool drawLine = m_line.Width > 0;

                if (m_loc_map > 0 && m_loc != null)
                {
                    int pi = 0;
                    foreach (object obj in m_loc.Objects)
                    {
                        if (obj is not Polyline3D poly)
                            continue;
                        foreach (var pt in poly.Points)
                        {
                            // ft may be shorter than the point list, so the walk stops at its end.
                            // A null slot is a point whose interpolation failed; it draws nothing
                            // but still uses up its index.
                            if (pi >= ft.Length) break;
                            float[] v = ft[pi]; pi++;
                            if (v == null) continue;
                            Color arrowColor = rampColor ? m_colorramp.Interpolate(v[0], false) : m_line.Color;
                            EmitSceneArrow(shapes, pt.X, pt.Y, pt.Z, v[1], v[2], currDistance, arrowColor, drawLine);
                        }
                    }
                }
                else if (m_model?.Grid != null)
                {
                    var grid = m_model.Grid;
                    for (int j = m_skipJ + 1; j <= grid.JC; j += m_skipJ + 1)
                    {
                        for (int i = m_skipI + 1; i <= grid.IC; i += m_skipI + 1)
                        {
                            Cell c = grid.Cell(i, j);
                            if (c is null || !c.IsPlotted) continue;
                            int L = c.ID - 1;
                            // Cell IDs are 1-based while ft is 0-based. Cells outside the buffer
                            // or with no values are skipped instead of throwing.
                            if (L < 0 || L >= ft.Length || ft[L] is null) continue;
                            float[] v = ft[L];
                            Color arrowColor = rampColor ? m_colorramp.Interpolate(v[0], false) : m_line.Color;

                            // Arrow elevation follows the 3D view: water surface, bed or selection height.
                            float z = 0f;
                            if (Type3D == View3DType.Surface || Type3D == View3DType.SurfaceLayer)
                                z = c.SurfaceElevation;
                            else if (Type3D == View3DType.Bottom || Type3D == View3DType.BottomLayer)
                                z = c.BELV;
                            else if (Type3D == View3DType.Selection)
                                z = c.SelectionHeight + 10f;

                            EmitSceneArrow(shapes, c.Xc, c.Yc, z, v[1], v[2], currDistance, arrowColor, drawLine);
                        }
                    }
                }

                m_sceneLayer ??= new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Vector2D3D" };
                m_sceneLayer.SetShapes(shapes);
                m_sceneStamp = vectorStamp;
            }

            // Returns null when there is nothing to draw, so DrawScene reports that nothing was
            // rendered instead of drawing an empty set.
            return m_sceneLayer != null && m_sceneLayer.Shapes.Count > 0 ? m_sceneLayer : null;
        }
        #endregion


        #region IStreamLayer

        public string DisplayName => IsStreaming ? BuildStreamDisplayLabel() : Name;

        /// <summary>Live legend label for a streaming layer (sibling of <see cref="BuildStreamLegend"/>).</summary>
        private string BuildStreamDisplayLabel()
        {
            if (m_streamOptions.ColorBy == StreamletOptions.ColorByUniform)
                return StreamLegendLabel;
            if (m_streamOptions.ColorBy == StreamletOptions.ColorBySpeed)
                return "Streamlets: Speed";
            if (m_colorByParameterId.HasValue)
            {
                EVRALIX.EFDC.Parameter.Parameter p = m_model?.GetParameter(m_colorByParameterId.Value);
                if (p != null)
                    return "Streamlets: " + p.NameWithUnits();
            }
            return StreamLegendLabel;
        }


        /// <summary>
        /// Legend block for this layer. A streamlet layer returns its own small legend
        /// regardless of <see cref="LegendType"/>: the animation is colour-by-able, so it needs
        /// a magnitude ramp / uniform-colour block of its own.
        /// </summary>
        public override EVRALIX.Visualization.Layers.LegendContent GetLegend()
        {
            if (IsStreaming)
                return BuildStreamLegend();

            // Any LegendType other than 0 selects the colour-ramp legend.
            if (LegendType != 0)
                return BuildColorRampLegend();
            var vector = new EVRALIX.Visualization.Layers.LegendVector(Name, m_line.Color, m_fill,
                (float w) => ScaleFormat(w), 1f, 0.25f, 0.075f, null);
            return new EVRALIX.Visualization.Layers.LegendContent(Name, [vector]);
        }

        /// <summary>
        /// Legend block for a streaming layer (shared by <see cref="GetLegend"/> and the StreamLayer
        /// open path). With colour-by active the block is the bound field's magnitude ramp; a
        /// uniform-colour stream shows a small stroke swatch (with the arrowhead proportions);
        /// the velocity-magnitude colour-by reuses the identical ramp block.
        /// </summary>
        private EVRALIX.Visualization.Layers.LegendContent BuildStreamLegend()
        {
            // Colour-by active (field or speed): the block is that source's magnitude ramp.
            if (m_streamOptions.ColorBy != StreamletOptions.ColorByUniform)
            {
                var ramp = BuildStreamColorRampLegend();

                // Only a single-ramp block is relabelled with the live name. Any other shape of
                // block falls through to the swatch.
                if (ramp != null && ramp.Items.Count == 1 && ramp.Items[0] is EVRALIX.Visualization.Layers.LegendRamp lr)
                {
                    var aug = lr with { Label = BuildStreamDisplayLabel() };
                    return new EVRALIX.Visualization.Layers.LegendContent(Name, [aug]);
                }
            }

            // The swatch uses the layer line colour unless a colour of its own is chosen.
            var color = m_streamOptions.UseLayerColor
                ? LineStyle.Color
                : Color.FromArgb(m_streamOptions.ColorArgb);
            var swatch = new EVRALIX.Visualization.Layers.LegendVector(StreamLegendLabel, color, false,
                null, (float)m_streamOptions.Width, m_head, m_width, null);
            return new EVRALIX.Visualization.Layers.LegendContent(Name, [swatch]);
        }

        // Colour-by ramp block for a streaming overlay (a generic field parameter or the computed
        // speed), delegating the title/stops/format to the shared magnitude-ramp builder.
        private EVRALIX.Visualization.Layers.LegendContent BuildStreamColorRampLegend()
        {
            // Until a sync has sized the ramp for the current choice, this returns null.
            // BuildStreamLegend then falls back to the uniform swatch.
            if (m_colorByRampStamp != m_streamOptions.ColorBy)
                return null; // ramp not yet sized - block omitted until the first sync

            if (m_streamOptions.ColorBy == StreamletOptions.ColorBySpeed)
            {
                var speedRamp = new EVRALIX.Visualization.Layers.LegendRamp("Speed",
                    EVRALIX.Common.ViewLayers.ColorRampConverter.ToStops(m_streamColorRamp),
                    m_streamColorRamp.MinValue, m_streamColorRamp.MaxValue, Format,
                    m_streamColorRamp.IsReverseLegend, null, null);
                return new EVRALIX.Visualization.Layers.LegendContent(Name, [speedRamp]);
            }

            if (m_colorByParameterId == null)
                return null;

            EVRALIX.EFDC.Parameter.Parameter p = m_model?.GetParameter(m_colorByParameterId.Value);
            return BuildColorRampLegend(m_streamColorRamp, p);
        }

        /// <summary>
        /// Legend text for an arrow that is width pixels long reads width / m_scale in display
        /// units. Example: with m_scale 96, a 96-pixel arrow reads 1. Fixed-length arrows show only
        /// the unit prefix.
        /// </summary>
        public string ScaleFormat(float width)
        {
            if (isFixedLegth)
            {
                var v = Parameter.DisplayValue(m_scale / width);
                return $"Fixed Length {Units.AsPrefix()}";
            }
            else
                return (width / m_scale).ToString(Format) + " " + Units.Abbr;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
            m_manager.RefreshData(null);//must init because of smoothing
            OnPropertiesChanged(sender, e);
        }

        /// <summary>The "Streamlets ..." context-menu item. Streamlets drive the live runtime; the
        /// options are in memory, so the dialog writes nothing back.</summary>
        public void ChangeStreamletsClick(object sender, EventArgs e)
        {
            LayerSettingsEditor.Current.EditStreamlets(this, Manager?.Parent);
        }

        /// <summary>Called by the Streamlets dialog once its OK button is pressed. Mirrors
        /// <see cref="ChangePropertiesClick"/>: refresh the built data, notify the host, redraw so the
        /// streamlet layer's visibility reflects the just-applied <see cref="StreamletOptions.On"/>.</summary>
        public void ApplyStreamletChanges()
        {
            // The data is refreshed before the host is notified, so listeners see the applied
            // options.
            m_manager?.RefreshData(null);
            OnPropertiesChanged(this, EventArgs.Empty);
            ReDraw();
        }

        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            _ = m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            // Zoom to Layer is offered only in plan view.
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            }
            if (SupportsStreaming)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Streamlets ...", null, ChangeStreamletsClick));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            if (!FixedLayer) AddMenuItem("Time Aggregate ...", AggregateLayerClick);

            m_menu.Items.Add(new ToolStripMenuItem("Export to ...", null, ExportDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        public void AggregateLayerClick(object sender, EventArgs e)
        {
            if (m_manager != null && m_manager.Control != null)
            {
                if (LayerSettingsEditor.Current.AggregateOverTime(m_manager, this, TimeArray, Manager.Parent))
                    m_manager.Control.Invalidate();
            }
        }

        public void ExportDataClick(object sender, EventArgs e)
        {
            bool res = false;
            try
            {
                SaveFileDialog sd = new SaveFileDialog
                {
                    Title = "Save Data File",
                    Filter = "Tecplot Files|*.plt|Data Files (*.dat)|*.dat|Shapefile (*.shp)|*.shp",
                    FilterIndex = 1,
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };

                if (sd.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sd.FileName));

                    // FilterIndex is 1-based and follows the order of the Filter string.
                    switch (sd.FilterIndex)
                    {
                        case 1: res = ExportTecplot(sd.FileName); break;
                        case 2: res = ExportVectorData(sd.FileName); break;
                        case 3: res = ExportShapefile(sd.FileName); break;
                        default: break;
                    }
                    if (res)
                        DialogService.Show("Exported successfully to " + sd.FileName);

                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
            }

        }

        private float Magnitude(float x, float y)
        {
            return (float)Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Direction: North (0), East (90), South (180), and West (270)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Returns the direction in degrees.</returns>
        private float Direction(float x, float y)
        {
            // Atan2 takes (x, y) rather than (y, x), so the angle is measured clockwise from
            // north. Example: (1, 0) gives 90, (0, -1) gives 180, and (-1, 0) gives -90, which
            // becomes 270.
            float dir = (float)(180.0 / 3.14159265358979323846 * Math.Atan2(x, y));
            while (dir < 0) dir += 360f;
            return dir;
        }

        public void ExportVectorData(StreamWriter fo, bool tecplot = false)
        {
            float val_x, val_y, val_z, mag;
            if (m_loc_map > 0 && m_loc != null)
            {
                int i = 0;
                foreach (object o in m_loc.Objects)
                {
                    if (o is Polyline3D)
                    {

                        foreach (Point3D pt in (o as Polyline3D).Points)
                        {
                            // Buffer slots 1 and 2 are the horizontal components, and slot 3 is
                            // the third component.
                            if (ft[i] == null)
                            {
                                i++;
                                continue;
                            }
                            val_x = ft[i][0];
                            val_y = ft[i][1];
                            val_z = ft[i][2];
                            mag = ft[i][3];

                            if (!float.IsNaN(val_y) && !float.IsNaN(val_z))
                            {
                                if (tecplot)
                                {
                                    fo.WriteLine("{0}\t{1}\t{2:F6}\t{3:F6}", pt.X, pt.Y, val_y, val_z);
                                }
                                else
                                {
                                    fo.WriteLine("{0}\t{1}\t{2:F6}\t{3:F6}\t{4:F6}\t{5:F3}\t{6:F3}", pt.X, pt.Y, val_y, val_z, mag, Magnitude(val_y, val_z), Direction(val_y, val_z));
                                }
                            }
                            i++;
                        }
                    }
                }
            }
            else
            {
                for (int j = m_skipJ + 1; j <= m_model.Grid.JC; j += m_skipJ + 1)
                {
                    for (int i = m_skipI + 1; i <= m_model.Grid.IC; i += m_skipI + 1)
                    {
                        Cell c = m_model.Grid.Cell(i, j);

                        if (c == null)
                            continue;
                        if (!c.IsPlotted)
                            continue;

                        int L = c.ID - 1;
                        val_x = ft[L][0];
                        val_y = ft[L][1];
                        val_z = ft[L][2];
                        mag = ft[L][3];

                        if (!float.IsNaN(val_y) && !float.IsNaN(val_z))
                        {
                            if (tecplot)
                            {
                                fo.WriteLine("{0}\t{1}\t{2:F6}\t{3:F6}", c.Xc, c.Yc, val_y, val_z);
                            }
                            else
                            {
                                fo.WriteLine("{0}\t{1}\t{2:F6}\t{3:F6}\t{4:F6}\t{5:F3}\t{6:F3}", c.Xc, c.Yc, val_y, val_z, mag, Magnitude(val_y, val_z), Direction(val_y, val_z));
                            }
                        }
                    }
                }
            }
        }


        public bool ExportVectorData(string fileName)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("TITLE = \"{0}\"", Parameter.Desc);
                    fo.WriteLine("VARIABLES = \"X\", \"Y\", \"VX\", \"VY\", \"VZ\", \"Magnitude\", \"Direction\"");

                    ExportVectorData(fo);
                }
                Cursor.Current = Cursors.Default;
                // Success is reported as the file existing after the writer closes.
                return File.Exists(fileName);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Common.CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            return false;
        }

        public bool ExportShapefile(string fileName)
        {
            float valx, valy, valz, mag;

            int i, j;
            int k = 0;
            int L = 0;

            NetTopologySuite.Geometries.GeometryFactory gf = new NetTopologySuite.Geometries.GeometryFactory();
            NetTopologySuite.IO.ShapefileDataWriter sf = new NetTopologySuite.IO.ShapefileDataWriter(fileName, gf);
            NetTopologySuite.IO.DbaseFileHeader fh = new NetTopologySuite.IO.DbaseFileHeader();

            fh.AddColumn("X", 'N', 10, 3);
            fh.AddColumn("Y", 'N', 10, 3);
            fh.AddColumn("VX", 'N', 10, 6);
            fh.AddColumn("VY", 'N', 10, 6);
            fh.AddColumn("VZ", 'N', 10, 6);
            fh.AddColumn("Magnitude", 'N', 10, 3);
            fh.AddColumn("Direction", 'N', 10, 3);
            sf.Header = fh;

            var feats = new List<NetTopologySuite.Features.Feature>();

            if (m_loc_map > 0 && m_loc != null)
            {

                foreach (object o in m_loc.Objects)
                {
                    if (o is Polyline3D)
                    {

                        foreach (Point3D pt in (o as Polyline3D).Points)
                        {
                            if (ft[k] == null)
                            {
                                k++;
                                continue;
                            }
                            valx = ft[k][0];
                            valy = ft[k][1];
                            valz = ft[k][2];
                            mag = ft[k][3];


                            // Points or cells whose components are NaN are left out of the
                            // shapefile.
                            if (!float.IsNaN(valy) && !float.IsNaN(valz))
                            {
                                NetTopologySuite.Geometries.Point pt1 = new NetTopologySuite.Geometries.Point(pt.X, pt.Y, pt.Z);

                                NetTopologySuite.Features.AttributesTable ft = new NetTopologySuite.Features.AttributesTable();
                                ft.Add("X", pt.X);
                                ft.Add("Y", pt.Y);
                                ft.Add("VX", valy);
                                ft.Add("VY", valz);
                                ft.Add("VZ", mag);
                                ft.Add("Magnitude", Magnitude(valy, valz));
                                ft.Add("Direction", Direction(valy, valz));

                                NetTopologySuite.Features.Feature f = new NetTopologySuite.Features.Feature(pt1, ft);

                                feats.Add(f);
                                L++;
                            }

                            k++;
                        }
                    }
                }

            }
            else
            {
                for (j = m_skipJ + 1; j <= m_model.Grid.JC; j += m_skipJ + 1)
                {
                    for (i = m_skipI + 1; i <= m_model.Grid.IC; i += m_skipI + 1)
                    {
                        Cell c = m_model.Grid.Cell(i, j);

                        if (c == null)
                            continue;
                        if (!c.IsPlotted)
                            continue;

                        k = c.ID - 1;
                        valx = ft[k][0];
                        valy = ft[k][1];
                        valz = ft[k][2];
                        mag = ft[k][3];

                        if (!float.IsNaN(valy) && !float.IsNaN(valz))
                        {
                            // Each cell is written as a polygon built from its corner points with
                            // Z.
                            var cs = c.GetPoints(true);
                            var cd = new NetTopologySuite.Geometries.Coordinate[cs.Count];
                            for (int cp = 0; cp < cs.Count; cp++)
                            {
                                cd[cp] = new NetTopologySuite.Geometries.CoordinateZ(cs[cp].X, cs[cp].Y, cs[cp].Z);
                            }
                            var lr = new NetTopologySuite.Geometries.LinearRing(cd);
                            var p = new NetTopologySuite.Geometries.Polygon(lr);

                            NetTopologySuite.Features.AttributesTable ft = new NetTopologySuite.Features.AttributesTable();
                            ft.Add("X", c.Xc);
                            ft.Add("Y", c.Yc);
                            ft.Add("VX", valy);
                            ft.Add("VY", valz);
                            ft.Add("VZ", mag);
                            ft.Add("Magnitude", Magnitude(valy, valz));
                            ft.Add("Direction", Direction(valy, valz));
                            NetTopologySuite.Features.Feature f = new NetTopologySuite.Features.Feature(p, ft);

                            feats.Add(f);
                            L++;
                        }
                    }
                }
            }
            sf.Write(feats);

            // The projection file is written from the model's UTM zone after the features.
            Projection.WriteProjectionFile(fileName, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
            return true;
        }

        public bool ExportTecplot(string filename)
        {
            return LayerSettingsEditor.Current.ExportTecplot(m_model, Manager.Parent);
        }

        #endregion



        #region Streaming and animated streamlets

        /// <summary>
        /// True while the animated-streamlets option is on and the kernel can actually stream.
        /// </summary>
        public bool IsStreaming => m_streamOptions.On
            && SupportsStreaming && m_visible && !m_isView3D
            && m_loc_map == 0; // streamlets live on cell centres; velocity-map layers are off

        public virtual bool SupportsStreaming => true;

        bool EVRALIX.EFDC.FieldData.IStreamletSettings.StreamingOn { get => m_streamOptions.On; set => m_streamOptions.On = value; }
        bool EVRALIX.EFDC.FieldData.IStreamletSettings.ShowStaticArrows { get => m_streamOptions.ShowStatic; set => m_streamOptions.ShowStatic = value; }
        bool EVRALIX.EFDC.FieldData.IStreamletSettings.CanStream => SupportsStreaming && !m_isView3D;
        void EVRALIX.EFDC.FieldData.IStreamletSettings.EditStreamlets(object owner) => LayerSettingsEditor.Current.EditStreamlets(this, owner);

        /// <summary>
        /// The renderer for streamlets: a map layer with our own LayerToView, bound to
        /// m_streamParticles. Lazy because the particle model is created lazily with it.
        /// </summary>
        internal StreamletsMapLayer StreamLayer
        {
            get
            {
                // The raster, the particles and the layer are created together, so a non-null
                // layer means all three exist.
                if (m_streamLayer == null)
                {
                    m_streamRaster = new VelocityRaster();
                    m_streamParticles = new StreamParticles(m_streamRaster);
                    m_streamLayer = new StreamletsMapLayer(m_streamParticles, m_streamOptions)
                    {
                        LayerToView = new ProjNetTransform2D(() => _toViewer),
                        ViewToLayer = new ProjNetTransform2D(() => _fromViewer)
                    };
                }
                return m_streamLayer;
            }
        }

        /// <summary>
        /// Per-frame pre-paint work for the streaming overlay (called from SyncNative):
        /// show gate, the state-stamped raster build, the particle settings, the style copy and
        /// the colour-by wiring.
        /// </summary>
        private void SyncStream(Common.OpenGL.Viewer viewer)
        {
            bool streaming = IsStreaming;
            StreamLayer.Visible = streaming;
            if (!streaming)
                return;

            Grid g = m_model?.Grid;
            if (g == null || ft == null)
            {
                StreamLayer.Visible = false;
                return;
            }

            ResolveFieldScaling(g, out double toModel, out double sx, out double sy);

            // One-time raster build, stamped with the same Revision that drives the Reset
            // handshake: replay never burns revisions, so this build survives it, while an
            // EFDC refresh / aggregation rebuilds the raster.
            var state = new RasterState(ft, ft.Length, LayerOption, WQOption, Level, Time,
                Native.Revision, toModel, sx, sy, g.IC, g.JC, g.LC);
            // The flag forces the first build, whatever the default stamp holds. After that the
            // raster is rebuilt only when the buffer identity, options, time, revision, scaling or
            // grid size change.
            if (!m_rasterStamped || !state.Equals(m_rasterStamp))
            {
                m_rasterStamp = state;
                m_rasterStamped = true;
                m_streamRaster.Build(g, ft, toModel, sx, sy);
            }

            // A raster that could not be built hides the stream layer for this frame. The next
            // sync tries again only if the stamp changes.
            if (!m_streamRaster.IsReady)
            {
                StreamLayer.Visible = false;
                return;
            }

            m_streamParticles.SetTrailLength(m_streamOptions.TrailLength);
            m_streamParticles.SetLifeSeconds(m_streamOptions.LifeSeconds);
            m_streamParticles.SetDensityRatio(m_streamOptions.DensityRatio);
            m_streamParticles.SetSpeedExponent(m_streamOptions.SpeedExponent);
            // The particle settings are pushed on every sync, so edits in the streamlets dialog
            // take effect on the next frame without a reset.
            m_streamParticles.SetCount(ResolveParticleCount(viewer));

            // First sync: derive Speed from the field's peak magnitude at the current zoom.
            if (!m_streamOptions.HasSpeed)
                DeriveStreamSpeed(viewer);

            StreamLayer.TrailColor = m_streamOptions.UseLayerColor
                ? LineStyle.Color
                : Color.FromArgb(m_streamOptions.ColorArgb);

            StreamLayer.HeadLength = m_head;
            StreamLayer.HeadWidth = m_width;

            SyncStreamColorBy(g);
        }

        /// <summary>
        /// Candidate list for the streamlets Colour-by dropdown. This is the stream overlay's own
        /// whitelist, deliberately unshared so the arrows' swatch dropdown stays unchanged.
        /// </summary>
        public System.Collections.Generic.IEnumerable<EVRALIX.EFDC.Parameter.Parameter> GetStreamColorByCandidates()
        {
            if (m_model == null)
                yield break;

            foreach (Common.Enums.Parameters id in StreamColorByCandidateIds)
            {
                EVRALIX.EFDC.Parameter.Parameter p = m_model.GetParameter(id);
                if (p != null)
                    yield return p;
            }
        }

        /// <summary>
        /// Colour-by wiring, run on every sync: uniform / speed / field source,
        /// the stream's own ColorRamp - customized in memory from the inline Ramp settings
        /// (never written back to the global scheme file) - and its parameter-magnitude
        /// ScalarRaster, rebuilt only when the parameter or (Time, Revision) stamp changes.
        /// </summary>
        private void SyncStreamColorBy(Grid grid)
        {
            int choice = m_streamOptions.ColorBy;

            ApplyStreamRampCustomization();

            // Each sync picks ONE source and assigns the ramp, so switching back to uniform /
            // speed / another parameter immediately restores its own limits from the in-memory ramp.
            StreamLayer.ColorRamp = m_streamColorRamp;
            // The parameter id is cleared on every sync and set again only on the field branch.
            // The display label and legend therefore never show a parameter that is no longer
            // selected.
            m_colorByParameterId = null;

            if (choice == StreamletOptions.ColorByUniform)
            {
                StreamLayer.ColorBySource = StreamColorBySource.Uniform;
                return;
            }

            if (choice == StreamletOptions.ColorBySpeed)
            {
                // Magnitude IS the streamlet speed: reuse VelocityRaster's own v range - no second
                // raster, no allocation per sync. The ramp is sized to that range when auto; when
                // manual it keeps the user's Min/Max.
                StreamLayer.ColorBySource = StreamColorBySource.Speed;
                StreamLayer.VelocityRasterSource = m_streamRaster;
                // With auto range, the ramp is re-sized only on the first sync after switching to
                // speed, so a later manual Min/Max edit is not snapped back. A manual range marks
                // the stamp at once, so the legend block appears.
                if (m_streamOptions.RampAutoRange)
                {
                    // Re-size the ramp to THIS layer's own speed range once per switch-in.
                    if (m_colorByRampStamp != choice && m_streamRaster.IsReady)
                    {
                        m_streamColorRamp.SetLimits(m_streamRaster.VLo, m_streamRaster.VHi);
                        m_colorByRampStamp = choice;
                    }
                }
                else
                    m_colorByRampStamp = choice;
                return;
            }

            // Any ColorBy value other than the uniform and speed constants is read as a parameter
            // id. An id the model does not have falls back to a uniform colour.
            var id = (Common.Enums.Parameters)choice;
            EVRALIX.EFDC.Parameter.Parameter p = m_model?.GetParameter(id);
            if (p == null)
            {
                StreamLayer.ColorBySource = StreamColorBySource.Uniform;
                return;
            }

            m_colorByParameterId = id;
            m_scalarRaster ??= new ScalarRaster();

            // Per-state: a new colour-by parameter, a new Time, or a new Revision (solver refresh /
            // aggregation) changes the state the raster is built from, so rebuild then. The ramp
            // is sized to the raster's achieved min..max below.
            var request = new FieldRequest { ParameterId = id };
            var time = new TimeRef(Time, TimeIdx, false);
            var state = new ScalarRasterState(id, Time, Native.Revision);
            // The stamp compares the exact Time double and Native.Revision. Replaying the same
            // time without a revision change keeps the existing raster.
            if (m_scalarStamp == null || !state.Equals(m_scalarStamp.Value))
            {
                m_scalarStamp = state;
                var data = FieldProviders.Build2DH(m_model, request, time);
                m_scalarRaster.Build(grid, data?.Primary, 1.0); // Build2DH gives model units
            }

            // Re-size the per-layer ramp to this field's own value range. Auto-only, and at most
            // once per switch-in so a swatch edit of Min/Max holds afterward instead of being
            // snapped back each frame.
            if (!m_streamOptions.RampAutoRange)
                m_colorByRampStamp = choice;
            else if (m_colorByRampStamp != choice && m_scalarRaster.IsReady)
            {
                m_streamColorRamp.SetLimits(m_scalarRaster.MinVal, m_scalarRaster.MaxVal);
                m_colorByRampStamp = choice;
            }
            StreamLayer.ColorBySource = StreamColorBySource.Scalar;
            StreamLayer.ScalarRasterSource = m_scalarRaster;
        }

        /// <summary>
        /// Applies the inline Ramp customization to this layer's own in-memory stream ramp (never the
        /// global RampManager): the scheme swaps the ramp settings (keeping the working range), reverse
        /// flips its direction, and a non-auto range override re-limits it. Gated by a state
        /// stamp so it stays off the per-frame path until the user touches a ramp control.
        /// </summary>
        private void ApplyStreamRampCustomization()
        {
            var stamp = new RampCustomizationStamp(m_streamOptions.RampScheme,
                m_streamOptions.ColorByReverse, m_streamOptions.RampAutoRange,
                m_streamOptions.RampMin, m_streamOptions.RampMax);

            // Record struct equality compares all five fields, so this returns early on every
            // frame until a ramp control actually changes.
            if (m_rampCustomizationStamp == stamp)
                return;

            m_rampCustomizationStamp = stamp;

            var scheme = StreamletOptions.FindRampScheme(m_streamOptions.RampScheme);
            if (scheme != null)
            {
                // The working range is captured before the scheme swap and put back afterwards, so
                // changing the scheme keeps the current limits.
                double min = m_streamColorRamp.MinValue;
                double max = m_streamColorRamp.MaxValue;
                m_streamColorRamp.UpdateSetting(scheme);
                m_streamColorRamp.SetLimits(min, max);
                m_streamColorRamp.SetOutOfRangeColors();
            }

            m_streamColorRamp.IsReverse = m_streamOptions.ColorByReverse;

            if (!m_streamOptions.RampAutoRange)
                m_streamColorRamp.SetLimits(m_streamOptions.RampMin, m_streamOptions.RampMax);
            else
                m_colorByRampStamp = null; // let the next sync re-size to the raster
        }

        /// <summary>
        /// Resolve display->model scaling once per build for the gather kernel. The magnitude scale
        /// converts displayed units to model (field) units. On a spherical lat/lon grid the geo
        /// scales convert metres per second to degrees per second, using the grid's mid latitude
        /// for the east-west factor.
        /// </summary>
        private void ResolveFieldScaling(Grid grid, out double toModel, out double sx, out double sy)
        {
            toModel = 1.0;
            if (m_par?.ModelUnits != null && m_par.DisplayUnits != null)
            {
                // Example: displayed feet per second over model metres per second gives 0.3048. A
                // zero, negative or NaN conversion keeps 1.
                double f = EVRALIX.Common.UnitConversion.Units.Convert(1.0, m_par.DisplayUnits, m_par.ModelUnits);
                if (f > 0 && !double.IsNaN(f))
                    toModel = f;
            }

            sx = sy = 1.0;
            var cs = m_model?.JsonInputData?.CoordinateSystems?.Horizontal;
            if (cs != null && cs.Option == CoordSysOpt.SphericalLatLon)
            {
                // The east-west factor uses the grid's mid latitude. Example: at latitude 60, cos
                // = 0.5, so sx = 1 / (111320 × 0.5) ≈ 1/55660 degrees per metre.
                double latDeg = (grid.Ymin + grid.Ymax) / 2.0;
                double coslat = Math.Cos(latDeg * Math.PI / 180.0);
                sy = 1.0 / 110540.0; // degrees of latitude per metre
                // Near the poles the cosine goes to zero, so the latitude factor is used instead
                // of dividing by almost nothing.
                sx = Math.Abs(coslat) > 1e-6 ? 1.0 / (111320.0 * coslat) : sy;
            }
        }

        /// <summary>
        /// Fixed particle count for a gather, tied to the viewport AREA (not length):
        /// particles/px^2 stays constant across window sizes, clamped to the shared limits.
        /// </summary>
        private int ResolveParticleCount(Common.OpenGL.Viewer viewer)
        {
            Rectangle vp = viewer.Viewport;
            double area = (double)vp.Width * vp.Height;
            if (area <= 0)
                return MinParticles;

            // Example: Density 500 on a 1000 × 800 viewport gives 500 × 800000 / 100000 = 4000
            // particles. Results are clamped to 200..20000, and an empty viewport gets the
            // minimum.
            double raw = m_streamOptions.Density * area / DensityArea;
            return (int)Math.Clamp(Math.Round(raw), MinParticles, MaxParticles);
        }

        /// <summary>
        /// Derive the streaming Speed from the peak field magnitude and the viewer's current
        /// screen scale, so factor 1 is consistent across zooms.
        /// </summary>
        private void DeriveStreamSpeed(Common.OpenGL.Viewer viewer)
        {
            double vMax = m_streamRaster.VMax;
            // The negated test also rejects NaN.
            if (!(vMax > 0))
                return;

            double lengthPerModelUnit = viewer.Distance(1f, _fromViewer);
            if (!(lengthPerModelUnit > 0))
                return;

            // Example: 2 screen units per model unit and a peak of 0.5 give 50 × 2 / 0.5 = 200.
            // The result is clamped to 0.001..1e6.
            m_streamOptions.Speed = Math.Clamp(
                AutoSpeedPixelsPerSecond * lengthPerModelUnit / vMax,
                0.001, 1e6);
        }

        // The streamlet speed the animator starts with: the saved/user Speed when present,
        // else the fallback speed.
        public double ResolveStreamSpeed()
        {
            // Honour an explicitly-set Speed (e.g. one a project saved from a prior session).
            // Speed persists via the StreamletOptions WriteIniFile round-trip.
            if (m_streamOptions.HasSpeed)
                return m_streamOptions.Speed;

            // Make sure the particle model and its raster exist and the Speed is derived once.
            Grid g = m_model?.Grid;
            // These are the same conditions that keep IsStreaming off (no grid, no values, no
            // viewer, or a velocity-map layer). In those cases no raster is built.
            if (g == null || ft == null || m_viewer == null || m_loc_map != 0)
                return FallbackStreamSpeed;
            // Reading the property creates the raster and the particle model on first use;
            // m_streamRaster is null until then.
            _ = StreamLayer; // ensure the particle model and its raster exist
            if (!m_streamRaster.IsReady)
            {
                this.ResolveFieldScaling(g, out double toModel, out double sx, out double sy);
                m_streamRaster.Build(g, ft, toModel, sx, sy);
            }
            if (!m_streamRaster.IsReady)
                return FallbackStreamSpeed;
            DeriveStreamSpeed(m_viewer);

            // DeriveStreamSpeed returns early when the peak magnitude or the screen length is not
            // positive. In that case Speed stays unset and the fallback is returned.
            if (!m_streamOptions.HasSpeed)
                return FallbackStreamSpeed;
            return m_streamOptions.Speed;
        }

        /// <summary>
        /// Advances the streamlet particles by the elapsed time; a non-positive step does nothing.
        /// </summary>
        public void AdvanceStream(double dtSeconds)
        {
            if (!IsStreaming || m_streamParticles == null)
                return;

            // The negated test also rejects a NaN step.
            if (!(dtSeconds > 0))
                return;

            m_streamParticles.SpeedScale = m_streamOptions.Speed;
            m_streamParticles.Advance(dtSeconds);
        }

        /// <summary>Re-seed every particle (density / bounds / model refresh).</summary>
        public void ResetStream()
        {
            m_streamParticles?.Reset();
        }

        public void SetStreamExternallyDriven(bool driven)
        {
            // While something external drives the animation, the layer may not reset the seeds
            // itself.
            StreamLayer.AllowSeedReset = !driven;
        }
        #endregion Streaming and animated streamlets

        #region Write/Read from/to File
        
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("Min={0}", m_min);
            fo.WriteLine("Max={0}", m_max);
            fo.WriteLine("Scale={0}", m_scale);
            fo.WriteLine("FixedLength={0}", isFixedLegth);
            fo.WriteLine("Position={0}", m_position);
            fo.WriteLine("HeadLength={0}", m_head);
            fo.WriteLine("HeadWidth={0}", m_width);
            fo.WriteLine("HeadFill={0}", m_fill);
            fo.WriteLine("UseColorRamp={0}", m_useramp);
            fo.WriteLine("SkipI={0}", m_skipI);
            fo.WriteLine("SkipJ={0}", m_skipJ);
            fo.WriteLine("DeltaX={0}", m_loc_deltaX);
            fo.WriteLine("DeltaY={0}", m_loc_deltaY);
            fo.WriteLine("UseMap={0}", m_loc_map);
            fo.WriteLine("MapFile={0}", m_loc_file);
            fo.WriteLine("LegendType={0}", LegendType);
            m_streamOptions.WriteIniFile(fo);
        }

        public override void WriteIniFile(IniFile fi, string Section)
        {
            fi.WriteInteger(Section, "LayerId", m_layer);
            fi.WriteDouble(Section, "Min", m_min);
            fi.WriteDouble(Section, "Max", m_max);
            fi.WriteDouble(Section, "Scale", m_scale);
            fi.WriteBoolean(Section, "FixedLength", isFixedLegth);
            fi.WriteDouble(Section, "Position", m_position);
            fi.WriteDouble(Section, "HeadLength", m_head);
            fi.WriteDouble(Section, "HeadWidth", m_width);
            fi.WriteBoolean(Section, "HeadFill", m_fill);
            fi.WriteBoolean(Section, "UseColorRamp", m_useramp);
            fi.WriteInteger(Section, "SkipI", m_skipI);
            fi.WriteInteger(Section, "SkipJ", m_skipJ);
            fi.WriteDouble(Section, "DeltaX", m_loc_deltaX);
            fi.WriteDouble(Section, "DeltaY", m_loc_deltaY);
            fi.WriteInteger(Section, "UseMap", m_loc_map);
            fi.WriteString(Section, "MapFile", m_loc_file);
            fi.WriteInteger(Section, "LegendType", LegendType);
            // Stream options are written before the base section here. ReadIniFile reads them in
            // the same order, and the key names must match the Read calls.
            m_streamOptions.WriteIniFile(fi, Section);
            base.WriteIniFile(fi, Section);
        }


        public override void ReadIniFile(IniFile fi, string Section)
        {
            m_layer = fi.ReadInteger(Section, "LayerId", 0);
            m_min = (float)fi.ReadDouble(Section, "Min", 0.0);
            m_max = (float)fi.ReadDouble(Section, "Max", 0.0);
            // These defaults apply only when a key is absent. They differ from the constructor
            // defaults, such as the DPI scale.
            m_scale = (float)fi.ReadDouble(Section, "Scale", 500);
            isFixedLegth = fi.ReadBoolean(Section, "FixedLength", false);
            m_position = (float)fi.ReadDouble(Section, "Position", 0.5);
            m_head = (float)fi.ReadDouble(Section, "HeadLength", 0.25);
            m_width = (float)fi.ReadDouble(Section, "HeadWidth", 0.05f);
            m_fill = fi.ReadBoolean(Section, "HeadFill", false);
            m_useramp = fi.ReadBoolean(Section, "UseColorRamp", false);
            m_skipI = fi.ReadInteger(Section, "SkipI", 0);
            m_skipJ = fi.ReadInteger(Section, "SkipJ", 0);
            m_loc_deltaX = fi.ReadDouble(Section, "DeltaX", 0.0);
            m_loc_deltaY = fi.ReadDouble(Section, "DeltaY", 0.0);
            m_loc_map = fi.ReadInteger(Section, "UseMap", 0);
            m_loc_file = fi.ReadString(Section, "MapFile", "");
            LegendType = fi.ReadInteger(Section, "LegendType", 0);
            m_streamOptions.ReadIniFile(fi, Section);

            base.ReadIniFile(fi, Section);

            // The file-based map is built first. When UseMap is 1 the spacing-based map replaces
            // it.
            if (File.Exists(m_loc_file))
            {
                BuildVelMap(m_loc_file);
            }
            if (m_loc_map == 1 && m_loc_deltaX > 0 && m_loc_deltaY > 0)
            {
                //The map option is on, so re-build the map layer from the stored spacing.
                BuildVelMap(m_loc_deltaX, m_loc_deltaY);
            }

            // Labels are generated after Update2DH(null) rebuilds the buffer against the
            // restored map.
            Update2DH(null);
            GenerateLables();
            ReDraw();
        }
        #endregion


        #region Re-register Interfaces - IFieldLayer

        // Explicit interface members forward to the base class members.
        bool EVRALIX.EFDC.FieldData.IVectorFieldLayer.IsLabeled { get => base.IsLabeled; set => base.IsLabeled = value; }
        string EVRALIX.EFDC.FieldData.IFieldLayer.Name { get => base.Name; set => base.Name = value; }
        EVRALIX.Common.ViewLayers.LabelList EVRALIX.EFDC.FieldData.IFieldLayer.Labels { get => base.Labels; set => base.Labels = value; }
        string EVRALIX.EFDC.FieldData.IVectorSettings.Name { get => base.Name; set => base.Name = value; }
        bool EVRALIX.EFDC.FieldData.IVectorSettings.IsLegendOn { get => base.IsLegendOn; set => base.IsLegendOn = value; }
        EVRALIX.Common.Graphics.ColorRamp EVRALIX.EFDC.FieldData.IVectorSettings.ColorRamp { get => base.ColorRamp; set => base.ColorRamp = value; }
        bool EVRALIX.EFDC.FieldData.IVectorSettings.IsView3D => base.IsView3D;
        string EVRALIX.EFDC.FieldData.IVectorLegendSettings.LabelFormat { get => base.LabelFormat; set => base.LabelFormat = value; }
    
        #endregion Re-register Interfaces - IFieldLayer

        // Readonly value type compared on every animated frame; stamp compare stays allocation-free.
        private readonly record struct ScalarRasterState(Common.Enums.Parameters ParameterId, double Time, int Revision);
        /// <summary>
        /// Record struct equality compares Values by reference, so a new buffer array rebuilds the
        /// raster.
        /// </summary>
        private readonly record struct RasterState(object Values, int Count, int LayerOption,
            int WQOption, object Level, double Time, int Revision,
            double ToModel, double ScaleX, double ScaleY, int IC, int JC, int LC);

        /// <summary>
        /// Parameters offered by the streamlets Colour-by dropdown: the stream overlay's own
        /// whitelist, resolved by stable Parameters IDs.
        /// </summary>
        private static readonly Common.Enums.Parameters[] StreamColorByCandidateIds = new[]
        {
            Common.Enums.Parameters.EFDC_VELMAG,
            Common.Enums.Parameters.EFDC_DEPTH,
            Common.Enums.Parameters.EFDC_SURFACE_ELEVATION,
            Common.Enums.Parameters.EFDC_WATER_SURFACE_ELEV,
            Common.Enums.Parameters.PROP_DISSOLVED_SALINITY,
            Common.Enums.Parameters.PROP_TEMPERATURE,
            Common.Enums.Parameters.PROP_WATER_TEMP,
            Common.Enums.Parameters.PROP_DISSOLVED_OXYGEN_DO,
            Common.Enums.Parameters.PROP_DISSOLVED_OXYGEN,
            Common.Enums.Parameters.PROP_WIND_SPEED,
            Common.Enums.Parameters.PROP_WATER_QUALITY_INDEX,
        };
        // Full-content stamp keying ApplyStreamRampCustomization.
        private readonly record struct RampCustomizationStamp(int Scheme, bool Reverse, bool AutoRange, double Min, double Max);
    }
}
