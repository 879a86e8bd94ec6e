using System;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC
{
    /// <summary>Runs one layer's static statistic over the whole run and repaints with it.</summary>
    public static class TimeAggregateLayer
    {
        /// <summary>
        /// Works the chosen statistic over <c>layer</c> between its aggregation begin and end.
        /// </summary>
        /// <returns>
        /// <c>false</c> where there is no statistic to work or the run held nothing to read; the layer is then left as it was.
        /// </returns>
        /// <param name="layer">The layer to fill.</param>
        /// <param name="progress">Handed straight on to <see cref="TimeAggregation.Compute"/>.</param>
        public static bool Fill(EVRALIX.EFDC_Layer layer, Action<int, int> progress = null)
        {
            if (layer?.Model == null || layer.Parameter == null || layer.Aggregation == TimeAggregationOption.None)
                return false;

            // Vector layers carry two components per cell; surfaces carry one.
            var components = layer is EE_Vector2D ? 2 : 1;

            var request = FieldRequest.FromLayer(layer, layer.Parameter.ID,
                EVRALIX.EFDC.FieldData.VerticalMode.DomainFor(layer.Parameter));

            var data = TimeAggregation.Compute(layer.Model, request, layer.Aggregation, layer.AggregationBegin,
                                                layer.AggregationEnd, components, progress);
            // The layer is only touched after a result exists, so a failed read leaves the
            // previous picture in place.
            if (data == null)
                return false;

            Push(layer, data);
            return true;
        }

        /// <summary>Everything back to nodata - every cell an <see cref="Single.NaN"/> - and off the screen.</summary>
        public static void Clear(EVRALIX.EFDC_Layer layer)
        {
            var components = layer is EE_Vector2D ? 2 : 1;
            // Each component gets one value per model cell.
            var cells      = layer.Model.Grid.LC;

            var data = new float[components][];
            for (var c = 0; c < components; c++)
            {
                data[c] = new float[cells];
                Array.Fill(data[c], float.NaN);
            }
            Push(layer, data);
        }

        static void Push(EVRALIX.EFDC_Layer layer, float[][] data)
        {
            // Only vector and surface layers take data. Any other layer type is left as it is, and
            // a surface takes the first component alone.
            switch (layer)
            {
                case EE_Vector2D vectors: vectors.Update2DH(data); break;
                case EE_Surface  surface: surface.Update2DH(data[0]); break;
            }
        }
    }
}
