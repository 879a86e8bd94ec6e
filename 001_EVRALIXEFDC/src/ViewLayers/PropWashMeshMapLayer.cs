using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC.ViewLayers;

/// <summary>
/// The platform-agnostic MapLayer for rendering PropWash mesh data.
/// This implementation is the MapLayer twin of <see cref="PropWashMeshLayer"/>'s
/// drawing code.
/// </summary>
public sealed class PropWashMeshMapLayer : MapLayer
{
    private readonly PropWashMeshLayer m_layer;

    // MapLayer twin of PropWashMeshLayer's mesh mode. The mesh is one GPU-interpolated
    // <see cref="MeshLayer"/> while the parameters are stable and is re-baked only when one changes.
    private MeshLayer m_meshHost;                                // reusable mesh host (built lazily)

    // Mesh BAKE cache. Only the GEOMETRY depends on the static data / frame mapping, so the expensive per-cell bake
    // is redone only when the source changes (then handed to the host via SetSource). A pure colour-ramp edit does
    // NOT touch it: it keeps its scalar field and just re-tints through the host's recolour hook, so the GPU re-bakes
    // the (cheap) colour texture + the contour field WITHOUT re-walking the whole mesh.
    private PropWashMeshSource m_meshSource;                     // cached mesh source (geometry bake)
    /// <summary>
    /// Tuple equality uses each element's Equals, so arrays compare by reference. A newly assigned
    /// array re-bakes, but values changed inside the same array do not.
    /// </summary>
    private (object data, object x0, object y0, int cls, object frame) m_meshSourceKey; // geometry key (frame is bit-exact)
    private Func<float, Color> m_meshColorMap;                   // shared ramp→colour map (host caches per colour)
    private (object data, object x0, object y0, int cls, object blend, float lo, float hi, bool rev, int pointColor,
     object toViewer) m_meshStamp; // full appearance stamp (colour changes don't re-bake)

    /// <summary>Creates the layer and initializes it to use the supplied presentation layer for selection changes.</summary>
    /// <param name="layer">The <see cref="PropWashMeshLayer"/> to create this map layer for.</param>
    public PropWashMeshMapLayer(PropWashMeshLayer layer)
    {
        // Every render reads its state from this presentation layer, so a null layer is rejected
        // up front.
        m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
        Name = "PropWashMesh";
        // The field and hulls take no part in picking.
        IsSelectable = false;
    }

    /// <summary>
    /// The model→view transform for the mesh's model-space positions, or <c>null</c> for "already in view".
    /// The mesh (<see cref="PropWashMeshLayer.BridgeData"/>) and its calculated markers
    /// (<c>(X0+X, Y0+Y, Z)</c>) are model-space grid coordinates, and so are the vessel hulls drawn with it.
    /// The MapLayer is retained in the preprojected coordinate space, so the model→view step must be applied here
    /// explicitly by the host viewer.
    /// </summary>
    public EVRALIX.Visualization.Geometry.ICoordinateTransform2D LayerToView { get; set; }

    /// <summary>
    /// Renders the PropWash mesh/point calculated field and the co-rendered ship assets.
    /// This is the MapLayer twin of <see cref="PropWashMeshLayer"/>'s drawing code.
    /// </summary>
    /// <param name="ctx">The 2-D render context.</param>
    /// <param name="view">The view currently being rendered.</param>
    public override void Render(IRenderContext ctx, IViewport view)
    {
        // Exactly the native early-outs: hidden when not wanted, a freshly loaded model not yet bridged, or data absent.
        var data = m_layer.BridgeData;
        // Mesh mode also needs both bridge origin arrays, not just the data.
        if (m_layer.ShadingStyle == ShadingStyle.NoShading || data is null
            || m_layer.BridgeX0 is null || m_layer.BridgeY0 is null) return;

        // Every style other than None and Mesh falls through to the points path.
        if (m_layer.ShadingStyle == ShadingStyle.NodeGradient)
            RenderMesh(ctx, view, data);
        else                                                   // every other style → the mesh points
            RenderPoints(ctx, data);

        // Vessels follow the field in draw order and are drawn in both mesh and point modes.
        RenderVessels(ctx);
    }

