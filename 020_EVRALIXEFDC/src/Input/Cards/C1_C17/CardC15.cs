/*
 * Reads and writes the tidal constituent table: one line per constituent, NumHarmonicConstituents
 * lines in all. Read clones an entry of TideConstants.Tides for each row, overwrites its name and
 * period, and appends it to BoundaryConditionRepository.Tides. Write prints each quoted name and
 * period from that list. With a count of zero, no line is consumed or written and the card is
 * still checked in.
 */
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using System.IO;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    #region C15 - C15 PERIODIC FORCING (TIDAL) CONSTITUENT SYMBOLS AND PERIODS
    /// <summary>
    /// Card ID: C15 - (variable number) Periodic Forcing (Tidal) Constituent Symbols and Periods
    /// </summary>
    public class CardC15 : EfdcCard
    {
        public override string CardId => "C15";

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C15 PERIODIC FORCING (TIDAL) CONSTITUENT SYMBOLS AND PERIODS");
            sw.WriteLine("*");
            sw.WriteLine("*  SYMBOL:  FORCING SYMBOL (CHARACTER VARIABLE) FOR TIDES, THE NOS SYMBOL");
            sw.WriteLine("*  PERIOD:  FORCING PERIOD IN SECONDS");
            sw.WriteLine("*");

            sw.WriteLine("C15 SYMBOL   PERIOD");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var listOfValues = new string[] { };
            var comment = "";
            var numOfValues = 0;
            var errorCount = 0;
            var cardLine = ctx.Lines[ctx.Index];

            if (model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents > 0)
            {
                for (var i = 0; i < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; i++)
                {
                    // Each row consumes one line. A short row (code 1) or a failing parse (code 2)
                    // is logged against row i + 1, and the loop moves on to the next row.
                    numOfValues = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out listOfValues, out comment, false);
                    if (numOfValues >= 2)
                    {
                        try
                        {
                            // Only the first run of letters, digits and hyphens is kept, so a
                            // quoted 'M2' becomes M2.
                            var match = Regex.Match(listOfValues[0], @"[A-Za-z0-9\-]+");

                            // The template entry is looked up at i + 1, one past the row counter.
                            // Its name and period are then replaced.
                            var tc = EVRALIX.EFDC.BoundaryConditions.Open.TideConstants.Tides[i + 1].Clone() as EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.HarmonicConstituent;
                            tc.Name = match.Value;
                            tc.Period = Parse.ParseDblSafe(listOfValues[1], tc.Period);
                            // Periods below 2 seconds are replaced with 3600, so 0 or 1.5 becomes
                            // 3600.
                            if (tc.Period < 2)
                                tc.Period = 3600;
                            // Each successful row appends one constituent to the repository list.
                            model.BoundaryConditionRepository.Tides.Add(tc);
                        }
                        catch
                        {
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, i + 1, 2, "efdc.inp");
                        }
                    }
                    else
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, i + 1, 1, "efdc.inp");
                    }
                }
            }
            if (errorCount == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var model = ctx.Model;

            if (model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents > 0)
            {
                for (int i = 0; i < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; i++)
                {
                    // Names are wrapped in single quotes and right-aligned in seven characters
                    // after three spaces; a blank name prints as ''. The period uses G10, which
                    // gives up to ten significant digits. Example: M2 with period 44714.16 writes
                    // 'M2' 44714.16.
                    writer.Write("   {0,7}", (string.IsNullOrEmpty(model.BoundaryConditionRepository.Tides[i].Name.Trim()) ? "'' " : "'" + model.BoundaryConditionRepository.Tides[i].Name.Trim() + "'"));
                    writer.WriteLine(" {0:G10}", model.BoundaryConditionRepository.Tides[i].Period);
                }
            }
        }
    }
    #endregion
}
