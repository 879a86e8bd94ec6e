/*
 * Dialog, built entirely in code, that lists profile lines in a two-column grid with one import
 * check box and one legend-label text box per line. The check box and text box for a line are kept
 * at the same index as its ProfileLineChoice. When OK is clicked, Accept writes the choices back
 * into those same objects, which the caller reads through Lines. Cancel leaves them unchanged. All
 * sizes are scaled from 96-DPI units by Spacing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    /// <summary>
    /// Title and Note only make up the check box caption, while Import and Label set the controls'
    /// initial state and are overwritten by Accept.
    /// </summary>
    public class ProfileLineChoice
    {
        public bool Import { get; set; }
        public string Title { get; set; } = "";
        public string Note { get; set; } = "";
        public string Label { get; set; } = "";
    }

    public class frmImportProfileData : Form
    {
        /// <summary>
        /// The caller's own list, or an empty one for null, so Accept's edits reach the caller's
        /// objects.
        /// </summary>
        private readonly List<ProfileLineChoice> m_lines;
        private readonly List<CheckBox> m_import = new List<CheckBox>();
        private readonly List<TextBox> m_labels = new List<TextBox>();

        public frmImportProfileData(string file, List<ProfileLineChoice> lines)
        {
            m_lines = lines ?? new List<ProfileLineChoice>();

            Text = "Import Vertical Profile Data";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // The grid fills row by row from left to right, so the order of Controls.Add decides
            // the column; adding two controls per line keeps each line on one row.
            TableLayoutPanel grid = new TableLayoutPanel
            {
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                Padding = new Padding(Spacing(14))
            };

            Label message = new Label();
            message.Text = "Lines in each panel of " + file + "." + Environment.NewLine +
                "Choose the ones to import and what to call them: the name is the line's own, so it" + Environment.NewLine +
                "shows on the page legend and in the series properties.";
            message.AutoSize = true;
            message.Margin = new Padding(0, 0, 0, Spacing(12));
            grid.Controls.Add(message);
            grid.SetColumnSpan(message, 2);

            Label label = new Label { Text = "Legend label", AutoSize = true, Margin = new Padding(Spacing(16), 0, 0, Spacing(4)) };
            grid.Controls.Add(new Label { Text = "Import", AutoSize = true, Margin = new Padding(0, 0, 0, Spacing(4)) });
            grid.Controls.Add(label);

            foreach (ProfileLineChoice line in m_lines)
            {
                // With Title "Salinity" and Note "panel 2" the caption is "Salinity   (panel 2)";
                // with an empty Note it is just the Title.
                CheckBox import = new CheckBox
                {
                    Text = string.IsNullOrEmpty(line.Note) ? line.Title : line.Title + "   (" + line.Note + ")",
                    Checked = line.Import,
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(0, Spacing(3), 0, Spacing(3))
                };
                TextBox name = new TextBox
                {
                    Text = line.Label,
                    Dock = DockStyle.Fill,
                    MinimumSize = new Size(Spacing(220), 0),
                    Margin = new Padding(Spacing(16), Spacing(3), 0, Spacing(3))
                };
                // The label box is editable only while its line is ticked; each lambda captures
                // the pair declared in its own loop pass.
                name.Enabled = import.Checked;
                import.CheckedChanged += (sender, e) => name.Enabled = import.Checked;

                m_import.Add(import);
                m_labels.Add(name);
                grid.Controls.Add(import);
                grid.Controls.Add(name);
            }

            // Command sets DialogResult, so these buttons close the dialog without a handler of
            // their own.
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
            // With right-to-left flow the first control added sits rightmost, which puts Cancel to
            // the right of OK.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            grid.Controls.Add(buttons);
            grid.SetColumnSpan(buttons, 2);

            Controls.Add(grid);
            AcceptButton = ok;
            CancelButton = cancel;

            // Enter reaches this handler too, through AcceptButton, and it runs before ShowDialog
            // returns.
            ok.Click += (sender, e) =>
            {
                Accept();
            };
        }

        public List<ProfileLineChoice> Lines { get { return m_lines; } }

        /// <summary>
        /// Labels of unticked lines are still copied; every label is trimmed.
        /// </summary>
        private void Accept()
        {
            for (int i = 0; i < m_lines.Count; i++)
            {
                m_lines[i].Import = m_import[i].Checked;
                m_lines[i].Label = m_labels[i].Text.Trim();
            }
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
        /// Rounds logical × DPI / 96: at 144 DPI, Spacing(14) gives 21, and at 96 DPI it gives 14.
        /// </summary>
        private int Spacing(int logical)
        {
            // Mono's WinForms has no LogicalToDeviceUnits: the form's DPI is the screen's.
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return (int)Math.Round(logical * g.DpiX / 96.0);
        }
    }
}
