/*
 * Sets up the sediment form's tooltips, checks the General and Cohesives tab inputs, keeps the
 * bed-shear inputs enabled or disabled to match the chosen option, and handles keys and selection
 * on the two sediment grids. Both validators stop at the first bad field and return false. Each
 * check is given the error provider, the tab control and a tab index, so the shared helpers can
 * show the error against that tab. All six bed-shear radio handlers call one routine that
 * recomputes the enabled state from the radios' current values. The grid key handlers send F2 with
 * a selection to a help routine and every other key to the shared copy, paste and delete handler.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for OrgInput.
    /// </summary>
    public partial class frmSedORGInput : frmBase
    {
        #region Methods
        /// <summary>
        /// The ToolTip here is a local instance, separate from the designer's toolTip1. Each call
        /// creates another instance and attaches every text through it.
        /// </summary>
        void SetToolTips()
        {
            var toolTip = new ToolTip();
            toolTip.SetToolTip(this.txtSedimentTimeStep, "Time interval to compute sediment-water interactions.");
            toolTip.SetToolTip(tbxTimeStart, "Julian date to begin sediment transport bed processes.");
            toolTip.SetToolTip(this.cbxWriteDebugDiag, "Enables EFDC+ to write SED / SND diagnostic files.");
            toolTip.SetToolTip(this.txtHSC, "Fully Smooth = 4, Fully Rough = 100");
            toolTip.SetToolTip(this.txtKVSCS, "Used in Determining Cohesive Grain Stress");
            toolTip.SetToolTip(this.chkVDiff0, "Apply Vertical Diffusion to the Cohesives.");
            toolTip.SetToolTip(this.chkMud, "Include Cohesive Fluid Mud Viscous Effects Using Function CSEDVIS(SEDT)");
            toolTip.SetToolTip(this.txtSettingFlag, "0 - Simple, 1 - Hindered");
            toolTip.SetToolTip(this.cbxAVD, "Apply Vertical Diffusion to the Non - Cohesives.");
            toolTip.SetToolTip(this.optEq4, "EQ Concentration computed from Sedflume without Critical Shear Stress");
            toolTip.SetToolTip(this.optEq5, "EQ Concentration computed from Sedflume Data with Critical Shear Stress");
            toolTip.SetToolTip(this.hsbNonCohesive, "Use to select the current non - cohesive class");
            toolTip.SetToolTip(this.txtAlphaExp, "Exponent for (G1* Shields - G2* Shields_Crit) Term");
            toolTip.SetToolTip(this.txtBetaExp, "Exponent for (G1* SQRT(Shields) - G2* SQRT(Shields_Crit)) Term");
            toolTip.SetToolTip(this.txtGamma1, "Current Shields Factor(Gamma1* Shields-Gamma2* Shields_Critical)");
            toolTip.SetToolTip(this.txtGamma2, "Critical Shields Factor(Gamma1* Shields-Gamma2* Shields_Critical)");
            toolTip.SetToolTip(this.txtGamma3, "sqrt(Shields) Factor:  (Gamma3* SQRT(Shields)-Gamma4* SQRT(Shields_Critical))");
            toolTip.SetToolTip(this.txtGamma4, "sqrt(Critical Shields) Factor:  (Gamma3* SQRT(Shields)-Gamma4* SQRT(Shields_Critical))");
            toolTip.SetToolTip(this.txtMaxAVSB, "If BLBSNT>0 it will prevent bedload movement if cell to cell slope is > BLBSNT");
            toolTip.SetToolTip(this.cmdBL_Init0, "Set bedload transport constants based on standard literature values.");
            toolTip.SetToolTip(this.cmdBL_Init1, "Set all bedload settings for current class to all non-cohesive classes.");
            toolTip.SetToolTip(this.cbxMorphology, "Check to turn on hydrodynamic feedback due to bed elevation changes.");
            toolTip.SetToolTip(this.txtCC, "Hit F2 for more Details");
            toolTip.SetToolTip(this.txtMinVR, "Only used if IBMECH > 0");
            toolTip.SetToolTip(this.txtActiveLayerThickness, "Maximum allowable water depth to allow ''lost'' due to 'NEG DEPTH' morphological change.");
            toolTip.SetToolTip(this.txtCoefficient1, "Maximum allowable water depth to allow ''lost'' due to 'NEG DEPTH' morphological change.");
            toolTip.SetToolTip(this.txtCoefficient2, "Maximum allowable water depth to allow ''lost'' due to 'NEG DEPTH' morphological change.");
            toolTip.SetToolTip(this.optIC0, "Concentrations and masses specified in Sediments");
            toolTip.SetToolTip(this.optIC2, "Requires SEDB.INP and SNDB.INP");
            toolTip.SetToolTip(this.optIC1, "Requires SEDW.INP and SNDW.INP");
            toolTip.SetToolTip(this.optIC3, "Requires both SEDB.INP / SEDW.INP and SNDB.INP / SNDW.INP.");
            toolTip.SetToolTip(this.rbSMF, "Required BEDLAY.INP as additional IC file");
        }
        /// <summary>
        /// Validate General Tab.
        /// </summary>
        private bool ValidateGeneral()
        {
            // The first three fields are reported with tab index -1. The remaining fields belong
            // to tab 0.
            int errortab = -1;

            // Checks run in turn, and the method returns false at the first failure. Only one
            // error is flagged at a time, and later fields stay unchecked until that one passes.
            // The bounds passed are the whole float range.
            if (!DataValid.NumericTextValid(errSed, txtKB, "# of Bank/Channel Pairs is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            if (!DataValid.NumericTextValid(errSed, txtNSED, "# Cohesives is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            if (!DataValid.NumericTextValid(errSed, txtNSND, "# Non-Cohesives is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);

            errortab = 0;
            if (!DataValid.NumericTextValid(errSed, txtPairs, "# of Bank/Channel Pairs is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            if (!DataValid.NumericTextValid(errSed, txtNoTS, "# of Time Series is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            // The timestep gets the same numeric check as the other fields; this method adds no
            // sign or range rule of its own for it.
            if (!DataValid.NumericTextValid(errSed, txtSedimentTimeStep, "Sediment Timestep is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            if (!DataValid.NumericTextValid(errSed, txtHSC, "Hydrodynamic Smoothness Coefficient is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            if (!DataValid.NumericTextValid(errSed, txtKVSCS, "Kinematic Viscosity for Splitting Cohesive Stress is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);

            return (true);
        }

        /// <summary>
        /// The state is recomputed from all six radios' current values each time. The result is the
        /// same whichever handler called it, and whether the call came from a radio being checked
        /// or unchecked. Example: with option 4 checked, chkISBSDFUF is disabled while the
        /// roughness, D50 and viscosity inputs stay enabled.
        /// </summary>
        private void BedShear_CheckedChange()
        {
            // The ISBSDFUF option is offered only for bed-shear options 0–3.
            chkISBSDFUF.Enabled = optBedShear0.Checked || optBedShear1.Checked ||
                                  optBedShear2.Checked || optBedShear3.Checked;

            // Bed-shear option 0 disables the roughness, grain diameter and viscosity inputs.
            // Options 1–5 enable them.
            bool enaled = !optBedShear0.Checked;
            txtHSC.Enabled = enaled;
            txtHSC.Enabled = enaled;
            cmbD50.Enabled = enaled;
            txtKVSCS.Enabled = enaled;
        }

        /// <summary>
        /// In a radio group, both the button losing the check and the button gaining it raise
        /// CheckedChanged. Switching options therefore runs BedShear_CheckedChange twice, and the
        /// second run sees the final state.
        /// </summary>
        private void optBedShear0_CheckedChanged(object sender, EventArgs e)
        {
            BedShear_CheckedChange();
        }
        private void optBedShear1_CheckedChanged(object sender, EventArgs e)
        {
            BedShear_CheckedChange();
        }
        private void optBedShear2_CheckedChanged(object sender, EventArgs e)
        {
            BedShear_CheckedChange();
        }
        private void optBedShear3_CheckedChanged(object sender, EventArgs e)
        {
            BedShear_CheckedChange();
        }
        private void optBedShear4_CheckedChanged(object sender, EventArgs e)
        {
            BedShear_CheckedChange();
        }
        private void optBedShear5_CheckedChanged(object sender, EventArgs e)
        {
            BedShear_CheckedChange();
        }

        /// <summary>
        /// Validate Cohesives tab.
        /// </summary>
        private bool ValidateCohesive()
        {
            // Tab index 1 ties errors here to the Cohesives tab. The two range boxes are checked
            // before the grid, so a bad bound is reported first.
            int errortab = 1;
            if (!DataValid.NumericTextValid(errSed, txtMin, "Cohesives Min is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
            if (!DataValid.NumericTextValid(errSed, txtMax, "Cohesives Max is invalid.", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);

            // validate grid
            int n = Math.Min(m_NSED, m_NSED);
            // Only the first 15 parameter rows are checked.
            for (int i = 0; i < 15; i++)
            {
                // Each row is scanned across every class column before the next row, and the first
                // bad cell returns false. With m_NSED of 0 or less, the inner loop never runs and
                // only the two text boxes are checked. gridSed0 needs at least 15 rows for Rows[i]
                // to be in range.
                for (int j = 0; j < n; j++)
                {
                    // Data columns start at 1 because column 0 holds the parameter label.
                    if (!DataValid.CellValid(gridSed0.Rows[i].Cells[j + 1], "Invalid numeric", tabSed, errortab, float.MinValue, float.MaxValue)) return (false);
                }
            }
            return (true);
        }

        /// <summary>
        /// The SelectedCells.Count test matters because gridSed0_F2 reads SelectedCells[0]. With
        /// nothing selected, F2 falls through to the shared handler instead.
        /// </summary>
        private void gridSed0_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 shows help for the selected row. Other keys go to the shared copy, paste and
            // delete handler.
            if (e.KeyCode == Keys.F2 && gridSed0.SelectedCells.Count > 0)
            { gridSed0_F2(); return; };
            //copy paste delete selected cells' value
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSed0);
        }

        /// <summary>
        /// Grid F2 Code.
        /// </summary>
        void gridSed0_F2()
        {
            string msg = "";
            // Help is chosen by the row of the first selected cell. Rows with no case show no
            // message.
            switch (gridSed0.SelectedCells[0].RowIndex)
            {
                // Case labels are zero-based row indices of gridSed0, so case 5 is the sixth
                // parameter row. Of the 15 rows ValidateCohesive checks, rows 0–4, 10, 12 and 14
                // have no help text.
                case 5:
                    msg += "Boundary stress (TAUD) below which Deposition can occur\n\n";
                    msg += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    msg += "                   normalizing shear stress by water density,\n\n";
                    // The next line follows from 1 dyne/cm² being 0.1 N/m²: 0.1 / 1000 = 0.0001
                    // m²/s².
                    msg += "                   (1 N/m²) / (1000 kg/m³) = 0.001 m²/s²\n";
                    msg += "                   (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n\n";
                    msg += "  Used to compute the probility of deposition as\n";
                    // Example: TAUD = 0.01 and TAU = 0.004 give PROBDEP = (0.01 − 0.004) / 0.01 =
                    // 0.6.
                    msg += "     PROBDEP = (TAUD-TAU)/TAUD\n";
                    break;

                case 6:
                    msg += "Boundary stress (TAUR) above which surface Erosion occurs (m/s)²\n\n";
                    msg += "  Units:  (m/s)²,  This is computed from shear stess by\n";
                    msg += "                   normalizing shear stress by water density,\n\n";
                    msg += "                   (1 N/m²) / (1000 kg/m³) = 0.001 m²/s²\n";
                    msg += "                   (1 dyne/cm²) / (1000 kg/m³) = 0.0001 m²/s²\n";
                    break;

                case 7:
                    msg += "Reference Surface Erosion Rate (WRSP0) in the Formula\n";
                    // Example: WRSP0 = 0.002, TAU = 0.03, TAUR = 0.01 and TEXP = 2 give 0.002 × 2²
                    // = 0.008.
                    msg += "  WRSP = WRSP0 * ((TAU-TAUR)/TAUR)**TEXP\n";
                    break;

                case 8:
                    msg += "Erosion Exponent (TEXP) in the Formula\n";
                    msg += "  WRSP = WRSP0 * ((TAU-TAUR)/TAUR)**TEXP\n";
                    break;

                case 9:
                    msg += " 0  Use resuspension rate and critical stress based on parameters specified\n";
                    msg += ">0  Use bed properties dependent resuspension rate and critical stress given by\n";
                    msg += "      EFDC+ functions CSEDRESS, CSEDTAUS, CSEDTAUB using a Specific Method (see next)\n";
                    msg += " 1  Hwang and Mehta - Lake Okeechobee\n";
                    msg += " 2  Hamrick'S Modification of Sanford and Maa\n";
                    msg += " 3  Same As 2 except void ratio of cohesive sediment fraction is used\n";
                    msg += ">98 Site Specific.  User MUST change EFDC+ source code in CSEDTAUS function.\n";
                    break;

                case 11:
                    // Example: a cohesive fraction of 0.5 with COSEDHID = 2 gives a factor of 0.5²
                    // = 0.25.
                    msg += "Cohesive sediment hiding factor to reduce cohesive resuspension\n";
                    msg += "  Factor = (Cohesive Fraction Of Sediment)**COSEDHID\n";
                    msg += "     Only used if also modeling non-cohesives\n";
                    break;

                case 13:
                    msg += "Probability of Deposition Approach\n";
                    msg += "   0 Krone Probability Of Deposition Using Cohesive Grain Stress\n";
                    msg += "   1 Krone Probability Of Deposition Using Total Bed Stress\n";
                    msg += "   2 Partheniades Probability Of Deposition Using Cohesive Grain Stress\n";
                    msg += "   3 Partheniades Probability Of Deposition Using Total Bed Stress\n\n";
                    msg += "      Note: If using GRAIN stress, must turn on\n";
                    msg += "            Shear Stress Separation Option\n";
                    break;
            }

            // Nothing is shown for rows without help text.
            if (msg != "") DialogService.Show(msg);
        }

        /// <summary>
        /// Clearing Selected on column 0 cells keeps the parameter labels out of any selection. F2
        /// help and the shared copy, paste and delete handler therefore see only data cells.
        /// </summary>
        private void grdSed0_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            // Only selection changes are handled here. Other state changes are ignored.
            if (e.Cell == null)  return;   //如果非选定就退出
            if (e.StateChanged != DataGridViewElementStates.Selected) return;   //如果 e.StateChanged不是已选定则退出函数
            //检查是否选中 第1列 Parameter
            if (e.Cell.ColumnIndex == 0)
                e.Cell.Selected = false;
        }

        /// <summary>
        /// This follows the same pattern as gridSed0_KeyDown for gridSed1. The count test keeps F2
        /// from acting when nothing is selected.
        /// </summary>
        private void gridSed1_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 with a selection opens help and skips the shared key handler.
            if (e.KeyCode == Keys.F2 && gridSed1.SelectedCells.Count > 0)
            {
                gridSed0_F1();

                return;
            };
            // All other keys go to the shared copy, paste and delete handler for this grid.
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSed1);
        }
        #endregion
    }
}
