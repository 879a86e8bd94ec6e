using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;

namespace GridPlus
{
    /// <summary>
    /// Asks for the number of intervals along I and along J (a refinement or coarsening factor,
    /// or the grid points of a grid made from splines) and, when showGrowth is set, a growth
    /// rate for each. OK writes them into the two GridFactor objects given (SetParams), whose
    /// Count is then the number of intervals plus one. A block of iType 1 runs along I only and
    /// one of iType 2 along J only, so the other direction is left at 1.
    /// </summary>
    public class frmFactors : Form
    {
        private readonly GridFactor m_mFac, m_nFac;
        private readonly NumericUpDown nudM = new NumericUpDown { Minimum = 1, Maximum = 10000 };
        private readonly NumericUpDown nudN = new NumericUpDown { Minimum = 1, Maximum = 10000 };
        private readonly NumericUpDown nudGrowthM = new NumericUpDown { Minimum = -1, Maximum = 1, DecimalPlaces = 3, Increment = 0.01M };
        private readonly NumericUpDown nudGrowthN = new NumericUpDown { Minimum = -1, Maximum = 1, DecimalPlaces = 3, Increment = 0.01M };
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public frmFactors(GridFactor mFac, GridFactor nFac, string title, string groupTitle, string label, int iType, bool showGrowth)
        {
            m_mFac = mFac;
            m_nFac = nFac;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            var grp = new GroupBox { Text = groupTitle, Left = 12, Top = 8, Width = 300, Height = showGrowth ? 110 : 80 };
            grp.Controls.Add(new Label { Text = label, Left = 10, Top = 22, Width = 130 });
            grp.Controls.Add(new Label { Text = "I", Left = 145, Top = 22, Width = 15 });
            grp.Controls.Add(new Label { Text = "J", Left = 225, Top = 22, Width = 15 });
            nudM.SetBounds(160, 20, 60, 22);
            nudN.SetBounds(240, 20, 55, 22);
            nudM.Value = Math.Max(1, (mFac?.Count ?? 2) - 1);
            nudN.Value = Math.Max(1, (nFac?.Count ?? 2) - 1);
            nudM.Enabled = iType != 2;
            nudN.Enabled = iType != 1;
            grp.Controls.AddRange(new Control[] { nudM, nudN });
            if (showGrowth)
            {
                grp.Controls.Add(new Label { Text = "Growth rate:", Left = 10, Top = 52, Width = 130 });
                nudGrowthM.SetBounds(160, 50, 60, 22);
                nudGrowthN.SetBounds(240, 50, 55, 22);
                nudGrowthM.Value = (decimal)Math.Max(-1, Math.Min(1, mFac?.Growth ?? 0));
                nudGrowthN.Value = (decimal)Math.Max(-1, Math.Min(1, nFac?.Growth ?? 0));
                grp.Controls.AddRange(new Control[] { nudGrowthM, nudGrowthN });
            }
            btnOK.SetBounds(156, grp.Bottom + 10, 75, 25);
            btnCancel.SetBounds(237, grp.Bottom + 10, 75, 25);
            ClientSize = new Size(324, btnOK.Bottom + 12);
            Controls.AddRange(new Control[] { grp, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            btnOK.Click += (s, e) =>
            {
                m_mFac?.SetParams(nudM.Enabled ? (int)nudM.Value : 1, (double)nudGrowthM.Value, m_mFac.Position);
                m_nFac?.SetParams(nudN.Enabled ? (int)nudN.Value : 1, (double)nudGrowthN.Value, m_nFac.Position);
            };
        }
    }
}
