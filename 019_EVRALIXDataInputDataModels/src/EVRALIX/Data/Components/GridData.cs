using EVRALIX.Data.Converters;
using Newtonsoft.Json;
using System.Numerics;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Values are stored as Values[cell][layer]. MaxCells and MaxLayers track that shape, and
    /// CellData is meant to hold one entry per cell in the same order.
    /// </summary>
    public class GridData<T> : ICloneable, INotifiable
        where T : IConvertible, IFormattable
    {
        private Statistics<T> _statistics;
        /// <summary>
        /// One value for every layer in the grid? (or generally invariant of cell and layer).
        /// </summary>
        public T constantValue { get; set; }
        /// <summary>
        /// The values saved by the last call to ReplaceValues. Used for restoring values in a process that may require 
        /// the section definitions to update multiple times and also restore previously changed cells, 
        /// like sections shallow -> deep -> shallow etc.
        /// This class instance is not recreated at every iteration and the OldValues are dynamically replaced.
        /// OldValues are not used in the model, it's for interface processing.
        /// </summary>
        public T[][] OldValues { get; set; }
        /// <summary>
        /// The number of vertical layers in the grid.
        /// </summary>
        [JsonIgnore]
        public int MaxLayers { get; private set; }
        /// <summary>
        /// The number of cells in the grid.
        /// </summary>
        [JsonIgnore]
        public int MaxCells { get; private set; }

        [JsonIgnore]
        public GridDimensionType DimensionType { get; set; }

        /// <summary>
        /// Only the number of cells is checked here, not the length of each layer row.
        /// </summary>
        [JsonIgnore]
        public bool IsAllocated => Values != null && Values.Length == MaxCells;
        /// <summary>
        /// This is built once. The lambdas read Values, MaxLayers and CellData at call time, so
        /// later resizes are seen.
        /// </summary>
        public Statistics<T> Statistics => _statistics ??= new(
            () => Values.Select(column => column.ToList()).ToList(),
            () => MaxLayers,
            () => CellData);

        /// <summary>
        /// The values in the grid must be in jagged array format for performance reasons, and for compatibility with MongoDB
        /// </summary>
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public T[][] Values { get; set; } = [];

        public List<ICellData> CellData { get; set; } = [];

        /// <summary>
        /// The dimensions say 1x1 but Values stays empty, so IsAllocated is false until Resize is
        /// called. Until then, writes like UpdateValues and ReplaceValues return without effect.
        /// </summary>
        public GridData()
        {
            MaxLayers = 1;
            MaxCells = 1;
        }

        /// <summary>
        /// Creates a new instance of GridData with the specified data.
        /// The dimensions MaxLayers and MaxCells are determined by the size of the input data.
        /// </summary>
        public GridData(T[][] data)
        {
            MaxCells = data.Length;
            // The layer count comes from the first row. Longer rows are truncated, and a shorter
            // row throws on copy. Empty input throws because CreateEmptyArray rejects zero cells.
            MaxLayers = data.Length != 0 ? data[0].Length : 0;
            Values = GridDataFactory<T>.CreateEmptyArray(MaxCells, MaxLayers);
            for (int c = 0; c < MaxCells; c++)
            {
                for (int l = 0; l < MaxLayers; l++)
                {
                    Values[c][l] = data[c][l];
                }
            }
        }
        public GridData(T[][] data, List<ICellData> celldata)
        {
            MaxCells = data.Length;
            MaxLayers = data.Length != 0 ? data[0].Length : 0;
            Values = GridDataFactory<T>.CreateEmptyArray(MaxCells, MaxLayers);
            CellData = [];
            for (int c = 0; c < MaxCells; c++)
            {
                for (int l = 0; l < MaxLayers; l++)
                {
                    Values[c][l] = data[c][l];
                }
                // CellData is filled up to the cell count. Extra entries are dropped, and if there
                // are too few the last cells have no metadata.
                if (c < celldata.Count)
                    CellData.Add(celldata[c]);
            }
        }

        /// <summary>
        /// This creates a grid that has all values set to 0 (default).
        /// </summary>
        public GridData(int maxLayers, int maxCells)
        {
            // Non-positive sizes are raised to 1, so this constructor always allocates at least a
            // 1x1 grid.
            if (maxLayers <= 0)
            {
                maxLayers = 1;
            }
            if (maxCells <= 0)
            {
                maxCells = 1;
            }
            MaxLayers = maxLayers;
            MaxCells = maxCells;
            Values = GridDataFactory<T>.CreateEmptyArray(maxCells, maxLayers);
        }
        /// <summary>
        /// This method sets all values in the grid to the specified constant value. No action is taken when the grid has not been allocated.
        /// This method updates constantValue each time it is called.
        /// </summary>
        /// <param name="value">The value to set for all elements in the grid. Value is one value per layer for a grid that only contains cells of the defined type</param>
        public void SetConstantValues(T value)
        {
            // constantValue is recorded even when Values is empty. Each cell row is filled over
            // its full length.
            constantValue = value;
            /// Setting of values is common to all instances of GridData. 
            /// This mechanism is common to all hydraulic properties and does not depend on even if they are zero-dim, 2D or 3D property fields. 
            /// The way the property fields are initialized is defined at the construction of those classes. Each concrete class 
            /// implements its own constructor by calling the constructor chain of its super classes and by the SetConstantValue 
            /// where there is multiple inheritance (ror the first constructor below the most generic).
            if (Values != null)
                foreach (var layeArray in Values)
                    for (int i = 0; i < layeArray.Length; i++)
                        layeArray[i] = value;
        }

        public void UpdateDimensions(string eventName, GridSizeEventArgs args)
        {
            if (eventName == "GridSizeUpdated")
            {
                // Bed grids take their layer count from KB and all others from KC. An event with a
                // non-positive cell or layer count leaves the grid unchanged.
                int newLayerCount = DimensionType == GridDimensionType.Bed ? args.KB : args.KC;

                // Only proceed if we have valid dimensions
                if (args.LC > 0 && newLayerCount > 0)
                {
                    // Check if we need to apply cell remapping (for dead cell removal)
                    if (args.CellRemap != null &&
                        args.CellRemap.Count == args.LC &&
                        IsAllocated &&
                        MaxCells == args.PreviousCellCount &&
                        MaxLayers > 0)
                    {
                        // The remap runs only when the mapping matches the new cell count and this
                        // grid still has the previous cell count. Since it sets MaxCells to LC, an
                        // unchanged layer count then takes the early exit below.
                        RemapCells(args.CellRemap);
                    }

                    // If dimensions haven't changed at all, exit early
                    if (IsAllocated && args.LC == MaxCells && newLayerCount == MaxLayers)
                    {
                        // CellData is taken by reference from the event, not copied.
                        CellData = args.Cells;
                        return;
                    }

                    // Only resize if dimensions have changed and Layers are not constant over grid
                    Resize(args.LC, newLayerCount);
                    // Resize keeps or redistributes the existing values, and only then is CellData
                    // swapped.
                    CellData = args.Cells;
                }
            }
        }

        /// <summary>
        /// Remaps cell values according to the provided mapping, removing dead cells.
        /// </summary>
        /// <param name="remap">Mapping from new cell index to old cell index (-1 if there is none)</param>
        private void RemapCells(IReadOnlyList<int> remap)
        {
            // Create new array with the new size
            T[][] newValues = GridDataFactory<T>.CreateEmptyArray(remap.Count, MaxLayers);

            // Copy values from old arrays to new positions
            for (int oldIdx = 0; oldIdx < remap.Count; oldIdx++)
            {
                // remap[k] is the source cell for destination k. For example {0, 2, 3} keeps old
                // cells 0, 2 and 3 as new cells 0, 1 and 2. A negative or out-of-range source
                // leaves the destination at default.
                int newIdx = remap[oldIdx];
                if (newIdx >= 0 && newIdx < Values.Length && Values[newIdx] != null)
                {
                    // Direct array copy for better performance
                    Array.Copy(Values[newIdx], newValues[oldIdx], Math.Min(Values[newIdx].Length, MaxLayers));
                }
                // Dead cells (where oldIdx has no mapping in newIdx) are simply skipped
            }

            // Update arrays
            Values = newValues;
            // MaxLayers is unchanged. Only the cell count follows the mapping.
            MaxCells = remap.Count;
        }

        public void Resize(int numCells, int numLayers)
        {
            // Unlike the constructor, Resize rejects non-positive sizes instead of clamping them.
            if (numCells <= 0 || numLayers <= 0)
                throw new ArgumentException(
                    "numCells and numLayers must be greater than zero.");

            var oldValues = Values;
            int oldMaxCells = MaxCells;
            int oldMaxLayers = MaxLayers;
            var newValues = GridDataFactory<T>.CreateEmptyArray(numCells, numLayers);

            // When the layer count changes, each kept cell's column goes through
            // VerticalInterpolator. Cells added beyond the old count stay at default.
            if (oldMaxLayers != numLayers && oldMaxLayers > 0 && Values != null && Values.Length > 0)
            {
                for (int c = 0; c < Math.Min(oldMaxCells, numCells); c++)
                {
                    if (c < oldValues.Length && oldValues[c] != null)  // Add null check
                    {
                        // A missing or null old row leaves this cell at the zeros from
                        // CreateEmptyArray.
                        newValues[c] = VerticalInterpolator<T>.RedistributeValues(oldValues[c], oldMaxLayers, numLayers);
                    }
                }
                for (int c = oldMaxCells; c < numCells; c++)
                {
                    for (int l = 0; l < numLayers; l++)
                    {
                        newValues[c][l] = default;
                    }
                }
            }
            else
            {
                // With the same layer count, or no prior data, values are copied by index. Rows
                // are truncated or padded with default to numLayers.
                for (int c = 0; c < numCells; c++)
                {
                    if (c < Values.Length)
                    {
                        int minLayers = Math.Min(Values[c].Length, numLayers);
                        for (int l = 0; l < minLayers; l++)
                        {
                            newValues[c][l] = Values[c][l];
                        }
                        for (int l = minLayers; l < numLayers; l++)
                        {
                            newValues[c][l] = default;
                        }
                    }
                    else
                    {
                        for (int l = 0; l < numLayers; l++)
                        {
                            newValues[c][l] = default;
                        }
                    }
                }
            }
            // Dimensions are updated only after the new array is in place, so a throw above leaves
            // the old state intact.
            Values = newValues;
            MaxCells = numCells;
            MaxLayers = numLayers;
        }

        /// <summary>
        /// Modifies values at the specified layer for all cells using the provided function.
        /// </summary>
        /// <param name="func">The function to apply to each cell value.</param>
        /// <param name="layerIndex">The index of the layer to modify.</param>
        public void ModifyValuesAtLayer(Func<int, int, T> func, int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= MaxLayers)
            {
                throw new ArgumentOutOfRangeException(nameof(layerIndex), "Layer index must be within the range of MaxLayers.");
            }

            for (int cellIndex = 0; cellIndex < Values.Length; cellIndex++)
            {
                // func receives only indices, not the current value, and its result overwrites the
                // cell.
                Values[cellIndex][layerIndex] = func(cellIndex, layerIndex);
            }
        }
        /// <summary>
        /// Returns a new list, and the grid is not modified.
        /// </summary>
        public List<T> MapFuncAtLayer(Func<T, T> func, int layerIndex)
        {
            List<T> layers = GetValuesAtLayer(layerIndex);
            List<T> newLayers = [];
            foreach (var layer in layers)
            {
                newLayers.Add(func(layer));
            }
            return newLayers;
        }

        public void ModifyAllValues(Func<int, int, T> action)
        {
            if (Values == null)
            {
                throw new InvalidOperationException("Values array is not initialized.");
            }
            for (int cellIndex = 0; cellIndex < Values.Length; cellIndex++)
            {
                // This walks each row's own length rather than MaxLayers.
                for (int layerIndex = 0; layerIndex < Values[cellIndex].Length; layerIndex++)
                {
                    Values[cellIndex][layerIndex] = action(cellIndex, layerIndex);
                }
            }
        }

        public List<T> GetValuesAtLayer(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= MaxLayers)
                throw new ArgumentOutOfRangeException(nameof(layerIndex), "Layer index must be within the range of MaxLayers.");

            // The result is a copy in cell order, so edits to it do not reach the grid.
            List<T> layerValues = [];
            for (int cellIndex = 0; cellIndex < Values.Length; cellIndex++)
            {
                layerValues.Add(Values[cellIndex][layerIndex]);
            }
            return layerValues;
        }
        public T GetValueAtLayer(int cellIndex, int layerIndex)
        {
            if (cellIndex < 0 || cellIndex >= MaxCells)
                throw new ArgumentOutOfRangeException(nameof(cellIndex), "Cell index must be within the range of MaxCells.");

            if (layerIndex < 0 || layerIndex >= MaxLayers)
                throw new ArgumentOutOfRangeException(nameof(layerIndex), "Layer index must be within the range of MaxLayers.");

            return Values[cellIndex][layerIndex];
        }

        /// <summary>
        /// Filters the values in the GridData using the specified predicate.
        /// Also filters the corresponding cell data entries.
        /// </summary>
        /// <param name="filter">The predicate to apply for filtering values</param>
        /// <returns>A new GridData instance with only the matching values and their corresponding cell data.</returns>
        public GridData<T> FilterValues(Func<T, bool> filter)
        {
            // The result keeps the full shape, and values that fail the filter stay at default. A
            // cell's CellData is kept when any of its layers matches, and the list is compacted,
            // so its positions no longer follow cell indices.
            var filteredGridData = new GridData<T>(MaxLayers, MaxCells);
            bool[] cellMatchArray = new bool[MaxCells];

            for (int i = 0; i < Values.Length; i++)
            {
                for (int j = 0; j < Values[i].Length; j++)
                {
                    if (filter(Values[i][j]))
                    {
                        filteredGridData.Values[i][j] = Values[i][j];
                        cellMatchArray[i] = true;
                    }
                }
            }

            // Add cell data for matched cells
            for (int cellIndex = 0; cellIndex < cellMatchArray.Length; cellIndex++)
            {
                if (cellMatchArray[cellIndex] && cellIndex < CellData.Count)
                {
                    filteredGridData.CellData.Add(CellData[cellIndex]);
                }
            }

            return filteredGridData;
        }

        public T[][] CopyArray()
        {
            if (Values == null)
                return null;

            // Each row gets its own array, so the copy shares no storage with Values.
            var copy = new T[Values.Length][];
            for (int i = 0; i < Values.Length; i++)
            {
                copy[i] = new T[Values[i].Length];
                Array.Copy(Values[i], copy[i], Values[i].Length);
            }

            return copy;
        }

        /// <summary>
        /// Use with caution. All values will be replaced by the new set value. Current values can not be restored.
        /// </summary>
        /// <param name="value"></param>
        public void UpdateValues(T value)
        {
            // constantValue and OldValues are left untouched.
            if (!IsAllocated)
                return;
            for (int cellIndex = 0; cellIndex < MaxCells; cellIndex++)
            {
                for (int layerIndex = 0; layerIndex < MaxLayers; layerIndex++)
                {
                    Values[cellIndex][layerIndex] = value;
                }
            }
        }

        /// <summary>
        /// Can be used to update values - i.e from an input file, and in the same process also save a copy of the previous state.
        /// The previous state is statically stored in OldValues and can be restored by calling RestoreValues at a later time.
        /// </summary>
        /// <param name="newValues"></param>
        /// <exception cref="ArgumentException"></exception>
        public void ReplaceValues(T[][] newValues)
        {
            // An unallocated grid is skipped silently without saving OldValues.
            if (!IsAllocated)
                return;
            if (newValues.Length != MaxCells)
            {
                throw new ArgumentException("The dimensions of the new values do not match the current dimensions.");
            }
            // The snapshot is taken before writing so that RestoreValues can undo exactly one
            // replace.
            OldValues = CopyArray();
            for (int cellIndex = 0; cellIndex < MaxCells; cellIndex++)
            {
                // Rows shorter than MaxLayers leave the remaining layers unchanged, and extra
                // layers are ignored.
                for (int layerIndex = 0; layerIndex < Math.Min(newValues[cellIndex].Length, MaxLayers); layerIndex++)
                {
                    Values[cellIndex][layerIndex] = newValues[cellIndex][layerIndex];
                }
            }
        }
        /// <summary>
        /// This broadcasts one value per cell to every layer. {1, 2} on a 2x3 grid gives row 0 as
        /// 1,1,1 and row 1 as 2,2,2.
        /// </summary>
        public void ReplaceValues(T[] newValues)
        {
            if (!IsAllocated)
                return;
            if (newValues.Length != MaxCells)
            {
                throw new ArgumentException("The dimensions of the new values do not match the current dimensions.");
            }
            OldValues = CopyArray();
            for (int cellIndex = 0; cellIndex < MaxCells; cellIndex++)
            {
                for (int layerIndex = 0; layerIndex < MaxLayers; layerIndex++)
                {
                    Values[cellIndex][layerIndex] = newValues[cellIndex];
                }
            }
        }


        /// <summary>
        /// Restores the previous state of the grid.
        /// This method could potentially replace the old value, but then you couldn't
        /// restore values through consecutive calls to update values.
        /// UpdateValues is for full overwrites.
        /// </summary>
        public void RestoreValues()
        {
            if (OldValues == null || !IsAllocated)
                return;
            // Only the first row's length is checked against MaxLayers.
            if (OldValues.Length != MaxCells || (OldValues.Length > 0 && OldValues[0].Length != MaxLayers))
            {
                throw new ArgumentException("The dimensions of the old values do not match the current dimensions.");
            }
            // Going through ReplaceValues saves the current state as the new OldValues, so
            // repeated calls toggle. After replacing A with B, one restore gives A and a second
            // gives B again.
            ReplaceValues(OldValues);
        }

        public List<T> this[int cellIndex]
        {
            get
            {
                if (cellIndex < 0 || cellIndex >= MaxCells)
                    throw new ArgumentOutOfRangeException(nameof(cellIndex), "Cell index must be within the range of MaxCells.");
                // This returns a copy of the cell's layers, so writes to the list are not stored.
                return [.. Values[cellIndex]];
            }
        }

        public T this[int cell, int layer]
        {
            get
            {
                if (cell < 0 || cell >= MaxCells)
                    throw new ArgumentOutOfRangeException(nameof(cell), "Cell index must be within the range of MaxCells.");
                if (layer < 0 || layer >= MaxLayers)
                    throw new ArgumentOutOfRangeException(nameof(layer), "Layer index must be within the range of MaxLayers.");
                return Values[cell][layer];
            }
            set
            {
                if (cell < 0 || cell >= MaxCells)
                    throw new ArgumentOutOfRangeException(nameof(cell), "Cell index must be within the range of MaxCells.");
                if (layer < 0 || layer >= MaxLayers)
                    throw new ArgumentOutOfRangeException(nameof(layer), "Layer index must be within the range of MaxLayers.");
                Values[cell][layer] = value;
            }
        }
        public object Clone()
        {
            // Values and OldValues are deep copied, and CellData items are cloned one by one.
            // Statistics is not copied and is rebuilt lazily for the clone.
            var clone = new GridData<T>(this.MaxLayers, this.MaxCells)
            {
                constantValue = this.constantValue,
                DimensionType = this.DimensionType,
                Values = GridDataFactory<T>.CopyArray(this.Values)  // Using factory method
            };
            if (OldValues != null)
            {
                clone.OldValues = GridDataFactory<T>.CopyArray(this.OldValues);  // Using factory method
            }
            if (CellData != null && CellData.Count > 0)
            {
                // When the source CellData is empty, the clone keeps its own new empty list.
                clone.CellData = new List<ICellData>(CellData.Count);
                foreach (var item in CellData)
                {
                    var cloneItem = item.Clone();
                    clone.CellData.Add(cloneItem);
                }
            }
            return clone;
        }
        public GridData<T> CloneTyped() => (GridData<T>)Clone();
    }
}
