/*
 * Shows a license-management window built over an Act_License object and the shared LicInfo
 * values. The constructor builds the controls, and LoadData then fills the labels and chooses
 * which tabs remain for the license kind: PMC bypass, demo, trial or multi-trial, rental
 * (subscription) or perpetual. ControlSettings then reshapes the license tab when a dongle is in
 * use. The button and key handlers act on the same state: they reset the license through m_act,
 * close this window, and then either exit the application or open frmValidation modally to start
 * activation again. Apart from the seat refresh, what is displayed is set once, at construction.
 */
using PelriRio.Properties;
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PelriRio
{
    /// <summary>
    /// Keeps no license state of its own beyond m_act; every value shown is read from m_act or the
    /// static LicInfo members.
    /// </summary>
    public class frmLicMan : System.Windows.Forms.Form
    {
        /// <summary>
        /// License object that every handler goes through to reset, reinitialize, deactivate or
        /// write the license; it is set once, in the constructor.
        /// </summary>
        protected Act_License m_act;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private PictureBox pictureBox1;
        private TabControl tabControl1;
        private TabPage tabInformation;
        private TabPage tabLicense;
        private GroupBox grpLicenseInfo;
        private GroupBox grpDeactivate;
        private Button btnDeactivate;
        private GroupBox grpHostID;
        private TextBox txtHostID;
        private GroupBox grpSeats;
        private Button btnRefresh;
        private TextBox txtRemainingSeats;
        private Label label3;
        private TextBox txtTotalSeats;
        private Label label2;
        private TextBox txtLicenseCode;
        private Label lblLicenseCode;
        private GroupBox grpClose;
        private Label lblEEVersionDate;
        private Button btnClose;
        private Label lblDeactive;
        /// <summary>
        /// Removed from tabControl1 for every mode except demo.
        /// </summary>
        private TabPage tabDemo;
        private GroupBox groupBox4;
        private GroupBox grpDemoUpgrade;
        private Label label5;
        private Button btnUpgrade;
        private TextBox txtDemoInfo;
        private GroupBox groupBox6;
        private Label lblCopyright;
        private Label lblProdVersion;
        private Label lblProdName;
        private Label lblThank;
        private CheckBox chkUserActivity;
        private Button btnSendActivationLog;
        private Button btnBuy;
        /// <summary>
        /// Carries the expiry or exceeded-period text for trial and rental licenses; LoadData
        /// rewrites the designer text before showing it.
        /// </summary>
        private Label lblTrialExcceeded;
        private Button btnDemoVersion;
        private Button btnDeno_Feedback;
        private Label label6;
        private Label label4;
        private Label lblVersionDate;
        private LinkLabel lblEFDC;
        private LinkLabel lblEE;
        private Button btnLogout;

        /// <summary>
        /// Raised only from Logout, with a null sender and null args, after the license has been
        /// reset and reinitialized.
        /// </summary>
        public event EventHandler UpdateTitle;

        public frmLicMan(Act_License act)
        {
            // Must run before LoadData, which writes into controls that are created here.
            InitializeComponent();

            m_act = act;

            // Runs while the handlers wired in InitializeComponent are already attached, so
            // setting chkUserActivity.Checked here to a value different from the designer's
            // unchecked state raises CheckedChanged and writes the license.
            LoadData();
        }

        /// <summary>
        /// The program's ActLicense: the same window, over an Act_License for the same product.
        /// </summary>
        public frmLicMan(ActLicense act, bool expiredLicense = false)
            : this(new Act_License(act.ProdName, act.ProdVersion, act.ProdSubVersion))
        {
        }

        private void LoadData()
        {
            // Replaces the designer text that txtDemoInfo loaded from resources.
            string info = "";
            info = "- The demonstration mode of EEMS has feature limitations.";
            info += "\r\nUsing EE you may load and run models provided by EVRALIX from our website but you are not entitled to add new features to them. For your own models, you are limited to less than 300 horizontal cells and use of the dye, salinity, and particle tracking(10 drifters) modules." +
                "You can run your model with EFDC+ +. If you load a model larger than 300 cells you may view your model without editing. However, you cannot save edits, run the model or view output.";
            info += "\r\n- Using Grid+ you may load and edit any grids. However, saving and exporting is disabled.";
            info += "\r\n- Some of the features that you use in EEMS will be recorded for analytical purposes in order to improve the tool.";
            txtDemoInfo.Text = info;
            lblEEVersionDate.Text = m_act.ProdRelease;

            lblThank.Text = string.Format("Thank you for evaluating {0}{1}.", m_act.ProdName, m_act.ProdVersion);
            // The year comes from the clock at run time, which overrides the fixed year set in the
            // designer.
            lblCopyright.Text = string.Format("Copyright {0} EVRALIX, LLC.", DateTime.Now.Year);

            lblProdName.Text = m_act.ProdName + m_act.ProdVersion;
            txtLicenseCode.Text = LicInfo.ActivationID;
            // Shows the name that m_act.GetHostIDName returns for the stored host, not the raw
            // LicenseHost value.
            txtHostID.Text = m_act.GetHostIDName(LicInfo.LicenseHost);
            txtTotalSeats.Text = LicInfo.TotalCopies.ToString();
            txtRemainingSeats.Text = LicInfo.RemainingCopies.ToString();
            // The button is hidden just below and shown again only in the licenses branch, so in
            // practice this Enabled flag matters only there.
            btnSendActivationLog.Enabled = !Act_License.PMCBypass;
            btnDeno_Feedback.Visible = false;
            btnDemoVersion.Visible = false;
            btnBuy.Visible = false;
            lblThank.Visible = false;
            chkUserActivity.Checked = LicInfo.IsReportUsage;
            // Every optional element starts hidden, and each mode branch below turns on only what
            // it needs.
            grpSeats.Visible = false; // by default don't show seat info
            lblTrialExcceeded.Visible = false;
            lblVersionDate.Visible = false;
            lblProdVersion.Text = string.Empty;
            btnSendActivationLog.Visible = false;

            if (Act_License.PMCBypass)
            {
                // In the bypass mode only the Information tab remains. The early return also skips
                // ControlSettings, so the dongle layout is never applied here.
                lblProdVersion.Text = "PMC";
                lblVersionDate.Visible = true;
                lblVersionDate.Text = "Valid Date: " + (Act_License.PMCEnd).ToString("yyyy-MM-dd");              
                tabControl1.TabPages.Remove(tabDemo);
                tabControl1.TabPages.Remove(tabLicense);
                return;
            }
            else
            {
                // Application.Exit does not stop this method, so after the warning, the reset and
                // the close, the mode checks below still run on the reset state.
                if (!LicInfo.IsActivated || string.IsNullOrEmpty(LicInfo.FeatFNO))
                {
                    string str = string.Format("Your license is not activated.\nThe application will stop now, you should activate the license again.");
                    EVRALIX.Common.SystemHelpers.DialogService.Show(str, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    m_act.ResetLicense();
                    Close();
                    Application.Exit();
                }
                #region Demo mode
                // The checks are tried in order: demo, then IsFeatLicenses. A license that matches
                // neither falls to the final else, which leaves only the Information tab.
                if (m_act.IsFeatDemo())
                {
                    tabControl1.TabPages.Remove(tabLicense);              
                    lblProdVersion.Text = "DEMO MODE";

                    btnBuy.Visible = true;
                    lblThank.Visible = true;

                }
                #endregion
                #region License can be activated 
                else if (m_act.IsFeatLicenses())
                {                           

                    #region common
                    // Shared by trial, rental and perpetual licenses: the demo tab is removed and
                    // the log button is shown before the kind-specific setup.
                    btnSendActivationLog.Visible = true;
                    tabControl1.TabPages.Remove(tabDemo);                    

                    if (LicInfo.IsDongle)
                    {
                        btnDemoVersion.Visible = false;
                    }

                    // ExpirationDate is an OLE Automation date (days as a double), so the
                    // difference is in days. The +1 counts today. For example, expiry 45000.0 and
                    // now 44997.6 give 3.4, which rounds to 3 days. Math.Round rounds halves to
                    // the even value, so 2.5 gives 2.
                    double  Days = Math.Round(LicInfo.ExpirationDate - DateTime.Now.ToOADate() + 1);
                    
                    // trial licenses
                    if (m_act.IsFeatTrial() || m_act.IsFeatMultiTrial())
                    {
                        string name = "Trial";
                        if (m_act.IsFeatMultiTrial())
                        {
                            name = "Multi-Trial";
                        }

                        btnBuy.Visible = true;

                        lblProdVersion.Text = name.ToUpper();
                        tabLicense.Text = String.Format("{0} License", name);
                        btnDeactivate.Text = "&Upgrade";
                        lblDeactive.Text = String.Format("Click 'Upgrade' if you want to remove this {0} license and upgrade to Subscription License. Note that a live internet connection is required.", name);
                        // Days is a whole number after rounding, so the == 1 test is exact. Zero
                        // or a negative count falls through to the exceeded message.
                        if (Days > 1)
                            lblTrialExcceeded.Text = String.Format("THIS {0} LICENSE EXPIRES IN {1} DAYS ({2}).", name.ToUpper(), Days, DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
                        else if (Days == 1)
                            lblTrialExcceeded.Text = String.Format("THIS {0} LICENSE EXPIRES IN {1} DAY ({2}).", name.ToUpper(), Days, DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
                        else
                            lblTrialExcceeded.Text = String.Format("THIS {0} LICENSE PERIOD HAS BEEN EXCEEDED.", name.ToUpper());

                        lblTrialExcceeded.Visible = true;

                    }
                    // rental license
                    else if (m_act.IsFeatRental() || m_act.IsFeatPerpetual())
                    {
                        // Only rental and perpetual licenses show the seat group. For a dongle,
                        // ControlSettings hides it again.
                        grpSeats.Visible = true;
                        string name = "Subscription";
                        if (m_act.IsFeatPerpetual())
                            name = "Perpetual";

                        lblProdVersion.Text = name.ToUpper();
                        tabLicense.Text = String.Format("{0} License", name);
                        btnDeactivate.Text = "&Deactivate";
                        lblDeactive.Text = String.Format("Click 'Deactivate' to remove this {0} license. Note that a live internet connection is required.", name);


                        // Rental licenses report a period expiry. Perpetual licenses do not
                        // expire, so they show the maintenance end date from VersionDate instead.
                        if (m_act.IsFeatRental())
                        {
                            if (Days > 1)
                                lblTrialExcceeded.Text = String.Format("THIS {0} LICENSE EXPIRES IN {1} DAYS ({2}).", name.ToUpper(), Days, DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
                            else if (Days == 1)
                                lblTrialExcceeded.Text = String.Format("THIS {0} LICENSE EXPIRES IN {1} DAY ({2}).", name.ToUpper(), Days, DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
                            else
                                lblTrialExcceeded.Text = String.Format("THIS {0} LICENSE PERIOD HAS BEEN EXCEEDED.", name.ToUpper());
                        }
                        else
                        {
                            // The label is still made visible below, so it is cleared here to keep
                            // the designer's placeholder text from showing.
                            lblTrialExcceeded.Text = "";                            
                            lblVersionDate.Visible = true;
                            lblVersionDate.Text = "Maintenance Expiration Date: " + DateTime.FromOADate(LicInfo.VersionDate).ToString("yyyy-MM-dd");
                               
                        }

                        lblTrialExcceeded.Visible = true;
                    }

                }
                #endregion
                else
                {
                    // With neither tab left, only the Information tab is shown.
                    tabControl1.TabPages.Remove(tabDemo);
                    tabControl1.TabPages.Remove(tabLicense);
                }
            }
            #endregion

            ControlSettings();
        }

        /// <summary>
        /// Reached only when LoadData does not take the PMC bypass return. It adjusts the license
        /// tab after the mode setup, so its texts override the ones LoadData just set.
        /// </summary>
        private void ControlSettings()
        {
            // Uses the non-short-circuit &, so both LicInfo properties are always read.
            if (LicInfo.IsActivated & LicInfo.IsDongle)
            {
                lblLicenseCode.Visible = false;
                txtLicenseCode.Visible = false;
                grpSeats.Visible = false;
                // The host-ID group moves up into the space of the hidden license code, and the
                // deactivation group follows 10 pixels below it. For example, Top 62 and Height
                // 134 place the deactivation group at 206.
                grpHostID.Top = txtLicenseCode.Top;
                grpDeactivate.Top = grpHostID.Top + grpHostID.Height + 10;


                // The same btnDeactivate_Click handler runs; its IsDongle branch is reached only
                // when the activation-ID branch before it does not match.
                btnDeactivate.Text = "Remove";
                lblDeactive.Text = "Click 'Remove' to remove the license of the dongle.";

            }

        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }


        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            // Confirmation comes first. On Yes the window closes, the license is reset and
            // reinitialized, and then activation restarts in a modal frmValidation centered on
            // this form.
            DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show("Do you want to remove your Demo mode? Note that you will no longer be able to use your Demo mode after proceeding.", "Confirm", MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                Close();
                m_act.ResetLicense();

                m_act.Init_FlexnetWrapper();

                frmValidation dlg = new frmValidation(m_act,0);
                Utilities.SetControlCenter(this, dlg);
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Get seats information from server.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // The reachability test comes first, so an offline machine gets the connection message
            // instead of a failed product query.
            if (!m_act.IsProxyServerAvailable())
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Cannot connect to the licensing server. Please check your internet connection or wait 30 seconds and try again.");
                return;
            }

            // On failure, m_act.Msg is appended to the message as the detail text, and the seat
            // boxes keep their old values.
            if (!m_act.GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Failed to get the product information from server." + m_act.Msg);
                return;
            }
            // A successful GetProductInfo call is followed by re-reading the seat counts from
            // LicInfo.
            txtTotalSeats.Text = LicInfo.TotalCopies.ToString();
            txtRemainingSeats.Text = LicInfo.RemainingCopies.ToString();         
            LicInfo.WriteIniFile(FNO.Lic_Setting, "LicenseInfo", "");
            // Summarizes the refreshed license fields in one information dialog, titled with the
            // product name and version.
            string str = "Licensing Information:";
            str += " \n- License Name:" + LicInfo.FeatFNO;
            str += " \n- License Code:" + LicInfo.ActivationID;
            str += " \n- FulfillmentID:" + LicInfo.FulfillmentID;
            str += " \n- FulfillDate:" + LicInfo.FulfillDate.ToString();
            str += String.Format(" \n- Remaining/Total of seats: {0}/{1}", LicInfo.RemainingCopies, LicInfo.TotalCopies);
            EVRALIX.Common.SystemHelpers.DialogService.Show(str, m_act.ProdName + m_act.ProdVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Deactivate licenses
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            string mesg = "";
            // The branches are tried in order and only the first match runs. An activated license
            // whose ActivationID is longer than 29 characters takes this path, even when it is
            // also a dongle or a trial.
            if (LicInfo.IsActivated && LicInfo.ActivationID.Length > 29) // subscription or perpetual license
            {
                mesg = "Do you want to remove your EVRALIX license? Note that you will no longer be able to use your EVRALIX license after proceeding.";
                DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, "License", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {

                    m_act.ResetLicense();

                    Close();
                    m_act.Init_FlexnetWrapper();

                    frmValidation dlg = new frmValidation(m_act,0);
                    Utilities.SetControlCenter(this, dlg);
                    dlg.ShowDialog(this);
                }

                // These steps run after the dialog for either answer: the activated flag is
                // cleared, the license is reset and written to the settings file, and the
                // application thread ends.
                LicInfo.IsActivated = false;
                m_act.ResetLicense();
                LicInfo.WriteIniFile(FNO.Lic_Setting, "LicenseInfo", "");
                mesg = String.Format("The {0}{1} is deactivated successfully.\n\n{0}{1} will be closed now.", m_act.ProdName, m_act.ProdVersion);
                EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, m_act.ProdName + m_act.ProdVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
                Application.ExitThread();
            }
            else if (LicInfo.IsDongle)
            {
                mesg = "Do you want to remove your license? Note that you will no longer be able to use your license after proceeding.";
                DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, "License", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {
                    // Deletes the license file before resetting, then writes the reset license
                    // back before the thread exits.
                    File.Delete(LicInfo.LicenseFile);
                    m_act.ResetLicense();
                    m_act.WriteLicense();
                    Close();
                    Application.ExitThread();
                }
            }
            else if (m_act.IsFeatTrial() || m_act.IsFeatMultiTrial())
            {
                // Trial removal happens locally, with no server call. After the reset and
                // reinitialization, activation restarts in frmValidation.
                mesg = "Do you want to remove your Trial license? Note that you will no longer be able to use your Trial license after proceeding.";
                DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, "License", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {

                    m_act.ResetLicense();

                    Close();
                    m_act.Init_FlexnetWrapper();

                    frmValidation dlg = new frmValidation(m_act,0);
                    Utilities.SetControlCenter(this, dlg);
                    dlg.ShowDialog(this);
                }
            }
            else if (m_act.IsFeatRental())
            {
                // Rental and perpetual deactivation is handed to frmDeactivation, and this window
                // stays open behind it.
                mesg = "Do you want to deactivate this Subscription license?";
                DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, "License", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {
                    frmDeactivation dlg = new frmDeactivation(m_act);
                    Utilities.SetControlCenter(this, dlg);
                    dlg.ShowDialog(this);
                }
            }
            else if (m_act.IsFeatPerpetual())
            {
                mesg = "Do you want to deactivate this Perpetual license?";
                DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, "License", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {
                    frmDeactivation dlg = new frmDeactivation(m_act);
                    Utilities.SetControlCenter(this, dlg);
                    dlg.ShowDialog(this);
                }
            }
        }

        private void btnDeno_Feedback_Click(object sender, EventArgs e)
        {
            frmFeedback frm = new frmFeedback(m_act);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }
        /// <summary>
        /// Marked async so the sign-in can be awaited. A failed server deactivation returns before
        /// the reset, leaving the license in place.
        /// </summary>
        private async void btnDemoVersion_Click(object sender, EventArgs e)
        {
            string mesg = "Do you want to remove your license and try with Demo mode? Note that you will no longer be able to use your license after proceeding.";
            DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, "License", MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                // Only rental and perpetual licenses are deactivated on the server first; other
                // kinds go straight to the local reset.
                if (m_act.IsFeatPerpetual() || m_act.IsFeatRental())
                {
                    m_act.WriteLog(" Deactivate try with Demo mode", false);
                    if (!m_act.DeactivateProduct(true))
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("Could not deactivate your license", m_act.ProdName + m_act.ProdVersion, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        return;
                    }
                }

                Close();
                m_act.ResetLicense();

                // The sign-in is awaited after this window has closed and the license has been
                // reset.
                AuthSession session = AuthSession.GetAuthSession();
                await session.SignIn(m_act);
            }

        }

        private void btnSendActivationLog_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Ctrl+R reaches this handler even when a child
        /// control has focus.
        /// </summary>
        private void frmLicMan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.R)
            {
                string name = m_act.ProdName + m_act.ProdVersion;
                string mesg = "Do you want to remove this license? Note that you will no longer be able to use your license after proceeding.";
                DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, name, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (dlgResult == DialogResult.Yes)
                {
                    // A demo session has no license file to delete; Logout(true) signs out, resets
                    // the license and exits.
                    if (m_act.IsFeatDemo())
                    {
                        Logout(true);
                        return;
                    }


                    // Delete license file
                    if (File.Exists(LicInfo.LicenseFile))
                    {
                        // A failed delete is logged and not rethrown, so the reset and the exit
                        // still happen.
                        try
                        {
                            File.Delete(LicInfo.LicenseFile);
                        }
                        catch (Exception ex)
                        {
                            m_act.WriteLog("Could not delete license file:" + LicInfo.LicenseFile + "\n" + ex.Message, false);
                        }
                    }
                    m_act.ResetLicense();

                    Close();
                    Application.Exit();
                }

            }
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            string name = m_act.ProdName + m_act.ProdVersion;
            string mesg = "Visit our website to become a registered user and log in to buy " + name + ", Please click Yes if you wish to go to the page.";
            DialogResult dlgResult = EVRALIX.Common.SystemHelpers.DialogService.Show(mesg, name, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                // Opens the purchase address that m_act holds, only after the user answers Yes.
                EVRALIX.Common.SystemHelpers.NetHelpers.Open(m_act.buyUrl);
            }
        }

        private void chkUserActivity_CheckedChanged(object sender, EventArgs e)
        {
            // Every change of the check box is written to the license at once, including the
            // change LoadData makes during construction.
            LicInfo.IsReportUsage = chkUserActivity.Checked;
            m_act.WriteLicense();
        }

        private void lblEE_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A failure to open the page is caught and shown as a message instead of propagating
            // out of the click handler.
            try
            {
                this.lblEE.LinkVisited = true;
                // Navigate to a URL.
                EVRALIX.Common.SystemHelpers.NetHelpers.Open("https://www.vendor.example/efdc_explorer/whats-new");
            }
            catch (Exception)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Unable to open link that was clicked.");
            }
        }

        private void lblEFDC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Works the same way as lblEE_LinkClicked, for the other release-notes page.
            try
            {
                this.lblEFDC.LinkVisited = true;
                // Navigate to a URL.
                EVRALIX.Common.SystemHelpers.NetHelpers.Open("https://www.vendor.example/efdc-plus/whats-new");
            }
            catch (Exception)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Unable to open link that was clicked.");
            }
        }

        private void btnLogout_Click(object sender, EventArgs e)
        {
            Logout(false);
        }

        /// <summary>
        /// exitApplication true is used from Ctrl+R in demo mode and ends the application. false is
        /// used by the Logout button, which restarts activation instead.
        /// </summary>
        private void Logout(bool exitApplication)
        {
            // Signs out before the license reset, so the session and the local license are cleared
            // together.
            AuthSession session = AuthSession.GetAuthSession();
            session.SignOut();
            Hide();

            Close();
            m_act.ResetLicense();
            if(exitApplication)
            {
                Application.Exit();
                return;
            }

            // The license must be reinitialized before frmValidation is built, and UpdateTitle is
            // raised so subscribers can react to the reset state.
            m_act.Init_FlexnetWrapper();

            if (UpdateTitle != null)
                UpdateTitle(null, null);           
            frmValidation dlg = new frmValidation(m_act, 0);

            Utilities.SetControlCenter(this, dlg);
            dlg.ShowDialog(this);
        }

        private void frmLicMan_Load(object sender, EventArgs e)
        {
            // Keeps the side image at the 204:468 width-to-height ratio, using integer division.
            // For example, a height of 998 gives 998 × 204 / 468 = 435.
            pictureBox1.Width = pictureBox1.Height * 204 / 468;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container's components only on an explicit dispose, not from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicMan));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabInformation = new System.Windows.Forms.TabPage();
            this.chkUserActivity = new System.Windows.Forms.CheckBox();
            this.btnSendActivationLog = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lblEFDC = new System.Windows.Forms.LinkLabel();
            this.lblEE = new System.Windows.Forms.LinkLabel();
            this.lblVersionDate = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnBuy = new System.Windows.Forms.Button();
            this.lblTrialExcceeded = new System.Windows.Forms.Label();
            this.btnDemoVersion = new System.Windows.Forms.Button();
            this.btnDeno_Feedback = new System.Windows.Forms.Button();
            this.lblThank = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblProdVersion = new System.Windows.Forms.Label();
            this.lblProdName = new System.Windows.Forms.Label();
            this.tabDemo = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtDemoInfo = new System.Windows.Forms.TextBox();
            this.grpDemoUpgrade = new System.Windows.Forms.GroupBox();
            this.btnLogout = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.tabLicense = new System.Windows.Forms.TabPage();
            this.grpLicenseInfo = new System.Windows.Forms.GroupBox();
            this.grpDeactivate = new System.Windows.Forms.GroupBox();
            this.lblDeactive = new System.Windows.Forms.Label();
            this.btnDeactivate = new System.Windows.Forms.Button();
            this.grpHostID = new System.Windows.Forms.GroupBox();
            this.txtHostID = new System.Windows.Forms.TextBox();
            this.grpSeats = new System.Windows.Forms.GroupBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.txtRemainingSeats = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTotalSeats = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLicenseCode = new System.Windows.Forms.TextBox();
            this.lblLicenseCode = new System.Windows.Forms.Label();
            this.grpClose = new System.Windows.Forms.GroupBox();
            this.lblEEVersionDate = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this.tabInformation.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabDemo.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grpDemoUpgrade.SuspendLayout();
            this.tabLicense.SuspendLayout();
            this.grpLicenseInfo.SuspendLayout();
            this.grpDeactivate.SuspendLayout();
            this.grpHostID.SuspendLayout();
            this.grpSeats.SuspendLayout();
            this.grpClose.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabInformation);
            this.tabControl1.Controls.Add(this.tabDemo);
            this.tabControl1.Controls.Add(this.tabLicense);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(381, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(997, 887);
            this.tabControl1.TabIndex = 2;
            // 
            // tabInformation
            // 
            this.tabInformation.Controls.Add(this.chkUserActivity);
            this.tabInformation.Controls.Add(this.btnSendActivationLog);
            this.tabInformation.Controls.Add(this.groupBox6);
            this.tabInformation.Location = new System.Drawing.Point(8, 46);
            this.tabInformation.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.tabInformation.Name = "tabInformation";
            this.tabInformation.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.tabInformation.Size = new System.Drawing.Size(981, 833);
            this.tabInformation.TabIndex = 0;
            this.tabInformation.Text = "Information";
            this.tabInformation.UseVisualStyleBackColor = true;
            // 
            // chkUserActivity
            // 
            this.chkUserActivity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUserActivity.Location = new System.Drawing.Point(336, 689);
            this.chkUserActivity.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.chkUserActivity.Name = "chkUserActivity";
            this.chkUserActivity.Size = new System.Drawing.Size(579, 47);
            this.chkUserActivity.TabIndex = 23;
            this.chkUserActivity.Text = "Report EEMS Usage Statistics:";
            this.chkUserActivity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUserActivity.UseVisualStyleBackColor = true;
            this.chkUserActivity.CheckedChanged += new System.EventHandler(this.chkUserActivity_CheckedChanged);
            // 
            // btnSendActivationLog
            // 
            this.btnSendActivationLog.Location = new System.Drawing.Point(30, 683);
            this.btnSendActivationLog.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnSendActivationLog.Name = "btnSendActivationLog";
            this.btnSendActivationLog.Size = new System.Drawing.Size(271, 60);
            this.btnSendActivationLog.TabIndex = 22;
            this.btnSendActivationLog.Text = "&Send Activation Log";
            this.btnSendActivationLog.UseVisualStyleBackColor = true;
            this.btnSendActivationLog.Click += new System.EventHandler(this.btnSendActivationLog_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lblEFDC);
            this.groupBox6.Controls.Add(this.lblEE);
            this.groupBox6.Controls.Add(this.lblVersionDate);
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.btnBuy);
            this.groupBox6.Controls.Add(this.lblTrialExcceeded);
            this.groupBox6.Controls.Add(this.btnDemoVersion);
            this.groupBox6.Controls.Add(this.btnDeno_Feedback);
            this.groupBox6.Controls.Add(this.lblThank);
            this.groupBox6.Controls.Add(this.lblCopyright);
            this.groupBox6.Controls.Add(this.lblProdVersion);
            this.groupBox6.Controls.Add(this.lblProdName);
            this.groupBox6.Location = new System.Drawing.Point(30, 47);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.groupBox6.Size = new System.Drawing.Size(901, 610);
            this.groupBox6.TabIndex = 6;
            this.groupBox6.TabStop = false;
            // 
            // lblEFDC
            // 
            this.lblEFDC.AutoSize = true;
            this.lblEFDC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblEFDC.Location = new System.Drawing.Point(648, 186);
            this.lblEFDC.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblEFDC.Name = "lblEFDC";
            this.lblEFDC.Size = new System.Drawing.Size(234, 26);
            this.lblEFDC.TabIndex = 30;
            this.lblEFDC.TabStop = true;
            this.lblEFDC.Text = "EFDC+ Release Notes";
            this.lblEFDC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblEFDC_LinkClicked);
            // 
            // lblEE
            // 
            this.lblEE.AutoSize = true;
            this.lblEE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblEE.Location = new System.Drawing.Point(316, 186);
            this.lblEE.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblEE.Name = "lblEE";
            this.lblEE.Size = new System.Drawing.Size(321, 26);
            this.lblEE.TabIndex = 29;
            this.lblEE.TabStop = true;
            this.lblEE.Text = "EFDC+ Explorer Release Notes\n";
            this.lblEE.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblEE_LinkClicked);
            // 
            // lblVersionDate
            // 
            this.lblVersionDate.AutoSize = true;
            this.lblVersionDate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point);
            this.lblVersionDate.Location = new System.Drawing.Point(13, 98);
            this.lblVersionDate.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblVersionDate.Name = "lblVersionDate";
            this.lblVersionDate.Size = new System.Drawing.Size(240, 36);
            this.lblVersionDate.TabIndex = 24;
            this.lblVersionDate.Text = "lblVersionDate";
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Location = new System.Drawing.Point(17, 512);
            this.label6.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(869, 4);
            this.label6.TabIndex = 23;
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(19, 241);
            this.label4.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(869, 4);
            this.label4.TabIndex = 22;
            // 
            // btnBuy
            // 
            this.btnBuy.Location = new System.Drawing.Point(680, 533);
            this.btnBuy.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(208, 60);
            this.btnBuy.TabIndex = 21;
            this.btnBuy.Text = "&Buy Now";
            this.btnBuy.UseVisualStyleBackColor = true;
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            // 
            // lblTrialExcceeded
            // 
            this.lblTrialExcceeded.AutoSize = true;
            this.lblTrialExcceeded.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblTrialExcceeded.ForeColor = System.Drawing.Color.Red;
            this.lblTrialExcceeded.Location = new System.Drawing.Point(13, 546);
            this.lblTrialExcceeded.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblTrialExcceeded.Name = "lblTrialExcceeded";
            this.lblTrialExcceeded.Size = new System.Drawing.Size(583, 26);
            this.lblTrialExcceeded.TabIndex = 20;
            this.lblTrialExcceeded.Text = "THIS TRIAL VERSION PERIOD HAS BEEN EXCEEDED.";
            // 
            // btnDemoVersion
            // 
            this.btnDemoVersion.Location = new System.Drawing.Point(680, 429);
            this.btnDemoVersion.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnDemoVersion.Name = "btnDemoVersion";
            this.btnDemoVersion.Size = new System.Drawing.Size(208, 60);
            this.btnDemoVersion.TabIndex = 18;
            this.btnDemoVersion.Text = "&Demo Mode";
            this.btnDemoVersion.UseVisualStyleBackColor = true;
            this.btnDemoVersion.Click += new System.EventHandler(this.btnDemoVersion_Click);
            // 
            // btnDeno_Feedback
            // 
            this.btnDeno_Feedback.Location = new System.Drawing.Point(13, 429);
            this.btnDeno_Feedback.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnDeno_Feedback.Name = "btnDeno_Feedback";
            this.btnDeno_Feedback.Size = new System.Drawing.Size(208, 60);
            this.btnDeno_Feedback.TabIndex = 17;
            this.btnDeno_Feedback.Text = "&Feedback";
            this.btnDeno_Feedback.UseVisualStyleBackColor = true;
            this.btnDeno_Feedback.Visible = false;
            this.btnDeno_Feedback.Click += new System.EventHandler(this.btnDeno_Feedback_Click);
            // 
            // lblThank
            // 
            this.lblThank.AutoSize = true;
            this.lblThank.Location = new System.Drawing.Point(13, 269);
            this.lblThank.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblThank.Name = "lblThank";
            this.lblThank.Size = new System.Drawing.Size(458, 32);
            this.lblThank.TabIndex = 15;
            this.lblThank.Text = "Thank you for evaluating EFDC+ Explorer.";
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Location = new System.Drawing.Point(15, 186);
            this.lblCopyright.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(269, 32);
            this.lblCopyright.TabIndex = 13;
            this.lblCopyright.Text = "Copyright 2020 EVRALIX, LLC";
            // 
            // lblProdVersion
            // 
            this.lblProdVersion.AutoSize = true;
            this.lblProdVersion.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblProdVersion.ForeColor = System.Drawing.Color.Red;
            this.lblProdVersion.Location = new System.Drawing.Point(459, 38);
            this.lblProdVersion.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblProdVersion.Name = "lblProdVersion";
            this.lblProdVersion.Size = new System.Drawing.Size(148, 49);
            this.lblProdVersion.TabIndex = 12;
            this.lblProdVersion.Text = "DEMO";
            // 
            // lblProdName
            // 
            this.lblProdName.AutoSize = true;
            this.lblProdName.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblProdName.Location = new System.Drawing.Point(13, 38);
            this.lblProdName.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblProdName.Name = "lblProdName";
            this.lblProdName.Size = new System.Drawing.Size(424, 49);
            this.lblProdName.TabIndex = 11;
            this.lblProdName.Text = "EFDC+ Explorer10.0";
            // 
            // tabDemo
            // 
            this.tabDemo.Controls.Add(this.groupBox4);
            this.tabDemo.Location = new System.Drawing.Point(8, 46);
            this.tabDemo.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.tabDemo.Name = "tabDemo";
            this.tabDemo.Size = new System.Drawing.Size(981, 833);
            this.tabDemo.TabIndex = 2;
            this.tabDemo.Text = "Demo Mode License";
            this.tabDemo.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtDemoInfo);
            this.groupBox4.Controls.Add(this.grpDemoUpgrade);
            this.groupBox4.Location = new System.Drawing.Point(37, 62);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.groupBox4.Size = new System.Drawing.Size(884, 676);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "License Infomation";
            // 
            // txtDemoInfo
            // 
            this.txtDemoInfo.BackColor = System.Drawing.SystemColors.InfoText;
            this.txtDemoInfo.ForeColor = System.Drawing.Color.Lime;
            this.txtDemoInfo.Location = new System.Drawing.Point(33, 47);
            this.txtDemoInfo.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.txtDemoInfo.Multiline = true;
            this.txtDemoInfo.Name = "txtDemoInfo";
            this.txtDemoInfo.Size = new System.Drawing.Size(821, 373);
            this.txtDemoInfo.TabIndex = 7;
            this.txtDemoInfo.Text = resources.GetString("txtDemoInfo.Text");
            // 
            // grpDemoUpgrade
            // 
            this.grpDemoUpgrade.Controls.Add(this.btnLogout);
            this.grpDemoUpgrade.Controls.Add(this.label5);
            this.grpDemoUpgrade.Controls.Add(this.btnUpgrade);
            this.grpDemoUpgrade.Location = new System.Drawing.Point(35, 442);
            this.grpDemoUpgrade.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpDemoUpgrade.Name = "grpDemoUpgrade";
            this.grpDemoUpgrade.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpDemoUpgrade.Size = new System.Drawing.Size(823, 222);
            this.grpDemoUpgrade.TabIndex = 6;
            this.grpDemoUpgrade.TabStop = false;
            this.grpDemoUpgrade.Text = "Upgrade";
            // 
            // btnLogout
            // 
            this.btnLogout.Location = new System.Drawing.Point(633, 115);
            this.btnLogout.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(167, 60);
            this.btnLogout.TabIndex = 10;
            this.btnLogout.Text = "&Logout";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(22, 58);
            this.label5.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(600, 158);
            this.label5.TabIndex = 9;
            this.label5.Text = "Click 'Upgrade' if you want to remove this license and upgrade to a Subscription License. Note that an active internet connection is required.";
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(633, 43);
            this.btnUpgrade.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(167, 60);
            this.btnUpgrade.TabIndex = 8;
            this.btnUpgrade.Text = "&Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // tabLicense
            // 
            this.tabLicense.Controls.Add(this.grpLicenseInfo);
            this.tabLicense.Location = new System.Drawing.Point(8, 46);
            this.tabLicense.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.tabLicense.Name = "tabLicense";
            this.tabLicense.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.tabLicense.Size = new System.Drawing.Size(981, 833);
            this.tabLicense.TabIndex = 1;
            this.tabLicense.Text = "License Management";
            this.tabLicense.UseVisualStyleBackColor = true;
            // 
            // grpLicenseInfo
            // 
            this.grpLicenseInfo.Controls.Add(this.grpDeactivate);
            this.grpLicenseInfo.Controls.Add(this.grpHostID);
            this.grpLicenseInfo.Controls.Add(this.grpSeats);
            this.grpLicenseInfo.Controls.Add(this.txtLicenseCode);
            this.grpLicenseInfo.Controls.Add(this.lblLicenseCode);
            this.grpLicenseInfo.Location = new System.Drawing.Point(41, 51);
            this.grpLicenseInfo.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpLicenseInfo.Name = "grpLicenseInfo";
            this.grpLicenseInfo.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpLicenseInfo.Size = new System.Drawing.Size(884, 676);
            this.grpLicenseInfo.TabIndex = 4;
            this.grpLicenseInfo.TabStop = false;
            this.grpLicenseInfo.Text = "License Infomation";
            // 
            // grpDeactivate
            // 
            this.grpDeactivate.Controls.Add(this.lblDeactive);
            this.grpDeactivate.Controls.Add(this.btnDeactivate);
            this.grpDeactivate.Location = new System.Drawing.Point(22, 484);
            this.grpDeactivate.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpDeactivate.Name = "grpDeactivate";
            this.grpDeactivate.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpDeactivate.Size = new System.Drawing.Size(849, 177);
            this.grpDeactivate.TabIndex = 6;
            this.grpDeactivate.TabStop = false;
            this.grpDeactivate.Text = "Deactivation";
            // 
            // lblDeactive
            // 
            this.lblDeactive.Location = new System.Drawing.Point(19, 51);
            this.lblDeactive.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblDeactive.Name = "lblDeactive";
            this.lblDeactive.Size = new System.Drawing.Size(600, 117);
            this.lblDeactive.TabIndex = 9;
            this.lblDeactive.Text = "Click 'Deactivate' to deactivate this product. Note that a live internet connection is required. ";
            // 
            // btnDeactivate
            // 
            this.btnDeactivate.Location = new System.Drawing.Point(633, 47);
            this.btnDeactivate.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.Size = new System.Drawing.Size(199, 60);
            this.btnDeactivate.TabIndex = 8;
            this.btnDeactivate.Text = "&Deactivate";
            this.btnDeactivate.UseVisualStyleBackColor = true;
            this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
            // 
            // grpHostID
            // 
            this.grpHostID.Controls.Add(this.txtHostID);
            this.grpHostID.Location = new System.Drawing.Point(22, 335);
            this.grpHostID.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpHostID.Name = "grpHostID";
            this.grpHostID.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpHostID.Size = new System.Drawing.Size(849, 134);
            this.grpHostID.TabIndex = 5;
            this.grpHostID.TabStop = false;
            this.grpHostID.Text = "Identification Code for Current Computer";
            // 
            // txtHostID
            // 
            this.txtHostID.BackColor = System.Drawing.SystemColors.InfoText;
            this.txtHostID.ForeColor = System.Drawing.Color.Lime;
            this.txtHostID.Location = new System.Drawing.Point(184, 53);
            this.txtHostID.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.txtHostID.Name = "txtHostID";
            this.txtHostID.Size = new System.Drawing.Size(429, 39);
            this.txtHostID.TabIndex = 5;
            this.txtHostID.Text = "abc";
            // 
            // grpSeats
            // 
            this.grpSeats.Controls.Add(this.btnRefresh);
            this.grpSeats.Controls.Add(this.txtRemainingSeats);
            this.grpSeats.Controls.Add(this.label3);
            this.grpSeats.Controls.Add(this.txtTotalSeats);
            this.grpSeats.Controls.Add(this.label2);
            this.grpSeats.Location = new System.Drawing.Point(22, 147);
            this.grpSeats.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpSeats.Name = "grpSeats";
            this.grpSeats.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpSeats.Size = new System.Drawing.Size(849, 147);
            this.grpSeats.TabIndex = 4;
            this.grpSeats.TabStop = false;
            this.grpSeats.Text = "Number of seats";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(683, 60);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(152, 60);
            this.btnRefresh.TabIndex = 8;
            this.btnRefresh.Text = "&Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // txtRemainingSeats
            // 
            this.txtRemainingSeats.BackColor = System.Drawing.SystemColors.InfoText;
            this.txtRemainingSeats.ForeColor = System.Drawing.Color.Lime;
            this.txtRemainingSeats.Location = new System.Drawing.Point(563, 66);
            this.txtRemainingSeats.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.txtRemainingSeats.Name = "txtRemainingSeats";
            this.txtRemainingSeats.Size = new System.Drawing.Size(101, 39);
            this.txtRemainingSeats.TabIndex = 7;
            this.txtRemainingSeats.Text = "abc";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(314, 66);
            this.label3.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(243, 39);
            this.label3.TabIndex = 6;
            this.label3.Text = "Seats Remaining:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTotalSeats
            // 
            this.txtTotalSeats.BackColor = System.Drawing.SystemColors.InfoText;
            this.txtTotalSeats.ForeColor = System.Drawing.Color.Lime;
            this.txtTotalSeats.Location = new System.Drawing.Point(201, 66);
            this.txtTotalSeats.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.txtTotalSeats.Name = "txtTotalSeats";
            this.txtTotalSeats.Size = new System.Drawing.Size(101, 39);
            this.txtTotalSeats.TabIndex = 5;
            this.txtTotalSeats.Text = "abc";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 66);
            this.label2.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(191, 39);
            this.label2.TabIndex = 4;
            this.label2.Text = "Seats Total:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLicenseCode
            // 
            this.txtLicenseCode.BackColor = System.Drawing.SystemColors.InfoText;
            this.txtLicenseCode.ForeColor = System.Drawing.Color.Lime;
            this.txtLicenseCode.Location = new System.Drawing.Point(219, 62);
            this.txtLicenseCode.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.txtLicenseCode.Name = "txtLicenseCode";
            this.txtLicenseCode.Size = new System.Drawing.Size(630, 39);
            this.txtLicenseCode.TabIndex = 1;
            this.txtLicenseCode.Text = "abc";
            // 
            // lblLicenseCode
            // 
            this.lblLicenseCode.Location = new System.Drawing.Point(15, 62);
            this.lblLicenseCode.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblLicenseCode.Name = "lblLicenseCode";
            this.lblLicenseCode.Size = new System.Drawing.Size(197, 39);
            this.lblLicenseCode.TabIndex = 0;
            this.lblLicenseCode.Text = "License Code:";
            this.lblLicenseCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpClose
            // 
            this.grpClose.Controls.Add(this.lblEEVersionDate);
            this.grpClose.Controls.Add(this.btnClose);
            this.grpClose.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpClose.Location = new System.Drawing.Point(381, 887);
            this.grpClose.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpClose.Name = "grpClose";
            this.grpClose.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.grpClose.Size = new System.Drawing.Size(997, 111);
            this.grpClose.TabIndex = 3;
            this.grpClose.TabStop = false;
            // 
            // lblEEVersionDate
            // 
            this.lblEEVersionDate.AutoSize = true;
            this.lblEEVersionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblEEVersionDate.Location = new System.Drawing.Point(33, 47);
            this.lblEEVersionDate.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.lblEEVersionDate.Name = "lblEEVersionDate";
            this.lblEEVersionDate.Size = new System.Drawing.Size(185, 29);
            this.lblEEVersionDate.TabIndex = 1;
            this.lblEEVersionDate.Text = "lblVersionDate";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(719, 47);
            this.btnClose.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(206, 58);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(381, 998);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // frmLicMan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1378, 998);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.grpClose);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicMan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EEMS License Management";
            this.Load += new System.EventHandler(this.frmLicMan_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmLicMan_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.tabInformation.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabDemo.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpDemoUpgrade.ResumeLayout(false);
            this.tabLicense.ResumeLayout(false);
            this.grpLicenseInfo.ResumeLayout(false);
            this.grpLicenseInfo.PerformLayout();
            this.grpDeactivate.ResumeLayout(false);
            this.grpHostID.ResumeLayout(false);
            this.grpHostID.PerformLayout();
            this.grpSeats.ResumeLayout(false);
            this.grpSeats.PerformLayout();
            this.grpClose.ResumeLayout(false);
            this.grpClose.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
