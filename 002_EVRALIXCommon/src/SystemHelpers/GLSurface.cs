using EVRALIX.Common.OpenGL;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// The GL surface the map renderers draw into. A view attaches its control once the control
    /// has loaded, so the control's context is current before the first renderer is built.
    /// </summary>
    public static class GLSurface
    {
        /// <summary>The surface attached last; null before any view has loaded.</summary>
        public static OpenTK.GLControl.GLControl Current { get; private set; }

        /// <summary>
        /// Makes the control's context current and keeps the control as the current surface. A
        /// context that cannot be made current is logged, and the control is not kept.
        /// </summary>
        public static void Attach(OpenTK.GLControl.GLControl control)
        {
            if (control == null) return;
            if (!GLFWDiagnostics.TryMakeCurrent(control, out string error))
            {
                GLFWDiagnostics.Log("OpenGL: the surface context could not be made current (" + error + ")");
                return;
            }
            Current = control;
        }
    }
}
