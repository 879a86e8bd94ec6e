using System.Runtime.InteropServices;
using System.Threading;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Rendering.OpenGL;
using EVRALIX.Visualization.Styles;
using NUnit.Framework;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using GLControl = OpenTK.WinForms.GLControl;

namespace EVRALIX.Tests.Rendering
{
    /// <summary>
    /// The OpenGL backend (GLMapRenderer and its GLRenderContext) draws the Visualization layers into
    /// a GLControl on a form (real GL: Mesa under Xvfb); the frame is read back with ReadPixels. The world extent is 200 x 150 units on
    /// 200 x 150 pixels, so world (x, y) lands on pixel (x, 150 - y).
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class GLRenderContextTests
    {
        private const int W = 200, H = 150;
        private Form _form;
        private GLControl _surface;

        [OneTimeSetUp]
        public void ShowSurface()
        {
            _form = new Form { ClientSize = new Size(W, H) };
            _surface = new GLControl { Dock = DockStyle.Fill };
            _form.Controls.Add(_surface);
            _form.Show();
            Application.DoEvents();
        }

        [OneTimeTearDown]
        public void CloseSurface() => _form?.Dispose();

        /// <summary>Renders the scene as the program's GL surface does and returns the RGBA frame, bottom row first.</summary>
        private byte[] Render(MapScene scene)
        {
            _surface.MakeCurrent();
            using (var renderer = new GLMapRenderer(null))
                renderer.RenderFrame(scene, Color.White);
            GL.Finish();
            var frame = new byte[W * H * 4];
            var pin = GCHandle.Alloc(frame, GCHandleType.Pinned);
            try { GL.ReadPixels(0, 0, W, H, PixelFormat.Rgba, PixelType.UnsignedByte, pin.AddrOfPinnedObject()); }
            finally { pin.Free(); }
            return frame;
        }

        private static Color PixelAtWorld(byte[] frame, int x, int y)
        {
            // GL counts rows from the bottom, as world y does here: the pixel covering world
            // [x, x + 1) x [y, y + 1) is GL row y, column x.
            int i = (y * W + x) * 4;
            return Color.FromArgb(frame[i + 3], frame[i], frame[i + 1], frame[i + 2]);
        }

        private static Vector3d P(double x, double y) => new Vector3d(x, y, 0);

        [Test]
        public void ShapesAndMeshOfTheLayersLandWhereTheViewportPutsThem()
        {
            var scene = new MapScene(new Viewport2D(new Bounds2d(0, 0, W, H), W, H));
            var shapes = new ShapeSetLayer();
            shapes.SetShapes(new ShapeSetLayer.Shape[]
            {
                // A concave L, its ring started at a corner that cannot see the whole polygon.
                new ShapeSetLayer.Fill(new[] { P(40, 100), P(20, 100), P(20, 20), P(80, 20), P(80, 40), P(40, 40) },
                    new FillStyle(Color.Red)),
                new ShapeSetLayer.Stroke(new[] { P(100, 30), P(180, 30) }, new PenStyle(Color.Blue, 3f)),
                new ShapeSetLayer.Marks(new[] { P(150, 70) }, new SymbolStyle(Color.Lime, 12f, SymbolShape.Square)),
            });
            var mesh = new MeshLayer { Material = new MaterialStyle(Color.Magenta) };
            mesh.SetMesh(new MeshData(new[] { P(110, 110), P(190, 110), P(150, 145) }, new[] { 0, 1, 2 }));
            scene.Layers.Add(shapes);
            scene.Layers.Add(mesh);

            var frame = Render(scene);

            Assert.That(PixelAtWorld(frame, 30, 70), Is.EqualTo(Color.FromArgb(255, 255, 0, 0)), "inside the L's upright");
            Assert.That(PixelAtWorld(frame, 70, 30), Is.EqualTo(Color.FromArgb(255, 255, 0, 0)), "inside the L's foot");
            Assert.That(PixelAtWorld(frame, 63, 60), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "in the L's notch");
            Assert.That(PixelAtWorld(frame, 57, 70), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "in the L's notch");
            Assert.That(PixelAtWorld(frame, 140, 30), Is.EqualTo(Color.FromArgb(255, 0, 0, 255)), "on the stroke");
            Assert.That(PixelAtWorld(frame, 140, 36), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "beside the stroke");
            Assert.That(PixelAtWorld(frame, 152, 72), Is.EqualTo(Color.FromArgb(255, 0, 255, 0)), "in the square marker");
            Assert.That(PixelAtWorld(frame, 158, 70), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "beside the square marker");
            Assert.That(PixelAtWorld(frame, 150, 120), Is.EqualTo(Color.FromArgb(255, 255, 0, 255)), "inside the mesh triangle");
            Assert.That(PixelAtWorld(frame, 120, 140), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "beside the mesh triangle");
        }

        [Test]
        public void ScenePassDrawsMeshBuffersAndShadedPointSprites()
        {
            var scene = new MapScene(new Viewport2D(new Bounds2d(0, 0, W, H), W, H));
            // Orthographic projection of world x 0..200, y 0..150 onto the whole surface, the scene
            // anchored at the origin: world (x, y) lands on GL pixel (x, y) again.
            var projection = new Matrix4d(2.0 / W, 0, 0, 0, 0, 2.0 / H, 0, 0, 0, 0, -1, 0, -1, -1, 0, 1);
            scene.SceneStateProvider = () => new SceneState(Matrix4d.Identity, projection, Vector3d.Zero, new LightSettings());
            var mesh = new MeshLayer { Material = new MaterialStyle(Color.Magenta) };
            mesh.SetMesh(new MeshData(new[] { P(10, 10), P(90, 10), P(50, 80) }, new[] { 0, 1, 2 }));
            var sprites = new ShapeSetLayer();
            sprites.SetShapes(new ShapeSetLayer.Shape[]
            {
                new ShapeSetLayer.Sprites(new[] { P(150, 75) }, new[] { Color.Lime }, 20f),
            });
            scene.Layers.Add(mesh);
            scene.Layers.Add(sprites);

            var frame = Render(scene);

            Assert.That(PixelAtWorld(frame, 50, 30), Is.EqualTo(Color.FromArgb(255, 255, 0, 255)), "inside the mesh triangle");
            Assert.That(PixelAtWorld(frame, 50, 90), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "above the mesh triangle");
            // Half way out on the sprite's disc the sphere normal leans 30 degrees from the light:
            // diffuse only, so the green is dimmed to about 0.87 and red and blue stay dark.
            var halfway = PixelAtWorld(frame, 155, 75);
            Assert.That(halfway.G, Is.InRange(200, 235), "lit sphere shading half way out");
            Assert.That(halfway.R + halfway.B, Is.LessThan(20), "lit sphere shading half way out");
            Assert.That(PixelAtWorld(frame, 150, 88), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "outside the sprite's disc");
        }

        [Test]
        public void ImageLayerFillsItsExtentWithTheTopRowUp()
        {
            var scene = new MapScene(new Viewport2D(new Bounds2d(0, 0, W, H), W, H));
            // 2 x 2 RGBA, top row first: red, blue over green, yellow.
            var image = new ImageBuffer(2, 2, new byte[]
            {
                255, 0, 0, 255,   0, 0, 255, 255,
                0, 255, 0, 255,   255, 255, 0, 255,
            });
            var layer = new ImageLayer();
            layer.SetImage(image);
            layer.SetUnitToWorld(ImageLayer.UnitToWorldFromExtent(new Bounds2d(20, 20, 180, 130)));
            scene.Layers.Add(layer);

            var frame = Render(scene);

            Assert.That(PixelAtWorld(frame, 23, 127), Is.EqualTo(Color.FromArgb(255, 255, 0, 0)), "top left");
            Assert.That(PixelAtWorld(frame, 176, 127), Is.EqualTo(Color.FromArgb(255, 0, 0, 255)), "top right");
            Assert.That(PixelAtWorld(frame, 23, 23), Is.EqualTo(Color.FromArgb(255, 0, 255, 0)), "bottom left");
            Assert.That(PixelAtWorld(frame, 176, 23), Is.EqualTo(Color.FromArgb(255, 255, 255, 0)), "bottom right");
            Assert.That(PixelAtWorld(frame, 100, 16), Is.EqualTo(Color.FromArgb(255, 255, 255, 255)), "below the extent");
        }
    }
}