    /// <summary>
    /// Renders the propWash model's calculated field as <i>points</i>, one point per (cell, radial) not blocked by the
    /// inundation mask, mirroring native <c>RenderPoints</c> / <c>RenderMeshPoints</c>.
    /// </summary>
    private void RenderPoints(IRenderContext ctx, float[][,,] data)
    {
        // Pick the data set(s) the native RenderPoints picks: class C < 0 (All) draws every dataset, else only the first.
        if (m_layer.ClassOption < 0)
        {
            // BridgeX0 and BridgeY0 must hold at least as many entries as data, one origin per
            // dataset.
            for (int c = 0; c < data.Length; c++)
                RenderMeshPoints(ctx, data[c], m_layer.BridgeX0![c], m_layer.BridgeY0![c]);
        }
        else
        {
            // Any non-negative class draws only dataset 0, e.g. ClassOption 2 still draws data[0].
            RenderMeshPoints(ctx, data[0], m_layer.BridgeX0![0], m_layer.BridgeY0![0]);
        }
    }

    // One dataset's cell-centre points, coloured per cell through the ramp when the style asks for it.
    private void RenderMeshPoints(IRenderContext ctx, float[,,] data, int x0, int y0)
    {
        var ramp = m_layer.ColorRamp;
        // This relies on enum order: only styles declared after Dot get per-cell ramp colours.
        // Dot, or any style without a ramp, draws every point in ColorPoint.
        bool rampColors = ramp is not null && m_layer.ShadingStyle > ShadingStyle.Color;
        var pts = new List<Vector3d>();
        var colors = rampColors ? new List<Color>() : null;
        // pts and colors grow in lockstep, one entry each per accepted cell, so DrawPoints can
        // pair them by index.
        WalkMeshPoints(data, x0, y0, m_layer.BridgeBlocked, m_layer.BridgeRadialCount, ramp, rampColors,
            ToViewAt, pts, colors);
        // When every cell is blocked or NaN, no draw call is made.
        if (pts.Count == 0) return;

        // IsSmooth selects round points, otherwise square.
        var style = new SymbolStyle(m_layer.ColorPoint, m_layer.Size, m_layer.IsSmooth ? SymbolShape.Circle : SymbolShape.Square);
        if (rampColors)
            ctx.DrawPoints(pts.ToArray(), colors!.ToArray(), ref style);
        else
            ctx.DrawPoints(pts.ToArray(), ref style);
    }

    /// <summary>
    /// Walks one mesh dataset, mirroring the native <c>RenderMeshPoints</c>. For each radial <c>R</c> (capped to the
    /// data's third dimension, as native) and each cell <c>C</c> of the data (cells past the inundation mask are
    /// NaN), the cell-centre triad (<c>X0 + X, Y0 + Y, Z</c>) is mapped through <paramref name="toScene"/> unless
    /// its X is NaN. When the colour ramp is wanted the colour is resolved per cell by the SAME
    /// <see cref="ColorRamp.Interpolate"/> the GPU recolour path uses.
    /// </summary>
    internal static void WalkMeshPoints(float[,,] data, int x0, int y0, int[] blocked, int radialCount,
        ColorRamp? ramp, bool rampColors, Func<double, double, double, Vector3d> toScene,
        List<Vector3d> pts, List<Color>? colors)
    {
        if (data is null || blocked is null) return;
        // A radialCount larger than the data's third dimension is clipped.
        int count = Math.Min(radialCount, data.GetLength(2));
        for (int radial = 0; radial < count; radial++)
        {
            // Cells past the snapshot's own blocked (inundation) count are NaN in its data; blocked
            // holds the counts of the last snapshot only, so the walk runs over the data's own length.
            for (int cell = 0; cell < data.GetLength(1); cell++)
            {
                // Only X is tested for NaN. A cell with a finite X is drawn whatever its Y and Z
                // hold.
                if (float.IsNaN(data[0, cell, radial]))
                    continue;
                // Slot 0 is the X offset, slot 1 the Y offset and slot 2 the Z value. For example,
                // x0 = 100 and X = 2.5 give a view X of 102.5. Z also drives the ramp colour, and
                // the points path passes it on but ToView drops it.
                pts.Add(toScene(x0 + data[0, cell, radial], y0 + data[1, cell, radial], data[2, cell, radial]));
                if (rampColors)
                    colors!.Add(ramp!.Interpolate(data[2, cell, radial], false));
            }
        }
    }

