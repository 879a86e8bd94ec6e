/*
 * Defines area units as subclasses of Units. Each one passes an ID, a name, an abbreviation and a
 * scale in square meters per unit, with zero offset, so ToBase only multiplies. The imperial
 * scales are squared lengths built from the inch at 0.0254 m.
 */
using System;

namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitArea : Units
    {
        /// <summary>
        /// Sets only the display name. Category, ID and abbreviation keep their defaults, and the
        /// scale stays 1.
        /// </summary>
        public UnitArea() : base()
        {
            m_Name = "Area";
        }

        public UnitArea(int id, string name, string abbr,
            double scale, double offset) :
            base(UnitCategory.Area, id, name, abbr,
                 scale, offset)
        { }
    }

    public class UnitAreaSqMeter : UnitArea
    {
        public UnitAreaSqMeter() :
            base(3200, "square meter", "m²", 1, 0)
        { }
    }

    public class UnitAreaSqKilometer : UnitArea
    {
        public UnitAreaSqKilometer() :
            base(3205, "square kilometer", "km²", 1000000, 0)
        { }
    }

    public class UnitAreaHectare : UnitArea
    {
        public UnitAreaHectare() :
            base(3204, "hectare", "ha", 10000, 0)
        { }
    }

    public class UnitAreaAcre : UnitArea
    {
        /// <summary>
        /// 43560 square feet at 0.3048² m² each gives about 4046.86 m².
        /// </summary>
        public UnitAreaAcre() :
            base(3211, "acre", "ac", 43560 * Math.Pow(0.0254 * 12, 2), 0)
        { }
    }

    public class UnitAreaSqMile : UnitArea
    {
        /// <summary>
        /// A mile is 5280 × 12 × 0.0254 = 1609.344 m, and its square is about 2589988 m².
        /// </summary>
        public UnitAreaSqMile() :
            base(3210, "square mile", "sq mi", Math.Pow(5280 * 12 * 0.0254, 2), 0)
        { }
    }

    public class UnitAreaSqYard : UnitArea
    {
        public UnitAreaSqYard() :
            base(3209, "square yard", "sq yd", Math.Pow(0.0254 * 36, 2), 0)
        { }
    }

    public class UnitAreaSqFoot : UnitArea
    {
        public UnitAreaSqFoot() :
            base(3208, "square foot", "sq ft", Math.Pow(0.0254 * 12, 2), 0)
        { }
    }
}
