namespace EVRALIX.Visualization.Scene3D;

/// <summary>Named camera view presets.</summary>
public enum StandardView { Top, Bottom, North, South, East, West }
