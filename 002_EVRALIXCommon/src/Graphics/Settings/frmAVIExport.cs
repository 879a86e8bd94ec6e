/*
 * Collects the options for exporting an animation as a video: the output file, AVI or MP4 format,
 * and a time range in days counted from a base date. The constructor loads the last VideoSetting
 * stored under the model id, uses the caller's start and end only where the stored values are
 * zero, and fills each day box and its calendar-date box. UpdateDate keeps each day box and date
 * box in step in both directions, guarded by isprocessing. On OK the inputs are checked, time skip
 * and frame rate are raised to at least 1, and the settings are saved under the model id.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Graphics.Settings
{
    public class frmAVIExport : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        protected Rectangle m_rect;
        protected string m_exportfile;
        protected string m_modelId = null;
        /// <summary>
        /// Origin for every day offset: day 0 is this date, so a value of 1.5 is this date plus 36
        /// hours.
        /// </summary>
        protected DateTime m_basedate;


        /// <summary>
        /// Created in the constructor; the same instance is handed to frmVideoOptions and is saved
        /// only when OK succeeds.
        /// </summary>
        protected VideoSetting m_settings = null;
        public VideoSetting Settings
        {
            get { return m_settings;  }
        }

        /// <summary>
        /// Re-entrancy flag for UpdateDate: writing one box's Text raises TextChanged on the paired
        /// box, which would otherwise convert straight back.
        /// </summary>
        protected bool isprocessing = false;

        private GroupBox grpFile;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpAnimation;
        private Label label1;
        private TextBox txtStart;
        private TextBox txtEnd;
        private Label label2;
        private Button btnSelectFile;
        private TextBox txtFileName;
        private Label label3;
        private TextBox tbxStartDate;
        private TextBox tbxStopDate;
        private Label label5;
        private RadioButton chkAVI;
        private RadioButton chkMP4;
        private Button btnVideoOptions;

        public frmAVIExport(string modelId, string fileName, DateTime basedate, double start = 0, double end = 0)
        {
            InitializeComponent();
            // Replaces the resource icon set in InitializeComponent with the executable's
            // associated icon.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            this.m_modelId = modelId;
            this.m_basedate = basedate;

            this.txtFileName.Text = fileName;

            // Runs before settings are read, so the passed name gets the extension of the designer
            // default (AVI); setting chkMP4.Checked below raises CheckedChanged and switches it to
            // MP4 if needed.
            chkAVICompress_CheckedChanged(null, null);

            //get the last setting
            m_settings = new VideoSetting();
            m_settings.ReadSetting(this.m_modelId);
            this.chkMP4.Checked = m_settings.IsMP4;
            this.chkAVI.Checked = !m_settings.IsMP4;

            // A stored zero counts as unset: stored 0 with start 2.5 gives 2.5, while any stored
            // non-zero value wins over the argument.
            m_settings.StartTime = m_settings.StartTime == 0 ? start : m_settings.StartTime;
            m_settings.EndTime = m_settings.EndTime == 0 ? end : m_settings.EndTime;

            // Assigning the day text already raises TextChanged, which fills the date box through
            // UpdateDate.
            this.txtStart.Text = m_settings.StartTime.ToString("F6");
            this.txtEnd.Text = m_settings.EndTime.ToString("F6");
            this.tbxStartDate.Text = this.m_basedate.AddDays(m_settings.StartTime).ToString(StringConstants.FormatDateTime);
            this.tbxStopDate.Text = this.m_basedate.AddDays(m_settings.EndTime).ToString(StringConstants.FormatDateTime);
            // Applied after the format radios were set, so a saved file name keeps its own
            // extension instead of being adjusted.
            if(!string.IsNullOrEmpty(m_settings.FileName))
            {
                this.txtFileName.Text = m_settings.FileName;
            }

        }

        #region "Events"
        private void btnOK_Click(object sender, System.EventArgs e)
        {

            //remove the existing file
            Utilities.DeleteFile(this.txtFileName.Text);
            // A file that still exists after the delete attempt is treated as locked by another
            // program.
            if (File.Exists(this.txtFileName.Text))
            {
                DialogService.Show("This file is being used, please change the file name or close the viewer.");
                // Any value other than None closes the modal dialog, so the caller gets No and the
                // settings are not saved.
                this.DialogResult = System.Windows.Forms.DialogResult.No;
                return;
            }


            m_settings.FileName = this.txtFileName.Text;
            m_settings.IsMP4 = this.chkMP4.Checked;
            double start_time;
            double end_time;
            // When either value fails to parse, the message is shown and the dialog stays open
            // without saving.
            if (double.TryParse(this.txtStart.Text, out start_time) && double.TryParse(this.txtEnd.Text, out end_time))
            {
                m_settings.StartTime = start_time;
                m_settings.EndTime = end_time;
            }
            else
            {
                DialogService.Show("Invalid the start time or the end time.");
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            // Values below 1, such as a time skip of 0 from stored or edited settings, are raised
            // to 1 before saving.
            if(m_settings.TimeSkip < 1)
            {
                m_settings.TimeSkip = 1;
            }

            if (m_settings.FrameRate < 1)
            {
                m_settings.FrameRate = 1;
            }

            m_settings.SaveSetting(m_modelId);

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        #endregion
        /// <summary>
        /// The radios are exclusive, so only one filter is used; on an error GetFileName returns
        /// null, which leaves the box empty.
        /// </summary>
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            if (this.chkAVI.Checked)
            {
                this.txtFileName.Text = this.GetFileName("AVI Files (*.avi)|*.avi");
            }
            if (this.chkMP4.Checked)
            {
                this.txtFileName.Text = this.GetFileName("MP4 Files (*.mp4)|*.mp4");
            }

        }
        /// <summary>
        /// Ensures the model's "#animations" folder exists and opens a save dialog there; OK
        /// records the chosen directory as the working folder and returns the path, cancel returns
        /// the current text, and an exception is shown and yields null.
        /// </summary>
        private string GetFileName(string filter)
        {
            try
            {
                //Open the browse dialog
                string folder = Path.Combine(SystemHelpers.FolderSettings.ModelFolder, "#animations\\");
                CommonLib.CreateDirectory(folder);

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = filter;
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.Title = "Generate animation";

                dlg.FileName = this.txtFileName.Text;
                if (!string.IsNullOrEmpty(folder))
                {
                    dlg.InitialDirectory = folder;
                    dlg.FileName = this.txtFileName.Text;
                }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    return dlg.FileName;
                }

                return this.txtFileName.Text;
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        #region "Functions and subs"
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAVIExport));
            this.grpFile = new System.Windows.Forms.GroupBox();
            this.btnVideoOptions = new System.Windows.Forms.Button();
            this.chkMP4 = new System.Windows.Forms.RadioButton();
            this.chkAVI = new System.Windows.Forms.RadioButton();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.grpAnimation = new System.Windows.Forms.GroupBox();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.tbxStopDate = new System.Windows.Forms.TextBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtStart = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpFile.SuspendLayout();
            this.grpAnimation.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFile
            // 
            this.grpFile.Controls.Add(this.btnVideoOptions);
            this.grpFile.Controls.Add(this.chkMP4);
            this.grpFile.Controls.Add(this.chkAVI);
            this.grpFile.Controls.Add(this.btnSelectFile);
            this.grpFile.Controls.Add(this.txtFileName);
            this.grpFile.Controls.Add(this.label5);
            this.grpFile.Controls.Add(this.label3);
            this.grpFile.Location = new System.Drawing.Point(14, 14);
            this.grpFile.Name = "grpFile";
            this.grpFile.Size = new System.Drawing.Size(601, 80);
            this.grpFile.TabIndex = 1;
            this.grpFile.TabStop = false;
            this.grpFile.Text = "Export Options";
            // 
            // btnVideoOptions
            // 
            this.btnVideoOptions.Location = new System.Drawing.Point(493, 19);
            this.btnVideoOptions.Name = "btnVideoOptions";
            this.btnVideoOptions.Size = new System.Drawing.Size(94, 23);
            this.btnVideoOptions.TabIndex = 9;
            this.btnVideoOptions.Text = "Video Options";
            this.btnVideoOptions.Click += new System.EventHandler(this.btnVideoOptions_Click);
            // 
            // chkMP4
            // 
            this.chkMP4.AutoSize = true;
            this.chkMP4.Location = new System.Drawing.Point(188, 19);
            this.chkMP4.Name = "chkMP4";
            this.chkMP4.Size = new System.Drawing.Size(49, 19);
            this.chkMP4.TabIndex = 7;
            this.chkMP4.Text = "MP4";
            this.chkMP4.UseVisualStyleBackColor = true;
            this.chkMP4.CheckedChanged += new System.EventHandler(this.chkMP4Compress_CheckedChanged);
            // 
            // chkAVI
            // 
            this.chkAVI.AutoSize = true;
            this.chkAVI.Checked = true;
            this.chkAVI.Location = new System.Drawing.Point(133, 19);
            this.chkAVI.Name = "chkAVI";
            this.chkAVI.Size = new System.Drawing.Size(42, 19);
            this.chkAVI.TabIndex = 6;
            this.chkAVI.TabStop = true;
            this.chkAVI.Text = "AVI";
            this.chkAVI.UseVisualStyleBackColor = true;
            this.chkAVI.CheckedChanged += new System.EventHandler(this.chkAVICompress_CheckedChanged);
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(515, 46);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(72, 23);
            this.btnSelectFile.TabIndex = 3;
            this.btnSelectFile.Text = "Browse...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(133, 46);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(374, 23);
            this.txtFileName.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(11, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(119, 18);
            this.label5.TabIndex = 1;
            this.label5.Text = "Format:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(11, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(119, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Export to File:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpAnimation
            // 
            this.grpAnimation.Controls.Add(this.tbxStartDate);
            this.grpAnimation.Controls.Add(this.tbxStopDate);
            this.grpAnimation.Controls.Add(this.txtEnd);
            this.grpAnimation.Controls.Add(this.label2);
            this.grpAnimation.Controls.Add(this.label1);
            this.grpAnimation.Controls.Add(this.txtStart);
            this.grpAnimation.Location = new System.Drawing.Point(14, 100);
            this.grpAnimation.Name = "grpAnimation";
            this.grpAnimation.Size = new System.Drawing.Size(601, 97);
            this.grpAnimation.TabIndex = 1;
            this.grpAnimation.TabStop = false;
            this.grpAnimation.Text = "Animation Timing";
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbxStartDate.Location = new System.Drawing.Point(348, 22);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.Size = new System.Drawing.Size(159, 23);
            this.tbxStartDate.TabIndex = 9;
            this.tbxStartDate.Text = "yyyy-MM-dd HH:mm:ss";
            this.tbxStartDate.TextChanged += new System.EventHandler(this.tbxStartDate_TextChanged);
            this.tbxStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStartDate_KeyDown);
            // 
            // tbxStopDate
            // 
            this.tbxStopDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbxStopDate.Location = new System.Drawing.Point(347, 52);
            this.tbxStopDate.Name = "tbxStopDate";
            this.tbxStopDate.Size = new System.Drawing.Size(159, 23);
            this.tbxStopDate.TabIndex = 10;
            this.tbxStopDate.Text = "yyyy-MM-dd HH:mm:ss";
            this.tbxStopDate.TextChanged += new System.EventHandler(this.tbxStopDate_TextChanged);
            this.tbxStopDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStopDate_KeyDown);
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(192, 52);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(147, 23);
            this.txtEnd.TabIndex = 4;
            this.txtEnd.TextChanged += new System.EventHandler(this.txtEnd_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(19, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(169, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Stop Animation (days):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(173, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Start Animation (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStart
            // 
            this.txtStart.Location = new System.Drawing.Point(192, 22);
            this.txtStart.Name = "txtStart";
            this.txtStart.Size = new System.Drawing.Size(147, 23);
            this.txtStart.TabIndex = 2;
            this.txtStart.TextChanged += new System.EventHandler(this.txtStart_TextChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(528, 203);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 27);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(433, 203);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 27);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmAVIExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(629, 238);
            this.Controls.Add(this.grpAnimation);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAVIExport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Generate Animation";
            this.Load += new System.EventHandler(this.frmAVIExport_Load);
            this.grpFile.ResumeLayout(false);
            this.grpFile.PerformLayout();
            this.grpAnimation.ResumeLayout(false);
            this.grpAnimation.PerformLayout();
            this.ResumeLayout(false);

        }

        private void frmAVIExport_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Edits to a day box push the matching calendar date into its date box.
        /// </summary>
        private void txtStart_TextChanged(object sender, EventArgs e)
        {
            this.UpdateDate(txtStart, tbxStartDate);
        }

        private void txtEnd_TextChanged(object sender, EventArgs e)
        {
            this.UpdateDate(txtEnd, tbxStopDate);
        }

        /// <summary>
        /// Enter re-runs the date-to-days conversion for the start pair.
        /// </summary>
        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.UpdateDate(txtStart, tbxStartDate, true);
            }
        }

        /// <summary>
        /// Converts between a day offset and a calendar date relative to m_basedate: the base plus
        /// 1.5 gives noon of the next day, and a date 36 hours after the base writes "1.5" into the
        /// day box.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian = false)
        {
            if (this.isprocessing)
            {
                return;
            }
            this.isprocessing = true;
            if (Calendar2Julian)
            {

                DateTime date = m_basedate;
                // An unparsable date, such as one half typed, leaves the day box unchanged.
                if (DateTime.TryParse(txtCalendar.Text, out date))
                {
                    txtJulian.Text = date.Subtract(m_basedate).TotalDays.ToString();
                }

            }
            else
            {
                double jul = 0;
                // Text that does not parse as a number leaves the date box as it was.
                if (double.TryParse(txtJulian.Text, out jul))
                {
                    txtCalendar.Text = this.m_basedate.AddDays(jul).ToString(StringConstants.FormatDateTime);
                }
            }
            this.isprocessing = false;
        }

        private void tbxStopDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.UpdateDate(txtEnd, tbxStopDate, true);
            }
        }


        #endregion

        /// <summary>
        /// Forces the file extension to match the selected format; an empty name is left alone.
        /// Switching radios raises this handler and chkMP4Compress_CheckedChanged, which give the
        /// same result.
        /// </summary>
        private void chkAVICompress_CheckedChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtFileName.Text))
            {
                if (this.chkAVI.Checked)
                {
                    this.txtFileName.Text = Path.ChangeExtension(this.txtFileName.Text, CommonLib.AVIFileExtension);
                }
                if (this.chkMP4.Checked)
                {
                    this.txtFileName.Text = Path.ChangeExtension(this.txtFileName.Text, CommonLib.MP4FileExtension);
                }
            }
        }

        private void chkMP4Compress_CheckedChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtFileName.Text))
            {
                if (this.chkAVI.Checked)
                {
                    this.txtFileName.Text = Path.ChangeExtension(this.txtFileName.Text, CommonLib.AVIFileExtension);
                }
                if (this.chkMP4.Checked)
                {
                    this.txtFileName.Text = Path.ChangeExtension(this.txtFileName.Text, CommonLib.MP4FileExtension);
                }
            }
        }

        /// <summary>
        /// Every edit that forms a parseable date rewrites the start day box.
        /// </summary>
        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            this.UpdateDate(txtStart, tbxStartDate, true);
        }

        private void tbxStopDate_TextChanged(object sender, EventArgs e)
        {
            this.UpdateDate(txtEnd, tbxStopDate, true);
        }

        /// <summary>
        /// Opens the video options modally, centered on this form, on the shared settings object;
        /// its result is not checked here.
        /// </summary>
        private void btnVideoOptions_Click(object sender, EventArgs e)
        {
            var frv = new frmVideoOptions(this.m_settings);
            Utilities.SetControlCenter(this, frv);
            frv.ShowDialog();
        }

    }
}
