/*
 * Builds the main form on a small model with no coordinate system and imports a 6 x 4 scatter grid
 * from an xyz file. It generates a TIN from the scatter layer's menu, plots a profile along a
 * horizontal line and reads the chart's points back. Each dialog a step brings up is handled by a
 * WhenUp timer, which is registered before the call that shows it. Message boxes go through a
 * DialogService that answers Ok, and the previous service is restored afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ opened on a model with no coordinate system (new frmMain(model)): scatter data on the
    // plane z = 10 + x/100 (its projection prompt cancelled), a TIN from the scatter layer's menu,
    // and Show DEM or TIN Profiles on the line (50,150)-(450,150).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class TinProfileTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        [Test]
        public void TinProfileWithNoCoordinateSystemIsPlotted()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gp-tin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            var frm = new frmMain(EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel());
            try
            {
                var gl = (OpenTK.WinForms.GLControl)typeof(frmMain).GetField("glControl1", Any).GetValue(frm);
                _ = gl.Handle;
                gl.MakeCurrent();
                var layers = (LayerManager)typeof(frmMain).GetField("m_layers", Any).GetValue(frm);
                typeof(frmMain).GetField("m_Undo", Any).SetValue(frm, new global::GridPlus.UndoRedo(layers, "Grid"));

                string xyz = Path.Combine(dir, "pts.xyz");
                // Points at x = 0..500 and y = 0..300 in steps of 100, with z = 10 + i, so z = 10
                // + x/100 exactly.
                File.WriteAllLines(xyz, Enumerable.Range(0, 4).SelectMany(j => Enumerable.Range(0, 6).Select(i => $"{100 * i} {100 * j} {10 + i}")));
                // The projection prompt is closed instead of answered, so the data stays without a
                // coordinate system; the TIN's null CoordSys is checked below.
                WhenUp("frmProjection", f => f.Close());
                WhenUp("DialogForm", f =>
                {
                    // The file dialog is reached through its form's owner field and FileDialog's
                    // private name box and open button. The xyz path is typed in and opened.
                    var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = xyz;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                });
                // Both timers are already running when the import handler is invoked, so they can
                // act on the dialogs it shows.
                typeof(frmMain).GetMethod("importScatterDataToolStripMenuItem_Click", Any).Invoke(frm, new object[] { null, EventArgs.Empty });
                var scatter = layers.OfType<ScatterLayer>().Single();
                scatter.Menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Generate TIN ...").PerformClick();
                Assert.That(layers.OfType<TinLayer>().Single().CoordSys, Is.Null);

                var line = new Polyline3D();
                line.Add(50, 150, 0);
                line.Add(450, 150, 0);
                // The polyline is placed in m_selectedObject as the line the profile follows.
                typeof(frmMain).GetField("m_selectedObject", Any).SetValue(frm, line);
                double[] xs = null, ys = null;
                // The series is copied before the plot form is closed; xs and ys stay null if no
                // plot appears.
                WhenUp("frmXSecPlot", f =>
                {
                    var chart = (EVRALIXChart)f.GetType().GetField("evralixChart1", Any).GetValue(f);
                    xs = chart.ChartSeries[0].Points.Select(p => p.X).ToArray();
                    ys = chart.ChartSeries[0].Points.Select(p => (double)p.Values[0]).ToArray();
                    f.Close();
                });
                typeof(frmMain).GetMethod("GetProfilesFromDEM_Click", Any).Invoke(frm, new object[] { null, EventArgs.Empty });

                Assert.That(xs, Is.Not.Null, "no profile plot");
                // Distance runs from 0 at (50, 150) to 400 at (450, 150).
                Assert.That((xs.First(), xs.Last()), Is.EqualTo((0.0, 400.0)));
                // At distance d the point is x = 50 + d, so z = 10 + (50 + d)/100 = 10.5 + d/100.
                Assert.That(ys, Is.EqualTo(xs.Select(x => 10.5 + x / 100)).Within(1e-4));
            }
            finally
            {
                frm.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(dir, true);
            }
        }

        // Works the first visible form of that type as it comes up (in its own modal loop).
        private static void WhenUp(string type, Action<Form> act)
        {
            // Each call makes its own timer, which ticks every 100 ms on the UI thread and keeps
            // running while a modal loop is up.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == type && x.Visible);
                if (f == null) return;
                // The timer is stopped and disposed before act runs, so it can't fire again while
                // act runs or opens another dialog.
                timer.Stop(); timer.Dispose();
                act(f);
            };
            timer.Start();
        }
    }
}
