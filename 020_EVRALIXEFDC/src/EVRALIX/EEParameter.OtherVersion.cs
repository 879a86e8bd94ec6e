/*
 * Holds one parameter's name, short name, description, units, display format and allowed range.
 */
namespace EVRALIX
{
    public class EEParameter
    {
        public string Name;
        public string ShortName;
        public string Desc;
        public string Units;
        public string Format = "F3"; 

        public double MinValue;
        public double MaxValue;
        public EEParameter() { }
        /// <summary>
        /// Leaving out min and max gives a range from 0 to double.MaxValue, and Format keeps its F3
        /// default.
        /// </summary>
        public EEParameter(string name, string desc, string abbr, string units, double min = 0, double max = double.MaxValue)
        {
            Name = name;
            Desc = desc;
            ShortName = abbr;
            Units = units;
            MinValue = min;
            MaxValue = max;
        }

        public string NameWithUnits()
        {
            // Uses Desc rather than Name: Desc "Water depth" with Units "m" gives "Water depth
            // (m)".
            return string.Format("{0} ({1})", Desc, Units);

        }
    }
}
