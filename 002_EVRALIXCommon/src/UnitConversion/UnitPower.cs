namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Units of Power
    /// </summary>
    public abstract class UnitPower : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitPower() { m_Name = "Power"; }
        /// <summary>
        /// Standard Power constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitPower(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Power, id, name, abbr, scale, offset) { }
    }
    /// <summary>
    /// Units of Watt
    /// </summary>
    public class UnitPowerWatt : UnitPower
    {
        /// <summary>
        /// Power, unit W
        /// </summary>
        public UnitPowerWatt()
            : base(4900, "watt", "W", 1,0) { }
    }

    /// <summary>
    /// Units of Joule per Second
    /// </summary>
    public class UnitPowerJoulePerSec : UnitPower
    {
        /// <summary>
        /// Power, unit J/s
        /// </summary>
        public UnitPowerJoulePerSec()
            : base(4900, "joule/second", "J/s", 1, 0) { }
    }
    /// <summary>
    /// Newton meter per second is a unit of power
    /// </summary>
    public class UnitPowerNewtonMeterPeSec : UnitPower
    {
        /// <summary>
        /// Power, unit N.m/s
        /// </summary>
        public UnitPowerNewtonMeterPeSec()
            : base(4900, "newton meter/second", "N.m/s", 1, 0) { }
    }

    /// <summary>
    /// Units of Power GigaWatt
    /// </summary>
    public class UnitPowerGigaWatt : UnitPower
    {
        /// <summary>
        /// Power, unit GW
        /// </summary>
        public UnitPowerGigaWatt()
            : base(4903, "gigawatt", "GW", 1000000000, 0) { }
    }


    /// <summary>
    /// Units of Power MegaWatt
    /// </summary>
    public class UnitPowerMegaWatt : UnitPower
    {
        /// <summary>
        /// Power, unit MW
        /// </summary>
        public UnitPowerMegaWatt()
            : base(4902, "megawatt", "MW", 1000000, 0) { }
    }


    /// <summary>
    /// Units of Power KiloWatt
    /// </summary>
    public class UnitPowerKiloWatt : UnitPower
    {
        /// <summary>
        /// Power, unit kW
        /// </summary>
        public UnitPowerKiloWatt()
            : base(4901, "kilowatt", "kW", 1000, 0) { }
    }
    /// <summary>
    /// Units of kilojoule per second
    /// 1kJ/s = 1000W = 1kW
    /// </summary>
    public class UnitPowerKiloJoulePerSec : UnitPower
    {
        /// <summary>
        /// Power, unit kJ/s
        /// </summary>
        public UnitPowerKiloJoulePerSec()
            : base(4901, "kilojoule/second", "kJ/s", 1000, 0) { }
    }

    /// <summary>
    /// Units of megajoule per second
    /// 1MJ/s = 1000kW = 1MW
    /// </summary>
    public class UnitPowerMegaJoulePerSec : UnitPower
    {
        /// <summary>
        /// Power, unit MJ/s
        /// </summary>
        public UnitPowerMegaJoulePerSec()
            : base(4902, "megajoule/second", "MJ/s", 1000000, 0) { }
    }
    /// <summary>
    /// Units of gigajoule per second
    /// 1GJ/s = 1000MW = 1GW
    /// </summary>
    public class UnitPowerGigaJoulePerSec : UnitPower
    {
        /// <summary>
        /// Power, unit GJ/s
        /// </summary>
        public UnitPowerGigaJoulePerSec()
            : base(4903, "gigajoule/second", "GJ/s", 1000000000, 0) { }
    }
    /// <summary>
    /// Unit of power, kilogram-force meter/second
    /// </summary>
    public class UnitPowerKgfMeterPerSec : UnitPower
    {
        /// <summary>
        /// Power, unit kgf.m/s
        /// </summary>
        public UnitPowerKgfMeterPerSec()
            : base(0, "kilogram-force meter/second", "kgf.m/s", 9.80665, 0) { }
    }


    /// <summary>
    /// Unit of power, kilopond meter/second 
    /// </summary>
    public class UnitPowerKilopondMeterPerSec : UnitPower
    {
        /// <summary>
        /// Power, unit kp.m/s
        /// </summary>
        public UnitPowerKilopondMeterPerSec()
            : base(0, "kilopond meter/second", "kp.m/s", 9.80665, 0) { }
    }

    /// <summary>
    /// Unit of power, kilocalorie/second [I.T.]
    /// </summary>
    public class UnitPowerKilocaloriePerSec : UnitPower
    {
        /// <summary>
        /// Power, kilocalorie/second
        /// </summary>
        public UnitPowerKilocaloriePerSec()
            : base(0, "kilocalorie/second [I.T.]", "", 4186.8, 0) { }
    }
    /// <summary>
    /// Unit of power, calorie/second [I.T.]
    /// </summary>
    public class UnitPowerCaloriePerSec : UnitPower
    {
        /// <summary>
        /// Power, calorie/second 
        /// </summary>
        public UnitPowerCaloriePerSec()
            : base(0, "calorie/second [I.T.]", "", 4.1868, 0) { }
    }

   
    /// <summary>
    /// Unit of power, BTU per hour [I.T.]	
    /// </summary>
    public class UnitPowerBtuPerHour : UnitPower
    {
        /// <summary>
        /// Power, BTU per hour 
        /// </summary>
        public UnitPowerBtuPerHour()
            : base(0, "Btu/hour [I.T.]", "Btu/h", 0.29307107, 0) { }
    }
    /// <summary>
    /// Unit of power, BTU per second [I.T.]	
    /// </summary>
    public class UnitPowerBtuPerSec : UnitPower
    {
        /// <summary>
        /// Power, BTU per second 
        /// </summary>
        public UnitPowerBtuPerSec()
            : base(0,"Btu/second [I.T.]", "Btu/s", 1055.055852, 0) { }
    }
    
    /// <summary>
    /// Unit of power, pound square foot/cubic second 
    /// </summary>
    public class UnitPowerLbFt2PerSec : UnitPower
    {
        /// <summary>
        /// Power, lb.ft²/s
        /// </summary>
        public UnitPowerLbFt2PerSec()
            : base(0, "pound square foot/cubic second", "lb.ft²/s", 0.04214011, 0) { }
    }
    /// <summary>
    /// Unit of power, dyne centimeter/second
    /// </summary>
    public class UnitPowerDynCmPerSec : UnitPower
    {
        /// <summary>
        /// Power, dyne.cm/s
        /// </summary>
        public UnitPowerDynCmPerSec()
            : base(0, "dyne centimeter/second", "dyn.cm/s", 1e-07, 0) { }
    }

    /// <summary>
    ///  Unit of power, erg/second
    /// </summary>
    public class UnitPowerErgPerSec : UnitPower
    {
        /// <summary>
        /// Power, erg/s
        /// </summary>
        public UnitPowerErgPerSec()
            : base(0, "erg/second", "erg/s", 1e-07, 0) { }
    }

    /// <summary>
    /// Unit of power, foot pound-force/second
    /// </summary>
    public class UnitPowerFtLbfPerSec : UnitPower
    {
        /// <summary>
        /// Power, ft.lbf/s
        /// </summary>
        public UnitPowerFtLbfPerSec()
            : base(0, "foot pound-force/second", "", 1.3558179, 0) { }
    }
    /// <summary>
    /// Unit of power, foot poundal/second
    /// </summary>
    public class UnitPowerFtPdlPerSec : UnitPower
    {
        /// <summary>
        /// Power, ft.pdl/s
        /// </summary>
        public UnitPowerFtPdlPerSec()
            : base(0, "foot poundal/second", "", 0.04214011, 0) { }
    }
    /// <summary>
    /// Unit of Cheval Vapeur
    /// </summary>
    public class UnitPowerChevalVapeur : UnitPower
    {
        /// <summary>
        /// Power, cheval vapeur
        /// </summary>
        public UnitPowerChevalVapeur()
            : base(0, "cheval vapeur", "", 735.49875, 0) { }
    }
    /// <summary>
    /// Unit of power, clusec
    /// </summary>
    public class UnitPowerClusec : UnitPower
    {
        /// <summary>
        /// Power, clusec
        /// </summary>
        public UnitPowerClusec()
            : base(0, "clusec", "", 1.3332237e-06, 0) { }
    }
    /// <summary>
    /// Unit of power, horsepower (international)
    /// </summary>
    public class UnitPowerIntlHP : UnitPower
    {
        /// <summary>
        /// Power, HP
        /// </summary>
        public UnitPowerIntlHP()
            : base(0, "horsepower [international]", "HP", 745.69987, 0) { }
    }
    /// <summary>
    /// Unit of power, horsepower (electric)
    /// </summary>
    public class UnitPowerElectricHP : UnitPower
    {
        /// <summary>
        /// Power, HP
        /// </summary>
        public UnitPowerElectricHP()
            : base(0, "horsepower [electric]", "HP", 746.0, 0) { }
    }
    /// <summary>
    /// Unit of power, horsepower (metric)
    /// </summary>
    public class UnitPowerMetricHP : UnitPower
    {
        /// <summary>
        /// Power, HP
        /// </summary>
        public UnitPowerMetricHP()
            : base(0, "horsepower [metric]", "HP", 735.49875, 0) { }
    }
    /// <summary>
    /// Unit of power, horsepower (water)
    /// </summary>
    public class UnitPowerWaterHP : UnitPower
    {
        /// <summary>
        /// Power, HP
        /// </summary>
        public UnitPowerWaterHP()
            : base(0,"horsepower [water]", "HP", 746.043, 0) { }
    }

    /// <summary>
    /// Unit of power, ton of refrigeration
    /// </summary>
    public class UnitPowerTonOfRefrigeration : UnitPower
    {
        /// <summary>
        /// Power, ton of refrigeration
        /// </summary>
        public UnitPowerTonOfRefrigeration()
            : base(0, "ton of refrigeration", "", 3516.85284, 0) { }
    }
    /// <summary>
    /// Unit of power, poncelet
    /// </summary>
    public class UnitPowerPoncelet : UnitPower
    {
        /// <summary>
        /// Power, poncelet
        /// </summary>
        public UnitPowerPoncelet()
            : base(0, "poncelet", "", 980.665, 0) { }
    }
    /// <summary>
    /// Unit of power, pferdestarke
    /// </summary>
    public class UnitPowerPferdestarke : UnitPower
    {
        /// <summary>
        /// Power, pferdestarke
        /// </summary>
        public UnitPowerPferdestarke()
            : base(0, "pferdestarke", "", 735.49875, 0) { }
    }
    /// <summary>
    /// Unit of power, inch ounce-force revolution/minute
    /// </summary>
    public class UnitPowerInchOzfRevolutionPerMin : UnitPower
    {
        /// <summary>
        /// Power, inch.ozf.rev/min
        /// </summary>
        public UnitPowerInchOzfRevolutionPerMin()
            : base(0, "inch ounce-force revolution/minute", "", 0.00073948398, 0) { }
    }
}
