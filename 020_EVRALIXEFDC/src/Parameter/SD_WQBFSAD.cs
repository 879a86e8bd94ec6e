/*
 * Defines a single-class, single-layer sediment diagenesis parameter for silica flux. It sets its
 * display name and abbreviation, sets m_posIC to 38, and uses a grams-per-square-meter-per-day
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
    public  class SD_WQBFSAD : SedimentDiagenesis
    {
        public SD_WQBFSAD(Model model) : base(model, Parameters.SD_WQBFSAD)
        {
            Name = @"Silica Flux";
            Desc = @"Silica Flux";
            Abbr = @"WQBFSAD";
            m_posIC = 38;
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };

            m_NC = 1;
            m_NK = 1;
        }
    }
}
