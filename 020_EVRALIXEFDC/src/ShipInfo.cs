/*
 * Holds one vessel's metadata in a ShipInfoData object, together with its trajectory. The
 * trajectory is split into ShipTrack segments of ShipTrackPoint samples, whose time t is counted
 * in days from a base date. Metadata goes through JSON, where stray top-level keys are folded into
 * ShipInfoData after deserialization. Metadata and tracks also go through a paired
 * WriteBinary/ReadBinary format whose field order must stay in step. The editing methods rewrite
 * Tracks in place, the query methods read it, and both share the private linear and angular
 * interpolation helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Data.InputDataModels.Propwash;

using vec3 = OpenTK.Mathematics.Vector3;
using System.IO;

using EVRALIX.Common.FileFormats;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The constructor creates an empty Tracks list and a fresh ShipInfoData; JSON deserialization
    /// or ReadBinary then fill them.
    /// </summary>
    public class ShipInfo
    {
        /// <summary>
        /// Public field without JsonIgnore, so it goes into the JSON form; WriteBinary does not
        /// write it.
        /// </summary>
        public string Url;

        /// <summary>
        /// Excluded from JSON and persisted only through WriteBinary/ReadBinary; Split leaves the
        /// list ordered by each track's first time.
        /// </summary>
        [JsonIgnore]
        public List<ShipTrack> Tracks;

        /// <summary>
        /// Owning layer; GetProperties shares this reference rather than cloning it.
        /// </summary>
        [JsonIgnore]
        public IShipTrackFieldLayer Parent = null;

        [JsonIgnore]
        public Pen StylePast = null;

        [JsonIgnore]
        public Pen StyleFuture = null;

        [JsonIgnore]
        public double[] Times = null;

        [JsonIgnore]
        public int Index = 0;

        [JsonIgnore]
        public bool isMeshOut = false;

        [JsonIgnore]
        public PropWashMesh Mesh = null;

        private Model m_model = null;
        /// <summary>
        /// Public fields serialized with the JSON form; GetShipTime sets them to the earliest and
        /// latest t over all points.
        /// </summary>
        public double TimeBegin = 0;
        public double TimeEnd = 0;
        public ShipInfo(Model model)
        {
            Tracks = new List<ShipTrack>();
            // The past track draws as a solid black pen and the future track as a dashed silver
            // one; GetProperties shares these Pen objects rather than copying them.
            StylePast = new Pen(System.Drawing.Color.Black);
            StyleFuture = new Pen(System.Drawing.Color.Silver);
            StyleFuture.DashStyle = DashStyle.Dash;

            // Initialize the naturally-deserialized metadata object.
            // It will be replaced by JSON deserialization if the JSON contains it.
            _shipInfoData = new ShipInfoData();
        }

        /// <summary>
        /// JSON (de)serialization surface.
        ///
        /// Reads/writes delegate to a single ShipInfoData object. The setter is guarded
        /// against null so JSON without ShipInfoData still yields an instance.
        /// Unknown JSON keys are captured by JsonExtensionData and re-applied at
        /// OnDeserialized time.
        /// </summary>
        [JsonProperty]
        public ShipInfoData ShipInfoData
        {
            get => _shipInfoData;
            private set => _shipInfoData = value ?? new ShipInfoData();
        }
        // Backing field kept as a separate field to make the deserializer's job trivial.
        private ShipInfoData _shipInfoData;

        // Collects any unclaimed fields so they can be
        // replayed into _shipInfoData after deserialization.
        [JsonExtensionData]
        private IDictionary<string, JToken> _legacyFields;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Nothing to replay when every JSON key matched a member.
            if (_legacyFields == null || _legacyFields.Count == 0) return;
            // Rebuilds the captured pairs as one JSON object so PopulateObject can set the
            // matching ShipInfoData members; keys ShipInfoData also lacks are ignored under the
            // default settings.
            var bag = new JObject(_legacyFields.Select(kv => new JProperty(kv.Key, kv.Value)));
            JsonConvert.PopulateObject(bag.ToString(), _shipInfoData);
            // Clearing the bag keeps those keys from being written back at the top level on the
            // next serialization, since JsonExtensionData also emits its dictionary on write.
            _legacyFields = null;
        }
        /// <summary>
        /// Scans every point of every track and stores the smallest and largest t in TimeBegin and
        /// TimeEnd. With a null Tracks it returns and leaves them unchanged. With tracks but no
        /// points they end as Double.MaxValue and Double.MinValue, an inverted range.
        /// </summary>
        public void GetShipTime()
        {
            double timeDiff, dx, dy, distance;
            double max_distance = 0;
            double max_timestep = 0;
            double min_time = Double.MaxValue;
            double max_time = Double.MinValue;
            int invalid_count = 0;
            int missing_count = 0;

            if (this.Tracks == null) return;
            for (int j = 0; j < this.Tracks.Count; j++)
            {
                var trk = this.Tracks[j];
                int n = trk.track.Count;
                if (n > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        if (i < n - 1)
                        {
                            // t is in days, so multiplying by 24 gives hours; for example t values
                            // 1.0 and 1.25 give 6.
                            timeDiff = 24 * (trk.track[i + 1].t - trk.track[i].t);
                            dx = trk.track[i + 1].x - trk.track[i].x;
                            dy = trk.track[i + 1].y - trk.track[i].y;
                            distance = Math.Sqrt(dx * dx + dy * dy);
                            if (max_timestep < timeDiff) max_timestep = timeDiff;
                            if (max_distance < distance) max_distance = distance;
                        }
                        // The minimum and maximum include points flagged invalid or missing.
                        if (trk.track[i].t < min_time) min_time = trk.track[i].t;
                        if (trk.track[i].t > max_time) max_time = trk.track[i].t;
                        if (trk.track[i].IsInvalid()) invalid_count++;
                        if (trk.track[i].IsMissing()) missing_count++;
                    }
                }
            }
            TimeBegin = min_time;
            TimeEnd = max_time;
        }

        /// <summary>
        /// Replaces the fixed-cell arrays with zero-filled arrays of length num and sets the count
        /// to match, discarding earlier entries; a negative num makes the array allocation throw.
        /// </summary>
        public void NewFixedCells(int num)
        {
            ShipInfoData.num_fixed_cells = num;
            ShipInfoData.fixed_cells = new int[num];
            ShipInfoData.fixed_frac = new float[num];
        }
        /// <summary>
        /// Copies another ship's state into this one, writing into the existing ShipInfoData object
        /// rather than replacing it. Metadata values are assigned one by one. Tracks, Times and the
        /// fixed-cell arrays are deep-cloned, so later edits through either ship stay separate,
        /// while Parent and both Pens are shared references. Url, Mesh, TimeBegin and TimeEnd keep
        /// their current values.
        /// </summary>
        public void GetProperties(ShipInfo ship)
        {
            ShipInfoData.mmsi = ship.ShipInfoData.mmsi;
            ShipInfoData.IMO = ship.ShipInfoData.IMO;
            ShipInfoData.USCG = ship.ShipInfoData.USCG;
            ShipInfoData.name = ship.ShipInfoData.name;
            ShipInfoData.call_sign = ship.ShipInfoData.call_sign;
            ShipInfoData.type = ship.ShipInfoData.type;
            ShipInfoData.vessel_group = ship.ShipInfoData.vessel_group;
            ShipInfoData.year_built = ship.ShipInfoData.year_built;
            ShipInfoData.country = ship.ShipInfoData.country;
            ShipInfoData.length = ship.ShipInfoData.length;
            ShipInfoData.beam = ship.ShipInfoData.beam;
            ShipInfoData.hull_depth = ship.ShipInfoData.hull_depth;
            ShipInfoData.gross_tonnage = ship.ShipInfoData.gross_tonnage;
            ShipInfoData.deadweight_tonnage = ship.ShipInfoData.deadweight_tonnage;
            ShipInfoData.max_rps = ship.ShipInfoData.max_rps;
            ShipInfoData.max_power = ship.ShipInfoData.max_power;
            ShipInfoData.max_draft = ship.ShipInfoData.max_draft;
            ShipInfoData.min_draft = ship.ShipInfoData.min_draft;
            ShipInfoData.ais_to_stern = ship.ShipInfoData.ais_to_stern;
            ShipInfoData.dist_from_stern = ship.ShipInfoData.dist_from_stern;
            ShipInfoData.dist_between_props = ship.ShipInfoData.dist_between_props;
            ShipInfoData.prop_offset = ship.ShipInfoData.prop_offset;
            ShipInfoData.freq_out = ship.ShipInfoData.freq_out;
            ShipInfoData.power_source = ship.ShipInfoData.power_source;
            ShipInfoData.num_props = ship.ShipInfoData.num_props;
            ShipInfoData.num_blades = ship.ShipInfoData.num_blades;
            ShipInfoData.ducted = ship.ShipInfoData.ducted;
            ShipInfoData.thrust_coeff = ship.ShipInfoData.thrust_coeff;
            ShipInfoData.prop_diam = ship.ShipInfoData.prop_diam;
            ShipInfoData.prop_hub_diam = ship.ShipInfoData.prop_hub_diam;
            ShipInfoData.blade_area_ratio = ship.ShipInfoData.blade_area_ratio;
            ShipInfoData.pitch_ratio = ship.ShipInfoData.pitch_ratio;
            ShipInfoData.active_flag = ship.ShipInfoData.active_flag;

            // Cloning matters here because Interpolate, Clean and MoveTrackPoint mutate points in
            // place.
            Tracks = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(ship.Tracks);
            Times = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(ship.Times);
            Parent = ship.Parent;
            StyleFuture = ship.StyleFuture;
            StylePast = ship.StylePast;
            Index = ship.Index;
            isMeshOut = ship.isMeshOut;

            ShipInfoData.num_fixed_cells = ship.ShipInfoData.num_fixed_cells;
            ShipInfoData.fixed_cells = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(ship.ShipInfoData.fixed_cells);
            ShipInfoData.fixed_frac = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(ship.ShipInfoData.fixed_frac);
        }
        /// <summary>
        /// Parses a text box into a nullable float; any text float.TryParse rejects, including an
        /// empty box, stores defaulvalue rather than null. Parsing follows the current culture's
        /// number format.
        /// </summary>
        public void GetShipField(ref float? field, TextBox txt, float defaulvalue = 0)
        {
            float val;
            if (float.TryParse(txt.Text, out val))
                field = val;
            else
                field = defaulvalue;
        }
        /// <summary>
        /// Integer counterpart of GetShipField, with the same fallback to defaulvalue.
        /// </summary>
        public void GetShipField2(ref int? field, TextBox txt, int defaulvalue = 0)
        {
            int val;
            if (int.TryParse(txt.Text, out val))
                field = val;
            else
                field = defaulvalue;
        }
        /// <summary>
        /// Converts time to days since baseDate, then walks the tracks in list order. It returns a
        /// new point interpolated inside the first segment whose two end times bracket that value.
        /// Tracks with fewer than two points, or whose span misses the time, are skipped. Returns
        /// null when no segment matches, or when the first matching segment has an invalid end,
        /// without trying later tracks.
        /// </summary>
        public ShipTrackPoint GetPosition(DateTime time, DateTime baseDate)
        {
            ShipTrackPoint selTrackPt = null;
            if (Tracks == null) return selTrackPt;

            var datetimeValue = time.Subtract(baseDate).TotalDays;
            int numTrk = -1;
            foreach (var trk in Tracks)
            {
                numTrk++;
                var pts = new List<ShipTrackPoint>();
                pts = trk.track;
                int numPt = pts.Count;
                // A quick test on the track's first and last times before scanning its segments;
                // it assumes the points are ordered by t.
                if (numPt >= 2 && datetimeValue >= pts[0].t && datetimeValue <= pts[numPt - 1].t)
                {
                    for (int i = 0; i < numPt - 1; i++)
                    {
                        if (datetimeValue >= pts[i].t && datetimeValue <= pts[i + 1].t)
                        {
                            ShipTrackPoint pt1 = pts[i];
                            ShipTrackPoint pt2 = pts[i + 1];
                            if (pt1.IsInvalid() || pt2.IsInvalid()) return selTrackPt;
                            var timeDiff = pt2.t - pt1.t;
                            // Fraction of the way from pt1 to pt2: pt1.t = 10.0, pt2.t = 10.5 and
                            // datetimeValue = 10.125 give 0.25. Points with nearly equal times
                            // fall back to the midpoint 0.5 instead of dividing by a near-zero
                            // span.
                            var factor = (float)(timeDiff > 0.000000001 ? (datetimeValue - pt1.t) / timeDiff : 0.5);

                            selTrackPt = new ShipTrackPoint();
                            selTrackPt.t = datetimeValue;
                            selTrackPt.UTC = time;

                            Interpolate(ref selTrackPt, pt1, pt2, factor);
                            // Interpolate has just overwritten GT with a blend of the two points'
                            // values, so the track index is written afterwards to record which
                            // track the position came from.
                            selTrackPt.GT = numTrk;

                            return selTrackPt;
                        }
                    }
                }
            }
            return selTrackPt;
        }
        /// <summary>
        /// Merges all tracks' points and drops duplicates using Distinct with the point type's
        /// equality. It then interpolates p linearly at timevalue and returns true only when the
        /// result is exactly zero. Fewer than two points, or a time outside the first and last
        /// point times, give false. Tracks must be non-null.
        /// </summary>
        public bool IsPowerOn(double timevalue)
        {
            var ship_points = new List<ShipTrackPoint>();
            foreach (var trk in Tracks)
            {
                ship_points.AddRange(trk.track);
            }
            ship_points = ship_points.Distinct().ToList();
            var nc = ship_points.Count;
            int ind = 0;

            if (nc < 2) return false;

            // The range check and the bracket search below both assume the merged list is in time
            // order, which holds when the tracks are stored in time order.
            if (timevalue >= ship_points[0].t && timevalue <= ship_points[nc - 1].t)
            {
                ind = 0;
                // Leaves ind at the first point later than timevalue, by more than 1e-6. The
                // interpolation uses that point and the one before it.
                while (ind < nc)
                {
                    if ((ship_points[ind].t - timevalue) > 0.000001)
                        break;
                    ind++;
                }

                // safety checking
                if (ind > (nc - 1))
                    ind = nc - 1;
                // Clamping keeps ind-1 and ind valid: a timevalue at the last time leaves ind at
                // nc, and it is pulled back to the last segment.
                if (ind < 1)
                    ind = 1;

                double denominat = ship_points[ind].t - ship_points[ind - 1].t;
                double power = ship_points[ind].p;
                // Example: points (t=1, p=0) and (t=2, p=10) with timevalue 1.5 give ind 1 and
                // power 5, so the result is false. Timevalue 1.0 also gives ind 1 but power 0, so
                // the result is true. Equal times skip the blend and use the later point's p.
                if (denominat > 0)
                {
                    power = ship_points[ind - 1].p + (ship_points[ind].p - ship_points[ind - 1].p)
                        * (timevalue - ship_points[ind - 1].t) / denominat;
                }
                return power == 0;
            }
            return false;
        }
        /// <summary>
        /// Linear blend: factor 0 gives value1 and factor 1 gives value2. Factors outside 0..1
        /// extrapolate, which Interpolate(bool) relies on for points beyond the valid range.
        /// </summary>
        public double InterpolateValue(double value1, double value2, double factor)
        {
            return value1 + factor * (value2 - value1);
        }
        /// <summary>
        /// Blends two angles in degrees through their sines and cosines, so the result takes the
        /// short way round. Atan2's -180..180 output is then mapped into 0..360. Example: 350 and
        /// 10 at factor 0.5 average their sines (about -0.17 and 0.17) to 0, and their cosines are
        /// both about 0.98, so the result is 0 rather than 180. Opposite angles at 0.5 blend to
        /// sine and cosine 0, for which Math.Atan2 returns 0.
        /// </summary>
        double InterpolateAngle(double angle1, double angle2, double factor)
        {
            angle1 = angle1 * Math.PI / 180;
            angle2 = angle2 * Math.PI / 180;

            var sinAngle = InterpolateValue(Math.Sin(angle1), Math.Sin(angle2), factor);
            var cosAngle = InterpolateValue(Math.Cos(angle1), Math.Cos(angle2), factor);

            var angle = Math.Atan2(sinAngle, cosAngle) * 180 / Math.PI;
            if (angle < 0) angle = angle + 360;

            return angle;
        }
        /// <summary>
        /// Fills pt's attributes from pt1 and pt2 at factor; c and h are angles in degrees and go
        /// through InterpolateAngle, the rest are linear. t and UTC are not touched, so callers set
        /// them separately.
        /// </summary>
        void Interpolate(ref ShipTrackPoint pt, ShipTrackPoint pt1, ShipTrackPoint pt2, double factor)
        {
            pt.GT = (float)InterpolateValue(pt1.GT, pt2.GT, factor);
            pt.x = (float)InterpolateValue(pt1.x, pt2.x, factor);
            pt.y = (float)InterpolateValue(pt1.y, pt2.y, factor);
            pt.Lng = (float)InterpolateValue(pt1.Lng, pt2.Lng, factor);
            pt.Lat = (float)InterpolateValue(pt1.Lat, pt2.Lat, factor);
            pt.s = (float)InterpolateValue(pt1.s, pt2.s, factor);
            pt.d = (float)InterpolateValue(pt1.d, pt2.d, factor);
            pt.p = (float)InterpolateValue(pt1.p, pt2.p, factor);
            pt.c = (float)InterpolateAngle(pt1.c, pt2.c, factor);
            pt.h = (float)InterpolateAngle(pt1.h, pt2.h, factor);
        }

        // ========== Manipulating data:
        public int Interpolate(bool extrapolated = false)
        {
            // Fills points that have a time but are flagged invalid, interpolating between the
            // nearest valid neighbours on each side, and returns how many points were filled. Each
            // track needs at least two valid points. With extrapolated set, invalid points before
            // the first or after the last valid point are filled by extending the line through the
            // two valid points nearest that end. ShipTrackPoint is a reference type, so the listed
            // points change in place.
            double factor;
            ShipTrackPoint ptw, pt1, pt2;

            int numInterpolatedPoints = 0;
            foreach (var trk in Tracks)
            {
                int numValidPoints = 0;
                int firstIndex = -1;
                int lastIndex = -1;
                for (int i = 0; i < trk.track.Count; i++)
                {
                    ptw = trk.track[i];
                    // The first pass records the first and last indices that hold a time and a
                    // valid position; only the range between them is interpolated below.
                    if (!double.IsNaN(ptw.t) && !ptw.IsInvalid())
                    {
                        if (firstIndex < 0) firstIndex = i;
                        lastIndex = i;
                        numValidPoints++;
                    }
                }
                if (numValidPoints >= 2)
                {
                    for (int i = firstIndex; i <= lastIndex; i++)
                    {
                        ptw = trk.track[i];
                        if (!double.IsNaN(ptw.t) && ptw.IsInvalid())
                        {
                            pt1 = null;
                            // pt1 keeps being overwritten, so it ends as the last valid point
                            // before i; the reverse loop below likewise ends with the first valid
                            // point after i. Both exist because the range's end points are valid.
                            for (int j = 0; j < i; j++)
                            {
                                if (!trk.track[j].IsInvalid())
                                    pt1 = trk.track[j];
                            }
                            pt2 = null;
                            for (int j = lastIndex; j > i; j--)
                            {
                                if (!trk.track[j].IsInvalid())
                                    pt2 = trk.track[j];
                            }

                            // Example: a valid point at t=1, an invalid one at t=1.5 and a valid
                            // one at t=3 give factor 0.25.
                            factor = (ptw.t - pt1.t) / (pt2.t - pt1.t);
                            Interpolate(ref ptw, pt1, pt2, factor);
                            numInterpolatedPoints++;
                        }
                    }

                    if (extrapolated && firstIndex > 0)
                    {
                        // The leading points are extended from the first valid point and the next
                        // valid one. Example: valid points at t=2 and t=3 and an invalid point at
                        // t=1 give factor -1, one full step backwards.
                        pt1 = trk.track[firstIndex];
                        pt2 = null;
                        for (int i = firstIndex + 1; i <= lastIndex; i++)
                        {
                            ptw = trk.track[i];
                            if (!double.IsNaN(ptw.t) && !ptw.IsInvalid())
                            {
                                pt2 = ptw;
                                break;
                            }
                        }

                        for (int i = 0; i < firstIndex; i++)
                        {
                            ptw = trk.track[i];
                            if (!double.IsNaN(ptw.t) && ptw.IsInvalid())
                            {
                                factor = (ptw.t - pt1.t) / (pt2.t - pt1.t);
                                Interpolate(ref ptw, pt1, pt2, factor);
                                numInterpolatedPoints++;
                            }
                        }
                    }

                    if (extrapolated && lastIndex < trk.track.Count - 1)
                    {
                        // Mirror case for the tail: pt2 is the last valid point and pt1 the one
                        // before it, so factors exceed 1. Example: valid t=2 and t=3 and an
                        // invalid t=4 give factor 2.
                        pt2 = trk.track[lastIndex];
                        pt1 = null;
                        for (int i = lastIndex - 1; i >= firstIndex; i--)
                        {
                            ptw = trk.track[i];
                            if (!double.IsNaN(ptw.t) && !ptw.IsInvalid())
                            {
                                pt1 = ptw;
                                break;
                            }
                        }

                        for (int i = lastIndex + 1; i < trk.track.Count; i++)
                        {
                            ptw = trk.track[i];
                            if (!double.IsNaN(ptw.t) && ptw.IsInvalid())
                            {
                                factor = (ptw.t - pt1.t) / (pt2.t - pt1.t);
                                Interpolate(ref ptw, pt1, pt2, factor);
                                numInterpolatedPoints++;
                            }
                        }
                    }
                }
            }
            return numInterpolatedPoints;
        }

        /// <summary>
        /// Splits trk at index j. Points from j onward move to a new track, inserted right after
        /// trk or appended when trk is not in Tracks, and trk keeps a copy of point j as its last
        /// point so the two pieces meet. The split needs j &gt; 2 and j below the last index, so
        /// each piece keeps at least two points. Afterwards every track with fewer than two points
        /// is removed, split or not. Returns 1 after a split, else 0.
        /// </summary>
        public int BreakTrack(ShipTrack trk, int j)
        {
            int nsplit = 0;
            int i = 0;
            ShipTrackPoint pt = null;

            if (trk.track.Count > 2 && j > 2 && j < trk.track.Count - 1)
            {
                var trackNew = new ShipTrack();
                var pts = trk.track.GetRange(j, trk.track.Count - j);
                // Cloned before the range moves, so the new track owns the original point object
                // and trk gets its own copy; editing one leaves the other unchanged.
                pt = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(trk.track[j]);
                if (pts.Count > 0)
                {
                    trackNew.track.AddRange(pts);
                    var j2 = Tracks.IndexOf(trk);
                    Tracks.Insert(j2 < 0 ? Tracks.Count : (j2 + 1), trackNew);
                    trk.track.RemoveRange(j, trk.track.Count - j);
                    trk.track.Add(pt);
                    nsplit++;
                }
            }

            // Walks backwards so that RemoveAt does not shift tracks still to be visited.
            i = Tracks.Count - 1;
            while (i >= 0)
            {
                if (Tracks[i].track.Count < 2)  // if the track has a single point, remove this track
                    Tracks.RemoveAt(i);
                i--;
            }

            return nsplit;
        }
        /// <summary>
        /// Cuts tracks at gaps. Where consecutive points are at least interval hours apart (24 *
        /// dt) or at least distance apart in x/y, the remaining points move to a new track appended
        /// to Tracks. A non-positive value disables that test; both non-positive return 0 at once.
        /// The outer loop re-reads Tracks.Count, so appended tracks are scanned too and every gap
        /// gets cut. Returns the number of cuts; the list is then ordered by each track's first
        /// time.
        /// </summary>
        public int Split(double interval, double distance, bool iscleanup)
        {
            int nsplit = 0;
            if (interval <= 0 && distance <= 0) return nsplit;

            int i;
            double dt, dx, dy;
            for (var q = 0; q < Tracks.Count; q++)
            {
                var trk = Tracks[q];
                for (var j = 0; j < trk.track.Count - 1; j++)
                {
                    if(j >= 0)
                    {
                        dt = trk.track[j + 1].t - trk.track[j].t;
                        dx = trk.track[j + 1].x - trk.track[j].x;
                        dy = trk.track[j + 1].y - trk.track[j].y;
                        // Example: interval 2 and points at t 1.0 and 1.1 give 2.4 hours, which is
                        // at least 2, so the track is cut there.
                        if ((interval > 0 && 24 * dt >= interval) || (distance > 0 && Math.Sqrt(dx * dx + dy * dy) >= distance))
                        {
                            var trackNew = new ShipTrack();
                            var pts = trk.track.GetRange(j + 1, trk.track.Count - j - 1);
                            if (pts.Count > 0)
                            {
                                trackNew.track.AddRange(pts);
                                Tracks.Add(trackNew);
                                // After the cut trk holds j+1 points, so the inner loop ends at
                                // its next check.
                                trk.track.RemoveRange(j + 1, trk.track.Count - j - 1);
                                nsplit++;
                            }
                        }
                    }
                }
            }

            if (iscleanup)
            {
                i = Tracks.Count - 1;
                while (i >= 0)
                {
                    if (Tracks[i].track.Count < 2)  // if the track has a single point, remove this track
                        Tracks.RemoveAt(i);
                    i--;
                }
            }
            if(Tracks.Count > 0)
                Tracks = Tracks.OrderBy(u => (u.track.Count > 0 ? u.track[0].t : double.MaxValue)).ToList();
            return nsplit;
        }

        /// <summary>
        /// Clears positions on the unwanted side of the polygons and marks each crossing of a
        /// polygon edge with a point that has no position. keepInside true keeps points inside the
        /// polygons; false keeps points outside. Cleared points get NaN x/y and -999
        /// longitude/latitude, and crossing markers are built the same way.
        /// </summary>
        public void Clean(List<Polyline3D> polygons, bool keepInside = true)
        {
            // (1) detect and clean invalid points in the trajectories
            foreach (var trk in Tracks)
            {
                // Each parallel iteration writes only its own point, so the points can be tested
                // concurrently.
                System.Threading.Tasks.Parallel.ForEach(trk.track, (pt) =>
                {
                    var isInside = EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(pt.x, pt.y, polygons, false);
                    if (isInside != keepInside) // if the point is on the side that is not kept
                    {
                        pt.x = double.NaN;
                        pt.y = double.NaN;
                        pt.Lng = -999;
                        pt.Lat = -999;
                    }
                });
            }

            // (2) split the trajectories according to the given polygons
            //   inserting a point without position for each crossing in the trajectories
            for(var i=0; i<polygons.Count; i++)
            {
                // Every track must hold at least one point, since its first point seeds the
                // rebuilt list.
                var poly = polygons[i];
                foreach (var trk in Tracks)
                {
                    // The bag gathers each segment's end point plus any crossing marker from the
                    // parallel iterations. Its order is not track order, so the track is rebuilt
                    // from it and then sorted.
                    var update = new System.Collections.Concurrent.ConcurrentBag<ShipTrackPoint>();
                    update.Add(trk.track[0]);
                    System.Threading.Tasks.Parallel.For(0, trk.track.Count - 1, k =>{
                            var pt1 = trk.track[k];
                            var pt2 = trk.track[k + 1];

                            if (!pt1.IsInvalid() && !pt2.IsInvalid())
                            {
                                var p1 = pt1.AsPoint3D();
                                var p2 = pt2.AsPoint3D();
                                // A non-negative result from Intersect marks a crossing. Only
                                // segments with two valid ends are tested, so segments touching
                                // points cleared in step 1 get no marker.
                                var ind = poly.Intersect(p1, p2, true);
                                if (ind >= 0)
                                {
                                    // find a middle point
                                    update.Add(new ShipTrackPoint()
                                    {
                                        UTC = DateTime.FromOADate((pt1.UTC.ToOADate() + pt2.UTC.ToOADate()) / 2),
                                        Lng = -999,  Lat = -999, x = Double.NaN, y = Double.NaN
                                    });
                                }
                            }
                            // The end point is added for every segment, valid or not; together
                            // with the first point added before the loop, each original point
                            // reaches the rebuilt list once. Each marker takes the midpoint UTC of
                            // its segment.
                            update.Add(pt2);
                    });

                    trk.track.Clear();
                    trk.track.AddRange(update);
                    // Sorting uses the point type's own comparison to reorder the rebuilt list; it
                    // sorts every track, not only the current one.
                    this.Sort();
                }
            }
        }

        /// <summary>
        /// Sorts each track's points in place with List.Sort, using the point type's default
        /// comparison.
        /// </summary>
        public void Sort()
        {
            foreach (var trk in Tracks)
            {
                trk.track.Sort();
            }
        }

        /// <summary>
        /// The interpolated x/y position at time, or null when GetPosition finds none.
        /// </summary>
        public Point3D MoveSceneTo(DateTime time, DateTime baseDate)
        {
            var pos = GetPosition(time, baseDate);
            if (pos != null)
                return new Point3D(pos.x, pos.y);
            return null;
        }

        // plot the ship
        public vec3[] Shape(ShipTrackPoint pt, float level = 0)
        {
            // Builds a five-vertex hull outline: the bow tip, two shoulders a half-beam behind the
            // bow, and two stern corners, in order around the hull. Missing or non-positive length
            // and beam fall back to 80 and 20. Heading h is measured clockwise from +y: sint holds
            // sin(h), the x part, and cost holds cos(h), the y part. Example: length 100, beam 20,
            // a negative ais_to_stern and h 0 put the stern corners at (x0±10, y0-50), the
            // shoulders at y0+40 and the bow at (x0, y0+50). A null or invalid point gives null.
            float defLen = 80;
            float defBeam = 20;

            if (pt == null || pt.IsInvalid()) return null;

            float halfLength = (ShipInfoData.length > 0 ? (float)ShipInfoData.length : defLen) / 2;
            float halfBeam = (ShipInfoData.beam > 0 ? (float)ShipInfoData.beam : defBeam) / 2;
            // A negative ais_to_stern, including the -999 that WriteBinary writes for a missing
            // value and ReadBinary reads back, puts the reference point at mid-length; a null
            // value gives 0, putting it at the stern.
            float aisToStern = (ShipInfoData.ais_to_stern < 0 ? halfLength : ShipInfoData.ais_to_stern ?? 0);
            float distFromStern = ShipInfoData.dist_from_stern > 0 ? (float)ShipInfoData.dist_from_stern : 0;
            // polygon computation
            var theta = ((90 - pt.h) * Math.PI / 180);
            var cost = (float)Math.Sin(theta);
            var sint = (float)Math.Cos(theta);

            var x0 = (float)pt.x;
            var y0 = (float)pt.y;
            // (xs, ys) is the stern centre, aisToStern behind the reference point along the
            // heading; (x1, y1) below is mid-length.
            var xs = x0 - (aisToStern * sint);
            var ys = y0 - (aisToStern * cost);

            var x1 = xs + (halfLength * sint);
            var y1 = ys + (halfLength * cost);
            var xp = xs + (distFromStern * sint);
            var yp = ys + (distFromStern * cost);

            var polygon = new vec3[5];
            // Computes the same five vertices as the branch below, going through locals.
            if (m_model != null && m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone != 0) //      SeGeoReferenced
            {
                x0 = x1 + (halfLength * sint);
                y0 = y1 + (halfLength * cost);
                var x0a = x0;
                var y0a = y0;
                polygon[0] = new vec3((float)x0, (float)y0, level);
                x0 = x1 - (halfLength * sint) - (halfBeam * cost);
                y0 = y1 - (halfLength * cost) + (halfBeam * sint);
                polygon[2] = new vec3((float)x0, (float)y0, level);
                x0 = x1 - (halfLength * sint) + (halfBeam * cost);
                y0 = y1 - (halfLength * cost) - (halfBeam * sint);
                polygon[3] = new vec3((float)x0, (float)y0, level);
                // fin
                x0 = x0a - (halfBeam * sint) - (halfBeam * cost);
                y0 = y0a - (halfBeam * cost) + (halfBeam * sint);
                polygon[1] = new vec3((float)x0, (float)y0, level);
                x0 = x0a - (halfBeam * sint) + (halfBeam * cost);
                y0 = y0a - (halfBeam * cost) - (halfBeam * sint);
                polygon[4] = new vec3((float)x0, (float)y0, level);
            }
            else
            {
                polygon[0] = new vec3(x1 + (halfLength * sint), y1 + (halfLength * cost), level);
                polygon[2] = new vec3(x1 - (halfLength * sint) - (halfBeam * cost), y1 - (halfLength * cost) + (halfBeam * sint), level);
                polygon[3] = new vec3(x1 - (halfLength * sint) + (halfBeam * cost), y1 - (halfLength * cost) - (halfBeam * sint), level);
                polygon[1] = new vec3(polygon[0].X - (halfBeam * sint) - (halfBeam * cost), polygon[0].Y - (halfBeam * cost) + (halfBeam * sint), level);
                polygon[4] = new vec3(polygon[0].X - (halfBeam * sint) + (halfBeam * cost), polygon[0].Y - (halfBeam * cost) - (halfBeam * sint), level);
            }
            return polygon;
        }

        /// <summary>
        /// Copies the Shape outline into a double array and runs the crossings point-in-polygon
        /// test; returns false when there is no outline.
        /// </summary>
        public bool IsInside(double x, double y, ShipTrackPoint pt, float level = 0)
        {
            var polygon = Shape(pt, level);
            int n = 5;
            if (polygon == null || polygon.Length != n) return false;
            var poly = new double[n][];
            for (int i = 0; i < n; i++)
            {
                poly[i] = new double[2]{ polygon[i].X, polygon[i].Y };
            }
            return EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(x, y, poly);
        }

        /// <summary>
        /// Encodes a hit near (x, y) as (track index + 1) * MathHelpers.MILLION plus a position
        /// along that track. A layer's non-negative LayerOption limits the search to that track.
        /// Tracks inactive at time are skipped unless the layer shows any time or time is
        /// DateTime.MinValue. Points are tried before segments: a point hit adds its index, a
        /// segment hit adds its index plus IsNearBy's result (or, with isIndex, the nearer end's
        /// offset). Only pt1 is passed to condition. Without a hit it returns IsNearBy's last
        /// result, or 0 if nothing was tested.
        /// </summary>
        public double IsCloseTo(IShipTrackFieldLayer lyr, double x, double y, float tol, Func<ShipTrackPoint, bool> condition, DateTime time, bool isIndex = false)
        {
            // check if it is close to a ship's track

            double computedValue = 0;
            var trkNo = (lyr != null ? lyr.LayerOption : -1);

            for (var j = 0; j < this.Tracks.Count; j++)
            {
                // trkNo is -1 when there is no layer; a negative value searches every track.
                if (!(trkNo < 0 || j == trkNo)) continue;
                var trk = this.Tracks[j];
                if (lyr != null && !lyr.ShowAnyTime && time != DateTime.MinValue && !trk.IsActive(time)) continue;
                for (int i = 0; i < trk.track.Count - 1; i++)
                {
                    var pt1 = trk.track[i];
                    if (!pt1.IsInvalid())
                    {
                        if ((condition == null) || (condition != null && condition(pt1)))
                        {
                            if (pt1.IsCloseTo(x, y, tol))
                                return (j + 1) * MathHelpers.MILLION + i;
                        }
                    }
                }
                for (int i = 0; i < trk.track.Count - 1; i++)
                {
                    var pt1 = trk.track[i];
                    var pt2 = trk.track[i + 1];
                    if (!pt1.IsInvalid() && !pt2.IsInvalid())
                    {
                        if ((condition == null) || (condition != null && condition(pt1)))
                        {
                            computedValue = Geometry.IsNearBy(x, y, pt1.x, pt1.y, pt2.x, pt2.y, (double)tol);
                            if (computedValue >= 0)
                            {
                                if (isIndex)
                                {
                                    // PointClose returns 0 or 1, so the result points at the
                                    // segment's start or end point.
                                    var n = PointClose(x, y, pt1.x, pt1.y, pt2.x, pt2.y);
                                    return (j + 1) * MathHelpers.MILLION + (i + n);
                                }
                                else return (j + 1) * MathHelpers.MILLION + (i + computedValue);
                            }
                        }
                    }
                }
            }
            return computedValue;
        }

        /// <summary>
        /// Returns 0 when (x, y) is strictly closer to (x1, y1), otherwise 1; ties go to the second
        /// point.
        /// </summary>
        private int PointClose(double x, double y, double x1, double y1, double x2, double y2)
        {
            var dx = x - x1;
            var dy = y - y1;
            var d1 = Math.Sqrt(dx * dx + dy * dy);
            dx = x - x2;
            dy = y - y2;
            var d2 = Math.Sqrt(dx * dx + dy * dy);
            return (d1 < d2 ? 0 : 1);
        }

        /// <summary>
        /// Moves one point to (x, y) and ignores out-of-range track or point ids. For an interior
        /// point, t, UTC and the other attributes are re-derived from the neighbours in proportion
        /// to the distances to them, and the point is flagged IsInterp. Example: neighbours at
        /// (0,0) and (10,0) and a move to (3,0) give d1 0.3 and d2 0.7, so t = 0.7*t1 + 0.3*t2. End
        /// points only change position.
        /// </summary>
        public void MoveTrackPoint(int trkId, int ptId, double x, double y)
        {
            if (trkId < 0 || trkId >= this.Tracks.Count) return;
            var trk = this.Tracks[trkId];
            var n = trk.track.Count;
            if (ptId < 0 || ptId >= n) return;
            var trkpt = trk.track[ptId];

            if (ptId > 0 && ptId < n - 1)
            {
                var pt1 = trk.track[ptId - 1];
                var pt2 = trk.track[ptId + 1];
                var dx = x - pt1.x;
                var dy = y - pt1.y;
                var d1 = Math.Sqrt(dx * dx + dy * dy);
                dx = pt2.x - x;
                dy = pt2.y - y;
                var d2 = Math.Sqrt(dx * dx + dy * dy);
                var dd = d1 + d2;
                // dd is zero only when the new position coincides with both neighbours; then only
                // MoveTo runs.
                if (dd > 0)
                {
                    d1 = d1 / dd;
                    d2 = d2 / dd;

                    trkpt.IsInterp = true;
                    trkpt.UTC = pt1.UTC.AddDays(d1 * (pt2.UTC.Subtract(pt1.UTC).TotalDays));
                    trkpt.n = pt1.n;
                    trkpt.t = d2 * pt1.t + d1 * pt2.t;

                    // Interpolate also sets x and y from the neighbours; MoveTo is called last,
                    // with the requested position.
                    Interpolate(ref trkpt, pt1, pt2, d1);
                }
            }
            trkpt.MoveTo(x, y);
        }

        /// <summary>
        /// Example: MMSI 12345 is zero-padded to nine digits, giving pw_mesh_000012345.out.
        /// </summary>
        public string MeshFileName()
        {
            return String.Format("pw_mesh_{0:D9}.out", ShipInfoData.mmsi);
        }

        /// <summary>
        /// Writes the metadata, then the tracks; ReadBinary must read the same fields in the same
        /// order. Null strings are written as empty. Numeric fields, including integer counts and
        /// flags, are written as 32-bit floats with -999 in place of null. The tracks follow as a
        /// count, then each track's own WriteBinary.
        /// </summary>
        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(ShipInfoData.mmsi);
            writer.Write(ShipInfoData.IMO ?? "");
            writer.Write(ShipInfoData.USCG ?? "");
            writer.Write(ShipInfoData.name ?? "");
            writer.Write(ShipInfoData.call_sign != null ? ShipInfoData.call_sign : "");
            writer.Write(ShipInfoData.type ?? "");
            writer.Write(ShipInfoData.year_built ?? "");
            writer.Write((ShipInfoData.length != null) ? (float)ShipInfoData.length : -999);
            writer.Write((ShipInfoData.beam != null) ? (float)ShipInfoData.beam : -999);
            writer.Write((ShipInfoData.hull_depth != null) ? (float)ShipInfoData.hull_depth : -999);
            writer.Write((ShipInfoData.gross_tonnage != null) ? (float)ShipInfoData.gross_tonnage : -999);
            writer.Write((ShipInfoData.deadweight_tonnage != null) ? (float)ShipInfoData.deadweight_tonnage : -999);
            writer.Write((ShipInfoData.max_rps != null) ? (float)ShipInfoData.max_rps : -999);
            writer.Write((ShipInfoData.max_power != null) ? (float)ShipInfoData.max_power : -999);
            writer.Write((ShipInfoData.max_draft != null) ? (float)ShipInfoData.max_draft : -999);
            writer.Write((ShipInfoData.min_draft != null) ? (float)ShipInfoData.min_draft : -999);
            writer.Write((ShipInfoData.ais_to_stern != null) ? (float)ShipInfoData.ais_to_stern : -999);
            writer.Write((ShipInfoData.dist_from_stern != null) ? (float)ShipInfoData.dist_from_stern : -999);
            writer.Write((ShipInfoData.dist_between_props != null) ? (float)ShipInfoData.dist_between_props : -999);
            writer.Write((ShipInfoData.prop_offset != null) ? (float)ShipInfoData.prop_offset : -999);
            writer.Write((ShipInfoData.num_props != null) ? (float)ShipInfoData.num_props : -999);
            writer.Write((ShipInfoData.num_blades != null) ? (float)ShipInfoData.num_blades : -999);
            writer.Write((ShipInfoData.ducted != null) ? (float)ShipInfoData.ducted : -999);
            writer.Write((ShipInfoData.thrust_coeff != null) ? (float)ShipInfoData.thrust_coeff : -999);
            writer.Write((ShipInfoData.prop_diam != null) ? (float)ShipInfoData.prop_diam : -999);
            writer.Write((ShipInfoData.prop_hub_diam != null) ? (float)ShipInfoData.prop_hub_diam : -999);
            writer.Write((ShipInfoData.blade_area_ratio != null) ? (float)ShipInfoData.blade_area_ratio : -999);
            writer.Write((ShipInfoData.pitch_ratio != null) ? (float)ShipInfoData.pitch_ratio : -999);
            writer.Write((ShipInfoData.freq_out != null) ? (float)ShipInfoData.freq_out : -999);
            writer.Write((ShipInfoData.active_flag != null) ? (float)ShipInfoData.active_flag : -999);
            writer.Write((ShipInfoData.num_fixed_cells != null) ? (float)ShipInfoData.num_fixed_cells : -999);
            BinaryJson.WriteBinary(writer, ShipInfoData.fixed_cells);
            BinaryJson.WriteBinary(writer, ShipInfoData.fixed_frac);

            writer.Write(Tracks.Count);
            for(var i=0; i< Tracks.Count; i++)
            {
                Tracks[i].WriteBinary(writer);
            }
        }
        /// <summary>
        /// Reads what WriteBinary wrote, in the same order. Values that were null come back as
        /// empty strings or -999, not null, and the count and flag fields are truncated from float
        /// to int. Existing tracks are cleared and replaced with freshly read ones.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            ShipInfoData.mmsi = reader.ReadInt64();
            ShipInfoData.IMO = reader.ReadString();
            ShipInfoData.USCG = reader.ReadString();
            ShipInfoData.name = reader.ReadString();
            ShipInfoData.call_sign = reader.ReadString();
            ShipInfoData.type = reader.ReadString();
            ShipInfoData.year_built = reader.ReadString();
            ShipInfoData.length = reader.ReadSingle();
            ShipInfoData.beam = reader.ReadSingle();
            ShipInfoData.hull_depth = reader.ReadSingle();
            ShipInfoData.gross_tonnage = reader.ReadSingle();
            ShipInfoData.deadweight_tonnage = reader.ReadSingle();
            ShipInfoData.max_rps = reader.ReadSingle();
            ShipInfoData.max_power = reader.ReadSingle();
            ShipInfoData.max_draft = reader.ReadSingle();
            ShipInfoData.min_draft = reader.ReadSingle();
            ShipInfoData.ais_to_stern = reader.ReadSingle();
            ShipInfoData.dist_from_stern = reader.ReadSingle();
            ShipInfoData.dist_between_props = reader.ReadSingle();
            ShipInfoData.prop_offset = reader.ReadSingle();
            ShipInfoData.num_props = (int)reader.ReadSingle();
            ShipInfoData.num_blades = (int)reader.ReadSingle();
            ShipInfoData.ducted = reader.ReadSingle();
            ShipInfoData.thrust_coeff = reader.ReadSingle();
            ShipInfoData.prop_diam = reader.ReadSingle();
            ShipInfoData.prop_hub_diam = reader.ReadSingle();
            ShipInfoData.blade_area_ratio = reader.ReadSingle();
            ShipInfoData.pitch_ratio = reader.ReadSingle();
            ShipInfoData.freq_out = reader.ReadSingle();
            ShipInfoData.active_flag = (int)reader.ReadSingle();
            ShipInfoData.num_fixed_cells = (int)reader.ReadSingle();
            ShipInfoData.fixed_cells = BinaryJson.ReadBinary<int>(reader);
            ShipInfoData.fixed_frac = BinaryJson.ReadBinary<float>(reader);

            int ntrks = reader.ReadInt32();
            Tracks.Clear();
            for (int i = 0; i < ntrks; i++)
            {
                var trk = new ShipTrack();
                trk.ReadBinary(reader);
                Tracks.Add(trk);
            }
        }

        /// <summary>
        /// Two-line heading with the ship's name and MMSI.
        /// </summary>
        public string GetShipID()
        {
            return String.Format("Ship Name: {0}\nMMSI: {1}", ShipInfoData.name, ShipInfoData.mmsi);
        }
        /// <summary>
        /// The text starts with a newline at IMO, and its placeholders begin at {2}, so the name
        /// and MMSI arguments are not printed; those come from GetShipID. Null values print as
        /// empty text.
        /// </summary>
        public string GetInfo()
        {
            return String.Format("\nIMO: {2}\nUSCG: {3}\nCall sign: {4}\nVessel type: {5}\nYear built: {6}\nLength: {7:F2} m" +
                "\nHull breadth: {8:F2} m\nHull depth: {9:F2} m\nMin. draft: {10:F2} m\nMax. draft: {11:F2} m\nGross tonnage: {12}" +
                "\nDeadweight tonnage: {13}\nMax. power: {14}\nNum. of propellers: {15}" +
                "\nPropeller diameter: {16:F2} m\n# Tracks: {17}",
                ShipInfoData.name, ShipInfoData.mmsi, ShipInfoData.IMO, ShipInfoData.USCG, ShipInfoData.call_sign, VesselTypeDisplay.Name(ShipInfoData.type),
                ShipInfoData.year_built, ShipInfoData.length, ShipInfoData.beam, ShipInfoData.hull_depth, ShipInfoData.min_draft, ShipInfoData.max_draft,
                ShipInfoData.gross_tonnage, ShipInfoData.deadweight_tonnage, ShipInfoData.max_power,
                ShipInfoData.num_props, ShipInfoData.prop_diam, Tracks.Count);
        }
        /// <summary>
        /// Falls back through name, MMSI text, IMO, USCG and call sign, taking the first that is
        /// not null or empty; the result can still be null or empty when all of them are.
        /// </summary>
        public override string ToString()
        {
            var name = ShipInfoData.name;
            if (string.IsNullOrEmpty(name))
            {
                name = ShipInfoData.mmsi.ToString();
                if (string.IsNullOrEmpty(name))
                {
                    name = ShipInfoData.IMO;
                    if (string.IsNullOrEmpty(name))
                    {
                        name = ShipInfoData.USCG;
                        if (string.IsNullOrEmpty(name))
                        {
                            name = ShipInfoData.call_sign;
                        }
                    }
                }
            }
            return name;
        }
        /// <summary>
        /// Hashes the given ship's MMSI and ignores this instance, so ships with equal MMSI hash
        /// alike; this is an overload, not an override of object.GetHashCode.
        /// </summary>
        public int GetHashCode(ShipInfo ship)
        {
            return ship.ShipInfoData.mmsi.GetHashCode();
        }
    }
}
