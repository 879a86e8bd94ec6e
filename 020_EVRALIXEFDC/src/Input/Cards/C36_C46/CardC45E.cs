/*
 * Reads and writes card C45E, the atmospheric deposition settings of each toxic class: a dry
 * deposition option with a constant flux, and a wet deposition option with a constant
 * concentration. Read consumes one line per class and stores the four values, then forces them
 * into range. Lines are matched to classes by position, since the NT field is not parsed. Read
 * skips the card when the model is flagged IsEFDC_GVC, consuming no lines and still checking the
 * card in. Write emits the same five columns per class and adds the name comment only when one is
 * set.
 */
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels;
using System.IO;
using System;

namespace EVRALIX.EFDC.Input.Cards.C36_C46 {
    public class CardC45E : EfdcCard {
        public override string CardId {
            get { return "C45E"; }
        }

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat) {
            StringWriter s = new StringWriter();
            s.WriteLine(strSeparator);
            string strCardID = "C45E";
            s.WriteLine(strCardID + " TOXIC CONTAMINANTS ATMOSPHERIC DEPOSITION OPTIONS");
            s.WriteLine("*");
            s.WriteLine("*       NT:      TOXIC CONTAMINANT NUMBER ID");
            s.WriteLine("*");
            s.WriteLine("*    DRY DEPOSITION OPTIONS");
            s.WriteLine("*    ITXDRY(NT): 0 - CONSTANT DRY DEPOSITION FLUX ONLY");
            s.WriteLine("*                1 - TEMPORALLY VARYING DRY DEPOSITION ONLY (USE TXDRY.INP)");
            s.WriteLine("*                2 - TEMPORALLY VARYING DRY DEPOSITION PLUS CONSTANT");
            s.WriteLine("*    TXDRY(NT):  CONSTANT DRY DEPOSITION FLUX (MG/M2/DAY)");
            s.WriteLine("*");
            s.WriteLine("*    WET DEPOSITION OPTIONS (FLUXES USE RAINFALL FROM ASER.INP)");
            s.WriteLine("*    ITXWET(NT): 0 - CONSTANT WET DEPOSITION CONCENTRATION ONLY");
            s.WriteLine("*                1 - TEMPORALLY VARYING WET DEPOSITION ONLY (USE TXWET.INP)");
            s.WriteLine("*                2 - TEMPORALLY VARYING WET DEPOSITION PLUS CONSTANT");
            s.WriteLine("*    TXWET(NT):  CONSTANT WET DEPOSITION CONCENTRATION (MG/M^3)");
            s.WriteLine("*");
            s.WriteLine("C45E       NT    ITXDRY     TXDRY    ITXWET     TXWET  ! ID");
            return s.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model Model = ctx.Model;

            string[] p = null;
            string comment = "";
            int nfld;
            int warningCount = 0;
            string strLine = ctx.Lines[ctx.Index];

            // Both conditions must hold for any line to be consumed; otherwise ctx.Index stays
            // where it is and warningCount stays 0.
            if (Model.ChemFate.ClassCount > 0 && !Model.IsEFDC_GVC) {
                for (int n1 = 0; n1 < Model.ChemFate.ClassCount; n1++) {
                    nfld = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out p, out comment, true);
                    // Five fields, NT plus four values, are required. A shorter line leaves the
                    // class unchanged and logs code 1.
                    if (nfld >= 5) {
                        try {
                            // Fetching the class inside the try means an index past the Classes
                            // list is caught and logged as code 2 instead of ending the read.
                            ChemFateClass classData = Model.ChemFate.Classes[n1];
                            // Each parse passes the field's current value as its fallback
                            // argument.
                            classData.AtmosphericDeposition.DryDepositionOption = EVRALIX.Common.Parse.ParseInt(p[1], classData.AtmosphericDeposition.DryDepositionOption, ""); //ITXDRY(NT): 0 - Constant Dry Deposition Flux Only; 1 - Time Varying Dry Deposition Flux Only; 2 - Time Varying Dry Deposition Flux Plus Constant
                            classData.AtmosphericDeposition.DryConstant = EVRALIX.Common.Parse.ParseDblSafe(p[2], classData.AtmosphericDeposition.DryConstant, ""); //TXDRY(NT)
                            classData.AtmosphericDeposition.WetDepositionOption = EVRALIX.Common.Parse.ParseInt(p[3], classData.AtmosphericDeposition.WetDepositionOption, "");  //ITXWET(NT): 0 - Constant Wet Deposition Concentration Only; 1 - Time Varying Wet Deposition Concentration Only; 2 - Time Varying Wet Deposition Concentration Plus Constant
                            classData.AtmosphericDeposition.WetConstant = EVRALIX.Common.Parse.ParseDblSafe(p[4], classData.AtmosphericDeposition.WetConstant, "");  //TXWET(NT)

                            //validate the values:
                            if (classData.AtmosphericDeposition.DryDepositionOption < 0 || classData.AtmosphericDeposition.DryDepositionOption > 2) {
                                // An option outside 0 to 2 is reset to 0, the constant-only mode;
                                // for example, ITXDRY = 3 becomes 0.
                                classData.AtmosphericDeposition.DryDepositionOption = 0;
                            }
                            if (classData.AtmosphericDeposition.WetDepositionOption < 0 || classData.AtmosphericDeposition.WetDepositionOption > 2) {
                                classData.AtmosphericDeposition.WetDepositionOption = 0;
                            }
                            if (classData.AtmosphericDeposition.DryConstant < 0.0) {
                                // A negative constant is clamped to 0.0, so TXDRY = -1.5 is stored
                                // as 0.0. No upper bound is applied.
                                classData.AtmosphericDeposition.DryConstant = 0.0;
                            }
                            if (classData.AtmosphericDeposition.WetConstant < 0.0) {
                                classData.AtmosphericDeposition.WetConstant = 0.0;
                            }
                        }
                        catch {
                            // An exception partway through leaves the earlier fields of this line
                            // already stored and skips the range checks.
                            warningCount += 1;
                            InputMaster.AddToErrorLog(ctx.CardId, n1 + 1, 2, "efdc.inp");
                        }
                    }
                    else {
                        warningCount += 1;
                        InputMaster.AddToErrorLog(ctx.CardId, n1 + 1, 1, "efdc.inp");
                    }
                }
            }

