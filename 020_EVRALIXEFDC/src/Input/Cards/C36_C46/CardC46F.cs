/*
 * Reads and writes one line of volatilization settings per tracer class: option, molecular weight,
 * Henry's constant, temperature coefficient, atmospheric concentration and rate multiplier. Read
 * walks the classes in order and pairs each with the next line of the file by position, not by the
 * class number in field 0. Write emits the same seven fields with the class number first and the
 * class name as trailing text. GetHeader adds the column description only when the model is
 * EFDC_EVRALIX with tracers enabled.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.WaterColumn;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary>
    /// Source file EFDC.for reads the gas transfer option, molecular weight of the volatile material, Henry's constant at 20
    /// C, and the temperature adjustment factor for each tracer class. A FORTVOLAT is calculated.
    /// </summary>
    public class CardC46F : EfdcCard
    {
        public override string CardId => "C46F";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();

            // ShouldWrite uses a separate test, not GVC and at least one class, so the two
            // conditions are checked independently.
            if (model.IsEFDC_EVRALIX && model.TracerModule.Enabled)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C46F DYE CLASS VOLATILIZATION PARAMETERS");
                sw.WriteLine("*");
                sw.WriteLine("*  CLASS #");
                sw.WriteLine("*  IVOL    = 0 DO NOT USE VOLATILIZATION");
                sw.WriteLine("*            1 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: O'CONNOR");
                sw.WriteLine("*            2 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: MACKAY & YEUN");
                sw.WriteLine("*  MW      = MOLECULAR WEIGHT   (g/mole)");
                sw.WriteLine("*  HE      = HENRY'S CONSTANT, ( PA(atm)*m^3(water)/mole(gas) )");
                sw.WriteLine("*  TCOEFF  = MASS TRANSFER TEMPERATURE (dimensionless)");
                sw.WriteLine("*                TCOEFF**(TEM(L,KC)-20)");
                sw.WriteLine("*  AIRCON  = ATMOSPHERIC CONCENTRATION  (ug/l)");
                sw.WriteLine("*  MULT    = VOLATILIZATION RATE ADJUSTMENT FACTOR (dimensionless)");
                sw.WriteLine("*");
                sw.WriteLine("C46F   CLASS    IVOL         MW         HE      TCOEFF     AIRCON        MULT   ! ID");
            }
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
                for (var m = 0; m < model.TracerModule.ClassCount; m++)
                {
                    // Each class consumes exactly one line whether it parses or not, so a short
                    // line does not shift later classes onto the wrong data.
                    n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out pstr, out tstr);

                    // Seven fields (indices 0 to 6) are required, and field 0, the class number,
                    // is skipped. A shorter line logs code (1, 1) and leaves that class unchanged.
                    if (n > 6)
                    {
                        var cls = model.TracerModule.Classes[m];

                        cls.Volatil.KL_Opt = (KineticOptions)Parse.ParseInt(pstr[1], (int) cls.Volatil.KL_Opt);
                        cls.Volatil.MolecularWeight = Parse.ParseFltSafe(pstr[2], cls.Volatil.MolecularWeight);
                        cls.Volatil.HenrysConstant = Parse.ParseFltSafe(pstr[3], cls.Volatil.HenrysConstant);
                        cls.Volatil.TempCoeff = Parse.ParseFltSafe(pstr[4], cls.Volatil.TempCoeff);
                        cls.Volatil.AtmosphericCon = Parse.ParseFltSafe(pstr[5], cls.Volatil.AtmosphericCon);
                        cls.Volatil.Multiplier = Parse.ParseFltSafe(pstr[6], cls.Volatil.Multiplier);

                        // Volatilization is active exactly when the option is above 0, so IVOL 0
                        // turns it off even when the other values are set.
                        cls.Volatil.IsActive = (int)cls.Volatil.KL_Opt > 0;
                    }
                    else
                    {
                        j = 1;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
                    }

                }
            }
            catch
            {
                // An exception stops the remaining classes and logs code (1, 2); either error path
                // withholds check-in.
                j = 1;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
            }
            if (j == 0)
                InputMaster.AddToCheckin(ctx.CardId);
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
                
                // The class number is written as j + 1 to match the 1-based CLASS column, and the
                // class name follows '!' as the line's trailing text.
                write.WriteLine($@"    {j + 1,8:D} {(int)cls.Volatil.KL_Opt,7:D} {cls.Volatil.MolecularWeight,10:0.000E+0} {cls.Volatil.HenrysConstant,10:0.000E+0}  {cls.Volatil.TempCoeff,10:0.000E+0} {cls.Volatil.AtmosphericCon,10:0.000E+0}  {cls.Volatil.Multiplier,10:F5}   ! {((BaseConstituentClass)cls).Name}");
            }
        }
    }
}
