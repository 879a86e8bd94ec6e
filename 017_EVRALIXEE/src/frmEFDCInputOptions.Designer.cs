namespace EVRALIX.EE
{
    partial class frmEFDCInputOptions
    {
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gridOptions = new System.Windows.Forms.DataGridView();
            this.colParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUpW = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFlux = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAnti = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colH_V = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAntH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAntV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRSI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRSO = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxOutput = new System.Windows.Forms.TextBox();
            this.tbxInput = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 362);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(833, 40);
            this.panel1.TabIndex = 9;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(738, 3);
            this.button2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(88, 27);
            this.button2.TabIndex = 7;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(642, 3);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.gridOptions);
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(833, 362);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Parameter and Restart Options";
            // 
            // gridOptions
            // 
            this.gridOptions.AllowUserToAddRows = false;
            this.gridOptions.AllowUserToDeleteRows = false;
            this.gridOptions.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridOptions.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridOptions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridOptions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridOptions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colParam,
            this.colACT,
            this.Column1,
            this.colUpW,
            this.colFlux,
            this.colAnti,
            this.colH_V,
            this.colAntH,
            this.colAntV,
            this.colRSI,
            this.colRSO});
            this.gridOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridOptions.Location = new System.Drawing.Point(4, 69);
            this.gridOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gridOptions.Name = "gridOptions";
            this.gridOptions.RowHeadersVisible = false;
            this.gridOptions.Size = new System.Drawing.Size(825, 290);
            this.gridOptions.TabIndex = 5;
            this.gridOptions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridOptions_KeyDown);
            this.gridOptions.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridOptions_KeyUp);
            // 
            // colParam
            // 
            this.colParam.HeaderText = "Param";
            this.colParam.Name = "colParam";
            this.colParam.Width = 67;
            // 
            // colACT
            // 
            this.colACT.HeaderText = "Act";
            this.colACT.Name = "colACT";
            this.colACT.Width = 51;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Opt";
            this.Column1.Name = "Column1";
            this.Column1.Width = 52;
            // 
            // colUpW
            // 
            this.colUpW.HeaderText = "UpW";
            this.colUpW.Name = "colUpW";
            this.colUpW.ReadOnly = true;
            this.colUpW.Width = 60;
            // 
            // colFlux
            // 
            this.colFlux.HeaderText = "Flux";
            this.colFlux.Name = "colFlux";
            this.colFlux.Width = 55;
            // 
            // colAnti
            // 
            this.colAnti.HeaderText = "Anti";
            this.colAnti.Name = "colAnti";
            this.colAnti.Width = 54;
            // 
            // colH_V
            // 
            this.colH_V.HeaderText = "H/V";
            this.colH_V.Name = "colH_V";
            this.colH_V.Width = 55;
            // 
            // colAntH
            // 
            this.colAntH.HeaderText = "AntH";
            this.colAntH.Name = "colAntH";
            this.colAntH.Width = 60;
            // 
            // colAntV
            // 
            this.colAntV.HeaderText = "AntV";
            this.colAntV.Name = "colAntV";
            this.colAntV.Width = 59;
            // 
            // colRSI
            // 
            this.colRSI.HeaderText = "RSI";
            this.colRSI.Name = "colRSI";
            this.colRSI.Width = 53;
            // 
            // colRSO
            // 
            this.colRSO.HeaderText = "RSO";
            this.colRSO.Name = "colRSO";
            this.colRSO.Width = 58;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.tbxOutput);
            this.panel2.Controls.Add(this.tbxInput);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 19);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(825, 50);
            this.panel2.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(232, 10);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Restart.Out Flag:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(14, 10);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(159, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Restart Input Flag:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxOutput
            // 
            this.tbxOutput.Location = new System.Drawing.Point(391, 10);
            this.tbxOutput.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxOutput.Name = "tbxOutput";
            this.tbxOutput.Size = new System.Drawing.Size(46, 23);
            this.tbxOutput.TabIndex = 4;
            // 
            // tbxInput
            // 
            this.tbxInput.Location = new System.Drawing.Point(178, 10);
            this.tbxInput.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxInput.Name = "tbxInput";
            this.tbxInput.Size = new System.Drawing.Size(46, 23);
            this.tbxInput.TabIndex = 2;
            // 
            // frmEFDCInputOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(833, 402);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "frmEFDCInputOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EFDC+ Input Options";
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView gridOptions;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn colACT;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUpW;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFlux;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAnti;
        private System.Windows.Forms.DataGridViewTextBoxColumn colH_V;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAntH;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAntV;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRSI;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRSO;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxOutput;
        private System.Windows.Forms.TextBox tbxInput;
    }
}
