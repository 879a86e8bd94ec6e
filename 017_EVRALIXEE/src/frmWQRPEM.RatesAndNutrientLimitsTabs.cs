/*
 * Lays out the Rates and Nutrient Limits tabs as group boxes of labeled input fields with unit
 * labels.
 */
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase
    {
        /// <summary>
        /// Besides layout, it hooks the three root-to-shoot carbon radio buttons to their
        /// CheckedChanged handlers.
        /// </summary>
        private void InitializeComponentPart5()
        {
            // Rates Tab
            this.tabPage3.Controls.Add(this.groupBox7);
            this.tabPage3.Controls.Add(this.groupBox6);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(971, 483);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Rates";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.lblMaxLightOSG);
            this.groupBox17.Controls.Add(this.txtConstantIrradiance);
            this.groupBox17.Controls.Add(this.label97);
            this.groupBox17.Controls.Add(this.txtMaxLightOSG);
            this.groupBox17.Controls.Add(this.label27);
            this.groupBox17.Controls.Add(this.txtSSS);
            this.groupBox17.Controls.Add(this.label24);
            this.groupBox17.Controls.Add(this.lblConstantIrradiance);
            this.groupBox17.Controls.Add(this.lblSSS);
            this.groupBox17.Location = new System.Drawing.Point(9, 233);
            this.groupBox17.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox17.Size = new System.Drawing.Size(433, 115);
            this.groupBox17.TabIndex = 5;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Light Limitations";
            // 
            // lblMaxLightOSG
            // 
            this.lblMaxLightOSG.AutoSize = true;
            this.lblMaxLightOSG.Location = new System.Drawing.Point(365, 27);
            this.lblMaxLightOSG.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxLightOSG.Name = "lblMaxLightOSG";
            this.lblMaxLightOSG.Size = new System.Drawing.Size(53, 15);
            this.lblMaxLightOSG.TabIndex = 2;
            this.lblMaxLightOSG.Text = "(Lang/d)";
            // 
            // txtConstantIrradiance
            // 
            this.txtConstantIrradiance.Location = new System.Drawing.Point(302, 82);
            this.txtConstantIrradiance.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtConstantIrradiance.Name = "txtConstantIrradiance";
            this.txtConstantIrradiance.Size = new System.Drawing.Size(61, 23);
            this.txtConstantIrradiance.TabIndex = 3;
            // 
            // label97
            // 
            this.label97.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label97.Location = new System.Drawing.Point(6, 22);
            this.label97.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(293, 23);
            this.label97.TabIndex = 1;
            this.label97.Text = "Maximum Light for Optimum Shoot Growth:";
            this.label97.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxLightOSG
            // 
            this.txtMaxLightOSG.Location = new System.Drawing.Point(302, 22);
            this.txtMaxLightOSG.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxLightOSG.Name = "txtMaxLightOSG";
            this.txtMaxLightOSG.Size = new System.Drawing.Size(61, 23);
            this.txtMaxLightOSG.TabIndex = 1;
            // 
            // label27
            // 
            this.label27.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label27.Location = new System.Drawing.Point(41, 52);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(258, 23);
            this.label27.TabIndex = 1;
            this.label27.Text = "Self-Shading of Shoots:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSSS
            // 
            this.txtSSS.Location = new System.Drawing.Point(302, 52);
            this.txtSSS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSSS.Name = "txtSSS";
            this.txtSSS.Size = new System.Drawing.Size(61, 23);
            this.txtSSS.TabIndex = 2;
            // 
            // label24
            // 
            this.label24.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label24.Location = new System.Drawing.Point(40, 82);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(259, 23);
            this.label24.TabIndex = 1;
            this.label24.Text = "Half-Saturation Constant for Light:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblConstantIrradiance
            // 
            this.lblConstantIrradiance.AutoSize = true;
            this.lblConstantIrradiance.Location = new System.Drawing.Point(365, 87);
            this.lblConstantIrradiance.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblConstantIrradiance.Name = "lblConstantIrradiance";
            this.lblConstantIrradiance.Size = new System.Drawing.Size(53, 15);
            this.lblConstantIrradiance.TabIndex = 1;
            this.lblConstantIrradiance.Text = "(Lang/d)";
            // 
            // lblSSS
            // 
            this.lblSSS.AutoSize = true;
            this.lblSSS.Location = new System.Drawing.Point(365, 57);
            this.lblSSS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSSS.Name = "lblSSS";
            this.lblSSS.Size = new System.Drawing.Size(42, 15);
            this.lblSSS.TabIndex = 1;
            this.lblSSS.Text = "(m²/g)";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.rbLightDependent);
            this.groupBox8.Controls.Add(this.rbxObserved);
            this.groupBox8.Controls.Add(this.rbxConstantRDLP);
            this.groupBox8.Controls.Add(this.txtHSSolarRatio);
            this.groupBox8.Controls.Add(this.txtCCT);
            this.groupBox8.Controls.Add(this.lblHSRSSUnit);
            this.groupBox8.Controls.Add(this.lblCCTUnit);
            this.groupBox8.Controls.Add(this.label32);
            this.groupBox8.Controls.Add(this.lblHSRSS);
            this.groupBox8.Controls.Add(this.lblCCT);
            this.groupBox8.Location = new System.Drawing.Point(455, 233);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(436, 115);
            this.groupBox8.TabIndex = 6;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Root to Shoot Carbon Parameters";
            // 
            // rbLightDependent
            // 
            this.rbLightDependent.AutoSize = true;
            this.rbLightDependent.Location = new System.Drawing.Point(212, 20);
            this.rbLightDependent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbLightDependent.Name = "rbLightDependent";
            this.rbLightDependent.Size = new System.Drawing.Size(113, 19);
            this.rbLightDependent.TabIndex = 3;
            this.rbLightDependent.TabStop = true;
            this.rbLightDependent.Text = "Light Dependent";
            this.rbLightDependent.UseVisualStyleBackColor = true;
            this.rbLightDependent.CheckedChanged += new System.EventHandler(this.rbLightDependent_CheckedChanged);
            // 
            // rbxObserved
            // 
            this.rbxObserved.AutoSize = true;
            this.rbxObserved.Location = new System.Drawing.Point(126, 20);
            this.rbxObserved.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbxObserved.Name = "rbxObserved";
            this.rbxObserved.Size = new System.Drawing.Size(75, 19);
            this.rbxObserved.TabIndex = 2;
            this.rbxObserved.TabStop = true;
            this.rbxObserved.Text = "Observed";
            this.rbxObserved.UseVisualStyleBackColor = true;
            this.rbxObserved.CheckedChanged += new System.EventHandler(this.rbxObserved_CheckedChanged);
            // 
            // rbxConstantRDLP
            // 
            this.rbxConstantRDLP.AutoSize = true;
            this.rbxConstantRDLP.Location = new System.Drawing.Point(12, 20);
            this.rbxConstantRDLP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbxConstantRDLP.Name = "rbxConstantRDLP";
            this.rbxConstantRDLP.Size = new System.Drawing.Size(73, 19);
            this.rbxConstantRDLP.TabIndex = 1;
            this.rbxConstantRDLP.TabStop = true;
            this.rbxConstantRDLP.Text = "Constant";
            this.rbxConstantRDLP.UseVisualStyleBackColor = true;
            this.rbxConstantRDLP.CheckedChanged += new System.EventHandler(this.rbxConstantRDLP_CheckedChanged);
            // 
            // txtHSSolarRatio
            // 
            this.txtHSSolarRatio.Location = new System.Drawing.Point(299, 80);
            this.txtHSSolarRatio.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHSSolarRatio.Name = "txtHSSolarRatio";
            this.txtHSSolarRatio.Size = new System.Drawing.Size(61, 23);
            this.txtHSSolarRatio.TabIndex = 5;
            // 
            // txtCCT
            // 
            this.txtCCT.Location = new System.Drawing.Point(299, 48);
            this.txtCCT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCCT.Name = "txtCCT";
            this.txtCCT.Size = new System.Drawing.Size(61, 23);
            this.txtCCT.TabIndex = 4;
            // 
            // lblHSRSSUnit
            // 
            this.lblHSRSSUnit.AutoSize = true;
            this.lblHSRSSUnit.Location = new System.Drawing.Point(366, 84);
            this.lblHSRSSUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHSRSSUnit.Name = "lblHSRSSUnit";
            this.lblHSRSSUnit.Size = new System.Drawing.Size(53, 15);
            this.lblHSRSSUnit.TabIndex = 1;
            this.lblHSRSSUnit.Text = "(Lang/d)";
            // 
            // lblCCTUnit
            // 
            this.lblCCTUnit.AutoSize = true;
            this.lblCCTUnit.Location = new System.Drawing.Point(366, 53);
            this.lblCCTUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCCTUnit.Name = "lblCCTUnit";
            this.lblCCTUnit.Size = new System.Drawing.Size(60, 15);
            this.lblCCTUnit.TabIndex = 1;
            this.lblCCTUnit.Text = "(gC m²/d)";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(20, 273);
            this.label32.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(0, 15);
            this.label32.TabIndex = 1;
            // 
            // lblHSRSS
            // 
            this.lblHSRSS.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblHSRSS.Location = new System.Drawing.Point(2, 80);
            this.lblHSRSS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHSRSS.Name = "lblHSRSS";
            this.lblHSRSS.Size = new System.Drawing.Size(294, 23);
            this.lblHSRSS.TabIndex = 1;
            this.lblHSRSS.Text = "Half-Saturation Solar Ratio at Shoot Surface:";
            this.lblHSRSS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCCT
            // 
            this.lblCCT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblCCT.Location = new System.Drawing.Point(55, 48);
            this.lblCCT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCCT.Name = "lblCCT";
            this.lblCCT.Size = new System.Drawing.Size(241, 23);
            this.lblCCT.TabIndex = 1;
            this.lblCCT.Text = "Constant Carbon Transport:";
            this.lblCCT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txtLossRRateForPR);
            this.groupBox7.Controls.Add(this.txtNonRLossRateForPR);
            this.groupBox7.Controls.Add(this.txtMaxRRateForPR);
            this.groupBox7.Controls.Add(this.lblLossRRateForPR);
            this.groupBox7.Controls.Add(this.lblNonRLossRateForPR);
            this.groupBox7.Controls.Add(this.lblMaxRRateForPR);
            this.groupBox7.Controls.Add(this.label42);
            this.groupBox7.Controls.Add(this.label43);
            this.groupBox7.Controls.Add(this.label44);
            this.groupBox7.Location = new System.Drawing.Point(455, 10);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(436, 125);
            this.groupBox7.TabIndex = 3;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Root && Detritus Loss Parameters";
            // 
            // txtLossRRateForPR
            // 
            this.txtLossRRateForPR.Location = new System.Drawing.Point(316, 83);
            this.txtLossRRateForPR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLossRRateForPR.Name = "txtLossRRateForPR";
            this.txtLossRRateForPR.Size = new System.Drawing.Size(61, 23);
            this.txtLossRRateForPR.TabIndex = 3;
            // 
            // txtNonRLossRateForPR
            // 
            this.txtNonRLossRateForPR.Location = new System.Drawing.Point(316, 53);
            this.txtNonRLossRateForPR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNonRLossRateForPR.Name = "txtNonRLossRateForPR";
            this.txtNonRLossRateForPR.Size = new System.Drawing.Size(61, 23);
            this.txtNonRLossRateForPR.TabIndex = 2;
            // 
            // txtMaxRRateForPR
            // 
            this.txtMaxRRateForPR.Location = new System.Drawing.Point(316, 23);
            this.txtMaxRRateForPR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxRRateForPR.Name = "txtMaxRRateForPR";
            this.txtMaxRRateForPR.Size = new System.Drawing.Size(61, 23);
            this.txtMaxRRateForPR.TabIndex = 1;
            // 
            // lblLossRRateForPR
            // 
            this.lblLossRRateForPR.AutoSize = true;
            this.lblLossRRateForPR.Location = new System.Drawing.Point(384, 88);
            this.lblLossRRateForPR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLossRRateForPR.Name = "lblLossRRateForPR";
            this.lblLossRRateForPR.Size = new System.Drawing.Size(39, 15);
            this.lblLossRRateForPR.TabIndex = 1;
            this.lblLossRRateForPR.Text = "(/day)";
            // 
            // lblNonRLossRateForPR
            // 
            this.lblNonRLossRateForPR.AutoSize = true;
            this.lblNonRLossRateForPR.Location = new System.Drawing.Point(384, 58);
            this.lblNonRLossRateForPR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNonRLossRateForPR.Name = "lblNonRLossRateForPR";
            this.lblNonRLossRateForPR.Size = new System.Drawing.Size(39, 15);
            this.lblNonRLossRateForPR.TabIndex = 1;
            this.lblNonRLossRateForPR.Text = "(/day)";
            // 
            // lblMaxRRateForPR
            // 
            this.lblMaxRRateForPR.AutoSize = true;
            this.lblMaxRRateForPR.Location = new System.Drawing.Point(384, 28);
            this.lblMaxRRateForPR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxRRateForPR.Name = "lblMaxRRateForPR";
            this.lblMaxRRateForPR.Size = new System.Drawing.Size(39, 15);
            this.lblMaxRRateForPR.TabIndex = 1;
            this.lblMaxRRateForPR.Text = "(/day)";
            // 
            // label42
            // 
            this.label42.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label42.Location = new System.Drawing.Point(8, 83);
            this.label42.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(306, 23);
            this.label42.TabIndex = 1;
            this.label42.Text = "Loss Rate for Plant Detritus:";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label43
            // 
            this.label43.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label43.Location = new System.Drawing.Point(8, 53);
            this.label43.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(306, 23);
            this.label43.TabIndex = 1;
            this.label43.Text = "Non-Respiration Loss Rate for Plant Roots:";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label44
            // 
            this.label44.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label44.Location = new System.Drawing.Point(7, 23);
            this.label44.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(307, 23);
            this.label44.TabIndex = 1;
            this.label44.Text = "Maximum Respiration Rate for Plant Roots:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.txtNPHS);
            this.groupBox6.Controls.Add(this.txtFractionNonRL2D);
            this.groupBox6.Controls.Add(this.txtNonRLostRate);
            this.groupBox6.Controls.Add(this.txtMaxRRate);
            this.groupBox6.Controls.Add(this.txtFracPT2Root);
            this.groupBox6.Controls.Add(this.txtMaxGrowthRate);
            this.groupBox6.Controls.Add(this.lblNPHS);
            this.groupBox6.Controls.Add(this.lblNonRLostRate);
            this.groupBox6.Controls.Add(this.lblMaxRRate);
            this.groupBox6.Controls.Add(this.lblMaxGrowthRate);
            this.groupBox6.Controls.Add(this.label25);
            this.groupBox6.Controls.Add(this.label23);
            this.groupBox6.Controls.Add(this.label21);
            this.groupBox6.Controls.Add(this.label19);
            this.groupBox6.Controls.Add(this.label17);
            this.groupBox6.Controls.Add(this.label15);
            this.groupBox6.Location = new System.Drawing.Point(9, 10);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(433, 216);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Shoot";
            // 
            // txtNPHS
            // 
            this.txtNPHS.Location = new System.Drawing.Point(302, 171);
            this.txtNPHS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNPHS.Name = "txtNPHS";
            this.txtNPHS.Size = new System.Drawing.Size(61, 23);
            this.txtNPHS.TabIndex = 6;
            // 
            // txtFractionNonRL2D
            // 
            this.txtFractionNonRL2D.Location = new System.Drawing.Point(302, 141);
            this.txtFractionNonRL2D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFractionNonRL2D.Name = "txtFractionNonRL2D";
            this.txtFractionNonRL2D.Size = new System.Drawing.Size(61, 23);
            this.txtFractionNonRL2D.TabIndex = 5;
            // 
            // txtNonRLostRate
            // 
            this.txtNonRLostRate.Location = new System.Drawing.Point(302, 111);
            this.txtNonRLostRate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNonRLostRate.Name = "txtNonRLostRate";
            this.txtNonRLostRate.Size = new System.Drawing.Size(61, 23);
            this.txtNonRLostRate.TabIndex = 4;
            // 
            // txtMaxRRate
            // 
            this.txtMaxRRate.Location = new System.Drawing.Point(302, 81);
            this.txtMaxRRate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxRRate.Name = "txtMaxRRate";
            this.txtMaxRRate.Size = new System.Drawing.Size(61, 23);
            this.txtMaxRRate.TabIndex = 3;
            // 
            // txtFracPT2Root
            // 
            this.txtFracPT2Root.Location = new System.Drawing.Point(302, 51);
            this.txtFracPT2Root.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFracPT2Root.Name = "txtFracPT2Root";
            this.txtFracPT2Root.Size = new System.Drawing.Size(61, 23);
            this.txtFracPT2Root.TabIndex = 2;
            // 
            // txtMaxGrowthRate
            // 
            this.txtMaxGrowthRate.Location = new System.Drawing.Point(302, 21);
            this.txtMaxGrowthRate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxGrowthRate.Name = "txtMaxGrowthRate";
            this.txtMaxGrowthRate.Size = new System.Drawing.Size(61, 23);
            this.txtMaxGrowthRate.TabIndex = 1;
            // 
            // lblNPHS
            // 
            this.lblNPHS.AutoSize = true;
            this.lblNPHS.Location = new System.Drawing.Point(365, 175);
            this.lblNPHS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNPHS.Name = "lblNPHS";
            this.lblNPHS.Size = new System.Drawing.Size(56, 15);
            this.lblNPHS.TabIndex = 1;
            this.lblNPHS.Text = "(mg N/L)";
            // 
            // lblNonRLostRate
            // 
            this.lblNonRLostRate.AutoSize = true;
            this.lblNonRLostRate.Location = new System.Drawing.Point(365, 115);
            this.lblNonRLostRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNonRLostRate.Name = "lblNonRLostRate";
            this.lblNonRLostRate.Size = new System.Drawing.Size(39, 15);
            this.lblNonRLostRate.TabIndex = 1;
            this.lblNonRLostRate.Text = "(/day)";
            // 
            // lblMaxRRate
            // 
            this.lblMaxRRate.AutoSize = true;
            this.lblMaxRRate.Location = new System.Drawing.Point(365, 85);
            this.lblMaxRRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxRRate.Name = "lblMaxRRate";
            this.lblMaxRRate.Size = new System.Drawing.Size(39, 15);
            this.lblMaxRRate.TabIndex = 1;
            this.lblMaxRRate.Text = "(/day)";
            // 
            // lblMaxGrowthRate
            // 
            this.lblMaxGrowthRate.AutoSize = true;
            this.lblMaxGrowthRate.Location = new System.Drawing.Point(365, 25);
            this.lblMaxGrowthRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxGrowthRate.Name = "lblMaxGrowthRate";
            this.lblMaxGrowthRate.Size = new System.Drawing.Size(39, 15);
            this.lblMaxGrowthRate.TabIndex = 1;
            this.lblMaxGrowthRate.Text = "(/day)";
            // 
            // label25
            // 
            this.label25.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label25.Location = new System.Drawing.Point(7, 175);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(292, 15);
            this.label25.TabIndex = 1;
            this.label25.Text = "Nitrogen Preference Half-Saturation:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label23.Location = new System.Drawing.Point(7, 145);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(292, 15);
            this.label23.TabIndex = 1;
            this.label23.Text = "Fraction of Non-Respiration Loss to Detritus:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label21.Location = new System.Drawing.Point(7, 115);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(292, 15);
            this.label21.TabIndex = 1;
            this.label21.Text = "Non-Respiration Loss Rate:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label19.Location = new System.Drawing.Point(7, 85);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(292, 15);
            this.label19.TabIndex = 1;
            this.label19.Text = "Maximum Respiration Rate:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label17.Location = new System.Drawing.Point(7, 55);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(292, 15);
            this.label17.TabIndex = 1;
            this.label17.Text = "Fraction of Production Transferred to Roots:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label15.Location = new System.Drawing.Point(7, 21);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(292, 23);
            this.label15.TabIndex = 1;
            this.label15.Text = "Maximum Growth Rate:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage6
            //
            this.tabPage6.Controls.Add(this.groupBox18);
            this.tabPage6.Controls.Add(this.groupBox20);
            this.tabPage6.Controls.Add(this.groupBox21);
            this.tabPage6.Location = new System.Drawing.Point(4, 24);
            this.tabPage6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage6.Size = new System.Drawing.Size(971, 483);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Nutrient Limits";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.txtNHSUW);
            this.groupBox18.Controls.Add(this.txtPHSUW);
            this.groupBox18.Controls.Add(this.label93);
            this.groupBox18.Controls.Add(this.lblPHSUW);
            this.groupBox18.Controls.Add(this.lblNHSUW);
            this.groupBox18.Controls.Add(this.label102);
            this.groupBox18.Location = new System.Drawing.Point(2, 202);
            this.groupBox18.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox18.Size = new System.Drawing.Size(471, 136);
            this.groupBox18.TabIndex = 12;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Half-Saturation Constants for Epiphyte Nutrient Uptake";
            // 
            // txtNHSUW
            // 
            this.txtNHSUW.Location = new System.Drawing.Point(341, 29);
            this.txtNHSUW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNHSUW.Name = "txtNHSUW";
            this.txtNHSUW.Size = new System.Drawing.Size(61, 23);
            this.txtNHSUW.TabIndex = 1;
            // 
            // txtPHSUW
            // 
            this.txtPHSUW.Location = new System.Drawing.Point(341, 63);
            this.txtPHSUW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPHSUW.Name = "txtPHSUW";
            this.txtPHSUW.Size = new System.Drawing.Size(61, 23);
            this.txtPHSUW.TabIndex = 2;
            // 
            // label93
            // 
            this.label93.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label93.Location = new System.Drawing.Point(5, 63);
            this.label93.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(332, 23);
            this.label93.TabIndex = 0;
            this.label93.Text = "Phosphorus Half-Saturation Uptake from Water:";
            this.label93.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPHSUW
            // 
            this.lblPHSUW.AutoSize = true;
            this.lblPHSUW.Location = new System.Drawing.Point(408, 68);
            this.lblPHSUW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPHSUW.Name = "lblPHSUW";
            this.lblPHSUW.Size = new System.Drawing.Size(54, 15);
            this.lblPHSUW.TabIndex = 0;
            this.lblPHSUW.Text = "(mg P/L)";
            // 
            // lblNHSUW
            // 
            this.lblNHSUW.AutoSize = true;
            this.lblNHSUW.Location = new System.Drawing.Point(408, 33);
            this.lblNHSUW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNHSUW.Name = "lblNHSUW";
            this.lblNHSUW.Size = new System.Drawing.Size(56, 15);
            this.lblNHSUW.TabIndex = 0;
            this.lblNHSUW.Text = "(mg N/L)";
            // 
            // label102
            // 
            this.label102.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label102.Location = new System.Drawing.Point(5, 29);
            this.label102.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(332, 23);
            this.label102.TabIndex = 0;
            this.label102.Text = "Nitrogen Half-Saturation Uptake from Water:";
            this.label102.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.txtEPTCR);
            this.groupBox20.Controls.Add(this.txtPRNTCR);
            this.groupBox20.Controls.Add(this.txtENTCR);
            this.groupBox20.Controls.Add(this.txtPSPTCR);
            this.groupBox20.Controls.Add(this.txtEOTCR);
            this.groupBox20.Controls.Add(this.txtPSNTCR);
            this.groupBox20.Controls.Add(this.txtPRPTCR);
            this.groupBox20.Controls.Add(this.txtPSOTCR);
            this.groupBox20.Controls.Add(this.label106);
            this.groupBox20.Controls.Add(this.lblEPTCR);
            this.groupBox20.Controls.Add(this.lblEOTCR);
            this.groupBox20.Controls.Add(this.lblPRPTCR);
            this.groupBox20.Controls.Add(this.lblENTCR);
            this.groupBox20.Controls.Add(this.lblPRNTCR);
            this.groupBox20.Controls.Add(this.lblPSPTCR);
            this.groupBox20.Controls.Add(this.lblPSNTCR);
            this.groupBox20.Controls.Add(this.label107);
            this.groupBox20.Controls.Add(this.label108);
            this.groupBox20.Controls.Add(this.lblPSOTCR);
            this.groupBox20.Controls.Add(this.label113);
            this.groupBox20.Controls.Add(this.label114);
            this.groupBox20.Controls.Add(this.label115);
            this.groupBox20.Controls.Add(this.label109);
            this.groupBox20.Controls.Add(this.label116);
            this.groupBox20.Location = new System.Drawing.Point(481, 29);
            this.groupBox20.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox20.Size = new System.Drawing.Size(439, 309);
            this.groupBox20.TabIndex = 13;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "Stoichiometric Ratios";
            // 
            // txtEPTCR
            // 
            this.txtEPTCR.Location = new System.Drawing.Point(301, 255);
            this.txtEPTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEPTCR.Name = "txtEPTCR";
            this.txtEPTCR.Size = new System.Drawing.Size(61, 23);
            this.txtEPTCR.TabIndex = 8;
            // 
            // txtPRNTCR
            // 
            this.txtPRNTCR.Location = new System.Drawing.Point(301, 123);
            this.txtPRNTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPRNTCR.Name = "txtPRNTCR";
            this.txtPRNTCR.Size = new System.Drawing.Size(61, 23);
            this.txtPRNTCR.TabIndex = 4;
            // 
            // txtENTCR
            // 
            this.txtENTCR.Location = new System.Drawing.Point(301, 223);
            this.txtENTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtENTCR.Name = "txtENTCR";
            this.txtENTCR.Size = new System.Drawing.Size(61, 23);
            this.txtENTCR.TabIndex = 7;
            // 
            // txtPSPTCR
            // 
            this.txtPSPTCR.Location = new System.Drawing.Point(301, 91);
            this.txtPSPTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPSPTCR.Name = "txtPSPTCR";
            this.txtPSPTCR.Size = new System.Drawing.Size(61, 23);
            this.txtPSPTCR.TabIndex = 3;
            // 
            // txtEOTCR
            // 
            this.txtEOTCR.Location = new System.Drawing.Point(301, 189);
            this.txtEOTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEOTCR.Name = "txtEOTCR";
            this.txtEOTCR.Size = new System.Drawing.Size(61, 23);
            this.txtEOTCR.TabIndex = 6;
            // 
            // txtPSNTCR
            // 
            this.txtPSNTCR.Location = new System.Drawing.Point(301, 58);
            this.txtPSNTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPSNTCR.Name = "txtPSNTCR";
            this.txtPSNTCR.Size = new System.Drawing.Size(61, 23);
            this.txtPSNTCR.TabIndex = 2;
            // 
            // txtPRPTCR
            // 
            this.txtPRPTCR.Location = new System.Drawing.Point(301, 157);
            this.txtPRPTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPRPTCR.Name = "txtPRPTCR";
            this.txtPRPTCR.Size = new System.Drawing.Size(61, 23);
            this.txtPRPTCR.TabIndex = 5;
            // 
            // txtPSOTCR
            // 
            this.txtPSOTCR.Location = new System.Drawing.Point(301, 25);
            this.txtPSOTCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPSOTCR.Name = "txtPSOTCR";
            this.txtPSOTCR.Size = new System.Drawing.Size(61, 23);
            this.txtPSOTCR.TabIndex = 1;
            // 
            // label106
            // 
            this.label106.Location = new System.Drawing.Point(18, 255);
            this.label106.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(280, 23);
            this.label106.TabIndex = 0;
            this.label106.Text = "Epiphyte Phosphorus to Carbon Ratio:";
            this.label106.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblEPTCR
            // 
            this.lblEPTCR.AutoSize = true;
            this.lblEPTCR.Location = new System.Drawing.Point(369, 260);
            this.lblEPTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEPTCR.Name = "lblEPTCR";
            this.lblEPTCR.Size = new System.Drawing.Size(55, 15);
            this.lblEPTCR.TabIndex = 0;
            this.lblEPTCR.Text = "(g P/g C)";
            // 
            // lblEOTCR
            // 
            this.lblEOTCR.AutoSize = true;
            this.lblEOTCR.Location = new System.Drawing.Point(369, 194);
            this.lblEOTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEOTCR.Name = "lblEOTCR";
            this.lblEOTCR.Size = new System.Drawing.Size(61, 15);
            this.lblEOTCR.TabIndex = 0;
            this.lblEOTCR.Text = "(g O₂/g C)";
            // 
            // lblPRPTCR
            // 
            this.lblPRPTCR.AutoSize = true;
            this.lblPRPTCR.Location = new System.Drawing.Point(369, 162);
            this.lblPRPTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPRPTCR.Name = "lblPRPTCR";
            this.lblPRPTCR.Size = new System.Drawing.Size(55, 15);
            this.lblPRPTCR.TabIndex = 0;
            this.lblPRPTCR.Text = "(g P/g C)";
            // 
            // lblENTCR
            // 
            this.lblENTCR.AutoSize = true;
            this.lblENTCR.Location = new System.Drawing.Point(369, 227);
            this.lblENTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblENTCR.Name = "lblENTCR";
            this.lblENTCR.Size = new System.Drawing.Size(57, 15);
            this.lblENTCR.TabIndex = 0;
            this.lblENTCR.Text = "(g N/g C)";
            // 
            // lblPRNTCR
            // 
            this.lblPRNTCR.AutoSize = true;
            this.lblPRNTCR.Location = new System.Drawing.Point(369, 128);
            this.lblPRNTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPRNTCR.Name = "lblPRNTCR";
            this.lblPRNTCR.Size = new System.Drawing.Size(57, 15);
            this.lblPRNTCR.TabIndex = 0;
            this.lblPRNTCR.Text = "(g N/g C)";
            // 
            // lblPSPTCR
            // 
            this.lblPSPTCR.AutoSize = true;
            this.lblPSPTCR.Location = new System.Drawing.Point(369, 96);
            this.lblPSPTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPTCR.Name = "lblPSPTCR";
            this.lblPSPTCR.Size = new System.Drawing.Size(55, 15);
            this.lblPSPTCR.TabIndex = 0;
            this.lblPSPTCR.Text = "(g P/g C)";
            // 
            // lblPSNTCR
            // 
            this.lblPSNTCR.AutoSize = true;
            this.lblPSNTCR.Location = new System.Drawing.Point(369, 62);
            this.lblPSNTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSNTCR.Name = "lblPSNTCR";
            this.lblPSNTCR.Size = new System.Drawing.Size(57, 15);
            this.lblPSNTCR.TabIndex = 0;
            this.lblPSNTCR.Text = "(g N/g C)";
            // 
            // label107
            // 
            this.label107.Location = new System.Drawing.Point(36, 223);
            this.label107.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(261, 23);
            this.label107.TabIndex = 0;
            this.label107.Text = "Epiphyte Nitrogen to Carbon Ratio:";
            this.label107.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label108
            // 
            this.label108.Location = new System.Drawing.Point(41, 189);
            this.label108.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(257, 23);
            this.label108.TabIndex = 0;
            this.label108.Text = "Epiphyte Oxygen to Carbon Ratio:";
            this.label108.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPSOTCR
            // 
            this.lblPSOTCR.AutoSize = true;
            this.lblPSOTCR.Location = new System.Drawing.Point(369, 30);
            this.lblPSOTCR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSOTCR.Name = "lblPSOTCR";
            this.lblPSOTCR.Size = new System.Drawing.Size(61, 15);
            this.lblPSOTCR.TabIndex = 0;
            this.lblPSOTCR.Text = "(g O₂/g C)";
            // 
            // label113
            // 
            this.label113.Location = new System.Drawing.Point(26, 123);
            this.label113.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(272, 23);
            this.label113.TabIndex = 0;
            this.label113.Text = "Plant Root Nitrogen to Carbon Ratio:";
            this.label113.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label114
            // 
            this.label114.Location = new System.Drawing.Point(5, 91);
            this.label114.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label114.Name = "label114";
            this.label114.Size = new System.Drawing.Size(293, 23);
            this.label114.TabIndex = 0;
            this.label114.Text = "Plant Shoot Phosphorus to Carbon Ratio:";
            this.label114.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label115
            // 
            this.label115.Location = new System.Drawing.Point(20, 58);
            this.label115.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label115.Name = "label115";
            this.label115.Size = new System.Drawing.Size(278, 23);
            this.label115.TabIndex = 0;
            this.label115.Text = "Plant Shoot Nitrogen to Carbon Ratio:";
            this.label115.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label109
            // 
            this.label109.Location = new System.Drawing.Point(7, 157);
            this.label109.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(290, 23);
            this.label109.TabIndex = 0;
            this.label109.Text = "Plant Root Phosphorus to Carbon Ratio:";
            this.label109.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label116
            // 
            this.label116.Location = new System.Drawing.Point(24, 25);
            this.label116.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label116.Name = "label116";
            this.label116.Size = new System.Drawing.Size(273, 23);
            this.label116.TabIndex = 0;
            this.label116.Text = "Plant Shoot Oxygen to Carbon Ratio:";
            this.label116.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.txtPHSUFB);
            this.groupBox21.Controls.Add(this.txtPHSUFW);
            this.groupBox21.Controls.Add(this.txtNHSUFB);
            this.groupBox21.Controls.Add(this.txtNHSUFW);
            this.groupBox21.Controls.Add(this.lblPHSUFB);
            this.groupBox21.Controls.Add(this.lblPHSUFW);
            this.groupBox21.Controls.Add(this.lblNHSUFB);
            this.groupBox21.Controls.Add(this.lblNHSUFW);
            this.groupBox21.Controls.Add(this.label122);
            this.groupBox21.Controls.Add(this.label123);
            this.groupBox21.Controls.Add(this.label124);
            this.groupBox21.Controls.Add(this.label125);
            this.groupBox21.Location = new System.Drawing.Point(2, 29);
            this.groupBox21.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Size = new System.Drawing.Size(471, 166);
            this.groupBox21.TabIndex = 11;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Epiphyte Growth Respiration And Loss Parameters";
            // 
            // txtPHSUFB
            // 
            this.txtPHSUFB.Location = new System.Drawing.Point(341, 126);
            this.txtPHSUFB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPHSUFB.Name = "txtPHSUFB";
            this.txtPHSUFB.Size = new System.Drawing.Size(61, 23);
            this.txtPHSUFB.TabIndex = 4;
            // 
            // txtPHSUFW
            // 
            this.txtPHSUFW.Location = new System.Drawing.Point(341, 93);
            this.txtPHSUFW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPHSUFW.Name = "txtPHSUFW";
            this.txtPHSUFW.Size = new System.Drawing.Size(61, 23);
            this.txtPHSUFW.TabIndex = 3;
            // 
            // txtNHSUFB
            // 
            this.txtNHSUFB.Location = new System.Drawing.Point(341, 60);
            this.txtNHSUFB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNHSUFB.Name = "txtNHSUFB";
            this.txtNHSUFB.Size = new System.Drawing.Size(61, 23);
            this.txtNHSUFB.TabIndex = 2;
            // 
            // txtNHSUFW
            // 
            this.txtNHSUFW.Location = new System.Drawing.Point(341, 28);
            this.txtNHSUFW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNHSUFW.Name = "txtNHSUFW";
            this.txtNHSUFW.Size = new System.Drawing.Size(61, 23);
            this.txtNHSUFW.TabIndex = 1;
            // 
            // lblPHSUFB
            // 
            this.lblPHSUFB.AutoSize = true;
            this.lblPHSUFB.Location = new System.Drawing.Point(407, 130);
            this.lblPHSUFB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPHSUFB.Name = "lblPHSUFB";
            this.lblPHSUFB.Size = new System.Drawing.Size(54, 15);
            this.lblPHSUFB.TabIndex = 0;
            this.lblPHSUFB.Text = "(mg P/L)";
            // 
            // lblPHSUFW
            // 
            this.lblPHSUFW.AutoSize = true;
        }
    }
}
