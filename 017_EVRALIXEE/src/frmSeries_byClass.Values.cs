/*
 * Moves one class of a concentration series between the series object and three grids: ShowValues
 * fills dgvData from a DataTable (m_table) and GetValues writes that table back, ShowFormats and
 * GetFormats do the same for the title/units/format/weight grid dgvColumns, and ShowParameters and
 * GetParameters do it for station and time parameters in dgvParam. Shared fields set elsewhere
 * choose what is touched: m_class picks the class, ColCnt the column count, and isAllClasses
 * whether other classes are patched on write-back. m_compact and m_compactSplits are decided in
 * ShowValues and must still hold when GetValues runs, since both read the table with the same
 * layout. UpdateFormats copies dgvColumns row labels onto dgvData headers, so it needs both grids
 * filled first; the OK button commits through GetData and stores the active series back into Data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Linq.Expressions;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.Data.InputDataModels.Tracers;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;


namespace EVRALIX.EE
{
	public partial class frmSeries_byClass : frmBase
	{
		/// <summary>
		/// Rebuilds m_table with a Double Time column, one Single column per series column (full
		/// view only) and a final Average column, then rebinds dgvData and sizes its columns.
		/// </summary>
		public void ShowValues(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series)
		{
			if (series == null)
			{
				return;
			}
			series.EnsureFormats();

			txtSeriesName.Text = series.Name;

			m_table = new DataTable();
			m_table.Columns.Add("Time", typeof(System.Double));
			string theSum = string.Empty;
			string theName = "";
			// In compact view the table holds only Time and Average, and Average (index 1) carries
			// the single stored value of each timestep.
			m_compact = CanCollapse(series) && !chkViewAllLayer.Checked;
			m_compactSplits = m_compact && StoresValueOnly(series);
			if (m_active != null)
			{
				ColCnt = m_active.ColCnt;
			}
			// With ColCnt = 3 this builds the names Col1..Col3 (Layer_1.. for water quality loads)
			// and the expression "Col1+Col2+Col3".
			for (int i = 1; i <= ColCnt && !m_compact; i++)
			{
				if (m_type == DataSeriesType.WaterQualityLoadSeries)
				{
					theName = string.Format("Layer_{0}", i);
				}
				else
				{
					theName = string.Format("Col{0}", i);
				}
				m_table.Columns.Add(theName, typeof(System.Single));
				theSum = theSum + (string.IsNullOrEmpty(theSum) ? "" : "+") + theName;
			}
			//*** adjust sum value
			if (m_type != DataSeriesType.LoadSeries && ColCnt > 0)
			{
				// Non-load series divide, giving "(Col1+Col2+Col3)/3"; load series keep the plain
				// sum, so their Average column holds the total. In compact view theSum is "()/n"
				// here, which is why the next test also checks m_compact.
				theSum = "(" + theSum + ")/" + ColCnt.ToString();
			}
			if (!string.IsNullOrEmpty(theSum) && !m_compact)
			{
				// The expression column recomputes itself as cells change and is read-only to the
				// user.
				m_table.Columns.Add("Average", typeof(System.Single), theSum);
			}
			else
			{
				m_table.Columns.Add("Average", typeof(System.Single));
			}
			//add data to table
			for (int i = 0; i < series.RowCnt; i++)
			{
				DataRow aRow = m_table.NewRow();
				// The formatted string is converted back into the Double column, so a time shown
				// and later written back is rounded to TimeFormat.
				aRow[0] = series.Times[i].ToString(series.TimeFormat);

				if (m_compact)
				{
					// Compact view: one value per timestep
					aRow[1] = m_compactSplits ? (float)series.WeightedValue(m_class, i) : (float)series.RowValue(m_class, i, false);
				}
				else
				{
					for (int j = 1; j <= ColCnt; j++)
					{
						// A class index beyond the first dimension of Values leaves the row's data
						// cells DBNull instead of throwing.
						if (m_class < series.Values.GetLength(0))
						{
							aRow[j] = series.Values[m_class, i, j - 1];
						}
					}
				}
				m_table.Rows.Add(aRow);
			}

			// CellSelect is set first because ColumnHeaderSelect throws while any column is
			// sortable. The switch back waits until every column is NotSortable.
			dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
			// A new row the grid began (current cell on it) is cancelled before rebinding; left
			// pending, the grid shows the next table one record short.
			if (dgvData.DataSource != null) dgvData.BindingContext[dgvData.DataSource].CancelCurrentEdit();
			dgvData.DataSource = m_table;

			//set display orders
			for (int i = 0; i < dgvData.ColumnCount; i++)
			{
				// Puts the displayed order back to the table order.
				dgvData.Columns[i].DisplayIndex = i;
			}
			int theWidth = 0;
			DataGridViewCellStyle headerStyle = dgvData.ColumnHeadersDefaultCellStyle;
			int MaxWidth = Int32.MinValue;
			for (int i = 0; i < dgvData.ColumnCount; i++)
			{
				// Each column is at least 100 px wide, wider when its header text needs more.
				theWidth = Math.Max(100, CustomDraw.GetTextWidth(dgvData.Columns[i].HeaderText, headerStyle));
				dgvData.Columns[i].Width = theWidth;

				if (i > 0 && i < dgvData.ColumnCount - 1)
				{
					// exclude first and last columns
					if ((series.Formats != null && i - 1 < series.Formats.Length ? series.Formats[i - 1] : "F3").ToUpper().IndexOf("E") > 0)
					{
						dgvData.Columns[i].Width += 20;
					}
					// MaxWidth covers only data columns, not Time or Average.
					MaxWidth = Math.Max(MaxWidth, dgvData.Columns[i].Width);
				}
				dgvData.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			// A click selects its cell (the row the Insert items insert at), a header its column.
			dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
			dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

			// In compact view no column lies between the first and last, so MaxWidth stays at
			// Int32.MinValue and Average keeps its own width.
			if (MaxWidth != Int32.MinValue)
			{
				//setting width For the average column
				dgvData.Columns[dgvData.ColumnCount - 1].Width = MaxWidth;
			}
			txtTotal.Text = m_table.Rows.Count.ToString();
		}
		/// <summary>
		/// Copies the table back into the series; rows are matched to series rows by position after
		/// all-empty rows are dropped.
		/// </summary>
		public void GetValues(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series)
		{
			if (series == null || m_table == null)
			{
				return;
			}
			// A record the grid began for its empty last row holds no value when the current cell
			// moved off it untouched (Mono commits it to the table then): it is not a series row.
			DataRow[] rows = m_table.Rows.Cast<DataRow>().Where(r => !r.ItemArray.All(v => v is DBNull)).ToArray();
			int rowCnt = rows.Length;

			series.RowCnt = rowCnt;
			series.Name = txtSeriesName.Text.Trim();
			try
			{
				// The grid's current row, or -1 when no cell is current; only the all-classes
				// branch below uses it.
				int sRowIndex = dgvData.CurrentCell != null ? dgvData.CurrentCell.RowIndex : -1;
				// compact view: single stored value per row
				if (this.m_compact)
				{
					for (int nRowIterate = 0; nRowIterate < rowCnt; nRowIterate++)
					{
						// A row with an empty time or value is skipped, leaving that series slot
						// as it was.
						if (rows[nRowIterate][0].ToString() != "" && rows[nRowIterate][1].ToString() != "")
						{
							series.Times[nRowIterate] = (double)rows[nRowIterate][0];
							if (m_compactSplits)
							{
								series.SetWeightedValue(m_class, nRowIterate, (float)rows[nRowIterate][1]);
							}
							else
							{
								series.SetRowValue(m_class, nRowIterate, (float)rows[nRowIterate][1], false);
							}
						}
					}
					// isAllClasses applies to one write-back only, so it is cleared on this path
					// too.
					this.isAllClasses = false;
					return;
				}
				for (int nRowIterate = 0; nRowIterate < rowCnt; nRowIterate++)
				{
					if (rows[nRowIterate][0].ToString() != "")
					{
						series.Times[nRowIterate] = (double)rows[nRowIterate][0];
						for (int nColumnIterate = 0; nColumnIterate < this.ColCnt; nColumnIterate++)
						{
							if (rows[nRowIterate][(nColumnIterate + 1)].ToString() != "")
							{
								// The shown class takes the grid value; every other class is
								// rewritten only at the current row, from its neighbours: row 0
								// copies row 1, the last row copies the one before, and a middle
								// row takes their mean, e.g. neighbours 2 and 4 give 3.
								if (this.isAllClasses)
								{
									for (int nClassIterate = 0; nClassIterate < series.ClassCnt; nClassIterate++)
									{
										if (nClassIterate == this.m_class)
										{
											 series.Values[nClassIterate, nRowIterate, nColumnIterate] = (float)rows[nRowIterate][(nColumnIterate + 1)];
										}
										else if (sRowIndex >= 0)
										{
											if (sRowIndex == 0)
											{
												 series.Values[nClassIterate, sRowIndex, nColumnIterate] = series.Values[nClassIterate, sRowIndex + 1, nColumnIterate];
											}
											else if (sRowIndex == (rowCnt - 1))
											{
												 series.Values[nClassIterate, sRowIndex, nColumnIterate] = series.Values[nClassIterate, sRowIndex - 1, nColumnIterate];
											}
											else
											{
												 series.Values[nClassIterate, sRowIndex, nColumnIterate] = (series.Values[nClassIterate, (sRowIndex - 1), nColumnIterate] + series.Values[nClassIterate, (sRowIndex + 1), nColumnIterate]) / 2f;
											}
										}
									}
								}
							   else
								{
									series.Values[this.m_class, nRowIterate, nColumnIterate] = (float)rows[nRowIterate][(nColumnIterate + 1)];
								}
							}
						}
					}
				}
				if (this.isAllClasses)
				{
					this.isAllClasses = false;
				}
			}
			catch (Exception ex)
			{
				// An exception is reported and swallowed, so rows written before it stay in the
				// series.
				Sentry.SentrySdk.CaptureException(ex);
			}
		}
		/// <summary>
		/// Fills dgvColumns with a time row (row 0) and one row per series column, plus a Weight
		/// column when the class has a layer split.
		/// </summary>
		public void ShowFormats(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series)
		{
			if (series == null)
			{
				return;
			}
			series.EnsureFormats();

			// The handler is detached and m_ready cleared so filling cells here does not run the
			// edit logic; both are restored at the end.
			dgvColumns.CellValueChanged -= new DataGridViewCellEventHandler(dgvColumns_CellValueChanged);
			dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dgvColumns.RowCount = ColCnt + 1;
			m_ready = false;
			DataGridViewCellStyle headerStyle = dgvColumns.ColumnHeadersDefaultCellStyle;
			int theWidth = Math.Max(200, CustomDraw.GetTextWidth("Title", headerStyle));
			double[] weights;
			// weights is only read below when hasSplit is true, so a null result is never indexed.
			bool hasSplit = TryGetLayerSplits(series, m_class, out weights); // layer splits, shown as weights
			bool weightEditable = hasSplit && series.IsWeighting; // weights are editable only for weighting series
			dgvColumns.ColumnCount = 3 + (hasSplit ? 1 : 0);
			dgvColumns.Columns[0].HeaderText = "Title";
			dgvColumns.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvColumns.Columns[0].Width = theWidth;
			dgvColumns.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvColumns.Columns[1].HeaderText = "Units";
			dgvColumns.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvColumns.Columns[1].Width = Math.Max(120, CustomDraw.GetTextWidth("Units", headerStyle));
			dgvColumns.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
			dgvColumns.Columns[1].ReadOnly = true;
			dgvColumns.Columns[2].HeaderText = "Format";
			dgvColumns.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvColumns.Columns[2].Width = Math.Max(120, CustomDraw.GetTextWidth("Format", headerStyle));
			dgvColumns.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
			if (hasSplit)
			{
				dgvColumns.Columns[3].HeaderText = "Weight";
				dgvColumns.Columns[3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
				dgvColumns.Columns[3].Width = Math.Max(120, CustomDraw.GetTextWidth("Weight", headerStyle));
				dgvColumns.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
				// The time row has no layer share; its weight cell just shows 1.
				dgvColumns.Rows[0].Cells[3].Value = "1";
				dgvColumns.Columns[3].ReadOnly = !weightEditable;
				toolTip1.SetToolTip(dgvColumns, weightEditable
					? "Weight: the share of each layer. Editing one re-splits the series."
					: "Weight: the share of each layer, derived from the data.");
			}
			dgvColumns.Rows[0].HeaderCell.Value = "1";
			dgvColumns.Rows[0].Cells[0].Value = series.TimeTitle;
			dgvColumns.Rows[0].Cells[1].Value = "days";
			dgvColumns.Rows[0].Cells[2].Value = series.TimeFormat;

			GetWQParID();

			//*** fecal coliform water quality series are shown in MPN/100 mL
			string theUnit = (m_type == DataSeriesType.WaterQualityLoadSeries
				&& !series.MassLoading
				&& SeriesClassCatalog.IsWqFecalColiform(m_model, m_class))
				? new UnitMPNPer100ml().Abbr
				: null;
			for (int i = 0; i < this.ColCnt; i++)
			{
				// Row headers number the grid rows from 1, so data rows are labelled 2 and up.
				dgvColumns.Rows[i + 1].HeaderCell.Value = string.Format("{0}", i + 2);
				if (m_type == DataSeriesType.WaterQualityLoadSeries)
				{
					dgvColumns.Rows[i + 1].Cells[0].Value = string.Format("Layer {0}", i + 1);
				}
				else
				{
					dgvColumns.Rows[i + 1].Cells[0].Value = series.Columns[i];
				}
				dgvColumns.Rows[i + 1].Cells[1].Value = theUnit ?? series.Units[i];
				dgvColumns.Rows[i + 1].Cells[2].Value = series.Formats[i];
				if (hasSplit && i < weights.Length)
				{
					// Editable weights show up to six decimals so a typed value survives a round
					// trip; derived ones show three.
					dgvColumns.Rows[i + 1].Cells[3].Value = string.Format(weightEditable ? "{0:0.######}" : "{0:F3}", weights[i]);
				}
			}
			dgvColumns.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
			dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			m_ready = true;

			dgvColumns.CellValueChanged += new DataGridViewCellEventHandler(dgvColumns_CellValueChanged);
		}
		/// <summary>Derive the per-layer split of a series class from its values. Returns the layer weights, or false when the series
		/// holds no consistent split across timesteps.</summary>
		private static bool TryGetLayerSplits(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series, int cls, out double[] weights)
		{
			// Each row's non-zero layers are scaled so their mean is 1, and every row with a
			// non-zero mean must give the same scaled vector.
			weights = null;
			// Mass-loading series are never treated as split.
			if (series == null || series.Values == null || series.MassLoading)
			{
				return false;
			}
			int layers = series.ColCnt;
			if (layers < 2 || cls < 0 || cls >= series.Values.GetLength(0))
			{
				return false;
			}
			if (series.Values.GetLength(2) < layers)
			{
				return false;
			}
			// Rows beyond the allocated second dimension of Values are ignored.
			int rowCnt = Math.Min(series.RowCnt, series.Values.GetLength(1));
			bool allLayersZero = true;
			for (int r = 0; r < rowCnt; r++)
			{
				double mean = 0d;
				double nz = 0d;
				for (int j = 0; j < layers; j++)
				{
					// Values under 1e-9 in size count as zero and are left out of the mean.
					if (Math.Abs(series.Values[cls, r, j]) >= 1e-9)
					{
						mean += series.Values[cls, r, j];
						nz++;
						allLayersZero = false;
					}
				}
				if (nz > 0)
				{
					mean /= nz;
				}
				// For values 2, 4, 0 the mean is 3 and k is 1/3, giving weights 0.667, 1.333, 0; a
				// negative mean keeps k at 1.
				double k = mean > 0d ? 1d / mean : 1d;
				if (weights == null)
				{
					// The first row whose mean is at least 1e-6 in size seeds the weights.
					if (Math.Abs(mean) < 1e-6)
					{
						continue; // no stored non-zero layer yet — skip
					}
					weights = new double[layers];
					for (int j = 0; j < layers; j++)
					{
						weights[j] = k * series.Values[cls, r, j];
					}
				}
				else if (mean != 0d)
				{
					for (int j = 0; j < layers; j++)
					{
						// Values 1, 2, 0 give mean 1.5, k = 0.667 and 0.667, 1.333, 0, so they
						// match the row above; any layer off by more than 1e-6 ends the search.
						if (Math.Abs(weights[j] - k * series.Values[cls, r, j]) > 1e-6)
						{
							weights = null;
							return false; // inconsistent split across timesteps
						}
					}
				}
			}
			// This also covers a series with no rows, which gets equal weights of 1.
			if (allLayersZero)
			{
				// all layers zero: equal layer shares
				weights = new double[layers];
				for (int j = 0; j < layers; j++)
				{
					weights[j] = 1d;
				}
			}
			// Weights stay null only when some value passed 1e-9 but no row's mean reached 1e-6.
			return weights != null;
		}
		/// <summary>
		/// Runs only when changeformat is set; the flag is cleared whatever the answer, so the
		/// question comes once per change.
		/// </summary>
		public void UpdateFormatSeries(DataSeries series)
		{
			//*** ask user to apply current format to all data series
			if (changeformat == true)
			{
				if (DialogService.Show("Apply current data series format for all data series?", "Change data series format",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					foreach (DataSeries ser in this.Data)
					{
						ser.TimeFormat = series.TimeFormat;
						ser.TimePrec = series.TimePrec;
						// Each series gets its own deep copy, so later edits to one series'
						// formats do not show in the others.
						ser.Formats = series.Formats == null ? null : DeepCopyByExpressionTrees.DeepClone<string[]>(series.Formats, null);
					}
				}
				changeformat = false;
			}
		}
		public void GetFormats(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series)
		{
			if (series == null)
			{
				return;
			}
			series.EnsureFormats();
			// A weighting series without factors gets a ColCnt-long array of zeros before the grid
			// is read into it.
			if (series.IsWeighting && series.Weights == null)
			{
				series.Weights = new double[ColCnt]; // weighted series always carry per-layer factors
			}
			// The fourth grid column exists only when ShowFormats found a layer split.
			bool hasWeights = series.IsWeighting && dgvColumns.ColumnCount > 3;
			if (dgvColumns.Rows.Count > 0)
			{
				series.TimeTitle = (string)dgvColumns.Rows[0].Cells[0].Value;
				series.TimeFormat = (string)dgvColumns.Rows[0].Cells[2].Value;
			}
			try
			{
				for (int i = 0; i < ColCnt; i++)
				{
					series.Columns[i] = (string)dgvColumns.Rows[i + 1].Cells[0].Value;
					series.Formats[i] = (string)dgvColumns.Rows[i + 1].Cells[2].Value;
					if (hasWeights && i < series.Weights.Length && dgvColumns.Rows[i + 1].Cells[3].Value != null)
					{
						// double.TryParse writes 0 when the text does not parse, so a bad entry
						// zeroes that weight; a null cell keeps the old factor.
						double.TryParse(dgvColumns.Rows[i + 1].Cells[3].Value?.ToString() ?? "0", out series.Weights[i]);
					}
				}
			}
			catch (Exception ex)
			{
				Sentry.SentrySdk.CaptureException(ex);
			}
			//*** update formats for all data series ***
			UpdateFormatSeries(series);
		}
		/// <summary>
		/// Update the unit and format labels of the data columns and the average column.
		/// </summary>
		public void UpdateFormats()
		{
			// These defaults apply when dgvColumns has no rows to read from.
			string theFormat = "F4";
			string theUnit = "-";
			string theStringUnit = null;

			// Tracer and zooplankton series take their unit from the class definition; with no
			// classes defined nothing is relabelled.
			if (this.m_active.Type == DataSeriesType.TracerDownstreamBC)
			{
				if (this.m_model.TracerModule.Classes.Count == 0)
				{
					return;
				}
				theStringUnit = this.m_model.TracerModule.Classes[this.m_class].Unit?.Abbr;
			}
			else if (this.m_active.Type == DataSeriesType.ZooplanktonBC)
			{
				if (this.m_model.WQModule.SubModules.Zoop.Classes.Count == 0)
				{
					return;
				}
				theStringUnit = this.m_model.WQModule.SubModules.Zoop.Classes[this.m_class].UnitLabel;
			}
			else if (this.m_type == DataSeriesType.WaterQualityLoadSeries && this.m_active.MassLoading)
			{
				//*** mass loading ***
				Units[] waterQualityLoadLabel;
				// Class index 16 gets kmol/day rather than kg/day.
				if (this.m_class == 16)
				{
					waterQualityLoadLabel = new Units[]
					{
						new UnitMassFluxKiloMolPerDay(),
						new UnitMassFluxKiloMolPerDay(),
					};
				}
				// fecal coliform loads are MPN/day, not kg/day
				else if (SeriesClassCatalog.IsWqFecalColiform(m_model, this.m_class))
				{
					waterQualityLoadLabel = new Units[]
					{
						new UnitMassFluxMPNPerDay(),
						new UnitMassFluxMPNPerDay(),
					};
				}
				else
				{
					waterQualityLoadLabel = new Units[]
					{
						new UnitMassFluxKgPerDay(),
						new UnitMassFluxKgPerDay(),
					};
				}
				// Mass-loading labels are also stored in m_units; the grid shows the unit's Name
				// here, where the other branches show an abbreviation.
				this.m_units = waterQualityLoadLabel;
				theStringUnit = waterQualityLoadLabel[0].Name;
			}
			if (theStringUnit != null)
			{
				// Detached so writing the unit cells does not count as a user edit.
				dgvColumns.CellValueChanged -= new DataGridViewCellEventHandler(dgvColumns_CellValueChanged);
				for (int i = 1; i < this.dgvColumns.RowCount; i++)
				{
					this.dgvColumns.Rows[i].Cells[1].Value = theStringUnit;

				}
				dgvColumns.CellValueChanged += new DataGridViewCellEventHandler(dgvColumns_CellValueChanged);
			}
			int aIndex;
			// Grid row i labels dgvData column i, with row 0 for Time. With three columns, rows 0
			// to 3 label Time and Col1 to Col3; in compact view row 1 lands on Average and is
			// overwritten below.
			for (int i = 0; i < this.dgvColumns.RowCount && i < this.dgvData.ColumnCount; i++)
			{
				theUnit = (string)this.dgvColumns.Rows[i].Cells[1].Value;
				this.dgvData.Columns[i].HeaderCell.Value = string.Concat(this.dgvColumns.Rows[i].Cells[0].Value?.ToString(), "\n(", theUnit, ")");
				theFormat = (string)this.dgvColumns.Rows[i].Cells[2].Value;
				this.dgvData.Columns[i].DefaultCellStyle.Format = theFormat;
			}
			//**** average
			aIndex = this.dgvData.ColumnCount - 1;
			if (m_active.Type == DataSeriesType.TracerDownstreamBC && 
				this.m_model.TracerModule !=null)
			{
				TracerClass tc = this.m_model.TracerModule.Classes[this.m_class];
				this.dgvData.Columns[aIndex].HeaderCell.Value = string.Concat("Average\n(",  tc.Unit?.Abbr , ")");
			}
			else if (m_active.Type == DataSeriesType.ZooplanktonBC)
			{				
				ZooplanktonClass zc = this.m_model.WQModule.SubModules.Zoop.Classes[this.m_class];
				this.dgvData.Columns[aIndex].HeaderCell.Value = string.Format("Average\n({0})", zc.UnitLabel);
			}
			else
			{				
				this.dgvData.Columns[aIndex].HeaderCell.Value = string.Concat("Average\n(", theUnit, ")");
			}
			// Average takes the format and, in the default branch, the unit of the last row read
			// in the loop above.
			this.dgvData.Columns[aIndex].DefaultCellStyle.Format = theFormat;
		}
		/// <summary>
		/// Rebuilds the parameter table in a fixed row order; GetParameters reads the same rows by
		/// index 0 to 6.
		/// </summary>
		public void ShowParameters(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series)
		{
			if (series == null)
			{
				return;
			}
			m_params = new DataTable();

			//*** set columns
			m_params.Columns.Add(new DataColumn("Name", typeof(string)));
			m_params.Columns.Add(new DataColumn("Value", typeof(string)));

			//*** rows/value
			m_params.Rows.Add(new object[] { "Longitude (deg.)", GeoreferencedCoordinateText.FormatGeographic(series.Station.Longitude) });
			m_params.Rows.Add(new object[] { "Latitude (deg.)", GeoreferencedCoordinateText.FormatGeographic(series.Station.Latitude) });
			m_params.Rows.Add(new object[] { "X (m)", series.Station.X.GetValueOrDefault().ToString(Settings.LengthFormat) });
			m_params.Rows.Add(new object[] { "Y (m)", series.Station.Y.GetValueOrDefault().ToString(Settings.LengthFormat) });
			m_params.Rows.Add(new object[] { "Time Scale (sec.)", series.TimeScale.ToString(Settings.TimeFormat) });
			m_params.Rows.Add(new object[] { "Time Offset (sec.)", series.TimeOffset.ToString(Settings.TimeFormat) });
			m_params.Rows.Add(new object[] { "Invalid Flag", series.InvalidFlag.ToString() });

            // As in ShowValues, CellSelect is set before binding and FullColumnSelect only after
            // every column is NotSortable.
            dgvParam.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dgvParam.DataSource = m_params;
			

			for (int i = 0; i < dgvParam.ColumnCount; i++)
			{
				dgvParam.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			dgvParam.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
			dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			//**** auto size columns/row
			DataGrid.AutoSize(dgvParam);
		}
		/// <summary>
		/// The series is not checked for null here; any failure, including a null series, is
		/// reported and swallowed.
		/// </summary>
		public void GetParameters(EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries series)
		{
			try
			{
				// Lat/long and X/Y edits are kept in sync using the model's UTM zone.
				series.Station = GeoreferencedCoordinateText.ApplyEdits(series.Station,
					dgvParam.Rows[0].Cells[1].Value?.ToString(), dgvParam.Rows[1].Cells[1].Value?.ToString(),
					dgvParam.Rows[2].Cells[1].Value?.ToString(), dgvParam.Rows[3].Cells[1].Value?.ToString(),
					Settings.LengthFormat, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
				// The current value is passed as the second argument to each parse call, and an
				// empty cell is parsed as "0".
				series.TimeScale = Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale);
				series.TimeOffset = Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset);
				series.InvalidFlag = Parse.ParseFltSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", series.InvalidFlag);
			}
			catch (Exception ex)
			{
				Sentry.SentrySdk.CaptureException(ex);
			}

		}
		#region Rows Header
		private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			CustomDraw.DataGridViewRowID((DataGridView)sender, e);
		}
		#endregion
		/// <summary>
		/// m_origin and the Data entry are replaced only when GetData succeeds, but UpdateNCSER
		/// runs and the dialog closes with OK either way.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			Cursor.Current = (Cursors.WaitCursor);
			if (m_active != null && GetData(m_active) && Data != null)
            {
				if (Data.Count > 0 && m_index < Data.Count)
				{
					Data[m_index] = m_active;
				}
				m_origin = Data;
			}
			m_model.UpdateNCSER();
			Cursor.Current = Cursors.Default;
			DialogResult = DialogResult.OK;
		}
		
		#region Tool Bar
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The formats tab (index 1) has no rows to insert or delete; the toolbar is off from
			// tab 2 on and whenever there is no series.
			if (tabControl1.SelectedIndex == 1)
			{
				btnInsert.Enabled = false;
				btnDelete.Enabled = false;
			}
			else
			{
				btnInsert.Enabled = true;
				btnDelete.Enabled = true;
			}
			toolStrip1.Enabled = (tabControl1.SelectedIndex < 2 && Data?.Count > 0);
		}
		private void btnParam_Click(object sender, EventArgs e)
		{
			if (m_active == null)
			{
				return;
			}
			frmDataParam np = new frmDataParam();
			np.ShowValues(m_active);
			Utilities.SetControlCenter(m_parent, np);
			np.ShowDialog(m_parent);
			// Reselects the combo box entry by the active series' name once the parameter dialog
			// closes.
			cbxDataSeries.SelectedValue = m_active.Name;
		}
		private void btnCopy_Click(object sender, EventArgs e)
		{
			// Tab 0 copies the data grid and tab 1 the formats grid; other tabs copy nothing.
			if (tabControl1.SelectedIndex == 0)
			{
				DataGrid.CopyToClipboard(dgvData);
			}
			else if (tabControl1.SelectedIndex == 1)
			{
				DataGrid.CopyToClipboard(dgvColumns);
			}
		}
		private void btnPaste_Click(object sender, EventArgs e)
		{
			if (tabControl1.SelectedIndex == 0)
			{
				DataGrid.PasteFromClipboard(dgvData, m_table);
			}
			else if (tabControl1.SelectedIndex == 1)
			{
				DataGrid.PasteFromClipboard(dgvColumns, m_params);
			}
		}
		#endregion
		
	}
    
}
