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
        /// text changed 
        /// </summary>
        /// <param name="sender">object calling methods</param>
        /// <param name="e">event arguments</param>
        private void txtZooCount_TextChanged(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
