namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using EVRALIX.Common;
    using EVRALIX.Common.Enums;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.Numerics;
    using EVRALIX.Common.OpenGL;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Common.UnitConversion;
    using EVRALIX.Common.ViewLayers;
    using EVRALIX.Controls;
    using EVRALIX.Data.InputDataModels.Propwash;
    using EVRALIX.EFDC;
    using EVRALIX.EFDC.ViewLayers;
    using EVRALIX.Interfaces;
    using ProjNet.CoordinateSystems;
    using ProjNet.CoordinateSystems.Transformations;

    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        public void GetHarmonicsData(object sender, System.EventArgs e)
        {
            this.BoundaryEdits.GetHarmonicsData(this, this.m_model, sender, e);
        }

        #region Methods

        #region View2D point rose maker

        // Plots a rose at a cell over the run's time window; a repeat plot at the
        // same cell raises the existing rose instead of opening a duplicate.
        private void VelocityRose_Plot(Cell cell)
        {
            // Any selected layer that is not an EFDC_Layer plots the surface layer. The default
            // time window is the whole run.
            int layerOption = (this.layerControl1.SelectedLayer as EFDC_Layer)?.LayerOption ?? (int)LayerOptionsType.Surface;
            Data.InputDataModels.RunControl.Timing t = this.m_model.JsonInputData.RunControl.Timing;
            // The run's start and end time only fill in the prompt. The user can change them
            // before plotting.
            this.ShowRose(cell, layerOption, t.StartTime, t.EndTime);
        }

        // Single path for creating-or-raising a point rose.
        private void ShowRose(object roseObject, int layerOption, double defaultBegin, double defaultEnd)
        {
            // The selected layer is part of the lookup key as well as the layer option. The same
            // cell plotted from another layer opens its own rose.
            object layer = this.layerControl1.SelectedLayer;

            // One rose per source and layer: a repeat plot raises the existing
            // window instead of opening a duplicate.
            RoseFrame existing = this.m_roseHost.Find(roseObject, layerOption, layer);
            if (existing != null)
            {
                this.m_roseHost.Reveal(existing);
                return;
            }

            // Cancelling the time prompt returns before any frame is created, so there is nothing
            // to dispose.
            if (!RoseFrame.PromptTimeWindow(this, defaultBegin, defaultEnd, out double begin, out double end))
            {
                return;
            }

            var frame = new RoseFrame(this.m_model, roseObject, layerOption, this.m_manager.TimeArray.Tolerance, begin, end);
            // The frame is not yet owned by the host here, so it must be disposed on this path.
            if (!frame.HasData)
            {
                frame.Dispose();
                MessageBox.Show(this, "There is no data to plot in the selected time window.", "Rose Plot", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A source with no map position still gets a rose, with a null anchor and no leader
            // line.
            PointF? anchor = RoseFrameHost.TryGetAnchor(this.m_model, frame, out EVRALIX.Common.Geometry.Point3D data)
                ? this.m_viewer.WorldToScreen(data, _toViewer)
                : (PointF?)null;
            this.m_roseHost.Add(frame, anchor, layer);
        }

        private void SyncRoseLeaders()
        {
            // Leaders are rebuilt from scratch on every call, so moved, hidden or closed frames
            // leave no stale segments.
            var shapes = new List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape>();
            foreach (RoseFrame frame in this.m_roseHost.Frames)
            {
                // Hidden frames and frames without a map anchor get no leader.
                if (!frame.Visible || !RoseFrameHost.TryGetAnchor(this.m_model, frame, out EVRALIX.Common.Geometry.Point3D data))
                {
                    continue;
                }

                PointF anchor = this.m_viewer.WorldToScreen(data, _toViewer);
                // The leader end is found in screen space against the frame bounds, then converted
                // back to world. The segment then stays attached to the data point when the map
                // pans or zooms.
                if (RoseFrameHost.TryGetLeaderEnd(frame.Bounds, anchor, out PointF edge))
                {
                    CursorShapeBridge.BakeSegment(shapes, data, this.m_viewer.ScreenToWorld(edge, _fromViewer), _toViewer, s_cursorPen);
                }
            }

            this.m_roseLeaderLayer.SetShapes(shapes);
            // With no segments, the layer is hidden instead of drawing an empty set.
            this.m_roseLeaderLayer.Visible = shapes.Count > 0;
        }

        private void RefreshRoseFrames()
        {
            foreach (RoseFrame frame in this.m_roseHost.Frames)
            {
                // Only visible frames are refreshed. Hidden ones are skipped.
                if (frame.Visible)
                {
                    frame.Refresh();
                }
            }
        }

        #endregion
        private void FocusOnObject()
        {
            // This needs a loaded GL context and a focused object. It also returns when the object
            // has no position at the current time.
            if (!this.m_GlLoaded || this.m_focusingObject == null) { return; }

            var pt = this.m_focusingObject.MoveSceneTo(this.timeControl1.Value, this.timeControl1.BaseDate);
            if (pt == null) { return; }

            // The centre is compared in scene coordinates. The viewer bounds are converted out,
            // shifted, and converted back.
            var scene = this.m_viewer.Bounds.Transform(_fromViewer);
            var center = scene.Center;

            var dx = pt.X - center.X;
            var dy = pt.Y - center.Y;

            // A shift below 1e-9 in both axes counts as already centred. This skips the camera
            // sync and redraw.
            if (Math.Abs(dx) > 1e-9 || Math.Abs(dy) > 1e-9)
            {
                scene.Offset(dx, dy);

                this.m_viewer.Bounds.Assign(scene.Transform(_toViewer));
                this.SyncCameraFromViewer();
                // The GL context is made current before SetView, which works on the control's
                // client rectangle.
                this.glControl1.MakeCurrent();
                this.m_viewer.SetView(this.glControl1.ClientRectangle);
                this.glControl1.Invalidate();   // it is not safe to call invoke on the OpenGL control
            }
        }

        private void DeleteTrackPoint(ShipTrackLayer lyr, SelectedObject sel)
        {
            // Level above 2 means the selection holds ship, track and point, in that order, in
            // Objects and Indices.
            if (sel.Level > 2)
            {
                ShipInfo si = (ShipInfo)((object[])sel.Objects)[0];
                ShipTrack st = (ShipTrack)((object[])sel.Objects)[1];
                ShipTrackPoint pt = (ShipTrackPoint)((object[])sel.Objects)[2];
                if (st == null || st.track == null)
                { return; }

                // Indices are zero-based and shown one-based. Point index 2 on track index 0 reads
                // "#3 track #1".
                String desc = String.Format("#{0} track #{1} of {2}", sel.Indices[2] + 1, sel.Indices[1] + 1, si.ToString());

                st.track.Remove(pt);

                if (m_UndoRedo != null)
                    m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, (int)ObjectType.ShipTrackDelPt, desc);

                Int32 id = sel.Indices[2];
                // The selection moves to the previous point. Removing index 3 selects index 2.
                // Removing index 0 selects the new first point.
                if (sel.Indices[2] > 0)
                {
                    sel.Indices[2] -= 1;
                    id = sel.Indices[2];
                    if (st.track.Count > 0 && MathHelpers.IsBetween(id, 0, st.track.Count - 1))
                    {
                        ((object[])sel.Objects)[2] = st.track[id];
                        pt = st.track[id];
                    }
                    else
                    {
                        pt = st.track[0];
                        id = 0;
                    }
                }
                else if (st.track.Count > 0)
                {
                    pt = st.track[0];
                    id = 0;
                }

                // A track left with no points is removed from the ship. Selection then moves to
                // the first point of the ship's first remaining track, if it has one.
                if (st.track.Count > 0 && pt != null)
                {
                    sel = new SelectedObject(ObjectType.ShipTrackPoint, lyr, si, sel.Indices[0], st, sel.Indices[1], pt, id, 0, pt.x, pt.y);
                    this.m_selection.Clear(false);
                    this.m_selection.Add(sel);
                }
                else
                {
                    si.Tracks.Remove(st);
                    if (si.Tracks.Count > 0)
                    {
                        st = si.Tracks[0];
                        if (st.track.Count > 0)
                        {
                            pt = st.track[0];
                            sel = new SelectedObject(ObjectType.ShipTrackPoint, lyr, si, sel.Indices[0], st, sel.Indices[1], pt, 0, 0, pt.x, pt.y);
                            this.m_selection.Clear(false);
                            this.m_selection.Add(sel);
                        }
                    }
                }

                lyr.ReDraw();
                this.GetCellInfo(true);
                this.glControl1.Invalidate();
            }
        }

        private void BreakShipTrack(ShipTrackLayer lyr, SelectedObject sel)
        {
            Int32 id = 0;
            ShipTrackPoint pt = null;
            if (sel.Level > 1)
            {
                var s = (ShipInfo)((object[])sel.Objects)[0];
                var t = (ShipTrack)((object[])sel.Objects)[1];
                // Breaking needs a point. A selection at track level only does nothing.
                if (((object[])sel.Objects).Length > 2 && ((object[])sel.Objects)[2] is ShipTrackPoint)
                {
                    id = sel.Indices[2];
                    pt = (ShipTrackPoint)((object[])sel.Objects)[2];

                    var msg = String.Format("Do you want to break ship track #{0} at track point #{1} of {2} (MMSI: {3})?", sel.Indices[1] + 1, id, s.ToString(), s.ShipInfoData.mmsi); ;
                    if (EVRALIX.Common.SystemHelpers.DialogService.Show(msg, "Break ship track", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (pt != null)
                        {
                            // The undo entry is saved before BreakTrack, so it captures the track
                            // while it is still whole.
                            if (m_UndoRedo != null)
                            {
                                var des = String.Format("track #{0} of {1}", sel.Indices[1] + 1, s.ToString());
                                m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, (int)ObjectType.ShipTrackBreak, des);
                            }
                            s.BreakTrack(t, id);
                        }
                        this.glControl1.Invalidate();
                        m_layers.UpdateData();
                        this.GetCellInfo(true);
                    }
                }
            }
        }

        private void DeleteShipTrack(ShipTrackLayer lyr, SelectedObject sel)
        {
            if (sel == null || sel.Level <= 1 || this.m_model.PropWash == null) { return; }
            // Objects[0] must be the ship and Objects[1] the track. Any other selection returns
            // without prompting.
            if (!(((object[])sel.Objects)[0] is ShipInfo s)) { return; }
            if (!(((object[])sel.Objects)[1] is ShipTrack t)) { return; }

            String q;
            // The stronger warning is used when this is the ship's only track, because removing it
            // also removes the ship.
            if (s.Tracks.Count == 1 && s.Tracks[0] == t)
            {
                q = String.Format(
                    "Track #{0} is the only track of {1} (MMSI: {2}).\nDeleting it will also delete the ship. Do you want to continue?",
                    sel.Indices[1] + 1,
                    s.ToString(),
                    s.ShipInfoData.mmsi);
            }
            else
            {
                q = String.Format("Do you want to delete ship track #{0} of {1} (MMSI: {2})?", sel.Indices[1] + 1, s.ToString(), s.ShipInfoData.mmsi);
            }

            if (EVRALIX.Common.SystemHelpers.DialogService.Show(q, "Delete Ship Track", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) { return; }

            // Undo is recorded before anything is removed, so the saved state still contains the
            // track.
            if (m_UndoRedo != null)
            {
                var des = String.Format("track #{0} of {1}", sel.Indices[1] + 1, s.ToString());
                m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, (int)ObjectType.ShipTrackDelete, des);
            }

            s.Tracks.Remove(t);
            // The ship is only removed from the list when no tracks remain. shipRemoved is false
            // whenever the ship still has tracks.
            var shipRemoved = s.Tracks.Count == 0 && m_model.PropWash.Ships.Remove(s);
            // The ship list is pushed back after any removal, so PropWash sees the edited list.
            m_model.PropWash.UpdateShips(m_model.PropWash.Ships);
            this.m_selection.Clear(false);

            // if all tracks of the focused ship was deleted
            if (lyr.ActiveMSSI != 0 & shipRemoved == true)
            {
                this.m_layers.Remove(lyr);
                this.lblCellInfo.Visible = false;
            }
            else
            {
                lyr.ReDraw();
                this.GetCellInfo(true);
            }

            this.glControl1.Invalidate();
            m_layers.UpdateData();
        }

        private void DeleteShip(ShipTrackLayer lyr, SelectedObject sel)
        {
            if (sel == null || this.m_model.PropWash == null) { return; }
            if (!(((object[])sel.Objects)[0] is ShipInfo s)) { return; }

            var msg = "Do you want to delete ship " + s.ShipInfoData.name + " (MMSI: " + s.ShipInfoData.mmsi.ToString() + ") and her track data?";
            if (EVRALIX.Common.SystemHelpers.DialogService.Show(msg, "Delete Ship", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) { return; }

            // Undo is saved before the ship leaves the list, so the entry still holds her tracks.
            if (m_UndoRedo != null)
            {
                m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, (int)ObjectType.ShipDelete, s.ToString());
            }

            this.m_model.PropWash.Ships.Remove(s);
            m_model.PropWash.UpdateShips(m_model.PropWash.Ships);

            lyr.ReDraw();
            this.m_selection.Clear(false);
            this.glControl1.Invalidate();

            // if the current ship was deleted
            if (lyr.ActiveMSSI != 0)
            {
                this.m_layers.Remove(lyr);
                this.GetCellInfo(true);
            }

            m_layers.UpdateData();
        }

        private void ShowWeightingStation(EditOptions opt)
        {
            // Reset first, so a view, a wind rose or an early return all report no change.
            IsDataSeriesChanged = false;
            if (m_WeightingSeries == null) { return; }
            int id = m_WeightingSeries.ID + 1;
            if (opt == EditOptions.ViewData)
            {
                if (m_WeightingSeries.Type == DataSeriesType.WindWeighting)
                {
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<EVRALIX.EFDC.BoundaryConditions.WindDataSeries>(m_parent, this.m_model, m_model.WindModule.WSER, DataSeriesType.WindWeighting, id);
                }
                else if (m_WeightingSeries.Type == DataSeriesType.AtmosphericWeighting)
                {
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries>(m_parent, this.m_model, m_model.AtmModule.ASER, DataSeriesType.AtmosphericWeighting, id);
                }
                else if (m_WeightingSeries.Type == DataSeriesType.IceWeighting)
                {
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<EVRALIX.EFDC.BoundaryConditions.IceDataSeries>(m_parent, this.m_model, m_model.IceModule.ISER, DataSeriesType.IceWeighting, id);
                }
            }
            else if (opt == EditOptions.EditData)
            {
                if (m_WeightingSeries.Type == DataSeriesType.WindWeighting)
                {
                    // The series list is passed by ref, so the editor can replace the module's
                    // list itself.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EVRALIX.EFDC.BoundaryConditions.WindDataSeries>(m_parent, this.m_model, ref this.m_model.WindModule.WSER, DataSeriesType.WindWeighting, m_WeightingSeries.ID, out IsDataSeriesChanged);
                    ForcingSeriesSwitch.OfferToSwitchOn(this.m_model, DataSeriesType.WindWeighting);
                }
                else if (m_WeightingSeries.Type == DataSeriesType.AtmosphericWeighting)
                {
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries>(m_parent, this.m_model, ref this.m_model.AtmModule.ASER, DataSeriesType.AtmosphericWeighting, m_WeightingSeries.ID, out IsDataSeriesChanged);
                    ForcingSeriesSwitch.OfferToSwitchOn(this.m_model, DataSeriesType.AtmosphericWeighting);
                }
                else if (m_WeightingSeries.Type == DataSeriesType.IceWeighting)
                {
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EVRALIX.EFDC.BoundaryConditions.IceDataSeries>(m_parent, this.m_model, ref this.m_model.IceModule.ISER, DataSeriesType.IceWeighting, m_WeightingSeries.ID, out IsDataSeriesChanged);
                }
            }
            else if (opt == EditOptions.WindRose)
            {
                if (m_WeightingSeries.Type == DataSeriesType.WindWeighting)
                {
                    // ID minus 1 indexes WSER. Any index outside the list falls back to the first
                    // series, so ID 0 plots series 0.
                    int idx = m_WeightingSeries.ID - 1;
                    if (idx < 0 || idx > m_model.WindModule.WSER.Count - 1) { idx = 0; }
                    EVRALIX.EFDC.BoundaryConditions.WindDataSeries wsr = m_model.WindModule.WSER[idx];
                    // A series with no times has no window to offer, so no rose is plotted.
                    if (wsr.Times == null || wsr.Times.Length == 0) { return; }
                    int layerOption = (this.layerControl1.SelectedLayer as EFDC_Layer)?.LayerOption ?? (int)LayerOptionsType.Surface;
                    // The default window is the series' own first and last time, not the run's.
                    ShowRose(wsr, layerOption, wsr.Times[0], wsr.Times[wsr.Times.Length - 1]);
                }
            }
        }

        /// <summary>
        /// Times are clamped to the output range first. start is the last index with Times[i] &lt;=
        /// startTime, and end is the last with Times[i] &lt;= endTime. With Times {0,1,2,3}, a
        /// window of 1.5 to 2.5 gives start 1 and end 2.
        /// </summary>
        private void GetTimeIdx(Double startTime, Double endTime, ref int start, ref int end)
        {
            if (startTime < m_model.Results.Times[0]) { startTime = m_model.Results.Times[0]; }
            if (endTime > m_model.Results.Times[m_model.Results.Times.Length - 1]) { endTime = m_model.Results.Times[m_model.Results.Times.Length - 1]; }
            for (int i = 0; i < m_model.Results.Times.Length; i++)
            {
                // The loop stops at the first time beyond endTime, so start is only searched up to
                // that point.
                if (m_model.Results.Times[i] <= startTime) { start = i; }
                if (m_model.Results.Times[i] <= endTime) { end = i; }
                else { break; }
            }
        }

        private void ShowTimeSeriesContour(Cell cell, EFDC_Layer layer)
        {
            if (m_model.Results.Times == null || m_model.Results.Times.Length < 1)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("There is no Output result data to plot!");
                return;
            }

            // These values are replaced by GetTimeIdx. Non-empty Times means Times[0] <= the
            // clamped start, so start is always set.
            int start = 1, end = 10;

            System.String caption = String.Format("Time Series Contour Start/Stop (i,j={0},{1})", cell.Col, cell.Row);
            Double startTime = m_model.Results.Times[0];
            Double endTime = m_model.Results.Times[m_model.Results.Times.Length - 1];
            EE_General.GenOpts.Caption = caption;

            // Def carries the default text into the option dialog and the edited text back out.
            EE_General.GenOpts.nOpts = 2;
            EE_General.GenOpts.Prompt = new String[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new String[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new String[EE_General.GenOpts.nOpts];

            EE_General.GenOpts.Prompt[0] = "Start Extraction (day):";
            EE_General.GenOpts.Prompt[1] = "Stop Extraction (day):";

            EE_General.GenOpts.Def[0] = startTime.ToString("F3");
            EE_General.GenOpts.Def[1] = endTime.ToString("F3");

            frmOptionView opv = new frmOptionView(null);
            SetControlCenter(opv);
            if (opv.ShowDialog(this) == DialogResult.OK)
            {
                // A failed parse sets the value to 0. For the start time, the clamp in GetTimeIdx
                // then raises it to the first output time.
                Double.TryParse(EE_General.GenOpts.Def[0], out startTime);
                Double.TryParse(EE_General.GenOpts.Def[1], out endTime);
            }
            else if (opv.DialogResult == DialogResult.Abort) { return; }

            GetTimeIdx(startTime, endTime, ref start, ref end);

            this.Cursor = Cursors.WaitCursor;
            EE_TSContour t_ts = new EE_TSContour(start, end, cell, layer, this.m_model);

            // The wait cursor has to be reset on this early return as well.
            if (t_ts.RetValues == null || t_ts.RetValues.Count == 0)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            frmPlotTS ofrmPlotTs = new frmPlotTS(this.MdiParent, this.m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(ofrmPlotTs);

            ofrmPlotTs.ShowbtnCountour(true);
            EFDCChart chart = ofrmPlotTs.EFDC_Chart;
            chart.BottomAxis.Title.Text = "Time";
            EFDCSeries serie = new EFDCSeries(chart);
            serie.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            // These two points set the series extents. X runs from the start to the end output
            // time, and Y from 0 to the contour's ElevMax.
            serie.Add(m_model.Results.Times[start], 0.0);
            serie.Add(m_model.Results.Times[end], t_ts.ElevMax);

            serie.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Height Above Bottom", new Units[] { new UnitLengthMeter(), new UnitLengthFoot() });
            // The height axis takes its model and display units from the HU parameter. Height
            // above bottom then converts the same way as depth.
            serie.YAxis.ModelUnits = m_model.Parameters[EVRALIX.Common.Enums.Parameters.HU].ModelUnits;
            serie.YAxis.DisplayUnits = m_model.Parameters[EVRALIX.Common.Enums.Parameters.HU].DisplayUnits;

            serie.Title = layer.Parameter.Desc;
            serie.IsShowContour = true;
            serie.Contour = t_ts;
            chart.Add(serie);

            ofrmPlotTs.MdiParent = this.MdiParent;
            ofrmPlotTs.EFDC_Chart.MainTitle.Text = m_model.Title;
            ofrmPlotTs.EFDC_Chart.SubTitle.Visible = false;
            ofrmPlotTs.EFDC_Chart.Legend.Title.Text = layer.NameWithUnits;
            ofrmPlotTs.EFDC_Chart.Legend.SubTitle.Text = String.Format("i={0}, j={1}", cell.Col, cell.Row);
            ofrmPlotTs.UpdateAxis(true, false, false);

            this.Cursor = Cursors.Default;

            IODiagnostic.Instance.SetText("Ready...");
            EVRALIX.Common.Utilities.SetControlCenter(this, ofrmPlotTs);
            ofrmPlotTs.Show();
        }

        #endregion

    }
}
