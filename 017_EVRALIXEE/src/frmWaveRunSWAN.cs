/*
 * Lets the user pick a SWAN executable and a folder of SWAN inputs, then writes a batch script
 * into that folder and launches it. The constructor seeds the work folder from the model's SWAN
 * file path and the executable from a saved setting. The Run button first offers a browse dialog
 * for whichever of the two is missing, then calls RunSWAN. RunSWAN saves the settings, creates and
 * starts the script, and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
	public class frmWaveRunSWAN : System.Windows.Forms.Form
	{
		EFDC.Model m_model = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox tbxExecutable;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbxWorkPath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSWANFile;
		private System.Windows.Forms.Button btnWorkPath;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox chkOverwrite;
		private System.Windows.Forms.CheckBox chkNoPause;

		/// <summary>
		/// Starts as a wildcard pattern that serves as the default for the setting lookup; RunSWAN
		/// treats this exact text as meaning no executable has been chosen.
		/// </summary>
		string m_SwanExe = "swan*.exe";
		string m_WorkPath = "";
		string m_ScriptFile = "!run_swan.bat";
		#region Constructors
		public frmWaveRunSWAN(EFDC.Model model, string workPath)
		{
			InitializeComponent();
			this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			m_model = model;

			m_WorkPath = m_model.WaveModule.SwanModel.FilePath;

			m_SwanExe = CommonLib.GetSetting("SWAN.EXE", m_SwanExe);
			// If the saved path is not an existing file, the path falls back to an executable
			// under the SWAN subfolder of the startup folder, which is not itself checked for
			// existence.
			if (!System.IO.File.Exists(m_SwanExe))
			{
				m_SwanExe = System.IO.Path.Combine(Application.StartupPath, "SWAN", @"swan41.31A.exe");
			}

			chkOverwrite.Checked = false;
			chkNoPause.Checked = false;
			
			ShowValues();
		}

		#endregion
		#region Methods
		#region  ShowValues
		/// <summary>
		/// The text boxes only display values; the run reads the fields, so text typed into the
		/// boxes is not used.
		/// </summary>
		private void ShowValues()
		{
			tbxExecutable.Text = m_SwanExe;
			tbxWorkPath.Text = m_WorkPath;

			return;
		}
		#endregion

		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Events
		/// <summary>
		/// Each browse dialog is offered once; if the user cancels, RunSWAN still runs and returns
		/// early when the executable is still missing.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (!System.IO.File.Exists(m_SwanExe))
			{
				btnSWANFile_Click(sender, e);
			}

			if (!System.IO.Directory.Exists(m_WorkPath))
			{
				btnWorkPath_Click(sender, e);
			}

			RunSWAN();
		}

		private void btnSWANFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.FileName = m_SwanExe;
				// Path.Combine returns its second argument when that argument is rooted, so an
				// absolute path opens in its own folder; the default "swan*.exe" yields "..".
				dlg.InitialDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.Combine("..", m_SwanExe));

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					m_SwanExe = dlg.FileName;
					tbxExecutable.Text = m_SwanExe;
					CommonLib.SaveSetting("SWAN.EXE", m_SwanExe);
				}
			}
			catch (Exception ex)
			{
				EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		 }
		
		private void RunSWAN()
		{
			if (m_SwanExe == "swan*.exe" || !System.IO.File.Exists(m_SwanExe))
				return;

			CommonLib.SaveSetting("SWAN.EXE", m_SwanExe);
			CommonLib.SaveSetting("SWAN.Overwrite", chkOverwrite.Checked.ToString());
			CommonLib.SaveSetting("SWAN.NoPause", chkNoPause.Checked.ToString());

			Cursor = Cursors.WaitCursor;
			string runfile = System.IO.Path.Combine(m_WorkPath, m_ScriptFile);

			// The pause argument is the inverse of the checkbox, and the script starts only if
			// creation reports success and the file exists.
			if (EFDC.SwanModel.CreateBatchScript(runfile, m_WorkPath, m_SwanExe, !chkNoPause.Checked))
			{
				if (System.IO.File.Exists(runfile))
				{
					System.Diagnostics.Process.Start(runfile);
				}
			}


			// OpenFileDialog can change the process working directory, so it is reset to the
			// application base folder.
			System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			Cursor = Cursors.Default;

			Close();
		}

		private void btnWorkPath_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				// The folder is chosen by picking a file, and only that file's directory is kept.
				dlg.FileName = "SWAN_INP.SWN";
				if (m_WorkPath != null)
				{
					dlg.InitialDirectory = m_WorkPath;
				}

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					m_WorkPath = System.IO.Path.GetDirectoryName(dlg.FileName);
					tbxWorkPath.Text = m_WorkPath;
				}
			}
			catch (Exception ex)
			{
				EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void frmWaveRunSWAN_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			EVRALIX.Common.CommonLib.ShowHelp(this);
		}

		private void frmWaveRunSWAN_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Control ctrl = (Control)sender;
			EVRALIX.Common.CommonLib.ShowHelp(this);
			// Marking the request handled stops it from also being passed on to parent controls.
			hlpevent.Handled = true;
		}
		#endregion

		#region Windows Form Designer generated code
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
			this.tbxExecutable = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbxWorkPath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSWANFile = new System.Windows.Forms.Button();
			this.btnWorkPath = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.chkOverwrite = new System.Windows.Forms.CheckBox();
			this.chkNoPause = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// tbxExecutable
			// 
			this.tbxExecutable.Location = new System.Drawing.Point(159, 38);
			this.tbxExecutable.Name = "tbxExecutable";
			this.tbxExecutable.Size = new System.Drawing.Size(343, 20);
			this.tbxExecutable.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(152, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "SWAN Executable Path:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbxWorkPath
			// 
			this.tbxWorkPath.Location = new System.Drawing.Point(159, 12);
			this.tbxWorkPath.Name = "tbxWorkPath";
			this.tbxWorkPath.Size = new System.Drawing.Size(343, 20);
			this.tbxWorkPath.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(152, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "SWAN Model Inputs:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(495, 113);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnSWANFile
			// 
			this.btnSWANFile.Location = new System.Drawing.Point(512, 37);
			this.btnSWANFile.Name = "btnSWANFile";
			this.btnSWANFile.Size = new System.Drawing.Size(58, 23);
			this.btnSWANFile.TabIndex = 6;
			this.btnSWANFile.Text = "Browse";
			this.btnSWANFile.UseVisualStyleBackColor = true;
			this.btnSWANFile.Click += new System.EventHandler(this.btnSWANFile_Click);
			// 
			// btnWorkPath
			// 
			this.btnWorkPath.Location = new System.Drawing.Point(512, 11);
			this.btnWorkPath.Name = "btnWorkPath";
			this.btnWorkPath.Size = new System.Drawing.Size(58, 23);
			this.btnWorkPath.TabIndex = 3;
			this.btnWorkPath.Text = "Browse";
			this.btnWorkPath.UseVisualStyleBackColor = true;
			this.btnWorkPath.Click += new System.EventHandler(this.btnWorkPath_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(402, 113);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "&Run";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// chkOverwrite
			// 
			this.chkOverwrite.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkOverwrite.Location = new System.Drawing.Point(217, 64);
			this.chkOverwrite.Name = "chkOverwrite";
			this.chkOverwrite.Size = new System.Drawing.Size(285, 17);
			this.chkOverwrite.TabIndex = 7;
			this.chkOverwrite.Text = "Overwrite the existing SWAN model output files?";
			this.chkOverwrite.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkOverwrite.UseVisualStyleBackColor = true;
			this.chkOverwrite.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// chkNoPause
			// 
			this.chkNoPause.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkNoPause.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkNoPause.Location = new System.Drawing.Point(279, 87);
			this.chkNoPause.Name = "chkNoPause";
			this.chkNoPause.Size = new System.Drawing.Size(223, 17);
			this.chkNoPause.TabIndex = 8;
			this.chkNoPause.Text = "Do not pause at the end of the run:";
			this.chkNoPause.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkNoPause.UseVisualStyleBackColor = true;
			this.chkNoPause.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// frmWaveRunSWAN
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(582, 149);
			this.Controls.Add(this.chkNoPause);
			this.Controls.Add(this.chkOverwrite);
			this.Controls.Add(this.tbxExecutable);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbxWorkPath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSWANFile);
			this.Controls.Add(this.btnWorkPath);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmWaveRunSWAN";
			this.Tag = "1095204973";
			this.Text = "SWAN Run Options";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmWaveRunSWAN_HelpButtonClicked);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmWaveRunSWAN_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
