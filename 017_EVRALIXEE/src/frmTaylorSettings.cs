/*
 * Edits a TaylorDiagramSettings object through a modal dialog. The constructor copies the
 * settings' four pens and four fonts into arrays indexed by the Tag values of the matching
 * buttons, then fills the controls. A chosen font replaces its array entry and reaches the
 * settings only when OK runs GetValues. Cancel leaves the intervals, titles, checkboxes and fonts
 * of the settings untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.Graphics.Settings;

namespace EVRALIX.EE
{
    public partial class frmTaylorSettings : frmBase
    {
        private TaylorDiagramSettings m_settings;
        private Pen[] m_pens;
        private Font[] m_fonts; // 0 = scale, 1 = title

	    public frmTaylorSettings(TaylorDiagramSettings settings)
        {
            InitializeComponent();

            m_settings = settings;
            // This order must match the pen buttons' Tag values: Axis 0, Stdev 1, Correl 2, CRMSD
            // 3.
            m_pens = new Pen[] {settings.AxisLine,settings.StdGridLine,settings.CorrelGridLine,settings.CRMSDGridLine};
            // This order must match the font buttons' Tag values: Number 0, Title 1, Correl 2,
            // Legend 3.
            m_fonts  = new Font[] {settings.NumberFont,settings.TitleFont,settings.CorrelFont,
                                   settings.LegendFont};

            ShowValues();
        }

        public void ShowValues()
        {
            if (m_settings == null) return;

            txtStdev.Text = m_settings.StdInterval.ToString();
            txtCRMSD.Text = m_settings.CRMSDInterval.ToString();
            chkLabels.Checked = m_settings.ShowLabels;
            chkLegend.Checked = m_settings.ShowLegend;
            txtStdTitle.Text = m_settings.StdTitle;
            txtCorrelTitle.Text = m_settings.CorrelTitle;
        }

        public void GetValues()
        {
            if (m_settings == null) return;

            // The current interval is passed as ParseDblSafe's second argument.
            m_settings.StdInterval = EVRALIX.Common.Utilities.ParseDblSafe(txtStdev.Text, m_settings.StdInterval, "");
            m_settings.CRMSDInterval = EVRALIX.Common.Utilities.ParseDblSafe(txtCRMSD.Text, m_settings.CRMSDInterval, "");
            m_settings.StdTitle = txtStdTitle.Text;
            m_settings.CorrelTitle = txtCorrelTitle.Text;

            m_settings.ShowLabels = chkLabels.Checked;
            m_settings.ShowLegend = chkLegend.Checked;
            m_settings.NumberFont = m_fonts[0];
            m_settings.TitleFont = m_fonts[1];
            m_settings.CorrelFont = m_fonts[2];
            m_settings.LegendFont = m_fonts[3];

        }

        private void btnPen_Click(object sender, EventArgs e)
        {
            // The Tag is a string, so Tag "2" on the Correlation button selects m_pens[2].
            int index = Convert.ToInt32(((Button)sender).Tag);
            // The pen object itself is passed. GetValues copies no pens back, so any change must
            // be made on this shared instance.
            frmLineOptions frmLine = new frmLineOptions(m_pens[index], true, false);
            frmLine.ShowDialog();
        }

        private void btnFont_Click(object sender, EventArgs e)
		{
			int index = Convert.ToInt32(((Button)sender).Tag);

			FontDialog dlg = new FontDialog();
            dlg.Font = m_fonts[index];
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Only the array changes here. The settings receive the font in GetValues.
				m_fonts[index] = dlg.Font;
			}
		}

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so the form closes after this handler returns.
            GetValues();
        }

    }
}
