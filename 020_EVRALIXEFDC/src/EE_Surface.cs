/*
 * Shows one value per grid cell as a coloured layer, either as flat 2D shading and gradients
 * recorded in OpenGL display lists or as a triangulated 3D surface held in vertex buffers. Values
 * arrive through the constructor, Update2DH, Update2DV or UpdateData3D, which store them in hy,
 * find the range of valid values and push it to the colour ramp when the ramp is automatic. Draw
 * then calls DrawShade or DrawGradient, which record a display list only while m_gl_id is not
 * positive and otherwise replay it through CallDisplayList. For 3D, Update3D first makes sure the
 * grid's vertex map and index exist, then FlatShading or InterpolateCorners fill the vertex,
 * colour, normal and index arrays. Contours, the colour bar, the context-menu actions, export and
 * ini persistence all share hy, the per-cell corner values in m_values and m_colorramp.
 */
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics.Controls;
using static EVRALIX.Common.CommonLib;
using static EVRALIX.EFDC.EE_Map2D;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Layer that serves both the 2D map and the 3D view, depending on IsView3D and Type3D; the
    /// export menu refuses three formats when the instance is an EE_Volume.
    /// </summary>
    public class EE_Surface : EFDC_Layer, IDisposable
    {
        /// <summary>
        /// Copy of m_min taken at the end of Update2DH and Update2DV; setting Min does not change
        /// it, so MinVal keeps the data minimum of the last update.
        /// </summary>
        protected float hw;
        /// <summary>
        /// Copy of m_max taken at the end of Update2DH and Update2DV; setting Max does not change
        /// it, so MaxVal keeps the data maximum of the last update.
        /// </summary>
        protected float hx;
        public EE_Contour Contour => m_contour;

        public float MinVal => hw;

        public float MaxVal => hx;

        /// <summary>
        /// Passed as lineWidth to DrawShade and DrawGradient; when it is positive and the ramp
        /// opacity is 255, each cell is drawn a second time in mode 1 at this GL line width.
        /// </summary>
        protected float m_overlap = 1;

        /// <summary>
        /// Range of the valid (non-NaN) values from the last update; both become 0 when no value
        /// qualifies and NaN when Update2DH gets no usable data.
        /// </summary>
        protected float m_min, m_max;
        /// <summary>
        /// Range over the cells whose centres lie inside the view rectangle, computed by
        /// SetViewColorRange; it falls back to m_min/m_max when no cell qualifies.
        /// </summary>
        protected float m_minView, m_maxView;
        /// <summary>
        /// One value per entry of Grid.Cells, in the same order, so a cell's value is hy[cell.ID -
        /// 1]; NaN marks a cell without data.
        /// </summary>
        protected float[] hy;
        /// <summary>
        /// Four corner values per cell from Grid.GetCornerValues, indexed [cell][corner];
        /// DrawGradient, the contours and KML export read them.
        /// </summary>
        protected float[][] m_values;
        /// <summary>
        /// Set once data has been loaded; DrawShade, DrawGrid and DrawGradient return at once while
        /// it is false.
        /// </summary>
        protected bool m_ready;

        protected bool m_interp = false;
        /// <summary>
        /// Added to the Z of every 3D vertex built by InterpolateCorners and FlatShading.
        /// </summary>
        protected float m_zoffset = 0;        
        protected bool m_showContour = false;
        protected bool m_autoScaleView = false;
        protected EE_Contour m_contour = null;
        /// <summary>
        /// Last rectangle passed to SetViewColorRange as x1, y1, x2, y2; AutoScaleView replays it,
        /// and until it is first set it is all zeros.
        /// </summary>
        private double[] m_view = new double[4];
        /// <summary>
        /// Becomes true after the first UpdatedMacrophyteSymbol call uploads the symbol polylines;
        /// later calls skip the upload.
        /// </summary>
        protected bool m_readyVBO = false;

        public int[] InLayers;
        /// <summary>
        /// Filled by the last 3D build with one value per vertex: averaged cell values (-999 where
        /// no cell contributed) in InterpolateCorners, or the owning cell's value repeated for its
        /// four vertices in FlatShading.
        /// </summary>
        public List<float> m_vertext_values;
        /// <summary>
        /// Untransformed vertex positions of the last 3D build, Z including ZOffset, in the same
        /// order as m_vertext_values.
        /// </summary>
        public List<Point3D> m_vertexts_raw;

        /// <summary>
        /// Bare constructor that only sets the layer type; no model, parameter or data is attached.
        /// </summary>
        public EE_Surface(int id)
            : base(id)
        {
            m_type = LayerType.E3DSurface;
        }
        /// <summary>
        /// Any Type3D other than View2D turns on the 3D flag; data given for one of the four
        /// surface/bottom types goes to UpdateData3D with the current ColorRamp, and any other data
        /// goes to Update2DH.
        /// </summary>
        public EE_Surface(int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, float[] data,
            bool interp, EVRALIX.EFDC.Parameter.View3DType type3D, int[] cellIdx=null) : base(id, model, par)
        {
            m_type = LayerType.E3DSurface;
            if (type3D != EVRALIX.EFDC.Parameter.View3DType.View2D) IsView3D = true;
            Type3D = type3D; 

            m_model = model;
            m_par = par;

            m_group = par.Group;
            if (m_par != null)
            {
                Name = m_par.Name;
                m_units = m_par.DisplayUnits;
            }

            m_interp = interp;
            UpdateCoordSys();

            if (data != null)
            {
                if (Type3D == EVRALIX.EFDC.Parameter.View3DType.SurfaceShade || Type3D == EVRALIX.EFDC.Parameter.View3DType.SurfaceGradient ||
                    Type3D == EVRALIX.EFDC.Parameter.View3DType.BottomShade || Type3D == EVRALIX.EFDC.Parameter.View3DType.BottomGradient)
                    UpdateData3D(data, ColorRamp, cellIdx);
                else Update2DH(data);
            }
            // The menu is built last because its entries depend on IsView3D, m_par and Time, which
            // are set above.
            InitContexMenu();
        }
        /// <summary>
        /// Reading outside hy, or with no data, gives NaN instead of throwing; writing outside the
        /// array is silently ignored.
        /// </summary>
        public float this[int i]
        {
            get { return (hy == null || i < 0 || i >= hy.Length) ? float.NaN : hy[i]; }
            set
            {
                if (hy != null && i >= 0 && i < hy.Length) hy[i] = value;
            }
        }
        /// <summary>
        /// Returns the cell centre with its value as Z, or null when the model, grid or data is
        /// missing or i is beyond either the cell list or hy.
        /// </summary>
        public Point3D Point3D(int i)
        {
            if (m_model == null || m_model.Grid == null || hy == null || i < 0 || i >= m_model.Grid.Cells.Count || i >= hy.Length)
                return null;
            Cell cell = m_model.Grid.Cells[i];
            return new Point3D(cell.Xc, cell.Yc, hy[i]);
        }
        /// <summary>
        /// The getter returns the live array, not a copy. The setter copies hy.Length elements into
        /// the existing array and allocates one only when hy is null, so the length stays that of
        /// the first array assigned and value must be at least that long. It does not recompute the
        /// range or clear the display list.
        /// </summary>
        public float[] Data
        {
            get { return hy; }
            set
            {
                if (value == null) hy = null;
                else
                {
                    if (hy == null) hy = new float[value.Length];
                    for (int i = 0; i < hy.Length; i++) hy[i] = value[i];
                }    
                var e = new AnnimationEventArgs
                {
                    TimeStep = (int)Time,
                    Time = DateTime.Now
                };
            }
        }
        public bool IsInterpolated
        {
            get { return m_interp; }
            set
            {
                // Only a real change does work; both directions clear the display list so the next
                // Draw rebuilds with DrawGradient or DrawShade.
                if (m_interp != value)
                {
                    m_interp = value;
                    if (m_interp)
                    {
                        // m_ready is false while the corner values are rebuilt, so the draw
                        // methods skip until m_values is consistent with hy.
                        m_ready = false;
                        m_values = m_model.Grid.GetCornerValues(hy);
                        m_ready = true;
                    }
                    ClearDisplayList();
                }
            }
        }
        public bool IsShowContour
        {
            get { return m_showContour; }
            // Showing or hiding the contours also shows or hides an existing colour bar.
            set
            {
                m_showContour = value;
                if (m_colorbar != null)
                {
                    m_colorbar.Visible = value;
                }
            }
        }
        public bool IsAutoScaleView
        {
            get { return m_autoScaleView; }
            set
            {
                m_autoScaleView = value;
            }
        }
        public float Overlap
        {
            get { return m_overlap; }
            set
            {
                // No redraw is triggered; the new width takes effect the next time a display list
                // is recorded.
                m_overlap = value;                
            }
        }
        public float ZOffset
        {
            get { return m_zoffset; }
            set
            {
                // No geometry is rebuilt here; the offset is applied at the next Update3D.
                m_zoffset = value;
            }
        }
        public float Min
        {
            get { return m_min; }
            set
            {
                // Only the stored limit changes and the list is cleared; the colours come from
                // m_colorramp, whose limits are left as they are.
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
        public Model Model
        {
            get { return m_model; }
            set
            {
                // Work is done only when a different model is set: the grid statistics are
                // computed if missing, then the grid extents become the layer bounds in X, Y and
                // Z.
                if (m_model != value)
                {
                    m_model = value;
                    var grid = m_model.Grid;
                    if (grid.Stats == null) grid.GridStatistics();
                    m_bounds.SetLimX(grid.Xmin, grid.Xmax);
                    m_bounds.SetLimY(grid.Ymin, grid.Ymax);
                    m_bounds.SetLimZ(grid.Zmin, grid.Zmax);
                }
            }
        }
        public override void UpdateParameterData()
        {            
            // In 3D the geometry is rebuilt from the values already in hy; only the 2D branch
            // fetches new values, aggregated over the vertical for the current Time and TimeIdx.
            if (m_isView3D) Update3D(m_viewer, Time, TimeIdx);
            else
            if (m_par != null)
            {
                LayerOptions options = new LayerOptions(this);
                float[][] val = m_par.GetVerticallyAggregatedValues(Time, TimeIdx, options);
                if (val != null && val.Length > 0)
                {                    
                    // Only the first aggregated array is shown.
                    Update2DH(val[0]);
                    ClearDisplayList();
                    m_gl_label = -1;
                }
            }
        }
        /// <summary>
        /// Only records the new unit system; stored values are not converted here.
        /// </summary>
        public override void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
        {
            if (m_unit == unit_system) return;
            m_unit = unit_system;
        }
        /// <summary>
        /// Creates the contour object on first use; an existing one is refreshed only when isUpdate
        /// is true, after recomputing the corner values from hy. The reverse flag is copied from
        /// the ramp on every call.
        /// </summary>
        public void UpdateContours(bool isUpdate)
        {
            if (m_values == null) m_values = m_model.Grid.GetCornerValues(hy);
            if (m_contour == null) m_contour = new EE_Contour(m_model, m_colorramp, TimeIdx, hy, m_values, Parameter.ID);
            else if (isUpdate)
            {
                m_values = m_model.Grid.GetCornerValues(hy);
                m_contour.UpdateValues(m_model, m_colorramp, TimeIdx, hy, m_values, Parameter.ID);
            }
            m_contour.IsReverse = m_colorramp.IsReverse;
        }
        public void SetViewColorRange(double x1, double y1, double x2, double y2)
        {
            // The rectangle is stored even when auto scaling is off, so AutoScaleView can replay
            // it once auto scaling is turned on.
            m_view = new double[] { x1, y1, x2, y2};

            if (!m_autoScaleView) return;
            var hd = m_model.Results.GetWaterDepth(Time, TimeIdx);
            if (hd == null) return;
            double x, y;
            int cellCount = 0;

            if (hy == null) return;

            m_minView = float.MaxValue;
            m_maxView = float.MinValue;
            // The loop runs over hy.Length and indexes Cells and hd with the same id, so both must
            // be at least that long.
            for (int id = 0; id < hy.Length; id++)
            {
                x = m_model.Grid.Cells[id].Xc;
                y = m_model.Grid.Cells[id].Yc;
                if (!float.IsNaN(hy[id]) && x >= x1 && x <= x2 && y >= y1 && y <= y2)
                {
                    // Bed, topography, groundwater and grid parameters count wherever they are not
                    // NaN; every other parameter counts only where the water depth exceeds HOFF.
                    // Example with HOFF 0.05: cells with values 2 and 5 and depths 0.5 and 0.01
                    // give 2..2 for a wetness-dependent parameter but 2..5 for bottom elevation.
                    if ((Parameter.ID == Parameters.Bottom_Elevation ||
                        Parameter.ID == Parameters.Bed_Change ||
                        Parameter.ID == Parameters.Bed_Topography ||
                        Parameter.Group == Group.GroundWater ||
                        Parameter.Group == Group.Grid))//bathymetric data
                    {
                        if (m_minView > hy[id]) m_minView = hy[id];
                        if (m_maxView < hy[id]) m_maxView = hy[id];
                        cellCount++;
                    }
                    else if (hd[id] > m_model.HOFF)
                    {
                        if (m_minView > hy[id]) m_minView = hy[id];
                        if (m_maxView < hy[id]) m_maxView = hy[id];
                        cellCount++;
                    }                    
                }
            }
            // Only a rectangle with at least one qualifying cell changes the ramp; an empty one
            // restores the full data range into m_minView/m_maxView and leaves the ramp untouched.
            if (cellCount > 0)
            {
                m_colorramp.SetLimits(m_minView, m_maxView);
                ClearDisplayList();
            } 
            else
            {
                m_minView = m_min;
                m_maxView = m_max;
            }
        }
        /// <summary>
        /// Here the cells argument is ignored and the ramp gets the full data range m_min..m_max.
        /// </summary>
        public virtual void SetAutoColorRange(int[] cells=null)
        {
            m_colorramp.SetLimits(m_min, m_max);
        }
        /// <summary>
        /// Copies every value without checking whether the cell is active or wet; NaNs are left out
        /// of the range, and if all values are NaN the range becomes 0..0. Unlike Update2DH it
        /// leaves the previous state untouched when the grid is not ready, and it does not call
        /// ClearDisplayList itself.
        /// </summary>
        public virtual void Update2DV(float[] data, int[] celIdx = null)
        {
            var grid = m_model?.Grid;
            if (data == null || data.Length <= 0 || m_model == null || grid == null || !grid.IsReady) return;

            hy = new float[data.Length]; //not include no active cell

            m_min = float.MaxValue;
            m_max = float.MinValue;
            for (int i = 0; i < data.Length; i++)
            {
                hy[i] = data[i];//no check active cell
                if (!float.IsNaN(hy[i]))
                {
                    if (m_min > hy[i]) m_min = hy[i];
                    if (m_max < hy[i]) m_max = hy[i];
                }
            }
            // A minimum still at float.MaxValue means no valid value was seen.
            if (m_min == float.MaxValue)
            {
                m_min = 0;
                m_max = 0;
            }

            hw = m_min;
            hx = m_max;

            // Corner values are only needed, and only computed, for gradient drawing.
            if (m_interp) m_values = grid.GetCornerValues(hy);
            if (m_colorramp.IsAuto) m_colorramp.SetLimits(m_min, m_max);
                        
            m_ready = true;
            if (m_showContour) UpdateContours(true);
        }
        public virtual void Update2DH(float[] data)
        {
            var grid = m_model?.Grid;
            // Missing data or an unready grid clears hy and m_values and sets NaN limits,
            // including on an automatic ramp, so nothing stale is drawn.
            if (data == null || data.Length <= 0 || m_model == null || grid == null || !grid.IsReady)
            {
                m_min = float.NaN;
                m_max = float.NaN;

                hw = m_min;
                hx = m_max;
                m_values = null;
                hy = null;
                if (m_colorramp.IsAuto) m_colorramp.SetLimits(m_min, m_max);
                return;
            }
            hy = new float[data.Length]; //not include no active cell
            // Water depth for the current time decides which cells count toward the range; if it
            // is null, hy is left null and m_min, m_max and m_ready keep their old values.
            var hd = m_model.Results.GetWaterDepth(Time, TimeIdx, null, false, UseIce);
            if (hd == null)
            {
                hy = null;
                return;
            }
            m_min = float.MaxValue;
            m_max = float.MinValue;
            //Exception!!!
            Group[] exceptionGrp = { Group.SedimentBed, Group.GroundWater, Group.Grid };
            // These groups and parameters do not depend on whether a cell is wet, so their range
            // uses every non-NaN value.
            Parameters[] exceptionPar =
            {
                Parameters.Bed_Toxics, Parameters.Bed_Change,
                Parameters.Bed_Topography, Parameters.Bottom_Elevation,
                Parameters.VegClass,
            };
            if (exceptionGrp.Contains(Parameter.Group) || 
                exceptionPar.Contains(Parameter.ID))
            {
                // hy now refers to the caller's array instead of the one allocated above, so later
                // edits through the indexer or the cell editor change the caller's array too.
                hy = data;
                var q = hy.Where(x => !float.IsNaN(x));
                if (q.Any())
                {
                    m_min = q.Min();
                    m_max = q.Max();
                }
                else
                {
                    m_min = 0;
                    m_max = 0;
                }                
            } 
            else
            {
                // All values are stored, but only wet cells (depth above HOFF) set the range; a
                // dry cell still shows its value, and if it is below the wet minimum it gets the
                // ramp's under colour.
                for (int i = 0; i < data.Length; i++)
                {
                    hy[i] = data[i];//no check active cell                
                    if (!float.IsNaN(hy[i]) && hd[i] > m_model.HOFF)
                    {
                        if (m_min > hy[i]) m_min = hy[i];
                        if (m_max < hy[i]) m_max = hy[i];
                    }
                }
                if (m_min == float.MaxValue)
                {
                    m_min = 0;
                    m_max = 0;
                }
            }
            hw = m_min;
            hx = m_max;

            if (m_interp) m_values = grid.GetCornerValues(hy);
            if (m_colorramp.IsAuto) m_colorramp.SetLimits(m_min, m_max);
            
            m_ready = true;
            // The new values reach the screen only after the display list is cleared.
            ClearDisplayList();
            if (m_showContour) UpdateContours(true);
        }
        /// <summary>
        /// Draw 2D Surface only
        /// </summary>
        /// <param name="viewer"></param>
        public override void Draw(Viewer viewer)
        {
            // Draw runs at most once until IsReDrawn is reset; the flag is set at the end.
            if (IsReDrawn) return;//cut off time for drawing process
            if (!m_visible)
            {
                // A hidden layer hides its colour bar only when contours are shown.
                if (m_showContour && m_contour != null && m_colorbar!=null && m_colorbar.Visible)
                {
                    m_colorbar.Visible = false;
                }
                return;
            }
            var view3d = m_par.View3D;
            UpdateTransformations(viewer);
            // 2D maps are drawn without lighting so the ramp colours appear unshaded.
            if (!IsView3D)
            {
                GL.Disable(EnableCap.Light0);
                GL.Disable(EnableCap.Lighting);
            }
            // With contours on, the corner values are built if missing and the contour is
            // refreshed on every Draw; the coloured cells are drawn underneath only when the
            // contour does not fill itself and the ramp is visible.
            if (m_showContour && m_contour != null)
            {
                if (m_values == null) m_values = m_model.Grid.GetCornerValues(hy);
                m_contour.UpdateValues(m_model, m_colorramp, TimeIdx, hy, m_values, Parameter.ID);
                if (!m_contour.FillColor && m_colorramp.IsVisible)
                {
                    if (m_interp) DrawGradient(viewer, m_overlap);//trick for line width 2
                    else DrawShade(viewer, m_overlap);
                }
                // The contour is drawn after the fill so its lines stay on top.
                m_contour.Draw(viewer, _toViewer);
                UpdateColorBar();
            }
            else if (m_colorramp.IsVisible)
            {
                if (m_interp)
                    DrawGradient(viewer, m_overlap);
                else DrawShade(viewer, m_overlap);
                if (m_colorbar != null && m_colorbar.Visible)
                {
                    m_colorbar.ColorRamp = m_colorramp;
                    UpdateColorBar();
                }
            }
            else DrawShade(viewer, m_overlap);
            IsReDrawn = true;
        }       
        
        /// <summary>
        /// Places a row of plant symbols scaled to Height inside one cell. Example with Height 186:
        /// scale Z = 186 / 93 = 2 and cx = 60 / 2 = 30. With DX = 90 the first symbol sits at Xc +
        /// 30 and the loop stops at Xc + 60, so one symbol is placed.
        /// </summary>
        public void UpdatedMacrophyteSymbol(Viewer viewer, Cell cell, float Height)
        {
            double x, y, z;
            x = y = z = 0;//set in loop
            
            double w, h;
            w = 60; h = 93;

            int Nx = cell.DX > cell.DY ? (int)(cell.DX / Height) + 1 : (int)(Height / cell.DX) + 1;
            double cx = Nx == 1 ? w : cell.DX / Nx / 2;
            double cz = Height;
            Point3D scale = new Point3D(1, 1, cz / h);
            cx = scale.X * w / 2;

            x = cell.Xc + cx;
            y = cell.Yc; ;
            z = Height;

            int i = 0;
            
            // When the first position is already past the right limit (any DX of 60 or less here),
            // the row restarts at Xc + DX/2 - cx/2 and cx becomes 0. Example DX = 60: x starts at
            // Xc + 15 and symbols go at +15, +35 and +55, three in all, with step DX/3 = 20.
            if (x >= cell.Xc + cell.DX - cx)
            {
                x = cell.Xc + cell.DX / 2 - cx / 2;
                cx = 0;
            }
            Point3D Pt = new Point3D(x, y, z);
            var lines = new List<Polyline3D>();

            while (x < cell.Xc + cell.DX - cx)
            {
                if (x < cell.Xc + cell.DX)
                {
                    Pt = new Point3D(x, y, z);
                    BindingMacrophyteSymbol(Pt, scale);
                }
                x += cell.DX / 3;
                i++;
            }
            // Every polyline in Objects is uploaded, but only on the first call; objects added by
            // later calls are not uploaded here.
            if (!m_readyVBO)
                foreach (Polyline3D e in Objects)
                    e.UpdateVBO(viewer, _toViewer);

            m_readyVBO = true;
        }
        /// <summary>
        /// Appends 18 polylines per call, 3 in the stem style and 15 in the leaves style, all built
        /// from SymbolShape at the same base point and scale; nothing here clears Objects, so
        /// repeated calls keep adding.
        /// </summary>
        public void BindingMacrophyteSymbol(Point3D Pt0, Point3D scale)
        {
            var pl = new Polyline3D();
            pl.Style = LineStemStyle;
            pl.AddPoints(SymbolShape.stem(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves1(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves2(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves3(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves4(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves5(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves6(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves7(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineStemStyle;
            pl.AddPoints(SymbolShape.stem0(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineStemStyle;
            pl.AddPoints(SymbolShape.stem1(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves01(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves02(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves03(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves04(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves05(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves06(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves07(Pt0, scale).ToList());
            Objects.Add(pl);

            pl = new Polyline3D();
            pl.Style = LineLeavesStyle;
            pl.AddPoints(SymbolShape.Leaves08(Pt0, scale).ToList());
            Objects.Add(pl);
        }

        public void UpdateColorBar()
        {
            // opt ends as 1 only when a contour exists and fills with colour; otherwise it stays
            // 0.
            int opt = 0;
            if (m_contour != null)
                if (m_contour.FillColor == true) opt = 1;
            else opt = 0;
            bool isSI = false;
            if (m_model.Units == UnitSystem.SI) isSI = true;
            string label = "";
            string title = NameWithUnits;

            // A new bar is created only when the manager control exists and the contour has a
            // ramp; an existing bar is updated with the contour's label format and minor
            // increment, or with "F2" and option 0 when there is no contour.
            if (m_colorbar == null)
            {
                if (m_manager != null && m_manager.Control != null && m_contour!=null && m_contour.ColorRamp!=null)
                    m_colorbar = new ColorBar(m_manager.Control, isSI, m_colorramp, label,
                          title, m_par.DisplayUnits, m_contour.LabelFormat, opt, m_contour.MinorInc);
            }
            else
            {
                if (m_contour != null)
                {
                    m_contour.ColorRamp.IsReverse = m_colorramp.IsReverse;
                    m_colorbar.UpdateValues(isSI, m_colorramp, label, title, m_par.DisplayUnits, m_contour.LabelFormat, opt, m_contour.MinorInc);
                }
                else m_colorbar.UpdateValues(isSI, m_colorramp, label, title, m_par.DisplayUnits, "F2", 0, 0);
            }            
        }
        /// <param name="viewer"></param>
        /// <param name="lineWidth">Need for Color gradient only</param>
        public virtual void DrawShade(Viewer viewer, float lineWidth = 0)
        {
            // A cell whose value is NaN gets m_nodata. Other cells get the ramp colour with the
            // ramp opacity, except an under or over colour that is fully transparent, which stays
            // transparent. The counter i advances for every cell, active or not, so hy must follow
            // Grid.Cells order.
            if (!m_ready) return;
            if (m_gl_id <= 0)
            {
                GL.Enable(EnableCap.Blend);
                GL.Enable(EnableCap.LineSmooth);
                GL.Enable(EnableCap.Multisample);
                Color c;
                int i = 0;
                // While the viewer animates, cells go straight to GL and no list is recorded.
                if (!viewer.IsAnimate) BeginDisplayList();
                if (lineWidth > 0) GL.LineWidth(lineWidth);
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (cell != null && hy != null && cell.IsActive && i < hy.Length)
                    {
                        c = m_nodata;
                        if (!float.IsNaN(hy[i]))
                        {
                            c = m_colorramp.Interpolate(hy[i]);
                            if (!((c == m_colorramp.UnderColor || c == m_colorramp.OverColor) && c.ToArgb() == Color.Transparent.ToArgb()))
                                c = Color.FromArgb((int)m_colorramp.Opacity, c);
                        }
                        cell.Draw(viewer, _toViewer, c, cell.BELV, 0);
                        // The second pass in mode 1 at the given line width is drawn only at full
                        // opacity (255).
                        if (lineWidth > 0 && m_colorramp.Opacity >= 255) cell.Draw(viewer, _toViewer, c, cell.BELV, 1);
                    }
                    i++;
                }
                GL.Disable(EnableCap.Blend);
                GL.Disable(EnableCap.LineSmooth);
                GL.Disable(EnableCap.Multisample);
                if (!viewer.IsAnimate) EndDisplayList();
            }
            CallDisplayList();
        }
        /// <summary>
        /// Passes each active cell's raw value to Cell.Draw; unlike DrawShade it does not check hy
        /// against the cell count, so hy must cover every cell.
        /// </summary>
        public virtual void DrawGrid(View2D viewer)
        {
            if (!m_ready || !m_visible) return;
            if (m_gl_id <= 0)
            {                
                int i = 0;
                if (!viewer.IsAnimate) BeginDisplayList();
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (cell.IsActive)
                    {
                        var c = m_colorramp.Interpolate(hy[i]);
                        cell.Draw(viewer, _toViewer, hy[i]);
                    }
                    i++;
                }
                if (!viewer.IsAnimate) EndDisplayList();
            }
            CallDisplayList();
        }
        /// <summary>
        /// Needs m_values; with interpolation off and no contour they may be null, and then nothing
        /// is drawn.
        /// </summary>
        public virtual void DrawGradient(Viewer viewer, float lineWidth = 0)
        {
            if (!m_ready || !m_visible || m_values==null) return;
            var p = new float[4];
            if (m_gl_id <= 0)
            {
                GL.Enable(EnableCap.Blend);
                GL.Enable(EnableCap.LineSmooth);
                GL.Enable(EnableCap.Multisample);
                var c = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black };
                var auto = viewer.IsAnimate;
                if (!auto) BeginDisplayList();
                int i;
                int ds = 0;
                if (lineWidth > 0) GL.LineWidth(lineWidth);

                // ds counts every cell, active or not, so it indexes hy and m_values in Grid.Cells
                // order.
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (cell.IsActive)
                    {
                        {
                            // Each corner is reset to m_nodata first, so colours from the previous
                            // cell never carry over. The NaN test uses the cell value, so a NaN
                            // cell gets no-data on all four corners. Example: cell value 3 with
                            // corners 2, 3, 4 and 5 gives four ramp colours blended across the
                            // cell.
                            for (i = 0; i < 4; i++)
                            {
                                c[i] = m_nodata;
                                if (!float.IsNaN(hy[ds]))
                                {
                                    c[i] = m_colorramp.Interpolate(m_values[ds][i]);
                                    // A transparent under or over colour keeps its zero alpha
                                    // instead of receiving the ramp opacity.
                                    if ((c[i] == m_colorramp.UnderColor || c[i] == m_colorramp.OverColor) && c[i].ToArgb() == Color.Transparent.ToArgb()) continue;
                                    c[i] = Color.FromArgb((int)m_colorramp.Opacity, c[i]);
                                }
                            }

                            cell.Draw(viewer, _toViewer, c, m_values[ds]);
                            if (lineWidth > 0 && m_colorramp.Opacity >= 255) cell.Draw(viewer, _toViewer, c, m_values[ds], null, 1);
                        }
                    }                    
                    ds++;
                }
                GL.Disable(EnableCap.Blend);
                GL.Disable(EnableCap.LineSmooth);
                GL.Disable(EnableCap.Multisample);
                if (!auto) EndDisplayList();
            }
            CallDisplayList();
        }

        /// <summary>
        /// hy refers to data without copying it. The range covers the first LC entries, or
        /// cellIdx.Length entries when cellIdx is given (its contents are not used as indices), so
        /// data must be at least that long. A ramp passed in wins, then the existing one, then a
        /// new ColorRamp. m_ready, hw and hx are not set here.
        /// </summary>
        public void UpdateData3D(float[] data, ColorRamp colorRamp, int[] cellIdx = null)
        {
            var grid = m_model?.Grid;
            if (data == null || data.Length <= 0 || m_model == null || grid == null || !grid.IsReady) return;
            hy = data; //not include no active cell
            m_min = float.MaxValue;
            m_max = float.MinValue;
            var mm = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int c = 0; c < mm; c++)
            {
                if (!float.IsNaN(hy[c]))
                {
                    if (m_min > hy[c]) m_min = hy[c];
                    if (m_max < hy[c]) m_max = hy[c];
                }
            }          
            m_colorramp = colorRamp ?? m_colorramp ?? new ColorRamp();
            if (m_colorramp.IsAuto) m_colorramp.SetLimits(m_min, m_max);            
        }

        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cellList=null)
        {
            var grid = m_model.Grid as Grid;
            // Nothing is built when hy has fewer values than the grid's LC.
            if (grid == null || hy==null || hy.Length < grid.LC) return;
            UpdateTransformations(viewer);
            // The vertex map is rebuilt from the depth and bottom elevation at this time when it
            // is missing or when the parameter is water elevation, water depth or bottom
            // elevation.
            if (grid.VertexCount == 0 || grid.VertexMap == null
                || Parameter.ID == Parameters.WaterElevation
                || Parameter.ID == Parameters.WaterDepth
                || Parameter.ID == Parameters.Bottom_Elevation)
            {
                var hd = m_model.Results.GetWaterDepth(time, timeIdx);
                var belv = m_model.Results.GetBottomElevation(time, timeIdx);
                grid.BuildVertexMap(time, hd, belv, true);
            }    
            if (grid.VertexIndex == null)
                grid.BuildVertexIndex();

            // The shade types get one flat colour per cell from FlatShading; every other type gets
            // colours averaged at shared vertices from InterpolateCorners.
            switch (Type3D)
            {
                case View3DType.SurfaceShade:
                case View3DType.BottomShade:
                    FlatShading(viewer, time, timeIdx, data); break;
                default: InterpolateCorners(viewer, time, timeIdx, data); break;
            }
        }
        /// <summary>
        /// Averages cell values onto shared grid vertices. Example: a vertex shared by two cells
        /// with 4 and 6 gets 5, while a vertex touched by no cell becomes NaN, is stored as -999
        /// and coloured with the no-data colour. Only active cells inside the column/row window
        /// m_i1..m_i2, m_j1..m_j2 contribute values and triangles; negative vertex indices add no
        /// value.
        /// </summary>
        public void InterpolateCorners(Viewer viewer, double time, int timeIdx,  object data = null)
        {
            if (viewer != null) m_viewer = viewer;
            Grid grid = m_model.Grid;
            Vector3[] verText = grid.VertexBed;
            int[,] verIdx = grid.VertexMap;
            List<int> triangle = new List<int>();
            int[] Verts = new int[grid.VertexCount]; //Verts_cell
            float[] VertVals = new float[grid.VertexCount]; //VertVals_cell
            System.Array.Clear(Verts, 0, grid.VertexCount); // not needed
            System.Array.Clear(VertVals, 0, grid.VertexCount); // not needed

            int i;
            int ii, jj, ij;
            int i0, i1, i2, i3;
            int nCells = grid.Cells.Count;
            int[] index;
            float z = 0;
            List<Vector3> verTextMovedVariated = new List<Vector3>();
            m_vertexts_raw = new List<Point3D>();
            m_vertext_values = new List<float>();
            for (int l = 0; l < nCells; l++)
            {
                var cell = grid.Cells[l];
                if (cell == null) continue;
                if (cell.IsActive)
                {
                    // Col and Row are 1-based, while the vertex map is indexed from 0.
                    ii = cell.Col - 1;
                    jj = cell.Row - 1;
                    if (ii >= m_i1 && ii <= m_i2 && jj >= m_j1 && jj <= m_j2)
                    {
                        // Vertex numbers
                        i0 = verIdx[ii, jj];
                        i1 = verIdx[ii, jj + 1];
                        i2 = verIdx[ii + 1, jj + 1];
                        i3 = verIdx[ii + 1, jj];

                        index = new int[] { i0, i1, i2, i3 };
                        for (int k = 0; k < 4; k++)
                        {
                            ij = index[k];
                            if (ij >= 0)
                            {
                                VertVals[ij] += hy[l];
                                Verts[ij] += 1;
                            }
                        }

                        // The quad is split along the diagonal whose end points differ less in bed
                        // Z. Example: z0 = 0, z2 = 4, z1 = 1 and z3 = 2 give 4 > 1, so both
                        // triangles share the diagonal i1–i3.
                        if (Math.Abs(verText[i2].Z - verText[i0].Z) > Math.Abs(verText[i3].Z - verText[i1].Z))
                        {
                            triangle.AddRange(new int[] { i3, i2, i1 });
                            triangle.AddRange(new int[] { i1, i0, i3 });
                        }
                        else
                        {
                            triangle.AddRange(new int[] { i2, i1, i0 });
                            triangle.AddRange(new int[] { i0, i3, i2 });
                        }
                    }
                }
            }

            // Old buffers are released before new arrays are built.
            ClearVBO();
            // Both lists are first filled with bed positions so the next loop can replace entries
            // by vertex index.
            for (i = 0; i < grid.VertexCount; ++i)
            {
                m_vertexts_raw.Add(new Point3D(grid.VertexBed[i].X, grid.VertexBed[i].Y, grid.VertexBed[i].Z));
                if(m_viewer!=null)
                    verTextMovedVariated.Add(m_viewer.Forward(grid.VertexBed[i], 
                        _toViewer, 0));
            }
            {
                for (i = 0; i < grid.VertexCount; i++)
                {
                    z = 0;
                    if (Verts[i] > 0)
                        VertVals[i] /= Verts[i];
                    else VertVals[i] = float.NaN;
                    // Surface types take Z from the water-surface vertices and bottom types from
                    // the bed; any other type uses the averaged value itself as height. ZOffset is
                    // added in every case.
                    switch (Type3D)
                    {
                        case View3DType.SurfaceShade:
                        case View3DType.SurfaceGradient:
                            z = grid.VertexWSEL[i].Z; break;
                        case View3DType.BottomShade:
                        case View3DType.BottomGradient:
                            z = grid.VertexBed[i].Z; break;
                        default: z = VertVals[i]; break;
                    }

                    var cHZ = new Vector3(verText[i].X, 
                        verText[i].Y, z + ZOffset);
                    m_vertexts_raw[i] = new Point3D(verText[i].X, 
                        verText[i].Y, z + ZOffset);
                    if(m_viewer!=null)
                        verTextMovedVariated[i] = m_viewer.Forward(cHZ, _toViewer, 0);
                }
            }

            // Buffers are uploaded only when the viewer's VersionGL is at least 1500; the arrays
            // are kept in m_vertices, m_colors, m_normals and m_indices either way. Slots used: 0
            // index count, 1 vertices, 2 elements, 3 normals, 5 colours.
            if (m_viewer != null && m_viewer.VersionGL >= 1500)
                m_vbo[1] = Object3D.SetArrayBuffer(verTextMovedVariated.ToArray(), Vector3.SizeInBytes, "Vertex array is not loaded correctly");
            // Without a viewer no transformed vertices exist, so m_vertices keeps its previous
            // contents.
            if (verTextMovedVariated.Count > 0) m_vertices = verTextMovedVariated.ToArray();

            if (m_colorramp != null)
            {
                Vector4[] colors;
                colors = new Vector4[grid.VertexCount];
                for (i = 0; i < grid.VertexCount; i++)
                {
                    m_vertext_values.Add(!float.IsNaN(VertVals[i]) ? VertVals[i] : -999);
                    colors[i] = !float.IsNaN(VertVals[i]) ? m_colorramp.GetColor(VertVals[i]) : m_colorramp.GetColor2(m_nodata);
                }
                if (m_viewer != null && m_viewer.VersionGL >= 1500) m_vbo[5] = Object3D.SetArrayBuffer(colors, Vector4.SizeInBytes, "Color array is not loaded correctly");
                m_colors = colors;
            }

            // Vertex normals are sums of the face normals (edge cross products, which grow with
            // triangle area) of the triangles around each vertex, split along the same diagonal as
            // above, then normalized.
            if (m_usenormals)
                if (verTextMovedVariated.Count > 0)
                {
                    var m_vertexNormals = new Vector3[verTextMovedVariated.Count];
                    System.Array.Clear(m_vertexNormals, 0, verTextMovedVariated.Count);
                    for (int l = 0; l < nCells; l++)
                    {
                        var cell = grid.Cells[l];
                        if (cell == null) continue;
                        if (cell.IsActive)
                        {
                            ii = cell.Col - 1;
                            jj = cell.Row - 1;
                            if (ii >= m_i1 && ii <= m_i2 && jj >= m_j1 && jj <= m_j2)
                            {
                                // Vertex numbers
                                i0 = verIdx[ii, jj];
                                i1 = verIdx[ii, jj + 1];
                                i2 = verIdx[ii + 1, jj + 1];
                                i3 = verIdx[ii + 1, jj];
                                index = new int[] { i0, i1, i2, i3 };
                                if (Math.Abs(verText[i2].Z - verText[i0].Z) > Math.Abs(verText[i3].Z - verText[i1].Z))
                                {
                                    Vector3 FaceNormal = Vector3.Cross(
                                        (verTextMovedVariated[i3] - verTextMovedVariated[i2]),
                                        (verTextMovedVariated[i2] - verTextMovedVariated[i1]));
                                    m_vertexNormals[i3] += FaceNormal;
                                    m_vertexNormals[i2] += FaceNormal;
                                    m_vertexNormals[i1] += FaceNormal;
                                    FaceNormal = Vector3.Cross(
                                        (verTextMovedVariated[i1] - verTextMovedVariated[i0]),
                                        (verTextMovedVariated[i0] - verTextMovedVariated[i3]));
                                    m_vertexNormals[i1] += FaceNormal;
                                    m_vertexNormals[i0] += FaceNormal;
                                    m_vertexNormals[i3] += FaceNormal;
                                }
                                else
                                {
                                    Vector3 FaceNormal = Vector3.Cross(
                                        (verTextMovedVariated[i2] - verTextMovedVariated[i1]),
                                        (verTextMovedVariated[i1] - verTextMovedVariated[i0]));
                                    m_vertexNormals[i2] += FaceNormal;
                                    m_vertexNormals[i1] += FaceNormal;
                                    m_vertexNormals[i0] += FaceNormal;
                                    FaceNormal = Vector3.Cross(
                                        (verTextMovedVariated[i0] - verTextMovedVariated[i3]),
                                        (verTextMovedVariated[i3] - verTextMovedVariated[i2]));
                                    m_vertexNormals[i0] += FaceNormal;
                                    m_vertexNormals[i3] += FaceNormal;
                                    m_vertexNormals[i2] += FaceNormal;
                                }
                            }
                        }
                    }
                    for (i = 0; i < grid.VertexCount; i++)
                        m_vertexNormals[i].Normalize();
                    if (m_viewer != null && m_viewer.VersionGL >= 1500)
                        m_vbo[3] = Object3D.SetArrayBuffer(m_vertexNormals.ToArray(), Vector3.SizeInBytes, "Normal array is not loaded correctly");
                    m_normals = m_vertexNormals.ToArray();
                }

            m_indices = triangle.ToArray();
            // The element buffer is created only while slot 2 is still 0.
            if (m_viewer != null && m_vbo[2] == 0 && m_viewer.VersionGL >= 1500) m_vbo[2] = Object3D.SetElementArrayBuffer(m_indices, "Element array is not loaded correctly");
            m_vbo[0] = triangle.Count;
        }
        /// <summary>
        /// Gives each cell its own four vertices, one colour and one face normal, so neighbouring
        /// cells do not blend. Bottom types use bed vertices and the rest use water-surface
        /// vertices. A NaN cell is skipped entirely when the ramp's missing colour is transparent,
        /// and otherwise drawn in the no-data colour.
        /// </summary>
        public void FlatShading(Viewer viewer, double time, int timeIdx, object data = null)
        {
            if (viewer != null) m_viewer = viewer;
            int ID1, ID2, ID3, ID4;
            int ii, jj;
            int[] i0;
            Grid grid = m_model.Grid;
            int nCells = grid.Cells.Count;
            var verTxt = Type3D == View3DType.BottomGradient || Type3D == View3DType.BottomShade
                ? grid.VertexBed : grid.VertexWSEL;
            int[,] verIdx = grid.VertexMap;
            var verTextMovedVariated = new List<Vector3>();
            var verTextMoved = new List<Vector3>();
            var colors = new List<Vector4>();
            var triangle = new List<int>();// indices
            var index = new int[4];
            int inc = 0;

            m_vertexts_raw = new List<Point3D>();
            m_vertext_values = new List<float>();

            for (int l = 0; l < nCells; l++)
            {
                Cell cell = grid.Cells[l] as Cell;
                if (cell == null) continue;
                if (cell.IsActive)
                {
                    {
                        Vector4 color;
                        if (!float.IsNaN(hy[l]))
                        {
                            color = m_colorramp.GetColor(hy[l]);
                        }
                        else
                            color = m_colorramp.GetColor2(m_nodata);

                        if ((m_colorramp.MissingColor == Color.Transparent) && float.IsNaN(hy[l]))
                        {
                            continue;
                        }

                            ii = cell.Col - 1;
                            jj = cell.Row - 1;
                            if (ii >= m_i1 && ii <= m_i2 && jj >= m_j1 && jj <= m_j2)
                            {
                                // Vertex numbers
                                ID1 = verIdx[ii, jj];
                                ID2 = verIdx[ii, jj + 1];
                                ID3 = verIdx[ii + 1, jj + 1];
                                ID4 = verIdx[ii + 1, jj];

                                i0 = new int[] { ID1, ID2, ID3, ID4 };
                                for (int k = 0; k < 4; k++)
                                {
                                    // inc numbers the vertices emitted so far; index[k] holds this
                                    // cell's four new vertex numbers, used for its two triangles.
                                    index[k] = inc++;
                                    var cHZ = new Vector3(verTxt[i0[k]].X, verTxt[i0[k]].Y, verTxt[i0[k]].Z + ZOffset);
                                    m_vertexts_raw.Add(new Point3D(verTxt[i0[k]].X, verTxt[i0[k]].Y, verTxt[i0[k]].Z + ZOffset));
                                    // Every vertex of the cell carries the cell value, so
                                    // GetValueIdx returns the cell value at any of the four.
                                    m_vertext_values.Add(hy[l]);// special for Vegetation.
                                    if(m_viewer!=null)
                                        verTextMoved.Add(m_viewer.Forward(cHZ, _toViewer, 0));
                                    colors.Add(color);
                                }
                                // The face normal is the cross product of (v3 − v1) and (v2 − v3)
                                // over this cell's four vertices v0..v3, added once per vertex so
                                // normals line up with vertices; with no viewer the list stays
                                // empty and no normals are made.
                                if (verTextMoved.Count > 0)//always
                                {
                                    var FaceNormal = Vector3.Cross(
                                    (verTextMoved[inc-1] - verTextMoved[inc-3]),
                                    (verTextMoved[inc - 2] - verTextMoved[inc-1]));
                                    verTextMovedVariated.Add(FaceNormal);
                                    verTextMovedVariated.Add(FaceNormal);
                                    verTextMovedVariated.Add(FaceNormal);
                                    verTextMovedVariated.Add(FaceNormal);
                                }
                                // Same diagonal rule as InterpolateCorners, applied to the source
                                // vertex Z but emitting this cell's local vertex numbers.
                                if (Math.Abs(verTxt[ID3].Z - verTxt[ID1].Z) >
                                    Math.Abs(verTxt[ID4].Z - verTxt[ID2].Z))
                                {
                                    triangle.AddRange(new int[] { index[3], index[2], index[1] });
                                    triangle.AddRange(new int[] { index[1], index[0], index[3] });
                                }
                                else
                                {
                                    triangle.AddRange(new int[] { index[2], index[1], index[0] });
                                    triangle.AddRange(new int[] { index[0], index[3], index[2] });
                                }
                            }
                    }
                }
            }
            ClearVBO();
            if (verTextMoved.Count > 0) m_vertices = verTextMoved.ToArray();
            if (m_viewer != null && m_viewer.VersionGL >= 1500)
                m_vbo[1] = Object3D.SetArrayBuffer(m_vertices,
                    Vector3.SizeInBytes, "Vertex array is not loaded correctly");
            m_colors = colors.ToArray();
            if (m_viewer != null && m_viewer.VersionGL >= 1500)
                m_vbo[5] = Object3D.SetArrayBuffer(m_colors, Vector4.SizeInBytes,
                    "Color array is not loaded correctly");
            for (int i = 0; i < verTextMovedVariated.Count; i++)
            {
                verTextMovedVariated[i] = verTextMovedVariated[i].Normalized();
            }
            m_normals = verTextMovedVariated.ToArray();
            if (m_viewer != null && m_viewer.VersionGL >= 1500)
                m_vbo[3] = Object3D.SetArrayBuffer(verTextMovedVariated.ToArray(),
                    Vector3.SizeInBytes, "Normal array is not loaded correctly");
            m_indices = triangle.ToArray();
            if (m_viewer != null && m_vbo[2] == 0 && m_viewer.VersionGL >= 1500)
                m_vbo[2] = Object3D.SetElementArrayBuffer(m_indices, "Element array is not loaded correctly");
            m_vbo[0] = triangle.Count;
        }

        /// <summary>
        /// Index into the values of the last 3D build; before any build the list is null and a call
        /// throws.
        /// </summary>
        public float GetValueIdx(int idx)
        {
            return m_vertext_values[idx];
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            var frm = new frmSurfaceOptions(this);
            Utilities.SetControlCenter(Manager.Parent, frm); 
            // After OK the colour bar takes the current ramp, and if contours were turned on
            // without a contour object one is created, with corner values computed first when
            // interpolation is off. Then the view range is rescaled and the manager refreshes.
            if(frm.ShowDialog(Manager.Parent) == DialogResult.OK)
            {
                if (m_colorbar!=null)
                {
                    m_colorbar.ColorRamp = m_colorramp;
                }
                if (m_showContour && m_contour == null)
                {
                    if (!m_interp) m_values = m_model.Grid.GetCornerValues(hy);
                    m_contour = new EE_Contour(m_model, m_colorramp, TimeIdx, hy, m_values, Parameter.ID);
                    m_contour.IsReverse = m_colorramp.IsReverse;
                }
                IsUserChanged = true;
                AutoScaleView();
                m_manager.RefreshData(null);
                OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// Replays the stored rectangle only while auto scaling is on; with the initial all-zero
        /// rectangle only a cell centred exactly at (0, 0) can qualify, so the view range usually
        /// falls back to m_min..m_max.
        /// </summary>
        public void AutoScaleView()
        {
            if (m_autoScaleView) SetViewColorRange(m_view[0], m_view[1], m_view[2], m_view[3]);            
        }
        public void ExportDataClick(object sender, EventArgs e)
        {
            bool r = false;
            try
            {
                var savefile = new SaveFileDialog
                {
                    Title = "Save Data File",
                    Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|" +
                                "Tecplot Files (*.plt;*.szplt)|*.plt;*.szplt|" +
                                "Shapefile (*.shp)|*.shp|" +
                                "KML Files (*.kmz,*.kml)|*.kmz;*.kml|" +
                                "GeoTIFF Raster (*.tif)|*.tif",
                    FilterIndex = 1,
                    InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder()
                };
                if (savefile.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(savefile.FileName));
                    // FilterIndex is 1-based in dialog order: 1 scatter XYZ, 2 the .plt/.szplt
                    // files, 3 shapefile, 4 KML, 5 GeoTIFF; an EE_Volume instance gets a message
                    // instead of formats 3 to 5.
                    switch (savefile.FilterIndex)
                    {
                        case 1:
                            r = ExportXYZFile(savefile.FileName); break;
                        case 2:
                            r = ExportTecplot(savefile.FileName); break;
                        case 3:
                            if (this is EE_Volume)
                            {
                                DialogService.Show("Not avaiable for this layer in 3DView!");
                            }
                            else r = ExportShapefile(savefile.FileName, hy);
                                break;
                        case 4:
                            if (this is EE_Volume)
                            {
                                DialogService.Show("Not avaiable for this layer in 3DView!");
                            }
                            else
                            {
                                // KML export needs corner values, so they are recomputed when
                                // interpolation has not kept them.
                                if (!m_interp) m_values = m_model.Grid.GetCornerValues(hy);
                                r = ExportKML(savefile.FileName, hy, m_values, m_contour, m_showContour);
                            }
                            break;
                        case 5:
                            if (this is EE_Volume)
                            {
                                DialogService.Show("Not avaiable for this layer in 3DView!");
                            }
                            else r = ExportGeoTiffFile(savefile.FileName); break;
                    }
                    // The success message appears only when the chosen exporter returns true; any
                    // exception is shown as an error dialog.
                    if (r) DialogService.Show("Exported successfully to " + Path.GetDirectoryName(savefile.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool ExportGeoTiffFile(string filename)
        {
            // The suggested cell size is shown with G6 for geographic coordinates (ISWGS84 == 1)
            // and F3 otherwise; cancelling, text that does not parse, or a size of zero or less
            // stops the export and returns false.
            double cellSize = DefaultRasterCellSize();
            bool isWGS84 = m_model.Grid.ISWGS84 == 1;
            string unitsText = isWGS84 ? "degrees" : "model units";
            string msg = $"Raster cell size ({unitsText}):";
            string defVal = isWGS84 ? cellSize.ToString("G6") : cellSize.ToString("F3");
            var input = InputBox.Show(msg, "Export GeoTIFF", defVal);
            if (input.ReturnCode != DialogResult.OK) return false;
            if (!double.TryParse(input.Text, out cellSize) || cellSize <= 0)
            {
                DialogService.Show("Invalid cell size.");
                return false;
            }
            return ExportGeoTiff(filename, hy, cellSize);
        }

        public bool ExportXYZFile(string filename)
        {
            try
            {
                string fm;
                using (var fo = new System.IO.StreamWriter(filename))
                {
                    var ext = (Path.GetExtension(filename));
                    // The extension test is lowercased, so ".DAT" also selects the I/J layout; any
                    // other extension writes every cell in Cells order with 5 decimals for
                    // geographic coordinates and 3 otherwise.
                    if (ext.ToLower() != ".dat")
                    {
                        fm = m_model.Grid.ISWGS84 == 1 ? "{0:F5}\t{1:F5}\t{2:F4}" : "{0:F3}\t{1:F3}\t{2:F4}";
                        for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                        {
                            double x = m_model.Grid.Cells[i].Xc;
                            double y = m_model.Grid.Cells[i].Yc;
                            fo.WriteLine(fm, x, y, hy[i]);
                        }
                    }
                    else
                    {
                        // The .dat layout writes a header, then walks IC × JC positions, skips
                        // null cells and writes Col, Row, centre and the value at hy[ID - 1],
                        // since IDs are 1-based.
                        fm = m_model.Grid.ISWGS84 == 1 ? "{0}\t{1}\t{2:F5}\t{3:F5}\t{4:F4}" : "{0}\t{1}\t{2:F3}\t{3:F3}\t{4:F4}";
                        fo.WriteLine("*\tI\tJ\tXc\tYc\tValue");
                        for (int i = 0; i < m_model.Grid.IC; i++)
                        {
                            for (int j = 0; j < m_model.Grid.JC; j++)
                            {
                                Cell c = m_model.Grid.Cell(i, j);
                                if (c != null)
                                    fo.WriteLine(fm, c.Col, c.Row, c.Xc, c.Yc, hy[c.ID - 1]);
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                // Write failures are reported and give false; the writer is closed by the using
                // block.
                ShowReadWriteFileError(filename, ex, true);
                return false;
            }
            return true;
        }

        public void ShowColorBarClick(object sender, EventArgs e)
        {
            if (m_manager != null && m_manager.Control != null)
            {
                var title = NameWithUnits;
                bool isSI = false;
                if (m_model.Units == UnitSystem.SI) isSI = true;
                // With contours shown the bar uses the contour's label format and minor increment;
                // otherwise it uses Format with option 0. An existing bar is only made visible
                // again, then anchored.
                if (m_showContour && m_contour != null)
                {
                    int opt = 0;
                    if (m_contour.FillColor == true) opt = 1;
                    else opt = 0;
                    
                    if (m_colorbar == null)
                        m_colorbar = new ColorBar(m_manager.Control,
                              isSI, m_colorramp, "", title, Parameter.DisplayUnits, m_contour.LabelFormat, opt, m_contour.MinorInc);                        
                    else m_colorbar.Visible = true;
                    m_colorbar.LocateAnchor();
                    return;
                }

                if (m_colorbar == null)
                    m_colorbar = new ColorBar(m_manager.Control,
                          isSI, m_colorramp, "", title, Parameter.DisplayUnits, Format, 0);
                else m_colorbar.Visible = true;
                m_colorbar.LocateAnchor();
            }
        }
        public void CombineLayerClick(object sender, EventArgs e)
        {
            if (m_manager != null && m_manager.Control != null)
            {
                var frm = new frmCompositeLayer(m_manager, null, this);
                Utilities.SetControlCenter(Manager.Parent, frm);
                if (frm.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    m_manager.Control.Invalidate();
                }
            }
        }
        public void AggregateLayerClick(object sender, EventArgs e)
        {
            if (m_manager != null && m_manager.Control != null)
            {
                var frm = new frmTimeAggregate(m_manager, this, TimeArray);
                Utilities.SetControlCenter(Manager.Parent, frm);
                if (frm.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    m_manager.Control.Invalidate();
                }
            }
        }
        public void InterpolateLayerClick(object sender, EventArgs e)
        {
            if (m_manager != null && m_manager.Control != null)
            {
                var frm = new frmInterpData(this, m_manager);
                Utilities.SetControlCenter(Manager.Parent, frm);
                if (frm.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    // Interpolation changes the values, so the display list is cleared before the
                    // control repaints.
                    ClearDisplayList();
                    m_manager.Control.Invalidate();
                }
            }
        }
        public override ContextMenuStrip InitContexMenu()
        {
            // A new menu replaces the old one on each call; which items appear depends on
            // IsView3D, FixedLayer, the parameter ID and Time.
            m_menu = new ContextMenuStrip();
            AddMenuItem("Properties ...", ChangePropertiesClick);
            AddMenuItem("Edit ...", ModifyDataClick);
            if (IsView3D)
                AddMenuItem("Clipping/Blanking ...", ClippingClick);
            AddMenuItem("Show Color Bar", (sender, e) =>
            {
                if (m_manager != null && m_manager.Control != null)
                {
                    var title = NameWithUnits;
                    bool isSI = false;
                    if (m_model.Units == UnitSystem.SI) isSI = true;
                    if (m_showContour && m_contour != null)
                    {
                        int opt = 0;
                        if (m_contour.FillColor == true) opt = 1;
                        else opt = 0;

                        if (m_colorbar == null)
                            m_colorbar = new ColorBar(m_manager.Control,
                                  isSI, m_colorramp, "", title, Parameter.DisplayUnits, m_contour.LabelFormat, opt, m_contour.MinorInc);
                        else m_colorbar.Visible = true;
                        m_colorbar.LocateAnchor();
                        return;
                    }
                    if (m_colorbar == null)
                        m_colorbar = new ColorBar(m_manager.Control,
                              isSI, m_colorramp, "", title, Parameter.DisplayUnits, Format);
                    else m_colorbar.Visible = true;
                    m_colorbar.LocateAnchor();
                }
            });
            if(!m_isView3D) 
            m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add(new ToolStripMenuItem("Combine with ...", null, CombineLayerClick));
            if (!FixedLayer && !m_isView3D)
                AddMenuItem("Time Aggregate ...", AggregateLayerClick);

            Parameters[] singleTsVars =
                {
                    Parameters.Bottom_Elevation, Parameters.BotRough, 
                    Parameters.WaterElevation, Parameters.WaterDepth,
                };
            Parameters[] interpVar =
                {
                 Parameters.Salinity, Parameters.Temperature, Parameters.Dye,
                    Parameters.SED, Parameters.SND, Parameters.Toxics,
                    Parameters.Bed_Thick, Parameters.Bed_WetDensity,
                    Parameters.Bed_Porosity, Parameters.Bed_Mass,
                    Parameters.Bed_Frac, Parameters.Bed_Toxics
                };
            Parameters[] macopVar =
                {
                    Parameters.RP_Shoot, Parameters.RP_Root,
                    Parameters.RP_Epiphyte, Parameters.RP_Detritus
                };
            Parameters[] wqVar =
                {
                    Parameters.SD_SM1H2S,   Parameters.SD_SM1NH4,   Parameters.SD_SM1NO3,
                    Parameters.SD_SM1PO4,   Parameters.SD_SM1SI,    Parameters.SD_SM2H2S,
                    Parameters.SD_SM2NH4,   Parameters.SD_SM2NO3,   Parameters.SD_SM2PO4,
                    Parameters.SD_SM2SI,    Parameters.SD_SMBST,    Parameters.SD_SMCSOD,
                    Parameters.SD_SMDFC,    Parameters.SD_SMDFN,    Parameters.SD_SMDFP,
                    Parameters.SD_SMNSOD,   Parameters.SD_SMPOC,    Parameters.SD_SMPOC1,
                    Parameters.SD_SMPOC2,   Parameters.SD_SMPOC3,   Parameters.SD_SMPON,
                    Parameters.SD_SMPON1,   Parameters.SD_SMPON2,   Parameters.SD_SMPON3,
                    Parameters.SD_SMPOP,    Parameters.SD_SMPOP1,   Parameters.SD_SMPOP2,
                    Parameters.SD_SMPOP3,   Parameters.SD_SMPSI,    Parameters.SD_SMT,
                    Parameters.SD_SM_H2S,   Parameters.SD_SM_NH4,   Parameters.SD_SM_NO3,
                    Parameters.SD_SM_PO4,   Parameters.SD_SM_SI,    Parameters.SD_SM_SOD,
                    Parameters.SD_WQBFCOD,  Parameters.SD_WQBFNH4,  Parameters.SD_WQBFNO3,
                    Parameters.SD_WQBFO2,   Parameters.SD_WQBFPO4D, Parameters.SD_WQBFSAD,  Parameters.SD_Zone
                };
            // Interpolation is offered at any time for the single-time, RP and SD parameters, but
            // for the listed concentration and bed parameters, and for IDs 1701 to 1721, only when
            // Time is 0. Example: ID 1701 qualifies, 1700 does not.
            if (m_par != null)
            {
                if (singleTsVars.Contains(m_par.ID) ||
                    macopVar.Contains(m_par.ID) || wqVar.Contains(m_par.ID) ||
                    (Time == 0 && (interpVar.Contains(m_par.ID) ||
                    ((int)m_par.ID > 1700 && (int)m_par.ID <= 1721))))
                    AddMenuItem("Interpolate from Data ...", InterpolateLayerClick);
            }
            AddMenuItem("Export to ...", ExportDataClick);
            AddMenuItem("-", null);
            AddMenuItem("Remove", RemoveLayerClick);
            return m_menu;
        }
        /// <summary>
        /// On OK the 3D geometry is rebuilt with the current time.
        /// </summary>
        public virtual void ClippingClick(object sender, EventArgs e)
        {
            var frm = new frmClip3D(this);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                Update3D(m_viewer, Time, TimeIdx);
            }
        }
        public override void RemoveLayerClick(object sender, EventArgs e)
        {
            // The colour bar is hidden before the base class removes the layer.
            if (m_colorbar != null)
            {
                m_colorbar.Visible = false;
            }
            base.RemoveLayerClick(sender, e);
        }
        public void Properties(EvralixControl control, object obj)
        {
            // Only Cell selections are handled; the cell editor works directly on hy.
            if (control == null || !(obj is Cell)) return;
            m_cell = obj as Cell;
            DataGridView g = control.Data as DataGridView;
            m_EditCell.BindCell(g, m_cell, this, m_model, hy);
            control.Source = g;
            control.ClearHandler();
            control.Update += PropertiesUpdate;
            control.Button.Enabled = true;
        }
        public void PropertiesUpdate(object sender, EventArgs e)
        {
            if (sender is EvralixControl )
            {
                var g = (DataGridView)(((EvralixControl)sender).Data);
                m_EditCell.UpdateCell(g, m_cell, m_par.ID, m_model, hy, this);

                // Passing hy back into Update2DH recomputes the range, corner values and contours
                // and clears the display list; for the wetness-dependent branch the old array is
                // still read as data while the new one is filled.
                Update2DH(hy);
                AutoScaleView();
                m_manager.UpdateData();
            }
        }
        #region IDisposable Support
        private bool disposed = false;
        /// <summary>
        /// Frees the display list, ignoring GL errors; the disposed flag makes repeat calls do
        /// nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    m_values = null;
                    if (m_gl_id > 0)
                        try { OpenTK.Graphics.OpenGL.GL.DeleteLists(m_gl_id, 1); } catch { }
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Finalization is suppressed because Dispose has already run the cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// A null cell gives 0 rather than NaN; cell IDs are 1-based.
        /// </summary>
        public float GetCellValue(Cell cell)
        {
            if (cell == null) return 0;
            return hy[cell.ID - 1];
        }
        public void UpdateCellValue(Cell cell, float scale, float offset)
        {
            if (cell == null) return;
            m_EditCell.UpdateCellValue(cell, scale, offset, 
                m_par.ID, m_model, this, hy);
        }
        /// <summary>
        /// Writes key=value lines after the base section; the contour section is written whenever
        /// m_showContour is set, so m_contour must exist then, and the colour bar section is
        /// written only when a bar exists.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("Min={0}", m_min);
            fo.WriteLine("Max={0}", m_max);
            fo.WriteLine("Interp={0}", m_interp);
            fo.WriteLine("AutoScaleView={0}", m_autoScaleView);
            fo.WriteLine("ShowContour={0}", m_showContour);
            fo.WriteLine("ZOffset={0}", ZOffset);
            if (m_showContour)
                m_contour.WriteIniFile(fo, Section + "_Contour");
            if (m_colorbar != null)
            {
                fo.WriteLine("ColorBar={0}", "true");
                IniWriter.WriteControl(fo, "Colorbar", m_colorbar);
                m_colorbar.WriteIniFile(fo, Section + "_Colorbar");
            }
        }
        /// <summary>
        /// Here the flags come before the base section, and the colour bar is written only together
        /// with the contours.
        /// </summary>
        public override void WriteIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            fi.WriteBoolean(Section, "Interp", m_interp); 
            fi.WriteBoolean(Section, "AutoScaleView", m_autoScaleView);
            fi.WriteBoolean(Section, "ShowContour", m_showContour);
            if (m_showContour)
            {
                m_contour.WriteIniFile(fi, Section + "_Contour");
                if(m_colorbar!=null)
                {
                    fi.WriteControl(Section, "Colorbar.CTL", m_colorbar);
                    m_colorbar.WriteIniFile(fi, Section + "_Colorbar");
                }
            }
            base.WriteIniFile(fi, Section);
        }
        public override void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            // Corner values are rebuilt right after the interpolation flag is read so that a
            // contour created below receives them.
            m_interp = fi.ReadBoolean(Section, "Interp", false);
            m_autoScaleView = fi.ReadBoolean(Section, "AutoScaleView", false);
            if (m_interp)
            {
                m_ready = false;
                m_values = m_model.Grid.GetCornerValues(hy);
                m_ready = true;
            }

            bool _colorbar = fi.ReadBoolean(Section, "ColorBar", false);
            // The bar is created here, before the contours, so UpdateColorBar below updates it
            // instead of creating a second one.
            if(_colorbar && m_colorbar == null && m_manager != null && m_manager.Control != null)
            {
                // The title is the layer name followed by the display units as a prefix string,
                // when units exist.
                var title = Name;
                bool isSI = false;
                if (m_model.Units == UnitSystem.SI) isSI = true;
                if (m_par != null && m_par.DisplayUnits!=null)
                    title += m_par.DisplayUnits.AsPrefix();
                m_colorbar = new ColorBar(m_manager.Control,
                      isSI, m_colorramp, "", title, m_par.DisplayUnits, "F2", 0);
            }

            m_showContour = fi.ReadBoolean(Section, "ShowContour", false);
            ZOffset = fi.ReadFloat(Section, "ZOffset",0f);
            if (m_showContour)
            {
                if(m_contour == null)
                    m_contour = new EE_Contour(m_model, m_colorramp, TimeIdx, hy, m_values, Parameter.ID);
                m_contour.ReadIniFile(fi, Section + "_Contour");
                this.UpdateColorBar();
            }

            if (m_colorbar != null)
            {
                fi.ReadControl(m_colorbar, Section, "Colorbar.CTL");
                m_colorbar.ReadIniFile(fi, Section + "_Colorbar");
                if (m_colorbar.Visible) m_colorbar.Invalidate();
            }

            base.ReadIniFile(fi, Section);
            
                // After the base read, Type3D is switched between its shade and gradient variants
                // so it matches m_interp, whatever the base read left there, and the layer is
                // redrawn.
                if (m_interp)
                {
                    if (Type3D == View3DType.BottomShade)
                        Type3D = View3DType.BottomGradient;
                    if (Type3D == View3DType.SurfaceShade)
                        Type3D = View3DType.SurfaceGradient;
                }
                else
                {
                    if (Type3D == View3DType.BottomGradient)
                        Type3D = View3DType.BottomShade;
                    if (Type3D == View3DType.SurfaceGradient)
                        Type3D = View3DType.SurfaceShade;
                }
                ReDraw();                        
        }
    }
}
