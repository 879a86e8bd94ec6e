/*
 * Models a camera as an eye Position, a Reference point and three axis vectors, and after most
 * changes rebuilds the view matrix from the axes and Position through Math3D.ViewMatrix. LookAt
 * derives the axes from a target. Move shifts the eye and the reference together, OnMouseMove
 * orbits the eye around Reference, and OnMouseWheel moves it toward or away from Reference. OnKeys
 * and OnMouseMove_LMC only compute a movement vector and change no state, and a caller can pass
 * that vector to Move. Rotate alters only the matrix, so StopRotate must follow to copy the axes
 * and Position back out of it.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace EVRALIX.Common.OpenGL
{
    public class Camera
    {
        protected Matrix4 m_view;
        public Matrix4 View
        {
            get { return m_view; }
            set
            {
                m_view = value;
                CalculateViewMatrix();
            }
        }

        /// <summary>
        /// Length of the eye-to-reference vector. Move keeps it, OnMouseWheel scales it by 10% per
        /// step and OnMouseMove keeps it while orbiting.
        /// </summary>
        public float Distance
        {
            get { return (Position - Reference).Length; }
        }

        public Vector3 ZA
        {
            get { return m_za; }
        }

        /// <summary>
        /// Starts at 5 and is replaced by Position.Length in each CalculateViewMatrix call.
        /// OnMouseMove_LMC scales its step by it, so drags move farther when the eye is far from
        /// the world origin.
        /// </summary>
        protected float m_speed = 5;

        /// <summary>
        /// Camera axes, starting as the world axes. Together with Position they are the state each
        /// rebuilt view matrix comes from, and they are written to and read from INI keys.
        /// </summary>
        protected Vector3 m_xa = new Vector3(1, 0, 0);
        protected Vector3 m_ya = new Vector3(0, 1, 0);
        protected Vector3 m_za = new Vector3(0, 0, 1);

        public Vector3 Position = new Vector3(0, 0, 5);
        public Vector3 Reference = new Vector3(0, 0, 0);

        /// <summary>
        /// Camera
        /// </summary>
        public Camera()
        {
        }

        /// <summary>
        /// FlightCam
        /// </summary>
        public void FlightCam(Matrix4 Cam)
        {
            // Stores the matrix as given without touching the axes or Position, so a later
            // CalculateViewMatrix, Rotate or SetView rebuilds the view from the stored axes
            // instead.
            m_view = Cam;
        }



        /// <summary>
        /// CalculateViewMatrix
        /// </summary>
        public void CalculateViewMatrix()
        {
            // The drag speed factor is the distance from the world origin, not from Reference.
            m_speed = Position.Length;

            m_view = Math3D.ViewMatrix(m_xa, m_ya, m_za, Position);
        }

        /// <summary>
        /// SetView
        /// </summary>
        public void SetView(Vector3 position, Vector3 ax, Vector3 ay, Vector3 az)
        {
            Position = position;

            m_xa = ax;
            m_ya = ay;
            m_za = az;

            // Builds the matrix the same way as CalculateViewMatrix, but m_speed keeps its
            // previous value.
            m_view = Math3D.ViewMatrix(ax, ay, az, position);
        }

        public void Rotate(float angle, Vector3 axis)
        {
            // Each call starts again from the stored axes and Position, so repeated calls do not
            // add up until StopRotate stores the result: two calls with angle 10 leave a rotation
            // of 10, not 20.
            m_view = Math3D.ViewMatrix(m_xa, m_ya, m_za, Position);

            Matrix4 mat2 = Math3D.RotationMatrix(angle, axis);

            m_view = mat2 * m_view;
        }

        public void StopRotate()
        {
            // The new axes are read back as the columns of the upper 3x3 block of the rotated
            // view.
            m_xa = new Vector3(m_view.M11, m_view.M21, m_view.M31);
            m_ya = new Vector3(m_view.M12, m_view.M22, m_view.M32);
            m_za = new Vector3(m_view.M13, m_view.M23, m_view.M33);

            // The eye position is the translation row of the inverse view, so Position is taken
            // from the inverse and not from the view itself.
            Matrix4 mat = Math3D.ViewMatrixInverse(m_view);
            Position = new Vector3(mat.M41, mat.M42, mat.M43);
        }

        /// <summary>
        /// LookAt
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <param name="RotateAroundReference"></param>
        public void LookAt(Vector3 reference, Vector3 position, bool RotateAroundReference)
        {
            Reference = reference;
            Position = position;

            // Z points from the reference toward the eye. World Z is the up vector; a view straight
            // up or down (the callers' top view) uses world Y instead, as the cross product with Z
            // would have zero length.
            m_za = Vector3.Normalize(position - reference);
            Vector3 up = Math.Abs(m_za.Z) > 0.999f ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
            m_xa = Vector3.Normalize(Vector3.Cross(up, m_za));
            m_ya = Vector3.Cross(m_za, m_xa);

            // In eye mode the given position becomes Reference and the eye sits 0.05 behind it
            // along the new Z axis. For example, position (0,0,10) looking at the origin gives
            // Reference (0,0,10) and Position (0,0,10.05).
            if (!RotateAroundReference)
            {
                Reference = new Vector3(Position);
                Position = Position + m_za * 0.05f;
            }

            CalculateViewMatrix();
        }

        /// <summary>
        /// Move
        /// </summary>
        /// <param name="movement"></param>
        public void Move(Vector3 movement)
        {
            // Shifting both points by the same vector keeps the axes and Distance, so only the
            // view's translation changes.
            Reference = Reference + movement;
            Position = Position + movement;

            CalculateViewMatrix();
        }

        public Vector3 OnKeys(Keys keyCode, float frameTime)
        {
            // Step length grows with the eye's distance from the world origin: at length 10 and
            // frame time 0.016 each unit axis step is 0.16.
            float speed = Position.Length * frameTime;

            Vector3 az = new Vector3(0, 0, 1);
            Vector3 ax = this.m_xa;
            // Forward is world Z crossed with the camera X axis, which is perpendicular to world
            // Z. Up and Down therefore keep the height, while R and F change only world Z.
            Vector3 ay = Vector3.Cross(az, ax);

            ay *= speed;
            ax *= speed;
            az *= speed;

            Vector3 movement = new Vector3();

            switch (keyCode)
            {
                // MOVEMENT
                // Forward/Backward
                case Keys.Up: movement += ay; break;
                case Keys.Down: movement -= ay; break;
                // Strafe
                case Keys.Left: movement -= ax; break;
                case Keys.Right: movement += ax; break;
                // Rise/Fall
                case Keys.R: movement += az; break;
                case Keys.F: movement -= az; break;
            }

            // At most one key contributes and other keys return zero. The caller applies the
            // result, for example through Move.
            return movement;
        }




        /// <summary>
        /// OnMouseMove_LMC
        /// LMC = LookAt Mouse Control
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public Vector3 OnMouseMove_LMC(int dx, int dy)
        {
            // With m_speed 20 the factor is 0.02, so for a unit m_xa a drag of dx 5 gives a
            // sideways component of length 0.1.
            float speed = m_speed * 0.001f;

            Vector3 az = new Vector3(0, 0, 1);
            Vector3 ax = this.m_xa;
            Vector3 ay = Vector3.Cross(az, ax);

            ay *= speed * dy;
            ax *= speed * dx;

            Vector3 movement = new Vector3();

            // Both sign branches add the same term, so the result is ay·speed·dy − ax·speed·dx,
            // and a zero delta adds nothing.
            if (dy < 0) movement += ay;
            if (dy > 0) movement += ay;
            if (dx < 0) movement -= ax;
            if (dx > 0) movement -= ax;

            return movement;
        }

        public void OnMouseMove(int dx, int dy)
        {
            // A quarter of a rotation unit per pixel: dx 8 gives a yaw of 2.
            float mouseSensancy = 1 * (1f / 4);

            float delta_yaw = dx * mouseSensancy;
            float delta_pitch = dy * mouseSensancy;

            // Working on the eye's offset from Reference makes the eye orbit Reference rather than
            // the origin.
            Position -= Reference;

            // up and down
            m_ya = new Vector3(Math3D.Rotate(m_ya, delta_pitch, m_xa));
            // Pitch turns Y and Z about the camera X axis, which stays fixed. Yaw then turns all
            // three axes about world Z.
            m_za = new Vector3(Math3D.Rotate(m_za, delta_pitch, m_xa));

            // left and right
            Vector3 az = new Vector3(0, 0, 1);
            m_xa = new Vector3(Math3D.Rotate(m_xa, delta_yaw, az));
            m_ya = new Vector3(Math3D.Rotate(m_ya, delta_yaw, az));
            m_za = new Vector3(Math3D.Rotate(m_za, delta_yaw, az));

            // The eye is put back along the new Z axis at the old offset length, so Distance is
            // unchanged.
            Position = Reference + (m_za * Position.Length);

            CalculateViewMatrix();
        }

        /// <summary>
        /// OnMouseWheel
        /// </summary>
        /// <param name="zDelta"></param>
        public void OnMouseWheel(float zDelta)
        {
            Position -= Reference;

            // Scrolling back grows the offset by 10% while it is under 500, and scrolling forward
            // shrinks it by 10% while it is above 0.0001. A distance of 10 becomes 11 or 9.
            if (zDelta < 0 && Position.Length < 500)
                Position += (Position * 0.1f);

            if (zDelta > 0 && Position.Length > 0.0001f)
                Position -= Position * 0.1f;

            Position += Reference;

            CalculateViewMatrix();
        }

        public void SetViewMatrixPointer(Matrix4 view)
        {
            m_view = view;
            CalculateViewMatrix();
        }

        public void WriteIniFile(StreamWriter fo, string section, string prefix)
        {
            // A non-empty prefix gets a trailing dot, so "Cam" gives keys such as "Cam.RotationX".
            // An empty prefix leaves the key names bare.
            if (!String.IsNullOrEmpty(prefix) && !prefix.EndsWith(".")) prefix += ".";

            IniWriter.WriteVector3(fo, prefix + "RotationX", m_xa);
            IniWriter.WriteVector3(fo, prefix + "RotationY", m_ya);
            IniWriter.WriteVector3(fo, prefix + "RotationZ", m_za);
            IniWriter.WriteVector3(fo, prefix + "Reference", Reference);
            IniWriter.WriteVector3(fo, prefix + "Position", Position);
        }

        public void ReadIniFile(IniFile fi, string section, string prefix)
        {
            if (!String.IsNullOrEmpty(prefix) && !prefix.EndsWith(".")) prefix += ".";

            // The key names match those written by WriteIniFile, and the view is rebuilt only
            // after all five values are read.
            m_xa = fi.ReadVector3(section, prefix + "RotationX", String.Empty);
            m_ya = fi.ReadVector3(section, prefix + "RotationY", String.Empty);
            m_za = fi.ReadVector3(section, prefix + "RotationZ", String.Empty);
            Reference = fi.ReadVector3(section, prefix + "Reference", String.Empty);
            Position = fi.ReadVector3(section, prefix + "Position", String.Empty);

            CalculateViewMatrix();
        }

        public override string ToString()
        {
            return String.Format("Position: {0}\nReference: {1}\nX-Axis: {2}\nY-Axis: {3}\nZ-Axis: {4}\nMatrix: {5}\n",
                Position.ToString(), Reference.ToString(), m_xa.ToString(), m_ya.ToString(), m_za.ToString(), m_view.ToString());
        }
    }


    #region "FlightControler side-fell stuff"
    /// <summary>
    /// Settings holder with default values; each instance creates its own two Pen objects.
    /// </summary>
    public class FlightOptions
    {
        public int Steps = 100;
        public float Height = 100;
        public float Pitch = 10;
        public float FOV = 90;
        public bool ShowPath = false;
        public int Smooth = 0;
        public Pen PathStyle = new Pen(Color.Black);
        public Pen SelectedStyle = new Pen(Color.Red);
        public string FileName = "";
        public string txtPointCnt = "";
        public string txtLength = "";
        public Color PathColor = Color.Black;
        public Color SelectedColor = Color.Red;
        public Color ControlColor = Color.Red;
        public Polyline3D Path = null;
        public bool ToAVI = false;
        public bool ToMP4 = false;
        public VideoSetting VideoOptions = new VideoSetting();
    }
    #endregion

}
