/*
 * Shows a dialog that collects settings for a blanking animation on a 3D view: the grid index to
 * blank to, the direction, looping, the step delay, which layers to include, and an optional AVI
 * or MP4 output file. The constructor takes the options object from the view form, sets the index
 * range for the axis chosen by the tag, and fills the controls from the stored values.
 * btnAnimate_Click writes the controls back into that options object. btnAnimate carries
 * DialogResult OK, so the dialog closes after the click unless the handler resets DialogResult to
 * None.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE;

public class frmAnimateBlanking : frmBase
    {
        #region Windows Form Designer generated code

        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// The constructor replaces this with the view form's options, and every handler then reads
        /// and writes that object.
        /// </summary>
        private AnimateBlankingOptions m_options = new AnimateBlankingOptions();
        /// <summary>
        /// Must run InitializeComponent first, because the title is built from the designer Text
        /// "Animate Blanking" and the controls must exist before they are filled.
        /// </summary>
        public frmAnimateBlanking(frmView3D form, EVRALIX.EFDC.Model model, int tag)
        {
            //
            // Required for Windows Form Designer support
            //			
            InitializeComponent();
            m_options = form.AnimateBlankingOptions;
            // A VideoOptions object is created when missing so the FileName reads below cannot
            // dereference null.
            if (m_options.VideoOptions == null)
                m_options.VideoOptions = new EVRALIX.Common.Graphics.Settings.VideoSetting();
            m_options.Index = tag;
            m_model = model;
            string txt = this.Text + " (";
            // The tag picks the axis, for example tag 2 with JC = 50 gives the title "Animate
            // Blanking (J Index)" and a range of 3 to 50, while tag 3 starts the range at 1.
            switch (tag)
            {
                case 1:	//LAYER
                    txt += "I";
                    SetRange(3, model.Grid.IC);
                    break;
                case 2:	//ROW
                    txt += "J";
                    SetRange(3, model.Grid.JC);
                    break;
                case 3:	//COLUMN
                    txt += "K";
                    SetRange(1, model.Grid.KC);
                    break;
            }//end switch
            txt += " Index)";
            this.Text = txt;
            List<EFDC_Layer> layers = form.GetAnimatableLayers();
            lstLayers.Items.AddRange(layers.ToArray());
            chkReverse.Checked = m_options.Reverse;
            chkCyclic.Checked = m_options.Cyclic;
            // An output box is restored as checked only when its flag was saved and a file name
            // exists; setting Checked can fire the CheckedChanged handlers, which may blank
            // txtFile.
            chkOutputAVI.Checked = m_options.ToAVI && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
            chkOutputMP4.Checked = m_options.ToMP4 && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
            btnBrowse.Enabled = chkOutputAVI.Checked || chkOutputMP4.Checked;
            txtFile.Enabled = chkOutputAVI.Checked || chkOutputMP4.Checked;
            // Delay is kept in milliseconds and shown in seconds, so 250 appears as "0.250".
            txtDelay.Text = string.Format("{0:F3}", (0.001 * m_options.Delay));
            // Runs after the checkbox lines so the stored file name replaces any text the
            // CheckedChanged handlers cleared.
            txtFile.Text = m_options.VideoOptions.FileName;
            SetToolTips();
        }//end constructor

        /// <summary>
        /// Sets the spinner to run from minVal to maxVal and starts it at maxVal.
        /// </summary>
        private void SetRange(int minVal, int maxVal)
        {
            m_options.ToIndex = maxVal;
            // Maximum is set before Value so assigning maxVal never exceeds the previous limit,
            // which would make NumericUpDown throw.
            nudTo.Maximum = maxVal;
            nudTo.Value = maxVal;
            nudTo.Minimum = minVal;
            // With a single value, for example KC = 1 giving 1..1, both the spinner and the
            // Animate button are disabled.
            nudTo.Enabled = maxVal > minVal;
            btnAnimate.Enabled = maxVal > minVal;
        }//end method

        private void chkReverse_CheckedChanged(object sender, EventArgs e)
        {
            // Moves the target index to the opposite end only when it sits at an end: in a range
            // of 3..20 with the value at 20, checking Reverse moves it to 3, while a middle value
            // such as 10 is kept.
            if (chkReverse.Checked)
            {
                if (nudTo.Value == nudTo.Maximum)
                    nudTo.Value = nudTo.Minimum;
            }
            else
            {
                if (nudTo.Value == nudTo.Minimum)
                    nudTo.Value = nudTo.Maximum;
            }
        }//end method

        private void btnAnimate_Click(System.Object sender, System.EventArgs e)
        {
            double dblDelay = 0.01;
            if (chkOutputAVI.Checked || chkOutputMP4.Checked)
            {
                // When video output is chosen a blank path is rejected, and setting DialogResult
                // to None cancels the OK result the button would otherwise apply, so the dialog
                // stays open.
                if (txtFile.Text.Trim() == "")
                {
                    DialogService.Show(Constants.SelectFilePathStoreVideoFile, EE_Config.ApplicationName());
                    txtFile.Focus();
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;

                }

            }
            // If the text does not parse, the previous Delay is kept, and "0.25" becomes 250 ms.
            bool bValid = double.TryParse(txtDelay.Text, out dblDelay);
            if (bValid)
                m_options.Delay = (int)Math.Round(1000 * dblDelay);

            m_options.ToIndex = (int)nudTo.Value;
            m_options.Reverse = chkReverse.Checked;
            m_options.Cyclic = chkCyclic.Checked;
            m_options.VideoOptions.FileName = txtFile.Text;
            // A format flag is saved only when a file name exists, which matches how the
            // constructor restores the checkboxes.
            m_options.ToAVI = chkOutputAVI.Checked && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
            m_options.ToMP4 = chkOutputMP4.Checked && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
            // The layer list is rebuilt from the checked items in list order, and with nothing
            // checked it ends up empty.
            m_options.Layers.Clear();
            for (int i = 0; i < lstLayers.CheckedItems.Count; i++)
            {
                m_options.Layers.Add((EFDC_Layer)lstLayers.CheckedItems[i]);
            }

        }//end method

        private void btnSelect_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstLayers.Items.Count; i++)
                lstLayers.SetItemChecked(i, true);
        }//end method

        private void btnClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstLayers.Items.Count; i++)
                lstLayers.SetItemChecked(i, false);
        }//end method

        private void btnInvert_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstLayers.Items.Count; i++)
            {
                bool b = lstLayers.GetItemChecked(i);
                lstLayers.SetItemChecked(i, !b);
            }
        }//end method

        private void SetToolTips()
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(nudTo, "Blank to this index.");
            tt.SetToolTip(chkReverse, "Reverse the direction of blanking animation.");
            tt.SetToolTip(txtDelay, "Delay duration between blanking steps.");
            tt.SetToolTip(chkCyclic, "Loop back the animation");
            tt.SetToolTip(chkOutputAVI, "Create AVI file on disk.");
            tt.SetToolTip(chkOutputMP4, "Create MP4 file on disk.");
            tt.SetToolTip(txtFile, "File AVI will be created.");
            tt.SetToolTip(btnSelect, "Select all layers for blanking animation.");
            tt.SetToolTip(btnClear, "Unselect all layers.");
            tt.SetToolTip(btnInvert, "Invert the selection.");
            tt.SetToolTip(btnAnimate, "Start blanking animation.");
            tt.SetToolTip(btnCancel, "Close this window.");
        }//end method

        private void btnBrowse_Click(System.Object sender, System.EventArgs e)
        {
            string s = "";
            if (chkOutputAVI.Checked)
                s = GetFileName("AVI Files (*.avi)|*.avi");
            if (chkOutputMP4.Checked)
                s = GetFileName("MP4 Files (*.mp4)|*.mp4");

            // GetFileName returns null on cancel or error, so the current path is left unchanged.
            if (s != null)
                txtFile.Text = s;

        }//end method

        /// <summary>
        /// Returns the chosen save path, or null when the dialog is cancelled or throws, with the
        /// exception message shown to the user.
        /// </summary>
        private string GetFileName(string filter)
        {
            try
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = filter;
                fileDialog.FilterIndex = 1;
                fileDialog.RestoreDirectory = true;

                // The default folder is "#animations" under the model work path, created here so
                // the dialog can open in it.
                var workPath = System.IO.Path.Combine(m_model.WorkPath, "#animations\\");

                CommonLib.CreateDirectory(workPath);
                fileDialog.InitialDirectory = workPath;

                // An existing path in the box takes priority and the dialog opens in that path's
                // folder.
                if (txtFile.Text.Length > 0)
                    fileDialog.InitialDirectory = GetCurrentFilePath();

                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen folder is recorded as the working folder for later dialogs.
                    Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fileDialog.FileName));
                    return fileDialog.FileName;
                }

            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;

        }//end method

        private string GetCurrentFilePath()
        {
            // Keeps the text up to and including the last backslash, so "C:\out\run.avi" gives
            // "C:\out\", and text with no backslash gives an empty string because -1 + 1 = 0.
            return (txtFile.Text.Substring(0, txtFile.Text.LastIndexOf("\\") + 1));
        }//end method

        private void frmAnimateBlanking_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }//end method

        private void frmAnimateBlanking_HelpRequested(
            object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            // Marking the event handled stops the F1 request from being passed on to parent
            // controls.
            hlpevent.Handled = true;
        }//end method

        private void cmdVideoSetting_Click(object sender, EventArgs e)
        {
            // The video options dialog edits m_options.VideoOptions, and its DialogResult is not
            // checked.
            var oSetting = new EVRALIX.Common.Graphics.Settings.frmVideoOptions(m_options.VideoOptions);
            Common.Utilities.SetControlCenter(this, oSetting);
            oSetting.ShowDialog();

        }

        private void chkOutputAVI_CheckedChanged(object sender, EventArgs e)
        {
            btnBrowse.Enabled = chkOutputAVI.Checked || chkOutputMP4.Checked;
            txtFile.Enabled = chkOutputAVI.Checked || chkOutputMP4.Checked;
            // Contains searches the whole path text and is case-sensitive; a match changes
            // "run.mp4" to "run" with the AVI extension.
            if (chkOutputAVI.Checked && txtFile.Text.Contains("mp4"))
                txtFile.Text = System.IO.Path.ChangeExtension(txtFile.Text, CommonLib.AVIFileExtension);

            // With neither format selected the path is cleared, so btnAnimate_Click never sees a
            // leftover file name.
            if (!chkOutputAVI.Checked && !chkOutputMP4.Checked)
            {
                txtFile.Text = "";
                txtFile.Enabled = false;
            }

        }//end method

        private void chkOutputMP4_CheckedChanged(object sender, EventArgs e)
        {
            btnBrowse.Enabled = chkOutputAVI.Checked || chkOutputMP4.Checked;
            txtFile.Enabled = chkOutputAVI.Checked || chkOutputMP4.Checked;
            // Mirrors the AVI handler, changing the extension to MP4 when the path text contains
            // "avi".
            if (chkOutputMP4.Checked && txtFile.Text.Contains("avi"))
                txtFile.Text = System.IO.Path.ChangeExtension(txtFile.Text, CommonLib.MP4FileExtension);

            if (!chkOutputAVI.Checked && !chkOutputMP4.Checked)
            {
                txtFile.Text = "";
                txtFile.Enabled = false;
            }

        }//end method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a true disposing call releases the designer components container.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }//end method

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnimateBlanking));
            txtDelay = new TextBox();
            label2 = new Label();
            nudTo = new NumericUpDown();
            chkReverse = new CheckBox();
            label3 = new Label();
            label4 = new Label();
            txtFile = new TextBox();
            btnBrowse = new Button();
            btnAnimate = new Button();
            btnCancel = new Button();
            chkCyclic = new CheckBox();
            groupBox1 = new GroupBox();
            lstLayers = new CheckedListBox();
            btnSelect = new Button();
            btnClear = new Button();
            btnInvert = new Button();
            cmdVideoSetting = new Button();
            chkOutputMP4 = new Common.CustomRadioButton();
            chkOutputAVI = new Common.CustomRadioButton();
            label8 = new Label();
            label7 = new Label();
            ((System.ComponentModel.ISupportInitialize)nudTo).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // txtDelay
            // 
            txtDelay.Location = new System.Drawing.Point(404, 56);
            txtDelay.Margin = new Padding(2);
            txtDelay.Name = "txtDelay";
            txtDelay.Size = new System.Drawing.Size(71, 23);
            txtDelay.TabIndex = 10;
            txtDelay.Text = "0";
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(264, 26);
            label2.Margin = new Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(138, 22);
            label2.TabIndex = 6;
            label2.Text = "Blank to Index:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudTo
            // 
            nudTo.Location = new System.Drawing.Point(404, 28);
            nudTo.Margin = new Padding(2);
            nudTo.Name = "nudTo";
            nudTo.Size = new System.Drawing.Size(70, 23);
            nudTo.TabIndex = 7;
            // 
            // chkReverse
            // 
            chkReverse.Location = new System.Drawing.Point(271, 108);
            chkReverse.Margin = new Padding(2);
            chkReverse.Name = "chkReverse";
            chkReverse.RightToLeft = RightToLeft.Yes;
            chkReverse.Size = new System.Drawing.Size(205, 23);
            chkReverse.TabIndex = 8;
            chkReverse.Tag = "";
            chkReverse.Text = "Reverse Direction";
            chkReverse.UseVisualStyleBackColor = true;
            chkReverse.CheckedChanged += chkReverse_CheckedChanged;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(271, 56);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(131, 22);
            label3.TabIndex = 9;
            label3.Text = "Delay (sec.):";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 302);
            label4.Margin = new Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(102, 15);
            label4.TabIndex = 13;
            label4.Text = "Output Video File:";
            // 
            // txtFile
            // 
            txtFile.Enabled = false;
            txtFile.Location = new System.Drawing.Point(11, 320);
            txtFile.Margin = new Padding(2);
            txtFile.Name = "txtFile";
            txtFile.Size = new System.Drawing.Size(433, 23);
            txtFile.TabIndex = 14;
            // 
            // btnBrowse
            // 
            btnBrowse.Enabled = false;
            btnBrowse.Location = new System.Drawing.Point(448, 320);
            btnBrowse.Margin = new Padding(2);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(26, 23);
            btnBrowse.TabIndex = 15;
            btnBrowse.Text = "...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // btnAnimate
            // 
            btnAnimate.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnAnimate.Location = new System.Drawing.Point(332, 357);
            btnAnimate.Margin = new Padding(2);
            btnAnimate.Name = "btnAnimate";
            btnAnimate.Size = new System.Drawing.Size(65, 26);
            btnAnimate.TabIndex = 16;
            btnAnimate.Text = "Animate";
            btnAnimate.UseVisualStyleBackColor = true;
            btnAnimate.Click += btnAnimate_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(409, 357);
            btnCancel.Margin = new Padding(2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(65, 26);
            btnCancel.TabIndex = 17;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkCyclic
            // 
            chkCyclic.Checked = true;
            chkCyclic.CheckState = System.Windows.Forms.CheckState.Checked;
            chkCyclic.Location = new System.Drawing.Point(360, 84);
            chkCyclic.Margin = new Padding(2);
            chkCyclic.Name = "chkCyclic";
            chkCyclic.RightToLeft = RightToLeft.Yes;
            chkCyclic.Size = new System.Drawing.Size(115, 20);
            chkCyclic.TabIndex = 11;
            chkCyclic.Tag = "";
            chkCyclic.Text = "Cyclic Animation";
            chkCyclic.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lstLayers);
            groupBox1.Location = new System.Drawing.Point(11, 11);
            groupBox1.Margin = new Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2);
            groupBox1.Size = new System.Drawing.Size(252, 238);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Animation Layers";
            // 
            // lstLayers
            // 
            lstLayers.Dock = DockStyle.Fill;
            lstLayers.FormattingEnabled = true;
            lstLayers.Location = new System.Drawing.Point(2, 18);
            lstLayers.Margin = new Padding(2);
            lstLayers.Name = "lstLayers";
            lstLayers.Size = new System.Drawing.Size(248, 218);
            lstLayers.TabIndex = 6;
            // 
            // btnSelect
            // 
            btnSelect.Location = new System.Drawing.Point(11, 253);
            btnSelect.Margin = new Padding(2);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new System.Drawing.Size(65, 26);
            btnSelect.TabIndex = 1;
            btnSelect.Text = "Select All";
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += btnSelect_Click;
            // 
            // btnClear
            // 
            btnClear.Location = new System.Drawing.Point(104, 253);
            btnClear.Margin = new Padding(2);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(65, 26);
            btnClear.TabIndex = 2;
            btnClear.Text = "Clear All";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += btnClear_Click;
            // 
            // btnInvert
            // 
            btnInvert.Location = new System.Drawing.Point(198, 253);
            btnInvert.Margin = new Padding(2);
            btnInvert.Name = "btnInvert";
            btnInvert.Size = new System.Drawing.Size(65, 26);
            btnInvert.TabIndex = 3;
            btnInvert.Text = "Invert";
            btnInvert.UseVisualStyleBackColor = true;
            btnInvert.Click += btnInvert_Click;
            // 
            // cmdVideoSetting
            // 
            cmdVideoSetting.Location = new System.Drawing.Point(360, 176);
            cmdVideoSetting.Margin = new Padding(2);
            cmdVideoSetting.Name = "cmdVideoSetting";
            cmdVideoSetting.Size = new System.Drawing.Size(114, 25);
            cmdVideoSetting.TabIndex = 18;
            cmdVideoSetting.Text = "Video Options";
            cmdVideoSetting.UseVisualStyleBackColor = true;
            cmdVideoSetting.Click += cmdVideoSetting_Click;
            // 
            // chkOutputMP4
            // 
            chkOutputMP4.AutoSize = true;
            chkOutputMP4.Location = new System.Drawing.Point(462, 155);
            chkOutputMP4.Margin = new Padding(4, 3, 4, 3);
            chkOutputMP4.Name = "chkOutputMP4";
            chkOutputMP4.Size = new System.Drawing.Size(14, 13);
            chkOutputMP4.TabIndex = 22;
            chkOutputMP4.UseVisualStyleBackColor = true;
            chkOutputMP4.CheckedChanged += chkOutputMP4_CheckedChanged;
            // 
            // chkOutputAVI
            // 
            chkOutputAVI.AutoSize = true;
            chkOutputAVI.Checked = true;
            chkOutputAVI.Location = new System.Drawing.Point(462, 134);
            chkOutputAVI.Margin = new Padding(4, 3, 4, 3);
            chkOutputAVI.Name = "chkOutputAVI";
            chkOutputAVI.Size = new System.Drawing.Size(14, 13);
            chkOutputAVI.TabIndex = 21;
            chkOutputAVI.TabStop = true;
            chkOutputAVI.UseVisualStyleBackColor = true;
            chkOutputAVI.CheckedChanged += chkOutputAVI_CheckedChanged;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(286, 150);
            label8.Margin = new Padding(2, 0, 2, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(169, 23);
            label8.TabIndex = 19;
            label8.Text = "Output to MP4 File";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(305, 127);
            label7.Margin = new Padding(2, 0, 2, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(150, 23);
            label7.TabIndex = 20;
            label7.Text = "Output to AVI File";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmAnimateBlanking
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(488, 394);
            Controls.Add(chkOutputMP4);
            Controls.Add(chkOutputAVI);
            Controls.Add(label8);
            Controls.Add(label7);
            Controls.Add(cmdVideoSetting);
            Controls.Add(btnInvert);
            Controls.Add(btnClear);
            Controls.Add(btnSelect);
            Controls.Add(groupBox1);
            Controls.Add(btnCancel);
            Controls.Add(btnAnimate);
            Controls.Add(btnBrowse);
            Controls.Add(chkCyclic);
            Controls.Add(chkReverse);
            Controls.Add(nudTo);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(txtFile);
            Controls.Add(txtDelay);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            HelpButton = true;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAnimateBlanking";
            Tag = "276889601";
            Text = "Animate Blanking";
            HelpButtonClicked += frmAnimateBlanking_HelpButtonClicked;
            HelpRequested += frmAnimateBlanking_HelpRequested;
            ((System.ComponentModel.ISupportInitialize)nudTo).EndInit();
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtDelay;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudTo;
        private System.Windows.Forms.CheckBox chkReverse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnAnimate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkCyclic;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckedListBox lstLayers;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnInvert;
        private System.Windows.Forms.Button cmdVideoSetting;
        /// <summary>
        /// Both output choices use CustomRadioButton, and the AVI one starts checked in the
        /// designer.
        /// </summary>
        private Common.CustomRadioButton chkOutputMP4;
        private Common.CustomRadioButton chkOutputAVI;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;


    #endregion
}//end class
