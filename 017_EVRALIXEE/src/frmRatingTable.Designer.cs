using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;
using Sentry;

namespace EVRALIX.EE
{
    public class frmRatingTable : frmBase
	{
    public int itable => ((ListControl) cbxDataSeries).SelectedIndex;

    public LookupTableDataSeries Series
    {
      get => m_series;
      set => m_series = value;
    }

    public List<LookupTableDataSeries> Data => m_data;

    public bool SeriesTotalOrNameChanged => isSerialTotalOrNameChanged;

    public void BindToDataSeriesComboBox<T>(
      List<T> DataSeriesTemp,
      T selectedDataSeries)
      where T : LookupTableDataSeries
    {
      cbxDataSeries.Items.Clear();
      m_data.Clear();
      foreach (T dataSeries in DataSeriesTemp)
      {
        LookupTableDataSeries item1 = (LookupTableDataSeries) dataSeries;
        ComboboxItem comboboxItem1 = new ComboboxItem();
        comboboxItem1.Text = ((DataSeries) item1).Name;
        comboboxItem1.Value = (object) ((DataSeries) item1).Name;
        ComboboxItem comboboxItem2 = comboboxItem1;
        cbxDataSeries.Items.Add((object) comboboxItem2);
        m_data.Add(item1);
      }
      if ((object) selectedDataSeries == null)
        return;
      ((Control) cbxDataSeries).Text = ((DataSeries) selectedDataSeries).Name;
      m_series = (LookupTableDataSeries) selectedDataSeries;
    }

    private List<LookupTableDataSeries> tempFlowTable;

    private void BackUpData()
    {
      JsonSerializerSettings settings = new JsonSerializerSettings()
      {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
      };
      this.tempFlowTable = JsonConvert.DeserializeObject<List<LookupTableDataSeries>>(JsonConvert.SerializeObject((object) this.m_model.FLOWTABLE, settings), settings);
    }

    private void RestoreData()
    {
      this.m_model.FLOWTABLE = this.tempFlowTable;
      this.m_model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables = this.m_model.FLOWTABLE?.Count ?? 0;
    }
    #region Class members and constructor

    protected EVRALIX.Common.Enums.DataSeriesType m_type = EVRALIX.Common.Enums.DataSeriesType.RatingCurveData;
		public string YTitle = "Water Level";
		public string XTitle = "Flow";
    protected Form m_parent;
    protected EVRALIX.EFDC.Model m_model;
    private EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries m_series;
    private List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries> m_data;
    protected int m_index;
    protected bool m_ready;
    public bool isLevel = false;
    private bool isSerialTotalOrNameChanged;
    protected bool changeformat;

    public frmRatingTable(Form parent, EVRALIX.EFDC.Model model, int idx = 0)
    {
      InitializeComponent();

      Icons.Bind(this, 
        (btnCopy, "copy"),
        (btnPaste, "paste"),
        (btnMult, "operator-multiply"),
        (btnSubtract, "subtract"),
        (btnDiv, "operator-divide"),
        (btnAssign, "operator-equals"),
        (btnPlot, "plot"),
        (btnImport, "import"),
        (btnExport, "export"),
        (btnAdd, "add")
      );

      Icons.Bind(this, 
        (btnInsert, "add-row", IconPalette.Positive),
        (btnDelete, "delete", IconPalette.Destructive)
      );

      Icons.ApplyDialogIcon(this);

      this.m_parent = parent;
      this.m_model = model;
      this.m_index = idx;
      this.m_data = new List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>();
      BackUpData();
      Load += new EventHandler(this.frm_Load);
    }

    public void AddControls()
    {
      try
      {
        CreateGraphics();
        int num = (int) ((double) FontHeight * 1.5) - toolStrip1.Margin.Vertical;
        toolStrip1.ImageScalingSize = new Size(num, num);
        Icons.Refresh(this);
        toolStrip1.Height = num + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
        toolStrip1.AutoSize = true;
      }
      catch (Exception ex)
      {
        SentrySdk.CaptureException(ex);
      }
    }
    #endregion

    #region Display methods

    public string Header
    {
      get => this.tbxHeader.Text;
      set => this.tbxHeader.Text = value;
    }

    public List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries> LstDataSeries
    {
      get => this.m_data;
      set => this.m_data = value;
    }

    public void ShowValues(
      EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries series)
    {
      this.nudSeriesIndex.Minimum = new Decimal(0);
      this.nudSeriesIndex.Maximum = (Decimal) this.m_data.Count;
      if (series == null)
        return;
      Cursor.Current = Cursors.WaitCursor;
      this.m_series = series;
      this.cbxDataSeries.SelectedValue = (object) this.m_series.Name;
      this.txtSeriesName.Text = this.m_series.Name;
      this.txtSeriesCount.Text = this.m_data.Count.ToString();
      if (this.m_index != -1)
        this.nudSeriesIndex.Value = (Decimal) (this.m_data.FindIndex((Predicate<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>) (item => item.Name == series.Name)) + 1);
      else if (this.m_data.Count >= 1)
        this.nudSeriesIndex.Value = new Decimal(1);
      else
        this.nudSeriesIndex.Value = new Decimal(0);
      if (this.m_series.LyrCnt > 0)
      {
        this.spnLayers.Maximum = (Decimal) this.m_series.LyrCnt;
        this.spnLayers.Minimum = new Decimal(1);
        if (this.spnLayers.Value < new Decimal(1))
          this.spnLayers.Value = new Decimal(1);
        else if (this.spnLayers.Value > (Decimal) this.m_series.LyrCnt)
          this.spnLayers.Value = (Decimal) this.m_series.LyrCnt;
      }
      else
      {
        this.spnLayers.Minimum = new Decimal(0);
        this.spnLayers.Maximum = new Decimal(0);
        this.spnLayers.Value = new Decimal(0);
      }
      this.spnLayers.Increment = new Decimal(1);
      this.ShowFormats(this.m_series);
      this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
      this.ShowValueParam(this.m_series);
      this.SetActiveControls();
    }

    private void BindGrid(bool bAllLayer, int iLayer)
    {
      this.dgvData.DataSource = (object) null;
      if (this.m_series == null)
        return;
      this.InitializeGridStyles();
      if (this.m_series.InType < 2)
        this.SetupGridForUpstreamOnly(bAllLayer, iLayer);
      else
        SetupGridForUpstreamDownstream(iLayer);
      this.tbxHeader.Text = EVRALIX.EFDC.BoundaryConditions.EFDC_Data.HeaderText(this.m_model, this.m_series.Type, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
      Cursor.Current = Cursors.Default;
      this.dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
      this.dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    }

    private void InitializeGridStyles()
    {
      this.dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
      this.dgvData.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
      this.dgvData.RowHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
      this.dgvData.EnableHeadersVisualStyles = false;
    }

    private void SetupGridForUpstreamOnly(bool bAllLayer, int iLayer)
    {
      this.rdUSOnly.Checked = true;
      this.dgvData.ColumnCount = bAllLayer ? this.m_series.LyrCnt + 1 : 2;
      this.dgvData.Columns[0].HeaderText = "Head";
      SetColumnStyle(this.dgvData.Columns[0], getFormat(0));
      if (bAllLayer)
      {
        for (int index = 0; index < this.m_series.LyrCnt; ++index)
        {
          this.dgvData.Columns[index + 1].HeaderText = $"Layer {index + 1}";
          SetColumnStyle(this.dgvData.Columns[index + 1], getFormat(index + 1));
        }
      }
      else
      {
        this.dgvData.Columns[1].HeaderText = $"Layer {iLayer}";
        SetColumnStyle(this.dgvData.Columns[1], getFormat(1));
      }
      ApplyGridColumnStyles();
      FillGridDataUpstreamOnly(bAllLayer, iLayer);
    }

    private void SetupGridForUpstreamDownstream(int iLayer)
    {
      this.rdUSDS.Checked = true;
      if (this.m_series.HD == null && this.m_series.RowCnt != 0)
        this.InitializeSeriesData();
      this.dgvData.ColumnCount = this.m_series.HD.Length;
      for (int index = 0; index < this.m_series.HD.Length; ++index)
      {
        this.dgvData.Columns[index].HeaderText = $"{this.m_series.HD[index]:F3}";
        SetColumnStyle(this.dgvData.Columns[index]); // No format needed
      }
      this.dgvData.RowHeadersWidth = this.dgvData.Columns[0].Width;
      ApplyGridColumnStyles();
      FillGridDataUpstreamDownstream(iLayer);
    }

    private void InitializeSeriesData()
    {
      this.m_series.ColCnt = this.m_series.RowCnt;
      this.m_series.HD = new float[this.m_series.RowCnt];
      Array.Copy(this.m_series.HU, this.m_series.HD, Math.Min(this.m_series.HU.Length, this.m_series.RowCnt));
      EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref this.m_series.QCTL, this.m_series.LyrCnt, this.m_series.RowCnt, this.m_series.ColCnt);
    }

