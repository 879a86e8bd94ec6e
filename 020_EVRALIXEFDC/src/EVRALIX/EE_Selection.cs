/*
 * Manages a selection of EFDC grid cells held in the base Selection's object list: cells are added
 * along straight paths, inverted, saved to and reloaded from a text file, and turned into
 * polylines, outlines, transects or XYZ exports. Adding, inverting and loading set the affected
 * cells' IsSelected flags to match membership and then call Changed. The model must be set before
 * adding cells or loading a file, and switching models empties the list. Polyline, transect and
 * XYZ output take cells in ascending ID order rather than selection order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX
{
    /// <summary>
    /// Selection class for EFDC
    /// </summary>
    public class EE_Selection : Selection, IDisposable
    {
        /// <summary>
        /// EFDC Model associated with this selection
        /// </summary>
        protected Model m_model = null;
        
        /// <summary>
        /// Drops the model and layer references and empties the list; cells' IsSelected flags are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            // Clear and release handles
            m_objects.Clear();
            m_layer = null;
            m_model = null;
        }

        /// <summary>
        /// Set/get EFDC Model
        /// </summary>
        public Model Model
        {
            get { return m_model; }
            set 
            {
                // Assigning the same model keeps the selection; a different one empties the list
                // without resetting any cell's IsSelected flag.
                if (m_model != value)
                {
                    m_model = value;
                    m_objects.Clear();
                }
            }
        }

        /// <summary>
        /// Returns a sequential list of cells between a pair of cells in the grid
        /// </summary>
        /// <param name="model">EFDC Model</param>
        /// <param name="first">First cell on the path</param>
        /// <param name="last">Last cell on the path</param>
        /// <returns>List of cells</returns>
        public static List<Cell> CellPath(Model model, Cell first, Cell last)
        {
            List<Cell> lst = new List<Cell>();

            // The variables named col take Row and those named row take Col, and Grid.Cell later
            // receives the Col-derived value first; keep these pairings together when changing
            // either side.
            int col1 = first.Row;
            int row1 = first.Col;

            int col2 = last.Row;
            int row2 = last.Col;

            int cold = col2 - col1;
            int rowd = row2 - row1;

            // The step count is the larger index span, so the longer axis advances by one per step
            // and no cell repeats; Math.Max(count, 1) lets first == last yield one cell without
            // dividing by zero. Example: Row 2→6, Col 3→5 gives 4 steps; Math.Round rounds halves
            // to even, so the Col-derived values run 3, 3, 4, 5, 5.
            double count = (Math.Abs(cold) > Math.Abs(rowd)) ? Math.Abs(cold) : Math.Abs(rowd);

            for (int i = 0; i <= count; i++)
            {
                int col = col1 + (int)(Math.Round(i * cold / Math.Max(count, 1)));
                int row = row1 + (int)(Math.Round(i * rowd / Math.Max(count, 1)));

                // Positions without a cell are skipped, so the path can hold fewer than count + 1
                // cells.
                Cell c = model.Grid.Cell(row, col);
                
                if (c != null)
                    lst.Add(c);
            }

            return lst;
        }

        /// <summary>
        /// Adds cells to a selection starting at the first and ending at the last
        /// </summary>
        /// <param name="first">first cell on the path</param>
        /// <param name="last">last cell on the path</param>
        public void AddCells(Cell first, Cell last)
        {
            // Needs m_model; path cells already listed are not added twice but are still flagged.
            List<Cell> lst = CellPath(m_model, first, last);
            
            foreach (Cell cell in lst)
            {
                if (!m_objects.Contains(cell))
                    m_objects.Add(cell);

                cell.IsSelected = true;
            }
            Changed(null, null);
        }
        
        /// <summary>
        /// Inverts the current selection of cells
        /// </summary>
        public void Invert()
        {
            if (m_model != null)
            {
                // Builds a fresh list of every grid cell not currently listed, dropping any
                // non-cell objects. Flipping IsSelected matches the new list only if the flags
                // matched membership before the call.
                List<object> lst = new List<object>();
                foreach (Cell cell in m_model.Grid.Cells)
                {
                    if (!m_objects.Contains(cell))
                        lst.Add(cell);

                    cell.IsSelected = !cell.IsSelected;
                }
                m_objects = lst;
                Changed(null, null);
            }
        }

        /// <summary>
        /// Returns a single cell from the selection list
        /// </summary>
        /// <returns>Cell selected</returns>
        public Cell AsGridCell()
        {
            // Null for an empty or multiple selection or a lone non-cell object, so callers can
            // use it to test for exactly one selected cell.
            if (m_objects.Count != 1)
                return null;

            if (!(m_objects[0] is Cell))
                return null;

            return (Cell)m_objects[0];
        }

        /// <summary>
        /// Returns a list of cells selected
        /// </summary>
        /// <returns>Selected cells ordered by ID</returns>
        public List<Cell> AsGridCells()
        {
            // Non-cell objects are skipped and the result is sorted by ascending ID, so consumers
            // see grid order rather than selection order.
            List<Cell> cells = new List<Cell>();

            // Collect cells
            foreach (object o in m_objects)
            {
                if (o is Cell)
                    cells.Add((Cell)o);
            }

            // Sort them
            cells = cells.OrderBy(c => c.ID).ToList();

            return cells;
        }

        /// <summary>
        /// Create a transect line from a list of selected cells
        /// </summary>
        /// <returns>Transect polyline</returns>
        public Polyline3D CreateTransect()
        {
            var cells = AsGridCells();
            return Transect.CreateTransectFromCells(cells);
        }

        /// <summary>
        /// Create a polyline connecting the highlighted cells
        /// </summary>
        /// <returns>Polyline object tracing the cells</returns>
        public Polyline3D CreatePolyline()
        {
            if ((m_objects != null) && (m_objects.Count > 0))
            {
                // Each cell adds its centre at z = 0 in ascending ID order; a selection of only
                // non-cell objects gives an empty polyline, and an empty list gives null.
                var cells = from c in m_objects where c is Cell orderby ((Cell)c).ID select c;
                if (cells != null)
                {
                    var pline = new Polyline3D();
                    foreach (object o in cells)
                    {
                        Cell c = o as Cell;
                        pline.Add(new Point3D(c.Xc, c.Yc, 0));
                    }
                    return pline;
                }
            }
            return null;
        }

        public List<Polyline3D> CreateOutline()
        {
            List<Polyline3D> lst = new List<Polyline3D>();
            List<Cell> cells = new List<Cell>();
            foreach (object o in m_objects)
            {
                if (o is Cell)
                    cells.Add((Cell)o);
            }

            if (cells.Count < 1)
                return null;

            Grid grid = cells[0].Grid;

            // Resets every grid cell's IsSelected flag to match the selection because the
            // neighbour tests below read those flags; this changes display state and does not call
            // Changed.
            foreach (Cell c in grid.Cells)
                c.IsSelected = cells.Contains(c);

            // Cells whose four neighbours are all selected are interior and are removed after the
            // scan, so the list isn't altered while enumerated and the flags still describe the
            // full selection; Grid.Outline then gets only boundary cells.
            List<Cell> lstRemove = new List<Cell>();
            foreach (Cell c in cells)
            {
                if (c.West != null && c.West.IsSelected)
                {
                    if (c.North != null && c.North.IsSelected)
                    {
                        if (c.East != null && c.East.IsSelected)
                        {
                            if (c.South != null && c.South.IsSelected)
                            {
                                lstRemove.Add(c);
                            }
                        }
                    }
                }
            }
            foreach (Cell c in lstRemove)
            {
                cells.Remove(c);
            }

            lst = grid.Outline(cells);

            return lst;
        }

        /// <summary>
        /// Export the selected cells geometry and a field layer to a XYZ file
        /// </summary>
        /// <param name="fileName">File path and name</param>
        /// <param name="layer">Layer to export</param>
        public void ExportSelection(string fileName, IScalarFieldLayer layer)
        {
            if (layer == null || layer.Data == null)
            {
                DialogService.Show("You must select a layer to export!");
                return;
            }

            if ((m_objects != null) && (m_objects.Count > 0))
            {
                var cells = from c in m_objects where c is Cell orderby ((Cell)c).ID select c;
                if (cells != null)
                {
                    try
                    {
                        // The extension is always replaced with .xyz, so the written file can
                        // differ from fileName.
                        using (StreamWriter sw = new(Path.ChangeExtension(fileName, ".xyz")))
                        {
                            foreach (object o in cells)
                            {
                                Cell c = o as Cell;
                                // Layer data is indexed by ID - 1, so cell ID 1 reads Data[0]; a
                                // cell whose index falls outside the data is written as -999.
                                int id = c.ID - 1;
                                float val = (id >= 0 && id < layer.Data.Length) ? layer.Data[id] : -999.0f;
                                sw.WriteLine($"{c.Xc:F2} {c.Yc:F2} {val:F4}");
                            }
                        }
                    }
                    catch (Exception e) { CommonLib.ShowReadWriteFileError(fileName, e, true); }
                }
            }
            else
                DialogService.Show("There is no selected cell to export!\nIf you want to export all grid cells, \nRMC on an layer and select export option.");
        }

        /// <summary>
        /// Saves the selection to a space separated file
        /// </summary>
        /// <param name="filename">Name and path for file</param>
        public void SaveSelection(string filename)
        {
            // Writes nothing without a model or with an empty selection. The file holds a version
            // line, the work path, the object count (including non-cell objects, which get no
            // line), then per cell ID + 1, Col, Row, centre and four corner x/y pairs, the 13
            // fields LoadSelection reads back by ID or by outline.
            if ((m_model != null) && (m_objects != null) && (m_objects.Count > 0))
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(filename))
                    {
                        sw.WriteLine("$SELVER=1.0");
                        sw.WriteLine(m_model.WorkPath);
                        sw.WriteLine($"{m_objects.Count}");
                        object obj;
                        Cell c;

                        for (int i = 0; i < m_objects.Count; ++i)
                        {
                            obj = m_objects[i];
                            if (obj is Cell)
                            {
                                c = obj as Cell;
                                sw.Write($"{c.ID + 1} {c.Col} {c.Row} {c.Xc:F3} {c.Yc:F3}");
                                for (int j = 0; j < 4; ++j)
                                    sw.Write($" {c.Nodes[j].Item1:F3} {c.Nodes[j].Item2:F3}");
                                sw.WriteLine();
                            }
                        }
                    }
                }
                catch (Exception e) { CommonLib.ShowReadWriteFileError(filename, e, true); }
            }
        }
        
        /// <summary>
        /// Loads a selection from a file written by SaveSelection
        /// </summary>
        /// <param name="fileName">Name and path for file</param>
        public void LoadSelection(string fileName)
        {
            // Does nothing without a model or when the file is missing; exceptions are shown
            // through ShowReadWriteFileError rather than thrown.
            if (m_model == null || !File.Exists(fileName))
                return;

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The first three lines are the header written by SaveSelection; cell lines
                    // follow.
                    string ver = sr.ReadLine();
                    string path = sr.ReadLine();
                    string[] split;
                    string lstr = sr.ReadLine();
                    // A file saved from the same work path is matched by ID: the saved ID + 1
                    // minus 2 gives ID - 1, so a saved 6 (cell ID 5) selects Cells[4]. A first
                    // field parsed as 0 becomes -2 and is skipped, as are indices at or above LC.
                    if (path == m_model.WorkPath)
                    {
                        int id;
                        m_objects.Clear();

                        while (!sr.EndOfStream)
                        {
                            lstr = sr.ReadLine();
                            split = lstr.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (split.Length > 0 && (id = Parse.ParseInt(split[0], 0, "") - 2) >= 0 && id < m_model.Grid.LC)
                                m_objects.Add(m_model.Grid.Cells[id]);
                        }
                    }
                    else
                    { // match cells by the saved cell outlines
                        // Each line with at least 13 fields gives a quadrilateral from fields 5 to
                        // 12, with the previous coordinate passed as ParseDblSafe's fallback.
                        List<List<Point3D>> selPolyLst = 
                            new List<List<Point3D>>();
                        List<Point3D> lst = new List<Point3D>();

                        double x = 0; double y = 0;
                        m_objects.Clear();

                        while (!sr.EndOfStream)
                        {
                            lstr = sr.ReadLine();
                            split = lstr.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (split.Length > 12)
                            {
                                lst = new List<Point3D>();
                                for (int i = 0; i < 4; ++i)
                                {
                                    x = Parse.ParseDblSafe(split[2 * i + 5], x);
                                    y = Parse.ParseDblSafe(split[2 * i + 6], y);
                                    lst.Add(new Point3D(x, y, 0));
                                }
                                selPolyLst.Add(lst);
                            }
                        }
                        
                        // A grid cell is selected when its centroid lies inside any saved outline,
                        // so matching goes by location rather than ID.
                        foreach (Cell cell in m_model.Grid.Cells)
                        {
                            if (!m_objects.Contains(cell))
                            {
                                foreach (List<Point3D> lst2 in selPolyLst)
                                {
                                    if (PointInPolygon.CrossingsTest(cell.Centroid, lst2, false))
                                    {
                                        m_objects.Add(cell);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Flags are resynchronised for every cell, clearing those not loaded, before
                    // Changed is called.
                    foreach (Cell cell in m_model.Grid.Cells)
                        cell.IsSelected = m_objects.Contains(cell);
                    Changed(null, null);
                }
            }
            catch (Exception e) { CommonLib.ShowReadWriteFileError(fileName, e, true); }
        }

    }
}
