/*
 * Defines a single-class, single-layer sediment diagenesis parameter for carbonaceous oxygen. It
 * sets its display name and abbreviation, sets m_posIC to 31, and uses a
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
    public class SD_SMCSOD : SedimentDiagenesis
    {

        public SD_SMCSOD(Model model) : base(model, Parameters.SD_SMCSOD)
        {
            Name = @"Carbonaceous Oxygen";
            Desc = @"Carbonaceous Oxygen";
            Abbr = @"SMCSOD";
            m_posIC = 31;
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };
            
            m_NC = 1;
            m_NK = 1;
        }
    }
}
