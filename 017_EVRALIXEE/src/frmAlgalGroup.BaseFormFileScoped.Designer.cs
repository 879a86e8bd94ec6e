namespace EVRALIX.EE;

using System;
using System.Drawing;
using System.Windows.Forms;

public partial class frmAlgalGroup : EVRALIX.Common.frmBase
{
}
