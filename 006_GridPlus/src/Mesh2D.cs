/*
 * Loads two-dimensional meshes from EFDC, Delft3D, MIKE and FVCOM input files into the shared
 * Nodes, Edges and Cells lists, and draws them through an OpenGL display list. Every importer
 * builds vertices first, then walks each cell's corners in order, reusing an edge that FindEdge
 * returns or making one with CreateEdge, so that adjacent cells are linked through the single edge
 * they share. Depth readers run after an import: they rewrite vertex Z values in the existing
 * Nodes, or through each cell's edges, and set m_gl_id to -1 so the next Draw compiles a new
 * display list. Both depth readers, and the EFDC and MIKE importers, set the color ramp limits
 * from the Z range they read.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GridPlus
{
    // Class to create mesh in XY plane.
    public class Mesh2D : Layer
    {
        #region Properties

        /// <summary>
        /// Vertices of the current mesh, given IDs from 1 in read order; FindEdge compares these
        /// IDs, so they must be unique within one mesh.
        /// </summary>
        public List<Vertex> Nodes;
        /// <summary>
        /// Each edge is stored once even when two cells share it; its Left cell is the one that
        /// created it and its Right cell the one that found it later.
        /// </summary>
        public List<Edge> Edges;
        /// <summary>
        /// Not allocated by the constructor; Reset creates it, and every importer calls Reset
        /// before adding cells.
        /// </summary>
        public List<Cell> Cells;
        public List<Cell> Triangles;

        // Mesh shape type
        protected MeshType m_mesh_type;
        public MeshType MeshType { get { return m_mesh_type; } }

        /// <summary>
        /// Grid size of the last structured import: EFDC stores its cell columns and rows here, and
        /// Delft3D stores its node columns and rows. ReadDelft3DDepth reads a depth grid one larger
        /// than these in each direction.
        /// </summary>
        protected int m_rowcnt;
        protected int m_colcnt;
        /// <summary>
        /// True after an EFDC or Delft3D import, false after a MIKE or FVCOM one.
        /// </summary>
        protected Boolean m_structured;
        /// <summary>
        /// Both flags default to true and are read by Draw only while it compiles the display list,
        /// so a change takes effect once m_gl_id is set back to -1.
        /// </summary>
        protected Boolean m_fill_mesh = true;
        protected Boolean m_show_mesh = true;

        #endregion

        #region Methods

        public Mesh2D()
        {
            // Cells is left unallocated here, and GetElementAtPoint and Draw enumerate it, so an
            // import, which calls Reset, should come before either.
            Nodes = new List<Vertex>();
            Edges = new List<Edge>();
            Triangles = new List<Cell>();
        }

        public void Reset()
        {
            // Replaces the lists instead of clearing them, so vertices and edges held elsewhere
            // keep their contents; Triangles and Bounds are not touched.
            Nodes = new List<Vertex>();
            Edges = new List<Edge>();
            Cells = new List<Cell>();
        }

        // Find edge that connects two vertices
        public Edge FindEdge(Vertex pt1, Vertex pt2, out int direction)
        {
            // Only pt1's own edge list is searched, which is enough because CreateEdge registers
            // every edge on both its vertices. Direction is 1 when the stored edge already runs
            // pt1 to pt2 and -1 when it runs pt2 to pt1. It stays 0, with a null result, when the
            // vertices share no edge. Matching is by vertex ID, not by reference.
            direction = 0;
            foreach (Edge edge in pt1.Edges)
            {
                if (edge.BeginNode.ID == pt2.ID && edge.EndNode.ID == pt1.ID)
                {
                    direction = -1;
                    return edge;
                }
                else if (edge.BeginNode.ID == pt1.ID && edge.EndNode.ID == pt2.ID)
                {
                    direction = 1;
                    return edge;
                }
            }
            return null;
        }

        // Create new edge from start and endpoint.
        public Edge CreateEdge(Vertex start, Vertex end)
        {
            Edge e = new Edge();
            // IDs run 1, 2, 3 and so on as long as Edges grows only through this method. Adding
            // the edge to both vertices is what lets FindEdge locate it from either end.
            e.ID = Edges.Count + 1;
            e.BeginNode = start;
            e.EndNode = end;
            start.Edges.Add(e);
            end.Edges.Add(e);
            Edges.Add(e);
            return e;
        }

        // Find cell that contains a point
        public Cell GetElementAtPoint(Point3D pt)
        {
            // A linear scan that returns the first cell whose test accepts the point, or null when
            // none does; its cost grows with the cell count.
            foreach (Cell cell in Cells)
            {
                if (cell.IsPointInside(pt))
                    return cell;
            }
            return null;
        }

        // Find matching corner points between previous and new cell vertices.
        private void MatchingCorner(double X0, double Y0, double[] X1, double[] Y1, double[] X2, double[] Y2, ref double[] Xn, ref double[] Yn)
        {
            // Aligns the four corners read from a file (X2, Y2) with four computed corners (X1,
            // Y1), and writes the aligned file corners into Xn and Yn in X1's order.
            int i, j, k;
            int m = 0;
            double xd, yd, rd;
            // r0 is set once here and is not reset for each corner. In the first pass, a later
            // corner therefore records a match only if some file corner lies closer than every
            // distance already seen.
            double r0 = double.MaxValue;
            // pN holds the chosen file-corner index for each computed corner, or -1 when none was
            // chosen.
            int[] pN = new int[4];

            // Find closest match for each corner point.
            for (i = 0; i < 4; i++)
            {
                k = -1;
                for (j = 0; j < 4; j++)
                {
                    xd = X1[i] - X2[j];
                    yd = Y1[i] - Y2[j];
                    rd = Math.Sqrt(xd * xd + yd * yd);
                    if (r0 > rd)
                    {
                        k = j;
                        r0 = rd;
                    }
                }
                pN[i] = k;
                if (k > -1)
                {
                    Xn[i] = X2[k];
                    Yn[i] = Y2[k];
                }
            }
            // The first pass is accepted only when every corner got an index; otherwise all of Xn
            // and Yn is overwritten below.
            Boolean match = true;
            for (i = 0; i < 4; i++)
            {
                if (pN[i] < 0)
                    match = false;
            }
            // If all matches were found return
            if (match)
                return;

            // Otherwise iterate over all combinations and find best total match.
            r0 = double.MaxValue;
            // Tries the four cyclic rotations of the file corners, pairing computed corner j with
            // file corner (k + j) % 4 and summing the distances. For example, if file corner 1
            // sits at computed corner 0, file corner 2 at corner 1, and so on, then rotation k = 1
            // gives the smallest sum and becomes m.
            for (k = 0; k < 4; k++)
            {
                rd = 0.0;
                for (j = 0; j < 4; j++)
                {
                    i = (k + j) % 4;
                    xd = X1[j] - X2[i];
                    yd = Y1[j] - Y2[i];
                    rd += Math.Sqrt(xd * xd + yd * yd);
                }
                if (r0 > rd)
                {
                    m = k;
                    r0 = rd;
                }
            }
            // Writes the rotated file corners in computed order: with m = 1, Xn gets X2[1], X2[2],
            // X2[3] and X2[0].
            for (j = 0; j < 4; j++)
            {
                i = (m + j) % 4;
                Xn[j] = X2[i];
                Yn[j] = Y2[i];
            }
        }

        // Import mesh from EFDC grid locations.
        public void ImportEFDCGrid(string fileName)
        {
            // Only the folder of fileName is used. The four input files are looked up by fixed
            // names in that folder, and a missing one ends the import silently before the mesh is
            // reset.
            string filepath = Path.GetDirectoryName(fileName);
            int i, j, c, n, k, count;
            int cell_count, row_count, row, col;
            string buffer = "";
            try
            {
                // fileName is reassigned before each file so that the catch below names the file
                // that was being read when the error occurred.
                fileName = Path.Combine(filepath, "cell.inp");
                if (File.Exists(fileName) == false) return;
                string[] lines;
                // Read in cell type indexes and count rows
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    for (i = 0; i < 4; i++) buffer = sr.ReadLine(); // Skip first 4 lines
                    // The leading five characters of the first data line hold its row number,
                    // which is taken as the row count, so the file must list its top row first.
                    // The remaining characters are one cell type per column.
                    buffer = sr.ReadLine(); c = Utilities.ParseInt(buffer.Substring(0, 5), 0);
                    lines = new string[c];
                    for (j = 0; j < c; j++)
                        lines[j] = "";
                    lines[c - 1] = buffer.Substring(5).Trim();
                    cell_count = lines[c - 1].Length;
                    while (sr.EndOfStream == false)
                    {
                        buffer = sr.ReadLine();
                        j = Utilities.ParseInt(buffer.Substring(0, 5), 0);
                        // Rows are appended, not assigned, so a row split over several lines with
                        // the same number is joined; the longest joined row sets cell_count.
                        lines[j - 1] += buffer.Substring(5).Trim();
                        n = lines[j - 1].Length;
                        if (cell_count < n)
                            cell_count = n;
                    }
                }
                row_count = c;
                // Per-cell arrays are indexed [column, row] with 0-based indexes. The corner
                // arrays XI, YI and ZI and the counters below have one extra entry in each
                // direction.
                byte[,] ctype = new byte[cell_count, row_count];
                double[,] DX = new double[cell_count, row_count];
                double[,] DY = new double[cell_count, row_count];
                double[,] depths = new double[cell_count, row_count];
                double[,] Z = new double[cell_count, row_count];
                double[,] ZR = new double[cell_count, row_count];
                double[,] XC = new double[cell_count, row_count];
                double[,] YC = new double[cell_count, row_count];
                double[,] CUE = new double[cell_count, row_count];
                double[,] CVE = new double[cell_count, row_count];
                double[,] CUN = new double[cell_count, row_count];
                double[,] CVN = new double[cell_count, row_count];
                double[,] XI = new double[cell_count + 1, row_count + 1];
                double[,] YI = new double[cell_count + 1, row_count + 1];
                double[,] ZI = new double[cell_count + 1, row_count + 1];
                // Xc counts how many cells added a Z to a corner, Yc later holds the corner's
                // index in Nodes, and Ic holds the cell's index in Cells.
                int[,] Xc = new int[cell_count + 1, row_count + 1];
                int[,] Yc = new int[cell_count + 1, row_count + 1];
                int[,] Ic = new int[cell_count + 1, row_count + 1];
                // Character i of row text j gives ctype[i, j].
                for (j = 0; j < row_count; j++)
                    for (i = 0; i < cell_count; i++)
                        ctype[i, j] = Utilities.ParseByte(lines[j].Substring(i, 1), ctype[i, j]);

                // Read locations
                fileName = Path.Combine(filepath, "dxdy.inp");
                if (File.Exists(fileName) == false) return;
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    for (i = 0; i < 4; i++) buffer = sr.ReadLine(); // Skip first 4 lines
                    while (sr.EndOfStream == false)
                    {
                        buffer = sr.ReadLine();
                        string[] flds = Regex.Split(buffer.Trim(), "[\\s,]+");
                        if (flds.Length > 6)
                        {
                            i = Utilities.ParseInt(flds[0], 0);
                            j = Utilities.ParseInt(flds[1], 0);
                            DX[i - 1, j - 1] = Utilities.ParseDblSafe(flds[2], 0.0);
                            DY[i - 1, j - 1] = Utilities.ParseDblSafe(flds[3], 0.0);
                            depths[i - 1, j - 1] = Utilities.ParseDblSafe(flds[4], 0.0);
                            Z[i - 1, j - 1] = Utilities.ParseDblSafe(flds[5], 0.0);
                            ZR[i - 1, j - 1] = Utilities.ParseDblSafe(flds[6], 0.0);
                        }
                    }
                }
                fileName = Path.Combine(filepath, "lxly.inp");
                if (File.Exists(fileName) == false) return;
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    for (i = 0; i < 4; i++) buffer = sr.ReadLine(); // Skip first 4 lines
                    while (sr.EndOfStream == false)
                    {
                        buffer = sr.ReadLine();
                        string[] flds = Regex.Split(buffer.Trim(), "[\\s,]+");
                        if (flds.Length > 7)
                        {
                            i = Utilities.ParseInt(flds[0], 0);
                            j = Utilities.ParseInt(flds[1], 0);
                            XC[i - 1, j - 1] = Utilities.ParseDblSafe(flds[2], XC[i - 1, j - 1]);
                            YC[i - 1, j - 1] = Utilities.ParseDblSafe(flds[3], YC[i - 1, j - 1]);
                            CUE[i - 1, j - 1] = Utilities.ParseDblSafe(flds[4], CUE[i - 1, j - 1]);
                            CVE[i - 1, j - 1] = Utilities.ParseDblSafe(flds[5], CVE[i - 1, j - 1]);
                            CUN[i - 1, j - 1] = Utilities.ParseDblSafe(flds[6], CUN[i - 1, j - 1]);
                            CVN[i - 1, j - 1] = Utilities.ParseDblSafe(flds[7], CVN[i - 1, j - 1]);
                        }
                    }
                }

                double[] pX1 = new double[4];
                double[] pY1 = new double[4];
                double[] pX2 = new double[4];
                double[] pY2 = new double[4];
                double[] pXN = new double[4];
                double[] pYN = new double[4];

                // -999 marks a corner that no line of corners.inp has set; such corners get no
                // vertex.
                double nodata = -999.0;
                for (j = 0; j <= row_count; j++)
                    for (i = 0; i <= cell_count; i++)
                    {
                        XI[i, j] = nodata;
                        YI[i, j] = nodata;
                        ZI[i, j] = 0.0;
                        Xc[i, j] = 0;
                        Yc[i, j] = -1;
                    }
                // Average the corners together for each element
                fileName = Path.Combine(filepath, "corners.inp");
                if (File.Exists(fileName) == false) return;
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    sr.ReadLine(); sr.ReadLine(); // Skip first 2 lines
                    // I      J       X1          Y1          X2         Y2         X3          Y3          X4          Y4
                    while (sr.EndOfStream == false)
                    {
                        buffer = sr.ReadLine();
                        string[] flds = Regex.Split(buffer.Trim(), "[\\s,]+");
                        if (flds.Length > 9)
                        {
                            i = Utilities.ParseInt(flds[0], 0);
                            j = Utilities.ParseInt(flds[1], 0);
                            for (n = 0; n < 4; n++)
                            {
                                // File corners are stored in reverse order, file corner 1 into
                                // slot 3, before MatchingCorner aligns them with the computed
                                // ones.
                                pX2[3 - n] = Utilities.ParseDblSafe(flds[2 + n * 2], 0.0);
                                pY2[3 - n] = Utilities.ParseDblSafe(flds[3 + n * 2], 0.0);
                            }
                            // Computed corners take half DX and half DY with signs (-,-), (+,-),
                            // (+,+) and (-,+). Example: XC = 100, YC = 50, DX = 10, DY = 4, CUE =
                            // CVN = 1 and CVE = CUN = 0 give (95, 48), (105, 48), (105, 52) and
                            // (95, 52).
                            pX1[0] = XC[i - 1, j - 1] + (-0.5 * DX[i - 1, j - 1] * CUE[i - 1, j - 1] - 0.5 * DY[i - 1, j - 1] * CVE[i - 1, j - 1]);
                            pY1[0] = YC[i - 1, j - 1] + (-0.5 * DX[i - 1, j - 1] * CUN[i - 1, j - 1] - 0.5 * DY[i - 1, j - 1] * CVN[i - 1, j - 1]);
                            pX1[1] = XC[i - 1, j - 1] + (0.5 * DX[i - 1, j - 1] * CUE[i - 1, j - 1] - 0.5 * DY[i - 1, j - 1] * CVE[i - 1, j - 1]);
                            pY1[1] = YC[i - 1, j - 1] + (0.5 * DX[i - 1, j - 1] * CUN[i - 1, j - 1] - 0.5 * DY[i - 1, j - 1] * CVN[i - 1, j - 1]);
                            pX1[2] = XC[i - 1, j - 1] + (0.5 * DX[i - 1, j - 1] * CUE[i - 1, j - 1] + 0.5 * DY[i - 1, j - 1] * CVE[i - 1, j - 1]);
                            pY1[2] = YC[i - 1, j - 1] + (0.5 * DX[i - 1, j - 1] * CUN[i - 1, j - 1] + 0.5 * DY[i - 1, j - 1] * CVN[i - 1, j - 1]);
                            pX1[3] = XC[i - 1, j - 1] + (-0.5 * DX[i - 1, j - 1] * CUE[i - 1, j - 1] + 0.5 * DY[i - 1, j - 1] * CVE[i - 1, j - 1]);
                            pY1[3] = YC[i - 1, j - 1] + (-0.5 * DX[i - 1, j - 1] * CUN[i - 1, j - 1] + 0.5 * DY[i - 1, j - 1] * CVN[i - 1, j - 1]);
                            MatchingCorner(XC[i - 1, j - 1], YC[i - 1, j - 1], pX1, pY1, pX2, pY2, ref pXN, ref pYN);
                            // Corner 0 goes to node (i-1, j-1), and corners 1, 2 and 3 go to (i,
                            // j-1), (i, j) and (i-1, j). A shared node keeps the X and Y of the
                            // last cell line that wrote it, while ZI sums each writer's Z and Xc
                            // counts the writers for the average below.
                            XI[i - 1, j - 1] = pXN[0];
                            YI[i - 1, j - 1] = pYN[0];
                            ZI[i - 1, j - 1] += Z[i - 1, j - 1];
                            Xc[i - 1, j - 1]++;

                            XI[i, j - 1] = pXN[1];
                            YI[i, j - 1] = pYN[1];
                            ZI[i, j - 1] += Z[i - 1, j - 1];
                            Xc[i, j - 1]++;

                            XI[i, j] = pXN[2];
                            YI[i, j] = pYN[2];
                            ZI[i, j] += Z[i - 1, j - 1];
                            Xc[i, j]++;

                            XI[i - 1, j] = pXN[3];
                            YI[i - 1, j] = pYN[3];
                            ZI[i - 1, j] += Z[i - 1, j - 1];
                            Xc[i - 1, j]++;
                        }
                    }
                }

                // Create new mesh.
                Reset();
                // Vertices are numbered with the column index outermost, so IDs run through every
                // row of one corner column before moving to the next column.
                count = 0;
                for (i = 0; i <= cell_count; i++)
                    for (j = 0; j <= row_count; j++)
                    {
                        Ic[i, j] = -1;
                        // Yc is reset to -1 and becomes a Nodes index only for corners that
                        // corners.inp wrote.
                        Yc[i, j] = -1;
                        if (XI[i, j] != nodata && YI[i, j] != nodata)
                        {
                            // Example: a corner shared by four cells with Z of 1, 2, 3 and 4 ends
                            // with ZI = 10 and Xc = 4, so its vertex Z is 2.5.
                            if (Xc[i, j] > 0)
                                ZI[i, j] /= Xc[i, j];
                            Vertex pt = new Vertex(XI[i, j], YI[i, j], ZI[i, j]);
                            pt.ID = count + 1;
                            pt.Flag = 0;
                            Nodes.Add(pt);
                            Bounds.Add(XI[i, j], YI[i, j], ZI[i, j]);
                            Yc[i, j] = count++;
                        }
                    }
                Vertex[] pArr = new Vertex[4];
                count = 0;
                for (j = 0; j < row_count; j++)
                    for (i = 0; i < cell_count; i++)
                    {
                        // Only add wet cells
                        if (ctype[i, j] > 0 && ctype[i, j] < 9)
                        {
                            // Types 1 to 8 make a cell, while 0 and anything from 9 up are
                            // skipped. Each such cell needs all four corners present in
                            // corners.inp, because a corner whose Yc is -1 makes the Nodes lookup
                            // throw, and the catch reports that as a file error.
                            Cell cell = new Cell();
                            cell.ID = count + 1;
                            cell.Row = j + 1;
                            cell.Col = i + 1;
                            cell.Z = Z[i, j];
                            cell.N = 4;
                            // Corners go (i, j), (i+1, j), (i+1, j+1), (i, j+1), and side k runs
                            // from corner k to corner k+1, wrapping from 3 back to 0.
                            pArr[0] = Nodes[Yc[i, j]];
                            pArr[1] = Nodes[Yc[i + 1, j]];
                            pArr[2] = Nodes[Yc[i + 1, j + 1]];
                            pArr[3] = Nodes[Yc[i, j + 1]];
                            for (k = 0; k < 4; k++)
                            {
                                // col, n and row are reused here as the next corner index, the
                                // direction from FindEdge, and the neighbor's side index.
                                col = (k + 1) % 4;
                                Edge ed = FindEdge(pArr[k], pArr[col], out n);
                                if (ed != null)
                                {
                                    // An existing edge was made by an earlier cell, its Left, so
                                    // this cell becomes Right and the two cells record each other
                                    // as neighbors, the earlier one at the side stored in LeftID.
                                    // EdgeDirs holds the side number plus one, negated when the
                                    // edge runs against this cell's walk; for example, side 2
                                    // gives -3.
                                    ed.Right = cell;
                                    cell.Edges[k] = ed;
                                    cell.EdgeDirs[k] = n * (k + 1);
                                    cell.Neighbors[k] = ed.Left;
                                    row = ed.LeftID;
                                    ed.Left.Neighbors[row] = cell;
                                }
                                else
                                {
                                    // A new edge is owned by this cell as Left, with a positive
                                    // side code. Its Right stays unset until a neighbor finds it,
                                    // so a boundary edge keeps a single cell.
                                    ed = CreateEdge(pArr[k], pArr[col]);
                                    ed.Left = cell;
                                    ed.LeftID = k;
                                    cell.Edges[k] = ed;
                                    cell.EdgeDirs[k] = k + 1;
                                    cell.Neighbors[k] = null;
                                }
                            }
                            cell.ComputeProperties();
                            Cells.Add(cell);
                            // Ic maps the grid position to the cell's index in Cells.
                            Ic[i, j] = count++;
                        }
                    }

                // Mesh metadata is set only after all cells are built, and it stores cell columns
                // and rows, not corner counts.
                m_mesh_type = MeshType.EFDC;
                m_structured = true;
                m_rowcnt = row_count;
                m_colcnt = cell_count;
                // Ramp limits follow the Z range of the averaged corner values.
                m_colorramp.SetLimits(Bounds.Min.Z, Bounds.Max.Z);
            }
            catch (Exception ex)
            {
                // When the failure comes after Reset, the mesh is left partly built.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        // Import mesh from Delft3D grid locations
        public void ImportDelft3DGrid(string fileName)
        {
            // A missing file, a short size line or a read error each leave the existing mesh
            // untouched, because Reset is called only after reading succeeds.
            if (!File.Exists(fileName))
                return;
            int nr, nc;
            int n, k, c, i, j;
            string buffer = "";
            Vertex v;
            Vertex[] bG = new Vertex[4];
            nr = 0; nc = 0;
            Edge e;
            // Here Ic maps a node position to its Nodes index and Yc maps a cell position to its
            // Cells index, the reverse of their roles in ImportEFDCGrid; the arrays are indexed
            // [row, column].
            int[,] Ic = null;
            int[,] Yc = null;
            double[,] XI = null;
            double[,] YI = null;
            double nodata;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Read file header
                    do
                        buffer = sr.ReadLine();
                    while (buffer.StartsWith("*"));
                    // Read data columns and rows
                    buffer = sr.ReadLine();
                    // The do-loop stops on the first line that does not start with '*', and that
                    // line is then discarded. The line after it must give the column count and
                    // then the row count.
                    string[] items = Regex.Split(buffer.Trim(), "[\\s,]+");
                    if (items.Length < 2)
                    {
                        sr.Close();
                        return;
                    }
                    nc = Utilities.ParseInt(items[0], 0);
                    nr = Utilities.ParseInt(items[1], 0);
                    Ic = new int[nr, nc];
                    Yc = new int[nr, nc];
                    XI = new double[nr, nc];
                    YI = new double[nr, nc];
                    // Read X-array data
                    buffer = sr.ReadLine(); // Skip one line
                    // A row's values may wrap over several lines. The first ten characters of each
                    // line are skipped, the rest is split into values, and i carries on across
                    // lines until nc values are read. A line of ten characters or fewer, or the
                    // end of the file, ends the row early and leaves its remaining entries at 0.
                    for (j = 0; j < nr; j++)
                    {
                        i = 0;
                        while (i < nc)
                        {
                            buffer = sr.ReadLine();
                            if (buffer == null || buffer.Length <= 10)
                                break;
                            items = Regex.Split(buffer.Substring(10).Trim(), "[\\s,]+");
                            for (k = 0; k < items.Length; k++)
                            {
                                // An unparsable value keeps the current entry, which is 0.
                                XI[j, i] = Utilities.ParseDblSafe(items[k], XI[j, i]);
                                i++;
                            }
                        }
                    }
                    // Read Y-array data
                    for (j = 0; j < nr; j++)
                    {
                        // Y values follow the X block in the same layout, starting right after the
                        // last X line with no line skipped.
                        i = 0;
                        while (i < nc)
                        {
                            buffer = sr.ReadLine();
                            if (buffer == null || buffer.Length <= 10)
                                break;
                            items = Regex.Split(buffer.Substring(10).Trim(), "[\\s,]+");
                            for (k = 0; k < items.Length; k++)
                            {
                                YI[j, i] = Utilities.ParseDblSafe(items[k], 0.0);
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
                return;
            }
            // Create mesh.
            Reset();
            // A node whose X or Y is exactly 0 gets no vertex, and every cell touching it is left
            // out.
            nodata = 0.0;
            n = 0;
            for (j = 0; j < nr; j++)
                for (i = 0; i < nc; i++)
                {
                    Yc[j, i] = -1;
                    Ic[j, i] = -1;
                    if (XI[j, i] != nodata && YI[j, i] != nodata)
                    {
                        v = new Vertex(XI[j, i], YI[j, i], 0.0);
                        v.ID = n + 1;
                        v.Flag = 0;
                        Nodes.Add(v);
                        Bounds.Add(XI[j, i], YI[j, i], 0.0);
                        Ic[j, i] = n++;
                    }
                }
            // Cells are built only where all four surrounding nodes exist, walking (j, i), (j,
            // i+1), (j+1, i+1), (j+1, i). Shared edges are linked as in ImportEFDCGrid.
            n = 0;
            for (j = 0; j < nr - 1; j++)
                for (i = 0; i < nc - 1; i++)
                {
                    if (Ic[j, i] >= 0 && Ic[j, i + 1] >= 0 && Ic[j + 1, i + 1] >= 0 && Ic[j + 1, i] >= 0)
                    {
                        bG[0] = Nodes[Ic[j, i]];
                        bG[1] = Nodes[Ic[j, i + 1]];
                        bG[2] = Nodes[Ic[j + 1, i + 1]];
                        bG[3] = Nodes[Ic[j + 1, i]];
                        Cell cell = new Cell();
                        cell.ID = n + 1;
                        cell.Row = j + 1;
                        cell.Col = i + 1;
                        cell.N = 4;
                        // Every vertex Z is 0 at this point, so cell Z stays 0 until a depth file
                        // is read.
                        cell.Z = 0.25 * (bG[0].Z + bG[1].Z + bG[2].Z + bG[3].Z);
                        for (c = 0; c < 4; c++)
                        {
                            k = (c + 1) % 4;
                            e = FindEdge(bG[c], bG[k], out int dir);
                            if (e != null)
                            {
                                e.Right = cell;
                                cell.Edges[c] = e;
                                cell.EdgeDirs[c] = dir * (c + 1);
                                cell.Neighbors[c] = e.Left;
                                int id = e.LeftID;
                                e.Left.Neighbors[id] = cell;
                            }
                            else
                            {
                                e = CreateEdge(bG[c], bG[k]);
                                e.Left = cell;
                                e.LeftID = c;
                                cell.Edges[c] = e;
                                cell.EdgeDirs[c] = c + 1;
                                cell.Neighbors[c] = null;
                            }
                        }
                        cell.ComputeProperties();
                        Cells.Add(cell);
                        Yc[j, i] = n++;
                    }
                }

            m_mesh_type = MeshType.Delft3D;
            m_structured = true;
            // Node rows and columns are stored here, so ReadDelft3DDepth then reads (nr + 1) * (nc
            // + 1) values. This import sets no color ramp limits.
            m_rowcnt = nr;
            m_colcnt = nc;
        }

        // Read depth locations on grid from a Delft3D depth file *.dep
        public void ReadDelft3DDepth(Object sender, EventArgs e)
        {
            // Runs as a UI event handler. The user picks a file, its values fill a flat row-major
            // grid of (m_rowcnt + 1) * (m_colcnt + 1) depths, and these are then copied onto cell
            // corners.
            try
            {
                OpenFileDialog dlg = new OpenFileDialog { Filter = "Depth files|*.dep|All files (*.*)|*.*", FilterIndex = 1, RestoreDirectory = true };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string filename = dlg.FileName;
                    int i, j;
                    // Example: m_rowcnt = 3 and m_colcnt = 4 give a 4 by 5 grid of 20 values,
                    // stored row after row with a stride of 5.
                    int total = (m_rowcnt + 1) * (m_colcnt + 1);
                    double[] depths = new double[total];
                    if (File.Exists(filename) == false) return;
                    int n = 0;
                    string[] items;
                    string buffer = "";
                    double hmin = 1000000.0, hmax = -1000000.0;
                    double nodata = -999;
                    try
                    {
                        using (StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            // Values are taken across lines without regard to line breaks until
                            // total is reached. Any value left unread stays 0, and an unparsable
                            // token also keeps 0.
                            while (sr.EndOfStream == false && n < total)
                            {
                                buffer = sr.ReadLine();
                                items = Regex.Split(buffer.Trim(), "[\\s,]+");
                                for (i = 0; i < items.Length && n < total; n++, i++)
                                {
                                    depths[n] = Utilities.ParseDblSafe(items[i], depths[n]);
                                    // Values of -999 and below are stored like any other, but they
                                    // are left out of the min and max.
                                    if (depths[n] > nodata)
                                    {
                                        if (hmin > depths[n])
                                            hmin = depths[n];
                                        if (hmax < depths[n])
                                            hmax = depths[n];
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is shown but the method does not return, so whatever values
                        // were read are still applied below.
                        CommonLib.ShowReadWriteFileError(filename, ex);
                    }
                    foreach (Cell cell in Cells)
                    {
                        // Row and Col are 1-based, so they are made 0-based before indexing the
                        // depth grid. Each edge's EndNode gets the depth of one corner, and
                        // corners shared with nearby cells are written again with the same index.
                        i = cell.Row - 1;
                        j = cell.Col - 1;
                        // Example: Row = 2 and Col = 3 with m_colcnt = 4 give a stride of 5, i = 1
                        // and j = 2, and so the indexes 8, 13, 12 and 7 for edges 0 to 3.
                        cell.Edges[0].EndNode.Z = depths[i * (m_colcnt + 1) + (j + 1)];
                        cell.Edges[1].EndNode.Z = depths[(i + 1) * (m_colcnt + 1) + (j + 1)];
                        cell.Edges[2].EndNode.Z = depths[(i + 1) * (m_colcnt + 1) + j];
                        cell.Edges[3].EndNode.Z = depths[i * (m_colcnt + 1) + j];
                        cell.Z = 0.0;
                        // j is reused as a loop counter once the indexes are computed; the cell Z
                        // becomes the mean of the four EndNode depths.
                        for (j = 0; j < 4; j++)
                            cell.Z += 0.25 * cell.Edges[j].EndNode.Z;
                    }
                    // If no value is above -999, the limits stay at 1000000 and -1000000.
                    Bounds.Min.Z = hmin;
                    Bounds.Max.Z = hmax;
                    m_colorramp.SetLimits(hmin, hmax);
                    // Makes Draw compile a new display list with the changed depths.
                    m_gl_id = -1;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Export depth locations on grid to Delft3D depth file *.dep
        public void ExportDelft3D(Object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog { Filter = "Depth files|*.dep|All files (*.*)|*.*", FilterIndex = 1, RestoreDirectory = true };
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Import triangular mesh as used in MIKE.
        public void ImportMikeMesh(string fileName)
        {
            // The first line needs at least three fields, and the third one is the node count;
            // Reset runs only after that check passes.
            if (!File.Exists(fileName)) return;
            string buffer = "";
            int total_nodes = 0;
            int total_cells = 0;
            int i, k, n, c, m;
            double x, y, z;
            Cell cell;
            Edge e;
            Vertex v;
            int[] tri = new int[4];

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    buffer = sr.ReadLine();
                    string[] vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                    if (vals.Length < 3)
                    {
                        sr.Close();
                        return;
                    }
                    Reset();
                    total_nodes = Utilities.ParseInt(vals[2], 0);
                    // Read vertices
                    for (i = 0; i < total_nodes; i++)
                    {
                        // Each node line is read as a number, X, Y, Z and a code stored in Flag.
                        // The leading number is ignored and IDs follow read order. A line with
                        // fewer than five fields adds no vertex.
                        buffer = sr.ReadLine();
                        vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                        if (vals.Length >= 5)
                        {
                            x = Utilities.ParseDblSafe(vals[1], 0.0);
                            y = Utilities.ParseDblSafe(vals[2], 0.0);
                            z = Utilities.ParseDblSafe(vals[3], 0.0);
                            n = Utilities.ParseInt(vals[4], 0);
                            v = new Vertex(x, y, z);
                            v.ID = i + 1;
                            v.Flag = n;
                            Nodes.Add(v);
                            Bounds.Add(x, y, z);
                        }
                    }
                    // Read triangles and quadrilaterals
                    buffer = sr.ReadLine();
                    // The element header gives the element count first and the number of node
                    // columns per element second, and it needs at least three fields.
                    vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                    if (vals.Length < 3)
                    {
                        sr.Close();
                        return;
                    }
                    total_cells = Utilities.ParseInt(vals[0], total_cells);
                    m = Utilities.ParseInt(vals[1], 0);
                    for (i = 0; i < total_cells; i++)
                    {
                        buffer = sr.ReadLine();
                        vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                        // A line with fewer than m node numbers after its leading element number
                        // is skipped, though later cells still take their IDs from their line
                        // position.
                        k = vals.Length - 1;
                        if (k >= m)
                        {
                            for (n = 0; n < m; n++)
                            {
                                c = Utilities.ParseInt(vals[n + 1], 0);
                                // Node numbers are 1-based in the file, and tri holds them
                                // 0-based.
                                tri[n] = c - 1;
                            }
                            cell = new Cell();
                            cell.ID = i + 1;
                            // A four-node element whose last number is 0 becomes a triangle.
                            // Example: m = 4 and the line "7 12 13 14 0" give tri = 11, 12, 13,
                            // -1, so N = 3 and only three sides are built.
                            k = (m > 3 && tri[m - 1] >= 0) ? 4 : 3;
                            cell.N = k;
                            // Edges are linked with the same Left/Right and EdgeDirs scheme as the
                            // structured imports, side n running from tri[n] to tri[(n + 1) % k].
                            for (n = 0; n < k; n++)
                            {
                                int p1 = tri[n];
                                int p2 = tri[(n + 1) % k];
                                e = FindEdge(Nodes[p1], Nodes[p2], out int dir);
                                if (e != null)
                                {
                                    e.Right = cell;
                                    cell.Edges[n] = e;
                                    cell.EdgeDirs[n] = dir * (n + 1);
                                    cell.Neighbors[n] = e.Left;
                                    c = e.LeftID;
                                    e.Left.Neighbors[c] = cell;
                                }
                                else
                                {
                                    e = CreateEdge(Nodes[p1], Nodes[p2]);
                                    e.Left = cell;
                                    e.LeftID = n;
                                    cell.Edges[n] = e;
                                    cell.EdgeDirs[n] = n + 1;
                                    cell.Neighbors[n] = null;
                                }
                            }
                            cell.ComputeProperties();
                            Cells.Add(cell);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            // These settings are applied even after a read error, since the catch does not return.
            m_mesh_type = MeshType.MIKE;
            m_structured = false;
            m_colorramp.SetLimits(Bounds.Min.Z, Bounds.Max.Z);
        }

        // Import triangular mesh as used in FVCOM.
        public void ImportFvcomMesh(string fileName)
        {
            if (!File.Exists(fileName)) return;
            string buffer = "";
            int total_nodes = 0;
            int total_cells = 0;
            int n, i, k, p1, p2;
            double x, y, z;
            Cell cell;
            Edge e;
            Vertex v;
            int[,] triangle;
            triangle = null;

            // Reset runs before reading, so a read error leaves the lists with no cells; the catch
            // below then returns before any are built.
            Reset();
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    buffer = sr.ReadLine();
                    // The first two lines are key = value pairs giving the node count and then the
                    // cell count; a missing or non-numeric value gives 0.
                    total_nodes = ParseIntValue(buffer, "=");
                    buffer = sr.ReadLine();
                    total_cells = ParseIntValue(buffer, "=");
                    // Each triangle row holds up to five integers, and only columns 1 to 3, the
                    // 1-based node numbers, are used when building cells.
                    triangle = new int[total_cells, 5];
                    // Read triangles
                    for (i = 0; i < total_cells; i++)
                    {
                        buffer = sr.ReadLine();
                        string[] vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                        n = vals.Length;
                        // A line with fewer than four fields leaves its row at zeros.
                        if (n >= 4)
                        {
                            for (k = 0; k < n; k++)
                            {
                                triangle[i, k] = Utilities.ParseInt(vals[k], triangle[i, k]);
                            }
                        }
                    }
                    // Read vertices
                    for (i = 0; i < total_nodes; i++)
                    {
                        buffer = sr.ReadLine();
                        string[] vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                        if (vals.Length >= 4)
                        {
                            // Coordinates are parsed as single precision and widened to double.
                            // The first field is ignored and IDs follow read order.
                            x = Utilities.ParseFltSafe(vals[1], 0.0f);
                            y = Utilities.ParseFltSafe(vals[2], 0.0f);
                            z = Utilities.ParseFltSafe(vals[3], 0.0f);
                            v = new Vertex(x, y, z);
                            v.ID = i + 1;
                            v.Flag = 0;
                            Nodes.Add(v);
                            Bounds.Add(x, y, z);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
                return;
            }
            // Cells are built after the file closes. When reading fails, the import stops after
            // the error is shown.
            for (i = 0; i < total_cells; i++)
            {
                cell = new Cell();
                cell.ID = i + 1;
                cell.N = 3;
                cell.Z = 0.0;
                for (n = 0; n < 3; n++)
                {
                    // Side n runs from the triangle's node n to node n + 1, wrapping so that
                    // column 3 links back to column 1; node numbers are made 0-based.
                    p1 = triangle[i, n + 1] - 1;
                    p2 = triangle[i, (n + 1) % 3 + 1] - 1;
                    cell.Z += Nodes[p1].Z;
                    e = FindEdge(Nodes[p1], Nodes[p2], out int dir);
                    if (e != null)
                    {
                        e.Right = cell;
                        cell.Edges[n] = e;
                        cell.EdgeDirs[n] = dir * (n + 1);
                        cell.Neighbors[n] = e.Left;
                        k = e.LeftID;
                        e.Left.Neighbors[k] = cell;
                    }
                    else
                    {
                        e = CreateEdge(Nodes[p1], Nodes[p2]);
                        e.Left = cell;
                        e.LeftID = n;
                        cell.Edges[n] = e;
                        cell.EdgeDirs[n] = n + 1;
                        cell.Neighbors[n] = null;
                    }
                }
                // Cell Z is the mean of its three node Z values.
                cell.Z /= 3.0;
                cell.ComputeProperties();
                Cells.Add(cell);
            }
            // No color ramp limits are set here; ReadFvcomDepth sets them.
            m_mesh_type = MeshType.FVCOM;
            m_structured = false;
        }

        // Read depth locations on FVCOM mesh from file
        public void ReadFvcomDepth(string fileName)
        {
            // Must follow ImportFvcomMesh, because line i of the file overwrites Nodes[i] in
            // place, so the count in the first key = value line must not exceed the loaded nodes.
            if (!File.Exists(fileName)) return;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string buffer = sr.ReadLine();
                    int total_nodes = ParseIntValue(buffer, "=");
                    string[] vals;
                    double zmin = 1000000.0, zmax = -1000000.0;
                    for (int i = 0; i < total_nodes; i++)
                    {
                        Vertex v = Nodes[i];
                        buffer = sr.ReadLine();
                        vals = Regex.Split(buffer.Trim(), "[\\s,]+");
                        // A line with fewer than three fields leaves that node unchanged.
                        if (vals.Length >= 3)
                        {
                            // X and Y are replaced as well, and the depth is negated, so 12.5 in
                            // the file becomes Z = -12.5.
                            v.X = Utilities.ParseDblSafe(vals[0], v.X);
                            v.Y = Utilities.ParseDblSafe(vals[1], v.Y);
                            v.Z = -Utilities.ParseDblSafe(vals[2], v.Z);    // Positive to Bottom
                            if (zmin > v.Z)
                                zmin = v.Z;
                            if (zmax < v.Z)
                                zmax = v.Z;
                        }
                    }
                    // Only the Z limits change; cell Z values computed at import are not updated
                    // here.
                    Bounds.Min.Z = zmin;
                    Bounds.Max.Z = zmax;
                    m_colorramp.SetLimits(zmin, zmax);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            // This is reached after an error as well, so the next Draw recompiles the display
            // list.
            m_gl_id = -1;
        }

        // Parse key/value pair, split by delimiter
        public static KeyValuePair<string, string> ParseKeyValuePair(string text, string delimiter)
        {
            // delimiter is a regular expression pattern, and only the first two parts are kept.
            // Example: "Nodes = 1234" with "=" gives ("Nodes", "1234"), and text without the
            // delimiter gives (text, empty).
            string[] vals = Regex.Split(text.Trim(), delimiter);
            if (vals.Length < 2)
                return new KeyValuePair<string, string>(text, string.Empty);
            return new KeyValuePair<string, string>(vals[0].TrimEnd(), vals[1].TrimStart());
        }

        // Parse value for key/value pair, split by delimiter
        public static int ParseIntValue(string text, string delimiter)
        {
            // Returns 0 when the value is empty or not an integer, since TryParse leaves res at 0
            // on failure.
            int res = 0;
            KeyValuePair<string, string> kvp = ParseKeyValuePair(text, delimiter);
            if (!string.IsNullOrEmpty(kvp.Value))
                int.TryParse(kvp.Value, out res);
            return res;
        }

        // Draw mesh
        public override void Draw(Viewer viewer)
        {
            // Update projection to standard coordinates
            base.UpdateTransformations(viewer);
            // Make structure if needed
            if (m_gl_id < 0)
            {
                // The list is compiled only while m_gl_id is negative, so cell colors, depths and
                // the fill and mesh flags are fixed into it until something sets m_gl_id back to
                // -1.
                m_gl_id = GL.GenLists(1);
                GL.NewList(m_gl_id, ListMode.Compile);
                // Draw cells
                if (m_fill_mesh)
                {
                    foreach (Cell c in Cells)
                        c.Draw(viewer, _toViewer, m_colorramp);
                }
                // Draw edges
                if (m_show_mesh)
                {
                    // All edges share the one silver color set before the loop.
                    GL.Color4(Color.Silver);
                    foreach (Edge e in Edges)
                        e.Draw(viewer, _toViewer);
                }
                GL.EndList();
            }
            // Draw the component
            if (m_gl_id >= 0)
            {
                try
                {
                    GL.CallList(m_gl_id);
                }
                catch
                {
                    // A failing call clears m_gl_id, so the next Draw compiles a fresh list.
                    m_gl_id = -1;
                }
            }
        }

        #endregion
    }
}
