namespace EVRALIX.EFDC
{
#region Settings

	/// <summary>
	/// The App Settings object
	/// </summary>
	public class Settings
	{
		#region fields
		public const string WriteLegacyInputFilesKey = "WriteLegacyInputFiles";

		public static int TimePrec = 4;

		public static int HeightPrec = 4;
		public static int LengthPrec = 4;

		public static int ValueLength = 8;

		public static string TimeFormat
		{
			get
			{
				// The format is built on each read, so a change to TimePrec applies to the next
				// format call. For example, 4 gives "F4", and 1.5 prints as "1.5000".
				return "F" + TimePrec.ToString();
			}
		}

		public static string HeightFormat
		{
			get
			{
				return "F" + HeightPrec.ToString();
			}
		}

		public static string LengthFormat
		{
			get
			{
				return "F" + LengthPrec.ToString();
			}
		}


		public static bool DockModelAndLogForms = false;

		public static bool WriteLegacyInputFiles = true;

		#endregion fields

		#region constructors
		public Settings()
		{
		}

		#endregion constructors

		#region properties

		/// <summary>
		/// formats a time value per app settings.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FormatTime(double value)
		{
			// This uses the current culture, so the decimal separator follows the user's settings.
			return value.ToString(Settings.TimeFormat);
		}

		/// <summary>
		/// formats a height value per app settings.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FormatHeight(double value)
		{
			return value.ToString(Settings.HeightFormat);
		}

		/// <summary>
		/// formats a length or distance value per app settings.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FormatLength(double value)
		{
			return value.ToString(Settings.LengthFormat);
		}

		#endregion properties

		#region methods
		#endregion methods
	}

	#endregion Settings
}
