/*
 * Describes a displayable model quantity: names, units, a numeric format string defaulting to
 * "F3", and an allowed range that by default runs from 0 to double.MaxValue.
 */
namespace EVRALIX
{
    public class EEParameter
    {
        public string Name;
        public string ShortName;
        public string Desc;
        public string Format = "F3";
        public string Units;
        public double MinValue;
        public double MaxValue;

        public EEParameter()
        {
        }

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
            // Labels with Desc rather than Name, followed by the units in parentheses.
            return string.Format("{0} ({1})", Desc, Units);
        }
    }
}
