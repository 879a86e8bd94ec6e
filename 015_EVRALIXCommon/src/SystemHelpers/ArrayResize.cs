using System;
using System.Collections.Generic;
using Sentry;

namespace EVRALIX.Common.SystemHelpers
{
    public class ArrayResize
    {
        /// <summary>
        /// Resize a list
        /// </summary>
        /// <typeparam name="T">generic type</typeparam>
        /// <param name="data">data list</param>
        /// <param name="newSize">new size</param>
        public static void ResizeList<T>(List<T> data, int newSize)
        {
            // A null list is ignored. newSize must be non-negative, or RemoveRange throws.
            if (data == null) return;
            int nOldSize = data.Count;
            if (newSize < nOldSize)
            {
                data.RemoveRange(newSize, nOldSize - newSize);
            }
            else if (newSize > nOldSize)
            {
                // Ensure capacity
                if (newSize > data.Capacity)
                    data.Capacity = newSize;
                // Add new items
                T[] zeros = new T[newSize - nOldSize];
                // New slots hold default(T): zero for numbers, null for reference types.
                data.AddRange(zeros);
            }
        }

        public static void Resize1D<T>(ref T[] data, int newSize)
        {
            // Always allocates a new array, even when the size is unchanged. A null input yields
            // an all-default array, and extra old elements are dropped.
            T[] tempArray = new T[newSize];
            if (data != null)
            {
                int oldSize = data.GetLength(0);
                int numOfElementsToCopy = (oldSize > newSize) ? newSize : oldSize;
                Array.Copy(data, 0, tempArray, 0, numOfElementsToCopy);
            }
            data = tempArray;
        }
        /// <summary>
        /// Resizes 2-dimensional array of T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">original array</param>
        /// <param name="newRowCnt">New row count</param>
        /// <param name="newColCnt">New column count</param>
        public static void Resize2D<T>(ref T[,] original, int newRowCnt, int newColCnt)
        {
            // Array.Copy on a rectangular array works on its flattened row-major storage, so each
            // row starts at row * columnCount. Example: resizing 2x3 to 3x2 copies flat items 3..4
            // of the old array into 2..3 of the new one.
            T[,] destination = new T[newRowCnt, newColCnt];

            if (original != null && newRowCnt > 0 && newColCnt > 0)
            {
                int origRowCnt = original.GetLength(0);
                int origColCnt = original.GetLength(1);

                //calculate how many rows & columns are going to be copied
                int numRowsToCopy = (origRowCnt > newRowCnt) ? newRowCnt : origRowCnt;
                int numColsToCopy = (origColCnt > newColCnt) ? newColCnt : origColCnt;

                //copy row by row
                for (int i = 0; i < numRowsToCopy; i++)
                {
                    //calculate start positions of original & destination row offsets
                    int origRowOffset = i * (origColCnt);
                    int destRowOffset = i * (newColCnt);

                    //copy the row
                    Array.Copy(original, origRowOffset, destination, destRowOffset, numColsToCopy);
                }
            }
            // Always a new array. It is all default when original is null or either new dimension
            // is 0.
            original = destination;
        }

        public static void Resize2D<T>(ref T[][] data, int newRowCnt, int newColCnt)
        {
            T[][] tempArray = new T[newRowCnt][];
            for (int i = 0; i < newRowCnt; i++)
            {
                tempArray[i] = new T[newColCnt];
                Array.Clear(tempArray[i], 0, newColCnt);

                // Rows that are missing or null in data come out all default.
                if (data != null && i < data.Length && data[i] != null)
                {
                    int oldColSize = data[i].Length;
                    int numOfElementsToCopy = (oldColSize > newColCnt) ? newColCnt : oldColSize;
                    if (numOfElementsToCopy > 0)
                    {
                        Array.Copy(data[i], 0, tempArray[i], 0, numOfElementsToCopy);
                    }
                }
            }
            data = tempArray;
        }

