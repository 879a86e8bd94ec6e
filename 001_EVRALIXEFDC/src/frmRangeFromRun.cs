namespace EVRALIX.EFDC
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Takes a surface layer's value range over the run (frmSurfaceOptions' Range from Run button):
    /// the user picks the time window, OK scans it with EE_Surface.ComputeRunRange and closes with
    /// the range (model units) in Range; a cancelled scan or a window with no data leaves it null.
    /// </summary>
    public class frmRangeFromRun : Form
    {
        private readonly EE_Surface m_layer;
        private TextBox txtBegin, txtEnd;
        private ProgressBar pbScan;
        private Button btnOK, btnCancel;

        public (float min, float max)? Range { get; private set; }

        public frmRangeFromRun(EE_Surface layer)
        {
            m_layer = layer;
            InitializeComponent();
            double[] times = layer.Model?.GetTimes(layer.Parameter.ID, false, layer.ClassOption);
            if (times != null && times.Length > 0)
            {
                txtBegin.Text = times[0].ToString("g7", CultureInfo.InvariantCulture);
                txtEnd.Text = times[times.Length - 1].ToString("g7", CultureInfo.InvariantCulture);
            }
        }

        private void InitializeComponent()
        {
            Text = "Range from Run";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(260, 150);
            Controls.Add(new Label { Text = "Begin Time (days)", Left = 12, Top = 15, Width = 120 });
            txtBegin = new TextBox { Left = 140, Top = 12, Width = 105 };
            Controls.Add(new Label { Text = "End Time (days)", Left = 12, Top = 45, Width = 120 });
            txtEnd = new TextBox { Left = 140, Top = 42, Width = 105 };
            pbScan = new ProgressBar { Left = 12, Top = 77, Width = 233, Height = 16 };
            btnOK = new Button { Text = "OK", Left = 88, Top = 110, Width = 75 };
            btnCancel = new Button { Text = "Cancel", Left = 170, Top = 110, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { txtBegin, txtEnd, pbScan, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty or unreadable box leaves that end of the window open.
            double begin = double.TryParse(txtBegin.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var b) ? b : double.MinValue;
            double end = double.TryParse(txtEnd.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var t) ? t : double.MaxValue;
            Cursor = Cursors.WaitCursor;
            try
            {
                Range = m_layer.ComputeRunRange(begin, end, (i, n) => { pbScan.Maximum = n; pbScan.Value = Math.Min(i + 1, n); });
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
