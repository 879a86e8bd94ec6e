using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Tracers;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary>
    /// Source file EFDC.for ... This subroutine, READINP_C46E, reads in for each tracer class: class type, FORTDECAY, FORTGROW, temp 
    /// multiplier, reference temperature, settling rate, initial condition type flag, initial condition value, # of units, and units names 
    /// used in the tracer.  The naming convention for the classes is incremental and in the case of tracer goes T1-T4; in the 
    /// case of toxics goes each toxic (one for each class) plus all toxics listed T1-Tn.  
    /// <para>There is no limit to the number of units at the moment.  Incrementally names the units (for class Tracer): T1C1, (first conc.), 
    /// T1C2, T1C3, T1C4, T2C1, T2C2, T2C3, T2C4; for toxics: T1C1,T2C1,T3C1,T1C2,T2C2,T3C2,T1C3,T2C3,T3C3 (3 class, 3 units). 
    /// <see cref="Units.GetUnits(string)"/> converts string units to units class (for KZERO & KFIRST rates). 
    /// The for loop ends by assigning values to class properties.</para>
    /// </summary>
    public class CardC46E : EfdcCard
    {
        public override string CardId => "C46E";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C46E DYE CLASS PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*  CLASS #");
            sw.WriteLine("*  ITYPE   = DYE CLASS TYPE");
            sw.WriteLine("*            0 - CONSERVATIVE");
            sw.WriteLine("*            1 - NON-CONSERVATIVE WTIH OPTIONAL SETTLING AND/OR DECAY");
            sw.WriteLine("*            2 - AGE OF WATER");
            sw.WriteLine("*  KRATE0  = 0th ORDER DECAY/GROWTH RATE AT REFERENCE TEMPERATURE (TREF) degC (1/s)");
            sw.WriteLine("*  KRATE1  = FIRST ORDER DECAY/GROWTH RATE AT REFERENCE TEMPERATURE (TREF) degC (1/s)");
            sw.WriteLine("*  THETA   = TEMPERATURE ADJUSTMENT COEFFICIENT (DIMENSIONLESS)");
            sw.WriteLine("*  TREF    = REFERENCE TEMPERATURE (degC)");
            sw.WriteLine("*  SETTLE  = SETTLING RATE (M/DAY)");
            sw.WriteLine("*  ICFLAG  = TYPE OF INITIAL CONDITION");
            sw.WriteLine("*            0 - USE CONSTANT INITIAL CONCENTRATION SPECIFIED IN DYEIC");
            sw.WriteLine("*            1 - READ FROM DYE.INP");
            sw.WriteLine("*  DYEIC   = CONSTANT INITIAL CONCENTRATION (MG/L)");
            sw.WriteLine("*  WCLIMIT = MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
            sw.WriteLine("*  UNITS   = UNITS OF DYE CLASS (text)");
            sw.WriteLine("*");
            sw.WriteLine("C46E   CLASS   ITYPE     KRATE0     KRATE1    THETA    TREF     SETTLE  ICFLAG     DYEIC   WCLIMIT    UNITS   ! ID");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var pstr = new string[0];
            string tstr = "";
            var j = 0;
            int n;

            string card = ctx.Lines[ctx.Index];

            try
            {
                // One data line is read per class, in class order. Field 0, the class number, is
                // not used, so lines are matched by position only.
                for (var m = 0; m < model.TracerModule.ClassCount; m++)
                {
                    n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out pstr, out tstr);

                    // A short line is logged and skipped, and that class keeps its prior values.
                    // The index has already advanced, so later lines stay aligned.
                    if (n < 8)
                    {
                        j = 1;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
                        continue;
                    }

                    var cls = model.TracerModule.Classes[m];

                    // Text after the fields (written as "! Name") renames the class. An empty
                    // remainder keeps the current name.
                    if (!string.IsNullOrEmpty(tstr)) ((BaseConstituentClass)cls).Name = tstr;

                    // The type is parsed first because the default unit below depends on it.
                    cls.Type = (DyeType)Parse.ParseInt(pstr[1], (int)cls.Type);
                    // The file holds rates per second, and the model holds them per day. For
                    // example, 1.0E-05 1/s is stored as 0.864 1/day.
                    cls.ZeroOrderDecayRate = Parse.ParseFltSafe(pstr[2], cls.ZeroOrderDecayRate) * 86400F;
                    cls.FirstOrderDecayRate = Parse.ParseFltSafe(pstr[3], cls.FirstOrderDecayRate) * 86400F;
                    cls.TemperatureAdjustmentCoefficient = Parse.ParseFltSafe(pstr[4], cls.TemperatureAdjustmentCoefficient);
                    cls.ReferenceTemperature = Parse.ParseFltSafe(pstr[5], cls.ReferenceTemperature);
                    cls.SettlingVelocity = Parse.ParseFltSafe(pstr[6], cls.SettlingVelocity);
                    cls.InitialConditions.Icflag = Parse.ParseInt(pstr[7], cls.InitialConditions.Icflag);

                    if (n > 8)
                        cls.InitialConditions.IcConstant = Parse.ParseFltSafe(pstr[8], cls.InitialConditions.IcConstant);

                    // Units sit in field 9 unless more than 10 fields are present. In that case
                    // field 9 is WCLIMIT and units move to field 10.
                    var unitIdx = 9;

                    // new 1.1 revision
                    if (n > 10)
                    {
                        cls.WCLimit = Parse.ParseFltSafe(pstr[9], cls.WCLimit);
                        unitIdx = 10;
                    }


                    //assign default unit types if less than the card value
                    if (cls.Type == DyeType.AgeOfWater)
                        cls.Unit = new UnitTimeDay();
                    else
                        cls.Unit = new UnitDensityMilligramPerLiter();

                    // The unit has just been reset to a default: days for age of water, mg/L
                    // otherwise. A missing or empty units field keeps that default.
                    if (n <= unitIdx || pstr[unitIdx] == "")
                        continue;

                    // Unit text that matches no known unit also keeps the default.
                    cls.Unit = FindUnit(cls, pstr[unitIdx]) ?? cls.Unit;
                }
            }
            catch
            {
                j = 1;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
            }

            if (j == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        private static IUnits FindUnit(TracerClass cls, string text)
        {
            // The text is matched case-insensitively against the class's own unit list first. The
            // general lookup is a fallback and may yield null.
            IUnits unit = cls.AvailableUnits.FirstOrDefault(u => string.Equals(u.Abbr, text, StringComparison.OrdinalIgnoreCase));

            //users might mess with this value and ruin the whole thing, if not found then try to get one independent of the available
            if (unit == null)
                unit = Units.GetUnits(text);

            return unit;
        }

        public override bool ShouldWrite(Model model, Constants.Enums.InputFormat fileFormat)
        {
            return (!model.IsEFDC_GVC) && (model.TracerModule.ClassCount > 0);
        }
        
        public override void Write(CardWriteContext ctx)
        {
            var write = ctx.Writer;
            var model = ctx.Model;

            for (int j = 0; j < model.TracerModule.ClassCount; j++)
            {
                var cls = model.TracerModule.Classes[j];

                // WCLIMIT and the units column are always written, and rates are divided back to
                // 1/s. For example, 0.864 1/day is written as 1.000E-5.
                write.WriteLine($@"    {j + 1,8:D} {(int)cls.Type,7:D} {(cls.ZeroOrderDecayRate / 86400F),10:0.000E+0} {(cls.FirstOrderDecayRate / 86400F),10:0.000E+0} {cls.TemperatureAdjustmentCoefficient,8:F4} {cls.ReferenceTemperature,7:F2} {cls.SettlingVelocity,10:0.000E+0} {cls.InitialConditions.Icflag,7:D} {cls.InitialConditions.IcConstant,9:G6} {cls.WCLimit,9:G6} {cls.UnitLabel ?? "",8}   ! {((BaseConstituentClass)cls).Name}");              
            }
        }
    }
}
