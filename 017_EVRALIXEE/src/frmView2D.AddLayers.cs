/*
 * Builds the 2D view's layers and registers them with the form: the model's bathymetry surface, an
 * online tile background, and empty user layers for XYZ scatter points, labels, photos, bed cores,
 * overlays, a graticule and ship tracks. Each new layer gets an id one above the current layer
 * count, bounds from the model grid or a transformed version of them, and event handlers that
 * route edits and zoom requests back into the form. The photo helpers hit-test, add, move, resize,
 * toggle and remove photos, converting points from the model's coordinate system into the photo
 * layer's own system when a transformation exists. A photo move takes two steps: BeginMovePhoto
 * stores the layer and photo in m_movePhotoLayer and m_movePhoto and installs a click tool, then
 * FinishMovePhoto or CancelMovePhoto clears that state through EndMovePhoto. The model bindings
 * redraw bathymetry at the time control's day offset and write saved bottom-elevation edits back
 * into the grid cells, recomputing each cell's depth.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections.Concurrent;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Runtime.Versioning;
using System.Diagnostics;
using static EVRALIX.Common.ViewLayers.Layer;
using System.Runtime.InteropServices;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common;
using EVRALIX.Visualization;

#nullable enable

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        #region Methodss

        /// <summary>
        /// Adds a fixed bottom-elevation surface built from the grid's BottomElevation array. Its
        /// edits flow back to the grid through Bathymetry_DataSave.
        /// </summary>
        private void ViewModelBathymetry(EVRALIX.EFDC.Model model)
        {
            // The id is one more than the layer count at the time of the call, so with three
            // layers present the new layer gets id 4.
            int id = m_layers.Count + 1;
            // The surface is bound to the Bottom_Elevation parameter, so RefreshBathymetryLayers
            // finds it by that parameter ID later.
            EVRALIX.EFDC.EE_Surface layer = new EVRALIX.EFDC.EE_Surface(id, model, model.GetParameter(EVRALIX.Common.Enums.Parameters.Bottom_Elevation), model.Grid.BottomElevation, true, View3DType.View2D);
            layer.FixedLayer = true;
            EVRALIX.EFDC.FieldData.FieldLayerNaming.ApplyGeneratedName(layer, layer.Parameter.Name);
            layer.LayerOption = 0;
            // Time index 0 matches the only index Bathymetry_DataSave accepts, so saving from this
            // layer does reach the grid.
            layer.FixedTime = false;
            layer.TimeIdx = 0;
            layer.ID = id;

            layer.Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
            layer.Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
            layer.IsSelectable = true;
            // Edit requests open the shared layer editor. Save requests go to Bathymetry_DataSave.
            // Zoom-to-extent requests go to Layer_ViewExtent.
            layer.OnModifyData += new EventHandler(this.EditLayer_Click);
            layer.DataSaving += new EventHandler<EVRALIX.EFDCDataEventArgs>(this.Bathymetry_DataSave);
            layer.OnViewExtent += new EventHandler<EventArgs>(this.Layer_ViewExtent);

            AddLayer(layer);
        }

        /// <summary>
        /// Creates the online tile background and keeps it in m_background, so UpdateView and
        /// BackgroundToggleVisibility can reach it later.
        /// </summary>
        private void ViewBackgroundImage(EVRALIX.EFDC.Model model, bool isOrder = true)
        {
            // Nothing is added when the model's horizontal coordinate system option is None.
            if (model.JsonInputData.CoordinateSystems.Horizontal.Option == EVRALIX.Common.Mapping.CoordSysOpt.None)
                return;

            int id = m_layers.Count + 1;

            m_background = new EVRALIX.Common.ViewLayers.TileLayer(m_viewer);
            m_background.Name = "Online Background";
            m_background.ID = id;

            // Set bounds to new model bounds
            m_background.Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
            // The tile layer starts framed on the model grid's extent.
            m_background.Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
            m_background.IsSelectable = false;
            // The layer is created hidden, so the UpdateView call at the end returns at once until
            // the user turns the background on.
            m_background.IsVisible = false;
            m_background.IsLegendOn = false;

            // Bind events
            m_background.OnModifyData += new EventHandler(EditLayer_Click);
            m_background.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
            // Invalidated is routed to map_Invalidated. The visibility toggle goes to
            // BackgroundToggleVisibility, which handles the background separately from ordinary
            // layers.
            m_background.Invalidated += new EventHandler(map_Invalidated);
            m_background.OnToggleVisibility += new EventHandler(BackgroundToggleVisibility);

            // The context menu is built before the layer is added to the collection.
            m_background.InitContexMenu();
            m_background.Type = EVRALIX.Common.ViewLayers.LayerType.TILE;

            // isOrder is passed straight to the collection's AddLayer and defaults to true.
            m_layers.AddLayer(m_background, isOrder);
            m_layers.RefreshData();

            // Update Display
            layerControl1.Layers = m_layers;
            // The layer list is handed back to layerControl1 after the refresh. UpdateView then
            // redraws only if the background is visible.
            UpdateView();
        }

        /// <summary>
        /// Refreshes the tile background after a view change. It does nothing when there is no
        /// background or the background is hidden.
        /// </summary>
        public void UpdateView(bool changezoom = true)
        {
            if (m_background == null || !m_background.IsVisible) return;

            // The background is told the view changed before the GL control is invalidated, so the
            // repaint uses the updated tiles.
            m_background.ViewChanged();
            this.glControl1.Invalidate();
        }

        /// <summary>
        /// Adds an empty, editable XYZ scatter layer in the model's coordinate system. Its bounds
        /// are read from m_model's grid, so a model must be loaded.
        /// </summary>
        private void AddScatterLayer()
        {
            int id = m_layers.Count + 1;
            EVRALIX.Common.ViewLayers.ScatterLayer layer = new EVRALIX.Common.ViewLayers.ScatterLayer(m_viewer, id, false);
            layer.SetCoordSys(_modelCoordSys, false);
            layer.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            layer.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
            // With id 5 the layer is named "XYZ Layer 5".
            layer.Name = string.Format("XYZ Layer {0}", id);
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.XYZ;
            layer.OnViewExtent += this.Layer_ViewExtent;
            AddLayer(layer);
            // The layer is made editable so the right-click point commands described in the
            // message act on it.
            this.layerControl1.SetLayerEditable(layer, true);
            EVRALIX.Common.SystemHelpers.DialogService.Show(
                "The XYZ scatter layer is empty. Right-click in the view and choose\r\n" +
                "\"Create New Data Point\" to add a point where you clicked.\r\n" +
                "\r\n" +
                "With a point selected, right-click to edit, copy, move or delete it.\r\n" +
                "\r\n" +
                "An existing .xyz file can be brought in as a layer of its own with\r\n" +
                "\"Open Layer from File ...\".", "XYZ Scatter Layer");
        }


        /// <summary>
        /// The number in the name is read from the layer count before NewLabelLayer adds anything.
        /// It therefore equals the id NewLabelLayer assigns, because both are computed before the
        /// layer is added.
        /// </summary>
        private void AddLabelLayer()
        {
            NewLabelLayer(string.Format("Label Layer {0}", m_layers.Count + 1));
            EVRALIX.Common.SystemHelpers.DialogService.Show(
                "The label layer is empty. Right-click in the view and choose\r\n" +
                "\"Create New Label\" to place a label where you clicked.\r\n" +
                "\r\n" +
                "Drag a label to move it. With a label selected, right-click\r\n" +
                "to edit its text or delete it.\r\n" +
                "\r\n" +
                "The menu only appears while this layer is the editable one.", "Label Layer");
        }

        // Adds an empty label layer, framed on the model and made editable, and returns it.
        private EVRALIX.Common.ViewLayers.LabelLayer NewLabelLayer(string name)
        {
            // The id is taken from the count before AddLayer runs, the same value AddLabelLayer
            // put into the name.
            EVRALIX.Common.ViewLayers.LabelLayer layer = new EVRALIX.Common.ViewLayers.LabelLayer(m_layers.Count + 1, false);
            layer.SetCoordSys(_modelCoordSys, false);
            layer.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            layer.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
            layer.Name = name;
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.Labels;
            layer.OnViewExtent += this.Layer_ViewExtent;
            AddLayer(layer);
            // Making the new layer editable is what lets its right-click label menu appear.
            this.layerControl1.SetLayerEditable(layer, true);
            return layer;
        }

        // Creates an empty photo layer. Its bounds are framed on the model's grid, transformed into
        // the layer's coordinate system, rather than on the empty extent a new layer reports.
        private void AddPhotoLayer()
        {
            // The id is used only in the layer name, for example "Photo Layer 2".
            int id = m_layers.Count + 1;
            EVRALIX.Common.ViewLayers.PhotoLayer layer = new EVRALIX.Common.ViewLayers.PhotoLayer();
            // The transformation runs from the model's system to the system a new PhotoLayer
            // starts with. When none is returned, the layer keeps the bounds it was constructed
            // with.
            ICoordinateTransformation t = EVRALIX.Common.Mapping.Cartography.GetCoordTrans(_modelCoordSys, layer.CoordSys);
            if (t != null)
            {
                // The grid extent is built in the model's system and then transformed as a whole
                // before it is assigned to the layer.
                EVRALIX.Bounds b = new EVRALIX.Bounds();
                b.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
                b.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
                layer.Bounds.Assign(b.Transform(t));
            }
            layer.Name = string.Format("Photo Layer {0}", id);
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.PHOTOS;
            // Photo layers show no legend entry.
            layer.IsLegendOn = false;
            layer.OnViewExtent += this.Layer_ViewExtent;
            AddLayer(layer);
            this.layerControl1.SetLayerEditable(layer, true);
            EVRALIX.Common.SystemHelpers.DialogService.Show(
                "The photo layer is empty. Right-click in the view and choose\r\n" +
                "\"Add Photos ...\" to browse for image files.\r\n" +
                "\r\n" +
                "Where a photo lands:\r\n" +
                "    •  With GPS data in its EXIF tags, at that location.\r\n" +
                "    •  Without GPS data, at the point you right-clicked.\r\n" +
                "\r\n" +
                "Right-click a photo to:\r\n" +
                "    •  Move it - then click its new location.\r\n" +
                "    •  Set its size, in screen pixels.\r\n" +
                "    •  Switch between the thumbnail and a plain marker.\r\n" +
                "    •  Remove it from the layer - the image file is not deleted.\r\n" +
                "\r\n" +
                "Double-click a photo to open it full size from the drive.\r\n" +
                "A photo is drawn with its lower-left corner on its location.\r\n" +
                "Photos can also be added from the layer's Properties dialog.", "Photo Layer");
        }

        // Hit-tests a layer for a photo near pt. pt is in the model's coordinate system;
        // the selection tolerance is converted to world units in the system pt is tested in.
        private EVRALIX.Common.ViewLayers.PhotoImage? PhotoAt(EVRALIX.Common.ViewLayers.PhotoLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // A hidden layer never yields a photo, so photos cannot be picked while their layer is
            // off.
            if (layer == null || pt == null || !layer.IsVisible) return null;

            double x = pt.X;
            double y = pt.Y;
            // Without a transformation the point is tested in the model's coordinates unchanged.
            ICoordinateTransformation t = EVRALIX.Common.Mapping.Cartography.GetCoordTrans(_modelCoordSys, layer.CoordSys);
            if (t != null)
            {
                (double Item1, double Item2) xy = EVRALIX.Common.Mapping.Cartography.Transform(t, pt.X, pt.Y);
                x = xy.Item1;
                y = xy.Item2;
            }

            // m_sel_tol is measured in the viewer's system. It is converted into a distance in the
            // system pt is tested in: the layer's, or the model's when pt is not transformed (no
            // model system), so the pick radius stays the same on screen.
            float tol = (float)m_viewer.Distance(m_sel_tol, t != null ? EVRALIX.Common.Mapping.Cartography.GetCoordTrans(m_viewer.CoordSys, layer.CoordSys) : _fromViewer);
            // Z is passed through untouched. A hit on anything other than a PhotoImage comes back
            // as null.
            return layer.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(x, y, pt.Z), tol) as EVRALIX.Common.ViewLayers.PhotoImage;
        }

        /// <summary>
        /// Lets the user pick image files and adds one photo per file to the layer. Files without a
        /// GPS position are placed at pt, the model-system click point.
        /// </summary>
        private void AddPhotosToLayer(EVRALIX.Common.ViewLayers.PhotoLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            if (layer == null || pt == null) return;

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Add Photos";
            ofd.Multiselect = true;
            ofd.Filter = "PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|" +
                "TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|" +
                "Bitmap Images (*.bmp)|*.bmp|All Files (*.*)|*.*";
            // The dialog opens in the model folder. RestoreDirectory puts the process's current
            // directory back afterwards.
            ofd.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder;
            ofd.RestoreDirectory = true;

            // Cancelling returns before any photo is created or any coordinate is converted.
            if (ofd.ShowDialog(this) != DialogResult.OK) return;

            // pt is in the model's system; the layer may use a system of its own
            double x = pt.X;
            double y = pt.Y;
            // The click point is converted once, outside the loop, and the same position is reused
            // for every unlocated file.
            ICoordinateTransformation t = EVRALIX.Common.Mapping.Cartography.GetCoordTrans(_modelCoordSys, layer.CoordSys);
            if (t != null)
            {
                (double Item1, double Item2) xy = EVRALIX.Common.Mapping.Cartography.Transform(t, pt.X, pt.Y);
                x = xy.Item1;
                y = xy.Item2;
            }

            // added counts every file taken. unlocated counts the files that fell back to the
            // click point.
            int added = 0;
            int unlocated = 0;
            Cursor.Current = Cursors.WaitCursor;
            foreach (string file in ofd.FileNames)
            {
                EVRALIX.Common.ViewLayers.PhotoImage photo = new EVRALIX.Common.ViewLayers.PhotoImage();
                // Open reads the file, including any GPS position it carries, into Longitude and
                // Latitude.
                photo.Open(file);

                // Those without GPS data can't be placed on their own, so take the click location
                if (!photo.Longitude.HasValue || !photo.Latitude.HasValue)
                {
                    // Longitude and Latitude receive the layer-system X and Y. For a projected
                    // layer system they are not degrees.
                    photo.Longitude = x;
                    photo.Latitude = y;
                    unlocated++;
                }

                // Every chosen file is added whether or not it had a position.
                layer.Add(photo);
                added++;
            }
            Cursor.Current = Cursors.Default;

            // The layer is redrawn once after all files, rather than once per photo.
            layer.ReDraw();
            this.glControl1.Invalidate();
            // With three files, one of them without a position, the status reads "Added 3
            // photo(s); 1 had no geotag and were placed at the click point."
            this.tsslStatus.Text = (unlocated > 0) ?
                string.Format("Added {0} photo(s); {1} had no geotag and were placed at the click point.", added, unlocated) :
                string.Format("Added {0} photo(s).", added);
        }

        // Starts a move: the next left-click in the view becomes the photo's new location.
        private void BeginMovePhoto(EVRALIX.Common.ViewLayers.PhotoLayer layer)
        {
            // Only the first selected object is considered. If it is not a photo, no move starts.
            if (layer == null) return;

            List<object> selected = m_selection.Objects;
            if (selected.Count == 0) return;
            EVRALIX.Common.ViewLayers.PhotoImage? photo = m_selection[0] as EVRALIX.Common.ViewLayers.PhotoImage;
            if (photo == null) return;

            // These two fields carry the move until FinishMovePhoto or CancelMovePhoto runs.
            // RemoveSelectedPhoto also checks them.
            m_movePhotoLayer = layer;
            m_movePhoto = photo;

            // Let the next click finish the move
            if (m_chord != null) m_chord.Inner = new View2DClickTool("MovePhoto", FinishMovePhoto, _ => CancelMovePhoto());

            this.Cursor = Cursors.Cross;
            this.tsslStatusLabel.Text = string.Format("Move Photo: click the new location for {0} (RMC to cancel)", photo.FileName);
        }

        /// <summary>
        /// Completes a move at the clicked screen position. The position is converted to the
        /// model's system and then to the layer's.
        /// </summary>
        private void FinishMovePhoto(Point location)
        {
            // The pending layer and photo are copied to locals first, because EndMovePhoto clears
            // the fields before the move is applied.
            EVRALIX.Common.ViewLayers.PhotoLayer? layer = m_movePhotoLayer;
            EVRALIX.Common.ViewLayers.PhotoImage? photo = m_movePhoto;
            EndMovePhoto();

            if (layer == null || photo == null) return;

            // Screen to world through _fromViewer gives a point in the model's system. Z is zeroed
            // because only the horizontal position is stored.
            EVRALIX.Common.Geometry.Point3D pt = m_viewer.ScreenToWorld(location, _fromViewer);
            pt.Z = 0;

            // pt is in the model's system; the photo's location is in the layer's
            double x = pt.X;
            double y = pt.Y;
            ICoordinateTransformation t = EVRALIX.Common.Mapping.Cartography.GetCoordTrans(_modelCoordSys, layer.CoordSys);
            if (t != null)
            {
                (double Item1, double Item2) xy = EVRALIX.Common.Mapping.Cartography.Transform(t, pt.X, pt.Y);
                x = xy.Item1;
                y = xy.Item2;
            }
            // As in AddPhotosToLayer, Longitude and Latitude hold the layer-system X and Y.
            photo.Longitude = x;
            photo.Latitude = y;

            // The layer's extent is rebuilt because the moved photo may now lie outside it.
            layer.RebuildBounds();
            layer.ReDraw();
            this.glControl1.Invalidate();
            this.tsslStatus.Text = string.Format("Moved {0}.", photo.FileName);
        }

        /// <summary>
        /// The flag is read before EndMovePhoto clears m_movePhoto, so "Move cancelled." appears
        /// only when a move was actually pending.
        /// </summary>
        private void CancelMovePhoto()
        {
            bool active = m_movePhoto != null;
            EndMovePhoto();
            if (active) this.tsslStatus.Text = "Move cancelled.";
        }

        /// <summary>
        /// Clears the pending move and hands the mouse back to the mode in m_active_mode. Finish,
        /// cancel and removal all end a move here.
        /// </summary>
        private void EndMovePhoto()
        {
            m_movePhotoLayer = null;
            m_movePhoto = null;
            ChangeMouseModeState(m_active_mode);
        }

        /// <summary>
        /// Sets a per-photo size in pixels for the first selected photo.
        /// </summary>
        private void SizeSelectedPhoto(EVRALIX.Common.ViewLayers.PhotoLayer layer)
        {
            if (layer == null) return;

            List<object> selected = m_selection.Objects;
            if (selected.Count == 0) return;
            EVRALIX.Common.ViewLayers.PhotoImage? photo = m_selection[0] as EVRALIX.Common.ViewLayers.PhotoImage;
            if (photo == null) return;

            // A photo without its own size shows the layer's default. For example, a layer size of
            // 64 prefills "64", and 48.25 would show as "48.3".
            float current = photo.ThumbnailSize ?? layer.ThumbnailSize;
            EVRALIX.Common.SystemHelpers.InputBoxResult result = EVRALIX.Common.SystemHelpers.InputBox.Show(
                "Enter the photo size (pixels):", "Photo Size", current.ToString("0.#"));
            if (result.ReturnCode != DialogResult.OK) return;

            float size;
            // Text that does not parse, or any value of zero or less such as "0" or "-5", is
            // rejected, and the photo is left unchanged.
            if (!float.TryParse(result.Text, out size) || size <= 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The photo size must be a number greater than zero.");
                return;
            }

            // Setting the photo's own size overrides the layer default for that photo only.
            photo.ThumbnailSize = size;
            layer.ReDraw();
            this.glControl1.Invalidate();
            this.tsslStatus.Text = string.Format("{0} sized to {1:0.#} px.", photo.FileName, size);
        }

        /// <summary>
        /// Switches the first selected photo between thumbnail and marker drawing.
        /// </summary>
        private void ToggleSelectedPhotoThumbnail(EVRALIX.Common.ViewLayers.PhotoLayer layer)
        {
            if (layer == null) return;

            List<object> selected = m_selection.Objects;
            if (selected.Count == 0) return;
            EVRALIX.Common.ViewLayers.PhotoImage? photo = m_selection[0] as EVRALIX.Common.ViewLayers.PhotoImage;
            if (photo == null) return;

            photo.ShowThumbnail = !photo.ShowThumbnail;

            // A photo that won't load its thumbnail would draw nothing at all, so fall back to the
            // marker and say why rather than leaving the layer looking empty
            if (photo.ShowThumbnail && photo.MapImage(256) == null)
            {
                // The flag is reverted, and the method returns before redrawing, so the photo
                // keeps drawing as it did before the toggle.
                photo.ShowThumbnail = false;
                EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(
                    "{0} could not be read as an image, so it can only be shown as a marker.", photo.FileName));
                return;
            }

            layer.ReDraw();
            this.glControl1.Invalidate();
            // The status names the photo's new state, for example "a marker".
            this.tsslStatus.Text = string.Format("{0} shown as {1}.", photo.FileName,
                photo.ShowThumbnail ? "a thumbnail" : "a marker");
        }

        /// <summary>
        /// Removes the first selected photo from the layer after a Yes/No confirmation.
        /// </summary>
        private void RemoveSelectedPhoto(EVRALIX.Common.ViewLayers.PhotoLayer layer)
        {
            if (layer == null) return;

            List<object> selected = m_selection.Objects;
            if (selected.Count == 0) return;
            EVRALIX.Common.ViewLayers.PhotoImage? photo = m_selection[0] as EVRALIX.Common.ViewLayers.PhotoImage;
            if (photo == null) return;

            if (EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(
                "Remove {0} from the photo layer?\r\n\r\nThe image file is not deleted.", photo.FileName),
                "Remove Photo", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // A move in progress would otherwise move a photo that no longer exists
            if (m_movePhoto == photo) EndMovePhoto();

            // When the layer reports the photo was not removed, the selection and the view are
            // left as they were.
            if (!layer.Remove(photo)) return;

            // The selection is cleared so it no longer refers to the removed photo.
            m_selection.Clear(false);
            layer.ReDraw();
            this.glControl1.Invalidate();
            this.tsslStatus.Text = string.Format("Removed {0}.", photo.FileName);
        }

        /// <summary>
        /// Adds an empty sediment bed core layer.
        /// </summary>
        private void AddBedCoreLayer()
        {
            int id = m_layers.Count + 1;
            EVRALIX.EFDC.EE_BedCoreViewLayer layer = new EVRALIX.EFDC.EE_BedCoreViewLayer(m_viewer, id);
            layer.SetCoordSys(_modelCoordSys, false);
            layer.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            layer.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.BEDCORE;
            layer.Name = "Sediment Bed Core";
            layer.IsSelectable = true;
            layer.IsEditable = true;
            // Edit requests go to EditSedimentBedCore rather than the shared EditLayer_Click used
            // by the other layers.
            layer.OnModifyData += EditSedimentBedCore;
            layer.OnViewExtent += this.Layer_ViewExtent;
            // Unlike the other add methods, this one adds directly to m_layers, selects the layer
            // in the layer control and invalidates the view itself.
            m_layers.AddLayer(layer);
            this.layerControl1.SelectedLayer = layer;
            this.glControl1.Invalidate();
            EVRALIX.Common.SystemHelpers.DialogService.Show(
                "The sediment bed core layer is empty. Right-click in the view and\r\n" +
                "choose \"Create New Bed Core\" to add a core where you clicked.\r\n" +
                "\r\n" +
                "With a core selected, right-click to edit it, copy or move it to the\r\n" +
                "clicked point, or delete it.\r\n" +
                "\r\n" +
                "An existing bed core file can be brought in as a layer of its own with\r\n" +
                "\"Open Layer from File ...\".", "Sediment Bed Core Layer");
        }

        /// <summary>
        /// Adds an empty overlay layer. Shapes drawn with the polyline and spline tools go into
        /// whichever overlay layer is editable, so this one receives them.
        /// </summary>
        private void AddVectorLayer()
        {
            int id = m_layers.Count + 1;
            EVRALIX.Common.ViewLayers.OverlayLayer layer = new EVRALIX.Common.ViewLayers.OverlayLayer(m_viewer);
            layer.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            layer.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
            layer.Name = string.Format("Overlay Layer {0}", id);
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.LINES;
            layer.SetCoordSys(_modelCoordSys, false);
            layer.OnViewExtent += this.Layer_ViewExtent;
            // Property changes on the layer are routed to the form's PropertiesChanged handler.
            layer.PropertiesChanged += this.PropertiesChanged;
            AddLayer(layer);
            // Marking the layer editable is what makes it the target of the drawing tools.
            this.layerControl1.SetLayerEditable(layer, true);
            EVRALIX.Common.SystemHelpers.DialogService.Show(
                "The overlay layer is empty. Shapes are drawn with the toolbar tools,\r\n" +
                "not from the right-click menu:\r\n" +
                "\r\n" +
                "    1.  Choose \"Edit Polyline\" or \"Edit Spline\".\r\n" +
                "    2.  Left-click in the view to add each point.\r\n" +
                "    3.  Right-click to finish the shape.\r\n" +
                "\r\n" +
                "The shape is added to whichever overlay layer is editable, which is\r\n" +
                "this one. \"Add Node to Polyline\", \"Move Polyline Node\" and\r\n" +
                "\"Delete Polyline Node\" then edit what you have drawn.\r\n" +
                "\r\n" +
                "An existing shapefile or polyline file can be brought in as a layer of\r\n" +
                "its own with \"Open Layer from File ...\".", "Overlay Layer");
        }

        // Adds the graticule (geographic grid) layer to the Layers tab.
        //
        // Unlike every other view2d add-layer method this one opens a dialog: a graticule has
        // nothing to draw until the spacing, number format and styles are chosen, so the layer is
        // configured before it is added rather than adding an empty shell for the user to fill in.
        //
        // The graticule is placed over the model's grid, which holds the data; when no model is
        // open it falls back to the current view. The grid is graduated in the active model's
        // projection, or UTM zone 10 when no model is loaded.
        private void AddGraticuleLayer()
        {
            int id = m_layers.Count + 1;

            EVRALIX.Bounds bounds = new EVRALIX.Bounds();
            // Either no model or a model without a grid falls back to the visible view box in
            // world coordinates.
            if (m_model?.Grid != null)
            {
                bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
                bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
            }
            else
            {
                bounds.Assign(EVRALIX.Common.ViewLayers.MapLayerBridge.ViewBoxWorld(m_viewer, _fromViewer));
            }

            // The projection is chosen by whether Manager holds any model, and is read from the
            // active model, not from m_model.
            EVRALIX.Common.Mapping.Projection? gridProjection = Manager.Models.Count > 0 ?
                ((EVRALIX.EFDC.Model)Manager.ActiveModel).GetProjection() : EVRALIX.Common.Mapping.Projection.ForUtmZone(10);

            // Only the projection's zone is passed to the graticule, together with the bounds and
            // the id.
            EVRALIX.Common.ViewLayers.GraticuleLayer layer = new EVRALIX.Common.ViewLayers.GraticuleLayer(bounds, gridProjection.Zone, id);
            layer.Name = "Graticule Lines";
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.LINES;
            layer.SetCoordSys(_modelCoordSys, false);
            layer.OnViewExtent += this.Layer_ViewExtent;

            // Cancelling the dialog throws the new layer away rather than adding an empty one.
            EVRALIX.Common.ViewLayers.Settings.frmGratiluceOptions dlg = new EVRALIX.Common.ViewLayers.Settings.frmGratiluceOptions(layer);
            EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog(this) != DialogResult.OK) return;

            AddLayer(layer);
            // The graticule is added read-only.
            this.layerControl1.SetLayerEditable(layer, false);
        }

        /// <summary>
        /// Adds a ship track layer tied to m_model, with undo/redo support through m_UndoRedo.
        /// </summary>
        private void AddShipTrackLayer()
        {
            int id = m_layers.Count + 1;

            EVRALIX.EFDC.ViewLayers.ShipTrackLayer layer = new EVRALIX.EFDC.ViewLayers.ShipTrackLayer(id, m_model);
            layer.Viewer = m_viewer;
            layer.UndoRedo = m_UndoRedo;
            // The name is generated from the base "Ship Tracks".
            EVRALIX.EFDC.FieldData.FieldLayerNaming.ApplyGeneratedName(layer, "Ship Tracks");
            layer.Type = EVRALIX.Common.ViewLayers.LayerType.LINES;
            layer.IsSelectable = true;
            layer.SetCoordSys(_modelCoordSys, false);
            layer.OnModifyData += new EventHandler(this.EditLayer_Click);
            layer.OnViewExtent += new EventHandler<EventArgs>(this.Layer_ViewExtent);
            // Requests to jump to a ship's time are handled by ShipTrackLayer_OnGotoShipTime.
            layer.OnGotoShipTime += new EventHandler<EVRALIX.EFDC.GotoShipTimeEventArgs>(this.ShipTrackLayer_OnGotoShipTime);
            AddLayer(layer);
            this.layerControl1.SetLayerEditable(layer, false);
            // The bounds come from the layer's own UpdateBounds, called after it is added, rather
            // than from the model grid.
            layer.UpdateBounds();
        }
        #endregion
        #region Model Bindings
        /// <summary>
        /// Rebinds bottom-elevation surfaces at the time control's current time and redraws grid
        /// layers. Other layer types are left alone.
        /// </summary>
        private void RefreshBathymetryLayers()
        {
            DateTime m_cur_date = timeControl1.Value;
            // The offset is in fractional days from the run's base date. For example, a base date
            // of 1 Jan at 00:00 and a current time of 2 Jan at 12:00 give 1.5.
            TimeSpan m_day_diff = m_cur_date.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate);
            var m_timeday = m_day_diff.TotalDays;

            foreach (EVRALIX.Common.ViewLayers.Layer m_layer in m_layers)
            {
                // A surface whose Parameter is null fails the ID test and is skipped.
                if (m_layer is EVRALIX.EFDC.GridLayer) (m_layer as EVRALIX.EFDC.GridLayer).ReDraw();
                else if (m_layer is EVRALIX.EFDC.EE_Surface && (m_layer as EVRALIX.EFDC.EE_Surface).Parameter?.ID == EVRALIX.Common.Enums.Parameters.Bottom_Elevation) BindLayerData(m_layer as EVRALIX.EFDC.EE_Surface, m_timeday, false, false);
            }

            this.glControl1.Invalidate();

        }

        /// <summary>
        /// Writes a saved bathymetry edit back into the grid cells and recomputes each changed
        /// cell's depth.
        /// </summary>
        private void Bathymetry_DataSave(object? sender, EVRALIX.EFDCDataEventArgs e)
        {
            if (!(sender is EVRALIX.EFDC.EE_Surface svl) || e.Data == null || e.Model == null) return;
            // Only time index 0 is written back. Saves for any other index are ignored.
            if (e.TimeIndex != 0) return;

            float[]? data = e.Data as float[];
            int[]? selected_cells = e.SelectedCells;
            // This local shadows the form's m_model field, so the edit goes to the model carried
            // by the event.
            var m_model = e.Model;

            EVRALIX.EFDC.Grid m_grid = m_model.Grid;
            int m_cells = m_grid.LC;
            // Cells are visited by index from 0 to LC - 1, and data is read at the same index.
            for (int i = 0; i < m_cells; i++)
            {
                // With no selection every cell is written. Otherwise a cell is written only where
                // selected_cells holds its own index. With {0, 5, 2}, cells 0 and 2 are written
                // and cell 1 is skipped.
                if (selected_cells != null && i != selected_cells[i]) continue;
                EVRALIX.EFDC.Cell m__cell = m_grid.Cells[i];
                // The surface elevation is read before BELV changes, so the new depth is measured
                // from the water level before the edit.
                float prev_sse = m__cell.SurfaceElevation;
                // A deleted (NaN) elevation leaves the cell's BELV and Depth as they were, so the
                // value filled in later measures its depth from the water level before.
                if (float.IsNaN(data[i])) continue;
                m__cell.BELV = data[i];
                // With a surface elevation of 10.0 and a new BELV of 8.5, the depth becomes 1.5.
                m__cell.Depth = prev_sse - m__cell.BELV;
                // A depth at or below HOFF is raised to HOFF. For example, a BELV of 10.2 under a
                // surface elevation of 10.0 gives -0.2, which becomes HOFF.
                if (m__cell.Depth <= m_model.HOFF) m__cell.Depth = m_model.HOFF;
            }
        }
        #endregion
    }
}
