/*
 * Copies the algal group editor's control values into the group object held in m_grp, checks that
 * each set of partition fractions adds up to one, and commits the edits when OK is pressed.
 * GetControls reads text boxes with float.TryParse and check boxes as 0/1 integer flags, then
 * finishes with GetVerticalMigration. The Validate methods share one shape: parse each box, mark
 * bad input through errorProvider, show the sum in a total box and report whether that sum is
 * within 1E-6 of one. btnOK_Click rejects a zero carbon-to-chlorophyll ratio, then calls
 * GetControls, stores m_grp into tmp_classes at the slot chosen by nudAlgaeIndex, and pushes the
 * phytoplankton and water quality settings on through m_wq.GetDataFrom and GetValues.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : EVRALIX.Common.frmBase
    {
        ///<summary>
        ///Copies all the data from the controls on the form to member variables in this
        ///class.
        ///</summary>
        public void GetControls()
        {
            // Returns without touching m_grp when there is no group or isLoading is set; the
            // Validate methods below skip their checks under the same flag.
            if ((m_grp == null) || isLoading)
            {
                return;
            }

            // Scratch value used only by the three growth fields further down that must keep their
            // previous value when the text does not parse.
            float rtmp;
            m_grp.Name = txtName.Text;
            // The typed name goes through Utilities.SanitizeFileName with '_' as the replacement
            // character, so m_grp.Name can differ from what txtName shows.
            m_grp.Name = Utilities.SanitizeFileName(m_grp.Name, '_');
            // Check boxes are stored as integer flags, 1 when checked and 0 otherwise, not as
            // bools.
            m_grp.mobility_flag = (chkMobility.Checked == true) ? 1 : 0;
            m_grp.salinity_toxicity_flag = (chkSalTox.Checked == true) ? 1 : 0;
            m_grp.winter_bloom_flag = (chkWinter.Checked == true) ? 1 : 0;
            m_grp.silica_active_flag = (chksilica_active.Checked == true) ? 1 : 0;
            // The if has no braces, so its body is only the IWQSI assignment; checking silica sets
            // tmp_wq.IWQSI to 1, but unchecking it leaves IWQSI as it was rather than setting it
            // to 0.
            if (m_grp.silica_active_flag == 1)

                tmp_wq.IWQSI = 1;

            // float.TryParse writes straight into the field through out, and on a failed parse it
            // assigns 0, so an empty or non-numeric box overwrites the stored value with 0 instead
            // of keeping it.
            float.TryParse(txtANCZ.Text, out m_grp.stoichiometry.nitrogen_to_carbon_ratio);
            float.TryParse(txtAPCM.Text, out m_grp.stoichiometry.factor_to_modify_C_to_P_ratio);
            float.TryParse(txtASCZ.Text, out m_grp.stoichiometry.silica_to_carbon_ratio);
            float.TryParse(txtAOCR.Text, out m_grp.O2_to_C_ratio);
            float.TryParse(txtAONT.Text, out m_grp.O2_to_N_ratio);

            // Same direct out pattern: clearing txtBmax, for example, sets growth.maximum_biomass
            // to 0.
            float.TryParse(txtBmax.Text, out m_grp.growth.maximum_biomass);
            float.TryParse(txtBmin.Text, out m_grp.growth.minimum_biomass);
            float.TryParse(txtPlantDensity.Text, out m_grp.growth.plant_density_half_saturation_factor);
            float.TryParse(txtBase.Text, out m_grp.base_depth);
            float.TryParse(txtHeight.Text, out m_grp.maximum_length);

            // Hydro feedback and laminar flow are integer flags like the ones above; the drag,
            // stem and blocking values below are read whether or not the feedback flag is checked.
            m_grp.use_hydro_feedback = (chkHydroFeedback.Checked == true) ? 1 : 0;
            m_grp.laminar_flow_option = (chklaminarflow.Checked == true) ? 1 : 0;
            float.TryParse(txtDragCoeff.Text, out m_grp.hydro_feedback.dragcoefficient);
            float.TryParse(txtShading.Text, out m_grp.light_extinction_due_to_shading);
            float.TryParse(txtStemDiameter.Text, out m_grp.hydro_feedback.stemdiameter);
            float.TryParse(txtStemDensity.Text, out m_grp.hydro_feedback.stemdensity);
            float.TryParse(txtblocking_factor.Text, out m_grp.hydro_feedback.blocking_factor);
            float.TryParse(txtThreshold.Text, out m_grp.layerthreshold);

            // Velocity limitation parameters are all read regardless of which option cboVel_Limit
            // holds; the chosen option is stored separately near the end.
            float.TryParse(txtVelocity_Half_Sat.Text, out m_grp.vel_lim.half_saturation_velocity);
            float.TryParse(txtVelocity_Min.Text, out m_grp.vel_lim.mininum_velocity);
            float.TryParse(txt_A.Text, out m_grp.vel_lim.lf_param_a);
            float.TryParse(txt_B.Text, out m_grp.vel_lim.lf_param_b);
            float.TryParse(txt_C.Text, out m_grp.vel_lim.lf_param_c);
            float.TryParse(txt_D.Text, out m_grp.vel_lim.lf_param_d);
            float.TryParse(txt_E.Text, out m_grp.vel_lim.lf_param_e);

            float.TryParse(txtCChlaR.Text, out m_grp.carbon_to_chla_ratio);
            float.TryParse(txtgDWgC.Text, out m_grp.carbon_to_biomass_ratio);
            // Unlike the fields around it, these three go through rtmp, so a failed parse keeps
            // the old value: a blank txtGrowthRate leaves max_growth_rate unchanged, while a blank
            // txtBmax sets maximum_biomass to 0.
            if (float.TryParse(txtGrowthRate.Text, out rtmp))
            {
                m_grp.growth.max_growth_rate = rtmp;
            }
            if (float.TryParse(txtOptimalDepth.Text, out rtmp))
            {
                m_grp.growth.optimal_depth = rtmp;
            }
            if (float.TryParse(txtGrowthO22_2_C.Text, out rtmp))
            {
                m_grp.growth.photosynthesis_O2_to_C_ratio = rtmp;
            }

            float.TryParse(txtNHalfSat.Text, out m_grp.growth.nitrogen_half_saturation);
            float.TryParse(txtPHalfSat.Text, out m_grp.growth.phosphorus_half_saturation);
            float.TryParse(txtCTZ.Text, out m_grp.growth.silica_half_saturation);
            float.TryParse(txtKHCZ.Text, out m_grp.growth.halved_microsystis_growth_salinity);
            float.TryParse(txtTMZG1.Text, out m_grp.growth.optimal_growth.lower_temperature);
            float.TryParse(txtTMZG2.Text, out m_grp.growth.optimal_growth.upper_temperature);
            float.TryParse(txtKTGZ1.Text, out m_grp.growth.optimal_growth.lower_coefficient);
            float.TryParse(txtKTGZ2.Text, out m_grp.growth.optimal_growth.upper_coefficient);

            // Metabolism scalars use the plain out pattern again, so invalid text stores 0.
            float.TryParse(txtTRZB.Text, out m_grp.metabolism.reference_rate);
            float.TryParse(txtKTB.Text, out m_grp.metabolism.half_sat_DOC_excretion);
            float.TryParse(txtBMRZ.Text, out m_grp.metabolism.respiration_O2_to_C_ratio);
            float.TryParse(txtRTBM.Text, out m_grp.metabolism.reference_temperature);
            float.TryParse(txtETOM.Text, out m_grp.metabolism.effect_of_temperature);

            // Predation fractions read here are the same boxes that ValidatePredationC, N, P and S
            // sum; GetControls stores them whether or not they add up to one.
            float.TryParse(txtTRZP.Text, out m_grp.predation.predation_rate);
            float.TryParse(txtFCLP.Text, out m_grp.predation.fraction_of_carbon.LPOC);
            float.TryParse(txtFCRP.Text, out m_grp.predation.fraction_of_carbon.RPOC);
            float.TryParse(txtFCDP.Text, out m_grp.predation.fraction_of_carbon.DOC);

            float.TryParse(txtFNLP.Text, out m_grp.predation.fraction_of_nitrogen.LPON);
            float.TryParse(txtFNRP.Text, out m_grp.predation.fraction_of_nitrogen.RPON);
            float.TryParse(txtFNDP.Text, out m_grp.predation.fraction_of_nitrogen.DON);
            float.TryParse(txtFNIP.Text, out m_grp.predation.fraction_of_nitrogen.NH4);


            float.TryParse(txtFPLP.Text, out m_grp.predation.fraction_of_phosphorus.LPOP);
            float.TryParse(txtFPRP.Text, out m_grp.predation.fraction_of_phosphorus.RPOP);
            float.TryParse(txtFPDP.Text, out m_grp.predation.fraction_of_phosphorus.DOP);
            float.TryParse(txtFPIP.Text, out m_grp.predation.fraction_of_phosphorus.PO4);


            float.TryParse(txtFSPP.Text, out m_grp.predation.fraction_of_silica.SU);
            float.TryParse(txtFSAP.Text, out m_grp.predation.fraction_of_silica.SA);

            float.TryParse(txtTMZP1.Text, out m_grp.predation.optimal_predation.lower_temperature);
            float.TryParse(txtTMZP2.Text, out m_grp.predation.optimal_predation.upper_temperature);
            float.TryParse(txtKTZP1.Text, out m_grp.predation.optimal_predation.lower_coefficient);
            float.TryParse(txtKTZP2.Text, out m_grp.predation.optimal_predation.upper_coefficient);

            // Metabolism fractions use the same box-per-field scheme with an R suffix in place of
            // the P used for predation.
            float.TryParse(txtFCDR.Text, out m_grp.metabolism.fraction_of_carbon.DOC);
            float.TryParse(txtFNLR.Text, out m_grp.metabolism.fraction_of_nitrogen.LPON);
            float.TryParse(txtFNRR.Text, out m_grp.metabolism.fraction_of_nitrogen.RPON);
            float.TryParse(txtFNDR.Text, out m_grp.metabolism.fraction_of_nitrogen.DON);
            float.TryParse(txtFNIR.Text, out m_grp.metabolism.fraction_of_nitrogen.NH4);
            float.TryParse(txtFPLR.Text, out m_grp.metabolism.fraction_of_phosphorus.LPOP);
            float.TryParse(txtFPRR.Text, out m_grp.metabolism.fraction_of_phosphorus.RPOP);
            float.TryParse(txtFPDR.Text, out m_grp.metabolism.fraction_of_phosphorus.DOP);
            float.TryParse(txtFPIR.Text, out m_grp.metabolism.fraction_of_phosphorus.PO4);

            float.TryParse(txtFSPR.Text, out m_grp.metabolism.fraction_of_silica.SU);
            float.TryParse(txtFSAR.Text, out m_grp.metabolism.fraction_of_silica.SA);



            // Each PON, POP and POC array is written at indices 0 to 2, so each must have at least
            // three elements; these are the boxes ValidateSDN, ValidateSDP and ValidateSDC sum.
            float.TryParse(txtSDPON1.Text, out m_grp.death.fraction_to_sediment_diagenesis.PON[0]);
            float.TryParse(txtSDPON2.Text, out m_grp.death.fraction_to_sediment_diagenesis.PON[1]);
            float.TryParse(txtSDPON3.Text, out m_grp.death.fraction_to_sediment_diagenesis.PON[2]);

            float.TryParse(txtSDPOP1.Text, out m_grp.death.fraction_to_sediment_diagenesis.POP[0]);
            float.TryParse(txtSDPOP2.Text, out m_grp.death.fraction_to_sediment_diagenesis.POP[1]);
            float.TryParse(txtSDPOP3.Text, out m_grp.death.fraction_to_sediment_diagenesis.POP[2]);

            float.TryParse(txtSDPOC1.Text, out m_grp.death.fraction_to_sediment_diagenesis.POC[0]);
            float.TryParse(txtSDPOC2.Text, out m_grp.death.fraction_to_sediment_diagenesis.POC[1]);
            float.TryParse(txtSDPOC3.Text, out m_grp.death.fraction_to_sediment_diagenesis.POC[2]);

            // SelectedIndex is stored as-is, so with no item selected the option becomes -1 under
            // WinForms rules.
            m_grp.growth_velocity_limitation_option = cboVel_Limit.SelectedIndex;

            // Vertical migration settings are read last, only after the null and isLoading guard
            // at the top has passed.
            GetVerticalMigration();
        }

        /// <summary>
        /// Sums the three PON sediment diagenesis fractions and reports whether they total one. A
        /// blank box counts as 0 and is not marked; a non-numeric box is marked and focused and
        /// also counts as 0, because TryParse sets N to 0 on failure. Example: 0.5, 0.25 and 0.25
        /// give 1 and return true; 0.5, 0.25 and blank give 0.75, which is shown in txtSDPON and
        /// returns false.
        /// </summary>
        private bool ValidateSDN()
        {
            if (isLoading)
            {
                // Reporting success while loading keeps the sum check from failing when the boxes
                // are not yet filled.
                return true;
            }

            // The zero starting values are what blank boxes contribute, since TryParse is not
            // called for them.
            float N1 = 0;
            float N2 = 0;
            float N3 = 0;

            // The && short-circuits, so TryParse runs only on non-blank text; whitespace-only text
            // counts as blank and clears any earlier error.
            if (txtSDPON1.Text.Trim() != "" && !float.TryParse(txtSDPON1.Text, out N1))
            {
                errorProvider.SetError(txtSDPON1, "Value is invalid.");
                // When several boxes are invalid, each Focus call moves focus again, so the last
                // invalid box ends up focused.
                txtSDPON1.Focus();
            }
            else
            {
                // An empty message removes the error icon left by an earlier invalid entry in this
                // box.
                errorProvider.SetError(txtSDPON1, "");
            }

            if (txtSDPON2.Text.Trim() != "" && !float.TryParse(txtSDPON2.Text, out N2))
            {
                errorProvider.SetError(txtSDPON2, "Value is invalid.");
                txtSDPON2.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPON2, "");
            }

            if (txtSDPON3.Text.Trim() != "" && !float.TryParse(txtSDPON3.Text, out N3))
            {
                errorProvider.SetError(txtSDPON3, "Value is invalid.");
                txtSDPON3.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPON3, "");
            }

            // The running total is shown even when the check fails, so the user can see how far
            // from one the fractions are.
            txtSDPON.Text = string.Format("{0}", N1 + N2 + N3);

            // A tolerance of 1E-6 is used instead of equality because a float sum of fractions can
            // land just off one.
            return Utilities.IsClose(1.0, N1 + N2 + N3, 1E-6);
        }

        /// <summary>
        /// Same check as ValidateSDN for the three POP fractions, with the total shown in txtSDPOP.
        /// </summary>
        private bool ValidateSDP()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;
            float N3 = 0;

            if (txtSDPOP1.Text.Trim() != "" && !float.TryParse(txtSDPOP1.Text, out N1))
            {
                errorProvider.SetError(txtSDPOP1, "Value is invalid.");
                txtSDPOP1.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOP1, "");
            }

            if (txtSDPOP2.Text.Trim() != "" && !float.TryParse(txtSDPOP2.Text, out N2))
            {
                errorProvider.SetError(txtSDPOP2, "Value is invalid.");
                txtSDPOP2.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOP2, "");
            }

            if (txtSDPOP3.Text.Trim() != "" && !float.TryParse(txtSDPOP3.Text, out N3))
            {
                errorProvider.SetError(txtSDPOP3, "Value is invalid.");
                txtSDPOP3.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOP3, "");
            }

            txtSDPOP.Text = string.Format("{0}", N1 + N2 + N3);

            return Utilities.IsClose(1, N1 + N2 + N3, 1E-6);
        }

        /// <summary>
        /// Same check for the three POC fractions, with the total shown in txtSDPOC.
        /// </summary>
        private bool ValidateSDC()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;
            float N3 = 0;

            if (txtSDPOC1.Text.Trim() != "" && !float.TryParse(txtSDPOC1.Text, out N1))
            {
                errorProvider.SetError(txtSDPOC1, "Value is invalid.");
                txtSDPOC1.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOC1, "");
            }

            if (txtSDPOC2.Text.Trim() != "" && !float.TryParse(txtSDPOC2.Text, out N2))
            {
                errorProvider.SetError(txtSDPOC2, "Value is invalid.");
                txtSDPOC2.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOC2, "");
            }

            if (txtSDPOC3.Text.Trim() != "" && !float.TryParse(txtSDPOC3.Text, out N3))
            {
                errorProvider.SetError(txtSDPOC3, "Value is invalid.");
                txtSDPOC3.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOC3, "");
            }

            txtSDPOC.Text = string.Format("{0}", N1 + N2 + N3);

            return Utilities.IsClose(1D, N1 + N2 + N3, 1E-6);
        }

        /// <summary>
        /// Checks that the LPOC, RPOC and DOC predation fractions sum to one, showing the sum in
        /// txtPTotalCarbon.
        /// </summary>
        private bool ValidatePredationC()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;
            float N3 = 0;

            if (txtFCLP.Text.Trim() != "" && !float.TryParse(txtFCLP.Text, out N1))
            {
                errorProvider.SetError(txtFCLP, "Value is invalid.");
                txtFCLP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFCLP, "");
            }

            if (txtFCRP.Text.Trim() != "" && !float.TryParse(txtFCRP.Text, out N2))
            {
                errorProvider.SetError(txtFCRP, "Value is invalid.");
                txtFCRP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFCRP, "");
            }

            if (txtFCDP.Text.Trim() != "" && !float.TryParse(txtFCDP.Text, out N3))
            {
                errorProvider.SetError(txtFCDP, "Value is invalid.");
                txtFCDP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFCDP, "");
            }

            txtPTotalCarbon.Text = string.Format("{0}", N1 + N2 + N3);

            return Utilities.IsClose(1D, N1 + N2 + N3, 1E-6);
        }

        /// <summary>
        /// Four-way version of the check for predation nitrogen, including the NH4 share; for
        /// example 0.25 in each box sums to 1 and returns true.
        /// </summary>
        private bool ValidatePredationN()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;
            float N3 = 0;
            float N4 = 0;

            if (txtFNLP.Text.Trim() != "" && !float.TryParse(txtFNLP.Text, out N1))
            {
                errorProvider.SetError(txtFNLP, "Value is invalid.");
                txtFNLP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFNLP, "");
            }

            if (txtFNRP.Text.Trim() != "" && !float.TryParse(txtFNRP.Text, out N2))
            {
                errorProvider.SetError(txtFNRP, "Value is invalid.");
                txtFNRP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFNRP, "");
            }

            if (txtFNDP.Text.Trim() != "" && !float.TryParse(txtFNDP.Text, out N3))
            {
                errorProvider.SetError(txtFNDP, "Value is invalid.");
                txtFNDP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFNDP, "");
            }

            if (txtFNIP.Text.Trim() != "" && !float.TryParse(txtFNIP.Text, out N4))
            {
                errorProvider.SetError(txtFNIP, "Value is invalid.");
                txtFNIP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFNIP, "");
            }

            txtPTotalNitrogen.Text = string.Format("{0}", N1 + N2 + N3 + N4);

            return Utilities.IsClose(1D, N1 + N2 + N3 + N4, 1E-6);
        }

        /// <summary>
        /// Four-way check for predation phosphorus, including the PO4 share, with the total shown
        /// in txtPTotalPhosphorus.
        /// </summary>
        private bool ValidatePredationP()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;
            float N3 = 0;
            float N4 = 0;

            if (txtFPLP.Text.Trim() != "" && !float.TryParse(txtFPLP.Text, out N1))
            {
                errorProvider.SetError(txtFPLP, "Value is invalid.");
                txtFPLP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFPLP, "");
            }

            if (txtFPRP.Text.Trim() != "" && !float.TryParse(txtFPRP.Text, out N2))
            {
                errorProvider.SetError(txtFPRP, "Value is invalid.");
                txtFPRP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFPRP, "");
            }

            if (txtFPDP.Text.Trim() != "" && !float.TryParse(txtFPDP.Text, out N3))
            {
                errorProvider.SetError(txtFPDP, "Value is invalid.");
                txtFPDP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFPDP, "");
            }

            if (txtFPIP.Text.Trim() != "" && !float.TryParse(txtFPIP.Text, out N4))
            {
                errorProvider.SetError(txtFPIP, "Value is invalid.");
                txtFPIP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFPIP, "");
            }

            txtPTotalPhosphorus.Text = string.Format("{0}", N1 + N2 + N3 + N4);

            return Utilities.IsClose(1D, N1 + N2 + N3 + N4, 1E-6);
        }

        /// <summary>
        /// Two-way check for the SU and SA predation silica fractions; 0.5 and blank sums to 0.5
        /// and returns false.
        /// </summary>
        private bool ValidatePredationS()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;

            if (txtFSPP.Text.Trim() != "" && !float.TryParse(txtFSPP.Text, out N1))
            {
                errorProvider.SetError(txtFSPP, "Value is invalid.");
                txtFSPP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFSPP, "");
            }

            if (txtFSAP.Text.Trim() != "" && !float.TryParse(txtFSAP.Text, out N2))
            {
                errorProvider.SetError(txtFSAP, "Value is invalid.");
                txtFSAP.Focus();
            }
            else
            {
                errorProvider.SetError(txtFSAP, "");
            }

            txtPTotalSilica.Text = string.Format("{0}", N1 + N2);

            return Utilities.IsClose(1D, N1 + N2, 1E-6);
        }

        /// <summary>
        /// Two-way check for the SU and SA metabolism silica fractions, with the total in
        /// txtBMTotalSilica.
        /// </summary>
        private bool ValidateMetabolismS()
        {
            if (isLoading)
            {
                return true;
            }

            float N1 = 0;
            float N2 = 0;

            if (txtFSPR.Text.Trim() != "" && !float.TryParse(txtFSPR.Text, out N1))
            {
                errorProvider.SetError(txtFSPR, "Value is invalid.");
                txtFSPR.Focus();
            }
            else
            {
                errorProvider.SetError(txtFSPR, "");
            }

            if (txtFSAR.Text.Trim() != "" && !float.TryParse(txtFSAR.Text, out N2))
            {
                errorProvider.SetError(txtFSAR, "Value is invalid.");
                txtFSAR.Focus();
            }
            else
            {
                errorProvider.SetError(txtFSAR, "");
            }

            txtBMTotalSilica.Text = string.Format("{0}", N1 + N2);

            return Utilities.IsClose(1D, N1 + N2, 1E-6);
        }

        /// <summary>
        /// Commits the edited group and the derived water quality settings, or keeps the dialog
        /// open when the carbon-to-chlorophyll ratio is zero.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The ratio is read straight from the box with 0f as the fallback, so the check runs
            // before GetControls copies it into m_grp.
            if (m_grp != null && Utilities.ParseFltSafe(txtCChlaR.Text, 0f, "") == 0)
            {
                DialogService.Show($"Carbon to Chlorophyll Ratio of {m_grp.Name} group should not be zero!", "Invalid value");
                txtCChlaR.Focus();
                // Setting DialogResult to None keeps the modal form open so the user can correct
                // the value.
                DialogResult = DialogResult.None;
                return;
            }

            // GetControls runs first so m_grp holds the current control values before it is stored
            // in the list.
            GetControls();

            // Ensure the edited data is updated
            if (tmp_classes != null && (int)nudAlgaeIndex.Value > 0 && (int)nudAlgaeIndex.Value <= tmp_classes.Count) {
                // nudAlgaeIndex is one-based: a value of 3 replaces tmp_classes[2], and values
                // outside 1 to Count skip the write.
                tmp_classes[(int)nudAlgaeIndex.Value - 1] = m_grp;
            }

            // tmp_classes must be non-null here, because its Count is read on the next line.
            m_phyto.Classes = tmp_classes;
            // NALGAE is kept equal to the number of classes just assigned.
            m_phyto.NALGAE = m_phyto.Classes.Count;

            // The variable count is derived from both class lists; for example, 3 algal classes
            // and 2 zooplankton classes give 19 + 3 + 2 = 24.
            tmp_wq.NWQV = 19 + m_phyto.Classes.Count + tmp_wq.Model.ZoopModule.Classes.Count;
            // m_wq is updated from tmp_wq only after NWQV, and any IWQSI change from GetControls,
            // have been set on tmp_wq.
            m_wq.GetDataFrom(tmp_wq);

            // GetValues runs after m_wq has been updated, so it sees the committed data.
            GetValues();

            // An OK result closes the modal form.
            this.DialogResult = DialogResult.OK;
        }

    }
}
