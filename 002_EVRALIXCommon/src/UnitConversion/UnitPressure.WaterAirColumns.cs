namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// inch of water [4 °C]    
    /// </summary>
    public class UnitPressureInchWater : UnitPressure
    {
        /// <summary>
        /// Pressure, unit inch of water
        /// </summary>
        public UnitPressureInchWater()
            : base(0, "inch of water [4 °C]", "inH₂O", 249.0889083333333, 0)
        {
        }
    }


    /// <summary>
    /// Water Column (Inch)
    /// </summary>
    public class UnitPressureInchWaterColumn : UnitPressure
    {
        /// <summary>
        /// Pressure, unit inch of water
        /// </summary>
        public UnitPressureInchWaterColumn()
            : base(0, "Water Column [inch]", "inH₂O", 249.0889083333333, 0)
        {
        }
    }
    /// <summary>
    /// Water Column (Centimeter)
    /// </summary>
    public class UnitPressureCentimeterWaterColumn : UnitPressure
    {
        /// <summary>
        /// Pressure, unit cm of water
        /// </summary>
        public UnitPressureCentimeterWaterColumn()
            : base(0, "Water Column [centimeter]", "cmH₂O", 98.0665, 0)
        {
        }
    }
    /// <summary>
    /// Water Column (Millimeter)
    /// </summary>
    public class UnitPressureMillimeterWaterColumn : UnitPressure
    {
        /// <summary>
        /// Pressure, unit mm of water
        /// </summary>
        public UnitPressureMillimeterWaterColumn()
            : base(0, "Water Column [millimeter]", "mmH₂O", 9.80665, 0)
        {
        }
    }

    /// <summary>
    /// millimeter of water
    /// </summary>
    public class UnitPressureMillimeterWater : UnitPressure
    {
        /// <summary>
        /// Pressure, unit mm of water
        /// </summary>
        public UnitPressureMillimeterWater()
            : base(0, "millimeter of water [4 °C]", "mmH₂O", 9.80665, 0)
        {
        }
    }

    /// <summary>
    /// meter of head
    /// </summary>
    public class UnitPressureMeterWater : UnitPressure
    {
        /// <summary>
        /// Pressure, unit m of water
        /// </summary>
        public UnitPressureMeterWater()
            : base(0, "meter of head", "mH₂O", 9804.139432, 0)
        {
        }
    }
    /// <summary>
    /// meter of air [0 °C]
    /// </summary>
    public class UnitPressureMeterAir0deg : UnitPressure
    {
        /// <summary>
        /// Pressure, unit m of air at 0 deg Celsius
        /// </summary>
        public UnitPressureMeterAir0deg()
            : base(0, "meter of air [0 °C]", "m air [0 °C]", 12.677457, 0)
        {
        }
    }


    /// <summary>
    /// meter of air [15 °C]
    /// </summary>
    public class UnitPressureMeterAir15deg : UnitPressure
    {
        /// <summary>
        /// Pressure, unit m of air at 15 deg Celsius
        /// </summary>
        public UnitPressureMeterAir15deg()
            : base(0, "meter of air [15 °C]", "m air [15 °C]", 12.015397, 0)
        {
        }
    }
    /// <summary>
    /// inch of air [0 °C]
    /// </summary>
    public class UnitPressureInchAirdeg : UnitPressure
    {
        /// <summary>
        /// Pressure, unit inch of air at 0 deg Celsius
        /// </summary>
        public UnitPressureInchAirdeg()
            : base(0, "inch of air [0 °C]", "in air [0 °C]", 0.3220074, 0)
        {
        }
    }

    /// <summary>
    /// inch of air [15 °C]
    /// </summary>
    public class UnitPressureInchAir15deg : UnitPressure
    {
        /// <summary>
        /// Pressure, unit inch of air at 15 deg Celsius
        /// </summary>
        public UnitPressureInchAir15deg()
            : base(0, "inch of air [15 °C]", "in air [15 °C]", 0.30519109166666664, 0)
        {
        }
    }
}
