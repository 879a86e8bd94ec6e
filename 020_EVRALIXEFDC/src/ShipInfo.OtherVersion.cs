/*
 * Keeps one vessel's identifiers, hull and propeller particulars, and its movement as a list of
 * tracks, where each track is a time-ordered list of points with times in days, planar x/y,
 * geographic position, speed, course, heading and power. Editing methods all work on the shared
 * Tracks list in place. They fill invalid points by interpolation, derive missing speed, heading
 * or course from neighbouring points, split tracks on gaps or at a chosen index, and blank points
 * against polygons. Lookup methods interpolate a position at a given time, and Shape turns that
 * position into a five-corner hull outline used for drawing, 3D drawing and hit tests. WriteBinary
 * and ReadBinary store the particulars and then the tracks in one fixed field order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A MobileObject whose scene position at a time comes from interpolating its own track points,
    /// so MoveSceneTo returns null whenever no track covers the requested time.
    /// </summary>
    public class ShipInfo : MobileObject
    {
        #region Fields

        /// <summary>
        /// Sentinel for an unknown value, shared by the float and int fields (cast to -999), and
        /// also checked in the track point speed, heading and course fields.
        /// </summary>
        const float Missing = -999f;
        public long mmsi;                   // MMSI number
        public string IMO = "";             // IMO number
        public string USCG = "";            // U.S. Coast Guard number
        public string name = "";            // Ship Name (some MMSI numbers come with ship names)
        public string call_sign = "";       // Radio call sign, international
        public string type = "";            // Vessel or cargo type, in descriptive words
        public string year_built = "";      // Year the ship was built
        public float? length = Missing;       // Ship information
        public float? beam = Missing;         // Ship information
        public float? hull_depth = Missing;   // Ship information
        public float? gross_tonnage = Missing;// Ship information
        public float? deadweight_tonnage = Missing;    // Ship information
        public float? max_draft = Missing;    // Ship information
        public float? min_draft = Missing;    // Ship information
        public float? ais_to_stern = Missing; // Ship information
        public float? dist_from_stern = Missing; // Distance from propeller two to stern of ship
        public float? dist_between_props = Missing; // Distance between the two propellers
        public float? prop_offset = Missing;  // Distance (in m) from the centerline to each propeller
        /// <summary>
        /// Starts at the sentinel (int)Missing, that is -999, like the other integer particulars
        /// below.
        /// </summary>
        public int? power_source = (int)Missing; // Propeller power delivery
        public float? max_rps = Missing;      // Maximum revolutions per seconds
        public float? max_power = Missing;    // Maximum power generated (in Watts)
        public int? num_props = (int)Missing;    // Number of propellers
        public int? num_blades = (int)Missing;    // Number of blades on propeller
        public float? ducted = Missing;    // Ducted (1) or Open (0) propeller
        /// <summary>
        /// Unlike the other particulars this starts with a usable value instead of the sentinel, so
        /// a ship with no entered coefficient still writes 0.45.
        /// </summary>
        public float? thrust_coeff = 0.45f;    // Thrust Coefficient assumed constant over the speed range
        public float? prop_diam = Missing;    // Propeller diameter (in m)
        public float? prop_hub_diam = Missing; // Propeller hub diameter (in m)
        public float? blade_area_ratio = Missing; // ratio of the blade area to the propeller disc area. Green is about 0.291
        public float? pitch_ratio = Missing;  // Choice is from 0 to 2. Standard for these propellers is 1.125
        public float? freq_out = 0;        // Propeller outline discretization (8 per revolution recommended; 0 = no discretization)
        /// <summary>
        /// Starts at 1 rather than the sentinel, so a new ship counts as active until changed.
        /// </summary>
        public int? active_flag = 1;       // Flag to determine if ship is moving pike a zamboni, or sitting still
        /// <summary>
        /// Kept in step with the lengths of fixed_cells and fixed_frac by NewFixedCells; ReadBinary
        /// reads it separately from the arrays themselves.
        /// </summary>
        public int? num_fixed_cells = 0;
        public int[] fixed_cells;
        public float[] fixed_frac;

        /// <summary>
        /// JsonIgnore members are left out of Newtonsoft.Json serialization, so country, draught,
        /// Tracks, Parent, the pens, Times, Index, isMeshOut and Mesh are not in the JSON form,
        /// while the particulars, Url, ShowAllTracks and TimeBegin/TimeEnd are.
        /// </summary>
        [JsonIgnore]
        public string country;              // Country of Registry
        [JsonIgnore]
        public string draught;              // Draft of Vessel (under maintenance)

        public bool ShowAllTracks;
        public string Url;
        [JsonIgnore]
        public List<ShipTrack> Tracks;
        [JsonIgnore]
        public ShipTrackLayer Parent;

        [JsonIgnore]
        public Pen StylePast;
        [JsonIgnore]
        public Pen StyleFuture;

        [JsonIgnore]
        public double[] Times;

        [JsonIgnore]
        public int Index;
        [JsonIgnore]
        public bool isMeshOut;
        [JsonIgnore]
        public PropWashMesh Mesh;

        /// <summary>
        /// Read only by Shape, which takes its first branch when this model is set and its UTMZ is
        /// nonzero.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// Filled by GetShipTime with the smallest and largest point time over all tracks, in the
        /// same day units as the points' t.
        /// </summary>
        public double TimeBegin;
        public double TimeEnd;
        #endregion

        #region Methods

        /// <summary>
        /// Sets up the empty track list and the two track pens: solid black for the past part and
        /// dotted silver for the future part.
        /// </summary>
        public ShipInfo(Model model)
        {
            this.Tracks = new List<ShipTrack>();
            this.StylePast = new Pen(Color.Black);
            this.StyleFuture = new Pen(Color.Silver);
            this.StyleFuture.DashStyle = DashStyle.Dot;
            this.m_model = model;
        }

        /// <summary>
        /// Generic method to return min/max and number of invalid and missing values
        /// </summary>
        public void GetShipTime()
        {
            // t1 holds a gap in hours, because point times are in days and are multiplied by 24.
            double t1, dx, dy, ds;
            double ds_max = 0; double dt_max = 0;
            // Starting at MaxValue and MinValue means that if no track has any point, TimeBegin
            // and TimeEnd are left at these extremes rather than at zero.
            double tmin = Double.MaxValue;
            double tmax = Double.MinValue;
            int numinv = 0; int nummis = 0;

            if (Tracks == null) return;
            for (int i = 0; i < Tracks.Count; i++)
            {
                ShipTrack trk = Tracks[i];
                int n = trk.track.Count;
                if (n > 0)
                {
                    for (int j = 0; j < n; j++)
                    {
                        if (j < n - 1)
                        {
                            t1 = 24 * (trk.track[j + 1].t - trk.track[j].t);
                            dx = (trk.track[j + 1].x - trk.track[j].x);
                            dy = (trk.track[j + 1].y - trk.track[j].y);
                            ds = Math.Sqrt(dx * dx + dy * dy);
                            if (dt_max < t1) dt_max = t1;
                            if (ds_max < ds) ds_max = ds;
                        }
                        // Every point's time takes part in the range, including points that
                        // IsInvalid or IsMissing flag.
                        if (trk.track[j].t < tmin) tmin = trk.track[j].t;
                        if (trk.track[j].t > tmax) tmax = trk.track[j].t;
                        if (trk.track[j].IsInvalid()) numinv++;
                        if (trk.track[j].IsMissing()) nummis++;
                    }
                }
            }
            // Only the time range is stored on the object; the other values gathered in the loop
            // stay local.
            TimeBegin = tmin;
            TimeEnd = tmax;
        }

        /// <summary>
        /// Create a new set of property arrays for all cells along the propeller outline
        /// </summary>
        public void NewFixedCells(int num)
        {
            // Replaces any previous arrays with new zero-filled ones of length num, so earlier
            // cell indices and fractions are lost.
            num_fixed_cells = num;
            fixed_cells = new int[num];
            fixed_frac = new float[num];
        }

        /// <summary>
        /// Copies every particular from ship onto this instance. Tracks, Times and the fixed-cell
        /// arrays go through DeepCopyByExpressionTrees.DeepClone, whereas Parent and both pens are
        /// assigned directly, so the two ships share those objects. Fields not assigned here, such
        /// as Mesh, Url, country, m_model and TimeBegin/TimeEnd, keep this instance's own values.
        /// </summary>
        public void GetProperties(ShipInfo ship)
        {
            mmsi = ship.mmsi;
            IMO = ship.IMO;
            USCG = ship.USCG;
            name = ship.name;
            call_sign = ship.call_sign;
            type = ship.type;
            year_built = ship.year_built;
            length = ship.length;
            beam = ship.beam;
            hull_depth = ship.hull_depth;
            gross_tonnage = ship.gross_tonnage;
            deadweight_tonnage = ship.deadweight_tonnage;
            max_rps = ship.max_rps;
            max_power = ship.max_power;
            max_draft = ship.max_draft;
            min_draft = ship.min_draft;
            ais_to_stern = ship.ais_to_stern;
            dist_from_stern = ship.dist_from_stern;
            dist_between_props = ship.dist_between_props;
            prop_offset = ship.prop_offset;
            freq_out = ship.freq_out;
            power_source = ship.power_source;
            num_props = ship.num_props;
            num_blades = ship.num_blades;
            ducted = ship.ducted;
            thrust_coeff = ship.thrust_coeff;
            prop_diam = ship.prop_diam;
            prop_hub_diam = ship.prop_hub_diam;
            blade_area_ratio = ship.blade_area_ratio;
            pitch_ratio = ship.pitch_ratio;
            active_flag = ship.active_flag;
            Tracks = DeepCopyByExpressionTrees.DeepClone(ship.Tracks);
            Times = DeepCopyByExpressionTrees.DeepClone<double[]>(ship.Times);
            Parent = ship.Parent;
            StyleFuture = ship.StyleFuture;
            StylePast = ship.StylePast;
            Index = ship.Index;
            isMeshOut = ship.isMeshOut;
            num_fixed_cells = ship.num_fixed_cells;
            fixed_cells = DeepCopyByExpressionTrees.DeepClone(ship.fixed_cells);
            fixed_frac = DeepCopyByExpressionTrees.DeepClone(ship.fixed_frac);
        }

        /// <summary>
        /// Parses the text box with float.TryParse using the current culture; empty or unparsable
        /// text stores defaulvalue, so the field never ends up null through this path.
        /// </summary>
        public void GetShipField(ref float? field, TextBox txt, float defaulvalue = 0)
        {
            float value;
            if (float.TryParse(txt.Text, out value))
                field = value;
            else
                field = defaulvalue;
        }

        /// <summary>
        /// Integer counterpart of GetShipField: text that int.TryParse rejects, including decimals
        /// such as "2.5", stores defaulvalue.
        /// </summary>
        public void GetShipField2(ref int? field, TextBox txt, int defaulvalue = 0)
        {
            int value;
            if (int.TryParse(txt.Text, out value))
                field = value;
            else
                field = defaulvalue;
        }

        /// <summary>
        /// Function to return information of a ship at a given time step
        /// </summary>
        public ShipTrackPoint GetPosition(DateTime time, DateTime baseDate)
        {
            // Null is the result when there are no tracks, when no track brackets the time, or
            // when the bracketing segment touches an invalid point.
            ShipTrackPoint pt = null;
            if (Tracks == null) return pt;

            // Converts the wall-clock time to days since baseDate, the same unit as the points' t.
            double timevalue = time.Subtract(baseDate).TotalDays;
            int trackCounter = -1;
            
            foreach (var track in Tracks)
            {
                trackCounter++;
                List<ShipTrackPoint> pts = new List<ShipTrackPoint>();
                pts = track.track;
                int n = pts.Count;
                // A track is considered only if it has at least two points and its first and last
                // times enclose the request; this relies on the points being time-ordered.
                if (n >= 2 && timevalue >= pts[0].t && timevalue <= pts[n - 1].t)
                {
                    for (int i = 0; i < n - 1; i++)
                    {
                        // Tracks are searched in list order and the first segment that brackets
                        // the time wins, so when tracks overlap in time the earlier track in the
                        // list is used.
                        if (timevalue >= pts[i].t && timevalue <= pts[i + 1].t)
                        {
                            ShipTrackPoint prev = pts[i];
                            ShipTrackPoint next = pts[i + 1];
                            // Returns null at once, without trying later tracks, if either end of
                            // the first bracketing segment is invalid.
                            if (prev.IsInvalid() || next.IsInvalid()) return pt;

                            // Example: prev.t = 10.0, next.t = 10.5 and timevalue = 10.1 give dt =
                            // 0.5 and factor 0.2. Points closer than 1e-9 days use the midpoint
                            // factor 0.5 to avoid dividing by zero.
                            double dt = next.t - prev.t;
                            float factor = (float)(dt > 0.000000001 ? (timevalue - prev.t) / dt : 0.5);
                            pt = new ShipTrackPoint();
                            pt.t = timevalue;
                            pt.UTC = time;
                            Interpolate(ref pt, prev, next, factor);
                            // Interpolate also blends GT from the two points, and this line
                            // overwrites it with the index of the track that supplied the
                            // position.
                            pt.GT = trackCounter;
                            return pt;
                        }
                    }
                }
            }
            return pt;
        }

        /// <summary>
        /// Function to return a T/F if the ship's propellers are on
        /// </summary>
        public bool IsPowerOn(double timevalue)
        {
            // Merges the points of all tracks into one list and drops repeats by Distinct, so the
            // search below sees a single sequence ordered as the tracks are.
            List<ShipTrackPoint> pts = new List<ShipTrackPoint>();
            foreach (ShipTrack trk in Tracks) pts.AddRange(trk.track);
            pts = pts.Distinct().ToList();
            int n = pts.Count;
            int i = 0;
            // Outside the span from the merged list's first to last time, or with fewer than two
            // points, the result is false.
            if (n >= 2 && timevalue >= pts[0].t && timevalue <= pts[n - 1].t)
            {
                i = 0;
                // Finds the first point lying more than 1e-6 days after timevalue; it is then
                // clamped to the range 1 to n-1, so i-1 and i always form a valid pair.
                for (; i < n; i++)
                    if (pts[i].t - timevalue > 0.000001)
                        break;

                if (i > n - 1) i = n - 1;
                if (i < 1) i = 1;
                double deltatime = pts[i].t - pts[i - 1].t;
                double ssp = pts[i].p;
                if (deltatime > 0)
                {
                    // Linear interpolation of p between the bracketing pair. Example: p = 0 at t =
                    // 1.0, p = 4 at t = 2.0 and timevalue = 1.25 give ssp = 1.
                    ssp = pts[i - 1].p + (pts[i].p - pts[i - 1].p) * (timevalue - pts[i - 1].t) / deltatime;
                }
                // Tests the interpolated p for exact equality with zero, so any nonzero blend
                // gives false.
                return (ssp == 0.0);
            }
            else
            {
                return false;
            }
        }

        public double InterpolateValue(double value1, double value2, double factor)
        {
            // Plain linear blend: factor 0 returns value1 and factor 1 returns value2. Values
            // outside 0 to 1 extrapolate, which the extrapolation branches of Interpolate rely on.
            return value1 + factor * (value2 - value1);
        }

        /// <summary>
        /// Blends compass angles in degrees through their sines and cosines so that the wrap at 360
        /// is handled. Example: 350 and 10 with factor 0.5 give a mean sine of 0 and a mean cosine
        /// of about 0.985, so the result is 0 rather than the 180 a straight average would give.
        /// </summary>
        private double InterpolateAngle(double angle1, double angle2, double factor)
        {
            angle1 *= Math.PI / 180;
            angle2 *= Math.PI / 180;

            double sy = InterpolateValue(Math.Sin(angle1), Math.Sin(angle2), factor);
            double cx = InterpolateValue(Math.Cos(angle1), Math.Cos(angle2), factor);
            double interpAngle = Math.Atan2(sy, cx) * 180 / Math.PI;

            // Atan2 returns -180 to 180, so shifting negatives by 360 keeps the result in 0 to
            // 360.
            if (interpAngle < 0)
                interpAngle += 360;

            return interpAngle;
        }

        /// <summary>
        /// Writes the blended values into the object pt refers to. Since ShipTrackPoint is a
        /// reference type, a pt taken from a track list changes that list entry in place. t and UTC
        /// are not touched here, so callers set them themselves.
        /// </summary>
        private void Interpolate(ref ShipTrackPoint pt, ShipTrackPoint pt1, ShipTrackPoint pt2, double factor)
        {
            pt.GT = (float)InterpolateValue(pt1.GT, pt2.GT, factor);
            pt.x = (float)InterpolateValue(pt1.x, pt2.x, factor);
            pt.y = (float)InterpolateValue(pt1.y, pt2.y, factor);
            pt.Lng = (float)InterpolateValue(pt1.Lng, pt2.Lng, factor);
            pt.Lat = (float)InterpolateValue(pt1.Lat, pt2.Lat, factor);
            pt.s = (float)InterpolateValue(pt1.s, pt2.s, factor);
            pt.d = (float)InterpolateValue(pt1.d, pt2.d, factor);
            pt.p = (float)InterpolateValue(pt1.p, pt2.p, factor);
            // Course and heading use the angle blend; every other field, GT included, is blended
            // linearly.
            pt.c = (float)InterpolateAngle(pt1.c, pt2.c, factor);
            pt.h = (float)InterpolateAngle(pt1.h, pt2.h, factor);
        }

        /// <summary>
        /// Generic method to interpolate all missing values (in memory version of track)
        /// </summary>
        public int Interpolate(bool extrapolated = false)
        {
            double factor;
            ShipTrackPoint pt, prev, next;
            int num = 0;

            // Process each track
            foreach (ShipTrack p in Tracks)
            {
                // imin and imax become the first and last valid points with a real time; only
                // points between them are interpolated, and the ones outside are handled by the
                // optional extrapolation below.
                int numvalid = 0;
                int imin = -1; int imax = -1;

                // Get the total number of valid points
                for (int i = 0; i < p.track.Count; i++)
                {
                    pt = p.track[i];
                    if (double.IsNaN(pt.t)) continue;
                    if (pt.IsInvalid()) continue;
                    if (imin < 0) imin = i;
                    imax = i;
                    numvalid++;
                }

                // Skip if the number of valid points is less than two (no interpolation can take place).
                if (numvalid < 2) continue;

                // Perform interpolation as needed
                for (int i = imin; i <= imax; i++)
                {
                    pt = p.track[i];
                    if (double.IsNaN(pt.t)) continue;
                    // Points with NaN time are skipped entirely, since their time could not give a
                    // factor.
                    if (pt.IsInvalid())
                    {
                        // get previous
                        prev = null;
                        // Walking forward and overwriting leaves prev as the last valid point
                        // before i.
                        for (int j = 0; j < i; j++)
                        {
                            if (!p.track[j].IsInvalid()) prev = p.track[j];
                        }
                        // get next
                        next = null;
                        // Walking backward from imax and overwriting leaves next as the first
                        // valid point after i. Because i lies strictly between imin and imax, both
                        // searches find a point.
                        for (int j = imax; j > i; j--)
                        {
                            if (!p.track[j].IsInvalid()) next = p.track[j];
                        }
                        // Get interpolation factor and interpolate
                        factor = (pt.t - prev.t) / (next.t - prev.t);
                        Interpolate(ref pt, prev, next, factor);
                        // Counts each point filled, across all tracks, as the method's return
                        // value.
                        num++;
                    }
                }

                // Extrapolate backwards
                if (extrapolated && imin > 0)
                {
                    // Leading invalid points are extended from the first two valid points. Their
                    // times are before prev.t, so the factor is negative. Example: prev.t = 5,
                    // next.t = 6 and pt.t = 4 give factor -1.
                    prev = p.track[imin];
                    next = null;
                    for (int k = imin + 1; k <= imax; k++)
                    {
                        pt = p.track[k];
                        if (!double.IsNaN(pt.t) && !pt.IsInvalid())
                        {
                            next = pt;
                            break;
                        }
                    }
                    for (int i = 0; i < imin; i++)
                    {
                        pt = p.track[i];
                        if (double.IsNaN(pt.t)) continue;
                        if (pt.IsInvalid())
                        {
                            // Get interpolation factor and interpolate
                            factor = (pt.t - prev.t) / (next.t - prev.t);
                            Interpolate(ref pt, prev, next, factor);
                            num++;
                        }
                    }
                }

                // Extrapolate forwards
                if (extrapolated && imax < p.track.Count - 1)
                {
                    // Trailing invalid points are extended from the last two valid points, with
                    // next as the last valid one. Their times are after next.t, so the factor is
                    // above 1. Example: prev.t = 5, next.t = 6 and pt.t = 7 give factor 2.
                    next = p.track[imax];
                    prev = null;
                    for (int k = imax - 1; k >= imin; k--)
                    {
                        pt = p.track[k];
                        if (!double.IsNaN(pt.t) && !pt.IsInvalid())
                        {
                            prev = pt;
                            break;
                        }
                    }
                    for (int i = imax + 1; i < p.track.Count; i++)
                    {
                        pt = p.track[i];
                        if (double.IsNaN(pt.t)) continue;
                        if (pt.IsInvalid())
                        {
                            // Get interpolation factor and interpolate
                            factor = (pt.t - prev.t) / (next.t - prev.t);
                            Interpolate(ref pt, prev, next, factor);
                            num++;
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Generic method to compute all missing speeds (in memory version of track)
        /// </summary>
        public int ComputeSpeed(bool overwrite = false)
        {
            // Speeds come out in distance units per second: point times are in days, so dt is
            // multiplied by 86400.
            double dt, dx, dy, ds;
            ShipTrackPoint pt;
            int num = 0; int nump = 0;

            // Process each track
            foreach (ShipTrack p in Tracks)
            {
                // Tracks with fewer than two points are skipped, because a speed needs a
                // neighbour.
                if (p.track.Count < 2) continue;

                for (int i = 0; i < p.track.Count; i++)
                {
                    pt = p.track[i];
                    bool isModified = false;
                    // Only NaN or sentinel speeds are replaced unless overwrite is set, in which
                    // case every point is recomputed.
                    if ((float.IsNaN(pt.s) || pt.s == Missing) || overwrite)
                    {
                        // The last point uses the segment from its predecessor; every other point
                        // uses the segment to its successor. Example: a 600-unit move over 0.01
                        // days gives 600 / 864, about 0.69.
                        if (i == p.track.Count - 1)
                        {
                            dt = (pt.t - p.track[i - 1].t);
                            dx = (pt.x - p.track[i - 1].x);
                            dy = (pt.y - p.track[i - 1].y);
                        }
                        else
                        {
                            dt = (p.track[i + 1].t - pt.t);
                            dx = (p.track[i + 1].x - pt.x);
                            dy = (p.track[i + 1].y - pt.y);
                        }
                        ds = Math.Sqrt(dx * dx + dy * dy);
                        pt.s = (float)(ds / (86400 * dt));
                        if (pt.s > 15) nump++;
                        isModified = true;
                    }
                    // The return value counts the points whose speed was replaced.
                    if (isModified) num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Generic method to compute all missing headings (in memory version of track)
        /// </summary>
        public int ComputeHeading(bool useExistingCourses, bool overwrite = false)
        {
            double dt, dx, dy;
            ShipTrackPoint pt;
            int num = 0;

            // Process each track
            foreach (ShipTrack p in Tracks)
            {
                if (p.track.Count < 2) continue;

                for (int i = 0; i < p.track.Count; i++)
                {
                    pt = p.track[i];
                    bool isModified = false;
                    // With useExistingCourses the heading is copied from the point's course rather
                    // than derived from positions, either always (overwrite) or only when the
                    // heading is NaN, the sentinel, or above 360.
                    if (useExistingCourses)
                    {
                        if (overwrite)
                        {
                            isModified = true;
                            pt.h = pt.c;
                        }
                        else if (float.IsNaN(pt.h) || pt.h == Missing || pt.h > 360)
                        {
                            isModified = true;
                            pt.h = pt.c;
                        }
                    }
                    else if (float.IsNaN(pt.h) || pt.h == Missing || pt.h > 360 || overwrite)
                    {
                        // Same neighbour choice as ComputeSpeed: forward difference, except
                        // backward difference for the final point.
                        if (i == p.track.Count - 1)
                        {
                            dt = (pt.t - p.track[i - 1].t);
                            dx = (pt.x - p.track[i - 1].x);
                            dy = (pt.y - p.track[i - 1].y);
                        }
                        else
                        {
                            dt = (p.track[i + 1].t - pt.t);
                            dx = (p.track[i + 1].x - pt.x);
                            dy = (p.track[i + 1].y - pt.y);
                        }
                        // Turns the math angle from +x into a compass bearing clockwise from +y.
                        // Example: dx = 0, dy = 1 gives 0; dx = 1, dy = 0 gives 90; dx = -1, dy =
                        // 0 gives -90, which is shifted to 270.
                        pt.h = 90 - (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
                        if (pt.h < 0) pt.h += 360;
                        isModified = true;
                    }
                    if (isModified) num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Generic method to compute all missing courses (in memory version of track)
        /// </summary>
        public int ComputeCourse(bool overwrite = false)
        {
            double dt, dx, dy;
            ShipTrackPoint pt;
            int num = 0;

            // Process each track
            foreach (ShipTrack p in Tracks)
            {
                // Courses are derived exactly as ComputeHeading derives headings, but they are
                // written to c and no copying option exists.
                if (p.track.Count < 2) continue;

                for (int i = 0; i < p.track.Count; i++)
                {
                    pt = p.track[i];
                    bool isModified = false;
                    // A value is replaced if it is NaN, the sentinel, above 360, or if overwrite
                    // is set.
                    if ((float.IsNaN(pt.c) || pt.c == Missing || pt.c > 360) || overwrite)
                    {
                        if (i == p.track.Count - 1)
                        {
                            dt = (pt.t - p.track[i - 1].t);
                            dx = (pt.x - p.track[i - 1].x);
                            dy = (pt.y - p.track[i - 1].y);
                        }
                        else
                        {
                            dt = (p.track[i + 1].t - pt.t);
                            dx = (p.track[i + 1].x - pt.x);
                            dy = (p.track[i + 1].y - pt.y);
                        }
                        pt.c = 90 - (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
                        if (pt.c < 0) pt.c += 360;
                        isModified = true;
                    }
                    if (isModified) num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Generic method to break (split) a ship's track into two trakcs
        /// </summary>
        public int BreakTrack(ShipTrack trk, int j)
        {
            int num = 0;
            int counter = 0;

            // Splits only when the track has more than two points, j is at least 3 and j is not
            // the last index; otherwise nothing is split, but the pruning below still runs.
            if (trk.track.Count > 2 && j > 2 && j < trk.track.Count - 1)
            {
                ShipTrack track = new ShipTrack();
                // Points from index j to the end move to a new track appended to Tracks.
                List<ShipTrackPoint> pts2 = trk.track.GetRange(j, trk.track.Count - j);
                // A clone of point j is appended back to the original track, so both tracks hold
                // the break point and the drawn line stays joined, without the two tracks sharing
                // one object.
                ShipTrackPoint oldPt = DeepCopyByExpressionTrees.DeepClone(trk.track[j]);
                if (pts2.Count > 0)
                {
                    track.track.AddRange(pts2);
                    Tracks.Add(track);
                    trk.track.RemoveRange(j, trk.track.Count - j);
                    trk.track.Add(oldPt);
                    num++;
                }
            }
            // Walks backward so that RemoveAt does not shift indices still to be visited, and
            // drops every track of this ship with fewer than two points, not only the ones touched
            // here.
            counter = Tracks.Count - 1;
            while (counter >= 0)
            {
                if (Tracks[counter].track.Count < 2) Tracks.RemoveAt(counter);
                counter--;
            }
            return num;
        }

        /// <summary>
        /// Generic method to split a ship's track based upon time or distance
        /// </summary>
        public int Split(double interval, double distance, bool iscleanup)
        {
            int num = 0;
            // With neither limit positive there is nothing to test, so the tracks are left
            // unsorted and 0 is returned.
            if (interval <= 0 && distance <= 0) return num;

            double dt, dx, dy;
            int i = 0;
            // Tracks.Count is read again on every pass, so new tracks added during splitting are
            // visited later in this same loop and can be split again.
            for (; i < Tracks.Count; i++)
            {
                ShipTrack trk1 = Tracks[i];
                for (int j = 0; j < trk1.track.Count - 1; j++)
                {
                    if (j < 0) continue;
                    dt = trk1.track[j + 1].t - trk1.track[j].t;
                    dx = trk1.track[j + 1].x - trk1.track[j].x;
                    dy = trk1.track[j + 1].y - trk1.track[j].y;
                    // interval is in hours, since the day gap is multiplied by 24, and distance is
                    // in x/y units; either limit disabled by being zero or negative is ignored.
                    // Example: interval 6 splits where consecutive points are 0.25 days or more
                    // apart.
                    if ((interval > 0 && 24 * dt >= interval) || (distance > 0 && Math.Sqrt(dx * dx + dy * dy) >= distance))
                    {
                        ShipTrack track = new ShipTrack();
                        // Everything after j moves to a new track. The original then ends at j, so
                        // the inner loop's bound stops it at this split.
                        List<ShipTrackPoint> pts2 = trk1.track.GetRange(j + 1, trk1.track.Count - j - 1);
                        if (pts2.Count > 0)
                        {
                            track.track.AddRange(pts2);
                            Tracks.Add(track);
                            trk1.track.RemoveRange(j + 1, trk1.track.Count - j - 1);
                            num++;
                        }
                    }
                }
            }
            
            // Optional pruning of tracks left with fewer than two points, going backward so
            // removals don't skip entries.
            if (iscleanup)
            {
                // Remove tracks that can't be ships
                int counter = Tracks.Count - 1;
                while (counter >= 0)
                {
                    if (Tracks[counter].track.Count < 2) Tracks.RemoveAt(counter);
                    counter--;
                }
            }

            // Lastly, sort the tracks based upon their earliest time
            if (Tracks.Count > 0)
            {
                // Orders tracks by their first point's time, which assumes every remaining track
                // has at least one point.
                Tracks = Tracks.OrderBy(u => u.track[0].t).ToList();
            }
            return num;
        }

        /// <summary>
        /// Method to clean ship track that are contained within a set defined polygons.
        /// </summary>
        public void Clean(List<Polyline3D> polygons, bool keepInside = true)
        {
            // Step 1:  Check to see if the ship tracks are contained within the polygon.
            foreach (ShipTrack trk in Tracks)
            {
                // Points are examined in parallel. Each one is changed only through its own
                // object, so the order of the list is not affected.
                Parallel.ForEach(trk.track, pt =>
                {
                    bool isInside = PointInPolygon.CrossingsTest(pt.x, pt.y, polygons, false);
                    // Points on the side that is not kept (inside or outside, as set by keepInside)
                    // are marked invalid.
                    if (isInside != keepInside)
                    {
                        // Blanking x/y to NaN and Lng/Lat to the sentinel is how these points
                        // become invalid for the later drawing, interpolation and hit-test code.
                        pt.x = double.NaN;
                        pt.y = double.NaN;
                        pt.Lng = Missing;
                        pt.Lat = Missing;
                    }
                });
            }

            // Step 2: Check for intersections of ship tracks through polygon boundary
            // If it does, add a place holder zero value.  When graphed, this will appear as a break in the ship track.
            for (int j = 0; j < polygons.Count; j++)
            {
                Polyline3D poly = polygons[j];
                foreach (ShipTrack trk in Tracks)
                {
                    // A ConcurrentBag keeps the parallel adds safe but does not keep their order,
                    // so the rebuilt track depends on Sort to restore point order.
                    var newTrack = new ConcurrentBag<ShipTrackPoint>();
                    newTrack.Add(trk.track[0]);

                    Parallel.For(0, trk.track.Count - 1, k =>
                    {
                        var pt1 = trk.track[k];
                        var pt2 = trk.track[k + 1];

                        // Segments with an invalid end, including those blanked in step 1, are not
                        // tested.
                        if (!pt1.IsInvalid() && !pt2.IsInvalid())
                        {
                            Point3D pt3 = pt1.AsPoint3D();
                            Point3D pt4 = pt2.AsPoint3D();
                            int num = poly.Intersect(pt3, pt4, true);
                            if (num >= 0)
                            {
                                // Create a whole new point
                                newTrack.Add(new ShipTrackPoint()
                                {
                                    UTC = DateTime.FromOADate((pt1.UTC.ToOADate() + pt2.UTC.ToOADate()) / 2),
                                    Lng = Missing,
                                    Lat = Missing,
                                    x = double.NaN,
                                    y = double.NaN
                                });
                            }
                        }
                        // Added for every k, so all original points after the first end up in the
                        // bag exactly once, with the first point added before the loop.
                        newTrack.Add(pt2);
                    });

                    trk.track.Clear();
                    trk.track.AddRange(newTrack);
                    // Sorts every track of the ship, not only the one just rebuilt, using
                    // ShipTrackPoint's own comparison.
                    Sort();
                }
            }
        }

        /// <summary>
        /// Sorts each track's points in place with List.Sort, which relies on ShipTrackPoint's
        /// default comparison.
        /// </summary>
        public void Sort()
        {
            foreach (ShipTrack trk in Tracks)
                trk.track.Sort();
        }

        /// <summary>
        /// Method to draw the ship tracks
        /// </summary>
        public void Draw(Color color)
        {
            // Draws all tracks in a single color in the current GL context, as line strips and
            // then as 4-pixel points, at z = 0.
            GL.Color3(color);
            foreach (ShipTrack trk in Tracks)
            {
                if (trk.track.Count >= 2)
                {
                    // Loop over all points, breaking when an invalid point is found
                    bool invalid = false;
                    int count = 0;
                    GL.Begin(PrimitiveType.LineStrip);
                    foreach (ShipTrackPoint pt in trk.track)
                    {
                        invalid = pt.IsInvalid();
                        // An invalid point ends the current strip and starts a new one, so the
                        // line shows a gap where the point sits rather than joining across it.
                        if (invalid)
                        { 
                            GL.End();
                            GL.Begin(PrimitiveType.LineStrip);
                            count = 0;
                        }
                        if (!invalid)
                        {
                            GL.Vertex3(pt.x, pt.y, 0);
                            count++;
                        }
                    }
                    GL.End();
                }
            }

            // Draw points
            GL.PointSize(4);
            GL.Begin(PrimitiveType.Points);
            foreach (ShipTrack trk in Tracks)
            {
                foreach (ShipTrackPoint pt in trk.track)
                {
                    if (!pt.IsInvalid()) GL.Vertex3(pt.x, pt.y, 0);
                }
            }
            GL.End();
        }

        /// <summary>
        /// Method to draw ship shape 2D.
        /// </summary>
        public void Draw(Viewer viewer, ICoordinateTransformation trans, ShipTrackPoint pt, Color outline, Color fill, float level = 0)
        {
            // The outline from Shape is in the same coordinates as the track; viewer.Vertex
            // applies trans to each corner. Nothing is drawn for a null or invalid point.
            Vector3[] s = Shape(pt, level);
            if (s == null) return;
            GL.Color3(fill);
            // Fan centered on the port shoulder s[1], passing through the stern corners and the
            // starboard shoulder and closing at the bow s[0], which fills the hull; then the
            // outline is traced as a closed loop in index order.
            GL.Begin(PrimitiveType.TriangleFan);
            viewer.Vertex(s[1].X, s[1].Y, level, trans);
            for (int j = 2; j < 5; j++)
            {
                viewer.Vertex(s[j].X, s[j].Y, level, trans);
            }
            viewer.Vertex(s[0].X, s[0].Y, level, trans);
            GL.End();
            GL.Color3(outline);
            GL.Begin(PrimitiveType.LineLoop);
            for (int j = 0; j < 5; j++)
            {
                viewer.Vertex(s[j].X, s[j].Y, level, trans);
            }
            GL.End();
        }

        /// <summary>
        /// Method to draw ship shape 3D
        /// </summary>
        public void Draw3D(Viewer viewer, ICoordinateTransformation trans, Model model, ShipTrackPoint pt, Color outline, Color fill, float level = 0)
        {
            // Without a draft the hull extends 3 units below level; its total depth is hull_depth
            // when positive, otherwise 1.5 times that draft. Example: draft 4 and no hull depth
            // give bottom at level - 4 and top at level + 2.
            if (pt == null || pt.IsInvalid()) return;
            float defShip = 3;
            float halfDepth = (pt.d > 0) ? pt.d : defShip;
            float defHull = (float)1.5f * halfDepth;
            float depth = hull_depth.GetValueOrDefault() > 0 ? (float)hull_depth : defHull;
            float bot = level - halfDepth;
            float top = bot + depth;
            Vector3[] s = Shape(pt, level);
            GL.Color3(fill);
            GL.Begin(PrimitiveType.TriangleFan);
            // Index j % 5 runs 1, 2, 3, 4, 0, the same fan order as the 2D fill, once for the top
            // face and once for the bottom face.
            for (int j = 1; j <= 5; j++)
            {
                Vector3 pt1 = s[j % 5];
                viewer.Vertex(pt1.X, pt1.Y, top, trans);
            }
            GL.End();
            GL.Begin(PrimitiveType.TriangleFan);
            for (int j = 1; j <= 5; j++)
            {
                Vector3 pt1 = s[j % 5];
                viewer.Vertex(pt1.X, pt1.Y, bot, trans);
            }
            GL.End();
            // One quad per outline edge from bottom to top, with (j + 1) % 5 closing the ring from
            // s[4] back to s[0].
            GL.Begin(PrimitiveType.Quads);
            for (int j = 0; j < 5; j++)
            {
                Vector3 pt1 = s[j];
                Vector3 pt2 = s[(j + 1) % 5];
                viewer.Vertex(pt1.X, pt1.Y, bot, trans);
                viewer.Vertex(pt2.X, pt2.Y, bot, trans);
                viewer.Vertex(pt2.X, pt2.Y, top, trans);
                viewer.Vertex(pt1.X, pt1.Y, top, trans);
            }
            GL.End();
            GL.Color3(outline);
            GL.Begin(PrimitiveType.LineLoop);
            for (int j = 0; j < 5; j++)
            {
                viewer.Vertex(s[j].X, s[j].Y, top, trans);
            }
            GL.End();
        }

        // Get current position
        public override Point3D MoveSceneTo(DateTime time, DateTime baseDate)
        {
            // Get current position of ship
            ShipTrackPoint pt1 = GetPosition(time, baseDate);
            if (pt1 != null)
            {
                return new Point3D(pt1.x, pt1.y, 0);
            }
            return null;
        }

        /// <summary>
        /// Method to return the polygon that represents the ship's shape
        /// </summary>
        public Vector3[] Shape(ShipTrackPoint pt, float level = 0)
        {
            // These are the default schacterization.
            float defLength = 80;
            float defBreadth = 20;

            if (pt == null || pt.IsInvalid()) return null; 
            // hdg turns the compass heading into a math angle from +x, so heading 0 points along
            // +y and heading 90 along +x.
            float halfLength = (length.GetValueOrDefault() > 0 ? (float)length : defLength) / 2;
            float halfBreadth = (beam.GetValueOrDefault() > 0 ? (float)beam : defBreadth) / 2;
            double hdg = (90 - pt.h) * Math.PI / 180;

            // The actual ship track is reported in 'ais_to_stern'.  
            //The shape must be adjusted to the location of the ship's center.
            float d1 = ais_to_stern.GetValueOrDefault() < 0 ? halfLength : ais_to_stern.GetValueOrDefault();
            float d2 = dist_from_stern.GetValueOrDefault() > 0 ? (float)dist_from_stern : 0;

            float sine = (float)Math.Sin(hdg);
            float cosine = (float)Math.Cos(hdg);
            double x = pt.x;
            double y = pt.y;
            double x2, y2;
            // Example: position (0,0), heading 0, length 100, beam 20, ais_to_stern 30 give sine
            // 1, cosine 0, stern (0,-30) and center (0,20).
            float xx = (float)(x - d1 * cosine);   // backup to the propigated position.
            float yy = (float)(y - d1 * sine);
            float xxx = (float)(xx + halfLength * cosine); // to center of ship
            float yyy = (float)(yy + halfLength * sine);
            float xxxx = (float)(xx + d2 * cosine); // to stern 
            float yyyy = (float)(yy + d2 * sine);
            Vector3[] s = new Vector3[5];          

            // Both branches place the same five corners; this one works through double
            // intermediates before storing floats.
            if (m_model != null && m_model.UTMZ != 0)  // Convert to global coordinates
            {
                x = xxx + halfLength * cosine;   // forward of center
                y = yyy + halfLength * sine;
                x2 = x;
                y2 = y;
                // Continuing the example: bow s[0] = (0,70), port stern s[2] = (-10,-30),
                // starboard stern s[3] = (10,-30), and the shoulders s[1] = (-10,60) and s[4] =
                // (10,60), one half-beam back from the bow. In order, s[0] to s[4] go around the
                // hull.
                s[0] = new Vector3((float)x, (float)y, level);       // forward 
                x = xxx - halfLength * cosine - halfBreadth * sine;
                y = yyy - halfLength * sine + halfBreadth * cosine;
                s[2] = new Vector3((float)x, (float)y, level);       // port forward
                x = xxx - halfLength * cosine + halfBreadth * sine;
                y = yyy - halfLength * sine - halfBreadth * cosine;
                s[3] = new Vector3((float)x, (float)y, level);       // starboard forward
                x = x2 - halfBreadth * cosine - halfBreadth * sine;
                y = y2 - halfBreadth * sine + halfBreadth * cosine;
                s[1] = new Vector3((float)x, (float)y, level);       // port aft
                x = x2 - halfBreadth * cosine + halfBreadth * sine;
                y = y2 - halfBreadth * sine - halfBreadth * cosine;
                s[4] = new Vector3((float)x, (float)y, level);       // starboard aft
            }
            else
            {
                s[0] = new Vector3((xxx + halfLength*cosine), (yyy + halfLength*sine), level);
                s[2] = new Vector3((xxx - halfLength*cosine - halfBreadth*sine), (yyy - halfLength*sine + halfBreadth*cosine), level);
                s[3] = new Vector3((xxx - halfLength*cosine + halfBreadth*sine), (yyy - halfLength*sine - halfBreadth*cosine), level);
                s[1] = new Vector3(s[0].X - halfBreadth*cosine - halfBreadth*sine, s[0].Y - halfBreadth*sine + halfBreadth*cosine, level);
                s[4] = new Vector3(s[0].X - halfBreadth*cosine + halfBreadth*sine, s[0].Y - halfBreadth*sine - halfBreadth*cosine, level);
            }
            return s;
        }

        /// <summary>
        /// Method to return a t/f if 'x' and 'y' is within the bounds of the ship's shape.
        /// </summary>
        public bool IsInside(double x, double y, ShipTrackPoint pt, float level = 0)
        {
            // The hull outline at pt is tested with the crossings rule. A null or invalid pt gives
            // no outline, so the result is false.
            Vector3[] s = Shape(pt, level);
            int n = 5;
            if (s == null || s.Length != n) return false;
            double[][] poly = new double[n][];  // assumes s has 5 elements
            for (int i = 0; i < n; i++)
            {
                poly[i] = new double[] {s[i].X, s[i].Y};
            }
            return PointInPolygon.CrossingsTest(x, y, poly, false);
        }

        /// <summary>
        /// Method to return a number that represents the position of the mouse cursor with respect to the ship's outline.
        /// </summary>
        public double IsCloseTo(ShipTrackLayer lyr, double x, double y, float tol, Func<ShipTrackPoint, bool> condition, DateTime time, bool isIndex = false)
        {
            double num = 0;
            // A layer's LayerOption of zero or more limits the search to that one track index;
            // without a layer every track is searched.
            int itrk = lyr != null ? lyr.LayerOption : -1;
            // Get if point is near any of the base nodes
            for (int j = 0; j < Tracks.Count; j++)
            {
                if (itrk >= 0 && j != itrk) continue;
                ShipTrack trk = Tracks[j];
                // A track is searched if the layer shows all times, if no time is given
                // (DateTime.MinValue), or if the track is active at the time.
                if (((lyr != null && lyr.ShowAnyTime) || time == DateTime.MinValue || trk.IsActive(time)))
                {
                    // try nodes first
                    for (int i = 0; i < trk.track.Count - 1; i++)
                    {
                        ShipTrackPoint pt1 = trk.track[i];
                        if (pt1.IsInvalid()) continue;
                        // condition filters by the first point of a node or segment; null accepts
                        // all.
                        if (condition == null || (condition != null && condition(pt1)))
                        {
                            if (pt1.IsCloseTo(x, y, tol))
                            {
                                // The hit is returned as (track index + 1) * Utilities.MILLION +
                                // node index, so track 0 still gives a nonzero value.
                                return (j + 1) * Utilities.MILLION + i;
                            }
                        }
                    }

                    for (int i = 0; i < trk.track.Count - 1; i++)
                    {
                        ShipTrackPoint pt1 = trk.track[i];
                        ShipTrackPoint pt2 = trk.track[i + 1];
                        if (pt1.IsInvalid() || pt2.IsInvalid()) continue;
                        if (condition == null || (condition != null && condition(pt1)))
                        {
                            num = Geometry.IsNearBy(x, y, pt1.x, pt1.y, pt2.x, pt2.y, tol);
                            if (num >= 0)
                            {
                                if (isIndex)
                                {
                                    // With isIndex the offset is snapped to whichever segment end
                                    // is nearer the cursor, giving a whole node index; otherwise
                                    // the IsNearBy value is added to i.
                                    int indx = PointClose(x, y, pt1.x, pt1.y, pt2.x, pt2.y);
                                    return (j + 1) * Utilities.MILLION + (i + indx);
                                }
                                return (j + 1) * Utilities.MILLION + (i + num);
                            }
                        }
                    }
                }
            }
            // With no hit this returns num as it stands: 0 if no segment was tested, otherwise the
            // last IsNearBy result, which failed the non-negative test.
            return num;
        }

        /// <summary>
        /// Method to return the closest node of a link
        /// </summary>
        private int PointClose(double x, double y, double x1, double y1, double x2, double y2)
        {
            double dx = x - x1;
            double dy = y - y1;
            double dist = Math.Sqrt(dx * dx + dy * dy);
            dx = x - x2;
            dy = y - y2;
            double dist2 = Math.Sqrt(dx * dx + dy * dy);
            // Returns 0 when the first end is strictly nearer and 1 otherwise, so ties go to the
            // second end.
            return (dist < dist2) ? 0 : 1;
        }

        /// <summary>
        /// Method to move the xy position of a ship's track point.
        /// If the point lies between two others, its time and attributes are interpolated
        /// from its neighbours in proportion to the distances to the new location.
        /// </summary>
        public void MoveTrackPoint(int trkId, int ptId, double x, double y)
        {
            // Out-of-range track or point indices return without any change.
            if (trkId < 0 || trkId >= Tracks.Count) return;
            ShipTrack trk = Tracks[trkId];
            int count = trk.track.Count;
            if (ptId < 0 || ptId >= count) return;
            ShipTrackPoint pt = trk.track[ptId];

            // Check bounds on which ship point was moved
            if (ptId > 0 && ptId < count - 1) // contained in the middle
            {
                ShipTrackPoint prev = trk.track[ptId - 1];
                ShipTrackPoint next = trk.track[ptId + 1];
                double d1 = x - prev.x;
                double d2 = y - prev.y;
                double dist1 = Math.Sqrt(d1 * d1 + d2 * d2);
                double d3 = next.x - x;
                double d4 = next.y - y;
                double dist2 = Math.Sqrt(d3 * d3 + d4 * d4);
                // Example: prev at (0,0), next at (10,0) and the new spot (3,0) give dist1 = 0.3
                // and dist2 = 0.7, so t becomes 0.7 * prev.t + 0.3 * next.t and the attributes are
                // blended with factor 0.3. If prev, next and the new spot all coincide, total is 0
                // and nothing is interpolated.
                double total = dist1 + dist2;
                if (total > 0)
                {
                    dist1 = dist1 / total;
                    dist2 = dist2 / total;
                    pt.IsInterp = true;
                    pt.UTC = prev.UTC.AddDays(dist1 * next.UTC.Subtract(prev.UTC).TotalDays);
                    pt.n = prev.n;
                    // The weights are crossed: the share of distance from prev multiplies next's
                    // time, so a point near prev gets a time near prev's.
                    pt.t = dist2 * prev.t + dist1 * next.t;
                    Interpolate(ref pt, prev, next, dist1);
                }
            }

            // Move to its new position in the mouse.
            pt.MoveTo(x, y);
        }

        /// <summary>
        /// Method to return the name of the propeller mesh binary file
        /// </summary>
        public string MeshFileName()
        { 
            // The MMSI is zero-padded to nine digits, so 12345 gives pw_mesh_000012345.out.
            return string.Format("pw_mesh_{0:D9}.out",mmsi);
        }

        /// <summary>
        /// Writes the particulars in a fixed order that ReadBinary must follow field by field, then
        /// the track count and each track. Null strings are written as empty strings, and null
        /// numbers as the -999 sentinel, so they read back as that sentinel and not as null.
        /// </summary>
        public void WriteBinary(BinaryWriter writer)
        {
            // Write information specific to this vessel
            writer.Write(mmsi);
            writer.Write(IMO ?? "");
            writer.Write(USCG ?? "");
            writer.Write(name ?? "");
            writer.Write((call_sign == null) ? "" : call_sign);
            writer.Write(type ?? "");
            writer.Write(year_built ?? "");
            writer.Write(length ?? Missing);
            writer.Write(beam ?? Missing);
            writer.Write(hull_depth ?? Missing);
            writer.Write(gross_tonnage ?? Missing);
            writer.Write(deadweight_tonnage ?? Missing);
            writer.Write(max_rps ?? Missing);
            writer.Write(max_power ?? Missing);
            writer.Write(max_draft ?? Missing);
            writer.Write(min_draft ?? Missing);
            writer.Write(ais_to_stern ?? Missing);
            writer.Write(dist_from_stern ?? Missing);
            writer.Write(dist_between_props ?? Missing);
            writer.Write(prop_offset ?? Missing);
            writer.Write(num_props ?? (int)Missing);
            writer.Write(num_blades ?? (int)Missing);
            writer.Write(ducted ?? Missing);
            writer.Write(thrust_coeff ?? Missing);
            writer.Write(prop_diam ?? Missing);
            writer.Write(prop_hub_diam ?? Missing);
            writer.Write(blade_area_ratio ?? Missing);
            writer.Write(pitch_ratio ?? Missing);
            writer.Write(freq_out ?? Missing);
            writer.Write(active_flag ?? (int)Missing);
            writer.Write(num_fixed_cells ?? (int)Missing);
            // The fixed-cell arrays are written through Utilities.WriteBinary after
            // num_fixed_cells, and ReadBinary reads them back in the same place.
            Utilities.WriteBinary(writer, fixed_cells);
            Utilities.WriteBinary(writer, fixed_frac);
            writer.Write(Tracks.Count);
            for (int i = 0; i < Tracks.Count; i++)
            {
                Tracks[i].WriteBinary(writer);
            }
        }

        /// <summary>
        /// Reads back in exactly the order WriteBinary uses; adding, removing or reordering a field
        /// in one method without the other misaligns every later value in the stream.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            // Read information specific to this vessel
            mmsi = reader.ReadInt64();
            IMO = reader.ReadString();
            USCG = reader.ReadString();
            name = reader.ReadString();
            call_sign = reader.ReadString();
            type = reader.ReadString();
            year_built = reader.ReadString();
            length = reader.ReadSingle();
            beam = reader.ReadSingle();
            hull_depth = reader.ReadSingle();
            gross_tonnage = reader.ReadSingle();
            deadweight_tonnage = reader.ReadSingle();
            max_rps = reader.ReadSingle();
            max_power = reader.ReadSingle();
            max_draft = reader.ReadSingle();
            min_draft = reader.ReadSingle();
            ais_to_stern = reader.ReadSingle();
            dist_from_stern = reader.ReadSingle();
            dist_between_props = reader.ReadSingle();
            prop_offset = reader.ReadSingle();
            num_props = reader.ReadInt32();
            num_blades = reader.ReadInt32();
            ducted = reader.ReadSingle();
            thrust_coeff = reader.ReadSingle();
            prop_diam = reader.ReadSingle();
            prop_hub_diam = reader.ReadSingle();
            blade_area_ratio = reader.ReadSingle();
            pitch_ratio = reader.ReadSingle();
            freq_out = reader.ReadSingle();
            active_flag = reader.ReadInt32();
            num_fixed_cells = reader.ReadInt32();
            Utilities.ReadBinary(reader, ref fixed_cells);
            Utilities.ReadBinary(reader, ref fixed_frac);
            int n = reader.ReadInt32();
            // Existing tracks are discarded before reading, so this replaces the ship's tracks
            // rather than adding to them.
            Tracks.Clear();
            for (int i = 0; i < n; i++)
            {
                ShipTrack trk = new ShipTrack();
                trk.ReadBinary(reader);
                Tracks.Add(trk);
            }
        }

        #endregion

        #region Common methods

        public string GetShipID()
        {
            // Two-line label of name and MMSI, separated by a newline.
            return string.Format("Ship Name: {0}\nMMSI: {1}", name, mmsi);
        }

        /// <summary>
        /// Returns ship information
        /// </summary>
        public string GetInfo()
        {
            // The format begins at index 2, so name and MMSI are passed but not shown; GetShipID
            // carries them. Null nullable values format as empty text.
            return string.Format("\nIMO: {2}\nUSCG: {3}\nCall sign: {4}\nVessel type: {5}\nYear built: {6}\nLength: {7:F2} m\nHull breadth: {8:F2} m\nHull depth: {9:F2} m\nMin. draft: {10:F2} m\nMax. draft: {11:F2} m\nGross tonnage: {12}\nDeadweight tonnage: {13}\nMax. power: {14}\nNum. of propellers: {15}\nPropeller diameter: {16:F2} m\n# Tracks: {17}",
                name, mmsi, IMO, USCG, call_sign, type, year_built, length, beam, hull_depth, 
                min_draft, max_draft, gross_tonnage, deadweight_tonnage, max_power, num_props, 
                prop_diam, Tracks.Count);
        }

        public override string ToString()
        {
            // Uses the name when it is non-empty; otherwise the chain falls back to the MMSI's
            // text.
            string ret = name;
            if (string.IsNullOrEmpty(ret))
            {
                ret = mmsi.ToString();
                if (string.IsNullOrEmpty(ret))
                {
                    ret = IMO;
                    if (string.IsNullOrEmpty(ret))
                    {
                        ret = USCG;
                        if (string.IsNullOrEmpty(ret))
                        {
                            ret = call_sign;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// An overload that takes a ship and hashes only its MMSI; it does not override
        /// object.GetHashCode(), so it takes effect only where it is called directly.
        /// </summary>
        public int GetHashCode(ShipInfo ship)
        {
            return ship.mmsi.GetHashCode();
        }

        #endregion
    }
}
