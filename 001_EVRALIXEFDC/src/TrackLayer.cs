using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;


namespace EVRALIX.EFDC
{
    /// <summary>Cyclone Track layer.</summary>
    public class TrackLayer<T> : EVRALIX.EFDC_Layer, IDisposable, ILayerNativeRender where T : CycloneTrack
    {
        TrackMapLayer m_mapLayer;

        // The track itself through the map compositor plus a labels-only overlay.
        NativeLayerSet m_native;

        /// <inheritdoc cref="ILayerNativeRender.NativeLayers"/>
        public override IReadOnlyList<MapLayer> NativeLayers => Native.Layers;

        /// <inheritdoc cref="ILayerNativeRender.LabelBakes"/>
        public int LabelBakes => Native.LabelBakes;

        /// <summary>Scene-direct render only: one <see cref="MarkerLayer"/> of dots centred on each track entry's map
        /// position. The per-point time labels are drawn by the native label pipeline (<see cref="Native"/>'s labels
        /// overlay), so this holds dot centres only. Rebuilt when the track content or the view changes.</summary>
        MarkerLayer m_sceneLayer;
        (object tracks, int count, object viewTransform) m_sceneStamp;

        /// <summary>A new instance for the track layer.</summary>
        /// <param name="id">The id of the layer in the min/maximum classification tables.</param>
        /// <param name="model">The model object.</param>
        public TrackLayer(int id, Model model) : base(id, model)
        {
            InitContexMenu();
            m_type = LayerType.TrackLayer;

            base.ID = id;
            FixedLayer = true;
            IsLegendOn = true;
            m_model = model;
            if (m_model != null)
            {
                // Bounds start at the grid extent; UpdateLables widens them to each track point.
                Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
                Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
            }
        }

        /// <summary>Adds an instance for the track layer</summary>
        /// <param name="id">The id of the layer in the min/maximum classification tables.</param>
        /// <param name="model">The model object.</param>
        /// <param name="par">The parameter object for this layer.</param>
        /// <param name="isView3D">If the data is 3D.</param>
        public TrackLayer(int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, bool isView3D) : this(id, model)
        {
            Parameter = par;
            Group     = par.Group;

            FieldData.FieldLayerNaming.ApplyGeneratedName(this, par.Name);

            if (isView3D)
                IsView3D = true;
        }

        /// <summary>Reloads the layer's objects from the model's cyclone tracks.</summary>
        public void RefreshFromModel()
        {
            Objects = new List<object>();
            foreach (var storm in m_model.Cyclone.Tracks)
            {
                // A new list each time changes the reference in the scene stamp, which forces the
                // markers to be rebuilt.
                Objects.Add(storm);
            }
        }

        /// <inheritdoc cref="OutlineLayer.GetLegend()" />
        public override LegendContent GetLegend()
        {
            var swatch = new LegendLine(Name, MapLayerBridge.ToPenStyle(LineStyle));

            return new LegendContent(Name, new LegendItem[] { swatch });
        }

        /// <summary>Update the contents of the label layer.</summary>
        public void UpdateLables()
        {
            Native.InvalidateLabels();
            m_label_list.Clear();

            foreach (CycloneTrack storm in Objects)
            {
                // The first point of each day is labelled with its date (and time, unless it falls at midnight), the
                // rest with the time alone; the date is the run's base date plus the point's time offset in days.
                // Without a model the label is the raw time offset.
                var previousDate = DateTime.MinValue;
                // previousDate resets for each storm, so every track's first point carries a date.
                for (var i = 0; i < storm.Points.Count; i++)
                {
                    var node = storm.Points[i];
                    // Bounds only grow here; points from earlier loads stay inside them.
                    Bounds.Add(node.X, node.Y, 0);

                    var label = node.Time.ToString("F2");
                    if (m_model != null)
                    {
                        // Point times are day offsets from the base date. An offset of 1.25 lands
                        // at 06:00 on the next day.
                        var rundate = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(node.Time);
                        if (previousDate.Date != rundate.Date)
                            label = rundate.Hour == 0 ? rundate.ToString("yyyy-MM-dd") : rundate.ToString("yyyy-MM-dd HH:mm");
                        else
                            label = rundate.ToString("HH:mm");
                        previousDate = rundate;
                    }

                    m_label_list.AddLabel(new Point3D((float)node.X, (float)node.Y, 0), label, null);
                }
            }
        }

