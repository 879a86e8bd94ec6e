/*
 * Produces KML text for map viewers along two separate paths. On the XmlDocument path,
 * CreateDocument returns the Document element, the CreateElement, style and geometry helpers
 * append to it, and WriteToFile saves plain .kml or zips the text into a .kmz. On the string path,
 * Header writes the root, a fixed group of shared StyleMaps and an open Folder, while Point,
 * Polyline and Polygon return Placemark fragments that reference those styles by id. Footer then
 * closes the Folder, the Document and the root. The record writers name each style set msn_X for
 * the StyleMap, which points at sn_X for normal and sh_X for highlight.
 */
using ProjNet.CoordinateSystems.Transformations;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Xml;

// Note: * Each Style defined within a Document must have an id defined so that it can be referenced by a Feature.
// *  *  To take advantage of shared styles and reduce the size of your file, 
// *  *  define Styles directly under the Document and then reference them from individual Features within the Document.
// *  Paint an icon with transparency, where "aa" is the alpha channel, and the rest of the quartet ("bbggrr") is the BGR value:
// <IconStyle><color>AABBGGRR</color></IconStyle>
// *  For example, to give an icon 50% opacity, you would specify "7fbbggrr" where the alpha channel is half of "ff".
// *  Styles whose color fields are 8 hex digits, where the first 2 hex digits represent 
// *  the transparency level (01 to ff; 00 is special and is treated as transparency 01), 
// *  and the last 6 hex digits should be specified in BBGGRR (Blue, Green, Red) order, 
// *  (not the more common RRGGBB order). For example, the color code "ff0000ff" will display full-intensity (non-transparent) red.
// <icon> element inside an <Icon> element (<Icon><href>...</href></Icon>)

namespace EVRALIX.Common.FileFormats
{

    /// <summary>
    /// Builds KML output in two independent ways: as XmlDocument nodes through the XmlElement
    /// helpers, or as raw text through the StringBuilder helpers. The text helpers escape names,
    /// but descriptions are inserted verbatim.
    /// </summary>
    public class KeyHoleWriter
    {
        // XmlDocument methods
        #region

        public static XmlElement CreateElement(XmlDocument doc, XmlNode parent, string name)
        {
            // The element is attached before it is returned, so callers can keep adding children
            // to it or ignore the return value.
            XmlElement element = doc.CreateElement(name);
            parent.AppendChild(element);

            return element;
        }

        public static XmlElement CreateElement(XmlDocument doc, XmlNode parent, string name, string value)
        {
            XmlElement element = doc.CreateElement(name);
            // InnerText stores the value as text, so XmlDocument escapes characters such as < and
            // & when it serializes.
            element.InnerText = value;

            parent.AppendChild(element);

            return element;
        }

        public static XmlElement CreateLineStyle(XmlDocument doc, XmlNode parent, System.Drawing.Color color, float width)
        {
            // The LineStyle is built detached, filled with its children, then appended, so it
            // lands after any children parent already has.
            XmlElement style = doc.CreateElement("LineStyle");

            KeyHoleWriter.CreateElement(doc, style, "color", Utilities.HexColor(color, true));
            // Invariant culture keeps the decimal point, e.g. 2.5 becomes "2.5" even where the
            // current culture would print "2,5".
            KeyHoleWriter.CreateElement(doc, style, "width", width.ToString(CultureInfo.InvariantCulture));
            KeyHoleWriter.CreateElement(doc, style, "gx:labelVisibility", "1");

            parent.AppendChild(style);


            return style;
        }

        public static XmlElement CreatePolyStyle(XmlDocument doc, XmlNode parent, System.Drawing.Color color, bool isFill, bool isOutline = true)
        {
            XmlElement style = doc.CreateElement("PolyStyle");

            KeyHoleWriter.CreateElement(doc, style, "color", Utilities.HexColor(color, true));
            // Booleans are written as 1 or 0; isOutline defaults to true, so callers that only
            // choose fill still get an outline.
            KeyHoleWriter.CreateElement(doc, style, "fill", isFill ? "1" : "0");
            KeyHoleWriter.CreateElement(doc, style, "outline", isOutline ? "1" : "0");

            parent.AppendChild(style);


            return style;
        }

