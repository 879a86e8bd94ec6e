/*
 * Reads and writes a structured curvilinear grid of nodes, stored in m_nodes with m_NX by m_NY
 * entries, in several text formats. Readers size the array through SetGridSize, fill each node's
 * X, Y, Z, Code and Active fields, and set the source coordinate system _coordSys. Writers read
 * the same nodes. When they are given a different target system, they convert coordinates through
 * a ProjNet transformation built from _coordSys. The EFDC export first calls BuildGridCells, which
 * turns each active node into a quadrilateral Cell with four corners, a centre and a bed
 * elevation, and then writes three input files from those cells. The mesh writer numbers the valid
 * nodes, builds quads from them and marks boundary nodes by counting how many quads share each
 * edge.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace GridPlus
{
    /// <summary>
    /// This is a general-purpose 2D curvilinear grid class with ability to read and write grids in several
    /// formats used by EFDC+, EFDC, Delft3D, MIKE 21, and a few more.
    /// </summary>
    public partial class CurvilinearGrid : EVRALIX.Common.ViewLayers.Layer
    {
        /// <summary>
        /// Reads the specified grid file (cvl)
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void ReadFromFileCVL(string fileName)
        {
            // Node indices, grid size and parsed coordinates. missing is the elevation sentinel
            // that is turned into NaN; it is -999 unless the header gives another value.
            int i, j, nX, nY;
            double x, y, z, missing = -999.0d;

            // A missing file leaves the grid untouched and skips CreateNodeFlags as well.
            if (!File.Exists(fileName))
                return;

            string line = string.Empty;

            using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Skips blank lines and lines starting with *, #, $ or !, leaving the first other
                // line in line; the version tag is expected there.
                while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || line[0] == '*' || line[0] == '#' || line[0] == '$' || line[0] == '!'))
                    line = sr.ReadLine().Trim();

                // grid format 1.0+
                float gridFormat = 0.0f;

                // Both tag spellings are read the same way, by parsing the text after a fixed
                // offset. A failed parse, or a line with neither tag, leaves gridFormat at 0, and
                // then no header or node lines are read.
                if (line.StartsWith("CVLGridFormat"))
                    float.TryParse(line.Substring(IJC_NW), out gridFormat);

                if (line.StartsWith("Grid+Format"))
                    float.TryParse(line.Substring(IJC_SE), out gridFormat);

                // coordinate system
                if (gridFormat >= 1.0f)
                {
                    // The line after the version holds the header: NX, NY, a coordinate system
                    // code, the UTM zone and further fields, with an optional missing value as the
                    // tenth token.
                    line = sr.ReadLine().Trim();

                    string[] items = Regex.Split(line, @"[\s,]+");

                    // At least nine tokens are required; a shorter header skips the whole node
                    // section.
                    if (items.Length > 8)
                    {
                        nX = Utilities.ParseInt(items[0], 0);
                        nY = Utilities.ParseInt(items[1], 0);
                        m_coordsys = Utilities.ParseInt(items[2], 0);

                        // Zone 0 means geographic WGS84. A nonzero zone selects WGS84 UTM with its
                        // absolute value, north for positive and south for negative, so -33 gives
                        // zone 33 south.
                        _utmZone = Utilities.ParseInt(items[3], 0);
                        ISWGS84 = _utmZone == 0 ? 1 : 0;

                        if (_utmZone != 0)
                            _coordSys = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(_utmZone), _utmZone > 0);
                        else
                            _coordSys = GeographicCoordinateSystem.WGS84;

                        if (items.Length > 9)
                            missing = Utilities.ParseDbl(items[9], missing);

                        // A cell needs at least two nodes in each direction, so smaller sizes read
                        // no nodes.
                        if (nX > 1 && nY > 1)
                        {
                            SetGridSize(nX, nY, false);

                            // first tells Bounds.Check to start the extent at the first active
                            // node instead of widening an earlier extent.
                            bool first = true;

                            while (!sr.EndOfStream)
                            {
                                line = sr.ReadLine().Trim();

                                items = Regex.Split(line, @"[\s,]+");

                                // Each node line carries I, J, code, X, Y and Z with 1-based
                                // indices. Lines with fewer than six tokens, or with a
                                // non-positive index, are ignored.
                                if (items.Length > 5)
                                {
                                    int.TryParse(items[0], out i);
                                    int.TryParse(items[1], out j);

                                    if (i > 0 && j > 0)
                                    {
                                        // Converts to zero-based array indices, so I=1, J=1
                                        // addresses m_nodes[0,0].
                                        i--;
                                        j--;

                                        // An unparsable code keeps the node's current code;
                                        // unparsable coordinates become NaN.
                                        m_nodes[i, j].Code = Utilities.ParseByte(items[2], m_nodes[i, j].Code);

                                        x = Utilities.ParseDbl(items[3], double.NaN);
                                        y = Utilities.ParseDbl(items[4], double.NaN);
                                        z = Utilities.ParseDbl(items[5], double.NaN);

                                        // Only Z is compared with the missing sentinel; X and Y
                                        // keep whatever value was parsed.
                                        if (z == missing)
                                            z = double.NaN;

                                        m_nodes[i, j].X = x;
                                        m_nodes[i, j].Y = y;
                                        m_nodes[i, j].Z = z;

                                        // Codes 1 to 8 make a node active and include it in the
                                        // extent. Code 0, and codes 9 and above, leave it inactive
                                        // and outside Bounds.
                                        if (m_nodes[i, j].Code > 0 && m_nodes[i, j].Code < 9)
                                        {
                                            Bounds.Check(m_nodes[i, j].X, m_nodes[i, j].Y, m_nodes[i, j].Z, first);
                                            first = false;

                                            m_nodes[i, j].Active = true;
                                        }
                                        else
                                            m_nodes[i, j].Active = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Derives node flags from the codes just read; this also runs when the header was
            // rejected.
            CreateNodeFlags();
        }

        /// <summary>
        /// Creates one Cell for each active node, using that node and its neighbours at +1 in I, in
        /// J and in both as corners. Corners are projected into coordSys when it differs from
        /// _coordSys. If any node in the cell range already holds a Cell, nothing is built and the
        /// existing cells are reused unchanged. Each new cell's centre is the mean of its four
        /// corners. BELV is the mean of the corner Z values that are valid, and depth is -BELV with
        /// a floor of 0.05. ComputeDXDY then derives the cell sizes.
        /// </summary>
        private void BuildGridCells(CoordinateSystem coordSys)
        {
            // transform stays null when no target is given or when the target is the same object
            // as _coordSys, so corners keep their stored coordinates.
            ICoordinateTransformation transform = null;
            bool hasCells;

            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctFact = new CoordinateTransformationFactory();
                transform = ctFact.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            hasCells = false;

            // Scans the lower-left node of every cell and stops at the first one that already
            // holds a Cell.
            for (int i = 0; i < m_NX - 1; i++)
            {
                for (int j = 0; j < m_NY - 1; j++)
                {
                    GridNode node = m_nodes[i, j];

                    if (node != null && node.Cell != null)
                    {
                        hasCells = true;
                        break;
                    }
                }
                if (hasCells)
                    break;
            }

            if (!hasCells)
            {
                // Corner offsets in the order (i,j), (i,j+1), (i+1,j+1), (i+1,j). The loop bounds
                // keep i+1 and j+1 inside the node array.
                int[] I = { 0, 0, 1, 1 };
                int[] J = { 0, 1, 1, 0 };

                for (int i = 0; i < m_NX - 1; i++)
                {
                    for (int j = 0; j < m_NY - 1; j++)
                    {
                        GridNode node = m_nodes[i, j];

                        if (node != null && node.Active)
                        {
                            double[] xA = new double[4], yA = new double[4];
                            double xM = 0.0d, yM = 0.0d, zM = 0.0d, zN = 0.0d;
                            Cell cell;

                            for (int k = 0; k < 4; k++)
                            {
                                GridNode node2 = m_nodes[i + I[k], j + J[k]];
                                xA[k] = node2.X;
                                yA[k] = node2.Y;

                                // Corners that fail Cartography.IsCoordinatesValid for coordSys
                                // keep their source coordinates but still count toward the centre.
                                if (transform != null && Cartography.IsCoordinatesValid(node2.X, node2.Y, coordSys))
                                    (xA[k], yA[k]) = Cartography.Transform(transform, node2.X, node2.Y);

                                xM += xA[k];
                                yM += yA[k];

                                // Invalid Z values are left out of both the sum and the count, so
                                // corner Z values of -2, -4, NaN and -6 give a BELV of -4.
                                if (node2.IsValidZ)
                                {
                                    zM += node2.Z;
                                    zN++;
                                }
                            }

                            cell = new Cell();

                            // Column and row are the zero-based node indices plus 3, so node [0,0]
                            // becomes cell I=3, J=3 in the exported files.
                            cell.Col = (i + 3);
                            cell.Row = (j + 3);

                            cell.Code = 5;

                            for (int k = 0; k < 4; k++)
                                cell.Nodes[k] = (xA[k], yA[k]);

                            cell.Xc = xM / 4.0d;
                            cell.Yc = yM / 4.0d;

                            cell.BELV = (float)(zM / zN);
                            cell.Depth = -cell.BELV;

                            // For example, a BELV of -3.5 gives a depth of 3.5, while a BELV of
                            // 1.0 gives -1.0, which is raised to the 0.05 floor.
                            if (cell.Depth < 0.05d)
                                cell.Depth = 0.05f;

                            cell.ComputeDXDY();

                            node.Cell = cell;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a model folder and exports the grid to EFDC+ input files.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void ExportToEFDCGrid(Object sender, EventArgs e)
        {
            // instantiate a file dialog object
            string nameFolder = "Select Folder";
            // A save dialog chooses the destination. WriteToFileEFDC keeps only the directory part
            // of the chosen name and writes its own fixed file names there.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "EFDC+ Model Folder|*.*";
            dlg.FileName = nameFolder;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            // determine if user pressed the OK button
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            UpdateUtmZone();

            // With the default projection setting, the grid is written in its current system.
            // Otherwise a projection form is shown first, and its choice replaces _coordSys only
            // when the user confirms with OK.
            if (EVRALIX.Common.Mapping.Projection.ProjectionDefault)
            {
                // The wait cursor covers the whole write, which includes building the cells.
                Cursor.Current = Cursors.WaitCursor;

                // write to file
                WriteToFileEFDC(dlg.FileName, _coordSys);

                Cursor.Current = Cursors.Default;

                DialogService.Show("Grid has been exported successfully to folder\n" + Path.GetDirectoryName(dlg.FileName), "Export to EFDC");
            }
            else
            {
                if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
                {
                    EVRALIX.Common.Mapping.frmProjection frmProj = new EVRALIX.Common.Mapping.frmProjection(_coordSys, 0, 0);

                    if (frmProj.ShowDialog() == DialogResult.OK)
                        _coordSys = frmProj.CoordSys;
                }

                Cursor.Current = Cursors.WaitCursor;

                // write to file
                WriteToFileEFDC(dlg.FileName, _coordSys);

                Cursor.Current = Cursors.Default;

                DialogService.Show("Grid has been exported successfully to folder\n" + Path.GetDirectoryName(dlg.FileName), "Export to EFDC");
            }
        }

        public virtual void WriteToFileEFDC(string fileName, CoordinateSystem coordSys)
        {
            string folder = Path.GetDirectoryName(fileName);

            BuildGridCells(coordSys);

            using (StreamWriter sw = new StreamWriter(Path.Combine(folder, "dxdy.inp")))
            {
                sw.WriteLine("C DXDY.INP - GRID CELL SIZE AND IC DATA");
                sw.WriteLine("C Project: ");
                sw.WriteLine("C                                         WATER     BOTTOM                   VEG");
                sw.WriteLine("C    I     J           DX        DY       DEPTH       ELEV      ZROUGH      TYPE");

                for (int j = 0; j < m_NX - 1; j++)
                {
                    for (int k = 0; k < m_NY - 1; k++)
                    {
                        GridNode node = m_nodes[j, k];

                        if (node != null && node.Cell != null)
                        {
                            Cell cell = node.Cell;

                            // Fixed-width columns: cell indices, DX, DY, depth, bed elevation,
                            // roughness in exponent form and vegetation type.
                            sw.WriteLine(" {0,5:D} {1,5:D} {2,12:F4} {3,10:F4} {4,10:F3} {5,10:F3} {6,12:0.0000e-0} {7,9:D}",
                                cell.Col, cell.Row, cell.DX, cell.DY, cell.Depth,
                                cell.BELV, cell.Rough, cell.Veg);
                        }
                    }
                }
            }

            using (StreamWriter sw = new StreamWriter(Path.Combine(folder, "lxly.inp")))
            {
                sw.WriteLine("C LXLY.INP - GRID CELL CENTROID AND ROTATION");
                sw.WriteLine("C Project: ");
                sw.WriteLine("C                                                                                          WIND");
                sw.WriteLine("C    I     J         X             Y          CUE        CVE        CUN        CVN      SHELTER");

                for (int j = 0; j < m_NX - 1; j++)
                {
                    for (int k = 0; k < m_NY - 1; k++)
                    {
                        GridNode node = m_nodes[j, k];

                        if (node != null && node.Cell != null)
                        {
                            Cell cell = node.Cell;

                            // Writes the centroid from BuildGridCells together with the CUE, CVE,
                            // CUN and CVN values held by the cell.
                            sw.WriteLine(" {0,5:D} {1,6:D} {2,13:F4} {3,14:F4} {4,9:F5} {5,9:F5} {6,9:F5} {7,9:F5}",
                                         cell.Col, cell.Row, cell.Xc, cell.Yc, cell.CUE, cell.CVE, cell.CUN, cell.CVN);
                        }
                    }
                }
            }

            using (StreamWriter sw = new StreamWriter(Path.Combine(folder, "corners.inp")))
            {
                string fmt = " {0,12:F4} {1,12:F4}";

                sw.WriteLine("* CORNERS.INP - CELL CORNER COORDINATES USED BY EVRALIX'S EFDC+ Explorer FOR PLOTTING");
                sw.WriteLine("* Project: ");

                sw.Write("* {0,5} {1,5}", "I", "J");

                for (int i = 1; i <= 4; i++)
                    sw.Write(fmt, "X" + i, "Y" + i);

                sw.WriteLine();

                for (int j = 0; j < m_NX - 1; j++)
                {
                    for (int k = 0; k < m_NY - 1; k++)
                    {
                        GridNode node = m_nodes[j, k];

                        if (node != null && node.Cell != null)
                        {
                            Cell cell = node.Cell;

                            sw.Write("  {0,5:D} {1,5:D}", cell.Col, cell.Row);

                            // Corners are written in the order BuildGridCells stored them, already
                            // in the target system if a transform was applied.
                            for (int i = 0; i < 4; i++)
                                sw.Write(fmt, cell.Nodes[i].Item1, cell.Nodes[i].Item2);

                            sw.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the specified grid file (rgf)
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="coordSys">The coordinate system.</param>
        public void ReadFromFileRGF(string fileName, CoordinateSystem coordSys)
        {
            // A missing file returns before any state changes, including m_fileName.
            if (!File.Exists(fileName))
                return;

            int i, j, nX, nY, count;
            double x, y, missing = 0.0d;
            string line = "";

            // The defaults assume a Cartesian grid in the caller's coordSys; a Spherical header
            // line switches to geographic WGS84 below.
            m_coordsys = 0;
            _coordSys = coordSys;
            IsSpatialRef = false;
            ISWGS84 = 0;

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skips leading lines that begin with *. The next lines are expected to be the
                    // optional coordinate-system line, the optional missing-value line and then
                    // the size line, in that order.
                    do
                    {
                        line = sr.ReadLine();
                    } while (line.StartsWith("*"));

                    if (line.Contains("Coordinate System"))
                    {
                        if (line.Contains("Spherical"))
                        {
                            m_coordsys = 1;
                            _coordSys = GeographicCoordinateSystem.WGS84;

                            ISWGS84 = 1;

                            IsSpatialRef = true;
                        }

                        line = sr.ReadLine();
                    }

                    // The value after = becomes the missing sentinel. Without this line it stays
                    // 0, so coordinates of exactly 0 are read as missing.
                    if (line.Contains("Missing Value"))
                    {
                        string[] items = Regex.Split(line.Trim(), @"=");

                        if (items.Length > 1)
                            double.TryParse(items[1], out missing);

                        line = sr.ReadLine();
                    }

                    string[] fields = Regex.Split(line.Trim(), @"[\s,]+");

                    if (fields.Length < 2)
                        sr.Close();

                    // The first two tokens are NX and NY; unparsable values become 0.
                    nX = Utilities.ParseInt(fields[0], 0);
                    nY = Utilities.ParseInt(fields[1], 0);

                    SetGridSize(nX, nY, false);

                    // The line after the size line is read and not used; WriteToFileRGF places a
                    // line of three zeros there.
                    line = sr.ReadLine();

                    // X values come first, row by row. For each J, lines are read until NX values
                    // are collected, so one row may span several lines.
                    for (j = 0; j < nY; j++)
                    {
                        i = 0;

                        while (i < nX && !sr.EndOfStream)
                        {
                            line = sr.ReadLine();

                            // Lines of IJC_C characters or fewer are skipped; longer lines drop
                            // their first IJC_C characters before they are split.
                            if (!string.IsNullOrEmpty(line) && line.Length > IJC_C)
                            {
                                 fields = Regex.Split(line.Substring(IJC_C).Trim(), @"[\s,]+");

                                 count = fields.Length;

                                 // k walks the tokens on the line and i walks the nodes in the
                                 // row; both stop when either runs out, so extra tokens are
                                 // dropped. Tokens that fail to parse, or that equal missing, set
                                 // X to NaN.
                                 for (int k = 0; k < count && i < nX; i++, k++)
                                {
                                    if (double.TryParse(fields[k], out x) && x != missing)
                                        m_nodes[i, j].X = x;
                                    else
                                        m_nodes[i, j].X = double.NaN;
                                }
                            }
                        }
                    }

                    // Y values follow in the same layout and row order as the X values.
                    for (j = 0; j < nY; j++)
                    {
                        i = 0;

                        while (i < nX && !sr.EndOfStream)
                        {
                            line = sr.ReadLine();

                            if (!string.IsNullOrEmpty(line) && line.Length > IJC_C)
                            {
                                fields = Regex.Split(line.Substring(IJC_C).Trim(), @"[\s,]+");

                                count = fields.Length;

                                for (int k = 0; k < count && i < nX; i++, k++)
                                {
                                    if (double.TryParse(fields[k], out y) && y != missing)
                                        m_nodes[i, j].Y = y;
                                    else
                                        m_nodes[i, j].Y = double.NaN;
                                }
                            }
                        }
                    }
                }

                // Code and Z are reset for every node, since Z is not in the file. Valid nodes get
                // Flag 1 and widen Bounds with an elevation of 0.
                for (j = 0; j < nY; j++)
                {
                    for (i = 0; i < nX; i++)
                    {
                        m_nodes[i, j].Code = 0;
                        m_nodes[i, j].Z = double.NaN;

                        if (m_nodes[i, j].IsValid)
                        {
                            m_nodes[i, j].Flag = 1;

                            Bounds.Add(m_nodes[i, j].X, m_nodes[i, j].Y, 0d);
                        }
                    }
                }

                // A node becomes an active cell with code 5 only when it and its neighbours at +1
                // in I, in J and in both are valid. The last row and the last column therefore
                // never become active.
                for (j = 0; j < nY - 1; j++)
                {
                    for (i = 0; i < nX - 1; i++)
                    {
                        if (m_nodes[i, j].IsValid && m_nodes[i + 1, j].IsValid && m_nodes[i, j + 1].IsValid && m_nodes[i + 1, j + 1].IsValid)
                        {
                            m_nodes[i, j].Code = 5;
                            m_nodes[i, j].Active = true;
                        }
                    }
                }

            }
            catch (Exception err)
            {
                // Any read or parse error is reported through the common error dialog; nodes
                // filled before the error keep their values.
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, err, true);
            }

            // Recorded even after an error.
            m_fileName = fileName;
        }

        /// <summary>
        /// Gets the type of the coord system.
        /// </summary>
        /// <param name="coordSys">The coord sys.</param>
        /// <returns>System.String.</returns>
        private string GetCoordSysType(CoordinateSystem coordSys)
        {
            // Geographic systems are labelled Spherical and all others Cartesian, matching the
            // word ReadFromFileRGF looks for.
            if (coordSys is GeographicCoordinateSystem)
                return "Spherical";
            else
                return "Cartesian";
        }

        /// <summary>
        /// Writes to an RGF file (Delft3D grid).
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="coordSys">The coord sys.</param>
        public void WriteToFileRGF(string fileName, CoordinateSystem coordSys)
        {
            // Missing nodes are written as 0, the same default ReadFromFileRGF uses when a file
            // has no missing-value line.
            double missing = 0.000000d;
            string coordSysType = GetCoordSysType(_coordSys);

            try
            {
                double[,] x1 = new double[m_NX, m_NY];
                double[,] y1 = new double[m_NX, m_NY];
                ICoordinateTransformation transform;

                // Every slot starts as missing, so nodes the transform below skips are written as
                // 0.
                for (int j = 0; j < m_NY; j++)
                {
                    for (int i = 0; i < m_NX; i++)
                    {
                        x1[i, j] = missing;
                        y1[i, j] = missing;
                    }
                }

                transform = null;

                // With a different target system, the header names the target's type, and each
                // node with finite X and Y that is valid in the target is converted. Otherwise the
                // stored coordinates are copied, with NaN mapped to missing.
                if (coordSys != null && coordSys != _coordSys)
                {
                    coordSysType = GetCoordSysType(coordSys);

                    // Construct a transformation factory
                    CoordinateTransformationFactory ctFact = new CoordinateTransformationFactory();
                    transform = ctFact.CreateFromCoordinateSystems(_coordSys, coordSys);

                    for (int j = 0; j < m_NY; j++)
                    {
                        for (int i = 0; i < m_NX; i++)
                        {
                            if (!double.IsNaN(m_nodes[i, j].X) && !double.IsNaN(m_nodes[i, j].Y) && Cartography.IsCoordinatesValid(m_nodes[i, j].X, m_nodes[i, j].Y, coordSys))
                                (x1[i, j], y1[i, j]) = Cartography.Transform(transform, m_nodes[i, j].X, m_nodes[i, j].Y);
                        }
                    }
                }
                else
                {
                    m_coordsys = 1;

                    for (int j = 0; j < m_NY; j++)
                    {
                        for (int i = 0; i < m_NX; i++)
                        {
                            x1[i, j] = !double.IsNaN(m_nodes[i, j].X) ? m_nodes[i, j].X : missing;
                            y1[i, j] = !double.IsNaN(m_nodes[i, j].Y) ? m_nodes[i, j].Y : missing;
                        }
                    }
                }

                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    // Header lines start with * so the reader skips them. They are followed by the
                    // coordinate system line, the size line and a line of three zeros.
                    sw.WriteLine("* Delft3D-RGFGRID, Version 4.15.02");
                    sw.WriteLine("* Export from EVRALIX Grid+ Version 1.0");
                    sw.WriteLine("* on {0:yyyy-MM-dd hh:mm:ss}", DateTime.Now);
                    sw.WriteLine("*");
                    sw.WriteLine("Coordinate System = {0}", coordSysType);
                    sw.WriteLine(" {0,7:D} {1,7:D}", m_NX, m_NY);
                    sw.WriteLine(" {0} {1} {2}", 0, 0, 0);

                    // Each J row starts with a label holding the 1-based J. Values follow five per
                    // line, and continuation lines are indented nine spaces so their values line
                    // up under the first line.
                    for (int j = 0; j < m_NY; j++)
                    {
                        sw.Write("ETA={0,5:D}", j + 1);

                        for (int i = 0; i < m_NX; i++)
                        {
                            sw.Write("  {0,24:E17}", x1[i, j]);

                            // For example, NX 12 gives lines of 5, 5 and 2 values, and the last
                            // line is ended by the check after the loop. NX 10 ends on the fifth
                            // value of the second line, so no indent and no extra line break are
                            // written.
                            if ((i + 1) % 5 == 0)
                            {
                                sw.WriteLine();

                                if (i < m_NX - 1)
                                    sw.Write("         ");
                            }
                        }

                        if (m_NX % 5 > 0)
                            sw.WriteLine();
                    }

                    // The Y block uses the same layout as the X block.
                    for (int j = 0; j < m_NY; j++)
                    {
                        sw.Write("ETA={0,5:D}", j + 1);

                        for (int i = 0; i < m_NX; i++)
                        {
                            sw.Write("  {0,24:E17}", y1[i, j]);

                            if ((i + 1) % 5 == 0)
                            {
                                sw.WriteLine();

                                if (i < m_NX - 1)
                                    sw.Write("         ");
                            }
                        }

                        if (m_NX % 5 > 0)
                            sw.WriteLine();
                    }
                }
            }
            catch (Exception err)
            {
                // Write errors are reported through the common error dialog instead of being
                // thrown.
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }
        }

        /// <summary>
        /// Writes the Z values (distances) for Delft3D.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void WriteDepthToD3D(string fileName)
        {
            // Writes one line for each J from 0 to NY inclusive, each holding NX+1 values, so the
            // output has one more entry than the node grid in each direction. Entries where Node
            // returns null or a NaN Z are written as m_missing with one decimal; all others use
            // three decimals.
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    for (int j = 0; j <= m_NY; j++)
                    {
                        for (int i = 0; i <= m_NX; i++)
                        {
                            GridNode node = Node(i, j);

                            if (node != null && !double.IsNaN(node.Z))
                                sw.Write(" {0,10:F3}", node.Z);
                            else
                                sw.Write(" {0,10:F1}", m_missing);
                        }

                        sw.WriteLine();
                    }
                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }
        }

        /// <summary>
        /// Writes the grid as a MIKE mesh file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="coordSys">The coord sys.</param>
        public void WriteMeshToMIKE(string fileName, CoordinateSystem coordSys)
        {
            // Corner offsets (i,j), (i+1,j), (i+1,j+1), (i,j+1), so the bottom, right, top and
            // left edges follow in that order.
            int[] I = { 0, 1, 1, 0 };
            int[] J = { 0, 0, 1, 1 };

            // Holds 1-based node numbers, with 0 for nodes that get none. After the edge pass it
            // is cleared and reused as the boundary marker.
            int[,] nodeNumbers = new int[m_NX, m_NY];

            Array.Clear(nodeNumbers, 0, nodeNumbers.Length);

            List<GridNode> gridNodes = new List<GridNode>();

            int numberNodes = 0;

            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    GridNode node = m_nodes[i, j];

                    if (node != null && node.IsValid)
                    {
                        gridNodes.Add(node);

                        nodeNumbers[i, j] = ++numberNodes;

                        node.I = i;
                        node.J = j;
                    }
                }
            }

            // Maps a directed edge (tail, head) to the numbers of the cells on either side, with
            // -1 while only one cell is known.
            var tupleCells = new Dictionary<Tuple<int, int>, int[]>();

            List<int[]> cells = new List<int[]>();

            int numberCells = 0, numberEdges = 0;

            for (int j = 0; j < m_NY - 1; j++)
            {
                for (int i = 0; i < m_NX - 1; i++)
                {
                    GridNode node = m_nodes[i, j];

                    // An active node starts a quad only if all four of its corners received
                    // numbers; a cell with any invalid corner is dropped.
                    if (node != null && node.Active)
                    {
                        bool valid = true;

                        int[] nodes = new int[4];

                        for (int k = 0; k < 4; k++)
                        {
                            int n = nodeNumbers[i + I[k], j + J[k]];

                            nodes[k] = n;

                            if (n == 0)
                                valid = false;
                        }

                        if (valid)
                        {
                            cells.Add(nodes);

                            numberCells++;

                            // Each row below represents an edge
                            // Row 1: Bottom Edge
                            // Row 2: Right Edge
                            // Row 3: Top Edge
                            // Row 4: Left Edge

                            // Each column below represents a node
                            // Col 1: Tail Node
                            // Col 2: Head Node

                            for (int k = 0; k < 4; k++)
                            {
                                // Each edge runs from corner k to corner k+1, wrapping from the
                                // last corner back to the first.
                                int nodeA = nodes[k];
                                int nodeB = nodes[(k + 1) % 4];

                                Tuple<int, int> key1 = new Tuple<int, int>(nodeA, nodeB);
                                Tuple<int, int> key2 = new Tuple<int, int>(nodeB, nodeA);

                                // Neighbouring quads cross a shared edge in opposite directions.
                                // Cell 1 stores (2,3) as {1,-1}; cell 2, meeting (3,2), finds the
                                // reversed key and puts 2 in the second slot.
                                if (tupleCells.ContainsKey(key1))
                                    tupleCells[key2][0] = numberCells;
                                else if (tupleCells.ContainsKey(key2))
                                    tupleCells[key2][1] = numberCells;
                                else
                                {
                                    tupleCells.Add(key1, new int[] { numberCells, -1 });

                                    numberEdges++;
                                }
                            }
                        }
                    }
                }
            }

            Array.Clear(nodeNumbers, 0, nodeNumbers.Length);

            foreach (var item in tupleCells)
            {
                // Edges still lacking a second cell lie on the outer boundary. Both end nodes are
                // marked 1, found through gridNodes from their 1-based numbers.
                int i = item.Key.Item1 - 1;
                int j = item.Key.Item2 - 1;
                int n = item.Value[0];
                int m = item.Value[1];

                if (m < 1)
                {
                    nodeNumbers[gridNodes[i].I, gridNodes[i].J] = 1;
                    nodeNumbers[gridNodes[j].I, gridNodes[j].J] = 1;
                }
            }

            // transform stays null when no different target is given.
            ICoordinateTransformation transform = null;

            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctFact = new CoordinateTransformationFactory();
                transform = ctFact.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            // Geographic or null targets are labelled LONG/LAT; projected targets are written with
            // their WKT text.
            string projection = "LONG/LAT";

            if (coordSys is ProjectedCoordinateSystem)
                projection = coordSys.WKT;

            using (StreamWriter sw = new StreamWriter(fileName))
            {
                // The header line holds two fixed numbers, the node count and the projection
                // string.
                sw.WriteLine("{0} {1} {2} {3}", 100079, 1000, numberNodes, projection);

                for (int i = 0; i < numberNodes; i++)
                {
                    GridNode node = gridNodes[i];

                    double x = node.X;
                    double y = node.Y;
                    // A missing elevation is written as m_missing.
                    double z = !double.IsNaN(node.Z) ? node.Z : m_missing;

                    (x, y) = Cartography.Transform(transform, node.X, node.Y);

                    // The last column is 1 for boundary nodes and 0 for all others.
                    sw.WriteLine("{0} {1} {2} {3} {4}",
                        i + 1, x, y, z, nodeNumbers[node.I, node.J]);
                }

                sw.WriteLine("{0} {1} {2}",
                    numberCells, 4, 25);  //  (Element count)  (Element type) (1 for triangles and 25 for quadliterals)

                for (int i = 0; i < numberCells; i++)
                {
                    int[] cell = cells[i];

                    sw.Write("{0}", i + 1);

                    for (int k = 0; k < 4; k++)
                        sw.Write(" {0}", cell[k]);

                    sw.WriteLine();
                }
            }
        }
    }
}
