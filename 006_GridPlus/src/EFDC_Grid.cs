/*
 * Builds and edits a curvilinear node grid from EFDC+ cells, taken either from a loaded model or
 * read from cell.inp, dxdy.inp, lxly.inp and corners.inp. The cell at column offset i and row
 * offset j owns node (i, j) as its first corner. Each node's position and elevation is the mean of
 * the corners that the cells around it give. UpdateCornersFromGridNodes runs that mapping
 * backwards, pushing edited node positions into the cells, and WriteToFileEFDC does so before
 * handing the write to the base class. Block detection flood-fills connected cells so that
 * GetGrids can turn each block into its own grid.
 */
using EVRALIX.Common;
using EVRALIX.EFDC;
using ProjNet.CoordinateSystems;
using System;
using System.Management;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static System.Windows.Forms.DataFormats;
using ProjNet.CoordinateSystems.Transformations;

namespace GridPlus
{
    /// <summary>
    /// Two cell sources exist side by side. m_cells comes from a model and feeds DetectGridBlocks
    /// and GetGridCellNodes. m_map is filled from files and feeds GetGrid, CheckCorners,
    /// CheckNeighbors and GetCell.
    /// </summary>
    public class EFDC_Grid : CurvilinearGrid
    {
        /// <summary>
        /// Null when the layer is loaded from files or built from nodes; the constructor's setup,
        /// block detection and the model-only menu items depend on it.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// The model grid's own list is held, not copied into a new list, so block ids and corner
        /// updates written through it change the model's cells.
        /// </summary>
        private List<Cell> m_cells;

        /// <summary>
        /// Index range of file-read cells. LoadEFDCGrid resets it and CheckIndices grows it, and
        /// GetGrids(false) uses it as the grid extent. GetGridCellNodes declares locals with the
        /// same names and leaves these fields alone.
        /// </summary>
        private int maxRow;
        private int maxCol;
        private int minRow;
        private int minCol;

        private ICoordinateTransformation _toUtm;
        /// <summary>
        /// When _toGeo is set, corner positions pass through it before they reach the nodes; when
        /// it is null, positions are used as stored.
        /// </summary>
        private ICoordinateTransformation _toGeo;

        /// <summary>
        /// Set by ReadDXDY once any dxdy.inp line has an eighth field; nothing in this class clears
        /// it.
        /// </summary>
        public bool HasVegetation;
        /// <summary>
        /// True only for a model whose ISWGS84 is 0 and whose UTM zone is 0, the case where the
        /// constructor picks no projected system.
        /// </summary>
        public bool IsNonGeographic => ( m_model != null && m_model.Grid.ISWGS84 == 0 && m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0);

        public EFDC_Grid(Model model)
        {
            m_model = model;
            // With a null model nothing is set up and the layer stays empty until it is loaded
            // from files or given nodes.
            if (m_model != null)
            {
                // ISWGS84 selects the coordinate system. 0 means UTM, with the zone's sign
                // choosing the north or south hemisphere (zone 0: no system, IsNonGeographic). 1 means geographic WGS84. 2 and 3 take
                // the system stored on the model grid. Any other value leaves _coordSys unchanged.
                switch (model.Grid.ISWGS84)
                {
                    case 0:
                        if (!IsNonGeographic) _coordSys = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(model.JsonInputData.CoordinateSystems.Horizontal.UtmZone), model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 0 ? true : false);
                        break;
                    case 1:
                        _coordSys = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
                        break;
                    case 2:
                    case 3:
                        _coordSys = model.Grid.CoordSys;
                        break;
                }
                // Copied onto the base class so that UpdateCell can later tell ComputeNodes
                // whether the grid is geographic (value 1).
                ISWGS84 = model.Grid.ISWGS84;
                m_cells = m_model.Grid.Cells;
                // Nodes are built at once from the model cells' stored corners rather than from
                // their sizes.
                GetGridCellNodes(true);
            }

        }

        /// <summary>
        /// Cells read from files, keyed by (Col, Row). Tuple keys compare by value, so a second
        /// file line for the same indices updates the existing cell instead of adding one.
        /// </summary>
        private Dictionary<Tuple<int, int>, Cell> m_map = new Dictionary<Tuple<int, int>, Cell>();


        #region    Block Detection

        /// <summary>
        /// Labels every model cell with a 1-based block id so that cells touching along a side or
        /// at a corner share an id, then returns one GridBlock per id. Returns null when there is
        /// no model or no cell list.
        /// </summary>
        public List<GridBlock> DetectGridBlocks()
        {
            if (m_model == null || m_cells == null)
                return null;

            Cell cell;
            var blocks = new List<GridBlock>();
            int blkid = 0;
            // Clears old labels so a repeated call starts over; Block 0 means not yet visited.
            foreach (Cell cll in m_cells)
            {
                cll.Block = 0;
            }
            var list = new ConcurrentBag<Cell>();
            // Each cell still at 0 after earlier floods seeds a new block, and the bag is drained
            // until no unlabelled neighbor is left. A cell can enter the bag more than once before
            // it is labelled. The Block check keeps the id it got first, and taking an already
            // labelled copy only rescans its neighbors.
            foreach (var cell1 in m_cells)
            {
                if (cell1.Block == 0)
                {
                    blkid++;
                    cell1.Block = blkid;
                    CheckCellBlock(cell1, ref list);
                    while (!list.IsEmpty)
                    {
                        if (list.TryTake(out cell))
                        {
                            if (cell.Block == 0)
                                cell.Block = blkid;
                            CheckCellBlock(cell, ref list);
                        }
                    }
                }
            }


            // Each block's cells are collected in a full pass over the cell list, so this step
            // costs blocks times cells. first is true only for the first cell handed to the block.
            for (int i = 1; i <= blkid; i++)
            {
                var blk = new GridBlock(null);
                blk.ID = i;
                var first = true;

                foreach (var cll in m_cells)
                {
                    if (cll.Block == i)
                    {
                        blk.Cells.Add(cll);
                        blk.Update(cll.Col, cll.Row, first);
                        first = false;
                    }
                }
                blocks.Add(blk);
            }


            // Sorting uses GridBlock's own comparison. Ids and the cells' Block values are then
            // renumbered to follow the sorted order, so block 1 is whichever block sorts first,
            // not the one found first.
            blocks.Sort();

            for (int i = 0; i < blkid; i++)
            {
                blocks[i].ID = i + 1;
                foreach (var cl1 in blocks[i].Cells)
                {
                    cl1.Block = i + 1;
                }
            }
            return blocks;
        }


