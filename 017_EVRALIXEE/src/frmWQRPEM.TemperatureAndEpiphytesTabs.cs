/*
 * Sets the layout, tab order and captions of the controls on the temperature and epiphyte
 * parameter tabs.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.EE
{
	public partial class frmWQRPEM : frmBase
	{
		#region InitializeComponent

		private void InitializeComponentPart6() {
            this.lblPHSUFW.Location = new System.Drawing.Point(407, 98);
            this.lblPHSUFW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPHSUFW.Name = "lblPHSUFW";
            this.lblPHSUFW.Size = new System.Drawing.Size(54, 15);
            this.lblPHSUFW.TabIndex = 0;
            this.lblPHSUFW.Text = "(mg P/L)";
            // 
            // lblNHSUFB
            // 
            this.lblNHSUFB.AutoSize = true;
            this.lblNHSUFB.Location = new System.Drawing.Point(407, 65);
            this.lblNHSUFB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNHSUFB.Name = "lblNHSUFB";
            this.lblNHSUFB.Size = new System.Drawing.Size(56, 15);
            this.lblNHSUFB.TabIndex = 0;
            this.lblNHSUFB.Text = "(mg N/L)";
            // 
            // lblNHSUFW
            // 
            this.lblNHSUFW.AutoSize = true;
            this.lblNHSUFW.Location = new System.Drawing.Point(407, 32);
            this.lblNHSUFW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNHSUFW.Name = "lblNHSUFW";
            this.lblNHSUFW.Size = new System.Drawing.Size(56, 15);
            this.lblNHSUFW.TabIndex = 0;
            this.lblNHSUFW.Text = "(mg N/L)";
            // 
            // label122
            // 
            this.label122.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label122.Location = new System.Drawing.Point(8, 126);
            this.label122.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label122.Name = "label122";
            this.label122.Size = new System.Drawing.Size(329, 23);
            this.label122.TabIndex = 0;
            this.label122.Text = "Phosphorus Half-Saturation Uptake from Bed:";
            this.label122.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label123
            // 
            this.label123.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label123.Location = new System.Drawing.Point(8, 93);
            this.label123.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label123.Name = "label123";
            this.label123.Size = new System.Drawing.Size(329, 23);
            this.label123.TabIndex = 0;
            this.label123.Text = "Phosphorus Half-Saturation Uptake from Water:";
            this.label123.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label124
            // 
            this.label124.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label124.Location = new System.Drawing.Point(8, 60);
            this.label124.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label124.Name = "label124";
            this.label124.Size = new System.Drawing.Size(329, 23);
            this.label124.TabIndex = 0;
            this.label124.Text = "Nitrogen Half-Saturation Uptake from Bed:";
            this.label124.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label125
            // 
            this.label125.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label125.Location = new System.Drawing.Point(8, 28);
            this.label125.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label125.Name = "label125";
            this.label125.Size = new System.Drawing.Size(329, 23);
            this.label125.TabIndex = 0;
            this.label125.Text = "Nitrogen Half-Saturation Uptake from Water:";
            this.label125.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.groupBox10);
            this.tabPage4.Controls.Add(this.groupBox9);
            this.tabPage4.Controls.Add(this.groupBox11);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(971, 483);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "R & S Temperature";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.txt_ETBLL_RR);
            this.groupBox10.Controls.Add(this.txt_ETAUL_RR);
            this.groupBox10.Controls.Add(this.txtLOTRP_RR);
            this.groupBox10.Controls.Add(this.txtUOTRP_RR);
            this.groupBox10.Controls.Add(this.lblLOTRP_RR);
            this.groupBox10.Controls.Add(this.lblUOTRP_RR);
            this.groupBox10.Controls.Add(this.label52);
            this.groupBox10.Controls.Add(this.label53);
            this.groupBox10.Controls.Add(this.label54);
            this.groupBox10.Controls.Add(this.label55);
            this.groupBox10.Location = new System.Drawing.Point(457, 189);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Size = new System.Drawing.Size(455, 153);
            this.groupBox10.TabIndex = 7;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Root Temperature Effects (Respiration)";
            // 
            // txt_ETBLL_RR
            // 
            this.txt_ETBLL_RR.Location = new System.Drawing.Point(342, 120);
            this.txt_ETBLL_RR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt_ETBLL_RR.Name = "txt_ETBLL_RR";
            this.txt_ETBLL_RR.Size = new System.Drawing.Size(61, 23);
            this.txt_ETBLL_RR.TabIndex = 4;
            // 
            // txt_ETAUL_RR
            // 
            this.txt_ETAUL_RR.Location = new System.Drawing.Point(342, 89);
            this.txt_ETAUL_RR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt_ETAUL_RR.Name = "txt_ETAUL_RR";
            this.txt_ETAUL_RR.Size = new System.Drawing.Size(61, 23);
            this.txt_ETAUL_RR.TabIndex = 3;
            // 
            // txtLOTRP_RR
            // 
            this.txtLOTRP_RR.Location = new System.Drawing.Point(342, 58);
            this.txtLOTRP_RR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLOTRP_RR.Name = "txtLOTRP_RR";
            this.txtLOTRP_RR.Size = new System.Drawing.Size(61, 23);
            this.txtLOTRP_RR.TabIndex = 2;
            // 
            // txtUOTRP_RR
            // 
            this.txtUOTRP_RR.Location = new System.Drawing.Point(342, 27);
            this.txtUOTRP_RR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUOTRP_RR.Name = "txtUOTRP_RR";
            this.txtUOTRP_RR.Size = new System.Drawing.Size(61, 23);
            this.txtUOTRP_RR.TabIndex = 1;
            // 
            // lblLOTRP_RR
            // 
            this.lblLOTRP_RR.AutoSize = true;
            this.lblLOTRP_RR.Location = new System.Drawing.Point(410, 62);
            this.lblLOTRP_RR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLOTRP_RR.Name = "lblLOTRP_RR";
            this.lblLOTRP_RR.Size = new System.Drawing.Size(28, 15);
            this.lblLOTRP_RR.TabIndex = 1;
            this.lblLOTRP_RR.Text = "(°C)";
            // 
            // lblUOTRP_RR
            // 
            this.lblUOTRP_RR.AutoSize = true;
            this.lblUOTRP_RR.Location = new System.Drawing.Point(410, 31);
            this.lblUOTRP_RR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUOTRP_RR.Name = "lblUOTRP_RR";
            this.lblUOTRP_RR.Size = new System.Drawing.Size(28, 15);
            this.lblUOTRP_RR.TabIndex = 1;
            this.lblUOTRP_RR.Text = "(°C)";
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(4, 120);
            this.label52.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(336, 23);
            this.label52.TabIndex = 1;
            this.label52.Text = "Effect of Temperature Below Lower Limit:";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(4, 89);
            this.label53.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(336, 23);
            this.label53.TabIndex = 1;
            this.label53.Text = "Effect of Temperature Above Upper Limit:";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(4, 58);
            this.label54.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(336, 23);
            this.label54.TabIndex = 1;
            this.label54.Text = "Lower Optimal Temperature Range for Production:";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(4, 27);
            this.label55.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(336, 23);
            this.label55.TabIndex = 1;
            this.label55.Text = "Upper Optimal Temperature Range for Production:";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.txt_ETBLL_SR);
            this.groupBox9.Controls.Add(this.txt_ETAUL_SR);
            this.groupBox9.Controls.Add(this.txtLOTRP_SR);
            this.groupBox9.Controls.Add(this.txtUOTRP_SR);
            this.groupBox9.Controls.Add(this.lblLOTRP_SR);
            this.groupBox9.Controls.Add(this.lblUOTRP_SR);
            this.groupBox9.Controls.Add(this.label45);
            this.groupBox9.Controls.Add(this.label46);
            this.groupBox9.Controls.Add(this.label47);
            this.groupBox9.Controls.Add(this.label48);
            this.groupBox9.Location = new System.Drawing.Point(457, 16);
            this.groupBox9.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox9.Size = new System.Drawing.Size(455, 166);
            this.groupBox9.TabIndex = 6;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Shoot Temperature Effects (Respiration)";
            // 
            // txt_ETBLL_SR
            // 
            this.txt_ETBLL_SR.Location = new System.Drawing.Point(342, 130);
            this.txt_ETBLL_SR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt_ETBLL_SR.Name = "txt_ETBLL_SR";
            this.txt_ETBLL_SR.Size = new System.Drawing.Size(61, 23);
            this.txt_ETBLL_SR.TabIndex = 4;
            // 
            // txt_ETAUL_SR
            // 
            this.txt_ETAUL_SR.Location = new System.Drawing.Point(342, 99);
            this.txt_ETAUL_SR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt_ETAUL_SR.Name = "txt_ETAUL_SR";
            this.txt_ETAUL_SR.Size = new System.Drawing.Size(61, 23);
            this.txt_ETAUL_SR.TabIndex = 3;
            // 
            // txtLOTRP_SR
            // 
            this.txtLOTRP_SR.Location = new System.Drawing.Point(342, 68);
            this.txtLOTRP_SR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLOTRP_SR.Name = "txtLOTRP_SR";
            this.txtLOTRP_SR.Size = new System.Drawing.Size(61, 23);
            this.txtLOTRP_SR.TabIndex = 2;
            // 
            // txtUOTRP_SR
            // 
            this.txtUOTRP_SR.Location = new System.Drawing.Point(342, 37);
            this.txtUOTRP_SR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUOTRP_SR.Name = "txtUOTRP_SR";
            this.txtUOTRP_SR.Size = new System.Drawing.Size(61, 23);
            this.txtUOTRP_SR.TabIndex = 1;
            // 
            // lblLOTRP_SR
            // 
            this.lblLOTRP_SR.AutoSize = true;
            this.lblLOTRP_SR.Location = new System.Drawing.Point(410, 73);
            this.lblLOTRP_SR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLOTRP_SR.Name = "lblLOTRP_SR";
            this.lblLOTRP_SR.Size = new System.Drawing.Size(28, 15);
            this.lblLOTRP_SR.TabIndex = 1;
            this.lblLOTRP_SR.Text = "(°C)";
            // 
            // lblUOTRP_SR
            // 
            this.lblUOTRP_SR.AutoSize = true;
            this.lblUOTRP_SR.Location = new System.Drawing.Point(410, 42);
            this.lblUOTRP_SR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUOTRP_SR.Name = "lblUOTRP_SR";
            this.lblUOTRP_SR.Size = new System.Drawing.Size(28, 15);
            this.lblUOTRP_SR.TabIndex = 1;
            this.lblUOTRP_SR.Text = "(°C)";
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(4, 130);
            this.label45.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(336, 23);
            this.label45.TabIndex = 1;
            this.label45.Text = "Effect of Temperature Below Lower Limit:";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(4, 99);
            this.label46.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(336, 23);
            this.label46.TabIndex = 1;
            this.label46.Text = "Effect of Temperature Above Upper Limit:";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(4, 68);
            this.label47.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(336, 23);
            this.label47.TabIndex = 1;
            this.label47.Text = "Lower Optimal Temperature Range for Production:";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(4, 37);
            this.label48.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(336, 23);
            this.label48.TabIndex = 1;
            this.label48.Text = "Upper Optimal Temperature Range for Production:";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.txt_ETBLL_Growth);
            this.groupBox11.Controls.Add(this.txt_ETAUL_Growth);
            this.groupBox11.Controls.Add(this.txtLOTRP_Growth);
            this.groupBox11.Controls.Add(this.txtUOTRP_Growth);
            this.groupBox11.Controls.Add(this.lblLOTRP_Growth);
            this.groupBox11.Controls.Add(this.lblUOTRP_Growth);
            this.groupBox11.Controls.Add(this.label65);
            this.groupBox11.Controls.Add(this.label66);
            this.groupBox11.Controls.Add(this.label67);
            this.groupBox11.Controls.Add(this.label68);
            this.groupBox11.Location = new System.Drawing.Point(4, 16);
            this.groupBox11.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Size = new System.Drawing.Size(447, 166);
            this.groupBox11.TabIndex = 5;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Shoot Temperature Effects (Growth)";
            // 
            // txt_ETBLL_Growth
            // 
            this.txt_ETBLL_Growth.Location = new System.Drawing.Point(341, 127);
            this.txt_ETBLL_Growth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt_ETBLL_Growth.Name = "txt_ETBLL_Growth";
            this.txt_ETBLL_Growth.Size = new System.Drawing.Size(61, 23);
            this.txt_ETBLL_Growth.TabIndex = 4;
            // 
            // txt_ETAUL_Growth
            // 
            this.txt_ETAUL_Growth.Location = new System.Drawing.Point(341, 96);
            this.txt_ETAUL_Growth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt_ETAUL_Growth.Name = "txt_ETAUL_Growth";
            this.txt_ETAUL_Growth.Size = new System.Drawing.Size(61, 23);
            this.txt_ETAUL_Growth.TabIndex = 3;
            // 
            // txtLOTRP_Growth
            // 
            this.txtLOTRP_Growth.Location = new System.Drawing.Point(341, 65);
            this.txtLOTRP_Growth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLOTRP_Growth.Name = "txtLOTRP_Growth";
            this.txtLOTRP_Growth.Size = new System.Drawing.Size(61, 23);
            this.txtLOTRP_Growth.TabIndex = 2;
            // 
            // txtUOTRP_Growth
            // 
            this.txtUOTRP_Growth.Location = new System.Drawing.Point(341, 29);
            this.txtUOTRP_Growth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUOTRP_Growth.Name = "txtUOTRP_Growth";
            this.txtUOTRP_Growth.Size = new System.Drawing.Size(61, 23);
            this.txtUOTRP_Growth.TabIndex = 1;
            // 
            // lblLOTRP_Growth
            // 
            this.lblLOTRP_Growth.AutoSize = true;
            this.lblLOTRP_Growth.Location = new System.Drawing.Point(408, 69);
            this.lblLOTRP_Growth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLOTRP_Growth.Name = "lblLOTRP_Growth";
            this.lblLOTRP_Growth.Size = new System.Drawing.Size(28, 15);
            this.lblLOTRP_Growth.TabIndex = 0;
            this.lblLOTRP_Growth.Text = "(°C)";
            // 
            // lblUOTRP_Growth
            // 
            this.lblUOTRP_Growth.AutoSize = true;
            this.lblUOTRP_Growth.Location = new System.Drawing.Point(408, 33);
            this.lblUOTRP_Growth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUOTRP_Growth.Name = "lblUOTRP_Growth";
            this.lblUOTRP_Growth.Size = new System.Drawing.Size(28, 15);
            this.lblUOTRP_Growth.TabIndex = 0;
            this.lblUOTRP_Growth.Text = "(°C)";
            // 
            // label65
            // 
            this.label65.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label65.Location = new System.Drawing.Point(2, 127);
            this.label65.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(336, 23);
            this.label65.TabIndex = 0;
            this.label65.Text = "Effect of Temperature Below Lower Limit:";
            this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label66
            // 
            this.label66.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label66.Location = new System.Drawing.Point(2, 96);
            this.label66.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(336, 23);
            this.label66.TabIndex = 0;
            this.label66.Text = "Effect of Temperature Above Upper Limit:";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label67
            // 
            this.label67.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label67.Location = new System.Drawing.Point(2, 65);
            this.label67.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(336, 23);
            this.label67.TabIndex = 0;
            this.label67.Text = "Lower Optimal Temperature Range for Production:";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label68
            // 
            this.label68.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label68.Location = new System.Drawing.Point(2, 29);
            this.label68.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(336, 23);
            this.label68.TabIndex = 0;
            this.label68.Text = "Upper Optimal Temperature Range for Production:";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox15);
            this.tabPage5.Controls.Add(this.groupBox12);
            this.tabPage5.Controls.Add(this.groupBox13);
            this.tabPage5.Controls.Add(this.groupBox14);
            this.tabPage5.Location = new System.Drawing.Point(4, 24);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(971, 483);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Epiphytes";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.txtMaxOSSWEpiphyteGrowth);
            this.groupBox15.Controls.Add(this.txtCCREpiphytes);
            this.groupBox15.Controls.Add(this.txtLECDEpiphytes);
            this.groupBox15.Controls.Add(this.lblMaxOSSWEpiphyteGrowth);
            this.groupBox15.Controls.Add(this.label90);
            this.groupBox15.Controls.Add(this.lblLECDEpiphytes);
            this.groupBox15.Controls.Add(this.lblCCREpiphytes);
            this.groupBox15.Controls.Add(this.label87);
            this.groupBox15.Controls.Add(this.label89);
            this.groupBox15.Location = new System.Drawing.Point(9, 173);
            this.groupBox15.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Size = new System.Drawing.Size(463, 155);
            this.groupBox15.TabIndex = 10;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Epiphyte Light Limitation And Extinction Parameters";
            // 
            // txtMaxOSSWEpiphyteGrowth
            // 
            this.txtMaxOSSWEpiphyteGrowth.Location = new System.Drawing.Point(310, 87);
            this.txtMaxOSSWEpiphyteGrowth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxOSSWEpiphyteGrowth.Name = "txtMaxOSSWEpiphyteGrowth";
            this.txtMaxOSSWEpiphyteGrowth.Size = new System.Drawing.Size(61, 23);
            this.txtMaxOSSWEpiphyteGrowth.TabIndex = 3;
            // 
            // txtCCREpiphytes
            // 
            this.txtCCREpiphytes.Location = new System.Drawing.Point(310, 22);
            this.txtCCREpiphytes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCCREpiphytes.Name = "txtCCREpiphytes";
            this.txtCCREpiphytes.Size = new System.Drawing.Size(61, 23);
            this.txtCCREpiphytes.TabIndex = 1;
            // 
            // txtLECDEpiphytes
            // 
            this.txtLECDEpiphytes.Location = new System.Drawing.Point(310, 54);
            this.txtLECDEpiphytes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLECDEpiphytes.Name = "txtLECDEpiphytes";
            this.txtLECDEpiphytes.Size = new System.Drawing.Size(61, 23);
            this.txtLECDEpiphytes.TabIndex = 2;
            // 
            // lblMaxOSSWEpiphyteGrowth
            // 
            this.lblMaxOSSWEpiphyteGrowth.AutoSize = true;
            this.lblMaxOSSWEpiphyteGrowth.Location = new System.Drawing.Point(376, 91);
            this.lblMaxOSSWEpiphyteGrowth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxOSSWEpiphyteGrowth.Name = "lblMaxOSSWEpiphyteGrowth";
            this.lblMaxOSSWEpiphyteGrowth.Size = new System.Drawing.Size(53, 15);
            this.lblMaxOSSWEpiphyteGrowth.TabIndex = 1;
            this.lblMaxOSSWEpiphyteGrowth.Text = "(Lang/d)";
            // 
            // label90
            // 
            this.label90.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label90.Location = new System.Drawing.Point(7, 54);
            this.label90.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(303, 23);
            this.label90.TabIndex = 1;
            this.label90.Text = "Light Extinction Coefficient due to  Epiphytes:";
            this.label90.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLECDEpiphytes
            // 
            this.lblLECDEpiphytes.AutoSize = true;
            this.lblLECDEpiphytes.Location = new System.Drawing.Point(377, 59);
            this.lblLECDEpiphytes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLECDEpiphytes.Name = "lblLECDEpiphytes";
            this.lblLECDEpiphytes.Size = new System.Drawing.Size(61, 15);
            this.lblLECDEpiphytes.TabIndex = 1;
            this.lblLECDEpiphytes.Text = "/(m Chl a)";
            // 
            // lblCCREpiphytes
            // 
            this.lblCCREpiphytes.AutoSize = true;
            this.lblCCREpiphytes.Location = new System.Drawing.Point(377, 27);
            this.lblCCREpiphytes.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCCREpiphytes.Name = "lblCCREpiphytes";
            this.lblCCREpiphytes.Size = new System.Drawing.Size(71, 15);
            this.lblCCREpiphytes.TabIndex = 1;
            this.lblCCREpiphytes.Text = "(gC/mgChl)";
            // 
            // label87
            // 
            this.label87.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label87.Location = new System.Drawing.Point(7, 87);
            this.label87.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(303, 23);
            this.label87.TabIndex = 1;
            this.label87.Text = "Max. Light for Optimum Epiphyte Growth:";
            this.label87.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label89
            // 
            this.label89.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label89.Location = new System.Drawing.Point(7, 22);
            this.label89.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(303, 23);
            this.label89.TabIndex = 1;
            this.label89.Text = "Carbon-to-Chlorophyll Ratio for Epiphytes:";
            this.label89.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.txtETBLLEpiphyte);
            this.groupBox12.Controls.Add(this.txtETAULEpiphyte);
            this.groupBox12.Controls.Add(this.txtLOTRPEpiphyte);
            this.groupBox12.Controls.Add(this.txtUOTRP);
            this.groupBox12.Controls.Add(this.lblLOTRPEpiphyte);
            this.groupBox12.Controls.Add(this.lblUOTRP);
            this.groupBox12.Controls.Add(this.label62);
            this.groupBox12.Controls.Add(this.label63);
            this.groupBox12.Controls.Add(this.txtLOTRP);
            this.groupBox12.Controls.Add(this.label69);
            this.groupBox12.Location = new System.Drawing.Point(479, 173);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(454, 155);
            this.groupBox12.TabIndex = 11;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Epiphyte Temperature Effects (Respiration)";
            // 
            // txtETBLLEpiphyte
            // 
            this.txtETBLLEpiphyte.Location = new System.Drawing.Point(350, 118);
            this.txtETBLLEpiphyte.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtETBLLEpiphyte.Name = "txtETBLLEpiphyte";
            this.txtETBLLEpiphyte.Size = new System.Drawing.Size(61, 23);
            this.txtETBLLEpiphyte.TabIndex = 4;
            // 
            // txtETAULEpiphyte
            // 
            this.txtETAULEpiphyte.Location = new System.Drawing.Point(350, 88);
            this.txtETAULEpiphyte.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtETAULEpiphyte.Name = "txtETAULEpiphyte";
            this.txtETAULEpiphyte.Size = new System.Drawing.Size(61, 23);
            this.txtETAULEpiphyte.TabIndex = 3;
            // 
            // txtLOTRPEpiphyte
            // 
            this.txtLOTRPEpiphyte.Location = new System.Drawing.Point(350, 55);
            this.txtLOTRPEpiphyte.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLOTRPEpiphyte.Name = "txtLOTRPEpiphyte";
            this.txtLOTRPEpiphyte.Size = new System.Drawing.Size(61, 23);
            this.txtLOTRPEpiphyte.TabIndex = 2;
            // 
            // txtUOTRP
            // 
            this.txtUOTRP.Location = new System.Drawing.Point(350, 23);
            this.txtUOTRP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUOTRP.Name = "txtUOTRP";
            this.txtUOTRP.Size = new System.Drawing.Size(61, 23);
            this.txtUOTRP.TabIndex = 1;
            // 
            // lblLOTRPEpiphyte
            // 
            this.lblLOTRPEpiphyte.AutoSize = true;
            this.lblLOTRPEpiphyte.Location = new System.Drawing.Point(418, 60);
            this.lblLOTRPEpiphyte.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLOTRPEpiphyte.Name = "lblLOTRPEpiphyte";
            this.lblLOTRPEpiphyte.Size = new System.Drawing.Size(28, 15);
            this.lblLOTRPEpiphyte.TabIndex = 1;
            this.lblLOTRPEpiphyte.Text = "(°C)";
            // 
            // lblUOTRP
            // 
            this.lblUOTRP.AutoSize = true;
            this.lblUOTRP.Location = new System.Drawing.Point(418, 28);
            this.lblUOTRP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUOTRP.Name = "lblUOTRP";
            this.lblUOTRP.Size = new System.Drawing.Size(28, 15);
            this.lblUOTRP.TabIndex = 1;
            this.lblUOTRP.Text = "(°C)";
            // 
            // label62
            // 
            this.label62.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label62.Location = new System.Drawing.Point(23, 118);
            this.label62.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(324, 23);
            this.label62.TabIndex = 1;
            this.label62.Text = "Effect of Temperature Below Lower Limit:";
            this.label62.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label63
            // 
            this.label63.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label63.Location = new System.Drawing.Point(23, 88);
            this.label63.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(324, 23);
            this.label63.TabIndex = 1;
            this.label63.Text = "Effect of Temperature Above Upper Limit:";
            this.label63.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLOTRP
            // 
            this.txtLOTRP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLOTRP.Location = new System.Drawing.Point(4, 55);
            this.txtLOTRP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtLOTRP.Name = "txtLOTRP";
            this.txtLOTRP.Size = new System.Drawing.Size(344, 23);
            this.txtLOTRP.TabIndex = 1;
            this.txtLOTRP.Text = "Lower Optimal Temperature Range for Production:";
            this.txtLOTRP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label69
            // 
            this.label69.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label69.Location = new System.Drawing.Point(4, 23);
            this.label69.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(344, 23);
            this.label69.TabIndex = 1;
            this.label69.Text = "Upper Optimal Temperature Range for Production:";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.txtETBLL);
            this.groupBox13.Controls.Add(this.txtETAUL);
            this.groupBox13.Controls.Add(this.txtLOTRProduction);
            this.groupBox13.Controls.Add(this.txtUOTRProduction);
            this.groupBox13.Controls.Add(this.lblLOTRProduction);
            this.groupBox13.Controls.Add(this.lblUOTRProduction);
            this.groupBox13.Controls.Add(this.label73);
            this.groupBox13.Controls.Add(this.label74);
            this.groupBox13.Controls.Add(this.label75);
            this.groupBox13.Controls.Add(this.label76);
            this.groupBox13.Location = new System.Drawing.Point(479, 16);
            this.groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Size = new System.Drawing.Size(454, 150);
            this.groupBox13.TabIndex = 9;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Epiphyte Temperature Effects (Growth)";
            // 
            // txtETBLL
            // 
            this.txtETBLL.Location = new System.Drawing.Point(350, 115);
            this.txtETBLL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtETBLL.Name = "txtETBLL";
            this.txtETBLL.Size = new System.Drawing.Size(61, 23);
            this.txtETBLL.TabIndex = 4;
            // 
            // txtETAUL
            // 
            this.txtETAUL.Location = new System.Drawing.Point(350, 84);
            this.txtETAUL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtETAUL.Name = "txtETAUL";
            this.txtETAUL.Size = new System.Drawing.Size(61, 23);
            this.txtETAUL.TabIndex = 3;
            // 
            // txtLOTRProduction
            // 
            this.txtLOTRProduction.Location = new System.Drawing.Point(350, 53);
            this.txtLOTRProduction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLOTRProduction.Name = "txtLOTRProduction";
            this.txtLOTRProduction.Size = new System.Drawing.Size(61, 23);
            this.txtLOTRProduction.TabIndex = 2;
            // 
            // txtUOTRProduction
            // 
            this.txtUOTRProduction.Location = new System.Drawing.Point(350, 22);
            this.txtUOTRProduction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUOTRProduction.Name = "txtUOTRProduction";
            this.txtUOTRProduction.Size = new System.Drawing.Size(61, 23);
            this.txtUOTRProduction.TabIndex = 1;
            // 
            // lblLOTRProduction
            // 
            this.lblLOTRProduction.AutoSize = true;
            this.lblLOTRProduction.Location = new System.Drawing.Point(418, 58);
            this.lblLOTRProduction.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLOTRProduction.Name = "lblLOTRProduction";
            this.lblLOTRProduction.Size = new System.Drawing.Size(28, 15);
            this.lblLOTRProduction.TabIndex = 1;
            this.lblLOTRProduction.Text = "(°C)";
            // 
            // lblUOTRProduction
            // 
            this.lblUOTRProduction.AutoSize = true;
            this.lblUOTRProduction.Location = new System.Drawing.Point(418, 27);
            this.lblUOTRProduction.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUOTRProduction.Name = "lblUOTRProduction";
            this.lblUOTRProduction.Size = new System.Drawing.Size(28, 15);
            this.lblUOTRProduction.TabIndex = 1;
            this.lblUOTRProduction.Text = "(°C)";
            // 
            // label73
            // 
            this.label73.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label73.Location = new System.Drawing.Point(23, 115);
            this.label73.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(324, 23);
            this.label73.TabIndex = 1;
            this.label73.Text = "Effect of Temperature Below Lower Limit:";
            this.label73.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label74
            // 
            this.label74.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label74.Location = new System.Drawing.Point(23, 84);
            this.label74.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(324, 23);
            this.label74.TabIndex = 1;
            this.label74.Text = "Effect of Temperature Above Upper Limit:";
            this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label75
            // 
            this.label75.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label75.Location = new System.Drawing.Point(4, 54);
            this.label75.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(344, 23);
            this.label75.TabIndex = 1;
            this.label75.Text = "Lower Optimal Temperature Range for Production:";
            this.label75.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label76
            // 
            this.label76.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label76.Location = new System.Drawing.Point(4, 22);
            this.label76.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(344, 23);
            this.label76.TabIndex = 1;
            this.label76.Text = "Upper Optimal Temperature Range for Production:";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.txtNHSEpiphytes);
            this.groupBox14.Controls.Add(this.txtNRLREpiphytes);
            this.groupBox14.Controls.Add(this.txtMRREpiphytes);
            this.groupBox14.Controls.Add(this.txtMGREpiphytes);
            this.groupBox14.Controls.Add(this.lblNHSEpiphytes);
            this.groupBox14.Controls.Add(this.lblNRLREpiphytes);
            this.groupBox14.Controls.Add(this.lblMRREpiphytes);
            this.groupBox14.Controls.Add(this.lblMGREpiphytes);
            this.groupBox14.Controls.Add(this.label80);
            this.groupBox14.Controls.Add(this.label81);
            this.groupBox14.Controls.Add(this.label6);
        }

		#endregion InitializeComponent
	}

}
