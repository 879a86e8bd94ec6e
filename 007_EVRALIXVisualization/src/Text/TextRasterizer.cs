using System.Drawing;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Text;

/// <summary>
/// What a text rasterizer produces: the padded glyph bitmap, its recorded baseline, and the
/// ink-bounds rectangle inside it. <see cref="ContentLeft"/> and <see cref="ContentTop"/>
/// locate the ink rectangle (<see cref="ContentW"/> × <see cref="ContentH"/>) inside
/// <see cref="Image"/>; a negative <see cref="ContentWidth"/> or <see cref="ContentHeight"/>
/// means the full image extent on that axis. Izumi builds the SAT/MSDF record atlas from
/// these same records.
/// </summary>
public sealed record RasterizedText(ImageBuffer Image, float Baseline,
    float ContentLeft = 0f, float ContentTop = 0f, float ContentWidth = -1f, float ContentHeight = -1f)
{
    /// <summary>Ink width; <see cref="Image"/><c>.Width</c> when unset.</summary>
    public float ContentW => ContentWidth >= 0f ? ContentWidth : Image.Width;

    /// <summary>Ink height; <see cref="Image"/><c>.Height</c> when unset.</summary>
    public float ContentH => ContentHeight >= 0f ? ContentHeight : Image.Height;
}

/// <summary>
/// Named pixel-producing surface for text: turn a string into a padded raster with a
/// recorded baseline, and measure its ink in CSS pixels. The three-way separation is
/// load-bearing for glyph atlases — <see cref="Rasterize"/> gives Izumi the bitmap,
/// <see cref="RasterizedText.Baseline"/> exact snapping, and <see cref="Measure"/> the
/// quad size without rendering visible glyphs.
/// </summary>
public interface ITextRasterizer
{
    /// <summary>
    /// Render <paramref name="text"/> at a vertical size of <paramref name="sizePx"/>
    /// (the resolved <c>UiFont.SizePx</c>) in <paramref name="color"/>, as a padded image.
    /// </summary>
    RasterizedText Rasterize(string text, float sizePx, Color color);

    /// <summary>
    /// Rasterize using the full styled record. By default forwards the style's size and
    /// color to the 3-arg form above.
    /// </summary>
    RasterizedText Rasterize(string text, in Styles.TextStyle style) => Rasterize(text, style.SizePx, style.Color);

    /// <summary>
    /// Measure the ink of the single-line <paramref name="text"/> at <paramref name="sizePx"/>,
    /// without producing a bitmap.
    /// </summary>
    (float w, float h) Measure(string text, float sizePx);

    /// <summary>Measure using the full styled record. By default forwards the style's size to the <c>(text, SizePx)</c> measure.</summary>
    (float w, float h) Measure(string text, in Styles.TextStyle style) => Measure(text, style.SizePx);
}
