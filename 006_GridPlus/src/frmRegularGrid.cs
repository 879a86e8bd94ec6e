/*
 * Builds a fixed-size dialog whose five number boxes start from the grid's current values, clamped
 * to each box's range, and writes them back into the same RegularGrid on Preview or OK. Generate
 * copies the boxes into the grid, regenerates it in the grid's own view coordinate system and
 * refreshes the node count label. Because of this, the grid keeps the previewed values whichever
 * button closes the dialog. OK regenerates first and only then sets the dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GridPlus
{
    /// <summary>
    /// Cell sizes, growth rates and rotation of a new regular grid (in the metres of the UTM zone
    /// the grid is built in). Preview and OK rebuild the grid from its handles with these values.
    /// </summary>
    public class frmRegularGrid : Form
    {
        private readonly RegularGrid m_grid;
        /// <summary>
        /// Cell sizes accept three decimals from 0.001 up, the growth boxes stay between -1 and 1,
        /// and rotation covers a full turn either way with two decimals.
        /// </summary>
        private readonly NumericUpDown nudDX = Number(0.001M, 1e7M, 3);
        private readonly NumericUpDown nudDY = Number(0.001M, 1e7M, 3);
        private readonly NumericUpDown nudGrowthX = Number(-1M, 1M, 3);
        private readonly NumericUpDown nudGrowthY = Number(-1M, 1M, 3);
        private readonly NumericUpDown nudRotation = Number(-360M, 360M, 2);
        private readonly Label lblSize = new Label();
        private readonly Button btnPreview = new Button { Text = "Preview" };
        private readonly Button btnOK = new Button { Text = "OK" };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public frmRegularGrid(RegularGrid grid, int zone)
        {
            m_grid = grid;
            Text = "Regular Grid";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            int top = 12;
            // Zone 0 labels the values as plain grid coordinates instead of a UTM zone.
            Controls.Add(new Label { Text = zone == 0 ? "Grid coordinates" : string.Format("UTM zone {0}", zone), Left = 12, Top = top, Width = 260 });
            top += 26;
            foreach (var (text, nud, value) in new (string, NumericUpDown, double)[] {
                ("Cell size DX (m)", nudDX, grid.DX), ("Cell size DY (m)", nudDY, grid.DY),
                ("Growth rate X", nudGrowthX, grid.GrowthX), ("Growth rate Y", nudGrowthY, grid.GrowthY),
                ("Rotation (deg)", nudRotation, grid.Rotation) })
            {
                Controls.Add(new Label { Text = text, Left = 12, Top = top + 3, Width = 120 });
                nud.SetBounds(140, top, 132, 22);
                // NumericUpDown rejects a value outside its range, so the grid's value is clamped
                // first: a DX of 0 shows as 0.001 and a rotation of 400 as 360.
                nud.Value = Math.Min(nud.Maximum, Math.Max(nud.Minimum, (decimal)value));
                Controls.Add(nud);
                top += 28;
            }
            lblSize.SetBounds(12, top + 2, 260, 20);
            top += 26;
            btnPreview.SetBounds(35, top, 75, 25);
            btnOK.SetBounds(116, top, 75, 25);
            btnCancel.SetBounds(197, top, 75, 25);
            // Rows stack 28 pixels apart below a 26-pixel header, so the buttons land at 12 + 26 +
            // 5 × 28 + 26 = 204 and the client area is 241 high.
            ClientSize = new Size(284, top + 37);
            Controls.AddRange(new Control[] { lblSize, btnPreview, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ShowSize();

            btnPreview.Click += (s, e) => Generate();
            btnOK.Click += (s, e) => { Generate(); DialogResult = DialogResult.OK; };
        }

        private static NumericUpDown Number(decimal min, decimal max, int decimals)
        {
            // Three-decimal boxes step by 1 per arrow click, while the two-decimal rotation box
            // steps by 0.5.
            return new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals, Increment = decimals > 2 ? 1M : 0.5M };
        }

        private void Generate()
        {
            m_grid.DX = (double)nudDX.Value;
            m_grid.DY = (double)nudDY.Value;
            m_grid.GrowthX = (double)nudGrowthX.Value;
            m_grid.GrowthY = (double)nudGrowthY.Value;
            m_grid.Rotation = (double)nudRotation.Value;
            m_grid.GenerateGrid(m_grid._viewCoordSys);
            ShowSize();
        }

        private void ShowSize()
        {
            lblSize.Text = string.Format("{0} x {1} nodes", m_grid.NX, m_grid.NY);
        }
    }
}
