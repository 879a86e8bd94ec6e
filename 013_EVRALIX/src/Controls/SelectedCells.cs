/*
 * A floating WinForms panel lists the grid cells held in a model selection as editable rows and,
 * on Apply, writes the checked rows back as the selection's new objects. UpdateSelectedCells turns
 * each Cell in the selection into a numbered SelCell row, and BindGrid shows that list through a
 * BindingSource and sizes the panel to fit its columns. While rows are edited, L and the I/J pair
 * are kept in step by looking the cell up in the model's grid. Dragging the header moves the
 * panel, and dragging the footer passes mouse events to the base class's stretch methods. A
 * context menu deletes rows, and Ctrl+V pastes tab-separated clipboard text.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using DataGridViewTextBoxEditingControl = System.Windows.Forms.DataGridViewTextBoxEditingControl;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using KeyPressEventHandler = System.Windows.Forms.KeyPressEventHandler;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;

namespace EVRALIX.Controls
{
    public class SelectedCells : EvralixControl
    {
        /// <summary>
        /// After UpdateSelectedCells this refers to the same list object as m_selcells, so changes
        /// through either one show up in the other; Apply reads the rows from here.
        /// </summary>
        public List<SelCell> SelCells;

        /// <summary>
        /// Sits between m_selcells and the grid; Apply calls EndEdit on it so an edit still pending
        /// in the grid reaches the SelCell objects before they are read.
        /// </summary>
        protected BindingSource m_bs = new BindingSource();
        /// <summary>
        /// Mouse position, in the header's own coordinates, taken at mouse-down; MouseMove moves
        /// the panel by the offset from this point.
        /// </summary>
        Point m_move;
        /// <summary>
        /// True between mouse-down and mouse-up; both header dragging and footer stretching use it.
        /// </summary>
        bool ismove;
        List<SelCell> m_selcells = new List<SelCell>();
        /// <summary>
        /// Set only by UpdateSelectedCells; the cell-value handlers return early while it is null.
        /// </summary>
        private EVRALIX.EFDC.Model m_model;
        private EE_Selection m_selection;

        private IContainer components;
        private Panel pnlHeader;
        private Button btnHide;
        private Label lblCaption;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteSelectedRowsToolStripMenuItem1;
        private Panel pnlFooter;
        private Button btnCancel;
        private Button btnUpdate;
        private DataGridView dgvCells;
        private DataGridViewTextBoxColumn ColID;
        private DataGridViewTextBoxColumn ColL;
        private DataGridViewTextBoxColumn ColI;
        private DataGridViewTextBoxColumn colJ;
        private GridViewCheckBoxColumn colUse;

        /// <summary>
        /// With no model given, the grid stays empty until UpdateSelectedCells and then BindGrid
        /// are called.
        /// </summary>
        public SelectedCells()
        {
            InitializeComponent();             
            m_object = dgvCells;
            m_label = lblCaption;
            m_button = btnUpdate;
        }

        /// <summary>
        /// Fills the row list before the grid exists on screen; BindGrid must still be called once
        /// the panel is visible to show the rows.
        /// </summary>
        public SelectedCells(Model model, EE_Selection selection)
        {
            InitializeComponent(); 
            UpdateSelectedCells(model, selection);            
            m_object = dgvCells;
            m_label = lblCaption;
            m_button = btnUpdate;
        }

        public void BindGrid(Model model, EE_Selection selection)
        {
            // A hidden panel is not bound, so this must be called after Visible is set to true.
            if (!Visible) return;
            dgvCells.AutoGenerateColumns = false;
            dgvCells.TopLeftHeaderCell.Value = "No.";

            if (m_selcells != null && m_selcells.Count > 0)
            {
                m_bs.DataSource = m_selcells;
            }
            // The grid's data source is cleared first and then set again, so the grid rebuilds its
            // rows from the current contents of the list.
            dgvCells.DataSource = null;
            if (m_bs.Count > 0)
            {
                dgvCells.DataSource = null;
                dgvCells.DataSource = m_bs;
            }

            int ScrollBarSpace = 0;
            int nbrRows = 0;
            // When the vertical scroll bar is showing, its width is added so that it doesn't cover
            // the last column.
            if (DataGridView.Controls.OfType<VScrollBar>().First().Visible)
                ScrollBarSpace = SystemInformation.VerticalScrollBarWidth;

            int ColumnWidthSum = dgvCells.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
            // For example, the five visible columns are 40+50+40+40+40 = 210 pixels wide, so with
            // no scroll bar the client width becomes 214.
            ClientSize = new Size(ColumnWidthSum + ScrollBarSpace + 4, ClientSize.Height);
            // The buttons are laid out from the right edge, Cancel first and then Apply, with
            // 12-pixel gaps between them.
            btnCancel.Left = Width - btnCancel.Width - 12;
            btnUpdate.Left = btnCancel.Left - 12 - btnUpdate.Width;

        }
        /// <summary>
        /// Rebuilds the row list from scratch; objects that are not Cells are skipped and don't use
        /// up a number. For example, [cell ID 4 at col 3 row 7, a non-cell object, cell ID 9] gives
        /// row 1 with L=5, I=3, J=7, then row 2 with L=10. Every row starts checked.
        /// </summary>
        public void UpdateSelectedCells(Model model, EE_Selection selection)
        {
            int n = 0;          
            m_model = model;
            m_selection = selection;

            m_selcells.Clear();
            SelCells = m_selcells;
            List<Cell> lcell = new List<Cell>();
            foreach (var o in selection.Objects)
            {
                if (o is Cell)
                {
                    n++;
                    var c1 = o as Cell;
                    lcell.Add(c1);
                    var c = new SelCell() { ID = n, L = c1.ID + 1, I = c1.Col, J = c1.Row, IsUsed = true };
                    m_selcells.Add(c);
                }
            }
        }         
        public DataGridView DataGridView { get => dgvCells; set => dgvCells = value; }

        private void btnHide_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        /// <summary>
        /// Because the stored point and later mouse positions are in the sender's own coordinates,
        /// and the sender moves with the panel, the pointer stays on the same spot while dragging.
        /// The caption label uses the same handlers.
        /// </summary>
        private void pnlHeader_MouseDown(object sender, MouseEventArgs e)
        {
            ismove = true;
            m_move = e.Location;
        }

        private void pnlHeader_MouseMove(object sender, MouseEventArgs e)
        {
            if (ismove)
            {
                Left += e.X - m_move.X;
                Top += e.Y - m_move.Y;
            }
        }
        private void pnlHeader_MouseUp(object sender, MouseEventArgs e)
        {
            ismove = false;
        }

        /// <summary>
        /// The Apply button is wired to these footer handlers too. StartChange, DoingChange and
        /// EndChange come from the base class, and each move sets the stretch mode to control
        /// height.
        /// </summary>
        private void pnlFooter_MouseDown(object sender, MouseEventArgs e)
        {
            ismove = true;
            StartChange(sender, e);
        }

        private void pnlFooter_MouseMove(object sender, MouseEventArgs e)
        {
            if (ismove)
            {
                m_mode = StretchMode.controlheight;
                DoingChange(sender, e);
            }
        }

        private void pnlFooter_MouseUp(object sender, MouseEventArgs e)
        {
            ismove = false;
            EndChange(sender, e);
        }

      

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            m_bs.EndEdit();
            List<Object> lo = new List<object>();
            if (SelCells == null) return;
            foreach (SelCell c in SelCells)
            {
                if (!c.IsUsed) continue;
                var cell = m_model.Grid.Cell(c.I, c.J);
                lo.Add(cell);
            }
            m_selection.Objects = lo;           
            OnUpdate(this, e);
        }

        /// <summary>
        /// Kept as one static delegate so that the -= below removes exactly the instance added
        /// earlier. The grid reuses its editing control, so without the removal the handler would
        /// be attached again each time editing starts.
        /// </summary>
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);
        private void dgvCells_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= NumericCheckHandler;

            e.Control.KeyPress += NumericCheckHandler;
        }

        /// <summary>
        /// Lets through only digits and control keys. A '.' or ',' is replaced by the first
        /// character of the current culture's decimal separator and rejected if the text already
        /// contains it; for example, in a culture that uses a comma, '.' becomes ','. A minus sign
        /// is always rejected.
        /// </summary>
        static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            var textbox = sender as DataGridViewTextBoxEditingControl;
            if (textbox != null)
            {
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    e.Handled = textbox.Text.Contains(e.KeyChar);
                    return;
                }
            }
            e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
        }

        /// <summary>
        /// Copies each row's checkbox into the list by position and stops at whichever is shorter;
        /// an empty checkbox value counts as false.
        /// </summary>
        private void dvgData2SelCells(ref List<SelCell > lCells) 
        {
            for (int i = 0; i < dgvCells.Rows.Count; i++)
            {
                if (i >= lCells.Count) break;
                var r = dgvCells.Rows[i];
                lCells[i].IsUsed = (r.Cells["colUse"].Value != null ) ? (bool)r.Cells["colUse"].Value : false;                
            }
        }

        private void dgvCells_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Returns when the grid has fewer than two rows.
            if (SelCells == null || dgvCells.Rows.Count < 2) return;

            var row = dgvCells.Rows[e.RowIndex];

            if (e.ColumnIndex == row.Cells["ColL"].ColumnIndex)
            {
                if (m_model == null) return;
                // L is shown one-based, so 1 is subtracted to get the model's cell ID; for
                // example, L=5 looks up Cell(4).
                int l = ((row.Cells["ColL"].Value != null) ? Utilities.ParseInt(row.Cells["ColL"].Value.ToString(), 0) - 1 : 0);
                var cell = m_model.Grid.Cell(l);
                if (cell == null) return;

                if (!cell.Col.Equals(row.Cells["ColI"].Value)) row.Cells["ColI"].Value = cell.Col; // Mono raises CellValueChanged for an unchanged value too
                if (!cell.Row.Equals(row.Cells["colJ"].Value)) row.Cells["colJ"].Value = cell.Row;
            }
            else if (e.ColumnIndex == row.Cells["ColI"].ColumnIndex)
            {
                if (m_model == null) return;
                int i = ((row.Cells["ColI"].Value != null) ? Utilities.ParseInt(row.Cells["ColI"].Value.ToString(), 0) : 0);
                int j = ((row.Cells["colJ"].Value != null) ? Utilities.ParseInt(row.Cells["colJ"].Value.ToString(), 0) : 0);
                var cell = m_model.Grid.Cell(i, j);
                if (cell == null) return;
                // The cast to long matters because Equals on boxed values also needs the types to
                // match. The value is written only when it differs, because each write raises
                // CellValueChanged again.
                if (!((long)cell.ID + 1).Equals(row.Cells["ColL"].Value)) row.Cells["ColL"].Value = cell.ID + 1;
            }
            else if (e.ColumnIndex == row.Cells["colJ"].ColumnIndex)
            {
                if (m_model == null) return;
                int i = ((row.Cells["ColI"].Value != null) ? Utilities.ParseInt(row.Cells["ColI"].Value.ToString(), 0) : 0);
                int j = ((row.Cells["colJ"].Value != null) ? Utilities.ParseInt(row.Cells["colJ"].Value.ToString(), 0) : 0);
                var cell = m_model.Grid.Cell(i, j);
                if (cell == null) return;
                if (!((long)cell.ID + 1).Equals(row.Cells["ColL"].Value)) row.Cells["ColL"].Value = cell.ID + 1;
            }
            if (!((row.Index) + 1).Equals(row.Cells[0].Value)) row.Cells[0].Value = (row.Index) + 1;             
        }

        private void dgvCells_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {            
        }

        /// <summary>
        /// Fills cells starting at the current cell, with lines split on '\n' and fields on '\t'.
        /// It stops at the last grid row or at the first empty line, and skips columns past the
        /// last one. Only cells that are not read-only, already hold a value and differ from the
        /// pasted text are changed, and those are colored Tomato. A FormatException from the
        /// conversion stops the paste but keeps the cells already written.
        /// </summary>
        static void PasteFromClipboard(DataGridView dgv)
        {
            try
            {
                string s = Clipboard.ContainsText() ? Clipboard.GetText() : "";

                string[] lines = s.Split('\n');
                int iFail = 0;
                int iRow = dgv.CurrentCell.RowIndex;
                int iCol = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell oCell;
                foreach (string line in lines)
                {
                    if (iRow >= dgv.RowCount || line.Length <= 0) break;

                    string[] sCells = line.Split('\t');
                    for (int i = 0; i < sCells.GetLength(0); ++i)
                    {
                        if (iCol + i >= dgv.ColumnCount) break;
                        oCell = dgv[iCol + i, iRow];
                        if (!oCell.ReadOnly)
                        {
                            if (oCell.Value != null)
                            {
                                if (oCell.Value.ToString() != sCells[i])
                                {
                                    oCell.Value = Convert.ChangeType(sCells[i], oCell.ValueType);
                                    oCell.Style.BackColor = Color.Tomato;
                                }
                                else iFail++;                                
                            }
                        }
                    }
                    iRow++;
                    if (iFail > 0)
                    {
                        DialogService.Show(string.Format("{0} updates failed due to read only column setting", iFail));
                    }
                }
            }
            catch (FormatException)
            {
                DialogService.Show("The data you pasted is in the wrong format for the cell");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void dgvCells_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgvCells_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(dgvCells, e.X, e.Y);
            }
        }

        /// <summary>
        /// Collects the row of every selected cell, removes duplicates and deletes from the highest
        /// index down, so no removal shifts a row still waiting to be removed; for example, rows 1
        /// and 3 are removed as 3 then 1. The remaining rows are then renumbered and the panel
        /// resized the same way BindGrid does.
        /// </summary>
        private void deleteSelectedRowsToolStripMenuItem1_Click(object sender, EventArgs e)
        {           
            List<int> rowIndexes = dgvCells.SelectedCells.Cast<System.Windows.Forms.DataGridViewCell>()
                .Where(c => c.Selected && c.RowIndex >= 0)
                .Select(c => c.RowIndex).Distinct().OrderByDescending(i => i).ToList();
            foreach (int rowIndex in rowIndexes)
            {
                dgvCells.Rows.RemoveAt(rowIndex);
            }
            for (int i = 0; i < dgvCells.RowCount; i++)
            {
                dgvCells.Rows[i].Cells[0].Value = i + 1;
            }
            int ScrollBarSpace = 0;
            int nbrRows = 0;
            if (DataGridView.Controls.OfType<VScrollBar>().First().Visible)
                ScrollBarSpace = SystemInformation.VerticalScrollBarWidth;

            int ColumnWidthSum = dgvCells.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
            ClientSize = new Size(ColumnWidthSum + ScrollBarSpace + 4, ClientSize.Height);
        }

        /// <summary>
        /// Paste is done on key-up, when both Ctrl and V are held.
        /// </summary>
        private void dgvCells_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V)
            {
                PasteFromClipboard(this.dgvCells);
            }
        }

        private void dgvCells_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
          
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Handling DataError keeps the grid from showing its default error dialog when a typed
        /// value can't be converted to the column's type.
        /// </summary>
        private void dgvCells_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The components container owns the context menu, so disposing it releases the menu too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each grid column's DataPropertyName binds it to a SelCell property (ID, L, I, J,
        /// IsUsed). The column Name strings ColL, ColI, colJ and colUse are the keys the handlers
        /// above use, so renaming a column breaks those lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle iColumnStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle colIStyle = new DataGridViewCellStyle();
            this.pnlHeader = new Panel();
            this.btnHide = new Button();
            this.lblCaption = new Label();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.gridViewCheckBoxColumn1 = new GridViewCheckBoxColumn();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.deleteSelectedRowsToolStripMenuItem1 = new ToolStripMenuItem();
            this.pnlFooter = new Panel();
            this.btnCancel = new Button();
            this.btnUpdate = new Button();
            this.dgvCells = new DataGridView();
            this.ColID = new DataGridViewTextBoxColumn();
            this.ColL = new DataGridViewTextBoxColumn();
            this.ColI = new DataGridViewTextBoxColumn();
            this.colJ = new DataGridViewTextBoxColumn();
            this.colUse = new GridViewCheckBoxColumn();
            this.pnlHeader.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            ((ISupportInitialize)this.dgvCells).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.btnHide);
            this.pnlHeader.Controls.Add(this.lblCaption);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Margin = new Padding(4, 3, 4, 3);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(267, 30);
            this.pnlHeader.TabIndex = 5;
            this.pnlHeader.MouseDown += new MouseEventHandler(this.pnlHeader_MouseDown);
            this.pnlHeader.MouseMove += new MouseEventHandler(this.pnlHeader_MouseMove);
            this.pnlHeader.MouseUp += new MouseEventHandler(this.pnlHeader_MouseUp);
            // 
            // btnHide
            // 
            this.btnHide.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnHide.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point);
            this.btnHide.Location = new Point(237, 1);
            this.btnHide.Margin = new Padding(4, 3, 4, 3);
            this.btnHide.Name = "btnHide";
            this.btnHide.Padding = new Padding(1, 0, 0, 0);
            this.btnHide.Size = new Size(28, 28);
            this.btnHide.TabIndex = 1;
            this.btnHide.Text = "×";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new EventHandler(this.btnHide_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblCaption.Location = new Point(4, 1);
            this.lblCaption.Margin = new Padding(4, 0, 4, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(225, 28);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Selected Cells";
            this.lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            this.lblCaption.MouseDown += new MouseEventHandler(this.pnlHeader_MouseDown);
            this.lblCaption.MouseMove += new MouseEventHandler(this.pnlHeader_MouseMove);
            this.lblCaption.MouseUp += new MouseEventHandler(this.pnlHeader_MouseUp);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "ID";
            this.dataGridViewTextBoxColumn1.HeaderText = "#";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 40;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "L";
            this.dataGridViewTextBoxColumn2.HeaderText = "L";
            this.dataGridViewTextBoxColumn2.MaxInputLength = 50;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 50;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "I";
            iColumnStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = iColumnStyle;
            this.dataGridViewTextBoxColumn3.HeaderText = "I";
            this.dataGridViewTextBoxColumn3.MaxInputLength = 20;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 40;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "J";
            this.dataGridViewTextBoxColumn4.HeaderText = "J";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 40;
            // 
            // gridViewCheckBoxColumn1
            // 
            this.gridViewCheckBoxColumn1.DataPropertyName = "Use";
            this.gridViewCheckBoxColumn1.HeaderText = " ";
            this.gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            this.gridViewCheckBoxColumn1.Resizable = DataGridViewTriState.True;
            this.gridViewCheckBoxColumn1.Width = 40;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.deleteSelectedRowsToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(186, 26);
            // 
            // deleteSelectedRowsToolStripMenuItem1
            // 
            this.deleteSelectedRowsToolStripMenuItem1.Name = "deleteSelectedRowsToolStripMenuItem1";
            this.deleteSelectedRowsToolStripMenuItem1.Size = new Size(185, 22);
            this.deleteSelectedRowsToolStripMenuItem1.Text = "Delete Selected Rows";
            this.deleteSelectedRowsToolStripMenuItem1.Click += new EventHandler(this.deleteSelectedRowsToolStripMenuItem1_Click);
            // 
            // pnlFooter
            // 
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.Controls.Add(this.btnUpdate);
            this.pnlFooter.Dock = DockStyle.Bottom;
            this.pnlFooter.Location = new Point(0, 334);
            this.pnlFooter.Margin = new Padding(4, 3, 4, 3);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new Size(267, 46);
            this.pnlFooter.TabIndex = 9;
            this.pnlFooter.MouseDown += new MouseEventHandler(this.pnlFooter_MouseDown);
            this.pnlFooter.MouseMove += new MouseEventHandler(this.pnlFooter_MouseMove);
            this.pnlFooter.MouseUp += new MouseEventHandler(this.pnlFooter_MouseUp);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(174, 9);
            this.btnCancel.Margin = new Padding(6, 6, 6, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 27);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUpdate.DialogResult = DialogResult.OK;
            this.btnUpdate.Location = new Point(75, 9);
            this.btnUpdate.Margin = new Padding(6, 6, 6, 6);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(88, 27);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "&Apply";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.btnUpdate.MouseDown += new MouseEventHandler(this.pnlFooter_MouseDown);
            this.btnUpdate.MouseMove += new MouseEventHandler(this.pnlFooter_MouseMove);
            this.btnUpdate.MouseUp += new MouseEventHandler(this.pnlFooter_MouseUp);
            // 
            // dgvCells
            // 
            this.dgvCells.AllowUserToResizeRows = false;
            this.dgvCells.BackgroundColor = SystemColors.Control;
            this.dgvCells.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dgvCells.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvCells.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCells.Columns.AddRange(new DataGridViewColumn[] {
            this.ColID,
            this.ColL,
            this.ColI,
            this.colJ,
            this.colUse});
            this.dgvCells.Dock = DockStyle.Fill;
            this.dgvCells.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgvCells.Location = new Point(0, 30);
            this.dgvCells.Margin = new Padding(4, 3, 4, 3);
            this.dgvCells.Name = "dgvCells";
            this.dgvCells.RowHeadersVisible = false;
            this.dgvCells.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvCells.Size = new Size(267, 304);
            this.dgvCells.TabIndex = 10;
            this.dgvCells.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvCells_CellDoubleClick);
            this.dgvCells.CellEnter += new DataGridViewCellEventHandler(this.dgvCells_CellEnter);
            this.dgvCells.CellValueChanged += new DataGridViewCellEventHandler(this.dgvCells_CellValueChanged);
            this.dgvCells.DataError += new DataGridViewDataErrorEventHandler(this.dgvCells_DataError);
            this.dgvCells.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvCells_EditingControlShowing);
            this.dgvCells.MouseUp += new MouseEventHandler(this.dgvCells_MouseUp);
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "ID";
            this.ColID.HeaderText = "#";
            this.ColID.Name = "ColID";
            this.ColID.ReadOnly = true;
            this.ColID.Width = 40;
            // 
            // ColL
            // 
            this.ColL.DataPropertyName = "L";
            this.ColL.HeaderText = "L";
            this.ColL.MaxInputLength = 50;
            this.ColL.Name = "ColL";
            this.ColL.Width = 50;
            // 
            // ColI
            // 
            this.ColI.DataPropertyName = "I";
            colIStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.ColI.DefaultCellStyle = colIStyle;
            this.ColI.HeaderText = "I";
            this.ColI.MaxInputLength = 20;
            this.ColI.Name = "ColI";
            this.ColI.Width = 40;
            // 
            // colJ
            // 
            this.colJ.DataPropertyName = "J";
            this.colJ.HeaderText = "J";
            this.colJ.Name = "colJ";
            this.colJ.Width = 40;
            // 
            // colUse
            // 
            this.colUse.DataPropertyName = "IsUsed";
            this.colUse.HeaderText = " ";
            this.colUse.Name = "colUse";
            this.colUse.Resizable = DataGridViewTriState.True;
            this.colUse.Width = 40;
            // 
            // SelectedCells
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgvCells);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.pnlHeader);
            this.Margin = new Padding(4, 3, 4, 3);
            this.Name = "SelectedCells";
            this.Size = new Size(267, 380);
            this.pnlHeader.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            ((ISupportInitialize)this.dgvCells).EndInit();
            this.ResumeLayout(false);
        }
    }
}
