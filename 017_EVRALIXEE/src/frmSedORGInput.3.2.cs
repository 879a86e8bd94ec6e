using System;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;

using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmSedORGInput : frmBase
    {

        #region Method - Grid Sediment

        /// <summary>
        /// F1 help for the row of the first selected cell in gridSed1. Only rows 6 to 14 have text;
        /// any other row shows nothing.
        /// </summary>
        private void gridSed0_F1()
        {
            string helpS = "";
            switch (gridSed1.SelectedCells[0].RowIndex)
            {
                case 6:             //TAUR
                    helpS += "Critical Shear Stress [TAUR] (m/s)²\n\n";
                    helpS += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    helpS += "                   normalizing shear stress by water density,\n\n";
                    helpS += "                   (1 N/m²) / (1000 kg/m³) = 0.001 m²/s²\n";
                    helpS += "                   (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n\n";
                    helpS += "  Note: If TAUR < 0, then TAUR is internally\n";
                    helpS += "           computed using van Rijn's formulas.";
                    break;
                case 7:             //TCSHIELDS
                    helpS += "Critical Shields Parameter [TCSHIELDS]\n\n";
                    helpS += "  Note: If TAUR < 0, then TCSHIELDS is internally\n";
                    helpS += "            computed using van Rijn's formulas";
                    break;
                case 8:             //ISEXPL
                    helpS += "Garcia & Parker Resuspension Options:\n";
                    helpS += "1 - Implement suspended load only when Shields exceeds TAUC for Each Class's Grainsize\n";
                    helpS += "2 - Implement suspended load only when Shields exceeds TAUC for cell's d50\n";
                    helpS += "3 - Implement suspended load only when Shields exceeds TAUC For Nonuniform Beds\n";
                    break;
                case 9:             //WUPINI
                    helpS += "Engelund-Hansen Bedload Options:\n";
                    helpS += "1 - Implement suspended load only when Shields exceeds TAUC for Each Class's Grainsize\n";
                    helpS += "2 - Implement suspended load only when Shields exceeds TAUC for cell's d50\n";
                    helpS += "3 - Implement suspended load only when Shields exceeds TAUC For Nonuniform Beds\n";
                    break;
                case 10:            //IROUSE
                    helpS += "Rouse Number Calculation Options:\n";
                    helpS += "0 - Use TOTAL Stress For Calculating Rouse Number (Default)\n";
                    helpS += "1 - Use GRAIN Stress For Rouse Number\n\n";
                    helpS += "      Note: If using GRAIN stress, the Shear Stress Separation option\n";
                    helpS += "            must be activated\n";
                    break;
                case 11:            // ISNDM1
                    helpS += "Bedload/Suspended Load Transport Fraction Options (ISNDM1):\n";
                    helpS += "0 - Set Both Bedload And Suspended Load Fractions To 1.0 (Default)\n";
                    helpS += "1 - Set Bedload Fraction To 1. Use Binary Relationship For Suspended\n";
                    helpS += "2 - Set Bedload Fraction To 1, Use Linear Relationship For Suspended\n";
                    helpS += "3 - Use Binary Relationship For Bedload And Suspended Load\n";
                    helpS += "4 - Use Linear Relationship For Bedload And Suspended Load\n";
                    break;
                case 12:            // ISNDM2
                    helpS += "Bedload/Suspended Load Transport Fraction Shear Options (ISNDM2):\n";
                    helpS += "0 - Use TOTAL Shear Velocity In Ustar/Wset Ratio (Default)\n";
                    helpS += "1 - Use GRAIN Shear Velocity In Ustar/Wset Ratio\n\n";
                    helpS += "      Note: If using GRAIN stress, must turn on\n";
                    helpS += "            Shear Stress Separation Option.\n";
                    helpS += "            Only Used if ISNDM1>0.\n";
                    break;
                case 13:            // RSNDM
                    helpS += "Bedload/Suspended Load Transport Fraction Parameter (RSNDM):\n";
                    helpS += "  This value is compared to the ratio of USTAR/WSET (Settling Velocity)\n";
                    helpS += "  to activate the switch between Bedload and Suspended load.\n\n";
                    helpS += "      Note: Only Used if ISNDM1>0.";
                    break;
                case 14:            // WCLIMIT
                    helpS += "Water column transport bypass (WCLIMIT):\n";
                    helpS += "  > 0.0 - Maximum water column concentration allowed to bypass transport calculations.\n";
                    helpS += "  = 0.0 - Disable bypass (always conduct transport).";
                    break;
            }
            if (helpS != "")
                DialogService.Show(helpS);
        }

        private void gridSed1_Update()
        {
            if (m_NSND > 0)
            {
                // Column 0 is the label column, so at most Columns.Count - 1 classes fit; any
                // class beyond that is not shown.
                int cols = System.Math.Min(gridSed1.Columns.Count - 1, m_NSND);
                for (int i = 0; i < cols; i++)
                {
                    EVRALIX.EFDC.SedimentClass cls = m_Classes[m_NSED + i];
                    // Column i+1 holds sand class i; sand classes sit after the m_NSED cohesive
                    // classes in both m_Classes and SSG, hence the m_NSED + i offset. Row 3 is the
                    // reciprocal of SSG scaled by 1e6, so SSG 2.65 shows 3.77358E-07.
                    gridSed1[i + 1, 3].Value = (1.0d / (m_sed.SSG[m_NSED + i] * 1000000.0d)).ToString("G6");
                    gridSed1[i + 1, 2].Value = m_sed.SSG[m_NSED + i].ToString("G5");
                    gridSed1[i + 1, 0].Value = cls.SEDDIA.ToString();
                }
            }
        }

        /// <summary>
        /// Column 0 holds the row labels; deselecting its cells there stops label cells from being
        /// selected or edited as data.
        /// </summary>
        private void grdSed1_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell != null && e.StateChanged == DataGridViewElementStates.Selected)
                if (e.Cell.ColumnIndex == 0)
                    e.Cell.Selected = false;
        }

        /// <summary>
        /// Read-only report of critical stress, Shields parameter, critical velocity and settling
        /// velocity for each sand class. It changes nothing in the grid or the model.
        /// </summary>
        private void cmdSedParams0_Click(object sender, EventArgs e)
        {
            string s = "";
            string s1 = "";
            int nonc = 0;

            double dia = 0.0d, tausd = 0.0d, taucs = 0.0d, uc = 0.0d, cvv = 0.0d;
            double wset = 0.0d;
            double xlb = 0.0d;
            double rhose = 0.0d;

            // An unparsable count leaves nonc at 0, and the report is then empty. Rows 0 and 2
            // must have a non-null value in every column up to nonc, or ToString throws.
            int.TryParse(txtNSND.Text, out nonc);
            for (int i = 0; i < nonc; i++)
            {
                double.TryParse(gridSed1.Rows[0].Cells[i + 1].Value.ToString(), out dia);
                // This divides by 1000 and the line below divides by 1000 again, so the value
                // passed to SedParams is the grid value over 1e6. That matches the micron-to-metre
                // step in cmdSedParams1_Click. The value printed as "(mm)" is the grid value over
                // 1000.
                dia = dia / 1000.0d;
                s1 = string.Format("  NonCo({0})  Diameter: {1} (mm)\n", (i + 1).ToString(), dia.ToString());
                if (dia > 0.0d)
                {
                    double.TryParse(gridSed1.Rows[2].Cells[i + 1].Value.ToString(), out rhose);
                    // A density outside 1 to 4 is replaced by 2.65 for this report only; the grid
                    // cell is not rewritten. cmdSedParams1_Click uses 0.5 as its lower limit
                    // instead of 1.
                    if (rhose < 1.0 || rhose > 4.0)
                    {
                        rhose = 2.65d;
                    }
                    dia = dia / 1000.0d;  // mm --> m

                    m_sed.SedParams(dia, rhose, ref tausd, ref taucs, ref uc, ref cvv, ref wset, xlb);

                    // SedParams returns stress normalised by water density, so multiplying by 1000
                    // kg/m³ gives N/m². For example, 0.0002 m²/s² becomes 0.2 N/m².
                    s1 = s1 + "       Critical Stress:" + string.Format("{0,25:F7} (m²/s²) {1,15:F7} (N/m²)\n", tausd, tausd * 1000.0);
                    s1 = s1 + "     Critical Shields:" + string.Format("{0,25:F7} \n", taucs);
                    s1 = s1 + "    Critical Velocity:" + string.Format("{0,25:F7} (m/s)\n", cvv);
                    s1 = s1 + "   Settling Velocity:" + string.Format("{0,25:F7} (m/s)\n\n\n", wset);
                }
                else
                {
                    s1 = s1 + " *** Invalid Inputs ***";
                }
                s = s + s1;
            }

            EVRALIX.EE.frmTextReport frm = new EVRALIX.EE.frmTextReport(s);
            frm.Text = "Sediment Information";
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Recomputes the derived rows (settling velocity, density, its reciprocal, critical stress
        /// and Shields) from each diameter and writes them back into the grid. It does this only
        /// after the user answers Yes.
        /// </summary>
        private void cmdSedParams1_Click(object sender, EventArgs e)
        {
            int nc = 0;
            double dia = 0.0d, wset = 0.0d;
            double xlb = 0.0d;
            double rhose = 0.0d;
            double tausd = 0.0d, taucs = 0.0d, uc = 0.0d, cvv = 0.0d;

            DialogResult dialogR = DialogService.Show("Also assign settling velocities?", "Sediment Parameters", MessageBoxButtons.YesNo);
            if (dialogR == DialogResult.Yes)
            {
                int.TryParse(txtNSND.Text, out nc);
                for (int k = 1; k < nc + 1; k++)
                {
                    double.TryParse(gridSed1.Rows[0].Cells[k].Value.ToString(), out dia);
                    // Row 0 is in microns, so 200 becomes 0.0002 m. Columns whose diameter is zero
                    // or unparsable are skipped and keep their old values.
                    dia = dia / 1000000.0d;  // micron --> m
                    if (dia > 0.0d)
                    {
                        double.TryParse(gridSed1.Rows[2].Cells[k].Value.ToString(), out rhose);
                        // An out-of-range density is replaced by 2.65 and written back to row 2.
                        // After this, rows 2 and 3 always agree with the density that was actually
                        // used.
                        if (rhose < 0.5 || rhose > 4.0)
                        {
                            rhose = 2.65d;
                        }
                        m_sed.SedParams(dia, rhose, ref tausd, ref taucs, ref uc, ref cvv, ref wset, xlb);

                        gridSed1.Rows[1].Cells[k].Value = wset.ToString("G5");          //m/s
                        gridSed1.Rows[2].Cells[k].Value = rhose.ToString("G5");
                        gridSed1.Rows[3].Cells[k].Value = (1.0d / (rhose * 1000000.0d)).ToString("G6");
                        gridSed1.Rows[4].Cells[k].Value = tausd.ToString("G5");
                        gridSed1.Rows[5].Cells[k].Value = taucs.ToString("G4");
                    }
                }
            }
        }

        #endregion

        #region Controls - Bedload

        private bool ValidateBedload()
        {
            int val = 3;
            if (!DataValid.NumericTextValid(errSed, txtAlphaExp, "Alpha Exp is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtBetaExp, "Beta Exp is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtGamma1, "Gamma 1 is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtGamma2, "Gamma 2 is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtGamma3, "Gamma 3 is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtGamma4, "Gamma 4 is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtConstantPhi, "Constant Phi is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtMaxAVSB, "Maximum Allowable Adverse Slope for Bedload is invalid.", this.tabSed, val)) return false;

            return true;
        }

        /// <summary>
        /// Loads the scrollbar range and the shared bedload options from the first sand class,
        /// m_Classes[m_NSED]. This returns early when there are no sand classes, because Maximum
        /// cannot be below Minimum 1.
        /// </summary>
        private void SetControls_NonCohBedload()
        {
            if (m_NSND == 0) return;

            hsbNonCohesive.Minimum = 1;
            hsbNonCohesive.Maximum = m_NSND;

            if (m_NSND > 0)
            {
                txtCurrentNonCoh.Text = "1";
                UpdateText_BedLoad(true, hsbNonCohesive.Value - 1);
                EVRALIX.EFDC.SedimentClass cls = m_Classes[m_NSED];
                // ISBLFUC indexes cbxTrans, so a value outside 0 to 2 is reset to 0 before it is
                // used as SelectedIndex.
                if (cls.ISBLFUC < 0 || cls.ISBLFUC > 2) cls.ISBLFUC = 0;
                cbxTrans.SelectedIndex = cls.ISBLFUC;
                txtMaxAVSB.Text = cls.BLBSNT.ToString();
                chkBLExit.Checked = (cls.IBEDLD == 1) ? true : false;

                if (cls.ISNDEQ == 1)
                { optEq1.Checked = true; }
                else if (cls.ISNDEQ == 2)
                { optEq2.Checked = true; }
                else if (cls.ISNDEQ == 3)
                { optEq3.Checked = true; }
                else if (cls.ISNDEQ == 4)
                { optEq4.Checked = true; }
                else if (cls.ISNDEQ == 5)
                { optEq5.Checked = true; }
                else
                { optEq0.Checked = true; }
            }
        }

        /// <summary>
        /// Fills the formula constants for the current class and then pushes them into that class
        /// through UpdateText_BedLoad(false). The texts are not kept on screen only. An empty s1
        /// leaves the constant Phi text unchanged.
        /// </summary>
        private void SetText_BedLoad(string s1, string s2, string s3, string s4, string s5, string s6, string s7, int phiIdx)
        {
            txtAlphaExp.Text = s2;
            txtBetaExp.Text = s3;
            txtGamma1.Text = s4;
            txtGamma2.Text = s5;
            txtGamma3.Text = s6;
            txtGamma4.Text = s7;

            if (s1 != "") txtConstantPhi.Text = s1;
            cbxPhi.SelectedIndex = phiIdx;
            UpdateText_BedLoad(false, hsbNonCohesive.Value - 1);
        }

        /// <summary>
        /// When isSetText is true, class idx is copied into the text boxes; when it is false, the
        /// boxes are written back into class idx. idx counts from the first sand class, so the
        /// class used is m_Classes[m_NSED + idx].
        /// </summary>
        private void UpdateText_BedLoad(bool isSetText = true, int idx = 0, bool updateAll = false)
        {
            if (m_NSND == 0) return;

            EVRALIX.EFDC.SedimentClass cls = m_Classes[m_NSED + idx];
            if (isSetText)
            {
                txtAlphaExp.Text = cls.SBDLDA.ToString();
                txtBetaExp.Text = cls.SBDLDB.ToString();
                txtGamma1.Text = cls.SBDLDG1.ToString();
                txtGamma2.Text = cls.SBDLDG2.ToString();
                txtGamma3.Text = cls.SBDLDG3.ToString();
                txtGamma4.Text = cls.SBDLDG4.ToString();
                txtConstantPhi.Text = cls.SBDLDP.ToString();
                cbxPhi.SelectedIndex = cls.ISBDLD;
            }
            else
            {
                // TryParse writes 0 into the field when the text is not a number, so an invalid
                // entry silently zeroes the coefficient.
                double.TryParse(txtAlphaExp.Text, out cls.SBDLDA);
                double.TryParse(txtBetaExp.Text, out cls.SBDLDB);
                double.TryParse(txtGamma1.Text, out cls.SBDLDG1);
                double.TryParse(txtGamma2.Text, out cls.SBDLDG2);
                double.TryParse(txtGamma3.Text, out cls.SBDLDG3);
                double.TryParse(txtGamma4.Text, out cls.SBDLDG4);
                double.TryParse(txtConstantPhi.Text, out cls.SBDLDP);
                cls.ISBDLD = cbxPhi.SelectedIndex;

                // Gamma2 and Gamma4 are capped at 1. During an update of all classes the message
                // is shown only once, for idx 0; every class is still clamped.
                if (cls.SBDLDG2 > 1 || cls.SBDLDG4 > 1)
                {
                    if (!updateAll || (updateAll && idx == 0))
                    {
                        DialogService.Show("Bed load Gamma2 and Gamma4 must be <= 1!");
                        txtGamma2.Text = "1";
                        txtGamma4.Text = "1";
                    }
                    cls.SBDLDG2 = 1;
                    cls.SBDLDG4 = 1;
                }
            }
        }

        private void cmdBL_Init0_Click(object sender, EventArgs e)
        {
            double val = 0;
            InputBoxResult result = InputBox.Show("Enter the number of the approach desired:\n"
                                                + "1 - van Rijn (1984)\n"
                                                + "2 - Engelund & Hansen (1967)\n"
                                                + "3 - Meyer-Peter & Mueller (1948)\n"
                                                + "4 - Bagnold (1956)\n"
                                                + "5 - Wu, Wang & Jia (2000)\n", "Bedload Constants initialization", "1");
            if (result.ReturnCode == DialogResult.OK)
            {
                double.TryParse(result.Text, out val);
                // Text that is not a number parses to 0, and the fraction is truncated, so 2.7
                // selects option 2. Anything outside 1 to 5 does nothing.
                int idx = (int)val;
                if (idx >= 1 && idx <= 5)
                {
                    switch (idx)
                    {
                        case 1: SetText_BedLoad("0", "2.1", "0", "1", "1", "0", "0", 1); break;
                        case 2: SetText_BedLoad("0", "2.5", "0", "1", "0", "1", "0", 2); break;
                        case 3: SetText_BedLoad("7.6", "1.5", "0", "1", "1", "0", "0", 0); break;
                        case 4: SetText_BedLoad("0", "1", "1", "1", "1", "1", "1", 0); break;
                        case 5: SetText_BedLoad("0", "2.2", "0", "1", "1", "0", "0", 3); break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the constants currently on screen into every sand class. This is how one class's
        /// settings are copied to all of them.
        /// </summary>
        private void cmdBL_Init1_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_NSND; i++)
            {
                UpdateText_BedLoad(false, i, true);
            }
            DialogService.Show("Set all non-cohesive bedload settings to the current class.");
        }

        /// <summary>
        /// The class that was shown before is saved from the text boxes before the new class is
        /// loaded. Swapping these two steps would overwrite the newly shown class's values with the
        /// previous class's values. The previous index starts at -1, so nothing is saved on the
        /// first change.
        /// </summary>
        private void hsbNonCohesive_ValueChanged(object sender, EventArgs e)
        {
            // The scrollbar is disabled while the boxes are reloaded, so it does not respond to
            // further input during that time.
            hsbNonCohesive.Enabled = false;
            txtCurrentNonCoh.Text = hsbNonCohesive.Value.ToString();
            if (hsbNonCohesivePrevIdx != -1)
                UpdateText_BedLoad(false, hsbNonCohesivePrevIdx);
            UpdateText_BedLoad(true, hsbNonCohesive.Value - 1);
            hsbNonCohesive.Enabled = true;

            hsbNonCohesivePrevIdx = hsbNonCohesive.Value - 1;
        }

        #endregion

        #region Controls - Morphology & Consolidation

        private bool ValidateMorph()
        {
            int val = 4;
            if (!DataValid.NumericTextValid(errSed, txtMaxLayerThickness, "Max. Layer Thickness is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtBedPorc, "Deposition/Constant Porosity is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtDepVR, "Void Ratio of Depositing Cohesives is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtCC, "Consolidation Constant is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtMinVR, "Minimum Void Ratio is invalid.", this.tabSed, val)) return false;
            return true;
        }

        private void SetControls_MorphConsol()
        {
            cbxMorphology.Checked = (m_bed.IMORPH > 0) ? true : false;
            if (m_Classes != null && m_Classes.Count > 0)
            {
                txtMaxLayerThickness.Text = m_org.HBEDMAX.ToString();
            }
            txtBedPorc.Text = m_bed.BEDPORC.ToString();
            // The stored void ratio e is shown as e/(1+e). For example, e = 1.5 is shown as 0.6.
            double vrd = m_org.SEDVDRD / (1.0d + m_org.SEDVDRD);
            txtDepVR.Text = vrd.ToString("g5");

            // mechanical compaction
            if (m_org.IBMECH == 0)
            {
                rdbBedMechanics0.Checked = true;
                rdbBedMechanics1.Checked = false;
            }
            else
            {
                rdbBedMechanics0.Checked = false;
                rdbBedMechanics1.Checked = true;
            }

            txtCC.Text = m_org.SEDVRDT.ToString();
            // The minimum void ratio is shown the same way, as e/(1+e). For example, 0.8 is shown
            // as 0.44444.
            double minvr = m_org.SEDVDRM / (1.0d + m_org.SEDVDRM);
            txtMinVR.Text = minvr.ToString("g5");
        }

        private void txtCC_KeyDown(object sender, KeyEventArgs e)
        {
            string helpS = "";
            if (e.KeyCode == Keys.F2)
            {
                helpS += "Sediment Consolidation Term (SEDVRDT):\n\n";
                helpS += "If > 0  consolidate sediments at the rate of EXP(-DELT/SEDVRDT).\n";
                helpS += "If < 0  keep all sediments equal to initial Void Ratios.\n";

                DialogService.Show(helpS);
            }
        }

        #endregion

        #region Controls - Bed Processes

        private bool ValidateBedProcess()
        {
            int val = 5;
            // sediment layer controls
            if (!DataValid.NumericTextValid(errSed, txtActiveLayerThickness, "Active Layer Thickness is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtCoefficient1, "Coefficient 1 is invalid.", this.tabSed, val)) return false;
            if (!DataValid.NumericTextValid(errSed, txtCoefficient2, "Coefficient 2 is invalid.", this.tabSed, val)) return false;
            return true;
        }

        private void SetControls_BedProcesses()
        {
            if (m_model.SedimentModule != null)
            {
                // armoring
                if (m_org.ISNDAL < 0 || m_org.ISNDAL > 2)
                {
                    m_org.ISNDAL = 0;
                }

                switch (m_org.ISNDAL)
                {
                    case 0:
                        optArmor0.Checked = true;
                        break;
                    case 1:
                        optArmor1.Checked = true;
                        break;
                    case 2:
                        optArmor2.Checked = true; break;
                }

                if (m_org.IALTYP < 0 || m_org.IALTYP > 1) m_org.IALTYP = 0;
                optArmorT0.Checked = (m_org.IALTYP == 0);
                optArmorT1.Checked = (m_org.IALTYP == 1);

                chkStartUp.Checked = (m_org.IALSTUP > 0);

                // required for bed effect
                if (m_org.ISEDEFF < 0 || m_org.ISEDEFF > 2)
                {
                    m_org.ISEDEFF = 0;
                }

                if (m_org.ISEDEFF == 0) optResuspension0.Checked = true;
                else if (m_org.ISEDEFF == 1) optResuspension1.Checked = true;
                else if (m_org.ISEDEFF == 2) optResuspension2.Checked = true;

                txtCoefficient1.Text = m_org.COEHEFF.ToString();
                txtCoefficient2.Text = m_org.COEHEFF2.ToString();
                txtActiveLayerThickness.Text = m_org.HBEDAL.ToString();

                chkBedMap.Checked = (m_model.SedimentBed.ISBEDMAP > 0);

                // This is called directly because setting an option that is already checked raises
                // no CheckedChanged event. The armoring frame would otherwise keep a stale
                // visibility.
                optArmor_CheckedChanged();
            }
        }

        private void optArmor0_CheckedChanged(object sender, EventArgs e)
        {
            optArmor_CheckedChanged();
        }

        private void optArmor1_CheckedChanged(object sender, EventArgs e)
        {
            optArmor_CheckedChanged();
        }

        private void optArmor2_CheckedChanged(object sender, EventArgs e)
        {
            optArmor_CheckedChanged();
        }

        /// <summary>
        /// The armoring frame and the startup checkbox are shown only for armoring option 2.
        /// </summary>
        private void optArmor_CheckedChanged()
        {
            if (optArmor2.Checked)
            {
                frameArmor.Visible = true;
                chkStartUp.Visible = true;
            }
            else
            {
                frameArmor.Visible = false;
                chkStartUp.Visible = false;
            }
        }

        /// <summary>
        /// With resuspension option 0, neither coefficient is editable. Option 1 enables
        /// Coefficient 1 and option 2 enables both.
        /// </summary>
        private void optResuspension0_CheckedChanged(object sender, EventArgs e)
        {
            txtCoefficient1.Enabled = false;
            txtCoefficient2.Enabled = false;
        }

        private void optResuspension1_CheckedChanged(object sender, EventArgs e)
        {
            txtCoefficient1.Enabled = true;
            txtCoefficient2.Enabled = false;
        }

        private void optResuspension2_CheckedChanged(object sender, EventArgs e)
        {
            txtCoefficient1.Enabled = true;
            txtCoefficient2.Enabled = true;
        }

        #endregion

        #region Controls - Initial Conditions

        private void SetBedMassOptions(bool visibleStatus)
        {
            rbSMA.Enabled = visibleStatus;
            rbSMF.Enabled = visibleStatus;
        }

        /// <summary>
        /// The bed mass options rbSMA and rbSMF are enabled only for initial-condition options 2
        /// and 3.
        /// </summary>
        private void optIC0_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(false);
        }

        private void optIC1_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(false);
        }

        private void optIC2_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(true);
        }

        private void optIC3_CheckedChanged(object sender, EventArgs e)
        {
            SetBedMassOptions(true);
        }

        private void SetControls_IC()
        {
            if (m_sed != null)
            {
                // ISEDINT is clamped to 0 to 3 rather than reset to 0, so values that are too
                // large select option 3.
                if (m_org.ISEDINT < 0) m_org.ISEDINT = 0;
                else if (m_org.ISEDINT > 3) m_org.ISEDINT = 3;

                switch (m_org.ISEDINT)
                {
                    case 0:
                        optIC0.Checked = true;
                        break;
                    case 1:
                        optIC1.Checked = true;
                        break;
                    case 2:
                        optIC2.Checked = true;
                        break;
                    case 3:
                        optIC3.Checked = true;
                        break;
                }

                if (m_org.ISEDBINT < 0) m_org.ISEDBINT = 0;
                else if (m_org.ISEDBINT > 1) m_org.ISEDBINT = 1;

                if (m_org.ISEDBINT == 0)
                    rbSMA.Checked = true;
                else
                    rbSMF.Checked = true;
            }
        }

        #endregion

        #region NSND / NSED

        private void txtNSED_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeNSED();
        }

        /// <summary>
        /// Runs on Enter and again on Leave; the equality check makes the second call do nothing.
        /// Any change in the class count resets ISRESTI and ICONTINUE to 0.
        /// </summary>
        private void ChangeNSED()
        {
            // The count is accepted only in the range 0 to 20; an invalid entry leaves m_NSED and
            // the classes as they were.
            if (!DataValid.NumericTextValid(errSed, txtNSED, "NSED is invalid.", null, -1, 0f, 20f)) return;

            int i = 0;
            int.TryParse(txtNSED.Text, out i);
            if (i == m_NSED) return;

            m_NSED = i;
            SystemHelpers.ArrayResize.Resize1D(ref m_ClassMax, m_NSXD);
            EVRALIX.EFDC.SedimentModule.ResizeClasses(m_model, ref m_Classes, m_NSED, m_NSND, -1f);
            BindGridSed0();
            BindClassMax();
            m_model.Restart.ISRESTI = 0;
            m_model.Restart.ICONTINUE = 0;
        }

        private void txtNSND_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeNSND();
        }

        private void txtNSED_Leave(object sender, EventArgs e)
        {
            ChangeNSED();
        }

        private void txtNSND_Leave(object sender, EventArgs e)
        {
            ChangeNSND();
        }

        /// <summary>
        /// Changing the sand count resizes the class list and rebinds the sand grid. The scrollbar
        /// Maximum is set directly and is not guarded against 0 here.
        /// </summary>
        private void ChangeNSND()
        {
            if (!DataValid.NumericTextValid(errSed, txtNSND, "NSND is invalid.", null, -1, 0f, 20f)) return;

            int i = 0;
            int.TryParse(txtNSND.Text, out i);
            if (i == m_NSND) return;

            m_NSND = i;

            EVRALIX.EFDC.SedimentModule.ResizeClasses(m_model, ref m_Classes, m_NSED, m_NSND, -1f);
            SystemHelpers.ArrayResize.Resize1D(ref m_ClassMax, m_NSXD);
            BindGridSed1();
            BindClassMax();
            hsbNonCohesive.Maximum = m_NSND;

            m_model.Restart.ISRESTI = 0;
            m_model.Restart.ICONTINUE = 0;
        }

        #endregion

        #region KB

        /// <summary>
        /// Accepts a layer count from 0 to 99. Any change resets ISRESTI and ICONTINUE to 0.
        /// </summary>
        private void ChangeKB()
        {
            if (!DataValid.NumericTextValid(errSed, txtKB, "KB is invalid.", null, -1, 0f, 99f)) return;

            int i = 0;
            int.TryParse(txtKB.Text, out i);
            if (i == m_KB) return;

            m_KB = i;
            m_model.Restart.ISRESTI = 0;
            m_model.Restart.ICONTINUE = 0;
        }

        #endregion

        #region method - IC

        /// <summary>
        /// For each bed layer k, thickness is interpolated first, then the size fractions, then
        /// porosity and wet density, all from the same core points.
        /// </summary>
        private void InterpolateDomain(ScatterLayer layer, ScatterLayer llayer, int tKB, double[] xData, double[] yData, double dRadius)
        {
            for (int k = 0; k < tKB; k++)
            {
                InterpolateDomainItem(layer, llayer, tKB, 1, k, xData, yData, dRadius);
                InterpolateDomainFraction(layer, llayer, tKB, k, xData, yData, dRadius);
                InterpolateDomainItem(layer, llayer, tKB, 2, k, xData, yData, dRadius);
                InterpolateDomainItem(layer, llayer, tKB, 3, k, xData, yData, dRadius);
            }
        }

        /// <summary>
        /// Interpolates one property of layer k from the cores onto every grid cell. type is 1 for
        /// thickness, 2 for porosity and 3 for wet density; any other value leaves zData at zero
        /// and writes nothing.
        /// </summary>
        private void InterpolateDomainItem(ScatterLayer layer, ScatterLayer llayer, int tKB, int type, int k, double[] xData, double[] yData, double dRadius)
        {
            float[] zData = new float[layer.Count];
            if (type == 1)
            {
                tsslDescription.Text = String.Format("Layer: {0} , Interpolating Model Layers for Thickness.", k);
            }
            else if (type == 2)
            {
                tsslDescription.Text = String.Format("Layer: {0} , Interpolating Model Layers for Porosity.", k);
            }
            else if (type == 3)
            {
                tsslDescription.Text = String.Format("Layer: {0} , Interpolating Model Layers for Wet Density.", k);
            }
            // DoEvents lets the status text repaint during a long loop, but it also lets other UI
            // events run before this method finishes.
            Application.DoEvents();

            for (int i = 0; i < layer.Count; i++)
            {
                // llayer.Objects is indexed by layer.Count. Both layers must have the same count
                // and line up with xData and yData, and every core must have at least tKB layers.
                BedCore core = (BedCore)llayer.Objects[i];
                if (type == 1)
                {
                    zData[i] = (float)core.Layers[k].Thickness;
                }
                else if (type == 2)
                {
                    zData[i] = (float)core.Layers[k].Porosity;
                }
                else if (type == 3)
                {
                    zData[i] = (float)core.Layers[k].BulkDen;
                }
            }
            // Model cells are numbered from 1, so the cell for array index j is Cell(j + 1).
            for (int j = 0; j < m_model.Grid.LC; j++)
            {
                EFDC.Cell cell = m_model.Grid.Cell(j + 1);
                double cellXc = cell.Xc;
                double cellYc = cell.Yc;
                if (type == 1)
                {
                    // The top layer index of every cell is set to tKB, on the thickness pass only.
                    m_sed.TopLayerIC[j] = tKB;
                    m_sed.ThicknessIC[j][k] = (double)EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ_Field(cellXc, cellYc, xData, yData, zData, 0f, dRadius,
                                                                                                                  EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist,
                                                                                                                  0, EVRALIX.Common.Numerical.Interpolation2D.nQuads);
                }
                else if (type == 2)
                {
                    m_sed.PorosityIC[j][k] = (double)EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ_Field(cellXc, cellYc, xData, yData, zData, 0f, dRadius,
                                                                                                                 EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist,
                                                                                                                 0, EVRALIX.Common.Numerical.Interpolation2D.nQuads);

                }
                else if (type == 3)
                {
                    m_sed.WetDensityIC[j][k] = (double)EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ_Field(cellXc, cellYc, xData, yData, zData, 0f, dRadius,
                                                                                                                  EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist,
                                                                                                                  0, EVRALIX.Common.Numerical.Interpolation2D.nQuads);
                }

            }
        }
        #endregion
    }
}
