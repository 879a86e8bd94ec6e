/*
 * Dialog that asks for a folder name and creates that folder inside the directory held in strPath.
 * OK returns DialogResult.OK only after the directory is created; Cancel just closes the dialog.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
  public class frmCreateFolder : Form
  {
    /// <summary>
    /// Parent directory, set by the caller before the dialog is shown; it is joined to the typed
    /// name with a backslash.
    /// </summary>
    public string strPath;
    private System.ComponentModel.IContainer components = null;
    private Label label1;
    private Button cmdOK;
    private Button cmdCancel;
    private TextBox txtFolderName;

    public frmCreateFolder()
    {
      InitializeComponent();
      this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
      try
      {
        // The folder name is used exactly as typed, without trimming. A failure keeps the dialog
        // open.
        if (!CommonLib.CreateDirectory(strPath + "\\" + txtFolderName.Text)) return;
      }
      catch (Exception ex)
      {
        // An exception while creating the directory is shown in a message box, and the dialog
        // stays open so the name can be corrected.
        DialogService.Show(ex.Message);
        return;
      }

      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void frm_CreateFolder_Load(object sender, EventArgs e)
    {
      txtFolderName.Focus();
      // The title is set at load time and replaces the designer text.
      this.Text = EE_Config.ApplicationName();
    }

    #region base code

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
      this.label1 = new Label();
      this.cmdOK = new Button();
      this.cmdCancel = new Button();
      this.txtFolderName = new TextBox();
      this.SuspendLayout();
      //
      // label1
      //
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 11);
      this.label1.Margin = new Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(173, 17);
      this.label1.TabIndex = 0;
      this.label1.Text = "Enter new directory name:";
      //
      // cmdOK
      //
      this.cmdOK.Location = new System.Drawing.Point(459, 68);
      this.cmdOK.Margin = new Padding(4, 4, 4, 4);
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.Size = new System.Drawing.Size(100, 28);
      this.cmdOK.TabIndex = 4;
      this.cmdOK.Text = "OK";
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      //
      // cmdCancel
      //
      this.cmdCancel.Location = new System.Drawing.Point(577, 68);
      this.cmdCancel.Margin = new Padding(4, 4, 4, 4);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(100, 28);
      this.cmdCancel.TabIndex = 5;
      this.cmdCancel.Text = "Cancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      //
      // txtFolderName
      //
      this.txtFolderName.Location = new System.Drawing.Point(16, 31);
      this.txtFolderName.Margin = new Padding(4, 4, 4, 4);
      this.txtFolderName.Name = "txtFolderName";
      this.txtFolderName.Size = new System.Drawing.Size(660, 22);
      this.txtFolderName.TabIndex = 3;
      //
      // frmCreateFolder
      //
      this.AcceptButton = this.cmdOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(699, 114);
      this.Controls.Add(this.txtFolderName);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Margin = new Padding(4, 4, 4, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmCreateFolder";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "EFDC_Explorer10.0";
      this.Load += new System.EventHandler(this.frm_CreateFolder_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion base code
  }
}
