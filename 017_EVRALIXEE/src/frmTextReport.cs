using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>Shows a text report (read only) that can be copied or saved to a file.</summary>
    public class frmTextReport : frmBase
    {
        private readonly TextBox txtReport = new TextBox
        {
            Dock = DockStyle.Fill,
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f)
        };

        private string m_fileName = "";

        public frmTextReport(string report)
        {
            Text = "Report";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(560, 420);
            // The reports end their lines with \n alone; a text box needs \r\n.
            txtReport.Text = (report ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
            var btnClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnSave = new Button { Text = "Save...", Dock = DockStyle.Right };
            btnSave.Click += (s, e) =>
            {
                using (var dlg = new SaveFileDialog { Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*", FileName = m_fileName })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        File.WriteAllText(dlg.FileName, txtReport.Text);
            };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Controls.Add(btnClose);
            Controls.Add(txtReport);
            Controls.Add(pnlButtons);
            AcceptButton = CancelButton = btnClose;
        }

        /// <summary>The report is the text of the file the title names first ("decomp.jnp preview"): Save... proposes that file.</summary>
        public void ShowAsFile()
        {
            m_fileName = Text.Split(' ')[0];
        }
    }
}
