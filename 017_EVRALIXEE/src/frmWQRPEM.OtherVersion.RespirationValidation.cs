using System;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;


namespace EVRALIX.EE
{
	public partial class frmWQRPEM : frmBase
	{
		//bool ValidateRSEpiphyte()
		private bool ValidateRSEpiphyte()
		{
			// Each check runs independently of the others, so every invalid field gets marked in
			// one pass. The last failing field ends up with focus and selects the tab.
			bool result = true;
			// Only the success of TryParse matters in this method. The parsed number is discarded
			// and never read.
			float value = 0.0f;

			//maximum growth rate
			if (!txtMGREpiphytes.Text.Trim().Equals("") && !float.TryParse(txtMGREpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblMGREpiphytes, "Maximum Growth Rate for Epiphytes is invalid.");
				txtMGREpiphytes.Focus();
				result = false;
			}
			else
			{
				// Clearing the mark on success is required, because the error provider keeps a
				// message until it is reset to an empty string.
				errorProviderRPEM.SetError(lblMGREpiphytes, "");
			}

			//maximum respiration rate
			if (!txtMRREpiphytes.Text.Trim().Equals("") && !float.TryParse(txtMRREpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(txtMRREpiphytes, "Maximum Respiration Rate for Epiphytes is invalid.");
				txtMRREpiphytes.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtMRREpiphytes, "");
			}

			//Non-Respiration Loss Rate for Epiphytes (d1)
			if (!txtNRLREpiphytes.Text.Trim().Equals("") && !float.TryParse(txtNRLREpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblNRLREpiphytes, "Non-Respiration Loss Rate for Epiphytes is invalid.");
				txtNRLREpiphytes.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblNRLREpiphytes, "");
			}

			//Half-Saturation Coefficient for Nutrient Limitation (kmnG)
			if (!txtNHSEpiphytes.Text.Trim().Equals("") && !float.TryParse(txtNHSEpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblNHSEpiphytes, "Nitrogen Half-Saturation for Epiphytes is invalid.");
				txtNHSEpiphytes.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblNHSEpiphytes, "");
			}

