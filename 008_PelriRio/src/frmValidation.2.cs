/*
 * Shows the startup dialog where the user either signs in for demo mode or activates a full
 * license. There are three activation routes: a license code checked online through m_act, a
 * dongle with a .lic file and its matching _info.xml, or, after Alt+L, a code verified against the
 * hardware ID by ValidLicensePMCCode. The activation routes record their outcome in the shared
 * static LicInfo record (IDs, dates, flags) before closing the form. ShowFullVersionControls and
 * ShowControls decide which frames and groups are visible, and the checked radio button or the
 * pmcLicense flag picks the route btnActivate_Click runs. Closing the form while
 * LicInfo.IsActivated is false makes FormClosing call Application.Exit.
 */
using System;
using System.Windows.Forms;
using EVRALIXLicensing_3_14;
using EVRALIXLicense;
using Sentry;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.IO;
using System.Drawing;

namespace PelriRio
{
	/// <summary>
	/// Activation window; the two large frames, frameActivationMain and frameActivationFULL, sit at
	/// the same location, so ShowFullVersionControls keeps exactly one of them visible.
	/// </summary>
	public class frmValidation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label lblDes;
		private System.Windows.Forms.RadioButton rdLicenseCode;
		private System.Windows.Forms.RadioButton rdDongle;
		private System.Windows.Forms.Label lblHostID;
		private System.Windows.Forms.TextBox txtHostID;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.GroupBox grpLicenseCode;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox grpDongle;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtLicenseFile;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btnActivate;
		private System.Windows.Forms.Button btnQuit;
		private System.Windows.Forms.Button btnBuy;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel tsslStatusLabel;
		private System.Windows.Forms.ToolStripStatusLabel tsslStatus;

        /// <summary>
        /// Activation helper passed in by the caller; every host-ID lookup, server call, log line
        /// and license write in this form goes through it.
        /// </summary>
        private Act_License m_act;
        
		/// <summary>
		/// Scratch text for the most recent warning, reused by each step that logs a message and
		/// then shows it.
		/// </summary>
		private string m_msg;
        /// <summary>
        /// Re-entry guard for ShowControls, so a nested call made while one is still running
        /// returns without touching the controls.
        /// </summary>
        private bool isChecking = false;
        /// <summary>
        /// Flipped by Alt+L; while true, the Activate button runs RegPMC instead of the
        /// license-code or dongle route.
        /// </summary>
        private bool pmcLicense;
        /// <summary>
        /// Shared by all three routes: each sets its own Maximum (10 for code and PMC, 6 for
        /// dongle), adds 1 per step, jumps to Maximum on success and is hidden again on failure.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar tsProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel tsDesc;
        private System.Windows.Forms.ToolStripStatusLabel tsReleaseNo;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox frameActivationMain;
        private System.Windows.Forms.LinkLabel lblDemoInfo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFullVersion;
        private System.Windows.Forms.Button btnDemoVersion;
        private System.Windows.Forms.GroupBox frameActivationFULL;
        private System.Windows.Forms.LinkLabel lblAgreement;
        private System.Windows.Forms.CheckBox chkUserActivity;
        private System.Windows.Forms.Button btnSelectVersion;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.LinkLabel lblEFDC;
        private System.Windows.Forms.LinkLabel lblEE;
        private System.Windows.Forms.TextBox licTextBoxPMC;
        private System.Windows.Forms.Label lblPMC;
        /// <summary>
        /// Input control for the license code; RegOnline reads it through GetLicenseText, which
        /// also reports whether the text is usable.
        /// </summary>
        private LicControl licControl1;
        private Panel panel1;
        private Panel panel2;

