using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : Form
    {
			private void InitializeComponentPart4()
			{
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAlgalGroup));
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
				// tabPage7
				// 
				this.tabPage7.Controls.Add(this.grbConstantVel);
				this.tabPage7.Controls.Add(this.grbAmplitude);
				this.tabPage7.Controls.Add(this.grbVisser);
				this.tabPage7.Controls.Add(this.cbxvariable_settling);
				this.tabPage7.Controls.Add(this.label97);
				this.tabPage7.Location = new System.Drawing.Point(4, 24);
				this.tabPage7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.tabPage7.Name = "tabPage7";
				this.tabPage7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.tabPage7.Size = new System.Drawing.Size(901, 495);
				this.tabPage7.TabIndex = 7;
				this.tabPage7.Text = "Vertical Migration";
				this.tabPage7.UseVisualStyleBackColor = true;
				// 
				// grbConstantVel
				// 
				this.grbConstantVel.Controls.Add(this.txtSettling);
				this.grbConstantVel.Controls.Add(this.lblConstantVel);
				this.grbConstantVel.Location = new System.Drawing.Point(7, 423);
				this.grbConstantVel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.grbConstantVel.Name = "grbConstantVel";
				this.grbConstantVel.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.grbConstantVel.Size = new System.Drawing.Size(884, 58);
				this.grbConstantVel.TabIndex = 35;
				this.grbConstantVel.TabStop = false;
				this.grbConstantVel.Text = "Constant Settling Velocity";
				// 
				// txtSettling
				// 
				this.txtSettling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.txtSettling.Location = new System.Drawing.Point(441, 21);
				this.txtSettling.Margin = new System.Windows.Forms.Padding(2);
				this.txtSettling.Name = "txtSettling";
				this.txtSettling.Size = new System.Drawing.Size(87, 23);
				this.txtSettling.TabIndex = 19;
				// 
				// lblConstantVel
				// 
				this.lblConstantVel.Location = new System.Drawing.Point(184, 18);
				this.lblConstantVel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.lblConstantVel.Name = "lblConstantVel";
				this.lblConstantVel.Size = new System.Drawing.Size(253, 29);
				this.lblConstantVel.TabIndex = 18;
				this.lblConstantVel.Text = "Settling Velocity (m/day):";
				this.lblConstantVel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// grbAmplitude
				// 
				this.grbAmplitude.Controls.Add(this.chkLightEffect);
				this.grbAmplitude.Controls.Add(this.label94);
				this.grbAmplitude.Controls.Add(this.txtphase_shift);
				this.grbAmplitude.Controls.Add(this.label93);
				this.grbAmplitude.Controls.Add(this.txtamplitude);
				this.grbAmplitude.Location = new System.Drawing.Point(7, 40);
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
				this.chkLightEffect.Margin = new System.Windows.Forms.Padding(2);
				this.chkLightEffect.Name = "chkLightEffect";
				this.chkLightEffect.RightToLeft = System.Windows.Forms.RightToLeft.No;
				this.chkLightEffect.Size = new System.Drawing.Size(316, 29);
				this.chkLightEffect.TabIndex = 17;
				this.chkLightEffect.Text = "Include Depth-varying Light Effects";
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
				this.label94.Text = "Phase shift of COS function (rad):";
				this.label94.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtphase_shift
				// 
				this.txtphase_shift.Location = new System.Drawing.Point(447, 48);
				this.txtphase_shift.Margin = new System.Windows.Forms.Padding(2);
				this.txtphase_shift.Name = "txtphase_shift";
				this.txtphase_shift.Size = new System.Drawing.Size(87, 23);
				this.txtphase_shift.TabIndex = 14;
				toolTip1.SetToolTip(this.txtphase_shift, "Phase shift of COS function of time varying settling (rad):");
				// 
				// label93
				// 
				this.label93.Location = new System.Drawing.Point(222, 16);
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
				this.txtamplitude.Margin = new System.Windows.Forms.Padding(2);
				this.txtamplitude.Name = "txtamplitude";
				this.txtamplitude.Size = new System.Drawing.Size(87, 23);
				this.txtamplitude.TabIndex = 16;
				toolTip1.SetToolTip(this.txtamplitude, "Amplitude of time varying settling (m):");
				// 
				// grbVisser
				// 
				this.grbVisser.Controls.Add(this.groupBox19);
				this.grbVisser.Controls.Add(this.label96);
				this.grbVisser.Controls.Add(this.txtcell_density_max);
				this.grbVisser.Controls.Add(this.label95);
				this.grbVisser.Controls.Add(this.label98);
				this.grbVisser.Controls.Add(this.label101);
				this.grbVisser.Controls.Add(this.txtminimum_depth);
				this.grbVisser.Controls.Add(this.txtcell_density_init);
				this.grbVisser.Controls.Add(this.txtcell_density_min);
				this.grbVisser.Controls.Add(this.txtcell_to_colony_ratio);
				this.grbVisser.Controls.Add(this.label55);
				this.grbVisser.Controls.Add(this.txtcell_drag_coefficient);
				this.grbVisser.Controls.Add(this.label100);
				this.grbVisser.Controls.Add(this.txtcell_radius);
				this.grbVisser.Controls.Add(this.label99);
				this.grbVisser.Location = new System.Drawing.Point(7, 128);
				this.grbVisser.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.grbVisser.Name = "grbVisser";
				this.grbVisser.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.grbVisser.Size = new System.Drawing.Size(884, 289);
				this.grbVisser.TabIndex = 35;
				this.grbVisser.TabStop = false;
				this.grbVisser.Text = "  Dynamic Velocity Parameters";
				// 
				// groupBox19
				// 
				this.groupBox19.Controls.Add(this.groupBox21);
				this.groupBox19.Controls.Add(this.groupBox20);
				this.groupBox19.Controls.Add(this.txtcell_light_min);
				this.groupBox19.Controls.Add(this.label102);
				this.groupBox19.Controls.Add(this.txtcell_light_sat);
				this.groupBox19.Controls.Add(this.label105);
				this.groupBox19.Location = new System.Drawing.Point(10, 149);
				this.groupBox19.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.groupBox19.Name = "groupBox19";
				this.groupBox19.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.groupBox19.Size = new System.Drawing.Size(863, 135);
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
				this.groupBox21.Location = new System.Drawing.Point(436, 48);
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
				this.txtcell_increase_f1.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_increase_f1.Name = "txtcell_increase_f1";
				this.txtcell_increase_f1.Size = new System.Drawing.Size(87, 23);
				this.txtcell_increase_f1.TabIndex = 16;
				toolTip1.SetToolTip(this.txtcell_increase_f1, "Density decrease slope (/s)");
				// 
				// label104
				// 
				this.label104.Location = new System.Drawing.Point(54, 45);
				this.label104.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label104.Name = "label104";
				this.label104.Size = new System.Drawing.Size(262, 29);
				this.label104.TabIndex = 13;
				this.label104.Text = "Density decrease intercept (kg/m³/s):";
				this.label104.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtcell_increase_f2
				// 
				this.txtcell_increase_f2.Location = new System.Drawing.Point(321, 47);
				this.txtcell_increase_f2.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_increase_f2.Name = "txtcell_increase_f2";
				this.txtcell_increase_f2.Size = new System.Drawing.Size(87, 23);
				this.txtcell_increase_f2.TabIndex = 14;
				toolTip1.SetToolTip(this.txtcell_increase_f2, "Density decrease intercept (kg/m3/s)");
				// 
				// label107
				// 
				this.label107.Location = new System.Drawing.Point(29, 16);
				this.label107.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label107.Name = "label107";
				this.label107.Size = new System.Drawing.Size(287, 29);
				this.label107.TabIndex = 15;
				this.label107.Text = "Density decrease slope (/s):";
				this.label107.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// groupBox20
				// 
				this.groupBox20.Controls.Add(this.txtcell_increase_c1);
				this.groupBox20.Controls.Add(this.txtcell_increase_c2);
				this.groupBox20.Controls.Add(this.label103);
				this.groupBox20.Controls.Add(this.label106);
				this.groupBox20.Location = new System.Drawing.Point(12, 48);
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
				this.txtcell_increase_c1.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_increase_c1.Name = "txtcell_increase_c1";
				this.txtcell_increase_c1.Size = new System.Drawing.Size(87, 23);
				this.txtcell_increase_c1.TabIndex = 32;
				toolTip1.SetToolTip(this.txtcell_increase_c1, "Density increase multiplier  (s2/m3)");
				// 
				// txtcell_increase_c2
				// 
				this.txtcell_increase_c2.Location = new System.Drawing.Point(318, 47);
				this.txtcell_increase_c2.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_increase_c2.Name = "txtcell_increase_c2";
				this.txtcell_increase_c2.Size = new System.Drawing.Size(87, 23);
				this.txtcell_increase_c2.TabIndex = 32;
				toolTip1.SetToolTip(this.txtcell_increase_c2, "Density increase offset (kg/m3/s2)");
				// 
				// label103
				// 
				this.label103.Location = new System.Drawing.Point(30, 45);
				this.label103.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label103.Name = "label103";
				this.label103.Size = new System.Drawing.Size(284, 29);
				this.label103.TabIndex = 31;
				this.label103.Text = "Density increase offset (kg/m³/s²):";
				this.label103.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// label106
				// 
				this.label106.Location = new System.Drawing.Point(34, 16);
				this.label106.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label106.Name = "label106";
				this.label106.Size = new System.Drawing.Size(280, 29);
				this.label106.TabIndex = 31;
				this.label106.Text = "Density increase multiplier (s²/m³):";
				this.label106.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtcell_light_min
				// 
				this.txtcell_light_min.Location = new System.Drawing.Point(330, 18);
				this.txtcell_light_min.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_light_min.Name = "txtcell_light_min";
				this.txtcell_light_min.Size = new System.Drawing.Size(87, 23);
				this.txtcell_light_min.TabIndex = 16;
				toolTip1.SetToolTip(this.txtcell_light_min, "Minimum light for algal cell density increase (W/m2)");
				// 
				// label102
				// 
				this.label102.Location = new System.Drawing.Point(429, 16);
				this.label102.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label102.Name = "label102";
				this.label102.Size = new System.Drawing.Size(323, 29);
				this.label102.TabIndex = 13;
				this.label102.Text = "Light saturation constant for phytoplankton (W/m²):";
				this.label102.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.label102.Click += new System.EventHandler(this.label102_Click);
				// 
				// txtcell_light_sat
				// 
				this.txtcell_light_sat.Location = new System.Drawing.Point(757, 18);
				this.txtcell_light_sat.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_light_sat.Name = "txtcell_light_sat";
				this.txtcell_light_sat.Size = new System.Drawing.Size(87, 23);
				this.txtcell_light_sat.TabIndex = 14;
				toolTip1.SetToolTip(this.txtcell_light_sat, "Light saturation constant for phytoplankton  (W/m2)");
				this.txtcell_light_sat.TextChanged += new System.EventHandler(this.txtcell_light_sat_TextChanged);
				// 
				// label105
				// 
				this.label105.Location = new System.Drawing.Point(10, 16);
				this.label105.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label105.Name = "label105";
				this.label105.Size = new System.Drawing.Size(315, 29);
				this.label105.TabIndex = 15;
				this.label105.Text = "Minimum light for algal cell density increase (W/m²):";
				this.label105.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// label96
				// 
				this.label96.Location = new System.Drawing.Point(46, 21);
				this.label96.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label96.Name = "label96";
				this.label96.Size = new System.Drawing.Size(290, 29);
				this.label96.TabIndex = 31;
				this.label96.Text = "Minimum cell density (kg/m³):";
				this.label96.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtcell_density_max
				// 
				this.txtcell_density_max.Location = new System.Drawing.Point(341, 53);
				this.txtcell_density_max.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_density_max.Name = "txtcell_density_max";
				this.txtcell_density_max.Size = new System.Drawing.Size(87, 23);
				this.txtcell_density_max.TabIndex = 32;
				toolTip1.SetToolTip(this.txtcell_density_max, "Maximum cell density (kg/m3) :");
				// 
				// label95
				// 
				this.label95.Location = new System.Drawing.Point(49, 51);
				this.label95.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label95.Name = "label95";
				this.label95.Size = new System.Drawing.Size(287, 29);
				this.label95.TabIndex = 31;
				this.label95.Text = "Maximum cell density (kg/m³) :";
				this.label95.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// label98
				// 
				this.label98.Location = new System.Drawing.Point(476, 21);
				this.label98.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label98.Name = "label98";
				this.label98.Size = new System.Drawing.Size(287, 29);
				this.label98.TabIndex = 13;
				this.label98.Text = "Ratio of cell volume to colony volume:";
				this.label98.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// label101
				// 
				this.label101.Location = new System.Drawing.Point(476, 51);
				this.label101.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label101.Name = "label101";
				this.label101.Size = new System.Drawing.Size(287, 29);
				this.label101.TabIndex = 31;
				this.label101.Text = "Drag coefficient of cell/colony for Stokes:";
				this.label101.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtminimum_depth
				// 
				this.txtminimum_depth.Location = new System.Drawing.Point(340, 113);
				this.txtminimum_depth.Margin = new System.Windows.Forms.Padding(2);
				this.txtminimum_depth.Name = "txtminimum_depth";
				this.txtminimum_depth.Size = new System.Drawing.Size(87, 23);
				this.txtminimum_depth.TabIndex = 16;
				// 
				// txtcell_density_init
				// 
				this.txtcell_density_init.Location = new System.Drawing.Point(341, 82);
				this.txtcell_density_init.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_density_init.Name = "txtcell_density_init";
				this.txtcell_density_init.Size = new System.Drawing.Size(87, 23);
				this.txtcell_density_init.TabIndex = 16;
				toolTip1.SetToolTip(this.txtcell_density_init, "Initial cell density (kg/m3)");
				// 
				// txtcell_density_min
				// 
				this.txtcell_density_min.Location = new System.Drawing.Point(341, 23);
				this.txtcell_density_min.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_density_min.Name = "txtcell_density_min";
				this.txtcell_density_min.Size = new System.Drawing.Size(87, 23);
				this.txtcell_density_min.TabIndex = 32;
				toolTip1.SetToolTip(this.txtcell_density_min, "Minimum cell density(kg/m3)");
				// 
				// txtcell_to_colony_ratio
				// 
				this.txtcell_to_colony_ratio.Location = new System.Drawing.Point(768, 23);
				this.txtcell_to_colony_ratio.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_to_colony_ratio.Name = "txtcell_to_colony_ratio";
				this.txtcell_to_colony_ratio.Size = new System.Drawing.Size(87, 23);
				this.txtcell_to_colony_ratio.TabIndex = 14;
				toolTip1.SetToolTip(this.txtcell_to_colony_ratio, "Ratio of cell volume to colony volume ");
				// 
				// label55
				// 
				this.label55.Location = new System.Drawing.Point(48, 111);
				this.label55.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label55.Name = "label55";
				this.label55.Size = new System.Drawing.Size(287, 29);
				this.label55.TabIndex = 15;
				this.label55.Text = "Minimum depth for vertical migration (m) :";
				this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtcell_drag_coefficient
				// 
				this.txtcell_drag_coefficient.Location = new System.Drawing.Point(768, 53);
				this.txtcell_drag_coefficient.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_drag_coefficient.Name = "txtcell_drag_coefficient";
				this.txtcell_drag_coefficient.Size = new System.Drawing.Size(87, 23);
				this.txtcell_drag_coefficient.TabIndex = 32;
				toolTip1.SetToolTip(this.txtcell_drag_coefficient, "Drag coefficient of cell/colony for Stokes");
				// 
				// label100
				// 
				this.label100.Location = new System.Drawing.Point(49, 80);
				this.label100.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label100.Name = "label100";
				this.label100.Size = new System.Drawing.Size(287, 29);
				this.label100.TabIndex = 15;
				this.label100.Text = "Initial cell density (kg/m³) :";
				this.label100.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtcell_radius
				// 
				this.txtcell_radius.Location = new System.Drawing.Point(768, 82);
				this.txtcell_radius.Margin = new System.Windows.Forms.Padding(2);
				this.txtcell_radius.Name = "txtcell_radius";
				this.txtcell_radius.Size = new System.Drawing.Size(87, 23);
				this.txtcell_radius.TabIndex = 32;
				toolTip1.SetToolTip(this.txtcell_radius, "Cell radius for Stokes (m)");
				// 
				// label99
				// 
				this.label99.Location = new System.Drawing.Point(476, 80);
				this.label99.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
				this.label99.Name = "label99";
				this.label99.Size = new System.Drawing.Size(287, 29);
				this.label99.TabIndex = 31;
				this.label99.Text = "Cell radius for Stokes (m):";
				this.label99.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// cbxvariable_settling
				// 
				this.cbxvariable_settling.FormattingEnabled = true;
				this.cbxvariable_settling.Items.AddRange(new object[] {
            "Constant Velocity",
            "Daily Cycle Velocity",
            "Dynamic Velocity (Visser et al., 1997)"});
				this.cbxvariable_settling.Location = new System.Drawing.Point(187, 9);
				this.cbxvariable_settling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
				this.cbxvariable_settling.Name = "cbxvariable_settling";
				this.cbxvariable_settling.Size = new System.Drawing.Size(354, 23);
				this.cbxvariable_settling.TabIndex = 33;
				this.cbxvariable_settling.SelectedIndexChanged += new System.EventHandler(this.cbxvariable_settling_SelectedIndexChanged);
				// 
				// label97
				// 
				this.label97.Location = new System.Drawing.Point(9, 7);
				this.label97.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
				this.label97.Name = "label97";
				this.label97.Size = new System.Drawing.Size(169, 29);
				this.label97.TabIndex = 34;
				this.label97.Text = "Settling Velocity Options:";
				this.label97.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// frmAlgalGroup
				// 
				this.errorProvider.ContainerControl = this;
				this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(909, 647);
				this.Controls.Add(this.tabControlBiota);
				this.Controls.Add(this.panel2);
				this.Controls.Add(this.panel1);
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.Margin = new System.Windows.Forms.Padding(2);
				this.Name = "frmAlgalGroup";
				this.Text = "Algae and Macrophyte Options";
				this.panel1.ResumeLayout(false);
				this.panel1.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.nudAlgaeIndex)).EndInit();
				this.panel2.ResumeLayout(false);
				this.tabControlBiota.ResumeLayout(false);
				this.tabPage1.ResumeLayout(false);
				this.groupBox14.ResumeLayout(false);
				this.groupBox14.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.updownKineticZoneNum)).EndInit();
				this.groupBox12.ResumeLayout(false);
				this.groupBox12.PerformLayout();
				this.groupBox11.ResumeLayout(false);
				this.groupBox11.PerformLayout();
				this.tabPage2.ResumeLayout(false);
				this.groupBox5.ResumeLayout(false);
				this.groupBox5.PerformLayout();
				this.groupBox3.ResumeLayout(false);
				this.groupBox3.PerformLayout();
				this.tabPage4.ResumeLayout(false);
				this.groupBox4.ResumeLayout(false);
				this.groupBox4.PerformLayout();
				this.groupBox10.ResumeLayout(false);
				this.groupBox10.PerformLayout();
				this.groupBox13.ResumeLayout(false);
				this.groupBox13.PerformLayout();
				this.groupBox9.ResumeLayout(false);
				this.groupBox9.PerformLayout();
				this.tabPage5.ResumeLayout(false);
				this.grbPredationOptimalTemp.ResumeLayout(false);
				this.grbPredationOptimalTemp.PerformLayout();
				this.groupBox2.ResumeLayout(false);
				this.groupBox2.PerformLayout();
				this.groupBox7.ResumeLayout(false);
				this.groupBox7.PerformLayout();
				this.tabPage6.ResumeLayout(false);
				this.groupBox17.ResumeLayout(false);
				this.groupBox17.PerformLayout();
				this.groupBox15.ResumeLayout(false);
				this.groupBox15.PerformLayout();
				this.groupBox1.ResumeLayout(false);
				this.groupBox1.PerformLayout();
				this.groupBox6.ResumeLayout(false);
				this.panel4.ResumeLayout(false);
				this.panel4.PerformLayout();
				this.panel3.ResumeLayout(false);
				this.panel3.PerformLayout();
				this.tabPage3.ResumeLayout(false);
				this.groupBox8.ResumeLayout(false);
				this.groupBox8.PerformLayout();
				this.tabPage7.ResumeLayout(false);
				this.grbConstantVel.ResumeLayout(false);
				this.grbConstantVel.PerformLayout();
				this.grbAmplitude.ResumeLayout(false);
				this.grbAmplitude.PerformLayout();
				this.grbVisser.ResumeLayout(false);
				this.grbVisser.PerformLayout();
				this.groupBox19.ResumeLayout(false);
				this.groupBox19.PerformLayout();
				this.groupBox21.ResumeLayout(false);
				this.groupBox21.PerformLayout();
				this.groupBox20.ResumeLayout(false);
				this.groupBox20.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
				this.ResumeLayout(false);
			}
	}
}
