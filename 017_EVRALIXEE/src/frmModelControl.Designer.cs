namespace EVRALIX.EE
{
    partial class frmModelControl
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
            components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("General");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("EFDC Model");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("CE-QUAL-W2 Model");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Output", new System.Windows.Forms.TreeNode[] {
            treeNode2,
            treeNode3});
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("EXPLORER", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode4});
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("1.0 Landuse");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("2.0 Inflows");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("3.0 Outflows");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("4.0 ET");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("5.0 Atm Deposition");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("6.0 Initial conditions");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("7.0 Sediment Transport");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("8.0 Output");
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("9.0 Water Quality Sims", new System.Windows.Forms.TreeNode[] {
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10,
            treeNode11,
            treeNode12,
            treeNode13});
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("1.0 Watershed Segments");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("2.0 Groundwater");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("3.0 Inflows");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("4.0 Outflows");
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("5.0 Meteorology");
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("6.0 Initial Conditions");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("7.0 W2 Controls");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("8.0 Calibration");
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("W2 Settings", new System.Windows.Forms.TreeNode[] {
            treeNode15,
            treeNode16,
            treeNode17,
            treeNode18,
            treeNode19,
            treeNode20,
            treeNode21,
            treeNode22});
            trvMenu = new System.Windows.Forms.TreeView();
            panel2 = new System.Windows.Forms.Panel();
            btnReport = new System.Windows.Forms.Button();
            btnRescan = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            wbReport = new Microsoft.Web.WebView2.WinForms.WebView2();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)wbReport).BeginInit();
            SuspendLayout();
            // 
            // trvMenu
            // 
            trvMenu.Dock = System.Windows.Forms.DockStyle.Left;
            trvMenu.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            trvMenu.FullRowSelect = true;
            trvMenu.HideSelection = false;
            trvMenu.Location = new System.Drawing.Point(0, 0);
            trvMenu.Name = "trvMenu";
            treeNode1.Name = "Node3";
            treeNode1.Text = "General";
            treeNode2.Name = "Node17";
            treeNode2.Text = "EFDC Model";
            treeNode3.Name = "Node18";
            treeNode3.Text = "CE-QUAL-W2 Model";
            treeNode4.Name = "Node16";
            treeNode4.Text = "Output";
            treeNode5.Name = "Node0";
            treeNode5.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            treeNode5.Text = "EXPLORER";
            treeNode6.Name = "Node6";
            treeNode6.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode6.Text = "1.0 Landuse";
            treeNode7.Name = "Node7";
            treeNode7.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode7.Text = "2.0 Inflows";
            treeNode8.Name = "Node8";
            treeNode8.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode8.Text = "3.0 Outflows";
            treeNode9.Name = "Node9";
            treeNode9.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode9.Text = "4.0 ET";
            treeNode10.Name = "Node10";
            treeNode10.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode10.Text = "5.0 Atm Deposition";
            treeNode11.Name = "Node11";
            treeNode11.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode11.Text = "6.0 Initial conditions";
            treeNode12.Name = "Node12";
            treeNode12.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode12.Text = "7.0 Sediment Transport";
            treeNode13.Name = "Node13";
            treeNode13.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode13.Text = "8.0 Output";
            treeNode14.Name = "Node4";
            treeNode14.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode14.Text = "9.0 Water Quality Sims";
            treeNode15.Name = "Node22";
            treeNode15.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode15.Text = "1.0 Watershed Segments";
            treeNode16.Name = "Node23";
            treeNode16.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode16.Text = "2.0 Groundwater";
            treeNode17.Name = "Node24";
            treeNode17.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode17.Text = "3.0 Inflows";
            treeNode18.Name = "Node25";
            treeNode18.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode18.Text = "4.0 Outflows";
            treeNode19.Name = "Node26";
            treeNode19.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode19.Text = "5.0 Meteorology";
            treeNode20.Name = "Node27";
            treeNode20.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode20.Text = "6.0 Initial Conditions";
            treeNode21.Name = "Node28";
            treeNode21.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode21.Text = "7.0 W2 Controls";
            treeNode22.Name = "Node29";
            treeNode22.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode22.Text = "8.0 Calibration";
            treeNode23.Name = "Node21";
            treeNode23.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            treeNode23.Text = "W2 Settings";
            trvMenu.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode5, treeNode14, treeNode23 });
            trvMenu.ShowPlusMinus = false;
            trvMenu.Size = new System.Drawing.Size(238, 887);
            trvMenu.TabIndex = 2;
            trvMenu.NodeMouseClick += trvMenu_NodeMouseClick;
            trvMenu.NodeMouseDoubleClick += TrvMenu_NodeMouseDoubleClick;
            trvMenu.NodeMouseHover += trvMenu_NodeMouseHover;
            trvMenu.DrawNode += trvMenu_DrawNode;
            trvMenu.AfterSelect += trvMenu_AfterSelect;
            trvMenu.Click += trvMenu_Click;
            trvMenu.KeyDown += trvMenu_KeyDown;
            trvMenu.MouseClick += trvMenu_MouseClick;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnReport);
            panel2.Controls.Add(btnRescan);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(0, 887);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(238, 46);
            panel2.TabIndex = 6;
            // 
            // btnReport
            // 
            btnReport.Location = new System.Drawing.Point(83, 6);
            btnReport.Name = "btnReport";
            btnReport.Size = new System.Drawing.Size(75, 32);
            btnReport.TabIndex = 8;
            btnReport.Text = "Report";
            btnReport.UseVisualStyleBackColor = true;
            btnReport.Click += btnReport_Click;
            // 
            // btnRescan
            // 
            btnRescan.Location = new System.Drawing.Point(4, 6);
            btnRescan.Name = "btnRescan";
            btnRescan.Size = new System.Drawing.Size(75, 32);
            btnRescan.TabIndex = 7;
            btnRescan.Text = "Rescan";
            btnRescan.UseVisualStyleBackColor = true;
            btnRescan.Click += btnRescan_Click;
            // 
            // panel1
            // 
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(panel2);
            panel1.Controls.Add(trvMenu);
            panel1.Dock = System.Windows.Forms.DockStyle.Left;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(280, 933);
            panel1.TabIndex = 3;
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pictureBox1.Location = new System.Drawing.Point(244, 438);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(36, 41);
            pictureBox1.TabIndex = 5;
            pictureBox1.TabStop = false;
            pictureBox1.Click += pictureBox1_Click;
            pictureBox1.Paint += pictureBox1_Paint;
            // 
            // splitContainer1
            // 
            splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(280, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.CausesValidation = false;
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.AutoScroll = true;
            splitContainer1.Panel2.AutoScrollMinSize = new System.Drawing.Size(10, 200);
            splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            splitContainer1.Panel2.Controls.Add(wbReport);
            splitContainer1.Size = new System.Drawing.Size(1142, 933);
            splitContainer1.SplitterDistance = 802;
            splitContainer1.TabIndex = 7;
            splitContainer1.TabStop = false;
            // 
            // wbReport
            // 
            wbReport.CreationProperties = null;
            wbReport.DefaultBackgroundColor = System.Drawing.Color.White;
            wbReport.Location = new System.Drawing.Point(10, 9);
            wbReport.Name = "wbReport";
            wbReport.Size = new System.Drawing.Size(898, 766);
            wbReport.TabIndex = 0;
            wbReport.ZoomFactor = 1D;
            wbReport.CoreWebView2InitializationCompleted += wbReport_CoreWebView2InitializationCompleted;
            wbReport.PreviewKeyDown += wbReport_PreviewKeyDown;
            // 
            // frmModelControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1422, 933);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            Name = "frmModelControl";
            Tag = "223019020";
            Text = "Model Control";
            Load += frm_Model_Load;
            DragDrop += frm_Model_DragDrop;
            DragEnter += frm_Model_DragEnter;
            KeyDown += frmModelControl_KeyDown;
            FormClosing += frmModelControl_FormClosing;
            HelpRequested += frmModelControl_HelpRequested;
            MouseDown += frm_Model_MouseDown;
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)wbReport).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView trvMenu;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Microsoft.Web.WebView2.WinForms.WebView2 wbReport;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnRescan;
        private System.Windows.Forms.Button btnReport;
    }
}
