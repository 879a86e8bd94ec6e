using System.Drawing;

namespace EVRALIX.Common.Graphics
{
  // The semantic palette for tinting the flat SVG icon art (neutral dark grey at rest, green when active,
  // red to flag or destroy). The renderer's color parameter recolors each glyph wholesale.
  public static class IconPalette
  {
    // Neutral dark grey: the resting state of every toggle and the default for ordinary commands.
    public static readonly Color Foreground = Color.FromArgb(0x42, 0x42, 0x42);

    // Active state for toggles, views and indicators - signs of activity rather than alerts.
    public static readonly Color Positive = Color.FromArgb(0x43, 0xa0, 0x47);

    // Attention and destructive state - delete, remove, close and error icons.
    public static readonly Color Destructive = Color.FromArgb(0xc4, 0x2b, 0x1c);

    // Unavailable commands and status indicators showing nothing to report.
    public static readonly Color Disabled = Color.FromArgb(0x9c, 0x9c, 0x9c);

    // The default tint for icons.
    public static readonly Color Default = Foreground;
  }
}
