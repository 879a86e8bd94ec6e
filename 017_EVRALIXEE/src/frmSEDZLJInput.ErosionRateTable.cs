/*
 * Extends the partial frmSEDZLJInput form with rbnERateTable_CheckedChanged_1, a
 * CheckedChanged-style handler whose body takes no action, so any checked-state change it receives
 * alters nothing.
 */
using EFDC;
using System;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace EVRALIX.EE
{
    /// <summary>
    /// 淤积评估数据输入
    /// </summary>
    public partial class frmSEDZLJInput : frmBase
    {
        private void rbnERateTable_CheckedChanged_1(object sender, EventArgs e)
        {

        }
    }
}
