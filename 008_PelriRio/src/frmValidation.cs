/*
 * Gates program start behind a license: the user picks demo sign-in, a license code, an account
 * sign-in that yields a license key, or a license file, and each radio button shows the matching
 * page of a TabControl whose tab headers are hidden. All paths write their outcome into the static
 * LicInfo state and persist it through the ActLicense instance in m_act, and a successful path
 * closes the form. Online activation runs asynchronously through RunOnlineActivationAsync, which
 * sets _activating so FormClosing refuses user closes mid-request. Closing the form while
 * LicInfo.IsActivated is false exits the whole application.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using KeyLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PelriRio;

public class frmValidation : Form
{
    /// <summary>
    /// Set once by the constructor; every step logs through it and uses it for the host ID, server
    /// checks, clock checks and writing the license configuration.
    /// </summary>
    private ActLicense m_act;

    /// <summary>
    /// Scratch text for the last message shown to the user, overwritten by each failing or
    /// confirming step.
    /// </summary>
    private string m_msg;

    /// <summary>
    /// While true, ShowControls returns at once, so a nested call made during one already in
    /// progress does nothing.
    /// </summary>
    private bool isChecking;

    /// <summary>
    /// True only while RunOnlineActivationAsync awaits the server; FormClosing cancels user closes
    /// while it is set.
    /// </summary>
    private bool _activating = false;

    /// <summary>
    /// When true, btnActivate_Click takes the ActivatePMC path before any radio button is looked
    /// at.
    /// </summary>
    private bool pmcLicense = false;

    /// <summary>
    /// Designer container, disposed in Dispose when disposing is true.
    /// </summary>
    private IContainer components = null;

    private PictureBox pictureBox1;

    private PictureBox pictureBox2;

    private Label lblDes;

    private RadioButton rdLicenseCode;

    private RadioButton rdOffline;

    private Label lblHostID;

    private TextBox txtHostID;

    private Button btnCopy;

    private GroupBox grpLicenseCode;

    private Label label3;

    private GroupBox grpOffline;

    private Button btnBrowse;

    private Label label5;

    private TextBox txtLicenseFile;

    private Label label4;

    private OpenFileDialog openFileDialog1;

    private Button btnActivate;

    private Button btnQuit;

    private Button btnBuy;

    private StatusStrip statusStrip1;

    private ToolStripStatusLabel tsslStatusLabel;

    private ToolStripStatusLabel tsslStatus;

    private ToolStripProgressBar tsProgressBar;

    private ToolStripStatusLabel tsDesc;

    private ToolStripStatusLabel tsReleaseNo;

    private LinkLabel lblDemoInfo;

    private Button btnDemoVersion;

    private LinkLabel lblAgreement;

    private LinkLabel lblEFDC;

    private LinkLabel lblEE;

    private TextBox txtLicenseKey;

    private Panel panel1;

    private Panel panel2;

    private RadioButton rdSignIn;

    private GroupBox grpSignin;

    private Label label7;

    private Button cmdSignIn;

    private Label label10;

    private TextBox txtPassword;

    private Label label9;

    private Label label8;

    private TextBox txtUsername;

    private TabControl tabControl1;

    private TabPage tabDemoOrFull;

    private TabPage tabAccount;

    private TabPage tabLicenseFile;

    private TabPage tabLicenseCode;

    private RadioButton rdDemoMode;

    private GroupBox groupDemo;

    private TextBox txtLicenseCode;

    private LinkLabel lblDownloads;

    /// <summary>
    /// The tab headers are shrunk to Size(0, 1), so with fixed-size flat-button tabs the user
    /// cannot pick a page directly; only ShowControls switches pages through SelectedIndex.
    /// </summary>
    public frmValidation(ActLicense act)
    {
        InitializeComponent();
        Icons.ApplyDialogIcon(this);
        m_act = act;
        tabControl1.ItemSize = new Size(0, 1);
    }

    /// <summary>
    /// Activation asked for by Act_License (Grid+ and the license manager) goes through the same
    /// licensing server as the program. ActiveType (license code or dongle) has no page here.
    /// </summary>
    public frmValidation(Act_License act, int ActiveType = 0)
        : this(new ActLicense(act.ProdName, act.ProdVersion, act.ProdSubVersion))
    {
    }

    /// <summary>
    /// CheckedChanged fires on both the radio losing and the radio gaining the check, so one switch
    /// runs ShowControls twice; the second run gives the same result.
    /// </summary>
    private void rdLicenseCode_CheckedChanged(object sender, EventArgs e)
    {
        ShowControls();
    }

    private void rdOffline_CheckedChanged(object sender, EventArgs e)
    {
        ShowControls();
    }

    private void rdSignIn_CheckedChanged(object sender, EventArgs e)
    {
        ShowControls();
    }

    /// <summary>
    /// Fills the host ID and release number, then preselects the license-code page with the stored
    /// activation ID when one exists.
    /// </summary>
    private void frmAct_Validation_Load(object sender, EventArgs e)
    {
        txtHostID.Text = LicInfo.LicenseHost;
        tsReleaseNo.Text = m_act.ProdRelease;
        if (!string.IsNullOrEmpty(LicInfo.ActivationID))
        {
            // The designer already checks rdLicenseCode, so this assignment raises no
            // CheckedChanged on first load; the explicit ShowControls call below is what selects
            // the page.
            rdLicenseCode.Checked = true;
            txtLicenseKey.Text = LicInfo.ActivationID;
        }

        ShowControls();
        // Sizes the status strip's panel from the form's font height, after the controls are laid
        // out.
        CommonLib.SetStatusBarSize(panel1, statusStrip1, base.FontHeight);
    }

    /// <summary>
    /// Maps the checked radio to a page index matching the order the pages were added: 0 demo, 1
    /// license code, 2 account, 3 license file.
    /// </summary>
    private void ShowControls()
    {
        if (isChecking)
        {
            return;
        }

        isChecking = true;
        btnActivate.Visible = true;
        if (rdDemoMode.Checked)
        {
            tabControl1.SelectedIndex = 0;
            // Demo mode has its own button on its page, so Activate is hidden there and shown
            // again for every other choice.
            btnActivate.Visible = false;
        }
        else if (rdLicenseCode.Checked)
        {
            tabControl1.SelectedIndex = 1;
        }
        else if (rdSignIn.Checked)
        {
            tabControl1.SelectedIndex = 2;
        }
        else if (rdOffline.Checked)
        {
            tabControl1.SelectedIndex = 3;
        }

        lblDes.Text = "EEMS needs to be activated before it can be used. To activate now please enter your License Code into the boxes below then click ''Activate'', if the License Code is found to be valid you will be asked to confirm you wish to activate. Once confirmed you will be able to use this software. Activation can only take place once per License Seat (unless you deactivate and then reactivate).";
        lblHostID.Text = "Hardware ID:";
        // Reset on every call, including when the license-file page is chosen; only a successful
        // offline activation sets it back to true.
        LicInfo.IsOffline = false;
        // The host ID is queried again on every page switch; on failure a warning is shown but the
        // form stays usable with the previous text.
        if (m_act.GetHostId())
        {
            txtHostID.Text = LicInfo.LicenseHost;
        }
        else
        {
            MessageBox.Show("Could not get Hardware ID", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        isChecking = false;
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
        // The balloon is shown 60 pixels above the Copy button and disappears after 2000 ms.
        CommonLib.ClipboardSetText(txtHostID.Text);
        ToolTip obj = new ToolTip
        {
            IsBalloon = true,
            ToolTipIcon = ToolTipIcon.Info,
            ToolTipTitle = "Information"
        };
        obj.Show("Content is copied to clipboard", btnCopy, 0, -60, 2000);
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
        try
        {
            openFileDialog1.Title = "Select license key file";
            openFileDialog1.Filter = "Lic Files (*.lic)|*.lic|All Files (*.*)|*.*";
            // Opens in the program's working folder with an empty file name; cancelling leaves
            // txtLicenseFile unchanged.
            openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");
            openFileDialog1.FileName = "";
            DialogResult dialogResult = openFileDialog1.ShowDialog(this);
            if (dialogResult == DialogResult.OK)
            {
                txtLicenseFile.Text = openFileDialog1.FileName;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    private void btnQuit_Click(object sender, EventArgs e)
    {
        // Application.Exit closes forms with CloseReason.ApplicationExitCall, which FormClosing
        // skips, so this does not trigger a second Exit from the handler.
        Application.Exit();
        Close();
    }

    /// <summary>
    /// async void handler: dispatches to the PMC path first, otherwise by checked radio; an empty
    /// key shows a warning and contacts no server.
    /// </summary>
    private async void btnActivate_Click(object sender, EventArgs e)
    {
        if (pmcLicense)
        {
            ActivatePMC();
        }
        else if (rdLicenseCode.Checked)
        {
            if (string.IsNullOrEmpty(txtLicenseKey.Text))
            {
                MessageBox.Show("Please sign in and select a license key.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                await RunOnlineActivationAsync(txtLicenseKey.Text);
            }
        }
        else if (rdSignIn.Checked)
        {
            if (string.IsNullOrEmpty(txtLicenseCode.Text))
            {
                MessageBox.Show("Please sign in and select a license key.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                await RunOnlineActivationAsync(txtLicenseCode.Text);
            }
        }
        else if (rdOffline.Checked)
        {
            ActivateOffline();
        }
    }

    /// <summary>
    /// Checks the typed code against the shown host ID and gets back a tuple of (valid, begin date,
    /// end date); an invalid code returns without any message.
    /// </summary>
    private void ActivatePMC()
    {
        bool isValid = false;
        DateTime dtBegin = DateTime.MinValue;
        DateTime dtEnd = DateTime.MinValue;
        var pmcResult = EVRALIXLicense.ValidLicensePMCCode(txtLicenseKey.Text, txtHostID.Text);
        isValid = pmcResult.Item1;
        dtBegin = pmcResult.Item2;
        dtEnd = pmcResult.Item3;
        if (!isValid)
        {
            return;
        }

        m_act.WriteLog(" ****** Reg PMC license ******");
        m_act.WriteLogClientInfo();
        m_act.WriteLog(" 1. User entered LicenseCode: " + LicInfo.ActivationID);
        tsProgressBar.Visible = true;
        tsProgressBar.Minimum = 0;
        tsProgressBar.Value = 0;
        tsProgressBar.Maximum = 10;
        m_act.WriteLog(" 2. Comparing the client time with server time");
        tsProgressBar.Value++;
        // A client clock that disagrees with the server ends the application instead of only
        // failing the activation.
        if (!m_act.IsSystemDateValid(1))
        {
            Application.Exit();
            return;
        }

        m_act.WriteLog(" 3. Activating...");
        LicInfo.IsActivated = true;
        // Dates are stored as OLE Automation doubles, so 2000-01-01 becomes 36526.0, counted in
        // days from 1899-12-30.
        LicInfo.StartDate = dtBegin.ToOADate();
        LicInfo.ExpirationDate = dtEnd.ToOADate();
        // The policy is set to perpetual whatever the begin and end dates returned above.
        LicInfo.Policy = LicSetting.PolicyPerpetual;
        LicInfo.IsOffline = false;
        m_act.WriteLog(" 4. Write license configuration ...");
        m_act.WriteLicense();
        m_act.WriteLog(" 5. EE Activated and Checked Out Successfully");
        tsProgressBar.Value = tsProgressBar.Maximum;
        tsDesc.Text = "Activate successfully ...";
        LicInfo.IsLoggedIn = true;
        Cursor.Current = Cursors.Default;
        Close();
    }

    /// <summary>
    /// Disables Activate and Quit for the whole request and re-enables them in finally unless the
    /// form was disposed meanwhile, for example by Application.Exit after a clock mismatch.
    /// </summary>
    private async System.Threading.Tasks.Task RunOnlineActivationAsync(string key)
    {
        _activating = true;
        btnActivate.Enabled = false;
        btnQuit.Enabled = false;
        bool succeeded = false;
        try
        {
            bool result = await ActivateOnlineAsync(key);
            succeeded = result;
        }
        finally
        {
            _activating = false;
            if (!base.IsDisposed)
            {
                btnActivate.Enabled = true;
                btnQuit.Enabled = true;
            }
        }

        if (succeeded && !base.IsDisposed)
        {
            // The form closes only on success; on failure it stays open so the user can retry or
            // choose another page.
            Close();
        }
    }

    private async System.Threading.Tasks.Task<bool> ActivateOnlineAsync(string key)
    {
        // The key goes into LicInfo before any check, so it stays there after a failed attempt,
        // and the expiry is reset to 0 until the server supplies one.
        LicInfo.ActivationID = key;
        LicInfo.ExpirationDate = 0.0;
        KeyLib.KeygenWrapper _keygen = new KeyLib.KeygenWrapper(30);
        m_act.WriteLog(" ****** Reg Online ******");
        m_act.WriteLogClientInfo();
        m_act.WriteLog(" 1. User entered LicenseCode: " + LicInfo.ActivationID);
        tsProgressBar.Visible = true;
        tsProgressBar.Minimum = 0;
        tsProgressBar.Value = 0;
        tsProgressBar.Maximum = 10;
        try
        {
            m_act.WriteLog(" 2. Checking connection to the license server...");
            tsProgressBar.Value++;
            tsDesc.Text = "Check license connection ...";
            // Without a reachable server the attempt stops here with a message; the progress bar
            // has advanced one step of 10.
            if (!m_act.IsProxyServerAvailable())
            {
                m_msg = "Cannot connect to the licensing server. Please check your internet connection. Or wait 30 seconds and try again.";
                m_act.WriteLog(" Activation failed: the licensing server is not reachable.");
                MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // The seat counts and the subscription and perpetual flags read below come from
            // LicInfo after this call; a false result fails quietly apart from the log.
            bool firstActivate = await m_act.GetLicenseInfoAsync(LicInfo.ActivationID, false);
            if (!firstActivate)
            {
                m_act.WriteLog(" Activation failed: the license could not be read from the server.");
                tsDesc.Text = string.Empty;
                return false;
            }

            // Expiry is checked only for subscription or perpetual licenses; other license kinds
            // skip this test.
            if ((LicInfo.IsSubscription || LicInfo.IsPerpetual) && !m_act.CheckExpirationDate(true))
            {
                m_act.WriteLog(" Activation failed: the license has expired.");
                tsDesc.Text = string.Empty;
                return false;
            }

            m_act.WriteLog(" 3. Comparing the client time with server time");
            tsProgressBar.Value++;
            // A clock mismatch exits the application; the finally blocks still run, which is why
            // they check IsDisposed before touching controls.
            if (!m_act.IsSystemDateValid(1))
            {
                m_act.WriteLog(" Activation failed: the system clock does not match the server time.");
                Application.Exit();
                return false;
            }

            tsDesc.Text = "Refreshing license check-in ...";
            // Check-in is best effort: a non-success status or an exception is logged and
            // activation carries on.
            try
            {
                CheckInResponse response = await _keygen.CheckInAsync(LicInfo.ActivationID, _keygen.FingerPrint);
                var checkInResult = response;
                if (checkInResult?.Status?.ToString() == "Success")
                {
                    m_act.WriteLog(" 3.1. License check-in refreshed (cleared any overdue state).");
                }
                else
                {
                    m_act.WriteLog(" 3.1. Check-in not applied (non-fatal): " + (checkInResult?.ErrorCode ?? checkInResult?.Exception));
                }
            }
            catch (Exception ex)
            {
                m_act.WriteLog(" 3.1. Check-in error (non-fatal): " + ex.Message);
            }

            m_act.WriteLog(" 4. Checking if this license has already been taken");
            tsProgressBar.Value++;
            // A success here means this machine's fingerprint already holds a seat, so the license
            // text is finalized without consuming a new seat.
            LicenseTextResponse licenseResult = await _keygen.GetLicenseTextAsync(_keygen.FingerPrint, LicInfo.ActivationID, LicInfo.GetCheckoutTtl());
            if (licenseResult?.Status?.ToString() == "Success")
            {
                m_act.WriteLog(" 4.1. License has already been taken, creating license file ...");
                tsProgressBar.Value++;
                if (!m_act.FinalizeActivation(licenseResult.Status, licenseResult.ActivatedData))
                {
                    ShowLicenseFileRejected();
                    return false;
                }

                await RefreshSeatCountsAsync();
                ReportActivated(" 4.2. Activation succeeded (existing seat). License file: " + LicInfo.LicenseFile);
                return true;
            }

            // With no seats left the attempt stops; for example 5 total and 0 remaining shows "[ 5
            // ] Seats" and no activation is tried.
            if (LicInfo.RemainingCopies <= 0)
            {
                m_msg = $"Your License has a total of [ {LicInfo.TotalCopies} ] Seats.\nCurrently you don't have any Seats available for activation.";
                m_act.WriteLog($" Activation failed: no seats available ({LicInfo.TotalCopies} total, {LicInfo.RemainingCopies} remaining).");
                MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            m_msg = $"Your License has a total of [ {LicInfo.TotalCopies} ] seats. Currently there are [ {LicInfo.RemainingCopies} ] seats available for activation.\nPlease click 'OK' to continue with activation or 'Cancel' to exit.";
            // The user confirms before a seat is taken; Cancel returns false with nothing
            // activated.
            if (MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
            {
                m_act.WriteLog(" Activation cancelled by the user at the seat confirmation.");
                return false;
            }

            m_act.WriteLog(" 5. Activating...");
            Cursor.Current = Cursors.WaitCursor;
            tsProgressBar.Value++;
            tsDesc.Text = "Activating ...";
            // Cleared first so a failed activation leaves no machine ID from an earlier run.
            LicInfo.MachineID = string.Empty;
            MachineInfo machineInfo = HardwareFingerprint.GetMachineInfo(false);
            ActivationResponse result = await _keygen.ActivateProductAsync(machineInfo, LicInfo.ActivationID, LicInfo.GetCheckoutTtl());
            var activationResult = result;
            if (activationResult?.Status?.ToString() != "Success")
            {
                // Shows the response's exception text when there is one, otherwise a generic
                // message, also when the response itself is null.
                m_msg = activationResult?.Exception?.ToString() ?? "Activation failed.";
                m_act.WriteLog(" 5.1. Activation failed: " + m_msg);
                MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            LicInfo.MachineID = activationResult.ActivatedData?.MachineId;
            // The license from the server must pass FinalizeActivation on this machine; if it does
            // not, the seat taken above is not released here.
            if (!m_act.FinalizeActivation(activationResult.Status, activationResult.ActivatedData?.License))
            {
                ShowLicenseFileRejected();
                return false;
            }

            await RefreshSeatCountsAsync();
            ReportActivated(" 5.1. Activation succeeded. License file: " + LicInfo.LicenseFile);
            return true;
        }
        catch (Exception ex)
        {
            m_msg = "Activation error: " + ex.Message;
            m_act.WriteLog(m_msg);
            MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        finally
        {
            // The form may already be disposed after Application.Exit, so controls are touched
            // only when it still exists.
            if (!base.IsDisposed)
            {
                tsProgressBar.Visible = false;
                Cursor.Current = Cursors.Default;
            }
        }
    }

    /// <summary>
    /// Reloads license info with the second argument true and rewrites the configuration only when
    /// that succeeds; a failure here does not undo a successful activation.
    /// </summary>
    private async System.Threading.Tasks.Task RefreshSeatCountsAsync()
    {
        bool refreshed = await m_act.GetLicenseInfoAsync(LicInfo.ActivationID, true);
        if (refreshed)
        {
            m_act.WriteLicense();
        }
    }

    /// <summary>
    /// Fills the progress bar to its maximum and logs the given line; the caller returns true right
    /// after.
    /// </summary>
    private void ReportActivated(string logLine)
    {
        tsProgressBar.Value = tsProgressBar.Maximum;
        tsDesc.Text = "Activate successfully ...";
        m_act.WriteLog(logLine);
    }

    private void ShowLicenseFileRejected()
    {
        // Includes m_act.Msg, the reason text the license helper holds after the failed
        // FinalizeActivation call.
        m_msg = "The license file from the licensing server could not be validated on this computer.\n" + m_act.Msg + "\nPlease contact EVRALIX support and attach the activation log.";
        m_act.WriteLog(" Activation failed: " + m_act.Msg);
        MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// The finally hides the progress bar and restores the cursor on every exit from
    /// ActivateOfflineCore, including its early returns.
    /// </summary>
    private void ActivateOffline()
    {
        try
        {
            ActivateOfflineCore();
        }
        finally
        {
            tsProgressBar.Visible = false;
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Needs the chosen .lic file plus a .dat file of the same name beside it, e.g. C:\lic\a.lic
    /// needs C:\lic\a.dat.
    /// </summary>
    private void ActivateOfflineCore()
    {
        if (!File.Exists(txtLicenseFile.Text))
        {
            m_msg = "Could not find the license file " + txtLicenseFile.Text;
            m_act.WriteLog(m_msg.Trim());
            MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }

        m_act.WriteLog("****** Regoffline ******");
        m_act.WriteLogClientInfo();
        tsProgressBar.Visible = true;
        tsProgressBar.Minimum = 0;
        tsProgressBar.Value = 0;
        tsProgressBar.Maximum = 6;
        // Offline activation has no activation ID, so any stored one is cleared before reading the
        // .dat file.
        LicInfo.ActivationID = string.Empty;
        LicInfo.ExpirationDate = 0.0;
        // Taken before any check because it names the target file written later.
        string fingerprint = m_act.GetFingerprint();
        m_act.WriteLog("1. Get product information from dat file");
        tsProgressBar.Value++;
        tsDesc.Text = "Get product information ...";
        string infoFile = Path.ChangeExtension(txtLicenseFile.Text, ".dat");
        if (!File.Exists(infoFile))
        {
            m_msg = "Could not find license information file " + infoFile;
            m_act.WriteLog(m_msg.Trim());
            MessageBox.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }

        if (!m_act.GetLicenseInfo(infoFile))
        {
            ShowOfflineFailure("Could not read the license information file " + infoFile + ". " + m_act.Msg);
        }
        else
        {
            m_act.WriteLog("2. Validate the selected license file.");
            tsProgressBar.Value++;
            tsDesc.Text = "Validate license file ...";
            Cursor.Current = Cursors.WaitCursor;
            // The absolute path is stored first because CheckoutLicenseFile works from
            // LicInfo.LicenseFile.
            string fullPath = Path.GetFullPath(txtLicenseFile.Text);
            LicInfo.LicenseFile = fullPath;
            if (!m_act.CheckoutLicenseFile())
            {
                LicInfo.IsActivated = false;
                ShowOfflineFailure("Failed to activate with this license file. " + m_act.Msg);
            }
            else
            {
                m_act.WriteLog("3. Check the license expiration date.");
                // An expired license only clears IsActivated here; no message is shown from this
                // method.
                if (!m_act.CheckExpirationDate(true))
                {
                    LicInfo.IsActivated = false;
                }
                else
                {
                    m_act.WriteLog("4. Copy the license file to EVRALIX folder.");
                    tsProgressBar.Value++;
                    tsDesc.Text = "Copy the license file to EVRALIX folder ...";
                    m_act.UpdateLicenseSetting();
                    // The target name is the lower-cased fingerprint, so fingerprint "AB12" gives
                    // ab12.lic in the license folder.
                    string targetFile = Path.Combine(LicSetting.Lic_Path, fingerprint.ToLower() + ".lic");
                    try
                    {
                        // Copying a file onto itself throws, so the copy is skipped when the
                        // chosen file already is the target, compared without case.
                        if (!string.Equals(fullPath, targetFile, StringComparison.OrdinalIgnoreCase))
                        {
                            File.Copy(fullPath, targetFile, overwrite: true);
                        }
                    }
                    catch (Exception ex)
                    {
                        LicInfo.IsActivated = false;
                        ShowOfflineFailure("Could not copy the license file to " + targetFile + ": " + ex.Message);
                        return;
                    }

                    // Runs only after the copy succeeded, passing the path the license now lives
                    // at.
                    m_act.DeleteLicenseFiles(targetFile);
                    m_act.WriteLog("5. Write configuration ...");
                    // Flags are set only after the copy, so a failed copy leaves IsActivated false
                    // and FormClosing will exit the application.
                    LicInfo.LicenseFile = targetFile;
                    LicInfo.IsLoggedIn = true;
                    LicInfo.IsActivated = true;
                    LicInfo.IsOffline = true;
                    m_act.WriteLicense();
                    m_act.WriteLog("Activate and checkout successfully ...");
                    tsProgressBar.Value = tsProgressBar.Maximum;
                    tsDesc.Text = "Successful ...";
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the untrimmed text in m_msg but logs and shows the trimmed one.
    /// </summary>
    private void ShowOfflineFailure(string message)
    {
        m_msg = message;
        m_act.WriteLog(m_msg.Trim());
        MessageBox.Show(m_msg.Trim(), "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    private void frmValidation_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Form.Close called from code also reports UserClosing, which is why
        // RunOnlineActivationAsync clears _activating before its own Close.
        if (_activating && e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
        }
        // A close that Application.Exit makes is already the shutdown: Mono's Exit, unlike
        // .NET's, raises FormClosing again when called from it.
        else if (!LicInfo.IsActivated && e.CloseReason != CloseReason.ApplicationExitCall)
        {
            Application.Exit();
        }
    }

    /// <summary>
    /// Disables the Demo button while the sign-in runs and re-enables it in finally, also after a
    /// successful Close.
    /// </summary>
    private async void btnDemoVersion_Click(object sender, EventArgs e)
    {
        btnDemoVersion.Enabled = false;
        try
        {
            AuthSession authSession = AuthSession.GetAuthSession();
            if (await authSession.SignIn(m_act))
            {
                Close();
            }
        }
        catch (Exception ex)
        {
            // The exception is reported to the error-tracking SDK before the user sees its
            // message.
            Sentry.SentrySdk.CaptureException(ex);
            MessageBox.Show("Demo mode encountered an error. " + ex.Message + "\nPlease close the application and try again.!", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        finally
        {
            btnDemoVersion.Enabled = true;
        }
    }

    private void lblAgreement_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Shows the agreement modally, centred over this form.
        frmEULA_Agreement eulaForm = new frmEULA_Agreement();
        Utilities.SetControlCenter(this, eulaForm);
        eulaForm.ShowDialog(this);
    }

    private void lblDemoInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // The limitations text depends only on whether the product name contains "Grid".
        string info = ((!m_act.ProdName.Contains("Grid")) ? "Demo Mode Limitations\r\n\r\n1. Viewing Large Models (> 300 Cells)\r\nIn Demo Mode, EE allows you to open and view results for models with more than 300 cells, but editing, extracting results, and running the model are not permitted.\r\n\r\n2. Opening and Running Demonstration Models\r\nEE allows you to open and run the demonstration models and test cases provided by EVRALIX on our website. However, you are not entitled to add new features or modify these models.\r\n\r\n3. Building Your Own Model\r\nEE allows you to build and run your own EFDC+ model, provided it contains fewer than 300 horizontal cells. You may also use the following modules: dye, salinity, and particle tracking (limited to 10 drifters)." : "Demo Mode Limitations\r\n\r\n1. Viewing Large Grids (> 300 Cells)\r\nIn Demo Mode, Grid+ allows you to import, view, and edit grids with more than 300 cells, but exporting those grids is not permitted.\r\n\r\n2. Building Your Own Grids\r\nGrid+ allows you to generate and export your own grids, provided they contain fewer than 300 cells.");
        MessageBox.Show(info, "Demo Mode Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnBuy_Click(object sender, EventArgs e)
    {
        // Product name and version are joined with no separator to form the title and prompt.
        string product = m_act.ProdName + m_act.ProdVersion;
        string prompt = "Visit our website to become a registered user and log in to buy " + product + ", please click Yes if you wish to go to the page.";
        if (MessageBox.Show(prompt, product, MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
            // The purchase page opens only when the user answers Yes.
            NetHelpers.Open(m_act.buyUrl);
        }
    }

    /// <summary>
    /// Signs in with a fresh client, lists the account's licenses in a picker, and copies the
    /// chosen key into txtLicenseCode; activation itself waits for the Activate button.
    /// </summary>
    private async void cmdSignIn_Click(object sender, EventArgs e)
    {
        string username = txtUsername.Text.Trim();
        string password = txtPassword.Text.Trim();
        // Both values are trimmed first, so input of only spaces counts as missing.
        if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
        {
            MessageBox.Show("Please enter both username and password.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }

        try
        {
            Cursor.Current = Cursors.WaitCursor;
            KeyLib.KeygenWrapper api = new KeyLib.KeygenWrapper(30);
            if (await api.SigninAsync(txtUsername.Text.Trim(), txtPassword.Text.Trim()))
            {
                Dictionary<string, string> licenseDict = await api.GetMyLicensesAsync();
                using (frmLicensePicker picker = new frmLicensePicker(licenseDict))
                {
                    // Only OK writes a key; cancelling the picker leaves any earlier key in place.
                    DialogResult dialogResult = picker.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        txtLicenseCode.Text = picker.SelectedLicenseKey;
                    }
                }

                // There is no finally, so each branch and the catch restore the cursor itself.
                Cursor.Current = Cursors.Default;
            }
            else
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Invalid credentials.", "Sign-In Failed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        catch (Exception ex)
        {
            Cursor.Current = Cursors.Default;
            MessageBox.Show(ex.Message, "Sign-In Failed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    private void txtPassword_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter in the password box clicks Sign In; SuppressKeyPress stops the key from reaching
        // the text box.
        if (e.KeyCode == Keys.Return)
        {
            e.SuppressKeyPress = true;
            cmdSignIn.PerformClick();
        }
    }

    private void rdDemoMode_CheckedChanged(object sender, EventArgs e)
    {
        ShowControls();
    }

    private void lblDownloads_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Marks the link as visited before opening it; any failure to open shows a generic
            // message.
            lblDownloads.LinkVisited = true;
            NetHelpers.Open("https://vendor.example/user-center/downloads");
        }
        catch (Exception)
        {
            MessageBox.Show("Unable to open link that was clicked.");
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer components only on an explicit Dispose, not from the finalizer
        // path.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the four pages are added in the order demo, license code, account, license
    /// file, which fixes the indexes ShowControls uses, and rdLicenseCode starts checked.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmValidation));
        this.lblDes = new System.Windows.Forms.Label();
        this.rdLicenseCode = new System.Windows.Forms.RadioButton();
        this.rdOffline = new System.Windows.Forms.RadioButton();
        this.lblHostID = new System.Windows.Forms.Label();
        this.txtHostID = new System.Windows.Forms.TextBox();
        this.btnCopy = new System.Windows.Forms.Button();
        this.grpLicenseCode = new System.Windows.Forms.GroupBox();
        this.txtLicenseKey = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.grpOffline = new System.Windows.Forms.GroupBox();
        this.btnBrowse = new System.Windows.Forms.Button();
        this.label5 = new System.Windows.Forms.Label();
        this.txtLicenseFile = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        this.btnActivate = new System.Windows.Forms.Button();
        this.btnQuit = new System.Windows.Forms.Button();
        this.btnBuy = new System.Windows.Forms.Button();
        this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        this.tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
        this.tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
        this.tsDesc = new System.Windows.Forms.ToolStripStatusLabel();
        this.tsReleaseNo = new System.Windows.Forms.ToolStripStatusLabel();
        this.pictureBox2 = new System.Windows.Forms.PictureBox();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.btnDemoVersion = new System.Windows.Forms.Button();
        this.lblDemoInfo = new System.Windows.Forms.LinkLabel();
        this.grpSignin = new System.Windows.Forms.GroupBox();
        this.txtLicenseCode = new System.Windows.Forms.TextBox();
        this.cmdSignIn = new System.Windows.Forms.Button();
        this.label10 = new System.Windows.Forms.Label();
        this.txtPassword = new System.Windows.Forms.TextBox();
        this.label9 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.txtUsername = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.rdSignIn = new System.Windows.Forms.RadioButton();
        this.lblAgreement = new System.Windows.Forms.LinkLabel();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panel2 = new System.Windows.Forms.Panel();
        this.tabControl1 = new System.Windows.Forms.TabControl();
        this.tabDemoOrFull = new System.Windows.Forms.TabPage();
        this.groupDemo = new System.Windows.Forms.GroupBox();
        this.tabLicenseCode = new System.Windows.Forms.TabPage();
        this.tabAccount = new System.Windows.Forms.TabPage();
        this.tabLicenseFile = new System.Windows.Forms.TabPage();
        this.rdDemoMode = new System.Windows.Forms.RadioButton();
        this.lblDownloads = new System.Windows.Forms.LinkLabel();
        this.grpLicenseCode.SuspendLayout();
        this.grpOffline.SuspendLayout();
        this.statusStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
        this.grpSignin.SuspendLayout();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        this.tabControl1.SuspendLayout();
        this.tabDemoOrFull.SuspendLayout();
        this.groupDemo.SuspendLayout();
        this.tabLicenseCode.SuspendLayout();
        this.tabAccount.SuspendLayout();
        this.tabLicenseFile.SuspendLayout();
        this.SuspendLayout();
        this.lblDes.Location = new System.Drawing.Point(177, 79);
        this.lblDes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblDes.Name = "lblDes";
        this.lblDes.Size = new System.Drawing.Size(562, 71);
        this.lblDes.TabIndex = 4;
        this.lblDes.Text = resources.GetString("lblDes.Text");
        this.rdLicenseCode.AutoSize = true;
        this.rdLicenseCode.Checked = true;
        this.rdLicenseCode.Location = new System.Drawing.Point(335, 216);
        this.rdLicenseCode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rdLicenseCode.Name = "rdLicenseCode";
        this.rdLicenseCode.Size = new System.Drawing.Size(95, 19);
        this.rdLicenseCode.TabIndex = 0;
        this.rdLicenseCode.TabStop = true;
        this.rdLicenseCode.Text = "License Code";
        this.rdLicenseCode.UseVisualStyleBackColor = true;
        this.rdLicenseCode.CheckedChanged += new System.EventHandler(rdLicenseCode_CheckedChanged);
        this.rdOffline.AutoSize = true;
        this.rdOffline.Location = new System.Drawing.Point(593, 216);
        this.rdOffline.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rdOffline.Name = "rdOffline";
        this.rdOffline.Size = new System.Drawing.Size(85, 19);
        this.rdOffline.TabIndex = 2;
        this.rdOffline.Text = "License File";
        this.rdOffline.UseVisualStyleBackColor = true;
        this.rdOffline.CheckedChanged += new System.EventHandler(rdOffline_CheckedChanged);
        this.lblHostID.Location = new System.Drawing.Point(173, 183);
        this.lblHostID.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblHostID.Name = "lblHostID";
        this.lblHostID.Size = new System.Drawing.Size(84, 18);
        this.lblHostID.TabIndex = 1;
        this.lblHostID.Text = "Hardware ID:";
        this.lblHostID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.txtHostID.BackColor = System.Drawing.SystemColors.Window;
        this.txtHostID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtHostID.ForeColor = System.Drawing.Color.Black;
        this.txtHostID.Location = new System.Drawing.Point(262, 181);
        this.txtHostID.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtHostID.Name = "txtHostID";
        this.txtHostID.ReadOnly = true;
        this.txtHostID.Size = new System.Drawing.Size(417, 23);
        this.txtHostID.TabIndex = 2;
        this.btnCopy.Location = new System.Drawing.Point(687, 177);
        this.btnCopy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnCopy.Name = "btnCopy";
        this.btnCopy.Size = new System.Drawing.Size(45, 30);
        this.btnCopy.TabIndex = 3;
        this.btnCopy.Text = "Copy";
        this.btnCopy.UseVisualStyleBackColor = true;
        this.btnCopy.Click += new System.EventHandler(btnCopy_Click);
        this.grpLicenseCode.Controls.Add(this.txtLicenseKey);
        this.grpLicenseCode.Controls.Add(this.label3);
        this.grpLicenseCode.Location = new System.Drawing.Point(6, 3);
        this.grpLicenseCode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpLicenseCode.Name = "grpLicenseCode";
        this.grpLicenseCode.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpLicenseCode.Size = new System.Drawing.Size(541, 105);
        this.grpLicenseCode.TabIndex = 12;
        this.grpLicenseCode.TabStop = false;
        this.txtLicenseKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtLicenseKey.Location = new System.Drawing.Point(14, 54);
        this.txtLicenseKey.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtLicenseKey.Name = "txtLicenseKey";
        this.txtLicenseKey.Size = new System.Drawing.Size(509, 23);
        this.txtLicenseKey.TabIndex = 22;
        this.txtLicenseKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.label3.Location = new System.Drawing.Point(14, 16);
        this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(510, 15);
        this.label3.TabIndex = 9;
        this.label3.Text = "Enter the License Code you received, then click \"Activate\" button.";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.grpOffline.Controls.Add(this.btnBrowse);
        this.grpOffline.Controls.Add(this.label5);
        this.grpOffline.Controls.Add(this.txtLicenseFile);
        this.grpOffline.Controls.Add(this.label4);
        this.grpOffline.Location = new System.Drawing.Point(6, 3);
        this.grpOffline.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpOffline.Name = "grpOffline";
        this.grpOffline.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpOffline.Size = new System.Drawing.Size(541, 105);
        this.grpOffline.TabIndex = 3;
        this.grpOffline.TabStop = false;
        this.btnBrowse.Location = new System.Drawing.Point(441, 44);
        this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnBrowse.Name = "btnBrowse";
        this.btnBrowse.Size = new System.Drawing.Size(89, 30);
        this.btnBrowse.TabIndex = 4;
        this.btnBrowse.Text = "Browse...";
        this.btnBrowse.UseVisualStyleBackColor = true;
        this.btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
        this.label5.Location = new System.Drawing.Point(4, 47);
        this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(82, 23);
        this.label5.TabIndex = 2;
        this.label5.Text = "License File:";
        this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.txtLicenseFile.BackColor = System.Drawing.Color.White;
        this.txtLicenseFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtLicenseFile.Location = new System.Drawing.Point(91, 47);
        this.txtLicenseFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtLicenseFile.Name = "txtLicenseFile";
        this.txtLicenseFile.Size = new System.Drawing.Size(344, 23);
        this.txtLicenseFile.TabIndex = 3;
        this.label4.Location = new System.Drawing.Point(4, 18);
        this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(516, 15);
        this.label4.TabIndex = 1;
        this.label4.Text = "Browse to the license file then click \"Activate\" button.";
        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.openFileDialog1.FileName = "openFileDialog1";
        this.btnActivate.Location = new System.Drawing.Point(578, 385);
        this.btnActivate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnActivate.Name = "btnActivate";
        this.btnActivate.Size = new System.Drawing.Size(150, 30);
        this.btnActivate.TabIndex = 10;
        this.btnActivate.Text = "&Activate";
        this.btnActivate.UseVisualStyleBackColor = true;
        this.btnActivate.Click += new System.EventHandler(btnActivate_Click);
        this.btnQuit.Location = new System.Drawing.Point(409, 7);
        this.btnQuit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnQuit.Name = "btnQuit";
        this.btnQuit.Size = new System.Drawing.Size(150, 30);
        this.btnQuit.TabIndex = 11;
        this.btnQuit.Text = "&Quit and Exit";
        this.btnQuit.UseVisualStyleBackColor = true;
        this.btnQuit.Click += new System.EventHandler(btnQuit_Click);
        this.btnBuy.Location = new System.Drawing.Point(193, 7);
        this.btnBuy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnBuy.Name = "btnBuy";
        this.btnBuy.Size = new System.Drawing.Size(99, 30);
        this.btnBuy.TabIndex = 10;
        this.btnBuy.Text = "&Buy Now";
        this.btnBuy.UseVisualStyleBackColor = true;
        this.btnBuy.Click += new System.EventHandler(btnBuy_Click);
        this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[5] { this.tsslStatusLabel, this.tsslStatus, this.tsProgressBar, this.tsDesc, this.tsReleaseNo });
        this.statusStrip1.Location = new System.Drawing.Point(0, 0);
        this.statusStrip1.Name = "statusStrip1";
        this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
        this.statusStrip1.Size = new System.Drawing.Size(575, 20);
        this.statusStrip1.TabIndex = 21;
        this.statusStrip1.Text = "statusStrip1";
        this.tsslStatusLabel.Name = "tsslStatusLabel";
        this.tsslStatusLabel.Size = new System.Drawing.Size(0, 15);
        this.tsslStatus.Name = "tsslStatus";
        this.tsslStatus.Size = new System.Drawing.Size(0, 15);
        this.tsProgressBar.Name = "tsProgressBar";
        this.tsProgressBar.Size = new System.Drawing.Size(117, 14);
        this.tsDesc.Name = "tsDesc";
        this.tsDesc.Size = new System.Drawing.Size(0, 15);
        this.tsReleaseNo.Name = "tsReleaseNo";
        this.tsReleaseNo.Size = new System.Drawing.Size(0, 15);
        this.tsReleaseNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Top;
        this.pictureBox2.Image = (System.Drawing.Image)resources.GetObject("pictureBox2.Image");
        this.pictureBox2.Location = new System.Drawing.Point(169, 0);
        this.pictureBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.pictureBox2.Name = "pictureBox2";
        this.pictureBox2.Size = new System.Drawing.Size(575, 76);
        this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBox2.TabIndex = 1;
        this.pictureBox2.TabStop = false;
        this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
        this.pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
        this.pictureBox1.Location = new System.Drawing.Point(0, 0);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(169, 497);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        this.btnDemoVersion.Location = new System.Drawing.Point(216, 22);
        this.btnDemoVersion.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.btnDemoVersion.Name = "btnDemoVersion";
        this.btnDemoVersion.Size = new System.Drawing.Size(99, 30);
        this.btnDemoVersion.TabIndex = 1;
        this.btnDemoVersion.Text = "&Demo";
        this.btnDemoVersion.UseVisualStyleBackColor = true;
        this.btnDemoVersion.Click += new System.EventHandler(btnDemoVersion_Click);
        this.lblDemoInfo.AutoSize = true;
        this.lblDemoInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold);
        this.lblDemoInfo.Location = new System.Drawing.Point(212, 66);
        this.lblDemoInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblDemoInfo.Name = "lblDemoInfo";
        this.lblDemoInfo.Size = new System.Drawing.Size(106, 13);
        this.lblDemoInfo.TabIndex = 2;
        this.lblDemoInfo.TabStop = true;
        this.lblDemoInfo.Text = "Demo Information";
        this.lblDemoInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lblDemoInfo_LinkClicked);
        this.grpSignin.Controls.Add(this.txtLicenseCode);
        this.grpSignin.Controls.Add(this.cmdSignIn);
        this.grpSignin.Controls.Add(this.label10);
        this.grpSignin.Controls.Add(this.txtPassword);
        this.grpSignin.Controls.Add(this.label9);
        this.grpSignin.Controls.Add(this.label8);
        this.grpSignin.Controls.Add(this.txtUsername);
        this.grpSignin.Controls.Add(this.label7);
        this.grpSignin.Location = new System.Drawing.Point(6, 3);
        this.grpSignin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpSignin.Name = "grpSignin";
        this.grpSignin.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpSignin.Size = new System.Drawing.Size(541, 105);
        this.grpSignin.TabIndex = 32;
        this.grpSignin.TabStop = false;
        this.txtLicenseCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtLicenseCode.Location = new System.Drawing.Point(73, 72);
        this.txtLicenseCode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtLicenseCode.Name = "txtLicenseCode";
        this.txtLicenseCode.Size = new System.Drawing.Size(455, 23);
        this.txtLicenseCode.TabIndex = 23;
        this.cmdSignIn.Location = new System.Drawing.Point(348, 38);
        this.cmdSignIn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.cmdSignIn.Name = "cmdSignIn";
        this.cmdSignIn.Size = new System.Drawing.Size(66, 30);
        this.cmdSignIn.TabIndex = 15;
        this.cmdSignIn.Text = "&Sign In";
        this.cmdSignIn.UseVisualStyleBackColor = true;
        this.cmdSignIn.Click += new System.EventHandler(cmdSignIn_Click);
        this.label10.AutoSize = true;
        this.label10.Location = new System.Drawing.Point(7, 76);
        this.label10.Name = "label10";
        this.label10.Size = new System.Drawing.Size(49, 15);
        this.label10.TabIndex = 14;
        this.label10.Text = "License:";
        this.txtPassword.Location = new System.Drawing.Point(256, 42);
        this.txtPassword.Name = "txtPassword";
        this.txtPassword.Size = new System.Drawing.Size(85, 23);
        this.txtPassword.TabIndex = 13;
        this.txtPassword.UseSystemPasswordChar = true;
        this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(txtPassword_KeyDown);
        this.label9.AutoSize = true;
        this.label9.Location = new System.Drawing.Point(190, 46);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(60, 15);
        this.label9.TabIndex = 12;
        this.label9.Text = "Password:";
        this.label8.AutoSize = true;
        this.label8.Location = new System.Drawing.Point(7, 46);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(63, 15);
        this.label8.TabIndex = 11;
        this.label8.Text = "Username:";
        this.txtUsername.Location = new System.Drawing.Point(73, 42);
        this.txtUsername.Name = "txtUsername";
        this.txtUsername.Size = new System.Drawing.Size(116, 23);
        this.txtUsername.TabIndex = 10;
        this.label7.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.label7.Location = new System.Drawing.Point(18, 14);
        this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(510, 15);
        this.label7.TabIndex = 9;
        this.label7.Text = "Enter your username and password, then click 'Sign In' to get the key";
        this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.rdSignIn.AutoSize = true;
        this.rdSignIn.Location = new System.Drawing.Point(455, 216);
        this.rdSignIn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rdSignIn.Name = "rdSignIn";
        this.rdSignIn.Size = new System.Drawing.Size(112, 19);
        this.rdSignIn.TabIndex = 13;
        this.rdSignIn.Text = "License Account";
        this.rdSignIn.UseVisualStyleBackColor = true;
        this.rdSignIn.CheckedChanged += new System.EventHandler(rdSignIn_CheckedChanged);
        this.lblAgreement.AutoSize = true;
        this.lblAgreement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
        this.lblAgreement.Location = new System.Drawing.Point(202, 155);
        this.lblAgreement.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblAgreement.Name = "lblAgreement";
        this.lblAgreement.Size = new System.Drawing.Size(146, 13);
        this.lblAgreement.TabIndex = 23;
        this.lblAgreement.TabStop = true;
        this.lblAgreement.Text = "Terms and Conditions for Use";
        this.lblAgreement.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lblAgreement_LinkClicked);
        this.panel1.Controls.Add(this.statusStrip1);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel1.Location = new System.Drawing.Point(169, 477);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(575, 20);
        this.panel1.TabIndex = 31;
        this.panel2.Controls.Add(this.btnQuit);
        this.panel2.Controls.Add(this.btnBuy);
        this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel2.Location = new System.Drawing.Point(169, 430);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(575, 47);
        this.panel2.TabIndex = 31;
        this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
        this.tabControl1.Controls.Add(this.tabDemoOrFull);
        this.tabControl1.Controls.Add(this.tabLicenseCode);
        this.tabControl1.Controls.Add(this.tabAccount);
        this.tabControl1.Controls.Add(this.tabLicenseFile);
        this.tabControl1.ItemSize = new System.Drawing.Size(100, 20);
        this.tabControl1.Location = new System.Drawing.Point(179, 235);
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.Size = new System.Drawing.Size(560, 146);
        this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
        this.tabControl1.TabIndex = 32;
        this.tabDemoOrFull.Controls.Add(this.groupDemo);
        this.tabDemoOrFull.Location = new System.Drawing.Point(4, 24);
        this.tabDemoOrFull.Name = "tabDemoOrFull";
        this.tabDemoOrFull.Padding = new System.Windows.Forms.Padding(3);
        this.tabDemoOrFull.Size = new System.Drawing.Size(552, 118);
        this.tabDemoOrFull.TabIndex = 0;
        this.tabDemoOrFull.Text = "DemoOrFull";
        this.tabDemoOrFull.UseVisualStyleBackColor = true;
        this.groupDemo.Controls.Add(this.btnDemoVersion);
        this.groupDemo.Controls.Add(this.lblDemoInfo);
        this.groupDemo.Location = new System.Drawing.Point(6, 3);
        this.groupDemo.Name = "groupDemo";
        this.groupDemo.Size = new System.Drawing.Size(541, 105);
        this.groupDemo.TabIndex = 3;
        this.groupDemo.TabStop = false;
        this.tabLicenseCode.Controls.Add(this.grpLicenseCode);
        this.tabLicenseCode.Location = new System.Drawing.Point(4, 24);
        this.tabLicenseCode.Name = "tabLicenseCode";
        this.tabLicenseCode.Padding = new System.Windows.Forms.Padding(3);
        this.tabLicenseCode.Size = new System.Drawing.Size(552, 118);
        this.tabLicenseCode.TabIndex = 3;
        this.tabLicenseCode.Text = "LicenseCode";
        this.tabLicenseCode.UseVisualStyleBackColor = true;
        this.tabAccount.Controls.Add(this.grpSignin);
        this.tabAccount.Location = new System.Drawing.Point(4, 24);
        this.tabAccount.Name = "tabAccount";
        this.tabAccount.Padding = new System.Windows.Forms.Padding(3);
        this.tabAccount.Size = new System.Drawing.Size(552, 118);
        this.tabAccount.TabIndex = 1;
        this.tabAccount.Text = "Account";
        this.tabAccount.UseVisualStyleBackColor = true;
        this.tabLicenseFile.Controls.Add(this.grpOffline);
        this.tabLicenseFile.Location = new System.Drawing.Point(4, 24);
        this.tabLicenseFile.Name = "tabLicenseFile";
        this.tabLicenseFile.Padding = new System.Windows.Forms.Padding(3);
        this.tabLicenseFile.Size = new System.Drawing.Size(552, 118);
        this.tabLicenseFile.TabIndex = 2;
        this.tabLicenseFile.Text = "LicenseFile";
        this.tabLicenseFile.UseVisualStyleBackColor = true;
        this.rdDemoMode.AutoSize = true;
        this.rdDemoMode.Location = new System.Drawing.Point(207, 216);
        this.rdDemoMode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rdDemoMode.Name = "rdDemoMode";
        this.rdDemoMode.Size = new System.Drawing.Size(91, 19);
        this.rdDemoMode.TabIndex = 33;
        this.rdDemoMode.Text = "Demo Mode";
        this.rdDemoMode.UseVisualStyleBackColor = true;
        this.rdDemoMode.CheckedChanged += new System.EventHandler(rdDemoMode_CheckedChanged);
        this.lblDownloads.AutoSize = true;
        this.lblDownloads.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
        this.lblDownloads.Location = new System.Drawing.Point(575, 155);
        this.lblDownloads.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblDownloads.Name = "lblDownloads";
        this.lblDownloads.Size = new System.Drawing.Size(103, 13);
        this.lblDownloads.TabIndex = 34;
        this.lblDownloads.TabStop = true;
        this.lblDownloads.Text = "EEMS release notes";
        this.lblDownloads.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lblDownloads_LinkClicked);
        this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(744, 497);
        base.Controls.Add(this.lblDownloads);
        base.Controls.Add(this.rdDemoMode);
        base.Controls.Add(this.rdSignIn);
        base.Controls.Add(this.tabControl1);
        base.Controls.Add(this.rdLicenseCode);
        base.Controls.Add(this.rdOffline);
        base.Controls.Add(this.btnActivate);
        base.Controls.Add(this.panel2);
        base.Controls.Add(this.panel1);
        base.Controls.Add(this.lblAgreement);
        base.Controls.Add(this.btnCopy);
        base.Controls.Add(this.txtHostID);
        base.Controls.Add(this.lblHostID);
        base.Controls.Add(this.lblDes);
        base.Controls.Add(this.pictureBox2);
        base.Controls.Add(this.pictureBox1);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        base.KeyPreview = true;
        base.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        base.MaximizeBox = false;
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "EEMS Activation Wizard";
        base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmValidation_FormClosing);
        base.Load += new System.EventHandler(frmAct_Validation_Load);
        this.grpLicenseCode.ResumeLayout(false);
        this.grpLicenseCode.PerformLayout();
        this.grpOffline.ResumeLayout(false);
        this.grpOffline.PerformLayout();
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox2).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
        this.grpSignin.ResumeLayout(false);
        this.grpSignin.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.panel2.ResumeLayout(false);
        this.tabControl1.ResumeLayout(false);
        this.tabDemoOrFull.ResumeLayout(false);
        this.groupDemo.ResumeLayout(false);
        this.groupDemo.PerformLayout();
        this.tabLicenseCode.ResumeLayout(false);
        this.tabAccount.ResumeLayout(false);
        this.tabLicenseFile.ResumeLayout(false);
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
