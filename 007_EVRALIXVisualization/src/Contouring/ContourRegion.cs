using System.Collections.Generic;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Contouring;
/// <summary>
/// one filled contour region: its level value and boundary in double precision.
/// </summary>
/// <param name="z">Numeric Value.</param>
/// <param name="pts">2D point array.</param>
public class ContourRegion(float z, List<Vector2d> pts)
{
    public float Value = z;
    /// <summary>
    /// This keeps the caller's list itself, so later changes to that list show here.
    /// </summary>
    public List<Vector2d> Points = pts;
}
