/*
 * Handles the main window's import and export menu commands, layer-panel toggling, and picking
 * objects in the map view. Most import commands show a file dialog and pass the chosen path to a
 * loader. Spline and image imports build the layer here, may ask for a projection, then add it to
 * m_layers, wire its events through AddLayerHandlers and refresh the layer list. Selection starts
 * from GetActiveLayer, which reads the list box. SelectObject converts a click into layer
 * coordinates, stores the hit in m_selectedObject and calls ShowObjectInfo, which builds the info
 * label text with NodeInfo's help for grid nodes.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

using System.Windows.Forms;
using System.Reflection;
using System.IO;

using ProjNet.CoordinateSystems;
using Sentry;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;

namespace GridPlus
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Lets the user pick an EFDC .inp file and passes the path to LoadEFDCGridFromFile;
        /// cancelling the dialog does nothing.
        /// </summary>
        private void importEFDCGridToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import EFDC Grid";
            ofd.Filter = "EFDC+ Input (*.inp)|*.inp";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                LoadEFDCGridFromFile(ofd.FileName);
            }
        }

        private void mnuImportJSONGrids_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import Grids from JSON format";
            ofd.Filter = "JSON files (*.json, *.jnp)|*.json;*.jnp";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            ofd.ShowDialog(this);
        }

        /// <summary>
        /// Writes every visible CurvilinearGrid into a single JSON document shaped as {"grids": [
        /// ... ]}. Each grid object carries name, nx, ny, color, coordsys and a nodes array. If no
        /// grid is visible, the method returns before any dialog is shown.
        /// </summary>
        private void mnuExportJSONAllGrids_Click(object sender, EventArgs e)
        {
            List<CurvilinearGrid> Grids = new List<CurvilinearGrid>();

            foreach (Layer item in m_layers)
            { 
                if ( item.IsVisible == true && item is CurvilinearGrid )
                    Grids.Add((CurvilinearGrid)item);
            }
            // gridCount counts visible grids, not grids with valid nodes; the comma logic below
            // compares the loop index against this count.
            int gridCount = Grids.Count;
            if (gridCount == 0) return;
            
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Export Grids to JSON format";
            sfd.Filter = "JSON files (*.json, *.jnp)|*.json;*.jnp";
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                using StreamWriter sw = new StreamWriter(sfd.FileName);
                // The writer is a using declaration, so it is disposed, and the file flushed and
                // closed, when the method returns.
                sw.WriteLine("{");
                sw.WriteLine("\"grids\": [");
                for (int k = 0; k < gridCount; k++)
                {
                    CurvilinearGrid grid = Grids[k];
                    List<GridNode> nodes = new List<GridNode>();
                    // Build Unique Nodes
                    for (int J = 0; J < grid.NY; J++)
                    {
                        for (int I = 0; I < grid.NX; I++)
                        {
                            GridNode node = grid.Node(I, J);
                            if (node != null && node.IsValid)
                            {
                                // Writes the loop indices into the grid's own node objects, so
                                // anything that later reads node.I or node.J, such as NodeInfo,
                                // sees these values.
                                node.I = I;
                                node.J = J;
                                nodes.Add(node);
                            }
                        }
                    }
                    int count = nodes.Count;
                    // A grid without any valid node gets no JSON object at all.
                    if (count < 1) continue;

                    sw.WriteLine("{");
                    sw.WriteLine("\"name\": \"{0}\",", grid.Name);
                    sw.WriteLine("\"nx\": {0},", grid.NX);
                    sw.WriteLine("\"ny\": {0},", grid.NY);
                    // ToArgb includes the alpha byte, and a negative int prints as two's
                    // complement hex, so opaque red (0xFFFF0000) is written as "ffff0000", eight
                    // digits rather than six.
                    sw.WriteLine("\"color\": \"{0:x6}\",", grid.LineStyle.Color.ToArgb()); //Integer
                    
                    // A grid without a coordinate system gets an empty coordsys string.
                    string coordsys = grid.CoordSys?.WKT ?? "";
                    // \ and " in WKT data must be protected with escape sequences
                    coordsys = coordsys.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    sw.WriteLine("\"coordsys\": \"{0}\",", coordsys);
                    sw.WriteLine("\"nodes\": [");
                    for (int i = 0; i < count; i++)
                    {
                        GridNode n = nodes[i];
                        sw.Write("{");
                        // NaN is not a legal JSON number, so a missing elevation is written as
                        // -999. The numbers are formatted with the invariant culture, so the
                        // decimal separator is always a point.
                        sw.Write(string.Format(System.Globalization.CultureInfo.InvariantCulture, " \"i\": {0}, \"j\": {1}, \"c\": {2},\"x\": {3}, \"y\": {4}, \"z\": {5} ", n.I, n.J, n.Code, n.X, n.Y, double.IsNaN(n.Z)?-999:n.Z));
                        sw.Write("}");
                        // Each node object is followed by a comma except the one at index count-1,
                        // which ends its line without one.
                        if (i < count - 1) sw.WriteLine(","); else sw.WriteLine();
                    }
                    sw.WriteLine("]");
                    sw.Write("}");
                    // Grid objects are separated the same way, comparing k with gridCount.
                    if (k < gridCount - 1) sw.WriteLine(","); else sw.WriteLine();
                }
                sw.WriteLine("]");
                sw.WriteLine("}");
            }
        }

        /// <summary>
        /// Creates a SplineLayer on the current viewer and coordinate system and lets the layer run
        /// its own import. The layer is added to the map only if the import produced objects;
        /// otherwise it is dropped.
        /// </summary>
        private void importSplinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SplineLayer layer = new SplineLayer(m_viewer);
            layer.OnShowProperties += UpdateProperties;
            layer.SetCoordSys(_coordSys);
            layer.ImportDataClick(this, e);
            if (layer.Objects.Count > 0)
            {
                // Save Grid SpatialRef prior to Projection Formulation
                if (!layer.IsSpatialRef)
                {
                    // Show Projection Tab Page on Dialog
                    EVRALIX.Common.Mapping.frmProjection fDlg = new EVRALIX.Common.Mapping.frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
                    Utilities.SetControlCenter(this, fDlg);
                    // If the user cancels the projection dialog, the layer keeps _coordSys, set
                    // before the import.
                    if (fDlg.ShowDialog() == DialogResult.OK)
                    {
                        layer.SetCoordSys(fDlg.CoordSys);
                    }
                }
                //
                layer.AddSpline(m_points, null); // Segment Spline into LineStrings
                layer.LineStyle.Color = Color.LightGreen;

                // The layer is added first, then its events are wired and the list refreshed, so
                // SelectLayer finds it in lbxLayers. The undo record is saved last, with the layer
                // fully set up.
                m_layers.AddLayer(layer, true, true);
                AddLayerHandlers(layer);
                UpdateLayers(null, null);
                SelectLayer(layer);
                m_Undo.Save(layer, ActionType.AddSpline);
            }
        }

        /// <summary>
        /// Any of the listed overlay formats, or any file through the second filter, is passed
        /// unchanged to LoadOverLayFromFile.
        /// </summary>
        private void importOverlayToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import Overlay Layer";
            ofd.Filter = "Overlay files (*.p2d;*.ldb;*.kml;*.kmz;*.shp;*.mif;*.bln;*.xyz;*.dat;*.txt)|*.p2d;*.ldb;*.kml;*.kmz;*.shp;*.mif;*.bln;*.xyz;*.dat;*.txt|All Files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                LoadOverLayFromFile(ofd.FileName);
            }
        }

        /// <summary>
        /// Builds an image layer from a georeferenced file. A .geo file becomes a GeoImageLayer
        /// named after the file, and any other file becomes a RasterLayer. In both cases the
        /// projection dialog appears only when Projection.ProjectionDefault is false and the loaded
        /// layer has no spatial reference.
        /// </summary>
        private void importImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = null;

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import Image Layer";
            ofd.Filter = "Georeferenced Images|*.geo;*.jgw?;*.jpgw;*.t?fw;*.pgw;*.igw;*.j2w;*.sdw;*.bpw|All Files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // The wait cursor stays until the layer list is refreshed below.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // Lower-casing lets ".GEO" and ".Geo" take the GeoImageLayer path too.
                string Ext = Path.GetExtension(ofd.FileName).ToLower();
                if (Ext == ".geo")
                {
                    layer = new GeoImageLayer(m_viewer, 0, false);
                    layer.Name = Path.GetFileNameWithoutExtension(ofd.FileName);
                    // The coordinate system is set before LoadFromFile, so a file without its own
                    // reference keeps the viewer's system.
                    layer.SetCoordSys(_coordSys);

                    layer.LoadFromFile(ofd.FileName);
                    if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
                    {
                        if (layer != null && layer.IsSpatialRef == false)
                        {
                            // Save Grid SpatialRef prior to Projection Formulation
                            // Show Projection Tab Page on Dialog
                            EVRALIX.Common.Mapping.frmProjection fDlg = new EVRALIX.Common.Mapping.frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
                            Utilities.SetControlCenter(this, fDlg);
                            if (fDlg.ShowDialog() == DialogResult.OK)
                            {
                                layer.SetCoordSys(fDlg.CoordSys);
                            }
                        }
                    }

                    m_layers.AddLayer(layer, true, true);
                    AddLayerHandlers(layer);
                }
                else
                {
                    // The raster layer gets no name here, unlike the .geo branch.
                    layer = new RasterLayer(m_viewer);
                    layer.SetCoordSys(_coordSys);

                    layer.LoadFromFile(ofd.FileName);
                    if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
                    {
                        if (layer != null && layer.IsSpatialRef == false)
                        {
                            // Save Grid SpatialRef prior to Projection Formulation
                            // Show Projection Tab Page on Dialog
                            EVRALIX.Common.Mapping.frmProjection fDlg = new EVRALIX.Common.Mapping.frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
                            Utilities.SetControlCenter(this, fDlg);
                            if (fDlg.ShowDialog() == DialogResult.OK)
                            {
                                layer.SetCoordSys(fDlg.CoordSys);
                            }
                        }
                    }

                    m_layers.AddLayer(layer, true, true);
                    AddLayerHandlers(layer);
                }
                UpdateLayers(null, null);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The chosen path goes straight to LoadScatterDataFromFile; a cancelled dialog does
        /// nothing.
        /// </summary>
        private void importScatterDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import Scatter Data";
            ofd.Filter = "Scatter Data Files (*.xyz;*.dat;*.txt;*.p2d;*.ldb)|*.xyz;*.dat;*.txt;*.p2d;*.ldb|All Files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                LoadScatterDataFromFile(ofd.FileName);
            }
        }

        /// <summary>
        /// The chosen path goes straight to LoadTransectFromFile.
        /// </summary>
        private void importCrossSectionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import Cross-Sections";
            ofd.Filter = "Cross-Sections (*.xs,*.p2d;*.ldb;*.xyz;*.dat;*.txt)|*.xs,*.p2d;*.ldb;*.xyz;*.dat;*.txt|All Files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                LoadTransectFromFile(ofd.FileName);
            }
        }

        /// <summary>
        /// Accepts only the DEM extensions in the filter and passes the path to LoadDEMFromFile.
        /// </summary>
        private void importDEMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Import Overlay Layer";
            ofd.Filter = "DEM Data|*.txt;*.asc;*.grd;*.tb2";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                LoadDEMFromFile(ofd.FileName);
            }
        }

        /// <summary>
        /// Runs only when the active layer is a visible CurvilinearGrid. GetActiveLayer returns
        /// null for a hidden layer, and the type test fails on null.
        /// </summary>
        private void ExportGridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = GetActiveLayer();
            if (!(layer is CurvilinearGrid)) return;
            CurvilinearGrid grid = (CurvilinearGrid)layer;

            grid.ExportGrid(this, e);
        }

        /// <summary>
        /// Same guard as above, then hands the EFDC export to the grid itself.
        /// </summary>
        private void exportEFDCGridToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Layer layer = GetActiveLayer();
            if (!(layer is CurvilinearGrid)) return;
            CurvilinearGrid grid = (CurvilinearGrid)layer;

            grid.ExportToEFDCGrid(this, e);
        }

        private void quitApplicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnViewExtent_Click(object sender, EventArgs e)
        {
            // The current view is saved before jumping to the full extent, so btnPrevView can
            // return to it through RestoreView.
            SaveView(true);
            ViewFullExtent();
        }

        /// <summary>
        /// Collapses or expands the layer panel. m_collapsed is flipped first, and every other
        /// setting below follows its new value.
        /// </summary>
        private void btnLayer_Click(object sender, EventArgs e)
        {
            m_collapsed = !m_collapsed;
            try
            {
                // The SplitterDistance setter throws when the value is outside the range the
                // container allows. The exception is reported to Sentry, and the rest of the
                // toggle still runs so the panel's controls match m_collapsed.
                splitContainer1.SplitterDistance = m_collapsed ? m_minsize : m_menusize;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
            splitContainer1.BorderStyle = m_collapsed ? BorderStyle.None : BorderStyle.FixedSingle;
            btnCollapse.Text = m_collapsed ? "»" : "«";
            lbxLayers.Visible = !m_collapsed;
            groupBox1.Visible = !m_collapsed;
            groupBox2.Visible = !m_collapsed;
            btnLayer.Checked = !m_collapsed;
        }

        private void btnPrevView_Click(object sender, EventArgs e)
        {
            RestoreView();
        }
        //
        private int CountLayerType(Type type)
        {
            // Counts layers that are instances of type, subclasses included, and as a side effect
            // renumbers their ID fields from 1 in m_layers order. For example, three grids among
            // five layers get IDs 1, 2 and 3, and the method returns 3.
            int count = 0;
            foreach (Layer layer in m_layers)
            {
                if (type.IsInstanceOfType(layer))
                {
                    layer.ID = ++count;
                }
            }
            return count;
        }
        /// <summary>
        /// The layer comes from the list box selection, not from m_layers. Passing false also
        /// returns a hidden selected layer.
        /// </summary>
        private Layer GetActiveLayer(bool isGraphicsLoaded = true)
        {
            Layer layer = (Layer)lbxLayers.SelectedItem;
            // When isGraphicsLoaded is true, a hidden selected layer is treated as if nothing were
            // selected. Callers then see null and do nothing.
            if (layer == null || isGraphicsLoaded && !layer.IsVisible) return null;

            return layer;
        }
        private void SelectLayer(Layer layer)
        {
            // The selection is cleared first. If assigning the item throws, the exception is
            // swallowed and the list is left with nothing selected.
            lbxLayers.ClearSelected();
            try { lbxLayers.SelectedItem = layer; } catch { }
        }
        private void AddLayerHandlers(Layer layer)
        {
            // Each call adds new subscriptions, so a layer passed twice would raise every handler
            // twice; call this once per layer.
            layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
            layer.PropertiesChanged += new EventHandler(map_Invalidated);
            layer.LayerRemoved += new EventHandler<EventArgs>(RemoveActiveLayer_Click);

            if (layer is SplineLayer)
                (layer as SplineLayer).OnCreateGrid += new EventHandler(GenerateCurvilinearGrid_Click);
        }
        public void Layer_ViewExtent(object sender, EventArgs e)
        {
            // The sender must be a Bounds, not the layer; any other sender makes this cast throw.
            // The bounds are transformed with _fromViewer before the view is set.
            Bounds bounds = (Bounds)sender;
            ViewExtent(bounds.Transform(_fromViewer));
        }
        private bool EnabledExport4Demo(Layer layer)
        {
            bool enabled = true;

            // Export stays enabled unless the licence is activated, the demo feature is on, and
            // the grid fails IsExport4Demo with 300 as argument. Non-grid layers always leave
            // export enabled.
            if (layer is CurvilinearGrid && PelriRio.LicInfo.IsActivated && m_lic.IsFeatDemo())
                enabled = (layer as CurvilinearGrid).IsExport4Demo(300);

            exportCVLGridToolStripMenuItem1.Enabled = enabled;
            exportEFDCGridToolStripMenuItem1.Enabled = enabled;
            exportCVLGridToolStripMenuItem.Enabled = enabled;
            exportEFDCGridToolStripMenuItem.Enabled = enabled;
            exportToolStripMenuItem.Enabled = enabled;

            // The return value is also true when CommonLib.ExtractData is set, even if the menu
            // items above were disabled.
            return enabled || CommonLib.ExtractData;
        }
        private void ActivateMenuItems(Layer layer)
        {
            // A null layer or any other layer type makes both flags false, which disables the grid
            // and spline commands together.
            bool grid = layer is CurvilinearGrid;
            bool spline = layer is SplineLayer;
            //
            btnSpl2Grd.Enabled = spline;
            btnRefine.Enabled = grid;
            btnCoarsen.Enabled = grid;
            btnOrtho.Enabled = grid;
            btnMerge.Enabled = grid;
            mnuCreateGridFromSplines.Enabled = spline;
            updateEFDCModelToolStripMenuItem.Enabled = grid;
            updateEFDCModelAndReturnToolStripMenuItem.Enabled = grid;
            mnuGrid.Enabled = grid;

            updateEFDCModelToolStripMenuItem1.Enabled = grid;
            refineGridToolStripMenuItem.Enabled = grid;
            coarsenGridToolStripMenuItem.Enabled = grid;
            orthogonalizeGridToolStripMenuItem.Enabled = grid;
            mergeTwoGridsToolStripMenuItem.Enabled = grid;
            deleteSelectedGridBlockToolStripMenuItem.Enabled = grid;

            EnabledExport4Demo(layer);

            //
            modifyIndexingToolStripMenuItem.Enabled = grid;
            //
            mnuShowGridProperties.Enabled = grid;
            mnuShowGridLabels.Enabled = grid;
            //
            if (grid)
            {
                CurvilinearGrid curgrd = (CurvilinearGrid)layer;
                foreach (ToolStripMenuItem item in mnuShowGridProperties.DropDownItems)
                {
                    // Each drop-down item's Tag holds the integer of an enum value. A null Tag
                    // converts to 0, and a non-numeric Tag throws. The foreach cast also throws if
                    // the drop-down holds anything other than ToolStripMenuItem.
                    int enumType = Convert.ToInt32(item.Tag);
                    item.Checked = (enumType == (int)curgrd.PropertyType);
                }
                foreach (ToolStripMenuItem item in mnuShowGridLabels.DropDownItems)
                {
                    int enumType = Convert.ToInt32(item.Tag);
                    item.Checked = (enumType == (int)curgrd.LabelType);
                }
            }
        }
        private void Selection_Changed(object sender, EventArgs e)
        {
            // Selection changes only need a repaint of the GL view.
            glControl1.Invalidate();
        }
        private void SelectObject(Point3D pt)
        {
            // Clears the spline selection first, so ShowObjectInfo below describes only the new
            // hit.
            m_selectedSpline = null;

            Layer layer = GetActiveLayer();
            if (layer == null) return;

            // Calculation precision in viewer units
            ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation toPlot = Cartography.GetCoordTrans(this._coordSys, layer.CoordSys);
            ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation toViewer = Cartography.GetCoordTrans(m_viewer.CoordSys, layer.CoordSys);
            // The hit tolerance m_sel_tol is converted into a distance in the layer's units using
            // the viewer-to-layer transform.
            float margin = (float)m_viewer.Distance(m_sel_tol, toViewer);

            // Cast Untransformed Coordinates to Selection Layer
            double x = pt.X, y = pt.Y;
            // The click is transformed only when a transform exists and the point is valid in
            // _coordSys; otherwise the raw viewer coordinates are used as layer coordinates.
            if (toPlot != null && Cartography.IsCoordinatesValid(pt.X, pt.Y, _coordSys))
            {
                (x, y) = Cartography.Transform(toPlot,pt.X, pt.Y);
            }

            // Convert Viewer Points to Selection Points
            pt = new Point3D(x, y, 0);

            object obj = layer?.GetObjectAt(pt, margin);
            if (obj is GridNode)
            {
                GridNode node = (GridNode)obj;
                // Ctrl-click grows a selection. With a block selected, the block is extended to
                // the new node. With a single node selected, a new block spanning both nodes
                // replaces it. With anything else selected, the node simply becomes the selection.
                if ((ModifierKeys & Keys.Control) != 0)
                {
                    if (m_selectedObject is GridBlock)
                    {
                        GridBlock block = (GridBlock)m_selectedObject;
                        block.Update(node);
                    }
                    else if (m_selectedObject is GridNode)
                    {
                        GridNode selNode = (GridNode)m_selectedObject;
                        // Assumes that a layer returning a GridNode is a CurvilinearGrid; the cast
                        // throws otherwise.
                        GridBlock block = new GridBlock((CurvilinearGrid)layer);
                        block.Update(selNode, true);
                        block.Update(node);
                        m_selectedObject = block;
                    }
                    else
                    {
                        m_selectedObject = obj;
                    }
                }
                else
                {
                    m_selectedObject = obj;
                }
            }
            else if ((layer is RegularGrid) && (obj is ControlPoint))
            {
                m_selectedObject = obj;
                ControlPoint pt0 = (ControlPoint)obj;
                // The control point's starting X and Y are copied into m_backup, with Z set to 0.
                m_backup.Assign(pt0.X, pt0.Y, 0f);
            }
            else
            {
                // Any other hit, or no hit, replaces the selection; a miss sets it to null.
                m_selectedObject = obj;

                //Match for LayerSelection in Grids
                if (obj == null)
                {
                    // When the active layer has no hit, each visible CurvilinearGrid is hit-tested
                    // with the same transformed point and margin. The first one that returns a
                    // SelectedObject becomes the selected layer, but m_selectedObject stays null.
                    foreach (Layer item in m_layers)
                    {
                        if (item is CurvilinearGrid && item.IsVisible == true)
                        { 
                            obj = item.GetObjectAt(pt, margin);
                            if (obj is SelectedObject)
                            {
                                SelectLayer(item);
                                break;
                            }
                        }
                    }
                }

            }
            //
            glControl1.Invalidate();
            // Runs after every click, so a miss hides the info label.
            ShowObjectInfo();
        }
        /// <summary>
        /// Hit-tests splines only in the active SplineLayer; any other layer, or none, returns
        /// null. Unlike SelectObject, the point is passed to the layer without any coordinate
        /// transform.
        /// </summary>
        private object SelectObjectAt(Point3D pt)
        {
            object obj = null;

            Layer layer = GetActiveLayer();
            if (layer is SplineLayer)
            {
                // Calculation precision in viewer units
                float margin = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
                //
                obj = ((SplineLayer)layer).GetSplineAt(pt, margin);

                return obj;
            }
            return obj;
        }
        private void SelectObjectByPolygon()
        {
            Layer layer = GetActiveLayer();
            // Nothing happens without an active layer that has a coordinate system.
            if (layer == null || layer.CoordSys == null) return;

            ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation toLayer = Cartography.GetCoordTrans(this._coordSys, layer.CoordSys);
            // Cast Viewer Points to LayerCoordinates

            List<Point3D> points = new List<Point3D>();
            // The polygon vertices in m_points are moved into layer coordinates. Vertices that
            // fail the validity check for the layer's system are dropped rather than kept
            // untransformed.
            foreach (Point3D item in m_points)
            {
                if (Cartography.IsCoordinatesValid(item.X, item.Y, layer.CoordSys))
                {
                    (double x, double y) = Cartography.Transform(toLayer, item.X, item.Y);
                    points.Add(new Point3D(x, y, 0));
                }
            }
            // m_multiSel is passed on to the layer's polygon selection.
            layer.SelectByPolygon(m_multiSel, points.ToArray());
        }
        private string NodeInfo(GridNode node)
        {
            if (node != null)
            {
                // Indices are shown 1-based; a node at I=0, J=4 is printed as "1, 5".
                string info = string.Format("Grid Node: {0}, {1}\nCell Code: {2}\nNode Flag: {3}", node.I + 1, node.J + 1, node.Code, node.Flag);

                double X = node.X;
                double Y = node.Y;
                double x = X;
                double y = Y;
                // For geographic grids, longitudes above 180 are shifted into -180..180 before
                // labelling. For example, 200 becomes -160 and is shown as 160.000000°W. A value
                // of exactly 0 is labelled W or S, since only values above 0 count as E or N.
                if (node.Grid.CoordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem)
                {
                    if (X > 180) X -= 360;
                    if (Y > 90) Y -= 180;

                    string Ew = X > 0 ? "E" : "W";
                    string Ns = Y > 0 ? "N" : "S";
                    info += string.Format("\nLon,Lat: {0:F6}°{2}, {1:F6}°{3}\nZ: {4:F3}", Math.Abs(X), Math.Abs(Y), Ew, Ns, node.Z);
                }

                // Create Valid Forward and Inverse Transformation for WGS84
                if (node.Grid.CoordSys is not null)
                {
                    ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory fact = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
                    int utmZone = node.Grid.UtmZone;
                    ProjectedCoordinateSystem utm = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(utmZone), (utmZone > 0));
                    _toUtm = fact.CreateFromCoordinateSystems(node.Grid.CoordSys, utm);
                    if (_toUtm is not null)
                    {
                        (x, y) = Cartography.Transform(_toUtm, x, y);
                    }
                }
                //
                info += string.Format("\nX, Y (m): {0:F3}, {1:F3}", x, y); // get XY coordinates and add to info string

                //Calculate grid properties
                double[] WQ;
                // GetGridProperties returns a grid-wide 2D array indexed [I, J]; only the entry at
                // this node's indices is read, and WQ is not used.
                double[,] result = node.Grid.GetGridProperties(GridProperties.DX, out WQ, true);

                double dx = result[node.I, node.J];

                result = node.Grid.GetGridProperties(GridProperties.DY, out WQ, true);

                double dy = result[node.I, node.J];

                info += string.Format("\ndX, dY (m): {0:F3}, {1:F3}", dx, dy);
                return info;
            }
            return string.Empty;
        }
        private void ShowObjectInfo()
        {
            // The info text depends on what the selection is. An empty result hides the label.
            string info = "";

            GridNode Node = null;
            Spline spline = null;
            Polyline3D polyline = null;
            GridBlock Block = null;

            if (m_selectedObject is GridNode)
            {
                Node = (GridNode)m_selectedObject;
                if (Node != null) info = NodeInfo(Node);
            }
            else if (m_selectedObject is GridBlock)
            {
                Block = (GridBlock)m_selectedObject;
                // Shows the size and the 1-based range of the block. For example, I1=2, I2=5 gives
                // "Columns 4 [3 - 6]".
                if (Block != null) info = string.Format("Grid Block:\nColumns {0} [{1} - {2}]\nRows: {3} [{4} - {5}]", Block.I2 - Block.I1 + 1, Block.I1 + 1, Block.I2 + 1, Block.J2 - Block.J1 + 1, Block.J1 + 1, Block.J2 + 1);
            }
            else if (m_selectedObject is Point3D)
            {
                Point3D point = (Point3D)m_selectedObject;
                info = string.Format("Point:\nX: {0}\nY: {1}\nZ: {2}", point.X, point.Y, point.Z);
            }
            else if (m_selectedSpline != null || m_selectedObject is SelectedObject || m_selectedObject is Spline
                    || m_selectedObject is Polyline3D)
            {
                // A spline held in m_selectedSpline takes precedence over m_selectedObject inside
                // this branch.
                if (m_selectedSpline != null)
                {
                    // The selection's Objects is expected to be an object array whose first
                    // element is the spline.
                    spline = (Spline)((object[])m_selectedSpline.Objects)[0];
                }
                else if (m_selectedObject is Spline)
                {
                    spline = (Spline)m_selectedObject;
                }
                else if (m_selectedObject is Polyline3D)
                {
                    polyline = (Polyline3D)m_selectedObject;
                }
                else
                {
                    SelectedObject sel_obj = (SelectedObject)m_selectedObject;
                    if (sel_obj.Type == ObjectType.Spline)
                    {
                        spline = (Spline)((object[])sel_obj.Objects)[0];
                    }
                    else if (sel_obj.Type == ObjectType.Polyline3D)
                    {
                        polyline = (Polyline3D)((object[])sel_obj.Objects)[0];
                    }
                    else if (sel_obj.Type == ObjectType.Cell)
                    {
                        // A selected cell is described through its first element, which is read as
                        // a GridNode and shown the same way as a plain node.
                        Node = (GridNode)((object[])sel_obj.Objects)[0];
                        info = NodeInfo(Node);
                    }
                }
                if (spline != null)
                {
                    // Only the point count appears in the spline text.
                    info = string.Format("Spline:\nPoints {0}", spline.Count, spline.Length);
                }
                if (polyline != null)
                {
                    info = string.Format("Polyline: {0}\nPoints {1}", polyline.Name, polyline.PointCount, polyline.Length);
                }
            }
            lblObjectInfo.Text = info;
            // The label is shown only when some text was produced.
            lblObjectInfo.Visible = !string.IsNullOrEmpty(info);
        }
    }
}
