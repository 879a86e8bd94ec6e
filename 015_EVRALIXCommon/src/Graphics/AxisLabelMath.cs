/*
 * Formats chart numbers to a given count of significant digits. Magnitudes from 1e-4 up to 1e6 use
 * fixed notation with trailing zeros removed, and values outside that range use the G format, both
 * in the current culture. The unit and duration helpers build on this method.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace EVRALIX.Common.Graphics
{
    /// <summary>
    /// Small numeric formatting helpers for chart and axis labels.
    /// </summary>
    public static class AxisLabelMath
    {
        private const double SmallMagnitude = 0.0001;
        private const double LargeMagnitude = 1000000.0;

        public static string FormatValue(double value, int significant = 3)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return "--";
            }

            if (significant < 1)
            {
                significant = 1;
            }
            if (value == 0.0)
            {
                return "0";
            }

            double magnitude = Math.Abs(value);
            if (magnitude >= LargeMagnitude || magnitude < SmallMagnitude)
            {
                return value.ToString("G" + significant.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
            }

            // Decimals come from the power of ten of the leading digit. With 3 digits, 0.01234
            // gives scale −2, 4 decimals and "0.0123", while 123.456 gives 0 decimals and "123".
            int scale = (int)Math.Floor(Math.Log10(magnitude));
            int decimals = significant - 1 - scale;
            if (decimals < 0)
            {
                decimals = 0;
            }
            // This cap is only reached when significant exceeds 5, since magnitude ≥ 1e-4 keeps
            // scale at −4 or above.
            if (decimals > 8)
            {
                decimals = 8;
            }

            // Rounding first sends midpoints away from zero before the F format pads with zeros.
            string text = Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
            return TrimTrailingZeros(text);
        }

        public static string FormatValue(double value, string units, int significant = 3)
        {
            string valueText = FormatValue(value, significant);
            // A blank unit or "-" yields the number alone.
            if (string.IsNullOrWhiteSpace(units) || units == "-")
            {
                return valueText;
            }
            return valueText + " " + units;
        }

        public static string FormatDuration(double days)
        {
            // Durations below one hour are shown in minutes, below a day in hours, and otherwise
            // in days: 0.5 gives "12 h" and 0.01 gives "14 min".
            if (double.IsNaN(days) || double.IsInfinity(days) || days <= 0.0)
            {
                return "";
            }
            if (days < (1.0 / 24.0))
            {
                return FormatValue(days * 24.0 * 60.0, 2) + " min";
            }
            if (days < 1.0)
            {
                return FormatValue(days * 24.0, 2) + " h";
            }
            return FormatValue(days, 3) + " d";
        }

        private static string TrimTrailingZeros(string text)
        {
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (text.IndexOf(decimalSeparator, StringComparison.Ordinal) < 0)
            {
                return text;
            }
            // Zeros are trimmed only when a decimal separator is present, so "100" keeps its
            // zeros. A result of "-0" becomes "0".
            text = text.TrimEnd('0');
            if (text.EndsWith(decimalSeparator, StringComparison.Ordinal))
            {
                text = text.Substring(0, text.Length - decimalSeparator.Length);
            }
            return text == "-0" ? "0" : text;
        }
    }
}
