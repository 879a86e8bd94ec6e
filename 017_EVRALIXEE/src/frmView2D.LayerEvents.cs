/*
 * Handles keyboard input on the OpenGL map view and events raised by layers, menus and cells for
 * the 2D form. The key handler dispatches on key code plus modifiers into cell navigation, view
 * shifts through ChangeZoom, editing of polyline points, time stepping and dialogs, and then
 * redraws and calls Active_Mode unless only a modifier key was pressed. Shared form state ties
 * these together: the edited polyline m_poly with its SelectedID, the polyline list indexed by
 * m_polyindex and m_pointindex, m_active_mode, Selection and timeControl1. Layer handlers turn
 * times into days relative to the run's BaseDate before rebinding data or setting the time.
 */
using System.Text;

namespace EVRALIX.EE;

public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IView2DLayerFactory
{
    /// <summary>
    /// Three early returns gate the keys: another MDI child is active, the copy-cell text box has
    /// focus, or the time control is taking keys. Each case below reads the modifiers in order, so
    /// with several modifiers held the first matching branch wins; for example, Ctrl+Alt+Left takes
    /// the Ctrl branch.
    /// </summary>
    private void glControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if ((this.MdiParent != null) && (this.MdiParent.ActiveMdiChild != this)) return; // Allow keyboard entry only if the parent form is the active child form;
        // Do not allow the keyboard shortcuts if the txtCopyCell is active.
        if (this.txtCopyCell.Focused) return;

        // The nudge distance is in screen pixels: 10% of the viewport height. For a 600-pixel-high
        // view it is 60 pixels, which m_viewer.Distance converts to world units before a point is
        // moved.
        var movevalue = this.m_viewer.Viewport.Height * 0.1f;

        int Width = this.m_viewer.Viewport.Width;
        int Height = this.m_viewer.Viewport.Height;

        // Do not allow the below Keys if the timecontrol is focused.
        if (this.timeControl1.IsKeyActive) return;

        // px and py are two world points whose difference gives the world offset that the
        // Shift+arrow cases pass to ChangeZoom.
        EVRALIX.Common.Geometry.Point3D px, py;
        switch (e.KeyCode)
        {
            // Shift maps the bottom-right corner and a point 20% of the width to its left into
            // world space. For Width 800 the second point is at x 640, so the offset equals 160
            // pixels in world units.
            case System.Windows.Forms.Keys.Left:                                // View the image left side    <Left>
                if (e.Shift == true)
                {
                    System.Drawing.Point point = new System.Drawing.Point(Width, Height);
                    px = m_viewer.ScreenToWorld(point, _fromViewer);
                    point = new System.Drawing.Point((int)(Width - (Width * 0.2)), Height);
                    py = m_viewer.ScreenToWorld(point, _fromViewer);
                    ChangeZoom(py.X - px.X, py.Y - px.Y);
                }
                else if (e.Control == true)
                {
                    // Point nudging only runs in movepoint mode and only with a valid selected
                    // index. The changed point is written back through ChangePoint, and the point
                    // info is shown in lblCellInfo.
                    if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.movepoint && IsValidPoly_SelectedID())
                    {
                        float x = (float)m_viewer.Distance(movevalue, _fromViewer);
                        var point = this.m_poly.Points[this.m_poly.SelectedID];
                        point.X -= x;
                        this.m_poly.ChangePoint(this.m_poly.SelectedID, point);
                        this.InvalidateEditableOverlays();
                        StringBuilder sb = new();
                        sb.Append(m_poly.GetInfo());
                        lblCellInfo.Text = sb.ToString();
                        lblCellInfo.Visible = true;
                    }
                }
                else if (e.Alt == true)
                {
                    // Alt passes a step of 999 to MoveCell. Plain arrows pass a step of 1.
                    MoveCell(-999, 0);
                }
                else //No shift keys are pressed, increment the selected cell index by 1 cell to the left.
                {
                    MoveCell(-1, 0);
                }

                // Every branch of the arrow cases marks the key as handled, including a Ctrl press
                // that moves nothing because the mode or selection does not allow it.
                e.Handled = true;
                break;

            case System.Windows.Forms.Keys.Right:                               // View the image right side  <Right>
                if (e.Shift == true)
                {
                    System.Drawing.Point point = new System.Drawing.Point(Width, Height);
                    px = m_viewer.ScreenToWorld(point, _fromViewer);
                    // This mirrors Shift+Left. The second point lies 20% of the width to the
                    // right, so the world offset has the opposite sign.
                    point = new System.Drawing.Point((int)(Width + (Width * 0.2)), Height);
                    py = m_viewer.ScreenToWorld(point, _fromViewer);
                    ChangeZoom(py.X - px.X, py.Y - px.Y);
                }
                else if (e.Control == true)
                {
                    if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.movepoint && IsValidPoly_SelectedID())
                    {
                        float x = (float)m_viewer.Distance(movevalue, _fromViewer);
                        var point = this.m_poly.Points[this.m_poly.SelectedID];
                        point.X += x;
                        this.m_poly.ChangePoint(this.m_poly.SelectedID, point);
                        this.InvalidateEditableOverlays();
                        StringBuilder sb = new();
                        sb.Append(m_poly.GetInfo());
                        lblCellInfo.Text = sb.ToString();
                        lblCellInfo.Visible = true;
                    }
                }
                else if (e.Alt == true)
                {
                    MoveCell(999, 0);
                }
                else
                {
                    MoveCell(1, 0);
                }

                e.Handled = true;
                break;

            case System.Windows.Forms.Keys.Up:                                  // View the image upper side   <Up>
                // Unlike the other arrows, Up tests for Shift as the only modifier. Shift+Ctrl+Up
                // fails this test and falls through to the Ctrl branch.
                if (e.Modifiers == System.Windows.Forms.Keys.Shift)
                {
                    System.Drawing.Point point = new System.Drawing.Point(Width, Height);
                    px = m_viewer.ScreenToWorld(point, _fromViewer);
                    point = new System.Drawing.Point(Width, (int)(Height - (Height * 0.2)));
                    py = m_viewer.ScreenToWorld(point, _fromViewer);
                    ChangeZoom(py.X - px.X, py.Y - px.Y);
                }
                else if (e.Alt == true)
                {
                    MoveCell(0, 999);
                }
                else if (e.Control == true)
                {
                    // MoveCell(0, 9999) runs on every Ctrl+Up, before the movepoint check and
                    // whether or not a point is then moved.
                    MoveCell(0, 9999);
                    if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.movepoint && IsValidPoly_SelectedID())
                    {
                        float x = (float)m_viewer.Distance(movevalue, _fromViewer);
                        var point = this.m_poly.Points[this.m_poly.SelectedID];
                        // Up raises the world Y and Down lowers it, so screen direction matches
                        // world direction.
                        point.Y += x;
                        this.m_poly.ChangePoint(this.m_poly.SelectedID, point);
                        this.InvalidateEditableOverlays();
                        StringBuilder sb = new();
                        sb.Append(m_poly.GetInfo());
                        lblCellInfo.Text = sb.ToString();
                        lblCellInfo.Visible = true;
                    }
                }
                else
                {
                    MoveCell(0, 1);
                }
                e.Handled = true;
                break;

            case System.Windows.Forms.Keys.Down:                                // View the image down side     <Down>
                if (e.Shift == true)
                {
                    System.Drawing.Point point = new System.Drawing.Point(Width, Height);
                    px = m_viewer.ScreenToWorld(point, _fromViewer);
                    point = new System.Drawing.Point(Width, (int)(Height + (Height * 0.2)));
                    py = m_viewer.ScreenToWorld(point, _fromViewer);
                    ChangeZoom(py.X - px.X, py.Y - px.Y);
                }
                else if (e.Alt == true)
                {
                    MoveCell(0, -999);
                }
                else if (e.Control == true)
                {
                    if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.movepoint && IsValidPoly_SelectedID())
                    {
                        float x = (float)m_viewer.Distance(movevalue, _fromViewer);
                        var point = this.m_poly.Points[this.m_poly.SelectedID];
                        point.Y -= x;
                        this.m_poly.ChangePoint(this.m_poly.SelectedID, point);
                        this.InvalidateEditableOverlays();
                        StringBuilder sb = new();
                        sb.Append(m_poly.GetInfo());
                        lblCellInfo.Text = sb.ToString();
                        lblCellInfo.Visible = true;
                    }
                }
                else
                {
                    MoveCell(0, -1);
                }

                e.Handled = true;
                break;

            case System.Windows.Forms.Keys.E:                                   // View the entire image       <Ctrl>+E
                if (e.Control == true)
                {
                    this.ViewFullExtent();
                }
                else if (e.Alt == true)
                {
                    this.ExportBitmap();
                }
                break;

            case System.Windows.Forms.Keys.F2:                                  // Show the shortcut keys
                EVRALIX.Controls.frmReport.ShowShortcutKeys(m_parent, "Help2DH.htm", "Help");
                break;

            case System.Windows.Forms.Keys.F4:
                // The argument is true when the form is currently borderless, so each F4 press
                // switches between the two border styles.
                this.ChangeFormStyle(this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None);
                break;

            case System.Windows.Forms.Keys.F5:
                this.glControl1.Invalidate();
                break;

            case System.Windows.Forms.Keys.F7:
                // The Julian flag is flipped first. With global time the parent frmMain spreads
                // the new setting; otherwise only this form is updated.
                this.timeControl1.TimeArray.IsJulian = !this.timeControl1.TimeArray.IsJulian;
                if (this.timeControl1.UseGlobal)
                {
                    if (this.m_parent is frmMain) (this.m_parent as frmMain).ToggleJulianDates(this.timeControl1.TimeArray.IsJulian);
                }
                else
                {
                    this.ToggleJulianDates(this.timeControl1.TimeArray.IsJulian);
                }
                break;
            case System.Windows.Forms.Keys.F9:
                // The toggle is skipped when no UTM zone is set. Otherwise UTM becomes Geographic,
                // and any other option becomes UTM. The pointer readout and cell info are then
                // redrawn in the new system, and the label keeps its current visibility.
                if (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0) break;
                m_model.JsonInputData.CoordinateSystems.Horizontal.Option = (m_model.JsonInputData.CoordinateSystems.Horizontal.Option == EVRALIX.Common.Mapping.CoordSysOpt.UTM) ? EVRALIX.Common.Mapping.CoordSysOpt.Geographic : EVRALIX.Common.Mapping.CoordSysOpt.UTM;
                ShowPointerCoordinates(m_current);
                this.GetCellInfo(lblCellInfo.Visible);
                glControl1.Invalidate();
                break;

            case System.Windows.Forms.Keys.Escape:
                // Escape cancels an active distance measurement and returns to pointer mode. It
                // cancels a polyline being drawn in modifypoly mode by passing null to
                // EditPolylineAt.
                if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.measuredis)
                {
                    ResetMeasurement();
                    ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.pointer);
                    btnMeasure.Checked = false;
                    glControl1.Invalidate();
                }
                else if (m_startdraw == true && m_active_mode == EVRALIX.Common.OpenGL.MouseMode.modifypoly)
                {
                    EditPolylineAt(null);
                }

                break;

            case System.Windows.Forms.Keys.L:                                   // <ALT>+<L>
                // Alt+L and Alt+K open the same layout dialog with the same filter and differ only
                // in the final flag. Alt+K also sets the working folder to the model path first,
                // when a model is loaded.
                if (e.Alt == true) LayoutSettings.ShowDialog(this, this.m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", true);
                break;

            case System.Windows.Forms.Keys.K:                                   // <ALT>+<K>
                if (e.Alt == true)
                {
                    if (m_model != null)
                        EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(m_model.WorkPath);
                    LayoutSettings.ShowDialog(this, this.m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", false);
                }
                break;

            case System.Windows.Forms.Keys.H:
                if (e.Control == true)
                {
                    this.ShowHabitatOptions();
                }
                break;
            case System.Windows.Forms.Keys.M:
                if (e.Control == true)
                {
                    this.StartMeasurement();
                }
                break;
            case System.Windows.Forms.Keys.S:
                if (e.Control == true)
                {
                    this.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.selectpoly);
                }
                break;
            case System.Windows.Forms.Keys.T:
                // The condition reduces to Alt held and Ctrl not held. Alt+T runs it; plain T and
                // Ctrl+Alt+T do nothing. After the grid switches its triangular cells, every layer
                // is redrawn so its geometry matches.
                if (!(e.Control || e.Alt == false))
                {
                    m_model.Grid.ChangeTriangularCells();
                    foreach (EVRALIX.Common.ViewLayers.Layer layer in m_layers)
                    {
                        layer.ReDraw();
                    }
                    this.glControl1.Invalidate();
                }
                break;
            case System.Windows.Forms.Keys.V:
                if (e.Control == true && timeControl1.IsKeyActive == false)
                {
                    this.GoToCell();
                }
                break;
            case System.Windows.Forms.Keys.G:
                if (e.Control == true)
                {
                    this.GotoTime();
                }
                break;
            case System.Windows.Forms.Keys.Home:
                // Home and End both move the time control and then push its value to the form with
                // SetTime. Only Home refreshes control state through ControlsIC, and only under
                // global time.
                this.timeControl1.GoFirst();
                this.SetTime(this.timeControl1.Value);
                if (this.timeControl1.UseGlobal)
                {
                    this.ControlsIC(this.layerControl1.SelectedLayer, this.Selection.Objects.Count);
                }

                break;

            case System.Windows.Forms.Keys.End:
                this.timeControl1.GoLast();
                this.SetTime(this.timeControl1.Value);
                break;

            case System.Windows.Forms.Keys.PageUp:
                // Ctrl takes precedence over Shift: Ctrl gives a step of -100, Shift alone gives
                // -10, and no modifier gives -1.
                int stepBack = -1;
                if (e.Control) stepBack = -100;
                else if (e.Shift) stepBack = -10;
                // Under global time with an frmMain MDI parent, the parent steps time and the
                // local step is skipped by the break. Without such a parent, the code falls back
                // to stepping the local control.
                if (this.timeControl1.UseGlobal == true)
                {
                    frmMain par = this.MdiParent as frmMain;
                    if (par != null)
                    {
                        par.StepTime(stepBack);
                        break;
                    }
                }
                this.timeControl1.Go(stepBack);
                this.SetTime(this.timeControl1.Value);
                break;
            case System.Windows.Forms.Keys.PageDown:
                int step = 1;
                // PageDown uses the same step sizes as PageUp, positive: 100 with Ctrl, 10 with
                // Shift, 1 otherwise.
                if (e.Control) step = 100;
                else if (e.Shift) step = 10;

                if (this.timeControl1.UseGlobal == true)
                {
                    frmMain mainParent = this.MdiParent as frmMain;
                    if (mainParent != null)
                    {
                        mainParent.StepTime(step);
                        break;
                    }
                }
                this.timeControl1.Go(step);
                this.SetTime(this.timeControl1.Value);
                break;
            case System.Windows.Forms.Keys.I: // show/hide current cell
                if (e.Control == true) lblCellInfo.Visible = !lblCellInfo.Visible;
                break;

            case System.Windows.Forms.Keys.W: // snip window
                if (e.Control == true) this.SetWindowSize();
                break;

            case System.Windows.Forms.Keys.OemOpenBrackets:
                if (e.Shift == true) this.IncreaseLegendFonts();
                break;

            case System.Windows.Forms.Keys.OemCloseBrackets:
                if (e.Shift == true) this.DecreaseLegendFonts();
                break;

            case System.Windows.Forms.Keys.OemMinus:
                if (e.Control == true) this.ChangeZoom(-0.2f, -0.2f, 0.2f, 0.2f);
                break;

            case System.Windows.Forms.Keys.Oemplus:
                if (e.Control == true) this.ChangeZoom(0.2f, 0.2f, -0.2f, -0.2f);
                break;

            case System.Windows.Forms.Keys.Z:
                // Alt updates the scale bar, Ctrl undoes one step, and plain Z moves the selected
                // polyline point back by one. After that the selection holds only the newly
                // selected point, if its index is valid, and the label shows the polyline info.
                if (e.Alt == true) UpdateScaleBarValue();
                else if (e.Control == true) Undo(1);
                else if (m_poly is not null)
                {
                    m_poly.MovePointID(-1);
                    this.Selection.Clear(false);
                    if (IsValidPoly_SelectedID()) this.Selection.Add(m_poly.Points[m_poly.SelectedID]);
                    StringBuilder sb = new();
                    sb.Append(m_poly.GetInfo());
                    lblCellInfo.Text = sb.ToString();
                    lblCellInfo.Visible = true;
                }
                break;
            case System.Windows.Forms.Keys.Y:                                   // Redo
                if (e.Control == true) Redo(1);
                break;

            case System.Windows.Forms.Keys.A:
                // A moves the selected point forward by one. The selection is rebuilt with
                // m_movingObject followed by the newly selected point. The key is marked handled
                // even when there is no polyline.
                if (m_poly != null)
                {
                    m_poly.MovePointID(1);
                    this.Selection.Clear(false);
                    this.Selection.Add(m_movingObject);
                    if (IsValidPoly_SelectedID())
                    {
                        this.Selection.Add(m_poly.Points[m_poly.SelectedID]);
                    }
                    StringBuilder sb = new();
                    sb.Append(m_poly.GetInfo());
                    lblCellInfo.Text = sb.ToString();
                    lblCellInfo.Visible = true;
                }

                e.Handled = true;
                break;

            case System.Windows.Forms.Keys.C:
                // C closes the current polyline by appending a copy of its first point. This
                // happens only when the first and last points are farther apart than ModelEps, so
                // repeated presses add no duplicate closing point.
                if (m_polyindex > -1)
                {
                    if (m_lstPoly[m_polyindex].Points[0].NearPoint(m_lstPoly[m_polyindex].Points[m_lstPoly[m_polyindex].PointCount - 1], this.ModelEps) == false)
                    {
                        m_lstPoly[m_polyindex].Add(m_lstPoly[m_polyindex].Points[0]);
                        this.glControl1.Invalidate();
                    }
                }

                break;

            case System.Windows.Forms.Keys.D:

                // A selected point in the polyline list takes priority. Ctrl+D on the edited
                // polyline runs only when no such list point is selected. It removes the selected
                // point and then moves the selection back by one.
                if ((m_pointindex > -1) && (m_polyindex > -1))
                {
                    m_lstPoly[m_polyindex].RemoveAt(m_pointindex);
                    this.glControl1.Invalidate();
                }
                else if ((e.Control == true) && IsValidPoly_SelectedID())
                {
                    m_poly.RemoveAt(m_poly.SelectedID);
                    m_poly.MovePointID(-1);
                    this.InvalidateEditableOverlays();
                    this.Selection.Clear(false);
                    if (IsValidPoly_SelectedID()) this.Selection.Add(m_poly.Points[m_poly.SelectedID]);
                    StringBuilder sb = new();
                    sb.Append(m_poly.GetInfo());
                    lblCellInfo.Text = sb.ToString();
                    lblCellInfo.Visible = true;
                }

                break;

            case System.Windows.Forms.Keys.O:
                if (m_polyindex > -1)
                {
                    // O undoes the closing step of C: the last point is removed only when it lies
                    // within ModelEps of the first point.
                    if (m_lstPoly[m_polyindex].Points[0].NearPoint(m_lstPoly[m_polyindex].Points[m_lstPoly[m_polyindex].PointCount - 1], this.ModelEps))
                    {
                        m_lstPoly[m_polyindex].RemoveAt(m_lstPoly[m_polyindex].PointCount - 1);
                        this.glControl1.Invalidate();
                    }
                }

                break;

            case System.Windows.Forms.Keys.Insert:
                // Ctrl+Insert needs a selected point that is not the last one. For SelectedID 2 in
                // a five-point line, the midpoint of points 2 and 3 is inserted at index 3. The
                // selected index then moves forward by one, and that point becomes the only
                // selection.
                if (e.Control == true && IsValidPoly_SelectedID() && m_poly.SelectedID < (m_poly.PointCount - 1))
                {
                    int index = m_poly.SelectedID + 1;
                    m_poly.InsertPoint(index, m_poly.GetMidPoint(m_poly.Points[index - 1], m_poly.Points[index]));
                    m_poly.MovePointID(1);
                    this.InvalidateEditableOverlays();
                    this.Selection.Clear(false);
                    this.Selection.Add(m_poly.Points[m_poly.SelectedID]);
                    StringBuilder sb = new();
                    sb.Append(m_poly.GetInfo());
                    lblCellInfo.Text = sb.ToString();
                    lblCellInfo.Visible = true;
                }

                break;
        }

        // Processes that do execute regardless of key press.

        // Do not reset the Active Modes based on these keys
        switch (e.KeyCode)
        {
            // Modifier keys pressed alone return here, so holding Ctrl, Shift or Alt before the
            // main key neither redraws nor resets the active mode. Every other key, including
            // unhandled ones and cases that left early with break, reaches the redraw and
            // Active_Mode below.
            case System.Windows.Forms.Keys.ControlKey:
            case System.Windows.Forms.Keys.Menu:
            case System.Windows.Forms.Keys.ShiftKey:
            case System.Windows.Forms.Keys.LShiftKey:
            case System.Windows.Forms.Keys.RShiftKey:
            case System.Windows.Forms.Keys.LControlKey:
            case System.Windows.Forms.Keys.RControlKey:
            case System.Windows.Forms.Keys.LMenu:
            case System.Windows.Forms.Keys.RMenu:
                return;
        }

        this.glControl1.Invalidate();
        this.Active_Mode();
    }

    /// <summary>
    /// Marks the page, Home, End and Insert keys as input keys for the GL control. This makes them
    /// reach glControl1_KeyDown as ordinary key presses, where they drive time stepping and point
    /// insertion.
    /// </summary>
    private void glControl1_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
    {
        switch (e.KeyCode)
        {
            case System.Windows.Forms.Keys.PageUp:
            case System.Windows.Forms.Keys.PageDown:
            case System.Windows.Forms.Keys.End:
            case System.Windows.Forms.Keys.Home:
            case System.Windows.Forms.Keys.Insert:
                e.IsInputKey = true;
                break;
        }
    }

    /// <summary>
    /// Builds a capture helper over this form, the model, the time control and the GL surface, and
    /// exports video using the "2DH_" name prefix.
    /// </summary>
    public void ExportAnimation_Event(object sender, System.EventArgs e)
    {
        CaptureWindows caps = new CaptureWindows(this, m_model, this.timeControl1, this.glControl1);
        caps.ExportVideo(false, "2DH_");
    }

    public void ExportBitmap_Event(object sender, System.EventArgs e)
    { this.ExportBitmap(); }

    /// <summary>
    /// Uses the same capture helper as the animation export, with the same "2DH_" prefix, to
    /// capture streamlets.
    /// </summary>
    public void CaptureStreamlets_Event(object sender, System.EventArgs e)
    {
        CaptureWindows caps = new CaptureWindows(this, m_model, this.timeControl1, this.glControl1);
        caps.CaptureStreamlets("2DH_");
    }

    private void UndoMenuItemClick(object sender, System.EventArgs e)
    {
        // The menu item's Tag holds the undo count, so one handler serves items that undo
        // different numbers of steps; Ctrl+Z passes a count of 1. A null Tag converts to 0.
        int index = System.Convert.ToInt32((sender as System.Windows.Forms.ToolStripMenuItem).Tag);
        Undo(index);
    }

    private void ShowWorkingCell(object sender, System.EventArgs e)
    {
        // Only Cell senders are acted on. The form selection is replaced by the cell, the grid's
        // other selected cells are cleared, and this cell is flagged before redrawing.
        if (sender is EVRALIX.EFDC.Cell)
        {
            var cell = (EVRALIX.EFDC.Cell)sender;
            this.Selection.Clear(false);
            this.Selection.Add(sender);

            cell.Grid.ClearSelection();
            cell.IsSelected = true;
            glControl1.Invalidate();
        }
    }

    private void EditSedimentBedCore(object sender, System.EventArgs e)
    {
        // A sender that is not a BedCore opens the dialog with null.
        var view = new frmSedBedCores(sender is EVRALIX.BedCore bedCore ? bedCore : null);
        SetControlCenter(view);
        view.ShowDialog(this);
    }

    public void Layer_ViewExtent(object sender, System.EventArgs e)
    {
        // The sender must be a Bounds; any other type throws on the cast.
        var bnds = (EVRALIX.Bounds)sender;
        this.ViewExtent(bnds);
    }

    public void ShipTrackLayer_OnGotoShipTime(object sender, EVRALIX.EFDC.GotoShipTimeEventArgs e)
    {
        if (e is null) return;
        // e.Time is in days after the run's BaseDate. For example, 2.5 is two and a half days
        // after it, converted to an absolute time for SetTime.
        double relativeTime = e.Time;
        var atime = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(relativeTime);
        this.SetTime(atime);
    }

    public void Layer_ViewMoving(object sender, System.EventArgs e)
    {
        var bnds = (EVRALIX.Bounds)sender;
        // This takes the same path as Layer_ViewExtent but passes true to ViewExtent, which
        // separates a view that is still moving from a final extent change.
        this.ViewExtent(bnds, true);
    }

    public void Layer_Remove(object sender, System.EventArgs e)
    {
        // Dropping back to pointer mode keeps the form out of an editing mode tied to a layer that
        // is no longer there.
        this.m_active_mode = EVRALIX.Common.OpenGL.MouseMode.pointer;
    }

    public void Layer_OnToggleVisibility(object sender, System.EventArgs e)
    {
        if (sender is EVRALIX.EFDC_Layer)
        {
            // Time is taken as days since BaseDate and clamped at zero. A control time 1.5 days
            // before the base date gives -1.5, which becomes 0.
            double relativeTime = this.timeControl1.Value.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
            if (relativeTime < 0.0) relativeTime = 0.0;

            var layer = (EVRALIX.EFDC_Layer)sender;

            // Composite layers and composite vectors rebind through GetCompareModels. All other
            // EFDC layers use BindLayerData. The legend is refreshed after either path.
            if (layer is EVRALIX.EFDC.CompositeLayer)
            {
                if (layer != null) GetCompareModels(layer as EVRALIX.EFDC.CompositeLayer, relativeTime);
            }
            else if (layer is EVRALIX.EFDC.CompositeVector)
            {
                if (layer != null) GetCompareModels(layer as EVRALIX.EFDC.CompositeVector, relativeTime);
            }
            else
            {
                BindLayerData(layer, relativeTime);
            }

            RefreshLegend();
        }
    }

    public void EditLayer_Click(object sender, System.EventArgs e)
    {
        // The options dialog gets the current time step relative to BaseDate along with the layer
        // control and layer list, and EditLayer_Click puts it into editing the selected layer
        // before it is shown.
        var timeStep = this.timeControl1.GetTime(m_model.JsonInputData.RunControl.Timing.BaseDate);
        var view = new frmViewOpt(this, m_manager, timeStep, m_model, this.layerControl1, this.m_layers, true, false);
        view.Text = "2DH View Option";
        view.Icon = this.Icon;
        view.EditLayer_Click();
        SetControlCenter(view);
        if (view.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
            // On OK the legend is marked for rebuild and control states are refreshed, both for
            // the selected layer with the current selection count and in general.
            Decorations.MarkLegendDirty();

            this.ControlsIC(this.layerControl1.SelectedLayer, this.Selection.Objects.Count);
            this.ControlsIC();
            var shipLayer = view.Layer as EVRALIX.EFDC.ViewLayers.ShipTrackLayer;
            // A ship-track result gets the time-jump handler hooked up and shares this form's undo
            // stack, and an "Edit Layer" undo entry is saved for it.
            if (shipLayer is not null)
            {
                shipLayer.OnGotoShipTime += new EventHandler<EVRALIX.EFDC.GotoShipTimeEventArgs>(ShipTrackLayer_OnGotoShipTime);
                shipLayer.UndoRedo = m_UndoRedo;
                m_UndoRedo.SaveUndoRedo((EVRALIX.Common.ViewLayers.Layer)view.Layer, null, 0, "Edit Layer");
            }
            // The selection is cleared before redraw, and cell info is refreshed with the label
            // shown.
            this.Selection.Clear(false);
            this.ReDraw();
            this.GetCellInfo(true);
        }
    }

    private void ReloadAllLayerData(object sender, System.EventArgs e)
    {
        var relativeTime = this.timeControl1.Value;
        // The control's absolute time is passed unchanged, not converted to days.
        UpdateTime(true, relativeTime, false); // forcefully reload all layer data
    }
}
