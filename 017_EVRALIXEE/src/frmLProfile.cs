using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data;

using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EFDCChart = EVRALIX.EE.EFDCChart;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        protected EFDC.Model m_model;
        protected EFDC.Model m_modelCompare;
        public System.Collections.Generic.List<Cell> ListCells
        {
            get { return m_listCells; }
            set { m_listCells = value; }
        }
        ChartFieldBinding m_binding;

        public string Drapefile
        {
            get { return m_drapefile; }
            // The setter also copies the path into the text box, so the two stay in step.
            set
            {
                m_drapefile = value;
                this.txtDrape.Text = m_drapefile;
            }
        }
        public System.Collections.Generic.List<ChartProfile> Profiles
        {
            get { return m_profiles; }
            set { m_profiles = value; }
        }
        EVRALIX.EFDC.Parameter.Parameter m_par;
        
        private EFDCChart m_chart;
        public int SelPrf = -1;
        public bool isLoadLayout = false;
        private int m_shownLPOpt;
        private int m_shownIJin;
        private string m_shownDrapefile;
        private List<Cell> m_shownCells;
        protected EVRALIX.EFDC.ModelManager m_manager;
        protected double[] m_Times;
        protected double m_time;
        protected int m_timeIdx;
        protected bool m_update;
        protected EVRALIX.Common.Enums.Group m_group;
        public double[] TimeArray;
        private List<SelCell> SelCells;
        public bool is2DVPlot;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpProfile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtDrape;
        private System.Windows.Forms.NumericUpDown nudIJ;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rdbUseJ;
        private System.Windows.Forms.RadioButton rdbUseI;
        private System.Windows.Forms.RadioButton rdbFile;
        private System.Windows.Forms.GroupBox grpList;
        private System.Windows.Forms.ListBox lstParam;
        private System.Windows.Forms.GroupBox grpParams;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private ucParameterOptions ucParamOpts;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.CheckBox chkFixedTime;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox grpLPTTime;
        private System.Windows.Forms.RadioButton rdbTimeCurrentPos;
        private System.Windows.Forms.RadioButton rdbTimeRecent;
        private System.Windows.Forms.RadioButton rdbTimeTrack;
        private System.Windows.Forms.RadioButton rdbTimeEntireTracktoCurrent;
        private System.Windows.Forms.TextBox txtTimeLength;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.GroupBox grpLPTOptions;
        private System.Windows.Forms.TextBox txtLPTToleranceWid;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkTolWid;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkSameGrid;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.CheckBox chkCompareModel;
        private System.Windows.Forms.ComboBox cbxCompareModel;
        private System.Windows.Forms.Label lblModels;
        private System.Windows.Forms.ComboBox cbxCompareOptions;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkTimeCurrentPos;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.RadioButton rdbSelectedCells;
        private System.Windows.Forms.GroupBox grpListCells;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripButton2;
        private System.Windows.Forms.ToolStripTextBox txtCellCnt;
        private System.Windows.Forms.DataGridView dgvCells;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColL;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColI;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJ;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;


        private void dgvCells_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count < 1 || bloading) return;
            DataGridViewRow row = dgvCells.Rows[e.RowIndex];

            // Set before the other columns are written, so the CellValueChanged events raised by
            // those writes return at the guard instead of re-entering this handler.
            bloading = true;
            if (e.ColumnIndex == row.Cells["ColL"].ColumnIndex)
            {
                if (m_model == null) return;
                // L is shown 1-based and the grid index is 0-based. For example, L "5" looks up
                // Grid.Cell(4). Text that does not parse becomes 0, so the lookup uses index -1.
                int iLCell = row.Cells["ColL"].Value == null ? 0 : (Parse.ParseInt(row.Cells["ColL"].Value.ToString(), 0) - 1);
                Cell cell = m_model.Grid.Cell(iLCell);
                if (cell == null)
                {
                    row.Cells["ColI"].Value = 0; row.Cells["colJ"].Value = 0; row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColI"].Value = cell.Col; row.Cells["colJ"].Value = cell.Row; row.Cells["colUse"].Value = true;
                }
            }
            else if (e.ColumnIndex == row.Cells["ColI"].ColumnIndex)
            {
                if (m_model == null) return;
                int iCell = row.Cells["ColI"].Value == null ? 0 : Parse.ParseInt(row.Cells["ColI"].Value.ToString(), 0);
                int jCell = row.Cells["colJ"].Value == null ? 0 : Parse.ParseInt(row.Cells["colJ"].Value.ToString(), 0);
                Cell cell = m_model.Grid.Cell(iCell, jCell);
                if (cell == null)
                {
                    row.Cells["ColL"].Value = 0; row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = cell.ID + 1; row.Cells["colUse"].Value = true; ;
                }
            }
            else if (e.ColumnIndex == row.Cells["colJ"].ColumnIndex)
            {
                if (m_model == null) return;
                int iCell = row.Cells["ColI"].Value == null ? 0 : Parse.ParseInt(row.Cells["ColI"].Value.ToString(), 0);
                int jCell = row.Cells["colJ"].Value == null ? 0 : Parse.ParseInt(row.Cells["colJ"].Value.ToString(), 0);
                Cell cell = m_model.Grid.Cell(iCell, jCell);
                if (cell == null)
                {
                    row.Cells["ColL"].Value = 0; row.Cells["colUse"].Value = false;
                }
                else
                {
                    row.Cells["ColL"].Value = cell.ID + 1; row.Cells["colUse"].Value = true; ;
                }
            }
            // The first column is renumbered to the row position, 1-based, after every edit.
            row.Cells[0].Value = row.Index + 1;
            bloading = false;
            txtCellCnt.Text = dgvCells.RowCount.ToString();
        }
        private void dgvCells_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCells.Rows.Count == 0) return;
            // Passing true selects the cell's text, so typing replaces the old value.
            dgvCells.BeginEdit(true);
        }
        private void dgvCells_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, (DataGridViewRowPostPaintEventArgs)e);
        }
        /// <summary>
        /// EndEdit commits a value still being typed so it is included. The list has one entry per
        /// row and keeps row positions. A row gets null when Use is unchecked, when there is no
        /// model, or when L names no cell.
        /// </summary>
        private List<Cell> GridCells()
        {
            dgvCells.EndEdit();
            List<Cell> cells = new List<Cell>(m_bsCells.Count);
            foreach (SelCell row in m_bsCells)
            {
                cells.Add(row.IsUsed ? m_model?.Grid.Cell((int)row.L - 1) : null);
            }

            return cells;
        }
        /// <summary>
        /// 将剪贴板数据粘贴到指定的数据网格中。
        /// </summary>
        /// <param name="dgv">要将数据粘贴到的 DataGridView。</param>
        /// <param name="SelCells">按粘贴行数补齐的选定单元格列表，可为空。</param>
        public static void PasteFromClipboard(System.Windows.Forms.DataGridView dgv, List<SelCell> SelCells = null)
        {
            try
            {
                if (dgv.CurrentCell == null)
                {
                    return;
                }

                string text = (Clipboard.ContainsText() ? Clipboard.GetText() : "");
                string[] lines = text.Split('\n');
                int unchangedCount = 0;
                int rowIndex = dgv.CurrentCell.RowIndex;
                int columnIndex = dgv.CurrentCell.ColumnIndex;
                int selRow;
                int selCol;
                DataGridViewCell target;
                // A single clipboard line pasted over a multi-cell selection is repeated to fill
                // it. Down a column it gets one copy per selected cell. Along a row the copies are
                // appended tab-separated.
                if (lines.Length == 1 && dgv.SelectedCells.Count > 1)
                {
                    int firstRow = dgv.SelectedCells[0].RowIndex;
                    int firstCol = dgv.SelectedCells[0].ColumnIndex;
                    int maxCol = int.MinValue;
                    int minCol = int.MaxValue;
                    bool sameRow = true;
                    bool sameColumn = true;
                    for (int i = 1; i < dgv.SelectedCells.Count; i++)
                    {
                        int cellRow = dgv.SelectedCells[i].RowIndex;
                        int cellCol = dgv.SelectedCells[i].ColumnIndex;
                        if (cellRow != firstRow)
                        {
                            sameRow = false;
                        }

                        if (cellCol != firstCol)
                        {
                            sameColumn = false;
                        }

                        if (maxCol < cellCol)
                        {
                            maxCol = cellCol;
                        }

                        if (minCol > cellCol)
                        {
                            minCol = cellCol;
                        }
                    }

                    string firstLine = lines[0];
                    if (sameColumn && !sameRow)
                    {
                        lines = new string[dgv.SelectedCells.Count];
                        for (int j = 0; j < dgv.SelectedCells.Count; j++)
                        {
                            lines[j] = firstLine;
                        }
                    }

                    if (!sameColumn & sameRow)
                    {
                        for (int k = 0; k < maxCol - minCol + 1; k++)
                        {
                            text = text + "\t" + firstLine;
                        }

                        lines = text.Split('\n');
                    }
                }
                // Pasting starts at the smallest row and the smallest column among the current
                // cell and the first and last selected cells. The row and column are taken
                // separately.
                rowIndex = dgv.CurrentCell.RowIndex;
                columnIndex = dgv.CurrentCell.ColumnIndex;
                selRow = dgv.SelectedCells[0].RowIndex;
                selCol = dgv.SelectedCells[0].ColumnIndex;
                rowIndex = Math.Min(rowIndex, selRow);
                columnIndex = Math.Min(columnIndex, selCol);
                selRow = dgv.SelectedCells[dgv.SelectedCells.Count - 1].RowIndex;
                selCol = dgv.SelectedCells[dgv.SelectedCells.Count - 1].ColumnIndex;
                rowIndex = Math.Min(rowIndex, selRow);
                columnIndex = Math.Min(columnIndex, selCol);


                // The list is padded with empty entries until it has at least one per clipboard
                // line.
                if (SelCells != null)
                {
                    while (SelCells.Count < lines.Length)
                    {
                        SelCells.Add(new SelCell());
                    }
                }

                foreach (string line in lines)
                {
                    // Blank lines are skipped. Pasting stops at the last existing row, so no rows
                    // are ever added.
                    if (line.Trim().Equals(""))
                    {
                        continue;
                    }

                    if (rowIndex >= dgv.RowCount || line.Length <= 0)
                    {
                        break;
                    }

                    // Values are split on tabs or double spaces only. A single space does not
                    // separate, so "3 4" stays one value.
                    string[] values = line.Replace("\r", "").Trim().Split(new string[]
                    {
                                "  ",
                                "\t"
                    }, StringSplitOptions.RemoveEmptyEntries);
                    for (int col = 0; col < values.GetLength(0); col++)
                    {
                        if (columnIndex + col >= dgv.ColumnCount)
                        {
                            break;
                        }

                        // When row headers are visible and whole rows are selected, values shift
                        // one column right, so the first value lands in the second column.
                        if (dgv.RowHeadersVisible && dgv.SelectedRows.Count > 0 && columnIndex + col + 1 < dgv.ColumnCount)
                        {
                            target = dgv[columnIndex + col + 1, rowIndex];
                        }
                        else
                        {
                            target = dgv[columnIndex + col, rowIndex];
                        }


                        // Only writable cells that already hold a value are written.
                        // Convert.ChangeType turns the text into the column's type. Text that
                        // cannot convert throws FormatException, which is caught below, and values
                        // already written by then stay.
                        if (!target.ReadOnly && target.Value != null)
                        {
                            if (target.Value.ToString() != values[col])
                            {
                                target.Value = Convert.ChangeType(values[col], target.ValueType);
                            }
                            else
                            {
                                unchangedCount++;
                            }
                        }
                    }

                    rowIndex++;
                }

                DeleteEmptyRow(dgv);
            }
            catch (FormatException)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("The data you pasted is in the wrong format for the cell");
            }
        }

        /// <summary>
        /// Inserts a copy of the cell in the topmost selected row just above that row, so the list
        /// gains a duplicate the user can then edit.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (dgvCells.SelectedCells.Count == 0)
            {
                return;
            }

            List<int> rows = new List<int>();
            int minRow = -1;
            foreach (DataGridViewCell selectedCell in dgvCells.SelectedCells)
            {
                if (!rows.Contains(selectedCell.RowIndex))
                {
                    rows.Add(selectedCell.RowIndex);
                }

                minRow = ((minRow < 0) ? selectedCell.RowIndex : ((minRow > selectedCell.RowIndex) ? selectedCell.RowIndex : minRow));
            }

            m_listCells = GridCells();
            // A selection below the last list entry inserts nothing.
            if (minRow >= m_listCells.Count)
            {
                return;
            }

            Cell item = m_listCells[minRow];
            m_listCells.Insert(minRow++, item);
            BindCelGrid();
        }

        /// <summary>
        /// Rebuilds the list from resolved cells only. Unused rows are dropped from m_listCells,
        /// and IDs are renumbered 1..n. The field and the return value hold the same list.
        /// </summary>
        private List<SelCell> GetSelCells()
        {
            m_listCells = GetCells();
            int cnt = 0;
            if (m_listCells == null) return null;
            this.SelCells = new List<SelCell>();
            foreach (Cell cell in m_listCells)
            {
                cnt++;
                SelCell selc = new SelCell();
                selc.ID = cnt;
                selc.IsUsed = false;
                if (cell != null)
                {
                    selc.L = cell.ID + 1;
                    selc.I = cell.Col;
                    selc.J = cell.Row;
                    selc.IsUsed = true;
                }
                this.SelCells.Add(selc);
            }

            return SelCells;
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            EVRALIX.EFDC.Parameter.Parameter par = m_par;

        }

    }
}
