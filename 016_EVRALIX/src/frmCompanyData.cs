using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
    /// <summary>
    /// The chart's comment boxes (company name, notes…): for each, whether it is shown, its text,
    /// font, colours and whether its background is filled. Opened on one comment (the box
    /// right-clicked) or on the first. The comments change only on OK.
    /// </summary>
    public class frmCompanyData : Form
    {
        private readonly EVRALIXChart m_chart;
        private readonly List<Comments> m_edits;
        private readonly ComboBox m_list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox m_visible = new CheckBox { Text = "Show", AutoSize = true };
        private readonly CheckBox m_fill = new CheckBox { Text = "Fill background", AutoSize = true };
        private readonly TextBox m_text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        private readonly Button m_font = new Button { AutoSize = true };
        private readonly Button m_textColor = new Button { Text = "" };
        private readonly Button m_bgColor = new Button { Text = "" };
        private Comments m_current;

        public frmCompanyData(EVRALIXChart chart, int index = 0)
        {
            m_chart = chart;
            // Edits go to copies, written back on OK.
            m_edits = chart.Comments.Select(c => { Comments copy = new Comments(chart); copy.SetProperties(c); copy.Title = c.Title; copy.Text = c.Text; return copy; }).ToList();

            Text = "Comments";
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
            m_list.MinimumSize = new Size(Spacing(220), 0);
            m_text.MinimumSize = new Size(Spacing(220), Spacing(80));
            m_textColor.MinimumSize = m_bgColor.MinimumSize = new Size(Spacing(60), Spacing(25));
            m_list.Items.AddRange(m_edits.Select(c => (object)c.Title).ToArray());

            Row(grid, "Comment", m_list);
            Row(grid, "", m_visible);
            Row(grid, "Text", m_text);
            Row(grid, "Font", m_font);
            Row(grid, "Text colour", m_textColor);
            Row(grid, "Background", m_bgColor);
            Row(grid, "", m_fill);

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
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            grid.Controls.Add(buttons);
            grid.SetColumnSpan(buttons, 2);
            Controls.Add(grid);
            AcceptButton = ok;
            CancelButton = cancel;

            m_font.Click += (sender, e) =>
            {
                using (FontDialog dlg = new FontDialog { Font = m_current.Font })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        m_current.Font = dlg.Font;
                Show(m_current);
            };
            m_textColor.Click += (sender, e) => { m_current.TextColor = PickColor(m_current.TextColor); Show(m_current); };
            m_bgColor.Click += (sender, e) => { m_current.BgColor = PickColor(m_current.BgColor); Show(m_current); };
            m_list.SelectedIndexChanged += (sender, e) =>
            {
                Keep();
                Show(m_list.SelectedIndex >= 0 ? m_edits[m_list.SelectedIndex] : null);
            };
            ok.Click += (sender, e) => Accept();

            if (m_edits.Count > 0)
                m_list.SelectedIndex = Math.Max(0, Math.Min(index, m_edits.Count - 1));
        }

        /// <summary>Shows one comment's settings in the controls.</summary>
        private void Show(Comments comment)
        {
            m_current = comment;
            bool any = comment != null;
            foreach (Control c in new Control[] { m_visible, m_text, m_font, m_textColor, m_bgColor, m_fill })
                c.Enabled = any;
            if (!any)
                return;
            m_visible.Checked = comment.Visible;
            m_text.Text = comment.Text;
            m_fill.Checked = comment.FillBG;
            m_font.Text = comment.Font == null ? "" : string.Format("{0}, {1:0.#} pt", comment.Font.Name, comment.Font.SizeInPoints);
            m_textColor.BackColor = comment.TextColor;
            m_bgColor.BackColor = comment.BgColor;
        }

        /// <summary>Keeps what the controls hold in the comment shown.</summary>
        private void Keep()
        {
            if (m_current == null)
                return;
            m_current.Visible = m_visible.Checked;
            m_current.Text = m_text.Text;
            m_current.FillBG = m_fill.Checked;
        }

        private void Accept()
        {
            Keep();
            for (int i = 0; i < m_edits.Count; i++)
            {
                // SetProperties leaves the text alone, so it is copied here.
                m_chart.Comments[i].SetProperties(m_edits[i]);
                m_chart.Comments[i].Text = m_edits[i].Text;
            }
            m_chart.Invalidate();
        }

        private Color PickColor(Color color)
        {
            using (ColorDialog dlg = new ColorDialog { Color = color, FullOpen = true })
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Color : color;
        }

        private void Row(TableLayoutPanel grid, string label, Control control)
        {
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
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return (int)Math.Round(logical * g.DpiX / 96.0);
        }
    }
}
