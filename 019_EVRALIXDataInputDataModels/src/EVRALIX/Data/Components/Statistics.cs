using MathNet.Numerics.Statistics;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Statistics of the values of a <see cref="GridData{T}"/>. The grid is read through the
    /// delegates at call time, so a resized grid is seen.
    /// </summary>
    public class Statistics<T> where T : IConvertible, IFormattable
    {
        private readonly Func<List<List<T>>> _values;
        private readonly Func<int> _maxLayers;
        private readonly Func<List<ICellData>> _cellData;

        public Statistics(Func<List<List<T>>> values, Func<int> maxLayers, Func<List<ICellData>> cellData)
        {
            _values = values;
            _maxLayers = maxLayers;
            _cellData = cellData;
        }

        /// <summary>
        /// Mean, variance, minimum, maximum… of every value of every cell and layer.
        /// </summary>
        public DescriptiveStatistics GetStatisticsForAllValues()
        {
            return new DescriptiveStatistics(_values().SelectMany(column => column).Select(v => v.ToDouble(null)));
        }

        /// <summary>
        /// Average weighted by the volume of each cell layer, taken from the grid's CellData.
        /// </summary>
        public VolumeStatistics GetVolumeWeightedStatistics()
        {
            var values = _values();
            int layers = _maxLayers();
            var data = new T[values.Count][];
            for (int c = 0; c < values.Count; c++)
                data[c] = values[c].Take(layers).ToArray();
            return ComputeVolumeStatistics(data, _cellData());
        }

        /// <summary>
        /// Average of values[cell][layer] weighted by CellArea × Depth × DZC[layer] of each cell.
        /// values[c + cellOffset] belongs to cells[c]; cells beyond either list are left out.
        /// </summary>
        public static VolumeStatistics ComputeVolumeStatistics(T[][] values, IEnumerable<ICellData> cells, int cellOffset = 0)
        {
            double sum = 0, volume = 0;
            if (values != null && cells != null)
            {
                int c = 0;
                foreach (var cell in cells)
                {
                    int row = c++ + cellOffset;
                    if (cell == null || row < 0 || row >= values.Length || values[row] == null)
                        continue;
                    var dzc = cell.DZC;
                    double column = cell.CellArea() * cell.Depth;
                    for (int k = 0; k < values[row].Length; k++)
                    {
                        // A single-layer cell without DZC holds the whole column.
                        double fraction = dzc != null && k < dzc.Length ? dzc[k] : (values[row].Length == 1 ? 1.0 : 0.0);
                        double v = column * fraction;
                        sum += values[row][k].ToDouble(null) * v;
                        volume += v;
                    }
                }
            }
            return new VolumeStatistics(volume > 0 ? sum / volume : 0, volume);
        }
    }
}
