using System.Numerics;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Method selects the source. File reading is done by the delegates the caller assigns, not by
    /// this class.
    /// </summary>
    public class GridDataProvider<T> where T : IConvertible, IFormattable
    {
        public DataSource Method { get; set; }
        public T ConstantValue { get; set; }
        /// <summary>
        /// Defaults to empty, so file-based methods throw until a path is set.
        /// </summary>
        public string FilePath { get; set; } = String.Empty;
        public Func<string, int, T[][]> ReadFromAsciiFileFunc { get; set; }
        public Func<string, T[][]> ReadFromJsonFileFunc { get; set; }

        public GridDataProvider() { }

        /// <summary>
        /// Initializes the properties of a GridData instance based on the specified provider configuration.
        /// </summary>
        /// <remarks>This method supports multiple data sources, including constant values, ASCII files and
        /// JSON files. Ensure that the <paramref name="initialConditions"/> parameter is properly initialized before
        /// calling this method. Unsupported or unknown data sources will result in an exception.</remarks>
        /// <param name="initialConditions">The <see cref="GridData{T}"/> instance to be initialized. This object will be modified to reflect the
        /// configured data source.</param>
        /// <param name="index">The index used to identify a specific ASCII file.</param>
        /// <exception cref="NotImplementedException">Thrown when the <see cref="Method"/> property specifies an unknown or unsupported data source.</exception>
        public void Initialize(GridData<T> initialConditions, int index = 1)
        {
            switch (Method)
            {
                case DataSource.Constant:
                    // This also records constantValue, even when the grid has no allocated values.
                    initialConditions.SetConstantValues(ConstantValue);
                    break;
                case DataSource.Ascii:
                    // ReplaceValues saves the previous values for RestoreValues. If the grid is
                    // unallocated, the read data is discarded without an error.
                    initialConditions.ReplaceValues(ReadDataFromFile(index));
                    break;
                case DataSource.Json:
                    // The JSON reader takes no index, so the 0 passed here is never used.
                    initialConditions.ReplaceValues(ReadDataFromFile(0));
                    break;
                default:
                    throw new NotImplementedException("Unknown initialization method.");
            }
        }
        /// <summary>
        /// Reads data from a file based on the specified method and returns it as a two-dimensional array.
        /// </summary>
        /// <param name="index">The index of the ASCII file. Used only for Ascii file format</param>
        /// <returns>A two-dimensional array of values of type T.</returns>
        /// <exception cref="ArgumentException"></exception>
        public T[][] ReadDataFromFile(int index = 0)
        {
            // The path is checked before Method. For example, calling with Constant and an empty
            // path reports the missing path rather than the unsupported method.
            if (String.IsNullOrEmpty(FilePath))
            {
                throw new ArgumentException("FilePath must be provided when using FromFile methods.");
            }
            switch (Method)
            {
                case DataSource.Ascii:
                    if (ReadFromAsciiFileFunc == null)
                    {
                        throw new InvalidOperationException("ReadFromAsciiFileFunc must be provided for reading ASCII files.");
                    }
                    return ReadFromAsciiFileFunc(FilePath, index);
                case DataSource.Json:
                    if (ReadFromJsonFileFunc == null)
                    {
                        throw new InvalidOperationException("ReadFromJsonFileFunc must be provided for reading JSON files.");
                    }
                    return ReadFromJsonFileFunc(FilePath);
                default:
                    throw new InvalidOperationException("Unsupported method for reading data from file.");
            }
        }
    }

}
