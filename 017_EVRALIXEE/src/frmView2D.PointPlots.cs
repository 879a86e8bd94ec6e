/*
 * Handles point-level actions from the 2D view: opening harmonics and velocity-rose tools for a
 * cell, deleting ship track points or whole ships, viewing or editing the wind, atmospheric or ice
 * series behind a weighting station, and plotting a time-series contour for one cell. The deletes
 * change the model's propwash data, record an undo step, rebuild m_selection, then redraw the
 * layer and invalidate glControl1. The contour plot asks for a start and stop day through the
 * shared EE_General.GenOpts, turns those days into result time indices with GetTimeIdx, and builds
 * a chart window around an EE_TSContour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// 创建一个二维的display window
    /// </summary>
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater
    {
        /// <summary>
        /// Has the event-handler signature; all the work is done in BoundaryEdits, which gets this
        /// form, the current model and the unchanged sender and args.
        /// </summary>
        public void GetHarmonicsData(object sender, EventArgs e)
        {
            BoundaryEdits.GetHarmonicsData(this, m_model, sender, e);
        }
        private void VelocityRose_Plot(EFDC.Cell cell)
        {
            // The option is the selected layer's LayerOption, or 0 when nothing is selected or the
            // selection is not an EFDC_Layer; the rose covers the run's configured start-to-end
            // timing.
            int option = (layerControl1.SelectedLayer as EFDC_Layer)?.LayerOption ?? 0;
            ShowRose(cell, option, m_model.JsonInputData.RunControl.Timing.StartTime, m_model.JsonInputData.RunControl.Timing.EndTime);
        }

        private void DeleteTrackPoint(EFDC.ViewLayers.ShipTrackLayer lyr, Common.SystemHelpers.SelectedObject sel)
        {
            // Acts only when the selection reaches down to a single track point; Objects[0..2]
            // then hold ship, track and point, and Indices[0..2] their positions.
            if (sel.Level > 2)
            {
                EFDC.ShipInfo shipInfo = (EFDC.ShipInfo)sel.Objects[0];
                EVRALIX.Data.InputDataModels.Propwash.ShipTrack shipTrack = (EVRALIX.Data.InputDataModels.Propwash.ShipTrack)sel.Objects[1];
                EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint shipTrackPoint = (EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint)sel.Objects[2];
                if (shipTrack == null || shipTrack.track == null)
                {
                    return;
                }
                // The description is built before removal from 1-based numbers, e.g. Indices
                // {0,1,4} give "#5 track #2 of" plus the ship text.
                string desc = string.Format("#{0} track #{1} of {2}", sel.Indices[2] + 1, sel.Indices[1] + 1, shipInfo.ToString());
                shipTrack.track.Remove(shipTrackPoint);
                if (this.m_UndoRedo != null)
                {
                    // The undo entry is saved after the point has already left the track, using
                    // the indices of the deleted point.
                    this.m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, 4306, desc);
                }
                int pointIdx = sel.Indices[2];
                // Selects the point before the deleted one; e.g. deleting index 3 from a 5-point
                // track leaves 4 points, the index drops to 2, which lies in 0..3, so that point
                // is selected. The decrement writes into sel.Indices, the caller's array.
                if (sel.Indices[2] > 0)
                {
                    sel.Indices[2]--;
                    pointIdx = sel.Indices[2];
                    if (shipTrack.track.Count > 0 && Common.Utilities.IsBetween((double)pointIdx, 0.0, (double)(shipTrack.track.Count - 1)))
                    {
                        sel.Objects[2] = shipTrack.track[pointIdx];
                        shipTrackPoint = shipTrack.track[pointIdx];
                    }
                    else
                    {
                        // Falls back to the track's first point when the decremented index is
                        // outside the remaining range.
                        shipTrackPoint = shipTrack.track[0];
                        pointIdx = 0;
                    }
                }
                else if (shipTrack.track.Count > 0)
                {
                    // Deleting index 0 leaves the index unchanged and selects whatever is now
                    // first.
                    shipTrackPoint = shipTrack.track[0];
                    pointIdx = 0;
                }

                if (shipTrack.track.Count > 0 && shipTrackPoint != null)
                {
                    // A new cell-type selection replaces the old one, placed at the chosen point's
                    // x and y.
                    sel = new Common.SystemHelpers.SelectedObject(Common.SystemHelpers.ObjectType.Cell, lyr, shipInfo, sel.Indices[0], shipTrack, sel.Indices[1], shipTrackPoint, pointIdx, 0.0, shipTrackPoint.x, shipTrackPoint.y);
                    this.m_selection.Clear(false);
                    this.m_selection.Add(sel);
                }
                else
                {
                    // With no points left, the track itself is dropped from the ship; if the first
                    // remaining track has points, its first point is selected, otherwise
                    // m_selection is left untouched.
                    shipInfo.Tracks.Remove(shipTrack);
                    if (shipInfo.Tracks.Count > 0)
                    {
                        shipTrack = shipInfo.Tracks[0];
                        if (shipTrack.track.Count > 0)
                        {
                            shipTrackPoint = shipTrack.track[0];
                            sel = new Common.SystemHelpers.SelectedObject(Common.SystemHelpers.ObjectType.Cell, lyr, shipInfo, sel.Indices[0], shipTrack, sel.Indices[1], shipTrackPoint, 0, 0.0, shipTrackPoint.x, shipTrackPoint.y);
                            this.m_selection.Clear(false);
                            this.m_selection.Add(sel);
                        }
                    }
                }


                // Redraw, cell info refresh and invalidation run in every branch once a point was
                // deleted.
                lyr.ReDraw();
                GetCellInfo(true);
                this.glControl1.Invalidate();
            }
        }

        private void DeleteShip(EFDC.ViewLayers.ShipTrackLayer lyr, Common.SystemHelpers.SelectedObject sel)
        {
            // The passed selection is replaced by the first entry of m_selection, so the ship
            // comes from the current selection.
            sel = (Common.SystemHelpers.SelectedObject)this.m_selection[0];
            EFDC.ShipInfo shipInfo = (EFDC.ShipInfo)sel.Objects[0];
            // Only a Yes answer deletes; No and Cancel both leave everything unchanged.
            if (Common.SystemHelpers.DialogService.Show("Do you want to delete ship " + shipInfo.ShipInfoData.name + " (MMSI: " + shipInfo.ShipInfoData.mmsi.ToString() + ") and her track data?", "Delete Ship", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (this.m_UndoRedo != null)
                {
                    this.m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, 4308, shipInfo.ToString());
                }

                this.m_model.PropWash.Ships.Remove(shipInfo);
                // Removes only the first track-data entry whose Ship is the same reference as this
                // ship's ShipInfoData; the break right after Remove stops the foreach before it
                // would continue over the changed list.
                foreach (EVRALIX.Data.InputDataModels.Propwash.ShipTrackData shipTrackData2 in this.m_model.PropWash.Data.all_ship_tracks)
                {
                    if (shipTrackData2.Ship == shipInfo.ShipInfoData)
                    {
                        this.m_model.PropWash.Data.all_ship_tracks.Remove(shipTrackData2);
                        break;
                    }
                }

                lyr.ReDraw();
                this.m_selection.Clear(false);
                this.glControl1.Invalidate();

                // A layer with a nonzero ActiveMSSI is removed from m_layers entirely; UpdateData
                // runs in both cases.
                if (lyr.ActiveMSSI != 0L)
                {
                    this.m_layers.Remove(lyr);
                    GetCellInfo(true);
                }
                this.m_layers.UpdateData();
            }
        }

        private void ShowWeightingStation(EVRALIX.EditOptions opt)
        {
            // Reset first so that view, wind-rose and unmatched paths report no change; only the
            // edit calls set it through their out argument.
            this.IsDataSeriesChanged = false;
            if (this.m_WeightingSeries == null)
            {
                return;
            }
            // The branches offset the ID differently: viewing passes ID+1, editing passes ID
            // itself, and the wind rose uses ID-1 as a list index.
            int lid = this.m_WeightingSeries.ID + 1;
            if (opt == EVRALIX.EditOptions.ViewWeightingStation)
            {
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Wind)
                {
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<EFDC.BoundaryConditions.WindDataSeries>(this.m_parent, this.m_model, this.m_model.WindModule.WSER, Common.Enums.DataSeriesType.Wind, lid);
                    return;
                }
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Atm)
                {
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<EFDC.BoundaryConditions.AtmosphericDataSeries>(this.m_parent, this.m_model, this.m_model.AtmModule.ASER, Common.Enums.DataSeriesType.Atm, lid);
                    return;
                }
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Ice)
                {
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<EFDC.BoundaryConditions.IceDataSeries>(this.m_parent, this.m_model, this.m_model.IceModule.ISER, Common.Enums.DataSeriesType.Ice, lid);
                    return;
                }
            }
            else if (opt == EVRALIX.EditOptions.EditWeightingStation)
            {
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Wind)
                {
                    // The module's series list is passed by ref so the edit routine can replace it
                    // in the model.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EFDC.BoundaryConditions.WindDataSeries>(this.m_parent, this.m_model, ref this.m_model.WindModule.WSER, Common.Enums.DataSeriesType.Wind, this.m_WeightingSeries.ID, out this.IsDataSeriesChanged);
                    return;
                }
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Atm)
                {
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EFDC.BoundaryConditions.AtmosphericDataSeries>(this.m_parent, this.m_model, ref this.m_model.AtmModule.ASER, Common.Enums.DataSeriesType.Atm, this.m_WeightingSeries.ID, out this.IsDataSeriesChanged);
                    return;
                }
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Ice)
                {
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EFDC.BoundaryConditions.IceDataSeries>(this.m_parent, this.m_model, ref this.m_model.IceModule.ISER, Common.Enums.DataSeriesType.Ice, this.m_WeightingSeries.ID, out this.IsDataSeriesChanged);
                    return;
                }
            }
            else if (opt == EVRALIX.EditOptions.ShowWindRose)
            {
                if (this.m_WeightingSeries.Type == Common.Enums.DataSeriesType.Wind)
                {
                    int ps = this.m_WeightingSeries.ID - 1;
                    // An out-of-range index falls back to the first wind series; e.g. ID 0 gives
                    // -1, which becomes 0.
                    if (ps < 0 || ps > this.m_model.WindModule.WSER.Count - 1)
                    {
                        ps = 0;
                    }
                    EFDC.BoundaryConditions.WindDataSeries tmpdata = this.m_model.WindModule.WSER[ps];
                    int option = (layerControl1.SelectedLayer as EFDC_Layer)?.LayerOption ?? 0;
                    ShowRose(tmpdata, option, m_model.JsonInputData.RunControl.Timing.StartTime, m_model.JsonInputData.RunControl.Timing.EndTime);
                }
            }
        }

        /// <summary>
        /// get the time index from startTime and EndTime
        /// </summary>
        /// <param name="startTime">day</param>
        /// <param name="endTime">day</param>
        /// <param name="start">index of start TIme</param>
        /// <param name="end">index of end time</param>
        private void GetTimeIdx(double startTime, double endTime, ref int start, ref int end)
        {
            // Clamps the requested window to the result time range, then scans Times in order:
            // start becomes the last index with a time at or before startTime, end the last index
            // at or before endTime, and the loop stops at the first later time. The scan assumes
            // ascending times. Example: Times {0,1,2,3}, start 0.5, end 2.5 give start 0 and end
            // 2. If endTime is before the first time, the loop breaks at once and end keeps the
            // caller's value.
            if (startTime < this.m_model.Results.Times[0])
            {
                startTime = this.m_model.Results.Times[0];
            }
            if (endTime > this.m_model.Results.Times[this.m_model.Results.Times.Length - 1])
            {
                endTime = this.m_model.Results.Times[this.m_model.Results.Times.Length - 1];
            }
            for (int i = 0; i < this.m_model.Results.Times.Length; i++)
            {
                if (this.m_model.Results.Times[i] <= startTime)
                {
                    start = i;
                }
                if (!(this.m_model.Results.Times[i] <= endTime))
                {
                    break;
                }
                end = i;
            }
        }

        private void ShowTimeSeriesContour(EFDC.Cell cell, EFDC_Layer layer)
        {
            // Without result times there is nothing to index, so the user is told and nothing is
            // plotted.
            if ((this.m_model.Results.Times == null) || (this.m_model.Results.Times.Length < 1))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("There is no Output result data to plot!");
                return;
            }
            // These starting values remain only where GetTimeIdx does not overwrite them.
            int startTimeIdx = 1;
            int endTimeIdx = 10;
            string title = "Time Series Contour Start/Stop (i,j=" + cell.Col + "," + cell.Row + ")";
            double startTime = this.m_model.Results.Times[0];
            double endTime = this.m_model.Results.Times[this.m_model.Results.Times.Length - 1];
            // GenOpts is shared static state: caption, count and the prompt, default and tooltip
            // arrays must be filled before frmOptionView is created, and the edited strings are
            // read back from Def.
            EE_General.GenOpts.Caption = title;
            EE_General.GenOpts.nOpts = 2;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Prompt[0] = "Start Extraction (day):";
            EE_General.GenOpts.Prompt[1] = "Stop Extraction (day):";
            EE_General.GenOpts.Def[0] = startTime.ToString("F3");
            EE_General.GenOpts.Def[1] = endTime.ToString("F3");
            EVRALIX.frmOptionView view = new EVRALIX.frmOptionView(null, false);
            this.SetControlCenter(view);
            if (view.ShowDialog(this) == DialogResult.OK)
            {
                // A failed parse sets the value to 0, so a non-numeric start becomes 0 and is then
                // clamped to the first result time.
                double.TryParse(EE_General.GenOpts.Def[0], out startTime);
                double.TryParse(EE_General.GenOpts.Def[1], out endTime);
            }
            else if (view.DialogResult == DialogResult.Cancel)
            {
                return;
            }
            // Any result other than OK or Cancel goes on with the defaults, the full result range.
            GetTimeIdx(startTime, endTime, ref startTimeIdx, ref endTimeIdx);
            this.Cursor = Cursors.WaitCursor;
            EFDC.EE_TSContour ctr = new EFDC.EE_TSContour(startTimeIdx, endTimeIdx, cell, layer, this.m_model);
            // The contour is computed from the index range and cell; an empty result ends here
            // after the cursor is restored.
            if (ctr.RetValues == null || ctr.RetValues.Count == 0)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            frmPlotTS fr = new frmPlotTS(this.MdiParent, this.m_model);

            if (this.m_parent is frmMain) (this.m_parent as frmMain).SetEventPlotEEChart(fr);

            fr.ShowbtnCountour(true);
            EFDCChart oChart = fr.EFDC_Chart;

            oChart.BottomAxis.Title.Text = "Time";
            EFDCSeries series = new EFDCSeries(oChart);

            series.XAxis = new ChartAxis(oChart,
                DockStyle.Bottom, true,
                "Time",
                new Common.UnitConversion.Units[] 
                    { 
                        new Common.UnitConversion.UnitTimeDay(),
                        new Common.UnitConversion.UnitTimeDay()
                    });
            // Two points, start time at 0 and end time at ElevMax, give the chart the time and
            // height extents that the contour fills.
            series.Add(this.m_model.Results.Times[startTimeIdx], 0.0);
            series.Add(this.m_model.Results.Times[endTimeIdx], ctr.ElevMax);
            series.YAxis = new ChartAxis(oChart,
                DockStyle.Left, true,
                "Height Above Bottom",
                new Common.UnitConversion.Units[] 
                    { 
                        new Common.UnitConversion.UnitLengthMeter(),
                        new Common.UnitConversion.UnitLengthFoot()
                    });
            // Heights use the water elevation parameter's model and display units, so the
            // meter/foot choice follows that parameter.
            series.YAxis.ModelUnits = this.m_model.Parameters[Common.Enums.Parameters.WaterElevation].ModelUnits;
            series.YAxis.DisplayUnits = this.m_model.Parameters[Common.Enums.Parameters.WaterElevation].DisplayUnits;
            series.Title = layer.Parameter.Desc;
            series.IsShowContour = true;
            series.Contour = ctr;
            oChart.Add(series);
            fr.MdiParent = this.MdiParent;
            fr.EFDC_Chart.MainTitle.Text = this.m_model.Title;
            fr.EFDC_Chart.SubTitle.Visible = false;
            fr.EFDC_Chart.Legend.Title.Text = layer.NameWithUnits;
            fr.EFDC_Chart.Legend.SubTitle.Text = "i=" + cell.Col + ", j=" + cell.Row;
            fr.UpdateAxis(true, false, false);
            this.Cursor = Cursors.Default;
            if (this.diag != null)
            {
                this.diag.SetText("Ready...", false);
            }
            // The chart is centered on this form and shown modelessly.
            Common.Utilities.SetControlCenter(this, fr);
            fr.Show();
        }

    }
}
