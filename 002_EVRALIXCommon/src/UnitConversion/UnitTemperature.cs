/*
 * Defines temperature units against degrees Celsius. Each scale and offset pair fits C = value ×
 * scale + offset, with Celsius at scale 1 and offset 0.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Temperature Dimensions
    public abstract class UnitTemperature : Units
    {
        public UnitTemperature()
            : base()
        {
            m_Name = "Temperature";
        }

        public UnitTemperature(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Temperature, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitTemperatureCelsius : UnitTemperature
    {
        public UnitTemperatureCelsius() : base(2800, "degree Celsius", "°C", 1, 0) { }
    }
    public class UnitTemperatureFahrenheit : UnitTemperature
    {
        /// <summary>
        /// For 212 °F: 212 × 5/9 − 32 × 5/9 = 117.78 − 17.78 = 100 °C.
        /// </summary>
        public UnitTemperatureFahrenheit()
            : base(2801, "degree Fahrenheit", "°F", 5.0 / 9.0, -32.0 * 5.0 / 9.0)
        { }
    }
    public class UnitTemperatureKelvin : UnitTemperature
    {
        /// <summary>
        /// For 300 K: 300 × 1 − 273.15 = 26.85 °C.
        /// </summary>
        public UnitTemperatureKelvin() : base(2802, "degree Kelvin", "°K", 1, -273.15) { }
    }
    public class UnitTemperatureRankine : UnitTemperature
    {
        /// <summary>
        /// Uses the Kelvin offset with scale 5/9, so 491.67 °R gives 273.15 − 273.15 = 0 °C.
        /// </summary>
        public UnitTemperatureRankine() : base(0, "degree Rankine", "°R", 5.0 / 9.0, -273.15) { }
    }
    #endregion
}
