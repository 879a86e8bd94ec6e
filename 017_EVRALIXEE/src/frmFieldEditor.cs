using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog that edits the plain settings of parts of the model: each public field or property of
    /// a number, switch, text or choice type is a row (part, name, value), the value is edited in
    /// place, and OK writes back the values that changed and parse, then calls the refresh handler
    /// of the model control window. Rows of a read-only part only show their values. A list of items
    /// (cells, devices, layers …) gets a grid of its own under the settings (AddList): one row an
    /// item, rows added at its foot and deleted with Del; OK hands the rows' texts to the list's apply.
    /// </summary>
    public class frmFieldEditor : frmBase
    {
        protected readonly Model m_model;
        private readonly EventHandler m_refresh;
        private readonly DataGridView dgvFields = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly List<(object Target, MemberInfo Member, string Shown)> m_rows = new List<(object, MemberInfo, string)>();
        private readonly List<(DataGridView Grid, Action<List<string[]>> Apply)> m_lists = new List<(DataGridView, Action<List<string[]>>)>();
        protected readonly Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };

        /// <summary>True once OK wrote a changed value.</summary>
        public bool IsChanged { get; protected set; }

        protected frmFieldEditor(string title, Model model, EventHandler refresh)
        {
            m_model = model;
            m_refresh = refresh;
            Text = title + (model != null ? " (" + model.RunID + ")" : "");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(460, 420);
            MinimizeBox = MaximizeBox = false;
            dgvFields.Columns.Add("ColPart", "Part");
            dgvFields.Columns.Add("ColName", "Setting");
            dgvFields.Columns.Add("ColValue", "Value");
            dgvFields.Columns[0].ReadOnly = dgvFields.Columns[1].ReadOnly = true;
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(dgvFields);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) => Apply();
        }

        /// <summary>Lists the settings of target: those named, or all of a plain type when none are named.</summary>
        protected void AddFields(string part, object target, bool readOnly, params string[] names)
        {
            if (target == null) return;
            IEnumerable<MemberInfo> members = target.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo f && !f.IsInitOnly) || (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0))
                .Where(m => IsPlain(TypeOf(m)));
            if (names.Length > 0)
            {
                List<MemberInfo> all = members.ToList();
                members = names.Select(n => all.FirstOrDefault(m => m.Name == n)).Where(m => m != null);
            }
            foreach (MemberInfo member in members)
            {
                int row = dgvFields.Rows.Add(part, member.Name, Format(Read(target, member)));
                bool fixedValue = readOnly || (member is PropertyInfo p && !p.CanWrite);
                dgvFields.Rows[row].Cells[2].ReadOnly = fixedValue;
                if (fixedValue) dgvFields.Rows[row].Cells[2].Style.ForeColor = System.Drawing.SystemColors.GrayText;
                m_rows.Add((fixedValue ? null : target, member, (string)dgvFields.Rows[row].Cells[2].Value));
            }
        }

        /// <summary>Shows a list of items under the settings, one row an item (the values of columns); OK hands apply the rows (texts) as they then stand.</summary>
        protected DataGridView AddList(string title, string[] columns, IEnumerable<object[]> rows, Action<List<string[]>> apply)
        {
            var grid = new DataGridView { Name = "dgvList" + m_lists.Count, Dock = DockStyle.Fill, RowHeadersVisible = false };
            foreach (string column in columns) grid.Columns.Add("Col" + column, column);
            // Set after the columns are added (Mono's grid throws when it is set first, with the new-row).
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (object[] row in rows) grid.Rows.Add(row.Select(Format).ToArray());
            var panel = new Panel { Dock = DockStyle.Bottom, Height = 170 };
            panel.Controls.Add(grid);
            panel.Controls.Add(new Label { Text = title + " (a new row at the foot; Del removes the selected rows)", Dock = DockStyle.Top, Height = 18 });
            Controls.Add(panel);
            Controls.SetChildIndex(panel, 1 + m_lists.Count); // under the settings and the lists before it
            ClientSize = new System.Drawing.Size(Math.Max(ClientSize.Width, Math.Min(1000, 80 * columns.Length)), ClientSize.Height + panel.Height);
            m_lists.Add((grid, apply));
            return grid;
        }

        /// <summary>A number typed in a list (invariant culture), or fallback when it is empty or does not parse.</summary>
        protected static double Number(string text, double fallback) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : fallback;

        /// <summary>Called after OK wrote the values back, before the refresh handler.</summary>
        protected virtual void OnApplied()
        {
        }

        private void Apply()
        {
            for (int i = 0; i < m_rows.Count; i++)
            {
                (object target, MemberInfo member, string shown) = m_rows[i];
                if (target == null) continue;
                string text = Convert.ToString(dgvFields.Rows[i].Cells[2].Value, CultureInfo.InvariantCulture) ?? "";
                if (text == shown) continue; // a row the user left as shown: a setter of another row may have changed its setting
                try
                {
                    Type type = TypeOf(member);
                    Type plain = Nullable.GetUnderlyingType(type) ?? type;
                    object value = text.Length == 0 && plain != typeof(string) ? null
                        : plain.IsEnum ? Enum.Parse(plain, text, true)
                        : TypeDescriptor.GetConverter(plain).ConvertFromString(null, CultureInfo.InvariantCulture, text);
                    if (value == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null) continue;
                    if (member is FieldInfo f) f.SetValue(target, value);
                    else ((PropertyInfo)member).SetValue(target, value);
                    IsChanged = true;
                }
                catch (Exception)
                {
                    // A value that does not parse keeps the setting as it was.
                }
            }
            foreach ((DataGridView grid, Action<List<string[]>> apply) in m_lists)
            {
                grid.EndEdit();
                apply(grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, CultureInfo.InvariantCulture)?.Trim() ?? "").ToArray()).ToList());
            }
            OnApplied();
            m_refresh?.Invoke(this, EventArgs.Empty);
        }

        private static Type TypeOf(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;

        private static object Read(object target, MemberInfo m) => m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);

        private static bool IsPlain(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        private static string Format(object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
    }
}
