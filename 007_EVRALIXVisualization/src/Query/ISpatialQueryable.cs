/*
 * Declares a spatial query that yields feature hits for a filter within a viewport.
 */
using System.Collections.Generic;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Query;

public interface ISpatialQueryable {
    public IEnumerable<FeatureHit> Query(SpatialFilter filter, IViewport view);
}
