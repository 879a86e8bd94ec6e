/*
 * Dialog for editing the initial conditions of each chemical fate class, in both the water column
 * and the sediment bed. SetControls deep-copies the module's water and bed IC arrays and clones
 * the class list, and the form edits those copies as the user switches classes, types constants or
 * opens the interpolation dialogs. GetControls, run from OK, copies the edited classes back,
 * converts constant bed values into the chosen units, and stores both arrays on the module. Before
 * each class switch and on OK, UpdateToxic compares the displayed averages with their baselines
 * and turns off restart reading if they changed. The bed units choice is kept on the module's
 * control data and is shared by all classes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Common.Extensions;
using EVRALIX.Data.Components;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public class frmIC_Toxic : frmBase
    {
        #region Fields

        protected Form m_parent;
        protected EFDC.Model m_model = null;
        /// <summary>
        /// Chemical fate module of m_model; stays null until SetControls receives a non-null model.
        /// </summary>
        protected ChemFateModule m_toxmod = null;
        private EventHandler OnRefreshData;
        protected EEParameter[] sParam;
        /// <summary>
        /// Baseline averages that QC_Check compares with the displayed averages to detect an edited
        /// IC.
        /// </summary>
        double OriginalAvgWC = 0;
        double OriginalAvgBedToxic = 0;

        /// <summary>
        /// Working copies indexed [class][cell][layer]; the assign dialogs replace them and
        /// GetControls writes them back.
        /// </summary>
        float[][][] ToxWC;
        float[][][] BedToxic;
        /// <summary>
        /// Index of the selected class, or -1 when nothing is selected; the text box handlers and
        /// UpdateToxic return early on a negative value.
        /// </summary>
        int itox;

        /// <summary>
        /// One string per cloned class, passed to the interpolation dialogs as the class list.
        /// </summary>
        private List<string> m_list = new List<string>();
        /// <summary>
        /// Cloned classes edited by the form; they reach the module only in GetControls.
        /// </summary>
        protected EntityRepository<ChemFateClass> m_Classes;
        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless form with no model attached; SetControls must run before any handler that
        /// reads m_model.
        /// </summary>
        public frmIC_Toxic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the parent and the refresh callback, then loads the model so the form is filled
        /// before it is shown.
        /// </summary>
        public frmIC_Toxic(Form parent, EventHandler OnRefreshEventHandler, EFDC.Model model, MainMenuItems item)
            : this()
        {
            m_parent = parent;
            OnRefreshData = OnRefreshEventHandler;
            SetControls(model, item);
        }

        #endregion

        #region Windows Designer Generated Code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.Button btnAssignToxicB;
        private System.Windows.Forms.TextBox txtAvgB;
        private System.Windows.Forms.Button btnAssignToxicWC;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblToxicICAvg;
        private System.Windows.Forms.TextBox txtAvgWC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpWCConstantIC;
        private System.Windows.Forms.TextBox txtWCIC;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox grpBedMassSpec;
        private System.Windows.Forms.RadioButton rdbMassToxSed;
        private System.Windows.Forms.RadioButton rdbUnitVolume;
        private System.Windows.Forms.TextBox txtBedIC;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rdbUnitArea;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkConstantBed;
        private System.Windows.Forms.CheckBox chkConstantWC;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIC_Toxic));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.grpBedMassSpec = new System.Windows.Forms.GroupBox();
            this.chkConstantBed = new System.Windows.Forms.CheckBox();
            this.rdbUnitArea = new System.Windows.Forms.RadioButton();
            this.txtBedIC = new System.Windows.Forms.TextBox();
            this.rdbMassToxSed = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.btnAssignToxicB = new System.Windows.Forms.Button();
            this.rdbUnitVolume = new System.Windows.Forms.RadioButton();
            this.txtAvgB = new System.Windows.Forms.TextBox();
            this.lblToxicICAvg = new System.Windows.Forms.Label();
            this.grpWCConstantIC = new System.Windows.Forms.GroupBox();
            this.chkConstantWC = new System.Windows.Forms.CheckBox();
            this.txtWCIC = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAvgWC = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAssignToxicWC = new System.Windows.Forms.Button();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox4.SuspendLayout();
            this.grpBedMassSpec.SuspendLayout();
            this.grpWCConstantIC.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.grpBedMassSpec);
            this.groupBox4.Controls.Add(this.grpWCConstantIC);
            this.groupBox4.Controls.Add(this.cbxClass);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Location = new System.Drawing.Point(14, 14);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(477, 320);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Initial Conditions";
            // 
            // grpBedMassSpec
            // 
            this.grpBedMassSpec.Controls.Add(this.chkConstantBed);
            this.grpBedMassSpec.Controls.Add(this.rdbUnitArea);
            this.grpBedMassSpec.Controls.Add(this.txtBedIC);
            this.grpBedMassSpec.Controls.Add(this.rdbMassToxSed);
            this.grpBedMassSpec.Controls.Add(this.label7);
            this.grpBedMassSpec.Controls.Add(this.btnAssignToxicB);
            this.grpBedMassSpec.Controls.Add(this.rdbUnitVolume);
            this.grpBedMassSpec.Controls.Add(this.txtAvgB);
            this.grpBedMassSpec.Controls.Add(this.lblToxicICAvg);
            this.grpBedMassSpec.Location = new System.Drawing.Point(10, 153);
            this.grpBedMassSpec.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBedMassSpec.Name = "grpBedMassSpec";
            this.grpBedMassSpec.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBedMassSpec.Size = new System.Drawing.Size(454, 156);
            this.grpBedMassSpec.TabIndex = 6;
            this.grpBedMassSpec.TabStop = false;
            this.grpBedMassSpec.Text = "Sediment Bed Mass";
            // 
            // chkConstantBed
            // 
            this.chkConstantBed.AutoSize = true;
            this.chkConstantBed.Location = new System.Drawing.Point(261, 26);
            this.chkConstantBed.Margin = new System.Windows.Forms.Padding(2);
            this.chkConstantBed.Name = "chkConstantBed";
            this.chkConstantBed.Size = new System.Drawing.Size(96, 19);
            this.chkConstantBed.TabIndex = 15;
            this.chkConstantBed.Text = "Use Constant";
            this.chkConstantBed.UseVisualStyleBackColor = true;
            this.chkConstantBed.CheckedChanged += new System.EventHandler(this.chkConstantBed_CheckedChanged);
            // 
            // rdbUnitArea
            // 
            this.rdbUnitArea.AutoSize = true;
            this.rdbUnitArea.Location = new System.Drawing.Point(170, 70);
            this.rdbUnitArea.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbUnitArea.Name = "rdbUnitArea";
            this.rdbUnitArea.Size = new System.Drawing.Size(226, 19);
            this.rdbUnitArea.TabIndex = 14;
            this.rdbUnitArea.TabStop = true;
            this.rdbUnitArea.Tag = "1";
            this.rdbUnitArea.Text = "Unit Area Contaminant Mass (mg/m²)";
            this.rdbUnitArea.UseVisualStyleBackColor = true;
            this.rdbUnitArea.CheckedChanged += new System.EventHandler(this.rdbUnitArea_CheckedChanged);
            // 
            // txtBedIC
            // 
            this.txtBedIC.Location = new System.Drawing.Point(170, 24);
            this.txtBedIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBedIC.Name = "txtBedIC";
            this.txtBedIC.Size = new System.Drawing.Size(86, 23);
            this.txtBedIC.TabIndex = 10;
            this.txtBedIC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBedIC_KeyPress);
            this.txtBedIC.Leave += new System.EventHandler(this.txtBedIC_Leave);
            // 
            // rdbMassToxSed
            // 
            this.rdbMassToxSed.AutoSize = true;
            this.rdbMassToxSed.Location = new System.Drawing.Point(170, 92);
            this.rdbMassToxSed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMassToxSed.Name = "rdbMassToxSed";
            this.rdbMassToxSed.Size = new System.Drawing.Size(144, 19);
            this.rdbMassToxSed.TabIndex = 8;
            this.rdbMassToxSed.TabStop = true;
            this.rdbMassToxSed.Tag = "1";
            this.rdbMassToxSed.Text = "Mass Tox/Sed (mg/kg)";
            this.rdbMassToxSed.UseVisualStyleBackColor = true;
            this.rdbMassToxSed.CheckedChanged += new System.EventHandler(this.rdbMassToxSed_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(10, 24);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(159, 23);
            this.label7.TabIndex = 9;
            this.label7.Text = "Constant IC:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssignToxicB
            // 
            this.btnAssignToxicB.Location = new System.Drawing.Point(262, 123);
            this.btnAssignToxicB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssignToxicB.Name = "btnAssignToxicB";
            this.btnAssignToxicB.Size = new System.Drawing.Size(88, 27);
            this.btnAssignToxicB.TabIndex = 13;
            this.btnAssignToxicB.Text = "Assign";
            this.btnAssignToxicB.UseVisualStyleBackColor = true;
            this.btnAssignToxicB.Click += new System.EventHandler(this.btnAssignToxicB_Click);
            // 
            // rdbUnitVolume
            // 
            this.rdbUnitVolume.AutoSize = true;
            this.rdbUnitVolume.Location = new System.Drawing.Point(170, 48);
            this.rdbUnitVolume.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbUnitVolume.Name = "rdbUnitVolume";
            this.rdbUnitVolume.Size = new System.Drawing.Size(242, 19);
            this.rdbUnitVolume.TabIndex = 1;
            this.rdbUnitVolume.TabStop = true;
            this.rdbUnitVolume.Tag = "0";
            this.rdbUnitVolume.Text = "Unit Volume Contaminant Mass (mg/m³)";
            this.rdbUnitVolume.UseVisualStyleBackColor = true;
            this.rdbUnitVolume.CheckedChanged += new System.EventHandler(this.rdbUnitVolume_CheckedChanged);
            // 
            // txtAvgB
            // 
            this.txtAvgB.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgB.Location = new System.Drawing.Point(170, 125);
            this.txtAvgB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAvgB.Name = "txtAvgB";
            this.txtAvgB.ReadOnly = true;
            this.txtAvgB.Size = new System.Drawing.Size(86, 20);
            this.txtAvgB.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtAvgB, "Average Contaminant Mass in mg/m2");
            // 
            // lblToxicICAvg
            // 
            this.lblToxicICAvg.Location = new System.Drawing.Point(4, 125);
            this.lblToxicICAvg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblToxicICAvg.Name = "lblToxicICAvg";
            this.lblToxicICAvg.Size = new System.Drawing.Size(166, 23);
            this.lblToxicICAvg.TabIndex = 11;
            this.lblToxicICAvg.Text = "Average Bed Mass (mg/m²):";
            this.lblToxicICAvg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpWCConstantIC
            // 
            this.grpWCConstantIC.Controls.Add(this.chkConstantWC);
            this.grpWCConstantIC.Controls.Add(this.txtWCIC);
            this.grpWCConstantIC.Controls.Add(this.label6);
            this.grpWCConstantIC.Controls.Add(this.txtAvgWC);
            this.grpWCConstantIC.Controls.Add(this.label1);
            this.grpWCConstantIC.Controls.Add(this.btnAssignToxicWC);
            this.grpWCConstantIC.Location = new System.Drawing.Point(10, 53);
            this.grpWCConstantIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWCConstantIC.Name = "grpWCConstantIC";
            this.grpWCConstantIC.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWCConstantIC.Size = new System.Drawing.Size(454, 95);
            this.grpWCConstantIC.TabIndex = 3;
            this.grpWCConstantIC.TabStop = false;
            this.grpWCConstantIC.Text = "Water Column Concentration (µg/L)";
            // 
            // chkConstantWC
            // 
            this.chkConstantWC.AutoSize = true;
            this.chkConstantWC.Location = new System.Drawing.Point(276, 24);
            this.chkConstantWC.Margin = new System.Windows.Forms.Padding(2);
            this.chkConstantWC.Name = "chkConstantWC";
            this.chkConstantWC.Size = new System.Drawing.Size(96, 19);
            this.chkConstantWC.TabIndex = 16;
            this.chkConstantWC.Text = "Use Constant";
            this.chkConstantWC.UseVisualStyleBackColor = true;
            this.chkConstantWC.CheckedChanged += new System.EventHandler(this.chkConstantWC_CheckedChanged);
            // 
            // txtWCIC
            // 
            this.txtWCIC.Location = new System.Drawing.Point(170, 24);
            this.txtWCIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWCIC.Name = "txtWCIC";
            this.txtWCIC.Size = new System.Drawing.Size(86, 23);
            this.txtWCIC.TabIndex = 2;
            this.txtWCIC.Leave += new System.EventHandler(this.txtWCIC_Leave);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(37, 24);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(132, 23);
            this.label6.TabIndex = 1;
            this.label6.Text = "Constant IC:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAvgWC
            // 
            this.txtAvgWC.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgWC.Location = new System.Drawing.Point(170, 55);
            this.txtAvgWC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAvgWC.Name = "txtAvgWC";
            this.txtAvgWC.ReadOnly = true;
            this.txtAvgWC.Size = new System.Drawing.Size(86, 20);
            this.txtAvgWC.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 55);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(162, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Average Concentration:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssignToxicWC
            // 
            this.btnAssignToxicWC.Location = new System.Drawing.Point(274, 54);
            this.btnAssignToxicWC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssignToxicWC.Name = "btnAssignToxicWC";
            this.btnAssignToxicWC.Size = new System.Drawing.Size(88, 27);
            this.btnAssignToxicWC.TabIndex = 5;
            this.btnAssignToxicWC.Text = "Assign";
            this.btnAssignToxicWC.UseVisualStyleBackColor = true;
            this.btnAssignToxicWC.Click += new System.EventHandler(this.btnAssignToxicWC_Click);
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(181, 22);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(179, 23);
            this.cbxClass.TabIndex = 2;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 22);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(173, 23);
            this.label5.TabIndex = 1;
            this.label5.Text = "Chemical Fate and Transport:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(408, 342);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(286, 342);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 37;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmIC_Toxic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 380);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "frmIC_Toxic";
            this.Tag = "240222544";
            this.Text = "Initial Condition for Chemical Fate and Transport";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmIC_Toxic_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmIC_Toxic_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmIC_Toxic_HelpRequested);
            this.groupBox4.ResumeLayout(false);
            this.grpBedMassSpec.ResumeLayout(false);
            this.grpBedMassSpec.PerformLayout();
            this.grpWCConstantIC.ResumeLayout(false);
            this.grpWCConstantIC.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #region Select Controls

        /// <summary>
        /// With a null model nothing is loaded, and the class list and combo box stay empty.
        /// </summary>
        public void SetControls(EFDC.Model model, MainMenuItems item)
        {
            if (model == null) return;

            m_model = model;
            m_toxmod = m_model.ChemFate;

            // Enable and disable the appropriate U-I groups, based on how IC editor was invoked
            this.grpWCConstantIC.Enabled = (item == MainMenuItems.ToxicWCIC || item == MainMenuItems.ToxicModule);
            // The menu item picks the editable groups; ToxicModule enables both, and the WC and
            // bed items enable only their own group.
            this.grpBedMassSpec.Enabled = (item == MainMenuItems.ToxicBedIC || item == MainMenuItems.ToxicModule);

            // Make copy values to compare if the restart file must be disabled.
            ToxWC = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_toxmod.ICWater);
            BedToxic = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_toxmod.ICBed);

            // Class edits go to this clone, so the module's classes stay unchanged until
            // GetControls copies them back.
            this.m_Classes = m_toxmod.Classes.Clone();
            foreach (ChemFateClass toxc in m_Classes)
            {
                this.m_list.Add(toxc.ToString());
            }

            BindToxicClass();

            // first is true, so the averages of the first class become the restart baselines
            // without a class-switch capture.
            ChangeToxic(true);
        }
        private void BindToxicClass()
        {
            cbxClass.Items.Clear();
            // Items hold the class name and a 1-based number, while SelectedIndex stays 0-based
            // and matches m_Classes and the IC arrays.
            for (int i = 0; i < m_toxmod.ClassCount; i++)
            {
                cbxClass.Items.Add(new ComboboxItem(m_Classes[i].Name, i + 1));
            }
            if (cbxClass.Items.Count > 0)
            {
                this.cbxClass.SelectedIndex = 0;
            }
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only while the combo box has focus, so a selection made in code while focus is
            // elsewhere does not store values into a class or reload the controls.
            if (this.cbxClass.Focused)
            {
                // Stores the controls into the class that is still in itox before ChangeToxic
                // moves itox to the new selection.
                UpdateToxic();
                ChangeToxic(false);
            }
        }

        /// <summary>
        /// Loads the selected class into the controls; a checked constant box enables the constant
        /// text box and disables Assign, and an unchecked one does the reverse.
        /// </summary>
        private void ChangeToxic(bool first)
        {
            itox = this.cbxClass.SelectedIndex;
            if (itox < 0) return;

            ChemFateClass tox = m_Classes[itox];

            // water column
            this.txtWCIC.Text = tox.InitialConditionsWater.IcConstant.ToString();
            if (tox.InitialConditionsWater.Icflag == 0)  //         Constant IC enabled
            {
                chkConstantWC.Checked = true;
                txtWCIC.Enabled = true;
                btnAssignToxicWC.Enabled = false;
            }
            else
            {
                chkConstantWC.Checked = false;
                txtWCIC.Enabled = false;
                btnAssignToxicWC.Enabled = true;
            }

            // bed
            txtBedIC.Text = tox.InitialConditionsBed.IcConstant.ToString();
            if (tox.InitialConditionsBed.Icflag == 0)  //         Constant IC enabled
            {
                chkConstantBed.Checked = true;
                txtBedIC.Enabled=true;
                rdbUnitVolume.Enabled = true;
                rdbMassToxSed.Enabled = true;
                rdbUnitArea.Enabled = true;
                btnAssignToxicB.Enabled = false;
            }
            else
            {
                chkConstantBed.Checked = false;
                txtBedIC.Enabled = false;
                rdbUnitVolume.Enabled = false;
                rdbMassToxSed.Enabled = false;
                rdbUnitArea.Enabled = false;
                btnAssignToxicB.Enabled = true;
            }

            // BedInputUnits is module-wide, so every class shows the same radio button; a value
            // other than 0, 1 or 2 leaves the radios as they were.
            if (m_toxmod.ControlData.BedInputUnits == 0) rdbUnitVolume.Checked = true;
            if (m_toxmod.ControlData.BedInputUnits == 1) rdbMassToxSed.Checked = true;
            if (m_toxmod.ControlData.BedInputUnits == 2) rdbUnitArea.Checked = true;

            // On a class switch, the averages still on screen belong to the previous class and are
            // captured before UpdateAverages replaces them. After the refresh, the selected class's
            // own averages become the baseline, on the first call and on every class switch.
            if (!first)
            {
                //  we're choosing a different ic class, so store the current avg water column for comparison with new avg (after chg)
                Double.TryParse(txtAvgWC.Text, out this.OriginalAvgWC);
                Double.TryParse(txtAvgB.Text, out this.OriginalAvgBedToxic);
            }
            UpdateAverages();
            
            if (first || !first)
            {
                Double.TryParse(txtAvgWC.Text, out this.OriginalAvgWC);
                Double.TryParse(txtAvgB.Text, out this.OriginalAvgBedToxic);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
             // Writes all edits to the module; the designer-set DialogResult then closes the form,
             // and the callback lets the caller refresh its display.
             GetControls();

            if (OnRefreshData != null)
            {
                OnRefreshData(sender, null);
            }
        }
        /// <summary>
        /// Saves the controls into the class at itox. The constants are stored only while their
        /// constant box is checked, so a typed value is kept only for a constant IC.
        /// </summary>
        private void UpdateToxic()
        {
            if (itox < 0) return;
           
            ChemFateClass tox = m_Classes[itox];
            if (chkConstantWC.Checked)
            {
                tox.InitialConditionsWater.IcConstant = txtWCIC.Text.ParseTo<float>(0);
            }
            if (chkConstantBed.Checked )
            {
                // The bed units radio writes straight to the module, not to the cloned class.
                if (rdbUnitVolume.Checked) m_toxmod.ControlData.BedInputUnits = 0;
                if (rdbMassToxSed.Checked) m_toxmod.ControlData.BedInputUnits = 1;
                if (rdbUnitArea.Checked) m_toxmod.ControlData.BedInputUnits = 2;

                tox.InitialConditionsBed.IcConstant = txtBedIC.Text.ParseTo<float>(0);
            }

            // Each initial condition holds its own flag (0 constant, 1 assigned), one per checkbox.
            // ChangeToxic reads them the same way.
            tox.InitialConditionsWater.Icflag = chkConstantWC.Checked ? 0 : 1;
            tox.InitialConditionsBed.Icflag = chkConstantBed.Checked ? 0 : 1;

            // Runs after the values are stored so that the displayed averages are compared with
            // the baselines before they change.
            QC_Check();
        }

        #endregion
        #region Get Controls
        /// <summary>
        /// Order matters. UpdateToxic captures the current class, the classes are copied back, and
        /// only then does ConvertToxicIC read their flags and constants from the module.
        /// </summary>
        public void GetControls()
        {
            UpdateToxic();

            // Copies by index up to the shorter of the two lists, so a class with no partner on
            // either side is skipped.
            for (int i = 0; i < m_Classes.Count && i < m_toxmod.Classes.Count; i++)
                m_toxmod.Classes[i].UpdateClass(m_Classes[i]);

            m_toxmod.SetWaterInitialConditions(this.ToxWC);

            // Overwrites BedToxic for each constant-bed class, replacing any values assigned
            // through the dialog for that class.
            ConvertToxicIC();   // Apply the constant bed IC in the units chosen by ITXBDUT

            m_toxmod.SetBedInitialConditions(BedToxic);
        }
        /// <summary>
        /// For each class whose bed flag is 0, fills every cell and bed layer with the constant and
        /// then scales it by the module's bed units.
        /// </summary>
        private void ConvertToxicIC()
        {
            // Apply the constant bed IC in the units chosen by ITXBDUT
            for (int nt = 0; nt < m_model.NTOX; nt++)
            {
                if (m_toxmod.Classes[nt].InitialConditionsBed.Icflag == 0)   // constant bed: icflag==0 or icflag==1
                {
                    for (int ltot = 0; ltot < m_model.Grid.LC; ltot++)
                    {
                        for (int k = 0; k < m_model.KB; k++)
                        {
                            BedToxic[nt][ltot][k] = m_toxmod.Classes[nt].InitialConditionsBed.IcConstant;

                            // Unit volume multiplies by the layer thickness; for example, a
                            // constant of 5 and a thickness of 0.2 store 1.0.
                            if (m_toxmod.ControlData.BedInputUnits == 0)   // unit volume
                            {
                                BedToxic[nt][ltot][k] = BedToxic[nt][ltot][k] * m_model.SedimentModule.ThicknessIC[ltot][k];
                            }
                            else if (m_toxmod.ControlData.BedInputUnits == 1) // mass Tox/sed
                            {
                                // Mass per sediment multiplies by the layer's summed sediment mass
                                // over NSXD classes divided by 1000; for example, 5 with a total
                                // of 2000 stores 10. Units 2 (unit area) keep the constant
                                // unchanged.
                                float TotBed = 0;
                                for (int ns = 0; ns < m_model.NSXD; ns++)
                                {
                                    TotBed += m_model.SedimentModule.MassIC[ns][ltot][k];
                                }
                                BedToxic[nt][ltot][k] = BedToxic[nt][ltot][k] * (TotBed / 1000);
                            }

                        }
                    }
                }
            }
        }
        #endregion

        #region Assignment Dialogs & Methods
        private void btnAssignToxicWC_Click(object sender, EventArgs e)
        {
            // The dialog receives the whole array for all classes plus the selected index, and on
            // OK returns the full replacement array.
            float[][][] ICTox = ToxWC;
            frmInterpClass<string> frmVertZones = new frmInterpClass<string>(m_model.Grid, ICTox, m_list, this.cbxClass.SelectedIndex, 0);
            frmVertZones.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "Chemical Fate and Transport");
            Utilities.SetControlCenter(this, frmVertZones);

            if (frmVertZones.ShowDialog(this) == DialogResult.OK)
            {
                ToxWC = frmVertZones.Results;
                int toxIdx = this.cbxClass.SelectedIndex;
                if (toxIdx >= 0 && toxIdx < m_Classes.Count)
                {
                    // Shows the volume average of the new values; QC_Check later compares this
                    // text with the baseline.
                    float AvgWC = (float)Statistics<float>.ComputeVolumeStatistics(ToxWC[toxIdx], m_model.Grid.Cells).Average;
                    this.txtAvgWC.Text = AvgWC.ToString("G");
                }
            }
        }

        /// <summary>
        /// Refreshes both average boxes for the selected class; the water average is read from the
        /// module's ICWater and the bed average from BedToxic.
        /// </summary>
        private void UpdateAverages()
        {
            itox = this.cbxClass.SelectedIndex;
            if (itox >= 0 && itox < m_Classes.Count)
            {
                float AvgWC = (float)Statistics<float>.ComputeVolumeStatistics(m_toxmod.ICWater[itox], m_model.Grid.Cells).Average;
                this.txtAvgWC.Text = AvgWC.ToString("G");

                float AvgB = BedToxAverage(itox);
                this.txtAvgB.Text = AvgB.ToString("G");
            }
        }
        private void btnAssignToxicB_Click(object sender, EventArgs e)
        {
            // Throws if no class is selected, because SelectedIndex would be -1.
            ChemFateClass tox = this.m_Classes[this.cbxClass.SelectedIndex];
            tox.InitialConditionsBed.IcConstant = txtBedIC.Text.ParseTo<float>(0);

            // Stores the current BedToxic on the module before the dialog opens, and saves the
            // chosen units as well, so the dialog sees the module's state.
            m_toxmod.SetBedInitialConditions(this.BedToxic);

            if (rdbUnitVolume.Checked ) m_toxmod.ControlData.BedInputUnits = 0;
            if (rdbMassToxSed.Checked) m_toxmod.ControlData.BedInputUnits = 1;
            if (rdbUnitArea.Checked) m_toxmod.ControlData.BedInputUnits = 2;

            frmInterpClass<string> frmVertZones = new frmInterpClass<string>(m_model.Grid, BedToxic, m_list, this.cbxClass.SelectedIndex, m_toxmod, m_Classes);
            frmVertZones.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "Chemical Fate and Transport");
            frmVertZones.LyrCnt = m_model.KB;
            Utilities.SetControlCenter(this, frmVertZones);

            if (frmVertZones.ShowDialog(this) == DialogResult.OK)
            {
                BedToxic = frmVertZones.Results;
                int toxIdx = this.cbxClass.SelectedIndex;
                if (toxIdx >= 0 && toxIdx < m_toxmod.Classes.Count)
                {
                    // Syncs the radios with BedInputUnits in case the dialog changed it through
                    // the module it received.
                    if (m_toxmod.ControlData.BedInputUnits == 0) rdbUnitVolume.Checked = true;
                    if (m_toxmod.ControlData.BedInputUnits == 1) rdbMassToxSed.Checked = true;
                    if (m_toxmod.ControlData.BedInputUnits == 2) rdbUnitArea.Checked = true;

                    float AvgB = BedToxAverage(toxIdx);
                    this.txtAvgB.Text = AvgB.ToString("G");
                }
            }
        }

        /// <summary>
        /// Returns the area-weighted average bed contaminant per unit area for one class. Each cell
        /// counts when the hard bottom option is 0 or its BedMap entry is positive, and its area is
        /// always added to ActiveArea. Each cell's contribution is the sum of value × thickness
        /// over layers with positive sediment mass, multiplied by area / total thickness.
        /// </summary>
        private float BedToxAverage(int clsIdx)
        {
            // average bed toxicant concentration
            double TotThickness = 0;
            double ThisThickness = 0;
            double TotMass = 0;
            double CellMass = 0;
            double CellArea = 0;
            double ActiveArea = 0;
            for (int l = 0; l < m_model.Grid.LC; l++)
            {
                if (m_model.SedimentModule.ControlData.HardBottomOption == 0 || m_model.SedimentBed.BedMap[l] > 0)   // ISBEDMAP=0 means use all cells, otherwise use active cells (BedMap[l] > 0) only 
                {
                    TotThickness = 0;
                    ThisThickness = 0;
                    Cell c = m_model.Grid.Cells[l];
                    ActiveArea += c.Area;
                    for (int k = 0; k < m_model.KB; k++)
                    {
                        TotThickness += m_model.SedimentModule.ThicknessIC[l][k];
                    }
                    if (TotThickness > 0)
                    {
                        CellMass = 0;
                        for (int k = 0; k < m_model.KB; k++)
                        {
                            ThisThickness = 0;
                            for (int s = 0; s < m_model.NSXD; s++)
                            {
                                ThisThickness += m_model.SedimentModule.MassIC[s][l][k];
                            }
                            if (ThisThickness > 0)
                            {
                                // Example: a cell of area 100 with layers of thickness 0.1 and 0.3
                                // holding 10 and 20 gives CellMass 7, and 7 × 100 / 0.4 = 1750,
                                // which alone averages to 17.5.
                                CellMass += (BedToxic[clsIdx][l][k] * m_model.SedimentModule.ThicknessIC[l][k]);
                            }
                        }
                        CellArea = c.Area;
                        TotMass += CellMass * (CellArea / TotThickness);
                    }
                }
            }
            // Cells with zero total thickness add area but no mass, which lowers the average; with
            // no counted area the result is 0.
            if (ActiveArea > 0) TotMass = TotMass / ActiveArea; else TotMass = 0;
            return (float)TotMass;
        }
        #endregion

        /// <summary>
        /// Acts only when the model reads a restart file and the module's restart flag is positive.
        /// A change of more than 0.0001 in either displayed average shows a message and clears both
        /// restart read and continuation.
        /// </summary>
        private void QC_Check()
        {
            if (m_model.JsonInputData.RunControl.RestartOptions.Read && m_toxmod.ControlData.Restart.InFlag > 0)    // ===05-Chem-Fate=== para(isci(6)>0)
            {
                double AvgIC = 0;
                Double.TryParse(txtAvgWC.Text, out AvgIC);
                if (Math.Abs(AvgIC - this.OriginalAvgWC) > 0.0001)
                {
                    SystemHelpers.DialogService.Show("You have changed the toxic IC but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
                    m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                    m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
                }
                // The bed check is skipped once the water check has already turned restart off, so
                // at most one message appears.
                if (m_model.JsonInputData.RunControl.RestartOptions.Read)
                {
                    AvgIC = 0;
                    Double.TryParse(txtAvgB.Text, out AvgIC);
                    if (Math.Abs(AvgIC - this.OriginalAvgBedToxic) > 0.0001)
                    {
                        SystemHelpers.DialogService.Show("You have changed the toxic bed IC but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());
                        m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                        m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
                    }
                }
            }
        }
        #region Text Box Events
        /// <summary>
        /// Stores the typed water constant as soon as focus leaves the box; text that fails to
        /// parse stores 0.
        /// </summary>
        private void txtWCIC_Leave(object sender, EventArgs e)
        {
            if (itox < 0) return;
            this.m_Classes[itox].InitialConditionsWater.IcConstant = txtWCIC.Text.ParseTo<float>(0);
        }
        /// <summary>
        /// KeyPress fires before the key's character reaches Text, so this stores the value as it
        /// was before the keystroke; the Leave handler stores the final text.
        /// </summary>
        private void txtBedIC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (itox < 0) return;
            this.m_Classes[itox].InitialConditionsBed.IcConstant = txtBedIC.Text.ParseTo<float>(0);
        }

        private void txtBedIC_Leave(object sender, EventArgs e)
        {
            // Reuses the KeyPress handler with null event args; that handler never reads its
            // arguments.
            txtBedIC_KeyPress(sender, null);
        }
        #endregion
        private void frmIC_Toxic_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }
        private void frmIC_Toxic_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void rdbMassToxSed_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbUnitArea_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbUnitVolume_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles the same controls that ChangeToxic sets, so the constant text box and Assign are
        /// never both enabled.
        /// </summary>
        private void chkConstantWC_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkConstantWC.Checked)   // constant initial condition
            { 
                txtWCIC.Enabled = true;
                btnAssignToxicWC.Enabled = false;
            }
            else
            {  // assigned initial condition
                txtWCIC.Enabled = false;
                btnAssignToxicWC.Enabled = true;
            }
        }

        /// <summary>
        /// The unit radios are enabled only with a constant bed IC, because ConvertToxicIC uses the
        /// units only for constant values.
        /// </summary>
        private void chkConstantBed_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkConstantBed.Checked)   // constant initial condition
            {
                txtBedIC.Enabled = true;
                rdbUnitVolume.Enabled = true;
                rdbMassToxSed.Enabled = true;
                rdbUnitArea.Enabled = true;
                btnAssignToxicB.Enabled = false;
            }
            else
            {  // assigned initial condition
                txtBedIC.Enabled = false;
                rdbUnitVolume.Enabled = false;
                rdbMassToxSed.Enabled = false;
                rdbUnitArea.Enabled = false;
                btnAssignToxicB.Enabled = true;
            }
        }

        private void frmIC_Toxic_Load(object sender, EventArgs e)
        {

        }
    }
}
