/*
 * Defines the labile particulate organic nitrogen parameter under Parameters.LPN as an editable
 * single-component field, with everything else inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class LabPartOrgNitrogen : WaterQuality
	{
		public LabPartOrgNitrogen(Model model) : base(model, Parameters.LPN)
		{
			Name = "Labile Particulate Organic Nitrogen";
			Desc = "Labile Particulate Organic Nitrogen (LPON)";
			Abbr = "LPON";
			m_editable = true;
			m_NC = 1;
		}
	}
}
