/*
 * Defines a single-class, single-layer sediment diagenesis parameter for oxygen sediment flux. It
 * sets its display name and abbreviation, sets m_posIC to 35, and uses a
 * grams-per-square-meter-per-day flux unit in both unit slots.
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
    public class SD_WQBFO2 : SedimentDiagenesis
    {
        public SD_WQBFO2(Model model) : base(model, Parameters.SD_WQBFO2)
        {
            Name = @"O₂ Sediment Flux";
            Desc = @"O₂ Sediment Flux";
            Abbr = @"O₂ Sediment Flux";
            m_posIC = 35; 
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay() ,new UnitFluxGramPerSqMeterPerDay()};

            m_NC = 1;
            m_NK = 1;
        }
    }
}
