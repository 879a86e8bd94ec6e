/*
 * Checks groups of fraction text boxes on the frmWQRPEM form as the user edits them, and marks a
 * group's total box when the group fails its check. Each TextChanged handler calls the Validate
 * method shared by its group and acts only on the bool it returns. On false, it sets an error
 * message on the group's total box through errorProviderRPEM and moves focus back to the box just
 * edited. On true, it clears that message. Handlers that share a validator also share a total box,
 * so a valid edit in any member clears an error raised by another. Dispose releases the components
 * container before the base form.
 */
using System;
using System.Windows.Forms;
using EVRALIX;

namespace EVRALIX.EE
{
	/// <summary>
	/// Summary description for frmWQRPEM.
	/// </summary>
	public partial class frmWQRPEM : frmBase
	{
        /// <summary>
        /// Only handler that calls ValidateRespirationNRoot and reports on txtFNrprTotal.
        /// TextChanged fires on every keystroke and whenever code assigns Text, so an error can
        /// show while a value is still being typed or loaded.
        /// </summary>
        private void txtFNIrpr_TextChanged(object sender, System.EventArgs e)
        {
            // The validator takes no arguments and reads the group's values itself. This handler
            // only branches on the result, so changing what counts as valid means changing the
            // validator, not the handler.
            if (!ValidateRespirationNRoot())
            {
                // The error goes on the total box rather than on the edited box, so one indicator
                // serves the whole group whichever member caused it. The message states that the
                // group's total fraction is not 1.0.
                errorProviderRPEM.SetError(txtFNrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                // Focus goes back to the box that raised the event, so the cursor stays on the
                // field being edited while the group is invalid.
                txtFNIrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNrprTotal, "");
        }

        /// <summary>
        /// txtFPRrpr, txtFPLrpr, txtFPDrpr and txtFPIrpr form one group. Their handlers all call
        /// ValidateRespirationPRoot and report on txtFPrprTotal, so an edit to any of the four can
        /// set or clear the shared error.
        /// </summary>
        private void txtFPRrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrprTotal, "");
        }

