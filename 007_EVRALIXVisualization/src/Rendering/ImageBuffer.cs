namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// A rasterized result: <see cref="Pixels"/> is device-scanline (top-row-first) RGBA8,
/// row stride <c>Width * 4</c>, so hosts and tests can consume one format.
/// </summary>
public sealed class ImageBuffer
{
    public ImageBuffer(int width, int height, byte[]? pixels = null)
    {
        // Both dimensions are validated, but the exception names only width.
        if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException(nameof(width), "Image size must be positive.");
        // checked throws OverflowException rather than wrapping, e.g. 50000 x 50000 x 4 exceeds
        // int.MaxValue.
        var need = checked(width * height * 4);
        if (pixels is not null && pixels.Length != need) throw new ArgumentException($"Pixel buffer must be {need} bytes (RGBA8), got {pixels.Length}.", nameof(pixels));
        Width = width;
        Height = height;
        // A supplied array is stored by reference, so the caller and this buffer share the same
        // pixels.
        Pixels = pixels ?? new byte[need];
    }

    public int Width { get; }
    public int Height { get; }

    /// <summary>Device-scanline RGBA8, stride Width*4 — top row first.</summary>
    public byte[] Pixels { get; }
}
