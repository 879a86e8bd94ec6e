using System;
using System.Drawing;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Padding = System.Windows.Forms.Padding;
using Size = System.Drawing.Size;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        #region Windows Form Designer generated code

        #endregion
    }
}
