/*
 * Holds vertical profiles read from a text file and converts them to values per model layer. A
 * VerticalProfile maps a measured depth-value curve onto the layer mid-depths of one grid cell by
 * linear interpolation, clamping to the end values. VerticalProfileData reads all profiles,
 * collects interpolated copies chosen with AddUses, turns them into per-layer arrays with
 * PrepareUses, and then answers point queries per layer through Interpolate. AddUses, then
 * PrepareUses, must run before Interpolate returns anything but NaN.
 */
using EVRALIX.EFDC;
using EVRALIX.Common.Numerics;
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Data;
using EVRALIX.Common.Data.DataTypes;
using System.Linq;

namespace EVRALIX.EE
{
    /// <summary>
    /// One measured profile at location X, Y: Depth and Value are parallel arrays, and Layers holds
    /// the profile resampled to model layers.
    /// </summary>
    public class VerticalProfile
    {
        public string Name;
        public float X;
        public float Y;
        public int Count;
        public float[] Depth;
        public float[] Value;
        /// <summary>
        /// Indexed by layer k from 0 to KC-1; layers that were not computed stay NaN.
        /// </summary>
        public float[] Layers;

        /// <summary>
        /// Copies the name and location and deep-clones the three arrays, so later changes to the
        /// source profile leave this copy untouched; Count is not copied.
        /// </summary>
        public void GetSetting(VerticalProfile prof)
        {
            Name = prof.Name;
            X = prof.X;
            Y = prof.Y;
            Depth = DeepCopyByExpressionTrees.DeepClone(prof.Depth);
            Value = DeepCopyByExpressionTrees.DeepClone(prof.Value);
            Layers = DeepCopyByExpressionTrees.DeepClone(prof.Layers);
        }

        /// <summary>
        /// Resamples the profile onto the layers of cell L, working down from the surface layer
        /// KC-1 to the 1-based bottom layer KL.
        /// </summary>
        public void Interpolate(Grid grid, float depth, int L, int KC, int KL)
        {
            // On invalid arguments Layers keeps its previous content rather than being reset.
            if (L < 0 || KC <= 0 || KL < 0 || KL > KC)
                return;

            Layers = new float[KC];
            for (int k = 0; k < KC; k++)
                Layers[k] = float.NaN;

            float d, d0 = 0f, d1 = 0f;
            // With no measured data every layer stays NaN.
            if (Depth == null || Depth.Length == 0 || Value == null || Value.Length == 0)
                return;

            // d1 is the depth of the layer's midpoint below the surface: for layer thicknesses 1
            // then 2 from the top, d1 is 0.5 and then 1 + 1 = 2.
            for (int k = KC - 1; k >= KL - 1; k--)
            {
                d = grid.DZCK(L, k, depth);
                d1 = d0 + 0.5f * d;
                // Inside the measured depth range the value is interpolated; above or below it the
                // nearest end value is used, so no layer is extrapolated.
                if (d1 >= Depth.Min() && d1 <= Depth.Max())
                    Layers[k] = Interpolate(Depth, Value, d1);
                else if (d1 < Depth[0])
                    Layers[k] = Value[0];
                else if (d1 > Depth[Depth.Length - 1])
                    Layers[k] = Value[Value.Length - 1];
                d0 += d;
            }
        }

        /// <summary>
        /// Interpolate y(x) at "xi" using the collection array x[] and y[]
        /// </summary>
        /// <param name="xi"></param>
        /// <returns></returns>
        public static float Interpolate(float[] x, float[] y, float xi)
        {
            // Null arrays give 0, but an empty y or an x shorter than y gives NaN.
            if (x == null || y == null)
                return 0;

            int n = y.Length;
            if (n < 1 || x.Length < n)
                return float.NaN;

            if (n == 1)
                return y[0];

            int k = 0;

            // Beyond the far end, ascending or descending, the last segment is reused, so the
            // result is linear extrapolation.
            if ((xi > x[n - 1]) && (x[n - 1] > x[0]))   // for depth (y values is value of the depth)
                k = n - 2;
            else if ((xi < x[n - 1]) && (x[n - 1] < x[0])) // for coodinates format of x called from CXpoly and latpoly, (x[n-1]>x[0]) for yz section
                k = n - 2;
            else
            {
                // Finds the first segment that brackets xi in either direction; when none does, k
                // stays 0 and the first segment extrapolates.
                for (int i = 0; i < n - 1; i++)
                {
                    if ((xi >= x[i] && xi <= x[i + 1]) || (xi >= x[i + 1] && xi <= x[i]))  //for depth
                    {
                        k = i;
                        break;
                    }
                }
            }
            // Example: x = {0, 2, 4}, y = {10, 20, 30}, xi = 3 selects segment 1 and gives 20 +
            // (10 / 2) × 1 = 25.
            return y[k] + (y[k + 1] - y[k]) / (x[k + 1] - x[k]) * (xi - x[k]);
        }
    }

    /// <summary>
    /// Stores every profile read from file plus the interpolated copies selected for spatial
    /// interpolation.
    /// </summary>
    public class VerticalProfileData
    {
        protected string Name;
        protected List<VerticalProfile> m_profiles = new List<VerticalProfile>();
        /// <summary>
        /// Each entry is a snapshot whose Layers was computed for one cell.
        /// </summary>
        protected List<VerticalProfile> m_uses = new List<VerticalProfile>();
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Indexed [layer][use], so one layer's values across all uses can be passed to the 2D
        /// interpolator directly.
        /// </summary>
        protected float[][] m_Values;

