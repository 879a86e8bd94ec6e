namespace EVRALIX.EE
{
	partial class frmGroundwater
	{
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
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnOverlay = new System.Windows.Forms.Button();
			this.btnConst = new System.Windows.Forms.Button();
			this.btnSeepage = new System.Windows.Forms.Button();
			this.btnPolygon = new System.Windows.Forms.Button();
			this.label11 = new System.Windows.Forms.Label();
			this.cbxOptions = new System.Windows.Forms.ComboBox();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.cbxFldSeepage = new System.Windows.Forms.ComboBox();
			this.btnFldSeepage = new System.Windows.Forms.Button();
			this.label28 = new System.Windows.Forms.Label();
			this.groupBox11.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(492, 283);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 35);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(370, 283);
			this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(112, 35);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnOverlay
			// 
			this.btnOverlay.Location = new System.Drawing.Point(316, 82);
			this.btnOverlay.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.btnOverlay.Name = "btnOverlay";
			this.btnOverlay.Size = new System.Drawing.Size(130, 35);
			this.btnOverlay.TabIndex = 14;
			this.btnOverlay.Text = "Apply Overlay";
			this.btnOverlay.UseVisualStyleBackColor = true;
			this.btnOverlay.Click += new System.EventHandler(this.btnOverlay_Click);
			// 
			// btnConst
			// 
			this.btnConst.Location = new System.Drawing.Point(459, 82);
			this.btnConst.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.btnConst.Name = "btnConst";
			this.btnConst.Size = new System.Drawing.Size(130, 35);
			this.btnConst.TabIndex = 11;
			this.btnConst.Text = "Const IC\'s";
			this.btnConst.UseVisualStyleBackColor = true;
			this.btnConst.Click += new System.EventHandler(this.btnConst_Click);
			// 
			// btnSeepage
			// 
			this.btnSeepage.Location = new System.Drawing.Point(32, 82);
			this.btnSeepage.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.btnSeepage.Name = "btnSeepage";
			this.btnSeepage.Size = new System.Drawing.Size(130, 35);
			this.btnSeepage.TabIndex = 12;
			this.btnSeepage.Text = "Edit Seepage";
			this.btnSeepage.UseVisualStyleBackColor = true;
			this.btnSeepage.Click += new System.EventHandler(this.btnSeepage_Click);
			// 
			// btnPolygon
			// 
			this.btnPolygon.Location = new System.Drawing.Point(174, 82);
			this.btnPolygon.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.btnPolygon.Name = "btnPolygon";
			this.btnPolygon.Size = new System.Drawing.Size(130, 35);
			this.btnPolygon.TabIndex = 13;
			this.btnPolygon.Text = "Apply Polygon";
			this.btnPolygon.UseVisualStyleBackColor = true;
			this.btnPolygon.Visible = false;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(18, 23);
			this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(144, 31);
			this.label11.TabIndex = 9;
			this.label11.Text = "Options:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxOptions
			// 
			this.cbxOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxOptions.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxOptions.FormattingEnabled = true;
			this.cbxOptions.Items.AddRange(new object[] {
            "Disable",
            "Soil Wetting/Drying",
            "Groundwater Interaction",
            "Zoned Constant Seepage"});
			this.cbxOptions.Location = new System.Drawing.Point(174, 22);
			this.cbxOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.cbxOptions.Name = "cbxOptions";
			this.cbxOptions.Size = new System.Drawing.Size(271, 27);
			this.cbxOptions.TabIndex = 10;
			this.cbxOptions.SelectedIndexChanged += new System.EventHandler(this.cbxOptions_SelectedIndexChanged);
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.cbxFldSeepage);
			this.groupBox11.Controls.Add(this.btnFldSeepage);
			this.groupBox11.Controls.Add(this.label28);
			this.groupBox11.Location = new System.Drawing.Point(20, 143);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size(584, 117);
			this.groupBox11.TabIndex = 15;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "Time and Space Varying Forcings";
			// 
			// cbxFldSeepage
			// 
			this.cbxFldSeepage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxFldSeepage.FormattingEnabled = true;
			this.cbxFldSeepage.Items.AddRange(new object[] {
            "Not Used",
            "From ASCII File",
            "From Binary File"});
			this.cbxFldSeepage.Location = new System.Drawing.Point(154, 43);
			this.cbxFldSeepage.Name = "cbxFldSeepage";
			this.cbxFldSeepage.Size = new System.Drawing.Size(271, 28);
			this.cbxFldSeepage.TabIndex = 30;
			this.cbxFldSeepage.SelectedIndexChanged += new System.EventHandler(this.cbxFldSeepage_SelectedIndexChanged);
			// 
			// btnFldSeepage
			// 
			this.btnFldSeepage.Enabled = false;
			this.btnFldSeepage.Location = new System.Drawing.Point(458, 40);
			this.btnFldSeepage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnFldSeepage.Name = "btnFldSeepage";
			this.btnFldSeepage.Size = new System.Drawing.Size(112, 35);
			this.btnFldSeepage.TabIndex = 10;
			this.btnFldSeepage.Tag = "3";
			this.btnFldSeepage.Text = "Edit";
			this.btnFldSeepage.UseVisualStyleBackColor = true;
			this.btnFldSeepage.Click += new System.EventHandler(this.btnFldSeepage_Click);
			// 
			// label28
			// 
			this.label28.Location = new System.Drawing.Point(8, 42);
			this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(140, 31);
			this.label28.TabIndex = 8;
			this.label28.Text = "Groundwater:";
			this.label28.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// frmGroundwater
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(622, 337);
			this.Controls.Add(this.groupBox11);
			this.Controls.Add(this.btnOverlay);
			this.Controls.Add(this.btnConst);
			this.Controls.Add(this.btnSeepage);
			this.Controls.Add(this.btnPolygon);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.cbxOptions);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGroundwater";
			this.Tag = "240222894";
			this.Text = "Groundwater";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmGroundwater_HelpButtonClicked);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmGroundwater_HelpRequested);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGroundwater_FormClosing);
			this.groupBox11.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
