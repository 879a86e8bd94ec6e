using System;
using System.Text;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Settings kept in the code in encoded form (the ship database's connection string): Base64 of
    /// the UTF-8 text. Text that is not Base64 decodes to an empty string, which no connection takes.
    /// </summary>
    public static class EncodeDecode
    {
        public static string DecodeString(string encoded)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }
    }
}