            // The card is checked in only when every line was long enough and parsed without an
            // exception.
            if (warningCount == 0) {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx) {
            Model Model = ctx.Model;
            StreamWriter W = ctx.Writer;

            const int CHARS = 9;
            string strFIN = MasterWrite.FormatInt(CHARS);
            string strFEX = MasterWrite.FormatExpG(CHARS);
            ChemFateModule Toxics = Model.ChemFate;

            if (Model.ChemFate.ClassCount > 0) {
                for (int n1 = 0; n1 < Toxics.Classes.Count; n1++) {
                    ChemFateClass classData = Toxics.Classes[n1];

                    // Dry and wet values each go option first, then constant, the same order Read
                    // takes from fields 1 to 4.
                    W.Write(MasterWrite.formatIndent + strFIN, classData.NTOXN);
                    W.Write(strFIN, classData.AtmosphericDeposition.DryDepositionOption);
                    W.Write(strFEX, classData.AtmosphericDeposition.DryConstant);
                    W.Write(strFIN, classData.AtmosphericDeposition.WetDepositionOption);
                    W.Write(strFEX, classData.AtmosphericDeposition.WetConstant);
                    if (!string.IsNullOrEmpty(classData.Name)) {
                        // The name is passed as an argument to the numeric format string rather
                        // than written directly. With an empty name, the line ends after the wet
                        // constant.
                        W.Write(strFEX, " ! " + classData.Name);
                    }
                    W.WriteLine();
                }
            }
        }
    }
}
