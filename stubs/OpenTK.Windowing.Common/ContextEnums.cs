// Stand-in for OpenTK 4's OpenTK.Windowing.Common context enums, with only the members the project
// names (the designer settings of its GLControls). The stand-in GLControl (stubs/OpenTK.WinForms)
// keeps them as settings; its context is OpenTK 1.1's compatibility context whatever they say.
namespace OpenTK.Windowing.Common
{
    /// <summary>The graphics API a context is created for.</summary>
    public enum ContextAPI
    {
        OpenGL,
    }

    /// <summary>Context creation flags.</summary>
    [Flags]
    public enum ContextFlags
    {
        Default = 0,
    }

    /// <summary>The OpenGL profile asked for (OpenTK's spelling of "compatibility").</summary>
    public enum ContextProfile
    {
        Core,
        Compatability,
    }
}