        /// <summary>
        /// Resizes 3-dimensional array of T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">original array</param>
        /// <param name="newDim1">First Dimension</param>
        /// <param name="newDim2">Second Dimension</param>
        /// <param name="newDim3">Third Dimension</param>
        public static void Resize3D<T>(ref T[,,] original, int newDim1, int newDim2, int newDim3)
        {
            // Same flattened-offset scheme as the 2D overload: element (i,j,0) starts at (i*dim2 +
            // j)*dim3. Example: with original dims (2,3,4), (1,2,0) sits at (1*3+2)*4 = 20.
            T[,,] destination = new T[newDim1, newDim2, newDim3];

            if (original != null && newDim1 > 0 && newDim2 > 0 && newDim3 > 0)
            {
                int origDim1 = original.GetLength(0);
                int origDim2 = original.GetLength(1);
                int origDim3 = original.GetLength(2);

                //calculate how many rows & columns are going to be copied
                int numDim1ToCopy = (origDim1 > newDim1) ? newDim1 : origDim1;
                int numDim2ToCopy = (origDim2 > newDim2) ? newDim2 : origDim2;
                int numDim3ToCopy = (origDim3 > newDim3) ? newDim3 : origDim3;

                //copy row by row
                for (int i = 0; i < numDim1ToCopy; i++)
                {
                    for (int j = 0; j < numDim2ToCopy; j++)
                    {
                        int origDim2Offset = i * (origDim2) + j;
                        int destDim2Offset = i * (newDim2) + j;
                        int origDim3Offset = origDim2Offset * (origDim3);
                        int destDim3Offset = destDim2Offset * (newDim3);
                        Array.Copy(original, origDim3Offset, destination, destDim3Offset, numDim3ToCopy);
                    }

                }
            }
            original = destination;
        }

        /// <summary>
        /// 3D resize method that is used for MultiLayer controls and extension methods
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="data">3d data array</param>
        /// <param name="clsCnt">sediment class count</param>
        /// <param name="cellCnt">cell count</param>
        /// <param name="lyrCnt">layer count</param>
        public static void Resize3D<T>(ref T[][][] data, int clsCnt, int cellCnt, int lyrCnt)
        {
            try
            {
                // A cellCnt below 1 leaves data as it was, including null.
                if (cellCnt < 1)
                {
                    return;
                }

                int d1 = 0;
                int d2 = 0;
                int d3 = 0;
                if (data != null)
                {
                    d1 = data.Length;
                    if (d1 > 0 && data[0] != null)
                    {
                        d2 = data[0].Length;
                        if (d2 > 0 && data[0][0] != null)
                        {
                            d3 = data[0][0].Length;
                        }
                    }
                }

                // The shape check looks only at data[0] and data[0][0]. When those match, the
                // array is returned unchanged without checking the other rows.
                if (d1 != 0 && d2 != 0 && d3 != 0
                    && d1 == clsCnt && d2 == cellCnt && d3 == lyrCnt)
                {
                    return;
                }
                var tempArray = new T[clsCnt][][];
                //resize the var
                for (int i = 0; i < clsCnt; i++)
                {
                    tempArray[i] = new T[cellCnt][];
                    for (int j = 0; j < cellCnt; j++)
                    {
                        tempArray[i][j] = new T[lyrCnt];
                        Array.Clear(tempArray[i][j], 0, lyrCnt);

                        // Missing or null entries come out all default; surviving layers are
                        // truncated to lyrCnt.
                        if (data != null && i < data.Length && data[i] != null
                            && j < data[i].Length && data[i][j] != null)
                        {
                            int oldColSize = data[i][j].Length;
                            int numOfElementsToCopy = (oldColSize > lyrCnt) ? lyrCnt : oldColSize;
                            if (numOfElementsToCopy > 0)
                            {
                                Array.Copy(data[i][j], 0, tempArray[i][j], 0, numOfElementsToCopy);
                            }

                        }
                    }
                }
                // Assigned last, so any exception (for example a negative count) leaves data
                // unchanged; the catch only reports it to Sentry.
                data = tempArray;
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }

        }


