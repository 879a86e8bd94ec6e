/*
 * Defines the chemical oxygen demand water quality parameter under Parameters.COD as an editable
 * single-component field whose behaviour otherwise comes from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class ChemicalOxygenDemand : WaterQuality
	{
		public ChemicalOxygenDemand(Model model) : base(model, Parameters.COD)
		{
			Name = "Chemical Oxygen Demand";
			Desc = "Chemical Oxygen Demand (COD)";
			Abbr = "COD";
			m_editable = true;
			m_NC = 1;
		}
	}
}
