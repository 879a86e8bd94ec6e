/*
 * Reads CH3D curvilinear grid text files into the node array and writes the grid back out as CH3D,
 * KML, ESRI Shapefile or MapInfo MIF/MID. ReadFromFileCH3D sizes the grid with SetGridSize before
 * filling m_nodes. After filling, it marks complete cells through node.Code, moves nodes from a
 * projected _coordSys to WGS84 and grows Bounds. The writers share m_nodes, m_NX and m_NY and walk
 * cells anchored at their lower-left node (I, J). Where the target system differs, each writer
 * builds its own transformation, and the three dialog handlers only choose a path before calling
 * the matching writer.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GridPlus
{
    /// <summary>
    /// represent CH3D Grid format layer
    /// </summary>
    public partial class CurvilinearGrid : Layer
    {
        #region Read & Write Mesh

        #region CH3D

        public void ReadFromFileCH3D(string fileName)
        {
            string strLine = string.Empty;
            double dX, dY, dZ;
            // Any X, Y or Z at or above 9e18 marks a missing value and is replaced by NaN after
            // parsing.
            double lVeryBigNum = 9e18;
            // Applied only in the three-token layout; at 1.0 it leaves X and Y unchanged.
            const double scale = 1.0;
            int I, J, I2, J2;
            int M = 0;
            int N = 0;
            // A missing file returns at once, leaving the grid as it was and showing no message.
            if (File.Exists(fileName) == false) return;

            // transform if grid not geographic
            ICoordinateTransformation ct = null;
            // ct stays null for a geographic layer, so the final pass below converts nodes to
            // WGS84 only when _coordSys is projected.
            if ((_coordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem) == false)
            {
                var wgs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
                var ctFac = new CoordinateTransformationFactory();
                ct = ctFac.CreateFromCoordinateSystems(this._coordSys, wgs);
            }
            try
            {
                // FileShare.ReadWrite lets the file open even while another process has it open
                // for writing; disposing the StreamReader also disposes this stream.
                var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (var cin = new StreamReader(fs))
                {
                    // Header scan: title lines such as the one WriteFileCH3D writes are skipped,
                    // and a line like "   120    45" sets M=120 and N=45. If no such line exists,
                    // M and N stay 0.
                    while (cin.EndOfStream == false)
                    {
                        strLine = cin.ReadLine();
                        // Splitting on runs of whitespace or commas makes "120, 45" and "120 45"
                        // both give two tokens.
                        var sTokens = Regex.Split(strLine.Trim(), "[\\s,]+");
                        if (sTokens.Length == 2
                            && int.TryParse(sTokens[0], out I)
                            && int.TryParse(sTokens[1], out J) && I > 0 && J > 0)
                        {
                            M = I;
                            N = J;
                            break;
                        }
                    }

                    // Must run before the node loop, which indexes m_nodes directly; with M=N=0
                    // the loops below read nothing.
                    SetGridSize(M, N, false);

                    // Exactly M*N lines are consumed. If the file ends early, ReadLine returns
                    // null and Trim throws, and the catch below reports the error.
                    for (J = 0; J < N; J++)
                    {
                        for (I = 0; I < M; I++)
                        {
                            strLine = cin.ReadLine().Trim();
                            var sTokens = Regex.Split(strLine, "[\\s,]+");
                            // Layout X Y Z I J is tried first, with 1-based indices in tokens 3
                            // and 4. Example: "1500.0 2300.0 -4.5 3 7" fills m_nodes[2,6] with
                            // X=1500, Y=2300 and Z=4.5 after the sign flip. Lines written by
                            // WriteFileCH3D carry three decimals in those tokens, so they fail
                            // int.TryParse and fall to the next layout.
                            if (sTokens.Length >= 5
                            && int.TryParse(sTokens[3], out I2)
                            && int.TryParse(sTokens[4], out J2))
                            {
                                // An index outside 1..M or 1..N throws here, and the whole read
                                // stops in the catch.
                                GridNode node = m_nodes[I2 - 1, J2 - 1];
                                // A token that fails to parse leaves that coordinate at the value
                                // the node already had.
                                if (double.TryParse(sTokens[0], out dX))
                                    node.X = dX;
                                if (double.TryParse(sTokens[1], out dY))
                                    node.Y = dY;
                                if (double.TryParse(sTokens[2], out dZ))
                                    node.Z = dZ;
                                if (node.X >= lVeryBigNum)
                                    node.X = double.NaN;
                                if (node.Y >= lVeryBigNum)
                                    node.Y = double.NaN;
                                if (node.Z >= lVeryBigNum)
                                    node.Z = double.NaN;

                                // Depth is stored with the opposite sign of the file value, so the
                                // file's Z is negated here. WriteFileCH3D negates node.Z again when
                                // writing, so a file read and then written keeps the sign of Z.
                                node.Z = -node.Z;
                                // Flag becomes 1 or 0 from node.IsValid, judged after the NaN
                                // substitution above.
                                node.Flag = (byte)(node.IsValid ? 1 : 0);
                            }
                            else if (sTokens.Length >= 5
                                && int.TryParse(sTokens[0], out I2)
                                && int.TryParse(sTokens[1], out J2))
                            {
                                // Layout I J X Y Z, the order WriteFileCH3D produces, e.g. "     3
                                // 7     1500.000     2300.000      4.500".
                                GridNode node = m_nodes[I2 - 1, J2 - 1];
                                if (double.TryParse(sTokens[2], out dX))
                                    node.X = dX;
                                if (double.TryParse(sTokens[3], out dY))
                                    node.Y = dY;
                                if (double.TryParse(sTokens[4], out dZ))
                                    node.Z = dZ;
                                if (node.X >= lVeryBigNum)
                                    node.X = double.NaN;
                                if (node.Y >= lVeryBigNum)
                                    node.Y = double.NaN;
                                if (node.Z >= lVeryBigNum)
                                    node.Z = double.NaN;

                                // Same sign flip as the first layout, so all three layouts store Z
                                // the same way.
                                node.Z = -node.Z;
                                node.Flag = (byte)(node.IsValid ? 1 : 0);
                            }
                            else if (sTokens.Length == 3)
                            {
                                GridNode node = m_nodes[I, J];
                                if (double.TryParse(sTokens[0], out dX))
                                    node.X = dX;
                                if (double.TryParse(sTokens[1], out dY))
                                    node.Y = dY;
                                if (double.TryParse(sTokens[2], out dZ))
                                    node.Z = dZ;
                                if (node.X >= lVeryBigNum)
                                    node.X = double.NaN;
                                if (node.Y >= lVeryBigNum)
                                    node.Y = double.NaN;
                                if (node.Z >= lVeryBigNum)
                                    node.Z = double.NaN;

                                node.X = node.X * scale;
                                node.Y = node.Y * scale;
                                // Negated like the other layouts so that WriteFileCH3D restores
                                // the file sign.
                                node.Z = -node.Z;
                                node.Flag = (byte)(node.IsValid ? 1 : 0);
                            }
                        } // for i
                    } // for j

                    // bFirst passes true to Bounds.Check only for the first valid node met and
                    // false for every later one.
                    bool bFirst = true;
                    for (J = 0; J < N; J++)
                        for (I = 0; I < M; I++)
                        {
                            GridNode node = m_nodes[I, J];
                            // Code is reset to 0 for every node. It is set to 5 only when the node
                            // and its neighbours (I+1,J), (I+1,J+1) and (I,J+1) are all valid,
                            // making it the lower-left corner of a complete cell. Nodes in the
                            // last row or column always keep 0. ExportKML colours a cell by its
                            // value only when its anchor Code is 1..5.
                            node.Code = 0;
                            if (node.IsValid)
                            {
                                if (I < M - 1 && J < N - 1
                                    && m_nodes[I + 1, J] != null && m_nodes[I + 1, J].IsValid
                                    && m_nodes[I + 1, J + 1] != null && m_nodes[I + 1, J + 1].IsValid
                                    && m_nodes[I, J + 1] != null && m_nodes[I, J + 1].IsValid)
                                {
                                    node.Code = 5;
                                }

                                // Code is computed before this transform and Bounds after it, so
                                // when ct is set the bounds are in WGS84 degrees. Coordinates
                                // rejected by IsCoordinatesValid stay in the source system.
                                if (ct != null && Cartography.IsCoordinatesValid(node.X, node.Y, _coordSys))
                                {
                                    (dX, dY) = Cartography.Transform(ct, node.X, node.Y);
                                    node.X = dX;
                                    node.Y = dY;
                                }
                                Bounds.Check(node.X, node.Y, node.Z, bFirst);
                                bFirst = false;
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                // Nodes read before the failure keep their new values, so the grid can be left
                // partly filled.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            return;
        }

        /// <summary>
        /// Writes a title line, the size line, then one "I J X Y depth" line per non-null node with
        /// 1-based indices, in the same row-major order the reader expects.
        /// </summary>
        public void WriteFileCH3D(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            double x, y;
            ICoordinateTransformation ct = null;
            // When coordSys is the layer's own system, ct stays null and coordinates are written
            // unchanged.
            if (coordSys != this._coordSys)
            {
                var ctFac = new CoordinateTransformationFactory();
                ct = ctFac.CreateFromCoordinateSystems(this._coordSys, coordSys);
            }

            using (var cout = new StreamWriter(fileName))
            {
                cout.WriteLine("CH3D GRID (FORT 15) FILE");
                // Gives, for example, "   120    45", which the reader's header scan accepts as
                // M=120 and N=45.
                cout.WriteLine("{0,6} {1,5}", m_NX, m_NY);
                for (int j = 0; j < m_NY; j++)
                {
                    for (int i = 0; i < m_NX; i++)
                    {
                        var node = m_nodes[i, j];
                        if (node != null)
                        {
                            x = node.X; y = node.Y;
                            if (ct != null && Cartography.IsCoordinatesValid(node.X, node.Y, coordSys))
                                    (x, y) = Cartography.Transform(ct, node.X, node.Y);
                            
                            // Depth is written as -node.Z, undoing the negation applied on read.
                            // Node (2,6) with X=1500, Y=2300, Z=-4.5 becomes indices 3 and 7 and
                            // depth 4.500.
                            cout.WriteLine(" {0,5:D} {1,5:D} {2,12:F3} {3,12:F3} {4,10:F3}",
                                i + 1, j + 1, x, y, -node.Z);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports the curvilinear grid structure to a KML file, allowing it to be visualized in Google Earth
        /// or other geospatial applications.
        /// </summary>
        /// <param name="sender">The source of the event, typically the button or menu item that triggered the export.</param>
        /// <param name="e">The event arguments containing information about the export event.</param>
        /// <remarks>
        /// This method opens a SaveFileDialog for the user to select a destination file with a .kml extension,
        /// then calls ExportKML to perform the actual export operation. If the export succeeds, a confirmation
        /// dialog is displayed.
        /// </remarks>
        public void ExportToKML(object sender, EventArgs e)
        {
            // The chosen path is passed to ExportKML exactly as selected, whichever of the listed
            // extensions it carries.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "KML Files (*.kmz,*.kml)|*.kmz;*.kml";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The confirmation appears only when ExportKML returns true, which is the result
                // of KeyHoleWriter.WriteToFile.
                if (ExportKML(dlg.FileName))
                {
                    DialogService.Show("File has been exported successfully to " + dlg.FileName, "Export to KML");
                }
            }

        }
        /// <summary>
        /// Builds a KML document with one Placemark per active cell, each holding its own style and
        /// a closed five-point polygon. When PropertyType is one of the five cell properties, the
        /// fill comes from m_colorramp and the third coordinate carries the property value;
        /// otherwise the fill is m_nodata and the third coordinate is node Z.
        /// </summary>
        public bool ExportKML(string fileName)
        {
            var strLine = string.Empty;
            string styleUrl = "GridCell";
            var doc = new System.Xml.XmlDocument();
            var root = KeyHoleWriter.CreateDocument(doc, Name);
            var eStyle = KeyHoleWriter.CreateElement(doc, root, "Style");
            eStyle.SetAttribute("id", styleUrl);
            KeyHoleWriter.CreateLineStyle(doc, eStyle, System.Drawing.Color.LightGray, 1.0f);
            KeyHoleWriter.CreatePolyStyle(doc, eStyle, Color.Transparent, false);

            int id = 0;
            // Corner offsets walk a cell counter-clockwise in index space: (I,J), (I+1,J),
            // (I+1,J+1), (I,J+1).
            var aOffsetI = new int[] { 0, 1, 1, 0 };
            var aOffsetJ = new int[] { 0, 0, 1, 1 };
            double[,] values = null;
            double[] range;
            // Five slots, because the fifth vertex repeats the first (ii % 4 maps 4 back to 0) to
            // close the ring.
            GridNode[] nodes = new GridNode[5];
            float[] val = new float[5];
            Color color;

            // Property values are computed once for the whole grid. Entries 2 and 3 of range set
            // the colour ramp limits that Interpolate uses below.
            switch (PropertyType)
            {
                case GridProperties.Orthogonal: // calc orthogonal deviation
                    values = CalcOrthoDeviation(0, 0, m_NX - 1, m_NY - 1, out range);
                    m_colorramp.SetLimits(range[2], range[3]);
                    break;
                case GridProperties.DX:
                case GridProperties.DY:
                case GridProperties.Area:
                case GridProperties.AspectRatio:
                    values = GetGridProperties(this.PropertyType, out range, true);
                    m_colorramp.SetLimits(range[2], range[3]);
                    break;
                default:
                    break;
            }
            // KML coordinates are written in WGS84 whenever the layer's system is projected.
            ICoordinateTransformation ct = null;
            if ((_coordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem) == false)
            {
                var wgs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
                var ctFac = new CoordinateTransformationFactory();
                ct = ctFac.CreateFromCoordinateSystems(this._coordSys, wgs);
            }

            // Both loops stop one short of the grid size because each cell needs the I+1 and J+1
            // neighbours of its anchor node.
            for (int J = 0; J < m_NY - 1; J++)
            {
                for (int I = 0; I < m_NX - 1; I++)
                {
                    // Skipped inactive cells do not advance id, so placemark names and style ids
                    // stay consecutive over the exported cells.
                    if (m_nodes[I, J].Active == false) continue;
                    var eFeature = KeyHoleWriter.CreateElement(doc, root, "Placemark");
                    // The name lists J before I, e.g. "Cell 1 (0,0)", then "Cell 2 (0,1)" for I=1.
                    KeyHoleWriter.CreateElement(doc, eFeature, "name", string.Format("Cell {0} ({1},{2})", id + 1, J, I));
                    KeyHoleWriter.CreateElement(doc, eFeature, "visisbility", "1");
                    // Each placemark gets its own style id such as "Cell_0"; the shared "GridCell"
                    // style built above stays in the document.
                    styleUrl = "Cell_" + id.ToString();
                    eStyle = KeyHoleWriter.CreateElement(doc, eFeature, "Style");
                    eStyle.SetAttribute("id", styleUrl);
                    KeyHoleWriter.CreateLineStyle(doc, eStyle, this.m_line.Color, 1.0f);
                    strLine = "";

                    switch (PropertyType)
                    {
                        case GridProperties.Orthogonal: // calc orthogonal deviation
                        case GridProperties.DX:
                        case GridProperties.DY:
                        case GridProperties.Area:
                        case GridProperties.AspectRatio:
                            // A cell whose anchor Code is outside 1..5 gets the m_nodata colour;
                            // otherwise the ramp colour of the value at the anchor node.
                            color = (m_nodes[I, J].Code <= 0 || m_nodes[I, J].Code > 5) ?  m_nodata : m_colorramp.Interpolate((float)values[I, J], false);
                            KeyHoleWriter.CreatePolyStyle(doc, eStyle, color, true);
                            for (int ii = 0; ii < 5; ii++)
                            {
                                int i = ii % 4;
                                nodes[ii] = m_nodes[I + aOffsetI[i], J + aOffsetJ[i]];
                                val[ii] = (float)values[I + aOffsetI[i], J + aOffsetJ[i]];
                                // The same Code test picks the third coordinate: the corner's
                                // property value for a coloured cell, node Z otherwise.
                                var v_ii = (m_nodes[I, J].Code <= 0 || m_nodes[I, J].Code > 5) ? (float)nodes[ii].Z : val[ii];
                                double x = nodes[ii].X, y = nodes[ii].Y;
                                // Coordinates that fail IsCoordinatesValid are written
                                // untransformed. X uses 12 decimals and Y 13, and after
                                // transformation the order is longitude then latitude.
                                if (ct != null && Cartography.IsCoordinatesValid(nodes[ii].X, nodes[ii].Y, _coordSys))
                                {
                                    (x, y) = Cartography.Transform(ct, nodes[ii].X, nodes[ii].Y);
                                    strLine += string.Format("{0:f12},{1:f13},{2:f3} ", x, y, v_ii);
                                }
                                else
                                    strLine += string.Format("{0:f12},{1:f13},{2:f3} ", nodes[ii].X, nodes[ii].Y, v_ii);
                            }
                            break;
                        default:
                            // Without a property, the polygon gets the m_nodata style and carries
                            // node Z as its third coordinate.
                            KeyHoleWriter.CreatePolyStyle(doc, eStyle, m_nodata, false);
                            for (int i2 = 0; i2 < 5; i2++)
                            {
                                int i = i2 % 4;
                                nodes[i2] = m_nodes[I + aOffsetI[i], J + aOffsetJ[i]];
                                double x = nodes[i2].X; double y = nodes[i2].Y;
                                if (ct != null && Cartography.IsCoordinatesValid(nodes[i2].X, nodes[i2].Y, _coordSys))
                                {
                                    (x, y) = Cartography.Transform(ct, nodes[i2].X, nodes[i2].Y);
                                    strLine += string.Format("{0:f12},{1:f13},{2:f3} ", x, y, nodes[i2].Z);
                                }
                                else
                                    strLine += string.Format("{0:f12},{1:f13},{2:f3} ", nodes[i2].X, nodes[i2].Y, nodes[i2].Z);
                            }
                            break;
                    } // switch
                    // id counts written placemarks and feeds both the next name and the next style
                    // id.
                    id++;
                    KeyHoleWriter.CreatePolygon(doc, eFeature, strLine);
                }
            }

            // Returns whatever KeyHoleWriter.WriteToFile reports, which ExportToKML uses to decide
            // on the confirmation.
            return KeyHoleWriter.WriteToFile(doc, fileName);
        }
        /// <summary>
        /// Exports the curvilinear grid structure to an ESRI Shapefile format,
        /// preserving geometric and attribute information for use in traditional GIS software.
        /// </summary>
        /// <param name="sender">The source of the event, typically the button or menu item that triggered the export.</param>
        /// <param name="e">The event arguments containing information about the export event.</param>
        /// <remarks>
        /// This method displays a SaveFileDialog for the user to select a destination .shp file,
        /// then calls ExportShapefile with the selected path and current coordinate system.
        /// Shapefiles store grid cell geometries as polygons with attribute data for each cell.
        /// </remarks>
        public void ExportToShapefile(object sender, EventArgs e)
        {
            // Passing the layer's own system means ExportShapefile performs no reprojection; its
            // bool result is not checked because it shows its own message.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Shapefile (*.shp)|*.shp";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ExportShapefile(dlg.FileName, this._coordSys);
            }
        }

        /// <summary>
        /// Creates one NetTopologySuite polygon feature per active cell, with each corner's Z set
        /// to the property value there, or 0 without a property. It writes the features with
        /// ShapefileDataWriter and then a .prj holding coordSys WKT.
        /// </summary>
        public bool ExportShapefile(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            var icounter = 0;
            var aOffsetI = new int[] { 0, 1, 1, 0 };
            var aOffsetJ = new int[] { 0, 0, 1, 1 };
            GridNode[] nodes = new GridNode[4];
            double[,] values = null;
            double[] range;
            float[] val = new float[4];

            // range is filled here but not read afterwards, unlike ExportKML.
            switch (PropertyType)
            {
                case GridProperties.Orthogonal: // calc orthogonal deviation
                    values = CalcOrthoDeviation(0, 0, m_NX - 1, m_NY - 1, out range);
                    break;
                case GridProperties.DX:
                case GridProperties.DY:
                case GridProperties.Area:
                case GridProperties.AspectRatio:
                    values = GetGridProperties(this.PropertyType, out range, true);
                    break;
                default:
                    break;
            }
            // 准备要素集合和工厂类
            GeometryFactory geometryFactory = new GeometryFactory();
            List<Feature> features = new List<Feature>();
            ICoordinateTransformation ct = null;
            // With no system at either end (an uncoordinated project) the nodes are written as
            // they are.
            if (coordSys != this._coordSys)
                ct = Cartography.GetCoordTrans(this._coordSys, coordSys);
            // Cells are anchored at (I,J) as in ExportKML, so the last row and column of nodes
            // only serve as far corners.
            for (int J = 0; J < m_NY - 1; J++)
            {
                for (int I = 0; I < m_NX - 1; I++)
                {
                    if (m_nodes[I, J].Active == false) continue;

                    for (int i = 0; i < 4; i++)
                    {
                        nodes[i] = m_nodes[I + aOffsetI[i], J + aOffsetJ[i]];
                        // With no property selected, values stays null and every corner value and
                        // attribute becomes 0.
                        val[i] = values == null ? 0 : (float)values[I + aOffsetI[i], J + aOffsetJ[i]];
                    }
                    var X = new double[4];
                    var Y = new double[4];
                    var Z = new double[4];
                    for (int i = 0; i < 4; i++)
                    {
                        X[i] = nodes[i].X;Y[i] = nodes[i].Y;
                        // Here every corner is transformed whenever ct exists, without the
                        // IsCoordinatesValid check the other exporters use.
                        if (ct != null) (X[i], Y[i]) = Cartography.Transform(ct, X[i], Y[i]);
                        Z[i] = val[i];
                    }
                    var coords = new NetTopologySuite.Geometries.Coordinate[5];
                    coords[0] = new CoordinateZ(X[0], Y[0], Z[0]);
                    coords[1] = new CoordinateZ(X[1], Y[1], Z[1]);
                    coords[2] = new CoordinateZ(X[2], Y[2], Z[2]);
                    coords[3] = new CoordinateZ(X[3], Y[3], Z[3]);
                    // The fifth coordinate repeats the first because a LinearRing must be closed.
                    coords[4] = new CoordinateZ(X[0], Y[0], Z[0]);
                    var gRing = new LinearRing(coords);
                    var polygon = new NetTopologySuite.Geometries.Polygon(gRing);

                    // 创建属性表并添加属性
                    var attributes = new AttributesTable();
                    // L is a 1-based running count of written cells. Field "I" receives the row
                    // index J and field "J" receives the column index I, both 0-based.
                    attributes.Add("L", (icounter + 1));
                    attributes.Add("I", J);
                    attributes.Add("J", I);
                    // Value is taken at the anchor node only, not averaged over the four corners.
                    attributes.Add("Value", (values == null ? 0f : values[I, J]));

                    // 创建要素（几何对象 + 属性）
                    var feature = new Feature(polygon, attributes);
                    features.Add(feature);
                    icounter++;
                } // for
            } // for

            var provider = new ShapefileDataWriter(fileName, geometryFactory);

            // 设置属性字段
            var fieldsHeader = new DbaseFileHeader();
            fieldsHeader.AddColumn("L", 'N', 6, 0);
            fieldsHeader.AddColumn("I", 'N', 6, 0);
            fieldsHeader.AddColumn("J", 'N', 6, 0);
            fieldsHeader.AddColumn("Value", 'N', 15, 9);
            provider.Header = fieldsHeader;
            // After the features are written, a .prj beside the .shp receives coordSys WKT, but
            // only when coordSys is not null.
            provider.Write(features);
            // 生成 .prj 文件
            if (coordSys != null) System.IO.File.WriteAllText(
                Path.ChangeExtension(fileName, ".prj"),
                coordSys.WKT
            );

            // Always returns true once it gets this far; an exception from the writer reaches the
            // caller before the message appears.
            DialogService.Show("Export To Shapefile successfully!", Application.ProductName);
            return true;
        }

        /// <summary>
        /// Exports the grid data to MapInfo MIF/MID format, allowing the curvilinear grid
        /// to be used in MapInfo GIS software.
        /// </summary>
        /// <param name="sender">The source of the event, typically the button or menu item that triggered the export.</param>
        /// <param name="e">The event arguments containing information about the export event.</param>
        /// <remarks>
        /// Presents a SaveFileDialog with file type options:
        /// 1. Grid Cells (*.mif) - Exports grid cells as polygon features
        /// 2. Grid Lines (*.mif) - Exports grid lines as line features
        /// 3. Grid Nodes (*.mif) - Exports grid nodes as point features
        /// The export type is determined by the selected file type filter index.
        /// </remarks>
        public void ExportToMIF(object sender, EventArgs e)
        {
            // FilterIndex is 1-based: 3 exports nodes, 2 exports lines, and 1 or the "All files"
            // entry exports cells.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Grid Cells (*.mif)|*.mif|Grid Lines (*.mif)|*.mif|Grid Nodes (*.mif)|*.mif|All files|*.*";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                bool bSuccess = false;
                if (dlg.FilterIndex == 3)
                    bSuccess = ExportNode2MIF(dlg.FileName, this._coordSys);
                else if (dlg.FilterIndex == 2)
                    bSuccess = ExportLine2MIF(dlg.FileName, this._coordSys);
                else
                    bSuccess = ExportCell2MIF(dlg.FileName, this._coordSys);

                // The exporters swap the extension for .mif themselves, so success is checked
                // against that derived path rather than the name typed.
                string fileName = Path.ChangeExtension(dlg.FileName, ".mif");
                if (bSuccess && File.Exists(fileName))
                {
                    DialogService.Show("Grid has been exported successfully to \n" + fileName, "Export to MIF", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
        }
        /// <summary>
        /// Computes orthogonality deviation, aspect ratio, area, DX and DY for the whole grid up
        /// front, then writes one four-vertex Region per active cell to the .mif and one attribute
        /// row to the .mid. EL and Orthogonality are averages over the four corners, e.g. corner Z
        /// of 2, 3, 4 and 5 gives EL 3.500. Code, Area, AspectRatio, DX and DY come from the anchor
        /// node.
        /// </summary>
        public bool ExportCell2MIF(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            var aOffsetI = new int[] { 0, 1, 1, 0 };
            var aOffsetJ = new int[] { 0, 0, 1, 1 };
            GridNode[] nodes = new GridNode[4];
            var devs = CalcOrthoDeviation(0, 0, m_NX - 1, m_NY - 1, out _);
            var aspects = GetGridProperties(GridProperties.AspectRatio, out _, true);
            var areas = GetGridProperties(GridProperties.Area, out _, true);
            var dxs = GetGridProperties(GridProperties.DX, out _, true);
            var dys = GetGridProperties(GridProperties.DY, out _, true);

            ICoordinateTransformation ct = null;
            if (coordSys != this._coordSys)
            {
                var ctFac = new CoordinateTransformationFactory();
                ct = ctFac.CreateFromCoordinateSystems(this._coordSys, coordSys);
            }

            // The MapInfo CoordSys clause is built from the target system, so the header matches
            // the transformed vertices.
            var csys = Cartography.GetMapinfoCoordSys(coordSys);
            const string strFormat = "{0} {1}";
            var mif = new StreamWriter(Path.ChangeExtension(fileName, ".mif"));
            var mid = new StreamWriter(Path.ChangeExtension(fileName, ".mid"));

            mif.WriteLine("Version 300");
            mif.WriteLine("Charset \"WindowsLatin1\"");
            mif.WriteLine("Delimiter \",\"");
            mif.WriteLine(csys);
            mif.WriteLine("Columns 10");
            mif.WriteLine("  ID Integer");
            mif.WriteLine("  M Integer");
            mif.WriteLine("  N Integer");
            mif.WriteLine("  EL Float");
            mif.WriteLine("  Code Integer");
            mif.WriteLine("  Area Float");
            mif.WriteLine("  Orthogonality Float");
            mif.WriteLine("  AspectRatio Float");
            mif.WriteLine("  DX Float");
            mif.WriteLine("  DY Float");
            // The .mif header has to declare the same ten columns, in the same order, as each .mid
            // row written below.
            mif.WriteLine("Data\r\n");
            var X = new double[4];
            var Y = new double[4];
            int id = 0;
            for (int J = 0; J < this.m_NY - 1; J++)
            {
                for (int I = 0; I < this.m_NX - 1; I++)
                {
                    GridNode node = m_nodes[I, J];
                    if (node.Active == false) continue;
                    // Declares one polygon with four vertices; unlike the KML and Shapefile rings,
                    // the first vertex is not repeated.
                    mif.WriteLine("Region  1\r\n  {0}", 4);
                    double elevation = 0;
                    double orth = 0.0;
                    for (int i = 0; i < 4; i++)
                    {
                        nodes[i] = m_nodes[I + aOffsetI[i], J + aOffsetJ[i]];
                        X[i] = nodes[i].X; Y[i] = nodes[i].Y;
                        // Elevation is summed from node Z before any transform, and orthogonality
                        // from the corner values of devs.
                        elevation += nodes[i].Z; orth += devs[I + aOffsetI[i], J + aOffsetJ[i]];
                        // Vertices failing IsCoordinatesValid are written in the source system.
                        if (ct != null && Cartography.IsCoordinatesValid(X[i], Y[i], coordSys))
                            (X[i], Y[i]) = Cartography.Transform(ct, X[i], Y[i]);
                        mif.WriteLine(strFormat, X[i], Y[i]);
                    }
                    // Each region's vertex list is followed by fixed pen and brush clauses that
                    // are the same for all cells.
                    mif.WriteLine("    Pen (1,2,12632256)\r\n    Brush (1,0,16777215)");
                    mid.WriteLine("{0},{1},{2},{3:F3},{4},{5},{6},{7},{8},{9}",
                        ++id, I + 1, J + 1, elevation / 4.0, node.Code,
                        areas[I, J], orth / 4.0, aspects[I, J],
                        dxs[I, J], dys[I, J]);
                } // for
            }
            // Closing flushes both writers; ID values in the .mid follow .mif region order one to
            // one.
            mid.Close();
            mif.Close();
            return true;
        }

        /// <summary>
        /// Exports grid lines (the line segments connecting grid nodes) to MapInfo MIF/MID format.
        /// </summary>
        /// <param name="fileName">The output file path (without extension).</param>
        /// <returns>True when the export completes.</returns>
        /// <remarks>
        /// This method exports the curvilinear grid's structure by creating polylines that connect 
        /// grid nodes in both the I and J directions. Only valid nodes are included in the exported lines.
        /// </remarks>
        public bool ExportLine2MIF(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            // Writes every maximal run of consecutive usable nodes along each row, then along each
            // column, as one Pline. A node is usable when it is not null, IsValid holds and Flag
            // is non-zero. Each .mid row holds the line id plus the 1-based row or column index,
            // with 0 in the other field.
            ICoordinateTransformation ct = null;
            if (coordSys != this._coordSys)
            {
                var ctFac = new CoordinateTransformationFactory();
                ct = ctFac.CreateFromCoordinateSystems(this._coordSys, coordSys);
            }
            var csys = Cartography.GetMapinfoCoordSys(coordSys);
            var mif = new StreamWriter(Path.ChangeExtension(fileName, ".mif"));
            var mid = new StreamWriter(Path.ChangeExtension(fileName, ".mid"));
            mif.WriteLine("Version 300");
            mif.WriteLine("Charset \"WindowsLatin1\"");
            mif.WriteLine("Delimiter \",\"");
            mif.WriteLine(csys);
            mif.WriteLine("Columns 3");
            mif.WriteLine("  ID Integer");
            mif.WriteLine("  M Integer");
            mif.WriteLine("  N Integer");
            mif.WriteLine("Data\r\n");

            int line_id = 0;
            // points is shared with the FlashPointToMIF lambda below, which empties it after each
            // run.
            var points = new List<Point3D>();

            // 内部函数：烧录点集到 MIF/MID
            Action<int, int> FlashPointToMIF = (i, j) =>
            {
                // A run of one point is dropped without being written, because a polyline needs at
                // least two vertices. The buffer is cleared after every run, so a lone point does
                // not carry over into the next run.
                if (points.Count > 1)
                {
                    mif.WriteLine("Pline {0}", points.Count);
                    foreach (var pt in points)
                        mif.WriteLine("{0} {1}", pt.X, pt.Y);
                    mif.WriteLine("    Pen (12,2,11599871)");
                    // The -1 passed for the unused index becomes 0 here, so the row pass at j=4
                    // writes a row such as "7,0,5".
                    mid.WriteLine("{0},{1},{2}", ++line_id, i + 1, j + 1);
                }
                points.Clear();
            };

            // 处理 J 方向节点（按行）
            for (int j = 0; j < m_NY; j++)
            {
                // bStarted marks a run in progress; a gap ends it and starts a fresh run at the
                // next usable node.
                bool bStarted = false;
                for (int i = 0; i < m_NX; i++)
                {
                    var node = Node(i, j);
                    // A null, invalid or zero-flagged node breaks the line at that point.
                    if (node != null && node.IsValid && node.Flag != 0)
                    {
                        if (!bStarted)
                        {
                            bStarted = true;
                        }
                        double x = node.X, y = node.Y;
                        if(ct != null && Cartography.IsCoordinatesValid(x, y, coordSys)) 
                            (x, y) = Cartography.Transform(ct, x, y);
                        points.Add(new Point3D(x, y, 0));
                    }
                    else if (bStarted)
                    {
                        // Example: usable nodes at i=0..3, a gap at 4, and usable nodes at 5..9
                        // give two Plines, of four and five points.
                        FlashPointToMIF(-1, j);
                        bStarted = false;
                    }
                }
                // A run that reaches the end of the row is flushed here, because no gap follows to
                // trigger it.
                if (bStarted)
                {
                    FlashPointToMIF(-1, j);
                    bStarted = false;
                }
            }

            // 处理 I 方向节点（按列）
            for (int i = 0; i < m_NX; i++)
            {
                // Column pass mirroring the row pass, with the row field written as 0 in the .mid.
                bool bStarted = false;
                for (int j = 0; j < m_NY; j++)
                {
                    var node = Node(i, j);
                    if (node != null && node.IsValid && node.Flag != 0)
                    {
                        if (!bStarted)
                        {
                            bStarted = true;
                        }
                        double x = node.X, y = node.Y;
                        if (ct != null && Cartography.IsCoordinatesValid(x, y, coordSys)) 
                            (x, y) = Cartography.Transform(ct, x, y);
                        points.Add(new Point3D(x, y, 0));
                    }
                    else if (bStarted)
                    {
                        FlashPointToMIF(i, -1);
                        bStarted = false;
                    }
                }
                if (bStarted)
                {
                    FlashPointToMIF(i, -1);
                    bStarted = false;
                }
            }

            // Closing flushes both files; a run of a single point never reaches either of them.
            mid.Close();
            mif.Close();
            return true;
        }
        /// <summary>
        /// Exports grid nodes (points) to MapInfo MIF/MID format with attribute data.
        /// </summary>
        /// <param name="fileName">The output file path (without extension).</param>
        /// <returns>True when the export completes.</returns>
        /// <remarks>
        /// This method exports each grid node as a point feature, including attributes for:
        /// - Node ID (sequential numbering)
        /// - I and J indices in the grid
        /// - Elevation/depth value
        /// - Flag value indicating node validity
        /// - Orthogonality deviation at that node
        /// Only valid nodes are included in the exported data.
        /// </remarks>
        public bool ExportNode2MIF(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            // Writes each node that passes IsValid as a MIF Point with a fixed symbol, and a .mid
            // row holding id, i+1, j+1, node Z as stored after the read-time negation, Flag, and
            // the orthogonality deviation at that node.
            var devs = CalcOrthoDeviation(0, 0, m_NX - 1, m_NY - 1, out _);
            ICoordinateTransformation ct = null;
            if (coordSys != this._coordSys)
            {
                var ctFac = new CoordinateTransformationFactory();
                ct = ctFac.CreateFromCoordinateSystems(this._coordSys, coordSys);
            }
            var csys = Cartography.GetMapinfoCoordSys(coordSys);
            const string fmtA = "Point {0} {1}\r\n    Symbol (49,16711680,5)";
            var mif = new StreamWriter(Path.ChangeExtension(fileName, ".mif"));
            var mid = new StreamWriter(Path.ChangeExtension(fileName, ".mid"));
            mif.WriteLine("Version 300");
            mif.WriteLine("Charset \"WindowsLatin1\"");
            mif.WriteLine("Delimiter \",\"");
            mif.WriteLine(csys);
            mif.WriteLine("Columns 6");
            mif.WriteLine("  ID Integer");
            mif.WriteLine("  M Integer");
            mif.WriteLine("  N Integer");
            mif.WriteLine("  EL Float");
            mif.WriteLine("  Flag Integer");
            mif.WriteLine("  Orthogonality Float");
            mif.WriteLine("Data\r\n");
            int id = 0;
            for (int j = 0; j < this.m_NY; j++)
            {
                for (int i = 0; i < this.m_NX; i++)
                {
                    GridNode node = m_nodes[i, j];
                    // Only IsValid is tested here, so nodes with Flag 0 are still written, unlike
                    // in ExportLine2MIF.
                    if (node.IsValid)
                    {
                        double x = node.X, y = node.Y, z = node.Z;
                        if (ct != null && Cartography.IsCoordinatesValid(x, y, coordSys)) 
                            (x, y) = Cartography.Transform(ct, x, y);

                        // Points and .mid rows are written in pairs, so the n-th Point matches the
                        // row whose ID is n.
                        mif.WriteLine(fmtA, x, y);
                        mid.WriteLine("{0},{1},{2},{3:F3},{4},{5}",
                            ++id, i + 1, j + 1, z, node.Flag, devs[i, j]);

                    }
                }
            }
            // Returns true whenever it reaches this point, even if no valid node was written.
            mid.Close();
            mif.Close();
            return true;
        }


        #endregion CH3D

        #endregion
    }
}