        public List<VerticalProfile> Profiles { get => m_profiles; set => m_profiles = value; }

        public void ClearUses()
        {
            m_uses.Clear();
        }

        public void AddUses(VerticalProfile prof, Grid grid, Cell cell, int KC)
        {
            // Cell IDs are converted to a 0-based index; the profile is copied after interpolation
            // because its Layers is overwritten on the next call.
            prof.Interpolate(grid, cell.Depth, cell.ID - 1, KC, cell.KL);
            VerticalProfile p = new VerticalProfile();
            p.GetSetting(prof);
            m_uses.Add(p);
        }

        public void AddUses(VerticalProfile prof, Grid grid, int L, float depth)
        {
            // Computes every layer from 1 to KC for cell L at the given depth.
            prof.Interpolate(grid, depth, L, grid.KC, 1);
            VerticalProfile p = new VerticalProfile();
            p.GetSetting(prof);
            m_uses.Add(p);
        }

        public void PrepareUses()
        {
            int n = m_uses.Count;
            if (n == 0)
                return;
            
            // The layer count is taken from the first use, so every use must have at least that
            // many layers.
            int nLayers = m_uses[0].Layers.Length;
            m_X = new double[n];
            m_Y = new double[n];
            m_Values = new float[nLayers][];
            for(int nl = 0; nl < nLayers; nl++)
            {
                m_Values[nl] = new float[n];
                for (int i = 0; i < n; i++)
                    m_Values[nl][i] = m_uses[i].Layers[nl];
            }
            for (int i = 0; i < n; i++)
            {
                m_X[i] = m_uses[i].X;
                m_Y[i] = m_uses[i].Y;
            }
        }

        /// <summary>
        /// Interpolates layer k at point x, y from the prepared uses, passing NaN as the
        /// missing-value result along with the power and neighbour count.
        /// </summary>
        public float Interpolate(double x, double y, int k, double power, int neighbors)
        {
            if (m_Values == null)
                return float.NaN;
            return Interpolation2D.Interpolate_XYZ(x, y, m_X, m_Y, m_Values[k], float.NaN, power, neighbors);
        }

        /// <summary>
        /// Reads a title line, then for each profile a name line and a header of X, Y, point count
        /// n and an optional layout flag, followed by numbers.
        /// </summary>
        public void ReadFromFile(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return;

            string[] cols;
            string buffer = "";
            try
            {
                using System.IO.StreamReader reader = new System.IO.StreamReader(new System.IO.FileStream(fileName,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));

                this.Name = reader.ReadLine();
                while (!reader.EndOfStream)
                {
                    buffer = reader.ReadLine();
                    VerticalProfile prof = new VerticalProfile();
                    prof.Name = buffer;
                    // A name line that ends the file yields no profile.
                    if (reader.EndOfStream)
                        break;
                    buffer = reader.ReadLine();
                    // Columns may be separated by whitespace, commas or both.
                    cols = Regex.Split(buffer.Trim(), "[\\s,]+");

                    if (cols.Length > 2)
                    {
                        prof.X = Parse.ParseFlt(cols[0], prof.X);
                        prof.Y = Parse.ParseFlt(cols[1], prof.Y);
                        int n = Parse.ParseInt(cols[2], 0);
                        int foldType = 0;
                        if (cols.Length > 3)
                            int.TryParse(cols[3], out foldType);
                        prof.Count = n;
                        prof.Depth = new float[n];
                        prof.Value = new float[n];

                        List<float> values = new List<float>();
                        float v;
                        bool invalid = false;
                        // Reads lines until 2n numbers are collected; any token that is not a
                        // number, including the empty token of a blank line, stops reading.
                        while ((values.Count < 2 * n) && (!invalid) && !reader.EndOfStream)
                        {
                            buffer = reader.ReadLine();
                            cols = Regex.Split(buffer.Trim(), "[\\s,]+");
                            for (int i = 0; i < cols.Length; i++)
                            {
                                if (float.TryParse(cols[i], out v))
                                {
                                    values.Add(v);
                                }
                                else
                                {
                                    invalid = true;
                                    break;
                                }
                            }
                        }

                        // When fewer than 2n numbers were found, Depth and Value stay at length n
                        // filled with zeros.
                        if (values.Count >= 2 * n)
                        {
                            // Layout 0 lists all depths and then all values: with n = 3, "0 1 2 5
                            // 6 7" gives depths 0, 1, 2 and values 5, 6, 7.
                            if (foldType == 0)
                            {
                                for (int i = 0; i < prof.Count; i++)
                                {
                                    prof.Depth[i] = values[i];
                                    prof.Value[i] = values[i + n];
                                }
                            }
                            else
                            {
                                // Any other layout alternates depth and value, as in "0 5 1 6 2
                                // 7".
                                for (int i = 0; i < prof.Count; i++)
                                {
                                    prof.Depth[i] = values[2 * i];
                                    prof.Value[i] = values[2 * i + 1];
                                }
                            }
                        }
                    }

                    // The profile is added even when its header had fewer than three columns,
                    // leaving Depth and Value null.
                    m_profiles.Add(prof);
                }
            }
            catch (Exception excp)
            {
                // Any read error is reported with the file name, and the profiles read before the
                // error are kept.
                CommonLib.ShowReadWriteFileError(fileName, excp, true);
            }
        }
    }
}
