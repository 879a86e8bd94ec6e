using System.Drawing;

namespace EVRALIX.Visualization.Styles;
// BoxPen: when set, the text gets a background box filled with BackgroundColor and outlined with the pen;
// null means no box.
// OffsetXPx/OffsetYPx: screen-space pixel translation of the drawn text/box block.
public readonly record struct TextStyle(
    Color Color,                                   // foreground
    float SizePx = 12f,                            // font size
    TextAlign Align = TextAlign.Center,
    float RotationDegrees = 0f,                    // degrees
    string? FontFamily = null,
    TextFontStyle FontStyle = TextFontStyle.Regular,
    Color BackgroundColor = default,               // fill of the background box; only used when BoxPen is set
    PenStyle? BoxPen = null,                       // background box pen; null = no box
    Color OutlineColor = default,
    float OffsetXPx = 0f,
    float OffsetYPx = 0f);
