/*
 * Draws propeller-wash result meshes around vessels as a map layer, in 2D and 3D views. UpdateData
 * copies each vessel's mesh (planes of x offset, y offset and a value, over axial and radial
 * indices). It cuts each radial row where it crosses a masked cell face or leaves the grid, fills
 * the rest with NaN, and sets the colour ramp and bounds. Draw and Draw3D then render the stored
 * meshes as coloured points or triangles into a display list, along with the vessels at the
 * current time and their labels. Update3D supplies per-cell elevations used to place vessels in
 * 3D, and the other methods handle picking, XYZ export, menus and settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UControls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using Newtonsoft.Json;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using Vector3 = OpenTK.Mathematics.Vector3;

namespace EVRALIX.EFDC
{
    public class PropWashMeshLayer : EFDC_Layer
    {
        /// <summary>
        /// When false, the mesh is still drawn but the vessel shapes at the current time are not.
        /// </summary>
        public bool ShowVessel = true;
        /// <summary>
        /// Turns the dry-domain cut in CheckDomain on or off; when false every row keeps all of its
        /// axial points.
        /// </summary>
        public bool CheckDM = true;

        protected Bounds m_viewerbound = new Bounds();
        protected Bounds m_lyrbound = new Bounds();

        public bool IsInterp = true;
        protected int num_axial_elems;
        protected int num_radial_elems;
        /// <summary>
        /// Origin of each mesh, indexed like m_data; the stored values in planes 0 and 1 are
        /// offsets added to these.
        /// </summary>
        protected int[] m_x0, m_y0;
        /// <summary>
        /// One mesh per vessel, laid out [parameter, axial, radial]: plane 0 is the x offset, plane
        /// 1 the y offset, plane 2 the displayed value. Points past a row's cut stay NaN, and
        /// drawing, picking and export test plane 0 for NaN to skip them.
        /// </summary>
        protected float[][,,] m_data;
        /// <summary>
        /// Per-cell values set by Update3D; they are used only when their count equals the grid's
        /// cell count.
        /// </summary>
        protected float[] m_elevation;
        /// <summary>
        /// For each radial row of the mesh being loaded, the number of leading axial points kept;
        /// rebuilt for every mesh in UpdateData.
        /// </summary>
        protected int[] m_blocked;

        [JsonIgnore]
        public Color ColorPoint { get => m_point_color; set => m_point_color = value; }
        protected Color m_point_color = Color.Black;
        protected Font m_font = new Font(StringConstants.FontName, 18);
        protected float m_label_height = 200;
        protected LabelStyle m_style = new LabelStyle();
        protected bool isprogress;

        public List<ShipInfo> Ships;
        protected SizeF m_textsize;
        protected int m_texture;
        /// <summary>
        /// Loads the vessels with output meshes, then the times for the chosen class. A class index
        /// of zero or below sets LayerOption to -1, so GetParName and GetParUnits report no
        /// parameter. The first time, if there is one, becomes the current time.
        /// </summary>
        public PropWashMeshLayer(int id, Model model,int classIdx=0) : base(id, model)
        {
            m_type = LayerType.PropWashMesh;
            m_savelabel = true;
            m_size = 3;
            Ships =model.PropWash.GetShipsWithOutputMesh();
            BaseDate = m_model.Timing.DateBase;
            ClassOption = classIdx;
            if (ClassOption <= 0)
                LayerOption = -1;
            GetTimes(ClassOption);
            if (Times != null && Times.Length > 0)
            {
                TimeIdx = 0;
                Time = Times[0];
            }
            InitContexMenu();
        }
       
        /// <summary>
        /// Times are loaded once and reused unless reload is set. For a class index of zero or
        /// more, the times come from the first vessel of that class, and with no vessels Times
        /// stays as it was. A negative index takes the times of all vessels.
        /// </summary>
        public void GetTimes(int clsOpt=0, bool reload=false)
        {
            if (Times == null || reload)
            {
                if (clsOpt >= 0)
                {
                    List<ShipInfo> ships = m_model.PropWash.GetShip(clsOpt);
                    if (ships != null && ships.Count > 0)
                        Times = m_model.PropWash.GetMeshTimes(ships[0], Times, reload);
                }
                else
                    Times = m_model.PropWash.GetAlltimes();
            }

        }
        /// <summary>
        /// Finds the first grid cell that contains the point by linear search and returns that
        /// cell's value. Returns 0 when there are no elevations, when their count does not match
        /// the cell count, or when no cell contains the point.
        /// </summary>
        float GetElevation(ShipTrackPoint pt)
        {
            float elev = 0;
            if (m_model == null || m_elevation == null)
                return elev;
            int lc = m_model.Grid.LC;
            if (m_elevation.Length == lc)
            {
                for (int i = 0; i < lc; i++)
                {
                    if (m_model.Grid.Cells[i].Contains(pt.x, pt.y))
                        return m_elevation[i];
                }
            }
            return elev;
        }
        /// <summary>
        /// LayerOption selects the name; any value outside 0 to 3 gives a placeholder text.
        /// GetParUnits uses the same index.
        /// </summary>
        public string GetParName()
        {
            string[] parnames = new string[] { "Bed Elevation", "Velocity", "Shear", "Erosion Rate" };
            if (LayerOption < 0 || LayerOption >= parnames.Length)
                return "Invalid Parameter";
            return parnames[LayerOption];
        }
        public string GetParUnits()
        {
            string[] parunits = new string[] { "m", "m/s", "Pa", "mg/cm²/s" };
            if (LayerOption < 0 || LayerOption >= parunits.Length)
                return "";
            return parunits[LayerOption];
        }
        /// <summary>
        /// Returns a pair of unit choices for a layer option, metric first. Option 3 offers the
        /// same flux unit twice, and unknown options fall back to dimensionless.
        /// </summary>
        public static Units[] GetUnits(int lyrOpt)
        {
            switch (lyrOpt)
            {
                case 0: return new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
                case 1: return new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedKnot() };
                case 2: return new Units[] { new UnitPressurePascal(), new UnitPressurePoundPerSqIn() };
                case 3: return new Units[] { new UnitFluxMilligramPerSqCentimeter(), new UnitFluxMilligramPerSqCentimeter() };
                default: return new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            }
        }
        /// <summary>
        /// Opens the track editor modally. Returns true only when it closes with OK, and false for
        /// a null vessel.
        /// </summary>
        public bool EditShip(ShipInfo ship)
        {
            bool ok = false;
            if (ship == null)
                return ok;
            frmShipTrack frm = new frmShipTrack(ship);
            ok = frm.ShowDialog() == DialogResult.OK;
            return ok;
        }
        /// <summary>
        /// data and both origin arrays share one index and must hold at least cnt entries. A null
        /// data clears the meshes, zeroes an automatic colour ramp and drops the display list.
        /// </summary>
        public void UpdateData(int cnt, float[][,,] data, int[] x0, int[] y0)
        {
            m_data = null;
            if (data == null)
            {
                m_data = null;
                if (m_colorramp.IsAuto)
                    m_colorramp.SetLimits(0, 0);
                ClearDisplayList();
                return;
            }

            // Rows are parameter planes 0 to 2, and columns are the running minimum and maximum.
            // They start inverted so the first value sets both. They are shared by every mesh, so
            // the colour ramp spans the value plane of all meshes.
            float[,] limits = new float[,] { { float.MaxValue, float.MinValue }, { float.MaxValue, float.MinValue }, { float.MaxValue, float.MinValue } };
            // A point counts only if both absolute coordinates are above this; stored values at or
            // below it mark missing points.
            float noData = -9999;
            m_x0 = x0;
            m_y0 = y0;
            m_data = new float[cnt][,,];
            for (int n = 0; n < cnt; n++)
            {
                if (data[n] != null)
                {
                    int parameters = data[n].GetLength(0);
                    num_axial_elems = data[n].GetLength(1);
                    num_radial_elems = data[n].GetLength(2);
                    // A mesh with fewer than three planes or an empty axis ends the update here,
                    // before the colour ramp is set and the display list is cleared.
                    if (parameters < 3 || num_axial_elems == 0 || num_radial_elems == 0)
                        return;

                    // Must run before the copy below, because the copy reads m_blocked for this
                    // mesh only. Example: a row cut at 4 keeps axial points 0 to 3 and leaves 4
                    // onward as NaN.
                    CheckDomain(data[n],x0[n],y0[n]);

                    // Filled with NaN first, so that cut or missing points stay marked as absent.
                    m_data[n] = new float[parameters, num_axial_elems, num_radial_elems];
                    for (int j = 0; j < num_axial_elems; j++)
                        for (int k = 0; k < num_radial_elems; k++)
                            for (int p = 0; p < parameters; p++)
                                m_data[n][p, j, k] = float.NaN;

                    // The outer index is the radial row, and the inner index runs over the kept
                    // axial points of that row.
                    for (int j = 0; j < num_radial_elems; j++)
                    {
                        for (int k = 0; k < m_blocked[j]; k++)                         
                        {
                            if (x0[n] + data[n][0, k, j] > noData && y0[n] + data[n][1, k, j] > noData)
                            {
                                for (int p = 0; p < parameters; p++)
                                {
                                    m_data[n][p, k, j] = data[n][p, k, j];
                                    if (limits[p, 0] > m_data[n][p, k, j])
                                        limits[p, 0] = m_data[n][p, k, j];
                                    if (limits[p, 1] < m_data[n][p, k, j])
                                        limits[p, 1] = m_data[n][p, k, j];
                                }
                            }
                        }
                        
                    }
                    // Bounds use the planes 0 and 1 limits gathered so far, offset by this mesh's
                    // origin.
                    m_bounds.SetLimX(x0[n]+limits[0, 0], x0[n] + limits[0, 1]);
                    m_bounds.SetLimY(y0[n] + limits[1, 0], y0[n] + limits[1, 1]);
                    
                }                
            }
            // Skipped when no point was copied, because the minimum then still exceeds the
            // maximum; a manual ramp keeps its own limits.
            if (limits[2, 0] <= limits[2, 1] && m_colorramp.IsAuto)
                m_colorramp.SetLimits(limits[2, 0], limits[2, 1]);
            // Forces the next draw to rebuild the geometry from the new data.
            ClearDisplayList();
        }

        /// <summary>
        /// Resets every row to its full axial length, then, if CheckDM is set, cuts the rows in
        /// parallel. Each task writes only its own row entry and only reads the grid.
        /// </summary>
        private void CheckDomain(float[,,] data, double x0,double y0)
        {
            // The array is reused, and created again when a mesh has more radial elements.
            m_blocked = m_blocked != null && m_blocked.Length >= num_radial_elems ? m_blocked : new int[num_radial_elems];
            for (int j = 0; j < num_radial_elems; j++)
                m_blocked[j] = num_axial_elems;
            if (!CheckDM)
                return;            
            Parallel.For(0, num_radial_elems,
           j => {
               CheckRowDry(j, data, x0, y0);
           });
        }
        /// <summary>
        /// Walks each axial segment of row j against the south and west faces of masked cells. The
        /// row is cut after the first segment that crosses one of them, so the crossing point
        /// itself is kept. The break only leaves the cell loop; a later crossing keeps the first cut.
        /// </summary>
        void CheckRowDry(int j,float[,,] data, double x0, double y0)
        {
            m_blocked[j] = num_axial_elems;
            // Each step tests segment k to k+1 against every cell, so the cost grows with axial
            // points times cells.
            for (int k = 0; k < num_axial_elems - 1; k++)
            {
                Point3D p1 = MeshPoint(k, j, data, x0, y0);
                Point3D p2 = MeshPoint(k + 1, j, data, x0, y0);
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (cell.MaskedSouth)
                    {
                        Point3D p3 = new Point3D(cell.Nodes[0].Item1, cell.Nodes[0].Item2, 0);
                        Point3D p4 = new Point3D(cell.Nodes[3].Item1, cell.Nodes[3].Item2, 0);
                        if (Geometry.LinesIntersect(p1, p2, p3, p4))
                        {
                            // Example: a crossing on segment 3 to 4 gives a row length of 4,
                            // keeping points 0 to 3, unless the length is already smaller.
                            m_blocked[j] = Math.Min(m_blocked[j], k + 1);
                            break;
                        }
                    }
                    if (cell.MaskedWest)
                    {
                        Point3D p3 = new Point3D(cell.Nodes[0].Item1, cell.Nodes[0].Item2, 0);
                        Point3D p4 = new Point3D(cell.Nodes[1].Item1, cell.Nodes[1].Item2, 0);
                        if (Geometry.LinesIntersect(p1, p2, p3, p4))
                        {
                            m_blocked[j] = Math.Min(m_blocked[j], k + 1);
                            break;
                        }
                    }
                }

            }
            // A second pass runs over the kept points. The first point that lies in no grid cell
            // shortens the row, so that point and all after it are dropped. Points whose x is at
            // or below -9999 are not tested. Example: with length 4 after the first pass and point
            // 2 outside the grid, the length becomes 2.
            for (int k = 0; k < m_blocked[j]; k++)
            {
                double x = x0 + data[0, k, j];
                double y = y0 + data[1, k, j];
                double x1 = x;
                double y1 = y;
                if (x > -9999)
                {
                    Cell blockcell = null;
                    foreach (Cell cell in m_model.Grid.Cells)
                    {
                        if (cell.Contains(x1, y1))
                        {
                            blockcell = cell;
                            break;
                        }

                    }
                    if (blockcell == null)
                    {
                        m_blocked[j] = k;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Absolute position of axial point i in radial row j, with z set to 0.
        /// </summary>
        public Point3D MeshPoint(int i, int j, float[,,] data, double x0, double y0)
        {
            double x = x0 + data[0, i, j];
            double y = y0 + data[1, i, j];
            return new Point3D(x,y,0);
        }
        /// <summary>
        /// With no display list yet, the geometry is drawn and, unless animating, recorded. During
        /// animation nothing is recorded, so it is drawn again on every frame. Colour-ramp shading
        /// draws triangles and other styles draw points. Labels are written afterwards, outside the
        /// list.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!m_visible)
                return;
            if (m_viewer == null)
                m_viewer = viewer;
            UpdateTransformations(viewer);
            if (m_gl_id < 0)
            {
                if (!viewer.IsAnimate)
                    BeginDisplayList();
                if (m_shading == ShadingStyle.Colorramp)
                    DrawMesh(false);
                else
                    DrawPoints(false);
                if (!viewer.IsAnimate)
                    EndDisplayList();
            }

            CallDisplayList();
            if (m_labeled)
                DrawLabels(viewer);
        }       

        void SetFocursing(Viewer viewer)
        {
            if (isSetFocus)
            {
                List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
                DateTime dt = BaseDate.AddDays(Time);
                if (ships != null && ships.Count > 0)
                {
                    ShipTrackPoint pt = ships[0].GetPosition(dt, BaseDate);
                    if (pt != null)
                    {
                        if (!isprogress)
                        {
                            Bounds bound = viewer.Bounds.Transform(_fromViewer);
                            m_viewerbound = new Bounds(bound);
                            m_lyrbound = new Bounds(m_bounds);
                            isprogress = true;
                        }
                        Bounds vesselbound = new Bounds();
                        vesselbound.Min.Assign(pt.x - (m_viewerbound.SizeX / 2), pt.y - (m_viewerbound.SizeY / 2), (m_bounds.Centroid.Z - (m_viewerbound.SizeZ / 2)));
                        vesselbound.Max.Assign(pt.x + (m_viewerbound.SizeX / 2), pt.y + (m_viewerbound.SizeY / 2), (m_bounds.Centroid.Z + (m_viewerbound.SizeZ / 2)));
                        m_bounds = vesselbound;
                        ViewMovingClick(vesselbound, null);
                        m_bounds = vesselbound;
                    }
                    
                }
            }
            else
            {
                isprogress = false;
            }
        }
        /// <summary>
        /// Labels at a position with a zero X or Y are not written. DrawPoints moves a vessel's
        /// label to the origin when the vessel has no position, which hides it here.
        /// </summary>
        public void DrawLabels(Viewer viewer)
        {
            if (m_label_list == null || m_label_list.Count == 0)
                return;
            for (int i = 0; i < m_label_list.Count; i++)
            {
                if (m_label_list[i].Position.X != 0 && m_label_list[i].Position.Y != 0)
                {
                    viewer.WriteLabel(m_label_list[i], _toViewer, false);
                }
            }
        }

        /// <summary>
        /// Time and index are always stored. Only a float array replaces the elevations; other data
        /// leaves them as they were.
        /// </summary>
        public override void Update3D(Viewer viewer,double time, int timeIdx, object data = null, int[] cells = null) 
        {
            Time = time;
            TimeIdx = timeIdx;
            if (!(data is float[]))
                return;
            m_elevation = (float[])data;
            UpdateTransformations(viewer);
        }

        /// <summary>
        /// Uses the same list caching as Draw. Texturing and lighting are off and alpha blending is
        /// on while the geometry is drawn.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            if (m_viewer == null)
                m_viewer = viewer;

            if (!m_visible)
                return;
                      
            UpdateTransformations(viewer);
            if (m_gl_id < 0)
            {
                if (!viewer.IsAnimate)
                    BeginDisplayList();

                // Saved before lighting is disabled so it can be turned back on afterwards; if it
                // was off, it stays off.
                bool lightState = Light.LightOn;
                // Setup requisite OpenGL state to be able to draw in 3D.
                GL.Disable(EnableCap.Texture2D);
                GL.Disable(EnableCap.Lighting);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                if (m_shading == ShadingStyle.Colorramp)
                    DrawMesh(true);
                else
                    DrawPoints(true);
                GL.Disable(EnableCap.Blend);

                // Reset OpenGL State that Viewer.Draw3D expects.
                if (lightState)
                    Light.LightOn = true;

                if (!viewer.IsAnimate)
                    EndDisplayList();
            }

            CallDisplayList();
        }

        /// <summary>
        /// A negative class index draws every stored mesh, otherwise only the first. Vessels and
        /// labels are then placed at the current time, counted in days after the base date.
        /// </summary>
        public void DrawPoints(bool isView3D)
        {
            if (m_shading == ShadingStyle.Transparent || m_data == null || m_x0 == null || m_y0 == null)
                return;
            if (ClassOption < 0)
            {
                for (int n = 0; n < m_data.Length; n++)
                {
                    DrawPWMesh(isView3D, m_data[n], m_x0[n], m_y0[n]);
                }
            }
            else
                DrawPWMesh(isView3D, m_data[0], m_x0[0], m_y0[0]);
            // With no vessels for the class, neither vessels nor labels are updated.
            List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
            if (ships == null || ships.Count == 0)
                return;
            var index = 0;
            float elev = 0;
            foreach(var ship in ships)
            {
                DateTime dt = BaseDate.AddDays(Time);
                ShipTrackPoint pt = ship.GetPosition(dt, BaseDate);
                // In 3D the vessel sits at the elevation of the cell under it; in 2D it sits at
                // zero.
                elev = (isView3D && pt != null) ? GetElevation(pt) : 0;
                if (ShowVessel && pt != null)
                {
                    if(isView3D)
                        ship.Draw3D(m_viewer, _toViewer, m_model, pt, Color.Black, Color.Silver, elev);
                    else
                    ship.Draw(m_viewer, _toViewer, pt, Color.Black, Color.Silver, 0);
                }
                // Labels are matched to vessels by list position. A vessel without a position
                // moves its label to the origin, which DrawLabels skips.
                if (m_label_list[index] != null)
                {
                    if (IsLabeled && pt != null)
                        m_label_list[index].Position = new Point3D(pt.x, pt.y,0);
                    else if (pt == null)
                        m_label_list[index].Position = new Point3D(0, 0, 0);
                }
                ++index;
            }
        }

        /// <summary>
        /// Draws one mesh as points. The parameters m_x0 and m_y0 here are this mesh's origin and
        /// hide the fields of the same names. Points with a NaN x are skipped, and z comes from the
        /// value plane.
        /// </summary>
        private void DrawPWMesh(bool isView3D, float[,,] data, int m_x0, int m_y0)
        {
            if (m_shading == ShadingStyle.Transparent || m_data == null)
                return;
            double x = 0,y = 0;
            if (data == null)
                return;
            Func<int, int,Vector3> function; // x0,y0, elevation
            if (isView3D)
                function = (int i, int j) => {
                    x = m_x0 + data[0, i, j];
                    y = m_y0 + data[1, i, j];
                    return new Vector3((float)x,(float)y, data[2, i, j]);
                };
            else
                function = (int i, int j) => {
                    x = m_x0 + data[0, i, j];
                    y = m_y0 + data[1, i, j];
                    return new Vector3((float)x, (float)y, (data[2, i, j]));
                };
            Color color = m_point_color;
            if (m_smooth)
                GL.Enable(EnableCap.PointSmooth);
            else
                GL.Disable(EnableCap.PointSmooth);
            GL.PointSize(m_size);
            GL.Begin(PrimitiveType.Points);
            Vector3 centroid = new Vector3(m_x0,m_y0,0);
            Vector3 centroid1 = new Vector3(m_x0, m_y0, 0);
            centroid = function(0, num_radial_elems / 2 - 1);
            centroid1 = function(0, num_radial_elems / 2);
            centroid = new Vector3((centroid.X+centroid1.X)/2, (centroid.Y + centroid1.Y) / 2,0);

            // A per-point colour from the ramp applies only to shading styles above Mesh;
            // otherwise every point takes the point colour.
            if (m_colorramp != null && m_shading > ShadingStyle.Mesh)
            {
                for (int j = 0; j < num_radial_elems; ++j)
                {
                    for (int k = 0; k < data.GetLength(1); ++k)
                    {
                        if (!float.IsNaN(data[0, k, j]))
                        {
                            color = m_colorramp.Interpolate(data[2, k, j]);
                            GL.Color4(color);
                            m_viewer.Vertex(function(k, j).X, function(k, j).Y, function(k, j).Z, _toViewer);
                        }                            
                    }
                }
            }
            else
            {
                GL.Color4(color);
                for (int j = 0; j < num_radial_elems; ++j)
                {
                    for (int k = 0; k < data.GetLength(1); ++k)
                    {
                        if (!float.IsNaN(data[0, k, j]))
                            m_viewer.Vertex(function(k, j).X, function(k, j).Y, function(k, j).Z, _toViewer);
                    }
                }
            }
            GL.End();

           
        }

        /// <summary>
        /// Draws mesh n as triangles over each group of four neighbouring points (j,k), (j+1,k),
        /// (j,k+1), (j+1,k+1), skipping NaN points. In 3D the vertices go through the viewer's
        /// forward transform, and in 2D raw coordinates are sent. Both z and colour come from the
        /// value plane.
        /// </summary>
        void Draw3DMesh(bool isView3D, float[,,] data,int n)
        {
            if (data == null)
                return;
            // The return value is not used. Each call emits one vertex, preceded by its ramp
            // colour when a ramp exists.
            Func<int, int, int> drawmesh;
            if (m_colorramp != null)
            {
                if (isView3D)
                {
                    drawmesh = (int i, int j) => 
                    {
                        GL.Color4(m_colorramp.Interpolate(data[2, i, j]));
                        GL.Vertex3(m_viewer.Forward(m_x0[n] + data[0, i, j], m_y0[n] + data[1, i, j], data[2, i, j], _toViewer));
                        return 0;
                    };
                }
 
                else
                {
                    drawmesh = (int i, int j) =>
                    {
                        GL.Color4(m_colorramp.Interpolate(data[2, i, j]));
                        GL.Vertex3(m_x0[n] + data[0, i, j], m_y0[n] + data[1, i, j], data[2, i, j]);
                        return 0;
                    };
                }
            }
            else
            {
                if (isView3D)
                {
                    drawmesh = (int i, int j) =>
                    {
                        GL.Vertex3(m_viewer.Forward(m_x0[n] + data[0, i, j], m_y0[n] + data[1, i, j], data[2, i, j], _toViewer));
                        return 0;
                    };
                }
                else
                {
                    drawmesh = (int i, int j) =>
                    {
                        GL.Vertex3(m_x0[n] + data[0, i, j], m_y0[n] + data[1, i, j], data[2, i, j]);
                        return 0;
                    };
                }       
            }
            Color color = m_point_color;
            // The delegates set no colour without a ramp, so one colour is set once for the whole
            // mesh.
            if (m_colorramp == null)
                GL.Color4(color);         
           
            GL.Begin(PrimitiveType.Triangles);
            for (int j = 0; j < num_axial_elems - 1; ++j)
            {
                for (int k = 0; k < num_radial_elems - 1; ++k)
                {
                    // Four valid corners give two triangles, exactly three give the one triangle
                    // they form, and fewer give none. Example: if only (j+1,k+1) is NaN, the first
                    // branch draws just (j,k), (j+1,k), (j,k+1).
                    if (!float.IsNaN(data[0, j, k]))
                    {
                        if (!float.IsNaN(data[0, j + 1, k]) && !float.IsNaN(data[0, j, k + 1]))
                        {
                            drawmesh(j, k);
                            drawmesh(j + 1, k);
                            drawmesh(j, k + 1);
                            if (!float.IsNaN(data[0, j + 1, k + 1]))
                            {
                                drawmesh(j + 1, k + 1);
                                drawmesh(j, k + 1);
                                drawmesh(j + 1, k);
                            }

                        }
                        else if (!float.IsNaN(data[0, j + 1, k]) && !float.IsNaN(data[0, j + 1, k + 1]))
                        {
                            drawmesh(j, k);
                            drawmesh(j + 1, k);
                            drawmesh(j + 1, k + 1);

                        }
                        else if (!float.IsNaN(data[0, j, k + 1]) && !float.IsNaN(data[0, j + 1, k + 1]))
                        {
                            drawmesh(j, k);
                            drawmesh(j + 1, k + 1);
                            drawmesh(j, k + 1);
                        }
                    }
                    else
                    {
                        // With (j,k) missing, a triangle is drawn only when the other three
                        // corners are all valid.
                        if (!float.IsNaN(data[0, j + 1, k]) && !float.IsNaN(data[0, j, k + 1]) && !float.IsNaN(data[0, j + 1, k + 1]))
                        {
                            drawmesh(j + 1, k);
                            drawmesh(j + 1, k + 1);
                            drawmesh(j, k + 1);
                        }
                    }
                }
            }
            GL.End();
        }

        /// <summary>
        /// Triangle counterpart of DrawPoints, with the same choice of meshes by class index.
        /// Vessels are drawn and labels moved only for vessels that have a position at the current
        /// time.
        /// </summary>
        public void DrawMesh(bool isView3D)
        {
            if (m_shading == ShadingStyle.Transparent || m_data == null)
                return;
           
            if (ClassOption < 0)
            {
                for (int n = 0; n < m_data.Length; n++)
                {
                    Draw3DMesh(isView3D, m_data[n], n);
                }
            }
            else
                Draw3DMesh(isView3D,m_data[0],0);
            List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
            var index = 0;
            foreach (var ship in ships)
            {
                DateTime dt = BaseDate.AddDays(Time);
                ShipTrackPoint pt = ship.GetPosition(dt, BaseDate);
                if (pt != null)
                {
                    if (ship != null && ShowVessel)
                    {
                        if (isView3D)
                            ship.Draw3D(m_viewer, _toViewer, m_model, pt, Color.Black, Color.Silver, GetElevation(pt));
                        else
                            ship.Draw(m_viewer, _toViewer, pt, Color.Black, Color.Silver, 0);
                    }
                    // The label index follows the vessel's position in the list, so it advances
                    // even for vessels without a position.
                    if (ship != null && IsLabeled)
                        m_label_list[index].Position = new Point3D(pt.x, pt.y, 0);
                }
                ++index;
            }
        }
        /// <summary>
        /// Picks in order: first the first vessel of the class, if vessels are shown and the point
        /// lies inside its outline at the current time, then the mesh points. For a negative class
        /// index, meshes are tried while the index is within both the vessel list and m_data.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            if (m_data == null)
                return null;
            List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
            if (ships != null && ships.Count > 0 && ShowVessel)
            {
                DateTime dt = BaseDate.AddDays(Time);
                ShipTrackPoint pt = ships[0].GetPosition(dt, BaseDate);  
                if (ships[0].IsInside(point.X,point.Y,pt, 0))
                    return new SelectedObject(ObjectType.ShipTrack, this, ships[0],ClassOption, 0);
            }
            if (ClassOption < 0)
            {
                for (int n = 0; ships != null && n < ships.Count && n < m_data.Length; n++)
                {
                    object obj = GetObjPt(n, point, tolerance);
                    if (obj != null)
                        return obj;
                }
            }
            else
                return GetObjPt(0, point, tolerance);
            return null;
        }
        /// <summary>
        /// Returns the first non-NaN point within tolerance in axial-then-radial order, not the
        /// nearest one. The result is an absolute point with the value as z.
        /// </summary>
        private object  GetObjPt(int n,Point3D point, float tolerance)
        {
            if (m_data[n] == null)
                return null;

            for (int j = 0; j < num_axial_elems; ++j)
                for (int k = 0; k < num_radial_elems; ++k)
                {
                    if (!float.IsNaN(m_data[n][0, j, k]) && point.IsCloseTo(m_x0[n] + m_data[n][0, j, k], m_y0[n] + m_data[n][1, j, k], tolerance))
                        return new Point3D(m_x0[n] + m_data[n][0, j, k], m_y0[n] + m_data[n][1, j, k], m_data[n][2, j, k]);
                }
            return null;
        }
        /// <summary>
        /// Any error from the dialog or the export is shown in a message box instead of being
        /// passed on. The chosen folder becomes the working folder.
        /// </summary>
        public virtual void ExportClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = "XYZ Data";
                dialog.Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*";
                dialog.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dialog.FileName));

                    ExportXYZ(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes three header lines starting with an asterisk, then one tab-separated line per
        /// non-NaN point of every mesh: absolute x, absolute y and the value plane. The file name
        /// is lower-cased before opening, and an existing file is overwritten.
        /// </summary>
        public void ExportXYZ(string fileName)
        {
            if (m_data == null)
                return;
            using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
            {
                sw.WriteLine("*  {0}", Name);
                sw.WriteLine("*  Time:\t{0} days", Time);
                sw.WriteLine("*  X (m)\tY (m)\t {0} ({1})", GetParName(), GetParUnits());
                for(int n = 0; n<m_data.Length;n++)
                    for (int j = 0; m_data[n] != null && j < m_data[n].GetLength(1); ++j)
                        for (int k = 0; k < m_data[n].GetLength(2); ++k)
                        {
                            if (!float.IsNaN(m_data[n][0, j, k]))
                                sw.WriteLine("{0}\t{1}\t{2}", m_x0[n] + m_data[n][0, j, k], m_y0[n] + m_data[n][1, j, k], m_data[n][2, j, k]);
                        }
            }
        }

        /// <summary>
        /// Rebuilt from scratch on each call; Zoom to Layer is added only for a 2D view.
        /// </summary>
        public override System.Windows.Forms.ContextMenuStrip InitContexMenu()
        {
            m_menu.Items.Clear();
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Edit ...", null, ModifyDataClick));
           
           
            if (!m_isView3D)
                m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Export ...", null, ExportClick));
            m_menu.Items.Add("-");
            
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Changes take effect only on OK: the layer is redrawn, the manager is refreshed and
        /// listeners are notified.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmVesselDisplayOptions frm = new frmVesselDisplayOptions(this);
            Utilities.SetControlCenter(m_manager.Parent, frm);
            if (frm.ShowDialog(m_manager.Parent) == DialogResult.OK)
            {
                ReDraw();
                m_manager.RefreshData();
                OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// The key names, including the label style key, must match ReadIniFile for the settings to
        /// round-trip.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("LabelHeight={0}", m_label_height);
            IniFile.WriteColor(fo, "PointColor={0}", m_point_color);
            IniFile.WriteFont(fo, "Font", m_font);
            m_style.WriteIniFile(fo, Section, "LableStyle");
            base.WriteIniFile(fo, Section);
        }

        /// <summary>
        /// Missing keys fall back to a label height of 200 and the default point colour.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            m_label_height = (float)fi.ReadDouble(Section, "LabelHeight", 200);
            m_point_color = fi.ReadColor(Section, "PointColor", "ff000000");
            m_font = fi.ReadFont(Section, "Font");
            m_style.ReadIniFile(fi, Section, "LableStyle");
            base.ReadIniFile(fi, Section);
        }
    }
}
