/*
 * Builds parametric cyclone pressure and wind fields on the model grid from one or more tracks,
 * and reads or writes the cyclone settings as JSON. ProcessTracks must run after loading, because
 * distances and interpolation use the UTM positions and velocities it sets. For a given time,
 * CyclonePressureField and CycloneWindField interpolate each track and copy the point into the
 * shared m_ fields. The Parameter method picked by CycloneModel then adjusts those fields, and the
 * matching per-cell method reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using EVRALIX.Common;
using Newtonsoft.Json;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
	public class CycloneModule
	{
		[Category("Properties"), Description("Pinf")]
		[JsonProperty("pinf")]
		public float Pinf { get; set; } = 1013f;
		[Category("Properties"), Description("Rhoa")]
		[JsonProperty("rhoa")]
		public float Rhoa { get; set; } = 1.15f;
		[Category("Properties"), Description("ThetaMax")]
		[JsonProperty("theta_max")]
		public float ThetaMax { get; set; } = 65f;
		[JsonIgnore]
		public float Km { get; set; } = 0.7f;
		[JsonIgnore]
		public float Kf { get; set; } = 0.5f;
		[JsonIgnore]
		public float Cswp { get; set; } = 0.88f;
		[JsonIgnore]
		public float Nramps { get; set; } = 9f;
		/// <summary>
		/// Inflow angle in degrees, added to the 90 degree turn from the radial direction. Each
		/// Parameter method installs its own lambda. The Hubbert1991, McConochie2004 and
		/// Willoughby2006 wind methods call it, so their Parameter method must run first.
		/// </summary>
		[JsonIgnore]
		public Func<double, double>? inflow_angle;
		[Category("Properties"), Description("Model")]
		[JsonIgnore]
		public Model Model { get; set; }
		/// <summary>
		/// Values 1 to 4 select the Holland1980, Hubbert1991, McConochie2004 and Willoughby2006
		/// methods. 0 makes both field methods return at once, and any other value leaves the
		/// output arrays unchanged.
		/// </summary>
		[Category("Properties"), Description("CycloneModel")]
		[JsonProperty("cyclone_model")]
		public int CycloneModel { get; set; }
		[Category("Properties"), Description("BaseDate")]
		[JsonProperty("base_date"), JsonConverter(typeof(CustomDateTimeConverter))]
		public DateTime BaseDate { get; set; }
		[Category("Properties"), Description("Tracks")]
		[JsonProperty("tracks")]
		public List<CycloneTrack> Tracks { get; set; }
		/// <summary>
		/// Per-point working state, reloaded from the interpolated track point by both field
		/// methods and then possibly adjusted by a Parameter method. m_Rmw is in km, matching
		/// distances divided by 1E3.
		/// </summary>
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
		/// <summary>
		/// m_VmaxGl through m_n are written only by ParameterWilloughby2006 and read by
		/// WindWilloughby2006. R1 and R2 bound the blend zone in km.
		/// </summary>
		protected double m_VmaxGl;
		protected double m_R1;
		protected double m_R2;
		protected double m_X1;
		protected double m_X2;
		protected double m_A;
		protected double m_n;
		/// <summary>
		/// When true, ParameterWilloughby2006 and WindWilloughby2006 scale the surface factor by
		/// 0.8, and WindWilloughby2006 adds 20 degrees of inflow.
		/// </summary>
		protected bool m_over_land;
		protected double[]? m_times;
		[JsonIgnore]
		public double[]? Times { get { return m_times; } }

		public CycloneModule(Model model)
		{
			this.Tracks = new List<CycloneTrack>();
			this.Model = model;

			this.m_rad2deg = 180.0 / Math.PI;
			this.m_deg2rad = Math.PI / 180.0;
		}

		/// <summary>
		/// Must run after Tracks are loaded and before GetTimes or the field methods.
		/// CycloneTrack.Process sets the UTM positions, translation velocities and time span that
		/// those read.
		/// </summary>
		public void ProcessTracks(int utmZone)
		{
			if (this.Tracks == null || this.Tracks.Count == 0) return;

			foreach (var track in this.Tracks)
			{
				track.Process(utmZone);
			}
		}

		/// <summary>
		/// values is indexed by cell, 0 to LC - 1, and must already hold a starting pressure. The
		/// Holland profile only lowers a cell, or overwrites it inside Rmw. With several tracks, a
		/// cell therefore keeps the lowest track pressure, except inside an eye, where the later
		/// track wins. Tracks with no point at time are skipped.
		/// </summary>
		public void CyclonePressureField(double time, ref float[] values)
		{
			if (this.Tracks == null || this.Tracks.Count == 0 || this.CycloneModel == 0)
				return;

			for (int t = 0; t < this.Tracks.Count; t++)
			{
				CycloneTrackPoint? pt = this.Tracks[t].Interpolate(time);
				if (pt == null) continue;
				// Reloaded for each track before its Parameter call, so clamps and estimates made
				// for one track do not carry over to the next.
				this.m_delP = Pinf - pt.Pc;
				m_Rmw = pt.Rmw;
				m_coeffB = pt.B;
				this.m_Vfm = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);
				this.m_Vfa = Math.Atan2(pt.Vy, pt.Vx);
				switch (CycloneModel)
				{
					case 1:
						ParameterHolland1980(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							PressureHolland1980(pt, cell, ref values[iC]);
						}
						break;
					case 2:
						ParameterHubbert1991(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							PressureHubbert1991(pt, cell, ref values[iC]);
						}
						break;
					case 3:
						ParameterMcConochie2004(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							PressureMcConochie2004(pt, cell, ref values[iC]);
						}
						break;
					case 4:
						ParameterWilloughby2006(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							PressureWilloughby2006(pt, cell, ref values[iC]);
						}
						break;
				}
			}
		}

		/// <summary>
		/// P = Pc + delP·exp(-(Rmw/r)^B), with r in km. With Pc 950, Pinf 1013 and r = Rmw, the
		/// exponent is 1 and P ≈ 950 + 63·0.368 = 973.2. At r = 0 the ratio is infinite and P
		/// equals Pc; far out, P approaches Pinf.
		/// </summary>
		public void PressureHolland1980(CycloneTrackPoint pt, Cell cell, ref float value)
		{
			double dx = cell.Xc - pt.X;
			double dy = cell.Yc - pt.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy) / 1E3; // km
			double tmp = Math.Pow(this.m_Rmw / distance, this.m_coeffB);
			float cPressure = (float)(pt.Pc + this.m_delP * Math.Exp(-tmp));

			if (distance < this.m_Rmw || value > cPressure)
				value = cPressure;
		}

		/// <summary>
		/// This method and the next two delegate to the Holland profile, so the models differ in
		/// pressure only through the B and Rmw their Parameter method leaves in the shared fields.
		/// </summary>
		public void PressureHubbert1991(CycloneTrackPoint pt, Cell cell, ref float value)
		{
			PressureHolland1980(pt, cell, ref value);
		}

		public void PressureMcConochie2004(CycloneTrackPoint pt, Cell cell, ref float value)
		{
			PressureHolland1980(pt, cell, ref value);
		}

		public void PressureWilloughby2006(CycloneTrackPoint pt, Cell cell, ref float value)
		{
			PressureHolland1980(pt, cell, ref value);
		}

		public double[]? GetTimes()
		{
			if (m_times != null)
				return m_times;

			double t0 = Double.MaxValue;
			double t1 = Double.MinValue;

			foreach (var m in this.Tracks)
			{
				if (t0 > m.StartTime) t0 = m.StartTime;
				if (t1 < m.EndTime) t1 = m.EndTime;
			}
			if (t0 == Double.MaxValue || t1 == Double.MinValue)
			{
				m_times = null;
				return m_times;
			}

			// Hourly steps in days, at least one. For t0 = 10.0 and t1 = 10.5 this gives 12 steps,
			// from 10.0 to 10.0 + 11/24. Since 10.458 < 10.5, the last step becomes 10.5. With no
			// tracks both bounds stay untouched, null is returned, and the next call scans again.
			int nHours = Math.Max(1, (int)((t1 - t0) * 24.0));
			m_times = new double[nHours];
			for (int i = 0; i < nHours; i++)
				m_times[i] = t0 + i / 24.0f;
			if (m_times[nHours-1] < t1)
				m_times[nHours-1] = t1;

			return m_times;
		}

		/// <summary>
		/// values[0] receives the X component and values[1] the Y component for each cell. Unlike
		/// pressure, each track overwrites every cell, so when several tracks are active the last
		/// one in the list sets the whole field.
		/// </summary>
		public void CycloneWindField(double time, ref float[][] values)
		{
			if (this.Tracks == null || this.Tracks.Count == 0 || this.CycloneModel == 0)
				return;

			double rotationRate_S_1 = 7.292115900366684E-05;
			for (int t = 0; t < this.Tracks.Count; t++)
			{
				CycloneTrackPoint? pt = this.Tracks[t].Interpolate(time);
				if (pt == null) continue;

				this.m_sgn = Math.Sign(pt.Lat);
				this.m_fcor = 2.0 * rotationRate_S_1 * Math.Sin(this.m_deg2rad * pt.Lat);

				this.m_delP = Pinf - pt.Pc;
				m_Rmw = pt.Rmw;
				m_coeffB = pt.B;
				this.m_Vfm = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);
				this.m_Vfa = Math.Atan2(pt.Vy, pt.Vx);

				switch (CycloneModel)
				{
					case 1:
						ParameterHolland1980(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							WindHolland1980(pt, cell, ref values[0][iC], ref values[1][iC]);
						}
						break;
					case 2:
						ParameterHubbert1991(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							WindHubbert1991(pt, cell, ref values[0][iC], ref values[1][iC]);
						}
						break;
					case 3:
						ParameterMcConochie2004(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							WindMcConochie2004(pt, cell, ref values[0][iC], ref values[1][iC]);
						}
						break;
					case 4:
						ParameterWilloughby2006(pt);
						for (int iC = 0; iC < this.Model.Grid.LC; iC++)
						{
							Cell cell = this.Model.Grid.Cells[iC];
							WindWilloughby2006(pt, cell, ref values[0][iC], ref values[1][iC]);
						}
						break;
				}
			}
		}

		/// <summary>
		/// The gradient wind Vg = sqrt(t1 + q²) - q, with q = r·|f|/2 and r turned back into
		/// metres, is scaled by 0.792. It is turned 90 degrees from the radial direction, in
		/// radians and counterclockwise when m_sgn is 1. The translation velocity is then added,
		/// weighted by Vm / Vmax. At r = 0, Vg stays 0.
		/// </summary>
		public void WindHolland1980(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
		{
			double dx = cell.Xc - pt.X;
			double dy = cell.Yc - pt.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy) / 1E3; // km
			double angle = Math.Atan2(dy, dx);

			double Vg = 0;
			if (distance > 0)
			{
				double tmp = Math.Pow(this.m_Rmw / distance, this.m_coeffB);
				double q = 1E3 * distance * Math.Abs(this.m_fcor) / 2.0;

				double t1 = 100 * this.m_coeffB * this.m_delP / Rhoa * tmp * Math.Exp(-tmp);
				Vg = Math.Sqrt(t1 + q * q) - q;
			}

			double Vm = 0.792 * Vg;
			double gAlpha = Math.Abs(Vm) / pt.Vmax;
			double theta = (this.m_sgn * Math.PI / 2.0) + angle;

			double Vx = Vm * Math.Cos(theta) + gAlpha * pt.Vx;
			double Vy = Vm * Math.Sin(theta) + gAlpha * pt.Vy;

			xvalue = (float)Vx;
			yvalue = (float)Vy;
		}

		public void WindHubbert1991(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
		{
			double dx = cell.Xc - pt.X;
			double dy = cell.Yc - pt.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy) / 1E3; // km
			double angle = this.m_rad2deg * Math.Atan2(dy, dx);

			double Vg = 0;
			if (distance > 0)
			{
				double tmp = Math.Pow(this.m_Rmw / distance, this.m_coeffB);
				double q = 1E3 * distance * Math.Abs(this.m_fcor) / 2.0;

				double t1 = 100 * this.m_coeffB * this.m_delP / Rhoa * tmp * Math.Exp(-tmp);
				Vg = Math.Sqrt(t1 + q * q) - q;
			}

			// The argument here is the distance in km, while the McConochie2004 and Willoughby2006
			// methods pass r / Rmw. The Hubbert1991 lambda returns 25 for any input.
			double delta = this.inflow_angle(distance);
			double theta = this.m_deg2rad * (this.m_sgn * (90.0 + delta) + angle);
			// Clag depends only on the heading and ThetaMax, not on the cell, so every cell gets
			// the same share of m_Vfm added to its speed. The cosine can make that share negative.
			double Clag = Math.Cos(Math.PI - this.m_Vfa + this.m_sgn * this.m_deg2rad * ThetaMax);
			double Vgt = 0.7 * Vg + Clag * this.m_Vfm;
			Vgt = 1.069 * Vgt;

			double Vx = Vgt * Math.Cos(theta);
			double Vy = Vgt * Math.Sin(theta);

			xvalue = (float)Vx;
			yvalue = (float)Vy;
		}

		public void WindMcConochie2004(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
		{
			double dx = cell.Xc - pt.X;
			double dy = cell.Yc - pt.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy) / 1E3; // km
			double angle = this.m_rad2deg * Math.Atan2(dy, dx);

			double Vg = 0;
			if (distance > 0)
			{
				double tmp = Math.Pow(this.m_Rmw / distance, this.m_coeffB);
				double q = 1E3 * distance * Math.Abs(this.m_fcor) / 2.0;

				double t1 = 100 * this.m_coeffB * this.m_delP / Rhoa * tmp * Math.Exp(-tmp);
				Vg = Math.Sqrt(t1 + q * q) - q;
			}

			double delta = this.inflow_angle(distance / this.m_Rmw);
			double gamma = 90.0 - this.m_Vfa * 180.0 / Math.PI + ThetaMax;
			double theta = this.m_deg2rad * (this.m_sgn * (90.0 + delta) + angle);
			// Clag is 0.5·(1 + cos) times the sign of Vg. It is therefore 0 at the centre, where
			// Vg is 0, and otherwise lies between -1 and 1.
			double Clag = 0.5 * (1.0 + Math.Cos(Math.PI / 2.0 - this.m_Vfa + this.m_sgn * this.m_deg2rad * ThetaMax)) * (Vg != 0.0 ? Vg / Math.Abs(Vg) : 0.0);

			double Vgt = Vg + Clag * this.m_Vfm;
			// Reduction chosen by the point's Vmax: 0.81 below 6, then linear segments that nearly
			// join at 19.5 and 45, and 0.66 above. Vmax 30 gives 0.77 - 0.00431·10.5 ≈ 0.725.
			double alpha = 0.66;
			if (pt.Vmax < 6.0)
				alpha = 0.81;
			else if (pt.Vmax < 19.5)
				alpha = 0.81 - 0.00296 * (pt.Vmax - 6.0);
			else if (pt.Vmax < 45.0)
				alpha = 0.77 - 0.00431 * (pt.Vmax - 19.5);
			double Vgr = 1.069 * alpha * Vgt;
			float Vx = (float)(Vgr * Math.Cos(theta));
			float Vy = (float)(Vgr * Math.Sin(theta));

			xvalue = Vx;
			yvalue = Vy;
		}

		public void WindWilloughby2006(CycloneTrackPoint pt, Cell cell, ref float xvalue, ref float yvalue)
		{
			double dx = cell.Xc - pt.X;
			double dy = cell.Yc - pt.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy) / 1E3; // km
			double angle = this.m_rad2deg * Math.Atan2(dy, dx);

			// Gradient wind inside the radius of maximum wind
			double Vgn = m_VmaxGl * Math.Pow(distance / this.m_Rmw, this.m_n);

			// Gradient wind beyond match radius
			double Vgo = m_VmaxGl * ((1.0 - m_A) * Math.Exp((m_Rmw - distance) / m_X1) + m_A * Math.Exp((m_Rmw - distance) / m_X2));
			double Vg = 0.0;
			if (distance < m_R1)
				Vg = Vgn;
			else if (distance > m_R2)
				Vg = Vgo;
			else
			{
				double xi = (distance - m_R1) / (m_R2 - m_R1);
				double phi = WeightingFunc(xi);
				Vg = Vgn * (1.0 - phi) + Vgo * phi;
			}

			if (Vg < 0)
				Vg = 0.0;

			// Surface wind reduction factor
			double Vs = 0.9;
			// Surface factor of 0.9 up to 100 km, falling linearly to 0.75 at 700 km. At r = 300
			// it is 0.9 - 200·0.00025 = 0.85.
			if (distance >= 700.0)
				Vs = 0.75;
			else if (distance > 100.0)
				Vs = 0.9 - (distance - 100.0) * 0.00025;
			if (m_over_land) Vs *= 0.8;
			double Vgt = Vg * Vs;

			double delta = this.inflow_angle(distance/m_Rmw);
			if (m_over_land)
				delta += 20.0;
			double theta = this.m_deg2rad * (m_sgn * (90.0 + delta) + angle);
			double Vx0 = Vgt * Math.Cos(theta);
			double Vy0 = Vgt * Math.Sin(theta);

			// Translation weight Rmw·r / (Rmw² + r²): 0 at the centre, 0.5 at r = Rmw, and falling
			// toward 0 far away.
			double alpha = m_Rmw * distance / (m_Rmw * m_Rmw + distance * distance);
			float Vx = (float)(Vx0 + alpha * pt.Vx);
			float Vy = (float)(Vy0 + alpha * pt.Vy);
			xvalue = Vx;
			yvalue = Vy;
		}

		/// <summary>
		/// Clamps delP to at least 1 and B to the range 1 to 2.5, estimating B first when the
		/// point's B is not positive. For example, Vmax 50, Vfm 5, Rhoa 1.15 and delP 63 give tmp
		/// 50 and B = 1.15·e·2500 / 6300 ≈ 1.24.
		/// </summary>
		public void ParameterHolland1980(CycloneTrackPoint pt)
		{
			if (m_delP < 1.0)
				m_delP = 1.0;
			double tmp = (pt.Vmax - this.m_Vfm) / 0.9;
			if (this.m_coeffB <= 0.0)
				this.m_coeffB = Rhoa * Math.Exp(1.0) * tmp * tmp / (100.0 * this.m_delP);
			if (this.m_coeffB < 1.0)
				this.m_coeffB = 1.0;
			if (this.m_coeffB > 2.5)
				this.m_coeffB = 2.5;

			inflow_angle = (double x) => { return 0.0; };
		}

		/// <summary>
		/// Estimates B only when it is not positive; Pc 950 gives 1.5 + 30/120 = 1.75. ThetaMax is
		/// set to 70 on the module itself, so the value stays for later calls and for SaveToFile.
		/// </summary>
		public void ParameterHubbert1991(CycloneTrackPoint pt)
		{
			if (this.m_coeffB <= 0.0)
				this.m_coeffB = 1.5 + ((980 - pt.Pc) / 120.0f);
			this.ThetaMax = 70.0f;

			inflow_angle = (double x) => { return 25.0; };
		}

		public void ParameterMcConochie2004(CycloneTrackPoint pt)
		{
			if (this.m_coeffB <= 0.0)
				this.m_coeffB = 0.886 + 0.0177 * pt.Vmax - 0.0094 * pt.Lat;
			if (pt.Rmw <= 0.0f)
				this.m_Rmw = 46.4 * Math.Exp(-0.155E-1 * pt.Vmax + 0.0169 * pt.Lat);

			// Inflow by x = r / Rmw: 10x inside Rmw, rising to 25 at x = 1.2, then 25. For
			// example, x = 1.1 gives 10 + 7.5 = 17.5.
			inflow_angle = (double x) =>
			{
				double delta = 25.0;
				if (x < 1.0)
					delta = 10.0 * x;
				else if (x < 1.2)
					delta = 10.0 + 75.0 * (x - 1.0);
				return delta;
			};
		}

		/// <summary>
		/// Always recomputes delP and Rmw and ignores the point's Rmw, so the Willoughby2006
		/// pressure also uses this Rmw.
		/// </summary>
		public void ParameterWilloughby2006(CycloneTrackPoint tc)
		{
			m_X2 = 25.0;
			m_delP = Pinf - tc.Pc;

			double Vgl = tc.Vmax - 0.5 * m_Vfm;
			if (Vgl < 0)
				Vgl = 0.0;
			double Vs = 0.9;
			if (this.m_over_land)
				Vs *= 0.8;
			this.m_VmaxGl = Vgl / Vs;
			this.m_Rmw = 46.4 * Math.Exp(-0.155E-1 * m_VmaxGl + 0.0169 * tc.Lat);

			this.m_X1 = 317.1 - 2.026 * m_VmaxGl + 1.915 * tc.Lat;
			this.m_n = 0.4067 + 0.0144 * m_VmaxGl - 0.0038 * tc.Lat;
			this.m_A = 0.0696 + 0.0049 * m_VmaxGl - 0.0064 * tc.Lat;
			if (m_A < 0) this.m_A = 0.0;

			{
				double tmp = this.m_n * ((1.0 - m_A) * m_X1 + 25.0 * m_A)/(this.m_n * ((1.0 - m_A) * m_X1 + 25.0 * m_A) + m_Rmw);
				double xi = SolveNewtonRaphson(tmp);
				double width = 15.0;
				if (this.m_Rmw > 20.0) width = 25.0;
				// Example: Rmw 30 selects width 25, and xi 0.5 then gives R1 = 17.5 km and R2 =
				// 42.5 km.
				this.m_R1 = this.m_Rmw - xi * width;
				this.m_R2 = this.m_R1 + width;
			}
			this.m_maxWind = 0.0f;

			this.inflow_angle = (x) =>
			{
				double angle = 25.0;
				if (x < 1.0)
					angle = 10.0 * (1.0 + x);
				else if (x < 1.2)
					angle = 20.0 + 25.0 * (x - 1.0);
				return angle;
			};
		}

		/// <summary>
		/// Polynomial weight 126ξ⁵ - 420ξ⁶ + 540ξ⁷ - 315ξ⁸ + 70ξ⁹, which is 0 at ξ = 0, 0.5 at ξ =
		/// 0.5 and 1 at ξ = 1. WeightingDeriv is 630ξ⁴(1 - ξ)⁴.
		/// </summary>
		private double WeightingFunc(double xi)
		{
			return (((((70.0 * xi - 315.0) * xi + 540.0) * xi - 420.0) * xi + 126.0) * xi * xi * xi * xi * xi);
		}
		private double WeightingDeriv(double xi)
		{
			return ((((630.0 * xi - 2520.0) * xi + 3780.0) * xi - 2520.0) * xi + 630.0) * xi * xi * xi * xi;
		}

		/// <summary>
		/// Newton iteration for WeightingFunc(x) = rhs, starting from 0.5 and stopping once the
		/// residual is within 1E-3. After 100 steps the last x is returned as is.
		/// </summary>
		private double SolveNewtonRaphson(double rhs)
		{
			double xInit = 0.5;
			double tolerance = 1.0E-3;
			int nIter = 0, maxIter = 100;

			double x = xInit;
			for (nIter = 1; nIter <= maxIter; nIter++)
			{
				double derivative = WeightingDeriv(x);
				double function = WeightingFunc(x) - rhs;
				if (Math.Abs(function) <= tolerance)
					break;
				double deltaX = -function / derivative;
				x += deltaX;
			}
			return x;
		}

		/// <summary>
		/// For each of the three cyclone parameters, sets its active state from IsCycloneOn. When
		/// ActivateQuantity returns false, a new parameter object is added instead.
		/// </summary>
		public void ActiveParameters()
		{
			bool isOn = this.Model.IsCycloneOn;
			var copy = this.Model.Parameters;

			if (!copy.ActivateQuantity(Parameters.CycloneTrack, isOn, float.NaN, float.NaN))
				copy.AddParameter(Parameters.CycloneTrack, new Parameter.CycloneTrack(this.Model));
			if (!copy.ActivateQuantity(Parameters.CyclonePressure, isOn, float.NaN, float.NaN))
				copy.AddParameter(Parameters.CyclonePressure, new Parameter.CyclonePressure(this.Model));
			if (!copy.ActivateQuantity(Parameters.CycloneWind, isOn, float.NaN, float.NaN))
				copy.AddParameter(Parameters.CycloneWind, new Parameter.CycloneWind(this.Model));
		}

		/// <summary>
		/// Falls back to cyclones.jnp in WorkPath when the given file is missing, and returns with
		/// no change if that file is missing too. Each key is optional and is parsed with the
		/// current value passed as fallback.
		/// </summary>
		public void LoadFromFile(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
			{
				fileName = System.IO.Path.Combine(this.Model.WorkPath, "cyclones.jnp");
				if (!System.IO.File.Exists(fileName))
					return;
			}

			string text = File.ReadAllText(fileName);

			var jObj = Newtonsoft.Json.Linq.JObject.Parse(text);
			if (jObj.ContainsKey("pinf"))
			{
				this.Pinf = Utilities.ParseFltSafe(((object)jObj["pinf"]).ToString(), this.Pinf, "");
			}
			if (jObj.ContainsKey("rhoa"))
			{
				this.Rhoa = Utilities.ParseFltSafe(((object)jObj["rhoa"]).ToString(), this.Rhoa, "");
			}
			if (jObj.ContainsKey("theta_max"))
			{
				this.ThetaMax = Utilities.ParseFltSafe(((object)jObj["theta_max"]).ToString(), this.ThetaMax, "");
			}
			if (jObj.ContainsKey("cyclone_model"))
			{
				this.CycloneModel = (int)Utilities.ParseFltSafe(((object)jObj["cyclone_model"]).ToString(), this.CycloneModel, "");
			}
			if (jObj.ContainsKey("base_date"))
			{
				BaseDate = Utilities.ParseTime(((object)jObj["base_date"]).ToString(), BaseDate, "");
				if (BaseDate.Year < 1900)
					BaseDate = this.Model.Timing.DateBase;
			}
			if (jObj.ContainsKey("tracks"))
			{
				// Replaces all tracks; they lack projected coordinates until ProcessTracks runs.
				Tracks = JsonConvert.DeserializeObject<List<CycloneTrack>>(((object)jObj["tracks"]).ToString());
			}
		}

		/// <summary>
		/// Writes indented JSON using the JsonProperty names and leaves out JsonIgnore members such
		/// as Model and Times. An empty name writes cyclones.jnp in WorkPath.
		/// </summary>
		public void SaveToFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = System.IO.Path.Combine(this.Model.WorkPath, "cyclones.jnp");
			}
			string text = JsonConvert.SerializeObject(this, Formatting.Indented);

			File.WriteAllText(fileName, text);
		}


	}
}
