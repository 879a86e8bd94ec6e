using Microsoft.CSharp;

namespace EVRALIX.EFDC
{
	#region Timing
	public class Timing
	{
		public int NTCPP = 10;
		public int NTCNB;
		public int NFLTMT = 1;
		public int NTSMMT;
		public string BASETIME = "00:00:00";

		/// <summary>
		/// This is null until assigned, so check it before indexing.
		/// </summary>
		public double[][] TimeArrays = null;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the Timing class.
		/// </summary>
		public Timing()
		{
			this.NFLTMT = 1;
			this.BASETIME = "00:00:00";
		}
		#endregion
	}
	#endregion Timing
}
