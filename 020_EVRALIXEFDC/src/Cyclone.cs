using EVRALIX.Data.Converters;
using EVRALIX.EFDC.Modules.IO.Cyclone;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Parameters = EVRALIX.Common.Enums.Parameters;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
#pragma warning disable CS1591
    /// <summary>
    /// Represents a track point of a cyclone
    /// </summary>
    public class CycloneTrackPoint
    {
        /// <summary>
        /// Gets or sets the time
        /// </summary>
        [Category("Properties"), Description("Time"), JsonProperty("time")]
        public double Time { get; set; }

        /// <summary>
        /// Gets or sets the longitude
        /// </summary>
        [Category("Properties"), Description("Lon"), JsonProperty("lon")]
        public double Lon { get; set; } = -999.0;

        /// <summary>
        /// Gets or sets the latitude
        /// </summary>
        [Category("Properties"), Description("Lat"), JsonProperty("lat")]
        public double Lat { get; set; } = -999.0;

        /// <summary>
        /// Gets or sets the x-value
        /// </summary>
        [Category("Properties"), Description("X"), JsonProperty("x")]
        public double X { get; set; } = -999.0;

        /// <summary>
        /// Gets or sets the y-value
        /// </summary>
        [Category("Properties"), Description("Y"), JsonProperty("y")]
        public double Y { get; set; } = -999.0;

        /// <summary>
        /// Gets or sets the center pressure
        /// </summary>
        [Category("Properties"), Description("Pc"), JsonProperty("pc")]
        public float Pc { get; set; } = -999f;

        /// <summary>
        /// Gets or sets the maximum velocity
        /// </summary>
        [Category("Properties"), Description("Vmax"), JsonProperty("vmax")]
        public float Vmax { get; set; } = -999f;

        /// <summary>
        /// Gets or sets the radius of maximum wind
        /// </summary>
        [Category("Properties"), Description("Rmw"), JsonProperty("rmw")]
        public float Rmw { get; set; } = -999f;

        /// <summary>
        /// Gets or sets the cyclone speed in xi
        /// </summary>
        [Category("Properties"), Description("Vx"), JsonProperty("vx")]
        public float Vx { get; set; } = -999f;

        /// <summary>
        /// Gets or sets the cyclone speed in eta
        /// </summary>
        [Category("Properties"), Description("Vy"), JsonProperty("vy")]
        public float Vy { get; set; } = -999f;

        /// <summary>
        /// Gets or sets the holland B parameter
        /// </summary>
        [Category("Properties"), Description("B"), JsonProperty("b")]
        public float B { get; set; } = 2.5f;

        /// <summary>
        /// Gets the cyclone movement amplitude
        /// </summary>
        [JsonIgnore]
        public double Vfm => (Vx > -999.0 && Vy > -999.0) ? Math.Sqrt((Vx * Vx) + (Vy * Vy)) : double.NaN;

        /// <summary>
        /// Gets the cyclone movement angle
        /// </summary>
        [JsonIgnore]
        public double Vfa => (Vx > -999.0 && Vy > -999.0) ? (90.0 - (Math.Atan2(Vy, Vx) * 180.0 / Math.PI) + 360.0) % 360.0 : double.NaN;

        /// <summary>
        /// Initializes a new instance of the <see cref="CycloneTrackPoint"/> class
        /// </summary>
        public CycloneTrackPoint()
        { }
    }

    /// <summary>
    /// Represents the cyclone track
    /// </summary>
    public class CycloneTrack
    {
        /// <summary>
        /// Gets or sets the type name
        /// </summary>
        [Category("Properties"), Description("ID"), JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the cyclone name
        /// </summary>
        [Category("Properties"), Description("Name"), JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the start time
        /// </summary>
        [Category("Properties"), Description("StartTime"), JsonProperty("start")]
        public double StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time
        /// </summary>
        [Category("Properties"), Description("EndTime"), JsonProperty("end")]
        public double EndTime { get; set; }

        /// <summary>
        /// Gets or sets the cyclone track points
        /// </summary>
        [Category("Properties"), Description("Points"), JsonProperty("points")]
        public List<CycloneTrackPoint> Points { get; set; }

        /// <summary>
        /// Gets or sets the basin
        /// </summary>
        [Category("Properties"), Description("Basin"), JsonProperty("basin")]
        public string Basin { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CycloneTrack"/> class
        /// </summary>
        public CycloneTrack()
        {
            Points = new List<CycloneTrackPoint>();
        }

        /// <summary>
        /// Add a track point
        /// </summary>
        /// <param name="point"></param>
        public void Add(CycloneTrackPoint point)
        {
            // Points are appended without sorting. Interpolate and Process both assume ascending
            // time order.
            Points.Add(point);
            int count = Points.Count;
            if (count > 0)
            {
                if (StartTime < Points[0].Time) StartTime = Points[0].Time;
                if (EndTime < Points[count - 1].Time) EndTime = Points[count - 1].Time;
            }
        }

        /// <summary>
        /// Process the track
        /// </summary>
        /// <param name="prj"></param>
        public void Process(Common.Mapping.Projection prj)
        {
            // With fewer than two points nothing is projected. X and Y keep -999, and StartTime
            // and EndTime are left as they are.
            if (Points == null || Points.Count < 2) return;

            double x;
            double y;
            double dt;
            double dx;
            double dy;

            int cnt = Points.Count;
            var list = new List<CycloneTrackPoint>();

            for (int i = 0; i < cnt; i++)
            {
                CycloneTrackPoint tc2 = Points[i];
                // The velocities are reset to the sentinel so the backward pass below can tell
                // which points got no velocity here. That means the first point and any point with
                // a zero time step.
                tc2.Vx = -999.0f;
                tc2.Vy = -999.0f;

                Common.Mapping.Projection.FromGeo(prj, tc2.Lon, tc2.Lat, out x, out y);
                tc2.X = x;
                tc2.Y = y;

                if (i > 0)
                {
                    CycloneTrackPoint tc1 = Points[i - 1];
                    // Track times are in days, so Vx and Vy come out in projected units per
                    // second. For example, 0.25 days and 36 km apart in x gives dt = 21600 s and
                    // Vx ≈ 1.67 m/s.
                    dt = 86400.0 * (tc2.Time - tc1.Time);
                    dx = tc2.X - tc1.X;
                    dy = tc2.Y - tc1.Y;
                    if (Math.Abs(dt) >= 1E-9)
                    {
                        // Each velocity is a backward difference and is stored on the later point
                        // of the pair.
                        tc2.Vx = (float)(dx / dt);
                        tc2.Vy = (float)(dy / dt);
                    }
                }

                // The start and end times only widen toward the point times here; they never
                // shrink.
                if (StartTime > tc2.Time) StartTime = tc2.Time;
                if (EndTime < tc2.Time) EndTime = tc2.Time;
            }

            // Walking backward lets each run of sentinels take the first valid velocity after it,
            // so the first point copies the second. If the last point has no velocity, it and the
            // run before it stay at -999.
            for (int i = cnt - 2; i >= 0; i--)
            {
                CycloneTrackPoint tc1 = Points[i];
                CycloneTrackPoint tc2 = Points[i + 1];
                if (tc1.Vx <= -999.0f) tc1.Vx = tc2.Vx;
                if (tc1.Vy <= -999.0f) tc1.Vy = tc2.Vy;
            }
        }

        /// <summary>
        /// Interpolate a track point
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public CycloneTrackPoint Interpolate(double time)
        {
            // Only consecutive pairs are searched, and the first pair that contains the time wins.
            // A time before the first point or after the last returns null, and the field methods
            // then skip that track.
            int cnt = Points.Count;
            for (int i = 0; i < cnt - 1; i++)
            {
                if (time >= Points[i].Time && time <= Points[i + 1].Time)
                {
                    var tc1 = Points[i];
                    var tc2 = Points[i + 1];

                    double dt = tc2.Time - tc1.Time;
                    // Equal times give w = 0.5, the average of the two points. For example, time
                    // 1.5 between 1.0 and 2.0 also gives w = 0.5.
                    double w = Math.Abs(dt) > 1E-9 ? (time - tc1.Time) / dt : 0.5;

                    var tc = new CycloneTrackPoint();
                    tc.Time = time;
                    tc.Lon = tc1.Lon + (tc2.Lon - tc1.Lon) * w;
                    tc.Lat = tc1.Lat + (tc2.Lat - tc1.Lat) * w;
                    tc.X = tc1.X + (tc2.X - tc1.X) * w;
                    tc.Y = tc1.Y + (tc2.Y - tc1.Y) * w;
                    // B is not interpolated, so the returned point keeps the default B of 2.5.
                    // CycloneWindField copies that 2.5 into m_coeffB for every model.
                    tc.Pc = (float)(tc1.Pc + (tc2.Pc - tc1.Pc) * w);
                    tc.Vmax = (float)(tc1.Vmax + (tc2.Vmax - tc1.Vmax) * w);
                    tc.Rmw = (float)(tc1.Rmw + (tc2.Rmw - tc1.Rmw) * w);
                    // This blends whatever Vx and Vy hold. Process has to have filled them, or the
                    // -999 sentinel gets mixed into the translation velocity.
                    tc.Vx = (float)(tc1.Vx + (tc2.Vx - tc1.Vx) * w);
                    tc.Vy = (float)(tc1.Vy + (tc2.Vy - tc1.Vy) * w);
                    return tc;
                }
            }

            return null;
        }

        /// <summary>
        /// Compute Pc
        /// </summary>
        /// <param name="func"></param>
        /// <param name="forced"></param>
        public void ComputePc(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var pt in Points)
            {
                // Any value at or below zero counts as missing, which includes the -999 default,
                // and so does NaN. Forced recomputes every point, and a NaN result leaves the old
                // value in place.
                if (pt.Pc <= 0f || float.IsNaN(pt.Pc) || forced)
                {
                    float v = func(pt);
                    if (!float.IsNaN(v)) pt.Pc = v;
                }
            }
        }

        /// <summary>
        /// Compute Vmax
        /// </summary>
        /// <param name="func"></param>
        /// <param name="forced"></param>
        public void ComputeVmax(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var pt in Points)
            {
                if (pt.Vmax <= 0f || float.IsNaN(pt.Vmax) || forced)
                {
                    float v = func(pt);
                    if (!float.IsNaN(v)) pt.Vmax = v;
                }
            }
        }

        /// <summary>
        /// Compute Rmw
        /// </summary>
        /// <param name="func"></param>
        /// <param name="forced"></param>
        public void ComputeRadius(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var pt in Points)
            {
                if (pt.Rmw <= 0f || float.IsNaN(pt.Rmw) || forced)
                {
                    float v = func(pt);
                    if (!float.IsNaN(v)) pt.Rmw = v;
                }
            }
        }

        /// <summary>
        /// Compute B
        /// </summary>
        /// <param name="func"></param>
        /// <param name="forced"></param>
        public void ComputeHollandB(Func<CycloneTrackPoint, float> func, bool forced)
        {
            foreach (var pt in Points)
            {
                // B defaults to 2.5, so unless forced, func is applied only where B was set to
                // zero, a negative number or NaN.
                if (pt.B <= 0f || float.IsNaN(pt.B) || forced)
                {
                    float v = func(pt);
                    if (!float.IsNaN(v)) pt.B = v;
                }
            }
        }

        /// <summary>
        /// Gets the string representation of this parameter
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format("{0} - {1}", ID, Name);
        }
    }

    /// <summary>
    /// Represents a cyclone module
    /// </summary>
    public class CycloneModule
    {
        /// <summary>
        /// Gets or sets the model instance
        /// </summary>
        [Category("Properties"), Description("Model"), JsonIgnore]
        public Model Model { get; set; }

        /// <summary>
        /// Gets or sets the base date
        /// </summary>
        [Category("Properties"), Description("BaseDate"), JsonProperty("base_date"), JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime BaseDate { get; set; }

        /// <summary>
        /// Gets or sets the cyclone tracks
        /// </summary>
        [Category("Properties"), Description("Tracks"), JsonProperty("tracks")]
        public List<CycloneTrack> Tracks { get; set; }

        /// <summary>
        /// Gets or sets the Km coefficient
        /// </summary>
        [JsonIgnore] public float Km { get; set; } = 0.7f;

        /// <summary>
        /// Gets or sets the Kf coefficient
        /// </summary>
        [JsonIgnore] public float Kf { get; set; } = 0.5f;

        /// <summary>
        /// Gets or sets the Cswp coefficient
        /// </summary>
        [JsonIgnore] public float Cswp { get; set; } = 0.88f;

        /// <summary>
        /// Gets or sets the number of ramp times
        /// </summary>
        [JsonIgnore] public float Nramps { get; set; } = 9f;

        /// <summary>
        /// Gets the compute cycle times
        /// </summary>
        [JsonIgnore]
        public double[] Times => m_times;

        /// <summary>
        /// Inflow angle as a function of the radial distance
        /// </summary>
        [JsonIgnore] public Func<double, double> inflow_angle;

        protected double m_Rmw;

        protected double m_delP;

        protected double m_Vfm;

        protected double m_Vfa;

        protected double m_coeffB;

        protected double m_fcor;

        protected double m_sgn;

        protected double m_rad2deg;

        protected double m_deg2rad;

        protected double m_maxWind;

        protected double m_VmaxGl;

        protected double m_R1;

        protected double m_R2;

        protected double m_X1;

        protected double m_X2;

        protected double m_A;

        protected double m_n;

        protected bool m_over_land;

        protected double[] m_times;

        private List<EVRALIX.EFDC.Modules.IO.IModuleFile> _files = null; // cache

        /// <summary>
        /// Gets the file references
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<EVRALIX.EFDC.Modules.IO.IModuleFile> Files
        {
            // The file list is built on first access and then reused.
            get { return _files ?? (_files = CreateFiles()); }
        }

        private List<EVRALIX.EFDC.Modules.IO.IModuleFile> CreateFiles()
        {
            var files = new List<EVRALIX.EFDC.Modules.IO.IModuleFile>();
            files.Add(new CycloneFile(this, Model));
            return files;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CycloneModule"/> class
        /// </summary>
        public CycloneModule(Model model)
        {
            Tracks = new List<CycloneTrack>();
            Model = model;
            m_rad2deg = 180.0 / Math.PI;
            m_deg2rad = Math.PI / 180.0;
        }

        /// <summary>
        /// Process the tracks
        /// </summary>
        /// <param name="prj"></param>
        public void ProcessTracks(Common.Mapping.Projection prj)
        {
            if (Tracks == null || Tracks.Count == 0) return;
            foreach (var track in Tracks)
            {
                track.Process(prj);
            }
        }

        /// <summary>
        /// Set the pressure field
        /// </summary>
        /// <param name="time"></param>
        /// <param name="values"></param>
        public void CyclonePressureField(double time, ref float[] values)
        {
            // Option 0 turns the cyclone off, and 1 to 4 pick the model. Any other value leaves
            // the array untouched.
            var hc = Model.HydroModule.ControlData.WindDrag.TropicalCyclone;
            if (Tracks == null || Tracks.Count == 0 || hc.Option == 0) return;

            var Lc = Model.Grid.LC;
            for (int ns = 0; ns < Tracks.Count; ns++)
            {
                // The Holland pressure profile reads m_Rmw, m_delP and m_coeffB, which are loaded
                // here from the track point of this track before the parameter step runs.
                var pt = Tracks[ns].Interpolate(time);
                if (pt != null)
                {
                    m_delP = hc.AtmosphericPressure - pt.Pc;
                    m_Rmw = pt.Rmw;
                    m_coeffB = pt.B;
                    m_Vfm = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);

                    switch (hc.Option)
                    {
                        case 1:
                            ParameterHolland1980(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                PressureHolland1980(pt, cell, ref values[i]);
                            }
                            break;

                        case 2:
                            ParameterHubbert1991(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                PressureHubbert1991(pt, cell, ref values[i]);
                            }
                            break;

                        case 3:
                            ParameterMcConochie2004(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                PressureMcConochie2004(pt, cell, ref values[i]);
                            }
                            break;

                        case 4:
                            ParameterWilloughby2006(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                PressureWilloughby2006(pt, cell, ref values[i]);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Set the pressure field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="value"></param>
        /// <param name="cell"></param>
        public void PressureHolland1980(CycloneTrackPoint pt, Cell cell, ref float value)
        {
            // COMMENT:  Equation -  Holland 1980 MWR v108 p1212 Equation (2.3)
            //      P = Pc + (Pn-Pc) * exp( - (Rm/r)^CPmod)

            //P = Pc + (Patm-Pc) * exp( -(Rm/r)^B)
            double xd = cell.Xc - pt.X;
            double yd = cell.Yc - pt.Y;
            // Projected distances are in metres and are turned into km here, which is the unit Rmw
            // is used in.
            double rd = Math.Sqrt(xd * xd + yd * yd) / 1000.0;
            // At the centre Rmw/0 is infinite and exp(-inf) is 0, so the value becomes Pc. At rd =
            // Rmw, cc = 1: for Pc = 950 and delP = 63 this gives ≈ 973.2.
            double cc = Math.Pow(m_Rmw / rd, m_coeffB);
            float value2 = (float)(pt.Pc + m_delP * Math.Exp(-cc));
            // Inside the radius of maximum wind the storm value always replaces the cell value.
            // Outside it, the storm value is kept only if it is lower, so the deeper pressure wins
            // where storms overlap. The array must already hold a background field before this
            // runs.
            if (rd < m_Rmw || value > value2) value = value2;
        }

        /// <summary>
        /// Set the pressure field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="value"></param>
        /// <param name="cell"></param>
        public void PressureHubbert1991(CycloneTrackPoint pt, Cell cell, ref float value)
        {
            // All four models share the Holland pressure profile and differ only in the parameters
            // left in the fields.
            PressureHolland1980(pt, cell, ref value);
        }

        /// <summary>
        /// Set the pressure field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="value"></param>
        /// <param name="cell"></param>
        public void PressureMcConochie2004(CycloneTrackPoint pt, Cell cell, ref float value)
        {
            PressureHolland1980(pt, cell, ref value);
        }

        /// <summary>
        /// Set the pressure field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="value"></param>
        /// <param name="cell"></param>
        public void PressureWilloughby2006(CycloneTrackPoint pt, Cell cell, ref float value)
        {
            PressureHolland1980(pt, cell, ref value);
        }

        /// <summary>
        /// Get cycle times
        /// </summary>
        public double[] GetTimes()
        {
            // The result is cached after the first non-null result, so later track edits do not
            // change it.
            if (m_times != null) return m_times;

            double dtmin = double.MaxValue;
            double dtmax = double.MinValue;
            foreach (var track in Tracks)
            {
                if (dtmin > track.StartTime) dtmin = track.StartTime;
                if (dtmax < track.EndTime) dtmax = track.EndTime;
            }

            if (dtmin == double.MaxValue || dtmax == double.MinValue)
            {
                m_times = null;
                return m_times;
            }

            // The steps are one hour apart. For example, a span of 10.0 to 12.5 days gives N = 60,
            // and the last step, 10 + 59/24 ≈ 12.458, is raised to 12.5.
            int N = Math.Max(1, (int)((dtmax - dtmin) * 24.0));
            m_times = new double[N];

            for (int i = 0; i < N; i++)
            {
                m_times[i] = dtmin + i / 24.0f;
            }
            if (m_times[N - 1] < dtmax) m_times[N - 1] = dtmax;

            return m_times;
        }

        /// <summary>
        /// Set the wind field
        /// </summary>
        /// <param name="time"></param>
        /// <param name="values"></param>
        public void CycloneWindField(double time, ref float[][] values)
        {
            var hc = Model.HydroModule.ControlData.WindDrag.TropicalCyclone;
            if (Tracks == null || Tracks.Count == 0 || hc.Option == 0) return;

            var Lc = Model.Grid.LC;
            double RRR = 7.2921159e-5f; // angular velocity of rotation of earth
            // Every track covering the time overwrites each cell's wind, so the last such track
            // decides the final value.
            for (int ns = 0; ns < Tracks.Count; ns++)
            {
                var pt = Tracks[ns].Interpolate(time);
                if (pt != null)
                {
                    // The sign is +1 in the northern hemisphere, -1 in the southern and 0 exactly
                    // on the equator, where the turn from the radial direction vanishes.
                    m_sgn = Math.Sign(pt.Lat);
                    // This is the Coriolis parameter. For example, at latitude 20 it is 2 *
                    // 7.292e-5 * 0.342 ≈ 4.99e-5 per second.
                    m_fcor = 2 * RRR * Math.Sin(m_deg2rad * pt.Lat);
                    m_delP = hc.AtmosphericPressure - pt.Pc;
                    m_Rmw = pt.Rmw;
                    m_coeffB = pt.B;
                    m_Vfm = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);
                    // This angle is in radians, counter-clockwise from +x. CycloneTrackPoint.Vfa
                    // instead gives degrees clockwise from +y.
                    m_Vfa = Math.Atan2(pt.Vy, pt.Vx);

                    switch (hc.Option)
                    {
                        case 1:
                            // The parameter step runs after the fields above so it can override B,
                            // delP and Rmw for this model.
                            ParameterHolland1980(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                WindHolland1980(pt, cell, ref values[0][i], ref values[1][i]);
                            }
                            break;

                        case 2:
                            ParameterHubbert1991(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                WindHubbert1991(pt, cell, ref values[0][i], ref values[1][i]);
                            }
                            break;

                        case 3:
                            ParameterMcConochie2004(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                WindMcConochie2004(pt, cell, ref values[0][i], ref values[1][i]);
                            }
                            break;

                        case 4:
                            ParameterWilloughby2006(pt);
                            for (int i = 0; i < Lc; i++)
                            {
                                var cell = Model.Grid.Cells[i];
                                WindWilloughby2006(pt, cell, ref values[0][i], ref values[1][i]);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Set the wind field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="cell"></param>
        /// <param name="xvalue"></param>
        /// <param name="yvalue"></param>
        public void WindHolland1980(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
        {
            // VM = SQRT[B/RHO * (Pn - Pc) * exp(-(Rm/R)^B)] - 1/2*R*F
            // See equation (2.1) in Holland 1980
            var xd = cell.Xc - pt.X;
            var yd = cell.Yc - pt.Y;
            var rd = Math.Sqrt(xd * xd + yd * yd) / 1000.0;
            var th = Math.Atan2(yd, xd);

            double v = 0.0;
            // At the centre v stays 0, which avoids dividing Rmw by zero.
            if (rd > 0.0)
            {
                var cc = Math.Pow(m_Rmw / rd, m_coeffB);
                // The radius goes back to metres here. For example, 50 km with f = 5e-5 gives 1.25
                // m/s.
                var force = (1000.0 * rd * Math.Abs(m_fcor)) / 2.0;
                var omod = (100.0 * m_coeffB * m_delP) / Model.HydroModule.ControlData.WindDrag.TropicalCyclone.AirDensity * cc * Math.Exp(-cc) + force * force;
                v = Math.Sqrt(omod) - force;
            }

            var u = 0.792 * v;
            // Vmax has to be positive for this ratio to scale the translation speed.
            var coef = Math.Abs(u) / pt.Vmax;
            // The radial direction is turned 90 degrees counter-clockwise in the north and
            // clockwise in the south, so the wind circulates around the centre in the opposite
            // sense in each hemisphere.
            var angle = (m_sgn * Math.PI) / 2.0 + th;
            var uxn = u * Math.Cos(angle) + (coef * pt.Vx);
            var vyn = u * Math.Sin(angle) + (coef * pt.Vy);

            xvalue = (float)uxn;
            yvalue = (float)vyn;
        }

        /// <summary>
        /// Set the wind field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="cell"></param>
        /// <param name="xvalue"></param>
        /// <param name="yvalue"></param>
        public void WindHubbert1991(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
        {
            // Adds in inflow_angle and Vfm (VF)

            var xd = cell.Xc - pt.X;
            var yd = cell.Yc - pt.Y;
            var rd = Math.Sqrt(xd * xd + yd * yd) / 1000.0; // Radial distance from cyclone center
            var th = m_rad2deg * Math.Atan2(yd, xd); // Radial angle from cyclone center (in degrees)

            double v = 0.0;
            var hc = Model.HydroModule.ControlData.WindDrag.TropicalCyclone;
            if (rd > 0.0)
            {
                var cc = Math.Pow(m_Rmw / rd, m_coeffB);
                var force = (1000.0 * rd * Math.Abs(m_fcor)) / 2.0;
                var omod = (100.0 * m_coeffB * m_delP) / hc.AirDensity * cc * Math.Exp(-cc) + force * force;
                v = Math.Sqrt(omod) - force;
            }

            // Here the raw distance in km is passed. McConochie and Willoughby pass rd/Rmw
            // instead, while the Hubbert function is constant.
            var alpha = inflow_angle(rd); // Calculate inflow angle as function of radial distance

            var angle = m_deg2rad * (m_sgn * (90.0 + alpha) + th); // BETA

            var angle_cos = Math.Cos(Math.PI - m_Vfa + m_sgn * m_deg2rad * hc.MaxAngle);
            var u = 0.7 * v + angle_cos * m_Vfm; // Sum of gradient wind and angle-adjusted translation speed to yield wind speed
            u = 1.069 * u;

            var uxn = u * Math.Cos(angle);
            var vyn = u * Math.Sin(angle);

            xvalue = (float)uxn;
            yvalue = (float)vyn;
        }

        /// <summary>
        /// Set the wind field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="cell"></param>
        /// <param name="xvalue"></param>
        /// <param name="yvalue"></param>
        public void WindMcConochie2004(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
        {
            var xd = cell.Xc - pt.X;
            var yd = cell.Yc - pt.Y;
            var rd = Math.Sqrt(xd * xd + yd * yd) / 1000.0;
            var th = m_rad2deg * Math.Atan2(yd, xd);

            var uu = 0.0;

            double v = 0.0;
            var hc = Model.HydroModule.ControlData.WindDrag.TropicalCyclone;
            if (rd > 0.0)
            {
                var cc = Math.Pow(m_Rmw / rd, m_coeffB);
                var force = (1000.0 * rd * Math.Abs(m_fcor)) / 2.0;
                var omod = (100.0 * m_coeffB * m_delP) / hc.AirDensity * cc * Math.Exp(-cc) + force * force;
                v = Math.Sqrt(omod) - force;
            }
            var alpha = inflow_angle(rd / m_Rmw);
            var theta = 90.0 - m_Vfa * 180.0 / Math.PI + hc.MaxAngle;

            var angle = m_deg2rad * (m_sgn * (90.0 + alpha) + th);
            // Dividing v by its absolute value reduces to the sign of v. The cosine term lies
            // between -1 and 1, so the factor ranges from 0 to 1.
            var FF10 = 0.5 * (1.0 + Math.Cos(Math.PI / 2.0 - m_Vfa + m_sgn * m_deg2rad * hc.MaxAngle)) * (v != 0.0 ? v / Math.Abs(v) : 0.0); // J in Equation 15
            var uu2 = v + FF10 * m_Vfm;
            // The reduction factor is continuous in Vmax. It is 0.770 at 19.5, 0.660 at 45, and
            // 0.77 - 0.00431 * 10.5 ≈ 0.725 at 30.
            var CE = 0.66;
            if (pt.Vmax < 6.0) CE = 0.81;
            else if (pt.Vmax < 19.5) CE = 0.81 - 0.00296 * (pt.Vmax - 6f);
            else if (pt.Vmax < 45.0) CE = 0.77 - 0.00431 * (pt.Vmax - 19.5);
            //  0.81   if 0 < Vg <   6ms
            //  0.81 - 0.00296(Vg-6) if   6 < Vg <    19.5 ms
            //  0.77 - 0.00431(Vg-19.5) if 19.5 < Vg <=  45 ms
            //  0.66   for the rest of Vmax

            uu = 1.069 * CE * uu2;
            var uxn = (float)(uu * Math.Cos(angle));
            var vyn = (float)(uu * Math.Sin(angle));

            xvalue = uxn;
            yvalue = vyn;
        }

        /// <summary>
        /// Set the wind field
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="cell"></param>
        /// <param name="xvalue"></param>
        /// <param name="yvalue"></param>
        public void WindWilloughby2006(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
        {
            var xd = cell.Xc - pt.X;
            var yd = cell.Yc - pt.Y;
            var rd = Math.Sqrt(xd * xd + yd * yd) / 1000.0;
            var th = m_rad2deg * Math.Atan2(yd, xd);

            double speed1 = m_VmaxGl * Math.Pow(rd / m_Rmw, m_n);
            double speed2 = m_VmaxGl * ((1.0 - m_A) * Math.Exp((m_Rmw - rd) / m_X1) + m_A * Math.Exp((m_Rmw - rd) / m_X2));

            double v = 0.0;
            if (rd < m_R1)
            {
                v = speed1;
            }
            else if (rd > m_R2)
            {
                v = speed2;
            }
            else
            {
                // xi runs from 0 at R1 to 1 at R2 across the blend zone between the inner and
                // outer profiles.
                var xi = (rd - m_R1) / (m_R2 - m_R1);
                var psi = WeightingFunc(xi);
                v = speed1 * (1.0 - psi) + speed2 * psi;
            }
            if (v < 0.0) v = 0.0;

            // Rough version of Masters (2011)
            var vland = 0.9;
            // The surface factor falls linearly from 0.9 at 100 km to 0.75 at 700 km. For example,
            // at 400 km it is 0.9 - 300 * 0.00025 = 0.825.
            if (rd >= 700.0)
            {
                // Masters (2011), Eq. 28, Table 1
                vland = 0.75;
            }
            else if (rd > 100.0)
            {
                // Masters (2011), Eq. 29, Table 1
                vland = 0.9 - (rd - 100.0) * 0.00025;
            }
            // Over land the factor drops further, to 0.72 inside 100 km.
            if (m_over_land) vland = vland * 0.8;
            var uu = v * vland;

            var alpha = inflow_angle(rd / m_Rmw);
            if (m_over_land) alpha += 20.0;
            var angle = m_deg2rad * (m_sgn * (90.0 + alpha) + th);

            // This weight is 0 at the centre, peaks at 0.5 when rd = Rmw, and decays outward. For
            // example, Rmw = 30 and rd = 90 give 2700/9000 = 0.3.
            var uu2 = m_Rmw * rd / (m_Rmw * m_Rmw + rd * rd);
            var uxn = (float)(uu * Math.Cos(angle) + uu2 * pt.Vx);
            var vyn = (float)(uu * Math.Sin(angle) + uu2 * pt.Vy);

            xvalue = uxn;
            yvalue = vyn;
        }

        /// <summary>
        /// Parameterize the Holland 1980 model
        /// </summary>
        /// <param name="pt"></param>
        public void ParameterHolland1980(CycloneTrackPoint pt)
        {
            // DEFAULT PARAMETERS
            // Note that it is possible for DELP to be negative

            if (m_delP < 1.0) m_delP = 1.0; // prevent division by zero or negative values

            var Vg = (pt.Vmax - m_Vfm) / 0.9;
            if (m_coeffB <= 0)
            {
                // eqn 2.2, Holland 1980
                m_coeffB = Model.HydroModule.ControlData.WindDrag.TropicalCyclone.AirDensity * Math.Exp(1) * Vg * Vg / m_delP;
            }

            // coefficient B limited from 1.0 to 2.5 for Holland 1980
            if (m_coeffB < 1) m_coeffB = 1;
            // The clamp applies to a B taken from the track as well as to an estimated one.
            if (m_coeffB > 2.5) m_coeffB = 2.5;

            //CONSTANT INFLOW ANGLE FOR PARAMETRIC CYCLONE
            inflow_angle = (x) => 0.0;
        }

        /// <summary>
        /// Parameterize the Hubbert 1991 model
        /// </summary>
        /// <param name="pt"></param>
        public void ParameterHubbert1991(CycloneTrackPoint pt)
        {
            if (m_coeffB <= 0)
            {
                // see Harper & Holland (1999)
                m_coeffB = 1.5 + (980.0f - pt.Pc) / 120.0f; // Eqn 2.11
            }
            // This writes into the shared control data, and the value stays there after the call.
            // WindHubbert1991 and WindMcConochie2004 both read MaxAngle from it.
            Model.HydroModule.ControlData.WindDrag.TropicalCyclone.MaxAngle = 70f;

            inflow_angle = (x) => 25.0;
        }

        /// <summary>
        /// Parameterize the McConochie 2004 model
        /// </summary>
        public void ParameterMcConochie2004(CycloneTrackPoint pt)
        {
            if (m_coeffB <= 0)
            {
                m_coeffB = 0.886 + 0.0177 * pt.Vmax - 0.0094 * pt.Lat;
            }

            if (pt.Rmw <= 0)
            {
                // For example, Vmax = 40 at latitude 20 gives ≈ 35.0 km.
                m_Rmw = 46.4 * Math.Exp(-0.0155 * pt.Vmax + 0.0169 * pt.Lat);
            }

            // The inflow angle grows with normalised radius: 5 degrees at 0.5, 17.5 at 1.1, and 25
            // from 1.2 on.
            inflow_angle = (x) =>
            {
                var alpha = 25.0;
                if (x < 1.0) alpha = 10.0 * x;
                else if (x < 1.2) alpha = 10.0 + 75.0 * (x - 1.0);
                return alpha;
            };
        }

        /// <summary>
        /// Parameterize the Willoughby 2006 model
        /// </summary>
        /// <param name="tc"></param>
        public void ParameterWilloughby2006(CycloneTrackPoint tc)
        {
            // X2 is fixed at 25 km, and the xmin expression below repeats that 25.
            m_X2 = 25;
            // This recomputes delP straight from the control data, so the lower bound of 1 applied
            // in ParameterHolland1980 does not hold for this model.
            m_delP = Model.HydroModule.ControlData.WindDrag.TropicalCyclone.AtmosphericPressure - tc.Pc;

            var Vg = tc.Vmax - 0.5 * m_Vfm;
            if (Vg < 0.0) Vg = 0.0;
            var vland = 0.9;
            if (m_over_land) vland *= 0.8;
            // The surface factor that the wind routine later applies near the centre is divided
            // out here. For example, Vg = 36 m/s with vland = 0.9 gives VmaxGl = 40 m/s.
            m_VmaxGl = Vg / vland;
            // Rmw is always replaced by the empirical fit, whatever the track gives. For example,
            // VmaxGl = 40 m/s at latitude 20 gives 46.4 * exp(-0.62 + 0.338) ≈ 35.0 km.
            m_Rmw = 46.4 * Math.Exp(-0.0155 * m_VmaxGl + 0.0169 * tc.Lat);
            m_X1 = 317.1 - 2.026 * m_VmaxGl + 1.915 * tc.Lat;
            m_n = 0.4067 + 0.0144 * m_VmaxGl - 0.0038 * tc.Lat;
            m_A = 0.0696 + 0.0049 * m_VmaxGl - 0.0064 * tc.Lat;
            // A is floored at zero so that neither exponential weight turns negative.
            if (m_A < 0) m_A = 0.0;

            // X2 is usually fixed, but X1 has a minimum
            var xmin = m_n * ((1.0 - m_A) * m_X1 + m_A * 25.0) / (m_n * ((1.0 - m_A) * m_X1 + m_A * 25.0) + m_Rmw);
            // This solves WeightingFunc(xi) = xmin by Newton steps starting at 0.5, for at most
            // 100 steps with a residual tolerance of 0.001. The last iterate is returned even if
            // the tolerance was never met.
            var xi = SolveNewtonRaphson(xmin); // Need to iterate to find location of d(V1)/r = 0
            var R1rat = 15.0;
            // The blend width is 15 km when Rmw is at most 20 km and 25 km otherwise. For example,
            // Rmw = 35 km and xi = 0.6 give R1 = 35 - 15 = 20 km and R2 = 45 km.
            if (m_Rmw > 20)
            {
                R1rat = 25.0;
            }
            m_R1 = m_Rmw - xi * R1rat; // placement depends upon Rmw
            m_R2 = m_R1 + R1rat; // always 15.0 km for Rmw <= 20
            m_maxWind = 0.0;

            // For example, this gives 15 degrees at 0.5, 22.5 at 1.1, and 25 from 1.2 on.
            inflow_angle = (x) =>
            {
                var alpha = 25.0;
                if (x < 1.0) alpha = 10 * (1.0 + x);
                else if (x < 1.2) alpha = 20.0 + 25.0 * (x - 1.0);
                return alpha;
            };
        }

        private double WeightingFunc(double xi)
        {
            // This polynomial is 0 at xi = 0 and 1 at xi = 1, because 70 - 315 + 540 - 420 + 126 =
            // 1.
            return xi * xi * xi * xi * xi * ((((70.0 * xi - 315.0) * xi + 540) * xi - 420.0) * xi + 126.0);
        }

        private double WeightingDeriv(double xi)
        {
            // This is the exact derivative of WeightingFunc, and it is zero at both xi = 0 and xi
            // = 1.
            return (xi * xi * xi * xi) * ((((630.0 * xi - 2520) * xi + 3780.0) * xi - 2520.0) * xi + 630.0);
        }

        private double SolveNewtonRaphson(double rhs)
        {
            var x = 0.5;
            var del = 0.001;
            int n;
            double deriv;
            double y;
            double xnew;
            // Solve the Newton-Raphson equation starting in the middle,
            // at most 100 iterations with an absolute tolerance of 0.001
            for (n = 1; n <= 100; n++)
            {
                deriv = WeightingDeriv(x);
                y = WeightingFunc(x) - rhs;
                if (Math.Abs(y) <= del) break;
                xnew = -y / deriv;
                x = x + xnew;
            }
            return x;
        }

        /// <summary>
        /// Check if the module's parameters are activated
        /// </summary>
        public void ActiveParameters()
        {
            var cyclone = Model.IsCycloneOn;
            // A false result leads to registering the quantity, and all three outputs follow the
            // same pattern.
            if (!Model.Parameters.ActivateQuantity(Parameters.CycloneTrack, cyclone, float.NaN, float.NaN)) // 4001
            {
                Model.Parameters.AddParameter(Parameters.CycloneTrack, new Parameter.CycloneTrack(Model));
            }
            if (!Model.Parameters.ActivateQuantity(Parameters.CyclonePressure, cyclone, float.NaN, float.NaN)) // 4002
            {
                Model.Parameters.AddParameter(Parameters.CyclonePressure, new Parameter.CyclonePressure(Model));
            }
            if (!Model.Parameters.ActivateQuantity(Parameters.CycloneWind, cyclone, float.NaN, float.NaN)) // 4003
            {
                Model.Parameters.AddParameter(Parameters.CycloneWind, new Parameter.CycloneWind(Model));
            }
        }

        /// <summary>
        /// Read requested cyclone files
        /// </summary>
        /// <param name="directory"></param>
        public void ReadFromFiles(string directory)
        {
            foreach (var file in Files)
            {
                // Only files flagged for reading or writing are touched.
                if (!file.ShouldRead) continue;
                file.Read(directory);
            }
        }

        /// <summary>
        /// Write cyclone files repairing any issues
        /// </summary>
        /// <param name="directory"></param>
        public void WriteToFiles(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            foreach (var file in Files)
            {
                if (!file.ShouldWrite) continue;
                file.Write(directory, format);
            }
        }
    }

    /// <summary>
    /// Represents a dummy record
    /// </summary>
    public class Dummy
    {
        // NLCDA   TSCDA   IADJDMP
        // ITPCDA(LCDA),ICDA(LCDA),JCDA(LCDA),XCDA(LCDA),YCDA(LCDA)
        // ISCDA(LCDA)
        // ICCDA(LCDA)
        // JCCDA(LCDA)
        // IDIRCDA(LCDA)

        public int NLCDA;

        public double TSCDA;

        public int IADJDMP = -32768;

        public int[] ITPCDA;

        public int[] ICDA;

        public int[] JCDA;

        public int[] ISCDA = new int[7];

        public int[] ICCDA;

        public int[] JCCDA;

        public int[] IDIRCDA;

        public int[] ISSPH = new int[7];

        public int[] NPSPH = new int[] { 24, 24, 24, 24, 24, 24, 24 };

        public int[] NS;

        public int[] NT;

        public int[] ND;

        public int[] NSF;

        public int[] NTX;

        public int[] NSD;

        public int[] NSN;

        public double CDLON1;

        public double CDLON2;

        public double CDLON3;

        public double CDLAT1;

        public double CDLAT2;

        public double CDLAT3;

        public int ISDUMP = 0;

        public int ISADMP;

        public int NSDUMP;

        public double TSDUMP = 0.0;

        public double TEDUMP = 0.0;

        // ISDMPP - PRESSURE
        // ISDMPU - X WIND
        // ISDMPV - Y WIND
        // ISDMPT - AIR TEMPERATURE
        // ISDMPQ - HUMIDITY

        public int ISDMPP;

        public int ISDMPU;

        public int ISDMPW;

        public int ISDMPT;

        public int ISDMPQ;

        public int ISBPH;

        public int NPBPH;

        public int ISRBPH;

        public int ISBBDN = 0;

        public int ISBLAY = 0;

        public int ISBPOR = 0;

        public int ISBSED = 0;

        public int ISBSND = 0;

        public int ISBVDR = 0;

        public int ISBARD = 0;

        // ISVPH  = DUMP OUTPUT OPTION
        // NPVPH  = NUMBER OF ENTRIES PER YEAR
        // IVPHXY = AVERAGE WINDOW DIMENSIONALITY

        public int ISRVPH;

        public int ISVPH = 1;

        public int NPVPH = 24;

        public int IVPHXY = 3;
    }
#pragma warning restore CS1591
}
