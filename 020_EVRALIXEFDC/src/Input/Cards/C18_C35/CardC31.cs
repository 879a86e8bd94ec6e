/*
 * Reads and writes card C31, the time-constant cohesive sediment and non-cohesive sediment
 * concentrations of each jet/plume inflow, plus eutrophication concentrations when water quality
 * uses IWQPSL 2. The values go into the same group ConstantConcentration object that card C30
 * fills. They are laid out as NSED cohesive fields, then NSND non-cohesive fields, then the
 * water-quality fields. Read matches the nth data line to the cell with ID n, and Write repeats
 * the group's values on each cell's line with the group index as GRPID.
 */
using System;
using System.IO;
using System.Linq;

using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;

using EVRALIX.EFDC.BoundaryConditions;


namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// Card C31: Time Constant Concentrations for Jet/Plume Inflows
    /// </summary>
    public class CardC31 : EfdcCard
    {
        public override string CardId => "C31";

        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            StringWriter buffer = new StringWriter();
            buffer.WriteLine(strSeparator);
            buffer.WriteLine("C31 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT JET/PLUME INFLOWS");
            buffer.WriteLine("*");
            buffer.WriteLine("*    SED: NSED COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            buffer.WriteLine("*         INFLOW ABOVE  WRITTEN AS SEDC(N), N=1,NSED. I.E., THE FIRST");
            buffer.WriteLine("*         NSED VALUES ARE COHESIVE A SINGLE DEFAULT VALUE IS REQUIRED");
            buffer.WriteLine("*         EVEN IF COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            buffer.WriteLine("*    SND: NSND NON-COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            buffer.WriteLine("*         INFLOW ABOVE  WRITTEN AS SND(N), N=1,NSND. I.E., THE LAST");
            buffer.WriteLine("*         NSND VALUES ARE NON-COHESIVE. A SINGLE DEFAULT VALUE IS");
            buffer.WriteLine("*         REQUIRED EVEN IF NON-COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            buffer.WriteLine("*    WQV: NWQV VARIABLES CORRESPONDING TO CONTSTANT INFLOW ABOVE.");
            buffer.WriteLine("*         WRITTEN AS WQV, N=1,NWQV");
            buffer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            buffer.WriteLine("*");
            buffer.WriteLine(SedimentHeader(model, "C31", fileFormat));
            return buffer.ToString();
        }
        /// <summary>
        /// Consumes NQJPIJ lines after ctx.Index. line is captured before the index moves, so it
        /// holds the line at the starting index, and its text decides whether a GRPID field is
        /// excluded from the count.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model m = ctx.Model;
            string[] linearr;
            int j, jj, k;
            int errorCount = 0;

            string line = ctx.Lines[ctx.Index];

            string comment = "";
            if (m.LegacyData.NQJPIJ > 0)
            {
                for (j = 0; j < m.LegacyData.NQJPIJ; j++)
                {
                    int fieldCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out linearr, out comment, true);
                    // A line needs at least m.NSXD fields; a line with fewer is logged with code
                    // 1.
                    if (fieldCount >= m.NSXD)
                    {

                        try
                        {
                            var BcCell = BoundaryConditionHelpers.FindBcCellByID<JetPlumeBcGroup, BcJetPlumeCell>(m.BoundaryConditionRepository.BcGroupJet, EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume, j + 1);
                            if (BcCell != null)
                            {
                                EVRALIX.Data.InputDataModels.BoundaryConditions.TimeConstantConcentrations tcc = BcCell.Group.Options.ConstantConcentration;
                                // Cohesive values occupy fields 0 to NSED-1, and non-cohesive
                                // values follow at offset NSED. For example, NSED 1 and NSND 2
                                // read cohesive from field 0 and non-cohesive from fields 1 and 2.
                                for (k = 0; k < m.NSED; k++)
                                {
                                    tcc.CohesiveSediment[k] = Common.Parse.ParseFltSafe(linearr[k], tcc.CohesiveSediment[k]);
                                }
                                for (k = 0; k < m.NSND; k++)
                                {
                                    tcc.NonCohesiveSediment[k] = Common.Parse.ParseFltSafe(linearr[k + m.NSED], tcc.NonCohesiveSediment[k]);
                                }
                                // jj is the number of fields left for water-quality values, minus
                                // one when the starting line mentions GRPID. For example, 25
                                // fields with NSED 1 and NSND 2 leave 22, or 21 with GRPID.
                                if (line.Contains("GRPID"))
                                {
                                    jj = fieldCount - 1 - m.NSED - m.NSND;
                                }
                                else
                                {
                                    jj = fieldCount - m.NSED - m.NSND;
                                }

                                // Eutrophication values are read only under the same condition
                                // Write uses, starting right after the sediment fields. When this
                                // condition is false, any remaining fields are ignored.
                                if (m.IsWaterQualityOn && m.WQModule.IWQPSL == 2)
                                {
                                    for (k = 0; k < jj; k++)
                                    {
                                        tcc.Eutrophication[k] = Common.Parse.ParseFltSafe(linearr[k + m.NSED + m.NSND], tcc.Eutrophication[k]);
                                    }
                                }
                            }
                            else
                            {
                                errorCount++;
                            }

                        }
                        catch
                        {
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, j + 1, 2, "efdc.inp");
                        }
                    }
                    else
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, j + 1, 1, "efdc.inp");
                    }
                }
            }
            if (errorCount == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }

        }

        /// <summary>
        /// Writes one C31 line per cell of each jet group, using the format from FormatExpG(9) for
        /// the sediment values.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            //put data
            StreamWriter w = ctx.Writer;
            Model m = ctx.Model;

            // Card C31: Time Constant Concentrations for Jet/Plume Inflows
            int decPlaces = 9;
            string intFmt = MasterWrite.FormatExpG(decPlaces);

            foreach (var bc in m.BoundaryConditionRepository.BcGroupJet)
            {

                foreach (var c in bc.Cells)
                {
                    // The indent is written on its own because the line begins with a loop. When
                    // NSED and NSND are both zero, no sediment value follows it.
                    w.Write(MasterWrite.formatIndent);
                    EVRALIX.Data.InputDataModels.BoundaryConditions.TimeConstantConcentrations tcc = c.Group.Options.ConstantConcentration;
                    // Write cohesive sediment concentrations
                    for (int i = 0; i < m.NSED; i++)
                    {
                        w.Write(intFmt, tcc.CohesiveSediment[i]);
                    }

                    // Write non-cohesive sediment concentrations
                    for (int i = 0; i < m.NSND; i++)
                    {
                        w.Write(intFmt, tcc.NonCohesiveSediment[i]);
                    }

                    // Write water quality variables if needed
                    if (m.IsWaterQualityOn && m.WQModule.IWQPSL == 2)
                    {
                        // Water-quality values are written only when water quality is on and
                        // IWQPSL is 2: NWQV of them, each converted with ToString and
                        // right-aligned in 9 characters.
                        for (int i = 0; i < m.WQModule.NWQV; i++)
                        {
                            w.Write(" {0,9}", tcc.Eutrophication[i].ToString()); // WQV(i)
                        }
                    }
                    // GRPID uses two leading spaces and a 9-wide field, followed by '!' and the
                    // group options' name.
                    w.WriteLine("  {0,9:D} ! {1}", bc.Index, bc.Options.Name); // GRPID
                }
            }

        }
    }
}
