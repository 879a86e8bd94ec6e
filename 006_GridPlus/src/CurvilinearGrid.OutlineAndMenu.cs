using EVRALIX;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TriangleNet.Geometry;
using static EVRALIX.Common.Geometry.Geometry;


namespace GridPlus
{
    /// <summary>
    /// Map layer holding a curvilinear grid as an m_NX by m_NY array of GridNode; cell (i,j) is the
    /// quad with corners (i,j), (i+1,j), (i+1,j+1) and (i,j+1).
    /// </summary>
    public partial class CurvilinearGrid : Layer
    {
        /// <summary>
        /// Generate curvilinear grid outline
        /// </summary>
        /// <returns>generated polygonal, single layer quads grid</returns>
        public List<VertList> GridOutline()
        {
            // Tag written as the Z of each outline vertex. It is -1 where the trace steps
            // diagonally into a neighbouring cell, 0 where it runs straight on, and 1 where it
            // turns onto the next edge of the same cell. It keeps its last value when no branch
            // matches.
            double value = 0.0;
            // initialize tuple list for storing grid inner polygons
            HashSet<(int i, int j, int n)> boundingEdges = new HashSet<(int i, int j, int n)>();
            // initialize tuple list for storing grid outer polygons
            List<VertList> polyList = new List<VertList>();

            // loop over grid columns
            for (int j = 0; j < m_NY; j++)
            {
                // loop over grid rows
                for (int i = 0; i < m_NX; i++)
                {
                    // check if grid cell is active
                    if (CellActive(i, j))
                    {
                        // check for single grid cell
                        if ((CellActive(i, j + 1) == false) && (CellActive(i - 1, j) == false)
                           && (CellActive(i, j - 1) == false) && (CellActive(i + 1, j) == false))
                        {
                            // create vertices list for storing vertices of a single grid cell
                            VertList verts = new VertList();

                            // add bottom left node of grid cell
                            verts.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 1));
                            // add bottom right node of grid cell
                            verts.Add(new Vertex(m_nodes[i + 1, j].X, m_nodes[i + 1, j].Y, 1));
                            // add top right node of grid cell
                            verts.Add(new Vertex(m_nodes[i + 1, j + 1].X, m_nodes[i + 1, j + 1].Y, 1));
                            // add top left node of grid cell
                            verts.Add(new Vertex(m_nodes[i, j + 1].X, m_nodes[i, j + 1].Y, 1));
                            // add vertices to polygon list
                            polyList.Add(verts);

                            // check if any edges are traced
                            for (int n = 0; n < 4; n++)
                            {
                                // get tuple
                                (int i, int j, int n) tuple = (i, j, n);
                                // check if grid block boundary has already been traced 
                                if (boundingEdges.Contains(tuple))
                                {
                                    // remove traced boundary edges
                                    boundingEdges.Remove(tuple);
                                }
                            }
                        }
                        else
                        {
                            // check for single bottom left grid cell
                            if (CellActive(i, j - 1) == false)
                            {
                                // add bottom left and bottom right nodes of grid cell
                                boundingEdges.Add((i, j, 0));
                                // CellActive is called here and below with indices one outside the
                                // grid, such as i - 1 = -1, so it must accept them and answer for
                                // cells beyond the edge.
                                boundingEdges.Add((i, j, 3));
                            }

                            // check for single bottom right grid cell
                            if (CellActive(i + 1, j) == false)
                            {
                                // add bottom right and top right nodes of grid cell
                                boundingEdges.Add((i, j, 3));
                                // A HashSet is used so an edge added from two sides of the same
                                // cell is stored only once.
                                boundingEdges.Add((i, j, 2));
                            }

                            // check for single top right grid cell
                            if (CellActive(i, j + 1) == false)
                            {
                                // add top right and top left nodes of grid cell
                                boundingEdges.Add((i, j, 2));
                                // An edge tuple is (cell i, cell j, edge n). The numbering follows
                                // the cell sketch in the tracing loop below.
                                boundingEdges.Add((i, j, 1));
                            }

                            // check for single top left grid cell
                            if (CellActive(i - 1, j) == false)
                            {
                                // add top left and bottom left nodes of grid cell
                                boundingEdges.Add((i, j, 1));
                                // Only cells with at least one inactive neighbour reach these
                                // checks. Isolated cells are emitted above as their own
                                // four-corner polygon.
                                boundingEdges.Add((i, j, 0));
                            }
                        }
                    }
                }
            }

