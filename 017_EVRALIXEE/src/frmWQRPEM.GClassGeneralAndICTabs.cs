/*
 * Sets position, size, text and event handlers for the form's detritus-fraction, G-class, General
 * and Initial Conditions controls.
 */
using System;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase
    {
        /// <summary>
        /// The read-only G-class total box starts with the text "1", so users cannot type into it.
        /// </summary>
        private void InitializeComponentPart4()
        {
            label34.Location = new System.Drawing.Point(439, 223);
            label34.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(352, 23);
            label34.TabIndex = 12;
            label34.Text = "Fraction of detritus nitrogen produced as DON:";
            label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtFPDLrpd.Location = new System.Drawing.Point(796, 75);
            this.txtFPDLrpd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFPDLrpd.Name = "txtFPDLrpd";
            this.txtFPDLrpd.Size = new System.Drawing.Size(87, 23);
            this.txtFPDLrpd.TabIndex = 21;
            this.txtFPDLrpd.TextChanged += new System.EventHandler(this.txtFPDLrpd_TextChanged);

            label35.Location = new System.Drawing.Point(439, 168);
            label35.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(352, 23);
            label35.TabIndex = 12;
            label35.Text = "Fraction of detritus nitrogen produced as RPON:";
            label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtFCRLrpd.Location = new System.Drawing.Point(331, 20);
            this.txtFCRLrpd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFCRLrpd.Name = "txtFCRLrpd";
            this.txtFCRLrpd.Size = new System.Drawing.Size(87, 23);
            this.txtFCRLrpd.TabIndex = 15;
            this.txtFCRLrpd.TextChanged += new System.EventHandler(this.txtFCRLrpd_TextChanged);

            label36.Location = new System.Drawing.Point(439, 195);
            label36.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(352, 23);
            label36.TabIndex = 12;
            label36.Text = "Fraction of detritus nitrogen produced as LPON:";
            label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtFPRLrpd.Location = new System.Drawing.Point(796, 20);
            this.txtFPRLrpd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFPRLrpd.Name = "txtFPRLrpd";
            this.txtFPRLrpd.Size = new System.Drawing.Size(87, 23);
            this.txtFPRLrpd.TabIndex = 19;
            this.txtFPRLrpd.TextChanged += new System.EventHandler(this.txtFPRLrpd_TextChanged);

            this.txtFPLLrpd.Location = new System.Drawing.Point(796, 47);
            this.txtFPLLrpd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFPLLrpd.Name = "txtFPLLrpd";
            this.txtFPLLrpd.Size = new System.Drawing.Size(87, 23);
            this.txtFPLLrpd.TabIndex = 20;
            this.txtFPLLrpd.TextChanged += new System.EventHandler(this.txtFPLLrpd_TextChanged);

            this.txtFCLLrpd.Location = new System.Drawing.Point(331, 47);
            this.txtFCLLrpd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFCLLrpd.Name = "txtFCLLrpd";
            this.txtFCLLrpd.Size = new System.Drawing.Size(87, 23);
            this.txtFCLLrpd.TabIndex = 16;
            this.txtFCLLrpd.TextChanged += new System.EventHandler(this.txtFCLLrpd_TextChanged);

            label160.Location = new System.Drawing.Point(439, 100);
            label160.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label160.Name = "label160";
            label160.Size = new System.Drawing.Size(352, 23);
            label160.TabIndex = 12;
            label160.Text = "Fraction of detritus phosphorus produced as PO4:";
            label160.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label119.Location = new System.Drawing.Point(22, 102);
            label119.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label119.Name = "label119";
            label119.Size = new System.Drawing.Size(304, 23);
            label119.TabIndex = 16;
            label119.Text = "Total fraction of detritus carbon:";
            label119.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label94.Location = new System.Drawing.Point(439, 128);
            label94.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label94.Name = "label94";
            label94.Size = new System.Drawing.Size(352, 23);
            label94.TabIndex = 16;
            label94.Text = "Total fraction of detritus phosphorus:";
            label94.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label121.Location = new System.Drawing.Point(22, 74);
            label121.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label121.Name = "label121";
            label121.Size = new System.Drawing.Size(304, 23);
            label121.TabIndex = 12;
            label121.Text = "Fraction of detritus carbon produced as DOC:";
            label121.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label96.Location = new System.Drawing.Point(439, 74);
            label96.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label96.Name = "label96";
            label96.Size = new System.Drawing.Size(352, 23);
            label96.TabIndex = 12;
            label96.Text = "Fraction of detritus carbon produced as DOP:";
            label96.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label128.Location = new System.Drawing.Point(22, 20);
            label128.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label128.Name = "label128";
            label128.Size = new System.Drawing.Size(304, 23);
            label128.TabIndex = 12;
            label128.Text = "Fraction of detritus carbon produced as RPOC:";
            label128.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label98.Location = new System.Drawing.Point(439, 20);
            label98.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label98.Name = "label98";
            label98.Size = new System.Drawing.Size(352, 23);
            label98.TabIndex = 12;
            label98.Text = "Fraction of detritus carbon produced as RPOP:";
            label98.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label129.Location = new System.Drawing.Point(5, 46);
            label129.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label129.Name = "label129";
            label129.Size = new System.Drawing.Size(322, 23);
            label129.TabIndex = 12;
            label129.Text = "Fraction of detritus carbon produced as LPOC:";
            label129.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label99.Location = new System.Drawing.Point(439, 46);
            label99.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label99.Name = "label99";
            label99.Size = new System.Drawing.Size(352, 23);
            label99.TabIndex = 12;
            label99.Text = "Fraction of detritus carbon produced as LPOP:";
            label99.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.tabPage12.Controls.Add(this.groupBox25);
            this.tabPage12.Location = new System.Drawing.Point(4, 24);
            this.tabPage12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage12.Name = "tabPage12";
            this.tabPage12.Size = new System.Drawing.Size(955, 449);
            this.tabPage12.TabIndex = 4;
            this.tabPage12.Text = "G-class";
            this.tabPage12.UseVisualStyleBackColor = true;

            this.groupBox25.Controls.Add(this.txtGclassTotal);
            this.groupBox25.Controls.Add(this.label5);
            this.groupBox25.Controls.Add(this.txtFRPRRPG3);
            this.groupBox25.Controls.Add(this.label16);
            this.groupBox25.Controls.Add(this.txtFRPRRPG2);
            this.groupBox25.Controls.Add(this.label14);
            this.groupBox25.Controls.Add(this.txtFRPRRPG1);
            this.groupBox25.Controls.Add(this.label13);
            this.groupBox25.Location = new System.Drawing.Point(21, 16);
            this.groupBox25.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox25.Size = new System.Drawing.Size(581, 164);
            this.groupBox25.TabIndex = 13;
            this.groupBox25.TabStop = false;
            this.groupBox25.Text = "Transfer Of Root Generated Refractory Particulate Organic Matter To Sediment Diag" +
    "ensis Model";

            this.txtGclassTotal.Location = new System.Drawing.Point(461, 127);
            this.txtGclassTotal.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtGclassTotal.Name = "txtGclassTotal";
            this.txtGclassTotal.ReadOnly = true;
            this.txtGclassTotal.Size = new System.Drawing.Size(87, 23);
            this.txtGclassTotal.TabIndex = 9;
            this.txtGclassTotal.Text = "1";

            this.label5.Location = new System.Drawing.Point(163, 125);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(295, 29);
            this.label5.TabIndex = 16;
            this.label5.Text = "Total Fraction of G-class:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.label16.Location = new System.Drawing.Point(230, 98);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(229, 23);
            this.label16.TabIndex = 5;
            this.label16.Text = "Fractions to G-class 3:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.label14.Location = new System.Drawing.Point(230, 68);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(229, 23);
            this.label14.TabIndex = 5;
            this.label14.Text = "Fractions to G-class 2:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.label13.Location = new System.Drawing.Point(230, 38);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(229, 23);
            this.label13.TabIndex = 5;
            this.label13.Text = "Fractions to G-class 1:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            errorProviderRPEM.ContainerControl = this;

            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 555);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(971, 51);
            this.panel1.TabIndex = 40;

            this.txtRPEMCellNum.Location = new System.Drawing.Point(531, 17);
            this.txtRPEMCellNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtRPEMCellNum.Name = "txtRPEMCellNum";
            this.txtRPEMCellNum.ReadOnly = true;
            this.txtRPEMCellNum.Size = new System.Drawing.Size(83, 23);
            this.txtRPEMCellNum.TabIndex = 3;

            this.txtCellNum.Location = new System.Drawing.Point(225, 17);
            this.txtCellNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellNum.Name = "txtCellNum";
            this.txtCellNum.ReadOnly = true;
            this.txtCellNum.Size = new System.Drawing.Size(83, 23);
            this.txtCellNum.TabIndex = 1;

            label1.Location = new System.Drawing.Point(15, 17);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(203, 23);
            label1.TabIndex = 0;
            label1.Text = "Number of Active Cells:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            label2.Location = new System.Drawing.Point(316, 17);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(209, 23);
            label2.TabIndex = 2;
            label2.Text = "Number of RPEM Cells:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.panel2.Controls.Add(label2);
            this.panel2.Controls.Add(label1);
            this.panel2.Controls.Add(this.txtCellNum);
            this.panel2.Controls.Add(this.txtRPEMCellNum);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 4);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(971, 48);
            this.panel2.TabIndex = 41;

            this.tabControlRPEM.Controls.Add(this.tabPage1);
            this.tabControlRPEM.Controls.Add(this.tabPage2);
            this.tabControlRPEM.Controls.Add(this.tabPage3);
            this.tabControlRPEM.Controls.Add(this.tabPage6);
            this.tabControlRPEM.Controls.Add(this.tabPage4);
            this.tabControlRPEM.Controls.Add(this.tabPage5);
            this.tabControlRPEM.Controls.Add(this.tabPage7);
            this.tabControlRPEM.Dock = DockStyle.Fill;
            this.tabControlRPEM.Location = new System.Drawing.Point(4, 52);
            this.tabControlRPEM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControlRPEM.Name = "tabControlRPEM";
            this.tabControlRPEM.SelectedIndex = 0;
            this.tabControlRPEM.Size = new System.Drawing.Size(971, 503);
            this.tabControlRPEM.TabIndex = 42;

            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(963, 475);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;

            this.groupBox5.Controls.Add(this.radioButton1);
            this.groupBox5.Controls.Add(this.radioButton2);
            this.groupBox5.Location = new System.Drawing.Point(7, 235);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(386, 85);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Salinity Toxicity";
            this.groupBox5.Visible = false;

            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(8, 48);
            this.radioButton1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(240, 19);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Use Salinity Toxicity for RPEM Simulation";
            this.radioButton1.UseVisualStyleBackColor = true;

            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(8, 22);
            this.radioButton2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(194, 19);
            this.radioButton2.TabIndex = 0;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Do not use for RPEM Simulation";
            this.radioButton2.UseVisualStyleBackColor = true;

            this.groupBox4.Controls.Add(this.rbUseRPEMSediment);
            this.groupBox4.Controls.Add(this.rbDisableRPEMSediment);
            this.groupBox4.Location = new System.Drawing.Point(418, 126);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(448, 85);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "RPEM - Sediment Diagenesis Linkage";

            this.rbUseRPEMSediment.AutoSize = true;
            this.rbUseRPEMSediment.Location = new System.Drawing.Point(12, 48);
            this.rbUseRPEMSediment.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbUseRPEMSediment.Name = "rbUseRPEMSediment";
            this.rbUseRPEMSediment.Size = new System.Drawing.Size(258, 19);
            this.rbUseRPEMSediment.TabIndex = 0;
            this.rbUseRPEMSediment.TabStop = true;
            this.rbUseRPEMSediment.Text = "Use RPEM - Sediment Diagenesis Interaction";
            this.rbUseRPEMSediment.UseVisualStyleBackColor = true;

            this.rbDisableRPEMSediment.AutoSize = true;
            this.rbDisableRPEMSediment.Location = new System.Drawing.Point(12, 22);
            this.rbDisableRPEMSediment.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbDisableRPEMSediment.Name = "rbDisableRPEMSediment";
            this.rbDisableRPEMSediment.Size = new System.Drawing.Size(277, 19);
            this.rbDisableRPEMSediment.TabIndex = 0;
            this.rbDisableRPEMSediment.TabStop = true;
            this.rbDisableRPEMSediment.Text = "Disable RPEM - Sediment Diagenesis Interaction";
            this.rbDisableRPEMSediment.UseVisualStyleBackColor = true;

            this.groupBox2.Controls.Add(this.rbUseRPEMNutrient);
            this.groupBox2.Controls.Add(this.rbDisableRPEMNutrient);
            this.groupBox2.Location = new System.Drawing.Point(418, 21);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(448, 83);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "RPEM - Water Column Linkage";

            this.rbUseRPEMNutrient.AutoSize = true;
            this.rbUseRPEMNutrient.Location = new System.Drawing.Point(12, 48);
            this.rbUseRPEMNutrient.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbUseRPEMNutrient.Name = "rbUseRPEMNutrient";
            this.rbUseRPEMNutrient.Size = new System.Drawing.Size(273, 19);
            this.rbUseRPEMNutrient.TabIndex = 0;
            this.rbUseRPEMNutrient.TabStop = true;
            this.rbUseRPEMNutrient.Text = "Use RPEM - Water Column Nutrient Interaction";
            this.rbUseRPEMNutrient.UseVisualStyleBackColor = true;

            this.rbDisableRPEMNutrient.AutoSize = true;
            this.rbDisableRPEMNutrient.Location = new System.Drawing.Point(12, 22);
            this.rbDisableRPEMNutrient.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbDisableRPEMNutrient.Name = "rbDisableRPEMNutrient";
            this.rbDisableRPEMNutrient.Size = new System.Drawing.Size(292, 19);
            this.rbDisableRPEMNutrient.TabIndex = 0;
            this.rbDisableRPEMNutrient.TabStop = true;
            this.rbDisableRPEMNutrient.Text = "Disable RPEM - Water Column Nutrient Interaction";
            this.rbDisableRPEMNutrient.UseVisualStyleBackColor = true;

            this.groupBox3.Controls.Add(this.rbEpGrow);
            this.groupBox3.Controls.Add(this.rbEpiNotSimulate);
            this.groupBox3.Location = new System.Drawing.Point(7, 126);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(386, 87);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Epiphyte Algae Sub-Model";

            this.rbEpGrow.AutoSize = true;
            this.rbEpGrow.Location = new System.Drawing.Point(8, 48);
            this.rbEpGrow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbEpGrow.Name = "rbEpGrow";
            this.rbEpGrow.Size = new System.Drawing.Size(217, 19);
            this.rbEpGrow.TabIndex = 0;
            this.rbEpGrow.TabStop = true;
            this.rbEpGrow.Text = "Epiphytes Growing on Rooted Plants";
            this.rbEpGrow.UseVisualStyleBackColor = true;

            this.rbEpiNotSimulate.AutoSize = true;
            this.rbEpiNotSimulate.Location = new System.Drawing.Point(8, 22);
            this.rbEpiNotSimulate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbEpiNotSimulate.Name = "rbEpiNotSimulate";
            this.rbEpiNotSimulate.Size = new System.Drawing.Size(155, 19);
            this.rbEpiNotSimulate.TabIndex = 0;
            this.rbEpiNotSimulate.TabStop = true;
            this.rbEpiNotSimulate.Text = "Epiphytes Not Simulated";
            this.rbEpiNotSimulate.UseVisualStyleBackColor = true;

            this.groupBox1.Controls.Add(this.rbSimulateRootedPlant);
            this.groupBox1.Controls.Add(this.rbDoNotSimulateRootedPlant);
            this.groupBox1.Location = new System.Drawing.Point(7, 21);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(386, 83);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Rooted Plant Sub-Model";

            this.rbSimulateRootedPlant.AutoSize = true;
            this.rbSimulateRootedPlant.Location = new System.Drawing.Point(8, 48);
            this.rbSimulateRootedPlant.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbSimulateRootedPlant.Name = "rbSimulateRootedPlant";
            this.rbSimulateRootedPlant.Size = new System.Drawing.Size(276, 19);
            this.rbSimulateRootedPlant.TabIndex = 0;
            this.rbSimulateRootedPlant.TabStop = true;
            this.rbSimulateRootedPlant.Text = "Simulate Rooted Plants with Optional Epiphytes";
            this.rbSimulateRootedPlant.UseVisualStyleBackColor = true;

            this.rbDoNotSimulateRootedPlant.AutoSize = true;
            this.rbDoNotSimulateRootedPlant.Location = new System.Drawing.Point(8, 22);
            this.rbDoNotSimulateRootedPlant.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbDoNotSimulateRootedPlant.Name = "rbDoNotSimulateRootedPlant";
            this.rbDoNotSimulateRootedPlant.Size = new System.Drawing.Size(256, 19);
            this.rbDoNotSimulateRootedPlant.TabIndex = 0;
            this.rbDoNotSimulateRootedPlant.TabStop = true;
            this.rbDoNotSimulateRootedPlant.Text = "Do Not Simulate Rooted Plants or Epiphytes";
            this.rbDoNotSimulateRootedPlant.UseVisualStyleBackColor = true;

            this.tabPage2.Controls.Add(this.groupBox19);
            this.tabPage2.Controls.Add(this.groupBox16);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.btnLoadRPEM);
            this.tabPage2.Controls.Add(this.cbxICApproach);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(971, 483);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Initial Conditions";
            this.tabPage2.UseVisualStyleBackColor = true;

            this.groupBox19.Controls.Add(this.lblISCB);
            this.groupBox19.Controls.Add(this.lblIRCB);
            this.groupBox19.Controls.Add(this.lblDepthBelow);
            this.groupBox19.Controls.Add(this.btnBrowse);
            this.groupBox19.Controls.Add(this.txtDepthBelow);
            this.groupBox19.Controls.Add(this.lblIECB);
            this.groupBox19.Controls.Add(this.lblRootPlants);
            this.groupBox19.Controls.Add(this.txtChooseFile);
            this.groupBox19.Controls.Add(this.txtISCB);
            this.groupBox19.Controls.Add(this.cbxUseSubset);
            this.groupBox19.Controls.Add(this.lblIDCB);
            this.groupBox19.Controls.Add(this.btnDetritisICUnit);
            this.groupBox19.Controls.Add(this.txtIRCB);
            this.groupBox19.Controls.Add(this.btnSDCI);
            this.groupBox19.Controls.Add(this.txtIECB);
            this.groupBox19.Controls.Add(this.btnSRCI);
            this.groupBox19.Controls.Add(this.txtIDCB);
            this.groupBox19.Controls.Add(this.btnSetSCIC);
            this.groupBox19.Controls.Add(this.lblShootCarbonICUnit);
            this.groupBox19.Controls.Add(this.lblInitialDCB);
            this.groupBox19.Controls.Add(this.lblRootCarbonICUnit);
            this.groupBox19.Controls.Add(this.lblEpiphyteCarbonICUnit);
            this.groupBox19.Location = new System.Drawing.Point(15, 45);
            this.groupBox19.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox19.Size = new System.Drawing.Size(853, 223);
            this.groupBox19.TabIndex = 4;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Constant Initial Conditions Settings";

            this.lblISCB.Anchor = System.Windows.Forms.AnchorStyles.Top |
                            System.Windows.Forms.AnchorStyles.Right;
            this.lblISCB.Location = new System.Drawing.Point(7, 29);
            this.lblISCB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblISCB.Name = "lblISCB";
            this.lblISCB.Size = new System.Drawing.Size(243, 23);
            this.lblISCB.TabIndex = 0;
            this.lblISCB.Text = "Initial Shoot Carbon Biomass:";
            this.lblISCB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.lblIRCB.Anchor = System.Windows.Forms.AnchorStyles.Top |
                            System.Windows.Forms.AnchorStyles.Right;
            this.lblIRCB.Location = new System.Drawing.Point(7, 60);
            this.lblIRCB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIRCB.Name = "lblIRCB";
            this.lblIRCB.Size = new System.Drawing.Size(243, 23);
            this.lblIRCB.TabIndex = 0;
            this.lblIRCB.Text = "Initial Root Carbon Biomass:";
            this.lblIRCB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.lblDepthBelow.AutoSize = true;
            this.lblDepthBelow.Location = new System.Drawing.Point(620, 187);
            this.lblDepthBelow.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDepthBelow.Name = "lblDepthBelow";
            this.lblDepthBelow.Size = new System.Drawing.Size(26, 15);
            this.lblDepthBelow.TabIndex = 0;
            this.lblDepthBelow.Text = "(m)";

            this.btnBrowse.Location = new System.Drawing.Point(620, 151);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(68, 27);
            this.btnBrowse.TabIndex = 11;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);

            this.txtDepthBelow.Location = new System.Drawing.Point(497, 183);
            this.txtDepthBelow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDepthBelow.Name = "txtDepthBelow";
            this.txtDepthBelow.Size = new System.Drawing.Size(116, 23);
            this.txtDepthBelow.TabIndex = 12;

            this.lblIECB.Anchor = System.Windows.Forms.AnchorStyles.Top |
                            System.Windows.Forms.AnchorStyles.Right;
            this.lblIECB.Location = new System.Drawing.Point(7, 91);
            this.lblIECB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIECB.Name = "lblIECB";
            this.lblIECB.Size = new System.Drawing.Size(243, 23);
            this.lblIECB.TabIndex = 0;
            this.lblIECB.Text = "Initial Epiphyte Carbon Biomass:";
            this.lblIECB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.lblRootPlants.Location = new System.Drawing.Point(70, 183);
            this.lblRootPlants.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRootPlants.Name = "lblRootPlants";
            this.lblRootPlants.Size = new System.Drawing.Size(426, 23);
            this.lblRootPlants.TabIndex = 0;
            this.lblRootPlants.Text = "Depth Below Which Rooted Plants Cannot Grow:";
            this.lblRootPlants.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtISCB.Location = new System.Drawing.Point(257, 30);
            this.txtISCB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtISCB.Name = "txtISCB";
            this.txtISCB.Size = new System.Drawing.Size(84, 23);
            this.txtISCB.TabIndex = 1;

            this.cbxUseSubset.Location = new System.Drawing.Point(7, 152);
            this.cbxUseSubset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxUseSubset.Name = "cbxUseSubset";
            this.cbxUseSubset.Size = new System.Drawing.Size(195, 23);
            this.cbxUseSubset.TabIndex = 9;
            this.cbxUseSubset.Text = "Global Sub-Set File:";
            this.cbxUseSubset.UseVisualStyleBackColor = true;

            this.lblIDCB.Anchor = System.Windows.Forms.AnchorStyles.Top |
                            System.Windows.Forms.AnchorStyles.Right;
            this.lblIDCB.Location = new System.Drawing.Point(7, 122);
            this.lblIDCB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIDCB.Name = "lblIDCB";
            this.lblIDCB.Size = new System.Drawing.Size(243, 23);
            this.lblIDCB.TabIndex = 0;
            this.lblIDCB.Text = "Initial Detritus Carbon Biomass:";
            this.lblIDCB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.btnDetritisICUnit.Location = new System.Drawing.Point(430, 120);
            this.btnDetritisICUnit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDetritisICUnit.Name = "btnDetritisICUnit";
            this.btnDetritisICUnit.Size = new System.Drawing.Size(183, 27);
            this.btnDetritisICUnit.TabIndex = 8;
            this.btnDetritisICUnit.Text = "Set Detritis Carbon IC";
            this.btnDetritisICUnit.UseVisualStyleBackColor = true;
            this.btnDetritisICUnit.Click += new System.EventHandler(this.btnSDCI_Click);

            this.txtIRCB.Location = new System.Drawing.Point(257, 61);
            this.txtIRCB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIRCB.Name = "txtIRCB";
            this.txtIRCB.Size = new System.Drawing.Size(84, 23);
            this.txtIRCB.TabIndex = 3;

            this.btnSDCI.Location = new System.Drawing.Point(430, 90);
            this.btnSDCI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSDCI.Name = "btnSDCI";
            this.btnSDCI.Size = new System.Drawing.Size(183, 27);
            this.btnSDCI.TabIndex = 6;
            this.btnSDCI.Text = "Set Epiphyte Carbon IC";
            this.btnSDCI.UseVisualStyleBackColor = true;
            this.btnSDCI.Click += new System.EventHandler(this.btnSDeCI_Click);

            this.txtIECB.Location = new System.Drawing.Point(257, 93);
            this.txtIECB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIECB.Name = "txtIECB";
            this.txtIECB.Size = new System.Drawing.Size(84, 23);
            this.txtIECB.TabIndex = 5;

            this.btnSRCI.Location = new System.Drawing.Point(430, 59);
            this.btnSRCI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSRCI.Name = "btnSRCI";
            this.btnSRCI.Size = new System.Drawing.Size(183, 27);
            this.btnSRCI.TabIndex = 4;
            this.btnSRCI.Text = "Set Root Carbon IC";
            this.btnSRCI.UseVisualStyleBackColor = true;
            this.btnSRCI.Click += new System.EventHandler(this.btnSRCI_Click);

            this.txtIDCB.Location = new System.Drawing.Point(257, 123);
            this.txtIDCB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIDCB.Name = "txtIDCB";
            this.txtIDCB.Size = new System.Drawing.Size(84, 23);
            this.txtIDCB.TabIndex = 7;

            this.btnSetSCIC.Location = new System.Drawing.Point(430, 28);
            this.btnSetSCIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSetSCIC.Name = "btnSetSCIC";
            this.btnSetSCIC.Size = new System.Drawing.Size(183, 27);
            this.btnSetSCIC.TabIndex = 2;
            this.btnSetSCIC.Text = "Set Shoot Carbon IC";
            this.btnSetSCIC.UseVisualStyleBackColor = true;
            this.btnSetSCIC.Click += new System.EventHandler(this.btnSetSCIC_Click);

            this.lblShootCarbonICUnit.AutoSize = true;
            this.lblShootCarbonICUnit.Location = new System.Drawing.Point(346, 32);
            this.lblShootCarbonICUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblShootCarbonICUnit.Name = "lblShootCarbonICUnit";
            this.lblShootCarbonICUnit.Size = new System.Drawing.Size(53, 15);
            this.lblShootCarbonICUnit.TabIndex = 0;
            this.lblShootCarbonICUnit.Text = "(g C/m²)";

            this.lblInitialDCB.AutoSize = true;
            this.lblInitialDCB.Location = new System.Drawing.Point(346, 126);
            this.lblInitialDCB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInitialDCB.Name = "lblInitialDCB";
            this.lblInitialDCB.Size = new System.Drawing.Size(53, 15);
            this.lblInitialDCB.TabIndex = 0;
            this.lblInitialDCB.Text = "(g C/m²)";

            this.lblRootCarbonICUnit.AutoSize = true;
            this.lblRootCarbonICUnit.Location = new System.Drawing.Point(346, 63);
            this.lblRootCarbonICUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRootCarbonICUnit.Name = "lblRootCarbonICUnit";
            this.lblRootCarbonICUnit.Size = new System.Drawing.Size(53, 15);
            this.lblRootCarbonICUnit.TabIndex = 0;
            this.lblRootCarbonICUnit.Text = "(g C/m²)";

            this.lblEpiphyteCarbonICUnit.AutoSize = true;
            this.lblEpiphyteCarbonICUnit.Location = new System.Drawing.Point(346, 96);
            this.lblEpiphyteCarbonICUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEpiphyteCarbonICUnit.Name = "lblEpiphyteCarbonICUnit";
            this.lblEpiphyteCarbonICUnit.Size = new System.Drawing.Size(53, 15);
            this.lblEpiphyteCarbonICUnit.TabIndex = 0;
            this.lblEpiphyteCarbonICUnit.Text = "(g C/m²)";

            this.groupBox16.Controls.Add(this.lblPhophate);
            this.groupBox16.Controls.Add(this.label95);
            this.groupBox16.Controls.Add(this.txtP04);
            this.groupBox16.Controls.Add(this.lblNitrate);
            this.groupBox16.Controls.Add(this.label39);
            this.groupBox16.Controls.Add(this.txtN03);
            this.groupBox16.Controls.Add(this.lblAmmonia);
            this.groupBox16.Controls.Add(this.label31);
            this.groupBox16.Controls.Add(this.txtNH4);
            this.groupBox16.Location = new System.Drawing.Point(15, 280);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Size = new System.Drawing.Size(853, 69);
            this.groupBox16.TabIndex = 13;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Bed Porewater Concentrations if Sediment Diagenesis is Not Being Simulated";

            lblPhophate.AutoSize = true;
            lblPhophate.Location = new System.Drawing.Point(788, 30);
            lblPhophate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblPhophate.Name = "lblPhophate";
            lblPhophate.Size = new System.Drawing.Size(44, 15);
            lblPhophate.TabIndex = 0;
            lblPhophate.Text = "(mg/L)";

            label95.Location = new System.Drawing.Point(558, 27);
            label95.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label95.Name = "label95";
            label95.Size = new System.Drawing.Size(136, 23);
            label95.TabIndex = 0;
            label95.Text = "Phosphate (PO₄):";
            label95.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            txtP04.Location = new System.Drawing.Point(698, 28);
            txtP04.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtP04.Name = "txtP04";
            txtP04.Size = new System.Drawing.Size(84, 23);
            txtP04.TabIndex = 3;

            lblNitrate.AutoSize = true;
            lblNitrate.Location = new System.Drawing.Point(492, 30);
            lblNitrate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblNitrate.Name = "lblNitrate";
            lblNitrate.Size = new System.Drawing.Size(44, 15);
            lblNitrate.TabIndex = 0;
            lblNitrate.Text = "(mg/L)";

            label39.Location = new System.Drawing.Point(287, 27);
            label39.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(113, 23);
            label39.TabIndex = 0;
            label39.Text = "Nitrate (NO₃):";
            label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            txtN03.Location = new System.Drawing.Point(404, 28);
            txtN03.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtN03.Name = "txtN03";
            txtN03.Size = new System.Drawing.Size(84, 23);
            txtN03.TabIndex = 2;

            lblAmmonia.AutoSize = true;
            lblAmmonia.Location = new System.Drawing.Point(227, 30);
            lblAmmonia.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblAmmonia.Name = "lblAmmonia";
            lblAmmonia.Size = new System.Drawing.Size(44, 15);
            lblAmmonia.TabIndex = 0;
            lblAmmonia.Text = "(mg/L)";

            label31.Location = new System.Drawing.Point(1, 27);
            label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(133, 23);
            label31.TabIndex = 0;
            label31.Text = "Ammonia (NH₄):";
            label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            txtNH4.Location = new System.Drawing.Point(138, 28);
            txtNH4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtNH4.Name = "txtNH4";
            txtNH4.Size = new System.Drawing.Size(84, 23);
            txtNH4.TabIndex = 1;

            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(631, 18);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(39, 15);
            label4.TabIndex = 3;
            label4.Text = "(/day)";

            btnLoadRPEM.Location = new System.Drawing.Point(445, 12);
            btnLoadRPEM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnLoadRPEM.Name = "btnLoadRPEM";
            btnLoadRPEM.Size = new System.Drawing.Size(183, 27);
            btnLoadRPEM.TabIndex = 2;
            btnLoadRPEM.Text = "Load RPEM IC Data";
            btnLoadRPEM.UseVisualStyleBackColor = true;
            btnLoadRPEM.Click += new System.EventHandler(this.btnLoadRPEM_Click);

            cbxICApproach.FormattingEnabled = true;
            cbxICApproach.Location = new System.Drawing.Point(156, 14);
            cbxICApproach.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxICApproach.Name = "cbxICApproach";
            cbxICApproach.Size = new System.Drawing.Size(272, 23);
            cbxICApproach.TabIndex = 1;
            cbxICApproach.SelectedIndexChanged += new System.EventHandler(this.cbxICApproach_SelectedIndexChanged);
            cbxICApproach.SelectedValueChanged += new System.EventHandler(this.cbxICApproach_SelectedValueChanged);

            label3.Location = new System.Drawing.Point(12, 14);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(142, 23);
            label3.TabIndex = 0;
            label3.Text = "IC Approach:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.tabPage3.Controls.Add(this.groupBox17);
            this.tabPage3.Controls.Add(this.groupBox8);
        }
    }
}
