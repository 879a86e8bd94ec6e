/*
 * Downloads online data at the cells of one open-boundary group and writes it into the model's
 * boundary time series. SetControls fills the boundary list and the begin/end boxes from the
 * model's run timing. Picking a data type loads the dataset definitions from a settings file. Get
 * Data projects each cell centre to longitude/latitude, shifts the period by the time zone, and
 * stores the downloaded times and per-cell values in m_times and m_results. OK then builds a
 * water-level or transport series from those arrays, and acts only when the download has set
 * m_ready.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Data.InputDataModels.RunControl;

namespace EVRALIX.EE
{
  public class frmDownloadData : frmBase
  {
    protected EFDC.Model m_model;
    protected List<OnlineDataSet> m_datasets = new();
    /// <summary>
    /// Group whose cells are sampled; btnGetData_Click reads it again and the series builders then
    /// use it.
    /// </summary>
    protected EFDC.BoundaryConditions.OpenBcGroup? m_grp;

    /// <summary>
    /// Hour offset parsed from txtTimeZone and subtracted from the entered begin and end; if
    /// parsing fails it becomes 0.
    /// </summary>
    protected float m_TimeZone;

    /// <summary>
    /// Indexed [time][cell], with one row per m_times entry and columns in the same order as
    /// m_grp.Cells.
    /// </summary>
    protected float[][]? m_results;
    protected DateTime[]? m_times;

    /// <summary>
    /// Used only for the dataset info boxes filled on selection; btnGetTime_Click writes its boxes
    /// with FormatDateTime instead.
    /// </summary>
    protected string m_dateFormat = "yyyy-MM-dd";
    /// <summary>
    /// True only after a download that returned at least one time and one result row per time; it
    /// gates btnOK and btnOK_Click.
    /// </summary>
    protected bool m_ready;

    private System.ComponentModel.IContainer components;

    private Label label1;
    private ComboBox cbxType;
    private Panel panel2;
    private Button btnSave;
    private Button btnLoad;
    private Button btnSettings;
    private Label label2;
    private ComboBox cbxDataset;
    private Panel panel3;
    private Button btnCancel;
    private Button btnGetData;
    private Button btnOK;
    private TextBox txtTimeZone;
    private Label label5;
    private Panel panel1;
    private GroupBox groupBox1;
    private ListBox lstPoints;
    private Panel panel4;
    private GroupBox groupBox4;
    private TextBox txtInterval;
    private Label label14;
    private Button btnGetTime;
    private Label label13;
    private TextBox txtNT;
    private Label label12;
    private TextBox txtBaseDate;
    private Label label19;
    private TextBox txtStartDate;
    private Label label11;
    private TextBox txtEndDate;
    private ComboBox cbxBoundary;
    private Label label4;
    private GroupBox groupBox2;
    private Label label3;
    private Label label9;
    private TextBox txtEnd;
    private TextBox txtBegin;
    private CheckBox chkSeparated;
    private Label lblStatus;
    private RadioButton rdbReplace;
    private RadioButton rdbMerge;
    private NumericUpDown nudPortions;
    private Label label6;

    public frmDownloadData(EFDC.Model model)
    {
      InitializeComponent();
      EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
      // Must run after InitializeComponent, because it binds and fills the controls created there.
      SetControls(model);
    }

    private void SetControls(EFDC.Model model)
    {
      // With a null model the method returns early, leaving the boundary list and date boxes
      // empty.
      m_model = model ?? null!;
      if (m_model == null)
      { return; }

      cbxBoundary.DataSource = m_model.BoundaryConditionRepository.BcGroupLevel;

      Timing timing = m_model.JsonInputData.RunControl.Timing;
      // Written in FormatDateTime so that btnGetData_Click can parse it back with the same format
      // and the invariant culture.
      txtBegin.Text = timing.DateBegin.ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
      txtEnd.Text = timing.DateEnd.ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
    }

    private void cbxBoundary_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The "as" cast gives null for anything that is not a group, and then the cell list is left
      // as it was.
      m_grp = cbxBoundary.SelectedItem as EFDC.BoundaryConditions.OpenBcGroup;
      if (m_grp != null)
      {
        // Clearing the data source first makes the list box rebind to the new group's cells.
        lstPoints.DataSource = null!;
        lstPoints.DataSource = m_grp.Cells;
      }
    }

    private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
    {
      string name = "";
      // Indices follow the cbxType item order (elevation, salinity, temperature), which
      // btnOK_Click also relies on. Any other index leaves name empty, so path is the folder
      // itself, File.Exists is false, and a single default dataset is used.
      switch (cbxType.SelectedIndex)
      {
        case 0:
          name = Common.SystemHelpers.FileNames.WaterLevel;
          break;
        case 1:
          name = Common.SystemHelpers.FileNames.Salinity;
          break;
        case 2:
          name = Common.SystemHelpers.FileNames.Temperatue;
          break;
      }

      var path = Path.Combine(AppContext.BaseDirectory, Common.SystemHelpers.FolderSettings.OnlineData, name);
      if (File.Exists(path))
      {
        m_datasets = OnlineDataSet.LoadFromFile<OnlineDataSet>(path);
        cbxDataset.DataSource = m_datasets;
      }
      else
      {
        m_datasets = new() { new OnlineDataSet() };
        cbxDataset.DataSource = m_datasets;
      }
    }

    private void cbxDataset_SelectedIndexChanged(object sender, EventArgs e)
    {
      var data = cbxDataset.SelectedItem as OnlineDataSet;
      if (data != null)
      {
        txtBaseDate.Text = data.BaseDate.ToString(m_dateFormat);
        // MinValue and MaxValue mark an unset limit and are shown as blank.
        txtStartDate.Text = data.TimeBegin == DateTime.MinValue ? "" : data.TimeBegin.ToString(m_dateFormat);
        txtEndDate.Text = data.TimeEnd == DateTime.MaxValue ? "" : data.TimeEnd.ToString(m_dateFormat);
        // Shown in hours; for example, TimeScale 1 and Interval 3600 display "1".
        txtInterval.Text = $"{data.TimeScale * data.Interval / 3600.0}";
      }
    }

    private void chkSeparated_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void btnGetTime_Click(object sender, EventArgs e)
    {
      var data = cbxDataset.SelectedItem as OnlineDataSet;
      // Times can only be fetched when the dataset names a time variable.
      if (data != null && !string.IsNullOrEmpty(data.Time.Name))
      {
        Cursor = Cursors.WaitCursor;

        lblStatus.Text = "Extracting times... Please wait!";
        data.GetTimes();
        if (data.Time.Data != null)
        {
          txtStartDate.Text = data.TimeBegin.ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
          txtEndDate.Text = data.TimeEnd.ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
          txtNT.Text = data.Time.Data.Length.ToString();
        }

        lblStatus.Text = "Finish getting times.";
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Clears the previous results first, so a failed or skipped download leaves OK disabled.
    /// </summary>
    private void btnGetData_Click(object sender, EventArgs e)
    {
      m_results = null;
      m_times = null;
      m_ready = false;

      m_grp = cbxBoundary.SelectedItem as EFDC.BoundaryConditions.OpenBcGroup;
      var dat = cbxDataset.SelectedItem as OnlineDataSet;
      // Returns without a status message when no model, group, dataset or field is available.
      if (m_model == null || m_grp == null || dat == null || dat.Fields == null || dat.Fields.Count == 0)
      { return; }

      Cursor = Cursors.WaitCursor;
      lblStatus.Text = "Downloading data... Please wait!";
      btnOK.Enabled = false;
      DateTime begin, end;
      string error = "";
      // An unparsable time zone gives 0, and an unparsable begin or end gives DateTime.MinValue.
      float.TryParse(txtTimeZone.Text, out m_TimeZone);
      DateTime.TryParseExact(txtBegin.Text, Common.SystemHelpers.StringConstants.FormatDateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out begin);
      DateTime.TryParseExact(txtEnd.Text, Common.SystemHelpers.StringConstants.FormatDateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out end);
      // For example, zone 7 and begin 10:00 request data from 03:00.
      begin = begin.AddHours(-m_TimeZone);
      end = end.AddHours(-m_TimeZone);

      int cnt = m_grp.Cells.Count;
      var projection = m_model.GetProjection();
      double lon = 0, lat = 0;
      float[] lons = new float[cnt];
      float[] lats = new float[cnt];
      // Column i of the results belongs to cell i, so lons/lats must stay in the same order as
      // m_grp.Cells.
      for (int i = 0; i < cnt; i++)
      {
        var bn = m_grp.Cells[i];
        var c = m_model.Grid.Cell(bn.Options.column_idx, bn.Options.row_idx);

        EVRALIX.Common.Mapping.Projection.ToGeo(projection, c.Xc, c.Yc, out lon, out lat);
        lons[i] = (float)lon;
        lats[i] = (float)lat;
      }

      // Only the dataset's first field is requested; on failure the message shown comes from
      // dat.ErrMsg.
      bool b = dat.DownloadData(dat.Fields[0], lons, lats, begin, end, ref m_times, ref m_results, null, error);
      // Each time must have a matching result row, or the data is not offered for OK.
      m_ready = m_times != null && m_results != null && m_times.Length > 0 && m_times.Length == m_results.Length;
      btnOK.Enabled = m_ready;
      if (m_ready)
      {
        lblStatus.Text = "Download data is ready. Click OK button to apply.";
      }
      else
      {
        lblStatus.Text = "Error in downloading data.";
        if (!b && !string.IsNullOrEmpty(dat.ErrMsg))
        { lblStatus.Text = dat.ErrMsg; }
      }

      Cursor = Cursors.Default;
    }

    /// <summary>
    /// Writes downloaded levels into PSER. In separated mode each cell gets its own series and
    /// group. Otherwise the group shares one series that holds the cell-averaged values.
    /// </summary>
    private void CreateLevelSeries()
    {
      int n = m_times!.Length;

      var timing = m_model.JsonInputData.RunControl.Timing;
      if (chkSeparated.Checked)
      {
        // The original group is removed and replaced by one single-cell group per cell, each
        // copying the old group's options and series indices.
        m_model.BoundaryConditionRepository.BcGroupLevel.Remove(m_grp!);
        // New series are numbered from PSER.Count + 1; with 4 existing series and 3 cells they
        // become 5, 6 and 7.
        int idx = m_model.PSER.Count;
        int cnt = 0;
        foreach (var bn in m_grp!.Cells)
        {
          var ser = new EFDC.BoundaryConditions.WSELDataSeries(idx + 1);
          // Named from the cell indices, zero-padded; column 12 and row 7 give "P_012_007".
          ser.Name = string.Format("P_{0:D3}_{1:D3}", bn.Options.column_idx, bn.Options.row_idx);
          ser.RowCnt = n;
          m_model.PSER.Add(ser);

          var grp = new EFDC.BoundaryConditions.OpenBcGroup(m_model, idx + 1, bn.Group.Options);
          grp.Options.Name = ser.Name;
          grp.Type = bn.Type;
          grp.Cells.Add(bn);
          // Points the cell at its own new series, 1-based.
          bn.Options.PrimaryId = idx + 1;
          var keys = grp.Options.SeriesIndices.Keys.ToList();
          foreach (var key in keys)
          {
            grp.Options.SeriesIndices[key] = bn.Group.Options.SeriesIndices[key];
          }
          m_model.BoundaryConditionRepository.BcGroupLevel.Add(grp);

          for (int i = 0; i < n; i++)
          {
            // Times are stored as fractional days since the model base date; 36 hours after it
            // gives 1.5.
            ser.Times[i] = m_times![i].Subtract(timing.BaseDate).TotalDays;
            // Separated values are copied per cell without averaging, so a NaN is kept as it is.
            ser.Values[i, 0] = m_results![i][cnt];
          }

          cnt++;
          idx++;
        }
      }
      else
      {
        var dates = new Dictionary<double, float>();
        EFDC.BoundaryConditions.WSELDataSeries? ser = null;
        // PrimaryId is 1-based; an id outside 1..PSER.Count means the group has no series yet, so
        // one is appended and every cell is pointed at it.
        int idx = m_grp!.PrimaryId;
        if (idx > 0 && idx <= m_model.PSER.Count)
        {
          ser = m_model.PSER[idx - 1];
          // Merge seeds the table with the existing rows, which must have distinct times because
          // Add rejects duplicates; in replace mode the table starts empty.
          if (rdbMerge.Checked)
          {
            for (int i = 0; i < ser.RowCnt; i++)
            {
              dates.Add(ser.Times[i], ser.Values[i, 0]);
            }
          }
        }
        else
        {
          idx = m_model.PSER.Count;
          ser = new EFDC.BoundaryConditions.WSELDataSeries(idx + 1);
          ser.Name = m_grp!.Name;
          m_model.PSER.Add(ser);

          foreach (var bn in m_grp.Cells)
          {
            bn.Options.PrimaryId = idx + 1;
          }
        }

        for (int i = 0; i < n; i++)
        {
          double d1 = m_times![i].Subtract(timing.BaseDate).TotalDays;
          float v = 0.0f;
          float cnt = 0;
          for (int j = 0; j < m_results![i].Length; j++)
          {
            if (!float.IsNaN(m_results[i][j]))
            {
              v += m_results[i][j];
              cnt++;
            }
          }
          // Mean of the non-NaN cells; for example, [1.0, NaN, 2.0] gives 1.5. A time where every
          // cell is NaN gives NaN and is skipped.
          v = cnt > 0 ? v / cnt : float.NaN;

          if (!float.IsNaN(v))
          {
            // A downloaded value overwrites an existing row at exactly the same time.
            if (!dates.ContainsKey(d1))
            { dates.Add(d1, v); }
            else
            { dates[d1] = v; }
          }
        }

        var keys = dates.Keys.OrderBy(t => t).ToList();
        // Rows are written in time order, and only when there are at least two; otherwise the
        // series keeps its previous rows.
        if (keys.Count > 1)
        {
          ser!.RowCnt = keys.Count;
          for (int i = 0; i < keys.Count; i++)
          {
            ser.Times[i] = keys[i];
            ser.Values[i, 0] = dates[keys[i]];
          }
        }
      }

      // Keeps the series count in the input data equal to the PSER list.
      m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = m_model.PSER.Count;
    }

    /// <summary>
    /// Same scheme as CreateLevelSeries for a transport series list. The series index is kept per
    /// constituent in SeriesIndices[ctype], and one value is repeated over all kc layers.
    /// </summary>
    private void CreateTransportSeries(List<EFDC.BoundaryConditions.TransportDataSeries> data, SeriesKey ctype, DataSeriesType type)
    {
      int n = m_times!.Length;

      var timing = m_model.JsonInputData.RunControl.Timing;
      int kc = m_model.Grid.KC;
      if (chkSeparated.Checked)
      {
        m_model.BoundaryConditionRepository.BcGroupLevel.Remove(m_grp!);
        int idx = data.Count;
        int cnt = 0;
        foreach (var bn in m_grp!.Cells)
        {
          var ser = new EFDC.BoundaryConditions.TransportDataSeries(type, kc, idx + 1);
          ser.Name = string.Format("P_{0:D3}_{1:D3}", bn.Options.column_idx, bn.Options.row_idx);
          ser.RowCnt = n;
          data.Add(ser);

          var grp = new EFDC.BoundaryConditions.OpenBcGroup(m_model, idx + 1, bn.Group.Options);
          grp.Options.Name = ser.Name;
          grp.Type = m_grp.Type;
          // The cell keeps the old group's level series; only the ctype index changes.
          bn.Options.PrimaryId = m_grp.PrimaryId;
          // Set on the source options before the copy loop below, so that the new group picks up
          // the new index.
          bn.Group.Options.SeriesIndices[ctype] = idx + 1;
          var keys = grp.Options.SeriesIndices.Keys.ToList();
          foreach (var key in keys)
          {
            grp.Options.SeriesIndices[key] = bn.Group.Options.SeriesIndices[key];
          }
          grp.Cells.Add(bn);
          m_model.BoundaryConditionRepository.BcGroupLevel.Add(grp);

          for (int i = 0; i < n; i++)
          {
            ser.Times[i] = m_times![i].Subtract(timing.BaseDate).TotalDays;
            for (int k = 0; k < kc; k++)
            {
              ser.Values[i, k] = m_results![i][cnt];
            }
          }

          cnt++;
          idx++;
        }
      }
      else
      {
        var dates = new Dictionary<double, float[]>();
        EFDC.BoundaryConditions.TransportDataSeries? ser = null;
        // A 1-based index outside 1..data.Count makes a new series, which is appended and recorded
        // on the group and on every cell's group.
        int idx = m_grp!.Options.SeriesIndices[ctype];
        if (idx > 0 && idx <= data.Count)
        {
          ser = data[idx - 1];
          if (rdbMerge.Checked)
          {
            for (int i = 0; i < ser.RowCnt; i++)
            {
              float[] vals = new float[kc];
              for (int k = 0; k < kc; k++)
              {
                vals[k] = ser.Values[i, k];
              }
              dates.Add(ser.Times[i], vals);
            }
          }
        }
        else
        {
          idx = data.Count;
          ser = new EFDC.BoundaryConditions.TransportDataSeries(type, kc, idx + 1);
          ser.Name = m_grp!.Name;
          data.Add(ser);

          m_grp.Options.SeriesIndices[ctype] = idx + 1;
          foreach (var bn in m_grp.Cells)
          {
            bn.Group.Options.SeriesIndices[ctype] = idx + 1;
          }
        }

        for (int i = 0; i < n; i++)
        {
          double d1 = m_times![i].Subtract(timing.BaseDate).TotalDays;
          float v = 0.0f;
          float cnt = 0;
          for (int j = 0; j < m_results![i].Length; j++)
          {
            if (!float.IsNaN(m_results[i][j]))
            {
              v += m_results[i][j];
              cnt++;
            }
          }
          v = cnt > 0 ? v / cnt : float.NaN;
          // The same averaged value goes into every layer; with kc = 3 and v = 20, each row
          // becomes [20, 20, 20].
          float[] vs = new float[kc];
          for (int k = 0; k < kc; k++)
          {
            vs[k] = v;
          }

          if (!float.IsNaN(v))
          {
            if (!dates.ContainsKey(d1))
            { dates.Add(d1, vs); }
            else
            { dates[d1] = vs; }
          }
        }

        var keys = dates.Keys.OrderBy(t => t).ToList();
        if (keys.Count > 1)
        {
          ser!.RowCnt = keys.Count;
          for (int i = 0; i < keys.Count; i++)
          {
            ser.Times[i] = keys[i];
            var vs = dates[keys[i]];
            for (int k = 0; k < kc; k++)
            {
              ser.Values[i, k] = vs[k];
            }
          }
        }
      }

      // Stores the new series count in the module that matches ctype; cohesive sediment also
      // copies it into SedZlj.
      switch (ctype)
      {
        case SeriesKey.Salinity:
          m_model.SaltModule.ControlData.NumberOfTimeSeries = data.Count;
          break;
        case SeriesKey.Temperature:
          m_model.TempModule.ControlData.NumberOfTimeSeries = data.Count;
          break;
        case SeriesKey.Tracer:
          m_model.TracerModule.ControlData.NumberOfTimeSeries = data.Count;
          break;
        case SeriesKey.Shellfish:
          m_model.SFLModule.ControlData.NumberOfTimeSeries = data.Count;
          break;
        case SeriesKey.Toxic:
          m_model.ChemFate.ControlData.NumberOfTimeSeries = data.Count;
          break;
        case SeriesKey.Cohesive:
          m_model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries = data.Count;
          m_model.SedimentModule.ControlData.SedZlj.NumberOfTimeSeries = m_model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries;
          break;
        case SeriesKey.NonCohesive:
          m_model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = data.Count;
          break;
        case SeriesKey.Eutrophication:
          m_model.WQModule.ControlData.NumberOfTimeSeries = data.Count;
          break;
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // The button's DialogResult closes a modal dialog after this handler, with or without any
      // series being written.
      if (m_ready)
      {
        switch (cbxType.SelectedIndex)
        {
          case 0:
            CreateLevelSeries();
            break;
          case 1:
            CreateTransportSeries(m_model.SSER, SeriesKey.Salinity, DataSeriesType.Salinity);
            break;
          case 2:
            CreateTransportSeries(m_model.TSER, SeriesKey.Temperature, DataSeriesType.Temperature);
            break;
        }
      }
    }

    private void rdbMerge_CheckedChanged(object sender, EventArgs e)
    {
      // Shared by both radio buttons. Separate per-cell series are only offered with Replace;
      // choosing Merge unchecks the box, since merging works on one shared series.
      chkSeparated.Enabled = rdbReplace.Checked;

      if (rdbMerge.Checked)
        chkSeparated.Checked = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The cbxType item order fixes the indices used by
    /// cbxType_SelectedIndexChanged and btnOK_Click.
    /// </summary>
    private void InitializeComponent()
    {
      label1 = new Label();
      cbxType = new ComboBox();
      panel2 = new Panel();
      btnSave = new Button();
      cbxBoundary = new ComboBox();
      label4 = new Label();
      btnLoad = new Button();
      btnSettings = new Button();
      label2 = new Label();
      cbxDataset = new ComboBox();
      panel3 = new Panel();
      lblStatus = new Label();
      btnCancel = new Button();
      btnOK = new Button();
      btnGetData = new Button();
      txtTimeZone = new TextBox();
      label5 = new Label();
      panel1 = new Panel();
      groupBox1 = new GroupBox();
      lstPoints = new ListBox();
      panel4 = new Panel();
      groupBox2 = new GroupBox();
      nudPortions = new NumericUpDown();
      rdbReplace = new RadioButton();
      rdbMerge = new RadioButton();
      chkSeparated = new CheckBox();
      label3 = new Label();
      label9 = new Label();
      txtEnd = new TextBox();
      txtBegin = new TextBox();
      label6 = new Label();
      groupBox4 = new GroupBox();
      txtInterval = new TextBox();
      btnGetTime = new Button();
      label13 = new Label();
      label14 = new Label();
      txtStartDate = new TextBox();
      label11 = new Label();
      txtEndDate = new TextBox();
      txtBaseDate = new TextBox();
      txtNT = new TextBox();
      label19 = new Label();
      label12 = new Label();
      panel2.SuspendLayout();
      panel3.SuspendLayout();
      panel1.SuspendLayout();
      groupBox1.SuspendLayout();
      panel4.SuspendLayout();
      groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)nudPortions).BeginInit();
      groupBox4.SuspendLayout();
      SuspendLayout();
      // 
      // label1
      // 
      label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      label1.Location = new Point(12, 34);
      label1.Margin = new Padding(2, 0, 2, 0);
      label1.Name = "label1";
      label1.Size = new Size(134, 21);
      label1.TabIndex = 3;
      label1.Text = "Data Type:";
      label1.TextAlign = ContentAlignment.MiddleRight;
      // 
      // cbxType
      // 
      cbxType.FormattingEnabled = true;
      cbxType.Items.AddRange(new object[] { "Water Surface Elevation", "Water Salinity", "Water Temperature" });
      cbxType.Location = new Point(149, 34);
      cbxType.Margin = new Padding(2);
      cbxType.Name = "cbxType";
      cbxType.Size = new Size(246, 21);
      cbxType.TabIndex = 4;
      cbxType.SelectedIndexChanged += cbxType_SelectedIndexChanged;
      // 
      // panel2
      // 
      panel2.Controls.Add(btnSave);
      panel2.Controls.Add(cbxBoundary);
      panel2.Controls.Add(label4);
      panel2.Controls.Add(cbxType);
      panel2.Controls.Add(label1);
      panel2.Controls.Add(btnLoad);
      panel2.Controls.Add(btnSettings);
      panel2.Controls.Add(label2);
      panel2.Controls.Add(cbxDataset);
      panel2.Dock = DockStyle.Top;
      panel2.Location = new Point(0, 0);
      panel2.Name = "panel2";
      panel2.Size = new Size(625, 89);
      panel2.TabIndex = 3;
      // 
      // btnSave
      // 
      btnSave.Location = new Point(542, 57);
      btnSave.Name = "btnSave";
      btnSave.Size = new Size(68, 23);
      btnSave.TabIndex = 9;
      btnSave.Text = "Save";
      btnSave.UseVisualStyleBackColor = true;
      btnSave.Visible = false;
      // 
      // cbxBoundary
      // 
      cbxBoundary.FormattingEnabled = true;
      cbxBoundary.Items.AddRange(new object[] { "Water Surface Elevation", "Water Salinity", "Water Temperature" });
      cbxBoundary.Location = new Point(149, 10);
      cbxBoundary.Margin = new Padding(2);
      cbxBoundary.Name = "cbxBoundary";
      cbxBoundary.Size = new Size(246, 21);
      cbxBoundary.TabIndex = 2;
      cbxBoundary.SelectedIndexChanged += cbxBoundary_SelectedIndexChanged;
      // 
      // label4
      // 
      label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      label4.Location = new Point(3, 10);
      label4.Margin = new Padding(2, 0, 2, 0);
      label4.Name = "label4";
      label4.Size = new Size(143, 21);
      label4.TabIndex = 1;
      label4.Text = "Boundary:";
      label4.TextAlign = ContentAlignment.MiddleRight;
      // 
      // btnLoad
      // 
      btnLoad.Location = new Point(472, 57);
      btnLoad.Name = "btnLoad";
      btnLoad.Size = new Size(68, 23);
      btnLoad.TabIndex = 8;
      btnLoad.Text = "Load";
      btnLoad.UseVisualStyleBackColor = true;
      btnLoad.Visible = false;
      // 
      // btnSettings
      // 
      btnSettings.Enabled = false;
      btnSettings.Location = new Point(401, 57);
      btnSettings.Name = "btnSettings";
      btnSettings.Size = new Size(68, 23);
      btnSettings.TabIndex = 7;
      btnSettings.Text = "Settings";
      btnSettings.UseVisualStyleBackColor = true;
      // 
      // label2
      // 
      label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      label2.Location = new Point(6, 58);
      label2.Name = "label2";
      label2.Size = new Size(140, 21);
      label2.TabIndex = 5;
      label2.Text = "Data Set:";
      label2.TextAlign = ContentAlignment.MiddleRight;
      // 
      // cbxDataset
      // 
      cbxDataset.FormattingEnabled = true;
      cbxDataset.Location = new Point(149, 58);
      cbxDataset.Name = "cbxDataset";
      cbxDataset.Size = new Size(246, 21);
      cbxDataset.TabIndex = 6;
      cbxDataset.SelectedIndexChanged += cbxDataset_SelectedIndexChanged;
      // 
      // panel3
      // 
      panel3.Controls.Add(lblStatus);
      panel3.Controls.Add(btnCancel);
      panel3.Controls.Add(btnOK);
      panel3.Dock = DockStyle.Bottom;
      panel3.Location = new Point(0, 356);
      panel3.Name = "panel3";
      panel3.Size = new Size(625, 40);
      panel3.TabIndex = 5;
      // 
      // lblStatus
      // 
      lblStatus.AutoSize = true;
      lblStatus.Location = new Point(9, 11);
      lblStatus.Margin = new Padding(2, 0, 2, 0);
      lblStatus.Name = "lblStatus";
      lblStatus.Size = new Size(0, 13);
      lblStatus.TabIndex = 99;
      // 
      // btnCancel
      // 
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Location = new Point(542, 8);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new Size(68, 23);
      btnCancel.TabIndex = 24;
      btnCancel.Text = "Cancel";
      btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      btnOK.DialogResult = DialogResult.OK;
      btnOK.Enabled = false;
      btnOK.Location = new Point(463, 8);
      btnOK.Name = "btnOK";
      btnOK.Size = new Size(68, 23);
      btnOK.TabIndex = 23;
      btnOK.Text = "OK";
      btnOK.UseVisualStyleBackColor = true;
      btnOK.Click += btnOK_Click;
      // 
      // btnGetData
      // 
      btnGetData.Location = new Point(189, 104);
      btnGetData.Name = "btnGetData";
      btnGetData.Size = new Size(68, 23);
      btnGetData.TabIndex = 22;
      btnGetData.Text = "Get Data";
      btnGetData.UseVisualStyleBackColor = true;
      btnGetData.Click += btnGetData_Click;
      // 
      // txtTimeZone
      // 
      txtTimeZone.Location = new Point(74, 89);
      txtTimeZone.Name = "txtTimeZone";
      txtTimeZone.Size = new Size(50, 20);
      txtTimeZone.TabIndex = 19;
      txtTimeZone.Text = "0";
      // 
      // label5
      // 
      label5.Location = new Point(1, 89);
      label5.Name = "label5";
      label5.Size = new Size(67, 20);
      label5.TabIndex = 18;
      label5.Text = "Time Zone:";
      label5.TextAlign = ContentAlignment.MiddleRight;
      // 
      // panel1
      // 
      panel1.Controls.Add(groupBox1);
      panel1.Controls.Add(panel4);
      panel1.Dock = DockStyle.Fill;
      panel1.Location = new Point(0, 89);
      panel1.Margin = new Padding(2);
      panel1.Name = "panel1";
      panel1.Size = new Size(625, 267);
      panel1.TabIndex = 4;
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(lstPoints);
      groupBox1.Dock = DockStyle.Fill;
      groupBox1.Location = new Point(0, 0);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new Size(247, 267);
      groupBox1.TabIndex = 1;
      groupBox1.TabStop = false;
      groupBox1.Text = "List of Boundary Grid Cells";
      // 
      // lstPoints
      // 
      lstPoints.Dock = DockStyle.Fill;
      lstPoints.FormattingEnabled = true;
      lstPoints.Location = new Point(3, 16);
      lstPoints.Name = "lstPoints";
      lstPoints.Size = new Size(241, 248);
      lstPoints.TabIndex = 2;
      // 
      // panel4
      // 
      panel4.Controls.Add(groupBox2);
      panel4.Controls.Add(groupBox4);
      panel4.Dock = DockStyle.Right;
      panel4.Location = new Point(247, 0);
      panel4.Margin = new Padding(2);
      panel4.Name = "panel4";
      panel4.Size = new Size(378, 267);
      panel4.TabIndex = 3;
      // 
      // groupBox2
      // 
      groupBox2.Controls.Add(nudPortions);
      groupBox2.Controls.Add(rdbReplace);
      groupBox2.Controls.Add(rdbMerge);
      groupBox2.Controls.Add(btnGetData);
      groupBox2.Controls.Add(chkSeparated);
      groupBox2.Controls.Add(label3);
      groupBox2.Controls.Add(label9);
      groupBox2.Controls.Add(txtEnd);
      groupBox2.Controls.Add(txtBegin);
      groupBox2.Controls.Add(txtTimeZone);
      groupBox2.Controls.Add(label6);
      groupBox2.Controls.Add(label5);
      groupBox2.Location = new Point(5, 113);
      groupBox2.Margin = new Padding(2);
      groupBox2.Name = "groupBox2";
      groupBox2.Padding = new Padding(2);
      groupBox2.Size = new Size(371, 142);
      groupBox2.TabIndex = 3;
      groupBox2.TabStop = false;
      groupBox2.Text = "Download Options";
      // 
      // nudPortions
      // 
      nudPortions.Enabled = false;
      nudPortions.Location = new Point(74, 66);
      nudPortions.Margin = new Padding(2);
      nudPortions.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      nudPortions.Name = "nudPortions";
      nudPortions.Size = new Size(49, 20);
      nudPortions.TabIndex = 23;
      nudPortions.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // rdbReplace
      // 
      rdbReplace.AutoSize = true;
      rdbReplace.Location = new Point(189, 41);
      rdbReplace.Margin = new Padding(2);
      rdbReplace.Name = "rdbReplace";
      rdbReplace.Size = new Size(136, 17);
      rdbReplace.TabIndex = 0;
      rdbReplace.Text = "Replace Existing Series";
      rdbReplace.UseVisualStyleBackColor = true;
      rdbReplace.CheckedChanged += rdbMerge_CheckedChanged;
      // 
      // rdbMerge
      // 
      rdbMerge.AutoSize = true;
      rdbMerge.Checked = true;
      rdbMerge.Location = new Point(189, 18);
      rdbMerge.Margin = new Padding(2);
      rdbMerge.Name = "rdbMerge";
      rdbMerge.Size = new Size(148, 17);
      rdbMerge.TabIndex = 0;
      rdbMerge.TabStop = true;
      rdbMerge.Text = "Merge with Existing Series";
      rdbMerge.UseVisualStyleBackColor = true;
      rdbMerge.CheckedChanged += rdbMerge_CheckedChanged;
      // 
      // chkSeparated
      // 
      chkSeparated.Enabled = false;
      chkSeparated.Location = new Point(189, 66);
      chkSeparated.Margin = new Padding(2);
      chkSeparated.Name = "chkSeparated";
      chkSeparated.RightToLeft = RightToLeft.No;
      chkSeparated.Size = new Size(181, 19);
      chkSeparated.TabIndex = 20;
      chkSeparated.Text = "Separated Series for Each Cell";
      chkSeparated.UseVisualStyleBackColor = true;
      chkSeparated.CheckedChanged += chkSeparated_CheckedChanged;
      // 
      // label3
      // 
      label3.Location = new Point(10, 42);
      label3.Name = "label3";
      label3.Size = new Size(58, 20);
      label3.TabIndex = 16;
      label3.Text = "Time End:";
      label3.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label9
      // 
      label9.Location = new Point(5, 18);
      label9.Name = "label9";
      label9.Size = new Size(63, 20);
      label9.TabIndex = 14;
      label9.Text = "Time Begin:";
      label9.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtEnd
      // 
      txtEnd.Location = new Point(74, 42);
      txtEnd.Name = "txtEnd";
      txtEnd.Size = new Size(106, 20);
      txtEnd.TabIndex = 17;
      // 
      // txtBegin
      // 
      txtBegin.Location = new Point(74, 18);
      txtBegin.Name = "txtBegin";
      txtBegin.Size = new Size(106, 20);
      txtBegin.TabIndex = 15;
      // 
      // label6
      // 
      label6.Location = new Point(8, 66);
      label6.Name = "label6";
      label6.Size = new Size(60, 20);
      label6.TabIndex = 18;
      label6.Text = "# Portions:";
      label6.TextAlign = ContentAlignment.MiddleRight;
      // 
      // groupBox4
      // 
      groupBox4.Controls.Add(txtInterval);
      groupBox4.Controls.Add(btnGetTime);
      groupBox4.Controls.Add(label13);
      groupBox4.Controls.Add(label14);
      groupBox4.Controls.Add(txtStartDate);
      groupBox4.Controls.Add(label11);
      groupBox4.Controls.Add(txtEndDate);
      groupBox4.Controls.Add(txtBaseDate);
      groupBox4.Controls.Add(txtNT);
      groupBox4.Controls.Add(label19);
      groupBox4.Controls.Add(label12);
      groupBox4.Location = new Point(5, 6);
      groupBox4.Margin = new Padding(2);
      groupBox4.Name = "groupBox4";
      groupBox4.Padding = new Padding(2);
      groupBox4.Size = new Size(371, 102);
      groupBox4.TabIndex = 1;
      groupBox4.TabStop = false;
      groupBox4.Text = "Dataset Infomation";
      // 
      // txtInterval
      // 
      txtInterval.Location = new Point(282, 45);
      txtInterval.Name = "txtInterval";
      txtInterval.ReadOnly = true;
      txtInterval.Size = new Size(76, 20);
      txtInterval.TabIndex = 9;
      // 
      // btnGetTime
      // 
      btnGetTime.Location = new Point(74, 68);
      btnGetTime.Margin = new Padding(2);
      btnGetTime.Name = "btnGetTime";
      btnGetTime.Size = new Size(68, 23);
      btnGetTime.TabIndex = 10;
      btnGetTime.Text = "Get Times";
      btnGetTime.UseVisualStyleBackColor = true;
      btnGetTime.Click += btnGetTime_Click;
      // 
      // label13
      // 
      label13.Location = new Point(5, 45);
      label13.Name = "label13";
      label13.Size = new Size(62, 20);
      label13.TabIndex = 6;
      label13.Text = "End:";
      label13.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label14
      // 
      label14.Location = new Point(261, 73);
      label14.Name = "label14";
      label14.Size = new Size(17, 20);
      label14.TabIndex = 11;
      label14.Text = "#:";
      // 
      // txtStartDate
      // 
      txtStartDate.Location = new Point(74, 18);
      txtStartDate.Name = "txtStartDate";
      txtStartDate.ReadOnly = true;
      txtStartDate.Size = new Size(106, 20);
      txtStartDate.TabIndex = 3;
      // 
      // label11
      // 
      label11.Location = new Point(8, 18);
      label11.Name = "label11";
      label11.Size = new Size(59, 20);
      label11.TabIndex = 2;
      label11.Text = "Begin:";
      label11.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtEndDate
      // 
      txtEndDate.Location = new Point(74, 45);
      txtEndDate.Name = "txtEndDate";
      txtEndDate.ReadOnly = true;
      txtEndDate.Size = new Size(106, 20);
      txtEndDate.TabIndex = 7;
      // 
      // txtBaseDate
      // 
      txtBaseDate.Location = new Point(282, 18);
      txtBaseDate.Name = "txtBaseDate";
      txtBaseDate.ReadOnly = true;
      txtBaseDate.Size = new Size(76, 20);
      txtBaseDate.TabIndex = 5;
      // 
      // txtNT
      // 
      txtNT.Location = new Point(282, 71);
      txtNT.Name = "txtNT";
      txtNT.ReadOnly = true;
      txtNT.Size = new Size(76, 20);
      txtNT.TabIndex = 12;
      // 
      // label19
      // 
      label19.Location = new Point(218, 21);
      label19.Name = "label19";
      label19.Size = new Size(60, 20);
      label19.TabIndex = 4;
      label19.Text = "Base Date:";
      // 
      // label12
      // 
      label12.Location = new Point(198, 48);
      label12.Name = "label12";
      label12.Size = new Size(80, 20);
      label12.TabIndex = 8;
      label12.Text = "Interval (hours):";
      // 
      // frmDownloadData
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(625, 396);
      Controls.Add(panel1);
      Controls.Add(panel3);
      Controls.Add(panel2);
      Margin = new Padding(2);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "frmDownloadData";
      StartPosition = FormStartPosition.CenterScreen;
      Text = "Download Online Data for Open Boundaries";
      panel2.ResumeLayout(false);
      panel3.ResumeLayout(false);
      panel3.PerformLayout();
      panel1.ResumeLayout(false);
      groupBox1.ResumeLayout(false);
      panel4.ResumeLayout(false);
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)nudPortions).EndInit();
      groupBox4.ResumeLayout(false);
      groupBox4.PerformLayout();
      ResumeLayout(false);
    }
  }
}