    private void ApplyGridColumnStyles()
    {
      foreach (DataGridViewColumn column in (BaseCollection) this.dgvData.Columns)
      {
        column.SortMode = DataGridViewColumnSortMode.NotSortable;
        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        column.MinimumWidth = 100;
      }
    }

    private void FillGridDataUpstreamOnly(bool bAllLayer, int iLayer)
    {
      // RowCount counts the grid's new row too, so one more than the table's rows.
      if (this.m_series.RowCnt > 0)
        this.dgvData.RowCount = this.m_series.RowCnt + 1;
      for (int index1 = 0; index1 < this.m_series.RowCnt; ++index1)
      {
        this.dgvData.Rows[index1].HeaderCell.Value = (object) "";
        this.dgvData.Rows[index1].Cells[0].Value = (object) this.m_series.HU[index1];
        if (bAllLayer)
        {
          for (int index2 = 0; index2 < this.m_series.LyrCnt; ++index2)
            this.dgvData.Rows[index1].Cells[index2 + 1].Value = (object) this.m_series.QCTL[index2, index1, 0];
        }
        else
        {
          int num = Math.Max(0, Math.Min(iLayer - 1, this.m_series.LyrCnt - 1));
          this.dgvData.Rows[index1].Cells[1].Value = (object) this.m_series.QCTL[num, index1, 0];
        }
      }
    }

    public string getFormat(int columnIndex)
    {
      string headerText = this.dgvData.Columns[columnIndex].HeaderText;
      foreach (DataGridViewRow row in (IEnumerable) this.dgvColumns.Rows)
      {
        if (row.Cells[0].Value != null && row.Cells[0].Value.ToString() == headerText)
          return row.Cells[2].Value.ToString();
      }
      return "F4";
    }

    private void FillGridDataUpstreamDownstream(int iLayer)
    {
      if (this.m_series.HU == null)
        return;
      if (this.m_series.RowCnt < 1 || this.m_series.RowCnt != this.m_series.HU.GetLength(0))
      {
        this.m_series.RowCnt = this.m_series.HU.GetLength(0);
        EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref this.m_series.QCTL, this.m_series.LyrCnt, this.m_series.RowCnt, this.m_series.ColCnt);
      }
      this.dgvData.RowCount = this.m_series.RowCnt + 1;
      for (int index1 = 0; index1 < this.m_series.RowCnt; ++index1)
      {
        this.dgvData.Rows[index1].HeaderCell.Value = (object) $"{this.m_series.HU[index1]:F3}";
        this.dgvData.Rows[index1].HeaderCell.Style.BackColor = System.Drawing.SystemColors.Control;
        for (int index2 = 0; index2 < this.m_series.ColCnt; ++index2)
        {
          double num = 0.0;
          for (int index3 = 0; index3 < this.m_series.LyrCnt; ++index3)
            if (this.chkAllLayer.Checked || index3 == iLayer - 1)
              num += (double) this.m_series.QCTL[index3, index1, index2];
          this.dgvData.Rows[index1].Cells[index2].Value = (object) num;
        }
      }
    }

    private void SetColumnStyle(DataGridViewColumn column, string format = null)
    {
      column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
      column.Width = Math.Max(100, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth(column.HeaderText, this.dgvData.ColumnHeadersDefaultCellStyle));
      if (format != null)
        column.DefaultCellStyle.Format = format;
    }

    public void ShowFormats(EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries series)
    {
      if (series == null)
        return;
      int num = 100;
      DataGridViewCellStyle columnHeadersDefaultCellStyle = this.dgvColumns.ColumnHeadersDefaultCellStyle;
      this.dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
      if (series.InType < 2)
      {
        this.dgvColumns.RowCount = this.chkAllLayer.Checked ? series.LyrCnt + 1 : series.ColCnt + 1;
        this.dgvColumns.ColumnCount = 3;
        ConfigureColumn(this.dgvColumns.Columns[0], "Title", num, columnHeadersDefaultCellStyle);
        ConfigureColumn(this.dgvColumns.Columns[1], "Units", num, columnHeadersDefaultCellStyle);
        ConfigureColumn(this.dgvColumns.Columns[2], "Format", num, columnHeadersDefaultCellStyle);
        this.dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        for (int index = 0; index < series.Columns?.Length && index < this.dgvColumns.RowCount; ++index)
        {
          this.dgvColumns.Rows[index].Cells[0].Value = (object) series.Columns?[index];
          this.dgvColumns.Rows[index].Cells[1].Value = (object) series.Units?[index];
          this.dgvColumns.Rows[index].Cells[2].Value = (object) series.Formats?[index];
        }
      }
      else
      {
        this.dgvColumns.RowCount = Math.Max(series.RowCnt, 0);
        this.dgvColumns.ColumnCount = 2;
        ConfigureColumn(this.dgvColumns.Columns[0], "US Head", num, columnHeadersDefaultCellStyle);
        ConfigureColumn(this.dgvColumns.Columns[1], "DS Head", num, columnHeadersDefaultCellStyle);
        for (int index = 0; index < series.RowCnt; ++index)
        {
          this.dgvColumns.Rows[index].Cells[0].Value = (object) series.HU?[index];
          this.dgvColumns.Rows[index].Cells[1].Value = (object) series.HD?[index];
        }
      }
      ApplyGridColumnStyles();
      this.dgvColumns.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
      this.dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    }

    private void ConfigureColumn(DataGridViewColumn column, string headerText, int defaultWidth, DataGridViewCellStyle style)
    {
      column.HeaderText = headerText;
      column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
      column.Width = Math.Max(defaultWidth, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth(headerText, style));
      column.SortMode = DataGridViewColumnSortMode.NotSortable;
    }

    public void GetFormats(EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries series)
    {
      if (series.InType < 2)
      {
        if (series == null)
          return;
        for (int index = 0; index < this.dgvColumns.RowCount; ++index)
        {
          int? nullable1;
          if (series == null)
          {
            nullable1 = new int?();
          }
          else
          {
            int? length = series.Formats?.Length;
            nullable1 = length.HasValue ? new int?(length.GetValueOrDefault()) : new int?();
          }
          int? nullable2 = nullable1;
          int num = index;
          if (num < nullable2.GetValueOrDefault() & nullable2.HasValue)
            series.Formats[index] = (string) this.dgvColumns.Rows[index].Cells[2].Value;
        }
      }
    }

