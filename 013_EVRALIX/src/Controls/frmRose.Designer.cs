namespace EVRALIX.Controls
{
    partial class frmRose
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRose));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuBitmap = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMetafile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnLoad = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSaveBmp = new System.Windows.Forms.ToolStripButton();
            this.btnSaveEmf = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.pnlRosePlot = new System.Windows.Forms.Panel();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSettings,
            this.toolStripSeparator1,
            this.mnuBitmap,
            this.mnuMetafile});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(155, 76);
            // 
            // mnuSettings
            // 
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Size = new System.Drawing.Size(154, 22);
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(151, 6);
            // 
            // mnuBitmap
            // 
            this.mnuBitmap.Name = "mnuBitmap";
            this.mnuBitmap.Size = new System.Drawing.Size(154, 22);
            this.mnuBitmap.Text = "Export Bitmap";
            this.mnuBitmap.Click += new System.EventHandler(this.mnuBitmap_Click);
            // 
            // mnuMetafile
            // 
            this.mnuMetafile.Name = "mnuMetafile";
            this.mnuMetafile.Size = new System.Drawing.Size(154, 22);
            this.mnuMetafile.Text = "Export Metafile";
            this.mnuMetafile.Click += new System.EventHandler(this.mnuMetafile_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnLoad,
            this.btnSave,
            this.btnSettings,
            this.toolStripSeparator2,
            this.btnSaveBmp,
            this.btnSaveEmf});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(457, 27);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnLoad
            // 
            this.btnLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLoad.Image = ((System.Drawing.Image)(resources.GetObject("btnLoad.Image")));
            this.btnLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(24, 24);
            this.btnLoad.Text = "Load Settings";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnSave
            // 
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(24, 24);
            this.btnSave.Text = "Save Settings";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnSettings.Image")));
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(24, 24);
            this.btnSettings.Text = "Rose Plot Settings";
            this.btnSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnSaveBmp
            // 
            this.btnSaveBmp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveBmp.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveBmp.Image")));
            this.btnSaveBmp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveBmp.Name = "btnSaveBmp";
            this.btnSaveBmp.Size = new System.Drawing.Size(24, 24);
            this.btnSaveBmp.Text = "Export Bitmap Image";
            this.btnSaveBmp.Click += new System.EventHandler(this.mnuBitmap_Click);
            // 
            // btnSaveEmf
            // 
            this.btnSaveEmf.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveEmf.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveEmf.Image")));
            this.btnSaveEmf.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveEmf.Name = "btnSaveEmf";
            this.btnSaveEmf.Size = new System.Drawing.Size(24, 24);
            this.btnSaveEmf.Text = "Export Window Metafile Image";
            this.btnSaveEmf.Click += new System.EventHandler(this.mnuMetafile_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Location = new System.Drawing.Point(0, 496);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(457, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // pnlRosePlot
            // 
            this.pnlRosePlot.ContextMenuStrip = this.contextMenuStrip1;
            this.pnlRosePlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRosePlot.Location = new System.Drawing.Point(0, 27);
            this.pnlRosePlot.Margin = new System.Windows.Forms.Padding(2);
            this.pnlRosePlot.Name = "pnlRosePlot";
            this.pnlRosePlot.Size = new System.Drawing.Size(457, 469);
            this.pnlRosePlot.TabIndex = 3;
            this.pnlRosePlot.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlRosePlot_Paint);
            this.pnlRosePlot.Resize += new System.EventHandler(this.pnlRosePlot_Resize);
            // 
            // frmRose
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(457, 518);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.pnlRosePlot);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmRose";
            this.Tag = "240288091";
            this.Text = "Rose Plot Utility";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmRose_HelpButtonClicked);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmRose_FormClosed);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmRose_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmRose_KeyDown);
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
