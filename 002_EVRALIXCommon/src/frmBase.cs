using System.Reflection;
using System.Windows.Forms;

namespace EVRALIX.Common
{
    /// <summary>
    /// Base form of the program's dialogs and views. The dialogs use only what Form gives them.
    /// </summary>
    public class frmBase : Form
    {
        // Mono only: its DataGridView binds its data source again when its handle is created,
        // with new columns (SortMode Automatic, which throws in a FullColumnSelect grid; the
        // widths and formats the form set are lost). A grid the form bound before it is shown
        // keeps its columns, as on .NET. The field is Mono's; on .NET it is null and nothing runs.
        private static readonly FieldInfo s_monoIsBinding = typeof(DataGridView).GetField("is_binding", BindingFlags.Instance | BindingFlags.NonPublic);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (s_monoIsBinding != null) KeepBoundColumns(this, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (s_monoIsBinding != null) KeepBoundColumns(this, false);
            base.OnLoad(e);
        }

        private static void KeepBoundColumns(Control parent, bool watch)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is DataGridView grid)
                {
                    grid.HandleCreated -= GridHandleCreated;
                    if (watch) grid.HandleCreated += GridHandleCreated;
                    else s_monoIsBinding.SetValue(grid, false);
                }
                KeepBoundColumns(c, watch);
            }
        }

        // Raised before Mono's re-binding: it is skipped while the flag stands, until the form loads.
        private static void GridHandleCreated(object sender, EventArgs e)
        {
            var grid = (DataGridView)sender;
            grid.HandleCreated -= GridHandleCreated;
            if (grid.DataSource != null && grid.Columns.Cast<DataGridViewColumn>().Any(c => c.IsDataBound))
                s_monoIsBinding.SetValue(grid, true);
        }
    }
}
