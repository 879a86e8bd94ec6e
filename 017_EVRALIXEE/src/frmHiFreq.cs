/*
 * Dialog that keeps a reference to the model passed to SetControls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmHiFreq : Form
    {
        private Model m_model;

        public frmHiFreq()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Null is ignored, so any model stored earlier stays in place.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null)
            {
                return;
            }

            m_model = model;

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Model model = m_model;
        }
    }
}
