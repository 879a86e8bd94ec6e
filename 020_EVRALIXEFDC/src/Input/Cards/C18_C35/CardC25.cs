/*
 * Reads and writes card C25, the time-constant inflow concentrations for point-source flow
 * boundaries: salinity, temperature, tracers, shellfish larvae and chemical-fate classes.
 * GetHeader emits the column legend. Read consumes one data row per point source and stores its
 * values on the owning group's ConstantConcentration, and Write emits one row per cell from that
 * same object. Read and Write share the column order, and both keep at least one tracer column
 * when no tracer class is defined.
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
    public class CardC25 : EfdcCard
    {
        public override string CardId => "C25";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            // The header is built in a StringWriter and returned as one string, ending with the
            // column-title line that TransportHeader produces for this card.
            StringWriter eols = new StringWriter();
            eols.WriteLine(strSeparator);
            eols.WriteLine("C25 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT INFLOWS");
            eols.WriteLine("*");
            eols.WriteLine("*    SAL: SALT CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            eols.WriteLine("*    TEM: TEMPERATURE CORRESPONDING TO INFLOW ABOVE");
            eols.WriteLine("*    DYE: DYE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            eols.WriteLine("*    SFL: SHELL FISH LARVAE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            eols.WriteLine("*    TOX: NTOX TOXIC CONTAMINANT CONCENTRATIONS CORRESPONDING TO");
            eols.WriteLine("*         INFLOW ABOVE  WRITTEN AS TOXC(N), N=1,NTOX A SINGLE DEFAULT");
            eols.WriteLine("*         VALUE IS REQUIRED EVEN IF TOXIC TRANSPORT IS NOT ACTIVE");
            eols.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            eols.WriteLine("*");
            eols.WriteLine(TransportHeader(model, "C25", fileFormat));
            return eols.ToString();
        }

        #region INPUT Section
        /** Read C25. Time Constant concentrations from EFDC Input File.
         * \n Read section 'C25' from EFDC.INP file and populate data fields in the 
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

            // With NQSIJ of zero or less no row is consumed, errorCount stays zero and the card is
            // still checked in.
            if (pThis.LegacyData.NQSIJ > 0)
            {
                // Each pass pre-increments ctx.Index before reading, so exactly NQSIJ lines after
                // the card's current line are consumed and ctx.Index is left on the last one for
                // the next card.
                for (nqs = 0; nqs < pThis.LegacyData.NQSIJ; nqs++)
                {
                    // read an input data line and return the value count
                    values = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out tokens, out comment, true);

                    // A null token array skips the row without counting an error, although the
                    // index has already moved past it.
                    if (tokens != null)
                    {
                        // The minimum is salinity, temperature and shellfish larvae plus one value
                        // per tracer class and per chemical-fate class; with 2 tracers and 1
                        // chemfate class a row needs at least 6 values.
                        if(values >= 3 + pThis.TracerModule.ClassCount + pThis.ChemFate.ClassCount)
                        {
                            try
                            {
                                // Row k (nqs + 1, counting from 1) is matched to the flow
                                // point-source cell whose ID is k; if there is no such cell the
                                // row counts as an error but nothing is logged.
                                BcPtSrcCell pobj = BoundaryConditionHelpers.FindBcCellByID<PointSourceBcGroup, BcPtSrcCell>(pThis.BoundaryConditionRepository.BcGroupPointSource, EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flow, nqs + 1);

                                if (pobj != null)
                                {
                                    // j walks the tokens in file order: with 2 tracers and 1
                                    // chemfate class, salinity is token 0, temperature 1, tracers
                                    // 2 and 3, shellfish larvae 4 and chemfate 5.
                                    int j = 0;
                                    // Handle tracer count of 0, we need at least 1 value to read
                                    int itracer = pThis.TracerModule.ClassCount > 0 ? pThis.TracerModule.ClassCount : 1;
                                    // Values land on the cell's group, not on the cell, so when
                                    // several rows map to cells of one group the last of those
                                    // rows decides the group's concentrations; each parse also
                                    // receives the field's current value as its second argument.
                                    pobj.Group.Options.ConstantConcentration.Salinity = Common.Parse.ParseFltSafe(tokens[j++], pobj.Group.Options.ConstantConcentration.Salinity);
                                    pobj.Group.Options.ConstantConcentration.Temperature = Common.Parse.ParseFltSafe(tokens[j++], pobj.Group.Options.ConstantConcentration.Temperature);
                                    for (int n = 0; n < itracer; n++) pobj.Group.Options.ConstantConcentration.Tracers[n] = Common.Parse.ParseFltSafe(tokens[j++], pobj.Group.Options.ConstantConcentration.Tracers[n]);
                                    pobj.Group.Options.ConstantConcentration.ShellfishLarvae = Common.Parse.ParseFltSafe(tokens[j++], pobj.Group.Options.ConstantConcentration.ShellfishLarvae);
                                    for(int n = 0; n < pThis.ChemFate.ClassCount; n++)
                                        pobj.Group.Options.ConstantConcentration.Chemfate[n] = Common.Parse.ParseFltSafe(tokens[j++], pobj.Group.Options.ConstantConcentration.Chemfate[n]);
                                } 
                                else 
                                {
                                    errorCount++;
                                }
                            }
                            catch 
                            { 
                                // Any exception while locating or parsing, such as a token index
                                // past the end of the array, logs a format error (code 2) for this
                                // row, and the loop goes on to the later rows.
                                errorCount++;
                                InputMaster.AddToErrorLog(ctx.CardId, (nqs + 1), 2, "efdc.inp"); // Expected format error
                            }
                        }
                        else 
                        {
                            errorCount++;
                            // A row with too few values is logged as missing data (code 1) instead
                            // of being parsed.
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
        /** Write C25. Time Constant concentrations to EFDC Input File.
        * \n Write section 'C25' to EFDC.INP file from data fields in the 
        * 'BoundaryCondition' array. 
        **/
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model pThis = ctx.Model;
            Constants.Enums.InputFormat fileFormat = ctx.FileFormat;

            int dblWidth = 9;
            // Every real value uses the same width-9 format string from MasterWrite.FormatExpG.
            string ts = MasterWrite.FormatExpG(dblWidth);

            // Writing max(1, ClassCount) tracer columns mirrors the reader, which parses one
            // tracer value even when no tracer class exists.
            int tracerCount = Math.Max(1, pThis.TracerModule.ClassCount);

            // Rows go out group by group and cell by cell, one per cell, and each carries its
            // group's shared concentrations, so a group with three cells produces three identical
            // value sets.
            foreach (PointSourceBcGroup pBC in pThis.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (BcPtSrcCell pCell in pBC.Cells)
                {
                    var concentration = pBC.Options.ConstantConcentration;

                    // Salinity and Temperature
                    sw.Write(MasterWrite.formatIndent + ts, concentration.Salinity);
                    sw.Write(ts, concentration.Temperature);

                    // Tracers
                    for (int j = 0; j < tracerCount; j++)
                    {
                        // A null or short list writes 0 for each missing position, so the row
                        // always has the column count that the reader checks for.
                        float val = (concentration.Tracers != null && j < concentration.Tracers.Count) ? concentration.Tracers[j] : 0.0f;
                        sw.Write(ts, val);
                    }

                    // Shellfish Larvae
                    sw.Write(ts, concentration.ShellfishLarvae);

                    // ChemFate
                    for (int k = 0; k < pThis.ChemFate.ClassCount; k++)
                    {
                        float val = (concentration.Chemfate != null && k < concentration.Chemfate.Count) ? concentration.Chemfate[k] : 0.0f;
                        sw.Write(ts, val);
                    }

                    // The row ends with the group's Index right-aligned in 10 characters as GRPID,
                    // then the group name after "!" as a trailing comment.
                    sw.WriteLine(" {0,10:D} ! {1}",
                         pBC.Index,
                         pBC.Options.Name);
                }
            }
        }
        #endregion
    }
}
