/*
 * Maps one 2D point to another, returning both coordinates through out parameters.
 */
namespace EVRALIX.Visualization.Geometry;

public interface ICoordinateTransform2D {
    void Transform(double x, double y, out double xOut, out double yOut);
}
