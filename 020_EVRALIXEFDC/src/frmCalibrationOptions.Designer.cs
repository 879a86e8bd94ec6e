namespace EVRALIX.EFDC
{
    partial class frmCalibrationOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkLables;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private EVRALIX.Common.Graphics.Controls.LineSettings lineSettings;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnLabelFormat;
        private System.Windows.Forms.CheckBox chkSymbols;
        private System.Windows.Forms.Button btnSymb;
        private System.Windows.Forms.GroupBox grpLabelSymbol;
        private System.Windows.Forms.GroupBox grpGrouping;
        private System.Windows.Forms.TextBox txtTolerance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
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
            this.chkLables = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.lineSettings = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnLabelFormat = new System.Windows.Forms.Button();
            this.chkSymbols = new System.Windows.Forms.CheckBox();
            this.btnSymb = new System.Windows.Forms.Button();
            this.grpLabelSymbol = new System.Windows.Forms.GroupBox();
            this.grpGrouping = new System.Windows.Forms.GroupBox();
            this.txtTolerance = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpLabelSymbol.SuspendLayout();
            this.grpGrouping.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkLables
            // 
            this.chkLables.Location = new System.Drawing.Point(8, 23);
            this.chkLables.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLables.Name = "chkLables";
            this.chkLables.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLables.Size = new System.Drawing.Size(142, 20);
            this.chkLables.TabIndex = 15;
            this.chkLables.Text = "Show Labels";
            this.chkLables.UseVisualStyleBackColor = true;
            this.chkLables.CheckedChanged += new System.EventHandler(this.chkLables_CheckedChanged);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(113, 14);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(236, 23);
            this.txtName.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 13);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 23);
            this.label1.TabIndex = 11;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(47, 44);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(127, 20);
            this.chkVisible.TabIndex = 13;
            this.chkVisible.Text = "Layer Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(199, 44);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(150, 20);
            this.chkShowLegend.TabIndex = 14;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // lineSettings
            // 
            this.lineSettings.Caption = "Line Settings";
            this.lineSettings.Location = new System.Drawing.Point(24, 162);
            this.lineSettings.Margin = new System.Windows.Forms.Padding(5);
            this.lineSettings.Name = "lineSettings";
            this.lineSettings.SelectedIndex = -1;
            this.lineSettings.Size = new System.Drawing.Size(328, 87);
            this.lineSettings.TabIndex = 16;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(250, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(130, 3);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 17;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnLabelFormat
            // 
            this.btnLabelFormat.Location = new System.Drawing.Point(168, 20);
            this.btnLabelFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLabelFormat.Name = "btnLabelFormat";
            this.btnLabelFormat.Size = new System.Drawing.Size(113, 27);
            this.btnLabelFormat.TabIndex = 30;
            this.btnLabelFormat.Text = "Label Settings";
            this.btnLabelFormat.UseVisualStyleBackColor = true;
            this.btnLabelFormat.Click += new System.EventHandler(this.btnLabelFormat_Click);
            // 
            // chkSymbols
            // 
            this.chkSymbols.Location = new System.Drawing.Point(8, 51);
            this.chkSymbols.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSymbols.Name = "chkSymbols";
            this.chkSymbols.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSymbols.Size = new System.Drawing.Size(142, 22);
            this.chkSymbols.TabIndex = 32;
            this.chkSymbols.Text = "Show Symbols";
            this.chkSymbols.UseVisualStyleBackColor = true;
            // 
            // btnSymb
            // 
            this.btnSymb.Location = new System.Drawing.Point(168, 48);
            this.btnSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSymb.Name = "btnSymb";
            this.btnSymb.Size = new System.Drawing.Size(113, 27);
            this.btnSymb.TabIndex = 31;
            this.btnSymb.Text = "Symbol Settings";
            this.btnSymb.UseVisualStyleBackColor = true;
            this.btnSymb.Click += new System.EventHandler(this.btnSymb_Click);
            // 
            // grpLabelSymbol
            // 
            this.grpLabelSymbol.Controls.Add(this.btnLabelFormat);
            this.grpLabelSymbol.Controls.Add(this.btnSymb);
            this.grpLabelSymbol.Controls.Add(this.chkSymbols);
            this.grpLabelSymbol.Controls.Add(this.chkLables);
            this.grpLabelSymbol.Location = new System.Drawing.Point(24, 70);
            this.grpLabelSymbol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLabelSymbol.Name = "grpLabelSymbol";
            this.grpLabelSymbol.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLabelSymbol.Size = new System.Drawing.Size(328, 83);
            this.grpLabelSymbol.TabIndex = 33;
            this.grpLabelSymbol.TabStop = false;
            this.grpLabelSymbol.Text = "Label && Symbol Settings";
            // 
            // grpGrouping
            // 
            this.grpGrouping.Controls.Add(this.txtTolerance);
            this.grpGrouping.Controls.Add(this.label2);
            this.grpGrouping.Location = new System.Drawing.Point(24, 257);
            this.grpGrouping.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGrouping.Name = "grpGrouping";
            this.grpGrouping.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGrouping.Size = new System.Drawing.Size(328, 59);
            this.grpGrouping.TabIndex = 34;
            this.grpGrouping.TabStop = false;
            this.grpGrouping.Text = "Station Grouping";
            // 
            // txtTolerance
            // 
            this.txtTolerance.Location = new System.Drawing.Point(225, 22);
            this.txtTolerance.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTolerance.Name = "txtTolerance";
            this.txtTolerance.Size = new System.Drawing.Size(74, 23);
            this.txtTolerance.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(40, 21);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(178, 23);
            this.label2.TabIndex = 13;
            this.label2.Text = "Grouping Tolerance (m):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 331);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(370, 45);
            this.panel1.TabIndex = 35;
            // 
            // frmCalibrationOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(370, 376);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grpGrouping);
            this.Controls.Add(this.grpLabelSymbol);
            this.Controls.Add(this.lineSettings);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.chkShowLegend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCalibrationOptions";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Calibration Layer Options";
            this.Load += new System.EventHandler(this.frmCalibrationOptions_Load);
            this.grpLabelSymbol.ResumeLayout(false);
            this.grpGrouping.ResumeLayout(false);
            this.grpGrouping.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
