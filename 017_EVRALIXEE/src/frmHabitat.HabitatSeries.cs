/*
 * Runs a habitat suitability analysis over model output and charts the results. The generate
 * handler picks the grid cells inside a polygon file and walks the output times between the start
 * and end dates. For each time it combines the per-criterion suitability indices of each cell and
 * adds area, volume and volume-weighted parameter totals into the form-level arrays SaveVal,
 * AreaTotal, VolumeTotal, TotVol and TotHSC. Those arrays and HabCnt are written to a results
 * file, and the BindSeries_ methods later plot them against m_times offset by a start index ib.
 * The other handlers choose the input files, build a channel-index file by interpolation, and
 * switch which secondary controls and tooltips are visible.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EE;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        private void btnHGenerateInitialTimeSeries_Click(object sender, EventArgs e)
        {
            SaveHabitatSCriteria();

            // LoadPoly replaces m_polygons with the overlay in the polygon file, and GetCells then
            // flags the grid cells that fall inside it.
            LoadPoly(txtHabitatFile2.Text);

            LC = m_model.Grid.LC;
            float[] ZZ = new float[LC];

            // GetCells returns one flag per grid cell. The flagged indices go into List, so from
            // here on position j refers to cell List[j], and Dep, Idxs and the index arrays are
            // all in List order.
            bool[] bShowCell = Interpolations.GetCells(m_model.Grid, ref ZZ, m_polygons);

            List<int> List = new List<int>();
            for (int j = 0; j < LC; j++)
            {
                if (bShowCell[j])
                {
                    List.Add(j);
                }
            }

            // From this point LC holds the number of selected cells. Idxs, the inner cell loop and
            // the cell count written to the results file all use this value.
            LC = List.Count;

            m_times = m_model.Results.Times;
            // Without output times there is nothing to process, so the handler returns before any
            // dialog is shown or any array is resized.
            if (m_times == null)
            {
                return;
            }

            // If the text does not parse, the previous HabStart or HabEnd value is kept.
            HabStart = Parse.ParseDblSafe(txtHStartDate.Text, HabStart);
            HabEnd = Parse.ParseDblSafe(txtHEndDate.Text, HabEnd);
            int iTemp = m_model.Results.FindTime(m_times, HabStart, 1);
            // FindTime turns each date into an index into m_times, and the count is inclusive. For
            // example, a start index of 10 and an end index of 14 give HabCnt = 5, and the loop
            // visits k = 10 to 14.
            HabCnt = m_model.Results.FindTime(m_times, HabEnd, 1) - iTemp + 1;
            float[][][] HabIdxs = new float[HabCnt][][];

            // Each per-step total array gets HabCnt entries, so entry i belongs to time m_times[i
            // + iTemp].
            ArrayResize.Resize1D(ref SaveVal, HabCnt);
            ArrayResize.Resize1D(ref AreaTotal, HabCnt);
            ArrayResize.Resize1D(ref VolumeTotal, HabCnt);
            ArrayResize.Resize1D(ref TotVol, HabCnt);
            ArrayResize.Resize1D(ref TotHSC, HabCnt);

            double z = 1;
            isavehsc = 0;
            double TotArea = 0;
            // This value (-999) is stored as the average or HSC for a step whose total volume or
            // area is not positive, which avoids a division by zero.
            double RailValue = -999;
            float maxz = 1;
            double[] Idxs = new double[LC];

            // The user confirms the selected cell count before the long loop starts.
            if (DialogService.Show($"Found {List.Count} cells for habitat analysis.  Proceed?", "Generate series", MessageBoxButtons.OKCancel) is DialogResult.Cancel) return;

            IODiagnostic.Instance.SetText("Processing Data...");

            toolStripProgressBar1.Maximum = HabCnt;
            toolStripProgressBar1.Value = 0;

            // ChanelIdx is filled from the channel index file named in txtHabitatFile1 and is then
            // passed by ref into every HSC_Series call.
            m_model.HabitatModule.LoadChanelIdx(txtHabitatFile1.Text, ref ChanelIdx);

            var oi = m_model.Results.OutputWS;
            // The output source is opened once around the whole loop and closed after it.
            oi.Open();

            // The escape flag is cleared so that a cancel from an earlier run does not stop this
            // one at once.
            Utilities.isEscape = false;
            for (int i = 0; i < HabCnt; i++)
            {
                toolStripProgressBar1.Increment(1);

                int k = i + iTemp;
                IODiagnostic.Instance.SetText($"Working Time: {m_times[k]:F3}");

                // On escape, HabCnt shrinks to the number of finished steps and every total array
                // is cut to that length, so the export and the charts only see completed steps.
                // For example, escaping at i = 3 keeps steps 0 to 2.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    HabCnt = i;
                    ArrayResize.Resize1D(ref SaveVal, HabCnt);
                    ArrayResize.Resize1D(ref AreaTotal, HabCnt);
                    ArrayResize.Resize1D(ref VolumeTotal, HabCnt);
                    ArrayResize.Resize1D(ref TotVol, HabCnt);
                    ArrayResize.Resize1D(ref TotHSC, HabCnt);
                    break;
                }

                // Depths are read only for the selected cells, in List order, so Dep[j] belongs to
                // cell List[j].
                float[] Dep = m_model.Results.GetWaterDepth(m_times[k], k, List.ToArray(), false, false);
                // HSC_Series returns one array per criterion with a value for each selected cell.
                // By ref it also fills Idxs with per-cell parameter values and sets isavehsc,
                // which BindSeries_Param later uses to pick the criterion it labels.
                HabIdxs[i] = m_model.HabitatModule.HSC_Series(m_times[k], k, Dep, ref HabIdx, ref ChanelIdx, ref Idxs, ref isavehsc, List.ToArray());


                //过程循环
                SaveVal[i] = 0;
                // Every total starts from zero for step i. TotArea is also reset each step, and
                // since cell areas do not change with time, every step sums to the same area.
                TotVol[i] = 0;
                AreaTotal[i] = 0;
                VolumeTotal[i] = 0;
                TotHSC[i] = 0;
                TotArea = 0;

                for (int j = 0; j < LC; j++)
                {
                    // z starts at 1 and is multiplied by each criterion index that exists and is
                    // not NaN; a missing or NaN index leaves z unchanged. For example, indices of
                    // 0.8 and 0.5 give z = 0.4.
                    z = 1;
                    for (int n = 0; n < m_hab.nHab; n++)
                    {
                        HSCType TempHSC = m_hab.HabHSC[n];
                        if (HabIdxs[i][n] != null && !float.IsNaN(HabIdxs[i][n][j]))
                        {
                            z *= HabIdxs[i][n][j];
                        }
                        //水深
                        if (TempHSC.Layer == 0)
                        {
                            maxz = 1;
                        }
                        else if (TempHSC.Layer > 0)
                        {
                            // Layer is one-based here, hence the -1 when passed to Grid.DZCK,
                            // while Layer 0 sets the factor to 1. A negative Layer leaves maxz as
                            // it was, so after this loop maxz holds the value set by the last
                            // criterion with Layer of 0 or more.
                            maxz = m_model.Grid.DZCK(List[j], TempHSC.Layer - 1, 1);
                        }
                    }

                    Cell cell = m_model.Grid.Cells[List[j]];
                    // Volume is the cell area scaled by depth and by the maxz factor. For example,
                    // a 10 by 20 cell with depth 2 and maxz 0.5 gives Area 200 and Vol 200.
                    double Area = cell.DX * cell.DY;
                    double Vol = Area * Dep[j] * maxz;
                    TotArea += Area;
                    // AreaTotal and VolumeTotal are weighted by the combined index z, while TotVol
                    // and TotArea are not weighted.
                    AreaTotal[i] += Area * z;
                    TotVol[i] += Vol;
                    VolumeTotal[i] += Vol * z;
                    // A NaN parameter value adds nothing to the weighted sum, but the cell's
                    // volume is still counted in TotVol.
                    if (!double.IsNaN(Idxs[j]))
                    {
                        SaveVal[i] += Idxs[j] * Vol;
                    }
                }

                if (TotVol[i] > 0)
                {
                    // This gives the volume-weighted average of the parameter. For example, values
                    // 2 and 4 over volumes 100 and 300 give (200 + 1200) / 400 = 3.5.
                    SaveVal[i] /= TotVol[i];
                }
                else
                {
                    SaveVal[i] = RailValue;
                }

                if (TotArea > 0)
                {
                    // The HSC is the z-weighted area divided by the total area. For example, a
                    // weighted area of 150 over a total of 200 gives 0.75.
                    TotHSC[i] = AreaTotal[i] / TotArea;
                }
                else
                {
                    TotHSC[i] = RailValue;
                }
            }

            oi.Close();

            IODiagnostic.Instance.SetText("Done");

            // After an escape HabCnt is the shortened count, so the bar ends at the number of
            // completed steps.
            toolStripProgressBar1.Value = HabCnt;

            // The export writes only the first HabCnt entries of each total array.
            ExportHabHSCtoFile(TotArea);

            grpHSecondaryProcessing.Visible = true;
        }

        /// <summary>
        /// Writes the totals to HSC_Results_&lt;run&gt;.dat in the #habitat folder under the model
        /// folder. The file has header lines starting with "*", then the run name, LC, TotArea,
        /// HabCnt and the start and end dates, then one row per step. A write error is reported
        /// through ShowReadWriteFileError, and the path is put in txtHSCResult either way.
        /// </summary>
        private void ExportHabHSCtoFile(double TotArea)
        {
            IODiagnostic.Instance.SetText("Saving Result Data...");
            string filename = Path.Combine(FolderSettings.ModelFolder, $"#habitat\\HSC_Results_{m_hab.HabitatRun}.dat");
            // ib is found again from HabStart so that row i gets the same time, m_times[i + ib],
            // that step i used during generation.
            int ib = m_model.Results.FindTime(m_times, HabStart, 1);

            try
            {
                using (StreamWriter SW = new StreamWriter(filename))
                {
                    SW.WriteLine($"* The Habitat Suitability Criteria was generated by EFDC+ Explorer{m_model.ProjEEVer}");
                    SW.WriteLine($"*                 EVRALIX, LLC.");
                    SW.WriteLine($"* The data format as follows:");
                    SW.WriteLine($"* - The first row is Habitat Run name");
                    SW.WriteLine($" * - The second row is the number of cells.");
                    SW.WriteLine($" * - The third row is the total area.");
                    SW.WriteLine($"* - The fourth row is the number of points.");
                    SW.WriteLine($"* - The fifth row contains the start time and end time");
                    SW.WriteLine($"* - The next rows are data and divided into five columns as Time, Average(Volume Weighted), HSC, Volume, Area values.");

                    SW.WriteLine($"{m_hab.HabitatRun}");
                    SW.WriteLine($"{LC}");
                    SW.WriteLine($"{TotArea}");
                    SW.WriteLine($"{HabCnt}");
                    SW.WriteLine($"{HabStart} {HabEnd}");

                    for (int i = 0; i < HabCnt; i++)
                    {
                        // Columns are time, volume-weighted average, HSC, weighted volume and
                        // weighted area, in the order the header describes.
                        SW.WriteLine(" {0} {1} {2} {3} {4}", m_times[i + ib], SaveVal[i], TotHSC[i], VolumeTotal[i], AreaTotal[i]);
                    }
                }
            }
            catch (Exception E)
            {
                CommonLib.ShowReadWriteFileError(filename, E);
            }

            IODiagnostic.Instance.SetText("Done");
            txtHSCResult.Text = filename;

            IODiagnostic.Instance.SetText("Saved Result Data to: " + filename);
        }

        /// <summary>
        /// Clears m_polygons and then, for a non-blank file name, adds the one overlay read from
        /// that file. A blank name leaves the list empty.
        /// </summary>
        private void LoadPoly(string filename)
        {
            m_polygons.Clear();

            EVRALIX.Common.ViewLayers.OverlayLayer polygon = new EVRALIX.Common.ViewLayers.OverlayLayer();
            polygon.ReadFromFile(filename);
            if (!string.IsNullOrWhiteSpace(filename))
            {
                m_polygons.Add(polygon);
            }
        }

        /// <summary>
        /// Every other checkbox in panel3 whose Tag differs from the sender's gets the opposite of
        /// the sender's checked state. The sender's Tag is then converted to an integer and used
        /// one-based, so a Tag of 3 sets isSeries[2].
        /// </summary>
        private void cbxHSeries1_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control item in panel3.Controls)
            {
                if (item is CheckBox)
                {
                    CheckBox c = (CheckBox)item;
                    if (c.Tag != ((CheckBox)sender).Tag)
                    {
                        c.Checked = (!((CheckBox)sender).Checked);
                    }
                }
            }

            isSeries[Convert.ToInt32(((CheckBox)sender).Tag) - 1] = ((CheckBox)sender).Checked;
        }
        /// <summary>
        /// Each of these four handlers clears the other four series boxes whenever its own box
        /// changes, whether it became checked or unchecked.
        /// </summary>
        private void cbxHSeries2_CheckedChanged(object sender, EventArgs e)
        {
            cbxHSeries1.Checked = false;
            cbxHSeries3.Checked = false;
            cbxHSeries4.Checked = false;
            cbxHSeries5.Checked = false;
        }
        private void cbxHSeries3_CheckedChanged(object sender, EventArgs e)
        {
            cbxHSeries1.Checked = false;
            cbxHSeries2.Checked = false;
            cbxHSeries4.Checked = false;
            cbxHSeries5.Checked = false;
        }
        private void cbxHSeries4_CheckedChanged(object sender, EventArgs e)
        {
            cbxHSeries1.Checked = false;
            cbxHSeries2.Checked = false;
            cbxHSeries3.Checked = false;
            cbxHSeries5.Checked = false;
        }
        private void cbxHSeries5_CheckedChanged(object sender, EventArgs e)
        {
            cbxHSeries1.Checked = false;
            cbxHSeries2.Checked = false;
            cbxHSeries3.Checked = false;
            cbxHSeries4.Checked = false;
        }


        /// <summary>
        /// Index 1 shows the domain composite index button, index 2 the running-average controls,
        /// and index 3 the single-cell view controls; indices 2 and 3 share the daily-value label
        /// and cbxHabAvg. The tooltip is set only for indices 0 to 3, so any other index leaves the
        /// old tooltip.
        /// </summary>
        private void cbxSecondary_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblDailyValue.Visible = (cbxSecondary.SelectedIndex == 2 || cbxSecondary.SelectedIndex == 3);

            cbxHabAvg.Visible = (cbxSecondary.SelectedIndex == 2 || cbxSecondary.SelectedIndex == 3);
            btnViewDomainCIndex.Visible = (cbxSecondary.SelectedIndex == 1);
            btnRunningAverage.Visible = (cbxSecondary.SelectedIndex == 2);
            txtCritical.Visible = (cbxSecondary.SelectedIndex == 2);
            lblDays.Visible = (cbxSecondary.SelectedIndex == 2);

            btnViewCell.Visible = (cbxSecondary.SelectedIndex == 3);
            txtL.Visible = (cbxSecondary.SelectedIndex == 3);
            lblL.Visible = (cbxSecondary.SelectedIndex == 3);

            switch (cbxSecondary.SelectedIndex)
            {
                case 0:
                    toolTipHabitat.SetToolTip(cbxSecondary, "");
                    break;
                case 1:
                    toolTipHabitat.SetToolTip(cbxSecondary, "Time series of Active Domain Composite Habitat Index");
                    break;
                case 2:

                    toolTipHabitat.SetToolTip(cbxSecondary, "Display time series of Running Averages");
                    break;
                case 3:
                    toolTipHabitat.SetToolTip(cbxSecondary, "Display time series of selected Parameter Values");
                    break;
            }

        }

        /// <summary>
        /// Each index from 1 to 6 shows its own view button, and index 2 also shows the discharge
        /// text box and its label. Indices outside 0 to 6 leave the tooltip unchanged.
        /// </summary>
        private void cbxHSCSecondary_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnViewWUATimeSeries.Visible = (cbxHSCSecondary.SelectedIndex == 1);

            lblTvsQ.Visible = (cbxHSCSecondary.SelectedIndex == 2);
            txtTvsQ.Visible = (cbxHSCSecondary.SelectedIndex == 2);
            btnViewWUAVersusQ.Visible = (cbxHSCSecondary.SelectedIndex == 2);

            btnViewHSCTimeSeries.Visible = (cbxHSCSecondary.SelectedIndex == 3);

            btnViewWUVTimeSeries.Visible = (cbxHSCSecondary.SelectedIndex == 4);

            btnViewTotalVolumeTimeSeries.Visible = (cbxHSCSecondary.SelectedIndex == 5);

            btnViewParamTimeSeries.Visible = (cbxHSCSecondary.SelectedIndex == 6);

            switch (cbxHSCSecondary.SelectedIndex)
            {
                case 0:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "");
                    break;
                case 1:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Weighted Usable Area (WUA)");
                    break;
                case 2:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Weighted Usable Area (WUA) as a function of discharge.");
                    break;
                case 3:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Habitat Suitability Criteria (HSC)");
                    break;
                case 4:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Weighted Usable Volume (WUV)");
                    break;
                case 5:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Total Available Volume");
                    break;
                case 6:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of selected parameter");
                    break;
            }
        }

        /// <summary>
        /// Interpolates the raw data files onto the grid with m_quads, m_neighbours and m_power,
        /// flags the cells inside the current polygons, and keeps the grid values as ChanelIdx. If
        /// an output path is given, it writes a file with header lines starting with "C" and then
        /// the I, J and channel-index values of each flagged cell. On success it copies that path
        /// into txtHabitatFile1, which the generate handler reads.
        /// </summary>
        private void cmdBuildIJChannelIndex_Click(object sender, EventArgs e)
        {
            float[] ZZ = new float[m_model.Grid.LC];

            // At least one raw file picked through btnBrowseData is required before interpolating.
            if (m_files == null || m_files.Count < 1)
            {
                DialogService.Show("Missing Raw Data File!");
                return;
            }

            Interpolations.Interpolate(m_model.Grid, ref ZZ, m_files, m_polygons, null, m_quads, m_neighbours, m_power);

            bool[] bShowCell = Interpolations.GetCells(m_model.Grid, ref ZZ, m_polygons);
            // ChanelIdx is set before the output path is checked, so a blank path still leaves the
            // interpolated values in memory.
            ChanelIdx = ZZ;

            if (string.IsNullOrWhiteSpace(txtOutput.Text))
            {
                return;
            }

            int CellCount = 0;

            try
            {
                using (StreamWriter SW = new StreamWriter(txtOutput.Text))
                {
                    SW.WriteLine($"C Channel Index File: {m_hab.HabitatRun}");
                    SW.WriteLine($"C");
                    SW.WriteLine($"C  {"I",5}{"J",6}{"CI",10}");
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        if (bShowCell[i])
                        {
                            CellCount++;
                            Cell cell = m_model.Grid.Cells[i];
                            // Fields are 5, 5 and 10 characters wide, and the index is written
                            // with four decimals.
                            SW.WriteLine(" {0,5:D} {1,5:D} {2,10:F4}", cell.Col, cell.Row, ZZ[i]);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                CommonLib.ShowReadWriteFileError(txtOutput.Text, E);
                return;
            }

            DialogService.Show($"Finished generating channel index file for {CellCount} cells.");

            txtHabitatFile1.Text = txtOutput.Text;
        }

        /// <summary>
        /// Each chosen file is read as an overlay into m_data and added to m_files, which
        /// cmdBuildIJChannelIndex requires. Files are appended to what was there before, not
        /// replacing it. The chosen folder becomes the working folder, and any exception is shown
        /// in a dialog.
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog browse = new OpenFileDialog();

                // Set filter for file extension and default file extension 
                browse.Filter = "X,Y,CI Raw Data File| *.dat; *.txt; *.raw; *.bed; *.chi | All Files(*.*) | *.*";

                // Display OpenFileDialog by calling ShowDialog method 
                browse.InitialDirectory = Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, "#habitat\\");

                if (browse.ShowDialog(this) == DialogResult.OK)
                {
                    txtDataFile.Text = browse.FileName;

                    foreach (string filename in browse.FileNames)
                    {
                        OverlayLayer polygon = new OverlayLayer();
                        polygon.ReadFromFile(filename);
                        m_data.Add(polygon);

                        m_files.Add(new FileItem(filename));
                    }

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(browse.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only FileName goes into txtHabitatFile1, which is the path LoadChanelIdx reads during
        /// generation.
        /// </summary>
        private void btnHBrowse1_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog browse = new OpenFileDialog();

                browse.Title = "Open Chanel Index File";

                // Set filter for file extension and default file extension 
                browse.Filter = "Channel Index File (*.ci)|*.ci|All Files (*.*)|*.*";

                // Specify the first filter -- the default.
                browse.FilterIndex = 1;

                // Select multiple files or allow a single file to be selected.
                browse.Multiselect = true;

                // Display OpenFileDialog by calling ShowDialog method 
                browse.InitialDirectory = Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, "#habitat\\");

                if (browse.ShowDialog(this) == DialogResult.OK)
                {
                    txtHabitatFile1.Text = browse.FileName;

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(browse.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        


        /// <summary>
        /// The chosen path goes into txtHabitatFile2, which LoadPoly reads during generation. The
        /// dialog opens in the current working folder.
        /// </summary>
        private void btnHBrowse2_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog browse = new OpenFileDialog();

                browse.Title = "Open Polygon File";

                // Set filter for file extension and default file extension 
                browse.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";

                // Specify the first filter -- the default.
                browse.FilterIndex = 1;

                // Select multiple files or allow a single file to be selected.
                browse.Multiselect = true;

                // Display OpenFileDialog by calling ShowDialog method 
                browse.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();

                if (browse.ShowDialog(this) == DialogResult.OK)
                {
                    txtHabitatFile2.Text = browse.FileName;

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(browse.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnViewHSCTimeSeries_Click(object sender, EventArgs e)
        {
            PlotSeries(3);
        }

        /// <summary>
        /// Plots AreaTotal against time. The i + ib bound check skips steps past the end of
        /// m_times. For example, ib = 10 with HabCnt = 5 plots m_times[10] to m_times[14].
        /// </summary>
        private void BindSeries_WUA(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Weighted Usable Area", new UnitAreaSqMeter(), new UnitAreaSqFoot());
            series.Title = $"WUA: {m_hab.HabitatRun}";


            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], AreaTotal[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Plots HabIdxTotal against the same time offsets as the other series.
        /// </summary>
        private void BindSeries_CompositeIndex(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Habitat Index", null);
            series.Title = $"Composite Habitat Index";

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], HabIdxTotal[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Adds volume and area series on the right axis, then a SaveVal series on the left axis
        /// for the first criterion with ShowValues set; the break stops after that one. Because
        /// series is passed by ref and reassigned, the caller ends up holding the last series
        /// created, even if no criterion showed values and it was never added.
        /// </summary>
        private void BindSeries_CSL(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Suitable Habitat Volume", new UnitVolumeCubicMeter(), new UnitVolumeCubicFoot());
            series.YDockType = DockStyle.Right;
            series.Title = "Volume";

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], VolumeTotal[i]));
                }
            }
            chart.Add(series);

            // A fresh series is needed here because the previous one has already been added to the
            // chart.
            series = new EFDCSeries(chart);
            series.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Suitable Habitat Area", new UnitAreaSqMeter(), new UnitAreaSqFoot());
            series.YDockType = DockStyle.Right;
            series.Title = "Area";

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], AreaTotal[i]));
                }
            }
            chart.Add(series);

            series = new EFDCSeries(chart);

            for (int i = 0; i < m_hab.nHab; i++)
            {
                HabitatType iHab = m_hab.HabitatCriteria[i];
                if (iHab.ShowValues)
                {
                    // A criterion with no Par uses its description as the axis title and has no
                    // units.
                    if (iHab.Par is not { })
                    {
                        series.YAxis = new ChartAxis(chart, DockStyle.Left, true, iHab.Desc, null);
                    }
                    else
                    {
                        series.YAxis = new ChartAxis(chart, DockStyle.Left, true, iHab.Par.Name, iHab.Par.Units);
                    }

                    series.Title = iHab.Desc;

                    for (int j = 0; j < HabCnt; j++)
                    {
                        if (j + ib < m_times.Length)
                        {
                            series.Add(new DataPoint(m_times[j + ib], SaveVal[j]));
                        }
                    }
                    chart.Add(series);
                    break;
                }
            }

            // The right axis title is replaced at the end so that it names both the volume and
            // area series that share it.
            chart.RightAxis.Title.Text = $"Suitable Habitat Volume {new UnitVolumeCubicMeter().AsPrefix()}, and Area {new UnitAreaSqMeter().AsPrefix()}";
        }

        private void BindSeries_WUVTS(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Weighted Usable Volume", new UnitVolumeCubicMeter(), new UnitVolumeCubicFoot());
            series.Title = $"WUV: {m_hab.HabitatRun}";

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], VolumeTotal[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Builds a time series of AreaTotal and then, for each DataTvsQ point, interpolates WUA at
        /// its X time and plots that value against its Y discharge. pointer is passed by ref and
        /// kept from one call to the next.
        /// </summary>
        private void BindSeries_WUATvsQ(EFDCChart chart, ref EFDCSeries series, int ib)
        {

            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Discharge", new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond());
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Weighted Usable Area", new UnitAreaSqMeter(), new UnitAreaSqFoot());
            series.Title = $"WUA: {m_hab.HabitatRun}";

            var ts = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            int pointer = 0;
            double val = 0;

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    ts.AddPoint(m_times[i + ib], AreaTotal[i]);
                }
            }

            for (int i = 0; i < DataTvsQ.Count; i++)
            {
                val = ts.Interpolate_Array(DataTvsQ[i].X, ref pointer, false);

                series.Add(new DataPoint(DataTvsQ[i].Y, val));
            }
            chart.Add(series);
        }

        /// <summary>
        /// The axis and title come from the criterion HabHSC[isavehsc]. When its iParam is 1000 the
        /// series is labelled Channel Index with no units; otherwise it uses the parameter's name
        /// and units. SaveVal is plotted in either case.
        /// </summary>
        private void BindSeries_Param(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            if (m_hab.HabHSC[isavehsc].iParam == 1000)
            {
                series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Chanel Index", null);
                series.Title = $"Channel Index";
            }
            else
            {
                series.YAxis = new ChartAxis(chart, DockStyle.Left, true, $"{m_hab.HabHSC[isavehsc].Par.Name}", m_hab.HabHSC[isavehsc].Par.Units);
                series.Title = $"{m_hab.HabHSC[isavehsc].Par.Name}";
            }

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], SaveVal[i]));
                }
            }
            chart.Add(series);
        }
    }
}
