namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// The data models' name for Common's converter that writes an array or list on one line
  /// (nested ones one per line); reading is Json.NET's own.
  /// </summary>
  public class InlineArrayJsonConverter : EVRALIX.Common.FileFormats.InlineArrayJsonConverter
  {
  }
}
