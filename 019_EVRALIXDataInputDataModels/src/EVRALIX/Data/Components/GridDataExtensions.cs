using System.Numerics;

namespace EVRALIX.Data.Components
{
    public static class GridDataExtensions
    {
        /// <summary>
        /// Creates a new GridData instance containing only cells that match the specified predicate.
        /// Returns both the new GridData and the mapping of indices.
        /// </summary>
        /// <param name="originalData">Source GridData to filter from</param>
        /// <param name="cellFilter">Predicate to determine which cells to include</param>
        /// <returns>Tuple containing:
        /// - GridData<T> containing only the matching cells
        /// - int[] array of original indices where value[newIndex] corresponds to original index
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when originalData or cellFilter is null</exception>
        /// <exception cref="ArgumentException">Thrown when no cells match the filter criteria</exception>
        public static (GridData<T> SubsetData, int[] OriginalIndices)
            CreateSubset<T>(this GridData<T> originalData, Func<ICellData, bool> cellFilter)
            where T : IConvertible, IFormattable
        {
            // Parameter validation
            if (originalData == null)
                throw new ArgumentNullException(nameof(originalData));
            if (cellFilter == null)
                throw new ArgumentNullException(nameof(cellFilter));

            // Temporary list to collect matching cell indices
            var matchingCellIndices = new List<int>();

            // Pass 1: Identify matching cells
            for (int i = 0; i < originalData.CellData.Count; i++)
            {
                // Selection is driven by CellData, so cells with no metadata entry can never be
                // included.
                if (cellFilter(originalData.CellData[i]))
                {
                    matchingCellIndices.Add(i);
                }
            }

            // This throws before allocation because a zero-cell grid cannot be created. For
            // example, five cells where only 1 and 3 match give a two-cell subset with indices {1,
            // 3}.
            if (matchingCellIndices.Count == 0)
                throw new ArgumentException("No cells matched the filter criteria");

            // Create appropriately sized output data
            var subsetData = new GridData<T>(originalData.MaxLayers, matchingCellIndices.Count);

            // Pass 2: Copy matching cells and values
            for (int newIndex = 0; newIndex < matchingCellIndices.Count; newIndex++)
            {
                int originalIndex = matchingCellIndices[newIndex];

                // Copy all layer values for this cell
                for (int layer = 0; layer < originalData.MaxLayers; layer++)
                {
                    // Safely handle potentially missing values
                    if (originalIndex < originalData.Values.Length &&
                        layer < originalData.Values[originalIndex].Length)
                    {
                        // Layers missing from the source row stay at default in the subset.
                        subsetData.Values[newIndex][layer] = originalData.Values[originalIndex][layer];
                    }
                }

                // Copy cell metadata if available
                if (originalIndex < originalData.CellData.Count)
                {
                    // Metadata entries are shared by reference with the original, not cloned.
                    subsetData.CellData.Add(originalData.CellData[originalIndex]);
                }
            }

            // Return both the subset data and mapping array
            return (subsetData, matchingCellIndices.ToArray());
        }

        /// <summary>
        /// Updates only the cells that were included in the subset back to their original positions.
        /// </summary>
        /// <param name="subsetData">The modified subset data</param>
        /// <param name="originalData">The original data to update</param>
        /// <param name="originalIndices">The array mapping subset indices to original indices</param>
        public static void ApplyToOriginal<T>(this GridData<T> subsetData, GridData<T> originalData, int[] originalIndices)
            where T : IConvertible, IFormattable
        {
            // Only the listed cells and the layers common to both grids are written back. All
            // other original cells keep their values, and CellData is not touched.
            if (subsetData == null)
                throw new ArgumentNullException(nameof(subsetData));
            if (originalData == null)
                throw new ArgumentNullException(nameof(originalData));
            if (originalIndices == null)
                throw new ArgumentNullException(nameof(originalIndices));

            // Ensure the subset and indices array have compatible dimensions
            if (subsetData.Values.Length != originalIndices.Length)
                throw new ArgumentException("The number of cells in the subset doesn't match the original indices mapping");

            // Apply values back to their original positions
            for (int subsetIndex = 0; subsetIndex < subsetData.Values.Length; subsetIndex++)
            {
                // A subset index beyond the original's cell count is skipped without an error.
                int originalIndex = originalIndices[subsetIndex];

                // Only update if the original index is valid
                if (originalIndex < originalData.Values.Length)
                {
                    for (int layer = 0; layer < subsetData.MaxLayers && layer < originalData.MaxLayers; layer++)
                    {
                        if (layer < subsetData.Values[subsetIndex].Length)
                        {
                            // Each subset cell overwrites the original cell named by the mapping.
                            // If an index appears twice, the later subset cell wins.
                            originalData.Values[originalIndex][layer] = subsetData.Values[subsetIndex][layer];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both ends are inclusive. With start 2 and end 4 you get 3 cells and indices {2, 3, 4},
        /// which can be passed to ApplyToOriginal.
        /// </summary>
        public static (GridData<T> SubsetData, int[] OriginalIndices)
            CreateSubsetRange<T>(this GridData<T> originalData, int startIndex, int endIndex)
            where T : IConvertible, IFormattable
        {            // Parameter validation
            if (originalData == null)
                throw new ArgumentNullException(nameof(originalData));
            if (startIndex < 0 || startIndex >= originalData.MaxCells)
                throw new ArgumentOutOfRangeException(nameof(startIndex));
            if (endIndex < startIndex || endIndex >= originalData.MaxCells)
                throw new ArgumentOutOfRangeException(nameof(endIndex));

            // Calculate number of cells in the range
            int cellCount = endIndex - startIndex + 1;

            // Create mapping array
            int[] originalIndices = new int[cellCount];
            for (int i = 0; i < cellCount; i++)
            {
                // New position i always maps to startIndex + i.
                originalIndices[i] = startIndex + i;
            }

            // Create appropriately sized output data
            var subsetData = new GridData<T>(originalData.MaxLayers, cellCount);

            // Copy values and metadata for the range of cells
            for (int newIndex = 0; newIndex < cellCount; newIndex++)
            {
                int originalIndex = originalIndices[newIndex];

                // Copy all layer values for this cell
                for (int layer = 0; layer < originalData.MaxLayers; layer++)
                {
                    if (originalIndex < originalData.Values.Length &&
                        layer < originalData.Values[originalIndex].Length)
                    {
                        subsetData.Values[newIndex][layer] = originalData.Values[originalIndex][layer];
                    }
                }

                // Copy cell metadata if available
                if (originalIndex < originalData.CellData.Count)
                {
                    // The range shares CellData entries by reference with the original.
                    subsetData.CellData.Add(originalData.CellData[originalIndex]);
                }
            }

            return (subsetData, originalIndices);
        }
    }
}
