using System.Globalization;

namespace EVRALIX.Common.FileFormats;
/// <summary>
/// Writes single-band 32-bit floating point GeoTIFF rasters with the minimal
/// TIFF 6.0 / GeoTIFF 1.1 tag set needed for GIS tools to orient the image.
///
/// The GeoTIFF is tied to world map units via the ModelTiepointTag and
/// ModelPixelScaleTag records (equivalent to an ESRI world file). When an
/// EPSG code is known it is also recorded in the GeoKey directory.
/// </summary>
public static class GeoTiff {

  public const float NoDataValue = -9999f;

  // TIFF field types
  private const ushort TypeAscii = 2;
  private const ushort TypeShort = 3;
  private const ushort TypeLong = 4;
  private const ushort TypeDouble = 12;

  /// <summary>
  /// Writes the raster values (row-major, top row first) as a GeoTIFF.
  /// </summary>
  public static void WriteFloat32(string fileName, float[] values, int width, int height,
      double originX, double originY, double pixelSizeX, double pixelSizeY,
      float noData = NoDataValue, int epsg = 0) {

    if (values == null) throw new ArgumentNullException(nameof(values));
    if (width <= 0 || height <= 0) throw new ArgumentException("Raster size must be positive.");
    // The comparison is done in long so that it cannot overflow for large rasters.
    if ((long)width * height > values.Length) throw new ArgumentException("Value array is smaller than the raster.");

    ushort[] geoKeys = BuildGeoKeys(epsg);
    // "R" round-trips the float, so readers recover exactly the noData value written into the
    // pixels.
    string noDataText = noData.ToString("R", CultureInfo.InvariantCulture);

    using FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
    using BinaryWriter bw = new BinaryWriter(fs);

    const int headerSize = 8;                        // "II" + 42 + offset to IFD
    int imageBytes = width * height * 4;             // 32-bit floats
    int imageOffset = headerSize;
    // Pixel data fills the bytes between the 8-byte header and the directory. Each float is 4
    // bytes, so this offset is always even. Example: a 100x50 raster gives 20000 image bytes and
    // an IFD at 20008.
    int ifdOffset = imageOffset + imageBytes;        // IFDs must be word aligned

    // TIFF header
    bw.Write((byte)'I'); bw.Write((byte)'I');
    bw.Write((ushort)42);
    bw.Write(ifdOffset);

    // Pixel data (row-major, top row first)
    for (int i = 0, count = width * height; i < count; i++) bw.Write(values[i]);

    // Directory entries (must be sorted by tag ascending)
    int entryCount = 13 + (geoKeys != null ? 1 : 0) + 1; // + GDAL_NODATA
    // 2 (count) + entries*12 + 4 (next IFD offset), then out-of-line data
    int afterIfd = ifdOffset + 2 + entryCount * 12 + 4;

    // Out-of-line blocks follow the IFD in this order. The pixel scale is 3 doubles (24 bytes) and
    // the tiepoint is 6 doubles (48 bytes). Example: with GeoKeys at 20008, afterIfd is
    // 20008+2+15*12+4 = 20194.
    int offPixelScale = afterIfd;
    int offTiepoint = offPixelScale + 24;
    int offGeoKeys = offTiepoint + 48;
    int offAscii = offGeoKeys + (geoKeys != null ? geoKeys.Length * 2 : 0);

    bw.Write((ushort)entryCount);

    // Tags must stay in ascending order. Any new tag has to be inserted in sequence and counted in
    // entryCount.
    WriteEntry(bw, 256, TypeLong, 1, (uint)width);                 // ImageWidth
    WriteEntry(bw, 257, TypeLong, 1, (uint)height);                // ImageLength
    WriteEntry(bw, 258, TypeShort, 1, 32);                         // BitsPerSample
    WriteEntry(bw, 259, TypeShort, 1, 1);                          // Compression: none
    WriteEntry(bw, 262, TypeShort, 1, 1);                          // Photometric: BlackIsZero
    WriteEntry(bw, 273, TypeLong, 1, (uint)imageOffset);           // StripOffsets
    WriteEntry(bw, 277, TypeShort, 1, 1);                          // SamplesPerPixel
    WriteEntry(bw, 278, TypeLong, 1, (uint)height);                // RowsPerStrip (single strip)
    WriteEntry(bw, 279, TypeLong, 1, (uint)imageBytes);            // StripByteCounts
    WriteEntry(bw, 284, TypeShort, 1, 1);                          // PlanarConfiguration: chunky
    WriteEntry(bw, 339, TypeShort, 1, 3);                          // SampleFormat: IEEE float
    WriteEntry(bw, 33550, TypeDouble, 3, (uint)offPixelScale);     // ModelPixelScaleTag
    WriteEntry(bw, 33922, TypeDouble, 6, (uint)offTiepoint);       // ModelTiepointTag
    if (geoKeys != null) {
      WriteEntry(bw, 34735, TypeShort, (uint)geoKeys.Length, (uint)offGeoKeys); // GeoKeyDirectoryTag
    }
    uint noDataField = (uint)offAscii;
    if (noDataText.Length + 1 <= 4) {
      // Values of up to four bytes, terminator included, are stored inline in the entry.
      noDataField = 0;
      for (int i = 0; i < noDataText.Length; i++) noDataField |= (uint)(byte)noDataText[i] << (8 * i);
    }
    WriteEntry(bw, 42113, TypeAscii, (uint)(noDataText.Length + 1), noDataField); // GDAL_NODATA

    // This writes a 4-byte zero offset, which means there is no next IFD.
    bw.Write(0); // no next IFD

    // Out-of-line data: ModelPixelScale (ScaleX, ScaleY, ScaleZ)
    bw.Write(pixelSizeX); bw.Write(pixelSizeY); bw.Write(0.0);
    // ModelTiepoint: raster (i,j,k) -> model (x,y,z): upper-left corner is (0,0)
    bw.Write(0.0); bw.Write(0.0); bw.Write(0.0);
    // Raster point (0,0) is the upper-left corner of the upper-left pixel. originX/originY are
    // that corner in model units.
    bw.Write(originX); bw.Write(originY); bw.Write(0.0);
    // GeoKeys
    if (geoKeys != null) {
      foreach (ushort key in geoKeys) bw.Write(key);
    }
    // GDAL_NODATA as null-terminated ASCII
    foreach (char c in noDataText) bw.Write((byte)c);
    bw.Write((byte)0);
  }

