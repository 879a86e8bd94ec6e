namespace EVRALIX.Common.Graphics.Controls
{
    partial class ucTitleSettings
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpTitles = new System.Windows.Forms.GroupBox();
            this.lblFillHeader = new System.Windows.Forms.Label();
            this.lblColorHeader = new System.Windows.Forms.Label();
            this.chkSubVisible = new System.Windows.Forms.CheckBox();
            this.chkMainVisible = new System.Windows.Forms.CheckBox();
            this.btnSubFont = new System.Windows.Forms.Button();
            this.btnMainFont = new System.Windows.Forms.Button();
            this.subFillBox = new ColorBox();
            this.mainFillBox = new ColorBox();
            this.subColorBox = new ColorBox();
            this.mainColorBox = new ColorBox();
            this.txtSubTitle = new System.Windows.Forms.TextBox();
            this.txtMainTitle = new System.Windows.Forms.TextBox();
            this.lblSubTitle = new System.Windows.Forms.Label();
            this.lblMainTitle = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpTitles.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTitles
            // 
            this.grpTitles.Controls.Add(this.lblFillHeader);
            this.grpTitles.Controls.Add(this.lblColorHeader);
            this.grpTitles.Controls.Add(this.chkSubVisible);
            this.grpTitles.Controls.Add(this.chkMainVisible);
            this.grpTitles.Controls.Add(this.btnSubFont);
            this.grpTitles.Controls.Add(this.btnMainFont);
            this.grpTitles.Controls.Add(this.subFillBox);
            this.grpTitles.Controls.Add(this.mainFillBox);
            this.grpTitles.Controls.Add(this.subColorBox);
            this.grpTitles.Controls.Add(this.mainColorBox);
            this.grpTitles.Controls.Add(this.txtSubTitle);
            this.grpTitles.Controls.Add(this.txtMainTitle);
            this.grpTitles.Controls.Add(this.lblSubTitle);
            this.grpTitles.Controls.Add(this.lblMainTitle);
            this.grpTitles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTitles.Location = new System.Drawing.Point(0, 0);
            this.grpTitles.Name = "grpTitles";
            this.grpTitles.Size = new System.Drawing.Size(565, 92);
            this.grpTitles.TabIndex = 0;
            this.grpTitles.TabStop = false;
            this.grpTitles.Text = "Titles";
            // 
            // lblFillHeader
            // 
            this.lblFillHeader.Location = new System.Drawing.Point(394, 15);
            this.lblFillHeader.Name = "lblFillHeader";
            this.lblFillHeader.Size = new System.Drawing.Size(44, 15);
            this.lblFillHeader.TabIndex = 0;
            this.lblFillHeader.Text = "Fill";
            this.lblFillHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblColorHeader
            // 
            this.lblColorHeader.Location = new System.Drawing.Point(346, 15);
            this.lblColorHeader.Name = "lblColorHeader";
            this.lblColorHeader.Size = new System.Drawing.Size(44, 15);
            this.lblColorHeader.TabIndex = 0;
            this.lblColorHeader.Text = "Color";
            this.lblColorHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblMainTitle
            // 
            this.lblMainTitle.Location = new System.Drawing.Point(6, 33);
            this.lblMainTitle.Name = "lblMainTitle";
            this.lblMainTitle.Size = new System.Drawing.Size(70, 23);
            this.lblMainTitle.TabIndex = 0;
            this.lblMainTitle.Text = "Main Title:";
            this.lblMainTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMainTitle
            // 
            this.txtMainTitle.Location = new System.Drawing.Point(80, 33);
            this.txtMainTitle.Name = "txtMainTitle";
            this.txtMainTitle.Size = new System.Drawing.Size(260, 20);
            this.txtMainTitle.TabIndex = 1;
            // 
            // mainColorBox
            // 
            this.mainColorBox.AnchorSize = new System.Drawing.Size(44, 21);
            this.mainColorBox.BackColor = System.Drawing.Color.White;
            this.mainColorBox.Color = System.Drawing.Color.Black;
            this.mainColorBox.DockSide = DropDownControl.DockSideStyle.Left;
            this.mainColorBox.Location = new System.Drawing.Point(346, 33);
            this.mainColorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
            this.mainColorBox.Name = "mainColorBox";
            this.mainColorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.mainColorBox.Size = new System.Drawing.Size(44, 21);
            this.mainColorBox.TabIndex = 2;
            this.toolTip1.SetToolTip(this.mainColorBox, "Text color");
            this.mainColorBox.ColorChanged += new System.EventHandler(this.colorBox_ColorChanged);
            // 
            // mainFillBox
            // 
            this.mainFillBox.AnchorSize = new System.Drawing.Size(44, 21);
            this.mainFillBox.BackColor = System.Drawing.Color.White;
            this.mainFillBox.Color = System.Drawing.Color.Transparent;
            this.mainFillBox.DockSide = DropDownControl.DockSideStyle.Left;
            this.mainFillBox.Location = new System.Drawing.Point(394, 33);
            this.mainFillBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
            this.mainFillBox.Name = "mainFillBox";
            this.mainFillBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.mainFillBox.Size = new System.Drawing.Size(44, 21);
            this.mainFillBox.TabIndex = 3;
            this.toolTip1.SetToolTip(this.mainFillBox, "Background color behind the title (No Color = none)");
            this.mainFillBox.ColorChanged += new System.EventHandler(this.colorBox_ColorChanged);
            // 
            // btnMainFont
            // 
            this.btnMainFont.Location = new System.Drawing.Point(442, 32);
            this.btnMainFont.Name = "btnMainFont";
            this.btnMainFont.Size = new System.Drawing.Size(48, 25);
            this.btnMainFont.TabIndex = 4;
            this.btnMainFont.Text = "Font";
            this.btnMainFont.UseVisualStyleBackColor = true;
            this.btnMainFont.Click += new System.EventHandler(this.btnMainFont_Click);
            // 
            // chkMainVisible
            // 
            this.chkMainVisible.AutoSize = true;
            this.chkMainVisible.Location = new System.Drawing.Point(496, 36);
            this.chkMainVisible.Name = "chkMainVisible";
            this.chkMainVisible.Size = new System.Drawing.Size(56, 17);
            this.chkMainVisible.TabIndex = 5;
            this.chkMainVisible.Text = "Visible";
            this.chkMainVisible.UseVisualStyleBackColor = true;
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.Location = new System.Drawing.Point(6, 61);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new System.Drawing.Size(70, 23);
            this.lblSubTitle.TabIndex = 6;
            this.lblSubTitle.Text = "Sub Title:";
            this.lblSubTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSubTitle
            // 
            this.txtSubTitle.Location = new System.Drawing.Point(80, 61);
            this.txtSubTitle.Name = "txtSubTitle";
            this.txtSubTitle.Size = new System.Drawing.Size(260, 20);
            this.txtSubTitle.TabIndex = 7;
            // 
            // subColorBox
            // 
            this.subColorBox.AnchorSize = new System.Drawing.Size(44, 21);
            this.subColorBox.BackColor = System.Drawing.Color.White;
            this.subColorBox.Color = System.Drawing.Color.Black;
            this.subColorBox.DockSide = DropDownControl.DockSideStyle.Left;
            this.subColorBox.Location = new System.Drawing.Point(346, 61);
            this.subColorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
            this.subColorBox.Name = "subColorBox";
            this.subColorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.subColorBox.Size = new System.Drawing.Size(44, 21);
            this.subColorBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.subColorBox, "Text color");
            this.subColorBox.ColorChanged += new System.EventHandler(this.colorBox_ColorChanged);
            // 
            // subFillBox
            // 
            this.subFillBox.AnchorSize = new System.Drawing.Size(44, 21);
            this.subFillBox.BackColor = System.Drawing.Color.White;
            this.subFillBox.Color = System.Drawing.Color.Transparent;
            this.subFillBox.DockSide = DropDownControl.DockSideStyle.Left;
            this.subFillBox.Location = new System.Drawing.Point(394, 61);
            this.subFillBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
            this.subFillBox.Name = "subFillBox";
            this.subFillBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.subFillBox.Size = new System.Drawing.Size(44, 21);
            this.subFillBox.TabIndex = 9;
            this.toolTip1.SetToolTip(this.subFillBox, "Background color behind the title (No Color = none)");
            this.subFillBox.ColorChanged += new System.EventHandler(this.colorBox_ColorChanged);
            // 
            // btnSubFont
            // 
            this.btnSubFont.Location = new System.Drawing.Point(442, 60);
            this.btnSubFont.Name = "btnSubFont";
            this.btnSubFont.Size = new System.Drawing.Size(48, 25);
            this.btnSubFont.TabIndex = 10;
            this.btnSubFont.Text = "Font";
            this.btnSubFont.UseVisualStyleBackColor = true;
            this.btnSubFont.Click += new System.EventHandler(this.btnSubFont_Click);
            // 
            // chkSubVisible
            // 
            this.chkSubVisible.AutoSize = true;
            this.chkSubVisible.Location = new System.Drawing.Point(496, 64);
            this.chkSubVisible.Name = "chkSubVisible";
            this.chkSubVisible.Size = new System.Drawing.Size(56, 17);
            this.chkSubVisible.TabIndex = 11;
            this.chkSubVisible.Text = "Visible";
            this.chkSubVisible.UseVisualStyleBackColor = true;
            // 
            // ucTitleSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.grpTitles);
            this.Name = "ucTitleSettings";
            this.Size = new System.Drawing.Size(565, 92);
            this.grpTitles.ResumeLayout(false);
            this.grpTitles.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpTitles;
        private System.Windows.Forms.Label lblFillHeader;
        private System.Windows.Forms.Label lblColorHeader;
        private System.Windows.Forms.CheckBox chkSubVisible;
        private System.Windows.Forms.CheckBox chkMainVisible;
        private System.Windows.Forms.Button btnSubFont;
        private System.Windows.Forms.Button btnMainFont;
        private ColorBox subFillBox;
        private ColorBox mainFillBox;
        private ColorBox subColorBox;
        private ColorBox mainColorBox;
        private System.Windows.Forms.TextBox txtSubTitle;
        private System.Windows.Forms.TextBox txtMainTitle;
        private System.Windows.Forms.Label lblSubTitle;
        private System.Windows.Forms.Label lblMainTitle;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
