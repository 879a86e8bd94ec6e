/*
 * Reads and writes the C34 card, which holds the constant concentration rises carried by
 * withdrawal-return boundary cells: salinity, temperature, tracer classes, shellfish larvae and
 * chemical-fate classes. Read consumes NQWR data lines after the card header, finds the
 * withdrawal-return cell for each line by its 1-based ID and overwrites that cell's
 * ConstantConcentration values. Write emits one line per cell of every withdrawal-return group in
 * the same column order, ending with the group index and name. The card is checked in only when
 * every data line was applied.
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
    public class CardC34 : EfdcCard
    {
        public override string CardId
        {
            get { return "C34"; }
        }

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter output = new StringWriter();

            // Start of EFDC+ section

            output.WriteLine(strSeparator);
            output.WriteLine("C34 TIME CONSTANT WITHDRAWAL AND RETURN CONCENTRATION RISES");
            output.WriteLine("*");
            output.WriteLine("*  SAL:   SALINITY RISE");
            output.WriteLine("*  TEM:   TEMPERATURE RISE");
            output.WriteLine("*  DYE:   DYE CONCENTRATION RISE");
            output.WriteLine("*  SFL:   SHELLFISH LARVAE CONCENTRATION RISE");
            output.WriteLine("*  TOX#:  NTOX TOXIC CONTAMINANT CONCENTRATION RISES");
            output.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            output.WriteLine("*");
            output.WriteLine(TransportHeader(model, "C34", fileFormat));

            // End of EFDC+ Section

            return output.ToString();
        }

        /// <summary>
        /// Expects ctx.Index on the card's header line; each data line is reached by
        /// pre-incrementing ctx.Index, so on return it points at the last line consumed, whether or
        /// not that line failed.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;

            string[] temp; string curCol = ""; int retVal, k, i;
            int errorOccurred = 0;

            string strCard = ctx.Lines[ctx.Index];

            if (model.LegacyData.NQWR > 0)
            {
                for (k = 0; k < model.LegacyData.NQWR; k++)
                {
                    retVal = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out temp, out curCol, true);

                    // The minimum column count is salinity, temperature and shellfish larvae plus
                    // one per tracer class and one per chemical-fate class; for example, 2 tracer
                    // and 3 chemical-fate classes need 8 columns. Shorter lines are logged with
                    // code 1 and skipped.
                    if (retVal >= 3 + model.TracerModule.ClassCount + model.ChemFate.ClassCount)
                    {
                        try
                        {
                            // Line k maps to the withdrawal-return cell whose ID is k+1. If no
                            // cell is found, the error is counted but not logged, and it still
                            // blocks the check-in.
                            var bcCell = BoundaryConditionHelpers.FindBcCellByID<WithdrawalReturnBcGroup, BcWRPair>(model.BoundaryConditionRepository.BcGroupWR,
                                EVRALIX.EFDC.BoundaryConditions.BoundaryType.WR,
                                k + 1
                            );

                            if (bcCell != null)
                            {

                                int l = 0;
                                // At least one tracer column is consumed even with no tracer
                                // classes, matching the Math.Max(1, ...) count that Write uses.
                                var nc = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;

                                // Columns are taken in order through l. With 2 tracers and 3
                                // chemical-fate classes, column 0 is salinity, 1 temperature, 2-3
                                // tracers, 4 shellfish larvae and 5-7 chemical fate. Each parse
                                // gets the cell's current value as its fallback argument.
                                var dataCell = bcCell.Options.ConstantConcentration;
                                dataCell.Salinity = Parse.ParseFltSafe(temp[l++], dataCell.Salinity);
                                dataCell.Temperature = Parse.ParseFltSafe(temp[l++], dataCell.Temperature);

                                for (i = 0; i < nc; i++)
                                {
                                    dataCell.Tracers[i] = Parse.ParseFltSafe(temp[l++], dataCell.Tracers[i]);
                                }

                                dataCell.ShellfishLarvae = Parse.ParseFltSafe(temp[l++], dataCell.ShellfishLarvae);

                                for (i = 0; i < model.ChemFate.ClassCount; i++)
                                {
                                    dataCell.Chemfate[i] = Parse.ParseFltSafe(temp[l++], dataCell.Chemfate[i]);
                                }

                            }
                            else
                            {
                                errorOccurred++;
                            }

                        }
                        catch
                        {
                            // Any exception from the lookup or the parsing, such as indexing past
                            // the end of temp, is logged against this line with code 2.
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

            // With NQWR of zero, no lines are read and the card is still checked in.
            if (errorOccurred == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        /// <summary>
        /// Values are written through MasterWrite's 9-wide FormatExpG format, in the column order
        /// that Read consumes.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {

            var w = ctx.Writer;
            var model = ctx.Model;

            var wdth = 9;
            var ifmt = MasterWrite.FormatInt(wdth);
            var rfmt = MasterWrite.FormatExpG(wdth);

            foreach (var group in model.BoundaryConditionRepository.BcGroupWR)
            {

                foreach (var bcCell in group.Cells)
                {
                    var dataCell = bcCell.Options.ConstantConcentration;

                    w.Write(MasterWrite.formatIndent + $"{rfmt}", dataCell.Salinity);
                    w.Write(rfmt, dataCell.Temperature);

                    var nc = Math.Max(1, model.TracerModule.ClassCount);
                    for (var i = 0; i < nc; i++)
                    {
                        w.Write(rfmt, dataCell.Tracers[i]);
                    }

                    w.Write(rfmt, dataCell.ShellfishLarvae);

                    for (var i = 0; i < model.ChemFate.ClassCount; i++)
                    {
                        w.Write(rfmt, dataCell.Chemfate[i]);
                    }

                    // The doubled braces make the interpolated string yield the composite format "
                    // {0,10:D} ! {1}". This right-aligns the group index in 10 characters and puts
                    // the group name after '!'.
                    w.WriteLine($" {{0,10:D}} ! {{1}}", group.Index, group.Options.Name);
                }

            }

        }

    }
}
