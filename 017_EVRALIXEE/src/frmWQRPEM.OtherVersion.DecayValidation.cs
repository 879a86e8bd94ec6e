/*
 * Checks groups of fraction text boxes on the form and reports whether each group sums to 1. Each
 * Validate method parses its fixed set of boxes as floats, flags any unparseable box through
 * errorProviderRPEM, writes the rounded sum into a read-only style total box, and compares that
 * sum with 1 using a 1e-06 tolerance. The event handlers at the end run one validator per edited
 * box and set or clear the error on the matching total box again. While isLoading is set, every
 * validator here returns true at once, so the handlers clear the total errors instead of raising
 * them during loading.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EE.Model;
using EFDC;
using EFDC.Utilities;
using PostHog;
using EVRALIX.Common.Numerics;
using EVRALIX.EE.Utilities;
using static EVRALIX.EE.EVRALIXStatic;
using static System.Net.Mime.MediaTypeNames;

namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase
    {
        /// <summary>
        /// Validates the four epiphyte nitrogen split boxes. It returns true only when their sum is
        /// close to 1. A box that fails to parse gets its own error, but it does not by itself make
        /// the method return false.
        /// </summary>
        private bool ValidateDecayNEpiphyte()
        {
            // Skipping validation during loading keeps half-filled boxes from raising errors and
            // stealing focus while values are being put into the controls one at a time.
            if (isLoading) { return true; }

            // Zero is the value used for a blank box, because the parse below is skipped when the
            // trimmed text is empty.
            float N3 = 0, N4 = 0, N5 = 0, N6 = 0;

            // Blank or whitespace-only text is accepted and counts as 0. When float.TryParse
            // fails, it sets N4 to 0, so an invalid box also adds nothing to the sum.
            if (this.txtFNRLrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFNRLrpe.Text, out N4))
            {
                // The outer tab control is switched to index 6 and the inner one to index 2 before
                // focusing. This method uses the same pair for every box and for the total.
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;

                // Each bad box keeps its own error icon. If several boxes are bad, each one calls
                // Focus, so focus ends on the last bad box checked, unless the total check below
                // moves it again.
                errorProviderRPEM.SetError(this.txtFNRLrpe, "Value is invalid.");
                this.txtFNRLrpe.Focus();
            }
            else
            {
                // An empty string clears any earlier error on this box, so fixing the text removes
                // the icon the next time validation runs.
                errorProviderRPEM.SetError(this.txtFNRLrpe, "");
            }

            // N3 is filled from the second box and N4 from the first. Only the sum is used, so
            // this order of assignment does not change the result.
            if (this.txtFNLLrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFNLLrpe.Text, out N3))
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

            if (this.txtFNDLrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFNDLrpe.Text, out N5))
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

            if (this.txtFNILrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFNILrpe.Text, out N6))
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

            // Rounding to 6 places and using the "0.######" format hide float noise and trailing
            // zeros. For example, 0.2 + 0.3 + 0.4 + 0.1 displays as "1", and a float sum of
            // 0.99999994 also rounds to "1".
            txtFNLrpeTotal.Text = Math.Round((N3 + N4 + N5 + N6), 6).ToString("0.######");

            // The raw float sum is compared, not the rounded display text. With a tolerance of
            // 1e-06, a sum of 0.99999994 passes, while 0.9 fails. Inputs of "0.5", "abc", "0.25"
            // and "0.25" flag "abc", count it as 0, sum to 1, and still return true.
            var returnVal = MathHelpers.IsClose(1, (N3 + N4 + N5 + N6), 1e-06);
            if (returnVal == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;

                // The error is raised on the total box rather than on a single entry, because no
                // one box can be blamed for a wrong sum.
                errorProviderRPEM.SetError(this.txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                // This focus comes after any per-box focus, so a bad sum always leaves focus on
                // the total box.
                this.txtFNLrpeTotal.Focus();
                return returnVal;
            }
            // Reached only when the sum is close to 1, so any earlier total error is cleared here.
            errorProviderRPEM.SetError(this.txtFNLrpeTotal, "");

            return returnVal;
        }

        /// <summary>
        /// Works the same way as ValidateDecayNEpiphyte, but on the four epiphyte phosphorus boxes.
        /// It uses the same tab pair and generic messages, and returns true only when the sum is
        /// close to 1.
        /// </summary>
        private bool ValidateDecayPEpiphyte()
        {
            if (isLoading) { return true; }

            float N3 = 0, N4 = 0, N5 = 0, N6 = 0;

            // Blank text counts as 0. A failed parse also leaves N4 at 0, and it marks this box
            // and focuses it.
            if (this.txtFPRLrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFPRLrpe.Text, out N4))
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

            // N3 comes from the second box. The order does not matter because only the sum is
            // used.
            if (this.txtFPLLrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFPLLrpe.Text, out N3))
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

            if (this.txtFPDLrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFPDLrpe.Text, out N5))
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

            if (this.txtFPILrpe.Text.Trim() != "" &&
                !float.TryParse(this.txtFPILrpe.Text, out N6))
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

            // For example, entries of 0.1, 0.2, 0.3 and 0.4 display as "1". Entries of 0.1, 0.1,
            // 0.1 and 0.1 display as "0.4".
            txtFPLrpeTotal.Text = Math.Round((N3 + N4 + N5 + N6), 6).ToString("0.######");

            // The float sum is compared with 1 using the 1e-06 tolerance. Only this result decides
            // the return value, not the per-box parse errors.
            var returnVal = MathHelpers.IsClose(1, (N3 + N4 + N5 + N6), 1e-06);
            if (returnVal == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;

                errorProviderRPEM.SetError(this.txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                // Focus moves to the total box, which replaces any focus set by an earlier bad
                // box.
                this.txtFPLrpeTotal.Focus();
                return returnVal;
            }
            errorProviderRPEM.SetError(this.txtFPLrpeTotal, "");

            return returnVal;
        }

        /// <summary>
        /// Validates the three detritus carbon split boxes. Unlike the epiphyte methods, it selects
        /// inner tab index 3 and gives each box a message naming its product, while the total check
        /// uses the generic sum message.
        /// </summary>
        private bool ValidateDecayCDetritus()
        {
            if (isLoading) { return true; }

            // Only three accumulators are needed here, so the sum has three terms instead of four.
            float N3 = 0, N4 = 0, N5 = 0;

            // In this method N3 is filled from the first box, unlike the nitrogen and phosphorus
            // methods. Again, only the sum depends on these values.
            if (this.txtFCLLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFCLLrpd.Text, out N3))
            {
                tabControlRPEM.SelectedIndex = 6;
                // Inner index 3 is used for every box in this method and in the two detritus
                // methods that follow.
                tabControl1.SelectedIndex = 3;

                errorProviderRPEM.SetError(this.txtFCLLrpd, "Fraction of detritus carbon produced as RPOC is invalid.");
                this.txtFCLLrpd.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCLLrpd, "");
            }

            if (this.txtFCRLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFCRLrpd.Text, out N4))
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

            if (this.txtFCDLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFCDLrpd.Text, out N5))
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

            // For example, 0.5 + 0.3 + 0.2 displays as "1". If a box is blank, its term is 0, so
            // 0.5 + 0.3 displays as "0.8".
            txtFCLrpdTotal.Text = Math.Round((N3 + N4 + N5), 6).ToString("0.######");

            // The raw float sum of the three values is checked against 1 within 1e-06. A result of
            // false leaves the error on the total box and focus on it.
            var returnVal = MathHelpers.IsClose(1, (N3 + N4 + N5), 1e-06);
            if (returnVal == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;

                errorProviderRPEM.SetError(this.txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLrpdTotal.Focus();
                return returnVal;
            }
            errorProviderRPEM.SetError(this.txtFCLrpdTotal, "");

            return returnVal;
        }

        /// <summary>
        /// Validates the four detritus nitrogen split boxes with inner tab index 3. Its structure
        /// matches the epiphyte nitrogen method, and only the messages differ.
        /// </summary>
        private bool ValidateDecayNDetritus()
        {
            if (isLoading) { return true; }

            float N3 = 0, N4 = 0, N5 = 0, N6 = 0;

            // N4 is filled from the first box here. A blank entry or a failed parse both leave the
            // value at 0.
            if (this.txtFNRLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFNRLrpd.Text, out N4))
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

            if (this.txtFNLLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFNLLrpd.Text, out N3))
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

            if (this.txtFNDLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFNDLrpd.Text, out N5))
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

            // The fourth box adds the N6 term. Leaving it blank is allowed as long as the other
            // three already sum to 1.
            if (this.txtFNILrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFNILrpd.Text, out N6))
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

            // For example, 0.25 in each of the four boxes displays as "1". A sum such as 1.0000004
            // rounds to "1" and still passes the 1e-06 check.
            txtFNLrpdTotal.Text = Math.Round((N3 + N4 + N5 + N6), 6).ToString("0.######");

            // Only this check decides the return value. A box flagged as invalid just counts as 0
            // toward the sum.
            var returnVal = MathHelpers.IsClose(1, (N3 + N4 + N5 + N6), 1e-06);
            if (returnVal == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;

                errorProviderRPEM.SetError(this.txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLrpdTotal.Focus();
                return returnVal;
            }
            // The total error is cleared only on this success path. Per-box errors were already
            // set or cleared above, independently of this result.
            errorProviderRPEM.SetError(this.txtFNLrpdTotal, "");

            return returnVal;
        }

        /// <summary>
        /// Validates the four detritus phosphorus split boxes with inner tab index 3. Its structure
        /// matches the detritus nitrogen method, with messages specific to phosphorus.
        /// </summary>
        private bool ValidateDecayPDetritus()
        {
            if (isLoading) { return true; }

            float  N3 = 0, N4 = 0, N5 = 0, N6 = 0;

            // Blank text counts as 0. A failed parse also sets N4 to 0, and it marks this box and
            // focuses it.
            if (this.txtFPRLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFPRLrpd.Text, out N4))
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

            if (this.txtFPLLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFPLLrpd.Text, out N3))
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

            if (this.txtFPDLrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFPDLrpd.Text, out N5))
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

            // N6 comes from the fourth box. Its message names the product of that box.
            if (this.txtFPILrpd.Text.Trim() != "" &&
                !float.TryParse(this.txtFPILrpd.Text, out N6))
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

            // For example, entries of 0.4, 0.3, 0.2 and 0.05 display as "0.95" and fail the check
            // below.
            txtFPLrpdTotal.Text = Math.Round((N3 + N4 + N5 + N6), 6).ToString("0.######");

            // The float sum is compared with 1 within 1e-06. On failure, the total box gets the
            // error and takes focus.
            var returnVal = MathHelpers.IsClose(1, (N3 + N4 + N5 + N6), 1e-06);
            if (returnVal == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 3;

                errorProviderRPEM.SetError(this.txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLrpdTotal.Focus();
                return returnVal;
            }
            errorProviderRPEM.SetError(this.txtFPLrpdTotal, "");

            return returnVal;
        }

        /// <summary>
        /// Validates the three G-class fraction boxes with inner tab index 4. It returns true only
        /// when their sum is close to 1.
        /// </summary>
        private bool ValidateG_Class()
        {
            if (isLoading) { return true; }

            // N4 holds class 1, N3 holds class 2 and N5 holds class 3. Only their sum is used.
            float N3 = 0, N4 = 0, N5 = 0;

            // Blank text counts as 0. A failed parse also leaves 0, and it marks this class box
            // and focuses it.
            if (this.txtFRPRRPG1.Text.Trim() != "" &&
                !float.TryParse(this.txtFRPRRPG1.Text, out N4))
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

            if (this.txtFRPRRPG2.Text.Trim() != "" &&
                !float.TryParse(this.txtFRPRRPG2.Text, out N3))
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

            if (this.txtFRPRRPG3.Text.Trim() != "" &&
                !float.TryParse(this.txtFRPRRPG3.Text, out N5))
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

            // For example, classes of 0.65, 0.2 and 0.15 display as "1". Classes of 0.6, 0.2 and
            // 0.1 display as "0.9".
            txtGclassTotal.Text = Math.Round((N3 + N4 + N5), 6).ToString("0.######");

            // As in the other methods, this tolerance check alone produces the return value.
            var returnVal = MathHelpers.IsClose(1, (N3 + N4 + N5), 1e-06);
            if (returnVal == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 4;

                // A generic sum message goes on the total box, apart from any per-class parse
                // errors set above.
                errorProviderRPEM.SetError(this.txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtGclassTotal.Focus();
                return returnVal;
            }
            errorProviderRPEM.SetError(this.txtGclassTotal, "");

            return returnVal;
        }

        #region Events
        /// <summary>
        /// Runs the shoot decay nitrogen validator when this box's text changes. The handler then
        /// sets or clears the error on the shoot decay nitrogen total box from the result.
        /// </summary>
        private void txtFNILrps_TextChanged(object sender, EventArgs e)
        {
            // This validator is shared by the four shoot decay nitrogen handlers, so editing any
            // one of those boxes rechecks the whole group.
            if (!ValidateDecayNShoot())
            {
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                // Focus returns to the box being edited after the validator has run, so typing can
                // continue even when the sum is not yet 1.
                this.txtFNILrps.Focus();
            }
            else
            {
                // This branch also runs during loading, because the validators in this file return
                // true then.
                errorProviderRPEM.SetError(this.txtFNLrpsTotal, "");
            }
        }

        /// <summary>
        /// Runs the shoot respiration carbon validator for this box. Its result controls the error
        /// on the carbon total box.
        /// </summary>
        private void txtFCLrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationCShoot())
            {
                errorProviderRPEM.SetError(this.txtFCrpsTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                // On failure, focus goes back to this box after the validator has run, so it
                // replaces any focus the validator moved.
                this.txtFCLrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFCrpsTotalCarbon, "");
            }
        }

        /// <summary>
        /// This handler follows the same pattern as txtFCLrps_TextChanged and shares its validator
        /// and total box, so editing either box rechecks the same sum.
        /// </summary>
        private void txtFCDrps_TextChanged(object sender, EventArgs e)
        {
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
        /// Runs the shoot respiration nitrogen validator for this box and puts its result on the
        /// nitrogen total box.
        /// </summary>
        private void txtFNRrps_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateRespirationNShoot())
            {
                // The same message is used by every handler in this region, whichever box was
                // edited.
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNRrps.Focus();
            }
            else
            {
                errorProviderRPEM.SetError(this.txtFNrpsTotal, "");
            }
        }

        /// <summary>
        /// This handler shares the shoot respiration nitrogen validator and total box with the
        /// three handlers next to it.
        /// </summary>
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

        /// <summary>
        /// This is the fourth handler of the shoot respiration nitrogen group. It only differs in
        /// which box takes back focus on failure.
        /// </summary>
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
        /// Runs the shoot respiration phosphorus validator for this box and sets or clears the
        /// error on the phosphorus total box.
        /// </summary>
        private void txtFPRrps_TextChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// This is the last of the four shoot respiration phosphorus handlers. Each of them
        /// rechecks the same sum.
        /// </summary>
        private void txtFPIrps_TextChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Runs the shoot decay carbon validator for this box, and the result decides the error on
        /// the shoot decay carbon total box.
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
        /// This handler is part of the shoot decay nitrogen group, together with
        /// txtFNILrps_TextChanged at the top of this region, and all of them share one validator
        /// and one total box.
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
        /// Runs the shoot decay phosphorus validator for this box. Focus goes back to this box when
        /// the sum is not close to 1.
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

        /// <summary>
        /// This is the fourth shoot decay phosphorus handler, and the group then covers all four
        /// split boxes.
        /// </summary>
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

        /// <summary>
        /// Runs the root respiration carbon validator for this box and puts its result on the root
        /// carbon total box.
        /// </summary>
        private void txtFCRrpr_TextChanged(object sender, EventArgs e)
        {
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
        /// Runs the root respiration nitrogen validator for this box and sets or clears the error
        /// on the root nitrogen total box.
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
        /// This handler shares the root respiration nitrogen validator and total box with
        /// txtFNRrpr_TextChanged. Only the box that takes back focus differs.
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
    }
}
