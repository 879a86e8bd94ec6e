/*
 * Draws and edits the links between grid cells that the model keeps in its Grid.NS (north-south)
 * and Grid.EW (east-west) connector lists. Draw renders each link as a line between the two cell
 * centres, cached in a display list when not animating, and adds end symbols when the layer is
 * labeled. A single link is added in two calls: AddConnectorN or AddConnectorE stores a pending
 * first cell in NCell or ECell, and AddConnectorNS or AddConnectorEW completes it from a picked
 * point. Group adds use the cells stored by Add2ListCells, split them by free side and pair them
 * with ConnectTwoSides or ConnectFromOneSide under ConnOpt. Removal clears the neighbour
 * references on both cells before dropping connectors, and the pens and symbol flag go through the
 * ini read and write methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds no connector data of its own: every query and edit reads or changes the lists and
    /// cells of m_model.Grid, so changes are seen by anything else sharing that model.
    /// </summary>
    public class ConnectionLayer : EFDC_Layer
    {
        /// <summary>
        /// Passed with m_offset to Cell.Center for every line end and symbol drawn, so both values
        /// decide where the connector ends sit.
        /// </summary>
        protected bool m_isBottom;
        protected bool m_ShowSymbol = true;
        protected float m_offset = 0.1f;
        /// <summary>
        /// Colour and width of the north-south lines and symbols; its DashStyle also gates the
        /// drawing of both line sets in Draw.
        /// </summary>
        public Pen StyleNS = new Pen(Color.Blue, 1.5f);
        public Pen StyleEW = new Pen(Color.Green, 1.5f);

        /// <summary>
        /// Persisted under the IsVisibleSymb key by WriteIniFile and ReadIniFile.
        /// </summary>
        public bool ShowSymbol
        {
            get { return m_ShowSymbol; }
            set { m_ShowSymbol = value; }
        }
        #region Connector

        /// <summary>
        /// First cell of a pending north-south pick: set by AddConnectorN and cleared by
        /// AddConnectorNS once a new connector has been added.
        /// </summary>
        public Cell NCell;
        /// <summary>
        /// East-west counterpart of NCell, set by AddConnectorE and cleared by AddConnectorEW after
        /// a successful add.
        /// </summary>
        public Cell ECell;

        /// <summary>
        /// Filled by Add2ListCells; AddGroupNS and AddGroupEW read it, so Add2ListCells has to run
        /// before either of them.
        /// </summary>
        private List<Cell> ListCells;
        /// <summary>
        /// ConnectTwoSides runs its elevation search for any value above 0, while
        /// ConnectFromOneSide picks a cell only for exactly 0, 1 or 2.
        /// </summary>
        public int ConnOpt;//0 - Nearest, 1 - shallow, 2 - deep
        public int FindCells = 2;
        #endregion

        /// <summary>
        /// Both constructors build the context menu and mark the layer as a Connection layer.
        /// </summary>
        public ConnectionLayer(int id)
            : base(id)
        {
            InitContexMenu();
            m_type = LayerType.Connection;
        }

        public ConnectionLayer(int id, Model model)
            : base(id, model)
        {
            InitContexMenu();
            m_type = LayerType.Connection;
            ID = id;
        }

        /// <summary>
        /// Opens the options dialog modally, centred on the manager's parent, and refreshes the
        /// manager's data when it closes, whatever the dialog result.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmConnectorOptions options = new frmConnectorOptions(this);
            Utilities.SetControlCenter(Manager.Parent, options);
            options.ShowDialog(Manager.Parent);
            m_manager.RefreshData(null);
        }

        #region Render
        /// <summary>
        /// Hit test: returns the first connector that has either cell containing the point's X and
        /// Y, or null. Z is ignored. East-west connectors are checked first, so a cell used by both
        /// kinds returns its east-west connector.
        /// </summary>
        public object GetLineAt(Point3D pt, float tolerance)
        {
            // Check E-W Connections
            foreach (EastWestConnector item in m_model.Grid.EW)
            {
                if (item.East.Contains(pt.X, pt.Y) || item.West.Contains(pt.X, pt.Y))
                {
                    return item;
                }
            }

            //Check N-S Connections
            foreach (NorthSouthConnector item in m_model.Grid.NS)
            {
                if (item.North.Contains(pt.X, pt.Y) || item.South.Contains(pt.X, pt.Y))
                {
                    return item;
                }
            }

            return null;
        }

        public override void Draw(Viewer viewer)
        {
            if (!m_visible) return;
            base.UpdateTransformations(viewer);

            // The lines are built only while no display list exists; once m_gl_id is set, later
            // calls skip straight to the symbols and CallDisplayList.
            if (m_gl_id <= 0)
            {
                int id = 0;
                // While animating no display list is opened, so the GL line calls run immediately
                // on every frame.
                if (!viewer.IsAnimate)
                {
                    BeginDisplayList();
                }

                #region OBSTRUCTION
                // When StyleNS uses a Custom dash style, neither the north-south nor the east-west
                // lines are drawn.
                if (StyleNS.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom)
                {
                    // North - South Line
                    GL.LineWidth(StyleNS.Width);
                    GL.Color3(StyleNS.Color);
                    // Blending stays on for both line passes so pen alpha applies, and it is
                    // switched off again after the east-west pass.
                    GL.Enable(EnableCap.Blend);
                    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                    Viewer.SetLineStyle(StyleNS);
                    // GL Lines takes its vertices in pairs, so each connector must add exactly two
                    // vertices here.
                    GL.Begin(PrimitiveType.Lines);
                    foreach (NorthSouthConnector conn in m_model.Grid.NS)
                    {
                        Cell north = conn.North;
                        Cell south = conn.South;

                        // Both ends use the same bottom flag and offset, so every line is drawn
                        // between points computed the same way.
                        Point3D pt1 = north.Center(m_isBottom, m_offset);
                        Point3D pt2 = south.Center(m_isBottom, m_offset);

                        viewer.Vertex(pt1, _toViewer);
                        viewer.Vertex(pt2, _toViewer);
                    }
                    GL.End();

                    //// West - East Line
                    GL.LineWidth(StyleEW.Width);
                    Viewer.SetLineStyle(StyleEW);
                    GL.Color3(StyleEW.Color);
                    GL.Begin(PrimitiveType.Lines);
                    foreach (EastWestConnector conn in m_model.Grid.EW)
                    {
                        Cell east = conn.East;
                        Cell west = conn.West;

                        Point3D pt1 = east.Center(m_isBottom, m_offset);
                        Point3D pt2 = west.Center(m_isBottom, m_offset);

                        viewer.Vertex(pt1, _toViewer);
                        viewer.Vertex(pt2, _toViewer);
                    }
                    GL.End();
                    GL.Disable(EnableCap.Blend);
                }
                #endregion
                if (!viewer.IsAnimate)
                {
                    EndDisplayList();
                }
            }

            // Resets the width left by the line passes before any symbols are drawn.
            GL.LineWidth(1.0f);
            // Symbols are drawn outside the display list on every call and sized from each cell's
            // on-screen radius, so they follow the zoom. A cell whose Radius returns 4 gets a
            // symbol of size 2.
            if (IsLabeled)
            {
                GL.Color3(StyleNS.Color);
                SolidBrush brush = new SolidBrush(StyleNS.Color);
                foreach (NorthSouthConnector conn in m_model.Grid.NS)
                {
                    Cell north = conn.North;
                    Cell south = conn.South;

                    Point3D center1 = north.Center(m_isBottom, m_offset);
                    Point3D center2 = south.Center(m_isBottom, m_offset);
                    // North end gets a downward triangle and south end an upward one; all four
                    // Symbol properties are set before each draw because the same Symbol object is
                    // shared.
                    Symbol.Size = 0.5f * (float)north.Radius(viewer);
                    Symbol.Style = SymbolStyle.TriangleDown;
                    Symbol.FillColor = StyleNS.Color;
                    Symbol.Outline = StyleNS;
                    Symbol.DrawOpenGL(viewer, _toViewer, center1);

                    Symbol.Size = 0.5f * (float)south.Radius(viewer);
                    Symbol.Style = SymbolStyle.TriangleUp;
                    Symbol.Outline = StyleNS;
                    Symbol.FillColor = StyleNS.Color;
                    Symbol.DrawOpenGL(viewer, _toViewer, center2);
                }

                GL.Color3(StyleEW.Color);
                brush = new SolidBrush(StyleEW.Color);
                foreach (EastWestConnector conn in m_model.Grid.EW)
                {
                    Cell east = conn.East;
                    Cell west = conn.West;

                    Point3D center1 = east.Center(m_isBottom, m_offset);
                    Point3D center2 = west.Center(m_isBottom, m_offset);
                    // East end gets a left triangle and west end a right one, drawn with the
                    // east-west pen.
                    Symbol.Size = 0.5f * (float)east.Radius(viewer);
                    Symbol.Style = SymbolStyle.TriangleLeft;
                    Symbol.FillColor = StyleEW.Color;
                    Symbol.Outline = StyleEW;
                    Symbol.DrawOpenGL(viewer, _toViewer, center1);

                    Symbol.Size = 0.5f * (float)west.Radius(viewer);
                    Symbol.Outline = StyleEW;
                    Symbol.Style = SymbolStyle.TriangleRight;
                    Symbol.FillColor = StyleEW.Color;
                    Symbol.DrawOpenGL(viewer, _toViewer, center2);
                }
            }

            // Replays the cached connector lines after the symbols have been drawn.
            CallDisplayList();
        }

        /// <summary>
        /// Draws the same way as the 2D view; selectionMode is not passed on.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            Draw(viewer);
        }
        #endregion

        /// <summary>
        /// Returns a Cell, not the connector: the end of the first north-south connector whose
        /// column and row match, or null.
        /// </summary>
        public object GetConnectorNS(int col, int row)
        {
            foreach (NorthSouthConnector item in m_model.Grid.NS)
            {
                if (item.North.Col == col && item.North.Row == row)
                    return item.North;
                if (item.South.Col == col && item.South.Row == row)
                    return item.South;
            }
            return null;
        }

        /// <summary>
        /// East-west version of GetConnectorNS, returning the matching end Cell or null.
        /// </summary>
        public object GetConnectorEW(int col, int row)
        {
            foreach (EastWestConnector item in m_model.Grid.EW)
            {
                if (item.East.Col == col && item.East.Row == row)
                    return item.East;
                if (item.West.Col == col && item.West.Row == row)
                    return item.West;
            }
            return null;
        }

        /// <summary>
        /// Removes only the first north-south connector touching the cell. Both cells lose their
        /// references to each other first, so the cells never point at a neighbour whose connector
        /// is gone.
        /// </summary>
        public void RemoveCellNS(int col, int row)
        {
            NorthSouthConnector temp = null;
            foreach (NorthSouthConnector item in m_model.Grid.NS)
            {
                if (item.North.Col == col && item.North.Row == row
                    || item.South.Col == col && item.South.Row == row)
                {
                    item.South.North = null;
                    item.North.South = null;
                    temp = item;
                    break;
                }
            }

            // The connector is removed after the loop because removing it during the foreach would
            // throw InvalidOperationException.
            if (temp != null)
            {
                m_model.Grid.NS.Remove(temp);
            }
        }

        /// <summary>
        /// East-west version of RemoveCellNS: unlinks both cells, then removes the first matching
        /// connector after the loop.
        /// </summary>
        public void RemoveCellEW(int col, int row)
        {
            EastWestConnector temp = null;
            foreach (EastWestConnector item in m_model.Grid.EW)
            {
                if (item.East.Col == col && item.East.Row == row
                    || item.West.Col == col && item.West.Row == row)
                {
                    item.West.East = null;
                    item.East.West = null;
                    temp = item;
                    break;
                }
            }

            if (temp != null)
            {
                m_model.Grid.EW.Remove(temp);
            }
        }

        /// <summary>
        /// Asks the user for confirmation, then unlinks every east-west pair before clearing the
        /// whole list; answering No leaves the model unchanged.
        /// </summary>
        public void RemoveGroupEW()
        {
            if (DialogService.Show("Are you sure to delete all E-W cell connections?", "Remove Connection", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (EastWestConnector item in m_model.Grid.EW)
                {
                    item.West.East = null;
                    item.East.West = null;
                }

                m_model.Grid.EW.Clear();
            }
        }

        /// <summary>
        /// Asks the user for confirmation, then unlinks every north-south pair before clearing the
        /// whole list.
        /// </summary>
        public void RemoveGroupNS()
        {
            if (DialogService.Show("Are you sure to delete all N-S cell connections?", "Remove Connection", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (NorthSouthConnector item in m_model.Grid.NS)
                {
                    item.South.North = null;
                    item.North.South = null;
                }

                m_model.Grid.NS.Clear();
            }
        }

        /// <summary>
        /// After confirmation, removes every east-west connector touching any listed cell, matching
        /// on column and row. Connectors are collected first because the list cannot change while
        /// it is enumerated. A connector touching two listed cells is collected twice, and its
        /// second Remove finds nothing and returns false.
        /// </summary>
        public void RemoveSelectedEWs(List<Cell> cells)
        {
            if (DialogService.Show("Are you sure to delete the selected E-W connections?", "Delete E-W Connections", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                List<EastWestConnector> temp = new List<EastWestConnector>();
                foreach (Cell cell in cells)
                {
                    foreach (EastWestConnector item in m_model.Grid.EW)
                    {
                        if (item.East.Col == cell.Col && item.East.Row == cell.Row
                            || item.West.Col == cell.Col && item.West.Row == cell.Row)
                        {
                            item.West.East = null;
                            item.East.West = null;
                            temp.Add(item);
                        }
                    }
                }

                foreach (EastWestConnector item in temp)
                {
                    m_model.Grid.EW.Remove(item);
                }
            }
        }

        /// <summary>
        /// North-south version of RemoveSelectedEWs, with the same confirmation and
        /// collect-then-remove order.
        /// </summary>
        public void RemoveSelectedNSs(List<Cell> cells)
        {
            if (DialogService.Show("Are you sure to delete the selected N-S connections?", "Delete N-S Connections", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                List<NorthSouthConnector> temp = new List<NorthSouthConnector>();
                foreach (Cell cell in cells)
                {
                    foreach (NorthSouthConnector item in m_model.Grid.NS)
                    {
                        if (item.North.Col == cell.Col && item.North.Row == cell.Row
                            || item.South.Col == cell.Col && item.South.Row == cell.Row)
                        {
                            item.South.North = null;
                            item.North.South = null;
                            temp.Add(item);
                        }
                    }
                }

                foreach (var item in temp)
                {
                    m_model.Grid.NS.Remove(item);
                }
            }
        }

        /// <summary>
        /// Linear scan returning the first grid cell whose area contains the point's X and Y, or
        /// null.
        /// </summary>
        private Cell Pt2Cell(Point3D pt)
        {
            foreach (Cell cell in m_model.Grid.Cells)
            {
                if (cell.Contains(pt.X, pt.Y))
                    return cell;
            }
            return null;
        }

        /// <summary>
        /// Second step of a manual east-west link. It does nothing unless the point hits a cell and
        /// AddConnectorE has left a pending ECell.
        /// </summary>
        public void AddConnectorEW(Point3D pt)
        {
            EastWestConnector connector = null;
            Cell cell = Pt2Cell(pt);
            if (cell != null && ECell != null)
            {
                // Neighbours with Code -9 are marked inactive so that they count as free sides
                // below. The change is written to the neighbour cell and stays there.
                if (cell.East != null && cell.East.Code == -9)
                    cell.East.IsActive = false;
                if (cell.West != null && cell.West.Code == -9)
                    cell.West.IsActive = false;
                if (ECell.East != null && ECell.East.Code == -9)
                    ECell.East.IsActive = false;
                if (ECell.West != null && ECell.West.Code == -9)
                    ECell.West.IsActive = false;

                // First tries the pairing that needs the picked cell's East and the pending cell's
                // West to be free, then the mirrored pairing. If neither pairing is free, no
                // connector is made.
                if ((cell.East == null || !cell.East.IsActive)
                    && (ECell.West == null || !ECell.West.IsActive))
                {
                    connector = new EastWestConnector(ECell, cell);
                }
                else if ((cell.West == null || !cell.West.IsActive)
                    && (ECell.East == null || !ECell.East.IsActive))
                {
                    connector = new EastWestConnector(cell, ECell);
                }

                bool exist = false;
                if (connector != null)
                {
                    foreach (var item in m_model.Grid.EW)
                    {
                        // Duplicates are detected with the == operator as declared for the
                        // connector type.
                        if (connector == item)
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist)
                    {
                        m_model.Grid.EW.Add(connector);
                        // ECell is cleared only after a successful add; if the link already exists
                        // or no sides are free, the pick stays pending for another point.
                        ECell = null;
                    }
                }
            }
        }

        /// <summary>
        /// First step of a manual east-west link: clears any earlier pick, then keeps the cell only
        /// if at least one of its east or west sides is free. A missing cell leaves ECell null, so
        /// AddConnectorEW will do nothing.
        /// </summary>
        public void AddConnectorE(int col, int row)
        {
            ECell = null;
            Cell cell = m_model.Grid.Cell(col, row);
            if (cell != null)
            {
                if (cell.East != null && cell.East.Code == -9)
                    cell.East.IsActive = false;
                if (cell.West != null && cell.West.Code == -9)
                    cell.West.IsActive = false;

                if ((cell.East == null || !cell.East.IsActive)
                    || (cell.West == null || !cell.West.IsActive))
                {
                    ECell = cell;
                }
            }
        }

        /// <summary>
        /// North-south version of AddConnectorEW, pairing the picked cell with the pending NCell
        /// through their north and south sides.
        /// </summary>
        public void AddConnectorNS(Point3D pt)
        {
            NorthSouthConnector connector = null;
            Cell cell = Pt2Cell(pt);
            if (cell != null && NCell != null)
            {
                if (cell.North != null && cell.North.Code == -9)
                    cell.North.IsActive = false;
                if (cell.South != null && cell.South.Code == -9)
                    cell.South.IsActive = false;
                if (NCell.North != null && NCell.North.Code == -9)
                    NCell.North.IsActive = false;
                if (NCell.South != null && NCell.South.Code == -9)
                    NCell.South.IsActive = false;

                // Tries the picked cell's North with NCell's South first, then the mirrored
                // pairing, and clears NCell only when the new connector has been added.
                if ((cell.North == null || !cell.North.IsActive)
                    && (NCell.South == null || !NCell.South.IsActive))
                {
                    connector = new NorthSouthConnector(NCell, cell);
                }
                else if ((cell.South == null || !cell.South.IsActive)
                    && (NCell.North == null || !NCell.North.IsActive))
                {
                    connector = new NorthSouthConnector(cell, NCell);
                }

                bool exist = false;
                if (connector != null)
                {
                    foreach (var item in m_model.Grid.NS)
                    {
                        if (connector == item)
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist)
                    {
                        m_model.Grid.NS.Add(connector);
                        NCell = null;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces ListCells with the Cell objects in the selection and skips any other selected
        /// object.
        /// </summary>
        public void Add2ListCells(Model model, EE_Selection selection)
        {
            ListCells = new List<Cell>();
            foreach (object item in selection.Objects)
            {
                if (item is Cell)
                    ListCells.Add(item as Cell);
            }
        }

        /// <summary>
        /// First step of a manual north-south link. The cell is kept as NCell only if its north or
        /// south side is free (null, or inactive after the Code -9 rule).
        /// </summary>
        public void AddConnectorN(int col, int row)
        {
            NCell = null;
            Cell cell = m_model.Grid.Cell(col, row);
            if (cell != null)
            {
                if (cell.North != null && cell.North.Code == -9)
                    cell.North.IsActive = false;
                if (cell.South != null && cell.South.Code == -9)
                    cell.South.IsActive = false;

                if ((cell.North == null || !cell.North.IsActive)
                    || (cell.South == null || !cell.South.IsActive))
                {
                    NCell = cell;
                }
            }
        }

        /// <summary>
        /// FindNSConnectors returns null when no listed cell has a free side, and candidates
        /// already in Grid.NS are not added again.
        /// </summary>
        public void AddGroupNS()
        {
            List<CellConnector> connectors = FindNSConnectors(ListCells);
            if (connectors == null) return;
            foreach (NorthSouthConnector item in connectors)
            {
                if (!IsConnectorExists(item, m_model.Grid.NS))
                {
                    m_model.Grid.NS.Add(item);
                }
            }
        }

        /// <summary>
        /// East-west version of AddGroupNS, adding only candidates not already in Grid.EW.
        /// </summary>
        public void AddGroupEW()
        {
            List<CellConnector> connectors = FindEWConnectors(ListCells);
            if (connectors == null) return;
            foreach (EastWestConnector item in connectors)
            {
                if (!IsConnectorExists(item, m_model.Grid.EW))
                {
                    m_model.Grid.EW.Add(item);
                }
            }
        }

        /// <summary>
        /// Find all N-S connectors
        /// </summary>
        /// <param name="cells">list of cells</param>
        /// <returns>list of connectors</returns>
        private List<CellConnector> FindNSConnectors(List<Cell> cells)
        {
            List<CellConnector> connectors = null;
            List<Cell> nList = new List<Cell>();
            List<Cell> sList = new List<Cell>();

            // nList gets the cells whose south side is free and sList the cells whose north side
            // is free; a cell with both sides free is in both lists.
            foreach (Cell cell in cells)
            {
                if (cell.South == null)
                {
                    nList.Add(cell);
                }
                else if (cell.South != null)
                {
                    // Like the other Code -9 checks, this marks the neighbour inactive
                    // permanently, not just for this search.
                    if (cell.South.Code == -9) cell.South.IsActive = false;
                    if (!cell.South.IsActive)
                    {
                        nList.Add(cell);
                    }
                }
                if (cell.North == null)
                {
                    sList.Add(cell);
                }
                else if (cell.North != null)
                {
                    if (cell.North.Code == -9) cell.North.IsActive = false;
                    if (!cell.North.IsActive)
                    {
                        sList.Add(cell);
                    }
                }
            }

            // The shorter list becomes the begin list, and ties go to sList. For example, 3 cells
            // with a free south and 5 with a free north call ConnectTwoSides(nList, sList, 0).
            if (nList.Count > 0 && sList.Count > 0)
            {
                if (nList.Count < sList.Count)
                {
                    connectors = ConnectTwoSides(nList, sList, 0);
                }
                else
                {
                    connectors = ConnectTwoSides(sList, nList, 1);
                }
            }
            else if (nList.Count > 0)
            {
                connectors = ConnectFromOneSide(nList, 0);
            }
            else if (sList.Count > 0)
            {
                connectors = ConnectFromOneSide(sList, 1);
            }

            return connectors;
        }

        /// <summary>
        /// Find all W-E connectors
        /// </summary>
        /// <param name="cells">list of cells</param>
        /// <returns>list of connectors</returns>
        private List<CellConnector> FindEWConnectors(List<Cell> cells)
        {
            List<CellConnector> connectors = null;
            List<Cell> wList = new List<Cell>();
            List<Cell> eList = new List<Cell>();

            // wList gets the cells whose west side is free and eList the cells whose east side is
            // free, under the same Code -9 rule as the north-south search.
            foreach (Cell cell in cells)
            {
                if (cell.West == null)
                {
                    wList.Add(cell);
                }
                else if (cell.West != null)
                {
                    if (cell.West.Code == -9) cell.West.IsActive = false;
                    if (!cell.West.IsActive)
                    {
                        wList.Add(cell);
                    }
                }
                if (cell.East == null)
                {
                    eList.Add(cell);
                }
                else if (cell.East != null)
                {
                    if (cell.East.Code == -9) cell.East.IsActive = false;
                    if (!cell.East.IsActive)
                    {
                        eList.Add(cell);
                    }
                }
            }

            // The shorter list is the begin list, type 2 when wList is shorter and 3 otherwise,
            // including ties.
            if (wList.Count > 0 && eList.Count > 0)
            {
                if (wList.Count < eList.Count)
                {
                    connectors = ConnectTwoSides(wList, eList, 2);
                }
                else
                {
                    connectors = ConnectTwoSides(eList, wList, 3);
                }
            }
            else if (wList.Count > 0)
            {
                connectors = ConnectFromOneSide(wList, 2);
            }
            else if (eList.Count > 0)
            {
                connectors = ConnectFromOneSide(eList, 3);
            }

            return connectors;
        }

        /// <summary>
        /// Make connection from two sides - choose deeper or nearer (default)
        /// </summary>
        /// <param name="listB">list of cells from beggining side</param>
        /// <param name="listE">list of cells from ending side</param>
        /// <param name="type">type of connection (0N-S, 2E-W)</param>
        /// <returns></returns>
        private List<CellConnector> ConnectTwoSides(List<Cell> listB, List<Cell> listE, int type)
        {
            List<CellConnector> list = new List<CellConnector>();
            List<Cell> bCells = new List<Cell>();
            List<Cell> eCells = new List<Cell>();

            // East-west pairs are ordered by row and north-south pairs by column, so matching runs
            // along the line of cells being joined.
            if (type == 2 || type == 3)
            {
                listB = listB.OrderBy(c => c.Row).ToList();
                listE = listE.OrderBy(c => c.Row).ToList();
            }
            else
            {
                listB = listB.OrderBy(c => c.Col).ToList();
                listE = listE.OrderBy(c => c.Col).ToList();
            }

            int nB = listB.Count;
            int nE = listE.Count;
            double[] distance = new double[nB];
            int[] pair = new int[nB];
            int lastFindPoint = 0;
            // Greedy in-order matching. Each begin cell scans the end cells from lastFindPoint and
            // keeps the nearest one that is not itself or an existing neighbour. The pair indices
            // therefore only increase: if B0's nearest is E1, B1 scans from E2 on. A begin cell
            // with no candidate keeps pair -1 and gets no connector.
            for (int i = 0; i < nB; i++)
            {
                pair[i] = -1;
                distance[i] = double.MaxValue;
                if (!IsCellInList(listB[i], bCells))
                {
                    for (int j = lastFindPoint; j < nE; j++)
                    {
                        if (!IsCellInList(listE[j], eCells) && !IsConnected(listB[i], listE[j]))
                        {
                            double dist = Distance(listB[i], listE[j]);
                            if (distance[i] > dist)
                            {
                                pair[i] = j;
                                distance[i] = dist;
                                lastFindPoint = j + 1;
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < nB; i++)
            {
                if (pair[i] >= 0)
                {
                    bCells.Add(listB[i]);

                    int cIdx = pair[i];
                    // The shallow or deep search is limited to the end cells between the
                    // neighbouring begin cells' partners. With partners at 2, 4 and 7 for i-1, i
                    // and i+1, the window is 3 to 6. If no cell in it is eligible, the nearest
                    // match from the first pass is kept.
                    int index1 = i == 0 ? 0 : pair[i - 1] + 1;
                    int index2 = i >= nB - 1 ? nE : pair[i + 1];
                    //auto connection shallow or dep
                    if (ConnOpt > 0)
                    {
                        float min = float.MaxValue;
                        float max = float.MinValue;
                        for (int k = index1; k < index2; k++)
                        {
                            Cell cell = listE[k];
                            if (IsCellInList(cell, eCells) || IsConnected(listB[i], cell)) continue;
                            // min starts at float.MaxValue and max at float.MinValue, so the first
                            // eligible cell in the window always replaces the nearest pick; option
                            // 1 then keeps the lowest BELV and option 2 the highest.
                            if (ConnOpt == 1 && min > cell.BELV) // auto shallow
                            {
                                cIdx = k;
                                min = cell.BELV;
                            }
                            if (ConnOpt == 2 && max < cell.BELV) // auto Dep
                            {
                                cIdx = k;
                                max = cell.BELV;
                            }
                        }
                    }

                    // The swap for types 1 and 3 means the first constructor argument is always
                    // the cell from nList or wList, whichever list was shorter.
                    switch (type)
                    {
                        case 0: list.Add(new NorthSouthConnector(listB[i], listE[cIdx])); break;
                        case 1: list.Add(new NorthSouthConnector(listE[cIdx], listB[i])); break;
                        case 2: list.Add(new EastWestConnector(listB[i], listE[cIdx])); break;
                        case 3: list.Add(new EastWestConnector(listE[cIdx], listB[i])); break;
                    }
                    // Recording the used end cell stops later, overlapping windows from choosing
                    // it again.
                    eCells.Add(listE[cIdx]);
                }
            }
            return list;
        }

        /// <summary>
        /// Make connection from one side - choose deeper or nearer (default)
        /// </summary>
        /// <param name="cells">list of cells from one side</param>
        /// <param name="type">type of connection</param>
        /// <returns></returns>
        public List<CellConnector> ConnectFromOneSide(List<Cell> cells, int type)
        {
            List<CellConnector> list = new List<CellConnector>();
            int s = -1;
            int e = -1;
            // s and e choose the two Nodes entries whose coordinate difference sets the direction
            // and width of the search area.
            switch (type)
            {
                case 0: s = 1; e = 2; break;
                case 1: s = 3; e = 0; break;
                case 2: s = 2; e = 3; break;
                case 3: s = 0; e = 1; break;
            }
            List<Cell> tempList = new List<Cell>();
            {
                int nCell = cells.Count;
                for (int with_1 = 0; with_1 < nCell; with_1++)
                {
                    double cx1;
                    double cy1;
                    double cx2;
                    double cy2;
                    double di;
                    double dj;

                    // With Nodes[e] minus Nodes[s] equal to (2, 0), di is 2 and dj is 0. The far
                    // centre is then shifted by (0, 3), and the four corners form a 4 by 3
                    // rectangle from the cell centre out to y plus 3.
                    di = cells[with_1].Nodes[e].Item1 - cells[with_1].Nodes[s].Item1;
                    dj = cells[with_1].Nodes[e].Item2 - cells[with_1].Nodes[s].Item2;
                    cx1 = cells[with_1].Xc;
                    cy1 = cells[with_1].Yc;
                    cx2 = cx1 + 1.5f * dj;
                    cy2 = cy1 + 1.5f * di;

                    List<Point3D> pts = new List<Point3D>();
                    pts.Add(new Point3D(cx1 - di, cy1 + dj));
                    pts.Add(new Point3D(cx1 + di, cy1 - dj));
                    pts.Add(new Point3D(cx2 + di, cy2 - dj));
                    pts.Add(new Point3D(cx2 - di, cy2 + dj));

                    double minDist = double.MaxValue;
                    double minElev = double.MaxValue;
                    double maxElev = double.MinValue;
                    List<Cell> tList = new List<Cell>();
                    int tempIdx = 0;
                    int idxMinDist = -1;
                    int idxMinElev = -1;
                    int idxMaxElev = -1;
                    Cell _cell = null;
                    // Only the first Grid.LC entries of Grid.Cells are examined.
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        _cell = m_model.Grid.Cells[i];
                        Cell target = null;
                        // A candidate must have the opposite side free, such as North for type 0,
                        // where the source cells have a free South.
                        switch (type)
                        {
                            case 0: target = _cell.North; break;
                            case 1: target = _cell.South; break;
                            case 2: target = _cell.East; break;
                            case 3: target = _cell.West; break;
                        }
                        bool targetFree = false;
                        if (target == null)
                        {
                            targetFree = true;
                        }
                        else if (target != null)
                        {
                            if (target.Code == -9) target.IsActive = false;
                            if (!target.IsActive)
                            {
                                targetFree = true;
                            }
                        }

                        // A candidate must also be unused, must not be the source cell or one of
                        // its current neighbours, and must have its centroid inside the search
                        // quadrilateral.
                        if (targetFree && !IsCellInList(_cell, tempList) && !IsConnected(cells[with_1], _cell)
                            && PointInPolygon.CrossingsTest(_cell.Centroid, pts, false))
                        {
                            // The nearest, lowest-BELV and highest-BELV candidates are tracked in
                            // one pass, and ConnOpt then picks one of them.
                            double dist = Distance(cells[with_1], _cell);
                            if (minDist > dist)
                            {
                                idxMinDist = tempIdx;
                                minDist = dist;
                            }

                            if (minElev > _cell.BELV)
                            {
                                idxMinElev = tempIdx;
                                minElev = _cell.BELV;
                            }

                            if (maxElev < _cell.BELV)
                            {
                                idxMaxElev = tempIdx;
                                maxElev = _cell.BELV;
                            }
                            tList.Add(_cell);
                            tempIdx++;
                        }
                    }

                    _cell = null;

                    if ((ConnOpt == 0 && idxMinDist >= 0))
                        _cell = tList[idxMinDist];
                    if ((ConnOpt == 1 && idxMinElev >= 0)) // auto shallow
                        _cell = tList[idxMinElev];
                    if ((ConnOpt == 2 && idxMaxElev >= 0)) // auto Dep
                        _cell = tList[idxMaxElev];

                    // Argument order matches ConnectTwoSides: the cell with the free south or west
                    // side always comes first.
                    if (_cell != null)
                    {
                        switch (type)
                        {
                            case 0: list.Add(new NorthSouthConnector(cells[with_1], _cell)); break;
                            case 1: list.Add(new NorthSouthConnector(_cell, cells[with_1])); break;
                            case 2: list.Add(new EastWestConnector(cells[with_1], _cell)); break;
                            case 3: list.Add(new EastWestConnector(_cell, cells[with_1])); break;
                        }
                        tempList.Add(_cell);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Operators bind at compile time, so the casts make this use the == that CellConnector
        /// provides rather than the one chosen for T.
        /// </summary>
        private bool IsConnectorExists<T>(T connector, List<T> list) where T : CellConnector
        {
            foreach (T item in list)
            {
                if ((CellConnector)connector == (CellConnector)item)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the cells share a row and column, or when second matches one of first's four
        /// neighbour references. Only first's references are checked, and an inactive neighbour
        /// still counts.
        /// </summary>
        private bool IsConnected(Cell first, Cell second)
        {
            if ((second.Row == first.Row && second.Col == first.Col)
                || (first.North != null && first.North.Row == second.Row && first.North.Col == second.Col)
                || (first.South != null && first.South.Row == second.Row && first.South.Col == second.Col)
                || (first.East != null && first.East.Row == second.Row && first.East.Col == second.Col)
                || (first.West != null && first.West.Row == second.Row && first.West.Col == second.Col))
                return true;

            return false;
        }

        /// <summary>
        /// True when any connector's FindCell returns a cell for the given one.
        /// </summary>
        private bool IsCellInConnectors<T>(List<T> connectors, Cell cell) where T : CellConnector
        {
            foreach (T conn in connectors)
            {
                if (conn.FindCell(cell) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear membership test using the Cell == operator.
        /// </summary>
        private bool IsCellInList(Cell cell, List<Cell> list)
        {
            foreach (Cell item in list)
            {
                if (item == cell)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Straight-line distance between cell centres: centres at (0, 0) and (3, 4) give 5.
        /// </summary>
        private static double Distance(Cell c1, Cell c2)
        {
            double dx = c2.Xc - c1.Xc;
            double dy = c2.Yc - c1.Yc;
            return (double)Math.Sqrt(dx * dx + dy * dy);
        }

        #region Context menu strip
        /// <summary>
        /// Zoom to Layer is offered only outside the 3D view; the "-" entry becomes a separator.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }
        #endregion

        /// <summary>
        /// Writes the base settings first, then the symbol flag and both pens under the keys that
        /// ReadIniFile expects.
        /// </summary>
        public override void WriteIniFile(System.IO.StreamWriter fo, String Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("IsVisibleSymb={0}", m_ShowSymbol);
            IniWriter.WritePen(fo, "StyleNS", StyleNS);
            IniWriter.WritePen(fo, "StyleEW", StyleEW);
        }

        public override void ReadIniFile(IniFile fi, String Section)
        {
            // The symbol flag defaults to true when IsVisibleSymb is missing.
            base.ReadIniFile(fi, Section);
            m_ShowSymbol = fi.ReadBoolean(Section, "IsVisibleSymb", true);
            // When a key is missing, the current pen is kept.
            StyleNS = fi.ReadPen(Section, "StyleNS", StyleNS);
            StyleEW = fi.ReadPen(Section, "StyleEW", StyleEW);
        }
    }
}
