/*
 * Produces and manages habitat suitability output: it exports images of each suitability curve,
 * builds time series of habitat results over a polygon-selected set of cells, writes them to a
 * .dat file and reads such a file back. The generate handler and the load handler both fill the
 * same form state: the XVal/YVal/ZVal jagged arrays (row 0 holds the aggregate series, later rows
 * hold single cells), the AreaTotal, VolumeTotal and HabIdxTotal arrays, HabCnt, LC, cellIdx,
 * CellByCell, m_times, HabStart and HabEnd. After generating, ExportHabCToFile writes that state
 * and PlotSeries charts it. ExportHabCToFile relies on m_times, HabStart and HabCnt already being
 * set by a run, because it recomputes the first time index from HabStart. The remaining handlers
 * open help, pick files, edit the time-versus-discharge table and choose which plot to show.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common.Geometry;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Creates the HSC images for every function in the current habitat
        /// </summary>
        private void GenerateHSImages()
        {
            // n counts the curves exported; it decides whether the closing message appears and
            // whether it says "image" or "images".
            HabitatModule hab = m_model.HabitatModule;
            int n = 0;
            
            for (int i = 0; i < hab.nHab; i++)
            {
                if (hab.HabHSC != null && i < hab.HabHSC.Length)
                {
                    string s = ""; 
                    HSCType h = hab.HabHSC[i];
                    if (h != null && h.HSC != null && h.HSC.Data != null)
                {
                        List<DataPoint> points = h.HSC.Data;
                        // Points are joined as "x,y" pairs separated by semicolons, with no
                        // trailing separator: (0,0), (1,0.5), (2,1) give "0,0;1,0.5;2,1". The loop
                        // stops one short so the last pair can be appended on its own below.
                        for (int j = 0; j < points.Count - 1; j++)
                        {
                            string xy = string.Format("{0},{1}", points[j].X, points[j].Y);
                            s += string.Format("{0};", xy);
                        }
                        if (points.Count > 0)
                        {
                            s += string.Format("{0},{1}", points[points.Count - 1].X, points[points.Count - 1].Y);
                        }
                    // The editor is built only to render the point string and is never shown. A
                    // curve with no points leaves s empty, and an image is still exported and
                    // counted for it.
                    frmXYEdit dlg = new frmXYEdit(m_model, s, "");
                    dlg.ExportImage(h.Desc); n++;
                }
            }
            }
            if (n > 0) DialogService.Show(string.Format("{0} suitability curve image{1} written to\n{2}", n, n == 1 ? "" : "s", Path.Combine(m_model.WorkPath, @"#reports\")));
        }

        private void txtSuitabilityCurve1_TextChanged(object sender, EventArgs e)
        {
        }



        private void frmHabitat_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmHabitat_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

       

        /// <summary>
        /// Loads a habitat results file into the same arrays a generation run fills. Values are
        /// split on runs of spaces or commas, so a line with a leading space yields an empty first
        /// token and its values start at args[1].
        /// </summary>
        private void btnDataLoad_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Open Habitat Results";
                ofd.Filter = "Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                ofd.FilterIndex = 1;
                // The outer try reports errors from the dialog itself; the inner try reports read
                // errors against the chosen file name.
                ofd.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtData.Text = ofd.FileName;
                    try
                    {
                        using (StreamReader sr = new StreamReader(new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            string errmsg = "";
                            InputUtilities.SkipLineComments(sr);
                            // The first token of the first line after the comment block becomes
                            // LC, the number of cell blocks to read.
                            string[] args = Regex.Split(sr.ReadLine(), @"[\s,]+");
                            Int32.TryParse(args[0], out LC);
                            int res = 0;
                            // ReadDataLine's return value is overwritten at once; res ends up as
                            // the first token, the number of time points per block.
                            res = InputUtilities.ReadDataLine(sr, out args, out errmsg);
                            Int32.TryParse(args[0], out res);

                            double t0, t1;
                            t0 = t1 = 0;
                            InputUtilities.ReadDataLine(sr, out args, out errmsg);
                            double.TryParse(args[0], out t0);
                            double.TryParse(args[1], out t1);

                            // Any mode line other than "averaged", in any letter case, is treated
                            // as cell by cell and must be followed by LC lines whose second token
                            // is a zero-based grid cell index.
                            if (sr.ReadLine().ToLower() != "averaged")
                            {
                                CellByCell = true;
                                cellIdx = new List<int>();
                                
                                int idx = 0;
                                for (int k = 0; k < LC; k++)
                                {
                                    args = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                    int.TryParse(args[1], out idx);
                                    cellIdx.Add(idx);
                                }
                            }
                            else
                                CellByCell = false;

                            // Cell-by-cell data needs one row per cell; averaged data keeps only
                            // row 0, so LC is expected to be 1 in that case.
                            if (CellByCell)
                            {
                                ArrayResize.Resize2D(ref XVal, LC, res);
                                ArrayResize.Resize2D(ref YVal, LC, res);
                                ArrayResize.Resize2D(ref ZVal, LC, res);
                            }
                            else
                            {
                                ArrayResize.Resize2D(ref XVal, 1, res);
                                ArrayResize.Resize2D(ref YVal, 1, res);
                                ArrayResize.Resize2D(ref ZVal, 1, res);
                            }

                            ArrayResize.Resize1D(ref AreaTotal, res);
                            ArrayResize.Resize1D(ref VolumeTotal, res);

                            // HabIdxTotal is zeroed here, and the Cell_Avg block then fills it
                            // from its third value column.
                            ArrayResize.Resize1D(ref HabIdxTotal, res);
                            for (int j = 0; j < res; j++)
                                HabIdxTotal[j] = 0;

                            HabCnt = res;

                            // Model result times are used when no times are loaded yet; the times
                            // column of the file is only a fallback below.
                            if (m_times == null)
                                m_times = m_model.Results.Times;

                            for (int k = 0; k < LC; k++)
                            {
                                if (k == 0)
                                {
                                    // The block headers must match exactly. A mismatch stops
                                    // reading further cell blocks, but the steps after the loop
                                    // still run and report a load.
                                    if (sr.ReadLine() != "Cell_Avg")
                                    {
                                        DialogService.Show("Corrupt habitat results file.  Aborting");
                                        break;
                                    }

                                    for (int j = 0; j < res; j++)
                                    {
                                        // A Cell_Avg line " 0.5 0.7 0.25 300 200" gives time 0.5,
                                        // weighted suitability 0.7, habitat index 0.25, volume 300
                                        // and area 200.
                                        args = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                        double.TryParse(args[1], out XVal[k][j]);
                                        double.TryParse(args[2], out YVal[k][j]);
                                        double.TryParse(args[3], out ZVal[k][j]);
                                        HabIdxTotal[j] = ZVal[k][j];
                                        double.TryParse(args[4], out VolumeTotal[j]);
                                        double.TryParse(args[5], out AreaTotal[j]);
                                    }
                                }

                                else
                                {
                                    // Cell blocks are named with the one-based cell number, so the
                                    // index 41 read from the header section is expected as
                                    // "Cell_42".
                                    if (sr.ReadLine() != string.Format("Cell_{0}", cellIdx[k] + 1))
                                    {
                                        DialogService.Show(string.Format("Corrupt habitat results file at cell {0}. Aborting", cellIdx[k]));
                                        break;
                                    }

                                    for (int j = 0; j < HabCnt; j++)
                                    {
                                        // Cell lines carry no time, so each cell row reuses the
                                        // times of the averaged block.
                                        XVal[k][j] = XVal[0][j];
                                        args = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                        double.TryParse(args[1], out YVal[k][j]);
                                        double.TryParse(args[2], out ZVal[k][j]);
                                    }
                                }
                            }

                            // Only when the model has no result times are the loaded times from
                            // the averaged block used as m_times.
                            if (m_times == null)
                            {
                                ArrayResize.Resize1D(ref m_times, HabCnt);
                                for (int j = 0; j < HabCnt; j++)
                                    m_times[j] = XVal[0][j];
                            }

                            HabStart = t0;
                            HabEnd = t1;
                            DialogService.Show(string.Format("Loaded {0} time series points for {1} cells", HabCnt, LC));
                            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(ofd.FileName, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        private void btnViewWUAVersusQ_Click(object sender, EventArgs e)
        {
            frmXYEdit frmQWD = new frmXYEdit(m_model, txtTvsQ.Text, "");
            this.DataTvsQ = frmQWD.Data;
            

            PlotSeries(4);
        }


        private void txtTvsQ_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmXYEdit dlg = new frmXYEdit(m_model, txtTvsQ.Text, "Time versus Discharge");
                Utilities.SetControlCenter(this, dlg);
                if (dlg.ShowDialog() == DialogResult.OK)
                    txtTvsQ.Text = dlg.Result;
            }
        }



        private void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();

                sfd.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");
                sfd.Filter = "Channel Index File (*.ci)|*.ci|All Files (*.*)|*.*";

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    txtOutput.Text = sfd.FileName;
                }
            }
            catch (Exception exc)
            {
                DialogService.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Runs the habitat criteria at each selected time step over the cells inside the polygon
        /// subset and builds the aggregate series in row 0 of XVal/YVal/ZVal, plus per-cell rows
        /// when cell by cell is checked.
        /// </summary>
        private void btnCGenerateInitialTimeSeries_Click(object sender, EventArgs e)
        {
            int j;
            double tempAreaTotal, tempHSC;
            float[] volume;
            bool[] isValidCell;
            float[][][] multi_HSC_results;

            // Criteria are saved and the polygon subset is loaded before cells are selected,
            // because GetCells receives m_polygons. A bad layer number stops the run.
            if (!SaveHabitatCriteria()) return;
            LoadPoly(txtCSubset.Text);
            LC = m_model.Grid.LC;
            
            volume = new float[LC];
            // GetCells returns one flag per grid cell and fills volume; cellIdx keeps the
            // zero-based positions of the flagged cells, and from here on k indexes into cellIdx,
            // not the grid.
            isValidCell = Interpolations.GetCells(this.m_model.Grid, ref volume, this.m_polygons);
            
            cellIdx = new List<int>();
            for (int k = 0; k < LC; k++)
                if (isValidCell[k])  cellIdx.Add(k);

            LC = cellIdx.Count;
            if (DialogService.Show(String.Format("Found {0} cells for habitat analysis.  Proceed?", cellIdx.Count), "Generate series", MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            // This check comes after the question, so the user is asked even when no cells were
            // found.
            if (LC < 1)
                return;

            this.m_times = this.m_model.Results.Times;

            // Text that fails to parse leaves the previous start and end times unchanged.
            HabStart = Parse.ParseDblSafe(txtCStartDate.Text, HabStart);
            HabEnd = Parse.ParseDblSafe(txtCEndDate.Text, HabEnd);

            int t0 = m_model.Results.FindTime(m_times, HabStart, 1);
            // The step at HabEnd is excluded: a start index of 10 and an end index of 25 give 15
            // steps, 10 to 24. A HabEnd before HabStart makes Count negative, and the run stops
            // here.
            int Count = m_model.Results.FindTime(m_times, HabEnd, 1) - t0;
            if (Count < 0) return;

            // A Count of zero passes the check above, sizes every array to zero and goes straight
            // to export and plotting with no points.
            multi_HSC_results = new float[Count][][];

            ArrayResize.Resize1D(ref SaveVal, Count);
            ArrayResize.Resize1D(ref AreaTotal, Count);
            ArrayResize.Resize1D(ref VolumeTotal, Count);
            ArrayResize.Resize1D(ref TotVol, Count);
            ArrayResize.Resize1D(ref TotHSC, Count);
            ArrayResize.Resize1D(ref HabIdxTotal, Count);

            CellByCell = cbxCellByCell.Checked;
            
            // isavehsc, SaveHSC_allcell, tempVol and HabIdx are filled through ref by
            // HabitatCriteria_Series at each step.
            isavehsc = 0;
            tempAreaTotal = 0;
            // -999 is written as the step value when no cell contributes any volume or area.
            double tempVolume = -999;
            double horizontalArea = 0;
            double cellVolume = 0;

            double[] SaveHSC_allcell = new double[LC];
            float[] tempVol = new float[LC];

            XVal = YVal = ZVal = null;   // a rerun starts from empty series, not the last run's
            // The series arrays get LC rows even in averaged mode; row 0 always ends up holding
            // the aggregate series.
            ArrayResize.Resize2D(ref XVal, LC, Count);
            ArrayResize.Resize2D(ref YVal, LC, Count);
            ArrayResize.Resize2D(ref ZVal, LC, Count);
                      

            IODiagnostic.Instance.SetText("Processing Data...");            
            toolStripProgressBar1.Maximum = Count;
            toolStripProgressBar1.Value = 0;
            Utilities.isEscape = false;

            for (int i = 0; i < Count; i++)
            {

                // Steps that run past the end of the model times are skipped and keep the zeros
                // from the resize.
                if (i + t0 < m_times.Length)
                {
                    toolStripProgressBar1.Increment(1);
                    int j_ref = i + t0;
                    IODiagnostic.Instance.SetText(string.Format("Working Time: {0:F3}", m_times[j_ref]));
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        // On escape only the steps already done are kept: Count becomes i, which
                        // later sets HabCnt, so the file holds just the completed points.
                        Count = i;
                        ArrayResize.Resize1D(ref AreaTotal, Count);
                        ArrayResize.Resize1D(ref VolumeTotal, Count);
                        break;
                    }
                    

                    // H holds one depth per entry of cellIdx, in the same order, so H[k] belongs
                    // to cellIdx[k].
                    float[] H = m_model.Results.GetWaterDepth(m_times[j_ref], j_ref, cellIdx.ToArray(),false, false);
                    // The returned array is indexed [habitat function][cell]; entries can be null
                    // and are skipped below.
                    multi_HSC_results[i] = m_model.HabitatModule.HabitatCriteria_Series(m_times[j_ref], j_ref, H, ref HabIdx, ref SaveHSC_allcell, ref isavehsc, ref tempVol, cellIdx.ToArray());
                    SaveVal[i] = 0;
                    TotVol[i] = 0;
                    AreaTotal[i] = 0;  
                    VolumeTotal[i] = 0;
                    TotHSC[i] = 0;
                    HabIdxTotal[i] = 0;

                    tempAreaTotal = 0;
                    for (int k = 0; k < LC; k++)
                    {

                        tempHSC = 1.0;                        
                        for (j = 0; j < m_hab.nHab; j++)
                        {
                            HabitatType Hab = m_hab.HabitatCriteria[j];
                            if (multi_HSC_results[i][j] == null) continue;
                            if (!float.IsNaN(multi_HSC_results[i][j][k]))
                                tempHSC *= multi_HSC_results[i][j][k];
                            
                        }
                        XVal[0][i] = m_times[j_ref];
                        if (CellByCell) XVal[k][i] = m_times[j_ref];
                        // Only cells with a nonzero habitat index add to the totals; the others
                        // keep the zeros from the resize in their per-cell rows.
                        if (HabIdx[k] != 0.0)
                        {

                            Cell cell = m_model.Grid.Cells[cellIdx[k]];
                            horizontalArea = cell.DX * cell.DY;
                            // A 10 by 20 cell has area 200; with depth 1.5 and a volume factor of
                            // 1 its volume is 300.
                            cellVolume = horizontalArea * H[k] * tempVol[k];
                          
                            tempAreaTotal += horizontalArea;
                            AreaTotal[i] += horizontalArea;
                            TotVol[i] += cellVolume; 
                            VolumeTotal[i] += cellVolume;
                            // SaveVal sums suitability times volume, and the division after the
                            // loop turns it into a volume-weighted mean: volumes 300 and 100 with
                            // values 0.8 and 0.4 give (240 + 40) / 400 = 0.7.
                            SaveVal[i] += SaveHSC_allcell[k] * cellVolume;
                            
                            YVal[0][i] = SaveVal[i];

                            HabIdxTotal[i] += HabIdx[k];
                            ZVal[0][i] += HabIdx[k];

                            // For k = 0 the cell's own values land in row 0 and are then
                            // overwritten by the aggregate values set further on.
                            if (CellByCell)
                            {
                                YVal[k][i] = SaveHSC_allcell[k];
                                ZVal[k][i] = HabIdx[k];
                            }
                        
                        }
                    }
                    // With no contributing volume the step is marked -999 instead of dividing by
                    // zero.
                    if (TotVol[i] > 0)
                        SaveVal[i] /= TotVol[i];
                    else 
                        SaveVal[i] = tempVolume;

                    YVal[0][i] = SaveVal[i];

                    if (tempAreaTotal > 0)
                        TotHSC[i] /= tempAreaTotal;
                    else
                        TotHSC[i] = tempVolume;


                    // The mean is taken over every selected cell, including those with a zero
                    // index: indices 1, 1, 0, 0 give 2 / 4 = 0.5. This mean replaces the running
                    // sum kept in ZVal[0].
                    HabIdxTotal[i] /= LC;
                    ZVal[0][i] = HabIdxTotal[i];
                }

            }
            toolStripProgressBar1.Value = Count;
            // HabCnt tells the export and the plots how many points are valid.
            HabCnt = Count;

            IODiagnostic.Instance.SetText("Saving the Extracted Data");
            ExportHabCToFile();
                      
            // plots the result in the Chart: 
            PlotSeries(0);

            grpSecondaryProcessing.Visible = true;
        }

        /// <summary>
        /// Writes the current series to Hab_Results_&lt;run&gt;.dat under the model's #habitat
        /// folder, creating the folder first.
        /// </summary>
        private void ExportHabCToFile()
        {
            CommonLib.CreateDirectory(Path.Combine(FolderSettings.ModelFolder, @"#habitat\"));
            string fname = Path.Combine(FolderSettings.ModelFolder, string.Format(@"#habitat\Hab_Results_{0}.dat", this.m_hab.HabitatRun));
            
            try
            {
                using (StreamWriter sw = new StreamWriter(fname))
                {
                    sw.WriteLine(string.Format("* The Habitat Results was generated by EFDC+ Explorer{0}", this.m_model.ProjEEVer));
                    sw.WriteLine(string.Format("*                 EVRALIX, LLC."));
                    sw.WriteLine(string.Format("* The data format as follows:"));
                    sw.WriteLine(string.Format("* - The first row is Habitat Run name"));
                    sw.WriteLine(string.Format(" * - The second row is the number of cells."));
                    sw.WriteLine(string.Format(" * - The third row is the number of points."));
                    sw.WriteLine(string.Format("* - The fourth row contains the start time and end time"));
                    sw.WriteLine(string.Format("{0}", this.m_hab.HabitatRun));
                    // Averaged output writes only the Cell_Avg block; cell-by-cell output writes
                    // one block per selected cell.
                    int n = (CellByCell) ? this.LC : 1;
                    // The first time index is recomputed from HabStart, so times are written from
                    // the same step the generation run started at and match XVal[0].
                    int ib = m_model.Results.FindTime(m_times, HabStart, 1);
                    sw.WriteLine(string.Format("{0}", n));
                    sw.WriteLine(string.Format("{0}", this.HabCnt));
                    sw.WriteLine(string.Format("{0} {1}", this.HabStart, this.HabEnd));
                    if (CellByCell)
                    {
                        sw.WriteLine(string.Format("Cell by Cell"));
                        for (int j = 0; j < n; j++)
                        {
                            // Each line pairs a block position with its zero-based grid cell
                            // index; the loader reads the second token from these lines.
                            sw.WriteLine(string.Format("{0} {1}", j, cellIdx[j]));
                        }
                    }
                    else
                        sw.WriteLine(string.Format("Averaged"));

                    for (int i = 0; i < n; i++)
                    {
                        if (i == 0)
                        {
                            sw.WriteLine(string.Format("Cell_Avg"));
                            for (int j = 0; j < this.HabCnt; j++)
                            {
                                // The leading space on these lines makes the loader's split
                                // produce an empty first token, which is why it reads values from
                                // args[1].
                                sw.WriteLine(" {0} {1} {2} {3} {4}", this.m_times[j + ib], this.YVal[i][j], this.HabIdxTotal[j], this.VolumeTotal[j], this.AreaTotal[j]);
                            }

                        }
                        else
                        {
                            // Block names use the one-based cell number; the loader checks for the
                            // same form.
                            sw.WriteLine(string.Format("Cell_{0}", cellIdx[i] + 1));
                            for (int j = 0; j < this.HabCnt; j++)
                            {
                                sw.WriteLine(" {0} {1} ", this.YVal[i][j], this.ZVal[i][j]);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fname, ex);
            }

            IODiagnostic.Instance.SetText("Finished Saving the Extracted Data");
            // The text box is set to the file name even when writing failed and the error was
            // shown.
            txtData.Text = fname;
        }

        private void btnViewWUATimeSeries_Click(object sender, EventArgs e)
        {
            PlotSeries(1);
        }

        private void btnViewParamTimeSeries_Click(object sender, EventArgs e)
        {
            PlotSeries(6);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; they are released only on an
            // explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
