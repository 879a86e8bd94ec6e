/*
 * Reads and writes C43E, one line per toxic class with volatilization settings. These are the
 * liquid-film option, molecular weight, Henry's constant, temperature coefficient, atmospheric
 * concentration and a rate multiplier. Read accepts two layouts, with or without the IVOL column,
 * and tells them apart by counting fields. It updates the Volatilization object of each class
 * already in model.ChemFate.Classes and recomputes the active flag from the option. Write always
 * emits the layout that includes IVOL.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.Input;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.WaterColumn;
using static EVRALIX.EFDC.MasterWrite;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
  public class CardC43E : EfdcCard
  {
    public override string CardId { get { return "C43E"; } }

    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
      StringWriter sb = new StringWriter();
      sb.WriteLine(strSeparator);
      sb.WriteLine("C43E TOXIC VOLATILIZATION PARAMETERS");
      sb.WriteLine("*");
      sb.WriteLine("*  NT      = TOXIC CONTAMINANT NUMBER ID");
      sb.WriteLine("*  IVOL    = 0 DO NOT USE VOLATILIZATION");
      sb.WriteLine("*            1 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: O'CONNOR");
      sb.WriteLine("*            2 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: MACKAY & YEUN");
      sb.WriteLine("*  MW      = MOLECULAR WEIGHT   (g/mole)");
      sb.WriteLine("*  HE      = HENRY'S CONSTANT, ( PA(atm)*m^3(water)/mole(gas) )");
      sb.WriteLine("*  TCOEFF  = MASS TRANSFER TEMPERATURE COEFFICIENT (dimensionless)");
      sb.WriteLine("*                TCOEFF**(TEM(L,KC)-20)");
      sb.WriteLine("*  AIRCON  = ATMOSPHERIC CONCENTRATION  (ug/l)");
      sb.WriteLine("*  MULT    = VOLATILIZATION RATE ADJUSTMENT FACTOR (dimensionless)");
      sb.WriteLine("*");
      sb.WriteLine("C43E       NT      IVOL          MW          HE      TCOEFF      AIRCON        MULT !  ID");
      return sb.ToString();
    }

    /// <summary>
    /// The card is read only when the version number is at least 8.3 and ProjVersion is at least
    /// V20170914.
    /// </summary>
    public override bool ShouldRead(CardReadContext ctx)
    {
      return ctx.Model.ProjEEVer >= 8.3 && ctx.Model.ProjVersion >= Versions.V20170914;
    }

    public override void Read(CardReadContext ctx)
    {
      Model model = ctx.Model;
      string[] lineParts;
      string comment = "";
      int parsed_count;
      int error_count = 0;
      string line = ctx.Lines[ctx.Index];
      // With ClassCount zero no line is consumed and the card is checked in.
      if(model.ChemFate.ClassCount > 0)
      {
        for(int i = 0; i < model.ChemFate.ClassCount; i++)
        {
          // ctx.Index advances before each read, so each class consumes exactly one data line.
          parsed_count = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out lineParts, out comment);
          // Six fields is the shortest row accepted: NT and five values, with no IVOL column.
          if(parsed_count >= 6)
          {
            try
            {
              // The list is indexed directly, so if it has no entry at i the indexer throws and
              // the row is logged with code 2.
              ChemFateClass constituent = model.ChemFate.Classes[i];
              constituent.Name = !string.IsNullOrWhiteSpace(comment) ? comment : $"Contaminant {i + 1}";
              // offset shifts the value columns by one when IVOL is present. With seven fields the
              // offset is 1 and molecular weight comes from lineParts[2]. With six fields the
              // offset is 0, molecular weight comes from lineParts[1], and KL_Opt keeps its
              // current value.
              int offset = 0;
              if(parsed_count > 6)
              {
                offset = 1;
                constituent.Volatilization.KL_Opt = (KineticOptions)Parse.ParseInt(lineParts[1], (int)constituent.Volatilization.KL_Opt);
              }
              constituent.Volatilization.MolecularWeight = Parse.ParseFltSafe(lineParts[offset + 1], constituent.Volatilization.MolecularWeight);
              constituent.Volatilization.HenrysConstant = Parse.ParseFltSafe(lineParts[offset + 2], constituent.Volatilization.HenrysConstant);
              constituent.Volatilization.TempCoeff = Parse.ParseFltSafe(lineParts[offset + 3], constituent.Volatilization.TempCoeff);
              constituent.Volatilization.AtmosphericCon = Parse.ParseFltSafe(lineParts[offset + 4], constituent.Volatilization.AtmosphericCon);
              constituent.Volatilization.Multiplier = Parse.ParseFltSafe(lineParts[offset + 5], constituent.Volatilization.Multiplier);
              // IsActive is recomputed from KL_Opt after parsing, replacing any active state set
              // earlier, and option 0 turns volatilization off.
              constituent.Volatilization.IsActive = (int)constituent.Volatilization.KL_Opt > 0;
            }
            catch
            {
              error_count += 1;
              InputMaster.AddToErrorLog(ctx.CardId, i + 1, 2);
            }
          }
          else
          {
            error_count += 1;
            InputMaster.AddToErrorLog(ctx.CardId, i + 1, 1);
          }
        }
      }
      // The card is checked in only when every row parsed.
      if(error_count == 0)
        InputMaster.AddToCheckin(ctx.CardId);
    }

    public override void Write(CardWriteContext ctx)
    {
      Model model = ctx.Model;
      StreamWriter outStream = ctx.Writer;
      ChemFateModule ctCtrl = model.ChemFate;
      if(model.ChemFate.ClassCount > 0)
      {
        // Integers are written in a width of 9 and real values in a width of 11.
        const int szf = 11;
        var fInt = FormatInt(szf - 2);
        var fExp = FormatExpG(szf);
        for(int i = 0; i < ctCtrl.Classes.Count; i++)
        {
          ChemFateClass ctl = ctCtrl.Classes[i];
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.NTOXN);
          // IVOL is always written, so a file saved here is read back through the offset-1 path.
          outStream.Write(fInt, (int)ctl.Volatilization.KL_Opt);
          outStream.Write(fExp, ctl.Volatilization.MolecularWeight);
          outStream.Write(fExp, ctl.Volatilization.HenrysConstant);
          outStream.Write(fExp, ctl.Volatilization.TempCoeff);
          outStream.Write(fExp, ctl.Volatilization.AtmosphericCon);
          outStream.Write(fExp, ctl.Volatilization.Multiplier);
          if(!string.IsNullOrEmpty(ctl.Name))
            outStream.Write($" ! {ctl.Name}");
          outStream.WriteLine();
        }
      }
    }
  }
}
