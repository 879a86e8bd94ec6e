#region Using Directives

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Output;
using EVRALIX.EFDC.ViewLayers;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Visualization;
using Utilities;


#endregion // Using Directives

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, EVRALIX.EE.IView2DLayoutHost, EVRALIX.EFDC.ViewLayers.IView2DLayerFactory
    {
        private void DownStreamProjection(EVRALIX.EFDC.Cell cell, EVRALIX.EFDC_Layer layer)
        {
            if (m_model.Results.Times == null || m_model.Results.Times.Length < 1)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("There is no Output result data to plot!");
                return;
            }
            int StartDateIndex = 1;
            int StopDateIndex = 10;

            #region GenOptDialogBox

            string GenOptTitle = string.Format("DownStream Projection Start/Stop (i,j={0},{1})", cell.Col, cell.Row);
            double FromDate = m_model.Results.Times[0];
            double ToDate = (m_model.Results.Times[m_model.Results.Times.Length - 1]);
            double angle = 0.0;
            EVRALIX.EE_General.GenOpts.Caption = GenOptTitle;
            EVRALIX.EE_General.GenOpts.nOpts = 5;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Start Extraction (day):";
            EVRALIX.EE_General.GenOpts.Prompt[1] = "Stop Extraction (day):";
            EVRALIX.EE_General.GenOpts.Prompt[2] = "Downstream Angle(degrees from North):";
            EVRALIX.EE_General.GenOpts.Prompt[3] = "From (%):";
            EVRALIX.EE_General.GenOpts.Prompt[4] = "To (%):";
            EVRALIX.EE_General.GenOpts.Def[3] = "0"; // start depth
            EVRALIX.EE_General.GenOpts.Def[4] = "0"; // end depth
            EVRALIX.EE_General.GenOpts.DefToolTips[3] = "Bottom of the depth band, in % of the water column above the bed (0 = bed).";
            EVRALIX.EE_General.GenOpts.DefToolTips[4] = "Top of the depth band, in % of the water column above the bed (100 = surface). Leave at 0 to plot the layer the map is showing instead.";
            double theta_u, theta_v; // radians
            // The default angle averages the directions of the cell's U and V axes. For example,
            // CUE=1, CUN=0 gives 90° and CVN=1, CVE=0 also gives 90°, so the default is 90. When
            // DY > DX it turns 90 more, and negatives are wrapped, so the default lands in 0 to
            // below 360.
            theta_u = Math.Atan2(cell.CUE, cell.CUN);
            theta_v = Math.Atan2(cell.CVN, -cell.CVE);
            angle = 0.5 * (theta_u + theta_v) * 180 / Math.PI;
            if (cell.DY > cell.DX) angle += 90;
            if (angle < 0) angle += 360;
            EVRALIX.EE_General.GenOpts.Def[0] = (FromDate).ToString("F3");
            EVRALIX.EE_General.GenOpts.Def[1] = (ToDate).ToString("F3");
            EVRALIX.EE_General.GenOpts.Def[2] = angle.ToString();
            var genOptFrm = new EVRALIX.frmOptionView(null, false);
            SetControlCenter(genOptFrm);
            var dlgres = genOptFrm.ShowDialog(this);
            if (dlgres == DialogResult.OK) {
                // double.TryParse writes 0 when the text does not parse. Any result other than OK
                // or Cancel keeps the full-range defaults.
                double.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out FromDate);
                double.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out ToDate);
            } else if (genOptFrm.DialogResult == DialogResult.Cancel) {
                return;
            }
            GetTimeIdx(FromDate, ToDate, ref StartDateIndex, ref StopDateIndex);
            if (!double.TryParse(EVRALIX.EE_General.GenOpts.Def[2], out angle) || !EVRALIX.Common.Numerics.MathHelpers.IsBetween(angle, 0.0, 360.0)) {// angle in the range 0-360 degrees
                EVRALIX.Common.SystemHelpers.DialogService.Show("DownStream Direction is invalid number. It should be in 0 to 360 degree.");
                return;
            }
            // maxFrac holds the From value (band bottom) and minFrac holds the To value (band
            // top). A To of 0 means no band, and the layer the map shows is plotted instead.
            float maxFrac = 0;
            if (!float.TryParse(EVRALIX.EE_General.GenOpts.Def[3], out maxFrac) || !EVRALIX.Common.Numerics.MathHelpers.IsBetween(maxFrac, 0, 100)) {
                EVRALIX.Common.SystemHelpers.DialogService.Show("From (range) is invalid number. Range From should be in 0 to 100%.");
                return;
            }
            float minFrac = 0;
            if (!float.TryParse(EVRALIX.EE_General.GenOpts.Def[4], out minFrac) || !EVRALIX.Common.Numerics.MathHelpers.IsBetween(minFrac, 0, 100)) {
                EVRALIX.Common.SystemHelpers.DialogService.Show("To (range) is invalid number. It should be in 0 to 100%.");
                return;
            }
            // From must not exceed To. For example, From 20 and To 80 passes, while From 80 and To
            // 20 is refused.
            if (maxFrac > minFrac) {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Bad fraction! Try again.");
                return;
            }
            #endregion GenOptDialogBox

            this.Cursor = Cursors.WaitCursor;
            frmPlotTS cFrmPlot;
            cFrmPlot = new frmPlotTS(this.MdiParent, m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(cFrmPlot);
            cFrmPlot.ShowbtnCountour(true);
            EFDCChart chart = cFrmPlot.EFDC_Chart;
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(cFrmPlot);
            chart.BottomAxis.Title.Text = "Time";

            List<EVRALIX.EFDC.Cell> lCells = new List<EVRALIX.EFDC.Cell>();
            lCells.Add(cell);
            double[] pTimes = m_model.GetTimes(layer.Parameter.ID, false, -1);
            int iidx = m_model.Results.FindTime(pTimes, FromDate, m_manager.TimeArray.Tolerance);
            int trueEnd = m_model.Results.FindTime(pTimes, ToDate, m_manager.TimeArray.Tolerance);
            if (layer.Parameter.Group != EVRALIX.Common.Enums.ParameterGroup.Velocities) return;

            var stampU = FieldRequest.FromLayer(layer, EVRALIX.Common.Enums.Parameters.CUR, VerticalMode.DomainFor(layer.Parameter));
            // With a band, every layer is fetched so each one can be weighted later. Without a
            // band, the layer's own vertical mode is kept.
            if (minFrac != 0) stampU = stampU with { Vertical = VerticalMode.AllLayers };
            var uTs = FieldProviders.BuildTS(m_model, stampU, lCells,
                TimeRange.ByIndex(pTimes, iidx, trueEnd));
            if (uTs != null) trueEnd = uTs.EndIndex;
            var U = uTs?.Values;
            // V is read over the range U actually returned, so U and V line up index for index.
            var vTs = FieldProviders.BuildTS(m_model, stampU with { ParameterId = EVRALIX.Common.Enums.Parameters.CVE },
                lCells, TimeRange.ByIndex(pTimes, iidx, trueEnd));
            if (vTs != null) trueEnd = vTs.EndIndex;
            var V = vTs?.Values;
            ChartAxis primaryXAxis = chart.PrimaryXAxis();
            primaryXAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            ChartAxis primaryYAxis = chart.PrimaryYAxis();
            Comments comments = new Comments(chart);
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("Downstream Angle: {0}\n", angle);
            comments.Location = new PointF(chart.Legend.Left, 60);
            comments.Text = builder.ToString();
            comments.Visible = true;
            chart.Comments.Add(comments);
            primaryYAxis = new ChartAxis(chart, DockStyle.Left, true, "Current Velocity", new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() });
            primaryYAxis.ModelUnits = m_model.Parameters[EVRALIX.Common.Enums.Parameters.CUR].ModelUnits;
            primaryYAxis.DisplayUnits = m_model.Parameters[EVRALIX.Common.Enums.Parameters.CUR].DisplayUnits;
            double tempYmax = double.MinValue;
            double tempYmin = double.MaxValue;
            for (int i = 0; i < lCells.Count; i++) {
                if (minFrac != 0) {
                    int nLayers = m_model.Grid.KC;
                    // Every slot starts as NaN, so layers or times that never get a projected
                    // value are skipped by the band average below. The array is sized before
                    // trueEnd is capped, so it is never shorter than the loop range.
                    double[][] shortProj = new double[trueEnd][];
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref shortProj, trueEnd, nLayers);
                    for (int j = 0; j < trueEnd; j++) {
                        Array.Fill(shortProj[j], Double.NaN);
                    }

                    // The loop runs from layer index KL - 1 up to KC - 1, giving one series per
                    // layer. Data is indexed [cell][time][layer].
                    for (int k = lCells[i].KL - 1; k < nLayers; k++) {
                        EFDCSeries KSeries = new EFDCSeries(chart);
                        KSeries.XAxis = primaryXAxis;

                        if (U[i].Length != 0) {
                            double[] DischargeTimes = m_model.GetTimes(layer.Parameter.ID, false, -1);
                            trueEnd = Math.Min(trueEnd, U[i].Length);
                            for (int j = 0; j < trueEnd; j++) {
                                // The x value is pTimes offset by the start index iidx. Times that
                                // would run past the end of that array are dropped.
                                if ((U[i][j] != null) && (iidx + j < DischargeTimes.Length)) {
                                    if (!double.IsNaN(U[i][j][k])) {
                                        double val = U[i][j][k];
                                        if (angle != 0) {
                                            // U is read as a speed and V as a direction in
                                            // degrees, and the plotted value is speed × cos(angle
                                            // − direction). For example, speed 2, direction 30 and
                                            // angle 90 give 2 × cos 60° = 1.0. Direction 270 gives
                                            // cos(−180°) = −1, so flow against the chosen
                                            // direction plots below zero.
                                            double theta = (angle - V[i][j][k]) / 180 * Math.PI;
                                            val *= Math.Cos(theta);
                                        }
                                        KSeries.Add(DischargeTimes[iidx + j], val);
                                        shortProj[j][k] = val;
                                    }
                                    else {
                                        // A NaN becomes an invalid point so the line shows a gap,
                                        // and shortProj keeps NaN for that slot.
                                        KSeries.Add(DischargeTimes[iidx + j], KSeries.InvalidFlag);
                                    }
                                }
                            }
                        }

                        KSeries.YAxis = primaryYAxis;
                        // Cell IDs and layer indices are shown 1-based.
                        KSeries.Title = string.Format("Cell: {0} (I: {1}, J: {2}), Layer {3}", lCells[i].ID + 1, lCells[i].Col, lCells[i].Row, k + 1);
                        // Only series with points count towards the y range and are added to the
                        // chart.
                        if (KSeries.Points.Count > 0) {
                            tempYmax = Math.Max(tempYmax, KSeries.Ymax);
                            tempYmin = Math.Min(tempYmin, KSeries.Ymin);
                            chart.Add(KSeries);
                        }
                    }

                    if (minFrac != 0) {
                        EFDCSeries KSeries = new EFDCSeries(chart);
                        KSeries.XAxis = primaryXAxis;

                        // This is the weighted mean over the band, skipping zero-weight and NaN
                        // layers. For example, weights 0.5 and 1.0 on values 2 and 4 give (1 + 4)
                        // / 1.5 ≈ 3.33. If no weight remains, the point is invalid.
                        var weights = m_model.Grid.LayerWeightsInDepthRange(lCells[i], maxFrac / 100, minFrac / 100);
                        for (int j = 0; j < trueEnd; j++) {
                            if (U[i].Length != 0) {
                                double[] DischargeTimes = m_model.GetTimes(layer.Parameter.ID, false, -1);
                                trueEnd = Math.Min(trueEnd, U[i].Length);
                                if ((U[i][j] != null) && (iidx + j < DischargeTimes.Length)) {
                                    double sum = 0;
                                    double w = 0;
                                    for (int k = lCells[i].KL - 1; k < nLayers; k++) {
                                        if (weights[k] <= 0) continue;
                                        if (double.IsNaN(shortProj[j][k])) continue;
                                        sum += weights[k] * shortProj[j][k];
                                        w += weights[k];
                                    }
                                    KSeries.Add(DischargeTimes[iidx + j], w > 0 ? sum / w : KSeries.InvalidFlag);
                                }
                            }
                        }

                        KSeries.YAxis = primaryYAxis;
                        KSeries.Title = string.Format("Cell({0},{1}, Layer Range from {2}% to {3}%)", lCells[i].Col, lCells[i].Row, maxFrac, minFrac);
                        if (KSeries.Points.Count > 0) {
                            tempYmax = Math.Max(tempYmax, KSeries.Ymax);
                            tempYmin = Math.Min(tempYmin, KSeries.Ymin);
                            chart.Add(KSeries);
                        }
                    }
                }
                else {
                    EFDCSeries KSeries = new EFDCSeries(chart);
                    KSeries.XAxis = primaryXAxis;

                    if (U[i].Length != 0) {
                        double[] DischargeTimes = m_model.GetTimes(layer.Parameter.ID, false, -1);
                        trueEnd = Math.Min(trueEnd, U[i].Length);
                        for (int j = 0; j < trueEnd; j++) {
                            if ((U[i][j] != null) && (iidx + j < DischargeTimes.Length)) {
                                // Only index 0 is read here, the single value the layer's own
                                // vertical mode yields.
                                if (!double.IsNaN(U[i][j][0])) {
                                    double val = U[i][j][0];
                                    if (angle != 0) {
                                        double theta = (angle - V[i][j][0]) / 180 * Math.PI;
                                        val *= Math.Cos(theta);
                                    }
                                    KSeries.Add(DischargeTimes[iidx + j], val);
                                }
                                else {
                                    KSeries.Add(DischargeTimes[iidx + j], KSeries.InvalidFlag);
                                }
                            }
                        }
                    }

                    KSeries.YAxis = primaryYAxis;
                    KSeries.Title = string.Format("Cell: {0} (I: {1}, J: {2}), {3}", lCells[i].ID + 1, lCells[i].Col, lCells[i].Row, VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level));
                    if (KSeries.Points.Count > 0) {
                        tempYmax = Math.Max(tempYmax, KSeries.Ymax);
                        tempYmin = Math.Min(tempYmin, KSeries.Ymin);
                        chart.Add(KSeries);
                    }
                }
            }

            cFrmPlot.MdiParent = this.MdiParent;
            cFrmPlot.EFDC_Chart.MainTitle.Text = m_model.Title;
            cFrmPlot.EFDC_Chart.SubTitle.Visible = false;
            cFrmPlot.EFDC_Chart.Legend.Title.Text = layer.Parameter.Desc;
            cFrmPlot.UpdateAxis(true, false, false);
            chart.Markers.Clear();
            // The axes are read again after UpdateAxis, so the markers use the view range it set.
            primaryYAxis = chart.PrimaryYAxis();
            primaryXAxis = chart.PrimaryXAxis();
            ChartMarker hM = new ChartMarker(chart);
            hM.Title = "Downstream";
            // The Downstream and Upstream markers sit at ± the largest absolute value plotted. For
            // example, Ymax 0.8 and Ymin −1.2 put them at ±1.2, with the symbol at mid-time.
            hM.Value = Math.Max(Math.Abs(tempYmax), Math.Abs(tempYmin));
            hM.Horizontal = true;
            hM.ShowLine = false;
            hM.ShowSymbol = true;
            hM.SymbolLoc = primaryXAxis.MinView + (primaryXAxis.MaxView - primaryXAxis.MinView) / 2;
            chart.Markers.Add(hM);
            hM = new ChartMarker(chart);
            hM.Title = "Upstream";
            hM.Value = -Math.Max(Math.Abs(tempYmax), Math.Abs(tempYmin));
            hM.ShowLine = false;
            hM.ShowSymbol = true;
            hM.Horizontal = true;
            hM.SymbolLoc = primaryXAxis.MinView + (primaryXAxis.MaxView - primaryXAxis.MinView) / 2;
            chart.Markers.Add(hM);
            // A zero line separates downstream (positive) from upstream (negative) values.
            hM = new ChartMarker(chart);
            hM.Title = "Axis Downstream";
            hM.Value = 0;
            hM.ShowLine = true;
            hM.ShowSymbol = false;
            hM.Horizontal = true;
            chart.Markers.Add(hM);
            chart.ShowMarker = true;
            cFrmPlot.RemovePicComments();
            chart.Invalidate();
            cFrmPlot.InitPicComments();
            this.Cursor = Cursors.Default;
            EVRALIX.Common.IODiagnostic.Instance.SetText("Ready...", true);
            EVRALIX.Common.Utilities.SetControlCenter(this, cFrmPlot);
            cFrmPlot.Show();
            return;
        }

        /// <summary>
        /// The grid is rebound from the current selection on every call.
        /// </summary>
        public void ShowSelectedCells(bool visible)
        {
            this.objSelecteCells.Visible = visible;
            this.objSelecteCells.BindGrid(m_model, m_selection);
        }

        public List<EVRALIX.EFDC.Cell> SelectedCells()
        {
            return m_selection.AsGridCells();
        }

        /// <summary>
        /// The overlay rows come from the decorations and the map comments. Apply refreshes the
        /// controls while the dialog is open, and OK refreshes them once more.
        /// </summary>
        public void ManageControls()
        {
            var rows = new List<EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl.OverlayRow>();
            rows.AddRange(Decorations.OverlayRows());
            rows.AddRange(MapComments.OverlayRows());
            var frmC = new EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl(glControl1, rows);
            frmC.OnApply += WinCtrl_OnApply;
            SetControlCenter(frmC);
            if (frmC.ShowDialog(this) == DialogResult.OK)
                UpdateWinControls();
        }

        private void UpdateWinControls()
        {
            UpdateScaleBar();
        }

        private void WinCtrl_OnApply(object sender, EventArgs e)
        {
            UpdateWinControls();
        }

        private void ResetControl(Control ctl)
        {
            if (ctl == null)
                return;
            // This keeps the control inside the GL area with a 10 px margin, above the status
            // strip. For example, Right 800, width 200 and Left 700 give a new Left of 590.
            if (ctl.Top < 0) ctl.Top = 10;
            if (ctl.Left < 0) ctl.Left = 10;
            if (ctl.Right > glControl1.Right) ctl.Left = glControl1.Right - ctl.Width - 10;
            if (ctl.Bottom > glControl1.Bottom - statusStrip1.Height) ctl.Top = glControl1.Bottom - statusStrip1.Height - ctl.Height - 10;
        }

        /// <summary>
        /// The four arguments are fractions of the current extent, added to the min and max
        /// corners. For example, width 1000 with sx1 = 0.1 and sx2 = −0.1 moves min by +100 and max
        /// by −100, zooming in to 800.
        /// </summary>
        private void ChangeZoom(float sx1, float sy1, float sx2, float sy2)
        {
            // Only the active, loaded map window reacts.
            if (!m_GlLoaded)
                return;
            if (MdiParent.ActiveMdiChild != this)
                return;
            // The view is saved before the change as the previous view and after it as the current
            // one, which is what ViewPrevious returns to.
            SaveView(true);
            // The bounds are worked on in world coordinates and converted back to viewer
            // coordinates.
            var extents = m_viewer.Bounds.Transform(_fromViewer);
            double xMin = extents.Min.X;
            double yMin = extents.Min.Y;
            double xMax = extents.Max.X;
            double yMax = extents.Max.Y;
            double xScale = (xMax - xMin) / m_viewer.Scale.X;
            double yScale = (yMax - yMin) / m_viewer.Scale.Y;
            double xChange = sx1 * xScale * m_viewer.Scale.X;
            double yChange = sy1 * yScale * m_viewer.Scale.Y;
            extents.Min.Assign(xMin + xChange, yMin + yChange, -1);
            xChange = sx2 * xScale * m_viewer.Scale.X;
            yChange = sy2 * yScale * m_viewer.Scale.Y;
            extents.Max.Assign(xMax + xChange, yMax + yChange, -1);
            m_viewer.Bounds.Assign(extents.Transform(_toViewer));
            SyncCameraFromViewer();
            m_viewer.SetView(glControl1.ClientRectangle, false);
            AutoScaleView();
            UpdateView(true);
            glControl1.Invalidate();
            UpdateScaleBar();
            SaveView(false);
        }

        /// <summary>
        /// This pans by a world-space offset and leaves the extent size unchanged.
        /// </summary>
        private void ChangeZoom(double dx, double dy)
        {
            if (!m_GlLoaded)
                return;
            if (MdiParent.ActiveMdiChild != this)
                return;
            SaveView(true);
            var extents = m_viewer.Bounds.Transform(_fromViewer);
            extents.Offset(dx, dy, -1);
            m_viewer.Bounds.Assign(extents.Transform(_toViewer));
            SyncCameraFromViewer();
            m_viewer.SetView(glControl1.ClientRectangle, false);
            AutoScaleView();
            UpdateView(true);
            glControl1.Invalidate();
            UpdateScaleBar();
            SaveView(false);
        }

        public void ViewFullExtent()
        {
            // This builds the union of all layer bounds. The first layer seeds it, and each layer
            // then widens it. With no layers the previous bounds remain.
            for (int i = 0; i < m_layers.Count; i++) {
                if (i == 0) {
                    m_layers.Bounds.Assign((m_layers[i] as EVRALIX.Common.ViewLayers.Layer).Bounds);
                }
                m_layers.Bounds.Check((m_layers[i] as EVRALIX.Common.ViewLayers.Layer).Bounds);
            }
            ViewExtent(m_layers.Bounds.Transform(_toViewer));
            if (IsScaleBarVisible)
                ResetScaleBarSize();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The bounds are in viewer coordinates. A margin of 0.05 pads each side by 5%, so a width
        /// of 1000 becomes 1100.
        /// </summary>
        public void ViewExtent(EVRALIX.Bounds bounds, bool ismoving = false, double margin = 0.05)
        {
            var extents = new EVRALIX.Bounds(bounds);
            double xmarg = margin * extents.SizeX;
            double ymarg = margin * extents.SizeY;
            double xmin0 = extents.Min.X;
            double ymin0 = extents.Min.Y;
            double xmax0 = extents.Max.X;
            double ymax0 = extents.Max.Y;
            SaveView();
            extents.Min.Assign(xmin0 - xmarg, ymin0 - ymarg, -1);
            extents.Max.Assign(xmax0 + xmarg, ymax0 + ymarg, -1);
            m_viewer.Bounds.Assign(MapLayerBridge.ExaggeratedExtents(m_viewer, extents));
            SyncCameraFromViewer();
            SaveView(false);
            AutoScaleView();
            // The resize handler, which refreshes the view, is skipped while moving.
            if (!ismoving)
                glControl1_Resize(null, null);
        }

        public void ViewPrevious()
        {
            // When m_mousewheel is set, the current saved view is restored instead of the previous
            // one. Every SaveView call clears the flag.
            RestoreView(!m_mousewheel);
        }

        public void SaveView(bool previous = true)
        {
            m_mousewheel = false;
            m_viewer.SaveView(previous);
        }

        public void RestoreView(bool previous = true)
        {
            m_viewer.RestoreView(previous);
            SyncCameraFromViewer();
            m_viewer.SetView(glControl1.ClientRectangle, false);
            AutoScaleView();
            UpdateView(true);
            glControl1.Invalidate();
            UpdateScaleBar();
        }

        /// <summary>
        /// This recomputes colour ranges for the visible region. When lyr is given, only that layer
        /// is rescaled.
        /// </summary>
        public void AutoScaleView(EVRALIX.EFDC.EE_Surface lyr = null)
        {
            var view = MapLayerBridge.ViewRegionWorld(m_viewer, _fromViewer);
            if (lyr != null) {
                lyr.SetViewColorRange(view);
                return;
            }
            for (int i = 0; i < m_layers.Count; i++) {
                if (m_layers[i] is EE_Surface) {
                    (m_layers[i] as EE_Surface).SetViewColorRange(view);
                }
                if (m_layers[i] is LPTLayer) {
                    (m_layers[i] as LPTLayer).SetViewColorRange(view);
                }
            }
        }
        #region cursor
        /// <summary>
        /// Each read calls RenderCursor again.
        /// </summary>
        private Cursor ZoomCursor => Icons.RenderCursor("zoom-in", glControl1, 0.43f, 0.43f);
        private Cursor PanCursor => Icons.RenderCursor("pan", glControl1, 0.5f, 0.5f);
        #endregion
    }
}
