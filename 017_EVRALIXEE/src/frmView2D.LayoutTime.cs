/*
 * Keeps the 2D view in step with the model's time and grid, and handles the measurement readout
 * and the go-to-cell and go-to-time commands. UpdateTime turns a DateTime into days since the
 * run's base date and refreshes water depth and, with morphology on, bottom elevation. It then
 * walks m_layers and dispatches on layer type. EFDC layers go through BindLayerData, which uses
 * GetLayerTimes to pick a time index and a snapped time before rebinding with
 * ViewLayerBinding.Bind2DH. The shared state includes m_model, m_layers, m_viewer, m_IsInProgress
 * and the wait cursor, and the wait cursor is cleared both on success and in the catch block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;
using Bitmap = System.Drawing.Bitmap;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using StringFormat = System.Drawing.StringFormat;

namespace EVRALIX.EE
{
    public partial class frmView2D
        : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        /// <summary>
        /// Reports the measured path on the status bar. Every segment counts toward the total
        /// length, but ΔX, ΔY, the angles and Length come from the last segment only. Angle(T) is
        /// measured from +X counterclockwise and Angle(C) from +Y toward +X. For a last segment
        /// with dx=3 and dy=4, Length is 5, Angle(T) is 53.13° and Angle(C) is 36.87°.
        /// </summary>
        private void ShowMeasurement()
        {
            List<Point3D> path = MeasurePathPoints();
            // With fewer than two points there is no segment, and the status text is left as it
            // was.
            if (path.Count < 2)
                return;

            List<(double x, double y)> utmPoints = new List<(double x, double y)>(path.Count);
            foreach (Point3D pt in path)
                utmPoints.Add(_toUtm != null ? Cartography.Transform(_toUtm, pt.X, pt.Y) : (pt.X, pt.Y));

            double totalLengthM = 0;
            for (int i = 1; i < utmPoints.Count; i++)
            {
                double dx = utmPoints[i].x - utmPoints[i - 1].x;
                double dy = utmPoints[i].y - utmPoints[i - 1].y;
                totalLengthM += Math.Sqrt(dx * dx + dy * dy);
            }

            // The earlier count check guarantees lastIdx is at least 1, so lastIdx - 1 is a valid
            // index.
            int lastIdx = utmPoints.Count - 1;
            double segDx = utmPoints[lastIdx].x - utmPoints[lastIdx - 1].x;
            double segDy = utmPoints[lastIdx].y - utmPoints[lastIdx - 1].y;
            double segLengthM = Math.Sqrt(segDx * segDx + segDy * segDy);
            double angleT = Math.Atan2(segDy, segDx) * 180.0 / Math.PI;
            double angleC = Math.Atan2(segDx, segDy) * 180.0 / Math.PI;

            string lengthUnit = "m";
            double lengthFactor = 1.0;
            // The unit depends on the total length, not on the last segment, and one factor scales
            // every printed length. In English units a total of 2000 m exceeds one mile and prints
            // as 1.243 miles. In metric, 1500 m prints as 1.500 km.
            if (m_unit == UnitSystem.English)
            {
                // 1609.34 is metres per mile, and the two factors convert metres to miles and to
                // feet.
                if (totalLengthM > 1609.34) { lengthUnit = "miles"; lengthFactor = 0.0006213727366498068; }
                else { lengthUnit = "feet"; lengthFactor = 3.280839895013123; }
            }
            else if (totalLengthM > 1000)
            {
                lengthUnit = "km"; lengthFactor = 0.001;
            }

            string text = string.Format("Measurement: ΔX = {0:F3} {5}, ΔY = {1:F3} {5}, Angle(C) = {2:F2}°, Angle(T) = {3:F2}°, Length = {4:F3} {5}",
                lengthFactor * segDx, lengthFactor * segDy, angleC, angleT,
                lengthFactor * segLengthM, lengthUnit);
            // The total is added only when there is more than one segment; the segment count is
            // the point count minus one.
            if (utmPoints.Count > 2)
                text += string.Format(", Total = {0:F3} {1} over {2} segments", lengthFactor * totalLengthM, lengthUnit, utmPoints.Count - 1);
            tsslStatusLabel.Text = text;
        }

        /// <summary>
        /// A null model is ignored. Rebinding the same instance only refreshes the form title. A
        /// new model clears the rose host, retargets the selection, recomputes the coordinate
        /// system and then resets the viewer bounds from m_bounds through _toViewer.
        /// </summary>
        void BindToModel(Model model)
        {
            if (model == null)
                return;
            bool sameModel = ReferenceEquals(model, m_model);
            m_model = model;
            if (!sameModel)
            {
                m_roseHost.Clear();
                m_selection.Model = model;
                UpdateModelCoordSys();
                m_viewer.Bounds.Assign(m_bounds.Transform(_toViewer));
                SetTitles(model.ProjectTitle, model.RunTitle);
            }
            UpdateFormTitle();
        }

        /// <summary>
        /// Delegates entirely to LayoutSerializer and returns its result.
        /// </summary>
        public bool LoadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true, bool loadTitle = false, Model model = null)
        {
            return LayoutSerializer.LoadIniFile(fi, section, isLocation, isShow, loadTitle, model);
        }

        /// <summary>
        /// EFDC layers drop their cached display lists and recompute their coordinate systems, and
        /// boundary layers regenerate their labels. The cast assumes every entry in m_layers is a
        /// Layer.
        /// </summary>
        public void UpdateGridLayers()
        {
            for (int i = 0; i < m_layers.Count; i++)
            {
                Layer layer = (Layer)m_layers[i];
                if (layer is EFDC_Layer)
                {
                    (layer as EFDC_Layer).ClearDisplayList();
                    (layer as EFDC_Layer).UpdateCoordSys();
                }
                if (layer is BoundaryLayer)
                    (layer as BoundaryLayer).GenerateLabels();
            }
        }

        /// <summary>
        /// The call is ignored before the form is loaded, and a global time push is ignored when
        /// the time control is not following global time.
        /// </summary>
        public virtual void UpdateTime(bool global, DateTime timeValue, bool isAnimate)
        {
            int timeIdx = 0;
            if (!m_IsLoaded)
                return;
            if (global && !timeControl1.UseGlobal)
                return;

            try
            {
                // Model times are days since the run's base date, so the DateTime is converted to
                // that scale.
                double time = timeValue.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
                double t = m_manager.TimeArray.Tolerance;

                // Only global requests are clamped to the result range. With result times from 0
                // to 10 days, a request for 12 days becomes 10.
                if (global && m_model.Results.Times != null && m_model.Results.Times.Length > 0)
                {
                    if (time < m_model.Results.Times[0])
                        time = m_model.Results.Times[0];
                    else if (time > m_model.Results.Times[m_model.Results.Times.Length - 1])
                        time = m_model.Results.Times[m_model.Results.Times.Length - 1];
                }

                if (m_active_mode == MouseMode.CellEdit)
                {
                    ControlsIC(layerControl1.SelectedLayer, m_selection.Objects.Count);
                    m_editing_mode = IsCellEditingMode();
                }
                if (m_active_mode != MouseMode.CopyCell)
                    plCopyCell.Visible = false;

                Cursor = Cursors.WaitCursor;

                m_viewSettings.IsAnimate = isAnimate;
                m_IsInProgress = true;
                if (timeControl1.UseGlobal)
                    timeControl1.SetTime(timeValue);
                // Water depth is reloaded only for a time index above zero.
                m_model.GetTimes(Parameters.WaterDepth, time, out timeIdx, false, -1);

                if (m_model.Results.IsOutputWSReady && timeIdx > 0)
                    m_model.Results.GetWaterDepth((double)time, timeIdx, null, false, false);

                // With morphology on, timeIdx is overwritten by the bottom-elevation lookup. That
                // is the value the habitat layers below receive.
                if (m_model.IsMorphologyOn)
                {
                    m_model.GetTimes(Parameters.Bottom_Elevation, time, out timeIdx, false, -1);
                    if (m_model.Results.IsOutputWCReady && timeIdx > 0)
                        m_model.Results.GetBottomElevation((double)time, timeIdx, null, false);
                }

                string rtDetail = RenderTiming.Enabled ? $"timeIdx={timeIdx} time={time:F3}" : null;
                using (var rtScope = RenderTiming.Begin("Host2D.UpdateTime", rtDetail))
                {
                    // ADCP layers take the DateTime and the tolerance, composite layers reload
                    // their compared models, and habitat layers get the time and index directly
                    // before refetching. Non-EFDC layers of any other type hit continue, so they
                    // neither widen the bounds nor trigger autoscaling.
                    for (int k = 0; k < m_layers.Count; k++)
                    {
                        Layer layer = (Layer)m_layers[k];
                        if (layer is ADCPLayer)
                        {
                            (layer as ADCPLayer).UpdateTime(timeValue, t);
                        }
                        else if (layer is CompositeLayer)
                        {
                            GetCompareModels((CompositeLayer)layer as CompositeLayer, time);
                        }
                        else if (layer is CompositeVector)
                        {
                            GetCompareModels((CompositeVector)layer as CompositeVector, time);
                        }
                        else if (layer is HabitatLayer)
                        {
                            ((Layer)(layer as HabitatLayer)).Time = time;
                            ((Layer)(layer as HabitatLayer)).TimeIdx = timeIdx;
                            HabitatLayer lyr = layer as HabitatLayer;
                            lyr.GetData();
                            lyr.ReDraw();
                        }
                        else
                        {
                            if (!(layer is EFDC_Layer))
                                continue;
                            BindLayerData((EFDC_Layer)layer as EFDC_Layer, time, isAnimate);
                        }
                        // The layer set's bounds are widened to include each processed layer.
                        m_layers.Bounds.Check(layer.Bounds);

                        if (layer is EE_Surface)
                            AutoScaleView((EE_Surface)layer as EE_Surface);
                    }

                    // The redraw, time frames and cell info update once after all layers are
                    // bound, and only then are the progress flag and the cursors reset.
                    ReDraw();
                    UpdateTimeFrames(global, time);
                    GetCellInfo(true);
                    m_IsInProgress = false;
                    Cursor = Cursors.Default;
                    m_parent.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the requested time and shown in the diagnostic
                // window. The progress flag and both cursors are reset so the form does not stay
                // in its busy state.
                Console.WriteLine($"UpdateTime failed at {timeValue:yyyy-MM-dd HH:mm:ss}: {ex}");
                IODiagnostic.Instance.SetText(ex.Message, true);
                m_IsInProgress = false;
                m_parent.Cursor = Cursors.Default;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebinds one side of a comparison to the given time reference. It keeps that side's own
        /// model, parameter, vertical domain and ID.
        /// </summary>
        private static EFDC_Layer RebindComparisonSide(EFDC_Layer side, TimeRef when) =>
            ViewLayerBinding.Bind2DH(
                side.Model,
                FieldRequest.FromLayer(side, side.Parameter.ID, VerticalMode.DomainFor(side.Parameter)),
                when,
                side,
                side.ID);

        /// <summary>
        /// The defaults are index 0 and the run start time. A null layer, or a hidden layer that is
        /// not fixed in time, returns those defaults. A fixed-time layer looks up its own stored
        /// time instead of the requested one.
        /// </summary>
        public void GetLayerTimes(EFDC_Layer layer, double time, out int timeIdx, out double curTime)
        {
            double[] times;
            TimeComparer comparer = new TimeComparer(m_manager.TimeArray.Tolerance);
            timeIdx = 0;
            curTime = m_model.JsonInputData.RunControl.Timing.StartTime;
            if (layer == null)
                return;
            if (layer.FixedTime)
                time = layer.Time;
            else if (!layer.IsVisible)
                return;

            // The layer's own time list is used when it has one; otherwise the model supplies
            // times for the layer's parameter and class option.
            if (layer.Times == null || !layer.Times.Any())
            {
                times = m_model.GetTimes(layer.Parameter.ID, time, out timeIdx, false, layer.ClassOption);
            }
            else
            {
                times = layer.Times;
                timeIdx = GetTimeIdx(times, time);
            }

            if (times != null && !float.IsNaN((float)time))
            {
                // Prop-wash and ship-track layers keep the index found above. Every other layer is
                // re-snapped with FindTime.
                if (layer is PropWashMeshLayer || layer is ShipTrackLayer)
                {
                    if (!(times != null && times.Length > 0 && (time < times[0] || time > times[times.Length - 1])) && layer is PropWashMeshLayer)
                    {
                        List<ShipInfo> powers = m_model.PropWash.GetShip(layer.ClassOption, true);
                        if (powers != null && powers.Count > 0)
                        {
                            bool onOff = powers[0].IsPowerOn(time);
                        }
                    }
                }
                else
                {
                    timeIdx = (int)m_model.Results.FindTime(times, time, 1);
                }
            }

            if (times != null)
            {
                // Before the drifters' start time, LPT layers show index 0.
                if (layer is LPTLayer && time < m_model.LPTModule.DrifterBeg)
                    timeIdx = 0;

                // An in-range index gives that stored time, except that prop-wash and ship-track
                // layers keep the exact requested time. An out-of-range index falls back to the
                // run start.
                if (timeIdx >= 0 && timeIdx < times.Length)
                {
                    curTime = layer is PropWashMeshLayer || layer is ShipTrackLayer ? time : times[timeIdx];
                }
                else
                {
                    curTime = m_model.JsonInputData.RunControl.Timing.StartTime;
                }
            }
            else
            {
                curTime = m_model.JsonInputData.RunControl.Timing.StartTime;
                timeIdx = 0;
            }
            if (!(layer is PropWashMeshLayer) && !(layer is ShipTrackLayer) && timeIdx != 0 && comparer.Equals(layer.Time, time))
                return;
        }

        /// <summary>
        /// The rebind is skipped for hidden or fixed-time layers, and for layers already at this
        /// time with a nonzero index unless force is set. Bottom elevation is always rebound.
        /// </summary>
        void BindLayerData(EFDC_Layer layer, double time, bool isAnimate = false, bool force = false)
        {
            bool skip = !layer.IsVisible || layer.FixedTime
                || (!force && layer.TimeIdx != 0 && layer.Time == time);
            if (layer.Parameter.ID == Parameters.Bottom_Elevation)
                skip = false;
            if (skip)
                return;

            string rtDetail = RenderTiming.Enabled ? layer.Name : null;
            using (var rtScope = RenderTiming.Begin("Host2D.BindLayerData", rtDetail))
            {
                int timeIdx = 0;
                double curTime = m_model.JsonInputData.RunControl.Timing.StartTime;
                // Only these layer types are rebound; other EFDC layers passed in are left
                // untouched.
                if (layer is EE_Surface || layer is EE_Vector2D || layer is LPTLayer || layer is PropWashMeshLayer
                    || layer is ShipTrackLayer || layer is TrackLayer<CycloneTrack>)
                {
                    GetLayerTimes(layer, time, out timeIdx, out curTime);
                    // A missing level defaults to 0 before the field request is built from it.
                    if (layer.Level == null)
                        layer.Level = 0;

                    if (layer is TrackLayer<CycloneTrack>)
                        (layer as TrackLayer<CycloneTrack>).Time = time;

                    // Bind2DH returns the layer to use from here on, and the remaining steps apply
                    // to that returned instance.
                    layer = ViewLayerBinding.Bind2DH(
                        layer.Model,
                        FieldRequest.FromLayer(layer, layer.Parameter.ID, VerticalMode.DomainFor(layer.Parameter)),
                        new TimeRef(curTime, timeIdx),
                        layer,
                        layer.ID);
                    layer.Viewer = m_viewer;

                    // The colour range is limited to the visible region, mapped back to world
                    // coordinates through _fromViewer.
                    if (layer is EE_Surface)
                        (layer as EE_Surface).SetViewColorRange(MapLayerBridge.ViewRegionWorld(m_viewer, _fromViewer));
                    else if (layer is LPTLayer)
                        (layer as LPTLayer).SetViewColorRange(MapLayerBridge.ViewRegionWorld(m_viewer, _fromViewer));

                    layer.ReDraw();
                    // The colour bar is kept in step with the layer's current ramp.
                    if (layer.ColorBar != null)
                        layer.ColorBar.ColorRamp = layer.ColorRamp;
                }
            }
        }

        public void RemoveTimingFrame(TimeFrame frame)
        {
            glControl1.Controls.Remove(frame);
        }

        /// <summary>
        /// Asks for a cell (L index, or J and I), selects it and, when zooming is on, centres the
        /// view on it with the chosen number of cells across.
        /// </summary>
        void GoToCell()
        {
            bool useIJ = false, zoom = true;
            string text = "";
            int nCells = 8;
            var dlg = new frmGotoCell();
            SetControlCenter(dlg);
            if (dlg.ShowDialog(this) != DialogResult.OK) return;
            dlg.GetValues(ref useIJ, ref text, ref zoom, ref nCells);
            text = text.Trim();
            // The input is split on spaces, commas, periods, colons and tabs. In J/I mode the
            // first two numbers go to Grid.Cell in the order typed, extra numbers are ignored and
            // unparseable ones become 0.
            string[] parts = text.Split(new[] { ' ', ',', '.', ':', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Cell cell = null;
            // L numbers are entered 1-based, as Grid.Cell(int) takes them.
            if (!useIJ && int.TryParse(text, out int l)) cell = m_model.Grid.Cell(l);
            else if (useIJ && parts.Length > 1) cell = m_model.Grid.Cell(Utilities.ParseInt(parts[0], 0), Utilities.ParseInt(parts[1], 0));
            if (cell == null)
            {
                DialogService.Show("Bad cell index.", EE_Config.ApplicationName());
                return;
            }
            m_selection.Clear(false);
            m_selection.Add(cell);
            if (zoom)
            {
                // The cell count is held at a minimum of one. For 8 cells and a DX of 20, the
                // half-width is 80, so the view spans 160 units centred on the cell.
                if (nCells < 1) nCells = 1;
                double hx = nCells * cell.DX / 2.0, hy = nCells * cell.DY / 2.0;
                // The extent is built in model coordinates and then transformed into viewer space.
                ViewExtent(new EVRALIX.Bounds(cell.Xc - hx, cell.Xc + hx, cell.Yc - hy, cell.Yc + hy).Transform(_toViewer), false, 0.0);
            }
            GetCellInfo(true);
            glControl1.Invalidate();
        }

        /// <summary>
        /// Opens the time dialog with the range given both as days and as dates. The range comes
        /// from the model results under global time and from the time control's own list otherwise.
        /// When that list is empty, nothing is shown.
        /// </summary>
        void GotoTime()
        {
            if (timeControl1.UseGlobal && m_model.Results.Times != null && m_model.Results.Times.Length > 0)
            {
                double timeStart = m_model.Results.Times[0];
                double timeEnd = m_model.Results.Times[m_model.Results.Times.Length - 1];
                DateTime timeStartValue = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(timeStart);
                DateTime timeEndValue = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(timeEnd);
                ShowTimeInputDialog(timeStart, timeEnd, timeStartValue, timeEndValue);
            }
            else
            {
                DateTime[] times = timeControl1.Times;
                if (times == null || times.Length == 0)
                    return;
                DateTime timeStart = times[0];
                DateTime timeEnd = times[times.Length - 1];
                var baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
                // The dates are converted to days since the base date so that both branches pass
                // the same kinds of values to ShowTimeInputDialog.
                double timeStartValue = (timeStart - baseDate).TotalDays;
                double timeEndValue = (timeEnd - baseDate).TotalDays;
                ShowTimeInputDialog(timeStartValue, timeEndValue, timeStart, timeEnd);
            }
        }
    }
}
