/*
 * Turns typed text into a DateTime relative to a base date, and lists date formats with display
 * labels. GetDateTime tries, in order: a plain number read as days after baseDate, the whole text
 * under the given format or the current culture, the first token alone, then a day-month-year
 * token layout, and finally adds a trailing time token. IsValidDayOffset and TryAddDays check the
 * day offsets it adds so they stay inside DateTime's range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace EVRALIX.Common.SystemHelpers
{
    // cast string text to DateTime
    public static class DateTimeHelpers
    {
        /// <summary>
        /// Returns a <see cref="DateTime"/> from text. If the text is a number, returns that number added by the <paramref name="baseDate"/>.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="baseDate"></param>
        /// <param name="timeFormat"></param>
        /// <returns></returns>
        public static DateTime GetDateTime(string text, DateTime baseDate, string timeFormat = "")
        {
            DateTime result = baseDate;
            bool bResult;
            // Use the parsed time if the text represents time
            TimeSpan timeResult = default(TimeSpan);

            // Assume text is a decimal number
            double dblResult = 0;
            // The number is read with the current culture, so 1.5 means baseDate plus 36 hours,
            // and an all-digit string such as 2024 is taken as 2024 days, not a year.
            if (double.TryParse(text.Trim(), out dblResult))
            {
                if (!TryAddDays(baseDate, dblResult, out DateTime localResult))
                    return baseDate;
                return localResult;
            }

            //parse the date and time from string, assume time separated by space
            CultureInfo enUS = new CultureInfo("en-US");
            // Tokens are split on runs of whitespace and commas only, so 15-Mar-2020 stays one
            // token; they are used only if the whole-text parse below fails.
            string[] values = Regex.Split(text.Trim(), @"[\s,]+");

            //*try TryParse for timeformat
            bResult = timeFormat != string.Empty ? DateTime.TryParseExact(text.Trim(), timeFormat, enUS, DateTimeStyles.None, out result) :
            DateTime.TryParse(text.Trim(), out result);
            if (bResult)
            {
                // Only a format containing yy or dd counts as carrying a date; every other format,
                // the empty default included, is read as a time of day, and the parsed value's
                // distance from today's midnight is added to baseDate. Example: empty format, text
                // 10:30 and baseDate 1 Jan 2000 give 1 Jan 2000 10:30.
                if (!(timeFormat.Contains("yy") || timeFormat.Contains("dd")))//is time only, no day info
                {
                    TimeSpan projmonth = result.Subtract(DateTime.Today);
                    // Use the parsed time if the date is within the valid range for DateTime. Otherwise, use the original time.
                    if (IsValidDayOffset(baseDate, projmonth.TotalDays))
                        result = baseDate.AddMilliseconds(projmonth.TotalMilliseconds);
                }
                return result;
            }
            else
            {
                // The first token alone lets a date followed by a time that spoils the whole-text
                // parse still succeed; each failed DateTime.TryParse sets result to
                // DateTime.MinValue.
                bResult = DateTime.TryParse(values[0].Trim(), out result);
                if (!bResult)//try dd-mmm-yyyy, dd-mmm-yy, dd-mm-yyyy, dd-mm-yy format
                {
                    int day = 0, month = 0, year = 0;
                    // Needs at least three tokens for day, month and year; with fewer, nothing
                    // else is tried and DateTime.MinValue is returned.
                    if (values.Length > 2)
                    {
                        if (values[0].Length <= 2 && values[1].Length <= 2 &&
                                   (values[2].Length == 2 || values[2].Length == 4))
                        {
                            int.TryParse(values[0].Trim(), out day);
                            int.TryParse(values[1].Trim(), out month);
                            int.TryParse(values[2].Trim(), out year);
                        }
                        else if (values[0].Length <= 2 && values[1].Length == 3 &&
                                (values[2].Length == 2 || values[2].Length == 4))
                        {
                            int.TryParse(values[0].Trim(), out day);
                            string mon = values[1].Trim();
                            // A three-letter month token is matched case-insensitively against
                            // English abbreviations; an unknown name gives index -1, so month 0,
                            // which the clamp below turns into January.
                            string[] months = Regex.Split("jan feb mar apr may jun jul aug sep oct nov dec", " ");
                            month = Array.IndexOf(months, mon.ToLowerInvariant()) + 1;
                            int.TryParse(values[2].Trim(), out year);
                        }

                        // Clamping makes every input with three or more tokens produce a date: if
                        // neither layout matched, day, month and year stay 0 and the result is 1
                        // January 2000, since a year under 50 gets 2000 added and 50 to 999 get
                        // 1900.
                        day = Math.Max(day, 1);
                        day = Math.Min(day, 31);
                        month = Math.Max(month, 1);
                        month = Math.Min(month, 12);

                        if (year < 1000)
                            year += (year < 50) ? 2000 : 1900;
                        year = Math.Min(Math.Max(year, 1), 9999);
                        // Day is capped to the month's length once the year is known, so 31 02
                        // 2021 becomes 28 February 2021.
                        day = Math.Min(day, DateTime.DaysInMonth(year, month));
                        result = new DateTime(year, month, day);
                        bResult = true;

                        // Shifts the tokens after the year down so the time token sits at
                        // values[1]. The stale tail is dropped.
                        for (int i = 3; i < values.Length; i++)
                        {
                            values[i - 2] = values[i];//get the time
                        }
                        // With exactly three tokens the loop does nothing and the resize leaves
                        // only the day token, so no time is read. Example: tokens 15 03 20 1030
                        // become 15, 1030 and give 15 March 2020 10:30.
                        Array.Resize(ref values, values.Length - 2);
                    }
                }


                //continue to check the time if it is typed in 
                if (values.Length > 1 & bResult)
                {

                    int hour = 0, minute = 0, second = 0;
                    // Colon form: hour before the first colon, seconds after a second colon if
                    // present, minutes between; 7:05:09 gives 7 h 5 min 9 s.
                    if (values[1].Contains(":"))
                    {
                        //get the hour from string
                        int pos = values[1].IndexOf(":");
                        int.TryParse(values[1].Substring(0, pos), out hour);
                        values[1] = values[1].Substring(pos + 1);

                        pos = values[1].IndexOf(":");
                        if (pos > 0)
                        {
                            //get the second
                            int.TryParse(values[1].Substring(pos + 1), out second);
                            values[1] = values[1].Substring(0, pos);
                        }

                        //get the minute
                        int.TryParse(values[1], out minute);
                    }
                    else
                    {
                        // Digit form is padded to HHmm or HHmmss: 7 becomes 0700, 930 becomes
                        // 0930, 93000 becomes 093000; any other length adds no time.
                        if (values[1].Length < 3)
                        {
                            values[1] = values[1] + "00";
                        }

                        if (values[1].Length == 5 || values[1].Length == 3)
                        {
                            values[1] = "0" + values[1];

                        }

                        if (values[1].Length == 6 || values[1].Length == 4)
                        {
                            int.TryParse(values[1].Substring(0, 2), out hour);
                            int.TryParse(values[1].Substring(2, 2), out minute);
                            if (values[1].Length == 6)
                                int.TryParse(values[1].Substring(4, 2), out second);
                        }
                    }

                    // TimeSpan accepts hours above 23 and minutes above 59, carrying them into the
                    // next unit; the time is added only when it stays within DateTime.MaxValue.
                    timeResult = new TimeSpan(0, hour, minute, second, 0);
                    if (DateTime.MaxValue.Subtract(result) >= timeResult)
                    {
                        result = result + timeResult;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when days is finite and lies more than one day inside the range DateTime can reach
        /// from baseDate in either direction, so AddDays cannot overflow. Example: from 30 Dec 9999
        /// an offset of 1 day is rejected.
        /// </summary>
        public static bool IsValidDayOffset(DateTime baseDate, double days)
        {
            if (double.IsNaN(days) || double.IsInfinity(days))
                return false;
            if (days <= DateTime.MinValue.Subtract(baseDate).TotalDays + 1)
                return false;
            if (days >= DateTime.MaxValue.Subtract(baseDate).TotalDays - 1)
                return false;

            return true;
        }

        public static bool TryAddDays(this DateTime baseDate, double days, out DateTime date)
        {
            // On a rejected offset date stays equal to baseDate and false is returned.
            date = baseDate;
            if (!IsValidDayOffset(baseDate, days))
                return false;

            date = baseDate.AddDays(days);
            return true;
        }

        /// <summary>
        /// Return date formats.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetDateFormats()
        {
            // Keys are format strings, values the labels to show; single-letter keys are .NET
            // standard format specifiers. Passed to GetDateTime as timeFormat, any key without yy
            // or dd, such as HHmm or MMM-d, takes its time-only branch.
            return new Dictionary<string, string>
            {
                {"yyyy-MM-dd","yyyy-MM-dd"},
                {"yyyy-MM-dd HH","yyyy-MM-dd HH"},
                {"yyyy-MM-dd HH:mm","yyyy-MM-dd HH:mm"},
                {"d-MMM-yy","d-MMM-yy"},
                {"d-MMM-yy HH","d-MMM-yy HH"},
                {"d-MMM-yy HH:mm","d-MMM-yy HH:mm"},                
                {"d-MMM-yyyy","d-MMM-yyyy"},
                {"d-MMM-yyyy HH","d-MMM-yyyy HH"},
                {"d-MMM-yyyy HH:mm","d-MMM-yyyy HH:mm"},                
                {"dd-MMM-yyyy","dd-MMM-yyyy"},
                {"dd-MMM-yyyy HH","dd-MMM-yyyy HH"},
                {"dd-MMM-yyyy HH:mm","dd-MMM-yyyy HH:mm"},                
                {"dd-MM-yyyy","dd-MM-yyyy"},
                {"dd-MM-yyyy HH","dd-MM-yyyy HH"},
                {"dd-MM-yyyy HH:mm","dd-MM-yyyy HH:mm"},                
                {"M/d/yy","M/d/yy"},
                {"M/d/yy HH","M/d/yy HH" },
                {"M/d/yy HH:mm","M/d/yy HH:mm" },
                {"M/d/yyyy","M/d/yyyy"},
                {"M/d/yyyy HH","M/d/yyyy HH" },
                {"M/d/yyyy HH:mm","M/d/yyyy HH:mm" },
                {"MM/dd/yyyy","MM/dd/yyyy"},
                {"MM/dd/yyyy HH","MM/dd/yyyy HH" },
                {"MM/dd/yyyy HH:mm","MM/dd/yyyy HH:mm" },
                {"yyMMdd","yyMMdd"},
                {"yyMMdd HH","yyMMdd HH"},
                {"yyMMdd HH:mm","yyMMdd HH:mm"},
                {"G","General Date"},
                {"g","Short Date + Short Time"},
                {"t","Short Time"},
                {"d","Short Date"},
                {"T","Long Time"},
                {"D", "Long Date"},
                {"f","Long Date+Short Time"},
                {"F","Full Date Time"},
                {"m","Month Day"},
                {"y","Year Month"},
                {"r","RFC1123"},
                {"s","Sortable Date Time"},
                {"u", "Universal Sortable Date Time"},
                {"MMM-yy","MMM-yy"},
                {"MMMM-yy","MMMM-yy"},
                {"MMM-yyyy","MMM-yyyy"},
                {"yy-MMM","yy-MMM"},
                {"yyyy-MMM","yyyy-MMM"},
                {"yyyy","yyyy"},
                {"MMM-d","MMM-d"},
                {"d-MMM","d-MMM"},
                {"ddd","ddd"},
                {"dddd","dddd"},
                {"MMM","MMM"},
                {"Y","Y"},
                {"dd tttt","dd tttt"},
                {"dd HH","dd HH"},
                {"dd HHmm","dd HHmm"},
                {"HHmm","HHmm"},
                {"HH","HH"},
                {"mm","mm"}   
            };
        }
    }
}
