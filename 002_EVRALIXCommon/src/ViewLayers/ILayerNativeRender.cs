using System.Collections.Generic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Optional host contract for layer types whose rendering lives on
    /// the native EVRALIX.Visualization draw path.
    /// </summary>
    public interface ILayerNativeRender
    {
        /// <summary>
        /// Read-only list; callers cannot add or remove layers through it.
        /// </summary>
        IReadOnlyList<MapLayer> NativeLayers { get; }

        /// <summary>Rebuild/refresh native actors into viewer's render space.</summary>
        void SyncNative(Viewer viewer);
    }

    /// <summary>
    /// Optional host contract for layers whose visible name the host renders live.
    /// </summary>
    public interface ILiveDisplayName
    {
        /// <summary>
        /// Getter only; the host cannot rename the layer through this contract.
        /// </summary>
        string DisplayName { get; }
    }
}
