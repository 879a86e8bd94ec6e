using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Contouring;
/// <summary>
/// one cell's worth of contour inputs: <see cref="X"/> / <see cref="Y"/> the cell's corner positions and
/// <see cref="Values"/> its corner data values (corners 0..3), plus the cell's flags <see cref="IsActive"/>
/// and <see cref="IsDry"/>.
/// </summary>
/// <param name="X">the cell's corner x coordinates.</param>
/// <param name="Y">the cell's corner y coordinates.</param>
/// <param name="Values">the cell's corner data values.</param>
/// <param name="IsActive">whether the cell is within the clip domain.</param>
/// <param name="IsDry">whether the cell is dry at the contour level.</param>
public readonly record struct ContourCell(Vector4 X, Vector4 Y, Vector4 Values, bool IsActive, bool IsDry);
