using System;
using System.Windows.Forms;

namespace EVRALIX.EE;

public partial class frmAlgalGroup : frmBase
{
}
