using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;

namespace EVRALIX;

/// <summary>
/// EXIF tags the photo layer reads, numbered as in the EXIF standard.
/// </summary>
public enum ExifTags
{
    GPSLatitudeRef = 0x0001,
    GPSLatitude = 0x0002,
    GPSLongitudeRef = 0x0003,
    GPSLongitude = 0x0004,
    DateTimeDigitized = 0x9004,
}

/// <summary>
/// Reads the EXIF tags of a photo through the image's property items (System.Drawing): text
/// tags as strings, GPS coordinates as degree/minute/second values, dates as DateTime.
/// </summary>
public sealed class ExifReader : IDisposable
{
    private const int ThumbnailDataTag = 0x501B;
    private readonly Image _image;

    public ExifReader(string fileName)
    {
        _image = Image.FromFile(fileName);
    }

    private PropertyItem Item(int id) => _image.PropertyIdList.Contains(id) ? _image.GetPropertyItem(id) : null;

    public bool GetTagValue(ExifTags tag, out string value)
    {
        var item = Item((int)tag);
        value = item?.Value == null ? null : Encoding.ASCII.GetString(item.Value).TrimEnd('\0');
        return value != null;
    }

    /// <summary>Unsigned rationals (numerator/denominator pairs), as GPS coordinates are stored.</summary>
    public bool GetTagValue(ExifTags tag, out double[] value)
    {
        var item = Item((int)tag);
        value = null;
        if (item?.Value == null || item.Value.Length < 8) return false;
        value = new double[item.Value.Length / 8];
        for (int i = 0; i < value.Length; i++)
        {
            uint num = BitConverter.ToUInt32(item.Value, i * 8);
            uint den = BitConverter.ToUInt32(item.Value, i * 8 + 4);
            value[i] = den == 0 ? 0 : (double)num / den;
        }
        return true;
    }

    /// <summary>EXIF dates are written "yyyy:MM:dd HH:mm:ss".</summary>
    public bool GetTagValue(ExifTags tag, out DateTime? value)
    {
        value = null;
        if (GetTagValue(tag, out string text)
            && DateTime.TryParseExact(text, "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
        {
            value = date;
        }
        return value != null;
    }

    /// <summary>The JPEG thumbnail stored in the file, or null without one.</summary>
    public byte[] GetJpegThumbnailBytes() => Item(ThumbnailDataTag)?.Value;

    public void Dispose() => _image.Dispose();
}
