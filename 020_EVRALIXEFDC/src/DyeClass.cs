/*
 * Holds one dye constituent's per-class coefficients, with THETA 1.047, TREF 20 and a fresh
 * Volatilization. The name is Dye_ plus the id, e.g. Dye_3.
 */
using EVRALIX.EFDC.Data;

namespace EVRALIX.EFDC
{
	public class DyeClass : WaterColumnClass
	{
		public int ITYPE;
		public float KRATE0;
		public float KRATE1;
		public float SETTLE;
		public int IDYEINT;
		public float THETA = 1.047f;
		public float TREF = 20f;
		public Volatilization Volatil { get; set; } = new Volatilization();

		public DyeClass(int id) : base(id)
		{
			this.Name = string.Format("Dye_{0}", id);
		}

		public override string ToString()
		{
			return this.NameWithUnits();
		}
	}
}
