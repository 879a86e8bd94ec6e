namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : EVRALIX.Common.frmBase
    {
        private void InitializeComponentPart3()
        {
            this.txtFSAP.TextChanged += new System.EventHandler(txtFSAP_TextChanged);
            // 
            // txtFPIP
            // 
            this.txtFPIP.Location = new System.Drawing.Point(294, 216);
            this.txtFPIP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFPIP.Name = "txtFPIP";
            this.txtFPIP.Size = new System.Drawing.Size(87, 23);
            this.txtFPIP.TabIndex = 15;
            this.txtFPIP.TextChanged += new System.EventHandler(this.txtFPIP_TextChanged);
            // 
            // txtFNIP
            // 
            this.txtFNIP.Location = new System.Drawing.Point(799, 103);
            this.txtFNIP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFNIP.Name = "txtFNIP";
            this.txtFNIP.Size = new System.Drawing.Size(87, 23);
            this.txtFNIP.TabIndex = 15;
            this.txtFNIP.TextChanged += new System.EventHandler(this.txtFNIP_TextChanged);
            // 
            // txtFSPP
            // 
            this.txtFSPP.Location = new System.Drawing.Point(799, 168);
            this.txtFSPP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFSPP.Name = "txtFSPP";
            this.txtFSPP.Size = new System.Drawing.Size(87, 23);
            this.txtFSPP.TabIndex = 15;
            this.txtFSPP.TextChanged += new System.EventHandler(this.txtFSPP_TextChanged);
            // 
            // txtFPDP
            // 
            this.txtFPDP.Location = new System.Drawing.Point(294, 188);
            this.txtFPDP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFPDP.Name = "txtFPDP";
            this.txtFPDP.Size = new System.Drawing.Size(87, 23);
            this.txtFPDP.TabIndex = 15;
            this.txtFPDP.TextChanged += new System.EventHandler(this.txtFPDP_TextChanged);
            // 
            // txtFNDP
            // 
            this.txtFNDP.Location = new System.Drawing.Point(799, 75);
            this.txtFNDP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFNDP.Name = "txtFNDP";
            this.txtFNDP.Size = new System.Drawing.Size(87, 23);
            this.txtFNDP.TabIndex = 15;
            this.txtFNDP.TextChanged += new System.EventHandler(this.txtFNDP_TextChanged);
            // 
            // txtFPRP
            // 
            this.txtFPRP.Location = new System.Drawing.Point(294, 133);
            this.txtFPRP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFPRP.Name = "txtFPRP";
            this.txtFPRP.Size = new System.Drawing.Size(87, 23);
            this.txtFPRP.TabIndex = 15;
            this.txtFPRP.TextChanged += new System.EventHandler(this.txtFPRP_TextChanged);
            // 
            // txtFNRP
            // 
            this.txtFNRP.Location = new System.Drawing.Point(799, 20);
            this.txtFNRP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFNRP.Name = "txtFNRP";
            this.txtFNRP.Size = new System.Drawing.Size(87, 23);
            this.txtFNRP.TabIndex = 15;
            this.txtFNRP.TextChanged += new System.EventHandler(this.txtFNRP_TextChanged);
            // 
            // txtFPLP
            // 
            this.txtFPLP.Location = new System.Drawing.Point(294, 160);
            this.txtFPLP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFPLP.Name = "txtFPLP";
            this.txtFPLP.Size = new System.Drawing.Size(87, 23);
            this.txtFPLP.TabIndex = 15;
            this.txtFPLP.TextChanged += new System.EventHandler(this.txtFPLP_TextChanged);
            // 
            // txtFNLP
            // 
            this.txtFNLP.Location = new System.Drawing.Point(799, 47);
            this.txtFNLP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFNLP.Name = "txtFNLP";
            this.txtFNLP.Size = new System.Drawing.Size(87, 23);
            this.txtFNLP.TabIndex = 15;
            this.txtFNLP.TextChanged += new System.EventHandler(this.txtFNLP_TextChanged);
            // 
            // txtFCDP
            // 
            this.txtFCDP.Location = new System.Drawing.Point(294, 72);
            this.txtFCDP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFCDP.Name = "txtFCDP";
            this.txtFCDP.Size = new System.Drawing.Size(87, 23);
            this.txtFCDP.TabIndex = 15;
            this.txtFCDP.TextChanged += new System.EventHandler(this.txtFCDP_TextChanged);
            // 
            // txtFCRP
            // 
            this.txtFCRP.Location = new System.Drawing.Point(294, 16);
            this.txtFCRP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFCRP.Name = "txtFCRP";
            this.txtFCRP.Size = new System.Drawing.Size(87, 23);
            this.txtFCRP.TabIndex = 15;
            this.txtFCRP.TextChanged += new System.EventHandler(this.txtFCRP_TextChanged);
            // 
            // txtFCLP
            // 
            this.txtFCLP.Location = new System.Drawing.Point(294, 44);
            this.txtFCLP.Margin = new System.Windows.Forms.Padding(2);
            this.txtFCLP.Name = "txtFCLP";
            this.txtFCLP.Size = new System.Drawing.Size(87, 23);
            this.txtFCLP.TabIndex = 15;
            this.txtFCLP.TextChanged += new System.EventHandler(this.txtFCLP_TextChanged);
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(30, 239);
            this.label71.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(259, 29);
            this.label71.TabIndex = 16;
            this.label71.Text = "Total Fraction of Phosphorus:";
            this.label71.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(448, 219);
            this.label70.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(351, 29);
            this.label70.TabIndex = 16;
            this.label70.Text = "Total Fraction of Silica:";
            this.label70.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(448, 127);
            this.label72.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(351, 29);
            this.label72.TabIndex = 16;
            this.label72.Text = "Total Fraction of Nitrogen:";
            this.label72.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(30, 96);
            this.label69.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(259, 29);
            this.label69.TabIndex = 16;
            this.label69.Text = "Total Fraction of Carbon:";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(448, 193);
            this.label23.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(351, 29);
            this.label23.TabIndex = 12;
            this.label23.Text = "Fraction of Silica Produced as SA:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(30, 212);
            this.label32.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(259, 29);
            this.label32.TabIndex = 12;
            this.label32.Text = "Fraction of Phosphorus Produced as PO4:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(448, 99);
            this.label28.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(351, 29);
            this.label28.TabIndex = 12;
            this.label28.Text = "Fraction of Nitrogen Produced as NH4:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAssimPOC
            // 
            this.lblAssimPOC.Location = new System.Drawing.Point(30, 68);
            this.lblAssimPOC.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAssimPOC.Name = "lblAssimPOC";
            this.lblAssimPOC.Size = new System.Drawing.Size(259, 29);
            this.lblAssimPOC.TabIndex = 12;
            this.lblAssimPOC.Text = "Fraction of Carbon Produced as DOC:";
            this.lblAssimPOC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(448, 165);
            this.label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(351, 29);
            this.label20.TabIndex = 12;
            this.label20.Text = "Fraction of Silica Produced as SU:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(30, 185);
            this.label31.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(259, 29);
            this.label31.TabIndex = 12;
            this.label31.Text = "Fraction of Phosphorus Produced as DOP:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(448, 72);
            this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(351, 29);
            this.label19.TabIndex = 12;
            this.label19.Text = "Fraction of Nitrogen Produced as DON:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(30, 129);
            this.label30.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(259, 29);
            this.label30.TabIndex = 12;
            this.label30.Text = "Fraction of Phosphorus Produced as RPOP:";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(448, 16);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(351, 29);
            this.label9.TabIndex = 12;
            this.label9.Text = "Fraction of Nitrogen Produced as RPON:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(30, 157);
            this.label29.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(259, 29);
            this.label29.TabIndex = 12;
            this.label29.Text = "Fraction of Phosphorus Produced as LPOP:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(448, 44);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(351, 29);
            this.label7.TabIndex = 12;
            this.label7.Text = "Fraction of Nitrogen Produced as LPON:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(30, 13);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(259, 29);
            this.label6.TabIndex = 12;
            this.label6.Text = "Fraction of Carbon Produced as RPOC:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(30, 40);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(259, 29);
            this.label5.TabIndex = 12;
            this.label5.Text = "Fraction of Carbon Produced as LPOC:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.groupBox17);
            this.tabPage6.Controls.Add(this.groupBox15);
            this.tabPage6.Controls.Add(this.groupBox1);
            this.tabPage6.Controls.Add(this.groupBox6);
            this.tabPage6.Location = new System.Drawing.Point(4, 24);
            this.tabPage6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(901, 495);
            this.tabPage6.TabIndex = 6;
            this.tabPage6.Text = "Fixed Biota";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.txtShading);
            this.groupBox17.Controls.Add(this.label89);
            this.groupBox17.Controls.Add(this.txtThreshold);
            this.groupBox17.Controls.Add(this.label90);
            this.groupBox17.Controls.Add(this.txtHeight);
            this.groupBox17.Controls.Add(this.label85);
            this.groupBox17.Controls.Add(this.txtBase);
            this.groupBox17.Controls.Add(this.label84);
            this.groupBox17.Controls.Add(this.txtStemDensity);
            this.groupBox17.Controls.Add(this.label88);
            this.groupBox17.Controls.Add(this.txtStemDiameter);
            this.groupBox17.Controls.Add(this.label87);
            this.groupBox17.Location = new System.Drawing.Point(9, 151);
            this.groupBox17.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox17.Size = new System.Drawing.Size(884, 125);
            this.groupBox17.TabIndex = 8;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Plant Growth and Size Options";
            this.groupBox17.Enter += new System.EventHandler(this.groupBox17_Enter);
            // 
            // txtShading
            // 
            this.txtShading.Location = new System.Drawing.Point(401, 25);
            this.txtShading.Margin = new System.Windows.Forms.Padding(2);
            this.txtShading.Name = "txtShading";
            this.txtShading.Size = new System.Drawing.Size(87, 23);
            this.txtShading.TabIndex = 38;
            this.toolTip1.SetToolTip(this.txtShading, "Shading by shoots and leaves. DW is dry weight (KEMAC).");
            // 
            // label89
            // 
            this.label89.Location = new System.Drawing.Point(30, 23);
            this.label89.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(366, 29);
            this.label89.TabIndex = 37;
            this.label89.Text = "Light Extinction due to Self-Shading (m³/g DW/m):";
            this.label89.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtThreshold
            // 
            this.txtThreshold.Location = new System.Drawing.Point(401, 90);
            this.txtThreshold.Margin = new System.Windows.Forms.Padding(2);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(87, 23);
            this.txtThreshold.TabIndex = 36;
            this.toolTip1.SetToolTip(this.txtThreshold, "Controls the maximum concentration per meter of height.  Negative to grow downwar" +
        "d.  Set to 0 to disable, which will use Max Height as fixed.");
            this.txtThreshold.TextChanged += new System.EventHandler(this.txtThreshold_TextChanged);
            // 
            // label90
            // 
            this.label90.Location = new System.Drawing.Point(30, 88);
            this.label90.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(366, 29);
            this.label90.TabIndex = 35;
            this.label90.Text = "Threshold to Allow Growth Between Layers (g C/m²/m):";
            this.label90.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(779, 90);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(87, 23);
            this.txtHeight.TabIndex = 34;
            this.toolTip1.SetToolTip(this.txtHeight, "Set to a large number to allow unrestricted growth.  If threshold = 0, use as fix" +
                    "ed height.");
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // label85
            // 
            this.label85.Location = new System.Drawing.Point(546, 88);
            this.label85.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label85.Name = "label85";
            this.label85.Size = new System.Drawing.Size(229, 29);
            this.label85.TabIndex = 33;
            this.label85.Text = "Maximum Length/Height (m):";
            this.label85.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBase
            // 
            this.txtBase.Location = new System.Drawing.Point(779, 25);
            this.txtBase.Margin = new System.Windows.Forms.Padding(2);
            this.txtBase.Name = "txtBase";
            this.txtBase.Size = new System.Drawing.Size(87, 23);
            this.txtBase.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtBase, "If base depth > water depth,  will use bottom layer.  If base depth < water depth" +
        ", will suspend base above the bottom.");
            // 
            // label84
            // 
            this.label84.Location = new System.Drawing.Point(546, 23);
            this.label84.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label84.Name = "label84";
            this.label84.Size = new System.Drawing.Size(229, 29);
            this.label84.TabIndex = 31;
            this.label84.Text = "Depth of the Plant Base (m):";
            this.label84.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label84, "Distance below the surface to the root zone.  If below bottom, will use the botto" +
        "m layer.");
            // 
            // txtStemDensity
            // 
            this.txtStemDensity.Location = new System.Drawing.Point(779, 57);
            this.txtStemDensity.Margin = new System.Windows.Forms.Padding(2);
            this.txtStemDensity.Name = "txtStemDensity";
            this.txtStemDensity.Size = new System.Drawing.Size(87, 23);
            this.txtStemDensity.TabIndex = 28;
            this.toolTip1.SetToolTip(this.txtStemDensity, "Minimum allow biomass for the current biota class.");
            // 
            // label88
            // 
            this.label88.Location = new System.Drawing.Point(546, 54);
            this.label88.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(229, 29);
            this.label88.TabIndex = 27;
            this.label88.Text = "Stem Density (#Stems/m²):";
            this.label88.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStemDiameter
            // 
            this.txtStemDiameter.Location = new System.Drawing.Point(401, 57);
            this.txtStemDiameter.Margin = new System.Windows.Forms.Padding(2);
            this.txtStemDiameter.Name = "txtStemDiameter";
            this.txtStemDiameter.Size = new System.Drawing.Size(87, 23);
            this.txtStemDiameter.TabIndex = 26;
            this.toolTip1.SetToolTip(this.txtStemDiameter, "Minimum allow biomass for the current biota class.");
            // 
            // label87
            // 
            this.label87.Location = new System.Drawing.Point(30, 54);
            this.label87.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(366, 29);
            this.label87.TabIndex = 25;
            this.label87.Text = "Nominal/Minimum Stem Diameter (m):";
            this.label87.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.txtblocking_factor);
            this.groupBox15.Controls.Add(this.label108);
            this.groupBox15.Controls.Add(this.txtDragCoeff);
            this.groupBox15.Controls.Add(this.label86);
            this.groupBox15.Controls.Add(this.chklaminarflow);
            this.groupBox15.Controls.Add(this.chkHydroFeedback);
            this.groupBox15.Location = new System.Drawing.Point(9, 278);
            this.groupBox15.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Size = new System.Drawing.Size(884, 82);
            this.groupBox15.TabIndex = 6;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Hydrodynamic Feedback";
            // 
            // txtblocking_factor
            // 
            this.txtblocking_factor.Location = new System.Drawing.Point(779, 47);
            this.txtblocking_factor.Margin = new System.Windows.Forms.Padding(2);
            this.txtblocking_factor.Name = "txtblocking_factor";
            this.txtblocking_factor.Size = new System.Drawing.Size(87, 23);
            this.txtblocking_factor.TabIndex = 20;
            // 
            // label108
            // 
            this.label108.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label108.Location = new System.Drawing.Point(578, 44);
            this.label108.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(197, 29);
            this.label108.TabIndex = 19;
            this.label108.Text = "Cell Blocking Factor:";
            this.label108.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDragCoeff
            // 
            this.txtDragCoeff.Location = new System.Drawing.Point(779, 19);
            this.txtDragCoeff.Margin = new System.Windows.Forms.Padding(2);
            this.txtDragCoeff.Name = "txtDragCoeff";
            this.txtDragCoeff.Size = new System.Drawing.Size(87, 23);
            this.txtDragCoeff.TabIndex = 20;
            this.toolTip1.SetToolTip(this.txtDragCoeff, "Minimum allow biomass for the current biota class.");
            // 
            // label86
            // 
            this.label86.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label86.Location = new System.Drawing.Point(578, 16);
            this.label86.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label86.Name = "label86";
            this.label86.Size = new System.Drawing.Size(197, 29);
            this.label86.TabIndex = 19;
            this.label86.Text = "Drag Coefficient:";
            this.label86.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chklaminarflow
            // 
            this.chklaminarflow.Location = new System.Drawing.Point(210, 44);
            this.chklaminarflow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chklaminarflow.Name = "chklaminarflow";
            this.chklaminarflow.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chklaminarflow.Size = new System.Drawing.Size(279, 29);
            this.chklaminarflow.TabIndex = 0;
            this.chklaminarflow.Text = "Include Laminar Flow";
            this.toolTip1.SetToolTip(this.chklaminarflow, "Laminar Flow Option");
            this.chklaminarflow.UseVisualStyleBackColor = true;
            this.chklaminarflow.CheckedChanged += new System.EventHandler(this.chkHydroFeedback_CheckedChanged);
            // 
            // chkHydroFeedback
            // 
            this.chkHydroFeedback.Location = new System.Drawing.Point(210, 16);
            this.chkHydroFeedback.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkHydroFeedback.Name = "chkHydroFeedback";
            this.chkHydroFeedback.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkHydroFeedback.Size = new System.Drawing.Size(279, 29);
            this.chkHydroFeedback.TabIndex = 0;
            this.chkHydroFeedback.Text = "Use Feedback to the Hydrodynamics";
            this.chkHydroFeedback.UseVisualStyleBackColor = true;
            this.chkHydroFeedback.CheckedChanged += new System.EventHandler(this.chkHydroFeedback_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtBmax);
            this.groupBox1.Controls.Add(this.label33);
            this.groupBox1.Controls.Add(this.txtPlantDensity);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.txtAONT);
            this.groupBox1.Controls.Add(this.label92);
            this.groupBox1.Controls.Add(this.txtAOCR);
            this.groupBox1.Controls.Add(this.label91);
            this.groupBox1.Location = new System.Drawing.Point(9, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(884, 142);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Fixed Biota Options";
            // 
            // txtBmax
            // 
            this.txtBmax.Location = new System.Drawing.Point(401, 23);
            this.txtBmax.Margin = new System.Windows.Forms.Padding(2);
            this.txtBmax.Name = "txtBmax";
            this.txtBmax.Size = new System.Drawing.Size(87, 23);
            this.txtBmax.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtBmax, "Maximum concentration of current class");
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(9, 18);
            this.label33.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(387, 29);
            this.label33.TabIndex = 15;
            this.label33.Text = "Maximum Biomass Concentration (g C/m³):";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPlantDensity
            // 
            this.txtPlantDensity.Location = new System.Drawing.Point(401, 52);
            this.txtPlantDensity.Margin = new System.Windows.Forms.Padding(2);
            this.txtPlantDensity.Name = "txtPlantDensity";
            this.txtPlantDensity.Size = new System.Drawing.Size(87, 23);
            this.txtPlantDensity.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtPlantDensity, "Half saturation plant density to limit growth due to crowding.");
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(9, 47);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(387, 29);
            this.label15.TabIndex = 13;
            this.label15.Text = "Plant Density Half Saturation for Crowding (g C/m²):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label15, "Limits growth if plant mass approachs the half saturatio.  0 to disable.");
            // 
            // txtAONT
            // 
            this.txtAONT.Location = new System.Drawing.Point(401, 108);
            this.txtAONT.Margin = new System.Windows.Forms.Padding(2);
            this.txtAONT.Name = "txtAONT";
            this.txtAONT.Size = new System.Drawing.Size(87, 23);
            this.txtAONT.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtAONT, "Stoichiometric algae oxygen-to-nitrogen ratio (gO2/gN) - AONT");
            // 
            // label92
            // 
            this.label92.Location = new System.Drawing.Point(6, 104);
            this.label92.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label92.Name = "label92";
            this.label92.Size = new System.Drawing.Size(391, 29);
            this.label92.TabIndex = 31;
            this.label92.Text = "Stoichiometric algae oxygen-to-nitrate ratio (gO2/gN):";
            this.label92.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAOCR
            // 
            this.txtAOCR.Location = new System.Drawing.Point(401, 80);
            this.txtAOCR.Margin = new System.Windows.Forms.Padding(2);
            this.txtAOCR.Name = "txtAOCR";
            this.txtAOCR.Size = new System.Drawing.Size(87, 23);
            this.txtAOCR.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtAOCR, "Stoichiometric algae oxygen-to-carbon ratio (gO2/gC) - AOCR");
            // 
            // label91
            // 
            this.label91.Location = new System.Drawing.Point(6, 75);
            this.label91.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(391, 29);
            this.label91.TabIndex = 31;
            this.label91.Text = "Stoichiometric algae oxygen-to-carbon ratio (gO2/gC):";
            this.label91.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.panel4);
            this.groupBox6.Controls.Add(this.panel3);
            this.groupBox6.Controls.Add(this.cboVel_Limit);
            this.groupBox6.Controls.Add(this.label76);
            this.groupBox6.Location = new System.Drawing.Point(9, 365);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox6.Size = new System.Drawing.Size(884, 150);
            this.groupBox6.TabIndex = 4;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Velocity Limitation Options";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.txtVelocity_Min);
            this.panel4.Controls.Add(this.lblVelocity_Half_Sat);
            this.panel4.Controls.Add(this.txtVelocity_Half_Sat);
            this.panel4.Controls.Add(this.lblVelocity_Min);
            this.panel4.Location = new System.Drawing.Point(514, 46);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(509, 63);
            this.panel4.TabIndex = 26;
            // 
            // txtVelocity_Min
            // 
            this.txtVelocity_Min.Location = new System.Drawing.Point(403, 2);
            this.txtVelocity_Min.Margin = new System.Windows.Forms.Padding(2);
            this.txtVelocity_Min.Name = "txtVelocity_Min";
            this.txtVelocity_Min.Size = new System.Drawing.Size(87, 23);
            this.txtVelocity_Min.TabIndex = 12;
            // 
            // lblVelocity_Half_Sat
            // 
            this.lblVelocity_Half_Sat.Location = new System.Drawing.Point(169, 28);
            this.lblVelocity_Half_Sat.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblVelocity_Half_Sat.Name = "lblVelocity_Half_Sat";
            this.lblVelocity_Half_Sat.Size = new System.Drawing.Size(230, 23);
            this.lblVelocity_Half_Sat.TabIndex = 13;
            this.lblVelocity_Half_Sat.Text = "Half Saturation Velocity (m/s):";
            this.lblVelocity_Half_Sat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVelocity_Half_Sat
            // 
            this.txtVelocity_Half_Sat.Location = new System.Drawing.Point(403, 28);
            this.txtVelocity_Half_Sat.Margin = new System.Windows.Forms.Padding(2);
            this.txtVelocity_Half_Sat.Name = "txtVelocity_Half_Sat";
            this.txtVelocity_Half_Sat.Size = new System.Drawing.Size(87, 23);
            this.txtVelocity_Half_Sat.TabIndex = 14;
            // 
            // lblVelocity_Min
            // 
            this.lblVelocity_Min.Location = new System.Drawing.Point(220, 2);
            this.lblVelocity_Min.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblVelocity_Min.Name = "lblVelocity_Min";
            this.lblVelocity_Min.Size = new System.Drawing.Size(179, 23);
            this.lblVelocity_Min.TabIndex = 11;
            this.lblVelocity_Min.Text = "Minimum Velocity (m/s):";
            this.lblVelocity_Min.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txt_E);
            this.panel3.Controls.Add(this.lbl_E);
            this.panel3.Controls.Add(this.txt_A);
            this.panel3.Controls.Add(this.lbl_A);
            this.panel3.Controls.Add(this.lbl_D);
            this.panel3.Controls.Add(this.txt_D);
            this.panel3.Controls.Add(this.txt_B);
            this.panel3.Controls.Add(this.lbl_C);
            this.panel3.Controls.Add(this.txt_C);
            this.panel3.Controls.Add(this.lbl_B);
            this.panel3.Location = new System.Drawing.Point(0, 44);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(508, 92);
            this.panel3.TabIndex = 25;
            // 
            // txt_E
            // 
            this.txt_E.Location = new System.Drawing.Point(401, 60);
            this.txt_E.Margin = new System.Windows.Forms.Padding(2);
            this.txt_E.Name = "txt_E";
            this.txt_E.Size = new System.Drawing.Size(87, 23);
            this.txt_E.TabIndex = 24;
            // 
            // lbl_E
            // 
            this.lbl_E.Location = new System.Drawing.Point(292, 60);
            this.lbl_E.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_E.Name = "lbl_E";
            this.lbl_E.Size = new System.Drawing.Size(107, 23);
            this.lbl_E.TabIndex = 23;
            this.lbl_E.Text = "Parameter E:";
            this.lbl_E.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_A
            // 
            this.txt_A.Location = new System.Drawing.Point(115, 2);
            this.txt_A.Margin = new System.Windows.Forms.Padding(2);
            this.txt_A.Name = "txt_A";
            this.txt_A.Size = new System.Drawing.Size(87, 23);
            this.txt_A.TabIndex = 16;
            // 
            // lbl_A
            // 
            this.lbl_A.Location = new System.Drawing.Point(6, 2);
            this.lbl_A.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_A.Name = "lbl_A";
            this.lbl_A.Size = new System.Drawing.Size(107, 23);
            this.lbl_A.TabIndex = 15;
            this.lbl_A.Text = "Parameter A:";
            this.lbl_A.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_D
            // 
            this.lbl_D.Location = new System.Drawing.Point(292, 33);
            this.lbl_D.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_D.Name = "lbl_D";
            this.lbl_D.Size = new System.Drawing.Size(107, 23);
            this.lbl_D.TabIndex = 21;
            this.lbl_D.Text = "Parameter D:";
            this.lbl_D.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_D
            // 
            this.txt_D.Location = new System.Drawing.Point(115, 29);
            this.txt_D.Margin = new System.Windows.Forms.Padding(2);
            this.txt_D.Name = "txt_D";
            this.txt_D.Size = new System.Drawing.Size(87, 23);
            this.txt_D.TabIndex = 22;
            // 
            // txt_B
            // 
            this.txt_B.Location = new System.Drawing.Point(401, 33);
            this.txt_B.Margin = new System.Windows.Forms.Padding(2);
            this.txt_B.Name = "txt_B";
            this.txt_B.Size = new System.Drawing.Size(87, 23);
            this.txt_B.TabIndex = 18;
            // 
            // lbl_C
            // 
            this.lbl_C.Location = new System.Drawing.Point(292, 6);
            this.lbl_C.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_C.Name = "lbl_C";
            this.lbl_C.Size = new System.Drawing.Size(107, 23);
            this.lbl_C.TabIndex = 19;
            this.lbl_C.Text = "Parameter C:";
            this.lbl_C.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_C
            // 
            this.txt_C.Location = new System.Drawing.Point(401, 6);
            this.txt_C.Margin = new System.Windows.Forms.Padding(2);
            this.txt_C.Name = "txt_C";
            this.txt_C.Size = new System.Drawing.Size(87, 23);
            this.txt_C.TabIndex = 20;
            // 
            // lbl_B
            // 
            this.lbl_B.Location = new System.Drawing.Point(6, 29);
            this.lbl_B.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_B.Name = "lbl_B";
            this.lbl_B.Size = new System.Drawing.Size(107, 23);
            this.lbl_B.TabIndex = 17;
            this.lbl_B.Text = "Parameter B:";
            this.lbl_B.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboVel_Limit
            // 
            this.cboVel_Limit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVel_Limit.FormattingEnabled = true;
            this.cboVel_Limit.Items.AddRange(new object[] {
            "No Velocity Limitation",
            "Limit Using Michaelis-Menton Equation",
            "Limit Using Five Parameter Logistic Eq."});
            this.cboVel_Limit.Location = new System.Drawing.Point(185, 18);
            this.cboVel_Limit.Margin = new System.Windows.Forms.Padding(5);
            this.cboVel_Limit.Name = "cboVel_Limit";
            this.cboVel_Limit.Size = new System.Drawing.Size(304, 23);
            this.cboVel_Limit.TabIndex = 6;
            this.cboVel_Limit.SelectedIndexChanged += new System.EventHandler(this.cboVel_Limit_SelectedIndexChanged_1);
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(9, 20);
            this.label76.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(169, 23);
            this.label76.TabIndex = 5;
            this.label76.Text = "Velocity Option:";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox8);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage3.Size = new System.Drawing.Size(901, 495);
            this.tabPage3.TabIndex = 5;
            this.tabPage3.Text = "Diagenesis Linkage";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.txtSDPOP);
            this.groupBox8.Controls.Add(this.txtSDPOC1);
            this.groupBox8.Controls.Add(this.txtSDPOC);
            this.groupBox8.Controls.Add(this.txtSDPON);
            this.groupBox8.Controls.Add(this.txtSDPOP3);
            this.groupBox8.Controls.Add(this.txtSDPOC2);
            this.groupBox8.Controls.Add(this.txtSDPOP1);
            this.groupBox8.Controls.Add(this.txtSDPOC3);
            this.groupBox8.Controls.Add(this.txtSDPOP2);
            this.groupBox8.Controls.Add(this.txtSDPON3);
            this.groupBox8.Controls.Add(this.txtSDPON1);
            this.groupBox8.Controls.Add(this.txtSDPON2);
            this.groupBox8.Controls.Add(this.label39);
            this.groupBox8.Controls.Add(this.label40);
            this.groupBox8.Controls.Add(this.label41);
            this.groupBox8.Controls.Add(this.label42);
            this.groupBox8.Controls.Add(this.label43);
            this.groupBox8.Controls.Add(this.label44);
            this.groupBox8.Controls.Add(this.label46);
            this.groupBox8.Controls.Add(this.label47);
            this.groupBox8.Controls.Add(this.label48);
            this.groupBox8.Controls.Add(this.label49);
            this.groupBox8.Controls.Add(this.label66);
            this.groupBox8.Controls.Add(this.label67);
            this.groupBox8.Location = new System.Drawing.Point(19, 29);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox8.Size = new System.Drawing.Size(866, 323);
            this.groupBox8.TabIndex = 22;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Fraction of Settled Algae Routed to Sediment Diagenesis";
            // 
            // txtSDPOP
            // 
            this.txtSDPOP.Location = new System.Drawing.Point(763, 122);
            this.txtSDPOP.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOP.Name = "txtSDPOP";
            this.txtSDPOP.ReadOnly = true;
            this.txtSDPOP.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP.TabIndex = 15;
            // 
            // txtSDPOC1
            // 
            this.txtSDPOC1.Location = new System.Drawing.Point(303, 177);
            this.txtSDPOC1.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOC1.Name = "txtSDPOC1";
            this.txtSDPOC1.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC1.TabIndex = 15;
            this.txtSDPOC1.TextChanged += new System.EventHandler(this.txtSDPOC1_TextChanged);
            // 
            // txtSDPOC
            // 
            this.txtSDPOC.Location = new System.Drawing.Point(303, 260);
            this.txtSDPOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOC.Name = "txtSDPOC";
            this.txtSDPOC.ReadOnly = true;
            this.txtSDPOC.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC.TabIndex = 15;
            // 
            // txtSDPON
            // 
            this.txtSDPON.Location = new System.Drawing.Point(303, 122);
            this.txtSDPON.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPON.Name = "txtSDPON";
            this.txtSDPON.ReadOnly = true;
            this.txtSDPON.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON.TabIndex = 15;
            // 
            // txtSDPOP3
            // 
            this.txtSDPOP3.Location = new System.Drawing.Point(763, 95);
            this.txtSDPOP3.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOP3.Name = "txtSDPOP3";
            this.txtSDPOP3.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP3.TabIndex = 15;
            this.txtSDPOP3.TextChanged += new System.EventHandler(this.txtSDPOP3_TextChanged);
            // 
            // txtSDPOC2
            // 
            this.txtSDPOC2.Location = new System.Drawing.Point(303, 204);
            this.txtSDPOC2.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOC2.Name = "txtSDPOC2";
            this.txtSDPOC2.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC2.TabIndex = 15;
            this.txtSDPOC2.TextChanged += new System.EventHandler(this.txtSDPOC2_TextChanged);
            // 
            // txtSDPOP1
            // 
            this.txtSDPOP1.Location = new System.Drawing.Point(763, 39);
            this.txtSDPOP1.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOP1.Name = "txtSDPOP1";
            this.txtSDPOP1.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP1.TabIndex = 15;
            this.txtSDPOP1.TextChanged += new System.EventHandler(this.txtSDPOP1_TextChanged);
            // 
            // txtSDPOC3
            // 
            this.txtSDPOC3.Location = new System.Drawing.Point(303, 232);
            this.txtSDPOC3.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOC3.Name = "txtSDPOC3";
            this.txtSDPOC3.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC3.TabIndex = 15;
            this.txtSDPOC3.TextChanged += new System.EventHandler(this.txtSDPOC3_TextChanged);
            // 
            // txtSDPOP2
            // 
            this.txtSDPOP2.Location = new System.Drawing.Point(763, 67);
            this.txtSDPOP2.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPOP2.Name = "txtSDPOP2";
            this.txtSDPOP2.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP2.TabIndex = 15;
            this.txtSDPOP2.TextChanged += new System.EventHandler(this.txtSDPOP2_TextChanged);
            // 
            // txtSDPON3
            // 
            this.txtSDPON3.Location = new System.Drawing.Point(303, 95);
            this.txtSDPON3.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPON3.Name = "txtSDPON3";
            this.txtSDPON3.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON3.TabIndex = 15;
            this.txtSDPON3.TextChanged += new System.EventHandler(this.txtSDPON3_TextChanged);
            // 
            // txtSDPON1
            // 
            this.txtSDPON1.Location = new System.Drawing.Point(303, 39);
            this.txtSDPON1.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPON1.Name = "txtSDPON1";
            this.txtSDPON1.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON1.TabIndex = 15;
            this.txtSDPON1.TextChanged += new System.EventHandler(this.txtSDPON1_TextChanged);
            // 
            // txtSDPON2
            // 
            this.txtSDPON2.Location = new System.Drawing.Point(303, 67);
            this.txtSDPON2.Margin = new System.Windows.Forms.Padding(2);
            this.txtSDPON2.Name = "txtSDPON2";
            this.txtSDPON2.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON2.TabIndex = 15;
            this.txtSDPON2.TextChanged += new System.EventHandler(this.txtSDPON2_TextChanged);
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(485, 118);
            this.label39.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(273, 29);
            this.label39.TabIndex = 12;
            this.label39.Text = "Total Fraction of POP:";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(5, 172);
            this.label40.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(295, 29);
            this.label40.TabIndex = 12;
            this.label40.Text = "Fraction of POC Routed to G1 class:";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(5, 90);
            this.label41.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(295, 29);
        }
    }
}
