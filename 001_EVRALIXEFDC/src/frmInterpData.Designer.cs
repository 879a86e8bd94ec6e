namespace EVRALIX.EFDC
{
    partial class frmInterpData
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
            this.label1 = new System.Windows.Forms.Label();
            this.cbxLayer = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ColLayer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.grpInterpolationOptions = new System.Windows.Forms.GroupBox();
            this.btnOptions = new System.Windows.Forms.Button();
            this.rdbAllCells = new System.Windows.Forms.RadioButton();
            this.rdbSelected = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.grpInterpolationOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Interpolate for:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxLayer
            // 
            this.cbxLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayer.FormattingEnabled = true;
            this.cbxLayer.Location = new System.Drawing.Point(112, 16);
            this.cbxLayer.Name = "cbxLayer";
            this.cbxLayer.Size = new System.Drawing.Size(201, 21);
            this.cbxLayer.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvData);
            this.groupBox1.Location = new System.Drawing.Point(15, 43);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(327, 195);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data sets for interpolation";
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColLayer,
            this.ColUse});
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(3, 16);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 72;
            this.dgvData.Size = new System.Drawing.Size(321, 176);
            this.dgvData.TabIndex = 0;
            // 
            // ColLayer
            // 
            this.ColLayer.HeaderText = "Name";
            this.ColLayer.MinimumWidth = 9;
            this.ColLayer.Name = "ColLayer";
            this.ColLayer.Width = 180;
            // 
            // ColUse
            // 
            this.ColUse.HeaderText = "Use";
            this.ColUse.MinimumWidth = 9;
            this.ColUse.Name = "ColUse";
            this.ColUse.Width = 50;
            // 
            // grpInterpolationOptions
            // 
            this.grpInterpolationOptions.Controls.Add(this.btnOptions);
            this.grpInterpolationOptions.Controls.Add(this.rdbAllCells);
            this.grpInterpolationOptions.Controls.Add(this.rdbSelected);
            this.grpInterpolationOptions.Location = new System.Drawing.Point(15, 244);
            this.grpInterpolationOptions.Name = "grpInterpolationOptions";
            this.grpInterpolationOptions.Size = new System.Drawing.Size(327, 49);
            this.grpInterpolationOptions.TabIndex = 3;
            this.grpInterpolationOptions.TabStop = false;
            this.grpInterpolationOptions.Text = "Interpolation Options";
            // 
            // btnOptions
            // 
            this.btnOptions.Location = new System.Drawing.Point(236, 16);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(86, 23);
            this.btnOptions.TabIndex = 2;
            this.btnOptions.Text = "More Options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // rdbAllCells
            // 
            this.rdbAllCells.AutoSize = true;
            this.rdbAllCells.Checked = true;
            this.rdbAllCells.Location = new System.Drawing.Point(123, 19);
            this.rdbAllCells.Name = "rdbAllCells";
            this.rdbAllCells.Size = new System.Drawing.Size(83, 17);
            this.rdbAllCells.TabIndex = 1;
            this.rdbAllCells.TabStop = true;
            this.rdbAllCells.Text = "All Grid Cells";
            this.rdbAllCells.UseVisualStyleBackColor = true;
            // 
            // rdbSelected
            // 
            this.rdbSelected.AutoSize = true;
            this.rdbSelected.Location = new System.Drawing.Point(6, 19);
            this.rdbSelected.Name = "rdbSelected";
            this.rdbSelected.Size = new System.Drawing.Size(92, 17);
            this.rdbSelected.TabIndex = 0;
            this.rdbSelected.Text = "Selected Cells";
            this.rdbSelected.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(153, 297);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(251, 297);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmInterpData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 328);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpInterpolationOptions);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbxLayer);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInterpData";
            this.Text = "Data Interpolation";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.grpInterpolationOptions.ResumeLayout(false);
            this.grpInterpolationOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxLayer;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColLayer;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;
        private System.Windows.Forms.GroupBox grpInterpolationOptions;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.RadioButton rdbAllCells;
        private System.Windows.Forms.RadioButton rdbSelected;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