        /// <summary>The <see cref="TrackMapLayer"/> the native overlay draws - created on first use with its
        /// transformations pointed at this layer's <c>_toViewer</c> / <c>_fromViewer</c>.</summary>
        public TrackMapLayer MapLayer => m_mapLayer ??= new TrackMapLayer(this)
        {
            LayerToView = new ProjNetTransform2D(() => _toViewer),
            ViewToLayer = new ProjNetTransform2D(() => _fromViewer),
        };

        /// <summary>The labels-only <see cref="ShapeSetLayer"/> of the native group.</summary>
        public ShapeSetLayer LabelLayer => Native.Labels;

        /// <summary>The native map-compositor group: the track via <see cref="MapLayer"/> plus a labels-only overlay.</summary>
        NativeLayerSet Native => m_native ??= new NativeLayerSet("Cyclone track labels", MapLayer);

        /// <inheritdoc cref="ILayerNativeRender.ClearDisplayList"/>
        public override void ClearDisplayList()
        {
            Native.Invalidate();
        }

        /// <inheritdoc cref="ILayerNativeRender.SyncNative"/>
        public override void SyncNative(Viewer viewer)
        {
            // A null viewer keeps the last one, which DrawScene relies on.
            if (viewer != null)
                m_viewer = viewer;

            if (!Native.Gate(m_visible, viewer, m_labeled))
                return;

            // Labels are projected through _toViewer and _fromViewer, so these are refreshed
            // before the labels are synced.
            UpdateTransformations(viewer);

            if (m_labeled)
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer, 0, null);
        }

        /// <summary>
        /// The cyclone track through <see cref="EVRALIX.Visualization.Rendering.SceneRenderer"/> - one
        /// <see cref="MarkerLayer"/> of dots centred on each entry's own map position.
        /// </summary>
        /// <returns><c>false</c> where there is nothing to draw.</returns>
        public override bool DrawScene(EVRALIX.Visualization.Rendering.IRenderContext ctx,
                                       in EVRALIX.Visualization.Rendering.SceneState state,
                                       EVRALIX.Visualization.Rendering.IViewport view)
        {
            if (!m_visible)
                return false;

            // DrawScene is given no viewer, so it uses the one SyncNative last kept.
            UpdateTransformations(m_viewer);

            var markers = SyncSceneMarkers();
            if (markers == null)
                return false;

            SceneLayerBridge.Render(ctx, in state, markers, view);
            return true;
        }

