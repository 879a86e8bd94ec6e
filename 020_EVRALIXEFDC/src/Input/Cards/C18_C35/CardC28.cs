/*
 * Reads and writes card C28 of efdc.inp, which holds one line of jet/plume solution and output
 * controls for each jet/plume cell. Read consumes m.LegacyData.NQJPIJ lines after ctx.Index and
 * matches data line n to the jet/plume cell with ID n. It stores most fields on that cell's group
 * options, so cells sharing a group overwrite each other and the last line read for the group
 * wins. Write walks each jet group and each of its cells, repeating the group's values on every
 * cell's line. GetHeader supplies the comment block and column titles placed before those lines.
 */
using System;
using System.IO;
using System.Linq;

using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;

using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions;


namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// Card C28: Jet/Plume Control parameters
    /// </summary>
    public class CardC28 : EfdcCard
    {
        public override string CardId => "C28";

        /// <summary>
        /// Returns the separator, the '*' block describing each C28 column, and a column-title line
        /// whose order matches the fields Write emits.
        /// </summary>
        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            StringWriter buffer = new StringWriter();
            buffer.WriteLine(strSeparator);
            buffer.WriteLine("C28 JET/PLUME SOLUTION CONTROL AND OUTPUT CONTROL PARAMETERS");
            buffer.WriteLine("*");
            buffer.WriteLine("*     ID:  ID COUNTER FOR JET/PLUME");
            buffer.WriteLine("*   NJEL:  MAXIMUM NUMBER OF ELEMENTS ALONG JET/PLUME LENGTH");
            buffer.WriteLine("*  NJPMX:  MAXIMUM NUMBER OF ITERATIONS");
            buffer.WriteLine("*  ISENT:  0 USE MAXIMUM OF SHEAR AND FORCED ENTRAINMENT");
            buffer.WriteLine("*          1 USE SUM OF SHEAR AND FORCED ENTRAINMENT");
            buffer.WriteLine("*  ISTJP:  0 STOP AT SPECIFIED NUMBER OF ELEMENTS");
            buffer.WriteLine("*          1 STOP WHEN CENTERLINE PENETRATES BOTTOM OR SURFACE");
            buffer.WriteLine("*          2 STOP WITH BOUNDARY PENETRATES BOTTOM OR SURFACE");
            buffer.WriteLine("*  NUDJP:  FREQUENCY FOR UPDATING JET/PLUME (NUMBER OF TIME STEPS)");
            buffer.WriteLine("* IOUTJP:  0 DISABLED");
            buffer.WriteLine("*          1 DISPLAY PLUME GROWTH TERMINATION");
            buffer.WriteLine("*          2 SAVE PLUME GROWTH DETAILS IN JPLOGxxx.OUT");
            buffer.WriteLine("* NZPRJP:  NUMBER OF SPATIAL PRINT/SAVE POINT IN VERTICAL");
            buffer.WriteLine("*  ISDJP:  1 WRITE DIAGNOSTICS TO JPLOG__.OUT");
            buffer.WriteLine("*  IUPJP:  I INDEX OF UPSTREAM WITHDRAWAL CELL IF ICAL=2");
            buffer.WriteLine("*  JUPJP:  J INDEX OF UPSTREAM WITHDRAWAL CELL IF ICAL=2");
            buffer.WriteLine("*  KUPJP:  K INDEX OF UPSTREAM WITHDRAWAL CELL IF ICAL=2");
            buffer.WriteLine("*  GRPID:   ID NUMBER OF BOUNDARY GROUP");
            buffer.WriteLine("*");
            buffer.WriteLine("C28      ID    NJEL   NJPMX   ISENT   ISTJP   NUDJP  IOUTJP  NZPRJP   ISDJP   IUPJP   JUPJP   KUPJP     GRPID ! ID");
            return buffer.ToString();
        }

        /// <summary>
        /// Parses NQJPIJ data lines. Any bad line or failed lookup increments errorCount, and the
        /// card is checked in only after an error-free pass.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model m = ctx.Model;
            string[] linearr;
            int jj;
            int errorCount = 0;

            string line = ctx.Lines[ctx.Index];

            string comment = "";
            bool isFirst = false;
            int numberofTimeStepforUpdateFirstCell = 0;
            // With NQJPIJ zero or negative, no lines are consumed, errorCount stays 0 and the card
            // is still checked in.
            if (m.LegacyData.NQJPIJ > 0)
            {
                for (jj = 0; jj < m.LegacyData.NQJPIJ; jj++)
                {
                    // The pre-increment moves ctx.Index onto the next line before parsing, so each
                    // iteration consumes one line whether or not it succeeds. At least 12 fields
                    // are needed because indices 0 through 11 are read below.
                    if (InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out linearr, out comment, true) >= 12)
                    {
                        try
                        {
                            // Line jj is tied to the jet/plume cell whose ID is jj + 1, so the
                            // first data line belongs to ID 1. Field 0 of the line is not parsed.
                            var BcCell = BoundaryConditionHelpers.FindBcCellByID<JetPlumeBcGroup, BcJetPlumeCell>(m.BoundaryConditionRepository.BcGroupJet, EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume, jj + 1);
                            if (BcCell != null)
                            {
                                // Fields 1 to 8 go to the group's options, with the current value
                                // passed as the parse fallback. Because a group is shared by its
                                // cells, each line for the same group replaces what an earlier
                                // line set.
                                BcCell.Group.Options.MaximumNumberOfElements = Common.Parse.ParseInt(linearr[1], BcCell.Group.Options.MaximumNumberOfElements);
                                BcCell.Group.Options.EntrainmentCriteria.MaximumNumberOfIterations = Common.Parse.ParseInt(linearr[2], BcCell.Group.Options.EntrainmentCriteria.MaximumNumberOfIterations);
                                BcCell.Group.Options.EntrainmentCriteria.Option = Common.Parse.ParseInt(linearr[3], BcCell.Group.Options.EntrainmentCriteria.Option);
                                BcCell.Group.Options.StopPlumeGrouthOption = Common.Parse.ParseInt(linearr[4], BcCell.Group.Options.StopPlumeGrouthOption);
                                BcCell.Group.Options.NumberofTimeStepforUpdate = Common.Parse.ParseInt(linearr[5], BcCell.Group.Options.NumberofTimeStepforUpdate);
                                BcCell.Group.Options.DianosticsOption = Common.Parse.ParseInt(linearr[6], BcCell.Group.Options.DianosticsOption);
                                BcCell.Group.Options.VerticalPrintSavePoints = Common.Parse.ParseInt(linearr[7], BcCell.Group.Options.VerticalPrintSavePoints);
                                BcCell.Group.Options.WriteDiagnosticLog = Common.Parse.ParseInt(linearr[8], BcCell.Group.Options.WriteDiagnosticLog);
                                // IUPJP and JUPJP are parsed into locals with 0 as the fallback
                                // and handed to SetUpstreamCellIndices, while KUPJP goes straight
                                // into the cell's withdrawal layer.
                                int iupjp = Common.Parse.ParseInt(linearr[9], 0);
                                int jupjp = Common.Parse.ParseInt(linearr[10], 0);
                                BcCell.Options.Withdrawal.Layer = Common.Parse.ParseInt(linearr[11], BcCell.Options.Withdrawal.Layer);

                                // Set the upstream cell indices using the helper method
                                BcCell.SetUpstreamCellIndices(iupjp, jupjp);

                                if (!isFirst)
                                {
                                    isFirst = true;
                                    numberofTimeStepforUpdateFirstCell = BcCell.Group.Options.NumberofTimeStepforUpdate; // Store the first cell's value
                                }
                                if (isFirst)
                                {
                                    BcCell.Group.Options.NumberofTimeStepforUpdate = numberofTimeStepforUpdateFirstCell;
                                }


                            }
                            else
                            {
                                // A line whose ID has no jet/plume cell counts as an error but
                                // adds no error-log entry, so the card is simply not checked in.
                                errorCount++;
                            }

                        }
                        catch
                        {
                            errorCount++;
                            // Any exception thrown while reading the line is logged with code 2
                            // against the 1-based line number.
                            InputMaster.AddToErrorLog(ctx.CardId, jj + 1, 2, "efdc.inp");
                        }
                    }
                    else
                    {
                        errorCount++;
                        // Code 1 marks a line with fewer than 12 fields.
                        InputMaster.AddToErrorLog(ctx.CardId, jj + 1, 1, "efdc.inp");
                    }
                }
            }
            if (errorCount == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }

        }

        /// <summary>
        /// Writes one C28 line per cell of every jet group, in group order and then cell order.
        /// Each integer field goes through the format returned by FormatInt(7).
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            //put data
            StreamWriter w = ctx.Writer;
            var m = ctx.Model;
            // Card C28: Jet/Plume Solution Control and Output Control Parameters
            int decPlaces = 7;
            string intFmt = MasterWrite.FormatInt(decPlaces);

            foreach (var bc in m.BoundaryConditionRepository.BcGroupJet)
            {

                foreach (var c in bc.Cells)
                {
                    // Only the ID and the withdrawal Column, Row and Layer come from the cell. The
                    // other fields repeat the group's options on each of its cells' lines.
                    w.Write(MasterWrite.formatIndent + intFmt, c.ID);       //ID
                    w.Write(intFmt, bc.Options.MaximumNumberOfElements);         // NJEL
                    w.Write(intFmt, bc.Options.EntrainmentCriteria.MaximumNumberOfIterations);         // NJPMX
                    w.Write(intFmt, bc.Options.EntrainmentCriteria.Option);         // ISENT
                    w.Write(intFmt, bc.Options.StopPlumeGrouthOption);         // ISTJP
                    w.Write(intFmt, bc.Options.NumberofTimeStepforUpdate);         // NUDJP
                    w.Write(intFmt, bc.Options.DianosticsOption);         // IOUTJP
                    w.Write(intFmt, bc.Options.VerticalPrintSavePoints);         // NZPRJP
                    w.Write(intFmt, bc.Options.WriteDiagnosticLog);         // ISDJP
                    // The IUPJP and JUPJP slots are filled from the withdrawal column and row.
                    w.Write(intFmt, c.Options.Withdrawal.Column);         // IUPJP
                    w.Write(intFmt, c.Options.Withdrawal.Row);         // JUPJP
                    w.Write(intFmt, c.Options.Withdrawal.Layer);         // KUPJP
                    // GRPID is the group's Index in a 9-wide integer field, followed by '!' and
                    // the group name as a trailing comment.
                    w.WriteLine(" {0,9:D} ! {1}", bc.Index, bc.Name );         // GRPID
                }
            }

        }
    }
}
