using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
// ReSharper disable once CheckNamespace

namespace EVRALIX.EE
{
    /// <summary>
    /// Zooplankton group editor form.
    /// </summary>
    public partial class frmZooplanktonGroup : frmBase
    {

        #region class events

        /// <summary>
        /// Change silica fraction silica fraction must be equal to 1.0
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void txtFSADZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateSilicaFraction())
            {
                // The error is attached to the total box, while focus goes back to the field just
                // edited.
                errorProviderZpl.SetError(txtSilicaFraction, "Value is invalid! Total fraction not equal to 1.0");
                txtFSADZ.Focus();
                return;
            }
            // Clear removes every error on the form, including per-field marks set by the other
            // fraction groups.
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// advanced Particle Silica 
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFSPPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePSilicaFraction())
            {
                errorProviderZpl.SetError(txtPTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                txtFSPPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Silica fraction
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFSAPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePSilicaFraction())
            {
                errorProviderZpl.SetError(txtPTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                txtFSAPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();

        }

        /// <summary>
        /// carbon fraction text updated event
        /// </summary>
        /// <param name="sender">object invoking this method</param>
        /// <param name="e">arguments</param>
        private void txtCarbonFraction_TextChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Advanced Particle Phosphorus inorganic
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFPIPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// validate advanced phosphorus fraction
        /// </summary>
        /// <returns>True if the total fraction is equal to 1.0</returns>
        private bool ValidatePPhosphorusFraction()
        {
            float FPRP = 0f;
            float FPLP = 0f;
            float FPDP = 0f;
            float FPIP = 0f;
            // An empty field counts as zero, so a partly filled set can still be totalled. An
            // unparseable value is flagged and also counts as zero, because TryParse leaves its
            // out value at zero on failure.
            if (txtFPRPZ.Text.Trim() != "" && !float.TryParse(txtFPRPZ.Text,out FPRP))
            {
                errorProviderZpl.SetError(txtFPRPZ, "Value is invalid.");
                txtFPRPZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFPRPZ, "");
            if (txtFPLPZ.Text.Trim() != "" && !float.TryParse(txtFPLPZ.Text, out FPLP))
            {
                errorProviderZpl.SetError(txtFPLPZ, "Value is invalid.");
                txtFPLPZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFPLPZ, "");
            if (txtFPDPZ.Text.Trim() != "" && !float.TryParse(txtFPDPZ.Text, out FPDP))
            {
                errorProviderZpl.SetError(txtFPDPZ, "Value is invalid.");
                txtFPDPZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFPDPZ, "");
            if (txtFPIPZ.Text.Trim() != "" && !float.TryParse(txtFPIPZ.Text, out FPIP))
            {
                errorProviderZpl.SetError(txtFPIPZ, "Value is invalid.");
                txtFPIPZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFPIPZ, "");

            //Calculate Sums  S=FPRPZ+FPLPZ+FPDPZ+FPIPZ
            txtPTotalPhosphorus.Text = string.Format("{0}", (FPRP + FPLP + FPDP + FPIP));
            // The sum must equal 1.0 within 1e-6. For example, 0.25 + 0.25 + 0.25 + 0.25 passes
            // and 0.3 + 0.3 + 0.3 fails.
            return Utilities.IsClose(1.0, (double)(FPRP + FPLP + FPDP + FPIP), 0.000001);
        }

        /// <summary>
        /// Advanced Particle Phosphorus fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFPDPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Phosphorus fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFPLPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Phosphorus fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFPRPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Nitrogen inorganic
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFNIPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Nitrogen fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFNRPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Nitrogen fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFNLPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Nitrogen fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFNDPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Carbon fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFCRPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePCarbonFraction())
            {
                errorProviderZpl.SetError(txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Carbon fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFCLPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePCarbonFraction())
            {
                errorProviderZpl.SetError(txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Advanced Particle Carbon fraction
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event arguments</param>
        private void txtFCDPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePCarbonFraction())
            {
                errorProviderZpl.SetError(txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDPZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }


        /// <summary>
        /// Validates given nitrogen fraction
        /// </summary>
        /// <returns>if the inputs are validated </returns>
        private bool ValidateMNFraction()
        {
            float FDB = 0f;
            float FIB = 0f;
            // As with the other fraction checks, a blank field counts as zero and an unparseable
            // one is flagged and also treated as zero.
            if (txtFNDBZ.Text.Trim() != "" && !float.TryParse(txtFNDBZ.Text,out FDB))
            {
                errorProviderZpl.SetError(txtFNDBZ, "Value is invalid.");
                txtFNDBZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFNDBZ, "");
            if (txtFNIBZ.Text.Trim() != "" && !float.TryParse(txtFNIBZ.Text, out FIB))
            {
                errorProviderZpl.SetError(txtFNIBZ, "Value is invalid.");
                txtFNIBZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFNIBZ, "");

            // The running total is displayed first, and the return value reports whether the two
            // fractions sum to 1.0 within 1e-6.
            txtTotalMN.Text = string.Format("{0}", (FDB + FIB));
            return Utilities.IsClose(1.0, (double)(FDB + FIB), 0.000001);
        }

        
        
        
        
        
        
        /// <summary>
        /// validate the phosphorus fraction total
        /// </summary>
        /// <returns>true if the fraction total equals</returns>
        private bool ValidateMPFraction()
        {
            float FDB = 0f;
            float FIB = 0f;
            if (txtFPDBZ.Text.Trim() != "" && !float.TryParse(txtFPDBZ.Text,out FDB))
            {
                errorProviderZpl.SetError(txtFPDBZ, "Value is invalid.");
                txtFPDBZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFPDBZ, "");
            if (txtFPIBZ.Text.Trim() != "" && !float.TryParse(txtFPIBZ.Text, out FIB))
            {
                errorProviderZpl.SetError(txtFPIBZ, "Value is invalid.");
                txtFPIBZ.Focus();
            }
            else
                errorProviderZpl.SetError(txtFPIBZ, "");

            //Calculate Sums  SPM=FPDBZ+FPIBZ
            txtTotalMP.Text = string.Format("{0}", (FDB + FIB));
            return Utilities.IsClose(1.0, (double)(FDB + FIB),0.000001);
        }

        /// <summary>
        /// Fraction of dissolved biogenic nitrogen in total nitrogen
        /// </summary>
        /// <param name="sender">object invoking</param>
        /// <param name="e">event arguments</param>
        private void txtFNDBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMNFraction())
            {
                errorProviderZpl.SetError(txtTotalMN, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDBZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Fraction of inorganic biogenic nitrogen in total nitrogen
        /// </summary>
        /// <param name="sender">object invoking</param>
        /// <param name="e">event arguments</param>
        private void txtFNIBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMNFraction())
            {
                errorProviderZpl.SetError(txtTotalMN, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIBZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }

        /// <summary>
        /// Fraction of dissolved biogenic phosphorus in total phosphorus
        /// </summary>
        /// <param name="sender">object invoking</param>
        /// <param name="e">event arguments</param>
        private void txtFPDBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMPFraction())
            {
                errorProviderZpl.SetError(txtTotalMP, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDBZ.Focus();
                return;
            }
            errorProviderZpl.Clear();
        }


        /// <summary>
        /// Fraction of inorganic biogenic phosphorus in total phosphorus
        /// </summary>
        /// <param name="sender">object invoking</param>
        /// <param name="e">event arguments</param>
        private void txtFPIBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMPFraction())
            {
                errorProviderZpl.SetError(txtTotalMP, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIBZ.Focus();
                return;
            }
            errorProviderZpl.Clear();  
        }


        /// <summary>
        /// Button event
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void btnBioZones_Click(object sender, EventArgs e)
        {
            // The zone editor works on tmp_wq. The zone count field is refreshed only when the
            // dialog is confirmed.
            frmWQZones zoneEditor = new frmWQZones(tmp_wq, m_zoo, m_grp);
            Utilities.SetControlCenter(this, zoneEditor);
            if (zoneEditor.ShowDialog(this) == DialogResult.OK)
            {
                txtKineticNumZones.Text = tmp_wq.NWQZ.ToString();
            }
        }


        /// <summary>
        /// selected zooplankton group changed
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void cbxAlgae_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            // Before switching groups, the edits shown for the current group are stored back
            // first. Skipping this would lose them.
            GetControls();

            int index = cbxZoo.SelectedIndex;
            // The combo index is zero-based, while the spinner shows a one-based group number.
            if (tmp_classes.Count > 0 && Utilities.IsBetween(index, 0, tmp_classes.Count - 1))
            {
                nudZooIndex.Value = (index + 1);
                m_grp = tmp_classes[index];
                // isLoading blocks the spinner and combo handlers from re-entering while the new
                // group's values are loaded into the controls.
                isLoading = true;
                SetControls();
                SetToolTips();
                isLoading = false;
            }
        }

        /// <summary>
        /// Zooplankton count shave changed
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void txtZooCount_Leave(object sender, EventArgs e)
        {
            int count = 0;
            // A non-numeric or negative count is ignored and leaves the groups untouched. A count
            // of zero empties the list.
            if (int.TryParse(txtZooCount.Text,out count) && count >=0)
            {
                // The list may not exist yet, so it is created before any resize.
                tmp_classes = tmp_classes ?? new List<ZooplanktonClass>();
                int numclass = tmp_classes.Count;
                // numclass starts at the current count. After this loop it never exceeds count, so
                // the growth loop below only runs when the list was shorter than requested.
                for (; numclass > count; numclass--)
                {
                    tmp_classes.RemoveAt(numclass - 1);
                    // Shrinking removes entries from the tail of the list one at a time. Each
                    // removed class also drops its matching entry in tmp_wq, at offset 19 +
                    // m_nalgae + zero-based class position. The index is taken before the loop
                    // decrements numclass, so it points at the class just removed.
                    tmp_wq.RemoveAt(19+m_nalgae+numclass-1); 
                }
                while (numclass < count)
                {
                    numclass++;
                    // Grown classes are numbered from one, so going from 2 to 4 adds "Zoo 3" and
                    // "Zoo 4". Each new class is sized by the current zone count and the model's
                    // algae count.
                    ZooplanktonClass newgrp = new ZooplanktonClass(numclass, tmp_wq.NWQZ,m_wq.Model.NALGAE) { Name = string.Format("Zoo {0}", numclass) };
                    tmp_classes.Add(newgrp);
                }
                int classIndex = cbxZoo.SelectedIndex;
                isLoading = true;
                // The data source is cleared first so that rebinding to the same list refreshes
                // the displayed items. isLoading stays set during the rebind so the selection
                // handler does not push controls into a group while the list is changing.
                cbxZoo.DataSource = null;
                cbxZoo.DataSource = tmp_classes;
                isLoading = false;
                if (tmp_classes.Count > 0)
                {
                    // The previous selection is clamped to the new last index so that it stays in
                    // range after shrinking.
                    cbxZoo.SelectedIndex = Math.Min(classIndex, tmp_classes.Count - 1);
                }
                // The spinner range follows the count. Its value is pulled back into range, and it
                // is set to one whenever groups exist but the value sits at zero.
                nudZooIndex.Maximum = count;
                nudZooIndex.Enabled = count > 0;
                if (nudZooIndex.Value > count)
                {
                    nudZooIndex.Value = count;
                }
                if (nudZooIndex.Value == 0 && count > 0)
                {
                    nudZooIndex.Value = 1;
                }
                // need to create an kinetics
                if (m_zoo == null) { m_zoo = new ZooplanktonModule(m_wq.Model); }
            }
        }

        /// <summary>
        /// Check for enter key pressed
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void txtZooCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the count immediately, the same way leaving the field does.
                this.txtZooCount_Leave(sender, e);
            }
        }

        /// <summary>
        /// index changed
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void nudZooIndex_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading) return;
            // The spinner holds a one-based number. Zero, which is used when the list is empty,
            // maps to -1 and is ignored.
            int index = (int)(nudZooIndex.Value - 1);
            if (Utilities.IsBetween(index, 0, tmp_classes.Count - 1))
            {
                cbxZoo.SelectedIndex = index;
            }
        }

        /// <summary>
        /// leaving names
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void txtName_Leave(object sender, EventArgs e)
        {
            // This compares the control's Name property, not its Text. The combo is rebound only
            // when that comparison finds a difference.
            ischanged = m_grp != null && txtName.Name != m_grp.Name;
            if (ischanged)
            {
                int index = cbxZoo.SelectedIndex;
                isLoading = true;
                cbxZoo.DataSource = null;
                cbxZoo.DataSource = tmp_classes;
                cbxZoo.SelectedIndex = index;
                isLoading = false;
            }
        }

        /// <summary>
        /// change notification
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ischanged = true;
        }

        /// <summary>
        /// key down detection
        /// </summary>
        /// <param name="sender">sender notification</param>
        /// <param name="e">arguments</param>
        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The name is committed to the group only on Enter, and then the combo is rebound
                // so its list shows the new name.
                m_grp.Name = txtName.Text;
                this.txtName_Leave(sender, e);
            }
        }

        /// <summary>
        /// remove the current pop
        /// </summary>
        /// <param name="sender">object sending message</param>
        /// <param name="e">event arguments</param>
        private void btnRemoveZoo_Click(object sender, EventArgs e)
        {
            var index = (int)(nudZooIndex.Value - 1);
            if (tmp_classes.Count > 0 && Utilities.IsBetween(index, 0, tmp_classes.Count - 1))
            {
                if (SystemHelpers.DialogService.Show(
                        string.Format("Are you sure you want to delete Zooplankton '{0}'", tmp_classes[index].Name),
                        EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    tmp_classes.RemoveAt(index);
                    cbxZoo.DataSource = null;
                    cbxZoo.DataSource = tmp_classes;
                    txtZooCount.Text = tmp_classes.Count.ToString();
                    var count = tmp_classes.Count;
                    nudZooIndex.Maximum = count;
                    nudZooIndex.Enabled = count > 0;
                    // With no groups left the spinner minimum drops to zero, which lets the value
                    // clamp down to zero. Otherwise the minimum is one, for a one-based group
                    // number.
                    nudZooIndex.Minimum = count > 0 ? 1 : 0;
                    if (nudZooIndex.Value > count)
                    {
                        nudZooIndex.Value = count;
                    }
                    if (nudZooIndex.Value == 0 && count > 0)
                    {
                        nudZooIndex.Value = 1;
                    }
                    // The tmp_wq entry for this class sits at 19 + m_nalgae + index. For example,
                    // with 3 algae groups, deleting the second zooplankton (index 1) removes entry
                    // 23. This runs after the list and controls are updated, and it uses the index
                    // captured before the RemoveAt.
                    tmp_wq.RemoveAt(19+m_nalgae+index);
                }
            }
        }

        /// <summary>
        /// Cancel Button event
        /// </summary>
        /// <param name="sender">object firing the event</param>
        /// <param name="e">arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel restores the zooplankton data that was saved before editing began, then
            // closes the dialog.
            data.RestoreZoo();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// add a new pop
        /// </summary>
        /// <param name="sender">object invoking the sender</param>
        /// <param name="e">arguments</param>
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            tmp_classes = tmp_classes ?? new List<ZooplanktonClass>();
            var count = tmp_classes.Count;
            count++;
            ZooplanktonClass newgrp =
                new ZooplanktonClass(count, tmp_wq.NWQZ, tmp_wq.Model.NALGAE) { Name = string.Format("Zoo {0}", count) };
            tmp_classes.Add(newgrp);
            txtZooCount.Text = count.ToString();
            int classIndex = cbxZoo.SelectedIndex;
            isLoading = true;
            cbxZoo.DataSource = null;
            cbxZoo.DataSource = tmp_classes;
            isLoading = false;
            if (tmp_classes.Count > 0)
            {
                // The previous selection is restored after the rebind. The list has only grown, so
                // that index is still valid.
                cbxZoo.SelectedIndex = classIndex;
            }
            nudZooIndex.Maximum = count;
            nudZooIndex.Enabled = count > 0;
            nudZooIndex.Minimum = count > 0 ? 1 : 0;
            if (nudZooIndex.Value > count)
            {
                nudZooIndex.Value = count;
            }
            if (nudZooIndex.Value == 0 && count > 0)
            {
                nudZooIndex.Value = 1;
            }
            // need to create an kinetics
            if (m_zoo == null) { m_zoo = new ZooplanktonModule(m_wq.Model); }
            // When the point-source load option of the water quality settings is 2, the
            // zooplankton kinetics are set to match.
            if (m_wq.IWQPSL == 2)
            {
                m_zoo.source_load_option = 2;
            }
        }

        /// <summary>
        /// text changed 
        /// </summary>
        /// <param name="sender">object calling methods</param>
        /// <param name="e">event arguments</param>
        private void txtZooCount_TextChanged(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
