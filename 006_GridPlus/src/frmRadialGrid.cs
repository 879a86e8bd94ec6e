/*
 * Generate copies the inputs into the grid and rebuilds it. It runs once in the constructor so
 * that the node count shows at once, again on Preview, and again on OK before the dialog closes.
 * Cancel only closes the dialog, so whatever the constructor or Preview last wrote to the grid
 * stays.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GridPlus
{
    /// <summary>
    /// Radii, bearings, angular step and cell aspect of a new radial grid around its centre (in
    /// the metres of the UTM zone the grid is built in). Preview and OK rebuild the grid.
    /// </summary>
    public class frmRadialGrid : Form
    {
        private readonly RadialGrid m_grid;
        private readonly NumericUpDown nudR1 = Number(0.01M, 1e6M, 2);
        private readonly NumericUpDown nudR2 = Number(0.01M, 1e6M, 2);
        private readonly NumericUpDown nudA1 = Number(-360M, 720M, 2);
        private readonly NumericUpDown nudA2 = Number(-360M, 720M, 2);
        private readonly NumericUpDown nudDA = Number(0.01M, 90M, 2);
        private readonly NumericUpDown nudAspect = Number(0.01M, 100M, 2);
        private readonly Label lblSize = new Label();
        private readonly Button btnPreview = new Button { Text = "Preview" };
        private readonly Button btnOK = new Button { Text = "OK" };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public frmRadialGrid(RadialGrid grid, int zone)
        {
            m_grid = grid;
            Text = "Radial Grid";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            int top = 12;
            // A zone of 0 is shown as plain grid coordinates rather than as a UTM zone.
            Controls.Add(new Label { Text = zone == 0 ? "Grid coordinates" : string.Format("UTM zone {0}", zone), Left = 12, Top = top, Width = 260 });
            top += 26;
            // The cell aspect has no grid field to start from, so it opens at 1 each time.
            foreach (var (text, nud, value) in new (string, NumericUpDown, double)[] {
                ("Inner radius (m)", nudR1, grid.R1), ("Outer radius (m)", nudR2, grid.R2),
                ("From bearing (deg)", nudA1, grid.A1), ("To bearing (deg)", nudA2, grid.A2),
                ("Angular step (deg)", nudDA, grid.dA), ("Cell aspect", nudAspect, 1.0) })
            {
                Controls.Add(new Label { Text = text, Left = 12, Top = top + 3, Width = 120 });
                nud.SetBounds(140, top, 132, 22);
                // The value is clamped because NumericUpDown.Value throws outside
                // Minimum..Maximum. For example, a stored inner radius of 0 shows as 0.01, and a
                // bearing of 800 shows as 720.
                nud.Value = Math.Min(nud.Maximum, Math.Max(nud.Minimum, (decimal)value));
                Controls.Add(nud);
                top += 28;
            }
            lblSize.SetBounds(12, top + 2, 260, 20);
            top += 26;
            btnPreview.SetBounds(35, top, 75, 25);
            btnOK.SetBounds(116, top, 75, 25);
            btnCancel.SetBounds(197, top, 75, 25);
            ClientSize = new Size(284, top + 37);
            Controls.AddRange(new Control[] { lblSize, btnPreview, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // The grid is rebuilt here from the clamped values, before the dialog is shown.
            Generate();

            btnPreview.Click += (s, e) => Generate();
            btnOK.Click += (s, e) => { Generate(); DialogResult = DialogResult.OK; };
        }

        private static NumericUpDown Number(decimal min, decimal max, int decimals)
        {
            return new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals };
        }

        private void Generate()
        {
            m_grid.R1 = (double)nudR1.Value;
            m_grid.R2 = (double)nudR2.Value;
            m_grid.A1 = (double)nudA1.Value;
            m_grid.A2 = (double)nudA2.Value;
            m_grid.dA = (double)nudDA.Value;
            // The grid keeps the radii, bearings and step as fields, but the aspect is passed only
            // to this call.
            m_grid.GenerateGrid(m_grid.R1, m_grid.R2, m_grid.A1, m_grid.A2, m_grid.dA, (double)nudAspect.Value, m_grid._viewCoordSys);
            lblSize.Text = string.Format("{0} x {1} nodes", m_grid.NX, m_grid.NY);
        }
    }
}
