namespace EVRALIX.Controls
{
    partial class frmReport
    {
        
        #region "Code Changes"

        private System.ComponentModel.IContainer components;  // make sure it's declared
        #endregion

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
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            btnSaveAs = new System.Windows.Forms.ToolStripButton();
            btnPrint = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            btnCopy = new System.Windows.Forms.ToolStripButton();
            btnEdit = new System.Windows.Forms.ToolStripButton();
            wbReport = new Microsoft.Web.WebView2.WinForms.WebView2();
            toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)wbReport).BeginInit();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnSaveAs, btnPrint, toolStripSeparator1, btnCopy, btnEdit });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            toolStrip1.Size = new System.Drawing.Size(1074, 27);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnSaveAs
            // 
            btnSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSaveAs.Name = "btnSaveAs";
            btnSaveAs.Size = new System.Drawing.Size(24, 24);
            btnSaveAs.Text = "Save as a file";
            btnSaveAs.Visible = false;
            btnSaveAs.Click += btnSaveAs_Click;
            // 
            // btnPrint
            // 
            btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new System.Drawing.Size(24, 24);
            btnPrint.Text = "Print";
            btnPrint.Click += btnPrint_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnCopy
            // 
            btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new System.Drawing.Size(24, 24);
            btnCopy.Text = "Copy content to clipboard";
            btnCopy.Click += btnCopy_Click;
            // 
            // btnEdit
            // 
            btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new System.Drawing.Size(24, 24);
            btnEdit.Text = "Edit Report";
            btnEdit.Visible = false;
            btnEdit.Click += btnEdit_Click;
            // 
            // wbReport
            // 
            wbReport.AllowExternalDrop = true;
            wbReport.CreationProperties = null;
            wbReport.DefaultBackgroundColor = System.Drawing.Color.White;
            wbReport.Dock = System.Windows.Forms.DockStyle.Fill;
            wbReport.Location = new System.Drawing.Point(0, 27);
            wbReport.Margin = new System.Windows.Forms.Padding(2);
            wbReport.MinimumSize = new System.Drawing.Size(18, 19);
            wbReport.Name = "wbReport";
            wbReport.Size = new System.Drawing.Size(1074, 454);
            wbReport.TabIndex = 1;
            wbReport.ZoomFactor = 1D;
            wbReport.CoreWebView2InitializationCompleted += wbReport_CoreWebView2InitializationCompleted;
            wbReport.PreviewKeyDown += wbReport_PreviewKeyDown;
            // 
            // frmReport
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1074, 481);
            Controls.Add(wbReport);
            Controls.Add(toolStrip1);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "frmReport";
            Text = "Report";
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)wbReport).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region "ToolStrip"
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnSaveAs;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnEdit;

        private Microsoft.Web.WebView2.WinForms.WebView2 wbReport;
        #endregion
    }
}