            // generate boundary outlines
            while (boundingEdges.Count > 0)
            {
                // create vertices list for storing grid outline vertices
                VertList list = new VertList();

                // get a grid node from the edges list
                var tuple = boundingEdges.First();
                // set node i, j, and n indices
                int i = tuple.i;
                // The seed edge is arbitrary, since a HashSet has no order. The start point of
                // each outline can differ from run to run of the same grid.
                int j = tuple.j;
                // Any leftover edges after one outline is closed seed the next one. This gives one
                // polygon per separate boundary, including holes.
                int n = tuple.n;

                // check if grid node is missing
                if (m_nodes[i, j] == null)
                {
                    // remove grid node from edges list
                    boundingEdges.Remove(tuple);
                }
                else
                {
                    // store original grid node indices
                    int iStart = i, jStart = j, nStart = n;

                    // Each pass emits one corner node and removes the edges it walks past. Removal
                    // is what makes the outer while loop end.
                    while (boundingEdges.Count > 0)
                    {
                        // remove current grid node from edges list
                        boundingEdges.Remove(tuple);

                        // select cell n, ie. the edge of the cell: 
                        //  *------------(2)------------*
                        //  |                            |
                        // (3)    Cell (i,j), n = 0,    (1)
                        //  |         1, 2, 3,           |
                        //  *------------(0)-------------*
                        if (n == 0)
                        {
                            // search for cell edge which is bounding the grid
                            if ((CellActive(i - 1, j) == false) && (CellActive(i - 1, j - 1) == true))
                            {
                                // set vertex value
                                value = -1;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i - 1, j - 1, 2));
                                // increment j index
                                tuple = (i - 1, j - 1, 1);
                            }
                            else if ((CellActive(i - 1, j - 1) == false) && (CellActive(i, j - 1) == true))
                            {
                                // set vertex value
                                value = 0;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i, j - 1, 1));
                                // increment i index
                                tuple = (i, j - 1, 0);
                            }
                            else if (CellActive(i, j - 1) == false)
                            {
                                // set vertex value
                                value = 1;
                                // increment j index
                                tuple = (i, j, 3);
                            }

