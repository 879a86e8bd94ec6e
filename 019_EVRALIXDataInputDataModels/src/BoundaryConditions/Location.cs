/*
 * A record for a point with X, Y and elevation, serialized through Newtonsoft.Json. Both public
 * constructors set all three values, and the parameterless one sets them to zero.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

public record Location
{
    private float _x;

    [JsonProperty("X")]
    public float X
    {
        get => _x;
        set => _x = value;
    }

    private float _y;

    [JsonProperty("Y")]
    public float Y
    {
        get => _y;
        set => _y = value;
    }

    private float _elevation;

    [JsonProperty("elevation")]
    public float Elevation
    {
        get => _elevation;
        set => _elevation = value;
    }
    public Location()
    {
        X = 0f;
        Y = 0f;
        Elevation = 0f;
    }
    public Location(float x, float y, float elevation)
    {
        X = x;
        Y = y;
        Elevation = elevation;
    }
    /// <summary>
    /// The copy constructor that with expressions use; it copies the backing fields directly.
    /// </summary>
    protected Location(Location original)
      : base()
    {
        _x = original._x;
        _y = original._y;
        _elevation = original._elevation;
    }
}
