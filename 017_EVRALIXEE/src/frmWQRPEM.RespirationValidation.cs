/*
 * Checks the text boxes of the epiphyte and respiration pages before the form's data is used,
 * marking each bad entry through errorProviderRPEM, switching tabControlRPEM (and for fraction
 * fields the inner tabControl1) to a fixed page index and moving focus there. A field passes when
 * it is blank or parses as a float, and each passing field has its marker cleared so stale errors
 * disappear on the next run. The fraction validators also add up their parsed fractions, write the
 * rounded sum into a total box and require it to equal 1 within a 1e-6 tolerance. ValidateData
 * chains the page validators with short-circuit &&, so the first failing group stops all later
 * groups from running.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase
    {
        #region "Validation Methods"

        /// <summary>
        /// Every check runs whether or not an earlier one failed, so all bad fields are marked in
        /// one pass. Because each failing check calls Focus, focus ends on the last failing field
        /// in this order, and the method returns false if any check failed.
        /// </summary>
        private bool ValidateRSEpiphyte()
        {
            //Validate - userControlWQRSEpiphytes 
            //Validation Code
            //CLS_WQRPEM@[kin(k)=0.e0]
            bool ValidateIt = true;
            // float.TryParse with no format arguments follows the current culture, so "1,5" passes
            // where the comma is the decimal separator and fails where it is not.
            float result;//dummy variable needed for validation
            // Trim only decides emptiness: whitespace-only text counts as blank and passes, while
            // non-blank text is parsed untrimmed, which TryParse's default styles accept, so " 2.5
            // " also passes.
            if (txtMGREpiphytes.Text.Trim() != "" && !float.TryParse(txtMGREpiphytes.Text, out result))
            {
                // The page is switched before Focus because WinForms does not give focus to a
                // control that is not visible, and Focus then returns false.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblMGREpiphytes, "Maximum Growth Rate for Epiphytes is invalid.");
                txtMGREpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                // Passing an empty string to SetError removes the marker, so a field fixed since
                // the last run loses its icon.
                errorProviderRPEM.SetError(lblMGREpiphytes, "");
            }

            //CLS_WQRPEM@[kir(k)=0.e0]
            if (txtMRREpiphytes.Text.Trim() != "" && !float.TryParse(txtMRREpiphytes.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                // SetError is keyed by control, and this marker sits on the text box rather than a
                // label, so the clearing call below must name the same control or the old marker
                // would stay.
                errorProviderRPEM.SetError(txtMRREpiphytes, "Maximum Respiration Rate for Epiphytes is invalid.");
                txtMRREpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtMRREpiphytes, "");
            }

            //CLS_WQRPEM@[klr(k)=0.e0]
            if (txtNRLREpiphytes.Text.Trim() != "" && !float.TryParse(txtNRLREpiphytes.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblNRLREpiphytes, "Non-Respiration Loss Rate for Epiphytes is invalid.");
                txtNRLREpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                // Clearing happens on every passing run, not just after a failure, so a value set
                // programmatically also resets its marker.
                errorProviderRPEM.SetError(lblNRLREpiphytes, "");
            }

            //CLS_WQRPEM@[hsn(k)=0.e0]
            if (txtNHSEpiphytes.Text.Trim() != "" && !float.TryParse(txtNHSEpiphytes.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblNHSEpiphytes, "Nitrogen Half-Saturation for Epiphytes is invalid.");
                txtNHSEpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblNHSEpiphytes, "");
            }

            //CLS_WQRPEM@[acchl(k)=0.e0]
            if (txtCCREpiphytes.Text.Trim() != "" && !float.TryParse(txtCCREpiphytes.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblCCREpiphytes, "Carbon-to-Chlorophyll Ratio for Epiphytes is invalid.");
                txtCCREpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblCCREpiphytes, "");
            }

            //CLS_WQRPEM@[lecdn(k)=0.e0]
            if (txtLECDEpiphytes.Text.Trim() != "" && !float.TryParse(txtLECDEpiphytes.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblLECDEpiphytes, "Light Extinction Coefficient due to  Epiphytes is invalid.");
                txtLECDEpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblLECDEpiphytes, "");
            }

            if (txtLECDEpiphytes.Text.Trim() != "" && !float.TryParse(txtLECDEpiphytes.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblLECDEpiphytes, "Light Extinction Coefficient due to  Epiphytes is invalid.");
                txtLECDEpiphytes.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblLECDEpiphytes, "");
            }

            //CLS_WQRPEM@[ii25(k)=0.0]
            if (txtMaxOSSWEpiphyteGrowth.Text.Trim() != "" && !float.TryParse(txtMaxOSSWEpiphyteGrowth.Text, out result))
            {
                // Same blank-or-float rule as above; no range check is made, so negative or very
                // large values pass as long as they parse.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblMaxOSSWEpiphyteGrowth, "Max. Light for Optimum Epiphyte Growth is invalid.");
                txtMaxOSSWEpiphyteGrowth.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblMaxOSSWEpiphyteGrowth, "");
            }

            //CLS_WQRPEM@[uhe(k)=0.e0]
            if (txtUOTRProduction.Text.Trim() != "" && !float.TryParse(txtUOTRProduction.Text, out result))
            {
                // These temperature-range fields are checked only for format; the code makes no
                // comparison between the upper and lower values.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblUOTRProduction, "Upper Optimal Temperature Range for Production is invalid.");
                txtUOTRProduction.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblUOTRProduction, "");
            }

            //CLS_WQRPEM@[hhe(k)=0.e0]
            if (txtLOTRProduction.Text.Trim() != "" && !float.TryParse(txtLOTRProduction.Text, out result))
            {
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblLOTRProduction, "Lower Optimal Temperature Range for Production is invalid.");
                txtLOTRProduction.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblLOTRProduction, "");
            }

            //CLS_WQRPEM@[QTC1s(k)=0.e0]
            if (txtETAUL.Text.Trim() != "" && !float.TryParse(txtETAUL.Text, out result))
            {
                // The error message is attached to the text box here, so the icon appears beside
                // the input rather than beside its caption.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(txtETAUL, "Effect of Temperature Above Upper Limit is invalid.");
                txtETAUL.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtETAUL, "");
            }

            //CLS_WQRPEM@[QTC2s(k)=0.e0]
            if (txtETBLL.Text.Trim() != "" && !float.TryParse(txtETBLL.Text, out result))
            {
                // Infinity and NaN strings accepted by float.TryParse for the current culture also
                // pass this check.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(txtETBLL, "Effect of Temperature Below Lower Limit is invalid.");
                txtETBLL.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtETBLL, "");
            }

            //CLS_WQRPEM@[Uhp(k)=0.e0]
            if (txtUOTRP.Text.Trim() != "" && !float.TryParse(txtUOTRP.Text, out result))
            {
                // Same blank-or-float rule and same page index as the other epiphyte checks.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblUOTRP, "Upper Optimal Temperature Range for Production is invalid.");
                txtUOTRP.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblUOTRP, "");
            }

            //CLS_WQRPEM@[Hhp(k)=0.e0]
            if (txtLOTRPEpiphyte.Text.Trim() != "" && !float.TryParse(txtLOTRPEpiphyte.Text, out result))
            {
                // A failure here still leaves the remaining checks to run, so the field checked
                // last can take focus away from this one.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(lblLOTRPEpiphyte, "Lower Optimal Temperature Range for Production is invalid.");
                txtLOTRPEpiphyte.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(lblLOTRPEpiphyte, "");
            }

            //CLS_WQRPEM@[QTC1n(k)=0.e0]
            if (txtETAULEpiphyte.Text.Trim() != "" && !float.TryParse(txtETAULEpiphyte.Text, out result))
            {
                // The marker for this field goes on the text box, matching the clearing call in
                // the else branch.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(txtETAULEpiphyte, "Effect of Temperature Above Upper Limit is invalid.");
                txtETAULEpiphyte.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtETAULEpiphyte, "");
            }

            //CLS_WQRPEM@[QTC2n(k)=0.e0]
            if (txtETBLLEpiphyte.Text.Trim() != "" && !float.TryParse(txtETBLLEpiphyte.Text, out result))
            {
                // Last check in the sequence: if it fails, this field ends up holding focus.
                tabControlRPEM.SelectedIndex = 5;
                errorProviderRPEM.SetError(txtETBLLEpiphyte, "Effect of Temperature Below Lower Limit is invalid.");
                txtETBLLEpiphyte.Focus();
                ValidateIt = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtETBLLEpiphyte, "");
            }
            // True only when no check set the flag to false; a blank form returns true.
            return (ValidateIt);

        }

        /// <summary>
        /// Runs the page groups in a fixed order with short-circuit &amp;&amp;: once one returns
        /// false, the later validators are not called, so their fields keep whatever markers an
        /// earlier run left and the visible page and focus belong to the first failing group. For
        /// example, a bad nutrient value stops the epiphyte, decay and respiration checks from
        /// running at all.
        /// </summary>
        private bool ValidateData()
        {
            bool ValidateIt = ValidateRPEMIC();
            ValidateIt = ValidateIt && ValidateRate();
            ValidateIt = ValidateIt && ValidateNutrient();
            ValidateIt = ValidateIt && ValidateRSTemperature();
            ValidateIt = ValidateIt && ValidateRSEpiphyte();
            ValidateIt = ValidateIt && ValidateFactorDecay();
            ValidateIt = ValidateIt && ValidateDataFactorRespiration();
            ValidateIt = ValidateIt && ValidateG_Class();
            return (ValidateIt);
        }


        /// <summary>
        /// Chains twelve decay validators, carbon, phosphorus and nitrogen for shoot, root,
        /// epiphyte and detritus, stopping at the first that returns false.
        /// </summary>
        private bool ValidateFactorDecay()
        {
            bool ValidateIt = ValidateDecayCShoot();
            ValidateIt = ValidateIt && ValidateDecayPShoot();

            ValidateIt = ValidateIt && ValidateDecayNShoot();
            ValidateIt = ValidateIt && ValidateDecayCRoot();
            ValidateIt = ValidateIt && ValidateDecayPRoot();

            ValidateIt = ValidateIt && ValidateDecayNRoot();
            ValidateIt = ValidateIt && ValidateDecayCEpiphyte();
            ValidateIt = ValidateIt && ValidateDecayPEpiphyte();

            ValidateIt = ValidateIt && ValidateDecayNEpiphyte();
            ValidateIt = ValidateIt && ValidateDecayCDetritus();
            ValidateIt = ValidateIt && ValidateDecayPDetritus();

            ValidateIt = ValidateIt && ValidateDecayNDetritus();
            return (ValidateIt);
        }

        /// <summary>
        /// Chains nine respiration validators, carbon, phosphorus and nitrogen for shoot, root and
        /// epiphyte, stopping at the first false. The shoot and root ones here return true at once
        /// while isLoading is set, so during loading they never stop the chain.
        /// </summary>
        private bool ValidateDataFactorRespiration()
        {
            bool ValidateIt = ValidateRespirationCShoot();
            ValidateIt = ValidateIt && ValidateRespirationPShoot();

            ValidateIt = ValidateIt && ValidateRespirationNShoot();
            ValidateIt = ValidateIt && ValidateRespirationCRoot();
            ValidateIt = ValidateIt && ValidateRespirationPRoot();

            ValidateIt = ValidateIt && ValidateRespirationNRoot();
            ValidateIt = ValidateIt && ValidateRespirationCEpiphyte();
            ValidateIt = ValidateIt && ValidateRespirationPEpiphyte();

            ValidateIt = ValidateIt && ValidateRespirationNEpiphyte();
            return (ValidateIt);
        }
        #endregion

        /// <summary>
        /// The title-bar help button and the HelpRequested handler below both show help through the
        /// same CommonLib.ShowHelp call with this form.
        /// </summary>
        private void frmWQRPEM_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {

            CommonLib.ShowHelp(this);
        }


        private void frmWQRPEM_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control senderControl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Setting Handled stops the help request from being passed on to parent controls, so
            // help is shown only once.
            hlpevent.Handled = true;

        }


        /// <summary>
        /// Runs the whole shoot carbon check on each edit of the right fraction, so the total box
        /// updates while typing and marks appear for intermediate states such as "0." before the
        /// value is complete.
        /// </summary>
        private void txtFCRrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationCShoot())
            {
                errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                // On a mismatch the validator leaves focus on the total box; this puts it back on
                // the box being typed in so the next keystroke lands there.
                txtFCRrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "");
            }
        }


        /// <summary>
        /// Checks that the three shoot carbon fractions (left, right, down) sum to 1 and writes the
        /// sum into txtFCrpsTotalCarbon. A field that fails to parse is flagged and counts as 0 in
        /// the total, and the check then fails even when the sum is 1.
        /// </summary>
        private bool ValidateRespirationCShoot()
        {
            // While the form is being filled, partially populated fields would rarely sum to 1, so
            // the check is skipped and neither the total box nor any marker is updated.
            if (isLoading)
            {
                return true;
            }
            //Validation Code
            //CLS_WQRPEM@[fcsl(k,1)=0.e0]
            float valueLeft = 0.0f;
            // A blank field keeps this 0 default, and a failed TryParse also sets the out value to
            // 0, so either way that fraction adds nothing to the total.
            float valueRight = 0.0f;
            float valueDown = 0.0f;
            bool fieldsValid = true;

            // Shoot checks select inner page 0 of tabControl1 and root checks select inner page 1,
            // both under outer page 6.
            if (txtFCLrps.Text.Trim() != "" && !float.TryParse(txtFCLrps.Text, out valueLeft))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCLrps, "Value is invalid.");
                txtFCLrps.Focus();
                fieldsValid = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtFCLrps, "");
            }

            //CLS_WQRPEM@[fcsr(k,1)=0.e0]
            if (txtFCRrps.Text.Trim() != "" && !float.TryParse(txtFCRrps.Text, out valueRight))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCRrps, "Value is invalid.");
                txtFCRrps.Focus();
                fieldsValid = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtFCRrps, "");
            }

            //CLS_WQRPEM@[fcsd(k,1)=0.c0]
            if (txtFCDrps.Text.Trim() != "" && !float.TryParse(txtFCDrps.Text, out valueDown))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCDrps, "Value is invalid.");
                txtFCDrps.Focus();
                fieldsValid = false;
            }
            else
            {
                errorProviderRPEM.SetError(txtFCDrps, "");
            }
            // Math.Round with 6 places and the "0.######" format drop float noise and trailing
            // zeros: 0.2, 0.3 and 0.5 show as "1", and 0.25 and 0.25 with a blank third show as
            // "0.5".
            txtFCrpsTotalCarbon.Text = Math.Round(valueLeft + valueRight + valueDown, 6).ToString("0.######");
            // The sum is compared to 1 with a 1e-6 tolerance argument rather than ==, because
            // float sums of decimal fractions often miss exactly 1 in the last bits.
            bool IsValueCorrect = MathHelpers.IsClose(1, valueLeft + valueRight + valueDown, .000001);
            if (!IsValueCorrect)
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                txtFCrpsTotalCarbon.Focus();
                // Returns false here whatever the parse results were. Focus ends on the total box,
                // taking it from any bad field focused above.
                return IsValueCorrect;
            }
            else
            {
                errorProviderRPEM.SetError(txtFCrpsTotalCarbon, "");
            }

            // Example: left "0.3", right "abc", down "0.7" gives 0.3 + 0 + 0.7 = 1, so the total
            // check passes but the parse failure still makes this return false.
            return IsValueCorrect && fieldsValid;

        }

        /// <summary>
        /// Checks four nitrogen fractions for the shoot: right, left, down and inorganic. Each is
        /// marked when it fails to parse, but the result comes only from whether the sum equals 1,
        /// with a bad field counted as 0.
        /// </summary>
        private bool ValidateRespirationNShoot()
        {
            if (isLoading)
            {
                return true;
            }
            //Validation Code
            //CLS_WQRPEM@[fnsr1(k,1)=0.e0]
            float valueLeft = 0.0f;
            float valueRight = 0.0f;
            float valueDown = 0.0f;
            float valueInorg = 0.0f;

            // Fields are parsed in the order right, left, down, inorganic. When several fail, the
            // last one in that order keeps focus unless the sum check moves it to the total box.
            if (txtFNRrps.Text.Trim() != "" && !float.TryParse(txtFNRrps.Text, out valueRight))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNRrps, "Value is invalid.");
                txtFNRrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNRrps, "");
            }

            //CLS_WQRPEM@[fnsl1(k,1)=0.0]
            if (txtFNLrps.Text.Trim() != "" && !float.TryParse(txtFNLrps.Text, out valueLeft))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNLrps, "Value is invalid.");
                txtFNLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNLrps, "");
            }

            //CLS_WQRPEM@[fnsd1(k,1)=0.0]
            if (txtFNDrps.Text.Trim() != "" && !float.TryParse(txtFNDrps.Text, out valueDown))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNDrps, "Value is invalid.");
                txtFNDrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNDrps, "");
            }
            //CLS_WQRPEM@[fnsi1(k,1)=0.0]
            if (txtFNIrps.Text.Trim() != "" && !float.TryParse(txtFNIrps.Text, out valueInorg))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNIrps, "Value is invalid.");
                txtFNIrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNIrps, "");
            }
            // Example: 0.25, 0.25, 0.4 and 0.1 add to 1, the total shows "1" and the method
            // returns true.
            txtFNrpsTotal.Text = Math.Round(valueLeft + valueRight + valueDown + valueInorg, 6).ToString("0.######");
            bool IsValueCorrect = MathHelpers.IsClose(1, valueLeft + valueRight + valueDown + valueInorg, .000001);
            if (!IsValueCorrect)
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNrpsTotal.Focus();
                // The early return leaves the total's marker set; it is cleared only on a later
                // run whose sum reaches 1.
                return IsValueCorrect;
            }
            else
            {
                errorProviderRPEM.SetError(txtFNrpsTotal, "");
            }

            return IsValueCorrect;
        }

        /// <summary>
        /// Same four-fraction sum rule as the nitrogen shoot check, applied to the phosphorus shoot
        /// boxes and txtFPrpsTotal.
        /// </summary>
        private bool ValidateRespirationPShoot()
        {
            if (isLoading)
            {
                return true;
            }
            //Validation Code
            //CLS_WQRPEM@[fnpr1(k,1)=0.e0]
            float valueLeft = 0.0f;
            float valueRight = 0.0f;
            float valueDown = 0.0f;
            float valueInorg = 0.0f;

            // Right is parsed before left here too, which only affects which bad field ends with
            // focus.
            if (txtFPRrps.Text.Trim() != "" && !float.TryParse(txtFPRrps.Text, out valueRight))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPRrps, "Value is invalid.");
                txtFPRrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPRrps, "");
            }

            //CLS_WQRPEM@[fnpl1(k,1)=0.0]
            if (txtFPLrps.Text.Trim() != "" && !float.TryParse(txtFPLrps.Text, out valueLeft))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPLrps, "Value is invalid.");
                txtFPLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPLrps, "");
            }

            //CLS_WQRPEM@[fnpd1(k,1)=0.0]
            if (txtFPDrps.Text.Trim() != "" && !float.TryParse(txtFPDrps.Text, out valueDown))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPDrps, "Value is invalid.");
                txtFPDrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPDrps, "");
            }
            //CLS_WQRPEM@[fnpi1(k,1)=0.0]
            if (txtFPIrps.Text.Trim() != "" && !float.TryParse(txtFPIrps.Text, out valueInorg))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPIrps, "Value is invalid.");
                txtFPIrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPIrps, "");
            }
            // Example: 0.3, 0.3 and 0.3 with a blank inorganic field total 0.9, the box shows
            // "0.9", and the total gets the mismatch marker.
            txtFPrpsTotal.Text = Math.Round(valueLeft + valueRight + valueDown + valueInorg, 6).ToString("0.######");
            bool IsValueCorrect = MathHelpers.IsClose(1, valueLeft + valueRight + valueDown + valueInorg, .000001);
            if (!IsValueCorrect)
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPrpsTotal.Focus();
                return IsValueCorrect;
            }
            else
            {
                errorProviderRPEM.SetError(txtFPrpsTotal, "");
            }
            return IsValueCorrect;
        }

        /// <summary>
        /// Three carbon fractions for the root, same sum-to-1 rule as the shoot carbon check but on
        /// inner page 1; the result comes only from the sum.
        /// </summary>
        private bool ValidateRespirationCRoot()
        {
            if (isLoading)
            {
                return true;
            }
            //Validation Code
            //CLS_WQRPEM@[fcsl(k,2)=0.e0]
            float valueLeft = 0.0f;
            float valueRight = 0.0f;
            float valueDown = 0.0f;

            // Blank or unparseable fields count as 0 in the sum, as in the shoot checks.
            if (txtFCLrpr.Text.Trim() != "" && !float.TryParse(txtFCLrpr.Text, out valueLeft))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCLrpr, "Value is invalid.");
                txtFCLrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFCLrpr, "");
            }

            //CLS_WQRPEM@[fcsr(k,2)=0.e0]
            if (txtFCRrpr.Text.Trim() != "" && !float.TryParse(txtFCRrpr.Text, out valueRight))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCRrpr, "Value is invalid.");
                txtFCRrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFCRrpr, "");
            }

            //CLS_WQRPEM@[fcsd(k,2)=0.c0]
            if (txtFCDrpr.Text.Trim() != "" && !float.TryParse(txtFCDrpr.Text, out valueDown))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCDrpr, "Value is invalid.");
                txtFCDrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFCDrpr, "");
            }
            // Example: 0.5, 0.5 and a blank down field show "1" and pass; 0.5 alone shows "0.5"
            // and fails.
            txtFCrprTotal.Text = Math.Round(valueLeft + valueRight + valueDown, 6).ToString("0.######");
            bool IsValueCorrect = MathHelpers.IsClose(1, valueLeft + valueRight + valueDown, .000001);
            if (!IsValueCorrect)
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCrprTotal.Focus();
                return IsValueCorrect;
            }
            else
            {
                errorProviderRPEM.SetError(txtFCrprTotal, "");
            }

            return IsValueCorrect;

        }

        /// <summary>
        /// Four nitrogen fractions for the root; each parse failure is marked, and the sum alone
        /// decides the result.
        /// </summary>
        private bool ValidateRespirationNRoot()
        {
            if (isLoading)
            {
                return true;
            }
            //Validation Code
            float valueLeft = 0.0f;
            float valueRight = 0.0f;
            float valueDown = 0.0f;
            float valueInorg = 0.0f;

            // Every root failure selects outer page 6 and inner page 1 before focusing, so the
            // root boxes are on screen.
            if (txtFNRrpr.Text.Trim() != "" && !float.TryParse(txtFNRrpr.Text, out valueRight))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNRrpr, "Value is invalid.");
                txtFNRrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNRrpr, "");
            }

            if (txtFNLrpr.Text.Trim() != "" && !float.TryParse(txtFNLrpr.Text, out valueLeft))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNLrpr, "Value is invalid.");
                txtFNLrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNLrpr, "");
            }

            if (txtFNDrpr.Text.Trim() != "" && !float.TryParse(txtFNDrpr.Text, out valueDown))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNDrpr, "Value is invalid.");
                txtFNDrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNDrpr, "");
            }
            if (txtFNIrpr.Text.Trim() != "" && !float.TryParse(txtFNIrpr.Text, out valueInorg))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNIrpr, "Value is invalid.");
                txtFNIrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFNIrpr, "");
            }
            // The same expression feeds both the displayed total and the comparison, so the box
            // shows the sum that was tested, rounded to 6 places.
            txtFNrprTotal.Text = Math.Round(valueLeft + valueRight + valueDown + valueInorg, 6).ToString("0.######");
            bool IsValueCorrect = MathHelpers.IsClose(1, valueLeft + valueRight + valueDown + valueInorg, .000001);
            if (!IsValueCorrect)
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNrprTotal.Focus();
                return IsValueCorrect;
            }
            else
            {
                errorProviderRPEM.SetError(txtFNrprTotal, "");
            }
            return IsValueCorrect;
        }

        /// <summary>
        /// Four phosphorus fractions for the root, using txtFPrprTotal, with the same rules as the
        /// root nitrogen check.
        /// </summary>
        private bool ValidateRespirationPRoot()
        {
            if (isLoading)
            {
                return true;
            }
            //Validation Code
            float valueLeft = 0.0f;
            float valueRight = 0.0f;
            float valueDown = 0.0f;
            float valueInorg = 0.0f;

            if (txtFPRrpr.Text.Trim() != "" && !float.TryParse(txtFPRrpr.Text, out valueRight))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPRrpr, "Value is invalid.");
                txtFPRrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPRrpr, "");
            }

            if (txtFPLrpr.Text.Trim() != "" && !float.TryParse(txtFPLrpr.Text, out valueLeft))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPLrpr, "Value is invalid.");
                txtFPLrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPLrpr, "");
            }

            if (txtFPDrpr.Text.Trim() != "" && !float.TryParse(txtFPDrpr.Text, out valueDown))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPDrpr, "Value is invalid.");
                txtFPDrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPDrpr, "");
            }
            // A failed inorganic parse leaves valueInorg at 0, so 0.5, 0.5, 0 and "x" still sum to
            // 1 and the method returns true while the inorganic field shows its marker.
            if (txtFPIrpr.Text.Trim() != "" && !float.TryParse(txtFPIrpr.Text, out valueInorg))
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPIrpr, "Value is invalid.");
                txtFPIrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(txtFPIrpr, "");
            }
            // Rounding only affects the displayed text; the comparison below uses the unrounded
            // float sum.
            txtFPrprTotal.Text = Math.Round(valueLeft + valueRight + valueDown + valueInorg, 6).ToString("0.######");
            bool IsValueCorrect = MathHelpers.IsClose(1, valueLeft + valueRight + valueDown + valueInorg, .000001);
            if (!IsValueCorrect)
            {
                tabControlRPEM.SelectedIndex = 6;
                this.tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPrprTotal.Focus();
                // The total box takes focus last, so on a mismatch the user is shown the sum, not
                // the individual field.
                return IsValueCorrect;
            }
            else
            {
                errorProviderRPEM.SetError(txtFPrprTotal, "");
            }
            // Reached only when the sum matches 1, so this always returns true.
            return IsValueCorrect;
        }
    }
}
