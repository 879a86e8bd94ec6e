using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using SkiaSharp;
using Svg.Skia;

namespace EVRALIX.Common.Graphics
{
  // Renders icons from SVG assets embedded in this library. Icons are rasterized at the exact pixel size
  // requested, so they stay crisp at every display scaling without per-size artwork, and are tinted with
  // the requested color (see <see cref="IconPalette"/>).
  public static class IconRenderer
  {
    /// <summary>
    /// A key resolves to this prefix + key + ".svg", e.g. "zoom-in" becomes
    /// EVRALIX.Common.Icons.zoom-in.svg.
    /// </summary>
    private const string ResourcePrefix = "EVRALIX.Common.Icons.";

    // Icons are embedded in the common library itself rather than in each consuming application.
    private static readonly Assembly OwnAssembly = typeof(IconRenderer).Assembly;

    // One parsed SKSvg per icon, kept for the lifetime of the process.
    private static readonly ConcurrentDictionary<string, SKSvg> Vectors = new ConcurrentDictionary<string, SKSvg>();

    // Rendered output, so a toolbar full of reused icons costs one stored Bitmap each; never disposed.
    private static readonly ConcurrentDictionary<BitmapCacheKey, Bitmap> Bitmaps = new ConcurrentDictionary<BitmapCacheKey, Bitmap>();

    // Colored renders are returned as shared cached instances; callers must not mutate them.
    public static Bitmap Render( string key, int devicePx, Color color )
    {
      if (string.IsNullOrEmpty(key))
        throw new ArgumentException("Icon key must not be empty.", nameof(key));
      if (devicePx <= 0)
        throw new ArgumentOutOfRangeException(nameof(devicePx), devicePx, "Icon size must be a positive number of pixels.");
      // The cache key stores the color as an ARGB int, so a named color and an equal FromArgb
      // color share one entry. An exception from rendering propagates and nothing is cached, so a
      // bad key throws on every call.
      return Bitmaps.GetOrAdd(new BitmapCacheKey(key, devicePx, color.ToArgb()), RenderUncached);
    }

    // Whether an icon asset is embedded under the given key.
    public static bool Exists( string key )
    {
      // Checks only that the resource is present, without parsing it. A key that exists can still
      // make Render throw if its SVG yields no picture.
      return !string.IsNullOrEmpty(key) && OwnAssembly.GetManifestResourceInfo(ResourcePrefix + key + ".svg") != null;
    }

    private static Bitmap RenderUncached( BitmapCacheKey cacheKey )
    {
      // Parsed once per key, whatever the size or tint. Every size and color combination
      // rasterizes from this shared SKSvg.
      SKSvg svg = Vectors.GetOrAdd(cacheKey.Key, Parse);
      SKPicture picture = svg.Picture;
      if (picture == null)
      {
        throw new ArgumentException($"Icon '{cacheKey.Key}' is embedded but Svg.Skia produced no drawable picture " +
                                    $"from it. The asset is malformed — check that it has a viewBox and at least one " +
                                    $"painted shape.", "key");
      }
      int px = cacheKey.DevicePx;
      // Premultiplied Bgra8888 has the same byte layout as GDI+ Format32bppPArgb on little-endian,
      // so ToGdiBitmap copies bytes without converting them.
      SKImageInfo info = new SKImageInfo(px, px, SKColorType.Bgra8888, SKAlphaType.Premul);
      using (SKBitmap bitmap = new SKBitmap(info))
      {
        using (SKCanvas canvas = new SKCanvas(bitmap))
        {
          canvas.Clear(SKColors.Transparent);
          // Centered aspect-fit onto the square canvas: center the artwork by its cull box (not its origin)
          // so the icon sits in the middle whatever inset the source vectors carry around their artwork.
          SKRect bounds = picture.CullRect;
          float artSize = Math.Max(bounds.Width, bounds.Height);
          // Example: a 24×20 cull box at px 48 gives zoom 2 and art of 48×40. The offset is then
          // (0 - 2·Left, 4 - 2·Top). An empty cull box keeps zoom 1 instead of dividing by zero.
          float zoom = artSize > 0f ? px / artSize : 1f;
          SKMatrix matrix = SKMatrix.CreateScale(zoom, zoom);
          // PostConcat applies the translation after the scale, so the offsets are in device
          // pixels.
          matrix = matrix.PostConcat(SKMatrix.CreateTranslation((px - bounds.Width * zoom) / 2f - bounds.Left * zoom,
                                                                (px - bounds.Height * zoom) / 2f - bounds.Top * zoom));
          // Tint to make the icon a solid glyph of the requested color, keeping the source alpha as coverage.
          using (SKPaint paint = new SKPaint { IsAntialias = true })
          {
            // SrcIn keeps the source alpha and replaces the color with the tint, so multicolored
            // art becomes one flat color. The tint's own alpha further scales coverage.
            paint.ColorFilter = SKColorFilter.CreateBlendMode(new SKColor(cacheKey.Color.R, cacheKey.Color.G, cacheKey.Color.B, cacheKey.Color.A), SKBlendMode.SrcIn);
            canvas.DrawPicture(picture, ref matrix, paint);
            // Ensure all draws are complete before reading the pixels out.
            canvas.Flush();
          }
        }
        // Converted while the SKBitmap is still alive. The using block disposes it only after the
        // copy.
        return ToGdiBitmap(bitmap);
      }
    }

