/*
 * A dialog collects the options for exporting an animation to a video: the output file, AVI or MP4
 * format, and either a start/stop range in days from a base date or, in streamlet-capture mode, a
 * recording duration in seconds. The constructor seeds a VideoSetting, loads what is stored for
 * the model id, and fills the boxes. Day and calendar boxes are kept in step through UpdateDate,
 * and the format radio buttons rewrite the file extension. OK validates the input, stores it in
 * the settings and saves them for the model id before the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Graphics.Settings
{
	public class frmExportAnimation : Form
	{
		protected string m_modelId;
		protected DateTime m_basedate;
		protected VideoSetting m_settings;
		/// <summary>
		/// Set while UpdateDate writes one box of a pair, so the TextChanged that this write raises
		/// on the other box returns at once instead of converting back.
		/// </summary>
		protected bool isprocessing = false;
		private IContainer components = null;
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
		private Label lblDuration;
		private TextBox txtDuration;
		/// <summary>
		/// Set only by ApplyStreamletLayout; it picks which validation branch btnOK_Click runs.
		/// </summary>
		protected bool m_streamletCapture = false;
		/// <summary>
		/// True while ShowFormat sets both radio buttons, so their CheckedChanged handlers skip the
		/// extension rewrite; ShowFormat applies it once afterwards.
		/// </summary>
		private bool m_syncingFormat = false;
		private const int DefaultStreamletFrameRate = 30;

		public VideoSetting Settings
		{
			get { return m_settings; }
		}

		public frmExportAnimation(string modelId, string fileName, DateTime basedate, double start = 0, double end = 0, bool streamletCapture = false)
		{
			InitializeComponent();
			Icons.ApplyDialogIcon(this);
			m_modelId = modelId;
			m_basedate = basedate;
			txtFileName.Text = fileName;
			m_settings = new VideoSetting();
			// These are seeded before ReadSetting runs, so anything it assigns replaces them.
			if (streamletCapture)
			{
				m_settings.FrameRate = DefaultStreamletFrameRate;
			}
			m_settings.IsMP4 = streamletCapture;
			m_settings.ReadSetting(m_modelId);
			// A stored time of zero counts as unset. For example, a stored StartTime of 0 with
			// start=2.5 gives 2.5, while a stored 1.25 stays 1.25 whatever the argument.
			m_settings.StartTime = (m_settings.StartTime == 0 ? start : m_settings.StartTime);
			m_settings.EndTime = (m_settings.EndTime == 0 ? end : m_settings.EndTime);
			txtStart.Text = m_settings.StartTime.ToString("F6");
			txtEnd.Text = m_settings.EndTime.ToString("F6");

			DateTime addedDate;
			// If TryAddDays fails, the date box keeps its current text.
			if (DateTimeHelpers.TryAddDays(m_basedate, m_settings.StartTime, out addedDate)) tbxStartDate.Text = addedDate.ToString(StringConstants.FormatDateTime);
			if (DateTimeHelpers.TryAddDays(m_basedate, m_settings.EndTime, out addedDate)) tbxStopDate.Text = addedDate.ToString(StringConstants.FormatDateTime);
			if (!string.IsNullOrEmpty(m_settings.FileName)) txtFileName.Text = m_settings.FileName;

			// This runs after the file name is final, so the extension matches the loaded format.
			ShowFormat(m_settings.IsMP4);
			if (streamletCapture) ApplyStreamletLayout();
		}

		private void ShowFormat(bool isMP4)
		{
			m_syncingFormat = true;
			try
			{
				chkMP4.Checked = isMP4;
				chkAVI.Checked = !isMP4;
			}
			finally
			{
				m_syncingFormat = false;
			}
			ApplyFormatExtension();
		}

		/// <summary>
		/// Swaps the extension of the current path for the checked format, so "run1.avi" becomes
		/// "run1" plus the MP4 extension constant. An ArgumentException from a malformed path is
		/// swallowed, and the text stays as typed.
		/// </summary>
		private void ApplyFormatExtension()
		{
			if (string.IsNullOrEmpty(txtFileName.Text)) return;
			try { txtFileName.Text = Path.ChangeExtension(txtFileName.Text, chkMP4.Checked ? CommonLib.MP4FileExtension : CommonLib.AVIFileExtension); }
			catch (ArgumentException) { }
		}

		// Adjusts the shared animation dialog for streamlet capture: "recording duration" replaces the
		// animation start/stop days and the dialog sheds one row of height.
		private void ApplyStreamletLayout()
		{
			m_streamletCapture = true;
			// The shared layout uses absolute controls, so capture designer margins before hiding
			// group controls and restore that spacing relative to the shortened content bounds.
			Size margin = ContentMargin();
			Text = "Capture Streamlets";
			grpAnimation.Text = "Streamlet Capture";
			label1.Visible = false;
			txtStart.Visible = false;
			tbxStartDate.Visible = false;
			label2.Visible = false;
			txtEnd.Visible = false;
			tbxStopDate.Visible = false;
			lblDuration.Visible = true;
			txtDuration.Visible = true;
			txtDuration.Text = m_settings.DurationSeconds.ToString("F1");

			// With the designer rows at 22 and 52 this gives 30. The range check keeps the group
			// from shrinking to zero or less.
			int shift = txtEnd.Top - txtStart.Top; // height of one row in the group
			if (shift > 0 && shift < grpAnimation.Height)
			{
				grpAnimation.Height -= shift;
				btnOK.Top -= shift;
				btnCancel.Top -= shift;
				ClientSize = new Size(ClientSize.Width, ClientSize.Height - shift);
			}
			// Only grows the form: this ensures the visible controls plus the margins captured
			// earlier still fit after the shrink.
			GrowToFit(margin);
		}

		/// <summary>
		/// Measures the gap from the furthest right and bottom edges of the top-level controls,
		/// hidden ones included, to the client edges. With the designer values, the buttons end at
		/// 203+27=230 in a 238-high client, giving 8, and grpFile ends at 854 in an 866-wide
		/// client, giving 12.
		/// </summary>
		private Size ContentMargin()
		{
			int right = 0;
			int bottom = 0;
			foreach (Control control in Controls)
			{
				if (control.Right > right) right = control.Right;
				if (control.Bottom > bottom) bottom = control.Bottom;
			}
			return new Size(ClientSize.Width - right, ClientSize.Height - bottom);
		}

		private void GrowToFit(Size margin)
		{
			int right = 0, bottom = 0;
			foreach (Control control in Controls)
			{
				if (!control.Visible) continue;  // skip the controls hidden for this mode
				if (control.Right > right) right = control.Right;
				if (control.Bottom > bottom) bottom = control.Bottom;
			}
			// With no visible controls, the size is left unchanged.
			if (right == 0 && bottom == 0) return;
			ClientSize = new Size(Math.Max(ClientSize.Width, right + margin.Width),
				Math.Max(ClientSize.Height, bottom + margin.Height));
		}

		/// <summary>
		/// btnOK is set in the designer to return OK, so each failure path resets DialogResult to
		/// None to keep the dialog open. The extension is fixed first so that the file deleted and
		/// checked is the one that will be written. If a file still exists there after the delete,
		/// the user must choose another name.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			ApplyFormatExtension();
            FileHelpers.DeleteFile(txtFileName.Text);
			if (File.Exists(txtFileName.Text))
			{
				MessageBox.Show("This file is being used, please change the file name or close the viewer.");
				DialogResult = DialogResult.None;
				return;
			}
			m_settings.FileName = txtFileName.Text;
			m_settings.IsMP4 = chkMP4.Checked;
			if (m_streamletCapture)
			{
				double duration;
				if (!double.TryParse(txtDuration.Text, out duration) || duration <= 0)
				{
					MessageBox.Show("Enter how many seconds of streamlet motion to record.");
					DialogResult = DialogResult.None;
					return;
				}
				m_settings.DurationSeconds = duration;
			}
			else
			{
				double start, end;
				if (double.TryParse(txtStart.Text, out start) && double.TryParse(txtEnd.Text, out end))
				{
					m_settings.StartTime = start;
					m_settings.EndTime = end;
				}
				else
				{
					MessageBox.Show("Invalid the start time or the end time.");
					DialogResult = DialogResult.None;
					return;
				}
			}
			// TimeSkip and FrameRate are raised to at least 1 (0 becomes 1) before saving.
			if (m_settings.TimeSkip < 1) m_settings.TimeSkip = 1;
			if (m_settings.FrameRate < 1) m_settings.FrameRate = 1;
			m_settings.SaveSetting(m_modelId);
			DialogResult = DialogResult.OK;
		}

		private void btnSelectFile_Click(object sender, EventArgs e)
		{
			string fileName = GetFileName(chkMP4.Checked ? "MP4 Files (*.mp4)|*.mp4" : "AVI Files (*.avi)|*.avi");
			if (string.IsNullOrEmpty(fileName)) return;
			txtFileName.Text = fileName;
			ApplyFormatExtension();
		}

		/// <summary>
		/// Returns the chosen path, the current text if the user cancels, or null after showing an
		/// error; btnSelectFile_Click then keeps the text. The "#animations" folder under the model
		/// folder is created and used as the starting directory, and the folder the user picks
		/// becomes the working folder.
		/// </summary>
		private string GetFileName(string filter)
		{
			try
			{
                string destDir = Path.Combine(FolderSettings.ModelFolder, "#animations\\");
				CommonLib.CreateDirectory(destDir);
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = filter;
				saveFileDialog.FilterIndex = 1;
				saveFileDialog.RestoreDirectory = true;
				saveFileDialog.Title = "Generate animation";
				saveFileDialog.FileName = txtFileName.Text;
				if (!string.IsNullOrEmpty(destDir))
				{
					saveFileDialog.InitialDirectory = destDir;
					saveFileDialog.FileName = txtFileName.Text;
				}
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
					return saveFileDialog.FileName;
				}
				return txtFileName.Text;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}

		#region Initialization
		private void frmExportAnimation_Load(object sender, EventArgs e)
		{
		}
		#endregion

		#region General
		private void txtStart_TextChanged(object sender, EventArgs e)
		{
			UpdateDate(txtStart, tbxStartDate);
		}
		private void txtEnd_TextChanged(object sender, EventArgs e)
		{
			UpdateDate(txtEnd, tbxStopDate);
		}
		private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) UpdateDate(txtStart, tbxStartDate, true);
		}
		/// <summary>
		/// With Calendar2Julian set, parses the calendar text and writes the days since m_basedate;
		/// otherwise parses the days and writes the formatted date, so 1.5 gives a date 36 hours
		/// after m_basedate. Input that fails to parse leaves the other box unchanged.
		/// </summary>
		private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian = false)
		{
			if (isprocessing) return;
			isprocessing = true;
			try
			{
				if (Calendar2Julian)
				{
					DateTime date = m_basedate;
					if (DateTime.TryParse(txtCalendar.Text, out date)) txtJulian.Text = date.Subtract(m_basedate).TotalDays.ToString();
				}
				else
				{
					double julian = 0;
					DateTime calDate;
					if (double.TryParse(txtJulian.Text, out julian) && DateTimeHelpers.TryAddDays(m_basedate, julian, out calDate)) txtCalendar.Text = calDate.ToString(StringConstants.FormatDateTime);
				}
			}
			finally
			{
				isprocessing = false;
			}
		}
		#endregion
		private void tbxStopDate_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) UpdateDate(txtEnd, tbxStopDate, true);
		}
        
        private void chkAVI_CheckedChanged(object sender, EventArgs e)
        {
			if (m_syncingFormat) return;
            ApplyFormatExtension();
        }

        private void chkMP4_CheckedChanged(object sender, EventArgs e)
        {
			if (m_syncingFormat) return;
            ApplyFormatExtension();
        }
        /// <summary>
        /// Date boxes convert on every keystroke as well as on Enter; partial text that
        /// DateTime.TryParse rejects leaves the day box untouched.
        /// </summary>
        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(txtStart, tbxStartDate, true);
        }

        private void tbxStopDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(txtEnd, tbxStopDate, true);
        }

        private void btnVideoOptions_Click(object sender, EventArgs e)
        {
            // Passes this dialog's own VideoSetting instance, which btnOK_Click later saves.
            frmVideoOptions frm = new frmVideoOptions(m_settings);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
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
			this.lblDuration = new System.Windows.Forms.Label();
			this.txtDuration = new System.Windows.Forms.TextBox();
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
			this.grpFile.Size = new System.Drawing.Size(840, 80);
			this.grpFile.TabIndex = 1;
			this.grpFile.TabStop = false;
			this.grpFile.Text = "Export Options";
			// 
			// btnVideoOptions
			// 
			this.btnVideoOptions.Location = new System.Drawing.Point(263, 18);
			this.btnVideoOptions.Name = "btnVideoOptions";
			this.btnVideoOptions.Size = new System.Drawing.Size(112, 23);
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
			this.chkMP4.CheckedChanged += new System.EventHandler(this.chkMP4_CheckedChanged);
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
			this.chkAVI.CheckedChanged += new System.EventHandler(this.chkAVI_CheckedChanged);
			// 
			// btnSelectFile
			// 
			this.btnSelectFile.Location = new System.Drawing.Point(762, 45);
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
			this.txtFileName.Size = new System.Drawing.Size(623, 23);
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
			this.grpAnimation.Controls.Add(this.lblDuration);
			this.grpAnimation.Controls.Add(this.txtDuration);
			this.grpAnimation.Location = new System.Drawing.Point(14, 100);
			this.grpAnimation.Name = "grpAnimation";
			this.grpAnimation.Size = new System.Drawing.Size(840, 97);
			this.grpAnimation.TabIndex = 1;
			this.grpAnimation.TabStop = false;
			this.grpAnimation.Text = "Animation Timing";
			// 
			// tbxStartDate
			// 
			this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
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
			this.tbxStopDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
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
			// lblDuration
			// 
			this.lblDuration.Location = new System.Drawing.Point(16, 22);
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.Size = new System.Drawing.Size(173, 23);
			this.lblDuration.TabIndex = 11;
			this.lblDuration.Text = "Record for (seconds):";
			this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblDuration.Visible = false;
			// 
			// txtDuration
			// 
			this.txtDuration.Location = new System.Drawing.Point(192, 22);
			this.txtDuration.Name = "txtDuration";
			this.txtDuration.Size = new System.Drawing.Size(147, 23);
			this.txtDuration.TabIndex = 12;
			this.txtDuration.Visible = false;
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
			// frmExportAnimation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(866, 238);
			this.Controls.Add(this.grpAnimation);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExportAnimation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Generate Animation";
			this.Load += new System.EventHandler(this.frmExportAnimation_Load);
			this.grpFile.ResumeLayout(false);
			this.grpFile.PerformLayout();
			this.grpAnimation.ResumeLayout(false);
			this.grpAnimation.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
