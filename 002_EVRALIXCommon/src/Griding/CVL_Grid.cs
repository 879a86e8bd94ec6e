/*
 * Holds a curvilinear grid as parallel node arrays (X, Y, Z, a per-node value, a type byte and a
 * selection flag), all indexed [i, j] with i across ColCount and j across RowCount. The grid is
 * filled by SetGridNodes or by one of two text readers, and can be written back in either text
 * format. A node whose X or Y is exactly 0 counts as undefined, and most methods skip such nodes.
 * Selection methods set flags that DeleteCells, Draw and the menu handlers then read.
 * OrthogonalDeviation fills the value array and the colour ramp limits, which Draw uses only once
 * the menu or property has turned value display on.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using OpenTK.Graphics.OpenGL;
using OpenTK.WinForms;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.Common.Griding
{
    /// <summary>
    /// CVL_Grid defines a CVL or Delft3D curvilinear grid. 
    /// </summary>
    public class CVL_Grid : Layer
    {
        /// <summary>
        /// Node counts along the first (column) and second (row) array dimension; the cell count is
        /// one less in each direction.
        /// </summary>
        private int m_IC, m_JC;
        /// <summary>
        /// Node coordinates; an X or Y equal to 0 marks the node as undefined throughout this
        /// class.
        /// </summary>
        private double[,] m_X, m_Y, m_Z;
        /// <summary>
        /// Draw outlines cells only while this is true; toggled by the second menu item.
        /// </summary>
        private bool m_gridline = true;
        /// <summary>
        /// Read from and written to the CVL header; the header supplies one horizontal scale that
        /// is copied into both X and Y.
        /// </summary>
        private Point3D m_scale = new Point3D(1, 1, 1);
        private Point3D m_shift = new Point3D(0, 0, 0);
        /// <summary>
        /// Per-node values from OrthogonalDeviation, initialised there to m_nodata, and averaged
        /// per corner in DrawGridPoint.
        /// </summary>
        private double[,] m_V;
        /// <summary>
        /// Per-node or per-cell type byte: Draw renders only cells of type 5, DeleteCells writes
        /// 255, and OrthogonalDeviation treats 0 as a slot that may take a neighbouring cell's
        /// value.
        /// </summary>
        private byte[,] m_T;
        /// <summary>
        /// Selection flag per cell, stored at the cell's lower-left node; selection methods only
        /// ever set it to true.
        /// </summary>
        private bool[,] m_S;
        /// <summary>
        /// Range of computed values, handed to the colour ramp as its limits.
        /// </summary>
        private double m_min, m_max;
        private Color m_fill = Color.FromArgb(51, Color.Yellow);
        /// <summary>
        /// Marker for "no value" in m_V and the return value of OrthogonalDeviation when no cell
        /// was measured.
        /// </summary>
        private float m_nodata = -999;
        /// <summary>
        /// Draw fills cells with value colours only when both this and m_value_ready are true.
        /// </summary>
        private bool m_gridvalue;
        /// <summary>
        /// Set by OrthogonalDeviation when at least one cell got a value; gates value drawing and
        /// enables the value menu item.
        /// </summary>
        private bool m_value_ready;
        private int m_coordsys; // 0 for Cartesian System, 1 for Spherical System. 
        private int m_utm_zone; // default is 0, > 0 for northern hemisphere, < 0 for southern hemisphere
        private int m_unit_id; // 0 : m, 1: feet 
        /// <summary>
        /// Invalidated by the menu toggles so the view repaints; may stay null, in which case
        /// toggles take effect on the next paint.
        /// </summary>
        private GLControl m_control;

        /// <summary>
        /// Construct a new layer
        /// </summary>
        /// <param name="id"></param>
        public CVL_Grid(int id, bool isView3D = false)
            : base(id)
        {
            // Stored on the base layer; the constructor sets the default type to CVL, so
            // LoadFromFile uses the CVL reader unless Type is changed first.
            m_isView3D = isView3D;
            // Polyline1 components
            LineStyle = new Pen(Color.Green);
            // A width this small leaves the final line width to whatever the GL driver clamps it
            // to.
            LineStyle.Width = 0.01f;
            m_type = LayerType.Grid_CVL;
            m_IC = 0;
            m_JC = 0;
            // Builds the menu now because ShowGridValue and the click handlers index m_menu.Items
            // by position.
            InitContexMenu();
        }

        #region Properties

        /// <summary>
        /// Setting either count resizes all six node arrays to the current pair of sizes, so
        /// setting ColCount then RowCount resizes twice, first with the old row count.
        /// </summary>
        public int ColCount
        {
            set
            {
                m_IC = value;
                // The result of Resize2D is whatever ArrayResize does; the readers below overwrite
                // the arrays they need after resizing.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_X, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_Y, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_Z, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_T, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_S, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_V, m_IC, m_JC);
            }
            get { return m_IC; }
        }

        public int RowCount
        {
            set
            {
                m_JC = value;
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_X, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_Y, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_Z, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_T, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_S, m_IC, m_JC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_V, m_IC, m_JC);
            }
            get { return m_JC; }
        }

        public bool ShowGridLine
        {
            set { m_gridline = value; }
            get { return m_gridline; }
        }

        /// <summary>
        /// Setting this also enables the third menu item only once OrthogonalDeviation has produced
        /// values.
        /// </summary>
        public bool ShowGridValue
        {
            set
            {
                m_gridvalue = value;
                // Item 2 is the value toggle created in InitContexMenu; the index must match the
                // order items are added there.
                m_menu.Items[2].Enabled = m_value_ready;
            }
            get
            {
                return m_gridvalue;
            }
        }

        public int CoordType
        {
            set { m_coordsys = value; }
            get { return m_coordsys; }
        }

        public int UtmZone
        {
            set { m_utm_zone = value; }
            get { return m_utm_zone; }
        }

        public int UnitType
        { 
            set { m_unit_id = value; }
            get { return m_unit_id; }
        }

        public GLControl Control
        {
            get { return m_control; }
            set { m_control = value; }
        }

        #endregion
        /// <summary>
        /// Get and set the grid nodes at once. 
        /// </summary>
        /// <param name="x"> The coordinate of X for the grid node </param>
        /// <param name="y"> The coordinate of Y for the grid node </param>
        public void SetGridNodes(double[,] x, double[,] y, byte[,] code)
        {
            // Sizes come from x alone; y and code must be at least as large in both dimensions or
            // indexing throws IndexOutOfRangeException.
            m_IC = x.GetLength(0);
            m_JC = x.GetLength(1);
            // Fresh arrays replace the old ones instead of going through the ColCount and RowCount
            // setters, so Z and values start at 0 and the selection starts empty.
            m_X = new double[m_IC, m_JC];
            m_Y = new double[m_IC, m_JC];
            m_Z = new double[m_IC, m_JC];
            m_V = new double[m_IC, m_JC];
            m_T = new byte[m_IC, m_JC];
            m_S = new bool[m_IC, m_JC];
            for (int i = 0; i < m_IC; i++)
            {
                for (int j = 0; j < m_JC; j++)
                {
                    m_X[i, j] = x[i, j];
                    m_Y[i, j] = y[i, j];
                    m_Z[i, j] = 0;
                    m_V[i, j] = 0;
                    m_T[i, j] = code[i, j];
                    m_S[i, j] = false;
                }
            }
        }

        /// <summary>
        /// A node counts as valid only when it is inside the arrays and both of its coordinates are
        /// non-zero; for example, a node at (0, 5) is reported invalid.
        /// </summary>
        public bool IsGridNodeValid(int i, int j)
        {
            if (i >= 0 && i < m_IC && j >= 0 && j < m_JC)
            {
                if (m_X[i, j] != 0 && m_Y[i, j] != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Cell (i, j) spans nodes i..i+1 and j..j+1, so valid cell indices run from 0 to count
        /// minus 2; with 4 columns only i = 0, 1, 2 pass.
        /// </summary>
        public bool IsGridCellValid(int i, int j)
        {
            if (i < 0 || i >= m_IC - 1 || j < 0 || j >= m_JC - 1)
            {
                return false;
            }
            else
            {
                // All four corners must be defined; one zero coordinate at any corner rejects the
                // cell.
                if (m_X[i, j] == 0 || m_Y[i, j] == 0)
                {
                    return false;
                }
                if (m_X[i + 1, j] == 0 || m_Y[i + 1, j] == 0)
                {
                    return false;
                }
                if (m_X[i, j + 1] == 0 || m_Y[i, j + 1] == 0)
                {
                    return false;
                }
                if (m_X[i + 1, j + 1] == 0 || m_Y[i + 1, j + 1] == 0)
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Check if a cell is valid and then compute its centroid. 
        /// </summary>
        /// <param name="i"> The cell coordinate in the 1st dimension.</param>
        /// <param name="j"> The cell coordinate in the 2ns dimension. </param>
        /// <returns></returns>
        public Point3D CellCentroid(int i, int j)
        {
            // Out-of-range cells give null, the same result as a cell with too few defined
            // corners, so callers must null-check.
            if (i < 0 || i >= m_IC - 1 || j < 0 || j >= m_JC - 1)
            {
                return null;
            }

            double x = 0, y = 0;
            int count = 0;

            // Only defined corners are summed, so a cell missing one corner still gets the
            // centroid of its other three.
            if (m_X[i, j] != 0 && m_Y[i, j] != 0)
            {
                x += m_X[i, j];
                y += m_Y[i, j];
                count++;
            }
            if (m_X[i + 1, j] != 0 && m_Y[i + 1, j] != 0)
            {
                x += m_X[i + 1, j];
                y += m_Y[i + 1, j];
                count++;
            }
            if (m_X[i, j + 1] != 0 && m_Y[i, j + 1] != 0)
            {
                x += m_X[i, j + 1];
                y += m_Y[i, j + 1];
                count++;
            }
            if (m_X[i + 1, j + 1] != 0 && m_Y[i + 1, j + 1] != 0)
            {
                x += m_X[i + 1, j + 1];
                y += m_Y[i + 1, j + 1];
                count++;
            }

            // Fewer than three corners cannot enclose an area, so no centroid is given; with
            // corners (2,2), (4,2), (2,4) and the fourth undefined, the result is (8/3, 8/3).
            if (count < 3)
            {
                return null;
            }

            return new Point3D(x / count, y / count, 0);
        }

        /// <summary>
        /// Mark all selected cells as invalid and find the bounds of the cells that remain. 
        /// </summary>
        public void DeleteCells()
        {
            // Bounds start inverted (low at the top, high at 0) so the first unselected cell sets
            // all four; j walks the first array dimension and i the second, the reverse of the
            // names.
            int i1 = ColCount - 2, i2 = 0, j1 = RowCount - 2, j2 = 0;
            for (int j = 0; j < ColCount - 1; j++)
            {
                for (int i = 0; i < RowCount - 1; i++)
                {
                    // Selected cells get type 255, which Draw does not render because it draws
                    // only type 5.
                    if (m_S[j, i])
                    {
                        // The selection flag itself is left set.
                        m_T[j, i] = 255;
                        continue;
                    }
                    else
                    {
                        // Unselected cells widen the running box of remaining cells, kept in
                        // i1..i2 (first dimension) and j1..j2 (second dimension).
                        if (i1 > j)
                        {
                            i1 = j;
                        }
                        if (j1 > i)
                        {
                            j1 = i;
                        }
                        if (i2 < j)
                        {
                            i2 = j;
                        }
                        if (j2 < i)
                        {
                            j2 = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find the bounds of the selected cells
        /// </summary>
        /// <returns> Always null. </returns>
        public CVL_Grid ExtractCells()
        {
            // Same scan as DeleteCells, but the box grows over selected cells instead of
            // unselected ones and no cell is changed.
            int i1 = ColCount - 2, i2 = 0, j1 = RowCount - 2, j2 = 0;
            for (int j = 0; j < ColCount - 1; j++)
            {
                for (int i = 0; i < RowCount - 1; i++)
                {
                    if (m_S[j, i])
                    {
                        if (i1 > j)
                        {
                            i1 = j;
                        }
                        if (j1 > i)
                        {
                            j1 = i;
                        }
                        if (i2 < j)
                        {
                            i2 = j;
                        }
                        if (j2 < i)
                        {
                            j2 = i;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For every cell with a type above 0, computes 90 degrees minus the angle between the
        /// cell's two mean edge directions and stores it at the cell's lower-left node; returns the
        /// mean absolute deviation, or m_nodata when no cell was measured.
        /// </summary>
        public double OrthogonalDeviation()
        {
            double a, b, c, d, t1, t2, t3, t4, ang;
            double sumOD = 0;
            int count = 0;

            // Value display is switched off and marked not ready while the values are rebuilt, so
            // Draw never shows a half-filled array.
            m_gridvalue = false;
            m_value_ready = false;

            // Extreme start values so the first measured cell replaces both limits.
            m_min = 1.0e32;
            m_max = -m_min;

            // Initialize the Value array filled with NODATA. 
            for (int i = 0; i < ColCount; ++i)
            {
                for (int j = 0; j < RowCount; ++j)
                {
                    m_V[i, j] = m_nodata;
                }
            }

            for (int i = 0; i < ColCount - 1; ++i)
            {
                for (int j = 0; j < RowCount - 1; ++j)
                {
                    if (m_T[i, j] > 0)
                    {
                        // t1, t2 average the two edges that run along i (at j and j+1); t3, t4
                        // average the two edges along j, giving one mean direction per grid axis.
                        t1 = 0.5 * ((m_X[i + 1, j + 1] - m_X[i, j + 1]) + (m_X[i + 1, j] - m_X[i, j]));
                        t2 = 0.5 * ((m_Y[i + 1, j + 1] - m_Y[i, j + 1]) + (m_Y[i + 1, j] - m_Y[i, j]));
                        t3 = 0.5 * ((m_X[i + 1, j + 1] - m_X[i + 1, j]) + (m_X[i, j + 1] - m_X[i, j]));
                        t4 = 0.5 * ((m_Y[i + 1, j + 1] - m_Y[i + 1, j]) + (m_Y[i, j + 1] - m_Y[i, j]));

                        // a and b are the squared lengths of those directions and c their dot
                        // product, so c / sqrt(a*b) is the cosine of the angle between them.
                        a = t1 * t1 + t2 * t2;
                        b = t3 * t3 + t4 * t4;
                        c = t1 * t3 + t2 * t4;

                        // A zero-length mean direction has no angle; the cell then stores 90 as
                        // its deviation.
                        if (a == 0 || b == 0)
                        {
                            ang = 0;
                        }
                        else
                        {
                            // Example: corners (10,10), (11,10), (11,11), (12,11) for (i,j),
                            // (i+1,j), (i,j+1), (i+1,j+1) give t1=1, t2=0, t3=1, t4=1, so a=1,
                            // b=2, c=1, angle 45 and stored value 45; a square gives c=0, angle 90
                            // and value 0.
                            ang = Math.Acos(c / Math.Sqrt(a * b)) * 180 / Math.PI;
                        }

                        // Positive values mean the axes meet at less than 90 degrees, negative
                        // more.
                        m_V[i, j] = 90.0 - ang;

                        m_min = (m_V[i, j] < m_min) ? m_V[i, j] : m_min;
                        m_max = (m_V[i, j] > m_max) ? m_V[i, j] : m_max;

                        // The absolute value is summed so skew in either direction adds to the
                        // returned mean.
                        sumOD += Math.Abs(m_V[i, j]);
                        count++;

                        // Neighbouring nodes whose type is 0 are not cell origins themselves, so
                        // they take this cell's value and the corner averaging in DrawGridPoint
                        // has data at the grid's far edges.
                        if (m_T[i + 1, j] == 0)
                        {
                            m_V[i + 1, j] = m_V[i, j];
                        }
                        if (m_T[i, j + 1] == 0)
                        {
                            m_V[i, j + 1] = m_V[i, j];
                        }
                        if (m_T[i + 1, j + 1] == 0)
                        {
                            m_V[i + 1, j + 1] = m_V[i, j];
                        }
                    }
                }
            }

            // Colour limits follow the computed range so the ramp spans exactly the measured
            // deviations.
            m_colorramp.SetLimits(m_min, m_max);
            m_value_ready = (count <= 0) ? false : true;

            if (count > 0)
            {
                return sumOD / count;
            }
            else
            {
                return m_nodata;
            }
        }

        /// <summary>
        /// Read a grid from file
        /// </summary>
        /// <param name="strFileName"></param>
        public override void LoadFromFile(string strFileName, object options = null)
        {
            // Dispatch is by the layer type, not by the file extension; other types do nothing.
            switch (Type)
            {
                case LayerType.Grid_CVL:
                    ReadFromFileCVLGrid(strFileName);
                    break;
                case LayerType.Grid_Delft3D:
                    ReadFromFileRGFGrid(strFileName);
                    break;
            }
        }

        /// <summary>
        /// Read a CVL Grid file
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadFromFileCVLGrid(string fileName)
        {
            // A missing file returns silently without changing the grid or the file name.
            if (!File.Exists(fileName))
            {
                return;
            }

            int i, j;
            string dataLine = "";
            try
            {
                using (StreamReader streamReader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        // Skips blank lines and lines whose first character is listed in
                        // Utilities.Comments; upper-casing lets the version keyword match however
                        // it was written.
                        dataLine = streamReader.ReadLine().Trim().ToUpper();
                    }
                    while (string.IsNullOrEmpty(dataLine) || Utilities.Comments.Contains(dataLine[0]));
                    // The writer emits "CVLGridFormat=1.0", which matches here after upper-casing;
                    // when such a version line is present, the dimensions are on the next line.
                    if (dataLine.StartsWith("CVLGRIDFORMAT") || dataLine.StartsWith("GRID+FORMAT"))
                    {
                        dataLine = streamReader.ReadLine();
                    }
                    // Fields are split on any run of spaces, tabs or commas, so "3, 2  0" yields
                    // three fields.
                    var line = Regex.Split(dataLine.Trim(), @"[\s,]+");
                    if (line.Length < 2)
                    {
                        // Fewer than two fields gives no grid size; the method returns before any
                        // array or the file name is touched.
                        return;
                    }

                    // Both counts fall back to the current sizes on a parse failure; the setters
                    // resize the arrays, which are then zeroed below.
                    ColCount = Utilities.ParseInt(line[0], ColCount);
                    RowCount = Utilities.ParseInt(line[1], RowCount);
                    // Optional fields in order: coordinate system, UTM zone, horizontal scale
                    // (used for X and Y), X shift, Y shift, vertical scale and vertical shift;
                    // each keeps its current value when absent or unparsable.
                    if (line.Length > 2)
                    {
                        m_coordsys = Utilities.ParseInt(line[2], m_coordsys);
                    }
                    if (line.Length > 3)
                    {
                        m_utm_zone = Utilities.ParseInt(line[3], m_utm_zone);
                    }
                    if (line.Length > 4)
                    {
                        m_scale.X = Utilities.ParseDblSafe(line[4], m_scale.X); m_scale.Y = m_scale.X;
                    }
                    if (line.Length > 5)
                    {
                        m_shift.X = Utilities.ParseDblSafe(line[5], m_shift.X);
                    }
                    if (line.Length > 6)
                    {
                        m_shift.Y = Utilities.ParseDblSafe(line[6], m_shift.Y);
                    }
                    if (line.Length > 7)
                    {
                        m_scale.Z = Utilities.ParseDblSafe(line[7], m_scale.Z);
                    }
                    if (line.Length > 8)
                    {
                        m_shift.Z = Utilities.ParseDblSafe(line[8], m_shift.Z);
                    }

                    // Every node starts undefined (coordinates 0, type 0, unselected), so nodes
                    // absent from the file stay undefined.
                    for (i = 0; i < ColCount; i++)
                    {
                        for (j = 0; j < RowCount; j++)
                        {
                            m_T[i, j] = 0;
                            m_X[i, j] = 0;
                            m_Y[i, j] = 0;
                            m_Z[i, j] = 0;
                            m_S[i, j] = false;
                        }
                    }

                    // Node lines are "I J type X Y Z"; lines with six or more fields are parsed
                    // and the rest are skipped.
                    while (!streamReader.EndOfStream)
                    {
                        dataLine = streamReader.ReadLine();
                        line = Regex.Split(dataLine.Trim(), @"[\s,]+");
                        if (line.Length > 5)
                        {
                            i = Utilities.ParseInt(line[0]);
                            j = Utilities.ParseInt(line[1]);
                            if (i > 0 && i <= m_IC && j > 0 && j <= m_JC)
                            {
                                m_T[i - 1, j - 1] = Utilities.ParseByte(line[2], m_T[i - 1, j - 1]);
                                m_X[i - 1, j - 1] = Utilities.ParseDblSafe(line[3], m_X[i - 1, j - 1]);
                                m_Y[i - 1, j - 1] = Utilities.ParseDblSafe(line[4], m_Y[i - 1, j - 1]);
                                m_Z[i - 1, j - 1] = Utilities.ParseDblSafe(line[5], m_Z[i - 1, j - 1]);
                                // The layer bounds grow with every node listed in the file,
                                // including ones with zero coordinates.
                                Bounds.Add(m_X[i - 1, j - 1], m_Y[i - 1, j - 1], m_Z[i - 1, j - 1]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are reported through the shared file-error helper rather than thrown
                // to the caller.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            // Reached after a full read or after the error handler, but not after the early
            // returns above.
            m_fileName = fileName;
        }

        /// <summary>
        /// Write a grid to GRD file
        /// </summary>
        /// <param name="strFileName"></param>
        public void WriteToFileCVLGrid(string strFileName)
        {
            try
            {
                // StreamWriter overwrites any existing file.
                using (StreamWriter sw = new StreamWriter(strFileName))
                {
                    sw.WriteLine("* EVRALIX CVLGrid");
                    sw.WriteLine("* Time exported: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                    sw.WriteLine("* The 1st line:  Grid+ file format version");
                    sw.WriteLine("* The 2nd line: # col, # row, coordinate system (0-Cartesian),");
                    sw.WriteLine("*               UTM zone (default 0, > 0 for northern hemisphere, < 0 for southern hemisphere),");
                    sw.WriteLine("*               horizontal unit conversion (scale and shifts for X and Y, default 1, 0, 0),");
                    sw.WriteLine("*               vertical unit conversion (scale and shift, default 1 and 0).");
                    sw.WriteLine("* Other lines:  I, J (corner nodes), Cell Type, X, Y, Z LL Corner Coordinate.");
                    sw.WriteLine("CVLGridFormat=1.0");
                    // The header line holds the same nine fields the reader parses, in the same
                    // order; the Y scale is not written because the reader copies it from X.
                    sw.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4:R} {5:R} {6:R} {7:R} {8:R}",
                        m_IC, m_JC, m_coordsys, m_utm_zone, m_scale.X, m_shift.X, m_shift.Y, m_scale.Z, m_shift.Z);
                    for (int i = 0; i < ColCount; ++i)
                    {
                        for (int j = 0; j < RowCount; j++)
                        {
                            // Nodes with a zero X or Y are not written, so they come back
                            // undefined when the file is read.
                            if (m_X[i, j] != 0 && m_Y[i, j] != 0)
                            {
                                // Indices are written 1-based to match the reader; X and Y use
                                // 15-digit exponent form and Z three decimals.
                                sw.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,24:E15} {4,24:E15} {5,10:F3}",
                                    i + 1, j + 1, m_T[i, j], m_X[i, j], m_Y[i, j], m_Z[i, j]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFileName, ex, true);
            }
        }

        /// <summary>
        /// Read in a Delft3D Curvelinear Grid File
        /// </summary>
        /// <param name="fileName"> The name of the file. </param>
        public void ReadFromFileRGFGrid(string fileName)
        {
            // As with the CVL reader, a missing file returns without any change.
            if (!File.Exists(fileName))
            {
                return;
            }

            string dataLine = "";
            double undefVal = 0.0;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        // Skips leading lines that start with "*", the comment marker the RGF
                        // writer uses.
                        dataLine = sr.ReadLine();
                    } while (dataLine.StartsWith("*"));
                    // An optional line naming the coordinate system sets it to spherical (1) or
                    // Cartesian (0), and the dimensions follow on the next line.
                    if (dataLine.Contains("Coordinate System"))
                    {
                        if (dataLine.Contains("Spherical")) { m_coordsys = 1; } else { m_coordsys = 0; }
                        dataLine = sr.ReadLine();
                    }
                    var line = Regex.Split(dataLine.Trim(), @"[\s,]+");
                    if (line.Length < 2)
                    {
                        sr.Close();
                    }
                    // Counts keep their current values when unparsable; the setters resize the
                    // node arrays.
                    ColCount = Utilities.ParseInt(line[0], ColCount);
                    RowCount = Utilities.ParseInt(line[1], RowCount);

                    // Discards the line after the dimensions; the writer puts " 0 0 0" there.
                    dataLine = sr.ReadLine();
                    for (int j = 0; j < RowCount; j++)
                    {
                        int i = 0;
                        // Each row j may span several text lines; lines are read until ColCount
                        // values have been taken or input runs short.
                        while (i < ColCount)
                        {
                            dataLine = sr.ReadLine();
                            if (dataLine == null) { break; }
                            // A null or short line ends this row early and leaves its remaining X
                            // values as they were.
                            if (dataLine.Length <= 10) { break; }
                            // The first 10 characters are skipped: the writer's "ETA=    1" prefix
                            // is 9 characters and continuation lines start with 9 spaces, and each
                            // value is preceded by two spaces, so the cut falls inside that gap.
                            line = Regex.Split(dataLine.Substring(10).Trim(), @"[\s,]+");
                            // i advances with k, so values keep filling the row from where the
                            // previous line ended.
                            for (int k = 0; k < line.Length && i < ColCount; i++, k++)
                            {
                                m_X[i, j] = Utilities.ParseDblSafe(line[k], m_X[i, j]);
                            }
                        }
                    }
                    // The Y block follows the X block with the same row-by-row layout.
                    for (int j = 0; j < RowCount; j++)
                    {
                        int i = 0;
                        while (i < ColCount)
                        {
                            dataLine = sr.ReadLine();
                            if (dataLine == null) { break; }
                            if (dataLine.Length <= 10) { break; }
                            line = Regex.Split(dataLine.Substring(10).Trim(), @"[\s,]+");
                            for (int k = 0; k < line.Length && i < ColCount; i++, k++)
                            {
                                m_Y[i, j] = Utilities.ParseDblSafe(line[k], m_Y[i, j]);
                            }
                        }
                    }
                }

                // The RGF format has no types, depths or selection, so these are reset for every
                // node; only defined nodes extend the bounds.
                for (int j = 0; j < RowCount; j++)
                {
                    for (int i = 0; i < ColCount; i++)
                    {
                        m_T[i, j] = 0;
                        m_Z[i, j] = 0;
                        m_S[i, j] = false;
                        if (m_X[i, j] != undefVal && m_Y[i, j] != undefVal)
                        {
                            Bounds.Add(m_X[i, j], m_Y[i, j], m_Z[i, j]);
                        }
                    }
                }

                // A cell gets type 5, the only type Draw renders, when all four of its corners are
                // defined; the others stay 0.
                for (int j = 0; j < RowCount - 1; j++)
                {
                    for (int i = 0; i < ColCount - 1; i++)
                    {
                        if (m_X[i, j] != undefVal && m_Y[i, j] != undefVal &&
                            m_X[i + 1, j] != undefVal && m_Y[i + 1, j] != undefVal &&
                            m_X[i, j + 1] != undefVal && m_Y[i, j + 1] != undefVal &&
                            m_X[i + 1, j + 1] != undefVal && m_Y[i + 1, j + 1] != undefVal)
                        {
                            m_T[i, j] = 5;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            // Set after the error handler as well, so a failed read still records the file name.
            m_fileName = fileName;
        }

        /// <summary>
        /// Write a grid to GRD file
        /// </summary>
        /// <param name="strFileName"></param>
        public void WriteToFileRGFGrid(string strFileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(strFileName))
                {
                    sw.WriteLine("* Delft3D-RGFGRID, Version 4.15.02");
                    sw.WriteLine("* File created using EVRALIX Grid+ Version 2.0");
                    sw.WriteLine("* on {0:yyyy-MM-dd hh:mm:ss}", DateTime.Now);
                    sw.WriteLine("*");
                    // Any coordinate system code other than 1 is written as Cartesian.
                    if (m_coordsys == 0)
                    {
                        sw.WriteLine("Coordinate System = Cartesian");
                    }
                    else if (m_coordsys == 1)
                    {
                        sw.WriteLine("Coordinate System = Spherical");
                    }
                    else
                    {
                        sw.WriteLine("Coordinate System = Cartesian");
                    }

                    sw.WriteLine(" {0,7:D} {1,7:D}", ColCount, RowCount);
                    // A placeholder line that the RGF reader skips after the dimensions.
                    sw.WriteLine(" {0} {1} {2}", 0, 0, 0);

                    // Example with ColCount 7: "ETA=    1" plus five values, a newline, nine
                    // spaces plus two values, then a final newline because 7 % 5 = 2.
                    for (int j = 0; j < RowCount; j++)
                    {
                        // The prefix is 9 characters so the reader's 10-character cut lands in the
                        // two spaces before the first value.
                        sw.Write("ETA={0,5:D}", j + 1);
                        for (int i = 0; i < ColCount; i++)
                        {
                            // Undefined nodes are written as 0, which the reader treats as
                            // undefined again.
                            sw.Write("  {0,24:E17}", m_X[i, j]);
                            // This writes five values per line. After each fifth value that is
                            // not the last, a new continuation line is started.
                            if ((i + 1) % 5 == 0)
                            {
                                sw.WriteLine();
                                // Indentation matches the 9-character ETA prefix so continuation
                                // lines parse the same way.
                                if (i + 1 < ColCount) { sw.Write("         "); }
                            }

                        }
                        // When ColCount is a multiple of 5, the fifth-value break already ended
                        // the row.
                        if (ColCount % 5 > 0)
                        {
                            sw.WriteLine();
                        }
                    }

                    // The Y block repeats the X layout, row by row.
                    for (int j = 0; j < RowCount; j++)
                    {
                        sw.Write("ETA={0,5:D}", j + 1);
                        for (int i = 0; i < ColCount; i++)
                        {
                            sw.Write("  {0,24:E17}", m_Y[i, j]);
                            // Same five-values-per-line break as the X block.
                            if ((i + 1) % 5 == 0)
                            {
                                sw.WriteLine();
                                if (i + 1 < ColCount) { sw.Write("         "); }
                            }

                        }
                        // Ends the last line of the row unless the fifth-value break already did.
                        if (ColCount % 5 > 0)
                        {
                            sw.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFileName, ex, true);
            }
        }

        /// <summary>
        /// Tests a line p1-q1 against the edge between nodes (i1, j1) and (i2, j2); both nodes need
        /// strictly positive coordinates, a stricter check than the non-zero test used elsewhere.
        /// </summary>
        private bool EdgeLineIntersect(Point3D p1, Point3D q1, int i1, int j1, int i2, int j2)
        {
            if (m_X[i1, j1] > 0 && m_Y[i1, j1] > 0 && m_X[i2, j2] > 0 && m_Y[i2, j2] > 0)
            {
                Point3D p2 = new Point3D(m_X[i1, j1], m_Y[i1, j1], 0);
                Point3D q2 = new Point3D(m_X[i2, j2], m_Y[i2, j2], 0);
                return Geometry.Geometry.LinesIntersect(p1, q1, p2, q2);
            }

            return false;
        }

        /// <summary>
        /// Select the grid cells whose edges are crossed by a line defined by two points
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="q1"></param>
        public void SelectByLine(Point3D p1, Point3D q1)
        {
            // One pair of points is reused with Assign for every edge to avoid allocating per
            // test.
            Point3D p2 = new Point3D(0, 0, 0), q2 = new Point3D(0, 0, 0);

            // j walks the first array dimension and i the second, so m_S[j, i] is the usual
            // [column, row] layout despite the names.
            for (int j = 0; j < ColCount - 1; j++)
            {
                for (int i = 0; i < RowCount - 1; i++)
                {
                    // Edges are tried in turn: (j,i)-(j,i+1), (j,i+1)-(j+1,i+1),
                    // (j+1,i+1)-(j+1,i), (j+1,i)-(j,i); each needs both ends defined.
                    if (m_X[j, i] != 0 && m_Y[j, i] != 0 && m_X[j, i + 1] != 0 && m_Y[j, i + 1] != 0)
                    {
                        p2.Assign(m_X[j, i], m_Y[j, i], 0);
                        q2.Assign(m_X[j, i + 1], m_Y[j, i + 1], 0);

                        if (Geometry.Geometry.LinesIntersect(p1, q1, p2, q2))
                        {
                            m_S[j, i] = true;
                        }
                    }

                    // Once a cell is selected its remaining edges are not tested; an already
                    // selected cell from an earlier call skips these tests too.
                    if (!m_S[j, i] && m_X[j, i + 1] != 0 && m_Y[j, i + 1] != 0 && m_X[j + 1, i + 1] != 0 && m_Y[j + 1, i + 1] != 0)
                    {
                        p2.Assign(m_X[j, i + 1], m_Y[j, i + 1], 0);
                        q2.Assign(m_X[j + 1, i + 1], m_Y[j + 1, i + 1], 0);

                        if (Geometry.Geometry.LinesIntersect(p1, q1, p2, q2))
                        {
                            m_S[j, i] = true;
                        }
                    }

                    if (!m_S[j, i] && m_X[j + 1, i + 1] != 0 && m_Y[j + 1, i + 1] != 0 && m_X[j + 1, i] != 0 && m_Y[j + 1, i] != 0)
                    {
                        p2.Assign(m_X[j + 1, i + 1], m_Y[j + 1, i + 1], 0);
                        q2.Assign(m_X[j + 1, i], m_Y[j + 1, i], 0);

                        if (Geometry.Geometry.LinesIntersect(p1, q1, p2, q2))
                        {
                            m_S[j, i] = true;
                        }
                    }

                    if (!m_S[j, i] && m_X[j + 1, i] != 0 && m_Y[j + 1, i] != 0 && m_X[j, i] != 0 && m_Y[j, i] != 0)
                    {
                        p2.Assign(m_X[j + 1, i], m_Y[j + 1, i], 0);
                        q2.Assign(m_X[j, i], m_Y[j, i], 0);

                        if (Geometry.Geometry.LinesIntersect(p1, q1, p2, q2))
                        {
                            m_S[j, i] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Select the cells whose centroid are within pt1 and pt2.
        /// </summary>
        /// <param name="pt1"> The 1st point </param>
        /// <param name="pt2"> The 2nd point </param>
        public void SelectByRectangle(Point3D pt1, Point3D pt2)
        {
            // Normalising the corners lets the two points be any opposite corners; pt1 (5,1) and
            // pt2 (2,4) give x 2..5 and y 1..4.
            double minx = Math.Min(pt1.X, pt2.X);
            double maxx = Math.Max(pt1.X, pt2.X);
            double miny = Math.Min(pt1.Y, pt2.Y);
            double maxy = Math.Max(pt1.Y, pt2.Y);
            Point3D pt;

            for (int j = 0; j < ColCount - 1; j++)
            {
                for (int i = 0; i < RowCount - 1; i++)
                {
                    // Cells with fewer than three defined corners get a null centroid and are
                    // never selected; the bounds are inclusive.
                    pt = CellCentroid(j, i);
                    if (pt != null && (pt.X >= minx && pt.X <= maxx) && (pt.Y >= miny && pt.Y <= maxy))
                    {
                        m_S[j, i] = true;
                    }
                }
            }

        }

        /// <summary>
        /// Select the cells whose centroid are within the polygon define by sets of polygons. 
        /// </summary>
        /// <param name="pt1"> Sets of polygon</param>
        /// <param name="pt2"></param>
        public void SelectByPolygon(Point3D pt1, Point3D pt2)
        {

        }

        /// <summary>
        /// Select the cells whose centroid are within the circle centered at pt1 with the radius of pt2. 
        /// </summary>
        /// <param name="pt1"> The center point. </param>
        /// <param name="pt2"> The boundary point. </param>
        public void SelectByCircle(Point3D pt1, Point3D pt2)
        {
            double dist;
            Point3D pt;
            // The radius is the distance from the centre to the second point; pt1 (0,0) and pt2
            // (3,4) give radius 5.
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;
            double radius = Math.Sqrt(dx * dx + dy * dy);

            for (int j = 0; j < ColCount - 1; j++)
            {
                for (int i = 0; i < RowCount - 1; i++)
                {
                    pt = CellCentroid(j, i);
                    if (pt != null)
                    {
                        dx = pt.X - pt1.X;
                        dy = pt.Y - pt1.Y;
                        dist = Math.Sqrt(dx * dx + dy * dy);
                        // Inclusive test, so a centroid exactly on the circle is selected;
                        // selection adds to any earlier one.
                        if (dist <= radius)
                        {
                            m_S[j, i] = true;
                        }
                    }
                }
            }
        }

        #region Draw Grid

        /// <summary>
        /// Emits one quad vertex coloured by the average of this node's value and those of its
        /// forward neighbours (i+1, j+1, both) that are not m_nodata; the node's own value is
        /// always counted.
        /// </summary>
        private void DrawGridPoint(Viewer viewer, int i, int j, float mult, float add)
        {
            double sum = 0;
            int cnt = 0;

            sum += m_V[i, j];
            cnt++;

            if (i < ColCount - 1 && m_V[i + 1, j] != m_nodata)
            {
                sum += m_V[i + 1, j];
                cnt++;
            }
            if (j < RowCount - 1 && m_V[i, j + 1] != m_nodata)
            {
                sum += m_V[i, j + 1];
                cnt++;
            }
            if (i < ColCount - 1 && j < RowCount - 1 && m_V[i + 1, j + 1] != m_nodata)
            {
                sum += m_V[i + 1, j + 1];
                cnt++;
            }

            if (cnt > 0)
            {
                sum /= cnt;
                // mult and add map the 0..255 ramp colour into the 0..1 range GL expects; for
                // selected cells they invert it, so yellow (255,255,0) becomes (0,0,1).
                Color color = m_colorramp.Interpolate((float)sum);
                GL.Color3(mult * color.R + add, mult * color.G + add, mult * color.B + add);
                // Coordinates go through the model-to-viewer transform prepared in Draw.
                viewer.Vertex(m_X[i, j], m_Y[i, j], 0, _toViewer);
            }
        }

        public override void Draw(Viewer viewer)
        {

            // IsReDrawn suppresses repeat drawing until something resets it, as
            // ChangePropertiesClick does.
            if (!m_visible || IsReDrawn)
            {
                return;
            }

            float mult = 1, add = 0;

            // update the transformer from model to viewer coordinates
            this.UpdateTransformations(viewer);

            Color color = LineStyle.Color;
            Viewer.SetLineStyle(LineStyle);
            GL.LineWidth(LineStyle.Width);

            // Cell (i, j) spans nodes i..i+1 and j..j+1, so loops stop one short of each count.
            for (int i = 0; i < ColCount - 1; i++)
            {
                for (int j = 0; j < RowCount - 1; j++)
                {
                    // Selected cells are drawn with inverted colours through the same mult/add
                    // pair used for both fill and outline.
                    if (m_S[i, j])
                    {
                        mult = -1.0f / 255.0f;
                        add = 1.0f;
                    }
                    else
                    {
                        mult = 1.0f / 255.0f;
                        add = 0.0f;
                    }

                    // Only type 5 cells are drawn; the RGF reader assigns 5 to fully defined
                    // cells, CVL files supply the type themselves, and deleted cells hold 255.
                    if (m_T[i, j] == 5)
                    {
                        // Draw the value estimate on the curvilinear grid.
                        if (m_value_ready && m_gridvalue)
                        {
                            // Corners go around the cell in order (i,j), (i,j+1), (i+1,j+1),
                            // (i+1,j) so the quad does not self-intersect.
                            GL.Begin(PrimitiveType.Quads);
                            DrawGridPoint(viewer, i, j, mult, add);
                            DrawGridPoint(viewer, i, j + 1, mult, add);
                            DrawGridPoint(viewer, i + 1, j + 1, mult, add);
                            DrawGridPoint(viewer, i + 1, j, mult, add);
                            GL.End();
                        }

                        // Draw the curvilinear lines.
                        if (m_gridline)
                        {
                            // The line style's alpha is kept while its RGB is scaled or inverted
                            // for selection.
                            GL.Color4(mult * color.R + add, mult * color.G + add, mult * color.B + add, color.A / 255.0f);
                            GL.Begin(PrimitiveType.LineLoop);
                            viewer.Vertex(m_X[i, j], m_Y[i, j], 0, _toViewer);
                            viewer.Vertex(m_X[i, j + 1], m_Y[i, j + 1], 0, _toViewer);
                            viewer.Vertex(m_X[i + 1, j + 1], m_Y[i + 1, j + 1], 0, _toViewer);
                            viewer.Vertex(m_X[i + 1, j], m_Y[i + 1, j], 0, _toViewer);
                            GL.End();
                        }

                    }
                }
            }
            // Marks the layer as drawn so later calls return early until a change resets the flag.
            IsReDrawn = true;
        }
        #endregion

        #region Context Menu

        /// <summary>
        /// The layer's display name is used wherever the object is shown as text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Context menu for mesh 
        /// </summary>
        /// <returns> The created context menu. </returns>
        public override ContextMenuStrip InitContexMenu()
        {
            // Item order fixes the indices the handlers use: 0 properties, 1 line toggle, 2 value
            // toggle, 3 visibility toggle, 4 export, 5 remove.
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, new EventHandler(ChangePropertiesClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Hide Grid Line", null, new EventHandler(ShowHideLine_Click)));
            m_menu.Items.Add(new ToolStripMenuItem("Hide Grid Value", null, new EventHandler(ShowHideValue_Click)));
            m_menu.Items.Add(new ToolStripMenuItem("Hide All", null, new EventHandler(ShowHide_Click)));
            m_menu.Items.Add(new ToolStripMenuItem("Export to ...", null, new EventHandler(Export_Click)));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));
            return m_menu;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmGridOptions dlgProp = new frmGridOptions(this);
            dlgProp.ShowDialog();
            // Only an accepted dialog triggers a redraw: the drawn flag is cleared, the manager
            // refreshes and listeners are told the properties changed.
            if (dlgProp.DialogResult == DialogResult.OK)
            {
                IsReDrawn = false;
                m_manager.RefreshData(null);
                OnPropertiesChanged(sender, e);

            }
        }

        public void ExportDataClick(System.Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Flips line drawing and keeps the menu text describing the next action.
        /// </summary>
        protected void ShowHideLine_Click(System.Object sender, EventArgs e)
        {
            //set/unset the variable to be true/false 
            m_gridline = !m_gridline;
            if (m_gridline)
            {
                m_menu.Items[1].Text = "Hide Grid Line";
            }
            else
            {
                m_menu.Items[1].Text = "Show Grid Line";
            }

            // Invalidate only requests a repaint; with no control set, the change shows on the
            // next paint.
            if (m_control != null)
            {
                m_control.Invalidate();
            }
        }

        /// <summary>
        /// Flips value display; Draw still shows values only when OrthogonalDeviation has marked
        /// them ready.
        /// </summary>
        protected void ShowHideValue_Click(System.Object sender, EventArgs e)
        {
            //set/unset the variable to be true/false 
            m_gridvalue = !m_gridvalue;
            if (m_gridvalue)
            {
                m_menu.Items[2].Text = "Hide Grid Value";
            }
            else
            {
                m_menu.Items[2].Text = "Show Grid Value";
            }

            if (m_control != null)
            {
                m_control.Invalidate();
            }
        }


        /// <summary>
        /// Toggles the whole layer, which Draw checks before anything else.
        /// </summary>
        protected void ShowHide_Click(System.Object sender, EventArgs e)
        {
            //set/unset the variable to be true/false
            m_visible = !m_visible;
            if (m_visible)
            {
                m_menu.Items[3].Text = "Hide All";
            }
            else
            {
                m_menu.Items[3].Text = "Show";
            }

            if (m_control != null)
            {
                m_control.Invalidate();
            }
        }

        protected void Export_Click(System.Object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlgSaveFile = new SaveFileDialog();
                dlgSaveFile.Title = "Save Grid File";
                // Suggests the layer name with a .gpc extension as the default file name.
                dlgSaveFile.FileName = Path.ChangeExtension(Name, ".gpc");
                dlgSaveFile.Filter = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|Delft3D RGF Grid (*.grd)|*.grd|All Files (*.*)|*.*";
                dlgSaveFile.FilterIndex = 1;
                dlgSaveFile.RestoreDirectory = true;
                if (dlgSaveFile.ShowDialog() == DialogResult.OK)
                {
                    // FilterIndex is 1-based: 2 is the .grd entry and writes the RGF layout, while
                    // 1 and 3 (all files) write the CVL layout.
                    if (dlgSaveFile.FilterIndex == 2)
                    {
                        WriteToFileRGFGrid(dlgSaveFile.FileName);
                    }
                    else
                    {
                        WriteToFileCVLGrid(dlgSaveFile.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches errors from the dialog; write errors are already reported inside the
                // writer methods.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

    }

}
