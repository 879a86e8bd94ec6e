/*
 * Runs a settings dialog for a 2D viewer and its legend. The constructor copies the viewer's scale
 * modifiers, rotation angle, title texts, fonts, colours, visibility flags and background colour,
 * plus the legend's two flags, into the controls. Title edits stay in the controls and in the
 * mainFont and subFont fields until btnOK_Click writes them all back. The title font buttons and
 * colour boxes only restyle the textboxes as a preview. The two legend font buttons write to the
 * legend directly instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using EVRALIX.Common.OpenGL;


#pragma warning disable 0219

namespace EVRALIX.EE
{
	/// <summary>
	/// Both the OK and Cancel buttons carry a DialogResult, so either one closes the form when it
	/// is shown modally and tells the caller which was pressed.
	/// </summary>
	public class frmView2DSettings : EVRALIX.Common.frmBase
	{
		protected View2D m_viewer = null;
		protected EE_Legend m_legend = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpENScales;
		private System.Windows.Forms.TextBox txtNorthing;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtEasting;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtAngle;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnMainFont;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtMainTitle;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnSubFont;
		private System.Windows.Forms.TextBox txtSubTitle;
		private EVRALIX.Common.Graphics.Controls.ColorBox subTitleColorBox;
		private EVRALIX.Common.Graphics.Controls.ColorBox mainTitleColorBox;
		private System.Windows.Forms.CheckBox chkSubTitleShow;
		private System.Windows.Forms.CheckBox chkMainTitleShow;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnLegendText;
		private System.Windows.Forms.Button btnLegendHeader;
		private System.Windows.Forms.GroupBox groupBox3;
		private EVRALIX.Common.Graphics.Controls.ColorBox colorboxBackground;
		private System.Windows.Forms.CheckBox chkLegendShow;
		private System.Windows.Forms.CheckBox chkLegendTimeShow;
		/// <summary>
		/// These fonts wait here until OK is clicked. Null is allowed: both the OK and font
		/// handlers fall back to the matching textbox font.
		/// </summary>
		private Font mainFont, subFont;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Loads the current viewer and legend state into the controls; both arguments are
		/// dereferenced here, so neither may be null.
		/// </summary>
		public frmView2DSettings(View2D viewer, EE_Legend legend)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Uses the running executable's icon for the window.
			Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			// The references are kept, not copied, so btnOK_Click and the legend font buttons
			// change the caller's own viewer and legend objects.
			m_viewer = viewer;
			m_legend = legend;

			// Numbers are shown with the current culture's ToString, and btnOK_Click parses them
			// with the same culture, so an unedited value reads back unchanged.
			txtEasting.Text = m_viewer.EastExaggeration.ToString();
			txtNorthing.Text = m_viewer.NorthExaggeration.ToString();
			txtAngle.Text = m_viewer.Angle.ToString();

			txtMainTitle.Text = m_viewer.MainTitle.Text;
			// The font is taken from the viewer here, so later font choices replace this field,
			// not the viewer's font, until OK.
			mainFont = m_viewer.MainTitle.Font;
			// Shows the title in its own font inside the textbox, so the text box previews how the
			// title will look.
			EVRALIX.Common.ControlsHelper.GetTextboxFont(txtMainTitle, mainFont);

			txtSubTitle.Text = m_viewer.SubTitle.Text;
			subFont = m_viewer.SubTitle.Font;
			EVRALIX.Common.ControlsHelper.GetTextboxFont(txtSubTitle, subFont);

			// The colour boxes start on the title colours, replacing the Transparent value the
			// designer sets.
			mainTitleColorBox.Color = m_viewer.MainTitle.ForeColor;
			subTitleColorBox.Color = m_viewer.SubTitle.ForeColor;

			chkMainTitleShow.Checked = m_viewer.MainTitle.Visible;
			chkSubTitleShow.Checked = m_viewer.SubTitle.Visible;

			colorboxBackground.Color = m_viewer.BackgroundColor;

			chkLegendShow.Checked = m_legend.Visible;
			chkLegendTimeShow.Checked = m_legend.ShowTime;


		}

		/// <summary>
		/// Parameterless constructor for the forms designer; m_viewer and m_legend stay null, so
		/// the OK and title font handlers would fail on this instance.
		/// </summary>
		public frmView2DSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Copies every edited setting back to the viewer and legend; Cancel has no handler, so
		/// nothing reaches them until OK is clicked.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Each parsed value is used only after its TryParse call.
			float ea, no, an;
			// A scale factor is only written when its text parses, so an empty or non-numeric
			// entry keeps the previous value.
			if (float.TryParse(txtEasting.Text, out ea))
				m_viewer.EastExaggeration = ea;
			if (float.TryParse(txtNorthing.Text, out no))
				m_viewer.NorthExaggeration = no;

			// Unparseable rotation text becomes an angle of 0 degrees.
			float.TryParse(txtAngle.Text, out an);
			m_viewer.Angle = an;

			// Texts are copied as typed, including empty strings.
			m_viewer.MainTitle.Text = txtMainTitle.Text;
			// Falls back to the textbox font when no title font has been picked, so the title
			// never receives a null font.
			m_viewer.MainTitle.Font = mainFont == null ? txtMainTitle.Font : mainFont;
			m_viewer.SubTitle.Text = txtSubTitle.Text;
			m_viewer.SubTitle.Font = subFont == null ? txtSubTitle.Font : subFont;

			// Colours and visibility are copied unconditionally, so every OK click overwrites all
			// four of these title properties.
			m_viewer.MainTitle.ForeColor = mainTitleColorBox.Color;
			m_viewer.SubTitle.ForeColor = subTitleColorBox.Color;

			m_viewer.MainTitle.Visible = chkMainTitleShow.Checked;
			m_viewer.SubTitle.Visible = chkSubTitleShow.Checked;

			// The background colour is written even when the user left it unchanged.
			m_viewer.BackgroundColor = colorboxBackground.Color;

			// Only these two legend flags are applied here, because the legend fonts were already
			// set by their own buttons.
			m_legend.Visible = chkLegendShow.Checked;
			m_legend.ShowTime = chkLegendTimeShow.Checked;
				
		}

		/// <summary>
		/// Needs m_viewer to be set. When the viewer has no main title object, the click does
		/// nothing.
		/// </summary>
		private void btnMainFont_Click(object sender, System.EventArgs e)
		{
			if (m_viewer.MainTitle != null)
			{
				// Picking a font here only updates mainFont and the textbox preview.
				FontDialog fd = new FontDialog();
				// The dialog opens on the font last chosen in this form, or the textbox font if
				// none was set; the choice is only applied to the viewer on OK.
				fd.Font = mainFont == null ? txtMainTitle.Font : mainFont;
				if (fd.ShowDialog(this) == DialogResult.OK)
				{
					mainFont = fd.Font;
					EVRALIX.Common.ControlsHelper.GetTextboxFont(txtMainTitle, mainFont);
				}
			}
		}
		
		/// <summary>
		/// Works the same way as btnMainFont_Click, but for the subtitle and subFont.
		/// </summary>
		private void btnSubFont_Click(object sender, System.EventArgs e)
		{
			if (m_viewer.SubTitle != null)
			{
				FontDialog fd = new FontDialog();
				fd.Font = subFont == null ? txtSubTitle.Font : subFont;
				if (fd.ShowDialog(this) == DialogResult.OK)
				{
					subFont = fd.Font;
					EVRALIX.Common.ControlsHelper.GetTextboxFont(txtSubTitle, subFont);
				}
			}
		}

		/// <summary>
		/// Runs on the colour box's ForeColorChanged event, as wired in InitializeComponent.
		/// </summary>
		private void mainColorBox_ForeColorChanged(object sender, System.EventArgs e)
		{
			// Keeps the textbox colour in step with the chosen title colour as a live preview.
			txtMainTitle.ForeColor = mainTitleColorBox.Color;
		}

		/// <summary>
		/// Does the same preview for the subtitle textbox.
		/// </summary>
		private void subColorBox_ForeColorChanged(object sender, System.EventArgs e)
		{
			txtSubTitle.ForeColor = subTitleColorBox.Color;
		}

		/// <summary>
		/// This button is labelled "Time" and edits the legend's TimeFont.
		/// </summary>
		private void btnLegendHeader_Click(object sender, System.EventArgs e)
		{
			// This guard turns the click into a no-op on an instance made with the parameterless
			// constructor.
			if (m_legend != null)
			{
				FontDialog fd = new FontDialog();
				// Unlike the titles, legend fonts are written straight to the legend when the font
				// dialog closes with OK, so Cancel on this form does not undo them.
				fd.Font = m_legend.TimeFont;
				if (fd.ShowDialog(this) == DialogResult.OK)
				{
					m_legend.TimeFont = fd.Font;
				}
			}
		}

		/// <summary>
		/// This button is labelled "Text" and edits the legend's TextFont. It follows the same
		/// immediate-write path as the Time button.
		/// </summary>
		private void btnLegendText_Click(object sender, System.EventArgs e)
		{
			if (m_legend != null)
			{
				FontDialog fd = new FontDialog();
				fd.Font = m_legend.TextFont;
				if (fd.ShowDialog(this) == DialogResult.OK)
				{
					m_legend.TextFont = fd.Font;
				}
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class still runs in both cases, so it can release its window handle.
			base.Dispose( disposing );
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
			this.grpENScales = new System.Windows.Forms.GroupBox();
			this.txtAngle = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtNorthing = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtEasting = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnMainFont = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.txtMainTitle = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkSubTitleShow = new System.Windows.Forms.CheckBox();
			this.chkMainTitleShow = new System.Windows.Forms.CheckBox();
			this.subTitleColorBox = new EVRALIX.Common.Graphics.Controls.ColorBox();
			this.mainTitleColorBox = new EVRALIX.Common.Graphics.Controls.ColorBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnSubFont = new System.Windows.Forms.Button();
			this.txtSubTitle = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkLegendTimeShow = new System.Windows.Forms.CheckBox();
			this.chkLegendShow = new System.Windows.Forms.CheckBox();
			this.btnLegendText = new System.Windows.Forms.Button();
			this.btnLegendHeader = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.colorboxBackground = new EVRALIX.Common.Graphics.Controls.ColorBox();
			this.grpENScales.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(542, 150);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(542, 105);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// grpENScales
			//
			this.grpENScales.Controls.Add(this.txtAngle);
			this.grpENScales.Controls.Add(this.label4);
			this.grpENScales.Controls.Add(this.txtNorthing);
			this.grpENScales.Controls.Add(this.label1);
			this.grpENScales.Controls.Add(this.txtEasting);
			this.grpENScales.Controls.Add(this.label3);
			this.grpENScales.Location = new System.Drawing.Point(10, 89);
			this.grpENScales.Name = "grpENScales";
			this.grpENScales.Size = new System.Drawing.Size(260, 95);
			this.grpENScales.TabIndex = 1;
			this.grpENScales.TabStop = false;
			this.grpENScales.Text = "E/N Scales Modifiers";
			//
			// txtAngle
			//
			this.txtAngle.Location = new System.Drawing.Point(195, 67);
			this.txtAngle.Name = "txtAngle";
			this.txtAngle.Size = new System.Drawing.Size(51, 20);
			this.txtAngle.TabIndex = 6;
			this.txtAngle.Text = "0";
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(8, 66);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(185, 20);
			this.label4.TabIndex = 5;
			this.label4.Text = "Rotation Angle (°):";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// txtNorthing
			//
			this.txtNorthing.Location = new System.Drawing.Point(195, 43);
			this.txtNorthing.Name = "txtNorthing";
			this.txtNorthing.Size = new System.Drawing.Size(51, 20);
			this.txtNorthing.TabIndex = 4;
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(9, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = "Northing Scale Modifier:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// txtEasting
			//
			this.txtEasting.Location = new System.Drawing.Point(195, 19);
			this.txtEasting.Name = "txtEasting";
			this.txtEasting.Size = new System.Drawing.Size(51, 20);
			this.txtEasting.TabIndex = 2;
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(9, 18);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 20);
			this.label3.TabIndex = 1;
			this.label3.Text = "Easting Scale Modifier:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// btnMainFont
			//
			this.btnMainFont.Location = new System.Drawing.Point(433, 18);
			this.btnMainFont.Name = "btnMainFont";
			this.btnMainFont.Size = new System.Drawing.Size(45, 23);
			this.btnMainFont.TabIndex = 4;
			this.btnMainFont.Text = "Font";
			this.btnMainFont.UseVisualStyleBackColor = true;
			this.btnMainFont.Click += new System.EventHandler(this.btnMainFont_Click);
			//
			// label9
			//
			this.label9.Location = new System.Drawing.Point(6, 19);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(83, 20);
			this.label9.TabIndex = 1;
			this.label9.Text = "Main Title:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// txtMainTitle
			//
			this.txtMainTitle.Location = new System.Drawing.Point(94, 19);
			this.txtMainTitle.Name = "txtMainTitle";
			this.txtMainTitle.Size = new System.Drawing.Size(285, 20);
			this.txtMainTitle.TabIndex = 2;
			this.txtMainTitle.Text = "Sample";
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
			this.groupBox1.Location = new System.Drawing.Point(10, 11);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(607, 71);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Titles";
			//
			// chkSubTitleShow
			//
			this.chkSubTitleShow.AutoSize = true;
			this.chkSubTitleShow.Location = new System.Drawing.Point(486, 45);
			this.chkSubTitleShow.Name = "chkSubTitleShow";
			this.chkSubTitleShow.Size = new System.Drawing.Size(56, 17);
			this.chkSubTitleShow.TabIndex = 10;
			this.chkSubTitleShow.Text = "Visible";
			this.chkSubTitleShow.UseVisualStyleBackColor = true;
			//
			// chkMainTitleShow
			//
			this.chkMainTitleShow.AutoSize = true;
			this.chkMainTitleShow.Location = new System.Drawing.Point(486, 21);
			this.chkMainTitleShow.Name = "chkMainTitleShow";
			this.chkMainTitleShow.Size = new System.Drawing.Size(56, 17);
			this.chkMainTitleShow.TabIndex = 5;
			this.chkMainTitleShow.Text = "Visible";
			this.chkMainTitleShow.UseVisualStyleBackColor = true;
			//
			// subTitleColorBox
			//
			this.subTitleColorBox.AnchorSize = new System.Drawing.Size(44, 21);
			this.subTitleColorBox.BackColor = System.Drawing.Color.White;
			this.subTitleColorBox.Color = System.Drawing.Color.Transparent;
			this.subTitleColorBox.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
			this.subTitleColorBox.Location = new System.Drawing.Point(383, 43);
			this.subTitleColorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
			this.subTitleColorBox.Name = "subTitleColorBox";
			this.subTitleColorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
			this.subTitleColorBox.Size = new System.Drawing.Size(44, 21);
			this.subTitleColorBox.TabIndex = 8;
			this.subTitleColorBox.ForeColorChanged += new System.EventHandler(this.subColorBox_ForeColorChanged);
			//
			// mainTitleColorBox
			//
			this.mainTitleColorBox.AnchorSize = new System.Drawing.Size(44, 21);
			this.mainTitleColorBox.BackColor = System.Drawing.Color.White;
			this.mainTitleColorBox.Color = System.Drawing.Color.Transparent;
			this.mainTitleColorBox.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
			this.mainTitleColorBox.Location = new System.Drawing.Point(383, 19);
			this.mainTitleColorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
			this.mainTitleColorBox.Name = "mainTitleColorBox";
			this.mainTitleColorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
			this.mainTitleColorBox.Size = new System.Drawing.Size(44, 21);
			this.mainTitleColorBox.TabIndex = 3;
			this.mainTitleColorBox.ForeColorChanged += new System.EventHandler(this.mainColorBox_ForeColorChanged);
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(6, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(83, 20);
			this.label2.TabIndex = 6;
			this.label2.Text = "Sub Title:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// btnSubFont
			//
			this.btnSubFont.Location = new System.Drawing.Point(433, 42);
			this.btnSubFont.Name = "btnSubFont";
			this.btnSubFont.Size = new System.Drawing.Size(45, 23);
			this.btnSubFont.TabIndex = 9;
			this.btnSubFont.Text = "Font";
			this.btnSubFont.UseVisualStyleBackColor = true;
			this.btnSubFont.Click += new System.EventHandler(this.btnSubFont_Click);
			//
			// txtSubTitle
			//
			this.txtSubTitle.Location = new System.Drawing.Point(94, 43);
			this.txtSubTitle.Name = "txtSubTitle";
			this.txtSubTitle.Size = new System.Drawing.Size(285, 20);
			this.txtSubTitle.TabIndex = 7;
			this.txtSubTitle.Text = "Sample";
			//
			// groupBox2
			//
			this.groupBox2.Controls.Add(this.chkLegendTimeShow);
			this.groupBox2.Controls.Add(this.chkLegendShow);
			this.groupBox2.Controls.Add(this.btnLegendText);
			this.groupBox2.Controls.Add(this.btnLegendHeader);
			this.groupBox2.Location = new System.Drawing.Point(275, 89);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.groupBox2.Size = new System.Drawing.Size(162, 95);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Legend Fonts";
			//
			// chkLegendTimeShow
			//
			this.chkLegendTimeShow.AutoSize = true;
			this.chkLegendTimeShow.Location = new System.Drawing.Point(97, 21);
			this.chkLegendTimeShow.Name = "chkLegendTimeShow";
			this.chkLegendTimeShow.Size = new System.Drawing.Size(56, 17);
			this.chkLegendTimeShow.TabIndex = 12;
			this.chkLegendTimeShow.Text = "Visible";
			this.chkLegendTimeShow.UseVisualStyleBackColor = true;
			//
			// chkLegendShow
			//
			this.chkLegendShow.AutoSize = true;
			this.chkLegendShow.Location = new System.Drawing.Point(16, 67);
			this.chkLegendShow.Name = "chkLegendShow";
			this.chkLegendShow.Size = new System.Drawing.Size(95, 17);
			this.chkLegendShow.TabIndex = 11;
			this.chkLegendShow.Text = "Visible Legend";
			this.chkLegendShow.UseVisualStyleBackColor = true;
			//
			// btnLegendText
			//
			this.btnLegendText.Location = new System.Drawing.Point(16, 40);
			this.btnLegendText.Name = "btnLegendText";
			this.btnLegendText.Size = new System.Drawing.Size(75, 23);
			this.btnLegendText.TabIndex = 2;
			this.btnLegendText.Text = "Text";
			this.btnLegendText.UseVisualStyleBackColor = true;
			this.btnLegendText.Click += new System.EventHandler(this.btnLegendText_Click);
			//
			// btnLegendHeader
			//
			this.btnLegendHeader.Location = new System.Drawing.Point(16, 16);
			this.btnLegendHeader.Name = "btnLegendHeader";
			this.btnLegendHeader.Size = new System.Drawing.Size(75, 23);
			this.btnLegendHeader.TabIndex = 1;
			this.btnLegendHeader.Text = "Time";
			this.btnLegendHeader.UseVisualStyleBackColor = true;
			this.btnLegendHeader.Click += new System.EventHandler(this.btnLegendHeader_Click);
			//
			// groupBox3
			//
			this.groupBox3.Controls.Add(this.colorboxBackground);
			this.groupBox3.Location = new System.Drawing.Point(443, 93);
			this.groupBox3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.groupBox3.Size = new System.Drawing.Size(88, 95);
			this.groupBox3.TabIndex = 12;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Background";
			//
			// colorboxBackground
			//
			this.colorboxBackground.AnchorSize = new System.Drawing.Size(58, 21);
			this.colorboxBackground.BackColor = System.Drawing.Color.White;
			this.colorboxBackground.Color = System.Drawing.Color.Transparent;
			this.colorboxBackground.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
			this.colorboxBackground.Location = new System.Drawing.Point(14, 24);
			this.colorboxBackground.Margin = new System.Windows.Forms.Padding(2, 2, 2, 4);
			this.colorboxBackground.Name = "colorboxBackground";
			this.colorboxBackground.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
			this.colorboxBackground.Size = new System.Drawing.Size(58, 21);
			this.colorboxBackground.TabIndex = 9;
			//
			// frmView2DSettings
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(629, 194);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.grpENScales);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmView2DSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "2DH View Settings";
			this.grpENScales.ResumeLayout(false);
			this.grpENScales.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
