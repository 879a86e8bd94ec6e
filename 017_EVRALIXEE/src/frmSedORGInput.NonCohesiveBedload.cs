/*
 * Shows, edits and checks the non-cohesive sediment, bedload and morphology/consolidation inputs
 * of this form. SetControls_* methods copy model values into controls and build gridSed1.
 * gridSed0_Update and gridSed1_Update refresh derived rows from m_sed.SSG, where the non-cohesive
 * entries follow the m_NSED cohesive ones. The bedload text boxes show one non-cohesive class at a
 * time, picked by hsbNonCohesive, and UpdateText_BedLoad moves values between those boxes and a
 * class. Validate* methods check one tab page each through DataValid and stop at the first invalid
 * field.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataModels = EVRALIX.Data.InputDataModels;


namespace EVRALIX.EE
{
    public partial class frmSedORGInput : EVRALIX.Common.frmBase
    {
        /// <summary>
        /// Refreshes rows 2, 3 and 14 of the cohesive grid; column 0 holds labels, so class i sits
        /// in column i+1. cMax is the smaller of the class columns present and m_NSED, so a grid
        /// with fewer columns is not indexed past its end.
        /// </summary>
        private void gridSed0_Update()
        {
            if (m_NSED > 0)
            {
                int cMax = Math.Min(gridSed0.Columns.Count - 1, m_NSED);
                for (int i = 0; i < cMax; i++)
                {

                    // _mCohesiveClasses must hold at least cMax entries.
                    DataModels.Sediment.CohesiveClass sedReh = _mCohesiveClasses[i];

                    gridSed0.Rows[2].Cells[i + 1].Value = m_sed.SSG[i].ToString("G5");
                    // Example: SSG 2.65 gives 1 / 2.65E6 = 3.77358E-07 with
                    // G6.
                    gridSed0.Rows[3].Cells[i + 1].Value = (1.0 / (m_sed.SSG[i] * 1.0E6)).ToString("G6");

                    // Row 14 shows the class's effective diameter as plain ToString text.
                    gridSed0.Rows[14].Cells[i + 1].Value = sedReh.EffectiveDiameter.ToString();

                }
            }
        }

        /// <summary>
        /// Checks gridSed1 rows 0 through 13 for every non-cohesive column, passing tabSed and tab
        /// index 2 to DataValid. It returns false at the first cell that fails.
        /// </summary>
        private bool ValidateNonCohesive()
        {
            int tabIndex = 2;

            // Rows are the outer loop, so the first invalid cell found is the first in row-major
            // order.
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < m_NSND; j++)
                {
                    if (!DataValid.CellValid(gridSed1.Rows[i].Cells[j + 1], "Invalid numeric", tabSed, tabIndex)) { return false; }
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the settling option, hindered settling and AVD flags, and the equilibrium radio
        /// button from the first non-cohesive class, then rebuilds gridSed1.
        /// </summary>
        private void SetControls_NonCohSusp()
        {
            // set settling option
            DataModels.Sediment.NonCohesiveSettlingOptions settlingSettings =
                m_model.SedimentModule.ControlData.SedOrg.NonCohesives.SettlingOptions;
            // Clamp keeps the stored option inside the combo's index range: 7 with three items
            // gives 2, and -1 gives 0. The combo must have at least one item, because Math.Clamp
            // rejects a maximum below the minimum.
            cmbSndSettling.SelectedIndex = Math.Clamp(settlingSettings.Option, 0, cmbSndSettling.Items.Count - 1);

            // set hindered settling
            chkHinderedSettling.Checked = settlingSettings.HinderedSettling > 0;

            // The AVD box and the equilibrium radio are set only when non-cohesive classes exist.
            if (m_NSND > 0)
            {

                // set AVD
                cbxAVD.Checked = m_model.SedimentModule.ControlData.TransportOption > 0;

                // Only class 0 decides the radio shown. An EquilConcOpt below 0 or above 5 is
                // written back to the model as GarciaAndParker, so this method changes the class
                // as well as the display.
                DataModels.Sediment.NonCohesiveClass sedRehNonCoh = _mNonCohesiveClasses[0];

                // Display Availibilty Factor
                if (sedRehNonCoh.Erosion.EquilConcOpt < 0)
                    sedRehNonCoh.Erosion.EquilConcOpt = (int)DataModels.Sediment.NonCohEquilibriumOption.GarciaAndParker;
                else if (sedRehNonCoh.Erosion.EquilConcOpt > 5)
                    sedRehNonCoh.Erosion.EquilConcOpt = (int)DataModels.Sediment.NonCohEquilibriumOption.GarciaAndParker;

                // Checks the radio button in grbEqu whose Tag parses, with 0 as fallback, to the
                // option. The break stops after the first match.
                foreach (Control ctl in grbEqu.Controls)
                {
                    if (ctl is RadioButton && ctl.Tag != null &&
                        sedRehNonCoh.Erosion.EquilConcOpt == ctl.Tag.ToString().ParseInt(0))
                    {
                        ((RadioButton)ctl).Checked = true;
                        break;
                    }
                }

            }

            // Display grid
            BindGridSed1();

        }

        /// <summary>
        /// Builds a table with a label column plus one column per non-cohesive class, then fills 15
        /// fixed rows and binds it to gridSed1. Other methods address rows by index (0 diameter, 1
        /// settling velocity, 2 specific gravity, 3 specific volume, 4 critical shear, 5 Shields),
        /// so this row order must stay in step with them.
        /// </summary>
        private void BindGridSed1()
        {
            DataTable dt = new DataTable("gridSed1");
            dt.Columns.Add("Parameter");
            for (int i = 0; i < m_NSND; i++)
            {
                // Columns are named NonCoh1 to NonCohN; when m_NSND is 0, only the Parameter
                // column exists.
                dt.Columns.Add("NonCoh" + (i + 1));
            }
            DataRow row = null;
            // All 15 rows are created empty first, so the labels and values below can be written
            // by fixed index.
            for (int i = 0; i < 15; i++)
            {
                row = dt.NewRow();
                dt.Rows.Add(row);
            }

            dt.Rows[0][0] = "Median Diameter (micron)";
            dt.Rows[1][0] = "Settling Velocity (m/s) [< 0 - van Rijn]";
            dt.Rows[2][0] = "Specific Gravity";
            dt.Rows[3][0] = "Specific Volume (m³/g)";
            dt.Rows[4][0] = "Critical Shear Stress (m²/s²) [< 0 - van Rijn]";
            dt.Rows[5][0] = "Critical Shields Parameter";
            dt.Rows[6][0] = "IC WC Concentration (mg/L)";
            dt.Rows[7][0] = "IC Bed Mass (g/m² per layer)";
            dt.Rows[8][0] = "Initiate Suspended Load for Garcia & Parker (1-3)";
            dt.Rows[9][0] = "Initiate Bedload for Engelund-Hansen (1-3)";
            dt.Rows[10][0] = "Rouse Number Calculation Option (0-1)";
            dt.Rows[11][0] = "Bedload/Suspended Load Flux Options (0-4)";
            dt.Rows[12][0] = "Bedload/Suspended Load Shear Options (0-1)";
            dt.Rows[13][0] = "USTAR/SETTLING Ratio Trigger (dimensionless)";
            dt.Rows[14][0] = "Transport Threshold (0.0 to Ignore) (mg/L)";

            for (int i = 0; i < m_NSND; i++)
            {
                int ind = i;
                // _mNonCohesiveClasses must hold at least m_NSND entries.
                DataModels.Sediment.NonCohesiveClass sedRehNonCoh = _mNonCohesiveClasses[ind];
                dt.Rows[0][ind + 1] = sedRehNonCoh.EffectiveDiameter.ToString();
                dt.Rows[1][ind + 1] = sedRehNonCoh.SettlingSpeed.ToString();
                dt.Rows[2][ind + 1] = sedRehNonCoh.SpecificGravity.ToString();
                // Uses G6, the same format the other methods use when they recompute specific
                // volume.
                dt.Rows[3][ind + 1] = sedRehNonCoh.SpecificVolume.ToString("G6");
                dt.Rows[4][ind + 1] = sedRehNonCoh.Erosion.ShearCritical.ToString();
                dt.Rows[5][ind + 1] = sedRehNonCoh.Erosion.CriticalShields.ToString();
                dt.Rows[6][ind + 1] = sedRehNonCoh.InitialConditionsWater.IcConstant.ToString();
                dt.Rows[7][ind + 1] = sedRehNonCoh.InitialConditionsBed.IcConstant.ToString();
                dt.Rows[8][ind + 1] = sedRehNonCoh.Erosion.LimitorOpt.ToString();
                dt.Rows[9][ind + 1] = sedRehNonCoh.Bedload.LimiterOption.ToString();
                dt.Rows[10][ind + 1] = sedRehNonCoh.Erosion.RouseNumber.ToString();
                dt.Rows[11][ind + 1] = sedRehNonCoh.Erosion.IsndM1.ToString();
                dt.Rows[12][ind + 1] = sedRehNonCoh.Erosion.IsndM2.ToString();
                dt.Rows[13][ind + 1] = sedRehNonCoh.Erosion.RsndM.ToString();
                dt.Rows[14][ind + 1] = sedRehNonCoh.WCLimit.ToString();
            }

            // Binding creates the grid columns from the table, so the widths and alignment below
            // can only be set after this line.
            this.gridSed1.DataSource = dt;
            int w = 90;

            for (int i = 0; i < this.m_NSND; i++)
            {
                this.gridSed1.Columns[i + 1].Width = w;
                this.gridSed1.Columns[i + 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            // The label column and the specific volume row are read-only, because row 3 is always
            // recomputed from specific gravity.
            this.gridSed1.Columns[0].ReadOnly = true;
            this.gridSed1.Rows[3].ReadOnly = true;
            this.gridSed1.Columns[0].Width = 340;
            // Disable sorting
            gridSed1.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => { f.SortMode = DataGridViewColumnSortMode.NotSortable; });
        }

        /// <summary>
        /// Refreshes the specific gravity, specific volume and diameter rows of gridSed1.
        /// Non-cohesive class i reads m_sed.SSG[m_NSED + i]; with m_NSED = 2, class 0 reads SSG[2].
        /// </summary>
        private void gridSed1_Update()
        {
            if (m_NSND > 0)
            {
                int n = Math.Min(this.gridSed1.Columns.Count - 1, m_NSND);
                for (int i = 0; i < n; i++)
                {
                    DataModels.Sediment.NonCohesiveClass sedRehNonCoh = _mNonCohesiveClasses[i];

                    // Specific volume is written before specific gravity, but both come from the
                    // same SSG entry, so the order has no effect.
                    gridSed1.Rows[3].Cells[i + 1].Value = (1.0 / (m_sed.SSG[m_NSED + i] * 1.0E6)).ToString("G6");
                    gridSed1.Rows[2].Cells[i + 1].Value = m_sed.SSG[m_NSED + i].ToString("G5");

                    gridSed1.Rows[0].Cells[i + 1].Value = sedRehNonCoh.EffectiveDiameter.ToString();
                }
            }
        }

        /// <summary>
        /// Keeps the label column unselectable: when a column-0 cell becomes selected, it is
        /// deselected again. Any other state change returns early.
        /// </summary>
        private void grdSed1_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell == null
                || e.StateChanged != DataGridViewElementStates.Selected)
            {
                return;
            }

            if (e.Cell.ColumnIndex == 0)
            {
                e.Cell.Selected = false;
            }
        }

        /// <summary>
        /// Builds a text report of critical stress, Shields parameter and settling velocity for
        /// each class from the grid's diameters, and shows it modally. The class count is parsed
        /// from txtNSND, not from m_NSND, so it must not exceed gridSed1's class columns.
        /// </summary>
        private void cmdSedParams0_Click(object sender, EventArgs e)
        {
            string s = "";
            string s1 = "";
            int nTmp = 0;
            double D = 0.0;
            nTmp = txtNSND.Text.ParseTo<int>(0);
            for (int ind = 0; ind < nTmp; ind++)
            {
                // Grid diameters are in microns, and unparsable text becomes 0. Dividing by 1000
                // gives mm for the report line: 250 becomes 0.25 mm.
                D = gridSed1.Rows[0].Cells[ind + 1].Value.ToString().ParseTo<double>(0);
                D = D / 1000; // mm;
                s1 = string.Format("  NonCo({0})  Diameter: {1} (mm)\n", (ind + 1).ToString(), D.ToString());
                if (D > 0)
                {
                    double SG;
                    SG = gridSed1.Rows[2].Cells[ind + 1].Value.ToString().ParseTo<double>(0);
                    // A specific gravity outside 1.0–4.0, including 0 from unparsable text, is
                    // replaced by 2.65 for the computation only; the grid is not changed.
                    if (SG < 1.0 || SG > 4.0) SG = 2.65;
                    // A second division by 1000 turns mm into m, so 0.25 mm is passed to Compute
                    // as 0.00025 m.
                    D = D / 1000; // mm > m;
                    var sedStats = DataModels.Sediment.SedimentCalculator.Compute(D, SG);
                    // Critical stress is printed both as given and multiplied by 1000 for the N/m²
                    // column: 0.2 is also shown as 200.
                    s1 += "       Critical Stress:" +
                    string.Format("{0,25:F7} (m²/s²) {1,15:F7} (N/m²)\n", sedStats.CriticalShear, sedStats.CriticalShear * 1000.0);

                    s1 += "     Critical Shields:" +
                    string.Format("{0,25:F7} \n",
                        sedStats.CriticalShields);

                    s1 += "   Settling Velocity:" +
                    string.Format("{0,25:F7} (m/s)\n\n\n",
                        sedStats.SettlingVelocity);
                }
                else
                {
                    // A zero, negative or unparsable diameter produces this marker instead of
                    // computed values.
                    s1 += " *** Invalid Inputs ***";
                }

                s += s1;
            }
            // display report
            frmTextReport frm = new frmTextReport(s);
            frm.Text = "Sediment Information";
            // The report is centred on this form and shown modally with this form as owner.
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Only after a Yes answer, recomputes rows 1 to 5 of gridSed1 for every class from its
        /// diameter and specific gravity. Here the loop variable runs from 1 to the count, so it is
        /// the grid column index itself.
        /// </summary>
        private void cmdSedParams1_Click(object sender, EventArgs e)
        {
            int nTmp = 0;
            double D = 0.0;

            if (DialogService.Show("Also assign settling velocities?", "Sediment Parameters", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                nTmp = txtNSND.Text.ParseTo<int>(0);
                for (int ind = 1; ind < nTmp + 1; ind++)
                {
                    D = this.gridSed1.Rows[0].Cells[ind].Value.ToString().ParseTo<double>(0);
                    // Converts microns to metres: 250 becomes 2.5E-4 m.
                    D *= 1E-6; // micron > m;
                    if (D > 0)
                    {
                        double SG;
                        SG = gridSed1.Rows[2].Cells[ind].Value.ToString().ParseTo<double>(0);
                        // The accepted range here is 0.5–4. A value outside it becomes 2.65, and
                        // row 2 below is overwritten with that value.
                        if (SG < 0.5 || SG > 4) SG = 2.65;

                        var sedStats = DataModels.Sediment.SedimentCalculator.Compute(D, SG);

                        gridSed1.Rows[1].Cells[ind].Value = sedStats.SettlingVelocity.ToString("G5");
                        gridSed1.Rows[2].Cells[ind].Value = SG.ToString("G5");
                        // Specific volume is recomputed from the possibly replaced SG: 2.65 gives
                        // 3.77358E-07.
                        gridSed1.Rows[3].Cells[ind].Value = (1 / (SG * 1.0E6)).ToString("G6");
                        gridSed1.Rows[4].Cells[ind].Value = sedStats.CriticalShear.ToString("G5");
                        gridSed1.Rows[5].Cells[ind].Value = sedStats.CriticalShields.ToString("G4");
                    }
                }
            }
        }

        /// <summary>
        /// Checks the eight bedload text boxes in display order on tab 3, returning false at the
        /// first invalid one.
        /// </summary>
        private bool ValidateBedload()
        {
            ErrorProvider err = this.errSed;
            TabControl tab = this.tabSed;
            int tabIndex = 3;

            if (!DataValid.NumericTextValid(err, this.txtAlphaExp, "Alpha Exp is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtBetaExp, "Beta Exp is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtGamma1, "Gamma 1 is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtGamma2, "Gamma 2 is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtGamma3, "Gamma 3 is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtGamma4, "Gamma 4 is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtConstantPhi, "Constant Phi is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtMaxAVSB, "Maximum Allowable Adverse Slope for Bedload is invalid.", tab, tabIndex)) { return false; }

            return true;
        }

        /// <summary>
        /// This is currently only shown for non cohesive class.
        /// </summary>
        private void SetControls_NonCohBedload()
        {
            // With no non-cohesive classes, it returns before the scroll range or any bedload
            // control is set.
            if (m_NSND == 0) { return; }

            // The scroll bar runs from 1 to m_NSND; elsewhere its value minus 1 is the class
            // index.
            hsbNonCohesive.Minimum = 1;
            hsbNonCohesive.Maximum = m_NSND;

            if (m_NSND > 0)
            {
                txtCurrentNonCoh.Text = "1";
                // Loads the class at the scroll bar's current value into the bedload text boxes.
                UpdateText_BedLoad(true, hsbNonCohesive.Value - 1);

                DataModels.Sediment.NonCohesiveClass sedRehNonCoh = _mNonCohesiveClasses[0];
                // FaceFluxOpt, AdverseSlope and the exit flag come from bedload options shared by
                // all classes, not from a class.
                DataModels.Sediment.NonCohesiveBedLoadOptions nonCoh = this.m_model.SedimentModule.ControlData.SedOrg.NonCohesives.Bedload;

                // set BL_Exit
                if (nonCoh.FaceFluxOpt < 0 || nonCoh.FaceFluxOpt > 2) { nonCoh.FaceFluxOpt = 0; }
                // A FaceFluxOpt outside 0–2 is reset to 0 in the model just before it is used as
                // the combo index.
                this.cbxTrans.SelectedIndex = nonCoh.FaceFluxOpt;

                this.txtMaxAVSB.Text = nonCoh.AdverseSlope.ToString();

                // The exit box is checked only when BedloadOption is exactly 1.
                this.chkBLExit.Checked = this.m_model.SedimentModule.ControlData.BedloadOption == 1;

                // set equilibrium concentration option
                if (sedRehNonCoh.Erosion.EquilConcOpt == (int)DataModels.Sediment.NonCohEquilibriumOption.PorcEqualToAvailibility)
                {
                    // The chain maps class 0's EquilConcOpt onto optEq1 to optEq5.
                    this.optEq1.Checked = true;
                }
                else if (sedRehNonCoh.Erosion.EquilConcOpt == (int)DataModels.Sediment.NonCohEquilibriumOption.PorcConcBasedOnBottomStress)
                {
                    this.optEq2.Checked = true;
                }
                else if (sedRehNonCoh.Erosion.EquilConcOpt == (int)DataModels.Sediment.NonCohEquilibriumOption.GarciaAndParker)
                {
                    this.optEq3.Checked = true;
                }
                else if (sedRehNonCoh.Erosion.EquilConcOpt == (int)DataModels.Sediment.NonCohEquilibriumOption.Wiberg)
                {
                    this.optEq4.Checked = true;
                }
                else if (sedRehNonCoh.Erosion.EquilConcOpt == (int)DataModels.Sediment.NonCohEquilibriumOption.cg4)
                {
                    this.optEq5.Checked = true;
                }
                else
                {
                    // Any value matching none of the five named options checks optEq0.
                    this.optEq0.Checked = true;
                }
            }


        }

        /// <summary>
        /// Fills the bedload boxes and the phi combo from the given values, then stores them into
        /// the class shown by the scroll bar. An empty s1 leaves the constant phi box unchanged.
        /// </summary>
        private void SetText_BedLoad(string s1, string s2, string s3, string s4, string s5, string s6, string s7, int phiIdx)
        {
            txtAlphaExp.Text = s2;
            txtBetaExp.Text = s3;
            txtGamma1.Text = s4;
            txtGamma2.Text = s5;
            txtGamma3.Text = s6;
            txtGamma4.Text = s7;
            if (s1 != "") { txtConstantPhi.Text = s1; }
            cbxPhi.SelectedIndex = phiIdx;
            UpdateText_BedLoad(false, hsbNonCohesive.Value - 1);
        }

        /// <summary>
        /// Moves bedload values in one of two directions for class idx (zero-based). When isSetText
        /// is true, class values go into the boxes. When it is false, box text goes into the class,
        /// and unparsable text becomes 0. updateAll only limits the Gamma warning.
        /// </summary>
        private void UpdateText_BedLoad(bool isSetText = true, int idx = 0, bool updateAll = false)
        {
            if (m_NSND == 0) { return; }

            // idx must be a valid index of _mNonCohesiveClasses.
            DataModels.Sediment.NonCohesiveClass sedRehNonCoh = _mNonCohesiveClasses[idx];

            if (isSetText)
            {
                this.txtAlphaExp.Text = sedRehNonCoh.Bedload.SbdldA.ToString();
                this.txtBetaExp.Text = sedRehNonCoh.Bedload.SbdldB.ToString();
                this.txtGamma1.Text = sedRehNonCoh.Bedload.SbdldG1.ToString();
                this.txtGamma2.Text = sedRehNonCoh.Bedload.SbdldG2.ToString();
                this.txtGamma3.Text = sedRehNonCoh.Bedload.SbdldG3.ToString();
                this.txtGamma4.Text = sedRehNonCoh.Bedload.SbdldG4.ToString();
                this.txtConstantPhi.Text = sedRehNonCoh.Bedload.Phi.ToString();
                // PhiOption must be a valid index of cbxPhi's items or -1, or the combo rejects
                // it.
                this.cbxPhi.SelectedIndex = sedRehNonCoh.Bedload.PhiOption;
            }
            else
            {
                sedRehNonCoh.Bedload.SbdldA = StringExtensions.ParseTo<double>(this.txtAlphaExp.Text, 0);
                sedRehNonCoh.Bedload.SbdldB = StringExtensions.ParseTo<double>(this.txtBetaExp.Text, 0);
                sedRehNonCoh.Bedload.SbdldG1 = StringExtensions.ParseTo<double>(this.txtGamma1.Text, 0);
                sedRehNonCoh.Bedload.SbdldG2 = StringExtensions.ParseTo<double>(this.txtGamma2.Text, 0);
                sedRehNonCoh.Bedload.SbdldG3 = StringExtensions.ParseTo<double>(this.txtGamma3.Text, 0);
                sedRehNonCoh.Bedload.SbdldG4 = StringExtensions.ParseTo<double>(this.txtGamma4.Text, 0);
                sedRehNonCoh.Bedload.Phi = StringExtensions.ParseTo<double>(this.txtConstantPhi.Text, 0);
                sedRehNonCoh.Bedload.PhiOption = this.cbxPhi.SelectedIndex;

                // If either Gamma2 or Gamma4 exceeds 1, both are set to 1: Gamma2 1.5 and Gamma4
                // 0.8 become 1 and 1.
                if (sedRehNonCoh.Bedload.SbdldG2 > 1 || sedRehNonCoh.Bedload.SbdldG4 > 1)
                {
                    // The warning and the reset of the boxes happen for a single-class update, or
                    // for class 0 only in an update-all pass.
                    if (!updateAll || (updateAll && idx == 0))
                    {
                        DialogService.Show("Bed load Gamma2 and Gamma4 must be <= 1!");
                        this.txtGamma2.Text = "1";
                        this.txtGamma4.Text = "1";
                    }
                    sedRehNonCoh.Bedload.SbdldG2 = 1;
                    sedRehNonCoh.Bedload.SbdldG4 = 1;
                }
            }
        }

        /// <summary>
        /// Writes the values shown in the boxes into every non-cohesive class. If Gamma2 or Gamma4
        /// exceeds 1, class 0 triggers the single warning and resets the boxes to 1, so later
        /// classes then read 1.
        /// </summary>
        private void cmdBL_Init1_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.m_NSND; i++)
                UpdateText_BedLoad(false, i, true);
            DialogService.Show("Set all non-cohesive bedload settings to the current class.");
        }

        private void hsbNonCohesive_ValueChanged(object sender, EventArgs e)
        {
            // The scroll bar is disabled while values are swapped, then enabled again below.
            this.hsbNonCohesive.Enabled = false;
            txtCurrentNonCoh.Text = this.hsbNonCohesive.Value.ToString();
            // Edits in the boxes are saved to the previously shown class before the new class is
            // loaded; loading first would overwrite them. A value of -1 means no class has been
            // shown yet, so nothing is saved.
            if (hsbNonCohesivePrevIdx != -1)
                UpdateText_BedLoad(false, hsbNonCohesivePrevIdx);
            UpdateText_BedLoad(true, hsbNonCohesive.Value - 1);
            this.hsbNonCohesive.Enabled = true;
            hsbNonCohesivePrevIdx = hsbNonCohesive.Value - 1;
        }

        /// <summary>
        /// Checks the five morphology and consolidation boxes on tab 4, stopping at the first
        /// invalid one.
        /// </summary>
        private bool ValidateMorph()
        {
            ErrorProvider err = this.errSed;
            TabControl tab = this.tabSed;
            int tabIndex = 4;

            if (!DataValid.NumericTextValid(err, this.txtMaxLayerThickness, "Max. Layer Thickness is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtBedPorc, "Deposition/Constant Porosity is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtDepVR, "Void Ratio of Depositing Cohesives is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtCC, "Consolidation Constant is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtMinVR, "Minimum Void Ratio is invalid.", tab, tabIndex)) { return false; }

            return true;
        }

        private void SetControls_MorphConsol()
        {

            DataModels.Sediment.Sediments sedRehData = m_model.SedimentModule.ControlData;
            DataModels.Sediment.SedOrg sedOrg = sedRehData.SedOrg;

            this.cbxMorphology.Checked = sedRehData.Morphology > 0;

            // Max layer thickness is filled only when at least one class list is non-null and
            // non-empty; otherwise the box keeps its text. The && pairs bind before ||.
            if (this._mCohesiveClasses != null && this._mCohesiveClasses.Count > 0 ||
                this._mNonCohesiveClasses != null && this._mNonCohesiveClasses.Count > 0)
            {
                this.txtMaxLayerThickness.Text = sedRehData.SedOrg.BedConsolidation.HBedMax.ToString();
            }


            this.txtBedPorc.Text = sedRehData.BedPorosity.ToString();

            // set depositing void ratio
            double porc = sedOrg.BedConsolidation.VoidRatio / (1 + sedOrg.BedConsolidation.VoidRatio);
            // The box shows VoidRatio / (1 + VoidRatio): a void ratio of 1.0 displays 0.5, and 3.0
            // displays 0.75.
            this.txtDepVR.Text = porc.ToString("g5");

            // set bed mechanics
            if (sedOrg.BedConsolidation.IBMech == 0)
            {
                // IBMech 0 selects the first bed-mechanics option; any other value selects the
                // second.
                rdbBedMechanics0.Checked = true;
                rdbBedMechanics1.Checked = false;
            }
            else
            {
                rdbBedMechanics0.Checked = false;
                rdbBedMechanics1.Checked = true;
            }

            // consolidation constant
            this.txtCC.Text = sedOrg.BedConsolidation.SedVrdt.ToString();

            // minimum void ratio
            porc = sedOrg.BedConsolidation.MinimumVoidRatio / (1 + sedOrg.BedConsolidation.MinimumVoidRatio);
            // The same conversion is applied to the minimum void ratio: 0.6 displays 0.375.
            this.txtMinVR.Text = porc.ToString("g5");
        }

        /// <summary>
        /// Only F1 shows the SEDVRDT help text; other keys do nothing here.
        /// </summary>
        private void txtCC_KeyDown(object sender, KeyEventArgs e)
        {
            string s = "";
            if (e.KeyCode == Keys.F1)
            {
                s += "Sediment Consolidation Term (SEDVRDT):\n\n";
                s += "If > 0  consolidate sediments at the rate of EXP(-DELT/SEDVRDT).\n";
                s += "If < 0  keep all sediments equal to initial Void Ratios.\n";
                DialogService.Show(s);
            }
        }

        /// <summary>
        /// Checks the active layer thickness and the two coefficient boxes on tab 5, stopping at
        /// the first invalid one.
        /// </summary>
        private bool ValidateBedProcess()
        {
            ErrorProvider err = this.errSed;
            TabControl tab = this.tabSed;
            int tabIndex = 5;

            if (!DataValid.NumericTextValid(err, this.txtActiveLayerThickness, "Active Layer Thickness is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtCoefficient1, "Coefficient 1 is invalid.", tab, tabIndex)) { return false; }
            if (!DataValid.NumericTextValid(err, this.txtCoefficient2, "Coefficient 2 is invalid.", tab, tabIndex)) { return false; }
            return true;
        }
    }
}
