/*
 * Runs the layer list, form lifecycle and project commands of the main window. The list box draws
 * each layer as an eye icon, a type symbol and a name, plus a drop line during drag-and-drop. Its
 * mouse handler toggles visibility, starts layer drags and shows context menus. The command
 * handlers change the visibility or membership of layers in m_layers. After each change the code
 * refreshes lbxLayers or calls UpdateLayers and invalidates glControl1 to redraw. Creations,
 * imports and removals are recorded in m_Undo, and colour-bar controls are tracked in m_colorbars
 * while they are hosted on glControl1.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Polyline3D = EVRALIX.Common.Geometry.Polyline3D;
using Projection = EVRALIX.Common.Mapping.Projection;
using Cartography = EVRALIX.Cartography;

namespace GridPlus
{
	public partial class frmMain : Form
	{
		#region Other code related to layers

		private void lbxLayers_MouseDown(object sender, MouseEventArgs e)
		{
			//Process mouse down
			if (lbxLayers.IndexFromPoint(e.Location) == -1 && e.Button != MouseButtons.Right) return;

			if (e.Button == MouseButtons.Right)
			{
				ContextMenuStrip menu = null;
				// With one selected Layer the layer supplies its own menu; if that single item is
				// not a Layer, menu stays null and nothing is shown.
				if (lbxLayers.SelectedItems.Count == 1)
				{
					if (lbxLayers.SelectedItem is Layer lyr)
					{
						menu = lyr.InitContexMenu();

						if (lyr is CurvilinearGrid)
						{
							// The first top-level item whose text starts with "Export" (any case)
							// is enabled or disabled together with all its sub-items.
							var importItem = menu.Items.OfType<ToolStripMenuItem>().
								FirstOrDefault(item => item.Text.StartsWith("Export", StringComparison.OrdinalIgnoreCase));
							if (importItem != null)
							{
								var enableExport = EnabledExport4Demo(lyr);
								importItem.Enabled = enableExport;

								foreach (ToolStripItem subItem in importItem.DropDownItems)
								{
									subItem.Enabled = enableExport;
								}
							}
						}
					}
				}
				else
				{
					// With no selection the menu holds only the common items; with several
					// selected, the multi-selection items are added first.
					menu = new ContextMenuStrip();
					if (lbxLayers.SelectedItems.Count > 1)
					{
						AddMultiContextItems(menu, false);
					}
				}

				if (menu != null)
				{
					AddContextItems(menu, true);

					menu.Show(lbxLayers, e.Location);
				}
			}
			else if (lbxLayers.SelectedItem is Layer lyr)
			{
				// The first 20 pixels hold the eye icon drawn in DrawItem, so a click there
				// toggles visibility instead of selecting or dragging.
				if (e.X < 20)
				{
					lyr.IsVisible = !lyr.IsVisible;
					lbxLayers.Refresh();
					glControl1.Invalidate();
				}
				else if (!((ModifierKeys == Keys.Shift) | (ModifierKeys == Keys.Control)))
				{
					// A drag starts unless exactly Shift or exactly Control is held. DoDragDrop
					// blocks until the drop ends, so SelectedLayer runs afterwards.
					DataObject dta = new DataObject(LayerDragFormat, lyr);
					lbxLayers.DoDragDrop(dta, DragDropEffects.Move);
				}
				SelectedLayer(lyr);
			}
			ctlLegend.Invalidate();
		}

		private void lbxLayers_DrawItem(object sender, DrawItemEventArgs e)
		{
			//Draw the item
			int index = e.Index;
			// An index of -1 is passed when the list is empty, so there is nothing to draw.
			if (index < 0) return;

			string text;
			Rectangle rec = e.Bounds;
			Font font = new Font(Font.FontFamily, 8.5f, FontStyle.Regular);
			Graphics dc = e.Graphics;
			// Each row is laid out as eye icon at the left, a 24-pixel symbol box starting 20
			// pixels in, and text 45 pixels in.
			e.DrawBackground();

			if (lbxLayers.Items[index] is Layer)
			{
				Layer layer = (Layer)lbxLayers.Items[index];
				text = layer.Name;
				//draw eye
				dc.DrawImage(imageList1.Images[!layer.IsVisible ? 1 : 0], rec.Left + 1, rec.Top + (rec.Height - 15) / 2);
				Rectangle rec2 = new Rectangle(rec.X + 20, rec.Y, 24, rec.Height);

				if ((layer is CurvilinearGrid) || (layer is EFDC_Grid) || (layer is RegularGrid) || (layer is RadialGrid))
				{
					// All four grid types are drawn through a cast to CurvilinearGrid, so they
					// must derive from it for the cast to succeed.
					CurvilinearGrid grid = (CurvilinearGrid)layer;
					Pen pen2 = new Pen(grid.LineStyle.Color, 1.5f);
					// Draws a hash symbol. For a row 18 pixels high, segment is 6: horizontal
					// lines run from x+3 to x+19 at top+6 and bottom-6, and vertical lines sit at
					// x+8 and x+14.
					int segment = rec2.Height / 3;
					int xLeft = rec2.Left + 3;
					int yTop = rec2.Top + segment;
					int xRight = rec2.Left + 3 * segment + 1;
					int yBot = rec2.Bottom - segment;
					dc.DrawLine(pen2, xLeft, yTop, xRight, yTop);
					dc.DrawLine(pen2, xLeft, yBot, xRight, yBot);

					xLeft = rec2.Left + 2 + segment;
					yTop = rec2.Top + 4;
					xRight = rec2.Left + 2 + 2 * segment;
					yBot = rec2.Bottom - 4;
					dc.DrawLine(pen2, xLeft, yTop, xLeft, yBot);
					dc.DrawLine(pen2, xRight, yTop, xRight, yBot);
				}
				else if (layer is SplineLayer)
				{
					SplineLayer spline = (SplineLayer)layer;
					Pen pen2 = new Pen(spline.LineStyle.Color, 1.5f);
					// Two half circles of radius Height/4 side by side form a wave. The first
					// spans 180 to 360 degrees (the upper half), and the second spans 0 to 180
					// (the lower half).
					int radius = rec2.Height / 4;
					int xLeft = rec2.Left + 2;
					int yTop = (rec2.Top + rec2.Bottom) / 2;
					dc.DrawArc(pen2, xLeft, yTop - radius + 1, 2 * radius, 2 * radius, 180, 180);
					dc.DrawArc(pen2, xLeft + 2 * radius, yTop - radius - 1, 2 * radius, 2 * radius, 0, 180);
				}
				else if ((layer is GeoImageLayer) || (layer is TinLayer) || (layer is ScatterLayer) || (layer is DemLayer) || (layer is RasterLayer) || (layer is TileLayer) || (layer is TransectLayer))
				{
					int segment = rec2.Height / 3;
					int xLeft = rec2.Left + 2;
					int yTop = rec2.Top + 2;
					// The silver box is 3*segment wide, and the picture for the type is drawn into
					// it. The first matching test wins, so a type must be tested before any type
					// it derives from.
					RectangleF rec3 = new RectangleF(xLeft, yTop, 3 * segment, rec2.Height - 4);
					dc.FillRectangle(Brushes.Silver, rec3);

					if (layer is TileLayer)
						dc.DrawImage(imageList2.Images[0], rec3);
					else if (layer is DemLayer)
						dc.DrawImage(imageList2.Images[2], rec3);
					else if (layer is TinLayer)
						dc.DrawImage(imageList2.Images[3], rec3);
					else if (layer is RasterLayer)
						dc.DrawImage(imageList2.Images[1], rec3);
					else if (layer is GeoImageLayer)
						dc.DrawImage(imageList2.Images[4], rec3);
					else if (layer is ScatterLayer)
						dc.DrawImage(imageList2.Images[5], rec3);
					else if (layer is TransectLayer)
						dc.DrawImage(imageList2.Images[6], rec3);
				}
				else if (layer is LabelLayer)
				{
					Brush brush = new SolidBrush(Color.Red);
					int xLeft = (rec2.Left + rec2.Right) / 2;
					int yTop = (rec2.Top + rec2.Bottom) / 2;
					// An 8-pixel red dot with a black outline is centred in the symbol box.
					dc.FillEllipse(brush, xLeft - 4, yTop - 4, 8, 8);
					Pen pen = new Pen(Color.Black);
					dc.DrawEllipse(pen, xLeft - 4, yTop - 4, 8, 8);
				}
				else if (layer is not null)
				{
					Pen pen = new Pen(layer.LineStyle.Color);
					int xLeft = rec2.Left + 2;
					int yTop = (rec2.Top + rec2.Bottom) / 2;
					// Any other layer is drawn as a horizontal line in its line colour, as long as
					// the row is high.
					dc.DrawLine(pen, xLeft, yTop, xLeft + rec2.Height, yTop);
				}
			}

			rec.Offset(45, 2);
			// The text comes from the item's ToString, so non-Layer items still get a label.
			dc.DrawString(lbxLayers.Items[index].ToString(), font, new SolidBrush(e.ForeColor), rec);

			e.DrawFocusRectangle();

			// Draw drop line
			if (m_dropLineIndex >= 0)
			{
				// The drop line marks the insertion point of a drag. Index N draws at the top of
				// row N, and index Count draws at the bottom of the last row, meaning after the
				// end.
				int lineY = -1;

				if (m_dropLineIndex == index)
				{
					lineY = e.Bounds.Top;
				}
				else if (m_dropLineIndex == lbxLayers.Items.Count && index == lbxLayers.Items.Count - 1)
				{
					lineY = e.Bounds.Bottom - 2;
				}

				if (lineY >= 0)
				{
					using (Pen dropPen = new Pen(Color.DodgerBlue, 2f))
					{
						dc.DrawLine(dropPen, e.Bounds.Left, lineY, e.Bounds.Right, lineY);
					}
				}
			}
		}

		private void SelectedLayer(Layer lyr)
		{
			if (lyr is CurvilinearGrid)
			{
				CurvilinearGrid g = (CurvilinearGrid)lyr;
				ColorBar cb = g.ColorBar;
			}

			// The selected object is kept only when the layer is a grid and that object is either
			// a Polyline3D or a GridBlock belonging to this same grid; otherwise it is cleared and
			// the view redrawn.
			if (!(lyr is CurvilinearGrid) || !(m_selectedObject is Polyline3D))
				if (!(lyr is CurvilinearGrid) || !(m_selectedObject is GridBlock) ||
					lyr as CurvilinearGrid != (m_selectedObject as GridBlock).Grid)
				{
					m_selectedObject = null;
					glControl1.Invalidate();
				}

			ActivateMenuItems(lyr);

			if (lyr != null)
			{
				// The info label shows the layer's GetInfo text and is hidden when no layer is
				// given.
				lblLayerInfo.Text = lyr.GetInfo();
				lblLayerInfo.Visible = true;
			}
			else
			{
				lblLayerInfo.Text = string.Empty;
				lblLayerInfo.Visible = false;
			}
		}

		private void CreateNewSplineLayerClick(object sender, EventArgs e)
		{
			SplineLayer lyr = CreateSplineLayer();
			// Spline layers are wired to UpdateProperties so that property changes refresh the
			// list, view and legend.
			lyr.OnShowProperties += UpdateProperties;
			SelectLayer(lyr);
			// The undo entry is saved after the layer is created and selected.
			m_Undo.Save(lyr, ActionType.CreateSplineLayer);
			m_cancelmenu = false;
		}

		private void CreateNewOverlayLayerClick(object sender, EventArgs e)
		{
			OverlayLayer lyr = CreateOverlayLayer();
			SelectLayer(lyr);
			m_Undo.Save(lyr, ActionType.CreateOverlayLayer);
			m_cancelmenu = false;
		}

		private void TurnAllLayersOn_Click(object sender, EventArgs e)
		{
			ToggleAllLayerVisible(true);
			m_cancelmenu = false;
		}

		private void TurnAllLayersOff_Click(object sender, EventArgs e)
		{
			ToggleAllLayerVisible(false);
			m_cancelmenu = false;
		}

		private void TurnLayersSameTypeOn_Click(object sender, EventArgs e)
		{
			var ly = GetActiveLayer(true);
			foreach (Layer lyr in m_layers)
			{
				// Exact runtime types are compared, so a layer of a derived type does not count as
				// the same type.
				if (lyr.GetType() == ly.GetType()) lyr.IsVisible = true;
			}
			lbxLayers.Refresh();
			glControl1.Invalidate();
		}

		private void TurnLayersSameTypeOff_Click(object sender, EventArgs e)
		{
			var ly = GetActiveLayer(true);
			foreach (Layer lyr in m_layers)
			{
				if (lyr.GetType() == ly.GetType()) lyr.IsVisible = false;
			}
			lbxLayers.Refresh();
			glControl1.Invalidate();
		}

		private void TurnOtherLayersOff_Click(object sender, EventArgs e)
		{
			var ly = GetActiveLayer(true);
			foreach (Layer lyr in m_layers)
			{
				// All layers are hidden first, and then only the active layer is shown again.
				lyr.IsVisible = false;
			}
			ly.IsVisible = true;
			lbxLayers.Refresh();
			glControl1.Invalidate();
		}

		private void TurnSelectedLayersOn_Click(object sender, EventArgs e)
		{
			//if required makes the list of active objects visible.
			foreach (Layer lyr in lbxLayers.SelectedItems)
			{
				lyr.IsVisible = true;
			}
			lbxLayers.Refresh();
			glControl1.Invalidate();
		}

		private void TurnSelectedLayersOff_Click(object sender, EventArgs e)
		{
			foreach (Layer lyr in lbxLayers.SelectedItems)
			{
				lyr.IsVisible = false;
			}
			lbxLayers.Refresh();
			glControl1.Invalidate();
		}

		private void RemoveSelectedLayers_Click(object sender, EventArgs e)
		{
			//Remove the active Layers from the current layer manager.
			foreach (Layer lyr in lbxLayers.SelectedItems)
			{
				// Each layer is saved for undo before it is removed, so that it can be restored.
				m_Undo.Save(lyr, ActionType.RemoveLayers);

				if (lyr.ColorBar != null)
				{
					// Failures while detaching the colour bar are swallowed so that the layer
					// itself is still removed.
					try
					{
						glControl1.Controls.Remove(lyr.ColorBar);
					}
					catch { }

					try
					{
						m_colorbars.Remove(lyr.ColorBar);
					}
					catch { }
				}
				m_layers.Layers.Remove(lyr);
			}
			// The list is rebuilt once, after all selected layers have been processed.
			UpdateLayers(sender, e);
			glControl1.Invalidate();
		}

		private void RemoveActiveLayer_Click(object sender, EventArgs e)
		{
			// The sender is the layer itself, so this handler is raised by a layer and not by a
			// menu item; it detaches that layer's colour bar and refreshes the list.
			Layer lyr = (Layer)sender;
			if (lyr.ColorBar != null)
			{
				try
				{
					glControl1.Controls.Remove(lyr.ColorBar);
				}
				catch { }

				try
				{
					m_colorbars.Remove(lyr.ColorBar);
				}
				catch { }
			}

			UpdateLayers(sender, e);
			glControl1.Invalidate();
		}
		#endregion

		#region Other code for layer
		//###################################################
		//Methods that deal with layerManager and viewer stuff
		//###################################################
		private void ToggleAllLayerVisible(bool value)
		{
			//Sets the visibility of all the layers in the view.
			foreach (Layer lyr in m_layers)
			{
				lyr.IsVisible = value;
				if (lyr is CurvilinearGrid)
				{
					CurvilinearGrid clg = (CurvilinearGrid)lyr;
					ColorBar cb = clg.ColorBar;
					if (cb != null)
					{
						// A grid's colour bar is shown only when the grid is visible and a
						// property is being displayed (PropertyType other than None).
						cb.Visible = clg.IsVisible && clg.PropertyType != GridProperties.None;
					}
				}
			}
			lbxLayers.Refresh();
			glControl1.Invalidate();
		}
		#endregion

		#region Events
		private void RedrawLayers(object sender, EventArgs e)
		{
			//Generic Redraw listener.
			glControl1.Invalidate();
		}

		private void UpdateProperties(object sender, EventArgs e)
		{
			UpdateLayers(sender, e);
			glControl1.Invalidate();
			m_legend.Invalidate();
		}

		private void frmMain1_Load(object sender, EventArgs e)
		{
			ShowSplashScreen();
			// The legend is created over glControl1 at (10, 5) and shares m_layers and m_viewer.
			m_legend = new GridLegend(glControl1, m_layers, m_viewer);
			m_legend.Visible = showLegend;
			m_legend.Location = new Point(10, 5);
			m_legend.MouseDown += legend_Click;

			//Recover Data
			string currentFileName = Settings.GetString("Recover", "");
			// The undo store is created before recovery, and the "Recover" setting still holds the
			// previous session's undo file.
			m_Undo = new UndoRedo(m_layers, "Grid");
			m_Undo.LayerUpdated += UpdateLayers;

			if (!string.IsNullOrEmpty(currentFileName) && File.Exists(currentFileName))
			{
				var res = DialogService.Show("Do you want to recover data from the previous session?", "Recover", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (res == DialogResult.Yes)
				{
					Cursor = Cursors.WaitCursor;
					RecoverData(currentFileName);
					Cursor = Cursors.Default;
				}
			}

			// The setting is overwritten only after the recovery prompt, so the next start offers
			// this session's undo file.
			Settings.SaveString("Recover", m_Undo.FileName);

			if (!InternetExplorerBrowserEmulation.IsBrowserEmulationSet())
			{
				InternetExplorerBrowserEmulation.SetBrowserEmulationVersion();
			}

			// Default layers are added only when no TileLayer exists, for example after a recovery
			// that brought none back; if m_layers were null, the comparison would be false and
			// none would be added.
			if (m_layers?.Where(s => s is TileLayer).ToList().Count == 0)
				AddDefaultLayers(true);
		}

		private void frmMain_Resize(object sender, EventArgs e)
		{
			try
			{
				// Setting SplitterDistance throws when the value does not fit the current size, so
				// the error is reported to Sentry instead of stopping the resize.
				splitContainer1.SplitterDistance = m_collapsed ? m_minsize : m_menusize;
			}
			catch (Exception ex)
			{
				Sentry.SentrySdk.CaptureException(ex);
			}
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			var message = "Are you sure you want to exit Grid+?";

			if (m_layers.IsModified)
			{
				message = $"There are unsaved changes.\n{message}";
			}

			var result = DialogService.Show(message, Text, MessageBoxButtons.YesNo);
			// Any answer other than Yes cancels closing. Settings are saved either way.
			e.Cancel = result != DialogResult.Yes;

			SaveSettings();
		}

		#endregion

		#region Project Methods

		private void newProjectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_layers.IsModified)
			{
				var result = DialogService.Show(
					"There are unsaved changes.\nDo you want to save project?",
					Text, MessageBoxButtons.YesNoCancel);
				// Cancel returns without clearing; Yes saves the project first, and No discards
				// the current layers.
				if (result == DialogResult.Cancel)
					return;
				if (result == DialogResult.Yes)
				{
					saveProjectToolStripMenuItem_Click(sender, e);
					// If the layers are still modified after saving, for instance because Save As
					// was cancelled, the new project is abandoned.
					if (m_layers.IsModified)
						return;
				}
			}
			// Every piece of editing state is reset, including selection, working points, the EFDC
			// grid and colour bars, so nothing refers to the old layers.
			m_layers.Clear();
			AddDefaultLayers(false);
			m_points.Clear();
			m_workingPoint = null;
			m_snapObject = null;
			m_selectedSpline = null;
			m_selectedObject = null;
			m_efdc_grid = null;
			ClearColorBars();
			SetMenuEFDC(false);
			glControl1.Invalidate();
			// The ID counters are reset so that layers in the new project are numbered from the
			// start again.
			CurvilinearGrid.ResetID();
			SplineLayer.ResetID();
			OverlayLayer.ResetID();

			m_prj_file = string.Empty;
			UpdateAppTitle(null);

			if (m_Undo != null) m_Undo = null;
			// A fresh undo store is created for the new project and wired to UpdateLayers like the
			// one made at load.
			m_Undo = new UndoRedo(m_layers, "Grid");
			m_Undo.LayerUpdated += UpdateLayers;
		}

		private void ClearColorBars()
		{
			foreach (ColorBar cb in m_colorbars)
			{
				try
				{
					// A colour bar that cannot be detached is ignored; the list is cleared
					// regardless.
					this.glControl1.Controls.Remove(cb);
				}
				catch { }
			}
			m_colorbars.Clear();
		}

		private void openProjectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Grid+ Project (*.gpp)|*.gpp|All files|*.*";
			dlg.CheckFileExists = true;
			if (!string.IsNullOrEmpty(m_prj_file))
			{
				// The dialog opens on the current project's file and folder when one is known.
				dlg.FileName = Path.GetFileName(m_prj_file);
				dlg.InitialDirectory = Path.GetDirectoryName(m_prj_file);
			}

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				Cursor = Cursors.WaitCursor;
				m_prj_file = dlg.FileName;
				LoadProject(m_prj_file);
				// After loading, the view zooms to the viewer bounds converted with _fromViewer,
				// and the last layer is selected.
				ViewExtent(m_viewer.Bounds.Transform(_fromViewer), false);
				glControl1.Invalidate();
				if (m_layers.Count > 0)
					SelectLayer((Layer)m_layers[m_layers.Count - 1]);
				Cursor = Cursors.Default;
			}
		}

		private void saveProjectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Saves in place only when the current path still exists on disk; otherwise it falls
			// back to Save As.
			if (!string.IsNullOrEmpty(m_prj_file) && File.Exists(m_prj_file))
			{
				SaveProject(m_prj_file);
			}
			else
			{
				saveProjectAsToolStripMenuItem_Click(sender, e);
			}
		}

		private void saveProjectAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Grid+ Project (*.gpp)|*.gpp|All files|*.*";
			dlg.OverwritePrompt = true;
			if (!string.IsNullOrEmpty(m_prj_file))
			{
				dlg.FileName = Path.GetFileName(m_prj_file);
				dlg.InitialDirectory = Path.GetDirectoryName(m_prj_file);
			}
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				m_prj_file = dlg.FileName;
				// The chosen path becomes the current project file before saving.
				SaveProject(m_prj_file);
			}
		}

		private void importCVLGridToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Import Grid";
			dlg.Filter =
					"Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|" +
					"Delft3D RGF Grid (*.grd)|*.grd|" +
					"DXDY Files|*.out;*.inp;*.txt|" +
					"Corners Files|*.*|" +
					"ECOMSED Grid Files|*.*|" +
					"SEAGRID Generated Files (*.dat,*.txt,*.grd)|*.dat;*.txt;*.grd|" +
					"CH3D Files|fort.*;*.grd;*.inp|" +
					"Grid95 Node Files|*.grd;*.dat;*.txt";
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				CoordinateSystem coordSys = _coordSys;

				Cursor.Current = Cursors.WaitCursor;

				CurvilinearGrid cvlGrid = new CurvilinearGrid();
				// FilterIndex is 1-based and follows the order of the filter list. Filters 5 and 6
				// share the ECOMSED reader, with the flag set for SEAGRID files. Only filters 2,
				// 3, 4 and 8 pass the coordinate system to the reader.
				switch (dlg.FilterIndex)
				{
					case 1:
						cvlGrid.ReadFromFileCVL(dlg.FileName);
						break;

					case 2:
						cvlGrid.ReadFromFileRGF(dlg.FileName, coordSys);
						break;

					case 3:
						cvlGrid.ReadFromFileDXDY(dlg.FileName, coordSys);
						break;

					case 4:
						cvlGrid.ReadFromFileCorners4(dlg.FileName, coordSys);
						break;

					case 5:
						cvlGrid.ReadFromFileECOMSED(dlg.FileName, false);
						break;

					case 6:
						cvlGrid.ReadFromFileECOMSED(dlg.FileName, true);
						break;

					case 7:
						cvlGrid.ReadFromFileCH3D(dlg.FileName);
						break;

					case 8:
						cvlGrid.ReadFromFileGrid95(dlg.FileName, coordSys);
						break;
				}

				// create grid
				cvlGrid.Name = Path.GetFileNameWithoutExtension(dlg.FileName);
				cvlGrid.FileName = dlg.FileName;
				cvlGrid.Type = LayerType.CurvilinearGrid;

				// The projection prompt is skipped when a default projection is set, when the grid
				// already carries a spatial reference, and for the Grid+, ECOMSED and SEAGRID
				// filters. If the dialog is cancelled, the grid keeps whatever system the reader
				// set.
				if (!Projection.ProjectionDefault && !cvlGrid.IsSpatialRef && dlg.FilterIndex != 1 && dlg.FilterIndex != 5 && dlg.FilterIndex != 6) // Only prompt if projection unknown 
				{
					frmProjection frm = new frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
					if (frm.ShowDialog(this) == DialogResult.OK)
					{
						cvlGrid.SetCoordSys(frm.CoordSys, false);
					}
				}

				// The layer is added before its handlers are wired and the list is rebuilt, so it
				// exists when it is selected.
				m_layers.AddLayer(cvlGrid, false, false);
				cvlGrid.OnShowProperties += SetGridProperties_Click;
				cvlGrid.ShowCellMap += ShowCellMapClick;
				AddLayerHandlers(cvlGrid);

				UpdateLayers(sender, e);

				SelectLayer(cvlGrid);
				// The grid's bounds are converted from its own coordinate system to the view's
				// system before zooming, so a grid in another projection is framed correctly.
				var trans = Cartography.GetCoordTrans(cvlGrid.CoordSys, _coordSys);
				Bounds ext = cvlGrid.Bounds.Transform(trans);
				ViewExtent(ext, false);
				glControl1.Invalidate();

				//Save for Undo operation
				m_Undo.Save(cvlGrid, ActionType.ImportCVLGrid);

				Cursor.Current = Cursors.Default;
			}
		}

		private void importRGFGridToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Import Grid";
			dlg.Filter = "Delft3D RGF Grid (*.grd)|*.grd";
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;

				CurvilinearGrid cvlGrid = new CurvilinearGrid();
				// The view's coordinate system is set before reading, so the grid has one even if
				// the file does not supply another.
				cvlGrid.SetCoordSys(_coordSys, false);
				cvlGrid.ReadFromFileRGF(dlg.FileName, _coordSys);

				// create grid
				cvlGrid.Name = Path.GetFileNameWithoutExtension(dlg.FileName);
				cvlGrid.FileName = dlg.FileName;
				// RGF imports are tagged CurvilinearRGF, unlike the general import, which uses
				// CurvilinearGrid.
				cvlGrid.Type = LayerType.CurvilinearRGF;

				if (!Projection.ProjectionDefault && !cvlGrid.IsSpatialRef)
				{
					var frm = new frmProjection(_coordSys, m_UtmZone, m_ISWGS84);
					// The projection dialog is centred on the main form before it is shown.
					EVRALIX.Common.Utilities.SetControlCenter(this, frm);
					if (frm.ShowDialog() == DialogResult.OK)
					{
						cvlGrid.SetCoordSys(frm.CoordSys, false);
					}
				}

				m_layers.AddLayer(cvlGrid, false, false);
				cvlGrid.OnShowProperties += SetGridProperties_Click;
				cvlGrid.ShowCellMap += ShowCellMapClick;
				AddLayerHandlers(cvlGrid);

				UpdateLayers(sender, e);

				SelectLayer(cvlGrid);
				var trans = Cartography.GetCoordTrans(cvlGrid.CoordSys, _coordSys);
				Bounds ext = cvlGrid.Bounds.Transform(trans);
				ViewExtent(ext, false);
				glControl1.Invalidate();

				//Save for Undo operation
				m_Undo.Save(cvlGrid, ActionType.ImportRGFGrid);

				Cursor.Current = Cursors.Default;
			}
		}
		#endregion
	}
}
