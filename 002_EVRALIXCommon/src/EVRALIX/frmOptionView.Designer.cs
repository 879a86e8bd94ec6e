namespace EVRALIX
{
    partial class frmOptionView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridView gridOptions;
        private System.Windows.Forms.ErrorProvider errorProviderOV;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gridOptions = new System.Windows.Forms.DataGridView();
            this.errorProviderOV = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderOV)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(13, 5);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(121, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gridOptions
            // 
            this.gridOptions.AllowUserToAddRows = false;
            this.gridOptions.AllowUserToDeleteRows = false;
            this.gridOptions.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridOptions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridOptions.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridOptions.Location = new System.Drawing.Point(9, 9);
            this.gridOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gridOptions.Name = "gridOptions";
            this.gridOptions.RowHeadersVisible = false;
            this.gridOptions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridOptions.Size = new System.Drawing.Size(508, 256);
            this.gridOptions.TabIndex = 15;
            this.gridOptions.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridOptions_CellClick);
            this.gridOptions.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridOptions_CellMouseClick);
            this.gridOptions.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridOptions_CellPainting);
            this.gridOptions.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridOptions_CellValidating);
            this.gridOptions.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.gridOptions_EditingControlShowing);
            this.gridOptions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridOptions_KeyDown);
            // 
            // errorProviderOV
            // 
            this.errorProviderOV.ContainerControl = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 274);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(526, 38);
            this.panel1.TabIndex = 16;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(293, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(233, 38);
            this.panel3.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gridOptions);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.panel2.Size = new System.Drawing.Size(526, 274);
            this.panel2.TabIndex = 17;
            // 
            // frmOptionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 312);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptionView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Parameters Option";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmOptionView_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_Option_General_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmOptionView_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderOV)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