        /// <summary>
        /// Pushes each of the eight neighbors (four sides, four diagonals) that the model grid
        /// returns and that is still unlabelled. Because diagonals count, two cells meeting only at
        /// a corner end up in one block.
        /// </summary>
        private void CheckCellBlock(Cell cell, ref ConcurrentBag<Cell> list)
        {
            int i = cell.Col;
            int j = cell.Row;
            var grid = m_model.Grid;
            var cell1 = grid.Cell(i - 1, j);
            if (cell1 != null)
            {
                if (cell1.Block == 0)
                    list.Add(cell1);
            }
            var cell2 = grid.Cell(i + 1, j);
            if (cell2 != null)
            {
                if (cell2.Block == 0)
                    list.Add(cell2);
            }
            var cell3 = grid.Cell(i, j - 1);
            if (cell3 != null)
            {
                if (cell3.Block == 0)
                    list.Add(cell3);
            }

            var cell4 = grid.Cell(i, j + 1);

            if (cell4 != null)
            {
                if (cell4.Block == 0)
                    list.Add(cell4);
            }

            var cell5 = grid.Cell(i - 1, j - 1);
            if (cell5 != null)
            {
                if (cell5.Block == 0)
                    list.Add(cell5);
            }


            var cell6 = grid.Cell(i + 1, j - 1);
            if (cell6 != null)
            {
                if (cell6.Block == 0)
                    list.Add(cell6);
            }
            var cell7 = grid.Cell(i + 1, j + 1);

            if (cell7 != null)
            {
                if (cell7.Block == 0)
                    list.Add(cell7);
            }
            var cell8 = grid.Cell(i - 1, j + 1);
            if (cell8 != null)
            {
                if (cell8.Block == 0)
                    list.Add(cell8);
            }

        }

        #endregion

