/*
 * Loads curvilinear grid node positions from several text formats into this grid's node array and
 * writes two of those formats back out. Each reader sizes the grid from the largest indices or
 * header counts it finds. It then either takes node coordinates directly or rebuilds them from
 * cell data by adding each cell's four corners into per-node sums and dividing by how many cells
 * touched that node. Placed nodes get Flag 1, cells found in the input get Code 5, and Bounds
 * grows as nodes are placed. Most readers and writers convert coordinates through one ProjNet
 * transformation built per call, and the readers report file errors through CommonLib instead of
 * throwing.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.EFDC;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using static System.Math;

namespace GridPlus
{
    public partial class CurvilinearGrid : EVRALIX.Common.ViewLayers.Layer
    {       
        /// <summary>
        /// Only the folder of fileName is used, and it must hold both dxdy.inp (cell sizes and the
        /// value stored as Z) and lxly.inp (cell centres and orientation); if either is missing the
        /// grid is left as it was. Nodes are positioned only after both files are read. Coordinates
        /// are converted to coordSys when that differs from the grid's own system.
        /// </summary>
        public void ReadFromFileDXDY(string fileName, CoordinateSystem coordSys)
        {
            string strLine = string.Empty;
            int col, row;
            int m = 0;
            int n = 0;
            double x, y, dx, dy, dx1, dy1, dx2, dy2;
            double[,] xx, yy;

            string dir = Path.GetDirectoryName(fileName);
            string files1 = Path.Combine(dir, "dxdy.inp");
            string files2 = Path.Combine(dir, "lxly.inp");
            if (!File.Exists(files1))
            {
                return;
            }
            if (!File.Exists(files2))
            {
                return;
            }
            double[] a;

            // ict stays null when coordSys is null or equal to the grid's own system, and the
            // final pass then keeps the averaged coordinates as read.
            ICoordinateTransformation ict = null;
            if (coordSys != null && coordSys != this._coordSys)
            {
                CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                ict = ctfac.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            // Each entry holds I, J, two cell sizes and a fifth value that stays 0 when the row
            // has fewer than six fields.
            var vec = new List<double[]>();

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(files1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                   
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine().Trim();
                        if (string.IsNullOrEmpty(strLine))
                            continue;
                        // Lines beginning with C, c, * or # are comment lines; other lines are
                        // split on any run of whitespace or commas.
                        if (strLine.StartsWith("C") || strLine.StartsWith("c") || strLine.StartsWith("*")
                            || strLine.StartsWith("C") || strLine.StartsWith("#"))
                            continue;

                        string[] parts = Regex.Split(strLine, "[\\s,]+");
                        // Rows with fewer than four fields are ignored. The fifth field is not
                        // used and the sixth becomes a[4]; an unparsable field leaves 0 because
                        // TryParse writes 0 when it fails.
                        if (parts.Length >= 4)
                        {
                            a = new double[5];
                            for (int i = 0; i < 4; i++)
                            {
                                double.TryParse(parts[i], out a[i]);
                            }
                            if (parts.Length >= 6)
                            {
                                double.TryParse(parts[5], out a[4]);
                            }
                            vec.Add(a);

                            m = Math.Max(m, (int)a[0]);
                            n = Math.Max(n, (int)a[1]);
                        }
                    }
                    
                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(files1, err, true);
            }

            // With no usable rows, or only indices below 1, the method returns before SetGridSize
            // and the grid is left as it was.
            if (m < 1 || n < 1)
            {
                return;
            }
            this.SetGridSize(m + 1, n + 1, false);

            // xx and yy are indexed by zero-based cell and keep the two cell sizes; sx, sy and cnt
            // are indexed by node and collect the corner sums and how many cells added to each
            // node.
            xx = new double[m, n];
            yy = new double[m, n];
            double[,] sx = new double[m + 1, n + 1];
            double[,] sy = new double[m + 1, n + 1];
            Byte[,] cnt = new byte[m + 1, n + 1];

            GridNode curNode;
            for (int i = 0; i < vec.Count; i++)
            {
                a = vec[i];
                // File indices are 1-based. The node at (I-1, J-1) is the lower corner of that
                // cell and receives its Z value and Code 5.
                col = (int)a[0] - 1;
                row = (int)a[1] - 1;
                curNode = this.m_nodes[col, row];
                xx[col, row] = a[2];
                yy[col, row] = a[3];

                curNode.Z = a[4];
                curNode.Code = 5;
            }

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(files2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine().Trim();
                        if (string.IsNullOrEmpty(strLine))
                            continue;
                        if (strLine.StartsWith("C") || strLine.StartsWith("c") || strLine.StartsWith("*")
                            || strLine.StartsWith("C") || strLine.StartsWith("#"))
                            continue;
                        string[] parts = Regex.Split(strLine, "[\\s,]+");
                        // A row with fewer than eight fields ends the whole method at once, so no
                        // node gets a position, not even from rows already summed.
                        if (parts.Length < 8)
                        {
                            return;
                        }
                        // Fields are I, J, centre x and y, then four orientation values: dx and dy
                        // weight the two cell sizes into the x offset, and dx1 and dy1 weight them
                        // into the y offset.
                        int.TryParse(parts[0], out col);
                        int.TryParse(parts[1], out row);
                        double.TryParse(parts[2], out x);
                        double.TryParse(parts[3], out y);
                        double.TryParse(parts[4], out dx);
                        double.TryParse(parts[5], out dy);
                        double.TryParse(parts[6], out dx1);
                        double.TryParse(parts[7], out dy1);
                        col -= 1;
                        row -= 1;
                        // Each corner is the centre plus half of plus or minus each cell size,
                        // passed through the orientation values. Example: centre (100,200), sizes
                        // 10 and 20, orientation 1,0,0,1. This first corner is x = 100+0.5·(−10) =
                        // 95 and y = 200+0.5·(−20) = 190.
                        sx[col, row] += x + 0.5 * (-xx[col, row] * dx - yy[col, row] * dy);
                        sy[col, row] += y + 0.5 * (-xx[col, row] * dx1 - yy[col, row] * dy1);
                        cnt[col, row] += 1;

                        // Corners go around the cell as (I,J), (I,J+1), (I+1,J+1), (I+1,J); in the
                        // example this one is (95, 210). Indices in lxly.inp must lie within the
                        // range found in dxdy.inp, otherwise the array access throws and the catch
                        // below reports it.
                        sx[col, row + 1] += x + 0.5 * (-xx[col, row] * dx + yy[col, row] * dy);
                        sy[col, row + 1] += y + 0.5 * (-xx[col, row] * dx1 + yy[col, row] * dy1);
                        cnt[col, row + 1] += 1;

                        // Same example: this corner is (105, 210) and the next one is (105, 190),
                        // so the four corners frame a 10 by 20 box around the centre.
                        sx[col + 1, row + 1] += x + 0.5 * (xx[col, row] * dx + yy[col, row] * dy);
                        sy[col + 1, row + 1] += y + 0.5 * (xx[col, row] * dx1 + yy[col, row] * dy1);
                        cnt[col + 1, row + 1] += 1;

                        // The fourth corner closes the loop back toward (I,J); a node shared by
                        // several cells accumulates one estimate from each of them.
                        sx[col + 1, row] += x + 0.5 * (xx[col, row] * dx - yy[col, row] * dy);
                        sy[col + 1, row] += y + 0.5 * (xx[col, row] * dx1 - yy[col, row] * dy1);
                        cnt[col + 1, row] += 1;

                    }
                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(files2, err, true);
            }
           

            // Each node touched by at least one cell gets the mean of its corner estimates, so
            // slightly different estimates of a shared corner are averaged. Nodes not touched keep
            // whatever they held.
            bool isFirst = true;
            for (col = 0; col <= m; col++)
            {
                for (row = 0; row <= n; row++)
                {
                    curNode = this.m_nodes[col, row];
                    if (cnt[col, row] > 0)
                    {
                        curNode.X = sx[col, row] / cnt[col, row];
                        curNode.Y = sy[col, row] / cnt[col, row];

                        curNode.Flag = 1;
                        // Conversion runs after averaging, so the averaging is done in the source
                        // coordinates and only the final position is converted.
                        if (ict != null && Cartography.IsCoordinatesValid(curNode.X, curNode.Y, coordSys))
                        {
                            (x, y) = Cartography.Transform(ict, curNode.X, curNode.Y);
                            curNode.X = x;
                            curNode.Y = y;
                        }

                        // Bounds restarts at the first positioned node and then grows with the
                        // converted positions and the Z values read from dxdy.inp.
                        this.Bounds.Check(curNode.X, curNode.Y, curNode.Z, isFirst);
                        isFirst = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a file whose data rows give a cell's two 1-based indices followed by the x,y of
        /// its four corners. The file is read twice, first to find the largest indices and then to
        /// place the corners, and shared corners are averaged as in ReadFromFileDXDY.
        /// </summary>
        public void ReadFromFileCorners4(string fileName, CoordinateSystem coordSys)
        {
            // Offsets added to the first and second index for corner k give the corners (0,0),
            // (0,1), (1,1), (1,0) relative to the cell; the x,y of corner k sit in fields 2k+2 and
            // 2k+3.
            int[] dcorner = { 0, 0, 1, 1 };
            int[] drow = { 0, 1, 1, 0 };
            int col, row, nn, mm, dc, dr;
            int m = 0;
            int n = 0;
            double x, y;
            string strLine = string.Empty;

            if (!File.Exists(fileName))
            {
                return;
            }

            string[] parts;

            ICoordinateTransformation ict = null;
            if (coordSys != null && coordSys != this._coordSys)
            {
                CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                ict = ctfac.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine().Trim();
                        // Blank lines and lines starting with * are skipped, and in both passes
                        // only rows with exactly IJC_C fields count as cell rows.
                        if (strLine.Length <= 0 || strLine[0] == '*')
                            continue;
                        parts = Regex.Split(strLine.Trim(), "[\\s,]+");
                        if (parts.Length == IJC_C)
                        {
                            int.TryParse(parts[0], out nn);
                            int.TryParse(parts[1], out mm);
                            // With no matching rows m and n stay 0, so the grid is sized 1 by 1
                            // and no node is placed.
                            m = Math.Max(m, nn);
                            n = Math.Max(n, mm);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }

            this.SetGridSize(m + 1, n + 1, false);

            // Sums and counts are indexed by node, one more than the largest cell index in each
            // direction.
            double[,] xx = new double[m + 1, n + 1];
            double[,] yy = new double[m + 1, n + 1];
            int[,] cnt = new int[m + 1, n + 1];
            Array.Clear(xx, 0, xx.Length);
            Array.Clear(yy, 0, yy.Length);
            Array.Clear(cnt, 0, cnt.Length);

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine().Trim();
                        if (strLine.Length <= 0 || strLine[0] == '*')
                            continue;
                        parts = Regex.Split(strLine.Trim(), "[\\s,]+");
                        if (parts.Length == IJC_C)
                        {
                            if (!int.TryParse(parts[0], out nn))
                                continue;
                            if (!int.TryParse(parts[1], out mm))
                                continue;

                            // Here row holds the first index and col the second, matching the
                            // m_nodes[first, second] order used in the rest of this method.
                            row = nn - 1;
                            col = mm - 1;
                            for (int i = 0; i < 4; i++)
                            {
                                nn = row + dcorner[i];
                                mm = col + drow[i];

                                double.TryParse(parts[2 * i + 2], out x);
                                double.TryParse(parts[2 * i + 3], out y);

                                xx[nn, mm] += x;
                                yy[nn, mm] += y;
                                cnt[nn, mm] += 1;
                            }

                            // Code 5 marks the cell on the node at (first−1, second−1), which is
                            // that cell's lower corner.
                            this.m_nodes[row, col].Code = 5;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }

            // Each touched node gets the mean of the corner positions reported for it. For
            // example, two neighbouring cells giving (10,20) and (10.2,20) place the shared corner
            // at (10.1,20). Conversion to coordSys follows the averaging, and Z is passed as 0 to
            // Bounds.
            bool isFirst = true;
            for (col = 0; col < n + 1; col++)
            {
                for (row = 0; row < m + 1; row++)
                {
                    if (cnt[row, col] > 0)
                    {
                        x = xx[row, col] / cnt[row, col];
                        y = yy[row, col] / cnt[row, col];

                        if (ict != null && Cartography.IsCoordinatesValid(x, y, coordSys))
                        {
                            (x, y) = Cartography.Transform(ict, x, y);
                        }
                        this.m_nodes[row, col].X = x;
                        this.m_nodes[row, col].Y = y;
                        this.m_nodes[row, col].Flag = 1;
                        this.Bounds.Check(x, y, 0, isFirst);
                        isFirst = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one or more blocks, each a header of two node counts followed by one "x y" line
        /// per node, and appends every block to this grid through MergeGrid95. Afterwards cell
        /// codes are rebuilt from node validity and Bounds is recomputed.
        /// </summary>
        public void ReadFromFileGrid95(string fileName, CoordinateSystem coordSys)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            string strLine = string.Empty;
            int col, row;
            int m = 0;
            int n = 0;
            double x, y, z, h;

            ICoordinateTransformation ict = null;
            if (coordSys != null && coordSys != this._coordSys)
            {
                CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                ict = ctfac.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            bool merge = false;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // strLine starts empty, so this loop reads at least one line when the file has
                    // any. It skips blank lines and lines opening with *, #, $ or !, and the first
                    // line kept is the first block header.
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(strLine) || strLine[0] == '*' || strLine[0] == '#' || strLine[0] == '$' || strLine[0] == '!'))
                    {
                        strLine = sr.ReadLine().Trim();
                    }

                    do
                    {
                        string[] parts = Regex.Split(strLine.Trim(), "[\\s,]+");
                        // A header that does not give two counts both above 1 is passed over, and
                        // the next line is then read as a header.
                        if (parts.Length > 1)
                        {
                            var grid = new CurvilinearGrid();
                            grid.ISWGS84 = this.ISWGS84;
                            int.TryParse(parts[0], out m);
                            int.TryParse(parts[1], out n);
                            if (m > 1 & n > 1)
                            {
                                grid.SetGridSize(m, n, false);
                                // Node lines are read with the second index running fastest, the
                                // order WriteFileGrid95 writes. A line with fewer than two fields,
                                // or an unparsable value, leaves that coordinate of the node
                                // unchanged.
                                for (col = 0; col < m; col++)
                                {
                                    for (row = 0; row < n; row++)
                                    {
                                        var curNode = grid.Nodes[col, row];
                                        strLine = sr.ReadLine();
                                        parts = Regex.Split(strLine.Trim(), "[\\s,]+");
                                        if (parts.Length > 1)
                                        {
                                            if (double.TryParse(parts[0], out x))
                                                curNode.X = x;
                                            if (double.TryParse(parts[1], out y))
                                                curNode.Y = y;
                                        }
                                    }
                                }

                                m--;
                                n--;
                                // The block is filled in the temporary grid's own numbering;
                                // MergeGrid95 converts it and copies it into this grid beside the
                                // nodes already present.
                                MergeGrid95(grid, coordSys);
                            }
                        }

                        //get next grid
                        if (!sr.EndOfStream)
                        {
                            // After a block the next line is taken as the next header without
                            // skipping comments, and reaching the end of the file sets merge so
                            // the loop stops.
                            strLine = sr.ReadLine().Trim();
                        }
                        else
                            merge = true;
                    } while (!merge);

                    bool isFirst = true;
                    // m and n here hold the node counts of the whole merged grid.
                    m = NX;
                    n = NY;
                    for (row = 0; row < n; row++)
                    {
                        for (col = 0; col < m; col++)
                        {
                            var cur = m_nodes[col, row];
                            // Every cell code is recomputed. A valid node gets Code 5 only when
                            // its neighbours at +1 in each index and on the diagonal are also
                            // valid, so nodes in the last column or row always end with Code 0.
                            cur.Code = 0;
                            if (cur.IsValid)
                            {
                                #region initial grid code
                                if (col < m - 1 && row < n - 1)
                                {
                                    if (m_nodes[col + 1, row] != null && m_nodes[col + 1, row].IsValid &&
                                       m_nodes[col + 1, row + 1] != null && m_nodes[col + 1, row + 1].IsValid &&
                                       m_nodes[col, row + 1] != null && m_nodes[col, row + 1].IsValid)
                                    {
                                        cur.Code = 5;
                                    }
                                }
                                #endregion
                                h = cur.X;
                                z = cur.Y;
                                cur.X = h;
                                cur.Y = z;

                                // Bounds restarts at the first valid node, so the extents built
                                // during merging are replaced by those of the valid nodes in the
                                // merged array.
                                this.Bounds.Check(cur.X, cur.Y, cur.Z, isFirst);
                                isFirst = false;
                            }
                        }
                    }
                    m--;
                    n--;

                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }
        }

        /// <summary>
        /// Appends the nodes of grid to this grid with a gap between the two. Example: this.NX 10,
        /// NY 5 and a grid of 8 by 4 give 18 &gt; 9, so the block is stacked along the second index
        /// and the new size is max(11,9) = 11 by 5+4+5 = 14, leaving NX 10 and NY 13.
        /// </summary>
        private void MergeGrid95(CurvilinearGrid grid, CoordinateSystem coordSys)
        {
            int m, n;
            double x, y, z;
            byte code, flag;

            ICoordinateTransformation ict = null;
            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                ict = ctfac.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            // When the summed first-index sizes exceed the summed second-index sizes, the block
            // goes after the second index; otherwise it goes after the first.
            if (this.NX + grid.NX > this.NY + grid.NY)
            {
                m = Math.Max(this.NX + 1, grid.NX + 1);
                n = this.NY + grid.NY + 5;
                this.SetGridSize(m, n, false);
                for (int i = 0; i < grid.NX + 1; i++)
                {
                    for (int j = 0; j < grid.NY + 1; j++)
                    {
                        // Each copied node is a new GridNode owned by this grid. It carries the
                        // source's Z, Code and Flag, and its x,y are passed through the
                        // transformation to coordSys. The target index uses this.NY + 2 as read
                        // inside the loop, after SetGridSize has run.
                        var cur = grid.Nodes[i, j];
                        x = cur.X;
                        y = cur.Y;
                        z = cur.Z;
                        code = cur.Code;
                        flag = cur.Flag;
                        (x, y) = EVRALIX.Cartography.Transform(ict, cur.X, cur.Y);
                        m_nodes[i, j + this.NY + 2] = new GridNode(this) { X = x, Y = y, Z = z, Code = code, Flag = flag };
                        // Bounds is only extended here and never reset; ReadFromFileGrid95
                        // recomputes it once all blocks are merged.
                        this.Bounds.Check(x, y, z, false);
                    }
                }
            }
            else
            {
                m = this.NX + grid.NX + 5;
                n = Math.Max(this.NY + 1, grid.NY + 1);
                this.SetGridSize(m, n, false);
                for (int j = 0; j < grid.NY + 1; j++)
                {
                    for (int i = 0; i < grid.NX + 1; i++)
                    {
                        var cur = grid.Nodes[i, j];
                        x = cur.X;
                        y = cur.Y;
                        z = cur.Z;
                        code = cur.Code;
                        flag = cur.Flag;
                        (x, y) = EVRALIX.Cartography.Transform(ict, cur.X, cur.Y);
                        // This is the same copy with the block placed along the first index,
                        // starting at this.NX + 2.
                        m_nodes[i + this.NX + 2, j] = new GridNode(this) { X = x, Y = y, Z = z, Code = code, Flag = flag };
                        this.Bounds.Check(x, y, z, false);
                    }
                }
            }
            // NX and NY become the sizes passed to SetGridSize minus one, and the next merge
            // computes its sizes and offsets from these values.
            this.NX = m - 1;
            this.NY = n - 1;
        }

        /// <summary>
        /// Writes the node array in the layout ReadFromFileGrid95 reads: a header with m_NX and
        /// m_NY, then one "x y" line per node with the second index running fastest.
        /// </summary>
        public void WriteFileGrid95(string fileName, CoordinateSystem coordSys)
        {
            double x1, y1;

            ICoordinateTransformation ict = null;
            CoordinateTransformationFactory ctfac;
            if (coordSys != null && coordSys != this._coordSys)
            {
                ctfac = new CoordinateTransformationFactory();
                ict = ctfac.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            using (StreamWriter swriter = new StreamWriter(fileName))
            {
                // The header counts are written as stored, and the reader takes them as the node
                // counts of the block that follows.
                swriter.WriteLine("{0,6} {1,5}", m_NX, m_NY);
                for (int i = 0; i < m_NX; i++)
                {
                    for (int j = 0; j < m_NY; j++)
                    {
                        var cur = m_nodes[i, j];
                        if (cur != null && !cur.IsNaN)
                        {
                            x1 = cur.X;
                            y1 = cur.Y;
                            // Coordinates go through ict only when a different target system was
                            // given and the point is valid for coordSys; otherwise they are
                            // written as stored.
                            if (ict != null && Cartography.IsCoordinatesValid(cur.X, cur.Y, coordSys))
                            {
                                (x1, y1) = Cartography.Transform(ict, cur.X, cur.Y);
                            }
                            // The default composite format writes values with the current
                            // culture's decimal separator, as double.TryParse in the reader
                            // expects.
                            swriter.WriteLine(" {0} {1}", x1, y1);
                        }
                        else
                        {
                            // Null or NaN nodes are written as −999 in both columns, so the file
                            // still has m_NX × m_NY node lines and the later lines stay matched to
                            // their nodes.
                            swriter.WriteLine(" {0} {0}", -999);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads an ECOMSED-style cell file, sets the grid's coordinate system to WGS84 and treats
        /// cell centres as WGS84 coordinates. Each cell row gives indices, sizes, depth, angle and
        /// centre. IsSeaGrid selects the longer row layout, and node positions are rebuilt by
        /// averaging the corners each Cell computes.
        /// </summary>
        public void ReadFromFileECOMSED(string fileName, bool IsSeaGrid)
        {
            string strLine = string.Empty;
            int col, row, bx, by, by2, nexp;
            int m = 0;
            int n = 0;

            double dx, dy;
            double dumn = -99999.0;
            if (!File.Exists(fileName))
            {
                return;
            }
            this._coordSys = GeographicCoordinateSystem.WGS84;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The first three lines are header lines, and the third holds the level count.
                    // A missing line or an unparsable count ends the method with only the
                    // coordinate system changed.
                    for (int i = 0; i < 3; i++)
                    {
                        if (!sr.EndOfStream)
                        {
                            strLine = sr.ReadLine();
                        }
                        else
                            return;
                    }

                    if (!int.TryParse(strLine.Trim(), out nexp))
                    {
                        return;
                    }
                    by = nexp - 1;
                    double[] ex = new double[nexp];
                    // Level values are stored from the last slot backward, and an unparsable value
                    // or any value above 0 stops reading. With the two levels 0 and −1 written by
                    // WriteFileECOMSED, ex ends as {−1, 0}.
                    for (int i = nexp - 1; i >= 0; i--)
                    {
                        if (!sr.EndOfStream)
                        {
                            strLine = sr.ReadLine();
                            if (!double.TryParse(strLine.Trim(), out ex[i]) || ex[i] > 0)
                                return;
                        }
                        else
                            return;
                    }

                    for (int i = 0; i < 2; i++)
                    {
                        if (!sr.EndOfStream)
                        {
                            strLine = sr.ReadLine();
                        }
                        else
                            return;
                    }
                    string[] parts = Regex.Split(strLine.Trim(), "[\\s,]+");
                    if (parts.Length == 2)
                    {
                        if (!int.TryParse(parts[0], out m) || !int.TryParse(parts[1], out n))
                        {
                            return;
                        }
                    }

                    // m by n cells have (m+1) by (n+1) corner nodes, so xx, yy and cnt are sized
                    // to hold the far corners of the last cells.
                    this.SetGridSize(m + 1, n + 1, false);

                    double[,] xx = new double[m + 1, n + 1];
                    double[,] yy = new double[m + 1, n + 1];
                    double[,] dep = new double[m, n];
                    int[,] cnt = new int[m + 1, n + 1];

                    Array.Clear(xx, 0, m * n);
                    Array.Clear(yy, 0, m * n);
                    Array.Clear(cnt, 0, m * n);

                    int bb = 0;
                    double x, y, angle, depth, x2, y2;
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine().Trim();

                        parts = Regex.Split(strLine, "[\\s,]+");
                        // Standard rows need at least nine fields and sea-grid rows need IJC_C
                        // fields. The first short row ends reading, and the rows read so far
                        // still give the nodes their coordinates.
                        if (parts.Length < 9 & IsSeaGrid == false)
                        {
                            break;
                        }
                        else if (parts.Length < IJC_C && IsSeaGrid == true)
                        {
                            break;
                        }
                        // Fields are I, J, dx, dy, depth, angle and then the centre. Standard rows
                        // give the centre y in field 6 and x in field 7, and sea-grid rows give x
                        // in field 8 and y in field 9.
                        int.TryParse(parts[0], out bx);
                        int.TryParse(parts[1], out by2);
                        col = bx - 1;
                        row = by2 - 1;
                        double.TryParse(parts[4], out depth);
                        // Rows whose depth equals −99999 are skipped entirely, so those cells get
                        // no Code, no Cell and no corner contribution; WriteFileECOMSED writes
                        // this value for a NaN depth.
                        if (depth == dumn)
                        {
                            continue;
                        }
                        double.TryParse(parts[2], out dx);
                        double.TryParse(parts[3], out dy);
                        double.TryParse(parts[5], out angle);

                        if (IsSeaGrid == false)
                        {
                            double.TryParse(parts[6], out y2);
                            double.TryParse(parts[7], out x2);
                        }
                        else
                        {
                            double.TryParse(parts[9], out y2);
                            double.TryParse(parts[8], out x2);
                        }
                        bb += 1;
                        // The node at the cell's lower index pair carries the cell. It gets Code
                        // 5, Z as the negated depth, and a Cell with 1-based indices, sizes,
                        // bottom elevation −depth, centre and angle.
                        GridNode curNode = m_nodes[col, row];
                        curNode.Code = 5;
                        curNode.Z = -depth;

                        Cell cell = new Cell();
                        cell.Col = col + 1;
                        cell.Row = row + 1;
                        cell.Code = 5;
                       

                        cell.DX = (float)dx;
                        cell.DY = (float)dy;
                        cell.BELV = -(float)depth;
                        curNode.Cell = cell;

                        cell.Xc = x2;
                        cell.Yc = y2;
                        cell.Angle = angle;
                        // ComputeNodes returns the corner x values in con[0] and the y values in
                        // con[1]. They are stored on the cell and summed into the nodes in the
                        // order (I,J), (I,J+1), (I+1,J+1), (I+1,J).
                        var con = cell.ComputeNodes(true);
                        for (int i = 0; i < 4; i++)
                        {
                            cell.Nodes[i] = (con[0][i], con[1][i]);
                        }

                        xx[col, row] += con[0][0];
                        yy[col, row] += con[1][0];
                        cnt[col, row] += 1;

                        xx[col, row + 1] += con[0][1];
                        yy[col, row + 1] += con[1][1];
                        cnt[col, row + 1] += 1;

                        xx[col + 1, row + 1] += con[0][2];
                        yy[col + 1, row + 1] += con[1][2];
                        cnt[col + 1, row + 1] += 1;

                        xx[col + 1, row] += con[0][3];
                        yy[col + 1, row] += con[1][3];
                        cnt[col + 1, row] += 1;
                    }

                    // Touched nodes get the mean corner position and Flag 1, and Bounds restarts
                    // at the first of them. This loop is bounded by NX and NY, not by m and n.
                    bool isFirst = true;
                    for (col = 0; col < NX; col++)
                    {
                        for (row = 0; row < NY; row++)
                        {
                            if (cnt[col, row] > 0)
                            {
                                var curNode = m_nodes[col, row];
                                curNode.Flag = 1;

                                y = yy[col, row] / cnt[col, row];
                                x = xx[col, row] / cnt[col, row];

                                curNode.X = x;
                                curNode.Y = y;

                                this.Bounds.Check(curNode.X, curNode.Y, curNode.Z, isFirst);
                                isFirst = false;
                            }
                        }
                    }

                    m--; n--;

                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }
        }

        /// <summary>
        /// Writes the grid in the layout ReadFromFileECOMSED reads, with centres in WGS84. The file
        /// holds a fixed header with the two levels 0 and −1, the cell counts, and then one row per
        /// node that holds a Cell.
        /// </summary>
        public void WriteFileECOMSED(string fileName, bool IsSeaGrid)
        {
            double x, y, DEP;

            // Centres are converted only when the grid's system is not geographic; a geographic
            // system other than WGS84 is written unchanged.
            ICoordinateTransformation ict = null;
            var wgs84 = GeographicCoordinateSystem.WGS84;
            CoordinateTransformationFactory ctfac;
            if (_coordSys is not GeographicCoordinateSystem)
            {
                ctfac = new CoordinateTransformationFactory();
                ict = ctfac.CreateFromCoordinateSystems(_coordSys, wgs84);
            }

            // BuildGridCells runs before writing because only nodes holding a Cell produce a row.
            this.BuildGridCells(wgs84);

            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.WriteLine("Created by Grid+ on {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                sw.WriteLine("Vertical Segmentation - Sigma Levels (KB)");
                sw.WriteLine("{0,6}", 2);
                sw.WriteLine("{0,6:F3}", 0);
                sw.WriteLine("{0,6:F3}", -1);
                sw.WriteLine("Horizontal Segmentation (IM & JM) -- Grid Information");
                // The counts are written one below m_NX and m_NY, and the loops cover the same
                // ranges with the first index outer.
                sw.WriteLine("{0,6} {1,5}", m_NX - 1, m_NY - 1);
                for (int j = 0; j < m_NX - 1; j++)
                {
                    for (int i = 0; i < m_NY - 1; i++)
                    {
                        var cur = m_nodes[j, i];
                        if (cur != null && cur.Cell != null)
                        {
                            Cell C = cur.Cell;
                            x = C.Xc;
                            y = C.Yc;
                            if (ict != null && Cartography.IsCoordinatesValid(C.Xc, C.Yc, _coordSys))
                            {
                                (x, y) = Cartography.Transform(ict, C.Xc, C.Yc);
                            }
                            // A NaN depth becomes −99999, the value the reader treats as a row to
                            // skip.
                            DEP = (float.IsNaN(C.Depth)) ? -99999 : C.Depth;

                            sw.Write(" {0,5:D} {1,5:D} {2,10:F2} {3,10:F2} {4,10:F3} {5,10:F3}", C.Col, C.Row, C.DX, C.DY, DEP, C.Angle);
                            // Sea-grid rows add a 0 and repeat the centre as x then y in fields 8
                            // and 9, giving ten fields. Standard rows write y, x and 0 for nine
                            // fields, the minimum the reader accepts.
                            if (IsSeaGrid)
                            {
                                sw.WriteLine(" {0,10:F6} {1,10:F3} {2,10:F6} {3,10:F6}", y, 0, x, y);
                            }
                            else
                            {
                                sw.WriteLine(" {0,10:F6} {1,10:F6} {2,10:F3}", y, x, 0);
                            }
                        }
                    }
                }
            }
        } 


    }

}
