using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Interfaces;
using EVRALIX.EFDC;
using OpenTK.WinForms;
using Point = System.Drawing.Point;
#if _POSTHOG_
using PostHogOptions = PostHog.PostHogOptions;
#endif

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        public void ChangeMouseModeState(MouseMode mode)
        {
            m_active_mode = mode;
            m_draw = DrawMode.NONE;
            m_startdraw = false;
            m_polyindex = -1;
            m_pointindex = -1;
            plCopyCell.Visible = false;

            m_editing_mode = IsCellEditingMode();
            this.Cursor = Cursors.Default;

            switch (m_active_mode)
            {
                case MouseMode.ZOOMIN:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Zoom In: Click mouse to define a rectangle";
                    break;

                case MouseMode.PAN:
                    this.Cursor = Cursors.SizeAll;
                    tsslStatusLabel.Text = "Pan: Drag mouse to shift";
                    break;
                case MouseMode.POLYLINE: //Create lines 
                    this.Cursor = Cursors.Cross;
                    if (m_poly != null)
                        m_poly.Type = PolylineType.LINE;
                    tsslStatusLabel.Text = "Create Polyline: LMC to add a point, RMC to add the end point";
                    break;
                case MouseMode.SPLINE: // Create splines
                    this.Cursor = Cursors.Cross;
                    if (m_poly != null)
                        m_poly.Type = PolylineType.SPLINE;
                    tsslStatusLabel.Text = "Create Spline: LMC to add a point, RMC to add the end point";
                    break;
                case MouseMode.POLYNODEMOVE:
                    this.Cursor = Cursors.NoMove2D;
                    tsslStatusLabel.Text = "Move Polyline Node: Select a node by left-clicking, then drag it to a new position.";
                    EditMode4PolyTool();
                    break;
                case MouseMode.POLYNODEADD:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Add Polyline Node: Click anywhere on the line to add a new node.";
                    EditMode4PolyTool();
                    break;
                case MouseMode.POLYNODEDELETE:
                    this.Cursor = Cursors.No;
                    tsslStatusLabel.Text = "Delete Polyline Node: Select polyline node to delete";
                    EditMode4PolyTool();
                    break;
                case MouseMode.POLYLINEDELETE:
                    this.Cursor = Cursors.No;
                    tsslStatusLabel.Text = "Delete Polyline: Select polyline to delete";
                    EditMode4PolyTool();
                    break;
                case MouseMode.POLYLINERMILES:
                    if (!ShowRiverMiles())
                    {
                        this.Cursor = Cursors.Hand;
                        tsslStatusLabel.Text = "Select polyline to show River Miles";
                    }
                    break;
                case MouseMode.POLYLINECLOSE: //Set Close
                    this.Cursor = Cursors.Default;
                    tsslStatusLabel.Text = "Set Polyline Close";
                    break;
                case MouseMode.POLYLINEOPEN: //Set Open
                    this.Cursor = Cursors.Default;
                    tsslStatusLabel.Text = "Set Polyline Open";
                    break;
                case MouseMode.POLYLINESPLINE: //Swith Line to spline
                    this.Cursor = Cursors.Default;
                    tsslStatusLabel.Text = "Set Spline On / Off";
                    break;
                case MouseMode.SELECTCELL: //Select
                    this.Cursor = Cursors.Hand;
                    tsslStatusLabel.Text = "Select Object: CTRL = select multiple cells, SHIFT = select cell range, ALT = unselect cell";
                    break;
                case MouseMode.RASTERINTERSECT:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Draw line by holding down right mouse to select objects intersecting the line";
                    break;
                case MouseMode.RASTERBOX:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Draw a rectangle by holding down right mouse to select inside objects";
                    break;
                case MouseMode.RASTERPOLYGON:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Draw a polygon by holding down right mouse to select inside objects. RMC to add end point";
                    break;
                case MouseMode.RASTERCIRCLE:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Draw a circle by holding down right mouse to select inside objects";
                    break;
                case MouseMode.GETCELLDATA: //Display Cell information
                    this.Cursor = Cursors.Default;
                    tsslStatusLabel.Text = "Click mouse to get grid cell information";
                    break;
                case MouseMode.MEASUREMENT:
                    m_measuring = false;
                    m_hasMeasure = false;
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Measurement mode: click a start point, move, then click again to finish";
                    glControl1.Invalidate();
                    break;
                case MouseMode.GETUSERDEFINEDCELLINFO:
                    if (timeControl1.Index == 0)
                    {
                        if (m_selection.Count == 1)
                        {
                            tsslStatusLabel.Text = "Click cell to edit data. Note that must be enable Layer Edit Mode.";
                        }
                        else if (m_selection.Count > 1)
                        {
                            tsslStatusLabel.Text = "To edit selected cells, please use Cell Tool -> Modify Selected Values.";
                        }
                    }
                    if (m_editing_mode)
                    {
                        EditCellProperties(m_selection);
                    }
                    this.Cursor = Cursors.Default;
                    break;
                case MouseMode.COPYCELLPROPERTIES:
                    plCopyCell.Visible = true;
                    this.Cursor = Cursors.Default;
                    tsslStatusLabel.Text = "Ctrl+LMC to get cell's value then Ctrl+RMC to paste the value. Note that the Layer Edit Mode must be enabled.";
                    break;
                case MouseMode.SELCONNECTION_ADD:
                    this.Cursor = Cursors.Cross;
                    tsslStatusLabel.Text = "Add New Connection: Click" ;
                    break;
                case MouseMode.SELCONNECTION_DELETE:
                    this.Cursor = Cursors.No;
                    tsslStatusLabel.Text = "Delete Connection:" ;
                    break;
                default:
                    m_active_mode = MouseMode.GETCELLDATA;
                    this.Cursor = Cursors.Default;
                    tsslStatusLabel.Text = "Ready";
                    break;
            }
        }
        protected void EditMode4PolyTool()
        {

            if (layerControl1.SelectedLayer is OverlayLayer)
            {
                OverlayLayer layer = (OverlayLayer)layerControl1.SelectedLayer;
                if (layer != null)
                {
                    EnableEditable(layer);
                    layerControl1.RefreshData();
                }
            }
        }
        
        #region Events
        public bool ToggleLayerControl()
        {
            layerControl1.RefreshData();
            layerControl1.Visible = !layerControl1.Visible;
            ResetControl(layerControl1);
            return layerControl1.Visible;
        }

        private void legend_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                EditSetting();
            }
        }

        private void legend_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                RefreshLegend();
            }
        }

        #endregion
        #region Actions
        public void EditSetting()
        {
            frmView2DSettings frm = new frmView2DSettings(m_viewer, m_legend);
            SetControlCenter(frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                if (m_background != null)
                {
                    m_background.ViewChanged();
                }
                foreach (Layer layer in m_layers)
                {
                    layer.ReDraw();
                }
                m_viewer.SetView(glControl1.ClientRectangle);
                if (m_compass != null)
                    m_compass.UpdateCompass(m_compass.ClientRectangle);
                m_scalebar.UpdateScale();
                glControl1.Invalidate();
            }
        }

        
        public void GeneralStatistics()
        {
            if (layerControl1.SelectedLayer is ADCPLayer)
            {
                this.Cursor=Cursors.WaitCursor;

                string report = EVRALIX.EFDC.Report.Stats_ADCP(layerControl1.SelectedLayer as ADCPLayer, true);

                frmReport frm = new frmReport("General Statistics", report, "");
                frm.MdiParent = this.MdiParent;
                this.Cursor = Cursors.Default;
                frm.Show();
            }
            else if (layerControl1.SelectedLayer is EFDC_Layer)
            {
                EFDC_Layer layer = (EFDC_Layer)layerControl1.SelectedLayer;
                if (layer == null)
                {
                    DialogService.Show("Please select layer for General Statistics.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                this.Cursor = Cursors.WaitCursor;
                int ts = 0;
                var time = timeControl1.Value;
                var days = time.Subtract(m_model.Timing.DateBase).TotalDays;
                string report;
                report = EVRALIX.EFDC.Report.GeneralStatistics(m_model, m_selection, ts, days, layer, true);
                frmReport frm = new frmReport("General Statistics", report, "");
                frm.MdiParent = this.MdiParent;
                this.Cursor = Cursors.Default;
                frm.Show();
            }
            else
            {
                DialogService.Show("This layer is not supported to generate statistics.");
            }
        }

        public void GeneralStatisticsVolume()
        {
            if (!(layerControl1.SelectedLayer is EFDC_Layer))
            {
                DialogService.Show("This layer is not supported to generate statistics volume.");
                return;
            }
            EFDC_Layer layer = (EFDC_Layer)layerControl1.SelectedLayer;
            if (layer == null)
            {
                DialogService.Show("Please select layer for General Statistics.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (m_model.Results.Times == null)
            {
                DialogService.Show("This model has not output result to generate the report.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            int ts = 1, te = 10;
            bool isMass = false;
            float days = 0;

            string title = string.Format("General Statistics Volume Start/Stop");

            double tstart = m_model.Results.Times[0];
            double tend = m_model.Results.Times[m_model.Results.Times.Length - 1];

            EE_General.GenOpts.Caption = title;
            EE_General.GenOpts.nOpts = 3;
            EE_General.GenOpts.Prompt = new String[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new String[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new String[EE_General.GenOpts.nOpts];

            EE_General.GenOpts.Prompt[0] = "Start Extraction (day):";
            EE_General.GenOpts.Prompt[1] = "Stop Extraction (day):";
            EE_General.GenOpts.Prompt[2] = "Show Mass:";

            EE_General.GenOpts.Def[0] = tstart.ToString("F3");
            EE_General.GenOpts.Def[1] = tend.ToString("F3");
            EE_General.GenOpts.Def[2] = "false";

            frmOptionView dlg = new frmOptionView(null);
            SetControlCenter(dlg);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                double.TryParse(EE_General.GenOpts.Def[0], out tstart);
                double.TryParse(EE_General.GenOpts.Def[1], out tend);
                bool.TryParse(EE_General.GenOpts.Def[2], out isMass);
            }
            else
            {
                if (dlg.DialogResult == DialogResult.Cancel)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
            }

            GetTimeIdx(tstart, tend, ref ts, ref te);


            if (diag != null)
                diag.Text = "Get data...";

            this.Cursor = Cursors.WaitCursor;
            float[,] rels = EFDC.Report.Stat_Volume(m_model, m_selection, ts, te, layer, isMass, diag);
            if (rels == null)
            {

                this.Cursor = Cursors.Default;
                DialogService.Show("Could not get data.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            frmPlotTS frm = new frmPlotTS(MdiParent, m_model);
            if (m_parent is EVRALIX.EE.frmMain)
            {
                (m_parent as EVRALIX.EE.frmMain).SetEventPlotEEChart(frm);
            }


            EFDCSeries mass, vol;
            EFDCChart chart = frm.EFDC_Chart;

            chart.Series.Clear();

            mass = new EFDCSeries(chart);
            vol = new EFDCSeries(chart);

            for (int t = ts; t < te; t++)
            {
                days = (float)m_model.Results.Times[t];

                mass.Add(days, rels[t - ts, (1)]);
                vol.Add(days, rels[t - ts, (2)]);
            }

            mass.Title = layer.Name;

            mass.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time",
                new EVRALIX.Common.UnitConversion.Units[] { new UnitTimeDay(), new UnitTimeDay() });
            chart.BottomAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time",
                new EVRALIX.Common.UnitConversion.Units[] { new UnitTimeDay(), new UnitTimeDay() });
            if (isMass)
            {
                title = string.Format("{0}", layer.Parameter.Name);
                mass.YAxis = new ChartAxis(chart, DockStyle.Left, true, title,
                    new EVRALIX.Common.UnitConversion.Units[] { new UnitWeightMilKilogram(), new UnitWeightMilKilogram() });
                chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, title,
                    new EVRALIX.Common.UnitConversion.Units[] { new UnitWeightMilKilogram(), new UnitWeightMilKilogram() });
            }
            else if (layer.Parameter.ID == (int)SystemVariables.WaterDensity)
            {
                title = string.Format("{0}", layer.Parameter.Name);
                mass.YAxis = new ChartAxis(chart, DockStyle.Left, true, title, new EVRALIX.Common.UnitConversion.Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() });
                mass.YQuantity = layer.Parameter;
                chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, title,new EVRALIX.Common.UnitConversion.Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() });
            }
            else if (layer.Parameter != null)
            {
                title = string.Format("{0}", layer.Parameter.Name);
                mass.YAxis = new ChartAxis(chart, DockStyle.Left, true, layer.Parameter.Name);
                if (layer.Parameter.ID == (int)SystemVariables.Dye)
                {
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, layer.Parameter.Name,
                        new EVRALIX.Common.UnitConversion.Units[] {
                        layer.Model.DyeModule.Classes[layer.ClassOption-1].Units,
                        layer.Model.DyeModule.Classes[layer.ClassOption-1].Units
                    });
                }
                else
                {
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, layer.Parameter.Name, layer.Parameter.Units);
                    mass.YQuantity = layer.Parameter;

                }
                mass.YAxis.Title.Text = title;
            }

            mass.YDockType = DockStyle.Left;

            chart.Add(mass);
            vol.Title = "Volume";

            vol.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time",
                new EVRALIX.Common.UnitConversion.Units[] { new UnitTimeDay(), new UnitTimeDay() });
            if (layer.Parameter.Group == ParameterGroupNames.SedimentProperties)
            {
                vol.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume",
                    new EVRALIX.Common.UnitConversion.Units[] { new UnitVolumeCubicMeter(), new UnitVolumeCubicMeter() });
                chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume",
                    new EVRALIX.Common.UnitConversion.Units[] { new UnitVolumeCubicMeter(), new UnitVolumeCubicMeter() });
            }
            else
            {
                vol.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume",
                    new EVRALIX.Common.UnitConversion.Units[] { new UnitVolumeMillionCubicMeter(), new UnitVolumeMillionCubicMeter() });
                chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume",
                    new EVRALIX.Common.UnitConversion.Units[] { new UnitVolumeMillionCubicMeter(), new UnitVolumeMillionCubicMeter() });
            }

            vol.YDockType = DockStyle.Right;

            chart.Add(vol);
            frm.EFDC_Chart.MainTitle.Text = m_model.Title;
            frm.EFDC_Chart.SubTitle.Text = layer.Parameter.Name + (isMass ? " Mass" : " Concentration") + " & Volume";
            this.Cursor = Cursors.Default;

            if (diag != null)
                diag.Text = "Ready...";
            Utilities.SetControlCenter(this, frm);
            frm.Show();
        }

        public void AddUserDefinedLabel()
        {
            foreach (Layer layer in m_layers)
            {
                if (layer is EE_CellIndices)
                {
                    if ((layer as EE_CellIndices).IsEditable && m_prev.NearPoint(m_current, m_viewer.Eps))
                    {
                        object o = null;
                        float tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
                        foreach (Layer layer1 in m_layers)
                        {
                            if (layer1 is EFDC_Layer)
                            {
                                o = ((EFDC_Layer)layer1).GetObjectAt(m_current, tol);
                                if (o is EVRALIX.EFDC.Cell)
                                {
                                    EFDC.Cell c = (EFDC.Cell)o;

                                    (layer as EE_CellIndices).AddUserLabel(new TextLabel(m_current.X, m_current.Y, 0, c.ID.ToString()));
                                    glControl1.Invalidate();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion


        #region Layer Operations
        private void importLayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Import a Layer File";
                dlg.Filter = "Layer Files (*.lay)|*.lay|All Files (*.*)|*.*";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (System.Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void EditLayer_Click(object sender, EventArgs e)
        {
            double time = timeControl1.GetTime(m_model.Timing.DateBase);
            frmViewOpt frm = new frmViewOpt(this, m_manager, time, m_model, layerControl1, m_layers, true);
            frm.Text = "2DH View Option";
            frm.Icon = this.Icon;

            frm.EditLayer_Click();
            SetControlCenter(frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_legend.Refresh(m_model, m_layers, this.timeControl1.ToString(), m_viewer);
                ControlsIC(timeControl1.Index, layerControl1.SelectedLayer, m_selection.Objects.Count);
                ControlsIC();
                if (frm.Layer is ShipTrackLayer)
                {
                    ShipTrackLayer layer = frm.Layer as ShipTrackLayer;
                    layer.OnGotoShipTime += ShipTrackLayer_OnGotoShipTime;

                    layer.UndoRedo = m_UndoRedo;
                    m_UndoRedo.SaveUndoRedo(frm.Layer, null, 0, "Edit Layer");
                }

                m_selection.Clear(false);
                ReDraw();
                GetCellInfo(true);
            }
        }

        private void ReloadAllLayerData(object sender, EventArgs e)
        {
            DateTime t = this.timeControl1.Value;
            UpdateTime(true, t, false);
        }

        private void AddLayer_Click(object sender, EventArgs e)
        {
            double time = timeControl1.GetTime(m_model.Timing.DateBase);
            frmViewOpt frm = new frmViewOpt(this, m_manager, time, m_model, layerControl1, m_layers);
            frm.Text = "2DH View Option";
            frm.Icon = this.Icon;

            frm.SetLayerControls();
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_legend.Refresh(m_model, m_layers, this.timeControl1.ToString(), m_viewer);
                //Set layers editing
                m_legend.UpdateSize();
                foreach (Layer layer in m_layers)
                {
                    layerControl1.SetLayerEditable(layer, false);
                }

                if (frm.Layer != null)
                {
                    frm.Layer.OnViewMoving += new EventHandler<EventArgs>(Layer_ViewMoving);
                    if (frm.Layer != null)
                    {
                        frm.Layer.OnToggleVisibility += new EventHandler<EventArgs>(Layer_OnToggleVisibility);

                        layerControl1.ClearSelection();
                        layerControl1.SelectedLayer = frm.Layer;
                    }

                    if((frm.Layer is TrackLayer<CycloneTrack>) && m_model.IsCycloneOn && (m_model.Cyclone != null))
                    {
                        (frm.Layer as TrackLayer<CycloneTrack>).UpdateLables();
                    }

                    if (frm.Layer is ShipTrackLayer)
                    {
                        ShipTrackLayer layer = frm.Layer as ShipTrackLayer;
                        layer.OnGotoShipTime += ShipTrackLayer_OnGotoShipTime;

                        layer.UndoRedo = m_UndoRedo;
                        m_UndoRedo.SaveUndoRedo(frm.Layer, null, 0, "Insert Layer");
                    }
                    SetTimeControlByLayerTimes();
                }
            }
        }

        private void AddNewLayer_Click(object sender, EventArgs e)
        {
            int idx = Convert.ToInt16(((ToolStripMenuItem)sender).Tag);

            switch (idx)
            {
                case 1: //Cell Boundaries
                    ViewCellMasks(m_model, false);
                    break;
                case 2: //Cells
                    ViewCellConnections(m_model, false);
                    break;
                case 3: //Graticule
                    AddGraticuleLayer();
                    break;
                case 4: //XYZ Data
                    AddScatterLayer();
                    break;
                case 5: //Scale Vector
                    AddVectorLayer();
                    break;
                case 6: //Text Labels
                    AddLabelLayer();
                    break;
                case 7: //Bed Core Cross-section
                    AddBedCoreLayer();
                    break;
                case 8: // Channel Modifier
                    AddChannelModifierLayer(false);
                    break;
                case 9: //Base map data
                    ViewBackgroundImage(m_model, true);
                    break;
                case 10: // Ship Tracks
                    ImportShipTracks();
                    break;
                case 11: // Photos
                    AddPhotoLayer();
                    break;
                default:
                    break;
            }
        }
        #endregion


    }
}
