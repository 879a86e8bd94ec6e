/*
 * Edits a model's restart settings: whether a run starts cold, reads a restart file, or continues
 * from a chosen restart output, and whether and how often restart files are written. The model
 * constructor fills the controls through SetValues. OK validates the interval, then GetValues
 * copies the control state into the model's JSON restart options and its water-quality and
 * sediment flags, and the dialog closes with DialogResult OK. The radio buttons route through
 * ReadingOptions, which shows or enables the file picker, date box and input list for the chosen
 * mode. Restart outputs are found by scanning the work path's #output folder.
 */
namespace EVRALIX.EE
{
  using System;
  using System.Collections.Generic;
  using System.Data.Common;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Windows.Forms;
  using EVRALIX.Common;
  using EVRALIX.Common.Graphics;
  using EVRALIX.Common.SystemHelpers;

  public partial class frmLinkageRestart : frmBase
  {
    /// <summary>
    /// Set true only while the model constructor fills the controls from stored options.
    /// </summary>
    private bool isLoading = false;
    private EVRALIX.EFDC.Model m_model = null;
    /// <summary>
    /// Taken from the model; used to read the last date and the version from restart files.
    /// </summary>
    private EVRALIX.EFDC.Restart m_restart = null;
    private IODiagnostic m_diag;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton rdbContinuation;
    private System.Windows.Forms.RadioButton rdbRestart;
    private System.Windows.Forms.RadioButton rdbColdStart;
    private System.Windows.Forms.Label lblRestartFileDate;
    private System.Windows.Forms.TextBox txtRestartFileDate;
    private System.Windows.Forms.Label lblOutputInterval;
    private System.Windows.Forms.ComboBox cbxRestartFiles;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnSetFiles;
    private System.Windows.Forms.CheckBox chkDateStamp;
    private System.Windows.Forms.CheckBox chkUseRestart;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.CheckBox chkWriteEnd;
    private System.Windows.Forms.GroupBox grpOutputInterval;
    private System.Windows.Forms.NumericUpDown numOutputInterval;
    private System.Windows.Forms.ToolTip toolTip2;
    private System.Windows.Forms.GroupBox grbRestart_In;
    private System.Windows.Forms.CheckedListBox lstIn;
    private System.Windows.Forms.GroupBox grbRestart_Out;
    private System.Windows.Forms.CheckedListBox lstOut;

    /// <summary>
    /// In GetValues, entry i maps to lstIn item i + 1 (item 0 is bathymetry) and to lstOut item i,
    /// so these orders must stay aligned.
    /// </summary>
    private List<ConstituentEntry> _constituentEntries = new List<ConstituentEntry>();

    public frmLinkageRestart()
    {
      this.InitializeComponent();
      Icons.ApplyDialogIcon(this);
    }

    /// <summary>
    /// The model and restart must be assigned before SetValues, which reads both.
    /// </summary>
    public frmLinkageRestart(EVRALIX.EFDC.Model model) : this()
    {
      this.isLoading = true;
      this.m_model = model;
      this.m_restart = this.m_model.Restart;
      this.SetValues();
      this.isLoading = false;
    }

    /// <summary>
    /// A null model is ignored, and m_restart and the controls are left unchanged.
    /// </summary>
    public void SetControls(EVRALIX.EFDC.Model model)
    {
      if (model != null)
      {
        this.m_model = model;
      }
    }

