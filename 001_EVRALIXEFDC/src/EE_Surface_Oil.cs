using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC
{
    public partial class EE_Surface_Oil : EE_Surface, IToleranceFieldLayer
    {
        /// <summary>
        /// Tolerance width and switch, exposed through IToleranceFieldLayer below and stored in
        /// settings files under these exact key names.
        /// </summary>
        public float ToleraceWid = 0;
        public bool UseTolerance = false;

        private EfdcGridMeshSource m_bgSource;
        private ProjNetTransform2D m_bgToWorld;
        private bool m_bgBaked;
        private (int, bool, (int, float, int), (object, object)) m_bgStamp;

        // The live backdrop/outline layers are handed out once and reused on every rebake.
        private MapLayer[] m_oilNativeLayers;

        bool IToleranceFieldLayer.UseTolerance => UseTolerance;
        float IToleranceFieldLayer.ToleranceWidth => ToleraceWid;
        public Color BGColor = Color.LightYellow;
        public bool showDomain_outline = true;
        public Pen DomainOutLine = new Pen(Color.Gray);

        // bathymetry backdrop, a native mesh (per-cell fans)
        private readonly MeshLayer m_bgMesh = new MeshLayer { Name = "Oil BG" };
        // the domain outline, a native shape set with view-space double vertices
        private readonly ShapeSetLayer m_bgShapes = new ShapeSetLayer { Name = "Oil BG outline" };


        /// <summary>
        /// Sets only the layer type; model, parameter and data come from the other constructor.
        /// </summary>
        public EE_Surface_Oil(int id)
            : base(id)
        {
            this.m_type = LayerType.EE_Surface_Oil;
        }

        public EE_Surface_Oil(int id, EFDC.Model model, Parameter.Parameter par, float[] data, bool interp)
            : base(id, model, par, data, interp, EVRALIX.EFDC.Parameter.View3DType.Layer3D, null) { }

        public override void Push(FieldProduct product)
        {
            // A vertical profile maps to a surface as its top wet layer (index + value per
            // cell); other products take the generic path.
            if (product is VerticalProfileSet vp)
            {
                // A profile with no value array is dropped, and the layer keeps its previous
                // values.
                if (vp.Values == null) return;
                var layers = new int[vp.Values.Length];
                var topVals = new float[vp.Values.Length];
                for (var c = 0; c < layers.Length; c++)
                {
                    // A null or all-NaN column leaves NaN with layer index 0. For example, a
                    // column [NaN, NaN, 3.2, 4.0] gives layer 2 and value 3.2.
                    topVals[c] = float.NaN;
                    var col = vp.Values[c];
                    if (col == null) continue;
                    for (var l = 0; l < col.Length; l++)
                        if (!float.IsNaN(col[l])) { layers[c] = l; topVals[c] = col[l]; break; }
                }
                InLayers = layers;              // before the update
                Update2DV(topVals, product.Request?.CellSubset);
                return;
            }
            base.Push(product);
        }

        public MeshLayer BGMesh => m_bgMesh;
        public ShapeSetLayer BGShapes => m_bgShapes;

        public int BGBakes { get; private set; }


        #region Viewer.cs ----- Bakables

        // Builds the backdrop mesh for the whole grid and the domain outline as shape-set layers.
        protected (MeshLayer mesh, ShapeSetLayer shapes) SyncBGDomain()
        {
            // backdrop mesh (rendered in world space)
            var grid = m_model?.Grid;
            if (grid?.Cells != null && grid.Cells.Count > 0)
            {
                // The backdrop mesh is built from a zero-filled value array, so its colour comes
                // only from BGColor through the colour callback.
                var src = m_bgSource = new EfdcGridMeshSource(grid, new float[grid.Cells.Count], null, false, EfdcGridMeshSource.MeshTriangulation.PerCellFan, 0f);
                // Created once; the lambda reads _toViewer at each use, so later viewer transform
                // changes reach every refresh without a new transform.
                m_bgToWorld ??= new ProjNetTransform2D(() => _toViewer);
                m_bgMesh.SetSource(src, _ => BGColor);
                m_bgMesh.RefreshFromSource(m_bgToWorld);
            }
            else
            {
                // With no grid or no cells, both source and mesh are cleared so a previous grid's
                // backdrop does not stay on screen.
                m_bgMesh.SetSource(null, null);
                m_bgMesh.SetMesh(null);
            }

            // outline in view space, in double
            var parts = new List<ShapeSetLayer.Shape>();
            if (showDomain_outline && m_model?.Grid != null)
            {
                // the outline is drawn with an opaque pen color
                var pen = MapLayerBridge.ToPenStyle(DomainOutLine);
                pen = new PenStyle(Color.FromArgb(255, pen.Color), pen.Width, pen.Dash);
                foreach (var part in m_model.Grid.Outline())
                {
                    // Each outline part keeps the original pen as its style, while the stroke uses
                    // the opaque copy.
                    part.Style = DomainOutLine;
                    var pts = new List<Vector3d>();
                    foreach (var p in part.Points)
                        pts.Add(ToView(p.X, p.Y));
                    parts.Add(new ShapeSetLayer.Stroke(pts.ToArray(), pen));
                }
            }
            // Called even with an empty list, so hiding the outline or losing the grid clears old
            // strokes.
            m_bgShapes.SetShapes(parts);

            return (m_bgMesh, m_bgShapes);
        }

        // Viewer-space vertex through the viewer transformation, carried in double.
        private Vector3d ToView(double x, double y)
        {
            var (vx, vy) = Cartography.Transform(_toViewer, x, y);
            return new Vector3d(vx, vy, 0);
        }

        public void ReDrawBG()
        {
            // Only marks the backdrop as stale; the rebake happens in BakeBGDomain on the next
            // SyncNative.
            m_bgBaked = false;
        }

        // Rebakes the backdrop and outline when ReDrawBG has marked them stale (counted in
        // BGBakes); true once they are baked, so SyncNative shows them.
        private bool BakeBGDomain()
        {
            if (!m_bgBaked)
            {
                SyncBGDomain();
                m_bgBaked = true;
                BGBakes++;
            }
            return true;
        }

        // The backdrop and outline layers followed by the base layers, built once.
        public override IReadOnlyList<MapLayer> NativeLayers =>
            m_oilNativeLayers ??= new MapLayer[] { m_bgMesh, m_bgShapes }.Concat(base.NativeLayers).ToArray();

        /// <summary>Updates the viewer transformations, bakes the backdrop and outline and
        /// shows them only while a viewer is present.</summary>
        public override void SyncNative(EVRALIX.Common.OpenGL.Viewer viewer)
        {
            // Transformations are refreshed before baking so the backdrop and outline use the
            // current viewer projection.
            if (viewer != null) UpdateTransformations(viewer);
            // An unbaked field also forces a backdrop rebake, keeping both in step.
            if (!m_fieldBaked) ReDrawBG();
            // bathymetry + outline
            var bgOn = viewer != null && BakeBGDomain();
            m_bgMesh.Visible = bgOn;
            m_bgShapes.Visible = bgOn;

            base.SyncNative(viewer);
        }

        public override void WriteIniFile(System.IO.StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);

            fo.WriteColor("BGColor={0}", BGColor);
            fo.WriteLine("showDomain_outline={0}", this.showDomain_outline);
            fo.WritePen("DomainOutLine", this.DomainOutLine);
            fo.WriteLine("ToleraceWid={0}", this.ToleraceWid);
            fo.WriteLine("UseTolerance={0}", this.UseTolerance);
        }

        /// <summary>
        /// Keys written here must match the names ReadIniFile looks up.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string Section)
        {
            fi.WriteColor(Section, "BGColor", BGColor);
            fi.WriteBoolean(Section, "showDomain_outline", this.showDomain_outline);
            fi.WritePen(Section, "DomainOutLine", this.DomainOutLine);
            fi.WriteBoolean(Section, "UseTolerance", this.UseTolerance);
            fi.WriteDouble(Section, "ToleraceWid", this.ToleraceWid);
            base.WriteIniFile(fi, Section);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            BGColor = fi.ReadColor(Section, "BGColor", "ffffe0");
            this.showDomain_outline = fi.ReadBoolean(Section, "showDomain_outline", true);
            this.DomainOutLine = fi.ReadPen(Section, "DomainOutLine", null) ?? new Pen(Color.Gray);
            this.ToleraceWid = (float)fi.ReadDouble(Section, "ToleraceWid", 0);
            this.UseTolerance = fi.ReadBoolean(Section, "UseTolerance", true);
            base.ReadIniFile(fi, Section);
            // Redrawn after base settings load, so the display reflects everything read.
            ReDraw();
        }

        #endregion

    }
}
