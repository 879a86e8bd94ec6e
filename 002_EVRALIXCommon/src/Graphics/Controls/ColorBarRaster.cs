/*
 * Decides when a color bar bitmap must be redrawn and draws it.
 */
using System.Drawing;

namespace EVRALIX.Common.Graphics.Controls;

/// <summary>
/// 用于判断彩条位图是否需要重栅格化的 key。
/// 显示大小由 OverlayHost 的 ResizeBar 保证和 Raster 大小一致，
/// 因此不需要单独进入 key。
/// </summary>
public readonly record struct ColorBarRasterKey(
    long ContentVersion,
    int Width,
    int Height);

/// <summary>
/// 负责把 ColorBar 当前状态渲染为位图。
/// </summary>
public static class ColorBarRaster
{
    /// <summary>
    /// A null key, meaning never rendered or reset after loading settings, always forces a render;
    /// otherwise all three fields are compared.
    /// </summary>
    public static bool ShouldRerasterize(
        ColorBarRasterKey? current,
        in ColorBarRasterKey next)
        => current is null || current.GetValueOrDefault() != next;

    public static Bitmap Render(ColorBar bar)
    {
        int width = Math.Max(1, bar.Width);
        int height = Math.Max(1, bar.Height);

        // The caller owns the returned bitmap and must dispose it; the Graphics is disposed before
        // returning.
        var bitmap = new Bitmap(
            width,
            height,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        using var graphics = System.Drawing.Graphics.FromImage(bitmap);

        bar.RenderContent(
            graphics,
            new RectangleF(0, 0, width, height));

        return bitmap;
    }
}
