namespace EVRALIX.EE.Hydrodynamics
{
    partial class frmShallowWater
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
            this.components = new System.ComponentModel.Container();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.txtHDRYMove = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtHWET = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkResetFlag = new System.Windows.Forms.CheckBox();
            this.txtNDRYSTP = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtHDRY = new System.Windows.Forms.TextBox();
            this.lblUse = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxWetDryOptions = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tooltip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox8.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.txtHDRYMove);
            this.groupBox8.Controls.Add(this.label2);
            this.groupBox8.Controls.Add(this.txtHWET);
            this.groupBox8.Controls.Add(this.label12);
            this.groupBox8.Location = new System.Drawing.Point(15, 196);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox8.Size = new System.Drawing.Size(623, 92);
            this.groupBox8.TabIndex = 4;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Boundary Condition Shallow Water Depth Options";
            // 
            // txtHDRYMove
            // 
            this.txtHDRYMove.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtHDRYMove.Location = new System.Drawing.Point(527, 58);
            this.txtHDRYMove.Margin = new System.Windows.Forms.Padding(4);
            this.txtHDRYMove.Name = "txtHDRYMove";
            this.txtHDRYMove.Size = new System.Drawing.Size(88, 23);
            this.txtHDRYMove.TabIndex = 13;
            this.txtHDRYMove.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tooltip1.SetToolTip(this.txtHDRYMove, "If water depth in receiving cell is less than this, EFDC will temporarily move in" +
        "flow to a deepest adjacent cell.  Disabled if 0.0");
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.Location = new System.Drawing.Point(122, 56);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(401, 23);
            this.label2.TabIndex = 12;
            this.label2.Text = "Minimum Depth Before Moving QSER Inflow to Adjacent Cell (m):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHWET
            // 
            this.txtHWET.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtHWET.Location = new System.Drawing.Point(527, 26);
            this.txtHWET.Margin = new System.Windows.Forms.Padding(4);
            this.txtHWET.Name = "txtHWET";
            this.txtHWET.Size = new System.Drawing.Size(88, 23);
            this.txtHWET.TabIndex = 7;
            this.txtHWET.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label12.Location = new System.Drawing.Point(283, 24);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(240, 23);
            this.label12.TabIndex = 5;
            this.label12.Text = "Minimum Depth for All Withdrawals (m):";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkResetFlag);
            this.groupBox4.Controls.Add(this.txtNDRYSTP);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.txtHDRY);
            this.groupBox4.Controls.Add(this.lblUse);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.cbxWetDryOptions);
            this.groupBox4.Location = new System.Drawing.Point(15, 14);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox4.Size = new System.Drawing.Size(623, 163);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Wetting and Drying Options";
            // 
            // chkResetFlag
            // 
            this.chkResetFlag.AutoSize = true;
            this.chkResetFlag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkResetFlag.Location = new System.Drawing.Point(348, 78);
            this.chkResetFlag.Margin = new System.Windows.Forms.Padding(2);
            this.chkResetFlag.Name = "chkResetFlag";
            this.chkResetFlag.Size = new System.Drawing.Size(242, 19);
            this.chkResetFlag.TabIndex = 9;
            this.chkResetFlag.Text = "Only Reset SUB/SVB Flags When Needed.";
            this.chkResetFlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tooltip1.SetToolTip(this.chkResetFlag, "By default, the SUB/SVB flags are reset every iteration.  Can speed up wetting/dr" +
        "ying iterations.  Will cause slight differences in results.");
            this.chkResetFlag.UseVisualStyleBackColor = true;
            // 
            // txtNDRYSTP
            // 
            this.txtNDRYSTP.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtNDRYSTP.Location = new System.Drawing.Point(527, 120);
            this.txtNDRYSTP.Margin = new System.Windows.Forms.Padding(4);
            this.txtNDRYSTP.Name = "txtNDRYSTP";
            this.txtNDRYSTP.Size = new System.Drawing.Size(88, 23);
            this.txtNDRYSTP.TabIndex = 6;
            this.txtNDRYSTP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtNDRYSTP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNDRYSTP_KeyPress);
            // 
            // label11
            // 
            this.label11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label11.Location = new System.Drawing.Point(67, 120);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(456, 23);
            this.label11.TabIndex = 5;
            this.label11.Text = "Number of Time Steps Before Water in Cell Goes Dry (Isolated Cells Only):";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHDRY
            // 
            this.txtHDRY.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtHDRY.Location = new System.Drawing.Point(135, 77);
            this.txtHDRY.Margin = new System.Windows.Forms.Padding(4);
            this.txtHDRY.Name = "txtHDRY";
            this.txtHDRY.Size = new System.Drawing.Size(88, 23);
            this.txtHDRY.TabIndex = 4;
            this.txtHDRY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblUse
            // 
            this.lblUse.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblUse.Location = new System.Drawing.Point(1, 29);
            this.lblUse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUse.Name = "lblUse";
            this.lblUse.Size = new System.Drawing.Size(128, 23);
            this.lblUse.TabIndex = 1;
            this.lblUse.Text = "Option:";
            this.lblUse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label10.Location = new System.Drawing.Point(1, 75);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(128, 23);
            this.label10.TabIndex = 3;
            this.label10.Text = "Dry Depth (m):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxWetDryOptions
            // 
            this.cbxWetDryOptions.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbxWetDryOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWetDryOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxWetDryOptions.FormattingEnabled = true;
            this.cbxWetDryOptions.Items.AddRange(new object[] {
            "Do not allow cells to wet/dry",
            "Use wetting/drying with non-linear iterations",
            "Use wetting/drying with non-linear iterations and face masking"});
            this.cbxWetDryOptions.Location = new System.Drawing.Point(135, 30);
            this.cbxWetDryOptions.Margin = new System.Windows.Forms.Padding(4);
            this.cbxWetDryOptions.Name = "cbxWetDryOptions";
            this.cbxWetDryOptions.Size = new System.Drawing.Size(480, 23);
            this.cbxWetDryOptions.TabIndex = 2;
            this.cbxWetDryOptions.SelectedIndexChanged += new System.EventHandler(this.cbxWetDryOptions_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(551, 302);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 26);
            this.btnCancel.TabIndex = 101;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(450, 302);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 26);
            this.btnOK.TabIndex = 100;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmShallowWater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 342);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.groupBox4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(7);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShallowWater";
            this.Tag = "243630129";
            this.Text = "Shallow Water Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmShallowWater_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmShallowWater_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmShallowWater_HelpRequested);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtHWET;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtNDRYSTP;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtHDRY;
        private System.Windows.Forms.Label lblUse;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbxWetDryOptions;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip tooltip1;
        private System.Windows.Forms.CheckBox chkResetFlag;
        private System.Windows.Forms.TextBox txtHDRYMove;
        private System.Windows.Forms.Label label2;
    }
}