    private void RenderMesh(IRenderContext ctx, IViewport view, float[][,,] data)
    {
        // MapLayer TWIN of PropWashMeshLayer's mesh mode: a retained MeshLayer fed by a reusable mesh source.
        var ramp = m_layer.ColorRamp;
        (object, object, object, int, object, float, float, bool, int, object) stamp = (data, m_layer.BridgeX0,
            m_layer.BridgeY0, m_layer.ClassOption, ramp?.ColorBlend,
            ramp?.MinValue ?? 0f, ramp?.MaxValue ?? 0f, ramp?.IsReverse ?? false,
            m_layer.ColorPoint.ToArgb(), m_layer.BridgeToViewer);
        // The host is created on first mesh render and reused for the life of the layer.
        m_meshHost ??= new MeshLayer { Name = "PropWashMesh" };
        // Full mesh re-check only when the appearance actually changed.
        if (!stamp.Equals(m_meshStamp))
        {
            (object, object, object, int, object) geomKey = (data, m_layer.BridgeX0, m_layer.BridgeY0, m_layer.ClassOption, m_layer.BridgeToViewer);
            if (m_meshSource is null || !geomKey.Equals(m_meshSourceKey))
            {
                // GEOMETRY changed → (re)bake the reusable source and hand it to the host (redraws).
                m_meshSource = new PropWashMeshSource(data, m_layer.BridgeX0, m_layer.BridgeY0, m_layer.ClassOption, false);
                m_meshSourceKey = geomKey;
                // The delegate reads m_layer.ColorRamp and ColorPoint each time it is called, not
                // the values at creation. It is built once and still follows later ramp edits
                // without being replaced.
                m_meshColorMap ??= v => PropWashMeshSource.ColorFor(m_layer.ColorRamp, m_layer.ColorPoint, v);
                m_meshHost.SetSource(m_meshSource, m_meshColorMap);
            }
            // Ramp-only: the host's colour texture + contour field re-bake via its recolour hook.
            m_meshHost.RefreshFromSource(LayerToView);
            // The stamp is stored only after the refresh, so an exception during the bake leaves
            // the old stamp and the next render tries again.
            m_meshStamp = stamp;
        }
        m_meshHost.Render(ctx, view);
    }

    /// <summary>
    /// Bakes one dataset into a triangle mesh, mirroring the native <c>RenderMesh</c>. The mesh grid is
    /// (column, row) = (cell, radial); every grid quad is split into two triangles when all four corners are finite,
    /// or into one when three are, sharing corners with its neighbours via the index buffer (each vertex once).
    /// </summary>
    internal static void BakeOneMesh(float[,,] data, int x0, int y0, ColorRamp? ramp, Color fallbackColor, Func<double, double, double, Vector3d> toScene,
        List<Vector3d> positions, List<Color> colors, List<int> indices)
    {
        if (data is null) return;
        int cells = data.GetLength(1), radials = data.GetLength(2);

        // 1) Vertices + the (cell,radial)→vertex index map (-1 where the data is NaN).
        int[,] map = new int[cells, radials];
        // Unlike WalkMeshPoints, no blocked mask and no radial cap apply here. Every cell with a
        // finite X becomes a vertex, and a NaN X leaves a -1 hole that removes the neighbouring
        // quads' triangles touching it.
        for (int C = 0; C < cells; C++)
            for (int R = 0; R < radials; R++)
            {
                if (float.IsNaN(data[0, C, R])) { map[C, R] = -1; continue; }
                // The vertex index is the running count of the shared positions list, not a
                // per-dataset index. When several datasets are baked into the same lists, later
                // datasets' indices continue after earlier ones and stay valid in the combined
                // buffer.
                map[C, R] = positions.Count;
                positions.Add(toScene(x0 + data[0, C, R], y0 + data[1, C, R], data[2, C, R]));
                // Per-vertex color from the host ramp (same Interpolate the per-point/GPU paths use), else the fallback.
                colors.Add(ramp is not null ? ramp.Interpolate(data[2, C, R], false) : fallbackColor);
            }

        // 2) Triangles over each quad's finite corners (adjacent cells then share an edge automatically).
        for (int C = 0; C < cells - 1; C++)
            for (int R = 0; R < radials - 1; R++)
            {
                // The corners are a=(C,R), b=(C+1,R), c=(C,R+1) and d=(C+1,R+1). With all four
                // finite, the triangles a-b-c and d-c-b share edge b-c and keep one winding. With
                // three finite, one triangle in the same winding is emitted. With fewer than
                // three, nothing is emitted, so a 3x2 grid gives at most 2 quads, 4 triangles and
                // 12 indices.
                int a = map[C, R], b = map[C + 1, R], c = map[C, R + 1], d = map[C + 1, R + 1];
                if (a >= 0)
                {
                    if (b >= 0 && c >= 0)
                    {
                        indices.Add(a); indices.Add(b); indices.Add(c);
                        if (d >= 0) { indices.Add(d); indices.Add(c); indices.Add(b); }
                    }
                    else if (b >= 0 && d >= 0) { indices.Add(a); indices.Add(b); indices.Add(d); }
                    else if (c >= 0 && d >= 0) { indices.Add(a); indices.Add(d); indices.Add(c); }
                }
                else if (b >= 0 && c >= 0 && d >= 0)
                {
                    indices.Add(b); indices.Add(d); indices.Add(c);
                }
            }
    }

