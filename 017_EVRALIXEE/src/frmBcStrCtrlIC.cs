/*
 * A dialog for editing the initial state of a hydraulic structure group: opening height, width,
 * sill level and an on/off state, all held in the group's Options.TimeControl.InitialConditions.
 * BindData copies those values into the controls, and the OK handler writes the edited values back
 * into the same object. Cancel leaves the object untouched. The dialog edits the group in place,
 * so callers see changes as soon as OK is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;

namespace EVRALIX.EE
{
    public class frmBcStrCtrlIC : frmBase
    {
        protected StructureBcGroup grp;
        protected System.Windows.Forms.Form m_parent;           //Parent form that launches this viewgraph.

        protected EVRALIX.EFDC.Model m_model = null;
        protected StructureBcGroup m_group = null;
        protected BcStructCell m_cell = null;
        /// <summary>
        /// Stored by BindData; nothing in this form reads it afterwards.
        /// </summary>
        protected ControlType m_controlType;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtInitialSillLevel;
        private System.Windows.Forms.TextBox txtInitialHeight;
        private System.Windows.Forms.Label lblAccelerationParameter;
        private System.Windows.Forms.TextBox txtInitialWidth;
        private System.Windows.Forms.Label lblMultiplier;
        private System.Windows.Forms.Label lblHCTLUA;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        #region Properties
        public EVRALIX.EFDC.Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public StructureBcGroup Group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public BcStructCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }        

        #endregion

        /// <summary>
        /// Guards the write-back in btnOK_Click. Nothing in this form sets it to false, so OK
        /// always writes.
        /// </summary>
        protected bool isValidData = true;

        /// <summary>
        /// With this constructor, BindData must be called before the form is shown, because
        /// btnOK_Click reads from m_group.
        /// </summary>
        public frmBcStrCtrlIC()
        {
            this.InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        public frmBcStrCtrlIC(System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model, StructureBcGroup group, BcStructCell cell, ControlType controlType)
        {
            this.InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);

            this.m_parent = parent;

            BindData(model, group, cell, controlType);
        }

        /// <summary>
        /// Text boxes show three decimals, so 2.5 appears as "2.500". The group is shared, not
        /// copied, so later edits land in the caller's object.
        /// </summary>
        public void BindData(EVRALIX.EFDC.Model model, StructureBcGroup group, BcStructCell cell, ControlType controlType)
        {
            this.m_model = model;
            this.m_group = group;
            this.m_cell = cell;
            this.m_controlType = controlType;

            //Input Data: initial values
            this.txtInitialHeight.Text = this.m_group.Options.TimeControl.InitialConditions.Height.ToString("F3");
            this.txtInitialWidth.Text = this.m_group.Options.TimeControl.InitialConditions.Width.ToString("F3");
            this.txtInitialSillLevel.Text = this.m_group.Options.TimeControl.InitialConditions.SillLevel.ToString("F3");
            // Both radio buttons are set explicitly. A State of 1 checks On and a State of 0
            // checks Off. Any other value clears both buttons, overriding the designer default of
            // On.
            this.rdbOn.Checked = this.m_group.Options.TimeControl.InitialConditions.State == 1;
            this.rdbOff.Checked = this.m_group.Options.TimeControl.InitialConditions.State == 0;
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK. Each text box is parsed with
        /// Parse.ParseFltSafe, and the field's current value is passed alongside the text.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.isValidData)
            {
                this.m_group.Options.TimeControl.InitialConditions.Height
                    = Parse.ParseFltSafe(this.txtInitialHeight.Text, this.m_group.Options.TimeControl.InitialConditions.Height, "");
                this.m_group.Options.TimeControl.InitialConditions.Width
                    = Parse.ParseFltSafe(this.txtInitialWidth.Text, this.m_group.Options.TimeControl.InitialConditions.Width, "");
                this.m_group.Options.TimeControl.InitialConditions.SillLevel
                    = Parse.ParseFltSafe(this.txtInitialSillLevel.Text, this.m_group.Options.TimeControl.InitialConditions.SillLevel, "");                      
                // Any state other than On is stored as 0, including the case where neither button
                // is checked.
                this.m_group.Options.TimeControl.InitialConditions.State
                    = this.rdbOn.Checked == true ? 1 : 0;
            }
        }

        /// <summary>
        /// The Cancel button's DialogResult closes the form. Nothing is written here, so the group
        /// keeps its bound values.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        #region form events

        /// <summary>
        /// SuppressKeyPress stops Enter from raising KeyPress or reaching the text box. The same
        /// handler is repeated for the width and sill level boxes.
        /// </summary>
        private void txtInitialHeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtInitialWidth_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtInitialSillLevel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        #endregion           


        #region Windows Form Designer generated code
        /// <summary>
        /// components owns the error provider and the tooltip, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.RadioButton rdbOff;
        private System.Windows.Forms.RadioButton rdbOn;
        private ErrorProvider errorProviderBcStructure;
        private System.Windows.Forms.ToolTip toolTip1;        
        /// <summary>
        /// The radio buttons sit in the same group box, which makes them mutually exclusive. The OK
        /// and Cancel buttons close the form through their DialogResult values, and OK is also the
        /// AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            groupBox8 = new GroupBox();
            rdbOff = new RadioButton();
            rdbOn = new RadioButton();
            txtInitialSillLevel = new TextBox();
            txtInitialHeight = new TextBox();
            txtInitialWidth = new TextBox();
            lblAccelerationParameter = new Label();
            lblMultiplier = new Label();
            lblHCTLUA = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            errorProviderBcStructure = new ErrorProvider(components);
            toolTip1 = new ToolTip(components);
            groupBox8.SuspendLayout();
            ((ISupportInitialize)errorProviderBcStructure).BeginInit();
            SuspendLayout();
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(rdbOff);
            groupBox8.Controls.Add(rdbOn);
            groupBox8.Controls.Add(txtInitialSillLevel);
            groupBox8.Controls.Add(txtInitialHeight);
            groupBox8.Controls.Add(txtInitialWidth);
            groupBox8.Controls.Add(lblAccelerationParameter);
            groupBox8.Controls.Add(lblMultiplier);
            groupBox8.Controls.Add(lblHCTLUA);
            groupBox8.Location = new Point(14, 14);
            groupBox8.Margin = new Padding(3, 4, 3, 4);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new Padding(3, 4, 3, 4);
            groupBox8.Size = new Size(350, 156);
            groupBox8.TabIndex = 31;
            groupBox8.TabStop = false;
            groupBox8.Text = "Rating Table/Flow Lookup Table";
            // 
            // rdbOff
            // 
            rdbOff.Location = new Point(182, 23);
            rdbOff.Margin = new Padding(3, 4, 3, 4);
            rdbOff.Name = "rdbOff";
            rdbOff.Size = new Size(114, 20);
            rdbOff.TabIndex = 37;
            rdbOff.Text = "Closing (Off)";
            rdbOff.UseVisualStyleBackColor = true;
            // 
            // rdbOn
            // 
            rdbOn.Checked = true;
            rdbOn.Location = new Point(30, 23);
            rdbOn.Margin = new Padding(3, 4, 3, 4);
            rdbOn.Name = "rdbOn";
            rdbOn.Size = new Size(105, 22);
            rdbOn.TabIndex = 36;
            rdbOn.TabStop = true;
            rdbOn.Text = "Opening (On)";
            rdbOn.UseVisualStyleBackColor = true;


            // 
            // txtInitialSillLevel
            // 

            txtInitialSillLevel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            txtInitialSillLevel.Location = new Point(182, 112);
            txtInitialSillLevel.Margin = new Padding(3, 4, 3, 4);
            txtInitialSillLevel.Name = "txtInitialSillLevel";
            txtInitialSillLevel.Size = new Size(72, 23);
            txtInitialSillLevel.TabIndex = 43;
            txtInitialSillLevel.Text = "0";
            toolTip1.SetToolTip(this.txtInitialSillLevel, "Initial sill level change (for downward opening)");
            txtInitialSillLevel.KeyDown += txtInitialSillLevel_KeyDown;

            // 
            // txtInitialHeight
            // 

            txtInitialHeight.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            txtInitialHeight.Location = new Point(182, 52);
            txtInitialHeight.Margin = new Padding(3, 4, 3, 4);
            txtInitialHeight.Name = "txtInitialHeight";
            txtInitialHeight.Size = new Size(72, 23);
            txtInitialHeight.TabIndex = 39;
            txtInitialHeight.Text = "1";
            toolTip1.SetToolTip(this.txtInitialHeight, "Initial opening height (for upward opening)");
            txtInitialHeight.KeyDown += txtInitialHeight_KeyDown;
            // 
            // txtInitialWidth
            // 

            txtInitialWidth.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            txtInitialWidth.Location = new Point(182, 82);
            txtInitialWidth.Margin = new Padding(3, 4, 3, 4);
            txtInitialWidth.Name = "txtInitialWidth";
            txtInitialWidth.Size = new Size(72, 23);
            txtInitialWidth.TabIndex = 41;
            txtInitialWidth.Text = "0";
            this.toolTip1.SetToolTip(this.txtInitialWidth, "Initial opening width (for sideward opening)");
            txtInitialWidth.KeyDown += txtInitialWidth_KeyDown;
            // 
            // lblAccelerationParameter
            // 
            lblAccelerationParameter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblAccelerationParameter.Location = new Point(7, 112);
            lblAccelerationParameter.Name = "lblAccelerationParameter";
            lblAccelerationParameter.Size = new Size(168, 23);
            lblAccelerationParameter.TabIndex = 42;
            lblAccelerationParameter.Text = "Initial Sill Level (m):";
            lblAccelerationParameter.TextAlign = ContentAlignment.TopRight;
            // 
            // lblMultiplier
            // 
            lblMultiplier.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblMultiplier.Location = new Point(7, 52);
            lblMultiplier.Name = "lblMultiplier";
            lblMultiplier.Size = new Size(168, 23);
            lblMultiplier.TabIndex = 38;
            lblMultiplier.Text = "Initial Height (m):";
            lblMultiplier.TextAlign = ContentAlignment.TopRight;
            // 
            // lblHCTLUA
            // 
            lblHCTLUA.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblHCTLUA.Location = new Point(7, 82);
            lblHCTLUA.Name = "lblHCTLUA";
            lblHCTLUA.Size = new Size(168, 23);
            lblHCTLUA.TabIndex = 40;
            lblHCTLUA.Text = "Initial Width (m):";
            lblHCTLUA.TextAlign = ContentAlignment.TopRight;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(277, 176);
            btnCancel.Margin = new Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(87, 26);
            btnCancel.TabIndex = 50;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(180, 176);
            btnOK.Margin = new Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(87, 26);
            btnOK.TabIndex = 49;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // errorProviderBcStructure
            // 
            errorProviderBcStructure.ContainerControl = this;
            // 
            // frmBcStrCtrlIC
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(378, 212);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox8);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmBcStrCtrlIC";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Initial Condition Rules for Hydralic Structures";
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            ((ISupportInitialize)errorProviderBcStructure).EndInit();
            ResumeLayout(false);
        }
        #endregion
    } //end of class frmBcStrCtrlIC

} //end of namespace
