/*
 * Tests the 2D map view with WinForms mouse input and no open window. A Control subclass replays
 * down, move, up and wheel events, ViewControllerBinder hands them to a ViewController holding a
 * PanTool, and the tests read the resulting Camera2D through ScreenToWorld and ViewBox. Each mouse
 * test builds a fresh control, controller and camera through View, so no state carries over
 * between tests. The last test checks MapScene's world key directly, without a controller.
 */
using System.Windows.Forms;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Input.Tools;
using EVRALIX.Visualization.Rendering;
using NUnit.Framework;
using OpenTK.Mathematics;

namespace EVRALIX.Tests.Visualization
{
    // The 2D map view: WinForms mouse events on the view control reach the ViewController
    // through ViewControllerBinder and move the Camera2D.
    [TestFixture]
    public class ViewControllerTests
    {
        /// <summary>
        /// Subclassing Control gives the tests access to the protected On* handlers, which raise
        /// the mouse events the binder listens to.
        /// </summary>
        private sealed class MapControl : Control
        {
            public void Mouse(MouseButtons button, string what, int x, int y, int delta = 0)
            {
                var e = new MouseEventArgs(button, 1, x, y, delta);
                // Any value of what other than down, move or up is treated as a wheel event, which
                // is how "wheel" reaches OnMouseWheel.
                if (what == "down") OnMouseDown(e);
                else if (what == "move") OnMouseMove(e);
                else if (what == "up") OnMouseUp(e);
                else OnMouseWheel(e);
            }
        }

        private static (MapControl control, ViewController controller, Camera2D camera) View()
        {
            // 100 x 100 world units on 200 x 200 pixels: half a unit per pixel.
            var camera = new Camera2D(new Bounds2d(0, 0, 100, 100), 200, 200);
            // PanTool is set as the active tool so that a left drag pans the view.
            var controller = new ViewController(camera) { ActiveTool = new PanTool() };
            var control = new MapControl();
            // The binder is not stored; the tests rely only on the control's events reaching the
            // controller.
            new ViewControllerBinder(control, controller);
            return (control, controller, camera);
        }

        [Test]
        public void DraggingWithThePanToolKeepsTheGrabbedPointUnderTheCursor()
        {
            var (control, controller, camera) = View();
            int redraws = 0;
            controller.ViewChanged += (_, _) => redraws++;
            var grabbed = camera.ScreenToWorld(new Vector2d(100, 100));

            // The drag moves 40 px right and 20 px up. At half a unit per pixel, the view box
            // shifts by 20 units in X and 10 units in Y, which gives (-20, -10, 80, 90).
            control.Mouse(MouseButtons.Left, "down", 100, 100);
            control.Mouse(MouseButtons.Left, "move", 140, 80);
            control.Mouse(MouseButtons.Left, "up", 140, 80);

            var under = camera.ScreenToWorld(new Vector2d(140, 80));
            Assert.That(under.X, Is.EqualTo(grabbed.X).Within(1e-9));
            Assert.That(under.Y, Is.EqualTo(grabbed.Y).Within(1e-9));
            Assert.That(camera.ViewBox, Is.EqualTo(new Bounds2d(-20, -10, 80, 90)));
            // Down, move and up together must raise ViewChanged exactly once.
            Assert.That(redraws, Is.EqualTo(1));
        }

        // The plan view's east/north exaggeration (2 and 3 here) must not make panning outrun the cursor.
        [Test]
        public void DraggingUnderExaggerationKeepsTheGrabbedPointUnderTheCursor()
        {
            var (control, _, camera) = View();
            camera.ExaggerationX = 2;
            camera.ExaggerationY = 3;
            var grabbed = camera.ScreenToWorld(new Vector2d(100, 100));

            control.Mouse(MouseButtons.Left, "down", 100, 100);
            control.Mouse(MouseButtons.Left, "move", 140, 80);
            control.Mouse(MouseButtons.Left, "up", 140, 80);

            var under = camera.ScreenToWorld(new Vector2d(140, 80));
            Assert.That(under.X, Is.EqualTo(grabbed.X).Within(1e-9));
            Assert.That(under.Y, Is.EqualTo(grabbed.Y).Within(1e-9));
        }

        [Test]
        public void OneWheelNotchZoomsInTowardsTheCursor()
        {
            var (control, controller, camera) = View();
            var before = camera.ScreenToWorld(new Vector2d(50, 150));

            // MouseWheelScrollDelta is the size of one wheel notch, so exactly one zoom step is
            // applied.
            control.Mouse(MouseButtons.None, "wheel", 50, 150, SystemInformation.MouseWheelScrollDelta);

            var after = camera.ScreenToWorld(new Vector2d(50, 150));
            Assert.That(after.X, Is.EqualTo(before.X).Within(1e-9));
            Assert.That(after.Y, Is.EqualTo(before.Y).Within(1e-9));
            Assert.That(camera.ViewBox.Width, Is.EqualTo(100 * controller.Navigation.WheelZoomFactor).Within(1e-9));
        }

        [Test]
        public void PanningAViewportOfTheSameSizeChangesTheSceneKey()
        {
            var scene = new MapScene(new Viewport2D(new Bounds2d(0, 0, 100, 100), 200, 200));
            scene.TryGetWorldKey(out var before);

            // The new viewport has the same pixel size and scale as the first and differs only in
            // its world origin. A key built only from size or scale would therefore stay the same.
            scene.Camera = new Viewport2D(new Bounds2d(50, 0, 150, 100), 200, 200);
            scene.TryGetWorldKey(out var after);

            Assert.That(after, Is.Not.EqualTo(before));
        }
    }
}
