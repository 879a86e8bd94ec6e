namespace EVRALIX.EE
{
    partial class frmAlgalGroup
    {
        private void InitializeComponentPart4()
        {
            this.tabDiagenesisLinkage.Location = new System.Drawing.Point(4, 24);
            this.tabDiagenesisLinkage.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabDiagenesisLinkage.Name = "tabDiagenesisLinkage";
            this.tabDiagenesisLinkage.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabDiagenesisLinkage.Size = new System.Drawing.Size(896, 452);
            this.tabDiagenesisLinkage.TabIndex = 5;
            this.tabDiagenesisLinkage.Text = "Diagenesis Linkage";
            this.tabDiagenesisLinkage.UseVisualStyleBackColor = true;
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
            this.groupBox8.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox8.Size = new System.Drawing.Size(866, 323);
            this.groupBox8.TabIndex = 22;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Fraction of Settled Algae Routed to Sediment Diagenesis";
            // 
            // txtSDPOP
            // 
            this.txtSDPOP.Location = new System.Drawing.Point(763, 122);
            this.txtSDPOP.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOP.Name = "txtSDPOP";
            this.txtSDPOP.ReadOnly = true;
            this.txtSDPOP.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP.TabIndex = 15;
            // 
            // txtSDPOC1
            // 
            this.txtSDPOC1.Location = new System.Drawing.Point(303, 177);
            this.txtSDPOC1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOC1.Name = "txtSDPOC1";
            this.txtSDPOC1.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC1.TabIndex = 15;
            this.txtSDPOC1.TextChanged += new System.EventHandler(this.txtSDPOC1_TextChanged);
            // 
            // txtSDPOC
            // 
            this.txtSDPOC.Location = new System.Drawing.Point(303, 260);
            this.txtSDPOC.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOC.Name = "txtSDPOC";
            this.txtSDPOC.ReadOnly = true;
            this.txtSDPOC.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC.TabIndex = 15;
            // 
            // txtSDPON
            // 
            this.txtSDPON.Location = new System.Drawing.Point(303, 122);
            this.txtSDPON.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPON.Name = "txtSDPON";
            this.txtSDPON.ReadOnly = true;
            this.txtSDPON.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON.TabIndex = 15;
            // 
            // txtSDPOP3
            // 
            this.txtSDPOP3.Location = new System.Drawing.Point(763, 95);
            this.txtSDPOP3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOP3.Name = "txtSDPOP3";
            this.txtSDPOP3.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP3.TabIndex = 15;
            this.txtSDPOP3.TextChanged += new System.EventHandler(this.txtSDPOP3_TextChanged);
            // 
            // txtSDPOC2
            // 
            this.txtSDPOC2.Location = new System.Drawing.Point(303, 204);
            this.txtSDPOC2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOC2.Name = "txtSDPOC2";
            this.txtSDPOC2.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC2.TabIndex = 15;
            this.txtSDPOC2.TextChanged += new System.EventHandler(this.txtSDPOC2_TextChanged);
            // 
            // txtSDPOP1
            // 
            this.txtSDPOP1.Location = new System.Drawing.Point(763, 39);
            this.txtSDPOP1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOP1.Name = "txtSDPOP1";
            this.txtSDPOP1.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP1.TabIndex = 15;
            this.txtSDPOP1.TextChanged += new System.EventHandler(this.txtSDPOP1_TextChanged);
            // 
            // txtSDPOC3
            // 
            this.txtSDPOC3.Location = new System.Drawing.Point(303, 232);
            this.txtSDPOC3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOC3.Name = "txtSDPOC3";
            this.txtSDPOC3.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOC3.TabIndex = 15;
            this.txtSDPOC3.TextChanged += new System.EventHandler(this.txtSDPOC3_TextChanged);
            // 
            // txtSDPOP2
            // 
            this.txtSDPOP2.Location = new System.Drawing.Point(763, 67);
            this.txtSDPOP2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPOP2.Name = "txtSDPOP2";
            this.txtSDPOP2.Size = new System.Drawing.Size(87, 23);
            this.txtSDPOP2.TabIndex = 15;
            this.txtSDPOP2.TextChanged += new System.EventHandler(this.txtSDPOP2_TextChanged);
            // 
            // txtSDPON3
            // 
            this.txtSDPON3.Location = new System.Drawing.Point(303, 95);
            this.txtSDPON3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPON3.Name = "txtSDPON3";
            this.txtSDPON3.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON3.TabIndex = 15;
            this.txtSDPON3.TextChanged += new System.EventHandler(this.txtSDPON3_TextChanged);
            // 
            // txtSDPON1
            // 
            this.txtSDPON1.Location = new System.Drawing.Point(303, 39);
            this.txtSDPON1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSDPON1.Name = "txtSDPON1";
            this.txtSDPON1.Size = new System.Drawing.Size(87, 23);
            this.txtSDPON1.TabIndex = 15;
            this.txtSDPON1.TextChanged += new System.EventHandler(this.txtSDPON1_TextChanged);
            // 
            // txtSDPON2
            // 
            this.txtSDPON2.Location = new System.Drawing.Point(303, 67);
            this.txtSDPON2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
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
            this.label41.TabIndex = 12;
            this.label41.Text = "Fraction of PON Routed to G3 class:";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(5, 255);
            this.label42.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(295, 29);
            this.label42.TabIndex = 12;
            this.label42.Text = "Total Fraction of POC:";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(5, 118);
            this.label43.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(295, 29);
            this.label43.TabIndex = 12;
            this.label43.Text = "Total Fraction of PON:";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(407, 90);
            this.label44.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(351, 29);
            this.label44.TabIndex = 12;
            this.label44.Text = "Fraction of POP Routed to G3 class:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(5, 200);
            this.label46.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(295, 29);
            this.label46.TabIndex = 12;
            this.label46.Text = "Fraction of POC Routed to G2 class:";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(407, 35);
            this.label47.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(351, 29);
            this.label47.TabIndex = 12;
            this.label47.Text = "Fraction of POP Routed to G1 class:";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(5, 227);
            this.label48.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(295, 29);
            this.label48.TabIndex = 12;
            this.label48.Text = "Fraction of POC Routed to G3 class:";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(407, 62);
            this.label49.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(351, 29);
            this.label49.TabIndex = 12;
            this.label49.Text = "Fraction of POP Routed to G2 class:";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label66
            // 
            this.label66.Location = new System.Drawing.Point(5, 35);
            this.label66.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(295, 29);
            this.label66.TabIndex = 12;
            this.label66.Text = "Fraction of PON Routed to G1 class:";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label67
            // 
            this.label67.Location = new System.Drawing.Point(5, 62);
            this.label67.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(295, 29);
            this.label67.TabIndex = 12;
            this.label67.Text = "Fraction of PON Routed to G2 class:";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabVerticalMigration
            // 
            this.tabVerticalMigration.Controls.Add(this.grbVisser);
            this.tabVerticalMigration.Controls.Add(this.groupBox16);
            this.tabVerticalMigration.Controls.Add(this.grbAmplitude);
            this.tabVerticalMigration.Controls.Add(this.cbxvariable_settling);
            this.tabVerticalMigration.Controls.Add(this.label97);
            this.tabVerticalMigration.Controls.Add(this.grbConstantVel);
            this.tabVerticalMigration.Location = new System.Drawing.Point(4, 24);
            this.tabVerticalMigration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabVerticalMigration.Name = "tabVerticalMigration";
            this.tabVerticalMigration.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabVerticalMigration.Size = new System.Drawing.Size(896, 452);
            this.tabVerticalMigration.TabIndex = 7;
            this.tabVerticalMigration.Text = "Vertical Migration";
            this.tabVerticalMigration.UseVisualStyleBackColor = true;
            // 
            // grbVisser
            // 
            this.grbVisser.Controls.Add(this.txtminimum_depth);
            this.grbVisser.Controls.Add(this.label26);
            this.grbVisser.Controls.Add(this.groupBox19);
            this.grbVisser.Controls.Add(this.label96);
            this.grbVisser.Controls.Add(this.txtcell_density_max);
            this.grbVisser.Controls.Add(this.label95);
            this.grbVisser.Controls.Add(this.label98);
            this.grbVisser.Controls.Add(this.label101);
            this.grbVisser.Controls.Add(this.txtcell_density_init);
            this.grbVisser.Controls.Add(this.txtcell_density_min);
            this.grbVisser.Controls.Add(this.txtcell_to_colony_ratio);
            this.grbVisser.Controls.Add(this.txtcell_drag_coefficient);
            this.grbVisser.Controls.Add(this.label100);
            this.grbVisser.Controls.Add(this.txtcell_radius);
            this.grbVisser.Controls.Add(this.label99);
            this.grbVisser.Location = new System.Drawing.Point(7, 156);
            this.grbVisser.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbVisser.Name = "grbVisser";
            this.grbVisser.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbVisser.Size = new System.Drawing.Size(884, 281);
            this.grbVisser.TabIndex = 35;
            this.grbVisser.TabStop = false;
            this.grbVisser.Text = "  Dynamic Velocity Parameters";
            // 
            // txtminimum_depth
            // 
            this.txtminimum_depth.Location = new System.Drawing.Point(341, 103);
            this.txtminimum_depth.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtminimum_depth.Name = "txtminimum_depth";
            this.txtminimum_depth.Size = new System.Drawing.Size(87, 23);
            this.txtminimum_depth.TabIndex = 37;
            this.toolTip1.SetToolTip(this.txtminimum_depth, "Minimum depth for vertical migration (m)");
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(49, 101);
            this.label26.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(287, 25);
            this.label26.TabIndex = 36;
            this.label26.Text = "Minimum depth for vertical migration (m) :";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.groupBox21);
            this.groupBox19.Controls.Add(this.groupBox20);
            this.groupBox19.Controls.Add(this.txtcell_light_min);
            this.groupBox19.Controls.Add(this.label102);
            this.groupBox19.Controls.Add(this.txtcell_light_sat);
            this.groupBox19.Controls.Add(this.label105);
            this.groupBox19.Location = new System.Drawing.Point(8, 132);
            this.groupBox19.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox19.Size = new System.Drawing.Size(863, 137);
            this.groupBox19.TabIndex = 35;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Light Effects on Density";
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.txtcell_increase_f1);
            this.groupBox21.Controls.Add(this.label104);
            this.groupBox21.Controls.Add(this.txtcell_increase_f2);
            this.groupBox21.Controls.Add(this.label107);
            this.groupBox21.Location = new System.Drawing.Point(436, 47);
            this.groupBox21.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Size = new System.Drawing.Size(418, 80);
            this.groupBox21.TabIndex = 35;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Density Decrease";
            // 
            // txtcell_increase_f1
            // 
            this.txtcell_increase_f1.Location = new System.Drawing.Point(321, 18);
            this.txtcell_increase_f1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_increase_f1.Name = "txtcell_increase_f1";
            this.txtcell_increase_f1.Size = new System.Drawing.Size(87, 23);
            this.txtcell_increase_f1.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtcell_increase_f1, "Density decrease slope (/s)");
            // 
            // label104
            // 
            this.label104.Location = new System.Drawing.Point(56, 45);
            this.label104.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(262, 29);
            this.label104.TabIndex = 13;
            this.label104.Text = "Density Decrease Intercept (kg/m³/s):";
            this.label104.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtcell_increase_f2
            // 
            this.txtcell_increase_f2.Location = new System.Drawing.Point(321, 47);
            this.txtcell_increase_f2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_increase_f2.Name = "txtcell_increase_f2";
            this.txtcell_increase_f2.Size = new System.Drawing.Size(87, 23);
            this.txtcell_increase_f2.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtcell_increase_f2, "Density decrease intercept (kg/m3/s)");
            // 
            // label107
            // 
            this.label107.Location = new System.Drawing.Point(31, 16);
            this.label107.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(287, 29);
            this.label107.TabIndex = 15;
            this.label107.Text = "Density Decrease Slope (/s):";
            this.label107.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.txtcell_increase_c1);
            this.groupBox20.Controls.Add(this.txtcell_increase_c2);
            this.groupBox20.Controls.Add(this.label103);
            this.groupBox20.Controls.Add(this.label106);
            this.groupBox20.Location = new System.Drawing.Point(12, 47);
            this.groupBox20.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox20.Size = new System.Drawing.Size(418, 80);
            this.groupBox20.TabIndex = 35;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "Density Increase";
            // 
            // txtcell_increase_c1
            // 
            this.txtcell_increase_c1.Location = new System.Drawing.Point(318, 18);
            this.txtcell_increase_c1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_increase_c1.Name = "txtcell_increase_c1";
            this.txtcell_increase_c1.Size = new System.Drawing.Size(87, 23);
            this.txtcell_increase_c1.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtcell_increase_c1, "Density increase multiplier  (s2/m3)");
            // 
            // txtcell_increase_c2
            // 
            this.txtcell_increase_c2.Location = new System.Drawing.Point(318, 47);
            this.txtcell_increase_c2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_increase_c2.Name = "txtcell_increase_c2";
            this.txtcell_increase_c2.Size = new System.Drawing.Size(87, 23);
            this.txtcell_increase_c2.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtcell_increase_c2, "Density increase offset (kg/m3/s2)");
            // 
            // label103
            // 
            this.label103.Location = new System.Drawing.Point(30, 45);
            this.label103.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(284, 29);
            this.label103.TabIndex = 31;
            this.label103.Text = "Density Increase Offset (kg/m³/s²):";
            this.label103.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label106
            // 
            this.label106.Location = new System.Drawing.Point(34, 16);
            this.label106.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(280, 29);
            this.label106.TabIndex = 31;
            this.label106.Text = "Density Increase Multiplier (s²/m³):";
            this.label106.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtcell_light_min
            // 
            this.txtcell_light_min.Location = new System.Drawing.Point(330, 18);
            this.txtcell_light_min.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_light_min.Name = "txtcell_light_min";
            this.txtcell_light_min.Size = new System.Drawing.Size(87, 23);
            this.txtcell_light_min.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtcell_light_min, "Minimum light for algal cell density increase (W/m2)");
            // 
            // label102
            // 
            this.label102.Location = new System.Drawing.Point(431, 16);
            this.label102.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(323, 29);
            this.label102.TabIndex = 13;
            this.label102.Text = "Light Saturation Constant for Phytoplankton (W/m²):";
            this.label102.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtcell_light_sat
            // 
            this.txtcell_light_sat.Location = new System.Drawing.Point(757, 18);
            this.txtcell_light_sat.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_light_sat.Name = "txtcell_light_sat";
            this.txtcell_light_sat.Size = new System.Drawing.Size(87, 23);
            this.txtcell_light_sat.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtcell_light_sat, "Light saturation constant for phytoplankton  (W/m2)");
            // 
            // label105
            // 
            this.label105.Location = new System.Drawing.Point(10, 16);
            this.label105.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(315, 29);
            this.label105.TabIndex = 15;
            this.label105.Text = "Minimum Light for Algal Cell Density Increase (W/m²):";
            this.label105.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label96
            // 
            this.label96.Location = new System.Drawing.Point(46, 15);
            this.label96.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(290, 29);
            this.label96.TabIndex = 31;
            this.label96.Text = "Minimum Cell Density (kg/m³):";
            this.label96.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtcell_density_max
            // 
            this.txtcell_density_max.Location = new System.Drawing.Point(341, 47);
            this.txtcell_density_max.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_density_max.Name = "txtcell_density_max";
            this.txtcell_density_max.Size = new System.Drawing.Size(87, 23);
            this.txtcell_density_max.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtcell_density_max, "Maximum cell density (kg/m3) :");
            // 
            // label95
            // 
            this.label95.Location = new System.Drawing.Point(49, 45);
            this.label95.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(287, 29);
            this.label95.TabIndex = 31;
            this.label95.Text = "Maximum Cell Density (kg/m³) :";
            this.label95.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label98
            // 
            this.label98.Location = new System.Drawing.Point(477, 15);
            this.label98.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(287, 29);
            this.label98.TabIndex = 13;
            this.label98.Text = "Ratio of Cell Volume to Colony Volume:";
            this.label98.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label101
            // 
            this.label101.Location = new System.Drawing.Point(477, 45);
            this.label101.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(287, 29);
            this.label101.TabIndex = 31;
            this.label101.Text = "Drag Coefficient of Cell/Colony for Stokes:";
            this.label101.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtcell_density_init
            // 
            this.txtcell_density_init.Location = new System.Drawing.Point(341, 76);
            this.txtcell_density_init.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_density_init.Name = "txtcell_density_init";
            this.txtcell_density_init.Size = new System.Drawing.Size(87, 23);
            this.txtcell_density_init.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtcell_density_init, "Initial cell density (kg/m3)");
            // 
            // txtcell_density_min
            // 
            this.txtcell_density_min.Location = new System.Drawing.Point(341, 17);
            this.txtcell_density_min.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_density_min.Name = "txtcell_density_min";
            this.txtcell_density_min.Size = new System.Drawing.Size(87, 23);
            this.txtcell_density_min.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtcell_density_min, "Minimum cell density(kg/m3)");
            // 
            // txtcell_to_colony_ratio
            // 
            this.txtcell_to_colony_ratio.Location = new System.Drawing.Point(768, 17);
            this.txtcell_to_colony_ratio.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_to_colony_ratio.Name = "txtcell_to_colony_ratio";
            this.txtcell_to_colony_ratio.Size = new System.Drawing.Size(87, 23);
            this.txtcell_to_colony_ratio.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtcell_to_colony_ratio, "Ratio of cell volume to colony volume ");
            // 
            // txtcell_drag_coefficient
            // 
            this.txtcell_drag_coefficient.Location = new System.Drawing.Point(768, 47);
            this.txtcell_drag_coefficient.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_drag_coefficient.Name = "txtcell_drag_coefficient";
            this.txtcell_drag_coefficient.Size = new System.Drawing.Size(87, 23);
            this.txtcell_drag_coefficient.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtcell_drag_coefficient, "Drag coefficient of cell/colony for Stokes");
            // 
            // label100
            // 
            this.label100.Location = new System.Drawing.Point(49, 74);
            this.label100.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(287, 29);
            this.label100.TabIndex = 15;
            this.label100.Text = "Initial Cell Density (kg/m³) :";
            this.label100.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtcell_radius
            // 
            this.txtcell_radius.Location = new System.Drawing.Point(768, 76);
            this.txtcell_radius.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtcell_radius.Name = "txtcell_radius";
            this.txtcell_radius.Size = new System.Drawing.Size(87, 23);
            this.txtcell_radius.TabIndex = 32;
            this.toolTip1.SetToolTip(this.txtcell_radius, "Cell radius for Stokes (m)");
            // 
            // label99
            // 
            this.label99.Location = new System.Drawing.Point(477, 74);
            this.label99.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(287, 29);
            this.label99.TabIndex = 31;
            this.label99.Text = "Cell Radius for Stokes (m):";
            this.label99.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.cmbBedLinkage);
            this.groupBox16.Controls.Add(this.label117);
            this.groupBox16.Location = new System.Drawing.Point(7, 61);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(884, 54);
            this.groupBox16.TabIndex = 36;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Water Column Flux to Bed Option";
            // 
            // cmbBedLinkage
            // 
            this.cmbBedLinkage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBedLinkage.FormattingEnabled = true;
            this.cmbBedLinkage.Items.AddRange(new object[] {
            "None",
            "GSM - WC"});
            this.cmbBedLinkage.Location = new System.Drawing.Point(407, 19);
            this.cmbBedLinkage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbBedLinkage.Name = "cmbBedLinkage";
            this.cmbBedLinkage.Size = new System.Drawing.Size(238, 23);
            this.cmbBedLinkage.TabIndex = 8;
            // 
            // label117
            // 
            this.label117.Location = new System.Drawing.Point(217, 21);
            this.label117.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label117.Name = "label117";
            this.label117.Size = new System.Drawing.Size(187, 21);
            this.label117.TabIndex = 9;
            this.label117.Text = "Link to:";
            this.label117.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbAmplitude
            // 
            this.grbAmplitude.Controls.Add(this.chkLightEffect);
            this.grbAmplitude.Controls.Add(this.label94);
            this.grbAmplitude.Controls.Add(this.txtphase_shift);
            this.grbAmplitude.Controls.Add(this.label93);
            this.grbAmplitude.Controls.Add(this.txtamplitude);
            this.grbAmplitude.Location = new System.Drawing.Point(7, 132);
            this.grbAmplitude.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbAmplitude.Name = "grbAmplitude";
            this.grbAmplitude.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbAmplitude.Size = new System.Drawing.Size(884, 81);
            this.grbAmplitude.TabIndex = 35;
            this.grbAmplitude.TabStop = false;
            this.grbAmplitude.Text = "  Daily Cycle Velocity Parameters";
            // 
            // chkLightEffect
            // 
            this.chkLightEffect.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLightEffect.Location = new System.Drawing.Point(539, 17);
            this.chkLightEffect.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkLightEffect.Name = "chkLightEffect";
            this.chkLightEffect.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLightEffect.Size = new System.Drawing.Size(316, 29);
            this.chkLightEffect.TabIndex = 17;
            this.chkLightEffect.Text = "Include Depth-Varying Light Effects";
            this.chkLightEffect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLightEffect.UseVisualStyleBackColor = true;
            // 
            // label94
            // 
            this.label94.Location = new System.Drawing.Point(186, 46);
            this.label94.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(257, 29);
            this.label94.TabIndex = 13;
            this.label94.Text = "Phase Shift of COS Function (rad):";
            this.label94.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtphase_shift
            // 
            this.txtphase_shift.Location = new System.Drawing.Point(447, 48);
            this.txtphase_shift.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtphase_shift.Name = "txtphase_shift";
            this.txtphase_shift.Size = new System.Drawing.Size(87, 23);
            this.txtphase_shift.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtphase_shift, "Phase shift of COS function of time varying settling (rad):");
            // 
            // label93
            // 
            this.label93.Location = new System.Drawing.Point(223, 16);
            this.label93.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(220, 29);
            this.label93.TabIndex = 15;
            this.label93.Text = "Amplitude (m):";
            this.label93.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtamplitude
            // 
            this.txtamplitude.Location = new System.Drawing.Point(447, 18);
            this.txtamplitude.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtamplitude.Name = "txtamplitude";
            this.txtamplitude.Size = new System.Drawing.Size(87, 23);
            this.txtamplitude.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtamplitude, "Amplitude of time varying settling (m):");
            // 
            // cbxvariable_settling
            // 
            this.cbxvariable_settling.FormattingEnabled = true;
            this.cbxvariable_settling.Items.AddRange(new object[] {
            "Constant Velocity",
            "Daily Cycle Velocity",
            "Dynamic Velocity (Visser et al., 1997)"});
            this.cbxvariable_settling.Location = new System.Drawing.Point(298, 18);
            this.cbxvariable_settling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxvariable_settling.Name = "cbxvariable_settling";
            this.cbxvariable_settling.Size = new System.Drawing.Size(354, 23);
            this.cbxvariable_settling.TabIndex = 33;
            this.cbxvariable_settling.SelectedIndexChanged += new System.EventHandler(this.cbxvariable_settling_SelectedIndexChanged);
            // 
            // label97
            // 
            this.label97.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label97.Location = new System.Drawing.Point(118, 11);
            this.label97.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(169, 29);
            this.label97.TabIndex = 34;
            this.label97.Text = "Settling Velocity Options:";
            this.label97.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbConstantVel
            // 
            this.grbConstantVel.Controls.Add(this.txtSettling);
            this.grbConstantVel.Controls.Add(this.lblConstantVel);
            this.grbConstantVel.Location = new System.Drawing.Point(14, 28);
            this.grbConstantVel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbConstantVel.Name = "grbConstantVel";
            this.grbConstantVel.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbConstantVel.Size = new System.Drawing.Size(884, 55);
            this.grbConstantVel.TabIndex = 35;
            this.grbConstantVel.TabStop = false;
            this.grbConstantVel.Text = "Constant Settling Velocity";
            // 
            // txtSettling
            // 
            this.txtSettling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSettling.Location = new System.Drawing.Point(551, 21);
            this.txtSettling.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtSettling.Name = "txtSettling";
            this.txtSettling.Size = new System.Drawing.Size(87, 23);
            this.txtSettling.TabIndex = 19;
            // 
            // lblConstantVel
            // 
            this.lblConstantVel.Location = new System.Drawing.Point(204, 18);
            this.lblConstantVel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblConstantVel.Name = "lblConstantVel";
            this.lblConstantVel.Size = new System.Drawing.Size(343, 29);
            this.lblConstantVel.TabIndex = 18;
            this.lblConstantVel.Text = "Settling Velocity (m/day):";
            this.lblConstantVel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabDaughterProducts
            // 
            this.tabDaughterProducts.Controls.Add(this.grbDPConfig);
            this.tabDaughterProducts.Location = new System.Drawing.Point(4, 24);
            this.tabDaughterProducts.Name = "tabDaughterProducts";
            this.tabDaughterProducts.Size = new System.Drawing.Size(896, 452);
            this.tabDaughterProducts.TabIndex = 8;
            this.tabDaughterProducts.Text = "Daughter Products";
            this.tabDaughterProducts.UseVisualStyleBackColor = true;
            // 
            // grbDPConfig
            // 
            this.grbDPConfig.Controls.Add(this.panel3);
            this.grbDPConfig.Location = new System.Drawing.Point(20, 15);
            this.grbDPConfig.Name = "grbDPConfig";
            this.grbDPConfig.Padding = new System.Windows.Forms.Padding(10);
            this.grbDPConfig.Size = new System.Drawing.Size(858, 401);
            this.grbDPConfig.TabIndex = 0;
            this.grbDPConfig.TabStop = false;
            this.grbDPConfig.Text = "Daughter Product Configuration";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Controls.Add(this.btnAddDP);
            this.panel3.Controls.Add(this.btnDeleteDP);
            this.panel3.Controls.Add(this.cmbDaughterProduct);
            this.panel3.Controls.Add(this.label118);
            this.panel3.Controls.Add(this.label109);
            this.panel3.Controls.Add(this.txtDaughterProductName);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(10, 26);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(6);
            this.panel3.Size = new System.Drawing.Size(838, 363);
            this.panel3.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtDPStoichiometry);
            this.groupBox3.Controls.Add(this.txtDPParticulateFraction);
            this.groupBox3.Controls.Add(this.label125);
            this.groupBox3.Controls.Add(this.txtDPMetabolismFactor);
            this.groupBox3.Controls.Add(this.label126);
            this.groupBox3.Controls.Add(this.label127);
            this.groupBox3.Controls.Add(this.cmbDPParticulatePhaseLinkage);
            this.groupBox3.Controls.Add(this.label128);
            this.groupBox3.Controls.Add(this.cmbDPDissolvePhaseLinkage);
            this.groupBox3.Controls.Add(this.label129);
            this.groupBox3.Location = new System.Drawing.Point(107, 89);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(610, 235);
            this.groupBox3.TabIndex = 24;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Daughter Product Settings";
            // 
            // txtDPStoichiometry
            // 
            this.txtDPStoichiometry.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDPStoichiometry.Location = new System.Drawing.Point(432, 131);
            this.txtDPStoichiometry.Margin = new System.Windows.Forms.Padding(6);
            this.txtDPStoichiometry.Name = "txtDPStoichiometry";
            this.txtDPStoichiometry.Size = new System.Drawing.Size(87, 23);
            this.txtDPStoichiometry.TabIndex = 12;
            this.txtDPStoichiometry.Text = "1";
            // 
            // txtDPParticulateFraction
            // 
            this.txtDPParticulateFraction.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDPParticulateFraction.Location = new System.Drawing.Point(432, 166);
            this.txtDPParticulateFraction.Margin = new System.Windows.Forms.Padding(6);
            this.txtDPParticulateFraction.Name = "txtDPParticulateFraction";
            this.txtDPParticulateFraction.Size = new System.Drawing.Size(87, 23);
            this.txtDPParticulateFraction.TabIndex = 12;
            this.txtDPParticulateFraction.Text = "1";
            // 
            // label125
            // 
            this.label125.Location = new System.Drawing.Point(49, 194);
            this.label125.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label125.Name = "label125";
            this.label125.Size = new System.Drawing.Size(379, 21);
            this.label125.TabIndex = 19;
            this.label125.Text = "Metabolism Adjustment Factor (-):";
            this.label125.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDPMetabolismFactor
            // 
            this.txtDPMetabolismFactor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDPMetabolismFactor.Location = new System.Drawing.Point(432, 194);
            this.txtDPMetabolismFactor.Margin = new System.Windows.Forms.Padding(6);
            this.txtDPMetabolismFactor.Name = "txtDPMetabolismFactor";
            this.txtDPMetabolismFactor.Size = new System.Drawing.Size(87, 23);
            this.txtDPMetabolismFactor.TabIndex = 12;
            this.txtDPMetabolismFactor.Text = "1";
            // 
            // label126
            // 
            this.label126.Location = new System.Drawing.Point(26, 163);
            this.label126.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label126.Name = "label126";
            this.label126.Size = new System.Drawing.Size(402, 21);
            this.label126.TabIndex = 17;
            this.label126.Text = "Fraction of Tranformation Product that is Particulate (-):";
            this.label126.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label127
            // 
            this.label127.Location = new System.Drawing.Point(5, 131);
            this.label127.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label127.Name = "label127";
            this.label127.Size = new System.Drawing.Size(423, 21);
            this.label127.TabIndex = 15;
            this.label127.Text = "Stoichiometric Ratio for Daughter Product Generation  (g DP/g C):";
            this.label127.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDPParticulatePhaseLinkage
            // 
            this.cmbDPParticulatePhaseLinkage.FormattingEnabled = true;
            this.cmbDPParticulatePhaseLinkage.Location = new System.Drawing.Point(346, 89);
            this.cmbDPParticulatePhaseLinkage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbDPParticulatePhaseLinkage.Name = "cmbDPParticulatePhaseLinkage";
            this.cmbDPParticulatePhaseLinkage.Size = new System.Drawing.Size(173, 23);
            this.cmbDPParticulatePhaseLinkage.TabIndex = 10;
            // 
            // label128
            // 
            this.label128.Location = new System.Drawing.Point(133, 90);
            this.label128.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label128.Name = "label128";
            this.label128.Size = new System.Drawing.Size(209, 21);
            this.label128.TabIndex = 11;
            this.label128.Text = "Particulate Phase Linkage:";
            this.label128.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDPDissolvePhaseLinkage
            // 
            this.cmbDPDissolvePhaseLinkage.FormattingEnabled = true;
            this.cmbDPDissolvePhaseLinkage.Location = new System.Drawing.Point(346, 58);
            this.cmbDPDissolvePhaseLinkage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbDPDissolvePhaseLinkage.Name = "cmbDPDissolvePhaseLinkage";
            this.cmbDPDissolvePhaseLinkage.Size = new System.Drawing.Size(173, 23);
            this.cmbDPDissolvePhaseLinkage.TabIndex = 8;
            // 
            // label129
            // 
            this.label129.Location = new System.Drawing.Point(133, 59);
            this.label129.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label129.Name = "label129";
            this.label129.Size = new System.Drawing.Size(209, 21);
            this.label129.TabIndex = 9;
            this.label129.Text = "Dissolved Phase Linkage:";
            this.label129.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAddDP
            // 
            this.btnAddDP.Location = new System.Drawing.Point(504, 21);
            this.btnAddDP.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnAddDP.Name = "btnAddDP";
            this.btnAddDP.Size = new System.Drawing.Size(79, 25);
            this.btnAddDP.TabIndex = 22;
            this.btnAddDP.Text = "Add New";
            this.btnAddDP.UseVisualStyleBackColor = true;
            this.btnAddDP.Click += new System.EventHandler(this.btnAddDP_Click);
            // 
            // btnDeleteDP
            // 
            this.btnDeleteDP.Location = new System.Drawing.Point(504, 53);
            this.btnDeleteDP.Margin = new System.Windows.Forms.Padding(6);
            this.btnDeleteDP.Name = "btnDeleteDP";
            this.btnDeleteDP.Size = new System.Drawing.Size(79, 25);
            this.btnDeleteDP.TabIndex = 21;
            this.btnDeleteDP.Text = "Delete";
        }
    }
}
