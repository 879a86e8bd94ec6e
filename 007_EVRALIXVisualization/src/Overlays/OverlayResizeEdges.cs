namespace EVRALIX.Visualization.Overlays;
