/*
 * Defines the editable, single-component ammonia nitrogen water-quality parameter and the names it
 * is shown with.
 */
using M = EVRALIX.EFDC.Model;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class Ammonia : WaterQuality
	{
		public Ammonia(Model model) : base(model, EVRALIX.Common.Enums.Parameters.Ammonia)
		{
			Name = "Ammonia Nitrogen";
			Desc = "Ammonia Nitrogen (NHX)";
			Abbr = "NHX";
			m_editable = true;
			m_NC = 1;
		}
	}
}
