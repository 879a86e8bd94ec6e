/*
 * Draws and edits vessel tracks from the model's PropWash ship list as a map layer in 2D and 3D
 * views. Track points carry both a UTC time and a day offset t from BaseDate. UpdateBounds runs
 * after construction, file loads and undo; it fills whichever of the two is missing, projects
 * longitude/latitude to UTM x/y and sets the layer bounds. At draw time the current Time splits
 * each track into a past part within PastDays and a future part within FutureDays around the
 * ship's position from GetPosition, and breaks it into separate line strips wherever consecutive
 * points are more than Gap minutes apart. Picking decodes the packed value from ShipInfo.IsCloseTo
 * into track and point indices, which the insertion methods reuse to add interpolated points after
 * saving an undo snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Geometry;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;
using Common;
using EVRALIX.Common.OpenGL;
using OpenTK.Graphics.OpenGL;
using System.Runtime.CompilerServices;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.NVectorMath;


namespace EVRALIX.EFDC
{
    ///<summary>
    /// Ship Tracker layer
    ///</summary>
    public class ShipTrackLayer : EFDC_Layer
    {
        /// <summary>
        /// Per-cell values supplied through Update3D; GetElevation reads them only when the array
        /// length equals the grid's LC count, matching index i to Grid.Cells[i].
        /// </summary>
        protected float[] m_elevation;
        /// <summary>
        /// Set once SetFocussing has captured the viewer and layer bounds for the current focus
        /// session. It is cleared when isSetFocus is off, so the next session captures the view
        /// size again.
        /// </summary>
        protected bool isprogress = false;
        /// <summary>
        /// When true, DrawTracks draws every valid point regardless of PastDays and FutureDays, and
        /// a ship with no position at Time falls back to its first track point.
        /// </summary>
        protected bool m_showanytime = false;

        public bool ShowAnyTime
        {
            get { return m_showanytime; }
            set { m_showanytime = value; }
        }
        /// <summary>
        /// Draws the vessel shape at its current position; GetObjectAt tests clicks against that
        /// shape only when this is set.
        /// </summary>
        public bool ShowVessel = false;
        /// <summary>
        /// When positive, drawing, focusing and picking consider only the ship with this mmsi.
        /// ShipTrackLayerApply sets it from ClassOption, and 0 means all active ships.
        /// </summary>
        public long ActiveMSSI = 0;
        public bool IsActiveTrackChanged = false;
        /// <summary>
        /// Raised by OnGotoShipTimeClick with the t value of the chosen ship's first track point.
        /// </summary>
        public event EventHandler<GotoShipTimeEventArgs> OnGotoShipTime;

        /// <summary>
        /// Line style for past tracks.
        /// </summary>
        public Pen StylePast
        {
            get{return m_past_line;}
            set 
            {
                if (m_past_line != null)
                {
                    m_past_line = value;
                    // The new pen is only taken while the current pen is non-null.
                    foreach (ShipInfo ship in m_model.PropWash.Ships)
                    {
                        ship.StylePast = m_past_line;
                    }
                    ReDraw();
                }
            }
        }
        /// <summary>
        /// Default past pen; because it is non-null, the StylePast setter accepts the pens assigned
        /// later.
        /// </summary>
        protected Pen m_past_line = new Pen(Color.Gray);

        /// <summary>
        /// Line style for future tracks
        /// </summary>
        public Pen StyleFuture
        {
            get {return m_future_line;}
            set 
            {
                // Same rule as StylePast: the incoming pen replaces the current one only when a
                // pen is already set, and is then pushed to every ship before a redraw.
                if (m_future_line != null)
                {
                    m_future_line = value;
                    foreach (ShipInfo ship in m_model.PropWash.Ships)
                    {
                        ship.StyleFuture = m_future_line;
                    }
                    ReDraw();
                }
            }
        }

        public double X0;
        public double Y0;
        /// <summary>
        /// number of minutes of gap to considered as separated track.
        /// </summary>
        public float Gap = 60;

        /// <summary>
        /// Past window in days before the current time. The float.MaxValue default sets no limit,
        /// and 0 hides past tracks unless ShowAnyTime is on.
        /// </summary>
        public float PastDays = float.MaxValue;
        /// <summary>
        /// Future window in days after the current time, with the same default and zero rule as
        /// PastDays.
        /// </summary>
        public float FutureDays = float.MaxValue;

        /// <summary>
        /// Default future pen; the constructors give it a dash style, and ReadIniFile may replace
        /// it.
        /// </summary>
        protected Pen m_future_line = new Pen(Color.Silver);
        /// <summary>
        /// Viewer extent in layer coordinates, captured by SetFocussing at the start of a focus
        /// session; its size sets the box that is centred on the ships while focusing.
        /// </summary>
        protected Bounds m_viewerbound = new Bounds();
        /// <summary>
        /// Copy of the layer bounds, taken at the same moment as m_viewerbound.
        /// </summary>
        protected Bounds m_lyrbound = new Bounds();

        /// <summary>
        /// Label style written to and read from the INI section under the LableStyle key.
        /// </summary>
        public EVRALIX.Common.Graphics.LabelStyle m_style = new EVRALIX.Common.Graphics.LabelStyle();
        /// <summary>
        /// Creates a new object of Ship Track Layer
        /// </summary>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <param name="isView3D"></param>
        public ShipTrackLayer(int id, Model model, bool isView3D = false, int classIdx = 0) : base(id, model)
        {
            m_type = LayerType.PropWash;
            m_savelabel = true;
            m_isView3D = isView3D;
            m_size = 3;

            // Without PropWash data the layer gets only its type, sizes, dash style and menu.
            if (model.PropWash != null)
            {
                // ClassOption picks a ship by its index among the active ships ordered by their
                // ToString text (see GetShip); a negative value means all ships.
                ClassOption = classIdx;
                BaseDate = model.Timing.DateBase;
                Name = model.PropWash.Data.name;
                FileName = Path.Combine(model.WorkPath, "propwash_tracks.jnp");
                Parameter = new EFDC.Parameter.PropWash_ShipTrack(m_model);
                Gap = model.PropWash.Data.track_gap;
                // show_vessel must equal 1 for both the vessel and its label to be shown.
                ShowVessel = model.PropWash.Data.show_vessel == 1; //default false
                IsLabeled = model.PropWash.Data.show_vessel == 1;
                PastDays = (float)model.PropWash.Data.show_past_days;
                FutureDays = (float)model.PropWash.Data.show_future_days;
                // These go through the setters, which push each pen to every ship and redraw,
                // because the default pens are non-null at this point.
                StylePast = model.PropWash.Data.past_line.GetPen();
                StyleFuture = model.PropWash.Data.future_line.GetPen();
                IsLegendOn = false;

                // Bounds come before GetTimes because, for non-JSON data, UpdateBounds also fills
                // each point's t from its UTC, and GetTime reads t when the model's own time lists
                // are empty.
                UpdateBounds(model.PropWash.isJson);
                // With LayerOption -1, DrawTracks draws all tracks of each ship; a value of 0 or
                // more would limit it to the track with that index.
                if (ClassOption <= 0)
                {
                    LayerOption = -1;
                }
                // GetTimes fills Times only while it is still null, unless reload is set; the
                // first time found becomes the layer's current time.
                GetTimes(ClassOption);
                if (Times != null && Times.Length > 0)
                {
                    TimeIdx = 0;
                    Time = Times[0];
                }
            }
            //default style
            m_future_line.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            InitContexMenu();
        }

        public ShipTrackLayer(int id, Model model, string fileName, DateTime baseDate, int zone, bool isView3D = false) : base(id, model)
        {
            m_type = LayerType.PropWash;
            m_isView3D = isView3D;
            m_size = 3;
            BaseDate = baseDate;

            //default style
            m_future_line.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // With a file name, the tracks are imported first, and the layer settings are then
            // read from model.PropWash.Data.
            if (!string.IsNullOrEmpty(fileName))
            {
                LoadFromFile(fileName);
                Name = model.PropWash.Data.name;
                FileName = Path.Combine(model.WorkPath, "propwash_tracks.jnp");
                Parameter = new EFDC.Parameter.PropWash_ShipTrack(m_model);
                Gap = model.PropWash.Data.track_gap;
                ShowVessel = model.PropWash.Data.show_vessel == 1; //default false
                IsLabeled = false;
                PastDays = (float)model.PropWash.Data.show_past_days;
                FutureDays = (float)model.PropWash.Data.show_future_days;
                StylePast = model.PropWash.Data.past_line.GetPen();
                StyleFuture = model.PropWash.Data.future_line.GetPen();
                IsLegendOn = false;

                // TBEGIN is the current time until GetTimes finds a first track time to replace
                // it.
                Time = m_model.Timing.TBEGIN;
                UpdateBounds(model.PropWash.isJson);
                if (ClassOption <= 0)
                {
                    LayerOption = -1;
                }
                // This constructor draws all tracks of each ship, whatever ClassOption holds.
                LayerOption = -1; 
                GetTimes(ClassOption);
                if (Times != null && Times.Length > 0)
                {
                    TimeIdx = 0;
                    Time = Times[0];
                }
            }

            InitContexMenu();
        }

        /// <summary>
        /// Returns the active ship at position clsOpt in the list of active ships ordered by
        /// ToString text, the same order ShipTrackLayerApply uses; a negative or too large index
        /// gives null. For example, active ships whose text sorts as A, B, C give B for clsOpt 1.
        /// </summary>
        public ShipInfo GetShip(int clsOpt)
        {
            var ships = m_model.PropWash.Ships
                           .Where(s => s.active_flag > 0)
                           .OrderBy(s => s.ToString())
                           .ToList();
            int i = 0;
            foreach (var ship in ships)
            {
                if (i == clsOpt)
                    return ship;
                i++;
            }
            return null;
        }

        /// <summary>
        /// Finds the chosen ship's first time, the t of the first point in its first track, and
        /// raises OnGotoShipTime with it. With ClassOption below 0 the first active ship in name
        /// order is used; otherwise the first ship from PropWash.GetShip(ClassOption) is used.
        /// </summary>
        public void OnGotoShipTimeClick(object sender, EventArgs e)
        {
            // Nothing is computed when no handler is attached.
            if (OnGotoShipTime == null) return;
            double time = double.NaN;
            if (ClassOption < 0)
            {
                var shipss = m_model.PropWash.Ships
                          .Where(s => s.active_flag > 0)
                          .OrderBy(s => s.ToString())
                          .ToList();
                // Each level is checked in turn, so an empty ship list, track list or point list
                // leaves time as NaN.
                if (shipss != null && shipss.Count > 0 && shipss[0].Tracks.Count > 0 && shipss[0].Tracks[0].track.Count > 0)
                {
                    time = shipss[0].Tracks[0].track[0].t;
                }
            }
            else
            {
                var ships = m_model.PropWash.GetShip(ClassOption);
                if (ships != null && ships.Count > 0 && ships[0].Tracks.Count > 0 && ships[0].Tracks[0].track.Count > 0)
                {
                    time = ships[0].Tracks[0].track[0].t;
                }
            }
            // No event is raised when the chosen ship has no track points.
            if (double.IsNaN(time)) return;
            OnGotoShipTime?.Invoke(this, new GotoShipTimeEventArgs(time));
        }
        /// <summary>
        /// Get all valid ship times
        /// </summary>
        /// <param name="clsOpt"></param>
        /// <param name="reload"></param>
        public void GetTimes(int clsOpt = 0, bool reload = false)
        {
            // The non-short-circuit | evaluates both operands; Times is rebuilt only while it is
            // still null or when reload is requested.
            if (Times == null | reload)
            {
                // A negative class option means all ships. The model's combined time list is used,
                // and the times of every active ship are merged only if that list is empty.
                if (clsOpt < 0)
                {
                    Times = m_model.PropWash.GetAlltimes();
                    if (Times == null || !Times.Any())
                    {
                        var ships = m_model.PropWash.Ships
                          .Where(s => s.active_flag > 0)
                          .OrderBy(s => s.ToString())
                          .ToList();
                        double[] htimes = null;
                        var lists = new List<double>();
                        foreach (var ship in ships)
                        {
                            htimes = null;
                            htimes = GetTime(ship);
                            if (htimes != null)
                                lists.AddRange(htimes);
                        }
                        // Sorting and then Distinct gives an ascending list with each time once;
                        // for ships with times {1, 2} and {2, 3} the result is {1, 2, 3}.
                        lists.Sort();
                        Times = lists.Distinct().ToArray();
                        return;
                    }

                }
                else
                {
                    // For one ship, mesh times from PropWash are tried first, then the ship's own
                    // point times from GetTime.
                    var ships = m_model.PropWash.GetShip(clsOpt);
                    if (ships != null && ships.Count > 0)
                         Times = m_model.PropWash.GetMeshTimes(ships[0], Times, reload);
                    if ((Times == null || !Times.Any()) && ships != null && ships.Count > 0)
                        Times = GetTime(ships[0]);
                }
            }

        }

        /// <summary>
        /// Update XY-bounds for all ships and active tracks
        /// </summary>
        public void UpdateBounds(bool isJson=false, long mmsi = 0)
        {
            double x, y;
            double xmin = double.MaxValue;
            double ymin = double.MaxValue;
            double xmax = double.MinValue;
            double ymax = double.MinValue;
            if (m_model.PropWash.Ships == null) return;

            //get projection 
            ProjectedCoordinateSystem epsg26917 = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(UtmZone), UtmZone > 0);
            // WGS84 geographic coordinates are projected to the WGS84 UTM zone given by the
            // magnitude of UtmZone, north when UtmZone is positive and south otherwise; for
            // example, UtmZone -17 selects zone 17 south.
            GeographicCoordinateSystem epsg4326 = GeographicCoordinateSystem.WGS84;
            var ctfact = new CoordinateTransformationFactory();
            ICoordinateTransformation transform = ctfact.CreateFromCoordinateSystems(epsg4326, epsg26917);

            //set projection for ships and update bounds
            m_bounds = new Bounds();
            foreach (var ship in m_model.PropWash.Ships)
            {
                // Every ship, disabled ones included, gets this layer as parent and is sorted
                // before the active and mmsi filters apply.
                ship.Parent = this;
                ship.Sort();
                if (ship.active_flag < 1) continue; //disabled
                if (mmsi != 0 && mmsi != ship.mmsi) continue;
                foreach (var track in ship.Tracks)
                {
                    // Tracks with fewer than two points are skipped entirely, so their points keep
                    // their old t, UTC and x/y values.
                    if (track.track.Count < 2) continue;
                    foreach (var pt in track.track) 
                    {
                        // Non-JSON data carries UTC and longitude/latitude, so t is derived and
                        // the point projected; JSON data carries t, so UTC is rebuilt from it. For
                        // example, a point 36 hours after BaseDate gets t = 1.5.
                        if (!isJson)
                        {
                            pt.t = pt.UTC.Subtract(BaseDate).TotalDays;
                            if (!float.IsNaN(pt.Lng) && !float.IsNaN(pt.Lat))
                            {
                                // A longitude below -180 or a latitude below -90 marks the point
                                // as having no position: x/y become NaN and the point stays out of
                                // the bounds.
                                if (pt.Lng >= -180 && pt.Lat >= -90)
                                {
                                    (x, y) = Cartography.Transform(transform, pt.Lng, pt.Lat);
                                    pt.x = x;
                                    pt.y = y;
                                }
                                else
                                {
                                    pt.x = double.NaN;
                                    pt.y = double.NaN;
                                }
                            }
                        }
                        else
                        {
                            pt.UTC = BaseDate.AddDays(pt.t);
                        }
                        // Points with NaN or -9999 coordinates are left out of the bounds.
                        if (!(!(double.IsNaN(pt.x) || double.IsNaN(pt.y)) && pt.x != -9999 && pt.y != -9999)) continue;
                        {
                            xmin = Math.Min(xmin, pt.x);
                            xmax = Math.Max(xmax, pt.x);
                            ymin = Math.Min(ymin, pt.y);
                            ymax = Math.Max(ymax, pt.y);
                        }
                    }
                }
                // With a specific mmsi, the loop stops after that ship, so the ships after it are
                // neither parented nor sorted.
                if (mmsi != 0 && mmsi == ship.mmsi)
                    break;
            }
            // If no point qualified, the limits stay at MaxValue and MinValue, which gives bounds
            // whose minimum lies above their maximum.
            m_bounds.SetLimX(xmin, xmax);
            m_bounds.SetLimY(ymin, ymax);
        }

        /// <summary>
        /// Returns the largest step in minutes between consecutive points across all of the ship's
        /// tracks, comparing the last point of one track with the first point of the next. With
        /// points at 10:00, 10:30 and 12:00 the result is 90; with fewer than two points it stays
        /// float.MinValue.
        /// </summary>
        public float GetMaxGap(ShipInfo ship)
        {
            float gap = float.MinValue;
            ShipTrackPoint last = null;
            foreach (var track in ship.Tracks)
            {
                foreach (var pt in track.track)
                {
                    if (last != null)
                    {
                        gap = (float)Math.Max(pt.UTC.Subtract(last.UTC).TotalMinutes, gap);
                    }
                    last = pt;
                }
            }
            return gap;
        }

        /// <summary>
        /// Collects the t of every point that passes Utilities.IsBetween with the model's TBEGIN
        /// and TEND, in track and point order, without sorting or removing repeats.
        /// </summary>
        public double[] GetTime(ShipInfo ship)
        {
            List<double> lists = new List<double>();
            foreach (var track in ship.Tracks)
            {
                foreach (var pt in track.track)
                {
                    if (EVRALIX.Common.Utilities.IsBetween(pt.t, m_model.Timing.TBEGIN, m_model.Timing.TEND))
                        lists.Add(pt.t);
                }
            }
            return lists.ToArray();
        }

        /// <summary>
        /// Scans all LC cells for the first one containing the point's x/y and returns that cell's
        /// value. Without data, with a length mismatch, or outside every cell the result is 0.
        /// </summary>
        private float GetElevation(ShipTrackPoint pt)
        {
            float elev = 0;
            if (m_model == null || m_elevation == null) return elev;

            int nc = m_model.Grid.LC;
            if (m_elevation.Length == nc)
            {
                for (int i = 0; i < nc; i++)
                {
                    if (m_model.Grid.Cells[i].Contains(pt.x, pt.y, false))
                    {
                        return m_elevation[i];
                    }
                }
            }
            return elev;
        }
        /// <summary>
        /// Stores the time and its index, and keeps data as the elevation array only when it is a
        /// float array; otherwise it returns before updating transformations, and the earlier
        /// elevations stay in place.
        /// </summary>
        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
        {
            Time = time; //current time
            TimeIdx = timeIdx;
            if (!(data is float[])) return;
            m_elevation = (float[])data;
            UpdateTransformations(viewer);
            return;
        }
        /// <summary>
        /// Draws this shape into an OpenTK view window.  The view handles repositioning the camera.
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="selectionMode"></param>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            if (!m_visible) return;
            // Unlike Draw, no display list is used, so tracks are drawn afresh with their
            // elevations on every call.
            UpdateTransformations(viewer);
            DrawTracks(viewer, _toViewer, true);
            if (m_labeled) DrawLabels(viewer, _toViewer); //labeling
            return;
        }

        /// <summary>
        /// While isSetFocus is on, centres the view on the mean current position of the active
        /// ships, or of the ActiveMSSI ship alone, keeping the viewer size captured at the start of
        /// the session. Ships with no position at Time are left out of the mean.
        /// </summary>
        private void SetFocussing(Viewer viewer)
        {
            if (isSetFocus)
            {
                var dt = BaseDate.AddDays(Time);
                double sx = 0, sy = 0;
                ShipTrackPoint contain = null;
                int nc = 0;
                foreach (var ship in m_model.PropWash.Ships)
                {
                    if (ship.active_flag < 1) continue;
                    if (ActiveMSSI > 0 && ship.mmsi != ActiveMSSI) continue;
                    if (ship.Tracks.Count < 1) continue;
                    contain = ship.GetPosition(dt, BaseDate);
                    if (contain != null)
                    {
                        sx = sx + contain.x;
                        sy = sy + contain.y;
                        nc = nc + 1;
                    }
                }
                sx = sx / nc;
                sy = sy / nc;
                if (nc > 0)
                {
                    // The viewer extent is captured only on the first focusing call of a session,
                    // so the view keeps its size while its centre follows the ships.
                    if (!isprogress)
                    {
                        Bounds vb = viewer.Bounds.Transform(_fromViewer);
                        m_viewerbound = new Bounds(vb);
                        m_lyrbound = new Bounds(m_bounds);
                        isprogress = true;
                    }
                    var bb = new Bounds();
                    // For example, a mean position of (200, 300) with a captured extent of 1000 by
                    // 800 gives a box from (-300, -100) to (700, 700); Z stays centred on the
                    // layer bounds.
                    bb.Min.Assign(sx - m_viewerbound.SizeX / 2, sy - m_viewerbound.SizeY / 2, m_bounds.Centroid.Z - m_viewerbound.SizeZ / 2);
                    bb.Max.Assign(sx + m_viewerbound.SizeX / 2, sy + m_viewerbound.SizeY / 2, m_bounds.Centroid.Z + m_viewerbound.SizeZ / 2);
                    // The layer bounds become this box before it is passed to ViewMovingClick, so
                    // each focusing step overwrites the bounds set by UpdateBounds.
                    m_bounds = bb;
                    ViewMovingClick(bb, null);
                }
            }
            else isprogress = false;
        }
        /// <summary>
        /// Draws this shape into an OpenTK view window.  The view handles repositioning the camera.
        /// </summary>
        /// <param name="viewer"></param>
        public override void Draw(Viewer viewer) 
        {
            if (!m_visible) return;
            // The viewer is kept for RemoveOutsideClick, which builds its overlay layer on it.
            m_viewer = viewer; //save viewer
            UpdateTransformations(viewer);
            // Tracks are recorded into a display list only when none exists yet; during animation
            // they are drawn directly without recording.
            if (m_gl_id < 0)
            {
                if (!viewer.IsAnimate) BeginDisplayList();
                DrawTracks(viewer, _toViewer, false);
                if (!viewer.IsAnimate) EndDisplayList();
            }
            CallDisplayList();
            // Labels stay outside the display list and are skipped when TimeIdx is -1, the same
            // case in which DrawTracks draws nothing.
            if (m_labeled && TimeIdx != -1) DrawLabels(viewer, _toViewer); //labeling
        }

        /// <summary>
        /// For every active ship, or only the ActiveMSSI ship, draws each track as past and future
        /// line strips around the ship's position at Time, sets that ship's label position and
        /// draws the vessel. With isView3D every vertex gets the cell elevation and the 3D vessel
        /// drawing is used.
        /// </summary>
        public void DrawTracks(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, bool isView3D)
        {
            if (m_model.PropWash == null) return; //no data
            if (TimeIdx == -1) return;

            //set styles
            Color curcolor = Color.Black; 

            // Time is a day offset from BaseDate; for example, Time 2.25 means BaseDate plus 2
            // days and 6 hours.
            var dt = BaseDate.AddDays(Time);

            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Disable(EnableCap.Texture2D);
            GL.Disable(EnableCap.Lighting);

            //reset all label positions
            int opt = LayerOption;
            // Every label is first moved to the origin, so ships skipped below keep their label
            // there.
            foreach (var lbl in m_label_list)
            {
                lbl.Position = new Point3D(0, 0, 0);
            }
            // id counts every ship, skipped ones included, so it stays equal to the ship's index
            // in Ships and to its label index; when there is only one label, all ships use index
            // 0.
            int id = -1;
            foreach (var ship in m_model.PropWash.Ships)
            {
                id++;
                if (ship.active_flag < 1) continue;
                if (ActiveMSSI > 0 && ship.mmsi != ActiveMSSI) continue;
                if (ship.Tracks.Count < 1) continue;
                var passtr = StylePast;
                var futstr = StyleFuture;
                if (passtr != null)
                    curcolor = passtr.Color;

                float r = curcolor.R / 255f;
                float g = curcolor.G / 255f;
                float b = curcolor.B / 255f;

                //ship position at z=0
                var pos = ship.GetPosition(dt, BaseDate);
                // With ShowAnyTime on, a ship without a position at Time is placed at the first
                // point of its first track.
                if (pos == null && m_showanytime)
                {
                    pos = ship.Tracks[0].track.Count>0 ? ship.Tracks[0].track[0] : null;
                }

                if (IsLabeled && (pos != null && !pos.IsInvalid()))
                {
                    m_label_list[m_label_list.Count > 1 ? id : 0].Position = new Point3D(pos.x, pos.y, 0);
                }
                else
                {
                    m_label_list[m_label_list.Count > 1 ? id : 0].Position = new Point3D(0, 0, 0);
                }

                //ship elevation
                var elev = isView3D  && pos != null ? GetElevation(pos) : 0;

                // Past lines use the StylePast color; the future color is set before the future
                // strips.
                GL.Color3(passtr.Color);
                for (int t = 0; t < ship.Tracks.Count; t++)//each ship (track)
                {
                    // A LayerOption of 0 or more keeps only the track with that index.
                    if (opt >= 0 && t!= opt) continue;
                    var tr = ship.Tracks[t];
                    bool b1;
                    ShipTrackPoint tptop = null;
                    //past tracks
                    if (PastDays > 0 || m_showanytime)
                    {
                        Viewer.SetLineStyle(passtr);
                        GL.Begin(PrimitiveType.LineStrip);
                        tptop = tr.track.Count > 0 ? tr.track[0] : null;
                        foreach (var tp in tr.track)//each point
                        {
                            b1 = tp.IsInvalid();
                            float gap = (float)tp.UTC.Subtract(tptop.UTC).TotalMinutes;
                            // A strip restarts on an invalid point, or when more than Gap minutes
                            // separate this point from the previous one held in tptop.
                            if (b1 || (tptop!=null && gap > Gap))
                            {
                                GL.End();
                                GL.Begin(PrimitiveType.LineStrip);
                            }
                            if (!b1)
                            {
                                if (m_showanytime)
                                {
                                    viewer.Vertex(tp.x, tp.y, (float)elev, _toViewer);
                                }
                                else
                                {
                                    // difd is how many days the point lies before the current
                                    // time; points from 0 to PastDays days back are drawn. For
                                    // example, at 12:00 with PastDays 0.5, points at 01:00 (about
                                    // 0.46 days back) and 11:00 are drawn.
                                    var difd = dt.Subtract(tp.UTC).TotalDays;
                                    if (difd >= 0 && difd <= PastDays)
                                    {
                                        viewer.Vertex(tp.x, tp.y, (float)elev, _toViewer);
                                    }
                                    else
                                    {
                                        // At the first point after the current time, the strip
                                        // ends at the ship's position and the rest of the track is
                                        // left to the future pass.
                                        if (pos != null && difd < 0)
                                        {
                                            viewer.Vertex(pos.x, pos.y, (float)elev, _toViewer);
                                            break;
                                        }
                                        else
                                        {
                                            if(pos != null) tptop = tp;
                                        }
                                    }
                                }
                            }
                            tptop = tp;
                        }
                        GL.End();
                        GL.Disable(EnableCap.LineStipple);
                    }
                    //Future tracks
                    if (FutureDays > 0 || m_showanytime)
                    {
                        tptop = null;
                        GL.Color3(futstr.Color);
                        Viewer.SetLineStyle(futstr);

                        GL.Begin(PrimitiveType.LineStrip);
                        // tptop restarts at the track's first point for the gap test.
                        tptop = tr.track.Count > 0 ? tr.track[0] : null;
                        var bc = 0;
                        // bc counts drawn future vertices; starting it at 1 when there is no
                        // position keeps the position from being used as the first vertex.
                        if (pos == null)
                            bc = 1;
                        foreach (var tp in tr.track)
                        {
                            b1 = tp.IsInvalid();

                            if (b1 || (tptop != null && (float)tp.UTC.Subtract(tptop.UTC).TotalMinutes > Gap))
                            {
                                GL.End();
                                GL.Begin(PrimitiveType.LineStrip);
                            }
                            if (!b1)
                            {
                                if (m_showanytime)
                                {
                                    // Before the first future vertex, the strip starts at the
                                    // ship's position to join it to the past line, except on the
                                    // ship's last track.
                                    if (bc == 0 && t!=ship.Tracks.Count-1)
                                    {
                                        viewer.Vertex(pos.x, pos.y, (float)elev, _toViewer);
                                    }
                                    viewer.Vertex(tp.x, tp.y, (float)elev, _toViewer);
                                    bc++;
                                }
                                else
                                    {
                                        // difd here is days after the current time. Points from
                                        // just after now up to FutureDays ahead are drawn; a point
                                        // exactly at the current time is not drawn in this pass.
                                        var difd = -dt.Subtract(tp.UTC).TotalDays;
                                        if (difd > 0 && difd <= FutureDays)
                                        {
                                            if (bc == 0 && t != ship.Tracks.Count - 1)
                                            {
                                                viewer.Vertex(pos.x, pos.y, (float)elev, _toViewer);
                                            }
                                            viewer.Vertex(tp.x, tp.y, (float)elev, _toViewer);
                                            bc++;
                                        }
                                        else if (difd < 0)
                                        {
                                            // Points already in the past are skipped with
                                            // continue, which also leaves tptop unchanged for the
                                            // next gap test.
                                            continue;
                                        }
                                        else if (difd > FutureDays)
                                        {
                                                // The first point beyond FutureDays ends the pass
                                                // over this track.
                                                break;
                                        }
                                    }
                            }
                            tptop = tp;
                        }
                        GL.End();
                        GL.Disable(EnableCap.LineStipple);
                    }
                }
                //Ship
                if (ShowVessel)
                {
                    // The vessel is drawn only at a valid position: in 3D at its cell elevation,
                    // in 2D at zero height.
                    if (pos != null && !pos.IsInvalid())
                    {
                        if(isView3D)
                            ship.Draw3D(viewer, _toViewer, m_model, pos, Color.Black, Color.Silver, elev);
                        else 
                            ship.Draw(viewer, _toViewer, pos, Color.Black, Color.Silver, 0);
                    }
                }
            }//each ship

            GL.Disable(EnableCap.Blend);

        }

        //view ship track labels
        public void DrawLabels(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            // Writes every label each call; positions come from the last DrawTracks run, and
            // labels of ships not placed sit at the origin.
            if (m_label_list == null || m_label_list.Count == 0) return;
            int n = m_label_list.Count;
            for (int i = 0; i < n; i++)
            {
                viewer.WriteLabel(m_label_list[i], _toViewer, false);
            }
        }

        /// <summary>
        /// Draws the vessel in black and yellow at its position at Time; nothing is drawn when
        /// GetPosition finds no position.
        /// </summary>
        public void DrawShip(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, ShipInfo ship, Color color)
        {
            var dt = BaseDate.AddDays(Time);
            var pos = ship.GetPosition(dt, BaseDate);
            if (pos != null)
                ship.Draw(viewer, _toViewer, pos, Color.Black, Color.Yellow, 0);
            return;
        }
        /// <summary>
        /// Draw past and future tracks of a ship and it pos at Time
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="ship"></param>
        /// <param name="color"></param>
        public void DrawShipTracks(Viewer viewer, ShipInfo ship, Color color)
        {
            if (ship.Tracks.Count < 1) return;
            var dt = BaseDate.AddDays(Time);
            // Each track first draws its windowed lines in the given color, then all tracks draw
            // their points in red at size 4, and the vessel is drawn last, on top.
            foreach(var track in ship.Tracks)
            {
                track.DrawLine(viewer, _toViewer, color, dt, Gap, PastDays, FutureDays);
            }

            GL.PointSize(4);
            GL.Color3(Color.Red);
            foreach (var track in ship.Tracks)
            {
                track.DrawPoints(viewer, _toViewer, dt, PastDays, FutureDays);
            }

            DrawShip(viewer, _toViewer, ship, color);
        }
        /// <summary>
        /// Recomputes t for every point from its UTC so the offsets follow the new base; moving the
        /// base one day earlier raises each t by exactly 1.
        /// </summary>
        public void SetBaseDate(DateTime baseDate)
        {
            BaseDate = baseDate;
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (var tr in ship.Tracks)
                {
                    foreach (var tp in tr.track)
                    {
                        tp.t = tp.UTC.Subtract(baseDate).TotalDays;
                    }
                }
            }
        }

        /// <summary>
        /// A point is in view when it lies at most PastDays before the current time or at most
        /// FutureDays after it. With PastDays 2 and FutureDays 1, a point 1.5 days earlier passes
        /// and one 1.5 days later fails; a point exactly at the current time counts as past.
        /// </summary>
        public bool CheckTime(ShipTrackPoint pt)
        {
            var dt = BaseDate.AddDays(Time);
            var difd = dt.Subtract(pt.UTC).TotalDays;
            return (difd >= 0 && difd <= PastDays) || (difd < 0 && Math.Abs(difd) <= FutureDays);
        }
        /// <summary>
        /// Tests ships in list order and returns the first hit. A click inside the vessel shape
        /// selects the whole ship; otherwise the nearest track segment or point within tolerance is
        /// selected, limited to points inside the time windows.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            var dt = BaseDate.AddDays(Time);
            // This local test, passed to IsCloseTo, repeats CheckTime with dt computed once for
            // the whole loop.
            Func<ShipTrackPoint, bool> CheckTime = (pt) =>
            {
                var difd = dt.Subtract(pt.UTC).TotalDays;
                return (difd >= 0 && difd <= PastDays) || (difd < 0 && Math.Abs(difd) <= FutureDays);
            };

            for (int i = 0; i < m_model.PropWash.Ships.Count; i++)
            {
                var ship = m_model.PropWash.Ships[i];
                if (ship.active_flag < 1) continue;
                if (ActiveMSSI > 0 && ship.mmsi != ActiveMSSI) continue;
                var pos = ship.GetPosition(dt, BaseDate);
                if (pos == null)
                {
                    // Unlike DrawTracks, this uses the first track point as the fallback whether
                    // or not ShowAnyTime is on.
                    pos = ship.Tracks.Count > 0 && ship.Tracks[0].track.Count>0?ship.Tracks[0].track[0]: null;
                }

                if (ShowVessel && ship.IsInside(point.X, point.Y, pos, 0))
                {
                    var selObj = new EVRALIX.Common.SystemHelpers.SelectedObject(EVRALIX.Common.SystemHelpers.ObjectType.ShipTrack, this, ship, i, 0, double.NaN, double.NaN);
                    return selObj;
                }

                // The returned value packs the hit: its whole part is (track + 1) * MILLION +
                // point for a point hit, or just track + 1 below MILLION, and its fractional part
                // is the position along the segment. Only positive values are treated as hits.
                double dist = ship.IsCloseTo(this, point.X, point.Y, tolerance,CheckTime); //(trk_id + 1) * MILLION + tp_id;
                if (dist > 0)
                {
                    int itemp = (int)dist;
                    double fp = dist - itemp;
                    int trk_id = -1, tp_id = -1;
                    // Writing MILLION as M, a value of 2M + 3.25 decodes to track 1, point 3,
                    // fraction 0.25; a value of 2.4 gives track 1 with no point.
                    if (dist >= Utilities.MILLION)
                    {
                        trk_id = itemp / Utilities.MILLION - 1;
                        tp_id = itemp % Utilities.MILLION;
                    }
                    else
                        trk_id = itemp - 1;

                    if (trk_id >= 0 && trk_id < ship.Tracks.Count)
                    {
                        var trk = ship.Tracks[trk_id];
                        // tp_id stays -1 when only a track was hit, which selects the track at the
                        // clicked location instead of a track point.
                        if (tp_id >= 0)
                        {
                            var pt = trk.track[tp_id];
                            EVRALIX.Common.SystemHelpers.SelectedObject selobj = new EVRALIX.Common.SystemHelpers.SelectedObject(EVRALIX.Common.SystemHelpers.ObjectType.ShipTrackPoint, this, ship, i, trk, trk_id, pt, tp_id, fp, pt.x, pt.y);
                            return selobj;
                        }
                        else
                        {
                            EVRALIX.Common.SystemHelpers.SelectedObject selobj = new EVRALIX.Common.SystemHelpers.SelectedObject(EVRALIX.Common.SystemHelpers.ObjectType.ShipTrack, this, ship, i, trk, trk_id, fp, point.X, point.Y);
                            return selobj;
                        }
                    }

                }
            }
            return null;
        }
        /// <summary>
        /// Opens the ship editing dialog modally and returns true only when it closes with OK; a
        /// null ship returns false without a dialog.
        /// </summary>
        public bool EditShip(ShipInfo ship)
        {
            bool ret = false;
            if (ship == null) return ret;
            var frm = new frmShipTrack(ship);
            ret = frm.ShowDialog() == DialogResult.OK;
            return ret;
        }
        /// <summary>
        /// Returns the index of the first point of the segment nearest the location, together with
        /// its track and the fractional position along the segment. Outputs are reset first; -1
        /// comes back on a null ship, on a hit without a point, or when the index is the track's
        /// last point, so index + 1 always exists. No time filter is applied here.
        /// </summary>
        public int FindTrackPoint(ShipInfo ship, Point3D point, float tol, out ShipTrack trk, out int trkId, out double fraction)
        {
            trk = null;
            trkId = -1;
            fraction = 0;
            if (ship == null) return -1;
            double dist = ship.IsCloseTo(this, point.X, point.Y, tol);
            if (dist >= EVRALIX.Common.Utilities.MILLION)
            {
                int ifount = (int)dist;
                fraction = dist - ifount;
                trkId = ifount / EVRALIX.Common.Utilities.MILLION - 1;
                int pntId = ifount % EVRALIX.Common.Utilities.MILLION;

                if (EVRALIX.Common.Utilities.IsBetween(trkId, 0, ship.Tracks.Count - 1))
                {
                    trk = ship.Tracks[trkId];
                    if (EVRALIX.Common.Utilities.IsBetween(pntId, 0, trk.track.Count - 2))
                    {
                        return (int)pntId;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts one interpolated point inside the segment found at the click, between points
        /// found and found + 1; the undo snapshot names it by 1-based track number and ship text.
        /// </summary>
        public ShipTrackPoint InsertSingleTrackPoint(ShipInfo ship, Point3D point, float tol, int[] indices, out ShipTrack trk, out int trkId)
        {
            var found = FindTrackPoint(ship, point, tol, out trk, out trkId, out double fraction);
            if (found >= 0)
            {
                int pntId = found + 1;
                var pt_minus = trk.track[found];
                var pt_plus = trk.track[found + 1];
                string strName = string.Format("#{0} of {1}", (int)trkId + 1, ship.ToString());
                if (m_UndoRedo != null)
                {
                    // The undo snapshot is saved before the point is inserted.
                    m_UndoRedo.SaveUndoRedo(this, indices, (int)VmViewResTypes.ShipTrackPointInsert, strName);
                }
                var newpt = InsertInterpolatedTrackPoint(trk, pt_minus, pt_plus, fraction, ref pntId);

                return newpt;
            }
            return null;
        }
        /// <summary>
        /// Splits the segment starting at ptId into num + 1 equal steps by inserting num
        /// interpolated points, and returns the first of them. An invalid track, index or count
        /// returns null before any undo snapshot is taken.
        /// </summary>
        public ShipTrackPoint InsertMultipleTrackPoints(ShipInfo ship, ShipTrack trk, int trkId, int ptId, int num, int[] indices)
        {

            if (trk == null || ptId < 0 || ptId >= trk.track.Count - 1) return null;
            if (num < 1) return null;

            string strName = string.Format("track #{0} of {1}", (int)trkId + 1, ship.ToString());
            if (m_UndoRedo != null)
            {
                m_UndoRedo.SaveUndoRedo(this, indices, (int)VmViewResTypes.ShipTrackPointsInsert, strName);
            }

            var pt1 = trk.track[ptId];
            var pt2 = trk.track[ptId + 1];
            var timediff = pt2.UTC.Subtract(pt1.UTC).TotalDays;
            // For example, num 3 gives fractions 0.25, 0.5 and 0.75, all taken between the
            // original endpoints pt1 and pt2.
            var delFrac = 1.0 / (num + 1);
            // id advances through the ref parameter after each insert, so each new point goes
            // right after the one before it and the points stay in time order.
            int id = (int)ptId + 1;
            for (int i = 0; i < num; i++)
            {
                var pt = InsertInterpolatedTrackPoint(trk, pt1, pt2, (i + 1) * delFrac, ref id);
            }
            return trk.track[ptId + 1];
        }
        /// <summary>
        /// Builds a point at the given fraction between pt1 and pt2 by linear interpolation of
        /// time, position and the other numeric fields, copies n from pt1, flags it as interpolated
        /// and inserts it at position, which then moves one step on. With fraction 0.25 between
        /// 10:00 and 12:00 the new UTC is 10:30.
        /// </summary>
        private ShipTrackPoint InsertInterpolatedTrackPoint(ShipTrack trk, ShipTrackPoint pt1, ShipTrackPoint pt2, double fraction, ref int position)
        {
            var timediff = pt2.UTC.Subtract(pt1.UTC).TotalDays;
            ShipTrackPoint newpt = new ShipTrackPoint();
            newpt.IsInterp = true;
            newpt.UTC = pt1.UTC.AddDays(fraction * timediff);
            newpt.n = pt1.n;
            newpt.Lng = (float)(pt1.Lng + fraction * (pt2.Lng - pt1.Lng));
            newpt.Lat = (float)(pt1.Lat + fraction * (pt2.Lat - pt1.Lat));
            newpt.d = (float)(pt1.d + fraction * (pt2.d - pt1.d));
            newpt.GT = (float)(pt1.GT + fraction * (pt2.GT - pt1.GT));
            newpt.t = pt1.t + fraction * (pt2.t - pt1.t);
            newpt.x = (float)(pt1.x + fraction * (pt2.x - pt1.x));
            newpt.y = (float)(pt1.y + fraction * (pt2.y - pt1.y));
            newpt.s = (float)(pt1.s + fraction * (pt2.s - pt1.s));
            newpt.c = (float)(pt1.c + fraction * (pt2.c - pt1.c));
            newpt.h = (float)(pt1.h + fraction * (pt2.h - pt1.h));
            trk.track.Insert(position++, newpt);
            return newpt;
        }
        /// <summary>
        /// The menu is rebuilt from scratch on each call; Zoom to Layer is offered only in 2D
        /// layers.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu.Items.Clear();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Go to First Ship Time", null, OnGotoShipTimeClick));
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add(new ToolStripMenuItem("Remove Outside Points", null, RemoveOutsideClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export ...", null, ExportDataClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            m_menu.Items.Add(new ToolStripMenuItem("Refresh", null, RefreshLayerClick));
            return m_menu;
        }
        /// <summary>
        /// Opens the properties dialog centred on the manager's parent; its ApplyCompleted event
        /// runs ShipTrackLayerApply.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            var frm = new frmShipTrackLayer(this);
            frm.ApplyCompleted += ShipTrackLayerApply;
            EVRALIX.Common.Utilities.SetControlCenter(m_manager.Parent, frm);
            frm.ShowDialog(m_manager.Parent);
        }
        /// <summary>
        /// Just do refresh - From Dropdown on Layer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RefreshLayerClick(object sender, EventArgs e)
        {
            ReDraw();
        }
        /// <summary>
        /// Turns ClassOption into ActiveMSSI using the same name-ordered list of active ships as
        /// GetShip; an index outside that list leaves ActiveMSSI at 0, so all ships are drawn. The
        /// layer is then redrawn, the manager's data refreshed and the change reported.
        /// </summary>
        private void ShipTrackLayerApply(object sender, EventArgs e) 
        {
            var ships = m_model.PropWash.Ships
                           .Where(s => s.active_flag > 0)
                           .OrderBy(s => s.ToString())
                           .ToList();
            int i = 0; 
            ActiveMSSI = 0;
            foreach (var ship in ships)
            {
                if (Utilities.IsBetween(ClassOption, 0, ships.Count - 1) && i == ClassOption)
                {
                    ActiveMSSI = ship.mmsi;
                    break;
                }
                i++;
            }
            ReDraw();
            m_manager.RefreshData(null);
            OnPropertiesChanged(sender, e); 
        }
        /// <summary>
        /// Serialises a ShipTrackFile built from this layer as indented JSON and writes it to the
        /// file, showing any exception message instead of throwing.
        /// </summary>
        private void ExportJSON(string fileName)
        {
            try
            {
                var shipfile = new ShipTrackFile(this);
                var str = Newtonsoft.Json.JsonConvert.SerializeObject(shipfile, Newtonsoft.Json.Formatting.Indented);
                System.IO.File.WriteAllText(fileName, str);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message);
            }
        }
        /// <summary>
        /// Asks for a target file, remembers its folder and exports; the name is kept as the
        /// layer's file name only if the file exists afterwards.
        /// </summary>
        private void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog openDlg = new SaveFileDialog();
                openDlg.Filter = "JSON files (*.json, *.jnp)|*.json;*.jnp";
                openDlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (openDlg.ShowDialog() == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openDlg.FileName));
                    ExportJSON(openDlg.FileName);
                    if (System.IO.File.Exists(openDlg.FileName))
                        m_fileName = openDlg.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads polylines from a chosen boundary file and keeps those with more than two points.
        /// Every ship, active or not, then cleans its points against them before a redraw; when no
        /// polyline qualifies, nothing changes.
        /// </summary>
        public void RemoveOutsideClick(object sender, EventArgs e)
        {
            //remove all shiptrack points that are outside the polygon
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Title = "Open Land Boundary";
            openDlg.Filter = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*";
            openDlg.FilterIndex = 1;
            openDlg.RestoreDirectory = true;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;

                Common.ViewLayers.OverlayLayer ovrLyr = new Common.ViewLayers.OverlayLayer(m_viewer);
                ovrLyr.ReadFromFile(openDlg.FileName, true);  
                if (ovrLyr.Objects != null && ovrLyr.Objects.Count > 0)
                {
                    List<Polyline3D> plys = new List<Polyline3D>();
                    foreach (var obj in ovrLyr.Objects)
                    {
                        if (obj is Polyline3D)
                        {
                            var ply = obj as Polyline3D;
                            if (ply.PointCount > 2)
                                plys.Add(ply);
                        }
                    }
                    if (plys.Count <= 0)
                        return;

                    //do operation
                    foreach (var ship in m_model.PropWash.Ships)
                    {
                        ship.Clean(plys, true);
                    }

                    ReDraw();
                    Cursor.Current = Cursors.Default;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openDlg.FileName));
                }
            }
        }
        /// <summary>
        /// Chooses the importer by extension, ignoring case. CSV points carry UTC and coordinates,
        /// so bounds run with projection; JSON and JNP points carry t, so UTC is rebuilt. Other
        /// extensions change nothing, and the file name without its extension is passed to the
        /// importer as the data name.
        /// </summary>
        public override void LoadFromFile(string fileName, object options = null)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName).ToLower();
            if (ext == ".csv")
            {
                if (m_model.PropWash != null) m_model.PropWash.ImportCSV(name, fileName);
                UpdateBounds();
            }
            else if (ext == ".jnp" || ext == ".json") 
            {
                if (m_model.PropWash != null) m_model.PropWash.ImportJSON(name, fileName);
                UpdateBounds(true);
            }
        }

        /// <summary>
        /// Writes the ship count followed by each ship's binary record; ReadUndoRedo reads the same
        /// layout back.
        /// </summary>
        public override void WriteUndoRedo(BinaryWriter writer)
        {
            if (m_model.PropWash == null) return;

            List<ShipInfo> ships = m_model.PropWash.Ships;
            writer.Write(ships.Count);//n
            foreach (var ship in m_model.PropWash.Ships)//n-array
            {
                ship.WriteBinary(writer);
            }
        }

        /// <summary>
        /// Replaces the whole ship list with the ships in the stream, then recomputes bounds and
        /// redraws; the count read first must match the number of records that follow.
        /// </summary>
        public override void ReadUndoRedo(BinaryReader reader)
        {
            if (m_model.PropWash == null) return ;

            int num = reader.ReadInt32();
            m_model.PropWash.Ships.Clear();
            for (int i = 0; i < num; i++)
            {
                ShipInfo ship = new ShipInfo(m_model);
                ship.ReadBinary(reader);
                m_model.PropWash.Ships.Add(ship);
            }
            UpdateBounds(m_model.PropWash.isJson);
            ReDraw();
        }

        /// <summary>
        /// Resolves indices as ship, track and point, falling back to the coarsest valid level: a
        /// missing or out-of-range track index gives a ship selection, and a missing or
        /// out-of-range point index gives a track selection. For example, {2, 0} selects track 0 of
        /// ship 2.
        /// </summary>
        public override EVRALIX.Common.SystemHelpers.SelectedObject GetSelectedObject(int[] indices)
        {
            if (indices == null || indices.Length < 1) return null;
            var ship = m_model.PropWash.Ships[indices[0]];
            if (ship.Tracks == null || ship.Tracks.Count<1 || indices.Length < 2 || indices[1]<0 || indices[1]>=ship.Tracks.Count  )
            {
                var selobj1 = new EVRALIX.Common.SystemHelpers.SelectedObject(ObjectType.ShipInfo, this, ship, indices[0], 0, double.NaN, double.NaN);
                return selobj1;
            }
            var track = ship.Tracks[indices[1]];
            if (track.track == null || track.track.Count < 1 || indices.Length < 3 || indices[2] < 0 || indices[2] >= track.track.Count)
            {
                var selobj2 = new EVRALIX.Common.SystemHelpers.SelectedObject(ObjectType.ShipTrack, this, ship, indices[0], track, indices[1], 0, double.NaN, double.NaN);
                return selobj2;
            }
            var pt = track.track[indices[2]];
            if (pt != null)
            {
                var selobj = new SelectedObject(ObjectType.ShipTrackPoint, this, ship, indices[0], track, indices[1], pt, indices[2], 0, double.NaN, double.NaN);
                return selobj;
            }
            return null; 
        }

        #region ini
        /// <summary>
        /// Writes the layer settings as key=value lines after the base settings; ReadIniFile reads
        /// the same keys back.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            //all params but bounds, opengl stuff and label list
            base.WriteIniFile(fo, Section); 
            fo.WriteLine("Gap={0}", Gap);
            fo.WriteLine("ShowVessel={0}", ShowVessel);
            fo.WriteLine("PastDays={0}", PastDays);
            fo.WriteLine("FutureDays={0}", FutureDays);
            fo.WriteLine("ShowAnyTime={0}", m_showanytime);
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "PastLine", m_past_line);
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "FutureLine", m_future_line);
            fo.WriteLine("ActiveMSSI={0}", ActiveMSSI);
            m_style.WriteIniFile(fo, Section, "LableStyle");

        }

        /// <summary>
        /// Reads the pens straight into the fields, bypassing the StylePast and StyleFuture
        /// setters, so ships are not updated here. Missing values default to Gap 15, unlimited past
        /// and future windows, vessel shown, ShowAnyTime off and no active mmsi.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Missing entries give ReadPen's new default pen (black, never null).
            m_past_line = fi.ReadPen(Section, "PastLine", null);
            m_future_line = fi.ReadPen(Section, "FutureLine", null);
            Gap = (float)fi.ReadDouble(Section, "Gap", 15);
            PastDays = (float)fi.ReadDouble(Section, "PastDays", float.MaxValue);
            FutureDays = (float)fi.ReadDouble(Section, "FutureDays", float.MaxValue);
            ShowVessel = fi.ReadBoolean(Section, "ShowVessel", true); //default to true for all groups?
            ShowAnyTime = fi.ReadBoolean(Section, "ShowAnyTime", false); //default to false for all groups?
            ActiveMSSI = fi.ReadInteger(Section, "ActiveMSSI", 0);
            m_style.ReadIniFile(fi, Section, "LableStyle");

            //always last in readini file
            base.ReadIniFile(fi,Section);
        }

        #endregion

    }
}
