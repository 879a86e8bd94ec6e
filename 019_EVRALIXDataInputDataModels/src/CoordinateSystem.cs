using EVRALIX.Common.Mapping;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace EVRALIX.Data.InputDataModels;

public record CoordinateSystem
{
    [JsonProperty("option")]
    public CoordSysOpt Option    { get; set; } = default;

    [JsonProperty("utm_zone")]
    public int UtmZone { get; set; } = default;

    /// <summary>
    /// In-memory hemisphere token, derived from the sign of <see cref="UtmZone"/>
    /// (positive = north, negative = south, zero = north).
    /// To set the hemisphere, set <see cref="UtmZone"/> with the signed value.
    /// </summary>
    [JsonIgnore]
    public string Hemisphere
    {
        // The sign of the zone carries the hemisphere: -33 gives "S", 33 and 0 give "N".
        get => UtmZone < 0 ? "S" : "N";
    }

    /// <summary>
    /// Serialization-only shadow of <see cref="Hemisphere"/>: emits/accepts the
    /// "hemisphere" key. Deserialized values are captured into <see cref="_hemisphereRead"/>
    /// and applied in <see cref="OnDeserialized"/>: a positive UtmZone whose captured
    /// hemisphere reads as "S" is negated.
    /// </summary>
    [JsonProperty("hemisphere")]
    private string HemisphereJson { get => Hemisphere; set => _hemisphereRead = value; }

    private string _hemisphereRead;

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        // Negative zone is authoritative. Only infer from a positive zone + "S",
        // then drop the read staging value.
        if (UtmZone > 0 && _hemisphereRead?.Trim() is "S" or "s")
        {
            UtmZone = -UtmZone;
        }
        // Cleared so a stale letter cannot affect a later deserialization into this instance.
        _hemisphereRead = null;
    }

    [JsonProperty("wkt")]
    public string Wkt       { get; set; } = "";

    /// <summary>
    /// Converts a station's georeferenced coordinate into this project's model-grid
    /// coordinate system; null when no station is given.
    /// </summary>
    public (double X, double Y)? PositionOf(GeoreferencedCoordinate station)
    {
        // A null station gives null, not an exception.
        return station?.ToModel(Option, UtmZone);
    }

    /// <summary>
    /// Wraps a model-grid coordinate in a <see cref="GeoreferencedCoordinate"/> built on
    /// this project's coordinate system via <see cref="GeoreferencedCoordinate.FromModel"/>.
    /// </summary>
    public GeoreferencedCoordinate CoordinateAt(double x, double y)
    {
        return GeoreferencedCoordinate.FromModel(x, y, Option, UtmZone);
    }
}
