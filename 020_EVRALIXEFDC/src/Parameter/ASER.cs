/*
 * Defines the atmospheric data-series parameter as one component in one layer, dimensionless in
 * both unit slots, with no abbreviation, viewable only as a time series.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ASER : Parameter
    {
        public ASER(Model model) : base(model, Parameters.ASER)
        {
            Name = "Data Series";
            Desc = "Data Series";
            Abbr = "";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                new UnitDimensionless(),
                new UnitDimensionless()
            };
            
            ViewOpt = VIEW_TS;
        }
    }
}
