/*
 * Keeps a selection of objects on top of the base Selection and ties it to one EFDC model, whose
 * grid cells are the main selectable items. Cells are added along a line between two cells, by
 * inverting the selection, or by reading a saved selection file. Each of these updates both the
 * shared object list and each cell's IsSelected flag, then calls Changed. Selected cells can
 * become a transect, a centre polyline, an outline, an XYZ export of a layer or a selection file
 * that LoadSelection reads back. Drawing walks the list and renders each kind of object in red
 * with yellow accents through OpenGL and the viewer.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using OpenTK.Graphics.OpenGL;
using System.Linq;
using System.Xml.Linq;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX
{
    /// <summary>
    /// Selection bound to an EFDC model; once a model is assigned this class disposes it in
    /// Dispose, so the caller must not dispose it separately.
    /// </summary>
    public class EE_Selection : Selection, IDisposable
    {
        /// <summary>
        /// Model whose grid cells are selected; null until assigned, and set back to null by
        /// Dispose.
        /// </summary>
        protected EFDC.Model m_model;
        
        /// <summary>
        /// Disposes the model and nulls the field, so a second call does nothing; the object list
        /// itself is not cleared.
        /// </summary>
        public void Dispose()
        {
            if (m_model != null)
            {
                m_model.Dispose();
                m_model = null;
            }
        }

        /// <summary>
        /// Assigning a different model clears the object list, because objects picked from the old
        /// grid are dropped; assigning the same instance keeps the selection, and the replaced
        /// model is not disposed here.
        /// </summary>
        public EFDC.Model Model { get => m_model; set { if (m_model != value) { m_model = value; m_objects.Clear(); } } }

        #region Methods

        #region Legacy

        /// <summary>
        /// Adds every cell on a straight line from first to last, stepping along the longer of the
        /// column and row spans so no step skips a column or row; Model must already be set.
        /// Example: col 2 row 3 to col 6 row 5 gives dc 4, dr 2 and max 4, so i runs 0 to 4 and
        /// visits columns 2 to 6 with rows 3, 3, 4, 5, 5.
        /// </summary>
        public void AddCells(EFDC.Cell first, EFDC.Cell last)
        {
            int r1 = first.Row;
            int c1 = first.Col;
            int r2 = last.Row;
            int c2 = last.Col;
            int i, r, c;
            EFDC.Cell cell;

            int dc = c2 - c1;
            int dr = r2 - r1;

            // Held at least 1 so the divisions below stay defined when first and last are the same
            // cell; the loop then runs twice on that cell, and the Contains check stops it from
            // being added twice.
            double max = Math.Max(1, (Math.Abs(dc) > Math.Abs(dr) ? Math.Abs(dc) : Math.Abs(dr)));

            for (i = 0; i <= max; i++)
            {
                // Math.Round defaults to banker's rounding, so a half step goes to the even value:
                // 0.5 becomes 0 and 1.5 becomes 2 in the example above.
                c = c1 + (int)Math.Round(i * dc / max);
                r = r1 + (int)Math.Round(i * dr / max);

                // Grid.Cell takes column before row; a null result is skipped for both the list
                // and the flag.
                cell = m_model.Grid.Cell(c, r);

                if (cell != null && !m_objects.Contains(cell))
                    m_objects.Add(cell);
                // The flag is set even when the cell was already listed, keeping the flag in step
                // with the list.
                if (cell != null)
                    cell.IsSelected = true;
            }

            Changed(null, null);
        }
        /// <summary>
        /// Builds the new list from grid cells that were not in the old list, so any non-cell
        /// objects in the selection are dropped. Each flag is toggled rather than recomputed, so
        /// the flags match the new list only if they matched the old one.
        /// </summary>
        public void Invert()
        {
            if (m_model != null)
            {
                System.Collections.Generic.List<object> objects = new List<object>();

                foreach (EFDC.Cell cell in m_model.Grid.Cells)
                {
                    if (!m_objects.Contains(cell))
                        objects.Add(cell);

                    cell.IsSelected = !cell.IsSelected;
                }
                m_objects = objects;
                Changed(null, null);
            }
        }
        /// <summary>
        /// Returns the cell only when exactly one object is selected and it is a cell; otherwise
        /// returns null, including when one cell sits alongside other objects.
        /// </summary>
        public EFDC.Cell AsGridCell()
        {
            if (m_objects.Count != 1 || !(m_objects[0] is EFDC.Cell))
                return null;
            else
                return (EFDC.Cell)m_objects[0];
        }
        /// <summary>
        /// Filters the selection down to cells and sorts them by ascending ID, so the order in
        /// which cells were picked does not matter; returns an empty list when no cells are
        /// selected.
        /// </summary>
        public List<EFDC.Cell> AsGridCells()
        {
            List<EFDC.Cell> cells = new List<EFDC.Cell>();
            foreach (object o in m_objects)
            {
                if (o is EFDC.Cell)
                    cells.Add((EFDC.Cell)o);
            }
            cells = cells.OrderBy(c => c.ID).ToList();
            return cells;
        }
        /// <summary>
        /// The transect is built from the ID-sorted cells returned by AsGridCells.
        /// </summary>
        public Polyline3D CreateTransect()
        {
            List<EFDC.Cell> cells = AsGridCells();
            return EFDC.Transect.CreateTransectFromCells(cells);
        }
        /// <summary>
        /// Builds a flat polyline (z = 0) through cell centres in ID order. Returns null when the
        /// selection is null or empty; when objects exist but none are cells, the result is an
        /// empty polyline.
        /// </summary>
        public Polyline3D CreatePolyline()
        {
            if (m_objects != null && m_objects.Count > 0)
            {
                // The query is deferred and is only evaluated when the foreach below enumerates
                // it.
                var list = from o in m_objects where o is EFDC.Cell orderby (((EFDC.Cell)o).ID) select o;

                if (list != null)
                {
                    Polyline3D line = new Polyline3D();

                    foreach (object o in list)
                    {
                        EFDC.Cell cell = o as EFDC.Cell;
                        line.Add(new Point3D(cell.Xc, cell.Yc, 0.0));
                    }
                    return line;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null when no cells are selected. As a side effect, it rewrites IsSelected on
        /// every cell of the grid so the flags match the selected cells. Interior cells are then
        /// dropped before the remaining cells are handed to grid.Outline.
        /// </summary>
        public List<Polyline3D> CreateOutline()
        {
            List<Polyline3D> outline = new List<Polyline3D>();

            // create a list of selected cells (selection could have objects other than cells)
            List<EFDC.Cell> cells = new List<EFDC.Cell>();

            foreach (object o in m_objects)
            {
                if (o is EFDC.Cell)
                    cells.Add((EFDC.Cell)o);
            }
            if (cells.Count < 1)
                return null;

            // get a reference to the grid
            EFDC.Grid grid = cells[0].Grid;

            // set the selected status for our cells to "selected"
            foreach (EFDC.Cell cell in grid.Cells)
                cell.IsSelected = cells.Contains(cell);

            // create a list of cells to be removed  (because they are not on the outline)
            List<EFDC.Cell> remove = new List<EFDC.Cell>();

            // A cell missing any neighbour, such as one on the grid edge, is kept as boundary.
            // Example: a selected 3x3 block keeps its 8 rim cells and drops only the centre one.
            foreach (EFDC.Cell cell in cells)
            {
                // if this cell has neighbors on all 4 sides, and they are all included in our list
                if (cell.West != null && (cell.West.IsSelected) &&
                    cell.North != null && (cell.North.IsSelected) &&
                    cell.East != null && (cell.East.IsSelected) &&
                    cell.South != null && (cell.South.IsSelected))
                {
                    remove.Add(cell); // then it is not on the outline - add it to the remove list
                }
            }

            // remove the non-outline cells from our list
            foreach (EFDC.Cell cell in remove)
            {
                // Removal runs after the scan because removing from cells while the foreach
                // enumerates it would throw.
                cells.Remove(cell);
            }

            // now get the outline polyline set - this relies on the cells in the grid IsSelected flag
            outline = grid.Outline(cells);

            return outline;
        }

        /// <summary>
        /// Writes the selected cells to fileName with its extension forced to .xyz, one line per
        /// cell in ID order giving centre X, centre Y and the layer value at index ID minus 1. For
        /// example, cell ID 1 reads Data[0]. An index outside the data array writes -999.
        /// </summary>
        public void ExportSelection(string fileName, EFDC.EE_Surface layer)
        {
            if (layer == null || layer.Data == null)
            {
                DialogService.Show("You must select a layer to export!");
                return;
            }

            if (m_objects != null && m_objects.Count > 0)
            {
                var list = from o in m_objects where o is EFDC.Cell orderby (((EFDC.Cell)o).ID) select o;

                if (list != null)
                {
                    try
                    {
                        using (StreamWriter w = new StreamWriter(Path.ChangeExtension(fileName, ".xyz")))
                        {
                            foreach (object o in list)
                            {
                                EFDC.Cell cell = o as EFDC.Cell;
                                int idx = cell.ID - 1;
                                float data = ((idx >= 0 && idx < layer.Data.Length) ? layer.Data[idx] : -999f);

                                // Coordinates are written with two decimals and the value with
                                // four.
                                w.WriteLine("{0:F2} {1:F2} {2:F4}", cell.Xc, cell.Yc, data);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read and write failures are reported through CommonLib instead of being
                        // thrown to the caller.
                        CommonLib.ShowReadWriteFileError(fileName, ex, true);
                    }
                }
            }
            else
            {
                DialogService.Show("There is no selected cell to export!\nIf you want to export all grid cells, \nRMC on an layer and select export option.");
            }
        }
        /// <summary>
        /// Writes the version header, the model WorkPath and the count of all selected objects, not
        /// just cells. It then writes one line per cell: ID + 1, column, row, centre X and Y, and
        /// four node X,Y pairs, for 13 fields in all. Nothing is written when there is no model or
        /// the selection is empty.
        /// </summary>
        public void SaveSelection(string filename)
        {
            if (m_model != null && m_objects != null && m_objects.Count > 0)
            {
                try
                {
                    using (StreamWriter w = new StreamWriter(filename))
                    {
                        w.WriteLine("$SELVER=1.0");
                        w.WriteLine(m_model.WorkPath);
                        w.WriteLine("{0}", m_objects.Count);

                        foreach (object o in m_objects)
                        {
                            if (o is EVRALIX.EFDC.Cell)
                            {
                                EFDC.Cell cell = o as EFDC.Cell;

                                w.Write("{0} {1} {2} {3:F3} {4:F3}", cell.ID + 1, cell.Col, cell.Row, cell.Xc, cell.Yc);
                                // Reads the first four entries of Nodes, so every selected cell
                                // needs at least four nodes.
                                for (int i = 0; i < 4; i++)
                                    w.Write(" {0:F3} {1:F3}", cell.Nodes[i].Item1, cell.Nodes[i].Item2);
                                w.WriteLine();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(filename, ex, true);
                }
            }
        }
        /// <summary>
        /// Returns silently when no model is set or the file does not exist; the header line is
        /// read but not checked. The saved path picks how cells are matched: by stored index when
        /// it equals the model's WorkPath, otherwise by stored cell geometry.
        /// </summary>
        public void LoadSelection(string fileName)
        {
            if (m_model == null)
                return;

            if (File.Exists(fileName))
            {
                try
                {
                    using (StreamReader r = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string[] items;
                        string header = r.ReadLine();
                        string path = r.ReadLine();
                        string size = r.ReadLine(); // unused

                        // This is an exact, case-sensitive string comparison.
                        if (path == m_model.WorkPath)
                        {
                            // Loading replaces the current selection.
                            m_objects.Clear();
                            while (!r.EndOfStream)
                            {
                                string line = r.ReadLine();
                                items = line.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                if (items.Length > 0)
                                {
                                    // The first field minus 2 is used as the index into
                                    // Grid.Cells; an unparsable field falls back to 0, giving -2,
                                    // and is skipped. Example: a field of 5 selects Cells[3].
                                    int idx = Utilities.ParseInt(items[0], 0, "") - 2;
                                    if (idx >= 0 && idx < m_model.Grid.LC)
                                    {
                                        m_objects.Add(m_model.Grid.Cells[idx]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // model workpath has changed - read cell geometry and compare to model
                            List<List<Point3D>> cells = new List<List<Point3D>>();
                            List<Point3D> points = new List<Point3D>();
                            double x = 0, y = 0;

                            m_objects.Clear();

                            // On the geometry path, every line with at least 13 fields yields four
                            // corner points from fields 5 to 12. A model cell is selected when its
                            // centroid falls inside any of those quads.
                            while (!r.EndOfStream)
                            {
                                string line = r.ReadLine();
                                items = line.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                if (items.Length > 12)
                                {
                                    points = new List<Point3D>();
                                    for (int i = 0; i < 4; i++)
                                    {
                                        // A field that fails to parse reuses the previous
                                        // coordinate, so an unreadable second-corner X repeats the
                                        // first corner's X.
                                        x = Utilities.ParseDblSafe(items[i * 2 + 5], x, "");
                                        y = Utilities.ParseDblSafe(items[i * 2 + 6], y, "");
                                        points.Add(new Point3D(x, y, 0));
                                    }
                                    cells.Add(points);
                                }
                            }

                            foreach (EFDC.Cell cell in m_model.Grid.Cells)
                            {
                                if (!m_objects.Contains(cell))
                                {
                                    foreach (List<Point3D>
                                        quad in cells)
                                    {
                                        // Break stops at the first quad containing the centroid,
                                        // so each cell is added at most once.
                                        if (PointInPolygon.CrossingsTest(cell.Centroid, quad, false))
                                        {
                                            m_objects.Add(cell);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // On both paths, all grid flags are resynced to the loaded list before Changed
                    // is called; this runs inside the try, so a read error skips it.
                    foreach (EFDC.Cell cell in m_model.Grid.Cells)
                        cell.IsSelected = m_objects.Contains(cell);
                    Changed(null, null);
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Objects wrapped in SelectedObject are drawn according to their type, and everything else
        /// goes to DrawObject. The colour is reset to black at the end so later drawing does not
        /// inherit red or yellow.
        /// </summary>
        public void Draw(Viewer viewer, ICoordinateTransformation trans, float level, bool showOrigin)
        {
            foreach (object o in m_objects)
            {
                if (o is SelectedObject) // EE objects added to selection
                {
                    SelectedObject so = (SelectedObject)o;

                    switch (so.Type)
                    {
                        case ObjectType.DrifterSite:
                            {
                                EFDC.ShipInfo site = null;

                                if (so.Objects[0] is EFDC.ShipInfo)
                                    site = (EFDC.ShipInfo)so.Objects[0];

                                if (site != null)
                                {
                                    // Layer time is in days after BaseDate; for example, a Time of
                                    // 1.5 is 36 hours after it.
                                    DateTime js = so.Layer.BaseDate.AddDays(so.Layer.Time);

                                    EFDC.ShipTrackPoint position = site.GetPosition(js, so.Layer.BaseDate);

                                    if (position != null)
                                    {
                                        site.Draw(viewer, trans, position, Color.Black, Color.Yellow, 0);
                                    }
                                }

                            }
                            break;

                        // Draws all of the site's tracks in red when ShowAllTracks is set.
                        // Otherwise it uses the track in Objects[1] when Level exceeds 1, or the
                        // site's first track. The point comes from Objects[2] when Level exceeds
                        // 2, or from the track's first point.
                        case ObjectType.ShipWakeSite:
                        case ObjectType.ShipSite:
                            {
                                EFDC.ShipInfo site = null;
                                EFDC.ShipTrack track = null;
                                EFDC.ShipTrackPoint point = null;

                                if (so.Objects[0] is EFDC.ShipInfo)
                                    site = (EVRALIX.EFDC.ShipInfo)so.Objects[0];

                                if (site != null && site.ShowAllTracks)
                                {
                                    site.Draw(Color.Red);
                                }
                                else
                                {
                                    // validate
                                    if (so.Level > 1 && so.Objects[1] is EFDC.ShipTrack)
                                        track = (EFDC.ShipTrack)so.Objects[1];
                                    else if (site != null && site.Tracks != null && site.Tracks.Count > 0)
                                        track = site.Tracks[0];

                                    if (so.Level > 2 && so.Objects[2] is EFDC.ShipTrackPoint)
                                        point = (EFDC.ShipTrackPoint)so.Objects[2];
                                    else if (track != null && track.track != null && track.track.Count > 0)
                                        point = track.track[0];

                                    if (site != null && site.Parent != null)
                                    {
                                        site.Parent.DrawShip(viewer, trans, site, Color.Red);
                                    }

                                    if (track != null)
                                    {
                                        // draw centerline always
                                        track.DrawLine(viewer, trans, Color.Red, DateTime.MinValue, float.MaxValue, 0.0f, 0.0f);

                                        // draw all the points
                                        GL.PointSize(4);
                                        GL.Color3(Color.Red);
                                        track.DrawPoints(viewer, trans, DateTime.MinValue, 0.0f, 0.0f);
                                    }

                                    if (point != null)
                                    {
                                        // The inverse transform lets viewer.Distance turn 6 screen
                                        // pixels into map units for the marker box.
                                        ICoordinateTransformation m_CoordTrans = Cartography.GetInvCoordTrans(trans);

                                        double dPix = viewer.Distance(6, m_CoordTrans);

                                        GL.Color4(Color.Red);
                                        viewer.FillBox((float)point.x, (float)point.y, (float)dPix, trans);
                                        GL.Color4(Color.Yellow);
                                        viewer.DrawBox((float)point.x, (float)point.y, (float)dPix, trans);
                                    }
                                }
                            }
                            break;

                        default:
                            break;
                    }

                }
                else
                {
                    DrawObject(o, viewer, trans, level, showOrigin);
                }
            }
            GL.Color4(Color.Black);
        }

        /// <summary>
        /// Dispatches on the runtime type in a fixed order, so the first matching branch wins;
        /// objects of any type not listed draw nothing. It is static so it can draw a single object
        /// outside a selection.
        /// </summary>
        public static void DrawObject(Object obj, Viewer viewer, ICoordinateTransformation trans, float level, bool showOrigin)
        {
            if (obj is EFDC.Cell)
            {
                EFDC.Cell cell = obj as EFDC.Cell;

                cell.Draw(viewer, trans, level);

                // With showOrigin, node 0 of the cell is marked with a 6-pixel point at the given
                // level.
                if (showOrigin)
                {
                    GL.PointSize(6.0f);
                    GL.Begin(PrimitiveType.Points);
                    viewer.Vertex(cell.Nodes[0].Item1, cell.Nodes[0].Item2, level, trans);
                    GL.End();
                }
            }
            else if (obj is Point3D || obj is EFDC.DrifterPosition)
            {
                Point3D point = new Point3D();

                if (obj is Point3D)
                {
                    point = obj as Point3D;
                }
                else
                {
                    EFDC.DrifterPosition d = obj as EFDC.DrifterPosition;
                    // SelectedIdx is used only while it is below the length of X, otherwise index
                    // 0; a null X makes the comparison false, so 0 is chosen too.
                    int idx = (d.SelectedIdx < d.X?.Length) ? d.SelectedIdx : 0;
                    point = new Point3D(d.X[idx], d.Y[idx], d.Z[idx]);
                }

                GL.Color4(Color.Red);

                // A BedCore draws a 6-pixel box using its own transform rather than the one passed
                // in.
                if (obj is BedCore)
                {
                    ICoordinateTransformation invTrans = Cartography.GetInvCoordTrans((obj as BedCore).Trans);
                    double m_Radius = viewer.Distance(6, invTrans);
                    viewer.DrawBox((float)point.X, (float)point.Y, (float)m_Radius, (obj as BedCore).Trans);
                }
                else
                {
                    // Other points use a red circle of size 10 whose yellow outline pen is a
                    // quarter of that size, 2.5 wide.
                    SymbolObject symbol = new SymbolObject(SymbolStyle.Circle, Color.Red);
                    symbol.Size = 10;
                    symbol.Outline = new Pen(Color.Yellow, symbol.Size / 4);

                    if (symbol != null)
                    {
                        // determine the scaling required
                        if (viewer != null)
                        {
                            ICoordinateTransformation m_CoordTrans = Cartography.GetInvCoordTrans(trans);
                            double dPix = viewer.Distance(symbol.Size, m_CoordTrans);
                            double dRad = dPix;

                            // get the latitude so we can transform from meters (projected) into radians (geographic)
                            bool isGeographic = trans.SourceCS is ProjNet.CoordinateSystems.GeographicCoordinateSystem;
                            dRad = viewer.Radius(new Point3D(point.X, point.Y, point.Z), symbol.Size, isGeographic);

                            // Scale is the pixel or map-radius distance divided by the size and
                            // then halved; for example, a dPix of 20 on a size-10 pixel symbol
                            // gives a scale of 1.
                            symbol.Scale = symbol.IsPixels ? ((float)dPix / symbol.Size) / 2.0f : ((float)dRad / symbol.Size) / 2.0f;
                        }

                        if (!symbol.NoStyle)
                        {
                            symbol.DrawOpenGL(viewer, trans, point);
                        }
                        else
                        {
                            point.Draw(viewer, symbol, trans);
                        }
                    }
                }
            }
            else if (obj is Object3D)
            {
                GL.Color4(Color.Red);
                (obj as Object3D).DrawBox(viewer, trans);
            }
            else if (obj is Polyline3D)
            {
                Polyline3D p = (Polyline3D)obj;
                // Selected polylines are outlined in red at twice their style width, with yellow
                // accents.
                Pen pen = new Pen(Color.Red, p.Style.Width * 2);
                viewer.DrawOutline(pen, p, trans, Color.Yellow, true, 4);
            }
            else if (obj is EFDC.ShipInfo)
            {
                EFDC.ShipInfo site = obj as EFDC.ShipInfo;
                
                // A ship site is drawn only through its Parent; without a Parent, nothing appears.
                if(site.Parent != null)
                {
                    site.Parent.DrawShipTracks(viewer, site, Color.Red);
                }

            }
            else if (obj is EFDC.ShipTrack)
            {
                EFDC.ShipTrack track = (EFDC.ShipTrack)obj;

                // draw centerline always
                track.DrawLine(viewer, trans, Color.Red, DateTime.MinValue, float.MaxValue, 0.0f, 0.0f);

                // draw all the points
                GL.PointSize(4);
                GL.Color3(Color.Red);
                track.DrawPoints(viewer, trans, DateTime.MinValue, 0.0f, 0.0f);
            }
            else if (obj is EFDC.ShipTrackPoint)
            {
                EFDC.ShipTrackPoint point = obj as EFDC.ShipTrackPoint;

                ICoordinateTransformation m_CoordTrans = Cartography.GetInvCoordTrans(trans);

                double dPix = viewer.Distance(6, m_CoordTrans);

                GL.Color4(Color.Red);
                viewer.FillBox((float)point.x, (float)point.y, (float)dPix, trans);
                GL.Color4(Color.Yellow);
                viewer.DrawBox((float)point.x, (float)point.y, (float)dPix, trans);
            }
            else if (obj is EFDC.Station)
            {
                EFDC.Station hd = obj as EFDC.Station;
                // Flux and cross-section stations are drawn as their flux polylines, while every
                // other station type gets a 6-pixel box at its X and Y.
                if (hd.Type == EVRALIX.EFDC.ComparisonType.FX || hd.Type == EVRALIX.EFDC.ComparisonType.CR)
                {
                    if (hd.FluxPoly != null)
                    {
                        foreach (var flux in hd.FluxPoly)
                        {
                            Pen pen = new Pen(Color.Red, flux.Style.Width * 2);
                            viewer.DrawOutline(pen, flux, trans, Color.Yellow, true, 4);
                        }
                    }
                }
                else
                {
                    ICoordinateTransformation m_CoordTrans = Cartography.GetInvCoordTrans(trans);

                    double dPix = viewer.Distance(6, m_CoordTrans);

                    GL.Color4(Color.Red);
                    viewer.FillBox((float)hd.X, (float)hd.Y, (float)dPix, trans);
                    GL.Color4(Color.Yellow);
                    viewer.DrawBox((float)hd.X, (float)hd.Y, (float)dPix, trans);
                }
            }
            else if (obj is EFDC.StationGroup)
            {
                // A station group is drawn like a point station: a red filled box with a yellow
                // border at its X and Y.
                EFDC.StationGroup sg = obj as EFDC.StationGroup;

                ICoordinateTransformation m_CoordTrans = Cartography.GetInvCoordTrans(trans);

                double dPix = viewer.Distance(6, m_CoordTrans);

                GL.Color4(Color.Red);
                viewer.FillBox((float)sg.X, (float)sg.Y, (float)dPix, trans);
                GL.Color4(Color.Yellow);
                viewer.DrawBox((float)sg.X, (float)sg.Y, (float)dPix, trans);
            }
            else if (obj is PhotoImage)
            {
                // A photo is not drawn; instead a dialog shows its file name each time this branch
                // runs.
                PhotoImage photo = obj as PhotoImage;

                ICoordinateTransformation m_CoordTrans = Cartography.GetInvCoordTrans(trans);

                DialogService.Show(photo.FileName);
            }
        }

        #endregion
    }
}
