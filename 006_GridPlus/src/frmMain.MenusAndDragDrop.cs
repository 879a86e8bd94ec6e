/*
 * Loads DEM, label and grid files as layers, handles drag and drop on the 3D view and the layer
 * list, opens the Tools dialogs, builds the right-click edit menu for a multi-selection, and
 * applies the settings dialog. Grid and label loading follow one sequence: build the layer in the
 * project coordinate system `_coordSys`, ask for a projection when no default projection is set
 * and the file carried no spatial reference, register it with `m_layers`, attach handlers, refresh
 * and select it, then save an undo step. Edit-menu items carry an integer id in their Tag taken
 * from the handle enums, and the click handlers act on the layer and objects held in `m_multiSel`.
 * During a layer-list drag, `m_dropLineIndex` tracks the insertion point, and dropped files are
 * passed on to `glControl1_DragDrop`.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Mapping;
using Cartography = EVRALIX.Cartography;
using ProjNet.CoordinateSystems;

namespace GridPlus
{
	public partial class frmMain: Form
	{
		#region Menu handles

		private enum GridHandles
		{
			ModifyData = 11,
			DeleteData = 12,
			DeleteNodes = 13
		}
		private enum ScatterHandles
		{
			ModifyData = 21,
			DeleteData = 22,
			BuildCrossSection = 23
		}
		private enum CrossSectionHandles
		{
			ModifyData = 31,
			DeleteDataPoints = 32,
			DeleteTransects = 33
		}
		private enum LineHandles
		{
			ModifyData = 41,
			DeleteNodes = 42,
			DeleteLines = 43,
			CopyLineToSpline = 44,
			CopyLineToLayer = 45
		}
		private enum SplineHandles
		{
			ModifyData = 51,
			DeleteNodes = 52,
			DeleteLines = 53,
			CopyLines = 54
		}
		private enum DemHandles
		{
			ModifyData = 61,
			DeleteData = 62
		}
		#endregion
		#region Loading/Importing

		/// <summary>
		/// Creates the DEM layer through CreateLayerDEM in the current coordinate system. The
		/// projection dialog appears only when no default projection is set and the file has no
		/// spatial reference; cancelling it leaves the layer in `_coordSys`.
		/// </summary>
		private void LoadDEMFromFile(string fileName)
		{
			Cursor.Current = Cursors.WaitCursor;
			var grd = this.CreateLayerDEM(fileName, this._coordSys);
			if (! EVRALIX.Common.Mapping.Projection.ProjectionDefault && ! grd.IsSpatialRef)
			{
				var frm = new EVRALIX.Common.Mapping.frmProjection(this._coordSys, this.m_UtmZone, this.m_ISWGS84);
				EVRALIX.Common.Utilities.SetControlCenter(this, frm);
				if (frm.ShowDialog() == DialogResult.OK)
					grd.SetCoordSys(frm.CoordSys, false);
			}
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// The projection choice is applied before the layer is registered, selected and recorded
		/// for undo, so the undo step sees the final coordinate system.
		/// </summary>
		private void LoadLabelFromFile(string fileName)
		{
			// Get label info from file
			Cursor.Current = Cursors.WaitCursor;
			var lyr = this.m_layers.LoadLabelFile(this.m_viewer, fileName, this._coordSys, this.Layer_ViewExtent, false, true);
			if (! EVRALIX.Common.Mapping.Projection.ProjectionDefault && ! lyr.IsSpatialRef)
			{
				var frm = new EVRALIX.Common.Mapping.frmProjection(this._coordSys, this.m_UtmZone, this.m_ISWGS84);
				EVRALIX.Common.Utilities.SetControlCenter(this, frm);
				if (frm.ShowDialog() == DialogResult.OK)
					lyr.SetCoordSys(frm.CoordSys, false);
			}

			// Add to segment layer manager
			this.AddLayerHandlers(lyr);
			this.UpdateLayers(null, null);
			this.SelectLayer(lyr);

			// Add undo/redo
			this.m_Undo.Save(lyr, ActionType.ImportLabelLayer);
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// `ext` must match the literal cases, including the leading dot: ".gpc" and ".cvl" both
		/// read as CVL grids, ".grd" reads as an RGF grid. Any other value leaves bOk false, so
		/// nothing is added to the layers.
		/// </summary>
		private void LoadGridFromFile(string fileName, string ext)
		{
			bool bOk = false;
			Cursor.Current = Cursors.WaitCursor;
			CurvilinearGrid grd = new CurvilinearGrid();
			// The grid starts in the project coordinate system; the projection prompt below may
			// replace it once the file is read.
			grd.SetCoordSys(this._coordSys, false);
			switch (ext)
			{
				case @".gpc":
				case @".cvl":
					grd.ReadFromFileCVL(fileName);
					grd.Type = LayerType.CurvGrid;
					bOk = true;
					break;
				case @".grd":
					grd.ReadFromFileRGF(fileName, this._coordSys);
					grd.Type = LayerType.RGFGrid;
					bOk = true;
					break;
			}
			if (bOk)
			{
				grd.Name = Path.GetFileNameWithoutExtension(fileName);
				grd.FileName = fileName;

				if (! EVRALIX.Common.Mapping.Projection.ProjectionDefault && ! grd.IsSpatialRef)
				{
					var frm = new EVRALIX.Common.Mapping.frmProjection(this._coordSys, this.m_UtmZone, this.m_ISWGS84);
					EVRALIX.Common.Utilities.SetControlCenter(this, frm);
					if (frm.ShowDialog() == DialogResult.OK)
						grd.SetCoordSys(frm.CoordSys, false);
				}

				//add to segment layer manager
				this.m_layers.AddLayer(grd, false, false);
				// These two grid-only events come on top of the common handlers from
				// AddLayerHandlers: the property dialog and the cell map opened by
				// ShowCellMapClick.
				grd.OnShowProperties += new EventHandler(this.SetGridProperties_Click);
				grd.ShowCellMap += new EventHandler(this.ShowCellMapClick);
				this.AddLayerHandlers(grd);
				this.UpdateLayers(null, null);
				this.SelectLayer(grd);

				// Bounds are in the grid's own coordinate system, so they are transformed into the
				// view system before zooming. Otherwise a grid stored in a different system would
				// be framed at the wrong place.
				var trans = Cartography.GetCoordTrans(grd.CoordSys, this._coordSys);
				var bounds = grd.Bounds.Transform(trans);
				this.ViewExtent(bounds, false);

				//refresh graphics
				this.glControl1.Invalidate();

				//save undo.redo
				this.m_Undo.Save(grd, ActionType.ImportCVLGrid);
			}
		}
		#endregion
		#region Layer Drag and Drop

		/// <summary>
		/// Enter accepts any data; DragOver then narrows the effect to Copy for file drops and None
		/// for everything else.
		/// </summary>
		private void glControl1_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}
		private void glControl1_DragOver(object sender, DragEventArgs e)
		{
			// see if the data includes files
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// The list accepts two kinds of data: internal layer drags (LayerDragFormat) and files
		/// dropped from the shell.
		/// </summary>
		private void lbxLayers_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(LayerDragFormat) || e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.All;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// A file drop hides the insertion line because it adds layers rather than reordering them.
		/// A layer drag shows Move with the line at the computed position.
		/// </summary>
		private void lbxLayers_DragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
				SetDropLine(-1);
				return;
			}

			if (! e.Data.GetDataPresent(LayerDragFormat))
			{
				e.Effect = DragDropEffects.None;
				SetDropLine(-1);
				return;
			}
			e.Effect = DragDropEffects.Move;
			SetDropLine(GetDropIndex(e));
		}

		/// <summary>
		/// Every exit path clears the drop line first, so no insertion marker is left drawn after
		/// the drop.
		/// </summary>
		private void lbxLayers_DragDrop(object sender, DragEventArgs e)
		{
			// Files dropped from Explorer
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				SetDropLine(-1);
				glControl1_DragDrop(sender, e);
				return;
			}

			if (! e.Data.GetDataPresent(LayerDragFormat))
			{
				SetDropLine(-1);
				return;
			}

			// GetDropIndex returns a list position from 0 to Items.Count, so the negative check
			// only guards against other values.
			int insertIndex = GetDropIndex(e);
			SetDropLine(-1);
			if (insertIndex < 0)
				return;

			// The selected layers take priority over the single layer carried in the drag data.
			// The dragged layer is used only when nothing in the list is selected.
			List<object> toMove = this.lbxLayers.SelectedItems.Cast<object>()
				.Where(o => o is Layer).ToList();
			if (toMove.Count == 0)
			{
				Layer dragged = e.Data.GetData(LayerDragFormat) as Layer;
				if (dragged != null)
					toMove.Add(dragged);
			}
			if (toMove.Count == 0)
				return;
			ReorderLayers(toMove, insertIndex);
		}
		private void lbxLayers_DragLeave(object sender, System.EventArgs e)
		{
			SetDropLine(-1);
		}

		/// <summary>
		/// Converts the screen point to list coordinates. A point below the last item gives
		/// Items.Count, which means append. Otherwise the upper half of an item inserts before it
		/// and the lower half after it. Example: an item at index 2 with Top 40 and Height 20 has
		/// its midpoint at 50; Y 45 gives 2 and Y 55 gives 3.
		/// </summary>
		private int GetDropIndex(DragEventArgs e)
		{
			Point clientPoint = this.lbxLayers.PointToClient(new Point(e.X, e.Y));
			int index = this.lbxLayers.IndexFromPoint(clientPoint);
			if (index == - 1)
				return this.lbxLayers.Items.Count;
			Rectangle r = this.lbxLayers.GetItemRectangle(index);
			return clientPoint.Y <= r.Top + r.Height / 2 ? index : index + 1;
		}
		/// <summary>
		/// Repaints only when the index changes, since DragOver fires repeatedly while the mouse
		/// moves; -1 means no line. Update after Invalidate paints at once instead of waiting for
		/// the message queue.
		/// </summary>
		private void SetDropLine(int index)
		{
			if (this.m_dropLineIndex == index)
				return;
			this.m_dropLineIndex = index;
			this.lbxLayers.Invalidate();
			this.lbxLayers.Update();
		}

		/// <summary>
		/// `insertIndex` is a list-box position and is used directly as an index into
		/// `m_layers.Layers`. The layer currently at that slot is remembered as an anchor, the
		/// moved layers are removed, and they are reinserted in selection order just before the
		/// anchor's new position. Example: with A B C D, moving [B] to index 3 anchors on D;
		/// removing B gives A C D, D is now at 2, and the result is A C B D. An index at or past
		/// the end gives no anchor, so the layers are appended.
		/// </summary>
		private void ReorderLayers(List<object> toMove, int insertIndex)
		{
			var layers = this.m_layers.Layers;
			object before = (insertIndex >= 0 && insertIndex < layers.Count)
				? layers[insertIndex] : null;
			// Dropping onto one of the layers being moved has no well-defined anchor, so the move
			// is ignored.
			if (toMove.Contains(before))
				return;
			foreach (object o in toMove)
				layers.Remove(o);
			int idx = (before == null) ? layers.Count : layers.IndexOf(before);
			if (idx < 0)
				idx = layers.Count;
			for (int i = 0; i < toMove.Count; i++)
				layers.Insert(idx + i, toMove[i]);

			// Layer numbers are recomputed only after all inserts, so they match the final order
			// before the list is refreshed.
			this.m_layers.RenumberLayers();
			this.UpdateLayers(null, null);
			var first = toMove[0] as Layer;
			if (first != null)
				this.SelectLayer(first);
			this.glControl1.Invalidate();
		}
		#endregion
		#region Tools

		private void imageGeoreferencingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			frmGeoRef frm = new frmGeoRef(0, 0, 0);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			frm.ShowDialog(this);
		}
		private void interpolateBathymetryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Interpolation only applies to curvilinear grids; any other active layer makes this a
			// no-op. OnDataChanged redraws the layers whenever the dialog raises it, not only
			// after OK.
			Layer lyr = this.GetActiveLayer(true);
			if (! (lyr is CurvilinearGrid))
				return;
			var grd = (CurvilinearGrid) lyr;
			var frm = new frmTopoInterp(grd, this.m_layers);
			frm.OnDataChanged += new EventHandler(this.RedrawLayers);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
				this.glControl1.Invalidate();
		}

		private void createDEMToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var frm = new frmCreateDEM(this.m_viewer, this.m_layers);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				var grd = frm.DEM;
				if (grd != null)
				{
					grd.Show3D = true;
					// IsLatLon follows the coordinate system the dialog produced: true only for a
					// geographic system.
					grd.IsLatLon = (grd.CoordSys is GeographicCoordinateSystem);
					// Undo is saved before the layer is added and given its handlers.
					this.m_Undo.Save(grd, ActionType.CreateDEM);
					this.m_layers.AddLayer(grd, true, true);
					this.AddLayerHandlers(grd);
					this.UpdateLayers(null, null);
				}
			}
		}

		private void downloadOnlineBathymetryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			float[][] list = new float[1][];
			list[0] = new float[0];
			Polyline3D poly = null;
			Bounds b = this.m_viewer.Bounds;
			CoordinateSystem cs = null;
			// The download area comes from the selected layer's bounds. A selected polyline, when
			// present, overrides those bounds, but the layer's coordinate system is still used to
			// convert them.
			var lyr = this.lbxLayers.SelectedItem as Layer;
			if (lyr == null)
			{
				DialogService.Show("Please select a layer to download online data.", "GridPlus", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			else
			{
				b = lyr.Bounds;
				cs = lyr.CoordSys;
			}

			//get selected polygon
			Polyline3D sel = this.m_selectedObject as Polyline3D;
			if (sel != null)
			{
				poly = sel;
				b = poly.Bounds;
			}

			//convert to degrees
			double x1 = b.Min.X, x2 = b.Max.X;
			double y1 = b.Min.Y, y2 = b.Max.Y;
			GeographicCoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;
			// The online query works in WGS84 degrees, so only the min and max corners are
			// transformed when the source system's WKT differs, ignoring case. Example: projected
			// bounds (500000, 4000000)–(510000, 4010000) become two longitude/latitude corner
			// pairs.
			if (!string.Equals(cs.WKT, wgs84.WKT, StringComparison.OrdinalIgnoreCase))
			{
				var trans = Cartography.GetCoordTrans(cs, wgs84);
				(x1, y1) = Cartography.Transform(trans, x1, y1);
				(x2, y2) = Cartography.Transform(trans, x2, y2);
			}

			//download data
			float[] x = new float[] { (float)x1, (float)x2 };
			float[] y = new float[] { (float)y1, (float)y2 };
			var frm = new frmOnlineData(FileNames.Bathymetry, x, y, ref list, default(TimeOption), DateTime.MinValue, DateTime.MaxValue, null);
			frm.Type = 2;
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				// A layer is built only if the returned field has at least one column and one row.
				// It is always stored as a WGS84 lat/lon DEM, whatever the system of the source
				// layer.
				DataVariable var = frm.Field;
				if (var != null && var.NX > 0 && var.NY > 0)
				{
					DemLayer lyr2 = new DemLayer(this.m_viewer, false, null);
					lyr2.Name = var.Name;
					lyr2.FileName = frm.FileName;
					lyr2.IsLatLon = true;
					lyr2.Show3D = true;
					lyr2.SetCoordSys(GeographicCoordinateSystem.WGS84, false);
					lyr2.SetData(var.NX, var.NY, var.DX, var.DY, var.X1, var.Y1, var.Data, var.NoData);
					this.m_layers.AddLayer(lyr2, true, true);
					this.AddLayerHandlers(lyr2);
					this.UpdateLayers(null, null);
				}
			}
		}

		/// <summary>
		/// Draws the view bitmap from GetBitmap(false) onto a 32bpp canvas the size of `ctl`,
		/// offset by the point WinCapture.PointToCurrentScreen gives for the control's origin.
		/// Anything outside the canvas is clipped.
		/// </summary>
		private Bitmap BitmapFromControls(Control ctl)
		{
			var bmp = new Bitmap(ctl.Width, ctl.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			var g = Graphics.FromImage(bmp);

			//screen capture of view and transparent controls
			var bmp0 = GetBitmap(false);
			var pt = WinCapture.PointToCurrentScreen(ctl, Point.Empty);
			g.DrawImage(bmp0, new Point(pt.X, pt.Y));

			g.Dispose();
			return bmp;
		}

		private void exportGraphicsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var dlg = new SaveFileDialog();
			dlg.Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.tiff;*.bmp|All files|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				System.Threading.Thread.Sleep(250);
				using (Bitmap bmp = this.GetBitmap(false))
				{
					// The image format is chosen from the chosen file name by
					// ImageLib.GetImageFormat. The bitmap is disposed after saving by the using
					// block.
					var fmt = ImageLib.GetImageFormat(dlg.FileName);
					bmp.Save(dlg.FileName, fmt);
					this.Cursor = Cursors.Default;
				}
			}
		}

		private void coordinateConversionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The converter starts on the zone that Cartography.GetZone gives for the centre of
			// the current view bounds.
			Point3D pt = this.m_viewer.Bounds.Center;
			int zone = Cartography.GetZone(pt.X, pt.Y);
			var frm = new frmHorizontal_Coordinate_Converter(zone);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			frm.ShowDialog(this);
		}
		private void mnuCoordFileConvert_Click(object sender, EventArgs e)
		{
			Point3D pt = this.m_viewer.Bounds.Center;
			int zone = Cartography.GetZone(pt.X, pt.Y);
			var frm = new frmCoordConvertFile(zone);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			frm.ShowDialog(this);
		}
		private void unitConversionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var frm = new EVRALIX.Common.UnitConversion.frmUnitConvert();
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			frm.ShowDialog(this);
		}
		/// <summary>
		/// Raised by a CurvilinearGrid as its ShowCellMap event; any other sender is ignored. Nodes
		/// picked in the cell map go back through ShowGridNodeClick.
		/// </summary>
		public void ShowCellMapClick(System.Object sender, System.EventArgs e)
		{
			if (sender is CurvilinearGrid)
			{
				var frm = new frmCellMap((CurvilinearGrid) sender);
				frm.ShowGridNode += new EventHandler(this.ShowGridNodeClick);
				frm.ShowDialog();
			}
		}
		public void ShowGridNodeClick(System.Object sender, System.EventArgs e)
		{
			// A node chosen in the cell map becomes the selected object, and the view is repainted
			// to show it.
			if (sender is GridNode)
			{
				GridNode node = (GridNode) sender;
				this.m_selectedObject = node;
				this.glControl1.Invalidate();
			}
		}
		#endregion
		#region Edit Menu

		/// <summary>
		/// The menu depends on the type of `m_multiSel.Layer`, and the first matching branch wins.
		/// Each item's Tag gets an id from the handle enums for HandlingMultiSelection to dispatch
		/// on. No menu is shown when the layer matches none of the branches.
		/// </summary>
		public void HandleEditMenu(Point3D pt, Point pos)
		{
			var mnu = new ContextMenuStrip();
			var lyr = this.m_multiSel.Layer;
			if (lyr is CurvilinearGrid) //grid edit
			{
				AddMenuItem(mnu, "Modify Selected Elevations", this.ModifyMultiSelection, (int) GridHandles.ModifyData);
				AddMenuItem(mnu, "Delete Selected Elevations", this.DeleteZMultiSelection, (int) GridHandles.DeleteData);
				AddMenuItem(mnu, "Delete Selected Nodes", this.HandlingMultiSelection, (int) GridHandles.DeleteNodes);
			}
			else if (lyr is ScatterLayer)
			{
				AddMenuItem(mnu, "Modify Selected Data Points", this.ModifyMultiSelection, (int) ScatterHandles.ModifyData);
				AddMenuItem(mnu, "Delete Selected Data Points", this.HandlingMultiSelection, (int) ScatterHandles.DeleteData);
				AddMenuItem(mnu, "Build Cross-Section", this.HandlingMultiSelection, (int) ScatterHandles.BuildCrossSection);
			}
			else if (lyr is TransectLayer)
			{
				AddMenuItem(mnu, "Modify Selected Cross-sections", this.ModifyMultiSelection, (int) CrossSectionHandles.ModifyData);
				AddMenuItem(mnu, "Delete Selected Data Points", this.HandlingMultiSelection, (int) CrossSectionHandles.DeleteDataPoints);
				AddMenuItem(mnu, "Delete Selected Cross-sections", this.HandlingMultiSelection, (int) CrossSectionHandles.DeleteTransects);
			}
			else if (lyr is OverlayLayer) //line edit
			{
				AddMenuItem(mnu, "Modify Selected Lines", this.ModifyMultiSelection, (int) LineHandles.ModifyData);
				AddMenuItem(mnu, "Copy Selected Lines To Splines", this.CopyMultiPolylineToSpline_Click, (int) LineHandles.CopyLineToSpline);
				AddMenuItem(mnu, "Copy Selected Lines To Layer", this.CopyMultiPolylineToLayer_Click, (int) LineHandles.CopyLineToLayer);
				AddMenuItem(mnu, "Delete Selected Lines", this.HandlingMultiSelection, (int) LineHandles.DeleteLines);
				AddMenuItem(mnu, "Delete Selected Nodes", this.HandlingMultiSelection, (int) LineHandles.DeleteNodes);
			}
			else if (lyr is SplineLayer)
			{
				AddMenuItem(mnu, "Modify Selected Splines", this.ModifyMultiSelection, (int) SplineHandles.ModifyData);
				AddMenuItem(mnu, "Copy Selected Splines", this.CopyMultiSpline_Click, (int) SplineHandles.CopyLines);
				AddMenuItem(mnu, "Delete Selected Splines", this.HandlingMultiSelection, (int) SplineHandles.DeleteLines);
				AddMenuItem(mnu, "Delete Selected Spline Nodes", this.HandlingMultiSelection, (int) SplineHandles.DeleteNodes);
			}
			else if (lyr is DemLayer) //grid edit
			{
				AddMenuItem(mnu, "Modify Selected Data Points", this.ModifyMultiSelection, (int) DemHandles.ModifyData);
				AddMenuItem(mnu, "Delete Selected Data Points", this.DeleteZMultiSelection, (int) DemHandles.DeleteData);
			}
			if (mnu.Items.Count > 0) //enable right click menu
				mnu.Show(this.glControl1, pos);
		}
		/// <summary>
		/// Reads the id that AddMenuItem stored in the item's Tag. Each case checks the layer type
		/// again before casting, changes the layer, redraws it, clears the multi-selection and
		/// repaints the view.
		/// </summary>
		private void HandlingMultiSelection(System.Object sender, System.EventArgs e)
		{
			ToolStripMenuItem pMenu = (ToolStripMenuItem) sender;
			int menuId = Convert.ToInt32(pMenu.Tag);

			switch (menuId)
			{
				case (int) GridHandles.DeleteNodes:
					if (this.m_multiSel.Layer is CurvilinearGrid)
					{
						var grd = (CurvilinearGrid) this.m_multiSel.Layer;
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is GridNode)
							{
								GridNode node = (GridNode) o;
								node.X = double.NaN; //flag that this node should be deleted
								node.Y = double.NaN; //flag that this node should be deleted
							}
						}
						// The NaN coordinates set above are the marker; UpdateFlags is then called
						// on the grid with them in place, followed by a redraw.
						grd.UpdateFlags(true);
						grd.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
						EnabledExport4Demo(grd);
					}
					break;
				case (int) ScatterHandles.DeleteData:
					if (this.m_multiSel.Layer is ScatterLayer)
					{
						var lyr = (ScatterLayer) this.m_multiSel.Layer;
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is Point3D)
							{
								Point3D node = (Point3D) o;
								lyr.Remove(node);
							}
						}
						this.m_multiSel.Layer.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
				// Selected points become a polyline in selection order. They are removed from the
				// scatter set and re-added to the same layer as a line.
				case (int) ScatterHandles.BuildCrossSection:
					if (this.m_multiSel.Layer is ScatterLayer)
					{
						ScatterLayer lyr = (ScatterLayer) this.m_multiSel.Layer;
						var poly = new Polyline3D();
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is Point3D)
							{
								Point3D pt = (Point3D) o;
								poly.Add(pt);
								lyr.Remove(pt);
							}
						}
						lyr.AddLine(poly);
						lyr.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
				// Cross-section points and line nodes share one path: each selected point's Tag is
				// expected to hold the Polyline3D that owns it, and the point is removed from that
				// polyline.
				case (int) CrossSectionHandles.DeleteDataPoints:
				case (int) LineHandles.DeleteNodes:
					if (this.m_multiSel.Layer is OverlayLayer)
					{
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is Point3D)
							{
								Point3D pt = (Point3D) o;
								Polyline3D poly = (Polyline3D) pt.Tag;
								poly.Remove(pt);
							}
						}
						this.m_multiSel.Layer.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
				// Removes whole polylines from the layer's object list; selected points in the
				// same selection are skipped.
				case (int) CrossSectionHandles.DeleteTransects:
				case (int) LineHandles.DeleteLines:
					if (this.m_multiSel.Layer is OverlayLayer)
					{
						OverlayLayer lyr = (OverlayLayer) this.m_multiSel.Layer;
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is Polyline3D)
							{
								Polyline3D obj = (Polyline3D) o;
								lyr.Objects.Remove(obj);
							}
						}
						this.m_multiSel.Layer.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
				// Here each node's Tag is expected to hold its owning Spline.
				case (int) SplineHandles.DeleteNodes:
					if (this.m_multiSel.Layer is SplineLayer)
					{
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is Point3D)
							{
								Point3D pt = (Point3D) o;
								Spline line = (Spline) pt.Tag;
								line.Remove(pt);
							}
						}
						this.m_multiSel.Layer.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
				case (int) SplineHandles.DeleteLines:
					if (this.m_multiSel.Layer is SplineLayer)
					{
						SplineLayer lyr = (SplineLayer) this.m_multiSel.Layer;
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is Spline)
							{
								Spline obj = (Spline) o;
								lyr.Objects.Remove(obj);
							}
						}
						this.m_multiSel.Layer.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
				// DEM selections hold int cell indexes rather than points, and each selected cell
				// is set to NaN.
				case (int) DemHandles.DeleteData :
					if (this.m_multiSel.Layer is DemLayer)
					{
						DemLayer lyr = (DemLayer) this.m_multiSel.Layer;
						foreach (object o in this.m_multiSel.Objects)
						{
							if (o is int)
							{
								lyr.SetData((int) o, double.NaN);
							}
						}
						this.m_multiSel.Layer.ReDraw();
						this.m_multiSel.Clear(false);
						this.glControl1.Invalidate();
					}
					break;
			}
		}


		private void DeleteZMultiSelection(System.Object sender, System.EventArgs e)
		{
			// A modifier that ignores the current value, the neighbour values and the count and
			// always returns NaN. Applying it through SetSelectionData blanks the elevation of
			// every selected item.
			Func<double, List<double>, int, double> fun = (z, values, n) => double.NaN;
			frmModifySelection.SetSelectionData(this.m_multiSel, null, fun);
			if (this.m_multiSel.Layer != null)
			{
				this.m_multiSel.Layer.IsModified = true;
				this.m_multiSel.Layer.ReDraw();
			}
			this.glControl1.Invalidate();
			// Marks the bottom elevations as changed, as the modify dialog does on OK.
			this.m_bottomChanged = true;
		}

		private void ModifyMultiSelection(System.Object sender, System.EventArgs e)
		{
			// OnModified redraws the layers whenever the dialog raises it; only OK repaints the
			// view and flags the bottom as changed.
			var frm = new frmModifySelection(this.m_multiSel);
			frm.OnModified += new EventHandler(this.RedrawLayers);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				this.glControl1.Invalidate();
				this.m_bottomChanged = true;
			}
		}

		#endregion
		#region Main Controls

		private void btnSettings_Click(object sender, System.EventArgs e)
		{
			// The dialog is filled with the current UTM zone, WGS84 flag, coordinate system and
			// legend state. Cancelling leaves all of them unchanged.
			var frm = new frmSettings(this.m_UtmZone, this.m_ISWGS84, this._coordSys);
			frm.showLegend = this.m_legend.Visible;
			frm.HeaderFont = this.m_legend.HeaderFont;
			frm.TextFont = this.m_legend.TextFont;
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				// The WGS84 flag is stored before UpdateCoorsys runs. TransformGrid from the
				// dialog is passed on together with the new coordinate system.
				this.m_ISWGS84 = frm.ISWGS84;
				this.UpdateCoorsys(frm.CoordSys, frm.TransformGrid);
				this.showLegend = frm.showLegend;
				this.m_legend.Visible = this.showLegend;
				this.m_legend.TextFont = frm.TextFont;
				this.m_legend.HeaderFont = frm.HeaderFont;
				this.RefreshLegend();
			}
		}
		#endregion
	}
}
