using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers.Controls
{
    /// <summary>
    ///     DataGridView with Custom Paging Implementation Function.
    /// </summary>
    public class DataGridViewWithPaging : UserControl
    {
        private int pageCount;

        #region Public Properties

        public string FirstButtonText
        {
            get
            {
                // An empty stored text means no caption was set, so the button's own designer text
                // is reported instead.
                if (_FirstButtonText == string.Empty) return btnFirst.Text;
                return _FirstButtonText;
            }
            set
            {
                _FirstButtonText = value;
                btnFirst.Text = _FirstButtonText;
            }
        }

        /// <summary>
        ///     Gets or sets the last button text.
        /// </summary>
        /// <value>The last button text.</value>
        public string LastButtonText
        {
            get
            {
                if (_LastButtonText == string.Empty) return btnLast.Text;
                return _LastButtonText;
            }
            set
            {
                _LastButtonText = value;
                btnLast.Text = _LastButtonText;
            }
        }

        /// <summary>
        ///     Gets or sets the previous button text.
        /// </summary>
        /// <value>The previous button text.</value>
        public string PreviousButtonText
        {
            get
            {
                if (_PreviousButtonText == string.Empty) return btnPrev.Text;
                return _PreviousButtonText;
            }
            set
            {
                _PreviousButtonText = value;
                btnPrev.Text = _PreviousButtonText;
            }
        }

        /// <summary>
        ///     Gets or sets the next button text.
        /// </summary>
        /// <value>The next button text.</value>
        public string NextButtonText
        {
            get
            {
                if (_NextButtonText == string.Empty) return btnNext.Text;
                return _NextButtonText;
            }
            set
            {
                _NextButtonText = value;
                btnNext.Text = _NextButtonText;
            }
        }

        /// <summary>
        ///     Gets or sets the width of the grid.
        /// </summary>
        /// <value>The width of the control.</value>
        public int ControlWidth
        {
            get
            {
                // A stored width of 0 means unset, so the grid's actual width is returned.
                if (_Width == 0) return grdView.Width;
                return _Width;
            }
            set
            {
                _Width = value;
                grdView.Width = _Width;
            }
        }

        /// <summary>
        ///     Gets or sets the height of the grid.
        /// </summary>
        /// <value>The height of the control.</value>
        public int ControlHeight
        {
            get
            {
                // A stored height of 0 means unset, so the grid's actual height is returned.
                if (_Height == 0) return grdView.Height;
                return _Height;
            }
            set
            {
                _Height = value;
                grdView.Height = _Height;
            }
        }

        /// <summary>
        ///     Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public int PageSize
        {
            get { return _PateSize; }
            set
            {
                _PateSize = value;
                // This writes to the hidden page-size box, which ShowData reads back as the size
                // actually used.
                txtPageSize.Text = string.Format("{0}", _PateSize);
            }
        }

        /// <summary>
        ///     Gets or sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        public DataTable DataSource
        {
            // Assigning this property alone does not rebind the grid. DataBind or Refresh must
            // follow.
            get { return _DataSource; }
            set { _DataSource = value; }
        }

        #endregion Public Properties

        private int _CurrentPage = 1;
        private string _FirstButtonText = string.Empty;
        private string _LastButtonText = string.Empty;
        private string _PreviousButtonText = string.Empty;
        private string _NextButtonText = string.Empty;

        private int _PateSize = 10;
        private int _Width;
        private int _Height;

        private DataTable _DataSource;

        public DataGridViewWithPaging()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <param name="dt">The dt.</param>
        private void BindGrid(DataTable dt)
        {
            try
            {
                // Columns are rebuilt from the table on every bind. The first column is 90 wide
                // and the others are 64, headers are centred and cells right-aligned.
                grdView.ColumnCount = dt.Columns.Count;
                for (var j = 0; j < dt.Columns.Count; j++)
                {
                    if (j == 0)
                    {
                        grdView.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        grdView.Columns[0].Width = 90;
                    }
                    else
                    {
                        grdView.Columns[j].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        grdView.Columns[j].Width = 64;
                    }
                    grdView.Columns[j].HeaderText = dt.Columns[j].ColumnName;
                    grdView.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
                    grdView.Columns[j].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                grdView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                // Setting RowCount before filling cells sizes the grid to exactly this page's
                // rows, so rows from a longer earlier page do not linger.
                grdView.RowCount = dt.Rows.Count;
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    // Row headers show the absolute row number across pages. For example, on page
                    // 3 at size 10 the first row is labelled 21.
                    grdView.Rows[i].HeaderCell.Value = string.Format("{0}", (_CurrentPage - 1) * PageSize + (i + 1));
                    for (var j = 0; j < dt.Columns.Count; j++)
                        grdView.Rows[i].Cells[j].Value = dt.Rows[i][j];
                }
            }
            catch
            {
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        ///     Binds the grid.
        /// </summary>
        /// <param name="dataTable">The DataTable.</param>
        public void DataBind(DataTable dataTable)
        {
            // A new table always starts at page 1 for display, and _CurrentPage is reset to match
            // so the arrow buttons move from page 1.
            _CurrentPage = 1;
            DataSource = dataTable;
            var _data = ShowData(1);
            BindGrid(_data);
        }

        #endregion Public Methods

        #region PageNavigation

        /// <summary>
        ///     Shows the data.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        private DataTable ShowData(int pageNumber)
        {
            var _TempTable = new DataTable();
            try
            {
                // The page size is re-read from the hidden page-size box on every page change. Any
                // value below 10, or text that does not parse, ends up as 10.
                int.TryParse(txtPageSize.Text, out _PateSize);
                if (_PateSize < 10) _PateSize = 10;
                // Going through the setter writes the normalised size back into txtPageSize. That
                // box's TextChanged handler calls Refresh whenever DataSource is set.
                PageSize = _PateSize;
            }
            catch
            {
                DialogService.Show("Invalid Page Size. It should be a number.", "Error Information");
                _PateSize = 10;
                PageSize = _PateSize;
            }
            // Rows are picked by position, not by key. With page size 10, page 3 covers indices 20
            // to 29, and a short final page returns whatever rows remain.
            var startIndex = PageSize * (pageNumber - 1);
            IEnumerable<DataRow> query =
                DataSource.AsEnumerable().Where(
                    (s, i) => i >= startIndex && i < startIndex + PageSize);

            // The page table copies only column names, so every column is added with the default
            // string type.
            foreach (DataColumn dColumn in DataSource.Columns)
                _TempTable.Columns.Add(dColumn.ColumnName);
            foreach (var dataRow in query)
                _TempTable.ImportRow(dataRow);

            // Integer division of the row count less one, plus one. For example, 25 rows at page
            // size 10 gives 3 and 20 rows gives 2. The same
            // formula is repeated in btnNext_Click and btnLast_Click, so all three must change
            // together.
            pageCount = (DataSource.Rows.Count - 1) / PageSize + 1;
            txtPageNo.Text = string.Format("{0}", pageNumber);
            lblPageCount.Text = string.Format(" of {0}", pageCount);
            return _TempTable;
        }

        /// <summary>
        ///     Handles the Click event of the btnFirst control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            // Clicking First while already on page 1 does nothing, so the grid is not rebound.
            if (_CurrentPage != 1)
            {
                _CurrentPage = 1;
                var _Data = ShowData(_CurrentPage);
                BindGrid(_Data);
            }
        }

        /// <summary>
        ///     Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            var _Data = ShowData(_CurrentPage);
            BindGrid(_Data);
        }

        /// <summary>
        ///     Handles the Click event of the btnPrev control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Previous never goes below page 1. At page 1 it only re-pins the counter without
            // rebinding.
            if (_CurrentPage > 1)
            {
                _CurrentPage -= 1;
                var _Data = ShowData(_CurrentPage);
                BindGrid(_Data);
            }
            else
            {
                _CurrentPage = 1;
            }
        }

        /// <summary>
        ///     Handles the Click event of the btnNext control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // The page count is recomputed from DataSource here rather than taken from pageCount.
            // DataSource must be set, or this line throws.
            var tPageCount = (DataSource.Rows.Count - 1) / PageSize + 1;
            if (_CurrentPage < tPageCount)
            {
                _CurrentPage += 1;
                var _Data = ShowData(_CurrentPage);
                BindGrid(_Data);
            }
            else
            {
                _CurrentPage = tPageCount;
            }
        }

        /// <summary>
        ///     Handles the Click event of the btnLast control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnLast_Click(object sender, EventArgs e)
        {
            var oldValue = _CurrentPage;
            // Jumps straight to the computed last page. The grid is rebound only if that differs
            // from the current page.
            _CurrentPage = (DataSource.Rows.Count - 1) / PageSize + 1;
            if (oldValue != _CurrentPage)
            {
                var _Data = ShowData(_CurrentPage);
                BindGrid(_Data);
            }
        }

        /// <summary>
        ///     Handles the TextChanged event of the txtPageSize control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void txtPageSize_TextChanged(object sender, EventArgs e)
        {
            // Page-size edits are ignored until a table has been bound, so the designer's initial
            // "0" text does not trigger a refresh.
            if (DataSource != null)
                Refresh();
        }

        /// <summary>
        ///     Handles the KeyDown event of the txtPageNo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        private void txtPageNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                // TryParse writes into _CurrentPage directly, so a failed parse leaves it at 0
                // before the else branch sets it to 1.
                if (int.TryParse(txtPageNo.Text, out _CurrentPage))
                {
                    if (_CurrentPage < 1)
                        _CurrentPage = 1;
                    else if (_CurrentPage > pageCount)
                        _CurrentPage = pageCount;
                }
                else
                    _CurrentPage = 1;

                var _Data = ShowData(_CurrentPage);
                BindGrid(_Data);
            }
        }

        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGridViewWithPaging));
            this.grdView = new System.Windows.Forms.DataGridView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnFirst = new System.Windows.Forms.ToolStripButton();
            this.btnPrev = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.txtPageNo = new System.Windows.Forms.ToolStripTextBox();
            this.lblPageCount = new System.Windows.Forms.ToolStripLabel();
            this.txtPageSize = new System.Windows.Forms.ToolStripTextBox();
            this.btnNext = new System.Windows.Forms.ToolStripButton();
            this.btnLast = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdView)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdView
            // 
            this.grdView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdView.Location = new System.Drawing.Point(0, 0);
            this.grdView.Name = "grdView";
            this.grdView.Size = new System.Drawing.Size(512, 417);
            this.grdView.TabIndex = 16;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFirst,
            this.btnPrev,
            this.toolStripLabel2,
            this.txtPageNo,
            this.lblPageCount,
            this.txtPageSize,
            this.btnNext,
            this.btnLast});
            this.toolStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip2.Location = new System.Drawing.Point(0, 392);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new System.Windows.Forms.Padding(72, 0, 1, 0);
            this.toolStrip2.Size = new System.Drawing.Size(512, 25);
            this.toolStrip2.TabIndex = 17;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btnFirst
            // 
            this.btnFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFirst.Image = ((System.Drawing.Image)(resources.GetObject("btnFirst.Image")));
            this.btnFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(23, 22);
            this.btnFirst.Text = "toolStripButton1";
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnPrev.Image")));
            this.btnPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(23, 22);
            this.btnPrev.Text = "btnPrev";
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(59, 22);
            this.toolStripLabel2.Text = "Page No: ";
            // 
            // txtPageNo
            // 
            this.txtPageNo.Name = "txtPageNo";
            this.txtPageNo.Size = new System.Drawing.Size(80, 25);
            this.txtPageNo.Text = "0";
            this.txtPageNo.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPageNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPageNo_KeyDown);
            // 
            // lblPageCount
            // 
            this.lblPageCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageCount.Name = "lblPageCount";
            this.lblPageCount.Size = new System.Drawing.Size(67, 22);
            this.lblPageCount.Text = "PageCount";
            // 
            // txtPageSize
            // 
            this.txtPageSize.Name = "txtPageSize";
            this.txtPageSize.Size = new System.Drawing.Size(10, 25);
            this.txtPageSize.Text = "0";
            this.txtPageSize.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPageSize.Visible = false;
            this.txtPageSize.TextChanged += new System.EventHandler(this.txtPageSize_TextChanged);
            // 
            // btnNext
            // 
            this.btnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(23, 22);
            this.btnNext.Text = "toolStripButton3";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnLast
            // 
            this.btnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLast.Image = ((System.Drawing.Image)(resources.GetObject("btnLast.Image")));
            this.btnLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(23, 22);
            this.btnLast.Text = "toolStripButton4";
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // DataGridViewWithPaging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.grdView);
            this.Name = "DataGridViewWithPaging";
            this.Size = new System.Drawing.Size(512, 417);
            ((System.ComponentModel.ISupportInitialize)(this.grdView)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView grdView;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton btnFirst;
        private System.Windows.Forms.ToolStripButton btnPrev;
        private System.Windows.Forms.ToolStripTextBox txtPageSize;
        private System.Windows.Forms.ToolStripTextBox txtPageNo;
        private System.Windows.Forms.ToolStripButton btnNext;
        private System.Windows.Forms.ToolStripButton btnLast;
        private System.Windows.Forms.ToolStripLabel lblPageCount;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;

        #endregion
    }
}
