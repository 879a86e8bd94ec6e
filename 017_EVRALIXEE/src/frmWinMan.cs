/*
 * Lets the user lay out a set of forms in a grid of rows and columns sized from a target
 * rectangle, then moves and resizes the forms to match. Each form is wrapped in a WindowItem that
 * holds a thumbnail, and the items start in an owner-drawn list. Dragging an item places it into
 * m_items, which has one slot per grid cell in row-major order and is painted by the preview
 * panel. The row and column counters drive numericUpDown1_ValueChanged, which recomputes cell
 * sizes and resizes m_items through PreviewItemsValidate. The mouse-down handlers record the drag
 * source in bFromList and m_k, and the drop handlers read them to move or swap items.
 */
using EVRALIX;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that assigns forms to grid cells; the OK button applies the layout to every form
    /// placed in a cell.
    /// </summary>
    public class frmWinMan : frmBase
    {
        protected Form m_parent;
        /// <summary>
        /// Only the size of this rectangle is used; it is divided by the column and row counts to
        /// get each form's size.
        /// </summary>
        protected Rectangle m_rect;
        /// <summary>
        /// Size in pixels of one preview cell, used to turn mouse coordinates on the preview panel
        /// into a row and column.
        /// </summary>
        protected Size m_size;

        /// <summary>
        /// Size each arranged form gets. It is computed from m_rect, but the text boxes can
        /// override it when Enter is pressed or OK is clicked.
        /// </summary>
        protected int m_width;
        protected int m_height;
        protected int m_index = -1;
        protected int m_rowcnt = 1;
        protected int m_colcnt = 1;

        /// <summary>
        /// True when the current drag began in the list and false when it began in a preview cell;
        /// the drop handlers branch on it.
        /// </summary>
        protected bool bFromList = false;

        protected int m_r;
        protected int m_c;
        /// <summary>
        /// Slot index of the last mouse-down in the preview, which is the source slot of a drag
        /// between cells.
        /// </summary>
        protected int m_k;
        private IContainer components = null;
        private Panel panel3;
        private Button btnCancel;
        private Button btnOK;
        private Panel panel2;
        private TextBox txtWidth;
        private TextBox txtHeight;
        private NumericUpDown nudColCnt;
        private Label label2;
        private Label label4;
        private NumericUpDown nudRowCnt;
        private Label label3;
        private Label label1;
        private GroupBox groupBox1;
        private Panel pnlPreview;
        private ListBox lstWindows;
        private CheckBox chkShowBoder;
        /// <summary>
        /// Grid slots in row-major order, so slot i is row i / m_colcnt, column i % m_colcnt. A
        /// null slot is an empty cell.
        /// </summary>
        protected List<WindowItem> m_items = new List<WindowItem>();

        public frmWinMan(Form parent, Rectangle rect, object[] forms = null)
        {
            InitializeComponent();

            m_parent = parent;
            m_rect = rect;
            if (forms == null)
            {
                // With no explicit list, the parent's MDI children are offered for arranging.
                object[] forms1 = m_parent.MdiChildren;
                BindWindowList(forms1);
            }
            else
                BindWindowList(forms);

            pnlPreview.AllowDrop = true;

            // Runs after the list is filled, because the initial grid is chosen from the number of
            // list items.
            Distribute();
        }

        private void BindWindowList(object[] forms)
        {
            int width = lstWindows.ClientSize.Width;
            // Row height keeps a 4:3 ratio to the list width, matching the thumbnail height
            // WindowItem computes from the same width.
            lstWindows.ItemHeight = width * 3 / 4;

            lstWindows.Items.Clear();
            foreach (Form f in forms)
            {
                var item = new WindowItem(f, width);
                lstWindows.Items.Add(item);
            }
        }

        /// <summary>
        /// Picks a starting grid from the window count n. Below 4 it uses one row of n columns;
        /// otherwise it uses 2 to 5 rows with n / r columns. For example, n = 7 gives r = 2 and c =
        /// 3, and n = 0 falls back to 1 x 1.
        /// </summary>
        private void Distribute()
        {
            int n = lstWindows.Items.Count;

            int r, c;
            if (n < 4)
            {
                r = 1;
                c = n;
            }
            else if (n < 9)
            {
                r = 2;
                c = n / r;
            }
            else if (n < 16)
            {
                r = 3;
                c = n / r;
            }
            else if (n < 25)
            {
                r = 4;
                c = n / r;
            }
            else
            {
                r = 5;
                c = n / r;
            }

            nudRowCnt.Value = r > 0 ? r : 1;
            nudColCnt.Value = c > 0 ? c : 1;
            // ValueChanged fires only when a value actually changes, so the handler is also called
            // directly to make sure sizes and slots are recomputed when the counters already held
            // r and c.
            numericUpDown1_ValueChanged(nudRowCnt, EventArgs.Empty);
        }

        /// <summary>
        /// Adds null slots until there is one per cell. Shrinking the grid removes the extra
        /// slots and returns their windows to the window list.
        /// </summary>
        private void PreviewItemsValidate()
        {
            int n = m_rowcnt * m_colcnt;
            // Walks backwards so that RemoveAt never shifts an index still to be visited. For
            // example, going from 2 x 3 to 2 x 2 removes slots 5 and 4 and returns any windows in
            // them to the list.
            for (int i = m_items.Count - 1; i >= n; i--)
            {
                if (m_items[i] != null)
                    lstWindows.Items.Add(m_items[i]);
                m_items.RemoveAt(i);
            }
            int rem = n - m_items.Count;
            for (int i = 0; i < rem; i++)
            {
                m_items.Add(null);
            }
        }

        /// <summary>
        /// Shared by both text boxes. Enter re-reads both values, and text that fails to parse
        /// leaves the value at 0.
        /// </summary>
        private void txtHeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int.TryParse(txtWidth.Text, out m_width);
                int.TryParse(txtHeight.Text, out m_height);
            }
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            m_rowcnt = (int) nudRowCnt.Value;
            m_colcnt = (int) nudColCnt.Value;

            // Integer division drops the remainder pixels. For example, a 1200 x 800 rectangle
            // with 3 columns and 2 rows gives 400 x 400 forms.
            m_width = m_rect.Width / m_colcnt;
            m_height = m_rect.Height / m_rowcnt;
            txtWidth.Text = m_width.ToString();
            txtHeight.Text = m_height.ToString();

            // The counters' minimum of 1 keeps these divisors non-zero.
            m_size.Width = pnlPreview.ClientSize.Width / m_colcnt;
            m_size.Height = pnlPreview.ClientSize.Height / m_rowcnt;

            PreviewItemsValidate();
            pnlPreview.Invalidate();
        }

        private void lstWindows_MouseDown(object sender, MouseEventArgs e)
        {
            if (lstWindows.Items.Count == 0)
            {
                return;
            }
            int k = lstWindows.IndexFromPoint(e.X, e.Y);
            if (k < 0)
            {
                return;
            }
            // Marks the drag as coming from the list so the drop handlers take the list branch.
            bFromList = true;
            var item = lstWindows.Items[k];
            this.DoDragDrop(item, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll);
        }

        private void lstWindows_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void lstWindows_DragDrop(object sender, DragEventArgs e)
        {
            // Only drags that started in a preview cell are handled here. The dragged item goes
            // back to the list and its source slot m_k is cleared.
            if (((e.Effect == DragDropEffects.Move) && (!bFromList)))
            {
                var item = (WindowItem)e.Data.GetData((e.Data.GetFormats())[0]);
                lstWindows.Items.Add(item);
                // Insert followed by RemoveAt(m_k + 1) replaces the slot in place, so the slot
                // count stays equal to the cell count.
                m_items.Insert(m_k, null);
                m_items.RemoveAt(m_k + 1);
                pnlPreview.Invalidate();
            }
        }

        private void lstWindows_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            if (index < 0) return;

            var box = (ListBox)sender;
            var item = (WindowItem)box.Items[index];
            var rect = e.Bounds;

            // Centres the thumbnail in the item row. For a list width of 160, the row is 120 high
            // and the image is 144 x 108, so it is inset by 8 and 6.
            int left = rect.Left + (rect.Width - item.Image.Width) / 2;
            int top = rect.Top + (rect.Height - item.Image.Height) / 2;

            e.DrawBackground();
            e.Graphics.DrawImage(item.Image, left, top);
            e.DrawFocusRectangle();
        }

        private void pnlPreview_Paint(object sender, PaintEventArgs e)
        {
            var rect = pnlPreview.ClientRectangle;
            var g = e.Graphics;
            g.Clear(Color.Silver);

            // Cell size is recomputed from the current client area rather than taken from m_size,
            // so painting follows the panel's present size.
            int width = rect.Width / m_colcnt;
            int height = rect.Height / m_rowcnt;
            for (int row = 0; row < m_rowcnt; row++)
            {
                for (int col = 0; col < m_colcnt; col++)
                {
                    int left = rect.Left + col * width;
                    int top = rect.Top + row * height;
                    g.DrawRectangle(Pens.Black, left, top, width, height);
                }
            }

            for (int i = 0; i < m_items.Count; i++)
            {
                if (m_items[i] != null)
                {
                    // Maps the row-major slot back to a cell. With 3 columns, slot 5 is row 1,
                    // column 2.
                    int row = i / m_colcnt;
                    int col = i % m_colcnt;

                    int w = m_items[i].Image.Width;
                    int h = m_items[i].Image.Height;
                    // Shrinks an oversized thumbnail to fit the cell, keeping its aspect ratio. For
                    // example, a 144 x 108 image in a 100 x 80 cell gets w = 100 and
                    // h = 108 * 100 / 144 = 75, which already fits the cell height.
                    if (w > width)
                    {
                        h = h * width / w;
                        w = width;
                    }
                    if (h > height)
                    {
                        w = w * height / h;
                        h = height;
                    }
                    int left = rect.Left + col * width + (width - w) / 2;
                    int top = rect.Top + row * height + (height - h) / 2;
                    g.DrawImage(m_items[i].Image, new Rectangle(left, top, w, h));
                }
            }
        }

        private void pnlPreview_MouseDown(object sender, MouseEventArgs e)
        {
            m_index = -1;

            // Mouse coordinates here are relative to the panel, so dividing by the cell size gives
            // the cell directly.
            m_r = e.Y / m_size.Height;
            m_c = e.X / m_size.Width;
            m_k = m_r * m_colcnt + m_c;
            if (m_k >= 0 && m_k < m_items.Count)
            {
                bFromList = false;
                m_index = m_k;
                var item = m_items[m_k];
                // A click on an empty cell still records m_k but starts no drag.
                if (item == null)
                    return;
                this.DoDragDrop(item, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll);
            }
        }

        private void pnlPreview_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Handles drops from the list, which fill a cell, and drops from another cell, which swap
        /// the two cells.
        /// </summary>
        private void pnlPreview_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                WindowItem item = (WindowItem)e.Data.GetData((e.Data.GetFormats())[0]);

                var p = EVRALIX.Common.SystemHelpers.WinCapture.PointToCurrentScreen(pnlPreview, Point.Empty);

                // Drag-event coordinates are in screen space, so the panel's screen origin is
                // subtracted before dividing by the cell size.
                int r = (e.Y - p.Y) / m_size.Height;
                int c = (e.X - p.X) / m_size.Width;

                int k = r * m_colcnt + c;
                if (k >= 0 && k < m_items.Count)
                {
                    var old = m_items[k];
                    m_items.Insert(k, item);
                    m_items.RemoveAt(k + 1);

                    // From the list, the cell's former occupant returns to the list and the
                    // dropped item leaves it. From another cell, the former occupant, which may be
                    // null, moves into the source slot m_k, so the two cells swap.
                    if (bFromList)
                    {
                        if (old != null)
                            lstWindows.Items.Add(old);
                        lstWindows.Items.Remove(item);
                    }
                    else
                    {
                        m_items.Insert(m_k, old);
                        m_items.RemoveAt(m_k + 1);
                    }
                }
                pnlPreview.Invalidate();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Re-reads the text boxes so that values typed without pressing Enter still apply.
            int.TryParse(txtWidth.Text, out m_width);
            int.TryParse(txtHeight.Text, out m_height);

            for (int i = 0; i < m_items.Count; i++)
            {
                if (m_items[i] != null)
                {
                    int r = i / m_colcnt;
                    int c = i % m_colcnt;

                    var form = m_items[i].Form;
                    // These form types apply the border choice through their own ChangeFormStyle;
                    // any other form keeps its border when the box is checked and loses it
                    // otherwise.
                    if (form is frmView2D)
                    {
                        (form as frmView2D).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else if (form is frmPlot2DVView)
                    {
                        (form as frmPlot2DVView).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else if (form is frmPlotLP)
                    {
                        (form as frmPlotLP).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else if (form is frmPlotTS)
                    {
                        (form as frmPlotTS).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else if (form is frmPlotVP)
                    {
                        (form as frmPlotVP).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else if (form is frmPlotCalibVP)
                    {
                        (form as frmPlotCalibVP).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else if (form is frmPlotEEChart)
                    {
                        (form as frmPlotEEChart).ChangeFormStyle(chkShowBoder.Checked);
                    }
                    else
                    {
                        form.FormBorderStyle = chkShowBoder.Checked ? form.FormBorderStyle : FormBorderStyle.None;
                    }
                    form.Width = m_width;
                    form.Height = m_height;
                    // Cells are laid out from offset 0,0; the target rectangle's position plays no
                    // part.
                    form.Left = c * m_width;
                    form.Top = r * m_height;
                    form.BringToFront();
                }
            }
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
        /// The counters are limited to 1–10. Both counters share one ValueChanged handler and both
        /// text boxes share one KeyDown handler. OK and Cancel carry dialog results, so clicking
        /// either one closes a modal dialog.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmWinMan));
            this.panel3 = new Panel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.panel2 = new Panel();
            this.chkShowBoder = new CheckBox();
            this.txtWidth = new TextBox();
            this.txtHeight = new TextBox();
            this.nudColCnt = new NumericUpDown();
            this.label2 = new Label();
            this.label4 = new Label();
            this.nudRowCnt = new NumericUpDown();
            this.label3 = new Label();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.pnlPreview = new Panel();
            this.lstWindows = new ListBox();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.nudColCnt)).BeginInit();
            ((ISupportInitialize)(this.nudRowCnt)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(0, 587);
            this.panel3.Margin = new Padding(3, 4, 3, 4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(889, 58);
            this.panel3.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(548, 17);
            this.btnCancel.Margin = new Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(244, 17);
            this.btnOK.Margin = new Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.chkShowBoder);
            this.panel2.Controls.Add(this.txtWidth);
            this.panel2.Controls.Add(this.txtHeight);
            this.panel2.Controls.Add(this.nudColCnt);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.nudRowCnt);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(3, 4, 3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(889, 64);
            this.panel2.TabIndex = 1;
            // 
            // chkShowBoder
            // 
            this.chkShowBoder.AutoSize = true;
            this.chkShowBoder.Checked = true;
            this.chkShowBoder.CheckState = CheckState.Checked;
            this.chkShowBoder.Location = new Point(548, 12);
            this.chkShowBoder.Margin = new Padding(3, 4, 3, 4);
            this.chkShowBoder.Name = "chkShowBoder";
            this.chkShowBoder.Size = new Size(124, 19);
            this.chkShowBoder.TabIndex = 5;
            this.chkShowBoder.Text = "Show Form Border";
            this.chkShowBoder.UseVisualStyleBackColor = true;
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new Point(429, 10);
            this.txtWidth.Margin = new Padding(3, 4, 3, 4);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new Size(83, 23);
            this.txtWidth.TabIndex = 4;
            this.txtWidth.KeyDown += new KeyEventHandler(this.txtHeight_KeyDown);
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new Point(429, 40);
            this.txtHeight.Margin = new Padding(3, 4, 3, 4);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new Size(83, 23);
            this.txtHeight.TabIndex = 9;
            this.txtHeight.KeyDown += new KeyEventHandler(this.txtHeight_KeyDown);
            // 
            // nudColCnt
            // 
            this.nudColCnt.Location = new Point(244, 40);
            this.nudColCnt.Margin = new Padding(3, 4, 3, 4);
            this.nudColCnt.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudColCnt.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudColCnt.Name = "nudColCnt";
            this.nudColCnt.Size = new Size(58, 23);
            this.nudColCnt.TabIndex = 7;
            this.nudColCnt.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudColCnt.ValueChanged += new EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new Point(58, 39);
            this.label2.Name = "label2";
            this.label2.Size = new Size(182, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "No. of Columns:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new Point(308, 9);
            this.label4.Name = "label4";
            this.label4.Size = new Size(114, 23);
            this.label4.TabIndex = 3;
            this.label4.Text = "Column Width:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // nudRowCnt
            // 
            this.nudRowCnt.Location = new Point(244, 10);
            this.nudRowCnt.Margin = new Padding(3, 4, 3, 4);
            this.nudRowCnt.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudRowCnt.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRowCnt.Name = "nudRowCnt";
            this.nudRowCnt.Size = new Size(58, 23);
            this.nudRowCnt.TabIndex = 2;
            this.nudRowCnt.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRowCnt.ValueChanged += new EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label3
            // 
            this.label3.Location = new Point(308, 39);
            this.label3.Name = "label3";
            this.label3.Size = new Size(114, 23);
            this.label3.TabIndex = 8;
            this.label3.Text = "Row Height:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new Point(54, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(185, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "No. of Rows:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pnlPreview);
            this.groupBox1.Controls.Add(this.lstWindows);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 64);
            this.groupBox1.Margin = new Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(3, 4, 3, 4);
            this.groupBox1.Size = new Size(889, 523);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // pnlPreview
            // 
            this.pnlPreview.AllowDrop = true;
            this.pnlPreview.Anchor = AnchorStyles.None;
            this.pnlPreview.Location = new Point(179, 11);
            this.pnlPreview.Margin = new Padding(3, 4, 3, 4);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Size = new Size(711, 503);
            this.pnlPreview.TabIndex = 2;
            this.pnlPreview.DragDrop += new DragEventHandler(this.pnlPreview_DragDrop);
            this.pnlPreview.DragEnter += new DragEventHandler(this.pnlPreview_DragEnter);
            this.pnlPreview.Paint += new PaintEventHandler(this.pnlPreview_Paint);
            this.pnlPreview.MouseDown += new MouseEventHandler(this.pnlPreview_MouseDown);
            // 
            // lstWindows
            // 
            this.lstWindows.AllowDrop = true;
            this.lstWindows.Anchor = AnchorStyles.None;
            this.lstWindows.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstWindows.FormattingEnabled = true;
            this.lstWindows.Location = new Point(3, 11);
            this.lstWindows.Margin = new Padding(3, 4, 3, 4);
            this.lstWindows.Name = "lstWindows";
            this.lstWindows.Size = new Size(164, 459);
            this.lstWindows.TabIndex = 1;
            this.lstWindows.DrawItem += new DrawItemEventHandler(this.lstWindows_DrawItem);
            this.lstWindows.DragDrop += new DragEventHandler(this.lstWindows_DragDrop);
            this.lstWindows.DragEnter += new DragEventHandler(this.lstWindows_DragEnter);
            this.lstWindows.MouseDown += new MouseEventHandler(this.lstWindows_MouseDown);
            // 
            // frmWinMan
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(889, 645);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWinMan";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Arrange Windows";
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)(this.nudColCnt)).EndInit();
            ((ISupportInitialize)(this.nudRowCnt)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// A list or grid entry pairing a form with a thumbnail of its contents; ToString returns the
    /// form's caption.
    /// </summary>
    public class WindowItem
    {
        /// <summary>
        /// Win32 handle of the window belonging to the item
        /// </summary>
        public IntPtr Handle { get; set; }

        /// <summary>
        /// The name of the form belonging to the item
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The form instance
        /// </summary>
        public Form Form { get; set; }

        /// <summary>
        /// The capture image of the form
        /// </summary>
        public Bitmap Image { get; set; }

        /// <summary>
        /// The original rect of the form
        /// </summary>
        public Rectangle Rect { get; set; }

        /// <summary>
        /// The thumbnail area keeps a 4:3 ratio to the given width, matching the list's row height.
        /// </summary>
        public WindowItem(Form form, int width)
        {
            Form = form;
            Name = form.Text;
            Rect = form.Bounds;
            Handle = form.Handle;

            int height = width * 3 / 4;
            GetImage(width, height);
        }

        /// <summary>
        /// Captures the form and scales it into a bitmap at 90% of the requested size. For example,
        /// 160 x 120 yields a 144 x 108 Image. Known view types supply their own bitmap, and any
        /// other form is captured from its window handle. The captured source bitmap is disposed
        /// once it has been copied, so only Image is kept.
        /// </summary>
        public void GetImage(int width, int height)
        {
            width = (int)(0.9 * width);
            height = (int)(0.9 * height);
            var rect = new Rectangle((int)(0.025 * width), (int)(0.025 * height), width, height);
            var form = Form;

            Bitmap img;
            if(form is frmView2D view2D)
            {
                img = view2D.GetBitmap(null);
            }
            else if (form is frmView3D view3D)
            {
                img = (view3D).GetBitmap(null);
            }
            else if (form is frmCellMap cellMap)
            {
                img = cellMap.GetBitmap();
            }
            else
            {
                img = WinCapture.PrintWindow(Handle);
            }

            Image = new Bitmap(width, height);
            using (var cp = Graphics.FromImage(Image))
            {
                cp.DrawImage(img, rect);
            }
            img?.Dispose();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
