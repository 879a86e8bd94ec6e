using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Hosting.WinForms;
using System.Linq;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.Modules;
using Sentry;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EE
{
    public partial class frmModelControl : System.Windows.Forms.Form
    {
        #region Code

        #endregion

    }
}