    private void RenderVessels(IRenderContext ctx)
    {
        // Empty & hidden when ShowVessel is off — the native draws vessels only then.
        if (!m_layer.ShowVessel) return;
        var ships = m_layer.Model?.PropWash?.GetShip(m_layer.ClassOption, true);
        if (ships is null || ships.Count == 0) return;                  // native skips when none apply

        // Time is in days from BaseDate, so 0.25 is six hours after the base date.
        var time = m_layer.BaseDate.AddDays(m_layer.Time);
        foreach (var ship in ships)
        {
            var pos = ship.GetPosition(time, m_layer.BaseDate);
            // A ship with no position at this time is skipped, and the others are still drawn.
            if (pos is null) continue;
            ShipTrackMapLayer.RenderVesselHull(ctx, ship, pos, LayerToView);
        }
    }

    /// <summary>
    /// World→screen, mirroring native <c>viewer.LinearTransformToView(x, y, out X, out Y)</c>. In the retained model
    /// the layer produces view-space geometry via <see cref="LayerToView"/>; with none assigned geometry is assumed to
    /// be in "view space" already (identity).
    /// </summary>
    private Vector3d ToView(double x, double y)
    {
        // Transform writes the view coordinates back into x and y. With no transform the input is
        // returned unchanged.
        LayerToView?.Transform(x, y, out x, out y);
        return new Vector3d(x, y, 0);
    }

    // Adapter so the shared walker's delegate param is a single method group target.
    private Vector3d ToViewAt(double x, double y, double z) => ToView((float)x, (float)y);
}

/// <summary>
/// Retained-mode bake of one or more PropWash datasets for the shared <see cref="MeshLayer"/> host. It applies the
/// coordinate transform supplied by the host when the host rebuilds its geometry, and keeps the Z of every emitted
/// vertex as the scalar field.
/// </summary>
internal sealed class PropWashMeshSource : IMeshSource
{
    private readonly float[][,,] _data;
    private readonly int[] _x0, _y0;
    private readonly int _classOption;
    private readonly bool _keepZ;
    /// <summary>
    /// This stays null until the first BuildGeometry call, and SampleScalar then returns an empty
    /// array.
    /// </summary>
    private List<float>? _scalar;                                    // Z per emitted vertex (emission order) for sampling.

    /// <summary>Creates a mesh-bake source over the supplied grid; <paramref name="keepZ"/> carries the real Z (sim-elevation mode).</summary>
    public PropWashMeshSource(float[][,,] data, int[] x0, int[] y0, int classOption, bool keepZ)
    { _data = data; _x0 = x0; _y0 = y0; _classOption = classOption; _keepZ = keepZ; }

    /// <summary>The ramp→colour the bake used; <c>null</c> → the flat fallback (matches the GPU's no-ramp path).</summary>
    public static Color ColorFor(EVRALIX.Common.Graphics.ColorRamp? ramp, Color fallback, float value)
        => ramp is null ? fallback : ramp.Interpolate(value, false);

