using System;
using EVRALIX.Visualization.Geometry;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.Mapping
{
  /// <summary>
  /// Adapts a ProjNet.NET coordinate transformation to the Visualization library's 2-D transform interface.
  /// </summary>
  public sealed class ProjNetTransform2D : ICoordinateTransform2D
  {
    /// <summary>
    /// Invoked once per Transform call. The single-instance constructor wraps its argument in a
    /// lambda, so both constructors share this path.
    /// </summary>
    private readonly Func<ICoordinateTransformation> _source;

    /// <summary>Adapts a single transformation instance that is used for every call.</summary>
    public ProjNetTransform2D(ICoordinateTransformation transformation)
      : this(() => transformation)
    {
    }

    /// <summary>
    /// Adapts a transformation factory; every transform call obtains the transformation it uses from the
    /// factory, so callers decide whether instances are shared.
    /// </summary>
    public ProjNetTransform2D(Func<ICoordinateTransformation> transformationSource)
    {
      // A null factory fails here, at construction, instead of on the first Transform call.
      _source = transformationSource ?? throw new ArgumentNullException(nameof(transformationSource));
    }

    /// <summary>
    /// Transforms the point through the underlying ProjNet coordinate transformation.
    /// </summary>
    public void Transform(double x, double y, out double xOut, out double yOut)
    {
      (xOut, yOut) = Cartography.Transform(_source(), x, y);
    }
  }
}
