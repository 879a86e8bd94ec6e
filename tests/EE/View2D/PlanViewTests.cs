using System;
using System.Drawing;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// The plan view (New 2DH View) behind the licence check, on a small model with water surface
    /// output: it opens with the model's grid layer, shows the water surface of one output step as
    /// a contoured surface, and exports itself as an image.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        frmView2D m_view;
        System.Windows.Forms.Form m_owner;

        [SetUp]
        public void OpenPlanView()
        {
            // 3 x 2 quad cells of 100 m with the bed at -5 m, saved by Model.SaveASCII, and an
            // EE_WS.OUT of two steps: flat at the first, rising by 0.5 m a column at the second.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var written = new Model(DateTime.Today) { Grid = grid };
            written.Grid.Model = written;
            written.Grid.IsReady = true;
            written.WindModule.InitWindSheltering();
            written.Parameters.AddParameters();

            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_folder, "#output"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            written.WorkPath = m_folder;
            written.SaveASCII(m_folder, null, null);
            int lc = grid.LC;
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", "EE_WS.OUT"))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 2; t++)
                {
                    w.Write(0); w.Write(1.0 + t); w.Write(30f); w.Write(1);
                    for (int l = 0; l < lc; l++) w.Write(2f + t * 0.5f * grid.Cells[l].Col);
                }
            }

            m_main = new frmMain();
            m_main.LoadModel(new Model(DateTime.Today), m_folder);
            // New 2DH View on the main window's models. The main window is never shown (its Load
            // runs the licence check), so the view stands on a plain owner instead of being its MDI
            // child; shown, its GL surface loads and the default layers are added.
            m_owner = new System.Windows.Forms.Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
        }

        [TearDown]
        public void Close()
        {
            m_view?.Dispose();
            m_owner?.Dispose();
            m_main?.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>The water surface of output step 1, bound as the view binds its layers, contoured and added.</summary>
        EE_Surface AddWaterSurfaceContour()
        {
            Model model = m_main.ActiveModel;
            double[] times = model.GetTimes(Parameters.WaterElevation, false);
            var layer = (EE_Surface)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterElevation },
                new TimeRef(times[1], 1), null, m_view.LayerManager.Count + 1);
            layer.IsShowContour = true;
            layer.UpdateContours(false);
            m_view.AddLayer(layer);
            return layer;
        }

        [Test]
        public void PlanViewShowsTheModelGridAndAWaterSurfaceContourAtOneTimeStep()
        {
            Model model = m_main.ActiveModel;
            Assert.That(m_view.LayerManager.Layers.OfType<GridLayer>().Single().IsVisible, Is.True);

            EE_Surface wse = AddWaterSurfaceContour();

            Assert.That(m_view.LayerManager.Layers, Does.Contain(wse));
            // Step 1 rises by 0.5 m a column, whatever datum the surface is drawn against.
            Cell first = model.Grid.Cells[0];
            foreach (Cell c in model.Grid.Cells)
                Assert.That(wse.Data[c.ID - 1] - wse.Data[first.ID - 1], Is.EqualTo(0.5f * (c.Col - first.Col)).Within(1e-4f));
            Assert.That(wse.Contour.Levels, Is.Not.Empty);
            Assert.That(wse.Contour.Levels.Min(), Is.GreaterThanOrEqualTo(wse.Data.Min() - 1e-4f));
            Assert.That(wse.Contour.Levels.Max(), Is.LessThanOrEqualTo(wse.Data.Max() + 1e-4f));
        }

        [Test]
        public void ThePlanViewIsExportedAsAnImage()
        {
            AddWaterSurfaceContour();
            string png = Path.Combine(m_folder, "view.png");

            // The export renders the view off screen at the size asked for and saves it.
            using (Bitmap bmp = m_view.GetBitmap(new Size(400, 300)))
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);

            using (var image = (Bitmap)Image.FromFile(png))
            {
                Assert.That(image.RawFormat.Guid, Is.EqualTo(System.Drawing.Imaging.ImageFormat.Png.Guid));
                Assert.That(image.Size, Is.EqualTo(new Size(400, 300)));
                // The map is drawn on its background: the picture is not one flat colour.
                Color corner = image.GetPixel(0, 0);
                bool drawn = false;
                for (int i = 0; i < image.Width && !drawn; i += 4)
                    for (int j = 0; j < image.Height && !drawn; j += 4)
                        drawn = image.GetPixel(i, j) != corner;
                Assert.That(drawn, Is.True);
            }
        }
    }
}
