using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Optional host contract for the grid-coloring control. Returns
    /// false = not handled, caller falls back to built-in behavior.
    /// </summary>
    public interface IColorBarHost
    {
        bool TryHost(ColorBar bar, Control parent);
        void Unhost(ColorBar bar);
        bool TryWriteControl(StreamWriter fo, string prefix, ColorBar bar);
        bool TryWriteControl(IniFile fi, string section, string key, ColorBar bar);
        /// <summary>
        /// Argument order differs from the IniFile write overload: here the bar precedes section
        /// and key, there it follows them.
        /// </summary>
        bool TryReadControl(IniFile fi, ColorBar bar, string section, string key);
    }
}
