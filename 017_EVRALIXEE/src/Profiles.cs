/*
 * Reads vertical depth–value profiles with x,y positions from a text file, projects each onto the
 * layers of a model grid cell, and interpolates the layered values horizontally.
 * VerticalProfileData.ReadFromFile fills the profile list. Each AddUses call interpolates a
 * profile onto one cell's layer midpoints and stores a new VerticalProfile filled through
 * GetSetting. PrepareUses turns those stored profiles into one value column per layer, plus their
 * coordinates. Interpolate(x, y, k, ...) then hands one layer's column to a 2D interpolation
 * routine, so it returns NaN until PrepareUses has built its arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    /// <summary>
    /// profile that contains depth vs. value and spatial x,y location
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
        /// One value per model layer; index KC-1 is the top layer, because the projection starts
        /// its depth sum at 0 there.
        /// </summary>
        public float[] Layers;

        /// <summary>
        /// Takes name, position and the three arrays from prof, the arrays through DeepClone; Count
        /// is left as it was.
        /// </summary>
        public void GetSetting(VerticalProfile prof)
        {
            this.Name = prof.Name;
            this.X = prof.X;
            this.Y = prof.Y;
            this.Depth = prof.Depth.DeepClone();
            this.Value = prof.Value.DeepClone();
            this.Layers = prof.Layers.DeepClone();
        }

        /// <summary>
        /// project vertical profile onto EFDC model layers
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="depth"></param>
        /// <param name="L"></param>
        /// <param name="KC"></param>
        /// <param name="KL"></param>
        public void Interpolate(EFDC.Grid grid, float depth, int L, int KC, int KL) 
        {
            // On invalid indices Layers keeps whatever it held before.
            if (L < 0 || KC <= 0 || KL < 0 || KL > KC) return;
            // Every layer starts as NaN, so layers below KL-1, and all layers when there is no
            // depth data, stay NaN.
            Layers = new float[KC];
            for (int k = 0; k < KC; k++) {
                Layers[k] = float.NaN;
            }

            float hkc = 0, sigm = 0;
            float hkb = 0;
            if (Depth == null || Depth.Length == 0 || Value == null || Value.Length == 0) return;
            // Walks from the top layer down, with hkb holding the thickness above layer kk, so
            // sigm is the depth of the layer's midpoint. Thicknesses 1 then 2 give sigm 0.5 for
            // the top layer and 1 + 1 = 2 for the next.
            for (int kk = KC - 1; kk >= KL-1; kk--) {
                hkc = grid.DZCK(L, kk, depth);
                sigm = hkb + 0.5f * hkc;
                if (sigm >= Depth.Min() && sigm <= Depth.Max()) {
                    Layers[kk] = Interpolate(Depth, Value, sigm);
                } else {
                    // Outside the sampled depths the nearest end value is held constant instead of
                    // extrapolated.
                    if (sigm < Depth[0]) {
                        Layers[kk] = Value[0];
                    } else if (sigm > Depth[Depth.Length - 1]) {
                        Layers[kk] = Value[Value.Length - 1];
                    }
                }
                hkb += hkc;
            }
        }

        /// <summary>
        /// Linear interpolation of y at xi over the first y.Length points of x, which may be
        /// ascending or descending. Null arrays give 0, an empty y or a shorter x gives NaN, and a
        /// single point gives that value.
        /// </summary>
        public static float Interpolate(float[] x, float[] y, float xi) {
            if (x == null || y == null) return 0;
            int len_y = y.Length;
            if (len_y < 1) return float.NaN;
            if (x.Length < len_y) return float.NaN;
            if (len_y == 1) return y[0];

            int idx = 0;
            // A point past the last x, in the direction the sequence runs, extrapolates along the
            // last segment. A point before the first x matches no segment, so idx stays 0 and the
            // first segment is extrapolated.
            if ((xi > x[len_y - 1] && x[len_y - 1] > x[0]) || (xi < x[len_y - 1] && x[len_y - 1] < x[0])) {
                idx = len_y - 2;
            } else {
                for (int i = 0; i < len_y - 1; i++) {
                    if (xi >= x[i] && xi <= x[i + 1] || xi >= x[i + 1] && xi <= x[i]) {
                        idx = i;
                        break;
                    }
                }
            }
            // With x = {0, 10}, y = {20, 10} and xi = 4: 20 + (-10/10)·4 = 16. Equal x values on
            // the chosen segment divide by zero and give infinity or NaN.
            float yi = y[idx] + (y[idx + 1] - y[idx]) / (x[idx + 1] - x[idx]) * (xi - x[idx]);
            return yi;
        }
    }

    public class VerticalProfileData
    {
        protected string Name;
        protected List<VerticalProfile> m_profiles = new List<VerticalProfile>();
        /// <summary>
        /// Profiles already projected onto cell layers, collected by AddUses for PrepareUses.
        /// </summary>
        protected List<VerticalProfile> m_uses = new List<VerticalProfile>();
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Indexed [layer][use], so each row lines up with m_X and m_Y.
        /// </summary>
        protected float[][] m_Values;

        public List<VerticalProfile> Profiles {
            get {
                return m_profiles;
            }
            set {
                m_profiles = value;
            }
        }

        public int Count { 
            get {
                return m_profiles.Count;
            }
        }

        public void ClearUses()
        {
            m_uses.Clear();
        }

        /// <summary>
        /// Overwrites prof.Layers as well as storing the new profile; the layer index is cell.ID -
        /// 1, and the bottom layer is cell.KL.
        /// </summary>
        public void AddUses(VerticalProfile prof, EFDC.Grid grid, EFDC.Cell cell, int KC)
        {
            prof.Interpolate(grid, cell.Depth, cell.ID - 1, KC, cell.KL);
            VerticalProfile tmp = new VerticalProfile();
            tmp.GetSetting(prof);
            m_uses.Add(tmp);
        }

        public void AddUses(VerticalProfile prof, EFDC.Grid grid, int L, float depth)
        {
            // A bottom layer of 1 fills all grid.KC layers.
            prof.Interpolate(grid, depth, L, grid.KC, 1);
            VerticalProfile tmp = new VerticalProfile();
            tmp.GetSetting(prof);
            m_uses.Add(tmp);
        }

        /// <summary>
        /// The layer count comes from the first stored profile, so every stored profile needs at
        /// least that many layers. With no stored profiles, arrays from an earlier call stay as
        /// they are.
        /// </summary>
        public void PrepareUses()
        {
            int cnt = m_uses.Count;
            if (cnt == 0) return;
            int layers = m_uses[0].Layers.Length;
            m_X = new double[cnt];
            m_Y = new double[cnt];
            m_Values = new float[layers][];
            for (int i = 0; i < layers; i++) {
                m_Values[i] = new float[cnt];
                for (int j = 0; j < cnt; j++) {
                    m_Values[i][j] = m_uses[j].Layers[i];
                }
            }
            for (int i = 0; i < cnt; i++) {
                m_X[i] = m_uses[i].X;
                m_Y[i] = m_uses[i].Y;
            }
        }

        public float Interpolate(double x, double y, int k, double power, int neighbors) {
            if (m_Values == null) return float.NaN;
            return EVRALIX.Common.Numerical.Interpolation2D.Interpolate_XYZ(x, y, m_X, m_Y, m_Values[k], float.NaN, power, neighbors);
        }

        /// <summary>
        /// Read profiles from .txt file
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadFromFile(string fileName) 
        {
            // A missing file is skipped silently; profiles read are appended to the existing list.
            if (!File.Exists(fileName)) return;
            string[] str;
            string txt = "";
            try {
                float v;
                StreamReader sr;
                using (sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    Name = sr.ReadLine();
                    while (!sr.EndOfStream) {
                        txt = sr.ReadLine();    // actually this is the profile name
                        VerticalProfile prof = new VerticalProfile();
                        prof.Name = txt;
                        // A name on the final line is dropped without adding a profile.
                        if (sr.EndOfStream) break;

                        txt = sr.ReadLine();    // X,Y values
                        str = Regex.Split(txt.Trim(), @"[\s,]+");
                        // The header needs at least X, Y and a count; otherwise the profile is
                        // added with null Depth and Value.
                        if (str.Length > 2) {
                            prof.X = EVRALIX.Common.Utilities.ParseFlt(str[0], prof.X);
                            prof.Y = EVRALIX.Common.Utilities.ParseFlt(str[1], prof.Y);
                            int count = EVRALIX.Common.Utilities.ParseInt(str[2], 0, "");
                            int depth_label = 0;
                            // An optional fourth number picks the data layout; it stays 0 if
                            // absent or unparsable.
                            if (str.Length > 3) {
                                int.TryParse(str[3], out depth_label);
                            }
                            prof.Count = count;
                            prof.Depth = new float[count];
                            prof.Value = new float[count];
                            List<float> lst = new List<float>();
                            bool is_break = false;
                            // Gathers numbers across lines until 2·count are read, a non-numeric
                            // token appears, or the file ends. The line holding that token is
                            // consumed, and extra numbers on the last line are ignored.
                            while (lst.Count < 2 * count && !is_break && !sr.EndOfStream) {
                                txt = sr.ReadLine();
                                str = Regex.Split(txt.Trim(), @"[\s,]+");
                                for (int i = 0; i < str.Length; i++) {
                                    if (float.TryParse(str[i], out v)) {
                                        lst.Add(v);
                                    } else {
                                        is_break= true;
                                        break;
                                    }
                                }
                            }
                            // With too few numbers, Depth and Value remain zero-filled arrays of
                            // length count.
                            if (lst.Count >= 2 * count) {
                                // For count 3, layout 0 expects "0 1 2" then "5 6 7"; any other
                                // layout expects pairs "0 5 1 6 2 7". Both give depths 0,1,2 and
                                // values 5,6,7.
                                if (depth_label == 0) {
                                    for (int i = 0; i < prof.Count; i++) {
                                        prof.Depth[i] = lst[i];
                                        prof.Value[i] = lst[i + count];
                                    }
                                } else {
                                    for (int i = 0; i < prof.Count; i++) {
                                        prof.Depth[i] = lst[2 * i];
                                        prof.Value[i] = lst[2 * i + 1];
                                    }
                                }
                            }
                        }
                        m_profiles.Add(prof);
                    }
                }
            } catch (Exception ex) {
                // Profiles read before the failure stay in the list.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

    }
}
