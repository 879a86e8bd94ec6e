using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmModelControl
    {
        private void SetControlCenter(Form child) => EVRALIX.Common.Utilities.SetControlCenter(this, child);

        private void SetControlCenter(Control parent, Form child) => EVRALIX.Common.Utilities.SetControlCenter(parent ?? this, child);
    }
}
