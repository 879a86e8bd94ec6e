/*
 * Handles the 2D view's time navigation, the enabling of editing and statistics controls, polyline
 * editing on overlay layers, toolbar check state, and the on-screen legend and scale-bar
 * decorations. ControlsIC() is the central refresh: it updates button states and, when the
 * selected layer runs on its own clock, builds that layer's time array, hands it to the time
 * control, and rebinds the layer's data at the chosen time. Cell editing is enabled only when the
 * time control sits on the initial-condition time, as measured by IsAtInitialConditionTime. The
 * decoration host is created on first use of Decorations and released when the form is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Interfaces;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        /// <summary>
        /// Asks for a target date, showing the valid range both as Julian days and as calendar
        /// dates, and prefills the box with the time control's current text.
        /// </summary>
        private void ShowTimeInputDialog(double startJulian, double endJulian, DateTime startDate, DateTime endDate)
        {
            InputBoxResult inputResult = EVRALIX.Common.SystemHelpers.InputBox.Show(
              $"Enter a valid date using either Julian or a Calendar format:\r\n" +
              $"Julian days: {startJulian:F4} to {endJulian:F4}.\r\n" +
              $"Calendar dates: {startDate:yyyy-MM-dd HH:mm} to {endDate:yyyy-MM-dd HH:mm}.\r\n" +
              "Military formats are supported.",
              "Go to Date", timeControl1.ToString());

            if (inputResult.ReturnCode == DialogResult.OK)
            {
                // The text is parsed against the model's base date and the time array's display
                // format, or an empty format when there is no time array.
                DateTime reqDate = EVRALIX.Common.SystemHelpers.DateTimeHelpers.GetDateTime(inputResult.Text, this.m_model.JsonInputData.RunControl.Timing.BaseDate, this.timeControl1.TimeArray?.Format ?? "");

   
                // With global time and at least one subscriber, the request goes out through
                // GotoTimeClicked, with the date passed as the sender. Otherwise only this view's
                // time is set.
                if (timeControl1.UseGlobal && GotoTimeClicked != null)
                {
                    this.GotoTimeClicked.Invoke(reqDate, EventArgs.Empty);
                }
                else
                {
                    SetTime(reqDate);
                }
            }
        }


        public override string ToString()
        {
            return m_Name;
        }

        private void Update4OverlayLayer(object? target = null)
        {
            // When no target is given, the layer selected in the layer control is used.
            object o = target ?? layerControl1.SelectedLayer;
            bool isEditable = false;
            if (o is OverlayLayer)
            {
                // Editable polyline tools apply to any selected overlay layer that
                // IsPolylineEditTarget accepts.
                OverlayLayer overlayLayer = o as OverlayLayer;
                if (IsPolylineEditTarget(overlayLayer))
                {
                    isEditable = true;
                    // Only the overlay's first object is taken up, and only if it is a Polyline3D.
                    // Its line type follows the layer's IsSmooth flag.
                    if (overlayLayer.Objects != null && overlayLayer.Objects.Count > 0 && overlayLayer.Objects[0] is Polyline3D)
                    {
                        m_poly = overlayLayer.Objects[0] as Polyline3D;
                        m_poly.Type = overlayLayer.IsSmooth ? PolylineType.Smooth : PolylineType.Linear;
                        m_poly.IsEditable = true;
                        // Drawing a new line is not taken over: the line just ended selects its new
                        // overlay, and the next click starts another line.
                        m_startdraw = m_active_mode != MouseMode.DrawPolyline && m_active_mode != MouseMode.DrawPolyspline;
                        m_view_changed = true;
                    }
                }

            }
            // When nothing editable was found, any polyline kept from an earlier selection stops
            // being editable, so its handles are no longer active.
            if (!isEditable && m_poly != null)
                m_poly.IsEditable = isEditable;
        }

        /// <summary>
        /// Clears the check marks of the toolbar buttons and of the cell-edit, select
        /// and polyline drop-down items.
        /// </summary>
        public void ResetToolbars2DH()
        {
            ResetToolStripCheck(this.tspView2D);
            ResetToolStripDropDownButtonCheck(btn2DHCellEdit);
            ResetToolStripDropDownButtonCheck(this.btn2DHSelect);
            ResetToolStripDropDownButtonCheck(this.btn2DHPolyTool);
        }

        public void ControlsIC(object lyr, int selection = 0)
        {
            // The statistics buttons change only for EFDC layers that have a parameter. For any
            // other layer they keep their previous state.
            if (lyr != null && lyr is EFDC_Layer)
            {
                EFDC_Layer g = (EFDC_Layer)lyr;
                if (g.Parameter != null)
                {
                    // Volume statistics apply only to water-level parameters. General statistics
                    // apply only to surface, LPT and 2D vector layers.
                    btnGeneralStatisticsVolume.Enabled = g.Parameter.Group == EVRALIX.Common.Enums.Group.WaterLevel;
                    btnGeneralStatistics.Enabled = g is EE_Surface || g is LPTLayer || g is EE_Vector2D;
                    btn2DHGeneralStatistics.Enabled = btnGeneralStatisticsVolume.Enabled || btnGeneralStatistics.Enabled;
                }
            }

            bool isedit = false;
            bool iscopy = false;
            // Cell edit and copy are offered only at the initial-condition time and only with
            // International units shown. Otherwise every edit button below is disabled.
            if (IsAtInitialConditionTime && this.m_unit == UnitSystem.International)
            {
                EE_Surface g = EditingLayer as EE_Surface;
                if (g != null && g.Parameter != null)
                {
                    // The second argument tells apart the copy check from the plain edit check.
                    // The other edit operations share the edit result.
                    isedit = EE_EditCell.IsEditable(g, false);
                    iscopy = EE_EditCell.IsEditable(g, true);
                }
            }
            btn2DHCopyCell.Enabled = iscopy;
            btn2DHEditCell.Enabled = isedit;
            btn2DHModifySelectedCells.Enabled = isedit;
            btn2DHSmoothData.Enabled = isedit;
            btn2DHDeleteSelectedValues.Enabled = isedit;
            btn2DHFillMissingValues.Enabled = isedit;
            btn2DHInterpData.Enabled = isedit;
            btn2DHSetIJSlopes.Enabled = isedit;

            // With editing unavailable, the edit and copy modes are unchecked and the drop-down's
            // icon reverts to the cell-info image.
            if (!isedit)
            {
                this.btn2DHCopyCell.Checked = false;
                this.btn2DHEditCell.Checked = false;
                this.btn2DHCellEdit.Image = this.btn2DHCellInfo.Image;
            }
        }

        /// <summary>
        /// The model's initial-condition time (RunControl.DateBegin).
        /// </summary>
        public DateTime InitialConditionTime => m_model.JsonInputData.RunControl.Timing.DateBegin;

        /// <summary>True when the time control currently sits on the initial-condition time.</summary>
        public bool IsAtInitialConditionTime
        {
            get
            {
                if (m_model == null) return false;
                // A time control with no times counts as being at the initial condition, so layers
                // without time steps stay editable.
                if (timeControl1.Times == null || timeControl1.Times.Length == 0) return true;
                // The gap is measured in minutes and compared with the manager's time-array
                // tolerance, or with 1.0 when there is no manager or time array.
                double tol = (m_manager != null && m_manager.TimeArray != null) ? m_manager.TimeArray.Tolerance : 1.0;
                return Math.Abs(timeControl1.Value.Subtract(InitialConditionTime).TotalMinutes) <= tol;
            }
        }

        /// <summary>
        /// Moves the time control onto the initial-condition time and passes that time
        /// on to the main form.
        /// </summary>
        bool GoToInitialConditionTime()
        {
            timeControl1.SetTime(InitialConditionTime);
            frmMain? mainForm = this.m_parent as frmMain;
            if (mainForm != null)
                mainForm.SetTime(timeControl1.Value);
            // The result shows whether the time control actually landed within tolerance of the
            // initial-condition time after the move.
            return IsAtInitialConditionTime;
        }

        public void ControlsIC()
        {
            // Returns at once during animation, so no rebinding happens on every frame.
            if (m_viewSettings.IsAnimate) return;

            ControlsIC(layerControl1.SelectedLayer, m_selection.Objects.Count);
            this.m_GridEditing = layerControl1.EditingLayer is GridLayer;

            if (!(layerControl1.SelectedLayer is EFDC_Layer))
                return;

            EFDC_Layer selectedLayer = (EFDC_Layer)layerControl1.SelectedLayer;
            if (selectedLayer == null)
                return;

            // The selected layer shares the time control's current time array before any
            // rebinding.
            selectedLayer.TimeArray = timeControl1.TimeArray;

            // Layer-specific times are used only when global time is off and the layer is visible,
            // follows time rather than a fixed time, and is one of the listed time-varying kinds.
            if (!timeControl1.UseGlobal && selectedLayer.IsVisible && !selectedLayer.FixedTime &&
               (selectedLayer is LPTLayer || selectedLayer is EE_Surface || selectedLayer is EE_Vector2D || selectedLayer is CompositeLayer
                || selectedLayer is EVRALIX.EFDC.ViewLayers.PropWashMeshLayer
                || selectedLayer is EVRALIX.EFDC.ViewLayers.ShipTrackLayer
                || selectedLayer is EVRALIX.EFDC.TrackLayer<EVRALIX.EFDC.CycloneTrack>))
            {
                // The in-progress flag stays raised while the time array is replaced and the data
                // rebound.
                m_IsInProgress = true;

                selectedLayer.TimeIdx = timeControl1.Index;

                // SetTimeArray installs a different array, so the Julian/calendar display choice
                // is saved here and restored afterwards, keeping the user's format.
                bool save_timearray_julian = timeControl1.TimeArray.IsJulian;

                // Prop-wash and ship-track layers first load their own times, which are then
                // wrapped in a TimeArray built on the model's base date and start time.
                if (selectedLayer is EVRALIX.EFDC.ViewLayers.PropWashMeshLayer || selectedLayer is EVRALIX.EFDC.ViewLayers.ShipTrackLayer)
                {
                    TimeArray ta = null;
                    if (selectedLayer is EVRALIX.EFDC.ViewLayers.PropWashMeshLayer)
                    {
                        ((EVRALIX.EFDC.ViewLayers.PropWashMeshLayer)selectedLayer).GetTimes(selectedLayer.ClassOption, true);
                        ta = new TimeArray(m_parent, selectedLayer.Times, m_model.JsonInputData.RunControl.Timing.BaseDate, m_model.JsonInputData.RunControl.Timing.StartTime, timeControl1.TimeArray.IsJulian);
                    }
                    else if (selectedLayer is EVRALIX.EFDC.ViewLayers.ShipTrackLayer)
                    {
                        ((EVRALIX.EFDC.ViewLayers.ShipTrackLayer)selectedLayer).GetTimes(selectedLayer.ClassOption, true);
                    }
                    ta = new TimeArray(m_parent, selectedLayer.Times, m_model.JsonInputData.RunControl.Timing.BaseDate, m_model.JsonInputData.RunControl.Timing.StartTime, timeControl1.TimeArray.IsJulian);
                    timeControl1.SetTimeArray(m_manager, ta, selectedLayer.TimeIdx);
                }
                else
                {
                    // Other layers get the time array matching their parameter ID and class
                    // option.
                    timeControl1.SetTimeArray(m_manager, GetTimeArray(selectedLayer.Parameter.ID, selectedLayer.ClassOption), selectedLayer.TimeIdx);
                }

                timeControl1.TimeArray.IsJulian = save_timearray_julian;

                // The current time is converted to days since the base date. For example, 2 days
                // and 12 hours after the base date gives 2.5.
                double ttime = timeControl1.Value.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;

                // Composite layers load comparison models at that time. Every other layer binds
                // its data directly.
                if (selectedLayer is CompositeLayer)
                {
                    GetCompareModels((CompositeLayer)selectedLayer as CompositeLayer, ttime);
                }
                else if (selectedLayer is CompositeVector)
                {
                    GetCompareModels((CompositeVector)selectedLayer as CompositeVector, ttime);
                }
                else if (selectedLayer != null)
                {
                    BindLayerData(selectedLayer, ttime, false, false);
                }

                m_IsInProgress = false;
            }
            else if (!selectedLayer.IsVisible)
            {
                m_selection.Clear(false);
                lblCellInfo.Visible = false;
                SetTimeControlByLayerTimes();
            }

            m_editing_mode = this.IsCellEditingMode();
            // The copy-cell panel is hidden unless cell editing is active or the mouse is in
            // copy-paste mode.
            if (!m_editing_mode && m_active_mode != MouseMode.CellCopyPaste) plCopyCell.Visible = false;
        }
        void ResetToolStripCheck(ToolStrip control)
        {
            foreach(var ctrl in control.Items)
            {
                if( ctrl is ToolStripButton)
                {
                    ToolStripButton btn = (ToolStripButton)ctrl; 
                    // Only buttons whose Tag converts to a positive integer are unchecked. A null
                    // Tag converts to 0, so that button keeps its state.
                    if (Convert.ToInt32(btn.Tag) > 0) btn.Checked = false;
                }
            }
        }

        void ChangeMenuState(object sender, ref MouseMode mode)
        {
            int m = 0;
            if (sender is ToolStripMenuItem)
            {
                // The menu item's Tag holds the mouse-mode number. For any other sender, mode is
                // left unchanged.
                m = Convert.ToInt16(((ToolStripMenuItem)sender).Tag);
                mode = (MouseMode)m;
            }
        }

      

        bool EnableDrawing()
        {
            OverlayLayer lyr = layerControl1.SelectedLayer as OverlayLayer;
            // Drawing is allowed when no overlay layer is selected, or when the selected overlay
            // is both visible and editable.
            return lyr == null || (((OverlayLayer)lyr).IsVisible && ((OverlayLayer)lyr).IsEditable);
        }

        private EVRALIX.Common.Graphics.Controls.OverlayDecorationHost Decorations
        {
            get
            {
                // The host is created on first access, and the form's Disposed event releases it.
                // UpdateScaleBar, IsScaleBarVisible and ResetScaleBarSize do nothing before then,
                // while the font methods create it.
                if (m_decorations == null)
                {
                    m_decorations = new EVRALIX.Common.Graphics.Controls.OverlayDecorationHost(
                        glControl1, m_viewer,
                        new EVRALIX.Common.Graphics.Controls.OverlayDecorationSeams
                        {
                            DialogOwner = this,
                            Legend = new EE_LegendAdapter(this),
                            OpenLegendMenu = () => EditSetting(),
                            DefaultLegendPlacement = DefaultLegendPlacement,
                            RenderCompass = key => EVRALIX.Controls.NorthArrowCompass.Render(key),
                            ScaleBarInitiallyVisible = false,
                            ScaleBarRowName = "Scale Bar",
                        });
                    this.Disposed += (_, __) =>
                    {
                        m_decorations?.Dispose();
                        m_decorations = null;
                    };
                }
                return m_decorations;
            }
        }

        private EVRALIX.Visualization.Overlays.OverlayPlacement DefaultLegendPlacement()
        {
            // Viewport and legend sizes are floored at 1, so clamping and placement never see zero
            // or negative sizes.
            int viewportWidth = Math.Max(glControl1.ClientSize.Width, 1);
            int viewportHeight = Math.Max(glControl1.ClientSize.Height, 1);
            var viewportSize = new OpenTK.Mathematics.Vector2d(Math.Max(m_legend?.Width ?? 1, 1), Math.Max(m_legend?.Height ?? 1, 1));

            double defaultX = 10;
            double windowsY = 10;
            try
            {
                // Places the legend just below the layer control, 10 pixels lower, after
                // converting from the layer control's parent into GL-control coordinates. If that
                // conversion throws, (10, 10) is used instead.
                Point legacyDefault = glControl1.PointToClient(layerControl1.Parent.PointToScreen(new Point(layerControl1.Left, layerControl1.Bottom + 10)));
                defaultX = legacyDefault.X;
                windowsY = legacyDefault.Y;
            }
            catch
            {
                // keep replacement default if the legacy form geometry is unavailable
            }

            // The corner is clamped so the legend stays inside the viewport. For an 800x600
            // viewport and a 200x150 legend, X=900 becomes 600 and Y=-5 becomes 0. A legend larger
            // than the viewport is pinned to 0.
            double defaultY = Math.Min(Math.Max(windowsY, 0), Math.Max(viewportHeight - viewportSize.Y, 0));
            defaultX = Math.Min(Math.Max(defaultX, 0), Math.Max(viewportWidth - viewportSize.X, 0));
            return EVRALIX.Visualization.Overlays.OverlayPlacement.FromRect(viewportWidth, viewportHeight,
                new OpenTK.Mathematics.Vector2d(defaultX, defaultY), viewportSize);
        }

        private void UpdateScaleBar()
        {
            m_decorations?.UpdateScaleBar();
        }

        private bool IsScaleBarVisible
        {
            get { return m_decorations?.IsScaleBarVisible ?? false; }
        }

        private void ResetScaleBarSize()
        {
            m_decorations?.ResetScaleBarSize();
        }

        public void IncreaseScaleBarFont()
        {
            Decorations.IncreaseScaleBarFont();
        }

        public void DecreaseScaleBarFont()
        {
            Decorations.DecreaseScaleBarFont();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components before the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
