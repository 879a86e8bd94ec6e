/*
 * Part of the 3D view form that keeps layers in step with time, builds the default scene for a
 * model, exports and saves layouts, and stores its state in INI files. GetLayerTimes turns a
 * requested model time into the index and time a layer should draw, with special cases for
 * prop-wash, ship-track and LPT layers. AddDefaultLayers sets the scene bounds from the grid
 * extent, adds water surface, bathymetry, mask and grid layers, and then fits the viewer to the
 * transformed bounds. WriteIniFile and ReadIniFile use the same key prefixes, and text written one
 * way is restored the other way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using static EVRALIX.LayerOptions;
using EVRALIX.Interfaces;
using EVRALIX.Controls;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Graphics;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.TimeHelpers;
using TimeComparer = EVRALIX.Common.TimeSeries.TimeComparer;
using Vector3 = OpenTK.Mathematics.Vector3;
namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, IFormTimeUpdater
    {
        #region Event Handlers
 
        public void GetLayerTimes(EFDC_Layer layer, double time,  out int timeIdx, out double curTime)
        {
            TimeComparer comparer = new TimeComparer();
            double[] times = null;
            bool isTesting = false;

            // These defaults are what a caller receives when the layer is skipped, when no times
            // are found, or when the index cannot be used.
            timeIdx = 0;
            curTime = m_model.Timing.TBEGIN;

            // Fixed-time and hidden layers keep index 0 and TBEGIN, so they never look up times.
            if (layer.FixedTime || !layer.IsVisible)
            {
                return;
            }

            times = m_model.GetTimes(layer.Parameter.ID, time,
                       out timeIdx, false, layer.ClassOption);
            // The time is cast to float before the NaN check, so only a valid requested time leads
            // to a search for an index.
            if (times != null && !float.IsNaN((float)time))
            {
                // Prop-wash and ship-track layers ask for their own time series and search it
                // instead of the parameter's series from the model.
                if (layer is PropWashMeshLayer || layer is ShipTrackLayer)
                {
                    if (layer is PropWashMeshLayer)
                    {
                        (layer as PropWashMeshLayer).GetTimes(layer.ClassOption, false);
                        times = layer.Times;
                    }
                    else if (layer is ShipTrackLayer)
                    {
                        (layer as ShipTrackLayer).GetTimes(layer.ClassOption, false);
                        times = layer.Times;
                    }
                    
                    // A time outside the layer's series is sent to the special case. For example,
                    // with times {0, 3600, 7200}, a time of 9000 is past the last entry, so
                    // isTesting becomes true.
                    isTesting = times != null && times.Length > 0 && (time < times[0] || time > times[times.Length - 1]);
                    // For a prop-wash time inside the series, the first ship returned for the
                    // layer's class option decides: IsPowerOn(time) returning true also selects
                    // the special case.
                    if (!isTesting && layer is PropWashMeshLayer)
                        {
                            var plist = m_model.PropWash.GetShip(layer.ClassOption, true);
                            if (plist != null && plist.Count > 0)
                            {
                                isTesting = plist[0].IsPowerOn(time);
                            }
                        }

                    if (isTesting)
                    {
                        // An index of -1 together with TBEGIN is written to the layer itself, so
                        // the layer holds this state even when the caller ignores the out values.
                        timeIdx = -1;
                        curTime = m_model.Timing.TBEGIN;
                        layer.TimeIdx = timeIdx;
                        layer.Time = curTime;
                    }
                    else
                    {
                        // In-range prop-wash and ship-track times use the prop-wash search. All
                        // other layers use FindTime below.
                        timeIdx = m_model.Results.FindTimeForPropwash(times, time);
                    }


                }
                else
                {
                    timeIdx = m_model.Results.FindTime(times, time);

                }
            }

            if (times != null)
            {
                if (layer is LPTLayer)
                {
                    // Before the drifters begin, an LPT layer is pinned to index 0, so curTime
                    // becomes the first entry of its series.
                    if (time < m_model.LPTModule.DrifterBeg)
                    {
                        timeIdx = 0;
                    }
                }

                // curTime is read from the series only when the index passes this range check
                // against 0 and times.Length. Otherwise it keeps its earlier value, such as TBEGIN
                // after the -1 case.
                if (EVRALIX.Common.Utilities.IsBetween(timeIdx, 0, times.Length))
                {
                    curTime = times[timeIdx];
                }
            }
            else
            {
                curTime = m_model.Timing.TBEGIN;
                timeIdx = 0;
            }

            if (timeIdx != 0 && comparer.Equals(layer.Time, time))
            {
                return;
            }
        }

        private void AddDefaultLayers()
        {
            
            // Without an active model no layers are built and the bounds stay as they are.
            if (m_manager.ActiveModel != null)
            {
                Model model = m_manager.ActiveModel as Model;
                Grid grid = model.Grid;

                // Bounds are taken from the grid's minimum and maximum corners in model
                // coordinates. They are set before the layers are built and transformed to viewer
                // coordinates only after every layer has been added.
                Vector3 pMin = new Vector3((float)(grid.Xmin), (float)(grid.Ymin), (float)grid.Zmin);
                Vector3 pMax = new Vector3((float)(grid.Xmax), (float)(grid.Ymax), (float)grid.Zmax);

               
                m_bounds = new Bounds(pMin, pMax);
                
                // The layers are added in this order, and each builder takes its ID from
                // m_layers.Count + 1 before it calls AddLayer.
                ViewWaterSurface(model);
                ViewModelBathymetry(model);
                
                ViewGridMask(model);

                ViewModelGrid(model);
                //Transform and assigning bounds based of coordinate cystem
                Bounds tmpBound = m_bounds.Transform(_toViewer);
                m_viewer.Bounds.Assign(tmpBound);
                base.UpdateBounds();

            }
        }

        #region Generate 3D Layers
        /// <summary>
        /// Generate 3D Model Grid
        /// </summary>
        /// <param name="model"></param>
        private void ViewModelGrid(Model model)
        {
            // This constructor gets Count + 1, and ID is set to Count + 1 further down, like the
            // other builders, which use Count + 1 for both.
            GridLayer gridLayer = new GridLayer(m_layers.Count + 1, model, true);
            // The grid draws as a water column built from the water depth and bottom elevation at
            // the time currently shown in the time control.
            gridLayer.ViewType = EVRALIX.EFDC.GridView.WaterColumn;
            gridLayer.Time = timeControl1.GetTime(model.Timing.DateBase);
            float[] depth = m_model.Results.GetWaterDepth(gridLayer.Time, timeControl1.Index);
            float[] bottom = m_model.Results.GetBottomElevation(gridLayer.Time, timeControl1.Index);
            gridLayer.SetData3D(m_viewer, depth, bottom);
            gridLayer.Parameter = model.GetParameter(Parameters.Grid);
            gridLayer.Group = gridLayer.Parameter.Group;
            gridLayer.FixedLayer = true;
            gridLayer.Name = gridLayer.Parameter.Name;
            gridLayer.LayerOption = 0;
            // FixedTime is false and the grid is hidden at first. GetLayerTimes skips it until it
            // is made visible.
            gridLayer.FixedTime = false;
            gridLayer.TimeIdx = 0;
            gridLayer.ID = m_layers.Count + 1;
            gridLayer.OnModifyData += new EventHandler(EditLayer_Click);
            gridLayer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
            gridLayer.IsVisible = false;
            // Elevation and volume curves can be plotted only when the parent form is frmMain.
            // With any other parent the event has no handler.
            if (m_parent is frmMain)
            {
                gridLayer.OnPlotCurves += new EventHandler<VolumeElevationEventArgs>((m_parent as frmMain).PlotGridElevationVolume_Click);
            }
            this.AddLayer(gridLayer);
        }

        /// <summary>
        /// Generate 3D Model Bathymetry
        /// </summary>
        /// <param name="model"></param>
        private void ViewModelBathymetry(Model model)
        {
            int id = m_layers.Count + 1;
            Parameter parameter = model.GetParameter(Parameters.Bottom_Elevation);
            // Bathymetry uses the grid's static bottom elevation, so this layer has no time
            // dependence and keeps TimeIdx 0.
            float[] dataRet = model.Grid.BottomElevation;
            EE_Surface ee_Bottom = new EE_Surface(id, model, parameter, null, true, View3DType.Bottom);
            ee_Bottom.UpdateData3D(dataRet, ee_Bottom.ColorRamp);
            ee_Bottom.Update3D(m_viewer, 0, 0);

            ee_Bottom.IsView3D = true;
            ee_Bottom.Parameter = parameter;
            ee_Bottom.Name = parameter.Desc;
            ee_Bottom.FixedLayer = true;
            ee_Bottom.LayerOption = 0;
            ee_Bottom.Group = parameter.Group;
            ee_Bottom.TimeIdx = 0;
            ee_Bottom.ID = id;
            // Both faces are filled and culling is off, so the surface is drawn whether it is seen
            // from above or below.
            ee_Bottom.FrontMode = OpenTK.Graphics.OpenGL.PolygonMode.Fill;
            ee_Bottom.BackMode = OpenTK.Graphics.OpenGL.PolygonMode.Fill;
            ee_Bottom.WireFrame = false;
            ee_Bottom.CullFace = false;
            ee_Bottom.OnModifyData += new EventHandler(EditLayer_Click);
            ee_Bottom.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
            this.AddLayer(ee_Bottom);
        }

        /// <summary>
        /// Generate 3D Model Grid Mask
        /// </summary>
        /// <param name="model"></param>
        private void ViewGridMask(Model model)
        {
            int id = m_layers.Count + 1;
            MaskLayer maskLayer = new MaskLayer(id, model, true);
            maskLayer.Parameter = model.GetParameter(Parameters.GridMask);
            maskLayer.SetDataMask(m_viewer, null, null, 0, int.MaxValue, 0, int.MaxValue, 0, int.MaxValue);
            maskLayer.FixedLayer = true;
            maskLayer.Name = maskLayer.Parameter.Name;
            // The mask is fixed in time and hidden by default, like the grid.
            maskLayer.FixedTime = true;
            maskLayer.TimeIdx = 0;
            maskLayer.ID = id;
            maskLayer.OnModifyData += new EventHandler(EditLayer_Click);
            maskLayer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
            maskLayer.IsVisible = false;
            this.AddLayer(maskLayer);
        }


        #endregion

        /// <summary>
        /// Close Model Layers
        /// </summary>
        /// <param name="model"></param>
        public void CloseModel(Model model)
        {
            bool isForistlayer = true;
            // The loop runs backwards so that RemoveAt does not shift indices that have not been
            // visited yet.
            for (int i = m_layers.Count - 1; i >= 0; i--)
            {
                if (m_layers[i] is EFDC_Layer)
                {
                    if ((m_layers[i] as EFDC_Layer).Model == model)
                    {
                        m_layers.RemoveAt(i);
                    }
                    else
                    {
                        // The flag is cleared as soon as one EFDC layer from another model
                        // remains. Layers that are not EFDC layers never affect it.
                        isForistlayer = false;
                    }
                }
            }

            // The form closes only when no other model's EFDC layers are left after this model's
            // layers are removed.
            if (isForistlayer)
            {
                this.Close();
            }
        }
 

        #region Sinking DEM
        #endregion

        private Bitmap BitmapFromControls(Control ctl, System.Drawing.Rectangle rect)
        {
            return GetBitmap(m_ResolutionSize);
        }

        public void AVILayerIsVisible(ref bool[] IsVisible)
        {
            int idx = 0;
            // A null array asks for a snapshot: it is sized to the layer count and filled in layer
            // order. A non-null array is applied back in the same order, so it must hold at least
            // m_layers.Count entries, or indexing throws. Every item must cast to Layer.
            if (IsVisible == null)
            {
                IsVisible = new bool[m_layers.Count];
                foreach (var item in m_layers)
                {
                    Layer layer = (Layer)item;
                    IsVisible[idx] = layer.IsVisible;
                    idx++;
                }
            }
            else
            {
                foreach (var item in m_layers)
                {
                    ((Layer)item).IsVisible = IsVisible[idx];
                    idx++;
                }
                // Invalidate, Update and Refresh make the GL control repaint at once, so a
                // captured frame shows the new visibility.
                glControl1.Invalidate();
                glControl1.Update();
                glControl1.Refresh();
            }
        }

        /// <summary>
        /// Export AVI File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ExportAVI_Event(object sender, EventArgs e)
        {
            // The capture works from this form, the model, the time control and the GL control,
            // and it is given "3D_" as its prefix argument.
            CaptureWindows cw = new CaptureWindows(this, m_model, timeControl1, glControl1);
            cw.ExportVideo(false, "3D_");
        }

        /// <summary>
        /// Generate DEM File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ExportDEM_Event(object sender, EventArgs e)
        {
            using (frmGenerateDEM frm = new frmGenerateDEM(m_model))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The cursor is reset only after the dialog returns OK.
                    this.Cursor = Cursors.Default;
                }
            }

        }

        /// <summary>
        /// Save 3D plotting View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Save3DLayout_Event(object sender, EventArgs e)
        {
            string filter = "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*";
            // Saving and loading share this filter. The last argument is false here and true when
            // loading.
            LayoutSettings.ShowDialog(this, m_model, filter, false);
        }

        /// <summary>
        /// Load 3D plotting view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Load3DLayout_Event(object sender, EventArgs e)
        {
            string filter = "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*";
            LayoutSettings.ShowDialog(this, m_model, filter, true);
        }
        #endregion

        #region Ini File

        /// <summary>
        /// type selects what is written: 1 writes the form, layer control, legend, cell info, view
        /// settings and time frames; 2 writes the layers; 3 writes both. The time format and the
        /// light are written for every type.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section, int type = 3)
        {
            fo.WriteLine("[{0}]", Section);

            if (type == 3 || type == 1)
            {
                IniWriter.WriteControl(fo, "Form", this);
                fo.WriteLine("Form.WindowState=" + (int)this.WindowState);

                IniWriter.WriteControl(fo, "LayerControl", layerControl1);
            }

            if (type == 3 || type == 2)
            {
                IniWriter.WriteControl(fo, "Layers", layerControl1);
                fo.WriteLine("Layers.Count=" + m_layers.Count);
            }

            if (type == 3 || type == 1)
            {
                IniWriter.WriteControl(fo, "Legend",m_legend);
                m_legend.WriteIniFile(fo, "Legend");

                // The frame count is written before the frame sections, so a reader knows how many
                // TimeFrame sections follow.
                fo.WriteLine("TimeFrameCount=" + m_frames.Count);

                IniWriter.WriteControl(fo, "CellInfo", lblCellInfo);
                // Newlines become '#' so the label fits on one INI line, and ReadIniFile turns
                // them back. For example, "Depth\nVelocity" is stored as "Depth#Velocity".
                fo.WriteLine("CellInfo.Text=" + lblCellInfo.Text.Replace("\n", "#"));
                if (m_viewer != null)
                {
                    // The view's titles and background are the ones the scene draws and the layout reads back.
                    m_viewSettings.WriteIni(fo, m_viewer);
                }
            }

            if (type == 3 || type == 2)
            {
                layerControl1.Layers.WriteIniFile(fo, Section);
            }

            if (type == 3 || type == 1)
            {
                for (int i = 0; i < m_frames.Count; i++)
                {
                    // Each frame gets its own section numbered from 1, such as Section.TimeFrame_1
                    // for m_frames[0].
                    m_frames[i].WriteIniFile(fo, Section + string.Format(".TimeFrame_{0}", (i + 1)));
                    IniWriter.WriteControl(fo, "", m_frames[i]);
                }
            }
            timeControl1.TimeArray.WriteIniFile(fo, string.Format("{0}.TimeFormat", Section));
            // The light's section header is written here, and ReadIniFile reads it back from
            // section + ".Light".
            fo.WriteLine(string.Format("[{0}.Light]", Section));
            Light.WriteIniFile(fo, Section, "Light");
        }

        #endregion

        #region Read IniFile 
        public void ReadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true)
        {
            //--Form--
            string prefix = "";
            prefix = "Form";
            fi.ReadControl(this, section, prefix + ".CTL", isLocation,isShow);
            // A missing WindowState key falls back to 0, which is FormWindowState.Normal.
            this.WindowState = (FormWindowState)fi.ReadInteger(section, prefix + ".WindowState", 0);
            this.Invalidate();

            //--Layer Control--
            prefix = "LayerControl";
            fi.ReadControl(layerControl1, section, prefix + ".CTL");

            m_viewer.ReadIniFile(fi, section);
            // The camera is read first and then fitted to the GL control's client area, so the
            // loaded view matches the current control size.
            m_viewer.SetView(glControl1.ClientRectangle, false);

            //--Legend--
            prefix = "Legend";
            fi.ReadControl(m_legend, section, prefix + ".CTL");
            m_legend.ReadIniFile(fi, section, prefix, false);

            // A hidden legend is not refreshed or synced to the 3D overlay after it is loaded.
            if (m_legend.Visible)
            {
                m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
                SyncLegendOverlay3D();
                m_legend.Invalidate();

            }


            LoadIniTimeFrame(fi, section);

            //--- "CellInfo
            prefix = "CellInfo";
            fi.ReadControl(lblCellInfo, section, prefix + ".CTL");

            string str = fi.ReadString(section, prefix + ".Text", "").ToString();
            lblCellInfo.Text = str.Replace("#", "\n");

            // A visible cell-info label with empty text is hidden instead of being drawn empty.
            if (lblCellInfo.Visible)
            {
                if (!string.IsNullOrEmpty(lblCellInfo.Text))
                {
                    lblCellInfo.Invalidate();
                }
                else
                {
                    lblCellInfo.Visible = false;
                }
            }
            timeControl1.TimeArray.ReadIniFile(fi, string.Format("{0}.TimeFormat", section), "");
            Light.ReadIniFile(fi, section + ".Light", "");
            // Redraw and control reset come last, once the time format and light have been loaded.
            ReDraw();
            ResetControls();

        }

        // Check the positon of Layer control
        private void QA_CheckLayerControlPosition()
        {
            System.Drawing.Rectangle rect = Screen.FromControl(this).WorkingArea;

            int paddingW = 5;
            int paddingH = 5;

            int MaxWidth = glControl1.Width;
            int MaxHeigh = glControl1.Height;
            // The layer control is reset when it starts within 5 pixels of the left or top edge,
            // or when its size is zero or larger than the GL control.
            if (layerControl1.Left < paddingW ||
                layerControl1.Top < paddingH ||
                layerControl1.Width <= 0 || layerControl1.Width > MaxWidth ||
                layerControl1.Height <= 0 || layerControl1.Height > MaxHeigh)
            {
                // The reset places it at (10, 10) with half the GL control's size. For an 800 by
                // 600 control that is 400 by 300.
                layerControl1.Left = 10;
                layerControl1.Top = 10;
                layerControl1.Width = MaxWidth / 2;
                layerControl1.Height = MaxHeigh / 2;
                return;
            }
        }


        #endregion
    }
}
