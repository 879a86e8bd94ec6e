using System;
using System.Collections.Generic;

namespace EVRALIX.Common.ViewLayers;

/// <summary>
/// Shared 3D pass ordering: Opaque iterates the layer list from the last item to the first;
/// Underlay and Translucent iterate from the first item to the last.
/// </summary>
public static class Scene3DPassPlan
{
    /// <summary>Items in <paramref name="pass"/> order – see class notes for direction semantics.</summary>
    public static IEnumerable<T> InPass<T>(IReadOnlyList<T> layers, Func<T, ScenePass> classify,
        ScenePass pass)
    {
        // Deferred: nothing runs until enumeration, and classify is called again on every
        // enumeration. Null arguments yield nothing.
        if (layers == null || classify == null) yield break;
        if (pass == ScenePass.Opaque)
        {
            for (var i = layers.Count - 1; i >= 0; i--)
            {
                if (classify(layers[i]) == pass) yield return layers[i];
            }
        }
        else
        {
            for (var i = 0; i < layers.Count; i++)
            {
                if (classify(layers[i]) == pass) yield return layers[i];
            }
        }
    }

    /// <summary>Underlay → Opaque → Translucent, pass-separated.</summary>
    public static IEnumerable<T> InRenderOrder<T>(IReadOnlyList<T> layers, Func<T, ScenePass> classify)
    {
        // Each pass rescans the list, so classify runs three times per layer. A layer classified
        // outside these three passes is never yielded.
        foreach (var l in InPass(layers, classify, ScenePass.Underlay)) yield return l;
        foreach (var l in InPass(layers, classify, ScenePass.Opaque)) yield return l;
        foreach (var l in InPass(layers, classify, ScenePass.Translucent)) yield return l;
    }

    /// <summary>
    /// Renders each item separately, so one item throwing leaves the rest drawn.
    /// Returns the fault count (0 = clean pass).
    /// </summary>
    public static int RenderIsolated<T>(IEnumerable<T> items, Action<T> render,
        Action<T, Exception> onFault = null)
    {
        if (items == null || render == null) return 0;
        var faults = 0;
        // Only render is guarded. An exception from enumerating items, or from onFault itself,
        // escapes and ends the loop.
        foreach (var item in items)
        {
            try { render(item); }
            catch (Exception ex)
            {
                faults++;
                onFault?.Invoke(item, ex);
            }
        }

        return faults;
    }
}
