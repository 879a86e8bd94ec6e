/*
 * Builds the main form on a small model and gives it a real GL context, an undo stack and a UTM 17
 * north coordinate system. It then loads a 3 x 3 node grid file through the form's private
 * LoadGridFromFile. A timer answers the projection dialog the load brings up, and message boxes
 * are answered Ok through a replaced DialogService. Selecting only the loaded grid in the layer
 * list fills the info label that is checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using NUnit.Framework;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ in a UTM 17N project (Project Settings' system): a Delft3D grid dropped on it, its
    // projection prompt answered UTM zone 17, selected in the layer list: the layer's caption
    // names the zone.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GridLayerInfoTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Answers every message box Ok, so no box waits for input.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        [Test]
        public void CaptionNamesTheProjectsUtmZone()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gp-info-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // DialogService.Impl is static, so the previous service is kept here and restored in
            // finally.
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            var frm = new frmMain(EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel());
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            try
            {
                var gl = (OpenTK.WinForms.GLControl)typeof(frmMain).GetField("glControl1", Any).GetValue(frm);
                // Reading Handle creates the control's window, so its GL context exists before
                // MakeCurrent.
                _ = gl.Handle;
                gl.MakeCurrent();
                var layers = (LayerManager)typeof(frmMain).GetField("m_layers", Any).GetValue(frm);
                // An undo stack over the form's layer manager is placed in m_Undo before any layer
                // is loaded.
                typeof(frmMain).GetField("m_Undo", Any).SetValue(frm, new global::GridPlus.UndoRedo(layers, "Grid"));
                frm.SetCoordSys(ProjectedCoordinateSystem.WGS84_UTM(17, true));
                // 3 x 3 nodes, 100 m by 80 m cells, at (500000, 4000000).
                string grd = Path.Combine(dir, "g1.grd");
                // x rows come first, then y rows: x steps 100 along each row and y steps 80 from
                // row to row, which gives 100 m by 80 m cells.
                File.WriteAllLines(grd, new[] { "Coordinate System = Cartesian", "       3       3", " 0 0 0",
                    " ETA=    1  500000 500100 500200", " ETA=    2  500000 500100 500200", " ETA=    3  500000 500100 500200",
                    " ETA=    1  4000000 4000000 4000000", " ETA=    2  4000080 4000080 4000080", " ETA=    3  4000160 4000160 4000160" });
                // The load waits in the projection dialog's modal loop, so the answer has to come
                // from a timer tick. The handler waits for the visible dialog, stops the timer,
                // picks UTM, zone 17 and north, then clicks OK.
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "frmProjection" && x.Visible);
                    if (f == null) return;
                    timer.Stop();
                    object Field(string name) => f.GetType().GetField(name, Any).GetValue(f);
                    ((RadioButton)Field("rdbUtm")).Checked = true;
                    ((NumericUpDown)Field("nudZone")).Value = 17;
                    ((RadioButton)Field("rdbNorth")).Checked = true;
                    ((Button)Field("btnOK")).PerformClick();
                };
                timer.Start();
                typeof(frmMain).GetMethod("LoadGridFromFile", Any).Invoke(frm, new object[] { grd, ".grd" });
                // The layer is looked up by the file name without its extension.
                var grid = layers.OfType<CurvilinearGrid>().Single(g => g.Name == "g1");

                var list = (ListBox)typeof(frmMain).GetField("lbxLayers", Any).GetValue(frm);
                // Every item is set, selecting the grid and clearing the rest, so the label
                // describes this layer alone.
                for (int i = 0; i < list.Items.Count; i++) list.SetSelected(i, list.Items[i] == grid);
                var info = (Control)typeof(frmMain).GetField("lblLayerInfo", Any).GetValue(frm);
                Assert.That(info.Text, Does.EndWith("Coordinate: UTM Zone 17"));
            }
            finally
            {
                timer.Dispose();
                frm.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(dir, true);
            }
        }
    }
}
