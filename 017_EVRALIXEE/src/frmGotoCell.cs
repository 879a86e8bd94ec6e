/*
 * Two cooperating pieces live here: a small go-to-cell dialog and the settings holder for the EE
 * window. The dialog lets the user pick either an L entry or an I,J entry plus an optional zoom
 * factor, and the caller reads the choices back through GetValues after it closes. EE_Settings
 * loads the recent-file history and chart settings from an INI file in ReadFromFile, and writes
 * them back in WriteToFile. Its history lists live in a static dictionary keyed by LayoutType
 * name. AddFile and RemoveFile edit those lists and persist them at once, but only after a load
 * has set s_loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
  /// <summary>
  /// Modal dialog that closes with OK either through btnOK or by pressing Enter in any of its three
  /// text boxes.
  /// </summary>
  public class frmGotoCell : frmBase
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox txtIJ;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.CheckBox chkZoom;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtZoomFactor;
    private System.Windows.Forms.RadioButton rdL;
    private System.Windows.Forms.RadioButton rdIJ;
    private System.Windows.Forms.TextBox txtL;
    private System.Windows.Forms.ToolTip toolTip1;

    public frmGotoCell(bool multipleCells = false)
    {
      InitializeComponent();

      // Apply app icon to the dialog
      Icons.ApplyDialogIcon(this);
    }

    /// <summary>
    /// Reads the dialog state after it closes; the returned text comes from whichever text box
    /// matches the checked radio button. If the zoom text is not an integer, int.TryParse leaves
    /// zoomfactor at 0.
    /// </summary>
    public void GetValues(ref bool IJ, ref string value, ref bool zoom, ref int zoomfactor)
    {
      IJ = rdIJ.Checked;

      value = rdIJ.Checked ? txtIJ.Text : txtL.Text;

      zoom = chkZoom.Checked;
      int.TryParse(txtZoomFactor.Text, out zoomfactor);
    }

    /// <summary>
    /// Shared KeyDown handler for both txtL and txtIJ. Enter sets the OK result before closing, so
    /// the caller treats it the same as clicking OK.
    /// </summary>
    private void txtCell_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    private void txtZoomFactor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }
    /// <summary>
    /// Fires on both check and uncheck, so one click on the other radio runs EnableControls twice.
    /// </summary>
    private void rdL_CheckedChanged(object sender, EventArgs e)
    {
      txtL.Focus();

      EnableControls();
    }

    private void rdIJ_CheckedChanged(object sender, EventArgs e)
    {
      txtIJ.Focus();

      EnableControls();
    }

    /// <summary>
    /// Only the text box for the checked mode stays enabled. The other one is emptied, so text
    /// typed before switching modes is discarded and cannot leak into GetValues. Focus then goes to
    /// the enabled box.
    /// </summary>
    private void EnableControls()
    {
      txtL.Enabled = rdL.Checked;
      if (rdL.Checked == false)
        txtL.Text = string.Empty;

      txtIJ.Enabled = rdIJ.Checked;
      if (rdIJ.Checked == false)
        txtIJ.Text = string.Empty;

      if (txtL.Enabled)
        txtL.Focus();
      else if (txtIJ.Enabled)
        txtIJ.Focus();
    }

    /// <summary>
    /// EnableControls runs first so the initial rdL selection disables and clears txtIJ before the
    /// form is shown.
    /// </summary>
    private void frmGotoCell_Load(object sender, EventArgs e)
    {
      EnableControls();

      txtL.Focus();
      txtL.Select();

      // Subscribe to "TabStopChanged" event so only one RadioButton has tab stop.
      foreach (object c in Controls)
      {
        // The exact type comparison skips subclasses of RadioButton, and only direct children of
        // the form are visited.
        if (c.GetType() == typeof(RadioButton))
          ((RadioButton)c).TabStopChanged += TabStopChanged;
      }
    }

    // Event handler that will fix "tab stop" behavior.
    private void TabStopChanged(object sender, EventArgs e)
    {
      ((RadioButton)sender).TabStop = true;
    }

    /// <summary>
    /// Releases the designer container, which owns toolTip1.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    #region Windows Form Designer generated code
    /// <summary>
    /// Designer layout: rdL starts checked and txtZoomFactor defaults to "8", so an untouched
    /// dialog returns L mode with zoom 8.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.txtIJ = new System.Windows.Forms.TextBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.chkZoom = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.txtZoomFactor = new System.Windows.Forms.TextBox();
      this.rdL = new System.Windows.Forms.RadioButton();
      this.rdIJ = new System.Windows.Forms.RadioButton();
      this.txtL = new System.Windows.Forms.TextBox();
      this.toolTip1 = new ToolTip(this.components);
      this.SuspendLayout();
      // 
      // txtIJ
      // 
      this.txtIJ.Location = new System.Drawing.Point(177, 50);
      this.txtIJ.Margin = new Padding(4, 3, 4, 3);
      this.txtIJ.Name = "txtIJ";
      this.txtIJ.Size = new System.Drawing.Size(123, 23);
      this.txtIJ.TabIndex = 4;
      this.toolTip1.SetToolTip(this.txtIJ, "To view multiple cells, please use delimiter chars \'-\' or \'_\' between I,J indexes" +
        ". For example 30,12-37,14");
      this.txtIJ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCell_KeyDown);
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(90, 121);
      this.btnOK.Margin = new Padding(4, 3, 4, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(91, 27);
      this.btnOK.TabIndex = 8;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(214, 121);
      this.btnCancel.Margin = new Padding(4, 3, 4, 3);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(88, 27);
      this.btnCancel.TabIndex = 9;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // chkZoom
      // 
      this.chkZoom.AutoSize = true;
      this.chkZoom.Checked = true;
      this.chkZoom.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkZoom.Location = new System.Drawing.Point(7, 85);
      this.chkZoom.Margin = new Padding(4, 3, 4, 3);
      this.chkZoom.Name = "chkZoom";
      this.chkZoom.Size = new System.Drawing.Size(58, 19);
      this.chkZoom.TabIndex = 5;
      this.chkZoom.Text = "Zoom";
      this.chkZoom.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(64, 83);
      this.label1.Margin = new Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(106, 23);
      this.label1.TabIndex = 6;
      this.label1.Text = "Zoom Factor:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtZoomFactor
      // 
      this.txtZoomFactor.Location = new System.Drawing.Point(177, 83);
      this.txtZoomFactor.Margin = new Padding(4, 3, 4, 3);
      this.txtZoomFactor.Name = "txtZoomFactor";
      this.txtZoomFactor.Size = new System.Drawing.Size(123, 23);
      this.txtZoomFactor.TabIndex = 7;
      this.txtZoomFactor.Text = "8";
      this.txtZoomFactor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtZoomFactor_KeyDown);
      // 
      // rdL
      // 
      this.rdL.AutoSize = true;
      this.rdL.Checked = true;
      this.rdL.Location = new System.Drawing.Point(7, 20);
      this.rdL.Margin = new Padding(4, 3, 4, 3);
      this.rdL.Name = "rdL";
      this.rdL.Size = new System.Drawing.Size(122, 19);
      this.rdL.TabIndex = 1;
      this.rdL.TabStop = true;
      this.rdL.Text = "Enter the L to view";
      this.rdL.UseVisualStyleBackColor = true;
      this.rdL.CheckedChanged += new System.EventHandler(this.rdL_CheckedChanged);
      // 
      // rdIJ
      // 
      this.rdIJ.AutoSize = true;
      this.rdIJ.Location = new System.Drawing.Point(7, 51);
      this.rdIJ.Margin = new Padding(4, 3, 4, 3);
      this.rdIJ.Name = "rdIJ";
      this.rdIJ.Size = new System.Drawing.Size(126, 19);
      this.rdIJ.TabIndex = 3;
      this.rdIJ.TabStop = true;
      this.rdIJ.Text = "Enter the I,J to view";
      this.rdIJ.UseVisualStyleBackColor = true;
      this.rdIJ.CheckedChanged += new System.EventHandler(this.rdIJ_CheckedChanged);
      // 
      // txtL
      // 
      this.txtL.Location = new System.Drawing.Point(177, 20);
      this.txtL.Margin = new Padding(4, 3, 4, 3);
      this.txtL.Name = "txtL";
      this.txtL.Size = new System.Drawing.Size(123, 23);
      this.txtL.TabIndex = 2;
      this.toolTip1.SetToolTip(this.txtL, "To view multiple cells, please use delimiter chars \',\' or \':\' between L indexes." +
        " For example 2,5,123");
      this.txtL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCell_KeyDown);
      // 
      // frmGotoCell
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(310, 156);
      this.Controls.Add(this.txtL);
      this.Controls.Add(this.rdIJ);
      this.Controls.Add(this.rdL);
      this.Controls.Add(this.txtZoomFactor);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.chkZoom);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.txtIJ);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Margin = new Padding(5, 3, 5, 3);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmGotoCell";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Go to Cell(s)";
      this.Load += new System.EventHandler(this.frmGotoCell_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }

  /// <summary>
/// Stores EE Window Settings
/// </summary>
public partial class EE_Settings
{
        /// <summary>
        /// Used both as the initial MaxHistory and as the replacement for a stored value of 0.
        /// </summary>
        const int DefaultMaxHistory = 30;

        /// <summary>
        /// Written out as keys Line1 through Line4 of the CompanyData section.
        /// </summary>
        string[] Company = new string[] { "Example Company, LLC", "P.O. Box 0000", "Sample City, ST 00000, USA", "www.company.example" };
        bool UseLogo = true;
        double LogoWidth = 0.5; //Ratio of chart width

        DateAxis DefaultDateAxis = new DateAxis();

        /// <summary>
        /// Static, so every EE_Settings instance and the static AddFile and RemoveFile share one
        /// limit. It is also shared between project and layout histories.
        /// </summary>
        static int MaxHistory = DefaultMaxHistory;
        static Dictionary<string, List<string>> m_history = new Dictionary<string, List<string>>();
        /// <summary>
        /// Stays false until ReadFromFile finishes. While false, history is never written, so an
        /// empty in-memory list cannot overwrite history on disk.
        /// </summary>
        static bool s_loaded = false;

        /// <summary>
        /// Returns the stored list object itself, so callers that modify it change the live
        /// history. A missing key gets a fresh empty list that is not stored.
        /// </summary>
        public static List<string> GetHistory(LayoutType type)
        {
            List<string> files;
            if (!m_history.TryGetValue(type.ToString(), out files))
                return new List<string>();
            return files;
        }

        private void UpdateHistory(string key, List<string> list)
        {
            m_history[key] = list;
        }

        /// <summary>
        /// A stored 0 becomes 30; any other value is kept as read.
        /// </summary>
        private static int ClampMaxHistory(int value)
        {
            if (value == 0)
                return DefaultMaxHistory;
            return value;
        }

        /// <summary>
        /// If no settings file exists, the method still marks the settings as loaded, so later
        /// saves may write history.
        /// </summary>
        public void ReadFromFile()
        {
            string filepath = string.Empty;
            if (!CommonLib.GetSettingFile(ref filepath)) //Settings have not been saved
            {
                s_loaded = true;
                return;
            }

            string section;
            string prefix;
            IniFile file = new IniFile(filepath);
            try
            {
                section = "PriorProjects";
                prefix = LayoutType.Proj.ToString();
                if (file.ReadSection(section).Count > 0)
                {
                    // Read from PriorProjects; if PriorLayouts also has entries, its MaxHistory
                    // read below replaces this one.
                    MaxHistory = ClampMaxHistory(file.ReadInteger(section, "MaxHistory", MaxHistory));
                    UpdateHistory(prefix, ReadRawFiles(file, section, prefix));
                }
                else
                {
                    // With an empty section the project list is reset to empty, not left as
                    // before.
                    UpdateHistory(prefix, new List<string>());
                }

                section = "PriorLayouts";
                if (file.ReadSection(section).Count > 0)
                {
                    MaxHistory = ClampMaxHistory(file.ReadInteger(section, "MaxHistory", MaxHistory));

                    int count = Enum.GetValues(typeof(LayoutType)).Length;
                    // Casts the integers 1 through count-1 to LayoutType; integer 0 is not read in
                    // this loop because the project list was read above under its own section.
                    for (int i = 1; i < count; i++)
                    {
                        prefix = ((LayoutType)i).ToString();
                        UpdateHistory(prefix, ReadRawFiles(file, section, prefix));
                    }
                }

                // The array is sized by the number of option values and indexed by casting each
                // option to int. Only DateAxis is enabled for the chart reads below.
                var ops = new bool[Enum.GetValues(typeof(EVRALIX.Common.Enums.LoadLayoutOptions)).Length];
                ops[(int)EVRALIX.Common.Enums.LoadLayoutOptions.DateAxis] = true;
                ops[(int)EVRALIX.Common.Enums.LoadLayoutOptions.ColorAxis] = false;
                ops[(int)EVRALIX.Common.Enums.LoadLayoutOptions.LabelsNumbers] = false;

                TS_General.ChartTS.ReadIniFile(file, "ChartTS", ops);
                TS_General.ChartVP.ReadIniFile(file, "ChartVP", ops);
                TS_General.ChartLP.ReadIniFile(file, "ChartLP", ops);

                TS_General.Chart2DV.ReadIniFile(file, "Chart2DV", ops);

                // // // issue with reading subtitle from INI! work around;
                TS_General.Chart2DV.Legend.SubTitle.Visible = true;

                TS_General.RestoreUnchosenSizes();

            }
            finally
            {
                // Disposes the INI file even if a chart read throws; in that case s_loaded stays
                // false and history is not saved later.
                if (file != null)
                    file.Dispose();
            }

            s_loaded = true;
        }

        public void WriteToFile()
        {
            // All writes go through one session batch that is ended when the scope is disposed.
            using (var scope = CommonLib.BeginSessionBatch())
            {
                IniFile.Batch batch = scope.Batch;
                WriteCompanyData(batch, "CompanyData");
                WriteDateAxisDefaults(batch, "DateAxisDefaults");
                batch.WriteString("Projection", "ProjectionDefault", Projection.ProjectionDefault.ToString());
                if (s_loaded)
                {
                    WriteHistory(batch);
                }
                TS_General.ChartTS.UpdateIniFile("ChartTS", true);
                TS_General.ChartVP.UpdateIniFile("ChartVP", true);
                TS_General.ChartLP.UpdateIniFile("ChartLP", true);
                TS_General.Chart2DV.UpdateIniFile("Chart2DV", true);
            }
        }

        /// <summary>
        /// Mirrors ReadFromFile: projects go to PriorProjects, and the other LayoutType values from
        /// integer 1 upward go to PriorLayouts. Both sections get the same MaxHistory.
        /// </summary>
        void WriteHistory(IniFile.Batch batch)
        {
            string section;

            section = "PriorProjects";
            batch.WriteString(section, "MaxHistory", MaxHistory.ToString());
            WriteList(batch, section, LayoutType.Proj);

            section = "PriorLayouts";
            batch.WriteString(section, "MaxHistory", MaxHistory.ToString());
            var count = Enum.GetValues(typeof(LayoutType)).Length;
            for (int i = 1; i < count; i++)
                WriteList(batch, section, (LayoutType)i);
        }

        void WriteCompanyData(IniFile.Batch batch, string section)
        {
            for (int i = 0; i < Company.Length; i++)
                batch.WriteString(section, string.Format("Line{0}", i + 1), Company[i]);
            batch.WriteString(section, "UseLogo", UseLogo.ToString());
            batch.WriteString(section, "LogoWidth", LogoWidth.ToString());
        }

        void WriteDateAxisDefaults(IniFile.Batch batch, string section)
        {
            batch.WriteString(section, "YearTick", DefaultDateAxis.YearlyTick.ToString());
            batch.WriteString(section, "MonthTick", DefaultDateAxis.MonthlyTick.ToString());
            batch.WriteString(section, "WeekTick", DefaultDateAxis.WeeklyTick.ToString());
            batch.WriteString(section, "DayTick", DefaultDateAxis.DailyTick.ToString());
            batch.WriteString(section, "HourTick", DefaultDateAxis.HourlyTick.ToString());
            batch.WriteString(section, "MinTick", DefaultDateAxis.MinuteTick.ToString());
            batch.WriteString(section, "SecondTick", DefaultDateAxis.SecondTick.ToString());
        }

        /// <summary>
        /// Types with no list in memory are left untouched in the file. For a type that has one,
        /// its numbered keys are cleared first and then rewritten 1-based, for example Proj1, Proj2
        /// from list indexes 0 and 1.
        /// </summary>
        void WriteList(IniFile.Batch batch, string section, LayoutType type)
        {
            var prefix = type.ToString();
            List<string> files;
            if (!m_history.TryGetValue(prefix, out files))
                return;

            batch.RemoveNumberedKeys(section, prefix);

            for (int i = 0; i < files.Count; i++)
            {
                batch.WriteString(section, string.Format("{0}{1}", prefix, i + 1), files[i]);
            }
        }

        /// <summary>
        /// Probes keys prefix1 through prefixMaxHistory. For example, if Proj2 is empty and Proj3
        /// equals Proj1, the result holds Proj1 and then Proj4 onward, with indexes closing up.
        /// </summary>
        List<string> ReadRawFiles(IniFile fi, string section, string prefix)
        {
            List<string> projects = new List<string>();
            for (int i = 1; i <= MaxHistory; i++)
            {
                string str = fi.ReadString(section, string.Format("{0}{1}", prefix, i), "");
                // Skip empty or duplicate paths so no-op entries stay out of
                // the Recent Documents / Recent Layouts menus.
                if (!string.IsNullOrEmpty(str) && !projects.Contains(str))
                    projects.Add(str);
            }
            return projects;
        }

        /// <summary>
        /// Adds a file to the chosen list, maintaining uniqueness and max history settings.
        /// </summary>
        /// <param name="type">Layout type to watch.</param>
        /// <param name="newest">The file being added to the history.</param>
        public static void AddFile(LayoutType type, string newest = "")
        {
            // Don't update history for unnamed layouts.
            if (string.IsNullOrEmpty(newest))
                return;

            // The project type uses its own section; all other types share PriorLayouts, kept
            // apart by their key prefix.
            var section = type == LayoutType.Proj ? "PriorProjects" : "PriorLayouts";
            List<string> projects;
            if (!m_history.TryGetValue(type.ToString(), out projects))
            {
                projects = new List<string>();
                m_history[type.ToString()] = projects;
            }

            // Dedupe: move an existing entry to the most-recent position instead
            // of stacking a second copy.
            int existing = projects.IndexOf(newest);
            // Match is exact and case-sensitive here.
            if (existing >= 0)
                projects.RemoveAt(existing);

            // Make room then append so the newest file is the last entry.
            if (projects.Count >= MaxHistory)
                projects.RemoveAt(0);
            // Example with MaxHistory 30: a full list of 30 loses its oldest entry at index 0 and
            // stays at 30. Re-adding an entry already at index 5 removes it first, so it moves to
            // the end without trimming.
            projects.Add(newest);

            PersistList(type, section, projects);
        }

        /// <summary>Removes <paramref name="path"/> from the history for <paramref name="type"/>.</summary>
        public static void RemoveFile(LayoutType type, string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            List<string> projects;
            if (!m_history.TryGetValue(type.ToString(), out projects))
                return;

            // Matches ignoring case and removes only the first match.
            int idx = projects.FindIndex(f => string.Equals(f, path, StringComparison.OrdinalIgnoreCase));
            if (idx < 0)
                return;

            projects.RemoveAt(idx);
            string section = type == LayoutType.Proj ? "PriorProjects" : "PriorLayouts";
            PersistList(type, section, projects);
        }

        /// <summary>
        /// Rewrites one type's numbered keys in the writable settings file right away. It opens and
        /// closes the file on each call rather than using the session batch.
        /// </summary>
        static void PersistList(LayoutType type, string section, List<string> files)
        {
            // Don't clobber unloaded disk history with a partial in-memory list.
            if (!s_loaded)
                return;

            using (var file = new EVRALIX.Common.SystemHelpers.IniFile(EVRALIX.Common.SystemHelpers.AppSettings.SettingFileForWrite()))
            using (var batch = file.BeginBatch())
            {
                batch.RemoveNumberedKeys(section, type.ToString());
                for (int i = 0; i < files.Count; i++)
                {
                    batch.WriteString(section, string.Format("{0}{1}", type, i + 1), files[i]);
                }
            }
        }
    }
}
