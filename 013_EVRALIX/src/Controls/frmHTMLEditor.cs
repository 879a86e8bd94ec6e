/*
 * Dialog that shows HTML in an embedded TinyMCE editor and hands back the edited text: SetControls
 * loads the content and sets the title, OK copies the editor's current HTML into HTMLContent, and
 * Cancel leaves the loaded text unchanged. A timer firing every millisecond reapplies the stored
 * HTML to the editor and stops once the editor reports non-null content.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.Controls
{
    public class frmHTMLEditor : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private TinyMCE tinyMceEditorRunLog;
        private Timer timerRunLog;
        private Panel panel1;
        private Button btnOK;
        private Button btnCancel;

        private bool m_RunLog = true;
        public bool IsRunLog
        {
            get { return m_RunLog; }
            set { m_RunLog = value; }
        }

        private string m_HtmlContent = string.Empty;
        public string HTMLContent
        {
            get
            {
                return m_HtmlContent;
            }
        }


        public frmHTMLEditor()
        {
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            // Runs after InitializeComponent because the editor control must exist first.
            tinyMceEditorRunLog.CreateEditor();
        }

        public frmHTMLEditor(string htmlContent, bool isRunLog)
            : this()
        {
            this.SetControls(htmlContent, isRunLog);
        }

        public void SetControls(string htmlContent, bool isRunLog)
        {
            m_HtmlContent = htmlContent;
            m_RunLog = isRunLog;

            // The title reflects the mode: run log when true, report editing otherwise.
            this.Text = isRunLog == true ? "Run Log" : "Edit Report";

            tinyMceEditorRunLog.HtmlContent = m_HtmlContent;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only OK reads the editor back; the button's DialogResult then closes the dialog with
            // OK.
            m_HtmlContent = tinyMceEditorRunLog.HtmlContent;
        }

        private void timerRunLog_Tick(object sender, EventArgs e)
        {
            // Reapplied on every tick, so content set through SetControls reaches the editor even
            // before the timer stops.
            tinyMceEditorRunLog.HtmlContent = m_HtmlContent;
            if (tinyMceEditorRunLog.HtmlContent != null)
            {
                timerRunLog.Stop();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void frmHTMLEditor_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmHTMLEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender;

            EVRALIX.Common.CommonLib.ShowHelp(this);

            // Marking the request handled keeps it from propagating to parent controls.
            hlpevent.Handled = true;
        }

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
            this.components = new System.ComponentModel.Container();
            this.timerRunLog = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tinyMceEditorRunLog = new TinyMCE();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerRunLog
            // 
            this.timerRunLog.Enabled = true;
            this.timerRunLog.Interval = 1;
            this.timerRunLog.Tick += new System.EventHandler(this.timerRunLog_Tick);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 491);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(749, 36);
            this.panel1.TabIndex = 13;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(539, 6);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 26);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(657, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 26);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tinyMceEditorRunLog
            // 
            this.tinyMceEditorRunLog.AutoSize = true;
            this.tinyMceEditorRunLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tinyMceEditorRunLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tinyMceEditorRunLog.HtmlContent = "";
            this.tinyMceEditorRunLog.Location = new System.Drawing.Point(0, 0);
            this.tinyMceEditorRunLog.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tinyMceEditorRunLog.MinimumSize = new System.Drawing.Size(24, 144);
            this.tinyMceEditorRunLog.Name = "tinyMceEditorRunLog";
            this.tinyMceEditorRunLog.Padding = new System.Windows.Forms.Padding(0, 0, 0, 30);
            this.tinyMceEditorRunLog.Size = new System.Drawing.Size(749, 527);
            this.tinyMceEditorRunLog.TabIndex = 10;
            // 
            // frmHTMLEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(749, 527);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tinyMceEditorRunLog);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmHTMLEditor";
            this.ShowIcon = false;
            this.Tag = "241631411";
            this.Text = "Run Log";
            this.HelpButtonClicked += new CancelEventHandler(this.frmHTMLEditor_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.frmHTMLEditor_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
