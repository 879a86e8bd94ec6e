/*
 * Opens and refreshes the profile plot windows of the main MDI form: longitudinal profiles,
 * vertical profiles and 2DV views. Each entry handler reads the active model and takes the
 * selected cells from the active 2D view, or from the model's stored list when another window is
 * active. It then creates the plot window first, because the extraction wizard receives it, and
 * shows the wizard as a modal dialog. On OK the wizard's profiles, layer lists, LPOpt and IJin are
 * copied into the model, the plot's chart and the shared LProfiles or VSProfiles fields, and the
 * window is docked as a child; on cancel the unshown window is closed. The methods with
 * sender/EventArgs signatures that take a plot window or chart as sender can reopen the wizard or
 * a property dialog for an existing window.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Properties;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Controls;
using static EVRALIX.Controls.TimeControl;
using OpenTK.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Parameters = EVRALIX.Common.Enums.Parameters;


namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region "Public Functions"           
         
        /// <summary>
        /// Builds a longitudinal profile plot. Any exception is caught and only written to the
        /// console, so nothing is shown to the user when a step fails.
        /// </summary>
        private void btnLongitudinalProfiles_Click(object sender, EventArgs e)
        {
            try
            {
                // Preselects cells in the wizard; stays null only if neither source below supplies
                // a list.
                List<Cell> selCells = null;

              
                Model model = m_manager.ActiveModel as Model;

                if (model == null)
                    return;

                // A selection in the active 2D view takes priority over the cells stored in the
                // model.
                if (ActiveMdiChild is frmView2D)
                    selCells = (ActiveMdiChild as frmView2D).SelectedCells();
                else
                    selCells = model.ListSelCells;
               
                // The time index is saved before the plot window is created and its events are
                // wired, and restored afterwards, so whatever those steps do to it is undone and
                // the wizard opens at the same time step.
                int index = timeControl1.Index;
            
                frmPlotLP frmPlot = new frmPlotLP(this, model, m_manager);
                SetEventLP(frmPlot,sender,e);

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                timeControl1.Index = index;

                frmPlot.Text = "Longitudinal Profile";
                // The flag passed as false here is passed as true by the 2DV handlers that use the
                // same wizard class.
                frmLProfile frmWiz = new frmLProfile(model, m_manager, model.LPLayers, timeControl1.Index, frmPlot, false, selCells);
                
                frmWiz.Drapefile = model.DrapeFile;
                frmWiz.LPOpt = model.LPOpt;
                frmWiz.Text = "Data Extraction for Longitudinal Profile";
                frmWiz.IJin = model.IJin;

                Utilities.SetControlCenter(this, frmWiz);

                if (frmWiz.ShowDialog(this) == DialogResult.OK)
                {
                    //  Display the plot
                    if (frmWiz.Profiles ==null  || frmWiz.Profiles.Count <= 0)
                    {
                        DialogService.Show("Bad Input Longitudinal Profile Data! Try Again!");
                        return;
                    }

                  
                    // Call the plot function
                    if (frmWiz.Profiles != null)
                    {
                        // Writing the options back to the model means the next wizard opens with
                        // them, since the wizard is seeded from model.LPOpt and model.IJin above.
                        model.LPOpt = frmWiz.LPOpt;
                        model.IJin = frmWiz.IJin;

                        frmPlot.EFDC_Chart.Profiles = frmWiz.Profiles;
                        // Kept in the form field so PlotLProfiles can rebuild the chart's profiles
                        // from it through GetProfiles.
                        LProfiles = frmWiz.Profiles;

                        model.LPLayers = frmWiz.Layers;

                        // Converts the current time control position to a model time relative to
                        // model.Timing.DateBase.
                        double Time = timeControl1.GetTime(model.Timing.DateBase);
                        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
              
                        // When the wizard loaded a layout, drawing, titling and axis setup are
                        // skipped; the window is still placed and shown below.
                        if (!frmWiz.isLoadLayout)
                        {
                            frmPlot.LongitudinalProfiles(model, frmPlot.EFDC_Chart, frmWiz.ListCells, Time, frmWiz.LPOpt, frmWiz.IJin ,  null);
                          
                            frmPlot.EFDC_Chart.MainTitle.Text = model.Title;
                            if (!string.IsNullOrEmpty(model.RunTitle))
                                frmPlot.EFDC_Chart.SubTitle.Text = model.RunTitle;

                            // Clearing showLPOpt before PlotLProfiles makes that call skip its
                            // wizard, so it only sets and resets the cursor here.
                            frmPlot.showLPOpt = false;
                            PlotLProfiles(frmPlot, e);
                            frmPlot.EFDC_Chart.SubTitle.Visible = false;

                            // With a major interval above 1, bottom axis labels switch to whole
                            // numbers: "F0" renders 12.34 as 12. Scaling and tick spacing stay
                            // automatic.
                            if (frmPlot.EFDC_Chart.BottomAxis.MajorInterval > 1)
                            {
                                frmPlot.EFDC_Chart.BottomAxis.AutoPrecision = false;
                                frmPlot.EFDC_Chart.BottomAxis.Format = "F0";
                                frmPlot.EFDC_Chart.BottomAxis.AutoScale = true;
                                frmPlot.EFDC_Chart.BottomAxis.AutoMajor = true;
                                frmPlot.EFDC_Chart.BottomAxis.AutoMinor = true;                              
                            }
                              // The axis is updated before the size so the resize works from the
                              // new axis settings.
                              frmPlot.UpdateAxis(true,false, false);
                              frmPlot.UpdateSize();
                        }

                        // Assigned in both branches, so a layout-loaded plot also knows its cells.
                        frmPlot.Selcells = frmWiz.ListCells;
                        frmPlot.showLPOpt = false;
                        Utilities.SetControlCenter(this, frmPlot);

                        // Place the form on the main form
                        SetChildForm(frmPlot);

                        frmPlot.Show();
                        frmPlot.Activate();
                    }
                    else DialogService.Show("Invalid Longitudinal Profile Definition!");
                }
                else frmPlot.Close();

                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            catch(Exception ex) {Console.WriteLine("Error Longitudinal Profile Definition: " + ex.Message); }
        }


        /// <summary>
        /// Updating valid layer for 2DV View
        /// </summary>
        /// <param name="layerManager"></param>
        /// <param name="layer"></param>
        private void CheckingValidLayer(EVRALIX.EFDC.EFDCLayerManager layerManager, EVRALIX.EFDC_Layer layer)
        {
            // Composite layers and composite vectors are copied into a new instance with the same
            // ID and settings, so the layer manager receives its own object rather than the one
            // held by the 2D view. Any other layer is added as it is. In all three cases the layer
            // is added only when isValidLayer accepts it.
            if (layer is EVRALIX.EFDC.CompositeLayer)
            {
                EVRALIX.EFDC.CompositeLayer compositeLayer = new EVRALIX.EFDC.CompositeLayer(layer.ID);
                compositeLayer.UpdateSetting(layer);
                if (isValidLayer(layerManager, compositeLayer))
                    layerManager.AddLayer(compositeLayer, true);
                return;
            }
            if (layer is EVRALIX.EFDC.CompositeVector)
            {
                EVRALIX.EFDC.CompositeVector compositeLayer = new EVRALIX.EFDC.CompositeVector(layer.ID);
                compositeLayer.UpdateSetting(layer);
                if (isValidLayer(layerManager, compositeLayer))
                    layerManager.AddLayer(compositeLayer, true);
                return;
            }
            if (isValidLayer(layerManager, layer))
                layerManager.AddLayer(layer, true);
        }
        /// <summary>
        /// Builds a vertical profile plot. It stops with a message before creating any window when
        /// the model has no vertical-profile quantity groups.
        /// </summary>
        private void btnVerticalProfiles_Click(object sender, EventArgs e)
        {
            try
            {
                Model model = m_manager.ActiveModel as Model;

                if (model == null)
                    return;

                if (model.Parameters.QuantityGroupsVP().Count < 1)
                {
                    DialogService.Show("There is no data to plot!");
                    return;
                }

                // Filled only when the active child is a 2D view; its selected layer is offered to
                // the wizard through model.VPLayers.
                object vpLayer = null;
                List<Cell> selCells = null;

                if (ActiveMdiChild is frmView2D)
                {
                   frmView2D frmViewVP = (frmView2D)ActiveMdiChild;
                   selCells = frmViewVP.SelectedCells();
                   vpLayer = frmViewVP.SelectedLayer;
                }
                else
                   selCells = model.ListSelCells;

                // Same save-and-restore of the time index as in the longitudinal handler, around
                // window creation and event wiring.
                int index = timeControl1.Index;
                frmPlotVP frmPlot = new frmPlotVP(this, model, m_manager);
                SetEventVP(frmPlot,sender,e);
                timeControl1.Index = index;    

                //Updating valid layer for 2DV View
                if (vpLayer is EFDC_Layer)
                    CheckingValidLayer(model.VPLayers, vpLayer as EFDC_Layer);

                EFDCChart chart = frmPlot.EFDC_Chart;
                // The chart is handed to the wizard so that it can work on the plot directly.
                frmExtractTS frmWiz = new frmExtractTS(frmPlot, m_manager, model, model.VPLayers, chart, selCells, true);
   
                Utilities.SetControlCenter(this, frmWiz);

                if (frmWiz.ShowDialog(this) == DialogResult.OK)
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    List<Cell> selectedCells = frmWiz.ListCell;
                    // Storing the wizard's cells in the model lets later handlers that fall back
                    // to model.ListSelCells start from this selection.
                    model.ListSelCells = selectedCells;

                    frmPlot.SelCells = selectedCells;
                    frmPlot.VPLayers = model.VPLayers;

                    // The plot keeps the index as well as the converted time.
                    frmPlot.TimeIndex = timeControl1.Index;
                    double Time = timeControl1.GetTime(model.Timing.DateBase);               

                    // A loaded layout skips series, axis and size setup; the window is still
                    // centred, docked and shown.
                    if (!frmWiz.isLoadLayout)
                    {
                        frmPlot.UpdateSeriesAxis();
                       frmPlot.VerticalProfilesPlot(diag, Time);
                        frmPlot.UpdateAxis(true ,false, false);
                        frmPlot.UpdateSize();
                    }

                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    Utilities.SetControlCenter(this, frmPlot);

                    // Place the form on the main form
                    SetChildForm(frmPlot);

                    frmPlot.Show();
                    frmPlot.Activate();
                }
                else frmPlot.Close();   
            }
            catch(Exception ex) { Console.WriteLine("Error: " + ex.Message); }
        }

        /// <summary>
        /// Opens the window arrangement dialog over the client area left after the menu, tool strip
        /// container, info strip and status strip. For example, a client height of 1000 with bars
        /// of 24, 50, 30 and 22 gives a rectangle 874 high.
        /// </summary>
        public void mnuArrangeWindows_Click(object sender, EventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - menuStrip.Height - toolStripContainer1.Height - tspInfo.Height - statusStrip.Height);

            // A List<object> passed as sender supplies the windows to arrange. It needs at least
            // two entries, otherwise nothing opens.
            if (sender is List<object>)
            {
                if ((sender as List<object>).Count < 2)
                    return;

                frmWinMan winMan = new frmWinMan(this, rect, (sender as List<object>).ToArray());
              
                Utilities.SetControlCenter(this, winMan);
                winMan.ShowDialog(this);
                return;
            }

            // At least two windows are open
            if (MdiChildren.Length < 2)
                return;

            // Without such a list the dialog works on the MDI children, of which at least two must
            // be open.
            frmWinMan winMan2 = new frmWinMan(this, rect);
          
            Utilities.SetControlCenter(this, winMan2);
            winMan2.ShowDialog(this);
        }

        /// <summary>
        /// Passes the request to the active child when it is a 2D view, a frmPlotTS or a 3D view;
        /// for any other child, or none, nothing happens.
        /// </summary>
        private void mnuManageControls_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is frmView2D)
                (ActiveMdiChild as frmView2D).ManageControls();
            else if (ActiveMdiChild is frmPlotTS)
                (ActiveMdiChild as frmPlotTS).ManageControls();
            else if (ActiveMdiChild is frmView3D)
                (ActiveMdiChild as frmView3D).ManageControls();
        }

        /// <summary>
        /// Opens the colour ramp editor as a modal dialog; its result is not used here.
        /// </summary>
        private void mnuColorRampEditor_Click(object sender, EventArgs e)
        {
            Common.Graphics.Settings.frmColorEdit ce = new Common.Graphics.Settings.frmColorEdit();

            Utilities.SetControlCenter(this, ce);
            ce.ShowDialog(this);
        }

        #endregion

        /// <summary>
        /// Builds a 2DV view plot using model.VSLayers and the wizard in 2DV mode. It follows the
        /// same create, wizard, then show-or-close order as the profile handlers.
        /// </summary>
        private void mnu2DV_Click(object sender, EventArgs e)
        {
            Model model = m_manager.ActiveModel as Model;
            if (model == null)
                return;
            List<Cell> selCells = null;
          
            if (ActiveMdiChild is frmView2D)
                selCells = (ActiveMdiChild as frmView2D).SelectedCells();
            else
                selCells = model.ListSelCells;
      
           frmPlot2DVView frmPlot = new frmPlot2DVView(this, model, Manager);
           SetEvent2DV(frmPlot, sender, e);
      
            // Run the LP wizard
            frmLProfile frmWiz = new frmLProfile(model, m_manager, model.VSLayers, timeControl1.Index, frmPlot, true, selCells);
            frmWiz.Text = "Data Extraction for 2DV View";
            frmWiz.Drapefile = model.DrapeFile;
            frmWiz.LPOpt = model.LPOpt;
            frmWiz.IJin = model.IJin;
        
            Utilities.SetControlCenter(this, frmWiz);

            if (frmWiz.ShowDialog(this) == DialogResult.OK)
            {
                //  Display the plot
                if (frmWiz.Profiles.Count <= 0 || frmWiz.Profiles.Count > 0 && frmWiz.Profiles[0].CellProfiles.Count <= 0)
                {
                    VSProfiles = frmWiz.Profiles;
                    Common.SystemHelpers.DialogService.Show("Bad Profile Definition! Try Again!");
                    return;
                }

                // Call the plot function
                if (frmWiz.Profiles != null && frmWiz.Profiles.Count > 0)
                {
                    // The wizard's layer list replaces the model's 2DV layers.
                    model.VSLayers = frmWiz.Layers;

                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    model.LPOpt = frmWiz.LPOpt;
                    model.IJin = frmWiz.IJin;
                    // The model keeps the cells gathered before the wizard ran, not the wizard's
                    // ListCells.
                    model.ListSelCells = selCells;

                    frmPlot.EFDC_Chart.IJin = frmWiz.IJin;
                    frmPlot.EFDC_Chart.LPOpt = frmWiz.LPOpt;
                    frmPlot.EFDC_Chart.DrapeFile = frmWiz.Drapefile;

                    // Each profile's Redraw event is hooked to the chart, so a change in any
                    // profile repaints it. The hooks are added on every run of this handler.
                    foreach (ChartProfile p in frmWiz.Profiles)
                        p.Redraw += new EventHandler(frmPlot.EFDC_Chart.ReDraw);

                    frmPlot.EFDC_Chart.Profiles = frmWiz.Profiles;
                    VSProfiles = frmWiz.Profiles;

                    if (frmPlot.EFDC_Chart.Profiles.Count > 0)
                    {
                        // Load the HDRY value from the input
                        frmPlot.HDRYView = (float)model.HydroModule.ControlData.WettingDrying.DryDepth;

                        frmPlot.showLPOpt = false;

                        // A layout load is only refreshed for the current time. If a load is
                        // already in progress, the method returns without showing the plot.
                        if (frmWiz.isLoadLayout)
                        {
                            if (isLoading) return;

                            if (timeControl1.UseGlobal)
                            {
                                // isLoading is set around SetTime so that code reached from the
                                // time change can see a load in progress. When UseGlobal is off,
                                // the time is not pushed.
                                isLoading = true;
                                timeControl1.SetTime(timeControl1.Value);
                                isLoading = false;
                            }

                            // Update data for 2DV view
                            frmPlot.UpdateTime(timeControl1.UseGlobal, timeControl1.Value, false, null);
                        }
                        else
                        {
                            // Call the plot function
                            Plot2DVView(frmPlot, e);

                            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                            frmPlot.EFDC_Chart.SubTitle.Visible = false;
                            // Update data for 2DV view
                            frmPlot.UpdateTime(timeControl1.UseGlobal, timeControl1.Value, true, null);

                            frmPlot.EFDC_Chart.MainTitle.Text = model.Title;
                            frmPlot.EFDC_Chart.SubTitle.Text = model.RunTitle;

                            // As in the longitudinal case, labels become whole numbers when the
                            // major interval exceeds 1. Here automatic scaling is turned off
                            // instead of on.
                            if (frmPlot.EFDC_Chart.BottomAxis.MajorInterval > 1)
                            {
                                frmPlot.EFDC_Chart.BottomAxis.AutoPrecision = false;
                                frmPlot.EFDC_Chart.BottomAxis.Format = "F0";
                                frmPlot.EFDC_Chart.BottomAxis.AutoScale = false;
                            }

                            frmPlot.UpdateAxis_Profiles(true, false);
                        }

                        //For setting 2DV View
                        if (!frmPlot.EFDC_Chart.IsSettingLoaded) 
                            frmPlot.EFDC_Chart.Set_Properties(TS_General.Chart2DV, false, false, false, false, true);

                        Utilities.SetControlCenter(this, frmPlot);

                        // Place the form on the main form
                        SetChildForm(frmPlot);

                        frmPlot.Show();
                        frmPlot.Activate();
                        // The wizard's cells are assigned after the window is shown; Properties2DV
                        // and Plot2DVView later seed the wizard from them.
                        frmPlot.ListCells = frmWiz.ListCells;
                    } else DialogService.Show("Invalid Profile definition!");

                    this.Cursor = System.Windows.Forms.Cursors.Default;                 
                    return;
                }  
            }
            else frmPlot.Close();      
        }

        //Only for  re-define Profile for Properties form
        private void Properties2DV(object sender, EventArgs e)
        {    
           Model model = m_manager.ActiveModel as Model;

            if (model == null)
                return;

            int index = timeControl1.Index;

            // Any sender other than a 2DV view is ignored.
            if (!(sender is frmPlot2DVView))return;
            frmPlot2DVView frmView = sender as frmPlot2DVView;
            timeControl1.Index = index;

            // The window caption is reset from the view's own ToString.
            frmView.Text =  frmView.ToString();

            // Run the LP wizard
            frmLProfile frmWiz = new frmLProfile(model, m_manager, model.VSLayers, timeControl1.Index, frmView, true, frmView.ListCells);
            frmWiz.Text = "Data Extraction for 2DV View";
            frmWiz.Drapefile = model.DrapeFile;
            frmWiz.LPOpt = model.LPOpt;
            frmWiz.IJin = model.IJin;

            Utilities.SetControlCenter(this, frmWiz);

            if (frmWiz.ShowDialog(this) == DialogResult.OK)
            {
                //  Display the plot
                if (frmWiz.Profiles.Count <= 0 || frmWiz.Profiles.Count > 0 && frmWiz.Profiles[0].CellProfiles.Count <= 0)
                {
                    VSProfiles = frmWiz.Profiles;
                    Common.SystemHelpers.DialogService.Show("Bad Profile Definition! Try Again!");
                    return;
                }

                // Call the plot function
                if (frmWiz.Profiles != null && frmWiz.Profiles.Count > 0)
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    model.LPOpt = frmWiz.LPOpt;
                    model.IJin = frmWiz.IJin;

                    frmView.EFDC_Chart.IJin = frmWiz.IJin;
                    frmView.EFDC_Chart.LPOpt = frmWiz.LPOpt;
                    frmView.EFDC_Chart.DrapeFile = frmWiz.Drapefile;
                    frmView.EFDC_Chart.Profiles = frmWiz.Profiles;

                    VSProfiles = frmWiz.Profiles;
                    model.VSLayers = frmWiz.Layers;

                    if (frmView.EFDC_Chart.Profiles.Count > 0)
                    {
                        // Call the plot function
                        Plot2DVView(frmView, e);

                        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                        // Update data for 2DV view
                        frmView.UpdateTime(timeControl1.UseGlobal, timeControl1.Value, frmWiz.IsChangedProfile);

                        // Axes are rebuilt only when the chart has no loaded settings, so saved
                        // axis settings survive a redefinition.
                        if (!frmView.EFDC_Chart.IsSettingLoaded)
                            frmView.UpdateAxis_Profiles(true, false);

                        // Place the form on the main form
                        SetChildForm(frmView);

                        frmView.Show();

                        frmView.ListCells = frmWiz.ListCells;
                    } else DialogService.Show("Invalid Profile definition!");

                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }          
        }

        //--For Draw Profile--------------------------------------------- 
        public void Plot2DVView(object sender, EventArgs e)
        {
            Model model = m_manager.ActiveModel as Model;

            if (!(sender is frmPlotTS) && !(sender is frmChartViewSetting)) return;

            frmPlot2DVView frmPlot = sender as frmPlot2DVView;

            if (frmPlot.showLPOpt)
            {
                frmLProfile frmWiz = new frmLProfile(model, m_manager, model.VSLayers, timeControl1.Index, frmPlot, true, frmPlot.ListCells);
                frmWiz.Text = "Data Extraction for 2DV View";

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // The chart's profile number starts at 1 and the wizard's index at 0, so iProfile
                // 3 selects wizard profile 2.
                frmWiz.SelPrf = frmPlot.EFDC_Chart.iProfile - 1;
                frmWiz.setSelectedProfile();
                frmPlot.showLPOpt = false;
                frmPlot.HDRYView = (float)model.HydroModule.ControlData.WettingDrying.DryDepth;

                Utilities.SetControlCenter(this, frmWiz);

                if (frmWiz.ShowDialog(this) == DialogResult.OK)
                {
                    // A null or empty profile list leaves the chart's profiles as they were.
                    if (frmWiz.Profiles != null && frmWiz.Profiles.Count > 0)
                    {
                        frmPlot.IsChangedProfile = frmWiz.IsChangedProfile;
                        model.IJin = frmWiz.IJin;

                        frmPlot.EFDC_Chart.IJin = frmWiz.IJin;
                        frmPlot.EFDC_Chart.LPOpt = frmWiz.LPOpt;
                        frmPlot.EFDC_Chart.DrapeFile = frmWiz.Drapefile;

                        frmPlot.EFDC_Chart.Profiles = frmWiz.Profiles;

                        VSProfiles = frmWiz.Profiles;
                        model.VSLayers = frmWiz.Layers;

                        frmPlot.ListCells = frmWiz.ListCells;
                    }                 
                }
            }
            // Resets the cursor even when the wizard was not shown.
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
      
        //--For Change Window Size------------------------------------------------
        public void ChangeParams2DV(object sender,  EventArgs e)
        {
            EFDCChart chart = null;
            if (sender is frmChartViewSetting)
                chart = (sender as frmChartViewSetting).EFDCChart;
            else  if (sender is EFDCChart)
                chart = sender as EFDCChart;

            Model model = m_manager.ActiveModel as Model;

            //Calling form LP options
            frmLProfile frmWiz = new frmLProfile(model, m_manager, model.VSLayers, timeControl1.Index, chart, true, null);
            frmWiz.Text = "Data Extraction for 2DV View";

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // Selects the chart's current profile in the wizard, converting its 1-based number to
            // a 0-based index.
            frmWiz.SelPrf = chart.iProfile - 1;
            frmWiz.setSelectedProfile();
            frmWiz.LPOpt = model.LPOpt;
            frmWiz.IJin = model.IJin;

            Utilities.SetControlCenter(this, frmWiz);

            if (frmWiz.ShowDialog(this) == DialogResult.OK)
            {
                if (frmWiz.Profiles != null && frmWiz.Profiles.Count > 0)
                {
                    // Only a non-empty profile list updates the model and chart. Otherwise
                    // everything stays as it was.
                    model.VSLayers = frmWiz.Layers;
                    model.LPOpt = frmWiz.LPOpt;
                    model.IJin = frmWiz.IJin;

                    chart.Profiles = frmWiz.Profiles;
                    chart.IJin = frmWiz.IJin;
                    chart.LPOpt = frmWiz.LPOpt;

                    chart.DrapeFile = frmWiz.Drapefile;
                }
            }
            // Invalidate runs whatever the dialog result, so the chart is repainted even after a
            // cancel.
            chart.Invalidate();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        //Change properties depending of the types of data plots LP
        public void ShowPropeties(object sender, EventArgs e)
        {
            if (!(sender is frmPlotTS)) return;

            Model model = m_manager.ActiveModel as Model;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            //type plot for 2DV
            frmPlot2DVView frmPlot = sender as frmPlot2DVView;

            // A profile number below 1 falls back to the first profile: iProfile 0 gives index 0
            // and iProfile 2 gives index 1.
            int curIndex = frmPlot.EFDC_Chart.iProfile < 1 ? 0 : frmPlot.EFDC_Chart.iProfile - 1;
            ChartProfile profile = frmPlot.EFDC_Chart.Profiles[curIndex];
           
            EFDC_Layer layer = profile.ViewLayer as EFDC_Layer;
            MaskLayer maskLayer = null;
            if (layer is MaskLayer)
                maskLayer = profile.ViewLayer as MaskLayer;

            // Only a mask layer whose parameter is GridMask gets the mask dialog. Other mask
            // layers fall through to the parameter checks below.
            if (maskLayer != null && maskLayer.Parameter.ID == Parameters.GridMask)
            {
                frmMaskOptions frmOp = new frmMaskOptions(maskLayer);
                Utilities.SetControlCenter(frmPlot, frmOp);

                //Set up for Mask option for 2DV view
                if (frmOp.ShowDialog() == DialogResult.OK)
                {
                    // After OK, a visible mask gives its name to the profile title.
                    if (profile != null && maskLayer.IsVisible)
                    {
                        layer = maskLayer;
                        profile.Title = maskLayer.Name;
                    }
                }
            }
            else if (layer.Parameter.ID == Parameters.VelVec)
            {
                //Set up for Vector option for 2DV view
                ChartProfileSettingsDialogs.ShowVectorOptions(profile, frmPlot);
            }
            else if (layer.Parameter.ID == Parameters.Grid)
            {
                frmGridOptions_2DV frmGridOption = new frmGridOptions_2DV(profile);
                Utilities.SetControlCenter(frmPlot, frmGridOption);

                //Set up for Grid option for 2DV view
                frmGridOption.ShowDialog();
            }

            else if (layer.Parameter.ID == Parameters.LPT)
            {
                frmLPTOptions frmOp = new frmLPTOptions((layer as LPTLayer), true, profile.ShowGrid);

                //Set up for LPT option for 2DV view
                Utilities.SetControlCenter(frmPlot, frmOp);

                // After OK, the profile takes the layer's name as its title and the grid choice
                // from the dialog.
                if (frmOp.ShowDialog() == DialogResult.OK)
                {
                    profile.Title = layer.Name;
                    profile.ShowGrid = frmOp.isGrid;
                }
            }
            else
            {
                frm2DVViewPropeties frmOp = new frm2DVViewPropeties(profile);
                EFDC.Parameter.Parameter cParam = layer.Parameter;

                // For sediment bed parameters or SEDLAY, the dialog's layer spinner is set from
                // model.KB and the layer's LayerOption. The chosen value is written back after OK.
                if (cParam.Group == EVRALIX.Common.Enums.Group.SedimentBed || cParam.ID == Parameters.SEDLAY)
                    frmOp.SetnudSedLayer(model.KB, layer.LayerOption);

                Utilities.SetControlCenter(this, frmOp);
                if (frmOp.ShowDialog(this) == DialogResult.OK)
                {
                    if (cParam.Group == EVRALIX.Common.Enums.Group.SedimentBed || cParam.ID == Parameters.SEDLAY)
                        layer.LayerOption = frmOp.GetnudSedLayer();

                    // With a manual colour ramp, SetLimits and SetOutOfRangeColors reset the under
                    // and over colours. They are saved first and restored afterwards, so the
                    // user's choices survive.
                    if (!profile.ColorRamp.IsAuto)
                    {
                        Color minColor = profile.ColorRamp.UnderColor;
                        Color maxColor = profile.ColorRamp.OverColor;
                        profile.ColorRamp.SetLimits(profile.ColorRamp.MinValue, profile.ColorRamp.MaxValue);
                        profile.ColorRamp.SetOutOfRangeColors();

                        //Keep color for Undercolor and  OverColor
                        profile.ColorRamp.UnderColor = minColor;
                        profile.ColorRamp.OverColor = maxColor;
                    }

                    // The contour ramp, when present, follows the colour ramp's limits.
                    if (profile.ContourRamp != null)
                        profile.ContourRamp.SetLimits(profile.ColorRamp.MinValue, profile.ColorRamp.MaxValue);
                }
            }

            // The plot is redrawn and activated whether or not any dialog was confirmed.
            frmPlot.Redraw();
            frmPlot.Activate();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        //--For Drawing Plots
        public void PlotLProfiles(object sender, EventArgs e)
        {
            if (!(sender is frmPlotTS)) return;

            Model model = m_manager.ActiveModel as Model;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

          
           frmPlotLP frmPlot = sender as frmPlotLP;

            if (frmPlot.showLPOpt)
            {
                // Before the wizard opens, the chart's profiles are rebuilt from the stored
                // LProfiles.
                frmPlot.EFDC_Chart.Profiles = GetProfiles(model, LProfiles, false);
               frmLProfile frmWiz = new frmLProfile(model, m_manager, model.LPLayers, timeControl1.Index, frmPlot, false, frmPlot.ListCells);
                frmWiz.Text = "Data Extraction for Longitudinal Profile";

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                frmWiz.Drapefile = model.DrapeFile;
                frmWiz.LPOpt = model.LPOpt;
                frmWiz.IJin = model.IJin;
                frmPlot.showLPOpt = false;

                Utilities.SetControlCenter(this, frmWiz);

                if (frmWiz.ShowDialog(this) == DialogResult.OK)
                {
                    // After OK, the wizard's layers, options and profiles go to the model and
                    // LProfiles, and its cells go to the plot. The chart's profiles are not
                    // replaced from the wizard here.
                    model.LPLayers = frmWiz.Layers;
                    model.LPOpt = frmWiz.LPOpt;
                    model.IJin = frmWiz.IJin;
                    LProfiles = frmWiz.Profiles;

                    frmPlot.ListCells = frmWiz.ListCells;
                }
            }
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

    }
}
