using System.Numerics;

namespace EVRALIX.Data.Components
{
    public static class GridDataFactory<T>
        where T : IConvertible, IFormattable
    {
        /// <summary>
        /// Creates an empty jagged array with uninitialized values.
        /// </summary>
        public static T[][] CreateEmptyArray(int cellCount, int layerCount)
        {
            // Zero sizes are rejected, so every caller must supply at least one cell and one
            // layer.
            if (cellCount <= 0 || layerCount <= 0)
                throw new ArgumentException("Cell count and layer count must be greater than zero.");

            T[][] newArray = new T[cellCount][];
            for (int i = 0; i < cellCount; i++)
            {
                // Each row is a separate array starting at default(T), which is zero for the
                // numeric types allowed.
                newArray[i] = new T[layerCount];
            }
            return newArray;
        }

        /// <summary>
        /// Creates a deep copy of the given jagged array.
        /// </summary>
        public static T[][] CopyArray(T[][] source)
        {
            if (source == null)
                return null;

            var copy = new T[source.Length][];
            for (int i = 0; i < source.Length; i++)
            {
                // Each copied row keeps its own length, so a ragged source stays ragged.
                copy[i] = new T[source[i].Length];
                Array.Copy(source[i], copy[i], source[i].Length);
            }

            return copy;
        }
        /// <summary>
        /// Creates a jagged array filled with a constant value.
        /// </summary>
        public static T[][] CreateConstantValueArray(int cellCount, int layerCount, T value)
        {
            T[][] newArray = CreateEmptyArray(cellCount, layerCount);

            for (int i = 0; i < cellCount; i++)
            {
                for (int j = 0; j < layerCount; j++)
                {
                    // Every slot receives the same value.
                    newArray[i][j] = value;
                }
            }

            return newArray;
        }
    }
}
