// Stand-in for OpenTK 4's OpenTK.Windowing.Desktop.GLFWProvider: only SetErrorCallback, which the
// project calls to log GLFW errors. No GLFW runs here (the GL context comes from OpenTK 1.1, see
// stubs/OpenTK.WinForms), so the callback is kept and nothing raises it.
using OpenTK.Windowing.GraphicsLibraryFramework;

namespace OpenTK.Windowing.Desktop
{
    /// <summary>Access to the GLFW library.</summary>
    public static class GLFWProvider
    {
        private static GLFWCallbacks.ErrorCallback s_errorCallback;

        /// <summary>Sets the callback that receives GLFW errors, replacing the previous one.</summary>
        public static void SetErrorCallback(GLFWCallbacks.ErrorCallback callback)
        {
            s_errorCallback = callback;
        }
    }
}
