using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// The find and replace dialog of the data grids: the text to find (strFind), the text that
    /// replaces it (strReplace) and whether every match is replaced (replaceAll) or the first of a row.
    /// </summary>
    public class frmDataSearch : frmBase
    {
        public string strFind = "";
        public string strReplace = "";
        public bool replaceAll = true;

        private readonly TextBox txtFind = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox txtReplace = new TextBox { Dock = DockStyle.Top };
        private readonly CheckBox chkReplaceAll = new CheckBox { Text = "Replace all", Dock = DockStyle.Top };

        public frmDataSearch()
        {
            Text = "Find / Replace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 150);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(chkReplaceAll);
            Controls.Add(txtReplace);
            Controls.Add(new Label { Text = "Replace with:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(txtFind);
            Controls.Add(new Label { Text = "Find:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                strFind = txtFind.Text;
                strReplace = txtReplace.Text;
                replaceAll = chkReplaceAll.Checked;
            };
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            txtFind.Text = strFind ?? "";
            txtReplace.Text = strReplace ?? "";
            chkReplaceAll.Checked = replaceAll;
        }
    }
}