    /// <summary>
    /// Everything is hidden or disabled first and then re-enabled for the chosen mode, so a cold
    /// start leaves all of it off. The notice appears only when the caller passes isContinuation
    /// and the stored options are not yet a continuation.
    /// </summary>
    private void ReadingOptions(bool isContinuation = false)
    {
      this.btnSetFiles.Visible = false;
      this.cbxRestartFiles.Visible = false;
      this.lstIn.Enabled = false;
      this.grbRestart_In.Enabled = false;
      this.lblRestartFileDate.Visible = false;
      this.txtRestartFileDate.Visible = false;
      if (this.rdbRestart.Checked)
      {
        this.btnSetFiles.Visible = true;
        this.lstIn.Enabled = true;
        this.grbRestart_In.Enabled = true;
      }
      else if (this.rdbContinuation.Checked)
      {
        this.cbxRestartFiles.Visible = true;
        this.lblRestartFileDate.Visible = true;
        this.txtRestartFileDate.Visible = true;
        this.lstIn.Enabled = true;
        this.grbRestart_In.Enabled = true;
        if (isContinuation && !m_model.JsonInputData.RunControl.RestartOptions.Continuation)
          DialogService.Show(
            "Do not change the 'Time of Start' or 'Duration of Reference Period' in EE.  "+
            "EFDC+ will automatically start the continuation run at the date provided in the RESTART.INP file.\n\n"+
            "If the run is using date stamped RESTART_YYYYMMDD_HH.OUT files, you must also select from the dropdown list the restart file to use.\n\n"+
            "Once ready to run, save this model in the same folder and run the model to implement Continuation Run.", "Continuation Run",
            MessageBoxButtons.OK, MessageBoxIcon.None);
      }
    }

    private void frmLinkageRestart_Load(object sender, System.EventArgs e)
    {
    }

    private void rdbColdStart_CheckedChanged(object sender, System.EventArgs e)
    {
      this.ReadingOptions();
    }

    private void rdbRestart_CheckedChanged(object sender, System.EventArgs e)
    {
      this.ReadingOptions();
    }

    private void rdbContinuation_CheckedChanged(object sender, System.EventArgs e)
    {
      // This also fires when the radio is unchecked, but ReadingOptions shows the notice only
      // while rdbContinuation.Checked is true.
      this.ReadingOptions(true);
    }

    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // The interval is checked only when writing restart files is turned on.
      if (chkUseRestart.Checked && !ValidateOutputInterval())
      {
        MessageBox.Show("Value must be greater than 0, or check 'Also write restart file at end of run'.",
          "Invalid Restart Output Interval", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        numOutputInterval.Focus();
        return;
      }

      // The model is changed only on this path, before the dialog closes.
      this.GetValues();
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      base.Close();
    }

    private void BindRestartFiles()
    {
      // With no work path or output folder it returns before touching the combo, so the
      // continuation radio and the date box keep their previous state.
      if (this.m_model.WorkPath == null)
        return;

      var outfilepath = Path.Combine(m_model.WorkPath, "#output\\");
      if (!Directory.Exists(outfilepath))
        return;

      // Sorted by name so that date-stamped names run in time order and the last entry is taken as
      // the latest. The filter keeps any name whose upper-cased form contains RESTART.
      var files = Directory.GetFiles(outfilepath, "*.out").OrderBy(q => q).ToList();
      this.cbxRestartFiles.Items.Clear();
      // Because "None" is index 0, a count above 1 means at least one restart file was found.
      this.cbxRestartFiles.Items.Add("None");
      foreach (var item in files)
      {
        FileInfo fi = new FileInfo(item);
        if (fi.Name.ToUpper().IndexOf("RESTART") != -1)
          this.cbxRestartFiles.Items.Add(fi.Name);
      }
      // Default values
      this.txtRestartFileDate.Text = "NA";
      toolTip1.SetToolTip(txtRestartFileDate, "No RESTART output files exist.");
      this.rdbContinuation.Enabled = false;
      // Overwrite defaults if restart files exist.
      if (this.cbxRestartFiles.Items.Count > 1)
      {
        this.rdbContinuation.Enabled = true;
        // The last, latest-sorted file is selected, and its last date is shown.
        toolTip1.SetToolTip(cbxRestartFiles, cbxRestartFiles.Items[cbxRestartFiles.Items.Count - 1].ToString());
        var selectedfile = Path.Combine(outfilepath, cbxRestartFiles.Items[cbxRestartFiles.Items.Count - 1].ToString());
        this.cbxRestartFiles.SelectedIndex = cbxRestartFiles.Items.Count - 1;
        this.txtRestartFileDate.Text = m_restart.GetLastDate(selectedfile).ToString();
        toolTip1.SetToolTip(txtRestartFileDate, "Date of last available restart file in current project.");
      }
      else
        toolTip1.SetToolTip(cbxRestartFiles, "RESTART files do not exist.");
    }

