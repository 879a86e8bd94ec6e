/*
 * A dialog that lets the user map each column of a data series to a numbered field of a file line
 * and give each a conversion factor. A caller sets m_series and calls ShowValue, which builds a
 * four-field table (check, title, column number, factor), binds it to dgvColumns and fills
 * dgvPreview from the sample fields in m_items. On OK, btnOK_Click requires at least one ticked
 * row with a title, then hands the bound table to the caller through Datatable and closes with
 * DialogResult.OK. When a previous mapping table is passed in, its column numbers seed the new
 * rows and every row starts ticked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.Data;


namespace EVRALIX.EE
{
    public class frmImportMultiCol : frmBase
    {

        /// <summary>
        /// Must be assigned before ShowValue; its ColCnt, Columns and Units give one mapping row
        /// per series column.
        /// </summary>
        public EFDC_DataSeries m_series;
        private Dictionary<int, int> m_dict;
        private DataTable m_datatable;
        public string m_file;
        private int m_row;
        /// <summary>
        /// Fields of one sample line from the file; their count sets how many column numbers the
        /// combo offers and how many preview columns appear.
        /// </summary>
        private string[] m_items;
        public string m_pattern = "";
        protected string[]? m_ascii = null;
        public DataTable Datatable;
        private IContainer components;
        private DataGridView dgvColumns;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox5;
        private DataGridView dgvPreview;

        public frmImportMultiCol()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }



        /// <summary>
        /// Only stores its arguments; the grids are filled when ShowValue is called.
        /// </summary>
        public frmImportMultiCol(string[] items, string file, ref Dictionary<int, int> dict)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.m_items = items;
            this.m_file = file;
            this.m_dict = dict;
        }

        /// <summary>
        /// The previous mapping table is read row by row with the series column index, so it needs
        /// at least ColCnt rows or ShowValue stops at its catch.
        /// </summary>
        public frmImportMultiCol(string[] items, string file, ref DataTable datatable)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.m_items = items;
            this.m_file = file;
            this.m_datatable = datatable;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool valid = false;
            // A row counts only if its title cell (index 1) is not blank and its checkbox (index
            // 0) is ticked; the first such row ends the search.
            for (int r = 0; r < this.dgvColumns.Rows.Count; r++)
            {
                if (dgvColumns.Rows[r].Cells[1].Value != null && dgvColumns.Rows[r].Cells[1].Value.ToString().Trim() != "" && (bool)dgvColumns.Rows[r].Cells[0].Value)
                {
                    valid = true;
                    break;
                }

            }
            if (!valid)
            {
                DialogService.Show("Please choose at least one column to import", "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The grid's DataSource is the table built in ShowValue, so the user's ticks, combo
            // choices and factors are read back from it here.
            m_datatable = (DataTable)dgvColumns.DataSource;
            this.DialogResult = DialogResult.OK;
            Datatable = m_datatable;
        }

        public void ShowValue()
        {
            int iValue = 0;
            try
            {
                // Without this the binding would add its own columns beside the four below, which
                // attach to table fields by DataPropertyName.
                dgvColumns.AutoGenerateColumns = false;
                DataTable dtDataList = new DataTable();
                dtDataList.Columns.Add("Check", typeof(Boolean));
                dtDataList.Columns.Add("Title", typeof(string));
                dtDataList.Columns.Add("Column", typeof(string));
                dtDataList.Columns.Add("Conv_factor", typeof(string));
                DataGridViewComboBoxColumn colListbox;
                DataGridViewTextBoxColumn colTitle, colConv;
                GridViewCheckBoxColumn colCheck;
                for (int i = 0; i < m_series.ColCnt; i++)
                {
                    string title = string.Format("{0} ({1})", m_series.Columns[i], m_series.Units[i]);
                    if (m_datatable != null)
                    {
                        // Field 2 of the old table holds the chosen file column; a stored "3" puts
                        // 3 in the Column field, so the combo shows file column 3.
                        iValue = Utilities.ParseInt(m_datatable.Rows[i][2]?.ToString(), 0, "");
                        dtDataList.Rows.Add(new object[] { true, title, iValue, 1 });
                    }
                    else    
                        dtDataList.Rows.Add(new object[] { false, title, 1, 1 });

                }
                //Choose Item List
                colListbox = new DataGridViewComboBoxColumn();
                List<string> list = new List<string>();
                this.m_row = this.m_items.Length;
                // Choices are 1-based: a sample line of four fields gives "1" to "4", matching the
                // preview headers "Column 1" to "Column 4".
                for (int i = 1; i <= this.m_row; i++)
                {
                    list.Add(i.ToString());
                }
                colListbox.DataSource = list;
                colListbox.HeaderText = "Data Column";
                colListbox.DataPropertyName = "Column";

                //Title
                colTitle = new DataGridViewTextBoxColumn();
                colTitle.HeaderText = "Title";
                colTitle.DataPropertyName = "Title";

                //Conversion Factor
                colConv = new DataGridViewTextBoxColumn();
                colConv.HeaderText = "Conversion Factor";
                colConv.DataPropertyName = "Conv_factor";

                // check
                colCheck = new GridViewCheckBoxColumn();
                colCheck.DataPropertyName = "Check";

                this.dgvColumns.DataSource = dtDataList;
                // This order fixes the indices used elsewhere: 0 checkbox, 1 title, 2 file column,
                // 3 factor.
                this.dgvColumns.Columns.AddRange(new DataGridViewColumn[] { colCheck, colTitle, colListbox, colConv });
                this.dgvColumns.Columns[0].Width = 40;
                this.dgvColumns.Columns[1].Width = 80;
                this.dgvColumns.Columns[2].Width = 80;
                // With a previous table, the checkbox cells are set again after binding so each
                // row shows ticked.
                for (int i = 0; i < m_series.ColCnt; i++)
                {
                    if (m_datatable != null)
                    {
                        Utilities.ParseBool(m_datatable.Rows[i][0]?.ToString(), false, "");
                        dgvColumns.Rows[i].Cells[0].Value = true;
                    }
                }
                Control oControl = new CheckBox();
                oControl.Size = new Size(15, 15);
                oControl.BackColor = System.Drawing.Color.Transparent;
                oControl.Padding = new System.Windows.Forms.Padding(0);
                oControl.Margin = new System.Windows.Forms.Padding(0);
                oControl.Text = "";

                PreviewData();
            }
            catch (Exception err)
            {
                // Errors are only written to the console, so the dialog still opens with whatever
                // was built before the failure.
                Console.WriteLine("Error: {0}", err.Message);
            }

        }

        private void frm_ImportMultipleColumnDataSeries_Load(object sender, EventArgs e)
        {
        }

        private void PreviewData()
        {
            // An empty sample line clears the preview; otherwise it shows one row with one cell
            // per field.
            if (m_items.Length > 0)
            {
                dgvPreview.RowCount = 1;
                dgvPreview.ColumnCount = m_items.Length;
                for (int i = 0; i < m_items.Length; i++)
                {
                    dgvPreview.Columns[i].HeaderCell.Value = string.Format("Column {0}", i + 1);
                    dgvPreview.Rows[0].Cells[i].Value = m_items[i];
                }
            }
            else
                dgvPreview.RowCount = 0;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Opens the whole file in Notepad when the path exists and does nothing otherwise.
            if (File.Exists(m_file))
            {
                Process.Start("notepad.exe", m_file);
            }
        }

        private void dgvPreview_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling the event stops the grid from showing its default error dialog for a bad
            // cell value.
            e.Cancel = true;
        }

        private void dgvColumns_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A seeded column number such as 0 is not among the combo's "1".."n" choices and
            // raises this event; it is swallowed rather than shown.
            e.Cancel = true;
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
        /// Cancel closes the dialog through its DialogResult, and OK is the AcceptButton, so Enter
        /// runs btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            this.dgvColumns = new DataGridView();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.groupBox5 = new GroupBox();
            this.dgvPreview = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)this.dgvColumns).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvPreview).BeginInit();
            this.SuspendLayout();
            // 
            // dgvColumns
            // 
            this.dgvColumns.AllowUserToAddRows = false;
            this.dgvColumns.AllowUserToDeleteRows = false;
            this.dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvColumns.Location = new Point(6, 12);
            this.dgvColumns.Name = "dgvColumns";
            this.dgvColumns.Size = new Size(407, 195);
            this.dgvColumns.TabIndex = 0;
            this.dgvColumns.DataError += dgvColumns_DataError;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(338, 305);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(254, 305);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.dgvPreview);
            this.groupBox5.Location = new Point(3, 213);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(413, 86);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Data Preview";
            // 
            // dgvPreview
            // 
            this.dgvPreview.AllowUserToAddRows = false;
            this.dgvPreview.AllowUserToDeleteRows = false;
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = SystemColors.Control;
            dataGridViewCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvPreview.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.dgvPreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPreview.Dock = DockStyle.Fill;
            this.dgvPreview.Location = new Point(3, 16);
            this.dgvPreview.Name = "dgvPreview";
            this.dgvPreview.Size = new Size(407, 67);
            this.dgvPreview.TabIndex = 0;
            this.dgvPreview.DataError += new DataGridViewDataErrorEventHandler(this.dgvPreview_DataError);
            // 
            // Frm_ImportMultipleColumnDataSeries
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(421, 345);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgvColumns);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmImportMultiCol";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import Multiple Columns from File";
            this.Load += new EventHandler(this.frm_ImportMultipleColumnDataSeries_Load);
            ((System.ComponentModel.ISupportInitialize)this.dgvColumns).EndInit();
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.dgvPreview).EndInit();
            this.ResumeLayout(false);

        }
    }
}
