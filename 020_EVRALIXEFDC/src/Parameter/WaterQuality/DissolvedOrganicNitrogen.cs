/*
 * Defines the dissolved organic nitrogen water quality parameter under Parameters.DON as an
 * editable single-component field, with all other behaviour inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class DissolvedOrganicNitrogen : WaterQuality
	{
		public DissolvedOrganicNitrogen(Model model) : base(model, Parameters.DON)
		{
			Name = "Dissolved Organic Nitrogen";
			Desc = "Dissolved Organic Nitrogen (DON)";
			Abbr = "DON";
			m_editable = true;
			m_NC = 1;
		}
	}
}
