/*
 * Reads and writes card C30, the time-constant salinity, temperature, tracer, shellfish larvae and
 * chemical-fate concentrations of each jet/plume inflow. Read parses the nth data line into the
 * ConstantConcentration object of the group that owns the cell with ID n, so cells sharing a group
 * write into one object. Write emits that group's concentrations for every cell of each jet group,
 * in the same field order. GetHeader takes its column titles from TransportHeader.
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
    /// Card C30: Time Constant Concentrations for Jet/Plume Inflows
    /// </summary>
    public class CardC30 : EfdcCard
    {
        public override string CardId => "C30";

        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            StringWriter buffer = new StringWriter();
            buffer.WriteLine(strSeparator);
            buffer.WriteLine("C30 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT JET/PLUME INFLOWS");
            buffer.WriteLine("*");
            buffer.WriteLine("*    SAL: SALT CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            buffer.WriteLine("*    TEM: TEMPERATURE CORRESPONDING TO INFLOW ABOVE");
            buffer.WriteLine("*    DYE: DYE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            buffer.WriteLine("*    SFL: SHELL FISH LARVAE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            buffer.WriteLine("*    TOX: NTOX TOXIC CONTAMINANT CONCENTRATIONS CORRESPONDING TO");
            buffer.WriteLine("*         INFLOW ABOVE  WRITTEN AS TOXC(N), N=1,NTOX A SINGLE DEFAULT");
            buffer.WriteLine("*         VALUE IS REQUIRED EVEN IF TOXIC TRANSPORT IS NOT ACTIVE");
            buffer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            buffer.WriteLine("*");
            buffer.WriteLine(TransportHeader(model, "C30", fileFormat));
            return buffer.ToString();
        }
        /// <summary>
        /// Consumes NQJPIJ lines after ctx.Index. A short line is logged with code 1, an exception
        /// with code 2, and a missing cell is only counted.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model m = ctx.Model;
            string[] linearr;
            int i, j;
            int errorCount = 0;

            string line = ctx.Lines[ctx.Index];

            string comment = "";
            if (m.LegacyData.NQJPIJ > 0)
            {
                for (j = 0; j < m.LegacyData.NQJPIJ; j++)
                {
                    // The required field count is 3 plus the tracer and chemical-fate class
                    // counts. For example, 2 tracers and 1 chemical class need 6 fields: SAL, TEM,
                    // two DYE, SFL and one TOX.
                    if (InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out linearr, out comment, true) >= 3 + m.TracerModule.ClassCount + m.ChemFate.ClassCount)
                    {
                        try
                        {
                            var BcCell = BoundaryConditionHelpers.FindBcCellByID<JetPlumeBcGroup, BcJetPlumeCell>(m.BoundaryConditionRepository.BcGroupJet, EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume, j + 1);
                            if (BcCell != null)
                            {
                                TimeConstantConcentrations TimeConstantConcentrationss = BcCell.Group.Options.ConstantConcentration;
                                int l = 0;
                                // At least one tracer field is read even when the tracer
                                // ClassCount is 0.
                                int count = m.TracerModule.ClassCount > 0 ? m.TracerModule.ClassCount : 1;

                                // Fields are consumed in order through the running index l,
                                // starting at field 0, so this card has no ID column. The current
                                // value is passed as the parse fallback.
                                TimeConstantConcentrationss.Salinity = Common.Parse.ParseFltSafe(linearr[l++], TimeConstantConcentrationss.Salinity);
                                TimeConstantConcentrationss.Temperature = Common.Parse.ParseFltSafe(linearr[l++], TimeConstantConcentrationss.Temperature);
                                for (i = 0; i < count; i++)
                                {
                                    TimeConstantConcentrationss.Tracers[i] = Common.Parse.ParseFltSafe(linearr[l++], TimeConstantConcentrationss.Tracers[i]);
                                }
                                TimeConstantConcentrationss.ShellfishLarvae = Common.Parse.ParseFltSafe(linearr[l++], TimeConstantConcentrationss.ShellfishLarvae);
                                for (i = 0; i < m.ChemFate.ClassCount; i++)
                                {
                                    // Chemical-fate values follow SFL, one per class, and none are
                                    // read when ClassCount is 0.
                                    TimeConstantConcentrationss.Chemfate[i] = Common.Parse.ParseFltSafe(linearr[l++], TimeConstantConcentrationss.Chemfate[i]);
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
        /// Writes one C30 line per cell of each jet group, using the format from FormatExpG(9) for
        /// every value.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            //put data
            StreamWriter w = ctx.Writer;
            Model m = ctx.Model;

            // Card C30: Time Constant Concentrations for Jet/Plume Inflows
            int decPlaces = 9;
            string intFmt = MasterWrite.FormatExpG(decPlaces);

            foreach (var bc in m.BoundaryConditionRepository.BcGroupJet)
            {

                foreach (var c in bc.Cells)
                {
                    // The concentrations belong to the group, so all cells of one group print
                    // identical values.
                    TimeConstantConcentrations tcc = c.Group.Options.ConstantConcentration;
                    // Write each concentration value with formatting
                    w.Write(MasterWrite.formatIndent + intFmt, tcc.Salinity); // SAL

                    w.Write(intFmt, tcc.Temperature); // TEM

                    // Write DYE for each tracer class
                    for (int i = 0; i < Math.Max(1, m.TracerModule.ClassCount); i++)
                    {
                        // Math.Max keeps at least one DYE column, matching the count Read uses.
                        w.Write(intFmt, tcc.Tracers[i]);
                    }

                    w.Write(intFmt, tcc.ShellfishLarvae); // SFL

                    // Write each toxic contaminant concentration
                    if (m.ChemFate.ClassCount > 0)
                        for (int i = 0; i < m.ChemFate.ClassCount; i++)
                        {
                            // A chemical-fate class beyond the stored list prints 0.0. The cast to
                            // object gives both branches of the conditional one type.
                            w.Write(intFmt, i < tcc.Chemfate.Count ? (object)tcc.Chemfate[i] : 0.0);
                        }
                    // GRPID is the group's Index in a 9-wide field, followed by '!' and the group
                    // options' name.
                    w.WriteLine(" {0,9:D} ! {1}", bc.Index, bc.Options.Name); // GRPID
                }
            }

        }


    }

}
