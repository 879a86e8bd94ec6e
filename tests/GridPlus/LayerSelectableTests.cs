using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using GridPlus;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ (GridPlus.frmMain): a spline layer made unselectable in its Properties dialog is saved
    // in a .gpp project (SaveProject) and opened in a new window (LoadProject) still unselectable.
    // The windows are not shown: the undo store and legend their Load makes, after the standalone
    // licence check, are made here.
    [TestFixture]
    public class LayerSelectableTests
    {
        [Test]
        public void ALayerSavedUnselectableOpensUnselectable()
        {
            string gpp = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid() + ".gpp");
            try
            {
                using (var frm = Window())
                {
                    typeof(frmMain).GetMethod("CreateNewSplineLayerClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { null, EventArgs.Empty });
                    var splines = Layers(frm).OfType<SplineLayer>().Single();
                    splines.AddSpline(new System.Collections.Generic.List<Point3D> { new Point3D(105.80, 21.00), new Point3D(105.82, 21.01), new Point3D(105.84, 21.00) });

                    // Properties ...: Selectable off, OK.
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var dlg = Application.OpenForms.OfType<frmLayerOptions>().FirstOrDefault(f => f.Visible);
                        if (dlg == null) return;
                        timer.Stop(); timer.Dispose();
                        ((CheckBox)typeof(frmLayerOptions).GetField("chkSelectable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg)).Checked = false;
                        ((Button)dlg.AcceptButton).PerformClick();
                    };
                    timer.Start();
                    splines.Menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Properties ...").PerformClick();
                    Assert.That(splines.IsSelectable, Is.False);
                    frm.SaveProject(gpp);
                }

                using (var frm = Window())
                {
                    frm.LoadProject(gpp);
                    Assert.That(Layers(frm).OfType<SplineLayer>().Single().IsSelectable, Is.False);
                }
            }
            finally
            {
                File.Delete(gpp);
            }
        }

        private static frmMain Window()
        {
            var frm = new frmMain();
            // The view's GL context, current as when the window is up.
            var gl = (OpenTK.WinForms.GLControl)typeof(frmMain).GetField("glControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
            _ = gl.Handle;
            gl.MakeCurrent();
            typeof(frmMain).GetField("m_Undo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(frm, new UndoRedo(Layers(frm), "Grid"));
            // The legend its Load makes, which the layer's Properties OK repaints.
            var legend = typeof(frmMain).GetField("m_legend", BindingFlags.Instance | BindingFlags.NonPublic);
            legend.SetValue(frm, Activator.CreateInstance(legend.FieldType, gl, Layers(frm), typeof(frmMain).GetField("m_viewer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm)));
            return frm;
        }

        private static LayerManager Layers(frmMain frm)
        {
            return (LayerManager)typeof(frmMain).GetField("m_layers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
        }
    }
}
