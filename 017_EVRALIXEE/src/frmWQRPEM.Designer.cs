namespace EVRALIX.EE
{
    partial class frmWQRPEM
    {
        private void txtFNDrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNrprTotal, "");
        }
        private void txtFNIrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNrprTotal, "");
        }
        private void txtFPRrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrprTotal, "");
        }
        private void txtFPLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrpr.Focus();
                return;
            }
            errorProviderRPEM.SetError(this.txtFPrprTotal, "");
        }
        private void txtFPDrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrprTotal, "");
        }
        private void txtFPIrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrprTotal, "");
        }
        private void txtFCRLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCRoot())
            {
                errorProviderRPEM.SetError(this.txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrprTotal, "");
        }
        private void txtFCLLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCRoot())
            {
                errorProviderRPEM.SetError(this.txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrprTotal, "");
        }
        private void txtFCDLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCRoot())
            {
                errorProviderRPEM.SetError(this.txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrprTotal, "");
        }
        private void txtFNRLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrprTotal, "");
        }
        private void txtFNLLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrprTotal, "");
        }
        private void txtFNDLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrprTotal, "");
        }
        private void txtFNILrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNILrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrprTotal, "");
        }
        private void txtFPRLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrprTotal, "");
        }
        private void txtFPLLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrprTotal, "");
        }
        private void txtFPDLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDLrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrprTotal, "");
        }
        private void txtFPILrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPILrpr.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrprTotal, "");
        }
        private void txtFCRrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationCEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCrpeTotal, "");
        }
        private void txtFCRLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrpeTotal, "");
        }
        private void txtFCLLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrpeTotal, "");
        }
        private void txtFCDLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrpeTotal, "");
        }
        private void txtFNRLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpeTotal, "");
        }
        private void txtFNLLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpeTotal, "");
        }
        private void txtFNDLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpeTotal, "");
        }
        private void txtFNILrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNILrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpeTotal, "");
        }
        private void txtFPRLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpeTotal, "");
        }
        private void txtFPLLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpeTotal, "");
        }
        private void txtFPDLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpeTotal, "");
        }
        private void txtFPILrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPILrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpeTotal, "");
        }
        private void txtFCLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationCEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCrpeTotal, "");
        }
        private void txtFCDrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationCEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCrpeTotal, "");
        }
        private void txtFNRrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNrpeTotal, "");
        }
        private void txtFNLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNrpeTotal, "");
        }
        private void txtFNDrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNrpeTotal, "");
        }
        private void txtFNIrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNrpeTotal, "");
        }
        private void txtFPRrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrpeTotal, "");
        }
        private void txtFPLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrpeTotal, "");
        }
        private void txtFPDrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrpeTotal, "");
        }
        private void txtFPIrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(this.txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIrpe.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPrpeTotal, "");
        }
        private void txtFCRLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCDetritus())
            {
                errorProviderRPEM.SetError(this.txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrpdTotal, "");
        }
        private void txtFCLLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCDetritus())
            {
                errorProviderRPEM.SetError(this.txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrpdTotal, "");
        }
        private void txtFCDLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCDetritus())
            {
                errorProviderRPEM.SetError(this.txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFCLrpdTotal, "");
        }
        private void txtFNRLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpdTotal, "");
        }
        private void txtFNLLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpdTotal, "");
        }
        private void txtFNDLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpdTotal, "");
        }
        private void txtFNILrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNILrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFNLrpdTotal, "");
        }
        private void txtFPRLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpdTotal, "");
        }
        private void txtFPLLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpdTotal, "");
        }
        private void txtFPDLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDLrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpdTotal, "");
        }
        private void txtFPILrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPILrpd.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtFPLrpdTotal, "");
        }
        private void txtFRPRRPG1_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateG_Class())
            {
                errorProviderRPEM.SetError(this.txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFRPRRPG1.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtGclassTotal, "");
        }
        private void txtFRPRRPG2_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateG_Class())
            {
                errorProviderRPEM.SetError(this.txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFRPRRPG2.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtGclassTotal, "");
        }
        private void txtFRPRRPG3_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateG_Class())
            {
                errorProviderRPEM.SetError(this.txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFRPRRPG3.Focus();
                return;
            }

            errorProviderRPEM.SetError(this.txtGclassTotal, "");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
