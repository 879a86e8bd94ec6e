using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Controls;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
    }
}
