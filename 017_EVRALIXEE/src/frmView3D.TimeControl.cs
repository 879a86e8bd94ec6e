/*
 * Drives this 3D view through time and handles its direct mouse and file input. Time requests from
 * the scroll bar, the local/global switch, toolbar item clicks and time-frame "go to" clicks all
 * end in UpdateTime, which refreshes cell selection heights, rebinds each data layer and overlay
 * to the new time, redraws, and then updates the time frames. In global mode the form follows and
 * feeds the main form's shared time array; in local mode it narrows its own time control to the
 * times of the first visible, time-varying layer. m_IsInProgress is shared state that stops scroll
 * events from re-entering UpdateTime while a time change is being applied. The same part also
 * drags selected 3D objects across the z = 0 plane, tests rays against bounding boxes and loads
 * overlay files into the layer list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    // Implements IFormTimeUpdater to allow use with a global Time Control.
    // Use an instance of TimeControl and allow user preset control in this
    // form. Set sizing and anchoring to bottom
    public partial class frmView3D : frmBase, EVRALIX.Interfaces.IFormTimeUpdater, IView3DLayoutHost, IViewLayoutHost,
        IView3DLayerFactory, IViewLayerFactory
    {
        /// <summary>
        /// Standard slab-method ray/AABB test in 3D. Returns the entry point on hit.
        /// </summary>
        private static bool RayHitsBounds(EVRALIX.Visualization.Scene3D.Ray3d ray, EVRALIX.Visualization.Scene3D.Bounds3d b, out OpenTK.Mathematics.Vector3d point)
        {
            point = default;
            var o = ray.Origin;
            var d = ray.Direction;
            // The hit interval starts unbounded, and each axis slab can only narrow it.
            var tMin = double.NegativeInfinity;
            var tMax = double.PositiveInfinity;
            const double eps = 1e-12;
            for (int axis = 0; axis < 3; axis++)
            {
                var o_a = Comp(o, axis);
                var d_a = Comp(d, axis);
                var mn = Comp(b.Min, axis);
                var mx = Comp(b.Max, axis);
                // A ray parallel to this slab never crosses its planes, so it misses unless the
                // origin already lies between them; in that case this axis adds no limit.
                if (System.Math.Abs(d_a) < eps)
                {
                    if (o_a < mn || o_a > mx) return false;
                    continue;
                }
                // These are the ray parameters where the ray meets the slab's min and max planes.
                var t1 = (mn - o_a) / d_a;
                var t2 = (mx - o_a) / d_a;
                // A negative direction component meets the max plane first, so the pair is swapped
                // to keep t1 as the near crossing.
                if (t1 > t2) { var tmp = t2; t2 = t1; t1 = tmp; }
                tMin = System.Math.Max(tMin, t1);
                tMax = System.Math.Min(tMax, t2);
                // Once the latest entry comes after the earliest exit, the slabs share no interval
                // and the ray misses.
                if (tMin > tMax) return false;
            }
            // An exit behind the origin means the whole box lies behind the ray.
            if (tMax < 0) return false;
            // With tMin > 0 the origin is outside the box and tMin is the entry point; otherwise
            // the origin is inside and the interval midpoint is used, e.g. tMin = -2, tMax = 6
            // gives tHit = 2.
            var tHit = tMin > 0 ? tMin : (tMin + tMax) * 0.5;
            // If the midpoint is still negative, e.g. tMin = -10, tMax = 4 gives -3, half the exit
            // distance is used instead (2 here), so the point stays in front of the origin.
            if (tHit < 0) tHit = tMax * 0.5;
            point = o + d * tHit;
            return true;
        }

        /// <summary>
        /// Axis 0 returns X, 1 returns Y, and any other value returns Z.
        /// </summary>
        private static double Comp(OpenTK.Mathematics.Vector3d v, int axis) => axis == 0 ? v.X : axis == 1 ? v.Y : v.Z;


        /// <summary>
        /// Legacy mouse-move handling: navigation cursors, or dragging of selected 3D objects.
        /// </summary>
        private void Legacy3DMouseMove(object sender, MouseEventArgs e)
        {
            // Mouse input is ignored until the GL control has loaded.
            if (!gl_loaded) return;

            // Outside object-selection mode the mouse only changes the cursor for navigation; in
            // selection mode it drags the selected objects.
            if (!m_selectObject)
            {
                // Only the active MDI child reacts, so moving over an inactive view changes
                // nothing.
                if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;

                switch (e.Button)
                {
                    case MouseButtons.Left:
                        break;
                    case MouseButtons.Right:
                        {
                            // Shift+right shows the move cursor and a plain right drag shows the
                            // hand, and m_last is kept so the next move is measured from this
                            // point.
                            if (ModifierKeys == Keys.Shift) Cursor = Cursors.SizeAll;
                            else Cursor = Cursors.Hand;
                            m_last = e.Location;
                            glControl1.Invalidate();
                        }
                        break;
                    case MouseButtons.Middle:
                        Cursor = Cursors.SizeAll;
                        m_last = e.Location;
                        glControl1.Invalidate();
                        break;
                }
            }
            else
            {
                // Only Object3D entries in the selection are moved; other selected items are
                // skipped.
                foreach (var o in ((EVRALIX.Common.SystemHelpers.Selection)m_selection))
                {
                    if (o is Object3D)
                    {
                        // Both the previous and current mouse positions become screen rays, and
                        // m_viewer.Backward turns their two ends into world coordinates.
                        Ray3D beginPlane = new Ray3D(m_last.X, m_last.Y);
                        Ray3D endPlane = new Ray3D(e.X, e.Y);

                        Vector3 start = m_viewer.Backward(beginPlane.End, _fromViewer);
                        Ray3D beginRay = new Ray3D(m_viewer.Backward(beginPlane.Start, _fromViewer), start);
                        start = m_viewer.Backward(endPlane.End, _fromViewer);
                        Ray3D endRay = new Ray3D(m_viewer.Backward(endPlane.Start, _fromViewer), start);

                        // Both world rays are intersected with the plane through the origin with a
                        // +Z normal, so the drag is measured on that plane.
                        Vector3 normal = new Vector3(0.0f, 0.0f, 1.0f);
                        Vector3 origin = new Vector3(0.0f, 0.0f, 0.0f);
                        Vector3 p1 = beginRay.IntersectPlane(origin, normal);
                        Vector3 p2 = endRay.IntersectPlane(origin, normal);

                        // The difference between the two plane hits is the world-space
                        // displacement passed to the object.
                        float dx = p2.X - p1.X;
                        float dy = p2.Y - p1.Y;
                        float dz = p2.Z - p1.Z;

                        (o as Object3D).OnMouseMove(dx, dy, dz);

                        // Moving m_last to the current position makes the next move event supply
                        // only the increment since this one.
                        m_last = e.Location;
                        glControl1.Invalidate();
                    }
                }
            }
        }

        private void Legacy3DMouseUp(object sender, MouseEventArgs e)
        {
            // Only the active MDI child handles the release, and nothing happens before GL has
            // loaded.
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;

            if (!gl_loaded) return;

            // Releasing the button ends a drag: the selection is cleared and the view drops out of
            // selection mode.
            if (m_selectObject)
            {

                m_selection.Clear(false);
                m_selectObject = false;
                glControl1.Invalidate();
            }

            // The cursor is reset before Active_Mode runs.
            this.Cursor = Cursors.Default;
            Active_Mode();
        }

        private void glControl1_LightChanged(object sender, EventArgs e)
        {
            glControl1.Invalidate();
        }

        public void ChangeTimeOptions(object sender, EventArgs e)
        {
            // In global mode this form's time array is pushed to the main form so it can share the
            // change; in local mode, or when the parent is not frmMain, nothing happens.
            if (timeControl1.UseGlobal)
            {
                if (m_parent is frmMain)
                    (m_parent as frmMain).UpdateTimeControl(timeControl1.TimeArray);
            }
        }

        /// <summary>
        /// Update the time control for global of local user session
        /// </summary>
        /// <param name="timeArray"></param>
        public void UpdateTimeControl(EVRALIX.Common.TimeSeries.TimeArray timeArray)
        {
            // Global updates are ignored while this view uses local time; otherwise the array is
            // taken over and the 3D legend is refreshed.
            if (timeControl1.UseGlobal)
            {
                timeControl1.UpdateTimeArray(timeArray);
                RefreshLegend3D();
            }
        }

        /// <summary>
        /// Update frame when current handler has been changed
        /// </summary>
        public void UpdateTimingFrames()
        {
            // Each frame's GotoTimeClicked handler is moved between this form and the main form to
            // match the current time mode.
            if (m_frames == null) return;
            foreach (EVRALIX.Controls.TimeFrame frame in m_frames)
            {
                if (timeControl1.UseGlobal)
                {
                    // The handler is removed before one is added, so repeated calls do not
                    // subscribe the same handler twice.
                    frame.GotoTimeClicked -= OnGotoTime_Click;
                    if (m_parent is frmMain)
                    {
                        frame.GotoTimeClicked += (m_parent as frmMain).OnGotoTime_Click;
                    }
                }
                else
                {
                    if (m_parent is frmMain)
                        frame.GotoTimeClicked -= (m_parent as frmMain).OnGotoTime_Click;
                    frame.GotoTimeClicked += OnGotoTime_Click;
                }
            }
        }

        public void UpdateTimeFrames(bool global, double time)
        {
            //Timing frames must be located here after rendering due to transparency
            foreach (EVRALIX.Controls.TimeFrame frame in m_frames)
            {
                // A newly created frame is attached to the GL control once, with its visibility
                // captured before attaching and assigned again afterwards.
                if (frame.IsNewlyCreated)
                {
                    bool isVisible = frame.Visible;
                    frame.AddToParent(glControl1, false);
                    frame.Visible = isVisible;
                    // The form-level GotoTimeClicked and SettingTimeFrameClicked handlers are
                    // added only when they have subscribers, and the flag is cleared so this runs
                    // once per frame.
                    if (GotoTimeClicked != null)
                    {
                        frame.GotoTimeClicked += GotoTimeClicked;
                    }
                    if (SettingTimeFrameClicked != null)
                    {
                        frame.SettingTimeFrameClicked += SettingTimeFrameClicked;
                    }
                    frame.IsNewlyCreated = false;
                }
                // Every frame gets the viewer angle and the current time on each call.
                frame.Angle = m_viewer.Angle;
                frame.UpdateTime(time);
            }
        }

        /// <summary>
        /// Check local or global for current time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void timeControl1_GlobalCheck(object sender, EventArgs e)
        {
            // global time
            if (timeControl1.UseGlobal)
            {
                // Both modes start from the manager's current index; global mode sets the shared
                // array, and local mode calls CloneTimeArray and then narrows it to the layer
                // times.
                int timIdx = m_manager.TimeIndex;
                timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, timIdx);
            }
            // local time
            else
            {
                int timIdx = m_manager.TimeIndex;
                timeControl1.CloneTimeArray(m_manager, m_manager.TimeArray, timIdx);
                SetTimeControlByLayerTimes();
            }
            // Handlers are rewired after the mode switch so that time-frame clicks reach the right
            // form.
            UpdateTimingFrames();
        }

        private void OnGotoTime_Click(object sender, EventArgs e)
        {
            // The sender carries the target time: a float is taken as days after the model base
            // date, so 1.5 gives the base date plus 36 hours, and a DateTime is used as it is.
            if (sender is float)
            {
                float delta = (float)sender;
                DateTime timeValue = ((Model)m_manager.ActiveModel).JsonInputData.RunControl.Timing.BaseDate.AddDays(delta);
                timeControl1.SetTime(timeValue);
                UpdateTime(true, timeValue, timeControl1.Play);

            }
            else if (sender is DateTime)
            {
                DateTime timeValue = (DateTime)sender;
                timeControl1.SetTime(timeValue);
                UpdateTime(true, timeValue, timeControl1.Play);
            }
        }

        private void SetTimeControlByLayerTimes()
        {
            // Only local mode follows layer times.
            if (timeControl1.UseGlobal) return;
            int ndx = 0;
            // If Layers is null the comparison yields false and the loop does not run.
            while (ndx < layerControl1.Layers?.Count)
            {
                // Only LPT, surface and 2D vector layers are considered; other layer types are
                // stepped over.
                if (!(layerControl1.Layers[ndx] is LPTLayer) && !(layerControl1.Layers[ndx] is EE_Surface) && !(layerControl1.Layers[ndx] is EE_Vector2D)) { ndx++; continue; }
                var layer = (EFDC_Layer)layerControl1.Layers[ndx];
                // The first visible layer that is not fixed in time drives the control, and the
                // loop stops after it; if no layer matches, the control is left unchanged.
                if (layer != null && layer.IsVisible && !layer.FixedTime)
                {
                    // m_IsInProgress is set while the array is replaced, so a TimeScroll raised
                    // meanwhile returns early instead of calling UpdateTime.
                    m_IsInProgress = true;
                    layer.TimeIdx = timeControl1.Index;

                    // The Julian display flag is saved and restored around SetTimeArray, so
                    // swapping in the layer's times keeps the user's display format.
                    bool current = timeControl1.TimeArray.IsJulian;
                    timeControl1.SetTimeArray(m_manager, GetTimeArray(layer.Parameter.ID), layer.TimeIdx);
                    timeControl1.TimeArray.IsJulian = current;

                    m_IsInProgress = false;
                    break;
                }

                ndx++;
            }
        }

        private TimeArray GetTimeArray(Parameters parId)
        {
            int timeIdx = 0;

            // NaN is passed as the time and the returned index is discarded; only the parameter's
            // time list is used, wrapped with the run's base date and start time and the control's
            // current Julian flag.
            return new TimeArray(m_parent, m_model.GetTimes(parId, Double.NaN, out timeIdx), m_model.JsonInputData.RunControl.Timing.BaseDate, m_model.JsonInputData.RunControl.Timing.StartTime, timeControl1.TimeArray.IsJulian);
        }

        public void timeControl1_TimeScroll(object sender, EventArgs e)
        {
            //if some process is still running, no need to do this
            if (m_IsInProgress) return;
            // Scroll updates are local requests (global = false), so they apply even when the view
            // uses local time.
            UpdateTime(false, timeControl1.Value, timeControl1.Play);
        }

        public virtual void UpdateTime(bool global, DateTime timeValue, bool isAnimate)
        {
            int timeIdx = 0;
            // MakeCurrent comes before any layer binding so that GL work in this update targets
            // this view's context.
            if (!gl_loaded) return;
            glControl1.MakeCurrent();
            // Global requests are dropped while this view runs on local time.
            if (global && !timeControl1.UseGlobal) return;

            // time in days for the display time output
            Data.InputDataModels.RunControl.Timing timing = m_model.JsonInputData.RunControl.Timing;

            // real time in days for the model output
            double time = timeValue.Subtract(timing.BaseDate).TotalDays;

            // For global requests, a time before the first or after the last result time, allowing
            // for the manager's tolerance, leaves the view as it is.
            TimeComparer comparer = new TimeComparer(m_manager.TimeArray.Tolerance);
            if (global && m_model.Results.Times != null)
            {
                if (comparer.Compare(time, m_model.Results.Times[0]) == -1 ||
                    comparer.Compare(m_model.Results.Times[m_model.Results.Times.Length - 1], time) == -1)
                    return;
            }

            // The wait cursor and the in-progress flag are cleared again at the end of the timed
            // block.
            this.Cursor = Cursors.WaitCursor;
            m_IsInProgress = true;
            if (timeControl1.UseGlobal)
            {
                timeControl1.SetTime(timeValue);
            }

            // The water-depth time series gives the time index used for depth, bottom elevation
            // and overlay updates.
            this.m_model.GetTimes(EVRALIX.Common.Enums.Parameters.WaterDepth, time, out timeIdx);

            // Scoped timing around the full animation tick (rebind + layer iteration + draw).
            string __rttxt = RenderTiming.Enabled ? ("timeIdx=" + timeIdx + " time=" + time.ToString("F3")) : null;
            using (var __rt = RenderTiming.Begin("Host3D.UpdateTime", __rttxt))
            {
            float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx);
            float[] bottoms = m_model.Results.GetBottomElevation(time, timeIdx);
            // Each cell's selection height is its water surface, depth plus bottom elevation, e.g.
            // 2.5 + 10.0 = 12.5; both arrays must hold at least LC values.
            for (int i = 0; i < m_model.Grid.LC; i++)
                m_model.Grid.Cells[i].SelectionHeight = waterDepth[i] + bottoms[i];

            for (int i = 0; i < m_layers.Count; i++)
            {
                EVRALIX.Common.ViewLayers.Layer item = (EVRALIX.Common.ViewLayers.Layer)m_layers[i];
                if (item is EFDC_Layer)
                {
                    // Composite layers rebind both compared sides, volume composites use their own
                    // path, and any other EFDC layer is bound directly; surfaces then also rescale
                    // their view.
                    if (item is EFDC.CompositeLayer)
                        GetCompareModels(item as EFDC.CompositeLayer, time);
                    else if (item is EFDC.CompositeLayerVolume)
                        GetCompareModelsVolume(item as EFDC.CompositeLayerVolume, time);
                    else if (item is EFDC_Layer)
                        BindLayerData(item as EFDC_Layer, time, isAnimate);

                    if (item is EE_Surface)
                        (item as EE_Surface).AutoScaleView();
                }
                // Overlay layers get the viewer, the time in days and the water-depth index.
                if (item is OverlayLayer)
                    (item as OverlayLayer).Update3D(m_viewer, time, timeIdx);
            }

            // The current exaggeration is stored for picking before the redraw.
            m_pickBakeExaggeration = CurrentExaggeration();
            ReDraw();
            // Time frames are updated only after ReDraw.
            UpdateTimeFrames(global, time);

            m_IsInProgress = false;
            this.Cursor = Cursors.Default;
            m_parent.Cursor = Cursors.Default;
            }
        }

        // Resolve one comparison side through the unified field-query path and bind it as a GL
        // surface.
        private EVRALIX.EFDC_Layer RebindComparisonSide(EVRALIX.EFDC_Layer side, TimeRef when)
        {
            // The request takes the side's own parameter and the vertical mode for that parameter,
            // and the bound result is returned to replace the side.
            var request = FieldRequest.FromLayer(side, side.Parameter.ID, VerticalMode.DomainFor(side.Parameter));
            return ViewLayerBinding.Bind3D(side.Model, request, when, side, m_viewer, side.ID);
        }

        private void GetCompareModels(EFDC.CompositeLayer layer, double time)
        {
            // Layers fixed in time or hidden are not rebound.
            if (layer.FixedTime || !layer.IsVisible) return;

            double[] times;
            TimeComparer comparer = new TimeComparer(m_manager.TimeArray.Tolerance);
            int timeIdx = 0;
            // The run start time is the fallback when the parameter has no time list.
            double actualTime = m_model.JsonInputData.RunControl.Timing.StartTime;

            // The time is snapped to the stored output time at the index found for this parameter
            // and class option.
            times = m_model.GetTimes(layer.Parameter.ID, time, out timeIdx, false, layer.ClassOption);
            if (times != null)
                actualTime = times[timeIdx];
            // if the layer is already at this time there is nothing to update
            if (timeIdx != 0 && comparer.Equals(layer.Time, time)) return;

            // if the time is out of bounds reset the time index
            if (times != null && (comparer.Compare(time, times[0]) == -1 || comparer.Compare(times[times.Length - 1], time) == -1))
                timeIdx = 0;

            // A missing level defaults to 0 before binding.
            if (layer.Level == null) layer.Level = 0;

            var bl = layer.BaseLayer;
            // Both sides are bound with the same TimeRef so they show the same instant, and
            // AssignData then combines them; each result is cast to EE_Surface.
            layer.BaseLayer = (EE_Surface)RebindComparisonSide(bl, new TimeRef(actualTime, timeIdx));
            var sl = layer.SecondaryLayer;
            layer.SecondaryLayer = (EE_Surface)RebindComparisonSide(sl, new TimeRef(actualTime, timeIdx));
            layer.AssignData();
        }

        // When a time scroll item is clicked
        private void timeControl2_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicks are ignored until a time list has been loaded.
            if (timeControl1.TimeArray.Times == null) return;
            UpdateTime(true, timeControl1.Value, timeControl1.Play);
        }

        //synch chart back with layers when selected layer is changed in layer manager
        private void LayerControl_SelectLayer(object sender, EventArgs e)
        {
            ControlsIC();
        }

        /// <summary>
        /// Open layer file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenLayer_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception while loading is shown to the user in an error dialog instead of
                // being thrown.
                OpenFileDialog dlg = new OpenFileDialog();

                dlg.Title = "Open External Layer";
                // The order of the filter entries sets the 1-based FilterIndex that the switches
                // below read.
                dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)" +
                    "|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)" +
                    "|*.xyz;*.p2d;*.txt;*.dat|Label Files(*.lbl,*.xyz,*.dat,*.txt)" +
                    "|*.lbl;*.xyz;*.dat;*.txt|ADCP Data|*.adcp;*.plt;*.txt|Georeferenced Images" +
                    "|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw|DEM Data|*.txt;*.asc;*.grd;*.tb2" +
                    "|Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl" +
                    "|Delft3D RGF Grid (*.grd)|*.grd" +
                    "|3D Overlay Objects|*.dae;*.obj;*.stl;*.ply;*.3mf";
                dlg.FilterIndex = 1;
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                dlg.RestoreDirectory = true;

                // When no UTM zone is set, a zone is computed from the atmospheric module's
                // longitude and latitude.
                if (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0)
                {
                    EVRALIX.Common.Mapping.Projection.UtmZone(m_model.AtmModule.ControlData.Longitude, m_model.AtmModule.ControlData.Latitude);
                }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    LayerType overlayType = LayerType.Generic;
                    // The first entry, which lists all overlay types, maps to BNA; the label, ADCP
                    // and 3D entries are loaded by their own cases below.
                    switch (dlg.FilterIndex)
                    {
                        case 1: overlayType = LayerType.BNA; break;
                        case 2: overlayType = LayerType.LDB; break;
                        case 3: overlayType = LayerType.XYZ; break;
                        case 4: overlayType = LayerType.ADCP; break;
                        case 5: overlayType = LayerType.Geo; break;
                        case 6: overlayType = LayerType.DEM; break;
                        case 7: overlayType = LayerType.Grid; break;
                        case 8: overlayType = LayerType.RGFGRID; break;
                        case 9: overlayType = LayerType.Overlay3D; break;

                    }

                    bool newLayer = true;
                    switch (dlg.FilterIndex)
                    {
                        case 3:  //label (XYZ)
                            {
                                Layer layer = (Layer)m_layers.LoadLabelFile(m_viewer, dlg.FileName, _modelCoordSys,
                                    new EventHandler<EventArgs>(Layer_ViewExtent), newLayer, true);

                                //if layer does not have a projection, ask for it
                                if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
                                {
                                    if (!layer.IsSpatialRef)
                                    {

                                        EVRALIX.Common.Mapping.frmProjection frmP = new EVRALIX.Common.Mapping.frmProjection(_modelCoordSys, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option);
                                        EVRALIX.Common.Utilities.SetControlCenter(this, frmP);
                                        if (frmP.ShowDialog() == DialogResult.OK)
                                        {
                                            layer.SetCoordSys(frmP.CoordSys, false);
                                        }
                                    }
                                }

                                // Assigning the list again refreshes the layer control with the
                                // new layer.
                                layerControl1.Layers = m_layers;
                                glControl1.Invalidate();
                            }
                            break;
                        case 4:  //ADCP
                            {
                                Layer layer = (Layer)m_layers.LoadDataFileADCP(m_viewer, dlg.FileName,
                                    Path.GetFileNameWithoutExtension(dlg.FileName), _modelCoordSys,
                                    new EventHandler<EventArgs>(Layer_ViewExtent), newLayer, true);

                                layerControl1.Layers = m_layers;
                                glControl1.Invalidate();
                            }
                            break;
                        case 9:
                        {
                            // 3D objects are given the run's start and end times and are placed
                            // relative to the grid centroid, cast to single precision.
                            m_layers.TakeTime(m_model.JsonInputData.RunControl.Timing.StartTime, m_model.JsonInputData.RunControl.Timing.EndTime);
                            OpenTK.Mathematics.Vector3 origin = new OpenTK.Mathematics.Vector3((float)m_model.Grid.Centroid.X, (float)m_model.Grid.Centroid.Y,(float)m_model.Grid.Centroid.Z);
                            Layer layer = (Layer)m_layers.LoadVectorDAEFile(m_viewer, dlg.FileName,
                                Path.GetFileNameWithoutExtension(dlg.FileName),
                                LayerType.Overlay3D, _modelCoordSys, null, origin, newLayer, true);

                            layerControl1.Layers = m_layers;
                            glControl1.Invalidate();
                            break;
                        }
                    default:
                        {
                            // default to z bottom
                            if (overlayType == LayerType.DEM)
                            {
                                // DEM layers get the model's bottom lookup and are subscribed to
                                // SinkDEM through OnSink.
                                DemLayer layer = (DemLayer)m_layers.LoadLayerFromFile(m_viewer, overlayType, dlg.FileName, _modelCoordSys,
                                    new EventHandler<EventArgs>(Layer_ViewExtent), newLayer, true, new Func<double, double, float>(m_model.GetBottom), true, null);

                                layer.OnSink += this.SinkDEM;

                                //if layer is not geo referenced ask for the projection
                                if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
                                {
                                    if (!layer.IsSpatialRef)
                                    {
                                        EVRALIX.Common.Mapping.frmProjection frmP = new EVRALIX.Common.Mapping.frmProjection(_modelCoordSys, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option);
                                        EVRALIX.Common.Utilities.SetControlCenter(this, frmP);
                                        if (frmP.ShowDialog() == DialogResult.OK)
                                        {
                                            layer.SetCoordSys(frmP.CoordSys, false);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Layer layer = (Layer)m_layers.LoadLayerFromFile(m_viewer, overlayType, dlg.FileName, _modelCoordSys,
                                    new EventHandler<EventArgs>(Layer_ViewExtent), newLayer, true);

                                //if layer is not geo referenced ask for the projection
                                if (!EVRALIX.Common.Mapping.Projection.ProjectionDefault)
                                {
                                    if (!layer.IsSpatialRef)
                                    {
                                        EVRALIX.Common.Mapping.frmProjection frmP = new EVRALIX.Common.Mapping.frmProjection(_modelCoordSys, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option);
                                        EVRALIX.Common.Utilities.SetControlCenter(this, frmP);
                                        if (frmP.ShowDialog() == DialogResult.OK)
                                        {
                                            layer.SetCoordSys(frmP.CoordSys, false);
                                        }
                                    }
                                }
                            }

                            layerControl1.Layers = m_layers;
                            glControl1.Invalidate();
                            break;
                        }
                    }
                    // The working folder is remembered only after a file has been chosen.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

#region Standard View -------------------------------------------------------
#endregion

        public void ChangeFormStyle(bool show)
        {
            // Hiding also removes the border, the time control and the status bar, and showing
            // restores all three.
            FormBorderStyle = show ? FormBorderStyle.Sizable : FormBorderStyle.None;
            timeControl1.Visible = show;
            statusStrip1.Visible = show;
            ReDraw(false);
        }

    }
}