        public static XmlElement CreatePolyline(XmlDocument doc, XmlNode parent, string coords)
        {
            XmlElement poly = doc.CreateElement("LineString");


            CreateElement(doc, poly, "tessellate", "1");
            // coords is written exactly as passed, so it must already hold space-separated KML
            // tuples such as "-90.5,38.25,0 -90.6,38.3,0".
            CreateElement(doc, poly, "coordinates", coords);

            parent.AppendChild(poly);


            return poly;
        }

        public static void CreatePolyline(XmlDocument kml, XmlNode parent, EVRALIX.Common.Geometry.Polyline3D line, ICoordinateTransformation trans, string name, string style)
        {
            double x, y;


            // The Placemark gets the name and a styleUrl built by prefixing #, so style must be
            // passed as a bare id such as msn_polyline.
            XmlElement placemark = CreateElement(kml, parent, "Placemark");

            CreateElement(kml, placemark, "name", name);
            CreateElement(kml, placemark, "styleUrl", "#" + style);

            string outStr = "";
            int pntCnt = line.Points.Count;
            for (int n = 0; n < pntCnt; n++)
            {
                EVRALIX.Common.Geometry.Point3D pt = line.Points[n];

                x = pt.X;
                y = pt.Y;

                (x, y) = Cartography.Transform(trans, pt.X, pt.Y);

                // The x and y written are the ones returned by Cartography.Transform, with 13
                // decimals each and Z in default invariant form, plus a trailing space; e.g.
                // x=-90.5, y=38.25, Z=0 gives "-90.5000000000000,38.2500000000000,0 ".
                outStr += FormattableString.Invariant($"{x:f13},{y:f13},{pt.Z} ");
            }

            // The accumulated string goes to the string overload, which wraps it in a tessellated
            // LineString inside this Placemark.
            CreatePolyline(kml, placemark, outStr);
        }

        public static XmlElement CreatePolygon(XmlDocument doc, XmlNode parent, string coords)
        {
            XmlElement poly = doc.CreateElement("Polygon");

            // KML nests the ring as Polygon, outerBoundaryIs, LinearRing, coordinates; only an
            // outer boundary is produced, and coords is written unchanged, so repeating the first
            // tuple to close the ring is up to the caller.
            XmlElement bound = doc.CreateElement("outerBoundaryIs");
            XmlElement ring = doc.CreateElement("LinearRing");


            // These settings are added before outerBoundaryIs is appended, so they precede the
            // boundary in the output.
            CreateElement(doc, poly, "extrude", "0");
            CreateElement(doc, poly, "tessellate", "0");
            CreateElement(doc, poly, "altitudeMode", "relativeToSeeFloor");

            CreateElement(doc, ring, "coordinates", coords);
            bound.AppendChild(ring);

            poly.AppendChild(bound);

            parent.AppendChild(poly);

            return poly;
        }

        public static XmlElement CreateDocument(XmlDocument kml, string name)
        {
            // This appends the root element, and an XmlDocument accepts only one document element,
            // so it must be called once on an empty document.
            kml.AppendChild(kml.CreateProcessingInstruction("xml", "version='1.0' encoding='UTF-8'"));

            XmlNode xnode = kml.CreateElement("kml");

            XmlElement kmlElem = (XmlElement)xnode;
            kmlElem.SetAttribute("xmlns", "http://www.opengis.net/kml/2.2");
            kmlElem.SetAttribute("xmlns:gx", "http://www.google.com/kml/ext/2.2");
            kmlElem.SetAttribute("xmlns:kml", "http://www.opengis.net/kml/2.2");
            kmlElem.SetAttribute("xmlns:atom", "http://www.w3.org/2005/Atom");

            kml.AppendChild(xnode);


            // The Document element is returned rather than the root, so callers place styles and
            // Placemarks inside it.
            XmlElement doc = kml.CreateElement("Document");
            xnode.AppendChild(doc);

            CreateElement(kml, doc, "name", name);
            CreateElement(kml, doc, "description", "Generated by EVRALIX's (Rivertown, ST) EFDC+ Explorer");
            CreateElement(kml, doc, "open", "1");


            return doc;
        }

