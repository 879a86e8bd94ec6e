using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace EVRALIX.EE.GUI
{
	/// <summary>
	/// Provides data for the aspect ratio, presented in drop down list
	/// </summary>
	public class AspectRatioConverter : TypeConverter
	{
		/// <summary>
		///  Gets a collection of standard values that provide aspect ratio.
		/// </summary>
		public static readonly Dictionary<string, (double, double)> AspectRatios =
			new Dictionary<string, (double, double)>
			{
				{ "1:1",  (1,  1)  },
				{ "1:2",  (1,  2)  },
				{ "4:3",  (4,  3)  },
				{ "3:4",  (3,  4)  },
				{ "4:5",  (4,  5)  },
				{ "16:10", (16, 10) },
				{ "21:9", (21, 9)  }
			};


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true; // Ensures only values from the standard list can be selected
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Only the labels are offered, so the grid edits label strings, not tuples.
			var standardValues = AspectRatios.Keys;
			return new StandardValuesCollection(standardValues);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true; // Allow conversion to string
			}
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Maps a tuple back to its label by exact value equality, e.g. (16, 10) gives "16:10". If
		/// two labels shared a tuple, the first one enumerated would win.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ValueTuple<double, double> aspectRatio)
			{
				foreach (var pair in AspectRatios)
				{
					if (pair.Value == aspectRatio)
					{
						return pair.Key;
					}
				}
				// Thrown for any tuple not in the table, even an equal ratio such as (8, 5).
				throw new ArgumentException($"No matching string found for aspect ratio: {aspectRatio}");
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Provides data for the preset size, presented in drop down list
	/// </summary>
	public class PresetSizeConverter : TypeConverter
	{
		/// <summary>
		///  Gets a collection of standard values that provide preset sizes.
		/// </summary>
		public static readonly Dictionary<string, int> PresetSizes =
			new Dictionary<string, int>
			{
				{ "Small",  300  },
				{ "Medium", 640  },
				{ "Large",  920  },
				{ "XL",     1280 }
			};


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true; // Ensures only values from the standard list can be selected
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var standardValues = PresetSizes.Keys;
			return new StandardValuesCollection(standardValues);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true; // Allow conversion from string
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Returns the label itself, e.g. "Large", not its pixel size. Getting 920 requires a
		/// lookup in PresetSizes.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string str)
			{
				return str;
			}

			return base.ConvertFrom(context, culture, value);
		}
	}
}
