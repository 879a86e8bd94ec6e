using System;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Find and replace in a data grid (Ctrl+H or Ctrl+R): replaces the text in the selected cells,
    /// or in every editable cell when fewer than two are selected.
    /// </summary>
    public class frmReplace : Form
    {
        private readonly DataGridView m_grid;
        private readonly TextBox txtFind = new TextBox();
        private readonly TextBox txtReplace = new TextBox();
        private readonly Button btnReplaceAll = new Button();
        private readonly Button btnClose = new Button();

        public frmReplace(DataGridView grid)
        {
            m_grid = grid;
            InitializeComponent();
        }

        private readonly ListBox m_list;

        /// <summary>
        /// Find and replace in a list's item titles (the text the list shows, its DisplayMember or
        /// else the items' Title): the selected items, or every item when fewer than two are
        /// selected. The caller rebinds the list to show the new titles.
        /// </summary>
        public frmReplace(ListBox list)
        {
            m_list = list;
            InitializeComponent();
        }

        private int ReplaceInList(string find, string replace)
        {
            int count = 0;
            var items = new System.Collections.Generic.List<object>();
            if (m_list.SelectedItems.Count > 1)
                foreach (object o in m_list.SelectedItems) items.Add(o);
            else
                foreach (object o in m_list.Items) items.Add(o);

            string member = string.IsNullOrEmpty(m_list.DisplayMember) ? "Title" : m_list.DisplayMember;
            foreach (object o in items)
            {
                var prop = o?.GetType().GetProperty(member);
                var field = prop == null ? o?.GetType().GetField(member) : null;
                string text = (prop?.GetValue(o) ?? field?.GetValue(o)) as string;
                if (text == null || !text.Contains(find) || (prop != null && !prop.CanWrite)) continue;
                if (prop != null) prop.SetValue(o, text.Replace(find, replace));
                else field.SetValue(o, text.Replace(find, replace));
                count++;
            }
            return count;
        }

        /// <summary>Replaces the cells whose value is the text sought; returns how many cells changed.</summary>
        public int ReplaceAll(string find, string replace)
        {
            if (string.IsNullOrEmpty(find)) return 0;
            if (m_list != null) return ReplaceInList(find, replace);
            int count = 0;
            var cells = new System.Collections.Generic.List<DataGridViewCell>();
            if (m_grid.SelectedCells.Count > 1)
                foreach (DataGridViewCell c in m_grid.SelectedCells) cells.Add(c);
            else
                foreach (DataGridViewRow r in m_grid.Rows)
                    foreach (DataGridViewCell c in r.Cells) cells.Add(c);

            foreach (DataGridViewCell c in cells)
            {
                string text = c.Value?.ToString();
                if (c.ReadOnly || text == null || text != find) continue;
                c.Value = replace;
                count++;
            }
            return count;
        }

        private void btnReplaceAll_Click(object sender, EventArgs e)
        {
            int n = ReplaceAll(txtFind.Text, txtReplace.Text);
            DialogService.Show(this, n + (m_list != null ? " item(s) replaced." : " cell(s) replaced."), Text);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            var lblFind = new Label { Text = "Find what:", Left = 10, Top = 14, Width = 90 };
            var lblReplace = new Label { Text = "Replace with:", Left = 10, Top = 44, Width = 90 };
            txtFind.SetBounds(105, 10, 200, 22);
            txtReplace.SetBounds(105, 40, 200, 22);
            btnReplaceAll.Text = "Replace All";
            btnReplaceAll.SetBounds(105, 75, 95, 25);
            btnReplaceAll.Click += btnReplaceAll_Click;
            btnClose.Text = "Close";
            btnClose.SetBounds(210, 75, 95, 25);
            btnClose.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblFind, lblReplace, txtFind, txtReplace, btnReplaceAll, btnClose });
            ClientSize = new System.Drawing.Size(320, 110);
            AcceptButton = btnReplaceAll;
            CancelButton = btnClose;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Replace";
            ResumeLayout(false);
        }
    }
}
