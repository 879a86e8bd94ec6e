/*
 * Defines the carbon dioxide water quality parameter under Parameters.XC1 as a single-component
 * field in milligrams per litre; all reading and aggregation come from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class CarbonDioxide : WaterQuality
	{
		public CarbonDioxide(Model model) : base(model, Parameters.XC1)
		{
			Name = "Carbon Dioxide";
			Desc = "Carbon Dioxide (CO2)";
			Abbr = "CO2";
			m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
			m_NC = 1;
		}
	}
}
