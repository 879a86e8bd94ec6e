/*
 * Reads and writes card C45B, the organic-carbon partitioning parameters for each toxic class, as
 * two rows per class. The first row fills index 0 of the class's arrays and the second fills index
 * 1, matching the DOC and POC rows the header describes. GetHeader supplies the column banner.
 * Read advances the shared line cursor through the data rows and stores their values into the
 * model's chemical-fate classes, and Write emits the same two rows per class from the model. The
 * card is checked in only when no row produced a warning.
 */
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C36_C46 {
    public class CardC45B : EfdcCard {
        public override string CardId {
            get { return "C45B"; }
        }

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat) {
            StringWriter s = new StringWriter();
            s.WriteLine(strSeparator);
            s.WriteLine("C45B TOXIC CONTAMINANT NON-SEDIMENT BASED ORGANIC CARBON (OC) INTERACTION PARAMETERS");
            s.WriteLine("*");
            s.WriteLine("*       NT: TOXIC CONTAMINANT NUMBER ID. 2 LINES FOR EACH TOXIC CONTAMINANT");
            s.WriteLine("*      IOC: FIRST  LINE FOR DISSOLVED   ORGANIC CARBON (DOC)");
            s.WriteLine("*           SECOND LINE FOR PARTICULATE ORGANIC CARBON (POC)");
            s.WriteLine("*");
            s.WriteLine("* ITXPARWC: 0 FOR NORMAL WC PARTITIONING");
            s.WriteLine("*           1 FOR DISSOLVED OC DEPENDENT WC PARTITIONING" +
                        "      TOXPAR=TOXPARWC*(DOC**CONPARWC)");
            s.WriteLine("* CONPARWC: EXPONENT IN  TOXPAR=TOXPARWC*(DOC**CONPARWC) IF ITXPARW=1");
            s.WriteLine("*           FOR SEDIMENT BED ITXPARBC AND CONPARBC ARE NOT USED SO REMOVED HERE");
            s.WriteLine("* TOXPARWC: WATER COLUMN PARTITIONING COEFFICIENT FOR USER SPECIFIED OC   (liters/mg)");
            s.WriteLine("*           ITXPARWC=0 - EQUILIBRIUM PARTITIONING COEFFICIENT");
            s.WriteLine("*           ITXPARWC=1 - DOC ADJUSTED PARTITIONING COEFFICIENT");
            s.WriteLine("* TOXPARBC: SEDIMENT BED PARTITIONING COEFFICIENT FOR USER SPECIFIED OC   (liters/mg)");
            s.WriteLine("*");
            s.WriteLine("C45B       NT       IOC  ITXPARWC  CONPARWC  TOXPARWC  TOXPARBC ! ID");
            return s.ToString();
        }

        /// <summary>
        /// Expects ctx.Index on the line just before the first data row, because every read
        /// pre-increments it; after the loop the index rests on the last row consumed. With no
        /// classes, nothing is read and the card is checked in.
        /// </summary>
        public override void Read(CardReadContext ctx) {
            Model Model = ctx.Model;

            string[] p = null;
            string comment = "";
            int nfld;
            int warningCount = 0;
            string strLine = ctx.Lines[ctx.Index];

            if (Model.ChemFate.ClassCount > 0) {

                for (int n1 = 0; n1 < Model.ChemFate.ClassCount; n1++) {
                    ChemFateClass classData = Model.ChemFate.Classes[n1];

                    // n2 = 0 and 1 pick the first and second row of each pair. Field 0 (NT) is
                    // never parsed, so rows are matched to classes purely by position.
                    for (int n2 = 0; n2 <= 1; n2++) {
                        nfld = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out p, out comment, true);

                        try {
                            // Eight or more fields are taken as a layout where field 3 is the
                            // water-column coefficient, field 4 the exponent and field 6 the bed
                            // coefficient; fields 5 and 7 are ignored.
                            if (nfld >= 8) {
                                classData.NOC[n2] = EVRALIX.Common.Parse.ParseInt(p[1], classData.NOC[n2], "");
                                // WcOption is one value per class, so the second row's value
                                // replaces the one read from the first row.
                                classData.Partitioning.OrganicCarbonBased.WcOption = EVRALIX.Common.Parse.ParseInt(p[2], classData.Partitioning.OrganicCarbonBased.WcOption, "");
                                // Floats are given 0.0 as their fallback, while the integer fields
                                // pass their current value.
                                classData.Partitioning.OrganicCarbonBased.WcCoefficient[n2] = EVRALIX.Common.Parse.ParseFltSafe(p[3], 0.0f, "");
                                classData.Partitioning.OrganicCarbonBased.Exponent[n2] = EVRALIX.Common.Parse.ParseFltSafe(p[4], 0.0f, "");

                                classData.Partitioning.OrganicCarbonBased.BedCoefficient[n2] = EVRALIX.Common.Parse.ParseFltSafe(p[6], 0.0f, "");
                            }
                            else if (nfld >= 6) {
                                classData.NOC[n2] = EVRALIX.Common.Parse.ParseInt(p[1], classData.NOC[n2], "");
                                classData.Partitioning.OrganicCarbonBased.WcOption = EVRALIX.Common.Parse.ParseInt(p[2], classData.Partitioning.OrganicCarbonBased.WcOption, "");
                                classData.Partitioning.OrganicCarbonBased.Exponent[n2] = EVRALIX.Common.Parse.ParseFltSafe(p[3], 0.0f, "");
                                classData.Partitioning.OrganicCarbonBased.WcCoefficient[n2] = EVRALIX.Common.Parse.ParseFltSafe(p[4], 0.0f, "");

                                classData.Partitioning.OrganicCarbonBased.BedCoefficient[n2] = EVRALIX.Common.Parse.ParseFltSafe(p[5], 0.0f, "");
                            }
                            else {
                                // A short row leaves this row's values as they were and logs code
                                // 2 with the 1-based class number.
                                warningCount += 1;
                                InputMaster.AddToErrorLog(ctx.CardId, n1 + 1, 2, "efdc.inp");
                            }

                            // Runs after either branch, and also on a short row's unchanged
                            // values, so a coefficient read as -2.5E-03 is stored as 2.5E-03. The
                            // exponent keeps its sign.
                            classData.Partitioning.OrganicCarbonBased.WcCoefficient[n2] = System.Math.Abs(classData.Partitioning.OrganicCarbonBased.WcCoefficient[n2]);
                            classData.Partitioning.OrganicCarbonBased.BedCoefficient[n2] = System.Math.Abs(classData.Partitioning.OrganicCarbonBased.BedCoefficient[n2]);
                        }
                        catch {
                            warningCount += 1;
                            InputMaster.AddToErrorLog(ctx.CardId, n1 + 1, 1, "efdc.inp");
                        }
                    }
                }
            }

            if (warningCount == 0) {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        /// <summary>
        /// Emits two rows per class, with 1 or 2 in the second column and the class's single
        /// WcOption on both rows, followed by the class name as a trailing comment.
        /// </summary>
        public override void Write(CardWriteContext ctx) {
            Model Model = ctx.Model;
            StreamWriter W = ctx.Writer;

            const int CHARS = 9;
            string strFIN = MasterWrite.FormatInt(CHARS);
            string strFEX = MasterWrite.FormatExpG(CHARS);
            int n1, n2;
            ChemFateModule Toxics = Model.ChemFate;

            if (Model.ChemFate.ClassCount > 0) {
                for (n1 = 0; n1 < Toxics.Classes.Count; n1++) {
                    ChemFateClass classData = Toxics.Classes[n1];
                    for (n2 = 0; n2 <= 1; n2++) {
                        if (Model.ChemFate.ClassCount > 0) {
                            W.Write(MasterWrite.formatIndent + strFIN, classData.NTOXN);
                            W.Write(strFIN, n2 + 1);
                            W.Write(strFIN, classData.Partitioning.OrganicCarbonBased.WcOption);
                            W.Write(strFEX, classData.Partitioning.OrganicCarbonBased.Exponent[n2]);
                            W.Write(strFEX, classData.Partitioning.OrganicCarbonBased.WcCoefficient[n2]);
                            W.Write(strFEX, classData.Partitioning.OrganicCarbonBased.BedCoefficient[n2]);
                            W.Write(" ! {0}", classData.Name);
                            W.WriteLine();
                        }
                    }
                }
            }
        }
    }
}