    /// <summary>
    /// Bakes one dataset (or all when <c>classOption &lt; 0</c>) into the per-cell mesh, routing every model vertex
    /// through the host-supplied <c>toWorld</c> and recording its Z (the contour field).
    /// </summary>
    public EVRALIX.Visualization.Rendering.MeshData BuildGeometry(EVRALIX.Visualization.Geometry.ICoordinateTransform2D? toWorld)
    {
        var positions = new List<Vector3d>();
        var colors = new List<Color>();
        var indices = new List<int>();
        // A fresh list on every build keeps a rebuild from appending to the previous bake's
        // values.
        _scalar = new List<float>();
        // The shared bake's toScene — now the host-supplied geometry transform — records Z per vertex in EMISSION
        // order (it is called exactly once per emitted vertex), which is the exact-Z input SampleScalar returns.
        var toScene = (double x, double y, double z) =>
        {
            // Z is recorded before the transform and before any narrowing, exactly once per call.
            // BakeOneMesh calls toScene once per emitted vertex, so _scalar[i] is the Z of vertex
            // i. Any extra or skipped call here would shift every later scalar against its vertex.
            _scalar.Add((float)z);
            // Unless the real Z is kept, X,Y are narrowed to float precision before the transform and Z is flattened.
            double sx = _keepZ ? x : (float)x, sy = _keepZ ? y : (float)y;
            toWorld?.Transform(sx, sy, out sx, out sy);
            // Without keepZ every vertex lies at Z 0, and the real elevation survives only in
            // _scalar.
            return new Vector3d(sx, sy, _keepZ ? z : 0);
        };
        // The same class rule as RenderPoints applies here. _x0 and _y0 must be at least as long
        // as _data when classOption is negative.
        if (_classOption < 0)
            for (int c = 0; c < _data.Length; c++) PropWashMeshMapLayer.BakeOneMesh(_data[c], _x0[c], _y0[c], null, default, toScene, positions, colors, indices);
        else
            PropWashMeshMapLayer.BakeOneMesh(_data[0], _x0[0], _y0[0], null, default, toScene, positions, colors, indices);
        // The colours collected by the bake are not passed on, because BakeOneMesh gets a null
        // ramp here. Colouring is left to the host through the scalar field and the colour map
        // given to SetSource.
        return new EVRALIX.Visualization.Rendering.MeshData(positions.ToArray(), indices.ToArray(), null, null, null, null);
    }

    /// <summary>The mesh's exact Z per vertex, emission order — contour generation bypasses its position round trip.</summary>
    public float[] SampleScalar() => _scalar?.ToArray() ?? Array.Empty<float>();
}

/// <summary>
/// Presentation support for the model selection highlight. Bakes the markers drawn around the selected
/// <see cref="SelectedObject">selections</see> — the PropWash vessel's hull, its selected track in red and a
/// red/yellow box marker on the selected track point — as platform-agnostic shapes ready to feed a retained
/// <em>selection layer</em> (a <see cref="ShapeSetLayer"/>); committed whenever the selection changes.
/// <para>
/// This is a MapLayer twin of native <c>Cartography.HighlightSelection</c>. The scene mapping is supplied by the
/// caller's factory, so the same bake serves the flat and the elevated selection layer.
/// </para>
/// </summary>
public static partial class SelectionHighlightBaker
{
    private static readonly PenStyle DefaultPen = new(Color.Black, 2);

    /// <summary>
    /// Bakes the highlight markers for every object in <paramref name="objects"/> into <paramref name="shapes"/> — the
    /// native <c>HighlightSelection</c> over the live selection set. Store this in <see cref="ShapeSetLayer.SetShapes"/>.
    /// </summary>
    /// <param name="shapes">The retained selection-layer shape list to (re)populate in place.</param>
    /// <param name="objects">The live selection set to highlight.</param>
    /// <param name="viewer">The 3-D viewer (map scale for the symbol sizing).</param>
    /// <param name="trans">World→WGS84 transform (for the symbol radius).</param>
    /// <param name="level">The ship's attached-scenario level, for the vessel <c>BoxAsset</c> label contract.</param>
    /// <param name="showOrigin">Whether station shapes include their labels.</param>
    /// <param name="sceneFactory">Supplies the Flat/Elevated scene bridge for the active transform.</param>
    public static void Bake(List<ShapeSetLayer.Shape> shapes, IEnumerable<object>? objects, EVRALIX.Common.OpenGL.Viewer viewer,
        ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation? trans, float level, bool showOrigin,
        Func<ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation?, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene> sceneFactory)
    {
        // A null list, selection or factory bakes nothing and leaves shapes untouched.
        if (shapes is null || objects is null || sceneFactory is null) return;
        EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene = sceneFactory(trans);
        foreach (var o in objects)                                 // native foreach + `if (SelectedObject s = o as SelectedObject)`
        {
            // Anything that is not a SelectedObject goes to BakeObject with the full set of
            // arguments.
            if (o is SelectedObject s) BakeSelected(shapes, s, viewer, trans, toScene);
            else BakeObject(shapes, o, viewer, trans, level, showOrigin, sceneFactory, toScene);
        }
    }

