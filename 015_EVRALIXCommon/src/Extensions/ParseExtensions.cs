namespace EVRALIX.Common
{
    /// <summary>
    /// The Parse conversions called on the text itself (text.ParseInt(default), as the EFDC readers
    /// call them); each hands on to Parse.
    /// </summary>
    public static class ParseExtensions
    {
        public static int ParseInt(this string input, int value = 0, string alert = "") => Parse.ParseInt(input, value, alert);
        public static float ParseFltSafe(this string input, float value = 0.0f, string alert = "") => Parse.ParseFltSafe(input, value, alert);
        public static double ParseDblSafe(this string input, double value = 0.0, string alert = "") => Parse.ParseDblSafe(input, value, alert);
        public static double ParseDbl(this string input, double value = 0.0) => Parse.ParseDbl(input, value);
        public static bool ParseBool(this string input, bool value = false, string alert = "") => Parse.ParseBool(input, value, alert);
    }
}
