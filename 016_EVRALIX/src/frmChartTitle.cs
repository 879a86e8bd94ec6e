/*
 * Edits a ChartTitle object in place. Each constructor copies the title's text, font, colors,
 * visibility and frame flag into the controls, and the OK handler writes the control values back
 * onto that same instance. The chosen font is kept at full size in a field, while the text box
 * only previews it at size 8. The Apply All state is loaded from and saved to a setting whose key
 * starts with the static ModelHash, and callers read ApplyAll after the dialog closes.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace EVRALIX
{
    public class frmChartTitle : frmBase
    {
        /// <summary>
        /// The instance being edited; the dialog changes this object rather than returning a copy.
        /// </summary>
        private ChartTitle m_title;
        /// <summary>
        /// Full-size font applied to the title on OK, seeded from the title and replaced by the
        /// Font dialog.
        /// </summary>
        private Font m_tfont;
        ChartTitle original;
        /// <summary>
        /// Static, so one key prefix is shared by every instance of this dialog.
        /// </summary>
        public static string ModelHash = "";
        public bool ApplyAll = true;

        private IContainer components;
        private Label label1;
        private TextBox txtTitle;
        private CheckBox chkVisible;
        private Button btnFont;
        private Button btnCancel;
        private Button btnOK;
        private ColorBox bgColorBox;
        private ColorBox forecolorBox;
        private CheckBox chkFixedFrame;
        private GroupBox grpFont;
        private GroupBox grpTitleFrame;
        private CheckBox chkApplyAll;
        private ToolTip toolTip1;

        public frmChartTitle(ChartTitle title, string caption = "")
        {
            InitializeComponent();
            
            m_title = title;
            // This overload dereferences title.Font, so title and its Font must be non-null.
            m_tfont = new Font(m_title.Font, m_title.Font.Style);
            GetTitle(caption);
        }

        private void GetTitle(string caption)
        {
            if (!string.IsNullOrWhiteSpace(caption))
            {
                this.Text = caption;
            }

            if (m_title != null)
            {
                chkFixedFrame.Checked = m_title.ShowFrame;

                txtTitle.Text = m_title.Text;
                // The preview keeps the face and style but uses a fixed size of 8.
                if (m_title.Font != null)
                    txtTitle.Font = new Font(m_title.Font.Name, 8, m_title.Font.Style);
                txtTitle.ForeColor = m_title.Color;

                // This writes Transparent onto the title itself during loading, so it persists
                // even if the user cancels.
                if (!m_title.IsFillBgColor)
                {
                    m_title.BgColor = Color.Transparent;
                }

                if (m_title.BgColor != Color.Transparent)
                {
                    // Alpha is forced to 255 for the preview, e.g. ARGB(128,255,0,0) shows as
                    // ARGB(255,255,0,0).
                    txtTitle.BackColor = Color.FromArgb(255, m_title.BgColor);
                }

                // Setting Checked fires chkVisible_CheckedChanged, so a visible title shows the
                // frame box checked whatever ShowFrame was.
                chkVisible.Checked = m_title.Visible;

                bgColorBox.Color = m_title.BgColor;
                forecolorBox.Color = m_title.Color;
            }

            // A missing or unparsable setting leaves bl false, which overrides the designer
            // default of checked.
            bool.TryParse(CommonLib.GetSetting(ModelHash + "ChartTitleSaveAllSetting", "false"), out bool bl);
            chkApplyAll.Checked = bl;
        }

        public frmChartTitle(object title, string caption)
        {
            InitializeComponent();

            // A null title passes the cast and leaves m_tfont null.
            m_title = (ChartTitle)title;    
            if (m_title != null && m_title.Font != null)
                m_tfont = new Font(m_title.Font, m_title.Font.Style);
            GetTitle(caption);
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog fontDlg = new FontDialog();
            fontDlg.Font = m_tfont;
            if (fontDlg.ShowDialog(this) == DialogResult.OK)
            {


                txtTitle.Font = new Font(fontDlg.Font.Name, 8, fontDlg.Font.Style);

                m_tfont = fontDlg.Font;
            }
        }


        private void btnColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            colorDlg.Color = this.txtTitle.ForeColor;
            if (colorDlg.ShowDialog(this) == DialogResult.OK)
            {
                this.txtTitle.ForeColor = colorDlg.Color;
            }
        }

        private void btnBgColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            colorDlg.Color = this.txtTitle.BackColor;
            if (colorDlg.ShowDialog(this) == DialogResult.OK)
            {
                this.txtTitle.BackColor = Color.FromArgb(255, colorDlg.Color);
            }
        }

        /// <summary>
        /// Call this after construction, because GetTitle overwrites Checked from the saved
        /// setting.
        /// </summary>
        public void ShowApplyAll(bool show, bool appply)
        {
            this.chkApplyAll.Visible = show;
            chkApplyAll.Checked = appply;
        }

        /// <summary>
        /// The button's DialogResult closes the form after this handler has written the values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_title != null)
            {
                m_title.Text = txtTitle.Text;
                m_title.Font = m_tfont;
                m_title.Color = forecolorBox.Color;
                m_title.BgColor = bgColorBox.Color;
                m_title.Visible = chkVisible.Checked;
                // Transparent means no fill; any other background color turns fill on.
                m_title.IsFillBgColor = m_title.BgColor != Color.Transparent;
                m_title.ShowFrame = chkFixedFrame.Checked;

                // A hidden box yields false, and that false is saved, replacing the stored
                // setting.
                ApplyAll = chkApplyAll.Visible && chkApplyAll.Checked;
                CommonLib.SaveSetting(ModelHash + "ChartTitleSaveAllSetting", ApplyAll.ToString());
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            

        }

        private void frm_ChartTitle_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// When Visible is checked, the frame box is checked and disabled; unchecking only
        /// re-enables it and keeps its current state.
        /// </summary>
        private void chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (chkVisible.Checked)
            {
                chkFixedFrame.Enabled = false;
                chkFixedFrame.Checked = true;
            }
            else
            {
                chkFixedFrame.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// chkApplyAll's CheckedChanged is also wired to chkVisible_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChartTitle));
            label1 = new Label();
            txtTitle = new TextBox();
            chkVisible = new CheckBox();
            btnFont = new Button();
            btnCancel = new Button();
            btnOK = new Button();
            chkFixedFrame = new CheckBox();
            grpFont = new GroupBox();
            forecolorBox = new ColorBox();
            grpTitleFrame = new GroupBox();
            bgColorBox = new ColorBox();
            chkApplyAll = new CheckBox();
            toolTip1 = new ToolTip(components);
            grpFont.SuspendLayout();
            grpTitleFrame.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new Point(12, 12);
            label1.Name = "label1";
            label1.Size = new Size(140, 20);
            label1.TabIndex = 0;
            label1.Text = "Title Text:";
            // 
            // txtTitle
            // 
            txtTitle.Location = new Point(15, 35);
            txtTitle.Name = "txtTitle";
            txtTitle.Size = new Size(407, 20);
            txtTitle.TabIndex = 1;
            // 
            // chkVisible
            // 
            chkVisible.Location = new Point(15, 80);
            chkVisible.Name = "chkVisible";
            chkVisible.Size = new Size(80, 20);
            chkVisible.TabIndex = 2;
            chkVisible.Text = "Visible";
            chkVisible.UseVisualStyleBackColor = true;
            chkVisible.CheckedChanged += new EventHandler(chkVisible_CheckedChanged);
            // 
            // btnFont
            // 
            btnFont.Location = new Point(6, 20);
            btnFont.Name = "btnFont";
            btnFont.Size = new Size(74, 23);
            btnFont.TabIndex = 3;
            btnFont.Text = "&Font";
            btnFont.UseVisualStyleBackColor = true;
            btnFont.Click += new EventHandler(btnFont_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(347, 125);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 30;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(266, 125);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 29;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // chkFixedFrame
            // 
            chkFixedFrame.Location = new Point(6, 20);
            chkFixedFrame.Name = "chkFixedFrame";
            chkFixedFrame.Size = new Size(110, 21);
            chkFixedFrame.TabIndex = 2;
            chkFixedFrame.Text = "Visible";
            chkFixedFrame.UseVisualStyleBackColor = true;
            // 
            // grpFont
            // 
            grpFont.Controls.Add(forecolorBox);
            grpFont.Controls.Add(btnFont);
            grpFont.Location = new Point(266, 60);
            grpFont.Name = "grpFont";
            grpFont.Size = new Size(156, 53);
            grpFont.TabIndex = 49;
            grpFont.TabStop = false;
            grpFont.Text = "Font";
            // 
            // forecolorBox
            // 
            forecolorBox.AnchorSize = new Size(44, 21);
            forecolorBox.BackColor = Color.White;
            forecolorBox.Color = Color.Transparent;
            forecolorBox.DockSide = DropDownControl.DockSideStyle.Left;
            forecolorBox.Location = new Point(107, 20);
            forecolorBox.Margin = new Padding(2, 2, 2, 4);
            forecolorBox.Name = "forecolorBox";
            forecolorBox.Padding = new Padding(0, 0, 2, 3);
            forecolorBox.Size = new Size(44, 21);
            forecolorBox.TabIndex = 48;
            // 
            // grpTitleFrame
            // 
            grpTitleFrame.Controls.Add(chkFixedFrame);
            grpTitleFrame.Controls.Add(bgColorBox);
            grpTitleFrame.Location = new Point(91, 60);
            grpTitleFrame.Name = "grpTitleFrame";
            grpTitleFrame.Size = new Size(170, 53);
            grpTitleFrame.TabIndex = 50;
            grpTitleFrame.TabStop = false;
            grpTitleFrame.Text = "Title Frame";
            // 
            // bgColorBox
            // 
            bgColorBox.AnchorSize = new Size(44, 21);
            bgColorBox.BackColor = Color.White;
            bgColorBox.Color = Color.Transparent;
            bgColorBox.DockSide = DropDownControl.DockSideStyle.Left;
            bgColorBox.Location = new Point(121, 20);
            bgColorBox.Margin = new Padding(2, 2, 2, 4);
            bgColorBox.Name = "bgColorBox";
            bgColorBox.Padding = new Padding(0, 0, 2, 3);
            bgColorBox.Size = new Size(44, 21);
            bgColorBox.TabIndex = 48;
            // 
            // chkApplyAll
            // 
            chkApplyAll.Checked = true;
            chkApplyAll.CheckState = CheckState.Checked;
            chkApplyAll.Location = new Point(15, 119);
            chkApplyAll.Name = "chkApplyAll";
            chkApplyAll.Size = new Size(137, 20);
            chkApplyAll.TabIndex = 2;
            chkApplyAll.Text = "Apply All";
            toolTip1.SetToolTip(chkApplyAll, "Apply all settings for all stations");
            chkApplyAll.UseVisualStyleBackColor = true;
            chkApplyAll.Visible = false;
            chkApplyAll.CheckedChanged += new EventHandler(chkVisible_CheckedChanged);
            // 
            // frmChartTitle
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(434, 165);
            Controls.Add(grpTitleFrame);
            Controls.Add(grpFont);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(chkApplyAll);
            Controls.Add(chkVisible);
            Controls.Add(txtTitle);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChartTitle";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Chart Title";
            Load += new EventHandler(frm_ChartTitle_Load);
            grpFont.ResumeLayout(false);
            grpTitleFrame.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
