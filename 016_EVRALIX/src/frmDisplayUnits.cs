using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX
{
    /// <summary>
    /// Picks the units an axis shows its values in (OutputUnit) for values held in the model's
    /// units (InputUnit). Both lists hold the units of the model unit's category; with
    /// isModelFixed the model unit is shown but not changed.
    /// </summary>
    public class frmDisplayUnits : Form
    {
        private readonly ComboBox m_input = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox m_output = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public Units InputUnit { get; private set; }
        public Units OutputUnit { get; private set; }

        public frmDisplayUnits(Units modelUnits, Units displayUnits, bool isModelFixed)
        {
            InputUnit = modelUnits;
            OutputUnit = displayUnits ?? modelUnits;

            Text = "Display Units";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Units compare equal by abbreviation, so the lists select the passed units through
            // their equal instances.
            List<Units> units = modelUnits != null ? Units.GetUnitsByCategory(modelUnits.Category).OrderBy(u => u.Name).ToList() : new List<Units>();
            m_input.Items.AddRange(units.ToArray());
            m_output.Items.AddRange(units.ToArray());
            m_input.SelectedItem = units.FirstOrDefault(u => u.Equals(InputUnit));
            m_output.SelectedItem = units.FirstOrDefault(u => u.Equals(OutputUnit));
            m_input.Enabled = !isModelFixed;
            m_input.MinimumSize = m_output.MinimumSize = new Size(Spacing(180), 0);

            TableLayoutPanel grid = new TableLayoutPanel
            {
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                Padding = new Padding(Spacing(14))
            };
            grid.Controls.Add(new Label { Text = "Model units", AutoSize = true, Anchor = AnchorStyles.Left });
            grid.Controls.Add(m_input);
            grid.Controls.Add(new Label { Text = "Display units", AutoSize = true, Anchor = AnchorStyles.Left });
            grid.Controls.Add(m_output);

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
            ok.Click += (sender, e) =>
            {
                if (m_input.SelectedItem is Units input)
                    InputUnit = input;
                if (m_output.SelectedItem is Units output)
                    OutputUnit = output;
            };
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
