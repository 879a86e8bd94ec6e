/*
 * Reads and writes C43D, one line per toxic class with bulk decay and biodegradation parameters
 * for the water column and the sediment bed. Read updates the DegradationWater and DegradationBed
 * objects of each class already in model.ChemFate.Classes, consuming one line per class. Write
 * emits the same ten values per class in the same order, so field position is the only link
 * between a value and its target. The bed entries carry maximum-depth limits that the water
 * entries lack.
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
  public class CardC43D : EfdcCard
  {
    public override string CardId { get { return "C43D"; } }

    /// <summary>
    /// As an example of the formula lines, a rate of 1e-6 with a Q10 of 2 at 30 °C against a 20 °C
    /// reference becomes 1e-6 × 2^1 = 2e-6.
    /// </summary>
    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
      StringWriter sb = new StringWriter();
      sb.WriteLine(strSeparator);
      sb.WriteLine("C43D TOXIC BULK DECAY AND BIODEGRADATION PARAMETERS");
      sb.WriteLine("*");
      sb.WriteLine("*          NT: TOXIC CONTAMINANT NUMBER ID");
      sb.WriteLine("*  TOX_BLK_KW: BULK DECAY RATE IN THE WATER COLUMN  (1/SECOND)");
      sb.WriteLine("*  TOX_BLK_KB: BULK DECAY RATE IN THE SEDIMENT BED  (1/SECOND)");
      sb.WriteLine("* TOX_BLK_MXD: MAXIMUM DEPTH OF BULK DECAY IN THE SEDIMENT BED  (METERS)");
      sb.WriteLine("*  TOX_BIO_KW: BIODEGRADATION RATE IN THE WATER COLUMN  (1/SECOND)");
      sb.WriteLine("*  TOX_BIO_KB: BIODEGRADATION RATE IN THE SEDIMENT BED  (1/SECOND)");
      sb.WriteLine("* TOX_BIO_MXD: MAXIMUM DEPTH OF BIODEGRADATION IN THE SEDIMENT BED  (METERS)");
      sb.WriteLine("*TOX_BIO_Q10W: Q10 TEMPERATURE ADJUSTMENT COEFFICIENT FOR WATER COLUMN");
      sb.WriteLine("*              BIODEGRADATION(dimensionless)");
      sb.WriteLine("*TOX_BIO_Q10B: Q10 TEMPERATURE ADJUSTMENT COEFFICIENT FOR SEDIMENT BED");
      sb.WriteLine("*              BIODEGRADATION(dimensionless)");
      sb.WriteLine("*  TOX_BIO_TW: REFERENCE TEMPERATURE FOR BIODEGRADATION IN WATER COLUMN (DEG C)");
      sb.WriteLine("*     COEFF = TOX_BIO_KW(NT)*TOX_BIO_Q10W(NT)^((TEM(L,K)-TOX_BIO_TB(NT))/10)");
      sb.WriteLine("*  TOX_BIO_TB: REFERENCE TEMPERATURE FOR BIODEGRADATION IN SEDIMENT BED (DEG C)");
      sb.WriteLine("*     COEFF = TOX_BIO_KB(NT)*TOX_BIO_Q10B(NT)^((TEMB(L)-TOX_BIO_TB(NT))/10)");
      sb.WriteLine("*");
      sb.WriteLine("C43D       NT    BLK_KW    BLK_KB   BLK_MXD    BIO_KW     BIO_KB BIO_MXD      Q10W      Q10B    BIO_TW    BIO_TW   ! ID");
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
          // At least eleven fields are needed: NT plus ten values. Any fields after the eleventh
          // are ignored.
          if(parsed_count > 10)
          {
            try
            {
              // The list is indexed directly, so if it has no entry at i the indexer throws and
              // the row is logged with code 2.
              ChemFateClass constituent = model.ChemFate.Classes[i];
              // The name comes from the line's comment, or is "Contaminant n" when the comment is
              // blank; this replaces any name set by another card read earlier.
              constituent.Name = !string.IsNullOrWhiteSpace(comment) ? comment : $"Contaminant {i + 1}";
              // Fields 1 to 3 are the bulk water rate, the bulk bed rate and the bulk bed depth
              // limit. Fields 4 to 6 repeat that pattern for biodegradation, 7 and 8 are the water
              // and bed Q10 coefficients, and 9 and 10 are the water and bed reference
              // temperatures. Each field passes the current value as its fallback.
              constituent.DegradationWater.BulkRate = Parse.ParseDblSafe(lineParts[1], constituent.DegradationWater.BulkRate);
              constituent.DegradationBed.BulkRate = Parse.ParseDblSafe(lineParts[2], constituent.DegradationBed.BulkRate);
              constituent.DegradationBed.BulkMaxDepth = Parse.ParseDblSafe(lineParts[3], constituent.DegradationBed.BulkMaxDepth);
              constituent.DegradationWater.BioRate = Parse.ParseDblSafe(lineParts[4], constituent.DegradationWater.BioRate);
              constituent.DegradationBed.BioRate = Parse.ParseDblSafe(lineParts[5], constituent.DegradationBed.BioRate);
              constituent.DegradationBed.BioMaxDepth = Parse.ParseDblSafe(lineParts[6], constituent.DegradationBed.BioMaxDepth);
              constituent.DegradationWater.BioTempCoeff = Parse.ParseDblSafe(lineParts[7], constituent.DegradationWater.BioTempCoeff);
              constituent.DegradationBed.BioTempCoeff = Parse.ParseDblSafe(lineParts[8], constituent.DegradationBed.BioTempCoeff);
              constituent.DegradationWater.BioReferenceTemp = Parse.ParseDblSafe(lineParts[9], constituent.DegradationWater.BioReferenceTemp);
              constituent.DegradationBed.BioReferenceTemp = Parse.ParseDblSafe(lineParts[10], constituent.DegradationBed.BioReferenceTemp);
            }
            catch
            {
              // A failure partway through keeps the values already assigned to this class and logs
              // code 2 for row i + 1.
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
        var fExp = FormatExpG(sz);
        // Emits one row per entry in Classes, with the NT column taken from NTOXN.
        for(int i = 0; i < ctCtrl.Classes.Count; i++)
        {
          ChemFateClass ctl = ctCtrl.Classes[i];
          outStream.Write(MasterWrite.formatIndent + fInt, ctl.NTOXN);
          // The output order matches lineParts indices 1 to 10 in Read; reordering only one side
          // would shift values into the wrong parameters when the file is read back.
          outStream.Write(fExp, ctl.DegradationWater.BulkRate);
          outStream.Write(fExp, ctl.DegradationBed.BulkRate);
          outStream.Write(fExp, ctl.DegradationBed.BulkMaxDepth);
          outStream.Write(fExp, ctl.DegradationWater.BioRate);
          outStream.Write(fExp, ctl.DegradationBed.BioRate);
          outStream.Write(fExp, ctl.DegradationBed.BioMaxDepth);
          outStream.Write(fExp, ctl.DegradationWater.BioTempCoeff);
          outStream.Write(fExp, ctl.DegradationBed.BioTempCoeff);
          outStream.Write(fExp, ctl.DegradationWater.BioReferenceTemp);
          outStream.Write(fExp, ctl.DegradationBed.BioReferenceTemp);
          // The name is appended after " ! " as the row's ID.
          if(!string.IsNullOrEmpty(ctl.Name))
            outStream.Write(fExp, " ! " + ctl.Name);
          outStream.WriteLine();
        }
      }
    }
  }
}
