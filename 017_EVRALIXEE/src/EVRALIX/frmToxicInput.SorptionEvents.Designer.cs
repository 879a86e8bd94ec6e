using System.Runtime.Versioning;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.EE;
namespace EVRALIX
{
    public partial class frmToxicInput
    {

        #region Private methods
        private void rdbSorpOpt_CheckedChanged(object sender, EventArgs e)
        {
            Set_SorptionModel();
        }

        private void dgvToxic_1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        #endregion


        #region Nothing

        private void dgvToxic_0_MouseDown(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }
}
