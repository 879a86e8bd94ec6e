/*
 * Holds sets of mesh snapshots, one per ship, and turns them into a scene mesh, point marks, hull
 * shapes and labels. Each snapshot is an array indexed by component, axial and radial position:
 * component 0 is the x offset, 1 is the y offset and 2 is the value, with offsets added to that
 * snapshot's integer origin. Push checks the product and passes it to UpdateData. UpdateData uses
 * CheckDomain to find how many axial points of each radial row to keep, copies those points, and
 * sets the bounds and the automatic color limits. DrawScene rebuilds its scene layers only when a
 * stamp of their inputs changes, while SyncNative moves the labels to ship positions at the
 * current Time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC.FieldData;
using Newtonsoft.Json;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.EFDC.ViewLayers
{
    public class PropWashMeshLayer : EFDC_Layer, ILayerNativeRender, IPropWashMeshFieldLayer, IFieldLayer
    {
        /// <summary>
        /// Axial and radial sizes of the last non-null snapshot processed by UpdateData; GetObjPt
        /// and the bake code use them for every snapshot.
        /// </summary>
        protected int num_axial_elems;
        protected int num_radial_elems;
        /// <summary>
        /// Integer origins, one per snapshot, in the same order as m_data.
        /// </summary>
        protected int[] m_x0;
        protected int[] m_y0;
        /// <summary>
        /// Per-snapshot arrays indexed by component, axial and radial position; NaN marks points
        /// that UpdateData did not copy.
        /// </summary>
        protected float[][,,] m_data;
        /// <summary>
        /// Per-cell values from Update3D; GetElevation reads them only when their count matches the
        /// grid's LC.
        /// </summary>
        protected float[] m_elevation;
        /// <summary>
        /// Number of axial points kept for each radial row; written by CheckDomain and CheckRowDry
        /// and read by the copy loop and the point baking.
        /// </summary>
        protected int[] m_blocked;
        protected bool isprogress = false;
        public List<ShipInfo> Ships;

        private PropWashMeshMapLayer m_mapLayer;
        private NativeLayerSet m_native;
        public bool IsInterp { get; set; } = true;
        /// <summary>
        /// When false, no hulls are baked and GetObjectAt skips the vessel hit test.
        /// </summary>
        public bool ShowVessel = true;
        /// <summary>
        /// When false, CheckDomain keeps every row at full axial length and skips the grid tests.
        /// </summary>
        public bool CheckDM = true;

        private MeshLayer m_sceneMeshLayer;
        /// <summary>
        /// ValueTuple equality compares the array and object fields with their own Equals, which
        /// for arrays means by reference. Replacing m_data triggers a rebuild, but writing into the
        /// existing arrays does not.
        /// </summary>
        private (object, object, object, int, object, float, float, bool, int, object) m_sceneMeshStamp;
        private PropWashMeshSource m_sceneMeshSource;
        /// <summary>
        /// Narrower key than the stamp, so a change to the ramp or colors refreshes the existing
        /// source instead of building a new one.
        /// </summary>
        private (object, object, object, int) m_sceneMeshSourceKey;
        private ProjNetTransform2D m_sceneToWorld;
        /// <summary>
        /// The _toViewer object that m_sceneToWorld was built for; a different object forces a new
        /// transform.
        /// </summary>
        private object m_sceneToWorldSource;
        private ShapeSetLayer m_sceneVectorLayer;
        private (object, object, object, object, int, object, float, float, bool, ShadingStyle, int, float, bool, bool, object, double, int, object) m_sceneVectorStamp;

        protected Bounds m_viewerbound = new Bounds();
        protected Bounds m_lyrbound = new Bounds();

        protected Color m_point_color = Color.Black;
        [JsonIgnore] public Color ColorPoint { get => m_point_color; set => m_point_color = value; }

        protected Font m_font = new Font(StringConstants.FontName, 18);
        protected float m_label_height = 200;
        protected LabelStyle m_style = new LabelStyle();

        /// <summary>
        /// Class indexes of zero or below set LayerOption to -1. The time list comes from GetTimes,
        /// and the first time is selected when any exist.
        /// </summary>
        public PropWashMeshLayer(int id, Model model, int classIdx = 0)
            : base(id, model)
        {
            m_type = LayerType.DataGrid;
            m_savelabel = true;
            m_size = 3;
            Ships = model.PropWash.GetShipsWithOutputMesh();
            BaseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            ClassOption = classIdx;
            if (ClassOption <= 0)
                LayerOption = -1;
            GetTimes(ClassOption);
            if (Times != null && Times.Length > 0)
            {
                TimeIdx = 0;
                Time = Times[0];
            }

            m_colorramp = new InfernoScheme();
            m_colorramp.IsReverse = true;
            InitContexMenu();
        }

        /// <summary>
        /// Loads only when Times is null or reload is set. A negative class takes every time, and
        /// any other class takes the mesh times of its first ship. A class with no ships leaves
        /// Times unchanged.
        /// </summary>
        public void GetTimes(int clsOpt = 0, bool reload = false)
        {
            if (Times == null || reload)
            {
                if (clsOpt < 0)
                    Times = m_model.PropWash.GetAlltimes();
                else
                {
                    List<ShipInfo> ships = m_model.PropWash.GetShip(clsOpt);
                    if (ships != null && ships.Count > 0)
                        Times = m_model.PropWash.GetMeshTimes(ships[0], Times, reload);
                }
            }
        }

        /// <summary>
        /// Scans the grid cells in order and returns the value of the first cell containing the
        /// point. It returns 0 when no elevation is loaded, the count differs from LC, or no cell
        /// contains the point.
        /// </summary>
        private float GetElevation(ShipTrackPoint pt)
        {
            float elev = 0;
            if (m_model == null || m_elevation == null)
                return elev;

            int count = m_model.Grid.LC;
            if (m_elevation.Length == count)
            {
                for (int i = 0; i < count; i++)
                    if (m_model.Grid.Cells[i].Contains(pt.x, pt.y))
                        return m_elevation[i];
            }
            return elev;
        }

        public string GetParName()
        {
            return EVRALIX.EFDC.Parameter.PropWash_Mesh.GetParName(LayerOption);
        }

        public string GetParUnits()
        {
            return EVRALIX.EFDC.Parameter.PropWash_Mesh.GetParUnits(LayerOption);
        }

        /// <summary>
        /// Only a ShipMeshSet is accepted; a set without values leaves the current data and units
        /// in place.
        /// </summary>
        public override void Push(FieldProduct product)
        {
            if (product == null) throw new ArgumentNullException(nameof(product));
            if (product is not ShipMeshSet meshes)
                throw new ArgumentException($"{GetType().Name} takes a {nameof(ShipMeshSet)}, not a {product.GetType().Name}.", nameof(product));
            if (!meshes.HasValues)
                return;
            UpdateData(meshes.Snapshots.Count, meshes.Snapshots.ToArray(), meshes.X0, meshes.Y0);
            LayerUnits = ((FieldProduct)meshes).SourceUnits;
        }

        public bool EditShip(ShipInfo ship)
        {
            bool ret = false;
            if (ship == null) return ret;
            ret = LayerSettingsEditor.Current.EditShipTrack(ship, Manager?.Parent);
            return ret;
        }

        /// <summary>
        /// A null array clears the data, zeroes automatic ramp limits and invalidates the display
        /// list. If any snapshot has fewer than 3 components or an empty axis, the method returns
        /// at once, leaving earlier snapshots copied without updating the ramp or clearing the
        /// display list.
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

            // One min/max pair per component (x offset, y offset, value). The pairs are not reset
            // between snapshots, so each Bounds call and the final ramp limits use extremes over
            // every snapshot processed so far.
            float[,] vv = new float[,] { { float.MaxValue, float.MinValue }, { float.MaxValue, float.MinValue }, { float.MaxValue, float.MinValue } };
            float missing = -9999f;
            m_x0 = x0; m_y0 = y0;
            m_data = new float[cnt][,,];
            for (int k = 0; k < cnt; k++)
            {
                if (data[k] == null) continue;
                int dims = data[k].GetLength(0);
                num_axial_elems = data[k].GetLength(1);
                num_radial_elems = data[k].GetLength(2);
                if (dims < 3 || num_axial_elems == 0 || num_radial_elems == 0) return;

                // Must run before the copy loop, because that loop reads m_blocked for this
                // snapshot.
                CheckDomain(data[k], x0[k], y0[k]);

                // Every point starts as NaN, so points past a row's trim or below the missing
                // threshold stay NaN for picking and export.
                m_data[k] = new float[dims, num_axial_elems, num_radial_elems];
                for (int i = 0; i < num_axial_elems; i++)
                    for (int j = 0; j < num_radial_elems; j++)
                        for (int n = 0; n < dims; n++)
                            m_data[k][n, i, j] = float.NaN;

                for (int j = 0; j < num_radial_elems; j++)
                    for (int i = 0; i < m_blocked[j]; i++)
                    {
                        // A point is copied only if both absolute coordinates exceed -9999. For
                        // example, origin 1000 with x offset -12000 gives -11000, so the point
                        // stays NaN.
                        if (x0[k] + data[k][0, i, j] > missing && y0[k] + data[k][1, i, j] > missing)
                        {
                            for (int n = 0; n < dims; n++)
                            {
                                m_data[k][n, i, j] = data[k][n, i, j];
                                if (vv[n, 0] > m_data[k][n, i, j]) vv[n, 0] = m_data[k][n, i, j];
                                if (vv[n, 1] < m_data[k][n, i, j]) vv[n, 1] = m_data[k][n, i, j];
                            }
                        }
                    }
                Bounds.SetLimX(x0[k] + vv[0, 0], x0[k] + vv[0, 1]);
                Bounds.SetLimY(y0[k] + vv[1, 0], y0[k] + vv[1, 1]);
            }
            // With no point copied, the value minimum stays float.MaxValue, which is above
            // float.MinValue, so the automatic limits are left unchanged.
            if (vv[2, 0] <= vv[2, 1] && m_colorramp.IsAuto)
                m_colorramp.SetLimits(vv[2, 0], vv[2, 1]);
            ClearDisplayList();
        }

        /// <summary>
        /// m_blocked is reused for every snapshot and grown when a snapshot has more radial
        /// elements. Each row is first reset to
        /// the full axial length, so with CheckDM off nothing is trimmed. After UpdateData the
        /// array holds the trim of the last snapshot processed.
        /// </summary>
        private void CheckDomain(float[,,] data, double x0, double y0)
        {
            m_blocked = m_blocked != null && m_blocked.Length >= num_radial_elems ? m_blocked : new int[num_radial_elems];
            for (int j = 0; j < num_radial_elems; j++)
                m_blocked[j] = num_axial_elems;
            if (!CheckDM) return;
            // Each row writes only its own m_blocked entry and only reads the shared data, so rows
            // can run in parallel.
            Parallel.For(0, num_radial_elems, (j) => { CheckRowDry(j, data, x0, y0); });
        }

        /// <summary>
        /// Trims row j in two passes over the grid cells. The first pass caps the row at the first
        /// crossed masked face. The second walks the kept points and cuts the row at the first
        /// point that lies in no cell. For example, a crossing at i = 4 gives 5, and if point 2
        /// then lies outside the grid the row ends at 2, keeping points 0 and 1.
        /// </summary>
        private void CheckRowDry(int j, float[,,] data, double x0, double y0)
        {
            m_blocked[j] = num_axial_elems;
            // A segment between axial points i and i+1 that crosses a masked south face (nodes 0
            // and 3) or a masked west face (nodes 0 and 1) caps the row length at i + 1. Point i
            // is kept and everything from i+1 on is cut. The break leaves only the cell loop, so
            // the axial loop goes on.
            for (int i = 0; i < num_axial_elems - 1; i++)
            {
                Point3D p11 = MeshPoint(i, j, data, x0, y0);
                Point3D p12 = MeshPoint(i + 1, j, data, x0, y0);
                // Every segment is tested against every cell, so the cost grows with axial points
                // times cells for each row.
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (cell.MaskedSouth)
                    {
                        Point3D p21 = new Point3D(cell.Nodes[0].Item1, cell.Nodes[0].Item2, 0);
                        Point3D p22 = new Point3D(cell.Nodes[3].Item1, cell.Nodes[3].Item2, 0);
                        if (Geometry.LinesIntersect(p11, p12, p21, p22))
                        {
                            m_blocked[j] = Math.Min(m_blocked[j], i + 1);
                            break;
                        }
                    }
                    if (cell.MaskedWest)
                    {
                        Point3D p21 = new Point3D(cell.Nodes[0].Item1, cell.Nodes[0].Item2, 0);
                        Point3D p22 = new Point3D(cell.Nodes[1].Item1, cell.Nodes[1].Item2, 0);
                        if (Geometry.LinesIntersect(p11, p12, p21, p22))
                        {
                            m_blocked[j] = Math.Min(m_blocked[j], i + 1);
                            break;
                        }
                    }
                }
            }
            // Bounded by the cap from the first pass. Points with x at or below -9999 are skipped
            // without cutting the row.
            for (int i = 0; i < m_blocked[j]; i++)
            {
                double x = x0 + data[0, i, j];
                double y = y0 + data[1, i, j];
                double x1 = x, y1 = y;
                if (x > -9999)
                {
                    Cell cell = null;
                    foreach (Cell c in m_model.Grid.Cells)
                    {
                        if (c.Contains(x1, y1))
                        {
                            cell = c;
                            break;
                        }
                    }
                    if (cell == null)
                    {
                        m_blocked[j] = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns offsets into absolute plan coordinates at z = 0, as used by the segment tests.
        /// </summary>
        public Point3D MeshPoint(int i, int j, float[,,] data, double x0, double y0)
        {
            double x = x0 + data[0, i, j];
            double y = y0 + data[1, i, j];
            return new Point3D(x, y, 0);
        }

        /// <summary>
        /// These accessors return the live arrays, not copies, so writing through them changes this
        /// layer's data.
        /// </summary>
        internal float[][,,] BridgeData => m_data;

        internal int[] BridgeX0 => m_x0;

        internal int[] BridgeY0 => m_y0;

        internal int[] BridgeBlocked => m_blocked;

        internal int BridgeRadialCount => num_radial_elems;

        internal object BridgeToViewer => _toViewer;

        public override EVRALIX.Visualization.Layers.LegendContent GetLegend() => BuildColorRampLegend();

        /// <summary>
        /// Created once on first use. The transform lambda reads _toViewer at each call, so it
        /// follows later viewer changes without being rebuilt.
        /// </summary>
        public PropWashMeshMapLayer MapLayer =>
            m_mapLayer ?? (m_mapLayer = new PropWashMeshMapLayer(this)
            {
                LayerToView = new ProjNetTransform2D(() => _toViewer),
            });

        public ShapeSetLayer LabelLayer => Native.Labels;

        /// <summary>
        /// Created lazily around MapLayer, so the first access also creates the map layer.
        /// </summary>
        private NativeLayerSet Native => m_native ?? (m_native = new NativeLayerSet("PropWash labels", MapLayer));

        public override System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Layers.MapLayer> NativeLayers => Native.Layers;

        public int LabelBakes => Native.LabelBakes;

        /// <summary>
        /// UpdateData calls this after every data change, so native layers rebake on their next
        /// sync.
        /// </summary>
        public override void ClearDisplayList() => Native.Invalidate();

        /// <summary>
        /// Gate decides whether anything is synced. The first viewer seen is kept. Transformations
        /// are updated before label positions and the sync so _toViewer is current when labels are
        /// placed.
        /// </summary>
        public override void SyncNative(Viewer viewer)
        {
            if (!Native.Gate(m_visible, viewer, m_labeled))
                return;
            if (m_viewer == null)
                m_viewer = viewer;
            UpdateTransformations(viewer);
            UpdateLabelPositions();
            if (m_labeled)
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer, LabelDigest(), IsDrawable);
        }

        /// <summary>
        /// Null labels add a null text and zero coordinates, so a list with null entries still
        /// hashes the same way each time.
        /// </summary>
        private int LabelDigest()
        {
            if (m_label_list == null)
                return 0;
            HashCode hash = default;
            for (int i = 0; i < m_label_list.Count; i++)
            {
                TextLabel label = m_label_list[i];
                hash.Add(label?.Text);
                hash.Add(label != null ? label.Position.X : 0);
                hash.Add(label != null ? label.Position.Y : 0);
            }
            return hash.ToHashCode();
        }

        /// <summary>
        /// No shading or no data empties both scene layers. Node-gradient shading draws the mesh,
        /// and any other shading empties it. Vectors are tried in every case because hulls can
        /// exist without points. The result tells whether anything was rendered.
        /// </summary>
        public override bool DrawScene(EVRALIX.Visualization.Rendering.IRenderContext ctx, in EVRALIX.Visualization.Rendering.SceneState state, EVRALIX.Visualization.Rendering.IViewport view)
        {
            if (!m_visible)
                return false;
            UpdateTransformations(m_viewer);
            if (m_shading == ShadingStyle.NoShading || m_data == null)
            {
                m_sceneMeshLayer?.SetMesh(null);
                m_sceneVectorLayer?.SetShapes(System.Array.Empty<ShapeSetLayer.Shape>());
                return false;
            }
            bool drew = false;
            if (m_shading == ShadingStyle.NodeGradient)
            {
                MeshLayer mesh = SyncSceneMesh();
                if (mesh != null)
                {
                    EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx, in state, mesh, view);
                    drew = true;
                }
            }
            else
                m_sceneMeshLayer?.SetMesh(null);
            ShapeSetLayer vectors = SyncSceneVectors();
            if (vectors != null)
            {
                EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx, in state, vectors, view);
                drew = true;
            }
            return drew;
        }

        /// <summary>
        /// Returns null until origins exist, and whenever the refreshed layer has no mesh.
        /// </summary>
        protected MeshLayer SyncSceneMesh()
        {
            if (m_x0 == null || m_y0 == null)
                return null;
            ColorRamp ramp = m_colorramp;
            (object, object, object, int, object, float, float, bool, int, object) stamp = (m_data, m_x0, m_y0, ClassOption, ramp?.ColorBlend,
                ramp?.MinValue ?? 0f, ramp?.MaxValue ?? 0f, ramp?.IsReverse ?? false, m_point_color.ToArgb(), _toViewer);
            if (!stamp.Equals(m_sceneMeshStamp))
            {
                if (m_sceneMeshLayer == null)
                    m_sceneMeshLayer = new MeshLayer { Name = "PropWashMesh3D" };
                (object, object, object, int) key = (m_data, m_x0, m_y0, ClassOption);
                if (m_sceneMeshSource == null || !key.Equals(m_sceneMeshSourceKey))
                {
                    m_sceneMeshSource = new PropWashMeshSource(m_data, m_x0, m_y0, ClassOption, keepZ: true);
                    m_sceneMeshSourceKey = key;
                    // The color lambda reads m_colorramp and m_point_color when it runs, so ramp
                    // changes reach the mesh through RefreshFromSource without a new source.
                    m_sceneMeshLayer.SetSource(m_sceneMeshSource, v => PropWashMeshSource.ColorFor(m_colorramp, m_point_color, v));
                }
                if (m_sceneToWorld == null || m_sceneToWorldSource != _toViewer)
                {
                    m_sceneToWorldSource = _toViewer;
                    m_sceneToWorld = new ProjNetTransform2D(() => _toViewer);
                }
                // Runs on every stamp change, not only when the source is new, so ramp limits and
                // the viewer transform are applied again.
                m_sceneMeshLayer.RefreshFromSource(m_sceneToWorld);
                m_sceneMeshStamp = stamp;
            }
            return m_sceneMeshLayer?.Mesh != null ? m_sceneMeshLayer : null;
        }

        /// <summary>
        /// The stamp covers Time and the ships list along with the data and style, so moving in
        /// time rebakes the hull shapes.
        /// </summary>
        protected ShapeSetLayer SyncSceneVectors()
        {
            PropWashModule propwash = m_model?.PropWash;
            List<ShipInfo> ships = propwash?.Ships;
            (object, object, object, object, int, object, float, float, bool, ShadingStyle, int, float, bool, bool, object, double, int, object) stamp =
                (m_data, m_x0, m_y0, m_blocked, ClassOption, m_colorramp?.ColorBlend,
                m_colorramp?.MinValue ?? 0f, m_colorramp?.MaxValue ?? 0f, m_colorramp?.IsReverse ?? false,
                m_shading, m_point_color.ToArgb(), m_size, m_smooth, ShowVessel, ships, Time, TimeIdx, _toViewer);
            if (!stamp.Equals(m_sceneVectorStamp))
            {
                List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();
                // Under node-gradient shading the mesh already shows the values, so only hulls are
                // baked.
                if (m_shading != ShadingStyle.NodeGradient)
                    BakePointCloud(shapes);
                BakeShipHulls(shapes);
                if (m_sceneVectorLayer == null)
                    m_sceneVectorLayer = new ShapeSetLayer { Name = "PropWashMesh3DVectors" };
                m_sceneVectorLayer.SetShapes(shapes);
                m_sceneVectorStamp = stamp;
            }
            return m_sceneVectorLayer != null && m_sceneVectorLayer.Shapes.Count > 0 ? m_sceneVectorLayer : null;
        }

        private void BakePointCloud(List<ShapeSetLayer.Shape> shapes)
        {
            if (m_data == null || m_x0 == null || m_y0 == null)
                return;
            // Per-point ramp colors are used only for shading styles ordered after Color in the
            // enum; otherwise every mark has the style color.
            bool rampColors = m_colorramp != null && m_shading > ShadingStyle.Color;
            EVRALIX.Visualization.Styles.SymbolStyle style = new EVRALIX.Visualization.Styles.SymbolStyle(m_point_color, m_size, m_smooth ? EVRALIX.Visualization.Styles.SymbolShape.Circle : EVRALIX.Visualization.Styles.SymbolShape.Square);
            // A negative class bakes every snapshot; any other class bakes only snapshot 0.
            if (ClassOption < 0)
            {
                for (int k = 0; k < m_data.Length; k++)
                    BakeMeshPointShape(m_data[k], m_x0[k], m_y0[k], rampColors, in style, shapes);
            }
            else
                BakeMeshPointShape(m_data[0], m_x0[0], m_y0[0], rampColors, in style, shapes);
        }

        /// <summary>
        /// Each snapshot becomes a single Marks shape, with points already moved into view
        /// coordinates; a snapshot yielding no points adds nothing.
        /// </summary>
        private void BakeMeshPointShape(float[,,] data, int x0, int y0, bool rampColors, in EVRALIX.Visualization.Styles.SymbolStyle style, List<ShapeSetLayer.Shape> shapes)
        {
            List<Vector3d> points = new List<Vector3d>();
            List<Color> colors = rampColors ? new List<Color>() : null;
            PropWashMeshMapLayer.WalkMeshPoints(data, x0, y0, m_blocked, num_radial_elems, m_colorramp, rampColors,
                (double x, double y, double z) => ToSceneView(x, y, z), points, colors);
            if (points.Count == 0)
                return;
            shapes.Add(new ShapeSetLayer.Marks(points.ToArray(), style, colors?.ToArray()));
        }

        /// <summary>
        /// Positions are taken at BaseDate plus Time days; for example Time 1.5 is 36 hours after
        /// BaseDate. Ships with no position at that moment are skipped. Node-gradient shading gets
        /// flat hulls at z 0, and other shading gets boxes at the cell elevation.
        /// </summary>
        private void BakeShipHulls(List<ShapeSetLayer.Shape> shapes)
        {
            if (!ShowVessel)
                return;
            List<ShipInfo> ships = m_model?.PropWash?.GetShip(ClassOption);
            if (ships == null || ships.Count == 0)
                return;
            DateTime date = BaseDate.AddDays(Time);
            bool flat = m_shading == ShadingStyle.NodeGradient;
            foreach (ShipInfo ship in ships)
            {
                ShipTrackPoint pos = ship.GetPosition(date, BaseDate);
                if (pos == null)
                    continue;
                if (flat)
                    ShipTrackMapLayer.BuildFlatHullShapes(ship, pos, 0f,
                        (double x, double y, double z) => ToSceneView(x, y, z), shapes);
                else
                {
                    float elev = GetElevation(pos);
                    ShipTrackMapLayer.BuildBoxHullShapes(ship, pos, elev,
                        (double x, double y, double z) => ToSceneView(x, y, z), shapes);
                }
            }
        }

        /// <summary>
        /// Only x and y go through the viewer transform; z passes through unchanged.
        /// </summary>
        private Vector3d ToSceneView(double x, double y, double z)
        {
            (double vx, double vy) = Cartography.Transform(_toViewer, x, y);
            return new Vector3d(vx, vy, z);
        }

        /// <summary>
        /// A label with either coordinate at 0 is not drawn, since UpdateLabelPositions parks
        /// hidden labels at the origin.
        /// </summary>
        private static bool IsDrawable(TextLabel lbl) =>
            lbl.Position.X != 0 && lbl.Position.Y != 0;

        /// <summary>
        /// Pairs the i-th ship of the class with the i-th label. Ships beyond the label count are
        /// ignored, and labels beyond the ship count keep their old positions.
        /// </summary>
        private void UpdateLabelPositions()
        {
            if (m_label_list == null || m_label_list.Count == 0)
                return;
            List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
            if (ships == null || ships.Count == 0)
                return;

            int i = 0;
            foreach (ShipInfo ship in ships)
            {
                if (i >= m_label_list.Count) return;

                DateTime date = BaseDate.AddDays(Time);
                ShipTrackPoint pos = ship.GetPosition(date, BaseDate);
                m_label_list[i].Position = IsLabeled && pos != null ?
                    new Point3D(pos.x, pos.y, 0) :
                    new Point3D(0, 0, 0);
                i++;
            }
        }

        /// <summary>
        /// Time and index are always stored. Elevation and transformations change only when data is
        /// a float array.
        /// </summary>
        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
        {
            Time = time;
            TimeIdx = timeIdx;
            if (data is not float[] f) return;
            m_elevation = f;
            UpdateTransformations(viewer);
        }

        /// <summary>
        /// The vessel hit test uses only the first ship of the class and comes before any mesh
        /// point. A negative class then tries snapshots up to the smaller of the ship count and
        /// snapshot count.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            if (m_data == null)
                return null;
            List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
            if (ships != null && ships.Count > 0)
            {
                if (ShowVessel)
                {
                    DateTime date = BaseDate.AddDays(Time);
                    ShipTrackPoint pt = ships[0].GetPosition(date, BaseDate);
                    if (ships[0].IsInside(point.X, point.Y, pt, 0))
                        return new SelectedObject(ObjectType.VesselWindow, this, ships[0], ClassOption);
                }
            }

            if (ClassOption < 0)
            {
                for (int k = 0; k < (ships?.Count ?? 0) && k < m_data.Length; k++)
                {
                    object obj = GetObjPt(k, point, tolerance);
                    if (obj != null)
                        return obj;
                }
            }
            else
                return GetObjPt(0, point, tolerance);
            return null;
        }

        /// <summary>
        /// Returns the first non-NaN point within tolerance, searching axial-major, as an absolute
        /// position with the value in Z.
        /// </summary>
        private object GetObjPt(int n, Point3D point, float tolerance)
        {
            if (m_data[n] == null) return null;
            for (int i = 0; i < num_axial_elems; i++)
                for (int j = 0; j < num_radial_elems; j++)
                    if (!float.IsNaN(m_data[n][0, i, j]) && point.IsCloseTo(m_x0[n] + m_data[n][0, i, j], m_y0[n] + m_data[n][1, i, j], tolerance))
                        return new Point3D(m_x0[n] + m_data[n][0, i, j], m_y0[n] + m_data[n][1, i, j], m_data[n][2, i, j]);
            return null;
        }

        /// <summary>
        /// Any error from the dialog or the export is shown in a message box instead of being
        /// thrown. The working folder is saved before writing.
        /// </summary>
        public virtual void ExportClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "XYZ Data";
                saveFileDialog.Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*";
                saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                    ExportXYZ(saveFileDialog.FileName);
                }

            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes three header lines starting with '*', then one tab-separated line per non-NaN
        /// point with absolute coordinates. For example, origin 1000 and x offset 12.5 give 1012.5.
        /// </summary>
        public void ExportXYZ(string fileName)
        {
            if (m_data == null)
                return;
            // Only the file name is lowercased before the file is written.
            using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
            {
                fo.WriteLine("*  {0}", Name);
                fo.WriteLine("*  Time:\t{0} days", Time);
                fo.WriteLine("*  X (m)\tY (m)\t {0} ({1})", GetParName(), GetParUnits());

                for (int k = 0; k < m_data.Length; k++)
                {
                    if (m_data[k] == null) continue;
                    for (int i = 0; i < m_data[k].GetLength(1); i++)
                        for (int j = 0; j < m_data[k].GetLength(2); j++)
                            if (!float.IsNaN(m_data[k][0, i, j]))
                                fo.WriteLine("{0}\t{1}\t{2}", m_x0[k] + m_data[k][0, i, j], m_y0[k] + m_data[k][1, i, j], m_data[k][2, i, j]);
                }
            }
        }

        /// <summary>
        /// Zoom to Layer is offered only outside the 3D view.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu.Items.Clear();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export ...", null, ExportClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Redraw, refresh and the change event happen only when the editor reports a change.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            if (LayerSettingsEditor.Current.EditProperties(this, Manager.Parent))
            {
                ReDraw();
                m_manager.RefreshData(null);
                OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// Writes the same keys that ReadIniFile reads, including the label style key, so the two
        /// must change together.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("LabelHeight={0}", m_label_height);
            fo.WriteColor("PointColor={0}", m_point_color);
            fo.WriteFont("Font", m_font);
            m_style.WriteIniFile(fo, Section, "LableStyle");
            base.WriteIniFile(fo, Section);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Missing keys fall back to 200 and opaque black, matching the field initializers.
            m_label_height = (float)fi.ReadDouble(Section, "LabelHeight", 200);
            m_point_color = fi.ReadColor(Section, "PointColor", "ff000000");
            m_font = fi.ReadFont(Section, "Font");
            m_style.ReadIniFile(fi, Section, "LableStyle");
            base.ReadIniFile(fi, Section);
        }

        /// <summary>
        /// Explicit interface members forward to the layer's own Name and Labels.
        /// </summary>
        string IFieldLayer.Name { get => Name; set => Name = value; }
        LabelList IFieldLayer.Labels { get => Labels; set => Labels = value; }
    }
}
