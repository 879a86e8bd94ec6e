/*
 * Draws and edits vessel tracks held in the model's propwash ship list. Points are converted
 * between UTC with longitude/latitude and model days with UTM x/y, and the layer tracks the data's
 * bounds and time steps. For 3-D it bakes past/future strokes and vessel hulls into a cached shape
 * set, rebuilt only when a state stamp changes. The constructors, LoadFromFile, Push and
 * ReadUndoRedo fill or replace the ships, then call UpdateBounds, which computes point times and
 * coordinates, and GetTimes, which reads those times, in that order. The ShipInfo objects are
 * shared with the model and changed in place by projection, SetBaseDate, point insertion, undo
 * reads and outside-point removal. Picking, interpolated point insertion with undo records,
 * several export formats and ini persistence act on that same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Layers;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using State = EVRALIX.Visualization.Rendering.SceneState;
using View = EVRALIX.Visualization.Rendering.IViewport;
using RCtx = EVRALIX.Visualization.Rendering.IRenderContext;
using Shape = EVRALIX.Visualization.Layers.ShapeSetLayer.Shape;
using Stroke = EVRALIX.Visualization.Layers.ShapeSetLayer.Stroke;

namespace EVRALIX.EFDC.ViewLayers
{
	/// <summary>
	/// Layer that renders ship tracks natively in 2-D and 3-D and accepts ShipTrackSet field
	/// products through its field-layer interface.
	/// </summary>
	public class ShipTrackLayer : EFDC_Layer, EVRALIX.Common.ViewLayers.ILayerNativeRender, IShipTrackFieldLayer
	{
		/// <summary>The view's undo history, which track-point inserts are recorded in; null records nothing.</summary>
		public UndoRedo UndoRedo { get { return m_UndoRedo; } set { m_UndoRedo = value; } }
		protected UndoRedo m_UndoRedo;
		/// <summary>
		/// Pen for the part of a track before the current time; the StylePast setter also copies
		/// the pen to every model ship.
		/// </summary>
		protected Pen m_past_line = new Pen(Color.Gray);
		/// <summary>
		/// Pen for the part of a track after the current time; both constructors give the current
		/// pen a dashed style.
		/// </summary>
		protected Pen m_future_line = new Pen(Color.Silver);
		
		/// <summary>
		/// Per-cell elevation values received through Update3D, indexed like m_model.Grid.Cells;
		/// GetElevation uses them only when their count equals the grid's cell count.
		/// </summary>
		protected float[] m_elevation;
		/// <summary>
		/// Break threshold passed to the track walkers; Push sets it from GetMaxGap, which measures
		/// minutes between consecutive points.
		/// </summary>
		public float Gap { get; set; } = 60;
		/// <summary>
		/// Days before the current time a point may lie and still be drawn or picked;
		/// Single.MaxValue leaves the past unlimited.
		/// </summary>
		public float PastDays = Single.MaxValue;
		/// <summary>
		/// Days after the current time a point may lie and still be drawn or picked;
		/// Single.MaxValue leaves the future unlimited.
		/// </summary>
		public float FutureDays = Single.MaxValue;

		protected EVRALIX.Bounds m_viewerbound = new EVRALIX.Bounds();
		protected EVRALIX.Bounds m_lyrbound = new EVRALIX.Bounds();

		protected bool isprogress = false;
		/// <summary>
		/// When true, the time window is ignored for drawing and picking, and a ship with no
		/// position at the current time is drawn at its first point.
		/// </summary>
		protected bool m_showanytime = false;
		public bool ShowAnyTime { get => m_showanytime; set => m_showanytime = value; }
		/// <summary>
		/// Label style persisted under the "LableStyle" ini key; WriteIniFile and ReadIniFile must
		/// keep that spelling in step.
		/// </summary>
		public EVRALIX.Common.Graphics.LabelStyle m_style = new EVRALIX.Common.Graphics.LabelStyle();
        /// <summary>
        /// Enables both drawing the hull at the current position and hit-testing against it in
        /// GetObjectAt.
        /// </summary>
        public bool ShowVessel = false;
        public bool IsActiveTrackChanged = false;

        /// <summary>
        /// field data set
        /// </summary>
        private ShipTrackSet m_tracks;

        /// <summary>
        /// selection this layer is showing
        /// </summary> 
        private int? m_selection;

        /// <summary>
        /// Engine-native track layer, created lazily by MapLayer with a transform that reads
        /// _toViewer each time it is used.
        /// </summary>
        private ShipTrackMapLayer m_mapLayer;
        /// <summary>
        /// Label and layer bundle built on MapLayer, created lazily by Native.
        /// </summary>
        private NativeLayerSet m_native;

        /// <summary>
        /// Ship filter by MMSI: a positive value limits drawing and picking to that ship, and 0
        /// shows every active ship.
        /// </summary>
        public long ActiveMSSI { get; set; }
        public event EventHandler<GotoShipTimeEventArgs> OnGotoShipTime;

		/// <summary>
		/// Builds the layer from the model's propwash data when it exists; otherwise only the type,
		/// size and context menu are set.
		/// </summary>
		public ShipTrackLayer(int id, Model model, bool isView3D = false, int classIdx = 0) : base(id, model)
		{
			this.m_type = LayerType.Ship;
			m_savelabel = true;
			this.m_isView3D = isView3D;
			m_size = 3;

			if (model.PropWash != null)
			{
				ClassOption = classIdx;
				// Track point times t are days from BaseDate, so BaseDate must be set before
				// UpdateBounds converts UTC values.
				BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
				Name = model.PropWash.Data.name;
				AutoName = Name;
				FileName = Path.Combine(model.WorkPath, "propwash_tracks.jnp");
				Parameter = new PropWash_ShipTrack(m_model);

				// Display settings come from the propwash input; the style setters also copy each
				// pen to every model ship and request a redraw.
				Gap = model.PropWash.Data.track_gap;
				ShowVessel = model.PropWash.Data.show_vessel == 1;
				IsLabeled = model.PropWash.Data.show_vessel == 1;
                PastDays = model.PropWash.Data.show_past_days;
				FutureDays = model.PropWash.Data.show_future_days;
				StylePast = model.PropWash.Data.past_line.ToPen();
				StyleFuture = model.PropWash.Data.future_line.ToPen();
				IsLegendOn = false;

				// Must run before GetTimes: for non-JSON data it is what computes each point's t
				// from its UTC time.
				UpdateBounds(model.PropWash.isJson);
				// A class option of 0 or below selects no single track, so LayerOption -1 makes
				// BakeSceneShapes draw every track of each ship.
				if (this.ClassOption <= 0) this.LayerOption = -1;
				// Times is still null here, so GetTimes builds the list for the chosen class
				// option.
				this.GetTimes(this.ClassOption);
				// Starts the layer at the first available time step; an empty list keeps the
				// inherited time.
				if ((Times != null) && (Times.Length > 0))
				{
					this.TimeIdx = 0;
					this.Time = Times[0];
				}
			}

			// Runs after StyleFuture may have replaced the pen, so the dash style applies to
			// whichever pen is now current.
			m_future_line.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			InitContexMenu();
		}
		
        /// <summary>
        /// Builds the layer from a track file whose times are measured from the given base date; a
        /// null or empty name leaves the layer without data.
        /// </summary>
        public ShipTrackLayer(int id, Model model, string fileName, DateTime baseDate, bool isView3D = false) : base(id, model)
		{
			this.m_type = LayerType.Ship;
			this.m_isView3D = isView3D;
			m_size = 3;

			BaseDate = baseDate;
			m_future_line.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

			if (!((fileName == null) || (fileName == "")))
			{
				// Imports the file into model.PropWash and already computes bounds once; the
				// settings below are then read from the imported data.
				LoadFromFile(fileName);
				Name = model.PropWash.Data.name;
				AutoName = Name;
				FileName = Path.Combine(model.WorkPath, "propwash_tracks.jnp");
				Parameter = new PropWash_ShipTrack(m_model);

				Gap = model.PropWash.Data.track_gap;
				ShowVessel = model.PropWash.Data.show_vessel == 1;
				IsLabeled = false;
				PastDays = model.PropWash.Data.show_past_days;
				FutureDays = model.PropWash.Data.show_future_days;
				StylePast = model.PropWash.Data.past_line.ToPen();
				StyleFuture = model.PropWash.Data.future_line.ToPen();
				IsLegendOn = false;
				// Start time of the run is used as a default and is replaced by the first track
				// time when the time list is not empty.
				this.Time = m_model.JsonInputData.RunControl.Timing.StartTime;

				UpdateBounds(model.PropWash.isJson);
				if (this.ClassOption <= 0) this.LayerOption = -1;
				// This constructor always draws every track of each ship, whatever ClassOption
				// holds.
				this.LayerOption = -1;
				this.GetTimes(this.ClassOption);
				if ((Times != null) && (Times.Length > 0))
				{
					this.TimeIdx = 0;
					this.Time = Times[0];
				}
			}

			InitContexMenu();
		}

		/// <summary>
		/// Past-segment pen; assigning it pushes the pen to every model ship and redraws, but only
		/// while a current pen is held.
		/// </summary>
		public Pen StylePast { 
			get { return m_past_line; } 
			set
			{ 
				if (m_past_line != null)
				{ 
					m_past_line = value;
					if (m_model?.PropWash?.Ships != null)
					{
						foreach (ShipInfo ship in m_model.PropWash.Ships)
						{
							ship.StylePast = m_past_line;
						}
					}

					ReDraw();
				}
			}
		}

		/// <summary>
		/// Future-segment pen, set the same way as StylePast and copied to every model ship.
		/// </summary>
		public Pen StyleFuture { 
			get { return m_future_line; } 
			set
			{ 
				if (m_future_line != null)
				{
					m_future_line = value;
					if (m_model?.PropWash?.Ships != null)
					{
						foreach (ShipInfo ship in m_model.PropWash.Ships)
						{
							ship.StyleFuture = m_future_line;
						}
					}

					ReDraw();
				}
			} 
		}

		/// <summary>
		/// Raises OnGotoShipTime with the time of the first point of the first track of the first
		/// ship in the current selection; nothing happens without a subscriber or when that point
		/// does not exist.
		/// </summary>
		public void OnGotoShipTimeClick(object sender, EventArgs e)
		{
			if (OnGotoShipTime == null)
				return;

			double t = double.NaN;
			if (ClassOption < 0)
			{
				// Active ships are ordered by their ToString text, the same order
				// ShipTrackLayerApply uses to map ClassOption to an MMSI.
				List<ShipInfo> ships = m_model.PropWash.Ships
							.Where(s => (s.ShipInfoData.active_flag ?? 0) > 0)
							.OrderBy(s => s.ToString())
							.ToList();

				if (ships != null && ships.Count > 0 && ships[0].Tracks.Count > 0 &&
					ships[0].Tracks[0].track.Count > 0)
				{
					t = ships[0].Tracks[0].track[0].t;
				}

			}
			else
			{
				// A non-negative class option takes its ship list from the propwash lookup, and
				// only the first ship's first point is used.
				List<ShipInfo> ships = m_model.PropWash.GetShip(ClassOption);
				if (ships != null && ships.Count > 0 && ships[0].Tracks.Count > 0 &&
					ships[0].Tracks[0].track.Count > 0)
				{
					t = ships[0].Tracks[0].track[0].t;
				}
			}

			// NaN means no ship or point was found, so no event is raised.
			if (double.IsNaN(t))
				return;

			OnGotoShipTime?.Invoke(this, new GotoShipTimeEventArgs(t));
		}

		/// <summary>
		/// Legend holds a single track entry that shows both the past and future pen styles at the
		/// layer size.
		/// </summary>
		public override LegendContent GetLegend()
		{
			string name = Name ?? string.Empty;
			LegendTrack track = new LegendTrack(
				name,
				MapLayerBridge.ToPenStyle(StylePast),
				MapLayerBridge.ToPenStyle(StyleFuture),
				Size);
			return new LegendContent(name, new LegendItem[] { track });
		}

		/// <summary>
		/// Fills Times once, or again when reload is true. A negative class option uses the
		/// propwash's combined times, or if that is empty merges the windowed times of every active
		/// ship: ship A with {1,2} and ship B with {2,3} gives [1,2,3]. Any other option takes the
		/// first ship returned for that class.
		/// </summary>
		public void GetTimes(int clsOpt = 0, bool reload = false)
		{
			if (Times == null || reload)
			{
				if (clsOpt < 0)
				{
					Times = m_model.PropWash.GetAlltimes();
					if (Times == null || Times.Length == 0)
					{
						List<ShipInfo> allships = m_model.PropWash.Ships
								.Where(s => (s.ShipInfoData.active_flag ?? 0) > 0)
								.OrderBy(s => s.ToString())
								.ToList();

						double[] ctimes = null;
						List<double> atimes = new List<double>();
						foreach (ShipInfo ship in allships)
						{
							ctimes = null;
							ctimes = GetTime(ship);
							if (ctimes != null)
								atimes.AddRange(ctimes);
						}
						atimes.Sort();
						// Sorting first and then Distinct keeps ascending order, because Distinct
						// keeps the first occurrence of each value in sequence.
						Times = atimes.Distinct().ToArray();
					}
				} else
				{
					// When no ship matches, Times keeps its previous value.
					List<ShipInfo> ships = m_model.PropWash.GetShip(clsOpt);
					if (ships != null && ships != null && ships.Count > 0)
					{
						Times = GetTime(ships[0]);
					}
				}
			}
		}

        /// <summary>
        /// Computes layer bounds from active ships, optionally limited to one MMSI, and syncs point
        /// times and coordinates: non-JSON data gets t from UTC and x/y from longitude/latitude,
        /// while JSON data gets UTC from t. Tracks with fewer than two points are skipped in both
        /// steps.
        /// </summary>
        public void UpdateBounds(bool isJson = false, long mmsi = 0)
        {
            double xUTM, yUTM;
            double ulx = Double.MaxValue, uly = Double.MaxValue;
            double lrx = Double.MinValue, lry = Double.MinValue;
            double maxXY = Double.MinValue;

            // With no ship list the previous Bounds are kept.
            if (m_model.PropWash.Ships == null) return;

            // A positive UtmZone selects the northern hemisphere and a negative one the southern,
            // using the zone number's absolute value.
            ProjectedCoordinateSystem utm = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(base.UtmZone), (base.UtmZone > 0) ? true : false);
            GeographicCoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;
            CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
            ICoordinateTransformation trans = ctfac.CreateFromCoordinateSystems(wgs84, utm);

            // Bounds are reset; if no point qualifies, SetLimX and SetLimY receive Double.MaxValue
            // as the minimum and Double.MinValue as the maximum.
            Bounds = new EVRALIX.Bounds();

            foreach (ShipInfo ship in m_model.PropWash.Ships)
            {
                // Parent assignment and sorting run for every ship, including inactive ones
                // skipped just below.
                ship.Parent = this;
                ship.Sort();
                if ((ship.ShipInfoData.active_flag ?? 0) < 1) continue;

                // An mmsi of 0 includes every active ship; otherwise only the matching ship is
                // processed, and the loop ends after it.
                if ((mmsi == 0) || ((mmsi != 0) && (mmsi == ship.ShipInfoData.mmsi)))
                {
                    foreach (EVRALIX.Data.InputDataModels.Propwash.ShipTrack track in ship.Tracks)
                    {
                        // Single-point tracks are neither converted nor counted in the bounds.
                        if (track.track.Count >= 2)
                        {
                            foreach (ShipTrackPoint point in track.track)
                            {
                                if (!isJson)
                                {
                                    // A point 36 hours after BaseDate gets t = 1.5.
                                    point.t = point.UTC.Subtract(BaseDate).TotalDays;
                                    if (!Single.IsNaN(point.Lng) && !Single.IsNaN(point.Lat))
                                    {
                                        // Only the lower limits of longitude and latitude are
                                        // tested; a point below them gets NaN coordinates, and a
                                        // NaN longitude or latitude leaves x/y as they were.
                                        if ((point.Lng >= -180) && (point.Lat >= -90))
                                        {
                                            (xUTM, yUTM) = Cartography.Transform(trans, point.Lng, point.Lat);
                                            point.x = xUTM;
                                            point.y = yUTM;
                                        }
                                        else
                                        {
                                            point.x = Double.NaN;
                                            point.y = Double.NaN;
                                        }
                                    }
                                }
                                else
                                {
                                    // JSON data already stores t, so UTC is rebuilt from BaseDate
                                    // instead.
                                    point.UTC = BaseDate.AddDays(point.t);
                                }

                                // NaN and the -9999 marker are left out of the bounds.
                                if ((!Double.IsNaN(point.x) && !Double.IsNaN(point.y)) &&
                                     ((point.x != -9999) && (point.y != -9999)))
                                {
                                    double x = point.x; double y = point.y;
                                    ulx = Math.Min(ulx, x); lrx = Math.Max(lrx, x);
                                    uly = Math.Min(uly, y); lry = Math.Max(lry, y);
                                }
                            }
                        }
                    }
                    // exit loop if only one ship track
                    if ((mmsi != 0) && (mmsi == ship.ShipInfoData.mmsi)) break;
                }
            }

            base.Bounds.SetLimX(ulx, lrx);
            base.Bounds.SetLimY(uly, lry);
        }

        /// <summary>Tracks actually drawn; <see cref="ShipTrackSet"/> when present.</summary>
        internal IReadOnlyList<ShipInfo> DrawnShips =>
            m_tracks?.Ships ?? m_model?.PropWash?.Ships ?? (IReadOnlyList<ShipInfo>)Array.Empty<ShipInfo>();

        /// <summary>
        /// Accepts only a ShipTrackSet product and adopts its ships and MMSI filter; recomputing
        /// the gap and time list is skipped while the class option matches the last one pushed.
        /// </summary>
        public override void Push(FieldProduct product)
        {
            if (product == null)
                throw new ArgumentNullException(nameof(product));
            if (product is not ShipTrackSet tracks)
                throw new ArgumentException(
                    $"{GetType().Name} takes a {nameof(ShipTrackSet)}, not a {product.GetType().Name}.",
                    nameof(product));
            // An empty product or a model without propwash data leaves the layer unchanged.
            if (!product.HasValues || m_model?.PropWash == null)
                return;

            m_tracks = tracks;
            ActiveMSSI = tracks.ActiveMSSI;
            // Bounds are recomputed for the product's MMSI, with 0 meaning all active ships.
            UpdateBounds(m_model.PropWash.isJson, ActiveMSSI);

            // The request's class option takes precedence over the layer's own.
            int classOption = product.Request?.ClassOption ?? ClassOption;
            if (m_selection == classOption)
                return;

            m_selection = classOption;
            if (classOption < 0 || ActiveMSSI != 0)
                Gap = tracks.Ships.Max(GetMaxGap);
            // reload is true so Times is rebuilt even when a list already exists.
            GetTimes(classOption, true);
        }

        /// <summary>
        /// Largest time step in minutes between consecutive points of a ship; the previous point
        /// carries over across track boundaries, so the step between one track's end and the next
        /// track's start counts too. Fewer than two points in total returns float.MinValue.
        /// </summary>
        public float GetMaxGap(ShipInfo ship)
        {
            float maxgap = float.MinValue;
            ShipTrackPoint ship_old = null;
            foreach (ShipTrack track in ship.Tracks)
            {
                foreach (ShipTrackPoint pt in track.track)
                {
                    if (ship_old != null)
                    {
                        maxgap = (float)Math.Max(pt.UTC.Subtract(ship_old.UTC).TotalMinutes, maxgap);
                    }
                    ship_old = pt;
                }
            }
            return maxgap;
        }

        /// <summary>
        /// Collects every point time t that lies between the run's start and end times, in track
        /// order and with duplicates kept.
        /// </summary>
        public double[] GetTime(ShipInfo ship)
        {
            List<double> times = new List<double>();

            foreach (ShipTrack track in ship.Tracks)
            {
                foreach (ShipTrackPoint pt in track.track)
                {
                    if (pt.t.IsBetween(m_model.JsonInputData.RunControl.Timing.StartTime, m_model.JsonInputData.RunControl.Timing.EndTime))
                    {
                        times.Add(pt.t);
                    }
                }
            }
            return times.ToArray();
        }

        /// <summary>
        /// Finds the first grid cell containing the point by scanning all cells in order and
        /// returns that cell's elevation; 0 is returned when there is no elevation data, its length
        /// differs from the cell count, or no cell contains the point.
        /// </summary>
        private float GetElevation(ShipTrackPoint pt)
		{
			float elevation = 0.0f;
			if (m_model == null || m_elevation == null) return elevation;

			int cellCount = m_model.Grid.LC;
			if (m_elevation.Length == cellCount)
			{
				for (int idx = 0; idx < cellCount; idx++)
				{
					if (m_model.Grid.Cells[idx].Contains(pt.x, pt.y))
					{
						return m_elevation[idx];
					}
				}
			}
			return elevation;
		}

		/// <summary>
		/// Stores the time step, and when data is a float array also stores it as per-cell
		/// elevation and refreshes the view transforms; for other data, time and index still
		/// change.
		/// </summary>
		public override void Update3D(EVRALIX.Common.OpenGL.Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
		{
			this.Time = time;
			this.TimeIdx = timeIdx;
			if (!(data is Single[])) return;
			m_elevation = (Single[])data;
			UpdateTransformations(viewer);
		}

		/// <summary>
		/// The tracks as an engine-native map layer, created on first use and cached.
		/// </summary>
		public ShipTrackMapLayer MapLayer =>
			m_mapLayer ??= new ShipTrackMapLayer(this)
			{
				LayerToView = new ProjNetTransform2D(() => _toViewer)
			};

        /// <summary>Retained label layer of the native layer set.</summary>
        public ShapeSetLayer LabelLayer => Native.Labels;

        /// <summary>
        /// Label layers are built around MapLayer, so touching Native also creates MapLayer.
        /// </summary>
        private NativeLayerSet Native =>
            m_native ??= new NativeLayerSet("Ship track labels", MapLayer);

        public override IReadOnlyList<MapLayer> NativeLayers => Native.Layers;

		/// <summary>Number of label atlas bakes.</summary>
		public int LabelBakes => Native.LabelBakes;

        /// <summary>
        /// Clearing the display list invalidates the native layers so they rebuild on the next
        /// sync.
        /// </summary>
        public override void ClearDisplayList() => Native.Invalidate();

		/// <summary>
		/// The renderer-neutral labels to publish as a vector layer.
		/// </summary>
		internal LabelList BridgeLabels => m_label_list;

		/// <summary>
		/// Retain the selection-independent geometry and resolve the label state. The
		/// layer stays visibility-gated so a repaint with labels off creates nothing.
		/// Labels resolve through <see cref="SyncLabelPositions"/>, which lays the
		/// engine-native atlas.
		/// </summary>
		public override void SyncNative(EVRALIX.Common.OpenGL.Viewer viewer)
		{
			if (!Native.Gate(m_visible, viewer, m_labeled && TimeIdx != -1))
			{
				return;
			}
			// Kept so DrawScene and RemoveOutsideClick can use the last synced viewer.
			m_viewer = viewer;
			UpdateTransformations(viewer);

			// TimeIdx -1 means no time step is set, so labels are skipped; positions are resolved
			// before SyncLabels so the digest covers the new anchors.
			if (m_labeled && TimeIdx != -1)
			{
				SyncLabelPositions();
				Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer, LabelDigest());
			}
		}

		/// <summary>
		/// Resolve the label anchors through the engine-native <see cref="MapLayer"/>.
		/// </summary>
		private void SyncLabelPositions()
			=> MapLayer.SyncLabelPositions();

		/// <summary>
		/// Digest of the label text and anchors for the engine-native label atlas.
		/// </summary>
		private int LabelDigest()
		{
			// With no label list the digest is 0.
			if (m_label_list == null)
				return 0;

			// Text and X/Y of each label are hashed in list order, so changed text, a moved anchor
			// or a reordered list gives a new digest.
			var hash = new HashCode();
			foreach (TextLabel lab in m_label_list)
			{
				hash.Add(lab?.Text);
				hash.Add(lab?.Position.X ?? 0.0);
				hash.Add(lab?.Position.Y ?? 0.0);
			}
			return hash.ToHashCode();
		}

		/// <summary>
		/// The native 3-D scene pass of <see cref="EVRALIX.Common.ViewLayers.ILayerNativeRender"/>:
		/// lines at model elevation. Tracks bake to a shape set synced against the model
		/// state, so the bake runs per state change rather than per frame.
		/// </summary>
		public override bool DrawScene(RCtx ctx, in State state, View view)
		{
			// Invisible layers draw nothing and skip baking.
			if (!m_visible) return false;
			// Transforms are refreshed before syncing because the stamp holds _toViewer and
			// ToSceneView projects through it.
			UpdateTransformations(m_viewer);

			ShapeSetLayer layer = SyncSceneShapes();
			if (layer == null)
			{
				return false;
			}
			SceneLayerBridge.Render(ctx, in state, layer, view);
			return true;
		}

		/// <summary>Retained scene shapes + the model-state stamp they were baked for.</summary>
		private ShapeSetLayer m_sceneLayer;
		/// <summary>
		/// Last stamp baked; value-tuple equality compares each element, with the ship list and
		/// _toViewer compared as objects.
		/// </summary>
		private (object, int, int, double, int, float, bool,
			(float, float, long, int, bool, System.Drawing.Color, float,
				(System.Drawing.Drawing2D.DashStyle, System.Drawing.Color, float, System.Drawing.Drawing2D.DashStyle, object))) m_sceneStamp;

		/// <summary>
		/// Bake the 3-D track geometry when the model's ship state changed and return it as a
		/// retained shape set. `null` when there is nothing to draw.
		/// </summary>
		protected ShapeSetLayer SyncSceneShapes()
		{
			// Without propwash data or a time step, the retained shapes are emptied and nothing is
			// drawn.
			var ppWash = m_model?.PropWash;
			if (ppWash == null || TimeIdx == -1)
			{
				m_sceneLayer?.SetShapes(Array.Empty<Shape>());
				return null;
			}

			// Total point count across all tracks, so inserting a point changes the stamp and
			// forces a rebake.
			var ships = DrawnShips;
			int points = 0;
			foreach (var ship in ships)
				foreach (var track in ship.Tracks)
					points += track.track.Count;

			// the model state the bake reads
			var stamp = (ships: (object)ships, count: ships.Count, points,
				Time, TimeIdx, Gap, m_showanytime,
				extra: (PastDays, FutureDays, ActiveMSSI, LayerOption, ShowVessel,
					StylePast.Color, StylePast.Width,
					pens: (StylePast.DashStyle, StyleFuture.Color, StyleFuture.Width,
						StyleFuture.DashStyle, view: (object)_toViewer)));
			// The default stamp holds no ship list, so the first call always bakes.
			if (!stamp.Equals(m_sceneStamp))
			{
				var shapes = new List<Shape>();
				BakeSceneShapes(ships, shapes);
				m_sceneLayer ??= new ShapeSetLayer { Name = "ShipTrack3D" };
				m_sceneLayer.SetShapes(shapes);
				m_sceneStamp = stamp;
			}

			// An empty bake returns null so DrawScene reports that nothing was drawn.
			return m_sceneLayer?.Shapes.Count > 0 ? m_sceneLayer : null;
		}

		/// <summary>
		/// Project a layer point into the viewer frame at height <paramref name="z"/>.
		/// </summary>
		private OpenTK.Mathematics.Vector3d ToSceneView(double x, double y, double z)
		{
			// Maps layer x/y through _toViewer and keeps z unchanged.
			var (vx, vy) = Cartography.Transform(_toViewer, x, y);
			return new OpenTK.Mathematics.Vector3d(vx, vy, z);
		}

		/// <summary>Bake the per-ship track strokes and vessel hulls for the 3-D scene.</summary>
		private void BakeSceneShapes(IReadOnlyList<ShipInfo> ships, List<Shape> shapes)
		{
			// Current time as a date: BaseDate plus Time days.
			DateTime time = BaseDate.AddDays(Time);
			int option = LayerOption;
			var past = MapLayerBridge.ToPenStyle(StylePast);
			var future = MapLayerBridge.ToPenStyle(StyleFuture);

			// Ships are baked in ToString order, with inactive ships and ships other than a
			// positive ActiveMSSI skipped.
			foreach (ShipInfo ship in ships.OrderBy(s => s.ToString()))
			{
				if ((ship.ShipInfoData.active_flag ?? 0) < 1) continue;
				if (ActiveMSSI > 0L && ship.ShipInfoData.mmsi != ActiveMSSI) continue;
				if (ship.Tracks.Count < 1)
					continue;

				// Position at the current time; without one, only ShowAnyTime places the ship at
				// its first track point.
				ShipTrackPoint current = ship.GetPosition(time, BaseDate);
				if (current == null && m_showanytime)
				{
					current = (ship.Tracks[0].track.Count > 0) ? ship.Tracks[0].track[0] : null;
				}
				// Elevation at the current position is used for every stroke and the hull of this
				// ship; a ship with no position is drawn at height 0.
				float elevation = current != null ? GetElevation(current) : 0.0f;

				for (int idxTrk = 0; idxTrk < ship.Tracks.Count; idxTrk++)
				{
					// A non-negative LayerOption draws only that track index: option 1 draws
					// Tracks[1] of each ship.
					if (option >= 0 && idxTrk != option) continue;

					ShipTrack track = ship.Tracks[idxTrk];
					bool isLastTrack = (idxTrk == ship.Tracks.Count - 1);
					// The past stroke always passes isLastTrack false; only the future stroke of
					// the ship's final track receives true.
					if (PastDays > 0f || m_showanytime)
					{
						BakeStroke(track, current, time, elevation, Gap, PastDays, m_showanytime,
							isFuture: false, isLastTrack: false, past, shapes);
					}
					if (FutureDays > 0f || m_showanytime)
					{
						BakeStroke(track, current, time, elevation, Gap, FutureDays, m_showanytime,
							isFuture: true, isLastTrack, future, shapes);
					}
				}

				// Hulls are drawn only for a valid current position.
				if (ShowVessel && current != null && !current.IsInvalid())
					ShipTrackMapLayer.BuildBoxHullShapes(ship, current, elevation, ToSceneView, shapes);
			}
		}

		/// <summary>
		/// One past/future stroke in world space
		/// (<see cref="ShipTrackMapLayer.WalkPast"/>/<see cref="ShipTrackMapLayer.WalkFuture"/>)
		/// emitted as break-split strips at a constant model <paramref name="level"/>.
		/// </summary>
		private void BakeStroke(ShipTrack trk, ShipTrackPoint current, DateTime time,
			float level, float gap, float days, bool showAnyTime, bool isFuture, bool isLastTrack,
			EVRALIX.Visualization.Styles.PenStyle pen, List<Shape> shapes)
		{
			// Points collect into a strip; Flush turns a strip of two or more points into one
			// stroke and starts a new one, so single stray points are dropped.
			var strip = new List<Vector3d>();
			void Emit(double x, double y)
			{
				strip.Add(ToSceneView(x, y, level));
			}
			void Flush()
			{
				if (strip.Count >= 2)
					shapes.Add(new Stroke(strip.ToArray(), pen));
				strip.Clear();
			}

			if (isFuture)
				ShipTrackMapLayer.WalkFuture(trk, current, time, gap, days, showAnyTime, isLastTrack, Emit, Flush);
			else
				ShipTrackMapLayer.WalkPast(trk, current, time, gap, days, showAnyTime, Emit, Flush);
		}

		/// <summary>
		/// Adds the hull highlight at the ship's current position when vessels are shown; with no
		/// current position nothing is added.
		/// </summary>
		public void BakeSelectedShip(List<Shape> shapes, ShipInfo ship, SelectionShapeBridge.ToScene toScene)
		{
			if (!ShowVessel) return;
			DateTime time = BaseDate.AddDays(Time);
			ShipTrackPoint current = ship.GetPosition(time, BaseDate);
			if (current != null)
			{
				SelectionHighlightBaker.BakeHull(shapes, ship, current, toScene);
			}
		}

		/// <summary>
		/// Adds highlight lines for every track, then red point markers for every track, then the
		/// hull, each windowed by PastDays and FutureDays around the current time.
		/// </summary>
		public void BakeSelectedShipTracks(List<Shape> shapes, ShipInfo ship, Color color, SelectionShapeBridge.ToScene toScene)
		{
			if (ship.Tracks.Count < 1) return;

			DateTime time = BaseDate.AddDays(Time);
			foreach (ShipTrack trk in ship.Tracks)
			{
				SelectionHighlightBaker.BakeTrackLine(shapes, trk, time, Gap, PastDays, FutureDays, color, 2f, toScene);
			}
			foreach (ShipTrack trk in ship.Tracks)
			{
				SelectionHighlightBaker.BakeTrackPoints(shapes, trk, time, PastDays, FutureDays, Color.Red, 4f, toScene);
			}
			BakeSelectedShip(shapes, ship, toScene);
		}

		/// <summary>
		/// Replaces BaseDate and recomputes t from UTC for every point of every ship; x/y and the
		/// time list are not touched.
		/// </summary>
		public void SetBaseDate(DateTime baseDate)
		{
			this.BaseDate = baseDate;

			foreach (ShipInfo ship in m_model.PropWash.Ships)
			{
				foreach (ShipTrack trk in ship.Tracks)
				{
					foreach (ShipTrackPoint pt in trk.track)
					{
						pt.t = pt.UTC.Subtract(baseDate).TotalDays;
					}
				}
			}
		}

        /// <summary>
        /// Hit-tests model ships at a point. A hull hit beats any track hit, and the first ship in
        /// list order wins within each kind. A track-point hit within tolerance of the point itself
        /// returns at once.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            DateTime time = BaseDate.AddDays(Time);
            Func<ShipTrackPoint, bool> isValid = null;
            // dt is days from the point to the current time, positive for the past: with PastDays
            // 2 and FutureDays 1, a point 1.5 days ago passes and one 1.5 days ahead fails.
            // ShowAnyTime leaves the filter null.
            if (!m_showanytime)
            {
                isValid = (pt) =>
                {
					double dt = time.Subtract(pt.UTC).TotalDays;
					return (dt >= 0 && dt <= PastDays) || (dt < 0 && Math.Abs(dt) <= FutureDays);
				};
            }

            SelectedObject shipFirstSelected = null;
            SelectedObject firstSelected = null;
            for (int k = 0; k < (m_model.PropWash.Ships.Count); k++)
            {
                ShipInfo ship = m_model.PropWash.Ships[k];
                if ((ship.ShipInfoData.active_flag ?? 0) < 1) continue;
                if ((ActiveMSSI > 0) && (ship.ShipInfoData.mmsi != ActiveMSSI)) continue;

                if (ship.Tracks.Count < 1) continue;
                // Unlike drawing, picking always falls back to the first track point when the ship
                // has no current position.
                ShipTrackPoint currentPt = ship.GetPosition(time, BaseDate);
                if (currentPt == null)
                {
                    currentPt = (ship.Tracks[0].track.Count > 0) ? ship.Tracks[0].track[0] : null;
                }

                bool inShip = ShowVessel && ship.IsInside(point.X, point.Y, currentPt);
                SelectedObject trackSelect = null;
                // The result is 0 for no hit. Values of at least MathHelpers.MILLION encode (track
                // + 1) * MILLION + point index; smaller values encode track + 1. The fraction part
                // is the position along the segment: 2 * MILLION + 5.25 gives track 1, point 5,
                // fraction 0.25.
                double trk = ship.IsCloseTo(this, point.X, point.Y, tolerance, 
                    isValid, DateTime.MinValue, true);
                if (trk > 0)
                {
                    int i = (int)(trk);
                    double j = trk - i;

                    int trkIdx = -1;
                    int ptIdx = -1;
                    if (trk >= MathHelpers.MILLION)
                    {
                        trkIdx = i / MathHelpers.MILLION - 1;
                        ptIdx = i % MathHelpers.MILLION;
                    }
                    else
                    {
                        trkIdx = i - 1;
                    }

                    if (trkIdx >= 0 && trkIdx < ship.Tracks.Count)
                    {
                        ShipTrack trackObj = ship.Tracks[trkIdx];
                        if (ptIdx >= 0)
                        {
                            ShipTrackPoint ptObj = trackObj.track[ptIdx];
                            trackSelect = new SelectedObject(ObjectType.TrackPoint, this, ship, k, trackObj, trkIdx, ptObj, ptIdx, j, ptObj.x, ptObj.y);
                            // Hitting the point itself returns at once; otherwise the track point
                            // is kept as a candidate below.
                            if (ptObj.IsCloseTo(point.X, point.Y, tolerance))
                            {
                                return trackSelect;
                            }
                        }
                        else
                        {
                            trackSelect = new SelectedObject(ObjectType.Track, this, ship, k, trackObj, trkIdx, j, point.X, point.Y);
                        }
                    }
                }

                // A ship whose hull was hit does not offer its track candidate; the hull result
                // uses track index 0 and NaN coordinates.
                if (inShip)
                {
                    if (shipFirstSelected == null)
                    {
                        shipFirstSelected = new SelectedObject(ObjectType.Track, this, ship, k, 0, double.NaN, double.NaN);
                    }
                }
                else if (trackSelect != null && firstSelected == null)
                {
                    firstSelected = trackSelect;
                }
            }
            return shipFirstSelected ?? firstSelected;
        }

        /// <summary>
        /// Opens the ship track editor and returns whether the ship was changed; a null ship
        /// returns false.
        /// </summary>
        public bool EditShip(ShipInfo ship)
        {
            bool isChanged = false;
            if (ship == null) return isChanged;

            isChanged = LayerSettingsEditor.Current.EditShipTrack(ship, Manager?.Parent);
            
            return isChanged;
        }

        /// <summary>
        /// Returns the index of the segment start under the cursor, with its track, track index and
        /// fraction along the segment. Only point-encoded hits count, with no time window, and the
        /// index must leave a following point, at most Count - 2; anything else returns -1.
        /// </summary>
        public int FindTrackPoint(ShipInfo ship, Point3D point, float tol, out EVRALIX.Data.InputDataModels.Propwash.ShipTrack trk, out int trkId, out double fraction)
        {
            trk = null;
            trkId = -1;
            fraction = 0;

            if (ship == null) return -1;
            double trkPos = ship.IsCloseTo(this, point.X, point.Y, tol, null, DateTime.MinValue); // returns 0 if not close, otherwise position

            int ptIdx = -1;
            if (trkPos >= MathHelpers.MILLION)
            {
                int i = (int)(trkPos);
                fraction = (trkPos - i);

                trkId = i / MathHelpers.MILLION - 1;
                ptIdx = i % MathHelpers.MILLION;

                if (trkId.IsBetween(0, ship.Tracks.Count - 1))
                {
                    trk = ship.Tracks[trkId];
                    if (ptIdx.IsBetween(0, trk.track.Count - 2))
                    {
                        return ptIdx;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Inserts one interpolated point into the segment under the cursor and returns it, or null
        /// when no segment is hit.
        /// </summary>
        public ShipTrackPoint InsertSingleTrackPoint(
            ShipInfo ship, Point3D point, float tol, int[] indices, 
            out ShipTrack trk, out int trkId)
        {
            double fraction;
            int ptIdx = FindTrackPoint(ship, point, tol, out trk, out trkId, out fraction);

            if (ptIdx >= 0)
            {
                int idx = ptIdx + 1; // where to put the new point in the list
                ShipTrackPoint pt1 = trk.track[ptIdx];
                ShipTrackPoint pt2 = trk.track[ptIdx + 1];

                // write undo record before the list changes, so it holds the track without the new point
                string undoDescr = $"#{trkId+1} of {ship.ToString()}";
                // Undo is saved before the insert, so undoing restores the track without the new
                // point.
                if (m_UndoRedo != null) m_UndoRedo.SaveUndoRedo(this, indices, (int)EVRALIX.EditOptions.InsertSingleTrackPoint, undoDescr);
                ShipTrackPoint newpoint = InsertInterpolatedTrackPoint(trk, pt1, pt2, fraction, ref idx);
                
                return newpoint;
            }

            return null;
        }

        /// <summary>
        /// Inserts num evenly spaced points between ptId and ptId + 1 and returns the first new
        /// point; an invalid track, index or count returns null with no undo record.
        /// </summary>
        public ShipTrackPoint InsertMultipleTrackPoints(
            ShipInfo ship, ShipTrack trk, int trkId, int ptId, int num, int[] indices)
        {
            if (trk == null || ptId < 0 || ptId >= trk.track.Count - 1 || num < 1) return null;

            // write undo record
            string undoDescr = $"track #{trkId+1} of {ship.ToString()}";
            if (m_UndoRedo != null) m_UndoRedo.SaveUndoRedo(this, indices, (int)EVRALIX.EditOptions.InsertMultipleTrackPoints, undoDescr);

            ShipTrackPoint pt1 = trk.track[ptId];
            ShipTrackPoint pt2 = trk.track[ptId + 1];
            double days = pt2.UTC.Subtract(pt1.UTC).TotalDays;
            // With num 3 the step is 0.25, giving fractions 0.25, 0.5 and 0.75.
            double delta = 1.0 / (num + 1);
            int idx = ptId + 1; // where to put the new points in the list
            // pt1 and pt2 were read before any insert, and idx moves past each new point, so the
            // points stay in time order even as the list shifts.
            for (int i = 0; i < num; i++)
            {
                ShipTrackPoint newpoint = InsertInterpolatedTrackPoint(trk, pt1, pt2, (i + 1) * delta, ref idx);
            }

            return trk.track[ptId + 1];
        }

        /// <summary>
        /// Insert a new point between two existing track points by fraction
        /// </summary>
        private ShipTrackPoint InsertInterpolatedTrackPoint(ShipTrack trk, ShipTrackPoint pt1, ShipTrackPoint pt2, double fraction, ref int position)
        {
            // Linear interpolation by fraction of the time, position, coordinates and the other
            // numeric fields; n is copied from pt1 and the point is marked as interpolated.
            double days = pt2.UTC.Subtract(pt1.UTC).TotalDays;
            ShipTrackPoint newpoint = new ShipTrackPoint();
            newpoint.IsInterp = true;
            newpoint.UTC = pt1.UTC.AddDays(fraction * days);
            newpoint.n = pt1.n;
            newpoint.Lng = (float)(pt1.Lng + fraction * (pt2.Lng - pt1.Lng));
            newpoint.Lat = (float)(pt1.Lat + fraction * (pt2.Lat - pt1.Lat));
            newpoint.d = (float)(pt1.d + fraction * (pt2.d - pt1.d));
            newpoint.GT = (float)(pt1.GT + fraction * (pt2.GT - pt1.GT));
            newpoint.t = (pt1.t + fraction * (pt2.t - pt1.t));
            // x and y pass through single precision before being stored as doubles.
            newpoint.x = (double)(Single)(pt1.x + fraction * (pt2.x - pt1.x));
            newpoint.y = (double)(Single)(pt1.y + fraction * (pt2.y - pt1.y));
            newpoint.s = (float)(pt1.s + fraction * (pt2.s - pt1.s));
            newpoint.c = (float)(pt1.c + fraction * (pt2.c - pt1.c));
            newpoint.h = (float)(pt1.h + fraction * (pt2.h - pt1.h));
            // position is advanced so the caller's next insert goes after this point.
            trk.track.Insert(position++, newpoint);

            return newpoint;
        }
        /// <summary>
        /// Rebuilds the context menu; Zoom to Layer is offered only in 2-D views.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu.Items.Clear();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, new EventHandler(ChangePropertiesClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, new EventHandler(ModifyDataClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Go to First Ship Time", null, new EventHandler(OnGotoShipTimeClick)));
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, new EventHandler(ViewExtentClick)));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Remove Outside Points", null, new EventHandler(RemoveOutsideClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Export ...", null, new EventHandler(ExportDataClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Refresh", null, new EventHandler(RefreshLayerClick)));

            return m_menu;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {       
            // ShipTrackLayerApply runs when the editor applies changes.
            LayerSettingsEditor.Current.EditShipTrackLayer(this, ShipTrackLayerApply, Manager.Parent);
        }

        public void RefreshLayerClick(object sender, EventArgs e)
        {
            ReDraw();
        }

        /// <summary>
        /// Maps ClassOption to the MMSI of the ship at that position among active ships sorted by
        /// ToString; an option outside the list leaves ActiveMSSI 0, meaning all ships. Then
        /// redraws, refreshes the manager's data and raises the properties-changed event.
        /// </summary>
        private void ShipTrackLayerApply(object sender, EventArgs e)
        {
            List<ShipInfo> allships = m_model.PropWash.Ships
                .Where(s => (s.ShipInfoData.active_flag ?? 0) > 0)
                .OrderBy(s => s.ToString())
                .ToList();

            int idx = 0;
            ActiveMSSI = 0;
            foreach (ShipInfo ship in allships)
            {
                if (ClassOption.IsBetween(0, allships.Count-1) && (idx == ClassOption))
                {
                    ActiveMSSI = ship.ShipInfoData.mmsi;
                    break;
                }
                idx++;
            }

            ReDraw();
            m_manager.RefreshData(null);
            OnPropertiesChanged(sender, e);
        }

        private void ExportJSON(string fileName)
        {
        }

        /// <summary>
        /// The layer's file name changes only when the export actually left a file; any exception
        /// is shown in a dialog.
        /// </summary>
        private void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "JSON files (*.json, *.jnp)|*.json;*.jnp|KML files (*.kml;*.kmz)|*.kml;*.kmz|P2D Files (*.p2d)|*.p2d|Land Boundary (*.ldb)|*.ldb|BLN Files (*.bln)|*.bln|Point Scatter (*.xyz)|*.xyz";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                    ExportToFile(saveFileDialog.FileName);
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        m_fileName = saveFileDialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToFile(string fileName)
        {
            // The case-insensitive extension selects the writer; .spl shares the LDB writer and
            // any other extension goes to ExportJSON.
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".kml":
                    ExportToFileKML(fileName);
                    break;

                case ".kmz":
                    ExportToFileKMZ(fileName);
                    break;

                case ".p2d":
                    ExportToFileP2D(fileName);
                    break;

                case ".ldb":
                case ".spl":
                    ExportToFileLDB(fileName);
                    break;

                case ".bln":
                    ExportToFileBLN(fileName);
                    break;

                case ".xyz":
                    ExportToFileXYZ(fileName);
                    break;

                default:
                    ExportJSON(fileName);
                    break;
            }
        }

        /// <summary>
        /// Creates the transformation from UTM zone coordinates to WGS84 geographic coordinates.
        /// </summary>
        private ICoordinateTransformation CreateUtmToGeoTransform()
        {
            // Inverse of the projection in UpdateBounds, built from the same zone sign rule.
            ProjectedCoordinateSystem utm = ProjectedCoordinateSystem.WGS84_UTM(
                Math.Abs(UtmZone), UtmZone > 0);
            GeographicCoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;
            return new CoordinateTransformationFactory().CreateFromCoordinateSystems(utm, wgs84);
        }

        /// <summary>One named polyline per active ship track with at least two valid points.</summary>
        private IEnumerable<(string name, List<ShipTrackPoint> points)> GetTrackPolylines()
        {
            // Lazily yields, for each active ship, each track still holding two valid points;
            // unnamed ships are labelled by MMSI, and ships with several tracks get a 1-based
            // suffix.
            foreach (var ship in m_model.PropWash.Ships)
            {
                if ((ship.ShipInfoData.active_flag ?? 0) < 1) continue;
                string shipName = string.IsNullOrWhiteSpace(ship.ShipInfoData.name)
                    ? $"MMSI {ship.ShipInfoData.mmsi}"
                    : ship.ShipInfoData.name;
                for (int i = 0; i < ship.Tracks.Count; i++)
                {
                    var pts = ship.Tracks[i].track.Where(p => !p.IsInvalid()).ToList();
                    if (pts.Count < 2) continue;
                    string trackName = ship.Tracks.Count > 1 ? $"{shipName} ({i + 1})" : shipName;
                    yield return (trackName, pts);
                }
            }
        }

        /// <summary>
        /// Writes each polyline at zero height with the writer converting UTM to
        /// longitude/latitude; the file is written with the .kml extension.
        /// </summary>
        private void ExportToFileKML(string fileName)
        {
            try
            {
                var toGeo = CreateUtmToGeoTransform();

                using (StreamWriter file = new StreamWriter(Path.ChangeExtension(fileName, ".kml")))
                {
                    file.Write(KeyHoleWriter.Header(Name));
                    foreach (var (name, pts) in GetTrackPolylines())
                    {
                        var geom = new Polyline3D { Name = name };
                        foreach (var pt in pts)
                            geom.Add(new Point3D(pt.x, pt.y, 0));
                        file.Write(KeyHoleWriter.Polyline(geom, toGeo));
                    }
                    file.Write(KeyHoleWriter.Footer());
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// All polylines share one line style taken from the past pen's color and width.
        /// </summary>
        private void ExportToFileKMZ(string fileName)
        {
            try
            {
                var toGeo = CreateUtmToGeoTransform();

                var doc = new System.Xml.XmlDocument();
                var kmlElem = KeyHoleWriter.CreateDocument(doc, Name);

                var styleElem = KeyHoleWriter.CreateElement(doc, kmlElem, "Style");
                styleElem.SetAttribute("id", "LineStyle");
                KeyHoleWriter.CreateLineStyle(doc, styleElem,
                    StylePast.Color, StylePast.Width);

                foreach (var (name, pts) in GetTrackPolylines())
                {
                    var geom = new Polyline3D { Name = name };
                    foreach (var pt in pts)
                        geom.Add(new Point3D(pt.x, pt.y, 0));
                    KeyHoleWriter.CreatePolyline(doc, kmlElem, geom, toGeo, name, "LineStyle");
                }

                KeyHoleWriter.WriteToFile(doc, fileName);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToFileP2D(string fileName)
        {
            try
            {
                // Each track is written as its name, one "x y 0" line per point with three
                // decimals, and a "*" line.
                using (StreamWriter file = new StreamWriter(fileName))
                {
                    foreach (var (name, pts) in GetTrackPolylines())
                    {
                        file.WriteLine(name);
                        foreach (var pt in pts)
                            file.WriteLine("{0:F3} {1:F3} 0.000", pt.x, pt.y);
                        file.WriteLine("*");
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToFileLDB(string fileName)
        {
            try
            {
                using (StreamWriter file = new StreamWriter(fileName))
                {
                    foreach (var (name, pts) in GetTrackPolylines())
                    {
                        file.WriteLine(name);
                        // Header pairs the point count with type code 3; the existing comment
                        // gives 1 as the polygon code.
                        file.WriteLine("{0} 3", pts.Count); // 3=polyline, 1=polygon
                        foreach (var pt in pts)
                            file.WriteLine("{0:F3} {1:F3} 0.000", pt.x, pt.y);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToFileBLN(string fileName)
        {
            try
            {
                using (StreamWriter file = new StreamWriter(fileName))
                {
                    foreach (var (name, pts) in GetTrackPolylines())
                    {
                        // BLN records carry no name, only the point count and the polyline flag.
                        file.WriteLine("{0},0", pts.Count); // 0=polyline, 1=polygon
                        foreach (var pt in pts)
                            file.WriteLine("{0:F3} {1:F3} 0.000", pt.x, pt.y);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportToFileXYZ(string fileName)
        {
            try
            {
                using (StreamWriter file = new StreamWriter(fileName))
                {
                    // Points of every track are written back to back with no separator between
                    // tracks.
                    foreach (var (name, pts) in GetTrackPolylines())
                    {
                        foreach (var pt in pts)
                            file.WriteLine("{0} {1} 0", pt.x, pt.y);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads a boundary file and removes track points outside its polygons from every model
        /// ship, then redraws; no undo record is made.
        /// </summary>
        public void RemoveOutsideClick(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open Land Boundary";
            openFileDialog.Filter = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // read land boundary
                    OverlayLayer ovlr = new OverlayLayer(m_viewer);
                    // The early returns below still pass through finally, so the cursor is reset.
                    ovlr.ReadFromFile(openFileDialog.FileName, true);
                    if (ovlr.Objects == null || ovlr.Objects.Count <= 0) return;

                    // retain only polygons
                    List<Polyline3D> polygons = new List<Polyline3D>();
                    foreach (object geom in ovlr.Objects)
                    {
                        // Only polylines with more than two points are kept as polygons.
                        if (geom is Polyline3D poly && poly.PointCount > 2)
                        {
                            polygons.Add(poly);
                        }
                    }
                    if (polygons.Count <= 0) return;

                    // delete tracks outside the polygon(s)
                    foreach (ShipInfo ship in m_model.PropWash.Ships)
                    {
                        ship.Clean(polygons, true); // keep only tracks inside
                    }
                    ReDraw();
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        //Import ship tracks from a CSV or JSON file
        public override void LoadFromFile(string fileName, object options = null)
        {
            // Clearing the pushed product makes DrawnShips fall back to the model's ship list.
            m_tracks = null;
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".csv":
                    // CSV import stores UTC and longitude/latitude, so bounds are computed in
                    // non-JSON mode to derive t and x/y.
                    if (m_model.PropWash != null)
                        m_model.PropWash.ImportCSV(fileName);
                    UpdateBounds();
                    break;

                case ".jnp":
                case ".json":
                    // JSON import takes the file's folder and already stores t and x/y, so UTC is
                    // derived instead.
                    if (m_model.PropWash != null)
                        m_model.PropWash.ImportJSON(Path.GetDirectoryName(fileName));
                    UpdateBounds(true);
                    break;
            }
        }

        /// <summary>
        /// Writes the ship count followed by each ship; ReadUndoRedo reads in the same order.
        /// </summary>
        public override void WriteUndoRedo(BinaryWriter writer)
        {
            if (m_model.PropWash == null) return;

            List<ShipInfo> ships = m_model.PropWash.Ships;

            writer.Write((Int32)ships.Count);
            foreach (ShipInfo ship in m_model.PropWash.Ships)
            {
                ship.WriteBinary(writer);
            }
        }

        /// <summary>
        /// Replaces the model's ships from the record, lets propwash update them, drops the pushed
        /// product and recomputes bounds before redrawing.
        /// </summary>
        public override void ReadUndoRedo(BinaryReader reader)
        {
            if (m_model.PropWash == null) return;

            int nShips = reader.ReadInt32();
            m_model.PropWash.Ships.Clear();
            for (int i = 0; i < nShips; i++)
            {
                ShipInfo ship = new ShipInfo(m_model);
                ship.ReadBinary(reader);
                m_model.PropWash.Ships.Add(ship);
            }
            m_model.PropWash.UpdateShips(m_model.PropWash.Ships);
            m_tracks = null;
            UpdateBounds(m_model.PropWash.isJson);
            ReDraw();
        }

        /// <summary>
        /// indices hold ship, track and point positions; a missing or out-of-range track or point
        /// index returns the coarser ship or track selection.
        /// </summary>
        public override SelectedObject GetSelectedObject(int[] indices)
        {
            if (indices == null || indices.Length < 1) return null;

            ShipInfo ship = m_model.PropWash.Ships[indices[0]];
            if (ship.Tracks == null || ship.Tracks.Count < 1 || indices.Length < 2 || indices[1] < 0 || indices[1] >= ship.Tracks.Count)
            {
                return new SelectedObject(ObjectType.Ship, this, ship, indices[0], 0, double.NaN, double.NaN);
            }

            ShipTrack trk = ship.Tracks[indices[1]];
            if (trk.track == null || trk.track.Count < 1 || indices.Length < 3 || indices[2] < 0 || indices[2] >= trk.track.Count)
            {
                return new SelectedObject(ObjectType.Track, this, ship, indices[0], trk, indices[1], 0, double.NaN, double.NaN);
            }

            ShipTrackPoint pt = trk.track[indices[2]];
            if (pt != null)
            {
                return new SelectedObject(ObjectType.TrackPoint, this, ship, indices[0], trk, indices[1], pt, indices[2], 0, double.NaN, double.NaN);
            };
            return null;
        }

        //Save ini file content for the layer
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            // The coordinate system is hidden while the base writes, so its section holds none,
            // and is restored afterwards.
            var save = _coordSys;
            _coordSys = null;
            base.WriteIniFile(fo, Section);
            _coordSys = save;

            fo.WriteLine("Gap={0}", this.Gap);
            fo.WriteLine("ShowVessel={0}", this.ShowVessel);
            fo.WriteLine("PastDays={0}", this.PastDays);
            fo.WriteLine("FutureDays={0}", this.FutureDays);
            fo.WriteLine("ShowAnyTime={0}", this.m_showanytime);
            IniWriter.WritePen(fo, "PastLine", m_past_line);
            IniWriter.WritePen(fo, "FutureLine", m_future_line);
            fo.WriteLine("ActiveMSSI={0}", this.ActiveMSSI);
            m_style.WriteIniFile(fo, Section, "LableStyle");
        }

        //Read ini file content for the layer
        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Missing keys fall back to these defaults, which differ from the initial field
            // values: Gap 15 and ShowVessel true.
            m_past_line = fi.ReadPen(Section, "PastLine", null);
            m_future_line = fi.ReadPen(Section, "FutureLine", null);
            Gap = (float)fi.ReadDouble(Section, "Gap", 15);
            PastDays = (float)fi.ReadDouble(Section, "PastDays", Single.MaxValue);
            FutureDays = (float)fi.ReadDouble(Section, "FutureDays", Single.MaxValue);
            ShowVessel = fi.ReadBoolean(Section, "ShowVessel", true);
            ShowAnyTime = fi.ReadBoolean(Section, "ShowAnyTime", false);
            ActiveMSSI = fi.ReadInteger(Section, "ActiveMSSI", 0);
            m_style.ReadIniFile(fi, Section, "LableStyle");

            // The current coordinate system and its info survive the base read unchanged.
            var save = _coordSys;
            var saveInfo = _coordSysInfo;
            base.ReadIniFile(fi, Section);
            _coordSys = save;
            _coordSysInfo = saveInfo;
            // Records the restored class option as the current selection, so a Push with the same
            // option does not rebuild Gap and the time list.
            m_selection = ClassOption;
        }
		#region IShipTrackFieldLayer

		/// <summary>Explicit IFieldLayer.Name mirroring <see cref="Layer.Name"/>.</summary>
		string EVRALIX.EFDC.FieldData.IFieldLayer.Name
		{
			// Interface name maps straight to the base layer's name.
			get => base.Name;
			set => base.Name = value;
		}


		LabelList EVRALIX.EFDC.FieldData.IFieldLayer.Labels
		{
			// Interface labels map straight to the base layer's label list.
			get => base.Labels;
			set => base.Labels = value;
		}
#endregion
	}
}
