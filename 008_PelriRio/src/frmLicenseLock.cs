using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRio
{
    /// <summary>
    /// Modal window that locks the program while the license may not be used (LicenseLockController,
    /// and ActLicense's startup check). The user cannot close it: Retry asks for an immediate
    /// validation when one is offered, Exit ends the application. CloseForReal closes it once the
    /// license is valid again.
    /// </summary>
    public class frmLicenseLock : Form
    {
        private readonly Action? _revalidate;
        private bool _closeAllowed;
        private Label lblTitle;
        private Label lblMessage;
        private Button btnRetry;
        private Button btnExit;

        public frmLicenseLock(Action? revalidate)
        {
            InitializeComponent();
            _revalidate = revalidate;
            btnRetry.Visible = false;
        }

        /// <summary>
        /// May be called from the license monitor's thread; the text is then set on the form's own
        /// thread. Retry is shown only when revalidation is allowed and a callback was given.
        /// </summary>
        public void UpdateContent(string title, string? message, bool canRevalidate)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => UpdateContent(title, message, canRevalidate)));
                return;
            }
            Text = title;
            lblTitle.Text = title;
            lblMessage.Text = message ?? string.Empty;
            btnRetry.Visible = canRevalidate && _revalidate != null;
        }

        public void CloseForReal()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(CloseForReal));
                return;
            }
            _closeAllowed = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only CloseForReal or the application shutting down closes the lock.
            if (!_closeAllowed && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void btnRetry_Click(object sender, EventArgs e)
        {
            _revalidate?.Invoke();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            _closeAllowed = true;
            Application.Exit();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblMessage = new Label();
            this.btnRetry = new Button();
            this.btnExit = new Button();
            this.SuspendLayout();
            //
            // lblTitle
            //
            this.lblTitle.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            this.lblTitle.Location = new Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(440, 28);
            //
            // lblMessage
            //
            this.lblMessage.Location = new Point(16, 52);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(440, 96);
            //
            // btnRetry
            //
            this.btnRetry.Location = new Point(270, 160);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new Size(90, 28);
            this.btnRetry.Text = "Retry";
            this.btnRetry.Click += new EventHandler(this.btnRetry_Click);
            //
            // btnExit
            //
            this.btnExit.Location = new Point(366, 160);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(90, 28);
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            //
            // frmLicenseLock
            //
            this.ClientSize = new Size(472, 204);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.btnExit);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicenseLock";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
