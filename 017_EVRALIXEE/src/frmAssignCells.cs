using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Assigns one value to the cells of the model (Values: one per grid cell) and says whether the
    /// assignment replaces what the cells held (IsOverwrite).
    /// </summary>
    public class frmAssignCells : frmBase
    {
        private readonly Model m_model;
        private readonly NumericUpDown nudValue = new NumericUpDown { Dock = DockStyle.Top, DecimalPlaces = 3, Minimum = -1000000, Maximum = 1000000 };
        private readonly CheckBox chkOverwrite = new CheckBox { Text = "Replace the existing cells", Dock = DockStyle.Top };

        public bool IsOverwrite { get; private set; }

        public float[] Values { get; private set; }

        /// <summary>The value assigned, and to how many cells.</summary>
        public float Value => (float)nudValue.Value;

        public int Count => Values?.Length ?? 0;

        public frmAssignCells(Model model, string title, string caption, float defaultValue)
        {
            m_model = model;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 110);
            nudValue.Value = (decimal)defaultValue;
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(chkOverwrite);
            Controls.Add(nudValue);
            Controls.Add(new Label { Text = caption, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                IsOverwrite = chkOverwrite.Checked;
                Values = Enumerable.Repeat((float)nudValue.Value, m_model.Grid.Cells.Count).ToArray();
            };
        }
    }
}
