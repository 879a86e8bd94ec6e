using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// The Comments dialog of <see cref="MapCommentHost"/>: edits a list of comment copies.
    /// Apply raises <see cref="Applied"/>; OK closes with DialogResult.OK; the host reads
    /// <see cref="Comments"/>.
    /// </summary>
    public class frmMapComments : Form
    {
        readonly List<MapComment> _comments;
        readonly ListBox lstComments = new ListBox();
        readonly TextBox txtTitle = new TextBox();
        readonly TextBox txtText = new TextBox();
        readonly CheckBox chkVisible = new CheckBox();
        readonly CheckBox chkFillBG = new CheckBox();
        readonly CheckBox chkBorder = new CheckBox();
        readonly Button btnFont = new Button();
        readonly Button btnTextColor = new Button();
        readonly Button btnBgColor = new Button();
        readonly Button btnAdd = new Button();
        readonly Button btnDelete = new Button();
        readonly Button btnOK = new Button();
        readonly Button btnApply = new Button();
        readonly Button btnCancel = new Button();
        MapComment _current;
        bool _loading;

        public event EventHandler Applied;

        public IReadOnlyList<MapComment> Comments => _comments;

        public frmMapComments(List<MapComment> comments, int selectId)
        {
            _comments = comments;
            Text = "Comments";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 330);

            lstComments.SetBounds(10, 10, 160, 270);
            btnAdd.SetBounds(10, 290, 75, 25); btnAdd.Text = "Add";
            btnDelete.SetBounds(95, 290, 75, 25); btnDelete.Text = "Delete";
            AddLabel("Title", 180, 13); txtTitle.SetBounds(230, 10, 280, 22);
            AddLabel("Text", 180, 40); txtText.SetBounds(230, 38, 280, 110);
            txtText.Multiline = true; txtText.ScrollBars = ScrollBars.Vertical; txtText.AcceptsReturn = true;
            btnFont.SetBounds(230, 156, 90, 25); btnFont.Text = "Font...";
            btnTextColor.SetBounds(325, 156, 90, 25); btnTextColor.Text = "Text Color";
            btnBgColor.SetBounds(420, 156, 90, 25); btnBgColor.Text = "Back Color";
            chkFillBG.SetBounds(230, 190, 140, 22); chkFillBG.Text = "Fill background";
            chkBorder.SetBounds(230, 215, 140, 22); chkBorder.Text = "Border";
            chkVisible.SetBounds(230, 240, 140, 22); chkVisible.Text = "Visible";
            btnOK.SetBounds(270, 290, 75, 25); btnOK.Text = "OK"; btnOK.DialogResult = DialogResult.OK;
            btnApply.SetBounds(350, 290, 75, 25); btnApply.Text = "Apply";
            btnCancel.SetBounds(430, 290, 75, 25); btnCancel.Text = "Cancel"; btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lstComments, btnAdd, btnDelete, txtTitle, txtText, btnFont, btnTextColor,
                btnBgColor, chkFillBG, chkBorder, chkVisible, btnOK, btnApply, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            lstComments.SelectedIndexChanged += (s, e) => { Save(); Load(lstComments.SelectedItem as MapComment); };
            btnAdd.Click += (s, e) =>
            {
                Save();
                var c = new MapComment { Title = "Comment_" + (_comments.Count + 1) };
                c.Text = c.Title;
                _comments.Add(c);
                lstComments.Items.Add(c);
                lstComments.SelectedItem = c;
            };
            btnDelete.Click += (s, e) =>
            {
                if (_current == null) return;
                _comments.Remove(_current);
                lstComments.Items.Remove(_current);
                _current = null;
                if (lstComments.Items.Count > 0) lstComments.SelectedIndex = 0; else Load(null);
            };
            btnFont.Click += (s, e) =>
            {
                if (_current == null) return;
                using (var dlg = new FontDialog { Font = _current.Font })
                    if (dlg.ShowDialog(this) == DialogResult.OK) _current.Font = dlg.Font;
            };
            btnTextColor.Click += (s, e) => { if (_current != null) PickColor(ref _current.TextColor); };
            btnBgColor.Click += (s, e) => { if (_current != null) PickColor(ref _current.BgColor); };
            btnApply.Click += (s, e) => { Save(); Applied?.Invoke(this, EventArgs.Empty); };
            btnOK.Click += (s, e) => Save();

            foreach (var c in _comments) lstComments.Items.Add(c);
            var sel = _comments.FirstOrDefault(c => c.Id == selectId) ?? _comments.FirstOrDefault();
            if (sel != null) lstComments.SelectedItem = sel; else Load(null);
        }

        void AddLabel(string text, int x, int y)
        {
            Controls.Add(new Label { Text = text, Location = new Point(x, y), AutoSize = true });
        }

        void PickColor(ref Color color)
        {
            if (_current == null) return;
            using (var dlg = new ColorDialog { Color = color })
                if (dlg.ShowDialog(this) == DialogResult.OK) color = dlg.Color;
        }

        void Load(MapComment c)
        {
            _loading = true;
            _current = c;
            txtTitle.Text = c?.Title ?? "";
            txtText.Text = c?.Text ?? "";
            chkFillBG.Checked = c?.FillBG ?? false;
            chkBorder.Checked = c?.Border ?? false;
            chkVisible.Checked = c?.Visible ?? false;
            _loading = false;
        }

        void Save()
        {
            if (_current == null || _loading) return;
            _current.Title = txtTitle.Text;
            _current.Text = txtText.Text;
            _current.FillBG = chkFillBG.Checked;
            _current.Border = chkBorder.Checked;
            _current.Visible = chkVisible.Checked;
        }
    }
}
