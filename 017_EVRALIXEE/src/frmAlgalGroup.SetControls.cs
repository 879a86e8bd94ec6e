/*
 * Loads one phytoplankton or biota group's settings into the editor's controls and reads the
 * vertical migration settings back into the edited group. SetControls adjusts the tab and label
 * layout from m_nzoop and tmp_wq, copies each value of the group into a text box or check box, and
 * shows the sum of each fraction set. It then calls SetVerticalMigration, which fills the bed
 * linkage list and calls EnableControl to pick the settling panel. GetVerticalMigration maps the
 * panel choice back to a variable_settling code and parses the text boxes into m_grp, the form's
 * edited group. Text is only parsed back when GetVerticalMigration runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FluentValidation.Results;
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using static EVRALIX.Data.InputDataModels.Constituents;
using Common;
using EVRALIX.Data.InputDataModels;
using Color = System.Drawing.Color;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : frmBase
    {
        /// <summary>
        /// Fills every control from cls. On null, only the biota zones button and the type combo
        /// are disabled; all other controls keep whatever they showed before.
        /// </summary>
        private void SetControls(PhytoplanktonClass cls)
        {
            btnBioZones.Enabled = (cls != null);
            cbxBiotaType.Enabled = (cls != null);
            if (cls == null) return;

            txtName.Text = cls.Name;
            // When m_nzoop is above zero, the predation tab is relabelled as death and the winter
            // bloom and optimal predation temperature controls are hidden.
            if (m_nzoop > 0)
            {
                tabControlBiota.TabPages[3].Text = "Death";
                label13.Text = "Death rate (1/day):";
                groupBox7.Text = "Death Nutrient Fractions";
                chkWinter.Visible = false;
                grbPredationOptimalTemp.Visible = false;
            }
            // This block runs after the zooplankton block, so when both conditions hold, the
            // winter and predation temperature controls end up visible. The diagenesis linkage tab
            // is removed only if it is still present, which lets repeated calls pass without
            // error.
            if (tmp_wq.IWQBEN != 1)
            {
                if (tabControlBiota.TabPages.Contains(tabDiagenesisLinkage)) tabControlBiota.Controls.Remove(tabDiagenesisLinkage);
                chkWinter.Visible = true;
                grbPredationOptimalTemp.Visible = true;
            }

            // This writes into the model itself: a group with mobility_flag 0 is stored with
            // group_index 4 before the type combo is set from it.
            if (cls.mobility_flag == 0) cls.group_index = 4;
            SetBiotaTypeSelection(cls.group_index);
            chkMobility.Checked = (cls.mobility_flag == 1);
            chkSalTox.Checked = (cls.salinity_toxicity_flag == 1);
            chkWinter.Checked = (cls.winter_bloom_flag == 1);
            chksilica_active.Checked = (cls.silica_active_flag == 1);
            cbxActinobacteria1.Checked = cls.actinobacteria_flag == 1;
            // The handler is called with null arguments so that the controls that depend on the
            // silica box follow the new value. The box is then enabled only for group_index 2.
            chksilica_active_CheckedChanged(null, null);
            chksilica_active.Enabled = (cls.group_index == 2);
            // The C to P modifier can be edited only when the mobility box is unticked, which
            // depends on it being set two lines above.
            txtAPCM.Enabled = (!chkMobility.Checked);
            chkWinter_CheckedChanged(null, null);
            // Salinity toxicity can be set only for group_index 1, and its half saturation box
            // only while toxicity is ticked.
            chkSalTox.Enabled = (cls.group_index == 1);
            txtKHCZ.Enabled = (chkSalTox.Checked);
            txtSettling.Text = cls.settling_velocity.ToString();
            txtCChlaR.Text = cls.carbon_to_chla_ratio.ToString();
            txtANCZ.Text = cls.stoichiometry.nitrogen_to_carbon_ratio.ToString();
            txtAPCM.Text = cls.stoichiometry.factor_to_modify_C_to_P_ratio.ToString();
            txtBmax.Text = cls.growth.maximum_biomass.ToString();
            txtBmin.Text = cls.growth.minimum_biomass.ToString();
            txtgDWgC.Text = cls.carbon_to_biomass_ratio.ToString();
            txtBurial.Text = cls.burial_rate.ToString();
            txtDOHalfSat.Text = m_grp.growth.O2_half_saturation.ToString();
            txtPOCHalfSat.Text = m_grp.growth.TPOC_half_saturation.ToString();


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
            // The maximum length box is editable only when layerthreshold is exactly 0.
            txtHeight.Enabled = (cls.layerthreshold == 0);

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
            txtNFixRelGrowth.Text = cls.growth.nitrogen_fixation_relative_growth.ToString();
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
            // Each total box shows the sum of the fractions above it, so the user can check that a
            // split adds up. For example, LPOC 0.2, RPOC 0.3 and DOC 0.5 give a total of about 1.
            txtPTotalCarbon.Text = string.Format("{0}",
                cls.predation.fraction_of_carbon.LPOC +
                cls.predation.fraction_of_carbon.RPOC +
                cls.predation.fraction_of_carbon.DOC);
            txtFNLP.Text = cls.predation.fraction_of_nitrogen.LPON.ToString();
            txtFNRP.Text = cls.predation.fraction_of_nitrogen.RPON.ToString();
            txtFNDP.Text = cls.predation.fraction_of_nitrogen.DON.ToString();
            txtFNIP.Text = cls.predation.fraction_of_nitrogen.NH4.ToString();
            txtPTotalNitrogen.Text = string.Format("{0}",
                cls.predation.fraction_of_nitrogen.LPON +
                cls.predation.fraction_of_nitrogen.RPON +
                cls.predation.fraction_of_nitrogen.DON +
                cls.predation.fraction_of_nitrogen.NH4);
            txtFPLP.Text = cls.predation.fraction_of_phosphorus.LPOP.ToString();
            txtFPRP.Text = cls.predation.fraction_of_phosphorus.RPOP.ToString();
            txtFPDP.Text = cls.predation.fraction_of_phosphorus.DOP.ToString();
            txtFPIP.Text = cls.predation.fraction_of_phosphorus.PO4.ToString();
            txtPTotalPhosphorus.Text = string.Format("{0}",
                cls.predation.fraction_of_phosphorus.LPOP +
                cls.predation.fraction_of_phosphorus.RPOP +
                cls.predation.fraction_of_phosphorus.DOP +
                cls.predation.fraction_of_phosphorus.PO4);
            txtFSPP.Text = cls.predation.fraction_of_silica.SU.ToString();
            txtFSAP.Text = cls.predation.fraction_of_silica.SA.ToString();
            txtPTotalSilica.Text = string.Format("{0}",
                cls.predation.fraction_of_silica.SU +
                cls.predation.fraction_of_silica.SA);
            txtTMZP1.Text = cls.predation.optimal_predation.lower_temperature.ToString();
            txtTMZP2.Text = cls.predation.optimal_predation.upper_temperature.ToString();
            txtKTZP1.Text = cls.predation.optimal_predation.lower_coefficient.ToString();
            txtKTZP2.Text = cls.predation.optimal_predation.upper_coefficient.ToString();

            // Only the DOC share of metabolism carbon is shown; no carbon total is built for
            // metabolism.
            txtFCDR.Text = cls.metabolism.fraction_of_carbon.DOC.ToString();

            txtFNLR.Text = cls.metabolism.fraction_of_nitrogen.LPON.ToString();
            txtFNRR.Text = cls.metabolism.fraction_of_nitrogen.RPON.ToString();
            txtFNDR.Text = cls.metabolism.fraction_of_nitrogen.DON.ToString();
            txtFNIR.Text = cls.metabolism.fraction_of_nitrogen.NH4.ToString();
            txtBMTotalN.Text = string.Format("{0}",
                cls.metabolism.fraction_of_nitrogen.LPON +
                cls.metabolism.fraction_of_nitrogen.RPON +
                cls.metabolism.fraction_of_nitrogen.DON +
                cls.metabolism.fraction_of_nitrogen.NH4);
            txtFPLR.Text = cls.metabolism.fraction_of_phosphorus.LPOP.ToString();
            txtFPRR.Text = cls.metabolism.fraction_of_phosphorus.RPOP.ToString();
            txtFPDR.Text = cls.metabolism.fraction_of_phosphorus.DOP.ToString();
            txtFPIR.Text = cls.metabolism.fraction_of_phosphorus.PO4.ToString();
            txtBMTotalP.Text = string.Format("{0}",
                cls.metabolism.fraction_of_phosphorus.LPOP +
                cls.metabolism.fraction_of_phosphorus.RPOP +
                cls.metabolism.fraction_of_phosphorus.DOP +
                cls.metabolism.fraction_of_phosphorus.PO4);
            txtFSPR.Text = cls.metabolism.fraction_of_silica.SU.ToString();
            txtFSAR.Text = cls.metabolism.fraction_of_silica.SA.ToString();
            txtBMTotalSilica.Text = string.Format("{0}",
                cls.metabolism.fraction_of_silica.SU +
                cls.metabolism.fraction_of_silica.SA);

            // The PON, POP and POC arrays are read at indexes 0 to 2, so each array must hold at
            // least three entries. Each triple is followed by its sum.
            txtSDPON1.Text = cls.fraction_to_sediment_diagenesis.PON[0].ToString();
            txtSDPON2.Text = cls.fraction_to_sediment_diagenesis.PON[1].ToString();
            txtSDPON3.Text = cls.fraction_to_sediment_diagenesis.PON[2].ToString();
            txtSDPON.Text = string.Format("{0}",
                cls.fraction_to_sediment_diagenesis.PON[0] +
                cls.fraction_to_sediment_diagenesis.PON[1] +
                cls.fraction_to_sediment_diagenesis.PON[2]);
            txtSDPOP1.Text = cls.fraction_to_sediment_diagenesis.POP[0].ToString();
            txtSDPOP2.Text = cls.fraction_to_sediment_diagenesis.POP[1].ToString();
            txtSDPOP3.Text = cls.fraction_to_sediment_diagenesis.POP[2].ToString();
            txtSDPOP.Text = string.Format("{0}",
                cls.fraction_to_sediment_diagenesis.POP[0] +
                cls.fraction_to_sediment_diagenesis.POP[1] +
                cls.fraction_to_sediment_diagenesis.POP[2]);
            txtSDPOC1.Text = cls.fraction_to_sediment_diagenesis.POC[0].ToString();
            txtSDPOC2.Text = cls.fraction_to_sediment_diagenesis.POC[1].ToString();
            txtSDPOC3.Text = cls.fraction_to_sediment_diagenesis.POC[2].ToString();
            txtSDPOC.Text = string.Format("{0}",
                cls.fraction_to_sediment_diagenesis.POC[0] +
                cls.fraction_to_sediment_diagenesis.POC[1] +
                cls.fraction_to_sediment_diagenesis.POC[2]);
            
            // The velocity limitation combo is set only when MathHelpers.IsBetween accepts the
            // option for the range 0 to 2. Otherwise the combo keeps its previous selection.
            if (EVRALIX.Common.Numerics.MathHelpers.IsBetween(cls.growth_velocity_limitation_option, 0, 2))
                cboVel_Limit.SelectedIndex = cls.growth_velocity_limitation_option;

            // The kinetic zone count comes from the shared tmp_wq settings, not from the group.
            txtKineticNumZones.Text = tmp_wq.NWQZ.ToString();

            // This has to run before the daughter product controls are refreshed, because
            // SetDaughterProductControls reads the check box set on the next line.
            SetVerticalMigration(cls);
            chkDaughterProduct.Checked = cls.DaughterProducts.Enabled;
            SetDaughterProductControls();
            // The actinobacteria panel follows the check box that was set from actinobacteria_flag
            // earlier in this method.
            pnlActinobacteria.Visible = cbxActinobacteria1.Checked;
            // The tooltip delays are set again on each call. They are given in milliseconds, so a
            // tip stays up for 5 seconds.
            toolTip1.AutoPopDelay = 5000;
            toolTip1.InitialDelay = 200;
            toolTip1.ReshowDelay = 100;
            toolTip1.ShowAlways = true;
        }
        
        /// <summary>
        /// Rebuilds the bed linkage list and fills the migration text boxes from cls. It returns at
        /// once on null, and it calls EnableControl first so the right settling panel is shown.
        /// </summary>
        private void SetVerticalMigration(PhytoplanktonClass cls)
        {
            if (cls == null) return;
            EnableControl(cls);
            // Index 0 is blank, index 1 is sediment diagenesis, and each entry of TmpEntities
            // follows from index 2 in list order. With three entities there are five items, so a
            // biota_benthic_linkage of 3 selects the second entity.
            cmbBedLinkage.Items.Clear();
            cmbBedLinkage.Items.Add("");
            cmbBedLinkage.Items.Add("Sediment Diagenesis (if active)");
            foreach (PhytoplanktonClass cl in TmpEntities)
            {
                cmbBedLinkage.Items.Add(cl.Name);
            }
            // Only the upper bound is checked. If the stored index is too large, the cleared list
            // is left with no selection.
            if (cls.biota_benthic_linkage < cmbBedLinkage.Items.Count)
                cmbBedLinkage.SelectedIndex = cls.biota_benthic_linkage;
            txtamplitude.Text = cls.amplitude.ToString();
            txtphase_shift.Text = cls.phase_shift.ToString();
            txtcell_density_init.Text = cls.cell_density_init.ToString();
            txtcell_density_max.Text = cls.cell_density_max.ToString();
            txtcell_density_min.Text = cls.cell_density_min.ToString();
            // The f1 and f2 boxes show the cell_decrease fields. GetVerticalMigration uses the
            // same pairing, so the values survive a round trip.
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
        /// Shows the panel that matches variable_settling and sets the migration type combo. Code 0
        /// shows the constant velocity panel, 1 or 2 show the amplitude panel, and 3 shows the
        /// Visser panel.
        /// </summary>
        private void EnableControl(PhytoplanktonClass cls)
        {
            if (cls == null) return;
            grbConstantVel.Visible = cls.variable_settling == 0;
            

            // The constant velocity panel and the Visser panel are moved onto the amplitude
            // panel's position, so whichever panel is shown appears in the same place.
            grbConstantVel.Left = grbAmplitude.Left;
            grbConstantVel.Top = grbAmplitude.Top;
            // Code 2 is the sinusoidal case with light effect. It shares the amplitude panel with
            // code 1 and is told apart only by this box.
            chkLightEffect.Checked = (cls.variable_settling == 2);

            grbAmplitude.Visible = cls.variable_settling == 1 || cls.variable_settling == 2;
            grbVisser.Visible = cls.variable_settling == 3;
            grbVisser.Top = grbAmplitude.Top;
          

            if (cls.variable_settling == 1 || cls.variable_settling == 2)
            {
                cbxvariable_settling.SelectedIndex = 1;
            }
            else if (cls.variable_settling == 3)
            {
                cbxvariable_settling.SelectedIndex = 2;
            }
            else
            {
                // Any code other than 1, 2 or 3 selects index 0. A code of 0 also shows the
                // constant panel, but an unknown code such as 4 shows no panel while the combo
                // reads index 0.
                cbxvariable_settling.SelectedIndex = 0;//no vertical migration
            }
        }

        /// <summary>
        /// Does the reverse of EnableControl and writes into m_grp. Index 1 becomes code 1, or code
        /// 2 when the light box is ticked, index 2 becomes code 3, and any other index becomes 0.
        /// </summary>
        private void GetVerticalMigration()
        {
            //conditional settling
            //variable_settling=0 //constant settling
            //variable_settling=1 //sinusoidal  settling without light effect
            //variable_settling=2 //sinusoidal  settling with light effect
            //variable_settling=3 //Non-Sinusodial settling

            if (cbxvariable_settling.SelectedIndex == 1 && !chkLightEffect.Checked)
            {
                m_grp.variable_settling = 1;
            }
            else if (cbxvariable_settling.SelectedIndex == 1 && chkLightEffect.Checked)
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
            // The stored index follows the list built in SetVerticalMigration: 0 is blank, 1 is
            // diagenesis, and 2 or more are groups. It is -1 when nothing is selected.
            m_grp.biota_benthic_linkage = cmbBedLinkage.SelectedIndex;

            // TryParse sets vTmp to 0 when parsing fails, but the field is assigned only on
            // success, so text that does not parse leaves the old value in place.
            float vTmp = m_grp.settling_velocity;
            if (float.TryParse(txtSettling.Text, out vTmp))
                m_grp.settling_velocity = vTmp;

            // Migration parameters are parsed only when the group uses variable settling. With
            // constant settling (code 0), the stored values stay unchanged.
            if (m_grp.variable_settling > 0)
            {

                if (float.TryParse(txtamplitude.Text, out vTmp))
                    m_grp.amplitude = vTmp;
                if (float.TryParse(txtphase_shift.Text, out vTmp))
                    m_grp.phase_shift = vTmp;
                if (float.TryParse(txtcell_density_init.Text, out vTmp))
                    m_grp.cell_density_init = vTmp;
                if (float.TryParse(txtcell_density_max.Text, out vTmp))
                    m_grp.cell_density_max = vTmp;
                if (float.TryParse(txtcell_density_min.Text, out vTmp))
                    m_grp.cell_density_min = vTmp;
                if (float.TryParse(txtcell_increase_f1.Text, out vTmp))
                    m_grp.cell_decrease_f1 = vTmp;
                if (float.TryParse(txtcell_increase_f2.Text, out vTmp))
                    m_grp.cell_decrease_f2 = vTmp;
                if (float.TryParse(txtcell_increase_c1.Text, out vTmp))
                    m_grp.cell_increase_c1 = vTmp;
                if (float.TryParse(txtcell_increase_c2.Text, out vTmp))
                    m_grp.cell_increase_c2 = vTmp;
                // minimum_depth is passed straight as the out target. Unlike the other fields,
                // text that does not parse sets it to 0 instead of keeping the old value.
                float.TryParse(txtminimum_depth.Text, out m_grp.minimum_depth);
                if (float.TryParse(txtcell_drag_coefficient.Text, out vTmp))
                    m_grp.cell_drag_coefficient = vTmp;
                if (float.TryParse(txtcell_light_min.Text, out vTmp))
                    m_grp.cell_light_min = vTmp;
                if (float.TryParse(txtcell_light_sat.Text, out vTmp))
                    m_grp.cell_light_sat = vTmp;
                if (float.TryParse(txtcell_radius.Text, out vTmp))
                    m_grp.cell_radius = vTmp;
                if (float.TryParse(txtcell_to_colony_ratio.Text, out vTmp))
                    m_grp.cell_to_colony_ratio = vTmp;
            }
        }
    }
}