  /// <summary>
  /// Writes an ESRI world file (.tfw) defining the 6-parameter affine transform,
  /// tying the raster to real-world coordinates. Derived from the same origin and
  /// cell-size values used for the GeoTIFF tie points.
  /// </summary>
  public static void WriteWorldFile(string rasterFileName, double originX, double originY,
      double pixelSizeX, double pixelSizeY) {
    string worldFile = Path.ChangeExtension(rasterFileName, ".tfw");
    string[] lines = new string[] {
      pixelSizeX.ToString("R", CultureInfo.InvariantCulture),
      "0.0",
      "0.0",
      (-pixelSizeY).ToString("R", CultureInfo.InvariantCulture),
      (originX + 0.5 * pixelSizeX).ToString("R", CultureInfo.InvariantCulture),
      (originY - 0.5 * pixelSizeY).ToString("R", CultureInfo.InvariantCulture)
    };
    File.WriteAllLines(worldFile, lines);
  }

  /// <summary>Returns the EPSG code for a (signed) UTM zone, or 0 if unknown.</summary>
  public static int EpsgFor(int utmZone, bool isGeographic) {
    if (isGeographic) return 4326; // WGS 84
    if (utmZone == 0 || utmZone < -60 || utmZone > 60) return 0;
    // Negative zones are southern. Example: zone 33 gives 32633 and zone -33 gives 32733.
    return utmZone > 0 ? 32600 + utmZone : 32700 - utmZone;
  }

  private static ushort[] BuildGeoKeys(int epsg) {
    // An EPSG of 0 means no GeoKey directory, and that tag is left out.
    if (epsg == 0) return null;

    bool isGeographic = epsg == 4326;
    ushort modelType = isGeographic ? (ushort)2048 : (ushort)3072; // Geographic : Projected

    ushort[] keys = new ushort[] {
      1, 1, 0, 3,             // Version 1.1, 3 keys follow
      1024, 0, 1, 0,          // GTModelTypeGeoKey (short)
      1025, 0, 1, 1,          // GTRasterTypeGeoKey = PixelIsArea
      0, 0, 1, 0              // key 3, value filled below
    };
    // This is the value of GTModelTypeGeoKey: 2 for geographic, 1 for projected.
    keys[7] = isGeographic ? (ushort)2 : (ushort)1; // GeographicType : ProjectedCSType
    // This is the ID of the third key, 2048 or 3072. Its value at index 15 is the EPSG code, which
    // fits a ushort for every code EpsgFor returns.
    keys[12] = modelType;
    keys[15] = (ushort)epsg;

    return keys;
  }

  private static void WriteEntry(BinaryWriter bw, ushort tag, ushort type, uint count, uint value) {
    bw.Write(tag);
    bw.Write(type);
    bw.Write(count);
    // A single SHORT is left-justified in the 4-byte value field. Every other entry gets the
    // 32-bit value or offset as given.
    if (type == TypeShort && count == 1) {
      bw.Write((ushort)value);
      bw.Write((ushort)0); // 12-byte entry: two bytes of padding
    } else {
      bw.Write(value);
    }
  }
}
