/*
 * Implements a small form shown when the license dongle is removed, letting the user either accept
 * that the program will close after five minutes or reinsert the dongle. Load warns first with a
 * message box; the OK click logs the choice and, for the reinsert option, retries the license
 * checkout through the shared Act_License object, reporting success to the caller in IsOK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace PelriRio
{
    public class frmDongleUnplug : Form
    {
        private Act_License m_act;
        /// <summary>
        /// Set to true only after a successful license checkout; each OK click first resets it to
        /// false.
        /// </summary>
        public bool IsOK;
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox2;
        private RadioButton optDongle0;
        private RadioButton optDongle1;
        private Button btnSubmit;

        public frmDongleUnplug(Act_License act)
        {
            InitializeComponent();
            m_act = act;
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            IsOK = false;

            // Accepting shutdown closes the form with IsOK still false.
            if (optDongle0.Checked == true)
            {   
                m_act.WriteLog("  Dongle Unplug: The application will stop after 5 minutes", false);
                this.Close();
                return;
            }

            if (optDongle1.Checked == true)
            {
                m_act.WriteLog("  Dongle Unplug: Plug the dongle to continue?", false);
                // Only an activated dongle license retries the checkout; otherwise the click does
                // nothing and the form stays open.
                if (LicInfo.IsActivated && LicInfo.IsDongle)
                {
                    //try to connet it fisrt
                    if (m_act.CheckoutLicensefile())
                    {
                        IsOK = true;
                        this.Close();
                        return;
                    }

                    // The checkout failed, so the form stays open and the user can reinsert the
                    // dongle and press OK again.
                    string msg = "Plug the dongle into any USB port and try again!";
                    DialogService.Show(msg, "Dongle", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }


        private void frmDongleUnplug_Load(object sender, EventArgs e)
        {
            string prodname = m_act.ProdName + m_act.ProdVersion;
            string msg = "The license dongle has been removed. You have 5 minutes to save your work before "+prodname+" closes. Reinsert the dongle if you want to keep using "+prodname+".";
            // The warning appears while the form loads, before the two options are shown.
            DialogService.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDongleUnplug));
            this.optDongle0 = new RadioButton();
            this.optDongle1 = new RadioButton();
            this.pictureBox2 = new PictureBox();
            this.btnSubmit = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // optDongle0
            // 
            this.optDongle0.Checked = true;
            this.optDongle0.Location = new Point(14, 77);
            this.optDongle0.Margin = new Padding(4, 3, 4, 3);
            this.optDongle0.Name = "optDongle0";
            this.optDongle0.Size = new Size(495, 20);
            this.optDongle0.TabIndex = 5;
            this.optDongle0.TabStop = true;
            this.optDongle0.Text = "You have 5 minutes to save your work after which EEMS will close.";
            this.optDongle0.UseVisualStyleBackColor = true;
            // 
            // optDongle1
            // 
            this.optDongle1.Location = new Point(14, 104);
            this.optDongle1.Margin = new Padding(4, 3, 4, 3);
            this.optDongle1.Name = "optDongle1";
            this.optDongle1.Size = new Size(495, 20);
            this.optDongle1.TabIndex = 5;
            this.optDongle1.Text = "If you want to keep using EEMS please reinsert the dongle.";
            this.optDongle1.UseVisualStyleBackColor = true;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Dock = DockStyle.Top;
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new Point(0, 0);
            this.pictureBox2.Margin = new Padding(4, 3, 4, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(523, 57);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new Point(390, 148);
            this.btnSubmit.Margin = new Padding(4, 3, 4, 3);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new Size(85, 28);
            this.btnSubmit.TabIndex = 17;
            this.btnSubmit.Text = "&OK";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
            // 
            // frmDongleUnplug
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(523, 185);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.optDongle1);
            this.Controls.Add(this.optDongle0);
            this.Controls.Add(this.pictureBox2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDongleUnplug";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Dongle License";
            this.Load += new EventHandler(this.frmDongleUnplug_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
