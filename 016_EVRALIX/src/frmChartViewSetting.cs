/*
 * A modal dialog for editing a chart's main and sub title (text, font, colour, visibility) and,
 * when a legend is supplied, the legend's visibility and fonts. The constructors copy the chart's
 * titles into working ChartTitle objects and seed the preview text boxes, colour boxes and check
 * boxes from them. Font picks and colour changes only touch private fields and previews until
 * btnOK_Click pushes them into the working copies and then onto the chart's titles. Each
 * constructor recomputes the form height so that only the group boxes in use fit.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.EE;

namespace EVRALIX
{
    /// <summary>
    /// Edits titles on working copies and writes them back to the chart's own titles only when OK
    /// is pressed. The legend fonts chosen are also written only on OK; the legend check boxes act
    /// on the chart's legend at once.
    /// </summary>
    public class frmChartViewSetting : frmBase
    {
        /// <summary>
        /// Working copies built in SetControls. btnOK_Click fills them from the controls and then
        /// copies them onto m_maintitle_org and m_subtitle_org.
        /// </summary>
        private ChartTitle m_maintitle, m_subtitle;
        /// <summary>
        /// These hold the pending title fonts at full size. The text boxes show the same face and
        /// style at 8 points, so these fields, not the previews, carry the size the chart will get.
        /// </summary>
        Font m_maintfont, m_subtfont;
        /// <summary>
        /// These stay null until a legend font dialog returns OK. btnOK_Click writes only the
        /// non-null ones, so an untouched legend keeps its fonts.
        /// </summary>
        Font m_legfont, m_legheadfont;
        ChartTitle m_maintitle_org, m_subtitle_org;
        /// <summary>
        /// This is the legend the check boxes act on. It is null after the EVRALIXChart
        /// three-argument constructor, and the legend check boxes are then left unseeded.
        /// </summary>
        ChartLegend m_legend;
        ChartLegend m_legend_org;

        public EVRALIX.EE.EFDCChart EFDCChart;
        
        public event EventHandler OnChange;

        public bool changePar = false;

        private IContainer components;
        private Button btnSubFont;
        private TextBox txtSubTitle;
        private Label label2;
        private Button btnMainFont;
        private TextBox txtMainTitle;
        private Label label1;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOK;
        private CheckBox chkSubTitleShow;
        private CheckBox chkMainTitleShow;
        private ColorBox subTitleColorBox;
        private ColorBox mainTitleColorBox;
        private GroupBox grpTitles;
        private GroupBox grpLegend;
        private Button btnLegendText;
        private Button btnLegendHeader;
        private GroupBox grpParams;
        private Button btnEdit;
        private CheckBox chkLegendTimeShow;
        private CheckBox chkLegendShow;

        /// <summary>
        /// The form height is 170, plus the group height and 55 when the group reads as visible.
        /// With the designer height of 88 that gives 170 + 88 + 55 = 313.
        /// </summary>
        public void LegendSetting(ChartLegend legend,bool visible)
        {
            grpLegend.Visible = visible;
            m_legend = legend;
            int height = 170;
            if (grpLegend.Visible) height += grpLegend.Height+55;
            Height = height;
        }

        public frmChartViewSetting(EVRALIXChart parent, ChartTitle maintitle, ChartTitle subtitle)
        {
            InitializeComponent();
            SetControls(parent, maintitle, subtitle);
        }

        /// <summary>
        /// The chart's own Legend is stored before SetControls so the legend check boxes are seeded
        /// from it. SetControls accepts this EFDCChart as its EVRALIXChart parameter.
        /// </summary>
        public frmChartViewSetting(EVRALIX.EE.EFDCChart parent, ChartTitle maintitle, ChartTitle subtitle)
        {
            InitializeComponent();
            EFDCChart= parent;
            m_legend = EFDCChart.Legend;
            SetControls(parent, maintitle, subtitle);
        }

        /// <summary>
        /// Both ChartTitle arguments must be non-null, since their Visible and Text are read at
        /// once.
        /// </summary>
        private void SetControls(EVRALIXChart parent, ChartTitle maintitle, ChartTitle subtitle)
        {
            m_maintitle = new ChartTitle(parent, DockStyle.Top, maintitle.Visible, maintitle.Text);
            m_subtitle = new ChartTitle(parent, DockStyle.Top, subtitle.Visible, subtitle.Text);
            m_maintitle.SetProperties(maintitle, true, false);
            m_subtitle.SetProperties(subtitle, true, false);
            m_maintitle_org = maintitle;
            m_subtitle_org = subtitle;

            if (m_maintitle != null)
            {
                txtMainTitle.Text = m_maintitle.Text;
                // The preview keeps the title's face and style but uses 8 points, so large title
                // fonts still fit the text box.
                txtMainTitle.Font = new System.Drawing.Font(m_maintitle.Font.Name, 8.0f, m_maintitle.Font.Style);

                txtMainTitle.ForeColor = m_maintitle.Color;
                // Color.FromArgb(255, c) keeps the RGB but forces full opacity, so a
                // half-transparent fill previews solid. A transparent or unfilled background
                // previews as white.
                if (m_maintitle.BgColor != Color.Transparent && m_maintitle.IsFillBgColor == true)
                    txtMainTitle.BackColor = Color.FromArgb(255, m_maintitle.BgColor);
                else
                    txtMainTitle.BackColor = Color.White;

                // A separate Font object, so the pending font starts equal to the title's font
                // without sharing the instance.
                m_maintfont = new System.Drawing.Font(m_maintitle.Font, m_maintitle.Font.Style);

            }
            if (m_subtitle != null)
            {
                txtSubTitle.Text = m_subtitle.Text;
                txtSubTitle.Font = new System.Drawing.Font(m_subtitle.Font.Name, 8.0f, m_subtitle.Font.Style);
                txtSubTitle.ForeColor = m_subtitle.Color;
                if (m_subtitle.BgColor != Color.Transparent && m_subtitle.IsFillBgColor == true)
                    txtSubTitle.BackColor = Color.FromArgb(255, m_subtitle.BgColor);
                else
                    txtSubTitle.BackColor = Color.White;
                m_subtfont = new System.Drawing.Font(m_subtitle.Font, m_subtitle.Font.Style);
            }
            mainTitleColorBox.Color = m_maintitle.Color;
            subTitleColorBox.Color = m_subtitle.Color;

            chkMainTitleShow.Checked = m_maintitle.Visible;
            chkSubTitleShow.Checked = m_subtitle.Visible;
            if (m_legend != null)
            {
                chkLegendShow.Checked = m_legend.Visible;
                chkLegendTimeShow.Checked = m_legend.SubTitle.Visible;
            }

            // With the designer layout this is 14 + 90 + 80 = 184, which leaves the hidden legend
            // group out.
            Height = grpTitles.Top + grpTitles.Height + 80;
        }

        /// <summary>
        /// This chains to the EVRALIXChart constructor, which leaves m_legend null, then sets the
        /// legend and seeds the check boxes again. Setting Checked raises the CheckedChanged
        /// handlers, which only write the same values back to the legend. The height becomes 110 +
        /// 88 + 50 = 248.
        /// </summary>
        public frmChartViewSetting(EVRALIXChart parent, ChartTitle maintitle, ChartTitle subtitle, ChartLegend legend)
            : this(parent, maintitle, subtitle)
        {
            grpLegend.Visible = true;
            m_legend = legend;
            if (m_legend != null)
            {
                chkLegendShow.Checked = m_legend.Visible;
                chkLegendTimeShow.Checked = m_legend.SubTitle.Visible;
            }
            Text = "2DV View Setting";
            Height = grpLegend.Top + grpLegend.Height + 50;
           
        }
        /// <summary>
        /// This chains to the EFDCChart three-argument constructor, so the check boxes were seeded
        /// from parent.Legend and are not reread from legend here. legend is dereferenced directly,
        /// so a null throws, and its SubTitle is switched on whatever the check box shows.
        /// </summary>
        public frmChartViewSetting(EVRALIX.EE.EFDCChart parent, ChartTitle maintitle, ChartTitle subtitle, ChartLegend legend)
           : this(parent, maintitle, subtitle)
        {
            grpLegend.Visible = true;
            legend.SubTitle.Visible = true;
            m_legend = legend;
            Text = "2DV View Setting";
            Height = grpLegend.Top + grpLegend.Height + 50;
        }

        private void btnMainTitleOpts_Click(object sender, EventArgs e)
        {
            frmChartTitle frm = new frmChartTitle(m_maintitle,"");
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                txtMainTitle.Font = new System.Drawing.Font(m_maintitle.Font.Name, 8.0f, m_maintitle.Font.Style);
                txtMainTitle.Text = m_maintitle.Text;
                txtMainTitle.ForeColor = m_maintitle.Color;
                if (m_maintitle.BgColor != Color.Transparent && m_maintitle.IsFillBgColor == true)
                    txtMainTitle.BackColor = Color.FromArgb(255, m_maintitle.BgColor);
                else
                    txtMainTitle.BackColor = Color.White;
                m_maintfont = m_maintitle.Font;
            }
        }

        private void btnSubTitleOpts_Click(object sender, EventArgs e)
        {
            frmChartTitle frm = new frmChartTitle(m_subtitle,"");
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                txtSubTitle.Font = new System.Drawing.Font(m_subtitle.Font.Name,8.0f,m_subtitle.Font.Style);
                txtSubTitle.Text = m_subtitle.Text;
                txtSubTitle.ForeColor = m_subtitle.Color;
                if (m_subtitle.BgColor != Color.Transparent && m_subtitle.IsFillBgColor == true)
                    txtSubTitle.BackColor = Color.FromArgb(255, m_subtitle.BgColor);
                else
                    txtSubTitle.BackColor = Color.White;
                m_subtfont =m_subtitle.Font;
            }
        }

        /// <summary>
        /// The dialog opens on the pending font, so repeated picks start from the last choice. Only
        /// the pending field and the preview change here.
        /// </summary>
        private void btnMainFont_Click(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = m_maintfont;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtMainTitle.Font = new System.Drawing.Font(dlg.Font.Name, 8.0f, dlg.Font.Style);
                m_maintfont = dlg.Font;
            }
        }

        private void btnSubFont_Click(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = m_subtfont;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtSubTitle.Font = new System.Drawing.Font(dlg.Font.Name, 8.0f, dlg.Font.Style);
                m_subtfont = dlg.Font;
            }
        }


        /// <summary>
        /// Order matters here. The working copies take the control values first, and only then does
        /// SetProperties copy them onto the chart's titles. Reversed, the chart would receive the
        /// values from before this edit.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_maintitle.Text = txtMainTitle.Text;
            m_maintitle.Font = m_maintfont;
            m_maintitle.Color = mainTitleColorBox.Color;
            // The back colour is kept from the working copy, so the preview colour is not written
            // back.

            m_subtitle.Text = txtSubTitle.Text;
            m_subtitle.Font = m_subtfont;
            m_subtitle.Color = subTitleColorBox.Color;


            // Title visibility is read from the check boxes only here, so toggling them and then
            // pressing Cancel leaves the titles unchanged.
            m_subtitle.Visible = chkSubTitleShow.Checked;
            m_maintitle.Visible = chkMainTitleShow.Checked;


            m_maintitle_org.SetProperties(m_maintitle,true,false);
            m_subtitle_org.SetProperties(m_subtitle, true, false);
            m_maintitle_org.Text = m_maintitle.Text;
            m_subtitle_org.Text = m_subtitle.Text;
            // A legend font is replaced only if its dialog was confirmed at least once.
            if (m_legend != null && m_legfont != null) m_legend.Font = m_legfont;
            if (m_legend != null && m_legheadfont != null) m_legend.SubTitle.Font = m_legheadfont;
        }

        private void btnLegendHeader_Click(object sender, EventArgs e)
        {
            if (m_legend != null)
            {
                FontDialog dlg = new FontDialog();
                // The dialog uses the header font already picked in this session if there is one,
                // and otherwise the legend's current SubTitle font.
                dlg.Font = m_legheadfont ?? m_legend.SubTitle.Font;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Legend fonts are kept for OK.
                    m_legheadfont = dlg.Font;
                }
            }
        }

        private void btnLegendText_Click(object sender, EventArgs e)
        {
            if (m_legend != null)
            {
                FontDialog dlg = new FontDialog();
                // As with the header, the dialog starts from the pending pick and falls back to
                // the legend's current font.
                dlg.Font = m_legfont ?? m_legend.Font;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_legfont = dlg.Font;
                }
            }
        }
        private void subTitleColorBox_Load(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Only the preview follows the colour box. The colour reaches the title through
        /// mainTitleColorBox.Color in btnOK_Click.
        /// </summary>
        private void mainTitleColorBox_ForeColorChanged(object sender, EventArgs e)
        {
            txtMainTitle.ForeColor = mainTitleColorBox.Color;
        }

        private void subTitleColorBox_ForeColorChanged(object sender, EventArgs e)
        {
            txtSubTitle.ForeColor = subTitleColorBox.Color;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if(OnChange != null) OnChange(this, e);
            changePar = true;
        }

        private void chkLegendShow_CheckedChanged(object sender, EventArgs e)
        {
            // The change applies at once and is not undone by Cancel. m_legend must be set
            // whenever this can fire.
            m_legend.Visible = chkLegendShow.Checked;
        }

        private void chkLegendTimeShow_CheckedChanged(object sender, EventArgs e)
        {
            // Like the legend check box, this writes straight to the legend's SubTitle, bypassing
            // the OK step.
            m_legend.SubTitle.Visible = chkLegendTimeShow.Checked;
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
        /// grpLegend starts hidden; the four-argument constructors and LegendSetting show it. btnOK
        /// and btnCancel carry DialogResult values, so either one ends a modal ShowDialog, and OK's
        /// Click handler runs before the dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChartViewSetting));
            btnSubFont = new Button();
            txtSubTitle = new TextBox();
            label2 = new Label();
            btnMainFont = new Button();
            txtMainTitle = new TextBox();
            label1 = new Label();
            panel1 = new Panel();
            btnCancel = new Button();
            btnOK = new Button();
            chkSubTitleShow = new CheckBox();
            chkMainTitleShow = new CheckBox();
            grpTitles = new GroupBox();
            subTitleColorBox = new ColorBox();
            mainTitleColorBox = new ColorBox();
            grpLegend = new GroupBox();
            chkLegendShow = new CheckBox();
            chkLegendTimeShow = new CheckBox();
            btnLegendText = new Button();
            btnLegendHeader = new Button();
            panel1.SuspendLayout();
            grpTitles.SuspendLayout();
            grpLegend.SuspendLayout();
            SuspendLayout();
            // 
            // btnSubFont
            // 
            btnSubFont.Location = new Point(538, 52);
            btnSubFont.Margin = new Padding(4, 3, 4, 3);
            btnSubFont.Name = "btnSubFont";
            btnSubFont.Size = new Size(51, 27);
            btnSubFont.TabIndex = 13;
            btnSubFont.Text = "Font";
            btnSubFont.UseVisualStyleBackColor = true;
            btnSubFont.Click += new EventHandler(btnSubFont_Click);
            // 
            // txtSubTitle
            // 
            txtSubTitle.Location = new Point(97, 53);
            txtSubTitle.Margin = new Padding(4, 3, 4, 3);
            txtSubTitle.Name = "txtSubTitle";
            txtSubTitle.Size = new Size(377, 23);
            txtSubTitle.TabIndex = 12;
            // 
            // label2
            // 
            label2.Location = new Point(5, 52);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(85, 23);
            label2.TabIndex = 11;
            label2.Text = "Sub Title:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnMainFont
            // 
            btnMainFont.Location = new Point(537, 20);
            btnMainFont.Margin = new Padding(4, 3, 4, 3);
            btnMainFont.Name = "btnMainFont";
            btnMainFont.Size = new Size(51, 27);
            btnMainFont.TabIndex = 10;
            btnMainFont.Text = "Font";
            btnMainFont.UseVisualStyleBackColor = true;
            btnMainFont.Click += new EventHandler(btnMainFont_Click);
            // 
            // txtMainTitle
            // 
            txtMainTitle.Location = new Point(97, 21);
            txtMainTitle.Margin = new Padding(4, 3, 4, 3);
            txtMainTitle.Name = "txtMainTitle";
            txtMainTitle.Size = new Size(377, 23);
            txtMainTitle.TabIndex = 7;
            // 
            // label1
            // 
            label1.Location = new Point(5, 20);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(85, 23);
            label1.TabIndex = 6;
            label1.Text = "Main Title:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnOK);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 203);
            panel1.Margin = new Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(686, 53);
            panel1.TabIndex = 14;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(584, 13);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(88, 27);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(490, 13);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 27);
            btnOK.TabIndex = 0;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // chkSubTitleShow
            // 
            chkSubTitleShow.AutoSize = true;
            chkSubTitleShow.Location = new Point(596, 55);
            chkSubTitleShow.Margin = new Padding(4, 3, 4, 3);
            chkSubTitleShow.Name = "chkSubTitleShow";
            chkSubTitleShow.Size = new Size(60, 19);
            chkSubTitleShow.TabIndex = 51;
            chkSubTitleShow.Text = "Visible";
            chkSubTitleShow.UseVisualStyleBackColor = true;
            // 
            // chkMainTitleShow
            // 
            chkMainTitleShow.AutoSize = true;
            chkMainTitleShow.Location = new Point(595, 23);
            chkMainTitleShow.Margin = new Padding(4, 3, 4, 3);
            chkMainTitleShow.Name = "chkMainTitleShow";
            chkMainTitleShow.Size = new Size(60, 19);
            chkMainTitleShow.TabIndex = 50;
            chkMainTitleShow.Text = "Visible";
            chkMainTitleShow.UseVisualStyleBackColor = true;
            // 
            // grpTitles
            // 
            grpTitles.Controls.Add(chkMainTitleShow);
            grpTitles.Controls.Add(chkSubTitleShow);
            grpTitles.Controls.Add(label1);
            grpTitles.Controls.Add(subTitleColorBox);
            grpTitles.Controls.Add(txtMainTitle);
            grpTitles.Controls.Add(btnMainFont);
            grpTitles.Controls.Add(btnSubFont);
            grpTitles.Controls.Add(mainTitleColorBox);
            grpTitles.Controls.Add(txtSubTitle);
            grpTitles.Controls.Add(label2);
            grpTitles.Location = new Point(14, 14);
            grpTitles.Margin = new Padding(4, 3, 4, 3);
            grpTitles.Name = "grpTitles";
            grpTitles.Padding = new Padding(4, 3, 4, 3);
            grpTitles.Size = new Size(666, 90);
            grpTitles.TabIndex = 52;
            grpTitles.TabStop = false;
            grpTitles.Text = "Titles";
            // 
            // subTitleColorBox
            // 
            subTitleColorBox.AnchorSize = new Size(51, 24);
            subTitleColorBox.BackColor = Color.White;
            subTitleColorBox.Color = Color.Transparent;
            subTitleColorBox.DockSide = DropDownControl.DockSideStyle.Left;
            subTitleColorBox.Location = new Point(479, 53);
            subTitleColorBox.Margin = new Padding(2, 2, 2, 5);
            subTitleColorBox.Name = "subTitleColorBox";
            subTitleColorBox.Padding = new Padding(0, 0, 2, 3);
            subTitleColorBox.Size = new Size(51, 24);
            subTitleColorBox.TabIndex = 49;
            subTitleColorBox.Load += new EventHandler(subTitleColorBox_Load);
            subTitleColorBox.ForeColorChanged += new EventHandler(subTitleColorBox_ForeColorChanged);
            // 
            // mainTitleColorBox
            // 
            mainTitleColorBox.AnchorSize = new Size(51, 24);
            mainTitleColorBox.BackColor = Color.White;
            mainTitleColorBox.Color = Color.Transparent;
            mainTitleColorBox.DockSide = DropDownControl.DockSideStyle.Left;
            mainTitleColorBox.Location = new Point(479, 21);
            mainTitleColorBox.Margin = new Padding(2, 2, 2, 5);
            mainTitleColorBox.Name = "mainTitleColorBox";
            mainTitleColorBox.Padding = new Padding(0, 0, 2, 3);
            mainTitleColorBox.Size = new Size(51, 24);
            mainTitleColorBox.TabIndex = 48;
            mainTitleColorBox.ForeColorChanged += new EventHandler(mainTitleColorBox_ForeColorChanged);
            // 
            // grpLegend
            // 
            grpLegend.Controls.Add(chkLegendShow);
            grpLegend.Controls.Add(chkLegendTimeShow);
            grpLegend.Controls.Add(btnLegendText);
            grpLegend.Controls.Add(btnLegendHeader);
            grpLegend.Location = new Point(14, 110);
            grpLegend.Margin = new Padding(2);
            grpLegend.Name = "grpLegend";
            grpLegend.Padding = new Padding(2);
            grpLegend.Size = new Size(310, 88);
            grpLegend.TabIndex = 53;
            grpLegend.TabStop = false;
            grpLegend.Text = "Legend Fonts";
            grpLegend.Visible = false;
            // 
            // chkLegendShow
            // 
            chkLegendShow.AutoSize = true;
            chkLegendShow.Location = new Point(6, 23);
            chkLegendShow.Margin = new Padding(4, 3, 4, 3);
            chkLegendShow.Name = "chkLegendShow";
            chkLegendShow.Size = new Size(102, 19);
            chkLegendShow.TabIndex = 35;
            chkLegendShow.Text = "Visible Legend";
            chkLegendShow.UseVisualStyleBackColor = true;
            chkLegendShow.CheckedChanged += new EventHandler(chkLegendShow_CheckedChanged);
            // 
            // chkLegendTimeShow
            // 
            chkLegendTimeShow.AutoSize = true;
            chkLegendTimeShow.Location = new Point(238, 23);
            chkLegendTimeShow.Margin = new Padding(4, 3, 4, 3);
            chkLegendTimeShow.Name = "chkLegendTimeShow";
            chkLegendTimeShow.Size = new Size(60, 19);
            chkLegendTimeShow.TabIndex = 34;
            chkLegendTimeShow.Text = "Visible";
            chkLegendTimeShow.UseVisualStyleBackColor = true;
            chkLegendTimeShow.CheckedChanged += new EventHandler(chkLegendTimeShow_CheckedChanged);
            // 
            // btnLegendText
            // 
            btnLegendText.Location = new Point(142, 51);
            btnLegendText.Margin = new Padding(4, 3, 4, 3);
            btnLegendText.Name = "btnLegendText";
            btnLegendText.Size = new Size(88, 27);
            btnLegendText.TabIndex = 33;
            btnLegendText.Text = "Text";
            btnLegendText.UseVisualStyleBackColor = true;
            btnLegendText.Click += new EventHandler(btnLegendText_Click);
            // 
            // btnLegendHeader
            // 
            btnLegendHeader.Location = new Point(142, 18);
            btnLegendHeader.Margin = new Padding(4, 3, 4, 3);
            btnLegendHeader.Name = "btnLegendHeader";
            btnLegendHeader.Size = new Size(88, 27);
            btnLegendHeader.TabIndex = 33;
            btnLegendHeader.Text = "Time";
            btnLegendHeader.UseVisualStyleBackColor = true;
            btnLegendHeader.Click += new EventHandler(btnLegendHeader_Click);
            // 
            // frmChartViewSetting
            // 
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(686, 256);
            Controls.Add(grpLegend);
            Controls.Add(grpTitles);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChartViewSetting";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Chart Title Options";
            panel1.ResumeLayout(false);
            grpTitles.ResumeLayout(false);
            grpTitles.PerformLayout();
            grpLegend.ResumeLayout(false);
            grpLegend.PerformLayout();
            ResumeLayout(false);
        }
    }
}
