// Stand-in for OpenTK 4's GLFW error types (OpenTK.Windowing.GraphicsLibraryFramework): the error code
// and the error callback that GLFWProvider.SetErrorCallback takes. No GLFW runs here (the GL context
// comes from OpenTK 1.1, see stubs/OpenTK.WinForms), so no member of the code is named.
namespace OpenTK.Windowing.GraphicsLibraryFramework
{
    /// <summary>A GLFW error code.</summary>
    public enum ErrorCode
    {
    }

    /// <summary>GLFW callback delegates.</summary>
    public static class GLFWCallbacks
    {
        /// <summary>Receives a GLFW error and its description.</summary>
        public delegate void ErrorCallback(ErrorCode error, string description);
    }
}
