/*
 * Defines a single-class, single-layer sediment diagenesis parameter for nitrogenous oxygen. It
 * sets its display name and abbreviation, sets m_posIC to 32, and uses a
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
    public class SD_SMNSOD : SedimentDiagenesis
    {
        public SD_SMNSOD(Model model) : base(model, Parameters.SD_SMNSOD)
        {
            Name = @"Nitrogenous Oxygen";
            Desc = @"Nitrogenous Oxygen";
            Abbr = @"SMNSOD";
            m_posIC = 32;
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };
            m_NC = 1;
            m_NK = 1;
        }
    }
}
