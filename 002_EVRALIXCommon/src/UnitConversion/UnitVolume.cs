/*
 * Defines volume units relative to the cubic meter. Each subclass passes an ID, a name, an
 * abbreviation and a scale in cubic meters per unit, with zero offset. The US customary scales are
 * cubes of inch-based lengths, so they follow from the 0.0254 m inch.
 */
using System;

namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitVolume : Units
    {
        public UnitVolume()
            : base()
        {
            m_Name = "Volume";
        }

        public UnitVolume(int id, string name, string abbr,
            double scale, double offset) :
            base(UnitCategory.Volume, id, name, abbr,
                 scale, offset)
        { }
    }

    public class UnitVolumeCubicMeter : UnitVolume
    {
        public UnitVolumeCubicMeter()
            : base(1600, "cubic meter", "m³", 1, 0)
        { }
    }

    public class UnitVolumeCubicKilometer : UnitVolume
    {
        public UnitVolumeCubicKilometer()
            : base(1606, "cubic kilometer", "km³", 1000000000, 0)
        { }
    }

    public class UnitVolumeLiter : UnitVolume
    {
        public UnitVolumeLiter()
            : base(1601, "liter", "L", 0.001, 0)
        { }
    }

    public class UnitVolumeMilliliter : UnitVolume
    {
        public UnitVolumeMilliliter()
            : base(1602, "milliliter", "mL", 0.000001, 0)
        { }
    }

    public class UnitVolumeMegaLiter : UnitVolume
    {
        public UnitVolumeMegaLiter()
            : base(1609, "megaliter", "ML", 1000, 0)
        { }
    }

    public class UnitVolumeMillionCubicMeter : UnitVolume
    {
        public UnitVolumeMillionCubicMeter()
            : base(1610, "million cubic meter", "10⁶m³", Math.Pow(10,6), 0)
        { }
    }

    /// <summary>
    /// 43560 ft² × 0.3048³ m³ gives about 1233.48 m³ per acre-foot.
    /// </summary>
    public class UnitVolumeAcreFoot : UnitVolume
    {
        public UnitVolumeAcreFoot() :
            base(1607, "acre-foot", "ac-ft", 43560 * Math.Pow(0.0254 * 12, 3), 0)
        { }
    }

    public class UnitVolumeGallon : UnitVolume
    {
        /// <summary>
        /// 231 cubic inches × 0.0254³ gives about 0.0037854 m³.
        /// </summary>
        public UnitVolumeGallon() :
            base(1604, "gallon", "gal", 231 * Math.Pow(0.0254, 3), 0)
        { }
    }

    public class UnitVolumeQuart : UnitVolume
    {
        /// <summary>
        /// A quarter of the gallon scale, about 0.00094635 m³. Its ID 0 is also used by
        /// UnitVolumeDaySecondFoot, so a lookup by ID 0 can return either one.
        /// </summary>
        public UnitVolumeQuart() :
            base(0, "quart", "qt", 231 * Math.Pow(0.0254, 3) / 4, 0)
        { }
    }

    public class UnitVolumeCubicFoot : UnitVolume
    {
        public UnitVolumeCubicFoot() :
            base(1603, "cubic foot", "cu ft", Math.Pow(12 * 0.0254, 3), 0)
        { }
    }

    public class UnitVolumeDaySecondFoot : UnitVolume
    {
        /// <summary>
        /// One cubic foot per second held for 86400 seconds comes to about 2446.58 m³.
        /// </summary>
        public UnitVolumeDaySecondFoot() :
            base(0, "day-second-foot", "dsf", 86400 * Math.Pow(12 * 0.0254, 3), 0)
        { }
    }

    public class UnitVolumeCubicMeterPerSquareMeter : UnitVolume
    {
        /// <summary>
        /// Uses ID 1610, as UnitVolumeMillionCubicMeter does, so Units.GetUnits(1610) returns
        /// whichever of the two reflection lists first. A lookup by abbreviation keeps them apart.
        /// </summary>
        public UnitVolumeCubicMeterPerSquareMeter() :
            base(1610, "cubic meter per square meter", "m³/m²", 0.001, 0)
        { }
    }

}
