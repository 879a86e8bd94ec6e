/*
 * Edits one pen through a ColorBox for colour, an owner-drawn combo for dash style and a numeric
 * box for width. m_pen is the working pen. The Style setter loads a clone of the caller's pen into
 * it and into the inputs. Each input's handler writes its value back to m_pen and raises
 * SettingChanged, and the Style getter re-reads colour and width before returning m_pen itself.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EVRALIX.Common.Graphics.Controls
{
    public class LineSettings : UserControl
    {
        private int m_index;

        private Pen m_pen = new Pen(Color.Black);
        /// <summary>
        /// Set by style and width changes and by colorBox1_Load.
        /// </summary>
        public bool PropertiesChanged;

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private ComboBox cbxLineStyle;
        private Label label4;
        private NumericUpDown nudLineWidth;
        private Label label3;
        private Label label2;
        private ColorBox colorBox1;

        public event EventHandler SettingChanged;

        public LineSettings()
        {
            InitializeComponent();

            // Combo indexes are later cast straight to DashStyle, so the names must come in
            // enum-value order.
            IEnumerable<string> names = Utilities.GetDescriptionOfType(typeof(System.Drawing.Drawing2D.DashStyle));
            cbxLineStyle.Items.Clear();
            foreach (string name in names)
                cbxLineStyle.Items.Add(name);

            // Keeps m_pen's colour in step with the ColorBox.
            colorBox1.ColorChanged += new EventHandler(colorBox1_ColorChanged);
        }

        public string Caption
        {
            get { return groupBox1.Text; }
            set { groupBox1.Text = value; }
        }

        public ColorBox ColorBox
        {
            get { return colorBox1; }
            set { colorBox1 = value; }
        }

        public int SelectedIndex
        {
            get { return cbxLineStyle.SelectedIndex; }
            set
            {
                m_index = value;
                // Out-of-range values are stored in m_index but leave the combo alone. The direct
                // handler call updates the pen and raises SettingChanged even when the index is
                // unchanged. When the index does change, the combo's own event has already run the
                // handler, so it runs twice.
                if ((m_index >= 0) && (m_index < cbxLineStyle.Items.Count))
                {
                    cbxLineStyle.SelectedIndex = m_index;
                    cbxLineStyle_SelectedIndexChanged(null, null);
                }
            }
        }

        public Pen Style
        {
            get
            {
                // Dash style is already kept current by the combo handler. The returned pen is the
                // working pen itself, not a copy.
                m_pen.Color = colorBox1.Color;
                m_index = cbxLineStyle.SelectedIndex;
                m_pen.Width = (float)nudLineWidth.Value;
                return m_pen;
            }
            set
            {
                if (value != null)
                {
                    // Edits a copy of the caller's pen; the caller writes Style back on OK. Its
                    // width must lie within nudLineWidth's 0 to 10 range, or setting Value throws
                    // ArgumentOutOfRangeException.
                    m_pen = (Pen)value.Clone();
                    m_pen.Color = value.Color; // a clone's colour loses its name (Black, Transparent ...)
                    m_index = (int)m_pen.DashStyle;
                    ChangePenColor(m_pen.Color);
                    // DashStyle.Custom is value 5, and any value outside the item range selects
                    // item 0. A changed index or width runs its handler, so loading a pen can set
                    // PropertiesChanged and raise SettingChanged.
                    cbxLineStyle.SelectedIndex = m_index >= 0 && m_index < cbxLineStyle.Items.Count ? m_index : 0;
                    nudLineWidth.Value = (decimal)m_pen.Width;
                }
            }
        }

        public void ChangePenColor(Color color)
        {
            m_pen.Color = color;
            colorBox1.Color = m_pen.Color;
            // Combo items preview lines in this colour, so they must be redrawn.
            cbxLineStyle.Invalidate();
        }

        private void cbxLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // sender and e are null when the SelectedIndex setter calls this; an index of -1
            // leaves the dash style unchanged.
            m_index = cbxLineStyle.SelectedIndex;
            PropertiesChanged = true;
            if (m_index >= 0 && m_pen != null)
                m_pen.DashStyle = (DashStyle)m_index;
            if (this.SettingChanged != null)
                SettingChanged(sender, e);
        }

        private void colorBox1_ColorChanged(object sender, EventArgs e)
        {
            if (m_pen != null)
                m_pen.Color = colorBox1.Color;
            cbxLineStyle.Invalidate();
            if (this.SettingChanged != null)
                SettingChanged(sender, e);
        }

        private void txtLineColor_TextChanged(object sender, EventArgs e)
        {
            if (this.SettingChanged != null)
                SettingChanged(sender, e);
        }

        private void txtLineColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            // The sender must be a TextBox; its back colour seeds the dialog.
            dlg.Color = ((TextBox)sender).BackColor;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                ChangePenColor(dlg.Color);
        }

        private void nudLineWidth_ValueChanged(object sender, EventArgs e)
        {
            // Width also feeds the combo previews, hence the redraw.
            m_pen.Width = (float)nudLineWidth.Value;
            PropertiesChanged = true;
            cbxLineStyle.Invalidate();
            if (this.SettingChanged != null)
                SettingChanged(sender, e);
        }

        private void cbxLineStyle_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            if (index < 0)
                return;

            Rectangle r = e.Bounds;
            // The left half shows the line and the right half the name: bounds 220 wide give s1 =
            // 110. The line ends at x = s1, which is the middle only when Bounds.Left is 0.
            int s1 = e.Bounds.Width / 2;
            int yOffset = r.Top + r.Height / 2;
            r.Width = s1;

            ComboBox combo = (ComboBox)sender;

            e.DrawBackground();
            if (index >= 0)
            {
                // Each preview takes the ColorBox colour, the current width and the item index as
                // dash style, separate from m_pen.
                Pen pen = new Pen(colorBox1.Color, 1.0f);
                pen.Width = (float)nudLineWidth.Value;
                pen.DashStyle = (DashStyle)index;
                e.Graphics.DrawLine(pen, r.Left + 2, yOffset, s1, yOffset);
            }

            r.Offset(s1, 0);
            e.Graphics.DrawString(combo.Items[index].ToString(), combo.Font, Brushes.Black, r);
            e.DrawFocusRectangle();
        }

        private void txtLineColor_BackColorChanged(object sender, EventArgs e)
        {
            cbxLineStyle.Invalidate();
            if (this.SettingChanged != null)
            {
                SettingChanged(sender, e);
            }
        }

        private void colorBox1_Load(object sender, EventArgs e)
        {
            // Pushes the working pen's colour into the loaded ColorBox and carries its
            // PropertiesChanged flag up.
            colorBox1.Color = this.m_pen.Color;
            if (colorBox1.PropertiesChanged)
            {
                this.PropertiesChanged = true;
            }
        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void label2_Click(object sender, EventArgs e)
        {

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
        /// Width is limited to 0 to 10 with one decimal and starts at 1. OwnerDrawVariable makes
        /// the combo call cbxLineStyle_DrawItem for each item.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.colorBox1 = new ColorBox();
            this.cbxLineStyle = new ComboBox();
            this.label4 = new Label();
            this.nudLineWidth = new NumericUpDown();
            this.label3 = new Label();
            this.label2 = new Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.colorBox1);
            this.groupBox1.Controls.Add(this.cbxLineStyle);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudLineWidth);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(300, 83);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Line Settings";
            // 
            // colorBox1
            // 
            this.colorBox1.AnchorSize = new Size(65, 23);
            this.colorBox1.BackColor = Color.White;
            this.colorBox1.Color = Color.White;
            this.colorBox1.DockSide = DropDownControl.DockSideStyle.Left;
            this.colorBox1.Location = new Point(78, 52);
            this.colorBox1.Margin = new Padding(2, 2, 2, 3);
            this.colorBox1.Name = "colorBox1";
            this.colorBox1.Size = new Size(65, 23);
            this.colorBox1.TabIndex = 10;
            this.colorBox1.Load += new EventHandler(this.colorBox1_Load);
            // 
            // cbxLineStyle
            // 
            this.cbxLineStyle.DrawMode = DrawMode.OwnerDrawVariable;
            this.cbxLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLineStyle.FormattingEnabled = true;
            this.cbxLineStyle.Location = new Point(78, 22);
            this.cbxLineStyle.Name = "cbxLineStyle";
            this.cbxLineStyle.Size = new Size(220, 24);
            this.cbxLineStyle.TabIndex = 9;
            this.cbxLineStyle.DrawItem += new DrawItemEventHandler(this.cbxLineStyle_DrawItem);
            this.cbxLineStyle.SelectedIndexChanged += new EventHandler(this.cbxLineStyle_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new Point(11, 23);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "Style:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            this.label4.Click += new EventHandler(this.label4_Click);
            // 
            // nudLineWidth
            // 
            this.nudLineWidth.DecimalPlaces = 1;
            this.nudLineWidth.Location = new Point(231, 52);
            this.nudLineWidth.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudLineWidth.Name = "nudLineWidth";
            this.nudLineWidth.Size = new Size(65, 23);
            this.nudLineWidth.TabIndex = 7;
            this.nudLineWidth.TextAlign = HorizontalAlignment.Center;
            this.nudLineWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLineWidth.ValueChanged += new EventHandler(this.nudLineWidth_ValueChanged);
            // 
            // label3
            // 
            this.label3.Location = new Point(149, 52);
            this.label3.Name = "label3";
            this.label3.Size = new Size(79, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "Width:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new Point(7, 52);
            this.label2.Name = "label2";
            this.label2.Size = new Size(69, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Color:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.label2.Click += new EventHandler(this.label2_Click);
            // 
            // LineSettings
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "LineSettings";
            this.Size = new Size(300, 83);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
