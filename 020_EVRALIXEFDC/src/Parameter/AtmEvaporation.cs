/*
 * Defines input evaporation as an Atmospheric parameter with one component and one layer, offered
 * in mm/day or inch/day, with a lower bound of 0, viewable as time series, map and 3D.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter
{
    public class AtmEvaporation : Atmospheric
    {
        public AtmEvaporation(Model model) : base(model, Parameters.EVP)
        {
            Name = "Evaporation (Input)";
            Desc = "Evaporation (Input)";
            Abbr = "EVP";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                    new UnitSpeedMillimeterPerDay(),
                    new UnitSpeedInchPerDay()
            };

            m_ValidMin = 0;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

    }
}
