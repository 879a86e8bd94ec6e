/*
 * Handles the cell-map form's toolbar and control events, keeps its overlay layers (selection,
 * cursor, legend, sub-domain outlines) in step with form state, captures the view as an image, and
 * edits MPI sub-domains. Toggle buttons flip a boolean field, mirror it in the button's Checked
 * state, and invalidate the GL control so the next repaint reads the new flags. The Sync methods
 * rebuild shape lists from fields such as m_cell, m_block, m_draw, m_domains and m_domain and hand
 * them to their layers. Sub-domain editing shares m_domains, the active m_domain, its eight grips
 * in m_points and the grabbed grip m_point, so UpdateGripControls must run whenever the active
 * domain's bounds change. Display options live in m_display and are pushed into every CellMap
 * layer by ApplyDisplayToLayers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Mathematics;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using ShapeSetLayer = EVRALIX.Visualization.Layers.ShapeSetLayer;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE {
public partial class frmCellMap : frmBase, IFormInputUpdater {
    #region Control events

    /// <summary>
    /// Highlights the selected cell and grid block. The pen takes the current selected-cell style
    /// before the loop, so every layer receives the same up-to-date pen.
    /// </summary>
    private void SyncSelection() {
        CellMap selectedlayer	= layerControl1.SelectedLayer as CellMap;
		m_selectionPen.Color	= m_display.SelectedCell.Color;
		m_selectionPen.Width	= m_display.SelectedCell.Width;
        // Only the layer picked in the layer control receives m_cell; every other cell map gets
        // null, so at most one layer draws the highlight. The object casts force a reference
        // comparison.
        foreach (CellMap cm in m_sceneCellMaps)
            cm.SyncSelectedCell(((object)cm == (object)selectedlayer) ? m_cell : null, m_selectionPen);
        // The block layer is hidden when no block is selected, and its shapes are rebuilt only
        // when one is.
        m_selectedBlockLayer.Visible = m_block != null;
        if (m_block != null) {
            List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();
            EFDC.ViewLayers.GridBlockBaker.Bake(shapes, m_block, m_view.ToViewer, m_display.SelectedBlock);
            m_selectedBlockLayer.SetShapes(shapes);
        }
    }

    /// <summary>
    /// Draws the transient cursor graphics. An active drag rectangle takes priority over the draw
    /// mode, and the layer stays hidden when neither applies.
    /// </summary>
    private void SyncCursor() {
        (Vector2d, Vector2d)? rubberBand = m_view.DragRectangleScreen();
        m_cursorLayer.Visible = rubberBand != null || m_draw != 0;
        if (m_cursorLayer.Visible == false)
            return;
        List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();
        if (rubberBand != null) {
            Vector2d rubberTopLeft = rubberBand.Value.Item1;
            Vector2d rubberBottomRight = rubberBand.Value.Item2;
            // The drag corners arrive in screen space, so they are taken to world space at zero
            // depth and then baked back through ToViewer, like the draw-mode points below.
            Point3D cornerA = m_viewer.ScreenToWorld(new PointF((float)rubberTopLeft.X, (float)rubberTopLeft.Y),
                m_view.FromViewer, 0f);
            Point3D cornerB = m_viewer.ScreenToWorld(new PointF((float)rubberBottomRight.X, (float)rubberBottomRight.Y),
                m_view.FromViewer, 0f);
            Common.ViewLayers.CursorShapeBridge.BakeFrame(shapes, cornerA, cornerB, m_view.ToViewer, s_cursorPen);
        }
        else {
            // Line, SingleLine and Move all draw a segment from m_prev to m_current. Box and
            // Circle are also defined by those two points, and Polyline outlines m_poly plus the
            // moving point. Any other mode leaves the list empty, which clears the layer through
            // SetShapes.
            switch (m_draw) {
                case DrawMode.Line:
                case DrawMode.SingleLine:
                case DrawMode.Move:
                    Common.ViewLayers.CursorShapeBridge.BakeSegment(shapes, m_prev, m_current, m_view.ToViewer, s_cursorPen);
                    break;
                case DrawMode.Box:
                    Common.ViewLayers.CursorShapeBridge.BakeFrame(shapes, m_prev, m_current, m_view.ToViewer, s_cursorPen);
                    break;
                case DrawMode.Polyline:
                    Common.ViewLayers.CursorShapeBridge.BakeOutline(shapes, m_poly, m_current, m_view.ToViewer, s_cursorPen);
                    break;
                case DrawMode.Circle:
                    Common.ViewLayers.CursorShapeBridge.BakeCircle(shapes, m_prev, m_current, m_view.ToViewer, s_cursorPen);
                    break;
            }
        }
        m_cursorLayer.SetShapes(shapes);
    }

    /// <summary>
    /// Rebuilds the MPI graph from the grid's Decomp setting and stores it back on the grid. Only a
    /// non-null result replaces m_domains with its nodes, after clearing any selection that could
    /// point at an old domain. On null, the current domain list is left as it is.
    /// </summary>
    public void UpdateModelInput(Model model) {
        Grid grid			= model.Grid;
		grid.MpiGraph		= grid.GetDcompSubDomains(grid.Decomp);
        SubDomainTopology subdomains		 = grid.MpiGraph;
		if(subdomains!=null) {
			ClearSubDomainSelection();
			m_domains.Clear();
			m_domains.AddRange(subdomains.nodes);
		}
	}

	#endregion

	#region Image Capture

    /// <summary>
    /// Asks every layer to redraw and resets m_glid to -1, the same value the display-option paths
    /// set before a repaint.
    /// </summary>
    public void Redraw() {
        foreach (Layer layer in m_layers)
            layer.ReDraw();
        m_glid = -1;
        glControl1.Invalidate();
    }

    /// <summary>
    /// Builds a screenshot by capturing the GL control, then pasting the cell-info label (when
    /// shown) and each layer's colour bar at their control locations. The composite is then drawn
    /// onto a capture of the whole form window.
    /// </summary>
    public virtual Bitmap GetBitmap() {
        EVRALIX.Common.Graphics.ControlsCapture capture = new EVRALIX.Common.Graphics.ControlsCapture(glControl1);

        Bitmap img			= capture.Capture();
        Graphics gc			= Graphics.FromImage(img);
        if (lblCellInfo.Visible) {
            Bitmap rptr		= EVRALIX.Common.SystemHelpers.WinCapture.PrintWindow(lblCellInfo.Handle);
            gc.DrawImage(rptr, lblCellInfo.Location);
        }
        foreach (Layer layer in m_layers) {
            if(layer.ColorBar != null) {
	            Bitmap rptr	= EVRALIX.Common.SystemHelpers.WinCapture.PrintWindow(layer.ColorBar.Handle);
		        gc.DrawImage(rptr, layer.ColorBar.Location);
            }
        }

        Bitmap bmp			= EVRALIX.Common.SystemHelpers.WinCapture.PrintWindow(this.Handle);
        gc					= Graphics.FromImage(bmp);
		// Integer arithmetic places the composite centred horizontally and three quarters of the
		// way down the vertical slack. For example, a 800x600 form with a 700x500 image gives x =
		// 100/2 = 50 and y = 100*3/4 = 75.
		gc.DrawImage(img, new PointF((bmp.Width-img.Width)/2,(bmp.Height-img.Height)*3/4));
        return bmp;
    }

    #endregion

	#region Control Events

    /// <summary>
    /// Stores the chosen view option, enables the count-colouring button only for option 2, and
    /// passes the option to every CellMap layer before repainting.
    /// </summary>
    private void cbxView_SelectedIndexChanged(object sender, EventArgs e) {
		m_view_opt			= cbxView.SelectedIndex;
        SyncDomainSizeButtonEnabled();
		 // view some information on each cell map
		foreach(Layer layer in m_layers) {
            if (layer is CellMap) {
                ((CellMap)layer).ViewOption = m_view_opt;
                m_layer.SubDomains = m_domains;
                m_layer.ReDraw();            
            }
		}
        glControl1.Invalidate();
	}

    /// <summary>
    /// Rebuilds the on-screen legend for the selected cell map. With no CellMap selected, the
    /// content is cleared and nothing is drawn.
    /// </summary>
    private void SyncLegend() {
        CellMap layer = layerControl1.SelectedLayer as CellMap;
        if (layer == null) {
            m_legendOverlay.Content = null;
            return;
        }
        List<CellMapLegendKey> keys = OverlayLegendKeys(layer);
        Size client = glControl1.ClientSize;
        // Vertical space reserved above the rows is 48 px, plus 8 px and 24 px per overlay key
        // when there are keys. With 3 keys this is 48+8+72 = 128. On a 600 px client that leaves
        // (600-128)/24 = 19 rows per column, and Math.Max keeps at least one row on short windows.
        int bannerHeight = 24 + 16 + 8 + (keys.Count > 0 ? 8 + keys.Count * 24 : 0);
        m_legendOverlay.Content = new CellMapLegendContent {
            RowStyle = new RowStyleSet { SizePx = LegendRowTextPx, FontFamily = Font.FontFamily.Name },
            TitleStyle = new Visualization.Styles.TextStyle(Color.Black, LegendTitleTextPx, Visualization.Styles.TextAlign.MiddleLeft,
                FontFamily: Font.FontFamily.Name, FontStyle: Visualization.Styles.TextFontStyle.Bold),
            SwatchWidth = LegendSwatchW,
            RowHeight = LegendRowH,
            Margin = 8,
            Rows = layer.BuildLegendRows(),
            Keys = keys,
            CountReserveText = layer.LegendCountReserve,
            MaxRowsPerColumn = Math.Max(1, (client.Height - bannerHeight) / 24),
            MaxWidth = client.Width,
        };
    }

	/// <summary>
	/// The overlay toggles below follow one pattern: flip the flag, mirror it on the button,
	/// repaint, and refresh the legend so its keys match the visible overlays.
	/// </summary>
	private void btnGirdLines_Click(object sender, EventArgs e) {
        m_showgrid = !m_showgrid;
        btnGirdLines.Checked = m_showgrid;
        glControl1.Invalidate();
        RefreshLegend();
	}

	/// <summary>
	/// The button check flips even when no CellMap is selected, but the regular-grid setting is
	/// passed only to a selected cell map.
	/// </summary>
	private void btnUniform_Click(object sender, EventArgs e) {
		btnRegular.Checked	= !btnRegular.Checked;
		if(layerControl1.SelectedLayer is CellMap) {
			((CellMap)layerControl1.SelectedLayer).IsRegular = btnRegular.Checked;
            glControl1.Invalidate();
		}
	}

	/// <summary>
	/// The one spinner value is clamped separately for each axis: to [1, IC] for StepI and to [1,
	/// JC] for StepJ. For example, a value of 50 with IC=30 and JC=80 gives StepI 30 and StepJ 50.
	/// </summary>
	private void NudStep_ValueChanged(object sender, EventArgs e) {
        if (layerControl1.SelectedLayer is CellMap) {
            CellMap layer		= (CellMap)layerControl1.SelectedLayer;
            int step			= (int)nudStep.Value;
            if (step < 1)
                step = 1;
            else if (step > layer.IC)
                step = layer.IC;
            layer.StepI			= step;
            step				= (int)nudStep.Value;
            if (step < 1)
                step = 1;
            else if (step > layer.JC)
                step = layer.JC;
            layer.StepJ			= step;

            glControl1.Invalidate();
        }
	}

    /// <summary>
    /// Enter reapplies the spinner value immediately. The null event args are not read by the
    /// handler.
    /// </summary>
    private void NudStep_KeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Enter)
            NudStep_ValueChanged(sender, null);
    }

    private void tsmnuClearSelection_Click(object sender, EventArgs e) {
		// Resets the select drop-down's checked item as well as emptying the selection set.
		ResetToolStripDropDownButtonCheck(tsbSelect);
		m_selection.Clear();
	}

    /// <summary>
    /// Fills the info label for m_cell. The cast assumes the selected layer is an EFDC_Layer and
    /// throws otherwise. Both the bottom elevation and the depth are formatted with the
    /// Bottom_Elevation parameter's display units.
    /// </summary>
    private void ShowCellInfo() {
		EFDC_Layer layer    = (EFDC_Layer)layerControl1.SelectedLayer;
        string msg			= m_cell.CellInfo(_toUtm);
        EFDC.Parameter.Parameter height = layer.Model.GetParameter(Parameters.Bottom_Elevation);
        msg += string.Format("\nBot EL {0}: {1}", height.DisplayUnits.AsPrefix(), height.DisplayValue(m_cell.BELV));
        msg += string.Format("\nDepth {0}: {1}", height.DisplayUnits.AsPrefix(), height.DisplayValue(m_cell.Depth));
        lblCellInfo.Text		= msg;
        lblCellInfo.Visible		= true;
	}

	public override string ToString() {
		// Yields "Cell Map", with the run ID in parentheses appended only when a model is loaded.
		return "Cell Map" + (m_model != null ? " (" + m_model.RunID+")" : "");
	}

	private void frmCellMap_HelpButtonClicked(object sender, CancelEventArgs e) {
		CommonLib.ShowHelp(this);
	}

	private void frmCellMap_HelpRequested(object sender, HelpEventArgs hlpevent) {
		Control ctl = (Control)sender;
		CommonLib.ShowHelp(this);
		// Marking the request handled keeps it from propagating to parent controls.
		hlpevent.Handled = true;
	}

	private void frmCellMap_KeyDown(object sender, KeyEventArgs e) {
		// Form-level key presses reuse the GL control's key handling, so shortcuts work whichever
		// control has focus.
		glControl1_KeyDown(sender,e);
	}

	private void frmCellMap_Activated(object sender, EventArgs e) {

	}

    private void btnCellBlocks_Click(object sender, EventArgs e) {
        m_showblock = !m_showblock;
        btnCellBlocks.Checked = m_showblock;
        glControl1.Invalidate();
        RefreshLegend();
    }

    private void btnShowConn_Click(object sender, EventArgs e) {
        m_showconn = !m_showconn;
        btnShowConn.Checked = m_showconn;
        glControl1.Invalidate();
        RefreshLegend();
    }

    private void btnCellOutline_Click(object sender, EventArgs e) {
        m_cell_outline = !m_cell_outline;
        btnCellOutline.Checked = m_cell_outline;
        glControl1.Invalidate();
        RefreshLegend();
    }

    private void btnMpiOutlines_Click(object sender, EventArgs e) {
        // The button and the MPI tools panel both go through ShowSubDomains, so the flag, the
        // button check and the legend stay consistent.
        ShowSubDomains(!m_showdomains);
    }

    private void ShowSubDomains(bool show) {
        m_showdomains = show;
        btnMpiOutlines.Checked = show;
        glControl1.Invalidate();
        RefreshLegend();
    }

    private void btnDomainSize_Click(object sender, EventArgs e) {
        // Toggles between CellCount and SubDomain colouring; any other current value also switches
        // to CellCount. The button is checked only for CellCount, and the new mode is pushed to
        // all cell map layers.
        m_display.SubDomainColorBy = (m_display.SubDomainColorBy == SubDomainColorBy.CellCount)
            ? SubDomainColorBy.SubDomain : SubDomainColorBy.CellCount;
        btnDomainSize.Checked = m_display.SubDomainColorBy == SubDomainColorBy.CellCount;
        ApplyDisplayToLayers();
        glControl1.Invalidate();
        RefreshLegend();
    }

    // The colour-by-count button only applies to view option 2.
    private void SyncDomainSizeButtonEnabled() {
        // This runs from the view combo handler, so the button's enabled state follows each view
        // change.
        btnDomainSize.Enabled = m_view_opt == 2;
    }

    // Open the sub-domain tool panel when the form is first shown.
    protected override void OnShown(EventArgs e) {
        base.OnShown(e);
        // btnMpiTools_Click toggles visibility, so it is called only when the panel is hidden;
        // otherwise it would close an already open panel.
        if(!toolStripContainer1.LeftToolStripPanelVisible)
            btnMpiTools_Click(btnMpiTools, EventArgs.Empty);
    }

    private void btnMpiTools_Click(object sender, EventArgs e) {
        // Opening the panel switches the view to option 2 and turns the outlines on. Closing it
        // only clears the hover display and leaves the outlines as they were.
        bool show						= !toolStripContainer1.LeftToolStripPanelVisible;
        toolStripContainer1.LeftToolStripPanelVisible
										= show;
        btnMpiTools.Checked				= show;
        if(show) {
	    	cbxView.SelectedIndex		= 2;
			ShowSubDomains(true);
		} else {
			HideSubDomainHover();
		}
	}

    private void btnAutoArrangeGridBlocks_Click(object sender, EventArgs e) {
        // Boundary-condition cell indices are refreshed after the grid change, before the cell map
        // is redrawn from the new layout.
        m_model.Grid.AutoMoveGridBlocks();
		Model.BoundaryConditionRepository.UpdateCellIndices();
        EFDC_Layer layer    = (EFDC_Layer)layerControl1.SelectedLayer;
        if(layer is CellMap) {
            ((CellMap)layer).ReDraw();
        }
        glControl1.Invalidate();
	}

    public bool GetSelectedBlock(Point3D pt) {
	    // m_block is cleared first, so a click that hits no grid block deselects the previous one.
	    // The return value tells the caller whether a block was hit.
	    m_block             = null;
        EFDC_Layer layer    = (EFDC_Layer)layerControl1.SelectedLayer;
        if(layer is CellMap) {
			object obj		= ((CellMap)layer).GetGridBlockAtPoint(pt);
			if(obj is GridBlock)
	            m_block     = (GridBlock)obj;
        }
        glControl1.Invalidate();
        return m_block != null;
    }

    private void btnTrimGrid_Click(object sender, EventArgs e) {
		// AutoTrimGrid returns false when nothing could be trimmed; the message is shown in that
		// case and no refresh happens.
		if(m_model.Grid.AutoTrimGrid()) {
			Model.BoundaryConditionRepository.UpdateCellIndices();
            EFDC_Layer layer = (EFDC_Layer)layerControl1.SelectedLayer;
            if(layer is CellMap) {
                ((CellMap)layer).Update();
            }
            m_glid			= 0;
            glControl1.Invalidate();
		} else {
			DialogService.Show(this, "There is no more empty rows to trim.");
		}
	}

	private void btnResize_Click(object sender, EventArgs e) {
		// The dialog edits the model grid directly. Only on OK are boundary-condition indices and
		// the cell map refreshed, in the same sequence as trimming.
		frmResizeCellMap frm = new frmResizeCellMap(m_model.Grid);
		Utilities.SetControlCenter(this,frm);
		if(frm.ShowDialog()==DialogResult.OK) {
			Model.BoundaryConditionRepository.UpdateCellIndices();
			EFDC_Layer layer    = (EFDC_Layer)layerControl1.SelectedLayer;
			if(layer is CellMap) {
				((CellMap)layer).Update();
			}
			m_glid			= 0;
			glControl1.Invalidate();
		}
	}

	#endregion

    /// <summary>
    /// Legend keys for each overlay that is switched on.
    /// </summary>
    private List<CellMapLegendKey> OverlayLegendKeys(CellMap layer) {
        // Keys are added in a fixed order (grid, outlines, connections, blocks, sub-domains), so
        // the legend order does not depend on toggle order. A null layer skips the cell-outline
        // key, and the selected-sub-domain key appears only in grip mode.
        List<CellMapLegendKey> keys = new List<CellMapLegendKey>();
        if(m_showgrid)
            keys.Add(new CellMapLegendKey("Grid lines", m_display.GridLine.Color, m_display.GridLine.Width, false));
        if(m_cell_outline && layer?.LineStyle != null)
            keys.Add(new CellMapLegendKey("Cell outlines", layer.LineStyle.Color, layer.LineStyle.Width, true));
        if(m_showconn) {
            keys.Add(new CellMapLegendKey("N-S connection", m_display.ConnectionNS.Color, m_display.ConnectionNS.Width, false));
            keys.Add(new CellMapLegendKey("E-W connection", m_display.ConnectionEW.Color, m_display.ConnectionEW.Width, false));
        }
        if(m_showblock)
            keys.Add(new CellMapLegendKey("Grid blocks", m_display.Block.Color, m_display.Block.Width, true));
        if(m_showdomains) {
            keys.Add(new CellMapLegendKey("MPI sub-domain", m_display.SubDomain.Color, m_display.SubDomain.Width, true));
            if(m_active_mode == MouseMode.SubDomainGrip)
                keys.Add(new CellMapLegendKey("Selected sub-domain", m_display.SelectedSubDomain.Color, m_display.SelectedSubDomain.Width, true));
        }
        return keys;
    }

    // Re-pull the legend on a display-setting change.
    private void RefreshLegend() {
        glControl1.Invalidate();
    }

    /// <summary>
    /// Legend visibility is independent of the overlay flags; hiding it keeps its content.
    /// </summary>
    private void btnLegend_Click(object sender, EventArgs e) {
        m_legendOverlay.Visible = !m_legendOverlay.Visible;
        btnLegend.Checked = m_legendOverlay.Visible;
        glControl1.Invalidate();
    }

    /// <summary>
    /// The dialog works on m_display itself. On OK the changes are pushed into every cell map, the
    /// toolbar checks are realigned, and the view is refitted for the label font. Nothing opens
    /// unless a CellMap is selected.
    /// </summary>
    private void btnOptions_Click(object sender, EventArgs e) {
        if (!(layerControl1.SelectedLayer is CellMap))
            return;
        frmCellMapOptions dialog = new frmCellMapOptions(m_display);
        Utilities.SetControlCenter(this, dialog);
        if (dialog.ShowDialog() == DialogResult.OK) {
            ApplyDisplayToLayers();
            SyncDisplayToolbar();
            m_glid = -1;
            RefitForLabelFont();
            glControl1.Invalidate();
            glControl1.Invalidate();
        }
    }

	// Reapply the stored display options.
	public void RefreshDisplayOptions() {
        ApplyDisplayToLayers();
        SyncDisplayToolbar();
        m_glid = -1;
        RefitForLabelFont();
        glControl1.Invalidate();
		glControl1.Invalidate();
    }

    /// <summary>
    /// Push the current display options into every cell map layer.
    /// </summary>
    private void ApplyDisplayToLayers() {
        foreach (Layer layer in m_layers) {
            if (layer is CellMap cm)
                m_display.ApplyTo(cm);
        }
    }

    // Keep the CELL toolbar checks aligned with the display-options dialog.
    private void SyncDisplayToolbar() {
        btnGirdLines.Checked    = m_display.ShowGridLines;
        btnShowConn.Checked     = m_display.ShowConnections;
        btnCellOutline.Checked  = m_display.ShowCellOutlines;
        btnCellBlocks.Checked   = m_display.ShowBlocks;
		btnMpiOutlines.Checked	= m_display.ShowSubDomains;
		btnDomainSize.Checked	= m_display.SubDomainColorBy == SubDomainColorBy.CellCount;
    }

    #region Sub Domains

    private void ClearSubDomainSelection() {
        // Dropping the active domain and the grabbed grip together keeps later resize calls from
        // acting on a stale grip.
        m_domain		= null;
        m_point		    = null;
        lblCellInfo.Visible	= false;
    }

    /// <summary>
    /// Keeps each ID equal to its list index after removals. For example, deleting ID 1 from IDs
    /// 0,1,2 leaves two domains numbered 0 and 1.
    /// </summary>
    private void RenumSubDomains() {
        for(int i=0; i<m_domains.Count; ++i)
            m_domains[i].ID	= i;
    }

    private void AddNewSubDomainClick(object sender, EventArgs e) {
        Grid grid		= m_model.Grid;
        // A new domain starts out covering the whole grid, 1..IC by 1..JC. Its ID equals its index
        // once it is appended.
        m_domain		= new SubDomain(grid);
        m_domain.I1 = 1;
        m_domain.J1 = 1;
        m_domain.I2 = grid.IC;
        m_domain.J2 = grid.JC;
        m_domain.ID		= m_domains.Count;
		// UpdateGripControls does nothing while m_domain is null, so it runs only after the new
		// domain is assigned.
		UpdateGripControls(m_domain.I1,m_domain.J1,m_domain.I2,m_domain.J2);
        m_domains.Add(m_domain);

        // The new domain becomes active in grip mode, so it can be resized straight away.
        m_active_mode	= MouseMode.SubDomainGrip;
		m_layer.SubDomains = m_domains;
		m_layer.ReDraw();
        glControl1.Invalidate();
		glControl1.Invalidate();
		ShowDecompChecks();
    }

    private void DeleteSubDomainClick(object sender, EventArgs e) {
        // Only the active domain is removed, and the survivors are renumbered so IDs stay
        // contiguous.
        if(m_domain != null) {
            m_domains.Remove(m_domain);
			RenumSubDomains();
			m_domain			= null;
    		m_layer.SubDomains	= m_domains;
			m_layer.ReDraw();
			glControl1.Invalidate();
			glControl1.Invalidate();
			ShowDecompChecks();
        }
    }

    private void DeleteAllSubDomainClick(object sender, EventArgs e) {
        m_domains.Clear();
        m_domain			= null;
		m_layer.SubDomains	= m_domains;
		m_layer.ReDraw();
        glControl1.Invalidate();
		glControl1.Invalidate();
		ShowDecompChecks();
    }

    /// <summary>
    /// Hit-tests a model-space point. Grips of the active domain are tried first, within 4 units on
    /// both axes of each grip's outward-shifted position. Otherwise the first domain whose
    /// m_delta-enlarged rectangle contains the point becomes active. A total miss clears the active
    /// domain.
    /// </summary>
    private void GetSelectedDomain(Point3D pt) {
        if (m_domain != null) {
			for(int i=0; i<8; ++i) {
				float dx = m_points[i].X+m_delta*m_points[i].SignX;
				float dy = m_points[i].Y+m_delta*m_points[i].SignY;
                if(Math.Abs(pt.X-dx)<=4 && Math.Abs(pt.Y-dy)<=4) {
                    m_point	= m_points[i];
                    return;
                }
			}
            // Reached when a domain is active but no grip was hit; the point is then tested
            // against the domain rectangles.
            lblCellInfo.Visible = true;
		}
        foreach(SubDomain d in m_domains) {
			float sx1			= d.I1-m_delta;
			float sx2			= d.I2+m_delta;
			float sy1			= d.J1-m_delta;
			float sy2			= d.J2+m_delta;
			if(pt.X>sx1 && pt.X<sx2 && pt.Y>sy1 && pt.Y<sy2) {
				m_point			= null;
				m_domain		= d;
				UpdateGripControls(m_domain.I1,m_domain.J1,m_domain.I2,m_domain.J2);
				glControl1.Invalidate();
				ShowDomainInfo(m_domain);
				return;
			}
		}
        m_domain = null;
        glControl1.Invalidate();
    }

    private void ShowDomainInfo(SubDomain d) {
        string msg = string.Format("Active sub-domain {0}:\n", d.ID);
        msg += string.Format("Width: {2} [{0} - {1}]\n", d.I1, d.I2, d.I2 - d.I1 + 1);
        msg += string.Format("Height: {2} [{0} - {1}]\n", d.J1, d.J2, d.J2 - d.J1 + 1);
        msg += string.Format("Active cells: {0} \n", d.Count);
        lblCellInfo.Text = msg;
        lblCellInfo.Visible = true;
    }

    /// <summary>
    /// Grips run clockwise from corner (x1,y1): even indices are corners and odd indices are edge
    /// midpoints. The sign pair gives each grip's outward direction. Midpoints use integer
    /// division, so x1=1 and x2=10 give 5.
    /// </summary>
    private void UpdateGripControls(int x1, int y1, int x2, int y2) {
		if(m_domain != null) {
			m_points[0]	= new GripPoint( 0, x1,        y1,      -1, -1);
			m_points[1]	= new GripPoint( 1, (x1+x2)/2, y1,       0, -1);
			m_points[2]	= new GripPoint( 2, x2,        y1,       1, -1);
			m_points[3]	= new GripPoint( 3, x2,       (y1+y2)/2, 1, 0);
			m_points[4]	= new GripPoint( 4, x2,        y2,       1, 1);
			m_points[5]	= new GripPoint( 5, (x1+x2)/2, y2,       0, 1);
			m_points[6]	= new GripPoint( 6, x1,        y2,      -1, 1);
			m_points[7]	= new GripPoint( 7, x1,       (y1+y2)/2, -1, 0);
		}
	}

    /// <summary>
    /// The outline is the domain's I/J range grown by m_delta on every side and closed by repeating
    /// its first point.
    /// </summary>
    private void DrawSubDomain(List<ShapeSetLayer.Shape> shapes, SubDomain d, bool active = false){
        float sx1 = d.I1 - m_delta;
        float sx2 = d.I2 + m_delta;
        float sy1 = d.J1 - m_delta;
        float sy2 = d.J2 + m_delta;
        var frame = active ? m_display.SelectedSubDomain : m_display.SubDomain;
        shapes.Add(new ShapeSetLayer.Stroke(
            new[] { ToView(sx1, sy1), ToView(sx2, sy1), ToView(sx2, sy2), ToView(sx1, sy2), ToView(sx1, sy1) },
            frame));
    }

    // The sub-domain outlines, plus the active one's frame and grips.
    private void SyncSubDomains() {
        // Outlines are hidden while cut lines are in use, even when the sub-domain toggle is on.
        bool visible = m_showdomains && !UsesCutLines;
        m_subDomainLayer.Visible = visible;
        if (!visible)
            return;
        List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();
        foreach (SubDomain d in m_domains)
            DrawSubDomain(shapes, d);
        if (m_domain != null) {
            var active = m_display.SelectedSubDomain;
            var grips = m_display.Grip;
            Vector3d[] loop = new Vector3d[5];
            // Only the even (corner) grips form the active frame; the fifth point closes the loop.
            // All eight grips are then drawn as handle marks.
            for (int i = 0; i < 8; i += 2)
                loop[i / 2] = GripView(m_points[i]);
            loop[4] = loop[0];
            shapes.Add(new ShapeSetLayer.Stroke(loop, active));
            Vector3d[] handles = new Vector3d[m_points.Length];
            for (int i = 0; i < m_points.Length; ++i)
                handles[i] = GripView(m_points[i]);
            shapes.Add(new ShapeSetLayer.Marks(handles, grips));
        }
        m_subDomainLayer.SetShapes(shapes);
    }

    // A grip's model corner, lifted to view space.
    private Vector3d GripView(GripPoint pt) {
        // Shifting by m_delta along the grip's signs puts the corners exactly on the enlarged
        // frame that DrawSubDomain draws.
        return ToView(pt.X + m_delta * pt.SignX, pt.Y + m_delta * pt.SignY);
    }

    private void ResizeSubDomain(int dx, int dy, bool update) {
        if (dx == 0 && dy == 0)
            return;
        if (m_domain == null || m_point == null)
            return;
        // A grip's divider is the grid line it sits on: I1 for west-facing grips and I2+1 for
        // east-facing ones. Zero means the grip does not move along that axis, as for the
        // midpoints of top and bottom edges.
        int ox			= m_point.SignX<0 ? m_domain.I1 : (m_point.SignX>0 ? m_domain.I2+1 : 0);
        int oy			= m_point.SignY<0 ? m_domain.J1 : (m_point.SignY>0 ? m_domain.J2+1 : 0);
        int nx			= ox>0 ? ClampDivider(ox, ox+dx, true) : 0;          // Moved vertical divider.
        int ny			= oy>0 ? ClampDivider(oy, oy+dy, false) : 0;         // Moved horizontal divider.
		int sx1			= m_domain.I1; int sx2 = m_domain.I2;
		int sy1			= m_domain.J1; int sy2 = m_domain.J2;
        // A divider moved to n becomes the first index on the low side, or n-1 as the last index
        // on the high side. For example, domain 5..12 dragged east by 3 gives divider 13 to 16,
        // and I2 becomes 15 if the clamp allows it.
        if (nx > 0) {
            if (m_point.SignX < 0)
                sx1		= nx;
            else
                sx2		= nx-1;
        }
        if (ny > 0) {
            if (m_point.SignY < 0)
                sy1		= ny;
            else
                sy2		= ny-1;
        }
        // UpdateGripControls replaces every grip object, so the grabbed grip is looked up again by
        // its ID.
        int id			= m_point.ID;
        UpdateGripControls(sx1, sy1, sx2, sy2);
        m_point			= m_points[id];
        // Without update, only the grips and info label preview the drag. With update,
        // neighbouring domains share the moved divider, cell ownership is recomputed, and the
        // decomposition checks are refreshed.
        if(update) {
            if(nx > 0 && nx != ox)
                MoveDivider(ox, nx, true);
            if(ny > 0 && ny != oy)
                MoveDivider(oy, ny, false);
            UpdateCellDomains();
			ShowDecompChecks();
        }
		m_layer.SubDomains	= m_domains;
		m_layer.ReDraw();
        glControl1.Invalidate();
        ShowDomainInfo(m_domain);
    }

    // Clamp a divider moved from `at` to `to` so the domains on both sides keep at least 4 cells;
    // `at` is returned when there is no domain on one of the sides.
    private int ClampDivider(int at, int to, bool alongI){
        // Each neighbour that ends at at-1 raises lo, and each that starts at at lowers hi, so the
        // tightest neighbour wins. For example, domains 1..10 and 11..20 with at=11 give lo=5 and
        // hi=17, so a drag to 20 stops at 17 and leaves 17..20 as four cells.
        int lo = int.MinValue, hi = int.MaxValue;
        foreach (SubDomain d in m_domains) {
            int c1 = alongI ? d.I1 : d.J1, c2 = alongI ? d.I2 : d.J2;
            if (c2 == at - 1)
                lo = Math.Max(lo, c1 + 4);
            else if (c1 == at)
                hi = Math.Min(hi, c2 - 4 + 1);
        }
        if (lo == int.MinValue || hi == int.MaxValue)
            return at;
        if (to < lo)
            to = lo;
        if (to > hi)
            to = hi;
        return to;
    }
    #endregion
}
}
