/*
 * Shows one phytoplankton group's parameters on the algal-group form and reads the
 * vertical-migration settings back. SetControls copies every field of the given group into text
 * boxes, check boxes and combo boxes, and sets which controls are visible or enabled from the
 * group index, m_nzoop and tmp_wq.IWQBEN. At its end it calls SetVerticalMigration, which calls
 * EnableControl to map variable_settling onto cbxvariable_settling, chkLightEffect and three group
 * boxes before filling the migration boxes. GetVerticalMigration reverses that mapping and writes
 * into the m_grp field rather than into a passed-in group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using EVRALIX;
using EVRALIX.Common;
using EVRALIX.EFDC;


namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : EVRALIX.Common.frmBase
    {
        /// <summary>
        /// Fills the form from cls. With a null cls it only disables the bio-zone button and
        /// biota-type combo and leaves every other control showing its previous values.
        /// </summary>
        private void SetControls(PhytoplanktonClass cls)
        {
            btnBioZones.Enabled = cls != null;
            cbxBiotaType.Enabled = cls != null;
            if (cls != null)
            {
                txtName.Text = cls.Name;
                SetBiotaTypeSelection(cls.group_index);
                // When m_nzoop is positive, the fourth tab and its labels are renamed to describe
                // death, and the winter-bloom and predation-temperature controls are hidden.
                if (m_nzoop > 0)
                {
                    tabControlBiota.TabPages[3].Text = "Death";
                    label13.Text = "Death rate (1/day):";
                    groupBox7.Text = "Death Nutrient Fractions";
                    chkWinter.Visible = false;
                    grbPredationOptimalTemp.Visible = false;
                }
                // Runs after the zooplankton block, so when both conditions hold the winter and
                // predation-temperature controls end up visible again. The Contains check lets
                // SetControls run more than once, because nothing here adds tabPage3 back after
                // removing it. The rename above uses TabPages[3] before this removal, so it always
                // addresses the same page.
                if (tmp_wq.IWQBEN != 1)
                {
                    if (tabControlBiota.TabPages.Contains(tabPage3))
                    {
                        tabControlBiota.Controls.Remove(tabPage3);
                    }
                    chkWinter.Visible = true;
                    grbPredationOptimalTemp.Visible = true;
                }
                chkMobility.Checked = cls.mobility_flag == 1;
                chkSalTox.Checked = cls.salinity_toxicity_flag == 1;
                chkWinter.Checked = cls.winter_bloom_flag == 1;
                chksilica_active.Checked = cls.silica_active_flag == 1;
                // Called with null arguments to bring dependent controls in line with the check
                // state just set. WinForms raises CheckedChanged only when the value actually
                // changes, so without this call a group whose flag matches the current state would
                // leave those controls stale.
                chksilica_active_CheckedChanged(null, null);
                // Silica activation is editable only for group index 2, and the salinity-toxicity
                // option below only for group index 1. Their checked state still comes from the
                // flags, so a disabled box can appear ticked.
                chksilica_active.Enabled = cls.group_index == 2;
                // A mobile group cannot edit the C-to-P modification factor; this reads the
                // mobility box set just above.
                txtAPCM.Enabled = !(chkMobility.Checked);
                // Same reason as the silica handler call; this must follow the assignment of
                // chkWinter.Checked.
                chkWinter_CheckedChanged(null, null);
                chkSalTox.Enabled = cls.group_index == 1;
                // The salinity half-growth box follows the toxicity check box, even when that box
                // itself is disabled.
                txtKHCZ.Enabled = chkSalTox.Checked;

                txtSettling.Text = cls.settling_velocity.ToString();
                txtCChlaR.Text = cls.carbon_to_chla_ratio.ToString();


                txtANCZ.Text = cls.stoichiometry.nitrogen_to_carbon_ratio.ToString();
                txtAPCM.Text = cls.stoichiometry.factor_to_modify_C_to_P_ratio.ToString();

                txtBmax.Text = cls.growth.maximum_biomass.ToString();
                txtBmin.Text = cls.growth.minimum_biomass.ToString();

                txtgDWgC.Text = cls.carbon_to_biomass_ratio.ToString();
                txtAOCR.Text = cls.O2_to_C_ratio.ToString();
                txtAONT.Text = cls.O2_to_N_ratio.ToString();

                txtPlantDensity.Text = cls.growth.plant_density_half_saturation_factor.ToString();
                chkHydroFeedback.Checked = cls.use_hydro_feedback > 0;
                chklaminarflow.Checked = cls.laminar_flow_option > 0;
                txtDragCoeff.Text = cls.hydro_feedback.dragcoefficient.ToString();
                txtShading.Text = cls.light_extinction_due_to_shading.ToString();
                txtStemDiameter.Text = cls.hydro_feedback.stemdiameter.ToString();
                txtStemDensity.Text = cls.hydro_feedback.stemdensity.ToString();
                txtblocking_factor.Text = cls.hydro_feedback.blocking_factor.ToString();

                txtBase.Text = cls.base_depth.ToString();
                txtHeight.Text = cls.maximum_length.ToString();
                txtThreshold.Text = cls.layerthreshold.ToString();
                // Maximum length can be edited only when the layer threshold is exactly zero; any
                // nonzero threshold locks it.
                txtHeight.Enabled = cls.layerthreshold == 0.0f;

                txtVelocity_Half_Sat.Text = cls.vel_lim.half_saturation_velocity.ToString();
                txtVelocity_Min.Text = cls.vel_lim.mininum_velocity.ToString();
                txt_A.Text = cls.vel_lim.lf_param_a.ToString();
                txt_B.Text = cls.vel_lim.lf_param_b.ToString();
                txt_C.Text = cls.vel_lim.lf_param_c.ToString();
                txt_D.Text = cls.vel_lim.lf_param_d.ToString();
                txt_E.Text = cls.vel_lim.lf_param_e.ToString();

                txtASCZ.Text = cls.stoichiometry.silica_to_carbon_ratio.ToString();
                txtGrowthRate.Text = cls.growth.max_growth_rate.ToString();
                txtOptimalDepth.Text = cls.growth.optimal_depth.ToString();
                txtGrowthO22_2_C.Text = cls.growth.photosynthesis_O2_to_C_ratio.ToString();
                txtNHalfSat.Text = cls.growth.nitrogen_half_saturation.ToString();
                txtPHalfSat.Text = cls.growth.phosphorus_half_saturation.ToString();
                txtCTZ.Text = cls.growth.silica_half_saturation.ToString();
                txtKHCZ.Text = cls.growth.halved_microsystis_growth_salinity.ToString();

                txtTMZG1.Text = cls.growth.optimal_growth.lower_temperature.ToString();
                txtTMZG2.Text = cls.growth.optimal_growth.upper_temperature.ToString();
                txtKTGZ1.Text = cls.growth.optimal_growth.lower_coefficient.ToString();
                txtKTGZ2.Text = cls.growth.optimal_growth.upper_coefficient.ToString();

                txtTRZB.Text = cls.metabolism.reference_rate.ToString();
                txtKTB.Text = cls.metabolism.half_sat_DOC_excretion.ToString();
                txtBMRZ.Text = cls.metabolism.respiration_O2_to_C_ratio.ToString();
                txtRTBM.Text = cls.metabolism.reference_temperature.ToString();
                txtETOM.Text = cls.metabolism.effect_of_temperature.ToString();

                txtTRZP.Text = cls.predation.predation_rate.ToString();
                txtFCLP.Text = cls.predation.fraction_of_carbon.LPOC.ToString();
                txtFCRP.Text = cls.predation.fraction_of_carbon.RPOC.ToString();
                txtFCDP.Text = cls.predation.fraction_of_carbon.DOC.ToString();
                // Each total box shows the sum of its fractions so the user can check the split.
                // For example, LPOC 0.25, RPOC 0.25 and DOC 0.5 show 1. The totals are display
                // only and are not read back here.
                txtPTotalCarbon.Text = string.Format("{0}", (cls.predation.fraction_of_carbon.LPOC + cls.predation.fraction_of_carbon.RPOC + cls.predation.fraction_of_carbon.DOC));
                txtFNLP.Text = cls.predation.fraction_of_nitrogen.LPON.ToString();
                txtFNRP.Text = cls.predation.fraction_of_nitrogen.RPON.ToString();
                txtFNDP.Text = cls.predation.fraction_of_nitrogen.DON.ToString();
                txtFNIP.Text = cls.predation.fraction_of_nitrogen.NH4.ToString();
                txtPTotalNitrogen.Text = string.Format("{0}", (cls.predation.fraction_of_nitrogen.LPON + cls.predation.fraction_of_nitrogen.RPON + cls.predation.fraction_of_nitrogen.DON + cls.predation.fraction_of_nitrogen.NH4));
                txtFPLP.Text = cls.predation.fraction_of_phosphorus.LPOP.ToString();
                txtFPRP.Text = cls.predation.fraction_of_phosphorus.RPOP.ToString();
                txtFPDP.Text = cls.predation.fraction_of_phosphorus.DOP.ToString();
                txtFPIP.Text = cls.predation.fraction_of_phosphorus.PO4.ToString();
                txtPTotalPhosphorus.Text = string.Format("{0}", (cls.predation.fraction_of_phosphorus.LPOP + cls.predation.fraction_of_phosphorus.RPOP + cls.predation.fraction_of_phosphorus.DOP + cls.predation.fraction_of_phosphorus.PO4));
                txtFSPP.Text = cls.predation.fraction_of_silica.SU.ToString();
                txtFSAP.Text = cls.predation.fraction_of_silica.SA.ToString();
                txtPTotalSilica.Text = string.Format("{0}", (cls.predation.fraction_of_silica.SU + cls.predation.fraction_of_silica.SA));



                txtTMZP1.Text = cls.predation.optimal_predation.lower_temperature.ToString();
                txtTMZP2.Text = cls.predation.optimal_predation.upper_temperature.ToString();
                txtKTZP1.Text = cls.predation.optimal_predation.lower_coefficient.ToString();
                txtKTZP2.Text = cls.predation.optimal_predation.upper_coefficient.ToString();

                txtFCDR.Text = cls.metabolism.fraction_of_carbon.DOC.ToString();

                txtFNLR.Text = cls.metabolism.fraction_of_nitrogen.LPON.ToString();
                txtFNRR.Text = cls.metabolism.fraction_of_nitrogen.RPON.ToString();
                txtFNDR.Text = cls.metabolism.fraction_of_nitrogen.DON.ToString();
                txtFNIR.Text = cls.metabolism.fraction_of_nitrogen.NH4.ToString();
                txtBMTotalN.Text = string.Format("{0}", (cls.metabolism.fraction_of_nitrogen.LPON + cls.metabolism.fraction_of_nitrogen.RPON + cls.metabolism.fraction_of_nitrogen.DON + cls.metabolism.fraction_of_nitrogen.NH4));

                txtFPLR.Text = cls.metabolism.fraction_of_phosphorus.LPOP.ToString();
                txtFPRR.Text = cls.metabolism.fraction_of_phosphorus.RPOP.ToString();
                txtFPDR.Text = cls.metabolism.fraction_of_phosphorus.DOP.ToString();
                txtFPIR.Text = cls.metabolism.fraction_of_phosphorus.PO4.ToString();
                txtBMTotalP.Text = string.Format("{0}", (cls.metabolism.fraction_of_phosphorus.LPOP + cls.metabolism.fraction_of_phosphorus.RPOP + cls.metabolism.fraction_of_phosphorus.DOP + cls.metabolism.fraction_of_phosphorus.PO4));
                txtFSPR.Text = cls.metabolism.fraction_of_silica.SU.ToString();
                txtFSAR.Text = cls.metabolism.fraction_of_silica.SA.ToString();
                txtBMTotalSilica.Text = string.Format("{0}", (cls.metabolism.fraction_of_silica.SU + cls.metabolism.fraction_of_silica.SA));

                // PON, POP and POC are indexed 0 to 2, so each array must hold at least three
                // entries. Each total is their sum.
                txtSDPON1.Text = cls.death.fraction_to_sediment_diagenesis.PON[0].ToString();
                txtSDPON2.Text = cls.death.fraction_to_sediment_diagenesis.PON[1].ToString();
                txtSDPON3.Text = cls.death.fraction_to_sediment_diagenesis.PON[2].ToString();
                txtSDPON.Text = string.Format("{0}", (cls.death.fraction_to_sediment_diagenesis.PON[0] + cls.death.fraction_to_sediment_diagenesis.PON[1] + cls.death.fraction_to_sediment_diagenesis.PON[2]));

                txtSDPOP1.Text = cls.death.fraction_to_sediment_diagenesis.POP[0].ToString();
                txtSDPOP2.Text = cls.death.fraction_to_sediment_diagenesis.POP[1].ToString();
                txtSDPOP3.Text = cls.death.fraction_to_sediment_diagenesis.POP[2].ToString();
                txtSDPOP.Text = string.Format("{0}", (cls.death.fraction_to_sediment_diagenesis.POP[0] + cls.death.fraction_to_sediment_diagenesis.POP[1] + cls.death.fraction_to_sediment_diagenesis.POP[2]));

                txtSDPOC1.Text = cls.death.fraction_to_sediment_diagenesis.POC[0].ToString();
                txtSDPOC2.Text = cls.death.fraction_to_sediment_diagenesis.POC[1].ToString();
                txtSDPOC3.Text = cls.death.fraction_to_sediment_diagenesis.POC[2].ToString();
                txtSDPOC.Text = string.Format("{0}", (cls.death.fraction_to_sediment_diagenesis.POC[0] + cls.death.fraction_to_sediment_diagenesis.POC[1] + cls.death.fraction_to_sediment_diagenesis.POC[2]));

                // The combo index is set only when the option passes the range check; otherwise
                // the combo keeps whatever it showed before.
                if (Utilities.IsBetween(cls.growth_velocity_limitation_option, 0, 2))
                    cboVel_Limit.SelectedIndex = (int)cls.growth_velocity_limitation_option;
                // The zone count comes from the shared water-quality settings, not from the group,
                // so it is the same for every group shown.
                txtKineticNumZones.Text = tmp_wq.NWQZ.ToString();

                // Runs after txtSettling has been filled, and fills the migration boxes that
                // GetVerticalMigration later reads.
                SetVerticalMigration(cls);

                // Delays are in milliseconds: tips appear after 200 ms, stay for 5 s and reappear
                // 100 ms after moving between controls. They are reapplied on every non-null call.
                toolTip1.AutoPopDelay = 5000;
                toolTip1.InitialDelay = 200;
                toolTip1.ReshowDelay = 100;
                // Force the ToolTip text to be displayed whether or not the form is active.
                toolTip1.ShowAlways = true;
            }

        }

        /// <summary>
        /// Shows the migration parameters whatever mode is selected, so hidden group boxes still
        /// hold the group's values.
        /// </summary>
        private void SetVerticalMigration(PhytoplanktonClass cls)
        {
            // Guards its own null input so it can be called apart from SetControls.
            if(cls == null) return;  
            EnableControl(cls);
            txtamplitude.Text = cls.amplitude.ToString();
            txtphase_shift.Text = cls.phase_shift.ToString();
            txtcell_density_init.Text = cls.cell_density_init.ToString();
            txtcell_density_max.Text = cls.cell_density_max.ToString();
            txtcell_density_min.Text = cls.cell_density_min.ToString();
            // The f1 and f2 boxes are named for increase but hold cell_decrease_f1 and
            // cell_decrease_f2. GetVerticalMigration uses the same pairing, so values round-trip.
            txtcell_increase_f1.Text = cls.cell_decrease_f1.ToString();
            txtcell_increase_f2.Text = cls.cell_decrease_f2.ToString();
            txtcell_increase_c1.Text = cls.cell_increase_c1.ToString();
            txtcell_increase_c2.Text = cls.cell_increase_c2.ToString();
            txtminimum_depth.Text = cls.minimum_depth.ToString();
            txtcell_drag_coefficient.Text = cls.cell_drag_coefficient.ToString();
            txtcell_light_min.Text = cls.cell_light_min.ToString();
            txtcell_light_sat.Text = cls.cell_light_sat.ToString();
            txtcell_radius.Text = cls.cell_radius.ToString();
            txtcell_to_colony_ratio.Text = cls.cell_to_colony_ratio.ToString();
        }

        /// <summary>
        /// Chooses which settling panel is visible and selects the matching combo entry from
        /// cls.variable_settling.
        /// </summary>
        private void EnableControl(PhytoplanktonClass cls)
        {
            if (cls == null) return;
            grbConstantVel.Visible = cls.variable_settling == 0;
            // The constant-velocity and Visser group boxes are moved onto the amplitude box's
            // position, so whichever one is visible appears in the same spot.
            grbConstantVel.Left = grbAmplitude.Left;
            grbConstantVel.Top = grbAmplitude.Top;
            // Modes 1 and 2 share the amplitude panel and differ only by this light-effect box.
            // Mode 2 ticks it and every other mode clears it.
            chkLightEffect.Checked = cls.variable_settling == 2;
              // For a value outside 0 to 3 no panel is shown, while the else branch below still
              // selects entry 0.
              grbAmplitude.Visible = (cls.variable_settling == 1 || cls.variable_settling == 2);
            grbVisser.Visible = cls.variable_settling == 3;
            grbVisser.Top = grbAmplitude.Top;

            // Mapping from mode to combo entry: 0 and unknown values go to entry 0, 1 and 2 to
            // entry 1, 3 to entry 2. For example, variable_settling 2 gives entry 1 with
            // chkLightEffect ticked.
            if (cls.variable_settling == 1 | cls.variable_settling == 2)
            { 
                cbxvariable_settling.SelectedIndex = 1; 
            }
            else if (cls.variable_settling == 3)
            { 
                
                    cbxvariable_settling.SelectedIndex = 2;
            }
            else
            { 

                    cbxvariable_settling.SelectedIndex = 0;
            }


        }
        /// <summary>
        /// Reverses EnableControl. Entry 1 gives mode 1 or 2 depending on chkLightEffect, entry 2
        /// gives mode 3, and entry 0 or no selection (index -1) gives mode 0. For example, entry 1
        /// with the box ticked stores 2.
        /// </summary>
        private void GetVerticalMigration()
        {

            if (cbxvariable_settling.SelectedIndex == 1 && chkLightEffect.Checked == false)
            { 
                    m_grp.variable_settling = 1;
            }
            else if (cbxvariable_settling.SelectedIndex == 1 && chkLightEffect.Checked == true)
            { 
                m_grp.variable_settling = 2;
            }

            else if (cbxvariable_settling.SelectedIndex == 2)
            { 
                    m_grp.variable_settling = 3;
            }
            else
            { 
                    m_grp.variable_settling = 0;
            }
            // The settling velocity is read in every mode. float.TryParse stores 0 when the text
            // does not parse, so an empty box writes 0.
            float.TryParse(txtSettling.Text, out m_grp.settling_velocity);

            // In mode 0 the migration fields of m_grp are left untouched and keep their earlier
            // values. In the other modes each is overwritten, with 0 for text that fails to parse.
            if (m_grp.variable_settling > 0)
            {

                float.TryParse(txtamplitude.Text, out m_grp.amplitude);
                float.TryParse(txtphase_shift.Text, out m_grp.phase_shift);
                float.TryParse(txtcell_density_init.Text, out m_grp.cell_density_init);
                float.TryParse(txtcell_density_max.Text, out m_grp.cell_density_max);
                float.TryParse(txtcell_density_min.Text, out m_grp.cell_density_min);
                float.TryParse(txtcell_increase_f1.Text, out m_grp.cell_decrease_f1);
                float.TryParse(txtcell_increase_f2.Text, out m_grp.cell_decrease_f2);
                float.TryParse(txtcell_increase_c1.Text, out m_grp.cell_increase_c1);
                float.TryParse(txtcell_increase_c2.Text, out m_grp.cell_increase_c2);
                float.TryParse(txtminimum_depth.Text, out m_grp.minimum_depth);
                float.TryParse(txtcell_drag_coefficient.Text, out m_grp.cell_drag_coefficient);
                float.TryParse(txtcell_light_min.Text, out m_grp.cell_light_min);
                float.TryParse(txtcell_light_sat.Text, out m_grp.cell_light_sat);
                float.TryParse(txtcell_radius.Text, out m_grp.cell_radius);
                float.TryParse(txtcell_to_colony_ratio.Text, out m_grp.cell_to_colony_ratio);
            }
        }
    }
}
