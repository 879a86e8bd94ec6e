/*
 * Pairs two grid cells in a fixed order as First and Second. The north-south and east-west
 * subclasses rename the two ends and, when built, point each cell at the other. Equality compares
 * the Row and Col of the ends position by position, so a connector from a to b does not equal one
 * from b to a. FindCell picks the end at a given row and column, and Dist2 gives the squared
 * spacing of the ends in grid indices.
 */
using System;

namespace EVRALIX.EFDC
{  
    public class CellConnector
    {
        protected Cell m_first = null;
        protected Cell m_second = null;
        public Cell First
        {
            get { return m_first; }
            set { m_first = value; }
        }
        public Cell Second
        {
            get { return m_second; }
            set { m_second = value; }
        }
        public CellConnector(Cell first, Cell second)
        {
            m_first = first;
            m_second = second;
        }
        /// <summary>
        /// Matches by Row and Col only and returns the connector's own cell object, not the
        /// argument. First is tried before Second, and null comes back when neither end matches.
        /// The argument must not be null.
        /// </summary>
        public Cell FindCell(Cell cell)
        {
            if (m_first != null && m_first.Row == cell.Row && m_first.Col == cell.Col)
                return m_first;
            if (m_second != null && m_second.Row == cell.Row && m_second.Col == cell.Col)
                return m_second;
            return null;
        }
        /// <summary>
        /// Squared distance in index units, with no square root: First at row 2, col 3 and Second
        /// at row 5, col 7 give 4*4 + 3*3 = 25. Both ends must be set.
        /// </summary>
        public double Dist2()
        {
            double deltaCol = m_second.Col - m_first.Col;
            double deltaRow = m_second.Row - m_first.Row;
            return (deltaCol * deltaCol + deltaRow * deltaRow);
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as CellConnector);
        }

        public bool Equals(CellConnector p)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(p, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, p))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (this.GetType() != p.GetType())
            {
                return false;
            }

            // Return true if the fields match.
            return m_first.Row == p.First.Row && m_first.Col == p.First.Col && m_second.Row == p.Second.Row && m_second.Col == p.Second.Col;
        }

        /// <summary>
        /// ReferenceEquals is used so that these null checks don't call this operator again and
        /// recurse.
        /// </summary>
        public static bool operator ==(CellConnector lhs, CellConnector rhs)
        {
            // Check for null.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }
                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }

        public static bool operator !=(CellConnector lhs, CellConnector rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return new { First, Second }.GetHashCode(); 
        }

    }

    public class NorthSouthConnector : CellConnector
    {
        public Cell North
        {
            get { return m_first; }
            set { m_first = value; }
        }
        public Cell South
        {
            get { return m_second; }
            set { m_second = value; }
        }
        /// <summary>
        /// The north cell becomes First and the south cell Second. The cells are then linked both
        /// ways through their South and North properties, so neither argument may be null.
        /// </summary>
        public NorthSouthConnector(Cell north, Cell south) : base(north,south)
        {
            north.South = south;
            south.North = north;
        }
    }
    public class EastWestConnector : CellConnector
    {
        public Cell East
        {
            get { return m_first; }
            set { m_first = value; }
        }
        public Cell West
        {
            get { return m_second; }
            set { m_second = value; }
        }
        /// <summary>
        /// Works like the north-south form: east goes to First and west to Second, and each cell's
        /// West or East property is set to the other.
        /// </summary>
        public EastWestConnector(Cell east, Cell west) : base(east, west)
        {
            east.West = west;
            west.East = east;
        }
    }
}
