/*
 * Shows a form with a DataGridView holding a GridViewCheckBoxColumn and three unchecked rows, the
 * middle one read-only, and paints it. It then simulates a left click in the header cell by
 * invoking DataGridViewCell's protected OnMouseClick through reflection. The header box must check
 * every row except the read-only one.
 */
using System.Reflection;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Controls
{
    [TestFixture]
    public class GridViewCheckBoxTests
    {
        [Test]
        public void ClickingTheHeaderBoxChecksEveryEditableRow()
        {
            using (var form = new Form { Width = 300, Height = 200 })
            {
                // Without the new-row line the grid holds just the three added rows.
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                var column = new GridViewCheckBoxColumn();
                grid.Columns.Add(column);
                form.Controls.Add(grid);
                grid.Rows.Add(false);
                grid.Rows.Add(false);
                grid.Rows.Add(false);
                grid.Rows[1].Cells[0].ReadOnly = true;
                form.Show();
                // Painting places the header's check box.
                using (var bmp = new Bitmap(form.Width, form.Height))
                    grid.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));

                Rectangle header = grid.GetCellDisplayRectangle(0, -1, false);
                // Cell-relative click point: the horizontal middle of the header, 10 px above its
                // bottom edge.
                int x = header.Width / 2, y = header.Height - 10;
                var click = new DataGridViewCellMouseEventArgs(0, -1, x, y, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                typeof(DataGridViewCell).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(column.HeaderCell, new object[] { click });

                Assert.That(grid.Rows[0].Cells[0].Value, Is.EqualTo(true));
                Assert.That(grid.Rows[1].Cells[0].Value, Is.EqualTo(false));
                Assert.That(grid.Rows[2].Cells[0].Value, Is.EqualTo(true));
                form.Close();
            }
        }
    }
}
