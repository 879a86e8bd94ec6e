using Microsoft.CSharp;


namespace EVRALIX.EFDC
{
	#region SettingFormInfo
	/// <summary>
	/// A collection of similar global settings used to populate the model setup dialog form.
	/// </summary>
	public class SettingFormInfo
	{
		#region fields
		private bool m_ResetOutput;

		private bool m_LinktoEE;
		private bool m_VelVech;


		#endregion fields

		#region constructors
		public SettingFormInfo()
		{
		}
		#endregion constructors

		#region properties
		/// <summary>
		/// A plain field wrapper with no checks, false until set.
		/// </summary>
		public bool VelVech
		{
			get { return m_VelVech; }
			set { m_VelVech = value; }
		}

		#endregion properties

	}
	#endregion SettingFormInfo
}