		/// <summary>
		/// ActiveType picks the preselected route. 0 keeps the designer default (license code
		/// already checked, so no event fires). 1 checks rdDongle, which raises CheckedChanged and
		/// runs ShowControls(2) during construction, before Load runs. Any other value leaves the
		/// default.
		/// </summary>
		public frmValidation(Act_License act, int ActiveType = 0)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            m_act =act;
            if (ActiveType == 0)
                rdLicenseCode.Checked = true;
            else if (ActiveType == 1)
                rdDongle.Checked = true;
		}

        /// <summary>
        /// Radio buttons raise CheckedChanged both when checked and when unchecked. Passing 1 means
        /// only the call made while rdLicenseCode is the checked one fills in the license-code
        /// group.
        /// </summary>
        private void rdLicenseCode_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowControls(1); 
        }

        /// <summary>
        /// Passing 2 means only the call made while rdDongle is checked sets up the dongle group; a
        /// call for the other button just hides both groups.
        /// </summary>
        private void rdDongle_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowControls(2); 
        }

		/// <summary>
		/// Starts on the Demo/Full choice frame with usage reporting ticked. It then fills the
		/// status bar and runs ShowControls(0) to prepare whichever route is already checked.
		/// </summary>
		private void frmAct_Validation_Load(object sender, System.EventArgs e)
		{            
            ShowFullVersionControls(false);
			// Shows the current host ID straight away; ShowControls may overwrite it after a fresh
			// GetHostId or GetDongleId.
			txtHostID.Text = m_act.GetHostIDName(LicInfo.LicenseHost);
            chkUserActivity.Visible = true; 
            chkUserActivity.Checked = true;

            tsReleaseNo.Text = m_act.ProdRelease;
            ShowControls(0);
            // Resizes the status strip's panel to suit the form's font height; panel1 holds
            // statusStrip1 and is docked at the bottom.
            CommonLib.SetStatusBarSize(panel1, statusStrip1, FontHeight);
		}

        /// <summary>
        /// iCheck 0 means "set up whichever route is checked", 1 limits the work to the
        /// license-code route and 2 to the dongle route. Both groups are hidden and Activate is
        /// disabled first. Activate is re-enabled only when the ID lookup for the checked route
        /// succeeds. Example: iCheck 1 while rdDongle is checked leaves both groups hidden and
        /// Activate disabled.
        /// </summary>
        private void ShowControls(int iCheck)
        {
            if (isChecking)
                return;
            isChecking = true;
            grpLicenseCode.Visible = false;
            grpDongle.Visible = false;
            btnActivate.Enabled = false;
            if (rdLicenseCode.Checked)
            {
                if (iCheck == 0 || iCheck == 1)
                {
                    grpLicenseCode.Visible = true;
                    lblDes.Text = "EEMS needs to be activated before it can be used. To activate now please enter your License Code into the boxes below then click ''Activate'', if the License Code is found to be valid you will be asked to confirm you wish to activate. Once confirmed you will be able to use this software. Activation can only take place once per License Seat (unless you deactivate and then reactivate).";
                    lblHostID.Text = "Hardware ID:";
                    // Must be set before GetHostIDName so the displayed ID comes from the computer
                    // rather than a dongle.
                    LicInfo.IsDongle = false;

                    // If the hardware ID cannot be read, a warning is shown, Activate stays
                    // disabled and the old ID text stays in the box.
                    if (m_act.GetHostId() == true)
                    {
                        txtHostID.Text = m_act.GetHostIDName(LicInfo.LicenseHost);
                        btnActivate.Enabled = true;
                    }
                    else
                    {
                        DialogService.Show("Could not get Hardware ID", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                    }
                }
            }
            else if (rdDongle.Checked)
            {
                if (iCheck == 0 || iCheck == 2)
                {
                    grpDongle.Visible = true;
                    lblDes.Text = "EEMS needs to be activated before it can be used. To activate now please plug your dongle into the computer and follow the instructions below. Once confirmed you will be able to use this software. Activation can only take place once per License Seat (unless you deactivate and then reactivate).";
                    // The dongle route needs its own ID source, so IsDongle is set before the
                    // dongle lookup and before the host name is re-read.
                    LicInfo.IsDongle = true;
                    if (m_act.GetDongleId() == true)
                    {
                        txtHostID.Text = m_act.GetHostIDName(LicInfo.LicenseHost);
                        btnActivate.Enabled = true;
                    }
                    else
                    {
                        m_msg = "Could not get Dongle ID. Please install Dongle driver and plug in the dongle into any USB port.";
                        DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                    }
                }
            }
            // Cleared only at the end, so a CheckedChanged raised while a warning dialog is open
            // cannot interleave a second setup.
            isChecking = false;
        }

		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			// Copies the displayed hardware or dongle ID so the user can send it off to get a
			// license code.
			CommonLib.ClipboardSetText(txtHostID.Text);			
		}

		/// <summary>
		/// Only fills txtLicenseFile; RegDongle checks later that the file exists. Any exception
		/// from the dialog is shown to the user instead of being thrown.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// FileName is cleared each time, so the dialog does not open with the designer's
			// placeholder name or a previous choice.
			try
			{
                openFileDialog1.Title ="Select license key file";
                openFileDialog1.Filter = "Lic Files (*.lic)|*.lic|All Files (*.*)|*.*";
                openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder(""); 
                openFileDialog1.FileName = "";
				DialogResult drReturn = openFileDialog1.ShowDialog(this);
				if(drReturn == DialogResult.OK)
				{
					txtLicenseFile.Text = openFileDialog1.FileName;
				}
			}
			catch(Exception ex)
			{
                 DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Asks the whole application to shut down; the form's own FormClosing handler also calls
		/// Application.Exit while nothing is activated.
		/// </summary>
		private void btnQuit_Click(object sender, System.EventArgs e)
		{			
            Application.Exit();
			this.Close();	
		}

		/// <summary>
		/// The PMC route is checked first and returns early, so the usage-report choice is copied
		/// into LicInfo only for the license-code and dongle routes.
		/// </summary>
		private void btnActivate_Click(object sender, System.EventArgs e)
		{                  
            if (pmcLicense)
            {
                RegPMC();
                return;
            }
            LicInfo.IsReportUsage = chkUserActivity.Checked;
			if (rdLicenseCode.Checked)
			{
				RegOnline();
			}
			else if (rdDongle.Checked)
			{
				RegDongle();
			}
		}

        /// <summary>
        /// Offline route: ValidLicensePMCCode checks the typed code against the displayed hardware
        /// ID and returns a validity flag plus start and expiry dates. An invalid code returns
        /// silently with no message. A valid one is stored as an activated rental-feature license,
        /// not on a dongle, then written and the form closed.
        /// </summary>
        private void RegPMC()
        {
            bool LicFlag = false;
            DateTime StartDate = DateTime.MinValue;
            DateTime ExpDate = DateTime.MinValue;
            (LicFlag, StartDate, ExpDate) = EVRALIXLicense.EVRALIXLicense.ValidLicensePMCCode(licTextBoxPMC.Text, txtHostID.Text);
            if (LicFlag == false)
                return; 
            m_act.WriteLog(" ****** Reg PMC license ******");
            m_act.WriteLogClientInfo();
            m_act.WriteLog(" 1. User entered LicenseCode: " + LicInfo.ActivationID);

            tsProgressBar.Visible = true;
            tsProgressBar.Minimum = 0;
            tsProgressBar.Value = 0;
            tsProgressBar.Maximum = 10;
            m_act.WriteLog(" 2. Comparing the client time with server time");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            // A client clock that disagrees with the server's time leads to Application.Exit.
            if (m_act.IsSystemDateValid(1) == false)
            {
                Application.Exit();
            }            
            m_act.WriteLog(" 3. Activating...");
            LicInfo.IsActivated = LicFlag;
            // ToOADate stores each date as an OLE Automation double: whole days from the OLE base
            // date, with the time of day as the fraction.
            LicInfo.StartDate = StartDate.ToOADate();
            LicInfo.ExpirationDate = ExpDate.ToOADate();
            LicInfo.FeatFNO = FNO.EEMS_FeatRENTAL;
            LicInfo.type = LicType.EEMS;            
            LicInfo.IsDongle = false;
            m_act.WriteLog(" 7.4 Write license configuration ...");
            m_act.WriteLicense();           
            m_act.WriteLog(" 7.5 EE Activated and Checked Out Successfully");
            tsProgressBar.Value = tsProgressBar.Maximum;
            tsDesc.Text = "Activate successfully ...";
            LicInfo.IsLoggedIn = true;
            Cursor.Current = Cursors.Default;
            this.Close();
        }

		/// <summary>
		/// Online route in ordered steps: read the code, reach the server, fetch product and
		/// feature, check the client clock, deal with an existing fulfillment for this host, check
		/// free seats, activate, check out the license file, check the version date, write the
		/// license. Any failing step hides the progress bar and returns, leaving the form open.
		/// </summary>
		private void RegOnline()
		{
            string licenseText;
            bool success;
            (licenseText, success) = licControl1.GetLicenseText();

            if (!success)
				return;
            // Every later server call in this method uses LicInfo.ActivationID, so the code must
            // be stored before step 2.
            LicInfo.ActivationID = licenseText;
            m_act.WriteLog(" ****** Reg Online ******");
            m_act.WriteLogClientInfo();
            m_act.WriteLog(" 1. User entered LicenseCode: " + LicInfo.ActivationID);
            tsProgressBar.Visible = true;
            tsProgressBar.Minimum = 0;
            tsProgressBar.Value = 0;
            tsProgressBar.Maximum = 10;
            m_act.WriteLog(" 2. Checking connection to the license server...");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            tsDesc.Text = "Check license connection ...";
            
            // Stops before any license request when the proxy or license server cannot be reached.
            if(!m_act.IsProxyServerAvailable())
            {
                m_msg = "Cannot connect to the licensing server. Please check your internet connection. Or wait 30 seconds and try again.";
                DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tsProgressBar.Visible = false;
                return;
            }
            m_act.WriteLog(" 3. Get Product and Feature from the server based on the license code");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            tsDesc.Text = "Get Product and Feature ...";

            // GetInfo failure codes map to messages: -3 or -7 mean the server is unavailable, -6
            // means an invalid code, -1, -2 or -5 show LicInfo.ErrMessage, and any other code uses
            // m_act.Msg. Example: ErrID -5 with ErrMessage "x" shows "Error: x".
            if (!m_act.GetInfo(LicInfo.ActivationID, ""))
            {
                if (LicInfo.ErrID == -3 || LicInfo.ErrID == -7)
                {
                    m_msg = "Sorry, our server is currently unavailable. Please try again soon.";
                }
                else if (LicInfo.ErrID == -6)
                {
                    m_msg = "The license code is invalid. Please re-check it!";
                }
                else if (LicInfo.ErrID == -1 || LicInfo.ErrID == -2 || LicInfo.ErrID == -5)
                {
                    m_msg = "Error: " + LicInfo.ErrMessage;
                }
                else
                {
                    m_msg = m_act.Msg;
                }
                m_act.WriteLog(m_msg);
                DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                tsProgressBar.Visible = false;
                return;
            }
            
            // Runs only after GetInfo succeeded, so the settings come from the product and feature
            // just fetched.
            m_act.UpdateLicenseSetting();

            m_act.WriteLog(" 4. Comparing the client time with server time");
            tsProgressBar.Value = tsProgressBar.Value + 1;                        
            if (m_act.IsSystemDateValid(1) == false)
            {
                Application.Exit(); 
            }
            m_act.WriteLog(" 5. Check if the fulfillment for this computer is exist on FNO");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            tsDesc.Text ="If the fulfilment for this computer is exist ...";

            // An earlier fulfillment for this host counts only when UniqueId, LicenseText and
            // FulfillmentID are all non-empty; otherwise the flow goes straight to the seat check.
            if (m_act.GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost))    
            {
                if(!string.IsNullOrEmpty(LicInfo.UniqueId) && !string.IsNullOrEmpty(LicInfo.LicenseText) && !string.IsNullOrEmpty(LicInfo.FulfillmentID))
                {             
                    if (m_act.IsFeatTrial() || m_act.IsFeatMultiTrial())
                    {
                        //Verify trial time
                        if (LicInfo.LicenseText.IndexOf("Feature has expired") != -1)
                        {
                            m_msg = "The license code has expired.";
                            m_act.WriteLog(m_msg);
                            DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            tsProgressBar.Visible = false;
                            return;
                        }
                        else
                        {
                            if (m_act.RecreateLicenseFile())
                            {	//Successfully activated
                                tsProgressBar.Value = tsProgressBar.Maximum;
                                tsDesc.Text = "Activate successfully ...";	
                                LicInfo.IsLoggedIn = true;
                                this.Close();
                                return;
                            }
                            else
                            {
                                m_msg = "Your license fulfillment (" + LicInfo.FulfillmentID + ") already activated!";
                                m_act.WriteLog(m_msg);
                                DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                                tsProgressBar.Visible = false;
                                return;
                            }
                            
                        }
                    }
                    else if (m_act.IsFeatRental() || m_act.IsFeatPerpetual())
                    {
                        //Deactivate                        
                        if (m_act.DeactivateProduct(false))
                        {
                            // Deactivating the old fulfillment frees its seat, so the count is
                            // raised by one before the seat check. Example: 0 remaining becomes 1,
                            // and the user gets the OK/Cancel prompt instead of the "no seats"
                            // warning.
                            LicInfo.RemainingCopies = LicInfo.RemainingCopies + 1; 
                        }
                        else
                        {
                            m_msg = "Your license fulfillment (" + LicInfo.FulfillmentID + ") already activated!";
                            m_act.WriteLog(m_msg);
                            DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                            tsProgressBar.Visible = false;
                            return;
                        }
                    }
                }            
            }
            
            m_act.WriteLog(" 6. Check the remaining seats available for new activations");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            tsDesc.Text ="Check the remaining seats ...";
            
            // Perpetual and rental licenses need at least one free seat and an explicit OK from
            // the user; Cancel stops before anything is activated.
            if (m_act.IsFeatPerpetual() || m_act.IsFeatRental()) //"Perpetual" or "Rental"
            {
                if (LicInfo.RemainingCopies > 0) 
                {
                    m_msg = string.Format("Your License has a total of [ {0} ] seats. Currently there are [ {1} ] seats available for activation.", LicInfo.TotalCopies, LicInfo.RemainingCopies);
                    m_msg = m_msg + "\nPlease click 'OK' to continue with activation or 'Cancel' to exit.";
                    if (DialogService.Show(m_msg, "Activation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        tsProgressBar.Visible = false;
                        return; 
                    }
                }
                else
                {
                    m_msg = string.Format("Your License has a total of [ {0} ] Seats.\nCurrently you don't have any Seats available for activation.", LicInfo.TotalCopies);
                    DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                    tsProgressBar.Visible = false;
                    return; 
                }
            }
            else if (m_act.IsFeatTrial())
            {
                if(LicInfo.RemainingCopies == 0) 
                {
                    m_msg = "The activation of the fulfillment is denied by the activation policy because fulfill count exceeded the available seat count.";
                    DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                    tsProgressBar.Visible = false;
                    return; 
                }
                else
                {
                    // A trial with seats left still stops here whenever IsAlreadyActived returns
                    // false, showing m_act.Msg as the activation details.
                    if (m_act.IsAlreadyActived() == false)
                    {
                        m_msg = "This computer has already activated with a trial license. The activation information is: \n" + m_act.Msg;
                        DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                        tsProgressBar.Visible = false;
                        return; 
                    }
                }
            }
            else if (m_act.IsFeatMultiTrial() || m_act.IsFeatRental())
            {
                if (LicInfo.RemainingCopies==0) 
                {
                    m_msg = "The activation of the fulfillment is denied by the activation policy because fulfill count exceeded the available seat count.";
                    DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                    tsProgressBar.Visible = false;
                    return; 
                }
            }
            m_act.WriteLog(" 7. Activating...");

            Cursor.Current = Cursors.WaitCursor;
            tsProgressBar.Value = tsProgressBar.Value + 1;            
            tsDesc.Text = "Activating ...";
            // ActivateProduct takes a seat on the server; any failure after this point must give
            // it back, as the checkout failure branch does.
            if (m_act.ActivateProduct())
            {
                //step 7
                m_act.WriteLog(" 7.1 Deactivate if could not checkout the license file");
                // If the license file cannot be checked out, the product is deactivated again and
                // IsActivated is cleared. Closing the form afterwards would then exit the
                // application.
                if(m_act.CheckoutLicensefile()==false)
                {
                    DialogService.Show("Could not check out the license file.\n" + m_act.Msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                    LicInfo.IsActivated = false;
                    m_act.DeactivateProduct(true);
                    tsProgressBar.Visible = false; 
                    return; 
                }

                //step 8;                
                m_act.WriteLog(" 7.2 Get fulfillment information"); 
                // Fulfillment details are fetched again after activation so the written license
                // holds the new fulfillment data.
                m_act.GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost);				
                LicInfo.IsActivated = true;
                //step 9;
                m_act.WriteLog(" 7.3 Check if the perpetual has expired ...");
                // When the version date check fails, the method returns with the form left open
                // and LicInfo.IsActivated already true.
                if (m_act.CheckVersionDate() == false)
                {
                    tsDesc.Text = "";
                    tsProgressBar.Visible = false; 
                    Cursor.Current = Cursors.Default;
                    return;    
                }
                //step 10;
                m_act.WriteLog(" 7.4 Write license configuration ...");
                m_act.WriteLicense();
                m_act.WriteLog(" 7.5 EE Activated and Checked Out Successfully");
                tsProgressBar.Value = tsProgressBar.Maximum;
                tsDesc.Text = "Activate successfully ...";
                LicInfo.IsLoggedIn = true;
                Cursor.Current = Cursors.Default;
                this.Close();
            }
            else
            {
                DialogService.Show(m_act.Msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tsProgressBar.Visible = false;
            }
            // Puts the cursor back after the failed-activation branch; the success branch resets
            // it before closing.
            Cursor.Current = Cursors.Default;
        }

		/// <summary>
		/// Dongle route: the chosen .lic file must have a sibling &lt;name&gt;_info.xml. The info
		/// file supplies the product data, old .lic files are deleted, the new file is copied into
		/// FNO.Lic_Path and then checked out. The form is closed at the end whatever the outcome,
		/// so a failed checkout ends with FormClosing exiting the application.
		/// </summary>
		private void RegDongle()
		{
            if (!File.Exists(txtLicenseFile.Text))
            {
                // The leading spaces indent the message; the log gets a trimmed copy.
                m_msg = "      Could not find the license file " + txtLicenseFile.Text;
                m_act.WriteLog(m_msg.Trim());
                DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                return;
            }
            m_act.WriteLog(" ****** RegDongle ******");
            m_act.WriteLogClientInfo();
            tsProgressBar.Visible = true;
            tsProgressBar.Minimum = 0;
            tsProgressBar.Value = 0;
            tsProgressBar.Maximum = 6;
            // The ID fields are cleared so nothing from an earlier code attempt carries into the
            // dongle activation.
            LicInfo.ActivationID = "";
            LicInfo.FulfillmentID = "";
            m_act.WriteLog(" 1. Get product information from lic info xml file");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            tsDesc.Text = "Get product information ...";

            FileInfo fLic = new FileInfo(txtLicenseFile.Text);
            // The fulfillment ID is the file name without its extension. Example: "ABC123.lic" is
            // 10 characters with the 4-character ".lic" extension, so Substring(0, 6) gives
            // "ABC123" and the info file becomes "ABC123_info.xml" in the same folder.
            LicInfo.FulfillmentID = fLic.Name.Substring(0, fLic.Name.Length - fLic.Extension.Length);
            string lic_info = Path.Combine(fLic.DirectoryName, LicInfo.FulfillmentID + "_info.xml");
            if (!File.Exists(lic_info))
            {
                m_msg = "      Could not find license information file " + lic_info;
                m_act.WriteLog(m_msg.Trim());
                DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                return;
            }
            // UpdateLicenseSetting relies on the product information that GetLicenseInfo loads
            // from the XML, so the two calls keep this order.
            m_act.GetLicenseInfo(lic_info);
            m_act.UpdateLicenseSetting();

            m_act.WriteLog(" 2. Delete old .lic files");

            tsProgressBar.Value = tsProgressBar.Value + 1;
            tsDesc.Text = "Delete old .lic files ...";
            // Old license files are deleted before the copy, so the new file cannot be removed by
            // this step.
            m_act.DeleteLicFiles();
            
            m_act.WriteLog(" 3. Copy the license file to EVRALIX folder.");
            tsProgressBar.Value = tsProgressBar.Value + 1;                        
            tsDesc.Text = "Copy the license file to EVRALIX folder ...";
            LicInfo.LicenseFile = Path.Combine(FNO.Lic_Path, LicInfo.FulfillmentID + fLic.Extension);
            // Overwrites any file of the same name; the existence check afterwards confirms the
            // copy is in place before checkout.
            File.Copy(txtLicenseFile.Text, LicInfo.LicenseFile, true);
            if (!File.Exists(LicInfo.LicenseFile))
            {
                m_msg = "      Could extract the license file " + LicInfo.LicenseFile;
                m_act.WriteLog(m_msg.Trim());
                DialogService.Show(m_msg, "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                return;
            }
            m_act.WriteLog(" 4. Checkout license file.");

            tsProgressBar.Value = tsProgressBar.Value + 1;                        
            tsDesc.Text = "Checkout license file ...";
            Cursor.Current = Cursors.WaitCursor;
            // Cleared before checkout so the IsActivated check after the checkout block reports
            // exactly whether this checkout succeeded.
            LicInfo.IsActivated = false;	
            if (m_act.CheckoutLicensefile())
            {   
                //STEP 5:"CheckVersionDate ...";
                
                m_act.WriteLog("     Check if perpetual expired ...");
                if (m_act.CheckVersionDate() == false)
                {
                    Application.Exit();
                } 
                //STEP 6:  "Write configuration ...";
                m_act.WriteLog("     Write configuration ...");
                LicInfo.IsLoggedIn = true;
                LicInfo.IsActivated = true;
                m_act.WriteLicense();
                m_act.WriteLog("     Activate and checkout successfully ...");                
                tsProgressBar.Value = tsProgressBar.Maximum;
                tsDesc.Text = "Successful ...";
                Cursor.Current = Cursors.Default;
            }
            if (!LicInfo.IsActivated)
            {
                m_msg = "      Failed to active with this license file.";                
                m_act.WriteLog(m_msg);
                DialogService.Show(m_msg.Trim(), "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);  
                tsProgressBar.Visible = false;
            }
            this.Close();                        
		}

        /// <summary>
        /// Any close while LicInfo.IsActivated is false shuts the whole application down. This
        /// covers the title-bar close, Quit and a failed dongle attempt.
        /// </summary>
        private void frmValidation_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if(LicInfo.IsActivated == false)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// async void click handler. The button stays disabled while SignIn is awaited so a second
        /// click cannot start another sign-in, and finally re-enables it on every path. The form
        /// closes only when SignIn reports success.
        /// </summary>
        private async void btnDemoVersion_Click(object sender, EventArgs e)
        {
            btnDemoVersion.Enabled = false; 
            try
            {
                var s = AuthSession.GetAuthSession();
                if (await s.SignIn(m_act))
                {
                    Close();
                }

            }
            catch (Exception ex)
            {
                // The exception goes to Sentry before the message, so the report is sent even if
                // the user then closes the application.
                SentrySdk.CaptureException(ex);
                DialogService.Show(
                 "Demo mode encountered an error. " + ex.Message + "\nPlease close the application and try again.!",
                 "EEMS",
                 MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                btnDemoVersion.Enabled = true;
            }
        }

        private void btnFullVersion_Click(object sender, EventArgs e)
        {
            ShowFullVersionControls(true);
        }

        /// <summary>
        /// flag true shows the full-activation frame and the Select Version button; false returns
        /// to the Demo/Full choice. pmc true hides both route radio buttons and shows the PMC label
        /// and text box. The text box sits inside grpLicenseCode, so it is visible only while that
        /// group is.
        /// </summary>
        private void ShowFullVersionControls(bool flag, bool pmc = false)
        {
            try
            {
                frameActivationMain.Visible = !flag;
                frameActivationFULL.Visible = flag;
                btnSelectVersion.Visible = flag;
                // With the default pmc = false, every call from the Full and Select Version
                // buttons brings the radio buttons back and hides the PMC input.
                rdLicenseCode.Visible = !pmc;
                rdDongle.Visible = !pmc;
                lblPMC.Visible = pmc;
                licTextBoxPMC.Visible = pmc;
            }
            catch (Exception ex)
            {
                // Exceptions while toggling visibility are reported to Sentry only, and the dialog
                // stays as it is.
                SentrySdk.CaptureException(ex);
            }
        }

        private void btnSelectVersion_Click(object sender, EventArgs e)
        {
            ShowFullVersionControls(false);
        }

        private void lblAgreement_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shows the terms dialog modally, centred on this form, and blocks until it is closed.
            var frmAgreement = new frmEULA_Agreement();          
            EVRALIX.Common.Utilities.SetControlCenter(this, frmAgreement);
            frmAgreement.ShowDialog(this); 
        }

        private void lblDemoInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Fixed description of demo-mode limits, shown as an information box; nothing else
            // reads it.
            string msg = "- This demonstration version is a limited capability version of EEMS. " +
                "\n- Using EE you may load and run models provided by EVRALIX from our website but you are not entitled to add new features to them. " +
                "For your own models, you are limited to less than 300 horizontal cells and use of the dye, " +
                "salinity, and particle tracking (10 drifters) modules. You can run your model with EFDC+. " +
                "If you load a model larger than 300 cells you may view your model without editing. However, " +
                "you cannot save edits, run the model or view output." +
                "\n- Using Grid+ you may load and edit any grids. However, saving and exporting is disabled.\n" +
                "- Some of the features that you use in EEMS will be recorded for analytical purposes in order to improve the tool.";
            DialogService.Show(msg, "Demo Mode Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void lblEE_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The link is marked visited before the browser opens, so it stays marked even if
                // opening fails and the generic error box appears.
                lblEE.LinkVisited = true;
                NetHelpers.Open("https://www.vendor.example/ee-modeling-system/efdc_explorer/whats-new");
            }
            catch (Exception)
            {
                DialogService.Show("Unable to open link that was clicked.");
            }
        }

        private void lblEFDC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                lblEFDC.LinkVisited = true;
                NetHelpers.Open("https://www.vendor.example/ee-modeling-system/efdc-plus/whats-new");
            }
            catch (Exception)
            {
                DialogService.Show("Unable to open link that was clicked.");
            }           
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            string msg;
            string title ;
            // The product name and version are joined with no separator; the result is used both
            // in the message and as the box title.
            title = m_act.ProdName + m_act.ProdVersion;
            msg = "Visit our website to become a registered user and log in to buy " + title + ", please click Yes if you wish to go to the page.";
            if (DialogService.Show(msg, title, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                NetHelpers.Open(m_act.buyUrl);

            }
        }

        /// <summary>
        /// KeyPreview is set on the form, so Alt+L reaches this handler whichever control has
        /// focus. Each press flips pmcLicense. The first press shows the PMC input in the
        /// full-activation frame; the second restores the radio buttons but leaves the full frame
        /// showing.
        /// </summary>
        private void frmValidation_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Alt && e.KeyCode == Keys.L)
            {
                pmcLicense = !pmcLicense;
                ShowFullVersionControls(true, pmcLicense);
            }
        }
        /// <summary>
        /// Releases the components container that owns imageList1 when disposing from code;
        /// base.Dispose then releases the form and its child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmValidation));
            lblDes = new Label();
            rdLicenseCode = new RadioButton();
            rdDongle = new RadioButton();
            lblHostID = new Label();
            txtHostID = new TextBox();
            btnCopy = new Button();
            grpLicenseCode = new GroupBox();
            licControl1 = new LicControl();
            licTextBoxPMC = new TextBox();
            label3 = new Label();
            grpDongle = new GroupBox();
            btnBrowse = new Button();
            label5 = new Label();
            txtLicenseFile = new TextBox();
            label4 = new Label();
            openFileDialog1 = new OpenFileDialog();
            btnActivate = new Button();
            btnQuit = new Button();
            btnBuy = new Button();
            statusStrip1 = new StatusStrip();
            tsslStatusLabel = new ToolStripStatusLabel();
            tsslStatus = new ToolStripStatusLabel();
            tsProgressBar = new ToolStripProgressBar();
            tsDesc = new ToolStripStatusLabel();
            tsReleaseNo = new ToolStripStatusLabel();
            pictureBox2 = new PictureBox();
            pictureBox1 = new PictureBox();
            frameActivationMain = new GroupBox();
            groupBox2 = new GroupBox();
            btnFullVersion = new Button();
            label6 = new Label();
            groupBox1 = new GroupBox();
            btnDemoVersion = new Button();
            label2 = new Label();
            lblDemoInfo = new LinkLabel();
            label1 = new Label();
            frameActivationFULL = new GroupBox();
            lblPMC = new Label();
            chkUserActivity = new CheckBox();
            lblAgreement = new LinkLabel();
            btnSelectVersion = new Button();
            imageList1 = new ImageList(components);
            lblEFDC = new LinkLabel();
            lblEE = new LinkLabel();
            panel1 = new Panel();
            panel2 = new Panel();
            grpLicenseCode.SuspendLayout();
            grpDongle.SuspendLayout();
            statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            frameActivationMain.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            frameActivationFULL.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // lblDes
            // 
            lblDes.Location = new Point(199, 79);
            lblDes.Margin = new Padding(4, 0, 4, 0);
            lblDes.Name = "lblDes";
            lblDes.Size = new Size(533, 91);
            lblDes.TabIndex = 4;
            lblDes.Text = resources.GetString("lblDes.Text");
            // 
            // rdLicenseCode
            // 
            rdLicenseCode.AutoSize = true;
            rdLicenseCode.Checked = true;
            rdLicenseCode.Location = new Point(27, 28);
            rdLicenseCode.Margin = new Padding(4, 3, 4, 3);
            rdLicenseCode.Name = "rdLicenseCode";
            rdLicenseCode.Size = new Size(167, 19);
            rdLicenseCode.TabIndex = 0;
            rdLicenseCode.TabStop = true;
            rdLicenseCode.Text = "Activate with License Code";
            rdLicenseCode.UseVisualStyleBackColor = true;
            rdLicenseCode.CheckedChanged += rdLicenseCode_CheckedChanged;
            // 
            // rdDongle
            // 
            rdDongle.AutoSize = true;
            rdDongle.Location = new Point(323, 28);
            rdDongle.Margin = new Padding(4, 3, 4, 3);
            rdDongle.Name = "rdDongle";
            rdDongle.Size = new Size(144, 19);
            rdDongle.TabIndex = 2;
            rdDongle.Text = "Activate with a Dongle";
            rdDongle.UseVisualStyleBackColor = true;
            rdDongle.CheckedChanged += rdDongle_CheckedChanged;
            // 
            // lblHostID
            // 
            lblHostID.Location = new Point(205, 207);
            lblHostID.Margin = new Padding(4, 0, 4, 0);
            lblHostID.Name = "lblHostID";
            lblHostID.Size = new Size(114, 18);
            lblHostID.TabIndex = 1;
            lblHostID.Text = "Hardware ID:";
            lblHostID.TextAlign = ContentAlignment.TopRight;
            // 
            // txtHostID
            // 
            txtHostID.BackColor = SystemColors.MenuText;
            txtHostID.BorderStyle = BorderStyle.FixedSingle;
            txtHostID.ForeColor = Color.Lime;
            txtHostID.Location = new Point(327, 205);
            txtHostID.Margin = new Padding(4, 3, 4, 3);
            txtHostID.Name = "txtHostID";
            txtHostID.ReadOnly = true;
            txtHostID.Size = new Size(177, 23);
            txtHostID.TabIndex = 2;
            // 
            // btnCopy
            // 
            btnCopy.Location = new Point(511, 201);
            btnCopy.Margin = new Padding(4, 3, 4, 3);
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new Size(99, 30);
            btnCopy.TabIndex = 3;
            btnCopy.Text = "Copy";
            btnCopy.UseVisualStyleBackColor = true;
            btnCopy.Click += btnCopy_Click;
            // 
            // grpLicenseCode
            // 
            grpLicenseCode.Controls.Add(licControl1);
            grpLicenseCode.Controls.Add(licTextBoxPMC);
            grpLicenseCode.Controls.Add(label3);
            grpLicenseCode.Location = new Point(7, 54);
            grpLicenseCode.Margin = new Padding(4, 3, 4, 3);
            grpLicenseCode.Name = "grpLicenseCode";
            grpLicenseCode.Padding = new Padding(4, 3, 4, 3);
            grpLicenseCode.Size = new Size(520, 90);
            grpLicenseCode.TabIndex = 12;
            grpLicenseCode.TabStop = false;
            // 
            // licControl1
            // 
            licControl1.Location = new Point(87, 44);
            licControl1.Margin = new Padding(0);
            licControl1.Name = "licControl1";
            licControl1.Size = new Size(343, 39);
            licControl1.TabIndex = 23;
            // 
            // licTextBoxPMC
            // 
            licTextBoxPMC.BorderStyle = BorderStyle.FixedSingle;
            licTextBoxPMC.Location = new Point(7, 54);
            licTextBoxPMC.Margin = new Padding(4, 3, 4, 3);
            licTextBoxPMC.Name = "licTextBoxPMC";
            licTextBoxPMC.Size = new Size(481, 23);
            licTextBoxPMC.TabIndex = 22;
            licTextBoxPMC.Visible = false;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.None;
            label3.Location = new Point(4, 23);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(510, 15);
            label3.TabIndex = 9;
            label3.Text = "Enter the License Code you received, then click \"Activate\" button.";
            label3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // grpDongle
            // 
            grpDongle.Controls.Add(btnBrowse);
            grpDongle.Controls.Add(label5);
            grpDongle.Controls.Add(txtLicenseFile);
            grpDongle.Controls.Add(label4);
            grpDongle.Location = new Point(7, 54);
            grpDongle.Margin = new Padding(4, 3, 4, 3);
            grpDongle.Name = "grpDongle";
            grpDongle.Padding = new Padding(4, 3, 4, 3);
            grpDongle.Size = new Size(520, 90);
            grpDongle.TabIndex = 3;
            grpDongle.TabStop = false;
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new Point(416, 44);
            btnBrowse.Margin = new Padding(4, 3, 4, 3);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(89, 30);
            btnBrowse.TabIndex = 4;
            btnBrowse.Text = "Browse...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // label5
            // 
            label5.Location = new Point(4, 47);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new Size(119, 23);
            label5.TabIndex = 2;
            label5.Text = "License File:";
            label5.TextAlign = ContentAlignment.TopRight;
            // 
            // txtLicenseFile
            // 
            txtLicenseFile.BackColor = Color.White;
            txtLicenseFile.BorderStyle = BorderStyle.FixedSingle;
            txtLicenseFile.Location = new Point(125, 47);
            txtLicenseFile.Margin = new Padding(4, 3, 4, 3);
            txtLicenseFile.Name = "txtLicenseFile";
            txtLicenseFile.Size = new Size(284, 23);
            txtLicenseFile.TabIndex = 3;
            // 
            // label4
            // 
            label4.Location = new Point(4, 18);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(516, 15);
            label4.TabIndex = 1;
            label4.Text = "Plug the dongle into any USB port, browse to the license file then click \"Activate\" button.";
            label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnActivate
            // 
            btnActivate.Location = new Point(370, 151);
            btnActivate.Margin = new Padding(4, 3, 4, 3);
            btnActivate.Name = "btnActivate";
            btnActivate.Size = new Size(150, 30);
            btnActivate.TabIndex = 10;
            btnActivate.Text = "&Activate";
            btnActivate.UseVisualStyleBackColor = true;
            btnActivate.Click += btnActivate_Click;
            // 
            // btnQuit
            // 
            btnQuit.Location = new Point(395, 7);
            btnQuit.Margin = new Padding(4, 3, 4, 3);
            btnQuit.Name = "btnQuit";
            btnQuit.Size = new Size(150, 30);
            btnQuit.TabIndex = 11;
            btnQuit.Text = "&Quit and Exit";
            btnQuit.UseVisualStyleBackColor = true;
            btnQuit.Click += btnQuit_Click;
            // 
            // btnBuy
            // 
            btnBuy.Location = new Point(193, 7);
            btnBuy.Margin = new Padding(4, 3, 4, 3);
            btnBuy.Name = "btnBuy";
            btnBuy.Size = new Size(99, 30);
            btnBuy.TabIndex = 10;
            btnBuy.Text = "&Buy Now";
            btnBuy.UseVisualStyleBackColor = true;
            btnBuy.Click += btnBuy_Click;
            // 
            // statusStrip1
            // 
            statusStrip1.Dock = DockStyle.Bottom;
            statusStrip1.ImageScalingSize = new Size(20, 20);
            statusStrip1.Items.AddRange(new ToolStripItem[] { tsslStatusLabel, tsslStatus, tsProgressBar, tsDesc, tsReleaseNo });
            statusStrip1.Location = new Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new Padding(1, 0, 16, 0);
            statusStrip1.Size = new Size(579, 20);
            statusStrip1.TabIndex = 21;
            statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatusLabel
            // 
            tsslStatusLabel.Name = "tsslStatusLabel";
            tsslStatusLabel.Size = new Size(0, 15);
            // 
            // tsslStatus
            // 
            tsslStatus.Name = "tsslStatus";
            tsslStatus.Size = new Size(0, 15);
            // 
            // tsProgressBar
            // 
            tsProgressBar.Name = "tsProgressBar";
            tsProgressBar.Size = new Size(117, 14);
            // 
            // tsDesc
            // 
            tsDesc.Name = "tsDesc";
            tsDesc.Size = new Size(0, 15);
            // 
            // tsReleaseNo
            // 
            tsReleaseNo.Name = "tsReleaseNo";
            tsReleaseNo.Size = new Size(0, 15);
            tsReleaseNo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pictureBox2
            // 
            pictureBox2.Dock = DockStyle.Top;
            pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
            pictureBox2.Location = new Point(169, 0);
            pictureBox2.Margin = new Padding(4, 3, 4, 3);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(579, 76);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 1;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Left;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(0, 0);
            pictureBox1.Margin = new Padding(4, 3, 4, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(169, 497);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // frameActivationMain
            // 
            frameActivationMain.Controls.Add(groupBox2);
            frameActivationMain.Controls.Add(groupBox1);
            frameActivationMain.Controls.Add(label1);
            frameActivationMain.Location = new Point(194, 239);
            frameActivationMain.Margin = new Padding(4, 3, 4, 3);
            frameActivationMain.Name = "frameActivationMain";
            frameActivationMain.Padding = new Padding(4, 3, 4, 3);
            frameActivationMain.Size = new Size(534, 137);
            frameActivationMain.TabIndex = 5;
            frameActivationMain.TabStop = false;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnFullVersion);
            groupBox2.Controls.Add(label6);
            groupBox2.Location = new Point(268, 32);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new Size(259, 92);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            // 
            // btnFullVersion
            // 
            btnFullVersion.Location = new Point(49, 25);
            btnFullVersion.Margin = new Padding(4, 3, 4, 3);
            btnFullVersion.Name = "btnFullVersion";
            btnFullVersion.Size = new Size(99, 30);
            btnFullVersion.TabIndex = 1;
            btnFullVersion.Text = "&Full";
            btnFullVersion.UseVisualStyleBackColor = true;
            btnFullVersion.Click += btnFullVersion_Click;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(27, 66);
            label6.Margin = new Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new Size(128, 15);
            label6.TabIndex = 2;
            label6.Text = "Requires activation key";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnDemoVersion);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(lblDemoInfo);
            groupBox1.Location = new Point(7, 32);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new Size(254, 92);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            // 
            // btnDemoVersion
            // 
            btnDemoVersion.Location = new Point(47, 25);
            btnDemoVersion.Margin = new Padding(4, 3, 4, 3);
            btnDemoVersion.Name = "btnDemoVersion";
            btnDemoVersion.Size = new Size(99, 30);
            btnDemoVersion.TabIndex = 1;
            btnDemoVersion.Text = "&Demo";
            btnDemoVersion.UseVisualStyleBackColor = true;
            btnDemoVersion.Click += btnDemoVersion_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(29, 92);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(87, 15);
            label2.TabIndex = 3;
            label2.Text = "Not registered?";
            label2.Visible = false;
            // 
            // lblDemoInfo
            // 
            lblDemoInfo.AutoSize = true;
            lblDemoInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            lblDemoInfo.Location = new Point(43, 66);
            lblDemoInfo.Margin = new Padding(4, 0, 4, 0);
            lblDemoInfo.Name = "lblDemoInfo";
            lblDemoInfo.Size = new Size(106, 13);
            lblDemoInfo.TabIndex = 2;
            lblDemoInfo.TabStop = true;
            lblDemoInfo.Text = "Demo Information";
            lblDemoInfo.LinkClicked += lblDemoInfo_LinkClicked;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            label1.Location = new Point(175, 14);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(153, 13);
            label1.TabIndex = 1;
            label1.Text = "Select a mode to activate";
            // 
            // frameActivationFULL
            // 
            frameActivationFULL.Controls.Add(lblPMC);
            frameActivationFULL.Controls.Add(chkUserActivity);
            frameActivationFULL.Controls.Add(rdLicenseCode);
            frameActivationFULL.Controls.Add(rdDongle);
            frameActivationFULL.Controls.Add(btnActivate);
            frameActivationFULL.Controls.Add(grpLicenseCode);
            frameActivationFULL.Controls.Add(grpDongle);
            frameActivationFULL.Location = new Point(194, 239);
            frameActivationFULL.Margin = new Padding(4, 3, 4, 3);
            frameActivationFULL.Name = "frameActivationFULL";
            frameActivationFULL.Padding = new Padding(4, 3, 4, 3);
            frameActivationFULL.Size = new Size(534, 193);
            frameActivationFULL.TabIndex = 4;
            frameActivationFULL.TabStop = false;
            // 
            // lblPMC
            // 
            lblPMC.Anchor = AnchorStyles.None;
            lblPMC.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            lblPMC.Location = new Point(8, 30);
            lblPMC.Margin = new Padding(4, 0, 4, 0);
            lblPMC.Name = "lblPMC";
            lblPMC.Size = new Size(510, 15);
            lblPMC.TabIndex = 23;
            lblPMC.Text = "PMC License: please send us your Hardware ID, and we will provide you the License Code";
            lblPMC.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // chkUserActivity
            // 
            chkUserActivity.AutoSize = true;
            chkUserActivity.Location = new Point(27, 158);
            chkUserActivity.Margin = new Padding(4, 3, 4, 3);
            chkUserActivity.Name = "chkUserActivity";
            chkUserActivity.Size = new Size(177, 19);
            chkUserActivity.TabIndex = 9;
            chkUserActivity.Text = "Report EEMS Usage Statistics";
            chkUserActivity.UseVisualStyleBackColor = true;
            // 
            // lblAgreement
            // 
            lblAgreement.AutoSize = true;
            lblAgreement.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            lblAgreement.Location = new Point(214, 178);
            lblAgreement.Margin = new Padding(4, 0, 4, 0);
            lblAgreement.Name = "lblAgreement";
            lblAgreement.Size = new Size(146, 13);
            lblAgreement.TabIndex = 23;
            lblAgreement.TabStop = true;
            lblAgreement.Text = "Terms and Conditions for Use";
            lblAgreement.LinkClicked += lblAgreement_LinkClicked;
            // 
            // btnSelectVersion
            // 
            btnSelectVersion.Location = new Point(79, 7);
            btnSelectVersion.Margin = new Padding(4, 3, 4, 3);
            btnSelectVersion.Name = "btnSelectVersion";
            btnSelectVersion.Size = new Size(99, 30);
            btnSelectVersion.TabIndex = 9;
            btnSelectVersion.Text = "&Select Version";
            btnSelectVersion.UseVisualStyleBackColor = true;
            btnSelectVersion.Click += btnSelectVersion_Click;
            // 
            // imageList1
            // 
            imageList1.ColorDepth = ColorDepth.Depth8Bit;
            imageList1.ImageSize = new Size(16, 16);
            imageList1.TransparentColor = Color.Transparent;
            // 
            // lblEFDC
            // 
            lblEFDC.AutoSize = true;
            lblEFDC.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            lblEFDC.Location = new Point(606, 178);
            lblEFDC.Margin = new Padding(4, 0, 4, 0);
            lblEFDC.Name = "lblEFDC";
            lblEFDC.Size = new Size(114, 13);
            lblEFDC.TabIndex = 30;
            lblEFDC.TabStop = true;
            lblEFDC.Text = "EFDC+ Release Notes";
            lblEFDC.LinkClicked += lblEFDC_LinkClicked;
            // 
            // lblEE
            // 
            lblEE.AutoSize = true;
            lblEE.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            lblEE.Location = new Point(408, 178);
            lblEE.Margin = new Padding(4, 0, 4, 0);
            lblEE.Name = "lblEE";
            lblEE.Size = new Size(155, 13);
            lblEE.TabIndex = 29;
            lblEE.TabStop = true;
            lblEE.Text = "EFDC+ Explorer Release Notes\n";
            lblEE.LinkClicked += lblEE_LinkClicked;
            // 
            // panel1
            // 
            panel1.Controls.Add(statusStrip1);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(169, 477);
            panel1.Name = "panel1";
            panel1.Size = new Size(579, 20);
            panel1.TabIndex = 31;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnQuit);
            panel2.Controls.Add(btnBuy);
            panel2.Controls.Add(btnSelectVersion);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(169, 430);
            panel2.Name = "panel2";
            panel2.Size = new Size(579, 47);
            panel2.TabIndex = 31;
            // 
            // frmValidation
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(748, 497);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(lblEFDC);
            Controls.Add(lblEE);
            Controls.Add(lblAgreement);
            Controls.Add(btnCopy);
            Controls.Add(txtHostID);
            Controls.Add(lblHostID);
            Controls.Add(lblDes);
            Controls.Add(pictureBox2);
            Controls.Add(pictureBox1);
            Controls.Add(frameActivationMain);
            Controls.Add(frameActivationFULL);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            Name = "frmValidation";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "EEMS Activation Wizard";
            FormClosing += frmValidation_FormClosing;
            Load += frmAct_Validation_Load;
            KeyDown += frmValidation_KeyDown;
            grpLicenseCode.ResumeLayout(false);
            grpLicenseCode.PerformLayout();
            grpDongle.ResumeLayout(false);
            grpDongle.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            frameActivationMain.ResumeLayout(false);
            frameActivationMain.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            frameActivationFULL.ResumeLayout(false);
            frameActivationFULL.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
