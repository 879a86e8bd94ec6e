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
        /// Spans must overlap past a shared edge on both axes, so blocks that only share an edge do
        /// not intersect: I 1..5 and I 5..9 meet only at 5. A span one cell wide overlaps where it lies.
        /// </summary>
        public bool Intersects(SubDomain d)
        {
            return Overlaps(I1, I2, d.I1, d.I2) && Overlaps(J1, J2, d.J1, d.J2);
        }

        private static bool Overlaps(int a1, int a2, int b1, int b2)
        {
            return a1 == a2 || b1 == b2 ? a1 <= b2 && b1 <= a2 : a1 < b2 && b1 < a2;
        }
    }
}