    private void SetValues()
    {
      m_model.CheckOutput();
      var restartOptions = m_model.JsonInputData.RunControl.RestartOptions;
      // Example: Write 0 with WriteEnd true still checks the box, and the interval below shows 0.
      chkUseRestart.Checked = restartOptions.Write > 0 || restartOptions.WriteEnd;
      // Called directly with null arguments so the dependent controls follow the restored checkbox
      // state.
      chkUseRestart_CheckedChanged(null, null);
      chkDateStamp.Checked = restartOptions.TimeStamp;
      chkWriteEnd.Checked = restartOptions.WriteEnd;
      numOutputInterval.Value = restartOptions.Write > 0 ? restartOptions.Write : 0;
      
      this.BindRestartFiles();
      // This replaces the Enabled value set in BindRestartFiles and also requires the model's
      // output to be ready.
      this.rdbContinuation.Enabled = m_model.Results.IsOutputWSReady && cbxRestartFiles.Items.Count > 1;

      if (restartOptions.Read)
      {
        // A stored continuation is restored only if it is still possible; otherwise the dialog
        // falls back to restart mode.
        if (restartOptions.Continuation && this.rdbContinuation.Enabled && restartOptions.Path != null)
        {
          cbxRestartFiles.SelectedIndex = cbxRestartFiles.FindStringExact(restartOptions.Path);
          this.rdbContinuation.Checked = true;
        }
        else
          this.rdbRestart.Checked = true;
      }
      else
        this.rdbColdStart.Checked = true;

      // Called explicitly because setting Checked raises no event when the radio already has that
      // value.
      this.ReadingOptions();

      PopulateListBoxes();
    }

