/*
 * Turns a DataSeries into plot lines by combining its layers and, for concentration series, its
 * classes. ForLayers and ForClasses check their input and hand Build an accessor over the series'
 * 2D or 3D Values. Build splits the chosen layers and classes into groups with Group and makes one
 * line per pair of class group and layer group. Each line is filled row by row through TryCombine
 * and labelled by Describe. Rows are kept only when inside the time window and at least one value
 * is valid, and lines with no points are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>A single combined series ready to plot.</summary>
    public sealed class SeriesPlotLine
    {
        /// <summary>
        /// -1 when the line combines several classes or the series has no classes.
        /// </summary>
        public int ClassIndex { get; init; } = -1;
        /// <summary>
        /// -1 when the line combines several layers.
        /// </summary>
        public int LayerIndex { get; init; } = -1;
        public string Label { get; init; } = "";
        /// <summary>
        /// Times and Values are parallel: entry n of each forms one point.
        /// </summary>
        public List<double> Times { get; } = new List<double>();
        public List<double> Values { get; } = new List<double>();
    }

    /// <summary>
    /// Combines the selected classes and layers of a series into one or more series, and groups
    /// wither separately or together.
    /// </summary>
    public static class SeriesAggregation
    {
        /// <summary>
        /// Labels that Describe uses for combined groups.
        /// </summary>
        public const string SumOfLayers = "Sum of Layers";
        public const string DepthAverage = "Depth Average";
        public const string SumOfClasses = "Sum of Classes";
        public const string MeanOfClasses = "Mean of Classes";

        
        /// <summary>
        /// Values is indexed [row, layer]. The accessor ignores its class argument and a single
        /// dummy class group is used, so only layerMode shapes the output.
        /// </summary>
        public static List<SeriesPlotLine> ForLayers(DataSeries series, bool[] layers, AggregationMode layerMode, double time1, double time2)
        {
            if (series?.Values == null || series.Times == null)
            {
                return new List<SeriesPlotLine>();
            }
            var values = series.Values;
            
            return Build(series, (class_ , i, j) => values[i, j], null, AggregationMode.Separate, layers, layerMode, time1, time2);
        }

        
        /// <summary>The selected classes of a concentration series, combined over the selected layers.</summary>
        public static List<SeriesPlotLine> ForClasses(
            ConcentrationDataSeries series, IReadOnlyList<SeriesClass> classes, AggregationMode classMode,
            bool[] layers, AggregationMode layerMode, double time1, double time2)
        {
            if (series?.Values == null || series.Times == null || classes == null || classes.Count == 0)
            {
                return new List<SeriesPlotLine>();
            }
            var values = series.Values;

            // Classes whose Index falls outside the first dimension of Values are dropped; if none
            // remain, there is nothing to plot.
            var plotable = classes.Where(c => c.Index >= 0 && c.Index < values.GetLength(0)).ToList();
            if (plotable.Count == 0)
            {
                return new List<SeriesPlotLine>();
            }

            return Build(series, (c, i, j) => values[c, i, j], plotable, classMode, layers, layerMode, time1, time2);
        }

        // The grouping is the same whether the axis is a layer or a class, which is what lets this be shared.
        private static List<SeriesPlotLine> Build(
            DataSeries series, Func<int, int, int, float> value, List<SeriesClass> classes, AggregationMode classMode,
            bool[] layers, AggregationMode layerMode, double time1, double time2)
        {
            var lines = new List<SeriesPlotLine>();
            // Rows are capped by both RowCnt and the Times length, so neither is read past its
            // end.
            int rows = Math.Min(series.RowCnt, series.Times.Length);
            int columns = series.ColCnt;

            // A null layers array selects every column; otherwise a column is kept only when its
            // flag exists and is true.
            int[] layer_indices = Enumerable.Range(0, columns)
                .Where(j => layers == null || (j < layers.Length && layers[j])).ToArray();
            if (layer_indices.Length == 0 || rows == 0)
            {
                return lines;
            }

            // Without classes, a single group {0} stands in, which the ForLayers accessor ignores.
            var class_groups = classes != null
                ? Group(classes.Select(c => c.Index).ToArray(), classMode)
                : new List<int[]> { new int[] { 0 } };
            var layer_groups = Group(layer_indices, layerMode);

            // Lines come out as class groups times layer groups, e.g. two classes in Separate mode
            // with three layers in Average mode give two lines.
            foreach (var class_group in class_groups)
            {
                foreach (var layer_group in layer_groups)
                {
                    var line = new SeriesPlotLine
                    {
                        ClassIndex = classes != null && class_group.Length == 1 ? class_group[0] : -1,
                        LayerIndex = layer_group.Length == 1 ? layer_group[0] : -1,
                        Label = Describe(series, classes, class_group, classMode, layer_group, layerMode),
                    };

                    for (int i = 0; i < rows; i++)
                    {
                        if (DataSeries.TimeValidInRange(series.Times, i, rows, time1, time2) &&
                            TryCombine(value, series.InvalidFlag, i, class_group, classMode, layer_group, layerMode, out double result))
                        {
                            // Times are clamped into [time1, time2].
                            line.Times.Add(Math.Min(Math.Max(series.Times[i], time1), time2));
                            line.Values.Add(result);
                        }
                    }

                    if (line.Times.Count > 0)
                    {
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Separate gives one single-item group per item; any other mode puts all items into one
        /// group.
        /// </summary>
        private static List<int[]> Group(int[] items, AggregationMode mode)
        {
            if (items.Length == 0)
            {
                return new List<int[]>();
            }
            return mode == AggregationMode.Separate ? items.Select(i => new[] { i }).ToList() : new List<int[]> { items };
        }

        /// <summary>
        /// For each class, the valid layer values are summed, or averaged in Average mode, and
        /// classes with no valid value are skipped. Class results are then summed, or averaged over
        /// the contributing classes. Example: layers 2, invalid and 4 averaged give 3, and classes
        /// giving 3 and 5 averaged give 4. Returns false when no class contributed.
        /// </summary>
        private static bool TryCombine(
            Func<int, int, int, float> value, float invalid, int row,
            int[] classGroup, AggregationMode classMode, int[] layerGroup, AggregationMode layerMode, out double result)
        {
            double total = 0;
            int contributions = 0;
            foreach (int c in classGroup)
            {
                double sum = 0;
                int count = 0;
                foreach (int j in layerGroup)
                {
                    float v = value(c, row, j);
                    // Values equal to the series' InvalidFlag are left out of both the sum and the
                    // count.
                    if (v != invalid)
                    {
                        sum += v;
                        count++;
                    }
                }
                if (count == 0)
                {
                    continue;
                }
                if (layerMode == AggregationMode.Average)
                {
                    sum /= count;
                }
                total += sum;
                contributions++;
            }

            result = classMode == AggregationMode.Average && contributions > 0 ? total / contributions : total;
            return contributions > 0;
        }

        /// <summary>
        /// A single class is named by its Name, and a single layer by its column heading, or by a
        /// one-based "Layer n" when no heading exists. Combined groups use the constants above, and
        /// the parts are joined with a comma.
        /// </summary>
        private static string Describe(
            DataSeries series, List<SeriesClass> classes, int[] classGroup, AggregationMode classMode,
            int[] layerGroup, AggregationMode layerMode)
        {
            var parts = new List<string>();
            if (classes != null)
            {
                parts.Add(classGroup.Length == 1
                    ? classes.First(c => c.Index == classGroup[0]).Name
                    : (classMode == AggregationMode.Average ? MeanOfClasses : SumOfClasses));
            }
            if (layerGroup.Length == 1)
            {
                int j = layerGroup[0];
                parts.Add(series.Columns != null && j < series.Columns.Length ? series.Columns[j] : $"Layer {j + 1}");
            }
            else
            {
                parts.Add(layerMode == AggregationMode.Average ? DepthAverage : SumOfLayers);
            }
            return string.Join(", ", parts);
        }
    }
}
