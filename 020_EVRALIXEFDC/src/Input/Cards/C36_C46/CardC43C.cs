/*
 * Reads and writes C43C, a single line of toxic time steps shared by all classes that is handled
 * only when at least one toxic class exists. Read takes the kinetic and diffusive time steps from
 * the first two fields. When six or more fields are present, it also takes the volatilization
 * quiescent velocity and depth limits, the volatilization temperature option and the temperature
 * module's TEMOCompat value. Write emits only the two time steps.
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
  public class CardC43C : EfdcCard
  {
    public override string CardId { get { return "C43C"; } }

    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
      StringWriter sb = new StringWriter();
      sb.WriteLine(strSeparator);
      sb.WriteLine("C43C TOXIC TIME STEPS");
      sb.WriteLine("*");
      sb.WriteLine("*    TOXSTEPW:  TIME STEP IN SECONDS FOR TOXIC KINETICS IN WATER COLUMN AND BED");
      sb.WriteLine("*    TOXSTEPB:  TIME STEP IN SECONDS FOR TOXIC BED PROCESSES OF DIFFUSION AND MIXING");
      sb.WriteLine("*");
      sb.WriteLine("C43C  STEPW   STEPB");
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
        // Unlike the per-class cards, only one line is read here, so any error is logged against
        // row 1.
        parsed_count = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out lineParts, out comment);
        if(parsed_count >= 2)
        {
          try
          {
            model.ChemFate.ControlData.KineticTimeStep = Parse.ParseFltSafe(lineParts[0]);
            model.ChemFate.ControlData.DiffusiveTimeStep = Parse.ParseFltSafe(lineParts[1]);
            // The four extra fields go into the volatilization settings and the temperature module
            // rather than ChemFate, and each keeps its current value as the fallback. A row with
            // two to five fields leaves all four unchanged.
            if(parsed_count >= 6)
            {
              var volModule = model.JsonInputData.Constituents.Volatilization;
              volModule.QuiescentConditions.VolatilizationMaxVelocity = Parse.ParseDblSafe(lineParts[2], volModule.QuiescentConditions.VolatilizationMaxVelocity);
              volModule.QuiescentConditions.VolatilizationMinDepth = Parse.ParseDblSafe(lineParts[3], volModule.QuiescentConditions.VolatilizationMinDepth);
              volModule.TemperatureOption = Parse.ParseInt(lineParts[4], volModule.TemperatureOption);
              model.TempModule.ControlData.TEMOCompat = Parse.ParseFltSafe(lineParts[5], model.TempModule.ControlData.TEMOCompat);
            }
          }
          catch
          {
            // A parse failure in either time step or in the optional fields logs code 2 and skips
            // check-in.
            error_count += 1;
            InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
          }
        }
        else
        {
          error_count += 1;
          InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
        }
      }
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
        // Each step is right-aligned in nine characters with up to nine significant digits after a
        // leading space, so 30 is written as a space, then seven padding spaces, then "30".
        outStream.Write(MasterWrite.formatIndent + " {0,9:G9}", ctCtrl.ControlData.KineticTimeStep);
        outStream.Write(" {0,9:G9}", ctCtrl.ControlData.DiffusiveTimeStep);
        outStream.WriteLine();
      }
    }
  }
}
