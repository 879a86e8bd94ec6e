using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmEditLayerBasedData:frmBase
    {


        protected System.Windows.Forms.Form m_parent;
		protected EVRALIX.EFDC.Model m_model;
        protected EVRALIX.Common.Enums.DataSeriesType m_type;
		protected object m_origin;

        public List<EVRALIX.EFDC.BoundaryConditions.DataSeries> Data;
		public EVRALIX.EFDC.BoundaryConditions.DataSeries m_active;
		protected int m_index;
		protected System.Data.DataTable m_table;
		protected System.Data.DataTable m_params;
        private System.Data.DataTable dtOriginalSeries;
        protected bool m_ready;
        protected int m_modified;
		protected EVRALIX.EFDC.Parameter.Parameter m_par;
		protected EVRALIX.Common.UnitConversion.Units[] m_units;
        protected bool isSerialTotalOrNameChanged;
        public bool SeriesTotalOrNameChanged
        {
            get { return isSerialTotalOrNameChanged; }
         
        }

        protected bool[] Series;
        protected bool[] layers;
        protected string Title = "";
        protected int lyrOpt = -1;
        protected bool isAVG;
        protected bool isSum;
        protected int clsOpt;

     
        protected bool changeformat;

        //Series already warned that their layer splits were lost
        private readonly System.Collections.Generic.HashSet<EVRALIX.EFDC.BoundaryConditions.DataSeries> m_demotionWarned = new();

        //How each series read in: true when the rows behind it carried a column per layer
        private readonly System.Collections.Generic.Dictionary<EVRALIX.EFDC.BoundaryConditions.DataSeries, bool> m_formAsRead = new();

        //True while the grid shows one value per time instead of a column per layer
        protected bool m_compact;

        private bool m_compactSplits;

        //It'll be true when modify cells, false when ready for write 
        private bool m_splitsEdited;

        public frmEditLayerBasedData(System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model, EVRALIX.Common.Enums.DataSeriesType type)
        {
			InitializeComponent();
            EVRALIX.Common.Graphics.Icons.Bind(this, (btnCopy, "copy"),
                                                  (btnPaste, "paste"),
                                                  (btnSubtract, "subtract"),
                                                  (btnMult, "operator-multiply"),
                                                  (btnDiv, "operator-divide"),
                                                  (btnAssign, "operator-equals"),
                                                  (btnPlot, "plot"),
                                                  (btnCurrentView, "waveform"),
                                                  (btnSmooth, "waveform"),
                                                  (btnImport, "import"),
                                                  (btnExport, "export"),
                                                  (btnAdd, "add"),
                                                  (btnViewOptions, "view-options"));

            EVRALIX.Common.Graphics.Icons.Bind(this, (btnInsert, "add-row", Common.Graphics.IconPalette.Positive),
                                                  (insertBlankRowToolStripMenuItem, "insert-row-blank", Common.Graphics.IconPalette.Positive),
                                                  (deleteSelectedRowsToolStripMenuItem, "delete", Common.Graphics.IconPalette.Destructive),
                                                  (deleteAllRowsToolStripMenuItem, "remove", Common.Graphics.IconPalette.Destructive),
                                                  (btnDeleteSeries, "delete-series", Common.Graphics.IconPalette.Destructive),
                                                  (insertRowToolStripMenuItem, "add-row", Common.Graphics.IconPalette.Positive),
                                                  (insertMultipleRowsToolStripMenuItem, "insert-rows-multiple", Common.Graphics.IconPalette.Positive),
                                                  (toolStripButton1, "delete", Common.Graphics.IconPalette.Destructive));

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            foreach (System.Windows.Forms.DataGridViewColumn curCol in dgvData.Columns)
            {
                curCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            }
			m_parent = parent;
			m_model = model;
			m_type = type;

            m_par = EVRALIX.EFDC.BoundaryConditions.EFDC_Data.SeriesQuantity(m_model, m_type, out Title, out m_units );

            this.btnWeighting.Visible = type == EVRALIX.Common.Enums.DataSeriesType.FLOW;

            cbxStoredAs.Items.Clear();
            cbxStoredAs.Items.AddRange(new object[] { "Value per layer (INTYPE 0)",
                                                      "One value + " + LayerShares + " (INTYPE 1)" });

              HashSet<EVRALIX.Common.Enums.DataSeriesType> allowSeriesType = new HashSet<EVRALIX.Common.Enums.DataSeriesType>
             {
                 EVRALIX.Common.Enums.DataSeriesType.SALT,
                 EVRALIX.Common.Enums.DataSeriesType.TEMP,
                 EVRALIX.Common.Enums.DataSeriesType.TOXIC,
                 EVRALIX.Common.Enums.DataSeriesType.TRACER,
                 EVRALIX.Common.Enums.DataSeriesType.SED,
                 EVRALIX.Common.Enums.DataSeriesType.Other,
                 EVRALIX.Common.Enums.DataSeriesType.SAND,
                 EVRALIX.Common.Enums.DataSeriesType.WASPWaterQuality,
                 EVRALIX.Common.Enums.DataSeriesType.Age
             };
            this.chkMassLoading.Visible = allowSeriesType.Contains(m_type);

            isSum = (type == EVRALIX.Common.Enums.DataSeriesType.FLOW);

            SetToolbar();

        }
        /// <summary>
        /// Set toolbar button height
        /// </summary>
        /// <param name="isHei"></param>
		private void SetToolbar(bool isHei = false)
		{
            try
            { 
			toolStrip1.Margin = new System.Windows.Forms.Padding(0);
			Graphics graph = this.CreateGraphics();
		
				int h = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
				toolStrip1.ImageScalingSize = new Size(h, h);
            EVRALIX.Common.Graphics.Icons.Refresh(this);
				toolStrip1.AutoSize = false;
				toolStrip1.Height = h + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
				toolStrip1.AutoSize = true;

            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
		}

        /// <summary>
        /// Set datagridview column widths
        /// </summary>
		private void ResizeDataGridColumn()
		{
			dgvColumns.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
			dgvParam.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
		}
        /// <summary>
        /// set and get value of textbox with header and attributes 
        /// </summary>
        public string Header
        {
            get { return tbxHeader.Text; }
            set { tbxHeader.Text = value; }
        }

        /// <summary>
        /// Binds Data List with data grid view
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="serId"></param>
        public void BindData <T>(List<T> data, int serId = 0)where T: EVRALIX.EFDC.BoundaryConditions.DataSeries 
		{
            if (data == null)
            {
                return;
            }

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            m_origin = data;
            CopyData<T>(data, this.Data);
			cbxDataSeries.DataSource = this.Data;
			if (this.Data.Count > 0)
            {
				btnImport.Enabled = true;
                btnExport.Enabled = true;
				m_index = (serId < 0 || serId >= data.Count) ? 0 : serId;
				ShowData(data[m_index]);
				cbxDataSeries.SelectedItem = m_active;

				nudSeriesIndex.Maximum = this.Data.Count;
				if (serId != -1)
                {
					nudSeriesIndex.Value = m_index + 1;
                }
				else if (this.Data.Count >= 1)
                {
					nudSeriesIndex.Value = 1;
                }
				else
                {
					nudSeriesIndex.Value = 0;
                }

                chkMassLoading.Checked = m_active?.MassLoading ?? false;

            }
			else
            {
				btnImport.Enabled = false;
				btnExport.Enabled = false;

				nudSeriesIndex.Value = 0;
				nudSeriesIndex.Maximum = 0;
				txtSeriesName.Text = string.Empty;
                this.dgvData.DataSource = null;
                dgvData.Refresh();
				m_active = null;
			}

			txtSeriesCount.Text = this.Data.Count.ToString();

            m_ready = true;
            SetEnabled(this.Data.Count > 0);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

        }

        /// <summary>
        /// Clone a data series list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public void CopyData<T>(List<T> source, List<EVRALIX.EFDC.BoundaryConditions.DataSeries> dest) where T : EVRALIX.EFDC.BoundaryConditions.DataSeries
        {
            this.Data = new List<EVRALIX.EFDC.BoundaryConditions.DataSeries>();
            foreach (T item in source)
            {
                EVRALIX.EFDC.BoundaryConditions.DataSeries item1 = item as EVRALIX.EFDC.BoundaryConditions.DataSeries;
                this.Data.Add(item1);

            }

        }
        private void SetActiveControls()
        {
            bool hasSeries = (this.Data?.Count > 0);
            cbxDataSeries.Enabled = hasSeries;
            nudSeriesIndex.Enabled = hasSeries;
            txtSeriesName.Enabled = hasSeries;
            chkViewAllLayer.Enabled = hasSeries;
            chkMassLoading.Enabled = hasSeries;

            btnCopySeries.Enabled = hasSeries;
            btnRemoveSeries.Enabled = hasSeries;
            btnPlot.Enabled = hasSeries;
            toolStrip1.Enabled = hasSeries;
        }

        /// <summary>
        /// Display selected series
        /// </summary>
        public void ShowData(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            if (series == null)
            {
                return;
            }
			m_active = series;
            if (!m_formAsRead.ContainsKey(series))
            {
                m_formAsRead[series] = series.IsWeighting;  
            }
            chkMassLoading.Checked = series.MassLoading;
            SetActiveControls();
            UpdateLayerSplits(series);
            SyncViewToSeries(series);
			ShowValues(series);
			ShowFormats(series);
			ShowParameters(series);
            dtOriginalSeries = m_table.Copy();
            tbxHeader.Text = EVRALIX.EFDC.BoundaryConditions.EFDC_Data.HeaderText(m_model, series.Type);
            UpdateFormats();
            txtSeriesName.Text = m_active.Name;
        }
        /// <summary>
        /// Get user selected data to boundary series
        /// </summary>
        /// <returns></returns>
		public bool GetData(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            CommitEditedSplits();
            if (!EE_BoundaryDataEdit.CheckFormats(dgvColumns))
            {
                return false;
            }
			GetValues(series);
			GetFormats(series);
            if( series != null)
            {
                UpdateLayerSplits(series);
                if (series.Type == EVRALIX.Common.Enums.DataSeriesType.FLOW)
                {
                    series.checkFormat();
                }
            }
			GetParameters(series);
			return true;
		}
        private void UpdateLayerSplits(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            if (series == null || series.Values == null)
            {
                return;
            }
            bool wantSplits = series.IsWeighting;
            if (series is EVRALIX.EFDC.BoundaryConditions.FlowDataSeries)
            {
                series.ConfirmOrDeriveWeighting(true);
            }
            else if (series is EVRALIX.EFDC.BoundaryConditions.TransportDataSeries &&
                     series.Type != EVRALIX.Common.Enums.DataSeriesType.SEDZLJ &&
                     !series.MassLoading)
            {
                series.ConfirmOrDeriveWeighting(false);
            }
            else
            {
                series.IsWeighting = false;
                return;
            }
            if (wantSplits && !series.IsWeighting)
            {
                ReportLostSplits(series);
            }
            series.IsWeighting = wantSplits && series.IsWeighting;
        }

        private void ReportLostSplits(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {

            if (series == null || !m_demotionWarned.Add(series))
            {
                return;
            }
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(
                "The values of '{0}' no longer share a single vertical profile, so they can no longer be written as one value per time with " + LayerShares + ".\n\nThe series will be saved with one column per layer.", series.Name),
                EVRALIX.EFDC.EE_Config.ApplicationName(),
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
        //Name of the per-layer shares: layer splits for flow, layer weightings otherwise
        private string LayerShares
        {
            get { return m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW ? "layer splits" : "layer weightings"; }
        }

        //True when series is written with one value per time and the layer splits; the dialog then views totals only with the splits carried across
        private static bool StoresValueOnly(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            return HasSplits(series) && series.IsWeighting;
        }
        //Only a series with more than one layer can be collapsed to one value per time
        private static bool CanCollapse(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            return series != null && series.ColCnt > 1;
        }

        //Indicates whether the series can be written as one value per time with layer splits
        private static bool HasSplits(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            if (series == null || series.Weights == null || series.MassLoading || series.ColCnt < 2)
            {
                return false;
            }
            return series is EVRALIX.EFDC.BoundaryConditions.FlowDataSeries ||
                   (series is EVRALIX.EFDC.BoundaryConditions.TransportDataSeries &&
                    series.Type != EVRALIX.Common.Enums.DataSeriesType.SEDZLJ);
        }

        //Keep View all Layer and Stored as aligned with the selected series without reloading it
        private void SyncViewToSeries(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            bool wasReady = m_ready;
            m_ready = false;
            chkViewAllLayer.Enabled = CanCollapse(series);
            chkViewAllLayer.Checked = !StoresValueOnly(series);
            toolTip1.SetToolTip(chkViewAllLayer, chkViewAllLayer.Enabled
                ? "Unchecked, the layers are shown as the single value they come to. This changes the view only, not the form the series is written in."
                : "This series has one layer, so there is nothing to collapse.");
            cbxStoredAs.Enabled = series != null;
            cbxStoredAs.SelectedIndex = (series != null && series.IsWeighting) ? 1 : 0;
            toolTip1.SetToolTip(cbxStoredAs, HasSplits(series)
                ? "The form the series is written in. INTYPE 1 writes one value per time and a line of " + LayerShares + "; INTYPE 0 writes a column per layer."
                : "The layers of this series do not share one profile, so it can only be written as a column per layer.");
            m_ready = wasReady;
        }


		/// <summary>
        /// Display boundary data series values into datagrid view
        /// </summary>
		public void ShowValues(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            if (series == null) return;
            series.EnsureFormats();
			txtSeriesName.Text = series.Name;
            // Compact view: one value per time, the total for flow and the average otherwise. Anything else lists each layer.
            m_compact = CanCollapse(series) && !chkViewAllLayer.Checked;
            m_compactSplits = m_compact && StoresValueOnly(series);
			// bind to data grid
			m_table = new System.Data.DataTable();

			m_table.Columns.Add("Time", typeof(double));

            string totalCol = m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW ? "Total" : "Average";
            if (m_compact)
            {
                m_table.Columns.Add(totalCol, typeof(float));
            }
            else
            {
                // Last column is computed: the sum of the layers for flow, their average otherwise.
                string totalExpr = string.Empty;
                for (int j = 1; j <= series.ColCnt; j++)
                {
                    string colName = string.Format("Col{0}", j);
                    m_table.Columns.Add(colName, typeof(float));
                    totalExpr = totalExpr + (string.IsNullOrEmpty(totalExpr) ? "" : "+") + colName;
                }
                if (m_type != EVRALIX.Common.Enums.DataSeriesType.FLOW)
                {
                    totalExpr = "(" + totalExpr + ")/" + series.ColCnt.ToString();
                }
                m_table.Columns.Add(totalCol, typeof(float), totalExpr);
            }

            System.Data.DataRow row;
			for (int i = 0; i < series.RowCnt; i++)
			{
				row = m_table.NewRow();
				row[0] = series.Times[i].ToString(series.TimeFormat);
                if (m_compact)
                {
                    row[1] = m_compactSplits
                        ? (float)series.WeightedValue(i)
                        : (float)series.RowValue(i, m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW);
                }
                else
                {
                    for (int j = 0; j < series.ColCnt; j++)
                    {
                        row[j + 1] = series.Values[i, j];
                    }
                }
				m_table.Rows.Add(row);
			}
			int colwidth = 0;

			// bind to grid
			var headerStyle = dgvColumns.ColumnHeadersDefaultCellStyle;
			dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			dgvData.DataSource = m_table;
			for (int m = 0; m < dgvData.ColumnCount; m++)
			{
				dgvData.Columns[m].DisplayIndex = m;
			}
			// format numbers

            if (m_compact)
            {
                dgvData.Columns[1].DefaultCellStyle.Format = series.Formats[0];
            }
            else
            {
                for (int i = 0; i < series.ColCnt && i + 1 < dgvData.ColumnCount; i++)
                {
                    dgvData.Columns[i + 1].DefaultCellStyle.Format = series.Formats[i];
                }
                if (series.ColCnt > 0)
                {
                    // the computed last column takes the format of the last layer
                    dgvData.Columns[dgvData.ColumnCount - 1].DefaultCellStyle.Format = series.Formats[series.ColCnt - 1];
                }
            }

			// display
			dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;

			// Adjust the column widths

			int maxWidth = 100;
			for (int j = 0; j < dgvData.ColumnCount; j++)
			{

				colwidth = System.Math.Max(100, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth(dgvData.Columns[j].HeaderText, headerStyle));

				dgvData.Columns[j].Width = colwidth;
				if (j > 0 && j < dgvData.ColumnCount - 1)
				{
					if ((series.Formats != null && j - 1 < series.Formats.Length ? series.Formats[j - 1].ToUpper() : "F3").ToUpper().IndexOf("E") > 0)
					{
						dgvData.Columns[j].Width += 20;
					}
					maxWidth = System.Math.Max(maxWidth, dgvData.Columns[j].Width);
				}
				dgvData.Columns[j].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			}

			dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvData.Refresh();
			txtTotal.Text = m_table.Rows.Count.ToString();
		}
        /// <summary>
        /// Read and convert values from table
        /// </summary>
		public void GetValues(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            if (series==null) return;
			
			  int n = m_table.Rows.Count;

			series.RowCnt = n;
			series.Name = txtSeriesName.Text.Trim();
            try
            {
                for (int i = 0; i < n; i++)
				{
					if (m_table.Rows[i][0].ToString() != "")
                    {
						series.Times[i] = (double)m_table.Rows[i][0];
                        if (m_compact)
                        {
                            // Spread a single value across the layers: by the layer splits, else by the series' own rule.
                            float total = 0f;
                            float.TryParse(m_table.Rows[i][1].ToString(), out total);
                            if (m_compactSplits)
                            {
                                series.SetWeightedValue(i, total);
                            }
                            else
                            {
                                series.SetRowValue(i, total, m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < series.ColCnt; j++)
                            {
                                float val = 0;
                                float.TryParse(m_table.Rows[i][j + 1].ToString(), out val);
                                series.Values[i, j] = val;
                            }
                        }
                     }
				}

			}
			catch(Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
  
        }
        /// <summary>
        /// Display the format of chosen series
        /// </summary>
        public void ShowFormats(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            if (series == null) return;
            series.EnsureFormats();
            m_ready = false;

            dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            bool hasSplits = HasSplits(series);
            bool splitsEditable = hasSplits && series.IsWeighting;
            dgvColumns.RowCount = series.ColCnt + 1;
            dgvColumns.ColumnCount = 3 + (hasSplits ? 1 : 0);
			// configure column 1 - Title
			dgvColumns.Columns[0].HeaderText = "Title";
			dgvColumns.Columns[0].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			var headerStyle = dgvColumns.ColumnHeadersDefaultCellStyle;
			var colwidth = System.Math.Max(200, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth("Title", headerStyle));

			dgvColumns.Columns[0].Width = colwidth;
			dgvColumns.Columns[0].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// column 2 - Units
			dgvColumns.Columns[1].HeaderText = "Units";
			dgvColumns.Columns[1].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            colwidth = System.Math.Max(120, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth("Title", headerStyle));

			dgvColumns.Columns[1].Width = colwidth;
			dgvColumns.Columns[1].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dgvColumns.Columns[1].ReadOnly = true;

			// column 3 - Format
			dgvColumns.Columns[2].HeaderText = "Format";
			dgvColumns.Columns[2].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			colwidth = System.Math.Max(120, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth("Title", headerStyle));

			dgvColumns.Columns[2].Width = colwidth;
			dgvColumns.Columns[2].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            if (hasSplits)
            {
                dgvColumns.Columns[3].HeaderText = "Weight";
                dgvColumns.Columns[3].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                colwidth = System.Math.Max(120, EVRALIX.Common.Graphics.CustomDraw.GetTextWidth("Title", headerStyle));
                dgvColumns.Columns[3].Width = colwidth;
                dgvColumns.Columns[3].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
                dgvColumns.Rows[0].Cells[3].Value = "1";
                dgvColumns.Columns[3].ReadOnly = !splitsEditable;
                toolTip1.SetToolTip(dgvColumns, splitsEditable
                    ? "Weight: the share of each layer. Editing one re-splits the series."
                    : "Weight: the share of each layer, derived from the data.");
            }

			// now populate rows

			dgvColumns.Rows[0].HeaderCell.Value = "1";
			dgvColumns.Rows[0].Cells[0].Value = series.TimeTitle;
			dgvColumns.Rows[0].Cells[1].Value = "days";
			dgvColumns.Rows[0].Cells[2].Value = series.TimeFormat;

            if (series.Weights == null)
            {
                series.Weights = new double[series.ColCnt];
            }
			for (int i = 0; i < series.ColCnt; i++)
			{
				dgvColumns.Rows[i + 1].HeaderCell.Value = String.Format("{0}", i + 2);
				dgvColumns.Rows[i + 1].Cells[0].Value = series.Columns[i];
				dgvColumns.Rows[i + 1].Cells[1].Value = series.Units[i];
				dgvColumns.Rows[i + 1].Cells[2].Value = series.Formats[i];
                if (hasSplits && i < series.Weights.Length)
                {
                    dgvColumns.Rows[i + 1].Cells[3].Value = string.Format(splitsEditable ? "{0:0.######}" : "{0:F3}", series.Weights[i] + 0.0);
                }
			}
			dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
			dgvColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            m_ready = true;
            ShowWeightSum();
		}
        /// <summary>
        /// Read value from Column Table to Data Series format
        /// </summary>
		public void GetFormats(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            if (series==null) return;
            series.EnsureFormats();
			series.TimeTitle = (string)dgvColumns.Rows[0].Cells[0].Value;
			series.TimeFormat = (string)dgvColumns.Rows[0].Cells[2].Value;

            if (series.IsWeighting && series.Weights == null)
            {
                series.Weights = new double[series.ColCnt];
            }
            bool readSplits = series.IsWeighting && dgvColumns.ColumnCount > 3;
			for (int i = 0; i < series.ColCnt; i++)
			{
				series.Columns[i] = (string)dgvColumns.Rows[i + 1].Cells[0].Value;
				series.Formats[i] = (string)dgvColumns.Rows[i + 1].Cells[2].Value;
                if (readSplits && i < series.Weights.Length && dgvColumns.Rows[i + 1].Cells[3].Value != null)
                {
                    series.Weights[i] = EVRALIX.Common.Parse.ParseDblSafe(dgvColumns.Rows[i + 1].Cells[3].Value?.ToString() ?? "0", series.Weights[i]);
                }
			}

            UpdateFormatSeries(series);
		}
        /// <summary>
        /// Update format of selected data series 
        /// </summary>
		public void UpdateFormats()
		{
            string fmt = "F3";
            string dataUnits = "-";
            string title = "";

            for (int i = 0; i < this.dgvColumns.RowCount && i < this.dgvData.ColumnCount; i++)
            {
                dataUnits = (string)dgvColumns.Rows[i].Cells[1].Value;
                title = (string)dgvColumns.Rows[i].Cells[0].Value;
                dgvData.Columns[i].HeaderCell.Value = dgvColumns.Rows[i].Cells[0].Value?.ToString() + "\n(" + dataUnits + ")";
                fmt = (string)dgvColumns.Rows[i].Cells[2].Value;
                dgvData.Columns[i].DefaultCellStyle.Format = fmt;
            }
            //The last column is named Total for flow and Average otherwise, unless the series is a mass loading
            int endColumn = dgvData.ColumnCount - 1;
            if (!m_active.MassLoading)
            {
                title = (m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW) ? "Total" : "Average";
            }
            title = title + "\n(" + dataUnits + ")";
            dgvData.Columns[endColumn].HeaderCell.Value = title;
            dgvData.Columns[endColumn].DefaultCellStyle.Format = fmt;
		}
        /// <summary>
        /// Show parameters in Parameters Datagrid view
        /// </summary>
		public void ShowParameters(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            if (series == null) return;
            m_params = new System.Data.DataTable();

			m_params.Columns.Add(new System.Data.DataColumn("Name", typeof(string)));
			m_params.Columns.Add(new System.Data.DataColumn("Value", typeof(string)));
			m_params.Rows.Add(new object[] { "Longitude (deg.)", EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatGeographic(series.Station.Longitude) });
			m_params.Rows.Add(new object[] { "Latitude (deg.)", EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatGeographic(series.Station.Latitude) });

			m_params.Rows.Add(new object[] { "X (m)", series.Station.X.GetValueOrDefault().ToString(EVRALIX.EFDC.Settings.LengthFormat) });
			m_params.Rows.Add(new object[] { "Y (m)", series.Station.Y.GetValueOrDefault().ToString(EVRALIX.EFDC.Settings.LengthFormat) });
			m_params.Rows.Add(new object[] { "Time Scale (sec.)", series.TimeScale.ToString(EVRALIX.EFDC.Settings.TimeFormat) });
			m_params.Rows.Add(new object[] { "Time Offset (sec.)", series.TimeOffset.ToString(EVRALIX.EFDC.Settings.TimeFormat) });

            m_params.Rows.Add(new object[] { "Invalid Flag", series.InvalidFlag.ToString() });

            dgvParam.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;

			dgvParam.DataSource=m_params;

			for (int j = 0; j < dgvParam.ColumnCount; j++)
			{
                dgvParam.Columns[j].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			}

			dgvParam.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
			dgvParam.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			EVRALIX.Common.SystemHelpers.DataGrid.AutoSize(dgvParam);
		}
        /// <summary>
        /// Read parameters form value table
        /// </summary>
		public void GetParameters(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
		{
            try
            {
                series.Station = EVRALIX.Common.Mapping.GeoreferencedCoordinateText.ApplyEdits(
                    series.Station,
                    CellValue(0),
                    CellValue(1),
                    CellValue(2),
                    CellValue(3),
                    EVRALIX.EFDC.Settings.LengthFormat,
                    m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                if (dgvParam.RowCount >= 5 && dgvParam.Rows[4].Cells.Count >= 2)
                {
                    series.TimeScale = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale, "");
                }
                if (dgvParam.RowCount >= 6 && dgvParam.Rows[5].Cells.Count >= 2)
                {
                    series.TimeOffset = EVRALIX.Common.Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset, "");
                }
                if (dgvParam.RowCount >= 7 && dgvParam.Rows[6].Cells.Count >= 2)
                {
                    series.InvalidFlag = EVRALIX.Common.Parse.ParseFltSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", series.InvalidFlag, "");
                }

			}
			catch (Exception ex)
            {
				Sentry.SentrySdk.CaptureException(ex, scope =>
				{
					scope.Contexts["model"] = new { Title = m_model.RunTitle, Id = m_model.RunID, Path = m_model.WorkPath };
					scope.Contexts["series"] = new { Name = series.Name, Type = series.Type.GetDescription() };
				}
				);
			}
  
        string CellValue(int row)
        {
            return row < dgvParam.RowCount && dgvParam.Rows[row].Cells.Count >= 2 ? dgvParam.Rows[row].Cells[1].Value?.ToString() : null;
        }

        }

        /// <summary>
        /// Draw row numbers along the first column
        /// </summary>
        private void dgvData_RowPostPaint(object sender, System.Windows.Forms.DataGridViewRowPostPaintEventArgs e)
		{
			EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((System.Windows.Forms.DataGridView)sender, e);
		}

        /// <summary>
        /// Save data series changed value to object
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
		{

            if (m_active == null)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            if (!GetData(m_active))
            {
                return;
            }
            //Get selected Series to store to data list
            if (this.Data.Count > 0 && m_index < this.Data.Count)
			{
				this.Data[m_index] = m_active;
			}

            if (m_active.Type == EVRALIX.Common.Enums.DataSeriesType.TEMP)
            {
                float minVal = 0f;
                float maxVal = 100f;
                if (m_model.IsSalinityOn)
                {
                    minVal = -5f;
                }
                EVRALIX.EFDC.QAModule.DataseriesRanges(m_model, m_model.TSER, "tser.inp", minVal, maxVal, true);
            }

            m_origin = this.Data;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            DialogResult = System.Windows.Forms.DialogResult.OK;
		}

        /// <summary>
        /// change toolstrip button status
        /// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            toolStrip1.Enabled = tabControl1.SelectedIndex < 2 && this.Data?.Count > 0;
        }

        /// <summary>
        /// Show the parameters of the active series
        /// </summary>
        private void btnParam_Click(object sender, System.EventArgs e)
		{
			if (m_active == null)
            {
                return;
            }

			var frm = new frmDataParam();
			frm.ShowValues(m_active);
			EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
			frm.ShowDialog(m_parent);
			cbxDataSeries.SelectedItem = m_active;
		}

        /// <summary>
        /// Copy datagridview selected cells to clipboard
        /// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			if (tabControl1.SelectedIndex == 0)
			{
                EVRALIX.Common.SystemHelpers.DataGrid.CopyToClipboard(dgvData);
                return;
			}
			else if (tabControl1.SelectedIndex == 1)
			{
                EVRALIX.Common.SystemHelpers.DataGrid.CopyToClipboard(dgvColumns);
            }

        }

        /// <summary>
        /// Paste value from clipboard
        /// </summary>
        private void PasteClipboard(System.Windows.Forms.DataGridView myDataGridView)
		{


			var oDataObject = System.Windows.Forms.Clipboard.GetDataObject();


			if (oDataObject.GetDataPresent(System.Windows.Forms.DataFormats.Text))
			{

				// Get the text on the clipboard
				string sink = oDataObject.GetData(System.Windows.Forms.DataFormats.Text).ToString();
				// split it into lines
				string[] lines = System.Text.RegularExpressions.Regex.Split(
					sink.TrimEnd("\r\n".ToCharArray()), "\r\n");

				foreach (string g in lines)
				{
					string[] cells = g.Split('\t');

					System.Windows.Forms.DataGridViewRow row = new System.Windows.Forms.DataGridViewRow();
					row = (System.Windows.Forms.DataGridViewRow)myDataGridView.RowTemplate.Clone();
					for (int i = 0; i < cells.Length; i++)
					{
						row.Cells[i].Value = cells[i];
					}
					myDataGridView.Rows.Add(row);
				}

			}
		}

        /// <summary>
        /// Paste value from clipboard
        /// </summary>
        private void btnPaste_Click(object sender, System.EventArgs e)
		{
			if (tabControl1.SelectedIndex == 0)
			{
				EVRALIX.Common.SystemHelpers.DataGrid.PasteFromClipboard(dgvData, m_table);
				return;
			}
			else if (tabControl1.SelectedIndex == 1)
			{
                EVRALIX.Common.SystemHelpers.DataGrid.PasteFromClipboard(dgvColumns, EVRALIX.Common.SystemHelpers.DataGrid.GetDataTableFromDGV(dgvColumns));


				return;
			}
		}

        /// <summary>
        /// Insert rows 
        /// </summary>
        private void btnInsert_Click(object sender, System.EventArgs e)
		{
			if (tabControl1.SelectedIndex == 0)
			{
				EVRALIX.Common.SystemHelpers.DataGrid.InsertEntireRowsUsingDataTable(dgvData, m_table);
				this.dgvData.DataSource = m_table;
			}
			else if (tabControl1.SelectedIndex == 1)
			{
				EVRALIX.Common.SystemHelpers.DataGrid.InsertEntireRows(dgvColumns);
			}
			txtTotal.Text = dgvData.Rows.Count.ToString();
		}
		private void btnInsertBlank_Click(object sender, System.EventArgs e)
		{
			if (tabControl1.SelectedIndex == 0)
			{
				EVRALIX.Common.SystemHelpers.DataGrid.InsertBlankRowsUsingDataTable(dgvData, m_table);
				this.dgvData.DataSource = m_table;
			}
			else if (tabControl1.SelectedIndex == 1)
			{
				EVRALIX.Common.SystemHelpers.DataGrid.InsertEntireRows(dgvColumns);
			}
			txtTotal.Text = dgvData.Rows.Count.ToString();
		}

        /// <summary>
        /// execute basic math manipulation (Add, Subtract, multiply, Divide)
        /// </summary>
        private void btnAssign_Click(object sender, System.EventArgs e)
		{
			var calc = (EVRALIX.Common.SystemHelpers.DataGrid.MathOperator)(Convert.ToInt32(((System.Windows.Forms.ToolStripButton)sender).Tag));
			try
			{
                double val = EVRALIX.Common.Parse.ParseDblSafe(txbValue.Text, 0);
				if (tabControl1.SelectedIndex == 0)
				{
					btnAdd.Click -= new System.EventHandler(btnAssign_Click);
					EVRALIX.Common.SystemHelpers.DataGrid.MathManipulation(dgvData, calc, (Double)val, m_active.Formats);
					btnAdd.Click += new System.EventHandler(btnAssign_Click);
					return;
				}
				else if (tabControl1.SelectedIndex == 1)
				{
					btnAdd.Click -= new System.EventHandler(btnAssign_Click);
					EVRALIX.Common.SystemHelpers.DataGrid.MathManipulation(dgvColumns, calc, (Double)val, null);
					btnAdd.Click += new System.EventHandler(btnAssign_Click);
					return;
				}
			}
			catch (Exception ex)
			{
                Sentry.SentrySdk.CaptureException(ex);
            }
			return;

		}
        /// <summary>
        /// Check plotting interval is overflow
        /// </summary>
        /// <param name="series"></param>
		private void CheckTimming(EFDCSeries series)
		{
			EFDCSeries tempSeries = series;
			double minVal = Double.MaxValue;
			double maxVal = Double.MinValue;

			minVal = series.Xmin;
			maxVal = series.Xmax;

			double modelStart = m_model.JsonInputData.RunControl.Timing.StartTime;
			double modelStop = m_model.JsonInputData.RunControl.Timing.EndTime;

			double modelDelta = modelStop - modelStart;

			if (modelDelta <= .0001)
			{
				modelDelta = 1;
			}


			//making minVal = modelStart is wrong because source files
			//could have been created from simulations starting after modelStart
			if ((maxVal - minVal) / modelDelta > 1.1)
			{
				EVRALIX.EE_General.GenOpts.Caption = "Time Series Start/Stop";
				EVRALIX.EE_General.GenOpts.nOpts = 3;

				EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
				EVRALIX.EE_General.GenOpts.Prompt[0] = "Start (day):";
				EVRALIX.EE_General.GenOpts.Prompt[1] = "Stop (day):";
				EVRALIX.EE_General.GenOpts.Prompt[2] = "Use Run Times:";
				EVRALIX.EE_General.GenOpts.Def[0] = minVal.ToString("######.000");
				EVRALIX.EE_General.GenOpts.Def[1] = maxVal.ToString("######.000");
				EVRALIX.EE_General.GenOpts.Def[2] = "false";
				var frm1 = new EVRALIX.frmOptionView(EVRALIX.EE_General.GenOpts);
				EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm1);
				frm1.ShowDialog(m_parent);
				if (frm1.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
				if (EVRALIX.Common.Parse.ParseBool(EVRALIX.EE_General.GenOpts.Def[2]))
				{
					minVal = modelStart;
					maxVal = modelStop;
				}
				else
				{
                    minVal = EVRALIX.Common.Parse.ParseDblSafe(EVRALIX.EE_General.GenOpts.Def[0], minVal);
                    maxVal = EVRALIX.Common.Parse.ParseDblSafe(EVRALIX.EE_General.GenOpts.Def[1], maxVal);
				}
				if (minVal >= maxVal)
				{
					EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
					return;
				}

				series.Points.Clear();
				for (int ipt = 0; ipt < tempSeries.Points.Count; ipt++)
				{
					if (tempSeries.Points[ipt].X >= (float)minVal && tempSeries.Points[ipt].X <= (float)maxVal)
					{
						series.Add(tempSeries.Points[ipt].X, (double)tempSeries.Points[ipt].Y);
					}
				}
			}
		}

        EVRALIX.EFDC.BoundaryConditions.AggregationMode CurrentViewLayerMode
        {
            get
            {
                if (!m_compact)
                {
                    return EFDC.BoundaryConditions.AggregationMode.Separate;
                }
                return m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW
                    ? EFDC.BoundaryConditions.AggregationMode.Sum
                    : EFDC.BoundaryConditions.AggregationMode.Average;
            }
        }


        private void btnPlot_Click(object sender, System.EventArgs e)
		{
			GetData(m_active);
			Series = new bool[this.Data.Count];
			layers = Enumerable.ToArray(Enumerable.Repeat(true, m_active.ColCnt));
			Series[(int)(nudSeriesIndex.Value-1)] = true;

            PlotTS(this, (int)CurrentViewLayerMode, Series, layers);
		}

		/// <summary>
		/// Plot series for all layers
		/// </summary>
		public void PlotTS(System.Windows.Forms.Form parent, bool[] Series, bool[] layers)
		{
			try
			{
                if (Data == null || m_active == null || m_active.Times == null)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("There is no data to plot.");
                    return;
                }
                if (m_active.Times.Length == 0)
				{
					EVRALIX.Common.SystemHelpers.DialogService.Show("Not enough data to plot.");
					return;
				}

				EVRALIX.frmPlotTS frmPlot = new EVRALIX.frmPlotTS(parent as System.Windows.Forms.Form, m_model);

				if (m_parent as frmMain != null)
				{
					(m_parent as frmMain).SetEventPlotEEChart(frmPlot);

				}

				EFDCChart chart = frmPlot.EFDC_Chart;

				chart.BottomAxis.Title.Text = "Time";

				//CUSTOMIZED PLOTTING 
				string errMessage = "";
				double startTime = m_active.Times [0];
				double endTime = m_active.Times[m_active.RowCnt -1];

				ModelTimeRange.CheckTimeModel(m_model, ref startTime, ref endTime, out errMessage, false);
				if (Double.IsNaN(startTime) || Double.IsNaN(endTime))
                {
                    return;
                }
                if (errMessage != "")
				{
					EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
					return;
				}
				string title = "";
				m_par = EVRALIX.EFDC.BoundaryConditions.EFDC_Data.SeriesQuantity(m_model, m_active.Type, out title, out m_units);

				title = m_par != null ? m_par.Name : title;
                for (int i = 0; i < Data.Count && i < Series.Length; i++)
				{

					if (Series[i] == true)
					{
                        foreach (EFDC.BoundaryConditions.SeriesPlotLine line in EFDC.BoundaryConditions.SeriesAggregation.ForLayers(
                            Data[i], layers, EFDC.BoundaryConditions.AggregationMode.Separate, startTime, endTime))
                        {
                            EFDCSeries lines = ToChartSeries(chart, Data[i], line);
                            chart.Add(lines);
                            chart.FileName = ChartFileName(lines.Title, (i + 1).ToString("D3"), Data[i].Name);
                        }
					}

				}

				if (chart.Series.Count < 1)
				{
					EVRALIX.Common.SystemHelpers.DialogService.Show("There is no data to plot.");
					return;
				}
				frmPlot.EFDC_Chart.MainTitle.Text = m_model.Title;
				frmPlot.EFDC_Chart.SubTitle.Text = EVRALIX.EFDC.Constants.BoundaryConditionTimeSeries;
				frmPlot.EFDC_Chart.Name = "BC_TS_" + title;
				frmPlot.clsOpt = -1;
				foreach (EFDCSeries tser in chart.Series)
				{
					tser.isBcTSData = true;
				}

                    frmPlot.TSPlotType = EVRALIX.EFDC.BoundaryConditions.TimeSeriesPlotType.Timeseries;
                    frmPlot.TimeStart = startTime;
                    frmPlot.TimeEnd = endTime;
                    frmPlot.idxBC = m_index;
                    frmPlot.isSeries = Series;
                    frmPlot.isLayer = layers;
                    frmPlot.isAVG = false;
                    frmPlot.isSUM = false;
                    frmPlot.LyrOpt = (int)EFDC.BoundaryConditions.AggregationMode.Separate;
                    frmPlot.bcSeriesGrpType = m_type;

                frmPlot.EFDC_Chart.Set_Properties(EVRALIX.TS_General.ChartTS, false, false, false, false, true);
                frmPlot.EFDC_Chart.Legend.Visible = true;

                frmPlot.UpdateAxis(true, false, false);
				EVRALIX.Common.Utilities.SetControlCenter(parent, this);
				if (parent as EVRALIX.EE.frmEditLayerBasedData != null)
				{
					frmPlot.ShowDialog(parent);
				}
				else
				{

					frmPlot.Show();
				}
			}
			catch (Exception ex)
			{
				Common.SystemHelpers.LimitedLogger.Log(@"Error: {0}", ex.Message);
			}
		}

        /// <summary>
        /// Import data from CSV
        /// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Export the series to an input file
        /// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
                saveDialog.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                switch (m_active.Type)
                {
                    case EVRALIX.Common.Enums.DataSeriesType.FLOW:
                        saveDialog.Title = "Save an QSER File";
                        saveDialog.Filter = "Flow Time Series (qser.inp)|qser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case EVRALIX.Common.Enums.DataSeriesType.SALT:
                        saveDialog.Title = "Save an SSER File";
                        saveDialog.Filter = "Salinity Time Series (sser.inp)|sser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case EVRALIX.Common.Enums.DataSeriesType.TEMP:
                        saveDialog.Title = "Save an TSER File";
                        saveDialog.Filter = "Temperature Time Series (tser.inp)|tser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case EVRALIX.Common.Enums.DataSeriesType.TRACER:
                        saveDialog.Title = "Save an DSER File";
                        saveDialog.Filter = "Tracer Input (dser.inp)|dser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                }

                if (saveDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK && saveDialog.FileName != "")
                {
                    GetValues(m_active);
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(saveDialog.FileName);
                    switch (m_active.Type)
                    {
                        case EVRALIX.Common.Enums.DataSeriesType.FLOW:
                            this.Data[m_index] = (EVRALIX.EFDC.BoundaryConditions.FlowDataSeries)m_active;
                            new EVRALIX.EFDC.BoundaryConditions.IO.PointSource.QserFile(m_model).WriteToFile(
                                this.Data.Cast<EVRALIX.EFDC.BoundaryConditions.FlowDataSeries>().ToList(), fileInfo.FullName);
                            break;
                        case EVRALIX.Common.Enums.DataSeriesType.SALT:
                        case EVRALIX.Common.Enums.DataSeriesType.TEMP:
                        case EVRALIX.Common.Enums.DataSeriesType.TRACER:
                            this.Data[m_index] = (EVRALIX.EFDC.BoundaryConditions.TransportDataSeries)m_active;
                            new EVRALIX.EFDC.BoundaryConditions.IO.Transport.TransportSerFile(m_model, m_active.Type).WriteToFile(
                                this.Data.Cast<EVRALIX.EFDC.BoundaryConditions.TransportDataSeries>().ToList(), fileInfo.FullName);
                            break;
                    }
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(saveDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
		}

        ///<summary>
        /// Catch resize event, force to resize controls
        /// </summary>
		private void frm_DataLayer_Resize(object sender, System.EventArgs e)
		{
			if (this.dgvData.DataSource != null)
            {
                this.dgvData.Refresh();
            }
		}

        /// <summary>
        /// Change selected series index
        /// </summary>
		private void cbxDataSeries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (!m_ready)
            {
                return;
            }
			GetData(m_active);
			ShowData((EVRALIX.EFDC.BoundaryConditions.DataSeries)cbxDataSeries.SelectedItem);

			m_index = cbxDataSeries.SelectedIndex;
			if (m_index < 0)
            {
                m_index = 0;
            }
            if (m_index + 1 <= nudSeriesIndex.Maximum)
            {
                this.nudSeriesIndex.Value = m_index + 1;
            }
			txtSeriesName.Text = m_active.Name;
		}

        /// <summary>
        /// Merge data series 
        /// </summary>
        private void btnMerge_Click(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Cancel all change
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

        /// <summary>
        /// Delete selected series
        /// </summary>
		private void btnDeleteSeries_Click(object sender, System.EventArgs e)
		{
			if (EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.SeriesDeleteConfirmation, EVRALIX.EFDC.EE_Config.ApplicationName(),
				System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
			{
				m_index = cbxDataSeries.SelectedIndex;
				if (m_index >= 0 && m_index < Data.Count)
				{
					m_ready = false;
					cbxDataSeries.DataSource = null;
					Data.RemoveAt(m_index);
					isSerialTotalOrNameChanged = true;
					if (Data.Count > 0)
					{
						if (m_index >= Data.Count)
                        {
                            m_index = Data.Count - 1;
                        }
						cbxDataSeries.DataSource = Data;
						cbxDataSeries.SelectedIndex = m_index;
						ShowData(Data[m_index]);
						nudSeriesIndex.Value = m_index + 1;
						nudSeriesIndex.Maximum = this.Data.Count;
                        txtSeriesCount.Text = this.Data.Count.ToString();
					}
					else
					{
						dgvData.DataSource = null;
						txtSeriesName.Text = "";
						cbxDataSeries.Items.Clear();
					}
					m_ready = true;
                    SetEnabled(Data.Count > 0);
				}
			}
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Plot out selected series
        /// </summary>
		public void PlotTS(System.Windows.Forms.Form parent, int lyrOpt, bool[] Series, bool[] layers)
		{
			try
			{
				if (lyrOpt == 2)
				{
					PlotTS(parent, Series, layers);
					return;
				}
				double minVal = Double.MaxValue;
				double maxVal = Double.MinValue;
				double startTime;
				string errMessage = "";
				if (Data == null)
				{
					EVRALIX.Common.SystemHelpers.DialogService.Show("There is no data to plot.");
					return;
				}
				for (int i = 0; i < Data.Count; i++)
				{
					if (Series[i] == true && Data[i].Times.Length > 1)
					{
						startTime = Data[i].Times[0];
						double endTime = Data[i].Times[Data[i].RowCnt - 1];
						minVal = Math.Min(startTime, minVal);
						maxVal = Math.Max(endTime, maxVal);
					}
				}
				if (Double.IsNaN(minVal) || Double.IsNaN(maxVal))
                {
                    return;
                }
                ModelTimeRange.CheckTimeModel(m_model, ref minVal, ref maxVal, out errMessage, false);
				if (errMessage != "")
				{
					EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
					return;
				}
				EVRALIX.frmPlotTS frmPlot = new EVRALIX.frmPlotTS(parent as System.Windows.Forms.Form, m_model);

				if (m_parent as frmMain != null)
				{
					(m_parent as frmMain).SetEventPlotEEChart(frmPlot);
				}
				// bind chart to grid
				EFDCChart chart = frmPlot.EFDC_Chart;
				chart.BottomAxis.Title.Text = "Time";
				for (int i = 0; i < Data.Count && i < Series.Length; i++)
				{

					if (Series[i] == true)
					{
                        foreach (EFDC.BoundaryConditions.SeriesPlotLine line in EFDC.BoundaryConditions.SeriesAggregation.ForLayers(
                            Data[i], layers, (EFDC.BoundaryConditions.AggregationMode)lyrOpt, minVal, maxVal))
                        {
                            chart.Add(ToChartSeries(chart, Data[i], line));
                            chart.FileName = ChartFileName(m_par?.Name, (i + 1).ToString("D3"), Data[i].Name, lyrOpt == 0 ? "Total" : "Averaged");
                        }
					}

				}

				if (chart.Series.Count > 0)
				{
					foreach (EFDCSeries serie in chart.Series)
					{
						serie.isBcTSData = true;
					}
					frmPlot.TSPlotType = EVRALIX.EFDC.BoundaryConditions.TimeSeriesPlotType.Timeseries;
					frmPlot.TimeStart = minVal;
					frmPlot.TimeEnd = maxVal;
					frmPlot.idxBC = m_index;
					frmPlot.isSeries = Series; frmPlot.isLayer = layers;
					// BCTSData's numbering is AggregationMode's: 0 total, 1 average, 2 each layer.
					frmPlot.LyrOpt = lyrOpt;
					frmPlot.bcSeriesGrpType = m_type;

					frmPlot.EFDC_Chart.MainTitle.Text = m_model.Title;
					frmPlot.EFDC_Chart.SubTitle.Text = EVRALIX.EFDC.Constants.BoundaryConditionTimeSeries;
					frmPlot.EFDC_Chart.Set_Properties(EVRALIX.TS_General.ChartTS, false, false, false, false, true);
					frmPlot.EFDC_Chart.Legend.Visible = true;
					frmPlot.UpdateAxis(true, false, false);
					EVRALIX.Common.Utilities.SetControlCenter(parent, this);
					if (parent as EVRALIX.EE.frmEditLayerBasedData != null)
					{
						frmPlot.ShowDialog(parent);
					}
					else
					{
						frmPlot.Show();
					}
				}
			}
			catch (Exception ex)
			{
				Common.SystemHelpers.LimitedLogger.Log(@"Error: {0}", ex.Message);
			}
		}
        //One chart series per plotted line of a data series
        private EFDCSeries ToChartSeries(EFDCChart chart, EFDC.BoundaryConditions.DataSeries data, EFDC.BoundaryConditions.SeriesPlotLine line)
        {
            string title;
            m_par = EFDC.BoundaryConditions.EFDC_Data.SeriesQuantity(m_model, data.Type, out title, out m_units);
            title = m_par != null ? m_par.Name : title;

            var series = new EFDCSeries();
            series.XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time",
                new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitTimeDay(), new EVRALIX.Common.UnitConversion.UnitTimeDay() });
            series.YAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Left, true, title, m_units);
            series.YQuantity = m_par;
            series.Title = title + ", " + data.Name + ", " + line.Label;
            for (int i = 0; i < line.Times.Count; i++)
            {
                series.Add(line.Times[i], line.Values[i]);
            }
            return series;
        }

        //File name for the plotted series, built from the non-empty parts
        private static string ChartFileName(params string[] parts)
        {
            string name = string.Join("_", parts.Where(p => !string.IsNullOrEmpty(p))) + ".dat";
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c.ToString(), "");
            }
            return name;
        }

        /// <summary>
        /// Search data by series index
        /// </summary>
        private void numericUpDownSeriesIndexSearch_ValueChanged(object sender, System.EventArgs e)
		{

            if (!m_ready)
            {
                return;
            }
            m_index = (int)nudSeriesIndex.Value - 1;
			cbxDataSeries.SelectedIndex = m_index;

			if (m_index >= 0 && m_index < Data.Count)
			{
				ShowData(Data[m_index]);
			}
		}

        /// <summary>
        /// change series count when series count number is changed
        /// </summary>
        private void SeriesCountChange()
        {
			EVRALIX.EFDC.BoundaryConditions.DataSeries new_DataSeries = new EVRALIX.EFDC.BoundaryConditions.DataSeries(m_index + 1);
            int bcID = -1; //-1,FOR non-flow bc

            int SerCount = EVRALIX.Common.Parse.ParseInt(txtSeriesCount.Text.ToString(), 0);


			if (SerCount > Data.Count)
            {
                isSerialTotalOrNameChanged = true;

				int countsMax = Data.Count + 1;
				for (int i = Data.Count; i < SerCount; i++)
				{
                    if (m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW)
                    {
                        bcID = 0;

                        new_DataSeries = new EVRALIX.EFDC.BoundaryConditions.FlowDataSeries(m_model.Grid.KC, countsMax++, "G");

                       
                    }
                    else
                    {
                        new_DataSeries = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, countsMax++);
                    }
               

                Data.Insert(Data.Count, new_DataSeries);
                }
				nudSeriesIndex.Maximum = this.Data.Count;
				BindData(Data, Data.Count - 1);
				m_active = new_DataSeries;
				ShowValues(m_active);
				btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
			else if (SerCount < Data.Count)
			{
				if (EVRALIX.Common.SystemHelpers.DialogService.Show(String.Format(EVRALIX.EFDC.Constants.DoYouWantToDeleteAllSeries, SerCount),
					EVRALIX.EFDC.EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
				{
                    int remain_count = Data.Count - SerCount;
                    if (m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW)
                    {
                        bcID = 0;
                    }
                    if (remain_count < Data.Count)
                        for (int i = Data.Count; i > SerCount; i--)
                        {
                            EE_BoundaryDataEdit.UpdateBCCellSER(this.m_model, bcID, i - 1, 0);
                        }
                    else if (remain_count == Data.Count)
                    {
                        for (int i = 1; i < Data.Count; i++)
                        {
                            EE_BoundaryDataEdit.UpdateBCCellSER(this.m_model, bcID, i - 1, 0);
                        }
                    }
                    //Remove all series when SerCount = 0
                    Data.RemoveRange(SerCount, remain_count);
					BindData(Data, m_index - 1);
					ShowValues(m_active);

                    nudSeriesIndex.Maximum = SerCount;
                    isSerialTotalOrNameChanged = true;
                    if (Data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }

                }

			}

			SetEnabled(this.Data.Count > 0);
			SetActiveControls();
        }
        private void txtNumberOfSeries_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                this.SeriesCountChange();
            }

        }
        private void frm_DataLayer_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V)
            {
                this.btnPaste_Click(sender, null);
            }
        }

        /// <summary>
        /// Add a new series
        /// </summary>
        private void btnAddSeries_Click(object sender, EventArgs e)
        {

            GetData(m_active);
            m_ready = false;
            m_index = Data.Count;

			switch (m_type)
            {
                case EVRALIX.Common.Enums.DataSeriesType.FLOW:

                    m_active = new EVRALIX.EFDC.BoundaryConditions.FlowDataSeries(m_model.Grid.KC, m_index + 1, "G");
                    m_active.IsWeighting = true;
                    break;
                case EVRALIX.Common.Enums.DataSeriesType.SALT:
                    m_active = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;

                case EVRALIX.Common.Enums.DataSeriesType.TEMP:
                        m_active = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                        break;
                case EVRALIX.Common.Enums.DataSeriesType.TRACER:
                    m_active = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
                case EVRALIX.Common.Enums.DataSeriesType.TOXIC:
					m_active = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
                default:
					m_active = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
					break;
            }
            Data.Add(m_active);
            isSerialTotalOrNameChanged = true;

            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = Data;
            cbxDataSeries.SelectedIndex = m_index;
            ShowData(Data[m_index]);
            nudSeriesIndex.Maximum = Data.Count;
            nudSeriesIndex.Value = m_index + 1;
            txtSeriesCount.Text = this.Data.Count.ToString();
            m_ready = true;
            btnImport.Enabled = true;
            btnExport.Enabled = true;
            SetEnabled(this.Data.Count > 0);
        }
        /// <summary>
        /// Delete selected series
        /// </summary>
        private void btnRemoveSeries_Click(object sender, EventArgs e)
        {
            if (EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.SeriesDeleteConfirmation, EVRALIX.EFDC.EE_Config.ApplicationName(), 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
				m_index = cbxDataSeries.SelectedIndex;
				if (m_index >= 0 && m_index < Data.Count)
				{
					m_ready = false;
					cbxDataSeries.DataSource = null;
					Data.RemoveAt(m_index);
					isSerialTotalOrNameChanged = true;
					dgvData.DataSource = null;
					dgvData.Refresh();
					txtSeriesName.Text = "";
					if (m_index >= Data.Count)
                    {
                        m_index = Data.Count - 1;
                    }
					cbxDataSeries.DataSource = Data;
					cbxDataSeries.SelectedIndex = m_index;
					if (m_index >= 0)
                    {
                        ShowData(Data[m_index]);
                    }
					nudSeriesIndex.Value = m_index + 1;
					txtSeriesCount.Text = this.Data.Count.ToString();
					m_ready = true;
					if (Data.Count == 0)
					{
						btnImport.Enabled = false;
						btnExport.Enabled = false;
					}
				}
				SetActiveControls();
				nudSeriesIndex.Maximum = Data.Count;
				SetEnabled(this.Data.Count > 0);
            }
        }

        /// <summary>
        /// Set series name from text box"
        /// </summary>
        private void UpdateSeriesNameFromTextBox()
        {
			if (string.IsNullOrEmpty(txtSeriesName.Text) || m_active == null)
            {
                return;
            }
			m_ready = false;
			m_active.Name = txtSeriesName.Text;
			m_index = cbxDataSeries.SelectedIndex;
			cbxDataSeries.DataSource = null;
			cbxDataSeries.DataSource = Data;
			cbxDataSeries.SelectedIndex = m_index;
            cbxDataSeries.Refresh();
            m_ready = true;
            isSerialTotalOrNameChanged = true;

        }
        private void txtSeriesName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                UpdateSeriesNameFromTextBox();
                e.SuppressKeyPress = true;

            }

        }
        /// <summary>
        /// Lock the computed column, and collapsed values of zero
        /// </summary>
        private void dgvData_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            if (!m_compact && e.ColumnIndex == (dgvData.ColumnCount - 1))
            {
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SystemColors.Control;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
            else if (m_compact && !m_compactSplits && e.ColumnIndex == 1)
            {
                // A collapsed value of zero has no layer profile to spread an edit over, so it is locked
                double parsed = 0;
                if (e.Value != null && e.Value != System.DBNull.Value)
                {
                    double.TryParse(e.Value.ToString(), out parsed);
                }
                bool zero = Math.Abs(parsed) < 1e-12;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = zero;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = zero ? SystemColors.Control : System.Drawing.Color.Empty;
            }
        }
        /// <summary>
        /// Import series
        /// </summary>
        private void tsmiImportSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            if (m_active != null && m_active.RowCnt > 0)
            {
                var res = EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.SeriesIsInitialized, EVRALIX.EFDC.EE_Config.ApplicationName(), 
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }
            }
            var frm = new EVRALIX.EE.frmImportData(m_model, m_type, this.Data, m_active);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_modified = 1;
                m_active = frm.m_current;
                ShowValues(m_active);
                if (Data.Count > 0 && m_index < Data.Count)
                {
                    Data[m_index] = m_active;
                }
                isSerialTotalOrNameChanged = true;
            }
        }
        /// <summary>
        /// Merge Series
        /// </summary>
        private void tsmiMergeSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            var frm = new EVRALIX.EE.frmImportData(m_model, m_type, this.Data, m_active, EFDC.BoundaryConditions.DataSeriesAction.Merge);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_active = frm.m_current;
                ShowValues(m_active);
            }
        }

        /// <summary>
        /// smooth series
        /// </summary>
        private void tsmiSmoothSeries_Click(object sender, EventArgs e)
        {
            EE_BoundaryDataEdit.SmoothDataSingleOrLayerSeries(m_parent, m_active);
        }

        /// <summary>
        /// Reduce the active series to its breakpoints
        /// </summary>
		private void tsmiBreakpointSeries_Click(object sender, EventArgs e)
        {
            frmEnterVal frmEnterVal = new frmEnterVal();
			frmEnterVal.m_frmType = FormTemplateType.RoundingOptionForBreakpoint;

            EVRALIX.Common.Utilities.SetControlCenter(this.m_parent, frmEnterVal);

            if (frmEnterVal.ShowDialog(this.m_parent) == DialogResult.OK)
            {
                int delete_row_count = 0;
              
                 m_active = EE_BoundaryDataEdit.BreakpointSingleorLayerDataSeries(m_model, m_active, frmEnterVal.val, out delete_row_count);
               
				txtTotal.Text = m_table.Rows.Count.ToString();

				EVRALIX.Common.SystemHelpers.DialogService.Show(String.Format(EVRALIX.EFDC.Constants.RemoveDataPoints, delete_row_count),
					EVRALIX.EFDC.EE_Config.ApplicationName());
				ShowData(m_active);

				return;
            }
        }

        /// <summary>
        /// Key handling of the data grid
        /// </summary>
        private void dgvData_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
			UpdateFormats();
			EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvData, m_table);
			if ((int)e.Modifiers == (int)Keys.Control && e.KeyCode == Keys.V)
			{
				txtSeriesName.Focus();
			}
		}

        /// <summary>
        /// Prevent from selecting last column of datagridview
        /// </summary>
        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            if (this.dgvData.SelectedColumns.Count > 0)
            {
                foreach (DataGridViewCell cell in dgvData.Rows[dgvData.RowCount - 1].Cells)
                {
                    cell.Selected = false;
                }
            }
        }

        private void btnCurrentView_Click(object sender, EventArgs e)
        {
            this.btnPlot_Click(sender, e);
        }

        /// <summary>
        /// Set options for plot series
        /// </summary>
        private void btnViewOptions_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            if (m_active.RowCnt == 0)
            {
                return;
            }

            if (layers == null)
            {
                layers = new bool[m_active.ColCnt];
                layers = Enumerable.ToArray(Enumerable.Repeat(true, m_active.ColCnt));
            }
            if (Series == null || Series.Length != Data.Count)
            {
                Series = new bool[Data.Count];
            }

            var frm = new frmViewSeriesOptions(m_model, true, (EVRALIX.Common.Enums.DataSeriesType)m_type);
            frm.isLayers = layers;
            frm.isSeries = Series;
            frm.iLyrOpt = (lyrOpt >= 0) ? lyrOpt : (int)CurrentViewLayerMode;
            frm.m_lstseries = this.Data;
            frm.isSeries[(int)(nudSeriesIndex.Value - 1)] = true;
            frm.ShowClassTab(false);
            frm.ShowSeries("Series");
            frm.m_series = m_active;

            frm.ShowValue("Layer");

            EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
            if (frm.ShowDialog(m_parent) == DialogResult.OK)
            {
                this.PlotTS(this, frm.iLyrOpt, frm.isSeries, frm.isLayers);
                layers = frm.isLayers;
                Series = frm.isSeries;
                lyrOpt = frm.iLyrOpt;
            }
        }

		private void dgvColumns_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            if (e.KeyCode == Keys.F2)
            {
                EVRALIX.Controls.frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }	
			DataTable dtChange = EVRALIX.Common.SystemHelpers.DataGrid.GetDataTableFromDGV(dgvColumns);
			EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvColumns, dtChange);
		}

        /// <summary>
        /// Show all layers when the "View All Layer" is selected
        /// </summary>
        private void chkViewAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ready || m_active == null)
            {
                return;
            }
            //A single-layer series has nothing to collapse
            if (!CanCollapse(m_active))
            {
                SyncViewToSeries(m_active);
                return;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            GetValues(m_active);
            UpdateLayerSplits(m_active);
            ShowValues(m_active);
            ShowFormats(m_active);
            UpdateFormats();
            dtOriginalSeries = (System.Data.DataTable)m_table.Copy();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        //Code related to "Stored as` drop-down
        private void cbxStoredAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_ready || m_active == null)
            {
                return;
            }
            bool wantSplits = cbxStoredAs.SelectedIndex == 1;
            if (wantSplits == m_active.IsWeighting)
            {
                return;
            }
            if (wantSplits && !HasSplits(m_active))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(
                    "The values of '{0}' do not share a single vertical profile, so the series cannot be written as one value per time with " + LayerShares + ".",
                    m_active.Name), EVRALIX.EFDC.EE_Config.ApplicationName(),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                SyncViewToSeries(m_active);
                return;
            }
            if (wantSplits && !ConfirmPromotion(m_active))
            {
                SyncViewToSeries(m_active);
                return;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            GetValues(m_active);
            m_active.IsWeighting = wantSplits;
            UpdateLayerSplits(m_active);
            SyncViewToSeries(m_active);
            ShowValues(m_active);
            ShowFormats(m_active);
            UpdateFormats();
            dtOriginalSeries = (System.Data.DataTable)m_table.Copy();
            isSerialTotalOrNameChanged = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private bool ConfirmPromotion(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            bool formAsRead;
            if (m_formAsRead.TryGetValue(series, out formAsRead) && formAsRead)
            {
                return true;
            }
            return EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(
                "'{0}' was read with a column per layer.\n\nWritten as one value per time with " + LayerShares + ", each layer is rebuilt on load as that value times its own. The vertical profile is unchanged, but the layer values in the file will be rounded to the precision the " + LayerShares + " are written with.\n\nWrite '{0}' with " + LayerShares + "?", series.Name),
                EVRALIX.EFDC.EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
        }

        private void ApplyEditedSplits()
        {
            EVRALIX.EFDC.BoundaryConditions.DataSeries series = m_active;
            if (series == null || series.Weights == null)
            {
                return;
            }
            bool isFlow = series.Type == EVRALIX.Common.Enums.DataSeriesType.FLOW;
            double[] targets = new double[series.RowCnt];
            for (int i = 0; i < series.RowCnt; i++)
            {
                targets[i] = series.WeightedValue(i);
            }

            for (int j = 0; j < series.ColCnt && j + 1 < dgvColumns.RowCount && j < series.Weights.Length; j++)
            {
                series.Weights[j] = EVRALIX.Common.Parse.ParseDblSafe(dgvColumns.Rows[j + 1].Cells[3].Value?.ToString() ?? "0", series.Weights[j]);
            }
            if (!series.NormalizeWeights(isFlow))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(
                    "The layer weights have to add up to more than zero.",
                    EVRALIX.EFDC.EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                ShowFormats(series);
                return;
            }
            for (int i = 0; i < series.RowCnt; i++)
            {
                series.SetWeightedValue(i, targets[i]);
            }
            isSerialTotalOrNameChanged = true;
            ShowFormats(series);
            ShowValues(series);
            UpdateFormats();
        }

        #region help method
        private void SetHelpTag()
        {
            if (m_active == null)
            {
                return;
            }
            switch (m_active.Type)
            {
                case EVRALIX.Common.Enums.DataSeriesType.FLOW:
                    this.Tag = "240288115";
                    break;
                case EVRALIX.Common.Enums.DataSeriesType.SALT:
                    this.Tag = "240386238";
                    break;
                case EVRALIX.Common.Enums.DataSeriesType.TEMP:
                    this.Tag = "240222618";
                    break;
                case EVRALIX.Common.Enums.DataSeriesType.OptionalNonTracer:
                    this.Tag = "244711520";
                    break;
            }
        }
        #endregion

        #region Event Handler
        private void frmDataLayer_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SetHelpTag();

            CommonLib.ShowHelp(this);
        }

        private void frmDataLayer_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            SetHelpTag();
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        #endregion

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            bool validate = EVRALIX.Common.SystemHelpers.DataGrid.ValidateNumericDataGridView<float>(this.dgvData, e.RowIndex, e.ColumnIndex);

            if (!validate)
            {
                e.Cancel = true;
            }
        }

        private void InsertMultipleRows(object sender, EventArgs e)
        {
            EVRALIX.EE_General.GenOpts.Caption = "Enter Value";
            EVRALIX.EE_General.GenOpts.nOpts = 1;

            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Number Of Rows:";
            int numRows = 0;

            EVRALIX.frmOptionView frmOption = new EVRALIX.frmOptionView(null, false);
            frmOption.DataGridNoHeader = true;
            EVRALIX.Common.Utilities.SetControlCenter(this, frmOption);
            if (frmOption.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                int.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out numRows);
                for (int i = 0; i < numRows; i++)
                {
                    btnInsert_Click(null, null);
                }
            }
        }

        private void dgvData_MouseClick(object sender, MouseEventArgs e)
        {
            // only right button click
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                menu.Items.Add(new ToolStripMenuItem("&Delete Selected Rows", (System.Drawing.Image)null, deleteSelectedRowsToolStripMenuItem_Click));
                menu.Items.Add(new ToolStripMenuItem("&Delete All Rows", (System.Drawing.Image)null, deleteAllRowsToolStripMenuItem_Click));
                menu.Items.Add(new ToolStripMenuItem("&Insert Row", (System.Drawing.Image)null, btnInsert_Click));
                menu.Items.Add(new ToolStripMenuItem("&Insert Blank Row", (System.Drawing.Image)null, btnInsertBlank_Click));
                menu.Items.Add(new ToolStripMenuItem("&Insert Multiple Rows", (System.Drawing.Image)null, InsertMultipleRows));
                menu.Show(dgvData, new System.Drawing.Point(e.X, e.Y));
            }
        }

        private void frmDataLayer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                EVRALIX.Controls.frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }
        }

        private void dgvColumns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = EVRALIX.EFDC.Constants.DataTimeSeriesFormatTooltip;
            }
        }

        private void dgvColumns_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            if (e.ColumnIndex == 2)
            {
                EVRALIX.Common.frmNumFormat frm = new EVRALIX.Common.frmNumFormat(dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                EVRALIX.Common.Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    this.m_ready = false;
                    dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = frm.Format;
                    this.m_ready = true;
                    UpdateFormats();
                    changeformat = true;
                }
            }
        }

        private void dgvParam_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            DataTable dtChange = EVRALIX.Common.SystemHelpers.DataGrid.GetDataTableFromDGV(dgvParam);
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvParam, dtChange);
        }

        private void deleteSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                EVRALIX.Common.SystemHelpers.DataGrid.DeleteEntireRows(dgvData);
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                EVRALIX.Common.SystemHelpers.DataGrid.DeleteEntireRows(dgvColumns);
            }
            this.txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        private void deleteAllRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                if (EVRALIX.Common.SystemHelpers.DialogService.Show("Do you want to delete all series data?", EVRALIX.EFDC.EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    System.Data.DataTable dtChange = (System.Data.DataTable)dgvData.DataSource;
                    if (dtChange != null)
                    {
                        dtChange.Clear();
                    }
                }
                this.txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }

        private void btnWeighting_Click(object sender, EventArgs e)
        {
            if (m_active == null)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }

            GetValues(m_active);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            GetFormats(m_active);
            m_active.UpdateFlowWeighting();
            ShowValues(m_active);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void btnCopySeries_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.BoundaryConditions.TransportDataSeries tempSample = null;
            EVRALIX.EFDC.BoundaryConditions.FlowDataSeries single_Flowseries = null;

            GetData(m_active);
            m_ready = false;
            m_index = Data.Count;

            if (m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW)
            {
                single_Flowseries = new EVRALIX.EFDC.BoundaryConditions.FlowDataSeries(m_model.Grid.KC, m_index + 1, "G");
                single_Flowseries = this.m_active.Clone() as EVRALIX.EFDC.BoundaryConditions.FlowDataSeries;
                single_Flowseries.Name += "_Copy";

                m_active = single_Flowseries;

            }
            else
            {
                tempSample = new EVRALIX.EFDC.BoundaryConditions.TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                tempSample = this.m_active.Clone() as EVRALIX.EFDC.BoundaryConditions.TransportDataSeries;
                tempSample.Name += "_Copy";

                m_active = tempSample;
            }

            Data.Add(m_active);
            isSerialTotalOrNameChanged = true;

            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = Data;
            cbxDataSeries.SelectedIndex = m_index;
            ShowData(Data[m_index]);
            nudSeriesIndex.Maximum = Data.Count;
            nudSeriesIndex.Value = m_index + 1;
            txtSeriesCount.Text = this.Data.Count.ToString();
            m_ready = true;
            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }


        private void txbValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void insertBlankRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.btnInsertBlank_Click(sender, e);
        }

        private void insertRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.btnInsert_Click(sender, e);
        }

        private void insertMultipleRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.InsertMultipleRows(sender, e);
        }

        private void txtSeriesCount_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtSeriesName_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtSeriesName_Leave(object sender, EventArgs e)
        {
            UpdateSeriesNameFromTextBox();
        }

        private void txtSeriesCount_Leave(object sender, EventArgs e)
        {
            SeriesCountChange();
        }

        private void frmDataLayer_Load(object sender, EventArgs e)
        {
            SetActiveControls();
        }
        private void SetEnabled(bool flag)
        {
            cbxDataSeries.Enabled = flag;
            txtSeriesName.Enabled = flag;
            nudSeriesIndex.Enabled = flag;
            btnWeighting.Enabled = flag;
            btnRemoveSeries.Enabled = flag;
            btnCopySeries.Enabled = flag;
            dgvData.Enabled = flag;
        }

        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ready)
            {
                return;
            }
            if (e.ColumnIndex == 3 && e.RowIndex > 0 && m_active != null && m_active.IsWeighting)
            {
                m_splitsEdited = true;
                ShowWeightSum();
                return;
            }

            UpdateFormats();
            if (e.ColumnIndex == 2)
            {
                changeformat = true;
            }

        }

        //Update the running sum of the weights while a weight is typed
        private void dgvColumns_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox editor = e.Control as TextBox;
            if (editor == null)
            {
                return;
            }
            editor.TextChanged -= this.SplitEditor_TextChanged;
            if (dgvColumns.CurrentCell != null && dgvColumns.CurrentCell.ColumnIndex == 3)
            {
                editor.TextChanged += this.SplitEditor_TextChanged;
            }
        }

        private void SplitEditor_TextChanged(object sender, EventArgs e)
        {
            ShowWeightSum();
        }

        //Show the sum of the layer weights in the status strip for flow series written with splits
        private void ShowWeightSum()
        {
            bool hasWeights = m_type == EVRALIX.Common.Enums.DataSeriesType.FLOW && m_active != null &&
                              HasSplits(m_active) && m_active.IsWeighting && dgvColumns.ColumnCount > 3;
            lblWeightSum.Visible = hasWeights;
            lblWeightSum.Text = hasWeights ? string.Format("Sum of Weights: {0:0.#####}", EditedSplitSum()) : "";
        }

        private double EditedSplitSum()
        {
            double sum = 0;
            DataGridViewCell editing = dgvColumns.IsCurrentCellInEditMode ? dgvColumns.CurrentCell : null;
            for (int i = 1; i < dgvColumns.RowCount && i <= m_active.ColCnt; i++)
            {
                DataGridViewCell weight = dgvColumns.Rows[i].Cells[3];
                string edit = (weight == editing && dgvColumns.EditingControl != null) ? dgvColumns.EditingControl.Text : weight.Value?.ToString();
                sum += EVRALIX.Common.Parse.ParseDblSafe(edit ?? "", 0);
            }
            return sum;
        }

        private void dgvColumns_Leave(object sender, EventArgs e)
        {
            CommitEditedSplits();
        }

        private void CommitEditedSplits()
        {
            dgvColumns.EndEdit();
            if (!m_splitsEdited)
            {
                return;
            }
            m_splitsEdited = false;
            ApplyEditedSplits();
        }

        public void UpdateFormatSeries(EVRALIX.EFDC.BoundaryConditions.DataSeries series)
        {
            if (changeformat)
            {
                if (EVRALIX.Common.SystemHelpers.DialogService.Show(
                    "Apply current data series format for all data series?", "Change data series format",
                     MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                {
                    foreach (EVRALIX.EFDC.BoundaryConditions.DataSeries df in this.Data)
                    {
                        df.TimeFormat = series.TimeFormat;
                        df.TimePrec = series.TimePrec;
                        df.Formats = series.Formats is null ? null : EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(series.Formats);
                    }
                }
                changeformat = false;
            }

        }
        #region value change event
        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            GetData(m_active);
        }
        #endregion

        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.U) // CTRL+U
            {
                if (EVRALIX.Common.SystemHelpers.DialogService.Show(
                    EVRALIX.EFDC.Constants.SeriesUndoResetConfirmation,
                    EVRALIX.EFDC.EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question)
                    .Equals(System.Windows.Forms.DialogResult.Yes))
                {
                    // undo all edit: the snapshot's rows replace the table's rows. They are added
                    // before the edited rows are removed, so the grid never empties and keeps its
                    // new row.
                    int edited = m_table.Rows.Count;
                    foreach (System.Data.DataRow originalRow in dtOriginalSeries.Rows)
                    {
                        m_table.ImportRow(originalRow);
                    }
                    while (edited-- > 0) m_table.Rows.RemoveAt(0);
                    txtTotal.Text = m_table.Rows.Count.ToString();
                }
            }
            if (e.Control && e.KeyCode == Keys.F) // CTRL+F
            {
                frmDataSearch frm = new frmDataSearch();
				bool nofind = false;
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == System.Windows.Forms.DialogResult.OK)
                {
                    double doubleSearch = 0;
                    double.TryParse(frm.strFind, out doubleSearch);
                    for (int i = 0; i < this.dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < this.dgvData.ColumnCount; j++)
                        {
                            if (this.dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double doubleValue = 0;
                                double.TryParse(this.dgvData.Rows[i].Cells[j].Value.ToString(), out doubleValue);
                                if (doubleValue == doubleSearch)
                                {
									nofind = true;
									this.dgvData.Rows[i].Cells[j].Style.BackColor = System.Drawing.Color.Black;
                                    this.dgvData.Rows[i].Cells[j].Style.ForeColor = System.Drawing.Color.White;
                                    break;
                                }
                            }
                        }
                    }
					if (!nofind)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.StringNotFound, EVRALIX.EFDC.EE_Config.ApplicationName());
                    }
                }
            }
            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch frm = new frmDataSearch();
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == System.Windows.Forms.DialogResult.OK)
                {
                    double doubleSearch = 0;
                    double.TryParse(frm.strFind, out doubleSearch);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < this.dgvData.ColumnCount; j++)
                        {
                            if (this.dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double doubleValue = 0;
                                double.TryParse(this.dgvData.Rows[i].Cells[j].Value.ToString(), out doubleValue);
                                if (doubleValue == doubleSearch)
                                {
                                    this.dgvData.Rows[i].Cells[j].Value = frm.strReplace;
                                    if (!frm.replaceAll)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void chkMassLoading_CheckedChanged(object sender, EventArgs e)
        {
            if (m_active == null)
            {
                return;
            }
            m_active.MassLoading = chkMassLoading.Checked;
            ShowValues(m_active);
            ShowFormats(m_active);
            UpdateFormats();
        }
    }
}
