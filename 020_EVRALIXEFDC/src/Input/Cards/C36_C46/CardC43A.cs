/*
 * Reads and writes the C43A card. The card has one line per toxic contaminant class, giving the
 * class's initial-condition mode, the bed units and constant water and bed concentrations. Read
 * consumes one data line per class, advancing ctx.Index past each one. It fills ChemFateClass
 * entries in model.ChemFate.Classes and creates any entry that does not yet exist; the C43B, C43D
 * and C43E readers index that list directly. Write turns the same fields back into fixed-width
 * rows and recombines the two flags into one code.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.Input;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.MasterWrite;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
  public class CardC43A : EfdcCard
  {
    public override string CardId { get { return "C43A"; } }

    /// <summary>
    /// Returns fixed header text whose last line labels the five columns in the order Read and
    /// Write use them.
    /// </summary>
    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
      StringWriter sb = new StringWriter();
      sb.WriteLine(strSeparator);
      sb.WriteLine("C43A TOXIC CONTAMINANT INITIAL CONDITIONS");
      sb.WriteLine("*  USER MAY CHANGE ORDER OF MAGNITUDE OF WATER AND SED PHASE TOXIC CONCENTRATIONS");
      sb.WriteLine("*  AND PARTITION COEFFICIENTS ON C44 & C45 BUT MUST BE CONSISTENT UNITS");
      sb.WriteLine("*");
      sb.WriteLine("*       NT: TOXIC CONTAMINANT NUMBER ID");
      sb.WriteLine("*   ITXINT: 0 FOR SPATIALLY CONSTANT WATER COL AND BED INITIAL CONDITIONS");
      sb.WriteLine("*           1 FOR SPATIALLY VARIABLE WATER COLUMN INITIAL CONDITIONS");
      sb.WriteLine("*           2 FOR SPATIALLY VARIABLE BED INITIAL CONDITIONS");
      sb.WriteLine("*           3 FOR SPATIALLY VARIABLE WATER COL AND BED INITIAL CONDITION");
      sb.WriteLine("*  ITXBDUT: SET TO 0 FOR INITIAL BED GIVEN BY TOTAL TOXIC CONCENTRATION (mg/m^3)");
      sb.WriteLine("*           SET TO 1 FOR INITIAL BED GIVEN BY TOTAL SEDIMENT NORMALIZED CONCENTRATION  (mg/kg)");
      sb.WriteLine("*  TOXINTW: INIT WATER COLUMN TOT TOXIC VARIABLE CONCENTRATION (ug/L)");
      sb.WriteLine("*  TOXINTB: INIT SED BED TOXIC CONCENTRATION.  SEE ITXBDUT FOR UNITS");
      sb.WriteLine("*");
      sb.WriteLine("C43A       NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB   ! ID");
      return sb.ToString();
    }

    /// <summary>
    /// The card is read only when both checks pass: the project version number is at least 8.3 and
    /// ProjVersion is at least V20170914.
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
      // With ClassCount zero no line is consumed, and the card is still checked in because no
      // error was counted.
      if(model.ChemFate.ClassCount > 0)
      {
        for(int i = 0; i < model.ChemFate.ClassCount; i++)
        {
          // The pre-increment moves ctx.Index to the next line before reading, so after the loop
          // ctx.Index rests on the last data line consumed. A row needs at least five fields (NT
          // plus four values); a shorter row is logged with code 1 and that class is left
          // unchanged.
          parsed_count = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out lineParts, out comment);
          if(parsed_count >= 5)
          {
            try
            {
              // Reuses the class at index i when one is present; otherwise a new class numbered i
              // + 1 is created and appended at the end of this try block.
              ChemFateClass constituent = (model.ChemFate.Classes.Count > i && model.ChemFate.Classes[i] != null) ? model.ChemFate.Classes[i] : new ChemFateClass(i + 1);
              // The line's comment becomes the name, or "Contaminant n" when the comment is blank.
              // The other C43 cards also set Name, so whichever card is read last decides it.
              constituent.Name = !string.IsNullOrWhiteSpace(comment) ? comment : $"Contaminant {i + 1}";
              constituent.NTOXN = i + 1;

              // ITXINT packs two flags: 1 sets water, 2 sets bed and 3 sets both, while 0 or any
              // other value clears both. For example, "3" gives water 1 and bed 1.
              int intIC = Parse.ParseInt(lineParts[1]);
              constituent.InitialConditionsWater.Icflag = (intIC == 1 || intIC == 3) ? 1 : 0;
              constituent.InitialConditionsBed.Icflag = (intIC == 2 || intIC == 3) ? 1 : 0;

              // BedInputUnits is one shared setting, so each row overwrites it and the last row's
              // value stays. The current value is passed as the fallback.
              model.ChemFate.ControlData.BedInputUnits = Parse.ParseInt(lineParts[2], model.ChemFate.ControlData.BedInputUnits);
              constituent.InitialConditionsWater.IcConstant = (float)Parse.ParseDblSafe(lineParts[3], constituent.InitialConditionsWater.IcConstant);
              constituent.InitialConditionsBed.IcConstant = (float)Parse.ParseDblSafe(lineParts[4], constituent.InitialConditionsBed.IcConstant);

              if(!model.ChemFate.Classes.Contains(constituent))
                model.ChemFate.Classes.Add(constituent);
            }
            catch
            {
              // A parse failure in any field logs code 2 for row i + 1, and the loop moves on to
              // the next row.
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
      // The card is checked in only when no row failed.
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
        const int sz = 9;
        var fInt = FormatInt(sz);
        var fExp = FormatExpG(sz);
        // Emits one row per entry in Classes, and the NT column comes from NTOXN rather than from
        // the position in the list.
        for(int i = 0; i < ctCtrl.Classes.Count; i++)
        {
          ChemFateClass ctl = ctCtrl.Classes[i];
          // Rebuilds ITXINT as the water flag plus twice the bed flag: water only gives 1, bed
          // only gives 2 and both give 3, which matches how Read decodes it.
          int intIC = (ctl.InitialConditionsWater.Icflag == 1 ? 1 : 0) + (ctl.InitialConditionsBed.Icflag == 1 ? 2 : 0);
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.NTOXN);
          outStream.Write(fInt, intIC);
          // The same shared BedInputUnits value is repeated on every row.
          outStream.Write(fInt, ctCtrl.ControlData.BedInputUnits);
          outStream.Write(fExp, ctl.InitialConditionsWater.IcConstant);
          outStream.Write(fExp, ctl.InitialConditionsBed.IcConstant);
          // The name goes after " ! ", in the ID position shown in the header.
          if(!string.IsNullOrEmpty(ctl.Name))
            outStream.Write($"   ! {ctl.Name}");
          outStream.WriteLine();
        }
      }
    }
  }
}
