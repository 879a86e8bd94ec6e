/*
 * Builds a modal dialog for editing how a 3D view is drawn. The constructor copies the viewer's
 * exaggerations, the shared view settings (titles, axes, background) and the legend's time flag
 * into the controls. The user edits them, and the OK handler parses and writes the values back.
 * Title fonts picked meanwhile are held in two fields until OK, but legend font choices go
 * straight to the legend object.
 */
using EVRALIX.Common.OpenGL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog shell that owns no scene data itself: every value it shows lives in the viewer,
    /// legend and view-settings objects passed to the constructor.
    /// </summary>
    public class frmView3DSettings : frmBase
    {
        /// <summary>
        /// Supplies the east, north and vertical exaggerations and is checked before a title font
        /// picker opens.
        /// </summary>
        protected View3D m_viewer;
        /// <summary>
        /// Legend whose time visibility and fonts this dialog edits.
        /// </summary>
        protected EE_Legend m_legend;
        // The view's titles, background and axes, which the 3D scene draws.
        protected EVRALIX.Common.ViewSettings m_viewSettings;

        /// <summary>
        /// Title font picked in this dialog but not yet written to the view settings; it starts as
        /// the view's current font and is copied back only when OK is clicked.
        /// </summary>
        private Font mainFont;
        private Font subFont;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="legend"></param>
        /// <param name="viewSettings"></param>
        public frmView3DSettings(View3D viewer, EE_Legend legend, EVRALIX.Common.ViewSettings viewSettings)
        {
            // Must run before the lines below, because it creates the controls they fill; designer
            // placeholder texts such as "Sample" and "0" are overwritten here.
            InitializeComponent();
            // Reuses the running executable's icon so the dialog matches the application.
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_viewer = viewer;
            m_legend = legend;
            m_viewSettings = viewSettings;

            //set up field values
            this.txtXScale.Text = m_viewer.EastExaggeration.ToString();
            this.txtYScale.Text = m_viewer.NorthExaggeration.ToString();
            this.txtZScale.Text = m_viewer.VerticalExaggeration.ToString();
            // Values are written with ToString in the current culture, and btnOK_Click reads them
            // back with float.TryParse in the same culture, so unchanged text parses back to the
            // same number.
            this.txtAxesLength.Text = m_viewSettings.AxesScale.ToString();
            this.txtAxesOffX.Text = m_viewSettings.AxesOffsetX.ToString();
            this.txtAxesOffY.Text = m_viewSettings.AxesOffsetY.ToString();
            this.txtMainTitle.Text = m_viewSettings.MainTitle.Text;
            mainFont = m_viewSettings.MainTitle.Font;
            EVRALIX.Common.ControlsHelper.GetTextboxFont(this.txtMainTitle, mainFont);
            this.txtSubTitle.Text = m_viewSettings.SubTitle.Text;
            subFont = m_viewSettings.SubTitle.Font;
            EVRALIX.Common.ControlsHelper.GetTextboxFont(this.txtSubTitle, subFont);
            mainTitleColorBox.Color = m_viewSettings.MainTitle.Color;
            subTitleColorBox.Color = m_viewSettings.SubTitle.Color;
            this.chkMainTitleShow.Checked = m_viewSettings.MainTitle.Visible;
            this.chkSubTitleShow.Checked = m_viewSettings.SubTitle.Visible;
            this.chkDrawAxes.Checked = m_viewSettings.IsDrawAxes;
            this.colorboxBackground.Color = m_viewSettings.BackgroundColor;
            this.chkLegendTimeShow.Checked = m_legend.ShowTime;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            float temp;
            float xScale;
            float yScale;

            float.TryParse(txtXScale.Text, out xScale);
            float.TryParse(txtYScale.Text, out yScale);
            if (xScale < 1.0f) xScale = 1.0f;
            if (yScale < 1.0f) yScale = 1.0f;

            // Each numeric field is written back only when its text parses; an empty box or text
            // such as "abc" leaves the previous value, while "2.5" sets the vertical exaggeration
            // to 2.5.
            if (float.TryParse(this.txtZScale.Text, out temp))
            {
                m_viewer.VerticalExaggeration = temp;
            }
            if (float.TryParse(this.txtAxesOffX.Text, out temp))
            {
                m_viewSettings.AxesOffsetX = temp;
            }
            if (float.TryParse(this.txtAxesOffY.Text, out temp))
            {
                m_viewSettings.AxesOffsetY = temp;
            }
            if (float.TryParse(this.txtAxesLength.Text, out temp))
            {
                m_viewSettings.AxesScale = temp;
            }
            // Title texts are copied as typed, including an empty string.
            m_viewSettings.MainTitle.Text = this.txtMainTitle.Text;
            // mainFont is null only if the view's title had no font when the dialog opened and
            // none was picked; the text box's font is then used so the title never receives null.
            m_viewSettings.MainTitle.Font = (mainFont != null) ? mainFont : txtMainTitle.Font;
            m_viewSettings.MainTitle.Color = this.mainTitleColorBox.Color;
            m_viewSettings.SubTitle.Text = txtSubTitle.Text;
            m_viewSettings.SubTitle.Font = (subFont != null) ? subFont : txtSubTitle.Font;
            m_viewSettings.SubTitle.Color = this.subTitleColorBox.Color;
            m_viewSettings.MainTitle.Visible = this.chkMainTitleShow.Checked;
            m_viewSettings.SubTitle.Visible = this.chkSubTitleShow.Checked;
            m_viewSettings.IsDrawAxes = this.chkDrawAxes.Checked;
            m_viewSettings.BackgroundColor = this.colorboxBackground.Color;
            // The OK button carries DialogResult.OK, so the modal form closes after this handler
            // has applied everything.
            m_legend.ShowTime = this.chkLegendTimeShow.Checked;
        }

        /// <summary>
        /// Opens the picker on the pending font, or on the text box's font if none is pending. A
        /// confirmed choice only replaces mainFont, so it reaches the title only if OK is clicked
        /// later. If the viewer has no main title, the button does nothing.
        /// </summary>
        private void btnMainFont_Click(object sender, EventArgs e)
        {
            if (m_viewer.MainTitle != null)
            {
                FontDialog dialog = new FontDialog();
                dialog.Font = (mainFont != null) ? mainFont : this.txtMainTitle.Font;
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    mainFont = dialog.Font;
                    Common.ControlsHelper.GetTextboxFont(this.txtMainTitle, mainFont);
                }
            }
        }

        /// <summary>
        /// Same flow as the main-title font button, using subFont and the subtitle text box.
        /// </summary>
        private void btnSubFont_Click(object sender, EventArgs e)
        {
            if (m_viewer.SubTitle != null)
            {
                FontDialog dialog = new FontDialog();
                dialog.Font = (subFont != null) ? subFont : this.txtSubTitle.Font;
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    subFont = dialog.Font;
                    Common.ControlsHelper.GetTextboxFont(this.txtSubTitle, subFont);
                }
            }
        }

        /// <summary>
        /// Raised by the colour box's ColorChanged event, so the title text box previews the chosen
        /// colour; the colour itself is stored only on OK.
        /// </summary>
        private void mainColorBox_ForeColorChanged(object sender, EventArgs e)
        {
            this.txtMainTitle.ForeColor = this.mainTitleColorBox.Color;
        }

        private void subColorBox_ForeColorChanged(object sender, EventArgs e)
        {
            this.txtSubTitle.ForeColor = this.subTitleColorBox.Color;
        }

        /// <summary>
        /// Unlike the title fonts, the chosen time font is assigned to the legend at once, so
        /// pressing Cancel afterwards does not undo it.
        /// </summary>
        private void btnLegendHeader_Click(object sender, EventArgs e)
        {
            if (m_legend != null)
            {
                FontDialog dialog = new FontDialog();
                dialog.Font = m_legend.TimeFont;
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    m_legend.TimeFont = dialog.Font;
                }
            }
        }

        /// <summary>
        /// Writes the legend's text font immediately, in the same way as the time font button.
        /// </summary>
        private void btnLegendText_Click(object sender, EventArgs e)
        {
            if (m_legend != null)
            {
                FontDialog dialog = new FontDialog();
                dialog.Font = m_legend.TextFont;
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    m_legend.TextFont = dialog.Font;
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Container components are released only on an explicit Dispose; finalizer calls pass
            // disposing as false and skip them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnLegendText;
        private System.Windows.Forms.Button btnLegendHeader;
        private System.Windows.Forms.GroupBox groupBox1;
        private EVRALIX.Common.Graphics.Controls.ColorBox subTitleColorBox;
        private EVRALIX.Common.Graphics.Controls.ColorBox mainTitleColorBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnSubFont;
        private System.Windows.Forms.TextBox txtSubTitle;
        private System.Windows.Forms.Button btnMainFont;
        private System.Windows.Forms.TextBox txtMainTitle;
        private System.Windows.Forms.CheckBox chkSubTitleShow;
        private System.Windows.Forms.CheckBox chkMainTitleShow;
        private System.Windows.Forms.GroupBox grpENScales;
        /// <summary>
        /// Only this scale box is editable; the easting and northing boxes are set read-only, and
        /// their values are never written back.
        /// </summary>
        private System.Windows.Forms.TextBox txtZScale;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtYScale;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtXScale;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkDrawAxes;
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// Background colour picker, read from and written back to the view settings'
        /// BackgroundColor.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.ColorBox colorboxBackground;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtAxesOffY;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtAxesOffX;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtAxesLength;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkLegendTimeShow;

        #endregion

        /// <summary>
        /// Builds the control tree, with layout suspended on each group box and on the form until
        /// every child is added. The Cancel button carries DialogResult.Cancel and has no Click
        /// handler, so cancelling closes the dialog without running the write-back in btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkLegendTimeShow = new System.Windows.Forms.CheckBox();
            this.btnLegendText = new System.Windows.Forms.Button();
            this.btnLegendHeader = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSubTitleShow = new System.Windows.Forms.CheckBox();
            this.chkMainTitleShow = new System.Windows.Forms.CheckBox();
            this.subTitleColorBox = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.mainTitleColorBox = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSubFont = new System.Windows.Forms.Button();
            this.txtSubTitle = new System.Windows.Forms.TextBox();
            this.btnMainFont = new System.Windows.Forms.Button();
            this.txtMainTitle = new System.Windows.Forms.TextBox();
            this.grpENScales = new System.Windows.Forms.GroupBox();
            this.txtZScale = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtYScale = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtXScale = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkDrawAxes = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.colorboxBackground = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtAxesOffY = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtAxesOffX = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAxesLength = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpENScales.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkLegendTimeShow);
            this.groupBox2.Controls.Add(this.btnLegendText);
            this.groupBox2.Controls.Add(this.btnLegendHeader);
            this.groupBox2.Location = new System.Drawing.Point(690, 13);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(196, 80);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Legend Fonts";
            // 
            // chkLegendTimeShow
            // 
            this.chkLegendTimeShow.AutoSize = true;
            this.chkLegendTimeShow.Location = new System.Drawing.Point(108, 23);
            this.chkLegendTimeShow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLegendTimeShow.Name = "chkLegendTimeShow";
            this.chkLegendTimeShow.Size = new System.Drawing.Size(60, 19);
            this.chkLegendTimeShow.TabIndex = 13;
            this.chkLegendTimeShow.Text = "Visible";
            this.chkLegendTimeShow.UseVisualStyleBackColor = true;
            // 
            // btnLegendText
            // 
            this.btnLegendText.Location = new System.Drawing.Point(14, 46);
            this.btnLegendText.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLegendText.Name = "btnLegendText";
            this.btnLegendText.Size = new System.Drawing.Size(88, 27);
            this.btnLegendText.TabIndex = 2;
            this.btnLegendText.Text = "Text";
            this.btnLegendText.UseVisualStyleBackColor = true;
            this.btnLegendText.Click += new System.EventHandler(this.btnLegendText_Click);
            // 
            // btnLegendHeader
            // 
            this.btnLegendHeader.Location = new System.Drawing.Point(14, 18);
            this.btnLegendHeader.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLegendHeader.Name = "btnLegendHeader";
            this.btnLegendHeader.Size = new System.Drawing.Size(88, 27);
            this.btnLegendHeader.TabIndex = 1;
            this.btnLegendHeader.Text = "Time";
            this.btnLegendHeader.UseVisualStyleBackColor = true;
            this.btnLegendHeader.Click += new System.EventHandler(this.btnLegendHeader_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSubTitleShow);
            this.groupBox1.Controls.Add(this.chkMainTitleShow);
            this.groupBox1.Controls.Add(this.subTitleColorBox);
            this.groupBox1.Controls.Add(this.mainTitleColorBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.btnSubFont);
            this.groupBox1.Controls.Add(this.txtSubTitle);
            this.groupBox1.Controls.Add(this.btnMainFont);
            this.groupBox1.Controls.Add(this.txtMainTitle);
            this.groupBox1.Location = new System.Drawing.Point(12, 13);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(672, 82);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Titles";
            // 
            // chkSubTitleShow
            // 
            this.chkSubTitleShow.AutoSize = true;
            this.chkSubTitleShow.Location = new System.Drawing.Point(589, 50);
            this.chkSubTitleShow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSubTitleShow.Name = "chkSubTitleShow";
            this.chkSubTitleShow.Size = new System.Drawing.Size(60, 19);
            this.chkSubTitleShow.TabIndex = 10;
            this.chkSubTitleShow.Text = "Visible";
            this.chkSubTitleShow.UseVisualStyleBackColor = true;
            // 
            // chkMainTitleShow
            // 
            this.chkMainTitleShow.AutoSize = true;
            this.chkMainTitleShow.Location = new System.Drawing.Point(589, 23);
            this.chkMainTitleShow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMainTitleShow.Name = "chkMainTitleShow";
            this.chkMainTitleShow.Size = new System.Drawing.Size(60, 19);
            this.chkMainTitleShow.TabIndex = 5;
            this.chkMainTitleShow.Text = "Visible";
            this.chkMainTitleShow.UseVisualStyleBackColor = true;
            // 
            // subTitleColorBox
            // 
            this.subTitleColorBox.AnchorSize = new System.Drawing.Size(51, 24);
            this.subTitleColorBox.BackColor = System.Drawing.Color.White;
            this.subTitleColorBox.Color = System.Drawing.Color.Transparent;
            this.subTitleColorBox.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.subTitleColorBox.Location = new System.Drawing.Point(471, 47);
            this.subTitleColorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.subTitleColorBox.Name = "subTitleColorBox";
            this.subTitleColorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.subTitleColorBox.Size = new System.Drawing.Size(51, 24);
            this.subTitleColorBox.TabIndex = 8;
            this.subTitleColorBox.ColorChanged += new System.EventHandler(this.subColorBox_ForeColorChanged);
            // 
            // mainTitleColorBox
            // 
            this.mainTitleColorBox.AnchorSize = new System.Drawing.Size(51, 24);
            this.mainTitleColorBox.BackColor = System.Drawing.Color.White;
            this.mainTitleColorBox.Color = System.Drawing.Color.Transparent;
            this.mainTitleColorBox.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.mainTitleColorBox.Location = new System.Drawing.Point(471, 20);
            this.mainTitleColorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.mainTitleColorBox.Name = "mainTitleColorBox";
            this.mainTitleColorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.mainTitleColorBox.Size = new System.Drawing.Size(51, 24);
            this.mainTitleColorBox.TabIndex = 3;
            this.mainTitleColorBox.ColorChanged += new System.EventHandler(this.mainColorBox_ForeColorChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 48);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "Sub Title:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(9, 21);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(84, 23);
            this.label9.TabIndex = 1;
            this.label9.Text = "Main Title:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSubFont
            // 
            this.btnSubFont.Location = new System.Drawing.Point(530, 46);
            this.btnSubFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSubFont.Name = "btnSubFont";
            this.btnSubFont.Size = new System.Drawing.Size(52, 27);
            this.btnSubFont.TabIndex = 9;
            this.btnSubFont.Text = "Font";
            this.btnSubFont.UseVisualStyleBackColor = true;
            this.btnSubFont.Click += new System.EventHandler(this.btnSubFont_Click);
            // 
            // txtSubTitle
            // 
            this.txtSubTitle.Location = new System.Drawing.Point(98, 48);
            this.txtSubTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSubTitle.Name = "txtSubTitle";
            this.txtSubTitle.Size = new System.Drawing.Size(368, 23);
            this.txtSubTitle.TabIndex = 7;
            this.txtSubTitle.Text = "Sample";
            // 
            // btnMainFont
            // 
            this.btnMainFont.Location = new System.Drawing.Point(530, 19);
            this.btnMainFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnMainFont.Name = "btnMainFont";
            this.btnMainFont.Size = new System.Drawing.Size(52, 27);
            this.btnMainFont.TabIndex = 4;
            this.btnMainFont.Text = "Font";
            this.btnMainFont.UseVisualStyleBackColor = true;
            this.btnMainFont.Click += new System.EventHandler(this.btnMainFont_Click);
            // 
            // txtMainTitle
            // 
            this.txtMainTitle.Location = new System.Drawing.Point(98, 21);
            this.txtMainTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMainTitle.Name = "txtMainTitle";
            this.txtMainTitle.Size = new System.Drawing.Size(368, 23);
            this.txtMainTitle.TabIndex = 2;
            this.txtMainTitle.Text = "Sample";
            // 
            // grpENScales
            // 
            this.grpENScales.Controls.Add(this.txtZScale);
            this.grpENScales.Controls.Add(this.label4);
            this.grpENScales.Controls.Add(this.txtYScale);
            this.grpENScales.Controls.Add(this.label1);
            this.grpENScales.Controls.Add(this.txtXScale);
            this.grpENScales.Controls.Add(this.label3);
            this.grpENScales.Location = new System.Drawing.Point(12, 103);
            this.grpENScales.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpENScales.Name = "grpENScales";
            this.grpENScales.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpENScales.Size = new System.Drawing.Size(258, 110);
            this.grpENScales.TabIndex = 6;
            this.grpENScales.TabStop = false;
            this.grpENScales.Text = "E/N Scales Modifiers";
            // 
            // txtZScale
            // 
            this.txtZScale.Location = new System.Drawing.Point(192, 76);
            this.txtZScale.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtZScale.Name = "txtZScale";
            this.txtZScale.Size = new System.Drawing.Size(59, 23);
            this.txtZScale.TabIndex = 6;
            this.txtZScale.Text = "0";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 76);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(182, 23);
            this.label4.TabIndex = 5;
            this.label4.Text = " Vertical Scale Modifier:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtYScale
            // 
            this.txtYScale.Location = new System.Drawing.Point(192, 48);
            this.txtYScale.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtYScale.Name = "txtYScale";
            this.txtYScale.ReadOnly = true;
            this.txtYScale.Size = new System.Drawing.Size(59, 23);
            this.txtYScale.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 48);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(182, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Northing Scale Modifier:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtXScale
            // 
            this.txtXScale.Location = new System.Drawing.Point(192, 21);
            this.txtXScale.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtXScale.Name = "txtXScale";
            this.txtXScale.ReadOnly = true;
            this.txtXScale.Size = new System.Drawing.Size(59, 23);
            this.txtXScale.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 21);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Easting Scale Modifier:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(798, 120);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(704, 120);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkDrawAxes
            // 
            this.chkDrawAxes.AutoSize = true;
            this.chkDrawAxes.Location = new System.Drawing.Point(6, 23);
            this.chkDrawAxes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkDrawAxes.Name = "chkDrawAxes";
            this.chkDrawAxes.Size = new System.Drawing.Size(55, 19);
            this.chkDrawAxes.TabIndex = 10;
            this.chkDrawAxes.Text = "Show";
            this.chkDrawAxes.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.colorboxBackground);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Location = new System.Drawing.Point(534, 103);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(149, 110);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Background";
            // 
            // colorboxBackground
            // 
            this.colorboxBackground.AnchorSize = new System.Drawing.Size(68, 24);
            this.colorboxBackground.BackColor = System.Drawing.Color.White;
            this.colorboxBackground.Color = System.Drawing.Color.Transparent;
            this.colorboxBackground.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorboxBackground.Location = new System.Drawing.Point(77, 22);
            this.colorboxBackground.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorboxBackground.Name = "colorboxBackground";
            this.colorboxBackground.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.colorboxBackground.Size = new System.Drawing.Size(68, 24);
            this.colorboxBackground.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 23);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 23);
            this.label8.TabIndex = 5;
            this.label8.Text = "Color:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtAxesOffY);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.txtAxesOffX);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.txtAxesLength);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.chkDrawAxes);
            this.groupBox4.Location = new System.Drawing.Point(275, 103);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(254, 110);
            this.groupBox4.TabIndex = 12;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "3D Axes";
            // 
            // txtAxesOffY
            // 
            this.txtAxesOffY.Location = new System.Drawing.Point(189, 76);
            this.txtAxesOffY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxesOffY.Name = "txtAxesOffY";
            this.txtAxesOffY.Size = new System.Drawing.Size(59, 23);
            this.txtAxesOffY.TabIndex = 6;
            this.txtAxesOffY.Text = "0";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(52, 76);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(133, 23);
            this.label7.TabIndex = 5;
            this.label7.Text = "Left Offset (px):";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxesOffX
            // 
            this.txtAxesOffX.Location = new System.Drawing.Point(189, 50);
            this.txtAxesOffX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxesOffX.Name = "txtAxesOffX";
            this.txtAxesOffX.Size = new System.Drawing.Size(59, 23);
            this.txtAxesOffX.TabIndex = 6;
            this.txtAxesOffX.Text = "0";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(49, 50);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(136, 23);
            this.label6.TabIndex = 5;
            this.label6.Text = "Right Offset (px):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxesLength
            // 
            this.txtAxesLength.Location = new System.Drawing.Point(189, 21);
            this.txtAxesLength.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxesLength.Name = "txtAxesLength";
            this.txtAxesLength.Size = new System.Drawing.Size(59, 23);
            this.txtAxesLength.TabIndex = 6;
            this.txtAxesLength.Text = "0";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(94, 21);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(91, 23);
            this.label5.TabIndex = 5;
            this.label5.Text = "Length (px):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmView3DSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(896, 220);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpENScales);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmView3DSettings";
            this.Text = "3D View Settings";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpENScales.ResumeLayout(false);
            this.grpENScales.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
