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
        private void GetValues()
        {
            Model model = tmp_wq.Model;
            if(m_phyto != null && m_phyto.Classes != null)
            {
                // NALGAE comes from the class list before ResizeArrays, so the arrays match the
                // number of groups the user left in the list.
                m_phyto.NALGAE = m_phyto.Classes.Count;
                m_phyto.ResizeArrays();
                if(m_phyto != null) model.NALGAE = m_phyto.NALGAE;
                // IWQSI is recomputed only when the silica class is active; it becomes 1 if at
                // least one group has its silica flag set and 0 otherwise. When silica is
                // inactive, the model's existing value stays as it is.
                if (tmp_wq.Classes[WQ_Constants.NWQ_silica].IsActive)
                {
                    model.WQModule.IWQSI = 0;
                    foreach (PhytoplanktonClass group in m_phyto.Classes)
                    {
                        if (group.silica_active_flag == 1) 
                            model.WQModule.IWQSI = 1;
                    }
                }
            }
          
            if(m_zoo != null)
            m_zoo.ResizeArrays();

            model.NZOOP = m_zoo.NZOOP;

            // The WQ arrays are resized before GetDataFrom copies them into the model, so the
            // model receives arrays sized to the current NWQV, NSMZ and NWQZ.
            m_wq.SD.ResizeISMTSArrays(m_wq.SD.ISMTS, m_wq.NTSSMV);
            m_wq.ResizeWQArrays(m_wq.NWQV, m_wq.NSMZ, m_wq.NWQZ);
            model.WQModule.GetDataFrom(m_wq);
            // This reads CWQSR after the copy, so the series count reflects the data just written
            // to the model.
            model.NCSER[NamedIndexes.NWQSR] = model.WQModule.CWQSR.Count;
            model.ResizeBoundaryArrays(model.NDYE, model.NSED, model.NSND, model.NTOX);

            foreach (BoundaryGroup group in model.BcGroupFlow)
            {
                foreach (BcFlowCell bc in @group.Cells)
                {
                    // Every flow boundary cell gets one WQ point source at the same I/J, linked to
                    // that cell's WQ series index, with XPSL holding one load per WQ variable. The
                    // cells are appended to psCells, which is not cleared first.
                    WQ_PointSource cell = new WQ_PointSource();
                    cell.I = bc.IPS;
                    cell.J = bc.JPS;
                    cell.N = bc.ICSER[NamedIndexes.NWQSR];
                    int n = m_wq.NWQV;
                    ArrayResize.Resize1D(ref cell.XPSL, n);
                    m_wq.psCells.Add(cell);
                }
            }
        }

        private void SetToolTips()
        {
            ToolTip tip = new ToolTip();
            tip.SetToolTip(txtName, "Name of Phytoplankton Group");
            tip.SetToolTip(chkMobility, "Mobility flag");
        }


    

        private void chksilica_active_CheckedChanged(object sender, System.EventArgs e)
        {
            txtFSPR.Enabled = chksilica_active.Checked;
            txtFSAR.Enabled = chksilica_active.Checked;
            txtFSPP.Enabled = chksilica_active.Checked;
            txtFSAP.Enabled = chksilica_active.Checked;
            txtCTZ.Enabled = chksilica_active.Checked;
        }

        private void chkMobility_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mobile groups have no APCM input and no tabPage6, and their minimum is a volumetric
            // concentration; fixed groups use an areal biomass density instead.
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
            // All fraction handlers follow one pattern: the error is shown on the total box, focus
            // returns to the field just edited, and an empty string clears the error.
            if(!ValidatePredationC())
            {
                errorProvider.SetError(txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRP.Focus();
            }
            else
            {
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
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the new count at once, through the same logic as leaving the box.
                txtAlgaeCount_Leave(sender, e);
            }
        }

        private void txtAlgaeCount_Leave(object sender, System.EventArgs e)
        {
            int value = 0;
            // Text that does not parse, or a negative count, is ignored, and the list is left
            // unchanged.
            if (int.TryParse(txtAlgaeCount.Text, out value) && value >= 0)
            {
                // Classes are removed from the end, so the surviving groups keep their positions
                // and settings.
                tmp_classes = tmp_classes ?? new List<PhytoplanktonClass>();
                int n = tmp_classes.Count;
                while (n > value)
                {
                    tmp_classes.RemoveAt(n - 1);

                    if(m_zoo != null && m_zoo.Classes != null)
                    {
                        foreach (ZooplanktonClass group in m_zoo.Classes)
                        {
                            // Each zooplankton group keeps one utilization entry per algae class,
                            // so the entry for the class just removed goes at the same index; this
                            // must run before n is decremented.
                            group.grazing.utilization_of_algae.RemoveAt(n - 1);
                        }
                    }

                    n -= 1;
                    // The offset 19 ties each algae class to a position in tmp_wq, and n has
                    // already been decremented here; trimming from three classes to two removes
                    // tmp_classes entry 2 and then tmp_wq entry 20.
                    tmp_wq.RemoveAt(n - 1 + 19);
                }
                while (n < value)
                {
                    n += 1;
                    // New groups are numbered from 1 and get per-zone arrays sized to the current
                    // NWQZ.
                    tmp_classes.Add(new PhytoplanktonClass(n, tmp_wq.NWQZ) { Name = string.Format("Algae {0}", n) });
                }
                int indx = cbxAlgae.SelectedIndex;
                // Setting DataSource to null and then rebinding forces the combo to show the
                // changed list. isLoading stops the selection handlers from storing controls into
                // the wrong group while the list is rebound.
                isLoading = true;
                cbxAlgae.DataSource = null;
                cbxAlgae.DataSource = tmp_classes;
                isLoading = false;
                // The previous selection is restored only when that index still exists after
                // shrinking.
                if (tmp_classes.Count > 0 && indx < tmp_classes.Count)
                    cbxAlgae.SelectedIndex = indx;

                // The index box is 1-based, and its maximum equals the count, so it is held at 0
                // and disabled when there are no groups.
                nudAlgaeIndex.Maximum = value;

                nudAlgaeIndex.Enabled = value > 0;
                if (nudAlgaeIndex.Value > value)
                    nudAlgaeIndex.Value = value;
                if (nudAlgaeIndex.Value == 0 && value > 0)
                    nudAlgaeIndex.Value = 1;


                if (m_phyto == null)
                    m_phyto = new PhytoplanktonModule(m_wq.Model);
            }
        }

        private void nudAlgaeIndex_ValueChanged(object sender, System.EventArgs e)
        {
            if(isLoading)
                return;

            // This converts the 1-based spinner value to the 0-based combo index.
            int i = (int)nudAlgaeIndex.Value - 1;
            if (tmp_classes.Count > 0 && Utilities.IsBetween(i, 0, tmp_classes.Count - 1))
                cbxAlgae.SelectedIndex = i;
        }

        private void cbxAlgae_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(isLoading)
                return;

            // Switching away from a group whose carbon-to-chlorophyll ratio is zero is refused,
            // and the method returns before GetControls, so nothing from the form is stored.
            if(m_grp != null && Utilities.ParseFlt(txtCChlaR.Text) == 0)
            {
                DialogService.Show($"Carbon to Chlorophyll Ratio of {m_grp.Name} group should not be zero!", "Invalid value");
                txtCChlaR.Focus();
                return;
            }

            // This saves the form into the group that was shown before, while m_grp still refers
            // to it.
            GetControls();

            int i = cbxAlgae.SelectedIndex;
            if (i < 0) return;
            if (tmp_classes.Count > 0 && Utilities.IsBetween(i, 0, tmp_classes.Count - 1))
            {
                // Setting the spinner raises its ValueChanged handler, which selects the same
                // index again and has no further effect.
                nudAlgaeIndex.Value = i + 1; 
                m_grp = tmp_classes[i];
                // isLoading keeps the field handlers from reacting while the controls are filled
                // in from the newly selected group.
                isLoading = true;
                SetControls(m_grp);
                SetToolTips();
                isLoading = false;
            }
        }

        void LoadDefaultValues()
		{
            // A null result means the defaults file holds no entry for this type, and the group is
            // left as it was.
            PhytoplanktonClass grp = m_wq.LoadBiotaDefaultsFromJson(m_grp.group_index, "Data\\biota_defaults.jnp");
            if (grp == null)
            {
                DialogService.Show($"No default parameters are available for the type of '{m_grp.Name}'.", EE_Config.ApplicationName());
                return;
            }
            // The defaults replace parameters only; the group's ID, name, active flag and initial
            // condition stay as they were.
            grp.ID = m_grp.ID;
            grp.Name = m_grp.Name;
            grp.IsActive = m_grp.IsActive;
            grp.IC_Constant = m_grp.IC_Constant;

            // Default zone arrays are sized to the model's current zone count before the current
            // group's zone data replaces them.
            grp.ResizeArrays(tmp_wq.NWQZ);

            //copy the zones parameters
            CopyBioZones(m_grp, grp);

            // The defaults are applied to zone 1 only after the zones are copied, so the other
            // zones keep the group's existing values.
            LoadDefaultZone1(grp);


            // The values are copied into m_grp instead of swapping in grp, so tmp_classes and the
            // combo still refer to the same object.
            m_grp.GetSetting(grp);

            isLoading = true;
            SetControls(m_grp);
            isLoading = false;
        }

        void CopyBioZones( PhytoplanktonClass src, PhytoplanktonClass dst)
        {
            //no src
            if (src == null || dst == null)
                return;

            // The destination's zone count is read before its arrays are replaced, so the copies
            // can be resized back to that count at the end.
            int src_nz = dst.settling_zone != null ? dst.settling_zone.Length : 0;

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
            // When ischanged is true, the combo is rebound so that a new name appears in its list.
            ischanged = m_grp != null && txtName.Name != m_grp.Name;
            if (ischanged)
            {
                int i = cbxAlgae.SelectedIndex;
                isLoading = true;
                cbxAlgae.DataSource = null;
                cbxAlgae.DataSource = tmp_classes;
                cbxAlgae.SelectedIndex = i;
                isLoading = false;
            }
        }

        private void txtName_TextChanged(object sender, System.EventArgs e)
        {
            ischanged = true;
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The name is written to the group here, only when Enter is pressed; the text box
                // alone does not update m_grp.
                m_grp.Name = txtName.Text;
                txtName_Leave(sender, e);
            }
        }

        private void btnBioZones_Click(object sender, System.EventArgs e)
        {
            // The zone editor shows velocity limits only for a mobile group that has a velocity
            // limitation option chosen; all other groups show growth zones.
            WQZones zonetype = cboVel_Limit.SelectedIndex > 0 && chkMobility.Checked ? WQZones.Bio_Vel_Limit : WQZones.Bio_No_Vel_Limit;
            frmWQZones z = new frmWQZones(tmp_wq, m_phyto, m_grp, zonetype);
            this.SetControlCenter(z);
            // The zone count may change in the editor, so the displayed count is refreshed after
            // OK.
            if( z.ShowDialog(this) == DialogResult.OK )
                txtKineticNumZones.Text = tmp_wq.NWQZ.ToString();
        }

        private void txtSDPON1_TextChanged(object sender, System.EventArgs e)
        {
            // The three settling fractions of particulate organic N, P or C going to the sediment
            // classes must sum to 1.0, and each total box shows an error until they do.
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
