/*
 * Manages the layers of the 3D view held in the shared m_layers list: it resets redraw flags,
 * builds the list of visible layers to draw, draws the selection highlight, rebinds field layers
 * to a time, builds a water-surface layer and captures the GL control to images. Visibility is
 * decided by the layer tree when a layer has a tree adapter, and by the layer's own flag
 * otherwise. AnimateBlanking sweeps one bound (I, J or K) of the blanking layers across a range,
 * one frame per step, and awaits a delay between steps. When video output is requested, each frame
 * goes through GetBitmap into a frames folder, and the video is built at the end.
 * RefreshParameterLayers makes the GL context current before calling BindLayerData, so the
 * rebinding runs against this control.
 */
using EVRALIX.Common.OpenGL;
using OpenTK.GLControl;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Enums;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Common.Numerics;
using EVRALIX.Visualization.Composition;
using EVRALIX.Visualization.Rendering;
using System.Threading.Tasks;
using System.Threading;

namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, EVRALIX.Interfaces.IFormTimeUpdater,
                              IView3DLayoutHost, IViewLayoutHost, IView3DLayerFactory, IViewLayerFactory
    {

        /// <summary>
        /// Sets IsReDrawn to the value of reset on every Layer entry and skips other entries. With
        /// the default false it only clears the flags; with true it also forces each layer to
        /// rebuild through ReDraw.
        /// </summary>
        private void ResetDrawLayers(bool reset = false)
        {

            for (int idx = 0; idx < m_layers.Count; idx++)
            {
                // m_layers holds plain objects, so only entries that are a Layer are touched.
                if (m_layers[idx] is Layer)
                {
                    Layer drawlayer = (Layer)m_layers[idx];

                    drawlayer.IsReDrawn = reset;
                    if (reset)
                        drawlayer.ReDraw();
                }
            }

        }

    // Visible layers, in draw order.
    private List<Layer> SceneLayerSnapshot()
    {
        // The same m_sceneSnapshot list is cleared and refilled on each call, so a list returned
        // earlier is overwritten by the next call.
        m_sceneSnapshot.Clear();
        for (int idx = 0; idx < m_layers.Count; idx++)
          if (m_layers[idx] is Layer l && IsEffectivelyVisible(l))
            m_sceneSnapshot.Add(l);
        return m_sceneSnapshot;
    }

    // Policy: the live graph decides while the adapter is bound; the legacy
    // flag is the fallback for non-host layers.
    private bool IsEffectivelyVisible(Layer layer)
    {
        // Without a tree projection or an adapter for this layer, the adapter is null, and so is
        // the leaf.
        LegacyLayerMapAdapter adapter = m_treeProjection?.AdapterFor(layer);
        LayerLeafNode leaf = adapter != null ? m_layerTree.FindLeaf(adapter) : null;
        // Example: a layer with no adapter whose IsVisible is true counts as visible; a layer with
        // a leaf counts as visible only when the leaf's EffectiveVisible is true, whatever its own
        // flag says.
        return leaf != null ? leaf.EffectiveVisible : layer.IsVisible;
    }

    private void ReportSceneFault(Layer layer, Exception ex)
    {
    }

    // Draws the current selection highlight into the 3D scene.
    private void DrawSelectionScene(IRenderContext ctx, IViewport view)
    {
        // Returns without drawing when m_frameSceneState does not hold a SceneState.
        if (m_frameSceneState is not SceneState state) return;
        // The selection height is used only when the selected layer is an EFDC_Layer and the
        // selection holds exactly one entry, which is a Cell; otherwise 0 is passed.
        SelectionHighlight.DrawScene(ctx, ref state, view, m_viewer, _toViewer,
            (m_selectedLayer is EFDC_Layer && m_selection.Count == 1 && m_selection[0] is Cell cell)
                ? cell.SelectionHeight : 0f, false);
    }


#region "Animate BLANKing"
        /// <summary>
        /// Being async void, this returns to the caller at the first await while the sweep carries
        /// on on the UI thread, awaiting a delay between frames. It does nothing when no blanking
        /// settings are present.
        /// </summary>
        public async void AnimateBlanking()
        {
            if (m_blank == null)
                return;

            // The capture resolution is fixed once from the current client size and reused for
            // every frame, and later by AutoExport.
            m_ResolutionSize = m_blank.VideoOptions.GetResolutionSize(glControl1.ClientSize);
            // A new token source for each run; cancelling it interrupts the delay that is pending.
            tokenSource = new CancellationTokenSource();
            Utilities.isEscape = false;

            // Orders the range so the loops count correctly whichever way it was entered. Example:
            // FromIndex 10 and ToIndex 3 give blankFrom 3 and blankTo 10.
            int blankFrom = Math.Min(m_blank.FromIndex, m_blank.ToIndex);
            int blankTo = Math.Max(m_blank.FromIndex, m_blank.ToIndex);

            this.Cursor = Cursors.WaitCursor;

            // Keep the blanking sweep registered with the viewer for the
            // duration of the animation.
            using var sweep = new BlankingSweepScope(m_blank.Layers, m_blank.Index,
                                                     m_viewer, () => glControl1.Invalidate());

                // Delay between frames in milliseconds; it is passed to Task.Delay.
                int delay = m_blank.Delay;


                // Frame rate from the delay, using integer division: 200 ms gives 5 fps and 300 ms
                // gives 3 fps. A delay of 1000 ms or more leaves FrameRate unchanged.
                if (delay < 1000)
                    m_blank.VideoOptions.FrameRate = 1000 / delay;

                // For video output, a frames folder is created and the frame before any sweep step
                // is saved as frame0001.
                if (m_blank.ToAVI || m_blank.ToMP4)
                {
                    imgPath = FolderEE.CreateFramesFolder(m_model.WorkPath);

                    frameCount = 0;

                    bmp = GetBitmap(m_ResolutionSize);
                    bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                }

                // Reverse sweeps the upper bound (I2, J2 or K2) down from blankTo to blankFrom,
                // and a cyclic run then sweeps it back up. The other branch sweeps the lower bound
                // (I1, J1 or K1) up and then back down.
                if (m_blank.Reverse)
                {
                    for (int i = blankTo; i >= blankFrom; i--)
                    {
                        //  Have to loop because it doesn't seem to update when a layer loses focus.
                        if (Utilities.AskToESC("Animation"))
                            break;

                        foreach (EFDC_Layer layer in m_blank.Layers)
                        {
                            // Index 1 picks I, 2 picks J and 3 picks K. Any other value changes no
                            // bound, but the layer is still updated.
                            switch (m_blank.Index)
                            {
                                case 1:
                                    layer.I2 = i;
                                    break;
                                case 2:
                                    layer.J2 = i;
                                    break;
                                case 3:
                                    layer.K2 = i;
                                    break;
                            }
                            // Rebuilds the layer's 3D geometry at its current time and time index,
                            // so only the new bound changes the picture.
                            layer.Update3D(m_viewer, layer.Time, layer.TimeIdx);
                        }

                        // Refresh repaints at once rather than queuing a paint, so the capture
                        // below sees the updated bound.
                        glControl1.Refresh();

                        if (m_blank.ToAVI || m_blank.ToMP4)
                        {
                            bmp = GetBitmap(m_ResolutionSize);
                            frameCount++;
                            // frameCount goes up before the name is built, so names carry on from
                            // the first frame. Example: after frame0001, frameCount becomes 1 and
                            // this saves frame0002.
                            bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                            bmp.Dispose();
                        }

                        // Once cancellation has been requested and no fresh token has replaced it,
                        // the delay is skipped.
                        if (!tokenSource.IsCancellationRequested)
                        {
                            try
                            {
                                await Task.Delay(delay, tokenSource.Token);
                            }
                            catch (TaskCanceledException ex)
                            {
                                // Cancelling during the wait asks the user. Yes ends this loop; no
                                // continues with a fresh token so later delays work again.
                                if (Utilities.AskToESC("Animation"))
                                    break;
                                else
                                    tokenSource = new CancellationTokenSource();

                            }
                        }
                    }

                    // The return leg starts again from blankFrom, so the last index of the first
                    // leg is drawn once more at the start of the return leg.
                    if (m_blank.Cyclic)
                    {
                        // Walks the upper bound back up from blankFrom to blankTo after the
                        // downward pass.
                        for (int i = blankFrom; i <= blankTo; i++)
                        {
                            if (Utilities.AskToESC("Animation"))
                                break;

                            foreach (EFDC_Layer layer in m_blank.Layers)
                            {
                                switch (m_blank.Index)
                                {
                                    case 1:
                                        layer.I2 = i;
                                        break;
                                    case 2:
                                        layer.J2 = i;
                                        break;
                                    case 3:
                                        layer.K2 = i;
                                        break;
                                }
                                layer.Update3D(m_viewer, layer.Time, layer.TimeIdx);
                            }
                            glControl1.Refresh();

                            if (m_blank.ToAVI || m_blank.ToMP4)
                            {
                                frameCount++;
                                bmp = GetBitmap(m_ResolutionSize);
                                bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                                bmp.Dispose();
                            }

                            if (!tokenSource.IsCancellationRequested)
                            {
                                try
                                {
                                    await Task.Delay(delay, tokenSource.Token);
                                }
                                catch (TaskCanceledException ex)
                                {
                                    if (Utilities.AskToESC("Animation"))
                                        break;
                                    else
                                        tokenSource = new CancellationTokenSource();
                                }
                            }
                        }
                    }


                }
                else
                {
                    // Forward sweep: the lower bound moves from blankFrom up to blankTo, one frame
                    // per index.
                    for (int i = blankFrom; i <= blankTo; i++)
                    {
                        if (Utilities.AskToESC("Animation"))
                            break;

                        foreach (EFDC_Layer layer in m_blank.Layers)
                        {
                            switch (m_blank.Index)
                            {
                                case 1:
                                    layer.I1 = i;
                                    break;
                                case 2:
                                    layer.J1 = i;
                                    break;
                                case 3:
                                    layer.K1 = i;
                                    break;
                            }
                            layer.Update3D(m_viewer, layer.Time, layer.TimeIdx);
                        }
                        glControl1.Refresh();


                        if (m_blank.ToAVI || m_blank.ToMP4)
                        {
                            // Same numbering as the reverse sweep: the counter goes up first, then
                            // the frame is saved under the next number.
                            frameCount++;
                            bmp = GetBitmap(m_ResolutionSize);
                            bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                            bmp.Dispose();
                        }

                        if (!tokenSource.IsCancellationRequested)
                        {
                            try
                            {
                                await Task.Delay(delay, tokenSource.Token);
                            }
                            catch (TaskCanceledException ex)
                            {
                                if (Utilities.AskToESC("Animation"))
                                    break;
                                else
                                    tokenSource = new CancellationTokenSource();
                            }
                        }
                    }

                    // The return leg starts again from blankTo, so the top index is drawn once
                    // more.
                    if (m_blank.Cyclic)
                    {
                        // Walks the lower bound back down from blankTo to blankFrom.
                        for (int i = blankTo; i >= blankFrom; i--)
                        {
                            if (Utilities.AskToESC("Animation"))
                                break;

                            foreach (EFDC_Layer layer in m_blank.Layers)
                            {
                                switch (m_blank.Index)
                                {
                                    case 1:
                                        layer.I1 = i;
                                        break;
                                    case 2:
                                        layer.J1 = i;
                                        break;
                                    case 3:
                                        layer.K1 = i;
                                        break;
                                }
                                layer.Update3D(m_viewer, layer.Time, layer.TimeIdx);
                            }

                            glControl1.Refresh();


                            if (m_blank.ToAVI || m_blank.ToMP4)
                            {
                                frameCount++;
                                bmp = GetBitmap(m_ResolutionSize);
                                bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                                bmp.Dispose();
                            }

                            if (!tokenSource.IsCancellationRequested)
                            {
                                try
                                {
                                    await Task.Delay(delay, tokenSource.Token);
                                }
                                catch (TaskCanceledException ex)
                                {
                                    if (Utilities.AskToESC("Animation"))
                                        break;
                                    else
                                        tokenSource = new CancellationTokenSource();
                                }
                            }
                        }
                    }
                }

                // Builds the video from all frames saved in the frames folder during this run.
                if (m_blank.ToAVI || m_blank.ToMP4)
                    m_blank.VideoOptions.CreateVideoFromFrames(imgPath);

                // Queues a final repaint after the sweep, and the wait cursor is then restored.
                glControl1.Invalidate();

                this.Cursor = Cursors.Default;
        }

#endregion
        /// <summary>
        /// Drags the cell-info label while m_MoveCellInfo is set. The mouse position is in label
        /// coordinates, and the label follows the cursor, so the stored press point stays valid.
        /// Example: m_oldX 100 and e.X 110 move the label 10 pixels right.
        /// </summary>
        private void lblCellInfo_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_MoveCellInfo) return;

            lblCellInfo.Location = new Point(lblCellInfo.Location.X - (m_oldX - e.X), lblCellInfo.Location.Y - (m_oldY - e.Y));

            lblCellInfo.Refresh();
        }

        /// <summary>
        /// Hands the current layer list to the layer control and queues a repaint so both show the
        /// same layers.
        /// </summary>
        private void UpdateLayerControl(object sender, EventArgs e)
        {
            layerControl1.Layers = m_layers;
            glControl1.Invalidate();
        }


        /// <summary>
        /// Opens the view-option dialog for adding a layer at the time shown on the time control.
        /// The legend is refreshed only when the dialog ends with OK.
        /// </summary>
        private void AddLayer_Click(object sender, EventArgs e)
        {
            EVRALIX.Data.InputDataModels.RunControl.Timing timing = this.m_model.JsonInputData.RunControl.Timing;
            double time = this.timeControl1.GetTime(timing.BaseDate);

            // The option dialog gets the shared layer list and the layer control, so it works on
            // the same layers this view draws.
            frmViewOpt layerInfo = new frmViewOpt(this, m_manager, time, m_model, this.layerControl1, m_layers,false,true);

            layerInfo.Text = "3D View Option";

            layerInfo.Icon = this.Icon;

            // Prepares the dialog's layer controls before it is centred and shown.
            layerInfo.SetLayerControls();
            EVRALIX.Common.Utilities.SetControlCenter(this, layerInfo);

            if (layerInfo.ShowDialog(this) == DialogResult.OK)
                RefreshLegend3D();
        }

        /// <summary>
        /// Same dialog as AddLayer_Click, but it is switched into edit mode before showing. The
        /// water-surface layer's OnModifyData event is also wired to this method.
        /// </summary>
        public void EditLayer_Click(object sender, EventArgs e)
        {
            EVRALIX.Data.InputDataModels.RunControl.Timing timing = this.m_model.JsonInputData.RunControl.Timing;
            double time = this.timeControl1.GetTime(timing.BaseDate);

            frmViewOpt layerInfo = new frmViewOpt(this, m_manager, time, m_model, this.layerControl1, m_layers,false,true);

            layerInfo.Text = "3D View Option";

            layerInfo.Icon = this.Icon;

            layerInfo.EditLayer_Click();

            EVRALIX.Common.Utilities.SetControlCenter(this, layerInfo);

            if (layerInfo.ShowDialog(this) == DialogResult.OK)
                RefreshLegend3D();
        }

        /// <summary>
        /// Rebinds a time-dependent field layer to the given time. Fixed-time and hidden layers
        /// return unchanged, and only surface, 2D vector, LPT, grid, prop-wash mesh and ship-track
        /// layers are rebound.
        /// </summary>
        private void BindLayerData(EFDC_Layer layer, double time, bool isAnimate = false)
        {
            if (layer.FixedTime)
                return;

            if (layer.FixedTime || !layer.IsVisible)
                return;

            int timeIdx = 0;
            // Start time used as the default; GetLayerTimes replaces it, and the index, inside the
            // branch below.
            double curTime = m_model.JsonInputData.RunControl.Timing.StartTime;

            if (layer is EE_Surface || layer is EE_Vector2D || layer is LPTLayer || layer is GridLayer || layer is PropWashMeshLayer || layer is ShipTrackLayer)
            {
                // Resolves the time index and time the layer should use for the requested time.
                GetLayerTimes(layer, time, out timeIdx, out curTime);

                // A missing level is set to 0 so the field request has one to read.
                if (layer.Level == null)
                    layer.Level = 0;

                // Builds the field request and binds the layer to it.
                var request = FieldRequest.FromLayer(layer, layer.Parameter.ID,
                    VerticalMode.DomainFor(layer.Parameter));
                // Bind3D returns the layer to use from here on, so later steps act on the returned
                // instance. The last argument is the inverse of isAnimate.
                layer = ViewLayerBinding.Bind3D(layer.Model, request,
                    new TimeRef(curTime, timeIdx), layer, m_viewer, layer.ID,
                    !isAnimate);

                layer.ReDraw();

                // Has the manager reload its data after the rebinding.
                m_manager.RefreshData();

                // Keeps the color bar's ramp in step with the layer's ramp after rebinding.
                if (layer.ColorBar != null)
                    layer.ColorBar.ColorRamp = layer.ColorRamp;
            }

        }
    


        /// <summary>
        /// Rebinds every EFDC layer whose parameter matches par. It does nothing before GL has
        /// loaded or without a model.
        /// </summary>
        public void RefreshParameterLayers(Parameters par)
        {
            if (!gl_loaded || m_model == null) return;
            // Makes this control's GL context current so the 3D updates in BindLayerData go to
            // this view.
            glControl1.MakeCurrent();
            // Time in days from the base date, in the form BindLayerData takes.
            double time = timeControl1.Value.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
            bool anyBound = false;
            foreach (object l in m_layers)
            {
                if (l is EFDC_Layer el && el.Parameter != null && el.Parameter.ID == par)
                {
                    BindLayerData(el, time);
                    anyBound = true;
                }
            }
            // Repaints only when at least one layer was rebound.
            if (anyBound) glControl1.Invalidate();
        }

        /// <summary>
        /// Returns the volume, grid and 3D vector layers, in the order they appear in m_layers.
        /// </summary>
        public List<EFDC_Layer> GetAnimatableLayers()
        {
            List<EFDC_Layer> layers = new List<EFDC_Layer>();

            for (int i = 0; i < m_layers.Count; i++)
            {
                if (m_layers[i] is EE_Volume)
                    layers.Add((EFDC_Layer)m_layers[i]);
                else if (m_layers[i] is GridLayer)
                    layers.Add((EFDC_Layer)m_layers[i]);
                else if (m_layers[i] is EE_Vector3D)
                    layers.Add((EFDC_Layer)m_layers[i]);
            }

            return layers;
        }

        /// <summary>
        /// Builds a single-color, semi-transparent water-surface layer from the depth and bottom
        /// elevation at the current time, and adds it to the view.
        /// </summary>
        private void ViewWaterSurface(Model model)
        {
            // The new ID is one more than the current layer count; with 3 layers it is 4.
            int id = m_layers.Count + 1;

            // One color, applied across the whole layer
            System.Drawing.Color c = System.Drawing.Color.FromArgb(127, 0, 250, 255);

            // Alpha 127 in the color and opacity 50 in the scheme both set the transparency of the
            // surface.
            OneColorScheme monoColors = new OneColorScheme(c);
            monoColors.Type = ColorFillStyle.SingleColor;
            monoColors.SingleColor = c;
            monoColors.Opacity = 50;

            Parameter data = model.GetParameter(Parameters.WaterElevation);

            // Depth and bottom at the time on the time control, as the grid layer reads them (the
            // grid's own depths when there is no output).
            double time = timeControl1.GetTime(model.Timing.DateBase);
            float[] dep = model.Results.GetWaterDepth(time, timeControl1.Index);
            float[] bot = model.Results.GetBottomElevation(time, timeControl1.Index);

            float[] vals = new float[model.Grid.LC];
            for (int i = 0; i < model.Grid.LC; i++)
                vals[i] = dep[i] > model.HOFF ? bot[i] + dep[i] : float.NaN;

            EE_Surface waterSurfLayer = new EE_Surface(id, model, data, null, true, View3DType.SurfaceGradient);
            waterSurfLayer.UpdateData3D(vals, monoColors);

            // Builds the 3D geometry at time 0 and index 0, which is where TimeIdx is also set
            // below.
            waterSurfLayer.Update3D(m_viewer, 0, 0);

            waterSurfLayer.IsView3D = true;    //  Has to be, otherwise they won;t be drawn

            waterSurfLayer.IsReDrawn = true;
            waterSurfLayer.BackMode = PolygonMode.Fill;
            waterSurfLayer.Parameter = data;
            FieldLayerNaming.ApplyGeneratedName(waterSurfLayer, data.Desc);
            waterSurfLayer.FixedLayer = true;  //There is only one option for this layer, so set this to true to avoid the layer item dialog to show up
            waterSurfLayer.LayerOption = 0;
            waterSurfLayer.FixedTime = false;     //set this so that when adding datetime changed events texts will show on the layer item view
            waterSurfLayer.TimeIdx = 0;

            waterSurfLayer.ID = id;
            // Editing this layer opens the same dialog as EditLayer_Click, and its view-extent
            // request goes to Layer_ViewExtent.
            waterSurfLayer.OnModifyData += EditLayer_Click;
            waterSurfLayer.OnViewExtent += Layer_ViewExtent;

            AddLayer(waterSurfLayer);

        }


        /// <summary>
        /// Event handler that sinks a DEM layer against the model's bottom. It acts only when the
        /// sender is a DemLayer and a model is loaded.
        /// </summary>
        public void SinkDEM(object sender, EventArgs e)
        {
            Model model = m_model;
            if (model == null) return;

            if (!(sender is DemLayer)) return;

            // Repaints only when SinkDEM returns true.
            if (((DemLayer)sender).SinkDEM(model.GetBottom))
                glControl1.Invalidate();
        }

        // Capture current 3D frame.  When size is specified, the returned image
        // is rendered to that resolution.  Pass border=true to include the window
        // chrome as well.
        public Bitmap GetBitmap(Size? size, bool border = false)
        {
            // Captures the GL control at the requested size. Without a border this image is
            // returned as it is.
            Bitmap control = new EVRALIX.Common.Graphics.ControlsCapture(glControl1).Capture(size);

            if (!border)
                return control;

            // With a border, the whole window is captured, and the control image is drawn over it
            // below.
            Bitmap win = EVRALIX.Common.SystemHelpers.WinCapture.PrintWindow(this.Handle);

            // Centres the control image across the window and places it at three quarters of the
            // height difference. Example: a 1000x800 window with an 800x600 image puts it at x
            // 100, y 150.
            using (Graphics g = Graphics.FromImage(win))
                g.DrawImage(control, (win.Width - control.Width) / 2.0F,
                                     (win.Height - control.Height) * 3.0F / 4);
            return win;
        }

        // Automatically capture current 3D frame to a file
        public void AutoExport(string exportfile)
        {
            // Captures at m_ResolutionSize, the field AnimateBlanking sets, and saves in the
            // format ImageLib picks from the file name.
            Bitmap bmp = GetBitmap(m_ResolutionSize);
            ImageFormat imgf = EVRALIX.Common.FileFormats.ImageLib.GetImageFormat(exportfile);
            bmp.Save(exportfile, imgf);
        }

    }
}
