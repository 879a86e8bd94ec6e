/*
 * Runs the 2D map form's lifecycle and turns clicks on its OpenGL surface into view and edit
 * actions. glControl1_Load sets m_GlLoaded, and form Load uses that flag to decide between a full
 * setup and just adding controls. The full setup covers the view, overlay anchors, layer,
 * selection and layer-control events, the legend, the time control and the window bounds. Each
 * Edit helper follows one path: EditActiveAt turns the screen point into a world point at Z=0, the
 * helper makes one edit, and then Active_Mode runs. Drawing state lives in shared fields: m_poly,
 * m_draw, m_startdraw and the tracking points.
 */
using static EVRALIX.ControlAnchor;
using EVRALIX.Controls;
using System.ComponentModel;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.ViewLayers;

using EVRALIX.Interfaces;
using EVRALIX.Data;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Input;
using static EVRALIX.EFDC.Settings;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IView2DLayerFactory
    {
        #region Event Methods
        private void frm_View2D_Load(object sender, EventArgs e)
        {
            AddControls();
            m_poly.IsSelected = true;

            // Unless glControl1_Load has already run, Load stops here after adding controls. The
            // view, anchors, event subscriptions, legend and time setup are then all skipped.
            if (!m_GlLoaded)
                return;

            InitializeView();
            ViewFullExtent();

            layerControl1.LocateAnchor();
            objEditCell.LocateAnchor();

            // These two anchors exist only after a full Load, which is why the resize handler
            // checks them for null.
            m_objCellInfo = new ControlAnchor(lblCellInfo);
            m_objCellInfo.LocateAnchor();

            m_objCopyCell = new ControlAnchor(plCopyCell);
            m_objCopyCell.LocateAnchor();

            m_layers.OnAddLayer += AddLayer_Click;
            m_layers.OnOpenLayer += OpenLayer_Click;
            m_layers.OnBindData += LayerBindData;
            m_layers.OnUpdateData += LayerDataChanged;
            m_layers.OnPropertiesChanged += PropertiesChanged;
            m_selection.OnChanged += Selection_Changed;
            layerControl1.SaveLayersSettingsEvent += SaveLayersSettings_Event;
            layerControl1.LoadLayersSettingsEvent += LoadLayersSettings_Event;
            layerControl1.Save2DLayoutEvent += Save2DLayout_Event;
            layerControl1.Load2DLayoutEvent += Load2DLayout_Event;
            layerControl1.ExportBitmapEvent += ExportBitmap_Event;
            layerControl1.ExportAnimationEvent += ExportAnimation_Event;
            layerControl1.CaptureStreamletsEvent += CaptureStreamlets_Event;
            layerControl1.ExportDEMEvent += ExportDEM_Event;

            UpdateScaleBar();

            // The legend is built after the layers and time control are ready, and it receives the
            // time control's text.
            m_legend = new EE_Legend(m_model, m_layers, timeControl1.ToString(), m_viewer);

            timeControl1.ShowGlobal = true;
            timeControl1.UpdateGlobal(true);

            // The base date comes from the model's run-control timing. The time array is taken
            // from the manager, starting at index 0, only when the time control has none yet.
            if (m_model != null)
            {
                timeControl1.SetBaseDate(m_model.JsonInputData.RunControl.Timing.BaseDate, m_model.JsonInputData.RunControl.Timing.StartTime);
                if (timeControl1.Times == null)
                {
                    timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);
                }
            }

            //make sure we are on the screen
            if (Top > Screen.PrimaryScreen.Bounds.Height)
                Top = 0;

            // Top and Left are tested separately against the primary screen's far edges only. For
            // example, Left 2500 on a 1920-wide screen resets to 0, while negative positions are
            // left alone.
            if (Left > Screen.PrimaryScreen.Bounds.Width)
                Left = 0;

            UpdateFormTitle();
            layerControl1.Refresh();

            //fix width of form
            int widthRequired = tspView2D.Left + tspView2D.Width + tspView2D.Margin.Horizontal + timeControl1.Width + timeControl1.Margin.Horizontal + 12;
            // The width needed is the toolstrip's right edge plus the time control's width, both
            // horizontal margins and 12 pixels. For example, toolstrip Left 0, Width 400, margin 6
            // and time control 300, margin 6 give 724. The form is only widened, never narrowed.
            if (ClientSize.Width < widthRequired)
                ClientSize = new Size(widthRequired, ClientSize.Height);

            // Clicking the GL surface activates this form, which lets the active-MDI-child checks
            // in the mouse handlers pass.
            glControl1.Click += Control_Click;
            // The Tag carries the viewer, so code holding only the control can reach it.
            glControl1.Tag = m_viewer;

            // Diagnostic messages and progress go to this form's status strip label and progress
            // bar.
            IODiagnostic.Instance.LinkToForm(statusStrip1, tsslStatusLabel, toolStripProgressBar1.ProgressBar);
        }
        private void Control_Click(object sender, EventArgs e)
        {
            Activate();
        }
        private void frm_View2D_Resize(object sender, EventArgs e)
        {
            // A minimized or collapsed client area (1 pixel or less) is skipped, so anchors are
            // never recomputed against it.
            if (ClientSize.Width <= 1 || ClientSize.Height <= 1)
                return;

            layerControl1.AdjustAnchor();
            objEditCell.AdjustAnchor();

            // Hidden overlays are not repositioned, and these anchors are null until Load has
            // finished a full setup.
            if (m_objCellInfo != null && lblCellInfo.Visible)
                m_objCellInfo.AdjustAnchor();

            if (m_objCopyCell != null && plCopyCell.Visible)
                m_objCopyCell.AdjustAnchor();
        }
        private void frmView2D_KeyDown(object sender, KeyEventArgs e)
        {
            // While the time control is handling keys, key presses are not forwarded to the GL key
            // handler.
            if (timeControl1.IsKeyActive)
                return;

            glControl1_KeyDown(sender, e);
        }
        private void frmView2D_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }
        private void frmView2D_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control c = (Control)sender;
            // The event is marked handled so default help processing does not run as well.
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }
        private void frmView2D_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pending background jobs are cancelled before the window settings are saved under
            // "View2D".
            if (m_background != null)
                m_background.cancelOutstandingJobs();

            CommonLib.SaveSetting("View2D", this);
            Hide();
        }
        #endregion Event Methods

        #region GLControl Events
        private void glControl1_Load(object sender, EventArgs e)
        {
            // m_GlLoaded gates both the form Load setup and every GL handler below.
            m_IsLoaded = true;
            m_GlLoaded = true;

            layerControl1.Control = glControl1;

            // Make sure context is current BEFORE we need it
            glControl1.MakeCurrent();

            // ✅ Attach GL to the provider immediately
            EVRALIX.Common.SystemHelpers.GLSurface.Attach(glControl1);

            EnsureInteraction();
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (m_GlLoaded == false)
                return;

            if (glControl1.ClientRectangle.Width < 1 || glControl1.ClientRectangle.Height < 1)
                return;

            // The GL context is made current before the viewport is reset, because the view uses
            // the active context.
            glControl1.MakeCurrent();
            m_viewer.SetView(glControl1.ClientRectangle, false);
            EnsureInteraction();
            glControl1.Invalidate();
            UpdateScaleBar();

            // Child controls pushed fully outside the surface by the resize are pulled back in.
            // Because of the else-if chain, only the first matching edge is corrected per control
            // each time. For example, a surface of height 500 and a child of height 100 at Top 600
            // gives Top 380.
            foreach (Control c in glControl1.Controls)
            {
                if (c.Top <= -c.Height)
                    c.Top = 5;
                else if (c.Top >= glControl1.Height)
                    c.Top = glControl1.Height - c.Height - 20;
                else if (c.Left <= -c.Width)
                    c.Left = 5;
                else if (c.Left >= glControl1.Width)
                    c.Left = glControl1.Width - c.Width - 5;
            }

            UpdateView(true);
        }
        private void glControl1_MouseEnter(object sender, EventArgs e)
        {
            if (m_GlLoaded == false)
                return;
            // Focus moves to the surface on hover so keyboard input reaches the GL handlers.
            glControl1.Focus();
        }
        private void glControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicks are ignored when this form is an MDI child but not the active one.
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;

            if (e.Button == MouseButtons.Left && m_GlLoaded)
            {
                Point3D pt = m_viewer.ScreenToWorld(e.Location, _fromViewer);
                pt.Z = 0;

                // Topmost visible photo under the cursor — open it in the shared photo viewer.
                for (int i = m_layers.Count - 1; i >= 0; i--)
                {
                    // Layers are scanned from the last index to the first, so the topmost visible
                    // photo layer wins. The first photo hit opens in the viewer and the search
                    // ends.
                    PhotoLayer pl = m_layers[i] as PhotoLayer;
                    if (pl == null || !pl.IsVisible) continue;

                    PhotoImage img = PhotoAt(pl, pt);
                    if (img == null) continue;

                    // The wait cursor is restored in finally, even if the photo viewer throws.
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        EVRALIX.Common.ViewLayers.Settings.frmPhotoViewer.ShowPhoto(this, img);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// This is the gate shared by every Edit helper. It returns false with pt null when GL is
        /// not loaded or another MDI child is active. Otherwise it makes the context current and
        /// maps the point to the world with Z set to 0.
        /// </summary>
        private bool EditActiveAt(Point location, out Point3D pt)
        {
            pt = null;
            if (!m_GlLoaded) return false;
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return false;

            glControl1.MakeCurrent();
            pt = m_viewer.ScreenToWorld(location, _fromViewer);
            pt.Z = 0;
            return true;
        }

        private void EditDrawAddVertex(Point location, bool spline)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            Select();
            // All five tracking points are reset to the clicked world point, so tracking restarts
            // from the new vertex.
            m_prevdraw.Assign(curpt, true);
            m_currentdraw.Assign(curpt, true);
            m_prev.Assign(curpt, true);
            m_last.Assign(curpt, true);
            m_current.Assign(curpt, true);
            m_lastLoc = location;

            // A new polyline is created only on the first vertex, and m_startdraw makes later
            // clicks append to the same m_poly. The spline or linear type is fixed at that first
            // click.
            if (!m_startdraw)
            {
                m_poly = new Polyline3D(spline ? PolylineType.Spline : PolylineType.Linear);
                m_poly.ShowMarkers = true;
                m_poly.IsEditable = true;
                m_startdraw = true;
            }

            // A spline maps to DrawMode.Face and a linear line to DrawMode.Polyline, and this is
            // recomputed on every click.
            m_draw = spline ? DrawMode.Face : DrawMode.Polyline;
            m_poly.Add(curpt);

            glControl1.Invalidate();
            Active_Mode();
        }

        private void EditEndPolyline(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            // Any pending object selection is dropped before the polyline at the point is edited.
            if (m_selectObject)
            {
                m_selection.Clear(false);
                m_selectObject = false;
                glControl1.Invalidate();
            }

            EditPolylineAt(curpt);
            Active_Mode();
        }

        private void EditAddNode(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            AddPolylineNodeAt(curpt);
            Active_Mode();
        }

        private void EditDeleteNode(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            DeletePolylineNodeAt(curpt);
            // The selection is cleared after the node is removed.
            m_selection.Clear(false);
            Active_Mode();
        }

        private void EditNodeRightClear(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            m_selection.Clear(false);
            m_poly.ClearSelection();
            // The cursor is reset along with the node and object selections.
            this.Cursor = Cursors.Default;
            Active_Mode();
        }

        private void EditDeletePolyline(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            DeletePolylineAt(curpt);
            Active_Mode();
        }

        private void EditShowRiverMiles(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            ShowRiverMiles(curpt);
            Active_Mode();
        }

        private void EditAddConnection(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            // Add the Connectors
            var layer = layerControl1.EditingLayer;
            // Nothing is added unless the editing layer is a ConnectionLayer. When it is,
            // connectors in both directions are added at the same point, the layer redraws and the
            // mouse returns to Select mode. Active_Mode runs in either case.
            if (layer != null && layer is ConnectionLayer)
            {
                (layer as ConnectionLayer).AddConnectorNS(curpt);
                (layer as ConnectionLayer).AddConnectorEW(curpt);
                (layer as ConnectionLayer).ReDraw();
                glControl1.Invalidate();
                ChangeMouseModeState(MouseMode.Select);
            }
            Active_Mode();
        }

        private void EditCopyCellLeft(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            // The equality test needs Ctrl alone, so Ctrl+Shift falls through to selection. A
            // plain click selects the object at the point and clears the selection if nothing is
            // hit.
            if (Control.ModifierKeys == Keys.Control)
            {
                m_selection.Clear(false);
                CopyCellValue(curpt);
            }
            else
            {
                if (!SelectObjectAtPoint(curpt, location, 0, null))
                    m_selection.Clear(true);
            }

            Active_Mode();
        }

        private void EditCopyCellRight(Point location)
        {
            Point3D curpt;
            if (!EditActiveAt(location, out curpt)) return;

            // A right click pastes only with Ctrl alone. Any other click just runs Active_Mode.
            if (Control.ModifierKeys == Keys.Control)
                PasteCellValue(curpt);

            Active_Mode();
        }

        #endregion GLControl Events
    }
}
