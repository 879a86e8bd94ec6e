using System;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EFDC;
using EVRALIX.Common;

namespace EVRALIX.EE {
    public partial class frmSEDZLJInput : frmBase {
    }
}
