/*
 * Writes a two-step velocity output file beside the test model, rescans the output and binds the
 * velocity vectors at the second step into a 2DH view. It then checks the vector values at one
 * cell and counts magenta arrow pixels in a rendered bitmap. The dialog service answers Yes from
 * before the model opens and is restored in the finally block, which also disposes the forms and
 * deletes the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View of the 5 x 3 cell model (x 1000..1500, y 2000..2300) with an EE_VEL.OUT of two
    /// daily steps: the velocity vector layer draws its arrows at the cells.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewVectorTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void VelocityArrowsAreDrawnAtTheCellsAlongUAndV()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-view2d-vectors-" + Guid.NewGuid().ToString("N"));
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            frmMain main = ViewTestModel.Open(folder);
            var owner = new Form();
            var view = new frmView2D(owner, main.Manager);
            try
            {
                view.Show();
                Model model = main.ActiveModel;
                Grid grid = model.Grid;
                // EE_VEL.OUT as the solver writes it: u 0.4 m/s on every face and v 0.3 m/s at day 2
                // (the first step is the initial state).
                using (var w = new BinaryWriter(File.Create(Path.Combine(folder, "#output", "EE_VEL.OUT"))))
                {
                    int lc = grid.LC, kc = grid.KC, n3 = lc * kc;
                    // Header: version, header size (nine words plus four boundary arrays of lc + 3
                    // floats = 36 + 16 * (lc + 3)), snapshot block size (word, double time, word =
                    // 16 bytes, plus three float arrays = 12 * n3), IGRIDV 0 and the 3D cell
                    // count.
                    w.Write(8400); w.Write(36 + 16 * (lc + 3)); w.Write(16 + 12 * n3); w.Write(0); w.Write(n3);
                    w.Write(grid.IC); w.Write(grid.JC); w.Write(kc); w.Write(lc);
                    for (int b = 0; b < 4 * (lc + 3); b++) w.Write(1f);
                    // Step 0 at day 1 writes zero components and step 1 at day 2 writes u 0.4 and
                    // v 0.3.
                    for (int t = 0; t < 2; t++)
                    {
                        w.Write(0); w.Write(1.0 + t); w.Write(0);
                        for (int i = 0; i < n3; i++) w.Write(0.4f * t);
                        for (int i = 0; i < n3; i++) w.Write(0.3f * t);
                        for (int i = 0; i < n3; i++) w.Write(0f);
                    }
                }
                // Rescanning picks up the new file, so the velocity times can be read.
                main.RescanOutput(model);
                double[] times = model.GetTimes(Parameters.VelVec, false);
                // Index 1 takes the day-2 step, the only one with nonzero velocity.
                var arrows = (EE_Vector2D)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.VelVec },
                    new TimeRef(times[1], 1), null, view.LayerManager.Count + 1);
                // Magenta at width 3 lets the pixel scan below tell the arrows apart with R > 200,
                // G < 80 and B > 200.
                arrows.LineStyle = new Pen(Color.FromArgb(255, 0, 255), 3);
                view.AddLayer(arrows);

                // The middle cell (faces open on all sides): speed 0.5 along (0.4, 0.3).
                float[] mid = arrows.Values[7];
                // Speed first, then u and v: sqrt(0.4² + 0.3²) = 0.5.
                Assert.That(mid.Take(3), Is.EqualTo(new[] { 0.5f, 0.4f, 0.3f }).Within(1e-4));
                int n = 0;
                using (var bmp = view.GetBitmap(new Size(400, 300)))
                    for (int x = 0; x < bmp.Width; x++)
                        for (int y = 0; y < bmp.Height; y++) { var c = bmp.GetPixel(x, y); if (c.R > 200 && c.G < 80 && c.B > 200) n++; }
                // 15 arrows of several pixels each.
                Assert.That(n, Is.GreaterThan(15 * 10));
            }
            finally
            {
                view.Dispose();
                owner.Dispose();
                main.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
