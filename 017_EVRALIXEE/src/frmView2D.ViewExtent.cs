/*
 * Fits the 2D map view to the layers' extents and manages the on-screen overlay controls and the
 * selected-cell overlay. ViewFullExtent merges every layer's bounds, converts them with _toViewer
 * and passes them to ViewExtent. ViewExtent pads them, assigns them to the viewer, syncs the
 * camera and saves the view before and after the change so ViewPrevious can restore it.
 */
#region Using Directives

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using static EVRALIX.EFDC.Output;
using EVRALIX.EFDC.ViewLayers;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Visualization;


#endregion // Using Directives

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, EVRALIX.EE.IView2DLayoutHost, EVRALIX.EE.IView2DLayerFactory
    {
            #region GenOptDialogBox
            #endregion GenOptDialogBox

        public void ShowSelectedCells(bool visible)
        {
            // The overlay is rebound to the current model and selection on every call, even when
            // it is being hidden.
            this.objSelecteCells.Visible = visible;
            this.objSelecteCells.BindGrid(m_model, m_selection);
        }

        public List<EVRALIX.EFDC.Cell> SelectedCells()
        {
            return m_selection.AsGridCells();
        }

        public void ManageControls()
        {
            var rows = new List<EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl.OverlayRow>();
            // Decoration rows come first, then map-comment rows.
            rows.AddRange(Decorations.OverlayRows());
            rows.AddRange(MapComments.OverlayRows());
            var frmC = new EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl(glControl1, rows);
            frmC.OnApply += WinCtrl_OnApply;
            SetControlCenter(frmC);
            // Controls are refreshed here only on OK; Apply presses go through WinCtrl_OnApply.
            if (frmC.ShowDialog(this) == DialogResult.OK)
                UpdateWinControls();
        }

        private void ResetControl(Control ctl)
        {
            // Pulls a control back inside glControl1 with a 10-pixel inset, keeping it clear of
            // the status strip.
            if (ctl == null)
                return;
            if (ctl.Top < 0) ctl.Top = 10;
            if (ctl.Left < 0) ctl.Left = 10;
            if (ctl.Right > glControl1.Right) ctl.Left = glControl1.Right - ctl.Width - 10;
            if (ctl.Bottom > glControl1.Bottom - statusStrip1.Height) ctl.Top = glControl1.Bottom - statusStrip1.Height - ctl.Height - 10;
        }

        public void ViewFullExtent()
        {
            for (int i = 0; i < m_layers.Count; i++) {
                // The first layer's bounds replace m_layers.Bounds, so nothing from an earlier
                // call is kept; every layer, the first included, then goes through Check. With no
                // layers the old bounds are used unchanged.
                if (i == 0) {
                    m_layers.Bounds.Assign((m_layers[i] as EVRALIX.Common.ViewLayers.Layer).Bounds);
                }
                m_layers.Bounds.Check((m_layers[i] as EVRALIX.Common.ViewLayers.Layer).Bounds);
            }
            ViewExtent(m_layers.Bounds.Transform(_toViewer));
            if (IsScaleBarVisible)
                ResetScaleBarSize();
            Cursor = Cursors.Default;
        }

        public void ViewExtent(EVRALIX.Bounds bounds, bool ismoving = false, double margin = 0.05)
        {
            var extents = new EVRALIX.Bounds(bounds);
            // The margin is a fraction of the size on each side: 0.05 on a 1000-wide extent adds
            // 50 per side, giving 1100.
            double xmarg = margin * extents.SizeX;
            double ymarg = margin * extents.SizeY;
            double xmin0 = extents.Min.X;
            double ymin0 = extents.Min.Y;
            double xmax0 = extents.Max.X;
            double ymax0 = extents.Max.Y;
            SaveView();
            // Both Z values are set to -1.
            extents.Min.Assign(xmin0 - xmarg, ymin0 - ymarg, -1);
            extents.Max.Assign(xmax0 + xmarg, ymax0 + ymarg, -1);
            m_viewer.Bounds.Assign(MapLayerBridge.ExaggeratedExtents(m_viewer, extents));
            SyncCameraFromViewer();
            SaveView(false);
            AutoScaleView();
            // While ismoving is true, the resize handler is skipped.
            if (!ismoving)
                glControl1_Resize(null, null);
        }

        public void ViewPrevious()
        {
            // Passes the negation of m_mousewheel to RestoreView.
            RestoreView(!m_mousewheel);
        }

        #region cursor
        /// <summary>
        /// Each access renders a new cursor, with the hotspot given as a fraction of its size.
        /// </summary>
        private Cursor ZoomCursor => Icons.RenderCursor("zoom-in", glControl1, 0.43f, 0.43f);
        private Cursor PanCursor => Icons.RenderCursor("pan", glControl1, 0.5f, 0.5f);
        #endregion
    }
}
