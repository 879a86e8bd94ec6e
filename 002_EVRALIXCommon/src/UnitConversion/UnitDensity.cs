/*
 * Defines density units as subclasses of one abstract base. Each subclass passes an id, a name, an
 * abbreviation, a scale and an offset up to Units under UnitCategory.Density. Kilogram per cubic
 * meter has scale 1, so the other scales read as kg/m³ per unit: 1 g/L is 1 kg/m³ and 1 kg/L is
 * 1000. Every offset is 0, so each unit is a plain multiple. Several classes share an id, and some
 * pass id 0.
 */
using System;

namespace EVRALIX.Common.UnitConversion
{
    #region Density Dimensions

    public abstract class UnitDensity : Units
    {
        /// <summary>
        /// Sets only m_Name to the category label and passes no unit values to the base.
        /// </summary>
        public UnitDensity()
            : base()
        {
            m_Name = "Density";
        }

        /// <summary>
        /// Forwards all five values and fixes the category to Density, so subclasses cannot choose
        /// another.
        /// </summary>
        public UnitDensity(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Density, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitDensityKilogramPerLiter : UnitDensity
    {
        /// <summary>
        /// 1 kg over 0.001 m³ is 1000 kg/m³, hence scale 1e3.
        /// </summary>
        public UnitDensityKilogramPerLiter() : base(2208, "kilogram/liter", "kg/L", 1e3, 0) { }
    }
    public class UnitDensityKilogramPerCubicMeter : UnitDensity
    {
        public UnitDensityKilogramPerCubicMeter() : base(2200, "kilogram/cubic meter", "kg/m³", 1, 0) { }
    }
    public class UnitDensityTonnePerCubicMeter : UnitDensity
    {
        /// <summary>
        /// A tonne is 1000 kg over the same cubic meter, so the scale is 1e3 and the id 2208
        /// matches kg/L and g/cm³.
        /// </summary>
        public UnitDensityTonnePerCubicMeter() : base(2208, "tonne/cubic meter", "t/m³", 1e3, 0) { }
    }
    public class UnitDensityGramPerCubicMeter : UnitDensity
    {
        public UnitDensityGramPerCubicMeter() : base(2203, "gram/cubic meter", "g/m³", 1e-3, 0) { }
    }
    public class UnitDensityGramPerCubicCentimeter : UnitDensity
    {
        /// <summary>
        /// Unlike the 1e-3 unit above, 1 g/cm³ = 1000 kg/m³ is the scale
        /// used.
        /// </summary>
        public UnitDensityGramPerCubicCentimeter() : base(2208, "gram/cubic centimeter", "g/cm³", 1e3, 0) { }
    }
    public class UnitDensityMilligramPerCubicMeter : UnitDensity
    {
        /// <summary>
        /// 1 mg/m³ is 1e-6 kg/m³, and each step down the prefixes (mg, then μg) divides by another
        /// 1000.
        /// </summary>
        public UnitDensityMilligramPerCubicMeter() : base(2202, "milligram/cubic meter", "mg/m³", 1e-6, 0) { }
    }
    public class UnitDensityMicrogramPerCubicMeter : UnitDensity
    {
        public UnitDensityMicrogramPerCubicMeter() : base(2201, "microgram/cubic meter", "μg/m³", 1e-9, 0) { }
    }

    public class UnitDensityGramPerLiter : UnitDensity
    {
        public UnitDensityGramPerLiter() : base(2206, "gram/liter", "g/L", 1, 0) { }
    }
    public class UnitDensityMilligramPerLiter : UnitDensity
    {
        /// <summary>
        /// 1 mg/L = 1e-6 kg / 1e-3 m³ = 1e-3 kg/m³.
        /// </summary>
        public UnitDensityMilligramPerLiter() : base(2205, "milligram/liter", "mg/L", 1e-3, 0) { }
    }
    public class UnitDensityMilligramPerKilogram : UnitDensity
    {
        /// <summary>
        /// Passes the same id 2205 and scale 1e-3 as mg/L.
        /// </summary>
        public UnitDensityMilligramPerKilogram() : base(2205, "milligram/kilogram", "mg/kg", 1e-3, 0) { }
    }
    public class UnitDensityMicrogramPerLiter : UnitDensity
    {
        public UnitDensityMicrogramPerLiter() : base(2204, "microgram/liter", "μg/L", 1e-6, 0) { }
    }
    public class UnitDensityNanogramPerLiter : UnitDensity
    {
        /// <summary>
        /// 1 ng/L = 1e-12 kg / 1e-3 m³ = 1e-9 kg/m³, and its id is 0.
        /// </summary>
        public UnitDensityNanogramPerLiter() : base(0, "nanogram/liter", "ng/L", 1e-9, 0) { }
    }

    public class UnitCarbonMilligramPerLiter : UnitDensity
    {
        /// <summary>
        /// Uses the same scale as mg/L; only the name and abbreviation mark the mass as carbon.
        /// </summary>
        public UnitCarbonMilligramPerLiter() : base(2209, "milligram carbon/liter", "mg C/L", 1E-3, 0) { }
    }


    public class UnitDensityPoundPerCubicFoot : UnitDensity
    {
        /// <summary>
        /// A foot is 12 × 0.0254 = 0.3048 m, so a cubic foot is about 0.0283 m³ and 1 lb/ft³ ≈
        /// 0.45359237 / 0.0283 ≈ 16.02 kg/m³.
        /// </summary>
        public UnitDensityPoundPerCubicFoot() : base(2207, "pound/cubic foot", "lb/ft³", 0.45359237 / Math.Pow((0.0254 * 12), 3), 0) { }
    }
    public class UnitDensityPoundPerGallon : UnitDensity
    {
        /// <summary>
        /// About 119.8 kg/m³ from 0.45359237 kg over 231 in³ (≈ 3.785e-3 m³);
        /// shares id 2206 with g/L.
        /// </summary>
        public UnitDensityPoundPerGallon() : base(2206, "pound/gallon", "lb/gal", 0.45359237 / (231 * Math.Pow(0.0254, 3)), 0) { }
    }
    public class UnitDensityWaterSolid0deg : UnitDensity
    {
        /// <summary>
        /// One of this unit stands for 915 kg/m³ by its scale.
        /// </summary>
        public UnitDensityWaterSolid0deg() : base(0, "water [0°C, solid]", "kg/m³ [0°C]", 915, 0) { }
    }
    public class UnitDensityWaterSolid4deg : UnitDensity
    {
        /// <summary>
        /// Scale 1e3 and id 2208 are the same as kg/L.
        /// </summary>
        public UnitDensityWaterSolid4deg() : base(2208, "water [4°C]", "kg/m³ [4°C]", 1e3, 0) { }
    }
    public class UnitDensityWaterSolid20deg : UnitDensity
    {
        /// <summary>
        /// One of this unit stands for 998.2 kg/m³, and its id is 0.
        /// </summary>
        public UnitDensityWaterSolid20deg() : base(0, "water [20°C]", "kg/m³ [20°C]", 998.2, 0) { }
    }
    public class UnitDensityPartPerThousand : UnitDensity
    {
        /// <summary>
        /// ppt and PSU take scale 1, while ppm and ppb take 1e-3 and 1e-6, so 1 ppm works out to
        /// 0.001 ppt.
        /// </summary>
        public UnitDensityPartPerThousand() : base(99002, "ppt", "ppt", 1, 0) { }
    }
    public class UnitDensityPSU : UnitDensity
    {
        public UnitDensityPSU() : base(6200, "PSU", "PSU", 1, 0) { }
    }

    public class UnitDensityPartPerMillion : UnitDensity
    {
        public UnitDensityPartPerMillion() : base(0, "ppm", "ppm", 1e-3, 0) { }
    }
    public class UnitDensityPartPerBillion : UnitDensity
    {
        /// <summary>
        /// 1000 ppb come to 1 ppm by the scales 1e-6 and 1e-3.
        /// </summary>
        public UnitDensityPartPerBillion() : base(0, "ppb", "ppb", 1e-6, 0) { }
    }
    #endregion
}
