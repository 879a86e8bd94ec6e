/*
 * Shows an EFDC model's calibration stations as a map layer, with the station list chosen by the
 * parameter ID. Point stations are clustered into StationGroups by coordinate tolerance, while
 * flux sections and cruise tracks get one group per station and draw polylines. Labels are kept
 * one per group, and markers and polylines are baked into a native ShapeSetLayer. UpdateGroups
 * builds the groups and a snapshot of the stations; RefreshGroups compares the model's current
 * list against that snapshot and regroups only on change, and SyncNative, GetObjectAt and
 * SelectObjectAt call it first. SyncShapes keys each bake on a BakeState stamp so shapes are
 * rebuilt only when something drawn has changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;

namespace EVRALIX.EFDC
{
    public class CalibrationLayer : EFDC_Layer, ILayerNativeRender
    {
        /// <summary>
        /// Both |dX| and |dY| to a group's X and Y must be at most this value, in model
        /// coordinates, for a station to join that group. For example, (100.0000005, 50) joins a
        /// group at (100, 50). The value is also part of the bake stamp.
        /// </summary>
        public double GrouppingTolerance = 0.000001;
        /// <summary>The station marker symbol (fill colour and size) drawn when IsMarkerVisible.</summary>
        protected SymbolObject m_marker = new SymbolObject();
        /// <summary>
        /// Replaced by a new list on every UpdateGroups call; BakeState compares it by reference,
        /// so any regroup forces a rebake even when the counts match.
        /// </summary>
        public List<StationGroup> Groups = new List<StationGroup>();
        /// <summary>
        /// The exact list instance last grouped; IsGrouped requires the model to still return this
        /// same instance.
        /// </summary>
        private List<Station> m_groupedList;

        /// <summary>The engine-free shape/label native renderer.</summary>
        private NativeLayerSet m_native;

        /// <summary>
        /// Value key of the last uploaded bake. Covers everything that changes what is drawn: the
        /// model's station list and grouping, the projection, the station revision, and the marker /
        /// line settings.
        /// </summary>
        private BakeState m_stamp;
        /// <summary>
        /// Stays false until the first bake, so the default m_stamp is never compared against a
        /// real stamp.
        /// </summary>
        private bool m_stamped;

        /// <param name="Station">Station to group.</param>
        /// <param name="X">X coordinate at the station.</param>
        /// <param name="Y">Y coordinate at the station.</param>
        /// <param name="Name">Station name.</param>
        private readonly record struct GroupedStation(Station Station, double X, double Y, string Name);

        /// <summary>
        /// Per-station snapshot (reference, X, Y, Name) taken at grouping time, in the same order
        /// as m_groupedList; IsGrouped checks it element by element.
        /// </summary>
        private GroupedStation[] m_grouped = Array.Empty<GroupedStation>();

        /// <summary>
        /// Configures the layer as a fixed, single-time calibration layer named after its
        /// parameter, and groups the stations immediately so Groups and labels exist before the
        /// first draw.
        /// </summary>
        public CalibrationLayer(int id, Model model, EVRALIX.EFDC.Parameter.Parameter par) : base(id, model)
        {
            InitContexMenu();
            this.m_type = LayerType.Calibration;
            this.m_savelabel = true;
            this.ID = id;
            this.FixedLayer = true;
            this.LayerOption = 0;
            this.FixedTime = true;
            this.TimeIdx = 0;
            this.IsLegendOn = true;
            this.Parameter = par;
            this.Group = EVRALIX.Common.Enums.Group.Calibration;
            this.Name = this.Parameter.Name;
            this.AutoName = this.Name;
            // Must follow the Parameter assignment, because ModelStations and StationGrouping
            // switch on Parameter.ID.
            UpdateGroups();

            // Only point-type parameters get a visible marker; flux sections and tracks are drawn
            // as polylines.
            if ((this.Parameter.ID != Parameters.CalibXS) && (this.Parameter.ID != Parameters.CalibTracks))
            {
                this.Symbol = new SymbolObject(EVRALIX.Common.Geometry.SymbolStyle.Circle, Color.Black);
                IsMarkerVisible = true;
            }
        }

        /// <summary>
        /// Rebuilds everything derived from the station list, in order: a fresh Groups list,
        /// grouping, the snapshot, the labels, and then invalidation of the native cache. When the
        /// list is null, the layer ends with no groups, an empty snapshot and no labels.
        /// </summary>
        public void UpdateGroups()
        {
            Groups = new List<StationGroup>();
            m_groupedList = ModelStations();
            if (m_groupedList is not null)
            {
                this.StationGrouping(m_groupedList, this.GrouppingTolerance);
            }
            // The snapshot is taken after StationGrouping, which can move a station at (0,0) to
            // its first polyline point. Taken earlier, the snapshot would never match, and every
            // RefreshGroups call would regroup again.
            m_grouped = new GroupedStation[m_groupedList?.Count ?? 0];
            for (int i = 0; i < m_grouped.Length; i++)
            {
                var s = m_groupedList[i];
                m_grouped[i] = new GroupedStation(s, s.X, s.Y, s.Name);
            }
            RebuildLabels();
            ClearDisplayList();
        }

        /// <summary>
        /// Rebuilds the groups and labels when the model's collection of stations has been
        /// replaced, or when a station has been swapped, moved or renamed since grouping.
        /// </summary>
        /// <returns>true when the groups were rebuilt; false when already current.</returns>
        public bool RefreshGroups()
        {
            if (m_model is null)
            {
                return false;
            }
            var stations = ModelStations();
            if (IsGrouped(stations))
            {
                return false;
            }
            UpdateGroups();
            return true;
        }

        private List<Station> ModelStations()
        {
            if (m_model is null)
            {
                return null;
            }
            // Each calibration parameter reads its own model collection; any other ID yields null,
            // which leaves the layer empty.
            return this.Parameter.ID switch
            {
                Parameters.CalibTS => m_model.CalTS,
                Parameters.CalibCR => m_model.CalCP,
                Parameters.CalibHF => m_model.CalHF,
                Parameters.CalibVP => m_model.CalVP,
                Parameters.CalibXS => m_model.CalFlux,
                Parameters.CalibTracks => m_model.CalTrack,
                _ => null,
            };
        }

        /// <summary>
        /// True only when the model returns the same list instance with the same count, and each
        /// element is the same object with identical X and Y and an ordinally equal name.
        /// double.Equals treats NaN as equal to NaN, so a NaN coordinate does not cause a regroup
        /// every frame. A null list matches when nothing was grouped, since both references are
        /// null and the snapshot is empty.
        /// </summary>
        private bool IsGrouped(List<Station> stations)
        {
            if (!ReferenceEquals(stations, m_groupedList))
            {
                return false;
            }
            var count = stations?.Count ?? 0;
            if (count != m_grouped.Length)
            {
                return false;
            }
            for (int i = 0; i < m_grouped.Length; i++)
            {
                var s = stations[i];
                var g = m_grouped[i];
                if (!ReferenceEquals(s, g.Station)
                    || !s.X.Equals(g.X)
                    || !s.Y.Equals(g.Y)
                    || !string.Equals(s.Name, g.Name, StringComparison.Ordinal))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps existing TextLabel objects where possible: a prior label whose text equals a
        /// group's name is reused and only moved to the group position. Each match is removed from
        /// the pool, so two groups with the same name claim two different labels.
        /// </summary>
        private void RebuildLabels()
        {
            if (m_label_list is null)
            {
                m_label_list = new LabelList();
            }
            var prior = m_label_list.Labels.ToArray();
            var take = new List<TextLabel>(prior);
            m_label_list.Clear();
            for (int i = 0; i < Groups.Count; i++)
            {
                var grp = Groups[i];
                // Index records the group's position in Groups, which is also the label order.
                grp.Index = i;
                var pt = new Point3D(grp.X, grp.Y, 0);
                var k = take.FindIndex(l => l is not null && l.Text == grp.Name);
                if (k >= 0)
                {
                    var l = take[k];
                    take.RemoveAt(k);
                    l.Position = pt;
                    m_label_list.Add(l);
                }
                else
                {
                    // Unmatched groups get a new label, passing the prior label at the same index,
                    // if there is one, to AddLabel.
                    m_label_list.AddLabel(pt, grp.Name, i < prior.Length ? prior[i] : null);
                }
            }
        }

        /// <summary>
        /// Assigns every station to exactly one group, creating groups as needed. For cruise
        /// tracks, it first creates the model's Cruise or refreshes it against the model, and reads
        /// the track station file when that file exists.
        /// </summary>
        private void StationGrouping(List<Station> stations, double tolerance)
        {
            var firstance = true;

            if (this.Parameter.ID == Parameters.CalibTracks)
            {
                if (m_model.Calibration.Cruise is null)
                {
                    m_model.Calibration.Cruise = new Cruise(m_model);
                }
                else
                {
                    m_model.Calibration.Cruise.UpdateModel(m_model);
                }

                m_model.Calibration.Cruise.TypePlot = firstance ? 1 : 2;
                if (File.Exists(m_model.Calibration.CalTrackStationFile))
                {
                    m_model.Calibration.Cruise.GetStation(m_model.Calibration.CalTrackStationFile);
                }
            }

            foreach (var station in stations)
            {
                StationGroup stationGroup = null;

                //if flux and track, do not group
                if (this.Parameter.ID != Parameters.CalibTracks && this.Parameter.ID != Parameters.CalibXS)
                {
                    //find group to assign station
                    foreach (var grp in Groups)
                    {
                        // First match wins: stations are tested against groups in creation order.
                        // Cost grows with stations × groups.
                        if (Math.Abs(station.X - grp.X) <= tolerance && Math.Abs(station.Y - grp.Y) <= tolerance)
                        {
                            stationGroup = grp;
                            break;
                        }
                    }
                }

                // Flux and track stations skip the search, so each one always lands in a new group
                // of its own.
                if (stationGroup is null)
                {
                    stationGroup = new StationGroup();
                    Groups.Add(stationGroup);
                }

                if (this.Parameter.ID == Parameters.CalibXS)
                {
                    if (station.FluxPoly is null)
                    {
                        // Flux polylines are loaded lazily from the run's base date and only when
                        // absent, so later regroups reuse them.
                        station.LoadFluxPoly(m_model.JsonInputData.RunControl.Timing.BaseDate);
                    }
                    if (station.FluxPoly is not null)
                    {
                        foreach (var o in station.FluxPoly)
                        {
                            if (o is Polyline3D)
                            {
                                var poly = o as Polyline3D;
                                // A station at exactly (0,0) takes the first point of its first
                                // non-empty polyline as its position; any other position is left
                                // as is.
                                if (station.X == 0 && station.Y == 0 && poly.Points.Count > 0)
                                {
                                    station.X = poly.Points[0].X;
                                    station.Y = poly.Points[0].Y;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (this.Parameter.ID == Parameters.CalibTracks)
                {
                    // Track stations get their observation data loaded, and FluxPoly is replaced
                    // on every regroup by a single polyline. That polyline is built from the
                    // cruise's CRStation points for USGS cruises and from CRData points otherwise.
                    m_model.Calibration.Cruise.LoadObservationData(station);

                    if (firstance && station.Data is null)
                    {
                        station.Data = m_model.Calibration.Cruise.Data;
                    }

                    station.FluxPoly = new List<Polyline3D>();
                    var poly = new Polyline3D();

                    if (station.isCruiseUSGS)
                    {
                        for (int i = 0; i < m_model.Calibration.Cruise.CRStation.Count; ++i)
                        {
                            var pt = m_model.Calibration.Cruise.CRStation[i];
                            poly.Add(new Point3D(pt.X, pt.Y, 0));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_model.Calibration.Cruise.CRData.Count; ++i)
                        {
                            var pt = m_model.Calibration.Cruise.CRData[i];
                            poly.Add(new Point3D(pt.X, pt.Y, 0));
                        }
                    }

                    station.FluxPoly.Add(poly);

                    if (station.FluxPoly is not null)
                    {
                        foreach (var o in station.FluxPoly)
                        {
                            if (o is Polyline3D)
                            {
                                var seg = o as Polyline3D;
                                // Same (0,0) fallback as for flux sections, applied to the freshly
                                // built track polyline.
                                if (station.X == 0 && station.Y == 0 && seg.Points.Count > 0)
                                {
                                    station.X = seg.Points[0].X;
                                    station.Y = seg.Points[0].Y;
                                    break;
                                }
                            }
                        }
                    }
                }

                stationGroup.Add(station);
            }
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
        }

        /// <summary>
        /// Point parameters get a symbol legend; flux sections and tracks get a single line entry
        /// drawn with LineStyle.
        /// </summary>
        public override EVRALIX.Visualization.Layers.LegendContent GetLegend()
        {
            var flow = this.Parameter is not null
                && (this.Parameter.ID == Parameters.CalibXS || this.Parameter.ID == Parameters.CalibTracks);
            if (!flow)
            {
                return this.BuildSymbolLegend();
            }
            var item = new LegendLine(Name, MapLayerBridge.ToPenStyle(LineStyle));
            return new LegendContent(Name, new[] { item });
        }

        // ---- native (engine-free) rendering ---------------------------------------------------

        /// <summary>The shape layer holding the station markers and flux/track polylines.</summary>
        public ShapeSetLayer ShapeLayer
        {
            get { return m_shapeLayer; }
        }

        public ShapeSetLayer LabelLayer
        {
            get { return Native.Labels; }
        }

        private NativeLayerSet Native
        {
            // Created on first use around m_shapeLayer. m_shapeLayer is a field initializer, so it
            // already exists even when this runs from the constructor.
            get { return m_native ??= new NativeLayerSet("Calibration labels", m_shapeLayer); }
        }

        public override IReadOnlyList<MapLayer> NativeLayers
        {
            get { return Native.Layers; }
        }

        /// <summary>Shape bakes uploaded so far; compared across frames to prove caching.</summary>
        public int GeometryBakes { get; private set; }

        public int LabelBakes
        {
            get { return Native.LabelBakes; }
        }

        /// <summary>
        /// Marks the native layers for rebuild; called at the end of UpdateGroups.
        /// </summary>
        public override void ClearDisplayList()
        {
            Native.Invalidate();
        }

        /// <summary>Combines one pen's colour, width (float bits) and dash into a hash component.</summary>
        private static int PenKey(Pen pen)
        {
            // Null pens map to 0. Colour, width and dash style all feed the hash, so changing any
            // of them alters the stamp.
            return pen is null ? 0 : HashCode.Combine(pen.Color.ToArgb(), pen.Width, (int)pen.DashStyle);
        }

        /// <summary>
        /// Order matters: groups are refreshed first, then Gate decides whether to draw at all, and
        /// transformations are updated before SyncShapes so the stamp and ToView use the current
        /// _toViewer.
        /// </summary>
        public override void SyncNative(Viewer viewer)
        {
            // Regroup while visible when the model's stations have changed.
            if (m_visible && viewer is not null)
            {
                RefreshGroups();
            }
            // Labels are synced only when labelling is on and at least one label exists.
            var labeled = m_labeled && m_label_list is not null && m_label_list.Count > 0;
            if (!Native.Gate(m_visible && m_model is not null, viewer, labeled))
            {
                return;
            }
            base.UpdateTransformations(viewer);
            SyncShapes();
            if (labeled)
            {
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer);
            }
        }

        /// <summary>
        /// Total station count across groups, so stations added to a group in place still change
        /// the stamp.
        /// </summary>
        private void SyncShapes()
        {
            var stationCount = 0;
            for (int i = 0; i < Groups.Count; i++)
            {
                stationCount += Groups[i].Stations?.Count ?? 0;
            }
            // Captures every input that alters the baked geometry. For example, changing marker
            // size from 6 to 8 changes MarkerSize, SameBake returns false, and the shapes are
            // rebuilt; an unchanged frame returns early without baking.
            var stamp = new BakeState(
                Groups,
                Groups.Count,
                stationCount,
                GrouppingTolerance,
                (int)this.Parameter.ID,
                IsMarkerVisible,
                m_marker?.FillColor.ToArgb() ?? 0,
                m_marker?.Size ?? 0,
                PenKey(LineStyle),
                _toViewer,
                Native.Revision);
            if (m_stamped && stamp.SameBake(in m_stamp))
            {
                return;
            }
            m_stamp = stamp;
            m_stamped = true;
            // Counts real uploads, so a frame that returns early above leaves it unchanged.
            GeometryBakes++;
            m_shapeLayer.SetShapes(BuildCalibrationShapes());
        }

        /// <summary>Marker rings/triangles per grouped station plus the flux/track polylines.</summary>
        protected List<ShapeSetLayer.Shape> BuildCalibrationShapes()
        {
            var shapes = new List<ShapeSetLayer.Shape>();
            switch (this.Parameter.ID)
            {
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                case Parameters.CalibXS:
                case Parameters.CalibTracks:
                {
                    if (IsMarkerVisible)
                    {
                        // One marker per group, not per station, at the group's X and Y projected
                        // to view space.
                        var points = new Vector3d[Groups.Count];
                        for (int i = 0; i < Groups.Count; i++)
                        {
                            points[i] = ToView(Groups[i].X, Groups[i].Y);
                        }
                        // No groups means no Marks shape at all, rather than an empty one.
                        if (points.Length > 0)
                        {
                            var style = new EVRALIX.Visualization.Styles.SymbolStyle(m_marker.FillColor, m_marker.Size, SymbolShape.Circle);
                            shapes.Add(new ShapeSetLayer.Marks(points, style));
                        }
                    }
                    if (this.Parameter.ID == Parameters.CalibXS || this.Parameter.ID == Parameters.CalibTracks)
                    {
                        for (int g = 0; g < Groups.Count; g++)
                        {
                            var grp = Groups[g];
                            for (int i = 0; i < grp.Stations.Count; i++)
                            {
                                var station = grp.Stations[i];
                                if (station.FluxPoly is null)
                                {
                                    continue;
                                }
                                for (int j = 0; j < station.FluxPoly.Count; j++)
                                {
                                    var poly = station.FluxPoly[j];
                                    // Assigns LineStyle onto the station's own polyline object
                                    // before baking, so the line pen is applied to that shared
                                    // polyline.
                                    poly.Style = LineStyle;
                                    PolylineShapeBridge.Bake(shapes, poly, ToView);
                                }
                            }
                        }
                    }
                }
                    break;
            }
            return shapes;
        }

        /// <summary>
        /// Projects model coordinates through _toViewer and flattens them to z = 0.
        /// </summary>
        private Vector3d ToView(double x, double y)
        {
            (x, y) = Cartography.Transform(_toViewer, x, y);
            return new Vector3d(x, y, 0.0);
        }

        /// <summary>
        /// Returns the first hit only: for point parameters, the first group within tolerance of
        /// the point; for flux sections and tracks, the first station with a polyline whose
        /// IsCloseTo is non-zero. Otherwise returns null.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            if (m_model is null)
            {
                return null;
            }

            //check if needs update
            RefreshGroups();

            switch (this.Parameter.ID)
            {
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                {
                    for (int i = 0; i < Groups.Count; i++)
                    {
                        var x = Groups[i].X;
                        var y = Groups[i].Y;
                        if (point.IsCloseTo(x, y, tolerance))
                        {
                            return Groups[i];
                        }
                    }
                }
                break;
                case Parameters.CalibXS:
                case Parameters.CalibTracks:
                {
                    for (int i = 0; i < Groups.Count; i++)
                    {
                        for (int j = 0; j < Groups[i].Stations.Count; j++)
                        {
                            var station = Groups[i].Stations[j];
                            if (station.FluxPoly is not null)
                            {
                                foreach (var poly in station.FluxPoly)
                                {
                                    var ret = poly.IsCloseTo(point, tolerance);
                                    if (ret != 0)
                                    {
                                        return station;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            }
            return null;
        }

        /// <summary>
        /// Like GetObjectAt, but collects every hit instead of the first, and appends the hits to
        /// sel.
        /// </summary>
        public override bool SelectObjectAt<T>(ref T sel, Point3D pt, float tolerance, bool reset = false)
        {
            if (!IsVisible || !IsSelectable || m_model is null)
            {
                return false;
            }

            //check if needs update
            RefreshGroups();

            var selectedObjects = new List<object>();
            var retValue = false;
            switch (this.Parameter.ID)
            {
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                {
                    for (int i = 0; i < Groups.Count; i++)
                    {
                        var x = Groups[i].X;
                        var y = Groups[i].Y;
                        if (pt.IsCloseTo(x, y, tolerance))
                        {
                            selectedObjects.Add(Groups[i]);
                        }
                    }
                }
                break;
                case Parameters.CalibXS:
                case Parameters.CalibTracks:
                {
                    for (int i = 0; i < Groups.Count; i++)
                    {
                        for (int j = 0; j < Groups[i].Stations.Count; j++)
                        {
                            var station = Groups[i].Stations[j];
                            if (station.FluxPoly is not null)
                            {
                                foreach (var poly in station.FluxPoly)
                                {
                                    var ret = poly.IsCloseTo(pt, tolerance);
                                    // A station with several nearby polylines is added once.
                                    if (ret != 0 && !selectedObjects.Contains(station))
                                    {
                                        selectedObjects.Add(station);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            }

            if (selectedObjects.Count > 0)
            {
                // The existing selection is cleared only when something was hit, so a miss with
                // reset set leaves sel unchanged and returns false.
                if (reset)
                {
                    sel.Clear(false);
                }
                sel.AddRange(selectedObjects);
                retValue = true;
            }

            return retValue;
        }

        /// <summary>Value key of the uploaded bake.</summary>
        private readonly record struct BakeState(
            object Groups,
            int GroupCount,
            int StationCount,
            double Tolerance,
            int ParameterId,
            bool MarkerVisible,
            int MarkerColor,
            float MarkerSize,
            int LinePen,
            object ToViewer,
            int Revision)
        {
            /// <summary>Whether both stamps describe the same bake.</summary>
            public bool SameBake(in BakeState o) =>
                   ReferenceEquals(Groups, o.Groups)
                && GroupCount == o.GroupCount
                && StationCount == o.StationCount
                && Tolerance.Equals(o.Tolerance)
                && ParameterId == o.ParameterId
                && MarkerVisible == o.MarkerVisible
                && MarkerColor == o.MarkerColor
                && MarkerSize == o.MarkerSize
                && LinePen == o.LinePen
                && ReferenceEquals(ToViewer, o.ToViewer)
                && Revision == o.Revision;
        }

        /// <summary>Native shape layer restyling the layer's (possibly shared) polylines.</summary>
        private readonly ShapeSetLayer m_shapeLayer = new ShapeSetLayer { Name = "Calibration" };
    }
}
