namespace EVRALIX.EE
{
    partial class frmWinCapt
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
            grpOptions = new System.Windows.Forms.GroupBox();
            cmdSetting = new System.Windows.Forms.Button();
            chkMP4 = new System.Windows.Forms.RadioButton();
            rbMultiImg = new System.Windows.Forms.RadioButton();
            chkAVI = new System.Windows.Forms.RadioButton();
            btnSelectFile = new System.Windows.Forms.Button();
            lblFormat = new System.Windows.Forms.Label();
            txtFileName = new System.Windows.Forms.TextBox();
            rbSingleImg = new System.Windows.Forms.RadioButton();
            lblFileName = new System.Windows.Forms.Label();
            grpAnimation = new System.Windows.Forms.GroupBox();
            tbxStartDate = new System.Windows.Forms.TextBox();
            tbxStopDate = new System.Windows.Forms.TextBox();
            txtEnd = new System.Windows.Forms.TextBox();
            lblStop = new System.Windows.Forms.Label();
            lblStart = new System.Windows.Forms.Label();
            txtStart = new System.Windows.Forms.TextBox();
            grpWindows = new System.Windows.Forms.GroupBox();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Column2 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            btnArrange = new System.Windows.Forms.Button();
            chkListAll = new System.Windows.Forms.CheckBox();
            grpOptions.SuspendLayout();
            grpAnimation.SuspendLayout();
            grpWindows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // grpOptions
            // 
            grpOptions.Controls.Add(cmdSetting);
            grpOptions.Controls.Add(chkMP4);
            grpOptions.Controls.Add(rbMultiImg);
            grpOptions.Controls.Add(chkAVI);
            grpOptions.Controls.Add(btnSelectFile);
            grpOptions.Controls.Add(lblFormat);
            grpOptions.Controls.Add(txtFileName);
            grpOptions.Controls.Add(rbSingleImg);
            grpOptions.Controls.Add(lblFileName);
            grpOptions.Location = new System.Drawing.Point(14, 14);
            grpOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpOptions.Name = "grpOptions";
            grpOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpOptions.Size = new System.Drawing.Size(740, 86);
            grpOptions.TabIndex = 1;
            grpOptions.TabStop = false;
            grpOptions.Text = "Export Options";
            // 
            // cmdSetting
            // 
            cmdSetting.Location = new System.Drawing.Point(654, 50);
            cmdSetting.Margin = new System.Windows.Forms.Padding(2);
            cmdSetting.Name = "cmdSetting";
            cmdSetting.Size = new System.Drawing.Size(72, 25);
            cmdSetting.TabIndex = 19;
            cmdSetting.Text = "Settings";
            cmdSetting.UseVisualStyleBackColor = true;
            cmdSetting.Click += cmdSetting_Click;
            // 
            // chkMP4
            // 
            chkMP4.AutoSize = true;
            chkMP4.Location = new System.Drawing.Point(440, 53);
            chkMP4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkMP4.Name = "chkMP4";
            chkMP4.Size = new System.Drawing.Size(49, 19);
            chkMP4.TabIndex = 10;
            chkMP4.Text = "MP4";
            chkMP4.UseVisualStyleBackColor = true;
            chkMP4.CheckedChanged += chkAVICompress_CheckedChanged;
            // 
            // rbMultiImg
            // 
            rbMultiImg.AutoSize = true;
            rbMultiImg.Checked = true;
            rbMultiImg.Location = new System.Drawing.Point(129, 53);
            rbMultiImg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rbMultiImg.Name = "rbMultiImg";
            rbMultiImg.Size = new System.Drawing.Size(118, 19);
            rbMultiImg.TabIndex = 4;
            rbMultiImg.TabStop = true;
            rbMultiImg.Text = "Separated Images";
            rbMultiImg.UseVisualStyleBackColor = true;
            // 
            // chkAVI
            // 
            chkAVI.AutoSize = true;
            chkAVI.Checked = true;
            chkAVI.Location = new System.Drawing.Point(387, 53);
            chkAVI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkAVI.Name = "chkAVI";
            chkAVI.Size = new System.Drawing.Size(42, 19);
            chkAVI.TabIndex = 9;
            chkAVI.TabStop = true;
            chkAVI.Text = "AVI";
            chkAVI.UseVisualStyleBackColor = true;
            chkAVI.CheckedChanged += chkAVICompress_CheckedChanged;
            // 
            // btnSelectFile
            // 
            btnSelectFile.Location = new System.Drawing.Point(654, 22);
            btnSelectFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSelectFile.Name = "btnSelectFile";
            btnSelectFile.Size = new System.Drawing.Size(72, 23);
            btnSelectFile.TabIndex = 3;
            btnSelectFile.Text = "Browse...";
            btnSelectFile.Click += btnSelectFile_Click;
            // 
            // lblFormat
            // 
            lblFormat.Location = new System.Drawing.Point(40, 51);
            lblFormat.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblFormat.Name = "lblFormat";
            lblFormat.Size = new System.Drawing.Size(78, 23);
            lblFormat.TabIndex = 8;
            lblFormat.Text = "Format:";
            lblFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFileName
            // 
            txtFileName.Location = new System.Drawing.Point(129, 22);
            txtFileName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFileName.Name = "txtFileName";
            txtFileName.Size = new System.Drawing.Size(515, 23);
            txtFileName.TabIndex = 2;
            // 
            // rbSingleImg
            // 
            rbSingleImg.AutoSize = true;
            rbSingleImg.Location = new System.Drawing.Point(263, 53);
            rbSingleImg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rbSingleImg.Name = "rbSingleImg";
            rbSingleImg.Size = new System.Drawing.Size(93, 19);
            rbSingleImg.TabIndex = 5;
            rbSingleImg.Text = "Single Image";
            rbSingleImg.UseVisualStyleBackColor = true;
            // 
            // lblFileName
            // 
            lblFileName.Location = new System.Drawing.Point(17, 22);
            lblFileName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblFileName.Name = "lblFileName";
            lblFileName.Size = new System.Drawing.Size(112, 23);
            lblFileName.TabIndex = 1;
            lblFileName.Text = "Export to File:";
            lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpAnimation
            // 
            grpAnimation.Controls.Add(tbxStartDate);
            grpAnimation.Controls.Add(tbxStopDate);
            grpAnimation.Controls.Add(txtEnd);
            grpAnimation.Controls.Add(lblStop);
            grpAnimation.Controls.Add(lblStart);
            grpAnimation.Controls.Add(txtStart);
            grpAnimation.Location = new System.Drawing.Point(14, 314);
            grpAnimation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpAnimation.Name = "grpAnimation";
            grpAnimation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpAnimation.Size = new System.Drawing.Size(736, 88);
            grpAnimation.TabIndex = 1;
            grpAnimation.TabStop = false;
            grpAnimation.Text = "Animation Timing";
            // 
            // tbxStartDate
            // 
            tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            tbxStartDate.Location = new System.Drawing.Point(298, 25);
            tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tbxStartDate.Name = "tbxStartDate";
            tbxStartDate.Size = new System.Drawing.Size(166, 23);
            tbxStartDate.TabIndex = 7;
            tbxStartDate.Text = "yyyy-MM-dd HH:mm:ss";
            tbxStartDate.TextChanged += tbxStartDate_TextChanged;
            tbxStartDate.KeyDown += tbxStartDate_KeyDown;
            // 
            // tbxStopDate
            // 
            tbxStopDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            tbxStopDate.Location = new System.Drawing.Point(298, 53);
            tbxStopDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tbxStopDate.Name = "tbxStopDate";
            tbxStopDate.Size = new System.Drawing.Size(166, 23);
            tbxStopDate.TabIndex = 8;
            tbxStopDate.Text = "yyyy-MM-dd HH:mm:ss";
            tbxStopDate.TextChanged += tbxStopDate_TextChanged;
            tbxStopDate.KeyDown += tbxStopDate_KeyDown;
            // 
            // txtEnd
            // 
            txtEnd.Location = new System.Drawing.Point(190, 53);
            txtEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtEnd.Name = "txtEnd";
            txtEnd.Size = new System.Drawing.Size(100, 23);
            txtEnd.TabIndex = 4;
            txtEnd.TextChanged += txtEnd_TextChanged;
            // 
            // lblStop
            // 
            lblStop.Location = new System.Drawing.Point(8, 53);
            lblStop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblStop.Name = "lblStop";
            lblStop.Size = new System.Drawing.Size(175, 23);
            lblStop.TabIndex = 3;
            lblStop.Text = "Stop Animation (days):";
            lblStop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStart
            // 
            lblStart.Location = new System.Drawing.Point(8, 25);
            lblStart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblStart.Name = "lblStart";
            lblStart.Size = new System.Drawing.Size(175, 23);
            lblStart.TabIndex = 1;
            lblStart.Text = "Start Animation (days):";
            lblStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStart
            // 
            txtStart.Location = new System.Drawing.Point(190, 25);
            txtStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtStart.Name = "txtStart";
            txtStart.Size = new System.Drawing.Size(100, 23);
            txtStart.TabIndex = 2;
            txtStart.TextChanged += txtStart_TextChanged;
            // 
            // grpWindows
            // 
            grpWindows.Controls.Add(dataGridView1);
            grpWindows.Location = new System.Drawing.Point(14, 106);
            grpWindows.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpWindows.Name = "grpWindows";
            grpWindows.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpWindows.Size = new System.Drawing.Size(740, 202);
            grpWindows.TabIndex = 2;
            grpWindows.TabStop = false;
            grpWindows.Text = "Select window to export";
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1, Column2 });
            dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView1.Location = new System.Drawing.Point(4, 19);
            dataGridView1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dataGridView1.Size = new System.Drawing.Size(732, 180);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellValueChanged += dataGridView1_CellValueChanged;
            dataGridView1.CurrentCellDirtyStateChanged += dataGridView1_CurrentCellDirtyStateChanged;
            // 
            // Column1
            // 
            Column1.HeaderText = "Window";
            Column1.Name = "Column1";
            Column1.Width = 76;
            // 
            // Column2
            // 
            Column2.HeaderText = "";
            Column2.Name = "Column2";
            Column2.Width = 5;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(662, 408);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(566, 408);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 6;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnArrange
            // 
            btnArrange.Enabled = false;
            btnArrange.Location = new System.Drawing.Point(17, 408);
            btnArrange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnArrange.Name = "btnArrange";
            btnArrange.Size = new System.Drawing.Size(126, 27);
            btnArrange.TabIndex = 4;
            btnArrange.Text = "Arrange Windows";
            btnArrange.UseVisualStyleBackColor = true;
            btnArrange.Click += btnArrange_Click;
            // 
            // chkListAll
            // 
            chkListAll.AutoSize = true;
            chkListAll.Location = new System.Drawing.Point(153, 412);
            chkListAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkListAll.Name = "chkListAll";
            chkListAll.Size = new System.Drawing.Size(113, 19);
            chkListAll.TabIndex = 5;
            chkListAll.Text = "List All Windows";
            chkListAll.UseVisualStyleBackColor = true;
            chkListAll.CheckedChanged += chkListAll_CheckedChanged;
            // 
            // frmWinCapt
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(763, 447);
            Controls.Add(grpAnimation);
            Controls.Add(chkListAll);
            Controls.Add(btnArrange);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(grpWindows);
            Controls.Add(grpOptions);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmWinCapt";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Screen Export";
            grpOptions.ResumeLayout(false);
            grpOptions.PerformLayout();
            grpAnimation.ResumeLayout(false);
            grpAnimation.PerformLayout();
            grpWindows.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.RadioButton rbSingleImg;
        private System.Windows.Forms.GroupBox grpWindows;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpAnimation;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.TextBox txtStart;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.RadioButton rbMultiImg;
        private System.Windows.Forms.Button btnArrange;
        private System.Windows.Forms.CheckBox chkListAll;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxStopDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private EVRALIX.Controls.GridViewCheckBoxColumn Column2;
        private System.Windows.Forms.RadioButton chkMP4;
        private System.Windows.Forms.RadioButton chkAVI;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Button cmdSetting;
    }
}
