namespace EVRALIX.EE
{
    partial class frmCoTidalChart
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCoTidalChart));
            groupBox1 = new System.Windows.Forms.GroupBox();
            rdbSelectedCells = new System.Windows.Forms.RadioButton();
            rdbAllCells = new System.Windows.Forms.RadioButton();
            groupBox2 = new System.Windows.Forms.GroupBox();
            txtEnd = new System.Windows.Forms.TextBox();
            txtBegin = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            button11 = new System.Windows.Forms.Button();
            button8 = new System.Windows.Forms.Button();
            button4 = new System.Windows.Forms.Button();
            txtSearch = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            button1 = new System.Windows.Forms.Button();
            btnCancel2 = new System.Windows.Forms.Button();
            btnRemove = new System.Windows.Forms.Button();
            btnOpen = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            btnAdd = new System.Windows.Forms.Button();
            groupBox3 = new System.Windows.Forms.GroupBox();
            lstTides = new System.Windows.Forms.ListBox();
            groupBox4 = new System.Windows.Forms.GroupBox();
            lstContituents = new System.Windows.Forms.ListBox();
            btnSave = new System.Windows.Forms.Button();
            btnSearchAdd = new System.Windows.Forms.Button();
            btnSearch = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rdbSelectedCells);
            groupBox1.Controls.Add(rdbAllCells);
            groupBox1.Location = new System.Drawing.Point(10, 3);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(455, 55);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Model Grid Cell Options";
            // 
            // rdbSelectedCells
            // 
            rdbSelectedCells.AutoSize = true;
            rdbSelectedCells.Enabled = false;
            rdbSelectedCells.Location = new System.Drawing.Point(216, 22);
            rdbSelectedCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdbSelectedCells.Name = "rdbSelectedCells";
            rdbSelectedCells.Size = new System.Drawing.Size(122, 19);
            rdbSelectedCells.TabIndex = 1;
            rdbSelectedCells.Text = "Selected Grid Cells";
            rdbSelectedCells.UseVisualStyleBackColor = true;
            // 
            // rdbAllCells
            // 
            rdbAllCells.AutoSize = true;
            rdbAllCells.Checked = true;
            rdbAllCells.Enabled = false;
            rdbAllCells.Location = new System.Drawing.Point(21, 22);
            rdbAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdbAllCells.Name = "rdbAllCells";
            rdbAllCells.Size = new System.Drawing.Size(92, 19);
            rdbAllCells.TabIndex = 0;
            rdbAllCells.TabStop = true;
            rdbAllCells.Text = "All Grid Cells";
            rdbAllCells.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(txtEnd);
            groupBox2.Controls.Add(txtBegin);
            groupBox2.Controls.Add(label6);
            groupBox2.Controls.Add(label5);
            groupBox2.Location = new System.Drawing.Point(10, 66);
            groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Size = new System.Drawing.Size(455, 59);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Timing Options";
            // 
            // txtEnd
            // 
            txtEnd.Enabled = false;
            txtEnd.Location = new System.Drawing.Point(279, 20);
            txtEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtEnd.Name = "txtEnd";
            txtEnd.Size = new System.Drawing.Size(128, 23);
            txtEnd.TabIndex = 4;
            // 
            // txtBegin
            // 
            txtBegin.Enabled = false;
            txtBegin.Location = new System.Drawing.Point(79, 20);
            txtBegin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtBegin.Name = "txtBegin";
            txtBegin.Size = new System.Drawing.Size(128, 23);
            txtBegin.TabIndex = 2;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(224, 20);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(49, 23);
            label6.TabIndex = 3;
            label6.Text = "To:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(2, 20);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(76, 23);
            label5.TabIndex = 1;
            label5.Text = "From:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button11
            // 
            button11.Location = new System.Drawing.Point(216, 217);
            button11.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            button11.Name = "button11";
            button11.Size = new System.Drawing.Size(35, 27);
            button11.TabIndex = 5;
            button11.Tag = "3";
            button11.Text = "11";
            button11.UseVisualStyleBackColor = true;
            button11.Click += button4_Click;
            // 
            // button8
            // 
            button8.Location = new System.Drawing.Point(216, 183);
            button8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            button8.Name = "button8";
            button8.Size = new System.Drawing.Size(35, 27);
            button8.TabIndex = 4;
            button8.Tag = "2";
            button8.Text = "8";
            button8.UseVisualStyleBackColor = true;
            button8.Click += button4_Click;
            // 
            // button4
            // 
            button4.Location = new System.Drawing.Point(216, 150);
            button4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            button4.Name = "button4";
            button4.Size = new System.Drawing.Size(35, 27);
            button4.TabIndex = 3;
            button4.Tag = "1";
            button4.Text = "4";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            // 
            // txtSearch
            // 
            txtSearch.Location = new System.Drawing.Point(10, 415);
            txtSearch.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtSearch.Name = "txtSearch";
            txtSearch.Size = new System.Drawing.Size(70, 23);
            txtSearch.TabIndex = 10;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 396);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(45, 15);
            label4.TabIndex = 9;
            label4.Text = "Search:";
            // 
            // button1
            // 
            button1.BackgroundImage = Properties.Resources._75;
            button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            button1.Location = new System.Drawing.Point(216, 340);
            button1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(35, 27);
            button1.TabIndex = 8;
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // btnCancel2
            // 
            btnCancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel2.Location = new System.Drawing.Point(374, 415);
            btnCancel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel2.Name = "btnCancel2";
            btnCancel2.Size = new System.Drawing.Size(88, 27);
            btnCancel2.TabIndex = 16;
            btnCancel2.Text = "Cancel";
            btnCancel2.UseVisualStyleBackColor = true;
            btnCancel2.Click += btnCancel1_Click;
            // 
            // btnRemove
            // 
            btnRemove.BackgroundImage = Properties.Resources._147;
            btnRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnRemove.Location = new System.Drawing.Point(216, 307);
            btnRemove.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new System.Drawing.Size(35, 27);
            btnRemove.TabIndex = 7;
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += btnRemove_Click;
            // 
            // btnOpen
            // 
            btnOpen.Location = new System.Drawing.Point(264, 378);
            btnOpen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new System.Drawing.Size(88, 27);
            btnOpen.TabIndex = 13;
            btnOpen.Text = "Open";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += btnOpen_Click;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(264, 415);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 15;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnAdd
            // 
            btnAdd.BackgroundImage = Properties.Resources._148;
            btnAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnAdd.Location = new System.Drawing.Point(216, 269);
            btnAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(35, 27);
            btnAdd.TabIndex = 6;
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(lstTides);
            groupBox3.Location = new System.Drawing.Point(260, 132);
            groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox3.Size = new System.Drawing.Size(205, 240);
            groupBox3.TabIndex = 9;
            groupBox3.TabStop = false;
            groupBox3.Text = "Analysing Constituents";
            // 
            // lstTides
            // 
            lstTides.Dock = System.Windows.Forms.DockStyle.Fill;
            lstTides.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lstTides.FormattingEnabled = true;
            lstTides.ItemHeight = 14;
            lstTides.Location = new System.Drawing.Point(4, 19);
            lstTides.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            lstTides.Name = "lstTides";
            lstTides.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            lstTides.Size = new System.Drawing.Size(197, 218);
            lstTides.TabIndex = 0;
            lstTides.SelectedIndexChanged += lstTides_SelectedIndexChanged;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(lstContituents);
            groupBox4.Location = new System.Drawing.Point(10, 132);
            groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox4.Size = new System.Drawing.Size(196, 261);
            groupBox4.TabIndex = 2;
            groupBox4.TabStop = false;
            groupBox4.Text = "Available Constituents";
            // 
            // lstContituents
            // 
            lstContituents.Dock = System.Windows.Forms.DockStyle.Fill;
            lstContituents.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lstContituents.FormattingEnabled = true;
            lstContituents.ItemHeight = 14;
            lstContituents.Location = new System.Drawing.Point(4, 19);
            lstContituents.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            lstContituents.Name = "lstContituents";
            lstContituents.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            lstContituents.Size = new System.Drawing.Size(188, 239);
            lstContituents.TabIndex = 0;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(374, 378);
            btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(88, 27);
            btnSave.TabIndex = 14;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnSearchAdd
            // 
            btnSearchAdd.BackgroundImage = Properties.Resources._90;
            btnSearchAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnSearchAdd.Location = new System.Drawing.Point(121, 414);
            btnSearchAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSearchAdd.Name = "btnSearchAdd";
            btnSearchAdd.Size = new System.Drawing.Size(27, 27);
            btnSearchAdd.TabIndex = 12;
            btnSearchAdd.Tag = "1";
            btnSearchAdd.UseVisualStyleBackColor = true;
            btnSearchAdd.Click += btnSearch_Click;
            // 
            // btnSearch
            // 
            btnSearch.BackgroundImage = Properties.Resources._326;
            btnSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnSearch.Location = new System.Drawing.Point(88, 414);
            btnSearch.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(27, 27);
            btnSearch.TabIndex = 11;
            btnSearch.Tag = "0";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // frmCoTidalChart
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(488, 448);
            Controls.Add(button11);
            Controls.Add(button8);
            Controls.Add(groupBox2);
            Controls.Add(button4);
            Controls.Add(groupBox1);
            Controls.Add(btnSearchAdd);
            Controls.Add(groupBox4);
            Controls.Add(btnSearch);
            Controls.Add(groupBox3);
            Controls.Add(txtSearch);
            Controls.Add(btnAdd);
            Controls.Add(label4);
            Controls.Add(btnOK);
            Controls.Add(button1);
            Controls.Add(btnSave);
            Controls.Add(btnOpen);
            Controls.Add(btnCancel2);
            Controls.Add(btnRemove);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(7);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCoTidalChart";
            Text = "CoTidal Chart";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbSelectedCells;
        private System.Windows.Forms.RadioButton rdbAllCells;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.TextBox txtBegin;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button btnSearchAdd;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnCancel2;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListBox lstTides;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ListBox lstContituents;
        private System.Windows.Forms.Button btnSave;
    }
}
