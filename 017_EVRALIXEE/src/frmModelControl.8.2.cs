#region Namespaces
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

#endregion

namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        #region Explorer Report
        #endregion
         
    }
}
