/*
 * Defines the dissolved organic phosphorus parameter under Parameters.DOP as an editable
 * single-component field, with everything else inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class DissolvedOrganicPhosphorus : WaterQuality
	{
		public DissolvedOrganicPhosphorus(Model model) : base(model, Parameters.DOP)
		{
			Name = "Dissolved Organic Phosphorus";
			Desc = "Dissolved Organic Phosphorus (DOP)";
			Abbr = "DOP";
			m_editable = true;
			m_NC = 1;
		}
	}
}