        /// <summary>The (rebuilt on change) track-entry dot markers - each at its own map position, filled black, held
        /// on a one-entry <see cref="MarkerLayer"/>. The per-entry time labels are not duplicated here.</summary>
        protected MarkerLayer SyncSceneMarkers()
        {
            if (Objects == null || Objects.Count == 0)
                return null;

            // Labels are off here because the native overlay already draws the time labels.
            m_sceneLayer ??= new MarkerLayer { Name = "Track3D", SizePx = 10f, Shape = SymbolShape.Circle, Labeled = false };

            // The tracks and the transform are compared by reference. Editing points in place
            // without changing their number or the list does not trigger a rebuild.
            var stamp = (tracks: (object)Objects, count: Objects.Count, viewTransform: (object)_toViewer);
            if (!stamp.Equals(m_sceneStamp))
            {
                var markers = new List<MarkerLayer.Marker>();
                foreach (var track in Objects)
                {
                    // Objects that are not cyclone tracks are skipped, not treated as errors.
                    if (!(track is CycloneTrack path))
                        continue;

                    foreach (var entry in path.Points)
                    {
                        var (mapX, mapY) = Cartography.Transform(_toViewer, entry.X, entry.Y);

                        markers.Add(new MarkerLayer.Marker(new Vector3d(mapX, mapY, 0), Color.Black, null, null));
                    }
                }

                m_sceneLayer.SetMarkers(markers);
                m_sceneStamp = stamp;
            }

            return m_sceneLayer;
        }
    }

    /// <summary>
    /// A cyclone track as a map-compositor pass: the track line, its point markers and a marker at the current time.
    /// </summary>
    public sealed class TrackMapLayer : MapLayer
    {
        private readonly EVRALIX.EFDC_Layer m_layer;

        /// <summary>Wraps <paramref name="layer"/>; its Objects are expected to all be <see cref="CycloneTrack"/>.</summary>
        public TrackMapLayer(EVRALIX.EFDC_Layer layer)
        {
            m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
            Name = "CycloneTracks";
            IsSelectable = false;
        }

        /// <summary>Layer (map) space to view (world) space.</summary>
        public ICoordinateTransform2D LayerToView { get; set; }

        /// <summary>View (world) space back to layer (map) space.</summary>
        public ICoordinateTransform2D ViewToLayer { get; set; }

        /// <inheritdoc/>
        public override void Render(IRenderContext ctx, IViewport view)
        {
            var trackPen = MapLayerBridge.ToPenStyle(m_layer.LineStyle);

            foreach (var obj in m_layer.Objects)
            {
                if (!(obj is CycloneTrack path))
                    continue;

                // vertices are X/Y layer coordinates
                var points = new Vector3d[path.Points.Count];
                for (var i = 0; i < path.Points.Count; i++)
                {
                    var point = path.Points[i];
                    points[i] = ToView((float)point.X, (float)point.Y);
                }

                // A one-point track draws no line, only its markers.
                if (points.Length >= 2)
                    ctx.DrawPolyline(points, in trackPen);

                if (m_layer.IsMarkerVisible)
                {
                    foreach (var node in path.Points)
                    {
                        DrawMarker(ctx, view, m_layer.Symbol, (float)node.X, (float)node.Y);
                    }
                }

                // mark where on the track the layer's current time sits; null when that time falls outside the track.
                var current = path.Interpolate(m_layer.Time);
                if (current != null)
                {
                    // The current-time marker is red and 30 pixels across.
                    var sym = new SymbolObject(SymbolStyle.Circle, Color.Red) { Size = 30.0f };
                    DrawMarker(ctx, view, sym, (float)current.X, (float)current.Y);
                }
            }
        }

        /// <summary>Draws <paramref name="sym"/> at a layer-space position, sized in pixels through
        /// <see cref="PixelsToLayerUnits"/> and submitted through <see cref="SymbolShapeBridge.Draw"/>.</summary>
        private void DrawMarker(IRenderContext ctx, IViewport view, SymbolObject sym, float x, float y)
        {
            if (sym == null)
                return;

            // Half the symbol size, in layer units, is the radius passed to the shape.
            var halfPixels         = 0.5 * PixelsToLayerUnits(view, sym.Size);
            // Outline and fill both take the symbol's fill colour.
            var outlineActiveColor = new PenStyle(sym.FillColor, 1.5f, LineDash.Solid);
            var fillActiveColor    = sym.FillColor;

            SymbolShapeBridge.Draw(ctx, sym.Style, x, y, halfPixels, LayerToView,
                                     outlineActiveColor, fillActiveColor, 0.0);
        }

        /// <summary>The length in layer units of <paramref name="px"/> screen pixels, measured at the viewport centre.</summary>
        private double PixelsToLayerUnits(IViewport view, float px)
        {
            // The scale is measured at the viewport centre. Under a projection that varies across
            // the view, sizes are exact only near the centre.
            var centreX = view.WidthPx / 2.0;
            var centreY = view.HeightPx / 2.0;

            var screen = new Vector2d(centreX, centreY);
            var start  = view.ScreenToWorld(ref screen);
            screen     = new Vector2d(centreX + px, centreY);
            var end    = view.ScreenToWorld(ref screen);

            double x0 = start.X, y0 = start.Y, x1 = end.X, y1 = end.Y;
            // With no transform, world units are taken as layer units.
            ViewToLayer?.Transform(x0, y0, out x0, out y0);
            ViewToLayer?.Transform(x1, y1, out x1, out y1);

            var dx = x1 - x0;
            var dy = y1 - y0;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Layer space to view (world) space.</summary>
        private Vector3d ToView(double x, double y)
        {
            // With no transform, the point passes through unchanged.
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0);
        }
    }
}