    public void ShowValueParam(EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries series)
    {
      if (series == null)
        return;

      dgvParam.RowCount = 11;

      var parameterMap = new[] {
        ("Longitude (deg.)", (object)EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatGeographic(series.Station.Longitude), "Longitude of the location in decimal degrees"),
        ("Latitude (deg.)", (object)EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatGeographic(series.Station.Latitude), "Latitude of the location in decimal degrees"),
        ("X (m)", (object)series.Station.X.GetValueOrDefault().ToString(EVRALIX.EFDC.Settings.LengthFormat), "UTM X coordinate in meters"),
        ("Y (m)", (object)series.Station.Y.GetValueOrDefault().ToString(EVRALIX.EFDC.Settings.LengthFormat), "UTM Y coordinate in meters"),
        ("Upstream Head Offset", (object)series.HCTLUA, "Upstream Head Adjustment"),
        ("Upstream Head Multiplier", (object)series.HCTLUM, "Upstream Head Multiplier"),
        ("Downstream Head Offset", (object)series.HCTLDA, "Downstream Head Adjustment"),
        ("Downstream Head Multiplier", (object)series.HCTLDM, "Downstream Head Multiplier"),
        ("Discharge Adjustment", (object)series.ADDADJ, "Additive Adjustment Factor for Discharge"),
        ("Discharge Multiplier", (object)series.RMULADJ, "Multiplicative Adjustment Factor for Discharge"),
        ("Acceleration Parameter", (object)series.AQCTL, "Acceleration Factor")
      };

      for (int i = 0; i < parameterMap.Length; ++i)
      {
        SetParamsColumnStyle(dgvParam.Columns[0], parameterMap[i].Item1, dgvParam.ColumnHeadersDefaultCellStyle);
        SetCellValue(dgvParam.Rows[i], parameterMap[i].Item1, parameterMap[i].Item2, parameterMap[i].Item3);
      }

      int rowHeaderWidth = dgvParam.RowHeadersWidth;
      for (int index3 = 0; index3 < this.dgvParam.RowCount; ++index3)
      {
        this.dgvParam.Rows[index3].HeaderCell.Value = (object) (index3 + 1).ToString();
        System.Windows.Forms.DataGridViewRowHeaderCell headerCell = this.dgvParam.Rows[index3].HeaderCell;
        if (headerCell != null)
          rowHeaderWidth = Math.Max(rowHeaderWidth, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth(headerCell.Value.ToString(), this.dgvParam.RowHeadersDefaultCellStyle) + 40);
      }
      this.dgvParam.RowHeadersWidth = rowHeaderWidth;
      this.dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    }

    private void SetCellValue(DataGridViewRow row, string name, object value, string tooltip)
    {
      row.Cells[0].Value = name;
      row.Cells[1].Value = value;
      row.Cells[1].ToolTipText = tooltip;
    }

    private void SetParamsColumnStyle(DataGridViewColumn column, string name, DataGridViewCellStyle style)
    {
      column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
      column.Width = Math.Max(100, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth(name, style) + 20);
    }

