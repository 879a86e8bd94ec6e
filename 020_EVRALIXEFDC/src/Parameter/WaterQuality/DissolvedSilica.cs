/*
 * Defines the dissolved available silica parameter under Parameters.SIU as an editable
 * single-component field, with everything else inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class DissolvedSilica : WaterQuality
	{
		public DissolvedSilica(Model model) : base(model, Parameters.SIU)
		{
			Name = "Dissolved Silica";
			Desc = "Dissolved Available Silica (SiA)";
			Abbr = "SiA";
			m_editable = true;
			m_NC = 1;
		}
	}
}
