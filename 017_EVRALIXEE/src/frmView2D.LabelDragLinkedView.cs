/*
 * Handles dragging map labels with the pointer, the label context menu items, the explicit
 * interface members that expose this form to layout and layer code, and Link View between 2DH
 * windows. A press on a label arms `m_labelDrag` in TryArmLabelDrag. Later moves go to
 * LabelDragMove. Release goes to EndLabelDrag, which either commits the offset through
 * CommitLabelOffset or replays the original press as a selection. CancelLabelDrag restores the
 * start offset. For Link View, a changed view box or cell selection is handed to the main window.
 * Incoming boxes are parked in `m_pendingLinkedBox` until the next repaint, and incoming
 * selections are queued with BeginInvoke. `m_linkedBox` and `m_linkedSelection` hold the last
 * shared values, so a change that arrives from a peer is not sent back to it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EE.Properties;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Composition;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using UInt64 = System.UInt64;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;

namespace EVRALIX.EE;

public partial class frmView2D : EVRALIX.Common.frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
{
    // ------------------------------------------------------------------
    // Label move
    // ------------------------------------------------------------------

    private (EVRALIX.Common.ViewLayers.Layer Layer, EVRALIX.Common.ViewLayers.TextLabel Label)? FindDraggableLabelAt(OpenTK.Mathematics.Vector2d screen)
    {
        // With no layer tree there is nothing to hit, so no label is found.
        if (m_layerTree == null)
            return null;
        // Leaves are scanned in tree order and the first matching label is returned, so where
        // labels of two layers overlap, the earlier leaf wins.
        foreach (var leaf in m_layerTree.Leaves(true))
        {
            if (!leaf.EffectiveVisible)
                continue;
            // Only layers wrapped in the legacy adapter are examined; any other layer kind never
            // yields a draggable label.
            if (!(leaf.Layer is EVRALIX.Common.ViewLayers.LegacyLayerMapAdapter bridge))
                continue;
            var layer = bridge.LegacyLayer;
            // Of the wrapped layers, only boundary layers and plain label layers carry labels that
            // can be moved.
            if (!(layer is EVRALIX.EFDC.BoundaryLayer || layer is EVRALIX.Common.ViewLayers.LabelLayer))
                continue;
            // The layer must be editable, visible and labelled, and must have a label collection;
            // failing any one of these skips the layer.
            if (!(layer.IsEditable && layer.IsVisible && layer.IsLabeled && layer.Labels != null))
                continue;
            var labels = layer.Labels.Labels;
            for (int i = labels.Count - 1; i >= 0; i--)  // topmost (drawn last) first
            {
                var label = labels[i];
                // Hidden labels and labels that show no text are skipped, so a press over them
                // reaches whatever lies beneath.
                if (label == null || !label.Visible || !label.ShowText)
                    continue;
                // A label without a placed screen quad cannot be hit.
                var quad = label.PlacedQuadPx;
                if (quad.HasValue && EVRALIX.Common.ViewLayers.LabelDragGeometry.Contains(quad.Value, screen, 2d))
                    return (layer, label);
            }
        }
        return null;
    }

    private bool TryArmLabelDrag(EVRALIX.Visualization.Input.PointerEvent e,
        System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Query.FeatureHit> hits)
    {
        // During the replay in EndLabelDrag `m_replayingLabelClick` is set, so the replayed press
        // goes on to normal selection instead of arming a new drag. Selection mode and an unloaded
        // GL surface also block dragging.
        if (m_replayingLabelClick || m_selectObject || !m_GlLoaded)
            return false;
        // Only the plain press of the primary button.
        if (e.Button != EVRALIX.Visualization.Input.PointerButton.Left || e.Modifiers != InputModifiers.None)
            return false;
        // Never while another window is active.
        if (MdiParent != null && MdiParent.ActiveMdiChild != this)
            return false;
        // Label hit test at the press point in screen coordinates.
        var hit = FindDraggableLabelAt(e.ScreenPoint);
        if (hit == null)
            return false;
        // The quad is read again so that Anchor and Center below get a non-null value.
        var quad = hit.Value.Label.PlacedQuadPx;
        if (quad == null)
            return false;

        // Focuses this form, so later moves and the release reach it.
        Select();
        // The drag keeps the start offset for cancel and for relative moves. The anchor point is
        // derived from the quad, the text alignment, the offset and the angle. The down event and
        // its hits are kept so a press that never moves can be replayed.
        m_labelDrag = new LabelDrag
        {
            Layer = hit.Value.Layer,
            Label = hit.Value.Label,
            StartOffset = hit.Value.Label.Offset,
            StartScreen = e.ScreenPoint,
            CurrentScreen = e.ScreenPoint,
            AnchorScreen = EVRALIX.Common.ViewLayers.LabelDragGeometry.Anchor(
                quad.Value, EVRALIX.Common.ViewLayers.MapLayerBridge.ToTextStyle(hit.Value.Label.Style).Align,
                hit.Value.Label.Offset, hit.Value.Label.Angle),
            StartCenter = EVRALIX.Common.ViewLayers.LabelDragGeometry.Center(quad.Value),
            DownEvent = e,
            DownHits = hits,
        };
        // True tells the caller the press was taken by a label drag.
        return true;
    }

    private void LabelDragMove(EVRALIX.Visualization.Input.PointerEvent e)
    {
        // Only called while a drag is armed; `m_labelDrag` is assumed non-null here.
        var d = m_labelDrag;

        var screenDelta = e.ScreenPoint - d.StartScreen;
        // Dead zone of 3: a delta of (2,2) has length 2.83 and is ignored, while (3,0) starts the
        // drag. Once `Moving` is set it stays set, even if the pointer returns near the start.
        if (!d.Moving && screenDelta.Length < 3d)
            return;
        d.Moving = true;
        d.CurrentScreen = e.ScreenPoint;

        // Offsets are in the label's rotated frame so the letters stay
        // upright while it is dragged.
        var off = EVRALIX.Common.ViewLayers.LabelDragGeometry.ScreenDeltaToOffset(
            screenDelta.X, screenDelta.Y, d.Label.Angle);
        // The new offset is always the start offset plus the total delta since the press, not an
        // increment per move, so rounding does not build up over many moves.
        d.Label.Offset = new PointF(d.StartOffset.X + off.X, d.StartOffset.Y + off.Y);

        Cursor = Cursors.SizeAll;
        tsslStatus.Text = $"Label offset from its anchor (dot): {d.Label.Offset.X:F0}, {d.Label.Offset.Y:F0} px (+X right, +Y up). Release to place.";
        // Repaints so the label and its guide line follow the pointer.
        glControl1.Invalidate();
    }

    private void EndLabelDrag()
    {
        var d = m_labelDrag;
        // The field is cleared before the commit or replay runs, so that code and the next repaint
        // see no drag in progress.
        m_labelDrag = null;
        if (d.Moving)
        {
            // A real drag commits the offset the moves already wrote into the label.
            CommitLabelOffset(d.Layer, d.Label, d.Label.Offset);
            return;
        }

        // A press that never became a drag: replay the press path for
        // the hits captured at the original down event.
        m_replayingLabelClick = true;
        // try/finally clears the replay flag even if the selection path throws, so later presses
        // can still arm drags.
        try
        {
            LibrarySelectGesture(d.DownEvent, d.DownHits);
        }
        finally
        {
            m_replayingLabelClick = false;
        }
    }

    private void CancelLabelDrag()
    {
        // No-op when no drag is armed.
        if (m_labelDrag == null)
            return;
        // Puts the label back at its offset from before the press.
        m_labelDrag.Label.Offset = m_labelDrag.StartOffset;
        m_labelDrag = null;
        glControl1.Invalidate();
    }

    private void CommitLabelOffset(EVRALIX.Common.ViewLayers.Layer layer, EVRALIX.Common.ViewLayers.TextLabel label, PointF offset)
    {
        // Boundary layers store the offset themselves. Label layers set it on the label and
        // redraw. Any other layer kind is only repainted, though FindDraggableLabelAt returns no
        // other kinds.
        switch (layer)
        {
            case EVRALIX.EFDC.BoundaryLayer boundary:
                boundary.SetLabelOffset(label, offset);
                break;
            case EVRALIX.Common.ViewLayers.LabelLayer:
                // During a drag the label already holds this offset; the assignment matters for
                // Reset, which passes PointF.Empty.
                label.Offset = offset;
                layer.ReDraw();
                break;
        }
        glControl1.Invalidate();
    }

    // Black guide line from the grabbed point to the label's live
    // position, plus a red X at the grabbed point.
    private void BakeLabelDragGuide(System.Collections.Generic.List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> shapes)
    {
        var d = m_labelDrag;
        // The guide is drawn only once the press has become a real drag.
        if (d == null || !d.Moving)
            return;

        // The label's live centre is its start centre moved by the total pointer delta. For
        // example, start centre (100,50), press at (90,45) and pointer at (120,60) give (130,65).
        var labelScreen = d.StartCenter + (d.CurrentScreen - d.StartScreen);
        // Both ends are turned into world points at Z 0 through `_fromViewer`, then baked back
        // through `_toViewer`, like the other viewer shapes.
        var anchorWorld = m_viewer.ScreenToWorld(new PointF((float)d.AnchorScreen.X, (float)d.AnchorScreen.Y), _fromViewer, 0f);
        var labelWorld = m_viewer.ScreenToWorld(new PointF((float)labelScreen.X, (float)labelScreen.Y), _fromViewer, 0f);

        EVRALIX.Common.ViewLayers.CursorShapeBridge.BakeSegment(shapes, anchorWorld, labelWorld, _toViewer, s_labelGuidePen);

        double x = m_viewer.Distance(4, _fromViewer);
        // The red cross marks the anchor and uses `m_cursorToView` with a size taken from
        // `m_viewer.Distance`.
        EVRALIX.Common.ViewLayers.SymbolShapeBridge.Bake(shapes, SymbolStyle.XCross, anchorWorld.X, anchorWorld.Y, x, m_cursorToView, s_cursorPen, Color.Red);
    }

    // Label of a boundary group opens the group's dialog.
    private void EditBoundaryLabelProperties(EVRALIX.EFDC.BoundaryLayer layer, EVRALIX.Common.ViewLayers.TextLabel label)
    {
        // The using block disposes the dialog after it closes.
        using (var dialog = new EVRALIX.EFDC.frmBoundaryOptions(layer, label))
        {
            SetControlCenter(dialog);
            dialog.ShowDialog(this);
        }
        // Data is refreshed and property listeners are notified whatever the dialog result was.
        layer.Manager?.RefreshData(null);
        layer.OnPropertiesChanged(this, EventArgs.Empty);
        glControl1.Invalidate();
    }

    // "Reset Label Position" and, for boundary groups, "Properties..." on the
    // hovered label, inserted at the top of the map context menu. Reset is
    // enabled only when the label has a custom position.
    private void AddLabelContextMenuItems(Point pos)
    {
        // The menu position is used as the screen point for the same label hit test as dragging.
        var hit = FindDraggableLabelAt(new OpenTK.Mathematics.Vector2d(pos.X, pos.Y));
        if (hit == null)
            return;
        var (layer, label) = hit.Value;
        // For boundary layers a custom position means the label display is marked as manual
        // placement; for other layers it means any non-empty offset.
        bool hasCustomPosition = (layer is EVRALIX.EFDC.BoundaryLayer boundary)
            ? boundary.FindLabelDisplay(label) is { ManualPlacement: true }
            : !label.Offset.IsEmpty;
        var item = new ToolStripMenuItem("Reset Label Position", null, (_, _) =>
        {
            // Boundary layers reset their own placement; other layers commit an empty offset,
            // which puts the label on its anchor.
            if (layer is EVRALIX.EFDC.BoundaryLayer resetBoundary)
                resetBoundary.ResetLabelPlacement(label);
            else
                CommitLabelOffset(layer, label, PointF.Empty);
            glControl1.Invalidate();
        })
        {
            Enabled = hasCustomPosition,
            ToolTipText = "Put the label back on its anchor point.",
        };
        // A separator is inserted only when the menu already has items. Each later Insert(0) goes
        // above it, so the final order is Reset, then Properties for boundary groups, then the
        // separator, then the existing items.
        if (m_menu.Items.Count > 0)
            m_menu.Items.Insert(0, new ToolStripSeparator());
        if (layer is EVRALIX.EFDC.BoundaryLayer dialogBoundary)
            m_menu.Items.Insert(0, new ToolStripMenuItem("Properties...", null, (_, _) => EditBoundaryLabelProperties(dialogBoundary, label))
            {
                ToolTipText = "Text, symbol and placement settings of this label's boundary group.",
            });
        m_menu.Items.Insert(0, item);
    }

    /// <summary>
    /// Created on first use with this form as both hosts, then cached in `m_layoutSerializer`.
    /// </summary>
    private View2DLayoutSerializer LayoutSerializer =>
        m_layoutSerializer ?? (m_layoutSerializer = new View2DLayoutSerializer(this, this));

    /// <summary>
    /// Explicit interface members, reachable only through the interfaces, map host queries onto
    /// this form's fields and controls.
    /// </summary>
    System.Windows.Forms.Form IViewLayoutHost.Window => this;
    ViewLayerPanel IViewLayoutHost.LayerControl => layerControl1;
    EVRALIX.Common.ViewLayers.LayerManager IViewLayoutHost.Layers => m_layers;
    EVRALIX.Common.ViewSettings IViewLayoutHost.ViewSettings => m_viewSettings;
    EVRALIX.Common.OpenGL.Viewer IViewLayoutHost.Viewer => m_viewer;
    System.Windows.Forms.Control IViewLayoutHost.ViewSurface => glControl1;
    EVRALIX.Controls.TimeControl IViewLayoutHost.TimeControl => timeControl1;
    System.Collections.Generic.List<EVRALIX.Controls.TimeFrame> IViewLayoutHost.TimeFrames => m_frames;
    System.Windows.Forms.Label IViewLayoutHost.CellInfoLabel => lblCellInfo;
    EVRALIX.EFDC.Model IViewLayoutHost.Model => m_model;
    EVRALIX.EFDC.ModelManager IViewLayoutHost.Manager => m_manager;
    void IViewLayoutHost.ReDraw() => ReDraw();
    void IViewLayoutHost.UpdateTimeFrames(bool global, double time) => UpdateTimeFrames(global, time);
    void IViewLayoutHost.GetLayerTimes(EVRALIX.EFDC_Layer layer, double time, out int timeIdx, out double curTime)
        => GetLayerTimes(layer, time, out timeIdx, out curTime);
    /// <summary>
    /// Sets the angle on every time frame and repaints each one.
    /// </summary>
    public void UpdateTimeFrames(float angle)
    {
      foreach (var frame in m_frames)
      {
        frame.Angle = angle;
        frame.Invalidate();
      }
    }

    EVRALIX.Common.OpenGL.View2D IView2DLayoutHost.Viewer => m_viewer;
    EVRALIX.Common.Graphics.Controls.OverlayDecorationHost IView2DLayoutHost.Decorations => Decorations;
    EVRALIX.Common.Graphics.Controls.MapCommentHost IView2DLayoutHost.Comments => MapComments;
    EVRALIX.EE_Legend IView2DLayoutHost.Legend => m_legend;
    EVRALIX.Controls.ObjectProperties IView2DLayoutHost.EditCellPanel => objEditCell;
    System.Windows.Forms.Panel IView2DLayoutHost.CopyCellPanel => plCopyCell;
    RoseFrameHost IView2DLayoutHost.Roses => m_roseHost;
    EVRALIX.EE_Selection IView2DLayoutHost.Selection => m_selection;
    ProjNet.CoordinateSystems.CoordinateSystem IView2DLayoutHost.ViewCoordSys => _viewCoordSys;
    ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation IView2DLayoutHost.ToViewer => _toViewer;
    bool IView2DLayoutHost.SpatialRef { get => _spatialRef; set => _spatialRef = value; }
    void IView2DLayoutHost.BindToModel(EVRALIX.EFDC.Model model) => BindToModel(model);
    void IView2DLayoutHost.SyncCameraFromViewer() => SyncCameraFromViewer();
    void IView2DLayoutHost.ShowCellInfo() => GetCellInfo(true);
    void IView2DLayoutHost.AutoScaleView() => AutoScaleView(null);
    void IView2DLayoutHost.UpdateView() => UpdateView(true);
    void IView2DLayoutHost.ViewFullExtent() => ViewFullExtent();

    // The layers' pickers expect the grid model coordinate system.
    ProjNet.CoordinateSystems.CoordinateSystem IViewLayerFactory.ModelCoordSys => _modelCoordSys;
    System.EventHandler<System.EventArgs> IViewLayerFactory.ViewExtentHandler => Layer_ViewExtent;
    System.EventHandler IViewLayerFactory.EditLayerHandler => EditLayer_Click;

    System.EventHandler IView2DLayerFactory.ViewMovingHandler => Layer_ViewMoving;
    System.EventHandler IView2DLayerFactory.ToggleVisibilityHandler => Layer_OnToggleVisibility;
    System.EventHandler IView2DLayerFactory.EditSedimentBedCoreHandler => EditSedimentBedCore;
    System.EventHandler<EVRALIX.EFDC.GotoShipTimeEventArgs> IView2DLayerFactory.GotoShipTimeHandler => ShipTrackLayer_OnGotoShipTime;
    EVRALIX.Common.ViewLayers.TileLayer IView2DLayerFactory.Background
    {
        get => m_background;
        set => m_background = value;
    }
    /// <summary>
    /// Adding a background layer goes through ViewBackgroundImage with the current model and
    /// `false`.
    /// </summary>
    void IView2DLayerFactory.AddBackgroundLayer() => ViewBackgroundImage(m_model, false);

    // -------------------------------------------------- Link View

    public bool IsViewLinked => m_linkView;
    // Georeferenced when there is a transform to the viewer coordinate system.
    public bool IsViewGeoreferenced => _toViewer != null;
    /// <summary>
    /// A new Bounds built from the viewer's current bounds; this is the box sent to linked peers.
    /// </summary>
    public EVRALIX.Bounds LinkedViewBox => new EVRALIX.Bounds(m_viewer.Bounds);

    // Link View toggle in the tool strip, after 2DH Pan; shown only when the
    // parent is the main window.
    private void InitLinkViewButton()
    {
        // The button exists on every window but is visible only when the parent is the main
        // window, which is the only parent that relays linked views.
        this.btnLinkView = new System.Windows.Forms.ToolStripButton
        {
            Name = "btnLinkView",
            DisplayStyle = ToolStripItemDisplayStyle.Image,
            CheckOnClick = true,
            ToolTipText = "Link View: pan and zoom together with the other linked 2DH windows",
            Visible = m_parent is frmMain
        };
        EVRALIX.Common.Graphics.Icons.Bind(this, (this.btnLinkView, "link"));
        // Toggling the button is the only route into SetViewLinked from the tool strip.
        this.btnLinkView.CheckedChanged += (s, e) => SetViewLinked(this.btnLinkView.Checked);
        int panIdx = this.tspView2D.Items.IndexOf(this.btn2DHPan);
        // Goes right after the pan button, or at the end of the strip if that button is not in it.
        this.tspView2D.Items.Insert(panIdx < 0 ? this.tspView2D.Items.Count : panIdx + 1, this.btnLinkView);
    }

    // Two views may share a linked box only over the same geometry in the
    // same coordinate system: both georeferenced alike and the same grid.
    public bool CanShareViewWith(frmView2D other)
    {
        // A null peer, or one where only one of the two views is georeferenced, can never share.
        if (other == null || other.IsViewGeoreferenced != IsViewGeoreferenced)
            return false;
        var grid = m_model?.Grid;
        var otherGrid = other.m_model?.Grid;
        if (grid == null || otherGrid == null)
            return false;
        // The same Grid object is accepted at once; otherwise the grids are compared by content.
        return ReferenceEquals(grid, otherGrid) || SameGrid(grid, otherGrid);
    }

    private static bool SameGrid(EVRALIX.EFDC.Grid a, EVRALIX.EFDC.Grid b)
    {
        // Cell counts along each dimension must match before any cells are compared.
        if (a.IC != b.IC || a.JC != b.JC || a.LC != b.LC)
            return false;
        var ac = a.Cells;
        var bc = b.Cells;
        if (ac == null || bc == null || ac.Count != bc.Count)
            return false;
        // Two empty grids with equal dimensions count as the same.
        if (ac.Count == 0)
            return true;
        // Tolerance from the first and last cell coordinates; then compare
        // about 200 cells spread over the grid.
        double max = 0d;
        var probes = new[] { ac[0], ac[ac.Count - 1] };
        foreach (var p in probes)
            max = Math.Max(max, Math.Max(Math.Abs(p.Xc), Math.Abs(p.Yc)));
        // The tolerance is relative to the largest coordinate of the first and last cells, with a
        // floor of 1. For coordinates near 500000 it is 0.5; for coordinates below 1 it is 1e-6.
        double tol = 1e-6 * Math.Max(max, 1d);
        // With 10000 cells the stride is 50, so 200 cells are compared; with 150 cells the stride
        // is 1 and every cell is compared. Cells between the samples are not compared.
        int stride = Math.Max(1, ac.Count / 200);
        for (int i = 0; i < ac.Count; i += stride)
        {
            var x = ac[i];
            var y = bc[i];
            // A slot that is null in both grids matches; null in only one grid does not.
            if (x == null || y == null)
            {
                if (x != y)
                    return false;
                continue;
            }
            // Cells at the same index must have the same column and row as well as nearby centres.
            if (x._col != y._col || x._row != y._row)
                return false;
            if (Math.Abs(x.Xc - y.Xc) > tol || Math.Abs(x.Yc - y.Yc) > tol)
                return false;
        }
        return true;
    }

    // Linking can only turn on between compatible peers. A rejected attempt
    // unchecks the button and explains; turning it on joins the shared box.
    private void SetViewLinked(bool linked)
    {
        // Returning early on no change also ends the re-entry when the button is set below or
        // unchecked after a rejection, because that raises CheckedChanged again with the state
        // already stored.
        if (m_linkView == linked)
            return;
        if (linked)
        {
            // A non-null peer from the main window blocks linking; the button is unchecked and the
            // user is told which window conflicts.
            var peer = (m_parent as frmMain)?.UnlinkablePeerOf(this);
            if (peer != null)
            {
                this.btnLinkView.Checked = false;
                EVRALIX.Common.SystemHelpers.DialogService.Show(
                    "Link View is only available between 2DH windows showing the same grid.\n\n" +
                    $"\"{this.Text}\" and \"{peer.Text}\" use different grids, so the same view would show different places.",
                    "Link View", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
        }
        m_linkView = linked;
        // Enabling and disabling both drop any parked box and the last shared box.
        m_pendingLinkedBox = null;
        m_linkedBox = null;
        if (this.btnLinkView.Checked != linked)
            this.btnLinkView.Checked = linked; // keep the button in step without a handler loop
        if (!linked)
            return;
        // Seed the baselines so the next pan/zoom/selection here propagates.
        m_linkedSelection = KeyOf(SelectedCellsForLink() ?? new System.Collections.Generic.List<EVRALIX.EFDC.Cell>());
        var shared = (m_parent as frmMain)?.LinkedViewBoxFor(this);
        // Joins the box already shared by the group if there is one; otherwise this view's own box
        // becomes the baseline.
        m_linkedBox = shared ?? LinkedViewBox;
        if (shared != null)
            ApplyLinkedView(shared);
    }

    // Called by the main window whenever the shared box changes: this window
    // adopts it at its next repaint.
    public void ApplyLinkedView(EVRALIX.Bounds box)
    {
        // Boxes that arrive while unlinked or null are ignored.
        if (!m_linkView || box == null)
            return;
        // `m_linkedBox` becomes the baseline so ShareLinkedView does not send this box back. The
        // pending copy is consumed once at the next repaint.
        m_linkedBox = new EVRALIX.Bounds(box);
        m_pendingLinkedBox = new EVRALIX.Bounds(box);
        glControl1.Invalidate();
    }

    private void ApplyPendingLinkedView()
    {
        var box = m_pendingLinkedBox;
        // Cleared first, so each parked box is applied at most once.
        m_pendingLinkedBox = null;
        if (box == null || SameBox(box, m_viewer.Bounds))
            return; // equality guard stops the re-entry loop
        // The order matters. The viewer bounds are set first, then the camera is synced. The view
        // is rebuilt for this control's client area, rescaled to its aspect, then the view and
        // scale bar are updated.
        m_viewer.Bounds.SetLimX(box.Min.X, box.Max.X);
        m_viewer.Bounds.SetLimY(box.Min.Y, box.Max.Y);
        SyncCameraFromViewer();
        m_viewer.SetView(glControl1.ClientRectangle, false);
        // Shared boxes come from windows of other shapes: re-aspect to this
        // viewport and recompute the scale.
        AutoScaleView(null);
        UpdateView(true);
        UpdateScaleBar();
    }

    // After a pan/zoom: record the box and let the main window pass it on to
    // the other linked views, only when it changed.
    private void ShareLinkedView()
    {
        // Nothing is shared while a received box waits to be applied, so the old view of this
        // window is not sent over the incoming one.
        if (!m_linkView || m_pendingLinkedBox != null)
            return;
        // A box that still equals the last shared box is not sent again.
        if (m_linkedBox != null && SameBox(m_linkedBox, m_viewer.Bounds))
            return;
        // The baseline is stored before the main window is told, so a box echoed back by a peer
        // meets an equal baseline.
        m_linkedBox = LinkedViewBox;
        (m_parent as frmMain)?.ShareLinkedView(this, m_linkedBox);
    }

    private System.Collections.Generic.List<EVRALIX.EFDC.Cell> SelectedCellsForLink()
    {
        // Only cell selections are shared; any other member gives null.
        var cells = new System.Collections.Generic.List<EVRALIX.EFDC.Cell>(m_selection.Count);
        foreach (var o in m_selection.Objects)
        {
            // A single non-cell member stops the whole selection from being shared.
            if (!(o is EVRALIX.EFDC.Cell c))
                return null;
            cells.Add(c);
        }
        return cells;
    }

    // Order-insensitive fingerprint: count + commutative sum + commutative
    // mix of (col,row) — equal sets key equal regardless of order.
    private readonly record struct SelectionKey(int Count, long Sum, long Mix);

    private static SelectionKey KeyOf(System.Collections.Generic.IEnumerable<EVRALIX.EFDC.Cell> cells)
    {
        int n = 0;
        long sum = 0, mix = 0;
        foreach (var c in cells)
        {
            // The column fills the high 32 bits and the row the low 32 bits; the uint cast stops a
            // negative row from sign-extending into the column bits. Column 3 and row 5 give
            // 0x0000000300000005.
            long k = ((long)c._col << 32) ^ (uint)c._row;
            n++;
            sum += k;
            // XOR and addition do not depend on order, so the same cells in any order give the
            // same key.
            mix ^= k * unchecked((long)0x9E3779B97F4A7C15UL);
        }
        return new SelectionKey(n, sum, mix);
    }

    // Passes an actual selection change on to the linked views, keyed on the
    // cell set so a re-selection of the same cells does not echo back.
    private void ShareLinkedSelection()
    {
        if (!m_linkView)
            return;
        var cells = SelectedCellsForLink();
        if (cells == null)
            return;
        var key = KeyOf(cells);
        // Record struct equality compares count, sum and mix; an unchanged cell set is not sent
        // again.
        if (key == m_linkedSelection)
            return;
        m_linkedSelection = key;
        (m_parent as frmMain)?.ShareLinkedSelection(this, cells);
    }

    public void ApplyLinkedSelection(System.Collections.Generic.IReadOnlyList<EVRALIX.EFDC.Cell> cells)
    {
        // BeginInvoke needs a created handle, so closed windows and windows not yet shown are
        // skipped.
        if (!m_linkView || cells == null || !IsHandleCreated || IsDisposed)
            return;
        // A private copy is queued, so changes to the caller's list after this call do not reach
        // the queued work.
        var copy = new System.Collections.Generic.List<EVRALIX.EFDC.Cell>(cells);
        // Queued to this window's UI thread, so the selection is replaced after the current
        // message has been handled.
        BeginInvoke(new Action(() => ReplaceSelectionWithLinked(copy)));
    }

    // Replaces this window's own selection with the matching cells of its
    // grid; the key is stored first so the change does not echo back.
    private void ReplaceSelectionWithLinked(System.Collections.Generic.List<EVRALIX.EFDC.Cell> source)
    {
        if (!m_linkView || this.IsDisposed || m_model?.Grid == null)
            return;
        var cells = new System.Collections.Generic.List<EVRALIX.EFDC.Cell>(source.Count);
        foreach (var s in source)
        {
            // Cells are matched by column and row in this window's own grid; positions with no
            // cell here are dropped.
            var cell = m_model.Grid.Cell(s._col, s._row);
            if (cell != null)
                cells.Add(cell);
        }
        var current = SelectedCellsForLink();
        var key = KeyOf(cells);
        // The key is stored before the comparison, so the baseline tracks the received set even
        // when nothing changes.
        m_linkedSelection = key;
        // If this window already shows the same cells, its selection is left untouched.
        if (current != null && KeyOf(current) == key)
            return;
        var objects = m_selection.Objects;
        // Clears the selected flag on current cells before emptying the list, so no cell stays
        // marked as selected.
        foreach (var o in objects)
        {
            if (o is EVRALIX.EFDC.Cell c)
                c.IsSelected = false;
        }
        objects.Clear();
        foreach (var cell in cells)
        {
            cell.IsSelected = true;
            objects.Add(cell);
        }
        // Listeners are notified after the list is rebuilt. A later ShareLinkedSelection finds the
        // stored key and does not send this set back.
        m_selection.Changed(this, EventArgs.Empty);
    }

    private static bool SameBox(EVRALIX.Bounds a, EVRALIX.Bounds b)
    {
        // The tolerance is relative to the larger side, with a floor of 1e-6 on that size. A box
        // 10000 units wide gives a tolerance of 1e-5.
        double tol = 1e-9 * Math.Max(Math.Max(Math.Abs(a.SizeX), Math.Abs(a.SizeY)), 1e-6);
        return Math.Abs(a.Min.X - b.Min.X) <= tol && Math.Abs(a.Max.X - b.Max.X) <= tol
            && Math.Abs(a.Min.Y - b.Min.Y) <= tol && Math.Abs(a.Max.Y - b.Max.Y) <= tol;
    }

    // Common start of a pointer press: activates the view and records the
    // pressed world point in the drawing and picking trackers.
    private bool PointerDownPreamble(EVRALIX.Visualization.Input.PointerEvent e, out EVRALIX.Common.Geometry.Point3D pt, out Point location)
    {
        pt = null;
        // Both out values are set before any early return; the screen point is truncated to whole
        // pixels.
        location = new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y);
        // A press on an inactive MDI child is refused without activating the window.
        if (MdiParent != null && MdiParent.ActiveMdiChild != this)
            return false;
        Select();
        // The GL context is made current before the load check and the screen-to-world
        // conversions.
        glControl1.MakeCurrent();
        if (!m_GlLoaded)
            return false;
        // The drawing trackers and the picking trackers each get their own converted point, both
        // at Z 0. The previous and current drawing points, and the previous, last and current
        // picking points, all start at the press.
        var drawPoint = m_viewer.ScreenToWorld(location, _fromViewer, 0f);
        drawPoint.Z = 0d;
        m_prevdraw.Assign(drawPoint, true);
        m_currentdraw.Assign(drawPoint, true);
        pt = m_viewer.ScreenToWorld(location, _fromViewer, 0f);
        pt.Z = 0d;
        m_prev.Assign(pt, true);
        m_last.Assign(pt, true);
        m_current.Assign(pt, true);
        m_lastLoc = location;
        return true;
    }

    // Common start of a pointer move: tracks the current world point, shows
    // its coordinates and sets the cursor for the mode.
    private bool PointerMoveHead(EVRALIX.Visualization.Input.PointerEvent e, out Point location, out EVRALIX.Common.Geometry.Point3D pt)
    {
        pt = null;
        location = new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y);
        if (MdiParent != null && MdiParent.ActiveMdiChild != this)
            return false;
        glControl1.MakeCurrent();
        if (!m_GlLoaded)
            return false;
        // Only the current points move. The drawing point is set to Z 0; the picking point keeps
        // the Z from the conversion.
        var drawPoint = m_viewer.ScreenToWorld(location, _fromViewer, 0f);
        drawPoint.Z = 0d;
        m_currentdraw.Assign(drawPoint, true);
        pt = m_viewer.ScreenToWorld(location, _fromViewer, 0f);
        m_current.Assign(pt, true);
        ShowPointerCoordinates(pt);
        // Pan mode shows the pan cursor and every other mode the default cursor, which replaces
        // the drag cursor set by LabelDragMove.
        Cursor = m_temp_mode == MouseMode.Pan ? PanCursor : Cursors.Default;
        return true;
    }
}
