using EVRALIX.Visualization.Scene3D;
using NUnit.Framework;
using OpenTK.Mathematics;

namespace EVRALIX.Tests.Visualization
{
    // The 3D view's orbit camera: its view matrix and projection follow from target, yaw,
    // pitch, distance and exaggeration.
    [TestFixture]
    public class Camera3DTests
    {
        [Test]
        public void OrbitCameraLooksAtItsTargetFromTheYawSide()
        {
            // Yaw 0, pitch 0: the eye sits Distance along +X from the (exaggerated) target and
            // looks along -X with Z up, so world +Y is screen right.
            var camera = new Camera3D(800, 600)
            {
                Target = new Vector3d(10, 20, 1),
                Exaggeration = new Vector3d(1, 1, 2),
                Distance = 50,
            };
            Assert.That(camera.Eye, Is.EqualTo(new Vector3d(60, 20, 2)));

            Matrix4d view = camera.ViewMatrix;
            AssertClose(Vector3d.TransformPosition(new Vector3d(10, 20, 2), view), new Vector3d(0, 0, -50));
            AssertClose(Vector3d.TransformPosition(new Vector3d(10, 25, 2), view), new Vector3d(5, 0, -50));
            AssertClose(Vector3d.TransformPosition(new Vector3d(10, 20, 5), view), new Vector3d(0, 3, -50));

            // Through the projection: the target lands in the viewport centre, a point to its +Y
            // side right of it, and the ray back through a pixel passes through the point.
            var centre = camera.WorldToScreen(camera.Target);
            Assert.That(centre.X, Is.EqualTo(400).Within(1e-6));
            Assert.That(centre.Y, Is.EqualTo(300).Within(1e-6));
            var side = new Vector3d(10, 25, 1);
            var pixel = camera.WorldToScreen(side);
            Assert.That(pixel.X, Is.GreaterThan(400));
            var ray = camera.ScreenRay(pixel);
            var toSide = side - ray.Origin;
            Assert.That(Vector3d.Cross(toSide, ray.Direction).Length, Is.LessThan(1e-6 * toSide.Length));
        }

        [Test]
        public void SceneNearestTheEyeIsNotCutAwayWhenTheTargetIsOffCentre()
        {
            // A 100 m cube with the target on its far face: the eye, 150 m along +X, sees the
            // near face 50 m ahead, and that face must lie on or behind the near plane.
            var camera = new Camera3D(800, 600)
            {
                Target = new Vector3d(0, 50, 50),
                Exaggeration = new Vector3d(1, 1, 1),
                Distance = 150,
                SceneBounds = new Bounds3d(0, 0, 0, 100, 100, 100),
            };
            var clip = Vector4d.TransformRow(new Vector4d(100, 50, 50, 1), camera.WorldViewProjection);
            Assert.That(clip.Z / clip.W, Is.GreaterThanOrEqualTo(-1 - 1e-9));
        }

        private static void AssertClose(Vector3d actual, Vector3d expected)
            => Assert.That((actual - expected).Length, Is.LessThan(1e-9), $"{actual} is not {expected}");
    }
}
