using System.Collections.Generic;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Layers;

/// <summary>
/// Layer wrapping a flat <c>List&lt;SceneObject&gt;</c>. Render draws each object in turn;
/// unchanged objects keep their per-backend geometry cache across frames.
/// </summary>
public sealed class SceneObjectLayer : MapLayer
{
    private readonly List<SceneObject> _objects = new();

    public IReadOnlyList<SceneObject> Objects => _objects;

    /// <summary>
    /// Replace the entire object list and invalidate the layer.
    /// </summary>
    public void SetObjects(IEnumerable<SceneObject>? objects)
    {
        // Replaced objects keep their caches; whoever holds them can release those with DropCache.
        _objects.Clear();
        if (objects is not null) _objects.AddRange(objects);
        Invalidate();
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        // Objects draw in list order. Hidden ones and ones without triangles return on their own,
        // and the viewport is not consulted.
        foreach (var obj in _objects)
        {
            obj.Render(ctx);
        }
    }
}