        /// <summary>
        /// This is the resize for the bed data layer from the layer editor in QAQC section
        /// Needs to be a 3D Transformation based on pervious
        /// </summary>
        public static void Resize3DBedLay<T>(ref T[][][] data, int clsCnt, int cellCnt, int lyrCnt)
        {
            try
            {
                if (cellCnt < 1)
                {
                    return;
                }

                int d1 = 0;
                int d2 = 0;
                int d3 = 0;
                if (data != null)
                {
                    d1 = data.Length;
                    if (d1 > 0 && data[0] != null)
                    {
                        d2 = data[0].Length;
                        if (d2 > 0 && data[0][0] != null)
                        {
                            d3 = data[0][0].Length;
                        }
                    }
                }

                if (d1 != 0 && d2 != 0 && d3 != 0
                    && d1 == clsCnt && d2 == cellCnt && d3 == lyrCnt)
                {
                    return;
                }
                var tempArray = new T[clsCnt][][];
                //resize the var
                for (int i = 0; i < clsCnt; i++)
                {
                    tempArray[i] = new T[cellCnt][];
                    for (int j = 0; j < cellCnt; j++)
                    {
                        tempArray[i][j] = new T[lyrCnt];
                        Array.Clear(tempArray[i][j], 0, lyrCnt);

                        // Here every data[i][j] within range must be non-null. A null entry
                        // raises, which the catch reports to Sentry, and data keeps its old value.
                        if (data != null && i < data.Length && data[i] != null
                            && j < data[i].Length)
                        {
                            int oldColSize = data[i][j].Length;
                            int numOfElementsToCopy = (oldColSize > lyrCnt) ? lyrCnt : oldColSize;
                            if (numOfElementsToCopy > 0)
                            {
                                Array.Copy(data[i][j], 0, tempArray[i][j], 0, numOfElementsToCopy);
                            }

                        }
                    }
                }
                data = tempArray;
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }
        }

        /// <summary>
        /// 4D resize methode that is used for MultiLayer time series controls and extension methods
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="clsCnt"></param>
        /// <param name="cellCnt"></param>
        /// <param name="lyrCnt"></param>
        public static void Resize4D<T>(ref T[][][][] data, int timeCnt, int clsCnt, int cellCnt, int lyrCnt)
        {
            // Existing contents are discarded. Every layer slot starts null, so ChangeLayer
            // allocates a default-filled array of lyrCnt.
            data = new T[timeCnt][][][];
            for (int n = 0; n < timeCnt; n++)
            {
                data[n] = new T[clsCnt][][];
                for (int i = 0; i < clsCnt; i++)
                {
                    data[n][i] = new T[cellCnt][];
                    for (int j = 0; j < cellCnt; j++)
                    {
                        ChangeLayer(ref data[n][i][j], lyrCnt);
                    }
                }
            }

        }

