/*
 * Tells the user that activation means accepting the license agreement, and opens the agreement
 * file through NetHelpers.Open. The file is looked up under the program's start-up folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    /// <summary>
    /// The end user license agreement, from the activation dialog: the agreement is the program's
    /// Documents\2026_EULA.pdf (as the Help menu opens it), opened from here.
    /// </summary>
    public class frmEULA_Agreement : Form
    {
        private static readonly string EulaFile = Path.Combine(Application.StartupPath, "Documents", "2026_EULA.pdf");
        private Label lblInfo;
        private Button btnOpen;
        private Button btnClose;

        public frmEULA_Agreement()
        {
            InitializeComponent();
            // Checked once, when the form is built: a missing file disables Open and adds the
            // file's full path to the message, so the user can see where it was expected.
            btnOpen.Enabled = File.Exists(EulaFile);
            lblInfo.Text = btnOpen.Enabled
                ? "Activating the product means accepting the End User License Agreement."
                : "Activating the product means accepting the End User License Agreement.\r\n'" + EulaFile + "' does not exist!";
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            NetHelpers.Open(EulaFile);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.btnOpen = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            //
            // lblInfo
            //
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(420, 60);
            //
            // btnOpen
            //
            this.btnOpen.Location = new Point(226, 80);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(110, 28);
            this.btnOpen.Text = "Open agreement";
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            //
            // btnClose
            //
            this.btnClose.Location = new Point(342, 80);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(90, 28);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // frmEULA_Agreement
            //
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(444, 120);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEULA_Agreement";
            this.Text = "End User License Agreement";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
