/*
 * Resizes 1-, 2- and 3-dimensional arrays, both rectangular and jagged, and builds new jagged
 * arrays. Each resize allocates an array of the requested shape, copies the leading elements that
 * fit in both the old and the new shape, and leaves the rest at default(T). The result replaces
 * the caller's variable through its ref parameter. The jagged 3-D resizes return early when the
 * shape already matches, and send any exception to Sentry. New and Assign build fresh jagged
 * arrays that are zero-filled or filled with one value.
 */
using System;
using Sentry;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Multi-dimensional Array Resize
    /// </summary>
    public class ArrayResize
    {
        /// <summary>
        /// Boost Up the Supplied Single Dimensional Array 
        /// </summary>
        public static void Resize1D<T>(ref T[] data, int newSize)
        {
            // A null data gives an all-default array of newSize. For example, [1,2,3] resized to 5
            // gives [1,2,3,0,0], and resized to 2 gives [1,2].
            T[] newArr = new T[newSize];
            if (data != null)
            {
                int oDim = data.GetLength(0);
                // Copy only the overlap, so shrinking truncates and growing pads with defaults.
                var minLen = oDim > newSize ? newSize : oDim;
                Array.Copy(data, 0, newArr, 0, minLen);
            }
            // The caller's reference is replaced, and other references to the old array still see
            // the old size.
            data = newArr;
        }

        /// <summary>
        /// Boost Up the Supplied 2-D Array 
        /// </summary>
        public static void Resize2D<T>(ref T[,] original, int newRowCnt, int newColCnt)
        {
            T[,] newArr = new T[newRowCnt, newColCnt];
            // When either new dimension is zero the array is empty, so the copy is skipped.
            if (original != null && (newRowCnt > 0 && newColCnt > 0))
            {
                int oDim1 = original.GetLength(0);
                int oDim2 = original.GetLength(1);
                var minRowLen = oDim1 > newRowCnt ? newRowCnt : oDim1; // Do not copy surplus
                var minColLen = oDim2 > newColCnt ? newColCnt : oDim2; // Do not copy surplus
                // Array.Copy sees a rectangular array as one flat row-major run, so each row is
                // copied by its own offsets. Resizing 3x4 to 2x5 copies 4 cells from offset i*4 to
                // offset i*5 for rows 0 and 1, and column 4 stays default.
                for (int i = 0; i < minRowLen; i++)
                    Array.Copy(original, i * oDim2, newArr, i * newColCnt, minColLen);
            }
            original = newArr;
        }

        public static void Resize2D<T>(ref T[][] data, int newRowCnt, int newColCnt)
        {
            T[][] newArr = new T[newRowCnt][];
            for (int j = 0; j < newRowCnt; j++)
            {
                newArr[j] = new T[newColCnt];
                Array.Clear(newArr[j], 0, newColCnt);
                // Rows past the old length, and null old rows, stay all-default, so the result
                // never has a null row.
                if (data != null && j < data.Length && data[j] != null)
                {
                    var min = data[j].Length < newColCnt ? data[j].Length : newColCnt;
                    if (min > 0) Array.Copy(data[j], 0, newArr[j], 0, min);
                }
            }
            data = newArr;
        }

        public static void Resize3D<T>(ref T[,,] original, int newDim1, int newDim2, int newDim3)
        {
            T[,,] newArr = new T[newDim1, newDim2, newDim3];
            if (original != null && (newDim1 > 0 && newDim2 > 0 && newDim3 > 0))
            {
                int oDim1 = original.GetLength(0);
                int oDim2 = original.GetLength(1);
                int oDim3 = original.GetLength(2);

                var minTimeLen = oDim1 > newDim1 ? newDim1 : oDim1; // Do not copy surplus
                var minRowLen = oDim2 > newDim2 ? newDim2 : oDim2; // Do not copy surplus
                var minColLen = oDim3 > newDim3 ? newDim3 : oDim3; // Do not copy surplus
                // The flat offset of cell (i,j,0) is (i*dim2 + j)*dim3. For an old 2x3x4 array,
                // cell (1,2,0) is at (1*3+2)*4 = 20.
                for (int i = 0; i < minTimeLen; i++)
                    for (int j = 0; j < minRowLen; j++)
                        Array.Copy(original, (i * oDim2 + j) * oDim3, newArr, (i * newDim2 + j) * newDim3, minColLen);
            }

            original = newArr;
        }

        public static void Resize3D<T>(ref T[][][] data, int clsCnt, int cellCnt, int lyrCnt)
        {
            try
            {
                // When cellCnt is below 1, data is returned unchanged rather than emptied.
                if (cellCnt < 1) return;

                //check initial sizes
                int dim1 = 0; int dim2 = 0; int dim3 = 0;
                if (data != null)
                {
                    dim1 = data.Length;
                    if (dim1 > 0 && data[0] != null)
                    {
                        dim2 = data[0].Length;
                        if (dim2 > 0 && data[0][0] != null)
                            dim3 = data[0][0].Length;
                    }
                }
                // Only data[0] and data[0][0] are checked, so a ragged array whose first entries
                // match the requested sizes is left as it is.
                if (dim1 != 0 && dim2 != 0 && dim3 != 0 && dim1 == clsCnt && dim2 == cellCnt && dim3 == lyrCnt)
                    return;//no need

                T[][][] newArr = new T[clsCnt][][];
                for (int i = 0; i < clsCnt; i++)
                {
                    newArr[i] = new T[cellCnt][];
                    for (int j = 0; j < cellCnt; j++)
                    {
                        newArr[i][j] = new T[lyrCnt];
                        Array.Clear(newArr[i][j], 0, lyrCnt);
                        //copy old layers values for each class
                        if (data != null && i < data.Length && data[i] != null && j < data[i].Length && data[i][j] != null)
                        {
                            var min = data[i][j].Length < lyrCnt ? data[i][j].Length : lyrCnt;
                            if (min > 0) Array.Copy(data[i][j], 0, newArr[i][j], 0, min);
                        }
                    }
                }
                // data is assigned only after the whole build succeeds, so an exception leaves the
                // caller's array untouched.
                data = newArr;
            }
            catch (Exception e)
            {
                // The exception is reported and swallowed, so callers get no sign that the resize
                // failed.
                SentrySdk.CaptureException(e);
            }
        }

        public static void Resize3DBedLay<T>(ref T[][][] data, int clsCnt, int cellCnt, int lyrCnt)
        {
            try
            {
                if (cellCnt < 1) return;

                //check initial sizes
                int dim1 = 0; int dim2 = 0; int dim3 = 0;
                if (data != null)
                {
                    dim1 = data.Length;
                    if (dim1 > 0 && data[0] != null)
                    {
                        dim2 = data[0].Length;
                        if (dim2 > 0 && data[0][0] != null)
                            dim3 = data[0][0].Length;
                    }
                }
                if (dim1 != 0 && dim2 != 0 && dim3 != 0 && dim1 == clsCnt && dim2 == cellCnt && dim3 == lyrCnt)
                    return;//no need
                T[][][] newArr = new T[clsCnt][][];
                for (int i = 0; i < clsCnt; i++)
                {
                    newArr[i] = new T[cellCnt][];
                    for (int j = 0; j < cellCnt; j++)
                    {
                        newArr[i][j] = new T[lyrCnt];
                        Array.Clear(newArr[i][j], 0, lyrCnt);
                        //copy old layers values for each class
                        if (data != null && i < data.Length && data[i] != null && j < data[i].Length)
                        {
                            // Unlike Resize3D, data[i][j] is not null-checked here. A null inner
                            // array throws, Sentry records it, and data keeps its old reference.
                            var min = data[i][j].Length < lyrCnt ? data[i][j].Length : lyrCnt;
                            if (min > 0) Array.Copy(data[i][j], 0, newArr[i][j], 0, min);
                        }
                    }
                }
                data = newArr;
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }
        }

        public static void Resize4D<T>(ref T[][][][] data, int timeCnt, int clsCnt, int cellCnt, int lyrCnt)
        {
            // data is replaced first, so every innermost slot is null when ChangeLayer sees it and
            // becomes a zeroed array of lyrCnt. No earlier values are carried over.
            data = new T[timeCnt][][][];
            for (int t = 0; t < timeCnt; t++)
            {
                data[t] = new T[clsCnt][][];
                for (int i = 0; i < clsCnt; i++)
                {
                    data[t][i] = new T[cellCnt][];
                    for (int j = 0; j < cellCnt; j++)
                        ChangeLayer(ref data[t][i][j], lyrCnt);
                }
            }
        }

        /// <summary>
        /// A null array becomes default-filled at lyrCnt. An array of another length is replaced by
        /// one whose every element is the mean of the old elements. An array already of length
        /// lyrCnt is left as it is.
        /// </summary>
        private static void ChangeLayer<T>(ref T[] data, int lyrCnt)
        {
            int oldLen = 0;
            double oldTemp = 0;
            if (data == null)
            {
                data = new T[lyrCnt];
            }
            else if (data.Length != lyrCnt)
            {
                oldLen = data.Length;
                for (int i = 0; i < oldLen; i++)
                    try
                    {
                        // An element that can't convert adds nothing, but it still counts in the
                        // divisor oldLen.
                        oldTemp += Convert.ToDouble(data[i]);
                    }
                    catch { }
                if (oldLen > 0) oldTemp /= oldLen;
            }

            // Example: [2,4,6] with lyrCnt 5 gives a mean of 12/3 = 4, so the result is
            // [4,4,4,4,4]. An empty old array gives zeros, because oldLen is 0.
            if (data.Length != lyrCnt)
            {
                data = new T[lyrCnt];
                if (oldLen > 0)
                {
                    for (int i = 0; i < lyrCnt; i++)
                        try { data[i] = (T)Convert.ChangeType(oldTemp, typeof(T)); }
                        catch { }
                }
                else
                    Array.Clear(data, 0, lyrCnt);
            }
        }

        /// <summary>
        /// Create and returns new one dimensional array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dim1"></param>
        /// <returns></returns>
        public static T[] New<T>(int dim1)
        {
            var arr = new T[dim1];
            Array.Clear(arr, 0, dim1);
            return arr;
        }

        /// <summary>
        /// Create and returns new two dimensional array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dim1"></param>
        /// <param name="dim2"></param>
        /// <returns></returns>
        public static T[][] New<T>(int dim1, int dim2)
        {
            var arr = new T[dim1][];
            for (int tt = 0; tt < dim1; tt++)
            {
                arr[tt] = new T[dim2];
                Array.Clear(arr[tt], 0, dim2);
            }
            return arr;
        }

        /// <summary>
        /// Create and returns new three dimensional array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dim1"></param>
        /// <param name="dim2"></param>
        /// <param name="dim3"></param>
        /// <returns></returns>
        public static T[][][] New<T>(int dim1, int dim2, int dim3)
        {
            var arr = new T[dim1][][];
            for (int tt = 0; tt < dim1; tt++)
            {
                arr[tt] = new T[dim2][];
                for (int ll = 0; ll < dim2; ll++)
                {
                    arr[tt][ll] = new T[dim3];
                    Array.Clear(arr[tt][ll], 0, dim3);
                }
            }
            return arr;
        }

        /// <summary>
        /// Create and returns new one dimensional array, assigns the value for all dimension 1 elements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dim1"></param>
        /// <returns></returns>
        public static T[] Assign<T>(int dim1, T value)
        {
            // For a reference-type T, every slot holds the same object, so changing one element's
            // members shows through all of them.
            var arr = new T[dim1];
            for (int i = 0; i < dim1; i++)
            {
                arr[i] = value;
            }
            return arr;
        }

        /// <summary>
        /// Create and returns new two dimensional array, assigns the value for all dimension 1 and dimension2 elements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dim1"></param>
        /// <param name="dim2"></param>
        /// <returns></returns>
        public static T[][] Assign<T>(int dim1, int dim2, T value)
        {
            var arr = new T[dim1][];
            for (int i = 0; i < dim1; i++)
            {
                arr[i] = new T[dim2];
                for (int j = 0; j < dim2; j++)
                {
                    arr[i][j] = value;
                }
            }
            return arr;
        }

        /// <summary>
        /// Create and returns new three dimensional array, assigns the value for all dimension 1, dimension2 and dimension3 elements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dim1"></param>
        /// <param name="dim2"></param>
        /// <param name="dim3"></param>
        /// <returns></returns>
        public static T[][][] Assign<T>(int dim1, int dim2, int dim3, T value)
        {
            var arr = new T[dim1][][];
            for (int i = 0; i < dim1; i++)
            {
                arr[i] = new T[dim2][];
                for (int j = 0; j < dim2; j++)
                {
                    arr[i][j] = new T[dim3];
                    for (int k = 0; k < dim3; k++)
                    {
                        arr[i][j][k] = value;
                    }
                }
            }
            return arr;
        }

    }
}
