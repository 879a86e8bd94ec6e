/*
 * Restores a temperature settings form's backed-up model values on cancel, shows help, and builds
 * an initial water temperature field, either by download or by interpolating boundary-condition
 * temperatures onto the grid. RestoreData copies every Bak* field back into the model and its ice,
 * atmospheric, wind, water quality and temperature modules, and the Cancel handler then clears the
 * change flag. The download and from-BCs handlers both fill m_values with one value per cell and
 * layer and swap it into TempModule.IC with ICStats cleared. Both then store the negated
 * water-column average in TEMO, tick the spatially varying box and run the QA/QC check. The
 * remaining handlers only show, hide or enable controls and fill default coefficients for the
 * chosen solar radiation, evaporation, ice and bed options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmTemperature : System.Windows.Forms.Form
    {
        #region Restore

        // The back-up data only stores the pointers not the data, so no need to reload the parameters.
        void RestoreData()
        {
            // Module references are read once up front; the water quality, ice and temperature
            // blocks below run only when those modules exist.
            IceModule iceM = m_model.IceModule;
            AtmosphericModule atmM = m_model.AtmModule;
            TemperatureModule tempM = m_model.TempModule;
            WaterQualityModule wqM = m_model.WQModule;
            WindModule windM = m_model.WindModule;
            

            // Because the backups hold the same objects that were live when the form opened,
            // assigning them back also restores arrays such as ISTOPT to those saved objects.
            m_model.ISTOPT = BakISTOPT;
            m_model.ISICE = BakISICE;
           
            
            m_model.TEMO = BakTEMO;
            
            m_model.HEQT = BakHEQT;
            m_model.ISBEDTEMI = BakISBEDTEMI;
            
            // The light extinction coefficients for DOC, chlorophyll and POC live on the water
            // quality module, so they are restored only when that module exists.
            if (wqM != null)
            { 
                wqM.KeDOC = BakKeDOC;
                wqM.KeChl = BakKeChl;
                wqM.KePOC = BakKePOC;
                wqM.KeChle = BakKeChle;
            }

            atmM.IsComputeSolRad = BakIsComputeSolRad;
            atmM.IEvap = BakIEvap;
            atmM.TEMBO = BakTEMBO;
            atmM.TEMTHKO = BakTEMTHKO;
            atmM.REVC0 = BakREVC0;
            atmM.RCHC0 = BakRCHC0;
            atmM.REVC = BakREVC;
            atmM.RCHC = BakRCHC;
            atmM.BACKE = BakBACKE;
            atmM.HTBED2 = BakHTBED2;
            atmM.HTBED1 = BakHTBED1;
            atmM.SWRATNF = BakSWRATNF;
            atmM.SWRATNS = BakSWRATNS;
            atmM.FSWRATF = BakFSWRATF;
            atmM.KeTSS = BakKeTSS;
            windM.WindFunc = BakWindFunc;

            // The ice series list, the ice parameters and the ice thickness are restored as one
            // group, and only when an ice module exists.
            if (iceM != null)
            {
                iceM.ISER = BakIceSeries;
                iceM.TEMPICE = BakTEMPICE;
                iceM.CDICE = BakCDICE;
                iceM.AFW = BakAFW;
                iceM.BFW = BakBFW;
                iceM.CFW = BakCFW;
                iceM.RICETHK0 = BakRICETHK0;
                iceM.HWI = BakHWI;
                iceM.ICEK = BakICEK;
                iceM.ALBEDO = BakALBEDO;
                iceM.GAMMAI = BakGAMMAI;
                iceM.ICETHMN = BakICETHMN;
                iceM.RICETHKMAX = BakRICETHKMAX;
                iceM.RHOI = BakRHOI;
                iceM.RISEVEL = BakRISEVEL;
                iceM.MELTFACTOR = BakMELTFACTOR;
                iceM.IceThickness = BakIceThickness;
            }

            // Both data series lists go back together with NASER, which is kept on the model, so
            // the series count and the lists agree again.
            atmM.ASER = BakASER;
            m_model.NASER = BakNASER;
            m_model.TSER = BakTSER;
            atmM.TBedThk = BakTBedThk;
            atmM.PShade = BakPShade;
            atmM.TBed = BakTBed;
            atmM.IsUseShade = BakIsUseShade;
           

            // The restart flags are part of the backup, since the initial-condition handlers in
            // this form can make a new IC take effect.
            m_model.Restart.ISRESTI = BakISRESTI;
            m_model.Restart.ICONTINUE = BakICONTINUE;
            // IC and ICStats are restored as a pair so the cached statistics match the restored
            // temperature array.
            if (tempM != null)
            {
                tempM.IC = BakTempIC;
                tempM.ICStats = BakTempICStats;
            }
        }
        
        // Cancel
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // RestoreData runs first and the change flag is then cleared, so after a cancel the
            // form reports that no series changed and that ice was not enabled.
            RestoreData();
            this.IsDataSeriesChangedOrIceEnabled = false;

        }
        #endregion

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }
        private void frmTemperature_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The help tag is set before ShowHelp so that the help topic matches the form's
            // current state.
            SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmTemperature_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the event handled stops the help request from also bubbling up to parent
            // controls.
            hlpevent.Handled = true;
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // DownloadData takes a jagged array by ref, so a single row of LC values, one
            // depth-averaged temperature per cell, is passed in and may be replaced.
            float[][] values = new float[1][];
            values[0] = new float[m_model.Grid.LC];
            Array.Clear(values[0], 0, m_model.Grid.LC);
            // With no existing IC, the row stays all zeros and is passed to the download
            // unchanged.
            if (m_model.TempModule.IC!=null)
                for (int le = 0; le < m_model.Grid.LC; le++)
                {
                    Cell cell = m_model.Grid.Cells[le];
                    values[0][le] = 0;
                    // Sums only the layers from the cell's KL (1-based bottom layer) up to the
                    // top; e.g. KC=5 and KL=3 sums layers 2, 3 and 4.
                    for (int kk = cell.KL - 1; kk < m_model.Grid.KC; kk++)
                    {
                        values[0][le] += m_model.TempModule.IC[0][le][kk];
                    }
                    // Divides by the number of summed layers, KC-KL+1 (3 in the KC=5, KL=3
                    // example), giving a plain layer mean that is not weighted by thickness.
                    values[0][le] /= (m_model.Grid.KC - cell.KL + 1);

                }

            var dtime = m_model.Timing.DateBegin;
            // A constant time option with the same begin and end date asks for a single snapshot
            // at the model start date.
            if (GetOnlineData.DownloadData(this, m_model, ref values, Common.SystemHelpers.FileNames.Temperatue, TimeOption.Constant,
                                         dtime, dtime) == true)
            {
                // The single downloaded value for each cell is copied to all KC layers, so the new
                // IC is vertically uniform.
                m_values = new float[m_model.Grid.LC][];
                for (int le = 0; le < m_model.Grid.LC; le++)
                {
                    m_values[le] = new float[m_model.Grid.KC];
                    for (int kk = 0; kk < m_model.Grid.KC; kk++)
                        m_values[le][kk] = values[0][le];

                }
                // IC is wrapped in an outer array of length one, matching the IC[0][cell][layer]
                // indexing used above; ICStats is cleared so that stale statistics are not kept.
                m_model.TempModule.IC = new float[1][][] { m_values };
                m_model.TempModule.ICStats = null;

                var vals = m_model.TempModule.WCAverage(m_model.TempModule.IC[0]);
                this.chkSpatiallyVaryTEM.Checked = true;
                // TEMO is stored as a negative magnitude together with checking the spatially
                // varying box, while the text box shows the absolute value; e.g. an average of
                // 12.5 gives TEMO -12.5 and text "12.500".
                m_model.TEMO = -Math.Abs(vals[0]);
                txtTEMO.Text = string.Format("{0:F3}", Math.Abs(m_model.TEMO));

                // The temperature option is promoted only when it is still zero, so a choice the
                // user made earlier is kept.
                if (m_model.ISTOPT[2] == 0) m_model.ISTOPT[2] = (int)EVRALIX.EE.TempRep_Type.Surface_4;

                ICTemp_QAQCCheck(m_model.TEMO);



                Console.WriteLine("Complete downloading temperature!");
            }


        }

        private void btnFromBCs_Click(object sender, EventArgs e)
        {
            double tstart = m_model.Timing.TBEGIN;
            int nWC = m_model.Grid.KC;

            // cX, cY and each layer list in cVal are parallel: each accepted boundary cell adds
            // one x, one y and exactly one value to every layer list, so index i refers to the
            // same point throughout.
            var cX = new List<double>();
            var cY = new List<double>();
            var cVal = new List<float>[nWC];
            for (int m = 0; m < nWC; m++)
                cVal[m] = new List<float>();

            foreach (var bg in m_model.BcGroupFlow)
            {

                bg.FindOpenFace();

                foreach (var c in bg.Cells)
                {
                    // Flow boundary cells are located by IPS/JPS; a cell that is not found is
                    // skipped before anything is added, which keeps the lists aligned.
                    var Cell = m_model.Grid.Cell(c.IPS, c.JPS);
                    if (Cell == null) continue;

                    // ICSER[2] is a 1-based index into TSER; zero or an out-of-range value means
                    // there is no usable series, and the fallback below is used.
                    int iTSER = c.ICSER[2];
                    var bGoodValue = false;
                    if (iTSER > 0 && iTSER <= m_model.TSER.Count)
                    {
                        // The series is interpolated at TBEGIN and accepted only when it returns
                        // exactly one value per layer.
                        var values = m_model.TSER[iTSER - 1].Interpolate(tstart, 0);
                        bGoodValue = values != null && values.Length == nWC;
                        if (bGoodValue)
                        {
                            for (int ik = 0; ik < nWC; ik++)
                            { cVal[ik].Add((float)values[ik]); }
                        }
                    }

                    // Fallback for flow cells: the constant TEM[0] is used on every layer.
                    if (!bGoodValue)
                    {
                        float value = c.TEM[0];
                        for (int ik = 0; ik < nWC; ik++)
                        { cVal[ik].Add((float)value); }
                        bGoodValue = true;
                    }

                    // Either branch leaves bGoodValue true, so every cell found on the grid
                    // contributes a coordinate matching its values.
                    if (bGoodValue)
                    {
                        cX.Add(Cell.Xc);
                        cY.Add(Cell.Yc);
                    }
                }

            }

            foreach (var bg in m_model.BcGroupLevel)
            {

                foreach (var c in bg.Cells)
                {
                    // Open-boundary (level) cells are located by IBBC/JBBC instead of IPS/JPS.
                    var Cell = m_model.Grid.Cell(c.IBBC, c.JBBC);
                    if (Cell == null) continue;

                    int iTSER = c.ICSER[2];
                    var bGoodValue = false;
                    if (iTSER > 0 && iTSER <= m_model.TSER.Count)
                    {
                        var values = m_model.TSER[iTSER - 1].Interpolate(tstart, 0);
                        bGoodValue = values != null && values.Length == nWC;
                        if (bGoodValue)
                        {
                            for (int ik = 0; ik < nWC; ik++)
                            { cVal[ik].Add((float)values[ik]); }
                        }
                    }

                    // Fallback for level cells: a linear profile from TEM[0] to TEM[1] at each
                    // layer centre, with layers below the cell's KL left as NaN.
                    if (!bGoodValue)
                    {
                        var values = new float[nWC];
                        for (int ik = 0; ik < nWC; ik++) values[ik] = float.NaN;

                        var dKL = Cell.KL - 1;
                        var kk = Cell.ID - 1;


                        var top = 0d;
                        for (int k = dKL; k < nWC; k++)
                        {
                            var dz = m_model.Grid.DZCK(kk, k);
                            // rtop is the accumulated DZCK up to the layer centre; with two active
                            // layers of 0.5 each, rtop is 0.25 then 0.75, giving
                            // 0.75*TEM[0]+0.25*TEM[1], then 0.25*TEM[0]+0.75*TEM[1].
                            var rtop = top + 0.5 * dz;
                            top += dz;
                            values[k] = (float)((1 - rtop) * c.TEM[0] + rtop * c.TEM[1]);
                        }

                        for (int ik = 0; ik < nWC; ik++)
                        { cVal[ik].Add((float)values[ik]); }
                        bGoodValue = true;
                    }

                    if (bGoodValue)
                    {
                        cX.Add(Cell.Xc);
                        cY.Add(Cell.Yc);
                    }
                }

            }

            // n is the number of sample points and is passed to the dialog so the user sees how
            // many were collected.
            var n = cX.Count;
            var dlgInterpIC = new frmInterpIC("Interpolate Temperature", n);
            if (dlgInterpIC.ShowDialog() == DialogResult.OK)
            {
                var xv = cX.ToArray();
                var yv = cY.ToArray();
                var cv = new float[nWC][];
                for (int k = 0; k < nWC; k++) cv[k] = cVal[k].ToArray();

                var info = "";
                if (dlgInterpIC.ToInterp)
                {
                    var pow = dlgInterpIC.Power;
                    var num = dlgInterpIC.Neighbours;
                    // The existing IC supplies v0 for each cell and layer, which is passed to the
                    // interpolator along with the samples; without an IC, zero is passed.
                    float[][][] bak = m_model.TempModule.IC;

                    // Results are written into the existing rows of m_values, so m_values must
                    // already hold at least Grid.Cells.Count rows of nWC values.
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        Cell cell = m_model.Grid.Cells[i];
                        for (int k = 0; k < nWC; k++)
                        {
                            var v0 = (bak != null ? bak[0][i][k] : 0);
                            m_values[i][k] = Common.Numerical.Interpolation2D.Interpolate_XYZ(cell.Xc, cell.Yc, xv, yv, cv[k], v0, pow, num);
                        }
                    }
                    // The same post-steps as for a download follow: IC is replaced, ICStats
                    // cleared, TEMO set to the negated average, the option promoted and QA/QC run.
                    m_model.TempModule.IC = new float[][][] { m_values };
                    m_model.TempModule.ICStats = null;

                    var vals = m_model.TempModule.WCAverage(m_model.TempModule.IC[0]);
                    this.chkSpatiallyVaryTEM.Checked = true;
                    m_model.TEMO = -Math.Abs(vals[0]);
                    txtTEMO.Text = string.Format("{0:F3}", Math.Abs(m_model.TEMO));

                    if (m_model.ISTOPT[2] == 0) m_model.ISTOPT[2] = (int)EVRALIX.EE.TempRep_Type.Surface_4;

                    ICTemp_QAQCCheck(m_model.TEMO);

                    Console.WriteLine("Complete interpolating IC temperature!");
                    info += "interpolated sucessfully from boundary data series\n";
                }

                if (dlgInterpIC.ToSave && !String.IsNullOrEmpty(dlgInterpIC.FileName))
                {
                    // The file name is lower-cased before the file is opened, and any existing
                    // file is overwritten.
                    using (var file = new System.IO.StreamWriter(dlgInterpIC.FileName.ToLower()))
                    {
                        for (int i = 0; i < n; i++)
                        {
                            // Writes one "x y value" line per point and layer with three decimals;
                            // NaN layers from the level-BC fallback are skipped, and the layer
                            // index is not written.
                            for (int k = 0; k < nWC; k++)
                                if (!float.IsNaN(cv[k][i]))
                                    file.WriteLine("{0:f3} {1:f3} {2:f3}", xv[i], yv[i], cv[k][i]);
                        }
                    }
                    // "and " is added only when interpolation also ran, so the message reads
                    // correctly for save-only, interpolate-only or both.
                    info += (dlgInterpIC.ToInterp ? "and " : "") + "saved to file \n" + dlgInterpIC.FileName;

                }
                // No message is shown if the dialog was accepted with neither interpolation nor
                // saving chosen.
                if (!String.IsNullOrEmpty(info))
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Initial Condition of Temperature has been\n" + info);
                }
            }
        }
        private void cboIceOption_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // Any change of ice option raises the flag that tells the caller that something
            // changed.
            IsDataSeriesChangedOrIceEnabled = true;

            // Index 0 disables the parameters button; indices 1 and 2 enable the ice time series;
            // 3 and 4 enable thickness assignment.
            btnParams.Enabled = (cboIceOption.SelectedIndex != 0);

            btnIceTimeSeries.Enabled = (cboIceOption.SelectedIndex == 1 || cboIceOption.SelectedIndex == 2);

            btnAssignIceThickness.Enabled = (cboIceOption.SelectedIndex == 3 || cboIceOption.SelectedIndex == 4);

            // Weighting is offered only for index 1, with ice on, an ice module present and more
            // than one ice series to weight.
            btnIceWeighting.Enabled = (cboIceOption.SelectedIndex == 1 && m_model.IsIceOn && m_model.IceModule != null &&
                                    m_model.IceModule.ISER.Count > 1);
        }

        private void cbxSolarOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSolarRadOptions();
        }

        private void ShowSolarRadOptions()
        {
            // Every optional control is hidden first, so BASIC and ORIGINAL end with all of them
            // hidden and each other option shows only its own set.
            grpWCLightExtinctionFactor.Visible = false;
            txtBackground.Visible = false;
            lblBackground.Visible = false;
            lblBackgroundUnit.Visible = false;

            txtSlowCoefficient.Visible = false;
            lblSlowCoefficient.Visible = false;
            lblSlowCoefficientUnit.Visible = false;

            txtFractionAttenuatedFast.Visible = false;
            lblFractionAttenuatedFast.Visible = false;

            txtMinFraction.Visible = false;
            lblMinFaction.Visible = false;

            if (cbxSolarOpt.SelectedIndex != (int)EFDC.SolarRadiationOption.BASIC &&
                cbxSolarOpt.SelectedIndex != (int)EFDC.SolarRadiationOption.ORIGINAL)
            {
                if (cbxSolarOpt.SelectedIndex == (int)EFDC.SolarRadiationOption.FRACTION_ATTENUATED)
                {
                    txtBackground.Visible = true;
                    lblBackground.Visible = true;
                    // The same text box serves as the fast coefficient here and as the background
                    // in the slow/fast branch, so each branch sets its own label text.
                    lblBackground.Text = "Fast Coefficient:";
                    lblBackgroundUnit.Visible = true;

                    lblFractionAttenuatedFast.Visible = true;
                    txtFractionAttenuatedFast.Visible = true;
                    lblFractionAttenuatedFast.Text = "Fraction Attenuated Fast:";

                    txtSlowCoefficient.Visible = true;
                    lblSlowCoefficient.Visible = true;
                    lblSlowCoefficientUnit.Visible = true;
                }

                else if (cbxSolarOpt.SelectedIndex == (int)EFDC.SolarRadiationOption.SLOW_FAST_EXTINCTION)
                {
                    //minimum fraction
                    //Only visible if TSS is on

                    bool isSedOn = m_model.IsSedimentOn; //Sediment is on
                    bool isWQON = m_model.IsWaterQualityOn; //Water quality is on

                    // The light extinction group is shown when water quality or sediment is on,
                    // and only the rows for the active module are shown inside it.
                    grpWCLightExtinctionFactor.Visible = isWQON || isSedOn;
                    txtBackground.Visible = true;

                    lblBackground.Visible = true;
                    lblBackground.Text = "Background:";
                    lblBackgroundUnit.Visible = true;

                    txtMinFraction.Visible = true;
                    lblMinFaction.Visible = true;

                    txtTSS.Visible = isSedOn;
                    lblTSS.Visible = isSedOn;

                    // The WQ text boxes are refilled from the module each time this option is
                    // shown, so values typed in these boxes earlier are replaced.
                    if (isWQON)
                    {
                        WaterQualityModule wqM = m_model.WQModule;
                        txtDOM.Text = wqM.KeDOC.ToString();
                        txtCHLaCoeff.Text = wqM.KeChl.ToString();
                        txtPOC.Text = wqM.KePOC.ToString();
                        txtCHLaExponent.Text = wqM.KeChle.ToString();
                    }

                    //Displaying group box containing WQ Light
                    txtDOM.Visible = isWQON;
                    lblDOM.Visible = isWQON;

                    txtPOC.Visible = isWQON;
                    lblPOC.Visible = isWQON;

                    txtCHLaCoeff.Visible = isWQON;
                    lblCHLaCoeff.Visible = isWQON;

                    txtCHLaExponent.Visible = isWQON;
                    lblCHLaExponent.Visible = isWQON;
                }

            }


        }

        private void btnASER_Edit_Click(object sender, EventArgs e)
        {
            // Without an atmospheric module there is no ASER list to edit.
            if (m_model.AtmModule == null) return;

            IsDataSeriesChangedOrIceEnabled = true;
            // The out argument overwrites the flag set just above with the edit routine's own
            // result, and the count box is then refreshed from the possibly changed list.
            EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EFDC.BoundaryConditions.AtmosphericDataSeries>(m_parent, m_model, ref m_model.AtmModule.ASER, Common.Enums.DataSeriesType.Atmospheric, 0, out IsDataSeriesChangedOrIceEnabled);
            txtNASER.Text = m_model.AtmModule.ASER.Count.ToString();
        }

        private void cbxEvaporation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All formula controls are reset to hidden, with the default text, before the branch
            // for the selected option turns its own controls back on.
            lblfWinFunc.Visible = false;
            lblX.Visible = false;
            lblA.Visible = false;
            lblB.Visible = false;
            lblC.Visible = false;

            txtA.Visible = false;
            txtB.Visible = false;
            txtC.Visible = false;
            lblfWinFunc.Text = "Wind Function:  f(W) = A + B*W (A&&B Computed)";
            // The formula 6 explanation is shown only when atmospheric series exist (NASER > 0),
            // and its text depends on whether evaporation varies with wind speed.
            if (cbxEvaporation.SelectedIndex == (int)EFDC.EvaporationOption.FORMULA_6 && m_model.NASER > 0)
            {
                lblfWinFunc.Visible = true;
                lblX.Visible = true;
                if (chkEvapVaryWindSpeed.Checked)
                {
                    lblfWinFunc.Text = "EVAP = CLEVAP*0.7464E-3*WIND*(SVPW - VPAT)/PATMT )";
                    lblX.Text = "where CLEVAP is the maximum of  0.001*REVC  or  0.8+0.065*WindSpeed.  RECV = " + txtEvapHeatTransfer.Text;
                }
                else
                {
                    lblfWinFunc.Text = "CLEVAP is using constant value:  CLEVAP = 0.001 * ABS(REVC)";
                    lblX.Text = "REVC is the constant evaporative coefficient * 1000:";
                }
                lblX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

                // Positions lblX from the formula label's geometry; e.g. Left 10, Width 400 and
                // lblX width 200 give (10+400-100)/2 = 155.
                lblX.Left = (lblfWinFunc.Left + lblfWinFunc.Width - lblX.Width / 2) / 2;
            }
            else if (cbxEvaporation.SelectedIndex == (int)EFDC.EvaporationOption.FORMULA13)
            {
                lblfWinFunc.Visible = true;
                lblfWinFunc.Text = "Wind Function:  f(W) = A + B*W (A&&B Computed)";
            }
            else if (cbxEvaporation.SelectedIndex == (int)EFDC.EvaporationOption.FORMULA14)
            {
                lblfWinFunc.Visible = false;
            }
            else if (cbxEvaporation.SelectedIndex > (int)EFDC.EvaporationOption.FORMULA_6)
            {
                lblfWinFunc.Visible = true;
                lblA.Visible = true;
                lblB.Visible = true;
                lblC.Visible = true;

                txtA.Visible = true;
                txtB.Visible = true;
                txtC.Visible = true;
                lblfWinFunc.Text = "Wind Function:  f(W) = A + B*W + C*W**2";
                lblX.Visible = false;

                // Presets fill A, B and C for the listed options; any other option keeps whatever
                // text the boxes already hold.
                switch (cbxEvaporation.SelectedIndex)
                {
                    case (int)EFDC.EvaporationOption.FRESH_ZUBER:
                        txtA.Text = "0";
                        txtB.Text = "3.534";
                        txtC.Text = "0";
                        break;
                    case (int)EFDC.EvaporationOption.BRADLEY:
                        txtA.Text = "0";
                        txtB.Text = "3.818";
                        txtC.Text = "0";
                        break;
                    case (int)EFDC.EvaporationOption.MARCINKOVSKIJ:
                        txtA.Text = "6.442";
                        txtB.Text = "0";
                        txtC.Text = "0.322";
                        break;
                    case (int)EFDC.EvaporationOption.MEYERS_LW_MT:
                        txtA.Text = "0";
                        txtB.Text = "2.403";
                        txtC.Text = "0";
                        break;
                    case (int)EFDC.EvaporationOption.MEYERS_MN_WI:
                        txtA.Text = "2.717";
                        txtB.Text = "2.743";
                        txtC.Text = "0";
                        break;
                    case (int)EFDC.EvaporationOption.HICKS_LK_OKEECHOBEE:
                        txtA.Text = "8.359";
                        txtB.Text = "2.09";
                        txtC.Text = "0";
                        break;
                    case (int)EFDC.EvaporationOption.MORTON:
                        txtA.Text = "7.732";
                        txtB.Text = "1.672";
                        txtC.Text = "0";
                        break;
                    case (int)EFDC.EvaporationOption.MEYERS_UT_LK_MI:
                        // These float constants are shown with five decimals, so the boxes read
                        // "6.90059" and "0.34503".
                        float A = 6.9005866f, C = 0.34502935f;
                        txtA.Text = A.ToString("F5");
                        txtB.Text = "0";
                        txtC.Text = C.ToString("F5");
                        break;
                }
            }
         }

        private void chkSpatialBedVarying_CheckedChanged_1(object sender, EventArgs e)
        {
            // The uniform text boxes and the spatial buttons are toggled in opposite directions,
            // so only one input mode is active at a time.
            txtUniformBedTemp.Enabled = !chkSpatialBedVarying.Checked;
            txtUniformThermalThickness.Enabled = !chkSpatialBedVarying.Checked;
            btnBedTemp.Enabled = chkSpatialBedVarying.Checked;
            btnThemalDepth.Enabled = chkSpatialBedVarying.Checked;

            // Runs on both checking and unchecking and depends only on the backed-up TEMTHKO being
            // negative; it then fills TBed with the absolute TEMBO.
            if (BakTEMTHKO < 0)
            {
                if (m_model.IsEFDC_GVC)
                {
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        // Cells are looked up 1-based as i+1, while TBed and TBedThk are indexed
                        // from zero by i.
                        Cell Cell = m_model.Grid.Cell(i + 1);
                        if (Cell != null)
                            if (Cell.IsActive)
                            {
                                // In the GVC branch, every one of the KBH bed layers of an active
                                // cell gets the same absolute TEMBO.
                                for (int k = 0; k < m_model.KBH; k++)
                                {
                                    if (m_model.AtmModule.TBed != null)
                                        m_model.AtmModule.TBed[k][i] = Math.Abs(m_model.AtmModule.TEMBO);
                                }
                            }
                    }
                }
                else
                {
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        Cell Cell = m_model.Grid.Cell(i + 1);
                        if (Cell != null && Cell.IsActive)
                        {
                            //Top layer
                            if (m_model.AtmModule.TBed != null && m_model.AtmModule.TBedThk!=null)
                            {
                                // Outside GVC, only the top bed layer is set, along with the bed
                                // thickness, and only when both arrays exist.
                                m_model.AtmModule.TBed[0][i] = Math.Abs(m_model.AtmModule.TEMBO);
                                m_model.AtmModule.TBedThk[i] = Math.Abs(m_model.AtmModule.TEMTHKO);
                            }
                        }
                    }
                }
            }

        }

        private void chkSpatiallyVarying_CheckedChanged(object sender, EventArgs e)
        {
            cbxFactor.Enabled = chkSpatiallyVaryFactors.Checked;
            btnSetFactor.Enabled = chkSpatiallyVaryFactors.Checked;
        }

        private void chkSpatiallyVaryTEM_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTEMControls();
        }

        private void UpdateTEMControls()
        {
            // Spatially varying TEM disables the uniform TEMO box and enables the assign button,
            // and the reverse when it is unchecked.
            txtTEMO.Enabled = !chkSpatiallyVaryTEM.Checked;
            btnAssign.Enabled = chkSpatiallyVaryTEM.Checked;
        }

        private void groupBox7_Enter(object sender, EventArgs e)
        {

        }

        private void chkUseShade_CheckedChanged(object sender, EventArgs e)
        {
            btnShadeFactors.Enabled = chkUseShade.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
