/*
 * Position samples for vessel tracks, nested as point, track, vessel (MMSI) and file, each level
 * holding a list of the one below. JSON serialization keeps only the properties without
 * JsonIgnore, while the paired WriteBinary and ReadBinary methods write and read the same fields
 * in the same order, so a change to one must be mirrored in the other. The coordinate and motion
 * fields use -999 or NaN to mean "no value", and the checks on a point test for those markers.
 * Each Validate method runs a FluentValidation validator whose constructor declares no rules and
 * prints any failures to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.Common.CustomAttributes;
using EVRALIX.Common.Geometry;
using Newtonsoft.Json;
using FluentValidation;
using FluentValidation.Results;
using EVRALIX.Data.Converters;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// Declares no rules, so validating a point reports no failures.
    /// </summary>
    public class ShipTrackPointValidator : AbstractValidator<ShipTrackPoint>
    {
        public ShipTrackPointValidator()
        {
        }
    }

    // Type converter to serialize inline json array objects to this class
    [JsonConverter(typeof(InlineObjectJsonConverter))]
    public class ShipTrackPoint : IEqualityComparer<ShipTrackPoint>, IComparer<ShipTrackPoint>, IComparable<ShipTrackPoint>
    {
        [JsonIgnore]
        public DateTime UTC { get; set; }

        [JsonIgnore]
        public float Lng { get; set; }

        [JsonIgnore]
        public float Lat { get; set; }

        [JsonIgnore]
        public float GT { get; set; }

        [JsonIgnore]
        public bool IsInterp { get; set; }

        [FormatPrecision("F5")]
        public double t { get; set; } // Time stamp in Julian days

        [FormatPrecision("F5")]
        public double x { get; set; }

        [FormatPrecision("F5")]
        public double y { get; set; }

        public float d { get; set; } // Ship Submerged Draft (m)

        public float o { get; set; } // Operation

        public int n { get; set; } = 15; // AIS Navigational Status, 15: Undefined (default)

        [FormatPrecision("F6")]
        public float s { get; set; } = -999; // Ship Speed in meters/sec of ship while underway

        [FormatPrecision("F5")]
        public float c { get; set; } = -999; // Course over ground in degrees

        [FormatPrecision("F5")]
        public float h { get; set; } = -999; // Heading (forward direction of hull) in degrees

        public float p { get; set; } = 0.35f; // Applied Power Factor

        /// <summary>
        /// Coordinates start as NaN, so a point whose position is never set counts as invalid under
        /// IsInvalid.
        /// </summary>
        public ShipTrackPoint()
        {
            IsInterp = false;
            x = double.NaN;
            y = double.NaN;
            Lng = float.NaN;
            Lat = float.NaN;
        }

        /// <summary>
        /// Treats NaN and -999 alike as "no position"; a point at the default constructor values
        /// returns true.
        /// </summary>
        public bool IsInvalid()
        {
            return ((double.IsNaN(x)) || (double.IsNaN(y)) || (x == -999) || (y == -999));
        }

        /// <summary>
        /// Speed and course default to -999, so a new point is "missing" until both are assigned;
        /// heading is not checked.
        /// </summary>
        public bool IsMissing()
        {
            return ((double.IsNaN(s)) || (double.IsNaN(c)) || (s == -999) || (c == -999));
        }

        /// <summary>
        /// The z value is always zero; only the plane position is carried over.
        /// </summary>
        public Point3D AsPoint3D()
        {
            return new Point3D(x, y, 0.0000);
        }

        // set the position of the track point coordinates
        public void MoveTo(double _x, double _y)
        {
            x = _x; y = _y;
        }

        /// <summary>
        /// Two points are equal when their time stamps match, whatever their positions, because
        /// equality goes through CompareTo.
        /// </summary>
        public bool Equals(ShipTrackPoint pt1, ShipTrackPoint pt2)
        {
            return (this.Compare(pt1, pt2) == 0);
        }

        public int Compare(ShipTrackPoint pt1, ShipTrackPoint pt2)
        {
            return pt1.CompareTo(pt2);
        }

        /// <summary>
        /// Orders by the Julian day stamp t only, so sorting a track with this comparer puts its
        /// points in time order.
        /// </summary>
        public int CompareTo(ShipTrackPoint other)
        {
            // Check property to compare with
            if (this.t < other.t) 
            	return -1;
            else if (this.t > other.t) 
                return 1;
            else                    
                return 0;
        }

        /// <summary>
        /// Plain Euclidean distance in the x/y plane, with time ignored; for example, a point at
        /// (3, 4) is 5 from (0, 0).
        /// </summary>
        public double Distance(double x, double y)
        {
            double dx = this.x - x, dy = this.y - y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The tolerance is inclusive: the point at (3, 4) is close to (0, 0) with a tolerance of
        /// 5.
        /// </summary>
        public bool IsCloseTo(double x, double y, float tolerance)
        {
            return Distance(x, y) <= tolerance;
        }

        /// <summary>
        /// Each point takes 52 bytes: three doubles (t, x, y), one int (n) and six floats (s, c, h,
        /// d, o, p). UTC, Lng, Lat, GT and IsInterp are not written.
        /// </summary>
        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(t);
            writer.Write(x);
            writer.Write(y);

            writer.Write(n);
            writer.Write(s); writer.Write(c); writer.Write(h);
            writer.Write(d); writer.Write(o); writer.Write(p);
        }

        /// <summary>
        /// Must read in exactly the order WriteBinary writes. Fields that are not stored keep their
        /// constructor values, so after a read Lng and Lat are NaN, UTC is the default DateTime and
        /// IsInterp is false.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            t = reader.ReadDouble();
            x = reader.ReadDouble();
            y = reader.ReadDouble();

            n = reader.ReadInt32();
            s = reader.ReadSingle(); c = reader.ReadSingle(); h = reader.ReadSingle();
            d = reader.ReadSingle(); o = reader.ReadSingle(); p = reader.ReadSingle();
        }

        /// <summary>
        /// Hashes on t alone, in line with Equals, which also compares only t.
        /// </summary>
        public int GetHashCode(ShipTrackPoint pt)
        {
            return pt.t.GetHashCode();
        }

        public string GetInfo(string info)
        {
            string[] status = [
                "Under way using engine", "At anchor", "Not under command",                              // 0-2
                "Restricted maneuverability", "Constrained by her draught", "Moored", "Aground",         // 3-6
                "Engaged in fishing", "Under way sailing", "Status 9", "Status 10",                      // 7-10
                "Power-driven vessel towing astern", "Power-driven vessel pushing ahead or towing alongside", // 11-12
                "Status 13", "AIS-SART (active), MOB-AIS, EPIRB-AIS", "Undefined", "Unkown"];            // 13-16

            DateTime dateTime = UTC;

            // A status n from 0 to 15 is shown by its label from the array; any other value is
            // printed as the number.
            return
                  $"Track Point: {info}\n" +
                  $"Time: {dateTime:yyyy-MM-dd HH:mm:ss}\n" +
                  $"Julian days: {this.t}\n" +
                  $"Navigational status: {(n >= 0 && n < 16 ? status[n] : n.ToString())}\n" +
                  $"XY Coordinates: {this.x:F2}, {this.y:F2}\n" +
                  $"Speed: {this.s} m/s\n" +
                  $"Course: {this.c:F3} degrees\n" +
                  $"Heading: {this.h:F3} degrees\n" +
                  $"Draft: {this.d} m\n" +
                  $"Applied power factor: {this.p}\n" +
                  $"Interpolated: {(this.IsInterp ? "Yes" : "No")}\n";
        }

        public bool Validate()
        {
            var validator = new ShipTrackPointValidator();

            ValidationResult results = validator.Validate(this);

            if (results.IsValid == false)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(ShipTrackPoint)} - { failure.PropertyName } invalid. { failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class ShipTrackValidator : AbstractValidator<ShipTrack>
    {
        public ShipTrackValidator()
        {
        }
    }

    public class ShipTrack
    {
        /// <summary>
        /// IsActive uses the first and last entries as the time span, so the list is expected to be
        /// in time order.
        /// </summary>
        public List<ShipTrackPoint> track { get; set; }

        public ShipTrack()
        {
            track = [];
        }

        /// <summary>
        /// Needs at least two points, and both ends are inclusive: with points at 10:00 and 12:00,
        /// the track is active at 12:00 but not at 12:01.
        /// </summary>
        public bool IsActive(DateTime time) => track.Count >= 2 && track[0].UTC <= time && time <= track[^1].UTC;

        public void WriteBinary(BinaryWriter writer)
        {
            // The point count is written first, so ReadBinary knows how many points follow.
            writer.Write(track.Count);

            for (int i = 0; i < track.Count; ++i)
                track[i].WriteBinary(writer);
        }

        public void ReadBinary(BinaryReader reader)
        {
            int tcount = reader.ReadInt32();
            // Clearing first means the read replaces the track rather than appending to any points
            // already in it.
            track.Clear();
            for (int i = 0; i < tcount; ++i)
            {
                ShipTrackPoint pt = new ShipTrackPoint();
                pt.ReadBinary(reader);
                track.Add(pt);
            }
        }

        public int GetHashCode(ShipTrack trk)
        {
            // The hash is keyed on the first point's time stamp, with 0 used for a null or empty
            // track.
            double key = (trk.track != null && trk.track.Count > 0) ? trk.track[0].t : 0.0000;
            return key.GetHashCode();
        }

        public bool Validate()
        {
            var validator = new ShipTrackValidator();

            ValidationResult results = validator.Validate(this);

            if (results.IsValid == false)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(ShipTrack)} - { failure.PropertyName } invalid. { failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    // Validator for ShipTrackData
    public class ShipTrackDataValidator : AbstractValidator<ShipTrackData>
    {
        public ShipTrackDataValidator()
        {
        }
    }

    // MMSI with multiple ship tracks
    public class ShipTrackData
    {
        /// <summary>
        /// Not serialized, so only the MMSI and its tracks go into the JSON.
        /// </summary>
        [JsonIgnore]
        public ShipInfoData Ship { get; set; }

        public Int64 mmsi { get; set; }

        public List<ShipTrack> ship_tracks { get; set; }

        public ShipTrackData()
        {
            ship_tracks = [];
        }

        public bool Validate()
        {
            var validator = new ShipTrackDataValidator();

            ValidationResult results = validator.Validate(this);

            if (results.IsValid == false)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(ShipTrackData)} - { failure.PropertyName } invalid. { failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class ShipTrackFileValidator : AbstractValidator<ShipTrackFile>
    {
        public ShipTrackFileValidator()
        {
        }
    }

    public class ShipTrackFile
    {
        [JsonIgnore]
        public string name { get; set; }

        [JsonIgnore]
        public int utm_zone { get; set; }

        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonIgnore]
        public DateTime base_date { get; set; }

        [JsonIgnore]
        public float track_gap { get; set; }

        [JsonIgnore]
        public int show_vessel { get; set; }

        [JsonIgnore]
        public float show_past_days { get; set; }

        [JsonIgnore]
        public float show_future_days { get; set; }

        [JsonIgnore]
        public PenStyle past_line { get; set; }

        [JsonIgnore]
        public PenStyle future_line { get; set; }

        public List<ShipTrackData> all_ship_tracks { get; set; }

        /// <summary>
        /// The defaults give a 60 track gap and 365-day past and future display windows, and they
        /// set the future line to a dash style different from the past line's.
        /// </summary>
        public ShipTrackFile()
        {
            track_gap = 60;
            show_vessel = 0;
            show_past_days = 365;
            show_future_days = 365;
            past_line = new PenStyle();
            future_line = new PenStyle(); future_line.DashStyle = 1;
            all_ship_tracks = [];
        }

        /// <summary>
        /// Runs the parameterless constructor first for the display defaults, then sets the base
        /// date and UTM zone.
        /// </summary>
        public ShipTrackFile(DateTime baseDate, int utmZone) : this() 
            => (base_date, utm_zone) = (baseDate, utmZone);

        public bool Validate()
        {
            var validator = new ShipTrackFileValidator();

            ValidationResult results = validator.Validate(this);

            if (results.IsValid == false)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(ShipTrackFile)} - { failure.PropertyName } invalid. { failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
        
    }
}
