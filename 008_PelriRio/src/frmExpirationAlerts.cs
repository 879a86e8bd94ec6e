/*
 * Builds the expiry reminder for either license class. Both public constructors pass the product
 * name and version, joined without a separator, plus the renewal address to one private
 * constructor, which reads the expiry from LicInfo and formats the message. The renewal link only
 * opens the address, and OK only closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    /// <summary>
    /// Reminder shown at startup when the license (LicInfo.ExpirationDate) expires soon: the
    /// expiry date, the days left and a link to renew.
    /// </summary>
    public class frmExpirationAlerts : Form
    {
        private readonly string _buyUrl;
        private Label lblMessage;
        private LinkLabel lblRenew;
        private Button btnOK;

        public frmExpirationAlerts(ActLicense act) : this(act.ProdName + act.ProdVersion, act.buyUrl)
        {
        }

        public frmExpirationAlerts(Act_License act) : this(act.ProdName + act.ProdVersion, act.buyUrl)
        {
        }

        private frmExpirationAlerts(string product, string buyUrl)
        {
            InitializeComponent();
            _buyUrl = buyUrl;
            Text = product;
            // The stored expiry is an OLE Automation date, a day count held as a double.
            DateTime expiry = DateTime.FromOADate(LicInfo.ExpirationDate);
            // Whole days, as the callers count them: an expiry 7 days 23 hours ahead gives 7.
            int daysLeft = (expiry - DateTime.Now).Days;
            // Only a count of exactly one uses the singular. Zero and negative counts read as
            // days; an expiry two and a half days past gives -2 days.
            lblMessage.Text = string.Format("Your {0} license expires on {1:yyyy-MM-dd} ({2} day{3} remaining).",
                product, expiry, daysLeft, daysLeft == 1 ? "" : "s");
        }

        private void lblRenew_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            NetHelpers.Open(_buyUrl);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.lblRenew = new LinkLabel();
            this.btnOK = new Button();
            this.SuspendLayout();
            //
            // lblMessage
            //
            this.lblMessage.Location = new Point(16, 16);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(380, 48);
            //
            // lblRenew
            //
            this.lblRenew.Location = new Point(16, 70);
            this.lblRenew.Name = "lblRenew";
            this.lblRenew.Size = new Size(250, 20);
            this.lblRenew.Text = "Renew your license";
            this.lblRenew.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblRenew_LinkClicked);
            //
            // btnOK
            //
            this.btnOK.Location = new Point(306, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 28);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            //
            // frmExpirationAlerts
            //
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(412, 142);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblRenew);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExpirationAlerts";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