        /// <summary>
        /// When the length changes, every new slot is set to the mean of the old values as doubles.
        /// Example: {2,4} resized to 3 layers gives {3,3,3}. A null array simply becomes
        /// default-filled.
        /// </summary>
        private static void ChangeLayer<T>(ref T[] data, int lyrCnt)
        {
            int nOldLyrCount = 0;
            double defaultValue = 0d;
            if (data == null)
            {
                data = new T[lyrCnt];
            }
            else if (data.Length != lyrCnt)
            {
                nOldLyrCount = data.Length;
                for (int i = 0; i < nOldLyrCount; i++)
                {
                    try
                    {
                        // Values that cannot convert add nothing but still count in the divisor.
                        defaultValue += Convert.ToDouble(data[i]);
                    }
                    catch
                    {
                    }
                }
                if (nOldLyrCount > 0)
                {
                    defaultValue /= nOldLyrCount;
                }
            }
            //resize the var
            if (data.Length != lyrCnt)
            {
                data = new T[lyrCnt];
                if (nOldLyrCount > 0)
                {
                    for (int i = 0; i < lyrCnt; i++)
                    {
                        try
                        {
                            // If the mean cannot convert back to T, that slot stays default.
                            data[i] = (T)Convert.ChangeType(defaultValue, typeof(T));
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    Array.Clear(data, 0, lyrCnt);
                }
            }
        }

        /// <summary>
        /// The memory the program holds now, in KB: the reading taken before a resize.
        /// </summary>
        public static double GetKB()
        {
            return GC.GetTotalMemory(false) / 1024.0;
        }

        /// <summary>
        /// Writes how much memory the resize of the named array took since the reading t0 (KB).
        /// </summary>
        public static void CalcKB(double t0, string name)
        {
            System.Diagnostics.Debug.WriteLine(string.Format("{0}: {1:0.0} KB", name, GetKB() - t0));
        }

        /// <summary>
        /// New 1D clear array methode
        /// </summary>
        /// <typeparam name="T">arbitrary type</typeparam>
        /// <param name="dim1">dimension 1</param>
        public static T[] New<T>(int dim1)
        {
            T[] data = new T[dim1];
            Array.Clear(data, 0, dim1);
            return data;
        }
        /// <summary>
        /// New 2D clear array methode
        /// </summary>
        /// <typeparam name="T">arbitrary type</typeparam>
        /// <param name="dim1">dimension 1</param>
        /// <param name="dim2">dimension 2</param>
        public static T[][] New<T>(int dim1, int dim2)
        {
            T[][] data = new T[dim1][];
            for (int i = 0; i < dim1; i++)
            {
                data[i] = new T[dim2];
                Array.Clear(data[i], 0, dim2);
            }
            return data;
        }

        /// <summary>
        /// New 3D clear array methode
        /// </summary>
        /// <typeparam name="T">arbitrary type</typeparam>
        /// <param name="dim1">dimension 1</param>
        /// <param name="dim2">dimension 2</param>
        /// <param name="dim3">dimension 3</param>
        public static T[][][] New<T>(int dim1, int dim2, int dim3)
        {
            T[][][] data = new T[dim1][][];
            for (int i = 0; i < dim1; i++)
            {
                data[i] = new T[dim2][];
                for (int j = 0; j < dim2; j++)
                {
                    data[i][j] = new T[dim3];
                    Array.Clear(data[i][j], 0, dim3);
                }
            }
            return data;
        }

        /// <summary>
        /// New 2D and 3D clear float arrays, the form the parameter classes call without a type.
        /// </summary>
        public static float[][] New(int dim1, int dim2) => New<float>(dim1, dim2);
        public static float[][][] New(int dim1, int dim2, int dim3) => New<float>(dim1, dim2, dim3);

        /// <summary>
        /// New 1D assigned array methode
        /// </summary>
        /// <typeparam name="T">arbitrary type</typeparam>
        /// <param name="dim1">dimension 1</param>
        /// <param name="value">default value</param>
        public static T[] Assign<T>(int dim1, T value)
        {
            // For a reference type T, every slot refers to the same value object.
            T[] data = new T[dim1];
            for (int i = 0; i < dim1; i++)
            {
                data[i] = value;
            }
            return data;
        }
        /// <summary>
        /// New 2D assigned array methode
        /// </summary>
        /// <typeparam name="T">arbitrary type</typeparam>
        /// <param name="dim1">dimension 1</param>
        /// <param name="dim2">dimension 2</param>
        /// <param name="value">default value</param>
        public static T[][] Assign<T>(int dim1, int dim2, T value)
        {
            T[][] data = new T[dim1][];
            for (int i = 0; i < dim1; i++)
            {
                data[i] = new T[dim2];
                for (int j = 0; j < dim2; j++)
                {
                    data[i][j] = value;
                }
            }
            return data;
        }
        /// <summary>
        /// New 3D assigned array methode
        /// </summary>
        /// <typeparam name="T">arbitrary type</typeparam>
        /// <param name="dim1">dimension 1</param>
        /// <param name="dim2">dimension 2</param>
        /// <param name="dim3">dimension 3</param>
        /// <param name="value">default value</param>
        public static T[][][] Assign<T>(int dim1, int dim2, int dim3, T value)
        {
            T[][][] data = new T[dim1][][];
            for (int i = 0; i < dim1; i++)
            {
                data[i] = new T[dim2][];
                for (int j = 0; j < dim2; j++)
                {
                    data[i][j] = new T[dim3];
                    for (int k = 0; k < dim3; k++)
                    {
                        data[i][j][k] = value;
                    }
                }
            }
            return data;
        }




    }
}
