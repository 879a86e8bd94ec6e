namespace EVRALIX.Visualization.Scene3D.Input;

/// <summary>Directions for keyboard-fly navigation (translate the camera in its eye/right/up frame).</summary>
public enum FlyDirection { Left, Right, Up, Down, Forward, Backward }