        public static bool WriteToFile(XmlDocument kml, string fileName)
        {
            bool isWritten = false;

            // The extension is compared case-insensitively, e.g. "Map.KMZ" is zipped; every other
            // extension, including none, goes through XmlDocument.Save.
            string ext = Path.GetExtension(fileName).ToLower();
            if (ext == ".kmz")
            {
                try
                {
                    // The ZipArchive is disposed before the FileStream, which is when the archive
                    // is completed on disk, so isWritten is set only after both using blocks
                    // finish without throwing.
                    using (System.IO.FileStream fstrm = new FileStream(fileName, FileMode.Create))
                    using (ZipArchive zip = new ZipArchive(fstrm, ZipArchiveMode.Create, true))
                    {
                        // The single entry is named doc.kml, the name KeyHoleReader looks for
                        // inside a .kmz.
                        ZipArchiveEntry entry = zip.CreateEntry("doc.kml", CompressionLevel.Fastest);
                        using (System.IO.Stream stream = entry.Open())
                        {
                            // The text is written as UTF-8, matching the declaration. The
                            // .kml branch saves through XmlDocument and keeps those characters.
                            byte[] data = Encoding.UTF8.GetBytes(kml.OuterXml);
                            stream.Write(data, 0, data.Length);
                        }
                    }

                    isWritten = true;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    kml.Save(fileName);
                    isWritten = true;
                }
                catch
                {
                }
            }

            // False means the write threw; both branches discard the exception itself.
            return isWritten;
        }
        #endregion


        // String utility methods
        #region

        public static string Header(string name)
        {
            // Header leaves kml, Document and a Folder open, and Footer writes the matching
            // closing tags, so fragments from Point, Polyline and Polygon belong between the two.
            StringBuilder sb = new StringBuilder();

            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n");
            sb.Append("<kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\">\r\n");
            sb.Append("<Document>\r\n");
            KeyHoleWriter.NameTag(sb, name);

            // These four calls define msn_placemark_square, msn_placemark_circle, msn_polyline and
            // msn_polygon; styles from PlaceMarkDotSmall must be appended separately before any
            // feature uses #msn_shaded_dot.
            KeyHoleWriter.PlaceMarkSquare(sb);
            KeyHoleWriter.PlaceMarkCircle(sb);
            KeyHoleWriter.PolygonLine(sb);
            KeyHoleWriter.PolygonOutLine(sb);

            sb.Append(" <Folder>\r\n");
            sb.Append(" <open>1</open>\r\n");

            return sb.ToString();
        }

        public static string Footer()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("\t</Folder>\r\n");
            sb.Append("</Document>\r\n");
            sb.Append("</kml>\r\n"); 

            return sb.ToString();
        }

        /// <summary>
        /// Prefix joined to the relative icon paths in IconStyle; it is a public mutable static, so
        /// changing it affects every later call.
        /// </summary>
        public static string GoogleKml = @"http://maps.google.com/mapfiles/kml/";

        public static string Point(EVRALIX.Common.Geometry.Point3D pt, ICoordinateTransformation trans = null)
        {
            double x = pt.X;
            double y = pt.Y;

            (x, y) = Cartography.Transform(trans, pt.X, pt.Y);

            StringBuilder sb = new StringBuilder();

            KeyHoleWriter.PlacemarkTag(sb);
            // msn_placemark_square is the StyleMap that Header writes through PlaceMarkSquare;
            // this overload writes no name tag.
            KeyHoleWriter.StyleUrlTag(sb, "#msn_placemark_square");
            sb.Append("\t\t\t<Point>\r\n");
            // Six decimals and a fixed altitude of 0, e.g. x=-90.1234567 becomes -90.123457; the
            // trailing space and line break stay inside the coordinates text, where KML treats
            // whitespace as a separator.
            sb.Append("\t\t\t\t<coordinates>" + string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6},0 \r\n", x, y) + "</coordinates>");
            sb.Append("\t\t\t</Point>\r\n");
            KeyHoleWriter.PlacemarkTag(sb, "/");

            return sb.ToString();
        }


