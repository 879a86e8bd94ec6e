/*
 * Draws the 3D view and keeps its camera, bounds and layer times in step. The shared state is the
 * layer list m_layers, the viewer m_viewer, and the scene bounds m_bounds, which are mapped
 * through _toViewer before the viewer uses them. ControlsIC and GetCompareModelsVolume pick a time
 * index from the model's time series and reload layer data for it, using a tolerance-based
 * TimeComparer. A frame is drawn in passes. DrawRasters draws image and elevation layers,
 * DrawVectors draws the other layers with bottom-elevation surfaces in a later loop,
 * DrawFlightPath adds and draws a camera path, and DrawTexts draws labels, 3D text and the
 * watermark. Most methods end by invalidating glControl1 to queue a repaint.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeHelpers;
using TimeComparer = EVRALIX.Common.TimeSeries.TimeComparer;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.EFDC.Export;
using EVRALIX.Interfaces;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.Geometries;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, IFormTimeUpdater
    {
        //==============================
        // GetCompareModelsVolume
        //
        // Reads in the EFDC data for the updated compare model cell volume computations
        //==============================
        private void GetCompareModelsVolume(CompositeLayerVolume layer, double time)
        {
            // A layer with a fixed time, or a hidden layer, keeps the data it has and nothing is
            // reloaded.
            if (layer.FixedTime || !layer.IsVisible) return;

            double[] times;
            TimeComparer tc = new TimeComparer(m_manager.TimeArray.Tolerance);
            int idx = 0;
            double t = m_model.Timing.TBEGIN;
            // GetTimes returns the parameter's time series and sets idx to the entry matched to
            // the requested time; t stays at TBEGIN when there is no series.
            times = m_model.GetTimes(layer.Parameter.ID, time, out idx, false, layer.ClassOption);
            if (times != null)
                t = times[idx];
            // The reload is skipped only when the layer already holds this time within tolerance
            // and idx is not the first entry; at idx 0 the data is reloaded even if the time
            // matches.
            if (idx != 0 && tc.Equals(layer.Time, time))
                return;
            if (times != null)
            {
                // A requested time before the first or after the last series time resets idx to 0,
                // while t keeps the value read earlier; with times {0,1,2} and time 5, idx becomes
                // 0.
                if (tc.Compare(time, times[0]) == -1 || tc.Compare(times[times.Length - 1], time) == -1) idx = 0;
            }
            // A null level is set to 0 before the base and secondary layers are loaded.
            if (layer.Level == null)
                layer.Level = 0;
            EFDC_Layer baseLayer = layer.BaseLayer;
            // Both layers are loaded for the same t and idx; they are passed by ref, so the call
            // may replace the objects held in baseLayer and subLayer, and AssignData_Volume runs
            // only after both loads.
            EFDC_Layers.ChangeViewOptions3D(m_viewer, baseLayer.ID, baseLayer.Model,
                baseLayer.Parameter.ID, t, idx, ref baseLayer, null, diag, false);
            EFDC_Layer subLayer = layer.SecondaryLayer;
            EFDC_Layers.ChangeViewOptions3D(m_viewer, subLayer.ID, subLayer.Model,
                subLayer.Parameter.ID, t, idx, ref subLayer, null, diag, false);
            layer.AssignData_Volume();
        }
        private void timerTracking_Tick(object sender, EventArgs e)
        {
            // The timer is stopped after its first tick, so each Start gives exactly one redraw.
            ReDraw();
            timerTracking.Stop();
        }

        //==============================
        // ControlsIC
        //
        // 
        //==============================
        public void ControlsIC()
        {
            // When the selected layer is a camera-path overlay, its visibility decides whether the
            // flight path is shown.
            OverlayLayer flight_layer = layerControl1.SelectedLayer as OverlayLayer;
            if (flight_layer != null && flight_layer.Type == LayerType.CameraPath)
            {
                m_flight.ShowPath = flight_layer.IsVisible;
            }

            EFDC_Layer el=layerControl1.SelectedLayer as EFDC_Layer;
            if (el == null)
                return;

            // Since && binds tighter than ||, PropWashMeshLayer and ShipTrackLayer take this
            // branch whatever the values of UseGlobal, IsVisible and FixedTime.
            if (!timeControl1.UseGlobal && el.IsVisible && !el.FixedTime &&
                (el is LPTLayer || el is EE_Surface || el is EE_Vector2D || el is EE_Layer3D) ||
                (el is PropWashMeshLayer || el is ShipTrackLayer))
            { // Use the layer times in favor of the Pre-Set Times
                // m_IsInProgress is true only while the time control and the layer data are being
                // rebound.
                m_IsInProgress = true;
                el.TimeIdx = timeControl1.Index;
                // SetTimeArray installs the layer's own time array, so the Julian display flag is
                // saved first and copied onto the new array.
                bool isJ = timeControl1.TimeArray.IsJulian;
                timeControl1.SetTimeArray(m_manager, GetTimeArray(el.Parameter.ID), el.TimeIdx);
                timeControl1.TimeArray.IsJulian = isJ;

                // The time is in days since the model's DateBase; a control value 2 days 12 hours
                // after DateBase gives 2.5.
                double time = timeControl1.Value.Subtract(m_model.Timing.DateBase).TotalDays;
                BindLayerData(el, time, false);
                m_IsInProgress = false;
            }
            else if (!el.IsVisible)
            {   // added 11.28.17.. otherwise negative numbers show up.
                // For a hidden layer, the cell-info label is hidden and the time control is
                // rebuilt from the layer times.
                lblCellInfo.Visible = false;
                SetTimeControlByLayerTimes();
            }

            // A repaint is queued for every selected EFDC layer, whichever branch ran.
            glControl1.Invalidate();
        }

        #region Method Bindings

        //==============================
        // Layer_ViewExtent
        //
        // event handler from each layer sent to the viewer in order to set the viewing
        // bounds properly. called while loading each layer.
        //==============================
        public void Layer_ViewExtent(Object sender, EventArgs e)
        {
            EVRALIX.Bounds bounds;
            // The sender must be an EVRALIX.Bounds, or this cast throws InvalidCastException.
            bounds = (EVRALIX.Bounds)sender;
            m_bounds = bounds;
            // ViewExtent applies the stored bounds to the viewer once GL is loaded.
            ViewExtent();
        }

        #endregion


        #region Viewer Method

        //==============================
        // ViewSide
        //
        // sets the viewing direction to face the model from above or from one of the 4 sides
        // 0 = view from above
        // 1 = see the left side
        // 2 = see the right side
        // 3 = see from one end
        // 4 = see from opposite end
        //==============================
        //==============================
        // ViewFullExtent
        //
        // 
        //==============================
        public void ViewSide(int tag)
        {
            SetStandardView3D(tag);
            glControl1.Invalidate();
        }

        public void ViewFullExtent()
        {
            // Resets the old viewer's camera to look at the origin from +Z, and re-fits the 3D
            // camera, which draws the frames, to the scene.
            m_viewer.LookAt(new Vector3(0, 0, 0), new Vector3(0, 0, 1), true);
            FitCamera3D();
            glControl1.Invalidate();
            this.Cursor = Cursors.Default;
        }

        //==============================
        // ViewExtent
        //
        // 
        //==============================
        public void ViewExtent()
        {
            // Before GL is loaded nothing happens, but m_bounds keeps any value its caller stored.
            if (!gl_loaded)
                return;
            // The scene bounds are mapped into viewer coordinates through _toViewer before they
            // are assigned.
            m_viewer.Bounds.Assign(m_bounds.Transform(_toViewer));
            // The control's GL context is made current first, so SetView acts on this control.
            glControl1.MakeCurrent();
            m_viewer.SetView(glControl1.ClientRectangle, false);
            glControl1.Invalidate();
        }

        //==============================
        // InitializeView
        //
        // initialize the viewer once the GL is loaded with all
        // options and positions set.
        //==============================
        public void InitializeView()
        {
            EVRALIX.Bounds bounds = m_bounds.Transform(_toViewer);
            m_viewer.Bounds.Assign(bounds);
            m_viewer.SetView(glControl1.ClientRectangle, false);

            // Default layers are added after the initial bounds are set, and UpdateBounds then
            // recomputes the bounds with those layers included.
            AddDefaultLayers();

            m_viewer.UpdateBounds();
            glControl1.Invalidate();

            this.layerControl1.Location = new Point(5, 5);
            this.lblCellInfo.Visible = false;
            // The label sits to the right of the layer control with a 5 pixel gap, since the
            // control starts at x = 5.
            this.lblCellInfo.Location = new Point(this.layerControl1.Width + 10, 5);

        }

        //==============================
        // ReDraw
        //
        // flags the layers to re-draw
        //==============================
        public void ReDraw(bool flag = false)
        {
            // With flag true the control repaints at once through Refresh and the view is left as
            // it is; otherwise the view is recomputed for the current client size and only a
            // repaint is queued.
            if (flag)
            {
                glControl1.Invalidate();
                glControl1.Refresh();
            }
            else
            {
                m_viewer.SetView(glControl1.ClientRectangle, false);
                glControl1.Invalidate();
            }
        }

        // in order to prevent the 3D space being populated by all the 2D data
        // they will be held in a separate layer and rendered underneath and behind
        // from a low to heigh sea level.  This is done in order to be visible to
        // the viewer AND not to be influenced by the 3D depth buffers

        //==============================
        // DrawRasters
        //
        // 
        //==============================
        public void DrawRasters()
        {
            // The list is walked backwards, so the layer at index 0 is drawn last and ends up over
            // the others.
            for (int i = m_layers.Count - 1; i >= 0; i--)
            { // Reverse Order of Raster Images to ensure application
                if(m_layers[i] is GeoImageLayer)
                    (m_layers[i] as GeoImageLayer).Draw(m_viewer);
                else if (m_layers[i] is DemLayer)
                    (m_layers[i] as DemLayer).Draw3D(m_viewer); 
                else if (m_layers[i] is RasterLayer)
                    (m_layers[i] as RasterLayer).Draw(m_viewer);
                else if (m_layers[i] is TinLayer)
                    (m_layers[i] as TinLayer).Draw(m_viewer);
            }

        }

        //==============================
        // DrawVectors
        //
        // 
        //==============================
        public void DrawVectors()
        {
            for (int i = 0; i < m_layers.Count; i++)
            {
                object ly = m_layers[i];
                // Every item is cast to Layer, so an item of any other type throws here.
                if (!((Layer)ly).IsVisible) continue;
                // The first matching type test wins, so each layer is drawn at most once in this
                // loop.
                if(ly is EE_Volume)
                    (ly as EE_Volume).Draw3D(m_viewer);
                else if (ly is EE_Surface)
                {
                    // Bottom-elevation surfaces are skipped here and drawn in the second loop.
                    if ((int)(ly as EE_Surface).Parameter.ID != (int)EVRALIX.Common.Enums.Parameters.Bottom_Elevation)
                        (ly as EE_Surface).Draw3D(m_viewer);
                }
                else if (ly is EE_Layer3D)
                {
                    if ((int)(ly as EE_Layer3D).Parameter.ID != (int)EVRALIX.Common.Enums.Parameters.Bottom_Elevation)
                        (ly as EE_Layer3D).Draw3D(m_viewer);
                }
                else if (ly is OverlayLayer)
                    (ly as OverlayLayer).Draw3D(m_viewer);
                else if (ly is GridLayer)
                    (ly as GridLayer).Draw3D(m_viewer);
                else if (ly is MaskLayer)
                    (ly as MaskLayer).Draw3D(m_viewer);
                else if (ly is LPTLayer)
                    (ly as LPTLayer).Draw3D(m_viewer);
                else if (ly is EE_Vector3D)
                    (ly as EE_Vector3D).Draw3D(m_viewer); // From 3D
                else if (ly is EFDC_Layer)
                    (ly as EFDC_Layer).Draw3D(m_viewer);
                else if (ly is Layer &&
                    !(ly is GeoImageLayer ||
                      ly is DemLayer ||
                      ly is RasterLayer ||
                      ly is TinLayer))
                    (ly as Layer).Draw3D(m_viewer);
            }
            // Display Bottom Layer Last for Transparency
            for (int i = 0; i < m_layers.Count; i++)
            {

                // This second pass draws only the bottom-elevation EE_Surface and EE_Layer3D
                // layers, after all the others.
                object ly = m_layers[i];
                if (!((Layer)ly).IsVisible) continue;
                if (ly is EE_Surface)
                {
                    if ((int)(ly as EE_Surface).Parameter.ID == (int)EVRALIX.Common.Enums.Parameters.Bottom_Elevation)
                        (ly as EE_Surface).Draw3D(m_viewer);
                }
                else if (ly is EE_Layer3D)
                {
                    if ((int)(ly as EE_Layer3D).Parameter.ID == (int)EVRALIX.Common.Enums.Parameters.Bottom_Elevation)
                        (ly as EE_Layer3D).Draw3D(m_viewer);
                }
            }
        }
        //==============================
        // GetFlightPathLayer
        //
        // 
        //==============================
        public OverlayLayer GetFlightPathLayer(out int cnt)
        {
            // When there are several camera-path overlays, the last one in the list is returned.
            OverlayLayer flightPath = null; // Ensure just one flight path...
            for (int i = 0; i < m_layers.Count; i++)
            {
                object ly = m_layers[i];
                if ((ly is OverlayLayer) && (ly as OverlayLayer).Type == LayerType.CameraPath)
                    flightPath = (OverlayLayer)ly;
            }
            // cnt is the total number of layers, not the number of flight paths.
            cnt = m_layers.Count;
            return flightPath;
        }
        public void DrawFlightPath(View3D viewer, bool selectionMode = false)
        {
            // The method returns early when the path is hidden, so the ShowPath test further down
            // is always true when it runs.
            if (!m_flight.ShowPath) return;

            OverlayLayer flightPath = null; // Ensure just one flight path...
            for (int i = 0; i < m_layers.Count; i++)
            {
                object ly = m_layers[i];
                if (ly is OverlayLayer && (ly as OverlayLayer).Type == LayerType.CameraPath)
                    flightPath = (OverlayLayer)ly;
            }
            if (flightPath == null)
            {
                // With no camera-path layer in the list, one is read from m_flight.FileName and
                // added to m_layers, so later calls find it instead of reading the file again.
                flightPath = new OverlayLayer(m_viewer, true);
                flightPath.SetCoordSys(_coordSys, false);
                flightPath.ReadFromFile(m_flight.FileName, true);
                flightPath.Name = String.Format("Flight Path ({0})", Path.GetFileName(m_flight.FileName));

                flightPath.Type = LayerType.CameraPath;
                // An empty file returns before the layer is added, so the next call reads the file
                // again.
                if (flightPath.Objects == null || flightPath.Objects.Count <= 0) return;
                List<Polyline3D> points = new List<Polyline3D>();
                for (int i = 0; i < flightPath.Objects.Count; i++)
                {
                    object obj = flightPath.Objects[i];
                    if (obj is Polyline3D)
                    {
                        Polyline3D path = obj as Polyline3D;
                        if (path.PointCount > 2)
                            points.Add(path);
                    }
                }
                points.Add(m_flight.Path); // Add Camera Movement
                flightPath.FileName = m_flight.FileName;
                m_layers.AddLayer(flightPath);
                // The scene bounds are widened to take in the new path.
                m_bounds.Check(flightPath.Bounds);
            }
            if (m_flight.ShowPath)
            {
                flightPath.IsVisible = m_flight.ShowPath;
                flightPath.IsSmooth = m_flight.Smooth > 0;
                flightPath.Draw3D(m_viewer);
            }
        }

        //==============================
        // DrawTexts
        //
        // 
        //==============================
        public void DrawTexts()
        {
            // Label layers are drawn in reverse list order, as in DrawRasters.
            for (int i = m_layers.Count - 1; i >= 0; i--)
            { // Reverse Order of Label Layers
                object ly = m_layers[i];
                // IsView3D is set to true only for this draw call, so the flag is false again once
                // the label layer has been drawn.
                if (ly is LabelLayer)
                { // Changed for Hydrographs to project into 3D Space 12.29.2016
                    (ly as LabelLayer).IsView3D = true;
                    (ly as LabelLayer).Draw(m_viewer);
                    (ly as LabelLayer).IsView3D = false;
                }
            }
            // The viewer's 3D text is drawn after the labels, and the watermark is drawn last, on
            // top of everything.
            m_viewer.DrawText3D(_toViewer);
            DrawWatermarkOverlay();
        }

        #endregion
    }
}
