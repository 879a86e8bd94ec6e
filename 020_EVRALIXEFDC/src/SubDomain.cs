namespace EVRALIX.EFDC
{
    using System.Collections.Generic;
    using System.Linq;
    using EVRALIX.Data;

    /// <summary>
    /// A rectangle of cells with inclusive bounds I1..I2 and J1..J2.
    /// </summary>
    public class SubDomain
    {
        public Grid Grid;
        public int ID;
        public int R;
        public int C;
        public int I1;
        public int I2;
        public int J1;
        public int J2;
        public SubDomain West;
        public SubDomain East;
        public SubDomain South;
        public SubDomain North;
        public int index;
        public int Count;
        public int[] Cells;
        public List<SubDomainComm> Comms;

        public SubDomain(Grid grid)
        {
            this.Grid = grid;
			Comms = new List<SubDomainComm>();
        }

        public void UpdateCells()
        {
            var grid = Grid;
            var cells = new List<int>();
            var cellCount = 0;
            for (int j = J1; j <= J2; j++)
            {
                for (int i = I1; i <= I2; i++)
                {
                    var c = grid.Cell(i, j);
                    if (c != null)
                    {
                        // Cells stores one-based ids (cell ID + 1), row by row. Each cell's Domain
                        // is overwritten, so where subdomains overlap, the one updated last owns
                        // the cell.
                        cells.Add(c.ID + 1);
                        c.Domain = ID;
                        cellCount++;
                    }
                }
            }

            Cells = cells.ToArray();
            Count = cellCount;
        }

        public bool Contains(double x, double y)
        {
            return x >= I1 && x <= I2 && y >= J1 && y <= J2;
        }

        /// <summary>
        /// Probe points sit one cell inside each corner, so blocks that only share an edge do not
        /// intersect: for I 1..5 and I 5..9 the probes at 6 and 4 fall inside neither block.
        /// </summary>
        public bool Intersects(SubDomain d)
        {
            return Contains(d.I1 + 1, d.J1 + 1) ||
                   Contains(d.I2 - 1, d.J1 + 1) ||
                   Contains(d.I2 - 1, d.J2 - 1) ||
                   Contains(d.I1 + 1, d.J2 - 1) ||
                   d.Contains(I1 + 1, J1 + 1) ||
                   d.Contains(I2 - 1, J1 + 1) ||
                   d.Contains(I2 - 1, J2 - 1) ||
                   d.Contains(I1 + 1, J2 - 1);
        }
    }
}
