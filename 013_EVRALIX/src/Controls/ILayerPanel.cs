using EVRALIX.Common.ViewLayers;

namespace EVRALIX.Controls
{
    /// <summary>
    /// A view's layer panel as the layer option dialogs use it: the managed layers, the selected
    /// layer and its index, and a refresh of the list after layers change.
    /// </summary>
    public interface ILayerPanel
    {
        LayerManager Layers { get; set; }

        object SelectedLayer { get; set; }

        int LayerIndex { get; set; }

        void RefreshData();
    }
}