        /// <summary>
        /// Runs the same ValidateRespirationPRoot check as the txtFPRrpr handler. The only
        /// difference is which box receives focus when the check fails.
        /// </summary>
        private void txtFPLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrprTotal, "");
        }

        /// <summary>
        /// The else branch passes an empty message for txtFPrprTotal, which removes an error set
        /// earlier by any of the four boxes in this group.
        /// </summary>
        private void txtFPDrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrprTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateRespirationPRoot group. On failure, focus returns to txtFPIrpr
        /// itself.
        /// </summary>
        private void txtFPIrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPRoot())
            {
                errorProviderRPEM.SetError(txtFPrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrprTotal, "");
        }

        /// <summary>
        /// txtFCRLrpr, txtFCLLrpr and txtFCDLrpr form a group checked by ValidateDecayCRoot, with
        /// the error shown on txtFCLrprTotal.
        /// </summary>
        private void txtFCRLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCRoot())
            {
                errorProviderRPEM.SetError(txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrprTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayCRoot check as its two siblings. An error raised here stays on
        /// txtFCLrprTotal until an edit in any of the three passes.
        /// </summary>
        private void txtFCLLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCRoot())
            {
                errorProviderRPEM.SetError(txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrprTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayCRoot group. On failure, focus returns to txtFCDLrpr.
        /// </summary>
        private void txtFCDLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCRoot())
            {
                errorProviderRPEM.SetError(txtFCLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrprTotal, "");
        }

        /// <summary>
        /// txtFNRLrpr, txtFNLLrpr, txtFNDLrpr and txtFNILrpr share ValidateDecayNRoot, and their
        /// errors are shown on txtFNLrprTotal.
        /// </summary>
        private void txtFNRLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrprTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayNRoot check as the txtFNRLrpr handler. Only the box that receives
        /// focus on failure differs.
        /// </summary>
        private void txtFNLLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrprTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayNRoot group. A passing check clears the message on
        /// txtFNLrprTotal whichever box set it.
        /// </summary>
        private void txtFNDLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrprTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateDecayNRoot group. On failure, focus returns to txtFNILrpr.
        /// </summary>
        private void txtFNILrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNRoot())
            {
                errorProviderRPEM.SetError(txtFNLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNILrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrprTotal, "");
        }

        /// <summary>
        /// txtFPRLrpr, txtFPLLrpr, txtFPDLrpr and txtFPILrpr share ValidateDecayPRoot, and their
        /// errors are shown on txtFPLrprTotal.
        /// </summary>
        private void txtFPRLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrprTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayPRoot check as the txtFPRLrpr handler. On failure, focus returns to
        /// txtFPLLrpr.
        /// </summary>
        private void txtFPLLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrprTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayPRoot group, which reports on txtFPLrprTotal.
        /// </summary>
        private void txtFPDLrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDLrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrprTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateDecayPRoot group. A valid edit here clears an error raised by
        /// any of its siblings.
        /// </summary>
        private void txtFPILrpr_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPRoot())
            {
                errorProviderRPEM.SetError(txtFPLrprTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPILrpr.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrprTotal, "");
        }

        /// <summary>
        /// txtFCRrpe is grouped with txtFCLrpe and txtFCDrpe, whose handlers appear further down.
        /// All three call ValidateRespirationCEpiphyte and report on txtFCrpeTotal.
        /// </summary>
        private void txtFCRrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationCEpiphyte())
            {
                errorProviderRPEM.SetError(txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCrpeTotal, "");
        }

        /// <summary>
        /// txtFCRLrpe, txtFCLLrpe and txtFCDLrpe share ValidateDecayCEpiphyte, with the error shown
        /// on txtFCLrpeTotal.
        /// </summary>
        private void txtFCRLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCEpiphyte())
            {
                errorProviderRPEM.SetError(txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpeTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayCEpiphyte check as the txtFCRLrpe handler. Only the box that receives
        /// focus differs.
        /// </summary>
        private void txtFCLLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCEpiphyte())
            {
                errorProviderRPEM.SetError(txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpeTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayCEpiphyte group. On failure, focus returns to txtFCDLrpe.
        /// </summary>
        private void txtFCDLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCEpiphyte())
            {
                errorProviderRPEM.SetError(txtFCLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpeTotal, "");
        }

        /// <summary>
        /// txtFNRLrpe, txtFNLLrpe, txtFNDLrpe and txtFNILrpe share ValidateDecayNEpiphyte, and
        /// their errors are shown on txtFNLrpeTotal.
        /// </summary>
        private void txtFNRLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpeTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayNEpiphyte check as its siblings. An error stays on txtFNLrpeTotal
        /// until any of the four passes.
        /// </summary>
        private void txtFNLLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpeTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayNEpiphyte group. On failure, focus returns to txtFNDLrpe.
        /// </summary>
        private void txtFNDLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpeTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateDecayNEpiphyte group. A passing check clears the shared message
        /// on txtFNLrpeTotal.
        /// </summary>
        private void txtFNILrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNILrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpeTotal, "");

        }

        /// <summary>
        /// txtFPRLrpe, txtFPLLrpe, txtFPDLrpe and txtFPILrpe share ValidateDecayPEpiphyte, and
        /// their errors are shown on txtFPLrpeTotal.
        /// </summary>
        private void txtFPRLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpeTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayPEpiphyte check as the txtFPRLrpe handler. On failure, focus returns
        /// to txtFPLLrpe.
        /// </summary>
        private void txtFPLLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpeTotal, "");

        }

        /// <summary>
        /// Third box of the ValidateDecayPEpiphyte group, which reports on txtFPLrpeTotal.
        /// </summary>
        private void txtFPDLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpeTotal, "");

        }

        /// <summary>
        /// Last box of the ValidateDecayPEpiphyte group. A valid edit here clears an error raised
        /// by any sibling.
        /// </summary>
        private void txtFPILrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPLrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPILrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpeTotal, "");
        }

        /// <summary>
        /// Second box of the ValidateRespirationCEpiphyte group begun by txtFCRrpe. It shares
        /// txtFCrpeTotal, so either handler can clear the other's error.
        /// </summary>
        private void txtFCLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationCEpiphyte())
            {
                errorProviderRPEM.SetError(txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCrpeTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateRespirationCEpiphyte group. On failure, focus returns to
        /// txtFCDrpe.
        /// </summary>
        private void txtFCDrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationCEpiphyte())
            {
                errorProviderRPEM.SetError(txtFCrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCrpeTotal, "");
        }

        /// <summary>
        /// txtFNRrpe, txtFNLrpe, txtFNDrpe and txtFNIrpe share ValidateRespirationNEpiphyte, and
        /// their errors are shown on txtFNrpeTotal.
        /// </summary>
        private void txtFNRrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNrpeTotal, "");
        }

        /// <summary>
        /// Same ValidateRespirationNEpiphyte check as the txtFNRrpe handler. Only the focused box
        /// differs.
        /// </summary>
        private void txtFNLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNrpeTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateRespirationNEpiphyte group. A passing check clears the message
        /// on txtFNrpeTotal.
        /// </summary>
        private void txtFNDrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNrpeTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateRespirationNEpiphyte group. On failure, focus returns to
        /// txtFNIrpe.
        /// </summary>
        private void txtFNIrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationNEpiphyte())
            {
                errorProviderRPEM.SetError(txtFNrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNIrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNrpeTotal, "");

        }

        /// <summary>
        /// txtFPRrpe, txtFPLrpe, txtFPDrpe and txtFPIrpe share ValidateRespirationPEpiphyte, and
        /// their errors are shown on txtFPrpeTotal.
        /// </summary>
        private void txtFPRrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrpeTotal, "");
        }

        /// <summary>
        /// Same ValidateRespirationPEpiphyte check as the txtFPRrpe handler. On failure, focus
        /// returns to txtFPLrpe.
        /// </summary>
        private void txtFPLrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrpeTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateRespirationPEpiphyte group, which reports on txtFPrpeTotal.
        /// </summary>
        private void txtFPDrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrpeTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateRespirationPEpiphyte group. A valid edit here clears an error
        /// raised by any sibling.
        /// </summary>
        private void txtFPIrpe_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateRespirationPEpiphyte())
            {
                errorProviderRPEM.SetError(txtFPrpeTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPIrpe.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPrpeTotal, "");
        }

        /// <summary>
        /// txtFCRLrpd, txtFCLLrpd and txtFCDLrpd share ValidateDecayCDetritus, with the error shown
        /// on txtFCLrpdTotal.
        /// </summary>
        private void txtFCRLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCDetritus())
            {
                errorProviderRPEM.SetError(txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCRLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpdTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayCDetritus check as the txtFCRLrpd handler. Only the box that receives
        /// focus differs.
        /// </summary>
        private void txtFCLLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCDetritus())
            {
                errorProviderRPEM.SetError(txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCLLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpdTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayCDetritus group. On failure, focus returns to txtFCDLrpd.
        /// </summary>
        private void txtFCDLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayCDetritus())
            {
                errorProviderRPEM.SetError(txtFCLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFCDLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFCLrpdTotal, "");
        }

        /// <summary>
        /// txtFNRLrpd, txtFNLLrpd, txtFNDLrpd and txtFNILrpd share ValidateDecayNDetritus, and
        /// their errors are shown on txtFNLrpdTotal.
        /// </summary>
        private void txtFNRLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNRLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpdTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayNDetritus check as its siblings. The error stays on txtFNLrpdTotal
        /// until any of the four passes.
        /// </summary>
        private void txtFNLLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNLLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpdTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayNDetritus group. On failure, focus returns to txtFNDLrpd.
        /// </summary>
        private void txtFNDLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNDLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpdTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateDecayNDetritus group. A passing check clears the shared message.
        /// </summary>
        private void txtFNILrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayNDetritus())
            {
                errorProviderRPEM.SetError(txtFNLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFNILrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFNLrpdTotal, "");
        }

        /// <summary>
        /// txtFPRLrpd, txtFPLLrpd, txtFPDLrpd and txtFPILrpd share ValidateDecayPDetritus, and
        /// their errors are shown on txtFPLrpdTotal.
        /// </summary>
        private void txtFPRLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPRLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpdTotal, "");
        }

        /// <summary>
        /// Same ValidateDecayPDetritus check as the txtFPRLrpd handler. On failure, focus returns
        /// to txtFPLLrpd.
        /// </summary>
        private void txtFPLLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPLLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpdTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateDecayPDetritus group, which reports on txtFPLrpdTotal.
        /// </summary>
        private void txtFPDLrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPDLrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpdTotal, "");
        }

        /// <summary>
        /// Last box of the ValidateDecayPDetritus group. A valid edit here clears an error raised
        /// by any sibling.
        /// </summary>
        private void txtFPILrpd_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateDecayPDetritus())
            {
                errorProviderRPEM.SetError(txtFPLrpdTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFPILrpd.Focus();
            }
            else
                errorProviderRPEM.SetError(txtFPLrpdTotal, "");
        }

        /// <summary>
        /// txtFRPRRPG1, txtFRPRRPG2 and txtFRPRRPG3 share ValidateG_Class, and their errors are
        /// shown on txtGclassTotal.
        /// </summary>
        private void txtFRPRRPG1_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateG_Class())
            {
                errorProviderRPEM.SetError(txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFRPRRPG1.Focus();
            }
            else
                errorProviderRPEM.SetError(txtGclassTotal, "");
        }

        /// <summary>
        /// Same ValidateG_Class check as the txtFRPRRPG1 handler. Only the box that receives focus
        /// on failure differs.
        /// </summary>
        private void txtFRPRRPG2_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateG_Class())
            {
                errorProviderRPEM.SetError(txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFRPRRPG2.Focus();
            }
            else
                errorProviderRPEM.SetError(txtGclassTotal, "");
        }

        /// <summary>
        /// Third box of the ValidateG_Class group. A passing check clears the message on
        /// txtGclassTotal whichever box set it.
        /// </summary>
        private void txtFRPRRPG3_TextChanged(object sender, System.EventArgs e)
        {
            if (!ValidateG_Class())
            {
                errorProviderRPEM.SetError(txtGclassTotal, "Value is invalid! Total fraction not equal to 1.0");
                txtFRPRRPG3.Focus();
            }
            else
                errorProviderRPEM.SetError(txtGclassTotal, "");
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false, the container is skipped, following the standard dispose
			// pattern in which managed objects are not touched from a finalizer path.
			if( disposing )
			{
				// The null check skips disposal when no components container was created, so
				// Dispose does not throw on a form without one.
				if(components != null)
				{
					// Disposing the container also disposes the components added to it.
					components.Dispose();
				}
			}
			// Runs whether disposing is true or false, so the base form always releases its own
			// resources after the container.
			base.Dispose( disposing );
		}
    }
}
