using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Makes a water level series from tidal constituents (the Tides button of the series editor):
    /// each row an amplitude, a phase (degrees) and a speed (degrees per hour), summed as
    /// A cos(speed t - phase) with t the hours since the model's base date, from the start to the end
    /// day at the given step. On OK Times (days), WSEL and StationName hold the series.
    /// </summary>
    public class frmAstroTides : frmBase
    {
        public double[] Times;
        public double[] WSEL;
        public string StationName = "Tides";

        // The principal constituents and their speeds (degrees per hour).
        private static readonly (string name, double speed)[] Constituents =
        {
            ("M2", 28.9841042), ("S2", 30.0), ("N2", 28.4397295), ("K2", 30.0821373),
            ("K1", 15.0410686), ("O1", 13.9430356), ("P1", 14.9589314), ("Q1", 13.3986609),
        };

        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Top, Text = "Tides" };
        private readonly NumericUpDown nudStart = NewDays();
        private readonly NumericUpDown nudEnd = NewDays();
        private readonly NumericUpDown nudStep = new NumericUpDown { Dock = DockStyle.Top, Minimum = 1, Maximum = 1440, Value = 60 };
        private readonly DataGridView dgvConstituents = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, RowHeadersVisible = false };

        private static NumericUpDown NewDays() => new NumericUpDown { Dock = DockStyle.Top, Minimum = -100000, Maximum = 100000, DecimalPlaces = 4 };

        public frmAstroTides(Model model)
        {
            Text = "Astronomical Tides";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 420);
            dgvConstituents.Columns.Add("cstName", "Constituent");
            dgvConstituents.Columns.Add("cstAmp", "Amplitude");
            dgvConstituents.Columns.Add("cstPha", "Phase (deg)");
            dgvConstituents.Columns.Add("cstSpeed", "Speed (deg/hr)");
            foreach (var (name, speed) in Constituents)
                dgvConstituents.Rows.Add(name, 0.0, 0.0, speed);

            var btnOK = new Button { Text = "OK", Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(dgvConstituents);
            Controls.Add(nudStep);
            Controls.Add(new Label { Text = "Time step (minutes):", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(nudEnd);
            Controls.Add(new Label { Text = "End (day):", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(nudStart);
            Controls.Add(new Label { Text = "Start (day):", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(txtName);
            Controls.Add(new Label { Text = "Station:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(pnlButtons);
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                Generate();
                DialogResult = DialogResult.OK;
                Close();
            };
        }

        /// <summary>Sets the period the series covers: the run's start and end days after baseDate.</summary>
        public void SetTimes(DateTime baseDate, double start, double end)
        {
            nudStart.Value = (decimal)Math.Max((double)nudStart.Minimum, Math.Min((double)nudStart.Maximum, start));
            nudEnd.Value = (decimal)Math.Max((double)nudEnd.Minimum, Math.Min((double)nudEnd.Maximum, end));
        }

        /// <summary>Sums the constituents of the grid over the period into Times and WSEL.</summary>
        public void Generate()
        {
            StationName = txtName.Text;
            var terms = new List<(double amp, double phase, double speed)>();
            foreach (DataGridViewRow row in dgvConstituents.Rows)
            {
                if (row.IsNewRow) continue;
                double amp = Common.Parse.ParseDblSafe(row.Cells[1].Value?.ToString() ?? "0", 0);
                double phase = Common.Parse.ParseDblSafe(row.Cells[2].Value?.ToString() ?? "0", 0);
                double speed = Common.Parse.ParseDblSafe(row.Cells[3].Value?.ToString() ?? "0", 0);
                if (amp != 0) terms.Add((amp, phase, speed));
            }

            double start = (double)nudStart.Value, end = (double)nudEnd.Value, step = (double)nudStep.Value / 1440.0;
            int count = end > start ? (int)Math.Floor((end - start) / step) + 1 : 1;
            Times = new double[count];
            WSEL = new double[count];
            for (int i = 0; i < count; i++)
            {
                double t = start + i * step;
                double wsel = 0;
                foreach (var (amp, phase, speed) in terms)
                    wsel += amp * Math.Cos((speed * t * 24.0 - phase) * Math.PI / 180.0);
                Times[i] = t;
                WSEL[i] = wsel;
            }
        }
    }
}
