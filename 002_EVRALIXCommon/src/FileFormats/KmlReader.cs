/*
 * Loads shapes from a .kml file or from the doc.kml entry of a .kmz and returns them as an untyped
 * list. Parsing makes three passes over one XmlDocument. Style elements fill a dictionary keyed by
 * "#" plus id, StyleMap elements add aliases to the set of their normal pair, and each Placemark
 * resolves its styleUrl against that dictionary while collecting geometry. For each Placemark the
 * list gets, in this order and only when non-empty, a Polyline3D, a List<Point3D> and a LabelList,
 * so callers must test each item's type.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml;

namespace EVRALIX.Common.FileFormats
{
    public class KeyHoleReader
    {
        public KeyHoleReader() { }

        public static List<object> ReadFromFile(string strFileName)
        {
            List<object> GeoList = new List<object>();
            // A missing file gives an empty list rather than an error.
            if (File.Exists(strFileName) == false)
                return GeoList;


            string txt = "";

            string ext = Path.GetExtension(strFileName).ToLower();

            // Any extension other than .kmz or .kml leaves txt empty, so the result is an empty
            // list.
            if (ext == ".kmz")
            {
                using (FileStream fstrm = File.OpenRead(strFileName))
                using (ZipArchive zip = new ZipArchive(fstrm, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        // entry.Name is the file name without folders, so a doc.kml inside a
                        // subfolder also matches; the first match wins and other entries are
                        // ignored.
                        if (entry.Name == "doc.kml")
                        {
                            using (StreamReader reader = new StreamReader(entry.Open()))
                            {
                                txt = reader.ReadToEnd();
                            }
                            break;
                        }
                    }
                }
            }
            else if (ext == ".kml")
            {
                txt = File.ReadAllText(strFileName);
            }

            if (string.IsNullOrEmpty(txt) == false)
            {
                string label = "";
                double x, y;
                XmlDocument doc = new XmlDocument();
                // LoadXml throws on malformed XML and nothing here catches it, so the exception
                // reaches the caller.
                doc.LoadXml(txt);

                Dictionary<string, StyleSet> StyleList = new Dictionary<string, StyleSet>();


                // Load all style tags
                StyleSet thisSet;
                // GetElementsByTagName searches the whole document, so Style elements nested
                // inside Placemarks are registered here too when they have an id.
                foreach (XmlNode node in doc.GetElementsByTagName("Style"))
                {
                    thisSet = new StyleSet();

                    // Keys carry a leading # to match styleUrl text; for a duplicate id the first
                    // Style keeps the key, and a Style without an id is parsed into a set nothing
                    // can reach.
                    if (node.Attributes["id"] != null && StyleList.Keys.Contains("#" + node.Attributes["id"].Value) == false)
                        StyleList.Add("#" + node.Attributes["id"].Value, thisSet);

                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        if (node1.Name == "LineStyle")
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "color")
                                    thisSet.LineStyle.Color = ColorRamp.HexToColor(node2.InnerText);
                            }
                        }
                        else if (node1.Name == "IconStyle")
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "scale")
                                {
                                    // Scale multiplies rather than replaces, e.g. scale 1.2 turns
                                    // the default PointSize 4 into 4.8 and the default pen width 1
                                    // into 1.2; repeated scale elements compound.
                                    float sz = Utilities.ParseFltSafe(node2.InnerText, 0, "");

                                    thisSet.PointSize *= sz;
                                    thisSet.LineStyle.Width *= sz;
                                }
                            }
                        }
                    }
                }


                // load all style map tags
                foreach (XmlNode node in doc.GetElementsByTagName("StyleMap"))
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        if (node1.Name == "Pair")
                        {
                            // Each Pair starts unresolved; its styleUrl is taken only when a key
                            // of normal came earlier in the same Pair, so highlight pairs are
                            // ignored.
                            thisSet = null;

                            bool isNormal = false;
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "key")
                                    isNormal = node2.InnerText == "normal";

                                else if (node2.Name == "styleUrl" & isNormal && StyleList.ContainsKey(node2.InnerText))
                                    thisSet = StyleList[node2.InnerText];
                            }

                            // The StyleMap id becomes a second key for the same StyleSet object,
                            // not a copy; StyleMaps are read in document order, so one can point
                            // to a StyleMap above it but not to one below.
                            if (thisSet != null && node.Attributes["id"] != null && StyleList.ContainsKey("#" + node.Attributes["id"].Value) == false)
                                StyleList.Add("#" + node.Attributes["id"].Value, thisSet);
                        }
                    }
                }

                // load Placemark tags
                foreach (XmlNode node in doc.GetElementsByTagName("Placemark"))
                {
                    // Each Placemark starts from default styles. An inline Style edits a copy of the current set,
                    // but a later styleUrl replaces it with the shared, mutable set.
                    thisSet = new StyleSet();

                    // One Placemark yields at most one line, one point list and one label list;
                    // LineString and Polygon coordinates both go into thisLine.
                    EVRALIX.Common.Geometry.Polyline3D thisLine = new Polyline3D();
                    var thisPnts = new List<Point3D>();
                    var labs = new LabelList();

                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        if (node1.Name == "name")
                        {
                            // label keeps the last name read, so Point labels get this name only
                            // when it comes before the Point element.
                            label = node1.InnerText;
                            thisLine.Name = label;
                        }
                        else if (node1.Name == "Style")
                        {
                            // The pen is cloned so the width and color changes below leave any
                            // shared set untouched.
                            thisSet = new StyleSet { IsFilled = thisSet.IsFilled, IsOutlined = thisSet.IsOutlined, LineStyle = (System.Drawing.Pen)thisSet.LineStyle.Clone(), PointColor = thisSet.PointColor, FillColor = thisSet.FillColor, PointSize = thisSet.PointSize };
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "LineStyle")
                                {
                                    foreach (XmlNode node3 in node2.ChildNodes)
                                    {
                                        if (node3.Name == "color")
                                            thisSet.LineStyle.Color = ColorRamp.HexToColor(node3.InnerText);

                                        else if (node3.Name == "width")
                                            thisSet.LineStyle.Width = Utilities.ParseFltSafe(node3.InnerText, thisSet.LineStyle.Width, "");
                                    }
                                }
                                else if (node2.Name == "PolyStyle")
                                {
                                    foreach (XmlNode node3 in node2.ChildNodes)
                                    {
                                        if (node3.Name == "color")
                                            thisSet.FillColor = ColorRamp.HexToColor(node3.InnerText);

                                        else if (node3.Name == "outline")
                                            thisSet.IsOutlined = Utilities.ParseBool(node3.InnerText, false, "");

                                        else if (node3.Name == "fill")
                                            thisSet.IsFilled = Utilities.ParseBool(node3.InnerText, false, "");

                                    }
                                }
                            }
                            // The line takes the pen even when the Placemark holds only Points.
                            thisLine.Style = thisSet.LineStyle;
                        }
                        else if (node1.Name == "styleUrl")
                        {
                            // An unknown styleUrl is ignored and the current set stays in effect.
                            if (StyleList.ContainsKey(node1.InnerText))
                            {
                                thisSet = StyleList[node1.InnerText];

                                thisLine.Style = thisSet.LineStyle;
                            }
                        }
                        else if (node1.Name == "LineString")
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "coordinates")
                                {
                                    // Tuples are split on any run of whitespace, then on commas,
                                    // e.g. "-90.5,38.25,0 -90.6,38.3" yields (-90.5, 38.25) and
                                    // (-90.6, 38.3); altitude is dropped and Z is set to 0.
                                    string[] pnts = Regex.Split(node2.InnerText.Trim(), @"\s+");
                                    foreach (string pnt in pnts)
                                    {
                                        string[] numbers = pnt.Split(',');
                                        if (numbers.Length > 1)
                                        {
                                            // A tuple with fewer than two parts is skipped; a part
                                            // that fails to parse becomes 0, because TryParse sets
                                            // its out value to 0 on failure.
                                            double.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                                            double.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                                            thisLine.Add(x, y, 0);
                                        }
                                    }
                                }
                            }
                        }
                        else if (node1.Name == "Point")
                        {
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "coordinates")
                                {
                                    string[] pnts = Regex.Split(node2.InnerText.Trim(), @"\s+");
                                    foreach (string pnt in pnts)
                                    {
                                        string[] numbers = pnt.Split(',');
                                        if (numbers.Length > 1)
                                        {
                                            double.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                                            double.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                                            // Each Point coordinate also becomes a label at the
                                            // same position, carrying the current label text.
                                            thisPnts.Add(new Point3D(x, y, 0));

                                            labs.AddLabel(new Point3D(x, y, 0), label, null);
                                        }
                                    }
                                }
                            }
                        }
                        else if (node1.Name == "Polygon")
                        {
                            // Only outerBoundaryIs is read, so inner boundaries are skipped; the
                            // ring points are appended to the same thisLine as any LineString in
                            // this Placemark.
                            foreach (XmlNode node2 in node1.ChildNodes)
                            {
                                if (node2.Name == "outerBoundaryIs")
                                { 
                                    foreach (XmlNode node3 in node2.ChildNodes)
                                    {
                                        if (node3.Name == "LinearRing")
                                        {
                                            foreach (XmlNode node4 in node3.ChildNodes)
                                            {
                                                if (node4.Name == "coordinates")
                                                {
                                                    string[] pnts = Regex.Split(node4.InnerText.Trim(), @"\s+");
                                                    foreach (string pnt in pnts)
                                                    {
                                                        string[] numbers = pnt.Split(',');
                                                        if (numbers.Length > 1)
                                                        {
                                                            double.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                                                            double.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                                                            thisLine.Add(x, y, 0);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }                        
                    }

                    // Only direct children of the Placemark are examined, so geometry wrapped in
                    // another element adds nothing, and empty results are not added.
                    if (thisLine.PointCount > 0)
                        GeoList.Add(thisLine);

                    if (thisPnts.Count > 0)
                        GeoList.Add(thisPnts);

                    if (labs.Labels.Count > 0)
                        GeoList.Add(labs);
                }
            }

            return GeoList;
        }
    }

    /// <summary>
    /// Styling for one Placemark; instances stored in the style dictionary are handed out by
    /// reference, and the reader clones LineStyle only for an inline Style.
    /// </summary>
    public class StyleSet
    {
        public bool IsFilled = false;

        public bool IsOutlined = false;

        public System.Drawing.Pen LineStyle = new System.Drawing.Pen(System.Drawing.Color.Black);

        public System.Drawing.Color PointColor = System.Drawing.Color.Black;

        /// <summary>
        /// Stays transparent until an inline PolyStyle color is read.
        /// </summary>
        public System.Drawing.Color FillColor = System.Drawing.Color.Transparent;

        public float PointSize = 4;
    }
}
