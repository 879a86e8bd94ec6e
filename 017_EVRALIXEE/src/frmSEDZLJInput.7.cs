using Utilities;
using EVRALIXChart;
using System;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EFDC;
using EVRALIX.Common;

namespace EVRALIX.EE {
    public partial class frmSEDZLJInput : frmBase {
        /// <summary>
        /// CheckedChanged fires both when this button becomes checked and when it is cleared.
        /// </summary>
        private void rbnERateTable_CheckedChanged_1(object sender, EventArgs e)
        {
        }
    }
}
