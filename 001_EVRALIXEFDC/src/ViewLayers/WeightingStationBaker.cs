using System.Collections.Generic;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Visualization.Layers;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EFDC.ViewLayers
{
    /// <summary>
    /// Bake helper for the <c>EFDC_Weight</c> point-station layer: turns the
    /// station labels into shape records.
    /// </summary>
    public static class WeightingStationBaker
    {
        /// <summary>
        /// Records one label, with its symbol shown, per station that has a
        /// position in the horizontal coordinate system.
        /// </summary>
        public static void BakeLabels(List<ShapeSetLayer.Shape> shapes, EFDC_Weight map,
            EVRALIX.Data.InputDataModels.CoordinateSystem horizontal, EVRALIX.Common.OpenGL.Viewer viewer,
            ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            // With no shape list, no map or no data series, nothing is added.
            if (shapes == null || map?.DataSeries == null) return;

            var baker = new LabelShapeBaker
            {
                Viewer = viewer,
                ToViewer = trans,
                FromViewer = EVRALIX.Common.Mapping.Cartography.GetInvCoordTrans(trans),
            };

            // One label per station with a position.
            foreach (var s in map.DataSeries)
            {
                var pos = horizontal.PositionOf(s.Station);
                // Stations with no position in the horizontal system get no label.
                if (pos == null) continue;

                // pos has already been checked for null, so this yields the station's actual
                // coordinates.
                var (x, y) = pos.GetValueOrDefault();
                // Labels are placed at z 0.
                var label = new TextLabel(x, y, 0, s.Name) { ShowSymbol = true };
                baker.Bake(shapes, label);
            }
        }
    }
}
