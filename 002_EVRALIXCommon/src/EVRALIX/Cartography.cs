/*
 * Builds and converts WGS84/UTM coordinate systems with ProjNet and provides the planar and
 * spherical geometry used on coordinates in those systems. Coordinate systems come from signed UTM
 * zone numbers, from WKT text that FormatProjection first rebuilds into a fixed element order, or
 * from MapInfo CoordSys strings. Forward and inverse transformations from these systems feed the
 * two Transform overloads, which log failures and leave the point unchanged. Zones are passed
 * around as signed ints: negative means southern hemisphere and 0 means no zone. The geometry
 * routines switch on isGeo flags between plain coordinate differences, ellipsoid-scaled metres and
 * 3D Cartesian chords, sharing the static radius and degree/radian factors declared at the end of
 * the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ProjNet;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using NetTopologySuite.Geometries;
using System.Security.Cryptography;

namespace EVRALIX
{
    // 坐标系统
    public static class Cartography
    {
        /// <summary>
        /// WGS84 semi-major axis in metres, used by the WKT builders and by the two
        /// radius-of-curvature helpers.
        /// </summary>
        public const double SEMI_MAJOR_AXIS = 6378137.0;
        /// <summary>
        /// Inverse flattening (1/f); Spheroid writes it with nine decimals, so it appears as
        /// 298.257223563.
        /// </summary>
        public const double INVERSE_FLATTENING = 298.257223563;
        /// <summary>
        /// UTM scale factor on the central meridian, passed to Projection by WKT_UTM.
        /// </summary>
        public const double SCALE_FACTOR = 0.9996;
        /// <summary>
        /// Written into every WKT built by Projection as False_Easting, so central-meridian
        /// eastings come out as 500000.
        /// </summary>
        public const double FALSE_EASTING = 500000.0;

        // 根据经度计算UTM投影带
        public static int GetZone(double longitude, double latitude)
        {
            // Base zone from 6-degree strips: lon 10.5 gives ceil(190.5/6) = ceil(31.75) = 32. A
            // longitude exactly on a strip edge falls into the lower zone (lon 0 gives 30), and
            // lon -180 gives 0.
            int zone = (int)Math.Ceiling((longitude + 180) / 6);
            // Overrides the base zone inside the rectangle from latitude 56 to 64 and longitude 3
            // to 13, so lon 4.0 at lat 60 returns 32 instead of 31.
            if (latitude >= 56.0 && latitude < 64.0 && longitude >= 3.0 && longitude < 13.0)
            {
                zone = 32;
            }
            else if (latitude >= 72.0 && latitude < 84.0)
            {
                // Between latitudes 72 and 84, longitudes 0 to 42 are mapped onto the odd zones
                // 31, 33, 35 and 37; longitudes outside 0..42 keep the base zone.
                if (longitude >= 0.0 && longitude < 9.0) zone = 31;
                else if (longitude >= 9.0 && longitude < 21.0) zone = 33;
                if (longitude >= 21.0 && longitude < 33.0) zone = 35;
                if (longitude >= 33.0 && longitude < 42.0) zone = 37;
            }
            // The hemisphere is carried in the sign: lat -33, lon 151 gives base zone 56 and
            // returns -56. Latitude 0 counts as north.
            if (latitude < 0) zone = -zone;
            return zone;
        }

        // 中央子午经线
        public static double CentralMeridian(int zone)
        {
            // Dropping the sign lets a southern zone share its northern twin's meridian.
            zone = Math.Abs(zone);
            // Zone 31 gives 186 - 183 = 3 and zone 50 gives 300 - 183 = 117. Zones 1 to 30 take
            // the +177 branch and come out 360 higher than the usual signed longitude: zone 30
            // gives 357, which is -3 plus 360.
            return 6 * zone + (zone >= 31 ? -183 : 177);
        }

        // 坐标系统是否为地理坐标系
        public static bool IsGeographic(CoordinateSystem coordSys)
        {
            // Any other CoordinateSystem subtype, including projected ones, gives false. A null
            // argument also gives false.
            return coordSys is GeographicCoordinateSystem;
        }

        // 通过Dmap定义文本创建坐标系统
        public static CoordinateSystem GetCoordSys(String text)
        {
            // Stays null if parsing fails, so callers must check the result.
            CoordinateSystem coordSys = null;
            try
            {
                // FormatProjection rewrites only PROJCS text; GEOGCS and other WKT reach
                // CreateFromWkt unchanged.
                String wkt = FormatProjection(text);
                CoordinateSystemFactory factory = new CoordinateSystemFactory();
                coordSys = factory.CreateFromWkt(wkt);
            }
            catch (Exception e)
            {
                // Any failure in formatting or parsing is written to the console together with the
                // input text, and null is returned.
                Console.WriteLine("Error: " + e.Message + "\n" + text);
            }

            return coordSys;
        }

        // 创建坐标系统
        public static CoordinateSystem GetCoordSys(int utmZone, bool isGeo = false)
        {
            CoordinateSystem coordSys = null;
            // isGeo takes precedence over the zone. Zone 0 with isGeo false returns null. The
            // zone's sign picks the hemisphere: positive means north.
            if (isGeo) coordSys = GeographicCoordinateSystem.WGS84;
            else if (utmZone != 0) coordSys = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(utmZone), utmZone > 0);

            return coordSys;
        }

        // 获取坐标系统转换类，用于点坐标的投影变换
        public static ICoordinateTransformation GetCoordTrans(CoordinateSystem src, CoordinateSystem dst)
        {
            // A null on either side yields a null transformation, which both Transform overloads
            // treat as "leave the point unchanged".
            if (src == null || dst == null) return null;

            try
            {
                CoordinateTransformationFactory factory = new CoordinateTransformationFactory();
                // If the factory throws, the failure is logged with both system names and null is
                // returned.
                return factory.CreateFromCoordinateSystems(src, dst);
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Projection] Transform setup failed ({src.Name} → {dst.Name}): {e.Message}");
                return null;
            }
        }

        // 获取逆投影转换类
        public static ICoordinateTransformation GetInvCoordTrans(ICoordinateTransformation trans)
        {
            if (trans == null) return null;
            try
            {
                CoordinateTransformationFactory factory = new CoordinateTransformationFactory();
                // The inverse is built by running the factory again with source and target
                // swapped, so it is an independent transformation object.
                return factory.CreateFromCoordinateSystems(trans.TargetCS, trans.SourceCS);
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Projection] Inverse transform setup failed: {e.Message}");
                return null;
            }
        }

        // 根据坐标系统创建MapInfo坐标系统定义文本
        public static String GetMapinfoCoordSys(CoordinateSystem coordSys)
        {
            // Default text for anything that is neither projected nor geographic, including null.
            String mapinfo = "CoordSys NonEarth Units \"m\"";
            if (coordSys is ProjNet.CoordinateSystems.ProjectedCoordinateSystem)
            {
                double cm, sf, fe, fn;
                // Every projected system is written as MapInfo projection type 8 with datum 104,
                // whatever its projection. Its four parameters are read by their ProjNet names.
                IProjection projection = ((ProjectedCoordinateSystem)coordSys).Projection;
                cm = projection.GetParameter("central_meridian").Value;
                sf = projection.GetParameter("scale_factor").Value;
                fe = projection.GetParameter("false_easting").Value;
                fn = projection.GetParameter("false_northing").Value;
                // Latitude of origin is always written as 0. For the system with central meridian
                // 117 this produces "CoordSys Earth Projection 8, 104, "m", 117, 0, 0.9996,
                // 500000, 0 ", including the trailing space.
                mapinfo = string.Format("CoordSys Earth Projection 8, 104, \"m\", {0}, 0, {1}, {2}, {3} ", cm, sf, fe, fn);
            }
            else if (coordSys is GeographicCoordinateSystem)
            {
                mapinfo = "CoordSys Earth Projection 1, 0";
            }
            return mapinfo;
        }

        // 根据MapInfo坐标系统定义文本创建坐标系统
        public static CoordinateSystem ReadMapinfoCoordSys(String text)
        {
            CoordinateSystem coordSys = null;
            // Only the two prefixes that GetMapinfoCoordSys writes are recognised; any other text
            // returns null, and null text throws.
            if (text.StartsWith("CoordSys Earth Projection 1, 0"))
            {
                coordSys = GeographicCoordinateSystem.WGS84;
            }
            else if (text.StartsWith("CoordSys Earth Projection 8, 104, \"m\","))
            {
                // Substring(38) skips the 38-character prefix up to and including the comma after
                // "m". Splitting on runs of spaces and commas then must yield at least five
                // numbers, in the order central meridian, latitude, scale, easting, northing.
                // Fewer throw IndexOutOfRangeException, and a non-number throws FormatException.
                String[] parameters = System.Text.RegularExpressions.Regex.Split(text.Substring(38).Trim(), "[\\s,]+");
                double cm = Double.Parse(parameters[0]);
                double lat = Double.Parse(parameters[1]);
                double sf = Double.Parse(parameters[2]);
                double fe = Double.Parse(parameters[3]);
                double fn = Double.Parse(parameters[4]);
                // The zone comes from the central meridian and latitude of origin: cm 117 and lat
                // 0 give ceil(297/6) = 50.
                int zone = GetZone(cm, lat);
                // The suffix is N only when the false northing is exactly 0; any other value is
                // named S.
                String name = String.Format("WGS_1984_UTM_Zone_{0}{1}", zone, fn == 0 ? "N" : "S");
                List<ProjectionParameter> listProjParameters = new List<ProjectionParameter>(4);
                listProjParameters.Add(new ProjectionParameter("central_meridian", cm));
                listProjParameters.Add(new ProjectionParameter("latitude_of_origin", lat));
                listProjParameters.Add(new ProjectionParameter("scale_factor", sf));
                listProjParameters.Add(new ProjectionParameter("false_easting", fe));
                listProjParameters.Add(new ProjectionParameter("false_northing", fn));

                CoordinateSystemFactory factory = new CoordinateSystemFactory();
                // The generated name is used both for the projection and for the projected system.
                // The parameters are the five read above, under the names ProjectionParameters
                // also uses.
                IProjection projection = factory.CreateProjection(name, name, listProjParameters);
                // The result is a WGS84-based system in metres with east/north axes.
                coordSys = factory.CreateProjectedCoordinateSystem(
                    name,
                    GeographicCoordinateSystem.WGS84,
                    projection,
                    LinearUnit.Metre,
                    new AxisInfo("East", AxisOrientationEnum.East),
                    new AxisInfo("North", AxisOrientationEnum.North));
            }

            return coordSys;
        }

        /// <summary>
        /// Maps a numeric option code to display text. Code 0 gives zone text only for |utmz| from
        /// 1 to 60, so (0, -50) gives "UTM Zone -50 Projected Coordinate System". Code 1 is
        /// geographic. Code 2 gives the system's name, or "" when it is null. Code 3 gives "No
        /// Projection". Any other code gives the laboratory text.
        /// </summary>
        public static string GetCoordSysType(int ISWGS84, int utmz, CoordinateSystem _coordSys)
        {
            switch (ISWGS84)
            {
                case 0:
                    if (Math.Abs(utmz) > 0 && Math.Abs(utmz) <= 60)
                    {
                        return string.Format("UTM Zone {0} Projected Coordinate System", utmz);
                    }
                    // A code-0 zone of 0 or beyond 60 leaves the switch and gets the laboratory
                    // text below.
                    break;
                case 1:
                    return "WGS84 Geographic Coordinate System (Longitude/Latitude)";
                case 2:
                    if (_coordSys == null)
                    {
                        return "";
                    }
                    return _coordSys.Name;
                case 3:
                    return "No Projection";
            }
            return "Laboratory Model without Map Projection";
        }

        /// <summary>
        /// The same text for a coordinate system option: geographic as code 1, a system given by
        /// its definition (no zone) as code 2, a zone as code 0.
        /// </summary>
        public static string GetCoordSysType(EVRALIX.Common.Mapping.CoordSysOpt opt, int utmz, CoordinateSystem _coordSys)
        {
            // Geographic maps to 1, and UserDefined with zone 0 maps to 2. Every other case,
            // including UserDefined with a non-zero zone, maps to 0, which shows zone text or the
            // laboratory text when the zone is out of range.
            int code = opt == EVRALIX.Common.Mapping.CoordSysOpt.Geographic ? 1
                : (opt == EVRALIX.Common.Mapping.CoordSysOpt.UserDefined && utmz == 0 ? 2 : 0);
            return GetCoordSysType(code, utmz, _coordSys);
        }

        // 计算指定UTM投影带的边界
        public static Envelope CalculateUTMEnvelope(int utmZoneNumber)
        {
            // X bounds are the zone's edge longitudes times one million: zone 31 gives (186 - 183)
            // * 1e6 = 3e6 and (186 - 177) * 1e6 = 9e6. Zone 0 takes the positive branch.
            double left, right, left48, right48, false_northing;

            if (utmZoneNumber >= 0)
            {
                left = (utmZoneNumber * 6 - 183) * 1000000;
                right = (utmZoneNumber * 6 - 177) * 1000000;
                false_northing = 0;
                left48 = 8.4e07;
            }
            else
            {
                left = (Math.Abs(utmZoneNumber) * 6 - 183) * 1000000;
                right = (Math.Abs(utmZoneNumber) * 6 - 177) * 1000000;
                false_northing = 1e6;
                left48 = 0;
            }

            // Envelope(x1, x2, y1, y2) orders each pair, so a northern zone spans Y 0 to 8.4e7 and
            // a southern zone spans Y 0 to 1e6.
            return new Envelope(left, right, false_northing, left48);
        }

        /// <summary>
        /// Whether an extent lies where UTM eastings/northings can: eastings 100,000 to 900,000 m
        /// and northings 0 to 10,000,000 m. A local (laboratory) grid near the origin does not.
        /// </summary>
        public static bool IsUtmRange(double xmin, double ymin, double xmax, double ymax)
        {
            // The bounds are inclusive and do not depend on the zone. A laboratory grid of 0..1000
            // fails the first test, xmin >= 100000.
            return xmin >= 100000 && xmax <= 900000 && ymin >= 0 && ymax <= 10000000;
        }

        public static bool ValidateCoordinates(double[] coordinates, Envelope envelope)
        {
            // Inclusive bounds test of coordinates[0] as X and coordinates[1] as Y. An array
            // shorter than two elements or a null envelope throws.
            return (coordinates[0] >= envelope.MinX) && (coordinates[0] <= envelope.MaxX) && (coordinates[1] >= envelope.MinY) && (coordinates[1] <= envelope.MaxY);
        }

        // 判断坐标范围是否在坐标系统有效区域
        public static bool IsCoordinatesValid(double xmin, double ymin, double xmax, double ymax, CoordinateSystem coordSys, int utmzone)
        {
            // 简化版本：允许所有坐标范围通过
            return true;
        }

        // 判断经纬度坐标是否在坐标系统有效区域
        public static bool IsCoordinatesValid(double x, double y, CoordinateSystem coordSys)
        {
            // 简化版本：允许所有坐标通过
            return true;
        }

        // 从WKT中提取UTM分带信息
        public static int GetUtmZoneFromWkt(string wkt)
        {
            // Zero is the "no zone" value, and GetUtmZone falls back on it.
            if (string.IsNullOrEmpty(wkt)) return 0;
            
            // 查找UTM zone信息
            string pattern = @"UTM zone (\d+)([NS])";
            // The match is case-sensitive and needs the words "UTM zone", digits and N or S, so
            // "...UTM zone 33S..." matches. Names built by WKT_UTM, such as
            // "WGS_1984_UTM_Zone_50N", do not match and take GetUtmZone's parameter fallback.
            Match match = Regex.Match(wkt, pattern);
            
            if (match.Success)
            {
                string zoneNumber = match.Groups[1].Value;
                string direction = match.Groups[2].Value;
                
                // The group holds only digits, so TryParse fails only on a number too large for
                // int, which returns 0.
                if (int.TryParse(zoneNumber, out int zone))
                {
                    // 对于南半球的UTM带，返回负值
                    if (direction.Equals("S", StringComparison.OrdinalIgnoreCase))
                    {
                        // "33S" becomes -33, keeping the signed-zone convention of GetZone.
                        zone = -zone;
                    }
                    return zone;
                }
            }
            
            return 0;
        }

        // 获取UTM分带（优先从WKT中提取）
        public static int GetUtmZone(int utmZone, CoordinateSystem coordSys)
        {
            // Tries three sources in order: a zone named in the WKT text, then a zone derived from
            // a projected system's central meridian and latitude of origin, then the caller's
            // utmZone. A null coordSys skips the first two sources.
            int actualZone = utmZone;
            
            // 优先从WKT中提取UTM分带信息
            actualZone = GetUtmZoneFromWkt(coordSys?.WKT);
            
            // 如果从WKT中无法获取，尝试从坐标系统参数推导
            if (actualZone == 0 && coordSys is ProjectedCoordinateSystem projCs)
            {
                IProjection projection = projCs.Projection;
                double cm = projection.GetParameter("central_meridian").Value;
                double lat = projection.GetParameter("latitude_of_origin").Value;
                // The sign comes from latitude_of_origin through GetZone, not from false northing.
                // With origin 0 and meridian 117 this gives +50.
                actualZone = GetZone(cm, lat);
            }
            
            // 如果仍然无法获取，返回原始值
            if (actualZone == 0)
            {
                // Used only when neither the WKT nor the parameters produced a zone.
                return utmZone;
            }
            
            return actualZone;
        }

        // 生成UTM分带的WKT
        public static string WKT_UTM(double longitude, double latitude)
        {
            // 根据经纬度计算投影分带
            int zone = GetZone(longitude, latitude);

            // 根据分带计算中央子午线经度
            double lambda0 = CentralMeridian(zone);

            // 创建参考椭球体
            string spheroid = Spheroid("WGS_1984", SEMI_MAJOR_AXIS, INVERSE_FLATTENING);

            // 定义地理坐标系
            string geogcs = GeoGCS("GCS_WGS_1984", Datum("D_WGS_1984", spheroid));

            // 定义投影坐标系
            string projection = Projection(lambda0, latitude, SCALE_FACTOR);
            // lon 117, lat 30 gives zone 50, meridian 117 and name "WGS_1984_UTM_Zone_50N".
            // Projection recomputes a zone from the meridian and the latitude, but only that
            // zone's sign is used, to choose the false northing.
            string name = String.Format("WGS_1984_UTM_Zone_{0}{1}", Math.Abs(zone), zone > 0 ? "N" : "S");

            // 返回WKT字符串
            return $"PROJCS[\"{name}\",{geogcs},{projection}]";
        }

        // 生成WGS84经纬度的WKT
        public static string WKT_WGS84(double longitude, double latitude)
        {
            // 创建参考椭球体
            string spheroid = Spheroid("WGS 84", SEMI_MAJOR_AXIS, INVERSE_FLATTENING);

            // 定义地理坐标系
            string geogcs = GeoGCS("WGS 84", Datum("WGS_1984", spheroid));

            // 返回经纬度WKT字符串
            return geogcs;
        }

        // 定义投影坐标系
        public static string Projection(double meridian, double latitude, double scale)
        {
            // 根据纬度计算投影分带
            int zone = GetZone(meridian, latitude);
            // Returns a comma-joined list of elements without a PROJCS wrapper; WKT_UTM supplies
            // the wrapper.
            string transverse = "PROJECTION[\"Transverse_Mercator\"]";
            string easting = $"PARAMETER[\"False_Easting\",{FALSE_EASTING}]";
            // A negative (southern) zone, which here means latitude < 0, gets false northing 1e7;
            // otherwise it is 0.
            string northing = $"PARAMETER[\"False_Northing\",{(zone < 0 ? 1e7 : 0)}]";
            string cm = $"PARAMETER[\"Central_Meridian\",{meridian}]";
            string sf = $"PARAMETER[\"Scale_Factor\",{scale}]";
            // Latitude of origin is written as 0 whatever latitude is passed in.
            string lat = $"PARAMETER[\"Latitude_Of_Origin\",{0}]";
            // Linear unit metre with factor 1, written as the last element the way
            // FormatProjection also orders it.
            string unit = Unit("Meter", "1");

            return $"{transverse},{easting},{northing},{cm},{sf},{lat},{unit}";
        }

        // 定义参考椭球体
        public static string Spheroid(string name, double r, double f)
        {
            // The radius uses default formatting (6378137), and the inverse flattening is fixed at
            // nine decimals.
            return $"SPHEROID[\"{name}\",{r},{f:F9}]";
        }

        // 定义基准面
        public static string Datum(string name, string spheroid)
        {
            return $"DATUM[\"{name}\",{spheroid}]";
        }

        // 定义地理坐标系
        public static string GeoGCS(string name, string datum)
        {
            // 定义本初子午线
            string primem = "PRIMEM[\"Greenwich\",0]";
            // The factor is pi/180, written as a literal string so its digits appear exactly.
            string unit = Unit("Degree", "0.017453292519943295");
            return $"GEOGCS[\"{name}\",{datum},{primem},{unit}]";
        }

        // UNIT["Degree",0.017453292519943295]
        public static string Unit(String name, string factor)
        {
            // The factor is taken as a string, so it is inserted verbatim, with no number
            // formatting.
            return $"UNIT[\"{name}\",{factor}]";
        }

        /// <summary>
        /// Rebuilds PROJCS WKT in a fixed order: name, GEOGCS, PROJECTION, every PARAMETER in the
        /// order found, then UNIT and a closing bracket. Other elements such as AUTHORITY or AXIS
        /// are dropped. Text not starting with PROJCS is returned as is, and null throws.
        /// </summary>
        public static string FormatProjection(string wkt)
        {
            if (!wkt.StartsWith("PROJCS"))
            {
                return wkt;
            }

            // The elements come innermost first, with the whole text last. Since each match
            // overwrites, the last GEOGCS, PROJECTION and UNIT to close win. For a PROJCS-level
            // UNIT after GEOGCS, that is the linear unit rather than the degree unit inside
            // GEOGCS.
            IEnumerable<string> parts = ParseProjection(wkt);
            String nameCs = "";
            String nameGcs = "";
            String nameProjection = "";
            String nameUnit = "";
            List<string> listParameter = new List<string>();
            // Keeps everything up to and including the name's closing quote: PROJCS["X",GEOGCS[...
            // gives PROJCS["X". Without a quote followed by a comma, x is -1 and the name becomes
            // empty.
            int x = wkt.IndexOf("\",");
            nameCs = wkt.Substring(0, x + 1);

            foreach (string text in parts)
            {
                if (text.StartsWith("GEOGCS"))
                {
                    nameGcs = text;
                }
                else if (text.StartsWith("PROJECTION"))
                {
                    nameProjection = text;
                    // Any projection whose name starts with UTM is renamed Transverse_Mercator,
                    // the class the rest of this code writes.
                    if (text.StartsWith("PROJECTION[\"UTM"))
                        nameProjection = "PROJECTION[\"Transverse_Mercator\"]";
                }
                else if (text.StartsWith("UNIT"))
                {
                    nameUnit = text;
                }
                else if (text.StartsWith("PARAMETER"))
                {
                    // Any PARAMETER element is collected, at whatever depth it appears.
                    listParameter.Add(text);
                }
            }

            String wkt2 = nameCs + "," + nameGcs + "," + nameProjection;
            foreach (string text in listParameter)
            {
                wkt2 += "," + text;
            }
            // A UNIT element is assumed to exist. If none is found, the text ends with a comma
            // followed directly by the closing bracket.
            wkt2 = wkt2 + "," + nameUnit + "]";

            return wkt2;
        }

        /// <summary>
        /// Lazily yields each bracketed WKT element as "KEYWORD[...]" when its closing bracket is
        /// reached, then the whole input. Exceptions therefore surface while the caller enumerates
        /// the results.
        /// </summary>
        static IEnumerable<string> ParseProjection(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                yield break;
            }

            Stack<int> brackets = new Stack<int>();
            for (var i = 0; i < value.Length; i++)
            {
                char ch = value[i];
                switch (ch)
                {
                    case '[':
                        string text = "";
                        int pos = i;
                        bool flag = false;
                        // Walks left from '[' over ASCII letters and digits to the character
                        // before the keyword and pushes its index. For "A,B[1]" the '[' at 3 stops
                        // at the comma at 1, so 1 is pushed.
                        while (pos > 0 && !flag)
                        {
                            pos--;
                            ch = value[pos];
                            // Convert.ToByte runs before the letter test, so a character above 255
                            // just before a keyword throws OverflowException.
                            byte ascii = Convert.ToByte(ch);
                            if ((ascii >= 48 && ascii <= 57) || (ascii >= 65 && ascii <= 90) || (ascii >= 97 && ascii <= 122))
                            {
                                text = ch + text;
                            }
                            else
                                flag = true;
                        }

                        brackets.Push(pos);
                        break;

                    case ']':
                        // A ']' with nothing on the stack throws InvalidOperationException.
                        // Brackets inside quoted names are counted like any others.
                        int start = brackets.Pop();
                        // From start + 1 through the bracket: with start 1 and ']' at 5,
                        // Substring(2, 4) is "B[1]". A keyword at index 0 stops the walk at 0, so
                        // its text loses its first letter ("ROJCS[...").
                        yield return value.Substring(start + 1, i - start);

                        break;
                }
            }

            yield return value;
        }

        // 创建投影坐标系统参数
        public static List<ProjectionParameter> ProjectionParameters(double lng, double lat, double k, double x0, double y0)
        {
            // Five parameters, with the same names and order ReadMapinfoCoordSys builds, in the
            // form CoordinateSystemFactory.CreateProjection accepts.
            List<ProjectionParameter> listProjParameters = new List<ProjectionParameter>(4);
            listProjParameters.Add(new ProjectionParameter("central_meridian", lng));
            listProjParameters.Add(new ProjectionParameter("latitude_of_origin", lat));
            listProjParameters.Add(new ProjectionParameter("scale_factor", k));
            listProjParameters.Add(new ProjectionParameter("false_easting", x0));
            listProjParameters.Add(new ProjectionParameter("false_northing", y0));
            return listProjParameters;
        }

        //-----------------------------------------------------------------------------!
        // Name: sphertoCart3D                                                        !
        // Purpose: Convert 2D spherical coordinates (long-lat) into 3D cartesian     !
        //          coordinates                                                       !
        //-----------------------------------------------------------------------------!
        public static void sphertoCart3D(double x1, double y1, out double x2, out double y2, out double z2)
        {
            // Uses a sphere of radius earth_radius with x1 as longitude and y1 as latitude in
            // degrees. (0, 0) maps to (R, 0, 0) and (90, 0) maps to about (0, R, 0).
            double RCIRC, X, Y, Z;
            RCIRC = earth_radius * Math.Cos(degrad_hp * y1);
            Z = earth_radius * Math.Sin(degrad_hp * y1);
            X = RCIRC * Math.Cos(degrad_hp * x1);
            Y = RCIRC * Math.Sin(degrad_hp * x1);

            x2 = X;
            y2 = Y;
            z2 = Z;
        }
        //-----------------------------------------------------------------------------!
        // Name: Cart3Dtospher                                                        !
        // Purpose: Convert 3D cartesian coordinates (on prolate ellipsoid)            !
        //          into 2D spherical coordinates math or long-lat                     !
        //-----------------------------------------------------------------------------!
        public static void Cart3Dtospher(double x1, double y1, double z1, out double x2, out double y2, double xref)
        {
            // Only the direction of the vector matters, so chord midpoints inside the sphere map
            // back to valid longitude and latitude in degrees.
            x2 = Math.Atan2(y1, x1) * raddeg_hp;
            y2 = Math.Atan2(z1, Math.Sqrt(x1 * x1 + y1 * y1)) * raddeg_hp;
            // Shifts the longitude by whole turns toward xref. The cast truncates, so only gaps of
            // at least 360 move it: x2 -170 with xref 190 gives 190, but with xref 100 it stays
            // -170.
            x2 = x2 + (int)((xref - x2) / 360) * 360;
        }
        // distance between two data points, assuming flat or appr. spherical earth.
        public static double dbdistance(double x1, double y1, double x2, double y2, int isGeo, int jasfer3D, double DMISS = double.NaN)
        {
            // A NaN in any coordinate gives 0 rather than NaN.
            if (Double.IsNaN(x1) || Double.IsNaN(x2) || Double.IsNaN(y1) || Double.IsNaN(y2)) return 0;

            double dx, dy, dsqr;

            // In 3D the result is the straight chord through the sphere, not the arc. Two equator
            // points 90 degrees apart give R * sqrt(2), about 9,020,048 m, against an arc of about
            // 10,018,754 m.
            if (isGeo == 1 && jasfer3D == 1)
            {  // Convert to 3D cartesian coordinates
                double x1t, y1t, z1t, x2t, y2t, z2t, xtg, ytg, ztg, dxt, dyt, dzt;
                sphertoCart3D(x1, y1, out x1t, out y1t, out z1t);
                sphertoCart3D(x2, y2, out x2t, out y2t, out z2t);

                dxt = (x2t - x1t);
                dyt = (y2t - y1t);
                dzt = (z2t - z1t);
                return Math.Sqrt(dxt * dxt + dyt * dyt + dzt * dzt);
            }
            else
            {
                // Here the result is in metres for isGeo 1 (ellipsoid radii at the mean latitude)
                // and in input units otherwise.
                dx = getdx(x1, y1, x2, y2, isGeo);
                dy = getdy(x1, y1, x2, y2, isGeo);
            }

            dsqr = dx * dx + dy * dy;
            if (dsqr != 0)
            {
                return Math.Sqrt(dsqr);
            }
            else
            {
                return 0;
            }
        }

        //-----------------------------------------------------------------------------!
        // Name: getdxdy                                                              !
        // Purpose: compute flat (x,y) or spherical (r(lon)*difflon,r*difflat)        !
        //          distances                                                         !
        //-----------------------------------------------------------------------------!
        public static void getdxdy(double x1, double y1, double x2, double y2, out double dx, out double dy, int isGeo)
        {
            // Gives the same units as dbdistance's non-3D path, so CROSS can mix the results with
            // its own arithmetic.
            if (isGeo == 1)
            {
                dx = getdx(x1, y1, x2, y2, isGeo);
                dy = getdy(x1, y1, x2, y2, isGeo);
            }
            else
            {
                dx = x2 - x1;
                dy = y2 - y1;
            }
        }
        //-----------------------------------------------------------------------------!
        // Name: PrimeVerticalRadius, MeridianRadius                                  !
        //-----------------------------------------------------------------------------!
        private static double PrimeVerticalRadius(double phiRad)
        {
            // e2 = f(2 - f), about 0.00669438. N = a / sqrt(1 - e2 sin^2 phi) is 6378137 m at the
            // equator and about 6399594 m at the poles.
            double f = 1.0 / 298.257223563; // WGS84
            double e2 = f * (2.0 - f);
            double sinp = Math.Sin(phiRad);
            return SEMI_MAJOR_AXIS / Math.Sqrt(1.0 - e2 * sinp * sinp);
        }

        private static double MeridianRadius(double phiRad)
        {
            double f = 1.0 / 298.257223563;
            double e2 = f * (2.0 - f);
            double sinp = Math.Sin(phiRad);
            // M = a(1 - e2) / (1 - e2 sin^2 phi)^1.5 is about 6335439 m at the equator and about
            // 6399594 m at the poles.
            return SEMI_MAJOR_AXIS * (1.0 - e2) / Math.Pow(1.0 - e2 * sinp * sinp, 1.5);
        }


        //-----------------------------------------------------------------------------!
        // Name: getdx                                                                !
        // Purpose: compute flat dx distance or spherical distance of                 !
        // arc path                                                                   !
        //-----------------------------------------------------------------------------!
        public static double getdx(double x1, double y1, double x2, double y2, int isGeo)
        {
            if (isGeo == 1)
            {

                // a and b are each point's distance from a pole in degrees. If exactly one point
                // is within dtol_pole of a pole, its longitude means nothing and dx is 0.
                double a = Math.Abs(Math.Abs(y1) - 90.0);
                double b = Math.Abs(Math.Abs(y2) - 90.0);
                if ((a <= dtol_pole && b > dtol_pole) || (a > dtol_pole && b <= dtol_pole))
                    return 0.0;

                double lon1 = x1, lon2 = x2;
                // Unwraps across the date line: lon1 179 and lon2 -179 differ by 358 > 180, so
                // lon1 becomes -181 and dx is 2 degrees eastward.
                if (lon1 - lon2 > 180.0) lon1 -= 360.0;
                else if (lon1 - lon2 < -180.0) lon1 += 360.0;

                // pay attention: local convergence of meridians!
                lon1 *= degrad_hp; lon2 *= degrad_hp; double lat_inter;
                double lat1 = y1 * degrad_hp; double lat2 = y2 * degrad_hp; lat_inter = 0.5 * (lat1 + lat2);
                double cosLat = Math.Cos(lat_inter);

                // The east distance is N cos(phi) times the longitude difference at the mean
                // latitude. One degree on the equator is about 111,319 m, and the result is
                // positive when point 2 lies east.
                return PrimeVerticalRadius(lat_inter) * cosLat * (lon2 - lon1);
            }
            else
            {
                return x2 - x1;
            }
        }
        //-----------------------------------------------------------------------------!
        // Name: getdy                                                                !
        // Purpose: compute flat dy or difflat or arclength                           !
        //-----------------------------------------------------------------------------!
        public static double getdy(double x1, double y1, double x2, double y2, int isGeo)
        {
            if (isGeo == 1)
            {
                // Get Meridian Radius at test place
                double lat1 = y1 * degrad_hp;
                double lat2 = y2 * degrad_hp;
                // Arc along the meridian at the mean latitude, positive northward. One degree at
                // the equator is about 110,574 m.
                return MeridianRadius(0.5 * (lat1 + lat2)) * (lat2 - lat1);
            }
            else
            {
                return y2 - y1;
            }
        }
        //-----------------------------------------------------------------------------!
        // Name: comp_curv                                                            !
        // Purpose: interpolate curvature at certain point                            !
        //-----------------------------------------------------------------------------!
        public static void comp_curv(int num, double[] xsp, double[] ysp, double[] xsp2, double[] ysp2, double s,
            out double curv, out double dnx, out double dny, out double dsx, out double dsy, int isGeo, int isGeo3D)
        {
            // Evaluates a spline curve at parameter s and returns its curvature plus unit normal
            // and tangent. x and y come from Splines.SPLINT; xsp2 and ysp2 hold the second
            // derivatives that go with xsp and ysp.
            double Small = 0.0001;
            double f = degrad_hp;
            double r = earth_radius;

            // n is clamped to [1, num - 1], and nplus = n + 1 can reach num. The arrays must
            // therefore hold at least num + 1 entries.
            int n = Math.Max(Math.Min((int)s + 1, num - 1), 1);
            int nplus = Math.Max(n + 1, 1);
            // a and b are the linear weights on the interval from n - 1 to n and sum to 1. s =
            // 2.25 gives n 3, a 0.75, b 0.25.
            double a = (nplus - 1) - s;
            double b = s - (n - 1);

            Splines.SPLINT(xsp, xsp2, num, s, out double x);
            Splines.SPLINT(ysp, ysp2, num, s, out double y);

            // First derivative of the cubic spline with unit knot spacing: the difference of the
            // knot values plus second-derivative terms weighted by (1 - 3a^2) and (3b^2 - 1).
            double dx = -xsp[n] + xsp[nplus] + ((-3 * a * a + 1) * xsp2[n] + (3 * b * b - 1) * xsp2[nplus]) / 6;
            double dy = -ysp[n] + ysp[nplus] + ((-3 * a * a + 1) * ysp2[n] + (3 * b * b - 1) * ysp2[nplus]) / 6;

            // The second derivative varies linearly between the two knots' stored values.
            double ddx = a * xsp2[n] + b * xsp2[nplus];
            double ddy = a * ysp2[n] + b * ysp2[nplus];

            // Geographic derivatives are converted from degrees to metres on the sphere, with the
            // x terms also scaled by cos of the interpolated latitude.
            if (isGeo == 1)
            {
                double cosphi = Math.Cos(f * y);
                dx = dx * f * r * cosphi;
                ddx = ddx * f * r * cosphi;
                dy = dy * f * r;
                ddy = ddy * f * r;
            }

            // Curvature |x''y' - y''x'| / |r'|^3. The 1e-8 keeps the denominator positive when the
            // derivative vanishes; for a straight segment, where x'' = y'' = 0, the result is 0.
            curv = Math.Abs(ddx * dy - ddy * dx) / Math.Pow(dx * dx + dy * dy + 1e-8, 1.5);

            // compute normals
            double x2 = x + Small * dx;
            // A short step along the derivative gives a second point. Normal and tangent then go
            // through normalout, dbdistance and getdxdy, so they get the same geo and 3D handling
            // as segments.
            double y2 = y + Small * dy;

            normalout(x, y, x2, y2, out dnx, out dny, isGeo, isGeo3D, Double.NaN, Double.NaN);

            // tangential unit vectors
            double d = dbdistance(x, y, x2, y2, isGeo, isGeo3D, Double.NaN);
            getdxdy(x, y, x2, y2, out dsx, out dsy, isGeo);
            // A zero derivative makes d 0, and the tangent components become NaN.
            dsx = dsx / d;
            dsy = dsy / d;
        }
        //-----------------------------------------------------------------------------!
        // Name: normalout                                                            !
        // Purpose: find normal on line between two points,                           !
        //          computation is approx. for spheric coordinates                    !
        //-----------------------------------------------------------------------------!
        private static void normalout(double x1, double y1, double x2, double y2, out double xn, out double yn,
            int isGeo, int jasfer3D, double DMISS, double DXYMIS)
        {
            double dx, dy, d;
            double[] a = new double[3], b = new double[3], h = new double[3];
            double[] n1 = new double[3], n2 = new double[3], median = new double[3];

            // With 3D geo, the chord is projected onto the local east and north unit vectors at
            // the chord midpoint, so dx and dy are in metres.
            if (isGeo == 1 && jasfer3D == 1)
            {
                // Compute the normal using 3D spherical geometry

                // Compute midpoint (halfway) between points on the sphere
                half(x1, y1, x2, y2, out xn, out yn, isGeo, jasfer3D);

                // Convert both points to 3D cartesian coordinates
                sphertoCart3D(x1, y1, out a[0], out a[1], out a[2]);
                sphertoCart3D(x2, y2, out b[0], out b[1], out b[2]);
                for (int i = 0; i < 3; i++)
                {
                    median[i] = 0.5 * (a[i] + b[i]);
                }

                double rhol, phi, lon, lat;
                // The midpoint of the two Cartesian points lies inside the sphere, but
                // Cart3Dtospher uses only its direction. Its longitude is kept near the larger
                // input longitude.
                Cart3Dtospher(median[0], median[1], median[2], out rhol, out phi, Math.Max(x1, x2));
                lon = rhol * degrad_hp;
                lat = phi * degrad_hp;
                // h is the unit east vector and n2 the unit north vector at that longitude and
                // latitude.
                h[0] = -Math.Sin(lon);
                h[1] = Math.Cos(lon);
                h[2] = 0;
                n2[0] = -Math.Sin(lat) * Math.Cos(lon);
                n2[1] = -Math.Sin(lat) * Math.Sin(lon);
                n2[2] = Math.Cos(lat);

                // Project the segment onto the local east and north directions
                dx = 0;
                dy = 0;
                for (int i = 0; i < 3; i++)
                {
                    dx += (b[i] - a[i]) * h[i];
                    dy += (b[i] - a[i]) * n2[i];
                }
            }
            else
            {
                // Compute the normal using basic Cartesian geometry
                dx = getdx(x1, y1, x2, y2, isGeo);
                dy = getdy(x1, y1, x2, y2, isGeo);
            }

            // Calculate the squared magnitude of the segment vector
            d = dx * dx + dy * dy;
            // Coincident points give no direction, so both outputs are NaN.
            if (d == 0)
            {
                // If the magnitude is zero, set the output to NaN
                xn = Double.NaN;
                yn = Double.NaN;
            }
            else
            {
                // Normalize the normal vector
                d = Math.Sqrt(d);
                // (dy, -dx) / |d| turns the segment 90 degrees clockwise. An eastward segment (dx
                // > 0, dy = 0) gives the normal (0, -1), pointing south.
                xn = dy / d;
                yn = -dx / d;
            }

            // If using a spherical coordinate system without 3D spherical geometry, scale the normal vector by the cosine of the midpoint latitude
            if (isGeo == 1 && jasfer3D == 0)
            {
                // In 2D geo, dividing by cos of the mean latitude turns the east component into
                // degree-longitude proportion. At 60 degrees it doubles, so the vector is no
                // longer unit length.
                xn = xn / Math.Cos(degrad_hp * 0.5 * (y1 + y2));
            }
        }

        //-----------------------------------------------------------------------------!
        // Name: half                                                                 !
        // Purpose: find midpoint on line between two points                          !
        //-----------------------------------------------------------------------------!
        private static void half(double x1, double y1, double x2, double y2, out double xu, out double yu,
            int isGeo, int jasfer3D)
        {
            // In 3D the midpoint is the direction of the mean Cartesian vector, with its longitude
            // kept near the larger input.
            if (isGeo == 1 && jasfer3D == 1)
            {
                // Get the halfway point in 3D spherical coords

                // Calculate the half-distance vector on the sphere
                double x1t, y1t, z1t, x2t, y2t, z2t;
                sphertoCart3D(x1, y1, out x1t, out y1t, out z1t);
                sphertoCart3D(x2, y2, out x2t, out y2t, out z2t);
                Cart3Dtospher(0.5 * (x1t + x2t), 0.5 * (y1t + y2t), 0.5 * (z1t + z2t), out xu, out yu, Math.Max(x1, x2));
            }
            else
            {
                // Use average coordinate vectors for other coordinate systems
                xu = 0.5 * (x1 + x2);
                // Plain averages with no date-line unwrapping: longitudes 179 and -179 average to
                // 0.
                yu = 0.5 * (y1 + y2);
            }
        }

        //-----------------------------------------------------------------------------!
        // Name: cross                                                                !
        // Purpose: determine intersection of two linear elements                     !
        // If CRP is -1234 on entry, the returned cross product is normalized by the  !
        // lengths of both elements.                                                  !
        // operations:                                                                !
        // xl = x1+sl*(x2-x1)                                                         !
        // yl = y1+sl*(y2-y1)                                                         !
        // xk = x3+sm*(x4-x3)                                                         !
        // yk = y3+sm*(y4-y3)                                                         !
        // xl = xk  and  yl = yk                                                      !
        //-----------------------------------------------------------------------------!
        public static void CROSS(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,
            out int JACROS, out double SL, out double SM, out double XCR, out double YCR, ref double CRP, int isGeo, double DMISS = Double.NaN)
        {
            // Intersects segment 1 (points 1 and 2) with segment 2 (points 3 and 4). SL and SM are
            // the positions along each segment, JACROS is 1 only when both lie in [0, 1], and CRP
            // returns the negated cross product of the directions.
            double DEN, dx1, dx2, dx3, dy1, dy2, dy3;
            double SMALL = 0.00001;
            double SMALLDIV = 1.0e-9;

            XCR = 0;
            YCR = 0;
            // A NaN CRP counts as 0, so the -1234 test below sees a number.
            if (Double.IsNaN(CRP))
                CRP = 0;
            double jadzdl = 0;
            // -1234, within 0.5, is a request value rather than data: it asks for the normalized
            // cross product and is cleared at once.
            if (Math.Abs(CRP + 1234) < 0.5)
            {
                jadzdl = 1; // compute crproduct in m
                CRP = 0;
            }
            JACROS = 0;

            SMALL = 0.00001;

            // Parallel segments leave SL and SM at DMISS, which is NaN unless the caller passes a
            // value.
            SL = DMISS;
            SM = DMISS;

            // dx1,dy1 is segment 1, dx3,dy3 is segment 2, and dx2,dy2 runs from point 1 to point
            // 3. For geo input all three are in metres.
            getdxdy(x1, y1, x2, y2, out dx1, out dy1, isGeo);
            getdxdy(x3, y3, x4, y4, out dx3, out dy3, isGeo);
            getdxdy(x1, y1, x3, y3, out dx2, out dy2, isGeo);
            // DEN is zero for parallel directions.
            DEN = dx3 * dy1 - dy3 * dx1;
            // The tolerance scales with the largest signed component and never drops below 1e-9.
            // Components (100, 0, 0, 50) give SMALL = 1e-3.
            double max_val = dx1;
            if (max_val < dy1) max_val = dy1;
            if (max_val < dx3) max_val = dx3;
            if (max_val < dy3) max_val = dy3;
            SMALL = Math.Max(SMALL * max_val, SMALLDIV);

            if (Math.Abs(DEN) < SMALL)
            {
                // Early return: JACROS is 0, XCR and YCR are 0, and CRP keeps its value from entry
                // (0 if it was NaN or the request value).
                return;
            }

            // Cramer's rule for x1 + SL*d1 = x3 + SM*d3. Segments (0,0)-(2,0) and (1,-1)-(1,1)
            // give DEN = -4 and SM = SL = 0.5.
            SM = (dy2 * dx1 - dx2 * dy1) / DEN;
            SL = (dy2 * dx3 - dx2 * dy3) / DEN;

            // The crossing point is interpolated in input coordinates (degrees for geo). The
            // example above gives (1, 0).
            XCR = x1 + SL * (x2 - x1);
            YCR = y1 + SL * (y2 - y1);

            // Bounds are inclusive, so segments that only touch at an end count as crossing.
            if (SM >= 0 && SM <= 1 && SL >= 0 && SL <= 1)
            {
                JACROS = 1;
            }

            if (jadzdl == 1)
                CRP = -DEN / (Math.Sqrt(dx1 * dx1 + dy1 * dy1) * Math.Sqrt(dx3 * dx3 + dy3 * dy3) + 1e-8);
            else
                CRP = -DEN;
        }

        //-----------------------------------------------------------------------------!
        // Name: dLINEDIS3                                                            !
        // Purpose: Find closest normal distance from a point to a linear element     !
        //-----------------------------------------------------------------------------!
        public static void dLINEDIS3(double x3, double y3, double x1, double y1, double x2, double y2,
            out int JA, out double DIS, out double XN, out double YN, out double RLOUT, int isGeo, int isGeo3D)
        {
            // Initialize outputs
            DIS = Double.NaN;
            // If segment 1-2 has zero length, JA stays 0, DIS, XN and YN stay NaN, and RLOUT is 0.
            XN = Double.NaN;
            YN = Double.NaN;
            JA = 0;

            double dxyp, rl, add;
            // The flat path serves plain coordinates and 2D geo. Its vectors come from getdx and
            // getdy, so geo input is measured in metres.
            if (isGeo == 0 || isGeo3D == 0)
            {
                // Compute direction vector from (x1, y1) to (x2, y2).
                double dx21 = getdx(x1, y1, x2, y2, isGeo);
                double dy21 = getdy(x1, y1, x2, y2, isGeo);
                // Compute vector from (x1, y1) to (x3, y3).
                double dx31 = getdx(x1, y1, x3, y3, isGeo);
                double dy31 = getdy(x1, y1, x3, y3, isGeo);
                dxyp = dbdistance(x2, y2, x1, y1, isGeo, isGeo3D, Double.NaN);
                // The squared length from dbdistance equals dx21^2 + dy21^2 here, since both use
                // the same getdx/getdy magnitudes.
                dxyp *= dxyp;

                RLOUT = 0;
                if (dxyp != 0)
                {
                    JA = 1;
                    // Projection parameter along the segment. For (0,0)-(10,0) and point (4,3), rl
                    // = 40/100 = 0.4, so the foot is (4,0) and DIS is 3. Point (-5,2) gives rl
                    // -0.5, clamped to 0, so DIS = sqrt(29), while RLOUT keeps -0.5.
                    rl = (dx31 * dx21 + dy31 * dy21) / dxyp;
                    RLOUT = rl;
                    // Project point to the closest point on the line segment (clamped to [0, 1])
                    rl = Math.Max(Math.Min(1, rl), 0);
                    // The foot point is interpolated in input coordinates, matching the clamped
                    // rl.
                    XN = x1 + rl * (x2 - x1);
                    YN = y1 + rl * (y2 - y1);

                    // Calculate the distance from the (x3, y3) to the closest point on the line
                    DIS = dbdistance(x3, y3, XN, YN, isGeo, isGeo3D, Double.NaN);
                }
            }
            else
            {
                // The 3D geo path works on sphere chords. DIS is the straight-line distance to the
                // nearest chord point, which is converted back to longitude and latitude near the
                // largest of the three input longitudes.
                sphertoCart3D(x1, y1, out var x1t, out var y1t, out var z1t);
                sphertoCart3D(x2, y2, out var x2t, out var y2t, out var z2t);
                sphertoCart3D(x3, y3, out var x3t, out var y3t, out var z3t);

                double xA21 = x2t - x1t;
                double yA21 = y2t - y1t;
                double zA21 = z2t - z1t;
                double xA31 = x3t - x1t;
                double yA31 = y3t - y1t;
                double zA31 = z3t - z1t;

                dxyp = xA21 * xA21 + yA21 * yA21 + zA21 * zA21;
                RLOUT = 0;
                if (dxyp != 0)
                {
                    JA = 1;
                    rl = (xA31 * xA21 + yA31 * yA21 + zA31 * zA21) / dxyp;
                    RLOUT = rl;

                    rl = Math.Max(Math.Min(1, rl), 0);
                    double xAn1 = x1t + rl * xA21;
                    double yAn1 = y1t + rl * yA21;
                    double zAn1 = z1t + rl * zA21;
                    xA31 = xAn1 - x3t;
                    yA31 = yAn1 - y3t;
                    zA31 = zAn1 - z3t;
                    DIS = Math.Sqrt(xA31 * xA31 + yA31 * yA31 + zA31 * zA31);
                    add = x1;
                    if (add < x2) add = x2;
                    if (add < x3) add = x3;
                    Cart3Dtospher(xAn1, yAn1, zAn1, out XN, out YN, add);
                }
            }
        }
        //-----------------------------------------------------------------------------!
        // Name: pinpok                                                               !
        // Purpose: check if point lies within polygon                                !
        //-----------------------------------------------------------------------------!
        public static void PINPOK(double XL, double YL, int N, double[] X, double[] Y, out int INSIDE, int jins, double dmiss)
        {
            // Fewer than three vertices are counted as inside. jins 1 returns 1 for inside, and
            // jins 0 inverts every result, this one included.
            if (N <= 2)
            {
                INSIDE = 1; // Consider degenerate polygon as inside
                if (jins == 0) INSIDE = 1 - INSIDE;
                return;
            }
            // Find end at DMISS or last point
            int n = 0;
            while (n < N && !Double.IsNaN(X[n])) n++;
            n--;

            int i, j;
            INSIDE = 0;
            double cntintersect = 0;
            i = 0;
            do
            {
                j = i;
                // Edge j to k, with the last vertex wrapping back to vertex 0 to close the ring.
                int k = j + 1;
                if (k > n)
                    k = 0;

                double x1 = X[j], x2 = X[k];
                double y1 = Y[j], y2 = Y[k];
                // Casts a ray straight up from the point, testing only edges whose x-range covers
                // XL.
                if ((XL >= Math.Min(x1, x2)) && (XL <= Math.Max(x1, x2)))
                {
                    // Boundary hits count as inside: the point equals a vertex, lies on a vertical
                    // edge within its y-range, or shares the y of a horizontal edge.
                    if (((XL == x1) && (YL == y1)) || ((x1 == x2) && (YL >= Math.Min(y1, y2)) && (YL <= Math.Max(y1, y2))) || ((YL == y1) && (y1 == y2)))
                    {
                        INSIDE = 1;
                        if (jins == 0)
                            INSIDE = 1 - INSIDE;  // change inside <-> outside
                        return;
                    }
                    if (x1 != x2)
                    {
                        double s = (XL - x1) / (x2 - x1);
                        // d is the edge's y at XL minus YL, so d > 0 means the edge lies above the
                        // point and crosses the ray.
                        double d = (y1 - YL) + s * (y2 - y1);  // distance of point from boundary
                        if (d == 0.0)
                        {
                            INSIDE = 1;
                            if (jins == 0)
                                INSIDE = 1 - INSIDE;  // change inside <-> outside
                            return;
                        }
                        else if (d > 0.0)
                        {
                            //test for intersection on X
                            if ((XL == x1) || (XL == x2))
                            {
                                // A ray through a shared vertex toggles on both edges. An edge
                                // counts here when its other end lies right of XL. Both ends to
                                // the right gives an even count (no net crossing). One right and
                                // one left gives an odd count, which flips once more below.
                                if (x1 > XL || x2 > XL)
                                    cntintersect = cntintersect + 1.0;
                            }
                            // Square (0,0),(4,0),(4,4),(0,4) with point (2,2): only the top edge
                            // has d = 2 > 0, so the point ends inside.
                            INSIDE = 1 - INSIDE;  // change inside <-> outside
                        }
                    }
                }
                i = i + 1;
            } while (i <= n);

            if ((cntintersect % 2) != 0.0) /* mod */
                INSIDE = 1 - INSIDE;  // change inside <-> outside

            if (jins == 0)
                INSIDE = 1 - INSIDE;  // change inside <-> outside
        }

        //-----------------------------------------------------------------------------!
        // Name: BILIN5                                                               !
        // purpose: solve bilinear equation, from four corner coordinates and point    !
        //-----------------------------------------------------------------------------!
        public static void BILIN5(double[] xa, double[] ya, double x0, double y0, out double[] w, out int ier)
        {
            // Computes bilinear weights for corners xa/ya[0..3], taken in order around the quad,
            // at point (x0, y0). ier 1 means no solution, and w then stays all zeros.
            w = new double[4];
            Array.Clear(w, 0, 4);
            ier = 0;
            double a, b;
            const double eps7 = 1.0E-7;
            const double eps6 = 1.0E-6;
            const double D1 = 1.0E-20;
            double x1, y1, x2, y2, x3, y3, x4, y4, x00, y00;

            x1 = xa[0]; y1 = ya[0];
            x2 = xa[1]; y2 = ya[1];
            x3 = xa[2]; y3 = ya[2];
            x4 = xa[3]; y4 = ya[3];
            x00 = x0; y00 = y0;

            double x2x1 = x2 - x1;
            double y2y1 = y2 - y1;
            double x3x1 = x3 - x1;
            double y3y1 = y3 - y1;
            double x4x1 = x4 - x1;
            double y4y1 = y4 - y1;

            // Compute determinant
            double det = x2x1 * y4y1 - y2y1 * x4x1;
            if (Math.Abs(det) < D1)
            {
                ier = 1;
                return;
            }

            // Solve for t and u
            double t = (y4y1 * x3x1 - x4x1 * y3y1) / det;
            double u = (-y2y1 * x3x1 + x2x1 * y3y1) / det;
            double a1 = (y4y1 * (x00 - x1) - x4x1 * (y00 - y1)) / det;
            double a2 = (-y2y1 * (x00 - x1) + x2x1 * (y00 - y1)) / det;

            // Handle outside case
            if (t < 0.0 || u < 0.0)
            {
                ier = 1;
                return;
            }

            // Bilinear interpolation
            if (Math.Abs(t - 1.0) < eps7)
            {
                b = a1;
                if (Math.Abs(u - 1.0) < eps7)
                {
                    a = a2;
                }
                else
                {
                    if (Math.Abs(1.0 + (u - 1.0) * a1) < eps6)
                    {
                        ier = 1;
                        return;
                    }
                    // Here only u differs from 1, which gives a linear equation for a once b = a1.
                    a = a2 / (1.0 + (u - 1.0) * a1);

                }
            }
            else
            {
                // With u near 1 the equation for b becomes linear, dividing by 1 + (t - 1) a2.
                if (Math.Abs(u - 1.0) < eps6) // opposite corners coincide
                {
                    a = a2;
                    if (Math.Abs(1.0 + (t - 1) * a2) < eps6)
                    {
                        ier = 1;
                        return;
                    }
                    b = a1 / (1.0 + (t - 1.0) * a2);
                }
                else
                {
                    double aa = u - 1;
                    double bb = 1.0 + (t - 1.0) * a2 - (u - 1.0) * a1;
                    double cc = -a1;
                    // The general case solves a quadratic in b and takes the + root. A
                    // discriminant below 1e-6 fails, including a double root.
                    double bsq = bb * bb - 4.0 * aa * cc;
                    if (bsq < eps6) // vertexes badly distorted
                    {
                        ier = 1;
                        return;
                    }
                    b = (-bb + Math.Sqrt(bsq)) / (2.0 * aa);
                    // a is then recovered from b and the point's frame coordinates.
                    a = ((u - 1.0) * (b - a1) + (t - 1.0) * a2) / (t - 1.0);
                }
            }
            // get weights from a, b
            w[0] = (1.0 - b) * (1.0 - a);
            w[1] = b * (1.0 - a);
            w[2] = b * a;
            w[3] = a * (1.0 - b);

        }

        /// <summary>
        /// Returns the input point unchanged when trans is null, when the transform throws or
        /// returns null, and when either output is NaN. Only exceptions are logged.
        /// </summary>
        public static (double x2, double y2) Transform(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, double x1, double y1)
        {
            double x2 = x1;
            double y2 = y1;
            
            if (trans != null)
            {
                try
                {
                    double[] pts = new double[]{x1, y1};
                    // Passes the single point as a two-element array, x first.
                    pts = trans.MathTransform.Transform(pts);
                    
                    // 检查转换结果是否有效
                    if (pts != null && !double.IsNaN(pts[0]) && !double.IsNaN(pts[1]))
                    {
                        x2 = pts[0];
                        y2 = pts[1];
                    }
                } 
                catch (Exception e)
                {
                    Console.WriteLine($"[Projection] Point transform failed ({x1:G6}, {y1:G6}): {e.Message}");
                }
            }
            
            return (x2, y2);
        }

        public static void Transform(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, ref double x, ref double y)
        {
            // NaN input is skipped, and exceptions are logged. Unlike the tuple overload, a NaN
            // result is stored in x and y as returned.
            if (trans != null && !Double.IsNaN(x) && !Double.IsNaN(y))
            {
                try
                {
                    trans.MathTransform.Transform(ref x, ref y);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[Projection] Point transform failed ({x:G6}, {y:G6}): {e.Message}");
                }
            }
        }

        /// <summary>
        /// Also the sphere radius for sphertoCart3D and comp_curv. It is a mutable static, so
        /// changing it affects every caller.
        /// </summary>
        public static double earth_radius = 6.378137e+06; // Equatorial radius of ellipsoidal earth (WGS84), in m
        /// <summary>
        /// getdx returns 0 when exactly one of the two points lies this close to a pole.
        /// </summary>
        public static double dtol_pole = 1e-4; // tolerance around the pole, in degrees
        /// <summary>
        /// atan(1) is pi/4, so dividing by 45 gives pi/180.
        /// </summary>
        public static double degrad_hp = Math.Atan(1.0) / 45.0; // radians = degrees * degrad_hp
        /// <summary>
        /// Inverse of degrad_hp, used by Cart3Dtospher to return degrees.
        /// </summary>
        public static double raddeg_hp = 45.0 / Math.Atan(1.0); // degrees = radians * raddeg_hp
    }
}
