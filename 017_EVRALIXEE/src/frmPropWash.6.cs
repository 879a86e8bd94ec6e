using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EE.Properties;

namespace EVRALIX.EE
{
	
	public partial class frmPropWash : frmBase
	{
    }
}
