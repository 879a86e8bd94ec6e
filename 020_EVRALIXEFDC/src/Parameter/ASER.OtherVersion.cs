/*
 * Sets up the atmospheric data series as a one-component, one-layer atmospheric quantity with two
 * dimensionless unit slots and an empty abbreviation.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Atmospheric data series shown only as time series.
    /// </summary>
    public class ASER : Parameter
    {
        public ASER(Model model) : base(model, Parameters.ASER)
        {
            Name = "Data Series";
            Desc = "Data Series";
            Abbr = "";
            Group = Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            // Only the time-series bit is set, so the collection's plan, section, profile and 3D
            // group queries, which test other bits, never list it.
            ViewOpt = Parameter.VIEW_TS;
        }
    }
}