			//carbon to chlorophyll ratio epiphytes
			if (!txtCCREpiphytes.Text.Trim().Equals("") && !float.TryParse(txtCCREpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblCCREpiphytes, "Carbon-to-Chlorophyll Ratio for Epiphytes is invalid.");
				txtCCREpiphytes.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblCCREpiphytes, "");
			}

			//light extinction coff
			if (!txtLECDEpiphytes.Text.Trim().Equals("") && !float.TryParse(txtLECDEpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblLECDEpiphytes, "Light Extinction Coefficient due to  Epiphytes is invalid.");
				txtLECDEpiphytes.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblLECDEpiphytes, "");
			}

			//light extinction coff
			if (!txtLECDEpiphytes.Text.Trim().Equals("") && !float.TryParse(txtLECDEpiphytes.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblLECDEpiphytes, "Light Extinction Coefficient due to  Epiphytes is invalid.");
				txtLECDEpiphytes.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblLECDEpiphytes, "");
			}

			//Max. Light for Optimum Epiphyte Growth
			if (!txtMaxOSSWEpiphyteGrowth.Text.Trim().Equals("") && !float.TryParse(txtMaxOSSWEpiphyteGrowth.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblMaxOSSWEpiphyteGrowth, "Max. Light for Optimum Epiphyte Growth is invalid.");
				txtMaxOSSWEpiphyteGrowth.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblMaxOSSWEpiphyteGrowth, "");
			}


			//Upper Optimal Temperature Range for Production
			if (!txtUOTRProduction.Text.Trim().Equals("") && !float.TryParse(txtUOTRProduction.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblUOTRProduction, "Upper Optimal Temperature Range for Production is invalid.");
				txtUOTRProduction.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblUOTRProduction, "");
			}

			//Lower Optimal Temperature Range for Production
			if (!txtLOTRProduction.Text.Trim().Equals("") && !float.TryParse(txtLOTRProduction.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblLOTRProduction, "Lower Optimal Temperature Range for Production is invalid.");
				txtLOTRProduction.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblLOTRProduction, "");
			}

			//Temperature Adjustment Factor 1 , Effect of Temperature Above The Upper Limit.
			if (!txtETAUL.Text.Trim().Equals("") && !float.TryParse(txtETAUL.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(txtETAUL, "Effect of Temperature Above Upper Limit is invalid.");
				txtETAUL.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtETAUL, "");
			}

			//Temperature Adjustment Factor 2 , Temperature Below The Lower Limit
			if (!txtETBLL.Text.Trim().Equals("") && !float.TryParse(txtETBLL.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(txtETBLL, "Effect of Temperature Below Lower Limit is invalid.");
				txtETBLL.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtETBLL, "");
			}


			//Upper Optimal Temperature Range for Production
			if (!txtUOTRP.Text.Trim().Equals("") && !float.TryParse(txtUOTRP.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblUOTRP, "Upper Optimal Temperature Range for Production is invalid.");
				txtUOTRP.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblUOTRP, "");
			}

			//Lower Optimal Temperature Range for Production
			if (!txtLOTRPEpiphyte.Text.Trim().Equals("") && !float.TryParse(txtLOTRPEpiphyte.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(lblLOTRPEpiphyte, "Lower Optimal Temperature Range for Production is invalid.");
				txtLOTRPEpiphyte.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(lblLOTRPEpiphyte, "");
			}

			//Temperature Adjustment Factor 1 , Effect of Temperature Above The Upper Limit.
			if (!txtETAULEpiphyte.Text.Trim().Equals("") && !float.TryParse(txtETAULEpiphyte.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(txtETAULEpiphyte, "Effect of Temperature Above Upper Limit is invalid.");
				txtETAULEpiphyte.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtETAULEpiphyte, "");
			}

			//Temperature Adjustment Factor 2 , Temperature Below The Lower Limit
			if (!txtETBLLEpiphyte.Text.Trim().Equals("") && !float.TryParse(txtETBLLEpiphyte.Text, out value))
			{
				tabControlRPEM.SelectedIndex = 5;
				errorProviderRPEM.SetError(txtETBLLEpiphyte, "Effect of Temperature Below Lower Limit is invalid.");
				txtETBLLEpiphyte.Focus();
				result = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtETBLLEpiphyte, "");
			}

			return result;
		}

		//bool ValidateData()
		private bool ValidateData()
		{
			// The && operator stops at the first group that fails. Groups after the failing one
			// are not run, and their fields keep whatever marks they had before.
			return ValidateRPEMIC() && ValidateRate() && ValidateNutrient() && ValidateRSTemperature() && ValidateRSEpiphyte()
					&& ValidateFactorDecay() && ValidateDataFactorRespiration() && ValidateG_Class();
		}

		//bool ValidateFactorDecay()
		private bool ValidateFactorDecay()
		{
			// The decay checks for shoot, root, epiphyte and detritus run in this order.
			// Evaluation stops at the first one that returns false.
			return ValidateDecayCShoot() && ValidateDecayPShoot() && ValidateDecayNShoot() && ValidateDecayCRoot() && ValidateDecayPRoot() && ValidateDecayNRoot()
					&& ValidateDecayCEpiphyte() && ValidateDecayPEpiphyte() && ValidateDecayNEpiphyte() && ValidateDecayCDetritus() && ValidateDecayPDetritus() && ValidateDecayNDetritus();
		}

		//bool ValidateDataFactorRespiration() 
		private bool ValidateDataFactorRespiration()
		{
			//Factor Respiration
			return ValidateRespirationCShoot() && ValidateRespirationPShoot() && ValidateRespirationNShoot() && ValidateRespirationCRoot() && ValidateRespirationPRoot()
					&& ValidateRespirationNRoot() && ValidateRespirationCEpiphyte() && ValidateRespirationPEpiphyte() && ValidateRespirationNEpiphyte();
		}

		//frmWQRPEM_HelpButtonClicked()
		private void frmWQRPEM_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}

		//frmWQRPEM_HelpRequested

		private void frmWQRPEM_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// The sender is cast here but not used. Help is shown for the whole form regardless of
			// which control asked for it.
			Control ctl = sender as Control;
			CommonLib.ShowHelp(this);

			// Marking the event as handled stops it from passing on to the parent control.
			hlpevent.Handled = true;
		}

		//txtFCRrps_TextChanged()
		private void txtFCRrps_TextChanged(object sender, System.EventArgs e)
		{
			// ValidateRespirationCShoot already marks the total box when the sum is off. Here
			// focus is then moved back to the edited struct field, so the user can keep typing.
			if (!ValidateRespirationCShoot())
			{
				// While the form is loading, the validator returns true, so this branch is not
				// reached.
				errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
				txtFCRrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "");
			}
		}

		//	ValidateRespirationCShoot()
		private bool ValidateRespirationCShoot()
		{
			// During loading the text boxes are filled one at a time. Partial sums at that stage
			// would flag errors, so the check is skipped until loading is done.
			if (isLoading)
			{
				return true;
			}

			// Each fraction starts at zero. TryParse sets its out variable to 0 when it fails, so
			// a blank or unparsable field adds 0 to the sum.
			float carbonbio = 0.0f;                    //Fraction of Bio in Active Metabolism - Carbon
			float carbonstruct = 0.0f;                 //Fraction of Struct in Active Metabolism - Carbon
			float creproduction = 0.0f;                //Fraction of Repro in Active Metabolism - Carbon
			bool fieldsValid = true;

			//Fraction of Bio in Active Metabolism - Carbon
			if (!txtFCLrps.Text.Trim().Equals("") && !float.TryParse(txtFCLrps.Text, out carbonbio))
			{
				tabControlRPEM.SelectedIndex = 6;
				// The inner tab index selects the shoot page. The root validators use index 1
				// instead.
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFCLrps, "Value is invalid.");
				txtFCLrps.Focus();
				fieldsValid = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtFCLrps, "");
			}

			//Fraction of Struct in Active Metabolism - Carbon
			if (!txtFCRrps.Text.Trim().Equals("") && !float.TryParse(txtFCRrps.Text, out carbonstruct))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFCRrps, "Value is invalid.");
				txtFCRrps.Focus();
				fieldsValid = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtFCRrps, "");
			}

			//Fraction of Repro in Active Metabolism - Carbon
			if (!txtFCDrps.Text.Trim().Equals("") && !float.TryParse(txtFCDrps.Text, out creproduction))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFCDrps, "Value is invalid.");
				txtFCDrps.Focus();
				fieldsValid = false;
			}
			else
			{
				errorProviderRPEM.SetError(txtFCDrps, "");
			}

			//Total of all carbon in Active Metabolism
			txtFCrpsTotalCarbon.Text = string.Format("{0}", carbonbio + carbonstruct + creproduction);
			// The float sum is compared with 1.0 within a tolerance of 1e-06. For example, 0.1 +
			// 0.2 + 0.7 may not be exactly 1 in float, but it still passes. A sum of 0.999 fails.
			bool isValid = Utilities.IsClose(1.0, carbonbio + carbonstruct + creproduction, 1e-06);
			if (!(isValid))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
				txtFCrpsTotalCarbon.Focus();
				// Returning early here gives the same result as the final return below.
				return isValid;
			}
			else
			{
				errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "");
			}

			return isValid && fieldsValid;
		}

		//ValidateRespirationNShoot()
		private bool ValidateRespirationNShoot()
		{
			// The nitrogen total is skipped during loading for the same reason as the carbon
			// total.
			if (isLoading)
			{
				return true;
			}

			float nitrogenstruct = 0.0f;               //Fraction of Struct in Active Metabolism - Nitrogen
			float fBioAM = 0.0f;                       //Fraction of Bio in Active Metabolism - Nitrogen
			float fDetritusAM = 0.0f;                  //Fraction of Detritus in Active Metabolism - Nitrogen
			float nitrogeninert = 0.0f;                //Fraction of Inert in Active Metabolism - Nitrogen

			//Fraction of Struct in Active Metabolism - Nitrogen
			if (!txtFNRrps.Text.Trim().Equals("") && !float.TryParse(txtFNRrps.Text, out fBioAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFNRrps, "Value is invalid.");
				txtFNRrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNRrps, "");
			}

			//Fraction of Bio in Active Metabolism - Nitrogen
			if (!txtFNLrps.Text.Trim().Equals("") && !float.TryParse(txtFNLrps.Text, out nitrogenstruct))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFNLrps, "Value is invalid.");
				txtFNLrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNLrps, "");
			}

			//Fraction of Detritus in Active Metabolism - Nitrogen
			if (!txtFNDrps.Text.Trim().Equals("") && !float.TryParse(txtFNDrps.Text, out fDetritusAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFNDrps, "Value is invalid.");
				txtFNDrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNDrps, "");
			}

			//Fraction of Inert in Active Metabolism - Nitrogen
			if (!txtFNIrps.Text.Trim().Equals("") && !float.TryParse(txtFNIrps.Text, out nitrogeninert))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFNIrps, "Value is invalid.");
				txtFNIrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNIrps, "");
			}

			//Total of all Nitrogen in Active Metabolism
			txtFNrpsTotal.Text = string.Format("{0}", nitrogenstruct + fBioAM + fDetritusAM + nitrogeninert);
			bool isValid = Utilities.IsClose(1.0, nitrogenstruct + fBioAM + fDetritusAM + nitrogeninert, 1e-06);
			if (!(isValid))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
				txtFNrpsTotal.Focus();
				return isValid;
			}
			else
			{
				errorProviderRPEM.SetError(txtFNrpsTotal, "");
			}

			return isValid;
		}

		//ValidateRespirationPShoot()
		private bool ValidateRespirationPShoot()
		{
			// The phosphorus total is skipped during loading for the same reason as the carbon
			// total.
			if (isLoading)
			{
				return true;
			}

			float fBioAM = 0.0f;                       //Fraction of Bio in Active Metabolism - Phosphorus
			float pstruct = 0.0f;                      //Fraction of Struct in Active Metabolism - Phosphorus
			float fDetritusAM = 0.0f;                  //Fraction of Detritus in Active Metabolism - Phosphorus
			// The inert fraction is held in f. A blank entry here adds 0 to the total.
			float f = 0.0f;                            //Fraction of Inert in Active Metabolism - Phosphorus

			//Fraction of Bio in Active Metabolism - Phosphorus
			if (!txtFPRrps.Text.Trim().Equals("") && !float.TryParse(txtFPRrps.Text, out fBioAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFPRrps, "Value is invalid.");
				txtFPRrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPRrps, "");
			}

			//Fraction of Struct in Active Metabolism - Phosphorus
			if (!txtFPLrps.Text.Trim().Equals("") && !float.TryParse(txtFPLrps.Text, out pstruct))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFPLrps, "Value is invalid.");
				txtFPLrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPLrps, "");
			}

			//Fraction of Detritus in Active Metabolism - Phosphorus
			if (!txtFPDrps.Text.Trim().Equals("") && !float.TryParse(txtFPDrps.Text, out fDetritusAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFPDrps, "Value is invalid.");
				txtFPDrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPDrps, "");
			}

			//Fraction of Inert in Active Metabolism  - Phosphorus
			if (!txtFPIrps.Text.Trim().Equals("") && !float.TryParse(txtFPIrps.Text, out f))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFPIrps, "Value is invalid.");
				txtFPIrps.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPIrps, "");
			}

			//Total of all Phosphorus in Active Metabolism
			txtFPrpsTotal.Text = string.Format("{0}", pstruct + fBioAM + fDetritusAM + f);
			bool isValid = Utilities.IsClose(1.0, pstruct + fBioAM + fDetritusAM + f, 1e-06);
			if (!(isValid))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 0;
				errorProviderRPEM.SetError(txtFPrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
				txtFPrpsTotal.Focus();
				return isValid;
			}
			else
			{
				errorProviderRPEM.SetError(txtFPrpsTotal, "");
			}

			return isValid;
		}

		//ValidateRespirationCRoot()
		private bool ValidateRespirationCRoot()
		{
			if (isLoading)
			{
				return true;
			}

			float carbonbio = 0.0f;                    //Fraction of Bio in Active Metabolism - Carbon
			float carbonstruct = 0.0f;                 //Fraction of Struct in Active Metabolism - Carbon
			float rootreproduction = 0.0f;             //Fraction of Repro in Active Metabolism - Carbon

			//Fraction of Bio in Active Metabolism - Carbon
			if (!txtFCLrpr.Text.Trim().Equals("") && !float.TryParse(txtFCLrpr.Text, out carbonbio))
			{
				tabControlRPEM.SelectedIndex = 6;
				// Index 1 of the inner tab control selects the root page, so the marked root field
				// becomes visible.
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFCLrpr, "Value is invalid.");
				txtFCLrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFCLrpr, "");
			}

			//Fraction of Struct in Active Metabolism - Carbon
			if (!txtFCRrpr.Text.Trim().Equals("") && !float.TryParse(txtFCRrpr.Text, out carbonstruct))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFCRrpr, "Value is invalid.");
				txtFCRrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFCRrpr, "");
			}

			//Fraction of Repro in Active Metabolism - Carbon
			if (!txtFCDrpr.Text.Trim().Equals("") && !float.TryParse(txtFCDrpr.Text, out rootreproduction))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFCDrpr, "Value is invalid.");
				txtFCDrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFCDrpr, "");
			}

			//Total of all carbon in Active Metabolism
			txtFCrprTotal.Text = string.Format("{0}", carbonbio + carbonstruct + rootreproduction);
			bool isValid = Utilities.IsClose(1.0, carbonbio + carbonstruct + rootreproduction, 1e-06);
			if (!(isValid))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFCrprTotal, "Value is invalid! Total fraction not equal to 1.0");
				txtFCrprTotal.Focus();
				return isValid;
			}
			else
			{
				errorProviderRPEM.SetError(txtFCrprTotal, "");
			}

			return isValid;
		}

		//ValidateRespirationNRoot()
		private bool ValidateRespirationNRoot()
		{
			if (isLoading)
			{
				return true;
			}

			float nitrogenstruct = 0.0f;               //Fraction of Struct in Active Metabolism - Nitrogen
			float fBioAM = 0.0f;                       //Fraction of Bio in Active Metabolism - Nitrogen
			float fDetritusAM = 0.0f;                  //Fraction of Detritus in Active Metabolism - Nitrogen
			float f = 0.0f;                            //Fraction of Inert in Active Metabolism - Nitrogen

			//Fraction of Struct in Active Metabolism - Nitrogen
			if (!txtFNRrpr.Text.Trim().Equals("") && !float.TryParse(txtFNRrpr.Text, out fBioAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFNRrpr, "Value is invalid.");
				txtFNRrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNRrpr, "");
			}

			//Fraction of Bio in Active Metabolism - Nitrogen
			if (!txtFNLrpr.Text.Trim().Equals("") && !float.TryParse(txtFNLrpr.Text, out nitrogenstruct))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFNLrpr, "Value is invalid.");
				txtFNLrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNLrpr, "");
			}

			//Fraction of Detritus in Active Metabolism - Nitrogen
			if (!txtFNDrpr.Text.Trim().Equals("") && !float.TryParse(txtFNDrpr.Text, out fDetritusAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFNDrpr, "Value is invalid.");
				txtFNDrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNDrpr, "");
			}

			//Fraction of Inert in Active Metabolism - Nitrogen
			if (!txtFNIrpr.Text.Trim().Equals("") && !float.TryParse(txtFNIrpr.Text, out f))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFNIrpr, "Value is invalid.");
				txtFNIrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFNIrpr, "");
			}

			//Total of all Nitrogen in Active Metabolism
			txtFNrprTotal.Text = string.Format("{0}", nitrogenstruct + fBioAM + fDetritusAM + f);
			bool isValid = Utilities.IsClose(1.0, nitrogenstruct + fBioAM + fDetritusAM + f, 1e-06);
			if (!(isValid))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
				txtFNrprTotal.Focus();
				return isValid;
			}
			else
			{
				errorProviderRPEM.SetError(txtFNrprTotal, "");
			}

			return isValid;
		}

		//ValidateRespirationPRoot()
		private bool ValidateRespirationPRoot()
		{
			if (isLoading)
			{
				return true;
			}

			float fBioAM = 0.0f;                       //Fraction of Bio in Active Metabolism - Phosphorus
			float pstruct = 0.0f;                      //Fraction of Struct in Active Metabolism - Phosphorus
			float fDetritusAM = 0.0f;                  //Fraction of Detritus in Active Metabolism - Phosphorus
			float f = 0.0f;                            //Fraction of Inert in Active Metabolism - Phosphorus

			//Fraction of Bio in Active Metabolism - Phosphorus
			if (!txtFPRrpr.Text.Trim().Equals("") && !float.TryParse(txtFPRrpr.Text, out fBioAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFPRrpr, "Value is invalid.");
				txtFPRrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPRrpr, "");
			}

			//Fraction of Struct in Active Metabolism - Phosphorus
			if (!txtFPLrpr.Text.Trim().Equals("") && !float.TryParse(txtFPLrpr.Text, out pstruct))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFPLrpr, "Value is invalid.");
				txtFPLrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPLrpr, "");
			}

			//Fraction of Detritus in Active Metabolism - Phosphorus
			if (!txtFPDrpr.Text.Trim().Equals("") && !float.TryParse(txtFPDrpr.Text, out fDetritusAM))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFPDrpr, "Value is invalid.");
				txtFPDrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPDrpr, "");
			}

			//Fraction of Inert in Active Metabolism  - Phosphorus
			if (!txtFPIrpr.Text.Trim().Equals("") && !float.TryParse(txtFPIrpr.Text, out f))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFPIrpr, "Value is invalid.");
				txtFPIrpr.Focus();
			}
			else
			{
				errorProviderRPEM.SetError(txtFPIrpr, "");
			}

			//Total of all Phosphorus in Active Metabolism
			txtFPrprTotal.Text = string.Format("{0}", pstruct + fBioAM + fDetritusAM + f);
			bool isValid = Utilities.IsClose(1.0, pstruct + fBioAM + fDetritusAM + f, 1e-06);
			if (!(isValid))
			{
				tabControlRPEM.SelectedIndex = 6;
				tabControl1.SelectedIndex = 1;
				errorProviderRPEM.SetError(txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
				txtFPrprTotal.Focus();
				return isValid;
			}
			else
			{
				errorProviderRPEM.SetError(txtFPrprTotal, "");
			}

			return isValid;
		}
	}
}
