/*
 * Checks, as the user types, that each set of zooplankton element fractions on the form adds up to
 * 1.0. Each Validate method parses its group of text boxes, counting a blank box as zero. It marks
 * any box that does not parse on errorProviderZpl, writes the group's sum into a total box and
 * returns whether that sum is close to 1.0. Each TextChanged handler runs the matching validator,
 * then either flags the group's total box and puts focus back on the edited box, or clears the
 * error provider. Two further handlers open the zone dialog and swap the form to another group,
 * with isLoading suppressing re-entry while controls are refilled.
 */
using System;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EE
{
    public partial class frmZooplanktonGroup : frmBase
    {
        /// <summary>Positions in tabControlZooplanton of the predation (…PZ) and death (…DZ) fraction pages.</summary>
        private enum Tabs { mnp_Fractions = 3, mnp_Fractions2 = 4 }

        #region Zooplankton Fraction Handling

        #region === Carbon Fraction Events ===
        /// <summary>
        /// Parses the three PZ carbon boxes, marks any that fail to parse, shows their sum in
        /// txtPTotalCarbon and returns whether the sum is close to 1.0; the txtFCRPZ, txtFCLPZ and
        /// txtFCDPZ handlers call it on every edit.
        /// </summary>
        bool ValidatePCarbonFraction()
        {
            // Each value starts at 0, so a blank box adds nothing to the sum; for example 0.5,
            // blank, 0.5 totals 1.0.
            float CRP = 0f, CPL = 0f, CPD = 0f;
            // A blank or whitespace-only box is skipped rather than flagged. When TryParse fails
            // it still sets CRP to 0, so an entry such as "abc" counts as zero in the sum while
            // its box gets the error mark.
            if (this.txtFCRPZ.Text.Trim() != "" && !float.TryParse(this.txtFCRPZ.Text, out CRP))
            {
                errorProviderZpl.SetError(this.txtFCRPZ, "Value is invalid.");
                // Brings the page holding the bad box forward before focus moves to it, so the
                // error icon is in view.
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                // Each later failing box also calls Focus, so with several bad entries focus ends
                // on the last one checked.
                this.txtFCRPZ.Focus();
            }
            else
            {
                // An empty message removes this box's error icon, so a corrected entry loses its
                // mark on the next validation.
                errorProviderZpl.SetError(this.txtFCRPZ, "");
            }
            if ((this.txtFCLPZ.Text.Trim() != "" && !float.TryParse(this.txtFCLPZ.Text, out CPL)))
            {
                errorProviderZpl.SetError(this.txtFCLPZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                this.txtFCLPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFCLPZ, "");
            }
            if ((this.txtFCDPZ.Text.Trim() != "" && !float.TryParse(this.txtFCDPZ.Text, out CPD)))
            {
                errorProviderZpl.SetError(this.txtFCDPZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                this.txtFCDPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFCDPZ, "");
            }
            // The total is shown even when some boxes failed to parse. Those boxes contribute 0,
            // so 0.6, "x", 0.4 displays 1 and goes to the closeness test as a full split, while
            // the middle box stays flagged.
            this.txtPTotalCarbon.Text = string.Format("{0}", CRP + CPL + CPD);
            // Float addition of entries such as 0.3, 0.3 and 0.4 need not give exactly 1.0, so an
            // exact == test could reject a valid split.
            return MathHelpers.IsClose(1.0, CRP + CPL + CPD);
        }
        /// <summary>
        /// Re-checks the DZ carbon split on each keystroke. A false result from
        /// ValidateCarbonFraction flags the total box txtCarbonFraction, not the edited box.
        /// </summary>
        private void txtFCRDZ_TextChanged(object sender, EventArgs e)
        {
            // On success errorProviderZpl.Clear() removes every error icon the provider shows,
            // including marks set by other groups' validators, not only this group's.
            if (!ValidateCarbonFraction())
            {
                errorProviderZpl.SetError(this.txtCarbonFraction, "Value is invalid! Total fraction not equal to 1.0");
                // Returns focus to the edited box, undoing any move the validator made to another
                // box that failed to parse.
                this.txtFCRDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same check as the txtFCRDZ handler, with focus returned to txtFCLDZ.
        /// </summary>
        private void txtFCLDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateCarbonFraction())
            {
                errorProviderZpl.SetError(this.txtCarbonFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same check again for the third DZ carbon box.
        /// </summary>
        private void txtFCDDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateCarbonFraction())
            {
                errorProviderZpl.SetError(this.txtCarbonFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCDDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
        #endregion === Carbon Fraction Events ===

        #region === Nitrogen Fraction Events ===
        /// <summary>
        /// Parses the four DZ nitrogen boxes, marks unparseable ones and selects page 4, writes
        /// their sum to txtNitrogenCarbon and returns whether it is close to 1.0; for example 0.25
        /// in each box totals 1.0.
        /// </summary>
        bool ValidateNitrogenFraction()
        {
            float NRMZ = 0f;
            float NLMZ = 0f;
            float NDMZ = 0f;
            float NIMZ = 0f;

            // Blank counts as 0 and a failed parse also leaves NRMZ at 0, as in the carbon
            // validator.
            if (this.txtFNRDZ.Text.Trim() != "" && !float.TryParse(this.txtFNRDZ.Text, out NRMZ))
            {
                errorProviderZpl.SetError(this.txtFNRDZ, "Value is invalid.");
                // The DZ boxes use mnp_Fractions2 (index 4), while the PZ carbon and nitrogen
                // validators switch to mnp_Fractions (index 3).
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions2];
                this.txtFNRDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNRDZ, "");
            }
            if (this.txtFNLDZ.Text.Trim() != "" && !float.TryParse(this.txtFNLDZ.Text, out NLMZ))
            {
                errorProviderZpl.SetError(this.txtFNLDZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions2];
                this.txtFNLDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNLDZ, "");
            }
            if (this.txtFNDDZ.Text.Trim() != "" && !float.TryParse(this.txtFNDDZ.Text, out NDMZ))
            {
                errorProviderZpl.SetError(this.txtFNDDZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions2];
                this.txtFNDDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNDDZ, "");
            }
            if (this.txtFNIDZ.Text.Trim() != "" && !float.TryParse(this.txtFNIDZ.Text, out NIMZ))
            {
                errorProviderZpl.SetError(this.txtFNIDZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions2];
                this.txtFNIDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNIDZ, "");
            }
            // The sum goes to txtNitrogenCarbon, the same box the DZ nitrogen handlers flag when
            // this returns false.
            this.txtNitrogenCarbon.Text = string.Format("{0}", NRMZ + NLMZ + NDMZ + NIMZ);
            return MathHelpers.IsClose(1.0, NRMZ + NLMZ + NDMZ + NIMZ);
        }
        /// <summary>
        /// PZ counterpart of ValidateNitrogenFraction. It checks four boxes, selects page 3 on a
        /// bad entry, and reports the sum in txtPTotalNitrogen for the txtFN?PZ handlers.
        /// </summary>
        bool ValidatePNitrogenFraction()
        {
            float NRPZ = 0f;
            float NLPZ = 0f;
            float NDPZ = 0f;
            float NIPZ = 0f;
            // As in every validator here, boxes are checked in a fixed order, so when several fail
            // the last one checked ends up with focus.
            if (this.txtFNRPZ.Text.Trim() != "" && !float.TryParse(this.txtFNRPZ.Text, out NRPZ))
            {
                errorProviderZpl.SetError(this.txtFNRPZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                this.txtFNRPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNRPZ, "");
            }
            if ((this.txtFNLPZ.Text.Trim() != "" && !float.TryParse(this.txtFNLPZ.Text, out NLPZ)))
            {
                errorProviderZpl.SetError(this.txtFNLPZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                this.txtFNLPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNLPZ, "");
            }
            if ((this.txtFNDPZ.Text.Trim() != "" && !float.TryParse(this.txtFNDPZ.Text, out NDPZ)))
            {
                errorProviderZpl.SetError(this.txtFNDPZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                this.txtFNDPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNDPZ, "");
            }
            if ((this.txtFNIPZ.Text.Trim() != "" && !float.TryParse(this.txtFNIPZ.Text, out NIPZ)))
            {
                errorProviderZpl.SetError(this.txtFNIPZ, "Value is invalid.");
                this.tabControlZooplanton.SelectedTab = this.tabControlZooplanton.TabPages[(int)Tabs.mnp_Fractions];
                this.txtFNIPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFNIPZ, "");
            }
            // A sum such as 0.4 + 0.4 + blank + blank = 0.8 is displayed and makes the method
            // return a failure, which the calling handler then marks on this total box.
            this.txtPTotalNitrogen.Text = string.Format("{0}", NRPZ + NLPZ + NDPZ + NIPZ);
            return MathHelpers.IsClose(1.0, NRPZ + NLPZ + NDPZ + NIPZ);
        }

        /// <summary>
        /// Runs on each edit of a DZ nitrogen box; on failure the total box txtNitrogenCarbon is
        /// flagged and focus returns to the edited box.
        /// </summary>
        private void txtFNRDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNRDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFNLDZ.
        /// </summary>
        private void txtFNLDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFNDDZ.
        /// </summary>
        private void txtFNDDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNDDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFNIDZ.
        /// </summary>
        private void txtFNIDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtNitrogenCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNIDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
        #endregion === Nitrogen Fraction Events ===

        #region === Phosphorus Fraction Events ===
        /// <summary>
        /// Checks the four DZ phosphorus boxes and reports their sum in txtPhosphorusFraction.
        /// Unlike the carbon and nitrogen validators it does not change the selected tab; it only
        /// marks and focuses the bad box.
        /// </summary>
        bool ValidatePhosphorusFraction()
        {
            float PRM = 0f;
            float PLM = 0f;
            float PDM = 0f;
            float PIM = 0f;
            // Blank text is skipped and a failed parse leaves PRM at 0, so the sum counts only the
            // boxes that parsed.
            if (this.txtFPRDZ.Text.Trim() != "" && !float.TryParse(this.txtFPRDZ.Text, out PRM))
            {
                errorProviderZpl.SetError(this.txtFPRDZ, "Value is invalid.");
                this.txtFPRDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFPRDZ, "");
            }
            if (this.txtFPLDZ.Text.Trim() != "" && !float.TryParse(this.txtFPLDZ.Text, out PLM))
            {
                errorProviderZpl.SetError(this.txtFPLDZ, "Value is invalid.");
                this.txtFPLDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFPLDZ, "");
            }
            if (this.txtFPDDZ.Text.Trim() != "" && !float.TryParse(this.txtFPDDZ.Text, out PDM))
            {
                errorProviderZpl.SetError(this.txtFPDDZ, "Value is invalid.");
                this.txtFPDDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFPDDZ, "");
            }
            if (this.txtFPIDZ.Text.Trim() != "" && !float.TryParse(this.txtFPIDZ.Text, out PIM))
            {
                errorProviderZpl.SetError(this.txtFPIDZ, "Value is invalid.");
                this.txtFPIDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFPIDZ, "");
            }
            // Because every value defaults to 0, an all-blank group shows 0 and does not pass as a
            // full split.
            this.txtPhosphorusFraction.Text = string.Format("{0}", PRM + PLM + PDM + PIM);
            return MathHelpers.IsClose(1.0, PRM + PLM + PDM + PIM);
        }

        /// <summary>
        /// Each DZ phosphorus handler runs the same check and flags txtPhosphorusFraction when the
        /// four values do not sum to 1.0.
        /// </summary>
        private void txtFPRDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPRDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        private void txtFPLDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        private void txtFPDDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPDDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        private void txtFPIDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPhosphorusFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPIDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
        #endregion === Phosphorus Fraction Events ===

        #region === Silica Fraction Events ===
        /// <summary>
        /// Two-part DZ silica split: txtFSPDZ and txtFSADZ must sum to 1.0, for example 0.3 and
        /// 0.7, with the sum shown in txtSilicaFraction. No tab page is selected on error.
        /// </summary>
        bool ValidateSilicaFraction()
        {
            float SPM = 0f;
            float SAM = 0f;
            // Blank text counts as 0, and a failed parse also yields 0 while the box is flagged.
            if (this.txtFSPDZ.Text.Trim() != "" && !float.TryParse(this.txtFSPDZ.Text, out SPM))
            {
                errorProviderZpl.SetError(this.txtFSPDZ, "Value is invalid.");
                this.txtFSPDZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFSPDZ, "");
            }
            if (this.txtFSADZ.Text.Trim() != "" && !float.TryParse(this.txtFSADZ.Text, out SAM))
            {
                errorProviderZpl.SetError(this.txtFSADZ, "Value is invalid.");
                this.txtFSADZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFSADZ, "");
            }
            // Writes the displayed total before returning, so the total box updates even when the
            // check fails.
            this.txtSilicaFraction.Text = string.Format("{0}", SPM + SAM);
            return MathHelpers.IsClose(1.0, SPM + SAM);
        }
        /// <summary>
        /// PZ silica pair txtFSPPZ and txtFSAPZ, summed into txtPTotalSilica; a blank and a 1.0
        /// entry also pass, since the blank counts as 0.
        /// </summary>
        bool ValidatePSilicaFraction()
        {
            float SPB = 0f;
            float SAB = 0f;
            if (this.txtFSPPZ.Text.Trim() != "" && !float.TryParse(this.txtFSPPZ.Text, out SPB))
            {
                errorProviderZpl.SetError(this.txtFSPPZ, "Value is invalid.");
                this.txtFSPPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFSPPZ, "");
            }
            if (this.txtFSAPZ.Text.Trim() != "" && !float.TryParse(this.txtFSAPZ.Text, out SAB))
            {
                errorProviderZpl.SetError(this.txtFSAPZ, "Value is invalid.");
                this.txtFSAPZ.Focus();
            }
            else
            {
                errorProviderZpl.SetError(this.txtFSAPZ, "");
            }
            // The total box is refreshed before the closeness test, so the user sees the current
            // sum whether or not it passes.
            this.txtPTotalSilica.Text = string.Format("{0}", SPB + SAB);
            return MathHelpers.IsClose(1.0, SPB + SAB);
        }

        /// <summary>
        /// On failure the DZ silica total txtSilicaFraction is flagged and focus returns to
        /// txtFSPDZ.
        /// </summary>
        private void txtFSPDZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateSilicaFraction())
            {
                errorProviderZpl.SetError(this.txtSilicaFraction, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFSPDZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// The PZ silica handlers flag txtPTotalSilica rather than the edited box, and clear the
        /// provider when the pair is close to 1.0.
        /// </summary>
        private void txtFSPPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePSilicaFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFSPPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFSAPZ.
        /// </summary>
        private void txtFSAPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePSilicaFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalSilica, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFSAPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
        private void txtCarbonFraction_TextChanged(object sender, EventArgs e)
        {

        }
        #endregion === Silica Fraction Events ===

        /// <summary>
        /// The four PZ phosphorus handlers share ValidatePPhosphorusFraction. Its false result puts
        /// the error on txtPTotalPhosphorus and focus back on the box that raised the event.
        /// </summary>
        private void txtFPIPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPIPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFPDPZ.
        /// </summary>
        private void txtFPDPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPDPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFPLPZ.
        /// </summary>
        private void txtFPLPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPLPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFPRPZ.
        /// </summary>
        private void txtFPRPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePPhosphorusFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalPhosphorus, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPRPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// The four PZ nitrogen handlers all run ValidatePNitrogenFraction and flag
        /// txtPTotalNitrogen on failure.
        /// </summary>
        private void txtFNIPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNIPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFNRPZ.
        /// </summary>
        private void txtFNRPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNRPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFNLPZ.
        /// </summary>
        private void txtFNLPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNLPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFNDPZ.
        /// </summary>
        private void txtFNDPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePNitrogenFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalNitrogen, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNDPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// The three PZ carbon handlers all run ValidatePCarbonFraction and flag txtPTotalCarbon on
        /// failure.
        /// </summary>
        private void txtFCRPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePCarbonFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCRPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFCLPZ.
        /// </summary>
        private void txtFCLPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePCarbonFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCLPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// Same handling for txtFCDPZ.
        /// </summary>
        private void txtFCDPZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidatePCarbonFraction())
            {
                errorProviderZpl.SetError(this.txtPTotalCarbon, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFCDPZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }


        /// <summary>
        /// txtFNDBZ and txtFNIBZ are checked together through ValidateMNFraction, with failures
        /// flagged on txtTotalMN.
        /// </summary>
        private void txtFNDBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMNFraction())
            {
                errorProviderZpl.SetError(this.txtTotalMN, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNDBZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
        /// <summary>
        /// Same handling for txtFNIBZ.
        /// </summary>
        private void txtFNIBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMNFraction())
            {
                errorProviderZpl.SetError(this.txtTotalMN, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFNIBZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        /// <summary>
        /// txtFPDBZ and txtFPIBZ are checked together through ValidateMPFraction, with failures
        /// flagged on txtTotalMP.
        /// </summary>
        private void txtFPDBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMPFraction())
            {
                errorProviderZpl.SetError(this.txtTotalMP, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPDBZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }
        /// <summary>
        /// Same handling for txtFPIBZ.
        /// </summary>
        private void txtFPIBZ_TextChanged(object sender, EventArgs e)
        {
            if (!ValidateMPFraction())
            {
                errorProviderZpl.SetError(this.txtTotalMP, "Value is invalid! Total fraction not equal to 1.0");
                this.txtFPIBZ.Focus();
            }
            else
                errorProviderZpl.Clear();
        }

        #endregion Zooplankton Fraction Handling

        /// <summary>
        /// Opens the zone dialog for the current group and, when it closes with OK, shows the zone
        /// count held in tmp_wq.
        /// </summary>
        private void btnBioZones_Click(object sender, EventArgs e)
        {
            // The dialog receives the same tmp_wq, m_zoo and m_grp objects this form holds, and
            // NWQZ is read back from that tmp_wq afterwards.
            frmWQZones frm = new frmWQZones(this.tmp_wq, this.m_zoo, this.m_grp);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            // ShowDialog(this) is modal, so the zone count below is read only after the dialog
            // closes. On Cancel or any other result txtKineticNumZones keeps its old text.
            if (DialogResult.OK == frm.ShowDialog(this))
            {
                this.txtKineticNumZones.Text = this.tmp_wq.NWQZ.ToString();
            }
        }

        /// <summary>
        /// Switches the form to the group picked in cbxZoo, storing the current controls first and
        /// then loading the new group's values and tool tips.
        /// </summary>
        private void cbxAlgae_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SetControls below changes controls while isLoading is true; this return keeps that
            // reload from running this handler again.
            if (this.isLoading)
                return;

            // Runs while m_grp still refers to the previously selected group, before it is
            // replaced below.
            this.GetControls();

            // Cleared on every switch, including when the new index is out of range and no group
            // is loaded.
            this.previousGroupName = string.Empty;

            int ndx = this.cbxZoo.SelectedIndex;
            // With no selection SelectedIndex is -1, below the lower bound 0, so nothing is
            // loaded; an empty TmpEntities also skips the load.
            if (this.TmpEntities.Count > 0 && MathHelpers.IsBetween(ndx, 0, TmpEntities.Count - 1))
            {
                // The numeric box is 1-based, so list index 0 shows as 1.
                this.nudZooIndex.Value = ndx + 1;

                this.m_grp = this.TmpEntities[ndx];
                // isLoading stays true only while SetControls and SetToolTips refill the controls,
                // so TextChanged and selection events they raise see a load in progress.
                this.isLoading = true;
                this.SetControls();
                this.SetToolTips();
                this.isLoading = false;
            }
            // The daughter-product handler runs whenever the box is checked, even when no new
            // group was loaded above, and is passed this event's sender and arguments.
            if (this.chkDaughterProduct.Checked)
            {
                this.cmbDaughterProduct_SelectedIndexChanged(sender, e);
            }
        }

    }
}
