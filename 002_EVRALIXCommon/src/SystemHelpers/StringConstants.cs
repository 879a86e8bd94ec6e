/*
 * Holds shared strings in three classes. StringConstants has an error prefix, date, time and
 * number format patterns, a font name and token separators. FileNames has default .ini names per
 * data kind, and TitleString has labels for file dialog titles and filters. The first two use
 * public static fields, so any code can reassign them at runtime and every later reader sees the
 * new value. TitleString uses const, whose values are compiled into calling assemblies, so
 * changing one requires rebuilding those callers.
 */
using System;

namespace EVRALIX.Common.SystemHelpers
{
    public class StringConstants
    {
        public StringConstants() { }
        public static string ErrorPrefix = "Error: ";
        /// <summary>
        /// .NET custom date patterns, where MM is the month and mm would be minutes.
        /// </summary>
        public static string FormatDate = "yyyy-MM-dd";
        /// <summary>
        /// HH is the 24-hour clock, and hh would give 12-hour values.
        /// </summary>
        public static string FormatTime = "HH:mm:ss";
        public static string FormatDateTime = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Custom numeric pattern: # is an optional digit, 0 a required one, and the spaces are
        /// literal group gaps. For example, 1234567.8 is formatted as "1 234 567.800".
        /// </summary>
        public static string FormatMillions = "### ### ##0.000";
        public static string FontName = "Arial";
        /// <summary>
        /// Space, tab and comma, for splitting text on any one of them.
        /// </summary>
        public static Char[] Separators = new Char[]  { ' ', '\t', ','};
    }


    /// <summary>
    /// Bare file names only, with no directory, so the caller decides where they are resolved.
    /// </summary>
    public class FileNames
    {
        public FileNames() { }
        public static string Bathymetry = "bathymetry.ini";
        public static string TideHarmonics = "harmonics.ini";
        public static string Salinity = "salinity.ini";
        public static string Temperatue = "water_temperature.ini";
        public static string WaterLevel = "water_level.ini";
        public static string Velocity = "water_velocity.ini";
        public static string Pressure = "pressure.ini";
        public static string Wind = "winds.ini";
    }

    /// <summary>
    /// Plain labels used to build dialog titles and filter descriptions, such as OpenFile followed
    /// by a type name; the trailing spaces in OpenFile and SaveFile leave room for that name.
    /// </summary>
    public class TitleString
    {
        #region Title
        public const string OpenFile = "Open ";
        public const string SaveFile = "Save ";
        public const string AllFiles = "All Files";

        public const string EmfImages = "Window Metafile";
        /// <summary>
        /// Holds exactly the same text as EmfImages, so the two cannot be told apart by value.
        /// </summary>
        public const string VectorImages = "Window Metafile";
        public const string RaterImages = "Raster Images";

        public const string PngImages = "PNG Images";
        public const string JpgImages = "JPEG Images";
        public const string GifImages = "GIF Images";
        public const string BmpImages = "Bitmap Images";
        public const string ImageFiles = "Image Files";
        public const string WorldFiles = "World Files";
        public const string GeoFiles = "Georeferenced Images";
        public const string DemFiles = "DEM Files";
        public const string ColorRamp= "Color Ramp Files";

        public const string PolyFiles = "Polygon/Polyline Files";
        public const string VectorData = "Vector Data";
        public const string LdbFiles = "Land Boundary";
        public const string XyzFiles = "XYZ Data";
        public const string P2DFiles = "P2D Files";

        public const string DatFiles = "Data Files";
        public const string TxtFiles = "Text Files";

        public const string CvlGrid = "Grid+ Files";
        public const string RgfGrid = "Delft3D RGF Grid";
        public const string GridFiles = "Grid Files";
        public const string Grid95 = "Node Files";
        public const string Corners4 = "Corners Files";

        public const string CH3D = "CH3D Files";
        public const string DXDY = "DXDY Files";
        public const string LXLY = "LXLY Files";
        public const string ECOMSED = "ECONSED Grid";
        public const string SEAGRID = "SEAGRID Files";

        public const string MarkerFiles = "Marker Files";
        public const string EFDCInput = "EFDC+ Input";
        public const string EFDCModel = "EFDC+ Model";
        public const string HarConst = "Harmonic Data";
        /// <summary>
        /// Holds the same text as DatFiles.
        /// </summary>
        public const string DataWQ = "Data Files";
        public const string Layout2D = "2D Layout";
        public const string LayerFiles = "Layer File";
        public const string SettingFiles = "Setting File";

        #endregion



        public TitleString() { }
    }


}
