/*
 * Caches GDI+ brushes, pens and fonts by the values that define them, so repeated draws reuse one
 * instance per key. It also measures text on a private 1x1 bitmap under a lock.
 */
using System.Drawing;
using System.Collections.Concurrent;

namespace EVRALIX;

public static class ChartResources
{
    // Thread-safe caches
    private static readonly ConcurrentDictionary<int, SolidBrush> Brushes = new();
    private static readonly ConcurrentDictionary<(int ArgbColor, float Width), Pen> Pens = new();
    private static readonly ConcurrentDictionary<(string Family, float Size, FontStyle Style), Font> Fonts = new();

    // Measuring helper (measure on a hidden Graphics)
    private static readonly Bitmap MeasureSurface = new(1, 1);
    private static readonly Graphics MeasureGraphics = Graphics.FromImage(MeasureSurface);

    /// <summary>
    /// Every caller asking for the same colour gets the same object, so returned items must not be
    /// disposed or modified. Under contention, GetOrAdd may run the factory more than once and keep
    /// a single result.
    /// </summary>
    public static SolidBrush GetBrush(Color color)
        => Brushes.GetOrAdd(color.ToArgb(), argb => new SolidBrush(Color.FromArgb(argb)));

    public static Pen GetPen(Color color, float width = 1f)
        => Pens.GetOrAdd((color.ToArgb(), width), key => new Pen(Color.FromArgb(key.ArgbColor), key.Width));

    public static Font GetFont(string family, float size, FontStyle style = FontStyle.Regular)
        => Fonts.GetOrAdd((family, size, style), key => new Font(key.Family, key.Size, key.Style));

    // Measures text on the shared hidden surface
    public static SizeF Measure(string text, Font font)
    {
        // MeasureString isn't thread-safe; guard with a lock
        lock (MeasureGraphics)
            return MeasureGraphics.MeasureString(text, font);
    }
}
