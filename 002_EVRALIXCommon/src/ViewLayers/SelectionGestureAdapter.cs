using System;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Query;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Carries each completed tap or marquee of the view controller's selection model into the
    /// program's Selection: the features of the hits are replaced, added, toggled or removed as the
    /// gesture says, and the Selection's layer becomes the legacy layer that was hit.
    /// </summary>
    public sealed class SelectionGestureAdapter : IDisposable
    {
        private readonly SelectionModel _model;
        private readonly Selection _selection;

        public SelectionGestureAdapter(SelectionModel model, Selection selection)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _selection = selection ?? throw new ArgumentNullException(nameof(selection));
            _model.Applied += OnApplied;
        }

        private void OnApplied(object sender, SelectionGesture gesture)
        {
            // A replacing tap on empty space clears the selection and says so.
            if (gesture.Change == SelectionChange.Replace)
                _selection.Clear(gesture.Hits.Count == 0);
            foreach (FeatureHit hit in gesture.Hits)
            {
                object feature = hit.Feature;
                if (feature == null) continue;
                if (hit.Layer is LegacyLayerMapAdapter adapter)
                    _selection.Layer = adapter.LegacyLayer;
                bool selected = _selection.Objects.Contains(feature);
                if (gesture.Change == SelectionChange.Remove || (gesture.Change == SelectionChange.Toggle && selected))
                    _selection.Remove(feature);
                else
                    _selection.Add(feature);
            }
        }

        public void Dispose() => _model.Applied -= OnApplied;
    }
}
