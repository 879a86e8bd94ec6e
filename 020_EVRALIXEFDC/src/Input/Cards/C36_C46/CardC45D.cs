/*
 * Reads and writes card C45D, the particulate organic carbon fractions per sediment class for the
 * sediment bed, kept in the shared OrganicCarbonOptions.PocBed list. One line is read per toxic
 * class, but only the first class's line supplies the fractions, and Write repeats that single
 * list on every class's line. Unlike C45C, this card is read and written whenever there are
 * classes, even when NSXD is zero. In that case each line carries only NT and the name comment.
 */
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels;
using System.IO;
using System;

namespace EVRALIX.EFDC.Input.Cards.C36_C46 {
    public class CardC45D : EfdcCard {
        public override string CardId {
            get { return "C45D"; }
        }

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat) {
            StringWriter s = new StringWriter();
            s.WriteLine(strSeparator);
            string strCardID = "C45D";
            s.WriteLine(strCardID + " TOXIC CONTAMINANT POC FRACTIONAL DISTRIBUTIONS IN SEDIMENT BED");
            s.WriteLine("*   1 LINE  OF DATA REQUIRED EVEN IT ISTRAN(5) IS 0. DATA USED WHEN");
            s.WriteLine("*   ISTOC(NT)=1 OR 2");
            s.WriteLine("*");
            s.WriteLine("*        NT:     TOXIC CONTAMINANT NUMBER ID.  NSED+NSND 1 LINE OF DATA");
            s.WriteLine("*                FOR EACH TOXIC CONTAMINANT (DEFAULT = 2)");
            s.WriteLine("* FPOCSED1-NSED: FRACTION OF OC ASSOCIATED WITH SED CLASSES 1,NSED");
            s.WriteLine("* FPOCSND1-NSND: FRACTION OF OC ASSOCIATED WITH SND CLASSES 1,NSND");
            s.WriteLine("*");
            s.WriteLine(EfdcCard.ToxicHeader(model, strCardID, fileFormat));
            return s.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model Model = ctx.Model;

            string[] p = null;
            string comment = "";
            int nfld;
            int warningCount = 0;
            string strLine = ctx.Lines[ctx.Index];

            // With no toxic classes, no lines are consumed and the card is checked
            // in.
            if (Model.ChemFate.ClassCount > 0) {
                for (int n1 = 0; n1 < Model.ChemFate.ClassCount; n1++) {
                    ChemFateClass classData = Model.ChemFate.Classes[n1];

                    nfld = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out p, out comment, true);
                    // A blank or whitespace-only name takes the line's comment, even an empty one.
                    // The check inside the try then lets any non-empty comment replace an existing
                    // name.
                    if (string.IsNullOrWhiteSpace(classData.Name) || string.IsNullOrEmpty(classData.Name)) {
                        classData.Name = comment;
                    }

                    try {
                        if (!string.IsNullOrEmpty(comment)) {
                            classData.Name = comment;
                        }

                        if (n1 == 0) {
                            OrganicCarbonOptions occData = Model.ChemFate.ControlData.OrganicCarbonOptions;
                            // Clearing first means that, once the loop completes, the list holds
                            // NSXD entries with absent fields stored as 0.0. With NSXD = 0 the
                            // list is left empty.
                            occData.PocBed.Fraction.Clear();
                            for (int n2 = 0; n2 < Model.NSXD; n2++) {
                                occData.PocBed.Fraction.Add((double)(n2 + 1 < nfld ? EVRALIX.Common.Parse.ParseFltSafe(p[n2 + 1], 0.0f, "") : 0.0));
                            }
                        }
                    }
                    catch {
                        warningCount += 1;
                        InputMaster.AddToErrorLog(ctx.CardId, n1 + 1, 2, "efdc.inp");
                    }

                    // With NSXD = 0 this fires only for a line with no fields at all.
                    if (nfld < 1 + Model.NSXD) {
                        warningCount += 1;
                        InputMaster.AddToErrorLog(ctx.CardId, n1 + 1, 1, "efdc.inp");
                    }
                }
            }

            if (warningCount == 0) {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        /// <summary>
        /// Writes one line per class whenever classes exist, matching Read, which consumes one line
        /// per class whatever NSXD is.
        /// </summary>
        public override void Write(CardWriteContext ctx) {
            Model Model = ctx.Model;
            StreamWriter W = ctx.Writer;

            const int CHARS = 9;
            string strFIN = MasterWrite.FormatInt(CHARS);
            string strFEX = MasterWrite.FormatExpG(CHARS);
            ChemFateModule Toxics = Model.ChemFate;

            if (Model.ChemFate.ClassCount > 0) {
                OrganicCarbonOptions occData = Toxics.ControlData.OrganicCarbonOptions;

                for (int n1 = 0; n1 < Toxics.Classes.Count; n1++) {
                    ChemFateClass classData = Toxics.Classes[n1];
                    W.Write(MasterWrite.formatIndent + strFIN, classData.NTOXN);
                    for (int n2 = 0; n2 < Model.NSXD; n2++) {
                        // A missing list entry is written as 0.0, so each row still has NSXD
                        // fraction columns.
                        W.Write(strFEX, n2 < occData.PocBed.Fraction.Count ? occData.PocBed.Fraction[n2] : 0.0);
                    }
                    W.WriteLine(" ! {0}", classData.Name);
                }
            }
        }
    }
}
