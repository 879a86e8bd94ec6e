/*
 * Lays out the growth, metabolism and predation tabs and hooks up handlers for checkbox and
 * fraction-field changes.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.EE;

public partial class frmAlgalGroup : frmBase
{
    private void InitializeComponentPart2()
    {
        txtANCZ.Location = new System.Drawing.Point(471, 47);
        txtANCZ.Margin = new Padding(2);
        txtANCZ.Name = "txtANCZ";
        txtANCZ.Size = new System.Drawing.Size(87, 23);
        txtANCZ.TabIndex = 1;
        // 
        // label14
        // 
        label14.Location = new System.Drawing.Point(114, 16);
        label14.Margin = new Padding(2, 0, 2, 0);
        label14.Name = "label14";
        label14.Size = new System.Drawing.Size(352, 29);
        label14.TabIndex = 3;
        label14.Text = "Carbon to Chlorophyll Ratio (mg C/μg Chl):";
        label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label4
        // 
        label4.Location = new System.Drawing.Point(190, 72);
        label4.Margin = new Padding(2, 0, 2, 0);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(276, 29);
        label4.TabIndex = 0;
        label4.Text = "Silica to Carbon Ratio (gSi/gC):";
        label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label3
        // 
        label3.Location = new System.Drawing.Point(111, 99);
        label3.Margin = new Padding(2, 0, 2, 0);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(356, 29);
        label3.TabIndex = 0;
        label3.Text = "Factor to Modify Phosphorus to Carbon Ratio:";
        label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label2
        // 
        label2.Location = new System.Drawing.Point(174, 44);
        label2.Margin = new Padding(2, 0, 2, 0);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(293, 29);
        label2.TabIndex = 0;
        label2.Text = "Nitrogen to Carbon Ratio (gN/gC):";
        label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tabGrowth
        // 
        tabGrowth.Controls.Add(groupBox5);
        tabGrowth.Controls.Add(grbGrowthAlg);
        tabGrowth.Location = new System.Drawing.Point(4, 24);
        tabGrowth.Margin = new Padding(2);
        tabGrowth.Name = "tabGrowth";
        tabGrowth.Padding = new Padding(2);
        tabGrowth.Size = new System.Drawing.Size(896, 452);
        tabGrowth.TabIndex = 1;
        tabGrowth.Text = "Growth";
        tabGrowth.UseVisualStyleBackColor = true;
        // 
        // groupBox5
        // 
        groupBox5.Controls.Add(txtTMZG1);
        groupBox5.Controls.Add(txtKTGZ2);
        groupBox5.Controls.Add(txtKTGZ1);
        groupBox5.Controls.Add(txtTMZG2);
        groupBox5.Controls.Add(label50);
        groupBox5.Controls.Add(label52);
        groupBox5.Controls.Add(label51);
        groupBox5.Controls.Add(label53);
        groupBox5.Location = new System.Drawing.Point(124, 283);
        groupBox5.Margin = new Padding(2);
        groupBox5.Name = "groupBox5";
        groupBox5.Padding = new Padding(2);
        groupBox5.Size = new System.Drawing.Size(581, 137);
        groupBox5.TabIndex = 13;
        groupBox5.TabStop = false;
        groupBox5.Text = "Optimal Temperature Options";
        // 
        // txtTMZG1
        // 
        txtTMZG1.Location = new System.Drawing.Point(469, 22);
        txtTMZG1.Margin = new Padding(2);
        txtTMZG1.Name = "txtTMZG1";
        txtTMZG1.Size = new System.Drawing.Size(87, 23);
        txtTMZG1.TabIndex = 12;
        // 
        // txtKTGZ2
        // 
        txtKTGZ2.Location = new System.Drawing.Point(469, 105);
        txtKTGZ2.Margin = new Padding(2);
        txtKTGZ2.Name = "txtKTGZ2";
        txtKTGZ2.Size = new System.Drawing.Size(87, 23);
        txtKTGZ2.TabIndex = 12;
        // 
        // txtKTGZ1
        // 
        txtKTGZ1.Location = new System.Drawing.Point(469, 77);
        txtKTGZ1.Margin = new Padding(2);
        txtKTGZ1.Name = "txtKTGZ1";
        txtKTGZ1.Size = new System.Drawing.Size(87, 23);
        txtKTGZ1.TabIndex = 12;
        // 
        // txtTMZG2
        // 
        txtTMZG2.Location = new System.Drawing.Point(469, 50);
        txtTMZG2.Margin = new Padding(2);
        txtTMZG2.Name = "txtTMZG2";
        txtTMZG2.Size = new System.Drawing.Size(87, 23);
        txtTMZG2.TabIndex = 12;
        // 
        // label50
        // 
        label50.Location = new System.Drawing.Point(114, 17);
        label50.Margin = new Padding(2, 0, 2, 0);
        label50.Name = "label50";
        label50.Size = new System.Drawing.Size(350, 29);
        label50.TabIndex = 11;
        label50.Text = "Optimal Temperature Lower Bound (℃):";
        label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label52
        // 
        label52.Location = new System.Drawing.Point(9, 73);
        label52.Margin = new Padding(2, 0, 2, 0);
        label52.Name = "label52";
        label52.Size = new System.Drawing.Size(455, 29);
        label52.TabIndex = 11;
        label52.Text = "Temperature Effect Coefficient Below Optimal Range (1/℃²):";
        label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label51
        // 
        label51.Location = new System.Drawing.Point(114, 45);
        label51.Margin = new Padding(2, 0, 2, 0);
        label51.Name = "label51";
        label51.Size = new System.Drawing.Size(350, 29);
        label51.TabIndex = 11;
        label51.Text = "Optimal Temperature Upper Bound (℃):";
        label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label53
        // 
        label53.Location = new System.Drawing.Point(13, 100);
        label53.Margin = new Padding(2, 0, 2, 0);
        label53.Name = "label53";
        label53.Size = new System.Drawing.Size(451, 29);
        label53.TabIndex = 11;
        label53.Text = "Temperature Effect Coefficient Above Optimal Range (1/℃²):";
        label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // grbGrowthAlg
        // 
        grbGrowthAlg.Controls.Add(pnlActinobacteria);
        grbGrowthAlg.Controls.Add(cbxActinobacteria1);
        grbGrowthAlg.Controls.Add(txtCTZ);
        grbGrowthAlg.Controls.Add(txtGrowthRate);
        grbGrowthAlg.Controls.Add(txtKHCZ);
        grbGrowthAlg.Controls.Add(txtNHalfSat);
        grbGrowthAlg.Controls.Add(txtNFixRelGrowth);
        grbGrowthAlg.Controls.Add(txtGrowthO22_2_C);
        grbGrowthAlg.Controls.Add(txtOptimalDepth);
        grbGrowthAlg.Controls.Add(txtPHalfSat);
        grbGrowthAlg.Controls.Add(label22);
        grbGrowthAlg.Controls.Add(label56);
        grbGrowthAlg.Controls.Add(label17);
        grbGrowthAlg.Controls.Add(lblNFixRelGrowth);
        grbGrowthAlg.Controls.Add(label21);
        grbGrowthAlg.Controls.Add(label8);
        grbGrowthAlg.Controls.Add(label18);
        grbGrowthAlg.Controls.Add(label16);
        grbGrowthAlg.Location = new System.Drawing.Point(124, 22);
        grbGrowthAlg.Margin = new Padding(2);
        grbGrowthAlg.Name = "grbGrowthAlg";
        grbGrowthAlg.Padding = new Padding(2);
        grbGrowthAlg.Size = new System.Drawing.Size(581, 256);
        grbGrowthAlg.TabIndex = 13;
        grbGrowthAlg.TabStop = false;
        grbGrowthAlg.Text = "Growth Parameters";
        // 
        // pnlActinobacteria
        // 
        pnlActinobacteria.Controls.Add(txtDOHalfSat);
        pnlActinobacteria.Controls.Add(label123);
        pnlActinobacteria.Controls.Add(txtPOCHalfSat);
        pnlActinobacteria.Controls.Add(label120);
        pnlActinobacteria.Location = new System.Drawing.Point(9, 55);
        pnlActinobacteria.Name = "pnlActinobacteria";
        pnlActinobacteria.Size = new System.Drawing.Size(567, 190);
        pnlActinobacteria.TabIndex = 14;
        // 
        // txtDOHalfSat
        // 
        txtDOHalfSat.Location = new System.Drawing.Point(460, 2);
        txtDOHalfSat.Margin = new Padding(2);
        txtDOHalfSat.Name = "txtDOHalfSat";
        txtDOHalfSat.Size = new System.Drawing.Size(87, 23);
        txtDOHalfSat.TabIndex = 12;
        // 
        // label123
        // 
        label123.Location = new System.Drawing.Point(119, -2);
        label123.Margin = new Padding(2, 0, 2, 0);
        label123.Name = "label123";
        label123.Size = new System.Drawing.Size(336, 29);
        label123.TabIndex = 11;
        label123.Text = "Dissolved Oxygen Half-Saturation (mg/L):";
        label123.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtPOCHalfSat
        // 
        txtPOCHalfSat.Location = new System.Drawing.Point(460, 34);
        txtPOCHalfSat.Margin = new Padding(2);
        txtPOCHalfSat.Name = "txtPOCHalfSat";
        txtPOCHalfSat.Size = new System.Drawing.Size(87, 23);
        txtPOCHalfSat.TabIndex = 12;
        // 
        // label120
        // 
        label120.Location = new System.Drawing.Point(119, 30);
        label120.Margin = new Padding(2, 0, 2, 0);
        label120.Name = "label120";
        label120.Size = new System.Drawing.Size(336, 29);
        label120.TabIndex = 11;
        label120.Text = "Particulate Organic Carbon Half-Saturation (mg/L):";
        label120.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // cbxActinobacteria1
        // 
        cbxActinobacteria1.Location = new System.Drawing.Point(24, 25);
        cbxActinobacteria1.Margin = new Padding(2);
        cbxActinobacteria1.Name = "cbxActinobacteria1";
        cbxActinobacteria1.RightToLeft = RightToLeft.No;
        cbxActinobacteria1.Size = new System.Drawing.Size(154, 23);
        cbxActinobacteria1.TabIndex = 13;
        cbxActinobacteria1.Text = "Actinobacteria";
        cbxActinobacteria1.UseVisualStyleBackColor = true;
        cbxActinobacteria1.CheckedChanged += cbxActinobacteria1_CheckedChanged;
        // 
        // txtCTZ
        // 
        txtCTZ.Location = new System.Drawing.Point(469, 194);
        txtCTZ.Margin = new Padding(2);
        txtCTZ.Name = "txtCTZ";
        txtCTZ.Size = new System.Drawing.Size(87, 23);
        txtCTZ.TabIndex = 12;
        toolTip1.SetToolTip(txtCTZ, "0 to deactivate");
        // 
        // txtGrowthRate
        // 
        txtGrowthRate.Location = new System.Drawing.Point(469, 25);
        txtGrowthRate.Margin = new Padding(2);
        txtGrowthRate.Name = "txtGrowthRate";
        txtGrowthRate.Size = new System.Drawing.Size(87, 23);
        txtGrowthRate.TabIndex = 12;
        // 
        // txtKHCZ
        // 
        txtKHCZ.Location = new System.Drawing.Point(469, 222);
        txtKHCZ.Margin = new Padding(2);
        txtKHCZ.Name = "txtKHCZ";
        txtKHCZ.Size = new System.Drawing.Size(87, 23);
        txtKHCZ.TabIndex = 12;
        toolTip1.SetToolTip(txtKHCZ, "0 to deactivate");
        // 
        // txtNHalfSat
        // 
        txtNHalfSat.Location = new System.Drawing.Point(469, 138);
        txtNHalfSat.Margin = new Padding(2);
        txtNHalfSat.Name = "txtNHalfSat";
        txtNHalfSat.Size = new System.Drawing.Size(87, 23);
        txtNHalfSat.TabIndex = 12;
        // 
        // txtNFixRelGrowth
        // 
        txtNFixRelGrowth.Location = new System.Drawing.Point(469, 166);
        txtNFixRelGrowth.Margin = new Padding(2);
        txtNFixRelGrowth.Name = "txtNFixRelGrowth";
        txtNFixRelGrowth.Size = new System.Drawing.Size(87, 23);
        txtNFixRelGrowth.TabIndex = 12;
        toolTip1.SetToolTip(txtNFixRelGrowth, "Growth rate relative to maximum when the group relies on N2 fixation alone (0 to 1).\r\n0 = does not fix N2, 1 = never nitrogen-limited.\r\nA fixer needs a Nitrogen Half-Saturation > 0. Actinobacteria cannot fix N2.");
        // 
        // txtGrowthO22_2_C
        // 
        txtGrowthO22_2_C.Location = new System.Drawing.Point(469, 83);
        txtGrowthO22_2_C.Margin = new Padding(2);
        txtGrowthO22_2_C.Name = "txtGrowthO22_2_C";
        txtGrowthO22_2_C.Size = new System.Drawing.Size(87, 23);
        txtGrowthO22_2_C.TabIndex = 12;
        // 
        // txtOptimalDepth
        // 
        txtOptimalDepth.Location = new System.Drawing.Point(469, 55);
        txtOptimalDepth.Margin = new Padding(2);
        txtOptimalDepth.Name = "txtOptimalDepth";
        txtOptimalDepth.Size = new System.Drawing.Size(87, 23);
        txtOptimalDepth.TabIndex = 12;
        // 
        // txtPHalfSat
        // 
        txtPHalfSat.Location = new System.Drawing.Point(469, 110);
        txtPHalfSat.Margin = new Padding(2);
        txtPHalfSat.Name = "txtPHalfSat";
        txtPHalfSat.Size = new System.Drawing.Size(87, 23);
        txtPHalfSat.TabIndex = 12;
        // 
        // label22
        // 
        label22.Location = new System.Drawing.Point(13, 217);
        label22.Margin = new Padding(2, 0, 2, 0);
        label22.Name = "label22";
        label22.Size = new System.Drawing.Size(451, 29);
        label22.TabIndex = 11;
        label22.Text = "Salinity at which Microcystis is Halved (cyanobacteria) (ppt):";
        label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label56
        // 
        label56.Location = new System.Drawing.Point(128, 21);
        label56.Margin = new Padding(2, 0, 2, 0);
        label56.Name = "label56";
        label56.Size = new System.Drawing.Size(336, 29);
        label56.TabIndex = 11;
        label56.Text = "Maximum Growth Rate (1/day):";
        label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label17
        // 
        label17.Location = new System.Drawing.Point(128, 134);
        label17.Margin = new Padding(2, 0, 2, 0);
        label17.Name = "label17";
        label17.Size = new System.Drawing.Size(336, 29);
        label17.TabIndex = 11;
        label17.Text = "Nitrogen Half-Saturation (mg/L):";
        label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // lblNFixRelGrowth
        // 
        lblNFixRelGrowth.Location = new System.Drawing.Point(128, 161);
        lblNFixRelGrowth.Margin = new Padding(2, 0, 2, 0);
        lblNFixRelGrowth.Name = "lblNFixRelGrowth";
        lblNFixRelGrowth.Size = new System.Drawing.Size(336, 29);
        lblNFixRelGrowth.TabIndex = 11;
        lblNFixRelGrowth.Text = "N2 Fixation Relative Growth (0 = none):";
        lblNFixRelGrowth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label21
        // 
        label21.Location = new System.Drawing.Point(128, 189);
        label21.Margin = new Padding(2, 0, 2, 0);
        label21.Name = "label21";
        label21.Size = new System.Drawing.Size(336, 29);
        label21.TabIndex = 11;
        label21.Text = "Silica Half-Saturation (diatoms) (mg/L):";
        label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label8
        // 
        label8.Location = new System.Drawing.Point(128, 50);
        label8.Margin = new Padding(2, 0, 2, 0);
        label8.Name = "label8";
        label8.Size = new System.Drawing.Size(336, 29);
        label8.TabIndex = 11;
        label8.Text = "Optimal Depth for Growth (m):";
        label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label18
        // 
        label18.Location = new System.Drawing.Point(128, 106);
        label18.Margin = new Padding(2, 0, 2, 0);
        label18.Name = "label18";
        label18.Size = new System.Drawing.Size(336, 29);
        label18.TabIndex = 11;
        label18.Text = "Phosphorus Half-Saturation (mg/L):";
        label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label16
        // 
        label16.Location = new System.Drawing.Point(128, 78);
        label16.Margin = new Padding(2, 0, 2, 0);
        label16.Name = "label16";
        label16.Size = new System.Drawing.Size(336, 29);
        label16.TabIndex = 11;
        label16.Text = "Photosynthesis Oxygen-to-Carbon Ratio:";
        label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tabMetabolism
        // 
        tabMetabolism.Controls.Add(groupBox4);
        tabMetabolism.Controls.Add(groupBox10);
        tabMetabolism.Controls.Add(groupBox13);
        tabMetabolism.Controls.Add(groupBox9);
        tabMetabolism.Location = new System.Drawing.Point(4, 24);
        tabMetabolism.Margin = new Padding(2);
        tabMetabolism.Name = "tabMetabolism";
        tabMetabolism.Padding = new Padding(2);
        tabMetabolism.Size = new System.Drawing.Size(896, 452);
        tabMetabolism.TabIndex = 3;
        tabMetabolism.Text = "Basal Metabolism";
        tabMetabolism.UseVisualStyleBackColor = true;
        // 
        // groupBox4
        // 
        groupBox4.Controls.Add(txtBMTotalSilica);
        groupBox4.Controls.Add(txtBMTotalP);
        groupBox4.Controls.Add(label25);
        groupBox4.Controls.Add(txtBMTotalN);
        groupBox4.Controls.Add(label24);
        groupBox4.Controls.Add(txtFSAR);
        groupBox4.Controls.Add(txtFPIR);
        groupBox4.Controls.Add(txtFNIR);
        groupBox4.Controls.Add(txtFSPR);
        groupBox4.Controls.Add(txtFPDR);
        groupBox4.Controls.Add(txtFNDR);
        groupBox4.Controls.Add(txtFPRR);
        groupBox4.Controls.Add(txtFNRR);
        groupBox4.Controls.Add(txtFPLR);
        groupBox4.Controls.Add(txtFNLR);
        groupBox4.Controls.Add(label75);
        groupBox4.Controls.Add(label74);
        groupBox4.Controls.Add(label73);
        groupBox4.Controls.Add(label45);
        groupBox4.Controls.Add(label54);
        groupBox4.Controls.Add(label57);
        groupBox4.Controls.Add(label59);
        groupBox4.Controls.Add(label60);
        groupBox4.Controls.Add(label61);
        groupBox4.Controls.Add(label62);
        groupBox4.Controls.Add(label63);
        groupBox4.Controls.Add(label64);
        groupBox4.Controls.Add(label65);
        groupBox4.Location = new System.Drawing.Point(5, 66);
        groupBox4.Margin = new Padding(2);
        groupBox4.Name = "groupBox4";
        groupBox4.Padding = new Padding(2);
        groupBox4.Size = new System.Drawing.Size(890, 247);
        groupBox4.TabIndex = 24;
        groupBox4.TabStop = false;
        groupBox4.Text = "Basal Metabolism Nutrient Fractions";
        groupBox4.Enter += groupBox4_Enter;
        // 
        // txtBMTotalSilica
        // 
        txtBMTotalSilica.Location = new System.Drawing.Point(293, 218);
        txtBMTotalSilica.Margin = new Padding(2);
        txtBMTotalSilica.Name = "txtBMTotalSilica";
        txtBMTotalSilica.ReadOnly = true;
        txtBMTotalSilica.Size = new System.Drawing.Size(87, 23);
        txtBMTotalSilica.TabIndex = 19;
        txtBMTotalSilica.Text = "1";
        // 
        // txtBMTotalP
        // 
        txtBMTotalP.Location = new System.Drawing.Point(793, 135);
        txtBMTotalP.Margin = new Padding(2);
        txtBMTotalP.Name = "txtBMTotalP";
        txtBMTotalP.ReadOnly = true;
        txtBMTotalP.Size = new System.Drawing.Size(87, 23);
        txtBMTotalP.TabIndex = 19;
        txtBMTotalP.Text = "1";
        // 
        // label25
        // 
        label25.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        label25.Location = new System.Drawing.Point(181, 600);
        label25.Margin = new Padding(2, 0, 2, 0);
        label25.Name = "label25";
        label25.Size = new System.Drawing.Size(518, 29);
        label25.TabIndex = 8;
        label25.Text = "Reference temperature for basal metabolism (℃):";
        label25.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // txtBMTotalN
        // 
        txtBMTotalN.Location = new System.Drawing.Point(293, 135);
        txtBMTotalN.Margin = new Padding(2);
        txtBMTotalN.Name = "txtBMTotalN";
        txtBMTotalN.ReadOnly = true;
        txtBMTotalN.Size = new System.Drawing.Size(87, 23);
        txtBMTotalN.TabIndex = 19;
        txtBMTotalN.Text = "1";
        // 
        // label24
        // 
        label24.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        label24.Location = new System.Drawing.Point(246, 635);
        label24.Margin = new Padding(2, 0, 2, 0);
        label24.Name = "label24";
        label24.Size = new System.Drawing.Size(454, 29);
        label24.TabIndex = 7;
        label24.Text = "Effect of temperature on metabolism (1/℃):";
        label24.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // txtFSAR
        // 
        txtFSAR.Location = new System.Drawing.Point(293, 190);
        txtFSAR.Margin = new Padding(2);
        txtFSAR.Name = "txtFSAR";
        txtFSAR.Size = new System.Drawing.Size(87, 23);
        txtFSAR.TabIndex = 15;
        txtFSAR.TextChanged += txtFSAR_TextChanged;
        // 
        // txtFPIR
        // 
        txtFPIR.Location = new System.Drawing.Point(793, 107);
        txtFPIR.Margin = new Padding(2);
        txtFPIR.Name = "txtFPIR";
        txtFPIR.Size = new System.Drawing.Size(87, 23);
        txtFPIR.TabIndex = 15;
        txtFPIR.TextChanged += txtFPIR_TextChanged;
        // 
        // txtFNIR
        // 
        txtFNIR.Location = new System.Drawing.Point(293, 107);
        txtFNIR.Margin = new Padding(2);
        txtFNIR.Name = "txtFNIR";
        txtFNIR.Size = new System.Drawing.Size(87, 23);
        txtFNIR.TabIndex = 15;
        txtFNIR.TextChanged += txtFNIR_TextChanged;
        // 
        // txtFSPR
        // 
        txtFSPR.Location = new System.Drawing.Point(293, 163);
        txtFSPR.Margin = new Padding(2);
        txtFSPR.Name = "txtFSPR";
        txtFSPR.Size = new System.Drawing.Size(87, 23);
        txtFSPR.TabIndex = 15;
        txtFSPR.TextChanged += txtFSPR_TextChanged;
        // 
        // txtFPDR
        // 
        txtFPDR.Location = new System.Drawing.Point(793, 80);
        txtFPDR.Margin = new Padding(2);
        txtFPDR.Name = "txtFPDR";
        txtFPDR.Size = new System.Drawing.Size(87, 23);
        txtFPDR.TabIndex = 15;
        txtFPDR.TextChanged += txtFPDR_TextChanged;
        // 
        // txtFNDR
        // 
        txtFNDR.Location = new System.Drawing.Point(293, 80);
        txtFNDR.Margin = new Padding(2);
        txtFNDR.Name = "txtFNDR";
        txtFNDR.Size = new System.Drawing.Size(87, 23);
        txtFNDR.TabIndex = 15;
        txtFNDR.TextChanged += txtFNDR_TextChanged;
        // 
        // txtFPRR
        // 
        txtFPRR.Location = new System.Drawing.Point(793, 24);
        txtFPRR.Margin = new Padding(2);
        txtFPRR.Name = "txtFPRR";
        txtFPRR.Size = new System.Drawing.Size(87, 23);
        txtFPRR.TabIndex = 15;
        txtFPRR.TextChanged += txtFPRR_TextChanged;
        // 
        // txtFNRR
        // 
        txtFNRR.Location = new System.Drawing.Point(293, 24);
        txtFNRR.Margin = new Padding(2);
        txtFNRR.Name = "txtFNRR";
        txtFNRR.Size = new System.Drawing.Size(87, 23);
        txtFNRR.TabIndex = 15;
        txtFNRR.TextChanged += txtFNRR_TextChanged;
        // 
        // txtFPLR
        // 
        txtFPLR.Location = new System.Drawing.Point(793, 52);
        txtFPLR.Margin = new Padding(2);
        txtFPLR.Name = "txtFPLR";
        txtFPLR.Size = new System.Drawing.Size(87, 23);
        txtFPLR.TabIndex = 15;
        txtFPLR.TextChanged += txtFPLR_TextChanged;
        // 
        // txtFNLR
        // 
        txtFNLR.Location = new System.Drawing.Point(293, 52);
        txtFNLR.Margin = new Padding(2);
        txtFNLR.Name = "txtFNLR";
        txtFNLR.Size = new System.Drawing.Size(87, 23);
        txtFNLR.TabIndex = 15;
        txtFNLR.TextChanged += txtFNLR_TextChanged;
        // 
        // label75
        // 
        label75.Location = new System.Drawing.Point(4, 213);
        label75.Margin = new Padding(2, 0, 2, 0);
        label75.Name = "label75";
        label75.Size = new System.Drawing.Size(285, 29);
        label75.TabIndex = 18;
        label75.Text = "Total Fraction of Silica:";
        label75.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label74
        // 
        label74.Location = new System.Drawing.Point(504, 130);
        label74.Margin = new Padding(2, 0, 2, 0);
        label74.Name = "label74";
        label74.Size = new System.Drawing.Size(286, 29);
        label74.TabIndex = 18;
        label74.Text = "Total Fraction of Phosphorus:";
        label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label73
        // 
        label73.Location = new System.Drawing.Point(4, 130);
        label73.Margin = new Padding(2, 0, 2, 0);
        label73.Name = "label73";
        label73.Size = new System.Drawing.Size(285, 29);
        label73.TabIndex = 18;
        label73.Text = "Total Fraction of Nitrogen:";
        label73.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label45
        // 
        label45.Location = new System.Drawing.Point(4, 186);
        label45.Margin = new Padding(2, 0, 2, 0);
        label45.Name = "label45";
        label45.Size = new System.Drawing.Size(285, 29);
        label45.TabIndex = 12;
        label45.Text = "Fraction of Silica Produced as SA:";
        label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label54
        // 
        label54.Location = new System.Drawing.Point(476, 103);
        label54.Margin = new Padding(2, 0, 2, 0);
        label54.Name = "label54";
        label54.Size = new System.Drawing.Size(314, 29);
        label54.TabIndex = 12;
        label54.Text = "Fraction of Phosphorus Produced as PO4:";
        label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label57
        // 
        label57.Location = new System.Drawing.Point(4, 103);
        label57.Margin = new Padding(2, 0, 2, 0);
        label57.Name = "label57";
        label57.Size = new System.Drawing.Size(285, 29);
        label57.TabIndex = 12;
        label57.Text = "Fraction of Nitrogen Produced as NH4:";
        label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label59
        // 
        label59.Location = new System.Drawing.Point(9, 158);
        label59.Margin = new Padding(2, 0, 2, 0);
        label59.Name = "label59";
        label59.Size = new System.Drawing.Size(280, 29);
        label59.TabIndex = 12;
        label59.Text = "Fraction of Silica Produced as SU:";
        label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label60
        // 
        label60.Location = new System.Drawing.Point(476, 75);
        label60.Margin = new Padding(2, 0, 2, 0);
        label60.Name = "label60";
        label60.Size = new System.Drawing.Size(314, 29);
        label60.TabIndex = 12;
        label60.Text = "Fraction of Phosphorus Produced as DOP:";
        label60.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label61
        // 
        label61.Location = new System.Drawing.Point(4, 75);
        label61.Margin = new Padding(2, 0, 2, 0);
        label61.Name = "label61";
        label61.Size = new System.Drawing.Size(285, 29);
        label61.TabIndex = 12;
        label61.Text = "Fraction of Nitrogen Produced as DON:";
        label61.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label62
        // 
        label62.Location = new System.Drawing.Point(476, 20);
        label62.Margin = new Padding(2, 0, 2, 0);
        label62.Name = "label62";
        label62.Size = new System.Drawing.Size(314, 29);
        label62.TabIndex = 12;
        label62.Text = "Fraction of Phosphorus Produced as RPOP:";
        label62.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label63
        // 
        label63.Location = new System.Drawing.Point(4, 20);
        label63.Margin = new Padding(2, 0, 2, 0);
        label63.Name = "label63";
        label63.Size = new System.Drawing.Size(285, 29);
        label63.TabIndex = 12;
        label63.Text = "Fraction of Nitrogen Produced as RPON:";
        label63.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label64
        // 
        label64.Location = new System.Drawing.Point(476, 47);
        label64.Margin = new Padding(2, 0, 2, 0);
        label64.Name = "label64";
        label64.Size = new System.Drawing.Size(314, 29);
        label64.TabIndex = 12;
        label64.Text = "Fraction of Phosphorus Produced as LPOP:";
        label64.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label65
        // 
        label65.Location = new System.Drawing.Point(4, 47);
        label65.Margin = new Padding(2, 0, 2, 0);
        label65.Name = "label65";
        label65.Size = new System.Drawing.Size(285, 29);
        label65.TabIndex = 12;
        label65.Text = "Fraction of Nitrogen Produced as LPON:";
        label65.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // groupBox10
        // 
        groupBox10.Controls.Add(txtRTBM);
        groupBox10.Controls.Add(txtETOM);
        groupBox10.Controls.Add(label38);
        groupBox10.Controls.Add(label68);
        groupBox10.Location = new System.Drawing.Point(5, 387);
        groupBox10.Margin = new Padding(2);
        groupBox10.Name = "groupBox10";
        groupBox10.Padding = new Padding(2);
        groupBox10.Size = new System.Drawing.Size(890, 63);
        groupBox10.TabIndex = 22;
        groupBox10.TabStop = false;
        groupBox10.Text = "Optimal Temperature Options";
        // 
        // txtRTBM
        // 
        txtRTBM.Location = new System.Drawing.Point(793, 24);
        txtRTBM.Margin = new Padding(2);
        txtRTBM.Name = "txtRTBM";
        txtRTBM.Size = new System.Drawing.Size(87, 23);
        txtRTBM.TabIndex = 11;
        // 
        // txtETOM
        // 
        txtETOM.Location = new System.Drawing.Point(293, 24);
        txtETOM.Margin = new Padding(2);
        txtETOM.Name = "txtETOM";
        txtETOM.Size = new System.Drawing.Size(87, 23);
        txtETOM.TabIndex = 10;
        // 
        // label38
        // 
        label38.Location = new System.Drawing.Point(386, 20);
        label38.Margin = new Padding(2, 0, 2, 0);
        label38.Name = "label38";
        label38.Size = new System.Drawing.Size(404, 29);
        label38.TabIndex = 8;
        label38.Text = "Reference temperature for basal metabolism (℃):";
        label38.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label68
        // 
        label68.Location = new System.Drawing.Point(-8, 12);
        label68.Margin = new Padding(2, 0, 2, 0);
        label68.Name = "label68";
        label68.Size = new System.Drawing.Size(296, 45);
        label68.TabIndex = 7;
        label68.Text = "Effect of temperature on metabolism (1/℃):";
        label68.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // groupBox13
        // 
        groupBox13.Controls.Add(txtFCDR);
        groupBox13.Controls.Add(txtKTB);
        groupBox13.Controls.Add(label58);
        groupBox13.Controls.Add(label11);
        groupBox13.Location = new System.Drawing.Point(5, 319);
        groupBox13.Margin = new Padding(2);
        groupBox13.Name = "groupBox13";
        groupBox13.Padding = new Padding(2);
        groupBox13.Size = new System.Drawing.Size(890, 63);
        groupBox13.TabIndex = 22;
        groupBox13.TabStop = false;
        groupBox13.Text = "Algae DOC Excretion";
        // 
        // txtFCDR
        // 
        txtFCDR.Location = new System.Drawing.Point(293, 24);
        txtFCDR.Margin = new Padding(2);
        txtFCDR.Name = "txtFCDR";
        txtFCDR.Size = new System.Drawing.Size(87, 23);
        txtFCDR.TabIndex = 15;
        // 
        // txtKTB
        // 
        txtKTB.Location = new System.Drawing.Point(793, 24);
        txtKTB.Margin = new Padding(2);
        txtKTB.Name = "txtKTB";
        txtKTB.Size = new System.Drawing.Size(87, 23);
        txtKTB.TabIndex = 10;
        // 
        // label58
        // 
        label58.Location = new System.Drawing.Point(12, 22);
        label58.Margin = new Padding(2, 0, 2, 0);
        label58.Name = "label58";
        label58.Size = new System.Drawing.Size(276, 29);
        label58.TabIndex = 12;
        label58.Text = "Fraction of Algal DOC Excretion:";
        label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label11
        // 
        label11.Location = new System.Drawing.Point(378, 14);
        label11.Margin = new Padding(2, 0, 2, 0);
        label11.Name = "label11";
        label11.Size = new System.Drawing.Size(412, 45);
        label11.TabIndex = 7;
        label11.Text = "Oxygen half-saturation constant for DOC excretion (gO2/m³):";
        label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // groupBox9
        // 
        groupBox9.Controls.Add(txtTRZB);
        groupBox9.Controls.Add(txtBMRZ);
        groupBox9.Controls.Add(label12);
        groupBox9.Controls.Add(label10);
        groupBox9.Location = new System.Drawing.Point(5, 8);
        groupBox9.Margin = new Padding(2);
        groupBox9.Name = "groupBox9";
        groupBox9.Padding = new Padding(2);
        groupBox9.Size = new System.Drawing.Size(890, 52);
        groupBox9.TabIndex = 22;
        groupBox9.TabStop = false;
        groupBox9.Text = "General Options";
        // 
        // txtTRZB
        // 
        txtTRZB.Location = new System.Drawing.Point(293, 18);
        txtTRZB.Margin = new Padding(2);
        txtTRZB.Name = "txtTRZB";
        txtTRZB.Size = new System.Drawing.Size(87, 23);
        txtTRZB.TabIndex = 11;
        // 
        // txtBMRZ
        // 
        txtBMRZ.Location = new System.Drawing.Point(793, 18);
        txtBMRZ.Margin = new Padding(2);
        txtBMRZ.Name = "txtBMRZ";
        txtBMRZ.Size = new System.Drawing.Size(87, 23);
        txtBMRZ.TabIndex = 9;
        // 
        // label12
        // 
        label12.Location = new System.Drawing.Point(5, 15);
        label12.Margin = new Padding(2, 0, 2, 0);
        label12.Name = "label12";
        label12.Size = new System.Drawing.Size(284, 29);
        label12.TabIndex = 8;
        label12.Text = "Maximum basal metabolism rate (1/day):";
        label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label10
        // 
        label10.Location = new System.Drawing.Point(501, 15);
        label10.Margin = new Padding(2, 0, 2, 0);
        label10.Name = "label10";
        label10.Size = new System.Drawing.Size(289, 29);
        label10.TabIndex = 6;
        label10.Text = "Respiration oxygen-to-Carbon ratio:";
        label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tabPredation
        // 
        tabPredation.Controls.Add(grbPredationOptimalTemp);
        tabPredation.Controls.Add(groupBox2);
        tabPredation.Controls.Add(groupBox7);
        tabPredation.Location = new System.Drawing.Point(4, 24);
        tabPredation.Margin = new Padding(2);
        tabPredation.Name = "tabPredation";
        tabPredation.Padding = new Padding(2);
        tabPredation.Size = new System.Drawing.Size(896, 452);
        tabPredation.TabIndex = 4;
        tabPredation.Text = "Predation";
        tabPredation.UseVisualStyleBackColor = true;
        // 
        // grbPredationOptimalTemp
        // 
        grbPredationOptimalTemp.Controls.Add(txtTMZP1);
        grbPredationOptimalTemp.Controls.Add(txtKTZP2);
        grbPredationOptimalTemp.Controls.Add(txtKTZP1);
        grbPredationOptimalTemp.Controls.Add(txtTMZP2);
        grbPredationOptimalTemp.Controls.Add(label34);
        grbPredationOptimalTemp.Controls.Add(label35);
        grbPredationOptimalTemp.Controls.Add(label36);
        grbPredationOptimalTemp.Controls.Add(label37);
        grbPredationOptimalTemp.Location = new System.Drawing.Point(5, 345);
        grbPredationOptimalTemp.Margin = new Padding(2);
        grbPredationOptimalTemp.Name = "grbPredationOptimalTemp";
        grbPredationOptimalTemp.Padding = new Padding(2);
        grbPredationOptimalTemp.Size = new System.Drawing.Size(894, 89);
        grbPredationOptimalTemp.TabIndex = 23;
        grbPredationOptimalTemp.TabStop = false;
        grbPredationOptimalTemp.Text = "Optimal Temperature Options";
        // 
        // txtTMZP1
        // 
        txtTMZP1.Location = new System.Drawing.Point(293, 24);
        txtTMZP1.Margin = new Padding(2);
        txtTMZP1.Name = "txtTMZP1";
        txtTMZP1.Size = new System.Drawing.Size(87, 23);
        txtTMZP1.TabIndex = 12;
        // 
        // txtKTZP2
        // 
        txtKTZP2.Location = new System.Drawing.Point(798, 54);
        txtKTZP2.Margin = new Padding(2);
        txtKTZP2.Name = "txtKTZP2";
        txtKTZP2.Size = new System.Drawing.Size(87, 23);
        txtKTZP2.TabIndex = 12;
        // 
        // txtKTZP1
        // 
        txtKTZP1.Location = new System.Drawing.Point(798, 24);
        txtKTZP1.Margin = new Padding(2);
        txtKTZP1.Name = "txtKTZP1";
        txtKTZP1.Size = new System.Drawing.Size(87, 23);
        txtKTZP1.TabIndex = 12;
        // 
        // txtTMZP2
        // 
        txtTMZP2.Location = new System.Drawing.Point(293, 54);
        txtTMZP2.Margin = new Padding(2);
        txtTMZP2.Name = "txtTMZP2";
        txtTMZP2.Size = new System.Drawing.Size(87, 23);
        txtTMZP2.TabIndex = 12;
        // 
        // label34
        // 
        label34.Location = new System.Drawing.Point(7, 20);
        label34.Margin = new Padding(2, 0, 2, 0);
        label34.Name = "label34";
        label34.Size = new System.Drawing.Size(284, 29);
        label34.TabIndex = 11;
        label34.Text = "Optimal temperature lower bound (℃):";
        label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label35
        // 
        label35.Location = new System.Drawing.Point(377, 20);
        label35.Margin = new Padding(2, 0, 2, 0);
        label35.Name = "label35";
        label35.Size = new System.Drawing.Size(420, 29);
        label35.TabIndex = 11;
        label35.Text = "Temperature effect coefficient below optimal range (1/℃²):";
        label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label36
        // 
        label36.Location = new System.Drawing.Point(7, 50);
        label36.Margin = new Padding(2, 0, 2, 0);
        label36.Name = "label36";
        label36.Size = new System.Drawing.Size(284, 29);
        label36.TabIndex = 11;
        label36.Text = "Optimal temperature upper bound (℃):";
        label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label37
        // 
        label37.Location = new System.Drawing.Point(377, 50);
        label37.Margin = new Padding(2, 0, 2, 0);
        label37.Name = "label37";
        label37.Size = new System.Drawing.Size(420, 29);
        label37.TabIndex = 11;
        label37.Text = "Temperature effect coefficient above optimal range (1/℃²):";
        label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(chkWinter);
        groupBox2.Controls.Add(txtTRZP);
        groupBox2.Controls.Add(label13);
        groupBox2.Location = new System.Drawing.Point(5, 8);
        groupBox2.Margin = new Padding(2);
        groupBox2.Name = "groupBox2";
        groupBox2.Padding = new Padding(2);
    }
}
