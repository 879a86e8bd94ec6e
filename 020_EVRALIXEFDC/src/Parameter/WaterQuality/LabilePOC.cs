/*
 * Defines the labile particulate organic carbon parameter under Parameters.LPC as an editable
 * single-component field, with other behaviour inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class LabilePOC : WaterQuality
	{
		public LabilePOC(Model model) : base(model, Parameters.LPC)
		{
			Name = "Labile Particulate Organic Carbon";
			Desc = "Labile Particulate Organic Carbon (LPOC)";
			Abbr = "LPOC";
			m_editable = true;
			m_NC = 1;
		}
	}
}
