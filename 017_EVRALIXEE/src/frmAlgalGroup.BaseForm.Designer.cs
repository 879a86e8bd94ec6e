using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : EVRALIX.Common.frmBase
    {
	}
}
