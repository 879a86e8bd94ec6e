using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using EVRALIX.Common.Mapping;

namespace EVRALIX.Common.Geometry
{
  /// <summary>
  /// Timed sequence of points. Interpolate assumes Points are sorted by ascending Time.
  /// </summary>
  public class Track<T> where T : TrackPoint, new()
  {
    /// <summary>
    /// ID of the track
    /// </summary>
    [Category("Properties"), Description("ID")]
    [JsonProperty("id")]
    public string ID { get; set; }

    /// <summary>
    /// Name of the track
    /// </summary>
    [Category("Properties"), Description("Name")]
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// Start time of the track
    /// </summary>
    [Category("Properties"), Description("StartTime")]
    [JsonProperty("start")]
    public double StartTime { get; set; }

    /// <summary>
    /// End time of the track
    /// </summary>
    [Category("Properties"), Description("EndTime")]
    [JsonProperty("end")]
    public double EndTime { get; set; }

    /// <summary>
    /// Set of points in the track (rel ordering)
    /// </summary>
    [Category("Properties"), Description("Points")]
    [JsonProperty("points")]
    public List<T> Points { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public Track()
    {
      Points = new List<T>();
    }

    /// <summary>
    /// Add point
    /// </summary>
    /// <param name="point"></param>
    public virtual void Add(T point)
    {
      Points.Add(point);
      int n = Points.Count;
      if (n > 0)
      {
        // These comparisons move StartTime later toward the first point time and EndTime later
        // toward the last point time; on a new track both start at 0.
        if (StartTime < Points[0].Time)
          StartTime = Points[0].Time;
        if (EndTime < Points[n - 1].Time)
          EndTime = Points[n - 1].Time;
      }
    }

    /// <summary>
    /// Computes the X,Y attribute using the current points.
    /// </summary>
    /// <param name="utmZone"></param>
    public virtual void Process(int utmZone)
    {
      // Fewer than two points are left unprojected, so X and Y keep their previous values.
      if (Points == null || Points.Count < 2) return;
      // Every point is projected into the one given UTM zone, even if it lies outside that zone.
      var p = new Projection();
      p.Zone = utmZone;
      int n = Points.Count;
      StartTime = Points[0].Time;
      EndTime = Points[0].Time;
      for (int i = 0; i < n; i++)
      {
        var pt = Points[i];
        p.Geo_2_UTM(pt.Lon, pt.Lat, out var x, out var y);
        pt.X = x;
        pt.Y = y;
        if (StartTime > pt.Time)
          StartTime = pt.Time;
        if (EndTime < pt.Time)
          EndTime = pt.Time;
      }
    }

    /// <summary>
    /// Interpolates a trackpoint and returns it
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public virtual T Interpolate(double time)
    {
      double denom;
      double fraction;
      double lon;
      double lat;
      double x;
      double y;
      T point = null;

      int n = Points.Count;
      // Returns the first segment whose times enclose the given time; a time shared by two
      // segments uses the earlier one.
      for (int i = 0; i < n - 1; i++)
      {
        if (time >= Points[i].Time && time <= Points[i + 1].Time)
        {
          TrackPoint p0 = Points[i];
          TrackPoint p1 = Points[i + 1];
          denom = p1.Time - p0.Time;
          // Two points with equal time give the midpoint rather than dividing by zero, e.g. times
          // 10 and 10 at time 10 give fraction 0.5.
          fraction = Math.Abs(denom) > 1.0E-9 ? (time - p0.Time) / denom : 0.5;
          lon = p0.Lon + (p1.Lon - p0.Lon) * fraction;
          lat = p0.Lat + (p1.Lat - p0.Lat) * fraction;
          x = p0.X + (p1.X - p0.X) * fraction;
          y = p0.Y + (p1.Y - p0.Y) * fraction;
          // X and Y are interpolated linearly in grid units separately from Lon and Lat, so
          // Process should run first for them to hold values.
          point = new T { Time = time, Lon = lon, Lat = lat, X = x, Y = y };
          return point;
        }
      }
      // Null when the time lies outside the track or fewer than two points exist.
      return point;
    }
    public override string ToString()
    {
      return Name;
    }
  }
}
