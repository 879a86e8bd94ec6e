/*
 * Defines the dissolved organic carbon parameter under Parameters.DOC as an editable
 * single-component field, with everything else inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class DissolvedOrganicCarbon : WaterQuality
	{
		public DissolvedOrganicCarbon(Model model) : base(model, Parameters.DOC)
		{
			Name = "Dissolved Organic Carbon";
			Desc = "Dissolved Organic Carbon (DOC)";
			Abbr = "DOC";
			m_editable = true;
			m_NC = 1;
		}
	}
}
