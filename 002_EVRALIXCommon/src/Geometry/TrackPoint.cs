using System.ComponentModel;
using Newtonsoft.Json;

namespace EVRALIX.Common.Geometry
{
  /// <summary>
  /// One timed fix. -999 marks a coordinate not yet set.
  /// </summary>
  public class TrackPoint
  {
    /// <summary>
    /// Time (sec) of the last fix
    /// </summary>
    [Category("Properties"), Description("Time")]
    [JsonProperty("time")]
    public double Time { get; set; }

    /// <summary>
    /// Longitude
    /// </summary>
    [Category("Properties"), Description("Lon")]
    [JsonProperty("lon")]
    public double Lon { get; set; } = -999;

    /// <summary>
    /// Latitude
    /// </summary>
    [Category("Properties"), Description("Lat")]
    [JsonProperty("lat")]
    public double Lat { get; set; } = -999;

    /// <summary>
    /// UTM coordinates
    /// </summary>
    [Category("Properties"), Description("X")]
    [JsonProperty("x")]
    public double X { get; set; } = -999;

    /// <summary>
    /// UTM northing, paired with X; both are filled by Track.Process from Lon and Lat.
    /// </summary>
    [Category("Properties"), Description("Y")]
    [JsonProperty("y")]
    public double Y { get; set; } = -999;
  }
}
