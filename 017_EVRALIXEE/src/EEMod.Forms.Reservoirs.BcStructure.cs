using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using System.ComponentModel;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : frmBase
    {
    }
}
