using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.Modules;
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
