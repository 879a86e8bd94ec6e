using System;
using System.Drawing;
using System.Windows.Forms;
using PelriRio;

namespace GridPlus
{
    /// <summary>
    /// Grid+'s splash and about box: the product, its version and the licence state. While the
    /// licence is checked at start (loading) it has no border and is closed by frmMain; opened
    /// from Help > About it is a dialog closed by a click or a key.
    /// </summary>
    public class frmSplashScreen : Form
    {
        public frmSplashScreen(Act_License lic, bool loading = false)
        {
            Text = Act_Program.ProdNameVersion;
            FormBorderStyle = loading ? FormBorderStyle.None : FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = loading;
            StartPosition = FormStartPosition.CenterParent;
            BackColor = Color.MidnightBlue;
            ClientSize = new Size(420, 180);
            GridPlusIcon.Apply(this);

            var lblProduct = new Label
            {
                Text = Act_Program.ProdNameVersion + (string.IsNullOrEmpty(Act_Program.BetaText) ? "" : " " + Act_Program.BetaText),
                Font = new Font(Font.FontFamily, 20f, FontStyle.Bold),
                ForeColor = Color.White,
                Left = 20, Top = 30, Width = 380, Height = 40,
            };
            var lblLicence = new Label
            {
                Text = loading ? "Checking the licence..." : LicenceText(),
                ForeColor = Color.White,
                Left = 20, Top = 90, Width = 380, Height = 60,
            };
            Controls.AddRange(new Control[] { lblProduct, lblLicence });
            if (!loading)
            {
                foreach (Control c in Controls) c.Click += (s, e) => Close();
                Click += (s, e) => Close();
                KeyPreview = true;
                KeyDown += (s, e) => Close();
            }
        }

        private static string LicenceText()
        {
            if (!LicInfo.IsActivated) return "Not activated.";
            string text = "Activated" + (LicInfo.IsDongle ? " (dongle)" : LicInfo.IsOffline ? " (offline)" : "") + ".";
            if (!string.IsNullOrEmpty(LicInfo.Product)) text += "\n" + LicInfo.Product;
            return text;
        }
    }
}