        // Calculate the grid node locations from the corners
        // OR
        // Calculate grid nodes from cell position and dimensions
        public EFDC_Grid GetGridCellNodes(bool useCorners)
        {
            // Returns null without model cells. Otherwise it resizes this grid to the cells' index
            // range, fills the nodes and returns this.
            if (m_cells == null)
                return null;
            Func<Cell, double[][]> getCornerNodes;
            // getCornerNodes gives one cell's four corners as [0] = x values and [1] = y values,
            // in the order lower-left, upper-left, upper-right, lower-right of the cell's own
            // axes. This matches the node slots filled below.
            if (useCorners)
            {
                getCornerNodes = (cell) =>
                {
                    double[][] XY = new double[2][];
                    XY[0] = new double[4];
                    XY[1] = new double[4];
                    for (int l = 0; l < 4; l++)
                    {
                        XY[0][l] = cell.Nodes[l].Item1;
                        XY[1][l] = cell.Nodes[l].Item2;
                        // Each corner is transformed on its own, before the averaging further
                        // down.
                        if (_toGeo != null)
                            (XY[0][l], XY[1][l]) = EVRALIX.Cartography.Transform(_toGeo, cell.Nodes[l].Item1, cell.Nodes[l].Item2);
                    }
                    return XY;
                };
            }
            else
            {
                getCornerNodes = (cell) =>
                {
                    double[][] XY = new double[2][];
                    XY[0] = new double[4];
                    XY[1] = new double[4];
                    double[] X = new double[4];
                    double[] Y = new double[4];
                    // a is the direction of the cell's U axis from its east and north components.
                    // b is the V axis direction turned back by 90 degrees. For an orthogonal cell
                    // both give the same angle, and th is their mean.
                    double a = Math.Atan2(cell.CUN, cell.CUE);
                    double b = Math.Atan2(-cell.CVE, cell.CVN);
                    double th = 0.5 * (a + b);
                    // If the two angles lie on either side of ±π, their plain mean points the
                    // opposite way, so π is added. Example: a = 179° and b = −179° give th = 0;
                    // the signs differ and |a| > 90°, so th becomes 180°.
                    if (Math.Sign(a) != Math.Sign(b) && Math.Abs(a) > 0.5 * Math.PI)
                    {
                        th = th + Math.PI;
                    }

                    double costh = Math.Cos(th);
                    double sinth = Math.Sin(th);
                    // cos_th and sin_th are the cosine and sine of th + 90°, the V axis direction.
                    double cos_th = -sinth;
                    double sin_th = costh;
                    // Example with th = 0, Xc = 100, Yc = 50, DX = 10 and DY = 4: the corners come
                    // out as (95,48), (95,52), (105,52), (105,48).
                    X[0] = cell.Xc - 0.5 * (cell.DX * costh + cell.DY * cos_th);
                    Y[0] = cell.Yc - 0.5 * (cell.DX * sinth + cell.DY * sin_th);
                    X[1] = cell.Xc - 0.5 * (cell.DX * costh - cell.DY * cos_th);
                    Y[1] = cell.Yc - 0.5 * (cell.DX * sinth - cell.DY * sin_th);
                    X[2] = cell.Xc + 0.5 * (cell.DX * costh + cell.DY * cos_th);
                    Y[2] = cell.Yc + 0.5 * (cell.DX * sinth + cell.DY * sin_th);
                    X[3] = cell.Xc + 0.5 * (cell.DX * costh - cell.DY * cos_th);
                    Y[3] = cell.Yc + 0.5 * (cell.DX * sinth - cell.DY * sin_th);
                    for (int s = 0; s < 4; s++)
                    {
                        XY[0][s] = X[s];
                        XY[1][s] = Y[s];
                        if (_toGeo != null)
                            (XY[0][s], XY[1][s]) = EVRALIX.Cartography.Transform(_toGeo, X[s], Y[s]);
                    }
                    return XY;
                };
            }
            // These locals shadow the fields of the same names; here the range comes from m_cells,
            // not from the file loaders.
            var minCol = int.MaxValue;
            var maxCol = 0;
            var minRow  = int.MaxValue;
            var maxRow  = 0;
            foreach (var cell in m_cells)
            {
                var row = cell.Row;
                var col = cell.Col;
                if (minCol > col)
                    minCol = col;
                if (maxCol < col)
                    maxCol = col;

                if (minRow > row)
                    minRow = row;
                if (maxRow < row)
                    maxRow = row;
            }

            // There is one more node than cells in each direction. Columns 3 to 7 hold five cells
            // and need 7 − 3 + 2 = 6 nodes.
            var NX = maxCol - minCol + 2;
            var NY = maxRow - minRow + 2;
            SetGridSize(NX, NY, false);
            // Sums start from zero because each node gathers the corners of up to four cells.
            for (var j = 0; j < NX; j++)
                for (var l = 0; l < NY; l++)
                {
                    m_nodes[j, l].X = 0;
                    m_nodes[j, l].Y = 0;
                    m_nodes[j, l].Z = 0;
                }


            // Counts how many cell corners landed on each node. A byte is enough, since at most
            // four cells share a node.
            var ncells = new byte[NX, NY];
            Array.Clear(ncells, 0, NX * NY);
            double[] X = new double[4];
            double[] Y = new double[4];
            // Corner 0 goes to node (ic, ir), 1 to (ic, ir+1), 2 to (ic+1, ir+1) and 3 to (ic+1,
            // ir). Only the first node records the cell and its code, which is how
            // UpdateCornersFromGridNodes later finds the cell.
            foreach (var cell in m_cells)
            {
                // Offsets from the lowest column and row, so the first occupied column maps to
                // node column 0.
                var ir = cell.Row - minRow;
                var ic = cell.Col - minCol;
                var XY = getCornerNodes(cell);
                X = XY[0];
                Y = XY[1];
                // The range checks keep each write inside the NX by NY node array.
                if (EVRALIX.Common.Utilities.IsBetween(ic, 0, NX - 1) && EVRALIX.Common.Utilities.IsBetween(ir, 0, NY - 1))
                {
                    m_nodes[ic, ir].Cell = cell;
                    m_nodes[ic, ir].Flag = 1;
                    m_nodes[ic, ir].Code = (byte)cell.Code;
                    m_nodes[ic, ir].X += X[0];
                    m_nodes[ic, ir].Y += Y[0];
                    // BELV is summed into Z, so after the division a node's Z is the mean BELV of
                    // the cells around it.
                    m_nodes[ic, ir].Z += cell.BELV;
                    ncells[ic, ir]++;
                }
                if (EVRALIX.Common.Utilities.IsBetween(ic, 0, NX - 1) && EVRALIX.Common.Utilities.IsBetween(ir, 0, NY - 2))
                {
                    m_nodes[ic, ir + 1].Flag = 1;
                    m_nodes[ic, ir + 1].X += X[1];
                    m_nodes[ic, ir + 1].Y += Y[1];
                    m_nodes[ic, ir + 1].Z += cell.BELV;
                    ncells[ic, ir + 1]++;
                }
                if (EVRALIX.Common.Utilities.IsBetween(ic, 0, NX - 2) && EVRALIX.Common.Utilities.IsBetween(ir, 0, NY - 2))
                {
                    m_nodes[ic + 1, ir + 1].Flag = 1;
                    m_nodes[ic + 1, ir + 1].X += X[2];
                    m_nodes[ic + 1, ir + 1].Y += Y[2];
                    m_nodes[ic + 1, ir + 1].Z += cell.BELV;
                    ncells[ic + 1, ir + 1]++;
                }
                if (EVRALIX.Common.Utilities.IsBetween(ic, 0, NX - 2) && EVRALIX.Common.Utilities.IsBetween(ir, 0, NY - 1))
                {
                    m_nodes[ic + 1, ir].Flag = 1;
                    m_nodes[ic + 1, ir].X += X[3];
                    m_nodes[ic + 1, ir].Y += Y[3];
                    m_nodes[ic + 1, ir].Z += cell.BELV;
                    ncells[ic + 1, ir]++;
                }
            }

            double xmin = double.MaxValue, ymin = double.MaxValue;
            double xmax = double.MinValue, ymax = double.MinValue;

            // Each sum is divided by its count. Example: a node shared by four cells whose x
            // corners are 10.0, 10.2, 9.8 and 10.0 ends at 10.0. Nodes that no cell touched get
            // NaN coordinates and are left out of the bounds.
            for (int ic = 0; ic < NX; ic++)
            {
                for (int ir = 0; ir < NY; ir++)
                {
                    if (ncells[ic, ir] > 0)
                    {
                        m_nodes[ic, ir].X /= ncells[ic, ir];
                        m_nodes[ic, ir].Y /= ncells[ic, ir];
                        m_nodes[ic, ir].Z /= ncells[ic, ir];
                        if (xmin > m_nodes[ic, ir].X)
                            xmin = m_nodes[ic, ir].X;
                        if (xmax < m_nodes[ic, ir].X)
                            xmax = m_nodes[ic, ir].X;

                        if (ymin > m_nodes[ic, ir].Y)
                            ymin = m_nodes[ic, ir].Y;
                        if (ymax < m_nodes[ic, ir].Y)
                            ymax = m_nodes[ic, ir].Y;
                    }
                    else
                    {
                        m_nodes[ic, ir].X = Double.NaN;
                        m_nodes[ic, ir].Y = Double.NaN;
                    }

                }
            }

            // Only the X and Y limits are set here; GetGrid also sets Z.
            Bounds.SetLimX(xmin, xmax);
            Bounds.SetLimY(ymin, ymax);
            return this;
        }

