// Stand-in for the OpenTK 4 namespaces that project files import but take nothing from
// (OpenTK.Graphics.OpenGL4, OpenTK.Graphics.ES11). A namespace exists in an assembly only through a
// type, so each holds one internal placeholder; they stay free of GL and enum names, so a file that
// imports one of them beside OpenTK.Graphics.OpenGL sees no second GL.
namespace OpenTK.Graphics.OpenGL4
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace OpenTK.Graphics.ES11
{
    internal static class NamespacePlaceholder
    {
    }
}