        public static string Point(float x, float y, float z, string name)
        {
            StringBuilder sb = new StringBuilder();

            KeyHoleWriter.PlacemarkTag(sb);
            // NameTag escapes the name; the marker style is the same square StyleMap as in the
            // other overload.
            KeyHoleWriter.NameTag(sb, name);
            KeyHoleWriter.StyleUrlTag(sb, "#msn_placemark_square");

            sb.Append("\t\t\t<Point>\r\n");
            sb.Append("\t\t\t\t<coordinates>" + string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6},0 \r\n", x, y) + "</coordinates>");
            sb.Append("\t\t\t</Point>\r\n");

            KeyHoleWriter.PlacemarkTag(sb, "/");

            return sb.ToString();
        }
        public static string Polyline(float[] x, float[] y, float z, int pntcnt, string name)
        {
            StringBuilder sb = new StringBuilder();

            KeyHoleWriter.PolylineBegin(sb, name);

            // Reads exactly pntcnt entries, so x and y need at least that many or the indexer
            // throws IndexOutOfRangeException; a pntcnt of 0 gives an empty coordinates element.
            for (int i = 0; i < pntcnt; i++)
            {
                sb.Append("\t\t\t\t" + string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6},0 \r\n", x[i], y[i]));
            }

            KeyHoleWriter.PolylineEnd(sb);

            return sb.ToString();
        }


        public static string Polyline(EVRALIX.Common.Geometry.Polyline3D polyline, ICoordinateTransformation trans = null)
        {
            double x, y;
            StringBuilder sb = new StringBuilder();

            // PolylineBegin escapes the polyline's name and opens the coordinates element that
            // PolylineEnd closes.
            KeyHoleWriter.PolylineBegin(sb, polyline.Name);

            for (int i = 0; i < polyline.Points.Count; i++)
            {
                x = polyline.Points[i].X;
                y = polyline.Points[i].Y;
                (x, y) = Cartography.Transform(trans, polyline.Points[i].X, polyline.Points[i].Y);

                // Only the transformed x and y are written, with six decimals and altitude 0.
                sb.Append("\t\t\t\t" + string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6},0 \r\n", x, y));
            }

            KeyHoleWriter.PolylineEnd(sb);

            return sb.ToString();
        }


        public static string Polygon(float[] x, float[] y, float z, int pntcnt, string name)
        {
            StringBuilder sb = new StringBuilder();

            KeyHoleWriter.PlacemarkTag(sb);
            KeyHoleWriter.NameTag(sb, name);
            // msn_polygon is defined by PolygonOutLine in Header, which fills the polygon only in
            // its highlight style.
            KeyHoleWriter.StyleUrlTag(sb, "#msn_polygon");

            sb.Append("\t\t\t<Polygon>\r\n");
            sb.Append("\t\t\t\t<tessellate>1</tessellate>\r\n");
            sb.Append("\t\t\t\t<outerBoundaryIs>\r\n");
            sb.Append("\t\t\t\t\t<LinearRing>\r\n");
            sb.Append("\t\t\t\t\t\t<coordinates>\r\n");

            // The ring gets exactly pntcnt points and the first point is not repeated, so a closed
            // ring needs the caller to pass it again at the end.
            for (int i = 0; i < pntcnt; i++)
            {
                sb.Append("\t\t\t\t" + string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6},0 \r\n", x[i], y[i]));
            }

            sb.Append("\t\t\t\t\t\t</coordinates>\r\n");
            sb.Append("\t\t\t\t\t</LinearRing>\r\n");
            sb.Append("\t\t\t\t</outerBoundaryIs>\r\n");
            sb.Append("\t\t\t</Polygon>\r\n");

            KeyHoleWriter.PlacemarkTag(sb, "/");

            return sb.ToString();
        }
        #endregion


        // StringBuilder record writers
        #region

