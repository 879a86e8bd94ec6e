/*
 * Defines an optional legend host that reports its availability, visibility and size, can refresh,
 * builds panel content for display, reads its settings from an INI section, and writes to a
 * stream.
 */
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Layers.Overlays;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Optional legend host contract.
    /// </summary>
    public interface IOverlayLegend
    {
        bool IsAvailable { get; }
        bool Visible { get; set; }
        int Width { get; }
        int Height { get; }
        void Refresh();
        LegendPanelContent BuildPanelContent();
        void ReadIniContent(IniFile fi, string section);
        void WriteLegacyCtl(StreamWriter fo);
    }
}
