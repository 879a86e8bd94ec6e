using System;

namespace EVRALIX.Common.Extensions
{
    public static class StringExtensions
    {

        /// <summary>
        /// True when both paths name the same folder: full paths compared without case and
        /// without trailing separators. Null or empty paths are never the same folder.
        /// </summary>
        public static bool SameFolder(this string path, string other)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(other))
                return false;
            try
            {
                return string.Equals(System.IO.Path.GetFullPath(path).TrimEnd('\\', '/'),
                    System.IO.Path.GetFullPath(other).TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whitespace-only input returns fallbackValue without attempting a conversion.
        /// Convert.ChangeType parses using the current culture.
        /// </summary>
        public static T ParseTo<T>(this string input,
                                   T fallbackValue = default)
            where T : struct, IConvertible
        {

            // Check if the input is null or empty
            if (string.IsNullOrWhiteSpace(input))
                return fallbackValue;

            try
            {

                // Ensure T is a valid numeric type
                if (!typeof(T).IsPrimitive && typeof(T) != typeof(decimal))
                    throw new InvalidOperationException("The specified type is not a numeric type.");

                // Convert the string to the desired type using Convert.ChangeType
                return (T)Convert.ChangeType(input, typeof(T));

            }
            catch (Exception ex)
            {
                // Log the error (or handle it as needed) and return the fallback value
                Console.WriteLine(ex.Message);
                // Any overflow or format error also ends here, so "300" parsed as a byte yields
                // the fallback.
                return fallbackValue;
            }

        }

    }
}
