/*
 * Edits a vector layer's streamlet colour ramp. The constructor reads the layer's StreamOptions
 * into the controls. OK writes them back and then calls ApplyStreamletChanges. Item 0 of the combo
 * box is a plain string that stands for the parameter's own ramp. Every later item is a ColorRamp,
 * sorted by ID.
 */
namespace EVRALIX.EFDC
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using EVRALIX.Common.Graphics;
    using EVRALIX.Common.SystemHelpers;

    /// <summary>
    /// The ramp of a vector layer's coloured streamlets (frmStreamletOptions' Color Ramp button):
    /// the scheme (StreamletOptions.RampScheme, -1 the parameter's own), its direction, and an
    /// automatic or typed Minimum/Maximum. OK writes them to the layer and applies at once.
    /// </summary>
    public class frmStreamletColorRampOptions : Form
    {
        private readonly EE_Vector2D m_layer;
        private ComboBox cboScheme;
        private CheckBox chkReverse, chkAutoRange;
        private TextBox txtMin, txtMax;
        private Button btnOK, btnCancel;

        public frmStreamletColorRampOptions(EE_Vector2D layer)
        {
            m_layer = layer;
            InitializeComponent();
            var opts = layer.StreamOptions;
            // Item 0 stays selected when no ramp's ID matches RampScheme, such as the -1 scheme.
            cboScheme.Items.Add("(Parameter's own)");
            foreach (var ramp in ReflectionHelper.GetEnumerableOfType<ColorRamp>().OrderBy(r => r.ID))
                cboScheme.Items.Add(ramp);
            cboScheme.SelectedIndex = 0;
            // The loop starts at 1 because casting the string at index 0 to ColorRamp would throw.
            // If two ramps share an ID, the later one wins.
            for (int i = 1; i < cboScheme.Items.Count; i++)
                if (((ColorRamp)cboScheme.Items[i]).ID == opts.RampScheme) cboScheme.SelectedIndex = i;
            chkReverse.Checked = opts.ColorByReverse;
            chkAutoRange.Checked = opts.RampAutoRange;
            txtMin.Text = opts.RampMin.ToString("g7", CultureInfo.InvariantCulture);
            txtMax.Text = opts.RampMax.ToString("g7", CultureInfo.InvariantCulture);
            // This handler keeps Minimum and Maximum editable only while the range is typed. The
            // next line sets their starting state, because Checked was assigned before the handler
            // was attached.
            chkAutoRange.CheckedChanged += (s, e) => txtMin.Enabled = txtMax.Enabled = !chkAutoRange.Checked;
            txtMin.Enabled = txtMax.Enabled = !chkAutoRange.Checked;
        }

        private void InitializeComponent()
        {
            Text = "Streamlet Color Ramp";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(260, 190);
            Controls.Add(new Label { Text = "Color Ramp", Left = 12, Top = 15, Width = 80 });
            cboScheme = new ComboBox { Left = 95, Top = 12, Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            chkReverse = new CheckBox { Text = "Reverse", Left = 12, Top = 42, Width = 200 };
            chkAutoRange = new CheckBox { Text = "Automatic Range", Left = 12, Top = 68, Width = 200 };
            Controls.Add(new Label { Text = "Minimum", Left = 12, Top = 99, Width = 80 });
            txtMin = new TextBox { Left = 95, Top = 96, Width = 150 };
            Controls.Add(new Label { Text = "Maximum", Left = 12, Top = 127, Width = 80 });
            txtMax = new TextBox { Left = 95, Top = 124, Width = 150 };
            btnOK = new Button { Text = "OK", Left = 88, Top = 155, Width = 75, DialogResult = DialogResult.OK };
            btnCancel = new Button { Text = "Cancel", Left = 170, Top = 155, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { cboScheme, chkReverse, chkAutoRange, txtMin, txtMax, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var opts = m_layer.StreamOptions;
            // The string item at index 0 maps back to StreamletOptions.RampSchemeDefault.
            opts.RampScheme = cboScheme.SelectedItem is ColorRamp ramp ? ramp.ID : StreamletOptions.RampSchemeDefault;
            opts.ColorByReverse = chkReverse.Checked;
            opts.RampAutoRange = chkAutoRange.Checked;
            // A box that does not parse keeps its value.
            if (double.TryParse(txtMin.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var min)) opts.RampMin = min;
            if (double.TryParse(txtMax.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var max)) opts.RampMax = max;
            // This call comes after every option has been written, so the layer applies the whole
            // new set together.
            m_layer.ApplyStreamletChanges();
        }
    }
}
