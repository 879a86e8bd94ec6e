using System;

namespace EVRALIX.Common.Mapping
{
    public class CoordinateValidator
    {
        /// <summary>
        /// The state is static and shared process-wide. The result of the first check is kept until
        /// Reset is called.
        /// </summary>
        public static bool IsValid = true;
        
        static protected bool IsCheck = false;

        /// <summary>
        /// A zone of 0 means no zone was given; any other value outside 1 to 60 throws. The zone
        /// does not affect the range test itself.
        /// </summary>
        public static bool IsUTMCoordinateValid(double easting, double northing, int utmZone = 0)
        {
            // Check if UTM zone number is valid (between 1 and 60) if provided
            if (utmZone != 0)
            {
                if (utmZone < 1 || utmZone > 60)
                {
                    throw new ArgumentException("Invalid UTM zone number. Zone number should be between 1 and 60.");
                }
            }

            // Check if Easting and Northing are within the valid range
            if (easting >= 100000 && easting <= 900000 &&
                northing >= 0 && northing <= 10000000)
            {
                // The coordinates are within the valid range
                return true;
            }
            else
            {
                // The coordinates are outside the valid range
                return false;
            }
        }

        public static bool IsGeoCoordinateValid(double latitude, double longitude)
        {
            // Check if latitude is within the valid range (-90 to +90)
            if (latitude >= -90 && latitude <= 90 &&
                longitude >= -180 && longitude <= 180)
            {
                // The latitude and longitude are within the valid range
                return true;
            }
            else
            {
                // The latitude and longitude are outside the valid range
                return false;
            }
        }

        /// <summary>
        /// Only the first call after Reset does any checking; later calls return at once without
        /// re-evaluating.
        /// </summary>
        public static void CheckCoordinate(int ISWGS84, int UTMZ, double x, double y)
        {
            if (IsCheck == true)
                return;
            if (ISWGS84 == 0)
            {
                // When the UTM zone is 0, a projected coordinate is accepted without a range
                // check.
                if (UTMZ == 0)
                {
                    IsValid = true;
                }
                else
                {
                    IsValid = IsUTMCoordinateValid(x, y, UTMZ);
                }
            }
            else {
                // The argument order is swapped here, so x is taken as longitude and y as
                // latitude.
                IsValid = IsGeoCoordinateValid(y, x);//Lat与Lon反向问题
            }
            IsCheck = true;
        }

        public static void Reset()
        {
            IsCheck = false;
            IsValid = true;
        }
    }
}
