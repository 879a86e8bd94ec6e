/*
 * Reads and writes the C43B card, which has one line per toxic class holding the kinetic switches
 * and the water-column limit. Read expects model.ChemFate.Classes to already hold an entry for
 * each class index. It updates bulk decay, biodegradation, the volatilization mode and WCLimit on
 * that entry, consuming one line per class by advancing ctx.Index. The photolysis, hydrolysis and
 * daughter-product columns are skipped on read and written as zeros, and Write keeps the same
 * column order.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC.Input;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.MasterWrite;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
  public class CardC43B : EfdcCard
  {
    public override string CardId { get { return "C43B"; } }

    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
      StringWriter sb = new StringWriter();
      sb.WriteLine(strSeparator);
      sb.WriteLine("C43B TOXIC KINETIC OPTION FLAGS");
      sb.WriteLine("*");
      sb.WriteLine("*          NT: TOXIC CONTAMINANT NUMBER ID");
      sb.WriteLine("*  ITOXKIN(1): 0 DO NOT USE BULK DECAY");
      sb.WriteLine("*            : 1 USE BULK DECAY FOR WATER COLUMN AND SEDIMENT");
      sb.WriteLine("*  ITOXKIN(2): 0 DO NOT USE BIODEGRADATION");
      sb.WriteLine("*            : 1 USE BIODEGRADATION FOR WATER COLUMN AND SEDIMENT");
      sb.WriteLine("*  ITOXKIN(3): 0 DO NOT USE VOLATILIZATION");
      sb.WriteLine("*            : 1 USE VOLATILIZATION");
      sb.WriteLine("*  ITOXKIN(4): 0 DO NOT USE PHOTOLYSIS             (NOT IMPLEMENTED)");
      sb.WriteLine("*            : 1 USE PHOTOLYSIS FOR WATER COLUMN   (NOT IMPLEMENTED)");
      sb.WriteLine("*  ITOXKIN(5): 0 DO NOT USE HYDROLYSIS             (NOT IMPLEMENTED)");
      sb.WriteLine("*            : 1 USE HYDROLYSIS FOR WATER COLUMN   (NOT IMPLEMENTED)");
      sb.WriteLine("*  ITOXKIN(6): 0 DO NOT USE DAUGHTER PRODUCTS      (NOT IMPLEMENTED)");
      sb.WriteLine("*            : 1 USE DAUGHTER PRODUCTS             (NOT IMPLEMENTED)");
      sb.WriteLine("*     WCLIMIT: MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
      sb.WriteLine("*");
      sb.WriteLine("C43B       NT       KIN(1)       KIN(2)       KIN(3)       KIN(4)       KIN(5)       KIN(6)     WCLIMIT ! ID");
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
          // At least seven fields are needed: NT and six flags. WCLIMIT in the eighth field is
          // optional, so a row without it still parses and keeps the current WCLimit.
          if(parsed_count >= 7)
          {
            try
            {
              // The list is indexed directly, so if it has no entry at i the indexer throws and
              // the row is logged with code 2.
              ChemFateClass constituent = model.ChemFate.Classes[i];
              // The name comes from the line's comment, or is "Contaminant Kin n" when the comment
              // is blank.
              constituent.Name = !string.IsNullOrWhiteSpace(comment) ? comment : $"Contaminant Kin {i + 1}";
              // Accepts either boolean text or an integer; on the integer path any value above
              // zero means on, and the current setting is the fallback. For example, "2" gives
              // true and "0" gives false.
              constituent.UseBulkDecay = Parse.ParseBool(lineParts[1], Parse.ParseInt(lineParts[1], constituent.UseBulkDecay ? 1 : 0) > 0);
              constituent.UseBioDecay = Parse.ParseBool(lineParts[2], Parse.ParseInt(lineParts[2], constituent.UseBioDecay ? 1 : 0) > 0);
              // This field selects the volatilization option. Zero switches volatilization off but
              // leaves KL_Opt as it was; a positive value both activates volatilization and stores
              // that value as KL_Opt.
              int intVal = Parse.ParseInt(lineParts[3]);
              constituent.Volatilization.IsActive = intVal > 0;
              if(intVal > 0)
                constituent.Volatilization.KL_Opt = (KineticOptions)intVal;

              if(parsed_count >= 8)
                constituent.WCLimit = Parse.ParseFlt(lineParts[7], constituent.WCLimit);
            }
            catch
            {
              // An exception in any field logs code 2 for row i + 1, and the remaining rows are
              // still read.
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
        const int sz = 9;
        var fInt = FormatInt(sz);
        for(int i = 0; i < ctCtrl.Classes.Count; i++)
        {
          ChemFateClass ctl = ctCtrl.Classes[i];
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.NTOXN);
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.UseBulkDecay ? 1 : 0);
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.UseBioDecay ? 1 : 0);
          // Inactive volatilization is written as 0 whatever KL_Opt holds, and Read decodes 0 back
          // to inactive.
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.Volatilization.IsActive ? (int)ctl.Volatilization.KL_Opt : 0);
          // The three kinetic columns that Read ignores are always written as 0.
          outStream.Write(MasterWrite.formatIndent + fInt, 0);
          outStream.Write(MasterWrite.formatIndent + fInt, 0);
          outStream.Write(MasterWrite.formatIndent + fInt, 0);
          // WCLimit is written in a width of 9 with up to six significant digits, so 12.3456789
          // prints as "  12.3457".
          outStream.Write(MasterWrite.formatIndent + "{0,9:g6}", ctl.WCLimit);
          if(!string.IsNullOrEmpty(ctl.Name))
            outStream.Write($" ! {ctl.Name}");
          outStream.WriteLine();
        }
      }
    }
  }
}
