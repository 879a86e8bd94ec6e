/*
 * Copies the values shown in the algal group editor back into the group object m_grp, and checks
 * that groups of fraction boxes each add up to one. GetControls turns checkboxes into 1/0 flags
 * and parses text boxes with float.TryParse. An entry that does not parse leaves that field of
 * m_grp as it was. Sediment diagenesis fractions use ParseTo and are always assigned. Each
 * Validate method reads its text boxes without touching m_grp, marks bad entries through
 * errorProvider, shows the sum in a total box and returns whether that sum matches 1.0. While
 * isLoading is set, GetControls does nothing and every validator returns true, so controls being
 * filled are neither read back nor flagged.
 */
using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels;
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : frmBase
    {

        /// <summary>
        /// Writes the form's state into m_grp in place, field by field, so a partly filled form
        /// still updates every field whose box parses. Flags are read before the numeric fields
        /// because later branches depend on actinobacteria_flag and on group_index. The method ends
        /// by calling GetVerticalMigration and, when enabled, UpdateDP.
        /// </summary>
        public void GetControls()
        {
            // With no group loaded there is nothing to write to. During loading, the controls may
            // hold a mix of old and new values, and reading them back would overwrite m_grp with
            // that mix.
            if (m_grp == null || isLoading) return;

            // Temp and Number play the same role. Both only receive TryParse results, and on
            // failure the matching field is not assigned.
            float Temp = 0.0f;

            //Common
            m_grp.Name = txtName.Text;
            // The stored name is replaced by its SanitizeFileName form with '_' as the replacement
            // character. m_grp.Name can therefore differ from the text still shown in txtName,
            // which is not updated here.
            m_grp.Name = EVRALIX.Common.SystemHelpers.FileHelpers.SanitizeFileName(m_grp.Name, '_');
            // Flags are stored as ints. A checked box gives 1 and an unchecked box gives 0.
            m_grp.mobility_flag = chkMobility.Checked ? 1 : 0;
            m_grp.salinity_toxicity_flag = chkSalTox.Checked ? 1 : 0;
            m_grp.winter_bloom_flag = chkWinter.Checked ? 1 : 0;
            m_grp.silica_active_flag = chksilica_active.Checked ? 1 : 0;
            m_grp.actinobacteria_flag = cbxActinobacteria1.Checked ? 1 : 0;
            // Only the on state is pushed to tmp_wq. Unchecking silica for this group sets
            // silica_active_flag to 0 but leaves IWQSI at whatever value it already had.
            if (m_grp.silica_active_flag == 1)
            {
                tmp_wq.IWQSI = 1;
            }

            // Each line below assigns a field only when its box parses as a float under the
            // current culture. Text like "abc", or an empty box, keeps the previous value instead
            // of writing 0.
            float Number;
            if (float.TryParse(txtANCZ.Text, out Number)) { m_grp.stoichiometry.nitrogen_to_carbon_ratio = Number; }
            if (float.TryParse(txtAPCM.Text, out Number)) { m_grp.stoichiometry.factor_to_modify_C_to_P_ratio = Number; }
            if (float.TryParse(txtASCZ.Text, out Number)) { m_grp.stoichiometry.silica_to_carbon_ratio = Number; }
            if (float.TryParse(txtAOCR.Text, out Number)) { m_grp.O2_to_C_ratio = Number; }
            if (float.TryParse(txtAONT.Text, out Number)) { m_grp.O2_to_N_ratio = Number; }
            if (float.TryParse(txtBmax.Text, out Number)) { m_grp.growth.maximum_biomass = Number; }
            if (float.TryParse(txtBmin.Text, out Number)) { m_grp.growth.minimum_biomass = Number; }
            if (float.TryParse(txtPlantDensity.Text, out Number)) { m_grp.growth.plant_density_half_saturation_factor = Number; }
            if (float.TryParse(txtBase.Text, out Number)) { m_grp.base_depth = Number; }
            if (float.TryParse(txtHeight.Text, out Number)) { m_grp.maximum_length = Number; }
            if (float.TryParse(txtBurial.Text, out Number)) { m_grp.burial_rate = Number; }

            //Hydro Feedback
            m_grp.use_hydro_feedback = chkHydroFeedback.Checked ? 1 : 0;
            m_grp.laminar_flow_option = chklaminarflow.Checked ? 1 : 0;
            if (float.TryParse(txtDragCoeff.Text, out Number)) { m_grp.hydro_feedback.dragcoefficient = Number; }
            if (float.TryParse(txtShading.Text, out Number)) { m_grp.light_extinction_due_to_shading = Number; }
            if (float.TryParse(txtStemDiameter.Text, out Number)) { m_grp.hydro_feedback.stemdiameter = Number; }
            if (float.TryParse(txtStemDensity.Text, out Number)) { m_grp.hydro_feedback.stemdensity = Number; }
            if (float.TryParse(txtblocking_factor.Text, out Number)) { m_grp.hydro_feedback.blocking_factor = Number; }
            if (float.TryParse(txtThreshold.Text, out Number)) { m_grp.layerthreshold = Number; }
            if (float.TryParse(txtVelocity_Half_Sat.Text, out Number)) { m_grp.vel_lim.half_saturation_velocity = Number; }
            if (float.TryParse(txtVelocity_Min.Text, out Number)) { m_grp.vel_lim.mininum_velocity = Number; }
            if (float.TryParse(txt_A.Text, out Number)) { m_grp.vel_lim.lf_param_a = Number; }
            if (float.TryParse(txt_B.Text, out Number)) { m_grp.vel_lim.lf_param_b = Number; }
            if (float.TryParse(txt_C.Text, out Number)) { m_grp.vel_lim.lf_param_c = Number; }
            if (float.TryParse(txt_D.Text, out Number)) { m_grp.vel_lim.lf_param_d = Number; }
            if (float.TryParse(txt_E.Text, out Number)) { m_grp.vel_lim.lf_param_e = Number; }
            //Growth
            if (float.TryParse(txtCChlaR.Text, out Number)) { m_grp.carbon_to_chla_ratio = Number; }
            if (float.TryParse(txtgDWgC.Text, out Number)) { m_grp.carbon_to_biomass_ratio = Number; }
            // This line uses Temp rather than Number, with the same effect. A failed parse leaves
            // max_growth_rate unchanged.
            if (float.TryParse(txtGrowthRate.Text, out Temp)) { m_grp.growth.max_growth_rate = Temp; }

            // The DO and POC half-saturation boxes are read only for group_index 5 or when the
            // actinobacteria box was checked at the top of this method. For any other group these
            // boxes are ignored and the two fields keep their stored values.
            if (m_grp.group_index == 5 || m_grp.actinobacteria_flag == 1)
            {
                if (float.TryParse(txtDOHalfSat.Text, out Number)) { m_grp.growth.O2_half_saturation = Number; }
                if (float.TryParse(txtPOCHalfSat.Text, out Number)) { m_grp.growth.TPOC_half_saturation = Number; }
            }
            if (float.TryParse(txtOptimalDepth.Text, out Temp)) { m_grp.growth.optimal_depth = Temp; }
            if (float.TryParse(txtGrowthO22_2_C.Text, out Temp)) { m_grp.growth.photosynthesis_O2_to_C_ratio = Temp; }

            if (float.TryParse(txtNHalfSat.Text, out Number)) { m_grp.growth.nitrogen_half_saturation = Number; }
            // When the group is flagged as actinobacteria, nitrogen fixation is forced to 0 and
            // txtNFixRelGrowth is not read at all. The text box is only parsed when the flag is 0.
            if (m_grp.actinobacteria_flag != 0)
            {
                m_grp.growth.nitrogen_fixation_relative_growth = 0.0f;
            }
            else if (float.TryParse(txtNFixRelGrowth.Text, out Number))
            {
                m_grp.growth.nitrogen_fixation_relative_growth = Number;
            }

            if (float.TryParse(txtPHalfSat.Text, out Number)) { m_grp.growth.phosphorus_half_saturation = Number; }
            if (float.TryParse(txtCTZ.Text, out Number)) { m_grp.growth.silica_half_saturation = Number; }
            if (float.TryParse(txtKHCZ.Text, out Number)) { m_grp.growth.halved_microsystis_growth_salinity = Number; }
            if (float.TryParse(txtTMZG1.Text, out Number)) { m_grp.growth.optimal_growth.lower_temperature = Number; }
            if (float.TryParse(txtTMZG2.Text, out Number)) { m_grp.growth.optimal_growth.upper_temperature = Number; }
            if (float.TryParse(txtKTGZ1.Text, out Number)) { m_grp.growth.optimal_growth.lower_coefficient = Number; }
            if (float.TryParse(txtKTGZ2.Text, out Number)) { m_grp.growth.optimal_growth.upper_coefficient = Number; }

            //Metabolism
            if (float.TryParse(txtTRZB.Text, out Number)) { m_grp.metabolism.reference_rate = Number; }
            if (float.TryParse(txtKTB.Text, out Number)) { m_grp.metabolism.half_sat_DOC_excretion = Number; }
            if (float.TryParse(txtBMRZ.Text, out Number)) { m_grp.metabolism.respiration_O2_to_C_ratio = Number; }
            if (float.TryParse(txtRTBM.Text, out Number)) { m_grp.metabolism.reference_temperature = Number; }
            if (float.TryParse(txtETOM.Text, out Number)) { m_grp.metabolism.effect_of_temperature = Number; }

            //Predation
            if (float.TryParse(txtTRZP.Text, out Number)) { m_grp.predation.predation_rate = Number; }
            //Predation Fraction of Carbon
            if (float.TryParse(txtFCLP.Text, out Number)) { m_grp.predation.fraction_of_carbon.LPOC = Number; }
            if (float.TryParse(txtFCRP.Text, out Number)) { m_grp.predation.fraction_of_carbon.RPOC = Number; }
            // The predation fractions are stored as typed, with no check that they sum to one.
            // That check is done separately by the Validate methods below, which read the same
            // text boxes.
            if (float.TryParse(txtFCDP.Text, out Number)) { m_grp.predation.fraction_of_carbon.DOC = Number; }
            //Predation Fraction of Nitrogen
            if (float.TryParse(txtFNLP.Text, out Number)) { m_grp.predation.fraction_of_nitrogen.LPON = Number; }
            if (float.TryParse(txtFNRP.Text, out Number)) { m_grp.predation.fraction_of_nitrogen.RPON = Number; }
            if (float.TryParse(txtFNDP.Text, out Number)) { m_grp.predation.fraction_of_nitrogen.DON = Number; }
            if (float.TryParse(txtFNIP.Text, out Number)) { m_grp.predation.fraction_of_nitrogen.NH4 = Number; }
            //Predation Fraction of Phosphorus
            if (float.TryParse(txtFPLP.Text, out Number)) { m_grp.predation.fraction_of_phosphorus.LPOP = Number; }
            if (float.TryParse(txtFPRP.Text, out Number)) { m_grp.predation.fraction_of_phosphorus.RPOP = Number; }
            if (float.TryParse(txtFPDP.Text, out Number)) { m_grp.predation.fraction_of_phosphorus.DOP = Number; }
            if (float.TryParse(txtFPIP.Text, out Number)) { m_grp.predation.fraction_of_phosphorus.PO4 = Number; }
            //Predation Fraction of Silica
            if (float.TryParse(txtFSPP.Text, out Number)) { m_grp.predation.fraction_of_silica.SU = Number; }
            if (float.TryParse(txtFSAP.Text, out Number)) { m_grp.predation.fraction_of_silica.SA = Number; }
            //Predation Optimal Temperature
            if (float.TryParse(txtTMZP1.Text, out Number)) { m_grp.predation.optimal_predation.lower_temperature = Number; }
            if (float.TryParse(txtTMZP2.Text, out Number)) { m_grp.predation.optimal_predation.upper_temperature = Number; }
            if (float.TryParse(txtKTZP1.Text, out Number)) { m_grp.predation.optimal_predation.lower_coefficient = Number; }
            if (float.TryParse(txtKTZP2.Text, out Number)) { m_grp.predation.optimal_predation.upper_coefficient = Number; }

            //Metabolism Fraction of Carbon
            if (float.TryParse(txtFCDR.Text, out Number)) { m_grp.metabolism.fraction_of_carbon.DOC = Number; }
            //Metabolism Fraction of Nitrogen
            if (float.TryParse(txtFNLR.Text, out Number)) { m_grp.metabolism.fraction_of_nitrogen.LPON = Number; }
            if (float.TryParse(txtFNRR.Text, out Number)) { m_grp.metabolism.fraction_of_nitrogen.RPON = Number; }
            if (float.TryParse(txtFNDR.Text, out Number)) { m_grp.metabolism.fraction_of_nitrogen.DON = Number; }
            if (float.TryParse(txtFNIR.Text, out Number)) { m_grp.metabolism.fraction_of_nitrogen.NH4 = Number; }
            //Metabolism Fraction of Phosphorus
            if (float.TryParse(txtFPLR.Text, out Number)) { m_grp.metabolism.fraction_of_phosphorus.LPOP = Number; }
            if (float.TryParse(txtFPRR.Text, out Number)) { m_grp.metabolism.fraction_of_phosphorus.RPOP = Number; }
            if (float.TryParse(txtFPDR.Text, out Number)) { m_grp.metabolism.fraction_of_phosphorus.DOP = Number; }
            if (float.TryParse(txtFPIR.Text, out Number)) { m_grp.metabolism.fraction_of_phosphorus.PO4 = Number; }
            //Metabolism Fraction of Silica
            if (float.TryParse(txtFSPR.Text, out Number)) { m_grp.metabolism.fraction_of_silica.SU = Number; }
            if (float.TryParse(txtFSAR.Text, out Number)) { m_grp.metabolism.fraction_of_silica.SA = Number; }

            //Sediment Diagensis
            //Sediment Diagensis N
            m_grp.fraction_to_sediment_diagenesis.PON[0] = txtSDPON1.Text.ParseTo<float>();
            // ParseTo comes from EVRALIX.Common.Extensions. Unlike the TryParse lines, its result
            // is assigned unconditionally. Index 0..2 follows the order of the three boxes, which
            // ValidateSDN, ValidateSDP and ValidateSDC sum for display.
            m_grp.fraction_to_sediment_diagenesis.PON[1] = txtSDPON2.Text.ParseTo<float>();
            m_grp.fraction_to_sediment_diagenesis.PON[2] = txtSDPON3.Text.ParseTo<float>();
            //Sediment Diagensis P
            m_grp.fraction_to_sediment_diagenesis.POP[0] = txtSDPOP1.Text.ParseTo<float>();
            m_grp.fraction_to_sediment_diagenesis.POP[1] = txtSDPOP2.Text.ParseTo<float>();
            m_grp.fraction_to_sediment_diagenesis.POP[2] = txtSDPOP3.Text.ParseTo<float>();
            //Sediment Diagensis C
            m_grp.fraction_to_sediment_diagenesis.POC[0] = txtSDPOC1.Text.ParseTo<float>();
            m_grp.fraction_to_sediment_diagenesis.POC[1] = txtSDPOC2.Text.ParseTo<float>();
            m_grp.fraction_to_sediment_diagenesis.POC[2] = txtSDPOC3.Text.ParseTo<float>();

            //Vert
            m_grp.growth_velocity_limitation_option = cboVel_Limit.SelectedIndex;

            // Vertical migration settings are copied by a separate method. It runs after the
            // velocity-limitation option has been stored from cboVel_Limit, which is -1 when
            // nothing is selected.
            GetVerticalMigration();

            // The Enabled flag always mirrors the checkbox. The daughter product name is passed to
            // UpdateDP only when the box is checked, so unchecking leaves any existing daughter
            // product data in place apart from this flag.
            m_grp.DaughterProducts.Enabled = chkDaughterProduct.Checked;
            if (chkDaughterProduct.Checked)
            {
                UpdateDP(txtDaughterProductName.Text);
            }

        }

        #region Validation

        /// <summary>
        /// Parses the three PON sediment diagenesis boxes, shows their sum in txtSDPON and returns
        /// whether the sum is close to 1.0 within 0.000001. A blank box counts as 0 and has its
        /// error cleared. A non-blank box that fails to parse gets an error mark and focus and also
        /// contributes 0, because TryParse sets its out value to 0 on failure. Example: 0.65, 0.2
        /// and 0.15 give 1.0 and true, while 0.65, blank and 0.15 give 0.8 and false.
        /// </summary>
        private bool ValidateSDN()
        {
            // Returning true during loading keeps the error marks and the total box untouched
            // while the form is being filled from m_grp.
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;
            float C = 0.0f;

            if (txtSDPON1.Text.Trim() != "" && float.TryParse(txtSDPON1.Text, out A) == false) { errorProvider.SetError(txtSDPON1, "Value is invalid."); txtSDPON1.Focus(); } else { errorProvider.SetError(txtSDPON1, ""); }
            if (txtSDPON2.Text.Trim() != "" && float.TryParse(txtSDPON2.Text, out B) == false) { errorProvider.SetError(txtSDPON2, "Value is invalid."); txtSDPON2.Focus(); } else { errorProvider.SetError(txtSDPON2, ""); }
            if (txtSDPON3.Text.Trim() != "" && float.TryParse(txtSDPON3.Text, out C) == false) { errorProvider.SetError(txtSDPON3, "Value is invalid."); txtSDPON3.Focus(); } else { errorProvider.SetError(txtSDPON3, ""); }
            // The total is written even when an entry is invalid, so it then shows the sum of the
            // valid entries only. When several boxes are invalid, focus ends on the last of them
            // because each failure calls Focus in turn.
            txtSDPON.Text = string.Format("{0}", A + B + C);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B + C, 0.000001);
        }

        /// <summary>
        /// Same rules as ValidateSDN, applied to the three POP boxes, with the sum shown in
        /// txtSDPOP. Example: 0.2, 0.3 and 0.5 give 1.0 and true.
        /// </summary>
        private bool ValidateSDP()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;
            float C = 0.0f;

            if (txtSDPOP1.Text.Trim() != "" && float.TryParse(txtSDPOP1.Text, out A) == false) { errorProvider.SetError(txtSDPOP1, "Value is invalid."); txtSDPOP1.Focus(); } else { errorProvider.SetError(txtSDPOP1, ""); }
            if (txtSDPOP2.Text.Trim() != "" && float.TryParse(txtSDPOP2.Text, out B) == false) { errorProvider.SetError(txtSDPOP2, "Value is invalid."); txtSDPOP2.Focus(); } else { errorProvider.SetError(txtSDPOP2, ""); }
            if (txtSDPOP3.Text.Trim() != "" && float.TryParse(txtSDPOP3.Text, out C) == false) { errorProvider.SetError(txtSDPOP3, "Value is invalid."); txtSDPOP3.Focus(); } else { errorProvider.SetError(txtSDPOP3, ""); }
            txtSDPOP.Text = string.Format("{0}", A + B + C);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B + C, 0.000001);
        }

        /// <summary>
        /// Same rules as ValidateSDN, applied to the three POC boxes, with the sum shown in
        /// txtSDPOC. None of these validators write to m_grp; only GetControls does.
        /// </summary>
        private bool ValidateSDC()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;
            float C = 0.0f;

            if (txtSDPOC1.Text.Trim() != "" && float.TryParse(txtSDPOC1.Text, out A) == false) { errorProvider.SetError(txtSDPOC1, "Value is invalid."); txtSDPOC1.Focus(); } else { errorProvider.SetError(txtSDPOC1, ""); }
            if (txtSDPOC2.Text.Trim() != "" && float.TryParse(txtSDPOC2.Text, out B) == false) { errorProvider.SetError(txtSDPOC2, "Value is invalid."); txtSDPOC2.Focus(); } else { errorProvider.SetError(txtSDPOC2, ""); }
            if (txtSDPOC3.Text.Trim() != "" && float.TryParse(txtSDPOC3.Text, out C) == false) { errorProvider.SetError(txtSDPOC3, "Value is invalid."); txtSDPOC3.Focus(); } else { errorProvider.SetError(txtSDPOC3, ""); }
            txtSDPOC.Text = string.Format("{0}", A + B + C);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B + C, 0.000001);
        }

        /// <summary>
        /// Checks the predation carbon split across the LPOC, RPOC and DOC boxes and shows the sum
        /// in txtPTotalCarbon. Blank boxes count as 0, so a single box holding 1 with the other two
        /// blank passes.
        /// </summary>
        private bool ValidatePredationC()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;
            float C = 0.0f;

            if (txtFCLP.Text.Trim() != "" && float.TryParse(txtFCLP.Text, out A) == false) { errorProvider.SetError(txtFCLP, "Value is invalid."); txtFCLP.Focus(); } else { errorProvider.SetError(txtFCLP, ""); }
            if (txtFCRP.Text.Trim() != "" && float.TryParse(txtFCRP.Text, out B) == false) { errorProvider.SetError(txtFCRP, "Value is invalid."); txtFCRP.Focus(); } else { errorProvider.SetError(txtFCRP, ""); }
            if (txtFCDP.Text.Trim() != "" && float.TryParse(txtFCDP.Text, out C) == false) { errorProvider.SetError(txtFCDP, "Value is invalid."); txtFCDP.Focus(); } else { errorProvider.SetError(txtFCDP, ""); }
            txtPTotalCarbon.Text = string.Format("{0}", A + B + C);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B + C, 0.000001);
        }
        /// <summary>
        /// Checks the four predation nitrogen boxes for LPON, RPON, DON and NH4, with the sum shown
        /// in txtPTotalNitrogen. Example: four entries of 0.25 give 1.0 and true. Entries of 0.3,
        /// 0.3, 0.3 and blank give 0.9 and false.
        /// </summary>
        private bool ValidatePredationN()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;
            float C = 0.0f;
            float D = 0.0f;

            if (txtFNLP.Text.Trim() != "" && float.TryParse(txtFNLP.Text, out A) == false) { errorProvider.SetError(txtFNLP, "Value is invalid."); txtFNLP.Focus(); } else { errorProvider.SetError(txtFNLP, ""); }
            if (txtFNRP.Text.Trim() != "" && float.TryParse(txtFNRP.Text, out B) == false) { errorProvider.SetError(txtFNRP, "Value is invalid."); txtFNRP.Focus(); } else { errorProvider.SetError(txtFNRP, ""); }
            if (txtFNDP.Text.Trim() != "" && float.TryParse(txtFNDP.Text, out C) == false) { errorProvider.SetError(txtFNDP, "Value is invalid."); txtFNDP.Focus(); } else { errorProvider.SetError(txtFNDP, ""); }
            if (txtFNIP.Text.Trim() != "" && float.TryParse(txtFNIP.Text, out D) == false) { errorProvider.SetError(txtFNIP, "Value is invalid."); txtFNIP.Focus(); } else { errorProvider.SetError(txtFNIP, ""); }
            txtPTotalNitrogen.Text = string.Format("{0}", A + B + C + D);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B + C + D, 0.000001);
        }

        /// <summary>
        /// Checks the four predation phosphorus boxes for LPOP, RPOP, DOP and PO4 in the same way,
        /// with the sum shown in txtPTotalPhosphorus.
        /// </summary>
        private bool ValidatePredationP()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;
            float C = 0.0f;
            float D = 0.0f;

            if (txtFPLP.Text.Trim() != "" && float.TryParse(txtFPLP.Text, out A) == false) { errorProvider.SetError(txtFPLP, "Value is invalid."); txtFPLP.Focus(); } else { errorProvider.SetError(txtFPLP, ""); }
            if (txtFPRP.Text.Trim() != "" && float.TryParse(txtFPRP.Text, out B) == false) { errorProvider.SetError(txtFPRP, "Value is invalid."); txtFPRP.Focus(); } else { errorProvider.SetError(txtFPRP, ""); }
            if (txtFPDP.Text.Trim() != "" && float.TryParse(txtFPDP.Text, out C) == false) { errorProvider.SetError(txtFPDP, "Value is invalid."); txtFPDP.Focus(); } else { errorProvider.SetError(txtFPDP, ""); }
            if (txtFPIP.Text.Trim() != "" && float.TryParse(txtFPIP.Text, out D) == false) { errorProvider.SetError(txtFPIP, "Value is invalid."); txtFPIP.Focus(); } else { errorProvider.SetError(txtFPIP, ""); }
            // The sum is formatted with string.Format and the current culture, so the decimal
            // separator follows the same culture the TryParse calls use.
            txtPTotalPhosphorus.Text = string.Format("{0}", A + B + C + D);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B + C + D, 0.000001);

        }
        /// <summary>
        /// Checks the two predation silica boxes for SU and SA, with the sum shown in
        /// txtPTotalSilica. Example: 0.4 and 0.6 give 1.0 and true, while 0.4 with an unparsable
        /// second entry gives 0.4, an error mark on txtFSAP and false.
        /// </summary>
        private bool ValidatePredationS()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;

            if (txtFSPP.Text.Trim() != "" && float.TryParse(txtFSPP.Text, out A) == false) { errorProvider.SetError(txtFSPP, "Value is invalid."); txtFSPP.Focus(); } else { errorProvider.SetError(txtFSPP, ""); }
            if (txtFSAP.Text.Trim() != "" && float.TryParse(txtFSAP.Text, out B) == false) { errorProvider.SetError(txtFSAP, "Value is invalid."); txtFSAP.Focus(); } else { errorProvider.SetError(txtFSAP, ""); }
            txtPTotalSilica.Text = string.Format("{0}", A + B);
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B, 0.000001);

        }
        /// <summary>
        /// Checks the two metabolism silica boxes for SU and SA with the same rules, with the sum
        /// shown in txtBMTotalSilica.
        /// </summary>
        private bool ValidateMetabolismS()
        {
            if (isLoading) return true;

            float A = 0.0f;
            float B = 0.0f;

            if (txtFSPR.Text.Trim() != "" && float.TryParse(txtFSPR.Text, out A) == false) { errorProvider.SetError(txtFSPR, "Value is invalid."); txtFSPR.Focus(); } else { errorProvider.SetError(txtFSPR, ""); }
            if (txtFSAR.Text.Trim() != "" && float.TryParse(txtFSAR.Text, out B) == false) { errorProvider.SetError(txtFSAR, "Value is invalid."); txtFSAR.Focus(); } else { errorProvider.SetError(txtFSAR, ""); }
            txtBMTotalSilica.Text = string.Format("{0}", A + B);
            // The tolerance is fixed at 0.000001 for every validator here. The float sums are
            // widened to double for IsClose, so rounding from the float addition is part of what
            // gets compared against 1.0.
            return EVRALIX.Common.Numerics.MathHelpers.IsClose(1.0, A + B, 0.000001);

        }


        #endregion
    }
}
