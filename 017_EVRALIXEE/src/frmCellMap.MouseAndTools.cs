/*
 * Handles mouse, keyboard and toolbar input for the cell map view and rebuilds its display-only
 * line layers. A left press records the world point in m_prev, m_last and m_current and starts the
 * action of the active mouse mode. Moves update only m_current, so drags work from the offset
 * m_current minus m_prev. Release commits the zoom box, block move, sub-domain resize or cut edit.
 * ChangeMouseModeState is the single place that switches modes, cursors and status text. SyncScene
 * pushes the grid lines, cell maps, connections, blocks and overlays into their layers.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Geometry;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Layers;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE
{
	public partial class frmCellMap : frmBase, EVRALIX.Interfaces.IFormInputUpdater
	{
		private void glControl1_MouseDown(object sender, MouseEventArgs e)
		{
			Select();
		}
		private void Legacy2DMouseDown(object sender, MouseEventArgs e)
		{
			Point3D ptView = m_viewer.ScreenToWorld(e.Location, m_view.FromViewer);
			if (!gl_loaded) return;
			m_prev.Assign(ptView);
			m_last.Assign(ptView);
			m_current.Assign(ptView);
			// The cell info label is shown only when a sub-domain object is present, whatever the
			// mode.
			lblCellInfo.Visible = m_domain != null;
			if (e.Button == MouseButtons.Left)
			{
				switch (m_active_mode)
				{
					case MouseMode.Zoom:
						m_draw = DrawMode.Box;
						m_view_changed = true;
						break;
					case MouseMode.Pan:
						m_view_changed = true;
						break;
					case MouseMode.Block:
						GetSelectedBlock(ptView);
						// A drag can move a block only if the press actually landed on one;
						// MouseMove and MouseUp both check m_moveblock.
						m_moveblock = m_block != null;
						break;
					case MouseMode.EditDomain:
						GetSelectedDomain(ptView);
						break;
					case MouseMode.EditCut:
						BeginCutEdit(ptView);
						break;
					case MouseMode.DrawCut:
						m_draw = DrawMode.SingleLine;
						break;
					default:
						// Any mode not listed, such as Pointer, Cell or Active, selects the cell
						// under the press and shows its details.
						if (GetSelectedCell(ptView)) ShowCellInfo();
						break;
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				Cursor cur = Cursor;
				// Modifiers are compared with ==, so only Shift, Alt or Ctrl on its own turns a
				// right drag into a temporary pan or zoom; Alt and Ctrl behave the same.
				if (Control.ModifierKeys == Keys.Shift)
				{
					// m_temp_mode overrides the active mode for this one drag and is reset to
					// Pointer on mouse up.
					m_temp_mode = MouseMode.Pan;
					Cursor = PanCursor;
					m_view_changed = true;
				}
				else if (Control.ModifierKeys == Keys.Alt)
				{
					m_temp_mode = MouseMode.Zoom;
					Cursor = ZoomCursor;
					m_view_changed = true;
					m_draw = DrawMode.Box;
				}
				else if (Control.ModifierKeys == Keys.Control)
				{
					m_temp_mode = MouseMode.Zoom;
					Cursor = ZoomCursor;
					m_view_changed = true;
					m_draw = DrawMode.Box;
				}
				else
				{
					// A plain right click builds a menu for the current mode; the handlers read
					// m_cell, which GetSelectedCell has just set.
					ContextMenuStrip menu = new ContextMenuStrip();
					if (m_active_mode == MouseMode.EditDomain)
					{
						menu.Items.Add(new ToolStripMenuItem("Add new sub-domain", null, new EventHandler(AddNewSubDomainClick)));
						// Deleting is offered only when the click falls inside the current
						// sub-domain.
						if (m_domain != null && m_domain.Contains(ptView.X, ptView.Y)) menu.Items.Add(new ToolStripMenuItem("Delete current sub-domain", null, new EventHandler(DeleteSubDomainClick)));
						menu.Items.Add(new ToolStripMenuItem("Delete all sub-domains", null, new EventHandler(DeleteAllSubDomainClick)));
					}
					else if (m_active_mode == MouseMode.EditCut)
					{
						BuildCutContextMenu(menu, ptView);
					}
					else if (GetSelectedCell(ptView))
					{
						if (m_cell.IsActive)
						{
							menu.Items.Add(new ToolStripMenuItem("Set as Show I,J", null, new EventHandler(SetShowCellClick)));
							menu.Items.Add(new ToolStripMenuItem("Deactivate current cell", null, new EventHandler(DeactiveCellClick)));
						}
						else menu.Items.Add(new ToolStripMenuItem("Activate current cell", null, new EventHandler(ActiveCellClick)));
					}
					else
					{
						EFDC_Layer selected = (EFDC_Layer)layerControl1.SelectedLayer;
						if (selected is CellMap)
						{
							CellMap gridmap = (CellMap)selected;
							// Rounding the world point gives the nearest grid column and row.
							int i = (int) Math.Round(ptView.X);
							int j = (int) Math.Round(ptView.Y);
							// A new cell is offered only next to an existing cell, as reported by
							// GetNeighbourCell.
							if (gridmap.GetNeighbourCell(i, j) != null)
							{
								ToolStripMenuItem item = new ToolStripMenuItem("Add new cell", null, new EventHandler(AddNewCellClick));
								// Packs the two indices into one int for AddNewCellClick; for
								// example i = 12, j = 34 gives 34000012.
								item.Tag = j * 1000000 + i;
								menu.Items.Add(item);
							}
						}
					}
					menu.Show(glControl1, e.Location);
				}
				Cursor = cur;
			}
		}

		private void glControl1_MouseUp(object sender, MouseEventArgs e)
		{
			
		}
		private void Legacy2DMouseUp(object sender, MouseEventArgs e)
		{
			bool changed = m_view_changed;
			m_view_changed = false;
			// Both X and Y must differ, so a plain click or a perfectly horizontal or vertical
			// drag leaves the view unchanged.
			if ((m_active_mode == MouseMode.Zoom || m_temp_mode == MouseMode.Zoom) && changed &&
				m_prev.X != m_current.X && m_prev.Y != m_current.Y)
            {
				// The box is built in world space from the press and release points, then moved
				// into viewer space before it replaces the viewer bounds.
				EVRALIX.Bounds temp = new Bounds(m_prev, m_current);
				m_viewer.Bounds.Assign(temp.Transform(m_view.ToViewer));
                m_view.UpdateView();
			}
			if (m_draw != DrawMode.None)
			{
				// Line, polyline and polygon drawing span several clicks and stay active; any
				// other draw mode, such as the zoom box, ends here.
				if (m_draw != DrawMode.Line &&
					m_draw != DrawMode.Polyline &&
					m_draw != DrawMode.Polygon)
					m_draw = DrawMode.None;
				glControl1.Invalidate();
			}
			if (m_block is object && m_moveblock && m_active_mode == MouseMode.Block)
			{
				m_moveblock = false;
				// The casts truncate toward zero, so a drag of less than one cell in a direction
				// moves nothing that way.
				int dx = (int)(m_current.X - m_prev.X);
				int dy = (int)(m_current.Y - m_prev.Y);
				if (!(dx == 0 && dy == 0))
				{
					// Move returns false when the block would leave the domain or overlap another
					// block; on success the boundary condition cell indices are refreshed and the
					// cell map is redrawn.
					if (m_block.Move(dx, dy))
                    {
						Model.BoundaryConditionRepository.UpdateCellIndices();
						EVRALIX.EFDC_Layer layer = (EVRALIX.EFDC_Layer)layerControl1.SelectedLayer;
						if (layer is EVRALIX.EFDC.CellMap) layer.ReDraw();
					}
					else DialogService.Show("You cannot move this grid block outside the domain or over on other!");
					glControl1.Invalidate();
				}
			}
			if (m_active_mode == MouseMode.EditDomain)
			{
				// Passing true finishes the resize; MouseMove calls the same method with false for
				// the live preview, and clearing m_point ends the drag.
				ResizeSubDomain((int)(m_current.X - m_prev.X), (int)(m_current.Y - m_prev.Y), true);
				m_point = null;
			}
			else if (m_active_mode == MouseMode.EditCut)
			{
				EndCutEdit();
			}
			else if (m_active_mode == MouseMode.DrawCut)
            {
				CommitDrawnCut();
			}
			m_temp_mode = MouseMode.Pointer;
		}

		private void glControl1_MouseMove(object sender, MouseEventArgs e)
		{
			if (!gl_loaded) return;
			// Only the coordinate readout and sub-domain hover are updated here; mode-specific
			// drag behavior lives in Legacy2DMouseMove.
			Point3D pt = m_viewer.ScreenToWorld(e.Location, m_view.FromViewer);
			m_current.Assign(pt);
            tsslCoords.Text = string.Format("{0:F2}, {1:F2}", pt.X, pt.Y);
			UpdateSubDomainHover(e, pt);
			// repaint while a drag box is shown or a draw mode is active
			if (m_view.DragRectangleScreen() != null || m_draw != DrawMode.None) glControl1.Invalidate();
		}
		private void glControl1_MouseLeave(object sender, EventArgs e)
		{
			// hide the sub-domain hover outline - the cursor has left the control
			HideSubDomainHover();
		}

		private void Legacy2DMouseMove(object sender, MouseEventArgs e)
		{
			Point3D pt = m_viewer.ScreenToWorld(e.Location, m_view.FromViewer);
			if (!gl_loaded) return;
			m_current.Assign(pt);
			// && binds tighter than ||, so this runs while a pan drag is active in Pan mode, or
			// whenever the temporary mode is Pan.
			if (m_view_changed && m_active_mode == MouseMode.Pan || m_temp_mode == MouseMode.Pan)
			{
				Bounds temp = m_viewer.Bounds.Transform(m_view.FromViewer);
				// Shifting the bounds by m_prev minus m_current brings the grabbed world point
				// back under the cursor; dragging 5 units right shifts the view by -5 in X.
				temp.Offset(m_prev.X - m_current.X, m_prev.Y - m_current.Y, 0);
				m_viewer.Bounds.Assign(temp.Transform(m_view.ToViewer));
				// Setting m_glid to -1 makes SyncGridLines rebuild the grid line geometry for the
				// new view.
				m_glid = -1;
				m_view.UpdateView();
			}
			else if (m_view_changed && m_active_mode == MouseMode.Zoom || m_temp_mode == MouseMode.Zoom)
			{
				// rubber-band current corner is already updated above; just repaint
			}
			else if (m_temp_mode != MouseMode.Zoom)
			{
				if (m_block is object && m_moveblock && m_active_mode == MouseMode.Block)
				{
					// Offset only previews the move during the drag; MouseUp calls Move to commit
					// it.
					m_block.Offset((int)(m_current.X - m_prev.X), (int)(m_current.Y - m_prev.Y));
					glControl1.Invalidate();
				}
				else if (m_point is object && m_active_mode == MouseMode.EditDomain)
				{
					ResizeSubDomain((int)(m_current.X - m_prev.X), (int)(m_current.Y - m_prev.Y), false);
				}
				else if (m_active_mode == MouseMode.EditCut)
				{
					DragCutEdit();
				}
			}
			if (m_view_changed || m_draw != DrawMode.None) glControl1.Invalidate();
			tsslCoords.Text = String.Format("{0:F2}, {1:F2}", pt.X, pt.Y);
		}

		private void glControl1_MouseEnter(object sender, EventArgs e)
		{
		}

		public void MoveCell(int dirI, int dirJ)
		{
			if (m_cell != null)
			{
				// The grid returns the cell reached by the step, and it becomes the only selected
				// cell.
				m_cell = m_cell.Grid.MoveCell(m_cell, dirI, dirJ);
				m_selection.Clear(false);
				m_selection.Add(m_cell);
				m_cell.Grid.ClearSelection();
				m_cell.IsSelected = true;
				glControl1.Invalidate();
				ShowCellInfo();
			}
		}
		private void glControl1_KeyDown(object sender, KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			switch (key)
			{
				case Keys.B:
					// Alt+B flips the block button first, because btnZoomIn_Click reads its
					// Checked state to choose between block mode and pointer mode.
					if (e.Alt)
                    {
						btnSelectBlock.Checked = !btnSelectBlock.Checked;
						btnZoomIn_Click(btnSelectBlock, e);
						e.Handled = true;
					}
					else
                    {
						btnCellBlocks_Click(btnCellBlocks, e);
						e.Handled = true;
					}
					break;
				case Keys.C:
					if (e.Alt)
					{
						// The cell button is not toggled here, so btnZoomIn_Click acts on its
						// current checked state.
						btnZoomIn_Click(btnSelectCell, e);
						e.Handled = true;
					}
					else
					{
						btnShowConn_Click(btnShowConn, e);
						e.Handled = true;
					}
					break;
				case Keys.D:
					if (e.Alt)
					{
						btnEdit.Checked = !btnEdit.Checked;
						btnZoomIn_Click(btnEdit, e);
						e.Handled = true;
					}
					break;
				case Keys.E:
					if (e.Control)
					{
						ViewFullExtent();
					}
					break;
				case Keys.U:
					btnUniform_Click(btnRegular, e);
					e.Handled = true;
					break;
				case Keys.G:
					btnGirdLines_Click(btnGirdLines, e);
					e.Handled = true;
					break;
				case Keys.O:
					btnCellOutline_Click(btnCellOutline, e);
					e.Handled = true;
					break;
				case Keys.Oemplus:
					if (e.Control)
					{
						// Ctrl+plus and Ctrl+minus pass opposite fractions to ChangeZoom, so one
						// zooms in and the other zooms out by the same step.
						m_view.ChangeZoom(0.2f, 0.2f, -0.2f, -0.2f);
					}
					break;
				case Keys.OemMinus:
					if (e.Control)
					{
						m_view.ChangeZoom(-0.2f, -0.2f, 0.2f, 0.2f);
					}
					break;
				case Keys.L:
					btnLegend_Click(btnLegend, e);
					e.Handled = true;
					break;
				case Keys.F2:
					frmReport.ShowShortcutKeys(this, "HelpCellMap.htm", "Help");
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Keys are offered in order to viewport navigation, then to the cut tools, then to cell
		/// stepping; the first handler that takes a key stops the rest.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Viewport navigation keys first.
			if (m_view.TryHandleNavigationKey(keyData)) return true;
			// Cut editing keys while a cut tool is active.
			if ((m_active_mode == MouseMode.EditCut || m_active_mode == MouseMode.DrawCut)
				&& HandleCutEditKey(keyData)) return true;
			switch (keyData)
			{
				case Keys.Up:
					// Up and Down step J by one and Left and Right step I, moving the selected
					// cell.
					this.MoveCell(0, 1);
					return true;
				case Keys.Down:
					this.MoveCell(0, -1);
					return true;
				case Keys.Left:
					this.MoveCell(-1, 0);
					return true;
				case Keys.Right:
					this.MoveCell(1, 0);
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		private Cursor ZoomCursor
		{
			get
			{
				// The two numbers place the cursor hot spot as fractions of the icon size.
				return Icons.RenderCursor("zoom-in", glControl1, 0.43f, 0.43f);
			}
		}
		private Cursor PanCursor
		{
			get
			{
				return Icons.RenderCursor("pan", glControl1, 0.5f, 0.5f);
			}
		}
		// Cut-line drawing cursor, with the hot spot near the bottom-left.
		private Cursor DrawCutCursor
		{
			get
			{
				return Icons.RenderCursor("polyline-tool", glControl1, 0.11f, 0.89f);
			}
		}
		public void ChangeMouseModeState(MouseMode mode)
		{
			// Switching modes drops any polygon collected under the previous mode.
			m_poly.Clear();
			m_active_mode = mode;
			m_view.UseTool(mode);
			switch (m_active_mode)
			{
				case MouseMode.Zoom:
					Cursor = ZoomCursor;
					tsslCoords.Text = "Zoom In";
					break;
				case MouseMode.Pan:
					Cursor = PanCursor;
					tsslCoords.Text = "Pan";
					break;
				case MouseMode.Cell:
					Cursor = System.Windows.Forms.Cursors.Hand;
					tsslCoords.Text = "Select a Grid Cell";
					break;
				case MouseMode.Block:
					Cursor = System.Windows.Forms.Cursors.Hand;
					tsslCoords.Text = "Hold Mouse to Select a Range of Cells";
					break;
				case MouseMode.Active:
					Cursor = System.Windows.Forms.Cursors.Hand;
					tsslCoords.Text = "Activate/Deactivate Cell";
					break;
				case MouseMode.EditDomain:
					Cursor = System.Windows.Forms.Cursors.Default;
					tsslCoords.Text = "Edit MPI Sub-domains";
					// The sub-domain tools switch the view selector to index 2 and make the
					// sub-domains visible before editing starts.
					cbxView.SelectedIndex = 2;
					ShowSubDomains(true);
					break;
				case MouseMode.EditCut:
					Cursor = System.Windows.Forms.Cursors.Default;
					tsslCoords.Text = "Edit Cut Lines: click a cut or seed to select it, drag or use the arrow keys to move it; click the tool again to leave";
					cbxView.SelectedIndex = 2;
					ShowSubDomains(true);
					ClearSubDomainSelection();
					break;
				case MouseMode.DrawCut:
					Cursor = DrawCutCursor;
					tsslCoords.Text = "Draw Cut Line: drag across the water to cut it; Shift+drag adds to the selected cut; click the tool again to stop";
					cbxView.SelectedIndex = 2;
					ShowSubDomains(true);
					ClearSubDomainSelection();
					break;
				case MouseMode.Pointer:
					Cursor = System.Windows.Forms.Cursors.Default;
					tsslCoords.Text = "Select a Grid Cell";
					break;
				default:
					// Modes without a case here fall back to Pointer.
					m_active_mode = MouseMode.Pointer;
					Cursor = System.Windows.Forms.Cursors.Default;
					tsslCoords.Text = "Ready";
					break;
			}
			RefreshLegend();
		}
		public bool ToggleLayerControl()
		{
			layerControl1.Visible = !layerControl1.Visible;
			return layerControl1.Visible;
		}
		public void ViewFullExtent()
		{
			if (layerControl1.SelectedLayer is null) return;
			var bounds = (layerControl1.SelectedLayer as EVRALIX.EFDC_Layer).Bounds;
			// The selected layer's bounds are moved into viewer space and padded for labels; the
			// resize handler is then called directly so the same path a window resize takes runs
			// for the new bounds.
			m_view.SetViewerBounds(WithLabelGutter(bounds.Transform(m_view.ToViewer)));
			glControl1_Resize(null, null);
			Cursor = System.Windows.Forms.Cursors.Default;
		}
		public void ViewPrevious()
        {
			
        }
		public bool GetSelectedCell(Point3D pt)
		{
			// m_cell is cleared first, so a miss or a non-cell-map layer leaves no current cell.
			m_cell = null;
			EFDC_Layer layer = (EFDC_Layer)this.layerControl1.SelectedLayer;
			if (layer is CellMap)
			{
				object t = ((CellMap)layer).GetGridCellAtPoint(pt, 0);
				if (t is Cell)
					m_cell = (Cell)t;
			}
			glControl1.Invalidate();
			return m_cell is object;
		}

		private void SetShowCellClick(object sender, EventArgs e)
		{
			if (m_cell is object && layerControl1.SelectedLayer is CellMap)
			{
				((CellMap)layerControl1.SelectedLayer).SetShowCell(m_cell);
				glControl1.Invalidate();
			}
		}
		private void ActiveCellClick(object sender, EventArgs e)
		{
			if (m_cell is object)
			{
				m_cell.IsActive = true;
				EFDC_Layer layer = (EFDC_Layer)layerControl1.SelectedLayer;
				if (layer is object) layer.ReDraw();
				glControl1.Invalidate();
				if (m_main is object) m_main.UpdateActiveModelInfo();
			}
		}
		private void DeactiveCellClick(object sender, EventArgs e)
		{
			if (m_cell is object)
			{
				m_cell.IsActive = false;
				// Deactivating a cell also removes boundary cells that are now inactive, and
				// clears the grid's VertexIndex.
				m_model.BoundaryConditionRepository.RemoveInactiveBoundaryCells();
				EVRALIX.EFDC_Layer layer = (EVRALIX.EFDC_Layer)layerControl1.SelectedLayer;
				if (layer is object) layer.ReDraw();
				glControl1.Invalidate();
				m_model.Grid.VertexIndex = null;
				if (m_main is object)
				{
					m_main.UpdateModelInput(sender, e);
					m_main.UpdateActiveModelInfo();
				}
			}
		}
		private void AddNewCellClick(object sender, EventArgs e)
		{
			if (layerControl1.SelectedLayer is CellMap)
			{
				CellMap gridmap = (CellMap)layerControl1.SelectedLayer;
				// Reverses the packing done when the menu item was built: 34000012 % 1000000 gives
				// i = 12 and 34000012 / 1000000 gives j = 34.
				int ij = Convert.ToInt32((sender as ToolStripMenuItem).Tag);
				int i = ij % 1000000;
				int j = ij / 1000000;
				gridmap.AddNewCell(i, j);
				if (m_main is object) m_main.UpdateActiveModelInfo();
				glControl1.Invalidate();
				if (OnRefreshData != null) OnRefreshData(sender, null);
			}
		}
		private void ResetToolStripDropDownButtonCheck(ToolStripDropDownButton control)
		{
			foreach (var item in control.DropDownItems)
			{
				if (item is ToolStripMenuItem)
					(item as ToolStripMenuItem).Checked = false;
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		private void btnLayerControl_Click(object sender, EventArgs e)
		{
			layerControl1.Visible = !layerControl1.Visible;
			(sender as ToolStripButton).Checked = layerControl1.Visible;
		}
		private void btnViewFullExtent_Click(object sender, EventArgs e)
		{
			ViewFullExtent();
		}
		private void btnZoomIn_Click(object sender, EventArgs e)
		{
			// Each tool button carries its MouseMode as an integer Tag.
			ToolStripButton button = (ToolStripButton)sender;
			if (button.Checked)
			{
				// All tool buttons are cleared and the clicked one rechecked, so only one tool
				// shows as checked; unchecking a tool falls back to cell selection in Pointer
				// mode.
				ToolStripExtensions.ResetCheckedButtons(m_toolStrips);
				button.Checked = true;
				MouseMode mode = (MouseMode)Convert.ToInt32(button.Tag);
				this.ChangeMouseModeState(mode);
			}
			else
			{
				ToolStripExtensions.ResetCheckedButtons(m_toolStrips);
				this.btnSelectCell.Checked = true;
				ChangeMouseModeState(MouseMode.Pointer);
			}
		}
		private void mnuSelectObject_Click(object sender, EventArgs e)
		{
			ResetToolStripDropDownButtonCheck(tsbSelect);
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				item.Checked = true;
				MouseMode mode = (MouseMode)Convert.ToInt32(item.Tag);
				m_poly.Clear();
				this.ChangeMouseModeState(mode);
			}
		}
		public void ClearSelection()
		{
			m_selection.Clear(false);
			glControl1.Invalidate();
		}
		public void SelectObjectAtPoint(string strIJ, EFDC_Layer layer)
		{
			if (strIJ == "" || layer is null) return;
			// strIJ is read as "i,j"; a part that fails to parse becomes 0. The cell is shown in
			// the property grid and is not added to m_selection.
			int i = Parse.ParseInt(strIJ.Split(',')[0].Trim(), 0);
			int j = Parse.ParseInt(strIJ.Split(',')[1].Trim(), 0);
			Cell cell = layer.Model.Grid.Cell(i, j);
			layer.Properties(objectProperties1, cell);
			glControl1.Invalidate();
		}

		public void SelectByPolygonFile(string fileName)
		{
			m_layers.SelectByPolygonFile(m_selection, fileName);
			glControl1.Invalidate();
		}

		// ---------------------------------------------------------------
		// Scene build and per-frame sync of the map layers.
		// ---------------------------------------------------------------
		private void SyncScene()
		{
			// Grid lines go first and the legend last.
			SyncGridLines();
			// Keep each cell map's outline in step with the form's setting, then sync it.
			foreach (CellMap gridmap in m_sceneCellMaps)
			{
				// The outline setting is written only when it differs from the form's flag.
				if (gridmap.IsOutlined != m_cell_outline) gridmap.IsOutlined = m_cell_outline;
				gridmap.Sync(m_viewer);
			}
			SyncConnections();
			SyncBlocks();
			SyncCursor();
			SyncSelection();
			SyncSubDomains();
			SyncCutLines();
			SyncLegend();
		}

		// Grid lines - the geometry is rebuilt only when m_glid is invalidated.
		private void SyncGridLines()
		{
			m_gridLineLayer.Visible = m_showgrid;
			if (!m_showgrid) return;
			// The geometry is rebuilt only while m_glid is zero or negative, and setting it to 1
			// keeps it until a pan resets it.
			if (m_glid <= 0)
			{
				// The line count covers the largest grid among all cell maps; for maxic = 3 and
				// maxjc = 2 there are 4 vertical lines at X 0 to 3 and 3 horizontal lines at Y 0
				// to 2, each shifted by m_delta.
				int maxic = 0, maxjc = 0;
				foreach (CellMap gridmap in m_sceneCellMaps)
				{
					if (maxic < gridmap.IC) maxic = gridmap.IC;
					if (maxjc < gridmap.JC) maxjc = gridmap.JC;
				}
				var pen = m_display.GridLine;
				var shapes = new List<ShapeSetLayer.Shape>(maxic + maxjc + 2);
				for (int i = 0; i <= maxic; i++) shapes.Add(Segment(i + m_delta, 0f + m_delta, i + m_delta, maxjc + m_delta, pen));
				for (int j = 0; j <= maxjc; j++) shapes.Add(Segment(0f + m_delta, j + m_delta, maxic + m_delta, j + m_delta, pen));
				m_gridLineLayer.SetShapes(shapes);
				m_glid = 1;
			}
		}

		// N-S / E-W grid connections, display-only segments.
		private void SyncConnections()
		{
			m_connLayer.Visible = m_showconn;
			if (!m_showconn) return;
			Grid gridObject = m_model.Grid;
			// Unlike the grid lines, the connection segments are rebuilt on every sync while
			// shown.
			var shapes = new List<ShapeSetLayer.Shape>(gridObject.NS.Count + gridObject.EW.Count);
			for (int i = 0; i < gridObject.NS.Count; i++)
			{
				Cell n = gridObject.NS[i].North, s = gridObject.NS[i].South;
				// Column is used as X and row as Y, matching the world coordinates used elsewhere
				// in the map.
				shapes.Add(Segment(n.Col, n.Row, s.Col, s.Row, m_display.ConnectionNS));
			}
			for (int i = 0; i < gridObject.EW.Count; i++)
			{
				Cell e = gridObject.EW[i].East, w = gridObject.EW[i].West;
				shapes.Add(Segment(e.Col, e.Row, w.Col, w.Row, m_display.ConnectionEW));
			}
			m_connLayer.SetShapes(shapes);
		}

		// One display-only segment in world space, reprojected into view space.
		private ShapeSetLayer.Stroke Segment(double x1, double y1, double x2, double y2,
			Visualization.Styles.PenStyle pen)
		{
			return new ShapeSetLayer.Stroke(new OpenTK.Mathematics.Vector3d[] { ToView(x1, y1), ToView(x2, y2) }, pen);
		}

		private OpenTK.Mathematics.Vector3d ToView(double x, double y)
		{
			(x, y) = Cartography.Transform(m_view.ToViewer, x, y);
			return new OpenTK.Mathematics.Vector3d(x, y, 0);
		}

		// Grid-block (cell-range) highlight, baked by EFDC.ViewLayers.GridBlockBaker.
		private void SyncBlocks()
		{
			m_blockLayer.Visible = m_showblock;
			if (!m_showblock) return;
			var shapes = new List<ShapeSetLayer.Shape>();
			// The block highlight is rebuilt on every sync, with each block baked in viewer space.
			foreach (GridBlock block in m_model.Grid.Blocks) EVRALIX.EFDC.ViewLayers.GridBlockBaker.Bake(shapes, block, m_view.ToViewer, m_display.Block);
			m_blockLayer.SetShapes(shapes);
		}
	}
}
