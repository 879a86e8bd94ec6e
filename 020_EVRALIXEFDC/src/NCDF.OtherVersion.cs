/*
 * Pairs an integer ID and display name with a selection flag; ToString shows the name.
 */
namespace EVRALIX.EFDC
{
	public class NCDF
	{
		public int ID;
		public string Name;
		public bool Selected;
		public NCDF(int id, string name, bool selected = false)
		{
			ID = id;
			Name = name;
			Selected = selected;
		}
		public override string ToString() { return Name; }
	}
}
