/*
 * Opens time-series and vertical-profile plot windows for a model layer at chosen cells, and
 * handles two menu items for the log window and image georeferencing. The CanPlot checks guard the
 * public PlotTimeSeriesAt and PlotVerticalProfileAt entry points. Each entry point builds a layer
 * set by passing a ChartFieldBinding for the layer through isValidLayer. It can then run the
 * frmExtractTS dialog to choose cells and times, and it writes the chosen cells to
 * model.ListSelCells before plotting. isValidLayer decides whether a parameter group can be
 * plotted and whether the layer duplicates one already in the set. ConfigureChart and
 * UpdateProfile carry saved layout and profile settings into a plot.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LayoutSection = EVRALIX.Common.Enums.LoadLayoutOptions;
using LayoutOpt = EVRALIX.Common.Enums.LoadLayoutOptions;
using LayerType = EVRALIX.Common.ViewLayers.LayerType;

namespace EVRALIX.EE
{
    public partial class frmMain
    {
        #region Private Methods

        private void ConfigureChart(frmPlotTS tsForm, frmExtractTS extractForm, EFDC.Model model)
        {
            EFDCChart chart = tsForm.EFDC_Chart;

            // A chart that already has a loaded layout keeps most of it. A chart without one
            // copies marker, axis and scale options from the extract dialog's chart, when the
            // dialog has layout options.
            bool hasSettings = chart.IsSettingLoaded;
            // Even with a loaded layout, axes and titles are reset to defaults when the layout's
            // Axis section was not loaded.
            bool isNeedsUpdatingToDefault = hasSettings && chart.LoadLayoutOpts != null && !chart.LoadLayoutOpts[(int)LayoutSection.Axis];
            
            bool keepScale = hasSettings && chart.LoadLayoutOpts[(int)LayoutSection.AxisScale];
            
            if (!hasSettings)
            {
                if (extractForm?.LoadLayoutOpt != null)
                    chart.Set_Properties(extractForm.EEChart, extractForm.LoadLayoutOpt[(int)LayoutOpt.Marker], false,
                        extractForm.LoadLayoutOpt[(int) LayoutOpt.Axis], extractForm.LoadLayoutOpt[(int) LayoutOpt.Scale]);
            }
            // The first flag resets the axes in the same cases where the titles and legend are
            // reset below. keepScale keeps the loaded axis scale only when the layout's AxisScale
            // section was loaded.
            tsForm.UpdateAxis(!hasSettings || isNeedsUpdatingToDefault, false, keepScale);
            if (!hasSettings || isNeedsUpdatingToDefault)
            {
                chart.MainTitle.Text = model.Title;
                chart.SubTitle.Visible = false;
                chart.Legend.Show();
            }

            // The time axis is rescaled with no extract dialog or when the user changed the time
            // range in it. Otherwise the saved time axis stays as it is.
            if (extractForm == null || extractForm.TimeRangeChanged)
                tsForm.RescaleTimeAxis();
        }

        /// <summary>
        /// Returns true only if the binding's parameter group can be plotted and no binding in
        /// Layers already covers the same data. VPTS switches to the vertical-profile rules. A
        /// binding with no parameter or no group is rejected at once.
        /// </summary>
        bool isValidLayer(List<EEChart.ChartFieldBinding> Layers, EEChart.ChartFieldBinding lyr, bool VPTS = false)
        {
            bool ret = false;

            if (lyr.Parameter?.Group is not { } parameterGroup)
                return false;
            
            switch ((Common.Enums.Group)parameterGroup)
            {
                // In the Global group only the parameter with ID 667 is accepted.
                case Common.Enums.Group.Global: ret = (int)lyr.Parameter.ID == 667; break;
                // For a vertical profile the sediment bed needs more than one layer. For a time
                // series it only needs to vary in time.
                case Common.Enums.Group.SedimentBed: ret = VPTS ? lyr.Parameter.Layers > 1 : !lyr.FixedTime; break;
                case Common.Enums.Group.Grid:
                case Common.Enums.Group.Boundary:
                case Common.Enums.Group.Structure:
                case Common.Enums.Group.Waves:
                case Common.Enums.Group.Ice:
                case Common.Enums.Group.Calibration:
                    break;
                default: ret = true; break;
            }
            
            // In profile mode these groups are forced in or out whatever the first switch decided.
            if (VPTS)
            {
                switch ((Common.Enums.Group)parameterGroup)
                {
                    case Common.Enums.Group.LaggrangianTracers:
                    case Common.Enums.Group.Particle:
                    case Common.Enums.Group.Bacteria:
                        ret = true;
                        break;
                }

                if ((Common.Enums.Group)parameterGroup == Common.Enums.Group.User || (int)lyr.Parameter.ID == 1300)
                    ret = false;
            }

            // Duplicate check. An existing binding matches when it is the same layer type or not a
            // StaticOverlayImage, has the same parameter id, and has the same class option. An
            // existing ClassOption of -99 matches any option.
            if (ret)
                foreach (EEChart.ChartFieldBinding fb in Layers)
                    if (fb.Parameter != null)
                    {
                        var LyrCond = fb.LegacyLayerType == lyr.LegacyLayerType || (int)fb.LegacyLayerType != (int) LayerType.StaticOverlayImage;
                        var PrmCond = String.Equals(fb.Request.ParameterId, lyr.Request.ParameterId);
                        var OptCond = fb.Request.ClassOption == lyr.Request.ClassOption || fb.Request.ClassOption == -99;

                        if(LyrCond)
                            if (PrmCond)
                                if (OptCond)
                                {
                                    // In profile mode any match rejects the layer. For time series
                                    // a match rejects it only if the legacy layer option is also
                                    // the same.
                                    if (VPTS)
                                        return false;
                                    if (fb.Request.LegacyLayerOption() == lyr.Request.LegacyLayerOption())
                                        return false;
                                }
                    }
            return ret;
        }

        /// <summary>
        /// Merges InProfiles into OutProfiles. A profile already present, compared with ==, takes
        /// the incoming settings through ApplySetting, and any other profile is appended.
        /// OutProfiles keeps its original order, and new profiles go at the end.
        /// </summary>
        public void UpdateProfile(ref List<ChartProfile> OutProfiles, List<ChartProfile> InProfiles)
        {
            bool isAdded = false;
            foreach (ChartProfile profile in InProfiles)
            {
                isAdded = false;
                foreach (ChartProfile p in OutProfiles)
                {
                    if (profile == p)
                    {
                        p.ApplySetting(profile);
                        isAdded = true;
                        break;
                    }
                }

                if (!isAdded) OutProfiles.Add(profile);
            }
        }

        /// <summary>
        /// Adds the layer's binding to layerSet only when isValidLayer accepts it against the
        /// bindings already there, so a duplicate layer is never added twice.
        /// </summary>
        private void CheckingValidLayer(List<EEChart.ChartFieldBinding> layerSet, EFDC_Layer layer, bool profile)
        {
            var fb = EEChart.ChartFieldBinding.FromLayer(layer);
            if (isValidLayer(layerSet, fb, profile))
            {
                layerSet.Add(fb);
            }
        }

        /// <summary>Whether the layer can be used to seed a vertical profile plot.</summary>
        public bool CanPlotVerticalProfile(EFDC_Layer layer)
        {
            if (layer?.Model == null || layer.Parameter == null) return false;
            // KC is checked as the vertical layer count. Fewer than two layers leaves nothing to
            // profile.
            if (layer.Model.Grid.KC < 2) return false;                                    // 1-layer model: no Z dimension
            if (layer.Aggregation != TimeAggregationOption.None) return false; // base time series, no derived ones
            if (layer is CompositeLayer || layer is CompositeVector) return false;       // derived data
            // An empty set means only the group rules apply and no duplicate can be found.
            return isValidLayer(new(), EEChart.ChartFieldBinding.FromLayer(layer), VPTS: true);
        }

        /// <summary>
        /// Plot the vertical profile of a single layer at given cells.
        /// </summary>
        /// <param name="viewTime">Local time to display (a 2D-view frame); null follows the shared time control.</param>
        public void PlotVerticalProfileAt(EFDC_Layer layer, List<Cell> cells, bool askOptions, System.DateTime? viewTime)
        {
            if (!CanPlotVerticalProfile(layer) || cells == null || cells.Count == 0) return;
            ShowVerticalProfile(layer.Model, cells, layer, askOptions, viewTime);
        }

        /// <summary>Whether the layer can be used to seed a time series plot.</summary>
        public bool CanPlotTimeSeries(EFDC_Layer layer)
        {
            if (layer?.Model == null || layer.Parameter == null) return false;
            if (layer is CompositeLayer || layer is CompositeVector) return false;       // derived data
            return isValidLayer(new(), EEChart.ChartFieldBinding.FromLayer(layer));
        }

        /// <summary>
        /// Plot the time series of a single layer at given cells; with askOptions the extract dialog
        /// (cells, times) comes first, as the menu's Time Series does.
        /// </summary>
        public void PlotTimeSeriesAt(EFDC_Layer layer, List<Cell> cells, bool askOptions)
        {
            if (!CanPlotTimeSeries(layer) || cells == null || cells.Count == 0) return;
            var model = layer.Model;
            // The plot form is created before the dialog because the dialog works on its chart. On
            // cancel that form is closed unused.
            var frmPlot = new frmPlotTS(this, model, m_manager);
            SetEventTS(frmPlot);
            frmPlot.TSPlotType = EVRALIX.EFDC.BoundaryConditions.TimeSeriesPlotType.ExtractResult;
            var layers = new EFDCLayerManager(null);
            CheckingValidLayer(layers, layer);
            // Without the dialog, the plot spans the model's whole run, from the run control start
            // time to its end time.
            double timeStart = model.JsonInputData.RunControl.Timing.StartTime;
            double timeEnd = model.JsonInputData.RunControl.Timing.EndTime;
            if (askOptions)
            {
                var frmExtract = new frmExtractTS(frmPlot, m_manager, model, layers, frmPlot.EFDC_Chart, cells, false);
                this.SetControlCenter(frmExtract);
                if (frmExtract.ShowDialog(this) != DialogResult.OK) { frmPlot.Close(); return; }
                cells = frmExtract.ListCell;
                timeStart = frmExtract.TimeStart;
                timeEnd = frmExtract.TimeEnd;
            }
            // The chosen cells become the model's selection shared with other views.
            model.ListSelCells = cells;
            this.Cursor = Cursors.WaitCursor;
            frmPlot.UpdateSeriesAxis();
            frmPlot.TimeseriesPlot(layers, cells, timeStart, timeEnd, diag);
            this.Cursor = Cursors.Default;
            this.SetControlCenter(frmPlot);
            SetChildForm(frmPlot);
            frmPlot.Show();
            frmPlot.Activate();
        }

        private void ShowVerticalProfile(
                EFDC.Model model, List<Cell> cells, EFDC_Layer layer,
                bool askOptions, System.DateTime? localTime)
        {
            try
            {
                if (model.Parameters.QuantityGroupsVP().Count < 1)
                {
                    DialogService.Show("There is no data to plot!");
                    return;
                }

                // local model time → days, so the first frame is the one that is on screen
                var baseDate = model.JsonInputData.RunControl.Timing.BaseDate;
                // The first frame is the requested local time in days since the base date, or else
                // the time control's current time. For example, a localTime 1.5 days after
                // BaseDate gives TimeStamp 1.5.
                double TimeStamp = localTime.HasValue
                    ? (localTime.Value - baseDate).TotalDays
                    : timeControl1.GetTime(baseDate);
                // The time control's index is saved before the form is created and its events are
                // wired, then restored afterward. The plot then uses the frame that was selected
                // before.
                int saveIndex = timeControl1.Index;

                frmPlotVP VPForm = new frmPlotVP(this, model, m_manager);
                SetEventVP(VPForm, this, EventArgs.Empty); 

                timeControl1.Index = saveIndex;
                EFDCLayerManager Layers;
                List<Cell> listCell;
                bool bLoadLayout = false;

                if (askOptions)
                {
                    // The plot windows take the model's vertical-profile layer set (as the menu's
                    // Vertical Profiles does).
                    Layers = model.VPLayers;
                    if (layer != null) CheckingValidLayer(Layers, layer);
                    frmExtractTS extractForm = new frmExtractTS(VPForm, m_manager, model, Layers, VPForm.EFDC_Chart, cells, true);
                    Utilities.SetControlCenter(this, extractForm);
                    if (extractForm.ShowDialog(this) != DialogResult.OK) { VPForm.Close(); return; }
                    listCell = extractForm.ListCell;
                    // When the dialog loaded a saved layout, the form keeps that layout's layers
                    // and axes. The layer assignment and the plotting steps below are skipped.
                    bLoadLayout = extractForm.isLoadLayout;
                }
                else
                {
                    Layers = new EFDCLayerManager(null);
                    CheckingValidLayer(Layers, layer);
                    listCell = cells;
                }

                this.Cursor = Cursors.WaitCursor;
                model.ListSelCells = listCell;
                VPForm.SelCells = listCell;
                if (!bLoadLayout) VPForm.VPLayers = Layers;

                VPForm.TimeIndex = timeControl1.Index;

                if (!bLoadLayout)
                {
                    VPForm.UpdateSeriesAxis();
                    VPForm.VerticalProfilesPlot(diag, TimeStamp);
                    VPForm.UpdateAxis(true, false, false);
                    VPForm.UpdateSize();
                }
                this.Cursor = Cursors.Default;
                Utilities.SetControlCenter(this, VPForm);
                SetChildForm(VPForm);
                VPForm.Show();
                
                // The local time is applied only after Show, so an explicit 2D-view time overrides
                // the shared time control in the open window.
                if (localTime.HasValue)
                    VPForm.UseLocalTime(localTime.Value);

                VPForm.Activate();
            }
            catch (Exception ex)
            {
                // Any failure while building the plot is logged rather than raised. The finally
                // block resets the wait cursor even on early returns or errors.
                LimitedLogger.Log("Error: " + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void mnuErrorLog_Click(object sender, EventArgs e)
        {
            // Places the log window at the left of the client area, with its bottom topLog pixels
            // above the client bottom. Location is set again after ShowForm so the window appears
            // there once shown.
            frmLogs.Position = new Point(ClientRectangle.Left, ClientRectangle.Height - frmLogs.Height - topLog);
            frmLogs.ShowForm();
            frmLogs.Location = frmLogs.Position;
        }

        private void mnuImageGeoreference_Click(object sender, EventArgs e)
        {
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            // With no active model the georeference dialog starts at zone 0 and coordinates 0,0.
            // Otherwise it takes the model's UTM zone and the atmospheric module's longitude and
            // latitude.
            frmGeoRef Dialogois = model == null ? new frmGeoRef(0, 0.0, 0.0) : new frmGeoRef(model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, model.AtmModule.ControlData.Longitude, model.AtmModule.ControlData.Latitude);
            Utilities.SetControlCenter(this, Dialogois);
            Dialogois.ShowDialog(this);
        }

    }
    #endregion
}
