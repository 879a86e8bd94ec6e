using System.Windows.Forms;
using OpenTK.Mathematics;

namespace EVRALIX.Common.OpenGL
{
    /// <summary>
    /// The viewer of the 3D views: a perspective projection looked through its Camera, which the
    /// view's mouse, wheel, keys, rotation and flight steer.
    /// </summary>
    public class View3D : Viewer
    {
        /// <summary>Time step of one key press for the camera's key moves [s].</summary>
        private const float KEY_STEP = 0.016f;

        private readonly Camera m_camera = new Camera();

        public View3D()
        {
            m_IsView3D = true;
        }

        public Camera Camera => m_camera;

        /// <summary>
        /// What the scene camera of the 3D window hands the legacy drawing each frame: raw world
        /// metres per pixel at its target, its eye and view direction, its distance to the target
        /// (0 while it has no bounds) and whether it is being navigated.
        /// </summary>
        public double SceneWorldPerPixel { get; set; }
        public Vector3d SceneEye { get; set; }
        public Vector3d SceneForward { get; set; }
        public double SceneTargetDistance { get; set; }
        public bool SceneNavigating { get; set; }

        /// <summary>The extent is refreshed and the perspective projection set from it.</summary>
        public override void UpdateBounds()
        {
            UpdateExtent();
            SetupPerpective();
        }

        /// <summary>The eye's distance to the point over its distance to the reference it looks at.</summary>
        public override double SceneDepthScale(Vector3d point)
        {
            var eye = new Vector3d(m_camera.Position.X, m_camera.Position.Y, m_camera.Position.Z);
            double focus = m_camera.Distance;
            return focus > 0 ? (point - eye).Length / focus : 1.0;
        }

        public override object SceneDepthKey => (m_camera.Position, m_camera.Reference);

        public void FlightCam(Matrix4 cam) => m_camera.FlightCam(cam);

        public void Rotate(float angle, Vector3 axis) => m_camera.Rotate(angle, axis);

        public void StopRotate() => m_camera.StopRotate();

        public void LookAt(Vector3 reference, Vector3 position, bool rotateAroundReference) =>
            m_camera.LookAt(reference, position, rotateAroundReference);

        public void OnKeyPress(Keys keyCode) => m_camera.OnKeys(keyCode, KEY_STEP);

        public void OnMouseMove(int dx, int dy) => m_camera.OnMouseMove(dx, dy);

        public void OnMouseWheel(float delta) => m_camera.OnMouseWheel(delta);
    }
}
