/*
 * Opens frmSavedPlots on an empty model with two saved 2DH plots and drives the file cell's right
 * click, whose file dialog is answered by a polling timer that finds the dialog's form through a
 * private owner field. The timer types the layout path into the dialog and presses its open
 * button; the test then checks no message was shown and the path landed in the cell. It grows the
 * grid to three rows through the count box and cancels, after which the caller's list must still
 * hold two plots. The dialog service, timer and temporary layout file are restored or removed in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Auto Generate > Saved Plots > Define/Edit (017 frmSavedPlots) on a model's two 2DH saved
    /// plots: the file cell's right click picks a layout file, and Cancel leaves the model's list.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SavedPlotsDialogTests
    {
        class Recorder : IDialogService
        {
            /// <summary>
            /// Each message text is recorded and answered Ok, so the test can assert none came up.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) { Shown.Add(text); return MsgResult.Ok; }
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// GetField with DeclaredOnly, walking up BaseType, finds private fields declared on a base
        /// class, which a lookup on the derived type alone misses; null when no class declares the
        /// name.
        /// </summary>
        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return fi.GetValue(o);
            }
            return null;
        }

        [Test]
        public void FileCellTakesTheChosenLayoutAndCancelKeepsTheModelsList()
        {
            var saved = DialogService.Impl;
            var messages = new Recorder();
            DialogService.Impl = messages;
            string layout = Path.Combine(Path.GetTempPath(), "saved-plot-" + Guid.NewGuid().ToString("N") + ".2dl");
            // An empty file with the .2dl extension the filter below allows.
            File.WriteAllText(layout, "");
            var model = new Model(DateTime.Today);
            var plots = new List<SavedPlot> { new SavedPlot { ID = 1, Name = "SavedPlot_1" }, new SavedPlot { ID = 2, Name = "SavedPlot_2" } };
            // Mono's file dialog (a DialogForm owned by the OpenFileDialog) answered with the layout.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only forms whose owner field holds a FileDialog match; Get gives null for the
                // rest, which fails the is test.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && Get(x, "owner") is FileDialog);
                if (f == null) return;
                timer.Stop();
                var fd = (FileDialog)Get(f, "owner");
                ((ComboBox)Get(fd, "fileNameComboBox")).Text = layout;
                ((Button)Get(fd, "openSaveButton")).PerformClick();
            };
            try
            {
                using (var dlg = new frmSavedPlots(null, model, SavedPlotType.View2DH, plots) { EEFilter = "2D Layout (*.2dl)|*.2dl" })
                {
                    dlg.Show();
                    // Lets the shown dialog handle its pending messages before its grid is read.
                    Application.DoEvents();
                    var grid = (DataGridView)Get(dlg, "dgvData");
                    int col = grid.Columns["ColFile"].Index;
                    // The first row's file cell becomes current before the mouse-down handler
                    // runs.
                    grid.CurrentCell = grid.Rows[0].Cells[col];
                    // Started just before the handler call, since that call blocks in the file
                    // dialog until the timer answers it.
                    timer.Start();
                    // A right-button event at the file column of row 0.
                    dlg.GetType().GetMethod("dgvData_CellMouseDown", Any).Invoke(dlg, new object[] { grid,
                        new DataGridViewCellMouseEventArgs(col, 0, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
                    Assert.That(messages.Shown, Is.Empty);
                    Assert.That(grid.Rows[0].Cells[col].Value, Is.EqualTo(layout));

                    var count = (TextBox)Get(dlg, "txtCount");
                    count.Text = "3";
                    // Return in the count box applies the new count: 3 rows from the 2.
                    dlg.GetType().GetMethod("txtCount_KeyDown", Any).Invoke(dlg, new object[] { count, new KeyEventArgs(Keys.Return) });
                    Assert.That(grid.Rows.Count, Is.EqualTo(3));
                    ((Button)Get(dlg, "btnCancel")).PerformClick();
                }
                // Cancel leaves the list passed in at its two plots, though the grid had three.
                Assert.That(plots.Count, Is.EqualTo(2));
            }
            finally
            {
                timer.Dispose();
                DialogService.Impl = saved;
                File.Delete(layout);
            }
        }
    }
}
