using System;
using System.IO;

namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// Transverse Mercator projection (UTM by default) on a datum, with the conversion of geodetic
	/// coordinates between that datum and WGS-84. Zones carry the hemisphere in their sign:
	/// positive for north, negative for south, 0 for none.
	/// </summary>
	public class Projection
	{
		public const double DEG_2_RAD = Math.PI / 180.0;

		protected string m_id;
		protected string m_name;
		protected CoordSys m_coordsys;
		protected int m_zone;
		protected double m_central;     // central meridian [degrees]
		protected double m_scale;       // scale factor on the central meridian
		protected double m_x0;          // false easting [m]
		protected double m_y0;          // false northing [m]

		/// <summary>
		/// Set when the user chose to use the default projection without being asked again.
		/// </summary>
		public static bool ProjectionDefault { get; set; }

		public Projection() : this(new CoordSys())
		{
		}

		public Projection(CoordSys coordSys)
		{
			m_id = "UTM";
			m_name = "Universal Transverse Mercator";
			m_coordsys = coordSys ?? new CoordSys();
			m_scale = 0.9996;
			m_x0 = 500000.0;
			m_y0 = 0.0;
		}

		public string ID { get { return m_id; } }
		public string Name { get { return m_name; } }

		public CoordSys CoordSys
		{
			get { return m_coordsys; }
			set { m_coordsys = value ?? new CoordSys(); }
		}

		/// <summary>
		/// UTM zone. Setting it sets the central meridian and, south of the equator, the false
		/// northing of 10 000 km.
		/// </summary>
		public int Zone
		{
			get { return m_zone; }
			set
			{
				m_zone = value;
				if (value != 0)
				{
					m_central = CentralMeridian(value);
					m_y0 = value < 0 ? 10000000.0 : 0.0;
				}
			}
		}

		/// <summary>
		/// Central meridian [degrees]; the zone follows it.
		/// </summary>
		public double Meridian
		{
			get { return m_central; }
			set
			{
				m_central = value;
				int zone = UtmZone(value, 0.0);
				m_zone = m_y0 > 0.0 ? -zone : zone;
			}
		}

		public double ScaleFactor
		{
			get { return m_scale; }
			set { m_scale = value; }
		}

		public double FalseEasting
		{
			get { return m_x0; }
			set { m_x0 = value; }
		}

		public double FalseNorthing
		{
			get { return m_y0; }
			set { m_y0 = value; }
		}

		/// <summary>
		/// Central meridian of a UTM zone: zone 1 is centred on -177, zone 31 on 3 degrees.
		/// </summary>
		public static double CentralMeridian(int zone)
		{
			return 6.0 * Math.Abs(zone) - 183.0;
		}

		/// <summary>
		/// UTM zone holding the point, negative south of the equator.
		/// </summary>
		public static int UtmZone(double lon, double lat)
		{
			double l = lon - 360.0 * Math.Floor((lon + 180.0) / 360.0);
			int zone = (int)Math.Floor((l + 180.0) / 6.0) + 1;
			if (zone > 60) zone = 60;
			return lat < 0.0 ? -zone : zone;
		}

		public static Projection ForUtmZone(int zone)
		{
			return new Projection { Zone = zone };
		}

		public static void ToGeo(Projection projection, double x, double y, out double lon, out double lat)
		{
			projection.UTM_2_Geo(x, y, out lon, out lat);
		}

		public static void FromGeo(Projection projection, double lon, double lat, out double x, out double y)
		{
			projection.Geo_2_UTM(lon, lat, out x, out y);
		}

		/// <summary>
		/// Geographic coordinates [degrees] to easting and northing [m].
		/// </summary>
		public void Geo_2_UTM(double lon, double lat, out double x, out double y)
		{
			m_coordsys.Ellipsoid.TM_Forward(lon * DEG_2_RAD, lat * DEG_2_RAD, m_central * DEG_2_RAD, m_scale, out x, out y);
			x += m_x0;
			y += m_y0;
		}

		/// <summary>
		/// Easting and northing [m] to geographic coordinates [degrees].
		/// </summary>
		public void UTM_2_Geo(double x, double y, out double lon, out double lat)
		{
			m_coordsys.Ellipsoid.TM_Inverse(x - m_x0, y - m_y0, m_central * DEG_2_RAD, m_scale, out double lam, out double phi);
			lon = lam / DEG_2_RAD;
			lat = phi / DEG_2_RAD;
		}

		/// <summary>
		/// Longitude, latitude [degrees] and height [m] on this datum to WGS-84.
		/// </summary>
		public void BLH2WGS84(double lon, double lat, double h, out double lonW, out double latW, out double hW)
		{
			m_coordsys.ToWGS84(lon, lat, h, out lonW, out latW, out hW);
		}

		/// <summary>
		/// WGS-84 longitude, latitude [degrees] and height [m] to this datum.
		/// </summary>
		public void WGS842BLH(double lonW, double latW, double hW, out double lon, out double lat, out double h)
		{
			m_coordsys.FromWGS84(lonW, latW, hW, out lon, out lat, out h);
		}

		/// <summary>
		/// MapInfo CoordSys clause of this projection.
		/// </summary>
		public string MiCoordSys()
		{
			return m_coordsys.MiCoordSys(m_central, m_scale, m_x0, m_y0);
		}

		/// <summary>
		/// Writes the ESRI .prj file beside <paramref name="fileName"/>: WGS-84 UTM in the zone, or
		/// WGS-84 geographic for zone 0.
		/// </summary>
		public static void WriteProjectionFile(string fileName, int zone)
		{
			ProjNet.CoordinateSystems.CoordinateSystem cs = zone == 0
				? (ProjNet.CoordinateSystems.CoordinateSystem)ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84
				: ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(zone), zone > 0);
			File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), cs.WKT);
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
