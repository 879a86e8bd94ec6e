
namespace EVRALIX.EE
{
    public partial class frmWQRPEM
    {
        private void InitializeComponentPart7()
        {
            this.groupBox14.Controls.Add(this.label83);
            this.groupBox14.Location = new System.Drawing.Point(9, 16);
            this.groupBox14.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Size = new System.Drawing.Size(463, 150);
            this.groupBox14.TabIndex = 8;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Epiphyte Growth Respiration And Loss Parameters";
            this.txtNHSEpiphytes.Location = new System.Drawing.Point(310, 114);
            this.txtNHSEpiphytes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNHSEpiphytes.Name = "txtNHSEpiphytes";
            this.txtNHSEpiphytes.Size = new System.Drawing.Size(61, 23);
            this.txtNHSEpiphytes.TabIndex = 4;
            this.txtNRLREpiphytes.Location = new System.Drawing.Point(310, 83);
            this.txtNRLREpiphytes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNRLREpiphytes.Name = "txtNRLREpiphytes";
            this.txtNRLREpiphytes.Size = new System.Drawing.Size(61, 23);
            this.txtNRLREpiphytes.TabIndex = 3;
            this.txtMRREpiphytes.Location = new System.Drawing.Point(310, 52);
            this.txtMRREpiphytes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMRREpiphytes.Name = "txtMRREpiphytes";
            this.txtMRREpiphytes.Size = new System.Drawing.Size(61, 23);
            this.txtMRREpiphytes.TabIndex = 2;
            this.txtMGREpiphytes.Location = new System.Drawing.Point(310, 21);
            this.txtMGREpiphytes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMGREpiphytes.Name = "txtMGREpiphytes";
            this.txtMGREpiphytes.Size = new System.Drawing.Size(61, 23);
            this.txtMGREpiphytes.TabIndex = 1;
            this.lblNHSEpiphytes.AutoSize = true;
            this.lblNHSEpiphytes.Location = new System.Drawing.Point(378, 119);
            this.lblNHSEpiphytes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNHSEpiphytes.Name = "lblNHSEpiphytes";
            this.lblNHSEpiphytes.Size = new System.Drawing.Size(56, 15);
            this.lblNHSEpiphytes.TabIndex = 1;
            this.lblNHSEpiphytes.Text = "(mg N/L)";
            this.lblNRLREpiphytes.AutoSize = true;
            this.lblNRLREpiphytes.Location = new System.Drawing.Point(379, 88);
            this.lblNRLREpiphytes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNRLREpiphytes.Name = "lblNRLREpiphytes";
            this.lblNRLREpiphytes.Size = new System.Drawing.Size(39, 15);
            this.lblNRLREpiphytes.TabIndex = 1;
            this.lblNRLREpiphytes.Text = "(/day)";
            this.lblMRREpiphytes.AutoSize = true;
            this.lblMRREpiphytes.Location = new System.Drawing.Point(379, 57);
            this.lblMRREpiphytes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMRREpiphytes.Name = "lblMRREpiphytes";
            this.lblMRREpiphytes.Size = new System.Drawing.Size(39, 15);
            this.lblMRREpiphytes.TabIndex = 1;
            this.lblMRREpiphytes.Text = "(/day)";
            this.lblMGREpiphytes.AutoSize = true;
            this.lblMGREpiphytes.Location = new System.Drawing.Point(379, 25);
            this.lblMGREpiphytes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMGREpiphytes.Name = "lblMGREpiphytes";
            this.lblMGREpiphytes.Size = new System.Drawing.Size(39, 15);
            this.lblMGREpiphytes.TabIndex = 1;
            this.lblMGREpiphytes.Text = "(/day)";
            this.label80.Anchor =
((System.Windows.Forms.AnchorStyles) 
                (((System.Windows.Forms.AnchorStyles.Top |
                 System.Windows.Forms.AnchorStyles.Right))));
            this.label80.Location = new System.Drawing.Point(7, 114);
            this.label80.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(303, 23);
            this.label80.TabIndex = 1;
            this.label80.Text = "Nitrogen Half-Saturation for Epiphytes:";
            this.label80.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label81.Anchor =
((System.Windows.Forms.AnchorStyles) 
                (((System.Windows.Forms.AnchorStyles.Top |
                 System.Windows.Forms.AnchorStyles.Right))));
            this.label81.Location = new System.Drawing.Point(7, 83);
            this.label81.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(303, 23);
            this.label81.TabIndex = 0;
            this.label81.Text = "Non-Respiration Loss Rate for Epiphytes:";
            this.label81.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label6.Anchor =
((System.Windows.Forms.AnchorStyles) 
                (((System.Windows.Forms.AnchorStyles.Top |
                 System.Windows.Forms.AnchorStyles.Right))));
            this.label6.Location = new System.Drawing.Point(7, 52);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(303, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Maximum Respiration Rate for Epiphytes:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label83.Anchor =
((System.Windows.Forms.AnchorStyles) 
                (((System.Windows.Forms.AnchorStyles.Top |
                 System.Windows.Forms.AnchorStyles.Right))));
            this.label83.Location = new System.Drawing.Point(7, 21);
            this.label83.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(303, 23);
            this.label83.TabIndex = 0;
            this.label83.Text = "Maximum Growth Rate for Epiphytes:";
            this.label83.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tabPage7.Controls.Add(this.tabControl1);
            this.tabPage7.Location = new System.Drawing.Point(4, 24);
            this.tabPage7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage7.Size = new System.Drawing.Size(963, 475);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "Nutrient Fractions";
            this.tabPage7.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(979, 610);
            this.Controls.Add(this.tabControlRPEM);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWQRPEM";
            this.Tag = "1071022210";
            this.Text = "EFDC+ Rooted Plant And Epiphyte Algae Model (RPEM)";
            this.HelpButtonClicked += 
                new System.ComponentModel.CancelEventHandler(this.frmWQRPEM_HelpButtonClicked);
            this.HelpRequested += 
                new System.Windows.Forms.HelpEventHandler(this.frmWQRPEM_HelpRequested);
            this.tabControl1.ResumeLayout(false);
            this.tabPage8.ResumeLayout(false);
            this.groupBox38.ResumeLayout(false);
            this.groupBox38.PerformLayout();
            this.groupBox26.ResumeLayout(false);
            this.groupBox26.PerformLayout();
            this.tabPage9.ResumeLayout(false);
            this.groupBox27.ResumeLayout(false);
            this.groupBox27.PerformLayout();
            this.groupBox28.ResumeLayout(false);
            this.groupBox28.PerformLayout();
            this.tabPage10.ResumeLayout(false);
            this.groupBox29.ResumeLayout(false);
            this.groupBox29.PerformLayout();
            this.groupBox30.ResumeLayout(false);
            this.groupBox30.PerformLayout();
            this.tabPage11.ResumeLayout(false);
            this.groupBox31.ResumeLayout(false);
            this.groupBox31.PerformLayout();
            this.tabPage12.ResumeLayout(false);
            this.groupBox25.ResumeLayout(false);
            this.groupBox25.PerformLayout();
            ((
                    System.ComponentModel.
                    ISupportInitialize
                )(this.errorProviderRPEM)).EndInit();

            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabControlRPEM.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox19.ResumeLayout(false);
            this.groupBox19.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.groupBox20.ResumeLayout(false);
            this.groupBox20.PerformLayout();
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
