/*
 * Implements a modal deactivation form that releases the current license from this computer
 * through the shared Act_License object and the static LicInfo store. Load fills in the hardware
 * ID, activation code and release number; the Next click then checks for an activation ID, asks
 * for confirmation, tests the licensing server connection, fetches product info and deactivates,
 * advancing the status-bar progress at each step. On success it clears the stored activation and
 * ends the application; on failure it reports the error and closes only the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    public class frmDeactivation : Form
    {
        /// <summary>
        /// License object supplied by the caller; it provides the product name, version and release
        /// labels, and every server step goes through it.
        /// </summary>
        private Act_License m_act;
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private GroupBox grpLicenseCode;
        private Label label5;
        private Label label1;
        private StatusStrip statusStrip1;
        private Button btnCancel;
        private Button btnNext;
        private TextBox txtHostID;
        private Label label2;
        private ToolStripProgressBar tsProgressBar;
        private ToolStripStatusLabel tsDesc;
        private ToolStripStatusLabel tsReleaseNo;
        private LicControl licControl1;
        private Panel panel1;
        private Panel panel2;

        public frmDeactivation(Act_License act)
        {
            InitializeComponent();
            m_act = act;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            string msg;

            // With no stored activation ID there is nothing to deactivate, so the click stops
            // before any progress or network work.
            if (string.IsNullOrEmpty(LicInfo.ActivationID))
            {
                msg = "Missing License code. Could not deactive!";
                DialogService.Show(msg, m_act.ProdName+m_act.ProdVersion, MessageBoxButtons.OK);
                return;
            }

            msg = "You should only need to deactivate if you are moving EFDC+ Explorer to another computer or plan on reinstalling EFDC+ Explorer on this computer.\nAre you sure you want to Deactivate?";
            if (DialogService.Show(msg, "Deactivate", MessageBoxButtons.YesNo)== DialogResult.No) {
                return;
            }

            // Progress runs 1 (connection check), 2 (product lookup), 3 (deactivation), then jumps
            // to Maximum (5) on success; each failed step resets it to 0.
            tsProgressBar.Minimum = 0;  //always start at 0
            tsProgressBar.Value = 0;
            tsProgressBar.Maximum = 5;
            tsProgressBar.Value = 1;
            tsDesc.Text = "Check license connection ...";

            if (!(m_act.IsProxyServerAvailable()))
            {
                msg = "Cannot connect to the licensing server. Please check your internet connection or wait 30 seconds and try again.";
                tsProgressBar.Value = 0;
                DialogService.Show(msg);
                return;
            }

            tsProgressBar.Value = 2;
            tsDesc.Text = "Get the fulfilment ...";
            // The lookup passes the stored activation ID and license host and runs before
            // DeactivateProduct, which is given neither value here.
            if (! (m_act.GetProductInfo(LicInfo.ActivationID, LicInfo.LicenseHost)) )
            {
                msg = "Sorry, our server is currently unavailable. Please try again soon.";
                tsProgressBar.Value = 0;
                DialogService.Show(msg);
                return;
            }


            tsProgressBar.Value = 3;
            tsDesc.Text = "Deactivating ...";
            if (m_act.DeactivateProduct(true))
            {
                tsProgressBar.Value = tsProgressBar.Maximum;
                // An empty value is written only after the server accepts the deactivation, so a
                // failed attempt keeps the local activation.
                LicInfo.WriteIniFile(FNO.Lic_Setting, "LicenseInfo", ""); //delete ActivationID
                msg = string.Format("The {0}{1} is deactivated successfully.\n\n{0}{1} will be closed now.", m_act.ProdName, m_act.ProdVersion);
                DialogService.Show(msg, m_act.ProdName + m_act.ProdVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                // ExitThread ends the message loop on this thread, so the whole program stops
                // after the user acknowledges the message.
                Application.ExitThread();
            }
            else
            {
                tsProgressBar.Value = 0;
                // The failure reason comes from m_act.Msg; only this form closes and the program
                // keeps running.
                msg = "Failed to deactivate the license. Error: " + m_act.Msg;
                DialogService.Show(msg);

                this.Close();
            }
        }

        private void frmAct_Deactivation_Load(object sender, EventArgs e)
        {
            tsReleaseNo.Text = m_act.ProdRelease;


            // The hardware ID is derived from the stored license host, and the activation ID is
            // shown through the license control as if pasted.
            txtHostID.Text = m_act.GetHostIDName(LicInfo.LicenseHost);

            licControl1.ProcessPastedText(LicInfo.ActivationID);
            btnNext.Focus();

            // Fits the status-bar panel to the form's current font height.
            CommonLib.SetStatusBarSize(panel1, statusStrip1, this.FontHeight);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            // Cancelling with no activation ID exits the program; with one, only this form closes.
            if (string.IsNullOrEmpty(LicInfo.ActivationID))
            {
                Application.Exit();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDeactivation));
            this.grpLicenseCode = new GroupBox();
            this.licControl1 = new LicControl();
            this.label5 = new Label();
            this.label1 = new Label();
            this.statusStrip1 = new StatusStrip();
            this.tsProgressBar = new ToolStripProgressBar();
            this.tsDesc = new ToolStripStatusLabel();
            this.tsReleaseNo = new ToolStripStatusLabel();
            this.btnCancel = new Button();
            this.btnNext = new Button();
            this.txtHostID = new TextBox();
            this.label2 = new Label();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.grpLicenseCode.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLicenseCode
            // 
            this.grpLicenseCode.Controls.Add(this.licControl1);
            this.grpLicenseCode.Location = new Point(414, 540);
            this.grpLicenseCode.Margin = new Padding(7, 6, 7, 6);
            this.grpLicenseCode.Name = "grpLicenseCode";
            this.grpLicenseCode.Padding = new Padding(7, 6, 7, 6);
            this.grpLicenseCode.Size = new Size(940, 156);
            this.grpLicenseCode.TabIndex = 13;
            this.grpLicenseCode.TabStop = false;
            this.grpLicenseCode.Text = "Current License Information";
            // 
            // licControl1
            // 
            this.licControl1.Location = new Point(176, 47);
            this.licControl1.Margin = new Padding(0);
            this.licControl1.Name = "licControl1";
            this.licControl1.Size = new Size(605, 83);
            this.licControl1.TabIndex = 23;
            // 
            // label5
            // 
            this.label5.Location = new Point(414, 196);
            this.label5.Margin = new Padding(7, 0, 7, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(940, 81);
            this.label5.TabIndex = 14;
            this.label5.Text = "Click 'Next' to perform the  product deactivation. Please note that a live internet connection is required to deactivate. ";
            // 
            // label1
            // 
            this.label1.Location = new Point(414, 303);
            this.label1.Margin = new Padding(7, 0, 7, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(940, 113);
            this.label1.TabIndex = 15;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = DockStyle.Fill;
            this.statusStrip1.ImageScalingSize = new Size(32, 32);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsProgressBar,
            this.tsDesc,
            this.tsReleaseNo});
            this.statusStrip1.Location = new Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new Padding(2, 0, 30, 0);
            this.statusStrip1.Size = new Size(1003, 53);
            this.statusStrip1.TabIndex = 16;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsProgressBar
            // 
            this.tsProgressBar.Alignment = ToolStripItemAlignment.Right;
            this.tsProgressBar.Name = "tsProgressBar";
            this.tsProgressBar.Size = new Size(217, 41);
            // 
            // tsDesc
            // 
            this.tsDesc.Name = "tsDesc";
            this.tsDesc.Size = new Size(98, 43);
            this.tsDesc.Text = "EVRALIX, LLC";
            // 
            // tsReleaseNo
            // 
            this.tsReleaseNo.ImageAlign = ContentAlignment.MiddleRight;
            this.tsReleaseNo.Name = "tsReleaseNo";
            this.tsReleaseNo.RightToLeft = RightToLeft.Yes;
            this.tsReleaseNo.Size = new Size(652, 43);
            this.tsReleaseNo.Spring = true;
            this.tsReleaseNo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(574, 38);
            this.btnCancel.Margin = new Padding(7, 6, 7, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(165, 64);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new Point(771, 38);
            this.btnNext.Margin = new Padding(7, 6, 7, 6);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(165, 64);
            this.btnNext.TabIndex = 19;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // txtHostID
            // 
            this.txtHostID.BackColor = SystemColors.MenuText;
            this.txtHostID.BorderStyle = BorderStyle.FixedSingle;
            this.txtHostID.ForeColor = Color.LawnGreen;
            this.txtHostID.Location = new Point(607, 448);
            this.txtHostID.Margin = new Padding(7, 6, 7, 6);
            this.txtHostID.Name = "txtHostID";
            this.txtHostID.Size = new Size(570, 39);
            this.txtHostID.TabIndex = 22;
            this.txtHostID.Text = "abc";
            // 
            // label2
            // 
            this.label2.Location = new Point(392, 448);
            this.label2.Margin = new Padding(7, 0, 7, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(208, 39);
            this.label2.TabIndex = 21;
            this.label2.Text = "Hardware ID:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Dock = DockStyle.Top;
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new Point(377, 0);
            this.pictureBox2.Margin = new Padding(7, 6, 7, 6);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(1003, 149);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Left;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Margin = new Padding(7, 6, 7, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(377, 986);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusStrip1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(377, 933);
            this.panel1.Margin = new Padding(6, 6, 6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1003, 53);
            this.panel1.TabIndex = 23;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(377, 745);
            this.panel2.Margin = new Padding(6, 6, 6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(1003, 188);
            this.panel2.TabIndex = 23;
            // 
            // frmDeactivation
            // 
            this.AutoScaleDimensions = new SizeF(13F, 32F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1380, 986);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtHostID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.grpLicenseCode);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(7, 6, 7, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDeactivation";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EEMS Deactivation Confirmation";
            this.Load += new EventHandler(this.frmAct_Deactivation_Load);
            this.grpLicenseCode.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
