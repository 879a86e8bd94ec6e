/*
 * Defines a single-class, single-layer sediment diagenesis parameter for nitrate flux. It sets its
 * display name and abbreviation, sets m_posIC to 34, and uses a grams-per-square-meter-per-day
 * flux unit in both unit slots.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.BitConverter;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class SD_WQBFNO3 : SedimentDiagenesis
    {
        public SD_WQBFNO3(Model model) : base(model, Parameters.SD_WQBFNO3)
        {
            Name = @"Nitrate Flux";
            Desc = @"Nitrate Flux";
            Abbr = @"WQBFNO";
            m_posIC = 34;
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };

            m_NC = 1;
            m_NK = 1;
        }
    }
}
