namespace EVRALIX.EE
{
    partial class frmSplashScreen
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picEVRALIXUrl;
        private Microsoft.Web.WebView2.WinForms.WebView2 wbSplashScreen;
        private System.Windows.Forms.PictureBox picSplashScreenDefault;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplashScreen));
            this.wbSplashScreen = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.picSplashScreenDefault = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.wbSplashScreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSplashScreenDefault)).BeginInit();
            this.SuspendLayout();
            // 
            // wbSplashScreen
            // 
            this.wbSplashScreen.AllowExternalDrop = true;
            this.wbSplashScreen.CreationProperties = null;
            this.wbSplashScreen.DefaultBackgroundColor = System.Drawing.Color.White;
            this.wbSplashScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbSplashScreen.Location = new System.Drawing.Point(0, 0);
            this.wbSplashScreen.Name = "wbSplashScreen";
            this.wbSplashScreen.Size = new System.Drawing.Size(701, 477);
            this.wbSplashScreen.TabIndex = 28;
            this.wbSplashScreen.ZoomFactor = 1D;
            this.wbSplashScreen.CoreWebView2InitializationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.wbSplashScreen_CoreWebView2InitializationCompleted);
            this.wbSplashScreen.NavigationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(this.wbSplashScreen_NavigationCompleted);
            this.wbSplashScreen.Click += new System.EventHandler(this.wbSplashScreen_Click);
            // 
            // picSplashScreenDefault
            // 
            this.picSplashScreenDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSplashScreenDefault.Image = ((System.Drawing.Image)(resources.GetObject("picSplashScreenDefault.Image")));
            this.picSplashScreenDefault.Location = new System.Drawing.Point(0, 0);
            this.picSplashScreenDefault.Margin = new System.Windows.Forms.Padding(0);
            this.picSplashScreenDefault.Name = "picSplashScreenDefault";
            this.picSplashScreenDefault.Size = new System.Drawing.Size(701, 477);
            this.picSplashScreenDefault.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSplashScreenDefault.TabIndex = 30;
            this.picSplashScreenDefault.TabStop = false;
            this.picSplashScreenDefault.Click += new System.EventHandler(this.picSplashScreenDefault_Click);
            // 
            // frmSplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(701, 477);
            this.Controls.Add(this.wbSplashScreen);
            this.Controls.Add(this.picSplashScreenDefault);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "frmSplashScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EEMS10.0";
            this.Load += new System.EventHandler(this.frm_SplashScreen_Load);
            this.Shown += new System.EventHandler(this.frmSplashScreen_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.wbSplashScreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSplashScreenDefault)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
