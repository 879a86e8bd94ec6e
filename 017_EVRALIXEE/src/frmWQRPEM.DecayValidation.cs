/*
 * Checks the form's groups of fraction boxes, each group of which must add up to 1.0. Every
 * validator here parses its boxes as floats (a blank box counts as 0), flags boxes that do not
 * parse, writes the group's sum into a total box, and returns whether Utilities.IsClose accepts
 * that sum against 1.0 with 1.0e-6. On any failure it selects index 6 of tabControlRPEM and the
 * group's index in tabControl1, so the flagged box is on screen. The TextChanged handlers run a
 * group's validator after an edit and set or clear the error on that group's total box. Every
 * validator here returns true without checking while isLoading is set.
 */
using System;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using Microsoft.VisualBasic.FileIO;

namespace EVRALIX.EE
{
    public partial class frmWQRPEM
    {
        #region Decay, Epiphyte

        private bool ValidateDecayNEpiphyte()
        {
            // While the form is loading, nothing is parsed, no total is written and no error is
            // touched; the group simply counts as valid.
            if (isLoading)
            {
                return true;
            }

            // Each fraction starts at 0 so that a blank box, which skips TryParse, adds nothing to
            // the sum. For example, 0.5 and 0.5 with two blanks totals 1.0 and passes.
            float fNLeLrpe = 0f;
            float fNReLrpe = 0f;
            float fNDeLrpe = 0f;
            float fNIeLrpe = 0f;
            // The Trim test treats whitespace-only text as blank. Parsing uses the current
            // culture, so the decimal separator follows the user's settings.
            if (txtFNRLrpe.Text.Trim() != "" && !float.TryParse(this.txtFNRLrpe.Text, out fNReLrpe))
            {
                // Both tab controls are switched before Focus is called, because the box must be
                // on the visible page to take focus. When several boxes fail, each one calls Focus
                // in turn, so the last failing box ends up focused.
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFNRLrpe, "Value is invalid.");
                this.txtFNRLrpe.Focus();
            }
            else
            {
                // Clearing with an empty string removes any message left on this box by an earlier
                // run. Without it, a corrected value would keep its old error.
                errorProviderRPEM.SetError(this.txtFNRLrpe, "");
            }
            if (txtFNLLrpe.Text.Trim() != "" && !float.TryParse(this.txtFNLLrpe.Text, out fNLeLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFNLLrpe, "Value is invalid.");
                this.txtFNLLrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLLrpe, "");
            }
            if (txtFNDLrpe.Text.Trim() != "" && !float.TryParse(this.txtFNDLrpe.Text, out fNDeLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFNDLrpe, "Value is invalid.");
                this.txtFNDLrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNDLrpe, "");
            }
            if (txtFNILrpe.Text.Trim() != "" && !float.TryParse(this.txtFNILrpe.Text, out fNIeLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFNILrpe, "Value is invalid.");
                this.txtFNILrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNILrpe, "");
            }
            // The sum is shown even when it is wrong, so the user can see how far off it is. For
            // example, 0.3 + 0.3 + 0.3 + 0 shows a total near 0.9.
            this.txtFNLrpeTotal.Text = string.Format("{0}", fNLeLrpe + fNReLrpe + fNDeLrpe + fNIeLrpe);
            // The sum is a float and is not tested with ==. The comparison is handed to
            // Utilities.IsClose with 1.0 and 1.0e-6, so the outcome for sums such as 0.1 + 0.2 +
            // 0.3 + 0.4 rests on that helper.
            bool valid = Utilities.IsClose(1.0e0, fNLeLrpe + fNReLrpe + fNDeLrpe + fNIeLrpe, 1.0e-6);
            if (!valid)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLrpeTotal.Focus();
                // Focus goes to the total box last. This overrides any focus an invalid field box
                // took above.
                return valid;
            }
            else
            {
                // A passing sum clears the total box's message, even if a field box above still
                // carries its own parse error.
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "");
            }

            return valid;
        }

        /// <summary>
        /// Same flow as the nitrogen check, applied to the four epiphyte phosphorus boxes, on
        /// tabControl1 index 2.
        /// </summary>
        private bool ValidateDecayPEpiphyte()
        {
            if (isLoading)
            {
                return true;
            }

            float fPLeLrpe = 0f;
            float fPReLrpe = 0f;
            float fPDeLrpe = 0f;
            float fPIeLrpe = 0f;
            // The R box is parsed first, although its value goes into the second variable. The
            // order only decides which failing box gets focus last.
            if (txtFPRLrpe.Text.Trim() != "" && !float.TryParse(this.txtFPRLrpe.Text, out fPReLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFPRLrpe, "Value is invalid.");
                this.txtFPRLrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPRLrpe, "");
            }
            if (txtFPLLrpe.Text.Trim() != "" && !float.TryParse(this.txtFPLLrpe.Text, out fPLeLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFPLLrpe, "Value is invalid.");
                this.txtFPLLrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLLrpe, "");
            }
            if (txtFPDLrpe.Text.Trim() != "" && !float.TryParse(this.txtFPDLrpe.Text, out fPDeLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFPDLrpe, "Value is invalid.");
                this.txtFPDLrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPDLrpe, "");
            }
            if (txtFPILrpe.Text.Trim() != "" && !float.TryParse(this.txtFPILrpe.Text, out fPIeLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFPILrpe, "Value is invalid.");
                this.txtFPILrpe.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPILrpe, "");
            }
            // The total is formatted with the current culture, the same culture TryParse reads
            // with.
            this.txtFPLrpeTotal.Text = string.Format("{0}", fPLeLrpe + fPReLrpe + fPDeLrpe + fPIeLrpe);
            // A single unparseable box makes the sum short by that box's share, so this check
            // usually fails as well.
            bool valid = Utilities.IsClose(1.0e0, fPLeLrpe + fPReLrpe + fPDeLrpe + fPIeLrpe, 1.0e-6);
            if (!valid)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLrpeTotal.Focus();
                return valid;
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "");
            }

            return valid;
        }

        #endregion
        #region Decay, Detritus

        /// <summary>
        /// Checks the three detritus carbon fractions (L, R, D boxes) on tabControl1 index 3.
        /// Unlike the epiphyte checks, each field error names the fraction in its message. As
        /// elsewhere, only the sum decides the return value.
        /// </summary>
        private bool ValidateDecayCDetritus()
        {
            if (isLoading)
            {
                return true;
            }

            // Only three parts make up this group, so the target 1.0 is split among three boxes.
            // For example, 0.2, 0.3 and 0.5 pass.
            float fCLrpd = 0f;
            float fCReLrpe = 0f;
            float fCDrpd = 0f;
            if (txtFCLLrpd.Text.Trim() != "" && !float.TryParse(this.txtFCLLrpd.Text, out fCLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFCLLrpd, "Fraction of detritus carbon produced as RPOC is invalid.");
                this.txtFCLLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCLLrpd, "");
            }
            if (txtFCRLrpd.Text.Trim() != "" && !float.TryParse(this.txtFCRLrpd.Text, out fCReLrpe))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFCRLrpd, "Fraction of detritus carbon produced as LPOC is invalid.");
                this.txtFCRLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCRLrpd, "");
            }
            if (txtFCDLrpd.Text.Trim() != "" && !float.TryParse(this.txtFCDLrpd.Text, out fCDrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFCDLrpd, "Fraction of detritus carbon produced as DPOC is invalid.");
                this.txtFCDLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCDLrpd, "");
            }
            // The total box shows the three-part sum before the check, so a failing sum is still
            // displayed.
            this.txtFCLrpdTotal.Text = string.Format("{0}", fCLrpd + fCReLrpe + fCDrpd);
            bool valid = Utilities.IsClose(1.0e0, fCLrpd + fCReLrpe + fCDrpd, 1.0e-6);
            if (!valid)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLrpdTotal.Focus();
                return valid;
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCLrpdTotal, "");
            }

            return valid;
        }

        /// <summary>
        /// Checks the four detritus nitrogen fractions on tabControl1 index 3, using the same
        /// parse, flag, sum and check steps as the epiphyte groups.
        /// </summary>
        private bool ValidateDecayNDetritus()
        {
            if (isLoading)
            {
                return true;
            }

            float fNLeLrpd = 0f;
            float fNReLrpd = 0f;
            float fNDeLrpd = 0f;
            float fNIeLrpd = 0f;
            if (txtFNRLrpd.Text.Trim() != "" && !float.TryParse(this.txtFNRLrpd.Text, out fNReLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFNRLrpd, "Fraction of detritus nutrient produced as RPOC is invalid.");
                this.txtFNRLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNRLrpd, "");
            }
            if (txtFNLLrpd.Text.Trim() != "" && !float.TryParse(this.txtFNLLrpd.Text, out fNLeLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFNLLrpd, "Fraction of detritus nutrient produced as LPOC is invalid.");
                this.txtFNLLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLLrpd, "");
            }
            if (txtFNDLrpd.Text.Trim() != "" && !float.TryParse(this.txtFNDLrpd.Text, out fNDeLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFNDLrpd, "Fraction of detritus nutrient produced as DPOC is invalid.");
                this.txtFNDLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNDLrpd, "");
            }
            if (txtFNILrpd.Text.Trim() != "" && !float.TryParse(this.txtFNILrpd.Text, out fNIeLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFNILrpd, "Fraction of detritus nutrient produced as NH4 is invalid.");
                this.txtFNILrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNILrpd, "");
            }
            // The four parts are added in the same order for the display and for the check, so the
            // shown total matches the checked value.
            this.txtFNLrpdTotal.Text = string.Format("{0}", fNLeLrpd + fNReLrpd + fNDeLrpd + fNIeLrpd);
            bool valid = Utilities.IsClose(1.0e0, fNLeLrpd + fNReLrpd + fNDeLrpd + fNIeLrpd, 1.0e-6);
            if (!valid)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLrpdTotal.Focus();
                return valid;
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "");
            }

            return valid;
        }

        /// <summary>
        /// Checks the four detritus phosphorus fractions on tabControl1 index 3, with a message
        /// naming the product for each box.
        /// </summary>
        private bool ValidateDecayPDetritus()
        {
            if (isLoading)
            {
                return true;
            }

            float fPLeLrpd = 0f;
            float fPReLrpd = 0f;
            float fPDeLrpd = 0f;
            float fPIeLrpd = 0f;
            if (txtFPRLrpd.Text.Trim() != "" && !float.TryParse(this.txtFPRLrpd.Text, out fPReLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFPRLrpd, "Fraction of detritus phosphorus produced as RPOP is invalid.");
                this.txtFPRLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPRLrpd, "");
            }
            if (txtFPLLrpd.Text.Trim() != "" && !float.TryParse(this.txtFPLLrpd.Text, out fPLeLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFPLLrpd, "Fraction of detritus phosphorus produced as LPOP is invalid.");
                this.txtFPLLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLLrpd, "");
            }
            if (txtFPDLrpd.Text.Trim() != "" && !float.TryParse(this.txtFPDLrpd.Text, out fPDeLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFPDLrpd, "Fraction of detritus phosphorus produced as DPOP is invalid.");
                this.txtFPDLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPDLrpd, "");
            }
            if (txtFPILrpd.Text.Trim() != "" && !float.TryParse(this.txtFPILrpd.Text, out fPIeLrpd))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFPILrpd, "Fraction of detritus phosphorus produced as PO4 is invalid.");
                this.txtFPILrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPILrpd, "");
            }
            // A blank box contributes 0 here as well. For example, a single box holding 1 with
            // three blanks totals 1 and passes.
            this.txtFPLrpdTotal.Text = string.Format("{0}", fPLeLrpd + fPReLrpd + fPDeLrpd + fPIeLrpd);
            bool valid = Utilities.IsClose(1.0e0, fPLeLrpd + fPReLrpd + fPDeLrpd + fPIeLrpd, 1.0e-6);
            if (!valid)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;
                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLrpdTotal.Focus();
                return valid;
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "");
            }

            return valid;
        }

        #endregion
        #region G-Class

        /// <summary>
        /// Checks the three G-class fractions on tabControl1 index 4, with the same rule that they
        /// must total 1.0.
        /// </summary>
        private bool ValidateG_Class()
        {
            if (isLoading)
            {
                return true;
            }

            float fRPG1rpr = 0f;
            float fRPG2rpr = 0f;
            float fRPG3rpr = 0f;
            if (txtFRPRRPG1.Text.Trim() != "" && !float.TryParse(this.txtFRPRRPG1.Text, out fRPG1rpr))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 4;
                errorProviderRPEM.SetError(this.txtFRPRRPG1, "Fraction to G-class 1 is invalid.");
                this.txtFRPRRPG1.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFRPRRPG1, "");
            }
            if (txtFRPRRPG2.Text.Trim() != "" && !float.TryParse(this.txtFRPRRPG2.Text, out fRPG2rpr))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 4;
                errorProviderRPEM.SetError(this.txtFRPRRPG2, "Fraction to G-class 2 is invalid.");
                this.txtFRPRRPG2.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFRPRRPG2, "");
            }
            if (txtFRPRRPG3.Text.Trim() != "" && !float.TryParse(this.txtFRPRRPG3.Text, out fRPG3rpr))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 4;
                errorProviderRPEM.SetError(this.txtFRPRRPG3, "Fraction to G-class 3 is invalid.");
                this.txtFRPRRPG3.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFRPRRPG3, "");
            }
            // The G-class sum is shown in txtGclassTotal before the check runs.
            this.txtGclassTotal.Text = string.Format("{0}", fRPG1rpr + fRPG2rpr + fRPG3rpr);
            bool valid = Utilities.IsClose(1.0e0, fRPG1rpr + fRPG2rpr + fRPG3rpr, 1.0e-6);
            if (!valid)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 4;
                errorProviderRPEM.SetError(this.txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtGclassTotal.Focus();
                return valid;
            }
            else
            {
                errorProviderRPEM.SetError(this.txtGclassTotal, "");
            }

            return valid;
        }
        #endregion

        #region Nutrient Cycling Tab (Page 3/5)

        #region Sources sheet

        #region Respiration
        #region Shoot

        /// <summary>
        /// Runs ValidateDecayNShoot after this box changes. On false it puts the total message on
        /// txtFNLrpsTotal and returns focus to txtFNILrps, so the user keeps typing where they
        /// were. On true it clears that message.
        /// </summary>
        private void txtFNILrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total nitrogen should be 1.0
            if (!ValidateDecayNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                // If the validator moved focus to a total box, this call brings it back to the box
                // being edited.
                this.txtFNILrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "");
            }
        }

        /// <summary>
        /// The carbon-shoot respiration boxes share ValidateRespirationCShoot and the
        /// txtFCrpsTotalCarbon error. The handlers differ only in which box gets focus back.
        /// </summary>
        private void txtFCLrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Carbon should be 1.0
            if (!ValidateRespirationCShoot())
            {
                errorProviderRPEM.SetError(this.txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCrpsTotalCarbon, "");
            }
        }

        private void txtFCDrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Carbon should be 1.0
            if (!ValidateRespirationCShoot())
            {
                errorProviderRPEM.SetError(this.txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCDrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCrpsTotalCarbon, "");
            }
        }

        /// <summary>
        /// The four nitrogen-shoot respiration handlers all run ValidateRespirationNShoot and set
        /// or clear the error on txtFNrpsTotal.
        /// </summary>
        private void txtFNRrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNRrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "");
            }
        }

        private void txtFNLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "");
            }
        }

        private void txtFNDrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNDrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "");
            }
        }

        private void txtFNIrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNIrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "");
            }
        }

        /// <summary>
        /// The phosphorus-shoot respiration handlers run ValidateRespirationPShoot. On failure they
        /// put focus back on their own box.
        /// </summary>
        private void txtFPRrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Phosphorous should be 1.0
            if (!ValidateRespirationPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPRrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "");
            }
        }

        private void txtFPLrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Phosphorous should be 1.0
            if (!ValidateRespirationPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "");
            }
        }

        private void txtFPDrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Phosphorous should be 1.0
            if (!ValidateRespirationPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPDrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "");
            }
        }

        private void txtFPIrps_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Phosphorous should be 1.0
            if (!ValidateRespirationPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPIrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPrpsTotal, "");
            }
        }
        #endregion
        #region Decay
        #region Shoot

        /// <summary>
        /// Each carbon-shoot decay box reruns ValidateDecayCShoot, so editing any one part
        /// re-evaluates the whole group's total.
        /// </summary>
        private void txtFCRLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayCShoot())
            {
                errorProviderRPEM.SetError(this.txtFCLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCRLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCLrpsTotal, "");
            }
        }

        private void txtFCLLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayCShoot())
            {
                errorProviderRPEM.SetError(this.txtFCLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCLrpsTotal, "");
            }
        }

        private void txtFCDLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayCShoot())
            {
                errorProviderRPEM.SetError(this.txtFCLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCDLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCLrpsTotal, "");
            }
        }

        /// <summary>
        /// Nitrogen-shoot decay handlers share ValidateDecayNShoot and the txtFNLrpsTotal error
        /// with the txtFNILrps handler above.
        /// </summary>
        private void txtFNRLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNRLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "");
            }
        }

        private void txtFNLLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "");
            }
        }

        private void txtFNDLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNDLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "");
            }
        }

        /// <summary>
        /// The phosphorus-shoot decay handlers run ValidateDecayPShoot and report on
        /// txtFPLrpsTotal.
        /// </summary>
        private void txtFPRLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPRLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "");
            }
        }

        private void txtFPLLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "");
            }
        }

        private void txtFPDLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPDLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "");
            }
        }

        private void txtFPILrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateDecayPShoot())
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPILrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFPLrpsTotal, "");
            }
        }

        #endregion

        #endregion
        #region Respiration
        #region Root

        /// <summary>
        /// The carbon-root respiration handlers run ValidateRespirationCRoot and report on
        /// txtFCrprTotal, returning focus to the edited box on failure.
        /// </summary>
        private void txtFCRrpr_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Carbon should be 1.0
            if (!ValidateRespirationCRoot())
            {
                errorProviderRPEM.SetError(this.txtFCrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCRrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCrprTotal, "");
            }
        }

        private void txtFCLrpr_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Carbon should be 1.0
            if (!ValidateRespirationCRoot())
            {
                errorProviderRPEM.SetError(this.txtFCrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCrprTotal, "");
            }
        }

        private void txtFCDrpr_TextChanged(object sender, EventArgs e)
        {
            // Validate Total Carbon should be 1.0
            if (!ValidateRespirationCRoot())
            {
                errorProviderRPEM.SetError(this.txtFCrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCDrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCrprTotal, "");
            }
        }

        /// <summary>
        /// The nitrogen-root respiration handlers run ValidateRespirationNRoot and report on
        /// txtFNrprTotal.
        /// </summary>
        private void txtFNRrpr_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNRrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrprTotal, "");
            }
        }

        /// <summary>
        /// Same pattern for the L box. A true result clears the total box's message left by an
        /// earlier edit.
        /// </summary>
        private void txtFNLrpr_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNRoot())
            {
                errorProviderRPEM.SetError(this.txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLrpr.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrprTotal, "");
            }
        }

        #endregion
        #endregion

        #endregion
        #endregion
        #endregion
    }
}
