/*
 * Holds one cyclone's track points and prepares them for field computation. Process projects each
 * point to UTM, derives translation velocity from consecutive positions and times, and widens the
 * track's time span. Interpolate then gives a blended point for any time inside that span. The
 * Compute methods fill missing or forced point values through a caller-supplied estimator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;

namespace EVRALIX.EFDC
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.Mapping;
    using Newtonsoft.Json;

    public class CycloneTrack : Track<CycloneTrackPoint>
    {
        [Category("Properties"), Description("Basin")]
        [JsonProperty("basin")]
        public string? Basin { get; set; }

        public CycloneTrack()
        {
            this.Points = new List<CycloneTrackPoint>();
        }

        /// <summary>
        /// Tracks with fewer than two points are left unchanged. -999 marks a velocity not yet
        /// known. Each later point gets the displacement from its predecessor divided by the time
        /// gap.
        /// </summary>
        public override void Process(int utmZone)
        {
            if (Points == null || Points.Count < 2)
                return;

            Projection proj = new Projection();
            proj.Zone = utmZone;

            int count = Points.Count;
            List<CycloneTrackPoint> points = new List<CycloneTrackPoint>();

            for (int i = 0; i < count; i++)
            {
                var point = Points[i];
                point.Vx = -999f;
                point.Vy = -999f;

                double x = 0, y = 0;
                proj.Geo_2_UTM(point.Lon, point.Lat, ref x, ref y);
                point.X = x;
                point.Y = y;

                if (i > 0)
                {
                    var prev = Points[i - 1];
                    // Times are in days. For example, points 0.25 days apart give 21600 s, and 108
                    // km eastward then gives Vx = 108000 / 21600 = 5 UTM units per second.
                    double deltaT = 86400.0 * (point.Time - prev.Time);
                    double dx = point.X - prev.X;
                    double dy = point.Y - prev.Y;

                    if (Math.Abs(deltaT) >= 1.0e-9)
                    {
                        point.Vx = (float)(dx / deltaT);
                        point.Vy = (float)(dy / deltaT);
                    }
                }

                if (this.StartTime > point.Time) this.StartTime = point.Time;
                if (this.EndTime < point.Time) this.EndTime = point.Time;
            }

            // Fill in missing Vx/Vy in reverse
            for (int i = count - 2; i >= 0; i--)
            {
                var curr = Points[i];
                var next = Points[i + 1];
                // The first point, and any point whose time matched its predecessor's, takes the
                // next point's velocity. Consecutive gaps chain back from the nearest known value.
                if (curr.Vx <= -999.0f) curr.Vx = next.Vx;
                if (curr.Vy <= -999.0f) curr.Vy = next.Vy;
            }
        }

        /// <summary>
        /// Finds the first segment whose times bracket time and blends position, pressure, Vmax,
        /// Rmw and velocity linearly by the time fraction; equal times use 0.5. A time outside the
        /// first-to-last range, or fewer than two points, gives null.
        /// </summary>
        public override CycloneTrackPoint? Interpolate(double time)
        {
            CycloneTrackPoint? pt = null;
            int count = Points.Count;

            for (int i = 0; i < count - 1; i++)
            {
                if (time >= Points[i].Time && time <= Points[i + 1].Time)
                {
                    var t0 = Points[i];
                    var t1 = Points[i + 1];

                    double dt = t1.Time - t0.Time;
                    // Example: a segment from 10.0 to 10.25 with time 10.1 gives factor 0.4.
                    double factor = Math.Abs(dt) > 1e-9 ? (time - t0.Time) / dt : 0.5;

                    pt = new CycloneTrackPoint
                    {
                        Time = time,
                        Lon = t0.Lon + (t1.Lon - t0.Lon) * factor,
                        Lat = t0.Lat + (t1.Lat - t0.Lat) * factor,
                        X = t0.X + (t1.X - t0.X) * factor,
                        Y = t0.Y + (t1.Y - t0.Y) * factor,
                        Pc = (float)(t0.Pc + (t1.Pc - t0.Pc) * factor),
                        Vmax = (float)(t0.Vmax + (t1.Vmax - t0.Vmax) * factor),
                        Rmw = (float)(t0.Rmw + (t1.Rmw - t0.Rmw) * factor),
                        Vx = (float)(t0.Vx + (t1.Vx - t0.Vx) * factor),
                        Vy = (float)(t0.Vy + (t1.Vy - t0.Vy) * factor)
                    };

                    return pt;
                }
            }

            return pt; // Null if not found
        }

        /// <summary>
        /// This method and the next three replace a value only when it is not positive or is NaN,
        /// which covers the -999 default, or on every point when forced. A NaN from func leaves the
        /// old value.
        /// </summary>
        public void ComputePc(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var p in Points)
            {
                if ((p.Pc <= 0f || float.IsNaN(p.Pc)) || forced)
                {
                    float computed = func(p);
                    if (!float.IsNaN(computed))
                        p.Pc = computed;
                }
            }
        }

        public void ComputeVmax(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var p in Points)
            {
                if ((p.Vmax <= 0f || float.IsNaN(p.Vmax)) || forced)
                {
                    float computed = func(p);
                    if (!float.IsNaN(computed))
                        p.Vmax = computed;
                }
            }
        }

        // Radius of maximum wind (Rmw)
        public void ComputeRadius(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var p in Points)
            {
                if ((p.Rmw <= 0f || float.IsNaN(p.Rmw)) || forced)
                {
                    float computed = func(p);
                    if (!float.IsNaN(computed))
                        p.Rmw = computed;
                }
            }
        }

        // Holland B
        public void ComputeHollandB(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var p in Points)
            {
                if ((p.B <= 0f || float.IsNaN(p.B)) || forced)
                {
                    float computed = func(p);
                    if (!float.IsNaN(computed))
                        p.B = computed;
                }
            }
        }

        // Override ToString for better display in lists
        public override string ToString()
        {
            return $"{this.ID} - {this.Name}";
        }
    }
}
