/*
 * Reads and writes card C26, the time-constant cohesive and non-cohesive sediment concentrations
 * for point-source flow boundaries. Read consumes one row per point source and fills the owning
 * group's ConstantConcentration, with the NSED cohesive values first and the NSND non-cohesive
 * values after them. Write emits one row per cell from the same lists in the same order. Row
 * counting, cell lookup and error codes follow the same pattern as card C25.
 */
using System;
using System.IO;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using static EVRALIX.Data.InputDataModels.BoundaryConditions.NavigationLock;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC26 : EfdcCard
    {
        public override string CardId => "C26";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter eols = new StringWriter();
            eols.WriteLine(strSeparator);
            eols.WriteLine("C26 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT INFLOWS");
            eols.WriteLine("*");
            eols.WriteLine("*    SED: NSED COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            eols.WriteLine("*         INFLOW ABOVE  WRITTEN AS SEDC(N), N=1,NSED. I.E., THE FIRST");
            eols.WriteLine("*         NSED VALUES ARE COHESIVE A SINGLE DEFAULT VALUE IS REQUIRED");
            eols.WriteLine("*         EVEN IF COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            eols.WriteLine("*    SND: NSND NON-COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            eols.WriteLine("*         INFLOW ABOVE  WRITTEN AS SND(N), N=1,NSND. I.E., THE LAST");
            eols.WriteLine("*         NSND VALUES ARE NON-COHESIVE. A SINGLE DEFAULT VALUE IS");
            eols.WriteLine("*         REQUIRED EVEN IF NON-COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            eols.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            eols.WriteLine("*");
            // The last header line is the column-title row that SedimentHeader builds for this
            // card.
            eols.WriteLine(SedimentHeader(model, "C26", fileFormat));
            return eols.ToString();
        }

        #region INPUT Section
        /** Read CardC26. Time Constant concentrations from EFDC Input File.
         * \n Read section 'CardC26' from EFDC.INP file and populate data fields in the 
         * 'BoundaryCondition.BCQSij' data structure. 
        **/
        public override void Read(CardReadContext ctx)
        {
            Model pThis = ctx.Model;
            string[] tokens;
            string comment = "";
            int values, nqs;
            int errorCount = 0;
            string line = ctx.Lines[ctx.Index];

            if (pThis.LegacyData.NQSIJ > 0)
            {
                // ctx.Index is pre-incremented on each pass, so NQSIJ lines are consumed and the
                // index is left on the last row read.
                for (nqs = 0; nqs < pThis.LegacyData.NQSIJ; nqs++)
                {
                    // read an input data line and return the value count
                    values = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out tokens, out comment, true);
                    // A null token array skips the row silently, with no error counted.
                    if (tokens != null)
                    {
                        // Rows with fewer than NSXD values are logged as missing data (code 1) and
                        // not parsed.
                        if(values >= pThis.NSXD)
                        {
                            try
                            {
                                // Row k (1-based) is paired with the flow point-source cell whose
                                // ID is k; a missing cell counts as an error but writes no log
                                // entry.
                                BcPtSrcCell pobj = BoundaryConditionHelpers.FindBcCellByID<PointSourceBcGroup, BcPtSrcCell>(pThis.BoundaryConditionRepository.BcGroupPointSource, EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flow, nqs + 1);
                                // Concentrations are stored on the group, so rows for cells that
                                // share a group overwrite each other and the last of them is kept.
                                if (pobj != null)
                                {
                                    // Use loops to iterate as many times as needed for every sediment element due to user defined values or no values are needed
                                    for (int j = 0; j < pThis.NSED; j++)
                                        pobj.Group.Options.ConstantConcentration.CohesiveSediment[j] = Common.Parse.ParseFltSafe(tokens[j], pobj.Group.Options.ConstantConcentration.CohesiveSediment[j]);
                                    // Non-cohesive values start right after the cohesive ones at
                                    // offset NSED: with NSED 2 and NSND 3, tokens 0 and 1 are
                                    // cohesive and tokens 2 to 4 are non-cohesive.
                                    for (int n = 0; n < pThis.NSND; n++)
                                        pobj.Group.Options.ConstantConcentration.NonCohesiveSediment[n] = Common.Parse.ParseFltSafe(tokens[n + pThis.NSED], pobj.Group.Options.ConstantConcentration.NonCohesiveSediment[n]);
                                } 
                                else 
                                {
                                    errorCount++;
                                }
                            }
                            catch 
                            { 
                                // Any exception, including a token index past the end of the
                                // array, logs a format error (code 2), and reading continues with
                                // the next row.
                                errorCount++;
                                InputMaster.AddToErrorLog(ctx.CardId, (nqs + 1), 2, "efdc.inp"); // Expected format error
                            }
                        }
                        else 
                        {
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, (nqs + 1), 1, "efdc.inp"); // Missing data error
                        }
                    }
                }
            }

            // Send complete if no errors are found
            if (errorCount == 0) InputMaster.AddToCheckin(ctx.CardId);
        }
        #endregion

        #region OUTPUT Section
        /** Write Card26. Time Constant concentrations to EFDC Input File.
        * \n Write section 'CardC26' to EFDC.INP file from data fields in the 
        * 'BoundaryCondition' array. 
        **/
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model pThis = ctx.Model;
            Constants.Enums.InputFormat fileFormat = ctx.FileFormat;

            int dblWidth = 9;
            string ts = MasterWrite.FormatExpG(dblWidth);

            // A row is written for every cell of every point-source group in collection order, and
            // each row repeats its group's sediment values.
            foreach (PointSourceBcGroup pBC in pThis.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (BcPtSrcCell pCell in pBC.Cells)
                {
                    var concentration = pBC.Options.ConstantConcentration;

                    // Unlike C25, the indent is written on its own, so every value, including the
                    // first, uses the plain format string.
                    sw.Write(MasterWrite.formatIndent);
                    // Exactly NSED cohesive values and then NSND non-cohesive values are written,
                    // with 0 for any position the lists don't hold, which keeps the offsets the
                    // reader relies on.
                    for (int i = 0; i < pThis.NSED; i++)
                    {
                        float val = (concentration.CohesiveSediment != null && i < concentration.CohesiveSediment.Count) ? concentration.CohesiveSediment[i] : 0.0f;
                        sw.Write(ts, val);
                    }
                    for (int j = 0; j < pThis.NSND; j++)
                    {
                        float val = (concentration.NonCohesiveSediment != null && j < concentration.NonCohesiveSediment.Count) ? concentration.NonCohesiveSediment[j] : 0.0f;
                        sw.Write(ts, val);
                    }
                    // GRPID is the group's Index in a 10-wide field, followed by the group name as
                    // a "!" comment.
                    sw.WriteLine(" {0,10:D} ! {1}",
                         pBC.Index,
                         pBC.Options.Name);
                }
            }
        }
        #endregion
    }
}
