using EVRALIX.Controls;

namespace EVRALIX.EE
{
    partial class frmWQ
    {
    }
}