    private void GetValues()
    {
      int interval = 0;
      var jid = m_model.JsonInputData;
      var c = jid.RunControl.RestartOptions;
      // This parses the control's text rather than its Value; if parsing fails, interval stays 0 and is
      // treated as "no interval".
      int.TryParse(this.numOutputInterval.Text, out interval);

      // The WQ restart flags change only on a transition. Example: before, Write 0 and WriteEnd
      // false; now, interval 5, so isUsing is true and iRST and IWQRST become 1.
      var wasUsing = c.Write > 0 || c.WriteEnd;
      var isUsing = interval > 0 || this.chkWriteEnd.Checked;
      if (wasUsing != isUsing)
      {
        // If turning on or off, invalidate and let WQModel reset as needed upon RunEFDC.
        if (isUsing)
        {
          // Save final state, if not part of a restart or continuation run, re-initialize level.
          m_model.WQModule!.SubModules.SD.iRST = 1; // Reset to allow for full setup from inputs
          m_model.WQModule!.IWQRST = 1;
        }
        else
        {
          m_model.WQModule!.SubModules.SD.iRST = 0;
          m_model.WQModule!.IWQRST = 0;
        }
      }

      c.WriteEnd = this.chkWriteEnd.Checked;
      c.Write = interval > 0 ? interval : 0;
      // Example: writing is on, the interval parses as 0 and write-at-end is unchecked, so a
      // notice is shown and Write and the control are both set to 1.
      if (chkUseRestart.Checked && interval == 0 && !this.chkWriteEnd.Checked)
      {
        IODiagnostic.Instance.SetText(
          "You have selected to write restart files but have not selected the output frequency.\n\n" +
          "Setting output frequency to 1 per reference period.", true);

        c.Write = 1;
        numOutputInterval.Value = 1;
      }
      else 
      if (!chkUseRestart.Checked)
      {
        // When writing is off, the write settings and WQ restart flags are cleared whether or not
        // this was a transition.
        c.Write = 0;
        c.WriteEnd = false;

        m_model.WQModule!.SubModules.SD.iRST = 0;
        m_model.WQModule!.IWQRST = 0;
      }

      c.TimeStamp = this.chkDateStamp.Checked;
      // A cold start clears reading, bathymetry overwrite, continuation and version, and the
      // sediment initializer flag.
      if (this.rdbColdStart.Checked)
      {
        c.Read = false;
        c.BathyOverwrite = false;
        c.Continuation = false;
        c.Version = 0;
        if (m_model.SedimentModule != null && m_model.SedimentModule.SedZLJ != null)
          m_model.SedimentModule.SedZLJ.IHTSTRT = 0;
      }
      else if (this.rdbRestart.Checked)
      {
        c.Read = true;
        // Does mechanized bed have initializer available?
        if (m_model.SedimentModule != null && m_model.SedimentModule.SedZLJ != null)
          m_model.SedimentModule.SedZLJ.IHTSTRT = 1;

        c.Continuation = false;
        // The version is read from restart.inp in the work path, or 0 when there is no work path.
        c.Version = m_model.WorkPath == null ? 0 : this.m_restart.GetVersion(Path.Combine(m_model.WorkPath, "restart.inp"));

        m_model.WQModule!.IWQICI = 2; // Read from input files
      }
      else if (this.rdbContinuation.Checked)
      {
        c.Read = true;
        // Does mechanized bed have initializer available?
        if (m_model.SedimentModule != null && m_model.SedimentModule.SedZLJ != null)
          m_model.SedimentModule.SedZLJ.IHTSTRT = 1;

        c.Continuation = true;

        m_model.WQModule!.IWQICI = 2; // Read from input files

        // A missing selection is treated the same as "None", giving version 0.
        var cbxtext = cbxRestartFiles.SelectedItem?.ToString() ?? "None";
        if (cbxtext == "None")
          c.Version = 0;
        else
        {
          // The combo name is resolved against the work path before its version is read.
          var path = EVRALIX.EFDC.Restart.ResolveContinuationFile(m_model.WorkPath, cbxtext);
          c.Version = this.m_restart.GetVersion(path);
        }
      }
      if (c.Read)
      {
        // The combo's displayed text is stored; SetValues later matches it back with
        // FindStringExact.
        c.Path = this.cbxRestartFiles.Text;
        // Bathymetry from input. Restart via EE is probably not catastrophic, so not really disconnecting sed/wq.
        c.BathyOverwrite = lstIn.GetItemChecked(0) == false;
        for (int i = 0; i < _constituentEntries.Count; i++)
        {
          // The i + 1 offset skips the bathymetry item at index 0.
          _constituentEntries[i].SetIn((int)(this.lstIn.GetItemChecked(i + 1) == true ? 1 : 0));
        }
      }

      // Output flags are written in every mode, cold start included.
      for (int i = 0; i < _constituentEntries.Count; i++)
      {
        _constituentEntries[i].SetOut((int)(this.lstOut.GetItemChecked(i) == true ? 1 : 0));
      }
    }

    private void cbxRestartFiles_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // With no selection, or "None", the date box shows NA; otherwise it shows the last date read
      // from the file in #output.
      if (this.cbxRestartFiles.SelectedItem != null && this.cbxRestartFiles.SelectedItem.ToString() != "None")
      {
        var filename = Path.Combine(this.m_model.WorkPath, "#output\\", cbxRestartFiles.SelectedItem.ToString());
        this.txtRestartFileDate.Text = m_restart.GetLastDate(filename).ToString();
      }
      else
        this.txtRestartFileDate.Text = "NA";
    }

  }
}
