/*
 * Handles the main form's tool and menu actions: choosing a mouse mode, attaching an EFDC model,
 * undo and redo, the compass and scale bar overlays, label import, shapefile and KML export, and
 * loading files as map layers. Tool clicks go through btnSelect_Click to SetMouseMode, which
 * stores m_mode for the mouse handlers and sets the cursor and status text. Files dropped on the
 * view or opened by path go through LoadLayerFromFile, which picks a loader by extension. Most
 * loaders build a layer in the view's coordinate system, ask for a projection when the layer has
 * none, add it to m_layers, attach handlers, refresh the layer list and record an undo step. The
 * loaders share _coordSys, m_UtmZone and m_ISWGS84, which SetModelEFDC sets from an EFDC model.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.Mapping;
using Projection = EVRALIX.Common.Mapping.Projection;
using EVRALIX.EFDC;
using NetTopologySuite.Geometries;
using NetTopologySuite.Features;
using NetTopologySuite;
using ProjNet.CoordinateSystems;



namespace GridPlus
{ 
    public partial class frmMain : Form
    {
        #region toolAction
        /// <summary>
        /// Shared click handler for tool buttons and menu items. Each sender's Tag holds the
        /// integer value of a MouseMode.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e) // sender Tool buttons
        {
            // If the sender is neither a menu item nor a toolbar button, mode stays 0 and the
            // MouseMode with value 0 is applied.
            int mode = 0;
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                mode = Convert.ToInt16(item.Tag);
            }
            else if (sender is ToolStripButton)
            {
                ToolStripButton item = (ToolStripButton)sender;
                mode = Convert.ToInt16(item.Tag);
            }

            // Only the toolbar button whose Tag equals mode is checked, so choosing a mode from a
            // menu also updates the toolbar. Convert.ToInt16 on a null Tag gives 0.
            foreach (ToolStripItem item in toolStrip1.Items)
            {
                if (item is ToolStripButton)
                {
                    ToolStripButton btn = (ToolStripButton)item;
                    int tag = Convert.ToInt16(btn.Tag);
                    btn.Checked = tag == mode;
                }
            }

            // Clears partly drawn points and the drag state, so a polyline begun in the previous
            // mode does not carry into the new one.
            m_points.Clear();
            m_currState = MouseState.None;

            SetMouseMode((MouseMode)mode);
        }

        /// <summary>
        /// Builds the manifest resource name by putting "GridPlus.Resources." before the file name.
        /// GetManifestResourceStream returns null when no embedded resource has that name.
        /// </summary>
        private System.IO.Stream LoadResources(string name)
        {
            Assembly resourceassembly = Assembly.GetExecutingAssembly();
             string fileResource = "GridPlus.Resources." + name;

            return resourceassembly.GetManifestResourceStream(fileResource);

        }
        
        

        /// <summary>
        /// Stores the mode in m_mode, which the mouse handlers read, then sets the cursor and
        /// labels. Zoom and Pan leave lblMode unchanged, and any mode not listed only resets the
        /// view cursor.
        /// </summary>
        private void SetMouseMode(MouseMode mode)
        {
            m_mode = mode;
            switch (mode)
            {
                case MouseMode.Zoom:
                    this.Cursor = Cursors.Cross;
                    lblStatus.Text = "Zoom In: Click mouse to define a rectangle";
                    break;
                case MouseMode.Pan:
                    glControl1.Cursor = Cursors.SizeAll;
                    lblStatus.Text = "Pan: Drag mouse to shift";
                    break;

                case MouseMode.Select:
                    glControl1.Cursor = Cursors.Default;
                    lblMode.Text = "Select";
                    lblStatus.Text = "LMC on an object to select";
                    break;
                case MouseMode.Polyline:
                    glControl1.Invalidate();
                    glControl1.Cursor = Cursors.Cross;
                    lblMode.Text = "Draw polyline";
                    lblStatus.Text = "LMC to add a polyline node. RMC to add the end node.";
                    break;
                case MouseMode.Spline_Poly:
                    glControl1.Invalidate();
                    glControl1.Cursor = Cursors.Cross;
                    lblMode.Text = "Draw spline:";
                    lblStatus.Text = "LMC to add a spline node. RMC to add the end node.";
                    break;
                case MouseMode.Add:
                    glControl1.Invalidate();
                    glControl1.Cursor = Cursors.Cross;
                    lblMode.Text = "Add node";
                    lblStatus.Text = "LMC on a location to add";
                    break;
                case MouseMode.EditPoint:
                    glControl1.Invalidate();
                    glControl1.Cursor = Cursors.Hand;
                    lblMode.Text = "Move node";
                    lblStatus.Text = "Selct an object and hold left mouse to move it to a new location";
                    break;
                case MouseMode.Delete:
                    glControl1.Invalidate();
                    // Builds a cursor from the embedded image cursorDelete.png with its hotspot at
                    // (10, 10). The bitmap is loaded again each time Delete mode is entered.
                    glControl1.Cursor = EVRALIX.Common.Utilities.CreateCursor(new System.Drawing.Bitmap(LoadResources("cursorDelete.png")), new System.Drawing.Point(10, 10));
                    lblMode.Text = "Delete node";
                    lblStatus.Text = "Select node to delete";
                    break;

                case MouseMode.DeleteLine:
                    glControl1.Cursor = Cursors.No;
                    lblMode.Text = "Delete line";
                    lblStatus.Text = "Select spline to delete";
                    break;

                case MouseMode.Measure:
                    // Clearing both measure flags makes the next click start a new measurement,
                    // and the redraw no longer shows the earlier result.
                    m_measuring = false;
                    m_hasMeasure = false;
                    glControl1.Cursor = Cursors.Cross;
                    lblMode.Text = "Measurement:";
                    lblStatus.Text = "Click a start point, move, then click again to finish";
                    glControl1.Invalidate();
                    break;

                default:
                    glControl1.Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// Switches the UI between editing an attached EFDC model and standalone use. With isEFDC
        /// true, the commands that create, merge, refine, coarsen or reindex grids are disabled and
        /// the three update-model menu items are shown. With false, the reverse applies.
        /// </summary>
        public void SetMenuEFDC(bool isEFDC)
        {
            this.btnAdd.Enabled = !isEFDC;
            this.btnDelete.Enabled = !isEFDC;
            this.btnSpl2Grd.Enabled = !isEFDC;
            this.btnRefine.Enabled = !isEFDC;
            this.btnCoarsen.Enabled = !isEFDC;
            this.btnMerge.Enabled = !isEFDC;

            this.mnuCreateGridFromSplines.Enabled = !isEFDC;
            this.refineGridToolStripMenuItem.Enabled = !isEFDC;
            this.coarsenGridToolStripMenuItem.Enabled = !isEFDC;
            this.mergeTwoGridsToolStripMenuItem.Enabled = !isEFDC;
            this.deleteSelectedGridBlockToolStripMenuItem.Enabled = !isEFDC;
            this.modifyIndexingToolStripMenuItem.Enabled = !isEFDC;

            updateEFDCModelToolStripMenuItem1.Visible = isEFDC;
            updateEFDCModelToolStripMenuItem.Visible = isEFDC;
            updateEFDCModelAndReturnToolStripMenuItem.Visible = isEFDC;
        }

        /// <summary>
        /// Wraps the model in an EFDC_Grid, moves its bounds into the view's coordinate system,
        /// adds the grid as a layer and zooms to it. The grid is returned so the caller can keep
        /// its reference.
        /// </summary>
        public EFDC_Grid SetModelEFDC(Model model)
        {
            m_efdc_grid = new EFDC_Grid(model);
            m_efdc_grid.OnShowProperties += SetGridProperties_Click;
            // When the model has no coordinate system, the view's _coordSys is cleared before
            // UpdateModelCoordSys runs, so the project becomes non-coordinated.
            if (m_efdc_grid.CoordSys == null)
            {
                _coordSys = null;
            }

            this.m_ISWGS84 = model.Grid.ISWGS84;
            this.m_UtmZone = model.Grid.UtmZone;

            UpdateModelCoordSys(m_efdc_grid.CoordSys);

            // The transform is built after UpdateModelCoordSys, so it maps from the grid's system
            // to _coordSys as that call left it.
            var trans = EVRALIX.Cartography.GetCoordTrans(m_efdc_grid.CoordSys, this._coordSys);

            EVRALIX.Bounds bnd = m_efdc_grid.Bounds.Transform(trans);
            // The stored bounds are replaced by the transformed bounds, so later users of Bounds
            // get view coordinates.
            m_efdc_grid.Bounds = bnd;

            this.m_layers.AddLayer(m_efdc_grid, false, true);
            // Default base layers are added only when no tile layer exists yet, so a repeated call
            // does not duplicate them.
            if (this.m_layers.Where(s => s is EVRALIX.Common.ViewLayers.TileLayer).ToList().Count == 0)
            {
                AddDefaultLayers(true);
            }
            AddLayerHandlers(m_efdc_grid);
            if (this._coordSys == null)  // turns off satelite layers in a non coordinated project
            {
                foreach (var layer in this.m_layers)
                {
                    if (layer is EVRALIX.Common.ViewLayers.TileLayer)
                    {
                        (layer as EVRALIX.Common.ViewLayers.TileLayer).IsVisible = false;
                    }
                }
            }
            UpdateLayers(null, null);
            ViewExtent(bnd, false);
            SetMenuEFDC(true);
            
            return m_efdc_grid;
        }

        /// <summary>
        /// Writes edited grid node positions back into the model's cell corners. Does nothing when
        /// no EFDC grid is attached.
        /// </summary>
        public void UpdateModelEFDC()
        {
            if (this.m_efdc_grid != null)
            {
                m_efdc_grid.UpdateCornersFromGridNodes();
            }
        }

        private void mnuUpdateModelEFDC(object sender, EventArgs e)
        {
            UpdateModelEFDC();
        }

        /// <summary>
        /// Writes the grid back to the model first, then closes the form.
        /// </summary>
        private void mnuUpdateModelEFDCandQuit(object sender, EventArgs e)
        {
            UpdateModelEFDC();
            this.Close();
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            
        }

        /// <summary>
        /// Key presses that reach the form go to the same handler as key presses in the GL view.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            glControl1_KeyDown(sender, e);
        }
        #endregion

        #region undo-redo
        /// <summary>
        /// Undoes one step, sets both buttons' enabled state from whether each stack is empty, then
        /// redraws.
        /// </summary>
        private void btnUndo_Click(object sender, EventArgs e)
        {
            m_Undo.Undo(1);
            btnUndo.Enabled = !m_Undo.UndoEmpty;
            btnRedo.Enabled = !m_Undo.RedoEmpty;

            glControl1.Invalidate();
        }

        /// <summary>
        /// Mirror of undo: redoes one step, then updates the buttons and redraws the same way.
        /// </summary>
        private void btnRedo_Click(object sender, EventArgs e)
        {
            m_Undo.Redo(1);
            btnUndo.Enabled = !m_Undo.UndoEmpty;
            btnRedo.Enabled = !m_Undo.RedoEmpty;

            glControl1.Invalidate();
        }
        #endregion

        #region Window Control
        private void btnFrameControls_Click(object sender, EventArgs e)
        {
            // The dialog gets the GL control. OnApply refreshes the overlays while the dialog is
            // open, and OK refreshes them once more on close.
            frmWinCtrl win = new frmWinCtrl(glControl1);
            win.OnApply += WinCtrl_OnApply;
            EVRALIX.Common.Utilities.SetControlCenter(this, win);
            if (win.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                UpdateWinControls();
            }
        }

        /// <summary>
        /// Only a compass or scale bar that exists and is visible is recomputed and then pulled
        /// back inside the view.
        /// </summary>
        private void UpdateWinControls()
        {
            if (m_compass != null)
            {
                if (m_compass.Visible)
                {
                    m_compass.UpdateCompass(m_compass.ClientRectangle);
                    ResetControl(m_compass);
                }
            }
            if (m_scalebar != null)
            {
                if (m_scalebar.Visible)
                {
                    m_scalebar.UpdateScale();
                    ResetControl(m_scalebar);
                }
            }
        }

        private void WinCtrl_OnApply(object sender, EventArgs e)
        {
            UpdateWinControls();
        }

        /// <summary>
        /// Keeps a control inside the GL view with a 10-pixel margin, leaving out the status bar
        /// height at the bottom. Example: view Right 800, width 120, control Right 850 gives Left =
        /// 800 - 120 - 10 = 670. The right and bottom checks run last, so they win when the control
        /// is larger than the view.
        /// </summary>
        private void ResetControl(Control ctl)
        {
            if (ctl == null) return;
            if (ctl.Top < 0)
                ctl.Top = 10;
            if (ctl.Left < 0)
                ctl.Left = 10;
            if (ctl.Right > glControl1.Right)
                ctl.Left = glControl1.Right - ctl.Width - 10;
            if (ctl.Bottom > glControl1.Bottom - this.statusStrip1.Height)
                ctl.Top = glControl1.Bottom - this.statusStrip1.Height - ctl.Height - 10;
        }
        #endregion
        #region Label Import-Export
        /// <summary>
        /// Any error from the dialog or from loading is shown in a message box instead of being
        /// passed to the caller.
        /// </summary>
        private void importLabelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Open External Layer";
                ofd.Filter = "Label Files(*.lbl,*.xyz,*.dat,*.txt)|*.lbl;*.xyz;*.dat;*.txt";
                ofd.FilterIndex = 1;
                ofd.InitialDirectory = FolderSettings.ModelFolder;
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    LoadLabelFromFile(ofd.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only curvilinear grid, overlay and spline layers can be exported. Any other active layer
        /// returns before the dialog opens. The success message needs both a true result and the
        /// file being present on disk.
        /// </summary>
        private void exportToShapefileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool success = false;
            Layer current = GetActiveLayer(true);
            if (!(current is CurvilinearGrid) && !(current is OverlayLayer) && !(current is SplineLayer)) return;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Export to Shapefile";
            sfd.Filter = "Shapefile (*.shp)|*.shp";
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                if (current is CurvilinearGrid)
                {
                    CurvilinearGrid layer = (CurvilinearGrid)current;
                    // Export uses the view's _coordSys, so the shapefile carries geometry in that
                    // system.
                    success = layer.ExportShapefile(sfd.FileName, _coordSys);
                }
                else if (current is SplineLayer)
                {
                    SplineLayer layer = (SplineLayer)current;
                    success = layer.ExportToFile(sfd.FileName, _coordSys);
                }
                else if (current is OverlayLayer)
                {
                    OverlayLayer layer = (OverlayLayer)current;
                    success = layer.ExportToFile(sfd.FileName, _coordSys);
                }
                Cursor.Current = Cursors.Default;
                if (success && File.Exists(sfd.FileName))
                {
                    DialogService.Show("File has been created successfully at " + sfd.FileName, "Export to Shapefile", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Same layer filter as the shapefile export. Grids use ExportKML, while splines and
        /// overlays use ExportToFile with a null coordinate system. The message depends only on
        /// whether the file exists at the chosen path.
        /// </summary>
        private void exportToKMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool success = false;
            Layer current = GetActiveLayer(true);
            if (!(current is CurvilinearGrid) && !(current is OverlayLayer) && !(current is SplineLayer)) return;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Export to KML";
            sfd.Filter = "KML Files (*.kmz,*.kml)|*.kmz;*.kml";
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                if (current is CurvilinearGrid)
                {
                    CurvilinearGrid layer = (CurvilinearGrid)current;
                    success = layer.ExportKML(sfd.FileName);
                }
                else if (current is SplineLayer)
                {
                    SplineLayer layer = (SplineLayer)current;
                    success = layer.ExportToFile(sfd.FileName, null);
                }
                else if (current is OverlayLayer)
                {
                    OverlayLayer layer = (OverlayLayer)current;
                    success = layer.ExportToFile(sfd.FileName,null);
                }
                Cursor.Current = Cursors.Default;
                if (File.Exists(sfd.FileName))
                {
                    DialogService.Show("File has been exported successfully to " + sfd.FileName, "Export to KML", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion
        #region measure
        private void btnMeasure_Click(object sender, EventArgs e)
        {
            SetMouseMode(MouseMode.Measure);
        }
        #endregion

        #region
        /// <summary>
        /// Each dropped file path is loaded in drop order through LoadLayerFromFile. Drops that are
        /// not file lists are ignored.
        /// </summary>
        private void glControl1_DragDrop(object sender, DragEventArgs e)
        {

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (var fileName in files)
                {
                    LoadLayerFromFile(fileName);
                }
            }
        }

        /// <summary>
        /// Chooses a loader by lower-cased extension. For example ".GRD" becomes ".grd", which is
        /// in gridsExt, so LoadGridFromFile runs. An unknown extension loads nothing. The type
        /// argument is not read here.
        /// </summary>
        public void LoadLayerFromFile(string fileName, LayerType type = LayerType.Unknown)
        {
            this.Cursor = Cursors.WaitCursor;
            string ext = Path.GetExtension(fileName).ToLower();
            // Both lists are split on ';' and matched as whole entries, so ".grd" matches but
            // ".gr" does not. Note that .dat and .txt open here as overlays, not as labels.
            string gridsExt = ".gpc;.cvl;.grd";
            string externalExt = ".p2d;.ldb;.kml;.kmz;.shp;.mif;.bln;.xyz;.dat;.txt";
            if (ext == ".gpp")
            {
                LoadProject(fileName);
            }
            else if (ext == ".inp")
            {
                LoadEFDCGridFromFile(fileName);
            }
            else if (ext == ".lbl")
            {
                LoadLabelFromFile(fileName);
            }
            else if (ext == ".spl")
            {
                LoadSplineFromFile(fileName);
            }
            else if (gridsExt.Split(';').Contains(ext))
            {
                LoadGridFromFile(fileName, ext);
            }
            else if (externalExt.Split(';').Contains(ext))
            {
                LoadOverLayFromFile(fileName);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The view's coordinate system is set before import. The layer is added only when the
        /// import succeeds and yields at least one object; otherwise it is dropped without a
        /// message.
        /// </summary>
        private void LoadSplineFromFile(string fileName)
        {
            SplineLayer spline = new SplineLayer(this.m_viewer);
            spline.OnShowProperties += this.UpdateProperties;
            spline.SetCoordSys(this._coordSys, false);
            spline.Name = Path.GetFileNameWithoutExtension(fileName);
            bool success = spline.ImportFileLDB(fileName);
            // The spline layer has already imported its lines from the file.
            if (success && (spline.Objects.Count > 0))
            {
                spline.LineStyle.Color = System.Drawing.Color.LightGreen;

                // The user is asked for a coordinate system only when the projection default is
                // off and the file carried none. Cancel keeps the view's system.
                if (!Projection.ProjectionDefault && !spline.IsSpatialRef)
                {
                    frmProjection frmProjection = new frmProjection(_coordSys, this.m_UtmZone, this.m_ISWGS84);
                    EVRALIX.Common.Utilities.SetControlCenter(this, frmProjection);
                    if (frmProjection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        spline.SetCoordSys(frmProjection.CoordSys, false);
                }

                this.m_layers.AddLayer(spline, true, true);
                AddLayerHandlers(spline);
                UpdateLayers(null, null);
                this.SelectLayer(spline);
                m_Undo.Save(spline, ActionType.ImportSpline);
            }
        }

        /// <summary>
        /// Builds an EFDC model and reads its master input, then loads the grid from the .inp path
        /// into an EFDC_Grid that has no model attached.
        /// </summary>
        private void LoadEFDCGridFromFile(string fileName)
        {
            Cursor.Current = Cursors.WaitCursor;


            EVRALIX.EFDC.Model model = new EVRALIX.EFDC.Model((Act_Program.ProdName + Act_Program.ProdVersion), m_lic.ReleaseDate);
            EVRALIX.EFDC.InputMaster.ReadFromFile(model);


            EFDC_Grid grid = new EFDC_Grid(null);
            grid.SetCoordSys(this._coordSys, false);
            // The second argument tells the loader whether the view uses a geographic (lat/lon)
            // system.
            grid.LoadEFDCGrid(fileName, (this._coordSys is GeographicCoordinateSystem));
            
            // The layer is named after the folder that holds the file, not the file itself. For
            // example, bay\cell.inp gives the name "bay".
            grid.Name = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(fileName));
            grid.FileName = fileName;
            grid.Type = LayerType.EFDC_grid;

            if (!Projection.ProjectionDefault && !grid.IsSpatialRef)
            {
                frmProjection frmProjection = new frmProjection(_coordSys,this.m_UtmZone,this.m_ISWGS84);
                EVRALIX.Common.Utilities.SetControlCenter(this, frmProjection);
                if (frmProjection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    grid.SetCoordSys( frmProjection.CoordSys, false);
            }
            // ISWGS84 is set after any projection choice: 1 for a geographic system, 0 otherwise,
            // including when CoordSys is null.
            grid.ISWGS84 = (grid.CoordSys is GeographicCoordinateSystem) ? 1 : 0;

            if (grid.CoordSys == null)  // turns off satelite layers in a non coordinated grid
            {
                foreach (var layer in this.m_layers)
                {
                    if (layer is EVRALIX.Common.ViewLayers.TileLayer)
                    {
                        (layer as EVRALIX.Common.ViewLayers.TileLayer).IsVisible = false;
                    }
                }
            }

            // Unlike the other imports, the grid is added with both flags false, and its
            // properties handler is attached after it joins the list.
            this.m_layers.AddLayer(grid, false, false);
            grid.OnShowProperties += SetGridProperties_Click;

            AddLayerHandlers(grid);
            UpdateLayers(null, null);
            SelectLayer(grid);


            // The extent is moved into view coordinates only for the zoom. Unlike in SetModelEFDC,
            // the grid's stored bounds are not replaced.
            var trans = EVRALIX.Cartography.GetCoordTrans(grid.CoordSys, this._coordSys);
            EVRALIX.Bounds bnds = grid.Bounds.Transform(trans);
            ViewExtent(bnds, false);


            glControl1.Invalidate();

            m_Undo.Save(grid, ActionType.ImportEFDCGrid);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// UpdatedLayerBound may prompt for a projection when the default is off. The second check
        /// ignores ProjectionDefault, so a layer that still has no reference prompts again, even
        /// when the default is on.
        /// </summary>
        private void LoadOverLayFromFile(string fileName)
        {
            Cursor.Current = Cursors.WaitCursor;
            OverlayLayer layer = new OverlayLayer();
            layer.SetCoordSys(_coordSys, false);
            layer.ReadFromFile(fileName, true);
            UpdatedLayerBound(layer);
            if (!layer.IsSpatialRef)
            {
                frmProjection frmProjection = new frmProjection(_coordSys, this.m_UtmZone, this.m_ISWGS84);
                EVRALIX.Common.Utilities.SetControlCenter(this, frmProjection);
                if (frmProjection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    layer.SetCoordSys(frmProjection.CoordSys, false);
            }

            this.m_layers.AddLayer(layer, true, true);
            AddLayerHandlers(layer);
            UpdateLayers(null, null);
            m_Undo.Save(layer, ActionType.ImportOverlayLayer);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns without prompting when the projection default is on, the layer is null or the
        /// layer already has a reference. Cancel leaves the layer unchanged.
        /// </summary>
        private void UpdatedLayerBound(Layer layer)
        {
            if (Projection.ProjectionDefault || layer == null || layer.IsSpatialRef) return;

            frmProjection frmProjection = new frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
            EVRALIX.Common.Utilities.SetControlCenter(this, frmProjection);
            if (frmProjection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                layer.SetCoordSys(frmProjection.CoordSys, false);

        }

        /// <summary>
        /// The transect is read through OverlayLayer's ReadFromFile, which the cast selects, and
        /// drawn 3 wide. Here the undo step is saved before the layer is added to the list.
        /// </summary>
        private void LoadTransectFromFile(string fileName)
        {
            Cursor.Current = Cursors.WaitCursor;
            TransectLayer layer = new TransectLayer(this.m_viewer);
            layer.SetCoordSys(_coordSys, false);
            layer.LineStyle.Width = 3;
            ((OverlayLayer)layer).ReadFromFile(fileName, true);
            layer.Type = LayerType.Transect_layer;
            if (!Projection.ProjectionDefault && !layer.IsSpatialRef)
            {
                frmProjection frmProjection = new frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
                EVRALIX.Common.Utilities.SetControlCenter(this, frmProjection);
                if (frmProjection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    layer.SetCoordSys(frmProjection.CoordSys, false);
            }

            m_Undo.Save(layer, ActionType.ImportTransectLayer);
            this.m_layers.AddLayer(layer, true, true);
            AddLayerHandlers(layer);
            UpdateLayers(null, null);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Scatter points follow the same order as transects: load, optional projection prompt,
        /// undo save, then add and refresh.
        /// </summary>
        private void LoadScatterDataFromFile(string fileName)
        {
            Cursor.Current = Cursors.WaitCursor;
            ScatterLayer layer = new ScatterLayer(this.m_viewer);
            layer.SetCoordSys(_coordSys, false);
            layer.LoadFromFile(fileName);
            if (!Projection.ProjectionDefault && !layer.IsSpatialRef)
            {
                frmProjection frmProjection = new frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
                EVRALIX.Common.Utilities.SetControlCenter(this, frmProjection);
                if (frmProjection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    layer.SetCoordSys(frmProjection.CoordSys, false);
            }
            m_Undo.Save(layer, ActionType.ImportScatterLayer);
            this.m_layers.AddLayer(layer, true, true);
            AddLayerHandlers(layer);
            UpdateLayers(null, null);
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Creates a 3D DEM layer and sets IsLatLon from whether coordSys is geographic. A null or
        /// empty fileName still yields an empty layer, which is recorded for undo, added and
        /// returned.
        /// </summary>
        private DemLayer CreateLayerDEM(string fileName, CoordinateSystem coordSys)
        {
            DemLayer layer = new DemLayer(m_viewer, false, null);
            layer.Show3D = true;
            layer.SetCoordSys(coordSys, false);
            layer.IsLatLon = (coordSys is GeographicCoordinateSystem) ? true : false;
            if (!string.IsNullOrEmpty(fileName))
            {
                layer.LoadFromFile(fileName);
            }

            m_Undo.Save(layer, ActionType.ImportDEMLayer);
            this.m_layers.AddLayer(layer, true, true);
            AddLayerHandlers(layer);
            UpdateLayers(null, null);

            return layer;
        }

       #endregion
    }

}
