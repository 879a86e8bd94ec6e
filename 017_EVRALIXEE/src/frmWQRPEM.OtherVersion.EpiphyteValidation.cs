/*
 * Validates groups of three or four fraction text boxes on the form, where each group must add up
 * to 1.0. Each method returns true at once while isLoading is set. Otherwise it parses every
 * non-blank box as a float and marks boxes that fail with errorProviderRPEM. It then writes the
 * rounded sum into the group's total box and returns false only when that sum is not close to 1.0.
 * On any failure it selects page 6 of tabControlRPEM and the page of tabControl1 that holds the
 * group, then focuses the box. The methods share only the form's controls and the isLoading flag,
 * so they can be called in any order.
 */
using EVRALIX.Common.Numerics;
using System;

namespace EVRALIX.EE
{

    public partial class frmWQRPEM : frmBase
    {
        /// <summary>
        /// Checks the three txtFC…rpe boxes and returns true when their sum is close to 1.0 or the
        /// form is loading. For example, 0.25, 0.25 and 0.5 show a total of "1" and return true,
        /// while 0.4, 0.4 and 0.1 show "0.9" and return false.
        /// </summary>
        private bool ValidateRespirationCEpiphyte()
        {
            // While isLoading is set, nothing is parsed and no error mark or total box is touched,
            // so no stale errors are raised during loading.
            if (isLoading) return true;
            // The values start at 0, so a blank or whitespace-only box adds nothing to the sum;
            // float.TryParse also leaves its out value at 0 when parsing fails.
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            // Only non-blank text that does not parse (in the current culture's number format) is
            // marked. A failed box does not make the method return false by itself: it adds 0 to
            // the sum, and only the total check below decides the result.
            if (txtFCLrpe.Text.Trim() != "" && !float.TryParse(txtFCLrpe.Text, out outValue1))
            {
                // Both tab indices are set before Focus so the box is on the visible page. Outer
                // page 6 is shared by every method here, and inner page 2 is used by each Epiphyte
                // method.
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCLrpe, "Value is invalid.");
                // If several boxes fail, each later one takes focus again, so the last failing box
                // ends up focused unless the total check below moves focus to the total box.
                txtFCLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpe, "");
            if (txtFCRrpe.Text.Trim() != "" && !float.TryParse(txtFCRrpe.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCRrpe, "Value is invalid.");
                txtFCRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRrpe, "");
            if (txtFCDrpe.Text.Trim() != "" && !float.TryParse(txtFCDrpe.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCDrpe, "Value is invalid.");
                txtFCDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDrpe, "");
            // The float sum is widened to double, rounded to six places and shown without trailing
            // zeros, so 0.90000004 is shown as "0.9". The total box is rewritten even when a box
            // failed to parse, and then shows the sum of the parsed values only.
            txtFCrpeTotal.Text = Math.Round(outValue1 + outValue2 + outValue3, 6).ToString("0.######");
            // The unrounded sum is compared with 1.0 using the tolerance 0.000001 passed to
            // MathHelpers.IsClose. No single box is range-checked, so 1.5, -0.5 and 0 also pass
            // because their sum is exactly 1.0.
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                // This is the only path that returns false. The total box gets its own error mark
                // and takes focus last, overriding any focus set by a failed box above.
                errorProviderRPEM.SetError(txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCrpeTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFCrpeTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the four txtFN…rpe boxes in the same way as the three-box method, on inner page
        /// 2. The R box is parsed first into outValue2 and the L box second into outValue1. This
        /// order only changes which failing box is focused last; the addition order, and so the
        /// float sum, stays outValue1 + outValue2 + outValue3 + outValue4.
        /// </summary>
        private bool ValidateRespirationNEpiphyte()
        {
            if (isLoading) return true;

            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            // outValue4 receives txtFNIrpe. Like the others it stays 0 when its box is blank or
            // fails to parse.
            float outValue4 = 0;
            if (txtFNRrpe.Text.Trim() != "" && !float.TryParse(txtFNRrpe.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNRrpe, "Value is invalid.");
                txtFNRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNRrpe, "");
            if (txtFNLrpe.Text.Trim() != "" && !float.TryParse(txtFNLrpe.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNLrpe, "Value is invalid.");
                txtFNLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpe, "");
            if (txtFNDrpe.Text.Trim() != "" && !float.TryParse(txtFNDrpe.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNDrpe, "Value is invalid.");
                txtFNDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNDrpe, "");
            if (txtFNIrpe.Text.Trim() != "" && !float.TryParse(txtFNIrpe.Text, out outValue4))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNIrpe, "Value is invalid.");
                txtFNIrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNIrpe, "");
            // For example, 0.2, 0.3, 0.1 and 0.4 add to a float within rounding of 1.0 and show
            // "1". Leaving the 0.4 box blank gives 0.6 and fails the check below.
            txtFNrpeTotal.Text = Math.Round(outValue1 + outValue2 + outValue3 + outValue4, 6).ToString("0.######");
            // With four boxes the accumulated float rounding error is still far below the 0.000001
            // tolerance, so sums of normal decimal fractions that should total 1.0 are not
            // rejected.
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3 + outValue4, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNrpeTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFNrpeTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the four txtFP…rpe boxes on inner page 2, using the same R-then-L parse order and
        /// the same total rule as the N version.
        /// </summary>
        private bool ValidateRespirationPEpiphyte()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            float outValue4 = 0;
            if (txtFPRrpe.Text.Trim() != "" && !float.TryParse(txtFPRrpe.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPRrpe, "Value is invalid.");
                txtFPRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPRrpe, "");
            if (txtFPLrpe.Text.Trim() != "" && !float.TryParse(txtFPLrpe.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPLrpe, "Value is invalid.");
                txtFPLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpe, "");
            if (txtFPDrpe.Text.Trim() != "" && !float.TryParse(txtFPDrpe.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPDrpe, "Value is invalid.");
                txtFPDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPDrpe, "");
            // Each box is checked even after an earlier one failed, so every bad box in the group
            // gets its own mark in a single call.
            if (txtFPIrpe.Text.Trim() != "" && !float.TryParse(txtFPIrpe.Text, out outValue4))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPIrpe, "Value is invalid.");
                txtFPIrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPIrpe, "");
            // A blank group totals 0 and shows "0", and the check below then returns false, so the
            // group cannot be left entirely empty.
            txtFPrpeTotal.Text = Math.Round(outValue1 + outValue2 + outValue3 + outValue4, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3 + outValue4, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPrpeTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFPrpeTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the three txtFC…rps boxes with the same rules as the three-box Epiphyte check.
        /// Failures select inner page 0, the page used by every Shoot method.
        /// </summary>
        private bool ValidateDecayCShoot()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            if (txtFCLLrps.Text.Trim() != "" && !float.TryParse(txtFCLLrps.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                // Inner index is 0 here, 1 in the Root methods and 2 in the Epiphyte methods. A
                // new group has to use the index of the page that holds its boxes, or Focus
                // targets a hidden control.
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCLLrps, "Value is invalid.");
                txtFCLLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLLrps, "");
            if (txtFCRLrps.Text.Trim() != "" && !float.TryParse(txtFCRLrps.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCRLrps, "Value is invalid.");
                txtFCRLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRLrps, "");
            if (txtFCDLrps.Text.Trim() != "" && !float.TryParse(txtFCDLrps.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCDLrps, "Value is invalid.");
                txtFCDLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDLrps, "");
            // The displayed total is rounded to six places, but the check below uses the unrounded
            // sum, so the display can read "1" for a sum that still fails by more than the
            // tolerance.
            txtFCLrpsTotal.Text = Math.Round(outValue1 + outValue2 + outValue3, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrpsTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFCLrpsTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the four txtFN…rps boxes on inner page 0. The R box is parsed into outValue2
        /// before the L box is parsed into outValue1.
        /// </summary>
        private bool ValidateDecayNShoot()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            float outValue4 = 0;
            if (txtFNRLrps.Text.Trim() != "" && !float.TryParse(txtFNRLrps.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNRLrps, "Value is invalid.");
                txtFNRLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNRLrps, "");
            if (txtFNLLrps.Text.Trim() != "" && !float.TryParse(txtFNLLrps.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNLLrps, "Value is invalid.");
                txtFNLLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLLrps, "");
            if (txtFNDLrps.Text.Trim() != "" && !float.TryParse(txtFNDLrps.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNDLrps, "Value is invalid.");
                txtFNDLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNDLrps, "");
            // The fourth box is optional in the same way as the others: blank means 0, and the
            // remaining three must then total 1.0 on their own.
            if (txtFNILrps.Text.Trim() != "" && !float.TryParse(txtFNILrps.Text, out outValue4))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNILrps, "Value is invalid.");
                txtFNILrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNILrps, "");
            txtFNLrpsTotal.Text = Math.Round(outValue1 + outValue2 + outValue3 + outValue4, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3 + outValue4, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLrpsTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFNLrpsTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the four txtFP…rps boxes on inner page 0, with the R box parsed before the L box
        /// as in the other P and N checks.
        /// </summary>
        private bool ValidateDecayPShoot()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            float outValue4 = 0;
            if (txtFPRLrps.Text.Trim() != "" && !float.TryParse(txtFPRLrps.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPRLrps, "Value is invalid.");
                txtFPRLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPRLrps, "");
            if (txtFPLLrps.Text.Trim() != "" && !float.TryParse(txtFPLLrps.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPLLrps, "Value is invalid.");
                txtFPLLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLLrps, "");
            if (txtFPDLrps.Text.Trim() != "" && !float.TryParse(txtFPDLrps.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPDLrps, "Value is invalid.");
                txtFPDLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPDLrps, "");
            if (txtFPILrps.Text.Trim() != "" && !float.TryParse(txtFPILrps.Text, out outValue4))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPILrps, "Value is invalid.");
                txtFPILrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPILrps, "");
            // Total feeds only the displayed value. The check below adds the same four floats in
            // the same order, so it sees the same value.
            float Total = outValue1 + outValue2 + outValue3 + outValue4;
            txtFPLrpsTotal.Text = Math.Round(Total, 6).ToString("0.######");
            // For example, 0.5, 0.25, 0.25 and 0 add exactly to 1.0, clear the total box's mark
            // and return true.
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3 + outValue4, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrpsTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFPLrpsTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the three txtFC…rpr boxes and selects inner page 1, the page used by every Root
        /// method, when a box or the total fails.
        /// </summary>
        private bool ValidateDecayCRoot()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            if (txtFCLLrpr.Text.Trim() != "" && !float.TryParse(txtFCLLrpr.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCLLrpr, "Value is invalid.");
                txtFCLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLLrpr, "");
            if (txtFCRLrpr.Text.Trim() != "" && !float.TryParse(txtFCRLrpr.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCRLrpr, "Value is invalid.");
                txtFCRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRLrpr, "");
            if (txtFCDLrpr.Text.Trim() != "" && !float.TryParse(txtFCDLrpr.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCDLrpr, "Value is invalid.");
                txtFCDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDLrpr, "");
            // Written before the check so the user sees the wrong sum, for example "1.1" for 0.5,
            // 0.5 and 0.1, next to the error mark placed on the total box.
            txtFCLrprTotal.Text = Math.Round(outValue1 + outValue2 + outValue3, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrprTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFCLrprTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the four txtFN…rpr boxes on inner page 1, parsing the R box into outValue2 before
        /// the L box into outValue1.
        /// </summary>
        private bool ValidateDecayNRoot()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            float outValue4 = 0;
            if (txtFNRLrpr.Text.Trim() != "" && !float.TryParse(txtFNRLrpr.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNRLrpr, "Value is invalid.");
                txtFNRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNRLrpr, "");
            if (txtFNLLrpr.Text.Trim() != "" && !float.TryParse(txtFNLLrpr.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNLLrpr, "Value is invalid.");
                txtFNLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLLrpr, "");
            if (txtFNDLrpr.Text.Trim() != "" && !float.TryParse(txtFNDLrpr.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNDLrpr, "Value is invalid.");
                txtFNDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNDLrpr, "");
            if (txtFNILrpr.Text.Trim() != "" && !float.TryParse(txtFNILrpr.Text, out outValue4))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNILrpr, "Value is invalid.");
                txtFNILrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNILrpr, "");
            // Uses the same rounding and six-decimal format as every other total box, so totals
            // look alike across all pages.
            txtFNLrprTotal.Text = Math.Round(outValue1 + outValue2 + outValue3 + outValue4, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3 + outValue4, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLrprTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFNLrprTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the four txtFP…rpr boxes on inner page 1, following the same steps as the other
        /// four-box methods.
        /// </summary>
        private bool ValidateDecayPRoot()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            float outValue4 = 0;
            if (txtFPRLrpr.Text.Trim() != "" && !float.TryParse(txtFPRLrpr.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPRLrpr, "Value is invalid.");
                txtFPRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPRLrpr, "");
            if (txtFPLLrpr.Text.Trim() != "" && !float.TryParse(txtFPLLrpr.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPLLrpr, "Value is invalid.");
                txtFPLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLLrpr, "");
            if (txtFPDLrpr.Text.Trim() != "" && !float.TryParse(txtFPDLrpr.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPDLrpr, "Value is invalid.");
                txtFPDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPDLrpr, "");
            if (txtFPILrpr.Text.Trim() != "" && !float.TryParse(txtFPILrpr.Text, out outValue4))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPILrpr, "Value is invalid.");
                txtFPILrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPILrpr, "");
            // If every box parsed and the sum is within tolerance of 1.0, the next branch clears
            // any earlier mark on txtFPLrprTotal left by a previous call.
            txtFPLrprTotal.Text = Math.Round(outValue1 + outValue2 + outValue3 + outValue4, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3 + outValue4, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrprTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFPLrprTotal, "");
            return true;
        }

        /// <summary>
        /// Checks the three txtFC…L…rpe boxes on inner page 2, the same page as the Epiphyte
        /// respiration checks, but with its own txtFCLrpeTotal box.
        /// </summary>
        private bool ValidateDecayCEpiphyte()
        {
            if (isLoading) return true;
            float outValue1 = 0;
            float outValue2 = 0;
            float outValue3 = 0;
            if (txtFCLLrpe.Text.Trim() != "" && !float.TryParse(txtFCLLrpe.Text, out outValue1))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCLLrpe, "Value is invalid.");
                txtFCLLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLLrpe, "");
            if (txtFCRLrpe.Text.Trim() != "" && !float.TryParse(txtFCRLrpe.Text, out outValue2))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCRLrpe, "Value is invalid.");
                txtFCRLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRLrpe, "");
            if (txtFCDLrpe.Text.Trim() != "" && !float.TryParse(txtFCDLrpe.Text, out outValue3))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCDLrpe, "Value is invalid.");
                txtFCDLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDLrpe, "");
            // A failed box counts as 0 here too, so 0.5, an unparsable entry and 0.5 show "1". The
            // next check then passes even though that box carries an error mark.
            txtFCLrpeTotal.Text = Math.Round(outValue1 + outValue2 + outValue3, 6).ToString("0.######");
            if (!MathHelpers.IsClose(1.0, outValue1 + outValue2 + outValue3, 0.000001))
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrpeTotal.Focus();
                return false;
            }
            else
                errorProviderRPEM.SetError(txtFCLrpeTotal, "");
            // True means only that the sum is close to 1.0, so callers that also need every box to
            // have parsed must check the error marks separately.
            return true;
        }
    }
}
