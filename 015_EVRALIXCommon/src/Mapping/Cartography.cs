using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using static System.Math;

using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.Mapping {
	public static class Cartography {

		public static double earth_radius=6378137.0,			// Approx. Earth radius in meters (WGS-84)
			dtol_pole=0.0001,		// latitude tolerance at poles [degrees]
			degrad_hp=0.017453292519943295,	// degrees to radians conversion factor (=pi/180)
			raddeg_hp=57.29577951308232;


		public const double SEMI_MAJOR_AXIS = 6378137.0;         // In meters
		public const double INVERSE_FLATTENING = 298.257223563; // Flattening = 1 - sqrt(1-Ecc^2)
		public const double SCALE_FACTOR = 0.9996;
		public const double FALSE_EASTING = 500000.0;

		/* -------------------- sets UTM zone for input longitude & latitude -------------------- */
		public static int GetZone(double longitude, double latitude) {
			// Zones are 6 degrees wide starting at -180. Example: longitude 4.5 gives
			// ceil(184.5/6) = 31; a longitude on a zone edge falls into the lower zone, so 0 gives
			// 30.
			int zone = (int)Math.Ceiling((longitude + 180.0) / 6.0);
			if (latitude >= 56.0 && latitude < 64.0 && longitude >= 3.0 && longitude < 13.0)
				zone = 32;

			// Special zones for Svalbard
			if (latitude >= 72.0 && latitude < 84.0) {
				// In this band zones 32, 34 and 36 are not used; their longitudes go to 31, 33, 35
				// and 37.
				if (longitude >= 0.0 && longitude < 9.0)
					zone = 31;
				else if (longitude >= 9.0 && longitude < 21.0)
					zone = 33;
				if (longitude >= 21.0 && longitude < 33.0)
					zone = 35;
				if (longitude >= 33.0 && longitude < 42.0)
					zone = 37;
			}
			// The sign carries the hemisphere, negative meaning south.
			if (latitude < 0.0)
				zone = -zone;
			return zone;
		}

		public static double CentralMeridian(int zone) {
			zone = Math.Abs(zone);
			// Example: zone 31 gives 3 and zone 33 gives 15; zone 1 gives 183 and zone 30 gives
			// 357, that is -177 and -3 counted eastward.
			return (6 * zone) + ((zone >= 31) ? -183 : 177);
		}

		// check whether the extent lies within the valid UTM coordinate range
		public static bool IsUtmRange(double xmin, double ymin, double xmax, double ymax) {
			return (xmin >= 100000.0 && xmax <= 900000.0 && ymin >= 0.0 && ymax <= 10000000.0);
		}

		public static bool IsGeographic(CoordinateSystem coordSys) {
			return coordSys is GeographicCoordinateSystem;
		}

		public static CoordinateSystem GetCoordSys(string text) {
			CoordinateSystem coordSys = null;
			try {
				string projWKT = FormatProjection(text);
				CoordinateSystemFactory factory = new CoordinateSystemFactory();
				coordSys = factory.CreateFromWkt(projWKT);
			} catch(Exception e) {
				Console.WriteLine("Error: " + e.Message + "\n" + text);
			}
			return coordSys;
		}
		public static CoordinateSystem GetCoordSys(int utmZone, bool isGeo = false) {
			CoordinateSystem coordSys = null;
			if(isGeo)
				coordSys = GeographicCoordinateSystem.WGS84;
			else if(utmZone != 0)
				coordSys = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(utmZone), utmZone > 0);
			return coordSys;
		}

		public static ICoordinateTransformation GetCoordTrans(CoordinateSystem src, CoordinateSystem dst) {
			if (src == null || dst == null)
				return null;
			try {
				var factory = new CoordinateTransformationFactory();
				return factory.CreateFromCoordinateSystems(src, dst);
			} catch (Exception ex) {
				Console.WriteLine($"[Projection] Transform setup failed ({src.Name} → {dst.Name}): {ex.Message}");
				return null;
			}
		}

		public static ICoordinateTransformation GetInvCoordTrans(ICoordinateTransformation trans) {
			if (trans == null)
				return null;
			try {
				// Creates an inverse transformation: Target → Source
				var factory = new CoordinateTransformationFactory();
				// Builds a new transformation with source and target swapped.
				return factory.CreateFromCoordinateSystems(trans.TargetCS, trans.SourceCS);
			} catch (Exception ex) {
				Console.WriteLine($"[Projection] Inverse transform setup failed: {ex.Message}");
				return null;
			}
		}

		public static string GetMapinfoCoordSys(CoordinateSystem coordSys) {
			string Str = "CoordSys NonEarth Units \"m\"";
			if(coordSys is ProjectedCoordinateSystem) {
				ProjNet.CoordinateSystems.IProjection projection = ((ProjNet.CoordinateSystems.ProjectedCoordinateSystem)(coordSys)).Projection;
				// ReadMapinfoCoordSys parses exactly this layout; the latitude of origin is always
				// written as 0.
				Str = string.Format("CoordSys Earth Projection 8, 104, \"m\", {0}, 0, {1}, {2}, {3} ",
								   projection.GetParameter("central_meridian").Value,
								   projection.GetParameter("scale_factor").Value,
								   projection.GetParameter("false_easting").Value,
								   projection.GetParameter("false_northing").Value);
			} else if(coordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem)
				Str = @"CoordSys Earth Projection 1, 0";
			return Str;
		}
		public static CoordinateSystem ReadMapinfoCoordSys(string text) {
			CoordinateSystem coordSys = null;
			if(text.StartsWith(@"CoordSys Earth Projection 1, 0"))
				coordSys = GeographicCoordinateSystem.WGS84;
			else {
				if(text.StartsWith(@"CoordSys Earth Projection 8, 104, ""m"",")) {
					// 38 is the length of the prefix checked above. The values must follow in the
					// order GetMapinfoCoordSys writes them: central meridian, latitude of origin,
					// scale, false easting, false northing.
					var s = Regex.Split(text.Substring(38).Trim(), @"[\s,]+");
					double centerLong = double.Parse(s[0]), lat0 = double.Parse(s[1]),
						scale = double.Parse(s[2]), falseEasting = double.Parse(s[3]), falseNorthing = double.Parse(s[4]);
					int zone = GetZone(centerLong, lat0);
					// The N or S suffix comes from the false northing, zero meaning north.
					string name = string.Format("WGS_1984_UTM_Zone_{0}{1}", zone, (falseNorthing == 0) ? "N" : "S");
					var projParams = new List<ProjectionParameter>(4);
					projParams.Add(new ProjectionParameter("central_meridian", centerLong));
					projParams.Add(new ProjectionParameter("latitude_of_origin", lat0));
					projParams.Add(new ProjectionParameter("scale_factor", scale));
					projParams.Add(new ProjectionParameter("false_easting", falseEasting));
					projParams.Add(new ProjectionParameter("false_northing", falseNorthing));

					var factory = new CoordinateSystemFactory();
					var proj = factory.CreateProjection(name, name, projParams);
					coordSys = factory.CreateProjectedCoordinateSystem(name, GeographicCoordinateSystem.WGS84, proj, LinearUnit.Metre,
						   new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));
				}
			}
			return coordSys;
		}

		public static string GetCoordSysType(CoordSysOpt opt, int utmz, CoordinateSystem _coordSys) {
			switch(opt) {
			case CoordSysOpt.Cartesian:
				return "Cartesian Coordinates, No Projection";
			case CoordSysOpt.Geographic:
				return "WGS84 Geographic Coordinate System (Longitude/Latitude)";
			// One can use the (-) value of the UTM zone to use data west of meridian 180
			case CoordSysOpt.UTM:
				int zone = Math.Abs(utmz);
				if(zone > 0 && zone <= 60)
					return $"UTM Zone {(utmz)} Projected Coordinate System";
				break;
			case CoordSysOpt.UserDefined:
				if (_coordSys == null)
					return "User Defined";
				return "User Defined: " + _coordSys.Name;
			}
			return "Laboratory Model without Map Projection";
		}
		public static int GetUtmZoneFromWkt(string wkt) {
			if (string.IsNullOrEmpty(wkt))
				return 0;

			// Look for "UTM zone <number><N|S>"
			string pattern = @"UTM zone (\d+)([NS])";
			var match = Regex.Match(wkt, pattern);

			if (match.Success) {
				string zoneStr = match.Groups[1].Value;
				string hemi = match.Groups[2].Value;

				// "UTM zone 33N" gives 33 and "UTM zone 33S" gives -33.
				if (int.TryParse(zoneStr, out int zone)) {
					// Flip sign for southern hemisphere
					if (hemi.Equals("S", StringComparison.OrdinalIgnoreCase))
						zone = -zone;
					return zone;
				}
			}

			return 0; // not found
		}

		public static int GetUtmZone(int utmZone, CoordinateSystem coordSys) {
			int zone = utmZone;
			// A zone named in the WKT takes precedence over utmZone, which is used only when both
			// lookups give 0.
			zone = GetUtmZoneFromWkt(coordSys?.WKT);
			if(zone == 0) {
				if(coordSys is ProjectedCoordinateSystem) {
					double centerLong = ((ProjectedCoordinateSystem)coordSys).Projection.GetParameter("central_meridian").Value;
					double lat0 = ((ProjectedCoordinateSystem)coordSys).Projection.GetParameter("latitude_of_origin").Value;

					zone = GetZone(centerLong, lat0);
				}
			}
			return (zone == 0) ? utmZone : zone;
		}

		/// <summary>
		/// Returns only the PROJECTION, PARAMETER and UNIT part of a PROJCS, with latitude of
		/// origin 0.
		/// </summary>
		public static string Projection(double meridian, double latitude, double scale) {
			int zone = GetZone(meridian, latitude);
			string proj = "PROJECTION[\"Transverse_Mercator\"]";
			string fe = string.Format("PARAMETER[\"False_Easting\",{0}]", FALSE_EASTING);
			// A negative zone means south, which takes the 10,000,000 m false northing.
			string fn = string.Format("PARAMETER[\"False_Northing\",{0}]", (zone < 0) ? 1e7 : 0);
			string cm = string.Format("PARAMETER[\"Central_Meridian\",{0}]", meridian);
			string sf = string.Format("PARAMETER[\"Scale_Factor\",{0}]", scale);
			string lo = string.Format("PARAMETER[\"Latitude_Of_Origin\",{0}]", 0);
			string unt = Unit("Meter", "1");
			return string.Format("{0},{1},{2},{3},{4},{5},{6}", proj, fe, fn, cm, sf, lo, unt);
		}

		public static string Spheroid(string name, double r, double f) {
			return string.Format("SPHEROID[\"{0}\",{1},{2:F9}]", name, r, f);
		}
		public static string Datum(string name, string spheroid) {
			return string.Format("DATUM[\"{0}\",{1}]", name, spheroid);
		}

		public static string GeoGCS(string name, string datum) {
			var primem = "PRIMEM[\"Greenwich\",0]";
			var unit = Unit("Degree", "0.017453292519943295");
			return string.Format("GEOGCS[\"{0}\",{1},{2},{3}]", name, datum, primem, unit);
		}

		public static string Unit(string name, string factor) {
			return string.Format("UNIT[\"{0}\",{1}]", name, factor);
		}

		public static string FormatProjection(string wkt) {
			if(!wkt.StartsWith("PROJCS"))
				return wkt;
			var itr = ParseProjection(wkt);
			// match PROJCS of GEOGCS
			string projcs = "", geogcs = "", proj = "", unit = "";
			List<string> parms = new List<string>();
			// get "PROJCS name" piece of PROJCS
			int comma = wkt.IndexOf("\",");
			// Keeps PROJCS["name" through the closing quote of the name.
			projcs = wkt.Substring(0, comma + 1);
			// extract PROJECTION and PARAMETER
			foreach(string s in itr) {
				// Elements arrive children first, so GEOGCS arrives whole with its datum and unit,
				// and the later PROJCS-level UNIT replaces the one from inside GEOGCS. Elements
				// with other keywords are dropped.
				if(s.StartsWith("GEOGCS"))
					geogcs = s;
				else if(s.StartsWith("PROJECTION")) {
					proj = s;
					// A UTM projection name is replaced by Transverse_Mercator; its parameters are
					// kept as given.
					if(s.StartsWith("PROJECTION[\"UTM")) {
						proj = "PROJECTION[\"Transverse_Mercator\"]";
					}
				} else if(s.StartsWith("UNIT"))
					unit = s;
				else if(s.StartsWith("PARAMETER"))
					parms.Add(s);
			}
			// Rebuilt in the fixed order name, GEOGCS, PROJECTION, PARAMETERs, UNIT.
			string result = projcs + "," + geogcs + "," + proj;
			foreach(string p in parms)
				result += "," + p;
			result += "," + unit + "]";
			return result;
		}
		private static IEnumerable<string> ParseProjection(string value) {
			if(string.IsNullOrEmpty(value))
				yield break;

			var brackets = new Stack<int>();
			for(int i = 0; i < value.Length; i++) {
				char ch = value[i];
				switch(ch) {
				case '[':
					string st = "";
					// Walks back over ASCII letters and digits to the start of the keyword before
					// '['; ai ends on the character before it.
					int ai = i;	// letter before brackets "] ["
					bool endLetters = false;
					while((ai > 0) && endLetters == false) {
						ai--;
						ch = value[ai];
						byte asciiByte = System.Convert.ToByte(ch);
						if((asciiByte >= 48 && asciiByte <= 57) || (asciiByte >= 65 && asciiByte <= 90) || (asciiByte >= 97 && asciiByte <= 122)) {
							st = ch + st;
						} else
							endLetters = true;
					}
					brackets.Push(ai);
					break;
				case ']':
					int ao = brackets.Pop();
					// Yields the keyword through its matching ']', so elements come out in order
					// of their closing brackets. An extra ']' makes Pop throw.
					yield return value.Substring(ao + 1, i - ao);
					break;
				}
			}
			yield return value;
		}


		//--------------------------------------
		// 3D geographic: convert sphere to 3D Cart
		// geographic coordinate system only: convert 2D geographic into 3D spherical
		public static void sphertoCart3D(double x1, double y1, out double x2, out double y2, out double z2) {
			// Degrees to Earth-centred x, y, z in metres. Example: (0,0) gives (R,0,0) and (90,0)
			// gives (0,R,0).
			double cosy1 = earth_radius * Cos(y1 * degrad_hp);
			z2 = earth_radius * Sin(y1 * degrad_hp);
			x2 = cosy1 * Cos(x1 * degrad_hp);
			y2 = cosy1 * Sin(x1 * degrad_hp);
		}

		// convert 3D cartesian to 2D geographic coordinate system

		public static void Cart3Dtospher(double x1, double y1, double z1, out double x2, out double y2, double xref) {
			// Only the direction of the vector matters, so a point inside the sphere, such as a
			// chord midpoint, maps to the position above it.
			x2 = Atan2(y1, x1) * raddeg_hp; y2 = Atan2(z1, Sqrt(x1 * x1 + y1 * y1)) * raddeg_hp;
			// put longitude x2 near reference longitude xref
			x2 += ((int)((xref - x2) / 360)) * 360;
		}

		// Calculate distance between two points
		public static double dbdistance(double x1, double y1, double x2, double y2, CoordSysOpt opt, bool jasfer3D, double DMISS = double.NaN) {
			// A NaN coordinate yields 0, not NaN.
			if (double.IsNaN(x1) || double.IsNaN(x2) || double.IsNaN(y1) || double.IsNaN(y2))
				return 0.0;
			// On the sphere the result is the straight chord through the Earth, not the arc.
			// Example: (0,0) to (90,0) gives about 9,020,048 m against an arc of about 10,018,754
			// m.
			if(opt==CoordSysOpt.Geographic & jasfer3D) {
				// On sphere use spherical cord length on unit sphere
				// first convert to 3d cartesian
				double x12, y12, z12, x22, y22, z22;
				sphertoCart3D(x1, y1, out x12, out y12, out z12);
				sphertoCart3D(x2, y2, out x22, out y22, out z22);
				double dx = x22 - x12, dy = y22 - y12, dz = z22 - z12;
				return Sqrt(dx * dx + dy * dy + dz * dz);
			} else {
				// in flat plane
				// getdx , getdy correct for 2D geographic coordinates
				double dx = getdx(x1, y1, x2, y2, opt), dy = getdy(x1, y1, x2, y2, opt);
				double ds = dx * dx + dy * dy;
				if(ds != 0.0)
					return Sqrt(ds);
				else
					return 0.0;
			}
		}

		public static void getdxdy(double x1, double y1, double x2, double y2, out double dx, out double dy, CoordSysOpt opt) {
			if(opt==CoordSysOpt.Geographic) {
				dx=getdx(x1,y1,x2,y2,opt); dy=getdy(x1, y1, x2, y2, opt);
			}
			else {
				dx = x2 - x1; dy = y2 - y1;
			}
		}
		private static double PrimeVerticalRadius(double phiRad) {
			// This is the WGS-84 flattening 1/298.257223563; es = f(2-f) is the first eccentricity
			// squared, about 0.0066944.
			const double e = 0.0033528106647474805; // flattening
			double es = e * (2.0 - e);
			double sinphi = Sin(phiRad);
			// Equals the semi-major axis at the equator and about 6,399,594 m at the poles.
			return(SEMI_MAJOR_AXIS / Sqrt(1.0 - es * sinphi * sinphi));
		}

		private static double MeridianRadius(double phiRad) {
			const double e = 0.0033528106647474805; // flattening
			double es = e * (2.0 - e);
			double sinphi = Sin(phiRad);
			return(SEMI_MAJOR_AXIS * (1.0 - es) / Math.Pow(1.0 - es * sinphi * sinphi, 1.5));
		}

		// horizontal distance in true meters dx between points x1 and x2
		public static double getdx(double x1, double y1, double x2, double y2, CoordSysOpt opt) {
			if(opt==CoordSysOpt.Geographic) {
				// return 0 when only one of the two points lies at a pole
				double ay1 = Math.Abs(Math.Abs(y1) - 90), ay2 = Math.Abs(Math.Abs(y2) - 90);
				// Longitude has no meaning at a pole, so dx is 0 when exactly one point lies
				// within dtol_pole of a pole.
				if((ay1 <= dtol_pole && ay2 > dtol_pole) || (ay1 > dtol_pole && ay2 <= dtol_pole)) return(0.0);
				else {
					// geographic coordinates in radians: roll-over -> choose shorter of two distances
					double x1tmp = x1, x2tmp = x2;
					// Wraps across +-180 so the shorter way is taken. Example: x1 = 179, x2 = -179
					// makes x1 = -181, a difference of +2 degrees east.
					if(x1tmp - x2tmp > +180) { x1tmp -= 360.0; } else if(x1tmp - x2tmp < -180) { x1tmp += 360.0; }
					x1tmp *= degrad_hp; x2tmp *= degrad_hp;
					double y1rad = y1 * degrad_hp, y2rad = y2 * degrad_hp;
					double y0rad=0.5*(y1rad+y2rad);
					double cosy0=Math.Cos(y0rad);
					// Radius and cosine both use the mid-latitude. At the equator one degree gives
					// about 111,319 m; dx is positive when x2 lies east of x1.
					return PrimeVerticalRadius(y0rad)*cosy0*(x2tmp-x1tmp);
				}
			} else {
				return(x2 - x1);
			}
		}

		// dy in true meters between points x1 and x2
		public static double getdy(double x1, double y1, double x2, double y2, CoordSysOpt opt) {
			if(opt==CoordSysOpt.Geographic) {
				double y1rad = y1 * degrad_hp, y2rad = y2 * degrad_hp;
				// One degree of latitude near the equator gives about 110,574 m.
				return MeridianRadius(0.5*(y1rad+y2rad)) * (y2rad - y1rad);
			} else {
				return(y2 - y1);
			}
		}

		// Calculate curvature, outward normal and unit tangent of a spline curve at parameter s
		public static void comp_curv(int num, double[] xsp, double[] ysp, double[] xsp2, double[] ysp2, double s, out double curv,
									 out double dnx, out double dny, out double dsx, out double dsy, CoordSysOpt opt, bool isGeo3D) {
			double y = 0.0001, x2, x1, xxx, yyy, dxds, dyds, d2xds2, d2yds2; int klow, kup;
			double dtor = degrad_hp, rearth = earth_radius;

			// LOCATE THE SPLINE INTERVAL CONTAINING S
			klow = Math.Max(Math.Min((int)s + 1, num - 1), 1);
			kup = Math.Max(klow + 1, 1);
			x1 = kup - 1 - s;
			x2 = s - (klow - 1);

			// SPLINE INTERPOLATE THE LOCATION
			EVRALIX.Common.Geometry.Splines.SPLINT(xsp, xsp2, num, s, out double x5);
			EVRALIX.Common.Geometry.Splines.SPLINT(ysp, ysp2, num, s, out double y5);

			// COMPUTE DERIVATIVES
			dxds = -xsp[klow - 1] + xsp[kup - 1] + ((-3.0 * x1 * x1 + 1.0) * xsp2[klow - 1] + (3.0 * x2 * x2 - 1.0) * xsp2[kup - 1]) / 6.0;
			dyds = -ysp[klow - 1] + ysp[kup - 1] + ((-3.0 * x1 * x1 + 1.0) * ysp2[klow - 1] + (3.0 * x2 * x2 - 1.0) * ysp2[kup - 1]) / 6.0;

			d2xds2 = x1 * xsp2[klow - 1] + x2 * xsp2[kup - 1];
			d2yds2 = x1 * ysp2[klow - 1] + x2 * ysp2[kup - 1];

			if(opt==CoordSysOpt.Geographic) {
				double cosy = Cos(dtor * (y5));
				// DTOR AVERAGE EARTH RADIUS
				dxds = dxds * dtor * rearth * cosy;
				d2xds2 = d2xds2 * dtor * rearth * cosy;
				dyds = dyds * dtor * rearth; d2yds2 = d2yds2 * dtor * rearth;
			}
			// Unsigned curvature |x'y'' - y'x''| / (x'^2 + y'^2)^1.5; the 1e-8 keeps the
			// denominator above zero where the derivative vanishes.
			curv = Math.Abs(d2xds2 * dyds - d2yds2 * dxds) / Math.Pow(dxds * dxds + dyds * dyds + 1.0e-8, 1.5);

			xxx = x5 + y * dxds;
			yyy = y5 + y * dyds;
			// distance in true meters, not in dimensionless units
			normalout(x5, y5, xxx, yyy, out dnx, out dny, opt, isGeo3D, Double.NaN, Double.NaN);
			double ds = dbdistance(x5, y5, xxx, yyy, opt, isGeo3D, Double.NaN);
			getdxdy(x5, y5, xxx, yyy, out dsx, out dsy, opt);
			// Dividing by the true-metre length makes (dsx, dsy) a unit tangent.
			dsx = dsx / ds; dsy = dsy / ds;
		}

		// Calculate normal vector at half distance between points pointing outward
		// input
		//    x1,y1 = coordinates of point on line
		//    x2,y2 = coordinates of end point of line
		// output
		//    xn = x component of unit normal of boundary, pointing outward
		//    yn = y component of unit normal of boundary, pointing outward
		static void normalout(double x1, double y1, double x2, double y2, out double xn, out double yn,
							  CoordSysOpt opt, bool jasfer3D, double DMISS, double DXYMIS) {

			double dx, dy, dds;
			double[] x1g = new double[3], x2g = new double[3], xu = new double[3], ein = new double[3], ean = new double[3];

			if(opt==CoordSysOpt.Geographic & jasfer3D) {
				// On sphere use spherical cord length on unit sphere
				// first convert to 3d cartesian
				half(x1, y1, x2, y2, out xn, out yn, opt, jasfer3D);
				sphertoCart3D(x1, y1, out x1g[0], out x1g[1], out x1g[2]);
				sphertoCart3D(x2, y2, out x2g[0], out x2g[1], out x2g[2]);
				double xr, yr;
				for(int n = 0; n < 3; n++) xu[n] = 0.5 * (x1g[n] + x2g[n]);
				// now xu is location of point half way between;
				// convert it back to x,y, now z: but close enough so do not repeat
				Cart3Dtospher(xu[0], xu[1], xu[2], out xr, out yr, Math.Max(x1, x2));

				// xr & yr are x,y of half point. Now calculate orthonormal triad at this point
				// define e_eta to be direction perendicular to unit sphere at xu
				// e_lamda is direction perpendicullar to radius and pointing westward
				// e_theta is direction perpendicular to radius and pointing northward
				// Intrinsic coordinates
				double rlamrad = xr * degrad_hp, thetrad = yr * degrad_hp;
				// ein points toward increasing longitude and ean toward increasing latitude, both
				// tangent to the sphere at the midpoint.
				ein[0] = -Math.Sin(rlamrad); ein[1] = Math.Cos(rlamrad); ein[2] = 0;
				ean[0] = -Math.Sin(thetrad) * Math.Cos(rlamrad); ean[1] = -Math.Sin(thetrad) * Math.Sin(rlamrad); ean[2] = Math.Cos(thetrad);

				dx = 0; dy = 0;
				for(int n = 0; n < 3; n++) {
					// Projecting the 3D chord on these unit vectors gives local east and north
					// components in metres.
					dx += (x2g[n] - x1g[n]) * ein[n];
					dy += (x2g[n] - x1g[n]) * ean[n];
				}
			} else {
				dx = getdx(x1, y1, x2, y2, opt); dy=getdy(x1, y1, x2, y2, opt);
			}
			dds = dx * dx + dy * dy;
			if(dds == 0.0) {	// reset output variables
				xn = Double.NaN; yn = Double.NaN;
			} else {
				// The normal is the tangent turned clockwise, so it points right of the direction
				// from point 1 to point 2. Example: dx = 1, dy = 0 gives (0, -1).
				dds = Math.Sqrt(dds); xn = dy / dds; yn = -dx / dds;
			}
			// In flat geographic mode the x component is divided by the cosine of the
			// mid-latitude, so the result is in degree units and no longer of unit length.
			if(opt==CoordSysOpt.Geographic && !jasfer3D)
				xn = xn / Math.Cos(degrad_hp * 0.5 * (y1 + y2));
		}

		// input
		//    x1,y1 = coordinates of point on line
		//    x2,y2 = coordinates of end point of line
		// output
		//    xu = x coordinate of point half way between
		//    yu = y coordinate of point half way between
		static void half(double x1, double y1, double x2, double y2, out double xu, out double yu, CoordSysOpt opt, bool jasfer3D) {
			if(opt == CoordSysOpt.Geographic && jasfer3D) {
				double x1g, y1g, z1g, x2g, y2g, z2g;
				sphertoCart3D(x1, y1, out x1g, out y1g, out z1g); sphertoCart3D(x2, y2, out x2g, out y2g, out z2g);

				double xanow, yanow;
				// The chord midpoint maps to the middle of the great-circle arc.
				Cart3Dtospher(0.5 * (x1g + x2g), 0.5 * (y1g + y2g), 0.5 * (z1g + z2g), out xanow, out yanow, Math.Max(x1,x2));
				xu = xanow; yu = yanow;
			} else {
				xu = 0.5 * (x1 + x2); yu = 0.5 * (y1 + y2); // midpoint
			}
		}

		// Compute the intersection of line segments (x1,y1)-(x2,y2) and (x3,y3)-(x4,y4)
		// note: SL and SM are the dimensionless segment parameteric distances at the cross point: works also when the segments do not cross
		// (xcr,ycr) = coordinates of intersection point
		//   JACROS  1/0 = yes/no crossing
		//   sl      segment parameter for (x1,y1)-(x2,y2) at crossing point
		//   sm      segment parameter for (x3,y3)-(x4,y4) at crossing point
		//   xcr     x coordinate of crossing point
		//   ycr     y coordinate of crossing point
		//   crp     cross product of first and second segments: <0 if right-handed, >0 if left-handed
		//           normalized by their length only if crp is -1234 on input
		public static void CROSS(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out int JACROS, out double SL, out double SM, out double XCR, out double YCR, ref double CRP, CoordSysOpt opt, double DMISS=double.NaN) {
			const double ctol = 1.0e-9;
			double det, ds12x, ds12y, ds34x, ds34y, dsx, dsy;

			XCR = 0.0;
			YCR = 0.0;
			if(double.IsNaN(CRP))
				CRP = 0d;
			double cros = 0.0;
			// CRP = -1234 on input asks for the cross product normalized by both segment lengths;
			// the flag is cleared here.
			if(Math.Abs(CRP + 1234) < 0.5) {
				//	   x1,y1,x2,y2,x3,y3,x4,y4 are dimensionless: 0<= xi,yi <= 1
				//	   thus crp*det is proportional to determinant, good to compare with certain tolerance
				cros = 1.0; CRP = 0.0;
			}
			JACROS = 0;
			double tol = 1.0e-5;
			SL = DMISS; SM = DMISS;
			getdxdy(x1, y1, x2, y2, out dsx, out dsy, opt);
			getdxdy(x3, y3, x4, y4, out ds34x, out ds34y, opt);
			getdxdy(x1, y1, x3, y3, out ds12x, out ds12y, opt);

			//	  determinant of linear system: (dsx -ds34x)*(SL,SM)^t = (-dx12,-dy12)^t
			det = ds34x * dsy - ds34y * dsx;
			double dmax = dsx;
			if(dmax < dsy) dmax = dsy;
			if(dmax < ds34x) dmax = ds34x;
			if(dmax < ds34y) dmax = ds34y;
			tol = Math.Max(tol * dmax, ctol);
			// Nearly parallel segments return here with JACROS 0, SL and SM equal to DMISS, XCR
			// and YCR 0, and CRP as set above. The tolerance scales with the largest segment
			// component but never drops below ctol.
			if(Math.Abs(det) < tol) return;
			// solve for the segment parameters
			SM = (ds12y * dsx - ds12x * dsy) / det;
			SL = (ds12y * ds34x - ds12x * ds34y) / det;
			// The crossing point is interpolated in the input coordinates and is set even when the
			// segments do not overlap.
			XCR = x1 + SL * (x2 - x1); YCR = y1 + SL * (y2 - y1);
			// Endpoints are included, so segments that touch at an end count as crossing.
			if(0.0 <= SM && SM <= 1.0 && 0.0 <= SL && SL <= 1.0) JACROS = 1;

			// cross product determinant: det = ds34x * dsy - ds34y * dsx, the sin(phi) phi is angle from segment 1 to seg 2 right-handed
			if(cros == 1.0) {
				CRP = -det / (Math.Sqrt(dsx * dsx + dsy * dsy) * Math.Sqrt(ds34x * ds34x + ds34y * ds34y) + 1e-8);
			} else {
				// Example: segment 1 pointing east (1,0) and segment 2 pointing north (0,1) give
				// det = -1, so CRP = +1; the normalized form also gives about +1.
				CRP = -det;
			}

		}
		// DISTANCE BETWEEN POINT AND LINE: project point to segment
		// If projection is beyond segment, distance is from closest end point
		// input
		//    x3,y3 = coordinates of query point
		//    x1,y1 = coordinates of segment starting point
		//    x2,y2 = coordinates of segment end point
		//    opt = coordinate type
		//    isGeo3D = true: 3D on sphererical earth for  geographic coordinates
		// output
		//     JA   =1 projection computed, =0 segment has zero length
		//     DIS = distance between point and projection to segment
		//     XN  = coordinate of projection to segment
		//     YN  = coordinate of projection to segment 
		//     RLOUT = S-cordinate on segment, =0 at start,1 at end
		// Input                      [x3,y3]
		// [x1,y1]   -------------[xp,yp]+-   [x2,y2]
		// Output
		// [xp,yp] = projection of [x3,y3] to line-segment, but constrained to within [x1,y1] and [x2,y2]
		// RLOUT   = parameter range from 0 to 1 when projection is within segment
		// distance of [x3,y3] to [xp,yp]
		public static void dLINEDIS3(double x3, double y3, double x1, double y1, double x2, double y2, out int JA, out double DIS, out double XN, out double YN, out double RLOUT, CoordSysOpt opt, bool isGeo3D) {
			// default values
			DIS = Double.NaN; XN = Double.NaN; YN = Double.NaN; JA = 0;
			double x1g, x2g, y1g, y2g, z1g, z2g, x3g, y3g, z3g;
			double dx, dy, dz12, dx23, dy23, dz23;
			double denom, cS, xP, yP, zP;
			if(opt!=CoordSysOpt.Geographic || !isGeo3D) {
				// in flat plane
				dx = getdx(x1, y1, x2, y2, opt); dy = getdy(x1, y1, x2, y2, opt);		// (dx, dy) is vector along segment
				dx23 = getdx(x1, y1, x3, y3, opt); dy23 = getdy(x1, y1, x3, y3, opt);	// is vetor from starting point to query point [x3,y3]

				denom = dbdistance(x2, y2, x1, y1, opt, isGeo3D, Double.NaN);
				denom *= denom;
				RLOUT = 0.0;
				if(denom != 0.0) {
					// point is perpendicular projection of point [x3,y3] to line [x1,y1]-[x2,y2]
					cS = (dx23 * dx + dy23 * dy) / denom;
					// RLOUT keeps the unclamped parameter, below 0 or above 1 when the foot lies
					// beyond an end; the point and distance use the clamped value.
					RLOUT = cS;
					cS = Math.Max(Math.Min(1.0, cS), 0.0);
					JA = 1;
					// The foot is interpolated in the input coordinates, while DIS is in true
					// metres for geographic input.
					XN = x1 + cS * (x2 - x1); YN = y1 + cS * (y2 - y1);
					// distance from projection point [xp,yp] to [x3,y3]
					DIS = dbdistance(x3, y3, XN, YN, opt, isGeo3D, Double.NaN);
				}
			} else {
				// On sphere use spherical cord length on unit sphere
				// first convert to 3d cartesian
				sphertoCart3D(x1, y1, out x1g, out y1g, out z1g);
				sphertoCart3D(x2, y2, out x2g, out y2g, out z2g);
				sphertoCart3D(x3, y3, out x3g, out y3g, out z3g);

				//	  (dx, dy, dz) is vector along segment, dx23, dy23, dz23 is vetor from starting point to query point [x3,y3]
				dx = x2g - x1g; dy = y2g - y1g; dz12 = z2g - z1g;
				dx23 = x3g - x1g; dy23 = y3g - y1g; dz23 = z3g - z1g;

				//	  project point to segment
				denom = dx * dx + dy * dy + dz12 * dz12;
				RLOUT = 0.0;
				if(denom != 0.0) {
					// point is perpendicular projection of point [x3,y3,z3] to line [x1,y1,z1]-[x2,y2,z2]
					cS = (dx23 * dx + dy23 * dy + dz23 * dz12) / denom;
					RLOUT = cS;
					cS = Math.Max(Math.Min(1.0, cS), 0.0);
					JA = 1;
					//	   distance between projection point and [x3,y3,z3]
					xP = x1g + cS * dx; yP = y1g + cS * dy; zP = z1g + cS * dz12;
					dx = xP - x3g; dy = yP - y3g; dz12 = zP - z3g;
					DIS = Math.Sqrt(dx * dx + dy * dy + dz12 * dz12);
					//	   back to 2d coordinates; pick x coordinate in range of original line
					//	   so that line connectivity structure is maintained
					double xrf = x1;
					if(xrf < x2) {
						xrf = x2;
					}
					if(xrf < x3) {
						xrf = x3;
					}
					Cart3Dtospher(xP, yP, zP, out XN, out YN, xrf);
				}
			}
		}

		// PINPOK - determine if a point is inside or on a polygon
		// 
		// INPUTS
		// XL, YL     : Coordinates of the point
		// X, Y       : Coordinates of the polygon
		// N          : Number of vertices in X & Y
		// JINS       : option for treating the result: =0 inverts the result
		// 
		// OUTPUTS
		// INSIDE     : Determines if point is inside polygon:
		//              1 - inside or on a boundary
		//              0 - outside
		public static void PINPOK(double XL, double YL, int N, double[] X, double[] Y, out int INSIDE, int jins, double dmiss) {
			double XMIN, XMAX;
			int J, L;
			// STEP 1. INITIALIZE, AND CHECK AND DEFINE TRANSITION CRITERIA    
			if(N <= 2) {
				INSIDE=1;
				if(jins == 0) INSIDE = 1 - INSIDE;
			} else {
				int nL;
				// The polygon ends at the first NaN in X, and nL is the index of the last vertex
				// before it. The loop reads vertices 0 through nL and closes the ring from nL back
				// to 0.
				for(nL = 0; nL < N; nL++)
					if(double.IsNaN(X[nL])) break;
				nL = nL - 1;
				INSIDE = 0;
				double XAELIP = 0;
				J = 0;

				// STEP 2. CHECK NEXT SEGMENT OF POLYGON
				do {
					L = J;
					int K = L + 1; if(K > nL) K = 0;
					double xKL = X[L], xK = X[K], yL = Y[L], yK = Y[K];
					XMIN = Math.Min(xKL, xK); XMAX = Math.Max(xKL, xK);

					//*	VERIFY THAT THE LINE SEGMENT IS WITHIN X-RANGE TO CHECK FOR INTERSECTION
					if(XL >= XMIN && XL <= XMAX) {
						//*	THE POINT IS EXACTLY AT ONE OF THE VERTICES OR ON A VERTICAL OR HORIZONTAL EDGE
						if((XL == xKL && YL == yL) || ((xKL == xK) && (YL >= Math.Min(yL, yK) && YL <= Math.Max(yL, yK))) ||
							((YL == yL) && (yL == yK))) {
							INSIDE=1;
							if(jins == 0) INSIDE = 1 - INSIDE;
							return;
						}
						//*	FIND INTERSECTION
						if(xKL != xK) {
							//*	SCAN ALONG THE LINE UNTIL REACH OR PASS POINT-OF-INTEREST (PX,PY)
							double SLARGE = (XL - xKL) / (xK - xKL);
							// TEST > 0 means the edge lies above the point at x = XL, so each such
							// edge is one crossing of an upward ray and toggles INSIDE.
							double TEST = yL - YL + SLARGE * (yK - yL);
							if(TEST == 0) {
								//*		POINT WITHIN AN EDGE
								INSIDE=1;
								if(jins == 0) INSIDE = 1 - INSIDE;
								return;
							} else if(TEST > 0) { // passed to the right

								// DEAL WITH INTERSECTION AT VERTEXES
								if(XL == xKL || XL == xK) {
									if(xKL > XL || xK > XL) XAELIP = XAELIP + 1;
								}
								INSIDE = 1 - INSIDE;
							}
						}
					}

					J = J + 1;
					//*	CHECK WHETHER NO MORE SEGMENTS
				} while(J <= nL);

				if((XAELIP % 2) != 0) INSIDE=1 - INSIDE;
			}

			if(jins == 0) INSIDE = 1 - INSIDE;
		}

		// Bi-linear transformation between two quadrilaterals
		// the nodes must be in order (counterclockwise or clockwise)
		// but the correspondence of the nodes in 1,2,3,4 -> uv is arbitrary 
		// Input
		//   xa, ya = global x, y coordinates of the 4 nodes
		//   X0   = Point whose interpolation weights w[4] are to be determined
		//   Y0    
		// Output 
		//   W   = 4 weights
		//   IER = error flag: = 1, transformation failed due to degenerate quadrilateral 
		public static void BILIN5(double[] xa, double[] ya, double x0, double y0, out double[] w, out int ier) {
			// ----------------------------------------------------------------------
			// psi   = w1*(1-u)*(1-v) + w2*u*(1-v) + w3*u*v + w4*v*(1-u) = 0             
			// omega = w1*(1-u)*(1-v) + w2*u*(1-v) + w3*u*v + w4*v*(1-u) = 0             
			// solve by elimination                                                      
			// ----------------------------------------------------------------------
			double ux, vx;
			w = new double[4];
			Array.Clear(w, 0, 4);
			ier = 0;
			double x1 = xa[0], y1 = ya[0],
				x2 = xa[1], y2 = ya[1],
				x3 = xa[2], y3 = ya[2],
				x4 = xa[3], y4 = ya[3];
			double x = x0, y = y0;
			double b1 = x2 - x1, c1 = y2 - y1, a2 = x3 - x1, b2 = y3 - y1, c2 = x4 - x1, b3 = y4 - y1, det = b1 * b3 - c1 * c2;
			if(Math.Abs(det) < 1.0e-20) {
				ier = 1;
				return;
			}
			// c and d are the point's coordinates in the frame of edges 1->2 and 1->4, and a and b
			// are node 3's. In that frame the bilinear map reads c = v(1+(a-1)u), d = u(1+(b-1)v),
			// which the branches below solve for v = vx and u = ux.
			double a = (b3 * a2 - c2 * b2) / det, b = (-c1 * a2 + b1 * b2) / det, c = (b3 * (x - x1) - c2 * (y - y1)) / det, d = (-c1 * (x - x1) + b1 * (y - y1)) / det;
			// Node 3 must not lie behind either edge from node 1 in that frame.
			if(a < 0 || b < 0) {
				ier = 1;
				return;
			}
			if(Math.Abs(a - 1) < 1.0e-07) {
				vx = c;
				if(Math.Abs(b - 1) < 1.0e-07) ux = d;
				else {
					if(Math.Abs(1 + (b - 1) * c) < 1.0e-06) {
						ier = 1;
						return;
					}
					ux = d / (1 + (b - 1) * c);
				}
			}
			else if(Math.Abs(b - 1) < 1.0e-06) {
				ux = d;
				if(Math.Abs(1 + (a - 1) * d) < 1.0e-06) {
					ier = 1;
					return;
				}
				vx = c / (1 + (a - 1) * d);
			}
			else {
				double AA = b - 1;
				double BB = 1 + (a - 1) * d - (b - 1) * c;
				double CC = -c;
				// Eliminating ux gives this quadratic in vx. The + root is taken, and a
				// discriminant below 1e-6 is reported as failure.
				double disc = BB * BB - 4 * AA * CC;
				if(disc < 1.0e-06) {
					ier = 1;
					return;
				}
				vx = (-BB + Math.Sqrt(disc)) / (2 * AA);
				ux = ((b - 1) * (vx - c) + (a - 1) * d) / (a - 1);
			}
			// The four weights always sum to 1. Example: unit square (0,0),(1,0),(1,1),(0,1) with
			// point (0.25,0.5) gives a = b = 1, vx = 0.25, ux = 0.5 and w = 0.375, 0.125, 0.125,
			// 0.375.
			w[0] = (1.0 - vx) * (1.0 - ux);
			w[1] = vx * (1.0 - ux);
			w[2] = vx * ux;
			w[3] = ux * (1.0 - vx);
		}

		// Transform one point
		public static (double x2, double y2) Transform(ICoordinateTransformation trans, double x1, double y1) {
			double x2 = x1, y2 = y1;
			if (trans != null) {
				try {
					double[] pts = { x1, y1 };
					pts = trans.MathTransform.Transform(pts);

					// Check for invalid transform results
					if (pts != null && !double.IsNaN(pts[0]) && !double.IsNaN(pts[1])) {
						x2 = pts[0];
						y2 = pts[1];
					}
				} catch (Exception ex) {
					Console.WriteLine($"[Projection] Point transform failed ({x1:G6}, {y1:G6}): {ex.Message}");
				}
			}
			return (x2, y2);
		}

		public static void Transform(ICoordinateTransformation trans, ref double x, ref double y) {
			if (trans != null && !double.IsNaN(x) && !double.IsNaN(y)) {
				try {
					trans.MathTransform.Transform(ref x, ref y);
				} catch (Exception ex) {
					Console.WriteLine($"[Projection] Point transform failed ({x:G6}, {y:G6}): {ex.Message}");
				}
			}
		}

		public static double Radius(Point3D p0, float delta, bool geographic=false) {
			Point3D p1=new Point3D(p0.X+delta,p0.Y,0);
			if(geographic) {
				// Here delta is added to p0's projected x in its own zone and the shifted point
				// converted back, not added to the longitude.
				var ptmp = new Projection {Zone = EVRALIX.Common.Mapping.Projection.UtmZone(p0.X, p0.Y)};
				double xu, yu; ptmp.Geo_2_UTM(p0.X, p0.Y, out xu, out yu);
				p1 = new Point3D(xu + delta, yu, 0);
				double xgeo, ygeo; ptmp.UTM_2_Geo(p1.X, p1.Y, out xgeo, out ygeo);
				p1.Assign(xgeo, ygeo, 0);
			}
			return p0.Distance(p1);
		}
	}
}
