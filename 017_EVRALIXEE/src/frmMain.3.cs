using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmMain
    {
        #region Private Methods

        /// <summary>
        /// Applies the opening layout to a time-series chart. A chart with saved settings keeps
        /// them, except that its axes go back to defaults when the loaded layout leaves out the
        /// Axis section.
        /// </summary>
        private void ConfigureChart(frmPlotTS tsForm, frmExtractTS extractForm, EFDC.Model model)
        {
            EFDCChart chart = tsForm.EFDC_Chart;

            bool hasSettings = chart.IsSettingLoaded;
            // True only when settings were loaded and the Axis section is not among the loaded
            // layout sections.
            bool isNeedsUpdatingToDefault = hasSettings && chart.LoadLayoutOpts != null && !chart.LoadLayoutOpts[(int)LayoutSection.Axis];
            
            bool keepScale = hasSettings && chart.LoadLayoutOpts[(int)LayoutSection.AxisScale];
            
            if (!hasSettings)
            {
                // The extraction dialog's chart options are copied only to a chart without saved
                // settings, so a loaded layout is never overwritten.
                if (extractForm?.LoadLayoutOpt != null)
                    chart.Set_Properties(extractForm.EEChart, extractForm.LoadLayoutOpt[(int)LayoutOpt.Marker], false,
                        extractForm.LoadLayoutOpt[(int) LayoutOpt.Axis], extractForm.LoadLayoutOpt[(int) LayoutOpt.Scale]);
            }
            // Axes are reset whenever titles are reset below. The scale is kept only when the
            // loaded layout carries it.
            tsForm.UpdateAxis(!hasSettings || isNeedsUpdatingToDefault, false, keepScale);
            if (!hasSettings || isNeedsUpdatingToDefault)
            {
                chart.MainTitle.Text = model.Title;
                chart.SubTitle.Visible = false;
                chart.Legend.Show();
            }

            // With no extraction dialog, or when its time range changed, the time axis is fitted
            // again to the new data.
            if (extractForm == null || extractForm.TimeRangeChanged)
                tsForm.RescaleTimeAxis();
        }

        /// <summary>
        /// Decides whether a layer may join a chart's layer set. It first applies rules by
        /// parameter group, then rejects a layer that duplicates one already in the set. VPTS
        /// selects the stricter vertical-profile rules.
        /// </summary>
        bool isValidLayer(List<EEChart.ChartFieldBinding> Layers, EEChart.ChartFieldBinding lyr, bool VPTS = false)
        {
            bool ret = false;

            // A layer without a parameter or parameter group is never plottable.
            if (lyr.Parameter?.Group is not { } parameterGroup)
                return false;
            
            switch ((Common.Enums.Group)parameterGroup)
            {
                case Common.Enums.Group.Global: ret = (int)lyr.Parameter.ID == 667; break;
                // For vertical profiles a sediment-bed parameter needs more than one bed layer.
                // Otherwise it needs a time-varying layer.
                case Common.Enums.Group.SedimentBed: ret = VPTS ? lyr.Parameter.Layers > 1 : !lyr.FixedTime; break;
                // These groups are never plottable here.
                case Common.Enums.Group.Grid:
                case Common.Enums.Group.Boundary:
                case Common.Enums.Group.Structure:
                case Common.Enums.Group.Waves:
                case Common.Enums.Group.Ice:
                case Common.Enums.Group.Calibration:
                    break;
                default: ret = true; break;
            }
            
            if (VPTS)
            {
                switch ((Common.Enums.Group)parameterGroup)
                {
                    // These groups are accepted for vertical profiles even if the group rules
                    // above rejected them.
                    case Common.Enums.Group.LaggrangianTracers:
                    case Common.Enums.Group.Particle:
                    case Common.Enums.Group.Bacteria:
                        ret = true;
                        break;
                }

                // Runs after the override above, so the User group and parameter 1300 stay
                // excluded from vertical profiles.
                if ((Common.Enums.Group)parameterGroup == Common.Enums.Group.User || (int)lyr.Parameter.ID == 1300)
                    ret = false;
            }

            // Duplicate check. An existing entry blocks the new one when its layer types are
            // compatible, the parameter ids are equal and its class option matches or is -99,
            // which matches any option.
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
                                    // For vertical profiles any such match is a duplicate.
                                    // Otherwise the legacy layer option must match as well.
                                    if (VPTS)
                                        return false;
                                    if (fb.Request.LegacyLayerOption() == lyr.Request.LegacyLayerOption())
                                        return false;
                                }
                    }
            return ret;
        }

        /// <summary>
        /// Returns the profiles that belong to the given model, in their original order, as a new
        /// list. The input list is left unchanged.
        /// </summary>
        public List<ChartProfile> GetProfiles(EFDC.Model model, List<ChartProfile> InProfiles, bool VPSlice = false)
        {
            List<ChartProfile> ret = new();
            foreach (ChartProfile cp in InProfiles)
                if (model.Equals(cp.Binding.Model))
                    ret.Add(cp);
            return ret;
        }

        /// <summary>
        /// Merges InProfiles into OutProfiles in place. An equal profile has its settings applied
        /// to the existing entry, and any other profile is appended. Entries appended earlier in
        /// the loop take part in later comparisons, so equal inputs collapse into one entry.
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

        private void btnLongitudinalProfiles_Click(object sender, EventArgs e)
        {
            try
            {
                EFDC.Model model = (EFDC.Model) m_manager.ActiveModel;
                if (model == null) return;

                List<Cell> selCells = null;
                bool isActiveLV = false;
                // A selection in the active 2D view takes precedence over the model's stored
                // selection.
                if (this.ActiveMdiChild is frmView2D)
                {
                    selCells = (this.ActiveMdiChild as frmView2D).SelectedCells();
                    isActiveLV = selCells != null && selCells.Count > 0;
                }
                else
                    selCells = model.ListSelCells;

                // The time index is restored after the plot form and its events are set up, so any
                // change made while they are built does not carry over.
                int saveIndex = timeControl1.Index;
                frmPlotLP LForm = new frmPlotLP(this, model, m_manager); 
                SetEventLP(LForm, sender, e);

                this.Cursor = Cursors.WaitCursor;
                timeControl1.Index = saveIndex;
                frmLProfile lpForm = new frmLProfile(model, m_manager, timeControl1.Index, LForm, false, selCells);

                lpForm.Drapefile = model.DrapeFile;
                // When the 2D view has a selection, option 3 is used instead of the model's stored
                // option.
                lpForm.LPOpt = isActiveLV ? 3 : model.LPOpt;
                lpForm.Text = "Data Extraction for Longitudinal Profile";
                lpForm.IJin = model.IJin;

                Utilities.SetControlCenter(this, lpForm);

                if (lpForm.ShowDialog(this) == DialogResult.OK)
                {
                    // A confirmed dialog with no profiles is rejected. The unused plot form stays
                    // hidden.
                    if (lpForm.Profiles == null || lpForm.Profiles.Count <= 0)
                    {
                        DialogService.Show("Bad Input Longitudinal Profile Data! Try Again!");
                        return;
                    }

                    if (lpForm.Profiles != null)
                    {
                        // The chosen options are stored on the model, so the next extraction
                        // dialog starts from them.
                        model.LPOpt = lpForm.LPOpt;
                        model.IJin = lpForm.IJin;

                        LForm.EFDC_Chart.Profiles = lpForm.Profiles;

                        LProfiles = lpForm.Profiles;
                        double TimeStamp = timeControl1.GetTime(model.JsonInputData.RunControl.Timing.BaseDate);
                        this.Cursor = Cursors.WaitCursor;
                        // When the dialog loaded a saved layout, plotting and axis setup are left
                        // to that layout.
                        if (!lpForm.isLoadLayout)
                        {
                            LForm.LongitudinalProfiles(model, LForm.EFDC_Chart, lpForm.ListCells, TimeStamp, lpForm.LPOpt, lpForm.IJin);
                            LForm.EFDC_Chart.MainTitle.Text = model.Title;
                            if (!string.IsNullOrEmpty(model.RunTitle))
                                LForm.EFDC_Chart.SubTitle.Text = model.RunTitle;
                            LForm.showLPOpt = false;
                            PlotLProfiles(LForm, e);

                            LForm.EFDC_Chart.SubTitle.Visible = false;
                            // With a major interval above 1, bottom-axis labels are shown without
                            // decimals.
                            if (LForm.EFDC_Chart.BottomAxis.MajorInterval > 1)
                            {
                                LForm.EFDC_Chart.BottomAxis.AutoPrecision = false;
                                LForm.EFDC_Chart.BottomAxis.Format = "F0";
                                LForm.EFDC_Chart.BottomAxis.AutoScale = true;
                                LForm.EFDC_Chart.BottomAxis.AutoMajor = true;
                                LForm.EFDC_Chart.BottomAxis.AutoMinor = true;
                            }

                            LForm.UpdateAxis(true, false, false);
                            LForm.UpdateSize();
                        }
                        LForm.Selcells = lpForm.ListCells;
                        LForm.showLPOpt = false;

                        Utilities.SetControlCenter(this, LForm);
                        SetChildForm(LForm);
                        LForm.Show();

                        LForm.Activate();
                    }
                    else
                        DialogService.Show("Invalid Longitudinal Profile Definition!");
                }
                else LForm.Close();

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex) { LimitedLogger.Log("Error Longitudinal Profile Definition: " + ex.Message); }
            finally { this.Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Adds the layer to the set only if isValidLayer accepts it, so duplicates and unsupported
        /// groups are dropped silently.
        /// </summary>
        private void CheckingValidLayer(List<EEChart.ChartFieldBinding> layerSet, EFDC_Layer layer, bool profile)
        {
            var fb = EEChart.ChartFieldBinding.FromLayer(layer);
            if (isValidLayer(layerSet, fb, profile))
            {
                layerSet.Add(fb);
            }
        }

        private void btnVerticalProfiles_Click(object sender, EventArgs e)
        {
            var model = (EFDC.Model)m_manager.ActiveModel;
            if (model == null) return;

            EFDC_Layer selectedLayer = null;
            List<Cell> cells;
            if (ActiveMdiChild is frmView2D v2d)
            {
                cells = v2d.SelectedCells();
                // The selected layer stays null when the view's layer is not an EFDC_Layer. The
                // dialog then opens with the drafted layers only.
                selectedLayer = v2d.SelectedLayer as EFDC_Layer;
            }
            else
            {
                cells = model.ListSelCells;
            }

            ShowVerticalProfile(model, cells, selectedLayer, askOptions: true, localTime: null);
        }

        /// <summary>Whether the layer can be used to seed a vertical profile plot.</summary>
        public bool CanPlotVerticalProfile(EFDC_Layer layer)
        {
            if (layer?.Model == null || layer.Parameter == null) return false;
            if (layer.Model.Grid.KC < 2) return false;                                    // 1-layer model: no Z dimension
            if (layer.Aggregation != TimeAggregationOption.None) return false; // base time series, no derived ones
            if (layer is CompositeLayer || layer is CompositeVector) return false;       // derived data
            // An empty layer set is passed, so only the group and parameter rules apply and no
            // duplicate check is made.
            return isValidLayer(new(), EEChart.ChartFieldBinding.FromLayer(layer), VPTS: true);
        }

        /// <summary>
        /// Plot the vertical profile of a single layer at given cells.
        /// </summary>
        /// <param name="viewTime">Local time to display (a 2D-view frame); null follows the shared time control.</param>
        public void PlotVerticalProfileAt(EFDC_Layer layer, List<Cell> cells, bool askOptions, System.DateTime? viewTime)
        {
            // Returns without any message when the layer cannot be plotted or no cells are given.
            if (!CanPlotVerticalProfile(layer) || cells == null || cells.Count == 0) return;
            ShowVerticalProfile(layer.Model, cells, layer, askOptions, viewTime);
        }

        private void ShowVerticalProfile(
                EFDC.Model model, List<Cell> cells, EFDC_Layer layer,
                bool askOptions, System.DateTime? localTime)
        {
            try
            {
                // Without any vertical-profile quantity group no form is created.
                if (model.Parameters.QuantityGroupsVP().Count < 1)
                {
                    DialogService.Show("There is no data to plot!");
                    return;
                }

                // local model time → days, so the first frame is the one that is on screen
                var baseDate = model.JsonInputData.RunControl.Timing.BaseDate;
                // For example, a local time 36 hours after the base date gives 1.5.
                double TimeStamp = localTime.HasValue
                    ? (localTime.Value - baseDate).TotalDays
                    : timeControl1.GetTime(baseDate);
                int saveIndex = timeControl1.Index;

                frmPlotVP VPForm = new frmPlotVP(this, model, m_manager);
                SetEventVP(VPForm, this, EventArgs.Empty); 

                timeControl1.Index = saveIndex;
                List<EEChart.ChartFieldBinding> Layers;
                List<Cell> listCell;
                bool bLoadLayout = false;

                if (askOptions)
                {
                    // The layer set is committed with Accept only after the dialog returns OK. A
                    // cancelled dialog never reaches Accept.
                    Layers = m_vpLayers.Draft(model);
                    if (layer != null) CheckingValidLayer(Layers, layer, true);
                    frmExtractTS extractForm = new frmExtractTS(VPForm, m_manager, model, Layers, VPForm.EFDC_Chart, cells, true);
                    Utilities.SetControlCenter(this, extractForm);
                    // On cancel the unshown plot form is closed.
                    if (extractForm.ShowDialog(this) != DialogResult.OK) { VPForm.Close(); return; }
                    listCell = extractForm.ListCell;
                    bLoadLayout = extractForm.isLoadLayout;
                    m_vpLayers.Accept(model, Layers);
                }
                else
                {
                    // This path needs a non-null layer. PlotVerticalProfileAt rejects a null layer
                    // before calling.
                    Layers = new List<EEChart.ChartFieldBinding> { EEChart.ChartFieldBinding.FromLayer(layer) };
                    listCell = cells;
                }

                this.Cursor = Cursors.WaitCursor;
                // The model's stored selection is replaced by the cells actually plotted.
                model.ListSelCells = listCell;
                VPForm.SelCells = listCell;
                // With a loaded layout the form keeps the layers from that layout.
                if (!bLoadLayout) VPForm.VPLayers = Layers;

                VPForm.TimeIndex = timeControl1.Index;

                if (!bLoadLayout)
                {
                    VPForm.UpdateSeriesAxis();
                    VPForm.VerticalProfilesPlot(TimeStamp);
                    VPForm.UpdateAxis(true, false, false);
                    VPForm.UpdateSize();
                }
                this.Cursor = Cursors.Default;
                Utilities.SetControlCenter(this, VPForm);
                SetChildForm(VPForm);
                VPForm.Show();
                
                // The form's time follows the 2D-view frame only when a local time was given.
                // Otherwise it follows the shared time control.
                if (localTime.HasValue)
                    VPForm.UseLocalTime(localTime.Value);

                VPForm.Activate();
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error: " + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void mnuErrorLog_Click(object sender, EventArgs e)
        {
            // Places the log window at the bottom-left of the client area, raised by topLog. For
            // example, a client height of 800, a log height of 200 and a topLog of 50 give y =
            // 550.
            frmLogs.Position = new Point(ClientRectangle.Left, ClientRectangle.Height - frmLogs.Height - topLog);
            frmLogs.ShowForm();
            // The position is applied again after the form is shown.
            frmLogs.Location = frmLogs.Position;
        }

        public void mnuArrangeWindows_Click(object sender, EventArgs e)
        {
            // The usable area is the client height minus the menu, tool and status strips.
            System.Drawing.Rectangle rt = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - menuStrip.Height -
                toolStripContainer1.Height - tspInfo.Height - statusStrip.Height);
            frmWinMan DialogWMan;
            // A List<object> sender supplies the windows to arrange. Fewer than two items means
            // there is nothing to arrange.
            if (sender is List<object>)
            {
                if ((sender as List<object>).Count < 2) return;
                DialogWMan = new frmWinMan(this, rt, (sender as List<object>).ToArray());
            }
            else
            {
                if (this.MdiChildren.Length < 2) return;
                DialogWMan = new frmWinMan(this, rt);
            }
            Utilities.SetControlCenter(this, DialogWMan);
            DialogWMan.ShowDialog(this);
        }

        private void mnuImageGeoreference_Click(object sender, EventArgs e)
        {
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            // Without an active model the dialog opens with zone 0 and coordinates 0, 0.
            frmGeoRef Dialogois = model == null ? new frmGeoRef(0, 0.0, 0.0) : new frmGeoRef(model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, model.AtmModule.ControlData.Longitude, model.AtmModule.ControlData.Latitude);
            Utilities.SetControlCenter(this, Dialogois);
            Dialogois.ShowDialog(this);
        }

        private void mnuColorRampEditor_Click(object sender, EventArgs e)
        {
            var frmCen = new Common.Graphics.Settings.frmColorEdit();
            Utilities.SetControlCenter(this, frmCen);
            frmCen.ShowDialog(this);
        }

        private void mnu2DV_Click(object sender, EventArgs e)
        {
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            if (model == null) return;

            List<Cell> selCells = null;
            bool isActiveLV = false;
            if (this.ActiveMdiChild is frmView2D)
            {
                selCells = (this.ActiveMdiChild as frmView2D).SelectedCells();
                isActiveLV = selCells != null && selCells.Count > 0;
            }
            else
                selCells = model.ListSelCells;

            int saveIndex = timeControl1.Index;
            frmPlot2DVView VForm = new frmPlot2DVView(this, model, Manager);
            SetEvent2DV(VForm, sender, e);
            
            frmLProfile LPForm = new frmLProfile(model, m_manager, timeControl1.Index, VForm, true, selCells);
            LPForm.Text = "Data Extraction for 2DV View";
            LPForm.Drapefile = model.DrapeFile;
            LPForm.LPOpt = isActiveLV ? 3 : model.LPOpt;
            LPForm.IJin = model.IJin;
            Utilities.SetControlCenter(this, LPForm);

            if (LPForm.ShowDialog(this) == DialogResult.OK)
            {
                if ((LPForm.Profiles.Count <= 0) ||
                    ((LPForm.Profiles.Count > 0) && (LPForm.Profiles[0].CellProfiles.Count <= 0)))
                {
                    // The rejected profiles are still stored in VSProfiles before the message.
                    VSProfiles = LPForm.Profiles;
                    DialogService.Show("Bad Profile Definition! Try Again!");
                    return;
                }

                if (LPForm.Profiles != null && LPForm.Profiles.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    model.LPOpt = LPForm.LPOpt;
                    model.IJin = LPForm.IJin;
                    // The stored selection is replaced even when it came from the active 2D view.
                    model.ListSelCells = selCells;

                    VForm.EFDC_Chart.IJin = LPForm.IJin;
                    VForm.EFDC_Chart.LPOpt = LPForm.LPOpt;
                    VForm.EFDC_Chart.DrapeFile = LPForm.Drapefile;
                    foreach (var profile in LPForm.Profiles)
                        profile.Redraw += VForm.EFDC_Chart.ReDraw;
                    VForm.EFDC_Chart.Profiles = LPForm.Profiles;

                    VSProfiles = LPForm.Profiles;


                    if (VForm.EFDC_Chart.Profiles.Count > 0)
                    {
                        VForm.HDRYView = (float)model.HydroModule.ControlData.WettingDrying.DryDepth;
                        VForm.showLPOpt = false;
                        if (LPForm.isLoadLayout)
                        {
                            // While isLoading is set, a second load returns here. isLoading is
                            // raised only around SetTime, so anything SetTime triggers can detect
                            // it.
                            if (isLoading != false) return;
                            if (timeControl1.UseGlobal)
                            {
                                isLoading = true;
                                timeControl1.SetTime(timeControl1.Value);
                                isLoading = false;
                            }
                            // With a loaded layout the time is applied without forcing. A fresh
                            // plot below forces it.
                            VForm.UpdateTime(timeControl1.UseGlobal, timeControl1.Value, isForce: false);
                        }
                        else
                        {
                            Plot2DVView(VForm, e);
                            this.Cursor = Cursors.WaitCursor;
                            VForm.EFDC_Chart.SubTitle.Visible = false;
                            VForm.UpdateTime(timeControl1.UseGlobal, timeControl1.Value, isForce: true);
                            
                            VForm.EFDC_Chart.MainTitle.Text = model.Title;
                            VForm.EFDC_Chart.SubTitle.Text = model.RunTitle;

                            if (VForm.EFDC_Chart.BottomAxis.MajorInterval > 1)
                            {
                                VForm.EFDC_Chart.BottomAxis.AutoPrecision = false;
                                VForm.EFDC_Chart.BottomAxis.Format = "F0";
                                VForm.EFDC_Chart.BottomAxis.AutoScale = false;
                            }

                            VForm.UpdateAxis_Profiles(true, false);
                        }

                        // A chart without saved settings takes the general 2DV chart defaults.
                        if (!VForm.EFDC_Chart.IsSettingLoaded)
                        {
                            VForm.EFDC_Chart.Set_Properties(TS_General.Chart2DV,
                                false, false, false);
                        }
                        Utilities.SetControlCenter(this, VForm);
                        SetChildForm(VForm);
                        VForm.Show();
                        VForm.Activate();
                        VForm.ListCells = LPForm.ListCells;
                    }
                    else
                        DialogService.Show("Invalid Profile definition!");

                    this.Cursor = Cursors.Default;
                }
            }
            else
                VForm.Close();
        }

        /// <summary>
        /// Reopens the extraction dialog for an existing 2DV form given as sender, starting from
        /// its current cells and the model's stored options.
        /// </summary>
        private void Properties2DV(object sender, EventArgs e)
        {
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            if (model == null) return;

            int saveIndex = timeControl1.Index;
            if (!(sender is frmPlot2DVView)) return;
            frmPlot2DVView VForm = sender as frmPlot2DVView;
            EFDCChart chart = VForm.EFDC_Chart;
            timeControl1.Index = saveIndex;

            VForm.Text = VForm.ToString();
            frmLProfile LPForm = new frmLProfile(model, m_manager, timeControl1.Index, VForm, true, VForm.ListCells);
            LPForm.Text = "Data Extraction for 2DV View";
            LPForm.Drapefile = model.DrapeFile;
            LPForm.LPOpt = model.LPOpt;
            LPForm.IJin = model.IJin;
            Utilities.SetControlCenter(this, LPForm);

            if (LPForm.ShowDialog(this) == DialogResult.OK)
            {
                if ((LPForm.Profiles.Count <= 0) ||
                    ((LPForm.Profiles.Count > 0) && (LPForm.Profiles[0].CellProfiles.Count <= 0)))
                {
                    VSProfiles = LPForm.Profiles;
                    DialogService.Show("Bad Profile Definition! Try Again!");
                    return;
                }

                if (LPForm.Profiles != null && LPForm.Profiles.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;

                    model.LPOpt = LPForm.LPOpt;
                    model.IJin = LPForm.IJin;

                    VForm.EFDC_Chart.IJin = LPForm.IJin;
                    VForm.EFDC_Chart.LPOpt = LPForm.LPOpt;
                    VForm.EFDC_Chart.DrapeFile = LPForm.Drapefile;
                    VForm.EFDC_Chart.Profiles = LPForm.Profiles;                    
                    VSProfiles = LPForm.Profiles;
                    
                    if (VForm.EFDC_Chart.Profiles.Count > 0)
                    {
                        Plot2DVView(VForm, e);

                        this.Cursor = Cursors.WaitCursor;
                        // The time update is forced only when the dialog changed the profile.
                        VForm.UpdateTime(timeControl1.UseGlobal, timeControl1.Value, LPForm.IsChangedProfile);
                        if (LPForm.IsChangedProfile && !VForm.EFDC_Chart.IsSettingLoaded)
                        {
                            VForm.UpdateAxis_Profiles(true, false);
                        }

                        // The form is registered as a child only when it is not yet visible, so an
                        // open form is not registered twice.
                        if (!VForm.Visible)
                            SetChildForm(VForm);
                        VForm.Show();
                        VForm.ListCells = LPForm.ListCells;
                    }
                    else
                        DialogService.Show("Invalid Profile definition!");

                    this.Cursor = Cursors.Default;
                }
            }
        }

        public void Plot2DVView(object sender, EventArgs e)
        {
            if (!(sender is frmPlotTS) && !(sender is frmChartViewSetting)) return;
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            frmPlot2DVView VForm = sender as frmPlot2DVView;
            // The profile dialog opens only when showLPOpt is set. The flag is cleared at once, so
            // one request shows it only once.
            if (VForm.showLPOpt)
            {
                frmLProfile LPForm = new frmLProfile(model, m_manager, timeControl1.Index, VForm, true, VForm.ListCells);
                LPForm.Text = "Data Extraction for 2DV View";
                this.Cursor = Cursors.WaitCursor;
                // iProfile counts from 1 and SelPrf from 0, so profile 1 selects index 0.
                LPForm.SelPrf = VForm.EFDC_Chart.iProfile - 1;
                LPForm.setSelectedProfile();
                VForm.showLPOpt = false;

                VForm.HDRYView = (float)model.HydroModule.ControlData.WettingDrying.DryDepth;
                Utilities.SetControlCenter(this, LPForm);
                if (LPForm.ShowDialog(this) == DialogResult.OK
                    && LPForm.Profiles != null && LPForm.Profiles.Count >= 0)
                {
                    VForm.IsChangedProfile = LPForm.IsChangedProfile;

                    model.IJin = LPForm.IJin;
                    VForm.EFDC_Chart.IJin = LPForm.IJin;
                    VForm.EFDC_Chart.LPOpt = LPForm.LPOpt;
                    VForm.EFDC_Chart.DrapeFile = LPForm.Drapefile;

                    VForm.EFDC_Chart.Profiles = LPForm.Profiles;
                    // Colour bars that no profile in the new set uses are removed.
                    VForm.EFDC_Chart.RemoveUnusedColorBars();
                    VSProfiles = LPForm.Profiles;
                    VForm.ListCells = LPForm.ListCells;

                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Edits the profiles of a 2DV chart, given either as the chart itself or through its
        /// settings form.
        /// </summary>
        public void ChangeParams2DV(object sender, EventArgs e)
        {
            EFDCChart chart = null;
            if (sender is frmChartViewSetting)
                chart = (sender as frmChartViewSetting).EFDCChart; 
            else if (sender is EFDCChart)
                chart = sender as EFDCChart;

            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            frmLProfile LPForm = new frmLProfile(model, m_manager, timeControl1.Index, chart, true);
            LPForm.Text = "Data Extraction for 2DV View";
            this.Cursor = Cursors.WaitCursor;
            LPForm.SelPrf = chart.iProfile - 1;
            LPForm.setSelectedProfile();
            LPForm.LPOpt = model.LPOpt;
            LPForm.IJin = model.IJin;
            Utilities.SetControlCenter(this, LPForm);
            if (LPForm.ShowDialog(this) == DialogResult.OK && LPForm.Profiles != null && LPForm.Profiles.Count > 0)
            {
                model.LPOpt = LPForm.LPOpt;
                model.IJin = LPForm.IJin;

                chart.Profiles = LPForm.Profiles;
                chart.RemoveUnusedColorBars();
                chart.IJin = LPForm.IJin;
                chart.LPOpt = LPForm.LPOpt;
                chart.DrapeFile = LPForm.Drapefile;
            }
            // The chart is repainted whether or not the dialog was confirmed.
            chart.Invalidate();

            this.Cursor = Cursors.Default;
        }
    }
    #endregion
}
