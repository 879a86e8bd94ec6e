/*
 * Edits the view settings of a View2D, a ViewSettings and an EE_Legend. The three-argument
 * constructor copies their current values into the controls, and the OK handler writes the edited
 * values back to the same objects. Cancel writes nothing back, since only OK has a click handler.
 * The two font buttons change the legend straight away, so a font picked before Cancel still
 * stays.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Settings dialog for 2D Horizontal Plane Visualization
    /// </summary>
    public class frmView2DSettings : frmBase
    {
        #region Protected Fields

        /// <summary>
        /// Held from construction so that OK can write to the same objects the dialog was loaded
        /// from.
        /// </summary>
        protected View2D            m_viewer;
        protected ViewSettings      m_viewSettings;
        protected EE_Legend         m_legend;

        #endregion

        #region Controls

        private IContainer components;
        private EVRALIX.Common.Graphics.Controls.ucTitleSettings titleSettings;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpENScales;
        private TextBox txtNorthing;
        private Label label1;
        private TextBox txtEasting;
        private Label label3;
        private TextBox txtAngle;
        private Label label4;
        private GroupBox groupBox2;
        private Button btnLegendText;
        private Button btnLegendHeader;
        private GroupBox groupBox3;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorboxBackground;
        private CheckBox chkLegendShow;
        private CheckBox chkLegendTimeShow;

        #endregion

        #region Constructors

        public frmView2DSettings(View2D viewer, ViewSettings viewSettings, EVRALIX.EE_Legend legend)
        {
            InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);

            m_viewer              = viewer;
            m_viewSettings        = viewSettings;
            m_legend              = legend;

            // The numbers are shown with ToString and read back with float.TryParse, both in the
            // current culture, so an unedited box reads back as the same value.
            txtEasting.Text       = m_viewer.EastExaggeration.ToString();
            txtNorthing.Text      = m_viewer.NorthExaggeration.ToString();
            txtAngle.Text         = m_viewer.Angle.ToString();

            titleSettings.LoadFrom(m_viewSettings);

            colorboxBackground.Color   = m_viewSettings.BackgroundColor;

            chkLegendShow.Checked      = m_legend.Visible;
            chkLegendTimeShow.Checked  = m_legend.ShowTime;
        }

        /// <summary>
        /// Builds only the controls and loads no values, so the boxes keep their designer defaults
        /// (the angle box shows "0").
        /// </summary>
        public frmView2DSettings()
        {
            InitializeComponent();
        }

        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            var temp = 0F;

            // A scale box that fails to parse keeps the viewer's previous value.
            if (float.TryParse(txtEasting.Text, out var eScale))
                m_viewer.EastExaggeration  = eScale;
            if (float.TryParse(txtNorthing.Text, out var nScale))
                m_viewer.NorthExaggeration = nScale;

            // Unlike the scale boxes, the angle is always written: a failed parse leaves temp at
            // 0, so entering "abc" sets the viewer's angle to 0.
            float.TryParse(txtAngle.Text, out temp);

            m_viewer.Angle            = temp;

            // Title settings are written back here through the title control, so they share OK's
            // apply-or-discard behaviour.
            titleSettings.ApplyTo(m_viewSettings);

            m_viewSettings.BackgroundColor  = colorboxBackground.Color;

            m_legend.Visible                = chkLegendShow.Checked;
            m_legend.ShowTime               = chkLegendTimeShow.Checked;
        }

        private void btnLegendHeader_Click(object sender, EventArgs e)
        {
            if (this.m_legend != null)
            {
                // The chosen font is written to the legend as soon as the font dialog returns OK,
                // not when this dialog's OK is clicked.
                var dlgFont = new FontDialog();

                dlgFont.Font = this.m_legend.TimeFont;
                if (dlgFont.ShowDialog(this) == DialogResult.OK)
                {
                    this.m_legend.TimeFont = dlgFont.Font;
                }
            } // END IF
        }

        private void btnLegendText_Click(object sender, EventArgs e)
        {
            if (this.m_legend != null)
            {
                // As with the time font, the text font takes effect at once and is not rolled back
                // by Cancel.
                var dlgFont = new FontDialog();

                dlgFont.Font = this.m_legend.TextFont;
                if (dlgFont.ShowDialog(this) == DialogResult.OK)
                {
                    this.m_legend.TextFont = dlgFont.Font;
                }
            } // END IF
        }

        #region Dispose/Initialize

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.titleSettings = new EVRALIX.Common.Graphics.Controls.ucTitleSettings();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpENScales = new System.Windows.Forms.GroupBox();
            this.txtAngle = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtNorthing = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtEasting = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkLegendTimeShow = new System.Windows.Forms.CheckBox();
            this.chkLegendShow = new System.Windows.Forms.CheckBox();
            this.btnLegendText = new System.Windows.Forms.Button();
            this.btnLegendHeader = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.colorboxBackground = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.grpENScales.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleSettings
            // 
            this.titleSettings.Location = new System.Drawing.Point(10, 11);
            this.titleSettings.Name = "titleSettings";
            this.titleSettings.Size = new System.Drawing.Size(607, 92);
            this.titleSettings.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(542, 171);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(542, 126);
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
            this.grpENScales.Location = new System.Drawing.Point(10, 110);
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
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkLegendTimeShow);
            this.groupBox2.Controls.Add(this.chkLegendShow);
            this.groupBox2.Controls.Add(this.btnLegendText);
            this.groupBox2.Controls.Add(this.btnLegendHeader);
            this.groupBox2.Location = new System.Drawing.Point(275, 110);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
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
            this.groupBox3.Location = new System.Drawing.Point(443, 110);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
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
            this.ClientSize = new System.Drawing.Size(629, 215);
            this.Controls.Add(this.titleSettings);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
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
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
