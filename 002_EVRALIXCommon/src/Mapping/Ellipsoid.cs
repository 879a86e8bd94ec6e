using System;

namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// Reference ellipsoid of a datum. The base class is WGS-84; the derived classes set their own
	/// axis and flattening and then call Coefficients().
	/// </summary>
	public class Ellipsoid
	{
		protected string m_name;
		protected double m_a;       // semi-major axis [m]
		protected double m_rf;      // inverse flattening
		protected double m_f;       // flattening
		protected double m_e2;      // first eccentricity squared

		// series coefficients of the transverse Mercator projection (Snyder, USGS PP 1395)
		protected double m_ep2;     // second eccentricity squared
		protected double m_m0, m_m2, m_m4, m_m6;    // meridian arc
		protected double m_e1;
		protected double m_i2, m_i4, m_i6, m_i8;    // footpoint latitude

		public Ellipsoid()
		{
			m_name = "WGS-84";
			m_a = 6378137.0;        //meters
			m_rf = 298.257223563;
			m_f = 1 / m_rf;
			m_e2 = (2 - m_f) * m_f;
			Coefficients();
		}

		public string Name { get { return m_name; } }
		public double A { get { return m_a; } }
		public double InverseFlattening { get { return m_rf; } }
		public double E2 { get { return m_e2; } }

		/// <summary>
		/// Computes the series coefficients from the axis and the eccentricity.
		/// </summary>
		protected void Coefficients()
		{
			double e4 = m_e2 * m_e2, e6 = e4 * m_e2;
			m_ep2 = m_e2 / (1 - m_e2);
			m_m0 = 1 - m_e2 / 4 - 3 * e4 / 64 - 5 * e6 / 256;
			m_m2 = 3 * m_e2 / 8 + 3 * e4 / 32 + 45 * e6 / 1024;
			m_m4 = 15 * e4 / 256 + 45 * e6 / 1024;
			m_m6 = 35 * e6 / 3072;
			double s = Math.Sqrt(1 - m_e2);
			m_e1 = (1 - s) / (1 + s);
			double e12 = m_e1 * m_e1, e13 = e12 * m_e1, e14 = e13 * m_e1;
			m_i2 = 3 * m_e1 / 2 - 27 * e13 / 32;
			m_i4 = 21 * e12 / 16 - 55 * e14 / 32;
			m_i6 = 151 * e13 / 96;
			m_i8 = 1097 * e14 / 512;
		}

		/// <summary>
		/// Length of the meridian arc from the equator to latitude <paramref name="phi"/> [radians].
		/// </summary>
		public double MeridianArc(double phi)
		{
			return m_a * (m_m0 * phi - m_m2 * Math.Sin(2 * phi) + m_m4 * Math.Sin(4 * phi) - m_m6 * Math.Sin(6 * phi));
		}

		/// <summary>
		/// Transverse Mercator: geographic (radians) to projected coordinates, without false origin.
		/// </summary>
		public void TM_Forward(double lam, double phi, double lam0, double k0, out double x, out double y)
		{
			double sinp = Math.Sin(phi), cosp = Math.Cos(phi), tanp = Math.Tan(phi);
			double N = m_a / Math.Sqrt(1 - m_e2 * sinp * sinp);
			double T = tanp * tanp;
			double C = m_ep2 * cosp * cosp;
			double A = (lam - lam0) * cosp;
			double A2 = A * A, A3 = A2 * A, A4 = A3 * A, A5 = A4 * A, A6 = A5 * A;
			x = k0 * N * (A + (1 - T + C) * A3 / 6 + (5 - 18 * T + T * T + 72 * C - 58 * m_ep2) * A5 / 120);
			y = k0 * (MeridianArc(phi) + N * tanp * (A2 / 2 + (5 - T + 9 * C + 4 * C * C) * A4 / 24
				+ (61 - 58 * T + T * T + 600 * C - 330 * m_ep2) * A6 / 720));
		}

		/// <summary>
		/// Transverse Mercator: projected coordinates (without false origin) to geographic (radians).
		/// </summary>
		public void TM_Inverse(double x, double y, double lam0, double k0, out double lam, out double phi)
		{
			double mu = y / k0 / (m_a * m_m0);
			double phi1 = mu + m_i2 * Math.Sin(2 * mu) + m_i4 * Math.Sin(4 * mu) + m_i6 * Math.Sin(6 * mu) + m_i8 * Math.Sin(8 * mu);
			double sin1 = Math.Sin(phi1), cos1 = Math.Cos(phi1), tan1 = Math.Tan(phi1);
			double C1 = m_ep2 * cos1 * cos1;
			double T1 = tan1 * tan1;
			double w = 1 - m_e2 * sin1 * sin1;
			double N1 = m_a / Math.Sqrt(w);
			double R1 = m_a * (1 - m_e2) / (w * Math.Sqrt(w));
			double D = x / (N1 * k0);
			double D2 = D * D, D3 = D2 * D, D4 = D3 * D, D5 = D4 * D, D6 = D5 * D;
			phi = phi1 - (N1 * tan1 / R1) * (D2 / 2 - (5 + 3 * T1 + 10 * C1 - 4 * C1 * C1 - 9 * m_ep2) * D4 / 24
				+ (61 + 90 * T1 + 298 * C1 + 45 * T1 * T1 - 252 * m_ep2 - 3 * C1 * C1) * D6 / 720);
			lam = lam0 + (D - (1 + 2 * T1 + C1) * D3 / 6 + (5 - 2 * C1 + 28 * T1 - 3 * C1 * C1 + 8 * m_ep2 + 24 * T1 * T1) * D5 / 120) / cos1;
		}

		/// <summary>
		/// Geodetic (radians, height in meters) to earth-centred X, Y, Z.
		/// </summary>
		public void ToGeocentric(double lam, double phi, double h, out double X, out double Y, out double Z)
		{
			double sinp = Math.Sin(phi);
			double N = m_a / Math.Sqrt(1 - m_e2 * sinp * sinp);
			X = (N + h) * Math.Cos(phi) * Math.Cos(lam);
			Y = (N + h) * Math.Cos(phi) * Math.Sin(lam);
			Z = (N * (1 - m_e2) + h) * sinp;
		}

		/// <summary>
		/// Earth-centred X, Y, Z to geodetic (radians, height in meters).
		/// </summary>
		public void FromGeocentric(double X, double Y, double Z, out double lam, out double phi, out double h)
		{
			double p = Math.Sqrt(X * X + Y * Y);
			lam = Math.Atan2(Y, X);
			phi = Math.Atan2(Z, p * (1 - m_e2));
			double N = m_a;
			for (int i = 0; i < 10; i++)
			{
				double sinp = Math.Sin(phi);
				N = m_a / Math.Sqrt(1 - m_e2 * sinp * sinp);
				phi = Math.Atan2(Z + m_e2 * N * sinp, p);
			}
			double s = Math.Sin(phi), c = Math.Cos(phi);
			h = Math.Abs(c) > 1e-10 ? p / c - N : Math.Abs(Z) - N * (1 - m_e2);
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
