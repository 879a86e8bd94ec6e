/*
 * Defines the fecal coliform parameter under Parameters.COL as an editable single-component field
 * in MPN per 100 ml, with other behaviour inherited from WaterQuality.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter.WaterQuality;

// ReSharper disable CommentTypo
// ReSharper disable once CheckNamespace

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
	public class FecalColiform : WaterQuality
	{
		public FecalColiform(Model model) : base(model, Parameters.COL)
		{
			Name = "Fecal Coliform";
			Desc = "Fecal Coliform Bacteria (FCB)";
			Abbr = "FCB";
			m_editable = true;
			m_units = new Units[] {new UnitMPNPer100ml(), new UnitMPNPer100ml()};
			m_NC = 1;
		}
	}
}
