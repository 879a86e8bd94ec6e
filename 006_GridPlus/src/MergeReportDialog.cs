/*
 * Builds and shows a modal summary from a MergeReport. The summary has a headline with a status
 * glyph, an optional folder line, titled sections whose text may carry bold segments marked with
 * **, and a footer. Show creates the form, and the constructor lays out the button strip and a
 * scrolling body table before sizing the client area to the table's preferred size, capped by the
 * screen height. The Rejected flag drives several results: it picks the Error glyph, leaves a
 * single Close button, and makes Show return false whichever button closes the dialog. Destructive
 * sections turn the glyph to Warning and colour their headers amber.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GridPlus
{
    public sealed class MergeReport
    {
        public bool Rejected;

        public string Headline = "";

        public string Folder = "";

        /// <summary>
        /// Each entry renders as an optional bold header plus a paragraph. An empty header drops
        /// only the header label, not the paragraph. Destructive entries get an amber header and
        /// switch the glyph to Warning unless the report is rejected.
        /// </summary>
        public readonly List<(string Header, string Content, bool Destructive)> Sections
            = new List<(string, string, bool)>();

        public string Footer = "";
    }

    public sealed class frmMergeSummary : Form
    {
        private const int ContentWidth = 470;

        /// <summary>
        /// The constructor is private, so the dialog is only reached through Show. Font is set
        /// before the body is built because Paragraph derives its bold font from the form's Font.
        /// </summary>
        private frmMergeSummary(MergeReport report)
        {
            AutoScaleMode = AutoScaleMode.Font;
            Font = SystemFonts.MessageBoxFont;
            Text = "Export to EFDC Model Grid";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = SystemColors.Window;
            GridPlusIcon.Apply(this);

            Panel buttonPanel = BuildButtons(report);

            Panel body = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Padding = Padding.Empty
            };

            TableLayoutPanel table = BuildBody(report);
            body.Controls.Add(table);

            // The fill-docked body is added before the bottom-docked button panel. WinForms docks
            // the later-added control first, so the button strip is reserved and the body fills
            // only what remains, scrolling when capped.
            Controls.Add(body);
            Controls.Add(buttonPanel);

            // Size to content, capped at 85% of the working area.
            int preferredHeight = table.PreferredSize.Height + buttonPanel.Height;
            // For a working area 1040 px tall, the ceiling is (int)(1040 * 0.85) = 884. A taller
            // table is cut to 884 and the body's AutoScroll shows a scrollbar.
            int ceiling = (int)(Screen.FromPoint(Cursor.Position).WorkingArea.Height * 0.85);
            ClientSize = new Size(table.PreferredSize.Width,
                                  Math.Min(preferredHeight, ceiling));
        }

        /// <summary>
        /// Returns true only when the report is not rejected and the user chose Update Model, whose
        /// DialogResult is OK. A null owner falls back to an ownerless ShowDialog. The using
        /// disposes the form after it closes.
        /// </summary>
        public static bool Show(IWin32Window owner, MergeReport report)
        {
            using frmMergeSummary dlg = new frmMergeSummary(report);
            DialogResult r = owner != null ? dlg.ShowDialog(owner) : dlg.ShowDialog();
            return !report.Rejected && r == DialogResult.OK;
        }

        /// <summary>
        /// Button positions are computed from the panel's width before docking resizes it. The
        /// Top|Right anchor then keeps them at the same distance from the right edge once the panel
        /// stretches.
        /// </summary>
        private Panel BuildButtons(MergeReport report)
        {
            Panel panel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = LogicalToDeviceUnits(46),
                BackColor = SystemColors.Control
            };

            int gap = LogicalToDeviceUnits(12);
            int btnHeight = LogicalToDeviceUnits(26);
            int btnWidth = LogicalToDeviceUnits(84);

            Button cancel = new Button
            {
                Text = report.Rejected ? "Close" : "Cancel",
                DialogResult = DialogResult.Cancel,
                Size = new Size(btnWidth, btnHeight),
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            panel.Controls.Add(cancel);
            CancelButton = cancel;

            // A rejected report offers only one button, relabelled Close, which also serves as
            // AcceptButton so Enter dismisses the dialog.
            if (report.Rejected)
            {
                cancel.Location = new Point(panel.Width - btnWidth - gap, gap / 2);
                AcceptButton = cancel;
            }
            else
            {
                Button update = new Button
                {
                    Text = "Update Model",
                    DialogResult = DialogResult.OK,
                    Size = new Size(LogicalToDeviceUnits(110), btnHeight),
                    Anchor = AnchorStyles.Top | AnchorStyles.Right
                };
                // Update Model sits left of Cancel. At 96 DPI, for a panel width W, Update is
                // placed at x = W - 110 - 84 - 24 = W - 218 and ends at W - 108, and Cancel starts
                // at W - 96. That leaves a 12 px gap, with both buttons 6 px from the top.
                update.Location = new Point(panel.Width - update.Width - btnWidth - 2 * gap, gap / 2);
                cancel.Location = new Point(panel.Width - btnWidth - gap, gap / 2);
                panel.Controls.Add(update);
                AcceptButton = update;
            }

            return panel;
        }

        /// <summary>
        /// Builds two auto-size columns. Only the headline row uses them separately, with the glyph
        /// in column 0 and text in column 1. Sections and the footer span both columns through
        /// FullWidth, and row tracks the next free row.
        /// </summary>
        private TableLayoutPanel BuildBody(MergeReport report)
        {
            int spacing = LogicalToDeviceUnits(14);
            int width = LogicalToDeviceUnits(ContentWidth);

            TableLayoutPanel table = new TableLayoutPanel
            {
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(spacing),
                BackColor = SystemColors.Window,
                Location = new Point(0, 0)
            };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // warning glyph
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // text column

            int iconSize = LogicalToDeviceUnits(32);
            // At 96 DPI this is 470 + 32 + 14 = 516, so spanning text wraps at the width of glyph,
            // gap and headline column together.
            int textWidth = width + iconSize + spacing;   // full width across both columns

            int row = 0;

            // Places a control across both columns at the current row and advances the row
            // counter. Every section and footer control goes through here, so their rows never
            // collide.
            void FullWidth(Control c)
            {
                table.Controls.Add(c, 0, row);
                table.SetColumnSpan(c, 2);
                row++;
            }

            // With an empty headline there is no glyph and no folder line, even when Folder is
            // set. Row stays 0, so the sections start at the top.
            if (report.Headline.Length > 0)
            {
                Icon glyph = report.Rejected ? SystemIcons.Error
                           : report.Sections.Exists(s => s.Destructive) ? SystemIcons.Warning
                                                                        : SystemIcons.Information;
                PictureBox icon = new PictureBox
                {
                    Image = glyph.ToBitmap(),
                    SizeMode = PictureBoxSizeMode.Zoom,
                    Size = new Size(iconSize, iconSize),
                    Margin = new Padding(0, 0, spacing, spacing)
                };
                table.Controls.Add(icon, 0, 0);

                Label head = Paragraph(report.Headline, width, bold: true);
                head.Margin = new Padding(0, 0, 0, LogicalToDeviceUnits(2));
                table.Controls.Add(head, 1, 0);
                // Row is set explicitly because the headline row was filled directly rather than
                // through FullWidth.
                row = 1;

                if (report.Folder.Length > 0)
                {
                    Label folder = Paragraph(report.Folder, width);
                    folder.ForeColor = SystemColors.GrayText;
                    folder.Margin = new Padding(0, 0, 0, spacing);
                    table.Controls.Add(folder, 1, row);
                    row++;
                }
            }

            foreach ((string header, string content, bool destructive) in report.Sections)
            {
                if (header.Length > 0)
                {
                    Label head = Paragraph(header, textWidth, bold: true);
                    head.Margin = new Padding(0, 0, 0, LogicalToDeviceUnits(3));
                    if (destructive)
                    {
                        head.ForeColor = Color.FromArgb(0xB0, 0x54, 0x00); // warning amber, readable on white
                    }
                    FullWidth(head);
                }
                // Content is always added, so an empty content string still produces an empty
                // label with its bottom spacing.
                Control para = InlineParagraph(content, textWidth);
                // Align body with the header text; small bottom for spacing
                para.Margin = new Padding(LogicalToDeviceUnits(2), 0, 0, spacing);
                FullWidth(para);
            }

            if (report.Footer.Length > 0)
            {
                Label footer = Paragraph(report.Footer, textWidth);
                footer.ForeColor = SystemColors.GrayText;
                // The TableLayoutPanel's bottom Padding already supplies the
                // bottom space.
                footer.Margin = new Padding(0, 0, 0, 0);
                FullWidth(footer);
            }

            return table;
        }

        /// <summary>
        /// Splitting on ** leaves normal text at even indices and bold text at odd ones. For
        /// example, "Removes **3** cells" gives "Removes ", "3" in bold, and " cells". "**Note**
        /// text" gives "", "Note" and " text". The empty part is skipped, but its index still
        /// counts, so "Note" keeps its bold parity.
        /// </summary>
        private Control InlineParagraph(string content, int width)
        {
            // Bold segments are wrapped in **. A one-row TableLayoutPanel keeps
            // each segment in its own cell.
            string[] parts = content.Split(new[] { "**" }, StringSplitOptions.None);
            // Text without any ** splits into one part and becomes a single plain label.
            if (parts.Length < 2)
            {
                return Paragraph(content, width);
            }

            TableLayoutPanel line = new TableLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 0,
                RowCount = 1,
                Margin = Padding.Empty
            };

            int used = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                string text = parts[i].Trim();
                if (text.Length == 0)
                {
                    continue;
                }

                // Each segment may wrap at the width still unused, but never narrower than a third
                // of the full width. With width 516 and a first segment 400 wide, the next gets
                // Max(116, 172) = 172.
                Label seg = Paragraph(text, Math.Max(width - used, width / 3), bold: (i % 2) == 1);
                line.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                // ColumnCount is increased before the add so that column index ColumnCount - 1
                // exists for the new segment.
                line.ColumnCount++;
                line.Controls.Add(seg, line.ColumnCount - 1, 0);
                used += seg.PreferredSize.Width;
            }

            return line;
        }

        /// <summary>
        /// With a MaximumSize height of 0, height is unbounded, so an AutoSize label grows downward
        /// and wraps at the given width.
        /// </summary>
        private Label Paragraph(string content, int width, bool bold = false)
        {
            Label label = new Label
            {
                Text = content,
                AutoSize = true,
                MaximumSize = new Size(width, 0),
                Margin = Padding.Empty
            };

            if (bold)
            {
                label.Font = new Font(Font, FontStyle.Bold);
            }

            return label;
        }
    }
}