    // HighlightSelection's `if (SelectedObject s = o as SelectedObject)` arm, per Type.
    private static void BakeSelected(List<ShapeSetLayer.Shape> shapes, SelectedObject sel, EVRALIX.Common.OpenGL.Viewer viewer,
        ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation? trans, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
    {
        if (sel.Type == ObjectType.PropWashShip)                   // the native `case ObjectType.PropWashShip:`
        {
            if (sel.Objects is null || sel.Objects.Length == 0) return;   // native `if (arr == null || Length == 0) break;`
            if (sel.Objects[0] is not ShipInfo ship) return;               // native `if (obj is not ShipInfo) break;`
            // The time is the selection layer's base date plus its Time in days, e.g. 1.5 is 36
            // hours later.
            var time = sel.Layer.BaseDate.AddDays(sel.Layer.Time);
            var current = ship.GetPosition(time, sel.Layer.BaseDate);      // native GetPosition(time, layer)
            // A ship with no position at that time gets no hull.
            if (current is null) return;
            BakeHull(shapes, ship, current, toScene);
        }
        else if (sel.Type == ObjectType.PropWashTrackCurrent || sel.Type == ObjectType.PropWashTracksAll)
        {
            // the native `case ObjectType.PropWashTrackCurrent / PropWashTracksAll:`.
            // Resolve the native Cartography WalkTracks roles: [0]=ship, [1]=track, [2]=trackpoint, level = depth.
            if (sel.Objects is null || sel.Objects.Length == 0) return;
            var ship = sel.Objects[0] as ShipInfo;
            ShipTrack? track = null;
            ShipTrackPoint? point = null;
            // With ShowAllTracks set, only the tracks are drawn. The ship-layer bake, the single
            // red track and the box marker are all skipped.
            if (ship is not null && ship.ShipInfoData.ShowAllTracks)
            {
                BakeAllTracks(shapes, ship, Color.Red, toScene);
                return;
            }

            // Objects[1] and Objects[2] are read only when Level says they were picked, so Objects
            // must hold at least Level entries. Otherwise the ship's first track and that track's
            // first point are used.
            if (sel.Level > 1 && sel.Objects[1] is ShipTrack picked1) track = picked1;
            else if (ship is not null && ship.Tracks is { Count: > 0 }) track = ship.Tracks[0];
            if (sel.Level > 2 && sel.Objects[2] is ShipTrackPoint picked2) point = picked2;
            else if (track?.track is { Count: > 0 }) point = track.track[0];

            // The ship-layer bake runs only when the ship's Parent is a ShipTrackLayer.
            if (ship?.Parent is EVRALIX.EFDC.ViewLayers.ShipTrackLayer layer)
                layer.BakeSelectedShip(shapes, ship, toScene);

            if (track is not null)
                BakeWholeTrack(shapes, track, Color.Red, 1f, toScene);   // the selected track (native red TRACK)

            if (point is not null)                                 // the native `else if (pt != null)` → BoxAsset
            {
                // The box half-size is derived from 6 through viewer.Distance, so it follows the
                // view scale rather than being a fixed map length.
                double halfSize = viewer.Distance(6, EVRALIX.Common.Mapping.Cartography.GetInvCoordTrans(trans));
                EVRALIX.Common.ViewLayers.SelectionShapeBridge.BakeBoxMarker(shapes, point.x, point.y, halfSize, toScene,
                    Color.Red, new PenStyle(Color.Yellow));
            }
        }
        // Every other selection type draws nothing.
    }

    // The native `Point pt` tail when the selected object is its own point (SelectionType.Point)
    // — a diamond symbol, baked in the scene bridge's frame (view Z preserved).
    private static void BakePointMarker(List<ShapeSetLayer.Shape> shapes, EVRALIX.Common.Geometry.Point3D pt,
        EVRALIX.Common.OpenGL.Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation? trans,
        EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
    {
        // The diamond symbol's Radius = Size * Scale: native SetMarkerScale, inlined — a pixel symbol is scaled by
        // the view distance (Distance(size) / Size / 2), otherwise by the map radius (Radius(pt, size) / Size / 2).
        var box = new EVRALIX.Common.Geometry.SymbolObject(EVRALIX.Common.Geometry.SymbolStyle.RotatedSquare, Color.Red) { Size = 10 };
        // With Size 10 the outline pen is 2.5 wide.
        box.Outline = new Pen(Color.Yellow, box.Size / 4);     // native: Size/4 (a Pen alongside the Brush fill)
        if (viewer is not null)
        {
            double distance = viewer.Distance(box.Size, EVRALIX.Common.Mapping.Cartography.GetInvCoordTrans(trans));
            bool isGeo = trans is not null && trans.SourceCS is ProjNet.CoordinateSystems.GeographicCoordinateSystem;
            double r = EVRALIX.Common.Mapping.Cartography.Radius(new EVRALIX.Common.Geometry.Point3D(pt.X, pt.Y, pt.Z), box.Size, isGeo);
            // The diamond's radius is Size * Scale, which is half the chosen distance. For
            // example, a distance of 40 with Size 10 gives Scale 40 / 10 / 2 = 2 and a radius of
            // 20.
            box.Scale = box.IsPixels ? (float)distance / box.Size / 2 : (float)r / box.Size / 2;
        }
        if (!box.NoStyle)                                          // native SymbolObject.Style branch:
        {
            EVRALIX.Common.ViewLayers.SymbolShapeBridge.Bake(shapes, box.Style, pt.X, pt.Y,
                box.Scale * box.Size, new EVRALIX.Common.Mapping.ProjNetTransform2D(() => trans),
                EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(box.Outline), box.FillColor, toScene(pt.X, pt.Y, pt.Z).Z);
        }
        else                                                       // native: the two-dot marker
        {
            EVRALIX.Common.ViewLayers.PolylineShapeBridge.BakeTwoDotMarker(shapes, box, toScene(pt.X, pt.Y, pt.Z));
        }
    }

    /// <summary>The native PropWashShip arm (mode-parameterised): the hull at the current track point, outlined
    /// yellow/black, in the frame supplied by <paramref name="toScene"/>.</summary>
    internal static void BakeHull(List<ShapeSetLayer.Shape> shapes, ShipInfo ship, ShipTrackPoint current, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
    {
        // The native PropWashShip arm = DrawHull with the CURRENT track point.
        ShipTrackMapLayer.BuildFlatHullShapes(ship, current, 0f,
            (x, y, z) => toScene(x, y, z), shapes,
            new Color?(Color.Yellow), new Color?(Color.Black), 1f);
    }

    // ObjectType.PropWashTrackCurrent arm: the selected track from DateTime.MinValue with an unbounded gap and no
    // past/future window.
    private static void BakeWholeTrack(List<ShapeSetLayer.Shape> shapes, ShipTrack trk, Color color, float width,
        EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
        => BakeTrackWindow(shapes, trk, System.DateTime.MinValue, float.MaxValue, 0f, 0f, color, width, toScene);

    /// <summary>The track window — the track line PLUS its points (drawn red).</summary>
    internal static void BakeTrackWindow(List<ShapeSetLayer.Shape> shapes, ShipTrack trk, System.DateTime time, float gap, float pastDays, float futureDays,
        Color color, float width, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
    {
        BakeTrackLine(shapes, trk, time, gap, pastDays, futureDays, color, width, toScene);
        // Track points are always red at 4 px, whatever colour and width the line uses.
        BakeTrackPoints(shapes, trk, time, pastDays, futureDays, Color.Red, 4f, toScene);
    }

    /// <summary>The track LINE arm — the windowed track drawn as strips with the given colour and width.</summary>
    internal static void BakeTrackLine(List<ShapeSetLayer.Shape> shapes, ShipTrack trk, System.DateTime time, float gap,
        float pastDays, float futureDays, Color color, float width, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
        => BakeTrackStrips(shapes, trk, time, gap, pastDays, futureDays, new PenStyle(color, width), toScene);

    /// <summary>The track POINTS arm — one mark per track point inside the window.</summary>
    internal static void BakeTrackPoints(List<ShapeSetLayer.Shape> shapes, ShipTrack trk, System.DateTime time,
        float pastDays, float futureDays, Color color, float sizePx, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
    {
        var marks = new List<Vector3d>();
        // Track points and strips are placed at Z 0 before the scene bridge maps them.
        ShipTrackMapLayer.WalkWindowPoints(trk, time, pastDays, futureDays, (x, y) => marks.Add(toScene(x, y, 0)));
        EVRALIX.Common.ViewLayers.SelectionShapeBridge.BakeMarks(shapes, marks, color, sizePx);
    }

    // Strip-split polyline: each break closes the current strip, which is kept when it has at least two points.
    private static void BakeTrackStrips(List<ShapeSetLayer.Shape> shapes, ShipTrack trk, System.DateTime time, float gap,
        float pastDays, float futureDays, PenStyle pen, EVRALIX.Common.ViewLayers.SelectionShapeBridge.ToScene toScene)
    {
        var strip = new List<Vector3d>();
        ShipTrackMapLayer.WalkWindow(trk, time, gap, pastDays, futureDays,
            (x, y) => strip.Add(toScene(x, y, 0)),
            () =>
            {
                // ToArray copies the strip before Clear, so stored strokes are unaffected by
                // reuse. A strip of fewer than two points is dropped.
                if (strip.Count >= 2) shapes.Add(new ShapeSetLayer.Stroke(strip.ToArray(), pen));
                strip.Clear();
            });
    }
}

/// <summary>
/// The presentation glue for ONE retained model selection layer: bakes the selection markers into the layer's
/// <see cref="ShapeSetLayer"/> and exposes it via <see cref="FlatShapes"/> for the host to draw with native
/// <c>SelectionLayer</c> placement, with the marker COMPUTATION extracted into
/// <see cref="SelectionHighlightBaker"/> (unit-testable without a GL context).
/// </summary>
public sealed class SelectionHighlightRenderer
{
    private readonly EVRALIX.Common.SystemHelpers.Selection m_selection;
    private ShapeSetLayer? m_sceneShapes;
    private readonly ShapeSetLayer m_flatShapes = new() { Name = "Selection" };

    /// <summary>Creates a renderer bound to the live selection set.</summary>
    /// <param name="selection">The selection set whose objects are highlighted.</param>
    public SelectionHighlightRenderer(EVRALIX.Common.SystemHelpers.Selection selection) => m_selection = selection;

    /// <summary>The retained flat selection-marker shapes for this layer.</summary>
    public ShapeSetLayer FlatShapes => m_flatShapes;

    /// <summary>The number of times the flat selection-marker shapes were re-baked.</summary>
    public int FlatBakes { get; private set; }

    /// <summary>Synchronizes the flat selection-marker shape list with current selection objects.</summary>
    /// <param name="viewer">The 3-D viewer (map scale for the symbol sizing).</param>
    /// <param name="trans">World→WGS84 transform (for the symbol radius).</param>
    /// <param name="level">The ship's attached-scenario level, for the vessel <c>BoxAsset</c> label contract.</param>
    /// <param name="showOrigin">Whether station shapes include their labels.</param>
    public void Sync(EVRALIX.Common.OpenGL.Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation? trans, float level, bool showOrigin)
    {
        var shapes = new List<ShapeSetLayer.Shape>();
        SelectionHighlightBaker.Bake(shapes, m_selection.Objects, viewer, trans, level, showOrigin,
            EVRALIX.Common.ViewLayers.SelectionShapeBridge.Flat);
        // An empty bake only hides the layer. Its old shapes stay in place, and FlatBakes counts
        // only non-empty bakes.
        m_flatShapes.Visible = shapes.Count > 0;
        if (shapes.Count == 0) return;                             // stale shapes are hidden, keeping the retained allocations
        FlatBakes++;
        m_flatShapes.SetShapes(shapes);                            // redraw only on the (rare) change path
    }

    /// <summary>
    /// The selection markers in the ELEVATED scene frame — native <c>SelectionLayer.DrawScene</c>: the same bake as
    /// <see cref="Sync"/>, rendered through the retained scene bridge.
    /// </summary>
    /// <param name="ctx">The 3-D render context for the current backend.</param>
    /// <param name="state">Current scene state.</param>
    /// <param name="view">Current scene viewport.</param>
    /// <param name="viewer">The 3-D viewer supplying map scale and geometry transforms.</param>
    /// <param name="trans">World-to-WGS84 transform.</param>
    /// <param name="level">Attached-scenario level for vessel label contracts.</param>
    /// <param name="showOrigin">Whether station shapes include their labels.</param>
    public bool DrawScene(IRenderContext ctx, in EVRALIX.Visualization.Rendering.SceneState state, IViewport view, EVRALIX.Common.OpenGL.Viewer viewer,
        ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation? trans, float level, bool showOrigin)
    {
        if (ctx is null) return false;
        var shapes = new List<ShapeSetLayer.Shape>();
        SelectionHighlightBaker.Bake(shapes, m_selection.Objects, viewer, trans, level, showOrigin,
            EVRALIX.Common.ViewLayers.SelectionShapeBridge.Elevated);
        // Nothing is created or drawn for an empty selection, and false tells the caller no
        // markers were rendered.
        if (shapes.Count == 0) return false;
        // The scene layer is created on first use and reused.
        m_sceneShapes ??= new ShapeSetLayer { Name = "Selection3D" };
        m_sceneShapes.SetShapes(shapes);
        EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx, in state, m_sceneShapes, view);  // the native reset stays outside
        return true;
    }
}