        /// <summary>
        /// Writes the four nodes around cell slot (i, j) back into the cell, in the corner order
        /// GetGridCellNodes used. Callers must keep i + 1 and j + 1 inside the node array. The cell
        /// changes only when all four nodes are non-null, valid and flagged; otherwise the method
        /// returns false and leaves the cell as it was.
        /// </summary>
        private bool UpdateCell(Cell cell, int i, int j)
        {
            double[] X = new double[4];
            double[] Y = new double[4];
            GridNode g1 = m_nodes[i, j];
            GridNode g2 = m_nodes[i, j + 1];
            GridNode g3 = m_nodes[i + 1, j + 1];
            GridNode g4 = m_nodes[i + 1, j];

            // belv and n0 sum the elevation and count the corner nodes that pass the checks;
            // unfilled slots of X and Y stay 0.
            var belv = 0.0;
            var n0 = 0;

            if (g1 != null && g1.IsValid && g1.Flag == 1)
            {
                X[0] = g1.X;
                Y[0] = g1.Y;
                belv += g1.Z;
                n0++;
            }
            if (g2 != null && g2.IsValid && g2.Flag == 1)
            {
                X[1] = g2.X;
                Y[1] = g2.Y;
                belv += g2.Z;
                n0++;
            }
            if (g3 != null && g3.IsValid && g3.Flag == 1)
            {
                X[2] = g3.X;
                Y[2] = g3.Y;
                belv += g3.Z;
                n0++;
            }
            if (g4 != null && g4.IsValid && g4.Flag == 1)
            {
                X[3] = g4.X;
                Y[3] = g4.Y;
                belv += g4.Z;
                n0++;
            }

            // n0 > 3 means all four corners were found, so no zero placeholders reach the cell.
            if (n0 > 3)
            {
                var sx = 0.0;
                var sy = 0.0;
                double[] x = new double[4];
                double[] y = new double[4];
                for (int i1 = 0; i1 < 4; i1++)
                {
                    x[i1] = X[i1];
                    y[i1] = Y[i1];
                    sx += x[i1];
                    sy += y[i1];
                }
                for (int i1 = 0; i1 < 4; i1++)
                {
                    cell.Nodes[i1] = (x[i1], y[i1]);
                }
                // The center is the plain mean of the corners and BELV the mean node elevation.
                // ComputeDXDY and ComputeNodes then run on the updated cell, and ComputeNodes is
                // passed whether ISWGS84 is 1.
                cell.Xc = sx / 4;
                cell.Yc = sy / 4;
                cell.BELV = (float)(belv / 4);
                cell.ComputeDXDY();
                cell.ComputeNodes(ISWGS84 == 1);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Pushes node positions back into each cell found on its first node. A cell with any
        /// corner node missing, invalid or unflagged is skipped without notice, because
        /// UpdateCell's result is not checked.
        /// </summary>
        public void UpdateCornersFromGridNodes()
        {
            if (m_cells == null)
                return;

            // The loops stop one short of the node counts because each cell reads the nodes to its
            // right and above.
            for (int i = 0; i < m_NX - 1; i++)
            {
                for (int j = 0; j < m_NY - 1; j++)
                {
                    // Only a node that records a cell is used: the first corner of a model cell,
                    // or of a cell created in WriteToFileEFDC.
                    if (m_nodes[i, j] != null && m_nodes[i, j].IsValid && m_nodes[i, j].Flag == 1 && m_nodes[i, j].Cell != null)
                    {
                        var cell = m_nodes[i, j].Cell;
                        UpdateCell(cell, i, j);
                    }
                }
            }
        }

        #region    Context Menu

        /// <summary>
        /// Rebuilds the nodes from stored corners, then redraws and raises the change event; the
        /// next handler does the same from cell sizes and orientation.
        /// </summary>
        private void GetGridNodesFromCellCorners(object sender, EventArgs e)
        {
            GetGridCellNodes(true);
            ReDraw();
            OnPropertiesChanged(sender, e);
        }

        private void GetGridNodesFromCellDimensions(object sender, EventArgs e)
        {
            GetGridCellNodes(false);
            ReDraw();
            OnPropertiesChanged(sender, e);
        }

        /// <summary>
        /// Writes nodes back into cells but neither redraws nor raises the change event.
        /// </summary>
        private void UpdateModelFromGridNodes(object sender, EventArgs e)
        {
            UpdateCornersFromGridNodes();
        }

        /// <summary>
        /// Each submenu item carries its position in its list as Tag, for the shared click handlers
        /// to read.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            var parm = new string[7] { "None", "Orthogonal Deviation", "Cell Aspect Ratio", "Cell Area", "Cell DX", "Cell DY", "Bottom Elevation" };
            var arrows = new string[5] { "None", "Cell L Index", "Cell I,J Indices", "Node I,J Indices", "Bottom Elevation" };
            m_menu.Items.Clear();

            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            ToolStripMenuItem item;
            var showParParm = new ToolStripMenuItem("Show Properties");

            for (int i = 0; i < parm.Length; i++)
            {
                item = new ToolStripMenuItem(parm[i], null, gridProperties_Click) { Tag = i };
                showParParm.DropDownItems.Add(item);
            }
            m_menu.Items.Add(showParParm);

            var showLabels = new ToolStripMenuItem("Show Labels");
            for (int i = 0; i < arrows.Length; i++)
            {
                item = new ToolStripMenuItem(arrows[i], null, gridLabels_Click) { Tag = i };
                showLabels.DropDownItems.Add(item);
            }
            m_menu.Items.Add(showLabels);

            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add("-");
            // The three grid-rebuild items appear only when a model is present; without one,
            // GetGridCellNodes has no cells to work on.
            if (m_model != null)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Get grid nodes from cell corners", null, GetGridNodesFromCellCorners));
                m_menu.Items.Add(new ToolStripMenuItem("Get grid nodes from cell sizes", null, GetGridNodesFromCellDimensions));
                m_menu.Items.Add(new ToolStripMenuItem("Update EFDC+ grid from grid nodes", null, UpdateModelFromGridNodes));
            }

            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Export To...", null, ExportGrid));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }
        #endregion

        /// <summary>
        /// Works on the file-read map. Cells without corners get corners from ComputeNodes and are
        /// then passed to AutoRotate. The loop also takes the x and y range of all corners and the
        /// BELV range as this layer's bounds. With an empty map the bounds keep their starting
        /// extremes.
        /// </summary>
        public void CheckCorners(bool isGeographic)
        {
            double xmin = double.MaxValue,
                xmax = double.MinValue,
                ymin = double.MaxValue,
                ymax = double.MinValue,
                zmin = double.MaxValue,
                zmax = double.MinValue;

            foreach (var kp in m_map)
            {
                var cell = kp.Value;
                // A cell counts as lacking corners when Nodes is null or empty, or when corners 0
                // and 1 both sit at (0, 0). Testing two corners means a single corner at the
                // origin does not trigger it.
                if (cell.Nodes == null || cell.Nodes.Length == 0 || (cell.Nodes[0].Item1 == 0 && cell.Nodes[0].Item2 == 0 && cell.Nodes[1].Item1 == 0 && cell.Nodes[1].Item2 == 0))
                {
                    var XY = cell.ComputeNodes(true);
                    for (int i = 0; i < 4; i++)
                    {
                        cell.Nodes[i] = (XY[0][i], XY[1][i]);
                    }
                    cell.AutoRotate(isGeographic, false);
                }

                for (int i = 0; i < 4; i++)
                {
                    if (xmin > cell.Nodes[i].Item1)
                        xmin = cell.Nodes[i].Item1;
                    if (xmax < cell.Nodes[i].Item1)
                        xmax = cell.Nodes[i].Item1;

                    if (ymin > cell.Nodes[i].Item2)
                        ymin = cell.Nodes[i].Item2;
                    if (ymax < cell.Nodes[i].Item2)
                        ymax = cell.Nodes[i].Item2;
                }
                if (zmin > cell.BELV)
                    zmin = cell.BELV;
                if (zmax < cell.BELV)
                    zmax = cell.BELV;
            }
            m_bounds.Min.Assign(xmin, ymin, zmin);
            m_bounds.Max.Assign(xmax, ymax, zmax);
        }

        /// <summary>
        /// Fills each file-read cell's eight neighbors in the order (col−1,row−1), (col−1,row),
        /// (col−1,row+1), (col,row+1), (col+1,row+1), (col+1,row), (col+1,row−1), (col,row−1), a
        /// full turn around the cell. A neighbor that is absent is stored as null.
        /// </summary>
        public void CheckNeighbors()
        {
            foreach (var kp in m_map)
            {
                var cell = kp.Value;
                cell.Neighbors = new Cell[8];
                cell.Neighbors[0] = GetCell(cell.Col - 1, cell.Row - 1);
                cell.Neighbors[1] = GetCell(cell.Col - 1, cell.Row);
                cell.Neighbors[2] = GetCell(cell.Col - 1, cell.Row + 1);
                cell.Neighbors[3] = GetCell(cell.Col, cell.Row + 1);
                cell.Neighbors[4] = GetCell(cell.Col + 1, cell.Row + 1);
                cell.Neighbors[5] = GetCell(cell.Col + 1, cell.Row);
                cell.Neighbors[6] = GetCell(cell.Col + 1, cell.Row - 1);
                cell.Neighbors[7] = GetCell(cell.Col, cell.Row - 1);
            }
        }


        /// <summary>
        /// Searches only the file-read map, not the model cells; returns null when the indices are
        /// absent.
        /// </summary>
        public Cell GetCell(int col, int row)
        {
            var ind = new Tuple<int, int>(col, row);
            if (!m_map.ContainsKey(ind))
                return null;
            return m_map[ind];
        }

        /// <summary>
        /// Fills grd with nodes for the file-read cells of block blkId, over the index window
        /// i1..i2 by j1..j2. Every included cell must have its column in i1..i2 and its row in
        /// j1..j2, or the node indexing below falls outside grd.Nodes.
        /// </summary>
        public void GetGrid(CurvilinearGrid grd, int blkId, int i1, int j1, int i2, int j2)
        {
            var xmin = double.MaxValue;
            var xmax = double.MinValue;
            var ymin = double.MaxValue;
            var ymax = double.MinValue;
            var zmin = double.MaxValue;
            var zmax = double.MinValue;
            var NX = i2 - i1 + 2;
            var NY = j2 - j1 + 2;
            // NX and NY are one more than the cell span, as in GetGridCellNodes.
            grd.SetGridSize(NX, NY, false);

            for (int i = 0; i < NX; i++)
                for (int j = 0; j < NY; j++)
                {
                    grd.Nodes[i, j] = new GridNode(grd);
                    grd.Nodes[i, j].I = i + 1;
                    grd.Nodes[i, j].J = j + 1;
                    grd.Nodes[i, j].X = 0;
                    grd.Nodes[i, j].Y = 0;
                    grd.Nodes[i, j].Z = 0;
                }

            var ncells = new byte[NX, NY];
            Array.Clear(ncells, 0, NX * NY);
            foreach (var kp in m_map)
            {
                var cell = kp.Value;
                // A blkId of 0 or below takes every map cell; otherwise only cells whose Block
                // matches are taken.
                if (blkId <= 0 || cell.Block == blkId)
                {
                    var cr = cell.Row - j1;
                    var cc = cell.Col - i1;
                    // Same corner-to-node layout as GetGridCellNodes, with the first node owning
                    // the cell.
                    var g = grd.Nodes[cc, cr];
                    g.Cell = cell;
                    g.Code = (byte)((cr < NX && cc < NY) ? 5 : 0);
                    g.X += cell.Nodes[0].Item1;
                    g.Y += cell.Nodes[0].Item2;
                    g.Z += cell.BELV;
                    ncells[cc, cr]++;

                    g = grd.Nodes[cc, cr + 1];
                    g.X += cell.Nodes[1].Item1;
                    g.Y += cell.Nodes[1].Item2;
                    g.Z += cell.BELV;
                    ncells[cc, cr + 1]++;

                    g = grd.Nodes[cc + 1, cr + 1];
                    g.X += cell.Nodes[2].Item1;
                    g.Y += cell.Nodes[2].Item2;
                    g.Z += cell.BELV;
                    ncells[cc + 1, cr + 1]++;

                    g = grd.Nodes[cc + 1, cr];
                    g.X += cell.Nodes[3].Item1;
                    g.Y += cell.Nodes[3].Item2;
                    g.Z += cell.BELV;
                    ncells[cc + 1, cr]++;
                }
            }
            // Unlike GetGridCellNodes, the corners are averaged first and only the mean is
            // transformed through _toGeo.
            double x, y, xg, yg;
            for (var i = 0; i < NX; i++)
            {
                for (var j = 0; j < NY; j++)
                {
                    var g = grd.Nodes[i, j];
                    if (ncells[i, j] > 0)
                    {
                        x = g.X / ncells[i, j];
                        y = g.Y / ncells[i, j];
                        g.Z = g.Z / ncells[i, j];
                        xg = x;
                        yg = y;
                        if (_toGeo != null)
                            (xg, yg) = EVRALIX.Cartography.Transform(_toGeo, x, y);
                        g.X = xg;
                        g.Y = yg;

                        // Active marks nodes that own a cell. Nodes reached only as another
                        // corner, such as those on the last row and column, stay inactive.
                        g.Flag = 1;
                        g.Active = g.Cell != null;
                        if (xmin > g.X)
                            xmin = g.X;
                        if (xmax < g.X)
                            xmax = g.X;

                        if (ymin > g.Y)
                            ymin = g.Y;
                        if (ymax < g.Y)
                            ymax = g.Y;
                        if (zmin > g.Z)
                            zmin = g.Z;
                        if (zmax < g.Z)
                            zmax = g.Z;
                    }
                    else
                    {
                        // Untouched nodes get a NaN position, Z 0 and Flag 0, so UpdateCell's Flag
                        // test rejects them.
                        g.X = Double.NaN;
                        g.Y = Double.NaN;
                        g.Z = 0;
                        g.Flag = 0;
                    }
                }
            }
            // Unlike GetGridCellNodes, this also sets the Z limits.
            grd.Bounds.SetLimX(xmin, xmax);
            grd.Bounds.SetLimY(ymin, ymax);
            grd.Bounds.SetLimZ(zmin, zmax);
        }

        /// <summary>
        /// With separateBlocks, each detected block becomes a new CurvilinearGrid. Otherwise the
        /// whole file-read grid is written into this layer, and this layer is the single item
        /// returned.
        /// </summary>
        public List<CurvilinearGrid> GetGrids(bool separateBlocks = true)
        {
            var grids = new List<CurvilinearGrid>();
            if (separateBlocks)
            {
                List<GridBlock> blocks = DetectGridBlocks();

                foreach (var blk in blocks)
                {
                    // I2 > I1 and J2 > J1 drop blocks that are only one column or one row wide.
                    if (blk.I2 > blk.I1 && blk.J2 > blk.J1)
                    {
                        CurvilinearGrid grd = new CurvilinearGrid();
                        GetGrid(grd, blk.ID, blk.I1, blk.J1, blk.I2, blk.J2);
                        grids.Add(grd);
                    }
                }
            } else
            {
                // Uses the range CheckIndices built while loading. While the fields are still at
                // their defaults, nothing is built and the list stays empty.
                if (maxCol > minCol && maxRow > minRow)
                {
                    GetGrid(this, 0, minCol, minRow, maxCol, maxRow);
                    grids.Add(this);

                }
            }
            return grids;
        }
        /// <summary>
        /// Only the directory of fileName is used, and the four inputs are read from it by fixed
        /// names; a missing file is skipped. cell.inp creates the cells and their codes. dxdy.inp
        /// and lxly.inp add sizes, depths, BELV, centers and orientation components, and
        /// corners.inp adds corners. CheckCorners then computes corners for any cell still lacking
        /// them.
        /// </summary>
        public void LoadEFDCGrid(string fileName, bool isGeographic)
        {
            // Resets the index range that CheckIndices grows during the reads.
            maxRow = 0;
            maxCol = 0;
            minRow = int.MaxValue;
            minCol = int.MaxValue;
            var path = Path.GetDirectoryName(fileName);
            ReadCellMap(Path.Combine(path, "cell.inp"));
            ReadDXDY(Path.Combine(path, "dxdy.inp"));
            ReadLXLY(Path.Combine(path, "lxly.inp"));
            ReadCorners(Path.Combine(path, "corners.inp"), isGeographic);
            CheckNeighbors();
            CheckCorners(isGeographic);
            // Builds this layer's own nodes from the map; the returned list is not kept.
            GetGrids(false);
        }

        /// <summary>
        /// Reads the cell map, where each line is a row number followed by one code character per
        /// column. Lines are first gathered per row, then turned into cells with the lowest row as
        /// row 1. Only characters that parse to 1 through 8 create cells.
        /// </summary>
        public void ReadCellMap(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            string str = "";
            Cell cell;
            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                System.Console.WriteLine(msg);
                return;
            }
            var rows = new List<string>();
            int maxcols = 0;
            int maxrows = 0;
            // FileShare.ReadWrite lets the file be read while another program has it open for
            // writing.
            using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine();
                    // Lines whose first character is in Utilities.Comments are skipped, as are
                    // lines with fewer than two fields.
                    if (!string.IsNullOrEmpty(str))
                        if (!EVRALIX.Common.Utilities.Comments.Contains(str[0]))
                        {
                            var arr = Regex.Split(str.Trim(), @"[\s,]+");
                            // Index r counts down from the highest row seen, so the first line
                            // should carry the top row and the rest descend. A row number seen
                            // again maps to an existing entry and its text is appended, which
                            // joins maps split into column blocks. Example: rows 12 and 11, then
                            // 12 again, give r = 0, 1, then 0, appended to row 12.
                            if (arr.Length > 1)
                            {
                                var r1 = EVRALIX.Common.Utilities.ParseInt(arr[0], 0);
                                if (maxrows < r1)
                                    maxrows = r1;
                                var r = maxrows - r1;
                                if (r < rows.Count)
                                    rows[r] += arr[1].Trim();
                                else
                                    rows.Add(arr[1].Trim());
                                if (maxcols < rows[r].Length)
                                    maxcols = rows[r].Length;
                            }
                        }
                }
            }

            // rows[maxrows − 1] holds the lowest row, which becomes row 1; character ic becomes
            // column ic + 1.
            for (int ir = 0; ir < maxrows; ir++)
            {
                int row = ir + 1;
                str = rows[maxrows - ir - 1];
                for (int ic = 0; ic < maxcols; ic++)
                {
                    int col = ic + 1;
                    int cl = EVRALIX.Common.Utilities.ParseInt(str.Substring(ic, 1), 0);
                    if (cl > 0 && cl < 9)
                    {
                        var tup = new Tuple<int, int>(col, row);
                        // An existing cell only has its code replaced; only new cells widen the
                        // index range through CheckIndices.
                        if (m_map.ContainsKey(tup))
                            cell = m_map[tup];
                        else
                        {
                            cell = new Cell() { Col = col, Row = row };
                            m_map.Add(tup, cell);
                            CheckIndices(col, row);
                        }
                        cell.Code = (byte)cl;
                    }
                }
            }
        }

        /// <summary>
        /// Each data line gives column, row, DX, DY, depth, BELV and roughness, with an optional
        /// eighth vegetation field. Lines with fewer than seven fields are ignored, and lines
        /// starting with C or * are comments.
        /// </summary>
        public void ReadDXDY(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            string str = "";
            Cell cell;
            using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine();
                    if (!string.IsNullOrEmpty(str) && !str.StartsWith("C") && !str.StartsWith("*"))
                    {
                        var arr = Regex.Split(str.Trim(), @"[\s,]+");
                        if (arr.Length >= 7)
                        {
                            var col = EVRALIX.Common.Utilities.ParseInt(arr[0], 0);
                            var row = EVRALIX.Common.Utilities.ParseInt(arr[1], 0);
                            var tup = new Tuple<int, int>(col, row);
                            if (m_map.ContainsKey(tup))
                                cell = m_map[tup];
                            else
                            {
                                // A line for a cell that cell.inp did not list still creates a
                                // cell, with no code assigned here.
                                cell = new Cell() { Col = col, Row = row };
                                m_map.Add(tup, cell);
                            }
                            // Each parse falls back to the cell's current value, so a field that
                            // fails to parse leaves the earlier value in place.
                            cell.DX = EVRALIX.Common.Utilities.ParseFltSafe(arr[2], cell.DX);
                            cell.DY = EVRALIX.Common.Utilities.ParseFltSafe(arr[3], cell.DY);
                            cell.Depth = EVRALIX.Common.Utilities.ParseFltSafe(arr[4], cell.Depth);
                            cell.BELV = EVRALIX.Common.Utilities.ParseFltSafe(arr[5], cell.BELV);
                            cell.Rough = EVRALIX.Common.Utilities.ParseFltSafe(arr[6], cell.Rough);
                            // Any line with an eighth field marks the whole layer as having
                            // vegetation.
                            if (arr.Length > 7)
                            {
                                HasVegetation = true;
                                cell.Veg = EVRALIX.Common.Utilities.ParseInt(arr[7], cell.Veg);
                            }
                            CheckIndices(col, row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each data line gives column, row, the center Xc and Yc, and the components CUE, CVE, CUN
        /// and CVN that GetGridCellNodes turns into the cell's orientation angle. A line needs at
        /// least nine fields, though only the first eight are read.
        /// </summary>
        public void ReadLXLY(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            string str = "";
            Cell cell;
            using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine();
                    if (!string.IsNullOrEmpty(str) && !str.StartsWith("C") && !str.StartsWith("*"))
                    {
                        var arr = Regex.Split(str.Trim(), @"[\s,]+");
                        if (arr.Length >= 9)
                        {
                            var col = EVRALIX.Common.Utilities.ParseInt(arr[0], 0);
                            var row = EVRALIX.Common.Utilities.ParseInt(arr[1], 0);
                            var tup = new Tuple<int, int>(col, row);
                            if (m_map.ContainsKey(tup))
                                cell = m_map[tup];
                            else
                            {
                                cell = new Cell() { Col = col, Row = row };
                                m_map.Add(tup, cell);
                            }
                            cell.Xc = EVRALIX.Common.Utilities.ParseDblSafe(arr[2], cell.Xc);
                            cell.Yc = EVRALIX.Common.Utilities.ParseDblSafe(arr[3], cell.Yc);
                            cell.CUE = EVRALIX.Common.Utilities.ParseFltSafe(arr[4], cell.CUE);
                            cell.CVE = EVRALIX.Common.Utilities.ParseFltSafe(arr[5], cell.CVE);
                            cell.CUN = EVRALIX.Common.Utilities.ParseFltSafe(arr[6], cell.CUN);
                            cell.CVN = EVRALIX.Common.Utilities.ParseFltSafe(arr[7], cell.CVN);
                            CheckIndices(col, row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without corners.inp, corners are computed with ComputeNodes for cells that lack them,
        /// and the method returns without touching the bounds. Otherwise each line with at least
        /// ten fields sets one cell's four corners, and the bounds grow to cover them. Only lines
        /// starting with * count as comments here.
        /// </summary>
        public void ReadCorners(string fileName, bool isGeographic)
        {
            Cell cell;
            string str = "";
            var XY = new double[2][];
            double xmin = double.MaxValue,
                xmax = double.MinValue,
                ymin = double.MaxValue,
                ymax = double.MinValue,
                zmin = double.MaxValue,
                zmax = double.MinValue;

            if (!File.Exists(fileName))
            {
                foreach (var kp in m_map)
                {
                    cell = kp.Value;
                    if (cell.Nodes == null || cell.Nodes.Length == 0 || (cell.Nodes[0].Item1 == 0 && cell.Nodes[0].Item2 == 0 && cell.Nodes[1].Item1 == 0 && cell.Nodes[1].Item2 == 0))
                    {
                        // The same missing-corner test as CheckCorners, but here ComputeNodes gets
                        // the caller's isGeographic.
                        XY = cell.ComputeNodes(isGeographic);
                        for (int i = 0; i < 4; i++)
                        {
                            cell.Nodes[i] = (XY[0][i], XY[1][i]);
                        }
                        cell.AutoRotate(isGeographic, false);
                    }
                }
                return;
            }

            using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine();
                    if (!string.IsNullOrEmpty(str) && !str.StartsWith("*"))
                    {
                        var arr = Regex.Split(str.Trim(), @"[\s,]+");
                        if (arr.Length >= 10)
                        {
                            var col = EVRALIX.Common.Utilities.ParseInt(arr[0], 0);
                            var row = EVRALIX.Common.Utilities.ParseInt(arr[1], 0);
                            var tup = new Tuple<int, int>(col, row);
                            if (m_map.ContainsKey(tup))
                                cell = m_map[tup];
                            else
                            {
                                cell = new Cell() { Col = col, Row = row };
                                m_map.Add(tup, cell);
                            }
                            // After column and row, the fields alternate x and y per corner: arr[2
                            // + i + j*2] is x (i = 0) or y (i = 1) of corner j, so corner 2 takes
                            // arr[6] and arr[7]. The fallback comes from a freshly made array, so
                            // a value that fails to parse becomes 0.
                            for (int i = 0; i < 2; i++)
                            {
                                XY[i] = new double[4];
                                for (int j = 0; j < 4; j++)
                                    XY[i][j] = EVRALIX.Common.Utilities.ParseDblSafe(arr[2 + i + j * 2], XY[i][j]);
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                cell.Nodes[i] = (XY[0][i], XY[1][i]);
                            }
                            CheckIndices(col, row);
                            for (int i = 0; i < 4; i++)
                            {
                                if (xmin > cell.Nodes[i].Item1)
                                    xmin = cell.Nodes[i].Item1;
                                if (xmax < cell.Nodes[i].Item1)
                                    xmax = cell.Nodes[i].Item1;

                                if (ymin > cell.Nodes[i].Item2)
                                    ymin = cell.Nodes[i].Item2;
                                if (ymax < cell.Nodes[i].Item2)
                                    ymax = cell.Nodes[i].Item2;
                            }


                            // BELV here comes from ReadDXDY when it ran earlier, as LoadEFDCGrid
                            // orders it.
                            if (zmin > cell.BELV)
                                zmin = cell.BELV;
                            if (zmax < cell.BELV)
                                zmax = cell.BELV;

                        }
                    }
                }
                // In LoadEFDCGrid these bounds are later replaced by CheckCorners.
                m_bounds.Min.Assign(xmin, ymin, zmin);
                m_bounds.Max.Assign(xmax, ymax, zmax);
            }
        }

        /// <summary>
        /// Widens the file-read index range to include (col, row).
        /// </summary>
        private void CheckIndices(int col, int row)
        {
            if (maxRow < row)
                maxRow = row;
            if (minRow > row)
                minRow = row;

            if (maxCol < col)
                maxCol = col;
            if (minCol > col)
                minCol = col;
        }

        /// <summary>
        /// Only a layer with no model and an empty map builds a new cell map from its nodes. It then
        /// writes cell.inp before the base class writes the remaining files. In every case the cell
        /// corners are first updated from the nodes.
        /// </summary>
        public override void WriteToFileEFDC(string fileName, CoordinateSystem coordSys)
        {
            if (m_model == null && m_map.Count == 0)
            {
                // Adds two spare slots on each side, so the border marking below can look two
                // cells out without leaving the array.
                var NX = m_NX + 4;
                var NY = m_NY + 4;
                var map = new byte[NX, NY];
                Array.Clear(map, 0, NX * NY);

                // Each valid, flagged node without a cell becomes a cell with code 5; its column
                // and row are offset by 3 and its map slot by 2. UpdateCell fills its corners only
                // when all four corner nodes are usable, but the map slot is marked either way.
                for (int i = 0; i < m_NX - 1; i++)
                {
                    for (int j = 0; j < m_NY - 1; j++)
                    {
                        var node = m_nodes[i, j];
                        // node.Cell == null keeps a node that already owns a cell from getting a
                        // second one.
                        if (node != null && node.IsValid && node.Flag == 1 && node.Cell == null)
                        {
                            var cell = new Cell();
                            cell.Col = i + 3;
                            cell.Row = j + 3;
                            cell.Code = 5;
                            node.Cell = cell;
                            UpdateCell(cell, i, j);
                            map[i + 2, j + 2] = (byte)cell.Code;
                        }
                    }
                }

                // Marks unused slots around each code-5 cell with code 9: all eight neighbors and
                // some slots two cells away. A slot already holding a code is never overwritten.
                for (int i = 0; i < m_NX - 1; i++)
                {
                    int ii = i + 2;
                    for (int j = 0; j < m_NY - 1; j++)
                    {
                        int jj = j + 2;
                        if (map[ii, jj] == 5)
                        {
                            if (ii > 0 && map[ii - 1, jj] == 0)
                                map[ii - 1, jj] = 9;
                            if (jj > 0 && map[ii, jj - 1] == 0)
                                map[ii, jj - 1] = 9;
                            if (ii + 1 < NX && map[ii + 1, jj] == 0)
                                map[ii + 1, jj] = 9;
                            if (jj + 1 < NY && map[ii, jj + 1] == 0)
                                map[ii, jj + 1] = 9;
                            if (ii > 0 && jj > 0 && map[ii - 1, jj - 1] == 0)
                                map[ii - 1, jj - 1] = 9;
                            if (ii > 0 && jj + 1 < m_NY && map[ii - 1, jj + 1] == 0)
                                map[ii - 1, jj + 1] = 9;
                            if (ii + 1 < NX && jj > 0 && map[ii + 1, jj - 1] == 0)
                                map[ii + 1, jj - 1] = 9;
                            if (ii + 1 < NX && jj + 1 < NY && map[ii + 1, jj + 1] == 0)
                                map[ii + 1, jj + 1] = 9;
                            if (ii > 1 && map[ii - 2, jj] == 0)
                                map[ii - 2, jj] = 9;
                            if (jj > 1 && map[ii, jj - 2] == 0)
                                map[ii, jj - 2] = 9;
                            if (ii + 2 < NX && map[ii + 2, jj] == 0)
                                map[ii + 2, jj] = 9;
                            if (jj + 2 < NY && map[ii, jj + 2] == 0)
                                map[ii, jj + 2] = 9;
                            if (ii > 1 && jj > 1 && map[ii - 2, jj - 2] == 0)
                                map[ii - 2, jj - 2] = 9;
                            if (ii > 1 && jj + 2 < NY && map[ii - 2, jj + 2] == 0)
                                map[ii - 2, jj + 2] = 9;
                            if (ii + 2 < NX && jj > 1 && map[ii + 2, jj - 2] == 0)
                                map[ii + 2, jj - 2] = 9;
                        }

                    }
                }
                // The header ends with a column ruler: a label every ten columns, then repeated
                // digits. Example: NX = 23 writes the labels 1 and 2 right-aligned in
                // ten-character fields, then 1234567890 twice and 123.
                string alfa = "1234567890";
                string path = Path.GetDirectoryName(fileName);
                using (var sw = new StreamWriter(Path.Combine(path, "cell.inp")))
                {
                    sw.WriteLine("C CELL.INP - CELL MAP, {0} COLUMNS AND {1} ROWS", NX, NY);
                    sw.WriteLine("C Project: ");
                    sw.Write("C    ");
                    for (int k = 0; k < NX / 10; k++)
                        sw.Write(" {0,9:D}", k + 1);
                    sw.WriteLine();
                    sw.Write("C    ");
                    for (int k = 0; k < NX / 10; k++)
                        sw.Write(alfa);
                    sw.WriteLine(alfa.Substring(0, NX % 10));
                    // Writes the map in column blocks of 640, each block listing rows from NY − 1
                    // down to 1 with a four-wide row label; row index 0 is not written. Because
                    // ReadCellMap appends text for a repeated row, the blocks join again when read
                    // back. Example: NX = 1000 gives blocks 0–639 and 640–999.
                    for (int kk = 0; kk < NX; kk += 640)
                    {
                        int k1 = kk;
                        int k2 = kk + 640 - 1;
                        if (k2 > NX - 1) k2 = NX - 1;
                        for (int j = NY - 1; j > 0; j--)
                        {
                            sw.Write("{0,4:D} ", j);
                            for (int i = k1; i <= k2; i++)
                                sw.Write("{0}", map[i, j]);
                            sw.WriteLine();
                        }
                    }
                }
            }
            // Runs in every case, so cells carry the current node positions before the base writer
            // runs.
            UpdateCornersFromGridNodes();
            base.WriteToFileEFDC(fileName, coordSys);
        }

        /// <summary>
        /// The cell count comes from the model's cells if there are any, otherwise from the
        /// file-read map. Only when neither has cells are the nodes with codes 1 to 8 counted.
        /// </summary>
        public override string GetInfo()
        {
            int n = 0;
            if (m_cells != null)
            {
                n = m_cells.Count;
            }
            else
            {
                if (m_map.Count > 0)
                    n = m_map.Count;
                else
                {

                    // m_nodes is a two-dimensional array, and Cast flattens it for LINQ.
                    var nodes = m_nodes.Cast<GridNode>().Where(n => n != null && n.Code > 0 && n.Code < 9);
                    n = nodes.Count();
                }
            }
            return $"EFDC+ Grid:\nNumber of cells: {n}\nDimensions: {m_NX} × {m_NY}";
        }
    }
}
