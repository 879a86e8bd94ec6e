/*
 * Form that keeps the model passed to SetControls; its constructor loads the designer layout and
 * takes its icon from the running executable's associated icon.
 */
using EVRALIX.EFDC;
using System;

namespace EVRALIX.EE
{
    public partial class frmHiFreq : System.Windows.Forms.Form
    {
        #region Data fields
        private Model m_model;
        #endregion

        public frmHiFreq()
        {
            this.InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
        }

        public void SetControls(Model model)
        {
            // A null model is ignored, leaving any earlier model in place.
            if (model == null)
                return;

            this.m_model = model;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var model = this.m_model;
        }
    }
}
