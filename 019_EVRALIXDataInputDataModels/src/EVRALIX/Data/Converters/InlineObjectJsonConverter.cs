namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// The data models' name for Common's converter that writes an object's properties on one
  /// line; reading is Json.NET's own.
  /// </summary>
  public class InlineObjectJsonConverter : EVRALIX.Common.FileFormats.InlineObjectJsonConverter
  {
  }
}
