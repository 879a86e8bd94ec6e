using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Rendering.OpenGL;
using EVRALIX.Visualization.Styles;
using NUnit.Framework;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using Form = System.Windows.Forms.Form;
using GLControl = OpenTK.WinForms.GLControl;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View with the water surface of the first output step added, as the view binds its
    /// layers: what the view draws of it, and that drawing it again asks for no repaint.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewDrawingTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        const int W = 200, H = 150;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner, m_surfaceForm;
        frmView2D m_view;
        EE_Surface m_wse;
        GLControl m_surface;

        [SetUp]
        public void OpenPlanViewWithTheWaterSurface()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-draw-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            // The main window is never shown, so the view stands on a plain owner.
            m_owner = new Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
            Model model = m_main.ActiveModel;
            double[] times = model.GetTimes(Parameters.WaterElevation, false);
            m_wse = (EE_Surface)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterElevation },
                new TimeRef(times[0], 0), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(m_wse);
            m_surfaceForm = new Form { ClientSize = new Size(W, H) };
            m_surface = new GLControl { Dock = System.Windows.Forms.DockStyle.Fill };
            m_surfaceForm.Controls.Add(m_surface);
            m_surfaceForm.Show();
        }

        [TearDown]
        public void Close()
        {
            m_surfaceForm.Dispose();
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>Renders the layer on a white surface showing the world box and returns the colour at world (x, y).</summary>
        Color Draw(MapLayer layer, Bounds2d world, double x, double y)
        {
            m_surface.MakeCurrent();
            var scene = new MapScene(new Viewport2D(world, W, H));
            scene.Layers.Add(layer);
            using (var renderer = new GLMapRenderer(new EVRALIX.Common.OpenGL.GdiTextRasterizer()))
                renderer.RenderFrame(scene, Color.White);
            GL.Finish();
            var px = new byte[4];
            var pin = GCHandle.Alloc(px, GCHandleType.Pinned);
            try { GL.ReadPixels((int)((x - world.MinX) * W / world.Width), (int)((y - world.MinY) * H / world.Height), 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, pin.AddrOfPinnedObject()); }
            finally { pin.Free(); }
            return Color.FromArgb(px[3], px[0], px[1], px[2]);
        }

        [Test]
        public void TheWaterSurfaceIsFilledInItsRampColours()
        {
            // The field the view renders for the layer when it draws.
            m_view.GetBitmap(new Size(W, H)).Dispose();
            var field = m_wse.NativeLayers.OfType<MeshLayer>().Single(l => l.Visible);
            Vector3d[] p = field.Mesh.Positions;
            var box = new Bounds2d(p.Min(v => v.X), p.Min(v => v.Y), p.Max(v => v.X), p.Max(v => v.Y));

            Color c = Draw(field, box, (box.MinX + box.MaxX) / 2, (box.MinY + box.MaxY) / 2);

            // A ramp colour in the middle of the grid, not the white of an unfilled cell.
            Assert.That(Math.Max(c.R, Math.Max(c.G, c.B)) - Math.Min(c.R, Math.Min(c.G, c.B)), Is.GreaterThan(100), c.ToString());
        }

        [Test]
        public void TextLeavesTheBackgroundBetweenItsGlyphs()
        {
            // Legends, titles and labels are drawn as text bitmaps, transparent around the glyphs.
            var label = new ShapeSetLayer();
            label.SetShapes(new ShapeSetLayer.Shape[] { new ShapeSetLayer.Label(new Vector3d(100, 75, 0), "I      I", new TextStyle(Color.Black, 30f)) });

            Assert.That(Draw(label, new Bounds2d(0, 0, W, H), 100, 75), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)));
        }

        [Test]
        public void DrawingTheViewAgainAsksForNoRepaint()
        {
            var gl = (System.Windows.Forms.Control)typeof(frmView2D).GetField("glControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_view);
            m_view.GetBitmap(new Size(400, 300)).Dispose();
            int repaints = 0;
            gl.Invalidated += (s, e) => repaints++;

            m_view.GetBitmap(new Size(400, 300)).Dispose();

            // The export's own refresh only: the legend holds what it held at the last draw, and
            // setting it again must not ask for another draw, or the view repaints without end.
            Assert.That(repaints, Is.EqualTo(1));
        }
    }
}
