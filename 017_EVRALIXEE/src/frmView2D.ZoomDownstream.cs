/*
 * Builds a time-series chart of current velocity projected onto a chosen downstream direction at
 * one grid cell, and handles zooming, panning and stored views of the 2D map. DownStreamProjection
 * collects start and stop times, an angle and an optional depth band through the shared GenOpts
 * dialog fields. It then reads velocity magnitude and direction for the chosen time window and
 * adds one series per layer plus a band-weighted average, or a single series for the map layer's
 * own vertical option. The zoom methods map the viewer bounds out with _fromViewer, change them
 * and map them back with _toViewer. They then reset the view, rescale layer colour ranges to the
 * visible box and store the view with SaveView before and after the change.
 */
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static System.Math;
using Parameters = EVRALIX.Common.Enums.Parameters;
using SystemHelpers = EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{

    public partial class frmView2D : frmBase, IFormInputUpdater
    {

        /// <summary>
        /// Asks for the extraction window, angle and band, then opens a new frmPlotTS holding the
        /// projected velocity series. It returns early, with nothing plotted, when there are no
        /// result times, when the dialog is cancelled, or when the angle or band fails validation.
        /// Only the velocities group is charted; for any other parameter group the chart still
        /// opens, showing its markers but no series.
        /// </summary>
        private void DownStreamProjection(Cell cell, EFDC_Layer layer)
        {
            if (m_model.Results.Times == null || m_model.Results.Times.Length < 1)
            {
                SystemHelpers.DialogService.Show("There is no Output result data to plot!");
                return;
            }

            // SI and EI are filled by GetTimeIdx below; the chart itself indexes with sidx and
            // eidx, which are found in the parameter's own time array.
            int SI = 1;
            int EI = 10;

            double dte, dts;

            string str = String.Format("DownStream Projection Start/Stop (i,j={0},{1})", cell.Col, cell.Row);
            // By default the window spans the whole run, from the first output time to the last.
            dts = m_model.Results.Times[0];
            dte = m_model.Results.Times[m_model.Results.Times.Length - 1];

            double d_angle = 0;
            double fac1, fac2;
            float f_from = 0;
            float f_to = 0;

            // With the band enabled the dialog has five fields instead of three; the last two hold
            // the From and To percentages.
            bool calculateLayerFrac = true;

            // GenOpts is shared state: frmOptionView is built from its Prompt and Def arrays, and
            // after the dialog closes the code below reads the user's answers back out of Def.
            EE_General.GenOpts.Caption = str;
            EE_General.GenOpts.nOpts = (calculateLayerFrac ? 5 : 3);

            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            EE_General.GenOpts.Prompt[0] = "Start Extraction (day):";
            EE_General.GenOpts.Prompt[1] = "Stop Extraction (day):";
            EE_General.GenOpts.Prompt[2] = "Downstream Angle(degrees from North):";

            if (calculateLayerFrac)
            {
                EE_General.GenOpts.Prompt[3] = "From (%):";
                EE_General.GenOpts.Prompt[4] = "To (%):";
                // A To of 0 means no band, so the plot later falls back to the map layer's own
                // vertical option.
                EE_General.GenOpts.Def[3] = "0"; EE_General.GenOpts.Def[4] = "0";
            }
            // The default angle is the mean, in degrees, of Atan2(CUE, CUN) and Atan2(CVN, -CVE).
            // 90 is added when the cell is taller than it is wide, and a negative result is
            // wrapped into 0–360. For example, both terms at -π/6 give a mean of -30, which
            // becomes 330.
            fac1 = Atan2(cell.CUE, cell.CUN);
            fac2 = Atan2(cell.CVN, -cell.CVE);
            d_angle = 0.5 * (fac1 + fac2) * 180 / Math.PI;
            if (cell.DY > cell.DX) d_angle = d_angle + 90;
            if (d_angle < 0) d_angle = d_angle + 360;
            EE_General.GenOpts.Def[0] = dts.ToString("F3");
            EE_General.GenOpts.Def[1] = dte.ToString("F3");
            EE_General.GenOpts.Def[2] = d_angle.ToString();

            frmOptionView g = new frmOptionView(null, false);

            SetControlCenter(g);

            // On OK only the start and stop days are parsed here, and the angle and band are
            // parsed after. A result other than OK or Cancel keeps the default start and stop.
            if (g.ShowDialog(this) == DialogResult.OK)
            {
                double.TryParse(EE_General.GenOpts.Def[0], out dts);
                double.TryParse(EE_General.GenOpts.Def[1], out dte);
            }
            else if (g.DialogResult == DialogResult.Cancel)
            {
                return;
            }
            GetTimeIdx(dts, dte, ref SI, ref EI);

            // The angle must parse and lie within 0–360. Below, it is compared in degrees with
            // each step's velocity direction.
            if (!double.TryParse(EE_General.GenOpts.Def[2], out d_angle) || !Utilities.IsBetween(d_angle, 0, 360))
            {
                SystemHelpers.DialogService.Show("DownStream Direction is invalid number. It should be in 0 to 360 degree.");
                return;
            }

            if (calculateLayerFrac)
            {
                if (!float.TryParse(EE_General.GenOpts.Def[3], out f_from) || !Utilities.IsBetween(f_from, 0, 100))
                {
                    SystemHelpers.DialogService.Show("From (range) is invalid number. Range From should be in 0 to 100%.");
                    return;
                }
                if (!float.TryParse(EE_General.GenOpts.Def[4], out f_to) || !Utilities.IsBetween(f_to, 0, 100))
                {
                    SystemHelpers.DialogService.Show("To (range) is invalid number. It should be in 0 to 100%.");
                    return;
                }
                // Equal From and To values pass this check; only a reversed band is rejected.
                if (f_from > f_to)
                {
                    SystemHelpers.DialogService.Show("Bad fraction! Try again.");
                    return;
                }
            }
            Cursor = Cursors.WaitCursor;

            // The chart form is created before any data is read so that its EFDC_Chart can receive
            // the series. The wait cursor set above is cleared near the end.
            frmPlotTS frmTS = new frmPlotTS(MdiParent, m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(frmTS);
            frmTS.ShowbtnCountour(true);

            EFDCChart edt = frmTS.EFDC_Chart;
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(frmTS);

            edt.BottomAxis.Title.Text = "Time";

            List<Cell> lst = new List<Cell>();
            lst.Add(cell);
            // Output times of the plotted parameter. sidx and eidx index into this array, and each
            // point's x value is taken from it.
            double[] dbs = m_model.GetTimes(layer.Parameter.ID, false);

            // FindTime matches the requested days within the time array's tolerance.
            int sidx = m_model.Results.FindTime(dbs, dts, m_manager.TimeArray.Tolerance);
            int eidx = m_model.Results.FindTime(dbs, dte, m_manager.TimeArray.Tolerance);

            ChartAxis time_axis = null, vel_axis = null;
            double max_y = double.MinValue, min_y = double.MaxValue;
            // A VelocityVector parameter is treated as the Velocities group whatever its own Group
            // is, so vector layers reach the projection case.
            switch (layer.Parameter is EVRALIX.EFDC.Parameter.VelocityVector ? Common.Enums.Group.Velocities : layer.Parameter.Group)
            {
                case Common.Enums.Group.Velocities:
                    int opt = layer.LayerOption;

                    // Percentages become fractions: From 20 and To 80 give a band from 0.2 to 0.8.
                    float top_frac = f_to / 100;
                    float bot_frac = f_from / 100;

                    EVRALIX.EFDC.Parameter.Parameter v_mag = m_model.GetParameter(Common.Enums.Parameters.VelMag);
                    EVRALIX.EFDC.Parameter.Parameter v_dir = m_model.GetParameter(Common.Enums.Parameters.VelDir);

                    // Magnitude and direction are extracted over the same index range. eidx is
                    // passed by ref, so it can come back shorter than requested.
                    // With a band every layer is read, so that each can be weighted; the map's
                    // layer keeps its own option.
                    LayerOptions lyrOpts = new LayerOptions(layer);
                    if (calculateLayerFrac && f_to != 0) lyrOpts.LayerOption = EVRALIX.EFDC.FieldData.VerticalMode.AllLayers.ToLegacyLayerOption();
                    float[][][] vel_mag = EFDC_Layers.GetDataTS(lst, m_model, Parameters.VelMag, dbs, sidx, ref eidx, null, lyrOpts, diag);
                    float[][][] vel_dir = EFDC_Layers.GetDataTS(lst, m_model, Parameters.VelDir, dbs, sidx, ref eidx, null, lyrOpts, diag);

                    // Model cell indices are zero-based, hence ID - 1.
                    int[] cells = new int[lst.Count];
                    int c = 0;
                    foreach (Cell cll in lst)
                    {
                        cells[c] = cell.ID - 1; c = c + 1;
                    }
                    float[][] water_depth = m_model.Results.GetTSWaterDepth(sidx, eidx, cells);
                    // The reads take eidx as the last index, inclusive; the loops below count steps.
                    eidx = eidx - sidx + 1;

                    List<EFDCSeries> lsts = new List<EFDCSeries>(); //compare cells

                    //primary X axis
                    time_axis = edt.PrimaryXAxis();
                    // The primary X axis fetched above is replaced by a new bottom time axis in
                    // days.
                    time_axis = new ChartAxis(edt, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Common.UnitConversion.Units[]
                    {
                        new Common.UnitConversion.UnitTimeDay(),new Common.UnitConversion.UnitTimeDay ()
                    });

                    vel_axis = edt.PrimaryYAxis();

                    // The chosen angle is shown as a chart comment at the legend's left edge, 60
                    // units down.
                    Comments cmt = new Comments(edt);
                    string msg;

                    msg = string.Format("Downstream Angle: {0}\n", d_angle);

                    cmt.Location = new System.Drawing.PointF(edt.Legend.Left, 60);
                    cmt.Text = msg;
                    cmt.Visible = true;

                    edt.Comments.Add(cmt);

                    // A new left axis for velocity that can show m/s or ft/s. Its model and
                    // display units are copied from the VelMag parameter.
                    vel_axis = new ChartAxis(edt, System.Windows.Forms.DockStyle.Left, true, "Current Velocity"
                       , new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitSpeedMeterPerSecond(), new Common.UnitConversion.UnitSpeedFootPerSecond() }
                       );
                    vel_axis.ModelUnits = m_model.Parameters[Parameters.VelMag].ModelUnits;
                    vel_axis.DisplayUnits = m_model.Parameters[Parameters.VelMag].DisplayUnits;


                    for (int j = 0; j < lst.Count; j++)
                    {
                        if (calculateLayerFrac && f_to != 0)
                        {
                            // seq_vals keeps, for each time step and layer, the same projected
                            // value that goes into that layer's series, so the band average below
                            // is built from the plotted numbers. It is sized as step count by KC.
                            int conKC = m_model.Grid.KC;
                            double[][] seq_vals = new double[eidx][];
                            ArrayResize.Resize2D(ref seq_vals, eidx, conKC);

                            double sumDz = 0;

                            // The first pass sums layer thicknesses from the bottom active layer
                            // KL-1 up to the top layer.
                            for (int z = lst[j].KL - 1; z < conKC; z++)
                            {
                                sumDz += m_model.Grid.DZCK(lst[j].ID - 1, z);
                            }

                            // One series per layer from KL-1 to KC-1; its title shows the
                            // one-based layer number.
                            for (int z = lst[j].KL - 1; z < conKC; z++)
                            {
                                sumDz += m_model.Grid.DZCK(lst[j].ID - 1, z); // note accum
                                EFDCSeries cs = new EFDCSeries(edt);

                                cs.XAxis = time_axis;

                                if (vel_mag[j].Length > 0)
                                {
                                    double[] times = m_model.GetTimes(layer.Parameter.ID, false);

                                    // The step count is cut to the length of the returned data,
                                    // and the shortened eidx stays in force for the later loops.
                                    if (vel_mag[j].Length < eidx ) eidx = vel_mag[j].Length ;

                                    for (int i = 0; i < eidx; i++)
                                    {

                                        if (vel_mag[j][i] != null && sidx + i < times.Length)
                                        {
                                            if (!double.IsNaN(vel_mag[j][i][z]))
                                            {

                                                double dval = vel_mag[j][i][z];
                                                // Projects the flow onto the downstream direction:
                                                // magnitude times the cosine of the angle between
                                                // the chosen direction and the flow direction. For
                                                // example, a 2 m/s flow at 60 degrees with an angle
                                                // of 90 gives 2 × cos 30° ≈ 1.73. Flow opposite the
                                                // chosen direction gives a negative value.
                                                if (d_angle != 0)
                                                {
                                                    double rad_ang = (d_angle - vel_dir[j][i][z]) / 180 * Math.PI;
                                                    dval *= Math.Cos(rad_ang);
                                                }

                                                cs.Add(times[sidx + i], dval);
                                                if (sumDz > 0)
                                                {
                                                    seq_vals[i][z] = dval;
                                                }
                                            }
                                            else
                                            {
                                                // A NaN sample becomes the series' invalid flag,
                                                // both in the plot and in seq_vals, so the band
                                                // average skips it.
                                                cs.Add(times[sidx + i], cs.InvalidFlag);
                                                seq_vals[i][z] = cs.InvalidFlag;
                                            }

                                        }
                                    }
                                }


                                cs.YAxis = vel_axis;
                                cs.Title = string.Format("Cell: {0} (I: {1}, J: {2}), Layer {3}", lst[j].ID + 1, lst[j].Col, lst[j].Row, z + 1);

                                // Only series that have points are added, and their extremes feed
                                // the Downstream and Upstream marker values.
                                if (cs.Points.Count > 0)
                                {
                                    max_y = Math.Max(max_y, cs.Ymax);
                                    min_y = Math.Min(min_y, cs.Ymin);

                                    edt.Add(cs);
                                }
                            }

                            if (f_to != 0)
                            {
                                EFDCSeries cs = new EFDCSeries(edt);

                                cs.XAxis = time_axis;

                                // Each layer weighs by its share of the band between From and To,
                                // fractions of the water column above the bed.
                                var weights = m_model.Grid.LayerWeightsInDepthRange(lst[j], bot_frac, top_frac);

                                // For each step the value is the weighted mean over layers that
                                // have a positive weight and a valid value. Example: weights 0.5
                                // and 1.0 with values 0.2 and 0.4 give (0.1 + 0.4) / 1.5 ≈ 0.33.
                                // If no layer qualifies the point is the invalid flag, and if the
                                // thickness sum is not positive the point is 0.
                                for (int i = 0; i < eidx; i++)
                                {
                                    if (vel_mag[j].Length > 0)
                                    {
                                        double[] times = m_model.GetTimes(layer.Parameter.ID, false);

                                        if (vel_mag[j].Length < eidx ) eidx = vel_mag[j].Length ;

                                        if (vel_mag[j][i] != null && sidx + i < times.Length)
                                        {
                                            double val_avg = 0;
                                            double w = 0;

                                            for (int z = lst[j].KL - 1; z < conKC; z++)
                                            {
                                                if (weights[z] <= 0 || seq_vals[i][z] == cs.InvalidFlag) continue;
                                                val_avg += weights[z] * seq_vals[i][z];
                                                w += weights[z];
                                            }

                                            if (sumDz > 0)
                                            {
                                                cs.Add(times[sidx + i], w > 0 ? val_avg / w : cs.InvalidFlag);
                                            }
                                            else
                                            {
                                                cs.Add(times[sidx + i], 0);
                                            }

                                        }
                                    }
                                }

                                cs.YAxis = vel_axis;
                                cs.Title = string.Format("Cell({0},{1}, Layer Range from {2}% to {3}%)",
                                    lst[j].Col, lst[j].Row, f_from, f_to);

                                if (cs.Points.Count > 0)
                                {
                                    max_y = Math.Max(max_y, cs.Ymax);
                                    min_y = Math.Min(min_y, cs.Ymin);

                                    edt.Add(cs);
                                }
                            }

                        }
                        else
                        {
                            // Without a band the reads used the map layer's own option, so each
                            // step holds a single value at index 0.
                            EFDCSeries cs = new EFDCSeries(edt);

                            cs.XAxis = time_axis;

                            if (vel_mag[j].Length > 0)
                            {
                                double[] times = m_model.GetTimes(layer.Parameter.ID, false);

                                if (vel_mag[j].Length < eidx ) eidx = vel_mag[j].Length ;

                                for (int i = 0; i < eidx ; i++)
                                {
                                    if (vel_mag[j][i] != null && sidx + i < times.Length)
                                    {
                                        if (!double.IsNaN(vel_mag[j][i][0]))
                                        {
                                            double dval = vel_mag[j][i][0];
                                            if (d_angle != 0)
                                            {
                                                double rad_ang = (d_angle - vel_dir[j][i][0]) / 180 * Math.PI;
                                                dval *= Math.Cos(rad_ang);
                                            }
                                            cs.Add(times[sidx + i], dval);
                                        }
                                        else
                                        {
                                            cs.Add(times[sidx + i], cs.InvalidFlag);
                                        }

                                    }
                                }
                            }

                            cs.YAxis = vel_axis;
                            // The title names the layer selection through
                            // VerticalAggregation.LayerName, built from the layer option, KC and
                            // level.
                            cs.Title = string.Format("Cell: {0} (I: {1}, J: {2}), {3}", lst[j].ID + 1, lst[j].Col, lst[j].Row,
                                VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level)
                                );

                            if (cs.Points.Count > 0)
                            {
                                max_y = Math.Max(max_y, cs.Ymax);
                                min_y = Math.Min(min_y, cs.Ymin);

                                edt.Add(cs);
                            }

                        }

                    }
                    break;

            }
            // The chart form joins the same MDI parent as this map.
            frmTS.MdiParent = MdiParent;

            frmTS.EFDC_Chart.MainTitle.Text = m_model.Title;
            frmTS.EFDC_Chart.SubTitle.Visible = false;
            frmTS.EFDC_Chart.Legend.Title.Text = layer.Parameter.Desc;
            frmTS.UpdateAxis(true, false, false);

            // The axes are fetched again after UpdateAxis, so the markers are placed against the
            // current primary axes.
            edt.Markers.Clear();
            vel_axis = edt.PrimaryYAxis();
            time_axis = edt.PrimaryXAxis();

            // The Downstream and Upstream markers sit at plus and minus the largest absolute value
            // plotted, with symbols in the middle of the visible time range. For a max of 0.8 and
            // a min of -1.2 they sit at 1.2 and -1.2.
            ChartMarker cm = new ChartMarker(edt);
            cm.Title = "Downstream";
            cm.Value = Math.Max(Math.Abs(max_y), Math.Abs(min_y));
            cm.Horizontal = true;
            cm.ShowLine = false;
            cm.ShowSymbol = true;

            cm.SymbolLoc = time_axis.MinView + (time_axis.MaxView - time_axis.MinView) / 2;

            edt.Markers.Add(cm);

            cm = new ChartMarker(edt);
            cm.Title = "Upstream";
            cm.Value = -Math.Max(Math.Abs(max_y), Math.Abs(min_y));
            cm.ShowLine = false;
            cm.ShowSymbol = true;
            cm.Horizontal = true;

            cm.SymbolLoc = time_axis.MinView + (time_axis.MaxView - time_axis.MinView) / 2;

            edt.Markers.Add(cm);

            // A line at zero separates positive, downstream values from negative, upstream ones.
            cm = new ChartMarker(edt);
            cm.Title = "Axis Downstream";
            cm.Value = 0;
            cm.ShowLine = true;
            cm.ShowSymbol = false;
            cm.Horizontal = true;

            edt.Markers.Add(cm);
            edt.ShowMarker = true;

            // Picture comments are removed before the redraw and created again after it.
            frmTS.RemovePicComments();
            edt.Invalidate();
            frmTS.InitPicComments();

            Cursor = Cursors.Default;

            // diag is the progress display also passed to the data reads above, and it may be
            // null.
            if (diag != null)
                diag.SetText("Ready...", false);

            Utilities.SetControlCenter(this, frmTS);
            frmTS.Show();
        }
        private void DownStreamTS(List<Cell> cells, double TB, double TE, float angle, float from, float to)
        {
        }

        /// <summary>
        /// Redraws the compass and the scale bar, each only when it exists and is visible, and
        /// repositions each with ResetControl.
        /// </summary>
        private void UpdateWinControls()
        {
            if (m_compass != null && m_compass.Visible)
            {
                m_compass.UpdateCompass(m_compass.ClientRectangle);
                ResetControl(m_compass);
            }

            if (m_scalebar != null && m_scalebar.Visible)
            {
                m_scalebar.UpdateScale();
                ResetControl(m_scalebar);
            }
        }

        /// <summary>
        /// Apply handler; it refreshes the compass and the scale bar.
        /// </summary>
        private void WinCtrl_OnApply(object sender, EventArgs e)
        {
            UpdateWinControls();
        }

        /// <summary>
        /// Zooms by moving each edge of the current extent by a fraction of its size. gridWidth
        /// times Scale.X is the full width, so px1 = sx1 × (right − left). For a view 1000 wide,
        /// sx1 = 0.1 with sx2 = −0.1 moves the left edge right by 100 and the right edge left by
        /// 100, leaving 800. Equal fractions on both sides pan the view instead.
        /// </summary>
        private void ChangeZoom(float sx1, float sy1, float sx2, float sy2)
        {
            // Does nothing until the GL control has loaded, or when this form is not the active
            // MDI child, so only the front map responds.
            if (!m_GlLoaded) return;
            if (MdiParent.ActiveMdiChild != this) return;

            // The view before the change is saved as the previous one; the new view is saved at
            // the end with previous set to false.
            SaveView();

            // Edits happen in the coordinates given by _fromViewer, and the result is mapped back
            // with _toViewer before it is assigned to the viewer.
            Bounds vbBounds = m_viewer.Bounds.Transform(_fromViewer);

            double left = vbBounds.Min.X;
            double top = vbBounds.Min.Y;
            double right = vbBounds.Max.X;
            double bottom = vbBounds.Max.Y;

            double gridWidth = (right - left) / m_viewer.Scale.X;
            double gridHeight = (bottom - top) / m_viewer.Scale.Y;

            double px1 = sx1 * gridWidth * m_viewer.Scale.X;
            double py1 = sy1 * gridHeight * m_viewer.Scale.Y;

            vbBounds.Min.Assign(left + px1, top + py1);

            double px2 = sx2 * gridWidth * m_viewer.Scale.X;
            double py2 = sy2 * gridHeight * m_viewer.Scale.Y;

            vbBounds.Max.Assign(right + px2, bottom + py2);

            m_viewer.Bounds.Assign(vbBounds.Transform(_toViewer));
            m_viewer.SetView(glControl1.ClientRectangle, false);

            // Colour ranges are recomputed for the new visible area before the redraw.
            AutoScaleView();

            UpdateView(true);
            glControl1.Invalidate();

            if (m_scalebar != null)
                m_scalebar.UpdateScale();
            SaveView(false);
        }

        /// <summary>
        /// Pans by offsetting the extent by dx and dy in _fromViewer coordinates. It uses the same
        /// guards, view saving and refresh sequence as the fractional zoom.
        /// </summary>
        private void ChangeZoom(double dx, double dy)
        {
            if (!m_GlLoaded) return;

            if (MdiParent.ActiveMdiChild != this) return;

            SaveView();

            Bounds vbBounds = m_viewer.Bounds.Transform(_fromViewer);

            vbBounds.Offset(dx, dy, 0);
            m_viewer.Bounds.Assign(vbBounds.Transform(_toViewer));
            m_viewer.SetView(glControl1.ClientRectangle, false);

            AutoScaleView();

            UpdateView(true);
            glControl1.Invalidate();

            if (m_scalebar != null)
                m_scalebar.UpdateScale();
            SaveView(false);
        }


        /// <summary>
        /// Clears m_mousewheel, then stores the view in the viewer; previous is passed through
        /// unchanged.
        /// </summary>
        public void SaveView(bool previous = true)
        {
            m_mousewheel = false;
            m_viewer.SaveView(previous);
        }
        /// <summary>
        /// Restores a stored view and runs the same refresh chain as the zoom methods. It saves
        /// nothing itself, so the restored view is not recorded again as a new previous view.
        /// </summary>
        public void RestoreView(bool previous = true)
        {
            m_viewer.RestoreView(previous);
            m_viewer.SetView(glControl1.ClientRectangle, false);

            AutoScaleView();
            UpdateView(true);
            glControl1.Invalidate();

            if (m_scalebar != null)
                m_scalebar.UpdateScale();
        }
        /// <summary>
        /// Rescales colour ranges to the visible box in _fromViewer coordinates. When lyr is given,
        /// only that surface is rescaled; otherwise every EE_Surface and LPTLayer in m_layers is,
        /// and other layer types are left alone.
        /// </summary>
        public void AutoScaleView(EE_Surface? lyr = null)
        {
            Bounds view = m_viewer.ViewBox(_fromViewer);

            double x1 = view.Min.X;
            double y1 = view.Min.Y;
            double x2 = view.Max.X;
            double y2 = view.Max.Y;

            if (lyr != null)
            {
                lyr.SetViewColorRange(x1, y1, x2, y2);
            }
            else
            {
                for (int i = 0; i < m_layers.Count; i++)
                {

                    if (m_layers[i] is EE_Surface)
                    {
                        (m_layers[i] as EE_Surface).SetViewColorRange(x1, y1, x2, y2);
                    }
                    if (m_layers[i] is LPTLayer)
                    {
                        (m_layers[i] as LPTLayer).SetViewColorRange(x1, y1, x2, y2);
                    }
                }
            }
        }
    }
}
