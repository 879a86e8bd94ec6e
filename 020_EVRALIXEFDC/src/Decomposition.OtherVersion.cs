using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{    
    // Cell Decomposition class
    public class Decomposition   
    {        
        protected Grid m_grid = null; 
        /// <summary>
        /// Cache behind TotalCuts; zero means it has not been computed yet.
        /// </summary>
        protected int m_N = 0; //number of cells in list;
        public List<int> Cells; // added for this app to list used for plotting.   

        /// <summary>
        /// Counts start at one and the lists start empty; Init fills the lists from the grid's
        /// size.
        /// </summary>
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
        /// The null checks are needed because the list-text setters store null for empty text. With
        /// IC 10 and JC 8, this leaves Widths [10], Heights [8] and Flags [1].
        /// </summary>
        public void Init()
        {      
            NH = 1;
            NV = 1;
            ND = 1;
            if(Widths != null)
                Widths.Clear();
            if(Heights != null)
                Heights.Clear();
            if (Flags != null)
                Flags.Clear();         
            if (Widths != null)
                Widths.Add(m_grid.IC); // Default value for width is the size of IC
            if(Heights != null)
                Heights.Add(m_grid.JC); // Default value for height is the size of JC
            if (Flags != null)
                Flags.Add(1);          
        }

        /// <summary>
        /// Number of H or I cuts (for simple regular cuts).
        /// </summary>
        public int NH { get; set; }

        /// <summary>
        /// Number of V or J cuts (for simple regular cuts).
        /// </summary>
        public int NV { get; set; }

        /// <summary>
        /// Number of decomposed cells (should equal NH*NV assuming no flags set to zero).
        /// </summary>
        public int ND { get; set; }
        
        /// <summary>
        /// List of horizontal cuts (for irregular cells).
        /// </summary>
        public List<int> Widths { get; set; }

        /// <summary>
        /// List of vertical cuts (for irregular cells).
        /// </summary>
        public List<int> Heights { get; set; }

        public List<int> Flags { get; set; }
  
        /// <summary>
        /// The first read with m_N at zero stores NH*NV, so NH 3 and NV 2 give 6. That value is
        /// kept even if NH or NV change later, until the setter assigns 0 or a new value.
        /// </summary>
        public int TotalCuts // should be the same as NC unless a flag value is set to zero.
        {
            get
            {                
                if(m_N == 0)
                    m_N = NH*NV;   
                return m_N;
            }
            set => m_N = value;
        }

        public string WidthList
        {
            get { return GetList(Widths); }
            // For example, "4, 3, 3" gives Widths [4, 3, 3] and NH 3, while empty text gives null
            // Widths and NH 1.
            set
            {
                Widths = SetList(value);
                NH = (Widths != null) ? Widths.Count : 1;
            }
        }
        public string HeightList
        {
            get { return GetList(Heights); }
            set
            {
                Heights = SetList(value);
                NV = (Heights != null) ? Heights.Count : 1;
            }
        }   
        public string FlagList
        {
            get { return GetList(Flags); }
            // Only positive flags count, so "1, 0, 1, 1" gives ND 3; empty text gives null Flags
            // and ND 1.
            set 
            { 
                Flags = SetList(value);
                ND = (Flags != null) ? Flags.Where(v => v > 0).Count() : 1;
            }
        }
        private string GetList(List<int> values)
        {
            if (values == null || values.Count == 0)
                return "";
            int n = values.Count;
            string[] words = new string[n];
            for (int i = 0; i < n; i++)
            {
                words[i] = values[i].ToString();
            }

            return string.Join(", ", words);
        }  
        /// <summary>
        /// Empty text yields null rather than an empty list. Entries that don't parse as integers
        /// are dropped, so "4, x, 3" gives [4, 3].
        /// </summary>
        private List<int> SetList(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            List<int> values = new List<int>();
            string[] words = value.Split(',');
            for (int i = 0; i < words.Length; i++)
            {
                int v = 0;
                if (int.TryParse(words[i].Trim(), out v))
                {
                    values.Add(v);   
                }
            }
            return values;
        }

        /// <summary>
        /// Passes only when both lists exist and their counts match NH and NV; block sizes are not
        /// checked here.
        /// </summary>
        public bool IsValid(int total)
        {
            bool valid = true;

            if (Widths == null || NH != Widths.Count)
                valid = false;

            if (Heights == null || Heights.Count != NV)
                valid = false;

            return valid;
        }
        /// <summary>
        /// Checks that the block sizes add up to the grid size: Widths [4, 3, 3] passes for an ic
        /// of 10. A null list fails.
        /// </summary>
        public bool IsValid(int ic, int jc)
        {
            bool valid = true;

            if (Widths == null || Widths.Sum() != ic)
                valid = false;

            if (Heights == null || Heights.Sum() != jc)
                valid = false;

            return valid;
        }

        public void UpdateGrid()
        {
            //update grid colors, areas, neighbors.
            if (m_grid != null)
                m_grid.UpdateDecomp(this);
        }
        public void TransposeIJ() // flip I and J indices
        {            
            Decomposition tmp = new Decomposition(m_grid);
            tmp.NH = this.NV;
            tmp.NV = this.NH;
            tmp.ND = this.ND;

            tmp.Widths.Clear();
            tmp.Widths.AddRange(this.Heights);
            tmp.Heights.Clear();
            tmp.Heights.AddRange(this.Widths);

            m_grid.UpdateDecomp(tmp);
        }
        /// <summary>
        /// Reverses the list in place without telling the grid; UpdateGrid pushes the change.
        /// </summary>
        public void FlipI()
        {
            Widths.Reverse();            
        }
        public void FlipJ()
        {
            Heights.Reverse();       
        }

        /// <summary>
        /// With Widths [4, 6] and Heights [2, 3, 5], the grid receives Widths [2, 3, 5] and Heights
        /// [6, 4].
        /// </summary>
        public void RotateCW()
        {
            Decomposition tmp = new Decomposition(m_grid);
            tmp.NH = this.NV;
            tmp.NV = this.NH;
            tmp.ND = this.ND;

            tmp.Widths.Clear();
            tmp.Widths.AddRange(this.Heights);
            tmp.Heights.Clear();
            tmp.Heights.AddRange(this.Widths);
            tmp.Heights.Reverse();
            m_grid.UpdateDecomp(tmp);
        }
        /// <summary>
        /// Makes the same swap as RotateCW but reverses the new Widths instead, so the RotateCW
        /// example gives Widths [5, 3, 2] and Heights [4, 6].
        /// </summary>
        public void RotateCCW()
        {
            Decomposition tmp = new Decomposition(m_grid);
            tmp.NH = this.NV;
            tmp.NV = this.NH;
            tmp.ND = this.ND;

            tmp.Widths.Clear();
            tmp.Widths.AddRange(this.Heights);
            tmp.Heights.Clear();
            tmp.Heights.AddRange(this.Widths);
            tmp.Widths.Reverse();
            m_grid.UpdateDecomp(tmp);
        }


        /// <summary>
        /// If the load returns null, the fields stay as they were and false is returned. On
        /// success, this instance takes the loaded object's own list instances, not copies.
        /// </summary>
        public bool LoadJSON(string fileName)
        {
            bool bRead = false;
            Decomposition decomp = DecompInput.LoadDecompJSON(fileName);
            if (decomp != null)
            {
                this.NH = decomp.NH;
                this.NV = decomp.NV;
                this.ND = decomp.ND;
                this.Widths = decomp.Widths;
                this.Heights = decomp.Heights;
                this.Flags = decomp.Flags;
                bRead = true;
            }
            return bRead;
        }
    }                

}
