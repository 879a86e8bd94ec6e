/*
 * Turns the habitat form's criteria rows into HabitatModule settings and computes a habitat
 * suitability time series over a polygon subset of grid cells. SaveHabitatCriteria and
 * SaveHabitatSCriteria each read up to five rows of controls found by name, size the module's
 * array to the rows in use, and fill each entry's parameter, range and layer span;
 * UpdateHSCTypeParam rewrites the combo index of a suitability row into the module's parameter
 * code. The generate button saves the suitability rows, selects the cells inside the loaded
 * polygon, then steps through the output times to sum area, volume and composite suitability per
 * step into the form's arrays before ExportHabHSCtoFile writes them to a text file. The export
 * relies on HabCnt, LC, HabStart and m_times as left by that run. The remaining handlers keep the
 * series check boxes exclusive and show the controls that fit the chosen secondary processing
 * option.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Rewrites iParam from the combo index given by SaveHabitatSCriteria into the code the
        /// module uses, and sets Class where a parameter needs one. Each test reads the value as it
        /// came in and returns on the first match, so a rewritten value such as 1000 is never
        /// tested again.
        /// </summary>
        private void UpdateHSCTypeParam(HSCType hscType)
        {
            if (hscType.iParam == 1)
            {
                hscType.iParam = 1000;
                return;
            }
            if (hscType.iParam == 2)
            {
                hscType.iParam = -3;
                return;
            }
            if (hscType.iParam == 3)
            {
                hscType.iParam = 0;
                return;
            }
            if (hscType.iParam == 4)
            {
                hscType.iParam = -4;
                hscType.Class = 1;
                return;
            }
            if (hscType.iParam == 5)
            {
                hscType.iParam = 106;
                hscType.Other = 0.0f;
                hscType.Class = 1;
                return;
            }
            if (hscType.iParam == 6)
            {
                hscType.iParam = -10;
                hscType.Class = 1;
                return;
            }
            // The TSS test is reached only when iParam is not 1 to 6; a row with Desc "TSS" and
            // iParam 9 ends with iParam -6 and Class 0.
            if (hscType.Desc == "TSS")
            {
                hscType.iParam = -6;
                hscType.Class = 0;
                return;
            }
            // For an index above 6 the code is taken from Desc instead. A Desc not named in the
            // switch and not starting with "WQ" keeps its original index.
            if (hscType.iParam > 6)
            {
                switch (hscType.Desc)
                {
                    case "Discharge":
                        hscType.iParam = 1;
                        break;
                    case "Salinity":
                        hscType.iParam = 2;
                        break;
                    case "Temperature":
                        hscType.iParam = 3;
                        break;
                    case "Dye":
                        hscType.iParam = 4;
                        break;
                    case "Chemical Fate and Transport":
                        hscType.iParam = 5;
                        break;
                    case "Cohesives":
                        hscType.iParam = 6;
                        break;
                    case "Non-Cohes":
                        hscType.iParam = 7;
                        break;
                }
                // Class is forced to 1 for the codes 6 and 7 here; a matching water quality name
                // below can still replace it.
                if (hscType.iParam == 6 || hscType.iParam == 7)
                {
                    hscType.Class = 1;
                }

                // list is indexed by Class up to NWQV, so when water quality is on it must hold at
                // least NWQV names or list[Class] throws. A Desc of "WQ: " plus the third name
                // sets Class 2.
                List<string> list = m_model.Parameters.QuantityGroupsWQ(false);
                if (m_model.IsWaterQualityOn)
                {
                    for (int Class = 0; Class < m_model.WQModule.NWQV; Class++)
                    {
                        if (hscType.Desc == "WQ: " + list[Class])
                        {
                            hscType.Class = Class;
                        }
                    }
                }
                // Any Desc beginning with "WQ" gets code 8 whether or not a name matched above;
                // the name match only sets Class.
                if (hscType.Desc.IndexOf("WQ") == 0)
                {
                    hscType.iParam = 8;
                }
            }
        }
        /// <summary>
        /// Copies the criteria rows (cbxCParam1 to cbxCParam5 with their min, max, series and layer
        /// controls) into m_hab.HabitatCriteria, then stores the shared run settings.
        /// </summary>
        private void SaveHabitatCriteria()
        {
            HabitatModule hab = m_hab;
            HabitatType critical = new();

            int num = 0;
            for (int i = 0; i < 5; i++)
            {
                // The first loop counts the criteria rows in use. It skips any row that is
                // missing, disabled or set to index 0, and its count sizes the array.
                if (!(base.Controls.Find(string.Format("cbxCParam{0}", i + 1), true).FirstOrDefault() is ComboBox cbxCParam) || !cbxCParam.Enabled || cbxCParam.SelectedIndex == 0)
                {
                    continue;
                }

                num++;
            }

            // Array.Resize keeps the entries already present up to num, so existing HabitatType
            // objects are reused and only new slots start as null, which the null check below
            // fills.
            Array.Resize(ref hab.HabitatCriteria, num);
            num = 0;
            // The second loop skips the same rows as the first, so indexing
            // HabitatCriteria[num++] stays within the array length.
            for (int j = 0; j < 5; j++)
            {
                if (!(base.Controls.Find(string.Format("cbxCParam{0}", j + 1), true).FirstOrDefault() is ComboBox cbxCParam2) || !cbxCParam2.Enabled || cbxCParam2.SelectedIndex == 0)
                {
                    continue;
                }

                critical = hab.HabitatCriteria[num++];
                if (critical == null)
                {
                    critical = new HabitatType();
                    hab.HabitatCriteria[num - 1] = critical;
                }

                critical.Desc = cbxCParam2.Text;
                // Unlike the suitability rows, iParam here is SelectedIndex + 1 before
                // UpdateTypeParam and hab.UpdateParam run on it.
                critical.iParam = cbxCParam2.SelectedIndex + 1;
                UpdateTypeParam(critical);
                hab.UpdateParam(critical);
                // A minimum or maximum that does not parse becomes 0, since TryParse sets its out
                // value to zero on failure.
                double.TryParse((base.Controls.Find(string.Format("txtCMinimum{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out critical.vMin);
                double.TryParse((base.Controls.Find(string.Format("txtCMaximum{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out critical.vMax);
                CheckBox checkBox = base.Controls.Find(string.Format("cbxCSeries{0}", j + 1), true).FirstOrDefault() as CheckBox;
                critical.ShowValues = checkBox.Checked;
                TextBox textBox = base.Controls.Find(string.Format("txtCLayer{0}", j + 1), true).FirstOrDefault() as TextBox;
                // IndexOf > 0 needs the separator after the first character, so "-3" is read as a
                // single layer and fails the range check below, while "2-5" or "2:5" is a range. A
                // dash range sets Layer -2 and a colon range sets Layer -1.
                if (textBox.Text.IndexOf('-') > 0 || textBox.Text.IndexOf(':') > 0)
                {
                    if (textBox.Text.IndexOf('-') > 0)
                    {
                        // Only the first two parts are read, so "2-5-7" gives KMin 2 and KMax 5.
                        string[] range = textBox.Text.Split('-');
                        int.TryParse(range[0], out critical.KMin);
                        int.TryParse(range[1], out critical.KMax);
                        critical.Layer = -2;
                    }
                    else
                    {
                        string[] range = textBox.Text.Split(':');
                        int.TryParse(range[0], out critical.KMin);
                        int.TryParse(range[1], out critical.KMax);
                        critical.Layer = -1;
                    }

                    // Ends given in reverse are swapped: "6:2" becomes KMin 2 and KMax 6.
                    if (critical.KMax < critical.KMin)
                    {
                        int kMax = critical.KMax;
                        critical.KMax = critical.KMin;
                        critical.KMin = kMax;
                    }

                    // The check tests KMax against 1 to KC. On failure a warning is shown and the
                    // method returns, with the criteria array already resized and the run settings
                    // below not written.
                    if (critical.KMax < 1 || critical.KMax > m_model.Grid.KC)
                    {
                        DialogService.Show("Bad layer number for criteria", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    int.TryParse((base.Controls.Find(string.Format("txtCLayer{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out critical.Layer);
                    // Layer 0 spans every layer, 1 to KC; a layer from 1 to KC spans only itself,
                    // so with KC 10 the text "4" gives KMin = KMax = 4, while 11 or a negative
                    // number is rejected.
                    if (critical.Layer == 0)
                    {
                        critical.KMax = m_model.Grid.KC;
                        critical.KMin = 1;
                    }
                    else if (critical.Layer >= 0 && critical.Layer <= m_model.Grid.KC)
                    {
                        critical.KMin = critical.Layer;
                        critical.KMax = critical.Layer;
                    }
                    else
                    {
                        DialogService.Show("Bad layer number for criteria", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            // Run settings are stored only after every row passed its layer check, and nHab takes
            // num, the count of saved rows.
            double.TryParse(txtHStartDate.Text, out hab.HabStart);
            double.TryParse(txtHEndDate.Text, out hab.HabEnd);
            hab.HabitatRun = txtCriteriaID.Text;
            hab.HabitatSubDomainFile = txtCSubset.Text;
            hab.HSCIndexFile = txtHabitatFile1.Text;
            hab.HabRAvg = cbxHabAvg.SelectedIndex;
            hab.nHab = num;
        }

        /// <summary>
        /// Same two-pass pattern as SaveHabitatCriteria for the suitability rows (cbxHParam1 to
        /// cbxHParam5), which also read a suitability curve per row and an optional TVSQ series.
        /// </summary>
        private void SaveHabitatSCriteria()
        {
            HabitatModule hab = m_hab;
            HSCType hSCType = new();

            int num = 0;
            m_hab.HabitatRun = txtHCriteriaID.Text;
            for (int i = 0; i < 5; i++)
            {
                if (!(base.Controls.Find(string.Format("cbxHParam{0}", i + 1), true).FirstOrDefault() is ComboBox cbxHParam) || !cbxHParam.Enabled || cbxHParam.SelectedIndex == 0)
                {
                    continue;
                }

                num++;
            }

            Array.Resize(ref hab.HabHSC, num);
            num = 0;
            for (int j = 0; j < 5; j++)
            {
                if (!(base.Controls.Find(string.Format("cbxHParam{0}", j + 1), true).FirstOrDefault() is ComboBox cbxHParam2) || !cbxHParam2.Enabled || cbxHParam2.SelectedIndex == 0)
                {
                    continue;
                }

                hSCType = hab.HabHSC[num++];
                if (hSCType == null)
                {
                    hSCType = new HSCType();
                    hab.HabHSC[num - 1] = hSCType;
                }

                hSCType.Desc = cbxHParam2.Text;
                // iParam is the raw SelectedIndex here; UpdateHSCTypeParam maps it, so index 1
                // becomes 1000.
                hSCType.iParam = cbxHParam2.SelectedIndex;
                UpdateHSCTypeParam(hSCType);
                hab.UpdateParam(hSCType);

                // The curve text is a list of "x,y" pairs split by ';', so "0,0;1,0.5;2,1" adds
                // three points. HSC is replaced with a new series on every save.
                string[] curve = (base.Controls.Find(string.Format("txtSuitabilityCurve{0}", j + 1), true).FirstOrDefault() as TextBox).Text.Split(';');
                hSCType.HSC = new TimeSeriesData(m_model.Timing.DateBase);
                // val and val2 live outside the loop, so an entry with one value reuses the
                // previous second value: "1,0.5;2" adds (1, 0.5) then (2, 0.5).
                double val = 0.0;
                double val2 = 0.0;
                for (int k = 0; k < curve.Length; k++)
                {
                    string[] point = curve[k].Split(',');
                    if (point.Length != 0)
                    {
                        double.TryParse(point[0], out val);
                    }
                    if (point.Length > 1)
                    {
                        double.TryParse(point[1], out val2);
                    }
                    hSCType.HSC.AddPoint(val, val2);
                }
                // Layer is parsed here and again below; a row without its cbxHSeries or txtHLayer
                // control skips the range handling and keeps only this parse.
                int.TryParse((base.Controls.Find(string.Format("txtHLayer{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out hSCType.Layer);
                if (!(base.Controls.Find(string.Format("cbxHSeries{0}", j + 1), true).FirstOrDefault() is CheckBox checkBox))
                {
                    continue;
                }

                hSCType.ShowValues = checkBox.Checked;

                if (base.Controls.Find(string.Format("txtHLayer{0}", j + 1), true).FirstOrDefault() is not TextBox textBox)
                {
                    continue;
                }

                // Layer text follows the same rules as the criteria rows: a range with '-' or ':'
                // after the first character, otherwise one layer, with 0 meaning all layers.
                if (textBox.Text.IndexOf('-') > 0 || textBox.Text.IndexOf(':') > 0)
                {
                    if (textBox.Text.IndexOf('-') > 0)
                    {
                        string[] range = textBox.Text.Split('-');
                        int.TryParse(range[0], out hSCType.KMin);
                        int.TryParse(range[1], out hSCType.KMax);
                        hSCType.Layer = -2;
                    }
                    else
                    {
                        string[] range = textBox.Text.Split(':');
                        int.TryParse(range[0], out hSCType.KMin);
                        int.TryParse(range[1], out hSCType.KMax);
                        hSCType.Layer = -1;
                    }

                    if (hSCType.KMax < hSCType.KMin)
                    {
                        int kMax = hSCType.KMax;
                        hSCType.KMax = hSCType.KMin;
                        hSCType.KMin = kMax;
                    }

                    if (hSCType.KMax < 1 || hSCType.KMax > m_model.Grid.KC)
                    {
                        DialogService.Show("Bad layer number for criteria", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    int.TryParse((base.Controls.Find(string.Format("txtHLayer{0}", j + 1), true).FirstOrDefault() as TextBox).Text, out hSCType.Layer);
                    if (hSCType.Layer == 0)
                    {
                        hSCType.KMax = m_model.Grid.KC;
                        hSCType.KMin = 1;
                    }
                    else if (hSCType.Layer >= 0 && hSCType.Layer <= m_model.Grid.KC)
                    {
                        hSCType.KMin = hSCType.Layer;
                        hSCType.KMax = hSCType.Layer;
                    }
                    else
                    {
                        DialogService.Show("Bad layer number for criteria", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            // The TVSQ text uses the same "x,y;x,y" form. When it is empty, TVSQ keeps whatever
            // series it held; entries with fewer than two values are skipped rather than reusing
            // earlier ones.
            string[] tvsq = txtTvsQ.Text.Split(';');
            if (txtTvsQ.Text != "")
            {
                hab.TVSQ = new TimeSeriesData(m_model.Timing.DateBase);
                for (int l = 0; l < tvsq.Length; l++)
                {
                    if (tvsq[l] != null)
                    {
                        string[] point = tvsq[l].Split(',');
                        if (point.Length < 2)
                        {
                            continue;
                        }
                        double.TryParse(point[0], out var val3);
                        double.TryParse(point[1], out var val4);
                        hab.TVSQ.AddPoint(val3, val4);
                    }
                }
            }

            double.TryParse(txtHStartDate.Text, out hab.HabStart);
            double.TryParse(txtHEndDate.Text, out hab.HabEnd);
            hab.HabitatRun = txtHCriteriaID.Text;
            // txtHabitatFile2 supplies the sub-domain polygon file here, the same file the
            // generate button loads.
            hab.HabitatSubDomainFile = txtHabitatFile2.Text;
            hab.HSCIndexFile = txtHabitatFile1.Text;
            hab.HabRAvg = cbxHabAvg.SelectedIndex;
            hab.nHab = num;
        }

        /// <summary>
        /// Builds the habitat suitability series: saves the suitability rows, selects the cells
        /// inside the polygon from txtHabitatFile2, and for each output time from start to end
        /// combines each cell's suitability values into area and volume totals.
        /// </summary>
        private void btnHGenerateInitialTimeSeries_Click(object sender, EventArgs e)
        {
            SaveHabitatSCriteria();
            LoadPoly(txtHabitatFile2.Text);
            // LC first holds the grid's cell count to size dep and the flags, then becomes the
            // number of selected cells; from there k runs over list and list[k] is the grid index.
            // Flags set at cells 3, 7 and 8 give list [3, 7, 8] and LC 3.
            LC = m_model.Grid.LC;
            float[] dep = new float[LC];
            bool[] cellflag = Interpolations.GetCells(m_model.Grid, ref dep, m_polygons);
            List<int> list = new List<int>();
            for (int i = 0; i < LC; i++)
            {
                if (cellflag[i])
                {
                    list.Add(i);
                }
            }

            LC = list.Count;
            // Without stored output times there is nothing to step through, so the method returns
            // before any result array is resized.
            m_times = m_model.Results.Times;
            if (m_times == null)
            {
                return;
            }

            HabStart = Utilities.ParseDblSafe(txtHStartDate.Text, HabStart);
            HabEnd = Utilities.ParseDblSafe(txtHEndDate.Text, HabEnd);
            int firstStep = m_model.Results.FindTime(m_times, HabStart, 1.0);
            // stepCount is the number of output steps, with both ends included. If the start time is
            // found at index 40 and the end time at index 49, then stepCount = 49 - 40 + 1 = 10.
            int stepCount = m_model.Results.FindTime(m_times, HabEnd, 1.0) - firstStep + 1;
            
            // hscMap is indexed [step][criterion][cell]: HSC_Series returns one array per
            // criterion, each with a value per selected cell.
            var hscMap = new float[stepCount][][];

            // The five result arrays are sized to stepCount here so that index j below stays in
            // range.
            Array.Resize(ref SaveVal, stepCount);
            Array.Resize(ref AreaTotal, stepCount);
            Array.Resize(ref VolumeTotal, stepCount);
            Array.Resize(ref TotVol, stepCount);
            Array.Resize(ref TotHSC, stepCount);
            float layerThickness = 1f;
            double totArea = 0.0;
            double railValue = -999.0;
            isavehsc = 0;
            double area = 0.0;
            double vol = 0.0;
            double composite = 0.0;
            double[] idxs = new double[LC];
            // The user confirms after the cells are counted; cancelling returns with the result
            // arrays resized but not filled and HabCnt unchanged.
            if (DialogService.Show($"Found {list.Count} cells for habitat analysis.  Proceed?", "Generate series", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }

            m_diag.Text = "Processing Data...";
            toolStripProgressBar1.Maximum = stepCount;
            toolStripProgressBar1.Value = 0;
            // ChanelIdx is loaded from txtHabitatFile1 and handed to HSC_Series by ref at every
            // step.
            m_model.HabitatModule.LoadChanelIdx(txtHabitatFile1.Text, ref ChanelIdx);
            OutputWS outWS = m_model.Results.OutputWS;
            // The output workspace is opened once before the loop and closed after it, including
            // after an escape.
            outWS.Open(false);
            Utilities.isEscape = false;

            for (int j = 0; j < stepCount; j++)
            {
                toolStripProgressBar1.Increment(1);
                int timeIdx = j + firstStep;
                // Inside the loop, j counts output rows from zero, while timeIdx = j + firstStep is the
                // absolute index into m_times. For example, a start index of 40 and j = 3 read
                // m_times[43].
                m_diag.Text = $"Working Time: {m_times[timeIdx]:F3}";
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On escape, stepCount is cut to the number of finished steps, and every result
                    // array is shrunk to match. HabCnt therefore never counts rows that were not
                    // computed, and the export loop stays within the arrays.
                    stepCount = j;
                    Array.Resize(ref SaveVal, stepCount);
                    Array.Resize(ref AreaTotal, stepCount);
                    Array.Resize(ref VolumeTotal, stepCount);
                    Array.Resize(ref TotVol, stepCount);
                    Array.Resize(ref TotHSC, stepCount);
                    break;
                }

                // Water depth is read for the selected cells only, so waterDepth[k] matches
                // list[k].
                float[] waterDepth = m_model.Results.GetWaterDepth(m_times[timeIdx], timeIdx, list.ToArray());
                // idxs is passed by ref and read below as one value per selected cell; NaN values
                // are left out of SaveVal.
                hscMap[j] = m_model.HabitatModule.HSC_Series(m_times[timeIdx], timeIdx, waterDepth, ref HabIdx, ref ChanelIdx, ref idxs, ref isavehsc, list.ToArray());
                SaveVal[j] = 0.0;
                TotVol[j] = 0.0;
                AreaTotal[j] = 0.0;
                VolumeTotal[j] = 0.0;
                TotHSC[j] = 0.0;
                totArea = 0.0;
                for (int k = 0; k < LC; k++)
                {
                    // composite is the product of the criteria values for cell k, skipping missing
                    // or NaN values, so 0.5 and 0.8 give 0.4, and a cell with no valid value keeps
                    // 1.
                    composite = 1.0;
                    for (int l = 0; l < m_hab.nHab; l++)
                    {
                        HSCType hSCType = m_hab.HabHSC[l];
                        if (hscMap[j][l] != null && !float.IsNaN(hscMap[j][l][k]))
                        {
                            composite *= hscMap[j][l][k];
                        }

                        // layerThickness is not reset per cell or criterion: the last criterion
                        // with Layer 0 or above sets it, and a negative Layer (a range) leaves the
                        // earlier value, which starts at 1. DZCK gets Layer - 1 as the layer
                        // index.
                        if (hSCType.Layer == 0)
                        {
                            layerThickness = 1f;
                        }
                        else if (hSCType.Layer > 0)
                        {
                            layerThickness = m_model.Grid.DZCK(list[k], hSCType.Layer - 1);
                        }
                    }

                    var cell = m_model.Grid.Cells[list[k]];
                    // area is DX * DY and vol scales it by depth and layer thickness; DX 10, DY
                    // 20, depth 2 and thickness 0.5 give area 200 and vol 200.
                    area = cell.DX * cell.DY;
                    vol = area * (double)waterDepth[k] * (double)layerThickness;
                    // totArea is reset at every time step, so after the loop it holds the subset's
                    // total area for the last step only. That value is what is exported as the
                    // total area.
                    totArea += area;
                    // AreaTotal and VolumeTotal weight area and volume by composite, while TotVol
                    // keeps the unweighted volume used for the average.
                    AreaTotal[j] += area * composite;
                    TotVol[j] += vol;
                    VolumeTotal[j] += vol * composite;
                    if (!double.IsNaN(idxs[k]))
                    {
                        SaveVal[j] += idxs[k] * vol;
                    }
                }

                // SaveVal becomes a volume-weighted average of the per-cell values. If there is no
                // volume, railValue (-999) is stored as a no-data marker, so the division never runs
                // with zero.
                if (TotVol[j] > 0.0)
                {
                    SaveVal[j] /= TotVol[j];
                }
                else
                {
                    SaveVal[j] = railValue;
                }

                // TotHSC is the area-weighted composite: two cells of area 100 with composites 1
                // and 0.5 give 150 / 200 = 0.75. Without area it gets railValue, like SaveVal.
                if (totArea > 0.0)
                {
                    TotHSC[j] = AreaTotal[j] / totArea;
                }
                else
                {
                    TotHSC[j] = railValue;
                }
            }

            outWS.Close();
            m_diag.Text = "Done";
            toolStripProgressBar1.Value = stepCount;
            // HabCnt records the rows to export, which is fewer than planned after an escape.
            HabCnt = stepCount;
            ExportHabHSCtoFile(totArea);
            // The secondary processing group is shown only once the export has run.
            grpHSecondaryProcessing.Visible = true;
        }

        /// <summary>
        /// Writes the series to #habitat\HSC_Results_&lt;run&gt;.dat under the model folder:
        /// comment lines starting with '*', then five header rows (run name, cell count, total
        /// area, row count, start and end) and one row per step with time, volume-weighted average,
        /// HSC, weighted volume and weighted area.
        /// </summary>
        private void ExportHabHSCtoFile(double TotArea)
        {
            m_diag.Text = "Saving Result Data...";
            string path = Path.Combine(FolderSettings.ModelFolder, $"#habitat\\HSC_Results_{m_hab.HabitatRun}.dat");
            try
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.WriteLine(string.Format("* The Habitat Suitability Criteria was generated by EFDC+ Explorer{0}", m_model.ProjEEVer));
                    sw.WriteLine(string.Format("*                 EVRALIX, LLC."));
                    sw.WriteLine(string.Format("* The data format as follows:"));
                    sw.WriteLine(string.Format("* - The first row is Habitat Run name"));
                    sw.WriteLine(string.Format(" * - The second row is the number of cells."));
                    sw.WriteLine(string.Format(" * - The third row is the total area."));
                    sw.WriteLine(string.Format("* - The fourth row is the number of points."));
                    sw.WriteLine(string.Format("* - The fifth row contains the start time and end time"));
                    sw.WriteLine(string.Format("* - The next rows are data and divided into five columns as Time, Average(Volume Weighted), HSC, Volume, Area values."));
                    sw.WriteLine($"{m_hab.HabitatRun}");
                    sw.WriteLine($"{LC}");
                    sw.WriteLine($"{TotArea}");
                    sw.WriteLine($"{HabCnt}");
                    sw.WriteLine($"{HabStart} {HabEnd}");
                    // startIdx repeats the FindTime lookup of the generate run, so it equals
                    // firstStep as long as HabStart has not changed since.
                    int startIdx = m_model.Results.FindTime(m_times, HabStart, 1.0);
                    for (int i = 0; i < HabCnt; i++)
                    {
                        // Rows are written with m_times[i + startIdx], so each value sits next to
                        // the time it was computed at, counted from the habitat start index.
                        sw.WriteLine(" {0} {1} {2} {3} {4}", m_times[i + startIdx], SaveVal[i], TotHSC[i], VolumeTotal[i], AreaTotal[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Write errors are reported through ShowReadWriteFileError; the status line and
                // txtHSCResult are still set to the path afterward.
                CommonLib.ShowReadWriteFileError(path, ex, true);
            }

            m_diag.Text = "Done";
            txtHSCResult.Text = path;
            m_diag.Text = "Saved Result Data to: " + path;
        }

        /// <summary>
        /// Replaces m_polygons with the layer read from filename. A blank name leaves m_polygons
        /// empty, so GetCells then gets no polygon.
        /// </summary>
        private void LoadPoly(string filename)
        {
            m_polygons.Clear();
            OverlayLayer overlayLayer = new OverlayLayer();
            overlayLayer.ReadFromFile(filename, true);
            if (!string.IsNullOrWhiteSpace(filename))
            {
                m_polygons.Add(overlayLayer);
            }
        }

        /// <summary>
        /// Every other check box in panel3, told apart by Tag, is set to the opposite of the
        /// sender's state, then isSeries stores the sender's state at index Tag - 1, so Tag "2"
        /// writes isSeries[1].
        /// </summary>
        private void cbxHSeries1_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control control in panel3.Controls)
            {
                if (control is CheckBox)
                {
                    CheckBox checkBox = (CheckBox)control;
                    if (checkBox.Tag != ((CheckBox)sender).Tag)
                    {
                        checkBox.Checked = !((CheckBox)sender).Checked;
                    }
                }
            }

            isSeries[Convert.ToInt32(((CheckBox)sender).Tag) - 1] = ((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Checking or unchecking series box 2 clears the other four; boxes 3 to 5 do the same for
        /// their peers.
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

        private void cbxSecondary_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 2 (running averages) and 3 (parameter values at a cell) share the daily-value
            // label and averaging combo; index 1 shows only the domain index button, and index 0
            // hides them all.
            lblDailyValue.Visible = cbxSecondary.SelectedIndex == 2 || cbxSecondary.SelectedIndex == 3;
            cbxHabAvg.Visible = cbxSecondary.SelectedIndex == 2 || cbxSecondary.SelectedIndex == 3;
            btnViewDomainCIndex.Visible = cbxSecondary.SelectedIndex == 1;
            btnRunningAverage.Visible = cbxSecondary.SelectedIndex == 2;
            txtCritical.Visible = cbxSecondary.SelectedIndex == 2;
            lblDays.Visible = cbxSecondary.SelectedIndex == 2;
            btnViewCell.Visible = cbxSecondary.SelectedIndex == 3;
            txtL.Visible = cbxSecondary.SelectedIndex == 3;
            lblL.Visible = cbxSecondary.SelectedIndex == 3;
            // The tooltip follows the same index, and index 0 clears it.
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
    }
}
