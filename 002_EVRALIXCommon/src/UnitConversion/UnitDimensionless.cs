/*
 * Dimensionless units are measured against a plain fraction, which is the base with scale 1.
 */
namespace EVRALIX.Common.UnitConversion {
    public class UnitDimensionless : Units {
        /// <summary>
        /// Shares ID 99000 with UnitFraction, so Units.GetUnits(99000) returns whichever of the two
        /// reflection lists first.
        /// </summary>
        public UnitDimensionless()
            : base() {
            m_Id = 99000;
            m_Name = "";
            m_Abbr = "";
        }
        public UnitDimensionless(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Dimensionless, id, name, abbr, scale, offset)
        { }
    }

    public class UnitFraction : UnitDimensionless {
        public UnitFraction()
            : base(99000, "fraction", "-", 1, 0) { }
    }

    public class UnitPercent : UnitDimensionless {
        /// <summary>
        /// 50 % goes to base as 0.5.
        /// </summary>
        public UnitPercent()
            : base(99001, "percent", "%", 0.01, 0) { }
    }
}
