using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// A pure-engine <see cref="MapLayer"/> backed by a legacy <see cref="Layer"/> (slice 2 of
    /// decision 64c12cc7). The legacy layer still owns update/geometry/editing; this adapter delegates
    /// rendering (<see cref="Render"/> -> <see cref="Layer.Draw"/>) and exposes the name/visibility/flags/
    /// legend contract so the composition engine can stack and project it.
    ///
    /// When a layer is rendered by the composition engine, the game/lab should skip
    /// <see cref="IGameLayer.Draw"/> for that same legacy layer (it is never an IGameLayer) to avoid drawing twice.
    /// </summary>
    public sealed class LegacyLayerMapAdapter : MapLayer, ISpatialQueryable
    {
        private readonly Layer _legacy;

        public LegacyLayerMapAdapter(Layer legacy)
        {
            _legacy = legacy ?? throw new ArgumentNullException(nameof(legacy));
        }

        /// <summary>Slice-3 factory: create the adapter for a legacy layer.</summary>
        internal static LegacyLayerMapAdapter Create(Layer legacy) => new LegacyLayerMapAdapter(legacy);

        /// <summary>The wrapped legacy layer, so the lab maps composer hits back to its own dialog/logic.</summary>
        public Layer LegacyLayer => _legacy;

        /// <summary>Whether the composer's <see cref="Render"/> should draw the wrapped legacy layer. A host that
        /// draws the content itself through the engine (e.g. the WMS/WFS child layers) disables this; default true.</summary>
        public bool RenderEnabled { get; set; } = true;

        /// <summary>Optional world(XY plane)->legacy transform so hits/selection use the layer's native coordinate
        /// system (e.g. RenderLayer.ConvertOriginalToScaled). Null = use the layer's own scale (no transform).</summary>
        public Func<Vector3d, Point3D> WorldToLayer { get; set; }

        /// <summary>Optional distance counterpart for layer-native tolerances. Null = use layer scale.</summary>
        public Func<double, double> WorldToLayerDistance { get; set; }

        /// <summary>
        /// These properties hold no state of their own; reads and writes go straight to the legacy
        /// layer.
        /// </summary>
        public override string Name
        {
            get => _legacy.Name;
            set => _legacy.Name = value;
        }

        /// <summary>
        /// Falls back to the legacy name when the layer is not ILiveDisplayName or its display name
        /// is null.
        /// </summary>
        public override string DisplayName => (_legacy as ILiveDisplayName)?.DisplayName ?? _legacy.Name;

        public override bool Visible
        {
            get => _legacy.IsVisible;
            set => _legacy.IsVisible = value;
        }

        public override bool IsSelectable
        {
            get => _legacy.IsSelectable;
            set => _legacy.IsSelectable = value;
        }

        public override bool IsEditable
        {
            get => _legacy.IsEditable;
            set => _legacy.IsEditable = value;
        }

        public override bool IsLabeled
        {
            get => _legacy.IsLabeled;
            set => _legacy.IsLabeled = value;
        }

        public override LegendContent GetLegend() => _legacy.GetLegend();

        // Delegates to the legacy render path.
        public override void Render(IRenderContext ctx, IViewport view)
        {
            // The engine context and viewport are ignored. Drawing goes through the legacy layer's
            // own viewer and is skipped without one.
            if (!RenderEnabled) return;
            var viewer = _legacy.Viewer;
            if (viewer != null)
                _legacy.Draw(viewer);
        }

        public IEnumerable<FeatureHit> Query(SpatialFilter filter, IViewport view)
        {
            var selection = new Selection();
            // Only point queries set an anchor. Other filters leave it at zero, so their
            // non-Point3D hits are placed at the origin.
            Vector3d anchorWorld = Vector3d.Zero;
            switch (filter)
            {
                case SpatialFilter.PointFilter p:
                    var screenPoint = p.ScreenPoint;
                    // A property cannot be passed by ref, so the screen point is copied to a local
                    // first.
                    anchorWorld = view.ScreenToWorld(ref screenPoint);
                    // The pixel tolerance becomes a world distance before conversion: 5 px at 0.2
                    // world units per pixel is 1 world unit.
                    double tolerance = ToLayerDistance(p.TolerancePx * view.WorldPerPixel);
                    var point = _legacy.GetObjectAt(ToLayerPoint(anchorWorld), (float)tolerance);
                    if (point != null) selection.Add(point);
                    break;
                case SpatialFilter.RectangleFilter r:
                    _legacy.SelectByRectangle(selection,
                        ToLayerPoint(new Vector3d(r.WorldRect.MinX, r.WorldRect.MinY, 0)),
                        ToLayerPoint(new Vector3d(r.WorldRect.MaxX, r.WorldRect.MaxY, 0)));
                    break;
                case SpatialFilter.CircleFilter c:
                    var center = ToLayerPoint(c.WorldCenter);
                    double radius = ToLayerDistance(c.WorldRadius);
                    // The circle is passed as its centre plus a point one radius along +X at the
                    // same Y and Z.
                    _legacy.SelectByCirle(selection, center, new Point3D(center.X + radius, center.Y, center.Z));
                    break;
                case SpatialFilter.PolygonFilter pf:
                    _legacy.SelectByPolygon(selection, ToPoints(pf.WorldVertices));
                    break;
                case SpatialFilter.PolylineFilter pl:
                    // Exactly two vertices select along a single segment; any other count goes to
                    // the polyline query.
                    if (pl.WorldVertices.Count == 2)
                        _legacy.SelectByLine(selection, ToLayerPoint(pl.WorldVertices[0]), ToLayerPoint(pl.WorldVertices[1]));
                    else
                        _legacy.SelectByPolyline(selection, ToPoints(pl.WorldVertices));
                    break;
            }

            // A filter type not matched above yields an empty result.
            var hits = new List<FeatureHit>(selection.Count);
            foreach (var feature in selection)
                hits.Add(ToHit(feature, anchorWorld));
            return hits;
        }

        /// <summary>
        /// With no query anchor, Point3D features keep their own position and everything else is
        /// placed at zero.
        /// </summary>
        public FeatureHit CreateHit(object feature) => ToHit(feature, Vector3d.Zero);

        private Point3D ToLayerPoint(Vector3d world)
        {
            // With no transform, world coordinates are used as layer coordinates unchanged.
            if (WorldToLayer == null) return new Point3D(world.X, world.Y, world.Z);
            return WorldToLayer(world);
        }

        private double ToLayerDistance(double worldDistance)
        {
            if (WorldToLayerDistance == null) return worldDistance;
            return WorldToLayerDistance(worldDistance);
        }

        private FeatureHit ToHit(object feature, Vector3d anchorWorld)
        {
            // Identity hash: unaffected by Equals/GetHashCode overrides and stable for the
            // object's lifetime, but not guaranteed unique.
            int id = RuntimeHelpers.GetHashCode(feature);
            Vector3d position;
            if (feature is Point3D p)
                position = new Vector3d(p.X, p.Y, p.Z);     // markers: the feature itself is world-placed
            else
                position = anchorWorld;                     // area/line hits anchor at the click point
            return new FeatureHit(this, id, position, 0, feature, null);
        }

        private Point3D[] ToPoints(IReadOnlyList<Vector3d> verts)
        {
            var pts = new Point3D[verts.Count];
            for (int i = 0; i < verts.Count; i++) pts[i] = ToLayerPoint(verts[i]);
            return pts;
        }
    }
}
