using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using Color = System.Drawing.Color;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC.ViewLayers
{
    /// <summary>
    /// Implements the ship track layer.
    /// </summary>
    /// <remarks>
    /// Draws the past and future track lines and the vessel hull of every
    /// ship of the wrapped <see cref="ShipTrackLayer"/>, and keeps the
    /// layer's label positions current.
    /// </remarks>
    public sealed class ShipTrackMapLayer : MapLayer
    {
        /// <summary>
        /// Source of the model data, time, filters and styles. Never null after construction.
        /// </summary>
        private readonly ShipTrackLayer m_layer;
        /// <summary>
        /// Buffer for the polyline being built. Add appends a point and Flush draws and empties it,
        /// so every track segment drawn in one Render reuses it.
        /// </summary>
        private readonly List<Vector3d> m_strip = new List<Vector3d>();

        #region << Construction >>

        public ShipTrackMapLayer(ShipTrackLayer layer)
        {
            // A null layer throws ArgumentNullException.
            m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
            Name = "ShipTracks";
            IsSelectable = false;
        }

        /// <summary>
        /// Optional transform from track coordinates into view coordinates.
        /// When null, points pass through unchanged.
        /// </summary>
        public ICoordinateTransform2D LayerToView { get; set; }

        #endregion

        #region << MapLayer >>

        /// <summary>
        /// Draws nothing until the model has prop-wash data and the layer's time index is set. For
        /// each ship it draws a past pass and a future pass per track, then the hull.
        /// </summary>
        public override void Render(IRenderContext ctx, IViewport view)
        {
            var data = m_layer.Model?.PropWash;
            if (data == null) return;
            if (m_layer.TimeIdx == -1) return;        // not prepared

            // Time is BaseDate plus fractional days. For example, a Time of 1.25 is one day and
            // six hours after BaseDate.
            DateTime time = m_layer.BaseDate.AddDays(m_layer.Time);
            int layerOption = m_layer.LayerOption;

            // Labels are moved before drawing, using the same filters as the ship loop below.
            SyncLabelPositions();

            // This must sort the same way as SyncLabelPositions, whose label index depends on the
            // order in which ships are visited.
            var ships = m_layer.DrawnShips
                .OrderBy(s => s.ToString());

            foreach (var ship in ships)
            {
                var info = ship.ShipInfoData;
                int? activeFlag = info.active_flag;
                // active_flag is nullable. Because null < 1 is false, ships with no flag are
                // drawn, and only flags of zero or below are skipped.
                if (activeFlag < 1) continue;

                // A positive ActiveMSSI limits drawing to the ship with that mmsi. Zero or below
                // draws every ship.
                if (m_layer.ActiveMSSI > 0 && info.mmsi != m_layer.ActiveMSSI)
                    continue;

                if (ship.Tracks.Count < 1) continue;

                var current = ship.GetPosition(time, m_layer.BaseDate);
                // With ShowAnyTime, a ship with no position at this time falls back to the first
                // point of its first track. It stays null if that track is empty.
                if (current == null && m_layer.ShowAnyTime)
                    current = ship.Tracks[0].track.Count > 0 ? ship.Tracks[0].track[0] : null;

                var pastPen = MapLayerBridge.ToPenStyle(m_layer.StylePast);
                var futurePen = MapLayerBridge.ToPenStyle(m_layer.StyleFuture);

                for (int i = 0; i < ship.Tracks.Count; i++)
                {
                    // A non-negative LayerOption draws only the track with that index. A negative
                    // value draws all tracks.
                    if (layerOption >= 0 && i != layerOption) continue;

                    var trk = ship.Tracks[i];

                    // With ShowAnyTime, both passes run even when the day windows are zero.
                    if (m_layer.PastDays > 0 || m_layer.ShowAnyTime)
                        RenderPast(ctx, trk, current, time, in pastPen);

                    if (m_layer.FutureDays > 0 || m_layer.ShowAnyTime)
                        RenderFuture(ctx, trk, current, time, in futurePen, isLastTrack: i == ship.Tracks.Count - 1);
                }

                // The hull is drawn after all of this ship's track lines.
                if (m_layer.ShowVessel && current != null && !current.IsInvalid())
                    RenderVessel(ctx, ship, current);
            }
        }

        #endregion

        #region << Label bookkeeping >>

        /// <summary>
        /// Moves each ship's label to its current track position, or
        /// parks it at the origin when it has no position.
        /// </summary>
        internal void SyncLabelPositions()
        {
            var data = m_layer.Model?.PropWash;
            if (data == null) return;
            LabelList labels = m_layer.BridgeLabels;     // null before SetLabelList
            if (labels == null) return;

            DateTime time = m_layer.BaseDate.AddDays(m_layer.Time);

            const double parked = 0.0;
            // Every label starts parked, so the labels of ships skipped below stay at the origin.
            foreach (var label in labels) label.Position = new Point3D(parked, parked, 0);

            // drawn counts active ships before the MMSI and track filters. A ship therefore keeps
            // its label index when another ship is filtered out.
            int drawn = -1;
            var ships = m_layer.DrawnShips
                .OrderBy(s => s.ToString());

            foreach (var ship in ships)
            {
                var info = ship.ShipInfoData;
                int? activeFlag = info.active_flag;
                if (activeFlag < 1) continue;
                drawn++;

                if (m_layer.ActiveMSSI > 0 && info.mmsi != m_layer.ActiveMSSI)
                    continue;
                if (ship.Tracks.Count < 1) continue;

                var current = ship.GetPosition(time, m_layer.BaseDate);
                if (current == null && m_layer.ShowAnyTime)
                    current = ship.Tracks[0].track.Count > 0 ? ship.Tracks[0].track[0] : null;

                // The label index is the ship's rank among active ships. With a single label, or
                // more ships than labels, the extra ships write label 0. For example, with 3
                // labels and 5 active ships, ranks 0–2 use labels 0–2, and ranks 3 and 4 both
                // write label 0, so the last one wins.
                int j = (labels.Count > 1 && drawn < labels.Count) ? drawn : 0;
                if (labels.Count > 0)
                {
                    // Labels that are switched off, or that have no valid position, are parked as
                    // well.
                    labels[j].Position = (m_layer.IsLabeled && current != null && !current.IsInvalid())
                        ? new Point3D(current.x, current.y, 0)
                        : new Point3D(parked, parked, 0);
                }
            }
        }

        #endregion

        #region << Rendering primitives >>

        /// <summary>
        /// Walks the past part of a track: passes each valid point whose age
        /// lies in [0, <paramref name="pastDays"/>] (or every valid point with
        /// <paramref name="showAnyTime"/>) to <paramref name="add"/>, calls
        /// <paramref name="flush"/> at invalid points and at gaps longer than
        /// <paramref name="gap"/> minutes, and ends at the current position.
        /// </summary>
        internal static void WalkPast(ShipTrack trk, ShipTrackPoint current, DateTime time,
            float gap, float pastDays, bool showAnyTime,
            Action<double, double> add, Action flush)
        {
            // last starts at the first point, so the first gap measured is zero and never splits
            // the line.
            ShipTrackPoint last = trk.track.Count > 0 ? trk.track[0] : null;
            foreach (var edg in trk.track)
            {
                var isInvalid = edg.IsInvalid();
                var minutes = (float)edg.UTC.Subtract(last.UTC).TotalMinutes;
                // An invalid point ends the current polyline and is not drawn itself.
                if (isInvalid || (last != null && minutes > gap))
                    flush();
                if (!isInvalid)
                {
                    if (showAnyTime)
                        add(edg.x, edg.y);
                    else
                    {
                        // A positive elapsed is the point's age before time. For example, with
                        // pastDays 2, a point 1.5 days old is kept, while one 3 days old is
                        // skipped without ending the line.
                        var elapsed = time.Subtract(edg.UTC).TotalDays;
                        if (elapsed >= 0 && elapsed <= pastDays)
                            add(edg.x, edg.y);
                        else if (current != null && elapsed < 0)
                        {
                            // Connect the past back to the ship.
                            add(current.x, current.y);
                            break;
                        }
                    }
                }
                last = edg;
            }
            // The final flush draws whatever polyline is still open.
            flush();
        }

        /// <summary>The future-segment counterpart of <see cref="WalkPast"/>.</summary>
        internal static void WalkFuture(ShipTrack trk, ShipTrackPoint current, DateTime time,
            float gap, float futureDays, bool showAnyTime, bool isLastTrack,
            Action<double, double> add, Action flush)
        {
            ShipTrackPoint last = trk.track.Count > 0 ? trk.track[0] : null;
            // first marks that the current position still has to be prepended. It is false from
            // the start when there is no current position.
            bool first = (current != null);
            foreach (var edg in trk.track)
            {
                var isInvalid = edg.IsInvalid();
                var minutes = (float)edg.UTC.Subtract(last.UTC).TotalMinutes;
                if (isInvalid || (last != null && minutes > gap))
                    flush();
                if (!isInvalid)
                {
                    if (showAnyTime)
                    {
                        // The current position is prepended once, before the first kept point, so
                        // the future line starts at the ship. This is skipped for the last track.
                        if (first && !isLastTrack)
                            add(current.x, current.y);
                        add(edg.x, edg.y);
                        first = false;
                    }
                    else
                    {
                        // The sign is flipped so that positive means days ahead of time. For
                        // example, with futureDays 1, a point 6 hours ahead (0.25) is kept.
                        var elapsed = -time.Subtract(edg.UTC).TotalDays;
                        // A point exactly at time (0) is not drawn by this pass.
                        if (elapsed > 0 && elapsed <= futureDays)
                        {
                            if (first && !isLastTrack)
                                add(current.x, current.y);
                            add(edg.x, edg.y);
                            first = false;
                        }
                        else if (elapsed < 0)
                            continue;
                        else if (elapsed > futureDays)
                            break;
                    }
                }
                last = edg;
            }
            flush();
        }

        /// <summary>
        /// Draws the past segment: chronological points whose age lies in
        /// [0, <see cref="ShipTrackLayer.PastDays"/>], else the current
        /// position once a point falls after <paramref name="time"/>.
        /// </summary>
        private void RenderPast(IRenderContext ctx, ShipTrack trk,
            ShipTrackPoint current, DateTime time, in PenStyle pen)
        {
            // An in parameter cannot be captured by a lambda, so the pen is copied to a local
            // first.
            var penCopy = pen;
            WalkPast(trk, current, time, m_layer.Gap, m_layer.PastDays, m_layer.ShowAnyTime,
                Add, () => Flush(ctx, in penCopy));
        }

        /// <summary>
        /// Draws the future segment: chronological points whose time ahead lies in
        /// (0, <see cref="ShipTrackLayer.FutureDays"/>], preceded by the
        /// current position for every track but the last, and stops at the
        /// first point beyond the window.
        /// </summary>
        private void RenderFuture(IRenderContext ctx, ShipTrack trk,
            ShipTrackPoint current, DateTime time, in PenStyle pen, bool isLastTrack)
        {
            // The pen is copied for the same reason as in RenderPast.
            var penCopy = pen;
            WalkFuture(trk, current, time, m_layer.Gap, m_layer.FutureDays, m_layer.ShowAnyTime, isLastTrack,
                Add, () => Flush(ctx, in penCopy));
        }

        /// <summary>
        /// Draws the vessel hull: a filled outline plus its closed stroke.
        /// </summary>
        private void RenderVessel(IRenderContext ctx, ShipInfo ship, ShipTrackPoint current)
            => RenderVesselHull(ctx, ship, current, LayerToView);

        /// <summary>
        /// <see cref="RenderVessel"/>'s geometry helper.  <paramref name="toView"/>
        /// null means identity.
        /// </summary>
        internal static void RenderVesselHull(IRenderContext ctx, ShipInfo ship,
            ShipTrackPoint current, ICoordinateTransform2D toView)
        {
            var shapes = new List<ShapeSetLayer.Shape>(capacity: 2);
            // The level is 0. The builder's z is dropped because ToView always returns z 0.
            BuildFlatHullShapes(ship, current, 0f,
                (x, y, z) => ToView(toView, x, y), shapes);
            foreach (var shape in shapes)
            {
                // The fill comes before the stroke, so the outline is drawn over it.
                switch (shape)
                {
                    case ShapeSetLayer.Fill fill:
                        ctx.FillPolygon(fill.Points, fill.Style);
                        break;
                    case ShapeSetLayer.Stroke stroke:
                        ctx.DrawPolyline(stroke.Points, stroke.Pen);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one silver fill and one closed outline for the hull at current, with every vertex
        /// at the given level.
        /// </summary>
        internal static void BuildFlatHullShapes(ShipInfo ship, ShipTrackPoint current,
            float level,
            Func<double, double, double, Vector3d> toScene, List<ShapeSetLayer.Shape> shapes,
            Color? fillColor = null, Color? outlineColor = null, float outlineWidth = 1f)
        {
            // Shape must return at least five points when it is not null. A null result adds no
            // shapes.
            var pts = ship.Shape(current, level);
            if (pts == null) return;

            // Fill, silver unless a color is given.
            var posts = new Vector3d[5];
            // Fill vertices start at P1 and wrap around. At i = 4 the index reads pts[0], giving
            // P1, P2, P3, P4, P0.
            for (int i = 0; i < 5; i++)
            {
                var v = pts[(i + 1) % 5];
                posts[i] = toScene(v.X, v.Y, level);
            }
            shapes.Add(new ShapeSetLayer.Fill(posts, new FillStyle(fillColor ?? Color.Silver)));

            // Closed outline, P0..P4,P0.
            var post = new Vector3d[6];
            for (int i = 0; i < 5; i++)
                post[i] = toScene(pts[i].X, pts[i].Y, level);
            // Repeating the first vertex closes the outline.
            post[5] = post[0];
            shapes.Add(new ShapeSetLayer.Stroke(post,
                new PenStyle(outlineColor ?? Color.Black, outlineWidth, LineDash.Solid)));
        }

        // ---- window bounds ----------

        /// <summary>
        /// Walks a whole track, keeping positions whose age lies in
        /// [<paramref name="futureDays"/>, <paramref name="pastDays"/>] (all
        /// positions when <paramref name="time"/> is <see cref="DateTime.MinValue"/>).
        /// <paramref name="flush"/> is called at invalid points, at gaps longer
        /// than <paramref name="gap"/> minutes and at the end.
        /// </summary>
        internal static void WalkWindow(ShipTrack trk, DateTime time, float gap,
            float pastDays, float futureDays, Action<double, double> add, Action flush)
        {
            // last starts null, so the first point never triggers a gap split.
            ShipTrackPoint last = null;
            foreach (var edg in trk.track)
            {
                var isInvalid = edg.IsInvalid();
                if (isInvalid || (last != null && edg.UTC.Subtract(last.UTC).TotalMinutes > gap))
                    flush();
                if (!isInvalid)
                {
                    // DateTime.MinValue turns off the time window, and every valid point is kept.
                    if (time > DateTime.MinValue)
                    {
                        var days = time.Subtract(edg.UTC).TotalDays;
                        // days is the age before time, so a future bound is given as a negative
                        // value. For example, pastDays 1 with futureDays -0.5 keeps points from
                        // one day before time to 12 hours after it.
                        if (days >= futureDays && days <= pastDays)
                            add(edg.x, edg.y);
                    }
                    else
                        add(edg.x, edg.y);
                }
                last = edg;
            }
            flush();
        }

        /// <summary>
        /// <see cref="WalkWindow"/> without the gap splitting and chunk
        /// flush (one flat point callback).
        /// </summary>
        internal static void WalkWindowPoints(ShipTrack trk, DateTime time,
            float pastDays, float futureDays, Action<double, double> add)
        {
            foreach (var edg in trk.track)
            {
                // Invalid points are skipped without splitting, because this walk has no flush.
                if (edg.IsInvalid()) continue;
                if (time > DateTime.MinValue)
                {
                    var days = time.Subtract(edg.UTC).TotalDays;
                    if (days >= futureDays && days <= pastDays)
                        add(edg.x, edg.y);
                }
                else
                    add(edg.x, edg.y);
            }
        }

        // ---- box shape ----------------

        /// <summary>
        /// The vessel's hull as a box: top and bottom caps, five side faces
        /// and the outline of the top.
        /// </summary>
        internal static void BuildBoxHullShapes(ShipInfo ship, ShipTrackPoint current,
            float level, Func<double, double, double, Vector3d> toScene,
            List<ShapeSetLayer.Shape> shapes)
        {
            // No hull is built without a valid current position.
            if (current == null || current.IsInvalid()) return;
            var pts = ship.Shape(current, level);
            // The index wraps, so At(5) is P0 and the fifth side face closes the hull. pts is
            // checked for null before At is ever called.
            Vector3d At(int l, float z)
            {
                var p = pts[l % 5];
                return toScene(p.X, p.Y, z);
            }
            if (pts == null) return;

            // The draft defaults to 3 when the point has none, and the hull depth defaults to 1.5
            // × the draft.
            float d = current.d > 0 ? current.d : 3f;
            float sd = (float)(1.5f * d);
            float hd = ship.ShipInfoData.hull_depth.GetValueOrDefault() > 0
                ? ship.ShipInfoData.hull_depth.GetValueOrDefault()
                : sd;
            // For example, with level 0, d 4 and no hull_depth: bot is −4, hd is 6 and top is 2.
            float bot = level - d, top = bot + hd;

            var fs = new FillStyle(Color.Silver);
            var cap = new[] { At(1, top), At(2, top), At(3, top), At(4, top), At(0, top) };
            shapes.Add(new ShapeSetLayer.Fill(cap, fs));
            var roof = new[] { At(1, bot), At(2, bot), At(3, bot), At(4, bot), At(0, bot) };
            shapes.Add(new ShapeSetLayer.Fill(roof, fs));
            // Side face l joins corner l to corner l+1 at both heights.
            for (int l = 0; l < 5; l++)
                shapes.Add(new ShapeSetLayer.Fill(
                    new[] { At(l, bot), At(l + 1, bot), At(l + 1, top), At(l, top) }, fs));
            var pen = new PenStyle(Color.Black, 1f, LineDash.Solid);
            // Only the top edge is outlined, closed by repeating its first corner.
            var post = new Vector3d[6];
            for (int l = 0; l < 5; l++) post[l] = At(l, top);
            post[5] = post[0];
            shapes.Add(new ShapeSetLayer.Stroke(post, pen));
        }

        #endregion

        #region << Helpers >>

        /// <summary>
        /// Points are transformed as they are added, so the strip always holds view coordinates.
        /// </summary>
        private void Add(double x, double y) => m_strip.Add(ToView(x, y));

        private void Flush(IRenderContext ctx, in PenStyle pen)
        {
            // A single point cannot form a line. It is still cleared, so it never joins the next
            // chunk.
            if (m_strip.Count >= 2)
                ctx.DrawPolyline(m_strip.ToArray(), pen);
            m_strip.Clear();
        }

        /// <summary>
        /// Maps a track-space point into the draw space.  When
        /// <see cref="LayerToView"/> is null the point passes through.
        /// </summary>
        private Vector3d ToView(double x, double y) => ToView(LayerToView, x, y);

        private static Vector3d ToView(ICoordinateTransform2D toView, double x, double y)
        {
            // The transform writes its result back into x and y. The z value is always 0.
            if (toView != null) toView.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0);
        }

        #endregion
    }
}
