/*
 * Shows a DataTable one page at a time in a DataGridView, with first, previous, next and last
 * buttons, a page-number box and a total row count. DataBind stores the table and shows page 1.
 * Each navigation path sets _CurrentPage and calls ShowData, which copies that page's rows into a
 * new table and updates the page labels and pageCount. BindGrid then fills the grid from that
 * table. Values holds the parsed numbers of the page on screen, not of the whole table, and cell
 * edits are checked to be numeric, written back to the matching DataSource row and parsed into
 * Values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.Common.SystemHelpers.Controls
{
    public partial class GridPaging : UserControl
    {
        /// <summary>
        /// One-based page number. DataBind resets it to 1, and the navigation handlers clamp it to
        /// the range of existing pages.
        /// </summary>
        private int _CurrentPage = 1;
        private string _FirstButtonText = string.Empty;
        /// <summary>
        /// A single provider for the grid; it places the numeric-value error icon beside the
        /// editing control.
        /// </summary>
        private ErrorProvider ep = new ErrorProvider();
        private string _LastButtonText = string.Empty;
        private string _PreviousButtonText = string.Empty;
        private string _NextButtonText = string.Empty;
        /// <summary>
        /// Set by each ShowData call and read by the page-number box handler to clamp typed page
        /// numbers.
        /// </summary>
        private int pageCount = 0;

        public GridPaging()
        {
            this.InitializeComponent();
        }



        /// <summary>
        /// Page size in rows. ShowData raises any value below 10 to 10 before it cuts a page.
        /// </summary>
        private int _PateSize = 10;


        /// <summary>
        /// Parsed numeric copy of the cells on the current page, indexed [row within page, column].
        /// A cell that does not parse holds 0.
        /// </summary>
        public double[,] Values;



        /// <summary>
        /// Holds the text for the First Button
        /// </summary>
        public string FirstButtonText
        {
            get
            {

                // The stored text is used only when it is non-empty. Until a value is set, or
                // after an empty string is set, the getter reports the button's own text.
                if (this._FirstButtonText == string.Empty)
                {
                    return this.btnFirst.Text;
                }
                else
                {
                    return this._FirstButtonText;
                }
            }
            set
            {
                this._FirstButtonText = value;
                this.btnFirst.Text = this._FirstButtonText;
            }
        }
        /// <summary>
        /// Holds the text for the Last Button
        /// </summary>
        public string LastButtonText
        {
            get
            {

                // Same rule as FirstButtonText, applied to the last-page button.
                if (this._LastButtonText == string.Empty)
                {
                    return this.btnLast.Text;
                }
                else
                {
                    return this._LastButtonText;
                }
            }
            set
            {
                this._LastButtonText = value;
                this.btnLast.Text = this._LastButtonText;
            }
        }
        /// <summary>
        /// Holds the text for the Previous Button
        /// </summary>
        public string PreviousButtonText
        {
            get
            {

                // Same rule as FirstButtonText, applied to the previous-page button.
                if (this._PreviousButtonText == string.Empty)
                {
                    return this.btnPrev.Text;
                }
                else
                {
                    return this._PreviousButtonText;
                }
            }
            set
            {
                this._PreviousButtonText = value;
                this.btnPrev.Text = this._PreviousButtonText;
            }
        }
        /// <summary>
        /// Holds the text for the Next Button
        /// </summary>
        public string NextButtonText
        {
            get
            {

                // Same rule as FirstButtonText, applied to the next-page button.
                if (this._NextButtonText == string.Empty)
                {
                    return this.btnNext.Text;
                }
                else
                {
                    return this._NextButtonText;
                }
            }
            set
            {
                this._NextButtonText = value;
                this.btnNext.Text = this._NextButtonText;
            }
        }

        private int _Width = 0;
        public int ControlWidth
        {
            get
            {
                // Zero means no width was set, so the grid's current width is reported instead.
                if (_Width == 0)
                    return this.grdView.Width;

                return _Width;
            }
            set
            {
                _Width = value;
                this.grdView.Width = _Width;
            }
        }

        private int _Height = 0;
        public int ControlHeight
        {
            get
            {
                // Zero means no height was set, so the grid's current height is reported instead.
                if (_Height == 0)
                    return this.grdView.Height;

                return _Height;
            }
            set
            {
                _Height = value;
                this.grdView.Height = _Height;
            }
        }

        /// <summary>
        /// Holds the page size
        /// </summary>
        public int PageSize
        {
            get
            {
                return _PateSize;
            }
            set
            {
                // The setter does no range check; ShowData applies the minimum of 10 when it
                // builds the next page.
                _PateSize = value;
            }
        }

        private DataTable _DataSource;
        public DataTable DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                // Assigning only stores the table; the grid changes on DataBind or Refresh.
                _DataSource = value;
            }
        }

        /// <summary>
        /// To bind the grid
        /// </summary>
        /// <param name="dt">The datatable</param>
        private void BindGrid(DataTable dt)
        {
            // Values is sized to this page's rows and columns, so its indices match grid rows, not
            // table rows.
            ArrayResize.Resize2D(ref Values, dt.Rows.Count, dt.Columns.Count);

            try
            {
                grdView.ColumnCount = dt.Columns.Count;

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // The first column is 90 pixels wide and the others are 64; every header is
                    // centred and every cell is right-aligned.
                    if (i == 0)
                    {
                        this.grdView.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        this.grdView.Columns[0].Width = 90;
                    }
                    else
                    {
                        this.grdView.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        this.grdView.Columns[i].Width = 64;
                    }

                    grdView.Columns[i].HeaderText = dt.Columns[i].ColumnName;
                    // Columns must be non-sortable before the selection mode below is set, because
                    // DataGridView rejects ColumnHeaderSelect while any column sorts
                    // automatically.
                    grdView.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;

                    this.grdView.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }

                this.grdView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

                // An empty page clears the grid rows instead of setting RowCount.
                if (dt.Rows.Count > 0)
                {
                    grdView.RowCount = dt.Rows.Count;

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Row headers number rows across the whole table: on page 3 with size 10,
                        // the first row shows 21.
                        grdView.Rows[i].HeaderCell.Value = string.Format("{0}", ((_CurrentPage - 1) * PageSize) + (i + 1)).ToString();

                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            grdView.Rows[i].Cells[j].Value = dt.Rows[i][j];

                            // TryParse writes 0 when the text is not a number, so such cells read
                            // as 0 in Values.
                            double.TryParse(dt.Rows[i][j].ToString(), out Values[i, j]);
                        }
                    }
                }
                else
                    grdView.Rows.Clear();
            }
            catch (Exception ex) { string msg = ex.Message; }
        }

        /// <summary>
        /// This is the public entry point. It stores the table, always shows page 1 and fills the
        /// total count. It resets _CurrentPage to 1, so the navigation buttons start from the
        /// first page.
        /// </summary>
        public void DataBind(DataTable dataTable)
        {
            DataSource = dataTable;
            _CurrentPage = 1;
            // Values is first sized to the whole table, and BindGrid then resizes it to the first
            // page.
            ArrayResize.Resize2D(ref Values, dataTable.Rows.Count, dataTable.Columns.Count);
            DataTable dt = this.ShowData(1);
            this.BindGrid(dt);
            // The total counts every row of the table, not just the rows of the page shown.
            this.txtTotal.Text = DataSource.Rows.Count.ToString();
        }


        /// <summary>
        /// To Get The Data From pageNumber
        /// </summary>
        /// <param name="pageNumber">The pageNumber</param>
        private DataTable ShowData(int pageNumber)
        {
            // The page table gets its columns by name only, so they take the DataTable default
            // column type of string.
            DataTable t = new DataTable();

            try
            {
                if (_PateSize < 10)
                    _PateSize = 10;

                PageSize = _PateSize;
            }
            catch
            {
                DialogService.Show("Invalid Page Size. It should be a number.", "Error Information");
                _PateSize = 10;
                PageSize = _PateSize;
            }

            // Page 3 at size 10 starts at row 20, and the filter keeps rows 20 to 29. A partial
            // last page keeps fewer rows.
            int startIndex = PageSize * (pageNumber - 1);

            // The index overload of Where filters by each row's position in the full table.
            IEnumerable<DataRow> rowsToDisplay = DataSource.AsEnumerable().Where((s, k) => k >= startIndex && k < startIndex + PageSize);

            foreach (DataColumn col in DataSource.Columns)
            {
                t.Columns.Add(col.ColumnName);
            }

            foreach (DataRow r in rowsToDisplay)
            {
                t.ImportRow(r);
            }

            this.txtPageNo.Text = string.Format("{0}", pageNumber);
            // The page count rounds up, with at least one page. For example, 25 rows at size 10
            // gives 3. A navigation handler reads this field only after ShowData has run.
            pageCount = ((DataSource.Rows.Count - 1) / PageSize) + 1;
            this.toolStriplblPageCount.Text = string.Format("of {0}", pageCount);

            return t;
        }
        private void btnFirst_Click(object sender, EventArgs e)
        {
            // Page 1 is rebuilt only when another page is showing.
            if (_CurrentPage != 1)
            {
                _CurrentPage = 1;
                DataTable dt = this.ShowData(_CurrentPage);
                this.BindGrid(dt);
            }
        }

        /// <summary>
        /// Rebuilds the page that _CurrentPage names; page-size and page-number changes take effect
        /// through this call.
        /// </summary>
        public void Refresh()
        {
            DataTable dt = this.ShowData(_CurrentPage);
            this.BindGrid(dt);
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // When page 1 is already showing, nothing is rebuilt.
            if (_CurrentPage > 1)
            {
                _CurrentPage--;
                DataTable dt = this.ShowData(_CurrentPage);
                this.BindGrid(dt);
            }
            else
            {
                _CurrentPage = 1;
                return;
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Uses the same page-count formula as ShowData, computed from the current table and
            // PageSize rather than read from pageCount: 25 rows at size 10 gives 3.
            int count = ((this.DataSource.Rows.Count - 1) / this.PageSize) + 1;
            if (_CurrentPage < count)
            {
                _CurrentPage++;
                DataTable dt = this.ShowData(_CurrentPage);
                this.BindGrid(dt);
            }
            else
            {
                _CurrentPage = count;
                return;
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            int old = this._CurrentPage;
            // Jumps straight to the computed last page and rebuilds only if the page changes. For
            // example, 25 rows at size 10 go to page 3.
            _CurrentPage = ((this.DataSource.Rows.Count - 1) / this.PageSize) + 1;
            if (old != _CurrentPage)
            {
                DataTable dt = this.ShowData(_CurrentPage);
                this.BindGrid(dt);
            }
        }



        private void txtPageSize_TextChanged(object sender, EventArgs e)
        {
            // Nothing is bound before DataBind, and ShowData reads DataSource's rows.
            if (this.DataSource != null)
            {
                this.Refresh();
            }
        }

        private void txtPageNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                // Parses straight into _CurrentPage; non-numeric text yields 0, which becomes 1.
                // The value is then clamped to the range 1 to pageCount, so "7" with 3 pages shows
                // page 3.
                if (!int.TryParse(this.txtPageNo.Text, out _CurrentPage))
                {
                    _CurrentPage = 1;
                }

                if (_CurrentPage < 1)
                {
                    _CurrentPage = 1;
                }

                if (_CurrentPage > pageCount)
                {
                    _CurrentPage = pageCount;
                }

                if (this.DataSource != null)
                {
                    this.Refresh();
                }
            }
        }
        private void grdView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Values is resized to the visible grid here, and r below is the row index within
            // the page being shown.
            ArrayResize.Resize2D(ref Values, this.grdView.Rows.Count, this.grdView.Columns.Count);

            // Negative indices belong to header cells and are ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                int r = e.RowIndex;
                int c = e.ColumnIndex;

                double.TryParse(grdView[e.ColumnIndex, e.RowIndex].Value.ToString(), out Values[r, c]);
            }
        }

        private void grdView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Maps the page row back to the table row: row 3 on page 2 at size 10 is table row 13.
            // The value is stored in its string form.
            int r = ((_CurrentPage - 1) * PageSize) + e.RowIndex;
            int c = e.ColumnIndex;
            DataGridViewCell cell = grdView[e.ColumnIndex, e.RowIndex];

            if (cell.Value != null)
                this.DataSource.Rows[r][c] = cell.Value.ToString();

        }

        private void grdView_CurrentCellChanged(object sender, EventArgs e)
        {

        }

        private void grdView_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void grdView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Header cells are not validated.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            double result;
            Control control = grdView.EditingControl;

            // The check runs only while an editing control exists. Non-numeric text cancels the
            // commit, so the cell stays in edit mode, and the error icon is placed at the
            // control's left side with -20 padding.
            if (control != null && !double.TryParse(e.FormattedValue.ToString(), out result))
            {
                e.Cancel = true;

                ep.SetError(control, "Numeric value required");
                ep.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
                ep.SetIconPadding(control, -20);
            }
        }
    }
}
