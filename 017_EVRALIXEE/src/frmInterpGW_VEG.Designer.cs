namespace EVRALIX.EE
{
    partial class frmInterpGW_VEG
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblFactor = new System.Windows.Forms.Label();
            this.txtFactor = new System.Windows.Forms.TextBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.rdbConst = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbAllCells = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnInterp = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblFactor);
            this.groupBox3.Controls.Add(this.txtFactor);
            this.groupBox3.Controls.Add(this.cbxClass);
            this.groupBox3.Controls.Add(this.rdbConst);
            this.groupBox3.Location = new System.Drawing.Point(274, 6);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(360, 84);
            this.groupBox3.TabIndex = 42;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Values to Set";
            // 
            // lblFactor
            // 
            this.lblFactor.Location = new System.Drawing.Point(7, 51);
            this.lblFactor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFactor.Name = "lblFactor";
            this.lblFactor.Size = new System.Drawing.Size(276, 23);
            this.lblFactor.TabIndex = 4;
            this.lblFactor.Text = "Multipler adjustment factor for flow:";
            this.lblFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFactor
            // 
            this.txtFactor.Location = new System.Drawing.Point(290, 51);
            this.txtFactor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFactor.Name = "txtFactor";
            this.txtFactor.Size = new System.Drawing.Size(62, 23);
            this.txtFactor.TabIndex = 5;
            this.txtFactor.Text = "1";
            this.txtFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(124, 20);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(159, 23);
            this.cbxClass.TabIndex = 3;
            // 
            // rdbConst
            // 
            this.rdbConst.AutoSize = true;
            this.rdbConst.Checked = true;
            this.rdbConst.Location = new System.Drawing.Point(7, 22);
            this.rdbConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbConst.Name = "rdbConst";
            this.rdbConst.Size = new System.Drawing.Size(90, 19);
            this.rdbConst.TabIndex = 1;
            this.rdbConst.TabStop = true;
            this.rdbConst.Tag = "0";
            this.rdbConst.Text = "Class/Series:";
            this.rdbConst.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRegions);
            this.groupBox2.Controls.Add(this.rdbAllCells);
            this.groupBox2.Location = new System.Drawing.Point(12, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(255, 84);
            this.groupBox2.TabIndex = 41;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.AutoSize = true;
            this.rdbRegions.Location = new System.Drawing.Point(12, 48);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(186, 19);
            this.rdbRegions.TabIndex = 2;
            this.rdbRegions.Tag = "1";
            this.rdbRegions.Text = "Only grid cells inside polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbAllCells
            // 
            this.rdbAllCells.AutoSize = true;
            this.rdbAllCells.Checked = true;
            this.rdbAllCells.Location = new System.Drawing.Point(12, 22);
            this.rdbAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllCells.Name = "rdbAllCells";
            this.rdbAllCells.Size = new System.Drawing.Size(89, 19);
            this.rdbAllCells.TabIndex = 1;
            this.rdbAllCells.TabStop = true;
            this.rdbAllCells.Tag = "0";
            this.rdbAllCells.Text = "All grid cells";
            this.rdbAllCells.UseVisualStyleBackColor = true;
            this.rdbAllCells.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(440, 7);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 27);
            this.btnClose.TabIndex = 52;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(313, 7);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 27);
            this.btnSave.TabIndex = 51;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnInterp
            // 
            this.btnInterp.Location = new System.Drawing.Point(31, 7);
            this.btnInterp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterp.Name = "btnInterp";
            this.btnInterp.Size = new System.Drawing.Size(190, 27);
            this.btnInterp.TabIndex = 50;
            this.btnInterp.Text = "Apply Defined Conditions";
            this.btnInterp.UseVisualStyleBackColor = true;
            this.btnInterp.Click += new System.EventHandler(this.btnInterp_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lstLine);
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(7, 7);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(628, 127);
            this.groupBox5.TabIndex = 48;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polygon Files";
            // 
            // lstLine
            // 
            this.lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(4, 19);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(620, 72);
            this.lstLine.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelLine);
            this.panel1.Controls.Add(this.btnAddLine);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 91);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(620, 33);
            this.panel1.TabIndex = 6;
            // 
            // btnDelLine
            // 
            this.btnDelLine.Location = new System.Drawing.Point(131, 3);
            this.btnDelLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(88, 27);
            this.btnDelLine.TabIndex = 6;
            this.btnDelLine.Text = "Remove File";
            this.btnDelLine.UseVisualStyleBackColor = true;
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(28, 3);
            this.btnAddLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(88, 27);
            this.btnAddLine.TabIndex = 0;
            this.btnAddLine.Text = "Add File";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(642, 96);
            this.panel3.TabIndex = 33;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.groupBox5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 96);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(7, 7, 7, 7);
            this.panel4.Size = new System.Drawing.Size(642, 142);
            this.panel4.TabIndex = 38;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnInterp);
            this.panel6.Controls.Add(this.btnSave);
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 282);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(642, 40);
            this.panel6.TabIndex = 53;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(4, 19);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(634, 21);
            this.progressBar1.TabIndex = 0;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.progressBar1);
            this.groupBox8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox8.Location = new System.Drawing.Point(0, 239);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(7, 7, 7, 7);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(642, 43);
            this.groupBox8.TabIndex = 52;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Progress";
            // 
            // frmInterpGW_VEG
            // 
            this.AcceptButton = this.btnInterp;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 322);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInterpGW_VEG";
            this.Text = "Interpolate Classed Data";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdbConst;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbAllCells;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnInterp;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label lblFactor;
        private System.Windows.Forms.TextBox txtFactor;
    }
}
