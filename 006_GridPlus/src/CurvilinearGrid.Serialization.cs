/*
 * Serializes a curvilinear grid layer three ways: a text outline export, a compact binary stream
 * and a BSON document. The binary and BSON writers first pack each valid node's flag and code into
 * one byte per cell. They then write the dimensions, the nonzero-cell count and that code table.
 * Finally they write X, Y and Z only for cells whose byte is nonzero, walking rows with j outer
 * and i inner. The readers resize the grid, walk cells in the same order and let the code table
 * decide which cells take the next coordinate triple, so writer and reader must visit cells
 * identically. After coordinates are restored, UpdateBounds recomputes the extents.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Serializers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using MongoDB.Bson.IO;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TriangleNet.Geometry;

namespace GridPlus
{
    //-----------------------------
    public partial class CurvilinearGrid : Layer
    {
        protected static int m_id = 1;

        //--------------------------------------------------
        public void ExportOutline(Object sender, EventArgs e)
        {
            // Runs as an event handler and does nothing when the user cancels the dialog;
            // GridOutline is computed only after a file has been chosen.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "P2D files|*.p2d|All files|*.*";
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                List<VertList> outlines = GridOutline();
                using (StreamWriter sw = new StreamWriter(sfd.FileName))
                {
                    // The optional header line carries the projection as WKT text and is written
                    // only when a coordinate system is set.
                    if (_coordSys != null)
                    {
                        sw.WriteLine("*Projection={0}", _coordSys.WKT);
                    }
                    // Each outline is written as a "Line n" header numbered from 1, then one
                    // tab-separated X, Y, Z row per vertex, then a "*" terminator line.
                    for (int i = 0; i < outlines.Count; i++)
                    {
                        sw.WriteLine("Line {0}", i + 1);
                        foreach (var vertex in outlines[i].Points)
                        {
                            sw.WriteLine("{0}\t{1}\t{2}", vertex.X, vertex.Y, vertex.Z);
                        }
                        sw.WriteLine("*");
                    }
                }
            }
        }

        //------------------------
        public override void SaveData(BinaryWriter writer, bool saveSetting)
        {
            // One byte per cell at index j * m_NX + i; cells with a null or invalid node keep 0,
            // which readers treat as having no stored coordinates.
            byte[] codes = (byte[])Array.CreateInstance(typeof(byte), m_NX * m_NY);
            Array.Clear(codes, 0, codes.Length);
            int index;
            int count = 0;
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    GridNode node = m_nodes[i, j];
                    if (node != null && node.IsValid)
                    {
                        index = j * m_NX + i;
                        // Packs flag and code so readers can split them with / and % IJC_C; for
                        // example, if IJC_C were 10, flag 2 and code 3 would give 23. A valid node
                        // with flag 0 and code 0 packs to 0 and is stored like an empty cell.
                        codes[index] = (byte)(node.Flag * IJC_C + node.Code % IJC_C);
                        // Only nonzero bytes are counted, the same test the second pass uses, so
                        // exactly count coordinate triples follow the table.
                        if (codes[index] > 0) count++;
                    }
                }
            }
            // Binary layout: int NX, int NY, int count, NX*NY code bytes, then count triples of
            // doubles at 24 bytes each. LoadData reads these fields in the same order.
            writer.Write(m_NX);
            writer.Write(m_NY);
            writer.Write(count);
            writer.Write(codes);
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    index = j * m_NX + i;
                    GridNode node = m_nodes[i, j];
                    // A nonzero code implies the first pass found a non-null valid node, so this
                    // writes a triple for exactly the cells counted above.
                    if (node != null && codes[index] > 0)
                    {
                        writer.Write(node.X);
                        writer.Write(node.Y);
                        writer.Write(node.Z);
                    }
                }
            }
            // The settings block is optional, and its field order must match the read order in
            // LoadData exactly.
            if (saveSetting)
            {
                writer.Write(m_coordsys);
                writer.Write(_utmZone);
                writer.Write(m_unit_id);
                writer.Write(m_missing);
                writer.Write(m_scale.X);
                writer.Write(m_scale.Y);
                writer.Write(m_scale.Z);
                writer.Write(m_shift.X);
                writer.Write(m_shift.Y);
                writer.Write(m_shift.Z);
                // Colors are stored as 32-bit ARGB integers and rebuilt with Color.FromArgb on
                // load.
                writer.Write(m_nodata.ToArgb());
                writer.Write(m_skipI);
                writer.Write(m_skipJ);
                writer.Write((int)PropertyType);
                writer.Write((int)LabelType);
                writer.Write(LineStyle.Color.ToArgb());
                writer.Write(LineStyle.Width);
                writer.Write(Name);
            }

        }

        //---------------------------
        public override void LoadData(BinaryReader reader, bool loadSetting)
        {
            int nx = reader.ReadInt32();
            int ny = reader.ReadInt32();
            // The product is taken in long so that large dimensions cannot wrap around before they
            // are checked against int.MaxValue.
            long cells = (long)nx * ny;
            if (nx < 0 || ny < 0 || cells > int.MaxValue)
            {
                throw new InvalidDataException("Invalid grid dimensions.");
            }
            Stream stream = reader.BaseStream;
            // On seekable streams, a file too short to hold even the code table is rejected before
            // the grid is resized.
            if (stream.CanSeek && cells > stream.Length - stream.Position)
            {
                throw new EndOfStreamException("Grid data is shorter than its dimensions.");
            }
            // Resizes the grid first; the loops below use m_NX, m_NY and m_nodes as set here.
            SetGridSize(nx, ny, true);
            int count = reader.ReadInt32();
            int index;
            int j, i;
            int nbytes = m_NX * m_NY;
            // Count cannot exceed the number of cells, and count * 24 must fit in an int because
            // it becomes the length passed to ReadBytes.
            if (count < 0 || count > nbytes || (long)count * 24 > int.MaxValue)
            {
                throw new InvalidDataException("Invalid grid node count.");
            }
            // ReadBytes returns a shorter array at end of stream instead of throwing, so each
            // read's length is checked.
            byte[] codes = reader.ReadBytes(nbytes);
            if (codes.Length < nbytes)
            {
                throw new EndOfStreamException("Grid codes are incomplete.");
            }
            // All triples are read in one block and decoded by offset: node l starts at 24 * l,
            // with X at +0, Y at +8 and Z at +16, so the third stored node (l = 2) starts at byte
            // 48.
            byte[] nodeBytes = reader.ReadBytes(count * 24);
            if (nodeBytes.Length < count * 24)
            {
                throw new EndOfStreamException("Grid nodes are incomplete.");
            }
            int l = 0;
            for (j = 0; j < m_NY; j++)
            {
                for (i = 0; i < m_NX; i++)
                {
                    index = j * m_NX + i;
                    if (codes[index] > 0)
                    {
                        GridNode node = m_nodes[i, j];
                        // When a cell has a nonzero code but no node object, no triple is
                        // consumed, so later cells would take its coordinates.
                        if (node != null)
                        {
                            // Stops on more nonzero codes than the declared count, which would
                            // otherwise read past the decoded block.
                            if (l >= count)
                            {
                                throw new InvalidDataException("Grid node count does not match the codes.");
                            }
                            node.X = BitConverter.ToDouble(nodeBytes, 24 * l);
                            node.Y = BitConverter.ToDouble(nodeBytes, 24 * l + 8);
                            node.Z = BitConverter.ToDouble(nodeBytes, 24 * l + 16);
                            // Reverses the SaveData packing. Cells whose code is 0 keep whatever
                            // state SetGridSize gave them.
                            node.Flag = (byte)(codes[index] / IJC_C);
                            node.Code = (byte)(codes[index] % IJC_C);
                            l++;
                        }
                    }
                }
            }
            // Bounds are recomputed from the restored node coordinates before the optional
            // settings are read.
            UpdateBounds();
            if (loadSetting)
            {
                m_coordsys = reader.ReadInt32();
                _utmZone = reader.ReadInt32();
                m_unit_id = reader.ReadInt32();
                m_missing = reader.ReadDouble();
                m_scale.X = reader.ReadDouble();
                m_scale.Y = reader.ReadDouble();
                m_scale.Z = reader.ReadDouble();
                m_shift.X = reader.ReadDouble();
                m_shift.Y = reader.ReadDouble();
                m_shift.Z = reader.ReadDouble();
                m_nodata = Color.FromArgb(reader.ReadInt32());
                m_skipI = reader.ReadInt32();
                m_skipJ = reader.ReadInt32();
                PropertyType = (GridProperties)reader.ReadInt32();
                LabelType = (GridLabels)reader.ReadInt32();
                LineStyle.Color = Color.FromArgb(reader.ReadInt32());
                LineStyle.Width = reader.ReadSingle();
                Name = reader.ReadString();

            }
        }

        //----------------------------------
        public override void WriteData(IBsonWriter writer)
        {
            // Uses the same packing and nonzero-cell count as SaveData.
            byte[] codes = (byte[])Array.CreateInstance(typeof(byte), m_NX * m_NY);
            Array.Clear(codes, 0, codes.Length);
            int index;
            int count = 0;
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    GridNode node = m_nodes[i, j];
                    if (node != null && node.IsValid)
                    {
                        index = j * m_NX + i;
                        codes[index] = (byte)(node.Flag * IJC_C + node.Code % IJC_C);
                        if (codes[index] > 0) count++;
                    }
                }
            }
            // These field names are the keys that ReadData matches on.
            writer.WriteInt32("nx", m_NX);
            writer.WriteInt32("ny", m_NY);
            writer.WriteInt32("count", count);
            writer.WriteBytes("codes", codes);
            // The nodes array is a flat run of doubles, three per nonzero cell in row-major order,
            // with no per-node subdocument; ReadData relies on the code table alone to split it.
            writer.WriteStartArray("nodes");
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    index = j * m_NX + i;
                    GridNode node = m_nodes[i, j];
                    if (node != null && codes[index] > 0)
                    {
                        writer.WriteDouble(node.X);
                        writer.WriteDouble(node.Y);
                        writer.WriteDouble(node.Z);
                    }
                }
            }
            writer.WriteEndArray();
            // Unlike the binary form, these settings are always written; ReadData also accepts
            // "name" and "type" fields, which this method does not emit.
            writer.WriteInt32("skipI", SkipI);
            writer.WriteInt32("skipJ", SkipJ);
            writer.WriteDouble("missing", Missing);
            writer.WriteInt32("units", UnitID);
            // The pen is written as a "linestyle" subdocument only when one exists.
            if (LineStyle != null)
            {
                LineStyle.WritePen(writer, "linestyle");
            }
            writer.WriteInt32("properties", (int)PropertyType);
            writer.WriteInt32("labels", (int)LabelType);
            // The coordinate system is stored as WKT text, and ReadData rebuilds it from that
            // text; a grid with none stores none.
            if (CoordSys != null) writer.WriteString("coordSys", CoordSys.WKT);
            writer.WriteInt32("utm_zone", _utmZone);
        }

        //----------------------------
        public override void ReadData(IBsonReader reader)
        {
            // Dimensions are held here until the nodes array arrives, and the grid is resized only
            // at that point.
            int nx = 0;
            int ny = 0;
            byte[] codes = null;
            // Fields are matched by name and type. The codes are kept only if nx and ny came
            // earlier, and the nodes only if the codes came earlier, so this depends on the nx,
            // ny, codes, nodes order that WriteData uses.
            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
            {
                string name = reader.ReadName();
                switch (reader.GetCurrentBsonType())
                {
                    case MongoDB.Bson.BsonType.String:
                        {
                            if (name == "name")
                            {
                                Name = reader.ReadString();
                            }
                            else
                            {
                                if (name == "coordSys")
                                {
                                    _coordSysInfo = reader.ReadString();
                                    // Rebuilds the coordinate system from its WKT text. ISWGS84
                                    // becomes 1 for a geographic system and 0 otherwise, and
                                    // GetInfo uses it to choose the coordinate label.
                                    _coordSys = EVRALIX.Cartography.GetCoordSys(_coordSysInfo);
                                    _spatialRef = true;
                                    ISWGS84 = _coordSys is GeographicCoordinateSystem ? 1 : 0;

                                }
                            }
                        }
                        break;
                    case MongoDB.Bson.BsonType.Double:
                        {
                            // "missing" is the only double field read; any other double is skipped
                            // by the check at the end of the loop.
                            if (name == "missing")
                            {
                                Missing = reader.ReadDouble();
                            }
                            break;
                        }
                    case MongoDB.Bson.BsonType.Int32:
                        {
                            if (name == "type")
                            {
                                // Int32 fields are dispatched by name; an unrecognized Int32 name
                                // is left unread and skipped below.
                                Type = (LayerType)reader.ReadInt32();
                            }
                            else if (name == "nx")
                            {
                                nx = reader.ReadInt32();
                            }
                            else if (name == "ny")
                            {
                                ny = reader.ReadInt32();
                            }
                            else if (name == "skipI")
                            {
                                SkipI = reader.ReadInt32();
                            }
                            else if (name == "skipJ")
                            {
                                SkipJ = reader.ReadInt32();
                            }
                            else if (name == "properties")
                            {
                                PropertyType = (GridProperties)reader.ReadInt32();
                            }
                            else if (name == "labels")
                            {
                                LabelType = (GridLabels)reader.ReadInt32();
                            }
                            else if (name == "utm_zone")
                            {
                                _utmZone = reader.ReadInt32();
                            }
                            else if (name == "units")
                            {
                                UnitID = reader.ReadInt32();
                            }
                        }
                        break;
                    case MongoDB.Bson.BsonType.Binary:
                        {
                            // A codes field that arrives before positive dimensions is not read
                            // here and is skipped below.
                            if (name == "codes" && nx > 0 && ny > 0)
                            {
                                codes = reader.ReadBytes();
                            }
                            break;
                        }
                    case MongoDB.Bson.BsonType.Array:
                        {
                            if (name == "nodes" && nx > 0 && ny > 0 && codes != null)
                            {
                                // The code table may be longer than nx * ny but not shorter,
                                // because every cell index is looked up in it.
                                if ((long)nx * ny > codes.Length)
                                {
                                    throw new InvalidDataException("Grid codes do not match the grid dimensions.");
                                }
                                // The stored "count" field is not consulted; the code table alone
                                // decides how many doubles are read, three for each cell with a
                                // nonzero code.
                                SetGridSize(nx, ny, true);
                                reader.ReadStartArray();
                                int j, i, l = 0;
                                int index;
                                for (j = 0; j < m_NY; j++)
                                {
                                    for (i = 0; i < m_NX; i++)
                                    {
                                        index = j * m_NX + i;
                                        if (codes[index] > 0)
                                        {
                                            GridNode node = m_nodes[i, j];
                                            if (node != null)
                                            {
                                                node.X = reader.ReadDouble();
                                                node.Y = reader.ReadDouble();
                                                node.Z = reader.ReadDouble();
                                                node.Flag = (byte)(codes[index] / IJC_C);
                                                node.Code = (byte)(codes[index] % IJC_C);
                                                l++;
                                            }
                                        }
                                    }
                                }
                                reader.ReadEndArray();
                                UpdateBounds();
                            }
                        }
                        break;
                    case MongoDB.Bson.BsonType.Document:
                        {
                            if (name == "linestyle")
                            {
                                // Reuses the existing pen, or creates a black one, so that ReadPen
                                // has an object to fill.
                                LineStyle = LineStyle == null ? new Pen(Color.Black) : LineStyle;
                                LineStyle.ReadPen(reader);
                            }
                            break;
                        }
                    default:
                        break;
                }
                // Any field no case consumed, such as an unknown name or a guarded field whose
                // condition failed, is still pending; skipping it keeps the reader lined up on the
                // next element.
                if (reader.State == MongoDB.Bson.IO.BsonReaderState.Name)
                {
                    reader.SkipName();
                }
                if (reader.State == MongoDB.Bson.IO.BsonReaderState.Value)
                {
                    reader.SkipValue();
                }
            }
        }

        //--------------------------
        public override string GetInfo()
        {
            // Counts only nodes whose Code is between 1 and 8; the flag part is ignored.
            int count = 0;
            if (m_nodes != null)
            {
                var nd = from n in m_nodes.Cast<GridNode>()
                         where n != null && n.Code > 0 && n.Code < 9
                         select n;
                count = nd.Count();
                // The node count is format argument {3}, shown after the title. Non-geographic
                // grids report the zone returned by UpdateUtmZone.
                return string.Format("Curvilinear Grid: {3}\nDimensions: {0} × {1}\nCoordinate: {2}", m_NX, m_NY,
                                        ISWGS84 == 1 ? "Geographic" : string.Format("UTM Zone {0}", UpdateUtmZone()), count);
            }
            // Without a node array there is nothing to count, so the title carries no count.
            return string.Format("Curvilinear Grid:\nDimensions: {0} × {1}\nCoordinate: {2}", m_NX, m_NY, ISWGS84 == 1 ? "Geographic" : string.Format("UTM Zone {0}", UpdateUtmZone()));

        }

    }
}
