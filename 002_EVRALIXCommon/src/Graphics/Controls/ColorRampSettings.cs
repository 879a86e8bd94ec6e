/*
 * A WinForms user control that edits a ColorRamp through a group of child controls. SetValues
 * copies a ramp into the controls and stores it in m_scheme, and GetValues writes the control
 * values into the ramp selected in the combo box, which then becomes m_scheme. The ColorRamp
 * property routes every get and set through these two methods. Checkbox and combo handlers keep
 * the controls consistent: auto range locks the manual limits and range colors, use-ramp swaps the
 * ramp list for a single color, and a new ramp or reversal resets the under and over colors to the
 * ramp's end colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Provides a user control interface for manipulating ColorRampSettings values
    /// </summary>
    public class ColorRampSettings : UserControl
    {
        #region Members

        /// <summary>
        /// Last ramp passed to SetValues or built by GetValues; GetValues returns null until a ramp
        /// has been set, and the auto-range handler skips it while it is null.
        /// </summary>
        protected ColorRamp m_scheme;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpColorRamp;
        private System.Windows.Forms.TrackBar trackBarOpacity;
        private ColorBox cbxSingleColor;
        private ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.CheckBox chkUseRamp;
        private System.Windows.Forms.CheckBox chkReverse;
        private ColorBox cbxOver;
        private ColorBox colorbxDry;
        private ColorBox cbxUnder;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ColorRampSettings()
        {
            // Must run before SetToolTips, which attaches tooltips to the controls created here.
            InitializeComponent();

            SetToolTips();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or set the ColorRampSettings
        /// </summary>
        public ColorRamp ColorRamp
        {
            // Reading this property is not a plain read: GetValues writes the control values into
            // the combo's selected ramp and makes it the stored ramp.
            get { return GetValues(); }
            set { SetValues(value); }
        }

        /// <summary>
        /// Gets or sets the Caption property associated with the GroupBox
        /// </summary>
        public string Caption
        {
            get { return grpColorRamp.Text; }
            set { grpColorRamp.Text = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// sets the range used in the color ramp (does not autorange)
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public void SetRange(double minValue, double maxValue)
        {
            // Only the text changes; GetValues applies it later, and only when auto range is off
            // and max exceeds min.
            txtMinVal.Text = minValue.ToString();
            txtMaxVal.Text = maxValue.ToString();
        }

        /// <summary>
        /// Private method used to set the dialog controls to match values in the color ramp
        /// </summary>
        /// <param name="scheme"></param>
        private void SetValues(ColorRamp scheme)
        {
            if (scheme != null)
            {
                // Stored first because setting chkAutoRange below can raise its handler, which
                // reads m_scheme's limits.
                m_scheme = scheme;

                cbxColorRamp.ColorRamp = m_scheme;

                chkAutoRange.Checked = m_scheme.IsAuto;
                chkReverse.Checked = m_scheme.IsReverse;

                // The range colors are assigned after chkReverse because a change to that box
                // raises UpdateUnderOverColors, which would replace them with the ramp's end
                // colors.
                colorbxDry.Color = m_scheme.MissingColor;
                cbxUnder.Color = m_scheme.UnderColor;
                cbxOver.Color = m_scheme.OverColor;

                cbxSingleColor.Color = m_scheme.SingleColor;

                // Visibility is also set directly, because the chkUseRamp handler only runs when
                // Checked actually changes.
                if (m_scheme.Type == ColorFillStyle.SingleColor)
                {
                    chkUseRamp.Checked = false;
                    cbxSingleColor.Visible = true;
                }
                else
                {
                    chkUseRamp.Checked = true;
                    cbxSingleColor.Visible = false;
                }

                // The track bar runs from 0 to 255, and a Value outside its range makes the
                // TrackBar throw ArgumentOutOfRangeException.
                trackBarOpacity.Value = (int)m_scheme.Opacity;

                txtMinVal.Text = m_scheme.MinValue.ToString();
                txtMaxVal.Text = m_scheme.MaxValue.ToString();
            }
        }

        /// <summary>
        /// Private method used to read the dialog controls to set values in the color ramp
        /// </summary>
        /// <returns></returns>
        private ColorRamp GetValues()
        {
            if(m_scheme != null)
            {
                // orginal values
                float oMinVal = m_scheme.MinValue;
                // These limits come from the previously stored ramp, before m_scheme is replaced
                // below, and act as the fallback for bad or skipped input.
                float oMaxVal = m_scheme.MaxValue;
                
                // use the selected scheme
                m_scheme = (ColorRamp)cbxColorRamp.SelectedItem;
                m_scheme.IsReverse = chkReverse.Checked;
                m_scheme.MissingColor = colorbxDry.Color;
                m_scheme.UnderColor = cbxUnder.Color;
                m_scheme.OverColor = cbxOver.Color;
                m_scheme.IsAuto = chkAutoRange.Checked;
                m_scheme.IsVisible = chkUseRamp.Checked;

                // The track bar stays within 0 to 255, so it fits a byte. For example, a value of
                // 128 gives SingleColor an alpha of 128 with the red, green and blue of
                // cbxSingleColor.
                byte intOpacity = (byte)trackBarOpacity.Value;
                Color c = cbxSingleColor.Color;

                m_scheme.SingleColor = Color.FromArgb(intOpacity, c.R, c.G, c.B);
                m_scheme.Opacity = intOpacity;
                // Blended whenever the ramp is used, otherwise a single solid color.
                m_scheme.Type = chkUseRamp.Checked ? ColorFillStyle.Blended : ColorFillStyle.SingleColor;

                float minVal = oMinVal;
                float maxVal = oMaxVal;
                
                // get the manual ranges if not autoranging.
                if (!chkAutoRange.Checked)
                {
                    // Text that fails to parse falls back to the previous limit via the second
                    // argument.
                    minVal = Utilities.ParseFltSafe(txtMinVal.Text, oMinVal, "");
                    maxVal = Utilities.ParseFltSafe(txtMaxVal.Text, oMaxVal, "");

                    // check for unreasonable values, max needs to be greater than min!
                    if (maxVal > minVal)
                    {
                        oMinVal = minVal;
                        oMaxVal = maxVal;
                    }
                }


				// With auto range on, the previous ramp's limits are passed through unchanged.
				m_scheme.SetLimits(oMinVal, oMaxVal);
                

                return m_scheme;
            }

            return null;
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Event used to toggle the allowed inputs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            // These locks mirror GetValues, which ignores the text boxes while auto range is
            // checked.
            txtMinVal.ReadOnly = chkAutoRange.Checked;
            txtMaxVal.ReadOnly = chkAutoRange.Checked;
            cbxUnder.Enabled = !chkAutoRange.Checked;
            cbxOver.Enabled = !chkAutoRange.Checked;


            // Turning auto range on discards typed limits and shows the stored ramp's limits
            // instead; the check skips this before any ramp has been set.
            if (chkAutoRange.Checked && m_scheme != null)
            {
                txtMinVal.Text = m_scheme.MinValue.ToString();
                txtMaxVal.Text = m_scheme.MaxValue.ToString();
            }
        }

        /// <summary>
        /// Toggle visibilty options for this control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkUseRamp_CheckedChanged(object sender, EventArgs e)
        {
            cbxColorRamp.Visible = chkUseRamp.Checked;
            cbxSingleColor.Visible = !chkUseRamp.Checked;
            // Reverse only applies to a ramp, so it is hidden along with the combo box.
            chkReverse.Visible = chkUseRamp.Checked;
        }


        private void UpdateUnderOverColors()
        {
            ColorRamp cs = cbxColorRamp.SelectedItem as ColorRamp;

            // Skips an unselected ramp or an empty blend, leaving the current under and over
            // colors as they are.
            if (cs != null && cs.ColorBlend != null && cs.ColorBlend.Colors.Length > 0)
            {
                int max = cs.ColorBlend.Colors.Length;

                // For example, with blend colors [blue, green, red] the under color is blue and
                // the over color red; reversed, they swap to red and blue.
                cbxUnder.Color = chkReverse.Checked ? cs.ColorBlend.Colors[max - 1] : cs.ColorBlend.Colors[0];
                cbxOver.Color = chkReverse.Checked ? cs.ColorBlend.Colors[0] : cs.ColorBlend.Colors[max - 1];
            }
        }


        /// <summary>
        /// Updates the under/over range colors for the selected color scheme
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUnderOverColors();
        }

        /// <summary>
        /// Updates the under/over range colors when the ramp is reversed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkReverse_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUnderOverColors();
        }

        #endregion

        private void SetToolTips()
        {
            // The ToolTip is not kept in a field; it lives only to serve these controls.
            ToolTip tt = new ToolTip();

            tt.SetToolTip(chkUseRamp, "Display values using a color ramp");
            tt.SetToolTip(chkReverse, "Reverse the color ramp");
            tt.SetToolTip(chkAutoRange, "Using color ramp for all data values");

            tt.SetToolTip(cbxColorRamp, "Color ramp to display data values");
            tt.SetToolTip(txtMinVal, "Minimum value shown using the color ramp");
            tt.SetToolTip(txtMaxVal, "Maximum value shown using the color ramp");

            tt.SetToolTip(cbxUnder, "Color for the values bellow the specified Minimum");
            tt.SetToolTip(cbxOver, "Color for the values above the specified Maximum");
            tt.SetToolTip(colorbxDry, "Color for dry cells/missing data");
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are disposed by the
            // base class through the Controls collection.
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
            this.grpColorRamp = new System.Windows.Forms.GroupBox();
            this.trackBarOpacity = new System.Windows.Forms.TrackBar();
            this.cbxSingleColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.chkUseRamp = new System.Windows.Forms.CheckBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.cbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.colorbxDry = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.grpColorRamp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).BeginInit();
            this.SuspendLayout();
            // 
            // grpColorRamp
            // 
            this.grpColorRamp.Controls.Add(this.trackBarOpacity);
            this.grpColorRamp.Controls.Add(this.cbxSingleColor);
            this.grpColorRamp.Controls.Add(this.cbxColorRamp);
            this.grpColorRamp.Controls.Add(this.label2);
            this.grpColorRamp.Controls.Add(this.txtMaxVal);
            this.grpColorRamp.Controls.Add(this.chkUseRamp);
            this.grpColorRamp.Controls.Add(this.chkReverse);
            this.grpColorRamp.Controls.Add(this.cbxOver);
            this.grpColorRamp.Controls.Add(this.colorbxDry);
            this.grpColorRamp.Controls.Add(this.cbxUnder);
            this.grpColorRamp.Controls.Add(this.txtMinVal);
            this.grpColorRamp.Controls.Add(this.label10);
            this.grpColorRamp.Controls.Add(this.label8);
            this.grpColorRamp.Controls.Add(this.label4);
            this.grpColorRamp.Controls.Add(this.label9);
            this.grpColorRamp.Controls.Add(this.chkAutoRange);
            this.grpColorRamp.Controls.Add(this.label7);
            this.grpColorRamp.Controls.Add(this.label3);
            this.grpColorRamp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpColorRamp.Location = new System.Drawing.Point(0, 0);
            this.grpColorRamp.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.grpColorRamp.Name = "grpColorRamp";
            this.grpColorRamp.Padding = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.grpColorRamp.Size = new System.Drawing.Size(764, 446);
            this.grpColorRamp.TabIndex = 2;
            this.grpColorRamp.TabStop = false;
            this.grpColorRamp.Text = "Color Ramp Settings";
            // 
            // trackBarOpacity
            // 
            this.trackBarOpacity.AutoSize = false;
            this.trackBarOpacity.Location = new System.Drawing.Point(578, 350);
            this.trackBarOpacity.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.trackBarOpacity.Maximum = 255;
            this.trackBarOpacity.Name = "trackBarOpacity";
            this.trackBarOpacity.Size = new System.Drawing.Size(160, 39);
            this.trackBarOpacity.TabIndex = 18;
            this.trackBarOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // cbxSingleColor
            // 
            this.cbxSingleColor.AnchorSize = new System.Drawing.Size(150, 39);
            this.cbxSingleColor.BackColor = System.Drawing.Color.White;
            this.cbxSingleColor.Color = System.Drawing.Color.White;
            this.cbxSingleColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxSingleColor.Location = new System.Drawing.Point(246, 225);
            this.cbxSingleColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 10);
            this.cbxSingleColor.Name = "cbxSingleColor";
            this.cbxSingleColor.Size = new System.Drawing.Size(150, 39);
            this.cbxSingleColor.TabIndex = 1;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(244, 224);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(494, 40);
            this.cbxColorRamp.TabIndex = 10;
            this.cbxColorRamp.SelectedIndexChanged += new System.EventHandler(this.cbxColorRamp_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(75, 225);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(169, 39);
            this.label2.TabIndex = 9;
            this.label2.Text = "Color Ramp:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(578, 109);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(159, 39);
            this.txtMaxVal.TabIndex = 5;
            // 
            // chkUseRamp
            // 
            this.chkUseRamp.Location = new System.Drawing.Point(79, 168);
            this.chkUseRamp.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkUseRamp.Name = "chkUseRamp";
            this.chkUseRamp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkUseRamp.Size = new System.Drawing.Size(313, 42);
            this.chkUseRamp.TabIndex = 6;
            this.chkUseRamp.Text = "Use Color Ramp";
            this.chkUseRamp.UseVisualStyleBackColor = true;
            this.chkUseRamp.CheckedChanged += new System.EventHandler(this.chkUseRamp_CheckedChanged);
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(566, 168);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(173, 42);
            this.chkReverse.TabIndex = 7;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            this.chkReverse.CheckedChanged += new System.EventHandler(this.chkReverse_CheckedChanged);
            // 
            // cbxOver
            // 
            this.cbxOver.AnchorSize = new System.Drawing.Size(160, 39);
            this.cbxOver.BackColor = System.Drawing.Color.White;
            this.cbxOver.Color = System.Drawing.Color.White;
            this.cbxOver.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxOver.Location = new System.Drawing.Point(578, 290);
            this.cbxOver.Margin = new System.Windows.Forms.Padding(4, 3, 4, 10);
            this.cbxOver.Name = "cbxOver";
            this.cbxOver.Size = new System.Drawing.Size(160, 39);
            this.cbxOver.TabIndex = 14;
            // 
            // colorbxDry
            // 
            this.colorbxDry.AnchorSize = new System.Drawing.Size(152, 39);
            this.colorbxDry.BackColor = System.Drawing.Color.White;
            this.colorbxDry.Color = System.Drawing.Color.White;
            this.colorbxDry.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorbxDry.Location = new System.Drawing.Point(244, 350);
            this.colorbxDry.Margin = new System.Windows.Forms.Padding(4, 3, 4, 10);
            this.colorbxDry.Name = "colorbxDry";
            this.colorbxDry.Size = new System.Drawing.Size(152, 39);
            this.colorbxDry.TabIndex = 16;
            // 
            // cbxUnder
            // 
            this.cbxUnder.AnchorSize = new System.Drawing.Size(152, 39);
            this.cbxUnder.BackColor = System.Drawing.Color.White;
            this.cbxUnder.Color = System.Drawing.Color.White;
            this.cbxUnder.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxUnder.Location = new System.Drawing.Point(244, 290);
            this.cbxUnder.Margin = new System.Windows.Forms.Padding(4, 3, 4, 10);
            this.cbxUnder.Name = "cbxUnder";
            this.cbxUnder.Size = new System.Drawing.Size(152, 39);
            this.cbxUnder.TabIndex = 12;
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(244, 109);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(148, 39);
            this.txtMinVal.TabIndex = 3;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(398, 350);
            this.label10.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(175, 39);
            this.label10.TabIndex = 17;
            this.label10.Text = "Opacity:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(398, 290);
            this.label8.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(175, 39);
            this.label8.TabIndex = 13;
            this.label8.Text = "Over Range:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(410, 109);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(165, 39);
            this.label4.TabIndex = 4;
            this.label4.Text = "Max. Value:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(20, 350);
            this.label9.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(222, 39);
            this.label9.TabIndex = 15;
            this.label9.Text = "No Data Color:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAutoRange.Location = new System.Drawing.Point(32, 46);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoRange.Size = new System.Drawing.Size(363, 42);
            this.chkAutoRange.TabIndex = 0;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(14, 290);
            this.label7.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(230, 39);
            this.label7.TabIndex = 11;
            this.label7.Text = "Under Range Color:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(84, 109);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(157, 39);
            this.label3.TabIndex = 2;
            this.label3.Text = "Min. Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ColorRampSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpColorRamp);
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.Name = "ColorRampSettings";
            this.Size = new System.Drawing.Size(764, 446);
            this.grpColorRamp.ResumeLayout(false);
            this.grpColorRamp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
