/*
 * Collects free text from a demo user and hands it as a mailto link to NetHelpers.Open, addressed
 * to the license's mailSupport, with product, version and release in the subject. Sending also
 * logs the step through the license and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    /// <summary>
    /// Feedback from a demo user (license manager): the text is handed to the mail program,
    /// addressed to the support address of the license.
    /// </summary>
    public class frmFeedback : Form
    {
        private readonly Act_License m_act;
        private Label lblInfo;
        private TextBox txtFeedback;
        private Button btnSend;
        private Button btnCancel;

        public frmFeedback(Act_License act)
        {
            InitializeComponent();
            m_act = act;
            Text = "Feedback - " + act.ProdName + act.ProdVersion;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only text leaves the form open and sends nothing.
            if (string.IsNullOrWhiteSpace(txtFeedback.Text))
            {
                return;
            }
            string subject = Uri.EscapeDataString(m_act.ProdName + m_act.ProdVersion + " feedback (" + m_act.ProdRelease + ")");
            // Subject and body are percent-escaped, so spaces, line breaks, ampersands and
            // question marks in the text cannot split the mailto query.
            NetHelpers.Open("mailto:" + m_act.mailSupport + "?subject=" + subject + "&body=" + Uri.EscapeDataString(txtFeedback.Text));
            m_act.WriteLog("  Demo feedback handed to the mail program.");
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.txtFeedback = new TextBox();
            this.btnSend = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            //
            // lblInfo
            //
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(440, 20);
            this.lblInfo.Text = "Tell us what you think of the demonstration version:";
            //
            // txtFeedback
            //
            this.txtFeedback.Location = new Point(12, 36);
            this.txtFeedback.Multiline = true;
            this.txtFeedback.Name = "txtFeedback";
            this.txtFeedback.ScrollBars = ScrollBars.Vertical;
            this.txtFeedback.Size = new Size(440, 160);
            //
            // btnSend
            //
            this.btnSend.Location = new Point(266, 206);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(90, 28);
            this.btnSend.Text = "Send";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            //
            // btnCancel
            //
            this.btnCancel.Location = new Point(362, 206);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // frmFeedback
            //
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(464, 246);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtFeedback);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFeedback";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
