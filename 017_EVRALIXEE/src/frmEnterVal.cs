using System;
using System.Windows.Forms;
using EVRALIX;

namespace EVRALIX.EE
{
    /// <summary>
    /// Asks the one value a series tool needs, by m_frmType: the decimal places breakpoints are
    /// rounded to (val), the total flow spread over a group's cells (totalFlow), or else the layer a
    /// series is smoothed or imported on (lyr: preset to the number of layers; on OK -1 for all
    /// layers, otherwise the one-based layer).
    /// </summary>
    public class frmEnterVal : frmBase
    {
        public FormTemplateType m_frmType = FormTemplateType.SmoothSeries;
        public int val = 2;
        public float totalFlow;
        public int lyr = 1;

        private readonly Label lblValue = new Label { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(4) };
        private readonly NumericUpDown nudValue = new NumericUpDown { Dock = DockStyle.Top, Minimum = 0, Maximum = 1000000, DecimalPlaces = 0 };
        private readonly ComboBox cbxLayer = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

        public frmEnterVal()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(280, 110);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(cbxLayer);
            Controls.Add(nudValue);
            Controls.Add(lblValue);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) => ReadValue();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            bool layers = m_frmType == FormTemplateType.SmoothSeries || m_frmType == FormTemplateType.ImportDataLayer;
            cbxLayer.Visible = layers;
            nudValue.Visible = !layers;
            switch (m_frmType)
            {
                case FormTemplateType.RoundingOptionForBreakpoint:
                    lblValue.Text = "Decimal places of the breakpoints:";
                    nudValue.Maximum = 10;
                    nudValue.Value = Math.Max(0, Math.Min(10, val));
                    break;
                case FormTemplateType.TotalFlow:
                    lblValue.Text = "Total flow to distribute over the cells:";
                    nudValue.DecimalPlaces = 3;
                    nudValue.Minimum = -1000000;
                    nudValue.Value = (decimal)totalFlow;
                    break;
                default:
                    lblValue.Text = "Layer:";
                    cbxLayer.Items.Add("All layers");
                    for (int k = 1; k <= Math.Max(1, lyr); k++)
                        cbxLayer.Items.Add("Layer " + k);
                    cbxLayer.SelectedIndex = 0;
                    break;
            }
        }

        private void ReadValue()
        {
            if (m_frmType == FormTemplateType.RoundingOptionForBreakpoint) val = (int)nudValue.Value;
            else if (m_frmType == FormTemplateType.TotalFlow) totalFlow = (float)nudValue.Value;
            else lyr = cbxLayer.SelectedIndex <= 0 ? -1 : cbxLayer.SelectedIndex;
        }
    }
}
