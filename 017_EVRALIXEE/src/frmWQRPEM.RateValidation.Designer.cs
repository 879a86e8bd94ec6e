namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase
    {
        #region Rates

        private bool ValidateRate()
        {
            bool valid = true;
            float fTemp;

            if (txtMaxGrowthRate.Text.Trim() != "" && !float.TryParse(txtMaxGrowthRate.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblMaxGrowthRate, "Maximum Growth Rate is invalid.");
                this.txtMaxGrowthRate.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblMaxGrowthRate, "");
            }

            if (txtFracPT2Root.Text.Trim() != "" && !float.TryParse(txtFracPT2Root.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(txtFracPT2Root, "Fraction of Production Transferred to Roots is invalid.");
                this.txtFracPT2Root.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txtFracPT2Root, "");
            }

            if (txtMaxRRate.Text.Trim() != "" && !float.TryParse(txtMaxRRate.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblMaxRRate, "Maximum Respiration Rate is invalid.");
                this.txtMaxRRate.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblMaxRRate, "");
            }

            if (txtNonRLostRate.Text.Trim() != "" && !float.TryParse(txtNonRLostRate.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblNonRLostRate, "Non-Respiration Loss Rate is invalid.");
                this.txtNonRLostRate.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblNonRLostRate, "");
            }

            if (txtFractionNonRL2D.Text.Trim() != "" && !float.TryParse(txtFractionNonRL2D.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(txtFractionNonRL2D, "Fraction of Non-Respiration Loss to Detritus is invalid.");
                this.txtFractionNonRL2D.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txtFractionNonRL2D, "");
            }

            if (txtNPHS.Text.Trim() != "" && !float.TryParse(txtNPHS.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblNPHS, "Nitrogen Preference Half-Saturation is invalid.");
                this.txtNPHS.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblNPHS, "");
            }

            if (txtMaxLightOSG.Text.Trim() != "" && !float.TryParse(txtMaxLightOSG.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblMaxLightOSG, "Maximum Light for Optimum Shoot Growth is invalid.");
                this.txtMaxLightOSG.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblMaxLightOSG, "");
            }

            if (txtSSS.Text.Trim() != "" && !float.TryParse(txtSSS.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblSSS, "Self-Shading of Shoots is invalid.");
                this.txtSSS.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblSSS, "");
            }

            if (txtConstantIrradiance.Text.Trim() != "" && !float.TryParse(txtConstantIrradiance.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblConstantIrradiance, "Half-Saturation Constant for Light is invalid.");
                this.txtConstantIrradiance.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblConstantIrradiance, "");
            }

            if (txtMaxRRateForPR.Text.Trim() != "" && !float.TryParse(txtMaxRRateForPR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblMaxRRateForPR, "Maximum Respiration Rate for Plant Roots is invalid.");
                this.txtMaxRRateForPR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblMaxRRateForPR, "");
            }

            if (txtNonRLossRateForPR.Text.Trim() != "" && !float.TryParse(txtNonRLossRateForPR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblNonRLossRateForPR, "Non-Respiration Loss Rate for Plant Roots is invalid.");
                this.txtNonRLossRateForPR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblNonRLossRateForPR, "");
            }

            if (txtLossRRateForPR.Text.Trim() != "" && !float.TryParse(txtLossRRateForPR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblLossRRateForPR, "Loss Rate for Plant Detritus is invalid.");
                this.txtLossRRateForPR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblLossRRateForPR, "");
            }

            if (txtCCT.Text.Trim() != "" && !float.TryParse(txtCCT.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblCCTUnit, "Constant Carbon Transport is invalid.");
                this.txtCCT.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblCCTUnit, "");
            }

            if (txtHSSolarRatio.Text.Trim() != "" && !float.TryParse(txtHSSolarRatio.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 2;
                this.errorProviderRPEM.SetError(lblHSRSSUnit, "Half-Saturation Solar Ratio at Shoot Surface is invalid.");
                this.txtHSSolarRatio.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblHSRSSUnit, "");
            }

            return valid;
        }

        #endregion

        private bool ValidateNutrient()
        {
            bool valid = true;
            float fTemp;

            if (txtNHSUFW.Text.Trim() != "" && !float.TryParse(txtNHSUFW.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblNHSUFW, "Nitrogen Half-Saturation Uptake from Water is invalid.");
                this.txtNHSUFW.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblNHSUFW, "");
            }

            if (txtNHSUFB.Text.Trim() != "" && !float.TryParse(txtNHSUFB.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblNHSUFB, "Nitrogen Half-Saturation Uptake from Bed is invalid.");
                this.txtNHSUFB.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblNHSUFB, "");
            }

            if (txtPHSUFW.Text.Trim() != "" && !float.TryParse(txtPHSUFW.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPHSUFW, "Phosphorus Half-Saturation Uptake from Water is invalid.");
                this.txtPHSUFW.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPHSUFW, "");
            }

            if (txtPHSUFB.Text.Trim() != "" && !float.TryParse(txtPHSUFB.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPHSUFB, "Phosphorus Half-Saturation Uptake from Bed is invalid.");
                this.txtPHSUFB.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPHSUFB, "");
            }

            if (txtNHSUW.Text.Trim() != "" && !float.TryParse(txtNHSUW.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblNHSUW, "Nitrogen Half-Saturation Uptake from Water is invalid.");
                this.txtNHSUW.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblNHSUW, "");
            }

            if (txtPHSUW.Text.Trim() != "" && !float.TryParse(txtPHSUW.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPHSUW, "Phosphorus Half-Saturation Uptake from Water is invalid.");
                this.txtPHSUW.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPHSUW, "");
            }

            if (txtPSOTCR.Text.Trim() != "" && !float.TryParse(txtPSOTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPSOTCR, "Plant Shoot Oxygen to Carbon Ratio is invalid.");
                this.txtPSOTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPSOTCR, "");
            }

            if (txtPSNTCR.Text.Trim() != "" && !float.TryParse(txtPSNTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPSNTCR, "Plant Shoot Nitrogen to Carbon Ratio is invalid.");
                this.txtPSNTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPSNTCR, "");
            }

            if (txtPSPTCR.Text.Trim() != "" && !float.TryParse(txtPSPTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPSPTCR, "Plant Shoot Phosphorus to Carbon Ratio is invalid.");
                this.txtPSPTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPSPTCR, "");
            }

            if (txtPRNTCR.Text.Trim() != "" && !float.TryParse(txtPRNTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPRNTCR, "Plant Root Nitrogen to Carbon Ratio is invalid.");
                this.txtPRNTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPRNTCR, "");
            }

            if (txtPRPTCR.Text.Trim() != "" && !float.TryParse(txtPRPTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblPRPTCR, "Plant Root Phosphorus to Carbon Ratio is invalid.");
                this.txtPRPTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblPRPTCR, "");
            }

            if (txtEOTCR.Text.Trim() != "" && !float.TryParse(txtEOTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblEOTCR, "Epiphyte Oxygen to Carbon Ratio is invalid.");
                this.txtEOTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblEOTCR, "");
            }

            if (txtENTCR.Text.Trim() != "" && !float.TryParse(txtENTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblENTCR, "Epiphyte Nitrogen to Carbon Ratio is invalid.");
                this.txtENTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblENTCR, "");
            }

            if (txtEPTCR.Text.Trim() != "" && !float.TryParse(txtEPTCR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 3;
                this.errorProviderRPEM.SetError(lblEPTCR, "Epiphyte Phosphorus to Carbon Ratio is invalid.");
                this.txtEPTCR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblEPTCR, "");
            }

            return valid;
        }

        private bool ValidateRSTemperature()
        {
            bool valid = true;
            float fTemp;

            if (txtUOTRP_Growth.Text.Trim() != "" && !float.TryParse(txtUOTRP_Growth.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(lblUOTRP_Growth, "Upper Optimal Temperature Range for Production is invalid.");
                this.txtUOTRP_Growth.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblUOTRP_Growth, "");
            }

            if (txtLOTRP_Growth.Text.Trim() != "" && !float.TryParse(txtLOTRP_Growth.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(lblLOTRP_Growth, "Lower Optimal Temperature Range for Production is invalid.");
                this.txtLOTRP_Growth.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblLOTRP_Growth, "");
            }

            if (txt_ETAUL_Growth.Text.Trim() != "" && !float.TryParse(txt_ETAUL_Growth.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txt_ETAUL_Growth, "Effect of Temperature Above Upper Limit is invalid.");
                this.txt_ETAUL_Growth.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txt_ETAUL_Growth, "");
            }

            if (txt_ETBLL_Growth.Text.Trim() != "" && !float.TryParse(txt_ETBLL_Growth.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txt_ETBLL_Growth, "Effect of Temperature Below Lower Limit: is invalid.");
                this.txt_ETBLL_Growth.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txt_ETBLL_Growth, "");
            }

            if (txtUOTRP_SR.Text.Trim() != "" && !float.TryParse(txtUOTRP_SR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txtUOTRP_SR, "Upper Optimal Temperature Range for Production is invalid.");
                this.txtUOTRP_SR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txtUOTRP_SR, "");
            }

            if (txtLOTRP_SR.Text.Trim() != "" && !float.TryParse(txtLOTRP_SR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(lblLOTRP_SR, "Lower Optimal Temperature Range for Production is invalid.");
                this.txtLOTRP_SR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblLOTRP_SR, "");
            }

            if (txt_ETAUL_SR.Text.Trim() != "" && !float.TryParse(txt_ETAUL_SR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txt_ETAUL_SR, "Effect of Temperature Above Upper Limit is invalid.");
                this.txt_ETAUL_SR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txt_ETAUL_SR, "");
            }

            if (txt_ETBLL_SR.Text.Trim() != "" && !float.TryParse(txt_ETBLL_SR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txt_ETBLL_SR, "Effect of Temperature Below Lower Limit is invalid.");
                this.txt_ETBLL_SR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txt_ETBLL_SR, "");
            }


            if (txtUOTRP_RR.Text.Trim() != "" && !float.TryParse(txtUOTRP_RR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(lblUOTRP_RR, "Upper Optimal Temperature Range for Production is invalid.");
                this.txtUOTRP_RR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblUOTRP_RR, "");
            }

            if (txtLOTRP_RR.Text.Trim() != "" && !float.TryParse(txtLOTRP_RR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(lblLOTRP_RR, "Lower Optimal Temperature Range for Production is invalid.");
                this.txtLOTRP_RR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(lblLOTRP_RR, "");
            }

            if (txt_ETAUL_RR.Text.Trim() != "" && !float.TryParse(txt_ETAUL_RR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txt_ETAUL_RR, "Effect of Temperature Above Upper Limit is invalid.");
                this.txt_ETAUL_RR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txt_ETAUL_RR, "");
            }

            if (txt_ETBLL_RR.Text.Trim() != "" && !float.TryParse(txt_ETBLL_RR.Text, out fTemp))
            {
                this.tabControlRPEM.SelectedIndex = 4;
                this.errorProviderRPEM.SetError(txt_ETBLL_RR, "Effect of Temperature Below Lower Limit is invalid.");
                this.txt_ETBLL_RR.Focus();
                valid = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(txt_ETBLL_RR, "");
            }

            return valid;
        }
    }
}
