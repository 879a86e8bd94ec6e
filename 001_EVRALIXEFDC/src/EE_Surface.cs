/*
 * Shows a scalar field from a model grid as a colored triangle mesh, with optional contour lines,
 * level labels and a color bar in 2D, or as vertex-colored 3D geometry. Values come in through
 * Update2DH, Update2DV, UpdateData3D or Push. Each path stores one value per cell in eu, scans a
 * min/max into m_min/m_max, and writes those limits into m_colorramp when the ramp is automatic.
 * In 2D, SyncNative runs every frame and rebuilds the contour and the field mesh only when a stamp
 * tuple of their inputs differs from the stored one; ClearDisplayList forces the next field
 * rebake. In 3D, Update3D fills vertex, color and index arrays through InterpolateCorners or
 * FlatShading, and DrawScene turns them into cached MeshLayer geometry through SyncSceneMesh.
 * WriteIniFile and ReadIniFile persist the settings, and the context menu wires up editing, export
 * and the color bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Geometry;
using OpenTK.Mathematics;
using Vector3 = OpenTK.Mathematics.Vector3;
using Color = System.Drawing.Color;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC
{
    /// <summary>
    ///     This class is used to display the 2-dimentional Water Surface Elevation, Water Depth , Sediment data.
    ///     It inherits the EFDC_Layer base class.
    /// </summary>
    public class EE_Surface : EFDC_Layer, IDisposable, ILayerNativeRender, IScalarFieldLayer, IFieldLayer
    {
        #region variables
        /// <summary>
        /// Copies of the range found by the 2D update paths, exposed through MinVal and MaxVal;
        /// UpdateData3D does not touch them.
        /// </summary>
        protected float es;
        protected float et;
        /// <summary>
        /// Range of the current values from the last scan. A 2D update with no usable data sets
        /// NaN, and a scan in which no value qualified falls back to 0/0.
        /// </summary>
        protected float m_min;
        protected float m_max;
        /// <summary>
        /// Range over the cells inside m_view, set by SetViewColorRange; when no cell in the region
        /// qualifies it is reset to m_min/m_max.
        /// </summary>
        protected float m_minView;
        protected float m_maxView;
        /// <summary>
        /// One value per grid cell, indexed by position in Grid.Cells; the exports index it with
        /// cell.ID - 1. Update2DH and UpdateData3D may keep the caller's array itself instead of a
        /// copy.
        /// </summary>
        protected float[] eu;
        /// <summary>
        /// Corner (node) values derived from eu by Grid.GetCornerValues; used by interpolated field
        /// shading, contouring and KML export.
        /// </summary>
        protected float[][] m_values;
        /// <summary>
        /// Set once values have been loaded; while false, SyncFieldMesh clears the field instead of
        /// baking it.
        /// </summary>
        protected bool m_ready;
        /// <summary>
        /// Selects interpolated corner shading over flat per-cell color; it also decides which form
        /// of GetCornerValues is used.
        /// </summary>
        protected bool m_interp;
        /// <summary>
        /// Added to the z of every 3D vertex built by InterpolateCorners and FlatShading.
        /// </summary>
        protected float m_zoffset;
        protected bool m_showContour;
        protected bool m_autoScaleView;
        /// <summary>
        /// Created lazily by UpdateContours, ChangePropertiesClick or ReadIniFile, and kept
        /// afterwards even when the contour is hidden.
        /// </summary>
        protected EE_Contour m_contour;

        /// <summary>
        /// Last region given to SetViewColorRange. It is stored even while auto-scaling is off, so
        /// AutoScaleView can re-fit to it later.
        /// </summary>
        private ViewRegion m_view;
        /// <summary>
        /// Per-vertex values from the last 3D build; InterpolateCorners stores -999 for nodes no
        /// cell contributed to.
        /// </summary>
        public List<float> m_vertext_values;
        /// <summary>
        /// 3D vertices in layer coordinates before the viewer transform; SyncSceneMesh projects
        /// these, not m_vertices.
        /// </summary>
        public List<Point3D> m_vertexts_raw;

        // Color ramp range captured when contouring was last turned on. Used to
        // restore m_colorramp limits when contour is disabled.
        private (float min, float max)? m_rangeBeforeContour;

        // Contour-extraction inputs: the contour is re-extracted when any of these change.
        // colorramp.IsReverse is excluded on purpose -- it is applied without a new build.
        private (object contour, object data, object values, int revision, int timeIdx, bool autoRange, float minorInc, float majorInc) m_contourStamp;

        /// <summary>
        /// Created on first use by ContourLabelLayer.
        /// </summary>
        private ContourLabelMapLayer _contourLabelLayer;
        /// <summary>
        /// Built once by NativeLayers; only the Visible flags of its members change afterwards.
        /// </summary>
        private MapLayer[] _nativeLayers;
        /// <summary>
        /// Created once in SyncNative. It reads _toViewer through a closure at call time, so it
        /// follows later viewer changes.
        /// </summary>
        private EVRALIX.Common.Mapping.ProjNetTransform2D _contourToView;
        /// <summary>
        /// Inputs of the last color bar rebuild. m_colorBarStamped tells a default stamp apart from
        /// one that was never taken.
        /// </summary>
        private ColorBarState m_colorBarStamp;
        private bool m_colorBarStamped;
        /// <summary>
        /// False after ClearDisplayList, which makes the next SyncField rebake even when its stamp
        /// matches.
        /// </summary>
        protected bool m_fieldBaked;
        /// <summary>
        /// Cached triangulation reused while m_fieldSourceKey (cell list, cell count, value count,
        /// interpolation) stays the same.
        /// </summary>
        private EfdcGridMeshSource m_fieldSource;
        private (object cells, int cellCount, int dataLength, bool interp) m_fieldSourceKey;
        /// <summary>
        /// Inputs of the last field bake: interpolation, edge width, viewer transform, ramp
        /// blend/limits/reverse/opacity, and the nodata color.
        /// </summary>
        private (bool interp, float lineWidth, object toView, (object colorblend, float min, float max, bool isReverse, int opacity), int nodata) m_fieldStamp;
        /// <summary>
        /// View transform handed to the field mesh; it is replaced only when _toViewer becomes a
        /// different object.
        /// </summary>
        private EVRALIX.Common.Mapping.ProjNetTransform2D m_fieldToView;
        private object m_fieldToViewSource;
        /// <summary>
        /// Color delegate shared with the mesh source; rebuilt when the ramp object or the nodata
        /// color changes.
        /// </summary>
        private Func<float, Color> m_fieldColorMap;
        private (object colorblend, int nodataArgb) m_fieldColorMapKey;
        /// <summary>
        /// 3D scene meshes. The top mesh exists only when SceneTopFaceMask splits off top faces.
        /// </summary>
        private MeshLayer m_sceneMesh, m_sceneTopMesh;
        /// <summary>
        /// Inputs of the last scene mesh build, including the clip limits, so a clipping change
        /// forces new geometry.
        /// </summary>
        private (object verts, object colors, object indices, object toView, bool quads, float lower, float upper, (int group, int k1, int k2) clip) m_sceneStamp;

        // Z-buffer depth bias for the stacked 3D surface band.
        protected const int RankWaterSurface = -8;
        /// <summary>
        /// Ranks between the water surface (-8) and the bed (-4); SceneDepthBias passes the chosen
        /// rank to MaterialStyle.
        /// </summary>
        protected const int RankVolumeTop = -6;
        protected const int RankBed = -4;
        protected const int RankNeutral = 0;
        private bool disposed;
        #endregion

        public int[] InLayers { get; set; }

        public EE_Contour Contour { get { return m_contour; } }

        /// <summary>
        /// Passed by SyncNative as the line width of the cell edges drawn over the field; edges
        /// appear only when it is positive.
        /// </summary>
        protected float m_overlap = 1.0f;

        // Styling for the level *labels* (halo, color, font, rotation). The line/band colors
        // stay in Colors.Default; only the label appearance is configurable from this layer.
        public ContourStyle ContourStyle { get; } = new ContourStyle { LabelAlign = EVRALIX.Common.Geometry.TextAlign.BottomCenter };

        // Native layers stacked for this field: the triangle mesh and the contour lines.
        private readonly ContourMapLayer m_contourMapLayer = new ContourMapLayer();
        /// <summary>
        /// Triangle mesh of the 2D field, kept for the layer's lifetime and filled by
        /// SyncFieldMesh.
        /// </summary>
        private readonly MeshLayer m_fieldMesh = new MeshLayer { Name = "Surface" };

        /// <summary>
        /// Sets only the layer type; model, parameter and data are assigned later.
        /// </summary>
        public EE_Surface(int id) : base(id)
        {
            m_type = LayerType.Ee_Surface;
        }

        public float MinVal { get { return es; } }

        public float MaxVal { get { return et; } }

        /// <summary>
        /// Any 3D type other than View2D marks the layer as 3D. Data go to UpdateData3D for the
        /// four surface/bottom shade and gradient types, and to Update2DH otherwise. UpdateCoordSys
        /// runs before any data are loaded.
        /// </summary>
        public EE_Surface(int id, Model model, Parameter.Parameter par, float[] data, bool interp, View3DType type3D,int[] cellIdx=null) : base(id, model, par)
        {
            m_type = LayerType.Ee_Surface;
            if (type3D != View3DType.View2D)
            {
                IsView3D = true;
            }
            Type3D = type3D;
            m_model = model;
            m_par = par;
            m_group = par.Group;
            if (m_par != null)
            {
                Name = m_par.Name;
                AutoName = Name;
                m_units = m_par.DisplayUnits;
            }
            m_interp = interp;
            UpdateCoordSys();
            if (data != null)
            {
                if (Type3D == View3DType.SurfaceShade || Type3D == View3DType.SurfaceGradient ||
                    Type3D == View3DType.BottomShade || Type3D == View3DType.BottomGradient)
                {
                    UpdateData3D(data, ColorRamp, cellIdx);
                }
                else
                {
                    Update2DH(data);
                }
            }

            // Built last because the menu items depend on IsView3D, the parameter and the time.
            InitContexMenu();
        }

        /// <summary>
        /// Reads outside eu, or reads with no data, return NaN instead of throwing. Writes outside
        /// eu are ignored, and a write that lands invalidates the display list so the field is
        /// rebaked.
        /// </summary>
        public float this[int i]
        {
            get
            {
                if (eu == null || i < 0 || i >= eu.Length)
                    return float.NaN;
                return eu[i];
            }
            set
            {
                if (eu != null && i >= 0 && i < eu.Length)
                {
                    eu[i] = value;
                    ClearDisplayList();
                }
            }
        }

        /// <summary>
        /// Position of a cell center with the cell's value as z. Returns null when the model, grid
        /// or data are missing or the index is beyond either the cells or eu.
        /// </summary>
        public Point3D Point3D(int i)
        {
            if (m_model == null || m_model.Grid == null || eu == null ||
                i < 0 || i >= m_model.Grid.Cells.Count || i >= eu.Length)
                return null;

            var cell = m_model.Grid.Cells[i];
            return new Point3D(cell.Xc, cell.Yc, (double)eu[i]);
        }

        public float[] Data
        {
            get { return eu; }
            // A non-null value is copied element by element into the existing eu over eu's own
            // length; a new array is allocated only when eu is null.
            set
            {
                if (value == null)
                    eu = null;
                else
                {
                    if (eu == null)
                        eu = new float[value.Length];
                    for (int i = 0; i < eu.Length; i++)
                        eu[i] = value[i];
                }
                ClearDisplayList();
                var args = new AnnimationEventArgs { TimeStep = (int)(Time), Time = DateTime.Now };
            }
        }

        /// <summary>
        /// Enabling recomputes interpolated corner values, with m_ready dropped meanwhile.
        /// Disabling recomputes plain corner values only when a contour is shown and data exist;
        /// either change forces a rebake.
        /// </summary>
        public bool IsInterpolated
        {
            get { return m_interp; }
            set
            {
                if (m_interp != value)
                {
                    m_interp = value;
                    if (m_interp)
                    {
                        m_ready = false;
                        m_values = m_model.Grid.GetCornerValues(eu, true);
                        m_ready = true;
                    }
                    else if (m_showContour && eu != null)
                    {
                        m_values = m_model.Grid.GetCornerValues(eu, false);
                    }

                    ClearDisplayList();
                }
            }
        }

        public bool IsShowContour
        {
            get { return m_showContour; }
            // The saved range must be captured before anything writes m_colorramp, so the
            // remember/restore step runs ahead of the flag change.
            set
            {
                // Capture the layer's native range when going from off to on, so we can restore
                // it after contour is turned off. Do this BEFORE touching m_colorramp.
                if (value && !m_showContour)
                    RememberRangeBeforeContour();
                else if (!value && m_showContour)
                    RestoreRangeAfterContour();

                m_showContour = value;
                if (m_colorbar != null)
                {
                    // The color bar's visibility follows the contour flag.
                    m_colorbar.Visible = value;
                }
            }
        }

        /// <summary>
        /// Native (pre-contour) range captured on the last off→on transition. Null when contour
        /// was never enabled.
        /// </summary>
        public (float min, float max)? RangeBeforeContour { get { return m_rangeBeforeContour; } }

        /// <summary>
        /// Keeps the first captured range: once a range is stored, later calls leave it untouched
        /// until RestoreRangeAfterContour clears it.
        /// </summary>
        private void RememberRangeBeforeContour()
        {
            if (m_rangeBeforeContour == null && m_colorramp != null)
                m_rangeBeforeContour = (m_colorramp.MinValue, m_colorramp.MaxValue);
        }

        /// <summary>
        /// An automatic ramp goes back to the current data range, unless that range is NaN. A
        /// manual ramp goes back to the range captured when the contour was turned on. The saved
        /// range is discarded in every case.
        /// </summary>
        private void RestoreRangeAfterContour()
        {
            if (m_colorramp != null)
            {
                if (m_colorramp.IsAuto)
                {
                    if (!float.IsNaN(m_min) && !float.IsNaN(m_max))
                        m_colorramp.SetLimits(m_min, m_max);
                }
                else if (m_rangeBeforeContour.HasValue)
                {
                    var saved = m_rangeBeforeContour.Value;
                    m_colorramp.SetLimits(saved.min, saved.max);
                }
            }
            m_rangeBeforeContour = null;
        }

        public bool IsAutoScaleView
        {
            get { return m_autoScaleView; }
            set { m_autoScaleView = value; }
        }

        public float Overlap
        {
            get { return m_overlap; }
            set { m_overlap = value; }
        }

        public float ZOffset
        {
            get { return m_zoffset; }
            set { m_zoffset = value; }
        }

        public float Min
        {
            get { return m_min; }
            // Changing a limit invalidates the display list but leaves the color ramp limits
            // unchanged.
            set
            {
                m_min = value;
                ClearDisplayList();
            }
        }

        public float Max
        {
            get { return m_max; }
            set
            {
                m_max = value;
                ClearDisplayList();
            }
        }

        public ColorRamp ColorRamp
        {
            get => m_colorramp;
            // The color bar receives the new ramp through SetColorRampSilent.
            set
            {
                m_colorramp = value;
                m_colorbar?.SetColorRampSilent(m_colorramp);
            }
        }

        public Model Model
        {
            get { return m_model; }
            // Assigning the same model does nothing. Otherwise grid statistics are computed if
            // missing, and the layer bounds are set to the grid's x, y and z extents.
            set
            {
                if (m_model == value) return;

                m_model = value;
                Grid g = m_model.Grid;
                if (g.Stats == null)
                    g.GridStatistics();
                m_bounds.SetLimX(g.Xmin, g.Xmax);
                m_bounds.SetLimY(g.Ymin, g.Ymax);
                m_bounds.SetLimZ(g.Zmin, g.Zmax);
            }
        }

        /// <summary>
        /// Refresh this layer's own data from the model. 3D surfaces rebuild their geometry;
        /// 2D layers pull the vertically aggregated values for the current time.
        /// </summary>
        public override void UpdateParameterData()
        {
            // A 3D layer rebuilds its geometry from the values it already holds instead of
            // fetching new ones.
            if (m_isView3D)
            {
                Update3D(m_viewer, Time, TimeIdx, null);
                return;
            }

            if (m_par != null)
            {
                // The request asks for the vertical domain that fits the parameter, so the
                // provider aggregates over the right layers.
                var request = EVRALIX.EFDC.FieldData.FieldRequest.FromLayer(this, m_par.ID,
                    EVRALIX.EFDC.FieldData.VerticalMode.DomainFor(m_par));
                var data = m_par.GetVerticallyAggregatedValues(Time, TimeIdx, request);
                if (data != null && data.Length > 0)
                {
                    // Only the first aggregated slice is shown; an empty or null result leaves the
                    // current values in place.
                    Update2DH(data[0]);
                    ClearDisplayList();
                    m_gl_label = -1;
                }
            }
        }

        /// <summary>
        /// Only records the new unit system; nothing is converted or redrawn here.
        /// </summary>
        public override void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
        {
            if (m_unit == unit_system) return;

            m_unit = unit_system;
        }

        /// <summary>
        /// Builds contour cells from eu and m_values under the dry-cell rule and the ice flag. It
        /// returns their min/max with them, and makes the ramp limits and the new contour's range
        /// agree.
        /// </summary>
        protected EE_Contour NewContour()
        {
            ContourCell[] cells = ContourCells.FromModel(m_model, TimeIdx, eu, m_values,
                IncludesDryCells(Parameter), UseIce, out float min, out float max);
            var contour = new EE_Contour(cells, min, max);
            ContourRampSync.SyncLimits(m_colorramp, contour);
            return contour;
        }

        /// <summary>
        /// Rebuild the contour cells from the current field and re-levelize.
        /// </summary>
        protected void RefreshContour()
        {
            ContourCell[] cells = ContourCells.FromModel(m_model, TimeIdx, eu, m_values,
                IncludesDryCells(Parameter), UseIce, out float min, out float max);
            m_contour.UpdateValues(cells, min, max);
            ContourRampSync.SyncLimits(m_colorramp, m_contour);
            ContourRefreshes++;
            m_contourStamp = ContourInputs();
        }

        // Parameters that are also meaningful over dry cells; all others are only used where
        // the cell is wet (depth above HOFF).
        public static bool IncludesDryCells(Parameter.Parameter par)
        {
            // With no parameter, dry cells are always excluded.
            if (par == null) return false;

            return par.Group == Group.Hydrodynamic
                || par.Group == Group.Hydrodynamic_EngUnit
                || par.Group == Group.StateVar
                || par.ID == Parameters.WaterElevation
                || par.ID == Parameters.WaterDepth
                || par.ID == Parameters.VelMag
                || par.ID == Parameters.SALINITY
                || par.ID == Parameters.TEMPERATURE;
        }

        /// <summary>
        /// Tuple equality compares the array members by reference. A new eu or m_values array (as
        /// Update2DH makes), a new revision, a new time index or changed increments therefore
        /// trigger a rebuild; writing into the same array does not.
        /// </summary>
        private (object contour, object data, object values, int revision, int timeIdx, bool autoRange, float minorInc, float majorInc) ContourInputs()
        {
            return (m_contour, eu, m_values, m_nativeRevision, TimeIdx,
                    m_contour?.AutoRange ?? false, m_contour?.MinorInc ?? 0, m_contour?.MajorInc ?? 0);
        }

        /// <summary>Number of times the contour geometry was rebuilt.</summary>
        public int ContourRefreshes { get; private set; }

        /// <summary>
        /// Makes sure corner values exist and creates the contour the first time. Later calls with
        /// isUpdate recompute the corners and refresh the contour. The ramp's reverse flag is
        /// copied on every call, because reversal needs no rebuild.
        /// </summary>
        public void UpdateContours(bool isUpdate)
        {
            // Capture the native range before anything writes the colorramp.
            if (!m_showContour)
                RememberRangeBeforeContour();

            if (m_values == null)
            {
                m_values = m_model.Grid.GetCornerValues(eu, m_interp);
            }

            if (m_contour == null)
            {
                m_contour = NewContour();
                m_contourStamp = ContourInputs();
            }
            else if (isUpdate)
            {
                m_values = m_model.Grid.GetCornerValues(eu, m_interp);
                RefreshContour();
            }

            m_contour.IsReverse = m_colorramp.IsReverse;
        }

        public void SetViewColorRange(double x1, double y1, double x2, double y2)
        {
            // The two corners become a flat bounds box with z = 0, so only x and y decide
            // containment.
            SetViewColorRange(ViewRegion.FromBounds(new EVRALIX.Bounds(
                new Point3D(x1, y1, 0), new Point3D(x2, y2, 0))));
        }

        /// <summary>
        /// Fits the color ramp to the values inside the given region when auto-scaling to the
        /// view is on. The region is remembered for later re-scaling.
        /// </summary>
        public void SetViewColorRange(ViewRegion region)
        {
            m_view = region;

            if (!m_autoScaleView || region == null) return;

            // Depth is read without ice so the wet test uses open-water depth.
            float[] depth = m_model.Results.GetWaterDepth(
                Time, TimeIdx, null, false, false);
            if (depth == null) return;

            int cnt = 0;
            if (eu == null) return;

            // Seeded inverted, so the first qualifying value replaces both ends.
            m_minView = float.MaxValue;
            m_maxView = float.MinValue;

            for (int i = 0; i < eu.Length; i++)
            {
                // Cell centers are read by the same index as eu, so eu must not be longer than the
                // cell list.
                double Xc = m_model.Grid.Cells[i].Xc, Yc = m_model.Grid.Cells[i].Yc;

                if (float.IsNaN(eu[i]) || !region.Contains(Xc, Yc)) continue;

                // Values of these parameters count whether or not the cell is wet; all others need
                // depth above HOFF.
                bool includesDry = Parameter.ID == Parameters.SALINITY
                    || Parameter.ID == Parameters.WaterDepth
                    || Parameter.ID == Parameters.VelMag
                    || Parameter.Group == Group.Hydrodynamic_EngUnit
                    || Parameter.Group == Group.StateVar;

                if (includesDry || depth[i] > m_model.HOFF)
                {
                    if (m_minView > eu[i]) m_minView = eu[i];
                    if (m_maxView < eu[i]) m_maxView = eu[i];
                    cnt++;
                }
            }

            // The ramp is touched only when at least one cell qualified. For example, a region
            // holding only NaN or dry cells leaves the ramp as it was and copies m_min/m_max into
            // the view range.
            if (cnt > 0)
            {
                m_colorramp.SetLimits(m_minView, m_maxView);
                ClearDisplayList();

                if (m_colorbar != null)
                    UpdateColorBar();
            }
            else
            {
                m_minView = m_min;
                m_maxView = m_max;
            }
        }

        /// <summary>
        /// Puts the ramp back to the full data range found by the last scan and refreshes an
        /// existing color bar.
        /// </summary>
        public virtual void SetAutoColorRange(int[] cells = null)
        {
            m_colorramp.SetLimits(m_min, m_max);
            if (m_colorbar != null)
                UpdateColorBar();
        }

        /// <summary>
        /// False, not an exception, when the grid is missing or L is outside the cell list.
        /// </summary>
        protected bool IsSliverCell(int L)
        {
            var cells = m_model?.Grid?.Cells;
            return cells != null && L >= 0 && L < cells.Count && cells[L] != null && cells[L].IsSliver;
        }

        /// <summary>
        /// Unlike Update2DH, every non-NaN value counts, with no depth or sliver filter. For
        /// example, data {NaN, 2, 5} gives m_min 2 and m_max 5.
        /// </summary>
        public virtual void Update2DV(float[] data, int[] celIdx = null)
        {
            if (data == null || data.Length == 0 || m_model == null || m_model.Grid == null || !m_model.Grid.IsReady)
                return;

            eu = new float[data.Length];

            m_min = float.MaxValue;
            m_max = float.MinValue;
            for (int i = 0; i < data.Length; i++)
            {
                eu[i] = data[i];
                if (!float.IsNaN(eu[i]))
                {
                    if (m_min > eu[i]) m_min = eu[i];
                    if (m_max < eu[i]) m_max = eu[i];
                }
            }

            // The seed survives only when all values were NaN; the range then becomes 0..0.
            if (m_min == float.MaxValue)
            {
                m_min = 0;
                m_max = 0;
            }
            es = m_min;
            et = m_max;

            // Corner values are refreshed only for interpolated shading; otherwise m_values is
            // left as it was.
            if (m_interp)
            {
                m_values = m_model.Grid.GetCornerValues(this.eu, true);
            }

            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);

            m_ready = true;

            if (m_showContour)
                UpdateContours(true);
        }

        // Takes a field slice pushed by the view: 3D layers update their data and range,
        // 2D layers take the first vertical slice.
        public override void Push(EVRALIX.EFDC.FieldData.FieldProduct product)
        {
            // Only FieldSlice products are accepted; anything else is rejected with the actual
            // type named in the message.
            if (product == null)
                throw new ArgumentNullException(nameof(product));
            if (product is not EVRALIX.EFDC.FieldData.FieldSlice slice)
                throw new ArgumentException($"{GetType().Name} takes a {nameof(EVRALIX.EFDC.FieldData.FieldSlice)}, not a {product.GetType().Name}.", nameof(product));

            // Only the first vertical slice is used. A 3D layer also gets the request's cell
            // subset so its range scan covers just those cells.
            float[] data = slice.Values?[0];
            if (IsView3D)
            {
                UpdateData3D(data, ColorRamp, slice.Request?.CellSubset);
                return;
            }
            Update2DH(data);
        }

        // Min/max scan shared by every single-time range path: skip NaN results, skip sliver
        // cells, and -- for parameters that don't include dry cells -- skip cells with no wet depth.
        // The caller resets min/max to their seed values (and handles the no-data fallback) first.
        private void ScanRange(float[] data, float[] depth, ref float min, ref float max)
        {
            bool includesDry = IncludesDryCells(Parameter);
            for (int i = 0; i < data.Length; i++)
            {
                float val = data[i];
                if (float.IsNaN(val)) continue;
                if (IsSliverCell(i)) continue;
                if (!includesDry && (depth == null || depth[i] <= m_model.HOFF)) continue;
                if (min > val) min = val;
                if (max < val) max = val;
            }
        }

        /// <summary>
        /// Min/max of the layer's values over all time steps in [timeBegin, timeEnd], using the
        /// same dry/sliver rule as the single-time range. Null when no step had data or the
        /// user cancelled.
        /// </summary>
        public (float min, float max)? ComputeRunRange(double timeBegin, double timeEnd,
            Action<int, int> progress = null)
        {
            // Null, not an empty range, when there is no result set or no parameter.
            if (m_model?.Results == null || Parameter == null) return null;

            double[] times = m_model.GetTimes(Parameter.ID, false, ClassOption);
            if (times == null || times.Length == 0) return null;

            var request = EVRALIX.EFDC.FieldData.FieldRequest.FromLayer(this, Parameter.ID,
                EVRALIX.EFDC.FieldData.VerticalMode.DomainFor(Parameter));

            float min = float.MaxValue, max = float.MinValue;
            // The shared escape flag is reset first, so an earlier cancel does not stop this scan.
            Utilities.isEscape = false;

            for (int i = 0; i < times.Length; i++)
            {
                // Cancelling returns null and discards the range gathered so far.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) return null;
                // Progress is reported for every stored time, including those later skipped as
                // outside the window.
                progress?.Invoke(i, times.Length);

                double time = times[i];
                // The window is inclusive at both ends; i remains the index into the full times
                // array and is passed as the time index.
                if (time < timeBegin || time > timeEnd) continue;

                var slice = EVRALIX.EFDC.FieldData.FieldProviders.Build2DH(m_model, request, new EVRALIX.EFDC.FieldData.TimeRef(time, i, false));
                float[] data = slice?.Values?[0];
                if (data == null) continue;
                float[] depth = m_model.Results.GetWaterDepth(time, i, null, false, UseIce);

                ScanRange(data, depth, ref min, ref max);
            }

            // For example, if only steps 2 and 3 fall in the window with ranges 0..4 and -1..3,
            // the result is (-1, 4).
            return min != float.MaxValue ? (min, max) : null;
        }

        public virtual void Update2DH(float[] data)
        {
            // A null field must clear to a safe state, not leave the previous frame's values in place.
            if (data == null || data.Length == 0 || m_model == null || m_model.Grid == null || !m_model.Grid.IsReady)
            {
                // With no data the range becomes NaN and corner values and eu are dropped, so an
                // automatic ramp also gets NaN limits.
                m_min = float.NaN;
                m_max = float.NaN;
                es = m_min;
                et = m_max;
                m_values = null;
                eu = null;
                if (m_colorramp.IsAuto)
                    m_colorramp.SetLimits(m_min, m_max);
                return;
            }

            // Allocated before the depth check. When depth is missing, eu is nulled and the
            // previous range stays as it was.
            eu = new float[data.Length];

            float[] depth = m_model.Results.GetWaterDepth(
                Time, TimeIdx, null, false, UseIce);
            if (depth == null) { eu = null; return; }
            m_min = float.MaxValue;
            m_max = float.MinValue;

            // For dry-including parameters eu is the caller's array itself, so later writes
            // through the indexer or Data reach that array; other parameters get a copy.
            if (IncludesDryCells(Parameter))
            {
                eu = data;
            }
            else
            {
                Array.Copy(data, eu, data.Length);
            }

            // The scan reads data, which holds the same values as eu at this point.
            ScanRange(data, depth, ref m_min, ref m_max);

            if (m_min == float.MaxValue)
            {
                m_min = 0;
                m_max = 0;
            }
            es = m_min;
            et = m_max;

            if (m_interp)
            {
                m_values = m_model.Grid.GetCornerValues(this.eu, true);
            }

            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);

            m_ready = true;

            // Invalidates the field so the next SyncNative rebakes with the new values.
            ClearDisplayList();

            if (m_showContour)
                UpdateContours(true);
        }

        public override LegendContent GetLegend()
        {
            // The legend is built from the color ramp.
            return BuildColorRampLegend();
        }

        // --- Native layer rendering ---------------------------------------------------------
        // The triangle mesh is baked in [SyncNative] into the world-space buffer layer the GPU
        // renders, and only rebuilt when the displayed values or the projection change.

        /// <summary>The contour polylines layer.</summary>
        public ContourMapLayer ContourLayer => m_contourMapLayer;

        /// <summary>The contour level-label layer.</summary>
        public ContourLabelMapLayer ContourLabels => ContourLabelLayer;

        /// <summary>The triangle field layer.</summary>
        protected MeshLayer Field => m_fieldMesh;

        // The static set of native layers; their [Visible] flags are switched per frame.
        public override IReadOnlyList<MapLayer> NativeLayers =>
            _nativeLayers ??=
            [
                m_fieldMesh, m_contourMapLayer, ContourLabelLayer
            ];

        // The level labels of the contour, drawn in their own native layer.
        protected ContourLabelMapLayer ContourLabelLayer =>
            _contourLabelLayer ??= new ContourLabelMapLayer(m_contourMapLayer, () => m_viewer)
            {
                LayerToView = _toViewer
            };

        /// <summary>
        /// Runs each frame for 2D display. It picks which of the field, contour lines and labels
        /// are visible, and rebuilds the contour, field mesh and color bar only when their inputs
        /// changed since the last sync.
        /// </summary>
        public override void SyncNative(EVRALIX.Common.OpenGL.Viewer viewer)
        {
            bool needsSync = m_visible && viewer != null;
            if (!needsSync)
            {
                m_fieldMesh.Visible = false;
                m_contourMapLayer.Visible = false;
                ContourLabelLayer.Visible = false;
                // A hidden layer also hides its contour color bar so the bar does not stay on
                // screen alone.
                if (!m_visible && m_showContour && m_contour != null && m_colorbar != null && m_colorbar.Visible)
                    m_colorbar.Visible = false;
                return;
            }

            // Transformations are refreshed first because _toViewer feeds the contour, label and
            // field transforms below.
            UpdateTransformations(viewer);

            m_contourMapLayer.Contour = m_contour;
            m_contourMapLayer.ColorRamp = m_colorramp;
            m_contourMapLayer.Style = ContourStyle;
            m_contourMapLayer.LayerToView = _contourToView ??= new EVRALIX.Common.Mapping.ProjNetTransform2D(() => _toViewer);
            ContourLabelLayer.LayerToView = _toViewer;
            bool includeStroke = m_showContour && m_contour != null;
            bool includeField;
            if (includeStroke)
            {
                // Contour extraction needs corner values, which may not have been computed in
                // non-interpolated mode.
                if (m_values == null)
                    m_values = m_model.Grid.GetCornerValues(eu, m_interp);
                m_contour.IsReverse = m_colorramp.IsReverse;
                // The contour is rebuilt only when an input in the stamp changed; otherwise only
                // the ramp limits are brought in line with the existing contour.
                if (!ContourInputs().Equals(m_contourStamp))
                {
                    RefreshContour();
                }
                else
                {
                    ContourRampSync.SyncLimits(m_colorramp, m_contour);
                }

                // A filled contour covers the field, so the field fill is skipped then.
                includeField = !m_contour.FillColor && m_colorramp.IsVisible;
                if (includeField)
                    SyncField(m_interp, m_overlap);

                // Contour levels are held in model units; the converter maps them to the display
                // unit override when one is set.
                m_contour.LevelToDisplay = ContourLabelUnits.Converter(m_par?.ModelUnits, HasDisplayUnitOverride ? GetEffectiveDisplayUnits() : null);
                SyncColorBar();
            }
            else if (m_colorramp.IsVisible)
            {
                // With no contour and a visible ramp, the field is drawn with the chosen
                // interpolation and the color bar is refreshed if it is shown.
                includeField = true;
                SyncField(m_interp, m_overlap);
                if (m_colorbar != null && m_colorbar.Visible)
                    SyncColorBar();
            }
            else
            {
                // With no contour and a hidden ramp, the field is still drawn, but always without
                // interpolation.
                includeField = true;
                SyncField(false, m_overlap);
            }

            m_fieldMesh.Visible = includeField;
            m_contourMapLayer.Visible = includeStroke;
            ContourLabelLayer.Visible = includeStroke;
        }

        /// <summary>Sync-time colorbar rebuilds. Diagnostic only.</summary>
        public int ColorBarUpdates { get; private set; }

        /// <summary>
        /// Builds a value-equal record of every input the color bar shows. The bar is rebuilt only
        /// when it exists and that record changed. While no bar exists, UpdateColorBar is tried on
        /// every call so it can be created once the manager control is available.
        /// </summary>
        private void SyncColorBar()
        {
            Units effective = GetEffectiveDisplayUnits();
            var stamp = new ColorBarState(
                m_contour, m_contour?.FillColor ?? false, m_contour?.LabelFormat, m_contour?.MinorInc ?? 0, m_contour?.MajorInc ?? 0,
                m_contour?.LabelWithMajor ?? false, m_contour?.LabelWithMinor ?? false,
                m_colorramp, m_colorramp?.MinValue ?? 0, m_colorramp?.MaxValue ?? 0, m_colorramp?.IsReverse ?? false, m_showContour,
                m_model != null && (m_model.Units == UnitSystem.US || !string.IsNullOrEmpty(DisplayUnitAbbr)),
                NameWithUnits, DisplayUnitAbbr, HasDisplayUnitOverride, effective);
            if (m_colorbar != null && m_colorBarStamped && stamp.Equals(m_colorBarStamp))
                return;
            m_colorBarStamp = stamp;
            m_colorBarStamped = true;
            ColorBarUpdates++;
            UpdateColorBar();
        }

        // The color bar's own "Edit" opens the contour settings while a contour is showing;
        // otherwise it falls back to the color bar editor.
        private void OpenContourSettingsFromColorBar(object sender, EventArgs e)
        {
            // The owner form comes from the manager's control when there is one, so the dialog
            // opens over the map window.
            if (m_colorbar == null) return;
            Form owner = m_manager != null && m_manager.Control != null ? m_manager.Control.FindForm() : null;
            if (m_contour == null || !m_showContour)
                LayerSettingsEditor.Current.EditColorBarSettings(m_colorbar, owner);
            else
            {
                Units effective = HasDisplayUnitOverride ? GetEffectiveDisplayUnits() : null;
                LayerSettingsEditor.Current.EditContourSettings(m_contour, m_colorramp, ContourStyle, m_colorbar, true, effective, m_par?.ModelUnits, owner);
            }
            // Redraws after either editor, since both can change how the layer and bar are drawn.
            if (m_manager != null && m_manager.Control != null) m_manager.Control.Invalidate();
        }

        /// <summary>
        /// A new bar is created only when a contour is shown and a manager control and ramp exist;
        /// otherwise an existing bar is updated. Without a contour the bar gets the format "F2" and
        /// no fill or minor increment.
        /// </summary>
        public void UpdateColorBar()
        {
            EE_Contour contour = m_showContour ? m_contour : null;
            int fillColor = contour?.FillColor == true ? 1 : 0;

            Units effective = GetEffectiveDisplayUnits();
            // US customary labels are used when the model runs in US units or any display unit
            // abbreviation is set.
            bool usc = m_model.Units == UnitSystem.US || !string.IsNullOrEmpty(DisplayUnitAbbr);
            string abbr = "";

            string name = NameWithUnits;

            if (m_colorbar == null)
            {
                if (m_manager != null && m_manager.Control != null && contour != null && m_colorramp != null)
                {
                    m_colorbar = new ColorBar(m_manager.Control, usc, m_colorramp, abbr, name, effective, contour.LabelFormat,
                     fillColor, contour.MinorInc);
                    m_colorbar.SettingsRequested += OpenContourSettingsFromColorBar;
                }
            }
            else if (contour != null)
                m_colorbar.UpdateValues(usc, m_colorramp, abbr, name, effective,
                    contour.LabelFormat, fillColor, contour.MinorInc);
            else
                m_colorbar.UpdateValues(usc, m_colorramp, abbr, name, effective,
                        "F2", 0, 0);

            // Label options are applied after UpdateValues, which would otherwise overwrite them.
            if (m_colorbar != null && contour != null)
                m_colorbar.SetLabelOptions(contour.LabelWithMajor, contour.LabelWithMinor, contour.MajorInc);

            ApplyDisplayUnitLabels();
        }

        /// <summary>
        /// With a display unit override the color bar labels show the ramp limits converted to
        /// that unit; otherwise the bar uses its own labels.
        /// </summary>
        private void ApplyDisplayUnitLabels()
        {
            if (m_colorbar == null) return;
            if (HasDisplayUnitOverride && GetEffectiveDisplayUnits() != null)
                m_colorbar.SetLabelRange(ToDisplay(m_colorramp.MinValue), ToDisplay(m_colorramp.MaxValue));
            else
                m_colorbar.SetLabelRange(null, null);
        }

        /// <summary>
        /// Map a unit abbreviation onto a concrete Units lookup entry.
        /// </summary>
        public static Units ResolveUnitFromAbbr(string abbr) => Units.GetUnits(abbr);

        /// <summary>Number of field mesh rebakes. Diagnostic only.</summary>
        public int FieldBakes { get; private set; }

        /// <summary>How many of those rebakes actually rebuilt mesh geometry, as opposed to
        /// re-copying values into the cached triangulation.</summary>
        public int FieldGeometryBuilds { get; private set; }

        /// <summary>
        /// The stamp holds everything that changes the baked colors or geometry. For example,
        /// lowering the ramp opacity from 255 to 200 changes the stamp, forces a rebake, and in
        /// SyncFieldMesh also turns the cell edges off.
        /// </summary>
        private void SyncField(bool interp, float lineWidth)
        {
            var stamp = (interp, lineWidth,
                (object)_toViewer, ((object)m_colorramp.ColorBlend, m_colorramp.MinValue, m_colorramp.MaxValue,
                 m_colorramp.IsReverse, (int)m_colorramp.Opacity),
                m_nodata.ToArgb());

            // Rebake only when something that affects the field changed.
            if (!m_fieldBaked || !stamp.Equals(m_fieldStamp))
            {
                FieldBakes++;
                SyncFieldMesh(interp, lineWidth);
                m_fieldStamp = stamp;
                m_fieldBaked = true;
            }
        }

        /// <summary>
        /// Only marks the field stale; the rebake happens in the next SyncField.
        /// </summary>
        public override void ClearDisplayList()
        {
            m_fieldBaked = false;
            base.ClearDisplayList();
        }

        /// <summary>
        /// Builds or refreshes the field mesh from eu (and m_values when interpolating). When those
        /// are not ready, the source, mesh and edges are all cleared so stale geometry is not
        /// drawn.
        /// </summary>
        protected MeshLayer SyncFieldMesh(bool interp, float lineWidth)
        {
            // The mesh source needs the grid's cells and a value per cell (plus corner values
            // when interpolating); without them the field is cleared.
            bool ready = m_ready && eu != null
                         && m_model?.Grid?.Cells != null
                         && (!interp || m_values != null);
            if (!ready)
            {
                m_fieldSource = null;
                m_fieldMesh.SetSource(null, null);
                m_fieldMesh.SetMesh(null);
                m_fieldMesh.SetEdges(null, null);
                m_fieldMesh.ShowEdges = false;
                return m_fieldMesh;
            }

            // The detail string is built only when timing is enabled, so normal frames skip the
            // formatting.
            string timingDetail = RenderTiming.Enabled
                ? $"cells={m_model.Grid.Cells.Count} interp={interp}" : null;
            using var timing = RenderTiming.Begin("Bake.Surface2D", timingDetail);

            // The color map is resolved before the source so the source and the mesh layer share
            // one delegate instance.
            Func<float, Color> gpuColorMap = FieldColorMap();
            var source = FieldSource(interp);
            source.SetData(eu, m_values, gpuColorMap);
            m_fieldMesh.SetSource(source, gpuColorMap);
            m_fieldMesh.RefreshFromSource(FieldToViewTransform());
            // RefreshFromSource reports whether it rebuilt the triangulation or only recolored it;
            // only rebuilds are counted.
            if (m_fieldMesh.GeometryRebuiltOnLastBake)
                FieldGeometryBuilds++;

            // Cell borders only with a positive line width and an opaque ramp.
            bool showEdges = lineWidth > 0 && m_colorramp.Opacity >= 255 && m_fieldMesh.Mesh != null;
            // For example, a line width of 1 with opacity 255 draws edges; opacity 254 or a width
            // of 0 drops them.
            if (showEdges)
                SyncFieldEdges(source);
            else
                m_fieldMesh.SetEdges(null, null);
            m_fieldMesh.ShowEdges = showEdges;
            // The pen is updated even when edges are hidden, so it is current when they are turned
            // back on.
            m_fieldMesh.EdgePen = new PenStyle(Color.White, lineWidth);
            return m_fieldMesh;
        }

        // Cache the triangulation while the topology is unchanged; only the values are replaced.
        private EfdcGridMeshSource FieldSource(bool interp)
        {
            // The key holds the cell list by reference plus the cell and value counts. A reloaded
            // grid or a change in the data length rebuilds the triangulation; new values alone do
            // not.
            List<Cell> cells = m_model.Grid.Cells;
            var key = ((object)cells, cells.Count, eu.Length, interp);
            if (m_fieldSource == null || !key.Equals(m_fieldSourceKey))
            {
                m_fieldSource = new EfdcGridMeshSource(m_model.Grid, eu, m_values, interp,
                    EfdcGridMeshSource.MeshTriangulation.PerCellFan, 0f);
                m_fieldSourceKey = key;
            }
            return m_fieldSource;
        }

        // One projection object per viewer transform, so the mesh layer can recognize it.
        private EVRALIX.Common.Mapping.ProjNetTransform2D FieldToViewTransform()
        {
            // Reusing the same transform object lets the mesh layer recognize an unchanged
            // projection and skip reprojection.
            if (m_fieldToView == null || !ReferenceEquals(m_fieldToViewSource, _toViewer))
            {
                m_fieldToViewSource = _toViewer;
                m_fieldToView = new EVRALIX.Common.Mapping.ProjNetTransform2D(() => _toViewer);
            }
            return m_fieldToView;
        }

        // One shared delegate instance for as long as the ramp and nodata color hold.
        private Func<float, Color> FieldColorMap()
        {
            int nodata = m_nodata.ToArgb();
            // The cache is keyed on the ramp object's identity and the nodata ARGB value.
            if (m_fieldColorMap == null || !ReferenceEquals(m_colorramp, m_fieldColorMapKey.colorblend)
                || nodata != m_fieldColorMapKey.nodataArgb)
            {
                m_fieldColorMap = EfdcGridMeshSource.CreateColorMap(m_colorramp, m_nodata);
                m_fieldColorMapKey = (m_colorramp, nodata);
            }
            return m_fieldColorMap;
        }

        // Per-cell edge loops carrying their owner cell's color.
        private void SyncFieldEdges(EfdcGridMeshSource source)
        {
            MeshData mesh = m_fieldMesh.Mesh;
            if (mesh?.VertexColors == null)
            {
                m_fieldMesh.SetEdges(null, null);
                return;
            }
            var edges = new List<Vector3d>();
            var edgeColors = new List<Color>();
            foreach ((int start, int count) in source.VertexBlocks)
            {
                for (int v = 0; v < count; v++)
                {
                    int k = start + (v + 1) % count;
                    edges.Add(mesh.Positions[start + v]);
                    edges.Add(mesh.Positions[k]);
                    edgeColors.Add(mesh.VertexColors[start + v]);
                    edgeColors.Add(mesh.VertexColors[k]);
                }
            }
            m_fieldMesh.SetEdges(edges.ToArray(), edgeColors.ToArray());
        }

        // === Scene rendering ===
        // A 3D surface exposes one mesh to the scene, or two when a top face mask splits off
        // the top faces into their own mesh.
        protected MeshLayer SceneTopMesh => m_sceneTopMesh;

        /// <summary>
        /// Layers of this parameter are drawn in the Ahead pass; all others in the layered pass.
        /// </summary>
        public override ScenePass ScenePass => Parameter?.ID == Parameters.STINK_ID
            ? ScenePass.Ahead : ScenePass.Layered;
        public override ZBand ZBand => ZBand.Whole;

        /// <summary>
        /// Returns false when the layer is hidden or has no geometry. Otherwise it renders the body
        /// mesh and, when present, the split-off top mesh.
        /// </summary>
        public override bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
        {
            if (!m_visible)
                return false;

            MeshLayer mesh = SyncSceneMesh();
            bool hasTop = m_sceneTopMesh?.Mesh != null;
            if (mesh == null && !hasTop)
                return false;

            if (mesh != null)
                SceneLayerBridge.Render(ctx, in state, mesh, view);
            if (hasTop)
                SceneLayerBridge.Render(ctx, in state, m_sceneTopMesh, view);
            return true;
        }

        /// <summary>
        /// Builds the scene mesh from the raw vertices, colors and indices. The result is cached
        /// on the inputs, the viewer transform and the clipping, so unchanged frames reuse it.
        /// </summary>
        protected MeshLayer SyncSceneMesh()
        {
            string timingDetail = RenderTiming.Enabled
                ? $"verts={m_vertexts_raw?.Count ?? 0}" : null;
            using var timing = RenderTiming.Begin("Bake.Surface3D", timingDetail);
            if (m_vertexts_raw == null || m_indices == null)
            {
                if (m_viewer != null)
                    Update3D(m_viewer, Time, TimeIdx, null);
            }

            // _toViewer must be current before it goes into the stamp and the vertex projection.
            UpdateTransformations(m_viewer);

            if (m_sceneMesh == null)
                m_sceneMesh = new MeshLayer
                {
                    Name = string.IsNullOrEmpty(Name) ? "Field3D" : Name,
                    ShowVertices = false,
                    ShowEdges = false
                };

            // Empty geometry clears both meshes so nothing stale stays in the scene.
            bool valid = m_vertexts_raw != null && m_vertexts_raw.Count > 0
                         && m_indices != null && m_indices.Length > 0;
            if (!valid)
            {
                m_sceneMesh.SetMesh(null);
                m_sceneTopMesh?.SetMesh(null);
                return null;
            }

            bool quadTopology = SceneIsQuadTopology();

            // Arrays are compared by reference. A fresh Update3D, a new viewer transform, quad
            // layout or clip setting forces new geometry; material changes below do not.
            var stamp = ((object)m_vertexts_raw, (object)m_colors, (object)m_indices, (object)_toViewer, quadTopology,
                LowerClipValue, UpperClipValue, (ClipGroupThreshold, m_k1, m_k2));
            if (!stamp.Equals(m_sceneStamp))
            {
                int count = m_vertexts_raw.Count;
                var positions = new Vector3d[count];
                for (int v = 0; v < count; v++)
                {
                    Point3D p = m_vertexts_raw[v];
                    var (sx, sy) = Cartography.Transform(_toViewer, p.X, p.Y);
                    // Only x and y pass through the viewer transform; z keeps the raw elevation.
                    positions[v] = new Vector3d(sx, sy, p.Z);
                }

                Color[] colors = null;
                // Colors are used only when there is exactly one per vertex; otherwise the mesh
                // has no vertex colors.
                if (m_colors != null && m_colors.Length == count)
                {
                    colors = new Color[count];
                    for (int v = 0; v < count; v++)
                        colors[v] = ToSceneColor(m_colors[v]);
                }

                int[] tris = quadTopology ? TriangulateQuads(m_indices) : m_indices;
                // Normals are built only when the layer uses normals, which SceneLit also requires
                // for lighting.
                Vector3d[] normals = m_usenormals ? BuildVertexNormals(positions, tris) : null;

                bool[] topMask = SceneTopFaceMask();
                if (topMask == null)
                {
                    m_sceneMesh.SetMesh(new MeshData(positions, tris, colors, normals));
                    m_sceneTopMesh?.SetMesh(null);
                }
                else
                {
                    SplitTriangles(tris, topMask, out var bodyTris, out var topTris);
                    m_sceneMesh.SetMesh(new MeshData(positions, bodyTris, colors, normals));
                    m_sceneTopMesh ??= new MeshLayer
                    {
                        Name = (string.IsNullOrEmpty(Name) ? "Field3D" : Name) + "-Top",
                        ShowVertices = false,
                        ShowEdges = false
                    };
                    // The top mesh is cleared when no triangle fell entirely within the mask.
                    m_sceneTopMesh.SetMesh(topTris.Length > 0
                        ? new MeshData(positions, topTris, colors, normals)
                        : null);
                }
                m_sceneStamp = stamp;
            }

            // The material is refreshed every call, so light and specular changes apply without
            // rebuilding geometry.
            bool lit = SceneLit();
            // A material's Specular is read as a percentage: 50 gives 0.5. Without a material, 0.4
            // and shininess 32 are used.
            float specular = m_material != null ? 0.01f * m_material.Specular : 0.4f;
            float shininess = m_material != null ? m_material.Shinines : 32f;
            m_sceneMesh.Material = new MaterialStyle(Color.White, true, lit, 0.2f, 0.7f, specular, shininess,
                true, SceneDepthBias());
            if (m_sceneTopMesh?.Mesh != null)
                m_sceneTopMesh.Material = new MaterialStyle(Color.White, true, lit, 0.2f, 0.7f, specular, shininess,
                    true, SceneTopFaceDepthBias());

            return m_sceneMesh.Mesh != null ? m_sceneMesh : null;
        }

        /// <summary>True when the scene light is on, the mesh carries normals and the layer's
        /// material (if any) allows lighting.</summary>
        private bool SceneLit() => SceneLightOn && m_usenormals && (m_material?.UseMaterial ?? true);

        /// <summary>The scene's light toggle.</summary>
        protected virtual bool SceneLightOn => Light.LightOn;

        /// <summary>Whether the indices are organized as quads (4 per cell).</summary>
        protected virtual bool SceneIsQuadTopology() => false;

        /// <summary>Z bias of the scene mesh: water-surface views, bed views, or neutral.</summary>
        protected int SceneDepthBias() =>
            Type3D == View3DType.SurfaceGradient || Type3D == View3DType.SurfaceShade ? RankWaterSurface
            : Type3D == View3DType.BottomGradient || Type3D == View3DType.BottomShade ? RankBed
            : RankNeutral;

        /// <summary>Per-vertex mask of the top faces to split into their own mesh; null for a
        /// single mesh.</summary>
        protected virtual bool[] SceneTopFaceMask() => null;

        /// <summary>Z bias of <see cref="SceneTopMesh"/>; defaults to the body bias.</summary>
        protected virtual int SceneTopFaceDepthBias() => SceneDepthBias();

        /// <summary>Split of an already-triangulated index array by the per-vertex mask.</summary>
        private static void SplitTriangles(int[] tris, bool[] topMask, out int[] body, out int[] top)
        {
            // A triangle goes to the top list only when all three vertices are inside the mask and
            // flagged; indices past the last full triple are dropped.
            var b = new List<int>(tris.Length);
            var t = new List<int>();
            for (int k = 0; k + 2 < tris.Length; k += 3)
            {
                int a = tris[k], c = tris[k + 1], d = tris[k + 2];
                bool isTop = a < topMask.Length && c < topMask.Length && d < topMask.Length
                             && topMask[a] && topMask[c] && topMask[d];
                var target = isTop ? t : b;
                target.Add(a);
                target.Add(c);
                target.Add(d);
            }
            body = b.ToArray();
            top = t.ToArray();
        }

        // 4 vertices per cell -> two triangles per cell.
        private static int[] TriangulateQuads(int[] quad)
        {
            int cells = quad.Length / 4;
            var tris = new int[cells * 6];
            int t = 0;
            for (int k = 0; k + 3 < quad.Length; k += 4)
            {
                // v0 v1 v2, v0 v2 v3
                tris[t++] = quad[k]; tris[t++] = quad[k + 1]; tris[t++] = quad[k + 2];
                tris[t++] = quad[k]; tris[t++] = quad[k + 2]; tris[t++] = quad[k + 3];
            }
            return tris;
        }

        /// <summary>
        /// Components are expected in 0..1 with W as alpha.
        /// </summary>
        private static Color ToSceneColor(Vector4 c) =>
            Color.FromArgb(ClampByte(c.W), ClampByte(c.X), ClampByte(c.Y), ClampByte(c.Z));

        /// <summary>
        /// For example, 0.5 becomes 128 (127.5 rounds to even), -0.1 clamps to 0 and 1.2 clamps to
        /// 255.
        /// </summary>
        private static int ClampByte(float v) => Math.Max(0, Math.Min(255, (int)Math.Round(v * 255f)));

        /// <summary>
        /// Set the 3D data and color ramp and update the value range.
        /// </summary>
        public void UpdateData3D(float[] data, ColorRamp colorRamp, int[] cellIdx = null)
        {
            if (data == null || data.Length == 0 || m_model == null || m_model.Grid == null || !m_model.Grid.IsReady)
                return;

            eu = data;

            m_min = float.MaxValue;
            m_max = float.MinValue;
            // With a cell subset the scan covers indices 0..cellIdx.Length-1 of data, not the
            // listed cell indices.
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int i = 0; i < nCells; i++)
            {
                if (!float.IsNaN(eu[i]) && !IsSliverCell(i))
                {
                    if (m_min > eu[i]) m_min = eu[i];
                    if (m_max < eu[i]) m_max = eu[i];
                }
            }
            m_colorramp = colorRamp ?? m_colorramp ?? new ColorRamp();

            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);
        }

        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cellList = null)
        {
            Grid grid = m_model.Grid;
            // At least one value per computational cell is needed; shorter or missing data leave
            // the previous geometry as it was.
            if (grid == null || eu == null || eu.Length < grid.LC) return;

            UpdateTransformations(viewer);

            Mesh2D surfaceMesh = grid.SurfaceMesh;
            float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, null, false, false);
            float[] elevb = m_model.Results.GetBottomElevation(time, timeIdx, null, false);
            // Node bed and water surface elevations are computed here from depth, bed elevation
            // and HOFF; InterpolateCorners and FlatShading then read them from the mesh.
            surfaceMesh.ComputeNodeElevations(depth, elevb, m_model.HOFF);

            if (Type3D == View3DType.BottomShade || Type3D == View3DType.SurfaceShade)
                FlatShading(viewer, time, timeIdx, data);
            else
                InterpolateCorners(viewer, time, timeIdx, data);
        }

        /// <summary>
        /// Builds a shared-node surface: each node's value is the average of the plotted cells
        /// around it, and each cell becomes two triangles over its four nodes. This yields a smooth
        /// color gradient across cells.
        /// </summary>
        public void InterpolateCorners(Viewer viewer, double time, int timeIdx, object data = null)
        {
            if (viewer != null)
                m_viewer = viewer;

            Grid grid = m_model.Grid;
            Mesh2D surfaceMesh = grid.SurfaceMesh;
            Node2D[] nodes = surfaceMesh.Nodes;
            int nodeCount = surfaceMesh.NodeCount;
            float[] elevb = surfaceMesh.NodeBedZ;
            float[] elevw = surfaceMesh.NodeWselZ;

            var indices = new List<int>();
            int[] counter = new int[nodeCount];
            float[] totalValue = new float[nodeCount];

            { int C = grid.Cells.Count;
            for (int i = 0; i < C; ++i)
            {
                Cell cell = grid.Cells[i];
                if (cell == null || !cell.IsPlotted)
                    continue;
                int ic = cell.Col - 1;
                int jc = cell.Row - 1;

                // Columns and rows are converted to 0-based and limited to the clipping window
                // m_i1..m_i2, m_j1..m_j2.
                if (ic < m_i1 || ic > m_i2 || jc < m_j1 || jc > m_j2)
                    continue;

                int n1 = cell.NodeIds[0], n2 = cell.NodeIds[1], n3 = cell.NodeIds[2], n4 = cell.NodeIds[3];
                var nodeIds = new[] { n1, n2, n3, n4 };
                for (int k = 0; k < 4; k++)
                {
                    int n = nodeIds[k];
                    // Negative node ids take no part in the averaging. For example, a node shared
                    // by cells valued 2 and 4 gets 3.
                    if (n >= 0)
                    {
                        totalValue[n] += eu[i];
                        counter[n]++;
                    }
                }

                // Split the cell along the diagonal with the smaller bed elevation difference.
                if (System.Math.Abs(elevb[n3] - elevb[n1]) > System.Math.Abs(elevb[n4] - elevb[n2]))
                {
                    indices.AddRange(new[] { n4, n3, n2 });
                    indices.AddRange(new[] { n2, n1, n4 });
                }
                else
                {
                    indices.AddRange(new[] { n3, n2, n1 });
                    indices.AddRange(new[] { n1, n4, n3 });
                }
            } }

            // The first pass places every node on the bed; the second pass overwrites each
            // position with the z for the view type.
            var vertices = new List<Vector3>(nodeCount);
            m_vertexts_raw = new List<Point3D>(nodeCount);
            m_vertext_values = new List<float>(nodeCount);

            for (int i = 0; i < nodeCount; i++)
            {
                float x = (float)nodes[i].X;
                float y = (float)nodes[i].Y;
                m_vertexts_raw.Add(new Point3D(x, y, elevb[i]));
                if (m_viewer != null)
                {
                    Vector3 pos = new Vector3(x, y, elevb[i]);
                    vertices.Add(m_viewer.Forward(pos, this._toViewer));
                }
            }

            for (int i = 0; i < nodeCount; i++)
            {
                if (counter[i] > 0)
                    totalValue[i] /= counter[i];
                else
                    totalValue[i] = float.NaN;

                // Bed views sit on the bed, water-surface views on the water surface;
                // otherwise the node value itself is the elevation.
                float zCoord;
                switch (Type3D)
                {
                    case View3DType.BottomGradient:
                    case View3DType.BottomShade: zCoord = elevb[i]; break;
                    case View3DType.SurfaceGradient:
                    case View3DType.SurfaceShade: zCoord = elevw[i]; break;
                    default: zCoord = totalValue[i]; break;
                }
                // ZOffset is applied after choosing the base elevation, so it shifts the whole
                // surface.
                Vector3 vertext = new Vector3((float)nodes[i].X, (float)nodes[i].Y, zCoord + ZOffset);
                m_vertexts_raw[i] = new Point3D(nodes[i].X, nodes[i].Y, zCoord + ZOffset);
                if (m_viewer != null)
                {
                    vertices[i] = m_viewer.Forward(vertext, this._toViewer);
                }
            }

            if (vertices.Count > 0)
                m_vertices = vertices.ToArray();

            // Without a ramp, m_colors keeps its previous contents.
            if (m_colorramp != null)
            {
                var colors = new Vector4[nodeCount];
                for (int i = 0; i < nodeCount; i++)
                {
                    m_vertext_values.Add(!float.IsNaN(totalValue[i]) ? totalValue[i] : -999f);
                    colors[i] = !float.IsNaN(totalValue[i])
                        ? m_colorramp.GetColor(totalValue[i])
                        : m_colorramp.GetColor2(m_nodata);
                }
                m_colors = colors;
            }

            m_indices = indices.ToArray();
        }


        /// <summary>
        /// Gives each cell four vertices of its own, so a cell has one uniform color with no
        /// blending into its neighbors; triangles index these private vertices, not shared nodes.
        /// </summary>
        public void FlatShading(Viewer viewer, double time, int timeIdx, object data = null)
        {
            if (viewer != null)
                m_viewer = viewer;

            Grid grid = m_model.Grid;
            Mesh2D surfaceMesh = grid.SurfaceMesh;
            Node2D[] nodes = surfaceMesh.Nodes;
            float[] elevb = surfaceMesh.NodeBedZ;
             float[] elevw = surfaceMesh.NodeWselZ;

            // Bed views sit on the bed, water-surface views on the water surface.
            bool openDomain = Type3D == View3DType.BottomShade || Type3D == View3DType.BottomGradient;
            // Bed views sit on the bed elevation; all other types sit on the water surface.
            float[] floorElev = openDomain ? elevb : elevw;

            int C = grid.Cells.Count;
            var vertices = new List<Vector3>();
            var colors = new List<Vector4>();
            var indices = new List<int>();
            int[] idx = new int[4];
            int j = 0;
            m_vertexts_raw = new List<Point3D>();
            m_vertext_values = new List<float>();

            for (int i = 0; i < C; i++)
            {
                Cell cell = grid.Cells[i];
                if (cell == null || !cell.IsPlotted)
                    continue;
                Vector4 color;
                if (!float.IsNaN(eu[i]))
                    color = m_colorramp.GetColor(eu[i]);
                else
                    color = m_colorramp.GetColor2(m_nodata);

                // With a transparent missing color, NaN cells are left out of the geometry
                // entirely instead of being drawn transparent.
                if (ColorRamp.MissingColor == Color.Transparent && float.IsNaN(eu[i])) continue;

                int ic = cell.Col - 1;
                int jc = cell.Row - 1;

                if (ic < m_i1 || ic > m_i2 || jc < m_j1 || jc > m_j2)
                    continue;

                int[] nodeIds = cell.NodeIds;
                for (int k = 0; k < 4; k++)
                {
                    // Vertex indices run on across cells: the first kept cell uses 0..3, the next
                    // 4..7, and so on.
                    idx[k] = j++;
                    int n = nodeIds[k];
                    float x = (float)nodes[n].X;
                    float y = (float)nodes[n].Y;
                    float z = floorElev[n] + ZOffset;
                    Vector3 pos = new Vector3(x, y, z);
                    m_vertexts_raw.Add(new Point3D(x, y, z));
                    m_vertext_values.Add(eu[i]);
                    if (m_viewer != null)
                    {
                        vertices.Add(m_viewer.Forward(pos, this._toViewer));
                    }
                    colors.Add(color);
                }

                // Split the cell along the diagonal with the smaller bed elevation difference.
                int n0 = nodeIds[0], n1 = nodeIds[1], n2 = nodeIds[2], n3 = nodeIds[3];
                // The diagonal test uses bed elevations even when the surface sits on the water.
                if (System.Math.Abs(elevb[n2] - elevb[n0]) > System.Math.Abs(elevb[n3] - elevb[n1]))
                {
                    indices.AddRange(new[] { idx[3], idx[2], idx[1] });
                    indices.AddRange(new[] { idx[1], idx[0], idx[3] });
                }
                else
                {
                    indices.AddRange(new[] { idx[2], idx[1], idx[0] });
                    indices.AddRange(new[] { idx[0], idx[3], idx[2] });
                }
            }

            if (vertices.Count > 0)
                m_vertices = vertices.ToArray();
            m_colors = colors.ToArray();
            m_indices = indices.ToArray();
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            // Follow-up work runs only when the properties dialog reports a change.
            if (LayerSettingsEditor.Current.EditProperties(this, Manager.Parent))
            {
                UpdateColorBar();
                // If contouring was switched on in the dialog and no contour exists yet, one is
                // built. Non-interpolated corner values are computed first in that case.
                if (m_showContour && m_contour == null)
                {
                    if (!m_interp)
                        m_values = m_model.Grid.GetCornerValues(eu, false);
                    m_contour = NewContour();
                    m_contour.IsReverse = m_colorramp.IsReverse;
                }
                IsUserChanged = true;
                // Re-fits the ramp to the remembered view region when auto-scaling is on, then
                // reloads data through the manager.
                AutoScaleView();
                m_manager.RefreshData();
                OnPropertiesChanged(sender, e);
            }
        }

        public void AutoScaleView()
        {
            if (m_autoScaleView && m_view != null)
            {
                SetViewColorRange(m_view);
            }
        }

        public void ExportDataClick(object sender, EventArgs e)
        {
            bool succ = false;
            try
            {
                SaveFileDialog saveDialog = new SaveFileDialog
                {
                        Title = "Save Data File",
                        Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|Tecplot Files|*.plt|Shapefile (*.shp)|*.shp|KML Files (*.kmz,*.kml)|*.kmz;*.kml|GeoTIFF Raster (*.tif)|*.tif",
                        FilterIndex = 1,
                        InitialDirectory = FolderSettings.GetWorkingFolder("")
                };
                if (saveDialog.ShowDialog(this.Manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveDialog.FileName));

                    // FilterIndex is 1-based and follows the order of the filter string; success
                    // is reported only when the chosen exporter returns true.
                    switch (saveDialog.FilterIndex)
                    {
                        case 1:
                            succ = ExportXYZFile(saveDialog.FileName);
                            break;
                        case 2:
                            succ = ExportTecplot(saveDialog.FileName);
                            break;
                        case 3:// Shapefile (*.shp)
                            // EE_Volume layers refuse the shapefile, KML and GeoTIFF formats.
                            if (this is EE_Volume)
                            {
                                DialogService.Show("Not avaiable for this layer in 3DView!");
                                break;
                            }
                            succ = ExportShapefile(saveDialog.FileName, eu);
                            break;
                        case 4:
                            if (this is EE_Volume)
                            {
                                DialogService.Show("Not avaiable for this layer in 3DView!");
                                break;
                            }
                            // KML export needs corner values, so non-interpolated ones are
                            // computed if interpolation is off.
                            if (!m_interp)
                                m_values = m_model.Grid.GetCornerValues(eu, false);
                            succ = ExportKML(saveDialog.FileName, eu, m_values, m_contour, m_showContour, ContourStyle);
                            break;
                        case 5:
                            if (this is EE_Volume)
                            {
                                DialogService.Show("Not avaiable for this layer in 3DView!");
                                break;
                            }
                            succ = ExportGeoTiffFile(saveDialog.FileName);
                            break;
                    }
                    if (succ)
                    {
                        DialogService.Show(
                            "Exported successfully to " + Path.GetDirectoryName(saveDialog.FileName));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the dialog or export is shown to the user instead of being
                // rethrown.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool ExportGeoTiffFile(string filename)
        {
            double defaultSize = DefaultRasterCellSize();
            // In a CRS the cell size is asked for in degrees and shown with general format;
            // otherwise in model units with three decimals.
            bool geographic = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.CRS;
            string units = geographic ? "degrees" : "model units";
            string prompt = "Raster cell size (" + units + "):";
            string defaultText = geographic ? defaultSize.ToString("G6") : defaultSize.ToString("F3");
            InputBoxResult input = InputBox.Show(prompt, "Export GeoTIFF", defaultText);
            if (input.ReturnCode != DialogResult.OK) return false;
            // Non-numeric or non-positive sizes are rejected before exporting.
            if (!double.TryParse(input.Text, out defaultSize) || defaultSize <= 0)
            {
                DialogService.Show("Invalid cell size.");
                return false;
            }
            return ExportGeoTiff(filename, eu, defaultSize);
        }

        public bool ExportXYZFile(string filename)
        {
            try
            {
                using var fs = new StreamWriter(filename);
                string format;
                string ext = Path.GetExtension(filename);
                // Files not ending in .dat get one "x y value" line per cell in list order. In a
                // CRS, coordinates are written to 5 decimals, otherwise 3; values always to 4.
                if (ext.ToLower() != ".dat")
                {
                    format = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.CRS ? "{0:F5}\t{1:F5}\t{2:F4}" : "{0:F3}\t{1:F3}\t{2:F4}";
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        double x = m_model.Grid.Cells[i].Xc;
                        double y = m_model.Grid.Cells[i].Yc;
                        fs.WriteLine(format, x, y, eu[i]);
                    }
                }
                else
                {
                    // The .dat form writes a header and then walks the I/J index range, writing
                    // column, row, center and value for each existing cell.
                    format = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.CRS ? "{0}\t{1}\t{2:F5}\t{3:F5}\t{4:F4}" : "{0}\t{1}\t{2:F3}\t{3:F3}\t{4:F4}";
                    fs.WriteLine("*\tI\tJ\tXc\tYc\tValue");
                    for (int i = 0; i < m_model.Grid.IC; ++i)
                        for (int j = 0; j < m_model.Grid.JC; ++j)
                        {
                            var cell = m_model.Grid.Cell(i, j);
                            if (cell == null) continue;
                            fs.WriteLine(format, cell.Col, cell.Row, cell.Xc, cell.Yc, eu[cell.ID - 1]);
                        }
                }
            }
            catch (Exception ex)
            {
                // Write errors are shown through the shared file error dialog, and the export
                // returns false.
                CommonLib.ShowReadWriteFileError(filename, ex);
                return false;
            }

            return true;
        }

        public bool ExportTecplot(string filename)
        {

            // The export is delegated to the settings editor with the whole model; the file name
            // chosen in the dialog is not passed on.
            return LayerSettingsEditor.Current.ExportTecplot(m_model, Manager.Parent);
        }

        public void ShowColorBarClick(object sender, EventArgs e)
        {
            if (m_manager != null && m_manager.Control != null)
            {
                string name = NameWithUnits;
                bool usc = m_model.Units == UnitSystem.US || !string.IsNullOrEmpty(DisplayUnitAbbr);
                Units effective = GetEffectiveDisplayUnits();
                // With a contour shown, the bar is created with the contour's label format, fill
                // and minor increment; otherwise with the layer's Format and no fill.
                if (m_showContour && m_contour != null)
                {
                    int fillColor = 0;
                    if (m_contour.FillColor)
                        fillColor = 1;
                    if (m_colorbar == null)
                    {
                        m_colorbar = new ColorBar(m_manager.Control, usc, m_colorramp, "", name, effective, m_contour.LabelFormat,
                            fillColor, m_contour.MinorInc);
                        m_colorbar.SettingsRequested += OpenContourSettingsFromColorBar;
                    }
                    else
                        m_colorbar.Visible = true;
                    ApplyDisplayUnitLabels();
                    // After creation or re-showing, the bar's labels follow the display unit
                    // override, and the bar is re-anchored to its host.
                    m_colorbar.LocateAnchor();
                }
                else
                {
                    if (m_colorbar == null)
                    {
                        m_colorbar = new ColorBar(this.m_manager.Control, usc, m_colorramp, "", name, effective, this.Format,
                            0, 0);
                        m_colorbar.SettingsRequested += OpenContourSettingsFromColorBar;
                    }
                    else
                        m_colorbar.Visible = true;
                    ApplyDisplayUnitLabels();
                    m_colorbar.LocateAnchor();
                }
            }
        }

        public void CombineLayerClick(object sender, EventArgs e)
        {
            if (m_manager == null || m_manager.Control == null)
                return;
            if (LayerSettingsEditor.Current.CombineLayers(m_manager, this, Manager.Parent))
                m_manager.Control.Invalidate();
        }

        public void AggregateLayerClick(object sender, EventArgs e)
        {
            if (m_manager == null || m_manager.Control == null)
                return;
            if (LayerSettingsEditor.Current.AggregateOverTime(m_manager, this, this.TimeArray, Manager.Parent))
                m_manager.Control.Invalidate();
        }

        public void InterpolateLayerClick(object sender, EventArgs e)
        {
            if (m_manager == null || m_manager.Control == null)
                return;
            if (LayerSettingsEditor.Current.InterpolateData(this, m_manager, Manager.Parent))
            {
                ClearDisplayList();
                m_manager.Control.Invalidate();
            }
        }

        /// <summary>
        /// Items depend on the layer state: clipping only in 3D, zoom and time aggregation only in
        /// 2D (aggregation also not for fixed layers), and interpolation only for the parameters
        /// listed below.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            AddMenuItem("Properties ...", ChangePropertiesClick);
            AddMenuItem("Edit ...", ModifyDataClick);
            if (IsView3D)
                AddMenuItem("Clipping/Blanking ...", ClippingClick);
            AddMenuItem("Show Color Bar", ShowColorBarClick);

            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            AddMenuItem("Combine with ...", CombineLayerClick);
            if (!FixedLayer && !m_isView3D)
                AddMenuItem("Time Aggregate ...", AggregateLayerClick);

            // Parameters that can always be interpolated from data.
            Parameters[] interpolatable =
            [
                Parameters.SALINITY,
                Parameters.WS_ELEVATION,
                Parameters.STINK_ID,
                Parameters.FLOW_VEL_X
            ];
            // Parameters that can only be interpolated at the initial time.
            Parameters[] interpolatableAtStart =
            [
                Parameters.SSC_MASS,
                Parameters.BOTTOM_CHANGE,
                Parameters.HEAVY_METALS_AIR,
                Parameters.HEAVY_METALS_BURIED,
                Parameters.HEAVY_METALS_KPART_BIOTA,
                Parameters.WaterQuality,
                Parameters.DIFFUSIVITY,
                Parameters.WQ_DOX,
                Parameters.CBOD,
                Parameters.TOTAL_BACKGROUND_LOAD,
                Parameters.TKN_BACKGROUND_LOAD,
                Parameters.WaterElevation
            ];
            Parameters[] interpolatable18xx =
            [
                Parameters.STRUCTURES_QWD,
                Parameters.HEAVY_METAL_CH13,
                Parameters.HEAVY_METAL_LIP13,
                Parameters.HEAVY_METAL_CH37
            ];
            if (m_par != null)
            {
                // Parameter ids 2201-2243 always qualify for interpolation.
                int id = (int)m_par.ID;
                // Engineering parameters 2201-2243.
                bool interpolatableEng = id >= 2201 && id <= 2243;
                // Interpolation is offered at any time for the listed and engineering parameters.
                // The start-only list and ids 1701-1721 qualify only at time 0.
                if (interpolatable.Contains(m_par.ID)
                    || interpolatable18xx.Contains(m_par.ID)
                    || interpolatableEng
                    || (Time == 0 && (interpolatableAtStart.Contains(m_par.ID) || (id > 1700 && id <= 1721))))
                {
                    AddMenuItem("Interpolate from Data ...", InterpolateLayerClick);
                }
            }

            AddMenuItem("Export to ...", ExportDataClick);
            AddMenuItem("-", null);
            AddMenuItem("Remove", RemoveLayerClick);

            return m_menu;
        }

        /// <summary>
        /// After the clipping dialog confirms a change, the 3D geometry is rebuilt so the new
        /// window m_i1..m_j2 applies.
        /// </summary>
        public virtual void ClippingClick(object sender, EventArgs e)
        {
            if (LayerSettingsEditor.Current.EditClipping(this, false, Manager?.Parent))
                Update3D(m_viewer, Time, TimeIdx, null);
        }

        public override void RemoveLayerClick(object sender, EventArgs e)
        {
            // The color bar is hidden before removal so it does not stay on the map.
            if (m_colorbar != null)
                m_colorbar.Visible = false;
            base.RemoveLayerClick(sender, e);
        }

        /// <summary>
        /// Binds the selected cell's row into the control's table. Clearing the handlers first
        /// leaves PropertiesUpdate as the only Update handler.
        /// </summary>
        public void Properties(EvralixControl control, object obj)
        {
            if (control == null || !(obj is Cell))
                return;

            m_cell = (Cell)obj;
            var cellTable = (DataGridView)control.Data;

            m_EditCell.BindCell(cellTable, m_cell, this, m_model, eu);
            control.Source = cellTable;
            control.ClearHandler();
            control.Update += PropertiesUpdate;
            control.Button.Enabled = true;
        }

        /// <summary>
        /// Edits are written into eu. Update2DH then runs on eu itself to recompute the range,
        /// corner values and contour, and the view range is re-fitted before the manager reloads.
        /// </summary>
        public void PropertiesUpdate(object sender, System.EventArgs e)
        {
            if (sender is EvralixControl)
            {
                var cellTable = (DataGridView)((EvralixControl)sender).Data;
                m_EditCell.UpdateCell(cellTable, m_cell, m_par.ID, m_model, eu, this);
                Update2DH(eu);
                AutoScaleView();

                m_manager.UpdateData();
            }
        }

        /// <summary>
        /// The color bar is unhosted only on an explicit dispose; the disposed flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (m_colorbar != null)
                        ColorBarHost.Unhost(m_colorbar);
                    m_values = null;
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The cell's value, converted to the layer's display unit when one is set.
        /// </summary>
        public float GetCellValue(Cell cell)
        {
            if (cell == null)
                return 0;
            float raw = eu[cell.ID - 1];
            var effective = GetEffectiveDisplayUnits();
            var model = m_par?.ModelUnits;
            if (effective == null || model == null || effective == model) return raw;
            return (float)Units.Convert(raw, model, effective);
        }

        /// <summary>Scales and offsets the value of a cell.</summary>
        public void UpdateCellValue(Cell cell, float scale, float offset)
        {
            if (cell == null)
                return;

            // The scale and offset are applied through the cell editor, which writes into eu.
            m_EditCell.UpdateCellValue(
                cell, scale, offset, m_par.ID,
                m_model, this, eu);
        }

        /// <summary>Write Ini File</summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            // Base settings come first, then the range, flags, ramp and, when present, the contour
            // and color bar sections.
            base.WriteIniFile(fo, Section);

            fo.WriteLine("Min={0}", m_min);
            fo.WriteLine("Max={0}", m_max);
            fo.WriteLine("Interp={0}", m_interp);
            fo.WriteLine("AutoScaleView={0}", m_autoScaleView);
            fo.WriteLine("ShowContour={0}", m_showContour);
            fo.WriteLine("ZOffset={0}", ZOffset);
            ContourRampSync.WriteIniFile(fo, m_colorramp);
            if (m_contour != null)
            {
                ContourIniSerializer.WriteIniFile(fo, Section + "_Contour", m_contour, ContourStyle);
            }
            if (m_colorbar != null)
            {
                fo.WriteLine("ColorBar={0}", "true");
                ColorBarHost.WriteControl(fo, "Colorbar", m_colorbar);
                m_colorbar.WriteIniFile(fo, Section + "_Colorbar");
            }
        }

        public override void WriteIniFile(IniFile fi, string Section)
        {
            // The range is not stored here, and the contour's ramp goes into the contour section.
            // The base settings are written last.
            fi.WriteBoolean(Section, "Interp", m_interp);
            fi.WriteBoolean(Section, "AutoScaleView", m_autoScaleView);
            fi.WriteBoolean(Section, "ShowContour", m_showContour);
            if (m_contour != null)
            {
                ContourIniSerializer.WriteIniFile(fi, Section + "_Contour", m_contour, ContourStyle);
                ContourRampSync.WriteIniFile(fi, Section + "_Contour", m_colorramp);
            }
            // The color bar is only persisted while the contour is shown.
            if (m_showContour && m_colorbar != null)
            {
                ColorBarHost.WriteControl(fi, Section, "Colorbar.CTL", m_colorbar);
                m_colorbar.WriteIniFile(fi, Section + "_Colorbar", "");
            }
            base.WriteIniFile(fi, Section);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Interpolation is read first so corner values can be rebuilt from the current eu
            // before the rest loads.
            m_interp = fi.ReadBoolean(Section, "Interp", false);
            m_autoScaleView = fi.ReadBoolean(Section, "AutoScaleView", false);
            if (m_interp)
            {
                m_ready = false;
                m_values = m_model.Grid.GetCornerValues(eu, true);
                m_ready = true;
            }

            base.ReadIniFile(fi, Section);
            bool cb = fi.ReadBoolean(Section, "ColorBar", false);

            // A color bar saved as shown is recreated with the default "F2" format when none
            // exists yet and a host control is available.
            if (cb && m_colorbar == null && m_manager != null && m_manager.Control != null)
            {
                bool usc = m_model.Units == UnitSystem.US || !string.IsNullOrEmpty(DisplayUnitAbbr);
                Units effective = GetEffectiveDisplayUnits();
                string name = NameWithUnits;

                m_colorbar = new ColorBar(m_manager.Control, usc, m_colorramp, "", name, effective, "F2",
                                            0, 0);
                m_colorbar.SettingsRequested += OpenContourSettingsFromColorBar;
                ApplyDisplayUnitLabels();
            }

            m_showContour = fi.ReadBoolean(Section, "ShowContour", false);
            ZOffset = fi.ReadFloat(Section, "ZOffset", 0);
            // The ramp is read from the layer section first. When the contour is shown, it is read
            // again below from the contour section, which takes precedence.
            m_colorramp = ContourRampSync.ReadIniFile(fi, Section, m_colorramp);

            // A contour is created whenever one was saved, even if it is hidden, so its settings
            // survive the next save.
            if (m_showContour || ContourIniSerializer.HasSection(fi, Section + "_Contour"))
            {
                if (m_contour == null)
                    m_contour = NewContour();
                ContourIniSerializer.ReadIniFile(fi, Section + "_Contour", m_contour, ContourStyle);
            }

            if (m_showContour)
            {
                m_colorramp = ContourRampSync.ReadIniFile(fi, Section + "_Contour", m_colorramp);
                UpdateColorBar();
            }

            if (m_colorbar != null)
            {
                ColorBarHost.ReadControl(fi, m_colorbar, Section, "Colorbar.CTL");
                m_colorbar.ReadIniFile(fi, Section + "_Colorbar", "", false);
                if (m_colorbar.Visible)
                    m_colorbar.Invalidate();
            }

            // Interpolation on selects the gradient 3D types and off selects the shade types,
            // keeping Type3D consistent with m_interp.
            if (m_interp)
            {
                // Match the 3D view type to the interpolation setting.
                if (Type3D == View3DType.BottomShade)
                    Type3D = View3DType.BottomGradient;
                else if (Type3D == View3DType.SurfaceShade)
                    Type3D = View3DType.SurfaceGradient;
            }
            else
            {
                if (Type3D == View3DType.SurfaceGradient)
                    Type3D = View3DType.SurfaceShade;
                else if (Type3D == View3DType.BottomGradient)
                    Type3D = View3DType.BottomShade;
            }

            // Redraws once after every setting is applied.
            ReDraw();
        }

        #region IFieldLayer Members

        string IFieldLayer.Name
        {
            get { return Name; }
            set { Name = value; }
        }


        LabelList IFieldLayer.Labels
        {
            get { return Labels; }
            set { Labels = value; }
        }
        #endregion

        /// <summary>
        /// Value-equal record of the color bar's inputs. Reference members compare through Equals,
        /// and a changed field makes SyncColorBar rebuild the bar.
        /// </summary>
        private readonly record struct ColorBarState(
            object Contour, bool FillColor, string LabelFormat, float MinorInc, float MajorInc,
            bool LabelWithMajor, bool LabelWithMinor, object Ramp, float RampMin, float RampMax,
            bool RampReverse, bool ShowContour, bool USC, string Text, string UnitAbbr,
            bool HasOverride, object DisplayUnits);
    }
}