        public static void PlaceMarkSquare(StringBuilder sb)
        {
            // Ids are derived from style, so calling this twice in one document produces duplicate
            // StyleMap and Style ids.
            string style = "placemark_square";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append("\t<Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_square.png", "ff0000ff", "");
            // Label scale 0 is set only in the normal style; the highlight style leaves LabelStyle
            // out.
            KeyHoleWriter.LabelStyle(sb, "", "0");
            KeyHoleWriter.BalloonStyle(sb);
            KeyHoleWriter.ListStyle(sb);
            KeyHoleWriter.LineStyle(sb, "ff000000", "0");
            KeyHoleWriter.PolyStyle(sb, "ff000000");
            sb.Append("\t</Style>\r\n");

            sb.Append("\t<Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_square_highlight.png", "ff0000ff", "");
            KeyHoleWriter.BalloonStyle(sb);
            KeyHoleWriter.ListStyle(sb);
            KeyHoleWriter.LineStyle(sb, "ff000000", "0");
            KeyHoleWriter.PolyStyle(sb, "ff000000");
            sb.Append("\t</Style>\r\n");
        }

        /// <summary>
        /// Same layout as PlaceMarkSquare with circle icons at scale 1.2; it uses the
        /// placemark_circle ids that PlaceMarkCircleSmall also writes, so only one of the two
        /// belongs in a document.
        /// </summary>
        public static void PlaceMarkCircle(StringBuilder sb)
        {
            string style = "placemark_circle";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append("\t<Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_circle.png", "ff0000ff", "1.2");
            KeyHoleWriter.LabelStyle(sb, "", "0");
            KeyHoleWriter.BalloonStyle(sb);
            KeyHoleWriter.ListStyle(sb);
            KeyHoleWriter.LineStyle(sb, "ff000000", "0");
            KeyHoleWriter.PolyStyle(sb, "ff000000");
            sb.Append("\t</Style>\r\n");

            sb.Append("\t<Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_circle_highlight.png", "ff0000ff", "1.2");
            KeyHoleWriter.BalloonStyle(sb);
            KeyHoleWriter.ListStyle(sb);
            KeyHoleWriter.LineStyle(sb, "ff000000", "0");
            KeyHoleWriter.PolyStyle(sb, "ff000000");
            sb.Append("\t</Style>\r\n");
        }

        /// <summary>
        /// Writes only IconStyle blocks, with an empty color so no color element appears, under the
        /// same ids as PlaceMarkCircle.
        /// </summary>
        public static void PlaceMarkCircleSmall(StringBuilder sb)
        {
            string style = "placemark_circle";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append(" <Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_circle.png", "", "1.2");
            sb.Append(" </Style>\r\n");
            sb.Append(" <Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_circle_highlight.png", "", "1.2");
            sb.Append(" </Style>\r\n");
        }
        /// <summary>
        /// Uses the placemark_square ids, which Header already writes through PlaceMarkSquare, so
        /// adding this after Header repeats those ids.
        /// </summary>
        public static void PlaceMarkSquareSmall(StringBuilder sb)
        {
            string style = "placemark_square";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append(" <Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_square.png", "", "1.2");
            sb.Append(" </Style>\r\n");
            sb.Append(" <Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/placemark_square_highlight.png", "", "1.2");
            sb.Append(" </Style>\r\n");
        }