    private void GetParameters(EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries series)
    {
			series.Station = EVRALIX.Common.Mapping.GeoreferencedCoordinateText.ApplyEdits(series.Station, 
				    dgvParam.Rows[0].Cells[1].Value?.ToString(), 
				    dgvParam.Rows[1].Cells[1].Value?.ToString(), 
				    dgvParam.Rows[2].Cells[1].Value?.ToString(), 
				    dgvParam.Rows[3].Cells[1].Value?.ToString(),
				    EVRALIX.EFDC.Settings.LengthFormat,
				    m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
			series.HCTLUA = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.HCTLUA, "");
			series.HCTLUM = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.HCTLUM, "");
			series.HCTLDA = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", series.HCTLDA, "");
			series.HCTLDM = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0", series.HCTLDM, "");
			series.ADDADJ = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0", series.ADDADJ, "");
			series.RMULADJ = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0", series.RMULADJ, "");
			series.AQCTL = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[10].Cells[1].Value?.ToString() ?? "0", series.AQCTL, "");
		}

    private void getData(
      EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries series)
    {
      if (series == null || this.dgvData.RowCount < 2)
        return;
      Cursor.Current = Cursors.WaitCursor;
      GetParameters(series);
      series.Name = this.txtSeriesName.Text;
      series.RowCnt = this.dgvData.RowCount;
      if (this.dgvData.Rows[this.dgvData.RowCount - 1].Cells[0].Value == null)
        --series.RowCnt;
      if (series.InType < 2)
      {
        bool allLayerChecked = this.chkAllLayer.Checked;
        int layerIndex = (int) this.spnLayers.Value - 1;
        for (int row = 0; row < this.dgvData.RowCount; ++row)
        {
          object cellValue = this.dgvData.Rows[row].Cells[0].Value;
          if (cellValue != null)
          {
            series.HU[row] = EVRALIX.Common.Parse.ParseFltSafe(cellValue.ToString() ?? "0", series.HU[row], "");
            if (allLayerChecked)
            {
              for (int layer = 0; layer < series.LyrCnt; ++layer)
              {
                object qValue = this.dgvData.Rows[row].Cells[layer + 1].Value;
                series.QCTL[layer, row, 0] = qValue != null ? EVRALIX.Common.Parse.ParseFltSafe(qValue.ToString() ?? "0", series.QCTL[layer, row, 0], "") : 0f;
              }
            }
            else if (layerIndex >= 0 && layerIndex < series.LyrCnt && this.dgvData.ColumnCount > 1)
            {
              object qValue = this.dgvData.Rows[row].Cells[1].Value;
              if (qValue != null)
                series.QCTL[layerIndex, row, 0] = EVRALIX.Common.Parse.ParseFltSafe(qValue.ToString() ?? "0", series.QCTL[layerIndex, row, 0], "");
            }
          }
        }
      }
      else
      {
        int layerIndex = (int) this.spnLayers.Value - 1;
        bool isValidLayer = layerIndex >= 0 && layerIndex < series.LyrCnt;
        for (int row = 0; row < series.RowCnt; ++row)
        {
          for (int column = 0; column < Math.Min(this.dgvData.ColumnCount, series.ColCnt); ++column)
          {
            object cellValue = this.dgvData.Rows[row].Cells[column].Value;
            if (cellValue != null && isValidLayer && column < series.ColCnt && this.spnLayers.Value > (Decimal) 0)
            {
              // In all-layer mode the cell shows the sum over the layers: the other layers keep
              // their flows and the selected layer takes the rest.
              double others = 0.0;
              for (int layer = 0; this.chkAllLayer.Checked && layer < series.LyrCnt; ++layer)
                others += layer == layerIndex ? 0.0 : (double) series.QCTL[layer, row, column];
              series.QCTL[layerIndex, row, column] = (float) (EVRALIX.Common.Parse.ParseDblSafe(cellValue.ToString(), series.QCTL[layerIndex, row, column] + others, "") - others);
            }
          }
        }
      }
      this.GetFormats(series);
			m_model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables = m_model.FLOWTABLE.Count;
			Cursor.Current = Cursors.Default;
    }

    #endregion

    #region Event handlers

    private void btnOK_Click(object sender, EventArgs e) => this.getData(this.m_series);

    private void tabControl1_SelectedIndexChanged(
      object sender,
      EventArgs e)
    {
      this.toolStrip1.Enabled = this.tabControlRatingTable.SelectedIndex == 0;
      if (this.tabControlRatingTable.SelectedIndex != 0)
        return;
      this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
    }

    private void btnParam_Click(object sender, EventArgs e)
    {
      if (this.m_series == null)
        return;
      frmDataParam frmDataParam = new frmDataParam();
      frmDataParam.ShowValues(this.m_series);
      EVRALIX.Common.Utilities.SetControlCenter((Control) this.m_parent, (Form) frmDataParam);
      int num = (int) frmDataParam.ShowDialog((IWin32Window) this.m_parent);
      this.cbxDataSeries.SelectedValue = (object) this.m_series.Name;
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
      if (this.tabControlRatingTable.SelectedIndex != 0)
        return;
      EVRALIX.Common.SystemHelpers.DataGrid.CopyToClipboard(this.dgvData);
    }

    private void btnPaste_Click(object sender, EventArgs e)
    {
      int num = this.tabControlRatingTable.SelectedIndex == 0 ? 1 : 0;
    }

    private void btnInsert_Click(object sender, EventArgs e)
    {
      if (this.tabControlRatingTable.SelectedIndex != 0)
        return;
      EVRALIX.Common.SystemHelpers.DataGrid.InsertEntireRows(this.dgvData);
    }

    private void btnDelete_Click(object sender, EventArgs e)
    {
      if (this.tabControlRatingTable.SelectedIndex != 0)
        return;
      EVRALIX.Common.SystemHelpers.DataGrid.DeleteEntireRows(this.dgvData);
    }

    private void btnAssign_Click(object sender, EventArgs e)
    {
      EVRALIX.Common.SystemHelpers.DataGrid.MathOperator mathOperator = (EVRALIX.Common.SystemHelpers.DataGrid.MathOperator) Convert.ToInt32(((ToolStripItem) (sender as ToolStripButton)).Tag);
      if (this.tabControlRatingTable.SelectedIndex != 0)
        return;
      try
      {
        double val = EVRALIX.Common.Parse.ParseDblSafe(((ToolStripItem) this.txbValue).Text, 0.0, "");
        EVRALIX.Common.SystemHelpers.DataGrid.MathManipulation(this.dgvData, mathOperator, val, this.m_series.Formats);
      }
      catch (Exception ex)
      {
        SentrySdk.CaptureException(ex);
      }
    }

    private void btnImport_Click(object sender, EventArgs e)
    {
      switch (this.tabControlRatingTable.SelectedIndex)
      {
      }
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
      switch (this.tabControlRatingTable.SelectedIndex)
      {
      }
    }

    private void chkAllLayer_CheckedChanged(object sender, EventArgs e)
    {
      this.spnLayers.Enabled = !this.chkAllLayer.Checked;
      this.ShowFormats(this.m_series);
      this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
    }

    private void spnLayers_ValueChanged(object sender, EventArgs e)
    {
      if (this.m_series == null || this.m_series.LyrCnt == 0)
        return;
      this.ShowFormats(this.m_series);
      this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
    }

    private void cbxDataSeries_SelectedIndexChanged(
      object sender,
      EventArgs e)
    {
      if (!this.cbxDataSeries.Focused)
        return;
      this.getData(this.m_series);
      if (this.m_series != null)
        this.GetFormats(this.m_series);
      this.ShowValues(this.m_data[this.cbxDataSeries.SelectedIndex]);
    }

    private void frm_Load(object sender, EventArgs e)
    {
      this.AddControls();
      this.SetActiveControls();
    }

    /// <summary>
    /// Sets the enabled state of controls based on whether any series exist.
    /// </summary>
    private void SetActiveControls()
    {
      bool isAnySeriesExist = this.m_data?.Count > 0;

      this.cbxDataSeries.Enabled = isAnySeriesExist;
      this.nudSeriesIndex.Enabled = isAnySeriesExist;
      this.txtSeriesName.Enabled = isAnySeriesExist;
      this.btnRemoveSeries.Enabled = isAnySeriesExist;
      this.btnPlot.Enabled = isAnySeriesExist;
      this.toolStrip1.Enabled = isAnySeriesExist;
      this.rdUSOnly.Enabled = isAnySeriesExist;
      this.rdUSDS.Enabled = isAnySeriesExist;
      this.spnLayers.Enabled = isAnySeriesExist && !this.chkAllLayer.Checked;
      this.chkAllLayer.Enabled = isAnySeriesExist;
    }

    private void AddNewSeries()
    {
      this.m_index = this.m_data.Count;
      this.m_series = new EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries(this.m_model.Grid.KC, this.m_index + 1);
      this.m_series.RowCnt = 0;
      this.m_series.InType = 1;
      this.m_model.FLOWTABLE.Add(this.m_series);
      for (int index1 = 0; index1 < this.dgvColumns.RowCount; ++index1)
      {
        this.dgvColumns.Rows[index1].HeaderCell.Value = (object) "";
        for (int index2 = 0; index2 < this.dgvColumns.ColumnCount; ++index2)
          this.dgvColumns.Rows[index1].Cells[index2].Value = (object) "";
      }
    }

    private void btnAddSeries_Click(object sender, EventArgs e)
    {
      this.getData(this.m_series);
      this.AddNewSeries();
      this.dgvData.Rows.Clear();
      if (this.m_index < this.m_model.FLOWTABLE.Count)
      {
        this.BindToDataSeriesComboBox<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(this.m_model.FLOWTABLE, this.m_model.FLOWTABLE[this.m_index]);
        this.ShowValues(this.m_model.FLOWTABLE[this.m_index]);
        this.dgvData.RowCount = 1;
      }
      this.nudSeriesIndex.Maximum = (Decimal) this.m_data.Count;
      if (this.m_data.Count > 0)
        this.nudSeriesIndex.Value = (Decimal) (this.m_index + 1);
      this.txtSeriesCount.Text = this.m_data.Count.ToString();
      this.isSerialTotalOrNameChanged = true;
    }

    private void btnRemoveSeries_Click(object sender, EventArgs e)
    {
      if (DialogService.Show(EVRALIX.EFDC.Constants.SeriesDeleteConfirmation, EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
        return;
      this.m_index = this.cbxDataSeries.SelectedIndex;
      if (this.m_index >= 0 && this.m_index < this.m_model.FLOWTABLE.Count)
      {
        this.m_ready = false;
        this.cbxDataSeries.DataSource = (object) null;
        this.m_data.RemoveAt(this.m_index);
        this.isSerialTotalOrNameChanged = true;
        this.nudSeriesIndex.Value = (Decimal) (this.m_data.Count != 0 ? this.m_index + 1 : 0);
        this.nudSeriesIndex.Maximum = (Decimal) this.m_data.Count;
        this.txtSeriesCount.Text = this.m_data.Count.ToString();
        this.m_model.FLOWTABLE = this.m_data.DeepClone<List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>>();
        List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries> LookupTableDataSeriesTemp = this.m_model.FLOWTABLE.DeepClone<List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>>();
        if (this.m_model.FLOWTABLE != null)
        {
          if (this.m_index >= 1)
            this.BindToDataSeriesComboBox<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(LookupTableDataSeriesTemp, LookupTableDataSeriesTemp[this.m_index - 1]);
          else
            this.BindToDataSeriesComboBox<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(LookupTableDataSeriesTemp, (EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries) null);
        }
        if (this.m_index > 0)
          this.ShowValues(LookupTableDataSeriesTemp[this.m_index - 1]);
        this.m_ready = true;
      }
      this.SetActiveControls();
    }

    public void PlotTS(Form parent)
    {
      EVRALIX.frmPlotTS frmPlotTs = new EVRALIX.frmPlotTS(parent, this.m_model);
      if (this.m_parent is frmMain)
        (this.m_parent as frmMain).SetEventPlotEEChart((EVRALIX.frmPlotEEChart) frmPlotTs);
      EFDCChart efdcChart = frmPlotTs.EFDC_Chart;
      this.getData(this.m_series);
      frmPlotTs.LyrOpt = this.chkAllLayer.Checked ? -1 : (int) this.spnLayers.Value;
      frmPlotTs.TSPlotType = EVRALIX.EFDC.BoundaryConditions.TimeSeriesPlotType.BCTimeseriesData;
      frmPlotTs.idxBC = this.m_index;
      frmPlotTs.bcSeriesGrpType = this.m_type;
      this.PlotSeries(efdcChart);
      foreach (EFDCSeries series in efdcChart.Series)
        series.isBcTSData = true;
      if (parent == null)
      {
        frmPlotTs.ShowDialog();
      }
      else
      {
        frmPlotTs.Show();
      }
    }

    public void PlotSeries(EFDCChart chart1)
    {
      double num1 = 0.0;
      EFDCSeries series = new EFDCSeries(chart1);
      EVRALIX.EFDC.Parameter.Parameter parameter = this.m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Flow);
      EVRALIX.Common.UnitConversion.Units[] Units = parameter != null ? parameter.Units : new Units[2]
      {
        (Units) new EVRALIX.Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
        (Units) new EVRALIX.Common.UnitConversion.UnitFlowCubicFootPerSecond()
      };
      series.XAxis = new EVRALIX.ChartAxis((EVRALIX.EVRALIXChart) chart1, DockStyle.Bottom, true, EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(EVRALIX.Common.Enums.Parameters.Flow), Units);
      chart1.BottomAxis = new EVRALIX.ChartAxis((EVRALIX.EVRALIXChart) chart1, DockStyle.Bottom, true, EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(EVRALIX.Common.Enums.Parameters.Flow), Units);
      series.XQuantity = parameter;
      series.XAxis.Title.Text = this.XTitle;
      parameter = this.m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterElevation);
      Units = parameter != null ? parameter.Units : new Units[2]
      {
        (Units) new EVRALIX.Common.UnitConversion.UnitLengthMeter(),
        (Units) new EVRALIX.Common.UnitConversion.UnitLengthFoot()
      };
      series.YAxis = new EVRALIX.ChartAxis((EVRALIX.EVRALIXChart) chart1, DockStyle.Left, true, parameter?.Name ?? EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(EVRALIX.Common.Enums.Parameters.WaterElevation), Units);
      chart1.LeftAxis = new EVRALIX.ChartAxis((EVRALIX.EVRALIXChart) chart1, DockStyle.Left, true, parameter?.Name ?? EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(EVRALIX.Common.Enums.Parameters.WaterElevation), Units);
      series.YQuantity = parameter;
      series.YAxis.Title.Text = this.YTitle;
      if (this.m_series == null)
        return;
      series.Title = this.m_series.Name;
      if (this.m_series.InType > 1)
      {
        for (int index = 0; index < this.m_series.ColCnt; ++index)
        {
          if (this.m_series.InType > 1)
          {
            series = new EFDCSeries(chart1);
            parameter = this.m_model.GetParameter(EVRALIX.Common.Enums.Parameters.Flow);
            Units = parameter != null ? parameter.Units : new Units[2]
            {
              (Units) new EVRALIX.Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
              (Units) new EVRALIX.Common.UnitConversion.UnitFlowCubicFootPerSecond()
            };
            series.XAxis = new EVRALIX.ChartAxis((EVRALIX.EVRALIXChart) chart1, DockStyle.Bottom, true, EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(EVRALIX.Common.Enums.Parameters.Flow), Units);
            series.XQuantity = parameter;
            series.XAxis.Title.Text = this.XTitle;
            parameter = this.m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterElevation);
            Units = parameter != null ? parameter.Units : new Units[2]
            {
              (Units) new EVRALIX.Common.UnitConversion.UnitLengthMeter(),
              (Units) new EVRALIX.Common.UnitConversion.UnitLengthFoot()
            };
            series.YAxis = new EVRALIX.ChartAxis((EVRALIX.EVRALIXChart) chart1, DockStyle.Left, true, parameter?.Name ?? EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(EVRALIX.Common.Enums.Parameters.WaterElevation), Units);
            series.YQuantity = parameter;
            series.YAxis.Title.Text = this.YTitle;
            series.Title = $"{this.m_series.Name}, DN: {(object) this.m_series.HD[index]}";
          }
          for (int row = 0; row < this.m_series.RowCnt; ++row)
          {
            num1 = 0.0;
            if (this.chkAllLayer.Checked)
            {
              for (int layer = 0; layer < this.m_series.LyrCnt; ++layer)
                num1 += (double) this.m_series.QCTL[layer, row, index];
            }
            else
              num1 = (double) this.m_series.QCTL[(int) this.spnLayers.Value - 1, row, index];
            series.Add((double) Convert.ToSingle(num1), (double) Convert.ToSingle(this.m_series.HU[row]));
          }
          chart1.Add(series);
        }
      }
      else
      {
        for (int row = 0; row < this.m_series.RowCnt; ++row)
        {
          for (int column = 0; column < this.m_series.ColCnt; ++column)
          {
            num1 = 0.0;
            if (this.chkAllLayer.Checked)
            {
              for (int layer = 0; layer < this.m_series.LyrCnt; ++layer)
                num1 += (double) this.m_series.QCTL[layer, row, column];
            }
            else
              num1 = (double) this.m_series.QCTL[(int) this.spnLayers.Value - 1, row, column];
            series.Add((double) Convert.ToSingle(num1), (double) Convert.ToSingle(this.m_series.HU[row]));
          }
        }
				chart1.Add(series);
			}
      chart1.MainTitle.Text = this.m_model.Title;
      chart1.SubTitle.Text = string.Format("Head Control Structure, Depth Integrated, {0}", (object) series.Title);
    }

    public void ExportGraphic(string filename, Size size)
    {
      EVRALIX.frmPlotTS frmPlotTs = new EVRALIX.frmPlotTS((Form) this, this.m_model);
      if (this.m_parent is frmMain)
        (this.m_parent as frmMain).SetEventPlotEEChart((EVRALIX.frmPlotEEChart) frmPlotTs);
      EFDCChart efdcChart = frmPlotTs.EFDC_Chart;
      frmPlotTs.Size = size;
      this.PlotSeries(efdcChart);
      frmPlotTs.EFDC_Chart.MainTitle.Visible = false;
      frmPlotTs.EFDC_Chart.Legend.Visible = false;
      frmPlotTs.ExportImage(filename, false, false);
    }

    private void btnPlot_ButtonClick(object sender, EventArgs e) => this.PlotTS((Form) null);

    private void dgvColumns_CellEndEdit(
      object sender,
      DataGridViewCellEventArgs e)
    {
      if (this.m_series.InType < 2)
        return;
      for (int index1 = 0; index1 < this.m_series.RowCnt; ++index1)
        this.dgvData.Rows[index1].HeaderCell.Value = (object) string.Format("{0:F3}", this.dgvColumns.Rows[index1].Cells[0].Value);
      for (int index2 = 0; index2 < this.m_series.ColCnt; ++index2)
        this.dgvData.Columns[index2].HeaderCell.Value = (object) string.Format("{0:F3}", this.dgvColumns.Rows[index2].Cells[1].Value);
    }

    private void rdUSOnly_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rdUSOnly.Focused || this.m_series == null)
        return;
      if (this.cbxDataSeries.SelectedIndex == -1)
        this.cbxDataSeries.SelectedIndex = 0;
      this.getData(this.m_series);
      this.m_series.InType = this.rdUSOnly.Checked ? 1 : this.m_series.InType;
      this.m_series.ResizeWCLayers(this.m_model.Grid.KC);
      this.ShowValues(this.m_data[this.cbxDataSeries.SelectedIndex]);
    }

    private void rdUSDS_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rdUSDS.Focused || this.m_series == null)
        return;
      if (this.cbxDataSeries.SelectedIndex == -1)
        this.cbxDataSeries.SelectedIndex = 0;
      this.getData(this.m_series);
      if (this.m_series.InType > 1 && this.m_series.HD == null)
      {
        DialogService.Show("Error loading series. Aborting", EVRALIX.EFDC.EE_Config.ApplicationName());
      }
      else
      {
        this.m_series.InType = this.rdUSDS.Checked ? 3 : this.m_series.InType;
        this.ShowValues(this.m_data[this.cbxDataSeries.SelectedIndex]);
      }
    }

    private void dgvData_SelectionChanged(object sender, EventArgs e)
    {
      if (this.dgvData.SelectedColumns.Count <= 0)
        return;
      foreach (DataGridViewCell cell in (BaseCollection) this.dgvData.Rows[this.dgvData.RowCount - 1].Cells)
        cell.Selected = false;
    }

    private void btnCancel_Click(object sender, EventArgs e) => this.RestoreData();

    private void dgvColumns_KeyDown(object sender, KeyEventArgs e) => EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvColumns, EVRALIX.Common.SystemHelpers.DataGrid.GetDataTableFromDGV(this.dgvColumns));

    private void dgvData_KeyDown(object sender, KeyEventArgs e) => EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvData);

    private void txtSeriesCount_KeyDown(object sender, KeyEventArgs e)
    {
      new EVRALIX.EFDC.BoundaryConditions.DataSeries(this.m_index + 1);
      if (e.KeyCode != Keys.Return)
        return;
      int num = Parse.ParseInt(this.txtSeriesCount.Text.ToString(), 0, "");
      if (num > this.m_data.Count)
      {
        int num1 = this.m_data.Count + 1;
        for (int index1 = this.m_data.Count; index1 < num; ++index1)
        {
          this.m_series = new EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries(this.m_model.Grid.KC, num1++);
          this.m_series.RowCnt = 1;
          this.m_series.InType = 1;
          this.m_data.Insert(this.m_data.Count, this.m_series);
        }
        this.nudSeriesIndex.Maximum = (Decimal) this.m_data.Count;
        List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries> LookupTableDataSeriesTemp = this.m_data.DeepClone<List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>>();
        this.BindToDataSeriesComboBox<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(LookupTableDataSeriesTemp, LookupTableDataSeriesTemp[LookupTableDataSeriesTemp.Count - 1]);
        this.ShowFormats(this.m_series);
        this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
        this.ShowValues(this.m_series);
        this.m_model.FLOWTABLE = new List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(this.m_data);
        this.isSerialTotalOrNameChanged = true;
      }
      else if (num < this.m_data.Count && DialogService.Show(string.Format(EVRALIX.EFDC.Constants.DoYouWantToDeleteAllSeries, (object) num), "EFDC+ Explorer " + this.m_model.ProjEEVer, MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals((object) DialogResult.OK))
            {
                int amount = this.m_data.Count - num;
                int selected = this.m_data.IndexOf(this.m_series);
                this.m_data.RemoveRange(num, amount);
                if (selected < 0 || selected >= num)
                {
                    selected = num - 1;
                    this.m_series = null;
                }
                List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries> LookupTableDataSeriesTemp = this.m_data.DeepClone<List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>>();
                this.BindToDataSeriesComboBox<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(LookupTableDataSeriesTemp, selected >= 0 ? LookupTableDataSeriesTemp[selected] : null);
                this.ShowFormats(this.m_series);
                this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
                this.ShowValues(this.m_series);
                this.nudSeriesIndex.Maximum = (Decimal) num;
                this.m_model.FLOWTABLE = new List<EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries>(this.m_data);
                this.isSerialTotalOrNameChanged = true;
            }
      e.SuppressKeyPress = true;
      this.SetActiveControls();
    }


    private void nudSeriesIndex_ValueChanged(object sender, EventArgs e)
    {
      if (this.m_data.Count == 0 || !this.nudSeriesIndex.Focused)
        return;
      if (this.nudSeriesIndex.Value == new Decimal(0))
        this.nudSeriesIndex.Value = new Decimal(1);
      this.getData(this.m_series);
      this.m_index = (int) this.nudSeriesIndex.Value - 1;
      this.m_series = this.m_data[this.m_index];
      this.cbxDataSeries.SelectedIndex = this.m_index;
      this.ShowFormats(this.m_series);
      this.BindGrid(this.chkAllLayer.Checked, (int) this.spnLayers.Value);
      this.ShowValues(this.m_series);
    }

    private void dgvData_CellEndEdit(
      object sender,
      DataGridViewCellEventArgs e)
    {
      this.getData(this.m_series);
    }

    private void txtSeriesName_TextChanged(object sender, EventArgs e)
    {
      if (!this.txtSeriesName.Focused)
        return;
      this.isSerialTotalOrNameChanged = true;
    }

    private void frmRatingTable_HelpButtonClicked(
      object sender,
      System.ComponentModel.CancelEventArgs e)
    {
      EVRALIX.Common.CommonLib.ShowHelp((Form) this);
    }

    private void frmRatingTable_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      EVRALIX.Common.CommonLib.ShowHelp((Form) this);
      hlpevent.Handled = true;
    }

    private void txtSeriesName_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Return)
        return;
      if (this.m_series == null)
      {
        this.btnAddSeries_Click(sender, (EventArgs) e);
      }
      this.m_series.Name = this.txtSeriesName.Text;
      e.SuppressKeyPress = true;
    }

    private void frmRatingTable_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.F2)
        return;
      EVRALIX.Controls.frmReport.ShowShortcutKeys((Form) this, "HelpTimeSeriesFormat.htm", "Help");
    }

    #endregion
    private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
			this.dgvColumns.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvColumns_CellValueChanged);
			try
			{
				this.changeformat = true;
				if (this.m_series.InType >= 2 && this.dgvColumns.Focused)
				{
					float num1;
					if (this.dgvColumns.Rows[this.dgvColumns.RowCount - 1].Cells[0].Value != null && float.TryParse(this.dgvColumns.Rows[this.dgvColumns.RowCount - 1].Cells[0].Value?.ToString() ?? "0", out num1))
					{
						EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref this.m_series.HU, this.dgvColumns.RowCount);
						EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref this.m_series.HD, this.dgvColumns.RowCount);
					}
					else
					{
						EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref this.m_series.HU, this.dgvColumns.RowCount - 1);
						EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref this.m_series.HD, this.dgvColumns.RowCount - 1);
					}
					for (int index = 0; index < this.dgvColumns.RowCount; ++index)
					{
						if (this.dgvColumns.Rows[index].Cells[0].Value != null && float.TryParse(this.dgvColumns.Rows[index].Cells[0].Value?.ToString() ?? "0", out num1))
							this.m_series.HU[index] = EVRALIX.Common.Parse.ParseFltSafe(this.dgvColumns.Rows[index].Cells[0].Value?.ToString() ?? "0", this.m_series.HU[index], "");
						if (this.dgvColumns.Rows[index].Cells[1].Value != null && float.TryParse(this.dgvColumns.Rows[index].Cells[1].Value?.ToString() ?? "0", out num1))
							this.m_series.HD[index] = EVRALIX.Common.Parse.ParseFltSafe(this.dgvColumns.Rows[index].Cells[1].Value?.ToString() ?? "0", this.m_series.HD[index], "");
					}
					this.BindGrid(this.chkAllLayer.Checked, (int)this.spnLayers.Value);
				}
			}

			finally
			{
				this.dgvColumns.CellValueChanged += new DataGridViewCellEventHandler(this.dgvColumns_CellValueChanged);
			}
		}

    private void nudSeriesIndex_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Return)
        return;
      e.SuppressKeyPress = true;
    }

    private void spnLayers_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Return)
        return;
      e.SuppressKeyPress = true;
    }

    private void txbValue_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Return)
        return;
      e.SuppressKeyPress = true;
    }

    private void dgvData_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
        return;
      ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
      contextMenuStrip.Items.Add((ToolStripItem) new ToolStripMenuItem("&Delete Selected Rows", (Image) null, new EventHandler(this.btnDelete_Click)));
      contextMenuStrip.Items.Add((ToolStripItem) new ToolStripMenuItem("&Insert Row", (Image) null, new EventHandler(this.btnInsert_Click)));
      contextMenuStrip.Show((Control) this.dgvData, new Point(e.X, e.Y));
    }

    private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
      if (this.m_series == null || this.m_series.InType >= 2)
        return;
      EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView) sender, e);
    }

    private void dgvColumns_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
      EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView) sender, e);
    }

    private void dgvParam_KeyDown(object sender, KeyEventArgs e)
    {
      EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvParam, EVRALIX.Common.SystemHelpers.DataGrid.GetDataTableFromDGV(this.dgvParam));
    }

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRatingTable));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSeriesCount = new System.Windows.Forms.TextBox();
            this.nudSeriesIndex = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdUSOnly = new System.Windows.Forms.RadioButton();
            this.rdUSDS = new System.Windows.Forms.RadioButton();
            this.txtSeriesName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnRemoveSeries = new System.Windows.Forms.Button();
            this.btnAddSeries = new System.Windows.Forms.Button();
            this.cbxDataSeries = new System.Windows.Forms.ComboBox();
            this.chkAllLayer = new System.Windows.Forms.CheckBox();
            this.spnLayers = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnMult = new System.Windows.Forms.ToolStripButton();
            this.btnSubtract = new System.Windows.Forms.ToolStripButton();
            this.btnDiv = new System.Windows.Forms.ToolStripButton();
            this.btnAssign = new System.Windows.Forms.ToolStripButton();
            this.txbValue = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPlot = new System.Windows.Forms.ToolStripButton();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tbxHeader = new System.Windows.Forms.TextBox();
            this.tabColumns = new System.Windows.Forms.TabPage();
            this.dgvColumns = new System.Windows.Forms.DataGridView();
            this.tabData = new System.Windows.Forms.TabPage();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.tabControlRatingTable = new System.Windows.Forms.TabControl();
            this.tabParameters = new System.Windows.Forms.TabPage();
            this.dgvParam = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeriesIndex)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLayers)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
            this.tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.tabControlRatingTable.SuspendLayout();
            this.tabParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.txtSeriesCount);
            this.panel1.Controls.Add(this.nudSeriesIndex);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.txtSeriesName);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.btnRemoveSeries);
            this.panel1.Controls.Add(this.btnAddSeries);
            this.panel1.Controls.Add(this.cbxDataSeries);
            this.panel1.Controls.Add(this.chkAllLayer);
            this.panel1.Controls.Add(this.spnLayers);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(824, 131);
            this.panel1.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(472, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 23);
            this.label4.TabIndex = 3;
            this.label4.Text = "/ #";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSeriesCount
            // 
            this.txtSeriesCount.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtSeriesCount.Location = new System.Drawing.Point(535, 11);
            this.txtSeriesCount.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSeriesCount.Name = "txtSeriesCount";
            this.txtSeriesCount.Size = new System.Drawing.Size(66, 20);
            this.txtSeriesCount.TabIndex = 3;
            this.txtSeriesCount.Text = "0";
            this.txtSeriesCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeriesCount_KeyDown);
            // 
            // nudSeriesIndex
            // 
            this.nudSeriesIndex.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.nudSeriesIndex.Location = new System.Drawing.Point(410, 11);
            this.nudSeriesIndex.Margin = new System.Windows.Forms.Padding(1);
            this.nudSeriesIndex.Name = "nudSeriesIndex";
            this.nudSeriesIndex.Size = new System.Drawing.Size(58, 20);
            this.nudSeriesIndex.TabIndex = 2;
            this.nudSeriesIndex.ValueChanged += new System.EventHandler(this.nudSeriesIndex_ValueChanged);
            this.nudSeriesIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudSeriesIndex_KeyDown);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdUSOnly);
            this.groupBox1.Controls.Add(this.rdUSDS);
            this.groupBox1.Location = new System.Drawing.Point(428, 34);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(198, 32);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // rdUSOnly
            // 
            this.rdUSOnly.AutoSize = true;
            this.rdUSOnly.Checked = true;
            this.rdUSOnly.Location = new System.Drawing.Point(7, 9);
            this.rdUSOnly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdUSOnly.Name = "rdUSOnly";
            this.rdUSOnly.Size = new System.Drawing.Size(67, 19);
            this.rdUSOnly.TabIndex = 5;
            this.rdUSOnly.TabStop = true;
            this.rdUSOnly.Text = "US Only";
            this.rdUSOnly.UseVisualStyleBackColor = true;
            this.rdUSOnly.CheckedChanged += new System.EventHandler(this.rdUSOnly_CheckedChanged);
            // 
            // rdUSDS
            // 
            this.rdUSDS.AutoSize = true;
            this.rdUSDS.Location = new System.Drawing.Point(100, 9);
            this.rdUSDS.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdUSDS.Name = "rdUSDS";
            this.rdUSDS.Size = new System.Drawing.Size(79, 19);
            this.rdUSDS.TabIndex = 6;
            this.rdUSDS.Text = "US and DS";
            this.rdUSDS.UseVisualStyleBackColor = true;
            this.rdUSDS.CheckedChanged += new System.EventHandler(this.rdUSDS_CheckedChanged);
            // 
            // txtSeriesName
            // 
            this.txtSeriesName.Location = new System.Drawing.Point(101, 42);
            this.txtSeriesName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSeriesName.Name = "txtSeriesName";
            this.txtSeriesName.Size = new System.Drawing.Size(305, 23);
            this.txtSeriesName.TabIndex = 4;
            this.txtSeriesName.TextChanged += new System.EventHandler(this.txtSeriesName_TextChanged);
            this.txtSeriesName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeriesName_KeyDown);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 23);
            this.label3.TabIndex = 7;
            this.label3.Text = "Series Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRemoveSeries
            // 
            this.btnRemoveSeries.Location = new System.Drawing.Point(428, 71);
            this.btnRemoveSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnRemoveSeries.Name = "btnRemoveSeries";
            this.btnRemoveSeries.Size = new System.Drawing.Size(87, 26);
            this.btnRemoveSeries.TabIndex = 10;
            this.btnRemoveSeries.Text = "Delete";
            this.btnRemoveSeries.UseVisualStyleBackColor = true;
            this.btnRemoveSeries.Click += new System.EventHandler(this.btnRemoveSeries_Click);
            // 
            // btnAddSeries
            // 
            this.btnAddSeries.Location = new System.Drawing.Point(319, 71);
            this.btnAddSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnAddSeries.Name = "btnAddSeries";
            this.btnAddSeries.Size = new System.Drawing.Size(87, 26);
            this.btnAddSeries.TabIndex = 9;
            this.btnAddSeries.Text = "Add New";
            this.btnAddSeries.UseVisualStyleBackColor = true;
            this.btnAddSeries.Click += new System.EventHandler(this.btnAddSeries_Click);
            // 
            // cbxDataSeries
            // 
            this.cbxDataSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataSeries.FormattingEnabled = true;
            this.cbxDataSeries.Location = new System.Drawing.Point(101, 10);
            this.cbxDataSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxDataSeries.Name = "cbxDataSeries";
            this.cbxDataSeries.Size = new System.Drawing.Size(305, 23);
            this.cbxDataSeries.TabIndex = 1;
            this.cbxDataSeries.SelectedIndexChanged += new System.EventHandler(this.cbxDataSeries_SelectedIndexChanged);
            // 
            // chkAllLayer
            // 
            this.chkAllLayer.AutoSize = true;
            this.chkAllLayer.Checked = true;
            this.chkAllLayer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllLayer.Location = new System.Drawing.Point(180, 76);
            this.chkAllLayer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkAllLayer.Name = "chkAllLayer";
            this.chkAllLayer.Size = new System.Drawing.Size(71, 19);
            this.chkAllLayer.TabIndex = 8;
            this.chkAllLayer.Text = "All Layer";
            this.chkAllLayer.UseVisualStyleBackColor = true;
            this.chkAllLayer.CheckedChanged += new System.EventHandler(this.chkAllLayer_CheckedChanged);
            // 
            // spnLayers
            // 
            this.spnLayers.Enabled = false;
            this.spnLayers.Location = new System.Drawing.Point(101, 74);
            this.spnLayers.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.spnLayers.Name = "spnLayers";
            this.spnLayers.Size = new System.Drawing.Size(58, 23);
            this.spnLayers.TabIndex = 7;
            this.spnLayers.ValueChanged += new System.EventHandler(this.spnLayers_ValueChanged);
            this.spnLayers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spnLayers_KeyDown);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(25, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 23);
            this.label2.TabIndex = 12;
            this.label2.Text = "Layer:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnAdd,
            this.btnMult,
            this.btnSubtract,
            this.btnDiv,
            this.btnAssign,
            this.txbValue,
            this.toolStripSeparator2,
            this.btnPlot,
            this.btnImport,
            this.btnExport});
            this.toolStrip1.Location = new System.Drawing.Point(0, 104);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(824, 27);
            this.toolStrip1.TabIndex = 17;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert new rows";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.Text = "Delete selected rows";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(24, 24);
            this.btnAdd.Tag = "2";
            this.btnAdd.Text = "Add selected column with a number";
            this.btnAdd.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnMult
            // 
            this.btnMult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMult.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMult.Name = "btnMult";
            this.btnMult.Size = new System.Drawing.Size(24, 24);
            this.btnMult.Tag = "4";
            this.btnMult.Text = "Multiply selected column with a number";
            this.btnMult.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSubtract.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(24, 24);
            this.btnSubtract.Tag = "3";
            this.btnSubtract.Text = "Subtract selected column with a number";
            this.btnSubtract.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnDiv
            // 
            this.btnDiv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDiv.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDiv.Name = "btnDiv";
            this.btnDiv.Size = new System.Drawing.Size(24, 24);
            this.btnDiv.Tag = "5";
            this.btnDiv.Text = "Divide selected column by a number";
            this.btnDiv.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnAssign
            // 
            this.btnAssign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAssign.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(24, 24);
            this.btnAssign.Tag = "1";
            this.btnAssign.Text = "Assign value to selected column";
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // txbValue
            // 
            this.txbValue.Name = "txbValue";
            this.txbValue.Size = new System.Drawing.Size(116, 27);
            this.txbValue.Text = "0.00";
            this.txbValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txbValue_KeyDown);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnPlot
            // 
            this.btnPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlot.Name = "btnPlot";
            this.btnPlot.Size = new System.Drawing.Size(24, 24);
            this.btnPlot.Text = "View time series plot";
            this.btnPlot.Click += new System.EventHandler(this.btnPlot_ButtonClick);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Visible = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(632, 7);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(726, 7);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Series:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.tbxHeader);
            this.tabGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabGeneral.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabGeneral.Size = new System.Drawing.Size(808, 470);
            this.tabGeneral.TabIndex = 2;
            this.tabGeneral.Text = "File Header";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // tbxHeader
            // 
            this.tbxHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxHeader.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.tbxHeader.Location = new System.Drawing.Point(3, 4);
            this.tbxHeader.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbxHeader.Multiline = true;
            this.tbxHeader.Name = "tbxHeader";
            this.tbxHeader.Size = new System.Drawing.Size(802, 462);
            this.tbxHeader.TabIndex = 0;
            this.tbxHeader.WordWrap = false;
            // 
            // tabColumns
            // 
            this.tabColumns.Controls.Add(this.dgvColumns);
            this.tabColumns.Location = new System.Drawing.Point(4, 24);
            this.tabColumns.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabColumns.Name = "tabColumns";
            this.tabColumns.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabColumns.Size = new System.Drawing.Size(808, 470);
            this.tabColumns.TabIndex = 3;
            this.tabColumns.Text = "Columns";
            this.tabColumns.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvColumns.ColumnHeadersHeight = 34;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvColumns.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvColumns.Location = new System.Drawing.Point(3, 4);
            this.dgvColumns.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvColumns.Name = "dgvColumns";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvColumns.RowHeadersWidth = 72;
            this.dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvColumns.Size = new System.Drawing.Size(802, 462);
            this.dgvColumns.TabIndex = 1;
            this.dgvColumns.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvColumns_CellEndEdit);
            this.dgvColumns.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvColumns_CellValueChanged);
            this.dgvColumns.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvColumns_RowPostPaint);
            this.dgvColumns.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvColumns_KeyDown);
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.dgvData);
            this.tabData.Location = new System.Drawing.Point(4, 24);
            this.tabData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabData.Name = "tabData";
            this.tabData.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabData.Size = new System.Drawing.Size(816, 478);
            this.tabData.TabIndex = 0;
            this.tabData.Text = "Data Series";
            this.tabData.UseVisualStyleBackColor = true;
            // 
            // dgvData
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvData.ColumnHeadersHeight = 34;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(3, 4);
            this.dgvData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvData.Name = "dgvData";
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(810, 470);
            this.dgvData.TabIndex = 0;
            this.dgvData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellEndEdit);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.SelectionChanged += new System.EventHandler(this.dgvData_SelectionChanged);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgvData_MouseClick);
            // 
            // tabControlRatingTable
            // 
            this.tabControlRatingTable.Controls.Add(this.tabData);
            this.tabControlRatingTable.Controls.Add(this.tabColumns);
            this.tabControlRatingTable.Controls.Add(this.tabGeneral);
            this.tabControlRatingTable.Controls.Add(this.tabParameters);
            this.tabControlRatingTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlRatingTable.Location = new System.Drawing.Point(0, 131);
            this.tabControlRatingTable.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControlRatingTable.Name = "tabControlRatingTable";
            this.tabControlRatingTable.SelectedIndex = 0;
            this.tabControlRatingTable.Size = new System.Drawing.Size(824, 506);
            this.tabControlRatingTable.TabIndex = 18;
            this.tabControlRatingTable.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabParameters
            // 
            this.tabParameters.Controls.Add(this.dgvParam);
            this.tabParameters.Location = new System.Drawing.Point(4, 24);
            this.tabParameters.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabParameters.Name = "tabParameters";
            this.tabParameters.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabParameters.Size = new System.Drawing.Size(816, 478);
            this.tabParameters.TabIndex = 4;
            this.tabParameters.Text = "Parameter";
            this.tabParameters.UseVisualStyleBackColor = true;
            // 
            // dgvParam
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvParam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvParam.ColumnHeadersHeight = 34;
            this.dgvParam.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgvParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvParam.Location = new System.Drawing.Point(3, 4);
            this.dgvParam.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvParam.Name = "dgvParam";
            this.dgvParam.RowHeadersWidth = 60;
            this.dgvParam.Size = new System.Drawing.Size(810, 470);
            this.dgvParam.TabIndex = 3;
            this.dgvParam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvParam_KeyDown);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Parameter";
            this.Column1.MinimumWidth = 6;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 270;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Value";
            this.Column2.MinimumWidth = 6;
            this.Column2.Name = "Column2";
            this.Column2.Width = 90;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 270;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 90;
            // 
            // frmRatingTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(824, 637);
            this.Controls.Add(this.tabControlRatingTable);
            this.Controls.Add(this.panel1);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MinimizeBox = false;
            this.Name = "frmRatingTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "240255383";
            this.Text = "Hydraulic Lookup Table";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmRatingTable_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmRatingTable_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmRatingTable_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeriesIndex)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLayers)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
            this.tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.tabControlRatingTable.ResumeLayout(false);
            this.tabParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).EndInit();
            this.ResumeLayout(false);
        }

    #endregion

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton btnCopy;
    private System.Windows.Forms.ToolStripButton btnPaste;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton btnAdd;
    private System.Windows.Forms.ToolStripButton btnSubtract;
    private System.Windows.Forms.ToolStripButton btnMult;
    private System.Windows.Forms.ToolStripButton btnDiv;
    private System.Windows.Forms.ToolStripTextBox txbValue;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton btnImport;
    private System.Windows.Forms.ToolStripButton btnExport;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton btnInsert;
    private System.Windows.Forms.ToolStripButton btnDelete;
    private System.Windows.Forms.ToolStripButton btnAssign;
    private System.Windows.Forms.TabPage tabGeneral;
    private System.Windows.Forms.TextBox tbxHeader;
    private System.Windows.Forms.TabPage tabColumns;
    private System.Windows.Forms.DataGridView dgvColumns;
    private System.Windows.Forms.TabPage tabData;
    private System.Windows.Forms.TabControl tabControlRatingTable;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.RadioButton rdUSDS;
    private System.Windows.Forms.RadioButton rdUSOnly;
    private System.Windows.Forms.NumericUpDown spnLayers;
    private System.Windows.Forms.CheckBox chkAllLayer;
    private System.Windows.Forms.ComboBox cbxDataSeries;
    private System.Windows.Forms.TabPage tabParameters;
    private System.Windows.Forms.DataGridView dgvParam;
    private System.Windows.Forms.Button btnRemoveSeries;
    private System.Windows.Forms.Button btnAddSeries;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox txtSeriesName;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtSeriesCount;
    private System.Windows.Forms.NumericUpDown nudSeriesIndex;
    private System.Windows.Forms.DataGridView dgvData;
    private System.Windows.Forms.ToolStripButton btnPlot;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    }
}
