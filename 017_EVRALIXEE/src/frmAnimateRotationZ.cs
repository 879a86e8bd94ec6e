using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE;

/// <summary>
/// Dialog that edits the 3D view's rotation about the Z axis: the step and total turn in degrees,
/// the delay between steps in seconds, whether it repeats, and the video written from the frames.
/// OK stores the choices in the options the view holds.
/// </summary>
public class frmAnimateRotationZ : frmBase
{
    private readonly AnimateRotationZOptions m_options;
    private readonly NumericUpDown nudStep = new NumericUpDown { DecimalPlaces = 1, Minimum = 0.1M, Maximum = 90M, Increment = 0.5M };
    private readonly NumericUpDown nudTotal = new NumericUpDown { DecimalPlaces = 0, Minimum = 1M, Maximum = 3600M, Increment = 30M };
    private readonly TextBox txtDelay = new TextBox();
    private readonly CheckBox chkCyclic = new CheckBox { Text = "Repeat without end", AutoSize = true };
    private readonly CustomRadioButton chkOutputAVI = new CustomRadioButton { Text = "AVI", AutoSize = true };
    private readonly CustomRadioButton chkOutputMP4 = new CustomRadioButton { Text = "MP4", AutoSize = true };
    private readonly TextBox txtFile = new TextBox { Width = 200 };

    public frmAnimateRotationZ(Model model, AnimateRotationZOptions options)
    {
        m_options = options;
        if (m_options.VideoOptions == null)
            m_options.VideoOptions = new EVRALIX.Common.Graphics.Settings.VideoSetting();
        Text = "Animate Rotation about Z Axis" + (model != null ? " (" + model.RunID + ")" : "");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MinimizeBox = MaximizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;

        var btnAnimate = new Button { Text = "Animate", DialogResult = DialogResult.OK };
        var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        var btnBrowse = new Button { Text = "...", Width = 30 };
        var pnlOutput = new FlowLayoutPanel { AutoSize = true };
        pnlOutput.Controls.AddRange(new Control[] { chkOutputAVI, chkOutputMP4, txtFile, btnBrowse });
        var pnlButtons = new FlowLayoutPanel { AutoSize = true };
        pnlButtons.Controls.AddRange(new Control[] { btnAnimate, btnCancel });
        var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
        table.Controls.Add(new Label { Text = "Step (degrees):", AutoSize = true });
        table.Controls.Add(nudStep);
        table.Controls.Add(new Label { Text = "Total turn (degrees):", AutoSize = true });
        table.Controls.Add(nudTotal);
        table.Controls.Add(new Label { Text = "Delay (s):", AutoSize = true });
        table.Controls.Add(txtDelay);
        table.Controls.Add(new Label());
        table.Controls.Add(chkCyclic);
        table.Controls.Add(new Label { Text = "Video file:", AutoSize = true });
        table.Controls.Add(pnlOutput);
        table.Controls.Add(new Label());
        table.Controls.Add(pnlButtons);
        Controls.Add(table);
        AcceptButton = btnAnimate;
        CancelButton = btnCancel;

        nudStep.Value = Math.Max(nudStep.Minimum, Math.Min(nudStep.Maximum, (decimal)m_options.Step));
        nudTotal.Value = Math.Max(nudTotal.Minimum, Math.Min(nudTotal.Maximum, (decimal)m_options.Total));
        // Delay is stored in milliseconds but shown in seconds, as in the blanking animation.
        txtDelay.Text = string.Format("{0:F3}", 0.001 * m_options.Delay);
        chkCyclic.Checked = m_options.Cyclic;
        chkOutputAVI.Checked = m_options.ToAVI && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
        chkOutputMP4.Checked = m_options.ToMP4 && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
        txtFile.Text = m_options.VideoOptions.FileName;

        btnBrowse.Click += (s, e) =>
        {
            using (var dlg = new SaveFileDialog { Filter = chkOutputMP4.Checked ? "MP4 Files (*.mp4)|*.mp4" : "AVI Files (*.avi)|*.avi" })
                if (dlg.ShowDialog(this) == DialogResult.OK) txtFile.Text = dlg.FileName;
        };
        btnAnimate.Click += btnAnimate_Click;
    }

    private void btnAnimate_Click(object sender, EventArgs e)
    {
        if ((chkOutputAVI.Checked || chkOutputMP4.Checked) && txtFile.Text.Trim() == "")
        {
            DialogService.Show(Constants.SelectFilePathStoreVideoFile, EE_Config.ApplicationName());
            txtFile.Focus();
            DialogResult = DialogResult.None;
            return;
        }
        // A delay that does not parse keeps the previous one.
        if (double.TryParse(txtDelay.Text, out double delay))
            m_options.Delay = Math.Max(1, (int)Math.Round(1000 * delay));
        m_options.Step = (float)nudStep.Value;
        m_options.Total = (float)nudTotal.Value;
        m_options.Cyclic = chkCyclic.Checked;
        m_options.VideoOptions.FileName = txtFile.Text;
        m_options.VideoOptions.IsMP4 = chkOutputMP4.Checked;
        m_options.ToAVI = chkOutputAVI.Checked && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
        m_options.ToMP4 = chkOutputMP4.Checked && !string.IsNullOrEmpty(m_options.VideoOptions.FileName);
    }
}
