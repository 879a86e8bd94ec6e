/*
 * Handles the card that counts point sources, jets, source series, control pairs, structures and
 * withdrawal/return pairs. PreScan flags the input as the new GVC format when the header names
 * NVBS. Read picks one of three column layouts from the header text and stores the counts partly
 * in the legacy data and partly on the JSON boundary condition objects. Write always emits the
 * full eleven-column layout from the JSON boundary data, and its header names NQCTLSER, so Read
 * takes the first branch when that output is read back.
 */
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{

    public class CardC23 : EfdcCard
    {

        public override string CardId => "C23";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C23 VELOCITY, VOLUME SOURCE/SINK, FLOW CONTROL, AND WITHDRAWAL/RETURN DATA");
            writer.WriteLine("*");
            writer.WriteLine("*  NQSIJ:     NUMBER OF CONSTANT AND/OR TIME SERIES SPECIFIED SOURCE/SINK");
            writer.WriteLine("*             LOCATIONS (RIVER INFLOWS,ETC)             .");
            writer.WriteLine("*  NQJPIJ:    NUMBER OF CONSTANT AND/OR TIME SERIES SPECIFIED SOURCE");
            writer.WriteLine("*             LOCATIONS TREATED AS JETS/PLUMES          .");
            writer.WriteLine("*  NQSER:     NUMBER OF VOLUME SOURCE/SINK TIME SERIES");
            writer.WriteLine("*  NQCTL:     NUMBER OF PRESSURE CONTROLLED WITHDRAWAL/RETURN PAIRS");
            writer.WriteLine("*  NQCTLT:    NUMBER OF PRESSURE CONTROLLED WITHDRAWAL/RETURN TABLES");
            writer.WriteLine("*  NHYDST:    NUMBER OF HYDRAULIC STRUCTURE DEFINITIONS");
            writer.WriteLine("*  NQWR:      NUMBER OF CONSTANT OR TIME SERIES SPECIFIED WITHDRAWAL/RETURN");
            writer.WriteLine("*             PAIRS");
            writer.WriteLine("*  NQWRSR:    NUMBER OF TIME SERIES SPECIFYING WITHDRAWAL,RETURN AND");
            writer.WriteLine("*             CONCENTRATION RISE SERIES");
            writer.WriteLine("*  ISDIQ:     SET TO 1 TO WRITE DIAGNOSTIC FILE, DIAQ.OUT");
            writer.WriteLine("*  NQCTLSER:  NUMBER OF GATE OPENING TIME-SERIES FOR HYDRAULIC STRUCTURE CONTROL");
            writer.WriteLine("*  NQCTRULES: NUMBER OF OPERATIONAL RULES FOR HYDRAULIC STRUCTURE CONTROL");
            writer.WriteLine("*");
            writer.WriteLine("C23   NQSIJ  NQJPIJ   NQSER   NQCTL  NQCTLT  NHYDST    NQWR  NQWRSR   ISDIQ NQCTLSER  NQCTRULES");

            return writer.ToString();
        }

        public override void PreScan(string headerLine, PreScanContext ctx)
        {
            // IndexOf > 0 only counts a match after the first character. Once set, the flag is not
            // cleared here.
            if (!ctx.IsNewEFDC_GVC && headerLine.IndexOf("NVBS") > 0)
                ctx.IsNewEFDC_GVC = true;
        }

        public override void Read(CardReadContext ctx)
        {
            Model efdc = ctx.Model;

            string cardTypeObject = "";
            string[] data;
            // The header line is kept so that its column names can choose the layout after the
            // index moves to the data line.
            string line = ctx.Lines[ctx.Index];
            int dim = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out cardTypeObject);


            int countErrors = 0;
            // Every layout needs at least eight fields, which covers indexes 0 to 7. The later
            // columns are guarded by their own field-count checks.
            if (dim >= 8)
            {

                try
                {
                    // The counts parsed below are assigned onto these three boundary objects,
                    // which come from the JSON input data.
                    EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary.StructureBoundaries structureBoundaryData = efdc.JsonInputData.boundary_conditions.structurebc;
                    EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary.WRBoundaries WRBoundaryData = efdc.JsonInputData.boundary_conditions.wrbc;
                    EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary.PointSources PointSourceData = efdc.JsonInputData.boundary_conditions.psbc;

                    if (line.IndexOf("NQCTLSER") > 0 || line.IndexOf("NQCTRULES") > 0)
                    {
                        efdc.LegacyData.NQSIJ = EVRALIX.Common.Parse.ParseInt(data[0], efdc.LegacyData.NQSIJ, "");
                        efdc.LegacyData.NQJPIJ = EVRALIX.Common.Parse.ParseInt(data[1], efdc.LegacyData.NQJPIJ, "");
                        PointSourceData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[2], PointSourceData.NumberOfTimeSeries, "");
                        efdc.LegacyData.NQCTL = EVRALIX.Common.Parse.ParseInt(data[3], efdc.LegacyData.NQCTL, "");
                        structureBoundaryData.RatingTables.NumberOfTables = EVRALIX.Common.Parse.ParseInt(data[4], structureBoundaryData.RatingTables.NumberOfTables, "");
                        structureBoundaryData.PhysicEquations.NumberOfEquations = EVRALIX.Common.Parse.ParseInt(data[5], structureBoundaryData.PhysicEquations.NumberOfEquations, "");
                        efdc.LegacyData.NQWR = EVRALIX.Common.Parse.ParseInt(data[6], efdc.LegacyData.NQWR, "");
                        WRBoundaryData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[7], WRBoundaryData.NumberOfTimeSeries, "");

                        // ISDIQ, at data[8], is skipped. NQCTLSER and NQCTRULES are read only when
                        // all eleven fields are present.
                        if (dim > 10) //Added for JSON support
                        {
                            structureBoundaryData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[9], structureBoundaryData.NumberOfTimeSeries, "");
                            structureBoundaryData.NumberOfRules = EVRALIX.Common.Parse.ParseInt(data[10], structureBoundaryData.NumberOfRules, "");
                        }
                    }

                    //This is another little gotcha for this new version.  Be absolutely sure the correct NQSIJ, NQJPIJ, NPSER variables are read in before
                    //the C325 card.  Check file "intrans_gvc.f" for the order of reading in input file
                    else if (line.IndexOf("NVBS") > 0 || line.IndexOf("NVBN") > 0)
                    {
                        // In this layout four leading columns come before NQSIJ, so the counts
                        // start at data[4]. The table, withdrawal/return and series counts at
                        // data[8] to data[10] need more than eleven fields, and no structure
                        // equation count is read.
                        efdc.LegacyData.NQSIJ = EVRALIX.Common.Parse.ParseInt(data[4], efdc.LegacyData.NQSIJ, "");
                        efdc.LegacyData.NQJPIJ = EVRALIX.Common.Parse.ParseInt(data[5], efdc.LegacyData.NQJPIJ, "");
                        PointSourceData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[6], PointSourceData.NumberOfTimeSeries, "");
                        efdc.LegacyData.NQCTL = EVRALIX.Common.Parse.ParseInt(data[7], efdc.LegacyData.NQCTL, "");

                        if (dim > 11) //Added for JSON support
                        {
                            structureBoundaryData.RatingTables.NumberOfTables = EVRALIX.Common.Parse.ParseInt(data[8], structureBoundaryData.RatingTables.NumberOfTables, "");
                            efdc.LegacyData.NQWR = EVRALIX.Common.Parse.ParseInt(data[9], efdc.LegacyData.NQWR, "");
                            WRBoundaryData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[10], WRBoundaryData.NumberOfTimeSeries, "");
                        }
                    }
                    else
                    {
                        // In this layout the first five counts sit at data[0] to data[4].
                        efdc.LegacyData.NQSIJ = EVRALIX.Common.Parse.ParseInt(data[0], efdc.LegacyData.NQSIJ, "");
                        efdc.LegacyData.NQJPIJ = EVRALIX.Common.Parse.ParseInt(data[1], efdc.LegacyData.NQJPIJ, "");
                        PointSourceData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[2], PointSourceData.NumberOfTimeSeries, "");
                        efdc.LegacyData.NQCTL = EVRALIX.Common.Parse.ParseInt(data[3], efdc.LegacyData.NQCTL, "");
                        structureBoundaryData.RatingTables.NumberOfTables = EVRALIX.Common.Parse.ParseInt(data[4], structureBoundaryData.RatingTables.NumberOfTables, ""); //Added for JSON support
                        // An NHYDST column at data[5] shifts NQWR to data[6] and NQWRSR to
                        // data[7]. Without it, those two counts come from data[5] and data[6].
                        if (line.IndexOf("NHYDST") > 0) //Added for JSON support
                        {
                            structureBoundaryData.PhysicEquations.NumberOfEquations = EVRALIX.Common.Parse.ParseInt(data[5], structureBoundaryData.PhysicEquations.NumberOfEquations, "");
                            efdc.LegacyData.NQWR = EVRALIX.Common.Parse.ParseInt(data[6], efdc.LegacyData.NQWR, "");
                            WRBoundaryData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[7], WRBoundaryData.NumberOfTimeSeries, "");
                        }
                        else
                        {
                            efdc.LegacyData.NQWR = EVRALIX.Common.Parse.ParseInt(data[5], efdc.LegacyData.NQWR, "");
                            WRBoundaryData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[6], WRBoundaryData.NumberOfTimeSeries, "");
                        }
                    }

                    // Check-in sits inside the try, so it is recorded only when every parse in the
                    // chosen layout succeeded.
                    InputMaster.AddToCheckin(ctx.CardId);
                }
                catch
                {
                    // Code 2 marks an exception on row 1. Counts assigned before it keep their new
                    // values.
                    countErrors++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                countErrors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
        }

        public override void Write(CardWriteContext ctx)
        {
            StreamWriter fout = ctx.Writer;
            Model efdc = ctx.Model;
            int card_layout_size = 7;
            string format = MasterWrite.FormatInt(card_layout_size);
            EVRALIX.Data.InputDataModels.boundary_conditions boundaryData = efdc.JsonInputData.boundary_conditions;

            // Counts come from the JSON boundary data: cell counts fill the NQSIJ, NQJPIJ, NQCTL
            // and NQWR columns, and the rest come from series, table and equation counts.
            fout.Write(MasterWrite.formatIndent + format, boundaryData.psbc.CellCount);
            fout.Write(format, boundaryData.jpbc.CellCount);
            fout.Write(format, boundaryData.psbc.NumberOfTimeSeries);
            fout.Write(format, boundaryData.structurebc.CellCount);
            fout.Write(format, boundaryData.structurebc.RatingTables.NumberOfTables);
            fout.Write(format, boundaryData.structurebc.PhysicEquations.NumberOfEquations);
            fout.Write(format, boundaryData.wrbc.CellCount);
            fout.Write(format, boundaryData.wrbc.NumberOfTimeSeries);
            fout.Write(format, 0); // ISDIQ
            // These last two columns are read back as data[9] and data[10], because the written
            // row has eleven fields.
            fout.Write(format, boundaryData.structurebc.NumberOfTimeSeries);
            fout.WriteLine(format, boundaryData.structurebc.NumberOfRules);

        }
    }
}
