using System;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Pairs two cells. Equals, FindCell and Dist2 compare cells by Row and Col, not by reference.
	/// </summary>
	public class CellConnector
	{
		protected Cell m_first;
		protected Cell m_second;

		/// <summary>
		/// Gets or sets the first cell.
		/// </summary>
		/// <value>The first.</value>
		public Cell First
		{
			get { return m_first; }
			set { m_first = value; }
		}

		/// <summary>
		/// Gets or sets the second cell.
		/// </summary>
		/// <value>The second.</value>
		public Cell Second
		{
			get { return m_second; }
			set { m_second = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EVRALIX.EFDC.CellConnector"/> class.
		/// </summary>
		/// <param name="first">First.</param>
		/// <param name="second">Second.</param>
		public CellConnector(Cell first, Cell second)
		{
			m_first = first;
			m_second = second;
		}

		/// <summary>
		/// Finds the cell if present on this connector
		/// </summary>
		/// <returns>The cell.</returns>
		/// <param name="cell">Cell.</param>
		public Cell FindCell(Cell cell)
		{
			// Matches on Row and Col only, so the returned cell is the stored one and may be a
			// different object from the argument. A null argument throws.
			if (m_first != null && m_first.Row == cell.Row && m_first.Col == cell.Col) return m_first;
			if (m_second != null && m_second.Row == cell.Row && m_second.Col == cell.Col) return m_second;

			return null;
		}

		/// <summary>
		/// Distance squared between two cells, slightly faster than Pythagorus
		/// </summary>
		/// <returns></returns>
		public double Dist2()
		{
			double dC, dR;

			// Both cells must be set. The result is in squared cell units: cells one column and
			// one row apart give 1 + 1 = 2.
			dC = m_second.Col - m_first.Col;
			dR = m_second.Row - m_first.Row;

			return (dC * dC + dR * dR);
		}

		#region Equality Members

		public override bool Equals(object obj)
		{
			return Equals(obj as CellConnector);
		}

		/// <summary>
		/// Tests if two CellConnector objects contain the same cells in order
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public bool Equals(CellConnector p)
		{
			// If parameter is null, return false. 
			if (ReferenceEquals(p, null)) return false;

			// Optimization for a common success case.
			if (ReferenceEquals(this, p)) return true;

			// If runtime types are not exactly the same, return false.
			if (GetType() != p.GetType()) return false;

			// Order matters: a connector holding (A, B) is not equal to one holding (B, A).
			return m_first.Row == p.First.Row && m_first.Col == p.First.Col && m_second.Row == p.Second.Row && m_second.Col == p.Second.Col;
		}

		#endregion

		/// <summary>
		/// == operator to support EVRALIX.EFDC.CellConnector equals
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator ==(CellConnector lhs, CellConnector rhs)
		{
			// Two null references are equal; a null on one side only is not.
			if (lhs is null) return rhs is null;

			return lhs.Equals(rhs);
		}

		/// <summary>
		/// != operator to support EVRALIX.EFDC.CellConnector equals
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator !=(CellConnector lhs, CellConnector rhs)
		{
			return !(lhs == rhs);
		}

		// Default hashing function for this type of object performed by returning a
		// hash of the tuple for the underlying values of the cells
		public override int GetHashCode() => (First, Second).GetHashCode();
	}

	/// <summary>
	/// North is stored as First and South as Second, so equality follows that order.
	/// </summary>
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
		/// Initializes a new instance of the <see cref="EVRALIX.EFDC.NorthSouthConnector"/> class.
		/// </summary>
		/// <param name="north">North.</param>
		/// <param name="south">South.</param>
		public NorthSouthConnector(Cell north, Cell south)
			: base(north, south)
		{
			// link neighboring cells
			north.South = south;
			// Setting both sides keeps the neighbour links symmetric. Neither cell may be null.
			south.North = north;
		}
	}

	/// <summary>
	/// East is stored as First and West as Second, so equality follows that order.
	/// </summary>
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
		/// Initializes a new instance of the <see cref="EVRALIX.EFDC.EastWestConnector"/> class.
		/// </summary>
		/// <param name="east">East.</param>
		/// <param name="west">West.</param>
		public EastWestConnector(Cell east, Cell west)
			: base(east, west)
		{
			// link cells
			east.West = west;
			west.East = east;
		}
	}

}