    private static SKSvg Parse( string key )
    {
      string resourceName = ResourcePrefix + key + ".svg";
      using (Stream stream = OwnAssembly.GetManifestResourceStream(resourceName))
      {
        if (stream == null)
        {
          throw new ArgumentException($"Unknown icon key '{key}': no embedded asset '{resourceName}'. Add " +
                                      $"Common/Icons/Assets/{key}.svg and re-run Tools/Icons/generate-iconkey.ps1, or " +
                                      $"use one of the IconKey constants.", nameof(key));
        }
        SKSvg svg = new SKSvg();
        svg.Load(stream);
        return svg;
      }
    }

    // Copies the rendered premultiplied BGRA pixels row by row into a 32bpp premultiplied ARGB bitmap.
    private static Bitmap ToGdiBitmap( SKBitmap source )
    {
      int width = source.Width;
      int height = source.Height;
      Bitmap destination = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
      BitmapData data = destination.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
      try
      {
        byte[] pixels = source.Bytes;
        int rowBytes = source.RowBytes;
        // Only width*4 bytes are copied per row. Each side is addressed by its own row pitch,
        // because Skia row bytes and GDI+ stride may include padding.
        int dataRowBytes = width * 4;
        for (int row = 0; row < height; row++)
        {
          Marshal.Copy(pixels, row * rowBytes, IntPtr.Add(data.Scan0, row * data.Stride), dataRowBytes);
        }
      }
      finally
      {
        // In finally so that a failed copy does not leave the bitmap locked.
        destination.UnlockBits(data);
      }
      return destination;
    }

    /// <summary>
    /// Keys compare ordinally and colors by ARGB value. The same icon at another size or tint is a
    /// separate cached bitmap.
    /// </summary>
    private readonly struct BitmapCacheKey : IEquatable<BitmapCacheKey>
    {
      public BitmapCacheKey( string key, int devicePx, int argb )
      {
        Key = key;
        DevicePx = devicePx;
        // Rebuilt from ARGB so the stored Color carries no name. Equality and hashing compare
        // ToArgb only.
        Color = Color.FromArgb(argb);
      }

      public string Key { get; }
      public int DevicePx { get; }
      public Color Color { get; }

      public bool Equals( BitmapCacheKey other )
      {
        return DevicePx == other.DevicePx && Color.ToArgb() == other.Color.ToArgb() &&
               string.Equals(Key, other.Key, StringComparison.Ordinal);
      }

      public override bool Equals( object obj )
      {
        return obj is BitmapCacheKey other && Equals(other);
      }

      public override int GetHashCode()
      {
        // Key is never null here, because Render rejects null and empty keys before building a
        // cache key.
        return ((Key.GetHashCode() * 397 ^ DevicePx) * 397 ^ Color.ToArgb());
      }
    }
  }
}
