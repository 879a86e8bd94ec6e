/*
 * Holds a block layout of the grid: NH column widths and NV row heights in cells, one flag per
 * block whose positive entries give ND, the chosen method and an optional cut decomposition. The
 * string list properties round-trip the lists as comma-separated text. Transpose and the rotations
 * build a new layout and hand it to the grid through UpdateDecomp, while the flips reverse lists
 * in place. LoadJSON fills this instance from a file before calling MPI_CutDecomposer.Regenerate.
 */
namespace EVRALIX.EFDC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EVRALIX.Data;
    using EVRALIX.Data.InputDataModels.Decomposition;
    using Newtonsoft.Json;
    using static MPI_CutDecomposer;

    public class Decomposition
    {
        protected Grid m_grid;
        protected int m_N;

        public int NH { get; set; }
        public int NV { get; set; }
        public int ND { get; set; }
        public List<int> Widths { get; set; }
        public List<int> Heights { get; set; }
        public List<int> Flags { get; set; }

        public List<int> Cells;

        public DecompositionMethod Method { get; set; }

        public CutDecomposition Cut { get; set; }

        /// <summary>
        /// Newtonsoft skips this property, so the grid is neither written to nor read from the
        /// decomposition JSON.
        /// </summary>
        [JsonIgnore]
        public Grid Grid
        {
            get
            {
                return m_grid;
            }
        }

        public Decomposition(Grid grid)
        {
            m_grid = grid;
            NH = 1;
            NV = 1;
            ND = 1;
            Widths = new List<int>();
            Heights = new List<int>();
            Flags = new List<int>();
        }

        /// <summary>
        /// Resets to a single block covering the whole grid: Widths [IC], Heights [JC], Flags [1].
        /// Width or height lists that are null stay null.
        /// </summary>
        public void Init()
        {
            NH = 1;
            NV = 1;
            ND = 1;
            if (Widths != null)
            {
                Widths.Clear();
            }
            if (Heights != null)
            {
                Heights.Clear();
            }
            Flags.Clear();

            if (Widths != null)
            {
                Widths.Add(m_grid.IC);
            }
            if (Heights != null)
            {
                Heights.Add(m_grid.JC);
            }
            Flags.Add(1);
        }

        /// <summary>
        /// Once non-zero the value sticks: NH = 3 and NV = 2 give 6 on first read, later changes to
        /// NH or NV leave it at 6, and setting 0 makes the next read recompute.
        /// </summary>
        public int TotalCuts
        {
            get
            {
                if (m_N == 0)
                {
                    m_N = NH * NV;
                }
                return m_N;
            }
            set
            {
                m_N = value;
            }
        }

        public string WidthList
        {
            get
            {
                return GetList(Widths);
            }
            set
            {
                Widths = SetList(value);
                NH = Widths != null ? Widths.Count : 1;
            }
        }

        public string HeightList
        {
            get
            {
                return GetList(Heights);
            }
            set
            {
                Heights = SetList(value);
                NV = Heights != null ? Heights.Count : 1;
            }
        }

        public string FlagList
        {
            get
            {
                return GetList(Flags);
            }
            set
            {
                // Unlike the width and height setters, a null or empty string gives an empty list
                // here rather than null.
                Flags = SetList(value) ?? new List<int>();

                // Only positive flags count: "1, 0, 1, 1" gives ND = 3.
                ND = Flags.Where(v => v > 0).Count();
            }
        }

        private string GetList(List<int> values)
        {
            if (values == null || values.Count == 0)
            {
                return "";
            }

            var count = values.Count;
            string[] s = new string[count];
            for (int i = 0; i < count; i++)
            {
                s[i] = values[i].ToString();
            }

            return String.Join(", ", s);
        }

        private List<int> SetList(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            var list = new List<int>();

            // Tokens that fail to parse are dropped: "10, 12,x, 8" yields [10, 12, 8], so NH or NV
            // comes out as 3.
            var tokens = value.Split(',');
            for (int i = 0; i < tokens.Length; i++)
            {
                int j = 0;

                if (Int32.TryParse(tokens[i].Trim(), out j))
                {
                    list.Add(j);
                }
            }

            return list;
        }

        public bool IsValid(int total)
        {
            return Widths != null && NH == Widths.Count && Heights != null && Heights.Count == NV;
        }
        /// <summary>
        /// Widths must add up to IC and Heights to JC, e.g. widths 40, 60 for IC = 100.
        /// </summary>
        public bool IsValid(int ic, int jc)
        {
            return Widths != null && Widths.Sum() == ic && Heights != null && Heights.Sum() == jc;
        }

        public void UpdateGrid()
        {
            if (m_grid != null)
            {
                m_grid.UpdateDecomp(this);
            }
        }

        /// <summary>
        /// Builds a fresh decomposition with counts and lists swapped and gives it to the grid;
        /// this instance keeps its own lists, but its Cut is transposed in place and shared by
        /// reference with the new one.
        /// </summary>
        public void TransposeIJ()
        {
            var d = new Decomposition(m_grid);

            d.NH = NV;
            d.NV = NH;
            d.ND = ND;

            d.Widths.Clear();
            d.Widths.AddRange(Heights);
            d.Heights.Clear();
            d.Heights.AddRange(Widths);
            d.Method = Method;
            Cut?.Transpose();
            d.Cut = Cut;

            m_grid.UpdateDecomp(d);
        }

        public void FlipI()
        {
            Widths.Reverse();
            Cut?.FlipI(m_grid.IC);
        }

        public void FlipJ()
        {
            Heights.Reverse();
            Cut?.FlipJ(m_grid.JC);
        }

        /// <summary>
        /// New widths are the old heights in order and new heights the old widths reversed: widths
        /// [4, 6] with heights [3, 5, 2] become widths [3, 5, 2] and heights [6, 4]. The cut is
        /// transposed, then flipped in J.
        /// </summary>
        public void RotateCW()
        {
            var d = new Decomposition(m_grid);

            d.NH = NV;
            d.NV = NH;
            d.ND = ND;

            d.Widths.Clear();
            d.Widths.AddRange(Heights);
            d.Heights.Clear();
            d.Heights.AddRange(Widths);
            d.Heights.Reverse();
            d.Method = Method;
            Cut?.Transpose();
            Cut?.FlipJ(m_grid.JC);
            d.Cut = Cut;

            m_grid.UpdateDecomp(d);
        }

        /// <summary>
        /// The same input gives widths [2, 5, 3] and heights [4, 6] here; the cut is transposed,
        /// then flipped in I.
        /// </summary>
        public void RotateCCW()
        {
            var d = new Decomposition(m_grid);

            d.NH = NV;
            d.NV = NH;
            d.ND = ND;

            d.Widths.Clear();
            d.Widths.AddRange(Heights);
            d.Heights.Clear();
            d.Heights.AddRange(Widths);
            d.Widths.Reverse();
            d.Method = Method;
            Cut?.Transpose();
            Cut?.FlipI(m_grid.IC);
            d.Cut = Cut;

            m_grid.UpdateDecomp(d);
        }

        /// <summary>
        /// A null load leaves this instance as it was and returns false. Otherwise the loaded lists
        /// are adopted by reference and Regenerate runs last, once every field is in place.
        /// </summary>
        public bool LoadJSON(string fileName)
        {
            bool loaded = false;
            Decomposition decomp = DecompInput.LoadDecompJSON(fileName);

            if (decomp != null)
            {
                NH = decomp.NH;
                NV = decomp.NV;
                ND = decomp.ND;
                Widths = decomp.Widths;
                Heights = decomp.Heights;
                Flags = decomp.Flags;
                Method = decomp.Method;
                Cut = decomp.Cut;
                MPI_CutDecomposer.Regenerate(m_grid, this, true);
                loaded = true;
            }

            return loaded;
        }
    }
}
