using System;

namespace EVRALIX.Common;

public class Parse
{
    public static char[] Comments = { 'C', 'c', 'E', 'e', '*', '!', '#', '$', '%', '"', '\\' };

    /// <summary>
    /// This function will try to convert a string into an integer.  Optionally, if a default value is provided, it will be returned.
    /// In addition, if an alert is provided, it will be displayed to the console.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static int ParseInt(string input, int value = 0, string alert = "")
    {
        try
        {
            // Convert.ToInt32 returns 0 for a null input instead of the default. Empty,
            // non-numeric or out-of-range text throws and falls back to value.
            return Convert.ToInt32(input);
        }
        catch (Exception exception)
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid integer value: ", exception.Message);
            }

            return value;
        }
    }

    /// <summary>
    /// This function will try to convert a string into an integer.  Optionally, if a default value is provided, it will be returned.
    /// In addition, if an alert is provided, it will be displayed to the console.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static long ParseLng(string input, long value = 0, string alert = "")
    {
        var result = value;
        // Null, empty or out-of-range text makes TryParse fail, so value is returned.
        if (long.TryParse(input, out result))
        {
            return result;
        }
        else
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid long integer value");
            }

            return value;
        }
    }

    /// <summary>
    /// This function will try to convert a string value into an integer using 
    /// hexadecimal convention. Optionally, if a default value is provided, it will be 
    /// returned. In addition, if an alert is provided, it will be displayed to the console.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static int ParseHex(string input, int value = 0, string alert = "")
    {
        var result = value;
        try
        {
            // Accepts an optional 0x prefix, and a null input gives 0. Eight-digit values from
            // 80000000 upward come back negative as two's complement.
            result = Convert.ToInt32(input, 16);
        }
        catch (Exception)
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid hexadecimal value");
            }

            result = value;
        }

        return result;
    }

    /// <summary>
    /// This function will try to convert a string value into a float
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static float ParseFlt(string input, float value = 0.0f)
    {
        // Parsed with the current culture, so the decimal separator depends on the machine's
        // settings. Text too large for a float parses to infinity instead of falling back.
        if (!float.TryParse(input, out var flt))
        {
            return value;
        }

        return flt;
    }

    /// <summary>
    /// This function will try to convert a string value into a float, and will display an
    /// optional error/warning message
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static float ParseFltSafe(string input, float value = 0.0f, string alert = "")
    {
        var result= value;
        // Differs from ParseFlt only in the alert. Out-of-range text still parses to infinity and
        // is returned.
        if (!float.TryParse(input, out result))
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid float value");
            }

            result = value;
        }

        return result;
    }


    /// <summary>
    /// This function will try to convert a string value into a double, and will display an
    /// optional error/warning message
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0.0</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static double ParseDblSafe(string input, double value = 0.0, string alert = "")
    {
        var dlb = value;
        // The current culture applies here too. Text beyond the double range parses to infinity
        // rather than returning value.
        if (!double.TryParse(input, out dlb))
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid double value");
            }

            dlb = value;
        }

        return dlb;
    }

    /// <summary>
    /// This function will try to convert a string value into a double.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0.0</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static double ParseDbl(string input, double value = 0.0)
    {
        if (!double.TryParse(input, out var dlb))
        {
            return value;
        }

        return dlb;
    }

    /// <summary>
    /// This function will try to convert a string into a byte value, and will 
    /// display an optional error/warning message when it fails.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or 0</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static byte ParseByte(string input, byte value = 0, string alert = "")
    {
        var bt = value;
        // Only whole numbers from 0 to 255 parse. Negative or larger values fall back to value.
        if (!byte.TryParse(input, out bt))
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid byte value");
            }

            bt = value;
        }

        return bt;
    }

    /// <summary>
    /// This function will try to convert a string into a boolean, and will 
    /// display an optional error/warning message when it fails.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Optional default value, or false</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static bool ParseBool(string input, bool value = false, string alert = "")
    {
        var bool_val = value;
        // Accepts "true" or "false" in any letter case, with surrounding whitespace allowed. Text
        // such as "1", "0" or "yes" falls back to value.
        if (!bool.TryParse(input, out bool_val))
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid boolean value");
            }

            bool_val = value;
        }

        return bool_val;
    }

    /// <summary>
    /// This function will try to convert a string into a DateTime, and will 
    /// display an optional error/warning message when it fails.
    /// </summary>
    /// <param name="input">The input string</param>
    /// <param name="value">Default value</param>
    /// <param name="alert">Optional alert, or no alert will be shown if conversion fails</param>
    /// <returns>Converted string, or default value if conversion fails</returns>
    public static DateTime ParseTime(string input, DateTime value = default, string alert = "")
    {
        var time_val = value;
        // Parsed with the current culture. Date-only text yields midnight of that date.
        if (!DateTime.TryParse(input, out time_val))
        {
            if (!string.IsNullOrEmpty(alert))
            {
                Console.WriteLine(alert, "Invalid date time value");
            }
            time_val = value;
        }
        return time_val;
    }

}
