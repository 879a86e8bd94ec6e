/*
 * Keeps the predator and prey radio buttons opposite, with each one's change handler setting the
 * other to the inverse of its own state.
 */
using System;
using System.Windows.Forms;

using EVRALIX.EFDC;
using static EVRALIX.EE_General;
using EVRALIX.Common;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmZooplanktonGroup.
    /// </summary>
    public partial class frmZooplanktonGroup : frmBase
    {

        private void rdbPredatorFlag_CheckedChanged(object sender, System.EventArgs e)
        {
            // This triggers the prey handler, which writes back the current value, so the exchange
            // ends there.
            rdbPreyFlag.Checked = !(rdbPredatorFlag.Checked);
        }

        private void rdbPreyFlag_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mirror of the predator handler.
            rdbPredatorFlag.Checked = !(rdbPreyFlag.Checked);
        }

    }
}
