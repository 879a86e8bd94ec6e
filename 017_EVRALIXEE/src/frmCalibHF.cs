/*
 * Edits the high-frequency calibration stations in a grid, along with the time window, labels,
 * folders and layout file used to compare model output with observed data. The constructor copies
 * each station from the model into m_CalHF, which is bound to dgvData, and clones the model's
 * Calibration, so that edits stay local until OK copies both back to the model. Before plotting,
 * reporting, inserting or opening a station's parameters, dvgData2Stations and GetControl pull
 * check boxes, parameters and text-box values into the stations and m_calibration. The day-number
 * and calendar-date boxes are kept in step through the shared isprocessing flag. ReadIniFile and
 * WriteIniFile read and write the layout sections of a frmPlotCalibTS window.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using System.Text.RegularExpressions;


using EVRALIX.EFDC;
using EVRALIX.Data;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels;
using static EVRALIX.TS_General;
using EVRALIX.Spatial;
using EVRALIX.EE;
using EVRALIX;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
  /// <summary>
  /// Dialog whose working data is m_CalHF and m_calibration. Grid rows and list entries are matched
  /// by position, so row i is always read against m_CalHF[i].
  /// </summary>
  public class frmCalibHF : frmBase
  {
    protected Form m_parent;
    public ModelManager Manager { get => m_manager; set => m_manager = value; }
    protected Model m_model;
    /// <summary>
    /// Distinct group IDs of the stations marked Use. Get_TSGroup rebuilds it, and ReadIniFile
    /// resizes it to nGroups zero entries.
    /// </summary>
    protected List<int> m_tsgroups;
    protected int idx;
    protected IODiagnostic m_diag;
    protected ModelManager m_manager;
    protected Calibration m_calibration;
    private CalibrationDialogSession m_session;
    /// <summary>
    /// Start and end of the comparison window in model days. GetTime refreshes them from the text
    /// boxes before each report or plot.
    /// </summary>
    protected double TBegin, TEnd;
    /// <summary>
    /// Text of the last cell clicked or stepped onto; it seeds the Ctrl+F and Ctrl+H dialogs.
    /// </summary>
    protected string sFind = "";
    protected float tolerance = 15;
    /// <summary>
    /// Re-entrancy guard shared by the time-box handlers and UpdateDate. Writing one box raises the
    /// other box's TextChanged, and without the guard each would keep rewriting the other.
    /// </summary>
    protected bool isprocessing = false;
    /// <summary>
    /// Index of the ColUse column, set in SetChkColumn; it stays 0 if that column is not found.
    /// </summary>
    private int cUseIdx;

    /// <summary>
    /// Working station copies bound to the grid. Import, undo and resize replace the whole list and
    /// rebind it through BindingdgvData.
    /// </summary>
    public BindingList<Station> m_CalHF = new BindingList<Station>();
    /// <summary>
    /// Used stations passed to the statistics and report dialog, filled by Get_TSGroup.
    /// </summary>
    protected List<Station> m_stations = new List<Station>();
    /// <summary>
    /// Check box laid over the Use column header to tick or clear every row at once.
    /// </summary>
    protected CheckBox headerCheckBox = new CheckBox();

    /// <summary>
    /// Builds the dialog from the model. Stations are copied, so grid edits do not touch
    /// m_model.CalHF until OK.
    /// </summary>
    public frmCalibHF(Form parent, Model model)
    {
      //
      // Required for Windows Form Designer support
      //
      
      InitializeComponent();
      
      Icons.Bind(this,
        (btnCopy, "copy"), (btnPaste, "paste"), (btnImport, "import"), (btnExport, "export"), (btnInfo, "info"));
      Icons.Bind(this,
        (btnInsert, "add-row", IconPalette.Positive), (btnDelete, "delete", IconPalette.Destructive));
      Icons.ApplyDialogIcon(this);
      m_parent = parent;
      m_model = model;
      // The lambdas run when the menu is used, so they see the current m_CalHF even after import
      // or resize has replaced it.
      StationGroups.AddMenu(ColGroup, () => m_CalHF, () => File.Exists(txtLayoutFile.Text));
      // Only the designer columns appear, each bound to a Station property through its
      // DataPropertyName.
      dgvData.AutoGenerateColumns = false;
      dgvData.TopLeftHeaderCell.Value = "No.";
      // isHF is set on the model's own entry before it is copied, so both the entry and its copy
      // carry the flag.
      foreach (var cal in m_model.CalHF)
      {
        cal.isHF = true;
        m_CalHF.Add(new Station(cal));
      }
      dgvData.DataSource = m_CalHF;
      m_calibration = Calibration.CloneCalib(m_model.Calibration);
      m_session = new CalibrationDialogSession(this, m_model);

      // Load control data from parent
      txtCount.Text = m_model.CalHF.Count.ToString();

      var t = m_model.JsonInputData.RunControl.Timing;
      // A value of -1 marks an unset bound, which falls back to the run's timing. For example,
      // TBegin -1 with StartTime 0 becomes 0.
      if (m_calibration.TBegin == -1)
        m_calibration.TBegin = t.StartTime;
      if (m_calibration.TEnd == -1)
        m_calibration.TEnd = t.EndTime;
      tbxTimeStart.Text = m_calibration.TBegin.ToString();
      tbxTimeStop.Text = m_calibration.TEnd.ToString();
      TBegin = m_calibration.TBegin;
      TEnd = m_calibration.TEnd;

      // The shown date is BaseDate plus the day value, so a TBegin of 2.5 lands two and a half
      // days after BaseDate.
      tbxStartDate.Text = t.BaseDate.AddDays(m_calibration.TBegin).ToString(StringConstants.FormatDateTime);
      tbxEndDate.Text = t.BaseDate.AddDays(m_calibration.TEnd).ToString(StringConstants.FormatDateTime);
      txtTimeTol.Text = m_calibration.TimeTol.ToString();
      txtTimeOff.Text = m_calibration.TimeOffset.ToString();
      chkReLoad.Checked = m_calibration.ReloadResult;
      chkAutoReport.Checked = m_calibration.isGenExported;
      // Multi-column output applies only to automatic export, so the box is enabled only when that
      // option is on; chkAutoReport_CheckedChanged keeps this in step.
      chkMultiColumn.Enabled = m_calibration.isGenExported;
      chkMultiColumn.Checked = m_calibration.isMultiColumn;
      chkLoadExistingTS.Checked = m_calibration.UseExistingModelExtraction;
      chkEntireSeries.Checked = m_calibration.isEntireDataSeries;
      chkEntireModel.Checked = m_calibration.isEntireModelSeries;
      // Lock selection mode from row to columns
      dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
      // LayoutFile slot 3 is the one this dialog uses. GetControl writes the box back into it, and
      // btnTSPlots_Click reads it again after plotting.
      txtLayoutFile.Text = m_calibration.LayoutFile[3];
      txtModelLabel.Text = m_calibration.ModelLabel;
      txtDataLabel.Text = m_calibration.DataLabel;
      // Toolbar sizing and the header check box need the window to exist, so that setup waits for
      // Load.
      this.Load += new System.EventHandler(this.frmCali_Load);
    }
    /// <summary>
    /// Sets the layout file box and the first three LayoutOpts flags. The box text reaches
    /// LayoutFile[3] the next time GetControl runs.
    /// </summary>
    public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
    {
      txtLayoutFile.Text = filename;
      m_calibration.LayoutOpts[0] = LoadData;
      m_calibration.LayoutOpts[1] = LoadTitle;
      m_calibration.LayoutOpts[2] = ignoreYaxes;
    }
    /// <summary>
    /// Rebinds the grid to a list through a fresh BindingSource. Clearing DataSource first forces a
    /// full rebind, and the DataBindingComplete that follows recolors the Data File cells.
    /// </summary>
    private void BindingdgvData(BindingList<Station> m_stations)
    {
      BindingSource bindingSource1 = new BindingSource();
      bindingSource1.DataSource = m_stations;
      this.dgvData.DataSource = null;
      this.dgvData.DataSource = bindingSource1;
      dgvData.RefreshEdit();
    }
    /// <summary>
    /// A click records the cell text for searching. A right-click syncs the grid into the stations
    /// and opens the parameter dialog for that row.
    /// </summary>
    private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.RowIndex > 0 && e.ColumnIndex > 0 && dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
      {
        sFind = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        // Check box cells give "True" or "False", which are kept for searching but not shown in
        // the status bar.
        if (sFind != "True" && sFind != "False")
          IODiagnostic.Instance.SetText(sFind);
      }
      if (e.Button == MouseButtons.Right)
      {
        // The Group column has its own menu from StationGroups.AddMenu, so it is left alone here.
        if (e.ColumnIndex == ColGroup.Index)
          return;
        // Pushes any half-typed cell edit into the bound station before dvgData2Stations reads the
        // rows.
        dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
        dvgData2Stations(ref m_CalHF);
        if (e.RowIndex < 0 || e.RowIndex >= m_CalHF.Count)
          return;
        Station cal = m_CalHF[e.RowIndex] ?? new Station(0) { Type = ComparisonType.HFCalib };
        frmCalibParams dlg = new frmCalibParams(m_model, cal, ComparisonType.HFCalib);

        Utilities.SetControlCenter(m_parent, dlg);
        if (dlg.ShowDialog(m_parent) == DialogResult.OK)
        {
          // After OK, the station's view parameter code is rebuilt from the dialog's choices, and
          // the row is revalidated so its colors match.
          cal.GetViewParametersCode(m_model);
          ValidatedgvData(e.RowIndex);
          dgvData.Refresh();
        }
      }
    }

    /// <summary>
    /// Draws the row numbers that the "No." header labels.
    /// </summary>
    private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
      CustomDraw.DataGridViewRowID(sender as DataGridView, e);
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
      DataGrid.CopyToClipboard(this.dgvData);
    }

    private void btnPaste_Click(object sender, EventArgs e)
    {
      EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.HFCalib);
    }

    /// <summary>
    /// Syncs the grid into the stations first, so InsertStation works on current values. A new
    /// station gets the HFCalib type and the next free group number.
    /// </summary>
    private void btnInsert_Click(object sender, EventArgs e)
    {
      dvgData2Stations(ref m_CalHF);
      EE_Calibration.InsertStation(dgvData, m_CalHF,
        _ => new Station(0) { Type = ComparisonType.HFCalib },
        groupId: StationGroups.Next(m_CalHF));
      this.txtCount.Text = m_CalHF.Count.ToString();
    }

    private void btnDelete_Click(object sender, EventArgs e)
    {
      DataGrid.DeleteEntireRows(dgvData);
    }

    /// <summary>
    /// Shows a file dialog and loads stations from an EE file. Any exception ends in an error box.
    /// </summary>
    private void btnImport_Click(object sender, System.EventArgs e)
    {
      try
      {
        //Import from EE file
        OpenFileDialog ofile = new OpenFileDialog();
        ofile.Title = "Import Calibration Data";
        ofile.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
        // FilterIndex counts from 1, so 2 selects the *.EE filter.
        ofile.FilterIndex = 2;
        ofile.InitialDirectory = FolderSettings.GetWorkingFolder(this.m_model?.AnalysisPath);
        if (ofile.ShowDialog(this)==DialogResult.OK)
        { 
          ImportStations(ofile.FileName);
          // The working folder is remembered only after the import returns without throwing.
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofile.FileName));
        }
          
      }
      catch (Exception err)
      {
        DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    /// <summary>
    /// Reads the station count from key nHFCalib in section [General] and the stations after it,
    /// marks each one HF, then replaces m_CalHF and rebinds the grid.
    /// </summary>
    internal void ImportStations(string fileName)
    {
      // Read file
      List<Station> items;
      using (IniFile ini = new IniFile(fileName))
      {
        items = EE_Calibration.Read_EE_Calib(m_model, ini, "General", "nHFCalib",
                                                          ComparisonType.HFCalib);
      }
      foreach (var item in items)
        item.isHF = true;
      m_CalHF = new BindingList<Station>(items);

      BindingdgvData(m_CalHF);
      this.txtCount.Text = m_CalHF.Count.ToString();
    }

    /// <summary>
    /// Writes m_CalHF to an EE file in the layout ImportStations reads back: the [General] header,
    /// nHFCalib=count, then the stations with the grid's layer count KC.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
      try
      {
        SaveFileDialog ofile = new SaveFileDialog();
        ofile.Title = "Export Calibration Data";
        ofile.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
        ofile.FilterIndex = 2;
        ofile.FileName = "CalHF_Format.EE";
        ofile.InitialDirectory = FolderSettings.GetWorkingFolder( this.m_model.AnalysisPath );
        if (ofile.ShowDialog(this) == DialogResult.OK)
        {
          try
          {
            using (var fo = new StreamWriter(ofile.FileName))
            {
              fo.WriteLine($"[General]");
              fo.WriteLine($"nHFCalib={m_CalHF.Count}");
              EE_Calibration.Write_EE_File(fo, m_CalHF.ToList(), m_model.Grid.KC, "HFCalib", ComparisonType.HFCalib);
            }
          }
          catch (Exception ex)
          {
            // A write failure is reported here and does not reach the outer handler.
            CommonLib.ShowReadWriteFileError(ofile.FileName, ex);
          }
          // The folder is saved after any write attempt, including one that failed.
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofile.FileName));
        }
      }
      catch (Exception err)
      {
        DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Gathers the settings, computes error statistics for every used station over TBegin to TEnd,
    /// and opens the report options window without blocking this one.
    /// </summary>
    private void btnReport_Click(object sender, System.EventArgs e)
    {
      // With isCalViewMenu false, Get_TSGroup takes every station marked Use.
      m_model.isCalViewMenu = false;
      GetControl();
      this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      IODiagnostic.Instance.SetText("Loading Calibration Data");
      // A menu item passes its Tag reduced modulo 10000, and a button passes 0.
      var idx = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
      m_tsgroups = Get_TSGroup(idx);
      // With nothing marked Use, the method stops after a message and restores the cursor it has
      // just changed.
      if (m_tsgroups == null || m_tsgroups.Count == 0)
      {
        DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
        this.Cursor = System.Windows.Forms.Cursors.Default;
        return;
      }
      // chkReLoad is passed so that statistics for already loaded series can be recomputed from
      // disk.
      m_calibration.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, m_stations, ComparisonType.HFCalib,
                                              this.chkReLoad.Checked, 0, TBegin, TEnd);
      IODiagnostic.Instance.SetText("");
      IODiagnostic.Instance.Done();
      frmReportsOpts frmOpts = new frmReportsOpts(m_model, m_stations, ComparisonType.HFCalib);
      this.Cursor = System.Windows.Forms.Cursors.Default;
      Utilities.SetControlCenter(this, frmOpts);
      frmOpts.Show((Form)this);
    }

    /// <summary>
    /// Gathers the settings and hands m_calibration to the model before plotting, so the plot
    /// window reads the values just gathered.
    /// </summary>
    private void btnTSPlots_Click(object sender, System.EventArgs e)
    {
      m_model.isCalViewMenu = false;
      GetControl();
      m_model.Calibration = m_calibration;
      TSPlots(sender, e);
      // Shows LayoutFile[3] again in case the plotting call changed it.
      txtLayoutFile.Text = m_calibration.LayoutFile[3];
    }
    private void TSPlots(object sender, EventArgs e)
    {
      // Same Tag-modulo index as the report. e == null tells ShowPlotCalibTS that the call did not
      // come from a click.
      var idx = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
      EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalHF.ToList(), ComparisonType.HFCalib);
    }
    /// <summary>
    /// Returns the group IDs to report and fills m_stations with the matching stations.
    /// </summary>
    private List<int> Get_TSGroup(int idx)
    {
      m_tsgroups = new List<int>();
      m_stations = new List<Station>();
      if (!m_model.isCalViewMenu)
      {
        // Distinct GrpID values of the used stations; several stations that share a group give one
        // entry.
        m_tsgroups = m_CalHF.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
        m_stations = m_CalHF.Where(s => s.IsUsed).ToList();
      }
      else
      {
        m_tsgroups = new List<int>();
        // Index 0 means all used stations, the same as outside the menu path.
        if (idx == 0)
        {
          m_tsgroups = m_CalHF.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
          m_stations = m_CalHF.Where(s => s.IsUsed).ToList();
          idx = 1;
        }
        else if (idx >= 0 || idx < m_CalHF.Count)
        {
          // Otherwise idx counts from 1. For example, idx 3 adds group 3, marks m_CalHF[2] used
          // and adds that station.
          m_tsgroups.Add(idx);
          m_CalHF[idx - 1].IsUsed = true;
          m_stations.Add(m_CalHF[idx - 1]);
        }
        else if (idx < 0 || idx > m_CalHF.Count)
        {
          idx = 1;
          m_tsgroups.Add(idx);
          m_CalHF[idx - 1].IsUsed = true;
          m_stations.Add(m_CalHF[idx - 1]);
        }
      }
      return m_tsgroups;
    }

    /// <summary>
    /// Reads the day bounds and snaps each out-of-range value to its own end of the run. With a run
    /// of 0 to 365, a start of 400 becomes 0 and an end of -5 becomes 365.
    /// </summary>
    private void GetTime()
    {
      // A failed parse writes 0, which is then range-checked like any other value.
      double.TryParse(tbxTimeStart.Text, out TBegin);
      double.TryParse(tbxTimeStop.Text, out TEnd);
      var endTime = m_model.JsonInputData.RunControl.Timing.EndTime;
      if (TBegin < m_model.JsonInputData.RunControl.Timing.StartTime || TBegin > endTime)
        TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
      if (TEnd < m_model.JsonInputData.RunControl.Timing.StartTime || TEnd > endTime)
        TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
      // Entire Model overrides whatever was typed.
      if (chkEntireModel.Checked)
      {
        TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
        TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
      }
    }
    /// <summary>
    /// Copies every control on the form into m_CalHF and m_calibration. Reporting, plotting and OK
    /// call it before they use either.
    /// </summary>
    private void GetControl()
    {
      dvgData2Stations(ref m_CalHF);
      float update = 0;
      // Text that does not parse stores 0, because TryParse writes 0 on failure.
      float.TryParse(txtTimeOff.Text, out update);
      m_calibration.TimeOffset = update;
      float.TryParse(txtTimeTol.Text, out update);
      m_calibration.TimeTol = update;

      GetTime();
      m_calibration.TBegin = TBegin;
      m_calibration.TEnd = TEnd;
      m_calibration.ReloadResult = chkReLoad.Checked;
      m_calibration.LayoutFile[3] = txtLayoutFile.Text;
      foreach (var cal in m_CalHF)
      {
        // With Reload checked, both loaded flags are cleared so the next plot or report reads from
        // disk. Unchecked, they are left as they were.
        cal.IsModelLoaded = (!chkReLoad.Checked && cal.IsModelLoaded);
        cal.IsDataLoaded = (!chkReLoad.Checked && cal.IsDataLoaded);
      }

      m_calibration.ModelLabel = txtModelLabel.Text;
      m_calibration.DataLabel = txtDataLabel.Text;
    }
    /// <summary>
    /// Marks the session applied, gathers the controls, copies the station list and calibration
    /// into the model, saves the layout settings and closes.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      m_session.Applied = true;
      GetControl();
      // ToList builds a new list that holds the same Station objects as the grid.
      m_model.CalHF = m_CalHF.ToList();
      m_model.Calibration = m_calibration;
      EE_Calibration.WriteLayoutSettings(m_model);
      this.Close();
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }
    /// <summary>
    /// Colors one row's cells by validity and clears Use when a station lies outside the grid or
    /// has an unknown parameter.
    /// </summary>
    private void ValidatedgvData(int rowIdx)
    {
      if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
      {
        var row = dgvData.Rows[rowIdx];
        var cell = row.Cells["ColFile"];
        if (cell.Value != null)
        {
          // The Data File cell turns pink only when it is not blank, not NONE (in any case) and
          // names no existing file.
          string s = cell.Value.ToString().ToUpper();
          if (!string.IsNullOrEmpty(s) && s != "NONE" && !File.Exists(s))
            cell.Style.BackColor = Color.LightPink;
          else
            cell.Style.BackColor = Color.White;
        }
        // Columns 1 and 2 are X and Y, from the designer's column order.
        var xCell = row.Cells[1];
        var yCell = row.Cells[2];
        // Text that does not parse counts as 0 before the grid check.
        double X = Parse.ParseDbl(xCell.Value.ToString(), 0);
        double Y = Parse.ParseDbl(yCell.Value.ToString(), 0);
        bool isInside = m_model.Grid.isInside(X, Y);
        string s1 = row.Cells["ColPar"].Value != null ? row.Cells["ColPar"].Value.ToString() : "";
        if (!isInside)
        {
          xCell.Style.BackColor = Color.LightPink;
          yCell.Style.BackColor = Color.LightPink;
          row.Cells["ColUse"].Value = false;
        }
        else
        {
          xCell.Style.BackColor = Color.White;
          yCell.Style.BackColor = Color.White;
        }
        int ivar = 0;
        int jvar = 0;
        int kvar = 0;
        EE_Calibration.GetParams(m_model, s1, ref ivar, ref jvar, ref kvar);
        // GetParams gives ivar -999 for parameter text it cannot resolve.
        if (ivar == -999)
        {
          row.Cells["ColPar"].Style.BackColor = Color.LightPink;
          row.Cells["ColUse"].Value = false;
        }
        else
          row.Cells["ColPar"].Style.BackColor = Color.White;
      }
    }
    /// <summary>
    /// The header row (index -1) is skipped.
    /// </summary>
    private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0)
        ValidatedgvData(e.RowIndex);
    }

    /// <summary>
    /// Enter applies the typed count at once instead of waiting for focus to leave the box.
    /// </summary>
    private void txtCount_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter) txtCount_Leave(sender, e);
    }
    /// <summary>
    /// Handles Ctrl+U (undo from the model), Ctrl+F (find) and Ctrl+H (replace), and tracks the
    /// current cell's text for them.
    /// </summary>
    private void dgvData_KeyUp(object sender, KeyEventArgs e)
    {
      int car = dgvData.CurrentCell?.ColumnIndex ?? -1;
      int rar = dgvData.CurrentCell?.RowIndex ?? -1;

      // Cells in the first column are not recorded or shown.
      if (car > 0 && car > 0 && dgvData.CurrentCell.Value != null)
      {
        sFind = dgvData.CurrentCell.Value.ToString();
        IODiagnostic.Instance.SetText(sFind);
      }
      if (e.Control && e.KeyCode == Keys.U)
      {
        // After a Yes, grid edits are discarded and fresh copies are made from m_model.CalHF.
        if (DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName()
            , MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
        {
          // Copy data in from parent
          m_CalHF = new BindingList<Station>(m_model.CalHF.Select(st => new Station(st) { isHF = true }).ToList());
          BindingdgvData(m_CalHF);
          txtCount.Text = m_CalHF.Count.ToString();
        }
      }
      if (e.Control && e.KeyCode == Keys.F)
      {
        frmDataSearch dlg = new frmDataSearch();
        bool isFound = false;
        dlg.strFind = sFind;

        Utilities.SetControlCenter(m_parent, dlg);
        if (dlg.ShowDialog(m_parent) == DialogResult.OK)
        {
          double search = 0;
          // A search that parses as a number is matched by value, so "5" finds "5.00". Text
          // searches match whole cells, ignoring case.
          bool isNumber = double.TryParse(dlg.strFind, out search);
          for (int i = 0; i < dgvData.Rows.Count; i++)
          {
            for (int j = 0; j < dgvData.ColumnCount; j++)
            {
              if (dgvData.Rows[i].Cells[j].Value != null)
              {
                double result = 0;
                bool cellIsNumber = double.TryParse(dgvData.Rows[i].Cells[j].Value.ToString(), out result);
                if (isNumber ? (cellIsNumber && result == search)
                             : string.Equals(dgvData.Rows[i].Cells[j].Value.ToString(), dlg.strFind, StringComparison.OrdinalIgnoreCase))
                {
                  isFound = true;
                  // Matches are marked in inverted colors; nothing here clears them.
                  dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                  dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                  // Leaves only the column loop, so at most one cell per row is marked.
                  break;
                }
              }
            }
          }
          if (!isFound)
          {
            DialogService.Show("String not found", EE_Config.ApplicationName());
          }
        }
      }

      if (e.Control && e.KeyCode == Keys.H)
      {
        frmDataSearch dlg = new frmDataSearch();
        dlg.strFind = sFind;
        string get_sCell = "";
        Utilities.SetControlCenter(this, dlg);
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          // The search text is lowercased and kept as sFind for the next search.
          sFind = dlg.strFind.ToLower();
          for (int i = 0; i < dgvData.Rows.Count; i++)
          {
            for (int j = 0; j < dgvData.ColumnCount; j++)
            {
              if (dgvData.Rows[i].Cells[j].Value != null)
              {
                string cellText = dgvData.Rows[i].Cells[j].Value.ToString();
                get_sCell = cellText.ToLower();
                // An empty search is skipped, because every string contains the empty string.
                if (get_sCell.Contains(sFind) && !string.IsNullOrEmpty(sFind))
                {
                  // Regex.Escape makes the search literal, and the evaluator returns the
                  // replacement as it is, so "$" in it is not read as a group. For example, search
                  // "ab" in "xABy" gives "x" + replacement + "y", and every match in the cell is
                  // replaced.
                  dgvData.Rows[i].Cells[j].Value = Regex.Replace(cellText, Regex.Escape(sFind), m => dlg.strReplace, RegexOptions.IgnoreCase);
                  // Without Replace All, only the first matching cell in each row changes.
                  if (!dlg.replaceAll) break;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// After each bind, colors the Data File cells pink where a named file is missing.
    /// </summary>
    private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
    {
      // The handler is unhooked for the loop and hooked again after it, so ValidatedgvData does
      // not run from inside this pass.
      dgvData.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
      int rcount = dgvData.Rows.Count;
      int scount = m_CalHF.Count;
      // Stops at the shorter of the row and station counts.
      for (int i = 0; i < rcount && i < scount; i++)
      {
        var cell = dgvData.Rows[i].Cells["ColFile"];
        if (cell.Value != null)
        {
          string s = cell.Value.ToString().ToUpper();
          if (!string.IsNullOrEmpty(s) && s != "NONE")
          {
            bool exist = File.Exists(s);
            cell.Style.BackColor = exist ? Color.White : Color.LightPink;
          }
          else
            cell.Style.BackColor = Color.White;
        }
      }
      dgvData.CellValueChanged += new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
    }

    private void dgvData_KeyDown(object sender, KeyEventArgs e)
    {
      DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData);
    }

    /// <summary>
    /// Columns 1, 2, 3, 4, 5, 7 and 8 are X, Y, Layer, H, Param, Filter and Group in the designer
    /// order. Text there that is not a number brings a warning and reselects the cell. Other
    /// columns, or text that parses, get no message.
    /// </summary>
    private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      float parsed;
      int[] numarray = new int[] { 1, 2, 3, 4, 5, 7, 8 };
      if ((!float.TryParse(
        dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue.ToString(),
                          out parsed)) && numarray.Contains(e.ColumnIndex))
      {
        DialogService.Show(Constants.ValueIsInvalid, EE_Config.ApplicationName(), MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
        dgvData.ClearSelection();
        dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
        e.Cancel = true;
      }
    }

    /// <summary>
    /// A null or empty Use cell reads as false. Other text goes through bool.TryParse, so only
    /// "true" in any case gives true.
    /// </summary>
    private bool GetCellCheckbox(DataGridViewRow row)
    {
      if (row.Cells["ColUse"].Value != null && !string.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
      {
        bool val = false;
        bool.TryParse(row.Cells["ColUse"].Value.ToString(), out val);
        return val;
      }

      return false;
    }

    /// <summary>
    /// Copies each row's Use state into its station, refreshes the station's parameters and copies
    /// the option check boxes into m_calibration.
    /// </summary>
    private void dvgData2Stations(ref BindingList<Station> stations)
    {
      for (int idgv = 0; idgv < dgvData.Rows.Count && idgv < stations.Count; idgv++)
      {
        DataGridViewRow dgvrow = dgvData.Rows[idgv];
        // X and Y come from the bound station rather than the cells. A station outside the grid
        // has its Use cell cleared before it is read, so it always ends unused.
        double X = stations[idgv].X;
        double Y = stations[idgv].Y;
        bool isInside = m_model.Grid.isInside(X, Y);
        if (!isInside)
          dgvrow.Cells["ColUse"].Value = false;
        stations[idgv].IsUsed = GetCellCheckbox(dgvrow);
        // Resolves the station's parameter from ViewParID, taking Use Existing Model Extractions
        // into account.
        EE_Calibration.GetParams(m_model, stations[idgv], ComparisonType.HFCalib, stations[idgv].ViewParID, chkLoadExistingTS.Checked);
        stations[idgv].isHF = true;
      }

      m_calibration.isMultiColumn = chkMultiColumn.Checked;
      m_calibration.isGenExported = chkAutoReport.Checked;
      m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
      m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
      m_calibration.isEntireModelSeries = chkEntireModel.Checked;
      txtCount.Text = stations.Count.ToString();
    }

    #region Read/Write Windows Form State

    /// <summary>
    /// Loads a chart layout from the named section, or from "ChartLayout" when the named section is
    /// empty.
    /// </summary>
    private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
    {
      //Up to this release, this form will handle old layout or the current layout
      //If the Old Section is empty, try the new section
      //If the new section is empty, try the old section
      Dictionary<string, string> sectionRead = new Dictionary<string, string>();
      if (fi.ReadSection(Section).Count > 0)
        chart.ReadIniFile(fi, Section, layoutOpts);
      else if (fi.ReadSection("ChartLayout").Count > 0)
        chart.ReadIniFile(fi, "ChartLayout", layoutOpts);
      else // Old Section
      {
        Dictionary<string, string> line = fi.ReadSection(Section);
        if (line.Count <= 0)
          Section = string.Format(Section + "_{0}", 1);
        if (line.Count > 0)
          chart.ReadIniFile(fi, Section, layoutOpts);
      }
    }

    /// <summary>
    /// Loads a plot window's layout from an INI file. layoutOpts must hold at least nine flags,
    /// because indices up to 8 are read.
    /// </summary>
    public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts = null)
    {
      string Form_Section = "Form";
      int nGroups = 0;
      int index;
      bool isShowAllStations = false;
      bool isLayoutLoadData = layoutOpts[1];  //loaddata
      bool isLayoutLoadTitle = layoutOpts[4]; //Loadtitle
      bool isIgnoreYAxes = layoutOpts[6];     // Ignore Yaxes
      bool isResetDate = layoutOpts[8];       //Reset the date
      bool isOpenTsl = layoutOpts[7];         //Ignore the data name
      // UpdateModelPath may replace m_manager and m_model. When it reports a change, the title is
      // refreshed and unset time bounds are filled from the new model's run timing.
      if (EE_Calibration.UpdateModelPath(fi, Section, isLayoutLoadData, ref m_manager, ref m_model))
      {
        this.Text = this.ToString();

      if (m_calibration.TBegin == -1)
        m_calibration.TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
      if (m_calibration.TEnd == -1)
        m_calibration.TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
      TBegin = m_calibration.TBegin;
      TEnd = m_calibration.TEnd;
      }

      frmPlotCalibTS frmplot = sender as frmPlotCalibTS;
      // A frmPlotCalibTS passed as sender is reused. Otherwise a new plot window is created when
      // the parent is frmMain.
      if (!(sender is frmPlotCalibTS) && m_parent is frmMain)
        frmplot = new frmPlotCalibTS(m_parent, m_model, ((frmMain)m_parent).Manager);
      if (m_parent is frmMain)
        ((m_parent as frmMain)).SetEventPlotEEChart(frmplot);

      //Set the plot graph type
      frmplot.Calitype = ComparisonType.HFCalib;
      isShowAllStations = fi.ReadBoolean(Section, "ShowAllStation", isShowAllStations);
      var calPlotsFlows = CalHF;
      nGroups = fi.ReadInteger(Section, "nGroups", nGroups);
      // A count below 1 becomes 0, so m_tsgroups gets no entries.
      if (nGroups < 1)
        nGroups = 0;
      m_tsgroups = new List<int>(new int[nGroups]);

      // A GroupIdx outside the CalHF range falls back to 0. For example, GroupIdx 5 with three
      // entries gives 0.
      index = frmplot.GroupIdx >= 0 && frmplot.GroupIdx < calPlotsFlows.Count ? frmplot.GroupIdx : 0;
      if (isLayoutLoadData)
      {
        var style = Path.GetExtension(fi.FileName).ToLower();
        // Station data is bound for layout files other than .tsl and .vpl.
        if (style != ".tsl" && style != ".vpl")
          EE_Calibration.BindCalibData(frmplot, m_CalHF.ToList(), null, isOpenTsl);
      }

      // With data loading on and groups present, every station layout is read. Otherwise only the
      // layout of the chart at index is read.
      if (isLayoutLoadData && nGroups >= 1)
        EE_Calibration.ReadStationLayouts(fi, Section, frmplot, frmplot.Groups, calPlotsFlows, layoutOpts);
      else
        if (index < calPlotsFlows.Count)
          if (nGroups >= 1)
            EE_Calibration.ReadStationLayout(fi, Section, frmplot.GroupNumber(index), calPlotsFlows[index], layoutOpts);
          else
            ReadLayout(fi, calPlotsFlows[index], Section, layoutOpts);

      if (index < calPlotsFlows.Count)
        frmplot.EFDC_Chart.ApplyLayoutByRole(calPlotsFlows[index], geometry: true);
      // A window without a parent control gets a taller margin around the chart size.
      if (frmplot.Parent == null)
        frmplot.Size = new Size(frmplot.EFDC_Chart.cWidth + 16, frmplot.EFDC_Chart.cHeight + 120);
      else
        frmplot.Size = new Size(frmplot.EFDC_Chart.cWidth + 16, frmplot.EFDC_Chart.cHeight + 69);

      // Restores the window's own control state from the Form.CTL entry.
      fi.ReadControl(frmplot, Section, Form_Section + ".CTL", isOpenTsl, isResetDate);
    }
    #endregion

    private void frmCalibHF_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
      CommonLib.ShowHelp(this);
    }

    /// <summary>
    /// Shows help and marks the request handled, so it does not also reach the parent.
    /// </summary>
    private void frmCalibHF_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Control cl = sender as Control;
      CommonLib.ShowHelp(this);
      hlpevent.Handled = true;
    }

    /// <summary>
    /// Opens the calibration help page in a separate window without blocking this one.
    /// </summary>
    private void btnInfo_Click(object sender, EventArgs e)
    {
      var frm = new frmReport("Help") { Size = new Size(450, 700) };
      frm.LoadFile(frmReport.DocPath("HelpCalib.htm"));
      frm.Show();
    }

    /// <summary>
    /// Resizes m_CalHF to the typed count and rebinds the grid. Each new row gets its own group,
    /// counting up from StationGroups.Next; if Next returns 4 and the count goes from 5 to 7, the
    /// new rows get groups 4 and 5.
    /// </summary>
    private void txtCount_Leave(object sender, EventArgs e)
    {
      int count = StationGroups.Next(m_CalHF);
      var result = EE_Calibration.ResizeStations(txtCount, m_CalHF, i =>
      {
        var calHF = new Station(0) { Type = ComparisonType.HFCalib };
        calHF.GrpID = count++;
        return calHF;
      });
      // A null result leaves the list and the binding as they were.
      if (result == null) return;
      m_CalHF = result;
      BindingdgvData(m_CalHF);
    }

    /// <summary>
    /// Opens the layout settings dialog with a .chf filter; errors are shown in a box.
    /// </summary>
    private void btnBrowse_Click(object sender, EventArgs e)
    {
      try
      {
        LayoutSettings.ShowDialog(this, m_model, "CalHF_Layout (*.chf)|*.chf", true);
      }
      catch (Exception err)
      {
        DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// GetTime ignores the day boxes when Entire Model is checked, so they are disabled to match.
    /// </summary>
    private void chkEntireModel_CheckedChanged(object sender, EventArgs e)
    {
      tbxTimeStart.Enabled = !chkEntireModel.Checked;
      tbxTimeStop.Enabled = !chkEntireModel.Checked;
    }

    private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
    {
      chkMultiColumn.Enabled = chkAutoReport.Checked;
    }


    private void groupBox2_Paint(object sender, PaintEventArgs e)
    {
      // Show the dependency
      DependencyElbow.Draw(e.Graphics, chkAutoReport,chkMultiColumn);     // vertical line & horizontal nub
    }

    /// <summary>
    /// Keeps the start date box in step while the start day is typed. A text that does not parse
    /// shows BaseDate, because TryParse writes 0.
    /// </summary>
    private void tbxTimeStart_TextChanged(object sender, EventArgs e)
    {
      if (isprocessing) return;
      isprocessing = true;
      double d;
      try
      {
        double.TryParse(tbxTimeStart.Text, out d);
        // A day value too large for DateTime throws from AddDays; the error is logged and the date
        // box keeps its old text.
        tbxStartDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(d).ToString(StringConstants.FormatDateTime);
      }
      catch (Exception ex)
      {
        // Handle the exception as needed
        LimitedLogger.Log("Error: Invalid Time Start: " + ex.Message);
      }
      isprocessing = false;
    }

    /// <summary>
    /// Same as the start handler, for the stop day and end date.
    /// </summary>
    private void tbxTimeStop_TextChanged(object sender, EventArgs e)
    {
      if (isprocessing) return;
      isprocessing = true;
      double d;
      try
      {
        double.TryParse(tbxTimeStop.Text, out d);
        tbxEndDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(d).ToString(StringConstants.FormatDateTime);
      }
      catch (Exception ex)
      {
        // Handle the exception as needed
        LimitedLogger.Log("Error: Invalid Time Stop: " + ex.Message);
      }
      isprocessing = false;
    }

    /// <summary>
    /// A blank or missing path shows pink, matching the rule that plots load the layout only when
    /// the file exists.
    /// </summary>
    private void txtLayoutFile_TextChanged(object sender, EventArgs e)
    {
      if (File.Exists(txtLayoutFile.Text))
        txtLayoutFile.BackColor = Color.White;
      else
        txtLayoutFile.BackColor = Color.LightPink;
    }

    private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
    }

    /// <summary>
    /// Writes a plot window's layout section. fo must write to a file, because the file extension
    /// is taken from its FileStream.
    /// </summary>
    public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Groups, bool isAsk = false)
    {
      fo.WriteLine("[{0}]", Section);
      fo.WriteLine("ModelID={0}", m_model.RunID);
      fo.WriteLine("ModelPath={0}", m_model.originalFolder);
      IniWriter.WriteControl(fo, "Form", parent);

      int i = 0;
      int index;
      var frmplot = parent as frmPlotCalibTS;
      // The CalHF entry for the window's current group takes the chart's present properties before
      // anything is written.
      index = frmplot.GroupIdx;
      var chart = CalHF[index];
      chart.Set_Properties(frmplot.EFDC_Chart, isIntegerIncrement: true);

      var style = Path.GetExtension((fo.BaseStream as FileStream).Name).ToLower();
      // Layouts other than .tsl list the groups under 1-based keys. Groups [2, 5] give Group_1=2
      // and Group_2=5, and ReadIniFile reads nGroups back.
      if (style != ".tsl")
      {
        fo.WriteLine("nGroups={0}", Groups.Count);
        fo.WriteLine("ShowAllStation={0}", true);
        for (i = 1; i <= Groups.Count; i++)
          fo.WriteLine("Group_{0}={1}", i, Groups[i - 1]);
        EE_Calibration.WriteStationLayouts(fo, Section, CalHF, Groups, ((parent as frmPlotCalibTS))?.SharedLayout);
      }
      else
        EE_Calibration.WriteSinglePlotLayout(fo, Section, frmplot.EFDC_Chart);
    }

    /// <summary>
    /// Sizes the toolbar, places the header check box, then routes IODiagnostic messages to this
    /// form's status strip.
    /// </summary>
    private void frmCali_Load(object sender, EventArgs e)
    {
      AddControls();
      SetChkColumn();

      //Add status bar to IODiagnostic Class
      IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);
    }



    /// <summary>
    /// Scales toolbar icons to the form font. A FontHeight of 16 with a vertical margin of 4 gives
    /// 24 - 4 = 20-pixel icons and a strip 24 high. Any exception goes to Sentry.
    /// </summary>
    public void AddControls()
    {
      //Use Form's Current Font Context
      try //For invalid font size
      {
        var g = this.CreateGraphics();
        int pixelsize = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
        toolStrip1.ImageScalingSize = new Size(pixelsize, pixelsize);
        Icons.Refresh(this);
        toolStrip1.Height = pixelsize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
        toolStrip1.AutoSize = true;
      }
      catch (Exception ex) { global::Sentry.SentrySdk.CaptureException(ex); }
    }

    /// <summary>
    /// Widens headers to fit their text and lays the "Use All" check box over the Use header.
    /// </summary>
    private void SetChkColumn()
    {
      SizeF sizef;
      int width;
      int header_padding = 4;

      // get the fields index to get the cell rectangle using the data grid view API
      var ColTable = dgvData.Columns["ColUse"];
      if(ColTable is not null)
          cUseIdx = this.dgvData.Columns.IndexOf(ColTable);
      // get the column header cell bounds
      var getColumn = dgvData.Columns[cUseIdx];
      sizef = TextRenderer.MeasureText("Use", getColumn.HeaderCell.Style.Font ?? getColumn.InheritedStyle.Font);
      // 18px by default, adjusting with the column header font size
      width = sizef.Height > 16 ? (int)(sizef.Height) : 18;
      header_padding = width / 2;
      foreach (DataGridViewColumn column in this.dgvData.Columns)
      {
        sizef = TextRenderer.MeasureText(column.HeaderText, column.HeaderCell.Style.Font ?? column.InheritedStyle.Font);
        header_padding = width;
        // Every header is widened to fit its text plus that box size, and columns already wide
        // enough are left alone.
        if (sizef.Width + header_padding > column.Width) column.Width = (int)sizef.Width + header_padding;
      }
      header_padding = width;
      // ColUse is the last designer column, so sizef still holds its header measurement. A
      // 30-pixel "Use" with an 18-pixel box gives 30 + 18 + 18 = 66.
      getColumn.Width = (int)(sizef.Width) + width + header_padding;

      // first the checkbox header cell have to be centered
      getColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
      this.headerCheckBox.Size = new Size(width, width);
      this.headerCheckBox.BackColor = Color.Transparent;

      // Get the column header cell bounds
      Rectangle rectheader = this.dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
      // adjust the location of the Check Box
      this.headerCheckBox.Location = new Point(rectheader.X + rectheader.Width - this.headerCheckBox.Size.Width * 3 / 2, rectheader.Y + rectheader.Height / 2 - this.headerCheckBox.Size.Height / 2);
      this.dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.dgvFrames_ColumnWidthChanged);

      // Add a CheckBox Control to the Header Cell
      ToolTip tooltip = new ToolTip();
      tooltip.SetToolTip(this.headerCheckBox, "Use All");
      this.headerCheckBox.Click += new EventHandler(this.HeaderCheckBox_Clicked);
      this.dgvData.Controls.Add(this.headerCheckBox);
      // manage the current state of checkboxes 
      this.dgvData.CellContentClick += new DataGridViewCellEventHandler(this.dgvFrames_CellContentClick);
    }

    /// <summary>
    /// Ends any open edit, then sets every row's Use cell to the header box state.
    /// </summary>
    private void HeaderCheckBox_Clicked(object sender, EventArgs e)
    {
      this.dgvData.EndEdit();
      foreach (DataGridViewRow row in this.dgvData.Rows)
        ((DataGridViewCheckBoxCell)(row.Cells[cUseIdx] as DataGridViewCheckBoxCell)).Value = this.headerCheckBox.Checked;
    }

    /// <summary>
    /// Moves the header box with the Use column whenever any column width changes, using the same
    /// formula as SetChkColumn.
    /// </summary>
    private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
    {
      // adjust the location of the checkbox
      Rectangle rectheader = this.dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
      this.headerCheckBox.Location = new Point(rectheader.X + rectheader.Width - this.headerCheckBox.Size.Width * 3 / 2, rectheader.Y + rectheader.Height / 2 - this.headerCheckBox.Size.Height / 2);
      this.dgvData.Invalidate();
    }

    /// <summary>
    /// Picks a folder through a save dialog with a placeholder name and keeps the directory of the
    /// chosen path in Calib_Paths[1]. The folder is created first so the dialog can open inside it.
    /// </summary>
    private void btnBrowseData_Click(object sender, EventArgs e)
    {
      try
      {
        SaveFileDialog saveFileDialog1 = new SaveFileDialog();
        // Return directory name instead of file name
        // Accept invalid file names
        saveFileDialog1.ValidateNames = false;
        // Do not check for existence as selection cannot be a file
        saveFileDialog1.CheckFileExists = false;
        saveFileDialog1.CheckPathExists = true;

        if (!Directory.Exists(m_calibration.Calib_Paths[1])) CommonLib.CreateDirectory(m_calibration.Calib_Paths[1]);

        saveFileDialog1.InitialDirectory = m_calibration.Calib_Paths[1];
        saveFileDialog1.FileName = "Save Folder";
        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
          m_calibration.Calib_Paths[1] = Path.GetDirectoryName(saveFileDialog1.FileName);
      }
      catch (Exception err)
      {
        DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    /// <summary>
    /// Same folder-picking approach for Calib_Paths[3], using an open dialog.
    /// </summary>
    private void btnBrowseImport_Click(object sender, EventArgs e)
    {
      try
      {
        // Create a new open file dialog
        OpenFileDialog openFileDialog1 = new OpenFileDialog();

        // Return directory name instead of file name
        // Accept invalid file names
        openFileDialog1.ValidateNames = false;
        // Do not check for existence as selection cannot be a file
        openFileDialog1.CheckFileExists = false;
        openFileDialog1.CheckPathExists = true;

        if (!Directory.Exists(m_calibration.Calib_Paths[3])) CommonLib.CreateDirectory(m_calibration.Calib_Paths[3]);


        openFileDialog1.InitialDirectory = m_calibration.Calib_Paths[3];
        openFileDialog1.FileName = "Save Folder";
        // Show open file dialog box
        if (openFileDialog1.ShowDialog() == DialogResult.OK)
          m_calibration.Calib_Paths[3] = Path.GetDirectoryName(openFileDialog1.FileName);
      }
      catch (Exception err)
      {
        DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }


    /// <summary>
    /// Ticks the header box only when every row's Use is true. For rows true, true and false it is
    /// cleared, and with no rows it is ticked.
    /// </summary>
    private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
      {
        bool headercheckbox_state = true;
        foreach (DataGridViewRow row in this.dgvData.Rows)
        {
          // EditedFormattedValue holds the state just clicked, which the cell value does not show
          // yet.
          if (row.Cells[cUseIdx].EditedFormattedValue != null && !string.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
          {
            bool value = false;
            bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out value);
            if (value) continue;
            headercheckbox_state = false;
            break;
          }
          else
            headercheckbox_state = false;
        }
        this.headerCheckBox.Checked = headercheckbox_state;
      }
    }

    private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter) UpdateDate(this.tbxTimeStart, this.tbxStartDate, true);
    }

    /// <summary>
    /// Converts between a day box and a calendar box relative to BaseDate. A date 36 hours after
    /// BaseDate gives "1.5". Text that does not parse leaves the other box unchanged.
    /// </summary>
    private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
    {
      if (isprocessing) return;
      //Update the column
      //Calendar2Julian = true: julian <-- calendar
      isprocessing = true;
      // Writing txtJulian raises its TextChanged handler, which returns at once while isprocessing
      // is set.
      try
      {
        if (Calendar2Julian)
        {
          DateTime dateValue = m_model.JsonInputData.RunControl.Timing.BaseDate;
          if (DateTime.TryParse(txtCalendar.Text, out dateValue))
            txtJulian.Text = dateValue.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays.ToString();
        }
        else
        {
          double value = 0;
          if (double.TryParse(txtJulian.Text, out value))
            txtCalendar.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.
                                        AddDays(value).ToString(StringConstants.FormatDateTime);
        }

      }
      catch (Exception ex)
      {
        // Handle the exception as needed
        LimitedLogger.Log("Error: Invalid Time Options: " + ex.Message);
      }
      isprocessing = false;
    }

    /// <summary>
    /// Converts on every keystroke, as soon as the text parses as a date.
    /// </summary>
    private void tbxStartDate_TextChanged(object sender, EventArgs e)
    {
      UpdateDate(this.tbxTimeStart, this.tbxStartDate, true);
    }

    private void tbxEndDate_TextChanged(object sender, EventArgs e)
    {
      UpdateDate(this.tbxTimeStop, this.tbxEndDate, true);
    }

    private void tbxStartDate_Leave(object sender, EventArgs e)
    {
      UpdateDate(this.tbxTimeStart, this.tbxStartDate, true);
    }

    private void tbxEndDate_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter) UpdateDate(this.tbxTimeStop, this.tbxEndDate, true);
    }

    private void tbxEndDate_Leave(object sender, EventArgs e)
    {
      UpdateDate(this.tbxTimeStop, this.tbxEndDate, true);
    }

    /// <summary>
    /// Frees the components container, which owns toolTip1.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    #region Windows Forms Designer generated code

    private System.ComponentModel.IContainer components;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel toolStripStatusLabel;
    private ToolStripStatusLabel toolStripStatusLabel1;
    private ToolStripProgressBar toolStripProgressBar1;
    private Panel panel2;
    private Label label6;
    private TextBox txtTimeTol;
    private Label lblnCalib;
    private TextBox txtCount;
    private ToolStrip toolStrip1;
    private ToolStripButton btnCopy;
    private ToolStripButton btnPaste;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton btnInsert;
    private ToolStripButton btnDelete;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton btnImport;
    private ToolStripButton btnExport;
    private GroupBox grpPlots;
    private Label lblPlotsHint;
    private Button btnReport;
    private Button btnTSPlots;
    private DataGridView dgvData;
    private Button btnOK;
    private Button btnCancel;
    private CheckBox chkReLoad;
    private Label label2;
    private TextBox txtTimeOff;
    private TextBox tbxStartDate;
    private TextBox tbxEndDate;
    private TextBox tbxTimeStart;
    private TextBox tbxTimeStop;
    private Label label1;
    private Label label3;
    private ToolStripButton btnInfo;
    private CheckBox chkAutoReport;
    private CheckBox chkLoadExistingTS;
    private Label lblLayoutFiles;
    private Label lbllayout;
    private Button btnBrowse;
    private ToolTip toolTip1;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private CheckBox chkEntireSeries;
    private CheckBox chkEntireModel;
    private CheckBox chkMultiColumn;
    private TextBox txtLayoutFile;
    private Label label8;
    private Label label7;
    private TextBox txtDataLabel;
    private TextBox txtModelLabel;
    private Button btnBrowseData;
    private Button btnBrowseImport;
    private DataGridViewTextBoxColumn ColID;
    private DataGridViewTextBoxColumn ColX;
    private DataGridViewTextBoxColumn ColY;
    private DataGridViewTextBoxColumn ColK;
    private DataGridViewTextBoxColumn ColZ;
    private DataGridViewTextBoxColumn ColPar;
    private DataGridViewTextBoxColumn ColFile;
    private DataGridViewTextBoxColumn ColFilter;
    private DataGridViewTextBoxColumn ColGroup;
    private DataGridViewCheckBoxColumn ColUse;

    /// <summary>
    /// Builds the form's controls. The column order here fixes the indices used by ValidatedgvData
    /// and dgvData_DataError, and each DataPropertyName binds a column to a Station property.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
      this.statusStrip = new StatusStrip();
      this.toolStripStatusLabel = new ToolStripStatusLabel();
      this.toolStripStatusLabel1 = new ToolStripStatusLabel();
      this.toolStripProgressBar1 = new ToolStripProgressBar();
      this.panel2 = new Panel();
      this.groupBox2 = new GroupBox();
      this.btnBrowseImport = new Button();
      this.btnBrowseData = new Button();
      this.txtLayoutFile = new TextBox();
      this.chkMultiColumn = new CheckBox();
      this.chkLoadExistingTS = new CheckBox();
      this.chkReLoad = new CheckBox();
      this.lblLayoutFiles = new Label();
      this.chkAutoReport = new CheckBox();
      this.btnBrowse = new Button();
      this.lbllayout = new Label();
      this.groupBox1 = new GroupBox();
      this.label8 = new Label();
      this.label7 = new Label();
      this.txtDataLabel = new TextBox();
      this.txtModelLabel = new TextBox();
      this.chkEntireModel = new CheckBox();
      this.chkEntireSeries = new CheckBox();
      this.tbxStartDate = new TextBox();
      this.label2 = new Label();
      this.label3 = new Label();
      this.label1 = new Label();
      this.tbxTimeStop = new TextBox();
      this.tbxTimeStart = new TextBox();
      this.txtTimeOff = new TextBox();
      this.tbxEndDate = new TextBox();
      this.txtTimeTol = new TextBox();
      this.label6 = new Label();
      this.btnOK = new Button();
      this.btnCancel = new Button();
      this.lblnCalib = new Label();
      this.txtCount = new TextBox();
      this.toolStrip1 = new ToolStrip();
      this.btnCopy = new ToolStripButton();
      this.btnPaste = new ToolStripButton();
      this.toolStripSeparator3 = new ToolStripSeparator();
      this.btnInsert = new ToolStripButton();
      this.btnDelete = new ToolStripButton();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.btnImport = new ToolStripButton();
      this.btnExport = new ToolStripButton();
      this.btnInfo = new ToolStripButton();
      this.grpPlots = new GroupBox();
      this.lblPlotsHint = new Label();
      this.btnReport = new Button();
      this.btnTSPlots = new Button();
      this.dgvData = new DataGridView();
      this.ColID = new DataGridViewTextBoxColumn();
      this.ColX = new DataGridViewTextBoxColumn();
      this.ColY = new DataGridViewTextBoxColumn();
      this.ColK = new DataGridViewTextBoxColumn();
      this.ColZ = new DataGridViewTextBoxColumn();
      this.ColPar = new DataGridViewTextBoxColumn();
      this.ColFile = new DataGridViewTextBoxColumn();
      this.ColFilter = new DataGridViewTextBoxColumn();
      this.ColGroup = new DataGridViewTextBoxColumn();
      this.ColUse = new DataGridViewCheckBoxColumn();
      this.toolTip1 = new ToolTip(this.components);
      this.statusStrip.SuspendLayout();
      this.panel2.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.grpPlots.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
      this.SuspendLayout();
      // 
      // toolTip1
      // 
      this.toolTip1.AutoPopDelay = 20000;
      // 
      // statusStrip
      // 
      this.statusStrip.ImageScalingSize = new Size(20, 20);
      this.statusStrip.Items.AddRange(new ToolStripItem[] {
        this.toolStripStatusLabel,
        this.toolStripStatusLabel1,
        this.toolStripProgressBar1});
      this.statusStrip.Location = new Point(4, 509);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Padding = new Padding(1, 0, 16, 0);
      this.statusStrip.Size = new Size(1205, 24);
      this.statusStrip.TabIndex = 57;
      this.statusStrip.Text = "StatusStrip";
      // 
      // toolStripStatusLabel
      // 
      this.toolStripStatusLabel.Name = "toolStripStatusLabel";
      this.toolStripStatusLabel.Size = new Size(42, 19);
      this.toolStripStatusLabel.Text = "Status:";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new Size(934, 19);
      this.toolStripStatusLabel1.Spring = true;
      this.toolStripStatusLabel1.Text = " ";
      this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // toolStripProgressBar1
      // 
      this.toolStripProgressBar1.Name = "toolStripProgressBar1";
      this.toolStripProgressBar1.Size = new Size(210, 18);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.groupBox2);
      this.panel2.Controls.Add(this.groupBox1);
      this.panel2.Controls.Add(this.btnOK);
      this.panel2.Controls.Add(this.btnCancel);
      this.panel2.Controls.Add(this.lblnCalib);
      this.panel2.Controls.Add(this.txtCount);
      this.panel2.Controls.Add(this.toolStrip1);
      this.panel2.Controls.Add(this.grpPlots);
      this.panel2.Dock = DockStyle.Top;
      this.panel2.Location = new Point(4, 4);
      this.panel2.Margin = new Padding(4, 3, 4, 3);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(1205, 240);
      this.panel2.TabIndex = 1;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.btnBrowseImport);
      this.groupBox2.Controls.Add(this.btnBrowseData);
      this.groupBox2.Controls.Add(this.txtLayoutFile);
      this.groupBox2.Controls.Add(this.chkMultiColumn);
      this.groupBox2.Controls.Add(this.chkLoadExistingTS);
      this.groupBox2.Controls.Add(this.chkReLoad);
      this.groupBox2.Controls.Add(this.lblLayoutFiles);
      this.groupBox2.Controls.Add(this.chkAutoReport);
      this.groupBox2.Controls.Add(this.btnBrowse);
      this.groupBox2.Controls.Add(this.lbllayout);
      this.groupBox2.Location = new Point(472, 3);
      this.groupBox2.Margin = new Padding(4, 3, 4, 3);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Padding = new Padding(4, 3, 4, 3);
      this.groupBox2.Size = new Size(483, 171);
      this.groupBox2.TabIndex = 59;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "General Options";
      this.groupBox2.Paint += new PaintEventHandler(this.groupBox2_Paint);
      // 
      // btnBrowseImport
      // 
      this.btnBrowseImport.Location = new Point(373, 84);
      this.btnBrowseImport.Margin = new Padding(4, 3, 4, 3);
      this.btnBrowseImport.Name = "btnBrowseImport";
      this.btnBrowseImport.Size = new Size(102, 23);
      this.btnBrowseImport.TabIndex = 63;
      this.btnBrowseImport.Text = "Change Folder";
      this.toolTip1.SetToolTip(this.btnBrowseImport, "Change Import Data Path");
      this.btnBrowseImport.UseVisualStyleBackColor = true;
      this.btnBrowseImport.Click += new EventHandler(this.btnBrowseImport_Click);
      // 
      // btnBrowseData
      // 
      this.btnBrowseData.Location = new Point(373, 40);
      this.btnBrowseData.Margin = new Padding(4, 3, 4, 3);
      this.btnBrowseData.Name = "btnBrowseData";
      this.btnBrowseData.Size = new Size(103, 27);
      this.btnBrowseData.TabIndex = 62;
      this.btnBrowseData.Text = "Change Folder";
      this.toolTip1.SetToolTip(this.btnBrowseData, "The folder the ASCII model extractions are written to.\r\nThis is the same folder as Exported Data in the Auto Generate form.");
      this.btnBrowseData.UseVisualStyleBackColor = true;
      this.btnBrowseData.Click += new EventHandler(this.btnBrowseData_Click);
      // 
      // txtLayoutFile
      // 
      this.txtLayoutFile.Location = new Point(104, 136);
      this.txtLayoutFile.Margin = new Padding(4, 3, 4, 3);
      this.txtLayoutFile.Name = "txtLayoutFile";
      this.toolTip1.SetToolTip(this.txtLayoutFile, "The layout file these plots load, and where Save Layout in a plot defaults to. Saving or opening a layout in a plot updates it.");
      this.txtLayoutFile.Size = new Size(324, 23);
      this.txtLayoutFile.TabIndex = 11;
      this.txtLayoutFile.TextChanged += new EventHandler(this.txtLayoutFile_TextChanged);
      // 
      // chkMultiColumn
      // 
      this.chkMultiColumn.AutoSize = true;
      this.chkMultiColumn.Enabled = false;
      this.chkMultiColumn.Location = new Point(44, 66);
      this.chkMultiColumn.Margin = new Padding(4, 3, 4, 3);
      this.chkMultiColumn.Name = "chkMultiColumn";
      this.chkMultiColumn.Size = new Size(162, 19);
      this.chkMultiColumn.TabIndex = 8;
      this.chkMultiColumn.Text = "Combine Model and Data";
      this.toolTip1.SetToolTip(this.chkMultiColumn, "Export one file per station, with the data and model values as side-by-side columns on a shared time axis.\r\nLeave it off to export one file per plot instead, holding each chart as it is drawn.");
      this.chkMultiColumn.UseVisualStyleBackColor = true;
      // 
      // chkLoadExistingTS
      // 
      this.chkLoadExistingTS.AutoSize = true;
      this.chkLoadExistingTS.Location = new Point(7, 87);
      this.chkLoadExistingTS.Margin = new Padding(4, 3, 4, 3);
      this.chkLoadExistingTS.Name = "chkLoadExistingTS";
      this.chkLoadExistingTS.Size = new Size(185, 19);
      this.chkLoadExistingTS.TabIndex = 9;
      this.chkLoadExistingTS.Text = "Use Existing Model Extractions";
      this.chkLoadExistingTS.UseVisualStyleBackColor = true;
      // 
      // chkReLoad
      // 
      this.chkReLoad.AutoSize = true;
      this.chkReLoad.Location = new Point(7, 20);
      this.chkReLoad.Margin = new Padding(4, 3, 4, 3);
      this.chkReLoad.Name = "chkReLoad";
      this.chkReLoad.Size = new Size(140, 19);
      this.chkReLoad.TabIndex = 6;
      this.chkReLoad.Text = "Reload Model Output";
      this.chkReLoad.TextAlign = ContentAlignment.MiddleRight;
      this.toolTip1.SetToolTip(this.chkReLoad, "Clear the model output and data already loaded for these stations, so that the next plot reads them from disk again.\r\nTurn this on after re-running the model while EE is open; leave it off to replot quickly from what is already in memory.");
      this.chkReLoad.UseVisualStyleBackColor = true;
      // 
      // lblLayoutFiles
      // 
      this.lblLayoutFiles.AutoSize = true;
      this.lblLayoutFiles.Location = new Point(7, 114);
      this.lblLayoutFiles.Margin = new Padding(4, 0, 4, 0);
      this.lblLayoutFiles.Name = "lblLayoutFiles";
      this.lblLayoutFiles.Size = new Size(261, 15);
      this.lblLayoutFiles.TabIndex = 10;
      this.lblLayoutFiles.Text = "Plots load this layout file when it exists:";
      this.toolTip1.SetToolTip(this.lblLayoutFiles, "The plots load the layout file below when it exists, and use the default look when the box is blank\r\nor the file is missing. Save Layout in a plot window writes the file.");
      // 
      // chkAutoReport
      // 
      this.chkAutoReport.AutoSize = true;
      this.chkAutoReport.Location = new Point(7, 45);
      this.chkAutoReport.Margin = new Padding(4, 3, 4, 3);
      this.chkAutoReport.Name = "chkAutoReport";
      this.chkAutoReport.Size = new Size(259, 19);
      this.chkAutoReport.TabIndex = 7;
      this.chkAutoReport.Text = "Automatically Export ASCII Model Extraction";
      this.toolTip1.SetToolTip(this.chkAutoReport, "Write the plotted series to an ASCII .dat file every time plots are drawn, into the folder set by Change Folder.\r\nAuto Generate shares this setting, and the export is skipped when no export folder has been set yet.");
      this.chkAutoReport.UseVisualStyleBackColor = true;
      this.chkAutoReport.CheckedChanged += new EventHandler(this.chkAutoReport_CheckedChanged);
      // 
      // btnBrowse
      // 
      this.btnBrowse.Location = new Point(435, 135);
      this.btnBrowse.Margin = new Padding(4, 3, 4, 3);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.Size = new Size(41, 25);
      this.btnBrowse.TabIndex = 12;
      this.btnBrowse.Text = "...";
      this.toolTip1.SetToolTip(this.btnBrowse, "Choose the layout file these plots load");
      this.btnBrowse.UseVisualStyleBackColor = true;
      this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
      // 
      // lbllayout
      // 
      this.lbllayout.Location = new Point(8, 136);
      this.lbllayout.Margin = new Padding(4, 0, 4, 0);
      this.lbllayout.Name = "lbllayout";
      this.lbllayout.Size = new Size(90, 23);
      this.lbllayout.TabIndex = 58;
      this.lbllayout.Text = "Layout File:";
      this.lbllayout.TextAlign = ContentAlignment.MiddleRight;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label8);
      this.groupBox1.Controls.Add(this.label7);
      this.groupBox1.Controls.Add(this.txtDataLabel);
      this.groupBox1.Controls.Add(this.txtModelLabel);
      this.groupBox1.Controls.Add(this.chkEntireModel);
      this.groupBox1.Controls.Add(this.chkEntireSeries);
      this.groupBox1.Controls.Add(this.tbxStartDate);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.tbxTimeStop);
      this.groupBox1.Controls.Add(this.tbxTimeStart);
      this.groupBox1.Controls.Add(this.txtTimeOff);
      this.groupBox1.Controls.Add(this.tbxEndDate);
      this.groupBox1.Controls.Add(this.txtTimeTol);
      this.groupBox1.Controls.Add(this.label6);
      this.groupBox1.Location = new Point(4, 3);
      this.groupBox1.Margin = new Padding(4, 3, 4, 3);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new Padding(4, 3, 4, 3);
      this.groupBox1.Size = new Size(462, 202);
      this.groupBox1.TabIndex = 60;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Time Options";
      // 
      // label8
      // 
      this.label8.Location = new Point(34, 168);
      this.label8.Margin = new Padding(4, 0, 4, 0);
      this.label8.Name = "label8";
      this.label8.Size = new Size(153, 23);
      this.label8.TabIndex = 18;
      this.label8.Text = "Data Label:";
      this.label8.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label7
      // 
      this.label7.Location = new Point(34, 138);
      this.label7.Margin = new Padding(4, 0, 4, 0);
      this.label7.Name = "label7";
      this.label7.Size = new Size(153, 23);
      this.label7.TabIndex = 19;
      this.label7.Text = "Model Results Label:";
      this.label7.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtDataLabel
      // 
      this.txtDataLabel.Location = new Point(194, 168);
      this.txtDataLabel.Margin = new Padding(4, 3, 4, 3);
      this.txtDataLabel.Name = "txtDataLabel";
      this.txtDataLabel.Size = new Size(243, 23);
      this.txtDataLabel.TabIndex = 11;
      this.txtDataLabel.Text = "Data";
      this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
      // 
      // txtModelLabel
      // 
      this.txtModelLabel.Location = new Point(194, 138);
      this.txtModelLabel.Margin = new Padding(4, 3, 4, 3);
      this.txtModelLabel.Name = "txtModelLabel";
      this.txtModelLabel.Size = new Size(243, 23);
      this.txtModelLabel.TabIndex = 10;
      this.txtModelLabel.Text = "Model";
      this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
      // 
      // chkEntireModel
      // 
      this.chkEntireModel.AutoSize = true;
      this.chkEntireModel.CheckAlign = ContentAlignment.MiddleRight;
      this.chkEntireModel.Location = new Point(338, 82);
      this.chkEntireModel.Margin = new Padding(4, 3, 4, 3);
      this.chkEntireModel.Name = "chkEntireModel";
      this.chkEntireModel.Size = new Size(93, 19);
      this.chkEntireModel.TabIndex = 12;
      this.chkEntireModel.Text = "Entire Model";
      this.toolTip1.SetToolTip(this.chkEntireModel, "Load entire of time series of model ouput");
      this.chkEntireModel.UseVisualStyleBackColor = true;
      this.chkEntireModel.CheckedChanged += new EventHandler(this.chkEntireModel_CheckedChanged);
      // 
      // chkEntireSeries
      // 
      this.chkEntireSeries.AutoSize = true;
      this.chkEntireSeries.CheckAlign = ContentAlignment.MiddleRight;
      this.chkEntireSeries.Location = new Point(315, 112);
      this.chkEntireSeries.Margin = new Padding(4, 3, 4, 3);
      this.chkEntireSeries.Name = "chkEntireSeries";
      this.chkEntireSeries.Size = new Size(116, 19);
      this.chkEntireSeries.TabIndex = 13;
      this.chkEntireSeries.Text = "Entire Data Series";
      this.toolTip1.SetToolTip(this.chkEntireSeries, "Load entire of time series of data file");
      this.chkEntireSeries.UseVisualStyleBackColor = true;
      // 
      // tbxStartDate
      // 
      this.tbxStartDate.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
      this.tbxStartDate.Location = new Point(268, 18);
      this.tbxStartDate.Margin = new Padding(4, 3, 4, 3);
      this.tbxStartDate.Name = "tbxStartDate";
      this.tbxStartDate.Size = new Size(168, 23);
      this.tbxStartDate.TabIndex = 5;
      this.tbxStartDate.Text = "1";
      this.tbxStartDate.TextChanged += new EventHandler(this.tbxStartDate_TextChanged);
      this.tbxStartDate.KeyDown += new KeyEventHandler(this.tbxStartDate_KeyDown);
      this.tbxStartDate.Leave += new EventHandler(this.tbxStartDate_Leave);
      // 
      // label2
      // 
      this.label2.Location = new Point(-9, 110);
      this.label2.Margin = new Padding(4, 0, 4, 0);
      this.label2.Name = "label2";
      this.label2.Size = new Size(196, 23);
      this.label2.TabIndex = 14;
      this.label2.Text = "Julian Date Offset (days):";
      this.label2.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label3
      // 
      this.label3.Location = new Point(83, 49);
      this.label3.Margin = new Padding(4, 0, 4, 0);
      this.label3.Name = "label3";
      this.label3.Size = new Size(104, 23);
      this.label3.TabIndex = 11;
      this.label3.Text = "Stop (days):";
      this.label3.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label1
      // 
      this.label1.Location = new Point(83, 18);
      this.label1.Margin = new Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new Size(104, 23);
      this.label1.TabIndex = 3;
      this.label1.Text = "Start (days):";
      this.label1.TextAlign = ContentAlignment.MiddleRight;
      // 
      // tbxTimeStop
      // 
      this.tbxTimeStop.Location = new Point(194, 49);
      this.tbxTimeStop.Margin = new Padding(4, 3, 4, 3);
      this.tbxTimeStop.Name = "tbxTimeStop";
      this.tbxTimeStop.Size = new Size(59, 23);
      this.tbxTimeStop.TabIndex = 6;
      this.tbxTimeStop.Text = "1";
      this.tbxTimeStop.TextChanged += new EventHandler(this.tbxTimeStop_TextChanged);
      // 
      // tbxTimeStart
      // 
      this.tbxTimeStart.Location = new Point(194, 18);
      this.tbxTimeStart.Margin = new Padding(4, 3, 4, 3);
      this.tbxTimeStart.Name = "tbxTimeStart";
      this.tbxTimeStart.Size = new Size(59, 23);
      this.tbxTimeStart.TabIndex = 4;
      this.tbxTimeStart.Text = "1";
      this.tbxTimeStart.TextChanged += new EventHandler(this.tbxTimeStart_TextChanged);
      // 
      // txtTimeOff
      // 
      this.txtTimeOff.Location = new Point(194, 110);
      this.txtTimeOff.Margin = new Padding(4, 3, 4, 3);
      this.txtTimeOff.Name = "txtTimeOff";
      this.txtTimeOff.Size = new Size(59, 23);
      this.txtTimeOff.TabIndex = 9;
      this.txtTimeOff.Text = "0";
      // 
      // tbxEndDate
      // 
      this.tbxEndDate.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
      this.tbxEndDate.Location = new Point(268, 49);
      this.tbxEndDate.Margin = new Padding(4, 3, 4, 3);
      this.tbxEndDate.Name = "tbxEndDate";
      this.tbxEndDate.Size = new Size(168, 23);
      this.tbxEndDate.TabIndex = 7;
      this.tbxEndDate.Text = "1";
      this.tbxEndDate.TextChanged += new EventHandler(this.tbxEndDate_TextChanged);
      this.tbxEndDate.KeyDown += new KeyEventHandler(this.tbxEndDate_KeyDown);
      this.tbxEndDate.Leave += new EventHandler(this.tbxEndDate_Leave);
      // 
      // txtTimeTol
      // 
      this.txtTimeTol.Location = new Point(194, 80);
      this.txtTimeTol.Margin = new Padding(4, 3, 4, 3);
      this.txtTimeTol.Name = "txtTimeTol";
      this.txtTimeTol.Size = new Size(59, 23);
      this.txtTimeTol.TabIndex = 8;
      this.txtTimeTol.Text = "5";
      // 
      // label6
      // 
      this.label6.Location = new Point(-7, 80);
      this.label6.Margin = new Padding(4, 0, 4, 0);
      this.label6.Name = "label6";
      this.label6.Size = new Size(194, 23);
      this.label6.TabIndex = 9;
      this.label6.Text = "Time Tolerance  (minutes):";
      this.label6.TextAlign = ContentAlignment.MiddleRight;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Location = new Point(1005, 176);
      this.btnOK.Margin = new Padding(4, 3, 4, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(88, 27);
      this.btnOK.TabIndex = 8;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(1101, 176);
      this.btnCancel.Margin = new Padding(4, 3, 4, 3);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(88, 27);
      this.btnCancel.TabIndex = 17;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      // 
      // lblnCalib
      // 
      this.lblnCalib.Location = new Point(963, 8);
      this.lblnCalib.Margin = new Padding(4, 0, 4, 0);
      this.lblnCalib.Name = "lblnCalib";
      this.lblnCalib.Size = new Size(146, 23);
      this.lblnCalib.TabIndex = 1;
      this.lblnCalib.Text = "Number of Series:";
      this.lblnCalib.TextAlign = ContentAlignment.MiddleRight;
      this.toolTip1.SetToolTip(this.lblnCalib, "How many stations are in the table below. Type a larger number and press Enter to add new rows at the end,\r\nor a smaller one to remove rows from the end. The Insert button above the table also adds a row: a copy\r\nof the selected row, placed above it, or a new row at the end when no row is selected.");
      // 
      // txtCount
      // 
      this.txtCount.Location = new Point(1112, 8);
      this.txtCount.Margin = new Padding(4, 3, 4, 3);
      this.txtCount.Name = "txtCount";
      this.txtCount.Size = new Size(59, 23);
      this.txtCount.TabIndex = 2;
      this.toolTip1.SetToolTip(this.txtCount, "How many stations are in the table below. Type a larger number and press Enter to add new rows at the end,\r\nor a smaller one to remove rows from the end. The Insert button above the table also adds a row: a copy\r\nof the selected row, placed above it, or a new row at the end when no row is selected.");
      this.txtCount.KeyDown += new KeyEventHandler(this.txtCount_KeyDown);
      this.txtCount.Leave += new EventHandler(this.txtCount_Leave);
      // 
      // toolStrip1
      // 
      this.toolStrip1.Dock = DockStyle.Bottom;
      this.toolStrip1.ImageScalingSize = new Size(20, 20);
      this.toolStrip1.Items.AddRange(new ToolStripItem[] {
        this.btnCopy,
        this.btnPaste,
        this.toolStripSeparator3,
        this.btnInsert,
        this.btnDelete,
        this.toolStripSeparator1,
        this.btnImport,
        this.btnExport,
        this.btnInfo});
      this.toolStrip1.Location = new Point(0, 213);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new Size(1205, 27);
      this.toolStrip1.TabIndex = 54;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // btnCopy
      // 
      this.btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnCopy.ImageTransparentColor = Color.Magenta;
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.Size = new Size(24, 24);
      this.btnCopy.Text = "Copy selected data to memory";
      this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
      // 
      // btnPaste
      // 
      this.btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnPaste.ImageTransparentColor = Color.Magenta;
      this.btnPaste.Name = "btnPaste";
      this.btnPaste.Size = new Size(24, 24);
      this.btnPaste.Text = "Paste data from memory to selected  column";
      this.btnPaste.Click += new EventHandler(this.btnPaste_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new Size(6, 27);
      // 
      // btnInsert
      // 
      this.btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnInsert.ImageTransparentColor = Color.Magenta;
      this.btnInsert.Name = "btnInsert";
      this.btnInsert.Size = new Size(24, 24);
      this.btnInsert.Text = "Insert a copy of the selected row above it, or add a new row at the end when none is selected";
      this.btnInsert.Click += new EventHandler(this.btnInsert_Click);
      // 
      // btnDelete
      // 
      this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnDelete.ImageTransparentColor = Color.Magenta;
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new Size(24, 24);
      this.btnDelete.Text = "Delete selected rows";
      this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size(6, 27);
      // 
      // btnImport
      // 
      this.btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnImport.ImageTransparentColor = Color.Magenta;
      this.btnImport.Name = "btnImport";
      this.btnImport.Size = new Size(24, 24);
      this.btnImport.Text = "Import data from file";
      this.btnImport.Click += new EventHandler(this.btnImport_Click);
      // 
      // btnExport
      // 
      this.btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnExport.ImageTransparentColor = Color.Magenta;
      this.btnExport.Name = "btnExport";
      this.btnExport.Size = new Size(24, 24);
      this.btnExport.Text = "Export data to file";
      this.btnExport.Click += new EventHandler(this.btnExport_Click);
      // 
      // btnInfo
      // 
      this.btnInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnInfo.ImageTransparentColor = Color.Magenta;
      this.btnInfo.Name = "btnInfo";
      this.btnInfo.Size = new Size(24, 24);
      this.btnInfo.Text = "Infomation";
      this.btnInfo.Click += new EventHandler(this.btnInfo_Click);
      // 
      // grpPlots
      // 
      this.grpPlots.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.grpPlots.Controls.Add(this.lblPlotsHint);
      this.grpPlots.Controls.Add(this.btnTSPlots);
      this.grpPlots.Controls.Add(this.btnReport);
      this.grpPlots.Location = new Point(963, 36);
      this.grpPlots.Margin = new Padding(4, 3, 4, 3);
      this.grpPlots.Name = "grpPlots";
      this.grpPlots.Padding = new Padding(4, 3, 4, 3);
      this.grpPlots.Size = new Size(234, 131);
      this.grpPlots.TabIndex = 7;
      this.grpPlots.TabStop = false;
      this.grpPlots.Text = "Configure and View Plots";
      // 
      // lblPlotsHint
      // 
      this.lblPlotsHint.Location = new Point(8, 18);
      this.lblPlotsHint.Margin = new Padding(4, 0, 4, 0);
      this.lblPlotsHint.Name = "lblPlotsHint";
      this.lblPlotsHint.Size = new Size(218, 45);
      this.lblPlotsHint.TabIndex = 0;
      this.lblPlotsHint.Text = "Plots are set up in the plot window itself. Use Save Layout there to keep the setup.";
      // 
      // btnReport
      // 
      this.btnReport.Location = new Point(12, 95);
      this.btnReport.Margin = new Padding(4, 3, 4, 3);
      this.btnReport.Name = "btnReport";
      this.btnReport.Size = new Size(210, 27);
      this.btnReport.TabIndex = 2;
      this.btnReport.Text = "Error Statistics";
      this.toolTip1.SetToolTip(this.btnReport, "Calculate error statistics between the model's high-frequency output and the observed data for the stations\r\nchecked under Use, and open a report of them. Choose which statistics to report, then save, print or copy it.");
      this.btnReport.UseVisualStyleBackColor = true;
      this.btnReport.Click += new EventHandler(this.btnReport_Click);
      // 
      // btnTSPlots
      // 
      this.btnTSPlots.Location = new Point(12, 64);
      this.btnTSPlots.Margin = new Padding(4, 3, 4, 3);
      this.btnTSPlots.Name = "btnTSPlots";
      this.btnTSPlots.Size = new Size(210, 27);
      this.btnTSPlots.TabIndex = 1;
      this.btnTSPlots.Text = "Time-Series Plots";
      this.toolTip1.SetToolTip(this.btnTSPlots, "Open time-series plots of the model's high-frequency output and the observed data for the stations checked\r\nunder Use. Stations with the same Group number share a page. Set up the axes, titles and series styles in\r\nthe plot window, then use Save Layout there so the plots open the same way next time.");
      this.btnTSPlots.UseVisualStyleBackColor = true;
      this.btnTSPlots.Click += new EventHandler(this.btnTSPlots_Click);
      // 
      // dgvData
      // 
      this.dgvData.AllowUserToAddRows = false;
      dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = SystemColors.Control;
      dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
      dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
      this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvData.Columns.AddRange(new DataGridViewColumn[] {
        this.ColID,
        this.ColX,
        this.ColY,
        this.ColK,
        this.ColZ,
        this.ColPar,
        this.ColFile,
        this.ColFilter,
        this.ColGroup,
        this.ColUse});
      dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
      dataGridViewCellStyle2.BackColor = SystemColors.Window;
      dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F);
      dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
      this.dgvData.DefaultCellStyle = dataGridViewCellStyle2;
      this.dgvData.Dock = DockStyle.Fill;
      this.dgvData.Location = new Point(4, 244);
      this.dgvData.Margin = new Padding(4, 3, 4, 3);
      this.dgvData.Name = "dgvData";
      this.dgvData.RowHeadersWidth = 51;
      this.dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
      this.dgvData.Size = new Size(1205, 265);
      this.dgvData.TabIndex = 20;
      this.dgvData.CellClick += new DataGridViewCellEventHandler(this.dgvData_CellClick);
      this.dgvData.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvData_CellMouseDown);
      this.dgvData.CellValueChanged += new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
      this.dgvData.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgvData_DataBindingComplete);
      this.dgvData.DataError += new DataGridViewDataErrorEventHandler(this.dgvData_DataError);
      this.dgvData.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
      this.dgvData.KeyDown += new KeyEventHandler(this.dgvData_KeyDown);
      this.dgvData.KeyUp += new KeyEventHandler(this.dgvData_KeyUp);
      // 
      // ColID
      // 
      this.ColID.DataPropertyName = "Name";
      dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
      this.ColID.DefaultCellStyle = dataGridViewCellStyle3;
      this.ColID.HeaderText = "Name";
      this.ColID.MinimumWidth = 6;
      this.ColID.Name = "ColID";
      this.ColID.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // ColX
      // 
      this.ColX.DataPropertyName = "X";
      dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
      dataGridViewCellStyle4.Format = "F2";
      this.ColX.DefaultCellStyle = dataGridViewCellStyle4;
      this.ColX.HeaderText = "X (m)";
      this.ColX.MinimumWidth = 6;
      this.ColX.Name = "ColX";
      this.ColX.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // ColY
      // 
      this.ColY.DataPropertyName = "Y";
      dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
      dataGridViewCellStyle5.Format = "F2";
      this.ColY.DefaultCellStyle = dataGridViewCellStyle5;
      this.ColY.HeaderText = "Y (m)";
      this.ColY.MinimumWidth = 6;
      this.ColY.Name = "ColY";
      this.ColY.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // ColK
      // 
      this.ColK.DataPropertyName = "K";
      dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
      this.ColK.DefaultCellStyle = dataGridViewCellStyle6;
      this.ColK.HeaderText = "Layer";
      this.ColK.MinimumWidth = 6;
      this.ColK.Name = "ColK";
      this.ColK.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.ColK.Width = 50;
      // 
      // ColZ
      // 
      this.ColZ.DataPropertyName = "Z";
      dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleRight;
      dataGridViewCellStyle7.Format = "F2";
      this.ColZ.DefaultCellStyle = dataGridViewCellStyle7;
      this.ColZ.HeaderText = "H (m)";
      this.ColZ.MinimumWidth = 6;
      this.ColZ.Name = "ColZ";
      this.ColZ.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.ColZ.Width = 60;
      // 
      // ColPar
      // 
      this.ColPar.DataPropertyName = "ViewParID";
      dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleRight;
      this.ColPar.DefaultCellStyle = dataGridViewCellStyle8;
      this.ColPar.HeaderText = "Param";
      this.ColPar.MinimumWidth = 6;
      this.ColPar.Name = "ColPar";
      this.ColPar.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.ColPar.ToolTipText = "Parameter";
      // 
      // ColFile
      // 
      this.ColFile.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.ColFile.DataPropertyName = "FileData";
      dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
      this.ColFile.DefaultCellStyle = dataGridViewCellStyle9;
      this.ColFile.FillWeight = 340F;
      this.ColFile.HeaderText = "Data File";
      this.ColFile.MinimumWidth = 6;
      this.ColFile.Name = "ColFile";
      this.ColFile.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // ColFilter
      // 
      this.ColFilter.DataPropertyName = "Ravg";
      this.ColFilter.HeaderText = "Filter";
      this.ColFilter.MinimumWidth = 6;
      this.ColFilter.Name = "ColFilter";
      this.ColFilter.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.ColFilter.Width = 60;
      // 
      // ColGroup
      // 
      this.ColGroup.DataPropertyName = "GrpID";
      dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleCenter;
      this.ColGroup.DefaultCellStyle = dataGridViewCellStyle10;
      this.ColGroup.HeaderText = "Group";
      this.ColGroup.MinimumWidth = 6;
      this.ColGroup.Name = "ColGroup";
      this.ColGroup.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.ColGroup.Width = 80;
      // 
      // ColUse
      // 
      this.ColUse.DataPropertyName = "IsUsed";
      this.ColUse.HeaderText = "Use";
      this.ColUse.MinimumWidth = 6;
      this.ColUse.Name = "ColUse";
      this.ColUse.Resizable = DataGridViewTriState.True;
      this.ColUse.ToolTipText = "Use";
      this.ColUse.Width = 95;
      // 
      // frmCalibHF
      // 
      this.AutoScaleDimensions = new SizeF(7F, 15F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(1213, 537);
      this.Controls.Add(this.dgvData);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.statusStrip);
      this.HelpButton = true;
      this.Margin = new Padding(5, 3, 5, 3);
      this.MinimizeBox = false;
      this.Name = "frmCalibHF";
      this.Tag = "240320755";
      this.Text = "Model Calibration: High Frequency Comparisons";
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibHF_HelpButtonClicked);
      this.HelpRequested += new HelpEventHandler(this.frmCalibHF_HelpRequested);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.grpPlots.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
