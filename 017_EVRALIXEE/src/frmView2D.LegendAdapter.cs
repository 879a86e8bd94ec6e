/*
 * Toolbar handlers for the 2D view: a rose-frame dialog, a measure toggle, settings, layout saving
 * and statistics. It also holds time-control callbacks, copy-cell cursor handling and a set of
 * shared static pens. The nested helpers are a render-only layer that runs a delegate, an adapter
 * exposing the form's legend to the overlay pass, a mutable record of label-drag state, and a
 * disposable scope that ends external stream driving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Visualization;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Input.Tools;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Scene3D;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using H = EVRALIX.Common.OpenGL.Viewer;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EE;

public partial class frmView2D : EVRALIX.Common.frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
{
    private void btnRoseFrame_Click(object sender, EventArgs e)
    {
        // Without an active model no dialog is shown.
        if (m_manager.ActiveModel == null)
            return;

        var frmRF = new frmRoseFrame(this.m_roseHost);

        EVRALIX.Common.Utilities.SetControlCenter(this, frmRF);
        // The toolbar changes only when the dialog returns OK, so cancelling leaves the check
        // states and the drop-down image as they were.
        if (frmRF.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
            ResetToolStripDropDownButtonCheck(this.toolStripDropDownButton1);
            this.btnRoseFrame.Checked = true;
            this.ChangeMenuState(sender, ref m_2dh_other_mode);

            // The drop-down button takes the rose-frame image to show the current choice.
            this.toolStripDropDownButton1.Image = this.btnRoseFrame.Image;
        }
    }

    private void btnMeasure_Click(object sender, EventArgs e)
    {
        // The current check state is read before the resets below, so the toggle follows the state
        // the button had when it was clicked.
        bool prev = btnMeasure.Checked;

        ResetToolStripCheck(this.tspView2D);
        ResetToolStripDropDownButtonCheck(this.btn2DHCellEdit);
        ResetToolStripDropDownButtonCheck(this.btn2DHSelect);
        ResetToolStripDropDownButtonCheck(this.btn2DHPolyTool);

        // A click on a checked button turns the mouse mode off, and a click on an unchecked one
        // starts measuring. The check is then inverted at the end.
        if (prev) this.ChangeMouseModeState(MouseMode.Off);
        else
        {
            StartMeasurement();
        }

        btnMeasure.Checked = !prev;
    }

    private void btnView2DHSettings_Click(object sender, EventArgs e)
    {
        this.EditSetting();
    }

    #region //timeControl
    public void OnGoTime(object sender, EventArgs e)
    {
        // The time arrives as the sender object, and a sender of any other type is ignored.
        if (sender is DateTime)
        {
            DateTime dtTime = (DateTime)sender;
            this.timeControl1.SetTime(dtTime);
        }
    }
    public void OnToggleJulianDates(object sender, EventArgs e)
    {
        // The time array's current IsJulian flag is passed on.
        this.ToggleJulianDates(this.timeControl1.TimeArray.IsJulian);
    }

    #endregion
    private void btnSaveLayout_Click(object sender, EventArgs e)
    {
        // The dialog is shown with a 2D-layout filter for *.2dl files.
        LayoutSettings.ShowDialog(this, this.m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", false);
    }

    private void btn2DHGeneralStatistics_ButtonClick(object sender, EventArgs e)
    {
        this.GeneralStatistics();
    }

    #region Overide U
    private void plCopyCell_MouseHover(object sender, EventArgs e)
    {
        // The move cursor shows while hovering the copy-cell panel, and leaving the panel restores
        // the default cursor.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeAll;
    }

    private void plCopyCell_MouseLeave(object sender, EventArgs e)
    {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }

    #endregion



    // ---------------------------------------------------------------
    // Reusable style palette. PenStyle is immutable; a shared
    // instance is safe.
    // ---------------------------------------------------------------

    private static readonly PenStyle s_cursorPen =
        new PenStyle(System.Drawing.Color.Black, 1f, LineDash.Solid);

    private static readonly PenStyle s_connectionPen =
        new PenStyle(System.Drawing.Color.Red, 2f, LineDash.Solid);

    private static readonly PenStyle s_measurePen =
        new PenStyle(System.Drawing.Color.Yellow, 3f, LineDash.Solid);

    private static readonly PenStyle s_labelGuidePen =
        new PenStyle(System.Drawing.Color.Black, 1f, LineDash.Dot);


    private void DisposeDecorations(object s, System.EventArgs e)
    {
        // Does nothing when m_decorations is null. The signature matches an event handler.
        m_decorations?.Dispose();
    }

    // --------------------------------------------------------------
    // Ad-hoc overlay layer. Render-only.
    // --------------------------------------------------------------
    private sealed class LegacyDrawLayer : EVRALIX.Visualization.Layers.MapLayer
    {
        public LegacyDrawLayer(string name) { Name = name; }
        public System.Action Draw { get; set; }

        /// <summary>
        /// The context and viewport are ignored, and a null Draw renders nothing.
        /// </summary>
        public override void Render(
            EVRALIX.Visualization.Rendering.IRenderContext ctx,
            EVRALIX.Visualization.Rendering.IViewport view)
            => Draw?.Invoke();
    }

    // --------------------------------------------------------------
    // Exposes the legend control to the overlay pass.
    // --------------------------------------------------------------
    private sealed class EE_LegendAdapter : EVRALIX.Common.Graphics.Controls.IOverlayLegend
    {
        private readonly frmView2D _form;
        public EE_LegendAdapter(frmView2D form) => _form = form;

        /// <summary>
        /// The form's legend is read on every access, so the adapter follows a replaced or cleared
        /// legend.
        /// </summary>
        private EVRALIX.EE_Legend L => _form.m_legend;

        public bool IsAvailable => L != null;

        public bool Visible
        {
            // With no legend, Visible reports true and the setter does nothing.
            get => L?.Visible ?? true;
            set { if (L != null) L.Visible = value; }
        }

        /// <summary>
        /// With no legend, the size falls back to 1 by 1 rather than zero.
        /// </summary>
        public int Width => L?.Width ?? 1;
        public int Height => L?.Height ?? 1;

        /// <summary>
        /// This member and the ones below dereference L without a null check, so they need
        /// IsAvailable to be true.
        /// </summary>
        public void Refresh() => L.Refresh(_form.m_model, _form.m_layers, _form.GetLegendTimeString(), _form.m_viewer);

        public LegendPanelContent BuildPanelContent() => L.BuildPanelContent();

        public void ReadIniContent(EVRALIX.Common.SystemHelpers.IniFile fi, string section)
        {
            // The legend reads its settings from the given section first, and it is refreshed only
            // when those settings leave it visible. Here the time string comes from
            // timeControl1.ToString().
            L.ReadIniFile(fi, section, "Legend", false);
            if (L.Visible)
                L.Refresh(_form.m_model, _form.m_layers, _form.timeControl1.ToString(), _form.m_viewer);
        }

        public void WriteLegacyCtl(System.IO.StreamWriter fo)
            => EVRALIX.Common.SystemHelpers.IniWriter.WriteControl(fo, "Legend", L);
    }

    /// <summary>
    /// Holds the mutable state of one label drag: the target layer and label, the starting offset
    /// and screen positions, the press event with its hits, and whether movement has begun.
    /// </summary>
    private sealed class LabelDrag
    {
        public EVRALIX.Common.ViewLayers.Layer Layer;
        public EVRALIX.Common.ViewLayers.TextLabel Label;
        public System.Drawing.PointF StartOffset;
        public OpenTK.Mathematics.Vector2d StartScreen;
        public OpenTK.Mathematics.Vector2d AnchorScreen;
        public OpenTK.Mathematics.Vector2d StartCenter;
        public OpenTK.Mathematics.Vector2d CurrentScreen;
        public EVRALIX.Visualization.Input.PointerEvent DownEvent;
        public System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Query.FeatureHit> DownHits;
        public bool Moving;
    }

    // --------------------------------------------------------------
    // Ends external stream driving and releases the clock scope.
    // --------------------------------------------------------------
    private sealed class ExternalDriveScope : System.IDisposable
    {
        private frmView2D m_view;
        private System.IDisposable m_clockScope;
        public ExternalDriveScope(frmView2D view, System.IDisposable clockScope) { m_view = view; m_clockScope = clockScope; }
        public void Dispose()
        {
            // Dispose runs once: the first call clears m_view, and later calls return early.
            if (m_view == null) return;
            var v = m_view; m_view = null;
            // External driving is switched off before the clock scope is released. A null clock
            // scope is skipped.
            v.SetStreamExternallyDriven(false);
            m_clockScope?.Dispose();
            m_clockScope = null;
        }
    }
}
