using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Changes the size of the cell map, as the cell map's Resize button opens it: a number of columns
    /// (on the left or the right) and of rows (at the bottom or the top) to add, or to remove when
    /// negative. OK refuses to remove columns or rows that hold active cells (Grid.CheckColumns /
    /// CheckRows), then resizes the grid (Grid.AddColumns / AddRows).
    /// </summary>
    public class frmResizeCellMap : frmBase
    {
        private readonly Grid m_grid;
        private readonly NumericUpDown nudColumns = new NumericUpDown { Minimum = -10000, Maximum = 10000, Left = 160, Top = 12, Width = 80 };
        private readonly NumericUpDown nudRows = new NumericUpDown { Minimum = -10000, Maximum = 10000, Left = 160, Top = 72, Width = 80 };
        private readonly CheckBox chkLeft = new CheckBox { Text = "On the left", Left = 160, Top = 40, Width = 200 };
        private readonly CheckBox chkBottom = new CheckBox { Text = "At the bottom", Left = 160, Top = 100, Width = 200 };

        public frmResizeCellMap(Grid grid)
        {
            m_grid = grid;
            Text = "Resize Cell Map";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(380, 170);
            MinimizeBox = MaximizeBox = false;
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 200, Top = 135 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 290, Top = 135 };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Columns to add (-remove):", Left = 12, Top = 14, Width = 145 }, nudColumns, chkLeft,
                new Label { Text = "Rows to add (-remove):", Left = 12, Top = 74, Width = 145 }, nudRows, chkBottom,
                btnOK, btnCancel
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                int columns = (int)nudColumns.Value, rows = (int)nudRows.Value;
                if (!m_grid.CheckColumns(columns, chkLeft.Checked) || !m_grid.CheckRows(rows, chkBottom.Checked))
                {
                    DialogService.Show(this, "The columns or rows to remove hold active cells.");
                    DialogResult = DialogResult.None;
                    return;
                }
                m_grid.AddColumns(columns, chkLeft.Checked);
                m_grid.AddRows(rows, chkBottom.Checked);
            };
        }
    }
}
