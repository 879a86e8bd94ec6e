/*
 * Reads GPS latitude and longitude from an ExifReader as signed decimal degrees, or null when the
 * coordinate tag is missing. The tag holds degrees, minutes and seconds, which are folded into one
 * value. A reference tag starting with S or W flips the sign, and a missing reference leaves the
 * value positive.
 */
namespace EVRALIX;
public static class ExifLibExtensions
{
    public static double? GetLatitude(this ExifReader reader)
    {
        double? lat = reader.GetCoordinate(ExifTags.GPSLatitude);
        if (
            lat != null
            && reader.GetTagValue(ExifTags.GPSLatitudeRef, out string latSign)
            && latSign.StartsWith("S")
        )
            lat *= -1;
        return lat;
    }

    public static double? GetLongitude(this ExifReader reader)
    {
        double? lon = reader.GetCoordinate(ExifTags.GPSLongitude);
        if (
            lon != null
            && reader.GetTagValue(ExifTags.GPSLongitudeRef, out string lonSign)
            && lonSign.StartsWith("W")
        )
            lon *= -1;
        return lon;
    }

    private static double? GetCoordinate(this ExifReader reader, ExifTags type)
    {
        if (reader.GetTagValue(type, out double[] coordinates))
            return ToDoubleCoordinates(coordinates);
        return null;
    }

    private static double ToDoubleCoordinates(double[] coordinates)
    {
        // Example: {12, 30, 36} gives 12 + (30 + 36/60)/60 = 12.51.
        return coordinates[0] + (coordinates[1] + (coordinates[2] / 60d)) / 60d;
    }
}
