/*
 * Supports the phytoplankton group editor form. It adds tooltips, turns parameter inputs on or off
 * when option check boxes change, checks that each set of split fractions totals 1.0, and reloads
 * the name list after a rename. The handlers share the form state m_grp, tmp_wq, isLoading and
 * ischanged. LoadDefaultValues runs in a fixed order: it reads the defaults for the group, keeps
 * the group's own identity and zone arrays, passes the result to m_grp through GetSetting, and
 * then redraws the controls while isLoading is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Phytoplankton;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : EVRALIX.Common.frmBase
    {

        /// <summary>
        /// A new ToolTip is created on every call, and only the name and mobility controls get
        /// tips.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip tip = new ToolTip();
            tip.SetToolTip(txtName, "Name of Phytoplankton Group");
            tip.SetToolTip(chkMobility, "Mobility flag");
        }


    

        private void chksilica_active_CheckedChanged(object sender, System.EventArgs e)
        {
            // All five silica inputs follow the check box directly, so unchecking it greys them
            // out but leaves their text as it is.
            txtFSPR.Enabled = chksilica_active.Checked;
            txtFSAR.Enabled = chksilica_active.Checked;
            txtFSPP.Enabled = chksilica_active.Checked;
            txtFSAP.Enabled = chksilica_active.Checked;
            txtCTZ.Enabled = chksilica_active.Checked;
        }

        private void chkMobility_CheckedChanged(object sender, System.EventArgs e)
        {
            // A mobile group works in volume concentration, so the APCM input is disabled and
            // tabPage6 is hidden. A group that is not mobile is measured as biomass per area, so
            // tabPage6 is added back at the end of the tab collection.
            txtAPCM.Enabled = (!chkMobility.Checked);
            if (chkMobility.Checked)
            {
                tabControlBiota.Controls.Remove(tabPage6);
                lblMinConc.Text = "Minimum Concentration (g C/m3):";
            }
            else
            {
                tabControlBiota.Controls.Add(tabPage6);
                lblMinConc.Text = "Minimum Biomass Density (g C/m2):";
            }
        }

        private void chkWinter_CheckedChanged(object sender, System.EventArgs e)
        {
            // The four winter parameters can be edited only while the winter option is checked.
            txtTMZP1.Enabled = chkWinter.Checked;
            txtTMZP2.Enabled = chkWinter.Checked;
            txtKTZP1.Enabled = chkWinter.Checked;
            txtKTZP2.Enabled = chkWinter.Checked;
        }

        private void chkSalTox_CheckedChanged(object sender, System.EventArgs e)
        {
            txtKHCZ.Enabled = chkSalTox.Checked;
        }

        private void txtFCRP_TextChanged(object sender, System.EventArgs e)
        {
            // The error is shown on the total box, but focus goes back to txtFCRP. Because this
            // runs on every keystroke, any text that fails the check pulls focus back here.
            if(!ValidatePredationC())
            {
                errorProvider.SetError(txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRP.Focus();
            }
            else
            {
                // Setting an empty string clears the error icon from the total box.
                errorProvider.SetError(txtPTotalCarbon, ("")); 
            }
        }

        private void groupBox4_Enter(object sender, System.EventArgs e)
        {

        }

        private void txtAlgaeCount_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void txtAlgaeCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter runs the same code as leaving the box, so both actions apply the
            // count in the same way.
            if (e.KeyCode == Keys.Enter)
            {
                txtAlgaeCount_Leave(sender, e);
            }
        }

        void LoadDefaultValues()
		{
            // Defaults are looked up by the group index. If there is no entry for it, the user is
            // told and m_grp is left unchanged.
            PhytoplanktonClass grp = PhytoModule.LoadBiotaDefaultsFromJson(m_grp.group_index, "Data\\biota_defaults.jnp");
            if (grp == null)
            {
                DialogService.Show($"No default parameters are available for the type of '{m_grp.Name}'.", EE_Config.ApplicationName());
                return;
            }
            // The ID, name, active flag and constant initial condition come from the current
            // group, so only the model parameters take their default values.
            grp.ID = m_grp.ID;
            grp.Name = m_grp.Name;
            grp.IsActive = m_grp.IsActive;
            grp.InitialConditions.IcConstant = m_grp.InitialConditions.IcConstant;

            // The defaults object is sized to the current number of zones before the per-zone
            // arrays are copied into it.
            grp.ResizeArrays(tmp_wq.NWQZ);

            //copy the zones parameters
            CopyBioZones(m_grp, grp);

            // This runs after the zone copy, so anything it writes into grp's zone arrays is not
            // overwritten by m_grp's zone values.
            LoadDefaultZone1(grp);


            m_grp.GetSetting(grp);

            // isLoading is set only while SetControls fills the form, so handlers that check it
            // can tell values set by code from user edits.
            isLoading = true;
            SetControls(m_grp);
            isLoading = false;
        }

        void CopyBioZones( PhytoplanktonClass src, PhytoplanktonClass dst)
        {
            //no src
            if (src == null || dst == null)
                return;

            // The zone count is taken from dst before its arrays are replaced, so dst keeps its
            // own size. For example, if dst has 3 zones and src has 5, the clones hold 5 entries
            // and are then cut back to 3. A null settling_zone gives a count of 0.
            int src_nz = dst.settling_zone != null ? dst.settling_zone.Length : 0;

            // Deep clones make sure that later changes to dst's zone values do not alter src's
            // arrays.
            dst.settling_zone = src.settling_zone.DeepClone();
            dst.max_growth_zone = src.max_growth_zone.DeepClone();
            dst.max_metabolism_zone = src.max_metabolism_zone.DeepClone();
            dst.max_predation_zone = src.max_predation_zone.DeepClone();
            dst.optimal_depth_zone = src.optimal_depth_zone.DeepClone();
            dst.initial_biomass_zone = src.initial_biomass_zone.DeepClone();
            dst.minimum_biomass_zone = src.minimum_biomass_zone.DeepClone();
            dst.KDCalgm_zone = src.KDCalgm_zone.DeepClone();
            dst.KHRa_zone = src.KHRa_zone.DeepClone();
            dst.plant_density_zone = src.plant_density_zone.DeepClone();
            dst.velocity_limitation_zone = src.velocity_limitation_zone.DeepClone();

          
            //resize to the orign'al 
            dst.ResizeArrays(src_nz);

        }

        private void txtName_Leave(object sender, System.EventArgs e)
        {
            ischanged = m_grp != null && txtName.Name != m_grp.Name;
            if (ischanged)
            {
                // Clearing DataSource and then binding it again makes the combo box read ClassList
                // again, so the new name appears. Rebinding resets the selection, so the index is
                // saved first and restored afterwards, with isLoading set during the whole
                // refresh.
                int i = cbxAlgae.SelectedIndex;
                isLoading = true;
                cbxAlgae.DataSource = null;
                cbxAlgae.DataSource = TmpEntities.ClassList;
                cbxAlgae.SelectedIndex = i;
                isLoading = false;
            }
        }

        private void txtName_TextChanged(object sender, System.EventArgs e)
        {
            // Any edit marks the name as changed, even if it is later typed back to its first
            // value.
            ischanged = true;
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The name is written to m_grp only when Enter is pressed, and before the list
                // refresh so that the combo box shows the new text.
                m_grp.Name = txtName.Text;
                txtName_Leave(sender, e);
            }
        }

        private void btnBioZones_Click(object sender, System.EventArgs e)
        {
            // The velocity-limited zone layout is used only when a velocity option above index 0
            // is chosen and the group is mobile. Index 0, or a group that is not mobile, always
            // uses the layout without velocity limits.
            WQZones zonetype = cboVel_Limit.SelectedIndex > 0 && chkMobility.Checked ? WQZones.Bio_Vel_Limit : WQZones.Bio_No_Vel_Limit;
            frmWQZones z = new frmWQZones(tmp_wq, m_phyto, m_grp, zonetype);
            this.SetControlCenter(z);
            if( z.ShowDialog(this) == DialogResult.OK )
                txtKineticNumZones.Text = tmp_wq.NWQZ.ToString();
        }

        private void txtSDPON1_TextChanged(object sender, System.EventArgs e)
        {
            // All three nitrogen fraction boxes report errors on the shared txtSDPON total, while
            // focus goes back to the box that was just edited.
            if (!ValidateSDN())
            {
                errorProvider.SetError(txtSDPON, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPON1.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPON, "");
            }
        }

        private void txtSDPON2_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSDN())
            {
                errorProvider.SetError(txtSDPON, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPON2.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPON, "");
            }
        }

        private void txtSDPON3_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSDN())
            {
                errorProvider.SetError(txtSDPON, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPON3.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPON, "");
            }
        }

        private void txtSDPOP1_TextChanged(object sender, System.EventArgs e)
        {
            // The phosphorus fractions use the same pattern, with errors shown on txtSDPOP.
            if (!ValidateSDP())
            {
                errorProvider.SetError(txtSDPOP, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPOP1.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOP, "");
            }
        }

        private void txtSDPOP2_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSDP())
            {
                errorProvider.SetError(txtSDPOP, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPOP2.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOP, "");
            }
        }

        private void txtSDPOP3_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSDP())
            {
                errorProvider.SetError(txtSDPOP, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPOP3.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOP, "");
            }
        }

        private void txtSDPOC1_TextChanged(object sender, System.EventArgs e)
        {
            // The carbon fractions use the same pattern, with errors shown on txtSDPOC.
            if (!ValidateSDC())
            {
                errorProvider.SetError(txtSDPOC, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPOC1.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOC, "");
            }
        }

        private void txtSDPOC2_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSDC())
            {
                errorProvider.SetError(txtSDPOC, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPOC2.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOC, "");
            }
        }

        private void txtSDPOC3_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateSDC())
            {
                errorProvider.SetError(txtSDPOC, "Value is invalid! Total fraction not equal to 1.0");
                txtSDPOC3.Focus();
            }
            else
            {
                errorProvider.SetError(txtSDPOC, "");
            }
        }

        private void label24_Click(object sender, System.EventArgs e)
        {

        }

        private void textBox1_TextChanged(object sender, System.EventArgs e)
        {

        }
    }
}
