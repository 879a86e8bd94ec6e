using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Converts the date time format to a known custom format (StringConstants.FormatDateTime)
  /// </summary>
  public class CustomDateTimeConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
  {
    public CustomDateTimeConverter()
    {
      // IsoDateTimeConverter uses this format both for writing and for parsing on read.
      DateTimeFormat = StringConstants.FormatDateTime;
    }
  }

  /// <summary>
  /// Converts to a generic date time format (defined by the user)
  /// </summary>
  public class DateFormatConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
  {
    public DateFormatConverter(string format)
    {
      // The given format governs reading as well as writing.
      DateTimeFormat = format;
    }
  }
}
