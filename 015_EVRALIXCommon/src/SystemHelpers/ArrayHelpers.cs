/*
 * Static helpers over plain arrays: a generic swap of two variables, a top-level copy of a jagged
 * float array, and an index sort that leaves its data unchanged and reports the order of its
 * elements instead. The methods keep no state.
 */
using System;

namespace EVRALIX.Common.SystemHelpers
{
    public static class ArrayHelpers
    {
        /// <summary>
        /// Swaps two references.
        /// </summary>
        /// <param name="lhs">left hand side.</param>
        /// <param name="rhs">right hand side.</param>
        public static void Swap<T>(ref T lhs, ref T rhs)
        {
            T temp = lhs;
            lhs = rhs;
            rhs = temp;
        }

        /// <summary>
        /// Create an array copy.
        /// </summary>
        /// <returns></returns>
        public static float[][][] CopyArray(float[][][] source)
        {
            var destination = new float[source.Length][][];
            // Array.Copy copies only the outer references, so destination shares every inner
            // float[][] with source and a write through one shows in the other; a null source
            // throws at source.Length.
            Array.Copy(source, destination, source.Length);
            return destination;
        }

        /// <summary>
        /// Sort from idx = 1:NDCHM
        /// </summary>
        /// <param name="XData"></param>
        /// <param name="NodeIndex"></param>
        public static void SortS_1D_Index(double[] XData, out int[] NodeIndex, bool bDescending = false)
        {
            int n = XData.Length;
            int step = n / 2;
            NodeIndex = new int[XData.Length];
            for (int dx = 0; dx < NodeIndex.Length; dx++)
            {
                NodeIndex[dx] = dx;
            }
            // Shell sort on the index array with positions counted from 1 (hence the -1 on each
            // access) and the gap halved each pass; for n of 0 or 1 the gap starts at 0 and the
            // identity order is returned. Example: XData {3,1,2} yields NodeIndex {1,2,0}.
            while (step >= 1)
            {
                for (int i = step + 1; i <= n; i++)
                {
                    int j = i - step;
                    int idx2 = NodeIndex[i - 1];
                    while (j > 0)
                    {
                        int idx1 = NodeIndex[j - 1];
                        if (XData[idx2] <= XData[idx1])
                        {
                            int k = j + step;
                            NodeIndex[k - 1] = idx1;
                            j -= step;
                        }
                        else
                        {
                            break;
                        }
                    }
                    {
                        int k = j + step;
                        NodeIndex[k - 1] = idx2;
                    }
                }
                step /= 2;
            }

            // Descending reverses the finished ascending order, so {1,2,0} becomes {0,2,1}.
            if (bDescending)
            {
                int[] temp = new int[n];
                for (int dx = 0; dx < n; dx++)
                {
                    temp[dx] = NodeIndex[dx];
                }
                int kx = n - 1;
                for (int dx = 0; dx < n; dx++)
                {
                    NodeIndex[dx] = temp[kx];
                    kx--;
                }
            }

        }



    }
}
