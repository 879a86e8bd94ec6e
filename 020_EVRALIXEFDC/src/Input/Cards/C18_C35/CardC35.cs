/*
 * Reads and writes the C35 card, the constant cohesive and non-cohesive sediment concentration
 * rises of withdrawal-return boundary cells. Read consumes NQWR data lines after the header and
 * matches line k to the withdrawal-return cell with ID k+1. It then overwrites the
 * CohesiveSediment and NonCohesiveSediment arrays of that cell's ConstantConcentration. Write
 * prints one fixed-decimal line per cell of every group, followed by the group index and name.
 * Check-in happens only when no line failed.
 */
using System;
using System.IO;
using System.Linq;

using EVRALIX.Common;

using static EVRALIX.EFDC.Constants;

using EVRALIX.Data.InputDataModels.BoundaryConditions;

using EVRALIX.EFDC.Input;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC35 : EfdcCard
    {
        public override string CardId
        {
            get
            {
                return "C35";
            }
        }

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {

            StringWriter output = new StringWriter();


            // Start of EFDC+ section

            output.WriteLine(strSeparator);
            output.WriteLine("C35 TIME CONSTANT WITHDRAWAL AND RETURN CONCENTRATION RISES");
            output.WriteLine("*");
            output.WriteLine("*   SED#:  NSEDC COHESIVE SEDIMENT CONCENTRATION RISE");
            output.WriteLine("*   SND#:  NSEDN NON-COHESIVE SEDIMENT CONCENTRATION RISE");
            output.WriteLine("*         WRITTEN AS WQV, N=1,NWQV");
            output.WriteLine("*  GRPID:  ID NUMBER OF BOUNDARY GROUP");
            output.WriteLine("*");
            // The final column-heading line comes from SedimentHeader, given the model and the
            // output format.
            output.WriteLine(SedimentHeader(model, "C35", fileFormat));

            // End of EFDC+ Section

            return output.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;

            string[] temp; string curCol = ""; int retVal, k, i;
            int errorOccurred = 0;

            string strCard = ctx.Lines[ctx.Index];

            int nc = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;


            if (model.LegacyData.NQWR > 0)
            {
                for (k = 0; k < model.LegacyData.NQWR; k++)
                {
                    retVal = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out temp, out curCol, true);

                    // A line needs at least model.NSXD columns; shorter lines are logged with code
                    // 1 and leave the cell unchanged.
                    if (retVal >= model.NSXD)
                    {
                        try
                        {
                            var bcCell = BoundaryConditionHelpers.FindBcCellByID<WithdrawalReturnBcGroup, BcWRPair>(model.BoundaryConditionRepository.BcGroupWR,
                                EVRALIX.EFDC.BoundaryConditions.BoundaryType.WR,
                                k + 1
                            );

                            // A missing cell is counted as an error without a log entry, which
                            // still prevents check-in.
                            if (bcCell != null)
                            {
                                var dataCell = bcCell.Options.ConstantConcentration;

                                // Cohesive classes fill the first NSED columns and non-cohesive
                                // classes follow at offset NSED; for example, NSED 2 and NSND 3
                                // read columns 0-1, then 2-4.
                                for (i = 0; i < model.NSED; i++)
                                {
                                    dataCell.CohesiveSediment[i] = Parse.ParseFltSafe(temp[i], dataCell.CohesiveSediment[i]);
                                }

                                for (i = 0; i < model.NSND; i++)
                                {
                                    dataCell.NonCohesiveSediment[i] = Parse.ParseFltSafe(temp[i + model.NSED], dataCell.NonCohesiveSediment[i]);
                                }

                            }
                            else
                            {
                                errorOccurred++;
                            }

                        }
                        catch
                        {
                            // Exceptions, such as an index past the parsed columns, are logged
                            // against this line with code 2.
                            errorOccurred++;
                            InputMaster.AddToErrorLog(ctx.CardId, k + 1, 2);
                        }

                    }
                    else
                    {
                        errorOccurred++;
                        InputMaster.AddToErrorLog(ctx.CardId, k + 1, 1);
                    }

                }
            }

            if (errorOccurred == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        /// <summary>
        /// One line per cell of every withdrawal-return group, with the sediment values in the same
        /// order Read consumes them.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {

            var w = ctx.Writer;
            var model = ctx.Model;

            foreach (var group in model.BoundaryConditionRepository.BcGroupWR)
            {

                foreach (var bcCell in group.Cells)
                {

                    w.Write(MasterWrite.formatIndent);

                    var dataCell = bcCell.Options.ConstantConcentration;

                    for (var i = 0; i < model.NSED; i++)
                    {
                        // Fixed three decimals in 9 characters, so a value below 0.0005 prints as
                        // 0.000, and reading it back stores zero.
                        w.Write($" {{0,9:F3}}", dataCell.CohesiveSediment[i]);
                    }

                    for (var i = 0; i < model.NSND; i++)
                    {
                        w.Write($" {{0,9:F3}}", dataCell.NonCohesiveSediment[i]);
                    }


                    // The doubled braces give the composite format " {0,10:D} ! {1}": the group
                    // index right-aligned in 10 characters, then the group name after '!'.
                    w.WriteLine($" {{0,10:D}} ! {{1}}", group.Index, group.Options.Name);
                }

            }

        }
    }
}
