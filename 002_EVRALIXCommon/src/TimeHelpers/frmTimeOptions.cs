/*
 * A modal settings dialog that copies a TimeArray's calendar, precision, format, animation,
 * time-source and tolerance settings into its controls when it is built. It writes them back only
 * from the OK click handler, so Cancel leaves the TimeArray unchanged. The constructor creates the
 * controls, may then hide the time-options group and shrink the form, and finally loads the
 * values. A null TimeArray makes both loading and saving do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.TimeSeries;

namespace EVRALIX.Common.TimeHelpers
{
    public class frmTimeOptions : Form
    {
        #region Form variables

        /// <summary>
        /// The TimeArray whose properties are read by ShowValues and assigned by GetValues.
        /// </summary>
        private TimeArray m_time = null;

        private System.ComponentModel.IContainer components;
        private GroupBox grpTimeFormat;
        private TextBox txtFormat;
        private NumericUpDown nudPrec;
        private Label label2;
        private Label label1;
        private RadioButton rdbGregorian;
        private RadioButton rdbJulian;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox grpAnimation;
        private NumericUpDown nudFrameDelay;
        private Label label3;
        private NumericUpDown nudSnapshotSkip;
        private Label label4;
        private RadioButton rdbTimeWS;
        private RadioButton rdbTimeLayer;
        private GroupBox grpTimeOptions;
        #endregion

        #region Constructor
        public frmTimeOptions(TimeArray time, bool isMainForm)
        {
            this.InitializeComponent();
            m_time = time;

            // Must follow InitializeComponent, because it moves controls created there.
            this.ChangeForm(isMainForm);
            this.ShowValues();
        }
        #endregion

        #region Form Modification

        TextBox txtTimeTolerance;
        Label label5;

        private void ChangeForm(bool isMainForm)
        {
            if (isMainForm)
                return;

            // In the non-main layout the animation group takes the hidden group's Top of 103 in
            // place of 186. With a height of 90 the buttons move to 103 + 90 + 5 = 198.
            int v0 = 5; //vertical space

            //move the animation setting form up - Expand Box style
            this.grpTimeOptions.Visible = false;
            this.grpAnimation.Top = this.grpTimeOptions.Top;

            // Move the Button down
            this.btnOK.Top = this.grpAnimation.Top + this.grpAnimation.Height + v0;
            this.btnCancel.Top = this.btnOK.Top;

            //size of not-visible form, including all frame (header, boarders, title ...)
            int diff = Height - ClientRectangle.Height;
            Height = diff + this.btnOK.Top + this.btnOK.Height + v0;
        }
        #endregion

        #region Get and Show value operation
        private void ShowValues()
        {
            if (m_time == null)
                return;

            bool isjulian = m_time.IsJulian;

            this.rdbGregorian.Checked = !isjulian;
            this.rdbJulian.Checked = isjulian;
            // Setting NumericUpDown.Value throws if the value lies outside the control's range.
            // That range is 0 to 100 by default, and the snapshot skip control starts at 1.
            this.nudPrec.Value = m_time.Precision;
            this.txtFormat.Text = m_time.Format;
            
            this.nudSnapshotSkip.Value = m_time.SnapshotSkip;
            // FrameDelay is a double, so it is converted to decimal for the control, which shows
            // three decimal places.
            this.nudFrameDelay.Value = (decimal)m_time.FrameDelay;
            
           
            this.rdbTimeWS.Checked = m_time.IsTimeWS;
            this.rdbTimeLayer.Checked = !m_time.IsTimeWS;

            // The text uses the current culture, and GetValues parses it back with that same
            // culture.
            this.txtTimeTolerance.Text = m_time.Tolerance.ToString();
        }

        private void GetValues()
        {
            if (m_time == null)
                return;

            m_time.IsJulian = this.rdbJulian.Checked;
            m_time.Precision = (int)this.nudPrec.Value;
            m_time.Format = this.txtFormat.Text;
            m_time.SnapshotSkip = (int)this.nudSnapshotSkip.Value;
            m_time.FrameDelay = (double)this.nudFrameDelay.Value;
            m_time.IsTimeWS = this.rdbTimeWS.Checked;

            double t = 0;
            // If parsing fails, t stays 0, so text such as "abc" saves a tolerance of 0.
            double.TryParse(txtTimeTolerance.Text, out t);
            m_time.Tolerance = t;
        }
        #endregion

        #region Form controls events
        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK has DialogResult.OK, so the dialog closes after this handler; the values are
            // written before the caller sees the result.
            GetValues();
        }

        private void rdbJulian_CheckedChanged(object sender, EventArgs e)
        {
            // Both calendar radio buttons share this handler. Their Tag strings pick the branch:
            // "0" (Julian) enables precision and disables format, and "1" (Gregorian) does the
            // reverse.
            int id = Convert.ToInt16((sender as RadioButton).Tag);

            if (id == 0)
            {
                this.nudPrec.Enabled = true;
                this.txtFormat.Enabled = false;
            }
            else
            {
                this.nudPrec.Enabled = false;
                this.txtFormat.Enabled = true;
            }
        }

        private void rdbTimeWS_CheckedChanged(object sender, EventArgs e)
        {
            bool focus = this.rdbTimeWS.Focused;
        }

        private void rdbTimeLayer_CheckedChanged(object sender, EventArgs e)
        {
            bool focus = this.rdbTimeLayer.Focused;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTimeOptions));
            this.grpTimeFormat = new System.Windows.Forms.GroupBox();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.nudPrec = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rdbGregorian = new System.Windows.Forms.RadioButton();
            this.rdbJulian = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpAnimation = new System.Windows.Forms.GroupBox();
            this.nudFrameDelay = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudSnapshotSkip = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.rdbTimeWS = new System.Windows.Forms.RadioButton();
            this.rdbTimeLayer = new System.Windows.Forms.RadioButton();
            this.grpTimeOptions = new System.Windows.Forms.GroupBox();
            this.txtTimeTolerance = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.grpTimeFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrec)).BeginInit();
            this.grpAnimation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSnapshotSkip)).BeginInit();
            this.grpTimeOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTimeFormat
            // 
            this.grpTimeFormat.Controls.Add(this.txtFormat);
            this.grpTimeFormat.Controls.Add(this.nudPrec);
            this.grpTimeFormat.Controls.Add(this.label2);
            this.grpTimeFormat.Controls.Add(this.label1);
            this.grpTimeFormat.Controls.Add(this.rdbGregorian);
            this.grpTimeFormat.Controls.Add(this.rdbJulian);
            this.grpTimeFormat.Location = new System.Drawing.Point(11, 11);
            this.grpTimeFormat.Margin = new System.Windows.Forms.Padding(2);
            this.grpTimeFormat.Name = "grpTimeFormat";
            this.grpTimeFormat.Padding = new System.Windows.Forms.Padding(2);
            this.grpTimeFormat.Size = new System.Drawing.Size(428, 88);
            this.grpTimeFormat.TabIndex = 1;
            this.grpTimeFormat.TabStop = false;
            this.grpTimeFormat.Text = "Time Format";
            // 
            // txtFormat
            // 
            this.txtFormat.Enabled = false;
            this.txtFormat.Location = new System.Drawing.Point(278, 53);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(2);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.Size = new System.Drawing.Size(132, 23);
            this.txtFormat.TabIndex = 6;
            // 
            // nudPrec
            // 
            this.nudPrec.Location = new System.Drawing.Point(278, 21);
            this.nudPrec.Margin = new System.Windows.Forms.Padding(2);
            this.nudPrec.Name = "nudPrec";
            this.nudPrec.Size = new System.Drawing.Size(48, 23);
            this.nudPrec.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(163, 53);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Format:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(163, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Precision:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbGregorian
            // 
            this.rdbGregorian.AutoSize = true;
            this.rdbGregorian.Location = new System.Drawing.Point(12, 54);
            this.rdbGregorian.Margin = new System.Windows.Forms.Padding(2);
            this.rdbGregorian.Name = "rdbGregorian";
            this.rdbGregorian.Size = new System.Drawing.Size(104, 19);
            this.rdbGregorian.TabIndex = 2;
            this.rdbGregorian.Tag = "1";
            this.rdbGregorian.Text = "Gregorian Date";
            this.rdbGregorian.UseVisualStyleBackColor = true;
            this.rdbGregorian.CheckedChanged += new System.EventHandler(this.rdbJulian_CheckedChanged);
            // 
            // rdbJulian
            // 
            this.rdbJulian.AutoSize = true;
            this.rdbJulian.Checked = true;
            this.rdbJulian.Location = new System.Drawing.Point(12, 21);
            this.rdbJulian.Margin = new System.Windows.Forms.Padding(2);
            this.rdbJulian.Name = "rdbJulian";
            this.rdbJulian.Size = new System.Drawing.Size(82, 19);
            this.rdbJulian.TabIndex = 1;
            this.rdbJulian.TabStop = true;
            this.rdbJulian.Tag = "0";
            this.rdbJulian.Text = "Julian Date";
            this.rdbJulian.UseVisualStyleBackColor = true;
            this.rdbJulian.CheckedChanged += new System.EventHandler(this.rdbJulian_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(221, 289);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 26);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(350, 289);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpAnimation
            // 
            this.grpAnimation.Controls.Add(this.nudFrameDelay);
            this.grpAnimation.Controls.Add(this.label3);
            this.grpAnimation.Controls.Add(this.nudSnapshotSkip);
            this.grpAnimation.Controls.Add(this.label4);
            this.grpAnimation.Location = new System.Drawing.Point(11, 186);
            this.grpAnimation.Margin = new System.Windows.Forms.Padding(2);
            this.grpAnimation.Name = "grpAnimation";
            this.grpAnimation.Padding = new System.Windows.Forms.Padding(2);
            this.grpAnimation.Size = new System.Drawing.Size(428, 90);
            this.grpAnimation.TabIndex = 3;
            this.grpAnimation.TabStop = false;
            this.grpAnimation.Text = "Animation Settings";
            // 
            // nudFrameDelay
            // 
            this.nudFrameDelay.DecimalPlaces = 3;
            this.nudFrameDelay.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudFrameDelay.Location = new System.Drawing.Point(278, 58);
            this.nudFrameDelay.Margin = new System.Windows.Forms.Padding(2);
            this.nudFrameDelay.Name = "nudFrameDelay";
            this.nudFrameDelay.Size = new System.Drawing.Size(58, 23);
            this.nudFrameDelay.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 58);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(263, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "Frame Delay (sec):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudSnapshotSkip
            // 
            this.nudSnapshotSkip.Location = new System.Drawing.Point(278, 30);
            this.nudSnapshotSkip.Margin = new System.Windows.Forms.Padding(2);
            this.nudSnapshotSkip.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSnapshotSkip.Name = "nudSnapshotSkip";
            this.nudSnapshotSkip.Size = new System.Drawing.Size(58, 23);
            this.nudSnapshotSkip.TabIndex = 2;
            this.nudSnapshotSkip.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 30);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(263, 23);
            this.label4.TabIndex = 1;
            this.label4.Text = "Snapshot Skip:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbTimeWS
            // 
            this.rdbTimeWS.AutoSize = true;
            this.rdbTimeWS.Checked = true;
            this.rdbTimeWS.Location = new System.Drawing.Point(12, 19);
            this.rdbTimeWS.Margin = new System.Windows.Forms.Padding(2);
            this.rdbTimeWS.Name = "rdbTimeWS";
            this.rdbTimeWS.Size = new System.Drawing.Size(141, 19);
            this.rdbTimeWS.TabIndex = 1;
            this.rdbTimeWS.TabStop = true;
            this.rdbTimeWS.Tag = "0";
            this.rdbTimeWS.Text = "Time of Water Surface";
            this.rdbTimeWS.UseVisualStyleBackColor = true;
            this.rdbTimeWS.CheckedChanged += new System.EventHandler(this.rdbTimeWS_CheckedChanged);
            // 
            // rdbTimeLayer
            // 
            this.rdbTimeLayer.AutoSize = true;
            this.rdbTimeLayer.Location = new System.Drawing.Point(227, 19);
            this.rdbTimeLayer.Margin = new System.Windows.Forms.Padding(2);
            this.rdbTimeLayer.Name = "rdbTimeLayer";
            this.rdbTimeLayer.Size = new System.Drawing.Size(139, 19);
            this.rdbTimeLayer.TabIndex = 2;
            this.rdbTimeLayer.Tag = "1";
            this.rdbTimeLayer.Text = "Time of selected layer";
            this.rdbTimeLayer.UseVisualStyleBackColor = true;
            this.rdbTimeLayer.CheckedChanged += new System.EventHandler(this.rdbTimeLayer_CheckedChanged);
            // 
            // grpTimeOptions
            // 
            this.grpTimeOptions.Controls.Add(this.txtTimeTolerance);
            this.grpTimeOptions.Controls.Add(this.rdbTimeWS);
            this.grpTimeOptions.Controls.Add(this.rdbTimeLayer);
            this.grpTimeOptions.Controls.Add(this.label5);
            this.grpTimeOptions.Location = new System.Drawing.Point(11, 103);
            this.grpTimeOptions.Margin = new System.Windows.Forms.Padding(2);
            this.grpTimeOptions.Name = "grpTimeOptions";
            this.grpTimeOptions.Padding = new System.Windows.Forms.Padding(2);
            this.grpTimeOptions.Size = new System.Drawing.Size(428, 77);
            this.grpTimeOptions.TabIndex = 2;
            this.grpTimeOptions.TabStop = false;
            this.grpTimeOptions.Text = "Time Options";
            // 
            // txtTimeTolerance
            // 
            this.txtTimeTolerance.Location = new System.Drawing.Point(278, 48);
            this.txtTimeTolerance.Margin = new System.Windows.Forms.Padding(2);
            this.txtTimeTolerance.Name = "txtTimeTolerance";
            this.txtTimeTolerance.Size = new System.Drawing.Size(58, 23);
            this.txtTimeTolerance.TabIndex = 4;
            this.txtTimeTolerance.Text = "1";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(44, 48);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(230, 23);
            this.label5.TabIndex = 3;
            this.label5.Text = "Time Tolerance (minutes):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmTimeOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(451, 328);
            this.Controls.Add(this.grpTimeOptions);
            this.Controls.Add(this.grpAnimation);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpTimeFormat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTimeOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Time Control Settings";
            this.grpTimeFormat.ResumeLayout(false);
            this.grpTimeFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrec)).EndInit();
            this.grpAnimation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSnapshotSkip)).EndInit();
            this.grpTimeOptions.ResumeLayout(false);
            this.grpTimeOptions.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
