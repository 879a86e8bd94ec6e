namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// A mesh uploaded to a backend's persistent storage by <see cref="IRenderContext.CreateCache"/>
/// and drawn with <see cref="IRenderContext.DrawMesh"/>. Implementations are backend-specific;
/// a context draws only the caches it created. Owners dispose it through
/// <see cref="System.IDisposable"/> when the implementation holds resources.
/// </summary>
public interface IGeometryCache {
}