        /// <summary>
        /// Header does not call this; the highlight style differs from the normal one in its larger
        /// icon scale, 0.5 against 0.3, and in having no LabelStyle.
        /// </summary>
        public static void PlaceMarkDotSmall(StringBuilder sb)
        {
            string style = "shaded_dot";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append(" <Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/shaded_dot.png", "ff0000ff", "0.3");
            KeyHoleWriter.LabelStyle(sb, "", "0");
            KeyHoleWriter.BalloonStyle(sb);
            KeyHoleWriter.LineStyle(sb, "ff000000", "0");
            KeyHoleWriter.PolyStyle(sb, "ff000000");
            sb.Append(" </Style>\r\n");

            sb.Append(" <Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "shapes/shaded_dot.png", "ff0000ff", "0.5");
            KeyHoleWriter.BalloonStyle(sb);
            KeyHoleWriter.LineStyle(sb, "ff000000", "0");
            KeyHoleWriter.PolyStyle(sb, "ff000000");
            sb.Append(" </Style>\r\n");
        }

        /// <summary>
        /// Defines the style that PolylineBegin references as #msn_polyline; the hotSpot of 20,2
        /// pixels sets the icon's anchor point.
        /// </summary>
        public static void PolygonLine(StringBuilder sb)
        {
            string style = "polyline";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append("\t<Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "pushpin/ylw-pushpin.png", "", "1.1", "20", "2");
            sb.Append("\t</Style>\r\n");
             
            sb.Append("\t<Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "pushpin/ylw-pushpin.png", "", "1.3", "20", "2");
            sb.Append("\t</Style>\r\n");
        }

        public static void PolygonOutLine(StringBuilder sb)
        {
            string style = "polygon";

            KeyHoleWriter.StyleMap(sb, style);

            sb.Append(" <Style id=\"sn_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "pushpin/ylw-pushpin.png", "", "1.0", "20", "2");
            // The width argument is empty, so no width element is written and the viewer default
            // applies.
            KeyHoleWriter.LineStyle(sb, "ffff0000", ""); // blue
            // The normal style writes fill 0 and the highlight style fill 1, so polygons are drawn
            // as outlines and filled only while highlighted.
            KeyHoleWriter.PolyStyle(sb, "", "0");
            sb.Append(" </Style>\r\n");

            sb.Append(" <Style id=\"sh_" + style + "\">\r\n");
            KeyHoleWriter.IconStyle(sb, "pushpin/ylw-pushpin.png", "", "1.2", "20", "2");
            KeyHoleWriter.LineStyle(sb, "ffff0000", "");
            KeyHoleWriter.PolyStyle(sb, "", "1");
            sb.Append(" </Style>\r\n");
        }
        #endregion


        // StringBuilder utility methods
        #region

        public static void PlacemarkTag(StringBuilder sb, string tag = "")
        {
            // Passing "/" writes the closing tag; the default empty string writes the opening tag.
            sb.Append("\t\t<" + tag + "Placemark>\r\n");
        }

        public static void NameTag(StringBuilder sb, string name)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into entities, e.g. "A & B" is written
            // as "A &amp; B".
            sb.Append("\t\t\t<name>" + System.Security.SecurityElement.Escape(name) + "</name>\r\n");
        }

        public static void DescTag(StringBuilder sb, string text)
        {
            // Text containing < or & must already be escaped or wrapped in CDATA by the caller to
            // keep the output well-formed.
            sb.Append("\t\t\t<description>" + text + "</description>\r\n");
        }

        public static void StyleUrlTag(StringBuilder sb, string tag)
        {
            // The value is written unescaped and must include the leading #, as the callers here
            // do.
            sb.Append("\t\t\t<styleUrl>" + tag + "</styleUrl>\r\n");
        }

        /// <summary>
        /// Must be followed by coordinate lines and then PolylineEnd, which closes coordinates,
        /// LineString and Placemark in that order.
        /// </summary>
        public static void PolylineBegin(StringBuilder sb, string name, string desc = "")
        {
            PlacemarkTag(sb);
            NameTag(sb, name);
            KeyHoleWriter.StyleUrlTag(sb, "#msn_polyline");

            sb.Append("\t\t\t<LineString>\r\n");
            sb.Append("\t\t\t\t<tessellate>1</tessellate>\r\n");
            sb.Append("\t\t\t\t<coordinates>\r\n");
        }

        public static void PolylineEnd(StringBuilder sb)
        {
            sb.Append("\t\t\t\t</coordinates>\r\n");
            sb.Append("\t\t\t</LineString>\r\n");

            KeyHoleWriter.PlacemarkTag(sb, "/");
        }

        public static void StyleMap(StringBuilder sb, string style)
        {
            // E.g. style "polygon" yields StyleMap msn_polygon, whose normal pair points to
            // #sn_polygon and highlight pair to #sh_polygon.
            sb.Append(" <StyleMap id=\"msn_" + style + "\">\r\n");
            sb.Append("\t<Pair>\r\n");
            sb.Append("\t\t<key>normal</key>\r\n");
            sb.Append("\t\t<styleUrl>#sn_" + style + "</styleUrl>\r\n");
            sb.Append("\t</Pair>\r\n");
            sb.Append("\t<Pair>\r\n");
            sb.Append("\t\t<key>highlight</key>\r\n");
            sb.Append("\t\t<styleUrl>#sh_" + style + "</styleUrl>\r\n");
            sb.Append("\t</Pair>\r\n");
            sb.Append(" </StyleMap>\r\n");
        }

        public static void IconStyle(StringBuilder sb, string file, string color, string size, string x = "", string y = "")
        {
            sb.Append("\t<IconStyle>\r\n");

            // Each optional child is written only when its argument is non-empty, in the order
            // color, scale, Icon, hotSpot.
            if (string.IsNullOrEmpty(color) == false)
            {
                sb.Append("\t\t<color>" + color + "</color>\r\n");
            }

            if (string.IsNullOrEmpty(size) == false)
            {
                sb.Append("\t\t<scale>" + size + "</scale>\r\n");
            }

            if (string.IsNullOrEmpty(file) == false)
            {
                sb.Append("\t\t<Icon>\r\n");
                // file is a relative path, e.g. shapes/shaded_dot.png is appended directly to the
                // GoogleKml prefix.
                sb.Append("\t\t\t<href>" + GoogleKml + file + "</href>\r\n");
                sb.Append("\t\t</Icon>\r\n");
            }

            // hotSpot needs both values; supplying only one writes nothing.
            if (string.IsNullOrEmpty(x) == false && string.IsNullOrEmpty(y) == false)
            {
                sb.Append("\t\t\t<hotSpot x=\"" + x + "\" y=\"" + y + "\" xunits=\"pixels\" yunits=\"pixels\"/>\r\n");
            }

            sb.Append("\t</IconStyle>\r\n");
        }

        public static void LineStyle(StringBuilder sb, string color, string size)
        {
            // Values are inserted as given without validation; an empty color or size drops that
            // child element.
            sb.Append("\t<LineStyle>\r\n");

            if (string.IsNullOrEmpty(color) == false)
            {
                sb.Append("\t\t<color>" + color + "</color>\r\n");
            }

            if (string.IsNullOrEmpty(size) == false)
            {
                sb.Append("\t\t<width>" + size + "</width>\r\n");
            }

            sb.Append("\t</LineStyle>\r\n");
        }

        public static void PolyStyle(StringBuilder sb, string color, string fill = "")
        {
            // Same optional-element rule as LineStyle; callers here pass fill as 1 or 0.
            sb.Append("\t\t<PolyStyle>\r\n");

            if (string.IsNullOrEmpty(color) == false)
            {
                sb.Append("\t\t<color>" + color + "</color>\r\n");
            }

            if (string.IsNullOrEmpty(fill) == false)
            {
                sb.Append("\t\t<fill>" + fill + "</fill>\r\n");
            }

            sb.Append("\t\t</PolyStyle>\r\n");
        }

        public static void LabelStyle(StringBuilder sb, string color, string size)
        {
            // size becomes the label scale; PlaceMarkSquare passes 0.
            sb.Append("\t\t<LabelStyle>\r\n");

            if (string.IsNullOrEmpty(color) == false)
            {
                sb.Append("\t\t<color>" + color + "</color>\r\n");
            }

            if (string.IsNullOrEmpty(size) == false)
            {
                sb.Append("\t\t<scale>" + size + "</scale>\r\n");
            }

            sb.Append("\t\t</LabelStyle>\r\n");
        }

        public static void BalloonStyle(StringBuilder sb, string text = "")
        {
            sb.Append("\t\t<BalloonStyle>\r\n");
            // $[description] is a KML entity reference, so the balloon shows the feature's own
            // description.
            sb.Append("\t\t\t<text>$[description]</text>\r\n");
            sb.Append("\t\t</BalloonStyle>\r\n");
        }

        public static void ListStyle(StringBuilder sb)
        {
            // Written empty, so list behaviour stays at the viewer default.
            sb.Append("\t\t<ListStyle>\r\n");
            sb.Append("\t\t</ListStyle>\r\n");
        }
        #endregion
    }
}
