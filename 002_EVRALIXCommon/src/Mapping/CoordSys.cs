using System;

namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// Horizontal datum: an ellipsoid and its shift to WGS-84. The base class is WGS-84 itself; the
	/// derived classes set the ellipsoid, the shift [m] and, where given, the rotations [arc seconds]
	/// and the scale [ppm] of the seven-parameter (position vector) transformation to WGS-84.
	/// </summary>
	public class CoordSys
	{
		protected string m_name;
		protected Ellipsoid m_ellipsoid;
		protected double[] m_shift;
		protected double[] m_rotation;
		protected double m_scale;
		protected bool m_wgs84;

		private const double SEC_2_RAD = Math.PI / (180.0 * 3600.0);

		public CoordSys()
		{
			m_name = "WGS84: World Geodetic System 1984";
			m_ellipsoid = new Ellipsoid();
			m_shift = new double[] { 0.0, 0.0, 0.0 };
			m_rotation = new double[] { 0.0, 0.0, 0.0 };
			m_scale = 0.0;
			m_wgs84 = true;
		}

		public string Name { get { return m_name; } }

		public Ellipsoid Ellipsoid { get { return m_ellipsoid; } }

		public bool IsWGS84 { get { return m_wgs84; } }

		/// <summary>
		/// Geodetic coordinates on this datum (degrees, height in meters) to WGS-84.
		/// </summary>
		public void ToWGS84(double lon, double lat, double h, out double lonW, out double latW, out double hW)
		{
			if (m_wgs84)
			{
				lonW = lon; latW = lat; hW = h;
				return;
			}
			m_ellipsoid.ToGeocentric(lon * Projection.DEG_2_RAD, lat * Projection.DEG_2_RAD, h, out double x, out double y, out double z);
			GetParameters(out double rx, out double ry, out double rz, out double s);
			double xw = m_shift[0] + s * (x - rz * y + ry * z);
			double yw = m_shift[1] + s * (rz * x + y - rx * z);
			double zw = m_shift[2] + s * (-ry * x + rx * y + z);
			WGS84Ellipsoid.FromGeocentric(xw, yw, zw, out double lam, out double phi, out hW);
			lonW = lam / Projection.DEG_2_RAD;
			latW = phi / Projection.DEG_2_RAD;
		}

		/// <summary>
		/// WGS-84 geodetic coordinates (degrees, height in meters) to this datum.
		/// </summary>
		public void FromWGS84(double lonW, double latW, double hW, out double lon, out double lat, out double h)
		{
			if (m_wgs84)
			{
				lon = lonW; lat = latW; h = hW;
				return;
			}
			WGS84Ellipsoid.ToGeocentric(lonW * Projection.DEG_2_RAD, latW * Projection.DEG_2_RAD, hW, out double xw, out double yw, out double zw);
			GetParameters(out double rx, out double ry, out double rz, out double s);
			double x = (xw - m_shift[0]) / s, y = (yw - m_shift[1]) / s, z = (zw - m_shift[2]) / s;
			// the rotation is small: its inverse is its transpose
			double xd = x + rz * y - ry * z;
			double yd = -rz * x + y + rx * z;
			double zd = ry * x - rx * y + z;
			m_ellipsoid.FromGeocentric(xd, yd, zd, out double lam, out double phi, out h);
			lon = lam / Projection.DEG_2_RAD;
			lat = phi / Projection.DEG_2_RAD;
		}

		private static readonly Ellipsoid WGS84Ellipsoid = new Ellipsoid();

		private void GetParameters(out double rx, out double ry, out double rz, out double s)
		{
			double[] r = m_rotation ?? new double[3];
			rx = r[0] * SEC_2_RAD;
			ry = r[1] * SEC_2_RAD;
			rz = r[2] * SEC_2_RAD;
			s = 1.0 + m_scale * 1e-6;
		}

		/// <summary>
		/// MapInfo CoordSys clause of a transverse Mercator projection on this datum.
		/// </summary>
		public virtual string MiCoordSys(double meridian, double scale, double x0, double y0)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "CoordSys Earth Projection 8, 104, \"m\", {0}, 0, {1}, {2}, {3} ", meridian, scale, x0, y0);
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
