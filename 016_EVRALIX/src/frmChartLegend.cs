/*
 * Builds the legend dialog in code as a two-column table that sizes itself to its contents, one
 * label and editor per row, with spacing scaled to the screen DPI. The constructor copies the
 * legend's fonts and colours into fields and its numbers into clamped number boxes. The font and
 * colour buttons change only those fields, so Cancel leaves the legend untouched. OK runs Accept,
 * which writes every field back and invalidates the legend's parent before the dialog closes with
 * its OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    /// <summary>
    /// Legend settings of a chart: shown or not, its title, the fonts of its entries and heading,
    /// text and background colours, the border, the number of columns and the length of the
    /// line samples. The legend changes only on OK, and its chart is then redrawn.
    /// </summary>
    public class frmChartLegend : Form
    {
        private readonly ChartLegend m_legend;
        private readonly CheckBox m_visible = new CheckBox { Text = "Show legend", AutoSize = true };
        private readonly TextBox m_title = new TextBox();
        private readonly NumericUpDown m_columns = new NumericUpDown { Minimum = 1, Maximum = 20 };
        private readonly NumericUpDown m_lineLength = new NumericUpDown { Minimum = 0, Maximum = 500 };
        private readonly NumericUpDown m_borderWidth = new NumericUpDown { Minimum = 0, Maximum = 10, DecimalPlaces = 1, Increment = 0.5m };
        private Font m_textFont;
        private Font m_headerFont;
        private Color m_textColor;
        private Color m_bgColor;
        private Color m_borderColor;

        /// <summary>
        /// charttype is the owner's chart type (EVRALIXChart.ChartType); every type edits the same
        /// settings.
        /// </summary>
        public frmChartLegend(ChartLegend legend, int charttype)
        {
            m_legend = legend;
            // A legend without its own text or heading font starts from its general Font.
            m_textFont = legend.TextFont ?? legend.Font;
            m_headerFont = legend.HeaderFont ?? legend.Font;
            m_textColor = legend.TextColor;
            m_bgColor = legend.BgColor;
            // Without a border pen the colour starts black, and the width below starts at 1.
            m_borderColor = legend.Border != null ? legend.Border.Color : Color.Black;

            Text = "Legend";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel grid = new TableLayoutPanel
            {
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                Padding = new Padding(Spacing(14))
            };

            m_visible.Checked = legend.Visible;
            m_title.Text = legend.Title != null ? legend.Title.Text : "";
            m_title.MinimumSize = new Size(Spacing(200), 0);
            // NumericUpDown rejects out-of-range values, so legend values are clamped first: 0
            // columns show as 1, and a line length of 800 shows as 500.
            m_columns.Value = Math.Max(1, Math.Min(20, legend.ColumnCount));
            m_lineLength.Value = (decimal)Math.Max(0, Math.Min(500, legend.LineLength));
            m_borderWidth.Value = (decimal)Math.Max(0, Math.Min(10, legend.Border != null ? legend.Border.Width : 1));

            // Cells fill left to right, two per row, so each Row call makes one line; the check
            // box and the button strip span both columns.
            grid.Controls.Add(m_visible);
            grid.SetColumnSpan(m_visible, 2);
            Row(grid, "Title", m_title);
            Row(grid, "Text font", Choice(() => Describe(m_textFont), () => PickFont(ref m_textFont)));
            Row(grid, "Title font", Choice(() => Describe(m_headerFont), () => PickFont(ref m_headerFont)));
            // Colour buttons have no text and show the colour as their back colour.
            Row(grid, "Text colour", Choice(() => "", () => PickColor(ref m_textColor), () => m_textColor));
            Row(grid, "Background", Choice(() => "", () => PickColor(ref m_bgColor), () => m_bgColor));
            Row(grid, "Border colour", Choice(() => "", () => PickColor(ref m_borderColor), () => m_borderColor));
            Row(grid, "Border width", m_borderWidth);
            Row(grid, "Columns", m_columns);
            Row(grid, "Line length", m_lineLength);

            Button ok = Command("OK", DialogResult.OK);
            Button cancel = Command("Cancel", DialogResult.Cancel);
            FlowLayoutPanel buttons = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, Spacing(16), 0, 0)
            };
            // Right-to-left flow puts Cancel, added first, at the right edge and OK to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            grid.Controls.Add(buttons);
            grid.SetColumnSpan(buttons, 2);

            Controls.Add(grid);
            AcceptButton = ok;
            CancelButton = cancel;
            // Accept runs in the Click handler, before the OK dialog result closes the form.
            ok.Click += (sender, e) => Accept();
        }

        /// <summary>
        /// Writes the choices into the legend and redraws its chart.
        /// </summary>
        private void Accept()
        {
            m_legend.Visible = m_visible.Checked;
            // A legend without a title keeps none: the text box is shown, but its text is dropped.
            if (m_legend.Title != null)
                m_legend.Title.Text = m_title.Text;
            m_legend.TextFont = m_textFont;
            m_legend.HeaderFont = m_headerFont;
            m_legend.TextColor = m_textColor;
            m_legend.BgColor = m_bgColor;
            // The border is always replaced by a new pen, even when the legend had none, so OK
            // gives every legend a border of the chosen width, which may be 0.
            m_legend.Border = new Pen(m_borderColor, (float)m_borderWidth.Value);
            m_legend.ColumnCount = (int)m_columns.Value;
            m_legend.LineLength = (float)m_lineLength.Value;
            // Redrawing the parent shows the changes at once; for a legend with no parent, only
            // its values change.
            if (m_legend.Parent != null)
                m_legend.Parent.Invalidate();
        }

        private void PickFont(ref Font font)
        {
            // Cancel in the picker leaves the field as it was.
            using (FontDialog dlg = new FontDialog { Font = font })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    font = dlg.Font;
            }
        }

        private void PickColor(ref Color color)
        {
            using (ColorDialog dlg = new ColorDialog { Color = color, FullOpen = true })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    color = dlg.Color;
            }
        }

        /// <summary>
        /// A button that opens a picker and then shows the picked value: its text (a font's name
        /// and size) or its back colour.
        /// </summary>
        private Button Choice(Func<string> text, Action pick, Func<Color> color = null)
        {
            Button b = new Button { AutoSize = true, MinimumSize = new Size(Spacing(120), Spacing(25)), Anchor = AnchorStyles.Left };
            // The display is refreshed after every pick, whether or not the picker was cancelled.
            Action show = () =>
            {
                b.Text = text();
                if (color != null)
                    b.BackColor = color();
            };
            show();
            b.Click += (sender, e) => { pick(); show(); };
            return b;
        }

        private static string Describe(Font font)
        {
            // Shows one decimal at most: 9.75 pt shows as 9.8 pt, and 10 pt as 10 pt.
            return font == null ? "" : string.Format("{0}, {1:0.#} pt", font.Name, font.SizeInPoints);
        }

        private void Row(TableLayoutPanel grid, string label, Control control)
        {
            // A top margin 3 logical pixels larger than the control's lines the label text up with
            // it.
            grid.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(0, Spacing(6), Spacing(12), Spacing(3)) });
            control.Margin = new Padding(0, Spacing(3), 0, Spacing(3));
            grid.Controls.Add(control);
        }

        private Button Command(string text, DialogResult result)
        {
            return new Button
            {
                Text = text,
                DialogResult = result,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                MinimumSize = new Size(Spacing(84), Spacing(27)),
                Margin = new Padding(Spacing(8), 0, 0, 0)
            };
        }

        /// <summary>
        /// Scales a 96-DPI size to this form's DPI (Mono's WinForms has no LogicalToDeviceUnits).
        /// </summary>
        private int Spacing(int logical)
        {
            // Reads the horizontal DPI from a Graphics on the screen on each call: at 144 DPI, 14
            // becomes 21 and 200 becomes 300.
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return (int)Math.Round(logical * g.DpiX / 96.0);
        }
    }
}
