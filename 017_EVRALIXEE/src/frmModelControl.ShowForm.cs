using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmModelControl
    {
        /// <summary>Shows an item's editor as a dialog centred on this window; OK refreshes the item's report.</summary>
        public void ShowForm(Form form, Model model, MainMenuItems selectedItem)
        {
            SetControlCenter(form);
            if (form.ShowDialog(this) == DialogResult.OK)
                ShowReport(model, selectedItem);
        }

        private void SetControlCenter(Form child) => EVRALIX.Common.Utilities.SetControlCenter(this, child);

        private void SetControlCenter(Control parent, Form child) => EVRALIX.Common.Utilities.SetControlCenter(parent ?? this, child);
    }
}
