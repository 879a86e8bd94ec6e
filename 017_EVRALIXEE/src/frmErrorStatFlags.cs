using System;
using System.Windows.Forms;
using EVRALIX.Common.TimeSeries;

namespace EVRALIX.EE
{
    /// <summary>
    /// Which error statistics the calibration reports show (the flags, edited in place; the first
    /// five columns are always shown) and the formats of their values and dates (GetFormats).
    /// </summary>
    public class frmErrorStatFlags : frmBase
    {
        private const int AlwaysShown = 5;
        private readonly bool[] m_flags;
        private readonly CheckedListBox lstStats = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox txtValueFormat = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox txtDateFormat = new TextBox { Dock = DockStyle.Top };

        public frmErrorStatFlags(bool[] flags, string[] formats)
        {
            m_flags = flags ?? new bool[0];
            Text = "Error Statistics";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 440);
            string[] heads = ErrorStat.ErrorHeaders();
            for (int i = AlwaysShown; i < m_flags.Length; i++)
                lstStats.Items.Add(i < heads.Length ? heads[i] : "Statistic " + (i + 1), m_flags[i]);
            txtValueFormat.Text = formats != null && formats.Length > 0 ? formats[0] : "F3";
            txtDateFormat.Text = formats != null && formats.Length > 1 ? formats[1] : "yyyy-MM-dd HH:mm";

            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(lstStats);
            Controls.Add(txtDateFormat);
            Controls.Add(new Label { Text = "Date format:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(txtValueFormat);
            Controls.Add(new Label { Text = "Value format:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                for (int i = AlwaysShown; i < m_flags.Length; i++)
                    m_flags[i] = lstStats.GetItemChecked(i - AlwaysShown);
            };
        }

        /// <summary>The value format and the date format.</summary>
        public string[] GetFormats() => new[] { txtValueFormat.Text, txtDateFormat.Text };
    }
}
