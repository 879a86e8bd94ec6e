/*
 * Links a host grid cell to a receiving cell. MDCHTYP 1 picks the U index pair and any other value
 * picks the V pair, in both Reciever and ToString.
 */
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
	public class ChannelModifier
	{
		public int  MDCHTYP;
		public int  IMDCHH;
		public int  JMDCHH;
		public int  IMDCHU;
		public int  JMDCHU;
		public int  IMDCHV;
		public int  JMDCHV;
		public float CHANLEN;
		public float PMDCH;

		public Cell Host(Model model)
		{
			return model.Grid.Cell(IMDCHH, JMDCHH);
		}

		public Cell Reciever(Model model)
		{
			if (MDCHTYP == 1)
			{
				return model.Grid.Cell(IMDCHU, JMDCHU);
			}
			else
			{
				return model.Grid.Cell(IMDCHV, JMDCHV);
			}
		}

		public override int GetHashCode()
		{
			// The hash covers only the six indices, so modifiers that differ only in MDCHTYP,
			// CHANLEN or PMDCH hash alike.
			return (new ValueTuple<int, int, int, int, int, int>(
				IMDCHH, JMDCHH,
				IMDCHU, JMDCHU,
				IMDCHV, JMDCHV
			)).GetHashCode();
		}

		public override string ToString()
		{
			var r = "({0},{1}) -> ({2},{3})";

			if (MDCHTYP == 1)
			{
				return string.Format(r, IMDCHH, JMDCHH, IMDCHU, JMDCHU);
			}
			else
			{
				return string.Format(r, IMDCHH, JMDCHH, IMDCHV, JMDCHV);
			}
		}
	}
}
