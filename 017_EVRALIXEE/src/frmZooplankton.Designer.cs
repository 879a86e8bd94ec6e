namespace EVRALIX.EE
{
    partial class frmZooplankton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnEdit = new System.Windows.Forms.Button();
            this.nudNum = new System.Windows.Forms.NumericUpDown();
            this.txtNC = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageModelSetting = new System.Windows.Forms.TabPage();
            this.tabPageGroups = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvClass = new System.Windows.Forms.DataGridView();
            this.tabPageIC = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.dgvFarmPosition = new System.Windows.Forms.DataGridView();
            this.tabPageBC = new System.Windows.Forms.TabPage();
            this.cboBoundaryCondition = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageGroups.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClass)).BeginInit();
            this.tabPageIC.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFarmPosition)).BeginInit();
            this.tabPageBC.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 392);
            this.panel2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(588, 32);
            this.panel2.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(510, 2);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 26);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(429, 2);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 26);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Controls.Add(this.nudNum);
            this.panel1.Controls.Add(this.txtNC);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(588, 77);
            this.panel1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(14, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 15);
            this.label1.TabIndex = 41;
            this.label1.Text = "Current Zooplankton Group:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(208, 15);
            this.label4.TabIndex = 41;
            this.label4.Text = "Number of Zooplankton Groups:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(303, 38);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(87, 26);
            this.btnEdit.TabIndex = 40;
            this.btnEdit.Text = "Edit Group";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // nudNum
            // 
            this.nudNum.Location = new System.Drawing.Point(219, 40);
            this.nudNum.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.nudNum.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNum.Name = "nudNum";
            this.nudNum.Size = new System.Drawing.Size(72, 23);
            this.nudNum.TabIndex = 39;
            this.nudNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtNC
            // 
            this.txtNC.Location = new System.Drawing.Point(219, 11);
            this.txtNC.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtNC.Name = "txtNC";
            this.txtNC.Size = new System.Drawing.Size(71, 23);
            this.txtNC.TabIndex = 1;
            this.txtNC.TextChanged += new System.EventHandler(this.txtNC_TextChanged);
            this.txtNC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNC_KeyDown);
            this.txtNC.Leave += new System.EventHandler(this.txtNC_Leave);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageModelSetting);
            this.tabControl.Controls.Add(this.tabPageGroups);
            this.tabControl.Controls.Add(this.tabPageIC);
            this.tabControl.Controls.Add(this.tabPageBC);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(4, 81);
            this.tabControl.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(588, 311);
            this.tabControl.TabIndex = 40;
            // 
            // tabPageModelSetting
            // 
            this.tabPageModelSetting.Location = new System.Drawing.Point(4, 24);
            this.tabPageModelSetting.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageModelSetting.Name = "tabPageModelSetting";
            this.tabPageModelSetting.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageModelSetting.Size = new System.Drawing.Size(580, 283);
            this.tabPageModelSetting.TabIndex = 1;
            this.tabPageModelSetting.Text = "Model Settings";
            this.tabPageModelSetting.UseVisualStyleBackColor = true;
            // 
            // tabPageGroups
            // 
            this.tabPageGroups.Controls.Add(this.groupBox1);
            this.tabPageGroups.Location = new System.Drawing.Point(4, 24);
            this.tabPageGroups.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageGroups.Name = "tabPageGroups";
            this.tabPageGroups.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageGroups.Size = new System.Drawing.Size(580, 283);
            this.tabPageGroups.TabIndex = 0;
            this.tabPageGroups.Text = "Zooplanton Parameters";
            this.tabPageGroups.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvClass);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(2, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(576, 279);
            this.groupBox1.TabIndex = 32;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Zooplankton Groups";
            // 
            // dgvClass
            // 
            this.dgvClass.AllowUserToAddRows = false;
            this.dgvClass.AllowUserToDeleteRows = false;
            this.dgvClass.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvClass.Location = new System.Drawing.Point(3, 20);
            this.dgvClass.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dgvClass.Name = "dgvClass";
            this.dgvClass.RowHeadersWidth = 82;
            this.dgvClass.Size = new System.Drawing.Size(570, 255);
            this.dgvClass.TabIndex = 0;
            this.dgvClass.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvClass_CellEndEdit);
            this.dgvClass.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvClass_DataError);
            this.dgvClass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvClass_KeyDown);
            // 
            // tabPageIC
            // 
            this.tabPageIC.Controls.Add(this.groupBox4);
            this.tabPageIC.Location = new System.Drawing.Point(4, 24);
            this.tabPageIC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageIC.Name = "tabPageIC";
            this.tabPageIC.Size = new System.Drawing.Size(580, 283);
            this.tabPageIC.TabIndex = 4;
            this.tabPageIC.Text = "Initial Condition";
            this.tabPageIC.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.dgvFarmPosition);
            this.groupBox4.Location = new System.Drawing.Point(8, 2);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(571, 320);
            this.groupBox4.TabIndex = 16;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Initial Condition";
            // 
            // dgvFarmPosition
            // 
            this.dgvFarmPosition.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFarmPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFarmPosition.Location = new System.Drawing.Point(2, 18);
            this.dgvFarmPosition.Margin = new System.Windows.Forms.Padding(2);
            this.dgvFarmPosition.Name = "dgvFarmPosition";
            this.dgvFarmPosition.RowHeadersWidth = 82;
            this.dgvFarmPosition.Size = new System.Drawing.Size(567, 300);
            this.dgvFarmPosition.TabIndex = 0;
            // 
            // tabPageBC
            // 
            this.tabPageBC.Controls.Add(this.cboBoundaryCondition);
            this.tabPageBC.Controls.Add(this.label2);
            this.tabPageBC.Location = new System.Drawing.Point(4, 24);
            this.tabPageBC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageBC.Name = "tabPageBC";
            this.tabPageBC.Size = new System.Drawing.Size(580, 283);
            this.tabPageBC.TabIndex = 5;
            this.tabPageBC.Text = "Boundary Conditions";
            this.tabPageBC.UseVisualStyleBackColor = true;
            // 
            // cboBoundaryCondition
            // 
            this.cboBoundaryCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoundaryCondition.FormattingEnabled = true;
            this.cboBoundaryCondition.Location = new System.Drawing.Point(70, 13);
            this.cboBoundaryCondition.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cboBoundaryCondition.Name = "cboBoundaryCondition";
            this.cboBoundaryCondition.Size = new System.Drawing.Size(348, 23);
            this.cboBoundaryCondition.TabIndex = 52;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "Options:";
            // 
            // frmZooplankton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 428);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "frmZooplankton";
            this.Text = "Zooplankton";
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageGroups.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvClass)).EndInit();
            this.tabPageIC.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFarmPosition)).EndInit();
            this.tabPageBC.ResumeLayout(false);
            this.tabPageBC.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtNC;
        private System.Windows.Forms.Button btnEdit;

        private System.Windows.Forms.NumericUpDown nudNum;

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageModelSetting;
        private System.Windows.Forms.TabPage tabPageGroups;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgvClass;
        private System.Windows.Forms.TabPage tabPageIC;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.DataGridView dgvFarmPosition;
        private System.Windows.Forms.TabPage tabPageBC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboBoundaryCondition;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
    }
}
