/*
 * Validates fraction boxes on the respiration and decay tab pages of the form. Each method parses
 * a group of text boxes as floats, marks unparsable ones with the shared error provider, writes
 * their sum to a total box, and returns whether that sum is close to 1.0. All methods read the
 * form's isLoading flag, which makes them return true without touching any control. On a failure
 * they switch the outer tab control to index 6 and the inner one to the group's page, then focus
 * the failing box, so the last failure in a call keeps focus. Blank boxes count as zero.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace EVRALIX.EE
{
        public partial class frmWQRPEM : frmBase
        {
//  ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~        Start Validation       ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

        ///
        /// Begin - Respiration
        ///
        /// Validate respiration rates for C-Epiphyte
        /// List of boxes for validation of tabpage "Respiration: Plants - Epiphyte":
        /// BOXES: txtFCLrpe txtFCRrpe txtFCDrpe txtFCrpeTotal
        private bool ValidateRespirationCEpiphyte() {
            // While the form is filling its controls, validation is skipped and reported as
            // passing, so no error marks, tab switches or total updates happen during load.
            if (isLoading) return true;

            // Each value starts at 0 and stays 0 for a blank box, so blank boxes add nothing to
            // the total. float.TryParse also writes 0 when it fails, so an unparsable box counts
            // as 0 as well.
            float current1 = 0;
            float current2 = 0;
            float current3 = 0;

            // A box is invalid only when its trimmed text is non-empty and does not parse as a
            // float under the current culture. Whitespace-only text counts as blank and clears the
            // mark, and text with surrounding spaces still parses because float.TryParse allows
            // leading and trailing white space by default.
            if (txtFCLrpe.Text.Trim() != "" && float.TryParse(txtFCLrpe.Text, out current1) == false) {
                // Both tab controls are switched before Focus so that the page holding the box is
                // in view. Inner index 2 is the epiphyte page used by this group.
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCLrpe, "Value is invalid.");
                // A later failure in the same call calls Focus again, so focus ends on the last
                // failing control of the call.
                txtFCLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpe, "");
            // The second box follows the same parse-and-mark pattern, and its mark is set or
            // cleared independently of the first box's mark.
            if (txtFCRrpe.Text.Trim() != "" && float.TryParse(txtFCRrpe.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCRrpe, "Value is invalid.");
                txtFCRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRrpe, "");
            if (txtFCDrpe.Text.Trim() != "" && float.TryParse(txtFCDrpe.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCDrpe, "Value is invalid.");
                txtFCDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDrpe, "");

            // The total box is rewritten on every call that passes the load guard, even when some
            // boxes were flagged, using current-culture formatting of the float sum. For example,
            // 0.25, blank and 0.75 display as 1.
            txtFCrpeTotal.Text = String.Format("{0}", current1 + current2 + current3);

            // The sum is added in float precision and then widened to double before being compared
            // with 1.0 using the 1e-6 argument, so float rounding of the inputs is part of the
            // compared value. The return value depends only on this check: with boxes "1", "x" and
            // blank, "x" is marked but the sum is 1 and the method returns true.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3), 1e-6));

            // A failed total gives the total box its own mark and focus, which overrides focus
            // given to any earlier flagged box in this call.
            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCrpeTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFCrpeTotal, "");

            // Reached only when the total passed, after its mark has been cleared.
            return ret;
        }

        /// Validate respiration rates for N-Epiphyte
        /// List of boxes for validation of tabpage "Respiration: Plants - Epiphyte":
        /// BOXES: txtFNRrpe txtFNLrpe txtFNDrpe txtFNIrpe txtFNrpeTotal
        private bool ValidateRespirationNEpiphyte() {
            // The same load guard applies as for the carbon group, but this group sums four boxes
            // instead of three.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;
            float current4 = 0;

            // The first box is parsed into current2 and the second into current1. Only their sum
            // is used, and adding two floats gives the same result in either order, so the swap
            // does not change the outcome.
            if (txtFNRrpe.Text.Trim() != "" && float.TryParse(txtFNRrpe.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNRrpe, "Value is invalid.");
                txtFNRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNRrpe, "");
            // The second box gets its own mark, so two bad boxes in one group both show an error
            // icon at once.
            if (txtFNLrpe.Text.Trim() != "" && float.TryParse(txtFNLrpe.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNLrpe, "Value is invalid.");
                txtFNLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpe, "");
            if (txtFNDrpe.Text.Trim() != "" && float.TryParse(txtFNDrpe.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNDrpe, "Value is invalid.");
                txtFNDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNDrpe, "");
            // The fourth box adds a fourth term. Its flagging sends the user to the same outer tab
            // 6 and inner tab 2 as the other epiphyte boxes.
            if (txtFNIrpe.Text.Trim() != "" && float.TryParse(txtFNIrpe.Text, out current4) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNIrpe, "Value is invalid.");
                txtFNIrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNIrpe, "");

            // As an example, 0.4, 0.3, 0.2 and a blank fourth box give a total near 0.9, which is
            // shown here. The check below then fails and flags this total box.
            txtFNrpeTotal.Text = String.Format("{0}", current1 + current2 + current3 + current4);

            // No range check is made on single boxes, so negative parts pass as long as the total
            // is near 1.0. For example, -0.5, 1.5, blank and blank sum to 1.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3 + current4), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                // Focus lands on the total box here even if a part box was flagged above, because
                // this call comes last.
                txtFNrpeTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFNrpeTotal, "");

            return ret;
        }

        /// Validate respiration rates for P-Epiphyte
        /// List of boxes for validation of tabpage "Respiration: Plants - Epiphyte":
        /// BOXES: txtFPRrpe txtFPLrpe txtFPDrpe txtFPIrpe txtFPrpeTotal
        private bool ValidateRespirationPEpiphyte() {
            // The load guard keeps the phosphorus group quiet during load, in the same way as the
            // carbon and nitrogen groups.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;
            float current4 = 0;

            // As in the nitrogen group, the first box fills current2 and the second fills
            // current1. Which variable holds which box matters only to the sum.
            if (txtFPRrpe.Text.Trim() != "" && float.TryParse(txtFPRrpe.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPRrpe, "Value is invalid.");
                txtFPRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPRrpe, "");
            if (txtFPLrpe.Text.Trim() != "" && float.TryParse(txtFPLrpe.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPLrpe, "Value is invalid.");
                txtFPLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpe, "");
            if (txtFPDrpe.Text.Trim() != "" && float.TryParse(txtFPDrpe.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPDrpe, "Value is invalid.");
                txtFPDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPDrpe, "");
            // An exponent form such as "2.5e-1" is accepted, because the default float parsing
            // style allows exponents.
            if (txtFPIrpe.Text.Trim() != "" && float.TryParse(txtFPIrpe.Text, out current4) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPIrpe, "Value is invalid.");
                txtFPIrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPIrpe, "");

            // When every box is blank, the total shows 0, and the check below fails for that case.
            txtFPrpeTotal.Text = String.Format("{0}", current1 + current2 + current3 + current4);

            // The parts must sum to 1.0 within the 1e-6 argument. For example, 0.6, 0.6, blank and
            // blank give 1.2, which fails, and this method then returns false.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3 + current4), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPrpeTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFPrpeTotal, "");

            return ret;
        }
        /// End - Respiration
        ///

        /// Begin - Decay rates
        ///
        /// Validate decay rates for C-Shoot
        /// List of boxes for validation of tabpage "Decay rates: Plants - Shoot":
        /// BOXES: txtFCLLrps txtFCRLrps txtFCDLrps txtFCLrpsTotal
        private bool ValidateDecayCShoot() {
            // The shoot decay group repeats the load guard and the three-box carbon pattern.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;

            if (txtFCLLrps.Text.Trim() != "" && float.TryParse(txtFCLLrps.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                // Inner tab index 0 is used for every shoot decay box and total, unlike index 2 in
                // the epiphyte methods.
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCLLrps, "Value is invalid.");
                txtFCLLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLLrps, "");
            // A flagged box still leaves current2 at 0, so the total computed below reflects only
            // the boxes that parsed.
            if (txtFCRLrps.Text.Trim() != "" && float.TryParse(txtFCRLrps.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCRLrps, "Value is invalid.");
                txtFCRLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRLrps, "");
            if (txtFCDLrps.Text.Trim() != "" && float.TryParse(txtFCDLrps.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCDLrps, "Value is invalid.");
                txtFCDLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDLrps, "");

            // The shoot carbon total is written to its own box, so it is independent of the
            // epiphyte and root totals.
            txtFCLrpsTotal.Text = String.Format("{0}", current1 + current2 + current3);

            // As an example, 0.5, 0.5 and blank give exactly 1 in float, so the method passes and
            // clears this box's mark.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFCLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrpsTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFCLrpsTotal, "");

            return ret;
        }

        /// Validate decay rates for N-Shoot
        /// List of boxes for validation of tabpage "Decay rates: Plants - Shoot":
        /// BOXES: txtFNRLrps txtFNLLrps txtFNDLrps txtFNILrps txtFNLrpsTotal
        private bool ValidateDecayNShoot() {
            // The four-box nitrogen pattern is repeated here for the shoot decay page.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;
            float current4 = 0;

            // The first box again parses into current2. The sum below adds current1 first, but the
            // pair's result does not depend on that order.
            if (txtFNRLrps.Text.Trim() != "" && float.TryParse(txtFNRLrps.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNRLrps, "Value is invalid.");
                txtFNRLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNRLrps, "");
            if (txtFNLLrps.Text.Trim() != "" && float.TryParse(txtFNLLrps.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNLLrps, "Value is invalid.");
                txtFNLLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLLrps, "");
            if (txtFNDLrps.Text.Trim() != "" && float.TryParse(txtFNDLrps.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNDLrps, "Value is invalid.");
                txtFNDLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNDLrps, "");
            if (txtFNILrps.Text.Trim() != "" && float.TryParse(txtFNILrps.Text, out current4) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNILrps, "Value is invalid.");
                txtFNILrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNILrps, "");

            // Formatting uses the current culture, so the decimal separator shown here follows the
            // user's regional settings, as the parsing above does.
            txtFNLrpsTotal.Text = String.Format("{0}", current1 + current2 + current3 + current4);

            // A sum just off 1.0, such as 0.999, fails because the comparison uses the 1e-6
            // argument rather than a looser margin.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3 + current4), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFNLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLrpsTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFNLrpsTotal, "");

            return ret;
        }

        /// Validate decay rates for P-Shoot
        /// List of boxes for validation of tabpage "Decay rates: Plants - Shoot":
        /// BOXES: txtFPRLrps txtFPLLrps txtFPDLrps txtFPILrps txtFPLrpsTotal
        private bool ValidateDecayPShoot() {
            // The load guard for the phosphorus shoot group returns true before any box is read.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;
            float current4 = 0;

            // The phosphorus boxes fill current2, current1, current3 and current4 in that order,
            // the same mapping as the nitrogen groups.
            if (txtFPRLrps.Text.Trim() != "" && float.TryParse(txtFPRLrps.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPRLrps, "Value is invalid.");
                txtFPRLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPRLrps, "");
            if (txtFPLLrps.Text.Trim() != "" && float.TryParse(txtFPLLrps.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPLLrps, "Value is invalid.");
                txtFPLLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLLrps, "");
            if (txtFPDLrps.Text.Trim() != "" && float.TryParse(txtFPDLrps.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPDLrps, "Value is invalid.");
                txtFPDLrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPDLrps, "");
            if (txtFPILrps.Text.Trim() != "" && float.TryParse(txtFPILrps.Text, out current4) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPILrps, "Value is invalid.");
                txtFPILrps.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPILrps, "");

            // The total box for this group is updated before the check below, so the user sees the
            // failing sum next to its mark.
            txtFPLrpsTotal.Text = String.Format("{0}", current1 + current2 + current3 + current4);

            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3 + current4), 1e-6));

            // A failed total brings outer tab 6 and inner tab 0 into view, so the user lands on
            // the shoot page with the total box focused.
            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 0;
                errorProviderRPEM.SetError(txtFPLrpsTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrpsTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFPLrpsTotal, "");

            return ret;
        }

        /// Validate decay rates for C-Root
        /// List of boxes for validation of tabpage "Decay rates: Plants - Root":
        /// BOXES: txtFCLLrpr txtFCRLrpr txtFCDLrpr txtFCLrprTotal
        private bool ValidateDecayCRoot() {
            // The root decay carbon group follows the same three-box pattern behind the load
            // guard.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;

            if (txtFCLLrpr.Text.Trim() != "" && float.TryParse(txtFCLLrpr.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                // Inner tab index 1 belongs to every root decay box. Each root method switches to
                // it before focusing a failing control.
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCLLrpr, "Value is invalid.");
                txtFCLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLLrpr, "");
            if (txtFCRLrpr.Text.Trim() != "" && float.TryParse(txtFCRLrpr.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCRLrpr, "Value is invalid.");
                txtFCRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRLrpr, "");
            if (txtFCDLrpr.Text.Trim() != "" && float.TryParse(txtFCDLrpr.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCDLrpr, "Value is invalid.");
                txtFCDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDLrpr, "");

            // If two of the three boxes fail to parse, the total shows only the remaining value,
            // because the failed boxes count as 0.
            txtFCLrprTotal.Text = String.Format("{0}", current1 + current2 + current3);

            // This method returns true when the parsed values sum close to 1.0, whether or not any
            // part box carries an error mark.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrprTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFCLrprTotal, "");

            return ret;
        }

        /// Validate decay rates for N-Root
        /// List of boxes for validation of tabpage "Decay rates: Plants - Root":
        /// BOXES: txtFNRLrpr txtFNLLrpr txtFNDLrpr txtFNILrpr txtFNLrprTotal
        private bool ValidateDecayNRoot() {
            // The nitrogen root group has four parts, guarded by the load flag like every other
            // method here.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;
            float current4 = 0;

            // Parsing into current2 first mirrors the other nitrogen and phosphorus methods and
            // does not change the sum.
            if (txtFNRLrpr.Text.Trim() != "" && float.TryParse(txtFNRLrpr.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNRLrpr, "Value is invalid.");
                txtFNRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNRLrpr, "");
            if (txtFNLLrpr.Text.Trim() != "" && float.TryParse(txtFNLLrpr.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNLLrpr, "Value is invalid.");
                txtFNLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLLrpr, "");
            if (txtFNDLrpr.Text.Trim() != "" && float.TryParse(txtFNDLrpr.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNDLrpr, "Value is invalid.");
                txtFNDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNDLrpr, "");
            if (txtFNILrpr.Text.Trim() != "" && float.TryParse(txtFNILrpr.Text, out current4) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNILrpr, "Value is invalid.");
                txtFNILrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNILrpr, "");

            // Thousands separators are accepted by the default parsing style. In a culture using a
            // comma for thousands, "1,000" reads as 1000 and produces a large total that fails.
            txtFNLrprTotal.Text = String.Format("{0}", current1 + current2 + current3 + current4);

            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3 + current4), 1e-6));

            // On failure this method jumps to inner tab 1 and focuses the total box, then returns
            // false.
            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLrprTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFNLrprTotal, "");

            return ret;
        }

        /// Validate decay rates for P-Root
        /// List of boxes for validation of tabpage "Decay rates: Plants - Root":
        /// BOXES: txtFPRLrpr txtFPLLrpr txtFPDLrpr txtFPILrpr txtFPLrprTotal
        private bool ValidateDecayPRoot() {
            // The phosphorus root group uses the same load guard and four-box pattern.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;
            float current4 = 0;

            // The first box fills current2. Which variable receives which box affects nothing but
            // the sum.
            if (txtFPRLrpr.Text.Trim() != "" && float.TryParse(txtFPRLrpr.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPRLrpr, "Value is invalid.");
                txtFPRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPRLrpr, "");
            if (txtFPLLrpr.Text.Trim() != "" && float.TryParse(txtFPLLrpr.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPLLrpr, "Value is invalid.");
                txtFPLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLLrpr, "");
            if (txtFPDLrpr.Text.Trim() != "" && float.TryParse(txtFPDLrpr.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPDLrpr, "Value is invalid.");
                txtFPDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPDLrpr, "");
            if (txtFPILrpr.Text.Trim() != "" && float.TryParse(txtFPILrpr.Text, out current4) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPILrpr, "Value is invalid.");
                txtFPILrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPILrpr, "");

            // The total is written even when the load guard was passed but every part box failed,
            // in which case it shows 0.
            txtFPLrprTotal.Text = String.Format("{0}", current1 + current2 + current3 + current4);

            // The comparison with 1.0 uses the 1e-6 argument. For example, 0.1, 0.2, 0.3 and 0.4
            // sum in float to a value near 1, and that value decides the result.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3 + current4), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 1;
                errorProviderRPEM.SetError(txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrprTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFPLrprTotal, "");

            return ret;
        }

        /// Validate decay rates for C-Epiphyte
        /// List of boxes for validation of tabpage "Decay rates: Plants - Epiphyte":
        /// BOXES: txtFCLLrpe txtFCRLrpe txtFCDLrpe txtFCLrpeTotal
        private bool ValidateDecayCEpiphyte() {
            // The carbon epiphyte decay group is guarded by the load flag like the other groups.
            if (isLoading) return true;

            float current1 = 0;
            float current2 = 0;
            float current3 = 0;

            if (txtFCLLrpe.Text.Trim() != "" && float.TryParse(txtFCLLrpe.Text, out current1) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                // This decay group uses inner tab index 2, the same index as the epiphyte
                // respiration methods.
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCLLrpe, "Value is invalid.");
                txtFCLLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLLrpe, "");
            if (txtFCRLrpe.Text.Trim() != "" && float.TryParse(txtFCRLrpe.Text, out current2) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCRLrpe, "Value is invalid.");
                txtFCRLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCRLrpe, "");
            if (txtFCDLrpe.Text.Trim() != "" && float.TryParse(txtFCDLrpe.Text, out current3) == false)
            {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCDLrpe, "Value is invalid.");
                txtFCDLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCDLrpe, "");

            // The carbon epiphyte decay total is written to a separate box from the respiration
            // total, so both groups keep their own sums.
            txtFCLrpeTotal.Text = String.Format("{0}", current1 + current2 + current3);

            // With boxes 0.2, 0.3 and 0.5, the float sum is compared against 1.0 with the 1e-6
            // argument, and the result is returned unchanged.
            bool ret = (Common.Utilities.IsClose(1.0, (double)(current1 + current2 + current3), 1e-6));

            if (ret == false) {
                tabControlRPEM.SelectedIndex = 6;
                tabControl1.SelectedIndex = 2;
                errorProviderRPEM.SetError(txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrpeTotal.Focus();
                    
                return ret;
            } else
                errorProviderRPEM.SetError(txtFCLrpeTotal, "");

            // Reached only on success, after the total box's error mark has been cleared.
            return ret;
        }

        }
}
