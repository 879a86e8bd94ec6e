/*
 * Represents one timestamped vessel position with motion and status values. It is written to JSON
 * inline with only the short-named fields (t, x, y, d, o, n, s, c, h, p), while UTC, Lng, Lat, GT
 * and IsInterp are left out. Points order, compare and hash by t alone, so two points at the same
 * time count as equal wherever they are. Positions start as NaN and motion values as -999, and the
 * validity checks treat both as absent.
 */
using static EVRALIX.Common.CustomAttributes;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.EFDC
{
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
        public float GT { internal get; set; }
        [JsonIgnore]
        public bool IsInterp { internal get; set; }

        [FormatPrecision("F5")]
        public double t { get; set; } // Julian days
        [FormatPrecision("F5")]
        public double x { get; set; } // meters
        [FormatPrecision("F5")]
        public double y { get; set; } // meters
        public float d { get; set; } // draft
        public float o { get; set; } // power on/off
        public int n { get; set; } = 15; // navigational status (https://en.wikipedia.org/wiki/Automatic_identification_system)
        [FormatPrecision("F6")]
        public float s { get; set; } = -999f; // m/s
        [FormatPrecision("F5")]
        public float c { get; set; } = -999f; // degrees
        [FormatPrecision("F5")]
        public float h { get; set; } = -999f; // degrees
        /// <summary>
        /// Default factor 0.35, shown as the applied power factor in GetInfo.
        /// </summary>
        public float p { get; set; } = 0.35f;

        /// <summary>
        /// Coordinates start as NaN, so a new point counts as invalid until it is moved or loaded.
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
        /// A coordinate of NaN or -999 marks the position as missing.
        /// </summary>
        public bool IsInvalid() => double.IsNaN(x) || double.IsNaN(y) || x == -999d || y == -999d;
        /// <summary>
        /// Only speed and course are checked; heading can still be -999 on a point that is not
        /// missing.
        /// </summary>
        public bool IsMissing() => double.IsNaN(s) || double.IsNaN(c) || s == -999f || c == -999f;
        public Point3D AsPoint3D() { return new Point3D(x, y, 0); }
        public void MoveTo(double _x, double _y) { x = _x; y = _y; }
        /// <summary>
        /// Equality depends on time only, so points at the same t but different positions are
        /// equal.
        /// </summary>
        public bool Equals(ShipTrackPoint pt1, ShipTrackPoint pt2) { return Compare(pt1, pt2) == 0; }
        public int Compare(ShipTrackPoint pt1, ShipTrackPoint pt2) { return pt1.CompareTo(pt2); }
        public int CompareTo(ShipTrackPoint other)
        {
            // A NaN t fails both tests and compares equal to any point.
            if (t < other.t) { return -1; }
            else if (t > other.t) { return 1; }
            return 0;
        }
        public double Distance(double x, double y)
        {
            double dx = this.x - x;
            double dy = this.y - y;
            // Plain Euclidean distance, in the same units as x and y.
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public bool IsCloseTo(double x, double y, float tolerance)
        {
            // Inclusive: a point exactly at tolerance counts as close.
            return Distance(x, y) <= tolerance;
        }

        public void WriteBinary(BinaryWriter writer)
        {
            // This order defines the record layout: three doubles, one int, then six floats, which
            // is 52 bytes per point.
            writer.Write(t);
            writer.Write(x);
            writer.Write(y);
            writer.Write(n);
            writer.Write(s);
            writer.Write(c);
            writer.Write(h);
            writer.Write(d);
            writer.Write(o);
            writer.Write(p);
        }

        public void ReadBinary(BinaryReader reader)
        {
            // Fields must be read in the same order they are written; UTC, Lng and Lat are not
            // stored, so they keep their defaults after reading.
            t = reader.ReadDouble();
            x = reader.ReadDouble();
            y = reader.ReadDouble();
            n = reader.ReadInt32();
            s = reader.ReadSingle();
            c = reader.ReadSingle();
            h = reader.ReadSingle();
            d = reader.ReadSingle();
            o = reader.ReadSingle();
            p = reader.ReadSingle();
        }

        /// <summary>
        /// Hashing by t alone matches Equals, which also uses only t.
        /// </summary>
        public int GetHashCode(ShipTrackPoint pt) { return pt.t.GetHashCode(); }

        public string GetInfo(string info)
        {
            string[] status = new string[] {
                    "Under way using engine", "At anchor", "Not under command", "Restricted maneuverability",
                    "Constrained by her draught", "Moored", "Aground", "Engaged in fishing", "Under way sailing",
                    "Status 9", "Status 10", "Power-driven vessel towing astern",
                    "Power-driven vessel pushing ahead or towing alongside", "Status 13",
                    "AIS-SART (active), MOB-AIS, EPIRB-AIS", "Undefined", "Unkown"
                };
            // The info text fills the heading slot {11}; an n from 0 to 15 selects a status label,
            // and any other value is printed as a number.
            return string.Format("Track Point: {11}\nTime: {0:yyyy-MM-dd HH:mm:ss}\nJulian days: {1}\nNavigational status: {10}\nXY Coordinates: {2:F2}, {3:F2}\nSpeed: {4} m/s\nCourse: {5:F3} degrees\nHeading: {6:F3} degrees\nDraft: {7} m\nApplied power factor: {8}\nInterpolated: {9}\n",
                UTC, t, x, y, s, c, h, d, p, IsInterp ? "Yes" : "No", (n >=0 && n < 16) ? status[n] : n.ToString(), info);
        }
    }
}
