/*
 * Builds habitat time series for the grid cells that fall inside the polygons loaded from the
 * subset box, then writes them to a results file and plots them. The generate handler saves the
 * criteria, selects cells, and asks the user to confirm. It then steps through the chosen result
 * times, summing area, volume and habitat values over the selected cells into form-level arrays.
 * ExportHabCToFile and PlotSeries read those arrays, together with HabCnt, LC, cellIdx and
 * CellByCell, so they depend on the generator having filled them first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.EEChart;



namespace EVRALIX.EE
{
    public partial class frmHabitat : EVRALIX.Common.frmBase
    {
        private void btnCGenerateInitialTimeSeries_Click(object sender, EventArgs e)
        {
            
            // Get propertes from the user interface
            SaveHabitatCriteria();

            // get the cell index based on the polygons
            LoadPoly(txtCSubset.Text);

            // usecell is sized to the full grid count, so it must be set before LC is narrowed
            // below.
            LC = m_model.Grid.LC;
            float[] usecell = new float[LC];
            bool[] iscellmask = Interpolations.GetCells(m_model.Grid, ref usecell, m_polygons);

            // cellIdx maps a compact position ic to the grid cell index, and every per-cell array
            // below is indexed by that position.
            cellIdx = new List<int>();
            for (int i = 0; i < LC; i++)
            {
                if (iscellmask[i]) cellIdx.Add(i);
            }
            // From here LC is the number of selected cells, not the grid size.
            LC = cellIdx.Count;
            

            // Cancelling returns before any arrays are resized, so results from a previous run are
            // left as they were.
            if (EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Found {0} cells for habitat analysis.  Proceed?", cellIdx.Count), "Generate series", MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;
           
        
            if (LC<1)
            {
                return;
            }

            m_times = m_model.Results.Times;

            HabStart = Common.Utilities.ParseDblSafe(txtCStartDate.Text, HabStart, "");
            HabEnd = Common.Utilities.ParseDblSafe(txtCEndDate.Text, HabEnd, "");

            // n counts the time steps from the start index up to, but not including, the end
            // index. For example, a start index of 10 and an end index of 25 give n = 15, and k2
            // runs from 10 to 24.
            int startIndex = m_model.Results.FindTime(m_times, HabStart, 1.0);
            int n = m_model.Results.FindTime(m_times, HabEnd, 1.0) - startIndex;
            if (n < 0) return;
            float[][][] HabValueAll = new float[n][][];


            // Every per-step total is resized to n so that index k lines up with time m_times[k +
            // startIndex].
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref SaveVal, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref AreaTotal, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref VolumeTotal, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref TotVol, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref TotHSC, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref HabIdxTotal, n);

            
            // The checkbox state is kept in a field because the export later uses it to decide the
            // file layout.
            CellByCell = cbxCellByCell.Checked;
            isavehsc = 0;

            double farea = 0.0;
            double COMP_ERROR = -999.0;
            double dx, dy, vol;
            float[] wdepth;

            double[] HabValue = new double[LC];
            float[] HabVelocity = new float[LC];


            // These arrays have LC rows and n columns. Row 0 holds the aggregate series, and the
            // other rows are filled per cell only in cell-by-cell mode.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref XVal, LC, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref YVal, LC, n);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref ZVal, LC, n);

            m_diag.Text = "Processing Data...";

            toolStripProgressBar1.Maximum = n;
            toolStripProgressBar1.Value = 0;
            m_diag.isWriteLog = false;
            Common.Utilities.isEscape = false;
            
            for (int k = 0; k < n; k++)
            {

                // Guards against a step index past the end of the loaded result times.
                if ((k+ startIndex) < m_times.Length)
                {

                    toolStripProgressBar1.Increment(1);
                    int k2 = k+ startIndex;
                    m_diag.Text = $"Working Time: {m_times[k2]:F3}";

                
                    // On escape, n is cut to the steps already finished, and HabCnt is later set
                    // from it, so the export writes only completed steps.
                    if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                    {
                        n = k;
                        EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref AreaTotal, n);
                        EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref VolumeTotal, n);
                        break;
                    }


                    // Depths come back in cellIdx order, so wdepth[ic] matches position ic.
                    wdepth = m_model.Results.GetWaterDepth(m_times[k2], k2, cellIdx.ToArray(), false, false);

                    // Returns one array per habitat criterion, holding per-cell values. It also
                    // fills HabIdx, HabValue and HabVelocity by position through the ref
                    // parameters.
                    HabValueAll[k] = m_model.HabitatModule.HabitatCriteria_Series(m_times[k2], k2, wdepth, ref HabIdx, ref HabValue, ref isavehsc, ref HabVelocity,cellIdx.ToArray());



                    SaveVal[k] = 0.0;
                    TotVol[k] = 0.0;

                    AreaTotal[k] = 0.0;
                    VolumeTotal[k] = 0.0;

                    TotHSC[k] = 0.0;
                    HabIdxTotal[k] = 0.0;

                    farea = 0.0;

                    //track a toatal habitat index

                    for (int ic = 0; ic < LC; ic++)
                    {
               
                        double taxis = 1.0;

                        for (int idxhab = 0; idxhab < m_hab.nHab; idxhab++)
                        {
                            if (HabValueAll[k][idxhab]!=null)
                            {
                                if (!float.IsNaN(HabValueAll[k][idxhab][ic]))
                                {


                                    taxis *= HabValueAll[k][idxhab][ic];
                                }

                            }



                        }


                        // Only cells with a non-zero habitat index add to area, volume and the
                        // weighted sum.
                        if (HabIdx[ic] != 0)
                        {

                            Cell pc = m_model.Grid.Cells[cellIdx[ic]];
                            dx = pc.DX;
                            dy = pc.DY;
                            // The weight is cell area times depth times velocity. For example, dx
                            // 10, dy 20, depth 2 and velocity 0.5 give 200.
                            vol = dx * dy * wdepth[ic] * HabVelocity[ic];
                            farea += dx * dy;

                            AreaTotal[k] += dx * dy;
                            TotVol[k] += vol;


                            VolumeTotal[k] += vol;

                            // Builds the numerator of a weighted mean. Two cells with weights 2
                            // and 6 and values 0.5 and 1.0 add 1 and 6 here, and with TotVol = 8
                            // the division below gives 0.875.
                            SaveVal[k] += (HabValue[ic] * vol);

                            XVal[0][k] = m_times[k2];
                            YVal[0][k] = SaveVal[k];
                            ZVal[0][k] += HabIdx[ic];
                            HabIdxTotal[k] += HabIdx[ic];

                            if (CellByCell)
                            {
                                XVal[ic][k] = m_times[k2];
                                YVal[ic][k] = HabValue[ic];
                                ZVal[ic][k] = HabIdx[ic];
                            }


                        }

                    }


                    // When no cell contributed any weight, the step stores the -999 marker instead
                    // of dividing by zero.
                    if (TotVol[k] > 0)
                    {
                        SaveVal[k] /= TotVol[k];
                    }
                    else
                    {
                        SaveVal[k] = COMP_ERROR;
                    }

                    YVal[0][k] = SaveVal[k];


                    if (farea > 0)
                    {
                        TotHSC[k] /= farea;
                    }
                    else
                    {
                        TotHSC[k] = COMP_ERROR;
                    }

                    // The mean is taken over all selected cells, including those with a zero
                    // index. For example, indices 1, 0, 1, 1 over four cells give 0.75.
                    HabIdxTotal[k] /= LC;

                    ZVal[0][k] = HabIdxTotal[k];



                }

            }

            toolStripProgressBar1.Value = n;
            // HabCnt records how many steps hold data, and the export loops use it as their row
            // count.
            HabCnt = n;
            
            m_diag.Text = "Saving the Extracted Data";
            ExportHabCToFile();

            PlotSeries(0);

           grpSecondaryProcessing.Visible = true;

        }

        private void ExportHabCToFile()
        {

            // The output folder is created before the writer opens, so the file can be written
            // into it.
            EVRALIX.Common.CommonLib.CreateDirectory(Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder,  @"#habitat\"));

            string EVRALIXFile = Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, $@"#habitat\Hab_Results_{m_hab.HabitatRun}.dat");
            try
            {
                using (var writer = new StreamWriter(EVRALIXFile))
                {
                    writer.WriteLine(string.Format("* The Habitat Results was generated by EFDC+ Explorer{0}", m_model.ProjEEVer));
                    writer.WriteLine(string.Format("*                 EVRALIX, LLC."));
                    writer.WriteLine(string.Format("* The data format as follows:"));
                    writer.WriteLine(string.Format("* - The first row is Habitat Run name"));
                    writer.WriteLine(string.Format(" * - The second row is the number of cells."));
                    writer.WriteLine(string.Format(" * - The third row is the number of points."));

                    writer.WriteLine(string.Format("* - The fourth row contains the start time and end time"));
                    writer.WriteLine(string.Format("{0}", m_hab.HabitatRun));
                    // The header gives the number of series blocks, followed by the number of time
                    // rows and then the analysed date range.
                    writer.WriteLine(string.Format("{0}", CellByCell ? LC : 1));
                    writer.WriteLine(string.Format("{0}", HabCnt));
                    writer.WriteLine(string.Format("{0} {1}", HabStart, HabEnd));

                    int ilc = CellByCell  ? LC : 1;


                    if (CellByCell)
                    {
                        writer.WriteLine(string.Format("Cell by Cell"));
                        for (int ii = 0; ii < ilc; ii++)
                        {
                            // Each mapping line pairs the compact position with its grid cell
                            // index.
                            writer.WriteLine(string.Format("{0} {1}", ii, cellIdx[ii]));
                        }
                    }
                    else
                    {
                        writer.WriteLine(string.Format("Averaged"));
                    }

                   
                        
                    for (int ii = 0; ii < ilc; ii++)
                    {

                        if (ii==0)
                        {
                            writer.WriteLine(string.Format("Cell_Avg"));
                            // startIndex is recomputed with the same FindTime call as the analysis
                            // loop, so row jj carries the time of step jj + startIndex.
                            int startIndex = m_model.Results.FindTime(m_times, HabStart, 1.0);
                            for (int jj = 0; jj < HabCnt; jj++)
                            {

                                // The time column is read from m_times offset by the start index
                                // used in the analysis loop.
                                writer.WriteLine($" {m_times[jj + startIndex]} {YVal[ii][jj]} {HabIdxTotal[jj]} {VolumeTotal[jj]} {AreaTotal[jj]}");

                            }

                        }
                        else
                        {
                            // Per-cell blocks have no time column; each row holds only the habitat
                            // value and the index for that step.
                            writer.WriteLine(string.Format($@"Cell_{cellIdx[ii]+1}"));


                            for (int jj = 0; jj < HabCnt; jj++)
                            {

                                writer.WriteLine($" {YVal[ii][jj]} {ZVal[ii][jj]} ");

                            }
                        }
    


                    }

              



                }
            }
            catch (Exception ex)
            {
                // Read or write errors are reported here, and execution continues, so the status
                // text and the path box below are still updated.
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(EVRALIXFile, ex, true);
            }

            m_diag.Text = "Finished Saving the Extracted Data";
            txtData.Text = EVRALIXFile;

        }

        private void btnViewWUATimeSeries_Click(object sender, EventArgs e)
        {
            // Plots the stored series with selector 1, reusing the arrays that the generate
            // handler filled.
            PlotSeries(1);

        }


        private void btnViewParamTimeSeries_Click(object sender, EventArgs e)
        {

            // Plots the stored series with selector 6; it shows data only after the generate
            // handler has run.
            PlotSeries(6);

        }

        /// <summary>
        /// Releases the form's component container only when called from Dispose, not from a
        /// finalizer, and then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