                            // add grid node to vertices list
                            list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, value));
                        }
                        // select cell n, ie. the edge of the cell: 
                        //  *------------(2)------------*
                        //  |                            |
                        // (3)    Cell (i,j), n = 1     (1)
                        //  |              0, 1, 2,      |
                        //  *------------(0)-------------*
                        else if (n == 1)
                        {

                            // search for cell edge which is bounding the grid
                            if ((CellActive(i, j + 1) == false) && (CellActive(i - 1, j + 1) == true))
                            {
                                // set vertex value
                                value = -1;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i - 1, j + 1, 3));
                                // increment j index
                                tuple = (i - 1, j + 1, 2);
                            }
                            else if ((CellActive(i - 1, j + 1) == false) && (CellActive(i - 1, j) == true))
                            {
                                // set vertex value
                                value = 0;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i - 1, j, 2));
                                // increment i index
                                tuple = (i - 1, j, 1);
                            }
                            else if (CellActive(i - 1, j) == false)
                            {
                                // set vertex value
                                value = 1;
                                // increment j index
                                tuple = (i, j, 0);
                            }

                            // add grid node to vertices list
                            list.Add(new Vertex(m_nodes[i, j + 1].X, m_nodes[i, j + 1].Y, value));
                        }
                        // select cell n, ie. the edge of the cell: 
                        //  *------------(2)------------*
                        //  |                            |
                        // (3)    Cell (i,j), n = 2,    (1)
                        //  |              1, 2, 3,      |
                        //  *------------(0)-------------*
                        else if (n == 2)
                        {
                            // search for cell edge which is bounding the grid
                            if ((CellActive(i + 1, j) == false) && (CellActive(i + 1, j + 1) == true))
                            {
                                // set vertex value
                                value = -1;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i + 1, j + 1, 0));
                                // increment j index
                                tuple = (i + 1, j + 1, 3);
                            }
                            else if ((CellActive(i + 1, j + 1) == false) && (CellActive(i, j + 1) == true))
                            {
                                // set vertex value
                                value = 0;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i, j + 1, 3));
                                // increment i index
                                tuple = (i, j + 1, 2);
                            }
                            else if (CellActive(i, j + 1) == false)
                            {
                                // set vertex value
                                value = 1;
                                // increment j index
                                tuple = (i, j, 1);
                            }
                            // add grid node to vertices list
                            list.Add(new Vertex(m_nodes[i + 1, j + 1].X, m_nodes[i + 1, j + 1].Y, value));
                        }
                        // select cell n, ie. the edge of the cell: 
                        //  *------------(2)------------*
                        //  |                            |
                        // (3)    Cell (i,j), n = 3,    (1)
                        //  |            2, 3, 0,        |
                        //  *------------(0)-------------*
                        else if (n == 3)
                        {
                            // search for cell edge which is bounding the grid
                            if ((CellActive(i, j - 1) == false) && (CellActive(i + 1, j - 1) == true))
                            {
                                // set vertex value
                                value = -1;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i + 1, j - 1, 1));
                                // increment j index
                                tuple = (i + 1, j - 1, 0);
                            }
                            else if ((CellActive(i + 1, j - 1) == false) && (CellActive(i + 1, j) == true))
                            {
                                // set vertex value
                                value = 0;
                                // remove current grid node from edges list
                                boundingEdges.Remove((i + 1, j, 0));
                                // increment i index
                                tuple = (i + 1, j, 3);
                            }
                            else if (CellActive(i + 1, j) == false)
                            {
                                // set vertex value
                                value = 1;
                                // increment j index
                                tuple = (i, j, 2);
                            }

                            // add grid node to vertices list
                            list.Add(new Vertex(m_nodes[i + 1, j].X, m_nodes[i + 1, j].Y, value));
                        }

                        // set updated i, j and n index from the tuple list
                        i = tuple.i;
                        // The tuple is not changed when none of the three branches match. The
                        // lookup below then fails, because that edge was just removed, and the
                        // trace stops.
                        j = tuple.j;
                        n = tuple.n;

                        // check if the outline is closed or the next edge is not a bounding one
                        if ((n == nStart && i == iStart && j == jStart) || !boundingEdges.Contains(tuple) || m_nodes[i, j] == null)
                        {
                            // stop searching
                            break;
                        }
                    }

                    // add vertices to polygon list
                    polyList.Add(list);
                }
            }
            // return a list of vertices
            return polyList;
        }

        /// <summary>
        /// Transpose i and j indices 
        /// </summary>
        public void TransposeIJIndices()
        {
            // store the number of row and column of the grid
            var NX = m_NY;
            // Dimensions swap: a 3 by 5 grid becomes 5 by 3. The new sizes go to the blocks only
            // after m_NX and m_NY are updated.
            var NY = m_NX;

            // initialize an instance of grid node object with updated dimension
            var nodes = new GridNode[NX, NY];
            // The loops run over the old dimensions because they index the source array.
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    nodes[j, i] = m_nodes[i, j];
                }
            }

            // assign the new grid node values to the current grid node object
            m_nodes = nodes;
            // Both sizes must be assigned together with m_nodes. Every other method indexes
            // m_nodes with m_NX and m_NY.
            m_NX = NX;
            m_NY = NY;

            //loop through the grid block list
            foreach (var block in Blocks)
            {
                //update the block indices based on the new node values
                block.TransposeIJIndices(m_NX, m_NY);
            }
        }

        /// <summary>
        /// Flip i indices
        /// </summary>
        public void FlipIIndices()
        {
            // initialize an instance of grid node object with updated dimension
            var nodes = new GridNode[m_NX, m_NY];
            // Mirror map: with m_NX = 5, new i = 0 takes old i = 4, and the middle i = 2 stays in
            // place.
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    // calculate the flipped index value
                    var ic = m_NX - 1 - i;
                    // flip or update the grid node column index
                    nodes[i, j] = m_nodes[ic, j];
                    if (nodes[i, j] == null) continue;
                    // update the node i values
                    nodes[i, j].I = i;
                    // update the node j values
                    nodes[i, j].J = j;
                    // update the node active status
                    nodes[i, j].Active = CellActive(ic - 1, j);
                }
            }

            // assign the new grid node values to the current grid node object
            m_nodes = nodes;

            //loop through the grid block list
            foreach (var block in Blocks)
            {
                //update the block indices based on the new node values
                block.FlipIIndices(m_NX, m_NY);
            }
        }

        /// <summary>
        /// Flip j indices
        /// </summary>
        public void FlipJIndices()
        {
            // initialize an instance of grid node object with updated dimension
            GridNode[,] nodes = new GridNode[m_NX, m_NY];
            // Mirror map along j: with m_NY = 4, new j = 0 takes old j = 3 and new j = 3 takes old
            // j = 0.
            for (int i = 0; i < NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    // calculate the flipped index value
                    var jc = m_NY - 1 - j;
                    // flip or update the grid node row index
                    nodes[i, j] = m_nodes[i, jc];
                    if (nodes[i, j] == null) continue;
                    // update the node i values
                    nodes[i, j].I = i;
                    // update the node j values
                    nodes[i, j].J = j;
                    // update the node active status
                    nodes[i, j].Active = CellActive(i, jc - 1);
                }
            }

            // assign the new grid node values to the current grid node object
            m_nodes = nodes;

            //loop through the grid block list
            foreach (var block in Blocks)
            {
                //update the block indices based on the new node values
                block.FlipJIndices(m_NX, m_NY);
            }
        }

        /// <summary>
        /// Rotate the grid 90 degree in clock wise direction
        /// </summary>
        public void RotateIndicesCW()
        {
            // flip the row indices first
            FlipJIndices();
            // then transpose the column and row indices
            TransposeIJIndices();
        }

        /// <summary>
        /// Rotate the grid 90 degree in counter clock wise direction
        /// </summary>
        public void RotateIndicesCCW()
        {
            // flip the column indices first
            FlipIIndices();
            // then transpose the column and row indices
            TransposeIJIndices();
        }

        //swap the values of a and b
        public static void Swap<T>(ref T a, ref T b)
        {
            // Generic exchange through a temporary. It works for both reference and value types.
            T temp;
            temp = a;
            a = b;
            b = temp;
        }

        /// <summary>
        /// overriding the abstract GetObjectAt() method 
        /// </summary>
        /// <param name="point">point on the grid</param>
        /// <param name="tolerance">tolerance level accepted</param>
        /// <returns></returns>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            // Nodes are tried first. A cell is hit-tested only when no node lies near the point.
            GridNode closeNode = null;
            double xa, ya;
            // Starts at MaxValue so the first node inside the box always wins.
            double minDist = double.MaxValue;

            // loop through all the grid nodes
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    // set node variable
                    var node = m_nodes[i, j];
                    // Missing nodes are null entries in the array and are skipped.
                    if (node != null)
                    {
                        // set node i and j values
                        node.I = i;
                        node.J = j;

                        // check if the node coordinates are due to missing values
                        if (!node.IsNaN)
                        {
                            // calculate the minimum coordinates difference from the point and node
                            xa = point.X - node.X;
                            // The box test below keeps nodes within 2 * tolerance on each axis.
                            // For tolerance 1 that is a 4 by 4 square, and sqrt is only computed
                            // inside it.
                            ya = point.Y - node.Y;

                            // check if the difference is less than 2x tolerance vakue
                            if (Math.Abs(xa) <= (2 * tolerance) && Math.Abs(ya) <= (2 * tolerance))
                            {
                                // calculte the distance
                                var dist = Math.Sqrt(xa * xa + ya * ya);
                                
                                // check if the minimum distance is greater than distance value 
                                if (minDist > dist)
                                {
                                    // update closet node and mindist value
                                    minDist = dist;
                                    // Strictly smaller distance wins, so on a tie the node met
                                    // first in i-then-j order is kept.
                                    closeNode = node;
                                }
                            }
                        }
                    }
                }
            }

            // check if the closet node is null
            if (closeNode == null)
            {
                // initialize an instance of quadrilateral polygon
                GridNode[] quad = new GridNode[4];
                // The arrays are reused for every cell. Entries from an earlier rejected cell are
                // overwritten before InsidePolygon sees them, because goodquad stops the test.
                Point3D[] p = new Point3D[4];

                // loop through all the nodes
                for (int i = 0; i < m_NX - 1; i++)
                {
                    // Cells run to m_NX - 2 and m_NY - 2 because each cell reads node i + 1 and j
                    // + 1.
                    for (int j = 0; j < m_NY - 1; j++)
                    {
                        // select grid cell corners
                        quad[0] = m_nodes[i, j];
                        // The corner order goes around the cell, so p forms a simple quadrilateral
                        // for InsidePolygon.
                        quad[1] = m_nodes[i + 1, j];
                        quad[2] = m_nodes[i + 1, j + 1];
                        quad[3] = m_nodes[i, j + 1];

                        // checked if the quad grid node are valid or not
                        var goodquad = true;
                        for (int n = 0; n < 4; n++)
                        {
                            // A cell counts only when all four corners exist, are valid and have
                            // Flag > 0. One bad corner rejects the cell.
                            if ((quad[n] is not null) && quad[n].IsValid && (quad[n].Flag > 0))
                            {
                                p[n] = new Point3D(quad[n].X, quad[n].Y, quad[n].Z);
                            }
                            else
                            {
                                goodquad = false;
                                break;
                            }
                        }
                        // The first cell containing the point is returned. Overlapping cells in a
                        // folded grid resolve by loop order.
                        if (goodquad && InsidePolygon(point, p))
                        {
                            // A cell hit returns a SelectedObject keyed by its lower-left node,
                            // while a node hit returns the GridNode itself. Callers must handle
                            // both types, or null.
                            return new SelectedObject(ObjectType.Cell, this, quad[0], 0);
                        }
                    }
                }
            }
            
            // return the closet node
            return closeNode;
        }

        /// <summary>
        /// overriding the abstract SelectByPolygon() method 
        /// </summary>
        /// <param name="selection">selection list</param>
        /// <param name="poly">array of point values</param>
        public override void SelectByPolygon(Selection selection, Point3D[] polygon)
        {
            // Records whether any node fell inside. The selection's layer and type are claimed
            // only in that case.
            bool anyInside = false;
            //loop through all the grid nodes
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    //set node variable
                    var node = m_nodes[i, j];
                    // Nodes that are null or not IsValid are never selected.
                    if (node != null && node.IsValid)
                    {
                        if (InsidePolygon(node.X, node.Y, polygon))
                        {
                            selection.Add(node);
                            anyInside = true;
                        }
                    }
                }
            }

            //check if any grid nodes have been selected
            if (anyInside)
            {
                //update the selection layer properties
                selection.Layer = this;
                // Another layer's selection is left untouched when no node of this grid lies
                // inside the polygon.
                selection.Type = Type;
            }
        }

        /// <summary>
        /// overriding the virtual InitContexMenu() method 
        /// </summary>
        /// <returns>a list of context menu items</returns>
        public override ContextMenuStrip InitContexMenu()
        {
            // set grid properties names for display in the radio button list in context menu
            string[] gridPropertiesNames = new string[]
            {
                "None",
                "Orthogonal Deviation",
                "Cell Aspect Ratio",
                "Cell Area",
                "Cell DX",
                "Cell DY",
                "Bottom Elevation"
            };

            // set grid labels names for display in the radio button list in context menu
            string[] gridLabelsNames = new string[]
            {
                "None",
                "Cell L Index",
                "Cell I,J Indices",
                "Nodal I,J Indices",
                "Bottom Elevation"
            };

            // set grid i and j indices names for display in the radio button list in context menu
            string[] gridIndicesNames = new string[]
            {
                "Transpose I - J Indices",
                "Flip I Indices",
                "Flip J Indices",
                "Rotate Indices Clockwise",
                "Rotate Indices Counter-Clockwise"
            };

            // clear all items in the menu and add items including a "Properties ..." item
            m_menu.Items.Clear();
            // The menu is rebuilt from scratch on every call so the checked items reflect the
            // current PropertyType and LabelType.
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));

            ToolStripMenuItem item;
            // add grid properties as a drop down within the menu items
            ToolStripMenuItem itemProp = new ToolStripMenuItem("Show Properties");
            for (int gp = 0; gp < gridPropertiesNames.Length; ++gp)
            {
                // add grid properties to the drop down list and adding them to the properties menu item
                item = new ToolStripMenuItem(gridPropertiesNames[gp], null, gridProperties_Click);
                // The Tag is the array position, which the click handler casts straight to
                // GridProperties. The order of gridPropertiesNames must match that enum's values.
                item.Tag = gp;
                // Marks the currently shown property as checked.
                item.Checked = (int)PropertyType == gp;
                itemProp.DropDownItems.Add(item);
            }

            // add a list of properties to the main context menu
            m_menu.Items.Add(itemProp);

            // add grid labels as a drop down within the menu items
            var itemLabels = new ToolStripMenuItem("Show Labels");
            for (int gl = 0; gl < gridLabelsNames.Length; ++gl)
            {
                // add grid labels to the drop down list and adding them to the properties menu item
                item = new ToolStripMenuItem(gridLabelsNames[gl], null, gridLabels_Click);
                item.Tag = gl;
                item.Checked = (int)LabelType == gl;
                itemLabels.DropDownItems.Add(item);
            }
            // add a list of labels to the main context menu
            m_menu.Items.Add(itemLabels);


            // add a Zoom to Layer to the main context menu
            m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            // A "-" string adds a separator line.
            m_menu.Items.Add("-");

            // add grid indices as a drop down within the menu items
            var itemIndices = new ToolStripMenuItem("Grid Indexing");
            for (int id = 0; id < gridIndicesNames.Length; ++id)
            {
                // add grid indices to the drop down list and adding them to the indices item
                item = new ToolStripMenuItem(gridIndicesNames[id], null, modifyIndices_Click);
                item.Tag = id;
                itemIndices.DropDownItems.Add(item);
            }
            // add a list of indices to the main context menu
            m_menu.Items.Add(itemIndices);
            m_menu.Items.Add("-");

            // add a list of export context menu
            var itemExport = new ToolStripMenuItem("Export...");
            // add an export grid sub context menu
            itemExport.DropDownItems.Add(new ToolStripMenuItem("Export Grid", null, ExportGrid));
            // add export to efdc sub context menu
            itemExport.DropDownItems.Add(new ToolStripMenuItem("Export To EFDC", null, ExportToEFDCGrid));
            itemExport.DropDownItems.Add("-");
            // add an export to kml sub context menu
            itemExport.DropDownItems.Add(new ToolStripMenuItem("Export To KML", null, ExportToKML));
            // add an export to shapefile sub context menu
            itemExport.DropDownItems.Add(new ToolStripMenuItem("Export To Shapefile", null, ExportToShapefile));
            // add an export to mapinfo sub context menu
            itemExport.DropDownItems.Add(new ToolStripMenuItem("Export To Mapinfo MIF", null, ExportToMIF));
            // add an export to outline sub context menu
            itemExport.DropDownItems.Add(new ToolStripMenuItem("Export Outline", null, ExportOutline));
            // add the export sub menu into the context menu
            m_menu.Items.Add(itemExport);

            // add a create scatter data menu item
            m_menu.Items.Add(new ToolStripMenuItem("Create Scatter Data from Elevation", null, CreateScatterData));
            m_menu.Items.Add("-");

            // add a remove layer menu item
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));

            // return the context menu
            return m_menu;
        }

        /// <summary>
        /// Overriding the abstract ChangePropertiesClick() method
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">mouse click event</param>
        public override void ChangePropertiesClick(object? sender, EventArgs e)
        {
            // initialize grid settings form object
            frmGridSettings frm = new frmGridSettings(this);
            frm.StartPosition = FormStartPosition.CenterParent;

            // shows the grid settings form
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // update the grid selected values
                ReDraw();
                if (OnShowProperties != null)
                    OnShowProperties(this, e);
            }
        }

        /// <summary>
        /// show the grid properties on context menu strip
        /// </summary>
        /// <param name="sender">the context menu</param>
        /// <param name="e">a mouse click event</param>
        protected void gridProperties_Click(object? sender, EventArgs e)
        {
            // cast event sender
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // get the index of selected properties
            short index = Convert.ToInt16(item.Tag);
            // update the property type value
            PropertyType = (GridProperties)index;

            // set menu item checked value and display it in the context menu
            var parent = item.GetCurrentParent();
            // Every item in this drop-down is a ToolStripMenuItem. A separator added here would
            // make this cast throw.
            foreach (ToolStripMenuItem mItem in parent.Items)
            {
                // Radio-button behaviour: exactly the clicked item ends up checked.
                mItem.Checked = (mItem == item);
            }

            // update grid properties
            if (PropertyType == GridProperties.NodeZ)
            {
                // update grid bounds
                UpdateBounds();
                // update color ramp
                m_colorramp.SetLimits(m_bounds.Min.Z, m_bounds.Max.Z);
            }

            // For elevation display, the bounds and colour ramp limits must be refreshed before
            // redrawing. Otherwise colours use stale Z limits.
            ReDraw();
            if (OnShowProperties != null)
                OnShowProperties(this, e);

            // update property change
            OnPropertiesChanged(sender, e);
        }

        /// <summary>
        /// show the grid labels on context menu strip
        /// </summary>
        /// <param name="sender">the context menu</param>
        /// <param name="e">a mouse click event</param>
        protected void gridLabels_Click(object? sender, EventArgs e)
        {
            // cast event sender
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // get the index of selected labels
            // set the value inside the Gridlabels and use it for results
            short index = Convert.ToInt16(item.Tag);
            // As with properties, the Tag index is cast to GridLabels, so gridLabelsNames must
            // follow that enum's order.
            LabelType = (GridLabels)index;

            // set menu item checked value and display it in the context menu
            var parent = item.GetCurrentParent();
            foreach (ToolStripMenuItem mItem in parent.Items)
            {
                mItem.Checked = (mItem == item);
            }

            // Labels are rebuilt before the redraw so the new label type is drawn in the same
            // refresh.
            RedrawLabels();
            ReDraw();
            OnPropertiesChanged(sender, e);
        }

        /// <summary>
        /// zoom to the layer in main viewing area
        /// </summary>
        /// <param name="sender">context menu</param>
        /// <param name="e">a mouse click event</param>
        public override void ViewExtentClick(object? sender, EventArgs e)
        {
            // update the bounds
            UpdateBounds();
            // Bounds are recomputed first so the zoom uses the grid's current node extent.
            base.ViewExtentClick(sender, e);
        }

        /// <summary>
        /// On Mouse clcik event change the matrix indices of the grid
        /// </summary>
        /// <param name="sender">ToolStripMenuItem object</param>
        /// <param name="e">clikc event</param>
        public void modifyIndices_Click(object? sender, EventArgs e)
        {
            var item = (ToolStripMenuItem)sender;
            // The index follows the order of gridIndicesNames in the context menu. Reordering
            // either one changes which operation runs.
            short index = Convert.ToInt16(item.Tag);
            switch (index)
            {
                // transpose the i and j indicies
                case 0:
                    TransposeIJIndices();
                    break;

                // flip the i indices
                case 1:
                    FlipIIndices();
                    break;

                // flip the j indices
                case 2:
                    FlipJIndices();
                    break;

                // rotate the grid node clock wise
                case 3:
                    RotateIndicesCW();
                    break;

                // rotate the grid node counte clock wise
                case 4:
                    RotateIndicesCCW();
                    break;
            }

            RedrawLabels();
            ReDraw();
            OnPropertiesChanged(sender, e);
        }

        /// <summary>
        /// update a newly created grid
        /// </summary>
        /// <param name="sender">grid selection</param>
        /// <param name="e">toggle update</param>
        public override void RefreshClick(object? sender, EventArgs e)
        {
            // Flags are recomputed before drawing so the redraw reflects a newly created or edited
            // grid.
            UpdateFlags(true);
            ReDraw();
            OnPropertiesChanged(sender, e);
        }

        /// <summary>
        /// show the grid when it is being selected from the dialog window
        /// </summary>
        /// <param name="sender">grid selection</param>
        /// <param name="e">mouse click event</param>
        public void ShowGridMapClick(object? sender, EventArgs e)
        {
            // checked if the "showcellMap" action is being used
            if (ShowCellMap != null)
                // execute the show cell map event action
                ShowCellMap(this, e);
        }

        /// <summary>
        /// create Scatter data
        /// </summary>
        /// <param name="sender">the node data values</param>
        /// <param name="e">create scatter data</param>
        public void CreateScatterData(object? sender, EventArgs e)
        {
            // The range defaults to the whole grid. A GridBlock sender narrows it to that block's
            // inclusive I1..I2, J1..J2.
            int count = 0;
            // initialize scatter layer object
            var layer = new ScatterLayer(m_viewer);
            // set the coordinate system
            layer.SetCoordSys(_coordSys);

            // loop through the grid node points in the bounding box
            int I1 = 0, I2 = m_NX - 1, J1 = 0, J2 = m_NY - 1;
            // The menu click passes a ToolStripMenuItem as sender, so the whole grid is used.
            // Passing a GridBlock exports only that block.
            if (sender is GridBlock)
            {
                // get grid block object
                GridBlock block = (GridBlock)sender;

                // store the i and j values
                I1 = block.I1;
                // Block bounds are inclusive node indices, matching the <= in the loops below.
                J1 = block.J1;
                I2 = block.I2;
                J2 = block.J2;
            }

            // loop through each grid points to get the node x, y, and z values
            for (int i = I1; i <= I2; i++)
            {
                for (int j = J1; j <= J2; j++)
                {
                    // get the grid node and the grid dimensions
                    var node = m_nodes[i, j];
                    // checked if the node is null or with missing values
                    if (node != null && node.IsValid && node.IsValidZ)
                    {
                        // add grid point to scatter layer
                        layer.AddPoint(node.X, node.Y, node.Z);
                        count++;
                    }
                }
            }

            // store the scatter layer information if count is not null
            if (layer.Objects.Count > 0)
            {
                // The layer is added only when at least one node had valid X, Y and Z. Otherwise
                // nothing is added and no message is shown.
                layer.Name = "XYZ from " + Name;
                // add the event handler to view extent and properties changed event
                layer.OnViewExtent += ViewExtentClick;
                layer.PropertiesChanged += OnPropertiesChanged;
                // The new layer reports back through this layer's view-extent and property
                // handlers.
                m_manager.AddLayer(layer, true, true);
                m_manager.UpdateLayerControl(sender, e);
            }
        }


        /// <summary>
        /// export the curvilinear grid 
        /// </summary>
        /// <param name="sender">export grid file dialog box</param>
        /// <param name="e">file save event</param>
        /// 
        public void ExportGrid(object? sender, EventArgs e)
        {
            // initialize the SaveFileDocument and set the necessary values
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Export Grid";
            // The order of this filter list is what the FilterIndex switch below depends on.
            // Adding or moving an entry shifts every case.
            dlg.Filter =
                "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|Delft3D RGF Grid (*.grd)|*.grd|Delft3D Depth (*.dep)|*.dep|MIKE Mesh (*.mesh)|*.mesh|" +
                "ECOMSED Grid Files|*.*|SEAGRID Generated Files (*.dat,*.txt,*.grd)|*.dat;*.txt;*.grd|Grid95 Node Files|*.grd;*.dat;*.txt|CH3D Files|fort.*;*.grd;*.inp";
            // FilterIndex is 1-based, so 1 selects the first (Grid+) entry.
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            // Nothing is written if the dialog is cancelled.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // update the grid zones
                UpdateUtmZone();

                // get the coordinate values
                CoordinateSystem coordSys = _coordSys;
                // display the wait symbol when executing 
                Cursor.Current = Cursors.WaitCursor;

                // Cases follow the filter order: 1 Grid+, 2 RGF, 3 depth, 4 MIKE mesh, 5 and 6 the
                // ECOMSED call with and without blocks, 7 Grid95, 8 CH3D.
                switch (dlg.FilterIndex)
                {
                    // Grid+ and the formats that take coordSys are written in the layer's own
                    // system, since coordSys is set to _coordSys.
                    case 1:
                        // export grid to EVRALIX Grid+ 
                        WriteToFile(dlg.FileName, coordSys);
                        break;
                    case 2:
                        // export grid to Delft3D
                        WriteToFileRGF(dlg.FileName, coordSys);
                        break;
                    case 3:
                        // export grid to delft 3D bathymetry
                        WriteDepthToD3D(dlg.FileName);
                        break;
                    case 4:
                        // export grid to mike
                        WriteMeshToMIKE(dlg.FileName, coordSys);
                        break;
                    // Filter entry 5 calls the ECOMSED writer with blocks off.
                    case 5:
                        // export grid to ecomsed (without blocks)
                        WriteFileECOMSED(dlg.FileName, false);
                        break;
                    // Filter entry 6, the SEAGRID entry, calls the same ECOMSED writer with blocks
                    // on.
                    case 6:
                        // export grid to ecomsed (with blocks)
                        WriteFileECOMSED(dlg.FileName, true);
                        break;
                    case 7:
                        // export grid to grid95
                        WriteFileGrid95(dlg.FileName, coordSys);
                        break;
                    case 8:
                        // export grid to ch3d
                        WriteFileCH3D(dlg.FileName, coordSys);
                        break;
                }

                // turn off the wait symnbol 
                Cursor.Current = Cursors.Default;
                
                // check if the file has been generated 
                if (File.Exists(dlg.FileName))
                {
                    // show file generated message
                    var msg = "Grid has been exported successfully to " + dlg.FileName;
                    DialogService.Show(msg, "Export Grid");
                }

            }
        }

        /// <summary>
        /// Content of a Grid+ curvinlinear grid file
        /// </summary>
        /// <example>
        /// 
        /// * EVRALIX Grid+
        /// * The first line is grid+ file format version
        /// * The second line is # row, # col, coordinate system (1-cartesian, 2-utm),
        /// * utm zone : default 0, for northern hemisphere, 1,2,3...,60,
        /// *           for southern hemisphere, -1, -2, ..., -60,
        /// * 3 parameters (scale and shift for X and Y, default 1, 0, 0),
        /// * 2 parameters (scale and shift, default 1 and 0) for vertical units conversion Z.
        /// * The other lines: I, J (corner nodes), Cell Type, X, Y, Z LL Corner Coordinate
        /// Grid+Format=1.2
        /// 55    94 0     0    1.00000    0.00    0.00    1.0  0.0000 -999.00
        ///     1     1     0  3.36063110672763E+05  3.11977232825010E+06  6.448
        ///     2     1     0  3.36129322745418E+05  3.11977232825010E+06  6.528
        ///     3     1     0  3.36195534818073E+05  3.11977232825010E+06  6.588
        /// </example>
        /// <param name="fileName">string</param>
        /// <param name="coordSys">coordinate system</param>
        public override void WriteToFile(string fileName, CoordinateSystem coordSys)
        {
            double x, y;
            // Sentinel written for missing depth. The same value is written at the end of the
            // header line so a reader can recognise it.
            double undefval = -999.0;
            // Stays null when the target system equals the layer's own, so coordinates are then
            // written untouched.
            ICoordinateTransformation? trans = null;

            // transform spherical to cartesian grid
            if (coordSys != _coordSys)
            {
                // The transform runs from the layer's system to the requested one.
                CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
                trans = ctfac.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            // check if cooridnate system is cartesian or utm
            if (coordSys is ProjectedCoordinateSystem)
            {
                // A projected target writes coordinate type 0 with a UTM zone taken from the
                // target system. Anything else writes type 1 with zone 0.
                _utmZone = Cartography.GetUtmZone(_utmZone, coordSys);
                m_coordsys = 0;
            }
            else
            {
                // Type 1 with zone 0 is written for any system that is not projected.
                m_coordsys = 1;
                _utmZone = 0;
            }

            // initialize Grid+ file object
            StreamWriter sw = new StreamWriter(fileName);
            // The finally block closes the file even if a write throws, so no handle is left open.
            try
            {
                // write grid+ file information
                sw.WriteLine("* EVRALIX Grid+");
                // A time-stamp comment line. Readers must skip lines starting with "*".
                sw.WriteLine("* Time exported: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                sw.WriteLine("* The 1st line:  Grid+ file format version");
                sw.WriteLine("* The 2nd line: # row, # col, coordinate system (0-Cartesian),");
                sw.WriteLine("*               UTM zone (default 0, > 0 for northern hemisphere, < 0 for southern hemisphere),");
                sw.WriteLine("*               3 parameters (scale and shift for X and Y, default 1, 0, 0),");
                sw.WriteLine("*               2 parameters (scale and shift, default 1 and 0) for vertical units conversion Z.");
                sw.WriteLine("* Other lines:  I, J (corner nodes), Cell Type, X, Y, Z LL Corner Coordinate");
                // The version line must come right before the size line, as the header comments
                // above describe.
                sw.WriteLine("Grid+Format=1.2");
                // Column widths: 5-wide integers for sizes, type and zone, then the scale and
                // shift values. For a 55 by 94 Cartesian grid this gives "    55    94     0     0
                // 1.00 0.00 0.00 1.00 0.00 -999".
                sw.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4:F} {5:F} {6:F} {7:F} {8:F} {9}",
                    m_NX, m_NY, m_coordsys, _utmZone, m_scale.X, m_shift.X, m_shift.Y, m_scale.Z, m_shift.Z, undefval);

                // loop through each grid nodes
                for (int i = 0; i < m_NX; i++)
                {
                    for (int j = 0; j < m_NY; j++)
                    {
                        // checked if the grid node are not null
                        if (m_nodes[i, j] != null && m_nodes[i, j].IsValid)
                        {
                            // set x and y values
                            x = m_nodes[i, j].X;
                            // The transform is applied only when the coordinates are valid in the
                            // target system. Otherwise the original X and Y are written unchanged.
                            y = m_nodes[i, j].Y;

                            // conver nan value to the one Grid+ can handle
                            var depth = !double.IsNaN(m_nodes[i, j].Z) ? m_nodes[i, j].Z : undefval;

                            // transform coordinate axis system
                            if (trans != null && Cartography.IsCoordinatesValid(x, y, coordSys))
                            {
                                // transform the coordinates
                                (x, y) = Cartography.Transform(trans, m_nodes[i, j].X, m_nodes[i, j].Y);
                            }

                            // write node value to file line
                            sw.WriteLine(" {0,5} {1,5} {2,5} {3,20:0.00000000000000e+0} {4,20:0.00000000000000e+0} {5,8:F3}",
                                i + 1, j + 1, m_nodes[i, j].Code, x, y, depth);
                        }
                    }
                }
            }
            finally
            {
                // Disposing flushes buffered lines to the file before it is closed.
                sw?.Dispose();
            }
        }
    }
}
