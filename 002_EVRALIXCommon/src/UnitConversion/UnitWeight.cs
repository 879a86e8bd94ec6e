/*
 * Defines mass units scaled to kilograms under UnitCategory.Weight, each a plain multiple with
 * offset 0. Imperial units rest on the pound, 0.45359237 kg. Gram and gram carbon share an id and
 * scale.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Weight Dimensions
    public abstract class UnitWeight : Units
    {
        public UnitWeight()
            : base()
        {
            m_Name = "Weight";
        }

        public UnitWeight(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Weight, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitWeightKilogram : UnitWeight
    {
        public UnitWeightKilogram() : base(1200, "kilogram", "kg", 1, 0) { }
    }
    public class UnitWeightGram : UnitWeight
    {
        public UnitWeightGram() : base(1201, "gram", "g", 1E-3, 0) { }
    }
    public class UnitWeightMilligram : UnitWeight
    {
        public UnitWeightMilligram() : base(1202, "milligram", "mg", 1E-6, 0) { }
    }
    public class UnitWeightMicrogram : UnitWeight
    {
        public UnitWeightMicrogram() : base(1203, "microgram", "μg", 1E-9, 0) { }
    }
    public class UnitWeightTonne : UnitWeight
    {
        public UnitWeightTonne() : base(1204, "tonne", "t", 1000.0, 0) { }
    }
    
    public class UnitWeightMilKilogram : UnitWeight
    {
        /// <summary>
        /// Id 1204 is shared by tonne and metric ton, which have the same scale; 10⁶ kg, a thousand
        /// times larger, has its own id.
        /// </summary>
        public UnitWeightMilKilogram() : base(1205, "millions kilogram", "10⁶kg", 1E6, 0) { }
    }

    public class UnitWeightMetricTon : UnitWeight
    {
        public UnitWeightMetricTon() : base(1204, "metric ton", "MT", 1000.0, 0) { }
    }
    public class UnitWeightShortTon : UnitWeight
    {
        /// <summary>
        /// 2000 lb × 0.45359237 = 907.18474 kg.
        /// </summary>
        public UnitWeightShortTon() : base(1209, "short ton", "ton", 907.18474, 0) { }
    }
    public class UnitWeightPound : UnitWeight
    {
        public UnitWeightPound() : base(1210, "pound", "lb", 0.45359237, 0) { }
    }
    public class UnitWeightOunce : UnitWeight
    {
        /// <summary>
        /// A pound over 16: 0.45359237 / 16 = 0.028349523125 kg.
        /// </summary>
        public UnitWeightOunce() : base(1211, "ounce", "oz", 0.028349523125, 0) { }
    }
    public class UnitWeightGrain : UnitWeight
    {
        /// <summary>
        /// 7000 grains per pound, so one grain ≈ 6.48e-5 kg.
        /// </summary>
        public UnitWeightGrain() : base(1212, "grain", "gr", 0.45359237 / 7000, 0) { }
    }

    public class UnitWeightGramCarbon : UnitWeight
    {
        /// <summary>
        /// Id 1201 and scale 1e-3 are those of the gram; only the name marks carbon.
        /// </summary>
        public UnitWeightGramCarbon() : base(1201, "gram carbon", "g C", 1E-3, 0) { }
    }
    #endregion
}
